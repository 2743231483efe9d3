// Stand-in for the host tax engine: Intuit.Tax.Canada.T1.Util.TGainType, only what the modules call.
namespace Intuit.Tax.Canada.T1.Util
{
    /// <summary>
    /// The kind of a capital gains row (its B[0] code). The federal (tgt*) and Quebec names give the same
    /// codes the modules' schedule switches use.
    /// </summary>
    public enum TGainType : byte
    {
        tgtSBC = 1, QSBCS = 1,
        tgtQFP = 2, QFP = 2,
        tgtListedSecurities = 3, Shares = 3,
        tgtRealty = 4, RealEstate = 4,
        tgtBond = 5, Bonds = 5,
        tgtMortgage = 6, FarmingFishing = 6,
        tgtPersonalPropertyOther = 7, PersonalProperty = 7,
        tgtPersonalProperty = 8, LPP = 8,
        tgtSBC10QFP = 9, QSBCSQFP = 9,
        tgtScientific = 10, Resource = 10,
        tgtMutualFund = 11,
        tgtIdenticalProperty = 12,
        tgtExcavations = 13, FishingVessel = 13,
        tgt10YearQFP = 14, FishingQuotas = 14,
    }
}
