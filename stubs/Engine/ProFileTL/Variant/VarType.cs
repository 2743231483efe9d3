// Stand-in for the host tax engine: ProFileTL.Variant.VarType, only what the modules call.
namespace ProFileTL.Variant
{
    public enum VarType
    {
    }
}
