// Stand-in for the host tax engine: ProFileTL.Group.IMultiForm, a form with several copies.
namespace ProFileTL.Group
{
    public interface IMultiForm
    {
        int CopyCount { get; }
    }
}
