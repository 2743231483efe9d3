// Stand-in for the host tax engine: Intuit.Tax.Canada.ProvinceType, only what the modules call.
namespace Intuit.Tax.Canada
{
    /// <summary>Provinces by two-letter code, numbered as in a T1 province byte (T1Province).</summary>
    public enum ProvinceType
    {
        BC = 1, AB = 2, SK = 3, MB = 4, ON = 5, QC = 6, NB = 7, NS = 8, PE = 9, NF = 10, YT = 11, NT = 12, NU = 17,
    }
}
