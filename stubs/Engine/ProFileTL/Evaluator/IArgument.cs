// Stand-in for the host tax engine: ProFileTL.Evaluator.IArgument, only what the modules call.
namespace ProFileTL.Evaluator
{
    /// <summary>The value being entered in a field, as text.</summary>
    public partial interface IArgument
    {
        string S { get; }
    }
}
