/*
 * Fills a set of derived tables and totals from each person's dependant records and writes the
 * results into TP1 fields. DoScheduleA drives the work when the client's TP1Calc.B[2] is above
 * zero. It first reconciles the shared percentage in dependant [23] between the spouses, then
 * rebuilds four linked tables (minor, transfer, other and section D), each for the client and then
 * the spouse. Each rebuild makes two passes: it drops rows whose dependant no longer qualifies,
 * then reuses, relinks or creates a row for each qualifying dependant, creating new rows only
 * while the table holds fewer than six. DoScheduleATotals sums those tables into TP1ScheduleA and
 * prorates the result into TP1[107], so its figures are current only after DoScheduleA has run.
 */
using ProFileTL.Client;
using System;
using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T1.Util;

namespace Intuit.Tax.Canada.T12011.Client
{
    public partial class T12011Client : Intuit.Tax.Canada.T1.Client.T1Client, ProFileTL.Client.IGPClient, ProFileTL.Client.IGPClientTaxConstants, ProFileTL.Client.IGPClient4, ProFileTL.Client.IGPClient2, ProFileTL.Client.IClientT1013Batch, ProFileTL.Client.IGPClientTP1XMLBuilder
    {
        /// <summary>
        /// Copies identity and address text from T1Info into TP10298ND, then works out an amount
        /// bounded several ways and stores the smallest in TP1[208]. Nothing is touched when
        /// TP1Calc.B[2] is zero.
        /// </summary>
        public static void CalcTP10298ND(T12011Client T1Client)
        {
            if (T1Client.TP1Calc.B[2] > 0)
            {
                T1Client.TP10298ND[0] = TaxConstants.TaxYear;
                T1Client.TP10298ND.S[1] = T1Client.T1Info.S[4];
                T1Client.TP10298ND.S[0] = T1Client.T1Info.S[3];
                T1Client.TP10298ND.S[2] = T1Client.T1Info.S[1];
                // Joins six pieces with single spaces, with GetPOBox and GetRR formatting their
                // T1Info fields. Only the last piece is trimmed, so an empty piece in the middle
                // leaves a doubled space.
                T1Client.TP10298ND.S[3] = T1Client.T1Info.S[7] + " " + T1Client.T1Info.S[5] + " " + T1Client.GetPOBox(T1Client.T1Info.S[49]) + " " + T1Client.GetRR(T1Client.T1Info.S[62]) + " " + T1Client.T1Info.S[8] + " " + T1Client.T1Info.S[9].Trim();
                T1Client.TP10298ND.S[4] = T1Client.T1Info.S[10];
                T1Client.TP10298ND[13] = T1Client.TP1[150];
                T1Client.TP10298ND[14] = T1Client.TP1.NCSum(new int[] { 49, 101, 107, 111 });
                // Twenty percent of the NCSum total: 1,000 in [14] gives 200 in [15], before
                // CDollar rounding.
                T1Client.TP10298ND[15] = MathUtil.CDollar(T1Client.TP10298ND[14] * 0.2M);
                // [13] less that twenty percent share, passed through CFindPos.
                T1Client.TP10298ND[16] = MathUtil.CFindPos(T1Client.TP10298ND[13] - T1Client.TP10298ND[15]);
                // [5] holds 40 as a stored figure. The next line uses its own 0.40 literal, so
                // changing one does not change the other.
                T1Client.TP10298ND[5] = 40M;
                // Forty percent of [4], capped at 8000. For example, 15,000 gives 6,000, while
                // 25,000 gives 10,000 and is capped to 8,000.
                T1Client.TP10298ND[6] = MathUtil.CFindMin(MathUtil.CDollar(T1Client.TP10298ND[4] * 0.40M), 8000M);
                T1Client.TP10298ND[8] = 8000M;
                // [9] is read here but not set in this method. [10] is whatever is left of the
                // 8000 ceiling after it.
                T1Client.TP10298ND[10] = MathUtil.CFindPos(T1Client.TP10298ND[8] - T1Client.TP10298ND[9]);
                // Takes the smallest of four bounds. For example, [6]=6000, [10]=8000, [16]=2500
                // and 3000 give 2500, which is then copied to TP1[208].
                T1Client.TP10298ND[11] = MathUtil.CFindMinList(new decimal[] { T1Client.TP10298ND[6], T1Client.TP10298ND[10], T1Client.TP10298ND[16], 3000M });
                T1Client.TP1[208] = T1Client.TP10298ND[11];
            }
        }

