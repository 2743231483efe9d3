// Stand-in for the host tax engine: ProFileTL.Audit.ILineNumber, a form line number (its text and its number).
namespace ProFileTL.Audit
{
    public partial interface ILineNumber
    {
        string Line { get; }
        int RSI { get; }
    }
}
