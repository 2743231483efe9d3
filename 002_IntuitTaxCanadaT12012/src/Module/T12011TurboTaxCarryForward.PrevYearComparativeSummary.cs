/*
 * Copies a previous-year return's values into the comparative tax summaries of a T12012Client,
 * reading each value with _adapter.GetFieldValue(retType, form, field).
 * LoadPrevYearComparativeSummary first writes group 1 of T1TaxSummary row by row, several rows as
 * sums or a difference of adapter fields. It then fills group 2 by looping over t1FieldsMap, whose
 * rows are (summary row, form, field). The TP1TaxSummary groups are written only when the client's
 * TP1License flag is set. In each loop, rows set by an explicit SetR call after the loop replace
 * whatever the map wrote, so the order of steps decides the final values.
 */
namespace Intuit.Tax.Canada.T12012.Module
{
    using Intuit.Tax.Engine.Client;
    using System.Linq;
    using Intuit.Tax.Engine;

    using System.Data;
    using Intuit.Tax.Canada.T12012.Client;
    using Intuit.Tax.Canada.T1.Module;
    using Intuit.Tax.ProfileSupport.Util;
    using Intuit.Tax.Engine.Group;
    using Intuit.Tax.Canada.T12011.CarryForward.TurboTax;

    /// <summary>
    /// Turbotax Carry forward module
    /// </summary>
    public partial class T12011TurboTaxCarryForward : TT1CarryForwardModule
    {
        #region Private Methods

