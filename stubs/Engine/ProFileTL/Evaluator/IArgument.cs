// Stand-in for the host tax engine: ProFileTL.Evaluator.IArgument, only what the modules call.
namespace ProFileTL.Evaluator
{
    public partial interface IArgument
    {
    }
}
