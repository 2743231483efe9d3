using System;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.Canada.T12011.Client;
using Intuit.Tax.Canada.T12012.File;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.ProfileSupport.Province;
using Intuit.Tax.ProfileSupport.Util;
using ProFileTL.File;

namespace Intuit.Tax.Canada.T12012.Client
{
    // The federal calculation steps that T1Calculate runs, in its order: basics, income, deductions,
    // net income (236), taxable income (260), Schedule 1 credits and federal tax (420), and the
    // jacket's total payable (435), credits (482) and refund (484) or balance owing (485).
    public partial class T12012Client
    {
        /// <summary>
        /// The e-file exclusion codes. Each code maps to the T1EFILE byte code - 1010; code 1017
        /// has its own byte (28) and is left out.
        /// </summary>
        public static readonly int[] EFILEExclusion =
        {
            1010, 1011, 1012, 1013, 1014, 1015, 1016, 1018, 1019, 1020, 1021, 1022, 1023, 1024, 1025,
            1026, 1027, 1028, 1029, 1030, 1031, 1032, 1033, 1034, 1035, 1036, 1037
        };

        #region Basics

        /// <summary>
        /// Copies the marital status, the province of residence and the names from the information page to the jacket,
        /// and shares the change of residence (jacket 44 and 449 with the information page's 54 and 19).
        /// </summary>
        public static void CalcAddress(T12012File T1File, T12012Client client, T12012Client spouse)
        {
            foreach (T12012Client person in new[] { client, spouse })
            {
                if (person == null)
                    continue;
                CalcAddress_FindProvince(person);
                if (person.T1Info.B[11] != 0)
                    person.T1.B[6] = person.T1Info.B[11];
                person.T1.B[3] = person.T1Info.B[10];
                person.T1.S[1] = person.T1Info.S[3];
                person.T1.S[2] = person.T1Info.S[4];
                person.T1.S[10] = person.T1Info.S[1];
                person.T1Calc.S[2] = StrUtil.StrNormalize(person.T1Info.S[3] + " " + person.T1Info.S[4]);
                CalcResidenceChange(person);
            }
        }

        /// <summary>
        /// A spouse's return lists the same dependants as the client's. Each dependant's family
        /// caregiver answer (B 20) is set on both copies.
        /// </summary>
        public static void ShareDependants(T12012Client client, T12012Client spouse, IFamilyFileList FamilyFileList)
        {
            TExpandingGroup source = client.T1DependantTable, dest = spouse?.T1DependantTable;
            if (dest != null)
                dest.GroupCount = source.GroupCount;
            for (int i = 0; i < source.GroupCount; i++)
            {
                if (dest != null)
                {
                    Array.Copy(source[i].R, dest[i].R, source[i].R.Length);
                    Array.Copy(source[i].S, dest[i].S, source[i].S.Length);
                    Array.Copy(source[i].B, dest[i].B, source[i].B.Length);
                }
                SetFamilyCaregiver(client, source[i], dest?[i]);
            }
        }

        /// <summary>
        /// Birth and death dates on the jacket, the ages at year end (client in T1Calc 0, spouse
        /// in T1Calc 1) and the days of the year the return covers (T1Calc 3: days resident,
        /// between the dates of entry and departure or death; T1Calc 4: the whole year).
        /// </summary>
        public static void CalcBasics(T12012Client T1Client)
        {
            T1Client.T1[5] = T1Client.T1Info[3];
            T1Client.T1[6] = T1Client.T1Info[4];
            T1Client.T1Calc[0] = MathUtil.FindAge(TaxConstants.EndOfTaxYear, T1Client.T1Info[3], 21);
            T1Client.T1Calc[1] = T1Client.T1Info[1] == 0 ? 0 : MathUtil.FindAge(TaxConstants.EndOfTaxYear, T1Client.T1Info[1], 21);

            decimal first = TaxConstants.StartOfTaxYear, last = TaxConstants.EndOfTaxYear;
            if (T1Client.T1Info[5] > first && T1Client.T1Info[5] <= last)
                first = T1Client.T1Info[5];
            foreach (decimal end in new[] { T1Client.T1Info[6], T1Client.T1Info[4] })
            {
                if (end >= first && end < last)
                    last = end;
            }
            T1Client.T1Calc[3] = last - first + 1;
            T1Client.T1Calc[4] = TaxConstants.DaysInYear;
        }

        #endregion

        #region Income

        /// <summary>
        /// Other employment income (104), other pensions (115), RRSP income (129), other income
        /// (130) and social assistance (145) from the slips and the other-income worksheet's three
        /// tables. Line 115: T4A pensions, annuities and variable pension benefits (0, 4, 42), RRIF
        /// income (T4RIF 1), the slips' pension income (T1OtherIncome 29). Line 130: the T4A lump
        /// sums and the other T4A income (1, 5, 6, 30, 35; T778 and T929 add 30 and 35 to the
        /// employment lines as other earned income), the businesses' other income (60, 61).
        /// Line 145: the T5007 slips' social assistance (T5007Summary 1).
        /// </summary>
        public static void CalcOtherIncome(T12012Client T1Client)
        {
            T1Client.T1[22] = MathUtil.CDollar(T1Client.T1OtherIncOtherEmploymentIncome.SumSlips(0));
            T1Client.T1[26] = MathUtil.CDollar(T1Client.T4ASummary.NCSum(0, 4, 42) + T1Client.T4RIFSummary[1] + T1Client.T1OtherIncome[29] + T1Client.T1OtherIncOtherPensions.SumSlips(0));
            T1Client.T1[35] = MathUtil.CDollar(T1Client.T4RSPSummary.Sum(0, 5));
            T1Client.T1[36] = MathUtil.CDollar(T1Client.T4ASummary.NCSum(1, 5, 6, 30, 35) + T1Client.T1OtherIncome[60] + T1Client.T1OtherIncome[61] + T1Client.T1OtherIncOtherIncome.SumSlips(0));
            // The T3 slips' other income, and the foreign slips' income that the foreign tax
            // credit takes as non-investment (5 less 10, 8, 9 and half of 13) at each slip's rate.
            T1Client.T1[36] += SumT3OtherIncome(T1Client) + MathUtil.CFindPos(SumForeignBox(T1Client, 5) - SumForeignBox(T1Client, 10))
                + SumForeignBox(T1Client, 8) + SumForeignBox(T1Client, 9) + MathUtil.CDollar(SumForeignBox(T1Client, 13) * 0.5M);
            T1Client.T1[48] = MathUtil.CDollar(T1Client.T5007Summary[1]);
        }

        /// <summary>
        /// Summarizes the T3 slips (SumT3Box: the client's and the spouse's), each box taken at the
        /// client's share (field 19, on the spouse's slips field 0) and the rate in field 21; those
        /// columns are not summed. Their other income reaches line 130 in CalcOtherIncome
        /// (SumT3OtherIncome).
        /// </summary>
        public static void CalcSlipIncome_T3Slips(T12012Client T1Client, T12012Client T1Spouse, string aPtcOfName)
        {
            for (int field = 0; field < T1Client.T3Summary.R.Length; field++)
                T1Client.T3Summary[field] = field == 0 || field == 19 || field == 21 ? 0 : SumT3Box(T1Client, field);
        }

