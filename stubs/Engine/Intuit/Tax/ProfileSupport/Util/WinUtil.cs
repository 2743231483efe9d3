// Stand-in for the host tax engine: Intuit.Tax.ProfileSupport.Util.WinUtil, only what the modules call.
// Machine facts: the user's culture and folders; registry paths are plain names (nothing is written).
using System;
using System.Globalization;
using System.IO;

namespace Intuit.Tax.ProfileSupport.Util
{
    public static partial class WinUtil
    {
        public static CultureInfo OSCulture => CultureInfo.CurrentCulture;

        public static bool IsFrench() => CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "fr";

        public static string DefaultRegistryPath() => @"Software\TaxEngine";

        /// <summary>The user's tax files folder, ending with a separator.</summary>
        public static string GetMyTaxFilesFolder() =>
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "TaxFiles") + Path.DirectorySeparatorChar;

        public static string GetClassicDBFolder() =>
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "TaxEngine", "DB") + Path.DirectorySeparatorChar;

        /// <summary>The first name of the pattern (its run of '#' replaced by 1, 2, ... zero-padded) not yet in the folder.</summary>
        public static string UniqueSequentialFileName(string folder, string pattern, string prefix, string[] taken)
        {
            int start = pattern.IndexOf('#'), width = 0;
            while (start >= 0 && start + width < pattern.Length && pattern[start + width] == '#') width++;
            for (int n = 1; ; n++)
            {
                string name = (prefix ?? string.Empty) + (start < 0 ? pattern : pattern.Substring(0, start) + n.ToString().PadLeft(width, '0') + pattern.Substring(start + width));
                string path = Path.Combine(folder ?? string.Empty, name);
                if (!File.Exists(path) && (taken == null || Array.IndexOf(taken, name) < 0))
                    return path;
                if (start < 0) return path;
            }
        }
    }
}
