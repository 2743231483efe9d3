/*
 * Builds a farming-activity fragment: accounting method, identifiers, farm name, an optional
 * address, fiscal period, ownership, final-year indicator, then partner entries and return lines.
 * The farm name and address are owned child nodes created in the constructor. The two lists are
 * also created there but can be replaced through their setters. The order of calls in
 * BuildFragment fixes the element order in the output, so reordering lines changes the document.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using Intuit.Tax.Engine.EFile;

namespace Intuit.Tax.Canada.T12011.EFile.XML.T1
{
    public class TXmlFarmingActivityDataType : TXmlNode, IXMLFarmingActivityDataType
    {
        private readonly TXmlFarmName _farmName;
        private readonly TXmlBusinessAddressType _farmAddress;

        public List<IXMLPartnerCoOwnerDataType> PartnerCoOwnerData { get; set; }
        public List<IXMLGenericReturnLineType> ReturnLine { get; set; }

        public string AccountingMethodCode { get; set; }
        public string BusinessNumber { get; set; }
        public string NAICSCode { get; set; }
        public IXMLFarmName FarmName
        {
            get { return _farmName; }
        }
        public string PartnershipNumber { get; set; }
        public string TaxShelterNumber { get; set; }
        public IXMLBusinessAddressType FarmAddress
        {
            get { return _farmAddress; }
        }
        public string FiscalPeriodStartDate { get; set; }
        public string FiscalPeriodEndDate { get; set; }
        public string BusinessOwnershipPercent { get; set; }
        public string FinalBusinessYearIndicator { get; set; }

        public TXmlFarmingActivityDataType()
        {
            _farmName = new TXmlFarmName();
            _farmAddress = new TXmlBusinessAddressType();
            PartnerCoOwnerData = new List<IXMLPartnerCoOwnerDataType>();
            ReturnLine = new List<IXMLGenericReturnLineType>();
        }

        public override void BuildFragment(XElement parent, XmlFilingInfo filingInfo)
        {
            AddChildValue(parent, sfd, "AccountingMethodCode", AccountingMethodCode, false);
            AddChildValue(parent, sfd, "BusinessNumber", BusinessNumber, true);
            AddChildValue(parent, sfd, "NAICSCode", NAICSCode, false);
            AddChildNode(parent, sfd, "FarmName", FarmName, filingInfo, false);
            AddChildValue(parent, sfd, "PartnershipNumber", PartnershipNumber, true);
            AddChildValue(parent, sfd, "TaxShelterNumber", TaxShelterNumber, true);
            // The whole address is left out when its street text is null or empty, even if a
            // postal code is set.
            if (!string.IsNullOrEmpty(FarmAddress.BusinessAddressStreetText.Value))
            {
                AddChildNode(parent, sfd, "FarmAddress", FarmAddress, filingInfo, false);
            }
            AddChildValue(parent, sfd, "FiscalPeriodStartDate", FiscalPeriodStartDate, false);
            AddChildValue(parent, sfd, "FiscalPeriodEndDate", FiscalPeriodEndDate, false);
            AddChildValue(parent, sfd, "BusinessOwnershipPercent", BusinessOwnershipPercent, true);
            AddChildValue(parent, sfd, "FinalBusinessYearIndicator", FinalBusinessYearIndicator, true);
            foreach (IXMLPartnerCoOwnerDataType ownerData in PartnerCoOwnerData)
            {
                // Only a percent of exactly "000000" is skipped, so "0" or "000000.0" is still
                // written; a null percent throws here.
                if (!ownerData.PartnerBusinessOwnershipPercent.Equals("000000"))
                {
                    AddChildNode(parent, sfd, "PartnerCoOwnerData", ownerData, filingInfo, false);
                }
            }

            // Return lines come after the partner entries, use comm instead of sfd, and are all
            // written with no cap.
            foreach (IXMLGenericReturnLineType returnLine in ReturnLine)
            {
                AddChildNode(parent, comm, "ReturnLine", returnLine, filingInfo, false);
            }
        }
    }
}
