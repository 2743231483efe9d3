// Stand-in for the host tax engine: ProFileTL.File.IGPFile, only what the modules call.
namespace ProFileTL.File
{
    public partial interface IGPFile
    {
        string FileName { get; set; }
        /// <summary>Brings the file up to date after a change (calculating it again when asked).</summary>
        void Update(bool calculate);
    }
}
