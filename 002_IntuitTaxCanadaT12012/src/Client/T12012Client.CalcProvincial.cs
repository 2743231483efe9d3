using System;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Engine.Group;
using ProFileTL.Client;
using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.ProfileSupport.Province;
using Intuit.Tax.Canada.T12011.Client;

namespace Intuit.Tax.Canada.T12012.Client
{
    // The provincial calculation: each province's 428 (tax on taxable income, non-refundable credits,
    // reductions) ending on T1 line 313 (line 428 of the return), and the provincial credits forms.
    public partial class T12012Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder
    {
        /// <summary>
        /// Works out the province of residence's 428 for the client and, when given, the spouse. A
        /// multiple-jurisdiction return (T2203[6] positive) also works each province it had income in.
        /// </summary>
        public static void CalcProvincialTax(T12012Client T1Client, T12012Client T1Spouse)
        {
            // The jurisdictions' shares of line 428 are worked again by MultipleJurisdictionsPartII.
            ClearMultipleJurisdictions(T1Client);
            SetUpT1206(T1Client);
            if (T1Spouse != null)
            {
                ClearMultipleJurisdictions(T1Spouse);
                SetUpT1206(T1Spouse);
            }
            if (T1Spouse != null && T1Spouse.T1.B[6] == T1Client.T1.B[6])
                CalcProvincialTax_Province((T1Province)T1Client.T1.B[6], T1Client, T1Spouse, T1Client.T2203[6] > 0);
            else
            {
                CalcProvincialTax_Province((T1Province)T1Client.T1.B[6], T1Client, null, T1Client.T2203[6] > 0);
                if (T1Spouse != null)
                    CalcProvincialTax_Province((T1Province)T1Spouse.T1.B[6], T1Spouse, null, T1Spouse.T2203[6] > 0);
            }
            CalcProvincialTax_OtherJurisdictions(T1Client);
            if (T1Spouse != null)
                CalcProvincialTax_OtherJurisdictions(T1Spouse);
        }

        // The T2203Income copy of each province, as MultipleJurisdictionsPartII reads them.
        private static readonly T1Province[] T2203Provinces = { T1Province.BC, T1Province.AB, T1Province.SK, T1Province.MB, T1Province.ON, T1Province.QC,
            T1Province.NB, T1Province.NS, T1Province.PE, T1Province.NL, T1Province.YT, T1Province.NT, T1Province.NR, T1Province.NU };

        private static void CalcProvincialTax_OtherJurisdictions(T12012Client T1Client)
        {
            if (T1Client.T2203[6] <= 0)
                return;
            for (int i = 0; i < T2203Provinces.Length && i < T1Client.T2203Income.GroupCount; i++)
                if ((int)T2203Provinces[i] != T1Client.T1.B[6] && T1Client.T2203Income[i][2] > 0)
                    CalcProvincialTax_Province(T2203Provinces[i], T1Client, null, true);
        }

        // Tax on taxable income for each person first (the credit routines read both), then the
        // credits for the pair, then the rest of the form for each person.
        private static void CalcProvincialTax_Run(T12012Client C, T12012Client S, Action<T12012Client> Tax1, Action<T12012Client, T12012Client> NRTC, Action<T12012Client, T12012Client> Rest)
        {
            Tax1(C);
            if (S != null)
                Tax1(S);
            NRTC(C, S);
            Rest(C, S);
            if (S != null)
                Rest(S, C);
        }

        private static void CalcProvincialTax_Province(T1Province Province, T12012Client C, T12012Client S, bool MJ)
        {
            switch (Province)
            {
                case T1Province.BC:
                    CalcProvincialTax_Run(C, S, CalcBCTax1, CalcBCNRTC, (x, y) => { CalcBCTax2(x, MJ); CalcBCTax3(x, y, MJ); });
                    break;
                case T1Province.AB:
                    CalcProvincialTax_Run(C, S, CalcABTax1, CalcABNRTC, (x, y) => CalcABTax2(x, MJ));
                    break;
                case T1Province.SK:
                    CalcProvincialTax_Run(C, S, x => CalcSKTax1(x, MJ), CalcSKNRTC, (x, y) => CalcSKTax2(x, MJ));
                    break;
                case T1Province.MB:
                    CalcProvincialTax_Run(C, S, CalcMBTax1, CalcMBNRTC, (x, y) => CalcMBTax2(x, y, MJ));
                    break;
                case T1Province.ON:
                    CalcProvincialTax_Run(C, S, CalcONTax1, (x, y) => CalcONNRTC(x, y, MJ, y != null && y.T2203[6] > 0), (x, y) => CalcONTax2(x, y, MJ));
                    break;
                case T1Province.NB:
                    CalcProvincialTax_Run(C, S, x => CalcNBTax1(x, MJ), (x, y) => { CalcNBNRTC(x, y); CalcNBTax2(x, y, MJ); },
                        (x, y) => { CalcNBTax3(x, y, MJ); CalcNewBrunswickT1258(x, MJ); CalcNBTax4(x, y, MJ); });
                    break;
                case T1Province.NS:
                    CalcProvincialTax_Run(C, S, CalcNSTax1, (x, y) => { CalcNSNRTC(x, y); CalcNSTax2(x, y, MJ); }, (x, y) => { CalcT1285(x, MJ); CalcNSTax4(x, MJ); });
                    break;
                case T1Province.PE:
                    CalcProvincialTax_Run(C, S, CalcPETax1, (x, y) => { CalcPENRTC(x, y); CalcPETax2(x, y, MJ); }, (x, y) => { CalcPETax3(x); CalcPETax4(x, y, MJ); });
                    break;
                case T1Province.NL:
                    CalcProvincialTax_Run(C, S, CalcNFTax1, (x, y) => { CalcNFNRTC(x, y); CalcNFTax2(x, y, MJ); }, (x, y) => CalcNFTax3(x, MJ));
                    break;
                case T1Province.YT:
                    CalcProvincialTax_Run(C, S, x => CalcYTTax1(x, MJ), CalcYTNRTC, (x, y) => CalcYTTax2(x, MJ));
                    break;
                case T1Province.NT:
                    CalcProvincialTax_Run(C, S, x => CalcNTTax1(x, MJ), CalcNTNRTC, (x, y) => CalcNTTax2(x, MJ));
                    break;
                case T1Province.NU:
                    CalcProvincialTax_Run(C, S, x => CalcNUTax1(x, MJ), CalcNUNRTC, (x, y) => CalcNUTax2(x, MJ, TaxConstants.NUAmounts));
                    break;
                case T1Province.QC:
                    // Quebec's lines of the foreign tax credit form (the other provinces' ProvincialFTC sets them).
                    foreach (T12012Client c in People(C, S))
                        if (c.T1.B[6] == (int)T1Province.QC)
                            CalcT1FTCQuebec(c);
                    goto default;
                default:
                    // Quebec tax is worked on the TP1; a non-resident or unknown province has no 428.
                    if (!MJ)
                    {
                        C.T1[313] = 0;
                        if (S != null)
                            S.T1[313] = 0;
                    }
                    break;
            }
        }

