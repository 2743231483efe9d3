namespace Intuit.Tax.Canada.T12012.Client
{
   using Engine.Group;
   using Engine.Util;
   using ProfileSupport.Util;
   using ProfileSupport.Province;
   using Canada.T1.Util;
   using T1.Client;
   using System.Collections.Generic;
   using Intuit.Tax.Canada.T12011.Client;

   public partial class T12012Client : T1Client, ProFileTL.Client.IGPClient, ProFileTL.Client.IGPClientTaxConstants, ProFileTL.Client.IGPClient4, ProFileTL.Client.IGPClient2, ProFileTL.Client.IClientT1013Batch, ProFileTL.Client.IGPClientTP1XMLBuilder, ProFileTL.Client.IOnlineChanges
   {
      /// <summary>
      /// Only T1Client is read and written; T1Spouse is never used. Almost every assignment reads
      /// lines set earlier in the method, so reordering steps changes results.
      /// </summary>
      public static void CalcMBTax2(T12012Client T1Client, T12012Client T1Spouse, bool AMultipleJurisdictions)
      {
         T1Client.MB428[62] = T1Client.MB428NRTC[47];
         T1Client.MB428[66] = CalcOverseasTaxCredit(T1Client, T1Province.MB);
         T1Client.MB428[65] = CalculateProvincialDividends(T1Client, T1Client.MBCredits, T1Province.MB, TaxConstants.MBDividendTaxCreditRate, TaxConstants.MBDividendTaxCreditRate2, 0.0m);
         T1Client.MB428[67] = TaxConstants.MBOverseasEmploymentTaxCreditRate;
         T1Client.MB428[68] = MathUtil.CDollar(T1Client.MB428[66] * ((T1Client.MB428[67] / 100m)));
         T1Client.MB428[69] = T1Client.Schedule1[12];
         T1Client.MB428[70] = TaxConstants.MBMinimumTaxCarryOverRate;
         T1Client.MB428[71] = MathUtil.CDollar(T1Client.MB428[69] * ((T1Client.MB428[70] / 100m)));
         T1Client.MB428[72] = T1Client.MB428.NCSum(new[] { 62, 65, 68, 71 });
         T1Client.MB428[73] = MathUtil.CFindPos(T1Client.MB428[61] - T1Client.MB428[72]);
         T1Client.MB428[89] = MathUtil.CFindPos(T1Client.MB428[73] - T1Client.MB428[88]);
         TSingleGroup t691 = T1Client.T691;
         if (t691[122] > 0m)
         {
            T1Client.MB428[114] = MathUtil.CFindPos(t691[134] - t691[114]);
         }
         else
         {
            T1Client.MB428[114] = 0m;
         }
         T1Client.MB428[115] = TaxConstants.MBMinimumTaxCarryOverRate;
         // CSafeDivide applies the percentage rate; for example, 2000 at a rate of 50 gives 1000.
         T1Client.MB428[90] = MathUtil.CSafeDivide(T1Client.MB428[114] * T1Client.MB428[115], 100m);
         T1Client.MB428[91] = T1Client.MB428.NCSum(new[] { 73, 90 });
         if (T1Client.T1.B[6] == 4)
         {
            T1Client.MB428[92] = SumT5013Table(T1Client, 19);
         }
         else
         {
            T1Client.MB428[92] = 0m;
         }
         T1Client.MB428[94] = MathUtil.CDollar(T1Client.MB428.Sum(92, 93));
         T1Client.MB428[98] = ProvincialPoliticalContributionTaxCredit(T1Client, T1Client.MBCreditsPolitical, TaxConstants.MBPoliticalContributions, T1Client.MB428[94], TaxConstants.MBPoliticalFirstLimit, TaxConstants.MBPoliticalSecondLimit, TaxConstants.MBPoliticalMaximum);
         T1Client.MB428[99] = MathUtil.CFindPos(T1Client.MB428[91] - T1Client.MB428[98]);
         if (T1Client.T1.B[6] == 4 && T1Client.T1Info.B[28] == 0 && T1Client.T2203[6] == 0m)
         {
            decimal min = MathUtil.CFindMin(T1Client.T5006[28] + 0.15m * T1Client.T5006[23], 750m);
            decimal amount = MathUtil.CDollar(0.15m * (T1Client.T5006[24] + T1Client.T5006[26]));
            T1Client.T5006[32] = MathUtil.CFindMin(1800m, min + amount);
            StructUtil.Assign2Values(T1Client.T5006, 35, T1Client.MB428, 100, MathUtil.CFindMin(T1Client.T5006[32], T1Client.MB428[99]));
            T1Client.T5006[38] = (MathUtil.CFindMin((T1Client.T5006[24] * 0.15m), 1800m)) - MathUtil.FindPos(T1Client.T5006[35] - (MathUtil.FindPos(MathUtil.CFindMin(((T1Client.T5006[23] * 0.15m) + T1Client.T5006[28]), 750m) + MathUtil.CFindMin((T1Client.T5006[26] * 0.15m), 1800m))));
         }
         if (T1Client.T2203[6] == 0m)
         {
            T1Client.MB428[103] = MathUtil.CFindPos(T1Client.MB428[99] - T1Client.MB428[100]);
            if (T1Client.T1.B[6] == 4 && T1Client.T1Info.B[28] == 0)
            {
               T1Client.MB428[104] = ProvincialFTC(T1Client, ((TSingleGroup)T1Client.T2203Income[3])[4], T1Client.MB428[103], AMultipleJurisdictions);
            }
            else
            {
               T1Client.MB428[104] = 0m;
            }
            T1Client.MB428[107] = MathUtil.CFindPos(T1Client.MB428[103] - T1Client.MB428[104]);
         }
         if (T1Client.T2203[6] == 0m)
         {
            CalcManitobaT1256(T1Client, false);
            T1Client.MB428[59] = T1Client.T1256[6];
            T1Client.MB428[58] = MathUtil.CFindPos(T1Client.MB428[107] - T1Client.MB428[59]);
            CalcManitobaT12561(T1Client, false);
            // CalcManitobaT1299 is the only routine here called with true, and none of its output
            // is read in this method.
            CalcManitobaT1299(T1Client, true);
            T1Client.MB428[168] = T1Client.T12561[3];
            T1Client.MB428[169] = MathUtil.CFindPos(T1Client.MB428[58] - T1Client.MB428[168]);
            CalcManitobaT1241(T1Client, false);
            T1Client.MB428[108] = T1Client.T1241[6];
            T1Client.MB428[121] = MathUtil.CFindPos(T1Client.MB428[169] - T1Client.MB428[108]);
            CalcManitobaT1005(T1Client, false);
            T1Client.MB428[122] = T1Client.T1005[7];
            T1Client.MB428[105] = MathUtil.CFindPos(T1Client.MB428[121] - T1Client.MB428[122]);
         }
         if (!AMultipleJurisdictions)
         {
            decimal splitTax = ProvincialSplitLine428(T1Client, T1Province.MB, T1Client.MB428[60], ((TSingleGroup)T1Client.T1206RateTable[4]).R[1], T1Client.MB428[104], T1Client.MB428[105], 100m);
            T1Client.T1[313] = splitTax;
         }
      }

      public static void CalcONTax1(T12012Client T1Client)
      {
         T1Client.ON428[1] = T1Client.T1[133];
         T1TaxUtil.CalcTaxOnTaxableIncome(T1Client.ON428[1], T1Client.ON428Toni, TaxConstants.ONTaxIncomeThreshold, TaxConstants.ONTaxTaxOnIncomeThreshold, TaxConstants.ONTaxRates);
         T1Client.ON428[33] = T1Client.ON428Toni.SumSlips(6);
         if (T1Client.T1.B[6] == 5 && T1Client.T1Info.B[28] == 0)
         {
            T1Client.ON428[34] = ProvincialSplitIncomeTax(T1Client, T1Province.ON, ((TSingleGroup)T1Client.T1206RateTable[5]).R[0]);
         }
         else
         {
            T1Client.ON428[34] = 0m;
         }
         T1Client.ON428[35] = T1Client.ON428.Sum(33, 34);
      }

      /// <summary>
      /// Handles a single filer, when T1Spouse is null, or a couple, by calling each step once per
      /// partner. ProvincialIncomex and ProvincialIncomey are passed by ref and may be changed by
      /// each step, so the order of calls matters.
      /// </summary>
      public static void CalcONNRTC(T12012Client T1Client, T12012Client T1Spouse, bool CMultipleJurisdiction, bool SMultipleJurisdiction)
      {
         decimal clientTransfer;
         TaxConstantsBase constants = TaxConstants;
         decimal divisorx = constants.ONTaxRates[0];
         decimal ProvincialIncomex = MathUtil.CDollar(MathUtil.CMulDiv(T1Client.ON428[35], 100m, divisorx));
         // The single-filer path runs the same steps as the couple path, but with null for every
         // partner group, and then returns early.
         if (T1Spouse == null)
         {
            CalcProvincialNRTCPart1(T1Client, null, T1Client.ON428NRTC, T1Client.ONCredits, constants.ONAmounts);
            CalcProvincialNRTCPart2(T1Client, null, T1Client.ON428NRTC, T1Client.ONCredits, null, T1Client.ONCreditsTable, T1Client.ONCreditsTable2, T1Client.ONCreditsAllowableAmount, null, null, null, null, CMultipleJurisdiction, SMultipleJurisdiction, ref ProvincialIncomex, constants.ONAmounts, TaxConstants.ONTaxRates, false, T1Province.ON, T1Client.T1Info.B[11] == 5);
            CalcDependantDisabilityTransfer(T1Client, null, T1Client.ON428NRTC, T1Client.ONCreditsDisabilityTransferTable, T1Client.ONCreditsTuitionEducationTable, null, constants.ONAmounts, ref ProvincialIncomex, true, T1Province.ON);
            CalcDependantTuitionTransfer(T1Client, null, T1Client.ON428NRTC, T1Client.ONCreditsTuitionEducationTable, null, constants.ONAmounts, ref ProvincialIncomex, true);
            CalcProvincialTuitionEducation(T1Client, T1Client.ON428NRTC, T1Client.ONS11, ref ProvincialIncomex, constants.ONAmounts, T1Province.ON);
            CalcProvincialHomeRenovation(T1Client, T1Client.ONS12, T1Client.ONS12RenoTable, null, null, T1Province.ON, TaxConstants.ONHomeRenoCreditMax);
            clientTransfer = CalcProvincialSpouseTransferAmounts(T1Client, T1Client.ON428NRTC, T1Client.ONS2, T1Client.ONS2A, T1Client.ONCredits, null, null, constants.ONAmounts, ref ProvincialIncomex, T1Province.ON);
            StructUtil.Assign2Values(T1Client.ON428NRTC, 26, T1Client.ONS2, 8, ((((clientTransfer) * T1Client.T1Calc[3])) / (TaxConstants.DaysInYear)));
            FinishProvincialNRTC(T1Client, T1Client.ON428NRTC, T1Client.ONS11);
            return;
         }
         decimal ProvincialIncomey = MathUtil.CDollar(MathUtil.CMulDiv(T1Spouse.ON428[35], 100m, constants.ONTaxRates[0]));
         // Both Part1 calls run before either Part2 call. Part2 receives the partner's NRTC and
         // credit groups, so it reads them only after Part1 has filled them.
         CalcProvincialNRTCPart1(T1Client, T1Spouse, T1Client.ON428NRTC, T1Client.ONCredits, constants.ONAmounts);
         CalcProvincialNRTCPart1(T1Spouse, T1Client, T1Spouse.ON428NRTC, T1Spouse.ONCredits, constants.ONAmounts);
         CalcProvincialNRTCPart2(T1Client, T1Spouse, T1Client.ON428NRTC, T1Client.ONCredits, null, T1Client.ONCreditsTable, T1Client.ONCreditsTable2, T1Client.ONCreditsAllowableAmount, T1Spouse.ON428NRTC, T1Spouse.ONCredits, T1Spouse.ONCreditsTable, T1Spouse.ONCreditsTable2, CMultipleJurisdiction, SMultipleJurisdiction, ref ProvincialIncomex, constants.ONAmounts, constants.ONTaxRates, false, T1Province.ON, T1Client.T1Info.B[11] == 5);
         // The second call of each paired step passes true where the first passes false.
         CalcProvincialNRTCPart2(T1Spouse, T1Client, T1Spouse.ON428NRTC, T1Spouse.ONCredits, null, T1Spouse.ONCreditsTable, T1Spouse.ONCreditsTable2, T1Spouse.ONCreditsAllowableAmount, T1Client.ON428NRTC, T1Client.ONCredits, T1Client.ONCreditsTable, T1Client.ONCreditsTable2, CMultipleJurisdiction, SMultipleJurisdiction, ref ProvincialIncomey, constants.ONAmounts, constants.ONTaxRates, true, T1Province.ON, T1Spouse.T1Info.B[11] == 5);
         CalcDependantDisabilityTransfer(T1Client, T1Spouse, T1Client.ON428NRTC, T1Client.ONCreditsDisabilityTransferTable, T1Client.ONCreditsTuitionEducationTable, T1Spouse.ONCreditsDisabilityTransferTable, constants.ONAmounts, ref ProvincialIncomex, false, T1Province.ON);
         CalcDependantDisabilityTransfer(T1Spouse, T1Client, T1Spouse.ON428NRTC, T1Spouse.ONCreditsDisabilityTransferTable, T1Spouse.ONCreditsTuitionEducationTable, T1Client.ONCreditsDisabilityTransferTable, constants.ONAmounts, ref ProvincialIncomey, true, T1Province.ON);
         // The tuition transfers run first for the partner with the higher derived income, which
         // gets false; the other partner follows with true. On equal income the client goes first.
         if (ProvincialIncomex >= ProvincialIncomey)
         {
            CalcDependantTuitionTransfer(T1Client, T1Spouse, T1Client.ON428NRTC, T1Client.ONCreditsTuitionEducationTable, T1Spouse.ONCreditsTuitionEducationTable, constants.ONAmounts, ref ProvincialIncomex, false);
            CalcDependantTuitionTransfer(T1Spouse, T1Client, T1Spouse.ON428NRTC, T1Spouse.ONCreditsTuitionEducationTable, T1Client.ONCreditsTuitionEducationTable, constants.ONAmounts, ref ProvincialIncomey, true);
         }
         else
         {
            CalcDependantTuitionTransfer(T1Spouse, T1Client, T1Spouse.ON428NRTC, T1Spouse.ONCreditsTuitionEducationTable, T1Client.ONCreditsTuitionEducationTable, constants.ONAmounts, ref ProvincialIncomey, false);
            CalcDependantTuitionTransfer(T1Client, T1Spouse, T1Client.ON428NRTC, T1Client.ONCreditsTuitionEducationTable, T1Spouse.ONCreditsTuitionEducationTable, constants.ONAmounts, ref ProvincialIncomex, true);
         }
         CalcProvincialTuitionEducation(T1Client, T1Client.ON428NRTC, T1Client.ONS11, ref ProvincialIncomex, constants.ONAmounts, T1Province.ON);
         CalcProvincialTuitionEducation(T1Spouse, T1Spouse.ON428NRTC, T1Spouse.ONS11, ref ProvincialIncomey, constants.ONAmounts, T1Province.ON);
         CalcProvincialHomeRenovation(T1Client, T1Client.ONS12, T1Client.ONS12RenoTable, T1Spouse.ONS12, T1Spouse.ONS12RenoTable, T1Province.ON, TaxConstants.ONHomeRenoCreditMax);
         CalcProvincialHomeRenovation(T1Spouse, T1Spouse.ONS12, T1Spouse.ONS12RenoTable, T1Client.ONS12, T1Client.ONS12RenoTable, T1Province.ON, TaxConstants.ONHomeRenoCreditMax);
         clientTransfer = CalcProvincialSpouseTransferAmounts(T1Client, T1Client.ON428NRTC, T1Client.ONS2, T1Client.ONS2A, T1Client.ONCredits, T1Spouse.ON428NRTC, T1Spouse.ONS11, constants.ONAmounts, ref ProvincialIncomex, T1Province.ON);
         decimal spouseTransfer = CalcProvincialSpouseTransferAmounts(T1Spouse, T1Spouse.ON428NRTC, T1Spouse.ONS2, T1Spouse.ONS2A, T1Spouse.ONCredits, T1Client.ON428NRTC, T1Client.ONS11, constants.ONAmounts, ref ProvincialIncomey, T1Province.ON);
         if (clientTransfer > spouseTransfer)
         {
            spouseTransfer = 0m;
         }
         else if (clientTransfer < spouseTransfer)
         {
            clientTransfer = 0m;
         }
         else if (T1Client.Schedule2[13] < T1Spouse.Schedule2[13])
         {
            spouseTransfer = 0m;
         }
         else if (T1Client.Schedule2[13] > T1Spouse.Schedule2[13])
         {
            clientTransfer = 0m;
         }
         else if (T1Client.ClientNumber == 0)
         {
            spouseTransfer = 0m;
         }
         else
         {
            clientTransfer = 0m;
         }
         decimal clientAmount = ((((clientTransfer) * T1Client.T1Calc[3])) / (TaxConstants.DaysInYear));
         StructUtil.Assign2Values(T1Client.ON428NRTC, 26, T1Client.ONS2, 8, clientAmount);
         decimal spouseAmount = ((((spouseTransfer) * T1Spouse.T1Calc[3])) / (TaxConstants.DaysInYear));
         StructUtil.Assign2Values(T1Spouse.ON428NRTC, 26, T1Spouse.ONS2, 8, spouseAmount);
         // FinishProvincialNRTC runs last for each partner, after the transfers are fixed.
         FinishProvincialNRTC(T1Client, T1Client.ON428NRTC, T1Client.ONS11);
         FinishProvincialNRTC(T1Spouse, T1Spouse.ON428NRTC, T1Spouse.ONS11);
      }

      /// <summary>
      /// Returns the premium for one income. Within a ramp it is the rate times the excess over
      /// that ramp's start, rounded, plus the previous flat amount; between ramps it is a flat
      /// amount; above the maximum it is HealthPremiumMax. Example with made-up thresholds: minimum
      /// 20000 and Level1Rate 0.06 give 60 for an income of 21000.
      /// </summary>
      public static decimal CalcOHP(decimal Income, THealthPremiums ProvHealthPrem)
      {
        decimal OHPncome = 0m;
        if (Income <= ProvHealthPrem.HealthPremiumtaxableIncomeMinimum)
        {
            OHPncome = 0m;
        }
        else if (Income > ProvHealthPrem.HealthPremiumtaxableIncomeMinimum && Income <= ProvHealthPrem.HealthPremiumtaxableIncomeLevel1Maximum)
        {
            // The first ramp has no flat base added, unlike ramps 2 to 5.
            OHPncome = MathUtil.CDollar(MathUtil.CFindPos(Income - ProvHealthPrem.HealthPremiumtaxableIncomeMinimum) * ProvHealthPrem.HealthPremiumLevel1Rate);
        }
        else if (Income > ProvHealthPrem.HealthPremiumtaxableIncomeLevel1Maximum && Income <= ProvHealthPrem.HealthPremiumtaxableIncomeLevel2Minimum)
        {
            OHPncome = ProvHealthPrem.HealthPremiumLevel2;
        }
        else if (Income > ProvHealthPrem.HealthPremiumtaxableIncomeLevel2Minimum && Income <= ProvHealthPrem.HealthPremiumtaxableIncomeLevel2Maximum)
        {
            OHPncome = MathUtil.CDollar(MathUtil.CFindPos(Income - ProvHealthPrem.HealthPremiumtaxableIncomeLevel2Minimum) * ProvHealthPrem.HealthPremiumLevel2Rate) + ProvHealthPrem.HealthPremiumLevel2;
        }
        else if (Income > ProvHealthPrem.HealthPremiumtaxableIncomeLevel2Maximum && Income <= ProvHealthPrem.HealthPremiumtaxableIncomeLevel3Minimum)
        {
            OHPncome = ProvHealthPrem.HealthPremiumLevel3;
        }
        else if (Income > ProvHealthPrem.HealthPremiumtaxableIncomeLevel3Minimum && Income <= ProvHealthPrem.HealthPremiumtaxableIncomeLevel3Maximum)
        {
            OHPncome = MathUtil.CDollar(MathUtil.CFindPos(Income - ProvHealthPrem.HealthPremiumtaxableIncomeLevel3Minimum) * ProvHealthPrem.HealthPremiumLevel3Rate) + ProvHealthPrem.HealthPremiumLevel3;
        }
        else if (Income > ProvHealthPrem.HealthPremiumtaxableIncomeLevel3Maximum && Income <= ProvHealthPrem.HealthPremiumtaxableIncomeLevel4Minimum)
        {
            OHPncome = ProvHealthPrem.HealthPremiumLevel4;
        }
        else if (Income > ProvHealthPrem.HealthPremiumtaxableIncomeLevel4Minimum && Income <= ProvHealthPrem.HealthPremiumtaxableIncomeLevel4Maximum)
        {
            OHPncome = MathUtil.CDollar(MathUtil.CFindPos(Income - ProvHealthPrem.HealthPremiumtaxableIncomeLevel4Minimum) * ProvHealthPrem.HealthPremiumLevel4Rate) + ProvHealthPrem.HealthPremiumLevel4;
        }
        else if (Income > ProvHealthPrem.HealthPremiumtaxableIncomeLevel4Maximum && Income <= ProvHealthPrem.HealthPremiumtaxableIncomeLevel5Minimum)
        {
            OHPncome = ProvHealthPrem.HealthPremiumLevel5;
        }
        else if (Income > ProvHealthPrem.HealthPremiumtaxableIncomeLevel5Minimum && Income <= ProvHealthPrem.HealthPremiumtaxableIncomeMaximum)
        {
            OHPncome = MathUtil.CDollar(MathUtil.CFindPos(Income - ProvHealthPrem.HealthPremiumtaxableIncomeLevel5Minimum) * ProvHealthPrem.HealthPremiumLevel5Rate) + ProvHealthPrem.HealthPremiumLevel5;
        }
        else if (Income > ProvHealthPrem.HealthPremiumtaxableIncomeMaximum)
        {
            OHPncome = ProvHealthPrem.HealthPremiumMax;
        }
        else
        {
            OHPncome = 0m;
        }

        return OHPncome;
      }

      public static void ProvHealthPremiumCalc(TSingleGroup Prov428, TSingleGroup BankruptItem, THealthPremiums ProvHealthPrem, bool UpperLimit)
      {
         Prov428[117] = Prov428.R[1] + BankruptItem[40];
         decimal income = Prov428[117];
         // Zero income gets code 0 before any range test, so it falls through to the ramp checks,
         // where every ramp test fails and all ramp lines are cleared.
         if (income == 0m)
         {
            Prov428.B[1] = 0;
         }
         else if (income <= ProvHealthPrem.HealthPremiumtaxableIncomeMinimum)
         {
            Prov428.B[1] = 1;
         }
         else if (income > ProvHealthPrem.HealthPremiumtaxableIncomeLevel1Maximum && income <= ProvHealthPrem.HealthPremiumtaxableIncomeLevel2Minimum)
         {
            Prov428.B[1] = 2;
         }
         else if (income > ProvHealthPrem.HealthPremiumtaxableIncomeLevel2Maximum && income <= ProvHealthPrem.HealthPremiumtaxableIncomeLevel3Minimum)
         {
            Prov428.B[1] = 3;
         }
         else if (income > ProvHealthPrem.HealthPremiumtaxableIncomeLevel3Maximum && income <= ProvHealthPrem.HealthPremiumtaxableIncomeLevel4Minimum)
         {
            Prov428.B[1] = 4;
         }
         else if (income > ProvHealthPrem.HealthPremiumtaxableIncomeLevel4Maximum && income <= ProvHealthPrem.HealthPremiumtaxableIncomeLevel5Minimum)
         {
            Prov428.B[1] = 5;
         }
         else if (income > ProvHealthPrem.HealthPremiumtaxableIncomeMaximum)
         {
            Prov428.B[1] = 6;
         }
         else
         {
            // Code 0 also covers incomes that fall inside one of the five ramps, which is why the
            // ramp worksheet is filled only under code 0.
            Prov428.B[1] = 0;
         }
         if (Prov428.B[1] == 0)
         {
            // At most one of these five ramp tests can hold for a given income. Each matching ramp
            // copies the income, takes its excess over the ramp start, and applies the rate; lines
            // for the other ramps are cleared.
            if ((income > ProvHealthPrem.HealthPremiumtaxableIncomeMinimum) && (income <= ProvHealthPrem.HealthPremiumtaxableIncomeLevel1Maximum))
            {
               Prov428[118] = income;
               Prov428[119] = MathUtil.CFindPos(Prov428[118] - ProvHealthPrem.HealthPremiumtaxableIncomeMinimum);
               Prov428[120] = MathUtil.CDollar(Prov428[119] * ProvHealthPrem.HealthPremiumLevel1Rate);
            }
            else
            {
               Prov428.ClearReals(new int[] { 118, 119, 120 });
            }

            if ((income > ProvHealthPrem.HealthPremiumtaxableIncomeLevel2Minimum) && (income <= ProvHealthPrem.HealthPremiumtaxableIncomeLevel2Maximum))
            {
               Prov428[121] = income;
               Prov428[122] = MathUtil.CFindPos(Prov428[121] - ProvHealthPrem.HealthPremiumtaxableIncomeLevel2Minimum);
               // Here the rate product is not rounded on its own; CDollar is applied after the
               // flat base is added.
               Prov428[123] = Prov428[122] * ProvHealthPrem.HealthPremiumLevel2Rate;
               Prov428[124] = MathUtil.CDollar(Prov428[123] + ProvHealthPrem.HealthPremiumLevel2);
            }
            else
            {
               Prov428.ClearReals(new int[] { 121, 122, 123, 124 });
            }

            if ((income > ProvHealthPrem.HealthPremiumtaxableIncomeLevel3Minimum) && (income <= ProvHealthPrem.HealthPremiumtaxableIncomeLevel3Maximum))
            {
               Prov428[125] = income;
               Prov428[126] = MathUtil.CFindPos(Prov428[125] - ProvHealthPrem.HealthPremiumtaxableIncomeLevel3Minimum);
               Prov428[127] = Prov428[126] * ProvHealthPrem.HealthPremiumLevel3Rate;
               Prov428[128] = MathUtil.CDollar(Prov428[127] + ProvHealthPrem.HealthPremiumLevel3);
            }
            else
            {
               Prov428.ClearReals(new int[] { 125, 126, 127, 128 });
            }

            if ((income > ProvHealthPrem.HealthPremiumtaxableIncomeLevel4Minimum) && (income <= ProvHealthPrem.HealthPremiumtaxableIncomeLevel4Maximum))
            {
               Prov428[129] = income;
               Prov428[130] = MathUtil.CFindPos(Prov428[129] - ProvHealthPrem.HealthPremiumtaxableIncomeLevel4Minimum);
               Prov428[131] = Prov428[130] * ProvHealthPrem.HealthPremiumLevel4Rate;
               Prov428[132] = MathUtil.CDollar(Prov428[131] + ProvHealthPrem.HealthPremiumLevel4);
            }
            else
            {
               Prov428.ClearReals(new int[] { 129, 130, 131, 132 });
            }

            if ((income > ProvHealthPrem.HealthPremiumtaxableIncomeLevel5Minimum) && (income <= ProvHealthPrem.HealthPremiumtaxableIncomeMaximum))
            {
               Prov428[133] = income;
               Prov428[134] = MathUtil.CFindPos(Prov428[133] - ProvHealthPrem.HealthPremiumtaxableIncomeLevel5Minimum);
               Prov428[135] = Prov428[134] * ProvHealthPrem.HealthPremiumLevel5Rate;
               Prov428[136] = MathUtil.CDollar(Prov428[135] + ProvHealthPrem.HealthPremiumLevel5);
            }
            else
            {
               Prov428.ClearReals(new int[] { 133, 134, 135, 136 });
            }
         }
         else
         {
            Prov428.ClearReals(new int[] { 118, 119, 120, 121, 122, 123, 124, 125, 126, 127, 128, 129, 130, 131, 132, 133, 134, 135, 136 });
         }

         // Every status except Arranger takes the first branch. Arranger computes the premium from
         // the two income figures instead of from the band code.
         if (!new List<BankruptStatus>(new BankruptStatus[] { BankruptStatus.Arranger }).Contains((BankruptStatus)BankruptItem.B[1]))
         {
            Prov428[3] = UpperLimit ? (Prov428.B[1] == 1 ? ProvHealthPrem.HealthPremiumLevel1 : Prov428.B[1] == 2 ? ProvHealthPrem.HealthPremiumLevel2 : Prov428.B[1] == 3 ? ProvHealthPrem.HealthPremiumLevel3 : Prov428.B[1] == 4 ? ProvHealthPrem.HealthPremiumLevel4 : Prov428.B[1] == 5 ? ProvHealthPrem.HealthPremiumLevel5 : Prov428.B[1] == 6 ? ProvHealthPrem.HealthPremiumMax : Prov428.NCSum(new int[] { 120, 124, 128, 132, 136 })) : 0m;
            Prov428[177] = Prov428[3];
         }
         else
         {
            decimal incomeWithBankruptcy = Prov428[1] + BankruptItem[40];
            decimal bankruptIncome = BankruptItem[40];
            Prov428[177] =
             CalcOHP(incomeWithBankruptcy, ProvHealthPrem);

            // The premium is the combined-income premium less the premium on the bankrupt income
            // alone; for example, 750 combined and 300 for the bankrupt part give 450.
            Prov428[3] = Prov428[177] - CalcOHP(bankruptIncome, ProvHealthPrem);
         }
         Prov428[4] = Prov428.NCSum(new int[] { 62, 3 });
      }

   }
}
