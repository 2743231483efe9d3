// Stand-in for the host tax engine: ProFileTL.FormSet.IGPFormSet, only what the modules call.
namespace ProFileTL.FormSet
{
    public partial interface IGPFormSet
    {
    }
}
