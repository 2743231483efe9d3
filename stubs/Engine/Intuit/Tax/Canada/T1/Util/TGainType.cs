// Stand-in for the host tax engine: Intuit.Tax.Canada.T1.Util.TGainType, only what the modules call.
namespace Intuit.Tax.Canada.T1.Util
{
    public enum TGainType
    {
    }
}
