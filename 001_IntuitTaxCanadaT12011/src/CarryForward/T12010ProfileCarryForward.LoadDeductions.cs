/*
 * Carries last year's deduction, loss, pension, savings-plan, employment-expense and resource data
 * from the LastYear client into the current-year T1Client. Every last-year group is fetched and
 * cast once at the top. Each region then maps fields from last year's lines onto this year's
 * lines, sometimes combining several lines or splitting an amount across caps. The TP-prefixed
 * targets are mostly filled only when LastTP1Calc.B[2] > 0. Those copies usually pass the
 * last-year TP value together with the matching federal value, or set flag bit 1 on a field when
 * the two differ. Expandable tables are copied row by row and rows that count as empty are
 * dropped. When TaxPayer is set, the auto worksheets for the taxpayer and, if present, the spouse
 * are handed to DoAuto and DoBusinessAuto, and the CCA step reads the shared TaxDates[0].
 */
namespace Intuit.Tax.Canada.T12011.CarryForward
{
   using System;

   using Intuit.Tax.Canada.T1.Util;
   using Intuit.Tax.Canada.T12011.Client;
   using Intuit.Tax.Engine.Client;
   using Intuit.Tax.Engine.Group;
   using Intuit.Tax.Engine.Util;
   using Intuit.Tax.ProfileSupport.Util;
   using ProFileTL.Group;

