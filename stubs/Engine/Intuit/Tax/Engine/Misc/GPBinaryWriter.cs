// Stand-in for the host tax engine: Intuit.Tax.Engine.Misc.GPBinaryWriter, only what the modules call.
using System.IO;
using System.Text;

namespace Intuit.Tax.Engine.Misc
{
    /// <summary>Writes the engine's binary data (file, clipboard) to a stream.</summary>
    public partial class GPBinaryWriter : BinaryWriter
    {
        public GPBinaryWriter(Stream stream, string name) : base(stream, Encoding.GetEncoding(1252), true)
        {
            Name = name;
        }

        /// <summary>What is being written (may be empty).</summary>
        public string Name { get; }

        /// <summary>A string as a 4-byte length followed by its Windows-1252 bytes.</summary>
        public void WriteDelphiString(string value)
        {
            byte[] bytes = Encoding.GetEncoding(1252).GetBytes(value ?? string.Empty);
            Write(bytes.Length);
            Write(bytes);
        }
    }
}
