/*
 * Wraps one farming operation sub-node, which the constructor creates and a getter exposes. It
 * writes that node as a FarmingOperationData element in the sfd namespace, and the node's own
 * BuildFragment supplies the contents.
 */
namespace Intuit.Tax.Canada.T12012.EFile.XML.T1
{
  using System.Xml.Linq;
  using Engine.EFile;
  using Intuit.Tax.Canada.T12011.EFile.XML.T1;

  public class TXmlAgriStabilityAgriInvestProgramHarmonizedDataType : TXmlNode, IXMLAgriStabilityAgriInvestProgramHarmonizedDataType
  {
    private readonly TXmlFarmingOperationDataType _farmingOperationData;

    public IXMLFarmingOperationDataType FarmingOperationData
    {
      get
      {
        return _farmingOperationData;
      }
    }

    public TXmlAgriStabilityAgriInvestProgramHarmonizedDataType()
    {
      _farmingOperationData = new TXmlFarmingOperationDataType();
    }

    public override void BuildFragment(XElement parent, XmlFilingInfo filingInfo)
    {
      this.AddChildNode(parent, sfd, "FarmingOperationData", FarmingOperationData, filingInfo);
    }

  }
}
