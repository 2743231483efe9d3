// Stand-in for the host tax engine: Intuit.Tax.Engine.File.TGPFile, a return file (see TGPFile.module2011.cs).
using ProFileTL.File;

namespace Intuit.Tax.Engine.File
{
    public partial class TGPFile
    {
        public int ClientCount => GPSpouse == null ? 1 : 2;

        public IFamilyFileList FamilyFileList(FamilyFileOrder order) => GPModule.GetFamilyFileList(this, order);

        public void FormBroadCast(ProFileTL.Form.TBroadCastData data)
        {
        }

        public void Update(bool calculate)
        {
            if (calculate)
                Calculate();
        }
    }
}
