// Stand-in for the host tax engine: ProFileTL.Module.IExportToMenuItem, an "export to" menu item of a module.
namespace ProFileTL.Module
{
    public interface IExportToMenuItem
    {
        string Caption { get; set; }
        string Hint { get; set; }
        bool Enabled { get; set; }
        System.Guid ModuleGuid { get; set; }
    }
}
