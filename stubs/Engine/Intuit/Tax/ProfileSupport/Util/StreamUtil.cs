// Stand-in for the host tax engine: Intuit.Tax.ProfileSupport.Util.StreamUtil.
namespace Intuit.Tax.ProfileSupport.Util
{
    public static class StreamUtil
    {
        /// <summary>Copies the source from its start into the target (nothing when there is no source).</summary>
        public static void CopyStream(System.IO.Stream source, System.IO.Stream target)
        {
            if (source == null)
                return;
            if (source.CanSeek)
                source.Position = 0;
            source.CopyTo(target);
        }
    }
}
