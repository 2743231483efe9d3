/*
 * Keeps secondary records in the client data in step with their source records.
 * CalcTP1Slips_LinkToTP80 walks every RL1Table group that has an amount in a given field and links
 * it to one TP_80 copy: first one named by the linked T4ATable group, then one it is already
 * linked to, then the first T2125 copy that matches, creating a new T2125 copy when none matches.
 * CalcTP1InvestmentIncome_ShareInvestmentInfo turns each RLTable group into a linked InvestTable
 * line holding taxable and actual amounts, scaled by gross-up, exchange rate and percentage. Its
 * shorter overloads fill in defaults and end in the full version. The two
 * CalcTP1InvestmentIncome_ShareDualTableInputs overloads copy chosen fields from each live federal
 * group into its linked TP1 line and unlink the line when the federal group is flagged deleted.
 */
using System;
using ProFileTL.Client;
using ProFileTL.Field;
using ProFileTL.Group;
using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.Engine.Client;

// This defines the code that is needed to input a client into our tax program
namespace Intuit.Tax.Canada.T12012.Client
{
    public partial class T12012Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder, IOnlineChanges
    {
        #region Public / Library-Level Calculation Procedures and Functions

        public static void CalcTP1Slips_LinkToTP80(
            T12012Client T1Client,
            int IncomeIndex,
            int LinkIndex,
            TRL1StatementType StatementType,
            TRL1BusinessType BusinessType,
            TRL1QCStatementType TP80BusinessType)
        {
            TSingleGroup T = null;
            TSingleGroup T80 = null;

            // Each RL1Table group is handled on its own, and groups whose IncomeIndex field sums
            // to zero or less are left untouched, links included.
            for (int I = 0; (I < T1Client.RL1Table.GroupCount); I++)
            {
                T = T1Client.RL1Table[I];
                if (T.NCSum(new[] { IncomeIndex }) > 0)
                {
                    // A linked T4ATable group takes priority. Its LinkIndex text (and for
                    // statements field 1 or 3) can carry a TP_80 copy number after the first seven
                    // characters.
                    T80 = T.FindLinkSingle(T1Client.T4ATable);
                    int T80CopyNo;
                    if (T80 != null)
                    {
                        if (T80.S[LinkIndex].Length >= 8)
                        {
                            // T80CopyNo is 1-based here, so 0 means no copy. Text that does not
                            // parse as a number also gives 0.
                            T80CopyNo = StrUtil.DelphiStrToIntDef(StrUtil.DelphiSubstring(T80.PeekS(LinkIndex), 7, T80.PeekS(LinkIndex).Length), 0);
                            int AltCopyNo = 0;
                            // AltCopyNo is a second acceptable copy number, read only for
                            // statements: from field 1 for commission businesses, from field 3
                            // otherwise.
                            if (StatementType == TRL1StatementType.rltStatement)
                            {
                                if (BusinessType == TRL1BusinessType.rlbtCommission)
                                {
                                    if (T80.S[1].Length >= 8)
                                    {
                                        AltCopyNo = StrUtil.DelphiStrToIntDef(StrUtil.DelphiSubstring(T80.PeekS(1), 7, T80.PeekS(1).Length), 0);
                                    }
                                }
                                else
                                {
                                    if (T80.S[3].Length >= 8)
                                    {
                                        AltCopyNo = StrUtil.DelphiStrToIntDef(StrUtil.DelphiSubstring(T80.PeekS(3), 7, T80.PeekS(3).Length), 0);
                                    }
                                }
                            }

                            // The parsed number is kept only if it points at an existing TP_80
                            // copy whose B[0] equals TP80BusinessType. Example: 3 with CopyCount 2
                            // falls back to 0.
                            if ((T80CopyNo <= 0) || (T1Client.TP_80.CopyCount < T80CopyNo) || (T1Client.TP_80[T80CopyNo - 1].PeekB(0) != (int)TP80BusinessType))
                            {
                                T80CopyNo = 0;
                            }
                            TSingleGroup Old80T = T.FindLinkSingle(T1Client.TP_80);
                            //copy no has been decreased by 1
                            if ((Old80T != null) && (Old80T.CopyNo != T80CopyNo - 1) && ((AltCopyNo == 0) || AltCopyNo - 1 != Old80T.CopyNo))
                            {
                                T.RemoveLink(Old80T);
                            }
                        }
                        else
                        {
                            T80CopyNo = 0;
                        }
                    }
                    else
                    {
                        // With no T4ATable link, an existing TP_80 link is kept if its business
                        // type matches. Adding one turns its 0-based CopyNo into the 1-based form
                        // used below.
                        TSingleGroup Last80T = T.FindLinkSingle(T1Client.TP_80);
                        if (Last80T != null && Last80T.PeekB(0) == (int)TP80BusinessType)
                        {
                            T80CopyNo = Last80T.CopyNo + 1;
                        }
                        else
                        {
                            T80CopyNo = 0;
                            if (Last80T != null)
                            {
                                T.RemoveLink(Last80T);
                            }
                        }
                    }
                    // A chosen copy is linked and the search is skipped. Here T80CopyNo is still
                    // 1-based, so the index is one less.
                    if (T80CopyNo > 0)
                    {
                        T.AddLink(T1Client.TP_80[T80CopyNo - 1]);
                        continue;
                    }

                    // Try to link TP80 and T2125
                    while ((T80CopyNo < T1Client.T2125.CopyCount) && (T1Client.T2125Owners[T80CopyNo].GroupCount == 0 || T1Client.T2125Owners[T80CopyNo][0].R[0] == 0 || T1Client.T2125[T80CopyNo].B[3] != 0 || T1Client.T2125[T80CopyNo].B[2] != (int)BusinessType || T1Client.T2125[T80CopyNo].B[4] != (int)StatementType))
                    {
                        T80CopyNo++;
                    }
                    if (T80CopyNo >= T1Client.T2125.CopyCount)
                    {
                        // A new copy is created only when no copy qualifies. It gets two owner
                        // rows, a first-owner R[0] of 1 and the requested types (B[2], B[4]), so
                        // the search finds it again.
                        T80CopyNo = T1Client.T2125.AddCombination(FieldFlags.CopiedB);
                        T1Client.T2125Owners[T80CopyNo].GroupCount = 2;
                        // Debugging is switched off only around this one assignment and is left
                        // true afterwards.
                        T1Client.Debugging = false;
                        T1Client.T2125Owners[T80CopyNo][0].R[0] = 1;
                        T1Client.Debugging = true;
                        //make sure the boolean lines all have the right value
                        StructUtil.InitializeBooleans((int)BusinessType, StructUtil.ValueRef(T1Client.T2125[T80CopyNo], 2));
                        StructUtil.InitializeBooleans((int)StatementType, StructUtil.ValueRef(T1Client.T2125[T80CopyNo], 4));
                        // The new copy index and 7 are handed to ShareBusiness_T2125 together with
                        // the spouse, cast to T12012Client.
                        ShareBusiness_T2125(T1Client, (T12012Client)T1Client.Spouse, T80CopyNo, 7);
                    }
                    T.AddLink(T1Client.TP_80[T80CopyNo]);
                    // The linked copy keeps at least two owner rows. A larger existing GroupCount
                    // is left as it is.
                    T1Client.T2125Owners[T80CopyNo].GroupCount = Intuit.Tax.ProfileSupport.Util.MathUtil.IFindMax(2, T1Client.T2125Owners[T80CopyNo].GroupCount);
                }
            }
        }

