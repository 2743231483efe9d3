// Stand-in for the host tax engine: Intuit.Tax.Engine.Group.TMultiForm is a ProFileTL.Group.IMultiForm (the
// carry-forward counts last year's copies through it).
namespace Intuit.Tax.Engine.Group
{
    public abstract partial class TMultiForm : ProFileTL.Group.IMultiForm
    {
    }
}
