// Stand-in for the host tax engine: ProFileTL.Language.ILineNumber, a line number of a form (e.g. 1001 line 101).
namespace ProFileTL.Language
{
    public interface ILineNumber
    {
        short FormNumber { get; }
        string Line { get; }
        /// <summary>The whole number of the line (0 when the line is not a number).</summary>
        int RSI { get; }
    }
}