        public static void CalcTP1InvestmentIncome_ShareInvestmentInfo(
            T12012Client T1Client,
            TExpandingGroup RLTable,
            TExpandingGroup InvestTable,
            int[] Taxable, //One element per source field; taxable amount
            int[] Actual,
            int Percent,
            int Exchange,
            decimal GrossUp,
            bool CanBeNegative)
        {
            // Each RLTable group gets at most one linked InvestTable line, found again on later
            // runs through its link.
            for (int I = 0; I < RLTable.GroupCount; I++)
            {
                TSingleGroup T22000Income = RLTable[I];

                decimal ActualAmtIn = 0;
                decimal TaxableAmtIn = 0;
                for (int j = 0; j <= Taxable.GetUpperBound(0); j++)
                {
                    // Gross-up applies to the taxable sum only. Example: 1,000
                    // with GrossUp 1.38 gives 1,380.
                    TaxableAmtIn += T22000Income[Taxable[j]] * GrossUp;
                }
                // Actual amounts are summed without gross-up. An empty Actual array leaves
                // ActualAmtIn at 0.
                for (int j = 0; j <= Actual.GetUpperBound(0); j++)
                {
                    ActualAmtIn += T22000Income[Actual[j]];
                }

                decimal PercentDecimal;
                // Percent is a field index. A negative index means no percentage field.
                if (Percent >= 0)
                {
                    PercentDecimal = T22000Income[Percent];
                }
                else
                {
                    // Percent of 100% means this feature is turned off
                    PercentDecimal = 100m;
                }

                // A group with no positive amount is unlinked in the final branch, unless
                // CanBeNegative is set and the taxable sum is negative. A negative actual sum
                // alone never qualifies.
                if (TaxableAmtIn > 0 || ActualAmtIn > 0 || (CanBeNegative && TaxableAmtIn < 0))
                {
                    // A stored percentage of zero or less also unlinks the line, even when the
                    // amounts qualify.
                    if (PercentDecimal > 0)
                    {
                        TSingleGroup TP1Investments = T22000Income.FindLinkSingle(InvestTable);
                        if (TP1Investments == null)
                        {
                            // A missing line is created and linked, with InputField passed as the
                            // field flag.
                            TP1Investments = LinkToNonEditDualTable(T22000Income, InvestTable, FieldFlags.InputField);
                        }

                        // Get the Exchange Rate
                        decimal ExchangeRate = 1;
                        // A negative Exchange index or a stored rate of 0 both leave the rate at
                        // 1. Example: a stored 13,000 gives 1.3.
                        if (Exchange >= 0 && T22000Income[Exchange] != 0)
                        {
                            // Exchange rates are entered by users into ProFile as multiplied by 10,000
                            ExchangeRate = T22000Income[Exchange] / 10000m;
                        }

                        // GetUpperBound(0) is above 0 only when Actual lists two or more fields.
                        if (Actual.GetUpperBound(0) > 0)
                        {
                            TP1Investments.AndOrRFList(new int[] { 0, 1 }, ~default(FieldFlags), FieldFlags.InputField);
                        }
                        // Calc the taxable amounts
                        TP1Investments[0] = Intuit.Tax.ProfileSupport.Util.MathUtil.CDollar(TaxableAmtIn * ExchangeRate * (PercentDecimal / 100m));

                        // An empty Actual array has an upper bound of -1, so field 1 is then not
                        // written at all, not even cleared.
                        if (Actual.GetUpperBound(0) >= 0)
                        {
                            if (ActualAmtIn != 0)
                            {
                                TP1Investments[1] = Intuit.Tax.ProfileSupport.Util.MathUtil.CDollar(ActualAmtIn * ExchangeRate * (PercentDecimal / 100m));
                            }
                            else
                            {
                                TP1Investments[1] = 0;
                            }
                        }

                        // The line's description is the source S[0] with the text from
                        // T1TaxUtil.PercentOf appended. It is rebuilt from the source each time,
                        // not added to the previous value.
                        string TaxAmtIn = T22000Income.S[0];
                        TP1Investments.S[0] = TaxAmtIn + T1TaxUtil.PercentOf(ActualAmtIn, TaxableAmtIn, Convert.ToDouble(PercentDecimal), Convert.ToDouble(ExchangeRate));
                    }
                    else
                    {
                        TSingleGroup TP1Investments = T22000Income.FindLinkSingle(InvestTable);
                        if (TP1Investments != null)
                        {
                            TP1Investments.RemoveAllLinks();
                        }
                    }
                }
                else
                {
                    TSingleGroup TP1Investments = T22000Income.FindLinkSingle(InvestTable);
                    if (TP1Investments != null)
                    {
                        TP1Investments.RemoveAllLinks();
                    }
                }
            }
        }

