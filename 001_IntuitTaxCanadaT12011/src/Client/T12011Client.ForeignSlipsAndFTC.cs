/*
 * Turns a client's foreign-income slips into per-country amounts and then into foreign tax credit
 * schedule copies. The T3, T4PS, T626, T5013 and foreign-slip routines each scale the amounts on
 * their slips and add them to a TCounter's country list through CommonAttachments.AddCountry. Some
 * routines also keep Schedule 4 rows linked to their slips, fill summary totals, or raise audits
 * when a slip has no country. CalcSlipIncome_BuildFTCSchedules then writes the collected list into
 * the T1FTC copies and clears it, so it must run after the slip routines have filled the list. The
 * UCCB routine shares fields between the client and spouse returns.
 */
using System;
using System.Collections;
using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.Engine.Form;
using Intuit.Tax.Engine.Collections;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Canada.T1;
using Intuit.Tax.Canada.T1.Client;
using ProFileTL;
using ProFileTL.Client;
using ProFileTL.Group;

namespace Intuit.Tax.Canada.T12011.Client
{
  public partial class T12011Client : T1Client , ProFileTL.Client.IGPClient, ProFileTL.Client.IGPClientTaxConstants, ProFileTL.Client.IGPClient4, ProFileTL.Client.IGPClient2, ProFileTL.Client.IClientT1013Batch, ProFileTL.Client.IGPClientTP1XMLBuilder
  {
    /// <summary>
    /// Handles each T3 slip only when it has a country in S[1]; without one, a positive Sum(11, 12)
    /// raises an audit. Amounts are converted by the slip's rate and split between client and
    /// spouse by their ownership percentages.
    /// </summary>
    public static void CalcSlipIncome_T3FTCSlips(T12011Client T1Client, T12011Client T1Spouse, ref TCounter AClientCount, ref TCounter ASpouseCount)
    {
      // we loop through all of the slips, check the foreign country fields, and report income in proportion to the percentage of ownership
      for (int i = 0; i < T1Client.T3Table.GroupCount; i++)
      {
        // Field 21 holds a rate scaled by 10000, so 13500 gives a factor of 1.35. A zero rate
        // gives a factor of 1, which leaves the amounts unconverted.
        TSingleGroup t3Slip = T1Client.T3Table[i];

        // use double to avoid all the numeric precision loss that decimal has
        double conversionFactor = Convert.ToDouble(t3Slip[21] / 10000.00M);
        // prevent divide by zero error if exchange rate is 0.0000
        if (conversionFactor == 0) conversionFactor = 1;

        // Client and spouse shares are percentages (0 to 100) and are divided by 100 in each
        // product below.
        decimal PercentOfClient = t3Slip[19];
        decimal PercentOfSpouse = t3Slip[0];

        if (!System.String.IsNullOrEmpty(t3Slip.S[1]))
        {
          // Each amount is slip value × factor × share / 100, rounded by CDollar. For example,
          // 1000 in field 5 at rate 12000 with a 50 percent share gives 1000 × 1.2 × 0.5 = 600.
          decimal BusinessTax = MathUtil.CDollar(t3Slip[5] * System.Convert.ToDecimal(conversionFactor) * PercentOfClient / 100);
          decimal InvestmentTax = MathUtil.CDollar(t3Slip[2] * System.Convert.ToDecimal(conversionFactor) * (PercentOfClient / 100));
          decimal InvestmentIncome = MathUtil.CDollar(t3Slip[4] * System.Convert.ToDecimal(conversionFactor) * PercentOfClient / 100);
          decimal IncomeSubjectOETC = MathUtil.CDollar(t3Slip[12] * System.Convert.ToDecimal(conversionFactor) * PercentOfClient / 100);
          decimal EmploymentIncome = MathUtil.CDollar(t3Slip[11] * System.Convert.ToDecimal(conversionFactor) * PercentOfClient / 100);
          decimal TaxCreditForForeignTax = MathUtil.CDollar(t3Slip[25] * System.Convert.ToDecimal(conversionFactor) * PercentOfClient / 100);

          // Only half of the converted investment tax is passed in the tax position, while
          // investment income, employment income and the credit go in full.
          CommonAttachments.AddCountry(ref AClientCount.CountryList, t3Slip.S[1], BusinessTax, 0, 0, (InvestmentTax * (decimal)0.5), InvestmentIncome, 0, IncomeSubjectOETC, 0, 0, TaxCreditForForeignTax, EmploymentIncome, 0);

          // if in a MFS case then add slip amounts that are owned by Spouse
          if (T1Spouse != null)
          {
            // The spouse amounts use the same formulas with the spouse percentage from field 0,
            // but they go into the spouse's own counter.
            decimal sBusinessTax = MathUtil.CDollar(t3Slip[5] * System.Convert.ToDecimal(conversionFactor) * PercentOfSpouse / 100);
            decimal sInvestmentTax = MathUtil.CDollar(t3Slip[2] * System.Convert.ToDecimal(conversionFactor) * (PercentOfSpouse / 100));
            decimal sInvestmentIncome = MathUtil.CDollar(t3Slip[4] * System.Convert.ToDecimal(conversionFactor) * PercentOfSpouse / 100);
            decimal sIncomeSubjectOETC = MathUtil.CDollar(t3Slip[12] * System.Convert.ToDecimal(conversionFactor) * PercentOfSpouse / 100);
            decimal sEmploymentIncome = MathUtil.CDollar(t3Slip[11] * System.Convert.ToDecimal(conversionFactor) * PercentOfSpouse / 100);
            decimal sTaxCreditForForeignTax = MathUtil.CDollar(t3Slip[25] * System.Convert.ToDecimal(conversionFactor) * PercentOfSpouse / 100);

            CommonAttachments.AddCountry(ref ASpouseCount.CountryList, t3Slip.S[1], sBusinessTax, 0, 0, (sInvestmentTax * (decimal)0.5), sInvestmentIncome, 0, sIncomeSubjectOETC, 0, 0, sTaxCreditForForeignTax, sEmploymentIncome, 0);
          }      
        }
        else if (t3Slip.Sum(11, 12) > Decimal.Zero)
        {
          T1Client.AddAudit(T12011Main.adInvalidT3ForeignCountry, 0, i);
        }
      }
    }

