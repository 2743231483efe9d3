/*
 * Writes the combined-farm-operation indicator and then at most four change entries under the
 * parent, in list order.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using Intuit.Tax.Engine.EFile;

namespace Intuit.Tax.Canada.T12011.EFile.XML.T1
{
    public class TXmlCombinedFarmOperationDataType : TXmlNode, IXMLCombinedFarmOperationDataType
    {
        public List<IXMLCombinedFarmOperationChangeType> CombinedFarmOperationChange { get; set; }
        public string CombinedFarmOperationIndicator { get; set; }

        public TXmlCombinedFarmOperationDataType()
        {
            CombinedFarmOperationChange = new List<IXMLCombinedFarmOperationChangeType>();
        }

        public override void BuildFragment(XElement parent, XmlFilingInfo filingInfo)
        {
            // An indicator of "0" is rewritten to "2" on the object itself before output, so later
            // reads of the property also return "2"; any other value, null included, is written
            // unchanged.
            if ("0".Equals(CombinedFarmOperationIndicator))
            {
                CombinedFarmOperationIndicator = "2";
            }
            AddChildValue(parent, sfd, "CombinedFarmOperationIndicator", CombinedFarmOperationIndicator, false);
            int index = 0;
            foreach (IXMLCombinedFarmOperationChangeType item in CombinedFarmOperationChange)
            {
                AddChildNode(parent, sfd, "CombinedFarmOperationChange", item, filingInfo, false);
                index++;
                // The check runs after each add, so the fourth entry is written and the loop
                // stops; a list of six yields four elements and the last two are dropped without
                // any error.
                if (index == 4)
                    break;
            }

        }
    }
}
