// Stand-in for the host tax engine: Intuit.Tax.ProfileSupport.Util's string helpers called on a value
// (text.ClearLeadingNonAlphaNumericChars().DelphiSubstring(0, 6), ...); each is StrUtil's own.
namespace Intuit.Tax.ProfileSupport.Util
{
    public static class StrUtilExtensions
    {
        public static string DelphiSubstring(this string s, int start, int length) => StrUtil.DelphiSubstring(s, start, length);
        public static string ClearLeadingNonAlphaNumericChars(this string s) => StrUtil.ClearLeadingNonAlphaNumericChars(s);
        public static string StrNormalize(this string s) => StrUtil.StrNormalize(s);
    }
}
