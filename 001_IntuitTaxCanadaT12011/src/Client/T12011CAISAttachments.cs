/*
 * Builds and caches lookup lists for CAIS inventory and district codes from two static tables.
 * Each table entry pairs a numeric code with a resource code that indexes a form set's string
 * table. The description getters resolve those resource codes to English or default-language text,
 * adding French text when a French set is present. The code-list getters collect the entries
 * themselves. Inventory lists come in two variants chosen by the table type: "Crop" omits the
 * codes in ExclusionListSection8, while any other type keeps them all, and each variant is built
 * on first request and then served from its static field. District lists are filtered by province
 * and rebuilt on every call, replacing the shared static field each time.
 */
namespace Intuit.Tax.Canada.T12011.Client
{
    #region Using references
    using System;
    using System.Collections.Generic;
    using ProFileTL.Collection;
    using ProFileTL.FormSet;
    using Intuit.Tax.Canada.T1;
    using Intuit.Tax.ProfileSupport.Province;

    using TLineList = Intuit.Tax.Engine.Misc.TLineList;
    using Province = Intuit.Tax.ProfileSupport.Province;
    #endregion

    public partial class T12011CAISAttachments
    {
        /// <summary>
        /// Cached inventory description list for every table type other than "Crop". It stays null
        /// until GetCAISInventoryDescriptionList first builds it, and after that the method returns
        /// this same instance.
        /// </summary>
        public static TLineList CAISInventoryDescList;
        /// <summary>
        /// Cached description list for the "Crop" table type, built without the codes in
        /// ExclusionListSection8.
        /// </summary>
        public static TLineList CAISInventoryDescListSection8;
        /// <summary>
        /// Cached inventory entries for table types other than "Crop", filled from
        /// CAISInventoryArray by GetCAISInventoryCodeList on first request.
        /// </summary>
        public static TCAISInventoryCodeList CAISInventoryCodeList;
        /// <summary>
        /// Cached "Crop" counterpart of CAISInventoryCodeList, built without the excluded codes.
        /// </summary>
        public static TCAISInventoryCodeList CAISInventoryCodeListSection8;
        /// <summary>
        /// Holds the district description list from the most recent GetCAISDistrictDescriptionList
        /// call. It is replaced rather than reused, so a caller keeping an earlier reference keeps
        /// that earlier list.
        /// </summary>
        public static TLineList CAISDistricDescList;
        /// <summary>
        /// Holds the district entry list from the most recent GetCAISDistrictCodeList call,
        /// replaced on each call in the same way as the description list.
        /// </summary>
        public static TCAISDistrictCodeList CAISDistrictCodeList;
        /// <summary>
        /// Codes left out of the "Crop" inventory lists. Each of these eight codes also appears in
        /// CAISInventoryArray, so a Crop list holds eight fewer codes than the general one.
        /// </summary>
        public static readonly int[] ExclusionListSection8 = new int[] { 10542, 10544, 10545, 10547, 10549, 10634, 10666, 10732 };

        /// <summary>
        /// Each item pairs a Code with a ResourceCode used to look up its description; in most
        /// entries the ResourceCode is the Code plus 40000 (10000 gives 50000), but 20201 maps to
        /// 52001 and 56000 to 56400.
        /// </summary>
        /// <summary>
        /// CAIS expense codes, listed after the NISA codes in the CAIS tables (all but type "B")
        /// and the purchase lists. None is known beyond the NISA codes, so the plainest set is empty.
        /// </summary>
        public static TCAISInventoryItem[] CAISExpenseCodeArray = { };