        /// <summary>
        /// The provincial credits (479 and the like) of the province of residence, after the tax.
        /// </summary>
        public static void CalcProvincialCredits(T12012Client T1Client, T12012Client T1Spouse)
        {
            CalcProvincialCredits_One(T1Client, T1Spouse);
            if (T1Spouse != null)
                CalcProvincialCredits_One(T1Spouse, T1Client);
        }

        // A single-jurisdiction return gets its province's credits on T1 line 326 (line 479) from
        // the credit routine itself; a multiple-jurisdiction one adds up each province it worked.
        private static void CalcProvincialCredits_One(T12012Client T1Client, T12012Client T1Spouse)
        {
            bool mj = T1Client.T2203[6] > 0;
            decimal line479 = 0;
            T1Client.T1[326] = 0;
            for (int i = 0; i < T2203Provinces.Length; i++)
            {
                T1Province province = T2203Provinces[i];
                if ((int)province != T1Client.T1.B[6] && (!mj || i >= T1Client.T2203Income.GroupCount || T1Client.T2203Income[i][2] <= 0))
                    continue;
                switch (province)
                {
                    case T1Province.BC:
                        CalcBCT1014(T1Client);
                        CalcBCT10142(T1Client);
                        CalcBC479Credits(T1Client, T1Spouse, mj, ref line479);
                        break;
                    case T1Province.AB:
                        CalcAB428Credits(T1Client, mj, ref line479);
                        break;
                    case T1Province.SK:
                        CalcSK479(T1Client, mj, ref line479);
                        break;
                    case T1Province.MB:
                        CalcMB479Worksheet(T1Client.MB479WorksheetTable, T1Client.MB479Worksheet, TaxConstants.MBMaxCaregiverTaxCredit);
                        CalcT4164Credits(T1Client, mj);
                        CalcMB479Credits(T1Client, T1Spouse, mj, ref line479);
                        break;
                    case T1Province.NS:
                        CalcNSCredits(T1Client, mj, ref line479);
                        break;
                    case T1Province.PE:
                        CalcPECredits(T1Client, mj, ref line479);
                        break;
                    case T1Province.NL:
                        CalcNLCredits(T1Client, mj, ref line479);
                        break;
                    case T1Province.YT:
                        CalcYTCredits(T1Client, mj, ref line479);
                        break;
                    case T1Province.NT:
                        CalcNT428CostOfLivingCredits(T1Client, mj, ref line479);
                        break;
                    case T1Province.NU:
                        CalcT1317(T1Client);
                        CalcNU479CostOfLivingCredit(T1Client, mj, ref line479);
                        break;
                }
            }
            if (mj)
                T1Client.T1[326] = line479;
        }

        /// <summary>
        /// Nunavut cost of living credit (NU479), laid out as the NT479 lines: net income (1, a resident's),
        /// less T1 lines 125 and 122 (2, 3) and the deductions NT479 line 4 takes (4), gives the adjusted
        /// net income (5); the credit (6) is the cost-of-living rate of it, up to the maximum, on line 479.
        /// </summary>
        private static void CalcNU479CostOfLivingCredit(T12012Client T1Client, bool MJ, ref decimal line479)
        {
            TSingleGroup nu = T1Client.NU479;
            nu[1] = T1Client.T1.B[6] == (int)T1Province.NU && T1Client.T1Info.B[28] == 0
                ? (MJ ? T1Client.T2203Income[13][4] : MathUtil.CFindPos(T1Client.T1[120] + T1Client.Bankrupt[10])) + InitialAdjustNetIncome(T1Client) : 0;
            nu[2] = T1Client.T1.NCSum(125, 122);
            nu[3] = MathUtil.CFindPos(nu[1] - nu[2]);
            nu[4] = T1Client.T1OtherDed.NCSum(50, 51, 54, 18, 55, 61);
            nu[5] = MathUtil.CFindPos(nu[3] - nu[4]);
            nu[6] = MathUtil.CFindMin(MathUtil.CDollar(nu[5] * TaxConstants.NUCostOfLivingRates / 100), TaxConstants.NUCostOfLivingMaximum);
            if (MJ)
                line479 += nu[6];
            else
                T1Client.T1[326] = nu[6];
        }

