/*
 * Computes CCA amounts on a "changed" set of groups and then hands the results to an optional
 * "unchanged" counterpart through StructUtil sharing calls. CalcTP1Business_TP1CalcCCA builds a
 * running cap and passes it by reference into CalcTP1Business_TP1CCAPart2. That method lets each
 * class draw down the cap in collection order, hands what is left to the auto and Class13 helpers,
 * and then fills field 37 on every class. CalcTP1Business_CalcCCS runs the same kind of capped,
 * row-by-row allocation for lease rows and franchise rows and returns their two summary totals.
 * The two AddAddition/AddDisposition helpers link an asset item into a source table and unlink it
 * from the other table. Each calculation shares to the unchanged groups only after the changed
 * groups are complete, so a caller must finish all input on the changed side first.
 */
using Convert = System.Convert;
using MathUtil = Intuit.Tax.ProfileSupport.Util.MathUtil;
using OFDType = ProFileTL.OFDType;
using StrUtil = Intuit.Tax.ProfileSupport.Util.StrUtil;
using StructUtil = Intuit.Tax.Engine.Util.StructUtil;


namespace Intuit.Tax.Canada.T12011.Client
{
    public partial class T12011Client : Intuit.Tax.Canada.T1.Client.T1Client, ProFileTL.Client.IGPClient, ProFileTL.Client.IGPClientTaxConstants, ProFileTL.Client.IGPClient4, ProFileTL.Client.IGPClient2, ProFileTL.Client.IClientT1013Batch, ProFileTL.Client.IGPClientTP1XMLBuilder
    {
        /// <summary>
        /// Spreads the cap MaximumCCA across the classes of ChangedCCAClass. Each class that takes
        /// an amount lowers the cap, and the cap is passed by reference, so the caller sees what is
        /// left after this method and both helpers it calls. The result is the sum of the
        /// qualifying field 33 amounts, the return of CalcTP1Business_CalcTP1AutoCCA and the return
        /// of CalcTP1Business_CalcTP1Class13.
        /// </summary>
        public static decimal CalcTP1Business_TP1CCAPart2(T12011Client T1Client, T12011Client T1Spouse, Intuit.Tax.Engine.Group.TSingleGroup ChangedCCASummary, Intuit.Tax.Engine.Group.TExpandingGroup ChangedCCAClass, Intuit.Tax.Engine.Group.TExpandingGroup ChangedCCATable, Intuit.Tax.Engine.Group.TSingleGroup UnChangedCCASummary, Intuit.Tax.Engine.Group.TExpandingGroup UnChangedCCAClass, Intuit.Tax.Engine.Group.TExpandingGroup UnChangedCCATable, decimal StartOfYear, decimal EndOfYear, ref decimal MaximumCCA, double ProRate)
        {
            int iClass;
            Intuit.Tax.Canada.T1.TT1CCACollection OrderedList_CCAClass;
            decimal tTP1Business_TP1CCAPart2_notAssigned;
            decimal tTP1Business_CalcTP1Class8Pre50;
            tTP1Business_TP1CCAPart2_notAssigned = 0m;
            tTP1Business_CalcTP1Class8Pre50 = 0m;
            double ClassProRate;
            Intuit.Tax.Engine.Group.TSingleGroup CurrentClass_CCAClass, C_Class;
            bool ProRateClass;
            OrderedList_CCAClass = new Intuit.Tax.Canada.T1.TT1CCACollection();
            // Allowing duplicates keeps every class in the working list, even one that matches an
            // entry already added.
            OrderedList_CCAClass.DuplicateMode = ProFileTL.Collection.DuplicateMode.Allow;

            try
            {
                // Classes are added from last to first. Both passes below then read them in the
                // order the collection yields, and that order decides which class gets first claim
                // on the cap.
                for (iClass = ChangedCCAClass.GroupCount-1; iClass >= 0; iClass--)
                {
                    OrderedList_CCAClass.Add(ChangedCCAClass[iClass]);
                }

                for (iClass = 0; iClass < OrderedList_CCAClass.Count; iClass++)
                {
                    CurrentClass_CCAClass = OrderedList_CCAClass[iClass];

                    // C_Class is the unchanged class with the same SlipNo, or null when there is
                    // no unchanged group. It is passed to every Spouse2Values call as the second
                    // target.
                    if (UnChangedCCAClass != null)
                    {
                        C_Class = UnChangedCCAClass[CurrentClass_CCAClass.SlipNo];
                    }
                    else
                    {
                        C_Class = null;
                    }

                    // ProRateClass decides later whether a class's field 33 counts toward the
                    // returned total and whether it lowers the cap. It is true when B[6] is 0 or
                    // when field 20 is 10.1 or 90.
                    ProRateClass = CurrentClass_CCAClass.B[6] == 0 || CurrentClass_CCAClass[20] == 10.1m || CurrentClass_CCAClass[20] == 90m;

                    // ClassProRate is field 38 divided by field 39 only for field 20 values 10 and
                    // 10.1 with B[2] equal to 1. For example, 3000 / 12000 gives 0.25. Every other
                    // class uses 1.0.
                    if (CurrentClass_CCAClass[20] == 10 || CurrentClass_CCAClass[20] == 10.1m)
                    {
                        if (CurrentClass_CCAClass.B[2] == 1)
                        {
                            ClassProRate = MathUtil.ESafeDivide(CurrentClass_CCAClass[38], CurrentClass_CCAClass[39]);
                        }
                        else
                        {
                            ClassProRate = 1.0;
                        }
                    }
                    else
                    {
                        ClassProRate = 1.0;
                    }

                    // Field 33 is recomputed only when bit 1 of its flags is clear. A flagged
                    // class keeps its own field 33, which the else branch below adds to the total.
                    if (((int)CurrentClass_CCAClass.RF[33] & 1) == 0)
                    {
                        // Field 20 values 13 and 14 are skipped here. Value 13 is handled
                        // afterwards by CalcTP1Business_CalcTP1Class13 with the cap that remains.
                        if (CurrentClass_CCAClass[20] != 13 && CurrentClass_CCAClass[20] != 14)
                        {
                            // A class gets a computed amount when B[6] is 0 and field 29 is
                            // positive, or always when field 20 is 10.1. Any other class gets 0 in
                            // field 33.
                            if ((CurrentClass_CCAClass.B[6] == 0 && CurrentClass_CCAClass[29] > 0.0m) || CurrentClass_CCAClass[20] == 10.1m)
                            {
                                if (CurrentClass_CCAClass[20] == 10 || CurrentClass_CCAClass[20] == 10.1m)
                                {
                                    decimal LimitedHabitational;
                                    decimal Tent1;
                                    decimal RemainingCCA;
                                    decimal myTP1Business_TP1CCAPart2;

                                    // The field 46 share is either the value already stored in
                                    // field 46 (flag bit 1) or the full amount times (1 -
                                    // ClassProRate). For example, field 31 = 10000, field 32 = 4
                                    // and ProRate 1 give 400. With ClassProRate 0.25 the share is
                                    // 300.
                                    if (((int)CurrentClass_CCAClass.RF[46] & 1) == 1)
                                    {
                                        myTP1Business_TP1CCAPart2 = CurrentClass_CCAClass.PeekR(46);
                                    }
                                    else
                                    {
                                        myTP1Business_TP1CCAPart2 = MathUtil.CDollar(CurrentClass_CCAClass[31] * (CurrentClass_CCAClass[32] / 100.0m) * (decimal)ProRate) * (1.0m - (decimal)ClassProRate);
                                    }

                                    // RemainingCCA is the full amount for the class, field 31 ×
                                    // field 32 / 100 × ProRate put through CDollar, before the
                                    // ClassProRate split.
                                    RemainingCCA = 0.0m;

                                    if (((int)CurrentClass_CCAClass.RF[33] & 1) == 1)
                                    {
                                        myTP1Business_TP1CCAPart2 = CurrentClass_CCAClass.PeekR(33);
                                    }
                                    else
                                    {
                                        RemainingCCA = MathUtil.CDollar(CurrentClass_CCAClass[31] * (CurrentClass_CCAClass[32] / 100.0m) * (decimal)ProRate);
                                    }

                                    // When the full amount exceeds the cap, both parts are cut
                                    // back in the ClassProRate ratio. For example, full 400, cap
                                    // 50 and ClassProRate 0.25 give Tent1 = CFindMin(50, 100) =
                                    // 50. LimitedHabitational is then CFindMin(50 / 0.25, 400) -
                                    // 50 = 150.
                                    if (RemainingCCA > MaximumCCA)
                                    {
                                        Tent1 = MathUtil.CFindMin(MaximumCCA, MathUtil.CDollar(CurrentClass_CCAClass[31] * (CurrentClass_CCAClass[32] / 100.0m) * (decimal)ProRate) * (decimal)ClassProRate);
                                        LimitedHabitational = MathUtil.CFindMin(MathUtil.CSafeDivide(Tent1, (decimal)ClassProRate), RemainingCCA) - Tent1;
                                    }
                                    else
                                    {
                                        // When the cap covers the full amount, the field 46 share
                                        // is taken first and field 33 gets the rest. For example,
                                        // full 400, share 300 and cap 1000 give
                                        // LimitedHabitational 300 and Tent1 100.
                                        LimitedHabitational = MathUtil.CFindMin(myTP1Business_TP1CCAPart2, MaximumCCA);
                                        Tent1 = MathUtil.CFindMin(MathUtil.CFindPos(RemainingCCA - LimitedHabitational), MaximumCCA);
                                    }

                                    // Field 46 is written back only when bit 2 of its flags is
                                    // set. Field 33 always receives Tent1.
                                    if (((int)CurrentClass_CCAClass.RF[46] & 2) == 2)
                                    {
                                        StructUtil.Spouse2Values(CurrentClass_CCAClass, C_Class, 46, LimitedHabitational);
                                    }

                                    StructUtil.Spouse2Values(CurrentClass_CCAClass, C_Class, 33, Tent1);
                                }
                                else
                                {
                                    // Classes with other field 20 values take CFindMin of the full
                                    // amount and the current cap.
                                    StructUtil.Spouse2Values(CurrentClass_CCAClass, C_Class, 33, MathUtil.CFindMin(MathUtil.CDollar(CurrentClass_CCAClass[31] * (CurrentClass_CCAClass[32] / 100.0m) * (decimal)ProRate), MaximumCCA));
                                }
                            }
                            else
                            {
                                StructUtil.Spouse2Values(CurrentClass_CCAClass, C_Class, 33, 0.0m);
                            }

                            // Only classes with a positive field 29 and ProRateClass, or with
                            // field 20 equal to 10.1, add their field 33 to the returned total.
                            // Other classes still reach the cap reduction below.
                            if ((CurrentClass_CCAClass[29] > 0.0m & ProRateClass) || CurrentClass_CCAClass[20] == 10.1m)
                            {
                                tTP1Business_TP1CCAPart2_notAssigned = tTP1Business_TP1CCAPart2_notAssigned + CurrentClass_CCAClass.NCSum(new int[] { 33 });
                            }
                        }
                    }
                    else
                    {
                        // Flagged classes add CFindPos of their stored field 33, and only when
                        // ProRateClass holds.
                        if (ProRateClass)
                        {
                            tTP1Business_TP1CCAPart2_notAssigned = tTP1Business_TP1CCAPart2_notAssigned + MathUtil.CFindPos(CurrentClass_CCAClass[33]);
                        }
                    }

                    // After each class, the cap shrinks by CFindPos of its field 33, so later
                    // classes see less. For example, a cap of 1000 and a first class taking 400
                    // leave 600. Field 20 values 13 and 14 never reduce the cap here.
                    if (CurrentClass_CCAClass[20] != 13 && CurrentClass_CCAClass[20] != 14 && (CurrentClass_CCAClass.B[6] == 0 || ProRateClass))
                    {
                        MaximumCCA = MathUtil.CFindPos(MaximumCCA - MathUtil.CFindPos(CurrentClass_CCAClass[33]));
                    }
                }

                // Both helpers receive the cap left over from the loop and may lower it further.
                // The auto helper's return is kept in its own accumulator, and both are added
                // together at the end.
                tTP1Business_CalcTP1Class8Pre50 = tTP1Business_CalcTP1Class8Pre50 + CalcTP1Business_CalcTP1AutoCCA(ChangedCCAClass, ChangedCCATable, UnChangedCCAClass, UnChangedCCATable, ProRate, ref MaximumCCA);
                tTP1Business_TP1CCAPart2_notAssigned = tTP1Business_TP1CCAPart2_notAssigned + CalcTP1Business_CalcTP1Class13(ChangedCCAClass, UnChangedCCAClass, StartOfYear, EndOfYear, ref MaximumCCA);

                // Debug is set true for the field 37 pass and set false right after it.
                CalcDebug.SetDebug(T1Client, T1Spouse, true);
                for (iClass = 0; iClass < OrderedList_CCAClass.Count; iClass++)
                {
                    CurrentClass_CCAClass = OrderedList_CCAClass[iClass];

                    if (UnChangedCCAClass != null)
                    {
                        C_Class = UnChangedCCAClass[CurrentClass_CCAClass.SlipNo];
                    }
                    else
                    {
                        C_Class = null;
                    }

                    // This second pass fills field 37 from the field 33 values settled above and
                    // by the helpers, so it must run after them. Field 20 equal to 10.1 with a
                    // positive field 28 gets 0. Field 20 equal to 13 also adds field 64 back.
                    if (CurrentClass_CCAClass[20] == 10.1m && CurrentClass_CCAClass[28] > 0.0m)
                    {
                        StructUtil.Spouse2Values(CurrentClass_CCAClass, C_Class, 37, 0.0m);
                    }
                    else if (CurrentClass_CCAClass[20] == 13)
                    {
                        StructUtil.Spouse2Values(CurrentClass_CCAClass, C_Class, 37, MathUtil.CFindPos(CurrentClass_CCAClass[29] - CurrentClass_CCAClass[33] - CurrentClass_CCAClass[36] + CurrentClass_CCAClass[64]));
                    }
                    else
                    {
                        if (CurrentClass_CCAClass[20] == 10 || CurrentClass_CCAClass[20] == 10.1m)
                        {
                            if (CurrentClass_CCAClass.B[2] == 1)
                            {
                                // Field 20 equal to 10 with a positive field 36 gets 0 in field 37
                                // without using the ratio.
                                if (CurrentClass_CCAClass[20] == 10 && CurrentClass_CCAClass[36] > 0.0m)
                                {
                                    StructUtil.Spouse2Values(CurrentClass_CCAClass, C_Class, 37, 0.0m);
                                }
                                else
                                {
                                    // ClassProRate is reused here with the ratio inverted, field
                                    // 39 over field 38. The first pass's value is no longer
                                    // needed.
                                    ClassProRate = MathUtil.ESafeDivide(CurrentClass_CCAClass[39], CurrentClass_CCAClass[38]);
                                    if (ClassProRate == 0.0)
                                    {
                                        StructUtil.Spouse2Values(CurrentClass_CCAClass, C_Class, 37, 0.0m);
                                    }
                                    else
                                    {
                                        // Example: field 29 = 10000, field 33 = 100, field 36 = 0
                                        // and ratio 4 give 9900 - 400 + 100 = 9600.
                                        StructUtil.Spouse2Values(CurrentClass_CCAClass, C_Class, 37, MathUtil.CFindPos(CurrentClass_CCAClass[29] - CurrentClass_CCAClass[33] - CurrentClass_CCAClass[36]) - CurrentClass_CCAClass[33] * (decimal)ClassProRate + CurrentClass_CCAClass[33]);
                                    }
                                }
                            }
                            else
                            {
                                // Without B[2] the result is CFindPos(field 29 - field 33 - field
                                // 36), the same as the general case below.
                                StructUtil.Spouse2Values(CurrentClass_CCAClass, C_Class, 37, MathUtil.CFindPos(CurrentClass_CCAClass[29] - CurrentClass_CCAClass[33] - CurrentClass_CCAClass[36]));
                            }
                        }
                        else
                        {
                            StructUtil.Spouse2Values(CurrentClass_CCAClass, C_Class, 37, MathUtil.CFindPos(CurrentClass_CCAClass[29] - CurrentClass_CCAClass[33] - CurrentClass_CCAClass[36]));
                        }
                    }
                }

                CalcDebug.SetDebug(T1Client, T1Spouse, false);
            }
            finally
            {
                // The working list is emptied even when a calculation throws. In that case the
                // exception propagates and the sharing below never runs.
                OrderedList_CCAClass.Clear();
                OrderedList_CCAClass = null;
            }
            // Sharing to the unchanged classes runs with debug off and happens only after field 33
            // and field 37 are final. Debug is left on when the method returns.
            CalcDebug.SetDebug(T1Client, T1Spouse, false);
            StructUtil.Share2ExpandingGroupsAndFlags(ChangedCCAClass, UnChangedCCAClass);
            CalcDebug.SetDebug(T1Client, T1Spouse, true);
            return tTP1Business_TP1CCAPart2_notAssigned + tTP1Business_CalcTP1Class8Pre50;
        }

