// Stand-in for the host tax engine: Intuit.Tax.Engine.Module.TExportToMenuItem.
namespace Intuit.Tax.Engine.Module
{
    public class TExportToMenuItem : ProFileTL.Module.IExportToMenuItem
    {
        public string Caption { get; set; }
        public string Hint { get; set; }
        public bool Enabled { get; set; }
        public System.Guid ModuleGuid { get; set; }
    }
}
