// Stand-in for the host tax engine: ProFileTL.File.IGPFileHeader (members the module classes call).
namespace ProFileTL.File
{
    public partial interface IGPFileHeader
    {
        string FileName { get; set; }
        ProFileTL.OSoftwareCompany SoftwareCreator { get; set; }
        System.DateTime YearEnd { get; set; }
        /// <summary>A header item of client 0 (the client) or 1 (the spouse).</summary>
        Intuit.Tax.Engine.File.TClientInfoItem ClientInfoItem(int client, int tag);
        void AddSpouse();
        void ReadHeader(IGPBinaryReader binaryReader, ProFileTL.FormSet.IGPFormSet formSet, string correctFileID, bool template);
    }
}
