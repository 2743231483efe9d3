// Stand-in for the host tax engine: Intuit.Tax.Engine.Misc.GPBinaryReader, only what the modules call.
using System.IO;
using System.Text;
using ProFileTL.File;
using ProFileTL.Misc;

namespace Intuit.Tax.Engine.Misc
{
    /// <summary>Reads what GPBinaryWriter wrote.</summary>
    public partial class GPBinaryReader : BinaryReader, IGPBinaryReader
    {
        public GPBinaryReader(Stream stream) : base(stream, Encoding.GetEncoding(1252), true)
        {
        }

        public string ReadDelphiString() => Encoding.GetEncoding(1252).GetString(ReadBytes(ReadInt32()));
    }
}