        /// <summary>
        /// Manitoba credits (MB479), on lines the e-file and the condensed form leave unread but the
        /// education property tax credit advance (24): the family's adjusted net income (1, 2, 75 to
        /// 82, 3). The personal tax credit: the basic (60), age (61, 65 or older), spouse (62),
        /// spouse's age (63), equivalent-to-spouse (64, the eligible dependant), disability (65) and
        /// spouse's disability (66) credits, the disabled dependants (67) and the children under 18
        /// (69) at theirs (68, 70); their total (71) less 1% of the family's net income (72), never
        /// below 0, is the credit (73) of a resident of Manitoba, claimed by the spouse with the
        /// higher net income (the client on a tie). The education property tax credit: the rent paid
        /// (40) at the rent rate (41) plus the property or school tax paid (42) is the occupancy cost
        /// (43); up to the basic credit, less the base amount, it is the credit (44), less the advance
        /// (45). With the primary caregiver credit of the worksheet (46), the total (47) is line 479.
        /// </summary>
        private static void CalcMB479Credits(T12012Client T1Client, T12012Client T1Spouse, bool MJ, ref decimal line479)
        {
            TaxConstantsBase tc = TaxConstants;
            TSingleGroup P = T1Client.MB479;
            bool resident = T1Client.T1.B[6] == (int)T1Province.MB;
            bool married = IsByteInArray(T1Client.T1.B[3], new byte[] { 1, 2 });
            ProvincialFamilyIncome(T1Client, T1Spouse, P, 1);
            P[60] = tc.MBT1CBasicCredit;
            P[61] = T1Client.T1Calc[0] >= 65 ? tc.MBT1CAgeCredit : 0;
            P[62] = married ? tc.MBT1CSpouseCredit : 0;
            P[63] = married && (T1Spouse != null ? T1Spouse.T1Calc[0] : T1Client.T1Calc[1]) >= 65 ? tc.MBT1CSpousalAgeCredit : 0;
            P[64] = !married && T1Client.MB428NRTC[8] > 0 ? tc.MBT1CEquivToSpouseCredit : 0;
            P[65] = T1Client.MB428NRTC[21] > 0 ? tc.MBT1CDisabilityCredit : 0;
            P[66] = married && T1Spouse != null && T1Spouse.MB428NRTC[21] > 0 ? tc.MBT1CSpouseDisabilityCredit : 0;
            P[67] = MBDisabilityTransferClaims(T1Client);
            P[68] = MathUtil.CDollar(P[67] * tc.MBT1CDisabledDependantCredit);
            P[69] = ChildrenUnder18(T1Client, T1Spouse);
            P[70] = MathUtil.CDollar(P[69] * tc.MBT1CDependantChildrenCredit);
            P[71] = P.NCSum(60, 61, 62, 63, 64, 65, 66, 68, 70);
            P[72] = MathUtil.CDollar(P[3] / 100);
            P[73] = !resident || HasLowerNetIncome(T1Client, T1Spouse)
                ? 0 : MathUtil.CFindPos(P[71] - P[72]);
            P[41] = MathUtil.CDollar(P[40] * tc.MBT1CRentRate);
            P[43] = P[41] + P[42];
            P[44] = resident ? MathUtil.CFindPos(MathUtil.CFindMin(P[43], tc.MBT1CPropertyTaxBasicCredit) - tc.MBT1CPropertyTaxBaseAmount) : 0;
            P[45] = MathUtil.CFindPos(P[44] - P[24]);
            P[46] = T1Client.MB479Worksheet[0];
            P[47] = P.NCSum(73, 45, 46);
            if (MJ)
                line479 += P[47];
            else
                T1Client.T1[326] = P[47];
        }

        // SK and YT credits, in the order the other provinces' credit routines use.
        public static void CalcSKNRTC(T12012Client T1Client, T12012Client T1Spouse)
        {
            CalcProvincialNRTC_Generic(T1Client, T1Spouse, c => c.SK428NRTC, c => c.SKCredits, c => c.SKCreditsTable, c => c.SKCreditsTable2, c => c.SKCreditsAllowableAmount,
                c => c.SKCreditsDisabilityTransferTable, c => c.SKCreditsTuitionEducationTable, c => c.SKS11, c => c.SKS2, c => c.SKS2A, c => c.SK428[40],
                TaxConstants.SKAmounts, TaxConstants.SKTaxRates, T1Province.SK);
        }

        public static void CalcYTNRTC(T12012Client T1Client, T12012Client T1Spouse)
        {
            CalcProvincialNRTC_Generic(T1Client, T1Spouse, c => c.YT428NRTC, c => c.YTCredits, c => c.YTCreditsTable, c => c.YTCreditsTable2, c => c.YTCreditsAllowableAmount,
                c => c.YTCreditsDisabilityTransferTable, c => c.YTCreditsTuitionEducationTable, c => c.YTS11, c => c.YTS2, c => c.YTS2A, c => c.YT428[34],
                TaxConstants.YTAmounts, TaxConstants.YTTaxRates, T1Province.YT);
        }

        private static void CalcProvincialNRTC_Generic(T12012Client C, T12012Client S, Func<T12012Client, TSingleGroup> NRTC, Func<T12012Client, TSingleGroup> Credits,
            Func<T12012Client, TExpandingGroup> Table, Func<T12012Client, TExpandingGroup> Table2, Func<T12012Client, TExpandingGroup> Allowable,
            Func<T12012Client, TExpandingGroup> Disability, Func<T12012Client, TExpandingGroup> Tuition, Func<T12012Client, TSingleGroup> S11,
            Func<T12012Client, TSingleGroup> S2, Func<T12012Client, TSingleGroup> S2A, Func<T12012Client, decimal> BaseTax,
            TProvincialAmounts Amounts, decimal[] Rates, T1Province Province)
        {
            T12012Client[] people = S == null ? new[] { C } : new[] { C, S };
            decimal[] room = new decimal[people.Length];
            decimal[] transfer = new decimal[people.Length];
            for (int i = 0; i < people.Length; i++)
            {
                room[i] = MathUtil.CDollar(MathUtil.CMulDiv(BaseTax(people[i]), 100, Rates[0]));
                CalcProvincialNRTCPart1(people[i], S == null ? null : people[1 - i], NRTC(people[i]), Credits(people[i]), Amounts);
            }
            for (int i = 0; i < people.Length; i++)
            {
                T12012Client o = S == null ? null : people[1 - i];
                CalcProvincialNRTCPart2(people[i], o, NRTC(people[i]), Credits(people[i]), null, Table(people[i]), Table2(people[i]), Allowable(people[i]),
                    o == null ? null : NRTC(o), o == null ? null : Credits(o), o == null ? null : Table(o), o == null ? null : Table2(o), false, false,
                    ref room[i], Amounts, Rates, i == 1, Province, people[i].T1Info.B[11] == (int)Province);
            }
            for (int i = 0; i < people.Length; i++)
            {
                T12012Client o = S == null ? null : people[1 - i];
                CalcDependantDisabilityTransfer(people[i], o, NRTC(people[i]), Disability(people[i]), Tuition(people[i]), o == null ? null : Disability(o), Amounts, ref room[i], o == null || i == 1, Province);
                CalcDependantTuitionTransfer(people[i], o, NRTC(people[i]), Tuition(people[i]), o == null ? null : Tuition(o), Amounts, ref room[i], o == null || i == 1);
                CalcProvincialTuitionEducation(people[i], NRTC(people[i]), S11(people[i]), ref room[i], Amounts, Province);
            }
            for (int i = 0; i < people.Length; i++)
            {
                T12012Client o = S == null ? null : people[1 - i];
                transfer[i] = CalcProvincialSpouseTransferAmounts(people[i], NRTC(people[i]), S2(people[i]), S2A(people[i]), Credits(people[i]),
                    o == null ? null : NRTC(o), o == null ? null : S11(o), Amounts, ref room[i], Province);
            }
            // Only one spouse keeps a transfer: the larger, or the client's on a tie.
            if (S != null)
            {
                if (transfer[0] >= transfer[1])
                    transfer[1] = 0;
                else
                    transfer[0] = 0;
            }
            for (int i = 0; i < people.Length; i++)
                Intuit.Tax.Engine.Util.StructUtil.Assign2Values(NRTC(people[i]), TPF1YStringLengthMax, S2(people[i]), 8, transfer[i]);
            for (int i = 0; i < people.Length; i++)
                FinishProvincialNRTC(people[i], NRTC(people[i]), S11(people[i]));
        }

