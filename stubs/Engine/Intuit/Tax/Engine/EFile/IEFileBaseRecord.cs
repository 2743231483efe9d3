// Stand-in for the host tax engine: Intuit.Tax.Engine.EFile.IEFileBaseRecord, a fixed-length record of an e-file;
// the modules call nothing through it.
namespace Intuit.Tax.Engine.EFile
{
    public interface IEFileBaseRecord
    {
    }
}
