// Stand-in for the host tax engine: ProFileTL.Language.IGPLanguageSet (a member the module class calls).
namespace ProFileTL.Language
{
    public partial interface IGPLanguageSet
    {
        void OpenResource(System.Reflection.Assembly assembly, string resourcePath, string prefix, int signature);
    }
}
