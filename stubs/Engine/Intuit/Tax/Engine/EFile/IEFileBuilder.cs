// Stand-in for the host tax engine: Intuit.Tax.Engine.EFile.IEFileBuilder, a module's builder of an e-file's XML
// (federal T1 or Quebec TP1), handed its inputs through SetValue; only what the modules call.
using System.Xml.Linq;
using Intuit.Tax.Engine.Client;

namespace Intuit.Tax.Engine.EFile
{
    public interface IEFileBuilder
    {
        void SetValue(EFileKey key, object value);

        XElement BuildXML(TGPClient client);

        XElement BuildXML(TGPClient client, XmlFilingInfo filingInfo);
    }
}