    /// <summary>
    /// For each T4PS slip, this derives field 10 and field 1, keeps the two Schedule 4 dividend
    /// rows linked to the slip in step with those values, and then totals the slips into
    /// T4PSSummary.
    /// </summary>
    public static void CalcSlipIncome_T4PSSlips(T12011Client T1Client, ref TCounter AClientCount)
    {
      TSingleGroup t4ps;
      for (int i = 0; i < T1Client.T4PSTable.GroupCount; i++)
      {
        decimal value;

        t4ps = T1Client.T4PSTable[i];

        // Field 10 is field 9 × 1.25; for example, 400 becomes 500.
        t4ps[10] = t4ps[9] * (decimal)1.25; // eligible

        // 1 - box 18
        value = t4ps[1] = t4ps[11] * TaxConstants.DividendGrossUp;
        // A linked Schedule 4 row is created only when the value is nonzero, and it is unlinked
        // when the value drops to zero. This keeps the slip to at most one row per table and
        // removes stale rows.
        TSingleGroup sched4 = t4ps.FindLinkSingle(T1Client.Schedule4TaxableDividendsTable);
        if (value != 0) // box 24
        {
          if (sched4 == null) sched4 = LinkToNonEditDualTable(t4ps, T1Client.Schedule4TaxableDividendsTable, ProFileTL.Field.FieldFlags.Link_Edit);
          // A - Registered pension plan name
          sched4.S[0] = t4ps.S[0];
          // B - Taxable amount of dividends
          sched4[0] = value;
        }
        else if (sched4 != null) sched4.RemoveAllLinks();

        // 10 - box 50
        value = t4ps[10];
        sched4 = t4ps.FindLinkSingle(T1Client.Schedule4TaxableDividendsOtherThanEligibleTable);
        if (value != Decimal.Zero)
        {
          if (sched4 == null) sched4 = LinkToNonEditDualTable(t4ps, T1Client.Schedule4TaxableDividendsOtherThanEligibleTable, ProFileTL.Field.FieldFlags.Link_Edit);
          // A - Registered pension plan name
          sched4.S[0] = t4ps.S[0];
          // E - Taxable amount of dividends
          sched4[0] = value;
        }
        else if (sched4 != null) sched4.RemoveAllLinks();

        // An information audit fires when the slip has a name but none of the listed amount fields
        // are counted by NCCount.
        if (!System.String.IsNullOrEmpty(t4ps.S[0]) && t4ps.NCCount(1, 2, 3, 4, 5, 6, 8, 9, 10, 11) == Decimal.Zero) T1Client.AddAudit2(T12011Main.adIncompleteSlip, t4ps, OFDType.OFD_Information, 0, new object[] { t4ps.S[0] });
      }

      // The summary takes the sums of fields 1 to 6 and 8 to 11 across all slips. Field 7 is not
      // summed here.
      for (int _s = 1; _s <= 6; _s++) T1Client.T4PSSummary[_s] = T1Client.T4PSTable.SumSlips(_s);
      for (int _s = 8; _s <= 11; _s++) T1Client.T4PSSummary[_s] = T1Client.T4PSTable.SumSlips(_s);
    }

