/*
 * Computes CPP/QPP contribution figures for one return and posts them to T1 and Schedule1.
 * CalcCPPandEI mirrors every T4Table slip into a linked CPT20DetailsTable row, totals those rows
 * into CPT20, and prorates the CPT20 limits by eligible months. CalcSchedule8 or CalcSchedule8Q,
 * chosen by whether T1.B[6] equals 6, fills Schedule8, and CalcT2204 fills T2204 using the slip
 * earnings split by GetPensionableEarnings. TransferS8andT2204ToT1 and CalcSchedule1Line308 then
 * read Schedule8 and T2204, so those should be current first. All state lives in the client's
 * groups, and several branches clear the entries they skip so a rerun leaves no stale amounts.
 */
using System.Linq;

using ProFileTL.Client;
using ProFileTL.Field;

using Intuit.Tax.ProfileSupport.Util;

using Intuit.Tax.Engine.Client;
using Intuit.Tax.Engine.Field;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;

using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T12012.Misc;




namespace Intuit.Tax.Canada.T12012.Client
{
    public partial class T12012Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder, IOnlineChanges
    {
        #region Global Methods

        //--------------------
        //--- BEGIN CPP/QPP -
        //--------------------
        public static void CalcCPPandEI(T12012Client T1Client)
        {
            // Months used to prorate the CPT20 maximums and exemption; either eligible-months
            // helper may set it.
            decimal dEligibleMonthsForCalc;

            // Header entries of CPT20 are refreshed from the tax year, T1Calc and T1Info on every
            // run before the slip totals are rebuilt.
            T1Client.CPT20[0] = TaxConstants.TaxYear;
            T1Client.CPT20.S[0] = T1Client.T1Calc.S[2];
            T1Client.CPT20.S[2] = T1Client.T1Calc.S[4];
            T1Client.CPT20.S[1] = T1Client.T1Info.S[1];
            T1Client.CPT20[14] = T1Client.T1Info[7];

            // Move totals to CPT20
            foreach (TExpandingGroupRow T4T in T1Client.T4Table)
            {
                // Each T4 slip keeps one linked detail row, so repeated runs update that row
                // rather than adding a duplicate.
                TSingleGroup CPT20Details = T4T.FindLinkSingle(T1Client.CPT20DetailsTable);
                if (CPT20Details == null)
                {
                    // Finds the first row that lacks the wfClient flag, so the new row goes ahead
                    // of rows the user entered; if every row is flagged, groupIndex ends at
                    // GroupCount and the row is appended.
                    int groupIndex;
                    for (groupIndex = 0; groupIndex <= T1Client.CPT20DetailsTable.GroupCount - 1; groupIndex++)
                    {
                        CPT20Details = T1Client.CPT20DetailsTable[groupIndex];
                        if ((CPT20Details.SF[0] & FieldFlags.wfClient) != FieldFlags.wfClient)
                            break;
                    }

                    // The new row is linked to the slip at once, so the next run finds it through
                    // FindLinkSingle.
                    T1Client.CPT20DetailsTable.InsertGroup(groupIndex);
                    CPT20Details = T1Client.CPT20DetailsTable[groupIndex];
                    T4T.AddLink(CPT20Details);
                }

                // Clears wfProgressive and sets wfClient on the row and on values 0 and 2, marking
                // them as program-filled; the cleanup loop below relies on this flag.
                CPT20Details.AndOrSF(0, ~FieldFlags.wfProgressive, FieldFlags.wfClient);
                CPT20Details.AndOrRFList(new int[] { 0, 2 }, ~FieldFlags.wfProgressive, FieldFlags.wfClient);
                CPT20Details.S[0] = T4T.S[0];
                CPT20Details[0] = T4T[8];
                // Value 2 is the sum of slip entries 2 and 3; the slip amount goes to value 0.
                CPT20Details[2] = T4T.Sum(2, 3);
            }

            T1Client.CPT20DetailsTable.AddBlankLine(new int[] { 0, 1, 2 }, new int[] { 0, 1 });

            // Remove client added lines from CPT20
            for (int index = T1Client.CPT20DetailsTable.GroupCount - 1; index >= 0; index--)
            {
                TSingleGroup CPT20Details = T1Client.CPT20DetailsTable[index];
                if (CPT20Details.LinkCount == 0 && (CPT20Details.SF[0] & FieldFlags.wfClient) == FieldFlags.wfClient)
                    T1Client.CPT20DetailsTable.DeleteGroup(index);
            }

            // Totals of the three detail columns go to CPT20 entries 15 to 17 and feed the
            // calculation entries below.
            T1Client.CPT20[15] = T1Client.CPT20DetailsTable.SumSlips(0);
            T1Client.CPT20[16] = T1Client.CPT20DetailsTable.SumSlips(1);
            T1Client.CPT20[17] = T1Client.CPT20DetailsTable.SumSlips(2);
            T1Client.CPT20[1] = T1Client.CPT20[15];
            T1Client.CPT20[2] = T1Client.CPT20[16];
            T1Client.CPT20[3] = T1Client.CPT20[18];
            T1Client.CPT20[4] = T1Client.CPT20.Sum(2, 3);

            //--- Begin T12012 CalcCPP
            decimal dExtraCPPQPP = 0;
            // When T1.B[6] equals 6 or WorkedInQuebec holds, months come from the TP1 helper;
            // otherwise FindEligibleMonths supplies them.
            if (T1Client.T1.B[6] == 6 || WorkedInQuebec(T1Client))
            {
                dEligibleMonthsForCalc = TP1FindEligibleMonths(T1Client, true);
            }
            else
            {
                dEligibleMonthsForCalc = FindEligibleMonths(T1Client, ref dExtraCPPQPP);
            }

            // Caps entries 1 plus 4 at the prorated maximum; with 6 eligible months the cap is
            // half the yearly maximum, and with 0 months it is 0.
            T1Client.CPT20[5] = MathUtil.CFindMin(T1Client.CPT20.NCSum(new int[] { 1, 4 }),  // Adjust min wages according to months worked
                                                  MathUtil.CDollar(TaxConstants.CPPMaxPensionableEarnings * (dEligibleMonthsForCalc / 12)));
            // The exemption is likewise prorated and never exceeds entry 1.
            T1Client.CPT20[6] = MathUtil.CFindMin(T1Client.CPT20[1],
                                                  MathUtil.CDollar(TaxConstants.CPPBasicExemption * (dEligibleMonthsForCalc / 12)));    // Adjust exemption according to months worked
            // Earnings above the exemption, floored at 0 and capped at the prorated maximum
            // subject to contribution.
            T1Client.CPT20[7] = MathUtil.CFindMin(MathUtil.CDollar(TaxConstants.CPPMaxEarningsSubjectToContribution * (dEligibleMonthsForCalc / 12)),
                                                  MathUtil.CFindPos(T1Client.CPT20[5] - T1Client.CPT20[6]));
            T1Client.CPT20[8] = T1Client.CPT20[17];                       // Interm Calculations & Adj.
            // Entry 9 stores the rate as a percentage, so it is divided by 100 again on the next
            // line; with a rate of 0.05 it holds 5.
            T1Client.CPT20[9] = TaxConstants.CPPEmployeeRate * 100;
            // Grosses contributions in entry 8 back up to earnings: 500 at 5 percent gives 10,000;
            // CSafeDivide covers a zero rate.
            T1Client.CPT20[10] = MathUtil.CDollar(MathUtil.CSafeDivide(T1Client.CPT20[8], T1Client.CPT20[9] / 100));
            T1Client.CPT20[11] = MathUtil.CFindPos(T1Client.CPT20[7] - T1Client.CPT20[10]);
            // Both differences are floored at 0, so entry 13 is never negative.
            T1Client.CPT20[13] = MathUtil.CFindPos(T1Client.CPT20[11] - T1Client.CPT20[12]);
            //--- End T12012 CalcCPP
        }


