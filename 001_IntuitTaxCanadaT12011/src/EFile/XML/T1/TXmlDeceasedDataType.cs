/*
 * Writes the deceased indicator and, only when it is nonzero, the death date; when
 * filingInfo.IsNetfile is true it writes nothing.
 */
using System.Xml.Linq;
using Intuit.Tax.Engine.EFile;

namespace Intuit.Tax.Canada.T12011.EFile.XML.T1
{
    public class TXmlDeceasedDataType : TXmlNode, IXMLDeceasedDataType
    {
        public int DeceasedIndicator { get; set; }
        public string DeathDate { get; set; }
        public override void BuildFragment(XElement parent, XmlFilingInfo filingInfo)
        {
            if (filingInfo.IsNetfile)
                return;
            // The int is written through ToString, so the default 0 still produces an element
            // holding "0".
            AddChildValue(parent, t1, "DeceasedIndicator", DeceasedIndicator.ToString(), false);
            if (DeceasedIndicator != 0)
                    AddChildValue(parent, t1, "DeathDate", DeathDate, false);
        }
    }
}
