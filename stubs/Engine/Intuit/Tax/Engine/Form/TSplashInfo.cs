// Stand-in for the host tax engine: Intuit.Tax.Engine.Form.TSplashInfo, one image of the module's splash screen.
namespace Intuit.Tax.Engine.Form
{
    public class TSplashInfo
    {
        public string BitmapName { get; set; }
        public int X { get; set; }
        public int Y { get; set; }
        public bool Beta { get; set; }
    }
}
