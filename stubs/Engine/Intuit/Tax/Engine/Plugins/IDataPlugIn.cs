// Stand-in for the host tax engine: Intuit.Tax.Engine.Plugins.IDataPlugIn, a data plug-in the module creates by name.
namespace Intuit.Tax.Engine.Plugins
{
    public interface IDataPlugIn
    {
    }
}
