// Stand-in for the host tax engine: Intuit.Tax.Engine.Misc.LineInformationFlags (the kind bits of a field dictionary
// item's Flags, as FieldFlag names them), LineExclusion (the T1 state line range) and THTMLDivisions (the division bits of a province mask).
namespace Intuit.Tax.Engine.Misc
{
    public enum LineInformationFlags
    {
        IsT1Adj = 16,
        IsT1State = 32,
    }

    /// <summary>The line numbers (RSI) of the T1 state lines, as 2011 bounds them.</summary>
    public enum LineExclusion
    {
        T1StateLineStart = 1000,
        T1StateLineEnd = 5000,
    }

    public enum THTMLDivisions : uint
    {
        TP1Division = 0x40000,
        GPDivision = 0x80000,
    }
}
