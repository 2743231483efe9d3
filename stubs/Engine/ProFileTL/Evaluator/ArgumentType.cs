// Stand-in for the host tax engine: ProFileTL.Evaluator.ArgumentType, only what the modules call.
namespace ProFileTL.Evaluator
{
    /// <summary>The kind of value a line of the field dictionary holds.</summary>
    public enum ArgumentType
    {
        atNone, NoArgument = atNone, Int, atDate, atFieldCode, atSummary, Subtotal, TArgLocalVariable, atTextDisplay, ete
    }
}
