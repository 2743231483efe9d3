// Stand-in for the host tax engine: ProFileTL.FormSet.IGPFormSet (a member the file class reads).
namespace ProFileTL.FormSet
{
    public partial interface IGPFormSet
    {
        Intuit.Tax.Engine.Module.TModuleLicense ModuleLicense { get; }
    }
}
