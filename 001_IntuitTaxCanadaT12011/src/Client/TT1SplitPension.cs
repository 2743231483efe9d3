/*
 * Searches for the pension transfer amount that gives the lowest combined T1 field 314 total for
 * the client and, when present, the spouse. It does this by writing trial amounts into both
 * returns and recalculating the whole file for each one. Verb 0 of Execute first runs a coarse
 * 21-row grid over the transferable amount, then an 11-row grid around the best row, then seven
 * NextOne passes that each narrow the window around a running best passed by reference. A second
 * search may run around another local minimum of the coarse grid when its total comes close to the
 * best. Results land in SplitPensionLowestPayable and SplitPensionLowestPayable2, and the transfer
 * that was in place beforehand is written back and recalculated. Verb 1 applies the stored best
 * transfer, and GetVerbCount offers it only once a nonzero best transfer exists.
 */
namespace Intuit.Tax.Canada.T12011.Client {
    using System;
    using System.Xml.Xsl;
    using System.Xml.XPath;
    using Intuit.Tax.Engine.Group;
    using Intuit.Tax.Engine.Field;
    using Intuit.Tax.Engine.Client;
    using Intuit.Tax.Engine.Util;
    using ProFileTL.Collection;
    using Intuit.Tax.ProfileSupport.Util;
    using ProFileTL.Client;
    using ProFileTL.Field;

    /// <summary>
    /// Pairs a combined payable total with the transfer that produced it. Execute uses
    /// SplitPensionInfo1 to remember a second local minimum from the coarse grid, and both fields
    /// stay 0 when none is found.
    /// </summary>
    public struct TSplitInfo
    {
        public decimal LowestTotalPayable;
        public decimal Transfer;
    }

    /// <summary>
    /// Field plug-in with two verbs: 0 searches for the best transfer and 1 applies it. The class
    /// holds no state of its own; every table and result lives in groups on the T12011Client, so
    /// results persist between verb calls.
    /// </summary>
    public class TT1SplitPension : Intuit.Tax.Engine.Field.FieldPlugIn {

        /// <summary>
        /// Builds one refinement table of LoopCnt + 1 rows centred on OptimalTransfer, recalculates
        /// the return for every row, and folds any better row into the by-ref running best. The
        /// half-width of the new window is LastSplitTable's row spacing (row 1 minus row 0), so
        /// with LoopCnt 10 an unclipped window has one fifth of the old spacing: a spacing of 200
        /// gives OptimalTransfer ± 200 in steps of 40. Because the by-ref values carry the best
        /// from call to call, the calls must run in table order.
        /// </summary>
        private void NextOne(IGPClient AGPClient, TExpandingGroup SplitTable, TExpandingGroup LastSplitTable, TSingleGroup clientT1, TSingleGroup spouseT1, int LoopCnt, decimal ControlCombinedTotalPayable, ref decimal OptimalTransfer, ref decimal LowestTotalPayable, ref decimal TPPayable, ref decimal SPPayable, ref decimal TPRefund, ref decimal SPRefund)
        {
            // Sizing comes first so that rows 0 to LoopCnt exist before the bounds below are
            // written into them.
            SplitTable.GroupCount = LoopCnt + 1;
            // The lower bound is clamped at 0, so a best transfer near the bottom never yields a
            // negative trial amount.
            SplitTable[0].R[1] = MathUtil.CFindMax(0, OptimalTransfer - (LastSplitTable[1].R[1] - LastSplitTable[0].R[1]));
            // The upper bound never passes the previous table's top row, so each window stays
            // inside the one before it and, through Calc2, inside the full transferable amount.
            SplitTable[LoopCnt].R[1] = MathUtil.CFindMin(LastSplitTable[LoopCnt].R[1], OptimalTransfer + (LastSplitTable[1].R[1] - LastSplitTable[0].R[1]));
            for (int li = 1; li <= LoopCnt - 1; li++) {
                // Interior rows are spaced in decimal arithmetic with no truncation, unlike the
                // Calc2 grid, so later passes reach fractions of a dollar; bounds 7960 and 8040
                // give 7968, 7976, ..., 8032. The divisor is the literal 10, so the rows spread
                // evenly across the window only while LoopCnt is 10.
                SplitTable[li].R[1] = SplitTable[0].R[1] + (SplitTable[LoopCnt].R[1] - SplitTable[0].R[1]) * li / 10;
            }
            for (int i = 0; i <= LoopCnt; i++) {
                // R[0] holds the row index and R[1] the trial transfer.
                SplitTable[i].R[0] = i;

                // The write branches on the client's own Spouse while the reads below branch on
                // spouseT1, so callers must pass a spouse T1 exactly when the client has a spouse,
                // as Execute does.
                if ((object)(((TGPClient)AGPClient.ObjectPointer).Spouse) != null) {
                    // The same trial amount goes into SplitPensionIncome slot 2 and T1032 slot 7
                    // of both client and spouse, so both returns see one transfer during the
                    // recalculation.
                    StructUtil.AssignValues(new StructUtil.TValueRef[] { StructUtil.ValueRef(((T12011Client)AGPClient.ObjectPointer).SplitPensionIncome, 2),
                                           StructUtil.ValueRef(((T12011Client)AGPClient.ObjectPointer).T1032, 7),
                                           StructUtil.ValueRef(((T12011Client)((T12011Client)AGPClient.ObjectPointer).Spouse).SplitPensionIncome, 2),
                                           StructUtil.ValueRef(((T12011Client)((T12011Client)AGPClient.ObjectPointer).Spouse).T1032, 7) }, SplitTable[i].R[1]);
                } else {
                    // Without a spouse, only the client's two slots take the trial amount.
                    StructUtil.AssignValues(new StructUtil.TValueRef[] { StructUtil.ValueRef(((T12011Client)AGPClient.ObjectPointer).SplitPensionIncome, 2),
                                           StructUtil.ValueRef(((T12011Client)AGPClient.ObjectPointer).T1032, 7) }, SplitTable[i].R[1]);

                }

                // A full recalculation per row is what makes T1 fields 314 and 328 reflect this
                // trial; reading them before it would record the previous row's figures.
                AGPClient.Owner.Calculate();

                // Row layout shared by every table: R[3] and R[4] hold field 314 (kept as payable)
                // for client and spouse, R[5] and R[6] hold field 328 (kept as refund), and R[2]
                // holds the combined payable that is minimized.
                SplitTable[i].R[3] = clientT1[314];
                SplitTable[i].R[5] = clientT1[328];
                if (spouseT1 != null) {
                    SplitTable[i].R[4] = spouseT1[314];
                    SplitTable[i].R[6] = spouseT1[328];
                } else {
                    // With no spouse the spouse columns are 0, so R[2] is the client's payable
                    // alone.
                    SplitTable[i].R[4] = 0;
                    SplitTable[i].R[6] = 0;
                }
                SplitTable[i].R[2] = SplitTable[i].Sum(3, 4);
            }

            for (int i = 0; i < SplitTable.GroupCount; i++) {
                // A row replaces the running best only when it is strictly lower than that best
                // and more than 0.05 below ControlCombinedTotalPayable, the zero-transfer total.
                // The strict comparison keeps the earliest row among equal totals. With a
                // zero-transfer total of 5000.00, a row at 4999.96 is skipped even if it is below
                // the running best, while 4999.90 is taken.
                if (SplitTable[i].R[2] < LowestTotalPayable && ControlCombinedTotalPayable - SplitTable[i].R[2] > .05m) {
                    LowestTotalPayable = SplitTable[i].R[2];
                    // All six outputs change together, so the payables and refunds always belong
                    // to OptimalTransfer.
                    OptimalTransfer = SplitTable[i].R[1];
                    TPPayable = SplitTable[i].R[3];
                    SPPayable = SplitTable[i].R[4];
                    TPRefund = SplitTable[i].R[5];
                    SPRefund = SplitTable[i].R[6];
                }
            }
        }

