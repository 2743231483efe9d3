// Stand-in for the host tax engine: Intuit.Tax.Canada.T1.Util.T1FormSetUtil, only what the modules call.
namespace Intuit.Tax.Canada.T1.Util
{
    public static partial class T1FormSetUtil
    {
        /// <summary>Language argument of a form look-up that searches every language's form names.</summary>
        public const int AllLanguages = -1;
    }
}
