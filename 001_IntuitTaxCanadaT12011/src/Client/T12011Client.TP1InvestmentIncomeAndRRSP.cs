/*
 * Builds the investment income, automobile summary, RRSP and RL7-fed form values for a client
 * return, optionally drawing on a spouse's slips. CalcTP1InvestmentIncome shares slip rows from
 * the client's and spouse's RL tables and Schedule 4 tables into the client's TP1 investment
 * income tables. It then recomputes a derived column, prunes the tables and rolls everything into
 * TP1InvestIncome. CalcTP1AutomobileSummary sorts up to four TP59Auto copies into two four-row
 * summaries. CalcTP1RRSP fills TP931 and TP9353 from T2205 and T1RRSPDeduction. PreCalcTP96555
 * copies identity and RL7Summary values; it is the only method here with no TriggerType guard.
 */
using System;
using Intuit.Tax.Canada.T1.Client;
using ProFileTL.Client;
using ProFileTL.Group;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.Engine;
using Intuit.Tax.Canada.T1.Util;
using ProFileTL.Field;
namespace Intuit.Tax.Canada.T12011.Client
{
    public partial class T12011Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder
    {
        #region T1-General Section - tax calculation functions

        /// <summary>
        /// T1Spouse may be null, in which case every spouse table is skipped. All target tables
        /// belong to T1Client, so one set of TP1 tables holds rows from both people. Within each
        /// region the order is sharing, then recalculation, then pruning, then summing; the totals
        /// at the end read values written earlier.
        /// </summary>
        public static void CalcTP1InvestmentIncome(T12011Client T1Client, T12011Client T1Spouse)
        {
            // A zero TriggerType byte skips all of this, so the TP1 tables and TP1InvestIncome
            // keep whatever values they held from the previous pass.
            if (T1Client.TP1Calc.B[(int)T1CalcFlag.TriggerType] != 0)
            {
                #region TP1 investment income - Others
                // TP1 Investment income (RL16 for investment income -  RL3 for eligible and other than eligible dividends - 
                // Validated - to clear the situation below, when there are different types of RL3, then if entry in the TP1InvIncTabel and RL3 does not exists
                // then they values RL3 entry is cleared
                CalcTP1InvestmentIncome_ShareInvestmentInfo(T1Client, T1Client.RL3Table, T1Client.TP1InvIncTDivsTable, new int[] { 3 }, new int[] { 15 }, (int)FormInstance.Left, 2, Decimal.One, true);
                // The same RL3 table feeds both dividend tables through different field lists: {3}
                // to {15} for the taxable table and {17} to {16} for the ordinary table. Both
                // calls pass FormInstance.Left, 2, Decimal.One and true.
                CalcTP1InvestmentIncome_ShareInvestmentInfo(T1Client, T1Client.RL3Table, T1Client.TP1InvIncOrdDivsTable, new int[] { 17 }, new int[] { 16 }, (int)FormInstance.Left, 2, Decimal.One, true);
                // RL15 for eligible and other than eligible dividends 
                CalcTP1InvestmentIncome_ShareInvestmentInfo(T1Client, T1Client.RL15Table, T1Client.TP1InvIncTDivsTable, new int[] { (int)RL15Slip.TaxablePatronageDividend, }, new int[] { 6 }, (int)RL15Slip.Eligible);
                // RL15 calls pass RL15Slip.Eligible as the instance argument. The loop near the
                // end of this method reads that same field as the client's percentage of a slip.
                CalcTP1InvestmentIncome_ShareInvestmentInfo(T1Client, T1Client.RL15Table, T1Client.TP1InvIncOrdDivsTable, new int[] { (int)RL15Slip.TaxableNonPatronageDividend,  }, new int[] { 42 }, (int)RL15Slip.Eligible); 
                if (T1Spouse != null)
                {
                    // Spouse RL15 slips are shared with T1Client as the owner argument, unlike the
                    // spouse RL3 and RL16 calls below, which pass T1Spouse.
                    // RL15Slip.Eligible_Spouse selects the spouse's percentage field instead of
                    // the client's.
                    CalcTP1InvestmentIncome_ShareInvestmentInfo(T1Client, T1Spouse.RL15Table, T1Client.TP1InvIncTDivsTable, new int[] { (int)RL15Slip.TaxablePatronageDividend }, new int[] { 6 }, (int)RL15Slip.Eligible_Spouse);
                    CalcTP1InvestmentIncome_ShareInvestmentInfo(T1Client, T1Spouse.RL15Table, T1Client.TP1InvIncOrdDivsTable, new int[] { (int)RL15Slip.TaxableNonPatronageDividend }, new int[] { 42 }, (int)RL15Slip.Eligible_Spouse);
                }
                // RL16 & RL25 for eligible and other than eligible dividends
                CalcTP1InvestmentIncome_ShareInvestmentInfo(T1Client, T1Client.RL16Table, T1Client.TP1InvIncTDivsTable, new int[] { (int)RL16Slip.TaxableDiv13EligibleOverride, }, new int[] { 24 }, 6, 17);
                // Client RL16 calls pass 6 and 17 as the trailing integers; the spouse RL16 calls
                // below pass FormInstance.Left and 17.
                CalcTP1InvestmentIncome_ShareInvestmentInfo(T1Client, T1Client.RL16Table, T1Client.TP1InvIncOrdDivsTable, new int[] { (int)RL16Slip.TaxableDiv10IneligibleOverride, }, new int[] { 25 }, 6, 17);
                // RL25 calls pass only the two field lists and rely on the parameter defaults.
                // RL25 is read only from the client, never from the spouse.
                CalcTP1InvestmentIncome_ShareInvestmentInfo(T1Client, T1Client.RL25Table, T1Client.TP1InvIncTDivsTable, new int[] { (int)RL25Slip.TaxablePatronageDividend }, new int[] { 12 });
                CalcTP1InvestmentIncome_ShareInvestmentInfo(T1Client, T1Client.RL25Table, T1Client.TP1InvIncOrdDivsTable, new int[] { (int)RL25Slip.TaxableNonPatronageDividend }, new int[] { 13 });

                // These calls mirror the client's RL3 and RL16 sharing with T1Spouse as owner. RL3
                // uses FormInstance.Right where the client used Left.
                if (T1Spouse != null)
                {
                    // TP1 Investment income (RL16 for investment income  
                    // Validated - to clear the situation below, when there are different types of RL3, then if entry in the TP1InvIncTabel and RL3 does not exists
                    // then they values RL3 entry is cleared
                    // RL3 taxable dividends
                    CalcTP1InvestmentIncome_ShareInvestmentInfo(T1Spouse, T1Spouse.RL3Table, T1Client.TP1InvIncTDivsTable, new int[] { 3 }, new int[] { 15 }, (int)FormInstance.Right, 2, Decimal.One, true);
                    CalcTP1InvestmentIncome_ShareInvestmentInfo(T1Spouse, T1Spouse.RL3Table, T1Client.TP1InvIncOrdDivsTable, new int[] { 17 }, new int[] { 16 }, (int)FormInstance.Right, 2, Decimal.One, true);
                    // RL16 for Investment income
                    CalcTP1InvestmentIncome_ShareInvestmentInfo(T1Spouse, T1Spouse.RL16Table, T1Client.TP1InvIncTDivsTable, new int[] { (int)RL16Slip.TaxableDiv13EligibleOverride }, new int[] { 24 }, (int)FormInstance.Left /* Thats Right! We intentially look for FormTP1Instance.Left */, 17);
                    CalcTP1InvestmentIncome_ShareInvestmentInfo(T1Spouse, T1Spouse.RL16Table, T1Client.TP1InvIncOrdDivsTable, new int[] { (int)RL16Slip.TaxableDiv10IneligibleOverride }, new int[] { 25 }, (int)FormInstance.Left /* Thats Right! We intentially look for FormTP1Instance.Left */, 17);
                   }
                // Schedule 4 dividend tables are paired with the TP1 tables on field 0 to field 0.
                // The ordinary-dividend call passes a second triple of arrays, and the taxable
                // call does not.
                CalcTP1InvestmentIncome_ShareDualTableInputs(T1Client.Schedule4TaxableDividendsTable, T1Client.TP1InvIncTDivsTable, new int[] { 0 }, new int[] { 0 }, new int[0]);
                CalcTP1InvestmentIncome_ShareDualTableInputs(T1Client.Schedule4TaxableDividendsOtherThanEligibleTable, T1Client.TP1InvIncOrdDivsTable, new int[] { 0 }, new int[] { 0 }, new int[0],
                    new int[] { 0 }, new int[] { 0 }, new int[0]);
              

                // Update the value
                // Update Schedule 
                for (int j = 0; j < T1Client.TP1InvIncTDivsTable.GroupCount; j++)
                {
                    // Column 1 of each taxable dividend row is recomputed from its column 0 after
                    // all sharing is done.
                    TSingleGroup entry = T1Client.TP1InvIncTDivsTable[j];
                    // A row whose field 0 carries ENoCalc is left untouched, so both its column 0
                    // and its column 1 keep their stored values.
                    if ((entry.SF[0] & FieldFlags.ENoCalc) != FieldFlags.ENoCalc)
                    {
                        // Only rows linked to a Schedule 4 eligible-dividend group get a computed
                        // column 1, namely column 0 divided by TaxConstants.DividendGrossUp and
                        // passed through MathUtil.CDollar. Every other calculable row is set to
                        // zero.
                        if (entry.FindLinkSingle(T1Client.Schedule4TaxableDividendsTable) != null)
                        {
                            entry[1] = MathUtil.CDollar(entry[0] / Convert.ToDecimal(TaxConstants.DividendGrossUp));
                        }
                        else
                        {
                            entry[1] = Decimal.Zero;
                        }
                    }
                }
                for (int j = 0; j < T1Client.TP1InvIncOrdDivsTable.GroupCount; j++)
                {
                    // This applies the same rule to the ordinary dividend table, this time keyed
                    // on the Schedule 4 other-than-eligible table.
                    TSingleGroup entry = T1Client.TP1InvIncOrdDivsTable[j];
                    if ((entry.SF[0] & FieldFlags.ENoCalc) != FieldFlags.ENoCalc)
                    {
                        if (entry.FindLinkSingle(T1Client.Schedule4TaxableDividendsOtherThanEligibleTable) != null)
                        {
                            // The divisor here is the literal 1.25. For example, a column 0 of
                            // 125.00 gives 100.00 before CDollar.
                            entry[1] = MathUtil.CDollar(entry[0] / (Decimal)(1.25));
                        }
                        else
                        {
                            entry[1] = Decimal.Zero;
                        }
                    }
                }


                // Remove Dualtable values

                if (T1Spouse != null)
                {
                    // Each list names every table shared into that target above, with the spouse's
                    // tables added when a spouse exists. A new source added to the sharing calls
                    // must also be added to both branches here, or its rows are treated as
                    // unlinked.
                    T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[] { T1Client.RL3Table, T1Client.RL15Table, T1Spouse.RL15Table, 
                        T1Client.RL16Table, T1Client.RL25Table, T1Spouse.RL3Table, T1Spouse.RL16Table, T1Client.Schedule4TaxableDividendsTable }, T1Client.TP1InvIncTDivsTable);
                    T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[] { T1Client.RL3Table, T1Client.RL15Table, T1Spouse.RL15Table, 
                        T1Client.RL16Table, T1Client.RL25Table, T1Spouse.RL3Table, T1Spouse.RL16Table, T1Client.Schedule4TaxableDividendsOtherThanEligibleTable }, T1Client.TP1InvIncOrdDivsTable);
                     }
                else
                {
                    // Without a spouse, only the client's RL and Schedule 4 tables are passed.
                    T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[] { T1Client.RL3Table, T1Client.RL15Table, T1Client.RL16Table, T1Client.RL25Table, T1Client.Schedule4TaxableDividendsTable }, T1Client.TP1InvIncTDivsTable);
                    T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[] { T1Client.RL3Table, T1Client.RL15Table, T1Client.RL16Table, T1Client.RL25Table, T1Client.Schedule4TaxableDividendsOtherThanEligibleTable }, T1Client.TP1InvIncOrdDivsTable);
                }
             
                #endregion TP1 investment income - Others



                #region TP1 Investment income

                // Validated - to clear the situation below, when there are different types of RL3, then if entry in the TP1InvIncTabel and RL3 does not exists
                // then they values RL3 entry is cleared

                CalcTP1InvestmentIncome_ShareInvestmentInfo(T1Client, T1Client.RL3Table, T1Client.TP1InvIncTable, new int[] { 4, 5, 8, 9 }, new int[0], (int)FormInstance.Left, 2);
                // Interest-type rows gather RL3 fields 4, 5, 8 and 9, the RL15 dividends field,
                // RL16 field 20 and RL18 income into TP1InvIncTable. These calls pass an empty
                // target field list.
                CalcTP1InvestmentIncome_ShareInvestmentInfo(T1Client, T1Client.RL15Table, T1Client.TP1InvIncTable, new int[] { (int)RL15Slip.Dividends }, new int[0], (int)RL15Slip.Eligible);
                if (T1Spouse != null)
                    CalcTP1InvestmentIncome_ShareInvestmentInfo(T1Client, T1Spouse.RL15Table, T1Client.TP1InvIncTable, new int[] { (int)RL15Slip.Dividends }, new int[0], (int)RL15Slip.Eligible_Spouse);
                CalcTP1InvestmentIncome_ShareInvestmentInfo(T1Client, T1Client.RL16Table, T1Client.TP1InvIncTable, new int[] { 20 }, new int[0], 6, 17);
                // RL18 is shared with 8 and 2 as the trailing integers, while the spouse's RL18
                // call below uses FormInstance.Right and 2.
                CalcTP1InvestmentIncome_ShareInvestmentInfo(T1Client, T1Client.RL18Table, T1Client.TP1InvIncTable, new int[] { (int)RL18Slip.Income }, new int[0], 8, 2);
                
                // There is no spouse RL15 call in this block, because the spouse RL15 rows were
                // already shared with T1Client as owner just above.
                if (T1Spouse != null)
                {
                    CalcTP1InvestmentIncome_ShareInvestmentInfo(T1Spouse, T1Spouse.RL3Table, T1Client.TP1InvIncTable, new int[] { 4, 5, 8, 9 }, new int[0], (int)FormInstance.Right, 2);
                    CalcTP1InvestmentIncome_ShareInvestmentInfo(T1Spouse, T1Spouse.RL16Table, T1Client.TP1InvIncTable, new int[] { 20 }, new int[0], (int)FormInstance.Left, 17);
                    CalcTP1InvestmentIncome_ShareInvestmentInfo(T1Spouse, T1Spouse.RL18Table, T1Client.TP1InvIncTable, new int[] { (int)RL18Slip.Income }, new int[0], (int)FormInstance.Right, 2);
               }
                // ShareDualTable
                CalcTP1InvestmentIncome_ShareDualTableInputs(T1Client.Schedule4InvestmentIncomeTable, T1Client.TP1InvIncTable, new int[] { 0 }, new int[] { 0 }, new int[0]);

                // This removal list adds the RL18 tables of both people, matching the sources of
                // this block.
                if (T1Spouse != null)
                    T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[] { T1Client.RL3Table, T1Client.RL15Table, T1Spouse.RL15Table, T1Client.RL16Table, T1Client.RL18Table, T1Spouse.RL3Table, T1Spouse.RL16Table, T1Spouse.RL18Table, T1Client.Schedule4InvestmentIncomeTable }, T1Client.TP1InvIncTable);
                else
                    T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[] { T1Client.RL3Table, T1Client.RL15Table, T1Client.RL16Table, T1Client.RL18Table, T1Client.Schedule4InvestmentIncomeTable }, T1Client.TP1InvIncTable);
                #endregion TP1 Investment income

                #region TP1 foreign income
                // Foreign income draws on RL3 field 6, RL15 foreign non-business income, RL16
                // field 5 and the client's own TP1ForeignTable.
                CalcTP1InvestmentIncome_ShareInvestmentInfo(T1Client, T1Client.RL3Table, T1Client.TP1InvIncForeignTable, new int[] { 6, }, new int[0], (int)FormInstance.Left, 2);
                CalcTP1InvestmentIncome_ShareInvestmentInfo(T1Client, T1Client.RL15Table, T1Client.TP1InvIncForeignTable, new int[] { (int)RL15Slip.ForeignNonBusinessIncome }, new int[0], (int)RL15Slip.Eligible);
                if (T1Spouse != null)
                    CalcTP1InvestmentIncome_ShareInvestmentInfo(T1Client, T1Spouse.RL15Table, T1Client.TP1InvIncForeignTable, new int[] { (int)RL15Slip.ForeignNonBusinessIncome }, new int[0], (int)RL15Slip.Eligible_Spouse);
                CalcTP1InvestmentIncome_ShareInvestmentInfo(T1Client, T1Client.RL16Table, T1Client.TP1InvIncForeignTable, new int[] { 5 }, new int[0], 6, 17);
                // TP1ForeignTable contributes two fields per row and is passed -1 and 1 as the
                // trailing integers.
                CalcTP1InvestmentIncome_ShareInvestmentInfo(T1Client, T1Client.TP1ForeignTable, T1Client.TP1InvIncForeignTable, new int[] { (int)TP1Foreign.ForeignIncome, (int)TP1Foreign.OtherProperty }, new int[0], -1, 1);
         
                if (T1Spouse != null)
                {
                    CalcTP1InvestmentIncome_ShareInvestmentInfo(T1Spouse, T1Spouse.RL3Table, T1Client.TP1InvIncForeignTable, new int[] { 6, }, new int[0], (int)FormInstance.Right, 2);
                    CalcTP1InvestmentIncome_ShareInvestmentInfo(T1Spouse, T1Spouse.RL16Table, T1Client.TP1InvIncForeignTable, new int[] { 5 }, new int[0], (int)FormInstance.Left, 17);
                }

                // The Schedule 4 foreign table must be shared before the pruning call, since the
                // pruning list names it as a source.
                CalcTP1InvestmentIncome_ShareDualTableInputs(T1Client.Schedule4ForeignInvestmentIncomeTable, T1Client.TP1InvIncForeignTable, new int[] { 0 }, new int[] { 0 }, new int[0]);
                if (T1Spouse != null)
                    T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[] { T1Client.RL3Table, T1Client.RL15Table, T1Spouse.RL15Table, T1Client.RL16Table, T1Client.TP1ForeignTable, T1Spouse.RL3Table, T1Spouse.RL16Table, T1Client.Schedule4ForeignInvestmentIncomeTable }, T1Client.TP1InvIncForeignTable);
                else
                    T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[] { T1Client.RL3Table, T1Client.RL15Table, T1Client.RL16Table, T1Client.TP1ForeignTable, T1Client.Schedule4ForeignInvestmentIncomeTable }, T1Client.TP1InvIncForeignTable);

                #endregion TP1 foreign income


                #region Schedule 4 calculations

                // (place all the assignments of a form here )

                T1Client.TP1InvestIncome[(int)TP1InvestInc.InvestmentInc] = T1Client.RL1Summary[(int)RL1Entry.InvestmentInc];
                // These two RL1Summary values are stored first because InvestIncome a few lines
                // down adds them back in.
                T1Client.TP1InvestIncome[(int)TP1InvestInc.CanadianCorporationDiv] = T1Client.RL1Summary[(int)RL1Entry.Div_CanCorp];
               
                // From TP1InvIncTDivsTable = 17
                T1Client.TP1InvestIncome[(int)TP1InvestInc.TotalTDivEligibleSum] = T1Client.TP1InvIncTDivsTable.SumSlips(1);
                // From TP1InvIncOrdDivsTable = 18
                T1Client.TP1InvestIncome[(int)TP1InvestInc.TotalIneligibleSum] = T1Client.TP1InvIncOrdDivsTable.SumSlips(1);
                // Field 0 totals column 0 of both dividend tables, while the two sums above total
                // column 1. The column 1 sums are only current because the two recalculation loops
                // ran earlier.
                T1Client.TP1InvestIncome[0] = T1Client.TP1InvIncTDivsTable.SumSlips(0) + T1Client.TP1InvIncOrdDivsTable.SumSlips(0);

                // Example: interest table 300, foreign table 200, InvestmentInc 50 and
                // CanadianCorporationDiv 0 give 550.
                T1Client.TP1InvestIncome[(int)TP1InvestInc.InvestIncome] = T1Client.TP1InvIncTable.SumSlips(0) + T1Client.TP1InvIncForeignTable.SumSlips(0) + T1Client.TP1InvestIncome[(int)TP1InvestInc.InvestmentInc] + T1Client.TP1InvestIncome[(int)TP1InvestInc.CanadianCorporationDiv];
               
                // From T1013GIFi
                T1Client.TP1InvestIncome[(int)TP1InvestInc.Line10111_Interest] = T1Client.Schedule4[31];
                // Schedule 4 fields 31, 32 and 33 feed the interest and dividend lines directly.
                T1Client.TP1InvestIncome[(int)TP1InvestInc.Line10113_EligibleDividends] = T1Client.Schedule4[32];
                T1Client.TP1InvestIncome[(int)TP1InvestInc.Line10114_IneligibleDividends] = T1Client.Schedule4[33];
                // AssignR receives the Schedule 4 capital gains field and, as its last argument,
                // the RL15 sum of the Gain and Eligible99PercentGain fields.
                T1Client.TP1InvestIncome.AssignR((int)TP1InvestInc.Line10121_CapitalGains, T1Client.Schedule4, (int)T1013Info.Sch4CapitalGainsLine, SumRL15Table(T1Client, new int[] {(int)RL15Slip.Gain,(int)RL15Slip.Eligible99PercentGain}));
                
                // Schedule 4 carrying charges are linked and copied into TP1CarryingChargesTable
                // before TotalInvestmentIncome sums that table's column 0.
                T1TaxUtil.LinkAndCopyTables(T1Client.Schedule4CarryingChargesTable, T1Client.TP1CarryingChargesTable, new int[] { (int)Sch4CarryingCharges.TP1CarryingChargesValue, }, new int[]{ (int)TP1CarryingCharges.Total}, new int[0]); 
                T1Client.TP1InvestIncome[(int)TP1InvestInc.Line10127_Carrying] = T1Client.Schedule4[35];
               
                // Schedule 4 fields 38, 39 and 40 land on three lines that the next statement
                // totals as a range.
                T1Client.TP1InvestIncome[(int)TP1InvestInc.Line10130_OtherSources] = T1Client.Schedule4[38];
                T1Client.TP1InvestIncome[(int)TP1InvestInc.Line10131_Eligible] = T1Client.Schedule4[39];
                T1Client.TP1InvestIncome[(int)TP1InvestInc.Line10132_Ineligible] = T1Client.Schedule4[40];
                // Sum takes the index range from OtherSources to Ineligible, so the subtotal
                // depends on those enum members staying adjacent.
                T1Client.TP1InvestIncome[(int)TP1InvestInc.Line101399_SubTotal] = T1Client.TP1InvestIncome.Sum((int)TP1InvestInc.Line10130_OtherSources, (int)TP1InvestInc.Line10132_Ineligible);


                //From LINE 101_Amounts + TP1CarringChargesTable.Sum
                T1Client.TP1InvestIncome[(int)TP1InvestInc.TotalInvestmentIncome] = T1Client.TP1InvestIncome.NCSum(new int[] {(int)TP1InvestInc.Line10111_Interest, (int)TP1InvestInc.Line10113_EligibleDividends, (int)TP1InvestInc.Line10114_IneligibleDividends, (int)TP1InvestInc.Line10121_CapitalGains, (int)TP1InvestInc.Line10127_Carrying, (int)TP1InvestInc.Line101399_SubTotal}) + T1Client.TP1CarryingChargesTable.SumSlips(0);
                // From American Express and other sources  10118_OtherEligibleDivs
                decimal val = 0;
                // Other eligible dividends are built from RL15 rows of one particular slip type,
                // each weighted by the owner's percentage.
                TSingleGroup group;
                for (int j = 0; j < T1Client.RL15Table.GroupCount; j++)
                {
                    group = T1Client.RL15Table[j];
                    // B[1] holds the row's slip type, and only rows equal to
                    // RL15Slip.OtherEligibleDivsFromAmericanExpress are counted.
                    if (group.B[1] == (int)RL15Slip.OtherEligibleDivsFromAmericanExpress)
                    {
                        // Each row is rounded with CDollar before it is added. Example: amount
                        // 1000 with an Eligible percentage of 40 gives 1000 × 0.40 = 400.
                        val += MathUtil.CDollar(group[0] * (group[(int)RL15Slip.Eligible] / 100));
                    }
                }
                if (T1Spouse != null)
                {
                    for (int j = 0; j < T1Spouse.RL15Table.GroupCount; j++)
                    {
                        group = T1Spouse.RL15Table[j];
                        if (group.B[1] == (int)RL15Slip.OtherEligibleDivsFromAmericanExpress)
                        {
                            // Spouse rows use the Eligible_Spouse percentage and add into the same
                            // total as the client's rows.
                            val += MathUtil.CDollar(group[0] * (group[(int)RL15Slip.Eligible_Spouse] / 100));
                        }
                    }
                }
                T1Client.TP1InvestIncome[(int)TP1InvestInc.Line101398_TotalOtherElgDivs] = val;
                // Schedule 4 fields 22 and 23 fill the other-source and share lines used in the
                // net income range.
                T1Client.TP1InvestIncome[(int)TP1InvestInc.Line10129_OtherSourceInvest] = T1Client.Schedule4[22];
                T1Client.TP1InvestIncome[(int)TP1InvestInc.Line10141_Share] = T1Client.Schedule4[23];
                
                // The partnership table must be linked and copied before TotalNetIncome sums its
                // column 0.
                T1TaxUtil.LinkAndCopyTables(T1Client.Schedule4PartnershipIncomeTable, T1Client.TP1NetPartnershipIncTable, new int[] { (int)Sch4PartnershipIncome.TP1NetPartnershipIncValue }, new int[] { (int)TP1NetPartnershipInc.Total}, new int[0]);
                // From 10141_TP1NetPartnershipInc.Sum                
                T1Client.TP1InvestIncome[(int)TP1InvestInc.TotalNetIncome] = T1Client.TP1InvestIncome.Sum((int)TP1InvestInc.Line101398_TotalOtherElgDivs, (int)TP1InvestInc.Line10141_Share) + T1Client.TP1NetPartnershipIncTable.SumSlips(0);


                #endregion
            }

        }


        // TP59 automobile calculations
        public static void CalcTP1AutomobileSummary(T12011Client T1Client)
        {
            // With TriggerType zero, neither summary form is rebuilt.
            if (T1Client.TP1Calc.B[(int)T1CalcFlag.TriggerType] != 0)
            {
                #region TP59 Autos

                // The outer loop walks summary copies by the TP59Auto copy count. Only the Left
                // copy does the work; every other copy has its auto summary emptied.
                for (int i = 0; i < T1Client.TP59Auto.CopyCount; i++)
                {
                    // Get TP59AutoSummary form
               
                    TExpandingGroup agAuto = T1Client.TP59AutoSummary[i];
                    // promTotal and promTradeTotal hold the column totals of the two summaries for
                    // the same copy index.
                    TSingleGroup promTotal = T1Client.TP59AutoSummaryTotal[i];

                    // Get TP78AutoSummary form
                    TExpandingGroup agTradeAuto = T1Client.TP78AutoSummary[i];
                    TSingleGroup promTradeTotal = T1Client.TP78AutoSummaryTotal[i];

                    // The Calc flag is 1 on the Left copy and 0 on the others.
                    promTotal.B[(int)AdvFlg.Calc] = Convert.ToByte(i == (int)FormInstance.Left);

                    // Both summaries get exactly four rows, one per auto slot. The inner loop
                    // covers slots 0 to 3, so autos beyond the fourth never appear.
                    agAuto.GroupCount = 4;
                    agTradeAuto.GroupCount = 4;

                    if (i == (int)FormInstance.Left) // Process only needs to happen once. 
                    {
                        TExpandingGroup cca;
                        TSingleGroup prom;
                        TSingleGroup newEntry;
                        
                        // Loop of TP59 Auto Table.
                        for (int j = 0; j <= 3; j++)
                        {
                            // Initial designations.
                            if (j < T1Client.TP59Auto.CopyCount)
                            {
                                // The CCA table is kept only when it has rows. A null cca makes
                                // the code below skip the link and write zero to column 2.
                                prom = T1Client.TP59Auto[j];
                                if (T1Client.TP59AutoCCA[j].GroupCount > 0)
                                {
                                    cca = T1Client.TP59AutoCCA[j];
                                }
                                else
                                {
                                    cca = null;
                                }

                            }
                            else
                            {
                                // Slots at or beyond the auto copy count have no source form and
                                // take the empty-slot branch below.
                                prom = null;
                                cca = null;
                                newEntry = null;

                            }
                            if (prom != null)
                            {
                                // B[1] zero places the auto in the TP59 summary, and any other
                                // value places it in the TP78 trade summary. In the row not
                                // chosen, columns 0 to 3 are flagged ENoCalc, ENegative and
                                // EProtect are cleared, and the values are zeroed, so each auto
                                // counts in one summary only.
                                if (prom.B[1] == 0)
                                {
                                    newEntry = agAuto[j];
                                    newEntry.AddLink(prom);
                                    // In the chosen row, ENoCalc is cleared and EProtect is set on
                                    // columns 0 to 3.
                                    agAuto[j].AndOrRFList(new int[] { 0, 1, 2, 3 },
                                        ~FieldFlags.ENoCalc, FieldFlags.EProtect);
                                    agTradeAuto[j].AndOrRFList(new int[] { 0, 1, 2, 3 }, ~(FieldFlags.ENegative | FieldFlags.EProtect), FieldFlags.ENoCalc);
                                    agTradeAuto[j].ClearReals(new int[] { 0, 1, 2, 3 });
                                }
                                else
                                {
                                    newEntry = agTradeAuto[j];
                                    newEntry.AddLink(prom);
                                    agTradeAuto[j].AndOrRFList(new int[] { 0, 1, 2, 3 },
                                        ~FieldFlags.ENoCalc, FieldFlags.EProtect);
                                    agAuto[j].AndOrRFList(new int[] { 0, 1, 2, 3 }, ~(FieldFlags.ENegative | FieldFlags.EProtect), FieldFlags.ENoCalc);
                                    agAuto[j].ClearReals(new int[] { 0, 1, 2, 3 });
                                }

                                // The row is linked to both the auto form and the first CCA group,
                                // when one exists.
                                if (cca != null)
                                {
                                    newEntry.AddLink(cca[0]);
                                }

                                // Column mapping for the chosen row: 1 takes auto field 78, 2
                                // takes the CCA legacy closing cost passed through CFindPos, 3
                                // takes field 39 and 0 takes field 85.
                                newEntry[1] = prom[78];
                                if (cca != null && cca.GroupCount > 0)
                                {
                                    newEntry[2] = MathUtil.CFindPos(cca[0].R[(int)CapCostAllowanceClient.LegacyClosing_CostBeforeDEC]);
                                }
                                else
                                {
                                    newEntry[2] = Decimal.Zero;
                                }
                                newEntry[3] = prom[39];
                                newEntry[0] = prom[85];
                            }
                            else
                            {
                                // For an empty slot, columns 0 to 2 of both summary rows and total
                                // column j are flagged ENoCalc, with ENegative and EProtect
                                // cleared.
                                agTradeAuto[j].AndOrRFList(new int[] { 0, 1, 2 }, ~(FieldFlags.ENegative | FieldFlags.EProtect), FieldFlags.ENoCalc);
                                agAuto[j].AndOrRFList(new int[] { 0, 1, 2 }, ~(FieldFlags.ENegative | FieldFlags.EProtect), FieldFlags.ENoCalc);
                                promTotal.AndOrRF(j, ~(FieldFlags.ENegative | FieldFlags.EProtect), FieldFlags.ENoCalc);
                                promTradeTotal.AndOrRF(j, ~(FieldFlags.ENegative | FieldFlags.EProtect), FieldFlags.ENoCalc);
                            }
                        }

             

                        // Sum totals on prmatine Auto Summary forms
                      
                        for (int j = 0; j <= 3; j++)
                        {
                            
                            // Sum totals
                            promTotal[j] = agAuto.SumSlips(j);
                        }

                        // Sum totals on promtine trade summary forms
                        for (int j = 0; j <= 3; j++)
                        {
                            // Totals are summed across all four rows of each summary. An auto's
                            // values appear in only one of the two, because the other summary's
                            // row was cleared.
                            promTradeTotal[j] = agTradeAuto.SumSlips(j);
                        }

                    }
                    else
                    {
                        // Clear out the total table if we are dealing with the right side.
                        agAuto.GroupCount = 0;
                    }

                }
                #endregion
            }
        }

        /// <summary>
        /// Perform the RRSP calculations
        /// </summary>
        public static void CalcTP1RRSP(T12011Client T1Client)
        {


            // Calculations that should only be performed if the tax program has been fully loaded.
            if (T1Client.TP1Calc.B[(int)T1CalcFlag.TriggerType] != 0)
            {
                // The TP931 header takes the tax year plus both names and SINs. Client fields go
                // to string slots 0, 4 and 1, and spouse fields go to 2, 5 and 3.
                T1Client.TP931[0] = TaxConstants.TaxYear;
                T1Client.TP931.S[0] = T1Client.T1Info.S[(int)T1Entry.LastNameClient];
                T1Client.TP931.S[4] = T1Client.T1Info.S[(int)T1Entry.FirstNameClient];
                T1Client.TP931.S[1] = T1Client.T1Info.S[(int)T1Entry.SocialInsuranceNumberClient];

                T1Client.TP931.S[2] = T1Client.T1Info.S[(int)T1Entry.LastNameSpouse];
                T1Client.TP931.S[5] = T1Client.T1Info.S[(int)T1Entry.FirstNameSpouse];
                T1Client.TP931.S[3] = T1Client.T1Info.S[(int)T1Entry.SocialInsuranceNumberSpouse];

                T1Client.TP931[27] = T1Client.T2205.NCSum(new int[] { (int)T2205Entry.PSPWithdrawals, (int)T2205Entry.PSPContributions});
                T1Client.TP931[28] = T1Client.T2205[(int)T2205Entry.PSPSa];
                T1Client.TP931[29] = T1Client.T2205[(int)T2205Entry.T1013RetireSavPlusPSPDed];
                T1Client.TP931[1] = T1Client.T2205[(int)T2205Entry.OldAge];
                T1Client.TP931[2] = T1Client.T2205[(int)T2205Entry.MaxPSPPlusRSPDed];
                T1Client.TP931[3] = MathUtil.CFindPos(T1Client.TP931[1] - T1Client.TP931[2]);
                T1Client.TP931[4] = T1Client.TP931.Sum(27,29);
                T1Client.TP931[5] = T1Client.T2205[(int)T2205Entry.EmployeeSharesUnlnlimtedCostAdjustment];
                T1Client.TP931[6] = MathUtil.CFindPos(T1Client.TP931[4] - T1Client.TP931[5]);
                T1Client.TP931[7] = MathUtil.CFindMin(T1Client.TP931[3], T1Client.TP931[6]);
                T1Client.TP931[11] = T1Client.T2205[(int)T2205Entry.FixedMoneyPurchasePenContOfTotPensionAdj];
                T1Client.TP931[12] = T1Client.T2205[(int)T2205Entry.MaxPSPPlusRSPDed1];
                // The second block repeats the pattern: 13 = CFindPos(11 − 12), 15 = 13 + 14, 18 =
                // CFindPos(16 − 17) and 19 = the CFindMin of 15 and 18.
                T1Client.TP931[13] = MathUtil.CFindPos(T1Client.TP931[11] - T1Client.TP931[12]);
                T1Client.TP931[14] = T1Client.T2205[(int)T2205Entry.PreviousService];
                T1Client.TP931[15] = T1Client.TP931.Sum(13,14);
                T1Client.TP931[16] = T1Client.T2205[(int)T2205Entry.ForeignLivingCost];
                T1Client.TP931[17] = T1Client.T2205[(int)T2205Entry.ControlSoftContingency];
                T1Client.TP931[18] = MathUtil.CFindPos(T1Client.TP931[16] - T1Client.TP931[17]);
                T1Client.TP931[19] = MathUtil.CFindMin(T1Client.TP931[15], T1Client.TP931[18]);
                T1Client.TP931.R[20] = MathUtil.CFindPos(T1Client.T2205[18] - T1Client.T2205[(int)T2205Entry.PreviousService]);
                T1Client.TP931[30] = T1Client.TP931[14];
                T1Client.TP931[31] = T1Client.TP931[20] + T1Client.TP931[30];
                T1Client.TP931[32] = T1Client.TP931[19];
                T1Client.TP931[33] = T1Client.TP931[31] - T1Client.TP931[32];

                // The TP9353 header takes the tax year, the client's identity, TP1Calc string 2,
                // the postal code and T1Info string 11.
                T1Client.TP9353[0] = TaxConstants.TaxYear;
                T1Client.TP9353.S[0] = T1Client.T1Info.S[(int)T1Entry.LastNameClient];
                T1Client.TP9353.S[1] = T1Client.T1Info.S[(int)T1Entry.FirstNameClient];
                T1Client.TP9353.S[2] = T1Client.T1Info.S[(int)T1Entry.SocialInsuranceNumberClient];
                T1Client.TP9353.S[3] = T1Client.TP1Calc.S[2];
                T1Client.TP9353.S[4] = T1Client.T1Info.S[(int)T1Entry.PostalCodeClient];
                T1Client.TP9353.S[5] = T1Client.T1Info.S[11];

                // Contributions, with those of type 4 summed apart and type 1 left out
                decimal contributions = 0;
                decimal type4Contributions = 0;
                for (int j = 0; j < T1Client.T1RRSPContributionTable.GroupCount; j++)
                {
                    TSingleGroup contribution = T1Client.T1RRSPContributionTable[j];
                    if (contribution.B[0] == 4)
                    {
                        type4Contributions += contribution.R[0];
                    }
                    else if (contribution.B[0] != 1)
                    {
                        contributions += contribution.R[0];
                    }
                }
                T1Client.TP9353[1] = contributions + type4Contributions;
                T1Client.TP9353[4] = T1Client.TP9353.Sum(2, 3);
                T1Client.TP9353[5] = MathUtil.CFindPos(T1Client.TP9353[1] - T1Client.TP9353[4]);
                T1Client.TP9353[6] = MathUtil.CFindMin(
                    MathUtil.CFindMin(T1Client.T1RRSPDeduction[2], T1Client.T1RRSPDeduction[5]),
                    MathUtil.CFindPos(T1Client.TP9353[5] - T1Client.T1RRSPDeduction[17] - T1Client.T1RRSPDeduction[18] - T1Client.T1RRSPDeduction[0]));
                T1Client.TP9353[9] = T1Client.TP9353.Sum(6, 8);
                T1Client.TP9353[10] = MathUtil.CFindPos(T1Client.TP9353[5] - T1Client.TP9353[9]);

                if (T1Client.T1RRSPDeduction[25] > Decimal.Zero)
                {
                    T1Client.TP9353[18] = T1Client.T1RRSPDeduction[25];
                }
                else
                {
                    T1Client.TP9353[18] = T1Client.T1RRSPDeduction[TPF1YStringLengthMax];
                }
                if (T1Client.T1RRSPDeduction[77] > Decimal.Zero)
                {
                    T1Client.TP9353[11] = T1Client.T1RRSPDeduction[77];
                }
                else
                {
                    T1Client.TP9353[11] = T1Client.T1RRSPDeduction[78];
                }
                T1Client.TP9353[12] = T1Client.T1RRSPDeduction[56];
                T1Client.TP9353[17] = T1Client.T1RRSPDeduction[79];

                if (T1Client.TP1Calc.B[3] == 1 || T1Client.T1Info[6] != Decimal.Zero)
                {
                    T1Client.TP9353[19] = T1Client.TP9353[18];
                    T1Client.TP9353[14] = T1Client.TP9353[11];
                }
                else
                {
                    T1Client.TP9353[19] = T1Client.T1RRSPDeduction[TPF1YStringLengthMax];
                    T1Client.TP9353[14] = T1Client.T1RRSPDeduction[78];
                }
                T1Client.TP9353[20] = T1Client.TP9353[12];
                T1Client.TP9353[15] = T1Client.TP9353[17];
                T1Client.TP9353[16] = MathUtil.CFindPos(T1Client.TP9353[14] - T1Client.TP9353[15]);
                T1Client.TP9353[21] = MathUtil.CFindPos(T1Client.TP9353[19] - T1Client.TP9353[20]);
            }
        }

        /// <summary>
        /// Runs without the TriggerType check, so every call rewrites the header strings and the
        /// RL7 figures.
        /// </summary>
        public static void PreCalcTP96555(T12011Client T1Client)
        {
            // Fixed Entries (from Clients Basic Information)
            T1Client.TP96555.S[0] = T1Client.T1Info.S[(int)T1Entry.LastNameClient];
            T1Client.TP96555.S[1] = T1Client.T1Info.S[(int)T1Entry.FirstNameClient];
            // With a unit number the street line reads "unit - street pobox rr", for example "12 -
            // Main St" followed by the PO box and RR text. When GetPOBox or GetRR return empty
            // strings, their separating spaces remain in the result.
            if (!String.IsNullOrEmpty(T1Client.T1Info.S[(int)T1Entry.UnitNumberClient]))
            {
                T1Client.TP96555.S[2] = string.Format("{0} - {1} {2} {3}", 
                    T1Client.T1Info.S[(int)T1Entry.UnitNumberClient],
                    T1Client.T1Info.S[(int)T1Entry.StreetClient],
                    T1Client.GetPOBox(T1Client.T1Info.S[(int)T1Entry.POBoxClient]),
                    T1Client.GetRR(T1Client.T1Info.S[(int)T1Entry.RRClient]));
            }
            else
            {
                T1Client.TP96555.S[2] = string.Format("{0} {1} {2}",
                    T1Client.T1Info.S[(int)T1Entry.StreetClient],
                    T1Client.GetPOBox(T1Client.T1Info.S[(int)T1Entry.POBoxClient]),
                    T1Client.GetRR(T1Client.T1Info.S[(int)T1Entry.RRClient]));
            }
            // City and province are joined with a single space.
            T1Client.TP96555.S[3] = string.Format("{0} {1}", T1Client.T1Info.S[(int)T1Entry.CityClient], T1Client.T1Info.S[(int)T1Entry.ProvinceClient]);
            T1Client.TP96555.S[4] = T1Client.T1Info.S[(int)T1Entry.PostalCodeClient];

            // Share fields across table stacks

            StructUtil.Share2Values(T1Client.TP96555,76, T1Client.TP96555, 79);
            // Fields 76/79 and 93/87 are shared in pairs. Fields 79 and 87 then feed the Part 5
            // subtotal, so the sharing has to come before it.
            StructUtil.Share2Values(T1Client.TP96555,93, T1Client.TP96555, 87);

            // Share T.row 21 values
            T1Client.TP96555[68] = T1Client.RL7Summary[(int)RL7Entry.RL7Part1 /*11*/]; // Bility cost
            T1Client.TP96555[69] = T1Client.RL7Summary[(int)RL7Entry.RL7Line3_Area /*12*/]; // Foregone
            // Field 80 is not set here, so the subtotal uses its stored value. Example: 68 = 5000,
            // 69 = 1000 and 80 = 0 give 71 = 6000.
            T1Client.TP96555[71] = T1Client.TP96555.NCSum(new int[] { 68, 69, 80 }); // Line 1 Subtotal

            T1Client.TP96555[70] = T1Client.RL7Summary[(int)RL7Entry.RL7Part2 /*13*/]; // Subsidies
            // Continuing the example: 70 = 2000 gives 77 = 6000 − 2000 = 4000.
            T1Client.TP96555[77] = MathUtil.CFindPos(T1Client.TP96555[71] - T1Client.TP96555[70]); // Part 1 - Opening Bal
            T1Client.TP96555[81] = T1Client.TP96555[70]; // Part 2 - Opening Bal - shared.
            T1Client.TP96555[82] = T1Client.RL7Summary[(int)RL7Entry.RL7Line2_Area /*14*/]; // Repayments
            T1Client.TP96555[83] = T1Client.TP96555.NCSum(new int[] { 81, 82 }); // Part 2 - Subtotal

            T1Client.TP96555[106] = T1Client.TP96555.NCSum(new int[] { 84, 105 }); // Part 4 - Sub1 
            T1Client.TP96555[98] = MathUtil.FindPos(T1Client.TP96555[106] - T1Client.TP96555[97]); // Part 4 - Foregone Rental

            // Part 5 copies 77 and 82, so both must already be computed at this point.
            T1Client.TP96555[85] = T1Client.TP96555[77]; // Part 5 - Opening
            T1Client.TP96555[86] = T1Client.TP96555[82]; // Part 5 - Repay
            T1Client.TP96555[88] = T1Client.TP96555.NCSum(new int[] { 79, 86, 87 }); // Part 5 - Subtotal

            T1Client.TP96555[89] = MathUtil.CFindPos(T1Client.TP96555[85] - T1Client.TP96555[88]); // Part 5 - Net1
            T1Client.TP96555[90] = MathUtil.CFindPos(T1Client.TP96555[98] - T1Client.TP96555[89]);  // Part 5 - Net2
            // The result is the smaller of the Part 2 subtotal and the Part 5 net amount in field
            // 90.
            T1Client.TP96555[91] = MathUtil.CFindMin(T1Client.TP96555[83], T1Client.TP96555[90]);
         }
        
        #endregion
    }
}