		//Pension Income Splitting
        public override void Execute(IGPClient AGPClient, int AVerbID, IFieldCode AFieldCode) {
            // AVerbID 0 runs the search and 1 applies its result; any other id does nothing.
            switch(AVerbID) {
                case 0:
                {
                    T12011Client T12011Client = (T12011Client)AGPClient.ObjectPointer;
                    // Starts at 0 and is set to the zero-transfer combined payable at the Temp ==
                    // 0 row; from then on it holds the running lowest total across every step.
                    decimal ZeroTransferCombinedTotalPayable = 0m;

                    // The search runs only when T1032 byte flag 0 is 1, the same test GetVerb and
                    // GetVerbCount use; otherwise only the usage notification below runs.
                    if (T12011Client.T1032.B[0] == 1) {
                        T12011Client.SplitPensionIncome.B[1] = 1; //make sure everyone knows that we got here
                        decimal IdealTransfer = 0;
                        TSplitInfo TempInfo, SplitPensionInfo1;
                        decimal TPPayable = 0, SPPayable = 0, TPRefund = 0, SPRefund = 0;

                        // The three result groups are cleared, so a run that finds nothing leaves
                        // no figures from an earlier run.
                        T12011Client.SplitPensionZeroTransfer.Clear();
                        T12011Client.SplitPensionLowestPayable.Clear();
                        T12011Client.SplitPensionLowestPayable2.Clear();
                        // This is the transfer in place before the search. It is written back
                        // after each search, so trial amounts never stay in the return.
                        decimal OriginalTransfer = T12011Client.T1032.PeekR(7);

                        // SplitPensionIncome[1] holds the full amount available for splitting,
                        // T1032[6], and S[0] holds its currency text.
                        T12011Client.SplitPensionIncome[1] = T12011Client.T1032[6];
                        T12011Client.SplitPensionIncome.S[0] = String.Format("{0:C}", T12011Client.SplitPensionIncome[1]);

                        // Step 1 tries 21 transfers from 0% to 100% of T1032[6] in 5% steps. With
                        // 20000 available the rows hold 0, 1000, ..., 20000; with 22222, row 1
                        // holds Math.Truncate(1111.1) = 1111.
                        int Loop = 20;
                        T12011Client.SplitPensionCalc.GroupCount = Loop + 1;
                        int Temp;
                        for (Temp = 0; Temp <= Loop; Temp++) {
                            T12011Client.SplitPensionCalc[Temp].R[0] = Temp;
                            T12011Client.SplitPensionCalc[Temp].R[1] = Math.Truncate(T12011Client.T1032[6] * Temp / Loop); //100% of pension block

                            // This is the same four-slot write that NextOne uses.
                            if (((TGPClient)T12011Client).Spouse != null) {
                                StructUtil.AssignValues(new StructUtil.TValueRef[] { StructUtil.ValueRef(T12011Client.SplitPensionIncome, 2),
                                    StructUtil.ValueRef(T12011Client.T1032, 7),
                                    StructUtil.ValueRef(((T12011Client)((TGPClient)T12011Client).Spouse).SplitPensionIncome, 2), StructUtil.ValueRef(((T12011Client)((TGPClient)T12011Client).Spouse).T1032, 7) }, T12011Client.SplitPensionCalc[Temp].R[1]);
                            } else {
                                StructUtil.AssignValues(new StructUtil.TValueRef[] { StructUtil.ValueRef(T12011Client.SplitPensionIncome, 2), StructUtil.ValueRef(T12011Client.T1032, 7) }, T12011Client.SplitPensionCalc[Temp].R[1]);
                            }
                            // Each of the 21 rows costs one full recalculation.
                            AGPClient.Owner.Calculate();

                            // Row 0 is the zero-transfer case, so its results also fill
                            // SplitPensionZeroTransfer, the baseline every later selection
                            // measures against: [1] and [2] are the payables, [3] their sum, [4]
                            // and [5] the refunds, and [6] their sum.
                            if (Temp == 0) {
                                T12011Client.SplitPensionZeroTransfer[0] = 0;
                                T12011Client.SplitPensionZeroTransfer[1] = T12011Client.T1[314];
                                if (((TGPClient)T12011Client).Spouse != null) {
                                    T12011Client.SplitPensionZeroTransfer[2] = ((T12011Client)((TGPClient)T12011Client).Spouse).T1[314];
                                    T12011Client.SplitPensionZeroTransfer[5] = ((T12011Client)((TGPClient)T12011Client).Spouse).T1[328];
                                } else {
                                    T12011Client.SplitPensionZeroTransfer[2] = 0;
                                    T12011Client.SplitPensionZeroTransfer[5] = 0;
                                }
                                T12011Client.SplitPensionZeroTransfer[3] = T12011Client.SplitPensionZeroTransfer.Sum(1, 2);
                                T12011Client.SplitPensionZeroTransfer[4] = T12011Client.T1[328];
                                T12011Client.SplitPensionZeroTransfer[6] = T12011Client.SplitPensionZeroTransfer.Sum(4, 5);
                                T12011Client.SplitPensionZeroTransfer.S[0] = "0";
                                T12011Client.SplitPensionZeroTransfer.S[1] = "0";

                                // S[2] is the combined payable as currency, and S[3] and S[4] are
                                // built from CFindPos of the negated and the plain combined field
                                // 328.
                                T12011Client.SplitPensionZeroTransfer.S[2] = String.Format("{0:C}", T12011Client.SplitPensionZeroTransfer.R[3]);
                                T12011Client.SplitPensionZeroTransfer.S[3] = String.Format("{0:C}", MathUtil.CFindPos(-T12011Client.SplitPensionZeroTransfer.R[6]));
                                T12011Client.SplitPensionZeroTransfer.S[4] = String.Format("{0:C}", MathUtil.CFindPos(T12011Client.SplitPensionZeroTransfer.R[6]));

                                // Seeding the running best with the baseline means only transfers
                                // that beat it can be chosen.
                                ZeroTransferCombinedTotalPayable = T12011Client.SplitPensionZeroTransfer[3];
                            }

                            T12011Client.SplitPensionCalc[Temp].R[3] = T12011Client.T1[314];
                            T12011Client.SplitPensionCalc[Temp].R[5] = T12011Client.T1[328];
                            if (((TGPClient)T12011Client).Spouse != null) {
                                T12011Client.SplitPensionCalc[Temp].R[4] = ((T12011Client)((TGPClient)T12011Client).Spouse).T1[314];
                                T12011Client.SplitPensionCalc[Temp].R[6] = ((T12011Client)((TGPClient)T12011Client).Spouse).T1[328];
                            } else {
                                T12011Client.SplitPensionCalc[Temp].R[4] = 0;
                                T12011Client.SplitPensionCalc[Temp].R[6] = 0;
                            }
                            T12011Client.SplitPensionCalc[Temp].R[2] = T12011Client.SplitPensionCalc[Temp].Sum(3, 4);
                        }

                        // This uses the same selection rule as NextOne. If no row beats the
                        // baseline by more than 0.05, IdealTransfer stays 0 and the payable and
                        // refund locals stay 0.
                        for (int i = 0; i < T12011Client.SplitPensionCalc.GroupCount; i++) {
                            if (T12011Client.SplitPensionCalc[i].R[2] < ZeroTransferCombinedTotalPayable && T12011Client.SplitPensionZeroTransfer[3] - T12011Client.SplitPensionCalc[i].R[2] > 0.05m) {
                                ZeroTransferCombinedTotalPayable = T12011Client.SplitPensionCalc[i].R[2];
                                IdealTransfer = T12011Client.SplitPensionCalc[i].R[1];
                                TPPayable = T12011Client.SplitPensionCalc[i].R[3];
                                SPPayable = T12011Client.SplitPensionCalc[i].R[4];
                                TPRefund = T12011Client.SplitPensionCalc[i].R[5];
                                SPRefund = T12011Client.SplitPensionCalc[i].R[6];
                            }
                        }

                        TempInfo.LowestTotalPayable = ZeroTransferCombinedTotalPayable;
                        TempInfo.Transfer = IdealTransfer;
                        // SplitPensionInfo1 records a second candidate: an interior row whose
                        // total is strictly below both of its neighbours but which is neither the
                        // best transfer nor tied with the best total.
                        SplitPensionInfo1.LowestTotalPayable = 0;
                        SplitPensionInfo1.Transfer = 0;
                        // Rows 0 and 20 are skipped because each lacks a neighbour on one side,
                        // and later matches overwrite earlier ones. With totals 900, 850, 870,
                        // 840, 860 in rows 0 to 4, rows 1 and 3 are local minima; row 3 is the
                        // best, so row 1 is recorded.
                        for( int i = 1; i < T12011Client.SplitPensionCalc.GroupCount - 1; i++)
                        {
                            if(T12011Client.SplitPensionCalc[i].R[2] < T12011Client.SplitPensionCalc[i-1].R[2] 
                                && T12011Client.SplitPensionCalc[i].R[2] < T12011Client.SplitPensionCalc[i+1].R[2] 
                                && T12011Client.SplitPensionCalc[i].R[1] != IdealTransfer 
                                && T12011Client.SplitPensionCalc[i].R[2] != ZeroTransferCombinedTotalPayable)
                            {
                                SplitPensionInfo1.LowestTotalPayable = T12011Client.SplitPensionCalc[i].R[2];
                                SplitPensionInfo1.Transfer = T12011Client.SplitPensionCalc[i].R[1];
                            }
                        }


                        ////// step 2
                        int FirstLoop = Loop;
                        // Step 2 builds an 11-row grid around IdealTransfer whose half-width is
                        // one coarse step, SplitPensionCalc[1].R[1].
                        Loop = 10;
                        T12011Client.SplitPensionCalc2.GroupCount = Loop + 1;
                        // The window is clamped below at 0 and above at the coarse grid's top row.
                        // With 20000 available and IdealTransfer 8000 it runs from 7000 to 9000;
                        // with IdealTransfer 0 it runs from 0 to 1000.
                        T12011Client.SplitPensionCalc2[0].R[1] = MathUtil.CFindMax(0, IdealTransfer - T12011Client.SplitPensionCalc[1].R[1]);
                        T12011Client.SplitPensionCalc2[Loop].R[1] = MathUtil.CFindMin(T12011Client.SplitPensionCalc[FirstLoop].R[1], IdealTransfer + T12011Client.SplitPensionCalc[1].R[1]);
                        // If you interpolate between the closest numbers to the ideal and it doesn't evenly distribute between the 2 ends. It's because you're taking
                        // the remainder from the truncation, essentially. 22, for example, is a great value for 5% intervals but for 10 it's going to be ~1.1 off where
                        // it should be.
                        for (int li = 1; li < Loop; li++) {
                            // Interior rows are truncated to whole units, so 7000 to 9000 gives
                            // 7200, 7400, ..., 8800. As in NextOne, the divisor is the literal 10.
                            T12011Client.SplitPensionCalc2[li].R[1] = Math.Truncate(T12011Client.SplitPensionCalc2[0].R[1] + (T12011Client.SplitPensionCalc2[Loop].R[1] - T12011Client.SplitPensionCalc2[0].R[1]) * li / 10);
                        }

                        for (Temp = 0; Temp <= Loop; Temp++) {
                            T12011Client.SplitPensionCalc2[Temp].R[0] = Temp;

                            if (((TGPClient)T12011Client).Spouse != null) {
                                StructUtil.AssignValues(new StructUtil.TValueRef[] { StructUtil.ValueRef(T12011Client.SplitPensionIncome, 2),
                                    StructUtil.ValueRef(T12011Client.T1032, 7),
                                    StructUtil.ValueRef(((T12011Client)((TGPClient)T12011Client).Spouse).SplitPensionIncome, 2), StructUtil.ValueRef(((T12011Client)((TGPClient)T12011Client).Spouse).T1032, 7) }, T12011Client.SplitPensionCalc2[Temp].R[1]);
                            } else {
                                StructUtil.AssignValues(new StructUtil.TValueRef[] { StructUtil.ValueRef(T12011Client.SplitPensionIncome, 2), StructUtil.ValueRef(T12011Client.T1032, 7) }, T12011Client.SplitPensionCalc2[Temp].R[1]);
                            }
                            AGPClient.Owner.Calculate();

                            T12011Client.SplitPensionCalc2[Temp].R[3] = T12011Client.T1[314];
                            T12011Client.SplitPensionCalc2[Temp].R[5] = T12011Client.T1[328];
                            if (((TGPClient)T12011Client).Spouse != null) {
                                T12011Client.SplitPensionCalc2[Temp].R[4] = ((T12011Client)((TGPClient)T12011Client).Spouse).T1[314];
                                T12011Client.SplitPensionCalc2[Temp].R[6] = ((T12011Client)((TGPClient)T12011Client).Spouse).T1[328];
                            } else {
                                T12011Client.SplitPensionCalc2[Temp].R[4] = 0;
                                T12011Client.SplitPensionCalc2[Temp].R[6] = 0;
                            }
                            T12011Client.SplitPensionCalc2[Temp].R[2] = T12011Client.SplitPensionCalc2[Temp].Sum(3, 4);
                        }

                        // Selection continues from step 1's running best, so a step 2 row must
                        // beat that best and not just the baseline.
                        for (int i = 0; i < T12011Client.SplitPensionCalc2.GroupCount; i++) {
                            if (T12011Client.SplitPensionCalc2[i].R[2] < ZeroTransferCombinedTotalPayable && T12011Client.SplitPensionZeroTransfer[3] - T12011Client.SplitPensionCalc2[i].R[2] > 0.05m) {
                                ZeroTransferCombinedTotalPayable = T12011Client.SplitPensionCalc2[i].R[2];
                                IdealTransfer = T12011Client.SplitPensionCalc2[i].R[1];
                                TPPayable = T12011Client.SplitPensionCalc2[i].R[3];
                                SPPayable = T12011Client.SplitPensionCalc2[i].R[4];
                                TPRefund = T12011Client.SplitPensionCalc2[i].R[5];
                                SPRefund = T12011Client.SplitPensionCalc2[i].R[6];
                            }
                        }

                        // Step 3 makes seven NextOne passes, each building the next table around
                        // the current best from the previous table's spacing. Starting from a
                        // Calc2 spacing of 200, unclipped spacings shrink to 40, 8, 1.6, 0.32,
                        // 0.064, 0.0128 and 0.00256. With steps 1 and 2 this comes to 21 + 11 + 77
                        // = 109 recalculations.
                        if (((TGPClient)T12011Client).Spouse != null) {
                            //calculate it all before, building off that
                            // Each NextOne call breaks this down further based on the results of the current calc, if it results in less combined total payable for both parties
                            NextOne(AGPClient, T12011Client.SplitPensionCalc3, T12011Client.SplitPensionCalc2, T12011Client.T1, ((T12011Client)((TGPClient)T12011Client).Spouse).T1, Loop, T12011Client.SplitPensionZeroTransfer[3], ref IdealTransfer, ref ZeroTransferCombinedTotalPayable, ref TPPayable, ref SPPayable, ref TPRefund, ref SPRefund);
                            NextOne(AGPClient, T12011Client.SplitPensionCalc4, T12011Client.SplitPensionCalc3, T12011Client.T1, ((T12011Client)((TGPClient)T12011Client).Spouse).T1, Loop, T12011Client.SplitPensionZeroTransfer[3], ref IdealTransfer, ref ZeroTransferCombinedTotalPayable, ref TPPayable, ref SPPayable, ref TPRefund, ref SPRefund);
                            NextOne(AGPClient, T12011Client.SplitPensionCalc5, T12011Client.SplitPensionCalc4, T12011Client.T1, ((T12011Client)((TGPClient)T12011Client).Spouse).T1, Loop, T12011Client.SplitPensionZeroTransfer[3], ref IdealTransfer, ref ZeroTransferCombinedTotalPayable, ref TPPayable, ref SPPayable, ref TPRefund, ref SPRefund);
                            NextOne(AGPClient, T12011Client.SplitPensionCalc6, T12011Client.SplitPensionCalc5, T12011Client.T1, ((T12011Client)((TGPClient)T12011Client).Spouse).T1, Loop, T12011Client.SplitPensionZeroTransfer[3], ref IdealTransfer, ref ZeroTransferCombinedTotalPayable, ref TPPayable, ref SPPayable, ref TPRefund, ref SPRefund);
                            NextOne(AGPClient, T12011Client.SplitPensionCalc7, T12011Client.SplitPensionCalc6, T12011Client.T1, ((T12011Client)((TGPClient)T12011Client).Spouse).T1, Loop, T12011Client.SplitPensionZeroTransfer[3], ref IdealTransfer, ref ZeroTransferCombinedTotalPayable, ref TPPayable, ref SPPayable, ref TPRefund, ref SPRefund);
                            NextOne(AGPClient, T12011Client.SplitPensionCalc8, T12011Client.SplitPensionCalc7, T12011Client.T1, ((T12011Client)((TGPClient)T12011Client).Spouse).T1, Loop, T12011Client.SplitPensionZeroTransfer[3], ref IdealTransfer, ref ZeroTransferCombinedTotalPayable, ref TPPayable, ref SPPayable, ref TPRefund, ref SPRefund);
                            NextOne(AGPClient, T12011Client.SplitPensionCalc9, T12011Client.SplitPensionCalc8, T12011Client.T1, ((T12011Client)((TGPClient)T12011Client).Spouse).T1, Loop, T12011Client.SplitPensionZeroTransfer[3], ref IdealTransfer, ref ZeroTransferCombinedTotalPayable, ref TPPayable, ref SPPayable, ref TPRefund, ref SPRefund);
                        } else {
                            // These are the same passes with no spouse T1, so the spouse columns
                            // read as 0.
                            NextOne(AGPClient, T12011Client.SplitPensionCalc3, T12011Client.SplitPensionCalc2, T12011Client.T1, null, Loop, T12011Client.SplitPensionZeroTransfer[3], ref IdealTransfer, ref ZeroTransferCombinedTotalPayable, ref TPPayable, ref SPPayable, ref TPRefund, ref SPRefund);
                            NextOne(AGPClient, T12011Client.SplitPensionCalc4, T12011Client.SplitPensionCalc3, T12011Client.T1, null, Loop, T12011Client.SplitPensionZeroTransfer[3], ref IdealTransfer, ref ZeroTransferCombinedTotalPayable, ref TPPayable, ref SPPayable, ref TPRefund, ref SPRefund);
                            NextOne(AGPClient, T12011Client.SplitPensionCalc5, T12011Client.SplitPensionCalc4, T12011Client.T1, null, Loop, T12011Client.SplitPensionZeroTransfer[3], ref IdealTransfer, ref ZeroTransferCombinedTotalPayable, ref TPPayable, ref SPPayable, ref TPRefund, ref SPRefund);
                            NextOne(AGPClient, T12011Client.SplitPensionCalc6, T12011Client.SplitPensionCalc5, T12011Client.T1, null, Loop, T12011Client.SplitPensionZeroTransfer[3], ref IdealTransfer, ref ZeroTransferCombinedTotalPayable, ref TPPayable, ref SPPayable, ref TPRefund, ref SPRefund);
                            NextOne(AGPClient, T12011Client.SplitPensionCalc7, T12011Client.SplitPensionCalc6, T12011Client.T1, null, Loop, T12011Client.SplitPensionZeroTransfer[3], ref IdealTransfer, ref ZeroTransferCombinedTotalPayable, ref TPPayable, ref SPPayable, ref TPRefund, ref SPRefund);
                            NextOne(AGPClient, T12011Client.SplitPensionCalc8, T12011Client.SplitPensionCalc7, T12011Client.T1, null, Loop, T12011Client.SplitPensionZeroTransfer[3], ref IdealTransfer, ref ZeroTransferCombinedTotalPayable, ref TPPayable, ref SPPayable, ref TPRefund, ref SPRefund);
                            NextOne(AGPClient, T12011Client.SplitPensionCalc9, T12011Client.SplitPensionCalc8, T12011Client.T1, null, Loop, T12011Client.SplitPensionZeroTransfer[3], ref IdealTransfer, ref ZeroTransferCombinedTotalPayable, ref TPPayable, ref SPPayable, ref TPRefund, ref SPRefund);
                        }
                        /////////////////// end step 3


                        T12011Client.SplitPensionLowestPayable[0] = IdealTransfer;
                        // The first result uses SplitPensionZeroTransfer's slot layout, with [0]
                        // holding the chosen transfer and [7] set below. When nothing beat the
                        // baseline, [0] and all payables and refunds are 0 rather than baseline
                        // figures.
                        T12011Client.SplitPensionLowestPayable[1] = TPPayable;
                        T12011Client.SplitPensionLowestPayable[2] = SPPayable;
                        T12011Client.SplitPensionLowestPayable[3] = T12011Client.SplitPensionLowestPayable.Sum(1, 2);
                        T12011Client.SplitPensionLowestPayable[4] = TPRefund;
                        T12011Client.SplitPensionLowestPayable[5] = SPRefund;
                        T12011Client.SplitPensionLowestPayable[6] = T12011Client.SplitPensionLowestPayable.Sum(4, 5);
                        // [7] is the baseline combined field 328 minus the chosen one: a baseline
                        // of 800 and a chosen 500 give 300. It is forced to 0 when the transfer is
                        // 0, because the zeroed locals would otherwise make it equal the baseline
                        // sum.
                        if (T12011Client.SplitPensionLowestPayable[0] != 0) {
                            T12011Client.SplitPensionLowestPayable[7] = -(T12011Client.SplitPensionLowestPayable[6] - T12011Client.SplitPensionZeroTransfer[6]);
                        } else {
                            T12011Client.SplitPensionLowestPayable[7] = 0;
                        }

                        T12011Client.SplitPensionLowestPayable.S[0] = String.Format("{0:C}", T12011Client.SplitPensionLowestPayable.R[0]);
                        T12011Client.SplitPensionLowestPayable.S[1] = String.Format("{0:C}", MathUtil.CFindPos(T12011Client.SplitPensionLowestPayable.R[7]));
                        T12011Client.SplitPensionLowestPayable.S[2] = String.Format("{0:C}", T12011Client.SplitPensionLowestPayable.R[3]);
                        T12011Client.SplitPensionLowestPayable.S[3] = String.Format("{0:C}", MathUtil.CFindPos(-T12011Client.SplitPensionLowestPayable.R[6]));
                        T12011Client.SplitPensionLowestPayable.S[4] = String.Format("{0:C}", MathUtil.CFindPos(T12011Client.SplitPensionLowestPayable.R[6]));
                        // B[0] = 1 marks that a first result has been written in this run.
                        T12011Client.SplitPensionLowestPayable.B[0] = 1;

                        // The original transfer is written back and recalculated before the
                        // second-candidate test, so the return does not keep Calc9's last trial
                        // amount.
                        if (((TGPClient)T12011Client).Spouse != null) {
                            StructUtil.AssignValues(new StructUtil.TValueRef[] { StructUtil.ValueRef(T12011Client.SplitPensionIncome, 2),
                                StructUtil.ValueRef(T12011Client.T1032, 7),
                                StructUtil.ValueRef(((T12011Client)((TGPClient)T12011Client).Spouse).SplitPensionIncome, 2), StructUtil.ValueRef(((T12011Client)((TGPClient)T12011Client).Spouse).T1032, 7) }, OriginalTransfer);
                        } else {
                            StructUtil.AssignValues(new StructUtil.TValueRef[] { StructUtil.ValueRef(T12011Client.SplitPensionIncome, 2), StructUtil.ValueRef(T12011Client.T1032, 7) }, OriginalTransfer);
                        }
                        AGPClient.Owner.Calculate();

                        // A second search runs only when a second local minimum exists and its
                        // total is close to the best: the baseline divided by each total must
                        // differ by less than 0.0025. A baseline of 10000, a best of 8000 and a
                        // candidate of 8010 give 1.25 and about 1.24844, a gap near 0.00156, so
                        // the search repeats around the candidate.
                        if(SplitPensionInfo1.LowestTotalPayable != 0 && SplitPensionInfo1.Transfer != 0
                            && Math.Abs(MathUtil.ESafeDivide(T12011Client.SplitPensionZeroTransfer[3], ZeroTransferCombinedTotalPayable)
                            - MathUtil.ESafeDivide(T12011Client.SplitPensionZeroTransfer[3], SplitPensionInfo1.LowestTotalPayable)) < .25e-2)
                        {

                            // The refinement tables are cleared before being rebuilt around the
                            // second candidate.
                            T12011Client.SplitPensionCalc2.Clear();
                            T12011Client.SplitPensionCalc3.Clear();
                            T12011Client.SplitPensionCalc4.Clear();
                            T12011Client.SplitPensionCalc5.Clear();
                            T12011Client.SplitPensionCalc6.Clear();
                            T12011Client.SplitPensionCalc7.Clear();
                            T12011Client.SplitPensionCalc8.Clear();
                            T12011Client.SplitPensionCalc9.Clear();

                            ZeroTransferCombinedTotalPayable = SplitPensionInfo1.LowestTotalPayable;
                            // The new window is centred on the candidate's transfer and uses the
                            // coarse step as its half-width, as in step 2.
                            IdealTransfer = SplitPensionInfo1.Transfer;
                            Loop = 10;
                            T12011Client.SplitPensionCalc2.GroupCount = Loop + 1;
                            T12011Client.SplitPensionCalc2[0].R[1] = MathUtil.CFindMax(0, IdealTransfer - T12011Client.SplitPensionCalc[1].R[1]);
                            T12011Client.SplitPensionCalc2[Loop].R[1] = MathUtil.CFindMin(T12011Client.SplitPensionCalc[FirstLoop].R[1], IdealTransfer + T12011Client.SplitPensionCalc[1].R[1]);

                            for (int li = 1; li < Loop; li++) {
                                T12011Client.SplitPensionCalc2[li].R[1] = Math.Truncate(T12011Client.SplitPensionCalc2[0].R[1] + (T12011Client.SplitPensionCalc2[Loop].R[1] - T12011Client.SplitPensionCalc2[0].R[1]) * li / 10);
                            }

                            // The locals are zeroed and the running best is reset to the baseline,
                            // so this search competes only with the baseline and not with the
                            // first result.
                            TPPayable = 0; SPPayable = 0; TPRefund = 0; SPRefund = 0;
                            ZeroTransferCombinedTotalPayable = T12011Client.SplitPensionZeroTransfer[3];
                            for (Temp = 0; Temp <= Loop; Temp++) {
                                T12011Client.SplitPensionCalc2[Temp].R[0] = Temp;

                                if (((TGPClient)T12011Client).Spouse != null) {
                                    StructUtil.AssignValues(new StructUtil.TValueRef[] { StructUtil.ValueRef(T12011Client.SplitPensionIncome, 2),
                                    StructUtil.ValueRef(T12011Client.T1032, 7),
                                    StructUtil.ValueRef(((T12011Client)((TGPClient)T12011Client).Spouse).SplitPensionIncome, 2), StructUtil.ValueRef(((T12011Client)((TGPClient)T12011Client).Spouse).T1032, 7) }, T12011Client.SplitPensionCalc2[Temp].R[1]);
                                } else {
                                    StructUtil.AssignValues(new StructUtil.TValueRef[] { StructUtil.ValueRef(T12011Client.SplitPensionIncome, 2), StructUtil.ValueRef(T12011Client.T1032, 7) }, T12011Client.SplitPensionCalc2[Temp].R[1]);
                                }
                                AGPClient.Owner.Calculate();

                                T12011Client.SplitPensionCalc2[Temp].R[3] = T12011Client.T1[314];
                                T12011Client.SplitPensionCalc2[Temp].R[5] = T12011Client.T1[328];
                                if (((TGPClient)T12011Client).Spouse != null) {
                                    T12011Client.SplitPensionCalc2[Temp].R[4] = ((T12011Client)((TGPClient)T12011Client).Spouse).T1[314];
                                    T12011Client.SplitPensionCalc2[Temp].R[6] = ((T12011Client)((TGPClient)T12011Client).Spouse).T1[328];
                                } else {
                                    T12011Client.SplitPensionCalc2[Temp].R[4] = 0;
                                    T12011Client.SplitPensionCalc2[Temp].R[6] = 0;
                                }
                                T12011Client.SplitPensionCalc2[Temp].R[2] = T12011Client.SplitPensionCalc2[Temp].Sum(3, 4);
                            }

                            // This uses the same selection rule, scanning the rebuilt Calc2.
                            for (int i = 0; i < T12011Client.SplitPensionCalc2.GroupCount; i++) {
                                if (T12011Client.SplitPensionCalc2[i].R[2] < ZeroTransferCombinedTotalPayable && T12011Client.SplitPensionZeroTransfer[3] - T12011Client.SplitPensionCalc2[i].R[2] > 0.05m) {
                                    ZeroTransferCombinedTotalPayable = T12011Client.SplitPensionCalc2[i].R[2];
                                    IdealTransfer = T12011Client.SplitPensionCalc2[i].R[1];
                                    TPPayable = T12011Client.SplitPensionCalc2[i].R[3];
                                    SPPayable = T12011Client.SplitPensionCalc2[i].R[4];
                                    TPRefund = T12011Client.SplitPensionCalc2[i].R[5];
                                    SPRefund = T12011Client.SplitPensionCalc2[i].R[6];
                                }
                            }
                            
                            // These are the same seven passes, now carrying the second search's
                            // running best.
                            if (((TGPClient)T12011Client).Spouse != null) { 
                                //calculate it all before, building off that
                                NextOne(AGPClient, T12011Client.SplitPensionCalc3, T12011Client.SplitPensionCalc2, T12011Client.T1, ((T12011Client)((TGPClient)T12011Client).Spouse).T1, Loop, T12011Client.SplitPensionZeroTransfer[3], ref IdealTransfer, ref ZeroTransferCombinedTotalPayable, ref TPPayable, ref SPPayable, ref TPRefund, ref SPRefund);
                                NextOne(AGPClient, T12011Client.SplitPensionCalc4, T12011Client.SplitPensionCalc3, T12011Client.T1, ((T12011Client)((TGPClient)T12011Client).Spouse).T1, Loop, T12011Client.SplitPensionZeroTransfer[3], ref IdealTransfer, ref ZeroTransferCombinedTotalPayable, ref TPPayable, ref SPPayable, ref TPRefund, ref SPRefund);
                                NextOne(AGPClient, T12011Client.SplitPensionCalc5, T12011Client.SplitPensionCalc4, T12011Client.T1, ((T12011Client)((TGPClient)T12011Client).Spouse).T1, Loop, T12011Client.SplitPensionZeroTransfer[3], ref IdealTransfer, ref ZeroTransferCombinedTotalPayable, ref TPPayable, ref SPPayable, ref TPRefund, ref SPRefund);
                                NextOne(AGPClient, T12011Client.SplitPensionCalc6, T12011Client.SplitPensionCalc5, T12011Client.T1, ((T12011Client)((TGPClient)T12011Client).Spouse).T1, Loop, T12011Client.SplitPensionZeroTransfer[3], ref IdealTransfer, ref ZeroTransferCombinedTotalPayable, ref TPPayable, ref SPPayable, ref TPRefund, ref SPRefund);
                                NextOne(AGPClient, T12011Client.SplitPensionCalc7, T12011Client.SplitPensionCalc6, T12011Client.T1, ((T12011Client)((TGPClient)T12011Client).Spouse).T1, Loop, T12011Client.SplitPensionZeroTransfer[3], ref IdealTransfer, ref ZeroTransferCombinedTotalPayable, ref TPPayable, ref SPPayable, ref TPRefund, ref SPRefund);
                                NextOne(AGPClient, T12011Client.SplitPensionCalc8, T12011Client.SplitPensionCalc7, T12011Client.T1, ((T12011Client)((TGPClient)T12011Client).Spouse).T1, Loop, T12011Client.SplitPensionZeroTransfer[3], ref IdealTransfer, ref ZeroTransferCombinedTotalPayable, ref TPPayable, ref SPPayable, ref TPRefund, ref SPRefund);
                                NextOne(AGPClient, T12011Client.SplitPensionCalc9, T12011Client.SplitPensionCalc8, T12011Client.T1, ((T12011Client)((TGPClient)T12011Client).Spouse).T1, Loop, T12011Client.SplitPensionZeroTransfer[3], ref IdealTransfer, ref ZeroTransferCombinedTotalPayable, ref TPPayable, ref SPPayable, ref TPRefund, ref SPRefund);
                            } else {
                                NextOne(AGPClient, T12011Client.SplitPensionCalc3, T12011Client.SplitPensionCalc2, T12011Client.T1, null, Loop, T12011Client.SplitPensionZeroTransfer[3], ref IdealTransfer, ref ZeroTransferCombinedTotalPayable, ref TPPayable, ref SPPayable, ref TPRefund, ref SPRefund);
                                NextOne(AGPClient, T12011Client.SplitPensionCalc4, T12011Client.SplitPensionCalc3, T12011Client.T1, null, Loop, T12011Client.SplitPensionZeroTransfer[3], ref IdealTransfer, ref ZeroTransferCombinedTotalPayable, ref TPPayable, ref SPPayable, ref TPRefund, ref SPRefund);
                                NextOne(AGPClient, T12011Client.SplitPensionCalc5, T12011Client.SplitPensionCalc4, T12011Client.T1, null, Loop, T12011Client.SplitPensionZeroTransfer[3], ref IdealTransfer, ref ZeroTransferCombinedTotalPayable, ref TPPayable, ref SPPayable, ref TPRefund, ref SPRefund);
                                NextOne(AGPClient, T12011Client.SplitPensionCalc6, T12011Client.SplitPensionCalc5, T12011Client.T1, null, Loop, T12011Client.SplitPensionZeroTransfer[3], ref IdealTransfer, ref ZeroTransferCombinedTotalPayable, ref TPPayable, ref SPPayable, ref TPRefund, ref SPRefund);
                                NextOne(AGPClient, T12011Client.SplitPensionCalc7, T12011Client.SplitPensionCalc6, T12011Client.T1, null, Loop, T12011Client.SplitPensionZeroTransfer[3], ref IdealTransfer, ref ZeroTransferCombinedTotalPayable, ref TPPayable, ref SPPayable, ref TPRefund, ref SPRefund);
                                NextOne(AGPClient, T12011Client.SplitPensionCalc8, T12011Client.SplitPensionCalc7, T12011Client.T1, null, Loop, T12011Client.SplitPensionZeroTransfer[3], ref IdealTransfer, ref ZeroTransferCombinedTotalPayable, ref TPPayable, ref SPPayable, ref TPRefund, ref SPRefund);
                                NextOne(AGPClient, T12011Client.SplitPensionCalc9, T12011Client.SplitPensionCalc8, T12011Client.T1, null, Loop, T12011Client.SplitPensionZeroTransfer[3], ref IdealTransfer, ref ZeroTransferCombinedTotalPayable, ref TPPayable, ref SPPayable, ref TPRefund, ref SPRefund);
                            }

                            // IdealTransfer starts this search at the candidate's transfer, so it
                            // is kept only if some row actually beat the baseline; otherwise [0]
                            // is 0, and that also forces [7] to 0 below.
                            T12011Client.SplitPensionLowestPayable2[0] = ZeroTransferCombinedTotalPayable < T12011Client.SplitPensionZeroTransfer[3] ? IdealTransfer : 0;
                            T12011Client.SplitPensionLowestPayable2[1] = TPPayable;
                            T12011Client.SplitPensionLowestPayable2[2] = SPPayable;
                            T12011Client.SplitPensionLowestPayable2[3] = T12011Client.SplitPensionLowestPayable2.Sum(1, 2);
                            T12011Client.SplitPensionLowestPayable2[4] = TPRefund;
                            T12011Client.SplitPensionLowestPayable2[5] = SPRefund;
                            T12011Client.SplitPensionLowestPayable2[6] = T12011Client.SplitPensionLowestPayable2.Sum(4, 5);
                            if (T12011Client.SplitPensionLowestPayable2[0] != 0) {
                                T12011Client.SplitPensionLowestPayable2[7] = -(T12011Client.SplitPensionLowestPayable2[6] - T12011Client.SplitPensionZeroTransfer[6]);
                            } else {
                                T12011Client.SplitPensionLowestPayable2[7] = 0;
                            }

                            T12011Client.SplitPensionLowestPayable2.S[0] = String.Format("{0:C}", T12011Client.SplitPensionLowestPayable2.R[0]);
                            T12011Client.SplitPensionLowestPayable2.S[1] = String.Format("{0:C}", MathUtil.CFindPos(T12011Client.SplitPensionLowestPayable2.R[7]));
                            T12011Client.SplitPensionLowestPayable2.S[2] = String.Format("{0:C}", T12011Client.SplitPensionLowestPayable2.R[3]);
                            T12011Client.SplitPensionLowestPayable2.S[3] = String.Format("{0:C}", MathUtil.CFindPos(-T12011Client.SplitPensionLowestPayable2.R[6]));
                            T12011Client.SplitPensionLowestPayable2.S[4] = String.Format("{0:C}", MathUtil.CFindPos(T12011Client.SplitPensionLowestPayable2.R[6]));
                            // B[0] = 1 marks that a second result exists for this run.
                            T12011Client.SplitPensionLowestPayable2.B[0] = 1;

                            // If the second search found a transfer with a lower combined payable,
                            // the two groups trade contents through tempGroup. That way
                            // SplitPensionLowestPayable, which verb 1, GetVerb and GetVerbCount
                            // read, holds the better of the two.
                            if (T12011Client.SplitPensionLowestPayable2[0] != 0 && T12011Client.SplitPensionLowestPayable2[3] < T12011Client.SplitPensionLowestPayable[3]) {
                                // tempGroup is sized from SplitPensionLowestPayable's real, string
                                // and byte counts and is given no client.
                                TSingleGroup tempGroup = new TSingleGroup((TGPClient)null, String.Empty, T12011Client.SplitPensionLowestPayable.RealCount, T12011Client.SplitPensionLowestPayable.StringCount, T12011Client.SplitPensionLowestPayable.ByteCount);
                                tempGroup.CopyGroup(T12011Client.SplitPensionLowestPayable2);
                                T12011Client.SplitPensionLowestPayable2.CopyGroup(T12011Client.SplitPensionLowestPayable);
                                T12011Client.SplitPensionLowestPayable.CopyGroup(tempGroup);
                            }
                        } else
                        {
                            // B[0] = 0 marks that no second result exists for this run.
                            T12011Client.SplitPensionLowestPayable2.B[0] = 0;
                        }

                        // The original transfer is put back a final time, and the in-progress flag
                        // set at the start is cleared before the recalculation.
                        if (((TGPClient)T12011Client).Spouse != null) {
                            StructUtil.AssignValues(new StructUtil.TValueRef[] { StructUtil.ValueRef(T12011Client.SplitPensionIncome, 2),
                                StructUtil.ValueRef(T12011Client.T1032, 7),
                                StructUtil.ValueRef(((T12011Client)((TGPClient)T12011Client).Spouse).SplitPensionIncome, 2), StructUtil.ValueRef(((T12011Client)((TGPClient)T12011Client).Spouse).T1032, 7) }, OriginalTransfer);
                        } else {
                            StructUtil.AssignValues(new StructUtil.TValueRef[] { StructUtil.ValueRef(T12011Client.SplitPensionIncome, 2), StructUtil.ValueRef(T12011Client.T1032, 7) }, OriginalTransfer);
                        }
                        T12011Client.SplitPensionIncome.B[1] = 0;
                        AGPClient.Owner.Calculate();

                        if (((TGPClient)T12011Client).Spouse != null) {
                            // After that recalculation, SplitPensionIncome[3] of client and spouse
                            // holds the combined field 314 at the original transfer; without a
                            // spouse it holds the client's own.
                            StructUtil.Assign2Values(T12011Client.SplitPensionIncome, 3, ((T12011Client)((TGPClient)T12011Client).Spouse).SplitPensionIncome, 3, T12011Client.T1[314] + ((T12011Client)((TGPClient)T12011Client).Spouse).T1[314]);
                        } else {
                            T12011Client.SplitPensionIncome[3] = T12011Client.T1[314];
                        }
                        
                        // For each SplitPensionCalculator row with a nonzero R[0], field 0's flags
                        // are passed the complement of EditReadOnly and EditAttachR through
                        // AndOrRF.
                        for (int i = 0; i < T12011Client.SplitPensionCalculator.GroupCount; i++)
                            if (T12011Client.SplitPensionCalculator[i].R[0] != 0)
                                T12011Client.SplitPensionCalculator[i].AndOrRF(0, ~(FieldFlags.EditReadOnly), FieldFlags.EditAttachR);

                        // This final recalculation picks up those flag changes. A run without the
                        // second search makes 112 recalculations in all, and one with it makes
                        // 200.
                        AGPClient.Owner.Calculate();
                    }
                    // Usage is reported whenever verb 0 runs, even when the byte flag test skipped
                    // the search, but only if a notification sink is attached.
                    if (AGPClient.GPClientNotification != null) {
                        AGPClient.GPClientNotification.FeatureUsage(AGPClient, TFeature.PensionSplitting);
                    }
                    break;
                }
                // Verb 1 writes the stored best transfer, SplitPensionLowestPayable[0], into the
                // same four slots the search uses and recalculates. This applies the result
                // instead of restoring the original.
                case 1:
                    if (((TGPClient)((T12011Client)AGPClient.ObjectPointer)).Spouse != null) {
                        StructUtil.AssignValues(new StructUtil.TValueRef[] { StructUtil.ValueRef(((T12011Client)AGPClient.ObjectPointer).SplitPensionIncome, 2),
                            StructUtil.ValueRef(((T12011Client)AGPClient.ObjectPointer).T1032, 7),
                            StructUtil.ValueRef(((T12011Client)((TGPClient)((T12011Client)AGPClient.ObjectPointer)).Spouse).SplitPensionIncome, 2), StructUtil.ValueRef(((T12011Client)((TGPClient)((T12011Client)AGPClient.ObjectPointer)).Spouse).T1032, 7) }, ((T12011Client)AGPClient.ObjectPointer).SplitPensionLowestPayable[0]);
                    } else {
                        StructUtil.AssignValues(new StructUtil.TValueRef[] { StructUtil.ValueRef(((T12011Client)AGPClient.ObjectPointer).SplitPensionIncome, 2), StructUtil.ValueRef(((T12011Client)AGPClient.ObjectPointer).T1032, 7) }, ((T12011Client)AGPClient.ObjectPointer).SplitPensionLowestPayable[0]);
                    }
                    AGPClient.Owner.Calculate();
                    if (AGPClient.GPClientNotification != null) {
                        AGPClient.GPClientNotification.FeatureUsage(AGPClient, TFeature.PensionSplitting2);
                    }
                    break;
            }
        }