        /// <summary>
        /// Source table for both inventory getters, read in array order, so entry order decides the
        /// order of AddObject calls and of code-list entries. Example: the entry for 10542 has
        /// resource code 50542, so its English description is strings[50542]. It reaches the
        /// general lists but not the Crop lists, because 10542 is excluded.
        /// </summary>
        public static readonly TCAISInventoryItem[] CAISInventoryArray = {
            new TCAISInventoryItem(10000, 50000),
            new TCAISInventoryItem(10001, 50001),
            new TCAISInventoryItem(10002, 50002),
            new TCAISInventoryItem(10003, 50003),
            new TCAISInventoryItem(10004, 50004),
            new TCAISInventoryItem(10005, 50005),
            new TCAISInventoryItem(10006, 50006),
            new TCAISInventoryItem(10007, 50007),
            new TCAISInventoryItem(10008, 50008),
            new TCAISInventoryItem(10010, 50010),
            new TCAISInventoryItem(10011, 50011),
            new TCAISInventoryItem(10013, 50013),
            new TCAISInventoryItem(10014, 50014),
            new TCAISInventoryItem(10015, 50015),
            new TCAISInventoryItem(10016, 50016),
            new TCAISInventoryItem(10017, 50017),
            new TCAISInventoryItem(10019, 50019),
            new TCAISInventoryItem(10020, 50020),
            new TCAISInventoryItem(10021, 50021),
            new TCAISInventoryItem(10026, 50026),
            new TCAISInventoryItem(10027, 50027),
            new TCAISInventoryItem(10030, 50030),
            new TCAISInventoryItem(10031, 50031),
            new TCAISInventoryItem(10034, 50034),
            new TCAISInventoryItem(10035, 50035),
            new TCAISInventoryItem(10036, 50036),
            new TCAISInventoryItem(10037, 50037),
            new TCAISInventoryItem(10038, 50038),
            new TCAISInventoryItem(10039, 50039),
            new TCAISInventoryItem(10040, 50040),
            new TCAISInventoryItem(10045, 50045),
            new TCAISInventoryItem(10048, 50048),
            new TCAISInventoryItem(10049, 50049),
            new TCAISInventoryItem(10051, 50051),
            new TCAISInventoryItem(10054, 50054),
            new TCAISInventoryItem(10055, 50055),
            new TCAISInventoryItem(10056, 50056),
            new TCAISInventoryItem(10058, 50058),
            new TCAISInventoryItem(10059, 50059),
            new TCAISInventoryItem(10063, 50063),
            new TCAISInventoryItem(10064, 50064),
            new TCAISInventoryItem(10066, 50066),
            new TCAISInventoryItem(10073, 50073),
            new TCAISInventoryItem(10074, 50074),
            new TCAISInventoryItem(10075, 50075),
            new TCAISInventoryItem(10076, 50076),
            new TCAISInventoryItem(10078, 50078),
            new TCAISInventoryItem(10079, 50079),
            new TCAISInventoryItem(10081, 50081),
            new TCAISInventoryItem(10086, 50086),
            new TCAISInventoryItem(10088, 50088),
            new TCAISInventoryItem(10095, 50095),
            new TCAISInventoryItem(10096, 50096),
            new TCAISInventoryItem(10106, 50106),
            new TCAISInventoryItem(10402, 50402),
            new TCAISInventoryItem(10405, 50405),
            new TCAISInventoryItem(10406, 50406),
            new TCAISInventoryItem(10408, 50408),
            new TCAISInventoryItem(10415, 50415),
            new TCAISInventoryItem(10418, 50418),
            new TCAISInventoryItem(10446, 50446),
            new TCAISInventoryItem(10503, 50503),
            new TCAISInventoryItem(10504, 50504),
            new TCAISInventoryItem(10507, 50507),
            new TCAISInventoryItem(10514, 50514),
            new TCAISInventoryItem(10517, 50517),
            new TCAISInventoryItem(10520, 50520),
            new TCAISInventoryItem(10521, 50521),
            new TCAISInventoryItem(10527, 50527),
            new TCAISInventoryItem(10529, 50529),
            new TCAISInventoryItem(10534, 50534),
            new TCAISInventoryItem(10542, 50542),
            new TCAISInventoryItem(10544, 50544),
            new TCAISInventoryItem(10545, 50545),
            new TCAISInventoryItem(10547, 50547),
            new TCAISInventoryItem(10548, 50548),
            new TCAISInventoryItem(10549, 50549),
            new TCAISInventoryItem(10554, 50554),
            new TCAISInventoryItem(10558, 50558),
            new TCAISInventoryItem(10559, 50559),
            new TCAISInventoryItem(10560, 50560),
            new TCAISInventoryItem(10565, 50565),
            new TCAISInventoryItem(10570, 50570),
            new TCAISInventoryItem(10589, 50589),
            new TCAISInventoryItem(10601, 50601),
            new TCAISInventoryItem(10604, 50604),
            new TCAISInventoryItem(10605, 50605),
            new TCAISInventoryItem(10606, 50606),
            new TCAISInventoryItem(10608, 50608),
            new TCAISInventoryItem(10610, 50610),
            new TCAISInventoryItem(10611, 50611),
            new TCAISInventoryItem(10617, 50617),
            new TCAISInventoryItem(10623, 50623),
            new TCAISInventoryItem(10634, 50634),
            new TCAISInventoryItem(10643, 50643),
            new TCAISInventoryItem(10645, 50645),
            new TCAISInventoryItem(10650, 50650),
            new TCAISInventoryItem(10651, 50651),
            new TCAISInventoryItem(10653, 50653),
            new TCAISInventoryItem(10657, 50657),
            new TCAISInventoryItem(10658, 50658),
            new TCAISInventoryItem(10662, 50662),
            new TCAISInventoryItem(10666, 50666),
            new TCAISInventoryItem(10667, 50667),
            new TCAISInventoryItem(10668, 50668),
            new TCAISInventoryItem(10672, 50672),
            new TCAISInventoryItem(10688, 50688),
            new TCAISInventoryItem(10694, 50694),
            new TCAISInventoryItem(10703, 50703),
            new TCAISInventoryItem(10709, 50709),
            new TCAISInventoryItem(10732, 50732),
            new TCAISInventoryItem(10733, 50733),
            new TCAISInventoryItem(10738, 50738),
            new TCAISInventoryItem(10743, 50743),
            new TCAISInventoryItem(10744, 50744),
            new TCAISInventoryItem(10803, 50803),
            new TCAISInventoryItem(10804, 50804),
            new TCAISInventoryItem(11002, 51002),
            new TCAISInventoryItem(11004, 51004),
            new TCAISInventoryItem(11005, 51005),
            new TCAISInventoryItem(11006, 51006),
            new TCAISInventoryItem(11007, 51007),
            new TCAISInventoryItem(11008, 51008),
            new TCAISInventoryItem(11009, 51009),
            new TCAISInventoryItem(11010, 51010),
            new TCAISInventoryItem(11011, 51011),
            new TCAISInventoryItem(11012, 51012),
            new TCAISInventoryItem(11013, 51013),
            new TCAISInventoryItem(11014, 51014),
            new TCAISInventoryItem(11016, 51016),
            new TCAISInventoryItem(11018, 51018),
            new TCAISInventoryItem(11019, 51019),
            new TCAISInventoryItem(11025, 51025),
            new TCAISInventoryItem(11026, 51026),
            new TCAISInventoryItem(11029, 51029),
            new TCAISInventoryItem(11031, 51031),
            new TCAISInventoryItem(11034, 51034),
            new TCAISInventoryItem(11036, 51036),
            new TCAISInventoryItem(11038, 51038),
            new TCAISInventoryItem(11401, 51401),
            new TCAISInventoryItem(11402, 51402),
            new TCAISInventoryItem(11507, 51507),
            new TCAISInventoryItem(11512, 51512),
            new TCAISInventoryItem(11513, 51513),
            new TCAISInventoryItem(11526, 51526),
            new TCAISInventoryItem(11527, 51527),
            new TCAISInventoryItem(11529, 51529),
            new TCAISInventoryItem(20201, 52001),
            new TCAISInventoryItem(56000, 56400),
        };

