// Stand-in for the host tax engine: Intuit.Tax.Canada.T1.TSICGroup, only what the modules call.
namespace Intuit.Tax.Canada.T1
{
    /// <summary>
    /// Which industry codes a field offers. Each code belongs to one of tOne (business and professional),
    /// tTwo (farming) or tThree (fishing); the form-side names select the same sets, and the unknown,
    /// NAICS and SIC names stand for the whole list.
    /// </summary>
    public enum TSICGroup
    {
        sgUnknown = 0, sgNAICS = 0, SIC = 0, Corporation = 0,
        tOne = 1, sgSummary334 = 1, Business = 1, Resource = 1,
        tTwo = 2, sgFFIS = 2, Farming = 2, Other = 2,
        tThree = 3, sgFSIS = 3, Fishing = 3, Fisheries = 3,
    }
}
