// Stand-in for the host tax engine: ProFileTL.EFILE.ICAISDeferredIncome, one deferred income row of an AgriStability statement;
// only the members the modules call.
namespace ProFileTL.EFILE
{
    public interface ICAISDeferredIncome
    {
        string DeferredCode { get; set; }
        string DeferredEnd { get; set; }
        string DeferredStart { get; set; }
    }
}
