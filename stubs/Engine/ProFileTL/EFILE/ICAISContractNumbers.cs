// Stand-in for the host tax engine: ProFileTL.EFILE.ICAISContractNumbers, one production insurance contract number of an AgriStability statement;
// only the members the modules call.
namespace ProFileTL.EFILE
{
    public interface ICAISContractNumbers
    {
        string ContractNumber { get; set; }
    }
}