        /// <summary>
        /// District table in which each entry carries a code, the province it belongs to and the
        /// resource code of its description. Codes within a province run in sequence (AB uses 10000
        /// to 10011), and resource codes come in a block per province taken from the table, not
        /// computed: NT's 10600 maps to 78000 while ON's 10800 maps to 77000.
        /// </summary>
        public static readonly TCAISDistrictItem[] CAISDistrictArray = {
            new TCAISDistrictItem(10000, Province.T1Province.AB, 71000),
            new TCAISDistrictItem(10001, Province.T1Province.AB, 71001),
            new TCAISDistrictItem(10002, Province.T1Province.AB, 71002),
            new TCAISDistrictItem(10003, Province.T1Province.AB, 71003),
            new TCAISDistrictItem(10004, Province.T1Province.AB, 71004),
            new TCAISDistrictItem(10005, Province.T1Province.AB, 71005),
            new TCAISDistrictItem(10006, Province.T1Province.AB, 71006),
            new TCAISDistrictItem(10007, Province.T1Province.AB, 71007),
            new TCAISDistrictItem(10008, Province.T1Province.AB, 71008),
            new TCAISDistrictItem(10009, Province.T1Province.AB, 71009),
            new TCAISDistrictItem(10010, Province.T1Province.AB, 71010),
            new TCAISDistrictItem(10011, Province.T1Province.AB, 71011),
            new TCAISDistrictItem(10100, Province.T1Province.BC, 72000),
            new TCAISDistrictItem(10101, Province.T1Province.BC, 72001),
            new TCAISDistrictItem(10102, Province.T1Province.BC, 72002),
            new TCAISDistrictItem(10103, Province.T1Province.BC, 72003),
            new TCAISDistrictItem(10104, Province.T1Province.BC, 72004),
            new TCAISDistrictItem(10105, Province.T1Province.BC, 72005),
            new TCAISDistrictItem(10200, Province.T1Province.MB, 73000),
            new TCAISDistrictItem(10201, Province.T1Province.MB, 73001),
            new TCAISDistrictItem(10300, Province.T1Province.NB, 74000),
            new TCAISDistrictItem(10301, Province.T1Province.NB, 74001),
            new TCAISDistrictItem(10302, Province.T1Province.NB, 74002),
            new TCAISDistrictItem(10400, Province.T1Province.NL, 75000),
            new TCAISDistrictItem(10500, Province.T1Province.NS, 76000),
            new TCAISDistrictItem(10501, Province.T1Province.NS, 76001),
            new TCAISDistrictItem(10502, Province.T1Province.NS, 76002),
            new TCAISDistrictItem(10503, Province.T1Province.NS, 76003),
            new TCAISDistrictItem(10504, Province.T1Province.NS, 76004),
            new TCAISDistrictItem(10600, Province.T1Province.NT, 78000),
            new TCAISDistrictItem(10601, Province.T1Province.NT, 78001),
            new TCAISDistrictItem(10700, Province.T1Province.NU, 79000),
            new TCAISDistrictItem(10701, Province.T1Province.NU, 79001),
            new TCAISDistrictItem(10800, Province.T1Province.ON, 77000),
            new TCAISDistrictItem(10801, Province.T1Province.ON, 77001),
            new TCAISDistrictItem(10802, Province.T1Province.ON, 77002),
            new TCAISDistrictItem(10803, Province.T1Province.ON, 77003),
            new TCAISDistrictItem(10804, Province.T1Province.ON, 77004),
            new TCAISDistrictItem(10805, Province.T1Province.ON, 77005),
            new TCAISDistrictItem(10806, Province.T1Province.ON, 77006),
            new TCAISDistrictItem(10807, Province.T1Province.ON, 77007),
            new TCAISDistrictItem(10808, Province.T1Province.ON, 77008),
            new TCAISDistrictItem(10809, Province.T1Province.ON, 77009),
            new TCAISDistrictItem(10810, Province.T1Province.ON, 77010),
            new TCAISDistrictItem(10811, Province.T1Province.ON, 77011),
            new TCAISDistrictItem(10812, Province.T1Province.ON, 77012),
            new TCAISDistrictItem(10900, Province.T1Province.PE, 80000),
            new TCAISDistrictItem(11000, Province.T1Province.QC, 90000),
            new TCAISDistrictItem(11001, Province.T1Province.QC, 90001),
            new TCAISDistrictItem(11100, Province.T1Province.SK, 82000),
            new TCAISDistrictItem(11101, Province.T1Province.SK, 82001),
            new TCAISDistrictItem(11102, Province.T1Province.SK, 82002),
            new TCAISDistrictItem(11103, Province.T1Province.SK, 82003),
            new TCAISDistrictItem(11104, Province.T1Province.SK, 82004),
            new TCAISDistrictItem(11105, Province.T1Province.SK, 82005),
            new TCAISDistrictItem(11106, Province.T1Province.SK, 82006),
            new TCAISDistrictItem(11107, Province.T1Province.SK, 82007),
            new TCAISDistrictItem(11200, Province.T1Province.YT, 81000),
        };