        /// <summary>
        /// Builds the starting cap for CalcTP1Business_TP1CCAPart2. Summary field 9 is used when
        /// its flag has bit 1 or bit 8192 set. Otherwise the fixed value 9999999999999.00 is used.
        /// Note that Part2 takes the summary before the class and table groups, and the call below
        /// maps the arguments in that order.
        /// </summary>
        public static decimal CalcTP1Business_TP1CalcCCA(T12011Client T1Client, T12011Client T1Spouse, Intuit.Tax.Engine.Group.TExpandingGroup ChangedCCAClass, Intuit.Tax.Engine.Group.TExpandingGroup ChangedCCATable, Intuit.Tax.Engine.Group.TSingleGroup ChangedCCASummary, Intuit.Tax.Engine.Group.TExpandingGroup UnChangedCCAClass, Intuit.Tax.Engine.Group.TExpandingGroup UnChangedCCATable, Intuit.Tax.Engine.Group.TSingleGroup UnChangedCCASummary, decimal StartOfYear, decimal EndOfYear, double ProRate)
        {
            decimal tTP1Business_TP1CalcCCA;
            if (((int)ChangedCCASummary.RF[9] & 1) == 1 || ((int)ChangedCCASummary.RF[9] & 8192) == 8192)
            {
                tTP1Business_TP1CalcCCA = ChangedCCASummary.PeekR(9);
            }
            else
            {
                tTP1Business_TP1CalcCCA = 9999999999999.00m;
            }

            // A class flagged on field 33 (bit 1 or 8192) takes its own field 33 out of the cap.
            // An unflagged class with a negative field 29 raises the cap by that amount. For
            // example, 5000 less a flagged 1200 gives 3800, and a field 29 of -300 then gives
            // 4100.
            for (int ichange_CCAClass = 0; ichange_CCAClass < ChangedCCAClass.GroupCount; ichange_CCAClass++)
            {
                if (((int)ChangedCCAClass[ichange_CCAClass].RF[33] & 1) == 1 || ((int)ChangedCCAClass[ichange_CCAClass].RF[33] & 8192) == 8192)
                {
                    tTP1Business_TP1CalcCCA = tTP1Business_TP1CalcCCA - ChangedCCAClass[ichange_CCAClass].R[33];
                }
                else
                {
                    if (ChangedCCAClass[ichange_CCAClass].R[29] < 0.0m)
                    {
                        tTP1Business_TP1CalcCCA = tTP1Business_TP1CalcCCA - ChangedCCAClass[ichange_CCAClass].R[29];
                    }
                }
            }

            // CFindPos is applied to the cap before it is passed on, so Part2 starts from that
            // result.
            tTP1Business_TP1CalcCCA = MathUtil.CFindPos(tTP1Business_TP1CalcCCA);
            return CalcTP1Business_TP1CCAPart2(T1Client, T1Spouse, ChangedCCASummary, ChangedCCAClass, ChangedCCATable, UnChangedCCASummary, UnChangedCCAClass, UnChangedCCATable, StartOfYear, EndOfYear, ref tTP1Business_TP1CalcCCA, ProRate);
        }

