// Stand-in for the host tax engine: Intuit.Tax.Engine.File.TGPFile, a return file (see TGPFile.module2011.cs).
namespace Intuit.Tax.Engine.File
{
    public partial class TGPFile
    {
        public void Update(bool calculate)
        {
            if (calculate)
                Calculate();
        }
    }
}