        /// <summary>
        /// Returns the description list for a table type, building it once per variant. "Crop"
        /// selects the Section 8 cache and the exclusions, while any other value, null included,
        /// selects the general cache. On the first build each non-excluded entry contributes its
        /// English description, then its French one if a French set exists, so a code can appear
        /// under two strings. Later calls ignore GPFormSet and return the cached list, even when a
        /// different form set is passed.
        /// </summary>
        public static TLineList GetCAISInventoryDescriptionList(string tableType, IGPFormSet GPFormSet)
        {
            // Stays empty unless a Crop list is about to be built, so builds for other table types
            // exclude nothing.
            List<int> exclusionList = new List<int>();
            TLineList CAISDesc;

            if ("Crop".Equals(tableType))
            {
                // Exclusions are loaded only when the Crop cache is empty, which is the only case
                // in which the build below runs for Crop.
                if (T12011CAISAttachments.CAISInventoryDescListSection8 == null)
                {
                    exclusionList.AddRange(T12011CAISAttachments.ExclusionListSection8);
                }
                CAISDesc = T12011CAISAttachments.CAISInventoryDescListSection8;
            }
            else
            {
                CAISDesc = T12011CAISAttachments.CAISInventoryDescList;
            }
            // Null means this variant has not been built yet; a list that is already built is
            // returned untouched.
            if (CAISDesc == null)
            {
                CAISDesc = new TLineList();
                // The list is flagged Sorted before any entry is added.
                CAISDesc.Sorted = true;
                // English strings are requested by explicit language type here, whereas the
                // district list uses the Default set.
                ISparseStrings strings = GPFormSet.GetLanguageSet(LanguageType.English).Strings;
                // Every array entry is added, each code yielding one English entry.
                for (int i = 0; i < T12011CAISAttachments.CAISInventoryArray.Length; i++)
                {
                    // Filtering by code rather than by position means the exclusion works wherever
                    // the excluded codes sit in the array.
                    if (!exclusionList.Contains(CAISInventoryArray[i].Code))
                    {
                        // The description is looked up by ResourceCode, while the object stored
                        // with it is the inventory Code, so a chosen description leads back to its
                        // code.
                        CAISDesc.AddObject(strings[T12011CAISAttachments.CAISInventoryArray[i].ResourceCode], T12011CAISAttachments.CAISInventoryArray[i].Code);
                    }
                }
                // French descriptions are appended only when a French language set exists for this
                // form set; otherwise the list holds English entries alone.
                if (GPFormSet.GetLanguageSet(LanguageType.Francais, false) != null)
                {
                    strings = GPFormSet.GetLanguageSet(LanguageType.Francais).Strings;
                    // This is the same pass as the English loop, and GetUpperBound(0) on this
                    // one-dimensional array equals Length minus one.
                    for (int j = 0; j <= T12011CAISAttachments.CAISInventoryArray.GetUpperBound(0); j++)
                    {
                        if (!exclusionList.Contains(CAISInventoryArray[j].Code))
                        {
                            CAISDesc.AddObject(strings[T12011CAISAttachments.CAISInventoryArray[j].ResourceCode], T12011CAISAttachments.CAISInventoryArray[j].Code);
                        }
                    }
                }
                // The result is stored in the field that matches the table type, so the next call
                // with the same type takes the cached path.
                if ("Crop".Equals(tableType))
                {
                    T12011CAISAttachments.CAISInventoryDescListSection8 = CAISDesc;
                }
                else
                {
                    T12011CAISAttachments.CAISInventoryDescList = CAISDesc;
                }
            }
            return CAISDesc;
        }

