/*
 * Computes the child care expense worksheet held in T778 for a T12012Client return, then fills
 * age-related credit fields and picks which spouse's medical expense flags are set. T778PartA
 * matches each qualifying dependant to rows of T1ChildCareExpenseTable by name, caps each row's
 * claim, fills T778ExpenseTable and the per-category counts, and derives an income-based limit.
 * T778PartBCD reads those T778 fields, and the spouse's T1[107] when a spouse exists, to set the
 * client's final T1[107]. UnCoupledT778 runs the two in that order and derives the HigherNet
 * argument from T778.B[0]. All methods are static and work only by reading and writing fields of
 * the returns passed in.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Linq;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Engine;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;
using ProFileTL.Field;
using ProFileTL.Group;

using Intuit.Tax.ProfileSupport.Util;

namespace Intuit.Tax.Canada.T12012.Client
{
    public partial class T12012Client
    {
        /// <summary>
        /// Builds one T778ExpenseTable row for each qualifying dependant, in dependant order, and
        /// gives each child care expense row to the first dependant whose name matches it. The
        /// category totals and T778[16], [17], [30]–[38] written here are the inputs T778PartBCD
        /// reads, so this must run first.
        /// </summary>
        public static void T778PartA(T12012Client T1Return, bool a2012FirstLoop)
        {
            decimal age, sumCCE, sumCCEAll;
            decimal tDiffCCEUnder7, tDiffCCEOver7, tDiffCCEDisabled;
            int tCountCCEUnder7, tCountCCEOver7, tCountCCEDisabled;
            int i, count1, count2, rec2;
            decimal iEarnInc, wTotTotal;
            int CCECount;
            // flags marks expense rows already claimed by a dependant, so a later dependant with
            // the same name cannot claim them again. childFlags marks rows claimed by a dependant
            // that also passed the dependantis_child test; both arrays feed the audits at the end.
            bool[] flags = new bool[256];
            bool[] childFlags = new bool[256];
            bool dependantis_son, dependantis_child;
            string DepName;
            string DepSurName;

            CCECount = 0;
            System.Array.Clear(flags, 0, flags.Length);
            System.Array.Clear(childFlags, 0, childFlags.Length);

            iEarnInc = 0;
            tDiffCCEUnder7 = 0;
            tDiffCCEOver7 = 0;
            tDiffCCEDisabled = 0;
            tCountCCEUnder7 = 0;
            tCountCCEOver7 = 0;
            tCountCCEDisabled = 0;

            TSingleGroup depnd;

            count1 = T1Return.T1DependantTable.GroupCount;
            for (i = 0; i < count1; i++)
            {
                depnd = T1Return.T1DependantTable[i];
                // Age is taken at TaxConstants.EndOfTaxYear from depnd[1]; a negative age fails
                // every age test below.
                age = MathUtil.FindAge(TaxConstants.EndOfTaxYear, depnd[1], 21);

                // Sons and daughters qualify when aged 0 to 16 or when depnd.B[4] is set, and for
                // them both flags are always equal.
                if (new ArrayList { TDependantType.dtSon, TDependantType.dtDaughter}.Contains((TDependantType) depnd.B[1]))
                {
                    dependantis_son = (age >= 0 && age <= 16) || depnd.B[4] > 0;
                    dependantis_child = dependantis_son;
                }
                else if (new ArrayList { TDependantType.dtFather, TDependantType.dtMother, TDependantType.dtGrandparent, TDependantType.dtGrandFather, TDependantType.dtGrandMother, TDependantType.dtAunt, TDependantType.dtUncle, TDependantType.dtGreataunt, TDependantType.dtGreatuncle}.Contains((TDependantType) depnd.B[1]))
                {
                    // Parents, grandparents, aunts, uncles and great-aunts or great-uncles never
                    // qualify, so no expense row can be claimed for them.
                    dependantis_son = false;
                    dependantis_child = dependantis_son;
                }
                else
                {
                    //GrandKids, Brother, Sister, Niece, Nephew and anything else.
                    dependantis_son = (age >= 0 && (age <= 16 || depnd.B[4] > 0)) && depnd[2] < TaxConstants.BasicPersonalAmount;
                    // For other relations, the age test is combined with depnd[2] staying below a
                    // limit, and each flag uses a different constant. If depnd[2] lies between
                    // BasicPersonalAmount and TP1NonRefundableCreditBasicAmount, one flag is true
                    // and the other false, so a row can be claimed yet still miss childFlags.
                    dependantis_child = (age >= 0 && (age <= 16 || depnd.B[4] > 0)) && depnd[2] < TaxConstants.TP1NonRefundableCreditBasicAmount;
                }
                

                if (dependantis_son)
                {
                    // CCECount rises only for qualifying dependants, so T778ExpenseTable rows are
                    // filled from 0 with no gaps.
                    T1Return.T778ExpenseTable.CheckGroup(CCECount);
                    TSingleGroup c778e;
                    c778e = T1Return.T778ExpenseTable[CCECount];
                    // The row name joins surname and first name with "<NoName>" as the fallback,
                    // and c778e[0] carries the same depnd[1] used for the age.
                    c778e.S[0] = StrUtil.MakeName(depnd.S[2], depnd.S[1], "", "<NoName>");
                    c778e[0] = depnd[1];

                    //go through ccetable and find those with the T1dependent's name(s)
                    int rec, iCnt2, cceAll;
                    rec = 0;

                    iCnt2 = -1;
                    DepName = depnd.S[1].Trim();
                    // Two match keys: the first name alone, or the first name, one space and the
                    // surname. For S[1] "Ann" and S[2] "Lee", an expense row named "ann" or "ANN
                    // LEE" matches, but "Lee" or "Lee Ann" does not; the row name itself is not
                    // trimmed.
                    DepSurName = (depnd.S[1].Trim() + " " + depnd.S[2].Trim().Trim());
                    count2 = T1Return.T1ChildCareExpenseTable.GroupCount;
                    cceAll = 0;
                    sumCCE = 0;
                    sumCCEAll = 0;
                    
                    while (rec < count2)
                    {
                        TSingleGroup cce;
                        // Rows claimed by an earlier dependant are skipped and keep the cce[2]
                        // computed for that dependant.
                        if (!flags[rec])
                        {
                            cce = T1Return.T1ChildCareExpenseTable[rec];
                            if (DepName.ToLower().CompareTo(cce.S[0].ToLower()) == 0 || DepSurName.ToLower().CompareTo(cce.S[0].ToLower()) == 0)
                            {
                                // A zero cce[0] allows the whole cce[1]. Otherwise cce[1] is
                                // capped at cce[0] times a per-unit constant chosen by depnd.B[3]
                                // first, then age below 7, then age up to 16; older dependants get
                                // 0. Example: age 5 with cce[0] = 10 and cce[1] = 3000 gives
                                // min(10 × ChildCareUnder7Weekly, 3000).
                                if (cce[0] == 0)
                                {
                                    cce[2] = cce[1];
                                }
                                else
                                {
                                    if (depnd.B[3] > 0)
                                    {
                                        cce[2] = MathUtil.CFindMin(cce[0] * TaxConstants.ChildCareDisabledWeekly, cce[1]);
                                    }    
                                    else if (age < 7)
                                    {
                                        cce[2] = MathUtil.CFindMin(cce[0] * TaxConstants.ChildCareUnder7Weekly, cce[1]);
                                    }
                                    else if (age <= 16)
                                    {
                                        cce[2] = MathUtil.CFindMin(cce[0] * TaxConstants.ChildCareOver7Weekly, cce[1]);
                                    }

                                    else
                                    {
                                        cce[2] = 0;
                                    }
                                }
                                // cceAll counts matches, sumCCEAll totals cce[0] and sumCCE totals
                                // the capped amounts; iCnt2 keeps the last matched row for the
                                // single-match description below.
                                cceAll += 1;
                                sumCCEAll += cce[0];
                                sumCCE += cce[2];
                                iCnt2 = rec;
                                flags[rec] = true;
                                if (dependantis_child)
                                {
                                    childFlags[rec] = true;
                                }
                            }
                            else
                            {
                                // An unclaimed row that does not match is zeroed here; a later
                                // dependant that does match overwrites it.
                                cce[2] = 0;
                            }
                        }
                        rec += 1;
                    }
                    //table2
                    T1Return.T1Dependant[1] = T1Return.T1ChildCareExpenseTable.SumSlips(1);
                    T1Return.T1Dependant[2] = T1Return.T1ChildCareExpenseTable.SumSlips(2);

                    string chtmp;

                    // No match leaves the description empty, exactly one copies that row's S[1],
                    // and two or more use the mstSeeDetailsAbove resource string.
                    if (cceAll == 0 || iCnt2 < 0)
                    {
                        chtmp = "";


                    }
                    else if (cceAll == 1)
                    {
                        chtmp = T1Return.T1ChildCareExpenseTable[iCnt2].S[1];
                    }
                    else
                    {
                        chtmp = T1Return.ResourceStrings[T12012Main.mstSeeDetailsAbove];
                    }
                    c778e.S[1] = chtmp;
                    // The cce[0] total is capped at 52; c778e[2] holds the sum of capped amounts.
                    c778e[1] = MathUtil.CFindMin(sumCCEAll, 52);
                    c778e[2] = sumCCE;

                    // depnd.B[3] puts the dependant in the Disabled category whatever the age;
                    // otherwise age below 7 goes to Under7 and every other age, including B[4]
                    // dependants over 16, goes to Over7.
                    if (age < 7 || depnd.B[3] > 0)
                    {
                        if (depnd.B[3] > 0)
                        {
                            tCountCCEDisabled += 1;
                            tDiffCCEDisabled += sumCCE;
                        }
                        else
                        {
                            tCountCCEUnder7 += 1;
                            tDiffCCEUnder7 += sumCCE;
                        }

                    }
                    else
                    {
                        tCountCCEOver7 += 1;
                        tDiffCCEOver7 += sumCCE;
                    }

                    // Amounts for dependants aged 18 or more are also gathered in iEarnInc, which
                    // becomes T778[17].
                    if (age >= 18)
                    {
                        iEarnInc += sumCCE;
                    }

                    CCECount++;
                } //son

                
            }

            T1Return.T1EFILE[36] = tDiffCCEUnder7;
            T1Return.T1EFILE[79] = tDiffCCEDisabled;
            T1Return.T1EFILE[80] = tDiffCCEOver7;
            // Setting GroupCount to CCECount makes the table row count equal to the number of
            // qualifying dependants filled in this pass.
            T1Return.T778ExpenseTable.GroupCount = CCECount;

            // Audits are added only when a2012FirstLoop is true; the T778 figures below are
            // computed on every call.
            if (a2012FirstLoop)
            {
                //audit: ineligible child care expense
                rec2 = 0;
                while (rec2 < T1Return.T1ChildCareExpenseTable.GroupCount)
                {
                    if (!flags[rec2])
                    {
                        // A row with a name or a positive R[1] that no dependant claimed gets
                        // adIneligibleChildCareExpense.
                        if (!string.IsNullOrEmpty(T1Return.T1ChildCareExpenseTable[rec2].S[0]) || T1Return.T1ChildCareExpenseTable[rec2].R[1] > 0)
                        {
                            T1Return.AddAudit(T12012Main.adIneligibleChildCareExpense, 0, rec2);
                        }
                    }

                    if (!childFlags[rec2])
                    {
                        if (!string.IsNullOrEmpty(T1Return.T1ChildCareExpenseTable[rec2].S[0]) || T1Return.T1ChildCareExpenseTable[rec2].R[1] > 0)
                        {
                            // A second audit covers rows not claimed by a dependantis_child
                            // dependant, only when T1Info.B[11] is 6 or row 5 of T2203Income has
                            // R[4] above 0, and T1Info.B[28] is 0. The GroupCount > 5 test keeps
                            // the index 5 read within the table.
                            if (T1Return.T1Info.B[11] == 6 || (T1Return.T2203Income.GroupCount > 5 && T1Return.T2203Income[5].R[4] > 0))
                            {
                                if (T1Return.T1Info.B[28] == 0)
                                {
                                    T1Return.AddAudit2(T12012Main.adIneligibleChildCareExpense, T1Return.T1ChildCareExpenseTable[rec2], 0, 4);
                                }
                            }
                        }
                    }

                    rec2 += 1;

                }
            }

            // T778[16] totals column 2 of T778ExpenseTable, the capped amounts from every
            // dependant row.
            T1Return.T778[16] = T1Return.T778ExpenseTable.SumSlips(2);
            T1Return.T778[17] = MathUtil.CDollar(iEarnInc);
            T1Return.T778[30] = tCountCCEUnder7;
            // Each category's limit is its dependant count times its constant, and T778[34] sums
            // the three. Example: two Under7 and one Over7 dependant give 2 ×
            // ChildCareUnder7Maximum + ChildCareOver7Maximum.
            T1Return.T778[31] = T1Return.T778[30] * TaxConstants.ChildCareUnder7Maximum;
            T1Return.T778[85] = tCountCCEDisabled;
            T1Return.T778[86] = T1Return.T778[85] * TaxConstants.ChildCareDisabledMaximum;
            T1Return.T778[32] = tCountCCEOver7;
            T1Return.T778[33] = T1Return.T778[32] * TaxConstants.ChildCareOver7Maximum;
            T1Return.T778[34] = T1Return.T778.NCSum(31, 33, 86);

            //attention staff!
            //We need to figure out what numbers to switch to if we have negative net incomes... hate to admit that we do it for Alberta and not Canada, but there we are.
            wTotTotal = 0;
            // Each T4 slip adds only the positive part of t4[15] − t4[1]; a slip with 500 and 800
            // adds 0, not −300.
            for (i = T1Return.T4Table.GroupCount - 1; i >= 0; i--)
            {
                TSingleGroup t4;
                t4 = T1Return.T4Table[i];
                wTotTotal = (wTotTotal + (MathUtil.CFindPos(t4[15] - t4[1])));
            }

            T1Return.T778[36] = wTotTotal + T1Return.T1.NCSum(20, 22, 25) + T1Return.T4E[9] + T1Return.T1OtherIncome[49] + T1Return.T4Summary[22] + T1Return.T4ASummary.NCSum(30, 35, 43) + T1Return.T1Calc[10];//I'm still not sure this daamned thing is right!

            // Two-thirds of T778[36], rounded by CDollar; 30000 gives 20000.
            T1Return.T778[37] = MathUtil.CDollar(T1Return.T778[36] * 0.6666666666666666666666666667M);
            // T778[38] is the least of T778[34], [16] and [37], floored at 0. Example: 10000, 6000
            // and 20000 give 6000.
            T1Return.T778[38] = MathUtil.CFindPos(T1Return.T778.NCFindMin(34, 16, 37));
        }


        /// <summary>
        /// Reads the T778 fields set by T778PartA and writes the client's T1[107]. When HigherNet
        /// is false, the spouse's T1[107] lowers this client's amount, so the order in which
        /// spouses are computed affects both results.
        /// </summary>
        public static void T778PartBCD(T12012Client T1Client, bool HigherNet)
        {
            decimal CalcAmt1;

            // With HigherNet, T778[39] and [40] are zero. Otherwise T778[39] takes the spouse's
            // T1[107] when a spouse exists and keeps its previous value when not. T778[40] is the
            // non-negative remainder of T778[38]; 6000 less a spouse amount of 4000 gives 2000.
            if (HigherNet == true)
            {
                T1Client.T778[39] = 0;
                T1Client.T778[40] = 0;
            }
            else
            {
                if (T1Client.Spouse != null)
                {
                    T1Client.T778[39] = ((T12012Client)T1Client.Spouse).T1[107];
                }

                T1Client.T778[40] = MathUtil.CFindPos(T1Client.T778[38] - T1Client.T778[39]);
            }

            // test1 is true when any of T778.B[2] to B[7] is non-zero; every special branch below
            // needs both test1 and HigherNet.
            bool test1 = (T1Client.T778.B[2] + T1Client.T778.B[3] + T1Client.T778.B[4] + T1Client.T778.B[5] + T1Client.T778.B[6] + T1Client.T778.B[7]) > 0;

            if (test1 & HigherNet)
            {
                T1Client.T778[35] = T1Client.T778[34];
            }
            else
            {
                T1Client.T778[35] = 0;
            }

            T1Client.T778[42] = T1Client.T778[34];
            // 2.5% of T778[35], rounded, goes to T778[41], [2] and [4]; 10000 gives 250. T778[1]
            // and [56] then act as multipliers, so T778[1] = 10 makes T778[3] equal 2500.
            StructUtil.AssignValues(new StructUtil.TValueRef[] { StructUtil.ValueRef(T1Client.T778, 41), StructUtil.ValueRef(T1Client.T778, 2), StructUtil.ValueRef(T1Client.T778, 4) }, MathUtil.CDollar(T1Client.T778[35] * 0.025M));

            T1Client.T778[3] = MathUtil.CDollar(T1Client.T778[1] * T1Client.T778[2]);
            T1Client.T778[5] = MathUtil.CDollar(T1Client.T778[56] * T1Client.T778[4]);

            if (test1 & HigherNet)
            {
                // T778[57] keeps the two products only when test1 and HigherNet both hold, and
                // T778[58] is the lesser of T778[38] and that value.
                T1Client.T778[57] = T1Client.T778[3] + T1Client.T778[5];
            }
            else
            {
                T1Client.T778[57] = 0;
            }
            T1Client.T778[58] = MathUtil.CFindMin(T1Client.T778[38], T1Client.T778[57]);
            // The same 2.5% step is repeated on T778[42], which holds T778[34], filling T778[43],
            // [7] and [9] and then the products T778[8], [10] and their sum T778[76].
            StructUtil.AssignValues(new StructUtil.TValueRef[] { StructUtil.ValueRef(T1Client.T778, 43), StructUtil.ValueRef(T1Client.T778, 7), StructUtil.ValueRef(T1Client.T778, 9) }, MathUtil.CDollar(T1Client.T778[42] * 0.025M));

            T1Client.T778[8] = MathUtil.CDollar(T1Client.T778[6] * T1Client.T778[7]);
            T1Client.T778[10] = MathUtil.CDollar(T1Client.T778[75] * T1Client.T778[9]);

            T1Client.T778[76] = T1Client.T778[8] + T1Client.T778[10];

            // T778[77] and T778[80] subtract T778[58] on the test1 and HigherNet path and T778[40]
            // otherwise, both floored at 0.
            if (test1 & HigherNet)
            {
                T1Client.T778[77] = MathUtil.CFindPos(T1Client.T778[16] - T1Client.T778[58]);
            }
            else
            {
                T1Client.T778[77] = MathUtil.CFindPos(T1Client.T778[16] - T1Client.T778[40]);
            }
            T1Client.T778[78] = T1Client.T1Calc[2] + InitialAdjustNetIncome(T1Client);

            // Two-thirds of T778[78], rounded, the same ratio T778PartA applies to T778[36].
            T1Client.T778[79] = MathUtil.CDollar(T1Client.T778[78] * 0.6666666666666666666666666667M);

            if (test1 & HigherNet)
            {
                T1Client.T778[80] = MathUtil.CFindPos(T1Client.T778[34] - T1Client.T778[58]);
            }
            else
            {
                T1Client.T778[80] = MathUtil.CFindPos(T1Client.T778[34] - T1Client.T778[40]);
            }
            T1Client.T778[81] = MathUtil.CFindPos(T1Client.T778[57] - T1Client.T778[37]);

            // CalcAmt1 is the least of T778[76], [77], [79] and [80]; on the test1 and HigherNet
            // path T778[81] also caps it.
            CalcAmt1 = T1Client.T778.NCFindMin(76, 77, 79, 80);

            if (test1 & HigherNet)
            {
                CalcAmt1 = MathUtil.CFindMin(CalcAmt1, T1Client.T778[81]);
            }

            T1Client.T778[82] = CalcAmt1;

            // A positive T778[82] is added to the amount already allowed (T778[58] or T778[40]) to
            // give T778[84]; otherwise both T778[83] and [84] are zero.
            if (T1Client.T778[82] > 0)
            {
                if (test1 & HigherNet)
                {
                    T1Client.T778[83] = T1Client.T778[58];
                }
                else
                {
                    T1Client.T778[83] = T1Client.T778[40];
                }
                T1Client.T778[84] = T1Client.T778[82] + T1Client.T778[83];
            }
            else
            {
                T1Client.T778[83] = 0;
                T1Client.T778[84] = 0;
            }

            // When T778[84] is not positive, the result falls back to T778[58] or T778[40].
            // Example: T778[82] = 0 with HigherNet false and T778[40] = 2000 puts 2000 in T1[107].
            if (T1Client.T778[84] > 0)
            {
                CalcAmt1 = T1Client.T778[84];
            }
            else if (test1 & HigherNet)
            {
                CalcAmt1 = T1Client.T778[58];
            }
            else
            {
                CalcAmt1 = T1Client.T778[40];
            }

            T1Client.T1[107] = MathUtil.CDollar(CalcAmt1);

            // adCompleteS2forChildCare is added only when there is no spouse, T1.B[3] is 1 or 2,
            // test1 holds, the amount is positive, and Schedule2[8] and T1Info.B[6] are both zero.
            if (T1Client.Spouse == null && IsByteInArray(T1Client.T1.B[3], new byte[] { 1, 2 }) && test1 && CalcAmt1 > 0 && T1Client.Schedule2[8] == 0 && T1Client.T1Info.B[6] == 0)
            {
                T1Client.AddAudit(T12012Main.adCompleteS2forChildCare);
            }
        }


        public static void UnCoupledT778(T12012Client T1Client, bool a2012FirstLoop)
        {
            // --------------------------------------------------------------------
            // "UnCoupledT778"
            // Process the uncoupled t778 calculation
            // --------------------------------------------------------------------
            T778PartA(T1Client, a2012FirstLoop);
            // Clears the flag bit with value 4 on T778.BF[0] and the Overridden flag on
            // T778.RF[39]; the values of T778.B[0] and T778[39] are then rewritten below or in
            // T778PartBCD.
            T1Client.T778.BF[0] = T1Client.T778.BF[0] & ~((ProFileTL.Field.FieldFlags)4);
            T1Client.T778.RF[39] = T1Client.T778.RF[39] & ~((ProFileTL.Field.FieldFlags)ProFileTL.Field.FieldFlags.Overridden);
            // Only when T1.B[3] is 1 or 2 is T1Calc[2] compared with another amount. That amount
            // is Schedule2[12] when Schedule2[8] is positive, 0 when T1Info.RF[2] carries
            // Overridden, and T1Info[2] otherwise.
            if (IsByteInArray(T1Client.T1.B[3], new byte[] { 1, 2 }))
            {
                decimal CalcAmt1;
                if (T1Client.Schedule2[8] > 0)
                {
                    CalcAmt1 = T1Client.Schedule2[12];
                }
                else if ((T1Client.T1Info.RF[2] & ProFileTL.Field.FieldFlags.Overridden) == ProFileTL.Field.FieldFlags.Overridden)
                {
                    CalcAmt1 = 0;
                }
                else
                {
                    CalcAmt1 = T1Client.T1Info[2];
                }

                // Convert.ToByte turns the comparison into 1 or 0, so B[0] is 2 when T1Calc[2] is
                // greater and 1 when equal or lower. Example: 50000 against 40000 gives 2, so
                // T778PartBCD gets HigherNet true; B[0] = 0 gives false.
                T1Client.T778.B[0] = (byte)(1 + Convert.ToByte(T1Client.T1Calc[2] > CalcAmt1));
            }
            else
            {
                T1Client.T778.B[0] = 0;
            }

            T778PartBCD(T1Client, (T1Client.T778.B[0] > 1));
        }

        /// <summary>
        /// The credit applies only when T1Calc.B[1] is set, T1Calc[0] is at least 65, and T1Info[4]
        /// is either 0 or a date at which the age from T1Info[3] is 65 or more.
        /// </summary>
        public static void CalcAmountsAfterNetBeforeMedicalOptimization(T12012Client T1Client, T12012Client T1Spouse)
        {
            //Schedule 1, Clawback
            if (Convert.ToBoolean(T1Client.T1Calc.B[1]) && T1Client.T1Calc[0] >= 65 && (T1Client.T1Info[4] == 0 || MathUtil.FindAge(T1Client.T1Info[4], T1Client.T1Info[3], 21) >= 65))
            {
                // The maximum is prorated by T1Calc[3] / DaysInYear; T1Calc[3] equal to DaysInYear
                // gives the full MaximumAgeAmount.
                T1Client.T1OtherCredits[1] = MathUtil.CDollar(TaxConstants.MaximumAgeAmount * T1Client.T1Calc[3] / TaxConstants.DaysInYear);

                // When T1.B[6] is 13 or 16 or T1Info.B[28] is 1 or 4, the income for the clawback
                // comes from WorldIncome[18]. Otherwise it is the positive part of T1[120] plus
                // Bankrupt[10] and [20] minus T1Calc[9]. InitialAdjustNetIncome is added in both
                // cases.
                if (IsByteInArray(T1Client.T1.B[6], new byte[] { 13, 16 }) || IsByteInArray(T1Client.T1Info.B[28], new byte[] { 1, 4 }))
                {
                    T1Client.T1OtherCredits[2] = T1Client.WorldIncome[18] + InitialAdjustNetIncome(T1Client);
                }
                else
                {
                    T1Client.T1OtherCredits[2] = MathUtil.CFindPos(T1Client.T1[120] + T1Client.Bankrupt.NCSum(10, 20) - T1Client.T1Calc[9]) + InitialAdjustNetIncome(T1Client);
                }

            }
            else
            {
                T1Client.T1OtherCredits[1] = 0;
                T1Client.T1OtherCredits[2] = 0;
            }

            // The threshold is prorated like the maximum, and only income above it is clawed back:
            // income 50000 against a threshold of 30000 leaves 20000, times AgeClawbackRate. With
            // both amounts zeroed in the else branch, every later step gives 0.
            T1Client.T1OtherCredits[3] = MathUtil.CDollar(TaxConstants.AgeClawbackMinimum * T1Client.T1Calc[3] / TaxConstants.DaysInYear);
            T1Client.T1OtherCredits[4] = MathUtil.CFindPos(T1Client.T1OtherCredits[2] - T1Client.T1OtherCredits[3]);
            T1Client.T1OtherCredits[5] = MathUtil.CDollar(T1Client.T1OtherCredits[4] * TaxConstants.AgeClawbackRate);

            // The credit net of clawback, floored at 0, is prorated again by T1Calc[4] /
            // DaysInYear and written to both Schedule1[95] and T1OtherCredits[6].
            StructUtil.Assign2Values(T1Client.Schedule1, 95, T1Client.T1OtherCredits, 6, MathUtil.CDollar(MathUtil.CFindPos(T1Client.T1OtherCredits[1] - T1Client.T1OtherCredits[5]) * T1Client.T1Calc[4] / TaxConstants.DaysInYear));


            // Without a spouse, neither of the spouse's Schedule2 fields below is written.
            if (T1Spouse != null)
            {
                T1Spouse.Schedule2[31] = MathUtil.CDollar(T1Client.Schedule1[95]);
            }

            //18. Enter on line 136 of Schedule 1 the amount you calculated in step 16.
            if (T1Spouse != null)
            {
                T1Spouse.Schedule2[4] = MathUtil.CDollar(T1Client.Schedule1[136]);
            }

            //CompleteT2222
            T1Client.T2222[58] = T1Client.T1[120];
            // T2222[58] is a copy of T1[120] and T2222[59] is 20% of it; 40000 gives 8000, and a
            // T2222[57] of 5000 then makes T2222[60] equal 5000. T2222[85] adds T2222[81] and is
            // copied to T1[130].
            T1Client.T2222[59] = MathUtil.CDollar(T1Client.T2222[58] * 0.2M);
            T1Client.T2222[60] = MathUtil.CFindMin(T1Client.T2222[57], T1Client.T2222[59]);
            T1Client.T2222[86] = T1Client.T2222[60];
            T1Client.T2222[87] = T1Client.T2222[81];
            T1Client.T2222[85] = T1Client.T2222[86] + T1Client.T2222[87];
            T1Client.T1[130] = MathUtil.CDollar(T1Client.T2222[85]);
        }

        /// <summary>
        /// Sets T1MedicalExpenses.B[0] to B[3] to 1 on exactly one of the two returns and to 0 on
        /// the other, based on dividend-derived income and on whether net income covers the
        /// adjusted medical total.
        /// </summary>
        public static void CalcMedicalExpensesOptimize(T12012Client T1Client, T12012Client T1Spouse)
        {
            decimal T4DividendTax1, T4DividendTax2;
            // T4DividendTax1 is non-zero only when T1[1] and T1[2] sum to 0, T1Calc[0] is at least
            // 18 and T1Info.B[28] is 0 or 2. It is the positive part of T1[20] + T1[22] less the
            // listed deductions, plus the positive part of each of T1[38], [40], [42], [44] and
            // [46].
            if (T1Client.T1.NCSum(1, 2) == 0 && T1Client.T1Calc[0] >= 18 && IsByteInArray(T1Client.T1Info.B[28], new byte[] { 0, 2 }))
            {
                T4DividendTax1 = MathUtil.CFindPos(T1Client.T1.NCSum(20, 22) - T1Client.T1OtherIncome[5] - T1Client.T1.NCSum(103, 106, 115, 136)) + MathUtil.CFindPos(T1Client.T1[38]) + MathUtil.CFindPos(T1Client.T1[40]) + MathUtil.CFindPos(T1Client.T1[42]) + MathUtil.CFindPos(T1Client.T1[44]) + MathUtil.CFindPos(T1Client.T1[46]);
            }
            else
            {
                T4DividendTax1 = 0;
            }

            // tNetIncome floors the reduced T1[120] at 0, subtracts the Schedule1 sum and floors
            // again. In tAdjustTotal, only the part of fields 0 to 6 above 3% of T1[120] counts:
            // 2000 against 40000 gives 2000 − 1200 = 800.
            decimal tNetIncome = MathUtil.CFindPos(MathUtil.CFindPos(T1Client.T1[120] - T1Client.T1[122] - T1Client.T1[123] - T1Client.T1[124] - T1Client.T1[125]) - T1Client.Schedule1.NCSum(25, 94, 95, 98, 99, 101, 102, 103, 104, 106, 131, 132, 133, 134, 135, 148, 149));
            // The client's three lines 9 − 10, 13 − 14 and 17 − 18 are each capped at 5000, as
            // are the spouse's lines below.
            decimal tAdjustTotal = MathUtil.CFindPos(T1Client.T1MedicalExpenses.NCSum(0, 1, 2, 3, 4, 5, 6) - (T1Client.T1[120] * 0.03M)) + MathUtil.CFindMin(T1Client.T1MedicalExpenses[9] - T1Client.T1MedicalExpenses[10], 5000) + MathUtil.CFindMin(T1Client.T1MedicalExpenses[13] - T1Client.T1MedicalExpenses[14], 5000) + MathUtil.CFindMin(T1Client.T1MedicalExpenses[17] - T1Client.T1MedicalExpenses[18], 5000);

            // The same two figures and dividend amount are built for the spouse from the spouse's
            // own return.
            if (T1Spouse.T1.NCSum(1, 2) == 0 && T1Spouse.T1Calc[0] >= 18 && IsByteInArray(T1Spouse.T1Info.B[28], new byte[] { 0, 2 }))
            {
                T4DividendTax2 = MathUtil.CFindPos(T1Spouse.T1.NCSum(20, 22) - T1Spouse.T1OtherIncome[5] - T1Spouse.T1.NCSum(103, 106, 115, 136)) + MathUtil.CFindPos(T1Spouse.T1[38]) + MathUtil.CFindPos(T1Spouse.T1[40]) + MathUtil.CFindPos(T1Spouse.T1[42]) + MathUtil.CFindPos(T1Spouse.T1[44]) + MathUtil.CFindPos(T1Spouse.T1[46]);
            }
            else
            {
                T4DividendTax2 = 0;
            }

            decimal tNetIncomeSpouse = MathUtil.CFindPos(MathUtil.CFindPos(T1Spouse.T1[120] - T1Spouse.T1[122] - T1Spouse.T1[123] - T1Spouse.T1[124] - T1Spouse.T1[125]) - T1Spouse.Schedule1.NCSum(25, 94, 95, 98, 99, 101, 102, 103, 104, 106, 131, 132, 133, 134, 135, 148, 149));
            decimal tAdjustTotalSpouse = MathUtil.CFindPos(T1Spouse.T1MedicalExpenses.NCSum(0, 1, 2, 3, 4, 5, 6) - (T1Spouse.T1[120] * 0.03M)) + MathUtil.CFindMin(T1Spouse.T1MedicalExpenses[9] - T1Spouse.T1MedicalExpenses[10], 5000) + MathUtil.CFindMin(T1Spouse.T1MedicalExpenses[13] - T1Spouse.T1MedicalExpenses[14], 5000) + MathUtil.CFindMin(T1Spouse.T1MedicalExpenses[17] - T1Spouse.T1MedicalExpenses[18], 5000);

            bool fUseParent;
            // The first test applies when exactly one side's dividend amount reaches
            // Schedule10MinimumIncome and the other's is zero. Then a qualifying client amount
            // with combined T1[120] below Schedule10MaximumFamilyNetIncome sets fUseParent at
            // once.
            if ((T4DividendTax1 >= TaxConstants.Schedule10MinimumIncome && T4DividendTax2 == 0) || (T4DividendTax2 >= TaxConstants.Schedule10MinimumIncome && T4DividendTax1 == 0))
            {
                if (T4DividendTax1 >= TaxConstants.Schedule10MinimumIncome && T1Client.T1[120] + T1Spouse.T1[120] < TaxConstants.Schedule10MaximumFamilyNetIncome)
                {
                    fUseParent = true;
                }
                else if (T1Client.T1[120] < T1Spouse.T1[120])
                {
                    if (tNetIncome >= tAdjustTotal)
                    {
                        fUseParent = true;
                    }
                    else
                    {
                        fUseParent = false;
                    }
                }
                else
                {
                    if (tNetIncomeSpouse >= tAdjustTotalSpouse)
                    {
                        fUseParent = false;
                    }
                    else
                    {
                        fUseParent = true;
                    }
                }
            }
            else if (T1Client.T1[120] < T1Spouse.T1[120])
            {
                if (tNetIncome >= tAdjustTotal)
                {
                    fUseParent = true;
                }
                else
                {
                    fUseParent = false;
                }
            }
            else
            {
                if (tNetIncomeSpouse >= tAdjustTotalSpouse)
                {
                    fUseParent = false;
                }
                else
                {
                    fUseParent = true;
                }
            }

            //0  Line 208
            //1  Line 215
            //2  Line 236

            T1Client.T1MedicalExpenses.AndOrBFList(new int[] { 0, 1, 2, 3 }, ~(ProFileTL.Field.FieldFlags)0, ProFileTL.Field.FieldFlags.Overridden);

            // Both returns' fields 0 to 3 go through AndOrBFList with an all-ones mask and the
            // Overridden flag before their B values are rewritten below.
            if (T1Spouse != null)
            {
                T1Spouse.T1MedicalExpenses.AndOrBFList(new int[] { 0, 1, 2, 3 }, ~(ProFileTL.Field.FieldFlags)0, ProFileTL.Field.FieldFlags.Overridden);
            }

            // fUseParent true puts 1 in the spouse's flags and 0 in the client's; false does the
            // reverse.
            if (fUseParent)
            {
                T1Client.T1MedicalExpenses.B[0] = 0;
                T1Client.T1MedicalExpenses.B[1] = 0;
                T1Client.T1MedicalExpenses.B[2] = 0;
                T1Client.T1MedicalExpenses.B[3] = 0;
                T1Spouse.T1MedicalExpenses.B[0] = 1;
                T1Spouse.T1MedicalExpenses.B[1] = 1;
                T1Spouse.T1MedicalExpenses.B[2] = 1;
                T1Spouse.T1MedicalExpenses.B[3] = 1;
            }
            else
            {
                T1Spouse.T1MedicalExpenses.B[0] = 0;
                T1Spouse.T1MedicalExpenses.B[1] = 0;
                T1Spouse.T1MedicalExpenses.B[2] = 0;
                T1Spouse.T1MedicalExpenses.B[3] = 0;
                T1Client.T1MedicalExpenses.B[0] = 1;
                T1Client.T1MedicalExpenses.B[1] = 1;
                T1Client.T1MedicalExpenses.B[2] = 1;
                T1Client.T1MedicalExpenses.B[3] = 1;
            }
        }

    }
}