        // This is a simplified form of the calculation above, with the following inputs made for you.
        // Gross up is set to none, and CanBeNegative is false.
        public static void CalcTP1InvestmentIncome_ShareInvestmentInfo(
            T12012Client T1Client,
            TExpandingGroup RLTable,
            TExpandingGroup InvestTable,
            int[] Taxable,
            int[] Actual)
        {
            // Passes Percent -1, which the full method treats as 100%. The next overloads then add
            // Exchange -1, GrossUp 1 and CanBeNegative false.
            CalcTP1InvestmentIncome_ShareInvestmentInfo(T1Client, RLTable, InvestTable, Taxable, Actual, -1);
        }

        // This is a simplified form of the calculation above, with the following inputs made for you.
        // Gross up is set to none, and CanBeNegative is false.
        public static void CalcTP1InvestmentIncome_ShareInvestmentInfo(
            T12012Client T1Client,
            TExpandingGroup RLTable,
            TExpandingGroup InvestTable,
            int[] Taxable,
            int[] Actual,
            int Percent)
        {
            // Adds Exchange -1, so the exchange rate stays at 1.
            CalcTP1InvestmentIncome_ShareInvestmentInfo(T1Client, RLTable, InvestTable, Taxable, Actual, Percent, -1);
        }

        // This is a simplified form of the calculation above, with the following inputs made for you.
        // Gross up is set to none, and CanBeNegative is false.
        public static void CalcTP1InvestmentIncome_ShareInvestmentInfo(
            T12012Client T1Client,
            TExpandingGroup RLTable,
            TExpandingGroup InvestTable,
            int[] Taxable,
            int[] Actual,
            int Percent,
            int Exchange)
        {
            // A GrossUp of 1 leaves the taxable sum unchanged.
            CalcTP1InvestmentIncome_ShareInvestmentInfo(T1Client, RLTable, InvestTable, Taxable, Actual, Percent, Exchange, 1);
        }