    /// <summary>
    /// Adds each T4PS slip that has a country in S[1]. The tax figure is field 5 plus half of field
    /// 6, rounded, and field 8 goes in the credit position. A slip with no country but a positive
    /// field 8 raises an audit.
    /// </summary>
    public static void CalcSlipIncome_T4PSFTCSlips(T12011Client T1Client, ref TCounter AClientCount)
    {// individula records
      for (int i = 0; i < T1Client.T4PSTable.GroupCount; i++)
      {
        TSingleGroup t4ps = T1Client.T4PSTable[i];

        if (!System.String.IsNullOrEmpty(T1Client.T4PSTable[i].S[1]))
        {
          CommonAttachments.AddCountry(ref AClientCount.CountryList, t4ps.S[1], 0, 0, 0, (t4ps[5] + MathUtil.CDollar(t4ps[6] * (decimal)0.5)), 0, 0, 0, 0, 0, t4ps[8], 0, 0);
        }
        else
          if (t4ps[8] > Decimal.Zero) T1Client.AddAudit(T12011Main.adInvalidT4PSForeignCountry);
      }
    }

    /// <summary>
    /// Fills the T626 form from the T4 summary and T1 data, then adds one country entry to the
    /// client list when S[0] names a country. The routine works through the period's day count, a
    /// prorated limit of 80000, and 80 percent of the net amount.
    /// </summary>
    public static void CalcSlipIncome_T626Slip(T12011Client T1Client, ref TCounter AClientCount)
    {
      T1Client.T626[11] = T1Client.T4Summary[39];
      T1Client.T626[55] = TaxConstants.TaxYear;
      T1Client.T626.S[2] = T1Client.T1.S[1] + " " + T1Client.T1.S[2];
      T1Client.T626.S[3] = T1Client.T1.S[10];
      T1Client.T626[04] = T1Client.T1Info[7];
      T1Client.T626[17] = T1Client.T626.Sum(14, 16);
      // Fields 18 and 7 both receive field 11 minus field 17, floored at zero. For example, 50000
      // − 8000 gives 42000.
      StructUtil.Assign2Values(T1Client.T626, 18, T1Client.T626, 7, MathUtil.CFindPos(T1Client.T626[11] - T1Client.T626[17]));

      decimal startT2013, endT2013;

      // The period in fields 2 and 3 is clipped to the tax year before the days are counted.
      startT2013 = MathUtil.CFindMax(T1Client.T626[2], TaxConstants.StartOfTaxYear);
      endT2013 = MathUtil.CFindMin(T1Client.T626[3], TaxConstants.EndOfTaxYear);
      decimal btypeFactor;

      // The day count includes both ends (end − start + 1), but it is taken only when the end is
      // strictly after the start; otherwise it is zero.
      if (endT2013 > startT2013)
      {
        btypeFactor = MathUtil.CFindPos(endT2013 - startT2013 + Decimal.One);
      }
      else
        btypeFactor = Decimal.Zero;

      // The day count is capped at 365 and stored in both field 10 and field 6.
      StructUtil.Assign2Values(T1Client.T626, 10, T1Client.T626, 6, MathUtil.CFindMin(btypeFactor, 365));

      // The 80000 limit is prorated by days. A full 365 days gives 80000, and 73 days gives 73/365
      // × 80000 = 16000.
      T1Client.T626[30] = MathUtil.CDollar(MathUtil.CFindMin(T1Client.T626[10], 365) / 365 * 80000);
      T1Client.T626[31] = MathUtil.CDollar(T1Client.T626[18] * (decimal)0.8);

      decimal taxed, counted;

      if (!System.String.IsNullOrEmpty(T1Client.T626.S[0]))
      {
        // The amount taxed is the smaller of the prorated limit and 80 percent of field 18. For
        // example, with field 18 at 42000, the 80 percent figure is 33600, so a full year takes
        // 33600.
        taxed = MathUtil.CFindMin(T1Client.T626[30], T1Client.T626[31]);

        // The counted amount passes taxed × field 5 together with field 18 to CSDDollar.
        counted = MathUtil.CSDDollar(taxed * T1Client.T626[5], T1Client.T626[18]);

        CommonAttachments.AddCountry(ref AClientCount.CountryList, T1Client.T626.S[0], 0, 0, T1Client.T626[18], 0, 0, taxed, 0, 0, T1Client.T626[5], 0, 0, counted);
      }
      else if (T1Client.T626[5] > Decimal.Zero) T1Client.AddAudit(T12011Main.adInvalidT626ForeignCountry);
    }

