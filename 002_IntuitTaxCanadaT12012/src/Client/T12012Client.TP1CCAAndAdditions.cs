/*
 * Computes capital cost allowance figures for a TP1 business: per-class claims, lease-cost and
 * franchise amortization, and links that place asset items into addition or disposition tables.
 * TP1CalcCCA works out the overall claim limit from the summary and the classes, then calls
 * TP1CCAPart2. TP1CCAPart2 spends that limit class by class and passes what is left, by ref, to
 * the auto and class 13 routines. Each routine calculates on the "Changed" groups and then mirrors
 * the results into the matching "UnChanged" groups, which may be null.
 */
using System;
using Intuit.Tax.Canada.T1;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.Engine.Collections;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.ProfileSupport.Util;
using ProFileTL;
using ProFileTL.Client;
using ProFileTL.Collection;
using ProFileTL.Group;

namespace Intuit.Tax.Canada.T12012.Client
{
    /// <summary>
    /// Contains the specific logic for T12012 clients.
    /// </summary>
    public partial class T12012Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder, IOnlineChanges
    {
        #region T1032 Business T1 Business T1 Businesses T125 Business

        /// <summary>
        /// Spends MaximumCCA across the classes in ChangedCCAClass, writing each class's claim to
        /// field 33 and its closing balance to field 37. It returns the summed adjustments plus the
        /// amount returned by CalcTP1Business_CalcTP1AutoCCA. MaximumCCA is passed by ref and is
        /// lowered as claims are made, so the caller sees the unused limit. ProRate scales every
        /// rate-based claim.
        /// </summary>
        public static decimal CalcTP1Business_TP1CCAPart2(
            T12012Client T1Client,
            T12012Client T1Spouse,
            TSingleGroup ChangedCCASummary,
            TExpandingGroup ChangedCCAClass,
            TExpandingGroup ChangedCCATable,
            TSingleGroup UnChangedCCASummary,
            TExpandingGroup UnChangedCCAClass,
            TExpandingGroup UnChangedCCATable,
            decimal StartOfYear,
            decimal EndOfYear,
            ref decimal MaximumCCA,
            double ProRate)
        {

            int nCCALoop;
            decimal TotalAdjustments = 0M;
            decimal TotalProceeds = 0M;
            double PropRate;
            TSingleGroup ChangedCCASummaryClass;
            TSingleGroup UnChangedCCASummaryClass;
            bool AdjustOnly;

            // The rows are read through this collection rather than straight from ChangedCCAClass,
            // with duplicates set to Sum mode. Both passes below walk the same collection, so they
            // see the same order.
            TT1CCACollection SortByClass = new TT1CCACollection();
            SortByClass.DuplicateMode = DuplicateMode.Sum;
            try
            {
                // Rows are added last to first. The order of the later passes comes from the
                // collection, not from the group.
                for (nCCALoop = ChangedCCAClass.GroupCount - 1; nCCALoop >= 0; nCCALoop += -1)
                {
                    SortByClass.Add((TSingleGroup)ChangedCCAClass[nCCALoop]);
                }
                for (nCCALoop = 0; nCCALoop < SortByClass.Count; nCCALoop++)
                {
                    ChangedCCASummaryClass = SortByClass[nCCALoop];

                    if (UnChangedCCAClass != null)
                    {
                        // The counterpart is looked up by the class's SlipNo, not by loop
                        // position. It stays null when there is no unchanged group, and the
                        // Spouse2Values calls receive that null.
                        UnChangedCCASummaryClass = UnChangedCCAClass[(Int32)ChangedCCASummaryClass.SlipNo];
                    }
                    else
                    {
                        UnChangedCCASummaryClass = null;
                    }

                    // True when field B[6] is zero or the class is 10.1 or 90. Only such classes
                    // add their claim to TotalAdjustments. B[6] == 0 alone is enough, so the later
                    // test (B[6] == 0 || AdjustOnly) gives the same result as AdjustOnly.
                    AdjustOnly = ChangedCCASummaryClass.B[6] == 0 || (ChangedCCASummaryClass[20] == 10.1M || ChangedCCASummaryClass[20] == 90);

                    // PropRate differs from 1 only for classes 10 and 10.1 with B[2] set. It is
                    // then field 38 over field 39, for example 6000 / 10000 = 0.6. Every other
                    // case uses 1, so multiplying by PropRate, or by (1 - PropRate) giving 0,
                    // changes nothing.
                    if (ChangedCCASummaryClass[20] == 10M || ChangedCCASummaryClass[20] == 10.1M)
                    {
                        if (ChangedCCASummaryClass.B[2] == 1)
                        {
                            PropRate = MathUtil.ESafeDivide(ChangedCCASummaryClass[38], ChangedCCASummaryClass[39]);
                        }
                        else
                        {
                            PropRate = 1;
                        }
                    }
                    else
                    {
                        PropRate = 1;
                    }

                    // A claim in field 33 that carries the Property flag is kept as entered. It
                    // counts toward the totals only in the else branch further down.
                    if ((ChangedCCASummaryClass.RF[33] & RState.Property) == 0)
                    {
                        // Classes 13 and 14 get no claim in this pass. Class 13 is handled by
                        // CalcTP1Business_CalcTP1Class13 after the loop.
                        if (ChangedCCASummaryClass[20] != 13M && ChangedCCASummaryClass[20] != 14M)
                        {
                            // A claim is computed only when B[6] is zero and field 29 is positive,
                            // or always for class 10.1. Every other class is set to 0 below.
                            if (ChangedCCASummaryClass.B[6] == 0 && ChangedCCASummaryClass[29] > 0M || ChangedCCASummaryClass[20] == 10.1M)
                            {
                                if (ChangedCCASummaryClass[20] == 10M || ChangedCCASummaryClass[20] == 10.1M)
                                {
                                    decimal ProceedsCCA;
                                    decimal AdjCCA;

                                    decimal AdjProProceeds;
                                    if ((ChangedCCASummaryClass.RF[46] & RState.Property) == RState.Property)
                                    {
                                        AdjProProceeds = ChangedCCASummaryClass.PeekR(46);
                                    }
                                    else
                                    {
                                        // Without an override in field 46, this is the part of the
                                        // rate-based claim not covered by PropRate. For example,
                                        // 10000 × 30% × ProRate 1 = 3000, and 3000 × (1 - 0.6) =
                                        // 1200.
                                        AdjProProceeds = MathUtil.CDollar(ChangedCCASummaryClass[31] * (ChangedCCASummaryClass[32] / 100.0M) * Convert.ToDecimal(ProRate)) * (1 - Convert.ToDecimal(PropRate));
                                    }

                                    decimal AdjProLows = 0m;
                                    if ((ChangedCCASummaryClass.RF[33] & RState.Property) == RState.Property)
                                    {
                                        AdjProProceeds = ChangedCCASummaryClass.PeekR(33);
                                    }
                                    else
                                    {
                                        // The full rate-based claim before PropRate, for example
                                        // 10000 × 30 / 100 × 1 = 3000.
                                        AdjProLows = MathUtil.CDollar(ChangedCCASummaryClass[31] * (ChangedCCASummaryClass[32] / 100.0M) * Convert.ToDecimal(ProRate));
                                    }

                                    // When the full claim exceeds the remaining limit, the claim
                                    // is capped at the limit and scaled by PropRate. Take limit
                                    // 2000 with the figures above: ProceedsCCA = min(2000, 3000 ×
                                    // 0.6 = 1800) = 1800. AdjCCA = min(1800 / 0.6, 3000) - 1800 =
                                    // 1200.
                                    if (AdjProLows > MaximumCCA)
                                    {
                                        ProceedsCCA = MathUtil.CFindMin(MaximumCCA, MathUtil.CDollar(ChangedCCASummaryClass[31] * (ChangedCCASummaryClass[32] / 100.0M) * Convert.ToDecimal(ProRate)) * Convert.ToDecimal(PropRate));
                                        AdjCCA = MathUtil.CFindMin(MathUtil.CSafeDivide(ProceedsCCA, Convert.ToDecimal(PropRate)), AdjProLows) - ProceedsCCA;
                                    }
                                    else
                                    {
                                        // Otherwise the adjustment is taken first, up to the
                                        // limit. The claim is what remains of the full amount, for
                                        // example min(1200, 5000) = 1200 and then min(3000 - 1200,
                                        // 5000) = 1800.
                                        AdjCCA = MathUtil.CFindMin(AdjProProceeds, MaximumCCA);
                                        ProceedsCCA = MathUtil.CFindMin(MathUtil.CFindPos((AdjProLows - AdjCCA)), MaximumCCA);
                                    }
                                    // Field 46 is written only when it carries the ARPValue flag.
                                    // Field 33 is always written.
                                    if ((ChangedCCASummaryClass.RF[46] & RState.ARPValue) == RState.ARPValue)
                                    {
                                        StructUtil.Spouse2Values(ChangedCCASummaryClass, UnChangedCCASummaryClass, 46, AdjCCA);
                                    }
                                    StructUtil.Spouse2Values(ChangedCCASummaryClass, UnChangedCCASummaryClass, 33, ProceedsCCA);
                                }
                                else
                                {
                                    // Other classes claim the rate amount capped by the limit. For
                                    // example, cost 10000 at 20% is 2000, and with a limit of 1500
                                    // the claim is 1500.
                                    StructUtil.Spouse2Values(ChangedCCASummaryClass, UnChangedCCASummaryClass, 33, MathUtil.CFindMin(MathUtil.CDollar(ChangedCCASummaryClass[31] * (ChangedCCASummaryClass[32] / 100.0M) * Convert.ToDecimal(ProRate)), MaximumCCA));
                                }
                            }
                            else
                            {
                                // Classes that fail the test above get a zero claim. This stops an
                                // older value from lingering.
                                StructUtil.Spouse2Values(ChangedCCASummaryClass, UnChangedCCASummaryClass, 33, 0);
                            }
                            // This uses the claim just written by NCSum. Class 10.1 is always
                            // included, and other classes only when field 29 is positive and
                            // AdjustOnly is true.
                            if (ChangedCCASummaryClass[29] > 0M && AdjustOnly || ChangedCCASummaryClass[20] == 10.1M)
                            {
                                TotalAdjustments += ChangedCCASummaryClass.NCSum(33);
                            }
                        }
                    }
                    else
                    {
                        // An overridden claim is added to the adjustments, floored at 0, only when
                        // AdjustOnly holds.
                        if (AdjustOnly)
                        {
                            TotalAdjustments += MathUtil.CFindPos(ChangedCCASummaryClass[33]);
                        }
                    }
                    // The limit drops by each counted claim and never goes below 0. For example, a
                    // limit of 2000 less a claim of 1800 leaves 200 for later classes and for the
                    // two calls below.
                    if (ChangedCCASummaryClass[20] != 13M && ChangedCCASummaryClass[20] != 14M && (ChangedCCASummaryClass.B[6] == 0 || AdjustOnly))
                    {
                        MaximumCCA = MathUtil.CFindPos(MaximumCCA - MathUtil.CFindPos(ChangedCCASummaryClass[33]));
                    }
                }
                // The auto and class 13 routines take the limit that is still unused, by ref, so
                // they cannot claim more than this loop left. Their results go into different
                // totals.
                TotalProceeds = TotalProceeds + CalcTP1Business_CalcTP1AutoCCA(ChangedCCAClass, ChangedCCATable, UnChangedCCAClass, UnChangedCCATable, ProRate, ref MaximumCCA);

                TotalAdjustments = TotalAdjustments + CalcTP1Business_CalcTP1Class13(ChangedCCAClass, UnChangedCCAClass, StartOfYear, EndOfYear, ref MaximumCCA);

                CalcDebug.SetDebug(T1Client, T1Spouse, true);

                // The second pass runs after all claims, including those made by the two calls
                // above, so field 37 reflects the final field 33.
                for (nCCALoop = 0; nCCALoop < SortByClass.Count; nCCALoop++)
                {
                    ChangedCCASummaryClass = SortByClass[nCCALoop];
                    if (UnChangedCCAClass != null)
                    {
                        UnChangedCCASummaryClass = UnChangedCCAClass[(Int32)ChangedCCASummaryClass.SlipNo];
                    }
                    else
                    {
                        UnChangedCCASummaryClass = null;
                    }
                    if (ChangedCCASummaryClass[20] == 10.1M && ChangedCCASummaryClass[28] > 0M)
                    {
                        StructUtil.Spouse2Values(ChangedCCASummaryClass, UnChangedCCASummaryClass, 37, 0);
                    }
                    else if (ChangedCCASummaryClass[20] == 13M)
                    {
                        // Class 13 adds back field 64: max(0, 29 - 33 - 36 + 64).
                        StructUtil.Spouse2Values(ChangedCCASummaryClass, UnChangedCCASummaryClass, 37, MathUtil.CFindPos(ChangedCCASummaryClass[29] - ChangedCCASummaryClass[33] - ChangedCCASummaryClass[36] + ChangedCCASummaryClass[64]));
                    }
                    else
                    {
                        if (ChangedCCASummaryClass[20] == 10M || ChangedCCASummaryClass[20] == 10.1M)
                        {
                            if (ChangedCCASummaryClass.B[2] == 1)
                            {
                                if (ChangedCCASummaryClass[20] == 10M && ChangedCCASummaryClass[36] > 0M)
                                {
                                    StructUtil.Spouse2Values(ChangedCCASummaryClass, UnChangedCCASummaryClass, 37, 0);
                                    continue;
                                }
                                // The ratio here is field 39 over field 38, the inverse of the one
                                // used in the first pass. A zero ratio (for example, field 39 is
                                // 0) sets field 37 to 0 and skips to the next class.
                                PropRate = MathUtil.ESafeDivide(ChangedCCASummaryClass[39], ChangedCCASummaryClass[38]);
                                if (PropRate == 0)
                                {
                                    StructUtil.Spouse2Values(ChangedCCASummaryClass, UnChangedCCASummaryClass, 37, 0);
                                    continue;
                                }
                                // The normal balance is adjusted by the part of the claim not
                                // covered by PropRate. For example, with 29 = 10000, 33 = 1800, 36
                                // = 0 and a ratio of 0.6, the result is 8200 - 1080 + 1800 = 8920.
                                StructUtil.Spouse2Values(ChangedCCASummaryClass, UnChangedCCASummaryClass, 37, MathUtil.CFindPos(ChangedCCASummaryClass[29] - ChangedCCASummaryClass[33] - ChangedCCASummaryClass[36]) -
                                                                                      ChangedCCASummaryClass[33] * Convert.ToDecimal(PropRate) + ChangedCCASummaryClass[33]);
                                continue;
                            }
                        }
                        StructUtil.Spouse2Values(ChangedCCASummaryClass, UnChangedCCASummaryClass, 37, MathUtil.CFindPos(ChangedCCASummaryClass[29] - ChangedCCASummaryClass[33] - ChangedCCASummaryClass[36]));
                    }
                }
                CalcDebug.SetDebug(T1Client, T1Spouse, false);
            }
            finally
            {
                // The collection is cleared even when a calculation throws, so its entries are not
                // held after the call.
                SortByClass.Clear();
                SortByClass = null;
            }

            CalcDebug.SetDebug(T1Client, T1Spouse, false);

            // Every claim and balance was written to the changed group. This copies the groups and
            // their flags to the unchanged side once all writes are done.
            StructUtil.Share2ExpandingGroupsAndFlags(ChangedCCAClass, UnChangedCCAClass);
            CalcDebug.SetDebug(T1Client, T1Spouse, true);

            // TotalProceeds starts at zero, so it contributes only what
            // CalcTP1Business_CalcTP1AutoCCA returned.
            return TotalAdjustments + TotalProceeds;
        }

