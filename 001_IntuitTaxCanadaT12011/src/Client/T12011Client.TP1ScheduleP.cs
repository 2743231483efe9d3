/*
 * Computes TP1 Schedule P for a client and an optional linked spouse return, storing every amount
 * in numbered slots of TP1ScheduleP. CalcTP1SchedulePPart1 builds the income columns: the client's
 * amounts are summed into [8] and [20], the spouse's into [9] and [21], and family income goes
 * into [27]. CalcTP1SchedulePPart2 then runs, for each person in a fixed order, the eligibility
 * flag and parts B, D, E and F, which read those slots. Part F totals the part D and part E
 * amounts into [55], and Part2 finally moves or zeroes [55] between the two returns according to
 * B[2]. Both entry points do nothing unless TP1Calc.B[2] is above zero.
 */
using System;
using System.Xml.XPath;
using System.Xml.Schema;
using System.Collections;
using System.Runtime;
using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.Canada.T1;
using Intuit.Tax.Canada.T1.Client;
using ProFileTL;
using ProFileTL.Client;
using ProFileTL.Field;
using ProFileTL.Util;
using Intuit.Tax.ProfileSupport.Client;
namespace Intuit.Tax.Canada.T12011.Client
{
    public partial class T12011Client : Intuit.Tax.Canada.T1.Client.T1Client, ProFileTL.Client.IGPClient, ProFileTL.Client.IGPClientTaxConstants, ProFileTL.Client.IGPClient4, ProFileTL.Client.IGPClient2, ProFileTL.Client.IClientT1013Batch, ProFileTL.Client.IGPClientTP1XMLBuilder
    {
        /// <summary>
        /// Fills the two income columns that later parts read. T1Spouse is null when there is no
        /// linked spouse return. The client column is always written. The spouse column is written
        /// or flagged according to whether a spouse return exists or TP1.B[4] is 2.
        /// CalcTP1SchedulePPart2 reads [20], [21] and [27] from here, so this method must run first
        /// for those values to be current.
        /// </summary>
        public static void CalcTP1SchedulePPart1(T12011Client T1Client, T12011Client T1Spouse) {
            // The same TP1Calc.B[2] > 0 gate wraps Part2, so when it fails neither method touches
            // TP1ScheduleP.
            if (T1Client.TP1Calc.B[2] > 0) {
                T1Client.TP1ScheduleP[0] = MathUtil.CFindPos(T1Client.TP1[10] + T1Client.TP1[16] - T1Client.TP1OtherDed[118]);
                T1Client.TP1ScheduleP[2] = T1Client.TP1[18];
                T1Client.TP1ScheduleP[57] = T1Client.TP1OtherIncome[16];
                // Each of the five Schedule L amounts goes through CFindPos on its own before they
                // are added, so one amount cannot offset another inside the sum.
                T1Client.TP1ScheduleP[4] = MathUtil.CFindPos(T1Client.TP1ScheduleL[2]) + MathUtil.CFindPos(T1Client.TP1ScheduleL[4]) + MathUtil.CFindPos(T1Client.TP1ScheduleL[6]) + MathUtil.CFindPos(T1Client.TP1ScheduleL[8]) + MathUtil.CFindPos(T1Client.TP1ScheduleL[18]);
                T1Client.TP1ScheduleP[93] = T1Client.TP1OtherIncome[91];
                T1Client.TP1ScheduleP[8] = MathUtil.CFindPos(T1Client.TP1ScheduleP.NCSum(new int[] {
                                0,
                                2,
                                4,
                                57,
                                93}));
                T1Client.TP1ScheduleP[12] = T1Client.TP1[79];
                // For example, with [8] at 30,000 and [12] at 2,000, [20] becomes 28,000. Part E
                // uses [20] as the single-person income and adds it to [21] for couples.
                T1Client.TP1ScheduleP[20] = MathUtil.CFindPos(T1Client.TP1ScheduleP[8] - T1Client.TP1ScheduleP[12]);
                // Family income (line 54, which parts E read): net income (line 275) plus the spouse's, as
                // Schedule K takes it.
                T1Client.TP1ScheduleP[27] = T1Client.TP1[68] + (T1Client.TP1.B[4] == 2 ? T1Client.T1Info[8] : 0);
                // The spouse column is handled when there is a linked spouse return, or when
                // TP1.B[4] is 2 even though no spouse return is given.
                if ((T1Spouse != null) 
                            || (T1Client.TP1.B[4] == 2)) {
                    if ((T1Spouse != null)) {
                        // With a spouse return, the spouse-column slots get the NonResident flag
                        // pair, because the lines below overwrite those slots from the spouse's
                        // own return.
                        T1Client.TP1ScheduleP.AndOrRFList(new int[] {
                                        1,
                                        3,
                                        5,
                                        13,
                                        58,
                                        94}, ~FieldFlags.Empty, FieldFlags.NonResident);
                    }
                    else {
                        // With no spouse return but TP1.B[4] equal to 2, the mask
                        // ~FederalContUnused is applied instead. Slots 1, 3, 5, 13, 58 and 94 are
                        // not assigned in this path, so [9] and [21] are built from whatever
                        // values they already hold.
                        T1Client.TP1ScheduleP.AndOrRFList(new int[] {
                                        1,
                                        3,
                                        5,
                                        13,
                                        58,
                                        94}, ~FieldFlags.FederalContUnused, FieldFlags.Empty);
                    }
                    if ((T1Spouse != null)) {
                        T1Client.TP1ScheduleP[1] = MathUtil.CFindPos(T1Spouse.TP1.NCSum(new int[] {
                                            10,
                                            16}) - T1Spouse.TP1OtherDed[118]);
                        T1Client.TP1ScheduleP[3] = T1Spouse.TP1[18];
                        T1Client.TP1ScheduleP.AndOrRF(58, ~FieldFlags.Empty, FieldFlags.NonResident);
                        T1Client.TP1ScheduleP[58] = T1Spouse.TP1OtherIncome[16];
                        T1Client.TP1ScheduleP.AndOrRF(5, ~FieldFlags.Empty, FieldFlags.NonResident);
                        T1Client.TP1ScheduleP[5] = MathUtil.CFindPos(T1Spouse.TP1ScheduleL[2]) + MathUtil.CFindPos(T1Spouse.TP1ScheduleL[4]) + MathUtil.CFindPos(T1Spouse.TP1ScheduleL[6]) + MathUtil.CFindPos(T1Spouse.TP1ScheduleL[8]) + MathUtil.CFindPos(T1Spouse.TP1ScheduleL[18]);
                        T1Client.TP1ScheduleP[94] = T1Spouse.TP1OtherIncome[91];
                    }
                    else {
                        // This applies only when the slot's flag equals NonResident exactly, for
                        // example when a spouse return was present on an earlier pass. The mask is
                        // then changed so the slot is no longer marked as coming from the spouse
                        // return.
                        if (T1Client.TP1ScheduleP.RF[5] == FieldFlags.NonResident) {
                            T1Client.TP1ScheduleP.AndOrRF(5, ~FieldFlags.FederalContUnused, FieldFlags.Empty);
                        }
                        if (T1Client.TP1ScheduleP.RF[58] == FieldFlags.NonResident) {
                            T1Client.TP1ScheduleP.AndOrRF(58, ~FieldFlags.FederalContUnused, FieldFlags.Empty);
                        }
                    }
                    T1Client.TP1ScheduleP[9] = MathUtil.CFindPos(T1Client.TP1ScheduleP.NCSum(new int[] {
                                    1,
                                    3,
                                    5,
                                    58,
                                    94}));
                    if ((T1Spouse != null)) {
                        T1Client.TP1ScheduleP[13] = T1Spouse.TP1[79];
                    }
                    T1Client.TP1ScheduleP[21] = MathUtil.CFindPos(T1Client.TP1ScheduleP[9] - T1Client.TP1ScheduleP[13]);
                }
                else {
                    // Used when there is no spouse return and TP1.B[4] is not 2. Every
                    // spouse-column slot is flagged NonResident, and the NoRRSPDed bit is then
                    // masked off slots 5 and 58. [9] and [21] are not recomputed in this branch.
                    T1Client.TP1ScheduleP.AndOrRFList(new int[] {
                                    1,
                                    3,
                                    5,
                                    13,
                                    58,
                                    94}, ~FieldFlags.Empty, FieldFlags.NonResident);
                    T1Client.TP1ScheduleP.AndOrRF(5, ~FieldFlags.NoRRSPDed, FieldFlags.Empty);
                    T1Client.TP1ScheduleP.AndOrRF(58, ~FieldFlags.NoRRSPDed, FieldFlags.Empty);
                }
            }
        }
        /// <summary>
        /// Computes the part D amount: a month count in [62] times the per-month constant in [59],
        /// stored in [63]. Part F copies [63] into [91]. Each person's own dependant count from
        /// part B is passed in.
        /// </summary>
        public static void CalcTP1SchedulePPartD(T12011Client T1Client, int NumberOfDependants) {
            T1Client.TP1ScheduleP[59] = TaxConstants.TP1PSupplWorkpremium;
            // [60] comes from RL5Summary[13]. [61] is read but not assigned in this method.
            T1Client.TP1ScheduleP[60] = T1Client.RL5Summary[13];
            // The ArrayList built from a one-element TResidencyStatus array holds only the enum's
            // default value, so this test passes only when T1Info.B[28] equals that default. Part
            // E writes the same test as B[28] == 0. The rest of the condition requires T1Info[6]
            // to be zero, a bankrupt status other than Bankrupted or DidNotFile, and a TP1.B[4] of
            // 1, an age of at least 18 or at least one dependant. It also requires [20] above
            // TP1PWithoutSpouseConst2 and no TP1STransfer slips.
            if ((T1Client.T1Info.B[11] == 6) 
                        && (new ArrayList(new TResidencyStatus[1]).Contains((TResidencyStatus)T1Client.T1Info.B[28]) 
                        && ((T1Client.T1Info[6] == decimal.Zero) 
                        && (!new ArrayList(new BankruptStatus[] {
                            BankruptStatus.Bankrupted,
                            BankruptStatus.DidNotFile}).Contains((BankruptStatus)T1Client.Bankrupt.B[1])))) 
                        && ((T1Client.TP1.B[4] == 1) 
                            || (MathUtil.FindAge(TaxConstants.EndOfTaxYear, T1Client.T1Info[3], 18) >= 18m) 
                            || (NumberOfDependants > 0)) 
                        && (T1Client.TP1ScheduleP[20] > TaxConstants.TP1PWithoutSpouseConst2) 
                        && (T1Client.TP1STransfer.SumSlips(0) == decimal.Zero)) {
                // This takes the smallest of three caps. For example, [60] = 10, [61] = 8 and a
                // monthly limit of 6 give [62] = 6, and [63] is then 6 × [59].
                T1Client.TP1ScheduleP[62] = MathUtil.CFindMin(T1Client.TP1ScheduleP[60], MathUtil.CFindMin(T1Client.TP1ScheduleP[61], ((decimal)(TaxConstants.TP1SchedulePMonthLimit))));
            }
            else {
                // [62] is set to zero rather than left as it was, so [63] also becomes zero when
                // the conditions fail.
                T1Client.TP1ScheduleP[62] = decimal.Zero;
            }
            T1Client.TP1ScheduleP[63] = (T1Client.TP1ScheduleP[62] * T1Client.TP1ScheduleP[59]);
        }
        /// <summary>
        /// Computes the couple variant of part E into [40], taking the larger of a standard result
        /// [75] and an adapted result [76]. The eight rate and threshold constants are loaded
        /// before the eligibility test, so they are filled in even when every computed slot is
        /// cleared.
        /// </summary>
        public static void CalcTP1SchedulePPartEWithSpouse(T12011Client T1Client, T12011Client T1Spouse) {
            T1Client.TP1ScheduleP[29] = TaxConstants.TP1PWithSpouseConst1;
            T1Client.TP1ScheduleP[64] = TaxConstants.TP1PWithSpouseAdapted1;
            T1Client.TP1ScheduleP[31] = TaxConstants.TP1PWithSpouseConst2;
            T1Client.TP1ScheduleP[66] = TaxConstants.TP1PWithSpouseAdapted2;
            T1Client.TP1ScheduleP[36] = TaxConstants.TP1PWithSpouseConst3;
            T1Client.TP1ScheduleP[71] = TaxConstants.TP1PWithSpouseAdapted3;
            T1Client.TP1ScheduleP[38] = TaxConstants.TP1PWithSpouseConst4;
            T1Client.TP1ScheduleP[73] = TaxConstants.TP1PWithSpouseAdapted4;
            if ((T1Client.T1Info.B[11] == 6) 
                        && (new ArrayList(new TResidencyStatus[1]).Contains((TResidencyStatus)T1Client.T1Info.B[28]) 
                        && ((T1Client.T1Info[6] == decimal.Zero) 
                        && (!new ArrayList(new BankruptStatus[] {
                            BankruptStatus.Bankrupted,
                            BankruptStatus.DidNotFile}).Contains((BankruptStatus)T1Client.Bankrupt.B[1]))))) {
                if ((T1Client.TP1.B[4] == 2)) {
                    if ((T1Client.TP1ScheduleP.NCSum(new int[] {
                                    20,
                                    21}) > TaxConstants.TP1PWithSpouseAdapted2)) {
                        T1Client.TP1ScheduleP[28] = T1Client.TP1ScheduleP.NCSum(new int[] {
                                        20,
                                        21});
                        // [28] is capped at [29], and the amount above [31] is taken. For example,
                        // an income of 40,000 with a cap of 35,000 and a threshold of 20,000 gives
                        // [32] = 15,000.
                        T1Client.TP1ScheduleP[30] = MathUtil.CFindMin(T1Client.TP1ScheduleP[28], T1Client.TP1ScheduleP[29]);
                        T1Client.TP1ScheduleP[32] = MathUtil.CFindPos(T1Client.TP1ScheduleP[30] - T1Client.TP1ScheduleP[31]);
                        // A blank S[0] selects the no-kids rate. Any non-blank text selects the
                        // rate for those with kids.
                        if ((T1Client.TP1ScheduleP.S[0].Trim() == string.Empty)) {
                            T1Client.TP1ScheduleP[33] = TaxConstants.TP1PNoKidsRate;
                        }
                        else {
                            T1Client.TP1ScheduleP[33] = TaxConstants.TP1PHasKidsRate;
                        }
                        // The rate is held as a percentage, so with [32] = 15,000 and a rate of 5
                        // the result is 15,000 × 5 / 100 = 750 before CDollar.
                        T1Client.TP1ScheduleP[34] = MathUtil.CDollar((T1Client.TP1ScheduleP[32] * (T1Client.TP1ScheduleP[33] / 100m)));
                        T1Client.TP1ScheduleP[35] = T1Client.TP1ScheduleP[27];
                        T1Client.TP1ScheduleP[37] = MathUtil.CFindPos(T1Client.TP1ScheduleP[35] - T1Client.TP1ScheduleP[36]);
                        T1Client.TP1ScheduleP[39] = MathUtil.CDollar((T1Client.TP1ScheduleP[37] * (T1Client.TP1ScheduleP[38] / 100m)));
                        // The reduction [39] is based on family income [27] above [36], and it is
                        // subtracted from [34]. For example, 750 − 200 gives [75] = 550.
                        T1Client.TP1ScheduleP[75] = MathUtil.CFindPos((T1Client.TP1ScheduleP[34] - T1Client.TP1ScheduleP[39]));
                    }
                    if ((T1Client.TP1ScheduleP.B[1] == 1) 
                                && (T1Client.TP1ScheduleP.NCSum(new int[] {
                                    20,
                                    21}) > TaxConstants.TP1PWithSpouseAdapted2)) {
                        T1Client.TP1ScheduleP[65] = MathUtil.CFindMin(T1Client.TP1ScheduleP[28], T1Client.TP1ScheduleP[64]);
                        T1Client.TP1ScheduleP[67] = MathUtil.CFindPos(T1Client.TP1ScheduleP[65] - T1Client.TP1ScheduleP[66]);
                        if ((T1Client.TP1ScheduleP.S[0].Trim() == string.Empty)) {
                            T1Client.TP1ScheduleP[68] = TaxConstants.TP1PNoKidsRateAdapted;
                        }
                        else {
                            T1Client.TP1ScheduleP[68] = TaxConstants.TP1PHasKidsRateAdapted;
                        }
                        T1Client.TP1ScheduleP[69] = MathUtil.CDollar(MathUtil.CMulDiv(T1Client.TP1ScheduleP[67], T1Client.TP1ScheduleP[68], 100m));
                        T1Client.TP1ScheduleP[70] = T1Client.TP1ScheduleP[27];
                        T1Client.TP1ScheduleP[72] = MathUtil.CFindPos(T1Client.TP1ScheduleP[70] - T1Client.TP1ScheduleP[71]);
                        T1Client.TP1ScheduleP[74] = MathUtil.CDollar(MathUtil.CMulDiv(T1Client.TP1ScheduleP[72], T1Client.TP1ScheduleP[73], 100m));
                        T1Client.TP1ScheduleP[76] = MathUtil.CFindPos((T1Client.TP1ScheduleP[69] - T1Client.TP1ScheduleP[74]));
                    }
                    else {
                        T1Client.TP1ScheduleP.ClearReals(new int[] {
                                        65,
                                        67,
                                        69,
                                        70,
                                        72,
                                        74,
                                        76});
                    }
                    // The couple amount is the larger of the two variants. For example, [75] = 550
                    // and [76] = 0 give [40] = 550.
                    T1Client.TP1ScheduleP[40] = MathUtil.CFindMax(T1Client.TP1ScheduleP[75], T1Client.TP1ScheduleP[76]);
                }
                else {
                    // For people who are not in a couple, every computed slot of both variants is
                    // cleared, including [40]. Part F then reads no couple amount through [42].
                    T1Client.TP1ScheduleP.ClearReals(new int[] {
                                    28,
                                    30,
                                    32,
                                    33,
                                    34,
                                    35,
                                    37,
                                    39,
                                    40,
                                    75});
                    T1Client.TP1ScheduleP.ClearReals(new int[] {
                                    65,
                                    67,
                                    69,
                                    70,
                                    72,
                                    74,
                                    76});
                }
            }
            else {
                // When the eligibility test fails, the same slots are cleared, except [75], which
                // this list leaves untouched.
                T1Client.TP1ScheduleP.ClearReals(new int[] {
                                28,
                                30,
                                32,
                                33,
                                34,
                                35,
                                37,
                                39,
                                40});
                T1Client.TP1ScheduleP.ClearReals(new int[] {
                                65,
                                67,
                                69,
                                70,
                                72,
                                74,
                                76});
            }
        }
        /// <summary>
        /// Turns the couple amount [40] into [42], which part F adds to the total. Part2 calls this
        /// only for the client, after running the couple variant of part E for both returns, so
        /// both [40] values exist when the sharing call reads them.
        /// </summary>
        public static void CalcTP1SchedulePPartELine88(T12011Client T1Client, T12011Client T1Spouse, int NumberOfDependants) {
            if ((T1Client.T1Info.B[11] == 6) 
                        && (new ArrayList(new TResidencyStatus[1]).Contains((TResidencyStatus)T1Client.T1Info.B[28]) 
                        && ((T1Client.T1Info[6] == decimal.Zero) 
                        && (!new ArrayList(new BankruptStatus[] {
                            BankruptStatus.Bankrupted,
                            BankruptStatus.DidNotFile}).Contains((BankruptStatus)T1Client.Bankrupt.B[1]))))) {
                if (((T1Client.TP1.B[4] == 2) 
                            && (T1Client.TP1ScheduleP.NCSum(new int[] {
                                20,
                                21}) > TaxConstants.TP1PWithSpouseAdapted2))) {
                    if ((T1Spouse != null)) {
                        // With a spouse return, slot 41 is flagged NonResident on both returns.
                        // DoClientSpouseSharing then receives both schedules and slots 40, 41 and
                        // 42.
                        T1Client.TP1ScheduleP.AndOrRF(41, ~FieldFlags.Empty, FieldFlags.NonResident);
                        T1Spouse.TP1ScheduleP.AndOrRF(41, ~FieldFlags.Empty, FieldFlags.NonResident);
                        DoClientSpouseSharing(T1Client.TP1ScheduleP, T1Spouse.TP1ScheduleP, 40, 41, 42);
                    }
                    else {
                        // With no spouse return, [41] is masked and subtracted from [40] directly.
                        // For example, [40] = 550 and [41] = 150 give [42] = 400.
                        T1Client.TP1ScheduleP.AndOrRF(41, ~FieldFlags.FederalContUnused, FieldFlags.Empty);
                        T1Client.TP1ScheduleP[42] = MathUtil.CFindPos(T1Client.TP1ScheduleP[40] - T1Client.TP1ScheduleP[41]);
                    }
                }
                else {
                    T1Client.TP1ScheduleP.AndOrRF(41, ~FieldFlags.Empty, FieldFlags.NonResident);
                    T1Client.TP1ScheduleP.ClearReals(new int[] {
                                    41,
                                    42});
                }
            }
            else {
                T1Client.TP1ScheduleP.AndOrRF(41, ~FieldFlags.Empty, FieldFlags.NonResident);
                T1Client.TP1ScheduleP.ClearReals(new int[] {
                                41,
                                42});
            }
        }
        /// <summary>
        /// Computes the single variant of part E into [90], again taking the larger of a standard
        /// result [88] and an adapted result [89]. The constants are loaded before any test, like
        /// the couple variant. This eligibility test excludes the Bankrupted and ExSpouse statuses,
        /// and it checks B[28] == 0 directly.
        /// </summary>
        public static void CalcTP1SchedulePPartE(T12011Client T1Client, int NumberOfDependants) {
            T1Client.TP1ScheduleP[44] = TaxConstants.TP1PWithoutSpouseConst1;
            T1Client.TP1ScheduleP[46] = TaxConstants.TP1PWithoutSpouseConst2;
            T1Client.TP1ScheduleP[51] = TaxConstants.TP1PWithoutSpouseConst3;
            T1Client.TP1ScheduleP[53] = TaxConstants.TP1PWithoutSpouseConst4;
            T1Client.TP1ScheduleP[77] = TaxConstants.TP1PWithoutSpouseAdapted1;
            T1Client.TP1ScheduleP[79] = TaxConstants.TP1PWithoutSpouseAdapted2;
            T1Client.TP1ScheduleP[84] = TaxConstants.TP1PWithoutSpouseAdapted3;
            T1Client.TP1ScheduleP[86] = TaxConstants.TP1PWithoutSpouseAdapted4;
            if ((T1Client.T1Info.B[11] == 6) 
                        && ((T1Client.T1Info.B[28] == 0) 
                        && ((T1Client.T1Info[6] == decimal.Zero) 
                        && !SetUtil.IsIn(((BankruptStatus)(T1Client.Bankrupt.B[1])), new BankruptStatus[] {
                            BankruptStatus.Bankrupted,
                            BankruptStatus.ExSpouse})))) {
                // The single calculation needs TP1.B[4] to be 1, an age of at least 18 at the end
                // of the tax year or at least one dependant, and no TP1STransfer slips.
                if ((T1Client.TP1.B[4] == 1) 
                            && (((MathUtil.FindAge(TaxConstants.EndOfTaxYear, T1Client.T1Info[3], 18) >= 18m) 
                                || (NumberOfDependants > 0)) 
                            && (T1Client.TP1STransfer.SumSlips(0) == decimal.Zero))) {
                    T1Client.TP1ScheduleP[43] = T1Client.TP1ScheduleP[20];
                    T1Client.TP1ScheduleP[45] = MathUtil.CFindMin(T1Client.TP1ScheduleP[43], T1Client.TP1ScheduleP[44]);
                    // [43] (income) and [50] (family income) are copied for both variants. Only
                    // [45] uses the standard cap [44]; the adapted variant caps [43] at [77]
                    // instead.
                    T1Client.TP1ScheduleP[50] = T1Client.TP1ScheduleP[27];

                    if ((T1Client.TP1ScheduleP.B[1] == 0) 
                                && (T1Client.TP1ScheduleP[20] > TaxConstants.TP1PWithoutSpouseAdapted2)) {
                        T1Client.TP1ScheduleP[47] = MathUtil.CFindPos(T1Client.TP1ScheduleP[45] - T1Client.TP1ScheduleP[46]);
                        if ((T1Client.TP1ScheduleP.S[0].Trim() == string.Empty)) {
                            T1Client.TP1ScheduleP[48] = TaxConstants.TP1PNoKidsRate;
                        }
                        else {
                            T1Client.TP1ScheduleP[48] = TaxConstants.TP1PSingleHasKidsRate;
                        }
                        T1Client.TP1ScheduleP[49] = MathUtil.CDollar((T1Client.TP1ScheduleP[47] * (T1Client.TP1ScheduleP[48] / 100m)));
                        T1Client.TP1ScheduleP[52] = MathUtil.CFindPos(T1Client.TP1ScheduleP[50] - T1Client.TP1ScheduleP[51]);
                        T1Client.TP1ScheduleP[54] = MathUtil.CDollar((T1Client.TP1ScheduleP[52] * (T1Client.TP1ScheduleP[53] / 100m)));
                        // For example, [49] = 900 and [54] = 300 give [88] = 600. If the reduction
                        // exceeds the amount, the result goes through CFindPos.
                        T1Client.TP1ScheduleP[88] = MathUtil.CFindPos((T1Client.TP1ScheduleP[49] - T1Client.TP1ScheduleP[54]));
                    }
                    else {
                        T1Client.TP1ScheduleP.ClearReals(new int[] {
                                        47,
                                        48,
                                        49,
                                        52,
                                        54,
                                        88});
                    }
                    if ((T1Client.TP1ScheduleP.B[1] == 1) 
                                && (T1Client.TP1ScheduleP[20] > TaxConstants.TP1PWithoutSpouseAdapted2)) {
                        T1Client.TP1ScheduleP[78] = MathUtil.CFindMin(T1Client.TP1ScheduleP[43], T1Client.TP1ScheduleP[77]);
                        T1Client.TP1ScheduleP[80] = MathUtil.CFindPos(T1Client.TP1ScheduleP[78] - T1Client.TP1ScheduleP[79]);
                        if ((T1Client.TP1ScheduleP.S[0].Trim() == string.Empty)) {
                            T1Client.TP1ScheduleP[81] = TaxConstants.TP1PNoKidsRateAdapted;
                        }
                        else {
                            T1Client.TP1ScheduleP[81] = TaxConstants.TP1PSingleHasKidsRateAdapted;
                        }
                        T1Client.TP1ScheduleP[82] = MathUtil.CDollar(MathUtil.CMulDiv(T1Client.TP1ScheduleP[80], T1Client.TP1ScheduleP[81], 100m));
                        T1Client.TP1ScheduleP[83] = T1Client.TP1ScheduleP[27];
                        T1Client.TP1ScheduleP[85] = MathUtil.CFindPos(T1Client.TP1ScheduleP[83] - T1Client.TP1ScheduleP[84]);
                        T1Client.TP1ScheduleP[87] = MathUtil.CDollar(MathUtil.CMulDiv(T1Client.TP1ScheduleP[85], T1Client.TP1ScheduleP[86], 100m));
                        T1Client.TP1ScheduleP[89] = MathUtil.CFindPos((T1Client.TP1ScheduleP[82] - T1Client.TP1ScheduleP[87]));
                    }
                    else {
                        T1Client.TP1ScheduleP.ClearReals(new int[] {
                                        78,
                                        80,
                                        81,
                                        82,
                                        83,
                                        85,
                                        87,
                                        89});
                    }
                    // [90] takes the larger of the two variants. Since one of them was cleared, it
                    // is in effect the amount from whichever variant B[1] selected.
                    T1Client.TP1ScheduleP[90] = MathUtil.CFindMax(T1Client.TP1ScheduleP[88], T1Client.TP1ScheduleP[89]);
                }
                else {
                    // When the single conditions fail, both variants are cleared, including [90],
                    // so part F adds no single amount.
                    T1Client.TP1ScheduleP.ClearReals(new int[] {
                                    43,
                                    45,
                                    47,
                                    48,
                                    49,
                                    50,
                                    52,
                                    54,
                                    88});
                    T1Client.TP1ScheduleP.ClearReals(new int[] {
                                    78,
                                    80,
                                    81,
                                    82,
                                    83,
                                    85,
                                    87,
                                    89,
                                    90});
                }
            }
            else {
                T1Client.TP1ScheduleP.ClearReals(new int[] {
                                43,
                                45,
                                47,
                                48,
                                49,
                                50,
                                52,
                                54,
                                88});
                T1Client.TP1ScheduleP.ClearReals(new int[] {
                                78,
                                80,
                                81,
                                82,
                                83,
                                85,
                                87,
                                89,
                                90});
            }
        }
        /// <summary>
        /// Adds up the final Schedule P amount. The part D amount [63] goes to [91], the couple
        /// amount [42] and single amount [90] go to [92], and their total goes to [55]. It must run
        /// after parts D and E for the same return.
        /// </summary>
        public static void CalcTP1SchedulePPartF(T12011Client T1Client) {
            T1Client.TP1ScheduleP[91] = T1Client.TP1ScheduleP[63];
            T1Client.TP1ScheduleP[92] = T1Client.TP1ScheduleP.NCSum(new int[] {
                            42,
                            90});
            T1Client.TP1ScheduleP[55] = T1Client.TP1ScheduleP.NCSum(new int[] {
                            91,
                            92});
        }
        /// <summary>
        /// Sets B[2] to 0 for the NotSpecified, DidNotFile and SpouseNotResident bankrupt statuses,
        /// and to 1 for any other status. Part2 uses this flag to decide whose [55] is kept.
        /// </summary>
        public static void CalcTP1SchedulePEligibility(T12011Client T1Client) {
            if (SetUtil.IsIn(((BankruptStatus)(T1Client.Bankrupt.B[1])), new BankruptStatus[] {
                            BankruptStatus.NotSpecified,
                            BankruptStatus.DidNotFile,
                            BankruptStatus.SpouseNotResident})) {
                T1Client.TP1ScheduleP.B[2] = 0;
            }
            else {
                T1Client.TP1ScheduleP.B[2] = 1;
            }
        }
        public static void CalcTP1SchedulePPart2(T12011Client T1Client, T12011Client T1Spouse) {
            if (T1Client.TP1Calc.B[2] > 0) {
                CalcTP1SchedulePEligibility(T1Client);
                // CalcTP1SchedulePPartB returns the dependant count, which parts D and E use for
                // their age-or-dependants test. Each person gets their own count, and the spouse's
                // call passes the two returns in swapped order.
                int NumberOfDependants = CalcTP1SchedulePPartB(T1Client, T1Spouse);
                int NumberOfDependantsSpouse;
                if ((T1Spouse != null)) {
                    CalcTP1SchedulePEligibility(T1Spouse);
                    NumberOfDependantsSpouse = CalcTP1SchedulePPartB(T1Spouse, T1Client);
                }
                else {
                    NumberOfDependantsSpouse = 0;
                }
                CalcTP1SchedulePPartD(T1Client, NumberOfDependants);
                if ((T1Spouse != null)) {
                    CalcTP1SchedulePPartD(T1Spouse, NumberOfDependantsSpouse);
                }
                CalcTP1SchedulePPartEWithSpouse(T1Client, T1Spouse);
                if ((T1Spouse != null)) {
                    CalcTP1SchedulePPartEWithSpouse(T1Spouse, T1Client);
                }
                CalcTP1SchedulePPartELine88(T1Client, T1Spouse, NumberOfDependants);
                CalcTP1SchedulePPartE(T1Client, NumberOfDependants);
                if ((T1Spouse != null)) {
                    CalcTP1SchedulePPartE(T1Spouse, NumberOfDependantsSpouse);
                }
                CalcTP1SchedulePPartF(T1Client);
                if ((T1Spouse != null)) {
                    CalcTP1SchedulePPartF(T1Spouse);
                }
                // A person flagged 1 in B[2] hands their [55] to the other return only when that
                // return is flagged 0, and their own [55] is then zeroed. For example, a client
                // with 300 and a spouse with 100 flagged 0 leave the spouse with 400 and the
                // client with 0.
                if ((T1Client.TP1ScheduleP.B[2] == 1)) {
                    if (((T1Spouse != null) 
                                && (T1Spouse.TP1ScheduleP.B[2] == 0))) {
                        T1Spouse.TP1ScheduleP[55] += T1Client.TP1ScheduleP[55];
                    }
                    T1Client.TP1ScheduleP[55] = decimal.Zero;
                }
                // This mirrors the block above for the spouse. If both are flagged 1, neither adds
                // to the other and both [55] values end at zero. If both are flagged 0, both keep
                // their own amounts.
                if (((T1Spouse != null) 
                            && (T1Spouse.TP1ScheduleP.B[2] == 1))) {
                    if ((T1Client.TP1ScheduleP.B[2] == 0)) {
                        T1Client.TP1ScheduleP[55] += T1Spouse.TP1ScheduleP[55];
                    }
                    T1Spouse.TP1ScheduleP[55] = decimal.Zero;
                }
            }
        }
    }
}