    /// <summary>
    /// Adds T5013 slips that have a country in S[3], scaled by the slip's percentage. It also
    /// raises partnership audits for each client slip when T1Info.B[1] is positive. Spouse slips
    /// are read when a spouse return exists.
    /// </summary>
    public static void CalcSlipIncome_T5013FTCSlips(T12011Client T1Client, T12011Client T1Spouse, ref TCounter AClientCount)
    {//individual records
      for (int i = 0; i < T1Client.T5013Table.GroupCount; i++)
      {
        TSingleGroup t5013Slip = T1Client.T5013Table[i];
        // The client percentage comes from field 72. Each amount below is value × percentage /
        // 100, rounded. Business income uses field 8 minus field 59, floored at zero, and field 20
        // is halved.
        decimal percentage = t5013Slip[72];

        if (!string.IsNullOrEmpty(T1Client.T5013Table[i].S[3]))
        {
          CommonAttachments.AddCountry(ref AClientCount.CountryList, t5013Slip.S[3],
            MathUtil.CDollar(MathUtil.CFindPos(t5013Slip[8] - t5013Slip[59]) * (percentage / 100)),
            MathUtil.CDollar(t5013Slip[3] * (percentage / 100)),
            0, MathUtil.CDollar(t5013Slip[20] * (decimal).50 * (percentage / 100)),
            MathUtil.CDollar(t5013Slip[1] * (percentage / 100)), 0,
            MathUtil.CDollar(t5013Slip[15] * (percentage / 100)),
            MathUtil.CDollar(t5013Slip[26] * (percentage / 100)), 0,
            MathUtil.CDollar(t5013Slip[51] * (percentage / 100)),
            MathUtil.CDollar(t5013Slip[25] * (percentage / 100)), 0);

        }
        else if (t5013Slip.NCCount(15, 25, 26, 51) > Decimal.Zero)
          T1Client.AddAudit(T12011Main.adInvalidT5013ForeignCountry, 0, i);
        // Both checks apply only to the listed business types. A partnership ID is flagged when
        // S[6] and S[1] are both empty, and an industry code is flagged when S[7] is empty.
        if (T1Client.T1Info.B[1] > 0)
        {
          //Business Type = Partnership Only
          if ((new ArrayList() { TBusinessType.btRental, TBusinessType.btBusiness, TBusinessType.btProfessional, TBusinessType.btCommission,
          TBusinessType.btFarming, TBusinessType.btFishing, TBusinessType.btLimited1221, TBusinessType.btLimited1226 }).Contains((TBusinessType)t5013Slip.B[1]) && t5013Slip.S[6] == "" && t5013Slip.S[1] == "")
          {
            T1Client.AddAudit(T12011Main.adT5013CompletePartnershipID, 0, i);
          }//End Check Missing Partnership ID

          //Partner Description = Partnership Only
          if ((new ArrayList() { TBusinessType.btRental, TBusinessType.btBusiness, TBusinessType.btProfessional, TBusinessType.btCommission,
          TBusinessType.btFarming, TBusinessType.btFishing, TBusinessType.btLimited1221, TBusinessType.btLimited1226 }).Contains((TBusinessType)t5013Slip.B[1]) && t5013Slip.S[7] == "")
          {
            T1Client.AddAudit(T12011Main.adT5013CompleteIndustryCode, 0, i);
          }//End Check Missing Industry Code
        }//End Repeating Form Type = Partnership
      }

      // Spouse slips take their percentage from field 71. Their entries are added to the
      // AClientCount list passed in, not to a separate spouse counter.
      if (T1Spouse != null)
      {
        for (int i = 0; i < T1Spouse.T5013Table.GroupCount; i++)
        {
          TSingleGroup t5013Slip = T1Spouse.T5013Table[i];
          decimal percentage = t5013Slip[71];


          if (!string.IsNullOrEmpty(T1Spouse.T5013Table[i].S[3]))
          {
            CommonAttachments.AddCountry(ref AClientCount.CountryList, t5013Slip.S[3],
              MathUtil.CDollar(MathUtil.CFindPos(t5013Slip[8] - t5013Slip[59]) * (percentage / 100)),
              MathUtil.CDollar(t5013Slip[3] * (percentage / 100)),
              0, MathUtil.CDollar(t5013Slip[20] * (decimal).50 * (percentage / 100)),
              MathUtil.CDollar(t5013Slip[1] * (percentage / 100)), 0,
              MathUtil.CDollar(t5013Slip[15] * (percentage / 100)),
              MathUtil.CDollar(t5013Slip[26] * (percentage / 100)), 0,
              MathUtil.CDollar(t5013Slip[51] * (percentage / 100)),
              MathUtil.CDollar(t5013Slip[25] * (percentage / 100)), 0);
          }

        }
      }
    }

