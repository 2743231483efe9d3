// Stand-in for the host tax engine: ProFileTL.File.IGPFile (members the module and file classes call).
namespace ProFileTL.File
{
    public partial interface IGPFile
    {
        bool AllowFormBroadcast { get; set; }
        ProFileTL.Client.IGPClient ClientInterface { get; }
        ProFileTL.Client.IGPClient SpouseInterface { get; }
        ProFileTL.FormSet.IGPFormSet GPFormSet { get; }
        void ReadFromFile(string fileName, bool readClients, bool convert, bool template);
        bool IsFamilyMember(IGPFile file, FileRelationship fileRelationship, ref int position);
        void PreCalculate();
        void PostCalculate();
        void DoCalculate(uint phases, IFamilyFileList familyFileList);
        void Calculate();
        void CarryForward(IGPFile previousYearFile);
    }
}