        /// <summary>
        /// Returns the inventory entries themselves rather than descriptions. It follows the same
        /// Crop/general split and build-once caching as GetCAISInventoryDescriptionList but keeps
        /// its own two caches, and it takes no form set because no strings are resolved.
        /// </summary>
        public static TCAISInventoryCodeList GetCAISInventoryCodeList(string tableType)
        {
            List<int> exclusionList = new List<int>();
            TCAISInventoryCodeList CAISCodeList;

            if ("Crop".Equals(tableType))
            {
                // As with the description list, the exclusions apply only on the build that fills
                // the Crop cache.
                if (T12011CAISAttachments.CAISInventoryCodeListSection8 == null)
                {
                    exclusionList.AddRange(T12011CAISAttachments.ExclusionListSection8);
                }
                CAISCodeList = T12011CAISAttachments.CAISInventoryCodeListSection8;
            }
            else
            {
                CAISCodeList = T12011CAISAttachments.CAISInventoryCodeList;
            }

            if (CAISCodeList == null)
            {
                CAISCodeList = new TCAISInventoryCodeList();
                // Each non-excluded array entry is added in array order, so the code list lines up
                // with the table's order.
                for (int i = 0; i <= T12011CAISAttachments.CAISInventoryArray.GetUpperBound(0); i++)
                {
                    if (!exclusionList.Contains(CAISInventoryArray[i].Code))
                    {
                        CAISCodeList.Add(T12011CAISAttachments.CAISInventoryArray[i]);
                    }
                }
                // Caching by table type means a general-list call never sees Crop exclusions, and
                // a Crop call never sees the excluded codes.
                if ("Crop".Equals(tableType))
                {
                    T12011CAISAttachments.CAISInventoryCodeListSection8 = CAISCodeList;
                }
                else
                {
                    T12011CAISAttachments.CAISInventoryCodeList = CAISCodeList;
                }
            }
            return CAISCodeList;
        }