    /// <summary>
    /// For each foreign slip, this looks up the exchange rate for S[1] and keeps a Schedule 4
    /// foreign investment row linked to the slip. It places the converted tax in one category and
    /// adds the slip to the client list when S[2] names a country. It then raises consistency
    /// audits and totals fields 2 to 13 into ForeignSummary.
    /// </summary>
    public static void CalcSlipIncome_ForeignSlips(T12011Client T1Client, T12011Client T1Spouse, ref TCounter AClientCount, string SPercentOf)
    {
      for (int i = 0; i < T1Client.ForeignTable.GroupCount; i++)
      {
        // calculate the exchange rate for this country
        T1Client.ForeignTable[i][1] = GetExchangeRate(T1Client.ForeignTable[i].S[1]);

        // use double to avoid all the numeric precision loss that decimal has
        double conversionFactor = Convert.ToDouble(T1Client.ForeignTable[i][1] / 10000.00M);
        // prevent divide by zero error if exchange rate is 0.0000
        if (conversionFactor == 0) conversionFactor = 1;

        // Schedule 4
        decimal t = T1Client.ForeignTable[i].NCSum(6, 11);
        // The Schedule 4 amount is NCSum(6, 11) times the factor. The row exists only while that
        // amount is positive, and it is unlinked otherwise.
        decimal value = MathUtil.CDollar(t * System.Convert.ToDecimal(conversionFactor));
        TSingleGroup sched4 = T1Client.ForeignTable[i].FindLinkSingle(T1Client.Schedule4ForeignInvestmentIncomeTable);
        if (value > Decimal.Zero)
        {
          if (sched4 == null) sched4 = LinkToNonEditDualTable(T1Client.ForeignTable[i], T1Client.Schedule4ForeignInvestmentIncomeTable, ProFileTL.Field.FieldFlags.Link_Edit);
          // The row's description is the slip name followed by the text built by
          // CalcSlipIncome_PercentOf from the spouse, amount, rate and SPercentOf.
          sched4.S[0] = T1Client.ForeignTable[i].S[0] + CalcSlipIncome_PercentOf(T1Spouse, t, conversionFactor, T1Client.ForeignTable[i].S[1], 100, true, SPercentOf);
          sched4[0] = value;
        }
        else if (sched4 != null) sched4.RemoveAllLinks();

        decimal businessIncome;

        // The converted tax in field 7 is placed in one category: a positive field 2 makes it
        // itARC. Otherwise, when field 3 is not positive, any positive field among 5, 8, 9 or 13
        // makes it otherTax; failing that, a positive field 6 makes it hstTax. A positive field 3
        // leaves all three categories at zero.
        value = MathUtil.CDollar(T1Client.ForeignTable[i][7] * System.Convert.ToDecimal(conversionFactor));
        if (!System.String.IsNullOrEmpty(T1Client.ForeignTable[i].S[2]))
        {
          // Business income is field 5 minus field 10, floored at zero, plus fields 8 and 9, plus
          // half of field 13. For example, (900 − 100) + 50 + 0 + 0.5 × 200 = 900 before
          // conversion.
          businessIncome = MathUtil.CFindPos(T1Client.ForeignTable[i][5] - T1Client.ForeignTable[i][10]) + T1Client.ForeignTable[i].NCSum(8, 9) + T1Client.ForeignTable[i][13] * (decimal).5;

          decimal itARC = 0, otherTax = 0, hstTax = 0;

          if (T1Client.ForeignTable[i][2] > Decimal.Zero)
            itARC = value;
          else if (T1Client.ForeignTable[i][3] <= Decimal.Zero)
          {
            if ((T1Client.ForeignTable[i][5] > Decimal.Zero) ||
                (T1Client.ForeignTable[i][8] > Decimal.Zero) ||
                (T1Client.ForeignTable[i][9] > Decimal.Zero) ||
                (T1Client.ForeignTable[i][13] > Decimal.Zero))
              otherTax = value;
            else if (T1Client.ForeignTable[i][6] > Decimal.Zero)
              hstTax = value;
          }

          CommonAttachments.AddCountry(ref AClientCount.CountryList, T1Client.ForeignTable[i].S[2],
            MathUtil.CDollar(T1Client.ForeignTable[i][6] * (decimal)conversionFactor), 0,
            MathUtil.CDollar(T1Client.ForeignTable[i][2] * System.Convert.ToDecimal(conversionFactor)),
            MathUtil.CDollar(businessIncome * System.Convert.ToDecimal(conversionFactor)), 0, 0, hstTax, 0, itARC, otherTax, 0, 0);
        }
        else if (T1Client.ForeignTable[i][7] > Decimal.Zero) T1Client.AddAudit(T12011Main.adInvalidForeignSlipForeignCountry, 0, i);

        // When tax is present, more than one counted field among 2, 3, 4 and 6 is flagged. So is
        // exactly one of those together with any of 5, 8, 9 or 13. A positive field 3 raises the
        // not-eligible audit.
        if (T1Client.ForeignTable[i][7] > Decimal.Zero)
        {
          if (T1Client.ForeignTable[i].NCCount(2, 3, 4, 6) > Decimal.One ||
              ((T1Client.ForeignTable[i].NCCount(2, 3, 4, 6) == Decimal.One) &&
              T1Client.ForeignTable[i].NCCount(5, 8, 9, 13) > Decimal.Zero))
            T1Client.AddAudit(T12011Main.adInvalidForeignSlip, 0, i);
          if (T1Client.ForeignTable[i][3] > Decimal.Zero)
            T1Client.AddAudit(T12011Main.adForeignSlipTaxNotEligible, 0, i);
        }

        // The summary is rebuilt from the slips after the loop, so it reflects the exchange rates
        // stored above.
        if (!System.String.IsNullOrEmpty(T1Client.ForeignTable[i].S[0]) && T1Client.ForeignTable[i].Count(2, 13) == Decimal.Zero)
          T1Client.AddAudit2(T12011Main.adIncompleteSlip, T1Client.ForeignTable[i], OFDType.OFD_Information, 0, new object[] { T1Client.ForeignTable[i].S[0] });
      }
      for (int _s = 2; _s <= 13; _s++)
        T1Client.ForeignSummary[_s] = T1Client.ForeignTable.SumSlips(_s);
    }