   internal static partial class T12010ProfileCarryForward
   {
      /// <summary>
      /// Returns nothing; every effect is a write into T1Client, plus T1Spouse through the auto
      /// step at the end. LastYearSpouse is only tested for null and passed on, and TaxPayer only
      /// decides whether the auto worksheets run. LastYear must be non-null, because every group
      /// below is read from it before any check.
      /// </summary>
      public static void CalcCarryForward_LoadDeductions(T12011Client T1Client, T12011Client T1Spouse, ProFileTL.Client.IGPClient LastYear, ProFileTL.Client.IGPClient LastYearSpouse, bool TaxPayer)
      {
         // Each GetGroup result is cast straight to the interface the code expects. A group of
         // another type throws InvalidCastException here, before any current-year field has been
         // written.
         ISingleGroup LastT1ABIL = (ISingleGroup)LastYear.GetGroup("T1ABIL");
         ISingleGroup LastTP1Calc = (ISingleGroup)LastYear.GetGroup("TP1Calc");
         ISingleGroup LastTP2321 = (ISingleGroup)LastYear.GetGroup("TP2321");
         ISingleGroup LastT1LPP = (ISingleGroup)LastYear.GetGroup("T1LPP");
         ISingleGroup LastTP1LPP = (ISingleGroup)LastYear.GetGroup("TP1LPP");
         ISingleGroup LastT1NetCapitalLosses = (ISingleGroup)LastYear.GetGroup("T1NetCapitalLosses");
         ISingleGroup LastTP729 = (ISingleGroup)LastYear.GetGroup("TP729");
         ISingleGroup LastTP1012A = (ISingleGroup)LastYear.GetGroup("TP1012A");
         ISingleGroup LastTP7267 = (ISingleGroup)LastYear.GetGroup("TP7267");
         ISingleGroup LastT1NonCapitalLosses = (ISingleGroup)LastYear.GetGroup("T1NonCapitalLosses");
         ISingleGroup LastTP1NonCapitalLosses = (ISingleGroup)LastYear.GetGroup("TP1NonCapitalLosses");
         // IExpandingGroup tables are read below through GroupCount and Group(i), while
         // IMultiSingle forms are read through CopyCount and the indexer. The cast chosen here
         // decides which access pattern a later loop can use.
         IExpandingGroup LastSupportTable1 = (IExpandingGroup)LastYear.GetGroup("SupportTable1");
         IExpandingGroup LastSupportTable2 = (IExpandingGroup)LastYear.GetGroup("SupportTable2");
         ISingleGroup LastTP1Support = (ISingleGroup)LastYear.GetGroup("TP1Support");
         IMultiSingle LastT1M = (IMultiSingle)LastYear.GetGroup("T1M");
         IMultiSingle LastTP347 = (IMultiSingle)LastYear.GetGroup("TP347");
         ISingleGroup LastT1RPP = (ISingleGroup)LastYear.GetGroup("T1RPP");
         ISingleGroup LastT1RRSPLimit = (ISingleGroup)LastYear.GetGroup("T1RRSPLimit");
         ISingleGroup LastT657 = (ISingleGroup)LastYear.GetGroup("T657");
         ISingleGroup LastTP1RPP = (ISingleGroup)LastYear.GetGroup("TP1RPP");
         ISingleGroup LastT1RRSPDeduction = (ISingleGroup)LastYear.GetGroup("T1RRSPDeduction");
         IExpandingGroup LastT1RRSPContributionTable = (IExpandingGroup)LastYear.GetGroup("T1RRSPContributionTable");
         IExpandingGroup LastTP7267WC2 = (IExpandingGroup)LastYear.GetGroup("TP7267WC2");
         IExpandingGroup LastT657CFWDTable = (IExpandingGroup)LastYear.GetGroup("T657CFWDTable");
         IExpandingGroup LastTP7267WorkChartSO = (IExpandingGroup)LastYear.GetGroup("TP7267WorkChartSO");
         IExpandingGroup LastT1OtherDedUnionDuesTable = (IExpandingGroup)LastYear.GetGroup("T1OtherDedUnionDuesTable");
         IExpandingGroup LastT1OtherDedEmploymentExpenses = (IExpandingGroup)LastYear.GetGroup("T1OtherDedEmploymentExpenses");
         IExpandingGroup LastT1OtherDedOtherDeductions = (IExpandingGroup)LastYear.GetGroup("T1OtherDedOtherDeductions");
         IExpandingGroup LastT1OtherDedAdditionalDeductions = (IExpandingGroup)LastYear.GetGroup("T1OtherDedAdditionalDeductions");
         ISingleGroup LastT1 = (ISingleGroup)LastYear.GetGroup("T1");
         ISingleGroup LastT936 = (ISingleGroup)LastYear.GetGroup("T936");
         ISingleGroup LastTP1ScheduleG = (ISingleGroup)LastYear.GetGroup("TP1ScheduleG");
         ISingleGroup LastTP726202 = (ISingleGroup)LastYear.GetGroup("TP726202");
         ISingleGroup LastT777 = (ISingleGroup)LastYear.GetGroup("T777");
         ISingleGroup LastT777Details = (ISingleGroup)LastYear.GetGroup("T777Details");
         IExpandingGroup LastT777DetailsWorkHomeExpenses = (IExpandingGroup)LastYear.GetGroup("T777DetailsWorkHomeExpenses");
         IExpandingGroup LastT777DetailsSalaryExpenses = (IExpandingGroup)LastYear.GetGroup("T777DetailsSalaryExpenses");
         IExpandingGroup LastT777DetailsCommissionExpenses = (IExpandingGroup)LastYear.GetGroup("T777DetailsCommissionExpenses");
         IExpandingGroup LastT777DetailsCCATable = (IExpandingGroup)LastYear.GetGroup("T777DetailsCCATable");
         IExpandingGroup LastT777DetailsDispositionofToolsYearsPrev = (IExpandingGroup)LastYear.GetGroup("T777DetailsDispositionofToolsYearsPrev");
         IExpandingGroup LastT777DetailsDispositionofTools = (IExpandingGroup)LastYear.GetGroup("T777DetailsDispositionofTools");
         ISingleGroup LastTP59 = (ISingleGroup)LastYear.GetGroup("TP59");
         ISingleGroup LastTP59n = (ISingleGroup)LastYear.GetGroup("TP59n");
         IExpandingGroup LastTP784CCATable = (IExpandingGroup)LastYear.GetGroup("TP784CCATable");
         ISingleGroup LastTP752 = (ISingleGroup)LastYear.GetGroup("TP752");
         ISingleGroup LastTP7266 = (ISingleGroup)LastYear.GetGroup("TP7266");
         ISingleGroup LastTP96532 = (ISingleGroup)LastYear.GetGroup("TP96532");
         IMultiSingle LastT1ResourceActivities = (IMultiSingle)LastYear.GetGroup("T1ResourceActivities");
         ISingleGroup LastT1Resource = (ISingleGroup)LastYear.GetGroup("T1Resource");
         ISingleGroup LastT1ResourceCEC = (ISingleGroup)LastYear.GetGroup("T1ResourceCEC");
         IExpandingGroup LastT5004Table = (IExpandingGroup)LastYear.GetGroup("T5004Table");
         IExpandingGroup LastTP10796Table = (IExpandingGroup)LastYear.GetGroup("TP10796Table");
         IMultiSingle LastT2200 = (IMultiSingle)LastYear.GetGroup("T2200");
         IMultiSingle LastTP643 = (IMultiSingle)LastYear.GetGroup("TP643");
         IMultiSingle LastTL2 = (IMultiSingle)LastYear.GetGroup("TL2");
         IMultiSingle LastTP66 = (IMultiSingle)LastYear.GetGroup("TP66");
         ISingleGroup LastT2222 = (ISingleGroup)LastYear.GetGroup("T2222");
         IExpandingGroup LastT2222TravelTable = (IExpandingGroup)LastYear.GetGroup("T2222TravelTable");
         IExpandingGroup LastT929AttendantCareTable = (IExpandingGroup)LastYear.GetGroup("T929AttendantCareTable");
         IExpandingGroup LastT1ResourceIncome = (IExpandingGroup)LastYear.GetGroup("T1ResourceIncome");
         IExpandingGroup LastT1ResourceExpenses = (IExpandingGroup)LastYear.GetGroup("T1ResourceExpenses");
         IExpandingGroup LastT1ResourceCCAClass = (IExpandingGroup)LastYear.GetGroup("T1ResourceCCAClass");
         IExpandingGroup LastT1ResourceCCAAsset = (IExpandingGroup)LastYear.GetGroup("T1ResourceCCAAsset");

         #region ABIL
         T1Client.T1ABIL[30] = LastT1ABIL.NCSum(30, 34);
         if (LastTP1Calc.B[2] > 0)
            T1TaxUtil.IfDifReal(T1Client.TP2321, 20, LastTP2321.NCSum(20, 32).CDollar(), LastT1ABIL.NCSum(30, 34).CDollar());

         T1Client.T1ABIL[28] = (LastT1ABIL[24] * 100m).CSafeDivide(10000m);
         #endregion

         #region LPP
         // Each current LPP line takes a later last-year line (1←7, 5←10, 8←13, 11←16, 14←19,
         // 17←22, 20←23). The TP1LPP block below and the first row of the Application table use
         // the same pairs.
         T1Client.T1LPP[1] = LastT1LPP[7];
         T1Client.T1LPP[5] = LastT1LPP[10];
         T1Client.T1LPP[8] = LastT1LPP[13];
         T1Client.T1LPP[11] = LastT1LPP[16];
         T1Client.T1LPP[14] = LastT1LPP[19];
         T1Client.T1LPP[17] = LastT1LPP[22];
         T1Client.T1LPP[20] = LastT1LPP[23];

         if (LastTP1Calc.B[2] > 0)
         {
            // For each TP1LPP target, IfDifReal receives last year's TP value and the federal
            // value from the same last-year line.
            T1TaxUtil.IfDifReal(T1Client.TP1LPP, 1, LastTP1LPP[7], LastT1LPP[7]);
            T1TaxUtil.IfDifReal(T1Client.TP1LPP, 5, LastTP1LPP[10], LastT1LPP[10]);
            T1TaxUtil.IfDifReal(T1Client.TP1LPP, 8, LastTP1LPP[13], LastT1LPP[13]);
            T1TaxUtil.IfDifReal(T1Client.TP1LPP, 11, LastTP1LPP[16], LastT1LPP[16]);
            T1TaxUtil.IfDifReal(T1Client.TP1LPP, 14, LastTP1LPP[19], LastT1LPP[19]);
            T1TaxUtil.IfDifReal(T1Client.TP1LPP, 17, LastTP1LPP[22], LastT1LPP[22]);
            T1TaxUtil.IfDifReal(T1Client.TP1LPP, 20, LastTP1LPP[23], LastT1LPP[23]);
         }
         #endregion

         #region CFWD
         T1Client.T1NetCapitalLosses[1] = LastT1NetCapitalLosses[21];
         T1Client.T1NetCapitalLosses[2] = LastT1NetCapitalLosses[22];
         T1Client.T1NetCapitalLosses[3] = LastT1NetCapitalLosses[23];
         T1Client.T1NetCapitalLosses[4] = LastT1NetCapitalLosses[24];

         StructUtil.AssignValues(new StructUtil.TValueRef[]{
							                                           StructUtil.ValueRef(T1Client.T657, 119),
							                                           StructUtil.ValueRef(T1Client.T1NetCapitalLosses, 38),
							                                           StructUtil.ValueRef(T1Client.T1ABIL, 28),
						                                           }, LastT657[119]);

         T1Client.T1NetCapitalLosses[26] = LastT1NetCapitalLosses[34];
         T1Client.T1NetCapitalLosses[27] = LastT1NetCapitalLosses[35].CDollar();

         if (LastTP1Calc.B[2] > 0)
         {
            T1TaxUtil.IfDifReal(T1Client.TP729, 0, LastTP729[37], LastT1NetCapitalLosses[21]);
            T1TaxUtil.IfDifReal(T1Client.TP729, 2, LastTP729[44], LastT1NetCapitalLosses[22]);
            T1TaxUtil.IfDifReal(T1Client.TP729, 4, LastTP729[54], LastT1NetCapitalLosses[23]);
            T1TaxUtil.IfDifReal(T1Client.TP729, 6, LastTP729[64], LastT1NetCapitalLosses[24]);
            T1TaxUtil.IfDifReal(T1Client.TP729, 19, LastTP729[74], LastT1NetCapitalLosses[34]);
            T1TaxUtil.IfDifReal(T1Client.TP729, 47, LastTP729[51] + LastTP1012A[69], LastT1NetCapitalLosses[35]);
            T1TaxUtil.RealCopyIfOverridden(T1Client.TP729, LastTP729, 22);

         }
         T1Client.TP7267[127] = LastTP7267[127];

         int[,] Application = new int[,]{
            {7,1}, {10,5}, {13,8}, {16,11}, {19,14}, {22,17}, {23,20},
            {47,41}, {50,45}, {53,48}, {56,51}, {59,54}, {62,57}, {65,60}, {68,63}, {71,66}, {72, 69},
            {97,91}, {100,95}, {103,98}, {106,101}, {109,104}, {112,107}, {115,110}, {118,113}, {121,116}, {122,119},
            {133, 130}};

         for (int Index = 0; Index <= 27; Index++)
         {
            T1Client.T1NonCapitalLosses[Application[Index, 1]] = LastT1NonCapitalLosses[Application[Index, 0]];
         }

         // The TP copy uses the same 28 pairs and hands IfDifReal the TP value and the federal
         // value from the same last-year line.
         if (LastTP1Calc.B[2] > 0)
            for (int Index = 0; Index <= 27; Index++)
            {
               T1TaxUtil.IfDifReal(T1Client.TP1NonCapitalLosses, Application[Index, 1], LastTP1NonCapitalLosses[Application[Index, 0]], LastT1NonCapitalLosses[Application[Index, 0]]);
            }
         #endregion

         #region SupportTable1
         // TableIndex advances only for rows that are kept, which compacts the table. If last
         // year's rows 0 and 2 are empty and row 1 is filled, the filled row lands at index 0 this
         // year.
         int TableIndex = 0;
         int GroupCountEnd = LastSupportTable1.GroupCount - 1;
         for (int Index = 0; Index <= GroupCountEnd; Index++)
         {
            ISingleGroup LastYearTable = LastSupportTable1.Group(Index);
            // The second index array names field 0, the same field later copied as a string. A row
            // whose only content lies elsewhere counts as empty and is skipped.
            if (!LastYearTable.IsEmptyIncludes(new int[0], new int[] { 0 }, new int[0]))
            {
               // CheckGroup is called for TableIndex before the indexer reads that row. The target
               // row is therefore addressed only after that call.
               T1Client.SupportTable1.CheckGroup(TableIndex);
               TSingleGroup ThisYearTable = T1Client.SupportTable1[TableIndex];
               T1TaxUtil.CopyStrings(ThisYearTable, LastYearTable, 0);
               T1TaxUtil.CopyBooleans((ISingleGroup)ThisYearTable, LastYearTable, 0);

               TableIndex++;
            }
         }
         #endregion

         #region SupportTable2
         // Same compaction as SupportTable1, but emptiness is judged on string fields 0, 1 and 2,
         // and only those strings are copied.
         TableIndex = 0;
         GroupCountEnd = LastSupportTable2.GroupCount - 1;
         for (int Index = 0; Index <= GroupCountEnd; Index++)
         {
            ISingleGroup LastYearTable = LastSupportTable2.Group(Index);
            if (!LastYearTable.IsEmptyIncludes(new int[0], new int[] { 0, 1, 2 }, new int[0]))
            {
               T1Client.SupportTable2.CheckGroup(TableIndex);
               TSingleGroup ThisYearTable = T1Client.SupportTable2[TableIndex];
               T1TaxUtil.CopyStrings(ThisYearTable, LastYearTable, 0, 1, 2);

               TableIndex++;
            }
         }
         if (LastTP1Calc.B[2] > 0)
            T1Client.TP1Support.B[0] = LastTP1Support.B[0];
         #endregion

         #region SupportT1M
         for (int Index = 0; Index <= ((IMultiForm)LastT1M).CopyCount - 1; Index++)
         {
            ISingleGroup source = LastT1M[Index];
            if (source[40] != 0.0m)
            {
               TSingleGroup G = T1Client.T1M[((TMultiForm)T1Client.T1M).AddCombination((ProFileTL.Field.FieldFlags)64)];
               G[35] = source[40];
               T1TaxUtil.CopyReals((ISingleGroup)G, source, 2, 44, 45);
               if (LastTP1Calc.B[2] > 0)
               {
                  // LastTP347 is read by the source index, but the value is written to the TP347
                  // copy numbered like the new T1M form. Once zero-valued T1M copies are skipped,
                  // those two numbers can differ, so the pairing depends on CopyNo.
                  ISingleGroup LastYearTP347 = LastTP347[Index];
                  T1Client.TP347[(int)((TPrimativeGroup)G).CopyNo][12] = LastYearTP347[45];
               }
            }
         }
         #endregion

         #region T1OtherDed
         // All four other-deduction tables use the same emptiness rule, with field 0 in the second
         // index array.
         T1TaxUtil.CopyExpandableTable(T1Client.T1OtherDedUnionDuesTable, LastT1OtherDedUnionDuesTable, new int[0], new int[] { 0 }, new int[0]);
         T1TaxUtil.CopyExpandableTable(T1Client.T1OtherDedEmploymentExpenses, LastT1OtherDedEmploymentExpenses, new int[0], new int[] { 0 }, new int[0]);
         T1TaxUtil.CopyExpandableTable(T1Client.T1OtherDedOtherDeductions, LastT1OtherDedOtherDeductions, new int[0], new int[] { 0 }, new int[0]);
         T1TaxUtil.CopyExpandableTable(T1Client.T1OtherDedAdditionalDeductions, LastT1OtherDedAdditionalDeductions, new int[0], new int[] { 0 }, new int[0]);
         #endregion

         #region s-2-RRSPWS Limits 
         // Last year's amount R[100] is shared out in order across four caps: R[89], R[97], R[90]
         // and R[96]. Each step takes the lesser of what is left, floored by CFindPos, and its
         // cap. With R100=5000 and caps 2000, 1000, 1500 and 3000, this gives 2000, 1000, 1500 and
         // 500. Eligible, Eligible2 and Eligible3 are reused by the contribution block further
         // down.
         decimal Eligible = MathUtil.CFindMin(LastT1RRSPDeduction.R[100], LastT1RRSPDeduction.R[89]);
         decimal Eligible2 = MathUtil.CFindPos(LastT1RRSPDeduction.R[100] - Eligible).FindMin(LastT1RRSPDeduction.R[97]);
         decimal Eligible3 = MathUtil.CFindPos(LastT1RRSPDeduction.R[100] - Eligible - Eligible2).CFindMin(LastT1RRSPDeduction.R[90]);
         T1Client.T1RRSPDeduction.R[91] = Eligible;
         T1Client.T1RRSPDeduction.R[103] = Eligible2;
         T1Client.T1RRSPDeduction.R[101] = Eligible3;
         T1Client.T1RRSPDeduction.R[102] = MathUtil.CFindPos(LastT1RRSPDeduction.R[100] - Eligible - Eligible2 - Eligible3).CFindMin(LastT1RRSPDeduction.R[96]);
         #endregion

         #region RPPWS RPP Current Year
         T1Client.T1RPP[10] = LastT1RPP[19];					//10. RPP Outside
         T1Client.T1RPP[30] = LastT1RPP[39];					//30. Total

         if (LastT1RPP[19] > 0.0m)							//Display if total >0
         {
            T1Client.T1RPP[13] = LastT1RPP[13];					//13. Provincial PSPP Contributions
            T1Client.T1RPP[15] = LastT1RPP[15] + LastT1RPP[17];	//15. Premium PSPP Contributions + Other (17)
         }
         if (LastT1RPP[41] > 0.0m)
         {
            T1Client.T1RPP[20] = LastT1RPP[20];					//20. Total PSPP contributions - Slip	
            T1Client.T1RPP[21] = LastT1RPP[20] - LastT1RPP[41];	//(21) Line 20 minus FED PSP Contribution
         }
         if (LastTP1Calc.B[2] > 0)
         {
            T1Client.TP1RPP[10] = LastTP1RPP[19];					//10. RPP Outside
            T1Client.TP1RPP[30] = LastTP1RPP[39];					//30. Total

            if (LastTP1RPP[19] > 0.0m)							//Display if total >0
            {
               T1TaxUtil.IfDifReal(T1Client.TP1RPP, 13, LastTP1RPP[13], LastT1RPP[13]);
               T1TaxUtil.IfDifReal(T1Client.TP1RPP, 15, LastTP1RPP.NCSum(15, 17), LastT1RPP.NCSum(15, 17));
            }
            if (LastTP1RPP[41] > 0.0m)
            {
               T1Client.TP1RPP[20] = LastTP1RPP[20];					//20. Total PSPP contributions - Slip	
               T1Client.TP1RPP[21] = LastTP1RPP[20] - LastTP1RPP[41];	//(21) Line 20 minus FED PSP Contribution
            }
         }
         #endregion

         #region RRSPWS RRSP / DPSP contributions
         T1TaxUtil.CopyStrings(T1Client.T1RRSPLimit, LastT1RRSPLimit, 2, 3);
         T1Client.T1RRSPDeduction[36] = MathUtil.CFindPos(LastT1RRSPLimit[23] - LastT1RRSPLimit[50]);	//Pensionable Copy
         T1Client.T1RRSPDeduction[39] = LastT1RRSPLimit[42];	//Year-end
         T1Client.T1RRSPDeduction[40] = LastT1RRSPLimit[43];	//Inter-province
         T1Client.T1RRSPDeduction[7] = LastT1RRSPLimit[49];
         T1Client.T1RRSPDeduction[42] = LastT1RRSPLimit[47];

         //Excess Contribution CFWD from last year
         if ((LastT1RRSPDeduction[25] - LastT1RRSPDeduction[56] - LastT1RRSPDeduction[57]) > 0.0m)
         {
            T1Client.T1RRSPDeduction[14] = LastT1RRSPDeduction.NCSum(14, 56, 57);
            T1Client.T1RRSPDeduction[10] = LastT1RRSPDeduction[10];
            T1Client.T1RRSPDeduction[13] = LastT1RRSPDeduction[13];
            T1Client.T1RRSPDeduction[55] = LastT1RRSPDeduction[55];
         }
         if ((LastT1RRSPDeduction[77] - LastT1RRSPDeduction[79] - LastT1RRSPDeduction[80]) > 0.0m)
         {
            //C. Lifelong Learning Plan
            T1Client.T1RRSPDeduction[72] = LastT1RRSPDeduction[72];		//Available till
            T1Client.T1RRSPDeduction[75] = LastT1RRSPDeduction[75];		//Remaining to repay
            T1Client.T1RRSPDeduction[76] = (LastT1RRSPDeduction[76] + LastT1RRSPDeduction[79] + LastT1RRSPDeduction[80]);
            if (LastT1RRSPDeduction.NCSum(76, 79, 80) < LastT1RRSPDeduction[75])
            {
               T1Client.T1RRSPDeduction[71] = LastT1RRSPDeduction[71];		//Projected repayment
            }
            else
            {
               if (LastT1RRSPDeduction[71] > 0.0m)
                  T1Client.T1RRSPDeduction.AppendMemo(ProFileTL.OFDType.None, 71, string.Format(((TGPClient)T1Client).GPFormSet.Strings[T12011Main.mstRRSPLifeLongLearningPlan], new object[] { 2007, 2008 }), false);
            }
         }

         if (LastT1RRSPDeduction[25] == 0.0m)
         {
            if ((LastT1RRSPDeduction[56] > 0.0m) || (LastT1RRSPDeduction[57] > 0.0m))
            {
               T1Client.T1RRSPDeduction.AppendMemo(ProFileTL.OFDType.None, 55, string.Format(((TGPClient)T1Client).ResourceStrings[T12011Main.mstProFileHomeBuyers], TaxYearConstants.CurrentYearTaxConstants.PreviousTaxYear, TaxYearConstants.CurrentYearTaxConstants.TaxYear), false);
            }
         }

         // The contribution table is copied before the split below, so any rows added there come
         // after the copied rows.
         T1TaxUtil.CopyExpandableTable(T1Client.T1RRSPContributionTable, LastT1RRSPContributionTable, new int[0], new int[] { 0 }, new int[0]);

         if (LastT1RRSPDeduction[6] > 0.0m)
         {
            decimal RPP = 0m;
            decimal APSPA = 0m;
            decimal RetainedEarn = 0m;

            for (int Index = 0; Index < LastT1RRSPContributionTable.GroupCount; Index++)
            {
               ISingleGroup Source = LastT1RRSPContributionTable.Group(Index);
               if (Source.B[0] == 1)
               {
                  RPP = RPP + Source[0];
               }
               if ((Source.B[0] == 5))
               {
                  APSPA = APSPA + Source[0];
                  RetainedEarn = RetainedEarn + Source[1];
               }
            }
            Eligible = MathUtil.CFindPos(LastT1RRSPDeduction[22] - RPP) - LastT1RRSPDeduction[2];
            Eligible2 = MathUtil.CFindMinList(Eligible, APSPA, LastT1RRSPDeduction[6]);
            Eligible3 = RetainedEarn.CFindMin(MathUtil.CFindPos(LastT1RRSPDeduction[6] - Eligible2));
            decimal Eligible4 = MathUtil.CFindPos(LastT1RRSPDeduction[6] - Eligible2 - Eligible3).CFindMin(MathUtil.CFindPos(RPP + Eligible) - Eligible2);

            // A code-2 row receiving Eligible2 and Eligible3 is appended only when one of them is
            // positive. AddGroup returns the new row's index.
            if ((Eligible2 > 0.0m) || (Eligible3 > 0.0m))
            {
               TSingleGroup RRSPCont = (TSingleGroup)T1Client.T1RRSPContributionTable[T1Client.T1RRSPContributionTable.AddGroup()];
               RRSPCont.B[0] = 2;
               RRSPCont[0] = Eligible2;
               RRSPCont[1] = Eligible3;
            }
            decimal Eligible5 = MathUtil.CFindPos(LastT1RRSPDeduction[6] - Eligible2 - Eligible3 - Eligible4);
            if ((Eligible4 > 0.0m) || (Eligible5 > 0.0m))
            {
               TSingleGroup RRSPCont = (TSingleGroup)T1Client.T1RRSPContributionTable[T1Client.T1RRSPContributionTable.AddGroup()];
               RRSPCont.B[0] = 1;
               RRSPCont[0] = Eligible4;
               RRSPCont[1] = Eligible5;
            }
         }
         #endregion

         #region Claim and Deduction
         LastTP7267WC2.CheckGroup(8);
         // CFWDIndex is declared outside the loop because its final value, last year's row count,
         // is reused below as the slot for the newly built prior-year row.
         int CFWDIndex;
         for (CFWDIndex = 0; CFWDIndex < LastT657CFWDTable.GroupCount; CFWDIndex++)
         {
            // Rows keep their original index instead of being compacted. A row with an empty year
            // string leaves a gap that the pruning loop further down removes if IsEmpty reports it
            // empty.
            if (!string.IsNullOrEmpty(LastT657CFWDTable.Group(CFWDIndex).S[0]))
            {
               T1Client.T657CFWDTable.CheckGroup(CFWDIndex);
               ((TSingleGroup)T1Client.T657CFWDTable[CFWDIndex]).S[0] = LastT657CFWDTable.Group(CFWDIndex).S[0];
               ((TSingleGroup)T1Client.T657CFWDTable[CFWDIndex]).R[0] = LastT657CFWDTable.Group(CFWDIndex).R[0];
               ((TSingleGroup)T1Client.T657CFWDTable[CFWDIndex]).R[1] = LastT657CFWDTable.Group(CFWDIndex).R[1];
               ((TSingleGroup)T1Client.T657CFWDTable[CFWDIndex]).R[2] = LastT657CFWDTable.Group(CFWDIndex).R[2];
               ((TSingleGroup)T1Client.T657CFWDTable[CFWDIndex]).R[3] = LastT657CFWDTable.Group(CFWDIndex).R[3];

               // TP rows are paired with CFWD rows by position, not by link lookup, and only while
               // the index also exists in last year's TP7267WorkChartSO.
               if (LastTP1Calc.B[2] > 0 && CFWDIndex < LastTP7267WorkChartSO.GroupCount)
               {
                  TSingleGroup NewLink = T1TaxUtil.CreateLink((TSingleGroup)T1Client.T657CFWDTable[CFWDIndex], T1Client.TP7267WorkChartSO);
                  // For fields 0 to 3, a TP value that differs from the federal value at the same
                  // position replaces the linked field. AndOrRF then keeps its flags (all-ones
                  // mask) and sets bit 1, the same bit tested with & 1 further down. Field 4 is
                  // always copied.
                  for (int Index1 = 0; Index1 <= 3; Index1++)
                  {
                     if (LastT657CFWDTable.Group(CFWDIndex)[Index1] != LastTP7267WorkChartSO.Group(CFWDIndex)[Index1])
                     {
                        NewLink[Index1] = LastTP7267WorkChartSO.Group(CFWDIndex)[Index1];
                        NewLink.AndOrRF(Index1, unchecked((ProFileTL.Field.FieldFlags)(-1)), (ProFileTL.Field.FieldFlags)1);
                     }
                  }
                  NewLink[4] = LastTP7267WorkChartSO.Group(CFWDIndex).R[4];
               }
            }
         }

         if ((LastT657[7] != 0.0m) || (LastT1[128] != 0.0m) || (LastT936[76] != 0.0m) || (LastT1[129] != 0.0m))
         {
            T1Client.T657CFWDTable.CheckGroup(CFWDIndex);
            ((TSingleGroup)T1Client.T657CFWDTable[CFWDIndex]).S[0] = "2010";
            ((TSingleGroup)T1Client.T657CFWDTable[CFWDIndex]).R[0] = LastT657[7];
            ((TSingleGroup)T1Client.T657CFWDTable[CFWDIndex]).R[1] = LastT1[128];				//Capital Losses
            ((TSingleGroup)T1Client.T657CFWDTable[CFWDIndex]).R[2] = LastT936[76] + (LastT936[70] / 2m).CDollar();		//Unused Resource Loss
            ((TSingleGroup)T1Client.T657CFWDTable[CFWDIndex]).R[3] = LastT1[129];

            if (LastTP1Calc.B[2] > 0)
            {
               TSingleGroup NewLink = T1TaxUtil.CreateLink((TSingleGroup)T1Client.T657CFWDTable[CFWDIndex], T1Client.TP7267WorkChartSO);
               if (LastT657[7] != LastTP7267[8])
               {
                  NewLink[0] = LastTP7267[8];
                  NewLink.AndOrRF(0, unchecked((ProFileTL.Field.FieldFlags)(-1)), (ProFileTL.Field.FieldFlags)1);
               }
               if (LastT1[128] != LastTP729[27])
               {
                  NewLink[1] = LastTP729[27];
                  NewLink.AndOrRF(1, unchecked((ProFileTL.Field.FieldFlags)(-1)), (ProFileTL.Field.FieldFlags)1);
               }
               if (LastT936[76] != LastTP7267[12])
               {
                  NewLink[2] = LastTP7267[12];
                  NewLink.AndOrRF(2, unchecked((ProFileTL.Field.FieldFlags)(-1)), (ProFileTL.Field.FieldFlags)1);
               }
               if (LastT1[129] != LastTP7267[130])
               {
                  NewLink[3] = LastTP7267[130];
                  NewLink.AndOrRF(3, unchecked((ProFileTL.Field.FieldFlags)(-1)), (ProFileTL.Field.FieldFlags)1);
               }
               NewLink[4] = LastTP7267[7];
            }
         }
         // The loop walks from the last row to the first, so deleting a row never shifts a row
         // that is still to be visited. This also removes the gaps left by skipped source rows.
         if (T1Client.T657CFWDTable.GroupCount > 0)
            for (int Index = (T1Client.T657CFWDTable.GroupCount - 1); Index >= 0; Index += -1)
               if (((TPrimativeGroup)T1Client.T657CFWDTable[Index]).IsEmpty())
                  T1Client.T657CFWDTable.DeleteGroup(Index);

         T1TaxUtil.CopyReals((ISingleGroup)T1Client.T657, LastT657, new int[] { 25, 164, 127, 133 });
         T1Client.T657[26] = LastT657[26] + LastT1[110];               //New loss this year
         T1Client.T657.R[86] = LastT936[76];
         T1Client.T657.R[15] = LastT657[7];
         T1Client.T657.R[124] = LastT657[124];
         T1Client.T657.R[72] = LastT1[129];
         T1Client.T657.R[195] = LastT1[128];                                      // Capital Losses
         T1Client.T657.R[196] = LastT936[76];                                          // Unused Resource Loss        
         if (LastTP1Calc.B[2] > 0)
         {
            for (int Index = 32; Index < 73; Index += 6)
            {
               T1Client.TP7267[Index] = LastTP7267[Index];
               T1Client.TP7267[Index + 3] = LastTP7267[Index + 3];
               T1Client.TP7267[Index + 5] = LastTP7267[Index + 5];
            }
            T1TaxUtil.CopyReals((ISingleGroup)T1Client.TP7267, LastTP7267, 107, 108, 112, 127);
            T1Client.TP7267[114] = LastTP1ScheduleG.NCSum(49, 55);
            T1Client.TP7267[115] = LastTP7267[8];
            T1TaxUtil.CopyReals((ISingleGroup)T1Client.TP726202, LastTP726202, 14, 30, 31, 33, 34);
            T1Client.TP726202[20] = LastTP726202.NCSum(20, 53);
            T1Client.TP726202[26] = LastTP726202.NCSum(26, 54);
            T1Client.TP726202[3] = LastTP726202.NCSum(3, 61);
            T1Client.TP726202[64] = LastTP726202.NCSum(64, 61);

            T1TaxUtil.CopyReals((ISingleGroup)T1Client.TP726202, LastTP726202, 38, 39, 40, 41, 42);
            T1Client.TP726202[5] = LastTP726202[5];
            T1Client.TP726202[28] = LastTP726202[28];
            T1TaxUtil.CopyReals((ISingleGroup)T1Client.TP726202, LastTP726202, 62, 63);                    //62, 63
            // TP7267
            T1TaxUtil.IfDifReal(T1Client.TP7267, 71, LastTP7267[71], LastT657[22]);
            T1TaxUtil.IfDifReal(T1Client.TP7267, 81, LastTP7267[81], LastT657[31]);

            T1TaxUtil.IfDifReal(T1Client.TP7267, 87, LastTP7267[87], LastT657[43]);
            T1TaxUtil.IfDifReal(T1Client.TP7267, 108, LastTP7267[108], LastT657[46]);
            T1TaxUtil.IfDifReal(T1Client.TP7267, 115, LastTP7267[8], LastT657[7]);
         }

         #endregion

         #region Form T777 Statement of Employment Expenses
         //Employee OR Commission
         T1TaxUtil.CopyStrings(T1Client.T777, LastT777, 1, 2, 3, 4, 5, 11);
         T1Client.T777[80] = LastT777[85];
         //		Details
         T1TaxUtil.CopyReals((ISingleGroup)T1Client.T777Details, LastT777Details, 167, 168);                       //167, 168
         T1TaxUtil.CopyExpandableTable(T1Client.T777DetailsWorkHomeExpenses, LastT777DetailsWorkHomeExpenses, new int[0], new int[] { 0 }, new int[0]);

         //TP59
         if (LastT777[50] > 0.0m)
         {
            T1TaxUtil.CopyBooleans((ISingleGroup)T1Client.T777Details, LastT777Details, 1);
            T1TaxUtil.CopyBooleans((ISingleGroup)T1Client.T777Details, LastT777Details, 2);

            if (LastTP59.B[9] != LastT777.B[1])
            {
               T1Client.TP59.B[9] = LastTP59.B[9];
               T1Client.TP59.AndOrBF(9, unchecked((ProFileTL.Field.FieldFlags)(-1)), (ProFileTL.Field.FieldFlags)1);
            }
         }
         if (LastTP1Calc.B[2] > 0)
         {
            T1TaxUtil.IfDifByte(T1Client.TP59n, 7, LastTP59n.B[7], LastT777.B[0]);
            T1Client.TP59n[63] = LastTP59n[71];
         }

         // employee
         T1TaxUtil.CopyExpandableTable(T1Client.T777DetailsSalaryExpenses, LastT777DetailsSalaryExpenses, new int[0], new int[] { 0 }, new int[0]);
         // commission
         T1TaxUtil.CopyExpandableTable(T1Client.T777DetailsCommissionExpenses, LastT777DetailsCommissionExpenses, new int[0], new int[] { 0 }, new int[0]);

         //Class 12
         GroupCountEnd = LastT777DetailsCCATable.GroupCount - 1;
         for (int Index = 0; Index <= GroupCountEnd; Index++)
         {
            ISingleGroup ToolsPerIn = LastT777DetailsCCATable.Group(Index);
            TSingleGroup NewToolPer = null;
            // Only tool rows with a nonzero field 10 create a new row here. Otherwise a blank row
            // is created below only when a linked Quebec row needs it.
            if (ToolsPerIn[10] != 0.0m)
            {
               // Field 10 decides whether the row is created and is also one of the indices handed
               // to CopyTableRow, together with field 2.
               NewToolPer = T1Client.T777DetailsCCATable.GetBlank();
               T1TaxUtil.CopyTableRow(NewToolPer, ToolsPerIn, new int[] { 2 }, new int[0], new int[0], new int[] { 10 }, new int[0], new int[0]);
            }
            if (LastTP1Calc.B[2] > 0)
            {
               // Unlike the CFWD table, the TP784 row is found through its link to this tool row,
               // not by position. If no linked row is found, nothing happens on the TP side.
               ISingleGroup TP7842 = ((IPrimativeGroup)ToolsPerIn).FindLinkISingle((IPrimativeGroup)LastTP784CCATable);
               if (TP7842 != null)
               {
                  if (TP7842[10] != 0.0m)
                  {
                     if (NewToolPer == null)
                        NewToolPer = T1Client.T777DetailsCCATable.GetBlank();
                     // The TP link is created on the new federal row. This can be a blank row made
                     // only to carry the link when federal field 10 was zero.
                     TSingleGroup newlink = T1TaxUtil.CreateLink(NewToolPer, T1Client.TP784CCATable);
                     T1TaxUtil.IfDifReal(newlink, 2, TP7842[10], ToolsPerIn[10]);
                     // Field 0 is copied when IfDifReal left bit 1 set on field 2 or when federal
                     // field 10 holds data. A linked row with TP value 500 and federal value 0
                     // copies field 0 only if that bit is set.
                     if (((int)newlink.RF[2] & 1) == 1 || ToolsPerIn[10] != 0.0m)     // there's over-ride or data is there
                        newlink[0] = TP7842[0];
                  }
               }
            }
         }//tool per

         // Earlier-year dispositions are carried only when field 3 is zero and field 1 is
         // positive.
         for (int Index = 0; Index < LastT777DetailsDispositionofToolsYearsPrev.GroupCount; Index++)
         {
            ISingleGroup Disposition = LastT777DetailsDispositionofToolsYearsPrev.Group(Index);
            if (Disposition[3] == 0.0m && Disposition[1] > 0.0m)
            {
               TSingleGroup NewDisposition = T1Client.T777DetailsDispositionofToolsYearsPrev.GetBlank();
               T1TaxUtil.CopyTableRow(NewDisposition, Disposition, new int[] { 1, 2 }, new int[] { 0 }, new int[0]);
            }
         }
         // Current-year dispositions with a zero field 3 are also appended to the YearsPrev table,
         // after the rows from the previous loop.
         for (int Index = 0; Index < LastT777DetailsDispositionofTools.GroupCount; Index++)
         {
            ISingleGroup Disposition = LastT777DetailsDispositionofTools.Group(Index);
            if (Disposition[3] == 0.0m)
            {
               TSingleGroup NewDisposition = T1Client.T777DetailsDispositionofToolsYearsPrev.GetBlank();
               T1TaxUtil.CopyTableRow(NewDisposition, Disposition, new int[] { 1, 2 }, new int[] { 0 }, new int[0]);
            }
         }

         //		Part B
         T1Client.T777Details[43] = LastT777Details[13];
         //TP752
         if (LastTP1Calc.B[2] > 0)
         {
            T1Client.TP752[17] = LastTP752[20];
            for (int Index = 3; Index <= 8; Index++)
            {
               if (((int)LastTP752.SF[Index] & 1) != 0)
               {
                  T1Client.TP752.S[Index] = LastTP752.S[Index];
                  T1Client.TP752.AndOrSF(Index, unchecked((ProFileTL.Field.FieldFlags)(-1)), (ProFileTL.Field.FieldFlags)1);
               }
            }
            T1Client.TP752.S[9] = LastTP752.S[9];
         }
         #endregion

         #region Forms gathering
         // Attendant care rows are judged empty on fields 0, 1 and 2. T936 takes strings 1 and 2,
         // and reals 41 and 43 from last year's 42 and 44.
         T1TaxUtil.CopyExpandableTable(T1Client.T929AttendantCareTable, LastT929AttendantCareTable, new int[0], new int[] { 0, 1, 2 }, new int[0]);
         T1TaxUtil.CopyStrings(T1Client.T936, LastT936, 1, 2);
         T1Client.T936.R[41] = LastT936[42];
         T1Client.T936.R[43] = LastT936[44];
         //TP7266
         if (LastTP1Calc.B[2] > 0)
         {
            T1Client.TP7266[29] = LastTP7266.Sum(30, 31);
         }
         //TP96532
         if (LastTP1Calc.B[2] > 0)
         {
            T1Client.TP96532[27] = LastTP96532[40];
            T1Client.TP96532[28] = LastTP96532[43];
            T1Client.TP96532[29] = LastTP96532[46];
            T1Client.TP96532[30] = LastTP96532[49];
            T1Client.TP96532[31] = LastTP96532[52];
         }
         #endregion

         #region T1 Resource Calculations
         // Only activities with a non-empty S[1] create a new form copy, and S[1] is the only
         // field transferred.
         for (int Index = 0; Index < ((IMultiForm)LastT1ResourceActivities).CopyCount; Index++)
         {
            ISingleGroup T1ResourceActivity = LastT1ResourceActivities[Index];
            if (string.IsNullOrEmpty(T1ResourceActivity.S[1]) == false)
               T1Client.T1ResourceActivities[((TMultiForm)T1Client.T1ResourceActivities).AddCombination((ProFileTL.Field.FieldFlags)64)].S[1] = T1ResourceActivity.S[1];
         }

         //copy worksheets totals data
         for (int Index = 1; Index <= 6; Index++)
         {
            T1Client.T1Resource.R[Index] = LastT1Resource[Index + 80];
         }

         T1TaxUtil.CopyExpandableTable(T1Client.T1ResourceIncome, LastT1ResourceIncome, new int[0], new int[] { 0 }, new int[0]);
         T1TaxUtil.CopyExpandableTable(T1Client.T1ResourceExpenses, LastT1ResourceExpenses, new int[0], new int[] { 0 }, new int[0]);

         // The CCA class and asset tables are carried by ProFileCCACarryForward, which receives
         // the TP gate as a bool and the shared TaxDates[0] as a decimal.
         ProFileCCACarryForward(T1Client,
                                T1Client.T1ResourceCCAClass,//target
                                T1Client.T1ResourceCCAAsset,//target
                                LastT1ResourceCCAClass,
                                LastT1ResourceCCAAsset,
                                (LastTP1Calc.B[2] > 0),
                                (decimal)TaxDates[0]);
         T1Client.T1ResourceCEC[1] = LastT1ResourceCEC[8];
         T1Client.T1ResourceCEC[40] = LastT1ResourceCEC[45];

         // The auto worksheets run only for the TaxPayer pass. The third argument reports whether
         // the other partner's last-year client exists. The spouse is processed only when both
         // T1Spouse and LastYearSpouse are non-null. LastYear was already dereferenced above, so
         // its null test here is true.
         if (TaxPayer)
         {
            DoAuto(T1Client, LastYear, (LastYearSpouse != null));
            DoBusinessAuto(T1Client, LastYear, (LastYearSpouse != null));
            if ((T1Spouse != null) && (LastYearSpouse != null))
            {
               DoAuto(T1Spouse, LastYearSpouse, (LastYear != null));
               DoBusinessAuto(T1Spouse, LastYearSpouse, (LastYear != null));
            }
         }
         #endregion

         #region CCA T5004
         // Compacted like the support tables: only rows with content in fields 1 or 2 are kept,
         // and TableIndex counts the kept rows.
         TableIndex = 0;
         GroupCountEnd = LastT5004Table.GroupCount - 1;
         for (int Index = 0; Index <= GroupCountEnd; Index++)
         {
            ISingleGroup Source = LastT5004Table.Group(Index);
            if (!Source.IsEmptyIncludes(new int[0], new int[] { 1, 2 }, new int[0]))
            {
               T1Client.T5004Table.CheckGroup(TableIndex);
               TSingleGroup Target = T1Client.T5004Table[TableIndex];
               T1TaxUtil.CopyTableRow(Target, Source, new int[] { 2 }, new int[] { 1, 2 }, new int[] { 1 });
               if (LastTP1Calc.B[2] > 0)
               {
                  // The linked TP10796 row is located through FindLinkISingle. The new TP row is
                  // filled only when CreateLink returns a row.
                  ISingleGroup TP1004S = ((IPrimativeGroup)Source).FindLinkISingle((IPrimativeGroup)LastTP10796Table);
                  if (TP1004S != null)
                  {
                     TSingleGroup NewLink = T1TaxUtil.CreateLink(Target, T1Client.TP10796Table);
                     if (NewLink != null)
                     {
                        T1TaxUtil.CopyTableRow(NewLink, TP1004S, new int[] { 4 }, new int[] { 1 }, new int[0]);
                        // Real 2 and string 2 are carried and flagged again only when last year's
                        // flag bit 1 was set on each.
                        if (((int)TP1004S.RF[2] & 1) == 1)
                        {
                           NewLink[2] = TP1004S[2];
                           NewLink.AndOrRF(2, unchecked((ProFileTL.Field.FieldFlags)(-1)), (ProFileTL.Field.FieldFlags)1);
                        }
                        if (((int)TP1004S.SF[2] & 1) == 1)
                        {
                           NewLink.S[2] = TP1004S.S[2];
                           NewLink.AndOrSF(2, unchecked((ProFileTL.Field.FieldFlags)(-1)), (ProFileTL.Field.FieldFlags)1);
                        }
                     }
                  }
               }
               TableIndex = TableIndex + 1;
            }
         }//T5004
         #endregion

         #region T2200
         // Every last-year T2200 copy produces a new copy with no filter. The TP643 target is
         // addressed by the new copy's CopyNo, while the source is read by Index.
         for (int Index = 0; Index < ((IMultiForm)LastT2200).CopyCount; Index++)
         {
            TSingleGroup TL2 = T1Client.T2200[((TMultiForm)T1Client.T2200).AddCombination((ProFileTL.Field.FieldFlags)64)];
            T1TaxUtil.CopyStrings(TL2, LastT2200[Index], 5, 11, 26, 27, 29);
            if (LastTP1Calc.B[2] > 0)
            {
               TSingleGroup TP643 = T1Client.TP643[(int)((TPrimativeGroup)TL2).CopyNo];
               T1TaxUtil.CopyStrings(TP643, LastTP643[Index], 5, 8, 20, 24);
               // Strings 5, 8, 20 and 24 are always copied, while 4, 17 and 34 go through
               // StringCopyIfOverridden.
               T1TaxUtil.StringCopyIfOverridden((ISingleGroup)TP643, LastTP643[Index], 4, 17, 34);
            }
         }
         #endregion

         #region TL2
         GroupCountEnd = ((IMultiForm)LastTL2).CopyCount - 1;
         for (int Index = 0; Index <= GroupCountEnd; Index++)
         {
            ISingleGroup Source = LastTL2[Index];
            if (Source[15] > 0.0m)
            {
               TSingleGroup TL2 = T1Client.TL2[((TMultiForm)T1Client.TL2).AddCombination((ProFileTL.Field.FieldFlags)64)];
               T1TaxUtil.CopyStrings(TL2, Source, 10, 11, 12, 13);
               T1TaxUtil.CopyBooleans((ISingleGroup)TL2, Source, 1, 2, 8);
               // B[6] survives only when it was 1; any other value, including 0, becomes 2.
               TL2.B[6] = Source.B[6];
               if (Source.B[6] != 1)
                  TL2.B[6] = 2;
               if (LastTP1Calc.B[2] > 0)
               {
                  // As with TP347, the TP66 source is read by the source index but written to the
                  // copy numbered like the new TL2 form.
                  ISingleGroup TP662 = LastTP66[Index];
                  TSingleGroup TP66 = T1Client.TP66[(int)((TPrimativeGroup)TL2).CopyNo];
                  T1TaxUtil.CopyTableRow(TP66, TP662, new int[0], new int[] { 10, 11, 12, 13, 21 }, new int[] { 21, 24, 25 });
                  // When last year's Quebec answer differs from the federal one, it is taken and
                  // marked with flag 1.
                  if (TP662.B[9] != Source.B[6])
                  {
                     TP66.B[9] = TP662.B[9];
                     TP66.AndOrBF(9, unchecked((ProFileTL.Field.FieldFlags)(-1)), (ProFileTL.Field.FieldFlags)1);
                  }
               }
            }
         }
         #endregion

         #region	T2222
         int TL2TableIndex = 0;
         if (LastT2222[30] > 0.0m)
         {
            // CheckGroup receives one more than the index of the row about to be written.
            T1Client.T2222NewResidenceTable.CheckGroup(TL2TableIndex + 1);
            TSingleGroup TL2T = (TSingleGroup)T1Client.T2222NewResidenceTable[TL2TableIndex];
            TL2T.S[0] = LastT2222.S[4];
            TL2T.B[0] = 0;
            TL2T.AndOrBF(0, unchecked((ProFileTL.Field.FieldFlags)(-1)), (ProFileTL.Field.FieldFlags)32);
            TL2T.B[1] = LastT2222.B[1];
            TL2TableIndex = TL2TableIndex + 1;
         }
         if (LastT2222[50] > 0.0m)
         {
            T1Client.T2222NewResidenceTable.CheckGroup(TL2TableIndex + 1);
            TSingleGroup TL2T = (TSingleGroup)T1Client.T2222NewResidenceTable[TL2TableIndex];
            TL2T.S[0] = LastT2222.S[6];
            TL2T.B[0] = 1;
            TL2T.AndOrBF(0, unchecked((ProFileTL.Field.FieldFlags)(-1)), (ProFileTL.Field.FieldFlags)32);
            TL2T.B[1] = LastT2222.B[2];
         }
         // The travel table is copied, with emptiness judged on field 1, only when at least one
         // residence row was built.
         if ((LastT2222[30] > 0.0m) || (LastT2222[50] > 0.0m))
         {
            T1TaxUtil.CopyExpandableTable(T1Client.T2222TravelTable, LastT2222TravelTable, new int[0], new int[] { 1 }, new int[0]);
         }
         #endregion

      }
   }
}
