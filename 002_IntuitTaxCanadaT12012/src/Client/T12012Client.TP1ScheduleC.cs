/*
 * Static routines fill numbered fields of groups held by a T12012Client (TP25, TP1ScheduleE, TP1,
 * TP1ScheduleC, TP1ScheduleD and related tables), each reading fields that input or an earlier
 * routine wrote. CalcTP25PartII writes TP25[43], which CalcScheduleEPartII may copy into
 * TP1ScheduleE[20]. That routine's final field becomes TP1[160] in
 * CalcTP1RemainingIncomeTaxAndContributionsPayable, so the three must run in that order to read
 * fresh values. Most routines do nothing unless TP1Calc.B[2] is positive. CalcTP1ScheduleC runs
 * the per-person ScheduleC calculation for the client and any spouse, then divides the result
 * between them, while SetTP1ScheduleDConstants prorates two constant records by months into
 * TP1ScheduleDTable.
 */
using System;
using System.Collections;
using System.Data.SqlClient;
using ProFileTL;
using ProFileTL.Client;
using ProFileTL.Util;
using ProFileTL.Group;
using ProFileTL.Field;
using Intuit.Tax.Engine;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.ProfileSupport;
using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.ProfileSupport.Misc;
using Intuit.Tax.Canada.T12011.Client;

namespace Intuit.Tax.Canada.T12012.Client
{
	public partial class T12012Client : Intuit.Tax.Canada.T1.Client.T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder, IOnlineChanges
	{
		#region TaxforCalc
        /// <summary>
        /// Fills TP25 fields 23 to 43 only when TP1Calc.B[2] is positive; otherwise every field
        /// keeps whatever it held. TP25[43], the last result, is read by CalcScheduleEPartII, so
        /// this routine has to run before it.
        /// </summary>
        public static void CalcTP25PartII(T12012Client T1Client)
        {
            if (T1Client.TP1Calc.B[2] > 0)
            {
                T1Client.TP25[23] = T1Client.TP1[159];
                // [24] is the NCSum of fields 41 and 61 and the TP1[159] amount just copied into
                // [23].
                T1Client.TP25[24] = T1Client.TP25.NCSum(new int[] { 41, 61, 23 });
                // Example: [39]=10000 and [24]=4000 give [25]=6000.
                T1Client.TP25[25] = MathUtil.CFindPos(T1Client.TP25[39] - T1Client.TP25[24]);
                // The TPF1YStringLengthMax field takes TP1[41] only when TP1[40] is positive;
                // otherwise it is zeroed, so [28] below also comes out zero.
                if (T1Client.TP1[40] > 0)
                {
                    T1Client.TP25[TPF1YStringLengthMax] = T1Client.TP1[41];
                }
                else
                {
                    T1Client.TP25[TPF1YStringLengthMax] = 0;
                }
                T1Client.TP25[27] = T1Client.TP25[38];
                // [27] holds a percentage, so it is divided by 100 before scaling: a
                // TPF1YStringLengthMax field of 2000 with [27]=25 gives [28]=500.
                T1Client.TP25[28] = T1Client.TP25[TPF1YStringLengthMax] * MathUtil.CSafeDivide(T1Client.TP25[27], 100);
                // Continuing the examples, [25]=6000 and [28]=500 give [43]=5500.
                T1Client.TP25[43] = MathUtil.CFindPos(T1Client.TP25[25] - T1Client.TP25[28]);
            }
        }

        //-----------------------------------------------------------------------------
        public static void CalcScheduleEPartII(T12012Client T1Client, T12012Client T1Spouse)
        {
            // Gated on TP1Calc.B[2] like the other routines. The final value lands in the
            // TPF1YStringLengthMax field, which CalcTP1RemainingIncomeTaxAndContributionsPayable
            // copies into TP1[160].
            if (T1Client.TP1Calc.B[2] > 0)
            {
                T1Client.TP1ScheduleE[18] = T1Client.TP1[40];
                T1Client.TP1ScheduleE[19] = T1Client.TP1[41];

                // There are two ways to get [20]. When TP1.B[17] is 1 it is taken from another
                // form; otherwise it is derived here from [18] and [19].
                if (T1Client.TP1.B[17] == 1)
                {
                    // TP25[43] is used only when T1Info.B[11] is not 6 and the T2203Income group
                    // at index 5 has a positive R[4]. Otherwise TP22 field 58 is read through
                    // PeekR.
                    if (T1Client.T1Info.B[11] != 6 && ((TSingleGroup)T1Client.T2203Income[5]).R[4] > 0)
                        T1Client.TP1ScheduleE[20] = T1Client.TP25[43];
                    else
                        T1Client.TP1ScheduleE[20] = T1Client.TP22.PeekR(58);
                }
                else
                {
                    // For a negative [18], [20] is zero unless [19] is smaller than the magnitude
                    // of [18], in which case it is CFindPos of their sum. For zero or positive
                    // [18] it is CFindPos([18] - [19]).
                    if (T1Client.TP1ScheduleE[18] < 0)
                    {
                        if (T1Client.TP1ScheduleE[19] < -T1Client.TP1ScheduleE[18])
                        {
                            T1Client.TP1ScheduleE[20] = MathUtil.CFindPos(T1Client.TP1ScheduleE[18] + T1Client.TP1ScheduleE[19]);
                        }
                        else
                        {
                            T1Client.TP1ScheduleE[20] = 0;
                        }
                    }
                    else
                    {
                        // Example: [18]=8000 and [19]=3000 give [20]=5000.
                        T1Client.TP1ScheduleE[20] = MathUtil.CFindPos(T1Client.TP1ScheduleE[18] - T1Client.TP1ScheduleE[19]);
                    }
                }
                T1Client.TP1ScheduleE[21] = T1Client.TP77642[39];
                // [22] is [20] less the TP77642[39] amount, and [24] then takes the larger of this
                // and TP77642[42] through CFindMax.
                T1Client.TP1ScheduleE[22] = MathUtil.CFindPos(T1Client.TP1ScheduleE[20] - T1Client.TP1ScheduleE[21]);
                T1Client.TP1ScheduleE[23] = T1Client.TP77642[42];
                T1Client.TP1ScheduleE[24] = MathUtil.CFindMax(T1Client.TP1ScheduleE[22], T1Client.TP1ScheduleE[23]);
                // [25] is half of Schedule1[31] passed through CDollar: 1000 gives 500.
                T1Client.TP1ScheduleE[25] = MathUtil.CDollar(MathUtil.CSafeDivide(T1Client.Schedule1[31], 2));
                // Example: [24]=5000 and [25]=500 give 4500 in the TPF1YStringLengthMax field.
                T1Client.TP1ScheduleE[TPF1YStringLengthMax] = MathUtil.CFindPos(T1Client.TP1ScheduleE[24] - T1Client.TP1ScheduleE[25]);
            }
        }

