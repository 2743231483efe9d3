// Stand-in for the host tax engine: ProFileTL.Variant.IGPVariantArray, only what the modules call.
namespace ProFileTL.Variant
{
    public partial interface IGPVariantArray
    {
    }
}
