// Stand-in for the host tax engine: Intuit.Tax.ProfileSupport.Misc.IRDConstants, the modules' release dates.
namespace Intuit.Tax.ProfileSupport.Misc
{
    public static class IRDConstants
    {
        public static readonly System.DateTime T12011InternalReleaseDate = new System.DateTime(2012, 1, 16);
    }
}
