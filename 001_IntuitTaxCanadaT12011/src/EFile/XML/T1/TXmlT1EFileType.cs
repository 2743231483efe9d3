/*
 * Top-level node for an electronically filed T1: the constructor creates one EfileData child and
 * one T1Return child, and on build both are written in that order under the given parent.
 */
using Intuit.Tax.Engine.EFile;
using System.Xml.Linq;

namespace Intuit.Tax.Canada.T12011.EFile.XML.T1
{
    public class TXmlT1EFileType : TXmlNode, IXMLT1EFileType
    {
        private readonly TXmlEFileDataType _efileDataType;
        private readonly TXmlT1ReturnType _t1ReturnType;
        public IXMLEFileDataType EFileData => this._efileDataType;

        public IXMLT1ReturnType T1Return => this._t1ReturnType;

        public TXmlT1EFileType()
        {
            this._efileDataType = new TXmlEFileDataType();
            this._t1ReturnType = new TXmlT1ReturnType();
        }

        public override void BuildFragment(XElement parent, XmlFilingInfo filingInfo) {

            // EfileData is written before T1Return; swapping these calls swaps the element order.
            this.AddChildNode(parent, TXmlNode.ef, "EfileData", this.EFileData, filingInfo, false);
            this.AddChildNode(parent, TXmlNode.t1, "T1Return", this.T1Return, filingInfo, false);
        }
    }
}