        /// <summary>
        /// Computes lease and franchise amounts in two independent blocks. Each block builds
        /// per-row bases, takes fixed or negative rows off a cap first, and then lets the remaining
        /// rows draw on the cap in order. Each block writes summary totals and shares them to the
        /// unchanged groups. The result is lease summary field 11 plus franchise summary field 8.
        /// </summary>
        public static decimal CalcTP1Business_CalcCCS(Intuit.Tax.Engine.Group.TExpandingGroup ChangedCCALease, Intuit.Tax.Engine.Group.TExpandingGroup ChangedCCAFranchise, Intuit.Tax.Engine.Group.TSingleGroup ChangedCCALeaseSummary, Intuit.Tax.Engine.Group.TSingleGroup ChangedCCAFranchiseSummary, Intuit.Tax.Engine.Group.TExpandingGroup UnChangedCCALease, Intuit.Tax.Engine.Group.TExpandingGroup UnChangedCCAFranchise, Intuit.Tax.Engine.Group.TSingleGroup UnChangedCCALeaseSummary, Intuit.Tax.Engine.Group.TSingleGroup UnChangedCCAFranchiseSummary, Intuit.Tax.Engine.Group.TExpandingGroup CCSLink, decimal StartOfYear, decimal EndOfYear)
        {
            int ichange_CCALease;

            for (ichange_CCALease = ChangedCCALease.GroupCount-1; ichange_CCALease >= 0; ichange_CCALease--)
            {
                // Field 4 is fields 2 minus 1, plus 1.74, divided by 365.25, rounded by
                // Convert.ToInt64 (to nearest, ties to even) and passed through CFindPos. For
                // example, a difference of 1824 gives 1825.74 / 365.25 ≈ 4.9986, which rounds to
                // 5.
                ChangedCCALease[ichange_CCALease].R[4] = MathUtil.CFindPos(Convert.ToInt64((ChangedCCALease[ichange_CCALease].R[2] - ChangedCCALease[ichange_CCALease].R[1] + 1.74m) / 365.25m));
                // Only a row whose field 1 falls within StartOfYear..EndOfYear, ends included,
                // carries field 3 into field 7 and half of it into field 9.
                if (ChangedCCALease[ichange_CCALease].R[1] >= StartOfYear && ChangedCCALease[ichange_CCALease].R[1] <= EndOfYear)
                {
                    ChangedCCALease[ichange_CCALease].R[7] = ChangedCCALease[ichange_CCALease].R[3];
                    ChangedCCALease[ichange_CCALease].R[9] = MathUtil.CDollar(ChangedCCALease[ichange_CCALease].R[3] / 2.0m);
                }
                else
                {
                    ChangedCCALease[ichange_CCALease].R[7] = 0.0m;
                    ChangedCCALease[ichange_CCALease].R[9] = 0.0m;
                }
                // Field 10 is the base for the allocation below and also decides, through its
                // sign, whether a row is handled as pre-set.
                ChangedCCALease[ichange_CCALease].R[10] = ChangedCCALease[ichange_CCALease].NCSum(new int[] { 6, 7 }) - ChangedCCALease[ichange_CCALease].NCSum(new int[] { 8, 9 });
            }

            // The lease cap comes from summary field 11 when bit 1 of its flag is set, otherwise
            // from the fixed value 9999999999999.0.
            decimal tTP1Business_CalcCCS_MaximumCCS;
            if (((int)ChangedCCALeaseSummary.RF[11] & 1) != 0)
            {
                tTP1Business_CalcCCS_MaximumCCS = ChangedCCALeaseSummary[11];
            }
            else
            {
                tTP1Business_CalcCCS_MaximumCCS = 9999999999999.0m;
            }

            decimal tTP1Business_T1084_2;
            decimal tTP1Business_CalcCCS_TotalCCA;
            // YearFactor is the period's day count over 365, limited to 1. For example, a 183-day
            // period gives about 0.501, and a full period gives 1.
            decimal tTP1Business_CalcCCS_YearFactor = MathUtil.CFindMin((EndOfYear - StartOfYear + 1.0m) / 365.0m, 1.0m);
            // Per-key totals of NCSum over fields 6 and 9, with the key being field 0 cast to int.
            // It is used to zero rows whose key total is not positive.
            Intuit.Tax.Engine.Collections.TSparseCurrency tTP1Business_CCS_LCountOfPartialYear = new Intuit.Tax.Engine.Collections.TSparseCurrency();
            tTP1Business_T1084_2 = 0.0m;
            try
            {
                for (ichange_CCALease = 0; ichange_CCALease < ChangedCCALease.GroupCount; ichange_CCALease++)
                {
                    // A row with a negative field 10 or a positive B[0] takes field 10 directly as
                    // field 11 and skips the pool. Other rows add field 10 to the pool
                    // tTP1Business_T1084_2, which caps the second pass.
                    bool ProRateClass = ChangedCCALease[ichange_CCALease].R[10] < 0.0m || ChangedCCALease[ichange_CCALease].B[0] > 0;
                    if (ProRateClass)
                    {
                        ChangedCCALease[ichange_CCALease].R[11] = ChangedCCALease[ichange_CCALease].R[10];
                    }
                    else
                    {
                        tTP1Business_T1084_2 = tTP1Business_T1084_2 + ChangedCCALease[ichange_CCALease].R[10];
                    }

                    // Pre-set rows and rows whose field 11 flag has bit 1 are subtracted from the
                    // cap first. A negative field 11 therefore raises the cap.
                    if (ProRateClass || ((int)ChangedCCALease[ichange_CCALease].RF[11] & 1) != 0)
                        tTP1Business_CalcCCS_MaximumCCS = tTP1Business_CalcCCS_MaximumCCS - ChangedCCALease[ichange_CCALease].R[11];

                    // Only rows with a positive field 0 are counted. The (int) cast drops any
                    // fraction, so 3.7 and 3 share key 3.
                    if (ChangedCCALease[ichange_CCALease].R[0] > 0.0m)
                    {
                        tTP1Business_CCS_LCountOfPartialYear[(int)ChangedCCALease[ichange_CCALease].R[0]] = tTP1Business_CCS_LCountOfPartialYear[(int)ChangedCCALease[ichange_CCALease].R[0]] + ChangedCCALease[ichange_CCALease].NCSum(new int[] { 6, 9 });
                    }
                }

                for (ichange_CCALease = 0; ichange_CCALease < ChangedCCALease.GroupCount; ichange_CCALease++)
                {
                    // The second pass handles only rows not taken in the first pass. A flagged row
                    // keeps its field 11 but still reduces the cap and the pool.
                    if (ChangedCCALease[ichange_CCALease].R[10] >= 0.0m && ChangedCCALease[ichange_CCALease].B[0] == 0)
                    {
                        if (((int)ChangedCCALease[ichange_CCALease].RF[11] & 1) == 0)
                        {
                            // The divisor is field 4 put through CFindMinMax with bounds 5 and 40.
                            tTP1Business_CalcCCS_TotalCCA = MathUtil.CFindMinMax(ChangedCCALease[ichange_CCALease].R[4], 5, 40);
                            // A row whose key total from the first pass is zero or negative gets
                            // 0.
                            if (ChangedCCALease[ichange_CCALease].R[0] > 0.0m && tTP1Business_CCS_LCountOfPartialYear[(int)ChangedCCALease[ichange_CCALease].R[0]] <= 0.0m)
                            {
                                ChangedCCALease[ichange_CCALease].R[11] = 0.0m;
                            }
                            else
                            {
                                // Field 11 is the CFindMinList of five amounts. These are
                                // CDollar(CFindPos(field 3 - field 9) × YearFactor / divisor),
                                // Sum(6, 7), CFindPos(field 10), and the positive remaining pool
                                // and cap. For example, field 3 = 10000, field 9 = 5000, factor 1
                                // and divisor 5 give 1000 when the others are larger.
                                ChangedCCALease[ichange_CCALease].R[11] = MathUtil.CFindMinList(new decimal[] { MathUtil.CDollar(MathUtil.CFindPos(ChangedCCALease[ichange_CCALease].R[3] - ChangedCCALease[ichange_CCALease].R[9]) * tTP1Business_CalcCCS_YearFactor / tTP1Business_CalcCCS_TotalCCA), ChangedCCALease[ichange_CCALease].Sum(6, 7), MathUtil.CFindPos(ChangedCCALease[ichange_CCALease].R[10]), MathUtil.CFindPos(tTP1Business_T1084_2), MathUtil.CFindPos(tTP1Business_CalcCCS_MaximumCCS) });
                            }
                        }

                        // Each row's amount lowers the cap (floored by CFindPos) and the pool, so
                        // rows later in the group get less.
                        tTP1Business_CalcCCS_MaximumCCS = MathUtil.CFindPos(tTP1Business_CalcCCS_MaximumCCS - ChangedCCALease[ichange_CCALease].R[11]);
                        tTP1Business_T1084_2 = tTP1Business_T1084_2 - ChangedCCALease[ichange_CCALease].R[11];
                    }
                }
            }
            finally
            {
                tTP1Business_CCS_LCountOfPartialYear = null;
            }

            // Field 12 uses the final field 11, so it must come after both passes.
            for (ichange_CCALease = 0; ichange_CCALease < ChangedCCALease.GroupCount; ichange_CCALease++)
            {
                ChangedCCALease[ichange_CCALease].R[12] = ChangedCCALease[ichange_CCALease].Sum(6, 7) - ChangedCCALease[ichange_CCALease].NCSum(new int[] { 8, 11 });
            }

            // Summary field 3 and fields 5 through 12 are totals over all rows. Field 4 is not
            // summed.
            ChangedCCALeaseSummary[3] = ChangedCCALease.SumSlips(3);
            for (ichange_CCALease = 5; ichange_CCALease <= 12; ichange_CCALease++)
            {
                ChangedCCALeaseSummary[ichange_CCALease] = ChangedCCALease.SumSlips(ichange_CCALease);
            }

            //Assign spouse changes from left to right to maintain duplicate checks on right class input.
            StructUtil.Share2ExpandingGroupsAndFlags(ChangedCCALease, UnChangedCCALease);
            StructUtil.CopySingleGroupAndFlags(ChangedCCALeaseSummary, UnChangedCCALeaseSummary);

            // The audits use the same index in UnChangedCCALease as in the changed group, so both
            // groups must line up row for row once the sharing above has run. Only rows with a
            // positive field 6 are checked.
            for (ichange_CCALease = ChangedCCALease.GroupCount-1; ichange_CCALease >= 0; ichange_CCALease--)
            {
                if (ChangedCCALease[ichange_CCALease].R[6] > 0.0m)
                {
                    if (ChangedCCALease[ichange_CCALease].R[1] == 0.0m)
                    {
                        ChangedCCALease.Client.AddAudit2(T12011Main.adMissingLeaseDate, ChangedCCALease[ichange_CCALease], OFDType.otParam, 1);
                        if (UnChangedCCALease != null)
                        {
                            UnChangedCCALease.Client.AddAudit2(T12011Main.adMissingLeaseDate, UnChangedCCALease[ichange_CCALease], OFDType.otParam, 1);
                        }
                    }

                    if (ChangedCCALease[ichange_CCALease].R[3] == 0.0m)
                    {
                        ChangedCCALease.Client.AddAudit2(T12011Main.adMissingLeaseCost, ChangedCCALease[ichange_CCALease], OFDType.otParam, 3);
                        if (UnChangedCCALease != null)
                        {
                            UnChangedCCALease.Client.AddAudit2(T12011Main.adMissingLeaseCost, UnChangedCCALease[ichange_CCALease], OFDType.otParam, 3);
                        }
                    }
                }
            }

            //*** CCS Franchises Lease

            if (((int)ChangedCCAFranchiseSummary.RF[8] & 1) != 0)
            {
                // The franchise block restarts the cap from franchise summary field 8 (flag bit 1)
                // or the fixed value, independent of whatever the lease block left.
                tTP1Business_CalcCCS_MaximumCCS = ChangedCCAFranchiseSummary[8];
            }
            else
            {
                tTP1Business_CalcCCS_MaximumCCS = 9999999999999.0m;
            }

            for (ichange_CCALease = 0; ichange_CCALease < ChangedCCAFranchise.GroupCount; ichange_CCALease++)
            {
                // Field 2 is carried into field 4 only when the date in field 0 lies within the
                // period, ends included.
                if (StartOfYear <= ChangedCCAFranchise[ichange_CCALease].R[0] && ChangedCCAFranchise[ichange_CCALease].R[0] <= EndOfYear)
                {
                    ChangedCCAFranchise[ichange_CCALease].R[4] = ChangedCCAFranchise[ichange_CCALease].R[2];
                }
                else
                {
                    ChangedCCAFranchise[ichange_CCALease].R[4] = 0.0m;
                }

                ChangedCCAFranchise[ichange_CCALease].R[7] = ChangedCCAFranchise[ichange_CCALease].NCSum(new int[] { 3, 4 }) - ChangedCCAFranchise[ichange_CCALease].NCSum(new int[] { 5, 6 });

                // As with leases, a negative field 7 or a positive B[0] makes field 8 equal to
                // field 7. Such rows, and flagged rows, come off the cap before any computed row
                // draws on it.
                bool ProRateClass = ChangedCCAFranchise[ichange_CCALease].R[7] < 0.0m || ChangedCCAFranchise[ichange_CCALease].B[0] > 0;

                if (ProRateClass)
                    ChangedCCAFranchise[ichange_CCALease].R[8] = ChangedCCAFranchise[ichange_CCALease].R[7];

                if (ProRateClass || ((int)ChangedCCAFranchise[ichange_CCALease].RF[8] & 1) != 0)
                    tTP1Business_CalcCCS_MaximumCCS = tTP1Business_CalcCCS_MaximumCCS - ChangedCCAFranchise[ichange_CCALease].R[8];
            }

            for (ichange_CCALease = 0; ichange_CCALease < ChangedCCAFranchise.GroupCount; ichange_CCALease++)
            {
                decimal tDaysInPeriod;
                decimal tDaysRemainderInPeriod;
                // The remainder day count is field 1 - field 0 + 1, passed through CFindPos, when
                // both are positive, otherwise 0. For example, a difference of 364 gives 365.
                tDaysInPeriod = StrUtil.DaysInPeriod(StartOfYear, EndOfYear, ChangedCCAFranchise[ichange_CCALease].R[0], ChangedCCAFranchise[ichange_CCALease].R[1]);
                if (ChangedCCAFranchise[ichange_CCALease].R[0] > 0.0m && ChangedCCAFranchise[ichange_CCALease].R[1] > 0.0m)
                {
                    tDaysRemainderInPeriod = MathUtil.CFindPos(ChangedCCAFranchise[ichange_CCALease].R[1] - ChangedCCAFranchise[ichange_CCALease].R[0] + 1);
                }
                else
                {
                    tDaysRemainderInPeriod = 0.0m;
                }

                // Only unflagged rows with a non-negative field 7 and B[0] equal to 0 are
                // computed. The amount is CFindMinList of CSDDollar(NCSum over 2 and 6 ×
                // tDaysInPeriod, remainder days), the cap and field 7. The cap then drops by that
                // amount.
                if (ChangedCCAFranchise[ichange_CCALease].R[7] >= 0.0m && ChangedCCAFranchise[ichange_CCALease].B[0] == 0 && ((int)ChangedCCAFranchise[ichange_CCALease].RF[8] & 1) == 0)
                {
                    ChangedCCAFranchise[ichange_CCALease].R[8] = MathUtil.CFindMinList(new decimal[] { MathUtil.CSDDollar(ChangedCCAFranchise[ichange_CCALease].NCSum(new int[] { 2, 6 }) * tDaysInPeriod, tDaysRemainderInPeriod), tTP1Business_CalcCCS_MaximumCCS, ChangedCCAFranchise[ichange_CCALease].R[7] });
                    tTP1Business_CalcCCS_MaximumCCS = MathUtil.CFindPos(tTP1Business_CalcCCS_MaximumCCS - ChangedCCAFranchise[ichange_CCALease].R[8]);
                }

                // Field 9 is set for every row, including pre-set and flagged ones.
                ChangedCCAFranchise[ichange_CCALease].R[9] = ChangedCCAFranchise[ichange_CCALease].R[7] - ChangedCCAFranchise[ichange_CCALease].R[8];
            }

            // Summary fields 2 through 9 are totals over all rows. After sharing, the method
            // returns lease summary field 11 plus franchise summary field 8.
            for (ichange_CCALease = 2; ichange_CCALease <= 9; ichange_CCALease++)
            {
                ChangedCCAFranchiseSummary[ichange_CCALease] = ChangedCCAFranchise.SumSlips(ichange_CCALease);
            }

            //Assign spouse changes from left to right to maintain duplicate checks on right class input.
            StructUtil.Share2ExpandingGroupsAndFlags(ChangedCCAFranchise, UnChangedCCAFranchise);
            StructUtil.CopySingleGroupAndFlags(ChangedCCAFranchiseSummary, UnChangedCCAFranchiseSummary);

            //*** Business Lease Totals
            return ChangedCCALeaseSummary[11] + ChangedCCAFranchiseSummary[8];
        }