        /// <summary>
        /// Returns a code from 1 to 6 for the first flag equal to 1, tested in the order B[2],
        /// B[3], B[8], B[7], B[6], then B[4] or B[5]. When several flags are 1, the earliest in
        /// that order wins. Flags holding any value other than 1 do not count, and 0 is returned
        /// when none match.
        /// </summary>
        public static int CalcTP1ScheduleC_ScheduleCPartELimit(TSingleGroup T778Group)
        {
            int result = default(int);

            if (T778Group.B[2] == 1)
            {
                result = 1;
            }
            else if (T778Group.B[3] == 1)
            {
                result = 2;
            }
            else if (T778Group.B[8] == 1)
            {
                result = 3;
            }
            else if (T778Group.B[7] == 1)
            {
                result = 4;
            }
            else if (T778Group.B[6] == 1)
            {
                result = 5;
            }
            else if (T778Group.B[4] == 1 || T778Group.B[5] == 1)
            {
                result = 6;
            }
            else
            {
                result = 0;
            }
            return result;
        }

        /// <summary>
        /// Keeps the paired T1Info bytes B[21] and B[22] consistent between client and spouse, so a
        /// choice on one return shows up as the opposite setting on the other. It acts only when
        /// both have TP1Calc.B[2] above zero, the spouse exists and the spouse's TP1License is set.
        /// The 64 bit of BF[21]/BF[22] decides whose values lead: the client's bits are tested
        /// first, and the spouse's only when neither client bit is set.
        /// </summary>
        public static void PaySpousesDrugPlanPremium(T12011Client T1CLient, T12011Client T1Spouse)
        {
            if (((T1CLient.TP1Calc.B[2] > 0) && (T1Spouse != null)) && T1Spouse.TP1License && (T1Spouse.TP1Calc.B[2] > 0))
            {
                if ((((int)(T1CLient.T1Info.BF[22] & 64) == 64) || ((int)(T1CLient.T1Info.BF[21] & 64) == 64)))
                {
                    if ((((int)(T1CLient.T1Info.BF[22] & 64) == 64)))
                    {
                        // When client B[22] is 1, client B[21] and spouse B[22] are cleared and
                        // spouse B[21] becomes 20. Otherwise a spouse B[21] of 20 is cleared.
                        if ((T1CLient.T1Info.B[22] == 1))
                        {
                            T1CLient.T1Info.B[21] = (byte)(0);
                            T1Spouse.T1Info.B[21] = (byte)(20);
                            T1Spouse.T1Info.B[22] = (byte)(0);
                        }
                        else if ((T1Spouse.T1Info.PeekB(21) == 20))
                        {
                            T1Spouse.T1Info.B[21] = (byte)(0);
                        }
                    }

                    // Runs after the B[22] block. If both bits are set on the client, both
                    // adjustments apply in turn.
                    if ((((int)(T1CLient.T1Info.BF[21] & 64) == 64)))
                    {
                        // When client B[21] is 20, the spouse is moved to B[22]=1 with B[21]
                        // cleared. Otherwise a leftover spouse B[22] of 1 is cleared.
                        if ((T1CLient.T1Info.B[21] == 20))
                        {
                            T1CLient.T1Info.B[22] = (byte)(0);
                            T1Spouse.T1Info.B[21] = (byte)(0);
                            T1Spouse.T1Info.B[22] = (byte)(1);
                        }
                        else if ((T1Spouse.T1Info.PeekB(22) == 1))
                        {
                            T1Spouse.T1Info.B[22] = (byte)(0);
                        }
                    }
                }
                else
                {
                    // Mirror image of the client branch with the roles swapped. It is reached only
                    // when neither client byte has the 64 bit.
                    if ((((int)(T1Spouse.T1Info.BF[22] & 64) == 64) || ((int)(T1Spouse.T1Info.BF[21] & 64) == 64)))
                    {
                        if ((((int)(T1Spouse.T1Info.BF[22] & 64) == 64)))
                        {
                            if ((T1Spouse.T1Info.B[22] == 1))
                            {
                                T1Spouse.T1Info.B[21] = (byte)(0);
                                T1CLient.T1Info.B[21] = (byte)(20);
                                T1CLient.T1Info.B[22] = (byte)(0);
                            }
                            else if ((T1CLient.T1Info.PeekB(21) == 20))
                            {
                                T1CLient.T1Info.B[21] = (byte)(0);
                            }
                        }

                        if ((((int)(T1Spouse.T1Info.BF[21] & 64) == 64)))
                        {
                            if ((T1Spouse.T1Info.B[21] == 20))
                            {
                                T1Spouse.T1Info.B[22] = (byte)(0);
                                T1CLient.T1Info.B[21] = (byte)(0);
                                T1CLient.T1Info.B[22] = (byte)(1);
                            }
                            else if ((T1CLient.T1Info.PeekB(22) == 1))
                            {
                                T1CLient.T1Info.B[22] = (byte)(0);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A dependant qualifies only when all of these hold, checked left to right with
        /// short-circuiting: B[1] is one of the nine listed dependant types; FindAge on the date in
        /// [1] gives under 18; that date is not after EndOfTaxYear; [25] exceeds 80 percent of
        /// ([10] + [24] − [45]); and [23] is positive. For example, [10]=3000, [24]=2000 and
        /// [45]=1000 give 4000, whose 80 percent is 3200, so [25] must be above 3200.
        /// </summary>
        public static bool ScheduleAUnder18InPostSecondary_TP1APartAValidDep(TSingleGroup dependant)
        {
            bool result = default(bool);

            result = SetUtil.IsIn((TDependantType)dependant.B[1], new TDependantType[] {
                TDependantType.dtSon,
                TDependantType.dtDaughter,
                TDependantType.dtGrandchild,
                TDependantType.dtBrother,
                TDependantType.dtSister,
                TDependantType.dtNephew,
                TDependantType.dtNiece,
                TDependantType.dtSonInLaw,
                TDependantType.dtDaughterInLaw
            }) && MathUtil.FindAge(TaxConstants.EndOfTaxYear, dependant[1], 18) < 18M && dependant[1] <= (decimal)(TaxConstants.EndOfTaxYear) && dependant[25] > MathUtil.CDollar(MathUtil.CFindPos(dependant.NCSum(new int[] { 10, 24 }) - dependant[45]) * 0.8M) && dependant[23] > 0.0M;
            return result;
        }

        public static void ScheduleAUnder18InPostSecondary(T12011Client T1Client)
        {
            int i = default(int);
            int j = default(int);
            TSingleGroup dependantGrp = default(TSingleGroup);
            TSingleGroup aDepGrp = default(TSingleGroup);

            // Walks backwards so DeleteGroup does not shift rows not yet visited. A row is dropped
            // when its linked dependant fails the test, or when it has no link and B[2] is 1, the
            // mark the fill step below puts on rows it writes. Unlinked rows without that mark are
            // kept.
            for (i = T1Client.TP1SAMinorDepenTable.GroupCount - 1; i >= 0; i--)
            {
                aDepGrp = T1Client.TP1SAMinorDepenTable[i];
                dependantGrp = aDepGrp.FindLinkSingle(T1Client.T1DependantTable);
                if ((((dependantGrp != null) && !ScheduleAUnder18InPostSecondary_TP1APartAValidDep(dependantGrp)) || ((dependantGrp == null) && (aDepGrp.PeekB(2) == 1))))
                {
                    T1Client.TP1SAMinorDepenTable.DeleteGroup(i);
                }
            }

            // Second pass, in dependant order. An already linked row is reused; failing that, the
            // first unlinked row is cleared and relinked; failing that, a new linked row is
            // created.
            for (i = 0; i < T1Client.T1DependantTable.GroupCount; i++)
            {
                dependantGrp = T1Client.T1DependantTable[i];
                aDepGrp = null;
                if (ScheduleAUnder18InPostSecondary_TP1APartAValidDep(dependantGrp))
                {
                    aDepGrp = dependantGrp.FindLinkSingle(T1Client.TP1SAMinorDepenTable);
                    if ((aDepGrp == null))
                    {
                        // The first unlinked row left by the pass above, necessarily one without
                        // the B[2] mark, is taken over and its contents cleared before linking.
                        for (j = 0; j < T1Client.TP1SAMinorDepenTable.GroupCount; j++)
                        {
                            if ((T1Client.TP1SAMinorDepenTable[j].FindLinkSingle(T1Client.T1DependantTable) == null))
                            {
                                aDepGrp = T1Client.TP1SAMinorDepenTable[j];
                                aDepGrp.Clear();
                                aDepGrp.AddLink(dependantGrp);
                                break;
                            }
                        }
                    }

                    // When the table already has six rows and none is free, the dependant gets no
                    // row, aDepGrp stays null and nothing is written for it.
                    if ((aDepGrp == null) && (T1Client.TP1SAMinorDepenTable.GroupCount < 6))
                    {
                        aDepGrp = T1TaxUtil.CreateLink(dependantGrp, T1Client.TP1SAMinorDepenTable);
                    }

                }

                // aDepGrp is reset to null for every dependant, so only qualifying dependants that
                // obtained a row reach this block.
                if ((aDepGrp != null))
                {
                    // Marks the row as generated, which lets the first pass delete it on a later
                    // run once its dependant link is gone.
                    aDepGrp.B[2] = (byte)(1);
                    // The three text fields are copied in reverse: dependant S[2], S[1], S[0] go
                    // to row S[0], S[1], S[2].
                    aDepGrp.S[0] = dependantGrp.S[2];
                    aDepGrp.S[1] = dependantGrp.S[1];
                    aDepGrp.S[2] = dependantGrp.S[0];
                    aDepGrp[0] = dependantGrp[1];
                    aDepGrp.B[0] = dependantGrp.B[1];
                    // [1] is the dependant's [25], capped at TP1ScheduleAMinorDependantMax.
                    aDepGrp[1] = MathUtil.CFindMin(dependantGrp[25], TaxConstants.TP1ScheduleAMinorDependantMax);
                    aDepGrp[2] = dependantGrp[24];
                    aDepGrp[4] = dependantGrp[10];
                    aDepGrp[5] = aDepGrp.NCSum(new int[] { 2, 4 });
                    aDepGrp[6] = dependantGrp[45];
                    // Must follow the assignments of [5] and [6], since it reads both. Placed
                    // earlier, it would use values left from a previous run.
                    aDepGrp[3] = MathUtil.CFindPos(aDepGrp[5] - aDepGrp[6]);
                    aDepGrp[7] = MathUtil.CDollar(aDepGrp[3] * TaxConstants.TP1ScheduleAPartARate);
                    // The amount by which [1] exceeds [7] (through CFindPos), scaled by the
                    // dependant's percentage. For example, [1]=2000, [7]=500 and [23]=50 give 1500
                    // × 0.5 = 750.
                    aDepGrp[8] = MathUtil.CDollar(MathUtil.CFindPos(aDepGrp[1] - aDepGrp[7]) * (dependantGrp[23] / 100M));
                    // B[1] is filled by looking up, in EDIRelation, the dependant type just copied
                    // into B[0].
                    aDepGrp.B[1] = EDIRelation[aDepGrp.B[0]];
                }
            }
        }

        /// <summary>
        /// Qualifies on FindAge giving 18 or more and a positive [49]. Unlike the under-18 test,
        /// dependant type and percentage are not checked.
        /// </summary>
        public static bool ScheduleAOver18InPostSecondary_TP1APartBValidDep(TSingleGroup aDependant)
        {
            bool result = default(bool);

            result = MathUtil.FindAge(TaxConstants.EndOfTaxYear, aDependant[1], 17) >= 18M && aDependant[49] > 0M;
            return result;
        }

        /// <summary>
        /// Same two-pass rebuild as ScheduleAUnder18InPostSecondary, applied to TP1SATransferTable.
        /// Rows carry only the identity fields and the dependant's [49].
        /// </summary>
        public static void ScheduleAOver18InPostSecondary(T12011Client T1Client)
        {
            int i = default(int);
            int j = default(int);
            TSingleGroup dependantGrp = default(TSingleGroup);
            TSingleGroup aDepGrp = default(TSingleGroup);

            for (i = T1Client.TP1SATransferTable.GroupCount - 1; i >= 0; i--)
            {
                aDepGrp = T1Client.TP1SATransferTable[i];
                dependantGrp = aDepGrp.FindLinkSingle(T1Client.T1DependantTable);
                if ((((dependantGrp != null) && !ScheduleAOver18InPostSecondary_TP1APartBValidDep(dependantGrp)) || ((dependantGrp == null) && (aDepGrp.PeekB(2) == 1))))
                {
                    T1Client.TP1SATransferTable.DeleteGroup(i);
                }
            }

            for (i = 0; i < T1Client.T1DependantTable.GroupCount; i++)
            {
                dependantGrp = T1Client.T1DependantTable[i];
                aDepGrp = null;
                if (ScheduleAOver18InPostSecondary_TP1APartBValidDep(dependantGrp))
                {
                    aDepGrp = dependantGrp.FindLinkSingle(T1Client.TP1SATransferTable);
                    if ((aDepGrp == null))
                    {
                        for (j = 0; j < T1Client.TP1SATransferTable.GroupCount; j++)
                        {
                            if ((T1Client.TP1SATransferTable[j].FindLinkSingle(T1Client.T1DependantTable) == null))
                            {
                                aDepGrp = T1Client.TP1SATransferTable[j];
                                aDepGrp.Clear();
                                aDepGrp.AddLink(dependantGrp);
                                break;
                            }
                        }
                    }

                    if ((aDepGrp == null) && (T1Client.TP1SATransferTable.GroupCount < 6))
                    {
                        aDepGrp = T1TaxUtil.CreateLink(dependantGrp, T1Client.TP1SATransferTable);
                    }

                }

                if ((aDepGrp != null))
                {
                    // The same B[2] mark that the first pass uses to remove unlinked generated
                    // rows.
                    aDepGrp.B[2] = (byte)(1);
                    aDepGrp.S[0] = dependantGrp.S[2];
                    aDepGrp.S[1] = dependantGrp.S[1];
                    aDepGrp.S[2] = dependantGrp.S[0];
                    aDepGrp[0] = dependantGrp[1];
                    aDepGrp.B[0] = dependantGrp.B[1];
                    aDepGrp[1] = dependantGrp[49];
                    aDepGrp.B[1] = EDIRelation[aDepGrp.B[0]];
                }
            }
        }

        /// <summary>
        /// Qualifies on a positive [51] alone.
        /// </summary>
        public static bool ScheduleATuitionTransfer_IsTP1APartDValidDep(TSingleGroup aDependant)
        {
            bool result = default(bool);

            result = aDependant[51] > 0.00M;
            return result;
        }

        /// <summary>
        /// Same pattern for TP1SASectionDTable, with two differences: the first pass drops an
        /// unlinked row when its B[1] is 0 instead of when B[2] is 1, and the fill step never sets
        /// B[2].
        /// </summary>
        public static void ScheduleATuitionTransfer(T12011Client T1Client)
        {
            int i = default(int);
            int j = default(int);
            TSingleGroup dependantGrp = default(TSingleGroup);
            TSingleGroup aDepGrp = default(TSingleGroup);

            for (i = T1Client.TP1SASectionDTable.GroupCount - 1; i >= 0; i--)
            {
                aDepGrp = T1Client.TP1SASectionDTable[i];
                dependantGrp = aDepGrp.FindLinkSingle(T1Client.T1DependantTable);
                // B[1] is written by the fill step from EDIRelation. An unlinked row is therefore
                // kept only while that code is nonzero.
                if ((((dependantGrp != null) && !ScheduleATuitionTransfer_IsTP1APartDValidDep(dependantGrp)) || ((dependantGrp == null) && (aDepGrp.PeekB(1) == 0))))
                {
                    T1Client.TP1SASectionDTable.DeleteGroup(i);
                }
            }

            for (i = 0; i < T1Client.T1DependantTable.GroupCount; i++)
            {
                dependantGrp = T1Client.T1DependantTable[i];
                aDepGrp = null;
                if (ScheduleATuitionTransfer_IsTP1APartDValidDep(dependantGrp))
                {
                    aDepGrp = dependantGrp.FindLinkSingle(T1Client.TP1SASectionDTable);
                    if ((aDepGrp == null))
                    {
                        for (j = 0; j < T1Client.TP1SASectionDTable.GroupCount; j++)
                        {
                            if ((T1Client.TP1SASectionDTable[j].FindLinkSingle(T1Client.T1DependantTable) == null))
                            {
                                aDepGrp = T1Client.TP1SASectionDTable[j];
                                aDepGrp.Clear();
                                aDepGrp.AddLink(dependantGrp);
                                break;
                            }
                        }
                    }

                    if ((aDepGrp == null) && (T1Client.TP1SASectionDTable.GroupCount < 6))
                    {
                        aDepGrp = T1TaxUtil.CreateLink(dependantGrp, T1Client.TP1SASectionDTable);
                    }

                }

                if ((aDepGrp != null))
                {
                    aDepGrp.S[0] = dependantGrp.S[2];
                    aDepGrp.S[1] = dependantGrp.S[1];
                    aDepGrp.S[2] = dependantGrp.S[0];
                    aDepGrp[0] = dependantGrp[1];
                    aDepGrp.B[0] = dependantGrp.B[1];
                    // Carries the same [51] that made the dependant qualify, so every row written
                    // here holds a positive amount.
                    aDepGrp[1] = dependantGrp[51];
                    aDepGrp.B[1] = EDIRelation[aDepGrp.B[0]];
                }
            }
        }


        /// <summary>
        /// Sets each of ClientB's dependant percentages in [23] to 100 minus ClientA's at the same
        /// position, through CFindMax against 0. ClientB's table is indexed with ClientA's
        /// positions, so it must have at least as many rows.
        /// </summary>
        public static void CalcScheduleAPercentage(T12011Client T1Client, T12011Client T1Spouse)
        {
            int i = default(int);
            T12011Client ClientA = default(T12011Client);
            T12011Client ClientB = default(T12011Client);

            // The Changes values of the spouse's three dependant groups are ORed before the 64 bit
            // is tested. A change in any one of them makes the spouse the source and the client
            // the target.
            if ((((int)(((TPrimativeGroup)T1Spouse.T1DependantTable).Changes | ((TPrimativeGroup)T1Spouse.T1Dependant).Changes | ((TPrimativeGroup)T1Spouse.T1ChildCareExpenseTable).Changes) & 64) != 0))
            {
                ClientA = T1Spouse;
                ClientB = T1Client;
            }
            else
            {
                ClientA = T1Client;
                ClientB = T1Spouse;
            }

            for (i = 0; i < ClientA.T1DependantTable.GroupCount; i++)
            {
                TSingleGroup dependantAGroup = ClientA.T1DependantTable[i];
                TSingleGroup dependantBGroup = ClientB.T1DependantTable[i];
                // Writes only when the value differs. For example, a source of 70 gives 30, and a
                // source above 100 gives 0.
                if ((dependantBGroup.PeekR(23) != MathUtil.CFindMax(100M - dependantAGroup[23], 0M)))
                {
                    StructUtil.InitializeValues(MathUtil.CFindMax(100M - dependantAGroup[23], 0M), new StructUtil.TValueRef[] { StructUtil.ValueRef(dependantBGroup, 23) });
                }
            }
        }

        /// <summary>
        /// Also sets Reduction through ref, before any test, so it changes even when the dependant
        /// fails. When FindAge with argument 0 gives exactly 18, Reduction is the base amount ×
        /// FindMonth of the date in [1] / 12 (month 4 gives 4/12 of the base); otherwise it is 0.
        /// </summary>
        public static bool ScheduleAOtherDependants_TP1APartCValidDep(TSingleGroup aDependant, ref decimal Reduction)
        {
            decimal decAge = 0M;

            decAge = MathUtil.FindAge(TaxConstants.EndOfTaxYear, aDependant[1], 0);

            if ((decAge == (18)))
            {
                Reduction = MathUtil.CDollar(MathUtil.CMulDiv(TaxConstants.TP1ScheduleAOtherDependantsBaseAmount, MathUtil.FindMonth(aDependant[1]), 12M));
            }
            else
            {
                Reduction = 0M;
            }

            // Qualifies when all of these hold: FindAge with argument 17 gives 18 or more; the
            // rated ([10] + [24] − [45]) plus Reduction stays under the base amount; [23] is
            // positive; [49] and [52] are empty; and B[0] is 1. A positive [49], which qualifies a
            // dependant for TP1SATransferTable, is not empty, so such a dependant is kept out of
            // this table.
            return MathUtil.FindAge(TaxConstants.EndOfTaxYear, aDependant[1], 17) >= 18M && MathUtil.CDollar(MathUtil.CFindPos(aDependant.NCSum(new int[] { 10, 24 }) - aDependant[45]) * TaxConstants.TP1ScheduleAPartCRate) + (decimal)Reduction < TaxConstants.TP1ScheduleAOtherDependantsBaseAmount && aDependant[23] > 0.0M && aDependant.IsEmptyIncludes(new int[] { 49, 52 }, new int[] { }, new int[] { }) && aDependant.B[0] == (byte)(1);
        }

        public static void ScheduleAOtherDependants(T12011Client T1Client)
        {
            int i = default(int);
            decimal Reduction = 0M;
            TSingleGroup dependantGrp = default(TSingleGroup);
            TSingleGroup aDepGrp = default(TSingleGroup);

            Reduction = 0M;
            // This pass also calls the test, which overwrites Reduction. The value left behind is
            // replaced by the second pass before any row uses it.
            for (i = T1Client.TP1SAOtherTable.GroupCount - 1; i >= 0; i--)
            {
                aDepGrp = T1Client.TP1SAOtherTable[i];
                dependantGrp = aDepGrp.FindLinkSingle(T1Client.T1DependantTable);
                if ((((dependantGrp != null) && !ScheduleAOtherDependants_TP1APartCValidDep(dependantGrp, ref Reduction)) || ((dependantGrp == null) && (aDepGrp.PeekB(2) == 1))))
                {
                    T1Client.TP1SAOtherTable.DeleteGroup(i);
                }
            }

            for (i = 0; i < T1Client.T1DependantTable.GroupCount; i++)
            {
                dependantGrp = T1Client.T1DependantTable[i];
                aDepGrp = null;
                // The Reduction written into the row below comes from this call for the same
                // dependant, so no other call to the test may come between them.
                if (ScheduleAOtherDependants_TP1APartCValidDep(dependantGrp, ref Reduction))
                {
                    aDepGrp = dependantGrp.FindLinkSingle(T1Client.TP1SAOtherTable);
                    if ((aDepGrp == null))
                    {
                        for (int j = 0; j < T1Client.TP1SAOtherTable.GroupCount; j++)
                        {
                            if ((T1Client.TP1SAOtherTable[j].FindLinkSingle(T1Client.T1DependantTable) == null))
                            {
                                aDepGrp = T1Client.TP1SAOtherTable[j];
                                aDepGrp.Clear();
                                aDepGrp.AddLink(dependantGrp);
                                break;
                            }
                        }
                    }

                    if ((aDepGrp == null) && (T1Client.TP1SAOtherTable.GroupCount < 6))
                    {
                        aDepGrp = T1TaxUtil.CreateLink(dependantGrp, T1Client.TP1SAOtherTable);
                    }
                }

                if ((aDepGrp != null))
                {
                    // Unlike the other tables, text fields are copied in the same order, and the
                    // dependant type goes into B[1] with the EDIRelation code in B[0].
                    aDepGrp.B[2] = (byte)(1);
                    aDepGrp.S[2] = dependantGrp.S[2];
                    aDepGrp.S[1] = dependantGrp.S[1];
                    aDepGrp.S[0] = dependantGrp.S[0];
                    aDepGrp[1] = dependantGrp[1];
                    aDepGrp.B[1] = dependantGrp.B[1];
                    aDepGrp[2] = TaxConstants.TP1ScheduleAOtherDependantsBaseAmount;
                    aDepGrp[10] = Reduction;
                    // Worked figures: [11] is the base less Reduction. With [5]=1000, [12]=4000
                    // and [14]=1000, [15] is 4000 and [16] is 4000 × TP1ScheduleAPartCRate. If
                    // [11] − [16] comes to 1500 and [23] is 50, [7] becomes 750.
                    aDepGrp[11] = MathUtil.CFindPos(aDepGrp[2] - aDepGrp[10]);
                    aDepGrp[5] = dependantGrp[24];
                    aDepGrp[12] = dependantGrp[10];
                    aDepGrp[13] = aDepGrp.NCSum(new int[] { 5, 12 });
                    aDepGrp[14] = dependantGrp[45];
                    aDepGrp[15] = MathUtil.CFindPos(aDepGrp[13] - aDepGrp[14]);
                    aDepGrp[16] = MathUtil.CDollar(aDepGrp[15] * TaxConstants.TP1ScheduleAPartCRate);
                    aDepGrp[7] = MathUtil.CDollar(MathUtil.CFindPos(aDepGrp[11] - aDepGrp[16]) * MathUtil.CSafeDivide(dependantGrp[23], 100M));
                    aDepGrp.B[0] = EDIRelation[aDepGrp.B[1]];
                }
            }

            // The loop reads rows 0 to 2 directly, relying on CheckGroup(2) to leave at least
            // three rows. Any of them with an empty [2] gets the base amount, including rows not
            // linked to a dependant.
            T1Client.TP1SAOtherTable.CheckGroup(2);
            for (i = 0; i <= 2; i++)
            {
                if (((TSingleGroup)T1Client.TP1SAOtherTable[i]).PeekR(2) == 0M)
                {
                    ((TSingleGroup)T1Client.TP1SAOtherTable[i]).R[2] = TaxConstants.TP1ScheduleAOtherDependantsBaseAmount;
                }
            }
        }

        /// <summary>
        /// Acts only when TP1Calc.B[2] is above zero. With a spouse, field 5 of each person is
        /// handled together, keyed on both having a positive TP1ScheduleA[1], and field 6 likewise
        /// on TP1ScheduleA[0]. Those amounts are written by DoScheduleATotals, so this reflects the
        /// last totals run.
        /// </summary>
        public static void ScheduleATablesSIN(T12011Client T1Client, T12011Client T1Spouse)
        {
            if (T1Client.TP1Calc.B[2] > 0)
            {
                if (T1Spouse != null)
                {
                    if (T1Client.TP1ScheduleA[1] > 0M && T1Spouse.TP1ScheduleA[1] > 0M)
                    {
                        // S[5] is copied only in this branch. When the condition fails, the flags
                        // change but text copied earlier stays.
                        T1Client.TP1ScheduleA.S[5] = T1Client.T1Info.S[21];
                        T1Spouse.TP1ScheduleA.S[5] = T1Spouse.T1Info.S[21];
                        // Both returns get the same AndOrSF call, -1 with WARN here and -4 with 0
                        // in the else branch, so their flags stay alike.
                        T1Client.TP1ScheduleA.AndOrSF(5, unchecked((ProFileTL.Field.FieldFlags)(-1)), (ProFileTL.Field.FieldFlags)(ProFileTL.Field.FieldFlags.WARN));
                        T1Spouse.TP1ScheduleA.AndOrSF(5, unchecked((ProFileTL.Field.FieldFlags)(-1)), (ProFileTL.Field.FieldFlags)(ProFileTL.Field.FieldFlags.WARN));
                    }
                    else
                    {
                        T1Client.TP1ScheduleA.AndOrSF(5, unchecked((ProFileTL.Field.FieldFlags)(-4)), (ProFileTL.Field.FieldFlags)(0));
                        T1Spouse.TP1ScheduleA.AndOrSF(5, unchecked((ProFileTL.Field.FieldFlags)(-4)), (ProFileTL.Field.FieldFlags)(0));
                    }

                    if (T1Client.TP1ScheduleA[0] > 0M && T1Spouse.TP1ScheduleA[0] > 0M)
                    {
                        T1Client.TP1ScheduleA.S[6] = T1Client.T1Info.S[21];
                        T1Spouse.TP1ScheduleA.S[6] = T1Spouse.T1Info.S[21];
                        T1Client.TP1ScheduleA.AndOrSF(6, unchecked((ProFileTL.Field.FieldFlags)(-1)), (ProFileTL.Field.FieldFlags)(ProFileTL.Field.FieldFlags.WARN));
                        T1Spouse.TP1ScheduleA.AndOrSF(6, unchecked((ProFileTL.Field.FieldFlags)(-1)), (ProFileTL.Field.FieldFlags)(ProFileTL.Field.FieldFlags.WARN));
                    }
                    else
                    {
                        T1Client.TP1ScheduleA.AndOrSF(6, unchecked((ProFileTL.Field.FieldFlags)(-4)), (ProFileTL.Field.FieldFlags)(0));
                        T1Spouse.TP1ScheduleA.AndOrSF(6, unchecked((ProFileTL.Field.FieldFlags)(-4)), (ProFileTL.Field.FieldFlags)(0));
                    }

                }
                else
                {
                    // Without a spouse, both fields get the same -4 call as when either spouse's
                    // amount is zero.
                    T1Client.TP1ScheduleA.AndOrSF(5, unchecked((ProFileTL.Field.FieldFlags)(-4)), (ProFileTL.Field.FieldFlags)(0));
                    T1Client.TP1ScheduleA.AndOrSF(6, unchecked((ProFileTL.Field.FieldFlags)(-4)), (ProFileTL.Field.FieldFlags)(0));
                }

            }
        }

        /// <summary>
        /// Percentages are reconciled first because the under-18 and other-dependant tests and
        /// fills read dependant [23]. Only the client's TP1Calc.B[2] is checked, so a present
        /// spouse's tables are rebuilt whatever the spouse's own flag holds.
        /// </summary>
        public static void DoScheduleA(T12011Client T1Client, T12011Client T1Spouse)
        {
            if (T1Client.TP1Calc.B[2] > 0)
            {
                if (T1Spouse != null)
                {
                    CalcScheduleAPercentage(T1Client, T1Spouse);
                }

                ScheduleAUnder18InPostSecondary(T1Client);
                if (T1Spouse != null)
                {
                    ScheduleAUnder18InPostSecondary(T1Spouse);
                }

                ScheduleAOver18InPostSecondary(T1Client);
                if (T1Spouse != null)
                {
                    ScheduleAOver18InPostSecondary(T1Spouse);
                }

                ScheduleAOtherDependants(T1Client);
                if (T1Spouse != null)
                {
                    ScheduleAOtherDependants(T1Spouse);
                }

                ScheduleATuitionTransfer(T1Client);
                if (T1Spouse != null)
                {
                    ScheduleATuitionTransfer(T1Spouse);
                }
            }
        }

        public static void DoScheduleATotals(T12011Client T1Client, bool Resident)
        {
            if (T1Client.TP1Calc.B[2] > 0)
            {
                // Each total sums one column of its table: [8] of the minor table, [1] of the
                // transfer and section D tables, and [7] of the other table.
                T1Client.TP1ScheduleA[1] = T1Client.TP1SAMinorDepenTable.SumSlips(8);
                T1Client.TP1ScheduleA[2] = T1Client.TP1SATransferTable.SumSlips(1);
                T1Client.TP1ScheduleA[0] = T1Client.TP1SAOtherTable.SumSlips(7);
                T1Client.TP1ScheduleA[34] = T1Client.TP1SASectionDTable.SumSlips(1);

                // Each printing flag is 1 when its table has more than three rows. B[0] is 1 when
                // any of the four flags is.
                T1Client.TP1SAPrinting.B[1] = Convert.ToByte(T1Client.TP1SAMinorDepenTable.GroupCount > 3);
                T1Client.TP1SAPrinting.B[2] = Convert.ToByte(T1Client.TP1SATransferTable.GroupCount > 3);
                T1Client.TP1SAPrinting.B[3] = Convert.ToByte(T1Client.TP1SAOtherTable.GroupCount > 3);
                T1Client.TP1SAPrinting.B[4] = Convert.ToByte(T1Client.TP1SASectionDTable.GroupCount > 3);
                T1Client.TP1SAPrinting.B[0] = Convert.ToByte((Convert.ToByte(T1Client.TP1SAPrinting.B[1] == 1) + Convert.ToByte(T1Client.TP1SAPrinting.B[2] == 1) + Convert.ToByte(T1Client.TP1SAPrinting.B[3] == 1) + Convert.ToByte(T1Client.TP1SAPrinting.B[4] == 1)) > 0);

                // Only residents get an amount. For non-residents it is zeroed, although the
                // tables and totals above are still filled.
                if (Resident)
                {
                    // For either listed bankrupt status, Sum(0, 2) of TP1ScheduleA is prorated
                    // twice, first by T1Calc[4] and then by T1Calc[3] over DaysInYear, with
                    // CDollar after each step.
                    if (new System.Collections.ArrayList(new BankruptStatus[] { BankruptStatus.bsBankruptFull, BankruptStatus.bsBankruptPartial }).Contains((BankruptStatus)T1Client.Bankrupt.B[1]))
                    {
                        T1Client.TP1[107] = MathUtil.CDollar(MathUtil.CDollar(T1Client.TP1ScheduleA.Sum(0, 2) * T1Client.T1Calc[4] / (decimal)(TaxConstants.DaysInYear)) * T1Client.T1Calc[3] / (decimal)(TaxConstants.DaysInYear));
                    }
                    else
                    {
                        // Prorated once by T1Calc[3] over DaysInYear. For example, a sum of 3650
                        // with T1Calc[3]=100 in a 365-day year gives 1000.
                        T1Client.TP1[107] = MathUtil.CDollar(T1Client.TP1ScheduleA.Sum(0, 2) * T1Client.T1Calc[3] / (decimal)(TaxConstants.DaysInYear));
                    }
                }
                else
                {
                    T1Client.TP1[107] = 0M;
                }
            }
        }
    }
}
