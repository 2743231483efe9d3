// Stand-in for the host tax engine: Intuit.Tax.ProfileSupport.Province.T1Province, only what the modules call.
// The province numbers of the T1 province byte, in the order of the T1 abbreviations (T1ProvinceConst);
// the modules name the same province in several spellings, so each number carries those names.
namespace Intuit.Tax.ProfileSupport.Province
{
    public enum T1Province : short
    {
        National = 0, Federal = 0, NotAssigned = 0, None = 0, NoProvince = 0, txProvUnknown = 0, ntw_int = 0,
        BC = 1, BritishColumbia = 1, British_Columbia = 1, BRITISH_COLUMBIA = 1, RT1Province_BC = 1,
        AB = 2, Alberta = 2, ALBERTA = 2, RT1Province_AB = 2,
        SK = 3, Saskatchewan = 3, Saskathewan = 3, SASKATCHEWAN = 3, cSK = 3,
        MB = 4, Manitoba = 4, MANITOBA = 4, RT1Province_MB = 4,
        ON = 5, Ontario = 5, ONTARIO = 5, ONT = 5, RT1Province_ON = 5, cON = 5,
        QC = 6, QB = 6, OProvinceQc = 6, Quebec = 6, QUEBEC = 6, cQC = 6,
        NB = 7, NewBrunswick = 7, New_Brunswick = 7, NEW_BRUNSWICK = 7,
        NS = 8, NovaScotia = 8, Nova_Scotia = 8, NOVA_SCOTIA = 8, cNS = 8,
        PE = 9, PEI = 9, PrinceEdwardIsland = 9, Prince_Edward_Island = 9, PRINCE_EDWARD = 9,
        NL = 10, NF = 10, Newfoundland = 10, NewFoundland = 10, NEWFOUNDLAND_LABRADOR = 10, RT1Province_NF = 10,
        NewfoundlandAndLabrador = 10, OProvinceNfld = 10,
        YT = 11, Yukon = 11, YUKON = 11, RT1Province_YT = 11, YK = 11, OProvinceYt = 11,
        NT = 12, NWT = 12, Northwest = 12, NorthwestTerritories = 12, Northwest_Territories = 12,
        North_West_Territories = 12, NORTHWEST_TERRITORIES = 12,
        NR = 13, NonResident = 13, Int = 13,
        DR = 14, DEPENDANCY_OF_RESERVE = 14, LB = 14,
        N2 = 15, NR1 = 15,
        N3 = 16, NR2 = 16,
        NU = 17, Nunavut = 17, NUNAVUT = 17,
    }

    public static class T1ProvinceConst
    {
        /// <summary>Two-letter code of each T1 province number.</summary>
        public static readonly string[] T1Post2001ProvinceAbbreviations =
            { "NA", "BC", "AB", "SK", "MB", "ON", "QC", "NB", "NS", "PE", "NL", "YT", "NT", "NR", "DR", "N2", "N3", "NU" };
        public static readonly string[] ProvinceAbbreviations = T1Post2001ProvinceAbbreviations;
        /// <summary>The codes typed in an address's province field, by province number.</summary>
        public static readonly string[] T1Post2001ProvinceShortCuts = T1Post2001ProvinceAbbreviations;
    }
}