        /// <summary>
        /// Builds the starting claim limit for CalcTP1Business_TP1CCAPart2 and returns that
        /// method's result. The summary and class groups must already hold their entered values and
        /// flags.
        /// </summary>
        public static decimal CalcTP1Business_TP1CalcCCA(
            T12012Client T1Client,
            T12012Client T1Spouse,
            TExpandingGroup ChangedCCAClass,
            TExpandingGroup ChangedCCATable,
            TSingleGroup ChangedCCASummary,
            TExpandingGroup UnChangedCCAClass,
            TExpandingGroup UnChangedCCATable,
            TSingleGroup UnChangedCCASummary,
            decimal StartOfYear,
            decimal EndOfYear,
            double ProRate)
        {
            decimal TotalProceeds;

            // Summary field 9 is the limit only when it is overridden or auto-calculated.
            // Otherwise a very large value lets the claims run uncapped.
            if ((ChangedCCASummary.RF[9] & RState.Property) == RState.Property || (ChangedCCASummary.RF[9] & RState.AutoCalc) == RState.AutoCalc)
            {
                TotalProceeds = ChangedCCASummary.PeekR(9);
            }
            else
            {
                TotalProceeds = 9999999999999.00M;
            }
            // Claims that are fixed (overridden or auto-calculated) use up the limit first. A
            // class with a negative field 29 instead raises the limit by that amount. For example,
            // 5000 - 1000 + 200 = 4200.
            for (Int32 i = 0; i < ChangedCCAClass.GroupCount; i++)
            {
                if ((((TSingleGroup)ChangedCCAClass[i]).RF[33] & RState.Property) == RState.Property || (((TSingleGroup)ChangedCCAClass[i]).RF[33] & RState.AutoCalc) == RState.AutoCalc)
                {
                    TotalProceeds -= ((TSingleGroup)ChangedCCAClass[i]).R[33];
                }
                else if (((TSingleGroup)ChangedCCAClass[i]).R[29] < 0)
                {
                    TotalProceeds -= ((TSingleGroup)ChangedCCAClass[i]).R[29];
                }
            }
            // The limit is floored at 0 so Part2 never starts with a negative amount.
            TotalProceeds = MathUtil.CFindPos(TotalProceeds);
            return CalcTP1Business_TP1CCAPart2(T1Client, T1Spouse, ChangedCCASummary, ChangedCCAClass, ChangedCCATable, UnChangedCCASummary, UnChangedCCAClass, UnChangedCCATable, StartOfYear, EndOfYear, ref TotalProceeds, ProRate);
        }

