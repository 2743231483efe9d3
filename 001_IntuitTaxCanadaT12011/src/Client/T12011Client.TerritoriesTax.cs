/*
 * Fills the territorial tax form structures YT428, NT428 and NU428 for one return by chained cell
 * assignments, where each cell comes from earlier cells, from federal structures such as T1,
 * Schedule1, T691 and T2203Income, and from rate constants in TaxConstants. CalcNTTax1 and
 * CalcNUTax1 compute tax on taxable income plus split-income tax into a subtotal. CalcNTNRTC and
 * CalcNUNRTC then compute non-refundable credits for a client alone or for a client and spouse,
 * threading a running tax-payable figure through each step by ref. CalcYTTax2 and CalcNTTax2 read
 * the credit total back from cell 47 of the NRTC structure and apply further credits. The NRTC
 * methods read the subtotal that Tax1 writes, so Tax1 has to run first for each territory.
 */
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.ProfileSupport.Province;
using Intuit.Tax.ProfileSupport.Util;
using ProFileTL.Client;

namespace Intuit.Tax.Canada.T12011.Client
{
    public partial class T12011Client : Intuit.Tax.Canada.T1.Client.T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder
    {
        /// <summary>
        /// Completes YT428 from the tax in cell 34 and the credit total: it subtracts credits, adds
        /// the minimum tax carryover, adds a surtax above TaxConstants.YTSurtaxBase, subtracts a
        /// foreign tax credit, then applies a low-income reduction capped at 80% of tax, and
        /// finally calls CalcYT432Part1. When AMultipleJurisdictions is false it also writes a
        /// split-income figure into T1[313].
        /// </summary>
        public static void CalcYTTax2(T12011Client T1Client
            , bool AMultipleJurisdictions
)
        {
            // Cell 47 of YT428NRTC must already hold the non-refundable credit total, because this
            // method only copies it.
            T1Client.YT428[35] = T1Client.YT428NRTC[47];
            // Dividend credit uses two rate constants from TaxConstants and the credit table
            // YTCredits; the final argument is passed as 0.
            T1Client.YT428[39] = CalculateProvincialDividends(T1Client, T1Client.YTCredits, T1Province.YT, TaxConstants.YTDividendTaxCreditRate, TaxConstants.YTDividendTaxCreditRate2, 0.0m);
            T1Client.YT428[40] = T1Client.Schedule1[13];
            T1Client.YT428[41] = TaxConstants.YTOverseasEmploymentTaxCreditRate;
            // Rate is a percentage, so dividing by 100 turns it into a fraction; for example 1,000
            // at a rate of 2 gives 20 before CDollar.
            T1Client.YT428[42] = MathUtil.CDollar((T1Client.YT428[40] * T1Client.YT428[41] / 100));
            T1Client.YT428[43] = T1Client.Schedule1[12];
            T1Client.YT428[44] = TaxConstants.YTMinimumTaxCarryOverRate;
            T1Client.YT428[45] = MathUtil.CDollar((T1Client.YT428[43] * T1Client.YT428[44] / 100));
            // Total of the four credits (35 base credits, 39 dividends, 42 overseas employment, 45
            // minimum tax carryover) that is taken off the tax in cell 34.
            T1Client.YT428[46] = T1Client.YT428.NCSum(35, 39, 42, 45)
                ;
            T1Client.YT428[47] = MathUtil.CFindPos(T1Client.YT428[34] - T1Client.YT428[46]);
            // Carryover input is taken from T691[154] only when T691[122] is positive; otherwise
            // cell 114 is set to 0 so cell 48 never reuses a value from an earlier pass.
            if (T1Client.T691[122] > 0)
            {
                T1Client.YT428[114] = T1Client.T691[154];
            }
            else
            {
                T1Client.YT428[114] = 0;
            }
            T1Client.YT428[115] = TaxConstants.YTMinimumTaxCarryOverRate;
            // CSafeDivide is used with a fixed divisor of 100, so the product of amount and rate
            // becomes a percentage share.
            T1Client.YT428[48] = MathUtil.CSafeDivide((T1Client.YT428[114] * T1Client.YT428[115]), 100);
            // Same sum of cells 47 and 48 goes into both cell 49 and cell 50; cell 50 feeds the
            // surtax block below.
            StructUtil.Assign2Values(
                T1Client.YT428
                , 49
                , T1Client.YT428
                , 50
                , T1Client.YT428.Sum(47, 48)
);
            // Surtax applies only to the part of cell 50 above the base; for example tax of 7,000
            // over a base of 6,000 at a rate of 5 leaves 1,000 in cell 2 and gives 50 in cell 7.
            T1Client.YT428[4] = T1Client.YT428[50];
            T1Client.YT428[5] = TaxConstants.YTSurtaxBase;
            T1Client.YT428[2] = MathUtil.CFindPos(T1Client.YT428[4] - T1Client.YT428[5]);
            T1Client.YT428[6] = TaxConstants.YTSurtaxRate;
            T1Client.YT428[7] = MathUtil.CDollar((T1Client.YT428[2] * T1Client.YT428[6] / 100));
            // Cell 8 is the tax plus surtax, and it is the amount the foreign tax credit is
            // limited against.
            T1Client.YT428[8] = T1Client.YT428.NCSum(7, 50);
            // Foreign tax credit is computed only when T1.B[6] equals 11 and T1Info.B[28] is 0,
            // using row 10 of T2203Income; in every other case cell 9 is zeroed.
            if (T1Client.T1.B[6] == 11 && T1Client.T1Info.B[28] == 0)
            {
                T1Client.YT428[9] = ProvincialFTC(T1Client, ((Engine.Group.TSingleGroup)T1Client.T2203Income[10])[4], T1Client.YT428[8], AMultipleJurisdictions)
                    ;
            }
            else
            {
                T1Client.YT428[9] = 0;
            }
            T1Client.YT428[10] = MathUtil.CFindPos(T1Client.YT428[8] - T1Client.YT428[9]);
            // Income test for the reduction: T1[120] plus the InitialAdjustNetIncome adjustment,
            // plus T1[135] in cell 119, minus T1[19] in cell 117; the result goes into both cell
            // 118 and cell 12.
            T1Client.YT428[116] = T1Client.T1[120] + InitialAdjustNetIncome(T1Client)
                ;
            T1Client.YT428[117] = T1Client.T1[19];
            T1Client.YT428[119] = T1Client.T1[135];
            T1Client.YT428[120] = T1Client.YT428[116] + T1Client.YT428[119];
            StructUtil.Assign2Values(
                T1Client.YT428
                , 118
                , T1Client.YT428
                , 12
                , T1Client.YT428[120] - T1Client.YT428[117]
)
                ;
            // Reduction is given only when cell 118 is under 25,000, T1[120] exceeds T1Info[2] (on
            // a tie only ClientNumber 0 qualifies), and the same T1.B[6] and T1Info.B[28] test
            // used for the foreign credit holds.
            if (T1Client.YT428[118] < 25000
                && (T1Client.T1[120] > T1Client.T1Info[2] || T1Client.T1[120] == T1Client.T1Info[2] && T1Client.ClientNumber == 0)
                && T1Client.T1.B[6] == 11 && T1Client.T1Info.B[28] == 0)
            {
                // Base reduction of 300, plus the same adjustment that was added to net income in
                // cell 116.
                T1Client.YT428[11] = 300 + InitialAdjustNetIncome(T1Client)
                    ;
            }
            else
            {
                T1Client.YT428[11] = 0;
            }
            // Reduction is cut by 3% of income over 15,000; for example cell 12 of 20,000 gives
            // 5,000 in cell 14 and 150 in cell 16, so a 300 base leaves 150 in cell 17.
            T1Client.YT428[13] = 15000;
            T1Client.YT428[14] = MathUtil.FindPos(T1Client.YT428[12] - T1Client.YT428[13]);
            T1Client.YT428[15] = 3;
            T1Client.YT428[16] = MathUtil.CDollar((T1Client.YT428[14] * T1Client.YT428[15] / 100));
            T1Client.YT428[17] = MathUtil.CFindPos(T1Client.YT428[11] - T1Client.YT428[16]);
            T1Client.YT428[18] = T1Client.YT428[10];
            // Reduction may not exceed 80% of the tax in cell 10; with tax of 100, cell 19 is 80,
            // cell 20 takes the lower of 150 and 80, and cell 21 ends at 20.
            T1Client.YT428[19] = MathUtil.CDollar((T1Client.YT428[18] * (decimal)0.8));
            T1Client.YT428[20] = T1Client.YT428.NCFindMin(17, 19);
            T1Client.YT428[21] = MathUtil.FindPos(T1Client.YT428[10] - T1Client.YT428[20]);
            // T1[313] is written only for a single jurisdiction; with multiple jurisdictions this
            // method leaves it as it was. The call uses split-income tax in cell 33, rate R[1] of
            // T1206RateTable row 11, the foreign credit in cell 9 and the final tax in cell 21,
            // with a last argument of 100.
            if (AMultipleJurisdictions == false)
            {
                decimal TmpT1206TaxAmt = ProvincialSplitLine428(T1Client, T1Province.YT, T1Client.YT428[33], ((Engine.Group.TSingleGroup)T1Client.T1206RateTable[11]).R[1], T1Client.YT428[9], T1Client.YT428[21], 100);
                T1Client.T1[313] = TmpT1206TaxAmt;
            }
            // Runs after every YT428 cell above has been set, so it sees the final figures of this
            // method.
            CalcYT432Part1(T1Client);
        }

