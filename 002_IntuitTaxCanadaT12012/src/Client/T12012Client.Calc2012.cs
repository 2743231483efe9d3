using System;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.ProfileSupport.Province;
using Intuit.Tax.ProfileSupport.Util;

namespace Intuit.Tax.Canada.T12012.Client
{
    // The calculation steps that came in for 2012 and have no 2011 twin: the spouse and eligible
    // dependant amounts of Schedule 5, the Quebec experienced workers credit (TP1 line 391), the provincial home
    // renovation credits (BC and Ontario Schedule 12) and the refund discounting statement (RC71).
    public partial class T12012Client
    {
        /// <summary>
        /// Schedule 5, spouse amount (line 303): the base for the days of the year (40) plus the
        /// family caregiver amount entered for an infirm spouse (41) gives 42; less the spouse's
        /// net income (43, Schedule 2 line 15) it is the claim (44), Schedule 1 line 303. Not married
        /// or common-law, the eligible dependant amount (Schedule 5 line 21, Schedule 1 line 305).
        /// </summary>
        public static void CalcT1Schedule5Spousal(T12012Client T1Client)
        {
            TSingleGroup s5 = T1Client.Schedule5;
            byte status = T1Client.T1.B[3];
            if (Convert.ToBoolean(T1Client.T1Calc.B[1]) && (status == (byte)MaritalStatus.MarriedInCanada || status == (byte)MaritalStatus.CommonLaw))
            {
                s5[40] = MathUtil.CDollar(TaxConstants.SpousalAmountBase * T1Client.T1Calc[3] / TaxConstants.DaysInYear);
                s5[42] = s5[40] + s5[41];
                s5[43] = T1Client.Schedule2[15];
                s5[44] = MathUtil.CFindPos(s5[42] - s5[43]);
            }
            else
                s5.ClearReals(new[] { 40, 42, 43, 44 });
            T1Client.Schedule1[98] = s5[44];
            // Otherwise the eligible dependant amount (305) for the dependant Schedule 5 names: its
            // base and caregiver amount (47) less the dependant's net income (20) is line 21.
            bool eligible = Convert.ToBoolean(T1Client.T1Calc.B[1]) && s5.B[2] == 1 && status != (byte)MaritalStatus.MarriedInCanada && status != (byte)MaritalStatus.CommonLaw;
            s5[21] = eligible ? MathUtil.CFindPos(s5[47] - s5[20]) : 0;
            T1Client.Schedule1[99] = s5[21];
        }

        /// <summary>
        /// Quebec credit for experienced workers (TP1 line 391), for a person 65 or older at year
        /// end: the eligible work income (TP1OtherCredits 89: employment and self-employment
        /// income) above the first 5,000 (90), up to the maximum (91), at the credit's rate and up
        /// to its maximum (92), is the credit on line 391 (TP1 line 399 adds it).
        /// </summary>
        public static void CalculateTP1OtherCreditsLine391(T12012Client T1Client)
        {
            TSingleGroup oc = T1Client.TP1OtherCredits;
            if (T1Client.TP1Calc.B[2] > 0 && T1Client.T1Calc[0] >= 65)
            {
                oc[89] = MathUtil.CFindPos(T1Client.T1.NCSum(20, 22, 38, 40, 42, 44, 46));
                oc[90] = TaxConstants.TP1CreditForWorkersOver65Line6;
                oc[91] = MathUtil.CFindMin(MathUtil.CFindPos(oc[89] - oc[90]), TaxConstants.TP1CreditForWorkersOver65Line7Max);
                oc[92] = MathUtil.CFindMin(MathUtil.CDollar(oc[91] * TaxConstants.TP1CreditForWorkersOver65Line8Multiplier), TaxConstants.TP1CreditForWorkersOver65Line8Max);
            }
            else
                oc.ClearReals(new[] { 89, 90, 91, 92 });
            T1Client.TP1[231] = oc[92];
        }

        /// <summary>
        /// Provincial home renovation credit (Schedule 12): the expenses in the table (amount in
        /// field 1) give 0; what the spouse already claims (1) comes off the family maximum (2) to
        /// leave the room (3); the claim (4) is the smaller of the expenses and the room (BC479
        /// reads it). Ontario's credit (5) is the claim at its rate.
        /// </summary>
        public static void CalcProvincialHomeRenovation(T12012Client T1Client, TSingleGroup S12, TExpandingGroup RenoTable, TSingleGroup SpouseS12, TExpandingGroup SpouseRenoTable, T1Province Province, decimal Maximum)
        {
            S12[0] = MathUtil.CDollar(RenoTable.SumSlips(1));
            S12[1] = SpouseS12 != null ? SpouseS12[4] : 0;
            S12[2] = Maximum;
            S12[3] = MathUtil.CFindPos(S12[2] - S12[1]);
            S12[4] = MathUtil.CFindMin(S12[0], S12[3]);
            if (Province == T1Province.ON)
                S12[5] = MathUtil.CDollar(S12[4] * TaxConstants.ONHomeRenoTaxCreditRate);
        }

        /// <summary>
        /// Refund discounting (RC71): the refund bought (1, line 484), and the most the discounter
        /// may keep: 15 percent of the first 300 dollars (2, 3) and 5 percent of the rest (4); the
        /// discount is 5 (RC72 line 3 reads it).
        /// </summary>
        public static void CalculateRC71(T12012Client T1Client)
        {
            TSingleGroup rc71 = T1Client.RC71;
            rc71[1] = T1Client.T1[350];
            rc71[2] = MathUtil.CFindMin(rc71[1], 300M);
            rc71[3] = MathUtil.CDollar(rc71[2] * 0.15M);
            rc71[4] = MathUtil.CDollar(MathUtil.CFindPos(rc71[1] - rc71[2]) * 0.05M);
            rc71[5] = rc71[3] + rc71[4];
        }

        /// <summary>
        /// The Ontario benefits' single-parent test: widowed, divorced or separated at year end.
        /// </summary>
        public static bool IsONBENWidowedDivorcedSeparated(T12012Client T1Client)
        {
            MaritalStatus status = (MaritalStatus)T1Client.T1.B[3];
            return status == MaritalStatus.Widowed || status == MaritalStatus.Divorced || status == MaritalStatus.Separated;
        }
    }
}
