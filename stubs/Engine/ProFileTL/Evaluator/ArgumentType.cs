// Stand-in for the host tax engine: ProFileTL.Evaluator.ArgumentType, only what the modules call.
namespace ProFileTL.Evaluator
{
    public enum ArgumentType
    {
    }
}
