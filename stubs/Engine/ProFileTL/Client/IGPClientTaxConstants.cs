// Stand-in for the host tax engine: ProFileTL.Client.IGPClientTaxConstants, only what the modules call.
namespace ProFileTL.Client
{
    public partial interface IGPClientTaxConstants
    {
    }
}
