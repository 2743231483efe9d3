/*
 * Fills provincial rate tables and computes provincial tax pieces for a T1 client: split-income
 * tax at a given rate, BC tax on taxable income, medical expense credits for up to three other
 * dependants, tuition transfers between client and spouse, and the provincial non-resident credit
 * total. Every method is static, takes the client as an argument and reads or writes numbered
 * fields of its groups (T1, T1Info, T1206, BC428, ProvNRTC and others) rather than keeping state
 * of its own. SetUpT1206 must run before CalcBCTax1, which reads the BC rate from group 1 of the
 * table SetUpT1206 fills. The medical and tuition routines take the table to update and a
 * TProvincialAmounts carrying the province and its thresholds, so one routine serves each
 * province.
 */
namespace Intuit.Tax.Canada.T12011.Client
{
    using System;
    using Intuit.Tax.Canada.T1.Client;
    using Intuit.Tax.Canada.T1.Util;
    using Intuit.Tax.Engine.Group;
    using ProFileTL.Client;
    using ProFileTL.Group;
    using Intuit.Tax.ProfileSupport.Util;
    using Intuit.Tax.ProfileSupport.Province;

    public partial class T12011Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder
    {
        /// <summary>
        /// Loads one group of T1206RateTable per province: R[0] gets the last entry of that
        /// province's rate array (Alberta alone takes entry 0), R[2] its dividend tax credit rate
        /// and R[1] its second dividend credit rate. Groups 0, 6 and 13 to 16 are not written here.
        /// Group 1 holds the BC values that CalcBCTax1 reads.
        /// </summary>
        public static void SetUpT1206(T12011Client T1Client)
        {
            // The count has to be set first so that index 17, the highest one assigned below,
            // exists when the groups are indexed.
            T1Client.T1206RateTable.GroupCount = 18;

            ((TSingleGroup)T1Client.T1206RateTable[10]).R[0] = TaxConstants.NFTaxRates[TaxConstants.NFTaxRates.GetUpperBound(0)];
            ((TSingleGroup)T1Client.T1206RateTable[9]).R[0] = TaxConstants.PETaxRates[TaxConstants.PETaxRates.GetUpperBound(0)];
            ((TSingleGroup)T1Client.T1206RateTable[8]).R[0] = TaxConstants.NSTaxRates[TaxConstants.NSTaxRates.GetUpperBound(0)];
            ((TSingleGroup)T1Client.T1206RateTable[7]).R[0] = TaxConstants.NBTaxRates[TaxConstants.NBTaxRates.GetUpperBound(0)];
            ((TSingleGroup)T1Client.T1206RateTable[5]).R[0] = TaxConstants.ONTaxRates[TaxConstants.ONTaxRates.GetUpperBound(0)];
            ((TSingleGroup)T1Client.T1206RateTable[4]).R[0] = TaxConstants.MBTaxRates[TaxConstants.MBTaxRates.GetUpperBound(0)];
            ((TSingleGroup)T1Client.T1206RateTable[3]).R[0] = TaxConstants.SKTaxRates[TaxConstants.SKTaxRates.GetUpperBound(0)];
            ((TSingleGroup)T1Client.T1206RateTable[2]).R[0] = TaxConstants.ABTaxRates[0];
            ((TSingleGroup)T1Client.T1206RateTable[1]).R[0] = TaxConstants.BCTaxRates[TaxConstants.BCTaxRates.GetUpperBound(0)];
            ((TSingleGroup)T1Client.T1206RateTable[11]).R[0] = TaxConstants.YTTaxRates[TaxConstants.YTTaxRates.GetUpperBound(0)];
            ((TSingleGroup)T1Client.T1206RateTable[12]).R[0] = TaxConstants.NTTaxRates[TaxConstants.NTTaxRates.GetUpperBound(0)];
            ((TSingleGroup)T1Client.T1206RateTable[17]).R[0] = TaxConstants.NUTaxRates[TaxConstants.NUTaxRates.GetUpperBound(0)];
            ((TSingleGroup)T1Client.T1206RateTable[10]).R[2] = TaxConstants.NFDividendTaxCreditRate;
            ((TSingleGroup)T1Client.T1206RateTable[9]).R[2] = TaxConstants.PEDividendTaxCreditRate;
            ((TSingleGroup)T1Client.T1206RateTable[8]).R[2] = TaxConstants.NSDividendTaxCreditRate;
            ((TSingleGroup)T1Client.T1206RateTable[7]).R[2] = TaxConstants.NBDividendTaxCreditRate;
            ((TSingleGroup)T1Client.T1206RateTable[5]).R[2] = TaxConstants.ONDividendTaxCreditRate;
            ((TSingleGroup)T1Client.T1206RateTable[4]).R[2] = TaxConstants.MBDividendTaxCreditRate;
            ((TSingleGroup)T1Client.T1206RateTable[3]).R[2] = TaxConstants.SKDividendTaxCreditRate;
            ((TSingleGroup)T1Client.T1206RateTable[2]).R[2] = TaxConstants.ABDividendTaxCreditRate;
            ((TSingleGroup)T1Client.T1206RateTable[1]).R[2] = TaxConstants.BCDividendTaxCreditRate;
            ((TSingleGroup)T1Client.T1206RateTable[11]).R[2] = TaxConstants.YTDividendTaxCreditRate;
            ((TSingleGroup)T1Client.T1206RateTable[12]).R[2] = TaxConstants.NTDividendTaxCreditRate;
            ((TSingleGroup)T1Client.T1206RateTable[17]).R[2] = TaxConstants.NUDividendTaxCreditRate;


            ((TSingleGroup)T1Client.T1206RateTable[9]).R[1] = TaxConstants.PEDividendTaxCreditRate2;
            ((TSingleGroup)T1Client.T1206RateTable[8]).R[1] = TaxConstants.NSDividendTaxCreditRate2;
            ((TSingleGroup)T1Client.T1206RateTable[7]).R[1] = TaxConstants.NBDividendTaxCreditRate2;
            ((TSingleGroup)T1Client.T1206RateTable[5]).R[1] = TaxConstants.ONDividendTaxCreditRate2;
            ((TSingleGroup)T1Client.T1206RateTable[4]).R[1] = TaxConstants.MBDividendTaxCreditRate2;
            ((TSingleGroup)T1Client.T1206RateTable[3]).R[1] = TaxConstants.SKDividendTaxCreditRate2;
            ((TSingleGroup)T1Client.T1206RateTable[2]).R[1] = TaxConstants.ABDividendTaxCreditRate2;
            ((TSingleGroup)T1Client.T1206RateTable[1]).R[1] = TaxConstants.BCDividendTaxCreditRate2;
            ((TSingleGroup)T1Client.T1206RateTable[11]).R[1] = TaxConstants.YTDividendTaxCreditRate2;
            ((TSingleGroup)T1Client.T1206RateTable[12]).R[1] = TaxConstants.NTDividendTaxCreditRate2;
            ((TSingleGroup)T1Client.T1206RateTable[17]).R[1] = TaxConstants.NUDividendTaxCreditRate2;
            ((TSingleGroup)T1Client.T1206RateTable[10]).R[1] = TaxConstants.NFDividendTaxCreditRate2;

        }