        /// <summary>
        /// Summarizes the T5 slips, each box taken at the client's share (field 0) and exchange
        /// rate (field 2); the share and rate columns are not summed. Each slip's boxes (fields 3
        /// to 14 are boxes 10, 11, 13 to 19, 24, 25 and 26) are linked at the same share and rate
        /// into the owner's Schedule 4 (the spouse's share, field 1, into the spouse's): the
        /// taxable dividends other than eligible (field 4) and eligible (field 13), the interest,
        /// other income, royalties and annuities (fields 5, 6, 9, 11) as investment income and the
        /// foreign income (field 7). On a slip marked B 0 the annuities (field 11) are pension
        /// income instead (line 115 through T1OtherIncome 29).
        /// </summary>
        public static void CalcSlipIncome_T5Slips(T12012Client T1Client, T12012Client T1Spouse, ref TCounter AClientCount, ref TCounter ASpouseCount, string aPtcOfName)
        {
            for (int field = 0; field < T1Client.T5Summary.R.Length; field++)
                T1Client.T5Summary[field] = field <= 2 ? 0 : SumT5Box(T1Client, field);
            for (int i = 0; i < T1Client.T5Table.GroupCount; i++)
            {
                TSingleGroup slip = T1Client.T5Table[i];
                double rate = CalcSlipIncome_GetExchange(slip[2]);
                decimal annuities = slip.B[0] == 1 ? slip[11] : 0;
                AClientCount.PensionIncome += MathUtil.CDollar(annuities * (decimal)rate * (slip[0] / 100));
                CalcSlipIncome_LinkSchedule4(T1Client, T1Spouse, slip, slip[0], true, rate, aPtcOfName, slip[4], slip[13], slip.NCSum(5, 6, 9, 11) - annuities, slip[7]);
                if (T1Spouse != null)
                {
                    ASpouseCount.PensionIncome += MathUtil.CDollar(annuities * (decimal)rate * (slip[1] / 100));
                    CalcSlipIncome_LinkSchedule4(T1Spouse, T1Client, slip, slip[1], false, rate, aPtcOfName, slip[4], slip[13], slip.NCSum(5, 6, 9, 11) - annuities, slip[7]);
                }
            }
        }

        /// <summary>
        /// Links a slip's amounts into the owner's Schedule 4 tables (dividends other than
        /// eligible, eligible dividends, investment income, foreign investment income), as
        /// CalcSlipIncome_ForeignSlips does: each at the owner's percentage and the rate, described
        /// by CalcSlipIncome_PercentOf; an amount of 0 removes its row's links.
        /// </summary>
        private static void CalcSlipIncome_LinkSchedule4(T12012Client Owner, T12012Client Other, TSingleGroup Slip, decimal Percent, bool OwnSlip, double Rate, string SPercentOf, params decimal[] Amounts)
        {
            TExpandingGroup[] tables =
            {
                Owner.Schedule4TaxableDividendsOtherThanEligibleTable, Owner.Schedule4TaxableDividendsTable,
                Owner.Schedule4InvestmentIncomeTable, Owner.Schedule4ForeignInvestmentIncomeTable
            };
            for (int t = 0; t < tables.Length; t++)
            {
                decimal value = MathUtil.CDollar(Amounts[t] * (decimal)Rate * (Percent / 100));
                TSingleGroup sched4 = Slip.FindLinkSingle(tables[t]);
                if (value != 0)
                {
                    if (sched4 == null)
                        sched4 = LinkToNonEditDualTable(Slip, tables[t], ProFileTL.Field.FieldFlags.fdInputReadOnly);
                    sched4.S[0] = Slip.S[0] + CalcSlipIncome_PercentOf(Other, Amounts[t], Rate, "", Percent, OwnSlip, SPercentOf);
                    sched4[0] = value;
                }
                else if (sched4 != null)
                    sched4.RemoveAllLinks();
            }
        }

        /// <summary>
        /// Summarizes the T5008 slips, each box taken at the client's share (field 8) and exchange
        /// rate (field 2); the share and rate columns (1, 2, 8) are not summed.
        /// </summary>
        public static void CalcSlipIncome_T5008Slips(T12012Client T1Client, T12012Client T1Spouse, ref TCounter AClientCount, ref TCounter ASpouseCount, string aPtcOfName)
        {
            for (int field = 0; field < T1Client.T5008Summary.R.Length; field++)
                T1Client.T5008Summary[field] = field == 1 || field == 2 || field == 8 ? 0 : SumT5008Box(T1Client, field);
        }

        /// <summary>
        /// Summarizes the T5013 slips, each amount taken at the client's share (field 72); the two
        /// share columns (71, 72) are not summed. Each slip's foreign investment income (field 1,
        /// as the foreign tax credit step reads it) is linked into the client's Schedule 4 at the
        /// client's share (the spouse's share, field 71, into the spouse's).
        /// </summary>
        public static void CalcSlipIncome_T5013Slips(T12012Client T1Client, T12012Client T1Spouse, string aPtcOfName)
        {
            for (int field = 0; field < T1Client.T5013Summary.R.Length; field++)
                T1Client.T5013Summary[field] = field == 71 || field == 72 ? 0 : SumT5013Table(T1Client, field);
            for (int i = 0; i < T1Client.T5013Table.GroupCount; i++)
            {
                TSingleGroup slip = T1Client.T5013Table[i];
                CalcSlipIncome_LinkSchedule4(T1Client, T1Spouse, slip, slip[72], true, 1, aPtcOfName, 0, 0, 0, slip[1]);
                if (T1Spouse != null)
                    CalcSlipIncome_LinkSchedule4(T1Spouse, T1Client, slip, slip[71], false, 1, aPtcOfName, 0, 0, 0, slip[1]);
            }
        }

        /// <summary>
        /// Links each capital gains row to its Schedule 3 table as the TP1 twin
        /// (ShareTP1CapitalGainsTables_ShareGains) reads it: proceeds (20), cost (23), outlays
        /// (26) and units (2), each at the client's share (1); the spouse's share (0) goes to the
        /// spouse's table. A share with no amounts removes its link.
        /// </summary>
        public static void CalcSlipIncome_CapGainsSlips(T12012Client T1Client, T12012Client T1Spouse, ref TCounter AClientCount, ref TCounter ASpouseCount)
        {
            for (int i = 0; i < T1Client.CapGainsTable.GroupCount; i++)
            {
                TSingleGroup slip = T1Client.CapGainsTable[i];
                foreach (T12012Client owner in new[] { T1Client, T1Spouse })
                {
                    if (owner == null)
                        continue;
                    decimal share = (owner == T1Client ? slip[1] : slip[0]) / 100;
                    decimal proceeds = MathUtil.CDollar(slip[20] * share), cost = MathUtil.CDollar(slip[23] * share), outlay = MathUtil.CDollar(slip[26] * share);
                    if (proceeds != 0 || cost != 0 || outlay != 0)
                        CalcSlipIncome_CapGainsSlips_AssignIt(owner, slip, proceeds, cost, outlay, MathUtil.CDollar(slip[2] * share), ref (owner == T1Client ? ref AClientCount : ref ASpouseCount));
                    else
                        CalcSlipIncome_CapGainsSlips_UnAssignIt(owner, slip);
                }
            }
        }

