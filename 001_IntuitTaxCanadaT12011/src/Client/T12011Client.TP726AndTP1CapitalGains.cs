/*
 * Fills the Quebec-side capital-gains carryforward figures on TP7267 and the employment-expense
 * form TP78 from data the client already holds. PreCalcTP1CapitalGains is the entry point for
 * TP7267: when TP1Calc.B[2] is positive it runs CalcTP7267CFWDChart, then CalcTP7267WorkChartPRT,
 * then copies chosen summary cells into TP7267. Both chart methods share TP7267WorkChartSO, and
 * the PRT chart reads column 5, which only the CFWD chart computes, so that order must be kept.
 * CalcTP78 works separately: it totals T777Details ranges, folds in the flagged TP59Auto vehicle
 * copies and their CCA rows, and picks one T2200 copy to link and copy from.
 */
using ProFileTL;
using Field = ProFileTL.Field;
using ProFileTL.Group;
using ProFileTL.Client;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;

namespace Intuit.Tax.Canada.T12011.Client
{
    public partial class T12011Client : T1Client,
        IGPClient,
        IGPClientTaxConstants,
        IGPClient4,
        IGPClient2,
        IClientT1013Batch,
        IGPClientTP1XMLBuilder
    {
        #region CalcTP7267CFWDChart
        /// <summary>
        /// Works on TP7267WorkChartSO in place. The source table is copied in only when
        /// TP1Calc.B[2] is positive, but column 5 and the totals are recomputed on every call.
        /// </summary>
        public static void CalcTP7267CFWDChart(T12011Client T1Client)
        {
            if (T1Client.TP1Calc.B[2] > 0)
            {
                // The four-column index list and the empty and one-element arrays are passed
                // unchanged to T1TaxUtil.LinkAndCopyTables; their meaning lies in that helper.
                T1TaxUtil.LinkAndCopyTables(T1Client.T657CFWDTable, T1Client.TP7267WorkChartSO, new int[] { 0, 1, 2, 3 }, new int[1], new int[0], false);
            }
            for (int i = 0; i < T1Client.TP7267WorkChartSO.GroupCount; i++)
            {
                TSingleGroup CFWDWorkRow = (TSingleGroup)T1Client.TP7267WorkChartSO[i];
                // Column 5 holds MathUtil.CFindPos of column 1 minus column 2; for a row with 500
                // in column 1 and 200 in column 2 the difference passed is 300.
                // CalcTP7267WorkChartPRT reads this column later.
                CFWDWorkRow[5] = MathUtil.CFindPos(CFWDWorkRow[1] - CFWDWorkRow[2]);
            }
            // The column totals go to fields 74 to 79 in the order 4, 0, 1, 2, 5, 3. This is the
            // same order in which CalcTP7267WorkChartPRT fills R[0] to R[5], so a PRT row's cell n
            // matches TP7267 field 74 + n.
            T1Client.TP7267[74] = T1Client.TP7267WorkChartSO.SumSlips(4);
            T1Client.TP7267[75] = T1Client.TP7267WorkChartSO.SumSlips(0);
            T1Client.TP7267[76] = T1Client.TP7267WorkChartSO.SumSlips(1);
            T1Client.TP7267[77] = T1Client.TP7267WorkChartSO.SumSlips(2);
            T1Client.TP7267[78] = T1Client.TP7267WorkChartSO.SumSlips(5);
            T1Client.TP7267[79] = T1Client.TP7267WorkChartSO.SumSlips(3);
        }
        #endregion

        #region CalcTP7267WorkChartPRT
        /// <summary>
        /// Rebuilds the six-row print chart from TP7267WorkChartSO. It does not check TP1Calc.B[2]
        /// itself, and it expects column 5 of that table to be already filled by
        /// CalcTP7267CFWDChart.
        /// </summary>
        public static void CalcTP7267WorkChartPRT(T12011Client T1Client)
        {
            // Forcing six rows keeps the fixed indexes 0 to 5 below valid. Each row takes one band
            // of carryforward years: 1985–87, 1988–89, 1990–91, 1992–99, 2000 and 2001–09. Within
            // a row, R[0] to R[5] are CalcCapGainsCFWDYear over those year labels for SO columns
            // 4, 0, 1, 2, 5 and 3.
            T1Client.TP7267WorkChartPRT.GroupCount = 6;
            ((TSingleGroup)T1Client.TP7267WorkChartPRT[0]).R[0] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.TP7267WorkChartSO, new string[] { "1985", "1986", "1987" }, 4);
            ((TSingleGroup)T1Client.TP7267WorkChartPRT[0]).R[1] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.TP7267WorkChartSO, new string[] { "1985", "1986", "1987" }, 0);
            ((TSingleGroup)T1Client.TP7267WorkChartPRT[0]).R[2] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.TP7267WorkChartSO, new string[] { "1985", "1986", "1987" }, 1);
            ((TSingleGroup)T1Client.TP7267WorkChartPRT[0]).R[3] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.TP7267WorkChartSO, new string[] { "1985", "1986", "1987" }, 2);
            ((TSingleGroup)T1Client.TP7267WorkChartPRT[0]).R[4] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.TP7267WorkChartSO, new string[] { "1985", "1986", "1987" }, 5);
            ((TSingleGroup)T1Client.TP7267WorkChartPRT[0]).R[5] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.TP7267WorkChartSO, new string[] { "1985", "1986", "1987" }, 3);
            ((TSingleGroup)T1Client.TP7267WorkChartPRT[1]).R[0] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.TP7267WorkChartSO, new string[] { "1988", "1989" }, 4);
            ((TSingleGroup)T1Client.TP7267WorkChartPRT[1]).R[1] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.TP7267WorkChartSO, new string[] { "1988", "1989" }, 0);
            ((TSingleGroup)T1Client.TP7267WorkChartPRT[1]).R[2] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.TP7267WorkChartSO, new string[] { "1988", "1989" }, 1);
            ((TSingleGroup)T1Client.TP7267WorkChartPRT[1]).R[3] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.TP7267WorkChartSO, new string[] { "1988", "1989" }, 2);
            ((TSingleGroup)T1Client.TP7267WorkChartPRT[1]).R[4] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.TP7267WorkChartSO, new string[] { "1988", "1989" }, 5);
            ((TSingleGroup)T1Client.TP7267WorkChartPRT[1]).R[5] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.TP7267WorkChartSO, new string[] { "1988", "1989" }, 3);
            ((TSingleGroup)T1Client.TP7267WorkChartPRT[2]).R[0] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.TP7267WorkChartSO, new string[] { "1990", "1991" }, 4);
            ((TSingleGroup)T1Client.TP7267WorkChartPRT[2]).R[1] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.TP7267WorkChartSO, new string[] { "1990", "1991" }, 0);
            ((TSingleGroup)T1Client.TP7267WorkChartPRT[2]).R[2] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.TP7267WorkChartSO, new string[] { "1990", "1991" }, 1);
            ((TSingleGroup)T1Client.TP7267WorkChartPRT[2]).R[3] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.TP7267WorkChartSO, new string[] { "1990", "1991" }, 2);
            ((TSingleGroup)T1Client.TP7267WorkChartPRT[2]).R[4] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.TP7267WorkChartSO, new string[] { "1990", "1991" }, 5);
            ((TSingleGroup)T1Client.TP7267WorkChartPRT[2]).R[5] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.TP7267WorkChartSO, new string[] { "1990", "1991" }, 3);
            ((TSingleGroup)T1Client.TP7267WorkChartPRT[3]).R[0] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.TP7267WorkChartSO, new string[] { "1992", "1993", "1994", "1995", "1996", "1997", "1998", "1999" }, 4);
            ((TSingleGroup)T1Client.TP7267WorkChartPRT[3]).R[1] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.TP7267WorkChartSO, new string[] { "1992", "1993", "1994", "1995", "1996", "1997", "1998", "1999" }, 0);
            ((TSingleGroup)T1Client.TP7267WorkChartPRT[3]).R[2] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.TP7267WorkChartSO, new string[] { "1992", "1993", "1994", "1995", "1996", "1997", "1998", "1999" }, 1);
            ((TSingleGroup)T1Client.TP7267WorkChartPRT[3]).R[3] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.TP7267WorkChartSO, new string[] { "1992", "1993", "1994", "1995", "1996", "1997", "1998", "1999" }, 2);
            ((TSingleGroup)T1Client.TP7267WorkChartPRT[3]).R[4] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.TP7267WorkChartSO, new string[] { "1992", "1993", "1994", "1995", "1996", "1997", "1998", "1999" }, 5);
            ((TSingleGroup)T1Client.TP7267WorkChartPRT[3]).R[5] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.TP7267WorkChartSO, new string[] { "1992", "1993", "1994", "1995", "1996", "1997", "1998", "1999" }, 3);
            ((TSingleGroup)T1Client.TP7267WorkChartPRT[4]).R[0] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.TP7267WorkChartSO, new string[] { "2000" }, 4);
            ((TSingleGroup)T1Client.TP7267WorkChartPRT[4]).R[1] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.TP7267WorkChartSO, new string[] { "2000" }, 0);
            ((TSingleGroup)T1Client.TP7267WorkChartPRT[4]).R[2] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.TP7267WorkChartSO, new string[] { "2000" }, 1);
            ((TSingleGroup)T1Client.TP7267WorkChartPRT[4]).R[3] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.TP7267WorkChartSO, new string[] { "2000" }, 2);
            ((TSingleGroup)T1Client.TP7267WorkChartPRT[4]).R[4] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.TP7267WorkChartSO, new string[] { "2000" }, 5);
            ((TSingleGroup)T1Client.TP7267WorkChartPRT[4]).R[5] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.TP7267WorkChartSO, new string[] { "2000" }, 3);
            ((TSingleGroup)T1Client.TP7267WorkChartPRT[5]).R[0] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.TP7267WorkChartSO, new string[] { "2001", "2002", "2003", "2004", "2005", "2006", "2007", "2008", "2009" }, 4);
            ((TSingleGroup)T1Client.TP7267WorkChartPRT[5]).R[1] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.TP7267WorkChartSO, new string[] { "2001", "2002", "2003", "2004", "2005", "2006", "2007", "2008", "2009" }, 0);
            ((TSingleGroup)T1Client.TP7267WorkChartPRT[5]).R[2] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.TP7267WorkChartSO, new string[] { "2001", "2002", "2003", "2004", "2005", "2006", "2007", "2008", "2009" }, 1);
            ((TSingleGroup)T1Client.TP7267WorkChartPRT[5]).R[3] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.TP7267WorkChartSO, new string[] { "2001", "2002", "2003", "2004", "2005", "2006", "2007", "2008", "2009" }, 2);
            ((TSingleGroup)T1Client.TP7267WorkChartPRT[5]).R[4] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.TP7267WorkChartSO, new string[] { "2001", "2002", "2003", "2004", "2005", "2006", "2007", "2008", "2009" }, 5);
            ((TSingleGroup)T1Client.TP7267WorkChartPRT[5]).R[5] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.TP7267WorkChartSO, new string[] { "2001", "2002", "2003", "2004", "2005", "2006", "2007", "2008", "2009" }, 3);
            // Only three PRT columns are totalled. Column 1 comes from SO column 0, column 4 from
            // SO column 5, and column 5 from SO column 3.
            T1Client.TP7267[93] = T1Client.TP7267WorkChartPRT.SumSlips(1);
            T1Client.TP7267[94] = T1Client.TP7267WorkChartPRT.SumSlips(4);
            T1Client.TP7267[95] = T1Client.TP7267WorkChartPRT.SumSlips(5);
        }
        #endregion
        #region Public Methods
        #region CalcTP78
        /// <summary>
        /// Rebuilds TP78 from T1Info, T777Details, the TP59Auto and TP59AutoCCA copies, T2200 and
        /// TP643. It also empties and re-creates the class 10 and class 10.1 CCA link tables on
        /// each call.
        /// </summary>
        public static void CalcTP78(T12011Client T1Client)
        {
            int i, j;
            T1Client.TP78.S[0] = T1Client.T1Info.S[4]; //Name
            T1Client.TP78.S[6] = T1Client.T1Info.S[3]; //SIN
            T1Client.TP78.S[1] = T1Client.T1Info.S[1]; //Language
            // Fields 55 and 56 are given the tax-year start and end only while they read zero, so
            // a value already entered is kept.
            if (T1Client.TP78.PeekR(55) == 0M)
            {
                StructUtil.InitializeValues(TaxConstants.StartOfTaxYear, StructUtil.ValueRef(T1Client.TP78, 55));
            }
            if (T1Client.TP78.PeekR(56) == 0M)
            {
                StructUtil.InitializeValues(TaxConstants.EndOfTaxYear, StructUtil.ValueRef(T1Client.TP78, 56));
            }
            T1Client.TP78[14] = T1Client.T777Details.Sum(137, 139);
            T1Client.TP78[15] = T1Client.T777Details.Sum(140, 142);
            T1Client.TP78[18] = T1Client.T777Details[151];
            T1Client.TP78[17] = T1Client.T777Details[148];
            T1Client.TP78[16] = T1Client.T777Details.Sum(143, 145);
            T1Client.TP78[19] = T1Client.TP78.Sum(14, 18);
            T1Client.TP78[20] = T1Client.T777Details.Sum(156, 158);
            T1Client.TP78[21] = T1Client.T777Details.Sum(159, 161);
            T1Client.TP78[22] = MathUtil.CFindPos(T1Client.TP78[20] - T1Client.TP78[21]);
            T1Client.TP78[23] = T1Client.TP78.NCSum(new int[2] {19, 22});
            // Field 24 is not assigned in this method. Field 25 is CFindPos of field 23 less field
            // 24.
            T1Client.TP78[25] = MathUtil.CFindPos(T1Client.TP78[23] - T1Client.TP78[24]);
            T1Client.TP78[57] = T1Client.T777Details.Sum(211, 213);
            T1Client.TP78[58] = T1Client.T777Details.Sum(214, 216);
            T1Client.TP78[59] = T1Client.T777Details[219];
            T1Client.TP78[60] = T1Client.TP78.Sum(57, 59);
            T1Client.TP78[62] = MathUtil.CFindPos(T1Client.TP78[60] - T1Client.TP78[61]);
            // k counts the TP59Auto copies whose B[1] is 1. The L-named locals collect the figures
            // headed for the TP78 field with the matching number.
            int k = 0;
            decimal L65 = 0;
            decimal L66 = 0;
            decimal L76 = 0;
            // Both CCA link tables are emptied before the loop. Their row limits, one class 10 row
            // and two class 10.1 rows, therefore apply across all vehicles counted in this pass.
            T1Client.TP78CCAClass101.GroupCount = 0;
            T1Client.TP78CCAClass10.GroupCount = 0;
            decimal L67 = 0;
            decimal L68 = 0;
            decimal L69 = 0;
            decimal L70 = 0;
            decimal L71 = 0;
            decimal L72 = 0;
            decimal L73 = 0;
            decimal L74 = 0;
            decimal L78 = 0;
            decimal L79 = 0;
            // TP59AutoCCA is indexed with the same i as TP59Auto, so its copies are taken to line
            // up one-to-one with the vehicle copies.
            for (i = 0; i < T1Client.TP59Auto.CopyCount; i++)
            {
                TSingleGroup TP59AutoCopy = T1Client.TP59Auto[i];
                if (TP59AutoCopy.B[1] == 1)
                {
                    k++;
                    // Only the first counted vehicle supplies the strings for fields 7 and 12 and
                    // the single-vehicle values L65, L66 and L76. Every counted vehicle adds to
                    // the other sums.
                    if (k == 1)
                    {
                        T1Client.TP78.S[7] = TP59AutoCopy.S[0];
                        T1Client.TP78.S[12] = TP59AutoCopy.S[1];
                        L65 = TP59AutoCopy[0];
                        L66 = TP59AutoCopy[1];
                        L76 = TP59AutoCopy[2];
                    }
                    L67 += TP59AutoCopy[12];
                    L68 += TP59AutoCopy[15];
                    L69 += TP59AutoCopy[18];
                    L70 += TP59AutoCopy[21];
                    L72 += TP59AutoCopy[76];
                    L73 += TP59AutoCopy[24];
                    L74 += TP59AutoCopy[27];
                    L78 += TP59AutoCopy[36];
                    L79 += TP59AutoCopy[39];
                    // Only the first CCA row of each vehicle is used. Its column 9 adds to L71
                    // whatever its sign.
                    if (T1Client.TP59AutoCCA[i].GroupCount > 0)
                    {
                        TSingleGroup TP59AutoCCACopy1 = T1Client.TP59AutoCCA[i][0];
                        L71 += TP59AutoCCACopy1[9];
                        if (TP59AutoCCACopy1[9] > 0)
                        {
                            TSingleGroup CCAClassLink;
                            // A class 10 row is first removed from the 10.1 table, in case the
                            // vehicle's class changed. It is linked into the class 10 table only
                            // if no link exists and that table is still empty.
                            if (TP59AutoCCACopy1[0] == 10)
                            {
                                CCAClassLink = TP59AutoCCACopy1.FindLinkSingle(T1Client.TP78CCAClass101);
                                if (CCAClassLink != null)
                                {
                                    T1Client.TP78CCAClass101.DeleteGroup((int)CCAClassLink.SlipNo);
                                }
                                CCAClassLink = TP59AutoCCACopy1.FindLinkSingle(T1Client.TP78CCAClass10);
                                if (CCAClassLink == null && T1Client.TP78CCAClass10.GroupCount < 1)
                                {
                                    CCAClassLink = T1TaxUtil.CreateLink(TP59AutoCCACopy1, T1Client.TP78CCAClass10);
                                }
                            }
                            else
                            {
                                // For classes other than 10 the link starts as null. It then stays
                                // null unless the 10.1 test below succeeds, so other classes are
                                // summed into L71 but never copied to a table.
                                CCAClassLink = null;
                            }
                            // This test uses the decimal class number 10.1. It mirrors the class
                            // 10 case: the row is removed from the class 10 table and linked into
                            // the 10.1 table while that table holds fewer than two rows.
                            if (TP59AutoCCACopy1[0] == 10.1M)
                            {
                                CCAClassLink = TP59AutoCCACopy1.FindLinkSingle(T1Client.TP78CCAClass10);
                                if (CCAClassLink != null)
                                {
                                    T1Client.TP78CCAClass10.DeleteGroup((int)CCAClassLink.SlipNo);
                                }
                                CCAClassLink = TP59AutoCCACopy1.FindLinkSingle(T1Client.TP78CCAClass101);
                                if (CCAClassLink == null && T1Client.TP78CCAClass101.GroupCount < 2)
                                {
                                    CCAClassLink = T1TaxUtil.CreateLink(TP59AutoCCACopy1, T1Client.TP78CCAClass101);
                                }
                            }
                            if (CCAClassLink != null)
                            {
                                // The copy is not one-to-one. Link cells 0 and 1 come from CCA
                                // columns 12 and 13, cell 9 from column 20, and cells 2 to 8 and
                                // 10 from the same columns.
                                CCAClassLink[0] = TP59AutoCCACopy1[12];
                                CCAClassLink[1] = TP59AutoCCACopy1[13];
                                CCAClassLink[2] = TP59AutoCCACopy1[2];
                                CCAClassLink[3] = TP59AutoCCACopy1[3];
                                CCAClassLink[4] = TP59AutoCCACopy1[4];
                                CCAClassLink[5] = TP59AutoCCACopy1[5];
                                CCAClassLink[6] = TP59AutoCCACopy1[6];
                                CCAClassLink[7] = TP59AutoCCACopy1[7];
                                CCAClassLink[8] = TP59AutoCCACopy1[8];
                                CCAClassLink[9] = TP59AutoCCACopy1[20];
                                CCAClassLink[10] = TP59AutoCCACopy1[10];
                            }
                        }
                        else
                        {
                            // When column 9 is zero or less, any link the row holds in either
                            // table is removed. Nothing is copied in that case.
                            TSingleGroup CCAClassLink;
                            CCAClassLink = TP59AutoCCACopy1.FindLinkSingle(T1Client.TP78CCAClass10);
                            if (CCAClassLink != null)
                            {
                                T1Client.TP78CCAClass10.DeleteGroup((int)CCAClassLink.SlipNo);
                            }
                            CCAClassLink = TP59AutoCCACopy1.FindLinkSingle(T1Client.TP78CCAClass101);
                            if (CCAClassLink != null)
                            {
                                T1Client.TP78CCAClass101.DeleteGroup((int)CCAClassLink.SlipNo);
                            }
                        }
                    }
                }
            }
            // With exactly one vehicle, its values fill fields 64, 65, 66 and 76. The L76 value is
            // passed to Assign2Values for both fields 66 and 76, and AllowOver is then turned on
            // for those four fields.
            if (k == 1)
            {
                T1Client.TP78[64] = L65;
                T1Client.TP78[65] = L66;
                StructUtil.Assign2Values(T1Client.TP78, 66, T1Client.TP78, 76, L76);
                T1Client.TP78.AndOrRFList(new int[4] {64, 65, 66, 76}, ~Field.FieldFlags.NoFlags, Field.FieldFlags.AllowOver);
            }
            else if (k > 1)
            {
                // With several vehicles, no single vehicle's values apply. Fields still flagged
                // AllowOver, as the single-vehicle branch leaves them, are zeroed. AllowEdit and
                // AllowOver are then masked off so the four fields cannot be edited or overridden.
                for (j = 64; j <= 66; j++)
                {
                    if ((T1Client.TP78.RF[j] & Field.FieldFlags.AllowOver) == Field.FieldFlags.AllowOver)
                    {
                        T1Client.TP78[j] = 0;
                    }
                }
                if ((T1Client.TP78.RF[76] & Field.FieldFlags.AllowOver) == Field.FieldFlags.AllowOver)
                {
                    T1Client.TP78[76] = 0;
                }
                T1Client.TP78.AndOrRFList(new int[4] {64, 65, 66, 76}, ~(Field.FieldFlags.AllowEdit | Field.FieldFlags.AllowOver), Field.FieldFlags.NoFlags);
            }
            if (k > 0)
            {
                T1Client.TP78[67] = L67;
                T1Client.TP78[68] = L68;
                T1Client.TP78[69] = L69;
                T1Client.TP78[70] = L70;
                T1Client.TP78[71] = L71;
                T1Client.TP78[72] = L72;
                T1Client.TP78[73] = L73;
                T1Client.TP78[74] = L74;
                // Field 77 is the sum of both collected amounts and field 79 is CFindPos of 77
                // less 78. With L78 = 300 and L79 = 1200, field 77 is 1500, field 78 is 300 and
                // field 79 is 1200.
                T1Client.TP78[75] = T1Client.TP78.Sum(67, 74);
                T1Client.TP78[77] = L79 + L78;
                T1Client.TP78[78] = L78;
                T1Client.TP78[79] = MathUtil.CFindPos(T1Client.TP78[77] - T1Client.TP78[78]);
            }
            else
            {
                // With no counted vehicle, the vehicle strings and fields 64 to 79 are cleared and
                // AllowOver is restored on the four override fields. Both CCA tables are emptied,
                // which sets field 81 to the sum of two empty tables.
                T1Client.TP78.ClearStrings(new int[2] {7, 12});
                T1Client.TP78.AndOrRFList(new int[4] {64, 65, 66, 76}, ~Field.FieldFlags.NoFlags, Field.FieldFlags.AllowOver);
                T1Client.TP78.ClearReals(new int[16] {64, 65, 66, 67, 68, 69, 70, 71, 72, 73, 74, 75, 76, 77, 78, 79});
                T1Client.TP78CCAClass10.GroupCount = 0;
                T1Client.TP78CCAClass101.GroupCount = 0;
            }
            // Fields 25, 62 and 79 have been computed above in every branch before this line adds
            // them.
            T1Client.TP78[80] = T1Client.TP78[25] + T1Client.TP78[62] + T1Client.TP78[79];
            T1Client.TP78[81] = T1Client.TP78CCAClass10.SumSlips(9) + T1Client.TP78CCAClass101.SumSlips(9);
            TSingleGroup T2200Link = T1Client.TP78.FindLinkSingle(T1Client.T2200);
            // The current T2200 link is kept only if that copy has B[19] set. Otherwise the first
            // copy with B[19] set replaces it, and the old link is removed first.
            if (T2200Link == null || T2200Link.B[19] != 1)
            {
                for (i = 0; i < T1Client.T2200.CopyCount; i++)
                {
                    if (T1Client.T2200[i].B[19] == 1)
                    {
                        if (T2200Link != null)
                        {
                            T1Client.TP78.RemoveLink(T2200Link);
                        }
                        T2200Link = T1Client.T2200[i];
                        T2200Link.AddLink(T1Client.TP78);
                        break;
                    }
                }
                // If no copy has B[19] set, the first T2200 copy is linked as a fallback. This
                // happens only when at least one copy exists.
                if (T2200Link == null || T2200Link.B[19] != 1)
                {
                    if (T1Client.T2200.CopyCount > 0)
                    {
                        T2200Link = T1Client.T2200[0];
                        T2200Link.AddLink(T1Client.TP78);
                    }
                }
            }
            // With no T2200 copies the link stays null. The T2200-sourced fields of TP78 are then
            // left as they were, while field 54 below is still updated.
            if (T2200Link != null)
            {
                T1Client.TP78.S[2] = T2200Link.S[TPF1YStringLengthMax];
                TSingleGroup TP643Link = T1Client.TP643[0];
                T1Client.TP78.S[4] = TP643Link.S[24];
                T1Client.TP78.S[8] = T2200Link.S[5];
                T1Client.TP78.S[10] = T2200Link.S[27];
                T1Client.TP78.S[3] = T2200Link.S[29];
                T1Client.TP78.B[7] = T2200Link.B[2];
                T1Client.TP78[0] = T2200Link[10];
                T1Client.TP78[1] = T2200Link[11];
                T1Client.TP78.B[15] = T2200Link.B[5];
                if (T1Client.TP78.B[15] == 1)
                {
                    T1Client.TP78[83] = T2200Link[2];
                    T1Client.TP78[85] = T2200Link[3];
                    // Field 84 is the rounded safe quotient of field 85 over field 83. With 1000
                    // in field 85 and 4 in field 83 it is 250.
                    T1Client.TP78[84] = MathUtil.CRound(MathUtil.CSafeDivide(T1Client.TP78[85], T1Client.TP78[83]));
                    T1Client.TP78[86] = T2200Link[4];
                }
                else
                {
                    // When B[15] is not 1, the four values that depend on it are cleared rather
                    // than left over from an earlier pass.
                    T1Client.TP78.ClearReals(new int[4] {83, 84, 85, 86});
                }
                T1Client.TP78.B[16] = T2200Link.B[12];
            }
            T1Client.TP78[54] = T1Client.T1Info[7];
        }
        #endregion
        #region PreCalcTP1CapitalGains
        /// <summary>
        /// The only method here that calls the TP7267 chart methods. It runs them in the required
        /// order and only when TP1Calc.B[2] is positive.
        /// </summary>
        public static void PreCalcTP1CapitalGains(T12011Client T1Client)
        {
            if (T1Client.TP1Calc.B[2] > 0)
            {
                T12011Client.CalcTP7267CFWDChart(T1Client);
                T12011Client.CalcTP7267WorkChartPRT(T1Client);
                // Each target field takes R[5] of one print-chart row, the column built from SO
                // column 3. Rows 2 and 3 are added together into field 102, while field 103 comes
                // straight from T657 field 164.
                T1Client.TP7267[97] = ((TSingleGroup)T1Client.TP7267WorkChartPRT[0]).R[5];
                T1Client.TP7267[103] = T1Client.T657[164];
                T1Client.TP7267[98] = ((TSingleGroup)T1Client.TP7267WorkChartPRT[1]).R[5];
                T1Client.TP7267[102] = ((TSingleGroup)T1Client.TP7267WorkChartPRT[2]).R[5] + ((TSingleGroup)T1Client.TP7267WorkChartPRT[3]).R[5];
                T1Client.TP7267[126] = ((TSingleGroup)T1Client.TP7267WorkChartPRT[4]).R[5];
                T1Client.TP7267[124] = ((TSingleGroup)T1Client.TP7267WorkChartPRT[5]).R[5];
            }
        }
        #endregion
        #endregion
    }
}