        /// <summary>
        /// Tax before credits for NT428: bracket tax on taxable income from T1[133] is built in
        /// NT428Toni from the threshold, base-tax and rate tables, its slot 6 is summed into cell
        /// 70, split-income tax at R[0] of T1206RateTable row 12 goes into cell 71, and cell 72
        /// holds the total.
        /// </summary>
        public static void CalcNTTax1(T12011Client T1Client
            , bool AMultipleJurisdictions)
        {
            T1Client.NT428[1] = T1Client.T1[133];
            T1TaxUtil.CalcTaxOnTaxableIncome(T1Client.NT428[1], T1Client.NT428Toni, TaxConstants.NTTaxIncomeThreshold, TaxConstants.NTTaxTaxOnIncomeThreshold, TaxConstants.NTTaxRates)
                ;
            T1Client.NT428[70] = T1Client.NT428Toni.SumSlips(6/*TaxOnTaxableIncomeIndex+1*/);
            T1Client.NT428[71] = ProvincialSplitIncomeTax(T1Client, T1Province.NT, ((Engine.Group.TSingleGroup)T1Client.T1206RateTable[12]).R[0] /*base tax rate*/)
                ;
            // Cell 72 is read later by CalcNTNRTC for the tax-payable figure and by CalcNTTax2 as
            // the tax that credits are taken from.
            T1Client.NT428[72] = T1Client.NT428.Sum(70, 71);
        }