        /// <summary>
        /// Schedule 3: the gain of each row of the tables CapGainLengths keeps (the column after
        /// the proceeds, cost and outlays) and each section's proceeds and gains: qualified small
        /// business shares (lines 106 and 107 in 1 and 2), qualified farm property (109 and 110 in
        /// 10 and 11) and its mortgage foreclosures (123 and 124 in 20 and 21), shares with the
        /// T5008 slips' proceeds and cost (CalculateS3_Columns2And3; 131 and 132 in 30 and 31),
        /// real estate (136 and 138 in 40 and 41), bonds (151 and 153 in 50 and 51), other
        /// mortgage foreclosures (154 and 155 in 60 and 61), personal-use property (its gains on
        /// line 158 in 70) and listed personal property (its net gain on line 159 in 81); the
        /// total gains (107), with the T1170 gains, and the taxable half (108).
        /// </summary>
        public static void CalcCapitalGains(T12012Client T1Client)
        {
            TSingleGroup s3 = T1Client.Schedule3;
            decimal column2 = 0, column3 = 0, t1170 = 0;
            CalculateS3_Columns2And3(T1Client, ref column2, ref column3);
            s3.ClearReals(new[] { 1, 2, 10, 11, 20, 21, 40, 41, 50, 51, 60, 61, 70, 81 });
            s3[30] = column2;
            s3[31] = column2 - column3;
            foreach (var (table, proceeds, line) in new[]
            {
                (T1Client.S3QSBCSTable, 3, 1), (T1Client.S3QFPTable1, 2, 10), (T1Client.S3QFPTable2, 2, 20),
                (T1Client.S3SharesTable, 3, 30), (T1Client.S3RealEstateTable, 2, 40), (T1Client.S3BondsTable, 4, 50),
                (T1Client.S3MortgageTable, 2, 60), (T1Client.S3PersonalPropertyTable, 2, 70), (T1Client.S3LPPTable, 2, 80),
                (T1Client.T1170SharesTable, 2, 0), (T1Client.T1170BondsTable, 3, 0)
            })
            {
                for (int i = 0; i < table.GroupCount; i++)
                {
                    TSingleGroup row = table[i];
                    row[proceeds + 3] = row[proceeds] - row[proceeds + 1] - row[proceeds + 2];
                    if (line == 0)
                        t1170 += row[proceeds + 3];
                    else if (line == 70)
                        s3[70] += MathUtil.CFindPos(row[5]);
                    else
                    {
                        if (line != 80)
                            s3[line] += row[proceeds];
                        s3[line + 1] += row[proceeds + 3];
                    }
                }
            }
            s3[81] = MathUtil.CFindPos(s3[81]);
            s3[107] = s3.NCSum(2, 11, 21, 31, 41, 51, 61, 70, 81) + t1170;
            s3[108] = MathUtil.CDollar(s3[107] * 0.5M);
        }

        /// <summary>
        /// The business-use part of an employment automobile's expenses (57): expenses (49) in
        /// the ratio of business kilometres (0) to total kilometres (1).
        /// </summary>
        public static void CalcAutomobile(T12012Client T1Client, int Index)
        {
            TSingleGroup auto = T1Client.T777Auto[Index];
            auto[57] = MathUtil.CDollar(MathUtil.CMulDiv(auto[49], auto[0], auto[1]));
        }

        /// <summary>
        /// Links a business automobile to the businesses in its allocation table and shares its
        /// kilometres and CCA among them.
        /// </summary>
        public static void CalcBusinessAuto(T12012Client T1Client, int Index)
        {
            TExpandingGroup allocation = T1Client.AutoAllocationBusiness[Index];
            TSingleGroup auto = T1Client.AutoBusiness[Index];
            CalcBusinessAuto_CreateAutoAllocationTable(T1Client, allocation, auto);
            if (T1Client.AutoBusinessCCA[Index].GroupCount > 0)
                CalcBusinessAuto_FinishAutoAllocationTable(allocation, auto, T1Client.AutoBusinessCCA[Index][0]);
        }

        /// <summary>
        /// The owner's share (owner row 0: percentage in 0, amount in 1) of a T2125 business's net
        /// income (49), or of the partnership slip, becomes the owner's net income (15). As in the
        /// TP-80 twin, the GST/HST rebate (10) is added and the business-use-of-home expenses
        /// (27 to 32 and the other home expenses, at the business area 25 of the total area 26)
        /// with last year's carry-forward (37) are claimed up to that net income; the rest
        /// carries forward (40).
        /// </summary>
        public static void CalcBusiness_CalcT2125_PersonalT2125(T12012Client T1Client, TSingleGroup Form, TSingleGroup ClientForm, TExpandingGroup Owners, bool SumHomes, TSingleGroup T5013Slip, int ThisT5013Link, int OtherT5013Link, int ACopyNo)
        {
            CalcBusiness_PersonalShare(Form, ClientForm, Owners, Form[49], T5013Slip, ThisT5013Link, OtherT5013Link);
            ClientForm[15] += ClientForm[10];
            decimal home = MathUtil.CDollar((ClientForm.Sum(27, 32) + T1Client.T2125OtherHomeExpenses[ACopyNo].SumSlips(0)) * MathUtil.CSafeDivide(ClientForm[25], ClientForm[26])) + ClientForm[37];
            decimal claim = MathUtil.CFindMin(home, MathUtil.CFindPos(ClientForm[15]));
            ClientForm[40] = home - claim;
            ClientForm[15] -= claim;
        }

        /// <summary>
        /// The owner's share of a T2121 fishing business's net income (43).
        /// </summary>
        public static void CalcBusiness_CalcT2121_PersonalT2121(T12012Client T1Client, TSingleGroup Form, TSingleGroup ClientForm, TExpandingGroup Owners, bool PersReassess, TSingleGroup T5013Slip, int ThisT5013Link, int OtherT5013Link, int ACopyNo)
        {
            CalcBusiness_PersonalShare(Form, ClientForm, Owners, Form[43], T5013Slip, ThisT5013Link, OtherT5013Link);
        }

        /// <summary>
        /// The owner's share of a T2042 farming business's net income (79).
        /// </summary>
        public static void CalcBusiness_CalcT2042_PersonalT2042(T12012Client T1Client, TSingleGroup Form, TSingleGroup ClientForm, TExpandingGroup Owners, bool PersonalPortion, TSingleGroup T5013Slip, int ThisT5013Link, int OtherT5013Link, int ACopyNo)
        {
            CalcBusiness_PersonalShare(Form, ClientForm, Owners, Form[79], T5013Slip, ThisT5013Link, OtherT5013Link);
        }

        /// <summary>
        /// The owner's share of a T1164 farming business's net income (99), less the owner's
        /// other deductions.
        /// </summary>
        public static void CalcBusiness_CalcT1164_PersonalT1164(T12012Client T1Client, TSingleGroup Form, TSingleGroup ClientForm, TExpandingGroup Owners, TExpandingGroup OtherDeductions, TExpandingGroup OtherHomeExpenses, int ACopyNo)
        {
            CalcBusiness_PersonalShare(Form, ClientForm, Owners, Form[99], null, 0, 0);
            ClientForm[15] -= OtherDeductions.SumSlips(0);
        }

        private static void CalcBusiness_PersonalShare(TSingleGroup Form, TSingleGroup ClientForm, TExpandingGroup Owners, decimal NetIncome, TSingleGroup T5013Slip, int ThisT5013Link, int OtherT5013Link)
        {
            TSingleGroup owner = (TSingleGroup)Owners[0];
            if (Form.B[3] != 0 && T5013Slip != null)
            {
                decimal total = 0, share = 0;
                GetT5013Values(T5013Slip[0], T5013Slip.R[ThisT5013Link], T5013Slip.R[OtherT5013Link], ref share, ref total);
                owner[1] = share;
            }
            else
                owner[1] = MathUtil.CDollar(NetIncome * owner[0] / 100M);
            ClientForm[15] = owner[1];
        }

        #endregion

        #region Deductions

