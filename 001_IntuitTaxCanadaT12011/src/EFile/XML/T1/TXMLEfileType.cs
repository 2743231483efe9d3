/*
 * Adds one T1Efile child under the parent for each return in TaxReturns, in list order; an empty
 * list adds nothing and a null list throws.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using Intuit.Tax.Engine.EFile;

namespace Intuit.Tax.Canada.T12011.EFile.XML.T1
{
    public class TXMLEfileType :  TXmlNode
    {
        /// <summary>
        /// Public field rather than a property, so callers can fill it or replace it before
        /// BuildFragment reads it.
        /// </summary>
        public List<IXMLT1EFileType> TaxReturns = new List<IXMLT1EFileType>(); 
        public override void BuildFragment(XElement parent, XmlFilingInfo filingInfo)
        {
            foreach (IXMLT1EFileType fileType in TaxReturns)
            {
                AddChildNode(parent, efile, "T1Efile", fileType, filingInfo, false);
            }
        }
    }
}
