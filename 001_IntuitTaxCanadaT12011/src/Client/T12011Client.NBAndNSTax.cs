/*
 * Computes steps of New Brunswick, Nova Scotia and Prince Edward Island provincial tax, plus
 * shared helpers, for the client's partial class. Every method is static and reads and writes
 * indexed fields of form groups held on the client, and on the spouse where one is passed, so each
 * call relies on earlier steps having filled its inputs. For example, CalcNBTax3 sets NB428[7],
 * CalcNewBrunswickT1258 reads it into T1258, and CalcNBTax4 reads T1258[6] back. CalcNSTax1 and
 * CalcPETax1 rebuild a children table with PopulateChildrenTable, count eligible months into it,
 * and then compute tax on taxable income. CalcNSNRTC runs the non-refundable credit steps for one
 * filer or a couple, passing a running alternate minimum tax by ref through each step.
 */
using Intuit.Tax.Engine.Misc;
using ProFileTL.Client;
using ProFileTL;
using ProFileTL.Group;
using ProFileTL.Misc;
using System;
using System.Linq;
using System.Runtime.Serialization.Formatters;
using Intuit.Tax.ProfileSupport.Misc;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.ProfileSupport.Province;
using Intuit.Tax.Engine;
using System.Xml.Schema;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T1.Util;

namespace Intuit.Tax.Canada.T12011.Client
{
  public partial class T12011Client : T1Client, IGPClient, ProFileTL.Client.IGPClientTaxConstants, ProFileTL.Client.IGPClient4, ProFileTL.Client.IGPClient2, IClientT1013Batch, ProFileTL.Client.IGPClientTP1XMLBuilder
  {
    #region CalculateSubRoutines

    /// <summary>
    /// Calculate -CFWD Labour Sponsored Vanture Capital 
    /// </summary>
    /// <param name="T1Client"></param>
    /// <param name="beforeRate"></param>
    /// <param name="beforeMax"></param>
    /// <param name="afterRate"></param>
    /// <param name="afterMax"></param>
    /// <param name="ByteField"></param>
    /// <returns>-CFWD Labour Sponsored Vanture Capital  </returns>
    public static decimal CalculateLabourSponseredVentureCapCFWDAmount(T12011Client T1Client, decimal beforeRate, decimal beforeMax, decimal afterRate, decimal afterMax, int ByteField)
    {
      int idx;
      TSingleGroup SharesTableRow;
      decimal beforeYearAllowableAmt = 0, afterYearsPreLimitAmt = 0, afterYears = 0;
      // Each share row adds to the before-year sum when its flag byte at ByteField is 1, and to
      // the after pre-limit sum when it is 0. Every row, whatever its flag, adds to afterYears.
      // With ByteField 2 only real columns 2 and 3 are used; otherwise columns 0+2 and 1+3 are
      // combined.
      for (idx = 0; idx < T1Client.T5006SharesTable.GroupCount; idx++)
      {
        SharesTableRow = T1Client.T5006SharesTable[idx];
        // Example: ByteField 2, row[2] = 1000 and beforeRate 0.15 add 150. A row whose flag is
        // neither 0 nor 1 contributes only to afterYears.
        if (SharesTableRow.B[ByteField] == 1)
        {
          if (ByteField == 2)
            beforeYearAllowableAmt = beforeYearAllowableAmt + (SharesTableRow[2] * beforeRate);
          else
            beforeYearAllowableAmt = beforeYearAllowableAmt + ((SharesTableRow[0] + SharesTableRow[2]) * beforeRate);
        }

        if (SharesTableRow.B[ByteField] == 0)
        {
          if (ByteField == 2)
            afterYearsPreLimitAmt = afterYearsPreLimitAmt + (SharesTableRow[2] * afterRate);
          else
            afterYearsPreLimitAmt = afterYearsPreLimitAmt + ((SharesTableRow[0] + SharesTableRow[2]) * afterRate);
        }

        if (ByteField == 2)

          afterYears = afterYears + (SharesTableRow[3] * afterRate);
        else
          afterYears = afterYears + ((SharesTableRow[1] + SharesTableRow[3]) * afterRate);
      }

      // T5006[28] is added after the loop, so it is not scaled by beforeRate.
      beforeYearAllowableAmt = beforeYearAllowableAmt + T1Client.T5006[28];
      afterYearsPreLimitAmt = afterYearsPreLimitAmt + afterYears;

      decimal InTotalBeforeYearsAllowableAmt = afterYearsPreLimitAmt - afterYears;
      // This is what remains of T5006[32] after the before-year amount, capped at beforeMax, and
      // the flag-0 total, floored at zero. Example: [32] = 1000, before-year 400 capped at 300,
      // flag-0 200 gives 500.
      decimal DailyAmt = MathUtil.CFindPos(T1Client.T5006[32] - MathUtil.CFindMin(beforeYearAllowableAmt, beforeMax) - InTotalBeforeYearsAllowableAmt);
      // The result is min(DailyAmt, T5006[32] - T5006[35]) plus (afterYears - DailyAmt), capped at
      // afterMax. Example: 500, 700 and 800 give 500 + 300 = 800 before the afterMax cap.
      return MathUtil.CFindMin(MathUtil.CFindMin(DailyAmt, T1Client.T5006[32] - T1Client.T5006[35]) + (afterYears - DailyAmt), afterMax);

    }