        /// <summary>
        /// Returns each verb's menu text from the form set's string table, with a shared hint that
        /// verb 1 replaces. Verb 0's text depends on the same T1032 byte flag that gates the
        /// search, and verb 1's text is a format string filled with the stored best transfer.
        /// Unknown verb ids return an empty string.
        /// </summary>
        public override String GetVerb(IGPClient AGPClient, int AVerbId, IFieldCode AFieldCode, out String Hint, out int HelpContext, out int AShortCutValue) {
            string Result = String.Empty;
            ISparseStrings Strings = AGPClient.GPFormSet.Strings;
            // No help context or shortcut is offered for either verb.
            HelpContext = 0;
            AShortCutValue = 0;
            Hint = Strings[T12011Main.mstOptimizeSplitPensionHint];

            switch (AVerbId) {
                case 0:
                    if (((T12011Client)AGPClient.ObjectPointer).T1032.B[0] == 1) {
                        Result = Strings[T12011Main.mstOptimizeSplitPension];
                    } else {
                        Result = Strings[T12011Main.mstOptimizeSplitPensionTransferee];
                    }
                    break;
                case 1:
                    Result = String.Format(Strings[T12011Main.mstOptimizeTransferPension], ((T12011Client)AGPClient.ObjectPointer).SplitPensionLowestPayable[0]);

                    Hint = Strings[T12011Main.mstOptimizeTransferPensionHint];
                    break;
            }
            return Result;
        }

        public override int GetVerbCount(IGPClient AGPClient, IFieldCode AFieldCode) {
            // Two verbs are reported only when the search gate is on and a nonzero best transfer
            // is stored, so verb 1 never appears for a transfer of 0. A run that finds nothing
            // leaves [0] at 0 and hides verb 1.
            if (((T12011Client)AGPClient.ObjectPointer).T1032.B[0] == 1 && ((T12011Client)AGPClient.ObjectPointer).SplitPensionLowestPayable[0] != 0) {
                return 2;
            }

            return 1;
        }
	}
}