        /// <summary>
        /// RRSP, Schedule 7: the contributions (table fields 0 and 1, last year's unused ones
        /// among the rows; line 245) less the Home Buyers' Plan and Lifelong Learning Plan
        /// repayments (T1RRSPDeduction 56 and 79; lines 246 and 262) are deducted up to the
        /// deduction limit (T1RRSPDeduction 45) as the contributions deducted (T1RRSPDeduction 5,
        /// Schedule 7 6); the rest stays unused (T1RRSPDeduction 6, Schedule 7 9). Line 208 is the
        /// contributions deducted and the transfers (T1RRSPDeduction 44, line 240).
        /// </summary>
        public static void CalcRRSP(T12012Client T1Client)
        {
            TSingleGroup rrsp = T1Client.T1RRSPDeduction;
            TSingleGroup s7 = T1Client.Schedule7;
            rrsp[2] = T1Client.T1RRSPContributionTable.SumSlips(0) + T1Client.T1RRSPContributionTable.SumSlips(1);
            s7[11] = rrsp[2];
            s7[12] = rrsp[56];
            s7[13] = rrsp[79];
            rrsp[3] = MathUtil.CFindPos(rrsp[2] - s7[12] - s7[13]);
            rrsp[5] = MathUtil.CFindMin(rrsp[3], MathUtil.CFindPos(rrsp[45]));
            s7[6] = rrsp[5];
            s7[7] = rrsp[44];
            T1Client.T1[104] = s7[6] + s7[7];
            rrsp[6] = MathUtil.CFindPos(rrsp[3] - rrsp[5]);
            s7[9] = rrsp[6];
        }

        /// <summary>
        /// Next year's RRSP deduction limit (T1RRSPLimit 48): the room the contributions deducted
        /// leave (T1RRSPDeduction 45 less 5) plus 18 percent of this year's earned income, up to
        /// the yearly maximum, less the pension adjustment.
        /// </summary>
        public static void CalcRRSPLimit(T12012Client T1Client, T12012Client T1Spouse)
        {
            TSingleGroup limit = T1Client.T1RRSPLimit;
            limit[1] = MathUtil.CFindPos(T1Client.T1RRSPDeduction[45] - T1Client.T1RRSPDeduction[5]);
            limit[2] = T1Client.T1.NCSum(20, 22, 30, 31, 38, 40, 42, 44, 46) + T1Client.T1[34] - T1Client.T1[112] - T1Client.T1[115];
            limit[3] = MathUtil.CFindMin(MathUtil.CDollar(MathUtil.CFindPos(limit[2]) * 0.18M), TaxConstants.RRSPDeductionLimitNextYear);
            limit[4] = T1Client.T1[102];
            limit[48] = MathUtil.CFindPos(limit[1] + limit[3] - limit[4]);
        }

        /// <summary>
        /// Union dues (212) from the T4 slips and the dues paid outside them, the disability
        /// supports expenses less their reimbursements (T929 line 3, which line 215 reads), and
        /// the business investment loss (228, 217, T1ABIL).
        /// </summary>
        public static void CalcDeductions(T12012Client T1Client, T12012Client T1Spouse)
        {
            // Union dues: T4 box 44 and the union dues table.
            T1Client.T1[106] = MathUtil.CDollar(T1Client.T4Summary[10] + T1Client.T1OtherDedUnionDuesTable.SumSlips(0));
            T1Client.T929[3] = MathUtil.CFindPos(T1Client.T929[1] - T1Client.T929[2]);
            // The T657 charts first: the business investment loss reads their inclusion rate and totals.
            CalcT657Chart1(T1Client);
            CalcT657Chart2(T1Client);
            CalcT1ABIL(T1Client);
        }

        /// <summary>
        /// Work-space-in-the-home expenses carried from last year (80) are deductible only against
        /// employment income; what is left carries forward (85). The T777 total (50) is the sum
        /// of the expense lines the e-file record sends; it is an employment expense of line 229
        /// (T1OtherDed 2, in the total that PreTotalIncome puts on the line).
        /// </summary>
        public static void CalcT777FromTotalIncome(T12012Client T1Client)
        {
            T1Client.T777[85] = MathUtil.CFindPos(T1Client.T777[80] - MathUtil.CFindPos(T1Client.T1.NCSum(20, 22)));
            T1Client.T777[50] = T1Client.T777.NCSum(104, 105, 106, 30, 110, 112, 116, 32, 170, 117, 118, 31, 119, 49);
            T1Client.T1OtherDed[2] = T1Client.T777[50];
        }

        /// <summary>
        /// Moving expenses (219): each T1M copy's expenses (the amounts TP-348 takes from it) and
        /// the unused expenses carried from last year (35) are deducted in turn up to the
        /// employment and self-employment income; what is left of each carries forward (40).
        /// Northern residents (T2222): the residency amount (57), zone A days (30, 32) at the zone A
        /// rate (34) and zone B days (50, 52) at the zone B rate (54), each less the board and
        /// lodging benefits (35, 55); and the travel deduction (81), each trip's least of the
        /// benefits, expenses and airfare (2 to 4), half of it for a zone B trip (B 1).
        /// </summary>
        public static void CalcMoreDeductions(T12012Client T1Client, T12012Client T1Spouse)
        {
            decimal income = MathUtil.CFindPos(T1Client.T1.NCSum(20, 22, 38, 40, 42, 44, 46));
            decimal deducted = 0;
            for (int i = 0; i < T1Client.T1M.CopyCount; i++)
            {
                TSingleGroup move = T1Client.T1M[i];
                decimal expenses = move.NCSum(0, 1, 3, 20, 22, 24, 27, 28, 29, 30, 31, 32, 33, 41, 42, 35);
                decimal claim = MathUtil.CFindMin(expenses, income - deducted);
                move[40] = expenses - claim;
                deducted += claim;
            }
            T1Client.T1[111] = deducted;

            TSingleGroup t2222 = T1Client.T2222;
            t2222[34] = MathUtil.CDollar((MathUtil.CFindMin(366M, t2222[30]) + MathUtil.CFindMin(366M, t2222[32])) * TaxConstants.T2222ZoneA);
            t2222[54] = MathUtil.CDollar((MathUtil.CFindMin(366M, t2222[50]) + MathUtil.CFindMin(366M, t2222[52])) * TaxConstants.T2222ZoneB);
            t2222[57] = MathUtil.CFindPos(t2222[34] - t2222[35]) + MathUtil.CFindPos(t2222[54] - t2222[55]);
            decimal travel = 0;
            foreach (TExpandingGroup trips in new[] { T1Client.T2222TravelTable, T1Client.T2222MedicalTravelTable })
                for (int i = 0; i < trips.GroupCount; i++)
                {
                    TSingleGroup trip = trips[i];
                    decimal least = MathUtil.CFindMinList(new[] { trip[2], trip[3], trip[4] });
                    travel += trip.B[1] == 0 ? least : MathUtil.CDollar(least * 0.5M);
                }
            t2222[81] = travel;
        }