        //-----------------------------------------------------------------------------
        public static void CalcTP1RemainingIncomeTaxAndContributionsPayable(T12012Client T1Client, T12012Client T1Spouse)
        {
            // Builds TP1[168] from nine fields. Most are copied from other forms; the rest are set
            // by the flag tests below. HealthCreditAdjNetIncome and HealthCreditDependantCount are
            // passed by reference to CalculateHealthCredit, which may change them before the count
            // is stored.
            int I = 0;
            int J = 0;
            int HealthCreditDependantCount = 0;
            decimal HealthCreditAdjNetIncome = 0;
            decimal ClientAge = 0;

            //ShareT1Strings
            StructUtil.Share2Strings(T1Client.TP1, 14, T1Client.TP1EndingCF, 0);
            // The string sharing above runs even when this gate is closed. Everything below only
            // runs when TP1Calc.B[2] is positive.
            if (T1Client.TP1Calc.B[2] > 0)
            {
                T1Client.TP1[160] = T1Client.TP1ScheduleE[TPF1YStringLengthMax];
                // Trim is skipped on null, so the emptiness test below sees null instead of
                // throwing.
                string TrimmedValue = T1Client.TP1.S[14] == null ? T1Client.TP1.S[14] : T1Client.TP1.S[14].Trim();
                // TP1[54] gets the constant 34 only when all of these hold: TP1.S[14] (shared with
                // TP1EndingCF above) holds something other than blank or "0", T1Info[4] is zero,
                // and TP1EndingCF.B[1] is not 1. Any failed test zeroes it.
                if (!String.IsNullOrEmpty(TrimmedValue) && !TrimmedValue.Equals("0") && T1Client.T1Info[4] == 0 && T1Client.TP1EndingCF.B[1] != 1)
                {
                    T1Client.TP1[54] = 34;
                }
                else
                {
                    T1Client.TP1[54] = 0;
                }
                T1Client.TP1[214] = T1Client.TP1ScheduleR.NCSum(new int[] { 8, 23 });
                T1Client.TP1[55] = T1Client.RL19.NCSum(new int[] { 0, 1, 2, 3 });
                T1Client.TP1[161] = T1Client.TP1IncomeTax[48];
                // TP1.B[10] is a derived flag. It is 1 only when TP1QPPContributions.B[1] is 1 and
                // both its fields 1 and 16 are positive.
                if (T1Client.TP1QPPContributions.B[1] == 1 && T1Client.TP1QPPContributions[1] > 0 && T1Client.TP1QPPContributions[16] > 0)
                {
                    T1Client.TP1.B[10] = 1;
                }
                else
                {
                    T1Client.TP1.B[10] = 0;
                }
                // TP1[164] and TP1[165] are both zero unless T1.B[6] is 6.
                if (T1Client.T1.B[6] == 6)
                {
                    T1Client.TP1[164] = T1Client.TP1QPPContributions[16];
                }
                else
                {
                    T1Client.TP1[164] = 0;
                }

                if (T1Client.T1.B[6] == 6)
                {
                    if (T1Client.TP1.B[17] == 1)
                    {
                        // When TP1.B[17] is 1, the ScheduleF fields 68 and 45 are scaled by the
                        // TP22[38] percentage: a sum of 2000 at 50 gives 1000.
                        T1Client.TP1[165] = MathUtil.CDollar(T1Client.TP1ScheduleF.NCSum(new int[] { 68, 45 }) * (T1Client.TP22[38] / 100));
                    }
                    else
                    {
                        T1Client.TP1[165] = T1Client.TP1ScheduleF.NCSum(new int[] { 68, 45 });
                    }
                }
                else
                {
                    T1Client.TP1[165] = 0;
                }

                // J stays zero unless T1Info.B[22] is zero and some row of TP1KArray matches.
                J = 0;
                if (T1Client.T1Info.B[22] == 0)
                {
                    // Each row of TP1KArray pairs a TP1ScheduleK flag index (column 0) with the
                    // value to use (column 1). The first row whose flag is 1 wins and the scan
                    // stops.
                    for (I = TP1KArray.GetLowerBound(0); I <= TP1KArray.GetUpperBound(0); I++)
                    {
                        if (T1Client.TP1ScheduleK.B[TP1KArray[I, 0]] == 1)
                        {
                            J = TP1KArray[I, 1];
                            break;
                        }
                    }
                }
                // The list holds the single status brbrBankrupt, and the tests below compare
                // Bankrupt.B[1] against it.
                ArrayList BRList = new ArrayList(new BankruptStatus[] { BankruptStatus.brbrBankrupt });
                // For a non-bankrupt status TP1[166] gets J. TP1[167] takes ScheduleK[102] only
                // when TP1[166] ended up zero, so at most one of the two is non-zero.
                if (!BRList.Contains((BankruptStatus)T1Client.Bankrupt.B[1]))
                {
                    T1Client.TP1[166] = J;
                }
                else
                {
                    T1Client.TP1[166] = 0;
                }
                if (T1Client.TP1[166] == 0 && !BRList.Contains((BankruptStatus)T1Client.Bankrupt.B[1]))
                {
                    T1Client.TP1[167] = T1Client.TP1ScheduleK[102];
                }
                else
                {
                    T1Client.TP1[167] = 0;
                }

                HealthCreditDependantCount = 0;
                // The spouse's Bankrupt.R[30] and T1Info.R[8] are added only when TP1.B[4] is 2.
                // Without a spouse client the spouse term is left out, but T1Info.R[8] still
                // counts.
                if (T1Client.TP1.B[4] == 2)
                {
                    if (T1Spouse != null)
                    {
                        HealthCreditAdjNetIncome = T1Client.TP1.R[68] + T1Client.Bankrupt.R[30] + T1Client.T1Info.R[8] + T1Spouse.Bankrupt.R[30];
                    }
                    else
                    {
                        HealthCreditAdjNetIncome = T1Client.TP1.R[68] + T1Client.Bankrupt.R[30] + T1Client.T1Info.R[8];
                    }
                }
                else
                {
                    HealthCreditAdjNetIncome = T1Client.TP1.R[68] + T1Client.Bankrupt.R[30];
                }
                // RL1Summary[15] is deducted after either branch, before CalculateHealthCredit
                // sees the total.
                HealthCreditAdjNetIncome = HealthCreditAdjNetIncome - T1Client.RL1Summary[15];


                if (T12012CalcTaxPlan.CalculateHealthCredit(T1Client, ref HealthCreditAdjNetIncome, ref HealthCreditDependantCount, TaxConstants))
                {
                    // Age is measured at TaxConstants.EndOfTaxYear from the birth value in
                    // T1Info[3]. The third argument, 21, is passed as is.
                    ClientAge = MathUtil.FindAge(TaxConstants.EndOfTaxYear, T1Client.T1Info[3], 21);
                    // Any one of these conditions zeroes R[73] even when the credit calculation
                    // returned true: TP1OtherDed[136] with an age over 65, TP1OtherDed[137] with
                    // an age of exactly 65, T1Info.B[28] equal to 1 or 2, or Bankrupt.B[1] equal
                    // to 1. Otherwise R[73] gets TaxConstants.TP1HealthCredit.
                    if ((T1Client.TP1OtherDed[136] == 1 && ClientAge > 65) || (T1Client.TP1OtherDed[137] == 1 && ClientAge == 65) ||
                        T1Client.T1Info.B[28] == 2 || T1Client.T1Info.B[28] == 1 || T1Client.Bankrupt.B[1] == 1)
                    {
                        T1Client.TP1.R[73] = 0;
                    }
                    else
                    {
                        T1Client.TP1.R[73] = TaxConstants.TP1HealthCredit;
                    }
                }
                else
                {
                    T1Client.TP1.R[73] = 0;
                }
                // The dependant count is stored whether or not the credit applied.
                T1Client.TP1.R[72] = HealthCreditDependantCount;
                // The total is CFindPos of the NCSum of fields 160, 161, 164, 165, 167, 54, 55,
                // 214 and 73. Field 166 is not among them.
                T1Client.TP1[168] = MathUtil.CFindPos(T1Client.TP1.NCSum(new int[] { 160, 161, 164, 165, 167, 54, 55, 214, 73 }));
            }

        }