        /// <summary>
        /// Part 1 of the provincial credits: the amounts that need no other return's tables (basic
        /// personal, age, spouse, eligible dependant, Saskatchewan's senior supplementary and
        /// dependent child amounts, CPP/EI, pension, interest on student loans, adoption expenses
        /// and the federal lines the provinces copy).
        /// </summary>
        public static void CalcProvincialNRTCPart1(T12012Client T1Client, T12012Client T1Spouse, TSingleGroup ProvNRTC, TSingleGroup ProvCredits, TProvincialAmounts AProvincialAmounts)
        {
            TaxConstantsBase tc = TaxConstants;
            BasicPersonalAmount(ProvNRTC, T1Client.T1Calc, AProvincialAmounts, tc);
            // Age amount (65 or older): the maximum less the clawback rate on net income above the
            // clawback minimum.
            if (Convert.ToBoolean(T1Client.T1Calc.B[1]) && T1Client.T1Calc[0] >= 65)
            {
                ProvCredits[1] = AProvincialAmounts.AgeAmountMaximum;
                ProvCredits[2] = T1Client.T1[120];
                ProvCredits[3] = MathUtil.CDollar(MathUtil.CFindPos(ProvCredits[2] - AProvincialAmounts.AgeClawbackMinimum) * AProvincialAmounts.AgeClawbackRate / 100);
                ProvNRTC[2] = MathUtil.CFindPos(ProvCredits[1] - ProvCredits[3]);
                // Senior supplementary amount (Saskatchewan's table alone holds one).
                ProvNRTC[15] = AProvincialAmounts.SeniorsAmount;
            }
            else
            {
                ProvCredits.ClearReals(new int[] { 1, 2, 3 });
                ProvNRTC[2] = 0;
                ProvNRTC[15] = 0;
            }
            // Spouse amount (married or common-law) and, otherwise, the eligible dependant Schedule 5
            // names: the province's base less that person's net income, up to the province's maximum.
            bool married = IsByteInArray(T1Client.T1.B[3], new byte[] { 1, 2 });
            ProvCredits[5] = T1Spouse != null ? T1Spouse.T1[120] : T1Client.T1Info[2];
            ProvNRTC[5] = married ? MathUtil.CFindMinMax(AProvincialAmounts.SpouseAmountBase - ProvCredits[5], 0, AProvincialAmounts.SpouseAmountMaximum) : 0;
            ProvNRTC[8] = !married && T1Client.Schedule5.B[2] == 1 ? MathUtil.CFindMinMax(AProvincialAmounts.EligibleDependantBase - T1Client.Schedule5[20], 0, AProvincialAmounts.EligibleDependantMaximum) : 0;
            // Dependent child amount (Saskatchewan's table alone holds one).
            ProvNRTC[14] = ChildrenUnder18(T1Client, T1Spouse) * AProvincialAmounts.DependantUnder18Amount;
            CPPandEI(ProvNRTC, T1Client.Schedule1);
            AmountForChildren(ProvNRTC, T1Client.Schedule1);
            ProvNRTC[52] = T1Client.Schedule1[137];
            CanadaEmploymentAmount(ProvNRTC, T1Client.Schedule1, (byte)AProvincialAmounts.Province);
            PublicTransitAmount(ProvNRTC, T1Client.Schedule1);
            // Pension income amount: federal line 314, up to the province's maximum.
            ProvNRTC[19] = MathUtil.CFindMin(T1Client.Schedule1[104], AProvincialAmounts.PensionIncomeAmount);
            ProvNRTC[23] = T1Client.Schedule1[108];
            // Adoption expenses (ON 5833): the amount CalcAdoptionExpenses leaves in the credits' 103
            // in the provinces that have the credit.
            ProvNRTC[28] = Array.IndexOf(new[] { T1Client.ABCredits, T1Client.BCCredits, T1Client.MBCredits, T1Client.ONCredits, T1Client.NFCredits }, ProvCredits) >= 0 ? ProvCredits[103] : 0;
        }

        // With a spouse, whether the person's net income is the lower (on a tie, whether the person is the
        // spouse): the one with the higher net income claims the family's credits.
        private static bool HasLowerNetIncome(T12012Client T1Client, T12012Client T1Spouse) =>
            T1Spouse != null && (T1Client.T1[120] < T1Spouse.T1[120] || (T1Client.T1[120] == T1Spouse.T1[120] && T1Client.ClientNumber != 0));