        /// <summary>
        /// Computes NT non-refundable credits into NT428NRTC for the client, or for both partners
        /// when T1Spouse is not null. A tax-payable figure is passed by ref through each credit
        /// step so that every later step sees what the earlier ones left, and the spouse path
        /// orders some transfers by which partner has more tax and keeps only one partner's spouse
        /// transfer amount.
        /// </summary>
        public static void CalcNTNRTC(T12011Client T1Client, T12011Client T1Spouse /*Nil if not married.*/)
        {
            TaxConstantsBase constNT = TaxConstants;
            // Tax payable is grossed back up at the first rate of NTTaxRates: for example tax of
            // 590 with a first rate of 5.9 gives 590 × 100 / 5.9 = 10,000.
            decimal ProvincialTaxPayable = MathUtil.CDollar(MathUtil.CMulDiv(T1Client.NT428[72], 100, constNT.NTTaxRates[0]));
            // Single path passes null for every spouse argument and returns early, so the joint
            // steps further down run only when both returns are present.
            if (T1Spouse == null)
            {
                CalcProvincialNRTCPart1(T1Client, null, T1Client.NT428NRTC, T1Client.NTCredits, TaxConstants.NTAmounts);
                // Last argument is true only when T1Info.B[11] equals 12; the boolean before
                // T1Province is false because the client is processed alone.
                CalcProvincialNRTCPart2(
                    T1Client
                    , null
                    , T1Client.NT428NRTC
                    , T1Client.NTCredits
                    , null
                    , T1Client.NTCreditsTable
                    , T1Client.NTCreditsTable2
                    , T1Client.NTCreditsAllowableAmount
                    , null
                    , null
                    , null
                    , null
                    , false, false, ref ProvincialTaxPayable, TaxConstants.NTAmounts, TaxConstants.NTTaxRates, false
                    , T1Province.NT
                    , T1Client.T1Info.B[11] == 12
)
;
                // Disability transfer runs before the tuition transfer and tuition/education
                // steps, so those steps get ProvincialTaxPayable after this step has used it.
                CalcDependantDisabilityTransfer(
                    T1Client
                    , null
                    , T1Client.NT428NRTC
                    , T1Client.NTCreditsDisabilityTransferTable
                    , T1Client.NTCreditsTuitionEducationTable
                    , null
                    , constNT.NTAmounts
                    , ref ProvincialTaxPayable
                    , true
                    , T1Province.NT
)
                    ;
                CalcDependantTuitionTransfer(
                    T1Client
                    , null
                    , T1Client.NT428NRTC
                    , T1Client.NTCreditsTuitionEducationTable
                    , null
                    , constNT.NTAmounts
                    , ref ProvincialTaxPayable
                    , true
)
                    ;
                CalcProvincialTuitionEducation(T1Client, T1Client.NT428NRTC, T1Client.NTS11, ref ProvincialTaxPayable, constNT.NTAmounts, T1Province.NT);
                decimal TmpAmt = CalcProvincialSpouseTransferAmounts(
                    T1Client
                    , T1Client.NT428NRTC
                    , T1Client.NTS2
                    , T1Client.NTS2A
                    , T1Client.NTCredits
                    , null
                    , null
                    , constNT.NTAmounts
                    , ref ProvincialTaxPayable
                    , T1Province.NT
)
                    ;
                // One amount is written to two places: index TPF1YStringLengthMax of NT428NRTC and
                // cell 8 of NTS2.
                StructUtil.Assign2Values(
                    T1Client.NT428NRTC
                    , TPF1YStringLengthMax
                    , T1Client.NTS2
                    , 8
                    , TmpAmt
)
                    ;
                // Finishing step runs last for the return, after every credit cell of NT428NRTC
                // and NTS11 has been written.
                FinishProvincialNRTC(T1Client, T1Client.NT428NRTC, T1Client.NTS11);
                return;
            }
            // Spouse gets a separate tax-payable figure, grossed up the same way from the spouse's
            // own cell 72.
            decimal ProvincialTaxPayableSpouse = MathUtil.CDollar(MathUtil.CMulDiv(T1Spouse.NT428[72], 100, constNT.NTTaxRates[0]));
            // Part 1 runs for both partners before any Part 2 call, each time with the other
            // partner passed as the second return.
            CalcProvincialNRTCPart1(T1Client, T1Spouse, T1Client.NT428NRTC, T1Client.NTCredits, constNT.NTAmounts);
            CalcProvincialNRTCPart1(T1Spouse, T1Client, T1Spouse.NT428NRTC, T1Spouse.NTCredits, constNT.NTAmounts);
            // Client's Part 2 is passed false in the boolean before the ProvincialTaxPayable
            // argument list and the spouse's is passed true, so the two calls are not
            // interchangeable; each uses its own running tax-payable figure.
            CalcProvincialNRTCPart2(
                T1Client
                , T1Spouse
                , T1Client.NT428NRTC
                , T1Client.NTCredits
                , null
                , T1Client.NTCreditsTable
                , T1Client.NTCreditsTable2
                , T1Client.NTCreditsAllowableAmount
                , T1Spouse.NT428NRTC
                , T1Spouse.NTCredits
                , T1Spouse.NTCreditsTable
                , T1Spouse.NTCreditsTable2
                , false, false, ref ProvincialTaxPayable, constNT.NTAmounts, constNT.NTTaxRates, false
                , T1Province.NT
                , T1Client.T1Info.B[11] == 12
)
;
            CalcProvincialNRTCPart2(
                T1Spouse
                , T1Client
                , T1Spouse.NT428NRTC
                , T1Spouse.NTCredits
                , null
                , T1Spouse.NTCreditsTable
                , T1Spouse.NTCreditsTable2
                , T1Spouse.NTCreditsAllowableAmount
                , T1Client.NT428NRTC
                , T1Client.NTCredits
                , T1Client.NTCreditsTable
                , T1Client.NTCreditsTable2
                , false, false, ref ProvincialTaxPayableSpouse, constNT.NTAmounts, constNT.NTTaxRates, true
                , T1Province.NT
                , T1Spouse.T1Info.B[11] == 12
)
;
            // Disability transfers run once per partner with the client passed false and the
            // spouse true, each reading the other partner's disability transfer table.
            CalcDependantDisabilityTransfer(
                T1Client
                , T1Spouse
                , T1Client.NT428NRTC
                , T1Client.NTCreditsDisabilityTransferTable
                , T1Client.NTCreditsTuitionEducationTable
                , T1Spouse.NTCreditsDisabilityTransferTable
                , constNT.NTAmounts
                , ref ProvincialTaxPayable
                , false
                , T1Province.NT
)
                ;
            CalcDependantDisabilityTransfer(
                T1Spouse
                , T1Client
                , T1Spouse.NT428NRTC
                , T1Spouse.NTCreditsDisabilityTransferTable
                , T1Spouse.NTCreditsTuitionEducationTable
                , T1Client.NTCreditsDisabilityTransferTable
                , constNT.NTAmounts
                , ref ProvincialTaxPayableSpouse
                , true
                , T1Province.NT
)
                ;
            // Tuition transfers start with the partner with more grossed-up tax payable, who is
            // passed false; the other partner runs second with true, and a tie puts the client
            // first.
            if (ProvincialTaxPayable >= ProvincialTaxPayableSpouse)
            {
                CalcDependantTuitionTransfer(
                    T1Client
                    , T1Spouse
                    , T1Client.NT428NRTC
                    , T1Client.NTCreditsTuitionEducationTable
                    , T1Spouse.NTCreditsTuitionEducationTable
                    , constNT.NTAmounts
                    , ref ProvincialTaxPayable
                    , false
)
                    ;
                CalcDependantTuitionTransfer(
                    T1Spouse
                    , T1Client
                    , T1Spouse.NT428NRTC
                    , T1Spouse.NTCreditsTuitionEducationTable
                    , T1Client.NTCreditsTuitionEducationTable
                    , constNT.NTAmounts
                    , ref ProvincialTaxPayableSpouse
                    , true
)
                    ;
            }
            else
            {
                CalcDependantTuitionTransfer(
                    T1Spouse
                    , T1Client
                    , T1Spouse.NT428NRTC
                    , T1Spouse.NTCreditsTuitionEducationTable
                    , T1Client.NTCreditsTuitionEducationTable
                    , constNT.NTAmounts
                    , ref ProvincialTaxPayableSpouse
                    , false
)
                    ;
                CalcDependantTuitionTransfer(
                    T1Client
                    , T1Spouse
                    , T1Client.NT428NRTC
                    , T1Client.NTCreditsTuitionEducationTable
                    , T1Spouse.NTCreditsTuitionEducationTable
                    , constNT.NTAmounts
                    , ref ProvincialTaxPayable
                    , true
)
                    ;
            }
            // Tuition and education credits for each partner use that partner's own NTS11 and
            // running tax payable, after all tuition transfers are done.
            CalcProvincialTuitionEducation(T1Client, T1Client.NT428NRTC, T1Client.NTS11, ref ProvincialTaxPayable, constNT.NTAmounts, T1Province.NT);
            CalcProvincialTuitionEducation(T1Spouse, T1Spouse.NT428NRTC, T1Spouse.NTS11, ref ProvincialTaxPayableSpouse, constNT.NTAmounts, T1Province.NT);
            // Spouse transfer amounts are computed for both partners, but the chain below keeps at
            // most one of them.
            decimal TmpSpouseTransferAmt = CalcProvincialSpouseTransferAmounts(
                T1Client
                , T1Client.NT428NRTC
                , T1Client.NTS2
                , T1Client.NTS2A
                , T1Client.NTCredits
                , T1Spouse.NT428NRTC
                , T1Spouse.NTS11
                , constNT.NTAmounts
                , ref ProvincialTaxPayable
                , T1Province.NT
)
                ;
            decimal TmpSpouseTransferAmtSpouse = CalcProvincialSpouseTransferAmounts(
                T1Spouse
                , T1Spouse.NT428NRTC
                , T1Spouse.NTS2
                , T1Spouse.NTS2A
                , T1Spouse.NTCredits
                , T1Client.NT428NRTC
                , T1Client.NTS11
                , constNT.NTAmounts
                , ref ProvincialTaxPayableSpouse
                , T1Province.NT
)
                ;
            // Only one partner keeps the spouse transfer: the larger amount wins; if equal, the
            // partner with the lower Schedule2[13] wins; if that also ties, the client with
            // ClientNumber 0 wins. For example, both at 1,200 with Schedule2[13] of 500 for the
            // client and 800 for the spouse zeroes the spouse's amount.
            if (TmpSpouseTransferAmt > TmpSpouseTransferAmtSpouse)
            {
                TmpSpouseTransferAmtSpouse = 0;
            }
            else
            {
                if (TmpSpouseTransferAmt < TmpSpouseTransferAmtSpouse)
                {
                    TmpSpouseTransferAmt = 0;
                }
                else
                {
                    if (T1Client.Schedule2[13] < T1Spouse.Schedule2[13])
                    {
                        TmpSpouseTransferAmtSpouse = 0;
                    }
                    else
                    {
                        if (T1Client.Schedule2[13] > T1Spouse.Schedule2[13])
                        {
                            TmpSpouseTransferAmt = 0;
                        }
                        else
                        {
                            if (T1Client.ClientNumber == 0)
                            {
                                TmpSpouseTransferAmtSpouse = 0;
                            }
                            else
                            {
                                TmpSpouseTransferAmt = 0;
                            }
                        }
                    }
                }
            }
            // Each partner's kept or zeroed amount is written to index TPF1YStringLengthMax of its
            // NRTC structure and to cell 8 of its NTS2.
            StructUtil.Assign2Values(
                T1Client.NT428NRTC
                , TPF1YStringLengthMax
                , T1Client.NTS2
                , 8
                , TmpSpouseTransferAmt
)
                ;
            StructUtil.Assign2Values(
                T1Spouse.NT428NRTC
                , TPF1YStringLengthMax
                , T1Spouse.NTS2
                , 8
                , TmpSpouseTransferAmtSpouse
)
                ;
            // Both partners are finished only after the spouse transfer choice above, so neither
            // sees a transfer amount that is later dropped.
            FinishProvincialNRTC(T1Client, T1Client.NT428NRTC, T1Client.NTS11);
            FinishProvincialNRTC(T1Spouse, T1Spouse.NT428NRTC, T1Spouse.NTS11);
        }