    /// <summary>
    /// Sets NB428[51] as field 58 less field 70, floored at zero. It then takes the political
    /// contribution credit off that, and for residents whose T1Info.B[28] is 0 it applies the
    /// labour-sponsored credit, filling NB428[7] for the T1258 step.
    /// </summary>
    public static void CalcNBTax3(T12011Client T1Client, T12011Client T1Spouse, bool CMultipleJurisdictions)
    {
      T1Client.NB428[51] = MathUtil.CFindPos(T1Client.NB428[58] - T1Client.NB428[70]);
      // T1.B[6] holds the province of residence; the T5013 column-19 sum is used only for New
      // Brunswick residents, and others get zero.
      if (T1Client.T1.B[6] == (int)T1Province.NewBrunswick)
        T1Client.NB428[2] = SumT5013Table(T1Client, 19);
      else
        T1Client.NB428[2] = 0;
      T1Client.NB428[19] = T1Client.NB428[2] + T1Client.NB428[3];
      T1Client.NB428[20] = ProvincialPoliticalContributionTaxCredit(T1Client, T1Client.NBCreditsPolitical, TaxConstants.NBPoliticalContributions, T1Client.NB428[19], TaxConstants.NBPoliticalFirstLimit, TaxConstants.NBPoliticalSecondLimit, 500);
      // NB428[21] is the tax left after the political credit, never below zero; it limits the
      // labour credit below.
      T1Client.NB428[21] = MathUtil.CFindPos(T1Client.NB428[51] - T1Client.NB428[20]);
      //start of ITR145

      if (T1Client.T1.B[6] == (int)T1Province.NewBrunswick && T1Client.T1Info.B[28] == 0)
      {
        decimal NBLabourSponsoredCreditAmount = T1Client.T5006.Sum(21, 24) + MathUtil.CSafeDivide(T1Client.T5006[28], TaxConstants.NBLabourSponsoredCredit[0]);

        // The credit available is rounded by CDollar, capped at NBLabourSponsoredCredit[1] and
        // floored at zero.
        T1Client.T5006[32] = MathUtil.CFindPos(MathUtil.CFindMin(MathUtil.CDollar(NBLabourSponsoredCreditAmount * TaxConstants.NBLabourSponsoredCredit[0]), TaxConstants.NBLabourSponsoredCredit[1]));
        // T2203[6] also guards the NB428[7] assignment below, so both steps are skipped together
        // for a return with that field set.
        if (T1Client.T2203[6] == 0)
        {
          // The same value, the smaller of the credit available and the tax left, is written to
          // T5006[35] and NB428[22].
          StructUtil.Assign2Values(T1Client.T5006, 35, T1Client.NB428, 22, MathUtil.CFindMin(T1Client.T5006[32], T1Client.NB428[21]));
          // T5006[38] is the rate applied to fields 22 and 24, less the part of the used credit
          // that exceeds the rate on fields 21 and 23 plus T5006[28]. It is floored at zero and
          // capped at NBLabourSponsoredCredit[1].
          T1Client.T5006[38] = MathUtil.CFindMin(MathUtil.CFindPos((T1Client.T5006.NCSum(new int[] { 22, 24 }) * TaxConstants.NBLabourSponsoredCredit[0]) -
           MathUtil.CFindPos(T1Client.T5006[35] - ((T1Client.T5006.NCSum(new int[] { 21, 23 }) * TaxConstants.NBLabourSponsoredCredit[0]) + T1Client.T5006[28]))), TaxConstants.NBLabourSponsoredCredit[1]);

        }


      }
      // End of ITR145

      if (T1Client.T2203[6] == 0)
        T1Client.NB428[7] = MathUtil.CFindPos(T1Client.NB428[21] - T1Client.NB428[22]);
    }

    /// <summary>
    /// Fills T1258: the amount from fields 1 and 2 is capped by NBSmallBusinessInvestorTaxCredit
    /// and then by the provincial tax. That tax comes from NB428MJ[52] when multiple jurisdictions
    /// apply and from NB428[7] otherwise, so in the single case CalcNBTax3 must run first.
    /// </summary>
    public static void CalcNewBrunswickT1258(T12011Client T1Client, bool MultipleJurisdiction)
    {
      T1Client.T1258[0] = TaxConstants.TaxYear;
      T1Client.T1258[3] = T1Client.T1258.NCSum(new int[] { 1, 2 });
      T1Client.T1258[4] = MathUtil.CFindMin(T1Client.T1258[3], TaxConstants.NBSmallBusinessInvestorTaxCredit);
      if (MultipleJurisdiction)
        T1Client.T1258[5] = T1Client.NB428MJ[52];
      else
        T1Client.T1258[5] = T1Client.NB428[7];
      T1Client.T1258[6] = MathUtil.CFindMin(T1Client.T1258[4], T1Client.T1258[5]);
      T1Client.T1258[7] = T1Client.T1258[3];
      T1Client.T1258[8] = T1Client.T1258[6];
      T1Client.T1258[9] = MathUtil.CFindPos(T1Client.T1258[7] - T1Client.T1258[8]);
      T1Client.T1258[14] = T1Client.T1258.NCSum(new int[] { 10, 13, 50 });
      T1Client.T1258[11] = MathUtil.CFindPos(T1Client.T1258[9] - T1Client.T1258[14]);
      T1Client.T1258[12] = T1Client.T1Info[7];
    }

