/*
 * Computes a client's investment rows in the TP7267, TP7266 and TP1ScheduleN groups, then settles
 * a set of amounts that depend on each other by repeating a pass. CalcInvestments first copies
 * text fields and fills the straight-line rows from the client's other groups. When a spouse is
 * given, it also adds amounts from the spouse's T5013 and RL15 rows. It then runs a loop whose
 * pass fills the remaining TP7267, TP7266, TP1ScheduleN, TP1ScheduleNAdj and TP1[50] rows. Each
 * pass calls CalcInvestments_FindTP1NExemptions at its start and again at its end, and the loop
 * stops when both calls agree or after eleven passes.
 */
namespace Intuit.Tax.Canada.T12011.Client
{
    using Intuit.Tax.Canada.T1.Client;
    using Intuit.Tax.Engine.Group;
    using Intuit.Tax.Engine.Util;
    using Intuit.Tax.ProfileSupport.Util;
    using ProFileTL.Client;
    using ProFileTL.Group;

    public partial class T12011Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder
    {
        #region Exemption routines

        /// <summary>
        /// Only reads the client's groups and never writes to them; it returns its two amounts
        /// through the ref parameters, so the caller can call it twice on the same client and
        /// compare the results. The outcome turns on TP7267[104] against the literal 250000. At or
        /// above that value, all of TP7267[8] becomes CapitalGainsToClaimAsIncome. Below it, an
        /// exemption comes back only when the smallest of three candidate amounts plus TP7267[104]
        /// lands exactly on 250000. Every path assigns both outputs.
        /// </summary>
        public static void CalcInvestments_FindTP1NExemptions(T12011Client T1Client,
            decimal OrdinaryAnnuity, decimal Trust, ref decimal Exemption, ref decimal CapitalGainsToClaimAsIncome)
        {
            #region Locals

            // Candidate from CRD120: TP7267[8] after the T657, TP7267[78], InvestmentIncome and
            // TP7267[14] reductions.
            decimal InvestmentIncomeCGL;
            // Candidate from CRD102: TP7267[8] less TP7267[14].
            decimal InvestmentIncomeCG;

            #endregion

            // (CR78)
            decimal Income = MathUtil.CFindPos(-T1Client.TP1InvestIncome[15]) + T1Client.TP1[60] +
                MathUtil.CDollar(T1Client.TP1[64] * .5M) + T1Client.TP1ScheduleN.NCSum(26, 28, 29) +
                T1Client.TP1OtherDed[73];

            // (CR79)
            decimal IncomeToCompareToLoses = T1Client.TP1.NCSum(22, 23) +
                MathUtil.CFindPos(T1Client.TP1InvestIncome[15]) + T1Client.RL3Summary[11] +
                MathUtil.CDollar(T1Client.TP1OtherIncome.NCSum(66, 67) * .5M) +
                OrdinaryAnnuity + T1Client.TP1ScheduleN[11] + T1Client.TP7267[12] + Trust;

            // (CR80)
            decimal ExcessLosses = MathUtil.CFindPos(Income - IncomeToCompareToLoses);

            // (CR81)
            decimal AvailableLosses = MathUtil.CFindPos(T1Client.TP1NonCapitalLosses[129] + Trust +
                MathUtil.CFindMin(T1Client.TP7267[9], T1Client.TP7267[12]) -
                MathUtil.CFindPos(IncomeToCompareToLoses - Income));


            // (CRD82) =((FIND_POS(-TP1[121]) + FIND_POS(-TP1[25]) + TP1[60] + TP1OtherDed[73] + CDollar((TP1[64]*0.5)) + TP1OtherDed.Sum(31,32) + T936[9] + TP1NonCapitalLosses[129] + FindMinList(TP7267[12], TP7267[9]) - ^(CRD80) - ^(CRD81)) + TP1012B.Sum(6,8))
            decimal ExcessLossesST = MathUtil.CFindPos(
                MathUtil.CFindPos(-T1Client.TP1InvestIncome[15]) +
                MathUtil.CFindPos(-T1Client.TP1[25]) +
                T1Client.TP1[60] +
                T1Client.TP1OtherDed[73] +
                MathUtil.CDollar(T1Client.TP1[64] * .5M) +
                T1Client.TP1OtherDed.Sum(31, 32) +
                T1Client.T936[9] +
                T1Client.TP1NonCapitalLosses[129] +
                MathUtil.CFindMinList(T1Client.TP7267[12], T1Client.TP7267[9]) -
                (ExcessLosses + AvailableLosses)
                ) + T1Client.TP1012B.Sum(6, 8);
            
            // (CRD83)=(TP1[22] + TP1[23] + FIND_POS(TP1[121]) + FIND_POS(TP1[25]) + CDollar(TP1OtherIncome[66]*0.5) + TP1OtherIncome.NCSum(57,63) + T936.NCSum(25,26,27) + TP7266[9])
            decimal ExcessLossesLT =
                T1Client.TP1[22] +
                T1Client.TP1[23] +
                MathUtil.CFindPos(T1Client.TP1InvestIncome[15]) +
                MathUtil.CFindPos(T1Client.TP1[25]) +
                MathUtil.CDollar(T1Client.TP1OtherIncome[66] * .5M) +
                T1Client.TP1OtherIncome.NCSum(57, 63) +
                T1Client.T936.NCSum(25, 26, 27) +
                T1Client.TP7266[9];

            // (CRD84)=FIND_POS(^(CRD82) - ^(CRD83) + TP7266[29])
            decimal InvestmentIncome = MathUtil.CFindPos(ExcessLossesST - ExcessLossesLT + T1Client.TP7266[29]);


            // (CRD102) =FIND_POS(TP7267[8]-TP7267[14])
            InvestmentIncomeCG = MathUtil.CFindPos(
                T1Client.TP7267[8] -
                T1Client.TP7267[14]
                );

            // (CRD120) =FIND_POS(TP7267[8]-(FIND_MIN(T657[25],1000)+T657[26]+TP7267[78]+^(CRD84)+TP7267[14]))
            InvestmentIncomeCGL = MathUtil.CFindPos(
                T1Client.TP7267[8] -
                (
                MathUtil.CFindMin(T1Client.T657[25], 1000) +
                T1Client.T657[26] +
                T1Client.TP7267[78] +
                InvestmentIncome +
                T1Client.TP7267[14]
                ));

            // (CRD139) =FIND_POS(CREDIT_250000-TP7267[104])
            decimal CG10YrResRule = MathUtil.CFindPos(
                250000M -
                T1Client.TP7267[104]
                );



            // Example: a TP7267[104] of 260000 takes this branch, so all of TP7267[8] is reported
            // as income and no exemption is returned.
            if (T1Client.TP7267[104] >= 250000M)
            {
                CapitalGainsToClaimAsIncome = T1Client.TP7267[8];
                Exemption = 0;
            }
            else if (T1Client.TP7267[104] < 250000M && T1Client.TP7267[8] > 0 && T1Client.TP7267.NCSum(8, 104) > 250000M)
            {
                // Requires exact equality, not merely staying at or under the ceiling. Example:
                // with TP7267[104] at 200000, CG10YrResRule is 50000. If that is the smallest
                // candidate, the sum is exactly 250000 and the exemption branch runs. A smallest
                // candidate of 40000 gives 240000, and both outputs become zero.
                if ((MathUtil.CFindMinList(InvestmentIncomeCG,
                                    InvestmentIncomeCGL,
                                    CG10YrResRule) +
                        T1Client.TP7267[104]) == 250000M)
                {
                    // Income is the part of TP7267[8] beyond TP7267[134]. The caller sets
                    // TP7267[134] at the top of each pass before its first call.
                    CapitalGainsToClaimAsIncome = MathUtil.CFindPos(
                        T1Client.TP7267[8] -
                        T1Client.TP7267[134]
                        );
                    // Exemption is the CR80 plus CR81 amounts computed at the top of the method.
                    Exemption = ExcessLosses + AvailableLosses;  // F80+F81
                }
                else
                {
                    // Below the ceiling but not landing on it, so both outputs are cleared.
                    CapitalGainsToClaimAsIncome = 0;
                    Exemption = 0;
                }
            }
            else
            {
                // Reached when TP7267[8] is not positive or the NCSum(8, 104) test does not exceed
                // 250000; both outputs are cleared.
                CapitalGainsToClaimAsIncome = 0;
                Exemption = 0;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// T1Spouse may be null; only its T5013Table and RL15Table are read. All the steps before
        /// the do loop must run first. The loop reads TP7267[8], [9], [12], [14], [15], [18],
        /// [104], [131] and [133], and TP1ScheduleN[4] to [10], which are all filled here.
        /// </summary>
        public static void CalcInvestments(T12011Client T1Client, T12011Client T1Spouse)
        {
            #region Locals
            // Pass counter for the convergence loop; it also numbers the log line and controls the
            // Debugging switch.
            int RowNbr;
            TSingleGroup T1ScheduleNAdj;
            decimal RL16Box;
            decimal RL15Box59s;
            decimal T1ScheduleNR21;
            // Outputs of the first CalcInvestments_FindTP1NExemptions call in each pass.
            decimal TP1NonCapitalGainsDeductionAmount59 = 0;
            decimal T7267CapitalGainsLossesCarryoverElig = 0;
            // Outputs of the second call in each pass; the loop ends only when each matches its
            // first-call counterpart.
            decimal TP1NonCapitalGainsDeductionAmount59Recalc = 0;
            decimal T7267CapitalGainsLossesCarryoverEligRecalc = 0;

            #endregion
            // Gives TP7267 and TP7266 the same three T1Info text fields, in the same slots.
            T1Client.TP7267.S[0] = T1Client.T1Info.S[4];
            T1Client.TP7267.S[1] = T1Client.T1Info.S[3];
            T1Client.TP7267.S[2] = T1Client.T1Info.S[1];

            T1Client.TP7266.S[0] = T1Client.T1Info.S[4];
            T1Client.TP7266.S[1] = T1Client.T1Info.S[3];
            T1Client.TP7266.S[2] = T1Client.T1Info.S[1];

            // TP7267
            // (CRD1)
            T1Client.TP7267[0] = T1Client.TP1ScheduleG[46] - T1Client.TP1ScheduleG[91];
            // (CRD2)
            T1Client.TP7267[101] = MathUtil.CDollar(T1Client.TP7267[0] / 2M);
            // (CRD3)
            StructUtil.AssignValues(new StructUtil.TValueRef[]{
					StructUtil.ValueRef(T1Client.TP7267,1),
					StructUtil.ValueRef(T1Client.TP7267,6)},
                T1Client.TP1ScheduleG[49]);

            // (CRD4)
            T1Client.TP7267[2] = MathUtil.CFindPos(
                T1Client.TP7267.NCSum(
				    1,
				    101
                ));

            // (CRD122)
            T1Client.TP7267[139] = MathUtil.CFindPos(
                MathUtil.CFindMin(T1Client.TP7267[2],
                T1Client.TP1ScheduleG[181] * .5M
                ));

            // Column 6 total over every TP1CapitalQSBCSTable row; each row is cast to TSingleGroup
            // to read it.
            decimal TP7267CapitalGainsQSBCSTotal = 0;
            for (int i = 0; i < T1Client.TP1CapitalQSBCSTable.GroupCount; i++)
            {   // (CRD128)=SUM(TP1CapitalQSBCSTable,6)
                TP7267CapitalGainsQSBCSTotal += ((TSingleGroup)T1Client.TP1CapitalQSBCSTable[i]).R[6];
            }

            // One shared accumulator: the QFP and Fish tables both add their column 5 into this
            // single total.
            decimal TP7267CapitalGainsFishAndQFPTotal = 0;
            for (int i = 0; i < T1Client.TP1CapitalQFPTable.GroupCount; i++)
            {   // (CRD129)=SUM(TP1CapitalQFPTable,5)
                TP7267CapitalGainsFishAndQFPTotal += ((TSingleGroup)T1Client.TP1CapitalQFPTable[i]).R[5];
            }
            for (int i = 0; i < T1Client.TP1CapitalFishTable.GroupCount; i++)
            {   // (CRD130)=SUM(TP1CapitalFishTable,5)
                TP7267CapitalGainsFishAndQFPTotal += ((TSingleGroup)T1Client.TP1CapitalFishTable[i]).R[5];
            }


            // RL16 boxes 7 and 8 summed through SumRL16Box, then added with TP7267A inside CRD131.
            decimal RL16Box78 = SumRL16Box(T1Client, 7, 8);

            // Built from the client's T5013 rows and, when a spouse is given, from the spouse's
            // rows as well.
            decimal TP7267A = 0;
            foreach (TExpandingGroupRow Row in T1Client.T5013Table)
            {   // (CRD131) =SUM(T5013Table.CDollar(FIND_POS((Sum(21,9,55)-Sum(10,23)))*(R72/100)))
                // Each row's net amount is scaled by its R[72] percentage; for example, a net of
                // 1000 with R[72] of 40 adds 400.
                TP7267A += MathUtil.CDollar(MathUtil.CFindPos((Row.NCSum(21, 9, 55) - Row.NCSum(10, 23))) * (Row.R[72] / 100));
            }
            if(null != T1Spouse)
            {
                foreach (TExpandingGroupRow Row in T1Spouse.T5013Table)
                {   // (CRD131) =SUM(T5013Table.CDollar(FIND_POS((Sum(21,9,55)-Sum(10,23)))*(R71/100)))
                    // Spouse rows take their percentage from R[71] instead of R[72].
                    TP7267A += MathUtil.CDollar(MathUtil.CFindPos((Row.NCSum(21, 9, 55) - Row.NCSum(10, 23))) * (Row.R[71] / 100));
                }
            }

            // (CRD131)
            decimal TP7267CapitalGainsLifetimeExemptionEligCredit = MathUtil.CDollar(MathUtil.CFindPos(TP7267CapitalGainsQSBCSTotal + TP7267CapitalGainsFishAndQFPTotal - T1Client.T2017.NCSum(76, 77) + MathUtil.CFindPos(RL16Box78 + TP7267A)) * .50M);
            // TP7267[131] is not written inside the loop, so the cap TP7267[134] = min([131],
            // [133]) is the same on every pass.
            T1Client.TP7267[131] = TP7267CapitalGainsLifetimeExemptionEligCredit;


            // (CRD3)
            T1Client.TP7267[5] = T1Client.TP1ScheduleG[95] - MathUtil.CDollar(
                MathUtil.CFindPos(SumRL16Box(T1Client, 1) - SumRL16Box(T1Client, 7) - SumRL16Box(T1Client, 8) - SumRL16Box(T1Client, 21)) /
                2.0M);




            // (CRD6)
            StructUtil.Assign2Values(T1Client.TP7267, 7, T1Client.TP7267, 10,
                MathUtil.CFindPos(T1Client.TP7267.Sum(5, 6)));


            // (CRD8)
            T1Client.TP7267[8] = MathUtil.CFindMin(T1Client.TP7267[2], T1Client.TP7267[7]);
            // TP7267[9] is also read by CalcInvestments_FindTP1NExemptions and by TP1ScheduleN[18]
            // in the loop.
            T1Client.TP7267[9] = T1Client.TP1[77];
            // Writes TP7267[8] into both row 11 and row 17.
            StructUtil.Assign2Values(
                T1Client.TP7267, 11,
                T1Client.TP7267, 17,
                T1Client.TP7267[8]);
            // The part of row 10 above row 8; for example, 5000 against 3000 leaves 2000.
            T1Client.TP7267[12] = MathUtil.CFindPos(T1Client.TP7267[10] - T1Client.TP7267[11]);

            // (CRD88)
            T1Client.TP7267[105] = MathUtil.CFindPos(T1Client.TP7267[9] - T1Client.TP7267[12]);
            T1Client.TP7267[13] = T1Client.TP1[62];

            // Rows 14 and 23 both receive NCSum(13, 105). Row 105 was set from rows 9 and 12 just
            // above, so this must follow it.
            StructUtil.Assign2Values(
                T1Client.TP7267, 14,
                T1Client.TP7267, 23,
                T1Client.TP7267.NCSum(13, 105));

            // Row 15 is one of the four values CRD141 takes the minimum of inside the loop.
            T1Client.TP7267[15] = MathUtil.CFindPos(T1Client.TP7267[8] - T1Client.TP7267[14]);

            // TP7266
            // (CRD11)
            T1Client.TP7266[0] = MathUtil.CFindPos(-T1Client.TP1InvestIncome[15]);
            // TP7266 rows 0 to 8 repeat the terms summed in ExcessLossesST of
            // CalcInvestments_FindTP1NExemptions.
            T1Client.TP7266[1] = MathUtil.CFindPos(-T1Client.TP1[25]);
            T1Client.TP7266[2] = T1Client.TP1[60];
            T1Client.TP7266[4] = MathUtil.CDollar(T1Client.TP1[64] * .5M);

            // (CRD14)
            T1Client.TP7266[5] = T1Client.TP1OtherDed.Sum(31, 32);
            // Copies the T936 text field into TP7266 alongside the T936[9] amount.
            T1Client.TP7266.S[3] = T1Client.T936.S[1];
            T1Client.TP7266[6] = T1Client.T936[9];
            T1Client.TP7266[7] = T1Client.TP7266.Sum(5, 6);
            T1Client.TP7266[8] = T1Client.TP1NonCapitalLosses[129];

            // (CRD16)
            T1Client.TP7266.R[9] = T1Client.TP7267.R[12];
            T1Client.TP7266.R[10] = T1Client.TP1.R[77];
            // Uses the same pair, TP7267[12] and TP1[77], whose minimum appears in ExcessLossesST.
            T1Client.TP7266.R[11] = MathUtil.CFindMin(T1Client.TP7266.R[9], T1Client.TP7266.R[10]);
            // Row 12 totals the deduction-side rows; inside the loop, TP7266[32] is subtracted
            // from it to give row 33.
            T1Client.TP7266.R[12] = T1Client.TP7266.NCSum(0, 1, 2, 4, 7, 8, 11);

            // (CRD18)
            T1Client.TP7266[13] = T1Client.TP1[22];
            // Rows 13 to 17 and 19 to 24 repeat the terms summed in ExcessLossesLT.
            T1Client.TP7266[14] = T1Client.TP1[23];
            T1Client.TP7266[15] = MathUtil.CFindPos(T1Client.TP1InvestIncome[15]);
            T1Client.TP7266[16] = MathUtil.CFindPos(T1Client.TP1[25]);
            T1Client.TP7266[17] = MathUtil.CDollar(T1Client.TP1OtherIncome[66] * .5M);

            // (CRD19)
            T1Client.TP7266[19] = T1Client.TP1OtherIncome[63];
            T1Client.TP7266[20] = T1Client.T936[25];
            T1Client.TP7266[21] = T1Client.T936[26];
            T1Client.TP7266[22] = T1Client.T936[27];

            // (CRD20)
            T1Client.TP7266.S[4] = T1Client.T936.S[2];

            // (CRD21)
            T1Client.TP7266[23] = T1Client.TP7266.Sum(19, 22);
            // Row 24 copies row 9, which itself came from TP7267[12].
            T1Client.TP7266[24] = T1Client.TP7266[9];

            // (CRD23)
            T1Client.TP7266[25] = T1Client.TP7266.NCSum(13, 14, 15, 16, 17, 23, 24);

            // (CRD25)
            T1Client.TP7267[16] = T1Client.TP7267[93];
            T1Client.TP7267[18] = T1Client.TP7267.Sum(16, 17);
            // Same T657[25]-capped-at-1000 term that InvestmentIncomeCGL subtracts.
            T1Client.TP7267[19] = MathUtil.CFindMin(T1Client.T657[25], 1000);
            T1Client.TP7267[20] = T1Client.T657[26];
            T1Client.TP7267[21] = T1Client.TP7267[94];

            //'=SUM(RL15Table,0,IF(RL15Table.B1==12;RL15Table.R1*RL15Table.R47/100;0))
            T1ScheduleNR21 = 0;
            // Adds RL15 amounts for T5013 rows whose B[1] is 12; the spouse's rows are added after
            // this loop.
            foreach (TExpandingGroupRow T5013TableItem in T1Client.T5013Table)
            {
                // FindLinkSingle finds the RL15Table row linked to this T5013 row; the test below
                // skips a null result.
                TSingleGroup RL15TableRow = T5013TableItem.FindLinkSingle(T1Client.RL15Table);
                if(null != T5013TableItem && null != RL15TableRow && T5013TableItem.B[1] == 12)
                {
                    // Client rows scale the amount by the RL15 column 47 percentage.
                    T1ScheduleNR21 += MathUtil.CDollar(MathUtil.CFindPos(-RL15TableRow.NCSum(0, 2)) * (RL15TableRow[47] / 100));
                }
            }
            if(null != T1Spouse)
            {
                for (int RowNbrIdx = 0; RowNbrIdx < T1Spouse.T5013Table.GroupCount; RowNbrIdx++)
                {
                    TExpandingGroupRow T5013TableItem = T1Spouse.T5013Table[RowNbrIdx];
                    TSingleGroup RL15TableRow = T5013TableItem.FindLinkSingle(T1Spouse.RL15Table);
                    if (null != T5013TableItem && null != RL15TableRow && T5013TableItem.B[1] == 12)
                    {   // IF(LINKTABLE(RL15Table,RowNbr,1)==12,
                        // Spouse rows use RL15 column 46 as the percentage instead of 47.
                        T1ScheduleNR21 += MathUtil.CDollar(MathUtil.CFindPos(-RL15TableRow.NCSum(0, 2)) * (RL15TableRow[46] / 100M));
                    }
                }
            }
            // Row 0 adds the RL15 total to the same negative investment-income term that CR78
            // uses.
            T1Client.TP1ScheduleN[0] = T1ScheduleNR21 + MathUtil.CFindPos(-T1Client.TP1InvestIncome[15]);
            T1Client.TP1ScheduleN[1] = T1Client.TP1[60];
            T1Client.TP1ScheduleN[2] = MathUtil.CDollar(T1Client.TP1[64] * .5M);
            // Row 27 must be set before row 3, which sums rows 26 to 29 on the next line.
            T1Client.TP1ScheduleN[27] = T1Client.TP1OtherDed[73];
            T1Client.TP1ScheduleN[3] = T1Client.TP1ScheduleN.NCSum(26, 27, 28, 29);
            // Row 4 totals rows 0 to 3; the loop compares it against row 13.
            T1Client.TP1ScheduleN[4] = T1Client.TP1ScheduleN.NCSum(0, 1, 2, 3);
            T1Client.TP1ScheduleN[5] = T1Client.TP1[22];
            T1Client.TP1ScheduleN[6] = T1Client.TP1[23];
            // Only a positive TP1InvestIncome[15] is carried; zero or a loss gives 0.
            if (T1Client.TP1InvestIncome[15] > 0M)
                T1Client.TP1ScheduleN[7] = T1Client.TP1InvestIncome[15];
            else
                T1Client.TP1ScheduleN[7] = 0;
            T1Client.TP1ScheduleN[8] = T1Client.RL3Summary[11];
            T1Client.TP1ScheduleN[9] = MathUtil.CDollar(T1Client.TP1OtherIncome.NCSum(66, 67) * .5M);

            // Totals R[1] of each RL2Table row whose B[1] is 1. The total is also passed as the
            // OrdinaryAnnuity argument of CalcInvestments_FindTP1NExemptions.
            RL15Box59s = 0;
            foreach (TExpandingGroupRow RL2Row in T1Client.RL2Table)
            {
                if (RL2Row.B[1] == 1)
                {    // {RL2[R2] if RL2[B2] == 1
                    RL15Box59s += RL2Row.R[1];
                }
            }

            T1Client.TP1ScheduleN[10] = RL15Box59s;

            // (CRD140) =CREDIT_250000
            T1Client.TP7267[132] = TaxConstants.TP7267BasicReduction;    // (CRD140)
            // (CRD78) =CDollar(TP7267[98]*3/4)
            T1Client.TP7267[100] = MathUtil.CDollar(T1Client.TP7267[98] * 3M / 4M);
            // (CRD115)=CDollar(TP7267[102]*2/3)
            T1Client.TP7267[123] = MathUtil.CDollar(T1Client.TP7267[102] * 2M / 3M);
            // (CRD118)
            T1Client.TP7267[128] = MathUtil.CDollar(MathUtil.CSafeDivide(T1Client.TP7267[126], T1Client.TP7267[127] / 10000.00M) * 1.0M / 2.0M);
            T1Client.TP7267[125] = MathUtil.CDollar(T1Client.TP7267[103] * 2M / 3M);

            //(CRD136)
            T1Client.TP7267[104] = T1Client.TP7267.NCSum(97, 100, 123, 124, 125, 128);

            // (CRD137) =IF($TP7267[139]>0,$TP7267[104],0)
            if (T1Client.TP7267[139] > 0)
            {
                // Row 136 holds TP7267[104] only when TP7267[139] is positive; the loop subtracts
                // it from the constant deduction amount in row 137.
                T1Client.TP7267[136] = T1Client.TP7267[104];
            }
            else
            {
                T1Client.TP7267[136] = 0;
            }

            // (CRD138)
            T1Client.TP7267[133] = MathUtil.CFindPos(T1Client.TP7267[132] - T1Client.TP7267[104]);

            // ' Do loop
            RowNbr = 0;

            // TP1ScheduleN and TP7266 results feed TP7267, while
            // CalcInvestments_FindTP1NExemptions reads TP7267 and TP1012B back, so the pass
            // repeats until its two calls return equal outputs. The loop continues while they
            // differ and RowNbr is at most 10. Since RowNbr rises once per pass, there are at most
            // eleven passes.
            do
            {
                LogProcedure($"CIRCULAR CALC: T1Client.TP7267. Iteration: #{RowNbr+1}");
                // Debugging is off from the second pass on and is set again after the loop.
                if (RowNbr > 0)
                    T1Client.Debugging = false;

                // (CRD135)
                T1Client.TP7267[134] =
                    MathUtil.CFindMin(T1Client.TP7267[131], T1Client.TP7267[133]);
                // (CRD134)
                T1Client.TP7267[135] = TaxConstants.TP7267CapitalGainsDeductionAmount;
                // (CRD138) =TP7267[135]-TP7267[136]
                T1Client.TP7267[137] = MathUtil.CFindPos(T1Client.TP7267[135] - T1Client.TP7267[136]);
                // (CRD142) =FIND_POS(FIND_MIN(TP7267[137],TP7267[139]))
                T1Client.TP7267[138] = MathUtil.CFindPos(MathUtil.CFindMin(T1Client.TP7267[137], T1Client.TP7267[139]));

                // (CRD147)
                RL16Box = MathUtil.CDollar(MathUtil.CFindPos(MathUtil.CFindPos(SumRL16Box(T1Client, 1) - SumRL16Box(T1Client, 7) - SumRL16Box(T1Client, 8)) - SumRL16Box(T1Client, 21)) * .5M);

                // (CRD95)
                T1Client.TP7267[31] = T1Client.TP7267.NCSum(134, 138);
                // First call of the pass. It reads TP7267[134], set just above, and its outputs
                // drive TP1ScheduleN[12] and TP7266[32] below.
                CalcInvestments_FindTP1NExemptions(T1Client, RL15Box59s, RL16Box, ref TP1NonCapitalGainsDeductionAmount59, ref T7267CapitalGainsLossesCarryoverElig);

                // (CRD153)
                T1Client.TP1ScheduleN[12] = T1Client.TP7267[12] + RL16Box + T7267CapitalGainsLossesCarryoverElig;
                // (CRD154)
                T1Client.TP1ScheduleN[13] = T1Client.TP1ScheduleN.NCSum(5, 6, 7, 8, 9, 10, 11, 12);
                // (CRD155) =FIND_POS(T1ScheduleN[4]-T1ScheduleN[13])
                T1Client.TP1ScheduleN[14] = MathUtil.CFindPos(T1Client.TP1ScheduleN[4] - T1Client.TP1ScheduleN[13]);
                // (CRD156)
                T1Client.TP1ScheduleN[17] = T1Client.TP1NonCapitalLosses[129];
                // (CRD158)
                T1Client.TP1ScheduleN[18] = MathUtil.CFindMin(T1Client.TP7267[9], T1Client.TP1ScheduleN[12]);
                // Value for TP7266[32]: the first call's exemption amount when it is positive,
                // otherwise the ScheduleN-based amount.
                decimal TP7266R32TmpCalc = 0;
                // (CRD160)
                if (T1Client.TP1.PeekR(76) > 0 || T1Client.TP1.PeekR(77) > 0)
                {
                    // Rows 19 to 23 are filled only when TP1 row 76 or 77 holds a positive value.
                    // Otherwise they are cleared, so earlier values do not reach rows 32, 38 or
                    // the NCSum(4, 19) room checks.
                    T1Client.TP1ScheduleN[19] = T1Client.TP1ScheduleN.NCSum(17, 18);
                    T1Client.TP1ScheduleN[20] = T1Client.TP1ScheduleN[13];
                    T1Client.TP1ScheduleN[21] = T1Client.TP1ScheduleN[4];
                    // (CRD161)
                    T1Client.TP1ScheduleN[22] = MathUtil.CFindPos(T1Client.TP1ScheduleN[20] - T1Client.TP1ScheduleN[21]);
                    // (CRD162)
                    T1Client.TP1ScheduleN[23] = MathUtil.CFindPos(T1Client.TP1ScheduleN[19] - T1Client.TP1ScheduleN[22]);
                }
                else
                {
                    T1Client.TP1ScheduleN.ClearReals(19, 20, 21, 22, 23);
                }

                // (CRD163)
                if (TP1NonCapitalGainsDeductionAmount59 > 0)
                {
                    TP7266R32TmpCalc = TP1NonCapitalGainsDeductionAmount59;
                }
                else
                {
                    // (CRD165) =FIND_POS($T1ScheduleN[14]+$T1ScheduleN[23])
                    TP7266R32TmpCalc = MathUtil.CFindPos(T1Client.TP1ScheduleN[14] + T1Client.TP1ScheduleN[23]);
                }
                T1Client.TP7266[32] = TP7266R32TmpCalc;
                // (CRD166) =FIND_POS(TP7266[12]-TP7266[32])
                T1Client.TP7266[33] = MathUtil.CFindPos(T1Client.TP7266[12] - T1Client.TP7266[32]);

                // (CRD167)
                int YearsToTraverse = TaxConstants.TaxYear - 2004 + 1;
                // One adjustment row per year from 2004 through TaxConstants.TaxYear. For example,
                // a TaxYear of 2011 gives 8 rows and a CntYearsToTraverse of 6, so the loops below
                // visit indexes 0 to 6.
                int CntYearsToTraverse = YearsToTraverse - 2;
                T1Client.TP1ScheduleNAdj.GroupCount = YearsToTraverse;

                // Amount already applied by earlier rows, so each later row can use only what
                // remains.
                decimal RunningTotal = 0;
                for (int AdjRowNbr = 0; AdjRowNbr <= CntYearsToTraverse; AdjRowNbr++)
                {
                    // Each row takes the smaller of its own R[0] and the remaining room. For
                    // example, a room of 500 with rows of 300 and 400 gives R[1] values of 300 and
                    // 200.
                    TExpandingGroupRow TempRow = T1Client.TP1ScheduleNAdj[AdjRowNbr];
                    // (CRD168)
                    TempRow.R[1] = MathUtil.CFindMin(TempRow.R[0],
                        MathUtil.CFindPos(T1Client.TP1ScheduleN[13] - T1Client.TP1ScheduleN.NCSum(4, 19) - RunningTotal)
                    );
                    RunningTotal += TempRow.R[1];
                }

                // Row 37 measures the same room without RunningTotal, capped by row 36, and
                // becomes TP1[50].
                T1Client.TP1ScheduleN[37] = MathUtil.CFindMin(T1Client.TP1ScheduleN[36],
                    MathUtil.CFindPos(T1Client.TP1ScheduleN[13] - T1Client.TP1ScheduleN.NCSum(4, 19)));

                T1Client.TP1[50] = T1Client.TP1ScheduleN[37];

                T1Client.TP1ScheduleN[38] = T1Client.TP1ScheduleN.NCSum(14, 23);

                // (CRD170)
                for (int i = 0; i <= 2; i++)
                {
                    T1ScheduleNAdj = T1Client.TP1ScheduleNAdj[i];
                    // Share2Values ties column 3 of the first three adjustment rows to TP1012B
                    // rows 6, 7 and 8. ExcessLossesST sums those rows, which links this step to
                    // the exemption calls.
                    StructUtil.Share2Values(T1Client.TP1012B, 6 + i, T1ScheduleNAdj, 3);
                }
                // (CRD171)
                T1Client.TP1ScheduleN[39] = T1Client.TP1ScheduleNAdj.SumSlips(3); // the Sum of the "3'rd Columns"

                // (CRD169)
                for (int AdjRowNbr = 0; AdjRowNbr <= CntYearsToTraverse; AdjRowNbr++)
                {
                    TExpandingGroupRow TempRow = T1Client.TP1ScheduleNAdj[AdjRowNbr];
                    // Column 4 is what remains of each row's R[0] after R[1] and R[3].
                    TempRow.R[4] = MathUtil.CFindPos(TempRow.R[0] - TempRow.R[1] - TempRow.R[3]);
                }
                // (CRD172)
                T1Client.TP1ScheduleN[40] = MathUtil.CFindPos(
                    T1Client.TP1ScheduleN[36]
                    - T1Client.TP1ScheduleN[37]
                    + T1Client.TP1ScheduleN[38]
                    - T1Client.TP1ScheduleN[39]
                    );
                // Rows 30 to 35 restate rows 36, 14, 23 and 37, then take the total less the
                // applied amount; row 34 then passes into TP7266.
                T1Client.TP1ScheduleN[30] = T1Client.TP1ScheduleN[36];
                T1Client.TP1ScheduleN[31] = T1Client.TP1ScheduleN[14];
                T1Client.TP1ScheduleN[32] = T1Client.TP1ScheduleN[23];
                // (CRD175)
                T1Client.TP1ScheduleN[33] = T1Client.TP1ScheduleN.NCSum(30, 31, 32);
                T1Client.TP1ScheduleN[34] = T1Client.TP1ScheduleN[37];
                T1Client.TP1ScheduleN[35] = MathUtil.CFindPos(T1Client.TP1ScheduleN[33] - T1Client.TP1ScheduleN[34]);
                // (CRD178)
                T1Client.TP7266[34] = T1Client.TP1ScheduleN[34];
                // (CRD179)
                T1Client.TP7266[35] = T1Client.TP7266.NCSum(33, 34);

                // (CRD180)
                T1Client.TP7266[26] = T1Client.TP7266[35];
                // (CRD181)
                T1Client.TP7266[27] = T1Client.TP7266[25];
                // (CRD182)
                T1Client.TP7266[28] = T1Client.TP7266[26] - T1Client.TP7266[27];
                // (CRD183)
                T1Client.TP7266[30] = MathUtil.CFindNeg(T1Client.TP7266.Sum(28, 29));
                // (CRD184)
                T1Client.TP7266[31] = MathUtil.CFindPos(T1Client.TP7266.Sum(28, 29));

                // (CRD120)
                T1Client.TP7267[22] = T1Client.TP7266[31];

                // (CRD24)
                T1Client.TP7267[24] = T1Client.TP7267[95];

                // (CRD26)
                T1Client.TP7267[25] = T1Client.TP7267.Sum(19, 24);

                // (CRD27) =TP7267[18] - TP7267[25]
                T1Client.TP7267[27] = MathUtil.CFindPos(T1Client.TP7267[18] - T1Client.TP7267[25]);

                // (CRD141) =FIND_MINLIST(TP7267[15],TP7267[27],TP7267[31],TP7267[133])
                T1Client.TP7267[140] = MathUtil.CFindMinList(T1Client.TP7267[15], T1Client.TP7267[27],
                    T1Client.TP7267[31], T1Client.TP7267[133]);
                // (CRD143) =T657[241]
                T1Client.TP7267[141] = T1Client.T657[241];
                //=T657[83]
                T1Client.TP7267[142] = T1Client.T657[83];

                // (CRD30) =IF(TP7267[140] <= TP7267[142], TP7267[140], TP7267[142])
                if (T1Client.TP7267[140] <= T1Client.TP7267[142])
                    T1Client.TP7267[130] = T1Client.TP7267[140];
                else
                {
                    // (CRD30) =IF(TP7267[141] == TP7267[142], TP7267[140], TP7267[142])
                    if (T1Client.TP7267[141] == T1Client.TP7267[142])
                        T1Client.TP7267[130] = T1Client.TP7267[140];
                    else
                        T1Client.TP7267[130] = T1Client.TP7267[142];
                }
                // Second call of the pass. It differs from the first only through values this pass
                // changed, and the loop condition compares the two pairs.
                CalcInvestments_FindTP1NExemptions(T1Client, RL15Box59s, RL16Box, ref TP1NonCapitalGainsDeductionAmount59Recalc, ref T7267CapitalGainsLossesCarryoverEligRecalc);

                RowNbr++;

            } while (!(
                T1Client.TP7267.PeekR(134) == MathUtil.CFindMin(T1Client.TP7267[131], T1Client.TP7267[133])
                && TP1NonCapitalGainsDeductionAmount59 == TP1NonCapitalGainsDeductionAmount59Recalc
                && T7267CapitalGainsLossesCarryoverElig == T7267CapitalGainsLossesCarryoverEligRecalc
                )
                && RowNbr <= 10
            );

            // RowNbr is at least 1 after any pass, so Debugging always ends set to true.
            if (RowNbr > 0)
                T1Client.Debugging = true;
        }

        #endregion
    }
}