        /// <summary>
        /// Returns the split-income amount times Rate percent, through CDollar. For example, a base
        /// of 2,000 at a Rate of 10 gives 2000 * 10 / 100 = 200.
        /// </summary>
        public static decimal ProvincialSplitIncomeTax(T12011Client T1Client, T1Province AProvince, decimal Rate)
        {
            // The base amount is always taken from field 2 of the client's T1206 group, whichever
            // province is asked for.
            TSingleGroup ProvSchK = T1Client.T1206;

            decimal ProvincialSplitIncomeTax;
            // Only when the requested province's number equals the one stored in T1Info.B[11] does
            // the calculation leave a trace in T1206; any other province gets the same figure
            // without changing the group.
            if ((int)AProvince == T1Client.T1Info.B[11])
            {
                // Fields 15 to 17 keep the base, the rate and the result, so the return value can
                // be read back from the group later.
                ProvSchK[15] = ProvSchK[2];
                ProvSchK[16] = Rate;
                ProvSchK[17] = MathUtil.CDollar(ProvSchK[15] * ProvSchK[16] / 100);
                ProvincialSplitIncomeTax = ProvSchK[17];
            }
            else
            {
                // Same formula as above but kept in a local only, so calling this for other
                // provinces never overwrites fields 15 to 17.
                ProvincialSplitIncomeTax = MathUtil.CDollar(ProvSchK[2] * Rate / 100);
            }
            return ProvincialSplitIncomeTax;
        }

