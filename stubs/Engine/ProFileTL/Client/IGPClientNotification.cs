// Stand-in for the host tax engine: ProFileTL.Client.IGPClientNotification, the host's notifications about a return
// (which features of the module were used).
namespace ProFileTL.Client
{
    public enum TFeature
    {
        Diagnostics,
        PensionSplitting,
        PensionSplitting2,
        tSplitPensionOptimalTransfer,
        tSplitPensionApplyOptimalTransfer,
        TInterview,
    }

    public interface IGPClientNotification
    {
        void FeatureUsage(IGPClient client, TFeature feature);
    }
}