        /// <summary>
        /// Sums field 2 of every T1ChildCareExpenseTable row whose name S[0] matches the dependant,
        /// ignoring case. A match is either S[1] alone or S[1] and S[2] joined by one space.
        /// Example: a dependant with S[1]="Ann" and S[2]="Lee" matches rows named "ann" and "ANN
        /// LEE", and such rows add up. Returns zero when nothing matches.
        /// </summary>
        public static decimal CalcTP1ScheduleC_CalcScheduleC_GetAmountPaid(T12012Client T1Client, TSingleGroup dependant)
        {
            decimal GetAmountPaid = 0;
            int eiW = 0;
            TSingleGroup eiwDependant = null;
            for (eiW = 0; eiW < T1Client.T1ChildCareExpenseTable.GroupCount; eiW++)
            {
                eiwDependant = T1Client.T1ChildCareExpenseTable[eiW];
                if (dependant.S[1].ToLower().CompareTo(eiwDependant.S[0].ToLower()) == 0 ||
                    eiwDependant.S[0].ToLower().CompareTo((dependant.S[1] + " " + dependant.S[2]).ToLower()) == 0)
                {
                    GetAmountPaid += eiwDependant[2];
                }
            }
            return GetAmountPaid;
        }
        /// <summary>
        /// Returns the input unchanged when it is exactly nine characters, all digits 0 to 9, and
        /// an empty string otherwise. So "123456789" comes back as is, while "12345678" and
        /// "12345678A" both give "". The caller strips spaces and hyphens first, so "123-456-789"
        /// also passes.
        /// </summary>
        public static string CalcTP1ScheduleC_CalcScheduleC_IsSIN(string Strg)
        {
            string CalcTP1ScheduleC_CalcScheduleC_IsSINRet = default(string);
            string[] DigitsArray = new string[] {"0", "1", "2", "3", "4", "5", "6", "7", "8", "9"};
            bool Digits = true;
            if (Strg.Length != 9)
            {
                Digits = false;
            }
            else
            {
                for (int jsV = 0; jsV < Strg.Length; jsV++)
                {
                    // A new ArrayList is built for each character. One non-digit clears Digits;
                    // the loop keeps going but nothing sets it back.
                    if (!new ArrayList(DigitsArray).Contains(Strg[jsV].ToString()))
                    {
                        Digits = false;
                    }
                }
            }
            if (Digits)
            {
                CalcTP1ScheduleC_CalcScheduleC_IsSINRet = Strg;
            }
            else
            {
                CalcTP1ScheduleC_CalcScheduleC_IsSINRet = "";
            }
            return CalcTP1ScheduleC_CalcScheduleC_IsSINRet;
        }
        /// <summary>
        /// Runs once per person, and CalcTP1ScheduleC calls it with the roles swapped for a spouse.
        /// It first sets the flags B[7] to B[14] except B[11], then updates each child-care row.
        /// Next it links eligible dependants into TP1SCAdmisibleChild and qualifying expense rows
        /// into TP1SCChildCare. Finally it turns the totals and family income into ScheduleC[20]
        /// through a rate chosen by income band.
        /// </summary>
        public static void CalcTP1ScheduleC_CalcScheduleC(T12012Client T1Client, T12012Client T1Spouse)
        {
            int[,] ChlCrT1CTaxCreditRateArray = TaxConstants.TP1CTaxCreditRateArray;
            T1Client.TP1ScheduleC.S[2] = "NIL";
            // Each flag stores Convert.ToByte of a test, so it is 1 when the test holds and 0
            // otherwise. CalcTP1ScheduleC later passes indices 7 to 14 to IsEmptyIncludes.
            T1Client.TP1ScheduleC.B[7] = Convert.ToByte(T1Client.TP1[10] + T1Client.TP1[16] + T1Client.RL1Summary[41] + T1Client.TP1[18] + T1Client.T4APSummary[1] > 0);
            T1Client.TP1ScheduleC.B[8] = Convert.ToByte(T1Client.TP1ScheduleL.B[0] != 0);
            T1Client.TP1ScheduleC.B[9] = Convert.ToByte(T1Client.TP1ScheduleL[5] != 0 || T1Client.TP1ScheduleL[6] != 0);
            T1Client.TP1ScheduleC.B[10] = Convert.ToByte(T1Client.TP1OtherIncome[16] + T1Client.RL1Summary[28] > 0);
            T1Client.TP1ScheduleC.B[12] = Convert.ToByte(T1Client.T2202ASummary[1] > 0 || T1Client.RL8Summary[1] > 0);
            T1Client.TP1ScheduleC.B[13] = Convert.ToByte(T1Client.T2202ASummary[2] > 0);
            T1Client.TP1ScheduleC.B[14] = Convert.ToByte(T1Client.RL6Summary.R[0] > 0);
            int eiW = 0;
            int jsV = 0;
            TSingleGroup CCE_Cdep = null;
            TSingleGroup OKCCE = null;
            TSingleGroup SCCEGrp = null;
            string ChildName = default(string);
            // First pass over the child-care rows. For each row it copies dependant data by name,
            // recomputes the row's amount fields, normalizes the SIN field and refreshes the
            // T1Dependant totals.
            for (; eiW < T1Client.T1ChildCareExpenseTable.GroupCount; eiW++)
            {
                CCE_Cdep = T1Client.T1ChildCareExpenseTable[eiW];
                ChildName = CCE_Cdep.S[0];
                if (ChildName.Length > 0)
                {
                    // Every dependant whose S[1] equals the row name, ignoring case, overwrites
                    // S[2], [3], S[5] and S[6]. When names are duplicated, the last match wins.
                    for (jsV = 0; jsV < T1Client.T1DependantTable.GroupCount; jsV++)
                    {
                        OKCCE = T1Client.T1DependantTable[jsV];
                        if (ChildName.ToLower().CompareTo(OKCCE.S[1].ToLower()) == 0)
                        {
                            CCE_Cdep.S[2] = OKCCE.S[2];
                            CCE_Cdep[3] = OKCCE[1];
                            CCE_Cdep.S[5] = OKCCE.S[0];
                            CCE_Cdep.S[6] = CCE_Cdep.S[0];
                        }
                    }
                }
                // [4] is [2] less [6], passed through CFindPos. Later loops treat [4] > 0 as the
                // test for a qualifying expense. Example: [2]=3000 and [6]=500 give 2500.
                CCE_Cdep[7] = CCE_Cdep[1];
                CCE_Cdep[4] = MathUtil.CFindPos(CCE_Cdep[2] - CCE_Cdep[6]);

                // Debugging is switched off around the writes to S[3], SF[3] and the T1Dependant
                // totals. It is turned back on before the SIN audit below.
                T1Client.Debugging = false;
                // S[1] with spaces and hyphens removed is tested as a nine-digit SIN candidate.
                // ChildName is reused to hold the result.
                ChildName = CalcTP1ScheduleC_CalcScheduleC_IsSIN(StrUtil.StripSpacesAndHyphens(CCE_Cdep.S[1]));
                if (ChildName.Length > 0)
                {
                    // A nine-digit value from S[1] replaces S[3] and sets ffValidationError on
                    // SF[3], which marks that S[3] was filled from S[1].
                    CCE_Cdep.S[3] = ChildName;
                    CCE_Cdep.SF[3] = CCE_Cdep.SF[3] | FieldFlags.ffValidationError;
                }
                else
                {
                    // When S[1] gives no candidate, S[3] is cleared only if its flag shows it was
                    // filled that way; a value without the flag is kept. The flag is cleared in
                    // either case.
                    if ((CCE_Cdep.SF[3] & FieldFlags.ffValidationError) == FieldFlags.ffValidationError)
                    {
                        CCE_Cdep.S[3] = "";
                    }
                    CCE_Cdep.SF[3] = CCE_Cdep.SF[3] & ~FieldFlags.ffValidationError;
                }
                // These totals are recomputed on every pass, so after the last row they cover the
                // whole table.
                T1Client.T1Dependant[3] = T1Client.T1ChildCareExpenseTable.SumSlips(6);
                T1Client.T1Dependant[4] = T1Client.T1ChildCareExpenseTable.SumSlips(4);
                T1Client.Debugging = true;
                ChildName = StrUtil.StripSpaces(CCE_Cdep.S[3]);

                // Only a non-empty S[3] that fails Validate.ValidSIN raises the adTP1DepInvalidSIN
                // audit on that row.
                if (ChildName.Length > 0 && !Validate.ValidSIN(ChildName))
                {
                    T1Client.AddAudit2(T12012Main.adTP1DepInvalidSIN, CCE_Cdep, OFDType.oftLink, 3);
                }
            }
            // moved, TPF1YLength and Modified count eligible dependants in three groups. bb counts
            // how many have been linked into TP1SCAdmisibleChild and is capped at 6.
            decimal GetAmountPaid = 0m;
            TSingleGroup Dep = null;
            bool childIsHandicapped = false;
            int Modified = 0;
            int moved = 0;
            int bb = 0;

            T1Client.TP1SCAdmisibleChild.CheckGroup(6);


            //determine eligible dependants and load them into TP1SCAdmisibleChild;
            int TPF1YLength = 0;
            eiW = 0;
            for (; eiW < T1Client.T1DependantTable.GroupCount; eiW++)
            {
                Dep = T1Client.T1DependantTable[eiW];
                // Age is taken at TaxConstants.EndOfTaxYear from the birth value in Dep[1].
                decimal DependantAge = MathUtil.FindAge(TaxConstants.EndOfTaxYear, Dep[1], 21);
                // A dependant is only considered when GetAmountPaid finds child-care payments for
                // them.
                if (CalcTP1ScheduleC_CalcScheduleC_GetAmountPaid(T1Client, Dep) > 0)
                {
                    // Sons and daughters qualify at ages 0 to 16 or whenever B[4] is set; the test
                    // binds as (0 ≤ age ≤ 16) or B[4] > 0. The listed relatives never qualify. Any
                    // other type needs three things: a non-negative age, an age of 16 or under or
                    // B[4] set, and Dep[24] below TaxConstants.TP1SCAdmisibleChildAmount.
                    switch ((TDependantType)Dep.B[1])
                    {
                        case TDependantType.dtSon:
                        case TDependantType.dtDaughter:
                            childIsHandicapped = DependantAge >= 0 && DependantAge <= 16 || Dep.B[4] > 0;
                            break;
                        case TDependantType.dtGrandparent:
                        case TDependantType.dtAunt:
                        case TDependantType.dtUncle:
                        case TDependantType.dtFather:
                        case TDependantType.dtMother:
                        case TDependantType.dtGrandFather:
                        case TDependantType.dtGrandMother:
                        case TDependantType.dtGreataunt:
                        case TDependantType.dtGreatuncle:
                            childIsHandicapped = false;
                            break;
                        default:
                            childIsHandicapped = DependantAge >= 0 && (DependantAge <= 16 || Dep.B[4] > 0) &&
                                                 Dep[24] < TaxConstants.TP1SCAdmisibleChildAmount;
                            break;
                    }
                }
                else
                {
                    childIsHandicapped = false;
                }
                if (childIsHandicapped)
                {
                    // Each eligible dependant adds to exactly one count. With B[3] set it goes to
                    // moved; otherwise under age 7 goes to TPF1YLength, and the rest go to
                    // Modified. Unlike the links below, these counts are not capped at 6.
                    if (DependantAge < 7 || Dep.B[3] > 0)
                    {
                        if ((Dep.B[3] > 0))
                        {
                            moved += 1;
                        }
                        else
                        {
                            TPF1YLength += 1;
                        }
                    }
                    else
                    {
                        Modified += 1;
                    }
                }

                // Up to six eligible dependants get a link. The slot number bb also picks which of
                // TP1Calc.B[25] to B[30] receives the EDIRelation value for the dependant type.
                // Ineligible dependants, and eligible ones past the sixth, lose any existing link.
                if (childIsHandicapped && bb < 6)
                {
                    SCCEGrp = T1TaxUtil.CreateLink(Dep, T1Client.TP1SCAdmisibleChild);
                    // S[0] joins S[2] and the trimmed S[1] with ", ": S[2]="Lee" and S[1]="Ann "
                    // give "Lee, Ann".
                    SCCEGrp.S[0] = Dep.S[2] + ", " + Dep.S[1].Trim();
                    SCCEGrp.B[0] = Dep.B[1];
                    SCCEGrp[0] = Dep[24];
                    SCCEGrp.S[1] = Dep.S[1];
                    SCCEGrp.S[2] = Dep.S[2];

                    T1Client.TP1Calc.B[25 + bb] = EDIRelation[Dep.B[1]];
                    bb++;
                }
                else
                {
                    SCCEGrp = Dep.FindLinkSingle((IPrimativeGroup)T1Client.TP1SCAdmisibleChild);
                    if (SCCEGrp != null)
                    {
                        SCCEGrp.RemoveLink(T1Client.T1DependantTable);
                    }
                }
            }
            //Delete all unlinked Dependants
            T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[] { T1Client.T1DependantTable }, T1Client.TP1SCAdmisibleChild);