        /// <summary>
        /// Computes the lease-cost and franchise amortization rows and their summaries, mirrors
        /// them to the unchanged groups, and returns lease field 11 plus franchise field 8.
        /// StartOfYear and EndOfYear are day values in the same units as the row dates.
        /// </summary>
        public static decimal CalcTP1Business_CalcCCS(
            TExpandingGroup ChangedCCALease,
            TExpandingGroup ChangedCCAFranchise,
            TSingleGroup ChangedCCALeaseSummary,
            TSingleGroup ChangedCCAFranchiseSummary,
            TExpandingGroup UnChangedCCALease,
            TExpandingGroup UnChangedCCAFranchise,
            TSingleGroup UnChangedCCALeaseSummary,
            TSingleGroup UnChangedCCAFranchiseSummary,
            TExpandingGroup CCSLink,
            decimal StartOfYear,
            decimal EndOfYear)
        {
            int i;
            decimal D;
            decimal maxEighthBase;
            decimal maxCCAc;
            decimal temp;
            // Field 4 is the term in whole years, rounded to the nearest year. For example, (1825
            // + 1.74) / 365.25 ≈ 5.0 gives 5.
            for (i = ChangedCCALease.GroupCount - 1; i >= 0; i += -1)
            {
                ((TSingleGroup)ChangedCCALease[i]).R[4] = MathUtil.CFindPos(Convert.ToInt64((((TSingleGroup)ChangedCCALease[i]).R[2] - ((TSingleGroup)ChangedCCALease[i]).R[1] + 1.74M) / 365.25M));

                // Only a lease whose field 1 date falls inside the year puts its cost (field 3) in
                // field 7 and half of it in field 9. Others get zero in both.
                if (((TSingleGroup)ChangedCCALease[i]).R[1] >= StartOfYear && ((TSingleGroup)ChangedCCALease[i]).R[1] <= EndOfYear)
                {
                    ((TSingleGroup)ChangedCCALease[i]).R[7] = ((TSingleGroup)ChangedCCALease[i]).R[3];
                    ((TSingleGroup)ChangedCCALease[i]).R[9] = MathUtil.CDollar(((TSingleGroup)ChangedCCALease[i]).R[3] / 2);
                }
                else
                {
                    ((TSingleGroup)ChangedCCALease[i]).R[7] = 0.0M;
                    ((TSingleGroup)ChangedCCALease[i]).R[9] = 0.0M;
                }

                ((TSingleGroup)ChangedCCALease[i]).R[10] = ((TSingleGroup)ChangedCCALease[i]).NCSum(6, 7) - ((TSingleGroup)ChangedCCALease[i]).NCSum(8, 9);
            }

            // The lease claim limit is the summary's field 11 when overridden. Otherwise it is
            // effectively unlimited.
            if ((ChangedCCALeaseSummary.RF[11] & RState.Property) != 0)
            {
                maxCCAc = ChangedCCALeaseSummary[11];
            }
            else
            {
                maxCCAc = 9999999999999.0M;
            }

            decimal PortionOverlimit;
            decimal AccLimit;

            // The share of a full year covered by the period, capped at 1. A 365-day year gives 1,
            // and a 182-day period gives about 0.499.
            PortionOverlimit = MathUtil.CFindMin((EndOfYear - StartOfYear + 1) / 365.0M, 1);

            // Totals fields 6 to 9 per group key held in field 0. A row whose group totals 0 or
            // less gets no claim further down.
            TSparseCurrency SumDispUA = new TSparseCurrency();
            AccLimit = 0M;

            try
            {
                for (i = 0; i < ChangedCCALease.GroupCount; i++)
                {
                    // A row with a negative balance (field 10) or B[0] set takes its balance as
                    // its claim and is kept out of AccLimit. Other rows add their balance to
                    // AccLimit, the pool that their claims share.
                    Boolean AutoCalcProperty = ((((TSingleGroup)ChangedCCALease[i]).R[10] < 0) || ((TSingleGroup)ChangedCCALease[i]).B[0] > 0);
                    if (AutoCalcProperty)
                    {
                        ((TSingleGroup)ChangedCCALease[i]).R[11] = ((TSingleGroup)ChangedCCALease[i]).R[10];
                    }
                    else
                    {
                        AccLimit = AccLimit + ((TSingleGroup)ChangedCCALease[i]).R[10];
                    }
                    if (AutoCalcProperty || (((TSingleGroup)ChangedCCALease[i]).RF[11] & RState.Property) != 0)
                    {
                        maxCCAc = maxCCAc - ((TSingleGroup)ChangedCCALease[i]).R[11];
                    }
                    // Rows with field 0 at zero or below belong to no group and are not tallied.
                    if (((TSingleGroup)ChangedCCALease[i]).R[0] > 0)
                    {
                        SumDispUA[(Int32)((TSingleGroup)ChangedCCALease[i]).R[0]] = SumDispUA[(Int32)((TSingleGroup)ChangedCCALease[i]).R[0]] + ((TSingleGroup)ChangedCCALease[i]).NCSum(6, 9);
                    }
                }
                // The second pass claims only for the rows skipped as auto above. Fixed claims
                // have already been taken off maxCCAc.
                for (i = 0; i < ChangedCCALease.GroupCount; i++)
                {
                    if (((TSingleGroup)ChangedCCALease[i]).R[10] >= 0 && ((TSingleGroup)ChangedCCALease[i]).B[0] == 0)
                    {
                        if ((((TSingleGroup)ChangedCCALease[i]).RF[11] & RState.Property) == 0)
                        {
                            // The spread in years is the lease term clamped to 5 through 40. A
                            // 3-year term spreads over 5 years and a 50-year term over 40.
                            maxEighthBase = MathUtil.CFindMinMax(((TSingleGroup)ChangedCCALease[i]).R[4], 5, 40);

                            // The claim is the smallest of: the cost less field 9, times the year
                            // portion, over the spread; fields 6 and 7; the balance; the remaining
                            // pool; and the remaining limit. For example, (10000 - 5000) × 1 / 5 =
                            // 1000.
                            if (((TSingleGroup)ChangedCCALease[i]).R[0] > 0 && SumDispUA[(Int32)((TSingleGroup)ChangedCCALease[i]).R[0]] <= 0)
                            {
                                ((TSingleGroup)ChangedCCALease[i]).R[11] = 0;
                            }
                            else
                            {
                                ((TSingleGroup)ChangedCCALease[i]).R[11] = MathUtil.CFindMinList(
                                    MathUtil.CDollar(MathUtil.CFindPos(((TSingleGroup)ChangedCCALease[i]).R[3] - ((TSingleGroup)ChangedCCALease[i]).R[9]) * PortionOverlimit / maxEighthBase),
                                    ((TSingleGroup)ChangedCCALease[i]).Sum(6, 7),
                                    MathUtil.CFindPos(((TSingleGroup)ChangedCCALease[i]).R[10]),
                                    MathUtil.CFindPos(AccLimit),
                                    MathUtil.CFindPos(maxCCAc));
                            }
                        }
                        // Only a computed claim reduces maxCCAc here, because overridden claims
                        // were subtracted in the first pass. Both kinds reduce AccLimit.
                        if ((((TSingleGroup)ChangedCCALease[i]).RF[11] & RState.Property) == 0)
                        {
                            maxCCAc = MathUtil.CFindPos(maxCCAc - ((TSingleGroup)ChangedCCALease[i]).R[11]);
                        }

                        AccLimit = AccLimit - ((TSingleGroup)ChangedCCALease[i]).R[11];
                    }
                }
            }
            finally
            {
                SumDispUA = null;
            }

            // Field 12 is the closing amount after the claim, computed once every field 11 is
            // final.
            for (i = 0; i < ChangedCCALease.GroupCount; i++)
            {
                ((TSingleGroup)ChangedCCALease[i]).R[12] = ((TSingleGroup)ChangedCCALease[i]).Sum(6, 7) - ((TSingleGroup)ChangedCCALease[i]).NCSum(8, 11);
            }
            // The summary's field 4 is not summed, because its rows hold term years rather than
            // amounts.
            ChangedCCALeaseSummary[3] = ChangedCCALease.SumSlips(3);
            for (i = 5; i <= 12; i++)
            {
                ChangedCCALeaseSummary[i] = ChangedCCALease.SumSlips(i);
            }

            // Copies the lease rows and summary to the unchanged side before the audits below,
            // which only report and do not change values.
            StructUtil.Share2ExpandingGroupsAndFlags(ChangedCCALease, UnChangedCCALease);

            StructUtil.CopySingleGroupAndFlags(ChangedCCALeaseSummary, UnChangedCCALeaseSummary);

            // Rows with an amount in field 6 but no date in field 1 or no cost in field 3 get an
            // audit. The unchanged row with the same index gets one too.
            for (i = ChangedCCALease.GroupCount - 1; i >= 0; i += -1)
            {
                if (((TSingleGroup)ChangedCCALease[i]).R[6] > 0)
                {
                    if (((TSingleGroup)ChangedCCALease[i]).R[1] == 0)
                    {
                        ChangedCCALease.Client.AddAudit2(T12012Main.adMissingLeaseDate, (ISingleGroup)ChangedCCALease[i], 0, 1);
                        if (UnChangedCCALease != null)
                        {
                            UnChangedCCALease.Client.AddAudit2(T12012Main.adMissingLeaseDate, (ISingleGroup)UnChangedCCALease[i], 0, 1);
                        }
                    }
                    if (((TSingleGroup)ChangedCCALease[i]).R[3] == 0)
                    {
                        ChangedCCALease.Client.AddAudit2(T12012Main.adMissingLeaseCost, (ISingleGroup)ChangedCCALease[i], 0, 3);
                        if (UnChangedCCALease != null)
                        {
                            UnChangedCCALease.Client.AddAudit2(T12012Main.adMissingLeaseCost, (ISingleGroup)UnChangedCCALease[i], 0, 3);
                        }
                    }
                }
            }

            // The franchise limit follows the lease pattern: field 8 of the summary when
            // overridden, otherwise effectively unlimited.
            if ((ChangedCCAFranchiseSummary.RF[8] & RState.Property) != 0)
            {
                temp = ChangedCCAFranchiseSummary[8];
            }
            else
            {
                temp = 9999999999999.0M;
            }

            // Field 4 holds field 2 only when the field 0 date is inside the year. Field 7 is the
            // balance available to claim.
            for (i = 0; i < ChangedCCAFranchise.GroupCount; i++)
            {
                if (StartOfYear <= ((TSingleGroup)ChangedCCAFranchise[i]).R[0] && ((TSingleGroup)ChangedCCAFranchise[i]).R[0] <= EndOfYear)
                {
                    ((TSingleGroup)ChangedCCAFranchise[i]).R[4] = ((TSingleGroup)ChangedCCAFranchise[i]).R[2];
                }
                else
                {
                    ((TSingleGroup)ChangedCCAFranchise[i]).R[4] = 0;
                }
                ((TSingleGroup)ChangedCCAFranchise[i]).R[7] = ((TSingleGroup)ChangedCCAFranchise[i]).NCSum(3, 4) - ((TSingleGroup)ChangedCCAFranchise[i]).NCSum(5, 6);

                // As with leases, negative balances and rows with B[0] set claim their balance.
                // Those rows and overridden claims use up the limit first.
                Boolean AutoCalc = (((TSingleGroup)ChangedCCAFranchise[i]).R[7] < 0) || ((TSingleGroup)ChangedCCAFranchise[i]).B[0] > 0;
                if (AutoCalc)
                {
                    ((TSingleGroup)ChangedCCAFranchise[i]).R[8] = ((TSingleGroup)ChangedCCAFranchise[i]).R[7];
                }
                if (AutoCalc || (((TSingleGroup)ChangedCCAFranchise[i]).RF[8] & RState.Property) != 0)
                {
                    temp = temp - ((TSingleGroup)ChangedCCAFranchise[i]).R[8];
                }
            }
            for (i = 0; i < ChangedCCAFranchise.GroupCount; i++)
            {
                // D is the number of days in this year that the franchise covers. maxEighthBase is
                // the franchise's total length in days, or 0 when either date is missing.
                D = StrUtil.DaysInPeriod(StartOfYear, EndOfYear, ((TSingleGroup)ChangedCCAFranchise[i]).R[0], ((TSingleGroup)ChangedCCAFranchise[i]).R[1]);
                if (((TSingleGroup)ChangedCCAFranchise[i]).R[0] > 0 && ((TSingleGroup)ChangedCCAFranchise[i]).R[1] > 0)
                {
                    maxEighthBase = MathUtil.CFindPos(((TSingleGroup)ChangedCCAFranchise[i]).R[1] - ((TSingleGroup)ChangedCCAFranchise[i]).R[0] + 1);
                }
                else
                {
                    maxEighthBase = 0;
                }
                // The computed claim is the smallest of the time share of fields 2 to 6, the
                // remaining limit and the balance. For example, 10000 × 365 / 3650 = 1000.
                if (((TSingleGroup)ChangedCCAFranchise[i]).R[7] >= 0 && ((TSingleGroup)ChangedCCAFranchise[i]).B[0] == 0 && (((TSingleGroup)ChangedCCAFranchise[i]).RF[8] & RState.Property) == 0)
                {
                    ((TSingleGroup)ChangedCCAFranchise[i]).R[8] = MathUtil.CFindMinList(
                        MathUtil.CSDDollar(((TSingleGroup)ChangedCCAFranchise[i]).NCSum(2, 6) * D, maxEighthBase),
                        temp,
                        ((TSingleGroup)ChangedCCAFranchise[i]).R[7]);
                    // The limit shrinks after each claim and never goes below 0, so later rows get
                    // what is left.
                    temp = MathUtil.CFindPos(temp - ((TSingleGroup)ChangedCCAFranchise[i]).R[8]);
                }
                ((TSingleGroup)ChangedCCAFranchise[i]).R[9] = ((TSingleGroup)ChangedCCAFranchise[i]).R[7] - ((TSingleGroup)ChangedCCAFranchise[i]).R[8];
            }

            // Summary fields 2 through 9 are row totals, taken after every field 8 and field 9 is
            // set.
            for (i = 2; i <= 9; i++)
            {
                ChangedCCAFranchiseSummary[i] = ChangedCCAFranchise.SumSlips(i);
            }

            StructUtil.Share2ExpandingGroupsAndFlags(ChangedCCAFranchise, UnChangedCCAFranchise);

            StructUtil.CopySingleGroupAndFlags(ChangedCCAFranchiseSummary, UnChangedCCAFranchiseSummary);

            // The lease and franchise claims are read from the summaries just filled in, which
            // include overridden row claims.
            return ChangedCCALeaseSummary[11] + ChangedCCAFranchiseSummary[8];
        }