        // The dependants whose Manitoba disability amount the person claims (a claim above 0 in field 2).
        private static int MBDisabilityTransferClaims(T12012Client T1Client)
        {
            int count = 0;
            for (int i = 0; i < T1Client.MBCreditsDisabilityTransferTable.GroupCount; i++)
                if (T1Client.MBCreditsDisabilityTransferTable[i][2] > 0)
                    count++;
            return count;
        }

        // The children under 18 at the end of the year living with the person; a child both spouses
        // list is counted by the one with the higher net income (the client on a tie).
        private static int ChildrenUnder18(T12012Client T1Client, T12012Client T1Spouse)
        {
            bool lowerNet = HasLowerNetIncome(T1Client, T1Spouse);
            int children = 0;
            for (int i = 0; i < T1Client.T1DependantTable.GroupCount; i++)
            {
                TSingleGroup child = T1Client.T1DependantTable[i];
                bool shared = T1Spouse != null && i < T1Spouse.T1DependantTable.GroupCount && T1Spouse.T1DependantTable[i][1] == child[1];
                if (MathUtil.UnderAge(TaxConstants.EndOfTaxYear, child[1], 18) && child.B[0] == 1 && !(shared && lowerNet))
                    children++;
            }
            return children;
        }

        /// <summary>
        /// Part 2 of the provincial credits: infirm dependants and caregiver (from the person's and
        /// the spouse's tables), own disability, medical expenses, the credit rate and donations.
        /// CreditsToApply (the tax expressed as an amount at the lowest rate) is reduced by the
        /// amounts claimed so far, so the tuition claim after it takes only what is needed.
        /// </summary>
        public static void CalcProvincialNRTCPart2(T12012Client T1Client, T12012Client T1Spouse, TSingleGroup ProvNRTC, TSingleGroup ProvCredits, TSingleGroup ProvOther,
            TExpandingGroup ProvCreditsTable, TExpandingGroup ProvCreditsTable2, TExpandingGroup ProvCreditsAllowableAmount,
            TSingleGroup SpouseProvNRTC, TSingleGroup SpouseProvCredits, TExpandingGroup SpouseProvCreditsTable, TExpandingGroup SpouseProvCreditsTable2,
            bool AReduceClientTransfer, bool AReduceSpouseTransfer, ref decimal CreditsToApply, TProvincialAmounts AProvincialAmounts, decimal[] ProvTaxRates,
            bool AReverse, T1Province Province, bool ProvinceOfResidence)
        {
            TaxConstantsBase tc = TaxConstants;
            // Caregiver amount per dependant (table 2): for a dependant living with the person who
            // is a parent or grandparent 65 or older, or infirm and 18 or older, the base less the
            // dependant's net income, up to the maximum; not when the spouse already claims it.
            for (int i = 0; i < T1Client.T1DependantTable.GroupCount; i++)
            {
                TSingleGroup dependant = T1Client.T1DependantTable[i];
                decimal age = MathUtil.FindAge(tc.EndOfTaxYear, dependant[1], 0);
                bool parent = Array.IndexOf(new[] { TDependantType.dtFather, TDependantType.dtMother, TDependantType.dtGrandparent, TDependantType.dtGrandFather, TDependantType.dtGrandMother },
                    (TDependantType)dependant.B[1]) >= 0;
                TSingleGroup caregiver = dependant.FindLinkSingle(ProvCreditsTable2);
                if (!(Convert.ToBoolean(T1Client.T1Calc.B[1]) && dependant.B[0] == 1 && (parent && age >= 65 && dependant.B[4] == 0 || dependant.B[4] == 1 && age >= 18)))
                {
                    if (caregiver != null)
                        ProvCreditsTable2.DeleteGroup(caregiver.SlipNo);
                    continue;
                }
                if (caregiver == null)
                {
                    caregiver = ProvCreditsTable2[ProvCreditsTable2.AddGroup()];
                    dependant.AddLink(caregiver);
                }
                TSingleGroup spouseCaregiver = T1Spouse != null && SpouseProvCreditsTable2 != null && i < T1Spouse.T1DependantTable.GroupCount
                    ? T1Spouse.T1DependantTable[i].FindLinkSingle(SpouseProvCreditsTable2) : null;
                caregiver[1] = dependant[2];
                caregiver[2] = MathUtil.CFindMin(MathUtil.CFindPos(AProvincialAmounts.CaregiverAmountBase - caregiver[1]), AProvincialAmounts.CaregiverAmountMaximum);
                if (((int)caregiver.RF[3] & 1) == 0)
                    caregiver[3] = spouseCaregiver != null && spouseCaregiver[3] > 0 && (AReverse || ((int)spouseCaregiver.RF[3] & 1) != 0) ? 0 : caregiver[2];
            }
            ProvNRTC[20] = MathUtil.CDollar(ProvCreditsTable2.SumSlips(3));
            AmountForInfirmDependants(CreditsToApply, T1Client, T1Spouse, ProvNRTC, ProvCredits, T1Client.T1Calc, SpouseProvCredits, T1Client.T1DependantTable, ProvCreditsTable,
                SpouseProvCreditsTable, ProvCreditsTable2, SpouseProvCreditsTable2, AProvincialAmounts, tc, AReverse);
            // Own disability amount, with the supplement for a person under 18.
            CalcDisabilityAmount(ProvCredits, T1Client.T1OtherCredits[51], T1Client.T1Calc[0], AProvincialAmounts, T1Client.T1Info.B[0]);
            ProvNRTC[21] = T1Client.T1Info.B[0] == 1
                ? MathUtil.CDollar((AProvincialAmounts.DisabilityAmount + ProvCredits[36]) * T1Client.T1Calc[3] / tc.DaysInYear * T1Client.T1Calc[4] / tc.DaysInYear)
                : 0;
            CreditsToApply = MathUtil.CFindPos(CreditsToApply - ProvNRTC.NCSum(1, 2, 5, 8, 11, 14, 15, 16, 17, 18, 19, 20, 21, 23, 49, 50, 51, 52, 54, 62));
            // Medical expenses: the person's own less the threshold, plus the other dependants'.
            CalcProvincialNRTCPart2MED(T1Client, T1Spouse, ProvNRTC, ProvCreditsAllowableAmount, AProvincialAmounts);
            ProvNRTC[33] = MathUtil.CDollar(ProvCreditsAllowableAmount.SumSlips(3));
            ProvNRTC[34] = ProvNRTC.NCSum(32, 33);
            ProvNRTC[36] = ProvTaxRates[0];
            if (Province == T1Province.AB)
                T12011Client.ABDonationsAndGifts(ProvCredits, ProvNRTC, T1Client.T1Donations, T1Client.Schedule9, tc);
            else
                DonationsAndGifts(ProvNRTC, T1Client.Schedule9, ProvTaxRates, (byte)Province, tc);
        }