        /// <summary>
        /// Builds BC tax: taxable income into BC428[1], graduated tax into field 33, split-income
        /// tax into field 34 and their total into field 35. SetUpT1206 has to run first, because
        /// field 34 uses the BC rate from rate table group 1.
        /// </summary>
        public static void CalcBCTax1(T12011Client T1Client)
        {
            TSingleGroup ProvinceBC = T1Client.BC428;

            // Copies the federal taxable income field T1[133]; everything else in BC428 in this
            // method derives from it.
            ProvinceBC[1] = T1Client.T1[133];
            // The bracket thresholds, tax at each threshold and rates are passed together with
            // BC428Toni, and BC428Toni is what the next line sums, so these two lines must stay in
            // this order.
            T1TaxUtil.CalcTaxOnTaxableIncome(ProvinceBC[1], T1Client.BC428Toni, TaxConstants.BCTaxIncomeThreshold, TaxConstants.BCTaxTaxOnIncomeThreshold, TaxConstants.BCTaxRates);
            // Totals field 6 over BC428Toni's groups with SumSlips.
            ProvinceBC[33] = T1Client.BC428Toni.SumSlips(6);
            // T1Province.BC pairs with rate table group 1, matching where SetUpT1206 stores the BC
            // rate.
            ProvinceBC[34] = ProvincialSplitIncomeTax(T1Client, T1Province.BC, T1Client.T1206RateTable[1].R[0]);
            // For example, 5,000 in field 33 and 200 in field 34 leave 5,200 in field 35.
            ProvinceBC[35] = ProvinceBC.Sum(33, 34);
        }

