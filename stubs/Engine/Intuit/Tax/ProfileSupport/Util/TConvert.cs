// Stand-in for the host tax engine: Intuit.Tax.ProfileSupport.Util.TConvert, conversions to field values.
namespace Intuit.Tax.ProfileSupport.Util
{
    public static class TConvert
    {
        /// <summary>A check box value: 1 for true, 0 for false.</summary>
        public static byte ToByte(bool value) => value ? (byte)1 : (byte)0;
    }
}
