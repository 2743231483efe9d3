// Stand-in for the host tax engine: ProFileTL.OModuleType, only what the modules call.
namespace ProFileTL
{
    public enum OModuleType
    {
        mtNone = 0,
        mtT1 = 1,
        mtT2 = 2,
        mtT3 = 3,
        mtFX = 4,
        /// <summary>A module that reads another vendor's return (a carry-forward source).</summary>
        TaxReturn = 5,
        CarryForward = 6,
    }
}
