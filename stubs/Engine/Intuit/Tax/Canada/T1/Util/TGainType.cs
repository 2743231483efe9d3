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
            wEligibilitySmBiz = 1, TP1QSBC = 1, TaxableCapitalGainQualifiedSmallBusiness = 1,
        tgtQFP = 2, QFP = 2,
            wEligibilityPropFarm = 2, TP1QFP = 2, TaxableCapitalGainQualifiedFarmProperty = 2,
        tgtListedSecurities = 3, Shares = 3,
            wAdtnShares = 3, TP1SHARES = 3, TaxableCapitalGainPublicCorporationShares = 3,
        tgtRealty = 4, RealEstate = 4,
            wRealEstate = 4, TP1RREI = 4, TaxableCapitalGainRealEstate = 4,
        tgtBond = 5, Bonds = 5,
            wBonds = 5, TP1BOND = 5, TaxableCapitalGainCanadianGovernmentBonds = 5,
        tgtMortgage = 6, FarmingFishing = 6,
            wHypotheque = 6, TP1GREI = 6, TaxableCapitalGainPrincipalResidence = 6,
        tgtPersonalPropertyOther = 7, PersonalProperty = 7,
            wPersonalProp = 7, TP1PERSONALPROPERTY = 7, TaxableCapitalGainPersonalPropertyObj = 7,
        tgtPersonalProperty = 8, LPP = 8,
            wLPP = 8, TP1LIFE = 8, TaxableCapitalGainLimitedPartnership = 8,
        tgtSBC10QFP = 9, QSBCSQFP = 9,
            wQuota = 9, TP1STAV = 9, TaxableCapitalGainQualifiedFishingProperty = 9,
        tgtScientific = 10, Resource = 10,
            wAdtnProu = 10, TP1RESOURCE = 10, TaxableCapitalGainResources = 10,
        tgtMutualFund = 11,
            wT1170Shares = 11,
        tgtIdenticalProperty = 12,
            wT1170Bonds = 12,
        tgtExcavations = 13, FishingVessel = 13,
            wBareLand = 13, TP1FISHREMOVAL = 13, TaxableCapitalGainFarmingFishing = 13,
        tgt10YearQFP = 14, FishingQuotas = 14,
            wEligibilityFarm = 14, TP1FISHDISPOSITION = 14, TaxableCapitalGainFishing = 14,
    }
}