        /// <summary>
        /// Loads comparative T1 via Adapter
        /// Similar to VB6 function LoadPrevYearComparativeSummary
        /// </summary>
        /// <param name="t1Client">Client object</param>
        /// <param name="retType">Return type</param>
        private void LoadPrevYearComparativeSummary(T12012Client t1Client, int retType)
        {
            // Given TT1 (Federal) data
            var t1FieldsMap = new[,] 
            {{"1", "CFP", "CFP_CF_101"},
             {"2", "CFP", "CFP_CF_113"},
             {"5", "CFP", "CFP_CF_119"},
             {"7", "CFP", "CFP_CF_120"},
             {"160", "CFP", "CFP_CF_125"},
             {"9", "CFP", "CFP_CF_126"},
             {"10", "CFP", "CFP_CF_127"},
             {"11", "CFP", "CFP_CF_128"},
             {"12", "CFP", "CFP_CF_129"},
             {"13", "CFP", "CFP_CF_130"},
             {"14", "CFP", "CFP_CF_135"},
             {"15", "CFP", "CFP_CF_144"},
             {"21", "CFP", "CFP_CF_207"},
             {"23", "CFP", "CFP_CF_214"},
             {"25", "CFP", "CFP_CF_219"},
             {"27", "CFP", "CFP_CF_220"},
             {"156", "CFP", "CFP_CF_222"},
             {"28", "CFP", "CFP_CF_229"},
             {"29", "CFP", "CFP_CF_235"},
             {"30", "CFP", "CFP_CF_248"},
             {"43", "CFP", "CFP_CF_251"},
             {"44", "CFP", "CFP_CF_254"},
             {"45", "CFP", "CFP_CF_255"},
             {"60", "CFP", "CFP_CF_300"},
             {"157", "CFP", "CFP_CF_308"},
             {"66", "CFP", "CFP_CF_314"},
             {"70", "CFP", "CFP_CF_332"},
             {"73", "CFP", "CFP_CF_346"},
             {"91", "CFP", "CFP_CF_350"},
             {"97", "CFP", "CFP_CF_416"},
             {"37", "CFP", "CFP_CF_418"},
             {"100", "CFP", "CFP_CF_421"},
             {"102", "CFP", "CFP_CF_428"},
             {"110", "CFP", "CFP_CF_437"},
             {"159", "CFP", "CFP_CF_448"},
             {"116", "CFP", "CFP_CF_454"},
             {"113", "CFP", "CFP_CF_457"},
             {"114", "CFP", "CFP_CF_476"},
             {"115", "CFP", "CFP_CF_479"},
            };

            // Given TP1 (Quebec) data            
            var tp1FieldsMap = new[,] 
            {{"1", "QCFP", "QCFP_MPLOY"},
             {"6", "QCFP", "QCFP_111"},
             {"7", "QCFP", "QCFP_PENS"},
             {"11", "QCFP", "QCFP_INVES"},
             {"12", "QCFP", "QCFP_136"},
             {"13", "QCFP", "QCFP_139"},
             {"14", "QCFP", "QCFP_142"},
             {"19", "QCFP", "QCFP_149"},
             {"16", "QCFP", "QCFP_150"},
             {"17", "QCFP", "QCFP_SELF"},
             {"2", "QCFP", "QCFP_EMPEX"},
             {"21", "QCFP", "QCFP_RRSP"},
             {"24", "QCFP", "QCFP_225"},
             {"25", "QCFP", "QCFP_228"},
             {"26", "QCFP", "QCFP_INVEXP"},
             {"30", "QCFP", "QCFP_250"},
             {"32", "QCFP", "QCFP_277"},
             {"33", "QCFP", "QCFP_287"},
             {"42", "QCFP", "QCFP_LOSSES"},
             {"51", "QCFP", "QCFP_292"},
             {"53", "QCFP", "QCFP_OTHER_DED"},
             {"60", "QCFP", "QCFP_PERS"},
             {"56", "QCFP", "QCFP_FRMPAY"},
             {"35", "QCFP", "QCFP_MED"},
             {"36", "QCFP", "QCFP_OTHAMT"},
             {"129", "QCFP", "QCFP_TRAN"},
             {"69", "QCFP", "QCFP_DON"},
             {"90", "QCFP", "QCFP_401"},
             {"91", "QCFP", "QCFP_406"},
             {"93", "QCFP", "QCFP_418"},
             {"38", "QCFP", "QCFP_TRFCNU"},
             {"97", "QCFP", "QCFP_AMT"},
             {"119", "QCFP", "QCFP_REDU"},
             {"100", "QCFP", "QCFP_CONTR"},
             {"103", "QCFP", "QCFP_TAXWITH"},
             {"104", "QCFP", "QCFP_452"},
             {"121", "QCFP", "QCFP_ATTC"},
             {"114", "QCFP", "QCFP_ATTB"},
            };

            // Although named for a T1 summary, this map is written into group 1 of TP1TaxSummary,
            // not T1TaxSummary. Its entries mostly read the TP1 form, with a few from ATTE. Keys
            // are not in ascending order, and that is harmless because each entry is assigned to
            // the row its key names. Entry 118 is later overwritten by the SetR(118, ATTE_409 +
            // ATTE_411) call after the loop, so its value here never survives. For example, with
            // ATTE_409 = 400 and ATTE_411 = 100, the loop writes 400 and row 118 ends at 500.
            var t1Summary2FieldsMap = new[,] 
            {{"1", "TP1", "TP1_101"},
             {"4", "TP1", "TP1_105"},
             {"5", "TP1", "TP1_107"},
	         {"150", "TP1", "TP1_110"},
	         {"6", "TP1", "TP1_111"},
	         {"7", "TP1", "TP1_114"},
	         {"8", "TP1", "TP1_119"},
	         {"9", "TP1", "TP1_122"},
	         {"151", "TP1", "TP1_123"},
	         {"10", "TP1", "TP1_128"},
	         {"11", "TP1", "TP1_130"},
	         {"12", "TP1", "TP1_136"},
	         {"13", "TP1", "TP1_139"},
	         {"14", "TP1", "TP1_142"},
	         {"19", "TP1", "TP1_147"},
	         {"15", "TP1", "TP1_148"},
	         {"16", "TP1", "TP1_154"},
	         {"17", "TP1", "TP1_164"},
	         {"124", "TP1", "TP1_201"},
	         {"20", "TP1", "TP1_205"},
	         {"2", "TP1", "TP1_207"},
	         {"21", "TP1", "TP1_214"},
	         {"24", "TP1", "TP1_225"},
	         {"25", "TP1", "TP1_228"},
	         {"26", "TP1", "TP1_231"},
	         {"27", "TP1", "TP1_234"},
	         {"52", "TP1", "TP1_236"},
	         {"29", "TP1", "TP1_241"},
	         {"125", "TP1", "TP1_248"},
	         {"30", "TP1", "TP1_250"},
	         {"77", "TP1", "TP1_252"},
	         {"23", "TP1", "TP1_260"},
	         {"32", "TP1", "TP1_276"},
	         {"126", "TP1", "TP1_278"},
	         {"33", "TP1", "TP1_287"},
	         {"41", "TP1", "TP1_289"},
	         {"42", "TP1", "TP1_290"},
	         {"51", "TP1", "TP1_292"},
	         {"43", "TP1", "TP1_293"},
	         {"44", "TP1", "TP1_295"},
	         {"53", "TP1", "TP1_297"},
	         {"60", "TP1", "TP1_360"},
	         {"59", "TP1", "TP1_358"},
	         {"61", "TP1", "TP1_361"},
	         {"54", "TP1", "TP1_367"},
	         {"56", "TP1", "TP1_373"},
	         {"64", "TP1", "TP1_376"},
	         {"66", "TP1", "TP1_378"},
	         {"35", "TP1", "TP1_381"},
	         {"76", "TP1", "TP1_384"},
	         {"36", "TP1", "TP1_385"},
	         {"153", "TP1", "TP1_387"},
	         {"159", "TP1", "TP1_390B"},
	         {"129", "TP1", "TP1_392"},
	         {"91", "TP1", "TP1_399"},
	         {"118", "ATTE", "ATTE_409"},
	         {"92", "TP1", "TP1_414"},
	         {"93", "TP1", "TP1_415"},
	         {"139", "TP1", "TP1_422"},
	         {"96", "TP1", "TP1_424"},
	         {"38", "TP1", "TP1_440"},
	         {"98", "ATTE", "ATTE_431"},
	         {"97", "ATTE", "ATTE_428"},
	         {"119", "ATTE", "ATTE_434"},
	         {"78", "TP1", "TP1_438"},
	         {"127", "TP1", "TP1_439_RQAP"},
	         {"100", "TP1", "TP1_445"},
	         {"88", "TP1", "TP1_446"},
	         {"101", "TP1", "TP1_447"},
	         {"103", "TP1", "TP1_4512"},
	         {"104", "TP1", "TP1_452"},
	         {"111", "TP1", "TP1_453"},
	         {"112", "TP1", "TP1_454"},
	         {"121", "TP1", "TP1_455"},
	         {"80", "TP1", "TP1_456"},
	         {"128", "TP1", "TP1_457"},
	         {"154", "TP1", "TP1_458"},
	         {"113", "TP1", "TP1_459"},
	         {"115", "TP1", "TP1_462"},
	         {"116", "TP1", "TP1_466"}
            };

            // Both summaries get CheckGroup(4) before any of their groups are indexed below. The
            // steps that follow read only groups 1 and 2 of each summary. Each group is cast with
            // "as TSingleGroup", so a group of another type gives null and the SetR call or
            // indexer on it throws NullReferenceException. The one direct cast on T1TaxSummary[2]
            // would throw InvalidCastException instead.
            t1Client.T1TaxSummary.CheckGroup(4);
            t1Client.TP1TaxSummary.CheckGroup(4);

            // Set T1 with Comparative data
            (t1Client.T1TaxSummary[1] as TSingleGroup).SetR(1, (decimal)_adapter.GetFieldValue(retType, "DSUM", "DSUM_101"));

            (t1Client.T1TaxSummary[1] as TSingleGroup).SetR(2, (decimal)_adapter.GetFieldValue(retType, "T1", "T1_113"));
            (t1Client.T1TaxSummary[1] as TSingleGroup).SetR(3, (decimal)_adapter.GetFieldValue(retType, "T1", "T1_114"));
            (t1Client.T1TaxSummary[1] as TSingleGroup).SetR(4, (decimal)_adapter.GetFieldValue(retType, "T1", "T1_115"));
            (t1Client.T1TaxSummary[1] as TSingleGroup).SetR(150, (decimal)_adapter.GetFieldValue(retType, "T1", "T1_116"));
            (t1Client.T1TaxSummary[1] as TSingleGroup).SetR(140, (decimal)_adapter.GetFieldValue(retType, "T1", "T1_117"));
            (t1Client.T1TaxSummary[1] as TSingleGroup).SetR(5, (decimal)_adapter.GetFieldValue(retType, "T1", "T1_119"));
            (t1Client.T1TaxSummary[1] as TSingleGroup).SetR(6, (decimal)_adapter.GetFieldValue(retType, "T1", "T1_120"));
            (t1Client.T1TaxSummary[1] as TSingleGroup).SetR(7, (decimal)_adapter.GetFieldValue(retType, "T1", "T1_121"));
            (t1Client.T1TaxSummary[1] as TSingleGroup).SetR(8, (decimal)_adapter.GetFieldValue(retType, "T1", "T1_122"));
            // MapField 900 - 40 for line 160 -  DECSUM -> 160 = 528- 368
            (t1Client.T1TaxSummary[1] as TSingleGroup).SetR(160, (decimal)_adapter.GetFieldValue(retType, "T1", "T1_125"));
            (t1Client.T1TaxSummary[1] as TSingleGroup).SetR(9, (decimal)_adapter.GetFieldValue(retType, "T1", "T1_126"));
            (t1Client.T1TaxSummary[1] as TSingleGroup).SetR(10, (decimal)_adapter.GetFieldValue(retType, "T1", "T1_127"));
            (t1Client.T1TaxSummary[1] as TSingleGroup).SetR(11, (decimal)_adapter.GetFieldValue(retType, "T1", "T1_128"));
            (t1Client.T1TaxSummary[1] as TSingleGroup).SetR(12, (decimal)_adapter.GetFieldValue(retType, "T1", "T1_129"));
            (t1Client.T1TaxSummary[1] as TSingleGroup).SetR(13, (decimal)_adapter.GetFieldValue(retType, "T1", "T1_130"));
            (t1Client.T1TaxSummary[1] as TSingleGroup).SetR(14, (decimal)_adapter.GetFieldValue(retType, "DSUM", "DSUM_135"));
            (t1Client.T1TaxSummary[1] as TSingleGroup).SetR(15, (decimal)_adapter.GetFieldValue(retType, "T1", "T1_CARRY250")); //MapField 900 - 18 for line 144 

            (t1Client.T1TaxSummary[1] as TSingleGroup).SetR(20, (decimal)_adapter.GetFieldValue(retType, "T1", "T1_207"));
            (t1Client.T1TaxSummary[1] as TSingleGroup).SetR(21, (decimal)_adapter.GetFieldValue(retType, "T1", "T1_208"));
            (t1Client.T1TaxSummary[1] as TSingleGroup).SetR(151, (decimal)_adapter.GetFieldValue(retType, "T1", "T1_210"));

            // MapField 900-151 for line 220 -  DECSUM-> 221 = 368-R47
            (t1Client.T1TaxSummary[1] as TSingleGroup).SetR(22, (decimal)_adapter.GetFieldValue(retType, "T1", "T1_212"));
            //MapField 900 - 46 for line 221 -  DECSUM -> 222 = R48
            (t1Client.T1TaxSummary[1] as TSingleGroup).SetR(153, (decimal)_adapter.GetFieldValue(retType, "T1", "T1_213"));
            (t1Client.T1TaxSummary[1] as TSingleGroup).SetR(23, (decimal)_adapter.GetFieldValue(retType, "T1", "T1_214"));
            //MapField 900 - 28 decity for line 224 -  DECSUM -> 224 = R32
            (t1Client.T1TaxSummary[1] as TSingleGroup).SetR(17, (decimal)_adapter.GetFieldValue(retType, "T1", "T1_215"));

            (t1Client.T1TaxSummary[1] as TSingleGroup).SetR(24, (decimal)_adapter.GetFieldValue(retType, "T1", "T1_217"));
            (t1Client.T1TaxSummary[1] as TSingleGroup).SetR(25, (decimal)_adapter.GetFieldValue(retType, "T1", "T1_219"));
            (t1Client.T1TaxSummary[1] as TSingleGroup).SetR(26, (decimal)_adapter.GetFieldValue(retType, "T1", "T1_220"));
            (t1Client.T1TaxSummary[1] as TSingleGroup).SetR(27, (decimal)_adapter.GetFieldValue(retType, "T1", "T1_221"));
            (t1Client.T1TaxSummary[1] as TSingleGroup).SetR(156, (decimal)_adapter.GetFieldValue(retType, "T1", "T1_222"));
            // MapField 900 - 41 for line 230 -  DECSUM -> 230 = values from DSUM 229,R32
            (t1Client.T1TaxSummary[1] as TSingleGroup).SetR(18, (decimal)_adapter.GetFieldValue(retType, "T1", "T1_224"));
            (t1Client.T1TaxSummary[1] as TSingleGroup).SetR(28, (decimal)_adapter.GetFieldValue(retType, "T1", "T1_229"));
            (t1Client.T1TaxSummary[1] as TSingleGroup).SetR(29, (decimal)_adapter.GetFieldValue(retType, "T1", "T1_235"));
            // Row 30 depends on the value in T1Info.B[11]. When it is 8, row 30 also adds
            // NS428_SPORT, so T1_231 = 100, T1_232 = 50 and NS428_SPORT = 25 give 175 instead of
            // 150. B[11] is tested again further down: when it is 6, row 159 is forced to zero;
            // otherwise row 159 is the sum of T2204_F, T1_448YT, T1_450 and T1_448. Row 96 is the
            // only row here built with a subtraction, as S1_FTC + S1_LOG − S1_ITC_RECAP, so 300 +
            // 20 − 50 gives 270. Row 96 can therefore turn negative.
            if (t1Client.T1Info.B[11] == 8)
            {
                // 2007 CP fix.
                // line 30 amount is changed to include the amount on NS428_SPORT
                // to match Federal Schedule 11 line 364
                (t1Client.T1TaxSummary[1] as TSingleGroup).SetR(30, (decimal)_adapter.GetFieldValue(retType, "T1", "T1_231") + (decimal)_adapter.GetFieldValue(retType, "T1", "T1_232") + (decimal)_adapter.GetFieldValue(retType, "NS428", "NS428_SPORT"));
            }
            else
            {
                (t1Client.T1TaxSummary[1] as TSingleGroup).SetR(30, (decimal)_adapter.GetFieldValue(retType, "T1", "T1_231") + (decimal)_adapter.GetFieldValue(retType, "T1", "T1_232"));
            }
            // MapField 900 - 22 and 23 for line 238 - DECSUM
            (t1Client.T1TaxSummary[1] as TSingleGroup).SetR(38, (decimal)_adapter.GetFieldValue(retType, "T1", "T1_244"));
            (t1Client.T1TaxSummary[1] as TSingleGroup).SetR(19, (decimal)_adapter.GetFieldValue(retType, "T1", "T1_248"));
            //MapField 900 - 30 for 251, 900 - 29 for 252 - DECSUM
            (t1Client.T1TaxSummary[1] as TSingleGroup).SetR(41, (decimal)_adapter.GetFieldValue(retType, "T1", "T1_249"));
            (t1Client.T1TaxSummary[1] as TSingleGroup).SetR(42, (decimal)_adapter.GetFieldValue(retType, "T1", "T1_250"));
            (t1Client.T1TaxSummary[1] as TSingleGroup).SetR(43, (decimal)_adapter.GetFieldValue(retType, "DSUM", "DSUM_251"));
            (t1Client.T1TaxSummary[1] as TSingleGroup).SetR(44, (decimal)_adapter.GetFieldValue(retType, "T1", "T1_254"));
            (t1Client.T1TaxSummary[1] as TSingleGroup).SetR(45, (decimal)_adapter.GetFieldValue(retType, "T1", "T1_255"));
            (t1Client.T1TaxSummary[1] as TSingleGroup).SetR(46, (decimal)_adapter.GetFieldValue(retType, "T1", "T1_256"));

            (t1Client.T1TaxSummary[1] as TSingleGroup).SetR(60, (decimal)_adapter.GetFieldValue(retType, "S1", "S1_300"));
            (t1Client.T1TaxSummary[1] as TSingleGroup).SetR(61, (decimal)_adapter.GetFieldValue(retType, "S1", "S1_301"));
            (t1Client.T1TaxSummary[1] as TSingleGroup).SetR(62, (decimal)_adapter.GetFieldValue(retType, "S1", "S1_303") + (decimal)_adapter.GetFieldValue(retType, "S1", "S1_305"));
            (t1Client.T1TaxSummary[1] as TSingleGroup).SetR(154, (decimal)_adapter.GetFieldValue(retType, "S1", "S1_367"));
            (t1Client.T1TaxSummary[1] as TSingleGroup).SetR(155, (decimal)_adapter.GetFieldValue(retType, "S1", "S1_306") + (decimal)_adapter.GetFieldValue(retType, "S1", "S1_315"));
            (t1Client.T1TaxSummary[1] as TSingleGroup).SetR(157, (decimal)_adapter.GetFieldValue(retType, "S1", "S1_308") + (decimal)_adapter.GetFieldValue(retType, "S1", "S1_310") + (decimal)_adapter.GetFieldValue(retType, "S1", "S1_312") + (decimal)_adapter.GetFieldValue(retType, "S1", "S1_317"));
            (t1Client.T1TaxSummary[1] as TSingleGroup).SetR(141, (decimal)_adapter.GetFieldValue(retType, "S1", "S1_362"));
            (t1Client.T1TaxSummary[1] as TSingleGroup).SetR(142, (decimal)_adapter.GetFieldValue(retType, "S1", "S1_363"));
            (t1Client.T1TaxSummary[1] as TSingleGroup).SetR(143, (decimal)_adapter.GetFieldValue(retType, "S1", "S1_364"));
            // MapField 900 - 41 for line 370 - DECSUM
            (t1Client.T1TaxSummary[1] as TSingleGroup).SetR(148, (decimal)_adapter.GetFieldValue(retType, "S1", "S1_370"));
            (t1Client.T1TaxSummary[1] as TSingleGroup).SetR(158, (decimal)_adapter.GetFieldValue(retType, "S1", "S1_365"));
            (t1Client.T1TaxSummary[1] as TSingleGroup).SetR(162, (decimal)_adapter.GetFieldValue(retType, "S1", "S1_368") + (decimal)_adapter.GetFieldValue(retType, "S1", "S1_369"));
            (t1Client.T1TaxSummary[1] as TSingleGroup).SetR(75, (decimal)_adapter.GetFieldValue(retType, "S1", "S1_313"));
            (t1Client.T1TaxSummary[1] as TSingleGroup).SetR(66, (decimal)_adapter.GetFieldValue(retType, "S1", "S1_314"));
            (t1Client.T1TaxSummary[1] as TSingleGroup).SetR(67, (decimal)_adapter.GetFieldValue(retType, "S1", "S1_316"));
            (t1Client.T1TaxSummary[1] as TSingleGroup).SetR(69, (decimal)_adapter.GetFieldValue(retType, "S1", "S1_318") + (decimal)_adapter.GetFieldValue(retType, "S1", "S1_324") + (decimal)_adapter.GetFieldValue(retType, "S1", "S1_326"));
            (t1Client.T1TaxSummary[1] as TSingleGroup).SetR(34, (decimal)_adapter.GetFieldValue(retType, "S1", "S1_319"));
            (t1Client.T1TaxSummary[1] as TSingleGroup).SetR(68, (decimal)_adapter.GetFieldValue(retType, "S1", "S1_323"));
            (t1Client.T1TaxSummary[1] as TSingleGroup).SetR(70, (decimal)_adapter.GetFieldValue(retType, "S1", "S1_332"));
            (t1Client.T1TaxSummary[1] as TSingleGroup).SetR(73, (decimal)_adapter.GetFieldValue(retType, "S1", "S1_349"));
            (t1Client.T1TaxSummary[1] as TSingleGroup).SetR(90, (decimal)_adapter.GetFieldValue(retType, "S1", "S1_ST1_1"));
            (t1Client.T1TaxSummary[1] as TSingleGroup).SetR(91, (decimal)_adapter.GetFieldValue(retType, "S1", "S1_350"));
            (t1Client.T1TaxSummary[1] as TSingleGroup).SetR(92, (decimal)_adapter.GetFieldValue(retType, "S1", "S1_T1_120"));
            (t1Client.T1TaxSummary[1] as TSingleGroup).SetR(93, (decimal)_adapter.GetFieldValue(retType, "S1", "S1_T626") + (decimal)_adapter.GetFieldValue(retType, "S1", "S1_427"));
            (t1Client.T1TaxSummary[1] as TSingleGroup).SetR(95, (decimal)_adapter.GetFieldValue(retType, "S1", "S1_NR_SUR"));
            (t1Client.T1TaxSummary[1] as TSingleGroup).SetR(96, (decimal)_adapter.GetFieldValue(retType, "S1", "S1_FTC") + (decimal)_adapter.GetFieldValue(retType, "S1", "S1_LOG") - (decimal)_adapter.GetFieldValue(retType, "S1", "S1_ITC_RECAP"));
            (t1Client.T1TaxSummary[1] as TSingleGroup).SetR(97, (decimal)_adapter.GetFieldValue(retType, "S1", "S1_410") + (decimal)_adapter.GetFieldValue(retType, "S1", "S1_412"));
            (t1Client.T1TaxSummary[1] as TSingleGroup).SetR(98, (decimal)_adapter.GetFieldValue(retType, "S1", "S1_414"));
            (t1Client.T1TaxSummary[1] as TSingleGroup).SetR(89, (decimal)_adapter.GetFieldValue(retType, "T691", "T691_95"));
            (t1Client.T1TaxSummary[1] as TSingleGroup).SetR(161, (decimal)_adapter.GetFieldValue(retType, "S1", "S1_415"));
            (t1Client.T1TaxSummary[1] as TSingleGroup).SetR(37, (decimal)_adapter.GetFieldValue(retType, "S1", "S1_418"));

            // Set R for the rest of the Line numbers
            (t1Client.T1TaxSummary[1] as TSingleGroup).SetR(100, (decimal)_adapter.GetFieldValue(retType, "T1", "T1_421"));
            (t1Client.T1TaxSummary[1] as TSingleGroup).SetR(50, (decimal)_adapter.GetFieldValue(retType, "T1", "T1_430"));
            (t1Client.T1TaxSummary[1] as TSingleGroup).SetR(101, (decimal)_adapter.GetFieldValue(retType, "T1", "T1_422"));
            (t1Client.T1TaxSummary[1] as TSingleGroup).SetR(102, (decimal)_adapter.GetFieldValue(retType, "DSUM", "DSUM_428"));
            (t1Client.T1TaxSummary[1] as TSingleGroup).SetR(110, (decimal)_adapter.GetFieldValue(retType, "DSUM", "DSUM_437"));
            (t1Client.T1TaxSummary[1] as TSingleGroup).SetR(0, (decimal)_adapter.GetFieldValue(retType, "T1", "T1_440") + (decimal)_adapter.GetFieldValue(retType, "T1", "T1_441YT"));

            //new Field for preview which should be reflected when opened in wizard
            if (t1Client.T1Info.B[11] != 6)
                (t1Client.T1TaxSummary[1] as TSingleGroup)[159] = (decimal)((decimal)_adapter.GetFieldValue(retType, "T2204", "T2204_F") + (decimal)_adapter.GetFieldValue(retType, "T1", "T1_448YT") + (decimal)_adapter.GetFieldValue(retType, "T1", "T1_450") + (decimal)_adapter.GetFieldValue(retType, "T1", "T1_448"));
            else
                (t1Client.T1TaxSummary[1] as TSingleGroup).SetR(159, decimal.Zero);

            (t1Client.T1TaxSummary[1] as TSingleGroup).SetR(36, (decimal)_adapter.GetFieldValue(retType, "T1", "T1_452"));
            (t1Client.T1TaxSummary[1] as TSingleGroup).SetR(152, (decimal)_adapter.GetFieldValue(retType, "T1", "T1_453"));
            (t1Client.T1TaxSummary[1] as TSingleGroup).SetR(116, (decimal)((decimal)_adapter.GetFieldValue(retType, "T1", "T1_454") + (decimal)_adapter.GetFieldValue(retType, "T1", "T1_456")));
            (t1Client.T1TaxSummary[1] as TSingleGroup).SetR(113, (decimal)_adapter.GetFieldValue(retType, "T1", "T1_457"));
            (t1Client.T1TaxSummary[1] as TSingleGroup).SetR(114, (decimal)_adapter.GetFieldValue(retType, "T1", "T1_476"));
            (t1Client.T1TaxSummary[1] as TSingleGroup).SetR(115, (decimal)_adapter.GetFieldValue(retType, "T1", "T1_479"));

            // Iterate thourgh T1 Summary2 map and assign values from Adapter
            for (int kvpIndex = 0; kvpIndex < t1FieldsMap.GetLength(0); kvpIndex++)
            {
                (t1Client.T1TaxSummary[2] as TSingleGroup)[StrUtil.StrToIntDef(t1FieldsMap[kvpIndex, 0], 0)] = (decimal)_adapter.GetFieldValue(retType, t1FieldsMap[kvpIndex, 1], t1FieldsMap[kvpIndex, 2]);
            }

            (t1Client.T1TaxSummary[2] as TSingleGroup).SetR(90, (decimal)((decimal)_adapter.GetFieldValue(retType, "CFP", "CFP_CF_406") + (decimal)_adapter.GetFieldValue(retType, "CFP", "CFP_CF_406AMT")));

            ((TSingleGroup)t1Client.T1TaxSummary[2]).SetR(22, (decimal)((decimal)_adapter.GetFieldValue(retType, "CFP", "CFP_CF_212") + (decimal)_adapter.GetFieldValue(retType, "CFP", "CFP_CF_213")));

            // The T1 group 2 writes above always run. Everything inside this block runs only when
            // the client, seen as a TGPClient, has TP1License set. Otherwise this method writes
            // nothing into TP1TaxSummary, and that summary has only had CheckGroup(4) called on
            // it. Inside the block, tp1FieldsMap fills group 2, and then row 115 is set to
            // QCFP_OTHER_REF + QCFP_REF_SP. The map has no key 115, so nothing is overwritten
            // there. Each string key is turned into a row number by StrUtil.StrToIntDef, with 0 as
            // its fallback argument.
            if (((TGPClient)t1Client).TP1License)
            {
                // TP1
                // Iterate thourgh Summary2 demand map and assign values
                for (int kvpIndex = 0; kvpIndex < tp1FieldsMap.GetLength(0); kvpIndex++)
                {
                    (t1Client.TP1TaxSummary[2] as TSingleGroup)[StrUtil.StrToIntDef(tp1FieldsMap[kvpIndex, 0], 0)] = (decimal)_adapter.GetFieldValue(retType, tp1FieldsMap[kvpIndex, 1], tp1FieldsMap[kvpIndex, 2]);
                }

                (t1Client.TP1TaxSummary[2] as TSingleGroup).SetR(115, (decimal)((decimal)_adapter.GetFieldValue(retType, "QCFP", "QCFP_OTHER_REF") + (decimal)_adapter.GetFieldValue(retType, "QCFP", "QCFP_REF_SP")));

                // This loop writes t1Summary2FieldsMap into group 1 of TP1TaxSummary, using the
                // same key-to-row conversion as the loop above. Four rows are then set as sums of
                // adapter fields. Row 90 is TP1_401 + ATTE_402, row 99 is the sum of TP1_441_1,
                // TP1_442 and TP1_443, and row 69 is TP1_395 + TP1_397. The map has no key 90, 99
                // or 69. Row 118 is the exception: it replaces the map's ATTE_409 value with
                // ATTE_409 + ATTE_411. Because of that, these SetR calls must stay after the loop.
                for (int kvpIndex = 0; kvpIndex < t1Summary2FieldsMap.GetLength(0); kvpIndex++)
                {
                    (t1Client.TP1TaxSummary[1] as TSingleGroup)[StrUtil.StrToIntDef(t1Summary2FieldsMap[kvpIndex, 0], 0)] = (decimal)_adapter.GetFieldValue(retType, t1Summary2FieldsMap[kvpIndex, 1], t1Summary2FieldsMap[kvpIndex, 2]);
                }

                (t1Client.TP1TaxSummary[1] as TSingleGroup).SetR(90, (decimal)((decimal)_adapter.GetFieldValue(retType, "TP1", "TP1_401") + (decimal)_adapter.GetFieldValue(retType, "ATTE", "ATTE_402")));
                (t1Client.TP1TaxSummary[1] as TSingleGroup).SetR(99, (decimal)((decimal)_adapter.GetFieldValue(retType, "TP1", "TP1_441_1") + (decimal)_adapter.GetFieldValue(retType, "TP1", "TP1_442") + (decimal)_adapter.GetFieldValue(retType, "TP1", "TP1_443")));

                (t1Client.TP1TaxSummary[1] as TSingleGroup).SetR(118, (decimal)((decimal)_adapter.GetFieldValue(retType, "ATTE", "ATTE_409") + (decimal)_adapter.GetFieldValue(retType, "ATTE", "ATTE_411")));
                (t1Client.TP1TaxSummary[1] as TSingleGroup).SetR(69, (decimal)((decimal)_adapter.GetFieldValue(retType, "TP1", "TP1_395") + (decimal)_adapter.GetFieldValue(retType, "TP1", "TP1_397")));
            }
        }
        #endregion Private Methods

    }
}
