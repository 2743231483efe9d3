// Stand-in for the host tax engine: Intuit.Tax.ProfileSupport.Util.FileUtil, file name helpers.
namespace Intuit.Tax.ProfileSupport.Util
{
    public static class FileUtil
    {
        public static bool FileExists(string fileName) => !string.IsNullOrEmpty(fileName) && System.IO.File.Exists(fileName);

        /// <summary>The folder with a path separator at its end (an empty folder stays empty).</summary>
        public static string IncludeTrailingPathSeparator(string folder)
        {
            if (string.IsNullOrEmpty(folder) || folder.EndsWith("\\") || folder.EndsWith("/"))
                return folder ?? string.Empty;
            return folder + System.IO.Path.DirectorySeparatorChar;
        }
    }
}
