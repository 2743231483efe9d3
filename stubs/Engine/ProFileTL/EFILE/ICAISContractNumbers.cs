// Stand-in for the host tax engine: ProFileTL.EFILE.ICAISContractNumbers, only what the modules call.
namespace ProFileTL.EFILE
{
    public partial interface ICAISContractNumbers
    {
    }
}
