/*
 * Holds a single T1Return child, created in the constructor, and writes only that element, without
 * the EfileData element that the EFile root adds; what the return writes depends on
 * filingInfo.IsNetfile.
 */
using Intuit.Tax.Engine.EFile;
using System.Xml.Linq;

namespace Intuit.Tax.Canada.T12011.EFile.XML.T1
{
    public class TXmlT1NetfileType : TXmlNode, IXMLT1NetfileType
    {
        private readonly TXmlT1ReturnType _t1ReturnType;
        public IXMLT1ReturnType T1Return => this._t1ReturnType;

        public TXmlT1NetfileType()
        {
            this._t1ReturnType = new TXmlT1ReturnType();
        }

        public override void BuildFragment(XElement parent, XmlFilingInfo filingInfo)
        {
            this.AddChildNode(parent, TXmlNode.t1, "T1Return", this.T1Return, filingInfo, false);
        }
    }
}
