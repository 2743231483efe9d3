using System;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Engine.Group;
using ProFileTL.Client;
using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.ProfileSupport.Province;

namespace Intuit.Tax.Canada.T12011.Client
{
    // The middle of the NB, NS, PE and NL 428 (between the credits and the parts that end on line
    // 428): credits, dividend, overseas and minimum tax carry-over credits, minimum tax, foreign tax
    // credit and the low-income tax reduction, on the lines their multiple-jurisdiction forms read.
    public partial class T12011Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder
    {
        /// <summary>
        /// Basic tax less the credits (lines LNRTC: credits, +1: dividend credit; L: overseas
        /// employment income, rate and credit; L+3: minimum tax carry-over, rate and credit; L+6:
        /// total; L+7: tax after credits), plus the minimum tax on line L+8 (from line 114); L+9 total.
        /// </summary>
        private static void ProvincialTaxAfterCredits(T12011Client C, TSingleGroup P, decimal BasicTax, int LNRTC, decimal NRTC, decimal Dividends, int L, decimal OverseasRate, decimal CarryOverRate)
        {
            P[LNRTC] = NRTC;
            P[LNRTC + 1] = Dividends;
            P[L] = C.Schedule1[13];
            P[L + 1] = OverseasRate;
            P[L + 2] = MathUtil.CDollar(P[L] * P[L + 1] / 100);
            P[L + 3] = C.Schedule1[12];
            P[L + 4] = CarryOverRate;
            P[L + 5] = MathUtil.CDollar(P[L + 3] * P[L + 4] / 100);
            P[L + 6] = P.NCSum(LNRTC, LNRTC + 1, L + 2, L + 5);
            P[L + 7] = MathUtil.CFindPos(BasicTax - P[L + 6]);
            if (C.T691[122] > 0)
                P[114] = C.T691[154];
            else
                P.ClearReals(new int[] { 114 });
            P[115] = CarryOverRate;
            P[L + 8] = MathUtil.CDollar(P[114] * P[115] / 100);
            P[L + 9] = P[L + 7] + P[L + 8];
        }

        private static decimal ProvincialFTCIfResident(T12011Client C, T1Province Province, int T2203Row, decimal Tax, bool MJ)
        {
            return C.T1.B[6] == (int)Province && C.T1Info.B[28] == 0 ? ProvincialFTC(C, C.T2203Income[T2203Row][4], Tax, MJ) : 0;
        }

        // Adjusted family net income of the low-income reductions (lines 151 to 161), or with Id 1
        // of MB479 (lines 1, 2, 75 to 82 and 3).
        private static void ProvincialFamilyIncome(T12011Client C, T12011Client S, TSingleGroup P, int Id = 0)
        {
            CalcIncomeForSalesTaxCredit(C, P, Id, C.Schedule2Income, C.T1[120], S != null ? S.T1[120] : C.T1Info[2], C.Bankrupt.NCSum(10, 20), 0,
                S != null ? S.Bankrupt.NCSum(10, 20) : 0, 0, C.T1[135], S != null ? S.T1[135] : 0, C.T1[19], S != null ? S.T1[19] : 0,
                C.T1[363], S != null ? S.T1[363] : 0, C.T1[134], S != null ? S.T1[134] : 0, InitialAdjustNetIncome(C),
                GetRC310IncomeAdjustment(C, S), S != null ? GetRC310IncomeAdjustment(S, C) : 0, S != null || C.T1Info[2] > 0, S != null);
        }

        // Children under 19 at the end of the year, for the per-child reductions.
        private static int DependantsUnder19(T12011Client C)
        {
            int count = 0;
            for (int i = 0; i < C.T1DependantTable.GroupCount; i++)
                if (MathUtil.FindAge(TaxConstants.EndOfTaxYear, C.T1DependantTable[i][1], 0) < 19)
                    count++;
            return count;
        }

        private static T12011Client[] People(T12011Client C, T12011Client S)
        {
            return S == null ? new[] { C } : new[] { C, S };
        }