    /// <summary>
    /// Only in the single-jurisdiction case does this take T1258[6] off NB428[7] and store the
    /// split result in T1[313]; otherwise T1[313] is left as it was.
    /// </summary>
    public static void CalcNBTax4(T12011Client T1Client, T12011Client T1Spouse, bool CMultipleJurisdictions)
    {
      if (!CMultipleJurisdictions)
      {

        T1Client.NB428[8] = T1Client.T1258[6];
        T1Client.NB428[55] = MathUtil.CFindPos(T1Client.NB428[7] - T1Client.NB428[8]);
        decimal SplitedTax = ProvincialSplitLine428(T1Client, T1Province.NewBrunswick, T1Client.NB428[34], 
          ((TSingleGroup)T1Client.T1206RateTable[(int)T1Province.NewBrunswick]).R[1], T1Client.NB428[54], T1Client.NB428[55], 100);
        T1Client.T1[313] = SplitedTax;
      }

    }


    /// <summary>
    /// Keeps ChildTable in step with the dependant table: qualifying dependants get a linked row
    /// with copied fields, rows for dependants that stop qualifying are unlinked, and unlinked rows
    /// are then removed.
    /// </summary>
    public static void PopulateChildrenTable(T12011Client T1Client, T1Province Province, TExpandingGroup ChildTable)
    {
      TSingleGroup T1DependantRow, ChildTableRow;
      int y = 0;
      int m = 0;
      int d = 0;
      TDateTime q5Date = default;
      for (int x = 0; x < T1Client.T1DependantTable.GroupCount; x++)
      {
        T1DependantRow = T1Client.T1DependantTable[x];
        // The cutoff is the start of the tax year moved back six years; it is recomputed on each
        // pass with the same result.
        TDateTime.DecodeDate((decimal)TaxConstants.StartOfTaxYear, ref y, ref m, ref d);
        y -= 6;
        DateUtil.TryEncodeDate(y, m, d, ref q5Date);
        // A dependant qualifies only when T1Info.B[28] and T1Info[6] are zero, the residence
        // matches Province, and the date in column 1 is after the cutoff.
        if (T1Client.T1Info.B[28] == 0 && T1Client.T1.B[6] == (int)Province && T1Client.T1Info[6] == 0 && T1DependantRow[1] > q5Date)
        {

          ChildTableRow = T1TaxUtil.CreateLink(T1DependantRow, ChildTable);
          // The name is built from S[1], a space and S[2] trimmed; the date moves from column 1 to
          // column 0, and B[0] of the dependant becomes B[2], the flag the month count requires.
          ChildTableRow.S[0] = T1DependantRow.S[1] + " " + T1DependantRow.S[2].Trim();
          ChildTableRow.B[0] = T1DependantRow.B[1];
          ChildTableRow[0] = T1DependantRow[1];
          ChildTableRow.S[1] = T1DependantRow.S[0];
          ChildTableRow.B[1] = T1DependantRow.B[2];
          ChildTableRow.B[2] = T1DependantRow.B[0];

        }
        else
        {

          ChildTableRow = T1DependantRow.FindLinkSingle(ChildTable);
          if (ChildTableRow != null)
            ChildTableRow.RemoveLink(T1Client.T1DependantTable);
        }
      }
      // This runs after the loop so that rows unlinked in the else branch, and any others without
      // a link, are dropped together.
      T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[] { T1Client.T1DependantTable }, ChildTable);
    }

    /// <summary>
    /// Overwrites column 1 of each row with a count of months, from 1 to 12, whose first day is
    /// after StartDate, on or after the date in column 0, and at which MathUtil.FindAge gives under
    /// 6. Rows that fail the flags, and every row when DateOfDeparture is nonzero, get 0.
    /// </summary>
    public static void NumberofYoungChildEligibleMonths(TExpandingGroup ChildTable, ushort TaxYear, TDateTime StartDate, decimal DateOfDeparture, bool IgnoreEligibleChild)
    {
      TSingleGroup ChildTableRow;
      for (int x = 0; x < ChildTable.GroupCount; x++)
      {
        ChildTableRow = ChildTable[x];
        int EligableChildMonths1 = 0;
        // B[2] must be 1, and unless IgnoreEligibleChild is true a row with B[1] set to 1 is
        // skipped. Example: a date of 15 March in the tax year fails on 1 March, so April to
        // December count, giving 9.
        if ((IgnoreEligibleChild || ChildTableRow.B[1] != 1) && ChildTableRow.B[2] == 1)
          if (DateOfDeparture == 0)
          {
            decimal yrs;
            TDateTime curMonth;
            for (int m = 1; m <= 12; m++)
            {
              curMonth = new TDateTime(TaxYear, m, 1);
              yrs = MathUtil.FindAge(curMonth, ChildTableRow[0]);

              if (((decimal)curMonth > StartDate) && (ChildTableRow[0] <= (decimal)curMonth) && (yrs < 6))
              {
                EligableChildMonths1++;
              }
            }
          }

        ChildTableRow[1] = EligableChildMonths1;
      }
    }

