// Stand-in for the host tax engine: Intuit.Tax.Engine.File.TGPFileHeader, the version of the file format the engine
// writes and whether the file changed since it was saved.
namespace Intuit.Tax.Engine.File
{
    public partial class TGPFileHeader
    {
        public const int CurrentFileVersion = 1;

        public bool ModifiedSinceSave { get; set; }
    }
}