        /// <summary>NB428 after the credits; the family's low-income reduction is the client's (line 70), its unused part goes to the spouse.</summary>
        public static void CalcNBTax2(T12011Client T1Client, T12011Client T1Spouse, bool AMultipleJurisdictions)
        {
            foreach (T12011Client c in People(T1Client, T1Spouse))
            {
                TSingleGroup P = c.NB428;
                ProvincialTaxAfterCredits(c, P, P[35], 36, c.NB428NRTC[47], CalculateProvincialDividends(c, c.NBCredits, T1Province.NB, TaxConstants.NBDividendTaxCreditRate, TaxConstants.NBDividendTaxCreditRate2, 0),
                    41, TaxConstants.NBOverseasEmploymentTaxCreditRate, TaxConstants.NBMinimumTaxCarryOverRate);
                P[54] = ProvincialFTCIfResident(c, T1Province.NB, 6, P[48], AMultipleJurisdictions);
                P[56] = MathUtil.CFindPos(P[50] - P[54]);
                ProvincialFamilyIncome(c, c == T1Client ? T1Spouse : T1Client, P);
                P[59] = TaxConstants.NBReductionClaim;
                P[60] = c.NB428NRTC[5] > 0 ? TaxConstants.NBReductionClaim : 0;
                P[61] = c.NB428NRTC[8] > 0 ? TaxConstants.NBReductionClaim : 0;
                P[62] = MathUtil.CFindMin(P.NCSum(59, 60, 61), TaxConstants.NBReductionMaximum);
                P[63] = MathUtil.CFindPos(P[161] - TaxConstants.NBLowIncomeBaseAmount);
                P[64] = MathUtil.CDollar(P[63] * TaxConstants.NBLowIncomeRate / 100);
                P[65] = c == T1Client ? MathUtil.CFindPos(P[62] - P[64]) : 0;
                P[57] = 0;
                P[58] = P[56];
                P[70] = MathUtil.CFindMin(P[65], P[58]);
                P[165] = MathUtil.CFindPos(P[65] - P[56]);
            }
            if (T1Spouse != null)
                CalcNBUnusedLowIncomeReduction(T1Client, T1Spouse);
        }

        /// <summary>NS428 after the credits, the low-income reduction (the client's for the family) and the political contribution credit, to line 170.</summary>
        public static void CalcNSTax2(T12011Client T1Client, T12011Client T1Spouse, bool AMultipleJurisdictions)
        {
            foreach (T12011Client c in People(T1Client, T1Spouse))
            {
                TSingleGroup P = c.NS428;
                ProvincialTaxAfterCredits(c, P, P[35], 36, c.NS428NRTC[47], CalculateProvincialDividends(c, c.NSCredits, T1Province.NS, TaxConstants.NSDividendTaxCreditRate, TaxConstants.NSDividendTaxCreditRate2, 0),
                    41, TaxConstants.NSOverseasEmploymentTaxCreditRate, TaxConstants.NSMinimumTaxCarryOverRate);
                P[56] = ProvincialFTCIfResident(c, T1Province.NS, 7, P[48], AMultipleJurisdictions);
                P[57] = MathUtil.CFindPos(P[50] - P[56]);
                ProvincialFamilyIncome(c, c == T1Client ? T1Spouse : T1Client, P);
                P[59] = TaxConstants.NSLowIncomeCredit;
                P[60] = c.NS428NRTC[5] > 0 ? TaxConstants.NSLowIncomeCredit : 0;
                P[61] = c.NS428NRTC[8] > 0 ? TaxConstants.NSLowIncomeCredit : 0;
                P[62] = DependantsUnder19(c);
                P[63] = P.NCSum(59, 60, 61) + P[62] * TaxConstants.NSDependantCredit;
                P[68] = TaxConstants.NSLowIncomeBaseAmount;
                P[70] = TaxConstants.NSLowIncomeRate;
                P[64] = MathUtil.CFindPos(P[161] - P[68]);
                P[65] = MathUtil.CDollar(P[64] * P[70] / 100);
                P[66] = c == T1Client ? MathUtil.CFindPos(P[63] - P[65]) : 0;
                P[67] = MathUtil.CFindMin(P[66], P[57]);
                P[169] = MathUtil.CFindPos(P[57] - P[67]);
                // Political contribution credit on the contributions of line 119, up to 750.
                P[120] = ProvincialPoliticalContributionTaxCredit(c, c.NSCreditsPolitical, TaxConstants.NSPoliticalContributions, P[119], TaxConstants.NSPoliticalFirstLimit, TaxConstants.NSPoliticalSecondLimit, 750);
                P[170] = MathUtil.CFindPos(P[169] - P.NCSum(120, 123, 138));
            }
        }

