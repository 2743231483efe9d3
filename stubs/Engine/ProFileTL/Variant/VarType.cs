// Stand-in for the host tax engine: ProFileTL.Variant.VarType, the kind of value an IGPVariant holds.
namespace ProFileTL.Variant
{
    public enum VarType
    {
        varEmpty,
        varInteger,
        varString,
        vtString = varString,
        vtCardinal,
    }
}