        /// <summary>
        /// Sets field 3 of a dependant's medical line from its expenses (field 0) less its
        /// threshold (field 2), through CFindPos.
        /// </summary>
        private static void CalcProvMedicalExpenseOtherDependantTotal(T12011Client T1Client, TSingleGroup ProvMedicalItem, TProvincialAmounts AProvincialAmounts)
        {
            // The province is stored as an int in TProvincialAmounts, so it is turned back into
            // the enum for the switch.
            T1Province ActiveProv = (T1Province)Enum.ToObject(typeof(T1Province), AProvincialAmounts.Province);
            switch (ActiveProv)
            {
                // These seven provinces take the reduced amount with no cap on it.
                case T1Province.AB:
                case T1Province.MB:
                case T1Province.NB:
                case T1Province.NS:
                case T1Province.PE:
                case T1Province.NL:
                case T1Province.NU:
                    // For example, 3,000 of expenses against a 600 threshold gives 3000 - 600 =
                    // 2,400.
                    ProvMedicalItem[3] = MathUtil.CFindPos(ProvMedicalItem[0] - ProvMedicalItem[2]);
                    break;
                default:
                    // Every other province also passes the result through CFindMin with
                    // MedicalExpenseThresholdOtherDependants, so a cap of 2,000 would turn the
                    // 2,400 above into 2,000.
                    ProvMedicalItem[3] = MathUtil.CFindMin(MathUtil.CFindPos(ProvMedicalItem[0] - ProvMedicalItem[2]), AProvincialAmounts.MedicalExpenseThresholdOtherDependants);
                    break;
            }
        }
        // Calculate part 2 of medical expenses for provincial NRTC table.
        public static void CalcProvincialNRTCPart2MED(T12011Client T1Client, T12011Client T1Spouse, TSingleGroup ProvNRTC, TExpandingGroup ProvMedicalExpenses, TProvincialAmounts AProvincialAmounts)
        {
            // Field 30 holds the claimed expenses; Ontario reads field 48 of T1MedicalExpenses,
            // all other provinces read field 28.
            if (AProvincialAmounts.Province != (int)T1Province.ON)
            {
                ProvNRTC[30] = T1Client.T1MedicalExpenses[28];
            }
            else
            {
                ProvNRTC[30] = T1Client.T1MedicalExpenses[48];
            }
            // The threshold is the net-income percentage from TaxConstants applied to T1[120] plus
            // Bankrupt.NCSum(10, 20), then limited by the province's MedicalExpenseThreshold with
            // CFindMin.
            decimal ProvMedicalExpenseThreshold;
            if (T1Spouse != null)
            {
                // When Bankrupt fields 18 and 28 add up to more than zero, the capped threshold is
                // passed through CMulDiv with T1[120] and the combined base; with a T1[120] of
                // 40,000 and a combined base of 50,000 that is the ratio 40,000 to 50,000.
                if (T1Client.Bankrupt.NCSum(18, 28) > 0)
                {
                    ProvMedicalExpenseThreshold = MathUtil.CMulDiv(MathUtil.CFindMin(MathUtil.CDollar((T1Client.T1[120] + T1Client.Bankrupt.NCSum(10, 20)) * TaxConstants.MedicalExpensePercentageOfNetIncome), AProvincialAmounts.MedicalExpenseThreshold), T1Client.T1[120], (T1Client.T1[120] + T1Client.Bankrupt.NCSum(10, 20)));
                }
                else
                {
                    ProvMedicalExpenseThreshold = MathUtil.CFindMin(MathUtil.CDollar((T1Client.T1[120] + T1Client.Bankrupt.NCSum(10, 20)) * TaxConstants.MedicalExpensePercentageOfNetIncome), AProvincialAmounts.MedicalExpenseThreshold);
                }
            }
            else
            {
                // Without a spouse, a T1Info.B[10] of 1 or 2, or one equal to F3 while T1Info[0]
                // is above zero, uses T1[120] alone: no Bankrupt amounts, no scaling and no
                // CDollar on the product.
                if (IsByteInArray(T1Client.T1Info.B[10], new byte[] { 1, 2 }) || (T1Client.T1Info.B[10] == T1Client.F3 && T1Client.T1Info[0] > 0))
                {
                    ProvMedicalExpenseThreshold = MathUtil.CFindMin(T1Client.T1[120] * TaxConstants.MedicalExpensePercentageOfNetIncome, AProvincialAmounts.MedicalExpenseThreshold);
                }
                else
                {
                    // Otherwise the no-spouse case is worked out exactly as in the spouse branch
                    // above.
                    if (T1Client.Bankrupt.NCSum(18, 28) > 0)
                    {
                        ProvMedicalExpenseThreshold = MathUtil.CMulDiv(MathUtil.CFindMin(MathUtil.CDollar((T1Client.T1[120] + T1Client.Bankrupt.NCSum(10, 20)) * TaxConstants.MedicalExpensePercentageOfNetIncome), AProvincialAmounts.MedicalExpenseThreshold), T1Client.T1[120], (T1Client.T1[120] + T1Client.Bankrupt.NCSum(10, 20)));
                    }
                    else
                    {
                        ProvMedicalExpenseThreshold = MathUtil.CFindMin(MathUtil.CDollar((T1Client.T1[120] + T1Client.Bankrupt.NCSum(10, 20)) * TaxConstants.MedicalExpensePercentageOfNetIncome), AProvincialAmounts.MedicalExpenseThreshold);
                    }
                }
            }
            // When T1[33] is negative and T1[100] exceeds it, the threshold is rebuilt from
            // T1[100] instead. Subtracting a negative T1[33] adds its size back, so a T1[33] of
            // -500 raises the base by 500. T1[117] and T1[119] are taken off and
            // Bankrupt.NCSum(10, 20) is added. This branch skips CDollar.
            if (T1Client.T1[33] < 0 && T1Client.T1[100] > T1Client.T1[33])
            {
                ProvNRTC[31] = MathUtil.CFindMin((T1Client.T1[100] + -T1Client.T1[33] - T1Client.T1[117] - T1Client.T1[119] + T1Client.Bankrupt.NCSum(10, 20)) * TaxConstants.MedicalExpensePercentageOfNetIncome, AProvincialAmounts.MedicalExpenseThreshold);
            }
            else
            {
                ProvNRTC[31] = MathUtil.CDollar(ProvMedicalExpenseThreshold);
            }
            // Field 32 is the claimed expenses in field 30 less the threshold in field 31, through
            // CFindPos.
            ProvNRTC[32] = MathUtil.CFindPos(ProvNRTC[30] - ProvNRTC[31]);
            TSingleGroup ProvNRTCLine;
            // There are exactly three dependant slots, each mapped to a fixed group index from 0
            // to 2. When a slot has no name, its group is deleted (or blanked) so that no stale amounts remain.
            if (T1Client.T1MedicalTableDependantsOther[0].S[0] != "")
            {
                // Dependant slot 0 always maps to group 0; the group is reused if present and
                // otherwise added, which makes it index 0 only because the table is then empty.
                if (ProvMedicalExpenses.GroupCount >= 1)
                {
                    ProvNRTCLine = ProvMedicalExpenses[0];
                }
                else
                {
                    ProvNRTCLine = ProvMedicalExpenses[ProvMedicalExpenses.AddGroup()];
                }
            }
            else
            {
                if (ProvMedicalExpenses.GroupCount >= 1)
                {
                    // Deleting group 0 would move the later dependants' groups down one place,
                    // so it is only blanked while a later slot is named.
                    if (string.IsNullOrEmpty(T1Client.T1MedicalTableDependantsOther[1].S[0]) && string.IsNullOrEmpty(T1Client.T1MedicalTableDependantsOther[2].S[0]))
                    {
                        ProvMedicalExpenses.DeleteGroup(0);
                    }
                    else
                    {
                        // Blanking keeps group 0 in place, so slots 1 and 2 still find their
                        // groups at indexes 1 and 2.
                        ProvMedicalExpenses[0].S[0] = "";
                        ProvMedicalExpenses[0][0] = 0;
                        ProvMedicalExpenses[0][1] = 0;
                        ProvMedicalExpenses[0][2] = 0;
                        ProvMedicalExpenses[0][3] = 0;
                    }
                }
                ProvNRTCLine = null;
            }
            // ProvNRTCLine is null for an unnamed slot, so the fill-in below runs only for named
            // dependants.
            if (ProvNRTCLine != null)
            {
                ProvNRTCLine.S[0] = T1Client.T1MedicalTableDependantsOther[0].S[0];
                // When T1MedicalExpenses.B[1] equals F1 the dependant's expenses are entered as
                // zero, but the line is still kept and named.
                if (T1Client.T1MedicalExpenses.B[1] != T1Client.F1)
                {
                    if (AProvincialAmounts.Province != (int)T1Province.ON)
                    {
                        ProvNRTCLine[0] = T1Client.T1MedicalExpenses[9];
                    }
                    else
                    {
                        // Ontario takes the dependant's expenses from its own T1MedicalExpenses
                        // fields: 54, 60 and 66 for slots 0 to 2, against 9, 13 and 17 for other
                        // provinces.
                        ProvNRTCLine[0] = T1Client.T1MedicalExpenses[54];
                    }
                }
                else
                {
                    ProvNRTCLine[0] = 0;
                }
                // Field 1 is the dependant's amount from R[1] of the dependant entry and feeds the
                // threshold in the next line.
                ProvNRTCLine[1] = T1Client.T1MedicalTableDependantsOther[0].R[1];
                // This threshold uses a literal 0.03 rather than the TaxConstants percentage used
                // above; a field 1 of 20,000 gives 600 unless MedicalExpenseThreshold is lower.
                ProvNRTCLine[2] = MathUtil.CFindMin(ProvNRTCLine[1] * 0.03M, AProvincialAmounts.MedicalExpenseThreshold);
                // Field 3 is filled by the helper, which caps it for some provinces only.
                CalcProvMedicalExpenseOtherDependantTotal(T1Client, ProvNRTCLine, AProvincialAmounts);
            }
            // Slot 1 follows the same pattern at group index 1.
            if (!string.IsNullOrEmpty(T1Client.T1MedicalTableDependantsOther[1].S[0]))
            {
                if (ProvMedicalExpenses.GroupCount >= 2)
                {
                    ProvNRTCLine = ProvMedicalExpenses[1];
                }
                else
                {
                    ProvNRTCLine = ProvMedicalExpenses[ProvMedicalExpenses.AddGroup()];
                }
            }
            else
            {
                // Unlike slot 0, an unnamed slot 1 has its group deleted outright, with no
                // blanking.
                if (ProvMedicalExpenses.GroupCount >= 2)
                {
                    ProvMedicalExpenses.DeleteGroup(1);
                }
                ProvNRTCLine = null;
            }
            if (ProvNRTCLine != null)
            {
                ProvNRTCLine.S[0] = T1Client.T1MedicalTableDependantsOther[1].S[0];
                if (T1Client.T1MedicalExpenses.B[2] != T1Client.F1)
                {
                    if (AProvincialAmounts.Province != (int)T1Province.ON)
                    {
                        ProvNRTCLine[0] = T1Client.T1MedicalExpenses[13];
                    }
                    else
                    {
                        ProvNRTCLine[0] = T1Client.T1MedicalExpenses[60];
                    }
                }
                else
                {
                    ProvNRTCLine[0] = 0;
                }
                ProvNRTCLine[1] = T1Client.T1MedicalTableDependantsOther[1].R[1];
                ProvNRTCLine[2] = MathUtil.CFindMin(ProvNRTCLine[1] * 0.03M, AProvincialAmounts.MedicalExpenseThreshold);
                CalcProvMedicalExpenseOtherDependantTotal(T1Client, ProvNRTCLine, AProvincialAmounts);
            }
            // Slot 2 follows the same pattern at group index 2.
            if (!string.IsNullOrEmpty(T1Client.T1MedicalTableDependantsOther[2].S[0]))
            {
                if (ProvMedicalExpenses.GroupCount >= 3)
                {
                    ProvNRTCLine = ProvMedicalExpenses[2];
                }
                else
                {
                    ProvNRTCLine = ProvMedicalExpenses[ProvMedicalExpenses.AddGroup()];
                }
            }
            else
            {
                if (ProvMedicalExpenses.GroupCount >= 3)
                {
                    ProvMedicalExpenses.DeleteGroup(2);
                }
                ProvNRTCLine = null;
            }
            if (ProvNRTCLine != null)
            {
                ProvNRTCLine.S[0] = T1Client.T1MedicalTableDependantsOther[2].S[0];
                if (T1Client.T1MedicalExpenses.B[3] != T1Client.F1)
                {
                    if (AProvincialAmounts.Province != (int)T1Province.ON)
                    {
                        ProvNRTCLine[0] = T1Client.T1MedicalExpenses[17];
                    }
                    else
                    {
                        ProvNRTCLine[0] = T1Client.T1MedicalExpenses[66];
                    }
                }
                else
                {
                    ProvNRTCLine[0] = 0;
                }
                ProvNRTCLine[1] = T1Client.T1MedicalTableDependantsOther[2].R[1];
                ProvNRTCLine[2] = MathUtil.CFindMin(ProvNRTCLine[1] * 0.03M, AProvincialAmounts.MedicalExpenseThreshold);
                CalcProvMedicalExpenseOtherDependantTotal(T1Client, ProvNRTCLine, AProvincialAmounts);
            }
        }