        /// <summary>
        /// Pension splitting: the pensioner (B 0 = 1) may split up to half (6) of the eligible pension
        /// income (T1OtherCredits 26) as elected (7, entered or set by the optimizer);
        /// the split amount and its share of the tax deducted (17) go to the transferee (B 0 = 2). The
        /// pension amount's base is what the pensioner keeps (10) and the transferee's own plus the split (13).
        /// (1 and 2 are the months that the e-file record reports.)
        /// </summary>
        public static void CalcT1032(T12012Client T1Client, T12012Client T1Spouse)
        {
            foreach (T12012Client person in new[] { T1Client, T1Spouse })
            {
                if (person == null)
                    continue;
                TSingleGroup t1032 = person.T1032;
                if (T1Spouse == null || t1032.B[0] != 1)
                    continue;
                decimal eligible = person.T1OtherCredits[26];
                t1032[6] = MathUtil.CDollar(eligible * 0.5M);
                t1032[7] = MathUtil.CFindMin(t1032[7], t1032[6]);
                t1032[10] = eligible - t1032[7];
                t1032[17] = MathUtil.CDollar(MathUtil.CSafeDivide(t1032[7], eligible) * person.T1OtherCredits[61]);
                T12012Client transferee = person == T1Client ? T1Spouse : T1Client;
                TSingleGroup other = transferee.T1032;
                other.B[0] = 2;
                other[7] = t1032[7];
                other[13] = transferee.T1OtherCredits[26] + t1032[7];
                other[17] = t1032[17];
            }
            if (T1Spouse == null)
                T1Client.T1032.ClearReals(new[] { 6, 7, 17 });
        }

        /// <summary>
        /// The UCCB (total in 0) is reported by the spouse with the lower net income before
        /// child care, the first named on a tie; T1 line 117 takes this person's part (1). The
        /// net income is taken as DeductionsBeforeChildCare takes it (T1Calc 2), from the total
        /// income of the loop's last pass less the UCCB that pass gave: on the first pass of a
        /// new return the totals are still 0, and the loop runs again once line 100 is known.
        /// </summary>
        public static void CalcUCCB(T12012Client T1Client, T12012Client T1Spouse)
        {
            if (T1Spouse == null)
            {
                T1Client.UCCB[1] = T1Client.UCCB[0];
                T1Client.UCCB[2] = 0;
            }
            else
            {
                Func<T12012Client, decimal> net = person => person.T1[100] - person.T1[19] - person.T1.NCSum(103, 104, 105, 106, 108, 110, 111, 112, 113, 114, 115, 136, 116, 121, 135, 137) - person.T1.PeekR(134);
                bool first = net(T1Client) <= net(T1Spouse);
                T1Spouse.UCCB[0] = T1Client.UCCB[0];
                StructUtil.Assign2Values(T1Client.UCCB, 1, T1Spouse.UCCB, 2, first ? T1Client.UCCB[0] : 0);
                StructUtil.Assign2Values(T1Spouse.UCCB, 1, T1Client.UCCB, 2, first ? 0 : T1Client.UCCB[0]);
                T1Spouse.T1[19] = T1Spouse.UCCB[1];
            }
            T1Client.T1[19] = T1Client.UCCB[1];
        }

        /// <summary>
        /// A spouse who files separately: Schedule 2 takes the spouse's net income as entered
        /// (T1Info 2), with no deductions of the spouse's own on this return.
        /// </summary>
        public static void UncoupledSpouseNetBeforeCC(T12012Client T1Client)
        {
            T1Client.Schedule2[8] = T1Client.T1Info[2];
            T1Client.Schedule2[12] = T1Client.Schedule2[8];
        }

        /// <summary>
        /// A spouse who files separately: the spouse's net income (13, 15) and birth date (30).
        /// </summary>
        public static void UnCoupledSpouseNetAfterCC(T12012Client T1Client)
        {
            StructUtil.Assign2Values(T1Client.Schedule2, 13, T1Client.Schedule2, 15, MathUtil.CFindPos(T1Client.Schedule2[8]));
            T1Client.Schedule2[30] = T1Client.T1Info[1];
        }

        /// <summary>
        /// Public transit amount (364): this person's own passes (T1OtherCredits 86) and their
        /// share (87, percent) of the passes the spouses share (84, 85); without a spouse, all
        /// of the shared passes. None under the 90 percent rule.
        /// </summary>
        public static void ShareTransitPasses_CalcTransit(T12012Client T1Client, T12012Client T1Spouse)
        {
            decimal share = T1Spouse == null ? 100M : T1Client.T1OtherCredits[87];
            T1Client.Schedule1[132] = IsSubjectTo90PercentRule(T1Client) ? 0 : T1Client.T1OtherCredits[86] + MathUtil.CDollar(T1Client.T1OtherCredits.NCSum(84, 85) * share / 100M);
        }

        #endregion

        #region Jacket

        /// <summary>
        /// Quebec residents' EI and PPIP premiums: insurable earnings (1), premiums deducted (9),
        /// premiums payable (10) and the overpayment (12), which CalcCPPandEIPart2 reads. The PPIP
        /// earnings (2) are CalcT4's.
        /// </summary>
        public static void CalcSchedule10(T12012Client T1Client, T12012Client T1Spouse)
        {
            TSingleGroup s10 = T1Client.Schedule10;
            if (T1Client.T1Info.B[11] == 6 && T1Client.T4Summary[7] > 0)
            {
                s10.B[0] = 1;
                s10[1] = MathUtil.CFindMin(T1Client.T4Summary[7], TaxConstants.QCEIMaximumEarnings);
                s10[9] = T1Client.T4Summary[4];
                s10[10] = MathUtil.CFindMin(MathUtil.CDollar(s10[1] * TaxConstants.QCEIPremiumRate), TaxConstants.QCEIMaximumPremiums);
                decimal over = MathUtil.CFindPos(s10[9] - s10[10]);
                s10[12] = over > 1 ? over : 0;
            }
            else
            {
                s10.B[0] = 0;
                s10.ClearReals(new[] { 1, 9, 10, 12 });
            }
        }

        /// <summary>
        /// Total deductions (233), net income before adjustments (234), the social benefits
        /// repayment (235, also 422) and net income (236).
        /// </summary>
        public static void CalcT1JacketUpToLine236(T12012Client T1Client, T12012Client T1Spouse)
        {
            T1Client.T1[117] = T1Client.T1.NCSum(103, 104, 105, 106, 107, 108, 110, 111, 112, 113, 114, 115, 116, 121, 134, 135, 136, 137);
            T1Client.T1[118] = MathUtil.CFindPos(T1Client.T1[100] - T1Client.T1[117]);

            // EI benefits are repaid at the repayment rate on net income above 1.25 times the
            // maximum insurable earnings, up to the benefits; OAS at its rate above its base.
            TSingleGroup repay = T1Client.T1SocialBenefitsRepayment;
            repay[10] = MathUtil.CFindMin(repay[5], MathUtil.CDollar(MathUtil.CFindPos(T1Client.T1[118] - TaxConstants.EIMaximumEarnings * 1.25M) * TaxConstants.EIRepaymentRate));
            repay[41] = MathUtil.CFindMin(T1Client.T1[23], MathUtil.CDollar(MathUtil.CFindPos(T1Client.T1[118] - repay[10] - TaxConstants.OASRepaymentBaseAmount) * TaxConstants.OASRepaymentRate));
            repay[32] = repay[10] + repay[41];
            StructUtil.Assign2Values(T1Client.T1, 119, T1Client.T1, 312, repay[32]);
            T1Client.T1[120] = MathUtil.CFindPos(T1Client.T1[118] - T1Client.T1[119]);
        }

