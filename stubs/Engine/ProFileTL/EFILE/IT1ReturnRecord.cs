// Stand-in for the host tax engine: ProFileTL.EFILE.IT1ReturnRecord, only what the modules call.
namespace ProFileTL.EFILE
{
    public partial interface IT1ReturnRecord
    {
    }
}