        /// <summary>
        /// Creates a link for Assetitem in SourceTable and copies S[0] and fields 25, 26, 27 and 28
        /// into link fields 0, 2, 3 and 4. Any link the item has in WrongTable then has all its
        /// links removed, so the item does not stay listed under the other table.
        /// </summary>
        public static void CalcTP1Business_DoAdditionsAndDispositions_BuildAdditionsAndDispositions_AddAddition(Intuit.Tax.Engine.Group.TSingleGroup Assetitem, Intuit.Tax.Engine.Group.TExpandingGroup SourceTable, Intuit.Tax.Engine.Group.TExpandingGroup WrongTable)
        {
            var tTP1Business_DoAdditionsAndDispositions_BuildAdditionsAndDispositions_AddAddition = Intuit.Tax.Canada.T1.Util.T1TaxUtil.CreateLink(Assetitem, SourceTable);
            tTP1Business_DoAdditionsAndDispositions_BuildAdditionsAndDispositions_AddAddition.S[0] = ((Intuit.Tax.Engine.Group.TSingleGroup)Assetitem).S[0];
            ((Intuit.Tax.Engine.Group.TSingleGroup)tTP1Business_DoAdditionsAndDispositions_BuildAdditionsAndDispositions_AddAddition)[0] = ((Intuit.Tax.Engine.Group.TSingleGroup)Assetitem)[25];
            ((Intuit.Tax.Engine.Group.TSingleGroup)tTP1Business_DoAdditionsAndDispositions_BuildAdditionsAndDispositions_AddAddition)[2] = ((Intuit.Tax.Engine.Group.TSingleGroup)Assetitem)[26];
            ((Intuit.Tax.Engine.Group.TSingleGroup)tTP1Business_DoAdditionsAndDispositions_BuildAdditionsAndDispositions_AddAddition)[3] = ((Intuit.Tax.Engine.Group.TSingleGroup)Assetitem)[27];
            ((Intuit.Tax.Engine.Group.TSingleGroup)tTP1Business_DoAdditionsAndDispositions_BuildAdditionsAndDispositions_AddAddition)[4] = ((Intuit.Tax.Engine.Group.TSingleGroup)Assetitem)[28];

            var tWrongTable = ((Intuit.Tax.Engine.Group.TPrimativeGroup)Assetitem).FindLinkSingle((ProFileTL.Group.IPrimativeGroup)WrongTable);

            if (tWrongTable != null)
            {
                ((Intuit.Tax.Engine.Group.TPrimativeGroup)tWrongTable).RemoveAllLinks();
            }
        }

