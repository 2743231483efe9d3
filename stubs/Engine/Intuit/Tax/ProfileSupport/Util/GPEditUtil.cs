// Stand-in for the host tax engine: Intuit.Tax.ProfileSupport.Util.GPEditUtil, only what the modules call.
using System.Text;

namespace Intuit.Tax.ProfileSupport.Util
{
    public static class GPEditUtil
    {
        /// <summary>
        /// Lays the text into an edit picture: each '#' takes the next character of the text, other picture
        /// characters are kept; spaces and hyphens in the text are skipped, and what is left over is appended.
        /// </summary>
        public static string MergeWithPicture(string text, string picture)
        {
            string chars = StrUtil.StripSpacesAndHyphens(text);
            var result = new StringBuilder();
            int next = 0;
            foreach (char p in picture)
            {
                if (p != '#') result.Append(p);
                else if (next < chars.Length) result.Append(chars[next++]);
                else break;
            }
            return (result.ToString() + chars.Substring(next)).Trim();
        }
    }
}