        /// <summary>
        /// Links the asset item into SourceTable and copies its description and fields 25 to 28
        /// into fields 0 and 2 to 4 of the link. It then drops any link the item has in WrongTable,
        /// so the item does not appear as both an addition and a disposition.
        /// </summary>
        public static void CalcTP1Business_DoAdditionsAndDispositions_BuildAdditionsAndDispositions_AddAddition(TSingleGroup Assetitem, TExpandingGroup SourceTable, TExpandingGroup WrongTable)
        {
            TSingleGroup table = T1TaxUtil.CreateLink(Assetitem, SourceTable);
            table.S[0] = Assetitem.S[0];
            table[0] = Assetitem[25];
            table[2] = Assetitem[26];
            table[3] = Assetitem[27];
            table[4] = Assetitem[28];

            table = Assetitem.FindLinkSingle(WrongTable);
            if (table != null)
            {
                table.RemoveAllLinks();
            }
        }

        /// <summary>
        /// Same as AddAddition but for a disposition. Fields 32 and 33 are used when field 34 is
        /// positive and below field 31. Otherwise fields 29 and 30 are used.
        /// </summary>
        public static void CalcTP1Business_DoAdditionsAndDispositions_BuildAdditionsAndDispositions_AddDisposition(TSingleGroup Assetitem, TExpandingGroup SourceTable, TExpandingGroup WrongTable)
        {
            TSingleGroup table = T1TaxUtil.CreateLink(Assetitem, SourceTable);
            table.S[0] = Assetitem.S[0];
            table[0] = Assetitem[25];
            // For example, with field 34 = 500 and field 31 = 1000, fields 32 and 33 are taken.
            // With field 34 = 0 or 1000, fields 29 and 30 are taken.
            if (Assetitem[34] > 0 && Assetitem[34] < Assetitem[31])
            {
                table[2] = Assetitem[32];
                table[3] = Assetitem[33];
            }
            else
            {
                table[2] = Assetitem[29];
                table[3] = Assetitem[30];
            }
            table[4] = Assetitem[36];

            table = Assetitem.FindLinkSingle(WrongTable);
            if (table != null)
            {
                table.RemoveAllLinks();
            }
        }

        #endregion T1032 Business T1 Business T1 Businesses T125 Business
    }
}
