// Stand-in for the host tax engine: Intuit.Tax.Engine.File.TGPFiler, hands a file's stream to its readers.
using System.IO;

namespace Intuit.Tax.Engine.File
{
    public class TGPFiler
    {
        public TGPFiler(Stream stream)
        {
            Stream = stream;
        }

        public Stream Stream { get; private set; }

        /// <summary>Gives the stream back to its owner (who closes it).</summary>
        public void ReleaseStream() => Stream = null;
    }
}
