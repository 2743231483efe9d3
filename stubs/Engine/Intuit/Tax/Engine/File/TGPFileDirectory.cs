// Stand-in for the host tax engine: Intuit.Tax.Engine.File.TGPFileDirectory, the folder a file is kept in.
namespace Intuit.Tax.Engine.File
{
    public class TGPFileDirectory
    {
        public TGPFileDirectory(string folder)
        {
            Folder = folder;
        }

        public string Folder { get; }

        public string GetFileDirectory(bool create)
        {
            if (create && !string.IsNullOrEmpty(Folder))
                System.IO.Directory.CreateDirectory(Folder);
            return Folder;
        }
    }
}
