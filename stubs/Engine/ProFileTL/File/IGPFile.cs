// Stand-in for the host tax engine: ProFileTL.File.IGPFile, only what the modules call.
namespace ProFileTL.File
{
    public partial interface IGPFile
    {
        string FileName { get; set; }
        /// <summary>Brings the file up to date after a change (calculating it again when asked).</summary>
        void Update(bool calculate);
        /// <summary>The files of the family this file belongs to (its own family when none is open).</summary>
        IFamilyFileList FamilyFileList(FamilyFileOrder order);
        /// <summary>Tells the host's open forms of a change (no forms are open without the host's window).</summary>
        void FormBroadCast(ProFileTL.Form.TBroadCastData data);
    }
}