        /// <summary>
        /// Same as AddAddition, but for disposals. When field 34 is positive and below field 31,
        /// fields 32 and 33 fill link fields 2 and 3. Otherwise fields 29 and 30 fill them. For
        /// example, field 34 = 500 and field 31 = 2000 use fields 32 and 33. Field 4 always comes
        /// from field 36.
        /// </summary>
        public static void CalcTP1Business_DoAdditionsAndDispositions_BuildAdditionsAndDispositions_AddDisposition(Intuit.Tax.Engine.Group.TSingleGroup Assetitem, Intuit.Tax.Engine.Group.TExpandingGroup SourceTable, Intuit.Tax.Engine.Group.TExpandingGroup WrongTable)
        {
            var tTP1Business_DoAdditionsAndDispositions_BuildAdditionsAndDispositions_AddDisposition = Intuit.Tax.Canada.T1.Util.T1TaxUtil.CreateLink(Assetitem, SourceTable);
            tTP1Business_DoAdditionsAndDispositions_BuildAdditionsAndDispositions_AddDisposition.S[0] = ((Intuit.Tax.Engine.Group.TSingleGroup)Assetitem).S[0];
            ((Intuit.Tax.Engine.Group.TSingleGroup)tTP1Business_DoAdditionsAndDispositions_BuildAdditionsAndDispositions_AddDisposition)[0] = ((Intuit.Tax.Engine.Group.TSingleGroup)Assetitem)[25];
            if (((Intuit.Tax.Engine.Group.TSingleGroup)Assetitem)[34] > 0.0m && ((Intuit.Tax.Engine.Group.TSingleGroup)Assetitem)[34] < ((Intuit.Tax.Engine.Group.TSingleGroup)Assetitem)[31])
            {
                //Portion of Proceeds
                ((Intuit.Tax.Engine.Group.TSingleGroup)tTP1Business_DoAdditionsAndDispositions_BuildAdditionsAndDispositions_AddDisposition)[2] = ((Intuit.Tax.Engine.Group.TSingleGroup)Assetitem)[32];
                ((Intuit.Tax.Engine.Group.TSingleGroup)tTP1Business_DoAdditionsAndDispositions_BuildAdditionsAndDispositions_AddDisposition)[3] = ((Intuit.Tax.Engine.Group.TSingleGroup)Assetitem)[33];
            }
            else
            {
                ((Intuit.Tax.Engine.Group.TSingleGroup)tTP1Business_DoAdditionsAndDispositions_BuildAdditionsAndDispositions_AddDisposition)[2] = ((Intuit.Tax.Engine.Group.TSingleGroup)Assetitem)[29];
                ((Intuit.Tax.Engine.Group.TSingleGroup)tTP1Business_DoAdditionsAndDispositions_BuildAdditionsAndDispositions_AddDisposition)[3] = ((Intuit.Tax.Engine.Group.TSingleGroup)Assetitem)[30];
            }
            ((Intuit.Tax.Engine.Group.TSingleGroup)tTP1Business_DoAdditionsAndDispositions_BuildAdditionsAndDispositions_AddDisposition)[4] = ((Intuit.Tax.Engine.Group.TSingleGroup)Assetitem)[36];

            // An empty result from FindLinkSingle leaves WrongTable untouched.
            var tWrongTable = ((Intuit.Tax.Engine.Group.TPrimativeGroup)Assetitem).FindLinkSingle((ProFileTL.Group.IPrimativeGroup)WrongTable);

            if (tWrongTable != null)
            {
                ((Intuit.Tax.Engine.Group.TPrimativeGroup)tWrongTable).RemoveAllLinks();
            }
        }
    }
}