        /// <summary>
        /// Completes NT428 from the tax subtotal in cell 72 and the credit total. It takes off
        /// credits, adds the minimum tax carryover and subtracts a foreign tax credit, then a
        /// political contribution credit and an amount capped by NTRCITCAnnualLimit. Unlike the YT
        /// path there is no surtax and no low-income reduction.
        /// </summary>
        public static void CalcNTTax2(T12011Client T1Client
            , bool AMultipleJurisdictions
)
        {
            T1Client.NT428[73] = T1Client.NT428NRTC[47];
            T1Client.NT428[77] = CalculateProvincialDividends(T1Client, T1Client.NTCredits, T1Province.NT, TaxConstants.NTDividendTaxCreditRate, TaxConstants.NTDividendTaxCreditRate2, 0.0m);
            T1Client.NT428[78] = T1Client.Schedule1[13];
            T1Client.NT428[79] = TaxConstants.NTOverseasEmploymentTaxCreditRate;
            T1Client.NT428[80] = MathUtil.CDollar((T1Client.NT428[78] * T1Client.NT428[79] / 100));
            T1Client.NT428[81] = T1Client.Schedule1[12];
            T1Client.NT428[82] = TaxConstants.NTMinimumTaxCarryOverRate;
            T1Client.NT428[83] = MathUtil.CDollar((T1Client.NT428[81] * T1Client.NT428[82] / 100));
            // Total of base credits (73), dividends (77), overseas employment (80) and minimum tax
            // carryover (83), taken off the tax in cell 72.
            T1Client.NT428[84] = T1Client.NT428.NCSum(73, 77, 80, 83);
            T1Client.NT428[85] = MathUtil.CFindPos(T1Client.NT428[72] - T1Client.NT428[84]);
            // Carryover input is used only when T691[122] is positive, and cell 114 is zeroed
            // otherwise, as in the YT path.
            if (T1Client.T691[122] > 0)
            {
                T1Client.NT428[114] = T1Client.T691[154];
            }
            else
            {
                T1Client.NT428[114] = 0;
            }
            T1Client.NT428[115] = TaxConstants.NTMinimumTaxCarryOverRate;
            T1Client.NT428[86] = MathUtil.CSafeDivide((T1Client.NT428[114] * T1Client.NT428[115]), 100);
            T1Client.NT428[87] = T1Client.NT428.Sum(85, 86);
            // Foreign tax credit is computed only when T1.B[6] equals 12 and T1Info.B[28] is 0,
            // using row 11 of T2203Income against cell 87.
            if (T1Client.T1.B[6] == 12 && T1Client.T1Info.B[28] == 0)
            {
                T1Client.NT428[88] = ProvincialFTC(T1Client, ((Engine.Group.TSingleGroup)T1Client.T2203Income[11])[4], T1Client.NT428[87], AMultipleJurisdictions)
                    ;
            }
            else
            {
                T1Client.NT428[88] = 0;
            }
            T1Client.NT428[89] = MathUtil.CFindPos(T1Client.NT428[87] - T1Client.NT428[88]);
            // T5013 amounts from column 19 are summed only when T1.B[6] equals 12.
            if (T1Client.T1.B[6] == 12)
            {
                T1Client.NT428[90] = SumT5013Table(T1Client, 19);
            }
            else
            {
                T1Client.NT428[90] = 0;
            }
            // Cell 91 is not written in this method; NCSum adds whatever it holds to cell 90 to
            // give the base for the political credit.
            T1Client.NT428[92] = T1Client.NT428.NCSum(90, 91);
            // Credit is computed from NTCreditsPolitical and the NT political contribution
            // constants, with the amount in cell 92, TaxConstants.NTPoliticalFirstLimit, and the
            // fixed values 0, 500 and 100.
            T1Client.NT428[93] = ProvincialPoliticalContributionTaxCredit(
                T1Client
                , T1Client.NTCreditsPolitical
                , TaxConstants.NTPoliticalContributions
                , T1Client.NT428[92]
                , TaxConstants.NTPoliticalFirstLimit
                , 0
                , 500
                , 100
)
                ;
            T1Client.NT428[94] = MathUtil.CFindPos(T1Client.NT428[89] - T1Client.NT428[93]);
            // Only the lower of cell 131 and TaxConstants.NTRCITCAnnualLimit is subtracted, so an
            // amount in cell 131 above the limit reduces tax by the limit alone.
            T1Client.NT428[134] = MathUtil.CFindPos(T1Client.NT428[94] - MathUtil.CFindMin(T1Client.NT428[131], TaxConstants.NTRCITCAnnualLimit));
            if (AMultipleJurisdictions == false)
            {
                // Same split-line call as the YT path, but with split-income tax from cell 71,
                // rate R[1] of T1206RateTable row 12, the foreign credit in cell 88 and the final
                // tax in cell 134.
                decimal TmpT1206TaxAmt = ProvincialSplitLine428(T1Client, T1Province.NT, T1Client.NT428[71], ((Engine.Group.TSingleGroup)T1Client.T1206RateTable[12]).R[1], T1Client.NT428[88], T1Client.NT428[134], 100);
                T1Client.T1[313] = TmpT1206TaxAmt;
            }
        }