        /// <summary>
        /// Shares CreditsToApply among the dependants' tuition lines, storing each line's transfer
        /// in field 2 and the sum in ProvNRTC[25]. CreditsToApply is passed by reference, so the
        /// caller gets back whatever remains after the transfers.
        /// </summary>
        public static void CalcDependantTuitionTransfer(T12011Client T1Client, T12011Client T1Spouse, TSingleGroup ProvNRTC, TExpandingGroup ProvTuitionEducationTable, TExpandingGroup SpouseProvTuitionEducationTable, TProvincialAmounts AProvincialAmounts, ref decimal CreditsToApply, bool LowerNet)
        {
            //DEDUCT TRANSFERS TO OTHER DEPENDENTS FROM CREDITS AVAILABLE
            for (int i = (ProvTuitionEducationTable.GroupCount - 1); i >= 0; i--)
            {
                // The first pass, in reverse order, takes flagged lines off the credits up front,
                // using the field 2 values they held on entry.
                TSingleGroup TuitionLine = ProvTuitionEducationTable[i];
                // Bit 0x1 of RF[2] marks a line whose amount is reserved before the others are
                // shared out.
                if ((TuitionLine.RF[2] & 0x1) != 0)
                {
                    CreditsToApply = MathUtil.CFindPos(CreditsToApply - TuitionLine[2]);
                }
            }
            // The second pass goes in table order, so earlier lines are served first while credits
            // last.
            for (int i = 0; i < ProvTuitionEducationTable.GroupCount; i++)
            {
                TSingleGroup TuitionLine = ProvTuitionEducationTable[i];
                decimal IndicatorSum = 0;
                // FindLinkSingle gives this line's entry in the client's dependant table, or null
                // when none is linked.
                TSingleGroup DepTableLine = TuitionLine.FindLinkSingle(T1Client.T1DependantTable);
                if (T1Spouse != null && DepTableLine != null)
                {
                    // With a spouse, DepTableLine is replaced by the spouse's entry with the same
                    // SlipNo, so field 20 read further down comes from the spouse's entry; if that
                    // entry is missing, field 20 is not read at all.
                    DepTableLine = T1Spouse.T1DependantTable[DepTableLine.SlipNo];
                    if (DepTableLine != null)
                    {
                        TSingleGroup SpouseTuitionLine = DepTableLine.FindLinkSingle(SpouseProvTuitionEducationTable);
                        if (SpouseTuitionLine != null)
                        {
                            // When LowerNet is true the spouse's tuition amount counts whether or
                            // not it is flagged; otherwise only a flagged spouse line counts.
                            if ((LowerNet) || ((SpouseTuitionLine.RF[2] & 0x1) != 0))
                            {
                                // This assigns rather than adds, and it is the first contribution
                                // to the sum.
                                IndicatorSum = SpouseTuitionLine[2];
                            }
                        }
                        // The spouse's own tuition table entry for the same dependant also counts.
                        TSingleGroup Student = DepTableLine.FindLinkSingle(T1Spouse.T1TuitionEducationTable);
                        if (Student != null)
                        {
                            IndicatorSum += Student[2];
                        }
                    }
                }
                if (DepTableLine != null)
                {
                    IndicatorSum = IndicatorSum + DepTableLine[20];
                }
                // A nonzero sum means the dependant already has an amount from the spouse's side
                // or in field 20, so this line is set to zero.
                if (IndicatorSum == 0)
                {
                    // The smaller of the credits left and the line's field 1 is prorated by
                    // T1Calc[4] over DaysInYear. With 3,000 left and 5,000 in field 1 the amount
                    // is 3,000, kept whole when T1Calc[4] equals DaysInYear and halved when it is
                    // half of it.
                    TuitionLine[2] = MathUtil.CDollar(MathUtil.CFindMin(CreditsToApply, TuitionLine[1]) * T1Client.T1Calc[4] / TaxConstants.DaysInYear);
                }
                else
                {
                    TuitionLine[2] = 0;
                }
                // Flagged lines were already deducted in the first pass, so only unflagged lines
                // reduce the credits here.
                if ((TuitionLine.RF[2] & 0x1) == 0)
                {
                    CreditsToApply = MathUtil.CFindPos(CreditsToApply - TuitionLine[2]);
                }
            }
            // The total of field 2 over every line, flagged or not, becomes ProvNRTC[25].
            ProvNRTC[25] = MathUtil.CDollar(ProvTuitionEducationTable.SumSlips(2));
        }

