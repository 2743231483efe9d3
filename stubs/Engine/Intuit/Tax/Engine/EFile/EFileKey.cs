// Stand-in for the host tax engine: Intuit.Tax.Engine.EFile.EFileKey, only what the modules call.
namespace Intuit.Tax.Engine.EFile
{
    public enum EFileKey
    {
    }
}
