// Stand-in for the host tax engine: Intuit.Tax.Engine.Language.TGPLanguageSet, only what the modules call.
namespace Intuit.Tax.Engine.Language
{
    public partial class TGPLanguageSet
    {
    }
}