        // Calc part 2 of table 224: tuition and education for provincial NRTC
        public static decimal CalcProvincialTuitionEducation_CalcTaxableIncome(TSingleGroup Prov428, int Line37Field, decimal LowTaxBracketAmount, decimal TaxableIncomeAmount, decimal TaxRate)
        {
            decimal CalcTaxableIncome;
            // Taxable income at or below the low bracket amount is returned as it is, and Prov428
            // is not read at all.
            if (TaxableIncomeAmount <= LowTaxBracketAmount)
            {
                CalcTaxableIncome = TaxableIncomeAmount;
            }
            else
            {
                // Above the bracket, income is worked back from the tax in Prov428[Line37Field]
                // with CMulDiv by 100 over TaxRate; tax of 1,000 at a rate of 10 gives 10,000.
                CalcTaxableIncome = MathUtil.CDollar(MathUtil.CMulDiv(Prov428[Line37Field], 100, TaxRate));
            }
            return CalcTaxableIncome;
        }

        /// <summary>
        /// Counts the children whose B[1] is not 1 and whose B[2] is 1; an empty table gives 0.
        /// </summary>
        public static int NumberofYoungChildren(TExpandingGroup ChildTable, decimal DateOfDeparture)
        {
            int YoungChildren = 0;
            for (int i = 0; i < ChildTable.GroupCount; i++)
            {
                TSingleGroup Child = ChildTable[i];
                // A nonzero DateOfDeparture fails this test for every child, so the result is then
                // always 0.
                if (Child.B[1] != 1 && Child.B[2] == 1 && DateOfDeparture == 0)
                {
                    YoungChildren++;
                }
            }
            return YoungChildren;
        }