    /// <summary>
    /// Passes true, so the B[1] flag is ignored; CalcPETax1 uses this overload, while CalcNSTax1
    /// passes false.
    /// </summary>
    public static void NumberofYoungChildEligibleMonths(TExpandingGroup ChildTable, ushort TaxYear, TDateTime StartDate, decimal DateOfDeparture)
    {
      NumberofYoungChildEligibleMonths(ChildTable, TaxYear, StartDate, DateOfDeparture, true);
    }

    /// <summary>
    /// Order matters: taxable income is copied first, then the children table is rebuilt and its
    /// months counted before NSCredits[91] reads the column-1 total.
    /// </summary>
    public static void CalcNSTax1(T12011Client T1Client)
    {
      //        Nova Scotia Tax on taxable income

      T1Client.NS428[1] = T1Client.T1[133];
      PopulateChildrenTable(T1Client, T1Province.NovaScotia, T1Client.NS428Children);
      NumberofYoungChildEligibleMonths(T1Client.NS428Children, (ushort)TaxConstants.TaxYear, (TDateTime)Intuit.Tax.Engine.Misc.DateConst.Jun30of2007, T1Client.T1Info[6], false);
      T1Client.NSCredits[91] = T1Client.NS428Children.SumSlips(1); //number of children eligible for the young child credit

      // Bracket tax is written into NS428Toni rows, whose column 6 is summed next.
      T1TaxUtil.CalcTaxOnTaxableIncome(T1Client.NS428[1], T1Client.NS428Toni, TaxConstants.NSTaxIncomeThreshold, TaxConstants.NSTaxTaxOnIncomeThreshold, TaxConstants.NSTaxRates);

      T1Client.NS428[33] = T1Client.NS428Toni.SumSlips(6);
      T1Client.NS428[34] = ProvincialSplitIncomeTax(T1Client, T1Province.NovaScotia, ((TSingleGroup)T1Client.T1206RateTable[(int)T1Province.NovaScotia]).R[0]);
      T1Client.NS428[35] = T1Client.NS428.Sum(33, 34);
    }

    /// <summary>
    /// Does nothing without a spouse. With one, it copies column 39 and sets column 40 so that the
    /// two spouses' percentages for each dependant row add to 100.
    /// </summary>
    public static void CalcSportAndRecExpenses(T12011Client T1Client, T12011Client T1Spouse)
    {
      if (T1Spouse != null)
      {
        T12011Client FirstClient, SecondClient;
        // Bit 64 of the spouse's combined Changes flags makes the spouse the source; otherwise the
        // client is.
        if ((((int)(T1Spouse.T1DependantTable.Changes | T1Spouse.T1Dependant.Changes | T1Spouse.T1ChildCareExpenseTable.Changes)) & 64) != 0)
        {
          FirstClient = T1Spouse;
          SecondClient = T1Client;
        }
        else
        {
          FirstClient = T1Client;
          SecondClient = T1Spouse;
        }
        TSingleGroup FirstClientRow, SecondClientRow;
        for (int x = T1Client.T1DependantTable.GroupCount - 1; x >= 0; x--)
        {
          FirstClientRow = FirstClient.T1DependantTable[x];
          SecondClientRow = SecondClient.T1DependantTable[x];
          StructUtil.Share2Values(FirstClientRow, 39, SecondClientRow, 39);
          // Example: a first-row value of 30 gives 70; a value of 120 gives 0 because of the
          // floor.
          SecondClientRow[40] = MathUtil.CFindMax(100 - FirstClientRow[40], 0);
        }
      }
    }