        /// <summary>
        /// Builds a district description list for one province, or for all provinces when
        /// tT1Province is T1Province.None. Unlike the inventory lists nothing is cached: every call
        /// creates a new list, stores it in CAISDistricDescList and returns it. Example: MB yields
        /// codes 10200 and 10201 with descriptions from resources 73000 and 73001, once in the
        /// default language and once more in French when a French set is present.
        /// </summary>
        public static TLineList GetCAISDistrictDescriptionList(IGPFormSet iGPFormSet, T1Province tT1Province)
        {
            // The static field is replaced before filling, so an earlier list returned by this
            // method is no longer the one held here.
            T12011CAISAttachments.CAISDistricDescList = new TLineList();
            T12011CAISAttachments.CAISDistricDescList.Sorted = true;

            // The first pass uses the form set's default language set rather than English.
            ISparseStrings strings = iGPFormSet.GetLanguageSet(LanguageType.Default).Strings;
            for (int i = 0; i < T12011CAISAttachments.CAISDistrictArray.Length; i++)
            {
                // None acts as a wildcard that accepts every table entry; any other province
                // accepts only entries whose QualifyingProvince matches.
                if (CAISDistrictArray[i].QualifyingProvince == tT1Province || tT1Province == T1Province.None)
                {
                    CAISDistricDescList.AddObject(strings[T12011CAISAttachments.CAISDistrictArray[i].ResourceCode], T12011CAISAttachments.CAISDistrictArray[i].Code);
                }
            }
            // The French pass repeats the same province filter, so both language passes cover the
            // same codes.
            if (iGPFormSet.GetLanguageSet(LanguageType.Francais, false) != null)
            {
                strings = iGPFormSet.GetLanguageSet(LanguageType.Francais).Strings;
                for (int i = 0; i < T12011CAISAttachments.CAISDistrictArray.Length; i++)
                {
                    if (CAISDistrictArray[i].QualifyingProvince == tT1Province || tT1Province == T1Province.None)
                    {
                        CAISDistricDescList.AddObject(strings[T12011CAISAttachments.CAISDistrictArray[i].ResourceCode], T12011CAISAttachments.CAISDistrictArray[i].Code);
                    }
                }
            }

            return T12011CAISAttachments.CAISDistricDescList;
        }

        /// <summary>
        /// Returns the district entries for a province, or all of them for T1Province.None,
        /// building a fresh list on each call and leaving it in CAISDistrictCodeList. Example: YT
        /// matches only code 11200, so the result holds one entry, and a province with no entry in
        /// the table yields an empty list.
        /// </summary>
        public static TCAISDistrictCodeList GetCAISDistrictCodeList(T1Province tT1Province)
        {
            T12011CAISAttachments.CAISDistrictCodeList = new TCAISDistrictCodeList();
            foreach (TCAISDistrictItem t in T12011CAISAttachments.CAISDistrictArray)
            {
                // This is the same wildcard rule as the description list, so the codes here match
                // the codes described there for the same province.
                if (t.QualifyingProvince == tT1Province || tT1Province == T1Province.None)
                {
                    T12011CAISAttachments.CAISDistrictCodeList.Add(t);
                }
            }
            return T12011CAISAttachments.CAISDistrictCodeList;
        }
    }
}
