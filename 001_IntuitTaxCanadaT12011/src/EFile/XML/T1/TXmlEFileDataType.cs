/*
 * Builds the e-file header fragment: password, a document-control-number child node, discounter
 * number, authorization indicator and the two review contact codes, in that order. The
 * control-number child is created in the constructor and reachable only through its read-only
 * property, so callers set its fields in place.
 */
using System.Xml.Linq;
using Intuit.Tax.Engine.EFile;

namespace Intuit.Tax.Canada.T12011.EFile.XML.T1
{
    public class TXmlEFileDataType : TXmlNode, IXMLEFileDataType
    {
        private readonly TXmlDocumentControlNumberType _documentControLNumberType;
        public string PasswordID { get; set; }
        public IXMLDocumentControlNumberType DocumentControlNumber
        {
            get { return _documentControLNumberType; }
        }
        public string DiscounterRegistrationNumber { get; set; }
        public int TaxPreparerAuthorizationIndicator { get; set; }
        public string TaxPreparerAuthorizationExpiryDate { get; set; }
        public string TaxPreparerPreAssessmentReviewContactCode { get; set; }
        public string TaxPreparerPostAssessmentReviewContactCode { get; set; }

        public TXmlEFileDataType()
        {
            _documentControLNumberType = new TXmlDocumentControlNumberType();
        }
        
        public override void BuildFragment(XElement parent, XmlFilingInfo filingInfo)
        {
            AddChildValue(parent, ef, "PasswordID", PasswordID, false);
            AddChildNode(parent, ef, "DocumentControlNumber", DocumentControlNumber, filingInfo, false);
            // The discounter number passes true as its last argument, unlike the values around it.
            AddChildValue(parent, ef, "DiscounterRegistrationNumber", DiscounterRegistrationNumber, true);
            // The int indicator becomes text through ToString, so its default 0 is written as "0"
            // rather than left out.
            AddChildValue(parent, ef, "TaxPreparerAuthorizationIndicator",
                          TaxPreparerAuthorizationIndicator.ToString(), false);
            AddChildValue(parent, ef, "TaxPreparerPreAssessmentReviewContactCode",
                          TaxPreparerPreAssessmentReviewContactCode, false);
            AddChildValue(parent, ef, "TaxPreparerPostAssessmentReviewContactCode",
                          TaxPreparerPostAssessmentReviewContactCode, false);
        }
    }
}