    public static void CalcNSNRTC(T12011Client T1Client, T12011Client T1Spouse)
    {
      decimal ClientTransfer1;
      decimal T1SpouseTransfer1;

      TaxConstantsBase TaxConstantForContext = TaxConstants;
      // NS428[35] times 100, divided by the first NS rate and rounded by CDollar, starts the
      // running figure that each credit step updates by ref. Example: 500 and rate 5 give 10000.
      decimal NSAlternateMinimumTax = MathUtil.CDollar(MathUtil.CMulDiv(T1Client.NS428[35], 100, TaxConstantForContext.NSTaxRates[0]));
      if (T1Spouse == null)
      {
        CalcProvincialNRTCPart1(T1Client, null,T1Client.NS428NRTC, T1Client.NSCredits, TaxConstantForContext.NSAmounts);
        CalcProvincialNRTCPart2(T1Client, null, T1Client.NS428NRTC, T1Client.NSCredits, null, T1Client.NSCreditsTable, T1Client.NSCreditsTable2, T1Client.NSCreditsAllowableAmount, null, null, null, null, false, false, ref NSAlternateMinimumTax, TaxConstantForContext.NSAmounts, TaxConstantForContext.NSTaxRates, false, T1Province.NovaScotia, T1Client.T1Info.B[11] == 8);
        CalcDependantDisabilityTransfer(T1Client, null, T1Client.NS428NRTC , T1Client.NSCreditsDisabilityTransferTable, T1Client.NSCreditsTuitionEducationTable, null, TaxConstantForContext.NSAmounts, ref NSAlternateMinimumTax, true, T1Province.NovaScotia);
        CalcDependantTuitionTransfer(T1Client, null, T1Client.NS428NRTC, T1Client.NSCreditsTuitionEducationTable, null, TaxConstantForContext.NSAmounts, ref NSAlternateMinimumTax, true);
        CalcAmountForYoungChildren(T1Client, null, T1Client.NS428NRTC, null, (int)T1Client.NSCredits[91], 0, TaxConstantForContext.NSAmounts.AmountForYoungChildren, T1Client.Bankrupt.B[1] == 1, false);
        CalcProvincialTuitionEducation(T1Client, T1Client.NS428NRTC, T1Client.NSS11, ref NSAlternateMinimumTax, TaxConstantForContext.NSAmounts, T1Province.NovaScotia);
        ClientTransfer1 = CalcProvincialSpouseTransferAmounts(T1Client, T1Client.NS428NRTC, T1Client.NSS2, T1Client.NSS2A, T1Client.NSCredits, null, null, TaxConstantForContext.NSAmounts, ref NSAlternateMinimumTax, T1Province.NovaScotia);
        // The spouse transfer is written both at index TPF1YStringLengthMax of NS428NRTC and at
        // NSS2[8].
        StructUtil.Assign2Values(T1Client.NS428NRTC, TPF1YStringLengthMax, T1Client.NSS2, 8, ClientTransfer1);
        FinishProvincialNRTC(T1Client, T1Client.NS428NRTC, T1Client.NSS11);

      }
      else
      {
        decimal SpouseAlternateMinimumTax = MathUtil.CDollar(MathUtil.CMulDiv(T1Spouse.NS428[35], 100, TaxConstantForContext.NSTaxRates[0]));
        // Part 1 runs for both spouses before any part 2, so each part 2 call sees the other's
        // part 1 results; the second part 2 call passes true.
        CalcProvincialNRTCPart1(T1Client, T1Spouse, T1Client.NS428NRTC, T1Client.NSCredits, TaxConstantForContext.NSAmounts);
        CalcProvincialNRTCPart1(T1Spouse, T1Client, T1Spouse.NS428NRTC, T1Spouse.NSCredits, TaxConstantForContext.NSAmounts);
        CalcProvincialNRTCPart2(T1Client, T1Spouse, T1Client.NS428NRTC, T1Client.NSCredits, null, T1Client.NSCreditsTable, T1Client.NSCreditsTable2, T1Client.NSCreditsAllowableAmount, T1Spouse.NS428NRTC, T1Spouse.NSCredits, T1Spouse.NSCreditsTable, T1Spouse.NSCreditsTable2, false, false, ref NSAlternateMinimumTax, TaxConstantForContext.NSAmounts, TaxConstantForContext.NSTaxRates, false, T1Province.NovaScotia, T1Client.T1Info.B[11] == 8);
        CalcProvincialNRTCPart2(T1Spouse, T1Client, T1Spouse.NS428NRTC, T1Spouse.NSCredits, null, T1Spouse.NSCreditsTable, T1Spouse.NSCreditsTable2, T1Spouse.NSCreditsAllowableAmount, T1Client.NS428NRTC, T1Client.NSCredits, T1Client.NSCreditsTable, T1Client.NSCreditsTable2, false, false, ref SpouseAlternateMinimumTax, TaxConstantForContext.NSAmounts, TaxConstantForContext.NSTaxRates, true, T1Province.NovaScotia, T1Spouse.T1Info.B[11] == 8);
        CalcSportAndRecExpenses(T1Client, T1Spouse);
        CalcDependantDisabilityTransfer(T1Client, T1Spouse, T1Client.NS428NRTC, T1Client.NSCreditsDisabilityTransferTable, T1Client.NSCreditsTuitionEducationTable, T1Spouse.NSCreditsDisabilityTransferTable, TaxConstantForContext.NSAmounts, ref NSAlternateMinimumTax, false, T1Province.NovaScotia);
        CalcDependantDisabilityTransfer(T1Spouse, T1Client, T1Spouse.NS428NRTC, T1Spouse.NSCreditsDisabilityTransferTable, T1Spouse.NSCreditsTuitionEducationTable, T1Client.NSCreditsDisabilityTransferTable, TaxConstantForContext.NSAmounts, ref SpouseAlternateMinimumTax, true, T1Province.NovaScotia);
        // The spouse with the larger running figure takes the tuition transfer first with false;
        // on a tie the client goes first.
        if (NSAlternateMinimumTax >= SpouseAlternateMinimumTax)
        {
          CalcDependantTuitionTransfer(T1Client, T1Spouse, T1Client.NS428NRTC, T1Client.NSCreditsTuitionEducationTable, T1Spouse.NSCreditsTuitionEducationTable, TaxConstantForContext.NSAmounts, ref NSAlternateMinimumTax, false);
          CalcDependantTuitionTransfer(T1Spouse, T1Client, T1Spouse.NS428NRTC, T1Spouse.NSCreditsTuitionEducationTable, T1Client.NSCreditsTuitionEducationTable, TaxConstantForContext.NSAmounts, ref SpouseAlternateMinimumTax, true);
        }
        else
        {
          CalcDependantTuitionTransfer(T1Spouse, T1Client, T1Spouse.NS428NRTC, T1Spouse.NSCreditsTuitionEducationTable, T1Client.NSCreditsTuitionEducationTable, TaxConstantForContext.NSAmounts, ref SpouseAlternateMinimumTax, false);
          CalcDependantTuitionTransfer(T1Client, T1Spouse, T1Client.NS428NRTC, T1Client.NSCreditsTuitionEducationTable, T1Spouse.NSCreditsTuitionEducationTable, TaxConstantForContext.NSAmounts, ref NSAlternateMinimumTax, true);
        }
        CalcAmountForYoungChildren(T1Client, T1Spouse, T1Client.NS428NRTC, T1Spouse.NS428NRTC, (int)T1Client.NSCredits[91], (int)T1Spouse.NSCredits[91], TaxConstantForContext.NSAmounts.AmountForYoungChildren, T1Client.Bankrupt.B[1] == 1, T1Spouse.Bankrupt.B[1] == 1);
        CalcProvincialTuitionEducation(T1Client, T1Client.NS428NRTC, T1Client.NSS11, ref NSAlternateMinimumTax, TaxConstantForContext.NSAmounts, T1Province.NovaScotia);
        CalcProvincialTuitionEducation(T1Spouse, T1Spouse.NS428NRTC, T1Spouse.NSS11, ref SpouseAlternateMinimumTax, TaxConstantForContext.NSAmounts, T1Province.NovaScotia);
        ClientTransfer1 = CalcProvincialSpouseTransferAmounts(T1Client, T1Client.NS428NRTC, T1Client.NSS2, T1Client.NSS2A, T1Client.NSCredits, T1Spouse.NS428NRTC, T1Spouse.NSS11, TaxConstantForContext.NSAmounts, ref NSAlternateMinimumTax, T1Province.NovaScotia);
        T1SpouseTransfer1 = CalcProvincialSpouseTransferAmounts(T1Spouse, T1Spouse.NS428NRTC, T1Spouse.NSS2, T1Spouse.NSS2A, T1Spouse.NSCredits, T1Client.NS428NRTC, T1Client.NSS11, TaxConstantForContext.NSAmounts, ref SpouseAlternateMinimumTax, T1Province.NovaScotia);
        // Only one spouse keeps a transfer: the larger one wins. On a tie, the lower Schedule2[13]
        // keeps it, and after that the client when ClientNumber is 0. Example: 1200 each, with
        // client 50 and spouse 80 in Schedule2[13], leaves the client 1200 and the spouse 0.
        if (ClientTransfer1 > T1SpouseTransfer1)
          T1SpouseTransfer1 = 0;
        else if (ClientTransfer1 < T1SpouseTransfer1)
          ClientTransfer1 = 0;
        else if (T1Client.Schedule2[13] < T1Spouse.Schedule2[13])
          T1SpouseTransfer1 = 0;
        else if (T1Client.Schedule2[13] > T1Spouse.Schedule2[13])
          ClientTransfer1 = 0;
        else if (T1Client.ClientNumber == 0)
          T1SpouseTransfer1 = 0;
        else
          ClientTransfer1 = 0;

        StructUtil.Assign2Values(T1Client.NS428NRTC, TPF1YStringLengthMax,T1Client.NSS2, 8, ClientTransfer1);
        StructUtil.Assign2Values(T1Spouse.NS428NRTC, TPF1YStringLengthMax, T1Spouse.NSS2, 8, T1SpouseTransfer1);
        // Finishing runs only after both transfers are written, since each spouse's steps read the
        // other's groups.
        FinishProvincialNRTC(T1Client, T1Client.NS428NRTC, T1Client.NSS11);
        FinishProvincialNRTC(T1Spouse, T1Spouse.NS428NRTC, T1Spouse.NSS11);
      }
    }
    