        /// <summary>
        /// Disability amounts transferred from dependants: each linked row's amount (the disability
        /// amount, with the supplement under 18) unless the spouse already claims that dependant.
        /// </summary>
        public static void CalcDependantDisabilityTransfer(T12012Client T1Client, T12012Client T1Spouse, TSingleGroup ProvNRTC, TExpandingGroup ProvDisabilityTransferTable,
            TExpandingGroup ProvTuitionEducationTable, TExpandingGroup SpouseProvDisabilityTransferTable, TProvincialAmounts AProvincialAmounts, ref decimal CreditsToApply,
            bool AReverse, T1Province Province)
        {
            for (int i = 0; i < ProvDisabilityTransferTable.GroupCount; i++)
            {
                TSingleGroup line = ProvDisabilityTransferTable[i];
                TSingleGroup dependant = line.FindLinkSingle(T1Client.T1DependantTable);
                decimal claimedBySpouse = 0;
                if (T1Spouse != null && dependant != null && SpouseProvDisabilityTransferTable != null)
                {
                    TSingleGroup spouseDependant = T1Spouse.T1DependantTable[dependant.SlipNo];
                    TSingleGroup spouseLine = spouseDependant == null ? null : spouseDependant.FindLinkSingle(SpouseProvDisabilityTransferTable);
                    if (spouseLine != null && (AReverse || ((int)spouseLine.RF[2] & 1) != 0))
                        claimedBySpouse = spouseLine[2];
                }
                bool under18 = dependant != null && MathUtil.FindAge(TaxConstants.EndOfTaxYear, dependant[1], 0) < 18;
                line[1] = AProvincialAmounts.DisabilityAmount + (under18 ? AProvincialAmounts.DisabilitySupplement : 0);
                if (((int)line.RF[2] & 1) == 0)
                    line[2] = claimedBySpouse == 0 ? line[1] : 0;
            }
            ProvNRTC[22] = MathUtil.CDollar(ProvDisabilityTransferTable.SumSlips(2));
            CreditsToApply = MathUtil.CFindPos(CreditsToApply - ProvNRTC[22]);
        }

        /// <summary>
        /// The province's forms that Schedule 11 line 5 and the Schedule 2A and 11 audits take: its 428 and the
        /// 428 line of its tax on taxable income, its Schedules 2A and 11, the top of its lowest bracket and its
        /// lowest rate. Alberta's single rate has no higher bracket; outside the provinces there are no forms.
        /// </summary>
        internal static (TSingleGroup Prov428, int TaxLine, TSingleGroup S2A, TSingleGroup S11, decimal LowBracket, decimal LowRate) ProvincialTuitionForms(T12012Client c, T1Province Province)
        {
            TaxConstantsBase tc = TaxConstants;
            return Province switch
            {
                T1Province.BC => (c.BC428, 35, c.BCS2A, c.BCS11, tc.BCTaxIncomeThreshold[1], tc.BCTaxRates[0]),
                T1Province.SK => (c.SK428, 40, c.SKS2A, c.SKS11, tc.SKTaxIncomeThreshold[1], tc.SKTaxRates[0]),
                T1Province.MB => (c.MB428, 61, c.MBS2A, c.MBS11, tc.MBTaxIncomeThreshold[1], tc.MBTaxRates[0]),
                T1Province.ON => (c.ON428, 35, c.ONS2A, c.ONS11, tc.ONTaxIncomeThreshold[1], tc.ONTaxRates[0]),
                T1Province.NB => (c.NB428, 35, c.NBS2A, c.NBS11, tc.NBTaxIncomeThreshold[1], tc.NBTaxRates[0]),
                T1Province.NS => (c.NS428, 35, c.NSS2A, c.NSS11, tc.NSTaxIncomeThreshold[1], tc.NSTaxRates[0]),
                T1Province.PE => (c.PE428, 45, c.PES2A, c.PES11, tc.PETaxIncomeThreshold[1], tc.PETaxRates[0]),
                T1Province.NL => (c.NF428, 69, c.NFS2A, c.NFS11, tc.NFTaxIncomeThreshold[1], tc.NFTaxRates[0]),
                T1Province.YT => (c.YT428, 34, c.YTS2A, c.YTS11, tc.YTTaxIncomeThreshold[1], tc.YTTaxRates[0]),
                T1Province.NT => (c.NT428, 72, c.NTS2A, c.NTS11, tc.NTTaxIncomeThreshold[1], tc.NTTaxRates[0]),
                T1Province.NU => (c.NU428, 68, c.NUS2A, c.NUS11, tc.NUTaxIncomeThreshold[1], tc.NUTaxRates[0]),
                T1Province.AB => (c.AB428, 32, c.ABS2A, c.ABS11, decimal.MaxValue, tc.ABTaxRates[0]),
                _ => (null, 0, null, null, decimal.MaxValue, 0M)
            };
        }