        /// <summary>
        /// The losses of other years applied: non-capital, farm and restricted farm losses (252,
        /// also T1EFILE 63) as applied on each year's row of T1NonCapitalLosses, and net capital
        /// losses (253) as applied (T1NetCapitalLosses 66), up to their adjusted balance (10) and
        /// the taxable capital gains (127).
        /// Deductions from net income (257) and taxable income (260). The loss tax is the credit
        /// base the loss application rests on; the losses to apply are the taxable income it does
        /// not cover, which the infirm dependants' and caregiver amounts (Schedule 5) draw on, then
        /// the disability amounts transferred from dependants (318, the claims in
        /// T1DisabilityTransferTable 2), the interest on student loans (319, T1Student 3: as entered,
        /// or all that is available, 6), the tuition and education amounts of Schedule 11 (323),
        /// and the dependants' tuition transfers next. The net capital losses applied (T1NetCapitalLosses
        /// 66) are spread over the years' balances.
        /// </summary>
        public static void CalcT1LossApplication(T12012Client T1Client, T12012Client T1Spouse, ref decimal LossesToApply, ref decimal LossTax, bool LowerNet, bool HasT691Amount)
        {
            T1Client.T1[127] = T1Client.T1NonCapitalLosses.NCSum(136, 2, 6, 9, 12, 15, 18, 21, 42, 46, 49, 52, 55, 58, 61, 64, 67, 70, 92, 96, 99, 102, 105, 108, 111, 114, 117, 120);
            T1Client.T1EFILE[63] = T1Client.T1[127];
            T1Client.T1[128] = MathUtil.CFindMinList(new[] { T1Client.T1NetCapitalLosses[66], T1Client.T1NetCapitalLosses[10], MathUtil.CFindPos(T1Client.T1[33]) });
            T1Client.T1[132] = T1Client.T1.Sum(122, 131);
            T1Client.T1[133] = MathUtil.CFindPos(T1Client.T1[120] - T1Client.T1[132]);
            LossTax = GetLossApplicationTax(T1Client);
            LossesToApply = MathUtil.CFindPos(T1Client.T1[133] - MathUtil.CMulDiv(LossTax, 100, TaxConstants.FederalTaxRates[0]));
            CalcT1Schedule5OtherDependants(T1Client, T1Spouse, ref LossesToApply, LowerNet);
            T1Client.Schedule1[107] = MathUtil.CDollar(T1Client.T1DisabilityTransferTable.SumSlips(2));
            LossesToApply = MathUtil.CFindPos(LossesToApply - T1Client.Schedule1[107]);
            if (((int)T1Client.T1Student.RF[3] & 1) == 0)
                T1Client.T1Student[3] = MathUtil.CFindMin(T1Client.T1Student[6], LossesToApply);
            T1Client.Schedule1[108] = T1Client.T1Student[3];
            LossesToApply = MathUtil.CFindPos(LossesToApply - T1Client.Schedule1[108]);
            CalcT1LossApplication_Schedule11(T1Client, ref LossesToApply);
            CalcAdjustedNetCapLossesAppliedInTaxYear(T1Client);
        }

        /// <summary>
        /// Schedule 11 from the T2202A slips: tuition (1, line 320), part-time months (12, line 321)
        /// and full-time months (3, line 322); the education amounts (2) and textbook amounts (11)
        /// of those months; this year's amounts (4). Claimed as far as the losses to apply go: the
        /// unused amounts of earlier years (10) first (5), then this year's (13); the claim (8) is
        /// Schedule 1 line 323. What is left (9) may be transferred, of this year's amounts up to
        /// the maximum less what was claimed of them (25), or carried forward.
        /// </summary>
        private static void CalcT1LossApplication_Schedule11(T12012Client T1Client, ref decimal LossesToApply)
        {
            TSingleGroup s11 = T1Client.Schedule11;
            s11[1] = MathUtil.CDollar(T1Client.T2202ATable.SumSlips(0));
            s11[12] = T1Client.T2202ATable.SumSlips(1);
            s11[3] = T1Client.T2202ATable.SumSlips(2);
            s11[2] = MathUtil.CDollar(s11[12] * TaxConstants.PartTimeEducationAmount + s11[3] * TaxConstants.FullTimeEducationAmount);
            s11[11] = MathUtil.CDollar(s11[12] * TaxConstants.PartTimeTextBookAmount + s11[3] * TaxConstants.FullTimeTextBookAmount);
            s11[4] = s11.NCSum(1, 2, 11);
            s11[5] = MathUtil.CFindMin(s11[10], LossesToApply);
            s11[13] = MathUtil.CFindMin(s11[4], LossesToApply - s11[5]);
            StructUtil.Assign2Values(T1Client.Schedule1, 109, s11, 8, s11[5] + s11[13]);
            s11[9] = MathUtil.CFindPos(s11.NCSum(10, 4) - s11[8]);
            s11[25] = MathUtil.CFindMin(s11[4] - s11[13], MathUtil.CFindPos(TaxConstants.EducationAmountMaximumTransfer - s11[13]));
            LossesToApply = MathUtil.CFindPos(LossesToApply - s11[8]);
        }

        /// <summary>
        /// Schedule 1: the credit amounts (335), the credits (338, 349 from Schedule 9, 350), federal tax on
        /// taxable income (7), the dividend tax credit (425), basic federal tax (429), the foreign tax
        /// credit (405, T2209), federal tax (406), net federal tax (420, T1 line 420), the minimum tax
        /// (T691 122) and, for Quebec residents, the abatement (440). T1Calc 7 and 8 keep the previous
        /// pass's 426 + 427 and 440 for the loop's settle test.
        /// </summary>
        public static void CalcT1JacketLine335toLine416(T12012Client T1Client, T12012Client T1Spouse)
        {
            TSingleGroup s1 = T1Client.Schedule1;
            T1Client.T1Calc[7] = s1[12] + s1[13];
            T1Client.T1Calc[8] = T1Client.T1[318];

            s1[117] = s1.NCSum(94, 95, 98, 99, 136, 100, 101, 102, 103, 25, 133, 134, 135, 148, 131, 132, 137, 149, 146, 130, 104, 105, 106, 107, 108, 109, 110, 111, 116);
            s1[118] = MathUtil.CDollar(s1[117] * TaxConstants.NonRefundableTaxCreditPercentage);
            decimal[] rates = TaxConstants.FederalTaxRates;
            // Donations (Schedule 9): the total (1) is claimed up to 75 percent of net income (10);
            // the first 200 dollars (12) get the lowest rate and the rest (14) the highest.
            TSingleGroup s9 = T1Client.Schedule9;
            s9[10] = MathUtil.CFindMin(s9[1], MathUtil.CDollar(T1Client.T1[120] * 0.75M));
            s9[12] = MathUtil.CFindMin(s9[10], TaxConstants.DonationsLimit);
            s9[14] = MathUtil.CFindPos(s9[10] - s9[12]);
            s1[119] = MathUtil.CDollar(MathUtil.CMulDiv(T1Client.Schedule9[12], rates[0], 100) + MathUtil.CMulDiv(T1Client.Schedule9[14], rates[rates.GetUpperBound(0)], 100));
            s1[120] = s1[118] + s1[119];

            T1TaxUtil.CalcTaxOnTaxableIncome(T1Client.T1[133], T1Client.Schedule1Toni, TaxConstants.FederalTaxIncomeThreshold, TaxConstants.FederalTaxTaxOnIncomeThreshold, TaxConstants.FederalTaxRates);
            s1[7] = T1Client.Schedule1Toni.SumSlips(6);
            s1[9] = s1[7] + s1[8];
            s1[10] = s1[120];
            // Dividend tax credit (425): the eligible dividends' taxable amount (line 120 less
            // line 180) at the eligible rate, the other dividends' (180) at the other rate.
            s1[11] = MathUtil.CDollar((T1Client.T1[28] - T1Client.T1[18]) * (decimal)TaxConstants.DividendTaxCredit2 + T1Client.T1[18] * (decimal)TaxConstants.DividendTaxCredit);
            s1[14] = s1.NCSum(10, 11, 12, 13);
            s1[15] = MathUtil.CFindPos(s1[9] - s1[14]);
            s1[30] = CalcT1JacketLine335toLine416_T2209(T1Client);
            s1[17] = s1[15] + s1[16];
            s1[32] = MathUtil.CFindPos(s1[17] - s1[30] - s1[31]);
            s1[126] = s1.NCSum(122, 123, 27, 125);
            s1[127] = MathUtil.CFindPos(s1[32] - s1[126]);

            // Minimum tax: the lowest federal rate on taxable income above the basic exemption,
            // less the credits; any excess over basic federal tax is added.
            decimal minimumTax = MathUtil.CFindPos(MathUtil.CDollar(MathUtil.CMulDiv(MathUtil.CFindPos(T1Client.T1[133] - TaxConstants.T691AMTBasicExemption), rates[0], 100)) - s1[120]);
            T1Client.T691[122] = MathUtil.CFindPos(minimumTax - s1[15]);

            s1[129] = s1[127] + s1[141] + s1[128] + T1Client.T691[122];
            T1Client.T1[310] = s1[129];
            T1Client.T1[318] = T1Client.T1.B[6] == 6 ? MathUtil.CDollar(s1[15] * TaxConstants.T2203RefundableQuebecAbatementRate / 100M) : 0;
        }

