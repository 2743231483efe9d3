/*
 * Builds the body of a T1 return in a fixed order: software identifiers, taxpayer data and
 * related-program data, then return lines and selected financial data records. The constructor
 * creates the nested data nodes and two empty lists, so callers can add ReturnLine and
 * SelectedFinancialData entries straight away, though both list setters are public.
 * filingInfo.IsNetfile changes the output: Netfile leaves out the deceased and bankruptcy parts
 * and filters out twelve return-line codes.
 */
using Intuit.Tax.Engine.EFile;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Intuit.Tax.Canada.T12011.EFile.XML.T1
{
    public class TXmlT1ReturnType : TXmlNode, IXMLT1ReturnType
    {
        private readonly TXmlTaxpayerDataType _taxpayerData;

        public List<IXMLGenericReturnLineType> ReturnLine { get; set; }

        public string SoftwareID { get; set; }

        public string SoftwareRevisionDate { get; set; }

        public IXMLTaxpayerDataType TaxpayerData => (IXMLTaxpayerDataType)this._taxpayerData;

        private readonly TXmlRelatedProgramDataType _relatedProgramData;
        private readonly TXmlDeceasedDataType _deceasedData;
        private readonly TXmlBankruptcyDataType _bankruptcyData;
        public IXMLRelatedProgramDataType RelatedProgramData => this._relatedProgramData;

        public IXMLDeceasedDataType DeceasedData => this._deceasedData;

        public IXMLBankruptcyDataType BankruptcyData => this._bankruptcyData;

        public string SelectedFinancialDataRecordCount { get; set; }

        public List<IXMLSelectedFinancialDataType> SelectedFinancialData { get; set; }

        public TXmlT1ReturnType() {
            this._taxpayerData = new TXmlTaxpayerDataType();
            this._relatedProgramData = new TXmlRelatedProgramDataType();
            this._deceasedData = new TXmlDeceasedDataType();
            this._bankruptcyData = new TXmlBankruptcyDataType();
            this.ReturnLine = new List<IXMLGenericReturnLineType>();
            this.SelectedFinancialData = new List<IXMLSelectedFinancialDataType>();
        }

        public override void BuildFragment(XElement parent, XmlFilingInfo filingInfo)
        {

            // filingInfo.SoftwareID takes precedence over this object's SoftwareID, which is used
            // only when the filing value is null.
            this.AddChildValue(parent, TXmlNode.comm, "SoftwareID", filingInfo.SoftwareID ?? SoftwareID, false);
            this.AddChildValue(parent, TXmlNode.comm, "SoftwareRevisionDate", this.SoftwareRevisionDate, false);
            this.AddChildNode(parent, TXmlNode.t1, "TaxpayerData", this.TaxpayerData, filingInfo, false);
            this.AddChildNode(parent, TXmlNode.t1, "RelatedProgramData", this.RelatedProgramData, filingInfo, false);
            // Netfile output leaves out DeceasedData and BankruptcyData; other filings include
            // both.
            if (!filingInfo.IsNetfile)
            {
                this.AddChildNode(parent, TXmlNode.t1, "DeceasedData", this.DeceasedData, filingInfo, false);
                this.AddChildNode(parent, TXmlNode.t1, "BankruptcyData", this.BankruptcyData, filingInfo, false);
            }
            // Field codes dropped from Netfile output; the comparison is exact string equality, so
            // "471" is dropped while "150" or "0471" is kept.
            var exclusions = new[]
            {
                "460", "461", "462", "463", "471", "472", "473", "491", "492", "493", "494", "495"
            };
            foreach (var returnLine in this.ReturnLine)
            {
                bool writeNode = true;
                if (filingInfo.IsNetfile)
                {
                    // Outside Netfile, writeNode stays true and every return line is written.
                    writeNode = System.Linq.Enumerable.All(exclusions, exclusion => !exclusion.Equals(returnLine.FieldCode));
                }
                
                if (writeNode)
                {
                    this.AddChildNode(parent, TXmlNode.comm, "ReturnLine", returnLine, filingInfo, false);
                }
            }
            if (this.SelectedFinancialData.Count > 0)
            {
                // The count is the SelectedFinancialDataRecordCount string as set, not the size of
                // the list, and it is written only when the list has entries.
                this.AddChildValue(parent, TXmlNode.t1, "SelectedFinancialDataRecordCount", this.SelectedFinancialDataRecordCount, false);
                // Each entry is cast to TXmlSelectedFinancialDataType, so any other implementation
                // of the interface throws InvalidCastException; records with BusinessType 0 are
                // skipped, which keeps them out of that type's throwing default case.
                foreach (TXmlSelectedFinancialDataType selectedFinancialData in this.SelectedFinancialData)
                {
                    if (selectedFinancialData.BusinessType != 0)
                        this.AddChildNode(parent, TXmlNode.sfd, "SelectedFinancialData", selectedFinancialData, filingInfo, false);
                }
            }
        }
    }
}
