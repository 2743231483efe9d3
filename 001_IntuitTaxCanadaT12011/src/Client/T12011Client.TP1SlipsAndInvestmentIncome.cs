/*
 * Static helpers compute TP1 amounts and keep linked rows in step across slip tables. The
 * foreign-table sums pick rows by a case-insensitive country match and convert each amount with a
 * rate stored multiplied by 10000, where zero means no conversion. Several methods walk a source
 * table and find the linked target row with FindLinkSingle, or create one and AddLink it. They
 * then copy or compute values into that row, and drop its links when the source row no longer
 * qualifies. The inventory adjustment writes every result through StructUtil.Spouse2Values,
 * passing both TP1 groups.
 */
using System;

using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.Canada.T1.Util;

namespace Intuit.Tax.Canada.T12011.Client
{
    public partial class T12011Client : Intuit.Tax.Canada.T1.Client.T1Client, ProFileTL.Client.IGPClient, ProFileTL.Client.IGPClientTaxConstants, ProFileTL.Client.IGPClient4, ProFileTL.Client.IGPClient2, ProFileTL.Client.IClientT1013Batch, ProFileTL.Client.IGPClientTP1XMLBuilder
    {
        /// <summary>
        /// Adds Box over every foreign row whose S[2] matches Country and returns 0 when none
        /// match. Example: slip[1] = 12500 gives rate 1.25, so a box of 200 adds CDollar(250).
        /// Country must not be null because ToLower is called on it.
        /// </summary>
        public static decimal SumTP1ForeignBox(T12011Client T1Client, int Box, string Country)
        {
            int x = 0;
            TSingleGroup slip = null;
            decimal result = 0;

            decimal rate;

            for (x = 0; x < T1Client.TP1ForeignTable.GroupCount; x++)
            {
                slip = T1Client.TP1ForeignTable[x];
                if (slip.S[2].ToLower().CompareTo(Country.ToLower()) == 0)
                {
                    // Decimal division keeps the fraction, so 9850 becomes 0.985 and not 0.
                    rate = (slip[1] / 10000);
                    if (rate == 0) rate = 1;
                    // Each row is rounded by CDollar before it is added, so the result is the sum
                    // of rounded amounts.
                    result += MathUtil.CDollar(slip[Box] * (rate));
                }
            }

            return result;
        }

