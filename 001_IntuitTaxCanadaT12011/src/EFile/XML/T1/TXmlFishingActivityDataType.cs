/*
 * Builds a fishing-activity fragment: business number, NAICS code, boat name, partnership and
 * tax-shelter numbers, fiscal period, ownership percent, final-year indicator, then partner
 * entries and return lines. The boat name is an owned child node created in the constructor. It
 * follows the farming-activity builder but has no accounting method or address, and writes
 * ownership and final-year values under different rules.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using Intuit.Tax.Engine.EFile;

namespace Intuit.Tax.Canada.T12011.EFile.XML.T1
{
    public class TXmlFishingActivityDataType : TXmlNode, IXMLFishingActivityDataType
    {
        private TXmlBoatName _boatName;
        
        public List<IXMLPartnerCoOwnerDataType> PartnerCoOwnerData { get; set; }
        public List<IXMLGenericReturnLineType> ReturnLine { get; set; }


        public string BusinessNumber { get; set; }
        public string NAICSCode { get; set; }
        public IXMLBoatName BoatName
        {
            get { return _boatName; }
        }
        public string PartnershipNumber { get; set; }
        public string TaxShelterNumber { get; set; }
        public string FiscalPeriodStartDate { get; set; }
        public string FiscalPeriodEndDate { get; set; }
        public string BusinessOwnershipPercent { get; set; }
        public string FinalBusinessYearIndicator { get; set; }

        public TXmlFishingActivityDataType()
        {
            _boatName = new TXmlBoatName();
            PartnerCoOwnerData = new List<IXMLPartnerCoOwnerDataType>();
            ReturnLine = new List<IXMLGenericReturnLineType>();
        }

        public override void BuildFragment(XElement parent, XmlFilingInfo filingInfo)
        {
            AddChildValue(parent, sfd, "BusinessNumber", BusinessNumber, true);
            AddChildValue(parent, sfd, "NAICSCode", NAICSCode, false);
            AddChildNode(parent, sfd, "BoatName", BoatName, filingInfo, false);
            AddChildValue(parent, sfd, "PartnershipNumber", PartnershipNumber, true);
            AddChildValue(parent, sfd, "TaxShelterNumber", TaxShelterNumber, true);
            AddChildValue(parent, sfd, "FiscalPeriodStartDate", FiscalPeriodStartDate, false);
            AddChildValue(parent, sfd, "FiscalPeriodEndDate", FiscalPeriodEndDate, false);
            // Only an ownership of exactly "10000" is left out; any other text, null or "100.00"
            // included, is written, e.g. "5000" produces an element.
            if (!("10000".Equals(BusinessOwnershipPercent)))
            {
                AddChildValue(parent, sfd, "BusinessOwnershipPercent", BusinessOwnershipPercent, true);
            }
            // The final-year indicator passes false here, where the farming builder passes true.
            AddChildValue(parent, sfd, "FinalBusinessYearIndicator", FinalBusinessYearIndicator, false);
            foreach (IXMLPartnerCoOwnerDataType ownerData in PartnerCoOwnerData)
            {
                // Partners with a percent of exactly "000000" are skipped; a null percent throws.
                if (!ownerData.PartnerBusinessOwnershipPercent.Equals("000000"))
                {
                    AddChildNode(parent, sfd, "PartnerCoOwnerData", ownerData, filingInfo, false);
                }
            }

            // Every return line is written after the partner entries, with no cap.
            foreach (IXMLGenericReturnLineType returnLine in ReturnLine)
            {
                AddChildNode(parent, comm, "ReturnLine", returnLine, filingInfo, false);
            }

        }
    }
}
