// Stand-in for the host tax engine: Intuit.Tax.Canada.T1.Util.ProvinceCode, only what the modules call.
namespace Intuit.Tax.Canada.T1.Util
{
    /// <summary>The T1 province byte's values, named by code (the same numbers as T1Province).</summary>
    public enum ProvinceCode
    {
        NA = 0, BC = 1, AB = 2, SK = 3, MB = 4, ON = 5, QC = 6, NB = 7, NS = 8, PE = 9, NL = 10, YT = 11, NT = 12,
        NR = 13, DR = 14, NR1 = 15, NR2 = 16, NU = 17,
    }
}
