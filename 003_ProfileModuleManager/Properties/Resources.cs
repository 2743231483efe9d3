using System.IO;

namespace ProfileModuleManager.Properties
{
    internal static class Resources
    {
        /// <summary>
        /// The bundle of modules (a zip) that the build makes and embeds as ProMod.zip.
        /// </summary>
        internal static byte[] ProMod
        {
            get
            {
                using (Stream stream = typeof(Resources).Assembly.GetManifestResourceStream("ProMod.zip"))
                using (MemoryStream memory = new MemoryStream())
                {
                    stream.CopyTo(memory);
                    return memory.ToArray();
                }
            }
        }
    }
}
