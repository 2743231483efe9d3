// Stand-in for the host tax engine: Intuit.Tax.ProfileSupport.Common.CdnProvince, only what the modules call.
namespace Intuit.Tax.ProfileSupport.Common
{
    /// <summary>A province as stored in a T1 province byte (T1Province numbering).</summary>
    public enum CdnProvince
    {
        cdnQuebec = Province.T1Province.Quebec,
    }
}
