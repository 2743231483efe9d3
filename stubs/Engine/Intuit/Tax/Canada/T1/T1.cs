// Stand-in for the host tax engine: Intuit.Tax.Canada.T1.T1 (field numbers of the T1 group), only what the
// modules call.
namespace Intuit.Tax.Canada.T1
{
    public static class T1
    {
        /// <summary>The byte holding the province of residence (a T1Province number).</summary>
        public const int ProvincesOrTerritories = 6;
    }
}