            //determine eligible childcare and load them into TP1SCChildCare
            int GroupTotal = 0;
            int VariableE = 0;
            eiW = 0;
            // Up to eight rows with a positive [4] are linked into TP1SCChildCare. GroupTotal is
            // tested before it is increased, so counts 0 through 7 pass. VariableE records the
            // index of the last row linked.
            for (; eiW < T1Client.T1ChildCareExpenseTable.GroupCount; eiW++)
            {
                OKCCE = T1Client.T1ChildCareExpenseTable[eiW];
                if (OKCCE[4] > 0 && GroupTotal <= 7)
                {
                    GroupTotal++;
                    VariableE = eiW;
                    SCCEGrp = T1TaxUtil.CreateLink(OKCCE, T1Client.TP1SCChildCare);
                    SCCEGrp.S[0] = OKCCE.S[0];
                    SCCEGrp.S[3] = OKCCE.S[2];
                    SCCEGrp.S[4] = OKCCE.S[0];
                    SCCEGrp.S[2] = OKCCE.S[5];
                    SCCEGrp[0] = OKCCE[3];
                    // When a spouse is present and TP1.B[4] is 1, only the percentage in [5] of
                    // the amount is taken: [4]=1000 and [5]=60 give 600.
                    if (T1Spouse != null && T1Client.TP1.B[4] == 1)
                    {
                        SCCEGrp[1] = MathUtil.CDollar((OKCCE[4] * (OKCCE[5] / 100)));
                    }
                    else
                    {
                        SCCEGrp[1] = OKCCE[4];
                    }
                    // S[1] prefers S[7] and falls back to S[4] when S[7] is empty.
                    if (OKCCE.S[7].Length > 0)
                    {
                        SCCEGrp.S[1] = OKCCE.S[7];
                    }
                    else
                    {
                        SCCEGrp.S[1] = OKCCE.S[4];
                    }
                }
                else
                {
                    SCCEGrp = OKCCE.FindLinkSingle((IPrimativeGroup)T1Client.TP1SCChildCare);
                    if (SCCEGrp != null)
                    {
                        SCCEGrp.RemoveLink(T1Client.T1ChildCareExpenseTable);
                    }
                }
            }
            //Delete all unlinked child care expenses
            T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[] { T1Client.T1ChildCareExpenseTable }, T1Client.TP1SCChildCare);

