// Stand-in for the host tax engine: ProFileTL.Language.IGPLanguageSet, only what the modules call.
namespace ProFileTL.Language
{
    public partial interface IGPLanguageSet
    {
    }
}