        // This is a simplified form of the calculation above, with the following inputs made for you.
        // CanBeNegative is false.
        public static void CalcTP1InvestmentIncome_ShareInvestmentInfo(
            T12012Client T1Client,
            TExpandingGroup RLTable,
            TExpandingGroup InvestTable,
            int[] Taxable,
            int[] Actual,
            int Percent,
            int Exchange,
            decimal GrossUp)
        {
            CalcTP1InvestmentIncome_ShareInvestmentInfo(T1Client, RLTable, InvestTable, Taxable, Actual, Percent, Exchange, GrossUp, false); //set Cangbenegative to false
        }

        /// <summary>
        /// The same index lists are used on both sides, so field N of the federal group is copied
        /// to field N of the TP1 line.
        /// </summary>
        public static void CalcTP1InvestmentIncome_ShareDualTableInputs(
            TExpandingGroup FederalTable,
            TExpandingGroup TP1Table,
            int[] Reals,
            int[] strings,
            int[] bytes)
        {
            TSingleGroup RDSPData;
            TSingleGroup TP1Line;
            int I;
            // The last federal group is never visited. With a GroupCount of 0 or 1 the loop does
            // not run.
            for (I = 0; I <= FederalTable.GroupCount - 2; I++)
            {
                RDSPData = FederalTable[I];

                // Only field 0's flags decide whether a group counts as deleted.
                if ((RDSPData.SF[0] & FieldFlags.DeletedF) != FieldFlags.DeletedF)
                {
                    TP1Line = RDSPData.FindLinkSingle(TP1Table);

                    if (TP1Line == null)
                    {
                        // A TP1 line is added and linked only when the federal group has none, so
                        // repeated runs update the same line.
                        TP1Line = TP1Table[(TP1Table.AddGroup())];

                        RDSPData.AddLink(TP1Line);
                    }

                    for (int J = 0; J <= Reals.GetUpperBound(0); J++)
                    {
                        TP1Line[Reals[J]] = RDSPData[Reals[J]];
                    }
                    for (int J = 0; J <= strings.GetUpperBound(0); J++)
                    {
                        TP1Line.S[strings[J]] = RDSPData.S[strings[J]];
                    }
                    for (int J = 0; J <= bytes.GetUpperBound(0); J++)
                    {
                        TP1Line.B[bytes[J]] = RDSPData.B[bytes[J]];
                    }
                }
                else
                {
                    // For a deleted federal group, only links are removed. The TP1 line itself is
                    // not deleted here.
                    TP1Line = RDSPData.FindLinkSingle(TP1Table);

                    if (TP1Line != null)
                    {
                        TP1Line.RemoveAllLinks();
                    }
                }
            }
        }

        /// <summary>
        /// Fields are paired by position: SourceReals[J] goes to DestReals[J], and likewise for
        /// strings and bytes. Each Dest array must be at least as long as its Source array, or the
        /// indexing throws.
        /// </summary>
        public static void CalcTP1InvestmentIncome_ShareDualTableInputs(
            TExpandingGroup FederalTable,
            TExpandingGroup TP1Table,
            int[] SourceReals,
            int[] SourceStrings,
            int[] SourceBytes,
            int[] DestReals,
            int[] DestStrings,
            int[] DestBytes)
        {
            for (int I = 0; I <= FederalTable.GroupCount - 2; I++)
            {
                TSingleGroup RDSPData = FederalTable[I];

                // Deletion, creation and linking follow the same rules as the overload above. Only
                // the field mapping differs.
                if ((RDSPData.SF[0] & FieldFlags.DeletedF) != FieldFlags.DeletedF)
                {
                    TSingleGroup TP1Line = RDSPData.FindLinkSingle(TP1Table);

                    if (TP1Line == null)
                    {
                        TP1Line = TP1Table[TP1Table.AddGroup()];
                        RDSPData.AddLink(TP1Line);
                    }

                    for (int J = 0; J <= SourceReals.GetUpperBound(0); J++)
                    {
                        TP1Line[DestReals[J]] = RDSPData[SourceReals[J]];
                    }
                    for (int J = 0; J <= SourceStrings.GetUpperBound(0); J++)
                    {
                        TP1Line.S[DestStrings[J]] = RDSPData.S[SourceStrings[J]];
                    }
                    for (int J = 0; J <= SourceBytes.GetUpperBound(0); J++)
                    {
                        TP1Line.B[DestBytes[J]] = RDSPData.B[SourceBytes[J]];
                    }
                }
                else
                {
                    TSingleGroup TP1Line = RDSPData.FindLinkSingle(TP1Table);

                    if (TP1Line != null)
                    {
                        TP1Line.RemoveAllLinks();
                    }
                }
            }
        }

        #endregion Public Calculation Procedures and Functions
    }
}