            // When eight rows were linked, every table row after the last linked one adds its R[4]
            // into [11]. In the spouse case each amount is halved rather than scaled by [5].
            // Example: remaining rows of 400 and 600 with no spouse give 1000.
            if (GroupTotal >= 8)
            {
                GetAmountPaid = 0;
                eiW = VariableE + 1;
                for (; eiW < T1Client.T1ChildCareExpenseTable.GroupCount; eiW++)
                {
                    if (T1Spouse != null && T1Client.TP1.B[4] == 1)
                    {
                        GetAmountPaid = GetAmountPaid + MathUtil.CDollar(T1Client.T1ChildCareExpenseTable[eiW].R[4] /
                                                                         2);
                    }
                    else
                    {
                        GetAmountPaid = GetAmountPaid + T1Client.T1ChildCareExpenseTable[eiW].R[4];
                    }
                }
                T1Client.TP1ScheduleC[11] = GetAmountPaid;
            }
            else
            {
                T1Client.TP1ScheduleC[11] = 0;
            }
            // [1] is the field 1 total of the linked rows plus the overflow held in [11].
            T1Client.TP1ScheduleC[1] = T1Client.TP1SCChildCare.SumSlips(1) + T1Client.TP1ScheduleC[11];
            // When a spouse file exists, [13] adds RL5Summary[5] and RL1Summary[39] for both
            // people. Each person's run therefore deducts the couple's combined amount.
            if (T1Spouse != null)
            {
                GetAmountPaid = T1Client.RL5Summary[5] + T1Spouse.RL5Summary[5];
                GetAmountPaid = GetAmountPaid + T1Client.RL1Summary[39] + T1Spouse.RL1Summary[39];
                T1Client.TP1ScheduleC[13] = GetAmountPaid;
            }
            else
            {
                T1Client.TP1ScheduleC[13] = T1Client.RL5Summary[5] + T1Client.RL1Summary[39];
            }
            // Example: [1]=9000 and [13]=1000 give [12]=8000.
            T1Client.TP1ScheduleC[12] = MathUtil.CFindPos(T1Client.TP1ScheduleC[1] - T1Client.TP1ScheduleC[13]);