    public  static void CalcIncomeForSalesTaxCredit(T12011Client T1Client,
        TSingleGroup ProvincialGroup, int ProvGroupId,
        TExpandingGroup Schedule2IncomeTable, decimal NetIncome,
        decimal SpouseNetIncome, decimal PreBankruptNet,
        decimal CapitalGainsForMortgage, decimal SpousePreBankruptNet,
        decimal SpouseSalesRepossession, decimal UCCBRepayment,
        decimal SpouseUCCBRepayment, decimal UCCB, decimal SpouseUCCB,
        decimal RDSPIncome, decimal SpouseRDSPIncome,
        decimal RDSPRepayment, decimal SpouseRDSPRepayment,
        decimal AdjustedNetIncome, decimal ClientRC310IncomeAdjustment,
        decimal SpouseRC310IncomeAdjustment, bool PopulateSpouse,
        bool CoupledReturn, bool IsManitobaResident = false, BankruptStatus ABankruptStatus = BankruptStatus.None, decimal FirstRowPostBankruptcy = 0, decimal SecondRowPostBankruptcy = 0, decimal MBBankruptAmount = 0, decimal FirstRowPreBankruptcy = 0, decimal SecondRowPreBankruptcy = 0)
    {
      // Row 0 or row 1 is chosen by ProvGroupId, and any other value is out of bounds. Columns 0
      // to 9 alternate client and spouse slots for income, repayment, subtotal, other income and
      // net, and column 10 is the family total.
      int[,] ProvPos =
      {
        {151, 156, 152, 157, 153, 158, 154, 159, 155, 160, 161},
        {1, 2, 75, 76, 77, 78, 79, 80, 81, 82, 3}
      };
      // Example: NetIncome 30000, PreBankruptNet 0, CapitalGainsForMortgage 1000 and
      // AdjustedNetIncome 500 give 29500.
      decimal InCohabitationYear = NetIncome + PreBankruptNet - CapitalGainsForMortgage + AdjustedNetIncome;

      decimal ClientRepayment = UCCBRepayment + RDSPRepayment;

      decimal ClientOtherIncome = UCCB + RDSPIncome + ClientRC310IncomeAdjustment;

      decimal Forest;
      // T1EFILE[66] applies only to layout 0 and is subtracted only from the spouse's income.
      if (ProvGroupId == 0)
        Forest = T1Client.T1EFILE[66];
      else
        Forest = 0;

      // Manitoba bankruptcy adjustments apply only to layout 1: abandonment adds the
      // pre-bankruptcy rows, and discharge adds MBBankruptAmount to income plus the
      // post-bankruptcy rows.
      if (ProvGroupId == 1 && ABankruptStatus == BankruptStatus.Abandonment && IsManitobaResident)
      {
        ClientRepayment += FirstRowPreBankruptcy;
        ClientOtherIncome += SecondRowPreBankruptcy;
      }
      else if (ProvGroupId == 1 && ABankruptStatus == BankruptStatus.Discharge && IsManitobaResident)
      {
        InCohabitationYear += MBBankruptAmount;
        ClientRepayment += FirstRowPostBankruptcy;
        ClientOtherIncome += SecondRowPostBankruptcy;
      }

      ProvincialGroup.R[ProvPos[ProvGroupId, 0]] = InCohabitationYear;
      ProvincialGroup.R[ProvPos[ProvGroupId, 2]] = ClientRepayment;
      ProvincialGroup.R[ProvPos[ProvGroupId, 6]] = ClientOtherIncome;

      // Subtotal is income plus repayment, and net is subtotal less other income, each floored at
      // zero. Example: 29500 + 200 = 29700, less 1200 gives 28500.
      ProvincialGroup[ProvPos[ProvGroupId, 4]] = MathUtil.CFindPos(ProvincialGroup[ProvPos[ProvGroupId, 0]] + ProvincialGroup[ProvPos[ProvGroupId, 2]]);
      ProvincialGroup[ProvPos[ProvGroupId, 8]] = MathUtil.CFindPos(ProvincialGroup[ProvPos[ProvGroupId, 4]] - ProvincialGroup[ProvPos[ProvGroupId, 6]]);

      // Spouse columns are filled only when PopulateSpouse is set and T1EFILE[29] is zero;
      // otherwise they are cleared so that old values do not reach the family total.
      if (PopulateSpouse && T1Client.T1EFILE[29] == 0)
      {
        ProvincialGroup[ProvPos[ProvGroupId, 1]] = MathUtil.CDollar(MathUtil.CFindPos(SpouseNetIncome + SpousePreBankruptNet - SpouseSalesRepossession - Forest));
        ProvincialGroup[ProvPos[ProvGroupId, 3]] = SpouseUCCBRepayment + SpouseRDSPRepayment;
        if (CoupledReturn)
          ProvincialGroup[ProvPos[ProvGroupId, 7]] = SpouseUCCB + SpouseRDSPIncome + SpouseRC310IncomeAdjustment;
        else
        {
          // Without a coupled return, the spouse's other income uses Schedule2IncomeTable rows
          // whose S[0] contains "125" in place of the spouse's RDSP income.
          decimal UCCBfromSch2 = 0;
          for (int idx = 0; idx < Schedule2IncomeTable.GroupCount; idx++)
          {
            if (Schedule2IncomeTable[idx].S[0].IndexOf("125") >= 0)
              UCCBfromSch2 += Schedule2IncomeTable[idx][0];
          }
          ProvincialGroup[ProvPos[ProvGroupId, 7]] = SpouseUCCB + UCCBfromSch2 + SpouseRC310IncomeAdjustment;
        }
        ProvincialGroup[ProvPos[ProvGroupId, 5]] = MathUtil.CFindPos(ProvincialGroup[ProvPos[ProvGroupId, 1]] + ProvincialGroup[ProvPos[ProvGroupId, 3]]);
        ProvincialGroup[ProvPos[ProvGroupId, 9]] = MathUtil.CFindPos(ProvincialGroup[ProvPos[ProvGroupId, 5]] - ProvincialGroup[ProvPos[ProvGroupId, 7]]);
      }
      else
        ProvincialGroup.ClearReals(new int[] {ProvPos[ProvGroupId, 1],
          ProvPos[ProvGroupId, 3], ProvPos[ProvGroupId, 5],
          ProvPos[ProvGroupId, 7], ProvPos[ProvGroupId, 9]});
      // The family total is the client net plus the spouse net, floored at zero, and is computed
      // in both branches.
      ProvincialGroup[ProvPos[ProvGroupId, 10]] = MathUtil.CFindPos(ProvincialGroup[ProvPos[ProvGroupId, 8]] + ProvincialGroup[ProvPos[ProvGroupId, 9]]);
    }