        /// <summary>
        /// Splits slip entry 8 by slip code: slips coded T4eEmployment add to the QPP total and all
        /// others to the CPP total; an empty T4Table yields two zeros.
        /// </summary>
        private static void GetPensionableEarnings(T12012Client T1Client, out decimal cppPensionableEarnings, out decimal qppPensionableEarnings)
        {
            cppPensionableEarnings = 0;
            qppPensionableEarnings = 0;

            foreach (TExpandingGroupRow iT4 in T1Client.T4Table)
            {
                if (iT4.B[0] == (byte)TTaxCode8.T4eEmployment)
                    qppPensionableEarnings += iT4[8];
                else
                    cppPensionableEarnings += iT4[8];
            }

        }

        /// <summary>
        /// Runs only when T1.B[6] is not 6; CalcSchedule8Q covers that case, so together they fill
        /// Schedule8 once.
        /// </summary>
        private static void CalcSchedule8(T12012Client T1Client, T12012Client T1Spouse)
        {
            if (T1Client.T1.B[6] != 6)
            {
                // Ties T2204 entries to Schedule8 entries through StructUtil before Schedule8
                // values are computed.
                StructUtil.Share2Bytes(T1Client.T2204, 0, T1Client.Schedule8, 2);
                StructUtil.Share2Values(T1Client.T2204, 36, T1Client.Schedule8, 25);

                // Sums T1 entries 30 to 46, scales them by the A_NonQuebec_SelfEmployment ratio
                // and adds Bankrupt entries 14 and 24.
                T1Client.Schedule8[1] = MathUtil.CDollar(T1Client.T1.NCSum(new int[] { 30, 38, 40, 42, 44, 46 }) * GetCppQppRatio(T1Client, EligibleMonths.A_NonQuebec_SelfEmployment) + T1Client.Bankrupt.NCSum(new int[] { 14, 24 }));
                T1Client.Schedule8[2] = T1Client.CPT20[12];
                // Entry 3 is entry 1 plus entry 2, floored at 0; it decides whether the earnings
                // lines below are worked.
                T1Client.Schedule8[3] = MathUtil.CFindPos(T1Client.Schedule8.Sum(1, 2));
                // The detailed lines are computed only with a positive entry 3, Schedule8.B[1]
                // equal to 1, or positive Bankrupt amounts; otherwise they are cleared.
                if (T1Client.Schedule8[3] > 0 || T1Client.Schedule8.B[1] == 1 || T1Client.Bankrupt.NCSum(new int[] { 14, 24 }) > 0)
                {
                    decimal cppPensionableEarnings;
                    decimal qppPensionableEarnings;
                    GetPensionableEarnings(T1Client, out cppPensionableEarnings, out qppPensionableEarnings);

                    // Combined slip earnings plus Bankrupt[13], capped at CPPMaxEarnings.
                    T1Client.Schedule8[4] = MathUtil.CFindMin(cppPensionableEarnings + qppPensionableEarnings + T1Client.Bankrupt[13],
                                                                TaxConstants.CPPMaxEarnings);
                    // Each of the CPP and QPP totals is capped at the maximum prorated by its own
                    // ratio, entry 3 and Bankrupt[13] are added, and the whole is capped again by
                    // the D_Quebec_NoSelfEmployment ratio.
                    T1Client.Schedule8[5] = MathUtil.CDollar(MathUtil.CFindMin(TaxConstants.CPPMaxEarnings * GetCppQppRatio(T1Client, EligibleMonths.D_Quebec_NoSelfEmployment),
                                                                                 MathUtil.CFindMin(TaxConstants.CPPMaxEarnings * GetCppQppRatio(T1Client, EligibleMonths.C_NonQuebec_NoSelfEmployment), cppPensionableEarnings) +
                                                                                 MathUtil.CFindMin(TaxConstants.CPPMaxEarnings * GetCppQppRatio(T1Client, EligibleMonths.D_Quebec_NoSelfEmployment), qppPensionableEarnings) + T1Client.Schedule8[3] + T1Client.Bankrupt[13]));
                    decimal cppqppExemption;
                    // Default exemption uses the D_Quebec_NoSelfEmployment ratio; the branches
                    // below may replace it.
                    cppqppExemption = (TaxConstants.CPPBasicExemption * GetCppQppRatio(T1Client, EligibleMonths.D_Quebec_NoSelfEmployment));
                    CppQppContributionCalculator c = new CppQppContributionCalculator(T1Client);
                    // When the calculator reports StartCPPCurrentTaxYear, its own month count and
                    // exemption take precedence over every ratio-based case.
                    if (c.StartCPPCurrentTaxYear())
                    {
                        decimal eligibleMonths = c.EligibleMonths_CPP_CurrentYear(false);
                        cppqppExemption = c.CPP_CurrentYear_CPPQPPExemption(eligibleMonths, T1Client.Schedule8[3] + T1Client.Schedule8[4]);
                    }
                    else if (T1Client.Schedule8[1] == 0)
                    {
                        if (cppPensionableEarnings == 0 && qppPensionableEarnings > 0)
                        {
                            cppqppExemption = (TaxConstants.CPPBasicExemption * GetCppQppRatio(T1Client, EligibleMonths.D_Quebec_NoSelfEmployment));
                        }
                        if (cppPensionableEarnings > 0 && qppPensionableEarnings == 0)
                        {
                            cppqppExemption = (TaxConstants.CPPBasicExemption * GetCppQppRatio(T1Client, EligibleMonths.C_NonQuebec_NoSelfEmployment));
                        }
                    }
                    else if (T1Client.Schedule8[4] == 0)
                    {
                        cppqppExemption = (TaxConstants.CPPBasicExemption * GetCppQppRatio(T1Client, EligibleMonths.A_NonQuebec_SelfEmployment));
                    }
                    T1Client.Schedule8[6] = MathUtil.CDollar(cppqppExemption);
                    // When Schedule8.B[1] is 1, entry 9 is the slip-deducted amounts plus
                    // Bankrupt[11] as they stand.
                    if (T1Client.Schedule8.B[1] == 1)
                    {
                        T1Client.Schedule8[9] = T1Client.T4Summary[2] + T1Client.T4Summary[3] + T1Client.Bankrupt[11];
                    }
                    else
                    {
                        // Otherwise entry 9 is the larger of the deducted amounts and the rate
                        // times earnings above the exemption; earnings of 20,000 against an
                        // exemption of 3,500 at 5 percent give 825.
                        decimal line005 = MathUtil.CFindMin(TaxConstants.CPPMaxEarnings * GetCppQppRatio(T1Client, EligibleMonths.C_NonQuebec_NoSelfEmployment), cppPensionableEarnings);
                        // Bankrupt[13] counts toward the QPP side only when Bankrupt.B[1] equals
                        // 2.
                        if (T1Client.Bankrupt.B[1] == 2)
                        {
                            line005 = line005 + MathUtil.CFindMin(TaxConstants.CPPMaxEarnings * GetCppQppRatio(T1Client, EligibleMonths.D_Quebec_NoSelfEmployment), qppPensionableEarnings + T1Client.Bankrupt[13]);
                        }
                        else
                        {
                            line005 = line005 + MathUtil.CFindMin(TaxConstants.CPPMaxEarnings * GetCppQppRatio(T1Client, EligibleMonths.D_Quebec_NoSelfEmployment), qppPensionableEarnings);
                        }
                        line005 = MathUtil.CFindMin(line005, TaxConstants.CPPMaxPensionableEarnings * GetCppQppRatio(T1Client, EligibleMonths.D_Quebec_NoSelfEmployment));

                        T1Client.Schedule8[9] = MathUtil.CFindMax(T1Client.T4Summary[2] + T1Client.T4Summary[3] + T1Client.Bankrupt[11],
                                                                    MathUtil.CDollar(MathUtil.CFindPos(line005 - T1Client.Schedule8[6]) * TaxConstants.CPPEmployeeRate));
                    }
                }
                else
                {
                    // Clears the computed lines so amounts from an earlier run do not remain when
                    // the test fails.
                    T1Client.Schedule8.ClearReals(new int[] { 4, 5, 6, 9 });
                }
                // Earnings above the exemption, floored at 0 and capped at the yearly maximum less
                // the basic exemption.
                T1Client.Schedule8[7] = MathUtil.CFindMin(MathUtil.CFindPos(T1Client.Schedule8[5] - T1Client.Schedule8[6]),
                                                            MathUtil.CFindPos(TaxConstants.CPPMaxPensionableEarnings - TaxConstants.CPPBasicExemption));
                T1Client.Schedule8[8] = MathUtil.CDollar(T1Client.Schedule8[7] * TaxConstants.CPPTotalContributionRate);
                // Entry 10 doubles entry 9, and entry 11 is entry 8 less entry 10, floored at 0:
                // entry 8 of 2,000 and entry 9 of 700 give 600.
                T1Client.Schedule8[10] = T1Client.Schedule8[9] * 2;
                // Residence codes for non-residents, including S216 and S217, force entry 11 to 0.
                if (!SetUtil.IsIn<TT1Residence>((TT1Residence)T1Client.T1Info.B[28], TT1Residence.rsT1NonResident, TT1Residence.rsT1NonResidentS216, TT1Residence.rsT1NonResidentS217))
                {
                    T1Client.Schedule8[11] = MathUtil.CFindPos(T1Client.Schedule8[8] - T1Client.Schedule8[10]);
                }
                else
                {
                    T1Client.Schedule8[11] = 0;
                }
                // Entry 13 repeats entry 11; half of entry 11 is posted in TransferS8andT2204ToT1.
                T1Client.Schedule8[13] = T1Client.Schedule8[11];
            }

        }