    /// <summary>
    ///  individual records, do income and tax
    /// </summary>
    /// <param name="ACountryInformation"></param>
    /// <param name="Temp"></param>
    public static void CalcSlipIncome_BuildFTCSchedules_CopyInfo(TCountryInformation ACountryInformation, TSingleGroup Temp)
    {
      // Sets the Link_Edit flag on the country field and overwrites the six income fields and six
      // tax fields of the copy with the collected country totals.
      Temp.SF[0] |= ProFileTL.Field.FieldFlags.Link_Edit;

      Temp[5] = ACountryInformation.InvestmentIncome;
      Temp[6] = ACountryInformation.RentalIncome;
      Temp[7] = ACountryInformation.EmploymentIncome;
      Temp[8] = ACountryInformation.OtherIncome;
      Temp[9] = ACountryInformation.BusinessIncome;
      Temp[32] = ACountryInformation.IncomeSubjectOETC;

      Temp[50] = ACountryInformation.InvestmentTax;
      Temp[51] = ACountryInformation.RentalTax;
      Temp[52] = ACountryInformation.EmploymentTax;
      Temp[53] = ACountryInformation.OtherTax;
      Temp[54] = ACountryInformation.BusinessTax;
      Temp[72] = ACountryInformation.TaxSubjectOETC;
    }