    /// <summary>
    /// Fills T1285 the same way as the T1258 step: fields 1 and 2 are capped by
    /// NSEquityTaxCreditLimit and then by tax from NS428MJ[49] or NS428[170]. The remaining fields
    /// carry the unused amount less fields 10 to 12.
    /// </summary>
    public static void CalcT1285(T12011Client T1Client, bool AMultipleJurisdictions)
    {

      T1Client.T1285[0] = TaxConstants.TaxYear;
      T1Client.T1285[3] = T1Client.T1285.Sum(1, 2);
      T1Client.T1285[4] = MathUtil.CFindMin(T1Client.T1285[3], TaxConstants.NSEquityTaxCreditLimit);

      if (AMultipleJurisdictions)
        T1Client.T1285[5] = T1Client.NS428MJ[49];
      else
        T1Client.T1285[5] = T1Client.NS428[170];

      T1Client.T1285[6] = MathUtil.CFindMin(T1Client.T1285[4], T1Client.T1285[5]);
      T1Client.T1285[7] = T1Client.T1285[3];
      T1Client.T1285[8] = T1Client.T1285[6];
      T1Client.T1285[9] = T1Client.T1285[7] - T1Client.T1285[8];
      T1Client.T1285[13] = T1Client.T1285.Sum(10, 12);
      T1Client.T1285[14] = MathUtil.CFindPos(T1Client.T1285[9] - T1Client.T1285[13]);
      T1Client.T1285[15] = T1Client.T1Info[7];
      // The credit used goes to NS428[127], and NS428[73] ends as NS428[170] less that credit,
      // floored at zero; CalcNSTax4 reads NS428[73].
      T1Client.NS428[127] = T1Client.T1285[6];
      T1Client.NS428[73] = MathUtil.CFindPos(T1Client.NS428[169] - T1Client.NS428[127]);
      T1Client.NS428[73] = MathUtil.CFindPos(T1Client.NS428[170] - T1Client.NS428[127]);
    }