        // Quebec TP1 version
        private static void CalcSchedule8Q(T12012Client T1Client, T12012Client T1Spouse)
        {
            // Runs only when T1.B[6] is 6 and takes its inputs from the TP1 groups rather than
            // from T1 and the T4 slips.
            if (T1Client.T1.B[6] == 6)
            {
                // TP1ScheduleL[9] is scaled by the B_Quebec_SelfEmployment ratio, Bankrupt entries
                // 14 and 24 are added, and the result is floored at 0.
                T1Client.Schedule8[1] = MathUtil.CFindPos(MathUtil.CDollar(T1Client.TP1ScheduleL[9] * GetCppQppRatio(T1Client, EligibleMonths.B_Quebec_SelfEmployment) + T1Client.Bankrupt.NCSum(new int[] { 14, 24 })));
                T1Client.Schedule8[2] = T1Client.TP1QPPContributions[1];
                T1Client.Schedule8[3] = MathUtil.CFindPos(T1Client.Schedule8.Sum(1, 2));
                if (T1Client.Schedule8[3] > 0 || T1Client.Schedule8.B[1] == 1 || T1Client.Bankrupt.NCSum(new int[] { 14, 24 }) > 0)
                {
                    // Both earnings totals are computed here but not used in this branch.
                    decimal cppPensionableEarnings;
                    decimal qppPensionableEarnings;
                    GetPensionableEarnings(T1Client, out cppPensionableEarnings, out qppPensionableEarnings);

                    // Earnings come from TP1QPPContributions[8] plus Bankrupt[13], capped at
                    // CPPMaxEarnings; the exemption is taken from TP1QPPContributions[10].
                    T1Client.Schedule8[4] = MathUtil.CFindMin(T1Client.TP1QPPContributions[8] + T1Client.Bankrupt[13], TaxConstants.CPPMaxEarnings);
                    T1Client.Schedule8[5] = MathUtil.CFindMin(TaxConstants.CPPMaxEarnings * GetCppQppRatio(T1Client, EligibleMonths.D_Quebec_NoSelfEmployment), T1Client.Schedule8.Sum(3, 4) + T1Client.Bankrupt[13]);
                    T1Client.Schedule8[6] = T1Client.TP1QPPContributions[10];
                }
                else
                {
                    T1Client.Schedule8.ClearReals(new int[] { 4, 5, 6 });
                }
                // Unlike CalcSchedule8, entry 9 is set on every run of this branch, whether or not
                // the test above passed.
                T1Client.Schedule8[9] = T1Client.T4Summary[2] + T1Client.T4Summary[3] + T1Client.Bankrupt[11];
                T1Client.Schedule8[7] = MathUtil.CFindPos(T1Client.Schedule8[5] - T1Client.Schedule8[6]);
                // TP1QPPRate2 is a percentage, hence the division by 100.
                T1Client.Schedule8[8] = MathUtil.CDollar(T1Client.Schedule8[7] * TaxConstants.TP1QPPRate2 / 100);
                T1Client.Schedule8[10] = T1Client.Schedule8[9] * 2;
                if (!SetUtil.IsIn<TT1Residence>((TT1Residence)T1Client.T1Info.B[28], TT1Residence.rsT1NonResident, TT1Residence.rsT1NonResidentS216, TT1Residence.rsT1NonResidentS217))
                {
                    T1Client.Schedule8[11] = MathUtil.CFindPos(T1Client.Schedule8[8] - T1Client.Schedule8[10]);
                }
                else
                {
                    T1Client.Schedule8[11] = 0;
                }
                T1Client.Schedule8[13] = T1Client.Schedule8[11];
            }

        }