        /// <summary>
        /// Fills ProvNRTC[35] with the sum of credit fields that applies to the return's category,
        /// then applies the rate in field 36 and totals the result into field 47.
        /// </summary>
        public static void FinishProvincialNRTC(T12011Client T1Client, TSingleGroup ProvNRTC, TSingleGroup ProvS11)
        {
            // Calc Provincial Non-resident deduction= Total Prov NRTC * non-resident factor
            bool PrevDebug = T1Client.Debugging;
            // Debugging is switched off for the calculation and put back to its saved value at the
            // end.
            T1Client.Debugging = false;
            // This test comes first, so a return that also meets the next test still gets zero.
            if (T1Client.T1.B[6] == T1Client.F15 || T1Client.T1Info.B[28] == T1Client.F3) // NR "other"
            {
                ProvNRTC[35] = 0;
            }
            else
            {
                // Only below 90 in NonResident[3] does this limited set apply; ProvS11[1] caps
                // field 24 with CFindMin and is not read in any other branch.
                if ((T1Client.T1.B[6] == T1Client.F13 || T1Client.T1Info.B[28] == T1Client.F1) && T1Client.NonResident[3] < 90)  // NR
                {
                    ProvNRTC[35] = ProvNRTC.NCSum(16, 17, 18, 21, 23, 62) + MathUtil.CFindMin(ProvNRTC[24], ProvS11[1]);
                }
                else
                {
                    // "PROVINCIAL_BC"
                    if (T1Client.T1.B[6] == T1Client.F9)
                    {
                        // Each province branch adds RC269[10] to its own field list. The shared
                        // list is 1, 2, 5, 8, 11, 14 to 26, 34 and 62; BC adds fields 27 and 49.
                        ProvNRTC[35] = ProvNRTC.NCSum(1, 2, 5, 8, 11, 14, 15, 16, 17, 18, 19, 20, 21, 22, 23, 24, 25, 26, 27, 34, 49, 62) + T1Client.RC269[10];
                    }
                    else
                    {
                        // "PROVINCIAL_ON"
                        if (T1Client.T1.B[6] == T1Client.F5)
                        {
                            // Ontario, Saskatchewan and Quebec each add field 28 to the shared
                            // list.
                            ProvNRTC[35] = ProvNRTC.NCSum(1, 2, 5, 8, 11, 14, 15, 16, 17, 18, 19, 20, 21, 22, 23, 24, 25, 26, 28, 34, 62) + T1Client.RC269[10];
                        }
                        else
                        {
                            // "PROVINCIAL_MB"
                            if (T1Client.T1.B[6] == T1Client.F4)
                            {
                                // Manitoba adds fields 28, 52, 55, 56 and 60.
                                ProvNRTC[35] = ProvNRTC.NCSum(1, 2, 5, 8, 11, 14, 15, 16, 17, 18, 19, 20, 21, 22, 23, 24, 25, 26, 28, 34, 52, 55, 56, 60, 62) + T1Client.RC269[10];
                            }
                            else
                            {
                                // "PROVINCIAL_SK"
                                if (T1Client.T1.B[6] == T1Client.F2)
                                {
                                    ProvNRTC[35] = ProvNRTC.NCSum(1, 2, 5, 8, 11, 14, 15, 16, 17, 18, 19, 20, 21, 22, 23, 24, 25, 26, 28, 34, 62) + T1Client.RC269[10];
                                }
                                else
                                {
                                    // "PROVINCIAL_PE"
                                    if (T1Client.T1.B[6] == T1Client.F10)
                                    {
                                        // PEI adds fields 28, 57 and 58.
                                        ProvNRTC[35] = ProvNRTC.NCSum(1, 2, 5, 8, 11, 14, 15, 16, 17, 18, 19, 20, 21, 22, 23, 24, 25, 26, 28, 34, 57, 58, 62) + T1Client.RC269[10];
                                    }
                                    else
                                    {
                                        // "PROVINCIAL_NS"
                                        if (T1Client.T1.B[6] == T1Client.F8)
                                        {
                                            // Nova Scotia adds fields 29 and 49.
                                            ProvNRTC[35] = ProvNRTC.NCSum(1, 2, 5, 8, 11, 14, 15, 16, 17, 18, 19, 20, 21, 22, 23, 24, 25, 26, 29, 34, 49, 62) + T1Client.RC269[10];
                                        }
                                        else
                                        {
                                            // "PROVINCIAL_YT"
                                            if (T1Client.T1.B[6] == T1Client.F17)
                                            {
                                                // Yukon adds fields 49 and 55.
                                                ProvNRTC[35] = ProvNRTC.NCSum(1, 2, 5, 8, 11, 14, 15, 16, 17, 18, 19, 20, 21, 22, 23, 24, 25, 26, 34, 49, 55, 62) + T1Client.RC269[10];
                                            }
                                            else
                                            {
                                                // "PROVINCIAL_NF"
                                                if (T1Client.T1.B[6] == T1Client.F11)
                                                {
                                                    // Newfoundland is the only list that leaves out
                                                    // fields 14 and 15; it adds 28, 50, 51, 52 and 54.
                                                    ProvNRTC[35] = ProvNRTC.NCSum(1, 2, 5, 8, 11, 16, 17, 18, 19, 20, 21, 22, 23, 24, 25, 26, 28, 34, 50, 51, 52, 54, 62) + T1Client.RC269[10];
                                                }
                                                else
                                                {
                                                    // "PROVINCIAL_QC"
                                                    if (T1Client.T1.B[6] == T1Client.F1)
                                                    {
                                                        ProvNRTC[35] = ProvNRTC.NCSum(1, 2, 5, 8, 11, 14, 15, 16, 17, 18, 19, 20, 21, 22, 23, 24, 25, 26, 28, 34, 62) + T1Client.RC269[10];
                                                    }
                                                    else
                                                    {
                                                        // "PROVINCIAL_NB"
                                                        if (T1Client.T1.B[6] == T1Client.F3)
                                                        {
                                                            // New Brunswick adds field 9.
                                                            ProvNRTC[35] = ProvNRTC.NCSum(1, 2, 5, 8, 9, 11, 14, 15, 16, 17, 18, 19, 20, 21, 22, 23, 24, 25, 26, 34, 62) + T1Client.RC269[10];
                                                        }
                                                        else
                                                        {
                                                            // PROVINCIAL_AB, PROVINCIAL_NL, PROVINCIAL_NT, PROVINCIAL_NU
                                                            ProvNRTC[35] = ProvNRTC.NCSum(1, 2, 5, 8, 11, 14, 15, 16, 17, 18, 19, 20, 21, 22, 23, 24, 25, 26, 34, 62) + T1Client.RC269[10];
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Field 36 is a percentage: 10,000 in field 35 at 5 in field 36 gives 500.
            ProvNRTC[37] = MathUtil.CDollar(ProvNRTC[35] * ProvNRTC[36] / 100);
            // Field 47 adds field 46 to the reduced credit in field 37.
            ProvNRTC[47] = ProvNRTC.NCSum(37, 46);
            // Restores Debugging to the value saved before the calculation.
            T1Client.Debugging = PrevDebug;
        }
    }
}