        /// <summary>
        /// Provincial Schedule 11: unused amounts from earlier years (10) plus this year's tuition
        /// and education amounts (the federal Schedule 11's tuition in 1, part-time months in 12 and
        /// full-time months in 3, at the province's rates); the claim this year is what the remaining
        /// credits need, the rest can be transferred (up to the maximum) or carried forward.
        /// </summary>
        public static void CalcProvincialTuitionEducation(T12012Client T1Client, TSingleGroup ProvNRTC, TSingleGroup ProvS11, ref decimal CreditsToApply, TProvincialAmounts AProvincialAmounts, T1Province Province)
        {
            foreach (int line in new[] { 1, 12, 3 })
                ProvS11[line] = T1Client.Schedule11[line];
            decimal current = ProvS11[1] + MathUtil.CDollar(ProvS11[12] * (AProvincialAmounts.EducationPartTimeRate + AProvincialAmounts.TextBookPartTimeRate)
                + ProvS11[3] * (AProvincialAmounts.EducationFullTimeRate + AProvincialAmounts.TextBookFullTimeRate));
            // Line 5: the taxable income, or above the lowest bracket the province's tax (the 428
            // line its credits are worked from) turned back into income at the lowest rate.
            var forms = ProvincialTuitionForms(T1Client, Province);
            ProvS11[5] = CalcProvincialTuitionEducation_CalcTaxableIncome(forms.Prov428, forms.TaxLine, forms.LowBracket, T1Client.T1[133], forms.LowRate);
            ProvS11[9] = ProvS11[10] + current;
            // Unused amounts of earlier years are claimed first, then this year's.
            ProvS11[17] = MathUtil.CFindMin(ProvS11[9], CreditsToApply);
            ProvS11[13] = MathUtil.CFindPos(ProvS11[9] - ProvS11[17]);
            // Line 18, what the spouse's Schedule 2 takes: as the federal Schedule 11 line 25, this year's amounts
            // left after the person's own claim of them, up to the maximum less that claim, when both spouses' returns
            // are worked in this province; an entry caps it.
            decimal claimed = MathUtil.CFindPos(ProvS11[17] - ProvS11[10]);
            decimal transferable = MathUtil.CFindMin(MathUtil.CFindPos(current - claimed), MathUtil.CFindPos(AProvincialAmounts.EducationMaximumTransfer - claimed));
            if (((int)ProvS11.RF[18] & 1) != 0)
                ProvS11[18] = MathUtil.CFindMin(ProvS11[18], transferable);
            else
                ProvS11[18] = T1Client.T1.B[6] == (int)Province && (T1Client.Spouse as T12012Client)?.T1.B[6] == (int)Province ? transferable : 0;
            ProvNRTC[24] = ProvS11[17];
            CreditsToApply = MathUtil.CFindPos(CreditsToApply - ProvS11[17]);
        }

        /// <summary>
        /// Provincial Schedule 2: the spouse's age, pension, disability and tuition amounts that the
        /// spouse does not need to bring their own tax to zero. Returns the amount transferred.
        /// </summary>
        public static decimal CalcProvincialSpouseTransferAmounts(T12012Client T1Client, TSingleGroup ProvNRTC, TSingleGroup ProvS2, TSingleGroup ProvS2A, TSingleGroup ProvCredits,
            TSingleGroup SpouseProvNRTC, TSingleGroup SpouseProvS11, TProvincialAmounts AProvincialAmounts, ref decimal CreditsToApply, T1Province Province)
        {
            if (SpouseProvNRTC == null)
            {
                ProvS2.ClearReals(new int[] { 0, 1, 2, 3, 4, 5, 7, 10, 18 });
                return 0;
            }
            ProvS2[2] = SpouseProvNRTC[2];
            ProvS2[3] = SpouseProvNRTC[19];
            ProvS2[10] = SpouseProvNRTC[21];
            ProvS2[18] = SpouseProvS11[18];
            ProvS2[0] = ProvS2.NCSum(2, 3, 10, 18);
            // What the spouse needs: their taxable income, less their own other credits (their own
            // tuition claim among them, as the federal Schedule 2 takes Schedule 11 line 8).
            ProvS2[4] = T1Client.Schedule2[13];
            ProvS2[7] = SpouseProvNRTC.NCSum(1, 5, 8, 11, 16, 17, 18, 20, 22, 23, 24, 25, 34, 62);
            ProvS2[1] = MathUtil.CFindPos(ProvS2[4] - ProvS2[7]);
            ProvS2[5] = MathUtil.CFindPos(ProvS2[0] - ProvS2[1]);
            // Schedule 2A: what can be transferred (25), and the amount designated (15) when one is.
            ProvS2A[25] = ProvS2[5];
            decimal transfer = ProvS2A[15] > 0 ? MathUtil.CFindMin(ProvS2A[15], ProvS2[5]) : ProvS2[5];
            CreditsToApply = MathUtil.CFindPos(CreditsToApply - transfer);
            return transfer;
        }

        /// <summary>
        /// Amount for young children (NS, PE, NU): per child under 6 for each person, claimed by the
        /// spouse with the lower net income when both could.
        /// </summary>
        public static void CalcAmountForYoungChildren(T12012Client T1Client, T12012Client T1Spouse, TSingleGroup ProvNRTC, TSingleGroup SpouseProvNRTC, int ClientChildren,
            int SpouseChildren, decimal AmountPerChild, bool ClientBankrupt, bool SpouseBankrupt)
        {
            decimal clientAmount = ClientBankrupt ? 0 : MathUtil.CDollar(ClientChildren * AmountPerChild * T1Client.T1Calc[4] / TaxConstants.DaysInYear);
            if (T1Spouse == null || SpouseProvNRTC == null)
            {
                ProvNRTC[49] = clientAmount;
                return;
            }
            decimal spouseAmount = SpouseBankrupt ? 0 : MathUtil.CDollar(SpouseChildren * AmountPerChild * T1Spouse.T1Calc[4] / TaxConstants.DaysInYear);
            bool clientClaims = T1Client.T1[120] < T1Spouse.T1[120] || (T1Client.T1[120] == T1Spouse.T1[120] && T1Client.ClientNumber == 0);
            ProvNRTC[49] = clientClaims || spouseAmount == 0 ? clientAmount : 0;
            SpouseProvNRTC[49] = ProvNRTC[49] == 0 || clientAmount == 0 ? spouseAmount : 0;
        }

