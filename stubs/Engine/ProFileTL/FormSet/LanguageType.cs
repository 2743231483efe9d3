// Stand-in for the host tax engine: ProFileTL.FormSet.LanguageType, only what the modules call.
namespace ProFileTL.FormSet
{
    public enum LanguageType
    {
        /// <summary>The language the form set shows now (English unless French was chosen).</summary>
        Current = -1,
        Default = Current,
        ttFormSetLanguage = Current,
        glFinal = Current, Primary = Current, ResourceLanguage = Current,
        English = 0,
        lstEnglish = English,
        ltEnglish = English,
        lgEnglish = English, Original = English,
        French = 1,
        Francais = French,
        ltFrench = French, fr_CA = French,
    }
}
