/*
 * Copies amounts from a prior-year return, chosen by retType and read through the shared _adapter
 * field, into columns of the client's T1 and TP1 tax summaries. The single private method first
 * declares three local {row, form, field} string tables and checks both summary groups. It then
 * writes the federal Prior column field by field, with explicit sums and two branches on
 * T1Info.B[11]. Next it fills the federal PY2Amounts column from the TP1_T1 table plus two summed
 * rows. Under the TP1 licence it fills the Quebec PY2Amounts column from QCFP and the Quebec Prior
 * column from bkTP1, followed by explicit writes that must come after their loops.
 */
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T1.Module;
using Intuit.Tax.Canada.T12011.CarryForward.TurboTax;
using Intuit.Tax.Canada.T12011.CarryForward;
using Intuit.Tax.Canada.T12011.Client;
using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.Engine.Client;
using Intuit.Tax.Engine.Group;

namespace Intuit.Tax.Canada.T12011.Module
{
    public partial class T12010TurboTaxCarryForward : TT1CarryForwardModule
    {
        /// <summary>
        /// Fills the comparative tax summaries from the prior-year return identified by retType.
        /// The federal summary's Prior column is read from the return's own forms (T1, S1, DSUM and
        /// others), and its PY2Amounts column from the CFP carry-forward fields. The Quebec summary
        /// is filled only when the TP1 licence is on. Writes are plain assignments, so each run
        /// replaces earlier values in these rows instead of adding to them.
        /// </summary>
        private void LoadPrevYearComparativeSummary(T12011Client t1Client, int retType)
        {

            // Each row is {summary row number, form, field}. The row number is a string parsed
            // with StrToIntDef and a default of 0, so a non-numeric entry writes to row 0 instead
            // of failing. When a row number appears twice, the later entry's value is the one that
            // remains.
            string[,] TP1_T1 = new string[,]
           {
                { "1","CFP", "CFP_CF_101"},
                { "2","CFP", "CFP_CF_113"},
                { "5","CFP", "CFP_CF_119"},
                { "7","CFP", "CFP_CF_120"},
                { "160","CFP", "CFP_CF_125"},
                { "9","CFP", "CFP_CF_126"},
                { "10","CFP", "CFP_CF_127"},
                { "11","CFP", "CFP_CF_128"},
                { "12","CFP", "CFP_CF_129"},
                { "13","CFP", "CFP_CF_130"},
                { "14","CFP", "CFP_CF_135"},
                { "15","CFP", "CFP_CF_144"},
                { "21","CFP", "CFP_CF_207"},
                { "23","CFP", "CFP_CF_214"},
                { "25","CFP", "CFP_CF_219"},
                { "27","CFP", "CFP_CF_220"},
                { "28","CFP", "CFP_CF_229"},
                { "29","CFP", "CFP_CF_235"},
                { "30","CFP", "CFP_CF_248"},
                { "43","CFP", "CFP_CF_251"},
                { "44","CFP", "CFP_CF_254"},
                { "45","CFP", "CFP_CF_255"},
                { "60","CFP", "CFP_CF_300"},
                { "66","CFP", "CFP_CF_314"},
                { "70","CFP", "CFP_CF_332"},
                { "91","CFP", "CFP_CF_338"},
                { "73","CFP", "CFP_CF_346"},
                { "91","CFP", "CFP_CF_350"},
                { "97","CFP", "CFP_CF_416"},
                { "37","CFP", "CFP_CF_418"},
                { "100","CFP", "CFP_CF_421"},
                { "102","CFP", "CFP_CF_428"},
                { "110","CFP", "CFP_CF_437"},
                { "113","CFP", "CFP_CF_457"},
                { "114","CFP", "CFP_CF_476"},
                { "115","CFP", "CFP_CF_479"},
                { "116","CFP", "CFP_CF_454"},
                { "156","CFP", "CFP_CF_222"},
                { "157","CFP", "CFP_CF_308"},
                { "159","CFP", "CFP_CF_448"},

           };

            // The Quebec two-years-prior map, used only under the TP1 licence, in the same {row,
            // form, field} layout. Row 115 is left out here because it is set after the loop as a
            // sum of two fields.
            string[,] QCFP = new string[,]
           {
                { "1","QCFP", "QCFP_MPLOY"},
                { "2","QCFP", "QCFP_EMPEX"},
                { "3","QCFP", "QCFP_MPLOY"},
                { "6","QCFP", "QCFP_111"},
                { "7","QCFP", "QCFP_PENS"},
                { "11","QCFP", "QCFP_INVES"},
                { "12","QCFP", "QCFP_136"},
                { "13","QCFP", "QCFP_139"},
                { "14","QCFP", "QCFP_142"},
                { "19","QCFP", "QCFP_149"},
                { "16","QCFP", "QCFP_150"},
                { "17","QCFP", "QCFP_SELF"},
                { "21","QCFP", "QCFP_RRSP"},
                { "24","QCFP", "QCFP_225"},
                { "25","QCFP", "QCFP_228"},
                { "26","QCFP", "QCFP_INVEXP"},
                { "30","QCFP", "QCFP_250"},
                { "32","QCFP", "QCFP_277"},
                { "33","QCFP", "QCFP_287"},
                { "42","QCFP", "QCFP_LOSSES"},
                { "51","QCFP", "QCFP_292"},
                { "53","QCFP", "QCFP_OTHER_DED"},
                { "60","QCFP", "QCFP_PERS"},
                { "56","QCFP", "QCFP_FRMPAY"},
                { "35","QCFP", "QCFP_MED"},
                { "36","QCFP", "QCFP_OTHAMT"},
                { "38","QCFP", "QCFP_TRFCNU"},
                { "129","QCFP", "QCFP_TRAN"},
                { "69","QCFP", "QCFP_DON"},
                { "90","QCFP", "QCFP_401"},
                { "91","QCFP", "QCFP_406"},
                { "93","QCFP", "QCFP_418"},
                { "97","QCFP", "QCFP_AMT"},
                { "119","QCFP", "QCFP_REDU"},
                { "100","QCFP", "QCFP_CONTR"},
                { "103","QCFP", "QCFP_TAXWITH"},
                { "104","QCFP", "QCFP_452"},
                { "121","QCFP", "QCFP_ATTC"},
                { "114","QCFP", "QCFP_ATTB"}
           };

            // The Quebec prior-year map. Row 118 appears here, but the SetR after the loop
            // replaces it with ATTE_409 + ATTE_411, so that SetR must stay after the loop.
            string[,] bkTP1 = new string[,]
           {
                { "1","TP1", "TP1_101"},
                { "2","TP1", "TP1_207"},
                { "4","TP1", "TP1_105"},
                { "5","TP1", "TP1_107"},
                { "150","TP1", "TP1_110"},
                { "6","TP1", "TP1_111"},
                { "7","TP1", "TP1_114"},
                { "8","TP1", "TP1_119"},
                { "9","TP1", "TP1_122"},
                { "151","TP1", "TP1_123"},
                { "10","TP1", "TP1_128"},
                { "11","TP1", "TP1_130"},
                { "12","TP1", "TP1_136"},
                { "13","TP1", "TP1_139"},
                { "14","TP1", "TP1_142"},
                { "19","TP1", "TP1_147"},
                { "15","TP1", "TP1_148"},
                { "16","TP1", "TP1_154"},
                { "17","TP1", "TP1_164"},
                { "20","TP1", "TP1_205"},
                { "21","TP1", "TP1_214"},
                { "24","TP1", "TP1_225"},
                { "25","TP1", "TP1_228"},
                { "26","TP1", "TP1_231"},
                { "27","TP1", "TP1_234"},
                { "29","TP1", "TP1_241"},
                { "30","TP1", "TP1_250"},
                { "77","TP1", "TP1_252"},
                { "23","TP1", "TP1_260"},
                { "33","TP1", "TP1_287"},
                { "41","TP1", "TP1_289"},
                { "42","TP1", "TP1_290"},
                { "51","TP1", "TP1_292"},
                { "43","TP1", "TP1_293"},
                { "52","TP1", "TP1_236"},
                { "44","TP1", "TP1_295"},
                { "53","TP1", "TP1_297"},
                { "60","TP1", "TP1_360"},
                { "61","TP1", "TP1_361"},
                { "54","TP1", "TP1_367"},
                { "56","TP1", "TP1_373"},
                { "64","TP1", "TP1_376"},
                { "66","TP1", "TP1_378"},
                { "35","TP1", "TP1_381"},
                { "76","TP1", "TP1_384"},
                { "36","TP1", "TP1_385"},
                { "153","TP1", "TP1_387"},
                { "68","ATTA", "ATTA_44"},
                { "92","TP1", "TP1_414"},
                { "91","TP1", "TP1_399"},
                { "93","TP1", "TP1_415"},
                { "118","ATTE", "ATTE_409"},
                { "139","TP1", "TP1_422"},
                { "96","TP1", "TP1_424"},
                { "38","TP1", "TP1_440"},
                { "97","ATTE", "ATTE_428"},
                { "98","ATTE", "ATTE_431"},
                { "119","ATTE", "ATTE_434"},
                { "100","TP1", "TP1_445"},
                { "88","TP1", "TP1_446"},
                { "101","TP1", "TP1_447"},
                { "103","TP1", "TP1_4512"},
                { "104","TP1", "TP1_452"},
                { "111","TP1", "TP1_453"},
                { "112","TP1", "TP1_454"},
                { "121","TP1", "TP1_455"},
                { "154","TP1", "TP1_458"},
                { "113","TP1", "TP1_459"},
                { "114","TP1", "TP1_460"},
                { "115","TP1", "TP1_462"},
                { "116","TP1", "TP1_466"}

           };

            // Both summaries are checked before any column is indexed below. The TP1 summary is
            // checked even when the Quebec licence is off.
            t1Client.T1TaxSummary.CheckGroup(4);
            t1Client.TP1TaxSummary.CheckGroup(4);

            // Every Prior write reads one field of the return chosen by retType through _adapter
            // and casts it to decimal, and the number passed to SetR is the target row, not the
            // field number. Row 1 comes from DSUM, as do rows 14, 43, 102 and 110 further down,
            // while most other rows come from T1 or S1.
            t1Client.T1TaxSummary[(int)T1TaxSummaryColumn.Prior].SetR(1, (decimal)_adapter.GetFieldValue(retType, "DSUM", "DSUM_101"));
            // Rows 2 to 4 take T1_113 to T1_115 in order, but T1_116 and T1_117 go to rows 150 and
            // 140, so row numbers do not follow field numbers.
            t1Client.T1TaxSummary[(int)T1TaxSummaryColumn.Prior].SetR(2, (decimal)_adapter.GetFieldValue(retType, "T1", "T1_113"));
            t1Client.T1TaxSummary[(int)T1TaxSummaryColumn.Prior].SetR(3, (decimal)_adapter.GetFieldValue(retType, "T1", "T1_114"));
            t1Client.T1TaxSummary[(int)T1TaxSummaryColumn.Prior].SetR(4, (decimal)_adapter.GetFieldValue(retType, "T1", "T1_115"));
            // T1_116 goes to row 150 rather than row 5, and row 5 is filled from T1_119 two lines
            // below.
            t1Client.T1TaxSummary[(int)T1TaxSummaryColumn.Prior].SetR(150, (decimal)_adapter.GetFieldValue(retType, "T1", "T1_116"));
            // T1_117 goes to row 140, which TP1_T1 does not list, so this row's PY2Amounts value
            // is not set by this method.
            t1Client.T1TaxSummary[(int)T1TaxSummaryColumn.Prior].SetR(140, (decimal)_adapter.GetFieldValue(retType, "T1", "T1_117"));
            // Row 5 reads T1_119 and is paired with CFP_CF_119 in TP1_T1, while row 6 reads T1_120
            // and has no TP1_T1 entry.
            t1Client.T1TaxSummary[(int)T1TaxSummaryColumn.Prior].SetR(5, (decimal)_adapter.GetFieldValue(retType, "T1", "T1_119"));
            t1Client.T1TaxSummary[(int)T1TaxSummaryColumn.Prior].SetR(6, (decimal)_adapter.GetFieldValue(retType, "T1", "T1_120"));
            t1Client.T1TaxSummary[(int)T1TaxSummaryColumn.Prior].SetR(7, (decimal)_adapter.GetFieldValue(retType, "T1", "T1_121"));
            t1Client.T1TaxSummary[(int)T1TaxSummaryColumn.Prior].SetR(8, (decimal)_adapter.GetFieldValue(retType, "T1", "T1_122"));
            // Prior row 160 reads T1_125, and TP1_T1 fills PY2Amounts row 160 from CFP_CF_125, so
            // both columns of this row use the same line number. Many rows pair up this way, so
            // check the table entry when changing a source here.
            t1Client.T1TaxSummary[(int)T1TaxSummaryColumn.Prior].SetR(160, (decimal)_adapter.GetFieldValue(retType, "T1", "T1_125"));
            // Rows 9 to 13 read T1_126 to T1_130, matching CFP_CF_126 to CFP_CF_130 for the same
            // rows in TP1_T1.
            t1Client.T1TaxSummary[(int)T1TaxSummaryColumn.Prior].SetR(9, (decimal)_adapter.GetFieldValue(retType, "T1", "T1_126"));
            t1Client.T1TaxSummary[(int)T1TaxSummaryColumn.Prior].SetR(10, (decimal)_adapter.GetFieldValue(retType, "T1", "T1_127"));
            t1Client.T1TaxSummary[(int)T1TaxSummaryColumn.Prior].SetR(11, (decimal)_adapter.GetFieldValue(retType, "T1", "T1_128"));
            t1Client.T1TaxSummary[(int)T1TaxSummaryColumn.Prior].SetR(12, (decimal)_adapter.GetFieldValue(retType, "T1", "T1_129"));
            t1Client.T1TaxSummary[(int)T1TaxSummaryColumn.Prior].SetR(13, (decimal)_adapter.GetFieldValue(retType, "T1", "T1_130"));
            // Row 14 reads DSUM_135 rather than a T1 field, and its PY2Amounts value comes from
            // CFP_CF_135.
            t1Client.T1TaxSummary[(int)T1TaxSummaryColumn.Prior].SetR(14, (decimal)_adapter.GetFieldValue(retType, "DSUM", "DSUM_135"));
            t1Client.T1TaxSummary[(int)T1TaxSummaryColumn.Prior].SetR(15, (decimal)_adapter.GetFieldValue(retType, "T1", "T1_CARRY250"));
            // T1_207 fills Prior row 20, while TP1_T1 sends CFP_CF_207 to row 21, so rows 20 and
            // 21 are not fed from the same line number in both columns.
            t1Client.T1TaxSummary[(int)T1TaxSummaryColumn.Prior].SetR(20, (decimal)_adapter.GetFieldValue(retType, "T1", "T1_207"));
            // Rows built from several source fields hold their sum. For example, T1_208 = 1,000
            // and T1_209 = 250 give row 21 = 1,250.
            t1Client.T1TaxSummary[(int)T1TaxSummaryColumn.Prior].SetR(21, (decimal)_adapter.GetFieldValue(retType, "T1", "T1_208") + (decimal)_adapter.GetFieldValue(retType, "T1", "T1_209"));
            // Row 151 takes T1_210 and is not listed in TP1_T1, so only its Prior column changes
            // here.
            t1Client.T1TaxSummary[(int)T1TaxSummaryColumn.Prior].SetR(151, (decimal)_adapter.GetFieldValue(retType, "T1", "T1_210"));
            // Prior row 22 is T1_212 alone, and T1_213 goes to row 153 on the next line.
            // PY2Amounts row 22, written after the TP1_T1 loop, adds CFP_CF_212 and CFP_CF_213
            // together instead.
            t1Client.T1TaxSummary[(int)T1TaxSummaryColumn.Prior].SetR(22, (decimal)_adapter.GetFieldValue(retType, "T1", "T1_212"));
            t1Client.T1TaxSummary[(int)T1TaxSummaryColumn.Prior].SetR(153, (decimal)_adapter.GetFieldValue(retType, "T1", "T1_213"));
            // Row 23 reads T1_214 and is paired with CFP_CF_214 in TP1_T1.
            t1Client.T1TaxSummary[(int)T1TaxSummaryColumn.Prior].SetR(23, (decimal)_adapter.GetFieldValue(retType, "T1", "T1_214"));
            // Row 17 takes T1_215 and row 18 takes T1_224 a few lines down, so rows 17 to 19 are
            // filled out of line order, with row 19 set from T1_248 after row 30.
            t1Client.T1TaxSummary[(int)T1TaxSummaryColumn.Prior].SetR(17, (decimal)_adapter.GetFieldValue(retType, "T1", "T1_215"));
            t1Client.T1TaxSummary[(int)T1TaxSummaryColumn.Prior].SetR(24, (decimal)_adapter.GetFieldValue(retType, "T1", "T1_217"));
            t1Client.T1TaxSummary[(int)T1TaxSummaryColumn.Prior].SetR(25, (decimal)_adapter.GetFieldValue(retType, "T1", "T1_219"));
            t1Client.T1TaxSummary[(int)T1TaxSummaryColumn.Prior].SetR(26, (decimal)_adapter.GetFieldValue(retType, "T1", "T1_220"));
            t1Client.T1TaxSummary[(int)T1TaxSummaryColumn.Prior].SetR(27, (decimal)_adapter.GetFieldValue(retType, "T1", "T1_221"));
            t1Client.T1TaxSummary[(int)T1TaxSummaryColumn.Prior].SetR(18, (decimal)_adapter.GetFieldValue(retType, "T1", "T1_224"));
            // Rows 28 and 29 pair with CFP_CF_229 and CFP_CF_235 in TP1_T1.
            t1Client.T1TaxSummary[(int)T1TaxSummaryColumn.Prior].SetR(28, (decimal)_adapter.GetFieldValue(retType, "T1", "T1_229"));
            t1Client.T1TaxSummary[(int)T1TaxSummaryColumn.Prior].SetR(29, (decimal)_adapter.GetFieldValue(retType, "T1", "T1_235"));
            // Row 30 is written with the indexer, and the following line reads it back. This
            // assignment must therefore come first, or the extra amount would be added to whatever
            // value the row held before.
            t1Client.T1TaxSummary[(int)T1TaxSummaryColumn.Prior][30] = (decimal)_adapter.GetFieldValue(retType, "T1", "T1_231") +
                                                                       (decimal)_adapter.GetFieldValue(retType, "T1", "T1_232");

            // Only when T1Info.B[11] equals 8 is NS428_SPORT added on top of T1_231 + T1_232.
            if (t1Client.T1Info.B[11] == 8)
                t1Client.T1TaxSummary[(int)T1TaxSummaryColumn.Prior].SetR(30, t1Client.T1TaxSummary[(int)T1TaxSummaryColumn.Prior][30] + (decimal)_adapter.GetFieldValue(retType, "NS428", "NS428_SPORT"));

            // Rows 38, 41, 42 and 46, written from here on, are absent from TP1_T1, so only their
            // Prior column changes in this method.
            t1Client.T1TaxSummary[(int)T1TaxSummaryColumn.Prior].SetR(38, (decimal)_adapter.GetFieldValue(retType, "T1", "T1_244"));
            // Row 156 takes T1_222, and TP1_T1 also fills PY2Amounts row 156 from CFP_CF_222.
            t1Client.T1TaxSummary[(int)T1TaxSummaryColumn.Prior].SetR(156, (decimal)_adapter.GetFieldValue(retType, "T1", "T1_222"));
            // Row 19 takes T1_248, while TP1_T1 sends CFP_CF_248 to PY2Amounts row 30, the row
            // that holds the T1_231 + T1_232 sum in Prior.
            t1Client.T1TaxSummary[(int)T1TaxSummaryColumn.Prior].SetR(19, (decimal)_adapter.GetFieldValue(retType, "T1", "T1_248"));
            t1Client.T1TaxSummary[(int)T1TaxSummaryColumn.Prior].SetR(41, (decimal)_adapter.GetFieldValue(retType, "T1", "T1_249"));
            t1Client.T1TaxSummary[(int)T1TaxSummaryColumn.Prior].SetR(42, (decimal)_adapter.GetFieldValue(retType, "T1", "T1_250"));
            // Row 43 reads DSUM_251 and pairs with CFP_CF_251, and rows 44 and 45 pair with
            // CFP_CF_254 and CFP_CF_255 in the same way.
            t1Client.T1TaxSummary[(int)T1TaxSummaryColumn.Prior].SetR(43, (decimal)_adapter.GetFieldValue(retType, "DSUM", "DSUM_251"));
            t1Client.T1TaxSummary[(int)T1TaxSummaryColumn.Prior].SetR(44, (decimal)_adapter.GetFieldValue(retType, "T1", "T1_254"));
            t1Client.T1TaxSummary[(int)T1TaxSummaryColumn.Prior].SetR(45, (decimal)_adapter.GetFieldValue(retType, "T1", "T1_255"));
            t1Client.T1TaxSummary[(int)T1TaxSummaryColumn.Prior].SetR(46, (decimal)_adapter.GetFieldValue(retType, "T1", "T1_256"));
            // From row 60 the sources switch to the S1 form, and row 60 pairs with CFP_CF_300 in
            // TP1_T1.
            t1Client.T1TaxSummary[(int)T1TaxSummaryColumn.Prior].SetR(60, (decimal)_adapter.GetFieldValue(retType, "S1", "S1_300"));
            // Row 61 reads S1_301 and has no PY2Amounts entry.
            t1Client.T1TaxSummary[(int)T1TaxSummaryColumn.Prior].SetR(61, (decimal)_adapter.GetFieldValue(retType, "S1", "S1_301"));
            // Rows 62, 155, 157, 162 and 69 below each combine several S1 lines into one summary
            // row.
            t1Client.T1TaxSummary[(int)T1TaxSummaryColumn.Prior].SetR(62, (decimal)_adapter.GetFieldValue(retType, "S1", "S1_303") + (decimal)_adapter.GetFieldValue(retType, "S1", "S1_305"));
            // Row 154 is filled between the summed rows 62 and 155. The order of these writes does
            // not matter, because row 30 is the only row this method reads back.
            t1Client.T1TaxSummary[(int)T1TaxSummaryColumn.Prior].SetR(154, (decimal)_adapter.GetFieldValue(retType, "S1", "S1_367"));
            // For example, S1_306 = 200 and S1_315 = 40 give row 155 = 240.
            t1Client.T1TaxSummary[(int)T1TaxSummaryColumn.Prior].SetR(155, (decimal)_adapter.GetFieldValue(retType, "S1", "S1_306") + (decimal)_adapter.GetFieldValue(retType, "S1", "S1_315"));
            // Four S1 fields are added in one expression, for example 10 + 0 + 5 + 5 = 20 in row
            // 157, while TP1_T1 fills PY2Amounts row 157 from CFP_CF_308 alone.
            t1Client.T1TaxSummary[(int)T1TaxSummaryColumn.Prior].SetR(157, (decimal)_adapter.GetFieldValue(retType, "S1", "S1_308") + (decimal)_adapter.GetFieldValue(retType, "S1", "S1_310") + (decimal)_adapter.GetFieldValue(retType, "S1", "S1_312") + (decimal)_adapter.GetFieldValue(retType, "S1", "S1_317"));
            // Rows 142, 143 and 158 take S1_363, S1_364 and S1_365 one to one, and none of them
            // has a PY2Amounts entry.
            t1Client.T1TaxSummary[(int)T1TaxSummaryColumn.Prior].SetR(142, (decimal)_adapter.GetFieldValue(retType, "S1", "S1_363"));
            t1Client.T1TaxSummary[(int)T1TaxSummaryColumn.Prior].SetR(143, (decimal)_adapter.GetFieldValue(retType, "S1", "S1_364"));
            t1Client.T1TaxSummary[(int)T1TaxSummaryColumn.Prior].SetR(158, (decimal)_adapter.GetFieldValue(retType, "S1", "S1_365"));
            // Row 162 adds S1_368 and S1_369, for example 120 + 30 = 150.
            t1Client.T1TaxSummary[(int)T1TaxSummaryColumn.Prior].SetR(162, (decimal)_adapter.GetFieldValue(retType, "S1", "S1_368") + (decimal)_adapter.GetFieldValue(retType, "S1", "S1_369"));
            // Row 75 takes S1_313 and row 66 takes S1_314, and only row 66 has a TP1_T1 entry,
            // CFP_CF_314.
            t1Client.T1TaxSummary[(int)T1TaxSummaryColumn.Prior].SetR(75, (decimal)_adapter.GetFieldValue(retType, "S1", "S1_313"));
            t1Client.T1TaxSummary[(int)T1TaxSummaryColumn.Prior].SetR(66, (decimal)_adapter.GetFieldValue(retType, "S1", "S1_314"));
            t1Client.T1TaxSummary[(int)T1TaxSummaryColumn.Prior].SetR(67, (decimal)_adapter.GetFieldValue(retType, "S1", "S1_316"));
            t1Client.T1TaxSummary[(int)T1TaxSummaryColumn.Prior].SetR(34, (decimal)_adapter.GetFieldValue(retType, "S1", "S1_319"));
            t1Client.T1TaxSummary[(int)T1TaxSummaryColumn.Prior].SetR(68, (decimal)_adapter.GetFieldValue(retType, "S1", "S1_323"));
            // Row 69 adds three S1 fields, for example 500 + 100 + 0 = 600.
            t1Client.T1TaxSummary[(int)T1TaxSummaryColumn.Prior].SetR(69, (decimal)_adapter.GetFieldValue(retType, "S1", "S1_318") + (decimal)_adapter.GetFieldValue(retType, "S1", "S1_324") + (decimal)_adapter.GetFieldValue(retType, "S1", "S1_326"));
            // Row 70 pairs with CFP_CF_332 in TP1_T1, and row 73 with CFP_CF_346, though the Prior
            // side of row 73 is S1_349.
            t1Client.T1TaxSummary[(int)T1TaxSummaryColumn.Prior].SetR(70, (decimal)_adapter.GetFieldValue(retType, "S1", "S1_332"));
            t1Client.T1TaxSummary[(int)T1TaxSummaryColumn.Prior].SetR(73, (decimal)_adapter.GetFieldValue(retType, "S1", "S1_349"));
            // Prior row 90 is S1_ST1_1 alone, and its PY2Amounts counterpart is CFP_CF_406 +
            // CFP_CF_406AMT, written after the TP1_T1 loop.
            t1Client.T1TaxSummary[(int)T1TaxSummaryColumn.Prior].SetR(90, (decimal)_adapter.GetFieldValue(retType, "S1", "S1_ST1_1"));
            // Row 91 takes S1_350. TP1_T1 lists row 91 twice, so its PY2Amounts value ends as
            // CFP_CF_350, the later entry.
            t1Client.T1TaxSummary[(int)T1TaxSummaryColumn.Prior].SetR(91, (decimal)_adapter.GetFieldValue(retType, "S1", "S1_350"));
            t1Client.T1TaxSummary[(int)T1TaxSummaryColumn.Prior].SetR(92, (decimal)_adapter.GetFieldValue(retType, "S1", "S1_T1_120"));
            // Row 93 adds S1_T626 and S1_427, for example 80 + 20 = 100.
            t1Client.T1TaxSummary[(int)T1TaxSummaryColumn.Prior].SetR(93, (decimal)_adapter.GetFieldValue(retType, "S1", "S1_T626") + (decimal)_adapter.GetFieldValue(retType, "S1", "S1_427"));
            t1Client.T1TaxSummary[(int)T1TaxSummaryColumn.Prior].SetR(95, (decimal)_adapter.GetFieldValue(retType, "S1", "S1_NR_SUR"));
            // FTC + LOG minus the ITC recapture can go negative. For example, 300 + 50 - 420 =
            // -70, and that negative value is stored as is.
            t1Client.T1TaxSummary[(int)T1TaxSummaryColumn.Prior].SetR(96, (decimal)_adapter.GetFieldValue(retType, "S1", "S1_FTC") + (decimal)_adapter.GetFieldValue(retType, "S1", "S1_LOG") - (decimal)_adapter.GetFieldValue(retType, "S1", "S1_ITC_RECAP"));
            // Row 97 adds S1_410 and S1_412, while its PY2Amounts value is CFP_CF_416 alone from
            // TP1_T1.
            t1Client.T1TaxSummary[(int)T1TaxSummaryColumn.Prior].SetR(97, (decimal)_adapter.GetFieldValue(retType, "S1", "S1_410") + (decimal)_adapter.GetFieldValue(retType, "S1", "S1_412"));
            t1Client.T1TaxSummary[(int)T1TaxSummaryColumn.Prior].SetR(98, (decimal)_adapter.GetFieldValue(retType, "S1", "S1_414"));
            // Row 89 is the only value in this method read from the T691 form, and it has no
            // PY2Amounts entry.
            t1Client.T1TaxSummary[(int)T1TaxSummaryColumn.Prior].SetR(89, (decimal)_adapter.GetFieldValue(retType, "T691", "T691_95"));
            // Row 161 takes S1_415 and is not in TP1_T1.
            t1Client.T1TaxSummary[(int)T1TaxSummaryColumn.Prior].SetR(161, (decimal)_adapter.GetFieldValue(retType, "S1", "S1_415"));
            // Row 37 reads S1_418, and TP1_T1 pairs it with CFP_CF_418.
            t1Client.T1TaxSummary[(int)T1TaxSummaryColumn.Prior].SetR(37, (decimal)_adapter.GetFieldValue(retType, "S1", "S1_418"));
            // The sources switch back to T1 for rows 100, 50 and 101, and row 100 pairs with
            // CFP_CF_421 in TP1_T1.
            t1Client.T1TaxSummary[(int)T1TaxSummaryColumn.Prior].SetR(100, (decimal)_adapter.GetFieldValue(retType, "T1", "T1_421"));
            t1Client.T1TaxSummary[(int)T1TaxSummaryColumn.Prior].SetR(50, (decimal)_adapter.GetFieldValue(retType, "T1", "T1_430"));
            t1Client.T1TaxSummary[(int)T1TaxSummaryColumn.Prior].SetR(101, (decimal)_adapter.GetFieldValue(retType, "T1", "T1_422"));
            // Rows 102 and 110 come from DSUM and pair with CFP_CF_428 and CFP_CF_437 in TP1_T1.
            t1Client.T1TaxSummary[(int)T1TaxSummaryColumn.Prior].SetR(102, (decimal)_adapter.GetFieldValue(retType, "DSUM", "DSUM_428"));
            t1Client.T1TaxSummary[(int)T1TaxSummaryColumn.Prior].SetR(110, (decimal)_adapter.GetFieldValue(retType, "DSUM", "DSUM_437"));

            //Carry forward Amount payable
            t1Client.T1TaxSummary[(int)T1TaxSummaryColumn.Prior].SetR(0, (decimal)_adapter.GetFieldValue(retType, "T1", "T1_440") +
                                    (decimal)_adapter.GetFieldValue(retType, "T1", "T1_441YT"));

            // When T1Info.B[11] is 6, row 159 is set to 0 explicitly rather than skipped, so no
            // value from an earlier run is left in it.
            if (t1Client.T1Info.B[11] != 6)
            {
                // Four sources are summed with the indexer. For example, 100 + 0 + 50 + 25 gives
                // 175.
                t1Client.T1TaxSummary[(int)T1TaxSummaryColumn.Prior][159] = (decimal)_adapter.GetFieldValue(retType, "T2204", "T2204_F") +
                                                                          (decimal)_adapter.GetFieldValue(retType, "T1", "T1_448YT") +
                                                                          (decimal)_adapter.GetFieldValue(retType, "T1", "T1_450") +
                                                                          (decimal)_adapter.GetFieldValue(retType, "T1", "T1_448");
            }
            else
            {
                // This SetR and the indexer sum above are the only writes to Prior row 159.
                // PY2Amounts row 159 is filled from CFP_CF_448 by the TP1_T1 loop whatever
                // T1Info.B[11] holds.
                t1Client.T1TaxSummary[(int)T1TaxSummaryColumn.Prior].SetR(159, 0);
            }
            // Row 36 reads T1_452 and row 152 reads T1_453, and neither row is in TP1_T1.
            t1Client.T1TaxSummary[(int)T1TaxSummaryColumn.Prior].SetR(36, (decimal)_adapter.GetFieldValue(retType, "T1", "T1_452"));
            t1Client.T1TaxSummary[(int)T1TaxSummaryColumn.Prior].SetR(152, (decimal)_adapter.GetFieldValue(retType, "T1", "T1_453"));
            // Rows 113 to 115 read T1_457, T1_476 and T1_479 and match CFP_CF_457, CFP_CF_476 and
            // CFP_CF_479 in TP1_T1, so both columns of these rows use the same line numbers.
            t1Client.T1TaxSummary[(int)T1TaxSummaryColumn.Prior].SetR(113, (decimal)_adapter.GetFieldValue(retType, "T1", "T1_457"));
            t1Client.T1TaxSummary[(int)T1TaxSummaryColumn.Prior].SetR(114, (decimal)_adapter.GetFieldValue(retType, "T1", "T1_476"));
            t1Client.T1TaxSummary[(int)T1TaxSummaryColumn.Prior].SetR(115, (decimal)_adapter.GetFieldValue(retType, "T1", "T1_479"));
            // Row 116 combines T1_454 and T1_456.
            t1Client.T1TaxSummary[(int)T1TaxSummaryColumn.Prior].SetR(116, (decimal)_adapter.GetFieldValue(retType, "T1", "T1_454") +
                                     (decimal)_adapter.GetFieldValue(retType, "T1", "T1_456"));

            // The two-years-prior column is driven by the TP1_T1 table. Despite the table's name,
            // every entry reads from the CFP form.
            for (int i = 0; i < TP1_T1.GetLength(0); i++)
            {
                // Rows missing from the table are not touched here.
                t1Client.T1TaxSummary[(int)T1TaxSummaryColumn.PY2Amounts][StrUtil.StrToIntDef(TP1_T1[i, 0], 0)] = (decimal)_adapter.GetFieldValue(retType, TP1_T1[i, 1], TP1_T1[i, 2]);
            }
            // Rows 90 and 22 are not in TP1_T1 and are written after the loop as sums of two CFP
            // fields each. Moving them into the table would lose the second field.
            t1Client.T1TaxSummary[(int)T1TaxSummaryColumn.PY2Amounts].SetR(90, (decimal)_adapter.GetFieldValue(retType, "CFP", "CFP_CF_406") +
                                                                           (decimal)_adapter.GetFieldValue(retType, "CFP", "CFP_CF_406AMT"));

            // For example, CFP_CF_212 = 400 and CFP_CF_213 = 100 give PY2Amounts row 22 = 500.
            t1Client.T1TaxSummary[(int)T1TaxSummaryColumn.PY2Amounts].SetR(22, (decimal)_adapter.GetFieldValue(retType, "CFP", "CFP_CF_212") +
                                 (decimal)_adapter.GetFieldValue(retType, "CFP", "CFP_CF_213"));


            // The cast throws InvalidCastException if t1Client is not a TGPClient. When the
            // licence is off, the Quebec summary is left untouched apart from the group check
            // above.
            if (((TGPClient)t1Client).TP1License)
            {
                // QCFP rows go to the Quebec summary's PY2Amounts column, indexed with the same
                // T1TaxSummaryColumn enum as the federal summary, and StrToIntDef with a default
                // of 0 applies here as in the federal loop.
                for (int i = 0; i < QCFP.GetLength(0); i++)
                {
                    // QCFP maps rows 1 and 3 to the same QCFP_MPLOY field, so both rows receive
                    // the same amount.
                    t1Client.TP1TaxSummary[(int)T1TaxSummaryColumn.PY2Amounts][StrUtil.StrToIntDef(QCFP[i, 0], 0)] = (decimal)_adapter.GetFieldValue(retType, QCFP[i, 1], QCFP[i, 2]);
                }
                // Row 115 is the sum of QCFP_OTHER_REF and QCFP_REF_SP.
                t1Client.TP1TaxSummary[(int)T1TaxSummaryColumn.PY2Amounts].SetR(115, (decimal)_adapter.GetFieldValue(retType, "QCFP", "QCFP_OTHER_REF") +
                                                                                     (decimal)_adapter.GetFieldValue(retType, "QCFP", "QCFP_REF_SP"));
                // The table loop fills the Prior column first. The explicit writes that follow
                // either add rows the table lacks or replace table rows with sums.
                for (int i = 0; i < bkTP1.GetLength(0); i++)
                {
                    // The form name comes from each bkTP1 entry, so rows 68, 97, 98, 118 and 119
                    // read ATTA or ATTE instead of TP1. Row 115 in this Prior column comes from
                    // TP1_462, while PY2Amounts row 115 above is a QCFP sum.
                    t1Client.TP1TaxSummary[(int)T1TaxSummaryColumn.Prior][StrUtil.StrToIntDef(bkTP1[i, 0], 0)] = (decimal)_adapter.GetFieldValue(retType, bkTP1[i, 1], bkTP1[i, 2]);
                }
                // Row 32 is not in bkTP1, so this is its only Prior write, and its PY2Amounts
                // value is QCFP_277 from the QCFP table.
                t1Client.TP1TaxSummary[(int)T1TaxSummaryColumn.Prior].SetR(32, (decimal)_adapter.GetFieldValue(retType, "TP1", "TP1_276"));
                // Row 90 combines TP1_401 with ATTE_402.
                t1Client.TP1TaxSummary[(int)T1TaxSummaryColumn.Prior].SetR(90, (decimal)_adapter.GetFieldValue(retType, "TP1", "TP1_401") + (decimal)_adapter.GetFieldValue(retType, "ATTE", "ATTE_402"));

                // Row 99 is the sum of three TP1 lines, written with the indexer.
                t1Client.TP1TaxSummary[(int)T1TaxSummaryColumn.Prior][99] = (decimal)_adapter.GetFieldValue(retType, "TP1", "TP1_441_1") +
                                                                            (decimal)_adapter.GetFieldValue(retType, "TP1", "TP1_442") +
                                                                            (decimal)_adapter.GetFieldValue(retType, "TP1", "TP1_443");

                // This write must follow the bkTP1 loop. The loop sets row 118 to ATTE_409 alone,
                // and this line replaces it with ATTE_409 + ATTE_411.
                t1Client.TP1TaxSummary[(int)T1TaxSummaryColumn.Prior].SetR(118, (decimal)_adapter.GetFieldValue(retType, "ATTE", "ATTE_409") +
                                                                                (decimal)_adapter.GetFieldValue(retType, "ATTE", "ATTE_411"));
                // Rows 58 and 59 appear in neither bkTP1 nor QCFP, so only their Prior column is
                // set.
                t1Client.TP1TaxSummary[(int)T1TaxSummaryColumn.Prior].SetR(58, (decimal)_adapter.GetFieldValue(retType, "TP1", "TP1_356"));
                t1Client.TP1TaxSummary[(int)T1TaxSummaryColumn.Prior].SetR(59, (decimal)_adapter.GetFieldValue(retType, "TP1", "TP1_358"));
                // Row 69 in the Prior column is TP1_395 + TP1_397. The PY2Amounts column's row 69
                // comes from QCFP_DON instead.
                t1Client.TP1TaxSummary[(int)T1TaxSummaryColumn.Prior].SetR(69, (decimal)_adapter.GetFieldValue(retType, "TP1", "TP1_395") + (decimal)_adapter.GetFieldValue(retType, "TP1", "TP1_397"));
                // Row 80 takes TP1_456 and, like rows 124 to 128 and row 78 below, has no QCFP
                // entry.
                t1Client.TP1TaxSummary[(int)T1TaxSummaryColumn.Prior].SetR(80, (decimal)_adapter.GetFieldValue(retType, "TP1", "TP1_456"));
                // Row 129 gets TP1_392 here, while QCFP fills its PY2Amounts column from
                // QCFP_TRAN.
                t1Client.TP1TaxSummary[(int)T1TaxSummaryColumn.Prior].SetR(129, (decimal)_adapter.GetFieldValue(retType, "TP1", "TP1_392"));
                // Rows 124 to 126 are set one by one from TP1 fields. None of them is in bkTP1, so
                // moving them into the table would need new entries rather than edits.
                t1Client.TP1TaxSummary[(int)T1TaxSummaryColumn.Prior].SetR(124, (decimal)_adapter.GetFieldValue(retType, "TP1", "TP1_201"));
                t1Client.TP1TaxSummary[(int)T1TaxSummaryColumn.Prior].SetR(125, (decimal)_adapter.GetFieldValue(retType, "TP1", "TP1_248"));
                t1Client.TP1TaxSummary[(int)T1TaxSummaryColumn.Prior].SetR(126, (decimal)_adapter.GetFieldValue(retType, "TP1", "TP1_278"));
                // Row 78 reads TP1_438, and its neighbour row 77 is filled by bkTP1 from TP1_252.
                t1Client.TP1TaxSummary[(int)T1TaxSummaryColumn.Prior].SetR(78, (decimal)_adapter.GetFieldValue(retType, "TP1", "TP1_438"));
                t1Client.TP1TaxSummary[(int)T1TaxSummaryColumn.Prior].SetR(127, (decimal)_adapter.GetFieldValue(retType, "TP1", "TP1_439_RQAP"));
                // Row 128 from TP1_457 is the last write of the method, and no later step reads
                // any of the values stored above.
                t1Client.TP1TaxSummary[(int)T1TaxSummaryColumn.Prior].SetR(128, (decimal)_adapter.GetFieldValue(retType, "TP1", "TP1_457"));

            }

        }


    }

}