        /// <summary>
        /// Multiple jurisdictions: the province's credits on its T2203 part (lines copied from the
        /// provincial credit form, credit at the low rate, donations at the two rates).
        /// </summary>
        public static void MultipleJurisdictionsTransferNRTC(T12012Client T1Client, TSingleGroup ProvNRTC, TSingleGroup T2203NRTC, TSingleGroup ProvCredits, decimal LowRate,
            decimal HighRate, T1Province Province, ref decimal NRTC, bool ProvinceOfResidence)
        {
            foreach (int line in new int[] { 1, 2, 5, 8, 11, 14, 15, 16, 17, 18, 19, 20, 21, 22, 23, 24, 25, 26, 27 })
                T2203NRTC[line] = ProvNRTC[line];
            T2203NRTC[30] = ProvNRTC[34];
            T2203NRTC[32] = ProvNRTC[35];
            T2203NRTC[33] = LowRate;
            T2203NRTC[40] = MathUtil.CDollar(T2203NRTC[32] * LowRate / 100);
            T2203NRTC[60] = ProvNRTC[40];
            T2203NRTC[61] = LowRate;
            T2203NRTC[62] = MathUtil.CDollar(T2203NRTC[60] * LowRate / 100);
            T2203NRTC[63] = ProvNRTC[43];
            T2203NRTC[64] = HighRate;
            T2203NRTC[65] = MathUtil.CDollar(T2203NRTC[63] * HighRate / 100);
            T2203NRTC[66] = T2203NRTC.NCSum(40, 62, 65);
            NRTC += T2203NRTC[66];
        }

        // The credit lines of the summary, in the layout of the comparative credit table (0 to 19),
        // with the provincial form's line and the federal Schedule 1 line for each.
        private static readonly int[] SummaryProvLines = { 1, 2, 5, 8, 11, 16, 17, 18, 62, 19, 20, 21, 22, 23, 24, 25, 26, 34, 46, 49 };
        private static readonly int[] SummaryFedLines = { 94, 95, 98, 99, 100, 101, 102, 103, 25, 104, 105, 106, 107, 108, 109, 110, 111, 116, 119, 0 };

        /// <summary>
        /// The non-refundable credits for summary printing: the federal amounts in FedSummary and the
        /// province's in row 1 of ProvSummary (row 3 holds the previous year's, when given), line by
        /// line; row totals go to field 20.
        /// </summary>
        public static void CalcNRTCSummary(TSingleGroup FedSummary, TSingleGroup aSchedule1, TSingleGroup aProvNRTC, TExpandingGroup ProvSummary, int Province, TSingleGroup aPreviousProvNRTC)
        {
            ProvSummary.CheckGroup(3);
            TSingleGroup current = ProvSummary[1], previous = ProvSummary[3];
            current.S[0] = GetProvinceString(Province);
            for (int i = 0; i < SummaryProvLines.Length; i++)
            {
                FedSummary[i] = SummaryFedLines[i] > 0 ? aSchedule1[SummaryFedLines[i]] : 0;
                current[i] = aProvNRTC[SummaryProvLines[i]];
                if (aPreviousProvNRTC != null)
                    previous[i] = aPreviousProvNRTC[SummaryProvLines[i]];
            }
            FedSummary[20] = FedSummary.Sum(0, 19);
            current[20] = current.Sum(0, 19);
            previous[20] = previous.Sum(0, 19);
        }

        /// <summary>
        /// Manitoba family tax benefit (Schedule MB428-A, line 6147), on the MB428 lines the
        /// multiple-jurisdiction form reads: the basic (74), age (75, 65 or older), spouse or eligible
        /// dependant (76) and spouse's age (77) amounts; the persons with a disability amount (80),
        /// the dependants whose disability amount is transferred (82) and the children under 18
        /// (84), each at its amount (81, 83, 85); their total (86) less the net income rate on net
        /// income (56, 87) is the benefit (88), a credit amount (MB428NRTC 60). With a spouse, only
        /// the one with the higher net income claims it (the client on a tie).
        /// </summary>
        public static void CalcMBFamilyTaxBenefit(T12012Client T1Client, T12012Client T1Spouse)
        {
            TaxConstantsBase tc = TaxConstants;
            TSingleGroup P = T1Client.MB428;
            bool married = IsByteInArray(T1Client.T1.B[3], new byte[] { 1, 2 });
            P[74] = tc.MBTRBasicCredit;
            P[75] = T1Client.T1Calc[0] >= 65 ? tc.MBTRAgeCredit : 0;
            P[76] = married || T1Client.MB428NRTC[8] > 0 ? tc.MBTRSpousalCredit : 0;
            P[77] = married && (T1Spouse != null ? T1Spouse.T1Calc[0] : T1Client.T1Calc[1]) >= 65 ? tc.MBTRAgeCredit : 0;
            P[80] = (T1Client.MB428NRTC[21] > 0 ? 1 : 0) + (T1Spouse != null && T1Spouse.MB428NRTC[21] > 0 ? 1 : 0);
            P[81] = MathUtil.CDollar(P[80] * tc.MBTRDisabilityCredit);
            P[82] = MBDisabilityTransferClaims(T1Client);
            P[83] = MathUtil.CDollar(P[82] * tc.MBTRDisabledDependantCredit);
            P[84] = ChildrenUnder18(T1Client, T1Spouse);
            P[85] = MathUtil.CDollar(P[84] * tc.MBTRDependantCredit);
            P[86] = P.NCSum(74, 75, 76, 77, 78, 79, 81, 83, 85);
            P[56] = T1Client.T1[120];
            P[87] = MathUtil.CDollar(P[56] * tc.MBNetIncomeTaxRate / 100);
            P[88] = HasLowerNetIncome(T1Client, T1Spouse)
                ? 0 : MathUtil.CFindPos(P[86] - P[87]);
            T1Client.MB428NRTC[60] = P[88];
        }
    }
}
