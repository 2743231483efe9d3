// Stand-in for the host tax engine: Intuit.Tax.ProfileSupport.Province.T1ProvinceExtensions, only what the
// modules call.
namespace Intuit.Tax.ProfileSupport.Province
{
    public static class T1ProvinceExtensions
    {
        /// <summary>True when the stored province byte is that province.</summary>
        public static bool isProvince(this byte provinceByte, T1Province province) => provinceByte == (byte)province;
    }
}