    /// <summary>
    /// Only in the single-jurisdiction case does this split NS tax using NS428[34], rate R[1],
    /// NS428[56] and NS428[73], so CalcT1285 must run first; the result goes to T1[313].
    /// </summary>
    public static void CalcNSTax4(T12011Client T1Client, bool AMultipleJurisdictions)
    {
      if (!AMultipleJurisdictions)
      {
        decimal ProvincialTax = ProvincialSplitLine428(T1Client, T1Province.NovaScotia, T1Client.NS428[34], ((TSingleGroup)T1Client.T1206RateTable[(int)T1Province.NovaScotia]).R[1], T1Client.NS428[56], T1Client.NS428[73], 100);
        T1Client.T1[313] = ProvincialTax;
      }
    }

    /// <summary>
    /// Follows CalcNSTax1 with PE groups, except that the month count ignores the B[1] flag.
    /// </summary>
    public static void CalcPETax1(T12011Client T1Client)
    {
      T1Client.PE428[1] = T1Client.T1[133];
      PopulateChildrenTable(T1Client, T1Province.PrinceEdwardIsland, T1Client.PE428Children);
      NumberofYoungChildEligibleMonths(T1Client.PE428Children, (ushort)TaxConstants.TaxYear, (TDateTime)DateConst.Jun30of2007, T1Client.T1Info[6]);
      // The eligible-month total is written to both PE428[63] and PE428MJ[66].
      StructUtil.Assign2Values(T1Client.PE428, 63, T1Client.PE428MJ, 66, T1Client.PE428Children.SumSlips(1));
      T1TaxUtil.CalcTaxOnTaxableIncome(T1Client.PE428[1], T1Client.PE428Toni, TaxConstants.PETaxIncomeThreshold, TaxConstants.PETaxTaxOnIncomeThreshold, TaxConstants.PETaxRates);
      T1Client.PE428[43] = T1Client.PE428Toni.SumSlips(6);
      T1Client.PE428[44] = ProvincialSplitIncomeTax(T1Client, T1Province.PrinceEdwardIsland, ((TSingleGroup)T1Client.T1206RateTable[(int)T1Province.PrinceEdwardIsland]).R[0]);
      T1Client.PE428[45] = T1Client.PE428.Sum(43, 44);
    }

    #endregion

   
  }

}