        /// <summary>
        /// Tax before credits for NU428 on taxable income from T1[133]: it builds the bracket tax
        /// in NU428Toni, sums slot 6 into cell 66, adds split-income tax at R[0] of T1206RateTable
        /// row 17 in cell 67, and totals them in cell 68.
        /// </summary>
        public static void CalcNUTax1(T12011Client T1Client
            , bool AMultipleJurisdictions)
        {
            T1Client.NU428[1] = T1Client.T1[133];
            // Children table is filled here, before any credits, because CalcNUNRTC counts young
            // children from NU428Children.
            PopulateChildrenTable(T1Client, T1Province.NU, T1Client.NU428Children);
            T1TaxUtil.CalcTaxOnTaxableIncome(T1Client.NU428[1], T1Client.NU428Toni, TaxConstants.NUTaxIncomeThreshold, TaxConstants.NUTaxTaxOnIncomeThreshold, TaxConstants.NUTaxRates)
                ;
            T1Client.NU428[66] = T1Client.NU428Toni.SumSlips(6);
            T1Client.NU428[67] = ProvincialSplitIncomeTax(T1Client, T1Province.NU, ((Engine.Group.TSingleGroup)T1Client.T1206RateTable[17]).R[0] /*base tax rate*/)
                ;
            // Cell 68 is the amount CalcNUNRTC grosses up into its tax-payable figure.
            T1Client.NU428[68] = T1Client.NU428.Sum(66, 67);
        }

