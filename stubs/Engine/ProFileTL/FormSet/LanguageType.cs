// Stand-in for the host tax engine: ProFileTL.FormSet.LanguageType, only what the modules call.
namespace ProFileTL.FormSet
{
    public enum LanguageType
    {
    }
}