        /// <summary>
        /// Works like SumTP1ForeignBox, but a matching row counts only when at least one box listed
        /// in ConditionArray is positive. An empty ConditionArray therefore makes the result 0.
        /// </summary>
        public static decimal SumFTCForeignBox(T12011Client T1Client, int Box, int[] ConditionArray, string Country)
        {
            int x = 0;
            int y = 0;
            TSingleGroup slip = null;
            decimal result = 0;
            decimal rate;

            for (x = 0; x < T1Client.TP1ForeignTable.GroupCount; x++)
            {
                slip = T1Client.TP1ForeignTable[x];
                if (slip.S[2].ToLower().CompareTo(Country.ToLower()) == 0)
                {
                    rate = (slip[1] / 10000);
                    if (rate == 0) rate = 1;
                    // err is set by any positive condition box and is never cleared for that row;
                    // the loop keeps scanning after the first hit.
                    bool err = false;
                    for (y = 0; y <= ConditionArray.GetUpperBound(0); y++)
                    {
                        if (slip[ConditionArray[y]] > 0)
                        {
                            err = true;
                        }
                    }
                    if (err)
                    {
                        result += MathUtil.CDollar(slip[Box] * (rate));
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Sums R[1] over rows whose S[1] equals one of the six plan codes. The match is exact and
        /// case-sensitive. The amount counts only when the linked slip's B[0] is 1.
        /// </summary>
        public static decimal SumRL2Slip(T12011Client T1Client, TExpandingGroup Table)
        {
            decimal Result = 0;
            int x = 0;
            TSingleGroup RL2Slip;

            for (x = 0; x < Table.GroupCount; x++)
            {
                if (((TSingleGroup)Table[x]).S[1] == "RRSP" || ((TSingleGroup)Table[x]).S[1] == "REER" || ((TSingleGroup)Table[x]).S[1] == "RRIF" || ((TSingleGroup)Table[x]).S[1] == "FERR" || ((TSingleGroup)Table[x]).S[1] == "RPP/DPSP" || ((TSingleGroup)Table[x]).S[1] == "RPA/RPDB")
                {
                    // T4ATable is searched only when no T4RSPTable link exists.
                    RL2Slip = ((TPrimativeGroup)Table[x]).FindLinkSingle(T1Client.T4RSPTable);

                    if (RL2Slip == null) RL2Slip = ((TPrimativeGroup)Table[x]).FindLinkSingle(T1Client.T4ATable);

                    // When a link is found in either of the first two tables, T4RIFTable is never
                    // consulted for this row.
                    if (RL2Slip != null)
                    {
                        if (RL2Slip.B[0] == 1) Result += ((TSingleGroup)Table[x]).R[1];
                    }
                    else
                    {
                        RL2Slip = ((TPrimativeGroup)Table[x]).FindLinkSingle(T1Client.T4RIFTable);

                        if (RL2Slip != null && RL2Slip.B[0] == 1)
                            Result += ((TSingleGroup)Table[x]).R[1];

                        // The extra R[7] is added only for a T4RIF-linked row whose B[0] is 1 and
                        // R[3] is positive, and only while T1Calc[0] is below 65.
                        if ((RL2Slip != null) && T1Client.T1Calc[0] < 65 && RL2Slip.B[0] == 1 && RL2Slip.R[3] > 0)
                            Result += ((TSingleGroup)Table[x]).R[7];
                    }
                }
            }

            return Result;
        }

        public static void MandatoryInventoryAdjustmentTP1(TSingleGroup TP1ChangedInv, TSingleGroup TP1UnchangedInv, TSingleGroup ChangedInv, decimal NetLoss)
        {
            int x = 0;

            // Copies field 39 and every sixth field up to 153, which is 20 fields, straight from
            // ChangedInv.
            for (x = 39; x <= 153; x = x + 6) StructUtil.Spouse2Values(TP1ChangedInv, TP1UnchangedInv, x, ChangedInv[x]);

            // Copies pairs 40/41 through 148/149, which is 19 pairs. The last pair, 154/155, is
            // not copied here.
            for (x = 40; x <= 148; x = x + 6)
            {
                StructUtil.Spouse2Values(TP1ChangedInv, TP1UnchangedInv, x, ChangedInv[x]);
                StructUtil.Spouse2Values(TP1ChangedInv, TP1UnchangedInv, x + 1, ChangedInv[x + 1]);
            }
            //85212
            for (x = 42; x <= 159; x = x + 6)
            {
                // Each pass takes the percentage in field x and derives x+1 and x+2 from fields
                // the earlier loops filled, so these loops must run in this order.
                StructUtil.Spouse2Values(TP1ChangedInv, TP1UnchangedInv, x, ChangedInv[x]);
                // Field 157 is the one row with no copied pair, so it applies the percentage to
                // field 154 alone.
                if (x + 1 == 157) //Added per 82539
                    StructUtil.Spouse2Values(TP1ChangedInv, TP1UnchangedInv, x + 1, MathUtil.CDollar((TP1ChangedInv[x - 3] * TP1ChangedInv[x]) / 100));
                else
                    StructUtil.Spouse2Values(TP1ChangedInv, TP1UnchangedInv, x + 1, MathUtil.CDollar((TP1ChangedInv.Sum(x - 2, x - 1) * TP1ChangedInv[x]) / 100));
                // Field x+2 is the lesser of field x-3 and the amount just computed. For x = 42
                // that is min(field 39, field 43).
                StructUtil.Spouse2Values(TP1ChangedInv, TP1UnchangedInv, x + 2, MathUtil.CFindMin(TP1ChangedInv[x - 3], TP1ChangedInv[x + 1]));
            }
            // Field 0 totals the x+2 column of all 20 rows, fields 44 through 158.
            StructUtil.Spouse2Values(TP1ChangedInv, TP1UnchangedInv, 0, TP1ChangedInv.NCSum(new int[] { 44, 50, 56, 62, 68, 74, 80, 86, 92, 98, 104, 110, 116, 122, 128, 134, 140, 146, 152, 158 }));
            StructUtil.Spouse2Values(TP1ChangedInv, TP1UnchangedInv, 1, ChangedInv[1]);
            // Field 2 is the sum of fields 0 and 1, so fields 0 and 1 must be written before it.
            StructUtil.Spouse2Values(TP1ChangedInv, TP1UnchangedInv, 2, TP1ChangedInv.Sum(0, 1));
            // NetLoss is negated before CFindPos, so a loss held as a negative amount is passed in
            // as a positive figure.
            StructUtil.Spouse2Values(TP1ChangedInv, TP1UnchangedInv, 3, MathUtil.CFindPos(-NetLoss));
            StructUtil.Spouse2Values(TP1ChangedInv, TP1UnchangedInv, 4, MathUtil.CFindMin(TP1ChangedInv[2], TP1ChangedInv[3]));
            StructUtil.Spouse2Values(TP1ChangedInv, TP1UnchangedInv, 10, ChangedInv[10]);
            StructUtil.Spouse2Values(TP1ChangedInv, TP1UnchangedInv, 11, TP1ChangedInv[4]);
            // Field 12 is CFindPos of field 10 minus field 11, and field 11 mirrors field 4 as set
            // above.
            StructUtil.Spouse2Values(TP1ChangedInv, TP1UnchangedInv, 12, MathUtil.CFindPos(TP1ChangedInv[10] - TP1ChangedInv[11]));
            StructUtil.Spouse2Values(TP1ChangedInv, TP1UnchangedInv, 13, ChangedInv[13]); //67961

        }

        public static void SetupTP1Calc_PopulateAddress(T12011Client T1Client, TSingleGroup aT1Info, TSingleGroup aTP1Calc)
        {
            // GetPOBox and GetRR are called only when S[49] has text; otherwise S[0] is just S[7].
            if (!string.IsNullOrEmpty(aT1Info.S[49]))
                aTP1Calc.S[0] = string.Format("{0} {1} {2}", aT1Info.S[7], T1Client.GetPOBox(aT1Info.S[49]), T1Client.GetRR(aT1Info.S[62]));
            else
                aTP1Calc.S[0] = aT1Info.S[7];

            aTP1Calc.S[1] = string.Format("{0} {1}", aT1Info.S[8], aT1Info.S[9]);
            aTP1Calc.S[2] = string.Format("{0} {1} {2}", aTP1Calc.S[0], aTP1Calc.S[1], aT1Info.S[5]);
            aTP1Calc.S[3] = string.Format("{0} {1} {2}", aTP1Calc.S[0], aTP1Calc.S[1], aT1Info.S[10]);
        }

        /// <summary>
        /// Keeps RL8Table in step with T2202ATable, one linked RL8 row per T2202A row that is not
        /// empty at fields 0 and 3.
        /// </summary>
        public static void CalcRL8Table(T12011Client T1Client)
        {
            int x;
            TSingleGroup RL8;

            TExpandingGroup RL8Table = T1Client.RL8Table;
            TExpandingGroup T2202ATable = T1Client.T2202ATable;

            for (x = 0; x < T2202ATable.GroupCount; x++)
            {
                // The link is looked up before the emptiness test so that the else branch can
                // detach an existing RL8 row.
                RL8 = ((TPrimativeGroup)T2202ATable[x]).FindLinkSingle(RL8Table);
                if (!((TSingleGroup)T2202ATable[x]).IsEmptyIncludes(new int[] { 0, 3 }, new int[] { }, new int[] { }))
                {
                    if (RL8 == null)
                    {
                        RL8 = RL8Table.GetBlank();
                        ((TPrimativeGroup)RL8).AddLink((TPrimativeGroup)T2202ATable[x]);
                    }
                    // Only fields 2 and 3 are derived; field 1 of the RL8 row is left as it
                    // stands.
                    RL8[2] = ((TSingleGroup)T2202ATable[x]).R[0];
                    RL8[3] = ((TSingleGroup)T2202ATable[x]).R[3];
                }
                else if (RL8 != null)
                    ((TPrimativeGroup)RL8).RemoveLink((TPrimativeGroup)T2202ATable[x]);
            }

            // The loop runs backwards so that DeleteGroup does not shift rows not yet visited.
            for (x = RL8Table.GroupCount - 1; x >= 0; x--)
            {
                if (((TPrimativeGroup)RL8Table[x]).LinkCount == 0)
                {
                    // An unlinked row is deleted only if field 1 is zero. Otherwise it is kept,
                    // and only its derived fields 2 and 3 are cleared.
                    if (((TSingleGroup)RL8Table[x]).R[1] == 0) RL8Table.DeleteGroup(x);
                    else ((TSingleGroup)RL8Table[x]).ClearReals(new int[] { 2, 3 });
                }
            }

            // Ensures a blank line stays at the end of RL8Table, judged on fields 1, 2 and 3.
            RL8Table.AddBlankLine(new int[] { 1, 2, 3 }, new int[] { }, new int[] { });

        }

        /// <summary>
        /// Links RL15Slip to a Business copy: the one already linked, or else the copy numbered by
        /// fBusiness. If neither exists, nothing changes. When SpouseBusiness is given, the copy
        /// with the same number there is linked too.
        /// </summary>
        public static void CalcTP1Slips_LinkBusiness(TSingleGroup RL15Slip, TMultiSingle Business, TMultiSingle SpouseBusiness, TSingleGroup fBusiness, string FormName)
        {
            TSingleGroup TP1SelfInvestmentTaxable;
            TSingleGroup TP1SpouseInvestmentTaxable;

            TP1SelfInvestmentTaxable = (TSingleGroup)((TPrimativeGroup)RL15Slip).FindLinkSingle(Business);
            if (TP1SelfInvestmentTaxable == null && fBusiness != null)
            {
                TP1SelfInvestmentTaxable = Business[(int)(fBusiness).CopyNo];
                TP1SelfInvestmentTaxable.AddLink(RL15Slip);
            }
            if (SpouseBusiness != null && TP1SelfInvestmentTaxable != null)
            {
                TP1SpouseInvestmentTaxable = SpouseBusiness[(int)TP1SelfInvestmentTaxable.CopyNo];
                TP1SpouseInvestmentTaxable.AddLink(RL15Slip);
            }
            else TP1SpouseInvestmentTaxable = null;
            if (TP1SelfInvestmentTaxable != null)
            {
                // Spouse2Bytes sets byte 6 to 1 on both copies.
                // CalcTP1Slips_FindAndRemoveBusinessLink sets it to 2 when unlinking.
                StructUtil.Spouse2Bytes(TP1SelfInvestmentTaxable, TP1SpouseInvestmentTaxable, 6, 1);
                // The label is 1-based: copy index 2 gives FormName followed by "#3".
                RL15Slip.S[4] = string.Format(FormName + "#{0}", TP1SelfInvestmentTaxable.CopyNo + 1);
            }
        }

        /// <summary>
        /// Undoes CalcTP1Slips_LinkBusiness for one slip and does nothing when no Business link
        /// exists.
        /// </summary>
        public static void CalcTP1Slips_FindAndRemoveBusinessLink(TSingleGroup RL15Slip, TMultiSingle Business)
        {
            TSingleGroup TP1SelfInvestmentTaxable;

            TP1SelfInvestmentTaxable = (TSingleGroup)RL15Slip.FindLinkSingle(Business);
            if (TP1SelfInvestmentTaxable != null)
            {
                TP1SelfInvestmentTaxable.RemoveLink(RL15Slip);
                TP1SelfInvestmentTaxable.B[6] = 2;
            }
        }

        /// <summary>
        /// For each RL1 slip with a positive IncomeIndex amount, keeps or chooses a TP_80 copy and
        /// links it. LinkCopyNo is 1-based in the first half, where 0 means none chosen. It is
        /// 0-based once the T2125 search starts.
        /// </summary>
        public static void CalcTP1Slips_LinkToTP80(T12011Client T1Client, int IncomeIndex, int LinkIndex, TRL1StatementType StatementType, TRL1BusinessType BusinessType, TRL1QCStatementType TP80BusinessType)
        {
            int x;
            int LinkCopyNo;
            TSingleGroup RL1Slip;
            TSingleGroup RL15Slip;
            TSingleGroup TP80;

            for (x = 0; x < T1Client.RL1Table.GroupCount; x++)
            {
                RL1Slip = T1Client.RL1Table[x];
                if (RL1Slip.NCSum(new int[] { IncomeIndex }) > 0)
                {
                    RL15Slip = RL1Slip.FindLinkSingle(T1Client.T4ATable);
                    if (RL15Slip != null)
                    {
                        // The copy number is parsed with DelphiStrToIntDef from the text
                        // DelphiSubstring returns from position 7 on. Strings shorter than 8
                        // characters give no copy number.
                        if (RL15Slip.S[LinkIndex].Length >= 8)
                        {
                            LinkCopyNo = StrUtil.DelphiStrToIntDef(StrUtil.DelphiSubstring(RL15Slip.PeekS(LinkIndex), 7, RL15Slip.PeekS(LinkIndex).Length), 0);
                            int FormCopyNo = 0;
                            // FormCopyNo is read only when StatementType is 0. It comes from S[1]
                            // for commission business and from S[3] otherwise.
                            if ((int)StatementType == 0)
                            {
                                if (BusinessType == TRL1BusinessType.rlbtCommission)
                                {
                                    if (RL15Slip.S[1].Length >= 8)
                                    {
                                        FormCopyNo = StrUtil.DelphiStrToIntDef(StrUtil.DelphiSubstring(RL15Slip.PeekS(1), 7, RL15Slip.PeekS(1).Length), 0);
                                    }
                                }
                                else
                                {
                                    if (RL15Slip.S[3].Length >= 8)
                                    {
                                        FormCopyNo = StrUtil.DelphiStrToIntDef(StrUtil.DelphiSubstring(RL15Slip.PeekS(3), 7, RL15Slip.PeekS(3).Length), 0);
                                    }
                                }
                            }
                            // A number out of range, or one pointing at a TP_80 copy whose B[0] is
                            // not TP80BusinessType, is discarded. A search then follows.
                            if (LinkCopyNo <= 0 || T1Client.TP_80.CopyCount < LinkCopyNo || T1Client.TP_80[LinkCopyNo - 1].PeekB(0) != (int)TP80BusinessType) LinkCopyNo = 0;
                            TP80 = (TSingleGroup)(RL1Slip).FindLinkSingle(T1Client.TP_80);
                            // An existing TP_80 link is dropped unless it is the copy named by
                            // LinkIndex or by FormCopyNo.
                            if (TP80 != null && TP80.CopyNo != LinkCopyNo - 1 && (FormCopyNo == 0 || FormCopyNo - 1 != TP80.CopyNo)) RL1Slip.RemoveLink(TP80);
                        }
                        else LinkCopyNo = 0;
                    }
                    else
                    {
                        TP80 = (TSingleGroup)(RL1Slip).FindLinkSingle(T1Client.TP_80);
                        if (TP80 != null && TP80.PeekB(0) == (int)TP80BusinessType)
                        {
                            // An existing link of the right type is kept, converted to the 1-based
                            // form.
                            LinkCopyNo = TP80.CopyNo + 1;
                        }
                        else
                        {
                            LinkCopyNo = 0;
                            if (TP80 != null) RL1Slip.RemoveLink(TP80);
                        }
                    }
                    if (LinkCopyNo > 0)
                    {
                        RL1Slip.AddLink(T1Client.TP_80[LinkCopyNo - 1]);
                    }
                    else
                    {
                        // Finds the first T2125 copy that has an owner row with nonzero R[0], has
                        // B[3] of 0, and matches both BusinessType and StatementType.
                        while (LinkCopyNo < (int)(T1Client.T2125).CopyCount && ((T1Client.T2125Owners[LinkCopyNo].GroupCount == 0) || ((T1Client.T2125Owners[LinkCopyNo][0].R[0]) == 0) || ((T1Client.T2125[LinkCopyNo].B[3] != 0) || (T1Client.T2125[LinkCopyNo].B[2] != (int)BusinessType || T1Client.T2125[LinkCopyNo].B[4] != (int)StatementType))))
                        {
                            LinkCopyNo++;
                        }

                        if (LinkCopyNo >= (T1Client.T2125).CopyCount)
                        {
                            // When no copy qualifies, a new one is added with f_auto. It gets two
                            // owner rows, the first with R[0] set to 1, and B[2] and B[4] set to
                            // the requested types.
                            LinkCopyNo = T1Client.T2125.AddCombination(ProFileTL.Field.FieldFlags.f_auto);
                            T1Client.T2125Owners[LinkCopyNo].GroupCount = 2;
                            T1Client.Debugging = false;
                            T1Client.T2125Owners[LinkCopyNo][0].R[0] = 1;
                            T1Client.Debugging = true;

                            StructUtil.InitializeBooleans((int)BusinessType, new StructUtil.TValueRef[] { StructUtil.ValueRef(T1Client.T2125[LinkCopyNo], 2) });
                            StructUtil.InitializeBooleans((int)StatementType, new StructUtil.TValueRef[] { StructUtil.ValueRef(T1Client.T2125[LinkCopyNo], 4) });
                        }

                        // The same index addresses TP_80 and T2125, so the two must keep matching
                        // copy numbers.
                        RL1Slip.AddLink(T1Client.TP_80[LinkCopyNo]);
                        // Guarantees at least two owner rows without shrinking a larger list.
                        T1Client.T2125Owners[LinkCopyNo].GroupCount = MathUtil.IFindMax(2, T1Client.T2125Owners[LinkCopyNo].GroupCount);
                    }
                }
            }
        }

        /// <summary>
        /// Writes each RL row's taxable and actual totals into its linked InvestTable row, scaled
        /// by the rate and percentage. Example: a taxable box of 1000, GrossUp 1.5, Percent field
        /// 50 and no exchange gives Invest[0] = 750.
        /// </summary>
        public static void CalcTP1InvestmentIncome_ShareInvestmentInfo(T12011Client T1Client, TExpandingGroup RLTable, TExpandingGroup InvestTable,
            int[] Taxable, int[] Actual, int Percent, int Exchange, decimal GrossUp, bool CanBeNegative)
        {
            int x;
            int y;
            decimal TaxableTotal;
            decimal ActualTotal;
            decimal PercentUse;
            decimal Rate;
            string S;
            TSingleGroup RL1;
            TSingleGroup Invest;

            for (x = 0; x < RLTable.GroupCount; x++)
            {
                RL1 = RLTable[x];
                TaxableTotal = 0;
                // The taxable total is scaled by GrossUp before the exchange rate and percentage
                // are applied.
                for (y = 0; y <= Taxable.GetUpperBound(0); y++) TaxableTotal += RL1[Taxable[y]] * GrossUp;
                ActualTotal = 0;
                for (y = 0; y <= Actual.GetUpperBound(0); y++) ActualTotal += RL1[Actual[y]];
                // A negative Percent index means 100 percent is used.
                if (Percent >= 0) PercentUse = RL1[Percent];
                else PercentUse = 100;
                // A row qualifies only when the percentage is positive and some total is positive.
                // A negative taxable total also qualifies, but only when CanBeNegative is set.
                if (((TaxableTotal > 0) || (ActualTotal > 0) || (CanBeNegative && (TaxableTotal < 0))) && (PercentUse > 0))
                {
                    Invest = RL1.FindLinkSingle(InvestTable);
                    // A missing investment row is created through LinkToNonEditDualTable with
                    // f_ext.
                    if (Invest == null) Invest = LinkToNonEditDualTable(RL1, InvestTable, ProFileTL.Field.FieldFlags.f_ext);
                    Rate = 1;
                    if (Exchange >= 0)
                        if (RL1[Exchange] != 0) Rate = RL1[Exchange] / 10000;
                    // The flag adjustment on fields 0 and 1 is applied only when more than one
                    // Actual box is summed.
                    if (Actual.GetUpperBound(0) > 0) Invest.AndOrRFList(new int[] { 0, 1 }, unchecked((ProFileTL.Field.FieldFlags)(-1)), ProFileTL.Field.FieldFlags.f_ext);
                    Invest[0] = MathUtil.CDollar(TaxableTotal * Rate * (PercentUse / 100));
                    // With an empty Actual array, Invest[1] is left untouched rather than zeroed.
                    if (Actual.GetUpperBound(0) >= 0)
                    {
                        if (ActualTotal != 0)
                            Invest[1] = MathUtil.CDollar(ActualTotal * Rate * (PercentUse / 100));
                        else Invest[1] = 0;
                    }
                    S = RL1.S[0];
                    // The row label is the RL row's S[0] followed by the text PercentOf builds
                    // from the totals, percentage and rate.
                    Invest.S[0] = S + T1TaxUtil.PercentOf(ActualTotal, TaxableTotal, Convert.ToDouble(PercentUse), Convert.ToDouble(Rate));
                }
                else
                {
                    Invest = ((TPrimativeGroup)RL1).FindLinkSingle(InvestTable);
                    // A row that no longer qualifies keeps its investment row but has all of that
                    // row's links removed.
                    if (Invest != null) ((TPrimativeGroup)Invest).RemoveAllLinks();
                }
            }
        }

        public static void CalcTP1InvestmentIncome_ShareInvestmentInfo(T12011Client T1Client, TExpandingGroup RLTable, TExpandingGroup InvestTable, int[] Taxable, int[] Actual, int Percent, int Exchange, decimal GrossUp)
        {
            // CanBeNegative defaults to false, so negative taxable totals are treated as nothing
            // to report.
            CalcTP1InvestmentIncome_ShareInvestmentInfo(T1Client, RLTable, InvestTable, Taxable, Actual, Percent, Exchange, GrossUp, false);
        }

        public static void CalcTP1InvestmentIncome_ShareInvestmentInfo(T12011Client T1Client, TExpandingGroup RLTable, TExpandingGroup InvestTable, int[] Taxable, int[] Actual, int Percent, int Exchange)
        {
            // GrossUp defaults to 1, leaving the boxes unscaled.
            CalcTP1InvestmentIncome_ShareInvestmentInfo(T1Client, RLTable, InvestTable, Taxable, Actual, Percent, Exchange, 1);
        }

        public static void CalcTP1InvestmentIncome_ShareInvestmentInfo(T12011Client T1Client, TExpandingGroup RLTable, TExpandingGroup InvestTable, int[] Taxable, int[] Actual, int Percent)
        {
            // Exchange -1 means no currency conversion.
            CalcTP1InvestmentIncome_ShareInvestmentInfo(T1Client, RLTable, InvestTable, Taxable, Actual, Percent, -1);
        }

        public static void CalcTP1InvestmentIncome_ShareInvestmentInfo(T12011Client T1Client, TExpandingGroup RLTable, TExpandingGroup InvestTable, int[] Taxable, int[] Actual)
        {
            // Percent -1 means the full 100 percent is used.
            CalcTP1InvestmentIncome_ShareInvestmentInfo(T1Client, RLTable, InvestTable, Taxable, Actual, -1);
        }

        /// <summary>
        /// Copies the listed real, string and byte fields from each federal row into the linked TP1
        /// row at the same indices. A TP1 row is added and linked when none exists, and empty index
        /// arrays copy nothing.
        /// </summary>
        public static void CalcTP1InvestmentIncome_ShareDualTableInputs(TExpandingGroup FederalTable, TExpandingGroup TP1Table, int[] Reals, int[] strings, int[] bytes)
        {
            int z = 0;
            int y;
            TSingleGroup Schedule3Slip;
            TSingleGroup Subsection;

            // The last federal row is never visited, because the loop stops at GroupCount - 2.
            for (z = 0; z <= FederalTable.GroupCount - 2; z++)
            {
                Schedule3Slip = FederalTable[z];
                // Rows with f_ext set on SF[0] are not copied; instead their TP1 row loses all
                // links.
                if ((Schedule3Slip.SF[0] & ProFileTL.Field.FieldFlags.f_ext) != ProFileTL.Field.FieldFlags.f_ext)
                {
                    Subsection = ((TPrimativeGroup)(Schedule3Slip)).FindLinkSingle(TP1Table);
                    if (Subsection == null)
                    {
                        Subsection = TP1Table[TP1Table.AddGroup()];
                        ((TPrimativeGroup)(Schedule3Slip)).AddLink((TPrimativeGroup)(Subsection));
                    }
                    for (y = 0; y <= Reals.GetUpperBound(0); y++)
                        Subsection[Reals[y]] = Schedule3Slip[Reals[y]];
                    for (y = 0; y <= strings.GetUpperBound(0); y++)
                        Subsection.S[strings[y]] = Schedule3Slip.S[strings[y]];
                    for (y = 0; y <= bytes.GetUpperBound(0); y++)
                        Subsection.B[bytes[y]] = Schedule3Slip.B[bytes[y]];
                }
                else
                {
                    Subsection = ((TPrimativeGroup)(Schedule3Slip)).FindLinkSingle(TP1Table);
                    if (Subsection != null) ((TPrimativeGroup)Subsection).RemoveAllLinks();
                }
            }
        }

        /// <summary>
        /// Works like the overload above, but copies each Source index to the Dest index at the
        /// same position. Each Dest array must be at least as long as its Source array.
        /// </summary>
        public static void CalcTP1InvestmentIncome_ShareDualTableInputs(TExpandingGroup FederalTable, TExpandingGroup TP1Table,
            int[] SourceReals, int[] SourceStrings, int[] SourceBytes, int[] DestReals, int[] DestStrings, int[] DestBytes)
        {
            int z = 0;
            int y;
            TSingleGroup Schedule3Slip;
            TSingleGroup Subsection;

            for (z = 0; z <= FederalTable.GroupCount - 2; z++)
            {
                Schedule3Slip = FederalTable[z];
                if ((Schedule3Slip.SF[0] & ProFileTL.Field.FieldFlags.f_ext) != ProFileTL.Field.FieldFlags.f_ext)
                {
                    Subsection = ((TPrimativeGroup)(Schedule3Slip)).FindLinkSingle(TP1Table);
                    if (Subsection == null)
                    {
                        Subsection = TP1Table[TP1Table.AddGroup()];
                        ((TPrimativeGroup)(Schedule3Slip)).AddLink((TPrimativeGroup)(Subsection));
                    }
                    // The loop bound comes from the Source array alone, so extra Dest entries are
                    // ignored.
                    for (y = 0; y <= SourceReals.GetUpperBound(0); y++)
                        Subsection[DestReals[y]] = Schedule3Slip[SourceReals[y]];
                    for (y = 0; y <= SourceStrings.GetUpperBound(0); y++)
                        Subsection.S[DestStrings[y]] = Schedule3Slip.S[SourceStrings[y]];
                    for (y = 0; y <= SourceBytes.GetUpperBound(0); y++)
                        Subsection.B[DestBytes[y]] = Schedule3Slip.B[SourceBytes[y]];
                }
                else
                {
                    Subsection = ((TPrimativeGroup)(Schedule3Slip)).FindLinkSingle(TP1Table);
                    if (Subsection != null) ((TPrimativeGroup)Subsection).RemoveAllLinks();
                }
            }
        }
    }
}
