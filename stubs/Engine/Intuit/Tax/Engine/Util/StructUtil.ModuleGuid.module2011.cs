// Stand-in for the host tax engine: Intuit.Tax.Engine.Util.StructUtil (a member only the module class uses): the
// module GUID lookup.
namespace Intuit.Tax.Engine.Util
{
    public partial class StructUtil
    {
        /// <summary>The GUID of this year's installed module of that type, as the host's services know it; empty
        /// when no host is there to ask.</summary>
        public static System.Guid GetCurrentYearModuleGuid(ProFileTL.OModuleType moduleType, ProFileTL.Module.IGPServices services)
        {
            return services != null ? services.GetCurrentYearModuleGuid(moduleType) : System.Guid.Empty;
        }
    }
}