            // Each count is multiplied by its own TaxConstants limit: moved gives [16],
            // TPF1YLength gives [77] and Modified gives [18]. [19] sums the three, and [25] is the
            // smaller of that cap and [12].
            T1Client.TP1ScheduleC[15] = moved;
            T1Client.TP1ScheduleC[16] = MathUtil.CDollar(T1Client.TP1ScheduleC[15] *
                                                         TaxConstants.TP1ScheduleCDisabledExpenseLimit);

            T1Client.TP1ScheduleC[76] = TPF1YLength;
            T1Client.TP1ScheduleC[77] = MathUtil.CDollar(T1Client.TP1ScheduleC[76] *
                                                         TaxConstants.TP1ScheduleCAfter2002ExpenseLimit);

            T1Client.TP1ScheduleC[17] = Modified;
            T1Client.TP1ScheduleC[18] = MathUtil.CDollar(T1Client.TP1ScheduleC[17] *
                                                         TaxConstants.TP1ScheduleCAfter1992ExpenseLimit);
            T1Client.TP1ScheduleC[19] = T1Client.TP1ScheduleC.NCSum(new int[] { 16, 18, 77 });
            T1Client.TP1ScheduleC[25] = MathUtil.CFindMin(T1Client.TP1ScheduleC[12], T1Client.TP1ScheduleC[19]);
            // [39] is this person's TP1[68] plus Bankrupt[30]. [40] adds the other person's figure
            // only when TP1.B[4] is 2, taken from their file if present and from T1Info[8]
            // otherwise.
            T1Client.TP1ScheduleC[39] = T1Client.TP1[68] + T1Client.Bankrupt[30];