        /// <summary>PE428 after the credits and surtax (line 6) and the low-income reduction available (line 67), the client's for the family.</summary>
        public static void CalcPETax2(T12011Client T1Client, T12011Client T1Spouse, bool AMultipleJurisdictions)
        {
            foreach (T12011Client c in People(T1Client, T1Spouse))
            {
                TSingleGroup P = c.PE428;
                ProvincialTaxAfterCredits(c, P, P[45], 46, c.PE428NRTC[47], CalculateProvincialDividends(c, c.PECredits, T1Province.PE, TaxConstants.PEDividendTaxCreditRate, TaxConstants.PEDividendTaxCreditRate2, 0),
                    50, TaxConstants.PEOverseasEmploymentTaxCreditRate, TaxConstants.PEMinimumTaxCarryOverRate);
                P[60] = TaxConstants.PESurtaxBase;
                P[61] = MathUtil.CFindPos(P[59] - P[60]);
                P[62] = MathUtil.CDollar(P[61] * TaxConstants.PESurtaxRate / 100);
                P[6] = P[59] + P[62];
                ProvincialFamilyIncome(c, c == T1Client ? T1Spouse : T1Client, P);
                P[16] = TaxConstants.PESurtaxRedClaim;
                P[17] = c.PE428NRTC[5] > 0 ? TaxConstants.PESurtaxRedClaim : 0;
                P[18] = c.PE428NRTC[8] > 0 ? TaxConstants.PESurtaxRedClaim : 0;
                P[19] = DependantsUnder19(c);
                P[64] = P.NCSum(16, 17, 18) + P[19] * TaxConstants.PEChildRedClaim;
                P[38] = TaxConstants.PELowIncomeBaseAmount;
                P[65] = MathUtil.CFindPos(P[161] - P[38]);
                P[66] = MathUtil.CDollar(P[65] * TaxConstants.PELowIncomeRate / 100);
                P[67] = c == T1Client ? MathUtil.CFindPos(P[64] - P[66]) : 0;
                P[31] = 0;
                P[40] = P[6];
                P[165] = MathUtil.CFindPos(P[67] - P[6]);
            }
            if (T1Spouse != null)
                CalcPEUnusedLowIncomeReduction(T1Client, T1Spouse);
        }

        /// <summary>PE428: the tax after the spouse's unused reduction (line 166) and the reduction claimed (line 29).</summary>
        public static void CalcPETax3(T12011Client T1Client)
        {
            T1Client.PE428[166] = T1Client.PE428[40];
            T1Client.PE428[29] = MathUtil.CFindMin(T1Client.PE428[67], T1Client.PE428[40]);
        }

        /// <summary>NL428 after the credits (line 37), the venture and resort credits, and the low-income reduction (lines 42 to 53).</summary>
        public static void CalcNFTax2(T12011Client T1Client, T12011Client T1Spouse, bool AMultipleJurisdictions)
        {
            T12011Client[] people = People(T1Client, T1Spouse);
            foreach (T12011Client c in people)
            {
                TSingleGroup P = c.NF428;
                ProvincialTaxAfterCredits(c, P, P[69], 70, c.NF428NRTC[47], CalculateProvincialDividends(c, c.NFCredits, T1Province.NF, TaxConstants.NFDividendTaxCreditRate, TaxConstants.NFDividendTaxCreditRate2, 0),
                    74, TaxConstants.NFOverseasEmploymentTaxCreditRate, TaxConstants.NFMinimumTaxCarryOverRate);
                P[87] = ProvincialFTCIfResident(c, T1Province.NF, 9, P[81], AMultipleJurisdictions);
                P[37] = MathUtil.CFindPos(P[83] - P[87]);
                CalcT1272(c, AMultipleJurisdictions);
                CalcT1297(c, AMultipleJurisdictions);
                ProvincialFamilyIncome(c, c == T1Client ? T1Spouse : T1Client, P);
            }
            // Which spouse takes the reduction needs both returns' line 117.
            CalcNFLowIncomeReduction(T1Client, T1Spouse, AMultipleJurisdictions, T1Spouse != null && T1Spouse.T2203[6] > 0);
            if (T1Spouse != null)
                CalcNFLowIncomeReduction(T1Spouse, T1Client, T1Spouse.T2203[6] > 0, AMultipleJurisdictions);
            foreach (T12011Client c in people)
            {
                TSingleGroup P = c.NF428;
                P[42] = TaxConstants.NFReductionClaim;
                P[43] = c.NF428NRTC[5] > 0 ? TaxConstants.NFReductionClaim2 : 0;
                P[44] = c.NF428NRTC[8] > 0 ? TaxConstants.NFReductionClaim2 : 0;
                P[45] = P.B[0] == 1 ? MathUtil.CFindMin(P.NCSum(42, 43, 44), TaxConstants.NFReductionMaximum) : 0;
                CalcNFLowIncomeReductionPartIIA(c, c == T1Client ? T1Spouse : T1Client, AMultipleJurisdictions);
                P[40] = 0;
                P[41] = P[117];
            }
            if (T1Spouse != null)
                CalcNFUnusedLowIncomeReduction(T1Client, T1Spouse);
        }
    }
}
