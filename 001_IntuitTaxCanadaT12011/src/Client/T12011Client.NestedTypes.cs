/*
 * Fills the VD358 form of a T12011Client from many other forms of the same client, and holds the
 * nested helper types used around that work. CalcVD358 copies header text from GST370 and T1Info,
 * then builds each expense section as a pair of amounts followed by a third slot set to CFindPos
 * of their difference, and finally totals those slots and scales the total by
 * TaxConstants.VD358RebateFactor. CalcAutoReimbursement, GetCCAOtherAmounts and CalculateValues
 * feed it. The first splits each T777Auto copy's field 42 across four expense types, the second
 * picks three kinds of other deductible amounts out by description, and the third accumulates
 * totals across business schedules through ref parameters. These helpers keep no state of their
 * own: everything is read from and written to the client passed in. The remaining members are data
 * holders, an exception type, a UTF-8 string writer and a group writer.
 */
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Misc;
using Intuit.Tax.ProfileSupport.Misc;
using Intuit.Tax.ProfileSupport.Province;
using Intuit.Tax.ProfileSupport.Util;
using ProFileTL.Collection;
using ProFileTL.Group;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Intuit.Tax.Canada.T12011.Client
{
    public partial class T12011Client : T1Client
    {

        /// <summary>
        /// Pairs a province's English and French names with its abbreviation; the fields are public
        /// and mutable, so copies of the struct can be changed independently.
        /// </summary>
        public struct BilingualProvList
        {
            public string FullName;
            public string FrenchName;
            public string Abbrev;
            public BilingualProvList(string fullName, string frenchName, string abbrev)
            {
                FullName = fullName;
                FrenchName = frenchName;
                Abbrev = abbrev;
            }
        }

        /// <summary>
        /// Exception type for calculation errors; both constructors only pass their arguments to
        /// Exception.
        /// </summary>
        public class ECalcError : Exception
        {
            public ECalcError(string message)
                : base(message)
            {
            }

            public ECalcError(string message, Exception innerException)
                : base(message, innerException)
            {
            }
        }

        // The T777Auto amounts of fuel, maintenance, leasing and other expenses, in TReimbursementType order;
        // field 34 holds their total.
        private static readonly int[] ExpenseFields = { 30, 31, 32, 33 };

        /// <summary>
        /// Returns, summed over all T777Auto copies, how each copy's field 42 splits across the
        /// four expense types. Copies whose field 42 is not above zero add nothing. Every positive
        /// type except the last takes a CMulDiv share of field 42 against its own amount and field
        /// 34. The last positive type takes whatever of field 42 is left, so a copy's shares always
        /// add up to field 42 exactly, whatever rounding CDollar applied to the earlier shares.
        /// </summary>
        public static TReimbursement CalcAutoReimbursement(TMultiSingle T777Auto)
        {
            TReimbursement _retVal = default(TReimbursement);
            decimal _cTemp;
            decimal _cSum;
            int _cnt;
            TReimbursementType iType;

            // The struct starts from default and each part is set to zero before any copy adds to
            // it, so an empty T777Auto returns all zeros.
            _retVal.Fuel = 0.00m;
            _retVal.Leasing = 0.00m;
            _retVal.Maintenance = 0.00m;
            _retVal.Other = 0.00m;
            // _cSum is reset per copy because the remainder rule below works within one copy only.
            for (var i = 0; i < T777Auto.CopyCount; i++)
            {
                _cSum = 0.00m;
                if (T777Auto[i][42] > 0)
                {
                    // Counts how many of the four expense fields are positive; this count decides
                    // which positive type is the last one and gets the remainder.
                    _cnt = Convert.ToByte(T777Auto[i][ExpenseFields[0]] > 0) + Convert.ToByte(T777Auto[i][ExpenseFields[1]] > 0) + Convert.ToByte(T777Auto[i][ExpenseFields[2]] > 0) + Convert.ToByte(T777Auto[i][ExpenseFields[3]] > 0);
                    // Casting iType to int indexes ExpenseFields, so the enum values from rtFuel
                    // to rtOther must fall within the array's four slots and be in the same order.
                    for (iType = TReimbursementType.rtFuel; iType <= TReimbursementType.rtOther; iType++)
                    {
                        //No ITC on the portion of a travel allowance that is attributable 
                        //to personal expenditures for gas and oil
                        if (T777Auto[i][ExpenseFields[(int)iType]] > 0)
                        {
                            // Worked case: fuel 300 and leasing 100 positive, the others zero, so
                            // _cnt is 2. Fuel takes the CMulDiv share of field 42 and _cnt drops
                            // to 1. Leasing then takes field 42 minus that share.
                            if (_cnt > 1)
                            {
                                _cTemp = MathUtil.CDollar(MathUtil.CMulDiv(T777Auto[i][42], T777Auto[i][ExpenseFields[(int)iType]], T777Auto[i][34]));
                                _cSum += _cTemp;
                            }
                            else
                                if (_cnt == 1)
                                {
                                    // Remainder rule: the last positive type gets field 42 less
                                    // every share already taken in this copy.
                                    _cTemp = T777Auto[i][42] - _cSum;
                                    _cSum += _cTemp;
                                }
                                else
                                {
                                    _cTemp = 0.00m;
                                }

                            // The switch adds the share to the part named by the type; types whose
                            // amount is not positive never reach it and add nothing.
                            switch (iType)
                            {
                                case TReimbursementType.rtFuel:
                                    _retVal.Fuel += _cTemp;
                                    break;
                                case TReimbursementType.rtMaintenance:
                                    _retVal.Maintenance += _cTemp;
                                    break;
                                case TReimbursementType.rtLeasing:
                                    _retVal.Leasing += _cTemp;
                                    break;
                                case TReimbursementType.rtOther:
                                    _retVal.Other += _cTemp;
                                    break;
                            }

                            // Decremented only for positive types, so _cnt reaches 1 exactly at
                            // the last positive type.
                            _cnt -= 1;
                        }
                    }
                }
            }
            return _retVal;
        }

        /// <summary>
        /// Adds R[0] of every group whose description S[0] equals one of three strings from the
        /// client's active string set: auto CCA other amounts, recapture or terminal loss. Equals
        /// is an ordinal, case-sensitive match, so a description that differs in case or spacing is
        /// not counted. No groups gives zero; walking backwards does not change the sum.
        /// </summary>
        public static decimal GetCCAOtherAmounts(T12011Client T1Client, TExpandingGroup OtherAmountsDeductible)
        {
            int i;
            string Description;
            decimal _retVal;

            _retVal = 0.00m;
            if (OtherAmountsDeductible.GroupCount > 0)
            {
                for (i = (OtherAmountsDeductible.GroupCount - 1); i >= 0; i--)
                {
                    Description = ((TSingleGroup)OtherAmountsDeductible[i]).S[0];
                    // The three strings come from GPFormSet.Strings, so the match uses whichever
                    // language set that property returns.
                    if (Description.Equals(T1Client.GPFormSet.Strings[T12011Main.mstAutoCCAOtherAmounts]) || Description.Equals(T1Client.GPFormSet.Strings[T12011Main.mstRecapture]) || Description.Equals(T1Client.GPFormSet.Strings[T12011Main.mstTerminalLoss]))
                    {
                        _retVal += ((TSingleGroup)OtherAmountsDeductible[i]).R[0];
                    }
                }
            }
            return _retVal;
        }

        /// <summary>
        /// Adds to Value and NonEligibleValue through ref, so callers can collect totals from
        /// several schedules. Only copies with B[1] == 1 (B[0] for T1164) count. Each copy's index is also used to
        /// pick its OtherAmountsDeductible group, so the two collections must line up by copy.
        /// </summary>
        public static void CalculateValues(T12011Client T1Client, ref decimal Value, ref decimal NonEligibleValue, TMultiSingle Client, TMultiExpanding OtherAmountsDeductible, bool IsT1164)
        {
            // Copies are walked backwards; the order does not change the sums.
            for (int iCount = (Client.CopyCount - 1); iCount >= 0; iCount--)
            {
                // T1164 keeps its inclusion flag in B[0], the other schedules in B[1]; copies with
                // any other value add nothing to either total.
                if (Client[iCount].B[IsT1164 ? 0 : 1] == 1)
                {
                    // The copy's other deductible amounts that match by description are subtracted
                    // from its eligible figure below.
                    decimal OtherAmounts = GetCCAOtherAmounts(T1Client, OtherAmountsDeductible[iCount]);

                    if (IsT1164)
                    {
                        // For T1164 field 23 is subtracted where the other schedules subtract
                        // field 20. Example: fields 21 = 5000, 23 = 1000, 82 = 500 and other
                        // amounts 200 add 3300 to Value.
                        Value += Client[iCount][21] - Client[iCount][23] - Client[iCount][82] - OtherAmounts;
                    }
                    else
                    {
                        Value += Client[iCount][21] - Client[iCount][20] - Client[iCount][82] - OtherAmounts;
                    }

                    // Two groups of three fields: (48 − 44 − 81) + (47 − 43 − 80). Example: 1000 −
                    // 200 − 100 + 500 − 50 − 0 adds 1150 to NonEligibleValue.
                    NonEligibleValue += Client[iCount][48] - Client[iCount][44] - Client[iCount][81] + Client[iCount][47] - Client[iCount][43] - Client[iCount][80];

                }
            }
        }

        /// <summary>
        /// Holds a code number with its amount.
        /// </summary>
        public struct TTP1Code
        {
            public int Code;
            public decimal Value;
            public TTP1Code(int code, decimal value)
            {
                Code = code;
                Value = value;
            }
        }

        /// <summary>
        /// Rebuilds the VD358 amounts and header text in place, and only when TP1Calc.B[2] is above
        /// zero; otherwise every VD358 field keeps its earlier value. Each section resets the
        /// shared accumulators _recaptureValue and _nonEligValue before it sums. Later lines read
        /// VD358 slots written earlier in the method, so the order of the sections matters.
        /// </summary>
        public static void CalcVD358(T12011Client T1Client)
        {
            if (T1Client.TP1Calc.B[2] > 0)
            {
                // Both the English and the French string sets are fetched, because the telecom
                // lookup below receives the same description in both languages.
                ISparseStrings _engStrings = T1Client.GPFormSet.GetLanguageSet(ProFileTL.FormSet.LanguageType.English).Strings;
                ISparseStrings _fraStrings = T1Client.GPFormSet.GetLanguageSet(ProFileTL.FormSet.LanguageType.French).Strings;

                decimal _recaptureValue,
                    _nonEligValue;
                int i;
                decimal _telecomm;
                decimal _terminalLoss;
                TReimbursement AutoReimbursement;

                //*************************** 
                // VD358=13/XJA
                //*************************** 

                T1Client.VD358.S[4] = T1Client.GST370.S[4];
                T1Client.VD358.S[9] = T1Client.GST370.S[14];
                T1Client.VD358.S[5] = T1Client.GST370.S[15];
                T1Client.VD358.S[6] = T1Client.GST370.S[16];
                T1Client.VD358.S[7] = T1Client.GST370.S[17];
                T1Client.VD358.S[8] = T1Client.GST370.S[18];

                // Header fields come from TaxConstants.TaxYear and T1Info. The filer indicator set
                // just after is 1 when the trimmed registration text in S[9] has 10 characters, 2
                // when it has 14, and 0 for any other length, including empty.
                T1Client.VD358[0] = TaxConstants.TaxYear;
                T1Client.VD358.S[0] = T1Client.T1Info.S[4];
                T1Client.VD358.S[1] = T1Client.T1Info.S[3];
                T1Client.VD358.S[2] = T1Client.T1Info.S[1];
                T1Client.VD358[16] = T1Client.T1Info[7];

                //Set the filer indicator box
                if (T1Client.VD358.S[9].Trim().Length == 10)
                    T1Client.VD358.B[1] = 1;
                else if (T1Client.VD358.S[9].Trim().Length == 14)
                    T1Client.VD358.B[1] = 2;
                else
                    T1Client.VD358.B[1] = 0;

                // telecom exp from T777 detail form
                _telecomm = FindHSTandNonEligibleExpense(_engStrings[T12011Main.mstT777DetailsTelecommunicationsExpenses],
                    _fraStrings[T12011Main.mstT777DetailsTelecommunicationsExpenses],
                    T1Client.T777DetailsSalaryExpenses);
                // The employment pairs are filled only when TP59n.B[10] is 1. _telecomm, found
                // just above from the salary expense details, is added into slot 109 here and
                // subtracted again from slot 112 under the same flag further down.
                if (T1Client.TP59n.B[10] == 1)
                {
                    T1Client.VD358[90] = T1Client.TP59n[5];
                    T1Client.VD358[91] = T1Client.T777Details[71] + T1Client.T777Details[70];

                    T1Client.VD358[93] = T1Client.TP59n[6];
                    T1Client.VD358[94] = T1Client.T777Details[74] + T1Client.T777Details[73];

                    T1Client.VD358[96] = T1Client.TP59n[7] + T1Client.TP59n[9];
                    T1Client.VD358[97] = T1Client.T777Details[80] + T1Client.T777Details[79];

                    T1Client.VD358[105] = T1Client.TP59n[14];
                    T1Client.VD358[106] = T1Client.T777Details[34] + T1Client.T777Details[35];

                    T1Client.VD358[108] = T1Client.TP59n[15] + T1Client.TP59n[16];
                    T1Client.VD358[109] = T1Client.T777Details[53] + T1Client.T777Details[54] + _telecomm;
                }
                else
                {
                    // Clearing the same slots matters because the difference lines after both
                    // branches always read them.
                    T1Client.VD358.ClearReals(90, 91, 93, 94, 96, 97, 105, 106, 108, 109);
                }
                // The work-space CCA slots 114 to 119 are filled only when T777Details.B[1] is 1.
                // Example for 114: with TP784[12] at 1000 and a ratio of 0.25, slot 114 gets
                // CFindPos of 1000 less the CDollar of 250.
                if (T1Client.T777Details.B[1] == 1)
                {
                    // CCA for the whole work space minus non-eligible expenses
                    T1Client.VD358[114] = MathUtil.CFindPos(T1Client.TP784[12] -
                        MathUtil.CDollar(T1Client.TP784[12] *
                        MathUtil.CSafeDivide(T1Client.T777Details.NCSum(125, 56, 57), T1Client.T777Details[131])));
                    // CCA for business use
                    T1Client.VD358[115] = MathUtil.CDollar(T1Client.VD358[114] *
                        MathUtil.CSafeDivide(T1Client.T777Details.NCSum(117, 118, 120, 121, 124), T1Client.T777Details.Sum(116, 121) + T1Client.T777Details[124]));
                    // Slot 118 adds two CMulDiv terms, one per TP752 amount (6 and 19), each with
                    // its own T777Details numerator and denominator.
                    T1Client.VD358[117] = T1Client.TP752.NCSum(6, 19);
                    T1Client.VD358[118] = MathUtil.CDollar(MathUtil.CMulDiv(T1Client.TP752[6], T1Client.T777Details.NCSum(207, 208), T1Client.T777Details[209])) +
                        MathUtil.CDollar(MathUtil.CMulDiv(T1Client.TP752[19], T1Client.T777Details.NCSum(1, 2), T1Client.T777Details[3]));
                }
                else
                {
                    T1Client.VD358.ClearReals(114, 115, 117, 118);
                }
                // Each third slot is CFindPos of the pair above it. Example: 90 = 500 and 91 = 120
                // give 92 = CFindPos(380).
                T1Client.VD358[92] = MathUtil.CFindPos(T1Client.VD358[90] - T1Client.VD358[91]);
                T1Client.VD358[95] = MathUtil.CFindPos(T1Client.VD358[93] - T1Client.VD358[94]);
                T1Client.VD358[98] = MathUtil.CFindPos(T1Client.VD358[96] - T1Client.VD358[97]);
                T1Client.VD358[107] = MathUtil.CFindPos(T1Client.VD358[105] - T1Client.VD358[106]);
                T1Client.VD358[110] = MathUtil.CFindPos(T1Client.VD358[108] - T1Client.VD358[109]);
                T1Client.VD358[116] = MathUtil.CFindPos(T1Client.VD358[114] - T1Client.VD358[115]);
                T1Client.VD358[119] = MathUtil.CFindPos(T1Client.VD358[117] - T1Client.VD358[118]);

                //*************************** 
                // VD358=13/XJA
                //*************************** 
                _recaptureValue = 0;
                // The recapture base is TP59n[12] only when T777.B[1] is 1; TP66 copies flagged in
                // B[9] then add their fields 10, 41 and 49.
                if (T1Client.T777.B[1] == 1) _recaptureValue = T1Client.TP59n[12];
                for (i = (T1Client.TP66.CopyCount - 1); i >= 0; i--)
                {
                    if (T1Client.TP66[i].B[9] == 1)
                    {
                        _recaptureValue += T1Client.TP66[i].NCSum(10, 41, 49);
                    }
                }
                T1Client.VD358[99] = _recaptureValue;

                if (T1Client.T777.B[1] == 1)
                {
                    // The eligible counterpart for recapture uses the same T777.B[1] condition and
                    // is zero otherwise.
                    T1Client.VD358[100] = T1Client.T777Details[23] + T1Client.T777Details[22];
                }
                else
                {
                    T1Client.VD358[100] = 0.00m;
                }
                T1Client.VD358[101] = MathUtil.CFindPos(T1Client.VD358[99] - T1Client.VD358[100]);
                _terminalLoss = 0.00m;
                // The terminal loss total mirrors the recapture total, using T777Details[233] and
                // TP66 fields 9, 40 and 48.
                if (T1Client.T777.B[1] == 1) _terminalLoss = T1Client.T777Details[233];
                for (i = (T1Client.TP66.CopyCount - 1); i >= 0; i--)
                {
                    if (T1Client.TP66[i].B[9] == 1)
                    {
                        _terminalLoss += T1Client.TP66[i].NCSum(9, 40, 48);
                    }
                }
                T1Client.VD358[102] = _terminalLoss;
                if (T1Client.T777.B[1] == 1)
                {
                    T1Client.VD358[103] = T1Client.T777Details[26] + T1Client.T777Details[25];
                }
                else
                {
                    T1Client.VD358[103] = 0.00m;
                }
                T1Client.VD358[104] = MathUtil.CFindPos(T1Client.VD358[102] - T1Client.VD358[103]);
                //*************************** 
                // VD358=13/XJA Employment Expense Carry Forward
                //*************************** 
                _recaptureValue = 0.00m;
                _nonEligValue = 0.00m;
                // Carry-forward section: _recaptureValue now collects the eligible amount and
                // _nonEligValue the non-eligible one, starting from TP59n[17] and the salary
                // expense groups' R[1] and R[2].
                T1Client.VD358.S[11] = T1Client.TP59n.S[4];
                // For the employment Sheet..
                if (T1Client.TP59n.B[10] == 1)
                {
                    _recaptureValue = T1Client.TP59n[17];
                    for (i = (T1Client.T777DetailsSalaryExpenses.GroupCount - 1); i >= 0; i--)
                    {
                        _nonEligValue += ((TSingleGroup)T1Client.T777DetailsSalaryExpenses[i]).R[1] + ((TSingleGroup)T1Client.T777DetailsSalaryExpenses[i]).R[2];
                    }
                    // Commission expense groups count only when T777Details[107] is at least
                    // T777Details[68].
                    if (T1Client.T777Details[107] >= T1Client.T777Details[68])
                    {
                        for (i = (T1Client.T777DetailsCommissionExpenses.GroupCount - 1); i >= 0; i--)
                        {
                            _nonEligValue += ((TSingleGroup)T1Client.T777DetailsCommissionExpenses[i]).R[1] + ((TSingleGroup)T1Client.T777DetailsCommissionExpenses[i]).R[2];
                        }
                    }
                }

                // The four business schedules add their eligible and non-eligible figures through
                // ref; T1164 passes true so CalculateValues uses its B[0] flag and field 23.
                CalculateValues(T1Client, ref _recaptureValue, ref _nonEligValue, T1Client.T2125Client, T1Client.T2125OtherAmountsDeductible, false);
                CalculateValues(T1Client, ref _recaptureValue, ref _nonEligValue, T1Client.T2042Client, T1Client.T2042OtherAmountsDeductible, false);


                CalculateValues(T1Client, ref _recaptureValue, ref _nonEligValue, T1Client.T2121Client, T1Client.T2121OtherAmountsDeductible, false);

                CalculateValues(T1Client, ref _recaptureValue, ref _nonEligValue, T1Client.T1164Client, T1Client.T1164OtherAmountsDeductible, true);
                // Under T777Details.B[1], the TP78 amounts 25 and 62 and six T777Details fields
                // are added on top.
                if (T1Client.T777Details.B[1] == 1)
                {
                    _recaptureValue += T1Client.TP78[25] + T1Client.TP78[62];
                    _nonEligValue += T1Client.T777Details.NCSum(153, 154, 163, 164, 221, 222);
                }

                T1Client.VD358[111] = _recaptureValue;
                if (T1Client.TP59n.B[10] == 1)
                {
                    T1Client.VD358[112] = _nonEligValue - _telecomm;
                }
                else
                {
                    T1Client.VD358[112] = _nonEligValue;
                }

                T1Client.VD358[113] = MathUtil.CFindPos(T1Client.VD358[111] - T1Client.VD358[112]);


                // Computed once, then each of its four parts is added to one non-eligible auto
                // slot: fuel to 121, maintenance to 124, leasing to 130 and other to 133.
                AutoReimbursement = CalcAutoReimbursement(T1Client.T777Auto);

                //******************************** 
                // VD358=13/XJA Auto Section
                //******************************** 
                _recaptureValue = 0.00m;
                _nonEligValue = 0.00m;
                // A vehicle copy counts when its B[1] is 0 and TP59n.B[10] is 1, or its B[1] is 1
                // and T777.B[1] is 1. R[2] is treated as a percentage. Example: R[2] = 80, R[10] =
                // 500 and R[11] = 20 add 20 + 0.2 × 500 = 120 to the non-eligible sum.
                for (int iCount = (T1Client.TP59Auto.CopyCount - 1); iCount >= 0; iCount--)
                {
                    if ((T1Client.TP59Auto[iCount].B[1] == 0 && T1Client.TP59n.B[10] == 1) || (T1Client.TP59Auto[iCount].B[1] == 1 && T1Client.T777.B[1] == 1))
                    {
                        _recaptureValue += T1Client.TP59Auto[iCount].R[12];
                        _nonEligValue += T1Client.TP59Auto[iCount].R[11] + (1.00m - (T1Client.TP59Auto[iCount].R[2] / 100.00m)) * T1Client.TP59Auto[iCount].R[10];
                    }
                }
                T1Client.VD358[120] = _recaptureValue;
                // The non-eligible sum is kept unrounded across copies and passed through CDollar
                // once, as a total, before the fuel reimbursement is added.
                T1Client.VD358[121] = MathUtil.CDollar(_nonEligValue) + AutoReimbursement.Fuel;

                _recaptureValue = 0.00m;
                _nonEligValue = 0.00m;
                // Same pattern as the loop above for fields 13 to 15, feeding slots 123 and 124.
                for (int iCount = (T1Client.TP59Auto.CopyCount - 1); iCount >= 0; iCount--)
                {
                    if ((T1Client.TP59Auto[iCount].B[1] == 0 && T1Client.TP59n.B[10] == 1) || (T1Client.TP59Auto[iCount].B[1] == 1 && T1Client.T777.B[1] == 1))
                    {
                        _recaptureValue += T1Client.TP59Auto[iCount].R[15];
                        _nonEligValue += T1Client.TP59Auto[iCount].R[14] + (1.00m - (T1Client.TP59Auto[iCount].R[2] / 100.00m)) * T1Client.TP59Auto[iCount].R[13];
                    }
                }
                T1Client.VD358[123] = _recaptureValue;
                T1Client.VD358[124] = MathUtil.CDollar(_nonEligValue) + AutoReimbursement.Maintenance;

                _recaptureValue = 0.00m;
                _nonEligValue = 0.00m;
                // Same pattern for fields 22 to 24, feeding slots 129 and 130.
                for (int iCount = (T1Client.TP59Auto.CopyCount - 1); iCount >= 0; iCount--)
                {
                    if ((T1Client.TP59Auto[iCount].B[1] == 0 && T1Client.TP59n.B[10] == 1) || (T1Client.TP59Auto[iCount].B[1] == 1 && T1Client.T777.B[1] == 1))
                    {
                        _recaptureValue += T1Client.TP59Auto[iCount].R[24];
                        _nonEligValue += T1Client.TP59Auto[iCount].R[23] + (1.00m - (T1Client.TP59Auto[iCount].R[2] / 100.00m)) * T1Client.TP59Auto[iCount].R[22];
                    }
                }
                T1Client.VD358[129] = _recaptureValue;
                T1Client.VD358[130] = MathUtil.CDollar(_nonEligValue) + AutoReimbursement.Leasing;

                // The three auto differences are taken only after all three pairs are set.
                T1Client.VD358[122] = MathUtil.CFindPos(T1Client.VD358[120] - T1Client.VD358[121]);

                T1Client.VD358[125] = MathUtil.CFindPos(T1Client.VD358[123] - T1Client.VD358[124]);

                T1Client.VD358[131] = MathUtil.CFindPos(T1Client.VD358[129] - T1Client.VD358[130]);

                // S[12] comes from the first vehicle copy only; with no copies it keeps its
                // earlier text.
                if (T1Client.TP59Auto.CopyCount > 0)
                {
                    T1Client.VD358.S[12] = T1Client.TP59Auto[0].S[1];
                }

                //******************************** 
                // VD358=13/XJA Auto Section
                //******************************** 
                _recaptureValue = 0.00m;
                _nonEligValue = 0.00m;
                // The "other" auto section uses fields 25 to 27 with the same copy condition, and
                // then adds field 42 of every flagged business schedule to the eligible side only.
                for (int iCount = (T1Client.TP59Auto.CopyCount - 1); iCount >= 0; iCount--)
                {
                    if ((T1Client.TP59Auto[iCount].B[1] == 0 && T1Client.TP59n.B[10] == 1) || (T1Client.TP59Auto[iCount].B[1] == 1 && T1Client.T777.B[1] == 1))
                    {
                        _recaptureValue += T1Client.TP59Auto[iCount].R[27];
                        _nonEligValue += T1Client.TP59Auto[iCount].R[26] + (1.00m - (T1Client.TP59Auto[iCount].R[2] / 100.00m)) * T1Client.TP59Auto[iCount].R[25];
                    }
                }
                for (int iCount = (T1Client.T2125Client.CopyCount - 1); iCount >= 0; iCount--)
                {
                    if (T1Client.T2125Client[iCount].B[1] == 1)
                    {
                        _recaptureValue += T1Client.T2125Client[iCount].R[42];

                    }
                }
                for (int iCount = (T1Client.T2042Client.CopyCount - 1); iCount >= 0; iCount--)
                {
                    if (T1Client.T2042Client[iCount].B[1] == 1)
                    {
                        _recaptureValue += T1Client.T2042Client[iCount].R[42];

                    }
                }

                for (int iCount = (T1Client.T2121Client.CopyCount - 1); iCount >= 0; iCount--)
                {
                    if (T1Client.T2121Client[iCount].B[1] == 1)
                    {
                        _recaptureValue += T1Client.T2121Client[iCount].R[42];

                    }
                }

                for (int iCount = (T1Client.T1164Client.CopyCount - 1); iCount >= 0; iCount--)
                {
                    // T1164 again uses B[0] as its inclusion flag.
                    if (T1Client.T1164Client[iCount].B[0] == 1)
                    {
                        _recaptureValue += T1Client.T1164Client[iCount].R[42];

                    }
                }
                T1Client.VD358[132] = _recaptureValue;
                // The other-type reimbursement is added after CDollar rounds the non-eligible sum.
                T1Client.VD358[133] = MathUtil.CDollar(_nonEligValue) + AutoReimbursement.Other;
                T1Client.VD358[134] = MathUtil.CFindPos(T1Client.VD358[132] - T1Client.VD358[133]);

                //******************************** 
                // VD358=13/XJA T777.Detail section
                //******************************** 
                if (T1Client.TP59n.B[10] == 1)
                {
                    // Each detail pair subtracts from its TP59n amount two detail fields plus the
                    // share of a third that is left after the 167/168 ratio. Example: a ratio of
                    // 0.6 and field 169 = 250 add CDollar(100) to slot 136.
                    T1Client.VD358[135] = T1Client.TP59n[55];
                    T1Client.VD358[136] = T1Client.T777Details[171] + T1Client.T777Details[170] +
                        MathUtil.CDollar((1 - MathUtil.CSafeDivide(T1Client.T777Details[167], T1Client.T777Details[168])) * T1Client.T777Details[169]);

                    T1Client.VD358[138] = T1Client.TP59n[56];
                    T1Client.VD358[139] = T1Client.T777Details[178] + T1Client.T777Details[177] +
                        MathUtil.CDollar((1 - MathUtil.CSafeDivide(T1Client.T777Details[167], T1Client.T777Details[168])) * T1Client.T777Details[176]);

                    T1Client.VD358[147] = T1Client.TP59n[59];
                    T1Client.VD358[148] = T1Client.T777DetailsWorkHomeExpenses.SumSlips(1) +
                                          T1Client.T777DetailsWorkHomeExpenses.SumSlips(2) +
                                          MathUtil.CDollar((1 - MathUtil.CSafeDivide(T1Client.T777Details[167], T1Client.T777Details[168])) * T1Client.T777DetailsWorkHomeExpenses.SumSlips(0));
                    // S[13] takes the first commission expense description; with no groups it
                    // keeps its earlier text.
                    if (T1Client.T777DetailsCommissionExpenses.GroupCount > 0)
                    {
                        T1Client.VD358.S[13] = ((TSingleGroup)T1Client.T777DetailsCommissionExpenses[0]).S[0];
                    }
                }
                else
                {
                    // Clearing keeps the three difference lines below from reading old amounts.
                    T1Client.VD358.ClearReals(135, 136, 138, 139, 147, 148);
                }
                T1Client.VD358[137] = MathUtil.CFindPos(T1Client.VD358[135] - T1Client.VD358[136]);
                T1Client.VD358[140] = MathUtil.CFindPos(T1Client.VD358[138] - T1Client.VD358[139]);
                T1Client.VD358[149] = MathUtil.CFindPos(T1Client.VD358[147] - T1Client.VD358[148]);

                //******************************** 
                // VD358=13/XJA Total Employment expenses
                //******************************** 
                T1Client.VD358[150] = T1Client.VD358.NCSum(92, 95, 98, 101, 104, 107, 110, 113, 116, 119, 122, 125, 131, 134, 137, 140, 149);
                //******************************** 
                // VD358=13/XJA NonDeductible Employment expenses
                //******************************** 
                _recaptureValue = 0.00m;
                _nonEligValue = 0.00m;
                for (int iCount = (T1Client.TP59Auto.CopyCount - 1); iCount >= 0; iCount--)
                {
                    if ((T1Client.TP59Auto[iCount].B[1] == 0 && T1Client.TP59n.B[10] == 1) || (T1Client.TP59Auto[iCount].B[1] == 1 && T1Client.T777.B[1] == 1))
                    {
                        // Each vehicle copy's fields 43 to 45 go through CMulDiv with 100 and the
                        // percentage in R[2], under the same copy condition as the auto sections.
                        _recaptureValue += MathUtil.CDollar(MathUtil.CMulDiv(T1Client.TP59Auto[iCount].R[45], 100, T1Client.TP59Auto[iCount].R[2]));
                        _nonEligValue += MathUtil.CDollar(MathUtil.CMulDiv(T1Client.TP59Auto[iCount].R[44], 100, T1Client.TP59Auto[iCount].R[2])) +
                            (1.00m - T1Client.TP59Auto[iCount].R[2] / 100.00m) * MathUtil.CDollar(MathUtil.CMulDiv(T1Client.TP59Auto[iCount].R[43], 100, T1Client.TP59Auto[iCount].R[2]));
                    }
                }
                if (T1Client.T777.B[1] == 1)
                {
                    // Under T777.B[1], the work-space share of TP784[12] set by the 125/131 ratio
                    // is added.
                    _recaptureValue += MathUtil.CDollar(T1Client.TP784[12] * MathUtil.CSafeDivide(T1Client.T777Details[125], T1Client.T777Details[131]));
                }
                for (int iCount = (T1Client.T2125Client.CopyCount - 1); iCount >= 0; iCount--)
                {
                    if (T1Client.T2125Client[iCount].B[1] == 1)
                    {
                        // Each flagged schedule adds field 79 plus its matching other deductible
                        // amounts, looked up by the same copy index.
                        _recaptureValue += T1Client.T2125Client[iCount].R[79] +
                            GetCCAOtherAmounts(T1Client, T1Client.T2125OtherAmountsDeductible[iCount]);
                    }
                }
                for (int iCount = (T1Client.T2042Client.CopyCount - 1); iCount >= 0; iCount--)
                {
                    if (T1Client.T2042Client[iCount].B[1] == 1)
                    {
                        _recaptureValue += T1Client.T2042Client[iCount].R[79] +
                            GetCCAOtherAmounts(T1Client, T1Client.T2042OtherAmountsDeductible[iCount]);
                    }
                }

                for (int iCount = (T1Client.T2121Client.CopyCount - 1); iCount >= 0; iCount--)
                {
                    if (T1Client.T2121Client[iCount].B[1] == 1)
                    {
                        _recaptureValue += T1Client.T2121Client[iCount].R[79] +
                            GetCCAOtherAmounts(T1Client, T1Client.T2121OtherAmountsDeductible[iCount]);
                    }
                }

                for (int iCount = (T1Client.T1164Client.CopyCount - 1); iCount >= 0; iCount--)
                {
                    // T1164 copies are included by B[0].
                    if (T1Client.T1164Client[iCount].B[0] == 1)
                    {
                        _recaptureValue += T1Client.T1164Client[iCount].R[79] +
                            GetCCAOtherAmounts(T1Client, T1Client.T1164OtherAmountsDeductible[iCount]);
                    }
                }
                // Slot 153 is CFindPos of the eligible total less the rounded non-eligible total.
                T1Client.VD358[151] = _recaptureValue;
                T1Client.VD358[152] = MathUtil.CDollar(_nonEligValue);
                T1Client.VD358[153] = MathUtil.CFindPos(T1Client.VD358[151] - T1Client.VD358[152]);

                // Final figures: slot 3 adds the other-credits amount to the employment total.
                // Example: 200 and 800 give 1000, and slot 79 is CDollar of 1000 times the rebate
                // factor.
                T1Client.VD358[59] = T1Client.TP1OtherCredits[49];
                T1Client.VD358[1] = T1Client.VD358[150];
                T1Client.VD358[3] = T1Client.VD358[59] + T1Client.VD358[1];

                T1Client.VD358[70] = TaxConstants.VD358RebateFactor;
                T1Client.VD358[79] = MathUtil.CDollar(T1Client.VD358[3] * T1Client.VD358[70]);

                // Slot 72 applies the same factor, copied into slot 71, to the non-deductible
                // difference from slot 153.
                T1Client.VD358[4] = T1Client.VD358[153];

                T1Client.VD358[71] = T1Client.VD358[70];
                T1Client.VD358[72] = T1Client.VD358[4] * T1Client.VD358[71];

                // The result in slot 12 is the sum of the two scaled amounts only when
                // T1Info.B[28] is 0 and T1.B[6] equals 6; in every other case it is zero.
                if (T1Client.T1Info.B[28] == 0 && T1Client.T1.B[6] == 6)
                {
                    T1Client.VD358[12] = T1Client.VD358[79] + T1Client.VD358[72];
                }
                else
                    T1Client.VD358[12] = 0.00m;
            }
        }

        /// <summary>
        /// Holds one province's rate change: the date it takes effect with the rates before and
        /// after.
        /// </summary>
        public struct TSalesTax
        {
            public T1Province Province;
            public TDateTime DateOfChange;
            public decimal OldRate;
            public decimal NewRate;
            public TSalesTax(T1Province province, TDateTime dateOfChange, decimal oldRate, decimal newRate)
            {
                Province = province;
                DateOfChange = dateOfChange;
                OldRate = oldRate;
                NewRate = newRate;
            }
        }

        /// <summary>
        /// Has the same four fields, in the same order, as TSalesTax.
        /// </summary>
        public struct Record_2
        {
            public T1Province Province;
            public TDateTime DateOfChange;
            public decimal OldRate;
            public decimal NewRate;
            public Record_2(T1Province province, TDateTime dateOfChange, decimal oldRate, decimal newRate)
            {
                Province = province;
                DateOfChange = dateOfChange;
                OldRate = oldRate;
                NewRate = newRate;
            }
        }


        /// <summary>
        /// Groups five amounts: no-tax, GST and HST amounts with their GST and HST totals.
        /// </summary>
        public struct BusAutoCCAAmounts
        {
            public decimal NoTaxAmount;
            public decimal GSTAmount;
            public decimal HSTAmount;
            public decimal TotalGSTAmount;
            public decimal TotalHSTAmount;
            public BusAutoCCAAmounts(decimal noTaxAmount, decimal gstAmount, decimal hstAmount, decimal totalGSTAmount, decimal totalHSTAmount)
            {
                NoTaxAmount = noTaxAmount;
                GSTAmount = gstAmount;
                HSTAmount = hstAmount;
                TotalGSTAmount = totalGSTAmount;
                TotalHSTAmount = totalHSTAmount;
            }
        }

        /// <summary>
        /// The params constructor copies the given array into a new list; a default instance leaves
        /// incomes null.
        /// </summary>
        public struct TBusinessIncomeSet
        {
            public List<TBusinessIncomeType> incomes;

            public TBusinessIncomeSet(params TBusinessIncomeType[] businessIncomeList)
            {
                this.incomes = new List<TBusinessIncomeType>(businessIncomeList);
            }
        }


        /// <summary>
        /// Overrides Encoding to report UTF-8 instead of the UTF-16 that StringWriter reports by
        /// default, so writers that read this property, such as an XmlWriter writing its
        /// declaration, name UTF-8. The text itself is still held as a .NET string.
        /// </summary>
        private class Utf8StringWriter : StringWriter
        {
            public override System.Text.Encoding Encoding { get { return System.Text.Encoding.UTF8; } }
        }

        private partial class TCopyFormWriter : GPBinaryWriter, IGPGroupWriter
        {
            /// <summary>
            /// Passes the stream and an empty string to the base writer and keeps the group list
            /// for this writer's use.
            /// </summary>
            public TCopyFormWriter(Stream stream, IList<TPrimativeGroup> aGroupCombination) : base(stream, string.Empty)
            {
                this.groupCombination = aGroupCombination;
            }

            private IList<TPrimativeGroup> groupCombination;

            /// <summary>
            /// True when any group in the list has the same client number, group ID and copy number
            /// as aGroup; an empty list gives false. It is static and does not read the instance's
            /// stored list.
            /// </summary>
            public static bool IsInCombination(IPrimativeGroup aGroup, IEnumerable<TPrimativeGroup> aGroupCombination)
            {
                return aGroupCombination.Any(group => group.LinkID.ClientNumber == aGroup.LinkID.ClientNumber && group.LinkID.GroupID == aGroup.LinkID.GroupID && group.LinkID.CopyNo == aGroup.LinkID.CopyNo);
            }
        }

    }
} // namespace Intuit.Tax.Canada.T12011.Client
