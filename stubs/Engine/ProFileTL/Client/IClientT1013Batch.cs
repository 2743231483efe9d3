// Stand-in for the host tax engine: ProFileTL.Client.IClientT1013Batch, only what the modules call.
namespace ProFileTL.Client
{
    public partial interface IClientT1013Batch
    {
    }
}