            if (T1Client.TP1.B[4] == 2)
            {
                if (T1Spouse != null)
                {
                    T1Client.TP1ScheduleC[40] = T1Spouse.TP1[68] + T1Spouse.Bankrupt[30];
                }
                else
                {
                    T1Client.TP1ScheduleC[40] = T1Client.T1Info[8];
                }
            }
            else
            {
                T1Client.TP1ScheduleC[40] = 0;
            }
            T1Client.TP1ScheduleC[41] = T1Client.TP1ScheduleC.Sum(39, 40);
            // Each row of the rate table is (lower, upper, rate). Zero family income takes row 0's
            // rate, and income above the last row's lower value takes the last rate. Otherwise the
            // row with lower < income ≤ upper supplies the rate. If no row matches, [48] keeps its
            // previous value.
            if (T1Client.TP1ScheduleC[41] == 0)
            {
                T1Client.TP1ScheduleC[48] = ChlCrT1CTaxCreditRateArray[0, 2];
            }
            else if (T1Client.TP1ScheduleC[41] > ChlCrT1CTaxCreditRateArray[ChlCrT1CTaxCreditRateArray.GetUpperBound(0), 0])
            {
                T1Client.TP1ScheduleC[48] = ChlCrT1CTaxCreditRateArray[ChlCrT1CTaxCreditRateArray.GetUpperBound(0), 2];
            }
            else
            {
                eiW = 0;
                for (; eiW <= ChlCrT1CTaxCreditRateArray.GetUpperBound(0); eiW++)
                {
                    if (T1Client.TP1ScheduleC[41] > ChlCrT1CTaxCreditRateArray[eiW, 0] &&
                        T1Client.TP1ScheduleC[41] <= ChlCrT1CTaxCreditRateArray[eiW, 1])
                    {
                        // Within the matching band, the rate is set to 24 when the T2203Income
                        // group at index 5 exists with a positive R[4] and T1.B[6] is not 6.
                        if (T1Client.T2203Income.GroupCount > 5 && ((TSingleGroup)T1Client.T2203Income[5]).R[4] > 0 && T1Client.T1.B[6] != 6)
                        {
                            T1Client.TP1ScheduleC[48] = 24;
                            break;
                        }
                        else
                        {
                            T1Client.TP1ScheduleC[48] = ChlCrT1CTaxCreditRateArray[eiW, 2];
                            break;
                        }
                    }
                }
            }
            // [48] is a percentage: [25]=5000 at a rate of 26 gives [20]=1300.
            T1Client.TP1ScheduleC[20] = MathUtil.CDollar(T1Client.TP1ScheduleC[25] *
                                                         (T1Client.TP1ScheduleC[48] / 100));
        }

        /// <summary>
        /// Does nothing for a null client or when TP1Calc.B[2] is not positive. Each person's
        /// ScheduleC.B[0] is set from their T778.B[0], unless T1Info[4] or T1Info[12] is non-zero.
        /// It then runs the per-person calculation and divides ScheduleC[20] between the couple
        /// into [21] and [49].
        /// </summary>
        public static void CalcTP1ScheduleC(T12012Client T1Client, T12012Client T1Spouse)
        {
            if (T1Client != null && T1Client.TP1Calc.B[2] > 0)
            {
                TSingleGroup ClientSchC = T1Client.TP1ScheduleC;
                TSingleGroup SpouseSchC = null;
                TSingleGroup RelievingCode778Client = T1Client.T778;
                if (T1Spouse != null)
                {
                    SpouseSchC = T1Spouse.TP1ScheduleC;
                    // The client's T1Info fields decide B[0] for both people; the spouse's own
                    // T1Info is not consulted.
                    if (T1Client.T1Info[4] != 0 || T1Client.T1Info[12] != 0)
                    {
                        ClientSchC.B[0] = 0;
                    }
                    else
                    {
                        ClientSchC.B[0] = RelievingCode778Client.B[0];
                    }

                    if (T1Client.T1Info[4] != 0 || T1Client.T1Info[12] != 0)
                    {
                        SpouseSchC.B[0] = 0;
                    }
                    else
                    {
                        SpouseSchC.B[0] = T1Spouse.T778.B[0];
                    }


                    // When the client's B[0] is 2 the client runs first; any other value runs the
                    // spouse first.
                    if (ClientSchC.B[0] == 2)
                    {
                        CalcTP1ScheduleC_CalcScheduleC(T1Client, T1Spouse);
                        CalcTP1ScheduleC_CalcScheduleC(T1Spouse, T1Client);
                    }
                    else
                    {
                        CalcTP1ScheduleC_CalcScheduleC(T1Spouse, T1Client);
                        CalcTP1ScheduleC_CalcScheduleC(T1Client, T1Spouse);
                    }
                }
                else
                {
                    if (T1Client.T1Info[4] != 0 || T1Client.T1Info[12] != 0)
                    {
                        ClientSchC.B[0] = 0;
                    }
                    else
                    {
                        ClientSchC.B[0] = T1Client.T778.B[0];
                    }
                    CalcTP1ScheduleC_CalcScheduleC(T1Client, null);
                }

                // If IsEmptyIncludes reports indices 7 to 14 as empty, [49] is zeroed for both
                // people and [21] is left as it is.
                if (ClientSchC.IsEmptyIncludes(new int[] { }, new int[] { }, new int[] { 7, 8, 9, 10, 11, 12, 13, 14 }))
                {
                    ClientSchC.R[49] = 0;
                    if (T1Spouse != null)
                    {
                        T1Spouse.TP1ScheduleC.R[49] = 0;
                    }
                }
                else
                {
                    if (T1Spouse != null)
                    {
                        SpouseSchC = T1Spouse.TP1ScheduleC;
                        // After AndOrRF on field 21 of both groups, bit 1 of RF[21] decides the
                        // split. If the client's bit is set, the spouse's [21] is derived from the
                        // client's. If only the spouse's bit is set, the client's [21] is derived.
                        // If neither is set, both come from the T1Dependant[0] percentage.
                        ClientSchC.AndOrRF(21, ~FieldFlags.ffNone, FieldFlags.ffValidationError);
                        SpouseSchC.AndOrRF(21, ~FieldFlags.ffNone, FieldFlags.ffValidationError);
                        decimal Percentage = T1Client.T1Dependant[0];
                        if (((int)ClientSchC.RF[21] & 1) == 1 || ((int)SpouseSchC.RF[21] & 1) == 1)
                        {
                            if ((((int)ClientSchC.RF[21] & 1) == 1))
                            {
                                SpouseSchC[21] = MathUtil.CFindPos(SpouseSchC[20] - ClientSchC[21]);
                            }
                            else
                            {
                                ClientSchC[21] = MathUtil.CFindPos(ClientSchC[20] - SpouseSchC[21]);
                            }
                        }
                        else
                        {
                            // Example with T1Dependant[0]=40, client [20]=1000 and spouse
                            // [20]=500: client [21]=500×0.6=300 and spouse [21]=1000×0.4=400. [49]
                            // is then 700 for the client and 100 for the spouse.
                            ClientSchC[21] = MathUtil.CDollar((SpouseSchC[20] * (1 - (Percentage / 100))));
                            SpouseSchC[21] = MathUtil.CDollar((ClientSchC[20] * Percentage / 100));
                        }
                        ClientSchC[49] = MathUtil.CFindPos(ClientSchC[20] - ClientSchC[21]);
                        SpouseSchC[49] = MathUtil.CFindPos(SpouseSchC[20] - SpouseSchC[21]);
                    }
                    else
                    {
                        // Without a spouse, [21] keeps its value after the flag update, and [49]
                        // is [20] less [21] through CFindPos.
                        ClientSchC.AndOrRF(21, ~(FieldFlags.ffValidationError | FieldFlags.ffSuppressed),
                            FieldFlags.ffNone);
                        ClientSchC[49] = MathUtil.CFindPos(ClientSchC[20] - ClientSchC[21]);
                    }
                }
            }
        }

        //-----------------------------------------------------------------------------
        public static void SetTP1ScheduleDConstants(T12012Client AT1Client, int[] ConstantIndices, ref int FirstHalfMonths, ref int SecondHalfMonths)
        {
            // Prorates the two TaxConstants records, TP1DAmountsBeforeJan01NextYear and
            // TP1DAmountsAfterDec31CurrYear, by months. The results go into rows 0 and 1 of
            // TP1ScheduleDTable at the field positions listed in ConstantIndices, which must have
            // at least 11 entries. The month counts are returned through the two ref parameters.
            int I = 0;
            TSingleGroup Calc = null;
            TExpandingGroup LoopGroup = null;
            TTP1DConstants[] TaxConstRecs = null;
            int J = 0;
            decimal[] MonthPercent = null;
            DateTime FirstHalf = default(DateTime);
            DateTime SecondHalf = default(DateTime);
            int MonthDiff = 0;
            I = 1;
            decimal DOBClient = AT1Client.T1Info.R[3];
            Calc = AT1Client.TP1ScheduleD;
            // Both base family incomes are halved and rounded away from zero, so 25001 gives 12501
            // (12500.5 rounds up).
            Calc.R[13] = Math.Round(TaxConstants.TP1DBaseFamilyIncomeJulyToDecember / 2, MidpointRounding.AwayFromZero);
            Calc.R[17] = TaxConstants.TP1DBasePercentReduction;
            Calc.R[14] = Math.Round(TaxConstants.TP1DBaseFamilyIncomeJanuaryToJune / 2, MidpointRounding.AwayFromZero);
            Calc.R[18] = TaxConstants.TP1DBasePercentReduction;
            Calc.R[23] = TaxConstants.TP1DAmountsBeforeJan01NextYear.PercentageAlternativeCreditScheme;
            Calc.R[24] = TaxConstants.TP1DAmountsAfterDec31CurrYear.PercentageAlternativeCreditScheme;
            LoopGroup = AT1Client.TP1ScheduleDTable;
            TaxConstRecs = new TTP1DConstants[] { TaxConstants.TP1DAmountsBeforeJan01NextYear, TaxConstants.TP1DAmountsAfterDec31CurrYear };
            MonthPercent = new decimal[2];
            FirstHalf = new TDateTime(DOBClient).Date;
            SecondHalf = new TDateTime((decimal)TaxConstants.Age18TP1DSecondHalf).Date;
            // Whole-month gap between the T1Info.R[3] date and Age18TP1DSecondHalf; days are
            // ignored. Example: one year apart, from month 3 to month 1, gives 12×1 + (1−3) = 10.
            // Then SecondHalfMonths = 6 and FirstHalfMonths = min(6, 4) = 4, giving shares of 4/6
            // and 6/6.
            MonthDiff = 12 * (SecondHalf.Year - FirstHalf.Year) + (SecondHalf.Month - FirstHalf.Month);
            SecondHalfMonths = Math.Min(6, MonthDiff);
            FirstHalfMonths = Math.Min(6, MonthDiff - SecondHalfMonths);
            MonthPercent[0] = (decimal)FirstHalfMonths / 6;
            MonthPercent[1] = (decimal)SecondHalfMonths / 6;
            // Row J scales record J by MonthPercent[J], so row 0 uses the first-half share and row
            // 1 the second. R[0] is set to 1 in both rows.
            for (J = TaxConstRecs.GetLowerBound(0); J <= TaxConstRecs.GetUpperBound(0); J++)
            {
                ((TSingleGroup)LoopGroup[J]).R[0] = I;
                ((TSingleGroup)LoopGroup[J]).R[ConstantIndices[0]] = TaxConstRecs[J].BaseIndividualSalesTaxCredit * MonthPercent[J];
                ((TSingleGroup)LoopGroup[J]).R[ConstantIndices[1]] = TaxConstRecs[J].BaseSpouseSalesTaxCredit * MonthPercent[J];
                ((TSingleGroup)LoopGroup[J]).R[ConstantIndices[2]] = TaxConstRecs[J].EligiblePersonalSalesTaxCredit * MonthPercent[J];
                ((TSingleGroup)LoopGroup[J]).R[ConstantIndices[3]] = TaxConstRecs[J].LivingSelfPropertyTaxCredit * MonthPercent[J];
                ((TSingleGroup)LoopGroup[J]).R[ConstantIndices[4]] = TaxConstRecs[J].LivingWithSpouseOrRoomatePropertyTaxCredit * MonthPercent[J];
                ((TSingleGroup)LoopGroup[J]).R[ConstantIndices[5]] = TaxConstRecs[J].ChildFullTime * MonthPercent[J];
                ((TSingleGroup)LoopGroup[J]).R[ConstantIndices[6]] = TaxConstRecs[J].ChildPartTime * MonthPercent[J];
                ((TSingleGroup)LoopGroup[J]).R[ConstantIndices[7]] = TaxConstRecs[J].BaseIndividualNordicVillage * MonthPercent[J];
                ((TSingleGroup)LoopGroup[J]).R[ConstantIndices[8]] = TaxConstRecs[J].BaseSpouseNordicVillage * MonthPercent[J];
                ((TSingleGroup)LoopGroup[J]).R[ConstantIndices[9]] = TaxConstRecs[J].ChildFullTimeNordic * MonthPercent[J];
                ((TSingleGroup)LoopGroup[J]).R[ConstantIndices[10]] = TaxConstRecs[J].ChildPartTimeNordic * MonthPercent[J];
            }
        }
		#endregion
	}
}
