// Stand-in for the host tax engine: ProFileTL.Client.IGPClientNotification, the host's notifications about a return.
namespace ProFileTL.Client
{
    public interface IGPClientNotification
    {
        void FeatureUsage(IGPClient client, int feature);
    }
}