        /// <summary>
        /// Fills one of two T2204 line sets and clears the other, then works the entries for
        /// Bankrupt.B[1] equal to 2; it reads Schedule8[3], so Schedule8 should be computed first.
        /// </summary>
        private static void CalcT2204(T12012Client T1Client)
        {
            decimal cppPensionableEarnings;
            decimal qppPensionableEarnings;
            GetPensionableEarnings(T1Client, out cppPensionableEarnings, out qppPensionableEarnings);

            // Any value other than -1 from GetOptOutCPPT2204Months counts as opted out.
            bool optOut = GetOptOutCPPT2204Months(T1Client) != -1;

            // When T1Info.B[11] equals T4eEmployment, both line sets are cleared instead.
            if (T1Client.T1Info.B[11] != (byte)TTaxCode8.T4eEmployment)
            {
                // Entries 28 to 35 apply when WorkedInQuebec(T1Client, false) holds together with
                // either the opt-out and a positive T4APSummary[6] or T1Info[3] earlier than
                // Age70BirthDate.
                if (((optOut == true && T1Client.T4APSummary[6] > 0)
                || T1Client.T1Info[3] < TaxConstants.Age70BirthDate)
                && WorkedInQuebec(T1Client, false))
                {
                    // Each earnings total is capped at the maximum prorated by its own ratio
                    // before the two are combined and capped again.
                    T1Client.T2204[28] = MathUtil.CFindMin(TaxConstants.CPPMaxEarnings * GetCppQppRatio(T1Client, EligibleMonths.C_NonQuebec_NoSelfEmployment), cppPensionableEarnings);
                    if (T1Client.Bankrupt.B[1] == 2)
                    {
                        T1Client.T2204[29] = MathUtil.CFindMin(TaxConstants.CPPMaxEarnings * GetCppQppRatio(T1Client, EligibleMonths.D_Quebec_NoSelfEmployment), qppPensionableEarnings + T1Client.Bankrupt[13]);
                    }
                    else
                    {
                        T1Client.T2204[29] = MathUtil.CFindMin(TaxConstants.CPPMaxEarnings * GetCppQppRatio(T1Client, EligibleMonths.D_Quebec_NoSelfEmployment), qppPensionableEarnings);
                    }

                    T1Client.T2204[30] = MathUtil.CFindMin(T1Client.T2204[28] + T1Client.T2204[29], TaxConstants.CPPMaxPensionableEarnings * GetCppQppRatio(T1Client, EligibleMonths.D_Quebec_NoSelfEmployment));

                    decimal cppqppExemption;
                    // Later tests override earlier ones: only CPP earnings uses the
                    // C_NonQuebec_NoSelfEmployment ratio, and no earnings on either side gives a
                    // zero exemption.
                    cppqppExemption = TaxConstants.CPPBasicExemption * GetCppQppRatio(T1Client, EligibleMonths.D_Quebec_NoSelfEmployment);
                    if (T1Client.T2204[28] == 0 && T1Client.T2204[29] > 0)
                    {
                        cppqppExemption = TaxConstants.CPPBasicExemption * GetCppQppRatio(T1Client, EligibleMonths.D_Quebec_NoSelfEmployment);
                    }
                    if (T1Client.T2204[28] > 0 && T1Client.T2204[29] == 0)
                    {
                        cppqppExemption = TaxConstants.CPPBasicExemption * GetCppQppRatio(T1Client, EligibleMonths.C_NonQuebec_NoSelfEmployment);
                    }
                    if (T1Client.T2204[28] == 0 && T1Client.T2204[29] == 0)
                    {
                        cppqppExemption = 0;
                    }

                    T1Client.T2204[31] = MathUtil.CDollar((cppqppExemption));
                    T1Client.T2204[32] = MathUtil.CFindPos(T1Client.T2204[30] - T1Client.T2204[31]);
                    //--- employee's portion of employer did make for NonQCPPOverExempt
                    if (T1Client.Bankrupt.B[1] == 2)
                    {
                        T1Client.T2204[33] = T1Client.T4Summary[2] + T1Client.T4Summary[3] + T1Client.Bankrupt[11];
                    }
                    else
                    {
                        T1Client.T2204[33] = T1Client.T4Summary[2] + T1Client.T4Summary[3];
                    }

                    T1Client.T2204[34] = MathUtil.CDollar(T1Client.T2204[32] * TaxConstants.CPPEmployeeRate);
                    // When Bankrupt.B[1] equals 1 the excess is forced to 0 instead of being the
                    // deducted amount less the required contribution.
                    if (T1Client.Bankrupt.B[1] != 1)
                    {
                        T1Client.T2204[35] = MathUtil.CFindPos(T1Client.T2204[33] - T1Client.T2204[34]);
                    }
                    else
                    {
                        T1Client.T2204[35] = 0;
                    }

                    // Clears the other line set so only one set carries amounts.
                    T1Client.T2204.ClearReals(new int[] { 1, 2, 3, 4, 5, 6 });
                }
                else
                {
                    // Entries 1, 2 and 4 are worked only when Schedule8[3] is 0; otherwise they
                    // are cleared and entries 3, 5 and 6 fall to 0.
                    if (T1Client.Schedule8[3] == 0)
                    {   //--- only for non fortuity on residence part-year,
                        //--- same as Schedule 8 1-j on Line 4
                        //--- same as Schedule 8 2-e on Line 5
                        T1Client.T2204[1] = MathUtil.CDollar(MathUtil.CFindMin(TaxConstants.CPPMaxEarnings * GetCppQppRatio(T1Client, EligibleMonths.D_Quebec_NoSelfEmployment),
                                                                                MathUtil.CFindMin(TaxConstants.CPPMaxEarnings * GetCppQppRatio(T1Client, EligibleMonths.C_NonQuebec_NoSelfEmployment), cppPensionableEarnings) +
                                                                                MathUtil.CFindMin(TaxConstants.CPPMaxEarnings * GetCppQppRatio(T1Client, EligibleMonths.D_Quebec_NoSelfEmployment), qppPensionableEarnings) + T1Client.Bankrupt[13]));

                        decimal cppqppExemption;
                        cppqppExemption = TaxConstants.CPPBasicExemption * GetCppQppRatio(T1Client, EligibleMonths.D_Quebec_NoSelfEmployment);
                        CppQppContributionCalculator c = new CppQppContributionCalculator(T1Client);
                        // As in CalcSchedule8, the calculator's exemption replaces the ratio-based
                        // one when StartCPPCurrentTaxYear holds; here it is asked with true and
                        // given entry 1.
                        if (c.StartCPPCurrentTaxYear())
                        {
                            decimal eligibleMonths = c.EligibleMonths_CPP_CurrentYear(true);
                            cppqppExemption = c.CPP_CurrentYear_CPPQPPExemption(eligibleMonths, T1Client.T2204[1]);
                        }
                        else
                        {
                            if (cppPensionableEarnings == 0 && qppPensionableEarnings > 0)
                            {
                                cppqppExemption = TaxConstants.CPPBasicExemption * GetCppQppRatio(T1Client, EligibleMonths.D_Quebec_NoSelfEmployment);
                            }
                            if (cppPensionableEarnings > 0 && qppPensionableEarnings == 0)
                            {
                                cppqppExemption = TaxConstants.CPPBasicExemption * GetCppQppRatio(T1Client, EligibleMonths.C_NonQuebec_NoSelfEmployment);
                            }
                        }
                        T1Client.T2204[2] = MathUtil.CDollar(cppqppExemption);
                        //--- subtract employee's portion of employer did make for NonQCPP
                        T1Client.T2204[4] = T1Client.T4Summary[2] + T1Client.T4Summary[3] + T1Client.Bankrupt[11];
                    }
                    else
                    {
                        T1Client.T2204.ClearReals(new int[] { 1, 2, 4 });
                    }
                    //--------------------------------------------------------------
                    T1Client.T2204[3] = MathUtil.CFindPos(T1Client.T2204[1] - T1Client.T2204[2]);
                    //--------------------------------
                    T1Client.T2204[5] = MathUtil.CDollar(T1Client.T2204[3] * TaxConstants.CPPEmployeeRate);
                    if (T1Client.Bankrupt.B[1] != 1)
                    {
                        T1Client.T2204[6] = MathUtil.CFindPos(T1Client.T2204[4] - T1Client.T2204[5]);
                    }
                    else
                    {
                        T1Client.T2204[6] = 0;
                    }

                    //--- zero for Lines A's and J (for Quebec) ---
                    T1Client.T2204.ClearReals(new int[] { 28, 29, 30, 31, 32, 33, 34, 35 });
                }
            }
            else
            {
                // With T1Info.B[11] equal to T4eEmployment, both line sets are cleared.
                T1Client.T2204.ClearReals(new int[] { 1, 2, 3, 4, 5, 6 });
                T1Client.T2204.ClearReals(new int[] { 28, 29, 30, 31, 32, 33, 34, 35 });
            }

            //-----Begin Deceased -----
            //--- 2204 && Deceased -----
            //--- begin use B formula --
            if (T1Client.Bankrupt.B[1] == 2)
            {
                // Entry 25 is the smaller of deducted and required amounts.
                T1Client.T2204[25] = MathUtil.CFindMin(T1Client.T2204[4], T1Client.T2204[5]);
                decimal pct;
                pct = 0;
                decimal eligibleMonths = FindEligibleMonths(T1Client, ref pct);
                // Prorates by eligibleMonths over MonthsInAYear: Bankrupt[13] capped at the
                // prorated maximum, less the prorated exemption, floored at 0, times the employee
                // rate, and capped at Bankrupt[11]; with 6 months both limits halve.
                T1Client.T2204[TPF1YStringLengthMax] = MathUtil.CFindMin(MathUtil.CDollar(MathUtil.CFindPos(MathUtil.FindMin(T1Client.Bankrupt[13], TaxConstants.CPPMaxEarnings * (eligibleMonths / TaxConstants.MonthsInAYear))
                                                                                                - TaxConstants.CPPBasicExemption * (eligibleMonths / TaxConstants.MonthsInAYear)) * TaxConstants.CPPEmployeeRate), T1Client.Bankrupt[11]);
                // Entry 27 is entry 25 less that amount, floored at 0; CalcSchedule1Line308 uses
                // it when Bankrupt.B[1] equals 2.
                T1Client.T2204[27] = MathUtil.CFindPos(T1Client.T2204[25] - T1Client.T2204[TPF1YStringLengthMax]);
            }
            else
            {
                // Clears the three entries for every other value of Bankrupt.B[1].
                T1Client.T2204.ClearReals(new int[] { 25, TPF1YStringLengthMax, 27 });
            }
            //- End Deceased ---
        }