        /// <summary>
        /// The federal foreign tax credit on non-business income (T2209, the copy of each T1FTC copy): the
        /// foreign tax paid (1: the T1FTC copy's non-business tax, 65 to 68, less the part
        /// deducted, 25, 30 and 31), the net foreign non-business income (2: 15 to 18), net income
        /// (3, less the lines the provincial T2036 leaves out too) and basic federal tax (5, line
        /// 429) give the limit (4: 5 x 2 / 3); the credit (6) is the lesser of 1 and 4. Returns the
        /// copies' credits, Schedule 1 line 405.
        /// </summary>
        private static decimal CalcT1JacketLine335toLine416_T2209(T12012Client T1Client)
        {
            for (int i = 0; i < T1Client.T1FTC.CopyCount; i++)
            {
                TSingleGroup ftc = T1Client.T1FTC[i], t2209 = T1Client.T2209[i];
                t2209[1] = MathUtil.CFindPos(ftc.NCSum(65, 66, 67, 68) - ftc.NCSum(25, 30, 31));
                t2209[2] = ftc.NCSum(15, 16, 17, 18);
                t2209[3] = MathUtil.CFindPos(T1Client.T1[120] + T1Client.T1OtherDed[12] - T1Client.T1.NCSum(122, 123, 124, 125, 128, 129)
                    - T1Client.T1OtherDed.NCSum(16, 18, 50, 51, 52, 54, 55, 59, 61));
                t2209[5] = T1Client.Schedule1[15];
                t2209[4] = MathUtil.CSDDollar(t2209[2] * t2209[5], t2209[3]);
                t2209[6] = MathUtil.CFindMin(t2209[1], t2209[4]);
            }
            return T1Client.T2209.SumForms(6);
        }

        /// <summary>
        /// Working income tax benefit (Schedule 6, line 453): the rate on working income above
        /// the first base, up to the maximum, reduced above the family net income threshold. Of a
        /// couple, only the first named claims.
        /// </summary>
        public static void CalcSchedule6(T12012Client T1Client, T12012Client T1Spouse, bool First)
        {
            TWITBAmounts witb = T1Client.T1.B[6] == 6 ? TaxConstants.QCWITBAmounts : TaxConstants.DRWITBAmounts;
            bool family = T1Spouse != null || T1Client.Schedule1[99] > 0;
            TSingleGroup s6 = T1Client.Schedule6;
            s6[1] = T1Client.T1.NCSum(20, 22) + T1Client.T1Calc[10] + (T1Spouse != null ? T1Spouse.T1.NCSum(20, 22) + T1Spouse.T1Calc[10] : 0);
            s6[3] = MathUtil.CFindPos(s6[1] - (family ? witb.Base1EligibleDepOrSpouse : witb.Base1Single));
            s6[6] = MathUtil.CDollar(s6[3] * (family ? witb.Rate1EligibleDepOrSpouse : witb.Rate1Single) / 100M);
            s6[8] = MathUtil.CFindMin(s6[6], family ? witb.Base2EligibleDepOrSpouse : witb.Base2Single);
            s6[9] = T1Client.T1[120] + (T1Spouse != null ? T1Spouse.T1[120] : 0);
            s6[12] = MathUtil.CDollar(MathUtil.CFindPos(s6[9] - (family ? witb.Base3EligibleDepOrSpouse : witb.Base3Single)) * (family ? witb.Rate2EligibleDepOrSpouse : witb.Rate2Single) / 100M);
            bool eligible = IsWITBEligible(T1Client) && IsResidentInCdnProvince(T1Client) && (First || T1Spouse == null);
            s6[18] = eligible ? MathUtil.CFindPos(s6[8] - s6[12]) : 0;
            T1Client.T1[336] = s6[18];
        }

        /// <summary>
        /// The jacket from line 435: total payable (420 + 421 + 422 + 428 + 430 + 432), total
        /// credits (482) and the refund (484) or balance owing (485).
        /// </summary>
        public static void CalcT1JacketLine417ToEnd(T12012Client T1Client, T12012Client T1Spouse)
        {
            TSingleGroup t1 = T1Client.T1;
            t1[314] = t1.NCSum(310, 311, 312, 8, 313, 331);
            // Tax deducted (437) less the tax transferred to Quebec (438).
            t1[317] = MathUtil.CFindPos(t1[315] - t1[316]);
            // Refundable medical expense supplement (452): a quarter of the allowable medical
            // expenses and disability supports, up to the maximum, reduced above the family net
            // income threshold; for adults with employment income of at least the minimum.
            decimal familyNet = t1[120] + (T1Spouse != null ? T1Spouse.T1[120] : T1Client.T1Info[2]);
            t1[330] = t1.NCSum(20, 22) >= TaxConstants.Schedule10MinimumIncome && T1Client.T1Calc[0] >= 18
                ? MathUtil.CFindPos(MathUtil.CFindMin(TaxConstants.Schedule10MaximumAllowableMedicalExpenses, MathUtil.CDollar((T1Client.Schedule1[116] + t1[108]) * 0.25M))
                    - MathUtil.CDollar(MathUtil.CFindPos(familyNet - TaxConstants.Schedule10MedicalExpenseSupplementBaseAmount) * 0.05M))
                : 0;
            t1[329] = t1[320];
            t1[327] = t1.NCSum(317, 318, 335, 319, 329, 330, 336, 323, 324, 326, 321, 322);
            t1[328] = t1[314] - t1[327];
            t1[350] = MathUtil.CFindPos(-t1[328]);
            t1[351] = MathUtil.CFindPos(t1[328]);
        }

        #endregion

        #region Benefits