        /// <summary>
        /// Computes NU non-refundable credits in the same order as CalcNTNRTC, plus a
        /// young-children credit that counts children from NU428Children against T1Info[6]. The
        /// Part 2 flag compares T1Info.B[11] to 17, and the joint path keeps one partner's spouse
        /// transfer amount by the same tie-break chain.
        /// </summary>
        public static void CalcNUNRTC(T12011Client T1Client, T12011Client T1Spouse /*Nil if not married*/)
        {
            TaxConstantsBase constNU = TaxConstants;
            // Grossed up at the first NU rate the same way as the NT figure: tax × 100 /
            // NUTaxRates[0].
            decimal ProvincialTaxPayable = MathUtil.CDollar(MathUtil.CMulDiv(T1Client.NU428[68], 100, constNU.NUTaxRates[0]));
            if (T1Spouse == null)
            {
                CalcProvincialNRTCPart1(T1Client, null, T1Client.NU428NRTC, T1Client.NUCredits, TaxConstants.NUAmounts);
                CalcProvincialNRTCPart2(
                    T1Client
                    , null
                    , T1Client.NU428NRTC
                    , T1Client.NUCredits
                    , null
                    , T1Client.NUCreditsTable
                    , T1Client.NUCreditsTable2
                    , T1Client.NUCreditsAllowableAmount
                    , null
                    , null
                    , null
                    , null
                    , false, false, ref ProvincialTaxPayable, TaxConstants.NUAmounts, TaxConstants.NUTaxRates, false
                    , T1Province.NU
                    , T1Client.T1Info.B[11] == 17
)
;
                CalcDependantDisabilityTransfer(
                    T1Client
                    , null
                    , T1Client.NU428NRTC
                    , T1Client.NUCreditsDisabilityTransferTable
                    , T1Client.NUCreditsTuitionEducationTable
                    , null
                    , constNU.NUAmounts
                    , ref ProvincialTaxPayable
                    , true
                    , T1Province.NU
)
                    ;
                CalcDependantTuitionTransfer(
                    T1Client
                    , null
                    , T1Client.NU428NRTC
                    , T1Client.NUCreditsTuitionEducationTable
                    , null
                    , constNU.NUAmounts
                    , ref ProvincialTaxPayable
                    , true
)
                    ;
                // Young-children credit for a client alone: the spouse count is 0, the bankruptcy
                // flag comes from Bankrupt.B[1] equal to 1, and the spouse flag is false. It runs
                // after the tuition transfer and before tuition/education.
                CalcAmountForYoungChildren(
                    T1Client
                    , null
                    , T1Client.NU428NRTC
                    , null
                    , NumberofYoungChildren(T1Client.NU428Children, T1Client.T1Info[6])   /*ATotalChildrenTaxCredit*/
, 0
                    , constNU.NUAmounts.AmountForYoungChildren
                    , T1Client.Bankrupt.B[1] == 1
                    , false
)
;
                CalcProvincialTuitionEducation(T1Client, T1Client.NU428NRTC, T1Client.NUS11, ref ProvincialTaxPayable, constNU.NUAmounts, T1Province.NU);
                decimal TmpAmt = CalcProvincialSpouseTransferAmounts(
                    T1Client
                    , T1Client.NU428NRTC
                    , T1Client.NUS2
                    , T1Client.NUS2A
                    , T1Client.NUCredits
                    , null
                    , null
                    , constNU.NUAmounts
                    , ref ProvincialTaxPayable
                    , T1Province.NU
)
                    ;
                // Writes TmpAmt into index TPF1YStringLengthMax of NU428NRTC and cell 8 of NUS2.
                StructUtil.Assign2Values(
                    T1Client.NU428NRTC
                    , TPF1YStringLengthMax
                    , T1Client.NUS2
                    , 8
                    , TmpAmt
)
                    ;
                FinishProvincialNRTC(T1Client, T1Client.NU428NRTC, T1Client.NUS11);
                return;
            }
            // Spouse's tax payable is grossed up from the spouse's own cell 68 and is threaded
            // separately through every spouse step below.
            decimal TmpProvincialTaxPayableSpouse = MathUtil.CDollar(MathUtil.CMulDiv(T1Spouse.NU428[68], 100, constNU.NUTaxRates[0]));
            CalcProvincialNRTCPart1(T1Client, T1Spouse, T1Client.NU428NRTC, T1Client.NUCredits, constNU.NUAmounts);
            CalcProvincialNRTCPart1(T1Spouse, T1Client, T1Spouse.NU428NRTC, T1Spouse.NUCredits, constNU.NUAmounts);
            // Part 2 runs for the client with false and then for the spouse with true, each
            // reading the other partner's credit tables.
            CalcProvincialNRTCPart2(
                T1Client
                , T1Spouse
                , T1Client.NU428NRTC
                , T1Client.NUCredits
                , null
                , T1Client.NUCreditsTable
                , T1Client.NUCreditsTable2
                , T1Client.NUCreditsAllowableAmount
                , T1Spouse.NU428NRTC
                , T1Spouse.NUCredits
                , T1Spouse.NUCreditsTable
                , T1Spouse.NUCreditsTable2
                , false, false, ref ProvincialTaxPayable, constNU.NUAmounts, constNU.NUTaxRates, false
                , T1Province.NU
                , T1Client.T1Info.B[11] == 17
)
;
            CalcProvincialNRTCPart2(
                T1Spouse
                , T1Client
                , T1Spouse.NU428NRTC
                , T1Spouse.NUCredits
                , null
                , T1Spouse.NUCreditsTable
                , T1Spouse.NUCreditsTable2
                , T1Spouse.NUCreditsAllowableAmount
                , T1Client.NU428NRTC
                , T1Client.NUCredits
                , T1Client.NUCreditsTable
                , T1Client.NUCreditsTable2
                , false, false, ref TmpProvincialTaxPayableSpouse, constNU.NUAmounts, constNU.NUTaxRates, true
                , T1Province.NU
                , T1Spouse.T1Info.B[11] == 17
)
;
            // Disability transfers run once per partner, with the client passed false and the
            // spouse true.
            CalcDependantDisabilityTransfer(
                T1Client
                , T1Spouse
                , T1Client.NU428NRTC
                , T1Client.NUCreditsDisabilityTransferTable
                , T1Client.NUCreditsTuitionEducationTable
                , T1Spouse.NUCreditsDisabilityTransferTable
                , constNU.NUAmounts
                , ref ProvincialTaxPayable
                , false
                , T1Province.NU
)
                ;
            CalcDependantDisabilityTransfer(
                T1Spouse
                , T1Client
                , T1Spouse.NU428NRTC
                , T1Spouse.NUCreditsDisabilityTransferTable
                , T1Spouse.NUCreditsTuitionEducationTable
                , T1Client.NUCreditsDisabilityTransferTable
                , constNU.NUAmounts
                , ref TmpProvincialTaxPayableSpouse
                , true
                , T1Province.NU
)
                ;
            // Partner with more (or, on a tie, equal) grossed-up tax payable runs the tuition
            // transfer first with false; the other follows with true.
            if (ProvincialTaxPayable >= TmpProvincialTaxPayableSpouse)
            {
                CalcDependantTuitionTransfer(
                    T1Client
                    , T1Spouse
                    , T1Client.NU428NRTC
                    , T1Client.NUCreditsTuitionEducationTable
                    , T1Spouse.NUCreditsTuitionEducationTable
                    , constNU.NUAmounts
                    , ref ProvincialTaxPayable
                    , false
)
                    ;
                CalcDependantTuitionTransfer(
                    T1Spouse
                    , T1Client
                    , T1Spouse.NU428NRTC
                    , T1Spouse.NUCreditsTuitionEducationTable
                    , T1Client.NUCreditsTuitionEducationTable
                    , constNU.NUAmounts
                    , ref TmpProvincialTaxPayableSpouse
                    , true
)
                    ;
            }
            else
            {
                CalcDependantTuitionTransfer(
                    T1Spouse
                    , T1Client
                    , T1Spouse.NU428NRTC
                    , T1Spouse.NUCreditsTuitionEducationTable
                    , T1Client.NUCreditsTuitionEducationTable
                    , constNU.NUAmounts
                    , ref TmpProvincialTaxPayableSpouse
                    , false
)
                    ;
                CalcDependantTuitionTransfer(
                    T1Client
                    , T1Spouse
                    , T1Client.NU428NRTC
                    , T1Client.NUCreditsTuitionEducationTable
                    , T1Spouse.NUCreditsTuitionEducationTable
                    , constNU.NUAmounts
                    , ref ProvincialTaxPayable
                    , true
)
                    ;
            }
            // Joint young-children credit takes both partners' child counts and both bankruptcy
            // flags in one call. It sits after the tuition transfers and before tuition/education,
            // as in the single path.
            CalcAmountForYoungChildren(
                T1Client
                , T1Spouse
                , T1Client.NU428NRTC
                , T1Spouse.NU428NRTC
                , NumberofYoungChildren(T1Client.NU428Children, T1Client.T1Info[6])
                , NumberofYoungChildren(T1Spouse.NU428Children, T1Spouse.T1Info[6])
                , constNU.NUAmounts.AmountForYoungChildren
                , T1Client.Bankrupt.B[1] == 1
                , T1Spouse.Bankrupt.B[1] == 1
)
;
            // Tuition and education credits are computed per partner after the young-children
            // credit, with each partner's running tax payable.
            CalcProvincialTuitionEducation(T1Client, T1Client.NU428NRTC, T1Client.NUS11, ref ProvincialTaxPayable, constNU.NUAmounts, T1Province.NU);
            CalcProvincialTuitionEducation(T1Spouse, T1Spouse.NU428NRTC, T1Spouse.NUS11, ref TmpProvincialTaxPayableSpouse, constNU.NUAmounts, T1Province.NU);
            decimal TmpSpouseTransferAmt = CalcProvincialSpouseTransferAmounts(
                T1Client
                , T1Client.NU428NRTC
                , T1Client.NUS2
                , T1Client.NUS2A
                , T1Client.NUCredits
                , T1Spouse.NU428NRTC
                , T1Spouse.NUS11
                , constNU.NUAmounts
                , ref ProvincialTaxPayable
                , T1Province.NU
)
                ;
            decimal TmpSpouseTransferAmtSpouse = CalcProvincialSpouseTransferAmounts(
                T1Spouse
                , T1Spouse.NU428NRTC
                , T1Spouse.NUS2
                , T1Spouse.NUS2A
                , T1Spouse.NUCredits
                , T1Client.NU428NRTC
                , T1Client.NUS11
                , constNU.NUAmounts
                , ref TmpProvincialTaxPayableSpouse
                , T1Province.NU
)
                ;
            // Same choice as the NT path: the larger transfer amount is kept, then the lower
            // Schedule2[13], then ClientNumber 0, and the other partner's amount is set to 0.
            if (TmpSpouseTransferAmt > TmpSpouseTransferAmtSpouse)
            {
                TmpSpouseTransferAmtSpouse = 0;
            }
            else
            {
                if (TmpSpouseTransferAmt < TmpSpouseTransferAmtSpouse)
                {
                    TmpSpouseTransferAmt = 0;
                }
                else
                {
                    if (T1Client.Schedule2[13] < T1Spouse.Schedule2[13])
                    {
                        TmpSpouseTransferAmtSpouse = 0;
                    }
                    else
                    {
                        if (T1Client.Schedule2[13] > T1Spouse.Schedule2[13])
                        {
                            TmpSpouseTransferAmt = 0;
                        }
                        else
                        {
                            if (T1Client.ClientNumber == 0)
                            {
                                TmpSpouseTransferAmtSpouse = 0;
                            }
                            else
                            {
                                TmpSpouseTransferAmt = 0;
                            }
                        }
                    }
                }
            }
            // Writes the client's chosen amount, possibly 0, to index TPF1YStringLengthMax of
            // NU428NRTC and cell 8 of NUS2.
            StructUtil.Assign2Values(
                T1Client.NU428NRTC
                , TPF1YStringLengthMax
                , T1Client.NUS2
                , 8
                , TmpSpouseTransferAmt
)
                ;
            // Writes the spouse's chosen amount to the same two places on the spouse's return.
            StructUtil.Assign2Values(
                T1Spouse.NU428NRTC
                , TPF1YStringLengthMax
                , T1Spouse.NUS2
                , 8
                , TmpSpouseTransferAmtSpouse
)
                ;
            // Both partners are finished only after the transfer amounts are settled.
            FinishProvincialNRTC(T1Client, T1Client.NU428NRTC, T1Client.NUS11);
            FinishProvincialNRTC(T1Spouse, T1Spouse.NU428NRTC, T1Spouse.NUS11);
        }

    }
}