    /// <summary>
    /// Summary calculations, Deal with FTC schedules.
    /// </summary>
    /// <param name="T1Client"></param>
    /// <param name="ACountryList"></param>
    public static void CalcSlipIncome_BuildFTCSchedules(T12011Client T1Client, TCountryList ACountryList)
    {// cross forms
      // Reconciles the T1FTC copies with the country list. An existing copy whose S[0] country is
      // found takes that country's totals, and the matched entry is freed. An unmatched copy has
      // its flag cleared and its amounts zeroed, but the copy itself is kept.
      int i;
      TCountryInformation cntryInfo;
      TSingleGroup Temp;
      short combinationID, copyIndex;
      int foundAt = 0;

      // re-init list, all but the combos to zero
      for (i = 0; i < T1Client.T1FTC.CopyCount; i++)
      {
        Temp = T1Client.T1FTC[i];

        // A null list is allowed. In that case every existing copy is cleared and nothing is
        // added.
        if (ACountryList != null && Convert.ToBoolean(ACountryList.Find(Temp.S[0], ref foundAt)))
        {
          T12011Client.CalcSlipIncome_BuildFTCSchedules_CopyInfo(ACountryList[foundAt], Temp);
          // The match is freed before the second loop, which adds a new combination for each entry
          // left in the list. This order keeps a country from getting a second copy.
          ACountryList.FreeAt(foundAt);
        }
        else
        {
          Temp.SF[0] &= ~ProFileTL.Field.FieldFlags.Link_Edit;
          Temp.ClearReals(5, 6, 7, 8, 9, 32, 50, 51, 52, 53, 54, 72);
        }
      }

      // add new combos to fill remaining list
      if (ACountryList != null)
      {
        combinationID = T1Client.GPFormSet.DataStructure[T1Client.T1FTC.GroupID].CombinationID;
        for (i = 0; i < ACountryList.Count; i++)
        {
          cntryInfo = ACountryList[i];

          // The new copy is created with the Entered flag, and its country is written before the
          // amounts are copied.
          copyIndex = T1Client.AddCombination(combinationID, ProFileTL.Field.FieldFlags.Entered);
          Temp = T1Client.T1FTC[copyIndex];

          Temp.S[0] = cntryInfo.Country; // should be key
          T12011Client.CalcSlipIncome_BuildFTCSchedules_CopyInfo(cntryInfo, Temp);
        }
      }
      // Clearing the list leaves the caller's counter empty after its contents have gone into
      // T1FTC.
      if (ACountryList != null)
        ACountryList.Clear();
    }

    public static void CalcSlipIncome_UCCBSlip(T12011Client T1Client, T12011Client T1Spouse)
    {
      // when DifferentInfoForSpouse is false, this Custom Import will populate the Spouse's SIN field with the Client's SIN field
      // because the DC4 in the XML file only contains the Client's SIN field.
      StructUtil.Share2Values(T1Client.UCCB, 0, T1Spouse.UCCB, 0);
      // copy the UCCB values to the T5000 entry fields
      StructUtil.Share2Values(T1Client.UCCB, 1, T1Spouse.UCCB, 2);
      // The mapping crosses over, so client field 1 pairs with spouse field 2 and client field 2
      // pairs with spouse field 1.
      StructUtil.Share2Values(T1Client.UCCB, 2, T1Spouse.UCCB, 1);
    }
  }
}
