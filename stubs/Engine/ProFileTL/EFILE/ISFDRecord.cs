// Stand-in for the host tax engine: ProFileTL.EFILE.ISFDRecord, only what the modules call.
namespace ProFileTL.EFILE
{
    public partial interface ISFDRecord
    {
    }
}