        /// <summary>
        ///     Transfers the values from the Schedule8 and L2204 to T1.
        /// </summary>
        private static void TransferS8andT2204ToT1(T12012Client T1Client)
        {
            // Shared lines may be locked, only secondary value should be updated
            StructUtil.AssignValues(StructUtil.ValueRef(T1Client.Schedule1, 102), StructUtil.ValueRef(T1Client.T1, 121), StructUtil.ValueRef(T1Client.Schedule8, 12), MathUtil.CDollar(T1Client.Schedule8[11] / 2));

            #region Preparer Page
            //--- Preparer Page ---
            if (T1Client.T1.B[6] != 6)
            {
                T1Client.T1[311] = T1Client.Schedule8[11];
            }
            else
            {
                T1Client.T1[311] = 0;
            }
            #endregion Preparer Page

            #region Schedule 1

            //--- Schedule 1 ---
            if (T1Client.Bankrupt.B[1] == 1)
            {
                T1Client.T1[319] = 0;
            }
            else
            {
                if (T1Client.T1.B[6] != 6 || T1Client.T1[2] > 0)
                {
                    // With no Schedule8[3] amount the overpayment comes from both T2204 line sets;
                    // only one holds values after CalcT2204.
                    if (T1Client.Schedule8[3] == 0)
                    {
                        T1Client.T1[319] = MathUtil.CFindPos(T1Client.T2204[6] + T1Client.T2204[35]);
                    }
                    else
                    {
                        // Otherwise the amount deducted beyond the contribution on Schedule8[7] is
                        // used, falling back to T2204[6] when there is no such excess.
                        if (T1Client.Schedule8[9] > T1Client.Schedule8[7] * TaxConstants.CPPEmployeeRate)
                        {
                            T1Client.T1[319] = T1Client.Schedule8[9] - MathUtil.CDollar(T1Client.Schedule8[7] * TaxConstants.CPPEmployeeRate);
                        }
                        else
                        {
                            T1Client.T1[319] = MathUtil.CFindPos(T1Client.T2204[6]);
                        }
                    }
                }
                else
                {
                    T1Client.T1[319] = 0;
                }
            }

            #endregion Schedule 1
        }