        /// <summary>
        /// The GST/HST credit estimate: the base credit for each adult and each child under 19,
        /// reduced at 5 percent on family net income (17) above the threshold; then the Nova Scotia
        /// affordable living and Ontario northern energy credits that rest on it.
        /// </summary>
        public static void CalcGSTCredit(T12012Client T1Client, T12012Client T1Spouse)
        {
            TSingleGroup gst = T1Client.GST;
            int children = 0;
            for (int i = 0; i < T1Client.T1DependantTable.GroupCount; i++)
            {
                TSingleGroup child = T1Client.T1DependantTable[i];
                if (IsDependantChild(child) && child[1] != 0 && MathUtil.FindAge(TaxConstants.EndOfTaxYear, child[1], 0) < 19)
                    children++;
            }
            bool couple = T1Spouse != null || T1Client.T1Info[2] > 0;
            gst[0] = couple ? 2 : 1;
            gst[1] = TaxConstants.GSTCreditBase * gst[0];
            gst[2] = children;
            gst[3] = TaxConstants.GSTDependantCreditBase * children;
            gst[17] = T1Client.T1[120] + (T1Spouse != null ? T1Spouse.T1[120] : T1Client.T1Info[2]);
            gst[18] = MathUtil.CFindPos(gst[17] - TaxConstants.GSTCreditReductionBaseAmount);
            gst[19] = MathUtil.CDollar(gst[18] * 0.05M);
            gst[20] = MathUtil.CFindPos(gst[1] + gst[3] - gst[19]);

            bool adult = T1Client.T1Calc[0] >= 19 || couple || children > 0;
            CalcNSALTC(T1Client, T1Client.T1.B[6] == (byte)T1Province.NS, adult, children);
            if (T1Client.T1.B[6] == (byte)T1Province.ON)
                CalcNorthernONEnergyCredit(T1Client, couple, T1Client.Bankrupt.B[1] == 1);
        }

        /// <summary>
        /// The child tax benefit estimate: the monthly benefit for each dependant child under 18
        /// (birth date in 1), with the supplement from the third child, reduced above the family
        /// net income threshold (2 percent for one child, 4 percent for more).
        /// </summary>
        public static void CalcChildTaxBenefit(T12012Client T1Client, T12012Client T1Spouse)
        {
            TSingleGroup ctb = T1Client.T1ChildTaxBenefit;
            decimal children = 0, benefit = 0;
            for (int i = 0; i < T1Client.T1DependantTable.GroupCount; i++)
            {
                TSingleGroup child = T1Client.T1DependantTable[i];
                decimal age = MathUtil.FindAge(TaxConstants.EndOfTaxYear, child[1], 0);
                if (!IsDependantChild(child) || child[1] == 0 || age >= 18)
                    continue;
                children++;
                decimal monthly = TaxConstants.CTBBasicBenefitFirstChild + (children > 2 ? TaxConstants.CTBThreePlusChildren : 0);
                benefit += CalcChildTaxBenefit_CalcBenefit(17, age, monthly, 0, 0, (ushort)MathUtil.FindMonth(child[1]));
            }
            ctb[0] = children;
            ctb[1] = benefit;
            ctb[2] = T1Client.T1[120] + (T1Spouse != null ? T1Spouse.T1[120] : T1Client.T1Info[2]);
            ctb[3] = MathUtil.CDollar(MathUtil.CFindPos(ctb[2] - TaxConstants.CTBNetFamilyincomeBaseAmount2) * (children == 1 ? 0.02M : 0.04M));
            ctb[4] = children > 0 ? MathUtil.CFindPos(ctb[1] - ctb[3]) : 0;
        }

        #endregion

        #region E-file and audit

        /// <summary>
        /// The e-file exclusion that follows from the return itself: a non-resident's return
        /// (code 1011) cannot be filed electronically. A return with any exclusion, or without the
        /// identity the record needs, is flagged (T1Calc B 9) so that no barcode is made of it.
        /// </summary>
        public static void CalcEFILEFields(T12012Client T1Client, bool Recurse)
        {
            T1Client.T1EFILE.B[1] = Convert.ToByte(!IsResidentInCdnProvince(T1Client));
            T1Client.T1Calc.B[9] = Convert.ToByte(FindExclusions(T1Client));
        }

        /// <summary>
        /// The return's audits: draft forms, automobiles, the kilometres and class 29 of the
        /// businesses' CCA, partners, T5013 links, T1317, the medical dependants, the EI
        /// overpayment, the provincial adoption credit, T929, the Ontario health premium,
        /// Schedules 5, 7 and 8, RC310, the business statements' CCA claimed with no tax to pay
        /// and the province of residence's Schedules 2A and 11.
        /// </summary>
        public static void AuditT1(T12012Client T1Client, T12012Client T1Spouse)
        {
            AuditT1_AddDraftWarnings(T1Client);
            AuditT1_AddAutoWarnings(T1Client);
            foreach (TMultiExpanding cca in new[] { T1Client.T2125CCAClass, T1Client.T2121CCAClass, T1Client.T2042CCAClass, T1Client.T1164CCAClass, T1Client.T776CCAClass })
            {
                AuditT1_YesKMData(T1Client, cca);
                AuditT1_ReviewClass29(T1Client, cca);
            }
            foreach (TMultiExpanding partnerCCA in new[] { T1Client.T2125PartnerCCAAuto, T1Client.T2121PartnerCCAAuto, T1Client.T2042PartnerCCAAuto, T1Client.T1164PartnerCCAAuto })
                AuditT1_NoKMData(T1Client, partnerCCA);
            foreach (TMultiExpanding owners in new[] { T1Client.T2125Owners, T1Client.T2121Owners, T1Client.T2042Owners, T1Client.T1164Owners, T1Client.T776Owners })
                AuditT1_ValidatePartnerSINandNames(T1Client, owners, true, false);
            foreach (TMultiSingle business in new[] { T1Client.T2125, T1Client.T2121, T1Client.T2042, T1Client.T1164, T1Client.T776 })
                AuditT1_ValidateT5013Links(T1Client, business);
            AuditT1_DoT1317(T1Client);
            AuditMedicalDependant(T1Client, T1Client.T1MedicalTableDependants, T1Client.T1MedicalExpenses[20], T1Client.T1MedicalExpenses[21], false);
            foreach (TExpandingGroup other in new[] { T1Client.T1MedicalTableOtherDependant1st, T1Client.T1MedicalTableOtherDependant2nd, T1Client.T1MedicalTableOtherDependant3rd })
                AuditMedicalDependant(T1Client, other, T1Client.T1MedicalExpenses[20], T1Client.T1MedicalExpenses[21], true);
            DoCanClaimEIOverpayment(T1Client);
            DoProvincialCredits(T1Client);
            DoT929(T1Client);
            DoON428(T1Client);
            DoSchedule5Audit(T1Client);
            DoSchedule7Audit(T1Client);
            DoSchedule8Audit(T1Client);
            DoRC310(T1Client);
            // Each statement's CCA claimed (line 9936), the field its CCA step is given as CCAIndex.
            DoBusinessStatementCcaAudits(T1Client, T1Client.T2125, 43);
            DoBusinessStatementCcaAudits(T1Client, T1Client.T2121, 18);
            DoBusinessStatementCcaAudits(T1Client, T1Client.T2042, 108);
            DoBusinessStatementCcaAudits(T1Client, T1Client.T1164, 82);
            // The province of residence's Schedule 2A and Schedule 11, with its lowest bracket's top
            // and the taxable income (line 260).
            var forms = ProvincialTuitionForms(T1Client, (T1Province)T1Client.T1.B[6]);
            if (forms.S11 != null)
            {
                AuditT1_S2AProvincialTuition(T1Client, forms.S2A);
                AuditT1_S11CalcTaxableIncome(T1Client, forms.S11, forms.LowBracket, T1Client.T1[133]);
            }
        }

        #endregion
    }
}
