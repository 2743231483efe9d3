// Stand-in for the host tax engine: ProFileTL.OFieldReviewMark, the review mark a preparer (or the online service)
// puts on a field.
namespace ProFileTL
{
    public enum OFieldReviewMark
    {
        None = 0,
        Reviewed = 1,
        Changed = 2,
    }
}