        /// <summary>
        /// Computes the amount for Schedule1[101] from Schedule8, T2204 and TP1QPPContributions,
        /// capped at QPPMaximum or CPPMaximum; a null client leaves everything unchanged.
        /// </summary>
        public static void CalcSchedule1Line308(T12012Client T1Client)
        {
            if (T1Client != null)
            {
                bool quebecTP1 = T1Client.T1.B[6] == (byte)TT1Version.Quebec;
                decimal line308Amount = 0;
                // When Bankrupt.B[1] equals 1, the non-TP1 amount is the smaller of T2204 entries
                // 4 and 5, and the TP1 amount is deducted amounts less entry 19 times the
                // percentage in entry 20.
                if (T1Client.Bankrupt.B[1] == 1)
                {
                    if (!quebecTP1)
                    {
                        line308Amount = MathUtil.CFindMin(T1Client.T2204[4], T1Client.T2204[5]);
                    }
                    else
                    {
                        line308Amount = MathUtil.CFindPos(T1Client.T4Summary[2] + T1Client.T4Summary[3] - T1Client.TP1QPPContributions[19] * T1Client.TP1QPPContributions[20] / 100);
                    }
                }
                else
                {
                    // Without a Schedule8[3] amount, Bankrupt.B[1] equal to 2 takes T2204[27];
                    // otherwise both T2204 line sets contribute the smaller of deducted and
                    // required amounts.
                    if (T1Client.Schedule8[3] == 0)
                    {
                        if (T1Client.Bankrupt.B[1] == 2)
                        {
                            line308Amount = T1Client.T2204[27];
                        }
                        else
                        {
                            if (!quebecTP1)
                            {
                                line308Amount = MathUtil.CFindMin(T1Client.T2204[4], T1Client.T2204[5]) + MathUtil.CFindMin(T1Client.T2204[33], T1Client.T2204[34]);
                            }
                            else
                            {
                                line308Amount = MathUtil.CFindPos(T1Client.T4Summary[2] + T1Client.T4Summary[3] - T1Client.TP1QPPContributions[19] * T1Client.TP1QPPContributions[20] / 100);
                            }
                        }
                    }
                    else
                    {
                        // TP1QPPRate3 is a percentage and is divided by 100, while CPPEmployeeRate
                        // is used as given.
                        decimal contributionRate = quebecTP1 ? TaxConstants.TP1QPPRate3 / 100 : TaxConstants.CPPEmployeeRate;
                        // If deductions exceed the contribution on Schedule8[7], that contribution
                        // is claimed; otherwise deducted amounts plus Bankrupt[11] less
                        // TP1QPPContributions[21], floored at 0.
                        if (T1Client.Schedule8[9] > T1Client.Schedule8[7] * contributionRate)
                        {
                            line308Amount = MathUtil.CDollar(T1Client.Schedule8[7] * contributionRate);
                        }
                        else
                        {
                            line308Amount = MathUtil.CFindPos(T1Client.T4Summary[2] + T1Client.T4Summary[3] + T1Client.Bankrupt[11] - T1Client.TP1QPPContributions[21]);
                        }
                    }
                }
                // The final cap is taken after every branch: an amount of 3,000 against a maximum
                // of 2,500 stores 2,500.
                T1Client.Schedule1[101] = MathUtil.CFindMin(line308Amount, quebecTP1 ? TaxConstants.QPPMaximum : TaxConstants.CPPMaximum);
            }
        }
        //--------------------
        //--- END CPP/QPP    -
        //--------------------
        #endregion

    }
}
