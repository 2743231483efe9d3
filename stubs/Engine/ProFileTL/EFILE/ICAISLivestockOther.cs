// Stand-in for the host tax engine: ProFileTL.EFILE.ICAISLivestockOther, one other-livestock row of an AgriStability statement;
// only the members the modules call.
namespace ProFileTL.EFILE
{
    public interface ICAISLivestockOther
    {
        string LivestockOtherAmount { get; set; }
        string LivestockOtherCode { get; set; }
    }
}
