/*
 * Runs a staged recalculation of one return, or of a coupled client and spouse pair taken from the
 * file, by calling many static calculation steps of this class in a fixed order. Phase is a bit
 * mask: bit 1 prepares flags and license data, bit 2 computes income and deductions with two
 * repeating loops, bit 4 computes credits and totals, bit 8 links dependants, and bit 16 finishes
 * balances, summaries and audits. The two returns share state in two ways: paired calls that take
 * the other return as a second argument, and values written into both returns.
 * SplitPensionIncome.B[1] gates much of the work: values below 2 let the gated steps of phases 2
 * and 3 run, and only 0 lets those of phases 4 and 5 run. After phase 2, when Recurse is set, the
 * whole calculation may run once more with Recurse cleared.
 */
using System;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T12011.File;
using Intuit.Tax.Engine.Form;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Module;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.ProfileSupport.Util;
using ProFileTL.Client;
using ProFileTL.Field;
using ProFileTL.File;
using ProFileTL.Group;
namespace Intuit.Tax.Canada.T12011.Client
{
  public partial class T12011Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder
  {
    /// <summary>
    /// Entry point for a recalculation. T1File must carry a GPClient of type T12011Client, because
    /// client is dereferenced without a null check. GPSpouse may be absent, which selects the
    /// single-return path. Recurse decides whether Debugging is restored after the loops and
    /// whether the closing check may start one more full pass. That pass is given false, so the
    /// recursion is at most one level deep.
    /// </summary>
    public static void T1Calculate(T12011File T1File, uint Phase, IFamilyFileList FamilyFileList, bool Recurse)
    {
      T12011Client client = T1File.GPClient as T12011Client;
      // The as casts give null for a missing spouse or one of another type, and a null spouse
      // sends every later step through the single-return branch.
      T12011Client spouse = T1File.GPSpouse as T12011Client;
      // The client's income group count is set on every call, whatever the phase, while the
      // spouse's count is set only inside phase 1. Later conditions check GroupCount > 5 before
      // indexing group 5.
      client.T2203Income.GroupCount = 14;
      // Phase 1 runs only when bit value 1 is set in Phase. The TP1Calc.B[2] levels chosen here
      // (0, 1 or 2) feed the clientHasTP1 and spouseHasTP1 flags that later phases branch on.
      if (((int) Phase & 1) != 0)
      {
        T1Client.LogProcedure("CALC PHASE 1");
        client.T1Production.B[0] = (byte) 1;
        if (spouse != null)
        {
          spouse.T2203Income.GroupCount = 14;
          spouse.T1Production.B[0] = (byte) 1;
        }
        // When T1Calc.B[8] is 1, fields 34 and 29 of T1Info are flagged Locked through AndOrBF and
        // then given the value 1. The spouse block below applies the same rule using the spouse's
        // own T1Calc flag.
        if (client.T1Calc.B[8] == 1)
        {
          client.T1Info.AndOrBF(34, flagval1: FieldFlags.Locked);
          client.T1Info.B[34] = (byte) 1;
          client.T1Info.AndOrBF(29, flagval1: FieldFlags.Locked);
          client.T1Info.B[29] = (byte) 1;
        }
        if (spouse != null && spouse.T1Calc.B[8] == 1)
        {
          spouse.T1Info.AndOrBF(34, flagval1: FieldFlags.Locked);
          spouse.T1Info.B[34] = (byte) 1;
          spouse.T1Info.AndOrBF(29, flagval1: FieldFlags.Locked);
          spouse.T1Info.B[29] = (byte) 1;
        }
        // Both steps receive spouse even when it is null, so they run for single returns as well.
        T12011Client.CalcAddress(T1File, client, spouse);
        T12011Client.CalcSpousePrisonQuestion(client, spouse);
        // TP1 levels are decided only when at least one return holds a TP1License. Otherwise the
        // else branch below clears both levels to 0.
        if (client.TP1License || spouse != null && spouse.TP1License)
        {
          // The client gets level 2 when licensed with T1.B[6] equal to 6, or when income group 5
          // has a positive field 1. It also gets level 2 when field 2 is positive together with
          // T2203.B[1] equal to 1 or bit 1 of field 2's flags. Failing that, level 1 needs a
          // license and T1Info.S[12] equal to Multiple under string.Compare, which is
          // case-sensitive. Anything else gives 0. Example: unlicensed, field 1 is 0, field 2 is
          // 500, and neither T2203.B[1] nor the flag bit is set, so the result is 0.
          if (client.TP1License && client.T1.B[6] == 6 || client.T2203Income.GroupCount > 5 && (((TSingleGroup) client.T2203Income[5]).PeekR(1) > 0M || (client.T2203.B[1] == 1 || ((int) ((TSingleGroup) client.T2203Income[5]).RF[2] & 1) == 1) && ((TSingleGroup) client.T2203Income[5]).R[2] > 0M))
          {
            client.TP1Calc.B[2] = (byte) 2;
            // At level 2, byte 1 of Schedule8 and byte 1 of TP1QPPContributions are linked through
            // Share2Bytes.
            StructUtil.Share2Bytes((ISingleGroup) client.Schedule8, 1, (ISingleGroup) client.TP1QPPContributions, 1);
          }
          else if (client.TP1License && string.Compare(client.T1Info.S[12], "Multiple") == 0)
            client.TP1Calc.B[2] = (byte) 1;
          else
            client.TP1Calc.B[2] = (byte) 0;
          if (spouse != null)
          {
            // For the spouse, level 2 follows from a licensed spouse with T1.B[6] of 6. When group
            // 5 exists, it also follows from any one of: a positive field 1, T2203.B[1] equal to
            // 1, or flag bit 1 on field 2 with field 2 positive.
            if (spouse.TP1License && spouse.T1.B[6] == 6 || spouse.T2203Income.GroupCount > 5 && (((TSingleGroup) spouse.T2203Income[5]).PeekR(1) > 0M || spouse.T2203.B[1] == 1 || ((int) ((TSingleGroup) spouse.T2203Income[5]).RF[2] & 1) == 1 && ((TSingleGroup) spouse.T2203Income[5]).R[2] > 0M))
            {
              spouse.TP1Calc.B[2] = (byte) 2;
              StructUtil.Share2Bytes((ISingleGroup) spouse.Schedule8, 1, (ISingleGroup) spouse.TP1QPPContributions, 1);
            }
            else if (spouse.TP1License && string.Compare(spouse.T1Info.S[12], "Multiple") == 0)
              spouse.TP1Calc.B[2] = (byte) 1;
            else
              spouse.TP1Calc.B[2] = (byte) 0;
          }
          TGPFormSet gpFormSet = (TGPFormSet) client.GPFormSet;
          // A serial number is generated only when a form set exists and its SkipLicenseChecks is
          // off. It is written only into an empty TP1Calc.S[4], so a number already stored
          // survives recalculation.
          if (gpFormSet != null && !((TGPModule) gpFormSet).SkipLicenseChecks)
          {
            if (string.IsNullOrEmpty(client.TP1Calc.PeekS(4)))
              client.TP1Calc.S[4] = StrUtil.StripSpacesAndHyphens(client.GPFormSet.Lima.GenerateTP1SerialNumber());
            // The spouse never generates a number of its own. An empty spouse slot receives the
            // client's value, so both returns carry one serial number.
            if (spouse != null && string.IsNullOrEmpty(spouse.TP1Calc.PeekS(4)))
              spouse.TP1Calc.S[4] = client.TP1Calc.S[4];
          }
        }
        else
        {
          // With no license on either return, both levels drop to 0, which makes clientHasTP1 and
          // spouseHasTP1 false below.
          client.TP1Calc.B[2] = (byte) 0;
          if (spouse != null)
            spouse.TP1Calc.B[2] = (byte) 0;
        }
      }
      // These flags are read outside phase 1. When Phase lacks bit 1, they reflect TP1Calc.B[2] as
      // an earlier call left it. They are captured once here and used unchanged for the rest of
      // the method.
      bool clientHasTP1 = false;
      if (client.TP1Calc.B[2] > 0)
        clientHasTP1 = true;
      bool spouseHasTP1 = false;
      if (spouse != null && spouse.TP1Calc.B[2] > 0)
        spouseHasTP1 = true;
      // A return is eligible when T1Info.B[11] is 6, or when income group 5 has a positive field 1
      // or 2. Even then it must have residency code 0 or 2, code 4 with NonResident[6] of at least
      // 90, or code 1 with NonResident[3] of at least 90. Example: code 1 with NonResident[3] at
      // 89.5 gives false, and code 3 always gives false. The flag is passed to the Schedule A
      // totals and the TP1 credit steps in phase 3.
      bool clientEligible;
      if (client.T1Info.B[11] == 6 || client.T2203Income.GroupCount > 5 && (((TSingleGroup) client.T2203Income[5]).PeekR(1) > 0M || ((TSingleGroup) client.T2203Income[5]).PeekR(2) > 0M))
      {
        int residency = client.T1Info.B[28];
        clientEligible = residency == 0 || residency == 2 || residency == 4 && client.NonResident[6] >= 90M || residency == 1 && client.NonResident[3] >= 90M;
      }
      else
        clientEligible = false;
      // The spouse flag stays false when there is no spouse; otherwise it follows the same rule
      // using the spouse's own fields.
      bool spouseEligible = false;
      if (spouse != null)
      {
        if (spouse.T1Info.B[11] == 6 || spouse.T2203Income.GroupCount > 5 && (((TSingleGroup) spouse.T2203Income[5]).PeekR(1) > 0M || ((TSingleGroup) spouse.T2203Income[5]).PeekR(2) > 0M))
        {
          int residency = spouse.T1Info.B[28];
          spouseEligible = residency == 0 || residency == 2 || residency == 4 && spouse.NonResident[6] >= 90M || residency == 1 && spouse.NonResident[3] >= 90M;
        }
        else
          spouseEligible = false;
      }
      // Sharing and linking steps needed by both branches run first. They are skipped only when
      // the client's SplitPensionIncome.B[1] is 2 or more and a spouse exists whose value is also
      // 2 or more. A single return with a value of 2 or more still runs them.
      if ((Phase & 2U) != 0U)
      {
        if (client.SplitPensionIncome.B[1] < 2 || spouse == null || spouse.SplitPensionIncome.B[1] < 2)
        {
          T12011Client.ShareDependants(client, spouse, FamilyFileList);
          // PreCalcT5013 runs once per return with the other return as partner, client first.
          T12011Client.PreCalcT5013(client, spouse);
          if (spouse != null)
            T12011Client.PreCalcT5013(spouse, client);
          // LinkT4AtoT2125 runs for the client in both branches, and for the spouse only when one
          // exists.
          if (spouse != null)
          {
            T12011Client.LinkT4AtoT2125(client);
            T12011Client.LinkT4AtoT2125(spouse);
          }
          else
            T12011Client.LinkT4AtoT2125(client);
          T12011Client.ShareBusiness(client, spouse);
        }
      }
      // Single-return path: each step receives the client alone, with null or the null spouse as
      // partner. SplitPensionIncome.B[1] below 2 gates the marked steps of phases 2 and 3, and a
      // value of exactly 0 gates those of phases 4 and 5. Steps outside the gated blocks run
      // whatever that value holds.
      if (spouse == null)
      {
        if (((int) Phase & 2) != 0)
        {
          T1Client.LogProcedure("CALC PHASE 2");
          if (client.SplitPensionIncome.B[1] < 2)
          {
            T12011Client.CalcBasics(client);
            T12011Client.CalculateChildAmount(client);
            T12011Client.CalcFitnessCredit(client);
            T12011Client.CalcArtCredit(client);
            // T1Calc.B[3] is 0 for a single return; the coupled path sets it to 1 on both returns.
            client.T1Calc.B[3] = (byte) 0;
          }
          // SetupTP1Calc and CalcTP1Basics run even when the gated block above was skipped.
          T12011Client.SetupTP1Calc(client, (T12011Client) null);
          T12011Client.CalcTP1Basics(client);
          if (client.SplitPensionIncome.B[1] < 2)
          {
            T12011Client.CalcT5007(client, (T12011Client) null);
            T12011Client.CalcT4(client, Recurse);
            T12011Client.PreCalcBusiness(client, spouse, Recurse);
            T12011Client.CalcT2091(client);
            T12011Client.CalcT2091WS(client);
          }
          T12011Client.CalcTP274(client);
          T12011Client.CalcTX19(client);
          if (client.SplitPensionIncome.B[1] < 2)
          {
            T12011Client.CalcSlipIncome(client, (T12011Client) null);
            T12011Client.CalcBusiness(client, spouse, Recurse);
          }
          T12011Client.CalcTP1Slips(client, (T12011Client) null, false);
          T12011Client.PreCalcTP1Business(client, spouse);
          if (client.SplitPensionIncome.B[1] < 2)
          {
            T12011Client.CapGainLengths(client, spouse);
            if (spouse != null)
              T12011Client.CapGainLengths(spouse, client);
          }
          T12011Client.CalcTP1Auto(client);
          T12011Client.CalcTP1AutomobileSummary(client);
          if (client.SplitPensionIncome.B[1] < 2)
            T12011Client.CalcRRSP(client);
          T12011Client.CalcTP1RRSP(client);
          T12011Client.CalcT1206CapitalGains(client);
          if (client.SplitPensionIncome.B[1] < 2)
          {
            T12011Client.CalcSchedule4(client);
            T12011Client.CalcCPPandEI(client, (T12011Client) null);
            T12011Client.CalcOtherIncome(client);
          }
          T12011Client.PreCalcTP784(client);
          // The TP96555 pre-step runs only while TP1Calc.B[2] is above 0, reading the current
          // level rather than the clientHasTP1 snapshot.
          if (client.TP1Calc.B[2] > 0)
            T12011Client.PreCalcTP96555(client);
          T12011Client.CalcTP1OtherIncome(client, (T12011Client) null);
          T12011Client.CalcTP1InvestmentIncome(client, (T12011Client) null);
          if (client.SplitPensionIncome.B[1] < 2)
          {
            // Pension adjustment, deductions and the T777 step run once, before the loop, and are
            // not repeated inside it.
            T12011Client.CalcPensionAdjustment(client);
            T12011Client.CalcDeductions(client, (T12011Client) null);
            T12011Client.CalcT777FromTotalIncome(client);
            T12011Client.CalcMoreDeductions(client, (T12011Client) null);
          }
          if (client.SplitPensionIncome.B[1] < 2)
          {
            // Repeating loop, logged as a circular calculation of UCCB and total income. It
            // repeats until T1 field 100 ends a pass with the value it had at the start. Iteration
            // counts up from 0 and the test fails once it reaches 26, so there are at most 26
            // passes even if field 100 keeps moving.
            decimal previousTotalIncome = 0M;
            int iteration = 0;
            do
            {
              T1Client.LogProcedure(string.Format("CIRCULAR CALC: UCCB and Total Income. Iteration: #{0}", (object) (iteration + 1)));
              // Field 100 is read with PeekR at the top of the pass and compared through the
              // indexer after TotalIncome. Only a change made during the pass keeps the loop
              // going.
              previousTotalIncome = client.T1.PeekR(100);
              // Debugging is switched off from the second pass on, so only the first pass runs
              // with the Debugging value the return arrived with. After the loop it is set back to
              // true only when Recurse is true.
              if (iteration > 0)
                client.Debugging = false;
              T12011Client.PreTotalIncome(client);
              T12011Client.CalcBasicAmountsPart1(client, spouse, true);
              T12011Client.CalcT1032(client, (T12011Client) null);
              T12011Client.TransferT1032Results(client, (T12011Client) null);
              T12011Client.CalcUCCB(client, (T12011Client) null);
              T12011Client.TotalIncome(client);
              T12011Client.CalcBasicAmountsPart2(client, spouse, true);
              ++iteration;
            }
            while (iteration <= 25 && previousTotalIncome != client.T1[100]);
            if (Recurse)
              client.Debugging = true;
            // CalcT2200 and the medical steps run once, after total income has settled or the pass
            // limit was reached.
            T12011Client.CalcT2200(client);
            // A zero T1MedicalExpenses field 20 is first set to TaxConstants.StartOfTaxYear. Field
            // 21 then always becomes DateUtil.YearEnd of field 20. Convert.ToInt32 rounds a
            // fractional decimal to the nearest integer, ties to even, before YearEnd sees it.
            if (client.T1MedicalExpenses.PeekR(20) == 0M)
              StructUtil.InitializeValues((decimal) TaxConstants.StartOfTaxYear, StructUtil.ValueRef(client.T1MedicalExpenses, 20));
            client.T1MedicalExpenses[21] = (decimal) DateUtil.YearEnd(Convert.ToInt32(client.T1MedicalExpenses[20]));
            T12011Client.CalcMedicalExpensesPart1(client, spouse);
            T12011Client.ShareTransitPasses(client, spouse, Recurse);
          }
          // The TP1 capital gains, RPP, Schedule Q, TP1 total income and TP1 business steps run
          // whatever SplitPensionIncome.B[1] holds.
          T12011Client.PreCalcTP1CapitalGains(client);
          T12011Client.ShareTP1CapitalGainsTables(client, (T12011Client) null);
          T12011Client.CalcTP1RPP(client);
          T12011Client.PreCalcScheduleQ(client, (T12011Client) null);
          T12011Client.CalcScheduleQ(client);
          T12011Client.CalcTP1TotalIncome(client, (T12011Client) null, true);
          T12011Client.CalcTP1Business(client, (T12011Client) null);
          if (client.SplitPensionIncome.B[1] < 2)
          {
            T12011Client.UncoupledSpouseNetBeforeCC(client);
            T12011Client.CalcAdoptionExpenses(client, spouse, Recurse);
            // lossAmount and lossTax live outside the loop and are passed by ref, so each pass
            // starts from the values the previous pass left. lossTax is compared with
            // GetLossApplicationTax after the pass to decide whether the loop may stop.
            decimal lossAmount = 0M;
            decimal lossTax = 0M;
            bool hasT691Amount = false;
            int iteration = 0;
            // Second repeating loop, logged as the 20(12) deduction calculation. It ends early
            // through break when three tests agree, and otherwise after 26 passes. Because &&
            // short-circuits, Calc20TwelveDeduction is called only when the loss tax did not move.
            // It receives true only on the pass that leaves iteration at 25.
            do
            {
              T1Client.LogProcedure(string.Format("CIRCULAR CALC: 20(12) Deduction. Iteration: #{0}", (object) (iteration + 1)));
              T12011Client.DeductionsBeforeChildCare(client);
              // Debugging is forced off before UnCoupledT778, which receives true only on the
              // first pass. It is turned back on only after that first call and only when Recurse
              // is set, so every later pass runs with it off.
              T12011Client.SetDebug(client, spouse, false);
              T12011Client.UnCoupledT778(client, iteration == 0);
              if (iteration == 0 && Recurse)
                T12011Client.SetDebug(client, spouse, true);
              T12011Client.CalcSchedule10(client, spouse);
              T12011Client.CalcT1JacketUpToLine236(client, spouse);
              T12011Client.UnCoupledSpouseNetAfterCC(client);
              T12011Client.CalcAmountsAfterNetBeforeMedicalOptimization(client, (T12011Client) null);
              // Medical expense part 2 runs only on the first pass; later passes do not call it
              // again.
              if (iteration == 0)
                T12011Client.CalcMedicalExpensesPart2(client, spouse, Recurse);
              T12011Client.CalcAmountsAfterNetAfterMedicalOptimization(client, (T12011Client) null);
              T12011Client.UnCoupledSpouseTransfers(client);
              // The T691 snapshot is taken before the loss application. The break test compares it
              // with field 122 after the pass, so the loop continues whenever that field moved
              // between zero and positive during the pass.
              hasT691Amount = client.T691.PeekR(122) > 0M;
              T12011Client.CalcT1LossApplication(client, spouse, ref lossAmount, ref lossTax, false, hasT691Amount);
              T12011Client.CalcT1DependantTuition(client, spouse, ref lossAmount, false);
              T12011Client.CalcNetCapitalLosses(client);
              T12011Client.CalcT1JacketLine335toLine416(client, spouse);
              T12011Client.CalcPostLoop(client, spouse);
              T12011Client.CalcProvincialTax(client, spouse);
              T12011Client.MultipleJurisdictionsPartII(client, spouse);
              ++iteration;
              // Example: a pass leaves lossTax equal to GetLossApplicationTax,
              // Calc20TwelveDeduction returns true, and T691 field 122 is still positive as at the
              // snapshot, so the loop breaks. If field 122 had dropped from 10 to 0, the last test
              // fails and another pass runs.
              if (lossTax == T12011Client.GetLossApplicationTax(client) && T12011Client.Calc20TwelveDeduction(client, iteration == 25) && hasT691Amount == client.T691.R[122] > 0M)
                break;
            }
            while (iteration <= 25);
            if (Recurse)
              client.Debugging = true;
            // Dependants are linked only after the loop ends, using the FamilyFileList passed in
            // by the caller.
            T12011Client.LinkToDependants(client, spouse, FamilyFileList);
          }
        }
        // Phase 3 for a single return. Gated T1 finishing steps run first, then the TP1 chain from
        // Schedule L to Schedule E, then gated benefit, summary, e-file and instalment steps.
        if (((int) Phase & 4) != 0)
        {
          T1Client.LogProcedure("CALC PHASE 3");
          if (client.SplitPensionIncome.B[1] < 2)
          {
            T12011Client.FinishS11TuitionCarryforwardAmount(client);
            T12011Client.CalcProvincialCredits(client, spouse);
            T12011Client.CalcSchedule6(client, (T12011Client) null, true);
            T12011Client.CalcT1JacketLine417ToEnd(client, spouse);
            // When flag bit 64 is set on T1032 field 7 or on SplitPensionIncome field 2,
            // SplitPensionIncome field 3 takes T1 field 314. The coupled path writes the sum of
            // both returns instead.
            if (((int) client.T1032.RF[7] & 64) == 64 || ((int) client.SplitPensionIncome.RF[2] & 64) == 64)
              client.SplitPensionIncome[3] = client.T1[314];
            T12011Client.CalcAllT1139(client);
          }
          T12011Client.CalcTP1ScheduleL(client, (T12011Client) null);
          T12011Client.CalcTP1Copyright(client);
          T12011Client.CalcTP1NetIncome(client, (T12011Client) null);
          T12011Client.CalcTP1TaxableIncomePart1(client, (T12011Client) null);
          // T1Info field 8 is derived from T1Info field 2 less Schedule2 field 52 through
          // MathUtil.CFindPos. In the coupled path the same field can instead come from the other
          // return's TP1 values.
          client.T1Info[8] = MathUtil.CFindPos(client.T1Info[2] - client.Schedule2[52]);
          T12011Client.CalcTP1UCCB(client, spouse);
          T12011Client.CalcTP1TaxableIncomePart2(client, (T12011Client) null);
          // TP1 dependants are shared only when the client is licensed and has a TP1 level above
          // 0.
          if (client.TP1License && client.TP1Calc.B[2] > 0)
            T12011Client.ShareTP1Dependants(client, (T12011Client) null, FamilyFileList);
          T12011Client.DoScheduleA(client, (T12011Client) null);
          T12011Client.DoScheduleATotals(client, clientEligible);
          T12011Client.CalcScheduleK(client, (T12011Client) null);
          if (client.TP1Calc.B[2] > 0)
          {
            // Medical field 0 copies T1MedicalExpenses field 20 unless flag bit 8192 is set on it,
            // in which case the value it holds stays. Field 1 is then YearEnd of field 0.
            if (((int) client.TP1Medical.RF[0] & 8192) != 8192)
              client.TP1Medical[0] = client.T1MedicalExpenses[20];
            client.TP1Medical[1] = (decimal) DateUtil.YearEnd(Convert.ToInt32(client.TP1Medical[0]));
            T12011Client.TransferMedicalTable(client, (T12011Client) null);
            T12011Client.SyncUpClaimFlag(client, (T12011Client) null);
            T12011Client.CalcTP1Medical(client, (T12011Client) null);
          }
          T12011Client.CalcScheduleB(client, (T12011Client) null, true);
          // Schedule B field 15 is CFindPos of field 13 minus field 14, and is written only when
          // TP1 applies.
          if (client.TP1Calc.B[2] > 0)
            client.TP1ScheduleB[15] = MathUtil.CFindPos(client.TP1ScheduleB[13] - client.TP1ScheduleB[14]);
          T12011Client.CalcScheduleF(client);
          T12011Client.CalcQPP(client);
          T12011Client.CalcTP1029MD5(client);
          T12011Client.CalcTP1ScheduleJ(client, (T12011Client) null);
          T12011Client.CalcTP1ScheduleJPart2(client, spouse);
          T12011Client.CalcTP1ScheduleJPart3(client, spouse);
          T12011Client.CalcTP1OtherCreditsLine466(client);
          T12011Client.CalcTP1NonRefundableCredits(client, spouse, clientEligible);
          T12011Client.CalcTP1SchedulePPart1(client, spouse);
          T12011Client.CalcTP1SchedulePPart2(client, spouse);
          T12011Client.CalcTP1NonCapitalLosses(client);
          T12011Client.CalcTP1ScheduleS(client);
          // CalcTP1Incometax runs twice: once into TP1IncomeTax, and once with the extra true
          // argument into TP1MarginalIncomeTax. Each result is kept in its own group.
          T12011Client.CalcTP1Incometax(client, client.TP1IncomeTax);
          T12011Client.CalcTP1Incometax(client, client.TP1MarginalIncomeTax, true);
          T12011Client.CalcTP112964(client);
          T12011Client.CalcTP10298ND(client);
          if (client.TP1Calc.B[2] > 0)
            T12011Client.PrepareTP1Donations(client, (T12011Client) null);
          T12011Client.CalcTP1DonationsAndTotalNonRefundableCredits(client, spouse, clientEligible);
          // TP1 field 7 mirrors T1Info field 8 when TP1.B[4] is 2 and is zeroed otherwise. Nothing
          // is written when TP1 does not apply.
          if (client.TP1Calc.B[2] > 0)
          {
            if (client.TP1.B[4] == 2)
              client.TP1[7] = client.T1Info[8];
            else
              client.TP1[7] = 0M;
          }
          T12011Client.CalcTP1ScheduleE(client);
          T12011Client.CalcVD358(client);
          if (client.SplitPensionIncome.B[1] < 2)
          {
            T12011Client.CalcGSTCredit(client, spouse);
            T12011Client.CalcChildTaxBenefit(client, spouse);
            T12011CalcCTB.CalculateBCCTB(client, spouse);
            T12011Client.CalcT1013(client);
            T12011Client.CalcT1Adj(client);
            T12011Client.CalcT5004(client);
            T12011Client.CalcRRSPLimit(client, (T12011Client) null);
            // After CalcSummary, field 119 of the first tax summary group copies field 118. In the
            // coupled path the same field holds the sum of both returns' field 118.
            T12011Client.CalcSummary(client);
            ((TSingleGroup) client.T1TaxSummary[0]).R[119] = ((TSingleGroup) client.T1TaxSummary[0]).R[118];
            T12011Client.CalcT1Condensed(client);
            T12011Client.CalcEFILEForms(client, (T12011Client) null);
            T12011Client.CalcEFILEFields(client, false);
            T12011Client.CalcInstall(client);
          }
        }
        // Phase 4 needs SplitPensionIncome.B[1] to be exactly 0, a stricter test than the below-2
        // gate of phases 2 and 3.
        if (((int) Phase & 8) != 0)
        {
          T1Client.LogProcedure("CALC PHASE 4");
          if (client.SplitPensionIncome.B[1] == 0)
            T12011Client.ProvincialLinkToDependants(client, spouse, FamilyFileList);
        }
        // Phase 5 runs gated carry-forward steps first, then the TP1 chain from the TP1029 forms
        // through Schedule E part II. It ends with gated plan, invoice, audit and review steps and
        // the TP1 transfer, jacket and e-file steps.
        if (((int) Phase & 16) != 0)
        {
          T1Client.LogProcedure("CALC PHASE 5");
          if (client.SplitPensionIncome.B[1] == 0)
          {
            T12011Client.ProvincialFinishS11(client);
            T12011Client.UnusedTuitonAmountMJ(client);
            T12011Client.CalcCarryForwardBalance(client);
          }
          T12011Client.CalcTP1029Forms(client, (T12011Client) null);
          T12011Client.CalcTP1ScheduleH(client, (T12011Client) null);
          T12011Client.ScheduleHTablesSIN(client, (T12011Client) null);
          T12011Client.CalcTP1ScheduleO(client, spouse);
          T12011Client.CalcTP1OtherCredits(client);
          T12011Client.CalcRL17(client);
          T12011Client.CalcRL10Part1(client);
          T12011Client.CalcTP1IncometaxPartII(client);
          T12011Client.CalcTP1FTC(client);
          T12011Client.CalcTP25(client);
          T12011Client.CalcTP1IncomeTaxAndContributionsPayable(client, spouse);
          T12011Client.CalcTP1Line431(client, spouse);
          T12011Client.CalcTP77642(client);
          T12011Client.CalcRemainingTP22PartII(client);
          T12011Client.CalcTP25PartII(client);
          T12011Client.CalcScheduleEPartII(client, spouse);
          T12011Client.CalcTP1RemainingIncomeTaxAndContributionsPayable(client, spouse);
          // RetirementIncomeTransfer field 3 takes TP1 field 168 in three cases: T1Info field 3 is
          // below TaxConstants.Age65BirthDate and Schedule Q field 6 has flag bit 64; it is at or
          // above that constant and field 15 has the bit; or RetirementIncomeTransfer field 2
          // itself has the bit. Example: with field 3 at the constant and only field 6 flagged,
          // nothing is copied.
          if (client.T1Info[3] < (decimal) TaxConstants.Age65BirthDate && ((int) client.TP1ScheduleQ.RF[6] & 64) == 64 || client.T1Info[3] >= (decimal) TaxConstants.Age65BirthDate && ((int) client.TP1ScheduleQ.RF[15] & 64) == 64 || ((int) client.RetirementIncomeTransfer.RF[2] & 64) == 64)
            client.RetirementIncomeTransfer[3] = client.TP1[168];
          if (client.SplitPensionIncome.B[1] == 0)
          {
            T12011CalcTaxPlan.CalcPlan(client, (T12011Client) null, true);
            T12011Client.CalcInvoice(client);
            T12011Client.AuditT1(client, (T12011Client) null);
            T12011Client.CalcT1Review(client);
          }
          // Schedules C and D and the refund or balance due run whatever SplitPensionIncome.B[1]
          // holds. The transfer, jacket and later steps need it to be 0.
          T12011Client.CalcTP1ScheduleC(client, (T12011Client) null);
          T12011Client.CalcTP1ScheduleD(client, (T12011Client) null);
          T12011Client.CalcTP1RefundOrBalanceDue(client, (T12011Client) null);
          if (client.SplitPensionIncome.B[1] == 0)
          {
            T12011Client.CalcTP1RefundOrBalanceTransfer(client, (T12011Client) null);
            T12011Client.CalcTP1FinishJacket(client, (T12011Client) null);
            T12011Client.CalcTP1MiscForms(client);
            T12011Client.CalcTP1ChildTaxBenefit(client, (T12011Client) null);
            T12011Client.CalcTP1Instalments(client);
            T12011Client.CalcTP1Audit(client, (T12011Client) null);
            T12011Client.CalcTP1PrintConditions(client);
            T12011Client.CalcTP1Keying(client);
            T12011Client.CalcTP1EFile(client);
            T12011Client.CalcTP1Summary(client, (T12011Client) null);
            T12011Client.T1ToTP1Link(client);
            T12011Client.CalcTP1Review(client);
          }
        }
      }
      else
      {
        // Coupled path: most steps run once per return, client first, with the other return as
        // partner. Where a step has a joint form, it is used only when both returns have TP1;
        // otherwise each return runs with a null partner. Gated blocks require both returns to
        // pass the SplitPensionIncome.B[1] test.
        if (((int) Phase & 2) != 0)
        {
          T1Client.LogProcedure("CALC PHASE 2");
          // Both returns must have SplitPensionIncome.B[1] below 2; one return at 2 or more skips
          // these steps for both.
          if (client.SplitPensionIncome.B[1] < 2 && spouse.SplitPensionIncome.B[1] < 2)
          {
            T12011Client.CalcBasics(client);
            T12011Client.CalcBasics(spouse);
            // The spouse's T1ChildTaxBenefit byte 1 is passed first to OppositeBytesYesAndNo when
            // flag bit 64 is set on it; otherwise the client's goes first.
            if (((int) spouse.T1ChildTaxBenefit.BF[1] & 64) == 64)
              StructUtil.OppositeBytesYesAndNo(spouse.T1ChildTaxBenefit, 1, client.T1ChildTaxBenefit, 1);
            else
              StructUtil.OppositeBytesYesAndNo(client.T1ChildTaxBenefit, 1, spouse.T1ChildTaxBenefit, 1);
            T12011Client.CalculateChildAmount(client);
            T12011Client.CalculateChildAmount(spouse);
            T12011Client.CalcFitnessCredit(client);
            T12011Client.CalcFitnessCredit(spouse);
            T12011Client.CalcArtCredit(client);
            T12011Client.CalcArtCredit(spouse);
            // T1Calc.B[3] of 1 on both returns marks the coupled path, against 0 in the single
            // path.
            client.T1Calc.B[3] = (byte) 1;
            spouse.T1Calc.B[3] = (byte) 1;
          }
          // A joint SetupTP1Calc happens only when both returns have TP1. Otherwise each return is
          // still set up, alone.
          if (clientHasTP1 & spouseHasTP1)
            T12011Client.SetupTP1Calc(client, spouse);
          else
          {
            T12011Client.SetupTP1Calc(client, (T12011Client) null);
            T12011Client.SetupTP1Calc(spouse, (T12011Client) null);
          }
          T12011Client.CalcTP1Basics(client);
          T12011Client.CalcTP1Basics(spouse);
          if (client.SplitPensionIncome.B[1] < 2 && spouse.SplitPensionIncome.B[1] < 2)
          {
            // CalcT5007 is called once for the pair, while CalcT4 and the T2091 steps run per
            // return.
            T12011Client.CalcT5007(client, spouse);
            T12011Client.CalcT4(client, Recurse);
            T12011Client.CalcT4(spouse, Recurse);
            T12011Client.PreCalcBusiness(client, spouse, Recurse);
            T12011Client.CalcT2091(client);
            T12011Client.CalcT2091(spouse);
            T12011Client.CalcT2091WS(client);
            T12011Client.CalcT2091WS(spouse);
          }
          T12011Client.CalcTP274(client);
          T12011Client.CalcTP274(spouse);
          T12011Client.CalcTX19(client);
          T12011Client.CalcTX19(spouse);
          if (client.SplitPensionIncome.B[1] < 2 && spouse.SplitPensionIncome.B[1] < 2)
          {
            T12011Client.CalcSlipIncome(client, spouse);
            T12011Client.CalcBusiness(client, spouse, Recurse);
          }
          // CalcTP1Slips gets the partner and true in both orders here, whereas the single path
          // passes null and false.
          T12011Client.CalcTP1Slips(client, spouse, true);
          T12011Client.CalcTP1Slips(spouse, client, true);
          T12011Client.PreCalcTP1Business(client, spouse);
          if (client.SplitPensionIncome.B[1] < 2 && spouse.SplitPensionIncome.B[1] < 2)
          {
            T12011Client.CapGainLengths(client, spouse);
            if (spouse != null)
              T12011Client.CapGainLengths(spouse, client);
          }
          T12011Client.CalcTP1Auto(client);
          T12011Client.CalcTP1Auto(spouse);
          T12011Client.CalcTP1AutomobileSummary(client);
          T12011Client.CalcTP1AutomobileSummary(spouse);
          if (client.SplitPensionIncome.B[1] < 2 && spouse.SplitPensionIncome.B[1] < 2)
          {
            T12011Client.CalcRRSP(client);
            T12011Client.CalcRRSP(spouse);
          }
          T12011Client.CalcTP1RRSP(client);
          T12011Client.CalcTP1RRSP(spouse);
          if (client.SplitPensionIncome.B[1] < 2 && spouse.SplitPensionIncome.B[1] < 2)
          {
            T12011Client.CalcT1206CapitalGains(client);
            T12011Client.CalcT1206CapitalGains(spouse);
            T12011Client.CalcSchedule4(client);
            T12011Client.CalcSchedule4(spouse);
            T12011Client.CalcCPPandEI(client, spouse);
            T12011Client.CalcCPPandEI(spouse, client);
            T12011Client.CalcOtherIncome(client);
            T12011Client.CalcOtherIncome(spouse);
          }
          T12011Client.PreCalcTP784(client);
          T12011Client.PreCalcTP784(spouse);
          // PreCalcTP96555 runs only for a return whose flag was captured as having TP1.
          if (clientHasTP1)
            T12011Client.PreCalcTP96555(client);
          if (spouseHasTP1)
            T12011Client.PreCalcTP96555(spouse);
          if (clientHasTP1 & spouseHasTP1)
          {
            T12011Client.CalcTP1OtherIncome(client, spouse);
            T12011Client.CalcTP1OtherIncome(spouse, client);
          }
          else
          {
            T12011Client.CalcTP1OtherIncome(client, (T12011Client) null);
            T12011Client.CalcTP1OtherIncome(spouse, (T12011Client) null);
          }
          if (clientHasTP1 & spouseHasTP1)
          {
            T12011Client.CalcTP1InvestmentIncome(client, spouse);
            T12011Client.CalcTP1InvestmentIncome(spouse, client);
          }
          else
          {
            T12011Client.CalcTP1InvestmentIncome(client, (T12011Client) null);
            T12011Client.CalcTP1InvestmentIncome(spouse, (T12011Client) null);
          }
          if (client.SplitPensionIncome.B[1] < 2 && spouse.SplitPensionIncome.B[1] < 2)
          {
            T12011Client.CalcPensionAdjustment(client);
            T12011Client.CalcPensionAdjustment(spouse);
            T12011Client.CalcDeductions(client, spouse);
            T12011Client.CalcDeductions(spouse, client);
            T12011Client.CalcT777FromTotalIncome(client);
            T12011Client.CalcT777FromTotalIncome(spouse);
            T12011Client.CalcMoreDeductions(client, spouse);
            T12011Client.CalcMoreDeductions(spouse, client);
          }
          if (client.SplitPensionIncome.B[1] < 2 && spouse.SplitPensionIncome.B[1] < 2)
          {
            decimal clientPreviousTotalIncome;
            // Coupled repeating loop: both returns' field 100 are recorded at the top of each
            // pass. The loop repeats while either one changed, for at most 26 passes. Steps run
            // for the client, then the spouse, and both parts of the basic amounts get true for
            // the client and false for the spouse.
            decimal spousePreviousTotalIncome = 0M;
            int iteration = 0;
            do
            {
              T1Client.LogProcedure(string.Format("CIRCULAR CALC: UCCB && Total Income. Iteration: #{0}", (object) (iteration + 1)));
              clientPreviousTotalIncome = client.T1.PeekR(100);
              spousePreviousTotalIncome = spouse.T1.PeekR(100);
              if (iteration > 0)
              {
                client.Debugging = false;
                spouse.Debugging = false;
              }
              T12011Client.PreTotalIncome(client);
              T12011Client.PreTotalIncome(spouse);
              T12011Client.CalcBasicAmountsPart1(client, spouse, true);
              T12011Client.CalcBasicAmountsPart1(spouse, client, false);
              T12011Client.CalcT1032(client, spouse);
              T12011Client.TransferT1032Results(client, spouse);
              // UCCB is computed from the spouse's side only when the client's T1Info field 4 is
              // at or after TaxConstants.StartOfTaxYear and the spouse's field 4 is 0. Every other
              // combination calls it from the client's side; for example, a client field 4 of 0
              // always gives the client's side.
              if (client.T1Info[4] >= (decimal) TaxConstants.StartOfTaxYear && spouse.T1Info[4] == 0M)
                T12011Client.CalcUCCB(spouse, client);
              else
                T12011Client.CalcUCCB(client, spouse);
              T12011Client.TotalIncome(client);
              T12011Client.TotalIncome(spouse);
              // SetDonationClaimToggle runs inside the loop, between total income and part 2 of
              // the basic amounts, and only in the coupled path.
              T12011Client.SetDonationClaimToggle(client, spouse);
              T12011Client.CalcBasicAmountsPart2(client, spouse, true);
              T12011Client.CalcBasicAmountsPart2(spouse, client, false);
              ++iteration;
            }
            while (iteration <= 25 && (clientPreviousTotalIncome != client.T1[100] || spousePreviousTotalIncome != spouse.T1[100]));
            if (Recurse)
            {
              client.Debugging = true;
              spouse.Debugging = true;
            }
          }
          // A zero client field 20 sets field 20 on both returns to TaxConstants.StartOfTaxYear;
          // otherwise the two fields are linked through Share2Values. Field 21 on both returns
          // then becomes YearEnd of the client's field 20. These medical steps and CalcT2200 below
          // run outside the SplitPensionIncome gate in this path.
          if (client.T1MedicalExpenses.PeekR(20) == 0M)
            StructUtil.Assign2Values(client.T1MedicalExpenses, 20, spouse.T1MedicalExpenses, 20, TaxConstants.StartOfTaxYear);
          else
            StructUtil.Share2Values((ISingleGroup) client.T1MedicalExpenses, 20, (ISingleGroup) spouse.T1MedicalExpenses, 20);
          StructUtil.Assign2Values(client.T1MedicalExpenses, 21, spouse.T1MedicalExpenses, 21, DateUtil.YearEnd(Convert.ToInt32(client.T1MedicalExpenses[20])));
          T12011Client.CalcMedicalExpensesPart1(client, spouse);
          T12011Client.ShareTransitPasses(client, spouse, Recurse);
          T12011Client.CalcT2200(client);
          T12011Client.CalcT2200(spouse);
          T12011Client.PreCalcTP1CapitalGains(client);
          T12011Client.PreCalcTP1CapitalGains(spouse);
          if (clientHasTP1 & spouseHasTP1)
            T12011Client.ShareTP1CapitalGainsTables(client, spouse);
          else
          {
            T12011Client.ShareTP1CapitalGainsTables(client, (T12011Client) null);
            T12011Client.ShareTP1CapitalGainsTables(spouse, (T12011Client) null);
          }
          T12011Client.CalcTP1RPP(client);
          T12011Client.CalcTP1RPP(spouse);
          // PreCalcScheduleQ puts the spouse first only when the spouse alone has TP1. With both,
          // neither, or only the client having TP1, the client goes first.
          if (clientHasTP1 & spouseHasTP1)
            T12011Client.PreCalcScheduleQ(client, spouse);
          else if (spouseHasTP1)
            T12011Client.PreCalcScheduleQ(spouse, client);
          else
            T12011Client.PreCalcScheduleQ(client, spouse);
          T12011Client.CalcScheduleQ(client);
          T12011Client.CalcScheduleQ(spouse);
          T12011Client.CalcTP1TotalIncome(client, spouse, true);
          T12011Client.CalcTP1TotalIncome(spouse, client, false);
          if (clientHasTP1 & spouseHasTP1)
            T12011Client.CalcTP1Business(client, spouse);
          else
          {
            T12011Client.CalcTP1Business(client, (T12011Client) null);
            T12011Client.CalcTP1Business(spouse, (T12011Client) null);
          }
          if (client.SplitPensionIncome.B[1] < 2 && spouse.SplitPensionIncome.B[1] < 2)
          {
            // CoupledSpousePrep runs in both orders before the loop, and CalcAdoptionExpenses runs
            // once for the pair.
            T12011Client.CoupledSpousePrep(client, spouse);
            T12011Client.CoupledSpousePrep(spouse, client);
            T12011Client.CalcAdoptionExpenses(client, spouse, Recurse);
            // Each return keeps its own loss amount, loss tax and T691 snapshot across passes.
            // These are passed by ref and all are checked in the break test.
            decimal clientLossAmount = 0M;
            decimal clientLossTax = 0M;
            decimal spouseLossAmount = 0M;
            decimal spouseLossTax = 0M;
            bool clientHasT691Amount = false;
            bool spouseHasT691Amount = false;
            int iteration = 0;
            do
            {
              T1Client.LogProcedure(string.Format("CIRCULAR CALC: 20(12) Deduction. Iteration: #{0}", (object) (iteration + 1)));
              T12011Client.DeductionsBeforeChildCare(client);
              T12011Client.DeductionsBeforeChildCare(spouse);
              T12011Client.CoupledSpouseNetBeforeCC(client, spouse);
              T12011Client.CoupledSpouseNetBeforeCC(spouse, client);
              T12011Client.SetDebug(client, spouse, false);
              // CoupledT778 is called once for the pair, with true only on the first pass.
              // Debugging is forced off before it and turned back on after Schedule 10 only on the
              // first pass with Recurse.
              T12011Client.CoupledT778(client, spouse, iteration == 0);
              T12011Client.CalcSchedule10(client, spouse);
              T12011Client.CalcSchedule10(spouse, client);
              if (iteration == 0 && Recurse)
                T12011Client.SetDebug(client, spouse, true);
              T12011Client.CalcT1JacketUpToLine236(client, spouse);
              T12011Client.CalcT1JacketUpToLine236(spouse, client);
              T12011Client.CoupledSpouseNetAfterCC(client, spouse);
              T12011Client.CoupledSpouseNetAfterCC(spouse, client);
              T12011Client.CalcAmountsAfterNetBeforeMedicalOptimization(client, spouse);
              T12011Client.CalcAmountsAfterNetBeforeMedicalOptimization(spouse, client);
              if (iteration == 0)
                T12011Client.CalcMedicalExpensesPart2(client, spouse, Recurse);
              T12011Client.CalcAmountsAfterNetAfterMedicalOptimization(client, spouse);
              T12011Client.CalcAmountsAfterNetAfterMedicalOptimization(spouse, client);
              clientHasT691Amount = client.T691.PeekR(122) > 0M;
              spouseHasT691Amount = spouse.T691.PeekR(122) > 0M;
              // The return with the larger or equal T1 field 120 applies losses first with false,
              // and the other follows with true. Example: client 40000 and spouse 25000 puts the
              // client first; equal values also put the client first.
              if (client.T1[120] >= spouse.T1[120])
              {
                T12011Client.CalcT1LossApplication(client, spouse, ref clientLossAmount, ref clientLossTax, false, clientHasT691Amount);
                T12011Client.CalcT1LossApplication(spouse, client, ref spouseLossAmount, ref spouseLossTax, true, spouseHasT691Amount);
              }
              else
              {
                T12011Client.CalcT1LossApplication(spouse, client, ref spouseLossAmount, ref spouseLossTax, false, spouseHasT691Amount);
                T12011Client.CalcT1LossApplication(client, spouse, ref clientLossAmount, ref clientLossTax, true, clientHasT691Amount);
              }
              // Dependant tuition follows the same pattern, keyed on the loss amounts just
              // updated: the larger or equal amount goes first with false.
              if (clientLossAmount >= spouseLossAmount)
              {
                T12011Client.CalcT1DependantTuition(client, spouse, ref clientLossAmount, false);
                T12011Client.CalcT1DependantTuition(spouse, client, ref spouseLossAmount, true);
              }
              else
              {
                T12011Client.CalcT1DependantTuition(spouse, client, ref spouseLossAmount, false);
                T12011Client.CalcT1DependantTuition(client, spouse, ref clientLossAmount, true);
              }
              T12011Client.CalcNetCapitalLosses(client);
              T12011Client.CalcNetCapitalLosses(spouse);
              // Each call computes an amount moving toward one return and takes the receiving
              // return's loss amount by ref. Only one direction survives. The larger transfer
              // wins; on a tie, the return with the smaller Schedule2 field 13 receives; after
              // that, the client receives when its ClientNumber is 0, otherwise the spouse.
              // Example: toClient 300 and toSpouse 500 zero toClient, so only the spouse receives
              // 500.
              decimal toSpouse = T12011Client.CoupledSpouseTransfers(client, spouse, ref spouseLossAmount);
              decimal toClient = T12011Client.CoupledSpouseTransfers(spouse, client, ref clientLossAmount);
              if (toClient > toSpouse)
                toSpouse = 0.0M;
              else if (toClient < toSpouse)
                toClient = 0.0M;
              else if (client.Schedule2[13] < spouse.Schedule2[13])
                toSpouse = 0.0M;
              else if (client.Schedule2[13] > spouse.Schedule2[13])
                toClient = 0.0M;
              else if (client.ClientNumber == (byte) 0)
                toSpouse = 0.0M;
              else
                toClient = 0.0M;
              // A return whose T1Calc.B[1] is 0 receives nothing even if it won the comparison
              // above, so both directions can end at 0.
              if (client.T1Calc.B[1] == 0)
                toClient = 0.0M;
              if (spouse.T1Calc.B[1] == 0)
                toSpouse = 0.0M;
              // The received amount is written to Schedule1 field 111 and Schedule2 field 37 on
              // each return, including 0 for the side that lost. An amount written in an earlier
              // pass is therefore replaced each pass.
              StructUtil.Assign2Values(client.Schedule1, 111, client.Schedule2, 37, toClient);
              StructUtil.Assign2Values(spouse.Schedule1, 111, spouse.Schedule2, 37, toSpouse);
              T12011Client.CalcT1JacketLine335toLine416(client, spouse);
              T12011Client.CalcT1JacketLine335toLine416(spouse, client);
              T12011Client.CalcPostLoop(client, spouse);
              T12011Client.CalcPostLoop(spouse, client);
              // CalcProvincialTax runs once for the pair, while the multiple jurisdictions step
              // runs per return.
              T12011Client.CalcProvincialTax(client, spouse);
              T12011Client.MultipleJurisdictionsPartII(client, spouse);
              T12011Client.MultipleJurisdictionsPartII(spouse, client);
              ++iteration;
              // The loop breaks only when both loss taxes match GetLossApplicationTax, both
              // Calc20TwelveDeduction calls return true, and both T691 field 122 tests match their
              // snapshots. Short-circuiting skips the later calls once a test fails.
              if (clientLossTax == T12011Client.GetLossApplicationTax(client) && spouseLossTax == T12011Client.GetLossApplicationTax(spouse) && T12011Client.Calc20TwelveDeduction(client, iteration == 25) && T12011Client.Calc20TwelveDeduction(spouse, iteration == 25) && clientHasT691Amount == client.T691.R[122] > 0M && spouseHasT691Amount == spouse.T691.R[122] > 0M)
                break;
            }
            while (iteration <= 25);
            if (Recurse)
            {
              client.Debugging = true;
              spouse.Debugging = true;
            }
            T12011Client.LinkToDependants(client, spouse, FamilyFileList);
          }
        }
        // Phase 3 for a couple. The GST claimant is settled in this phase, before the gated block
        // further down pairs the GST bytes and computes the credits.
        if (((int) Phase & 4) != 0)
        {
          T1Client.LogProcedure("CALC PHASE 3 - Coupled returns");
          if (client.SplitPensionIncome.B[1] < 2 && spouse.SplitPensionIncome.B[1] < 2)
          {
            T12011Client.FinishS11TuitionCarryforwardAmount(client);
            if (spouse != null)
              T12011Client.FinishS11TuitionCarryforwardAmount(spouse);
            T12011Client.CalcProvincialCredits(client, spouse);
            T12011Client.CalcSchedule6(client, spouse, true);
            T12011Client.CalcSchedule6(spouse, client, false);
            T12011Client.CalcT1JacketLine417ToEnd(client, spouse);
            T12011Client.CalcT1JacketLine417ToEnd(spouse, client);
            // Flag bit 64 on either return's T1032 field 7 or SplitPensionIncome field 2 writes
            // the sum of both returns' T1 field 314 into SplitPensionIncome field 3 of both.
            if (((int) client.T1032.RF[7] & 64) == 64 || ((int) client.SplitPensionIncome.RF[2] & 64) == 64 || ((int) spouse.T1032.RF[7] & 64) == 64 || ((int) spouse.SplitPensionIncome.RF[2] & 64) == 64)
              StructUtil.Assign2Values(client.SplitPensionIncome, 3, spouse.SplitPensionIncome, 3, client.T1[314] + spouse.T1[314]);
            T12011Client.CalcAllT1139(client);
            T12011Client.CalcAllT1139(spouse);
          }
          T12011Client.CalcTP1ScheduleL(client, spouse);
          T12011Client.CalcTP1ScheduleL(spouse, client);
          T12011Client gstClaimant;
          T12011Client gstOther;
          // The claimant is the client when its GST byte 0, read with PeekB, is 1, and otherwise
          // the spouse. The claim moves to the other return when the claimant has a positive
          // T1Info field 4 with flag bit 64, or T1 field 6 with flag bit 64, and the other
          // return's T1Info field 4 is 0. Example: client byte 1, client field 4 at 5 with bit 64,
          // spouse field 4 at 0 moves the claim to the spouse.
          if (client.GST.PeekB(0) == 1)
          {
            gstClaimant = client;
            gstOther = spouse;
          }
          else
          {
            gstClaimant = spouse;
            gstOther = client;
          }
          if ((gstClaimant.T1Info.R[4] > 0M && ((int) gstClaimant.T1Info.RF[4] & 64) == 64 || ((int) gstClaimant.T1.RF[6] & 64) == 64) && gstOther.T1Info.R[4] == 0M)
          {
            gstClaimant.GST.B[0] = (byte) 0;
            gstOther.GST.B[0] = (byte) 1;
          }
          T12011Client.CalcTP1Copyright(client);
          T12011Client.CalcTP1Copyright(spouse);
          T12011Client.CalcTP1NetIncome(client, spouse);
          T12011Client.CalcTP1NetIncome(spouse, client);
          T12011Client.CalcTP1TaxableIncomePart1(client, spouse);
          T12011Client.CalcTP1TaxableIncomePart1(spouse, client);
          // T1Info field 8 crosses between returns. With both TP1 flags set, each return takes the
          // other's TP1 field 68 plus the other's Bankrupt field 50. With only its own flag set, a
          // return uses CFindPos of its own T1Info field 2 less Schedule2 field 52. Without TP1
          // the field is 0.
          if (clientHasTP1)
          {
            if (spouseHasTP1)
              client.T1Info[8] = spouse.TP1[68] + spouse.Bankrupt[50];
            else
              client.T1Info[8] = MathUtil.CFindPos(client.T1Info[2] - client.Schedule2[52]);
          }
          else
            client.T1Info[8] = 0M;
          if (spouseHasTP1)
          {
            if (clientHasTP1)
              spouse.T1Info[8] = client.TP1[68] + client.Bankrupt[50];
            else
              spouse.T1Info[8] = MathUtil.CFindPos(spouse.T1Info[2] - spouse.Schedule2[52]);
          }
          else
            spouse.T1Info[8] = 0M;
          if (clientHasTP1 & spouseHasTP1)
            T12011Client.CalcTP1UCCB(client, spouse);
          else
          {
            T12011Client.CalcTP1UCCB(client, (T12011Client) null);
            T12011Client.CalcTP1UCCB(spouse, (T12011Client) null);
          }
          T12011Client.CalcTP1TaxableIncomePart2(client, spouse);
          T12011Client.CalcTP1TaxableIncomePart2(spouse, client);
          // ShareTP1Dependants runs when either return has TP1, with the pair and the family list.
          if (clientHasTP1 | spouseHasTP1)
            T12011Client.ShareTP1Dependants(client, spouse, FamilyFileList);
          // With both flags, Schedule A is computed jointly and totalled per return with that
          // return's own eligibility flag; then ScheduleATablesSIN and PaySpousesDrugPlanPremium
          // run for the pair. Otherwise only a return with TP1 gets Schedule A.
          if (clientHasTP1 & spouseHasTP1)
          {
            T12011Client.DoScheduleA(client, spouse);
            T12011Client.DoScheduleATotals(client, clientEligible);
            if (spouse != null)
              T12011Client.DoScheduleATotals(spouse, spouseEligible);
            T12011Client.ScheduleATablesSIN(client, spouse);
            if (spouse != null)
              T12011Client.PaySpousesDrugPlanPremium(client, spouse);
          }
          else
          {
            if (clientHasTP1)
            {
              T12011Client.DoScheduleA(client, (T12011Client) null);
              T12011Client.DoScheduleATotals(client, clientEligible);
            }
            if (spouseHasTP1)
            {
              T12011Client.DoScheduleA(spouse, (T12011Client) null);
              T12011Client.DoScheduleATotals(spouse, spouseEligible);
            }
          }
          if (clientHasTP1 & spouseHasTP1)
          {
            T12011Client.CalcScheduleK(client, spouse);
            T12011Client.CalcScheduleK(spouse, client);
          }
          else
          {
            T12011Client.CalcScheduleK(client, (T12011Client) null);
            T12011Client.CalcScheduleK(spouse, (T12011Client) null);
          }
          // Without spouse TP1, only the client's medical dates are set, as in the single path.
          // With it, a bit 8192 flag on the client's field 0 adds FieldFlags.U4Proration to the
          // spouse's field 0, and failing that a flagged spouse field adds it to the client's.
          // Only when neither is flagged do both take the client's T1MedicalExpenses field 20.
          // Field 1 on both then becomes YearEnd of the client's field 0.
          if (!spouseHasTP1)
          {
            if (((int) client.TP1Medical.RF[0] & 8192) != 8192)
              client.TP1Medical[0] = client.T1MedicalExpenses[20];
            client.TP1Medical[1] = (decimal) DateUtil.YearEnd(Convert.ToInt32(client.TP1Medical[0]));
          }
          else
          {
            if (((int) client.TP1Medical.RF[0] & 8192) == 8192)
              spouse.TP1Medical.AndOrRF(0, flagval1: FieldFlags.U4Proration);
            else if (((int) spouse.TP1Medical.RF[0] & 8192) == 8192)
              client.TP1Medical.AndOrRF(0, flagval1: FieldFlags.U4Proration);
            else
              StructUtil.Assign2Values(client.TP1Medical, 0, spouse.TP1Medical, 0, client.T1MedicalExpenses[20]);
            StructUtil.Assign2Values(client.TP1Medical, 1, spouse.TP1Medical, 1, DateUtil.YearEnd(Convert.ToInt32(client.TP1Medical[0])));
          }
          T12011Client.TransferMedicalTable(client, spouse);
          T12011Client.SyncUpClaimFlag(client, spouse);
          if (clientHasTP1 & spouseHasTP1)
          {
            T12011Client.CalcTP1Medical(client, spouse);
            T12011Client.CalcTP1Medical(spouse, client);
          }
          else
          {
            T12011Client.CalcTP1Medical(client, (T12011Client) null);
            T12011Client.CalcTP1Medical(spouse, (T12011Client) null);
          }
          if (clientHasTP1 & spouseHasTP1)
          {
            T12011Client.CalcScheduleB(client, spouse, true);
            T12011Client.CalcScheduleB(spouse, client, false);
            // With both flags, fields 13, 14 and 15 of both Schedule B groups go through
            // DoClientSpouseSharing. Otherwise field 15 is computed per return below, and only for
            // a return with TP1.
            T12011Client.DoClientSpouseSharing(client.TP1ScheduleB, spouse.TP1ScheduleB, 13, 14, 15);
          }
          else
          {
            T12011Client.CalcScheduleB(client, (T12011Client) null, true);
            if (clientHasTP1)
              client.TP1ScheduleB[15] = MathUtil.CFindPos(client.TP1ScheduleB[13] - client.TP1ScheduleB[14]);
            T12011Client.CalcScheduleB(spouse, (T12011Client) null, true);
            if (spouseHasTP1)
              spouse.TP1ScheduleB[15] = MathUtil.CFindPos(spouse.TP1ScheduleB[13] - spouse.TP1ScheduleB[14]);
          }
          // From here on, the client's step always runs, and the spouse's matching step runs only
          // when the spouse has TP1, except where a joint call is chosen on both flags.
          T12011Client.CalcScheduleF(client);
          if (spouseHasTP1)
            T12011Client.CalcScheduleF(spouse);
          T12011Client.CalcQPP(client);
          if (spouseHasTP1)
            T12011Client.CalcQPP(spouse);
          if (clientHasTP1 & spouseHasTP1)
          {
            T12011Client.CalcTP1ScheduleJ(client, spouse);
            T12011Client.CalcTP1ScheduleJ(spouse, client);
          }
          else
          {
            T12011Client.CalcTP1ScheduleJ(client, (T12011Client) null);
            T12011Client.CalcTP1ScheduleJ(spouse, (T12011Client) null);
          }
          T12011Client.CalcTP1029MD5(client);
          if (spouseHasTP1)
            T12011Client.CalcTP1029MD5(spouse);
          T12011Client.CalcTP1ScheduleJPart2(client, spouse);
          if (spouseHasTP1)
            T12011Client.CalcTP1ScheduleJPart2(spouse, client);
          T12011Client.CalcTP1ScheduleJPart3(client, spouse);
          if (spouseHasTP1)
            T12011Client.CalcTP1ScheduleJPart3(spouse, client);
          T12011Client.CalcTP1OtherCreditsLine466(client);
          if (spouseHasTP1)
            T12011Client.CalcTP1OtherCreditsLine466(spouse);
          // Each return passes its own eligibility flag from the top of the method.
          T12011Client.CalcTP1NonRefundableCredits(client, spouse, clientEligible);
          if (spouseHasTP1)
            T12011Client.CalcTP1NonRefundableCredits(spouse, client, spouseEligible);
          T12011Client.CalcTP1SchedulePPart1(client, spouse);
          T12011Client.CalcTP1SchedulePPart1(spouse, client);
          if (clientHasTP1 & spouseHasTP1)
            T12011Client.CalcTP1SchedulePPart2(client, spouse);
          else
          {
            T12011Client.CalcTP1SchedulePPart2(client, (T12011Client) null);
            T12011Client.CalcTP1SchedulePPart2(spouse, (T12011Client) null);
          }
          T12011Client.CalcTP1NonCapitalLosses(client);
          if (spouseHasTP1)
            T12011Client.CalcTP1NonCapitalLosses(spouse);
          T12011Client.CalcTP1ScheduleS(client);
          if (spouseHasTP1)
            T12011Client.CalcTP1ScheduleS(spouse);
          T12011Client.CalcTP1Incometax(client, client.TP1IncomeTax);
          if (spouseHasTP1)
            T12011Client.CalcTP1Incometax(spouse, spouse.TP1IncomeTax);
          T12011Client.CalcTP1Incometax(client, client.TP1MarginalIncomeTax, true);
          if (spouseHasTP1)
            T12011Client.CalcTP1Incometax(spouse, spouse.TP1MarginalIncomeTax, true);
          T12011Client.CalcTP112964(client);
          if (spouseHasTP1)
            T12011Client.CalcTP112964(spouse);
          T12011Client.CalcTP10298ND(client);
          if (spouseHasTP1)
            T12011Client.CalcTP10298ND(spouse);
          if (clientHasTP1 & spouseHasTP1)
            T12011Client.PrepareTP1Donations(client, spouse);
          else
          {
            if (clientHasTP1)
              T12011Client.PrepareTP1Donations(client, (T12011Client) null);
            if (spouseHasTP1)
              T12011Client.PrepareTP1Donations(spouse, (T12011Client) null);
          }
          T12011Client.CalcTP1DonationsAndTotalNonRefundableCredits(client, spouse, clientEligible);
          if (spouseHasTP1)
            T12011Client.CalcTP1DonationsAndTotalNonRefundableCredits(spouse, client, spouseEligible);
          // The TP1 field 7 rule from the single path is applied separately to each return that
          // has TP1.
          if (clientHasTP1)
          {
            if (client.TP1.B[4] == 2)
              client.TP1[7] = client.T1Info[8];
            else
              client.TP1[7] = 0M;
          }
          if (spouseHasTP1)
          {
            if (spouse.TP1.B[4] == 2)
              spouse.TP1[7] = spouse.T1Info[8];
            else
              spouse.TP1[7] = 0M;
          }
          T12011Client.CalcTP1ScheduleE(client);
          if (spouseHasTP1)
            T12011Client.CalcTP1ScheduleE(spouse);
          T12011Client.CalcVD358(client);
          if (spouseHasTP1)
            T12011Client.CalcVD358(spouse);
          if (client.SplitPensionIncome.B[1] < 2 && spouse.SplitPensionIncome.B[1] < 2)
          {
            // The GST and child tax benefit bytes are paired through the StructUtil helpers after
            // the claimant choice above, just before each credit is computed.
            StructUtil.OppositeBytesYesAndNo(client.GST, 0, spouse.GST, 0);
            T12011Client.CalcGSTCredit(client, spouse);
            T12011Client.CalcGSTCredit(spouse, client);
            StructUtil.OppositeBytes(client.T1ChildTaxBenefit, 0, spouse.T1ChildTaxBenefit, 0);
            T12011Client.CalcChildTaxBenefit(client, spouse);
            T12011Client.CalcChildTaxBenefit(spouse, client);
            T12011CalcCTB.CalculateBCCTB(client, spouse);
            T12011CalcCTB.CalculateBCCTB(spouse, client);
            T12011Client.CalcT1013(client);
            T12011Client.CalcT1013(spouse);
            T12011Client.CalcT1Adj(client);
            T12011Client.CalcT1Adj(spouse);
            T12011Client.CalcT5004(client);
            T12011Client.CalcT5004(spouse);
            T12011Client.CalcRRSPLimit(client, client);
            T12011Client.CalcRRSPLimit(spouse, spouse);
            // After both summaries, field 119 of each return's first tax summary group holds the
            // pair's total of field 118; for example, client 1200 and spouse 800 give 2000 on
            // both.
            T12011Client.CalcSummary(client);
            T12011Client.CalcSummary(spouse);
            ((TSingleGroup) client.T1TaxSummary[0]).R[119] = ((TSingleGroup) client.T1TaxSummary[0]).R[118] + ((TSingleGroup) spouse.T1TaxSummary[0]).R[118];
            ((TSingleGroup) spouse.T1TaxSummary[0]).R[119] = ((TSingleGroup) client.T1TaxSummary[0]).R[118] + ((TSingleGroup) spouse.T1TaxSummary[0]).R[118];
            T12011Client.CalcT1Condensed(client);
            T12011Client.CalcT1Condensed(spouse);
            T12011Client.CalcEFILEForms(client, spouse);
            T12011Client.CalcEFILEForms(spouse, client);
            T12011Client.CalcEFILEFields(client, false);
            T12011Client.CalcEFILEFields(spouse, false);
            T12011Client.CalcInstall(client);
            T12011Client.CalcInstall(spouse);
          }
        }
        if (((int) Phase & 8) != 0)
        {
          T1Client.LogProcedure("CALC PHASE 4 - Coupled returns");
          // Phase 4 for a couple requires both SplitPensionIncome.B[1] values to be 0.
          if (spouse != null && client.SplitPensionIncome.B[1] == 0 && spouse.SplitPensionIncome.B[1] == 0)
            T12011Client.ProvincialLinkToDependants(client, spouse, FamilyFileList);
        }
        if (((int) Phase & 16) != 0)
        {
          T1Client.LogProcedure("CALC PHASE 5 - Coupled returns");
          if (spouse != null)
          {
            if (client.SplitPensionIncome.B[1] == 0 && spouse.SplitPensionIncome.B[1] == 0)
            {
              T12011Client.ProvincialFinishS11(client);
              T12011Client.ProvincialFinishS11(spouse);
              T12011Client.UnusedTuitonAmountMJ(client);
              T12011Client.UnusedTuitonAmountMJ(spouse);
              T12011Client.CalcCarryForwardBalance(client);
              T12011Client.CalcCarryForwardBalance(spouse);
            }
            // The TP1029 forms always run for both returns. Schedule H and its SIN tables run only
            // for returns with TP1, jointly when both have it.
            if (clientHasTP1 & spouseHasTP1)
              T12011Client.CalcTP1029Forms(client, spouse);
            else
            {
              T12011Client.CalcTP1029Forms(client, (T12011Client) null);
              T12011Client.CalcTP1029Forms(spouse, (T12011Client) null);
            }
            if (clientHasTP1 & spouseHasTP1)
            {
              T12011Client.CalcTP1ScheduleH(client, spouse);
              T12011Client.ScheduleHTablesSIN(client, spouse);
            }
            else
            {
              if (clientHasTP1)
              {
                T12011Client.CalcTP1ScheduleH(client, (T12011Client) null);
                T12011Client.ScheduleHTablesSIN(client, (T12011Client) null);
              }
              if (spouseHasTP1)
              {
                T12011Client.CalcTP1ScheduleH(spouse, (T12011Client) null);
                T12011Client.ScheduleHTablesSIN(spouse, (T12011Client) null);
              }
            }
            T12011Client.CalcTP1ScheduleO(client, spouse);
            if (spouseHasTP1)
              T12011Client.CalcTP1ScheduleO(spouse, client);
          }
          T12011Client.CalcTP1OtherCredits(client);
          if (spouseHasTP1)
            T12011Client.CalcTP1OtherCredits(spouse);
          T12011Client.CalcRL17(client);
          if (spouseHasTP1)
            T12011Client.CalcRL17(spouse);
          T12011Client.CalcRL10Part1(client);
          if (spouseHasTP1)
            T12011Client.CalcRL10Part1(spouse);
          T12011Client.CalcTP1IncometaxPartII(client);
          if (spouseHasTP1)
            T12011Client.CalcTP1IncometaxPartII(spouse);
          T12011Client.CalcTP1FTC(client);
          if (spouseHasTP1)
            T12011Client.CalcTP1FTC(spouse);
          T12011Client.CalcTP25(client);
          if (spouseHasTP1)
            T12011Client.CalcTP25(spouse);
          T12011Client.CalcTP1IncomeTaxAndContributionsPayable(client, spouse);
          if (spouseHasTP1)
            T12011Client.CalcTP1IncomeTaxAndContributionsPayable(spouse, client);
          // CalcTP1Line431 is called once, with the client first.
          T12011Client.CalcTP1Line431(client, spouse);
          T12011Client.CalcTP77642(client);
          if (spouseHasTP1)
            T12011Client.CalcTP77642(spouse);
          T12011Client.CalcRemainingTP22PartII(client);
          if (spouseHasTP1)
            T12011Client.CalcRemainingTP22PartII(spouse);
          T12011Client.CalcTP25PartII(client);
          if (spouseHasTP1)
            T12011Client.CalcTP25PartII(spouse);
          T12011Client.CalcScheduleEPartII(client, spouse);
          if (spouseHasTP1)
            T12011Client.CalcScheduleEPartII(spouse, client);
          T12011Client.CalcTP1RemainingIncomeTaxAndContributionsPayable(client, spouse);
          if (spouseHasTP1)
            T12011Client.CalcTP1RemainingIncomeTaxAndContributionsPayable(spouse, client);
          if (spouse != null)
          {
            // Any of the age-dependent Schedule Q flag tests, or the RetirementIncomeTransfer
            // field 2 flag, on either return writes the sum of both returns' TP1 field 168 into
            // field 3 of both.
            if (client.T1Info[3] < (decimal) TaxConstants.Age65BirthDate && ((int) client.TP1ScheduleQ.RF[6] & 64) == 64 || client.T1Info[3] >= (decimal) TaxConstants.Age65BirthDate && ((int) client.TP1ScheduleQ.RF[15] & 64) == 64 || spouse.T1Info[3] < (decimal) TaxConstants.Age65BirthDate && ((int) spouse.TP1ScheduleQ.RF[6] & 64) == 64 || spouse.T1Info[3] >= (decimal) TaxConstants.Age65BirthDate && ((int) spouse.TP1ScheduleQ.RF[15] & 64) == 64 || ((int) client.RetirementIncomeTransfer.RF[2] & 64) == 64 || ((int) spouse.RetirementIncomeTransfer.RF[2] & 64) == 64)
              StructUtil.Assign2Values(client.RetirementIncomeTransfer, 3, spouse.RetirementIncomeTransfer, 3, client.TP1[168] + spouse.TP1[168]);
            if (client.SplitPensionIncome.B[1] == 0 && spouse.SplitPensionIncome.B[1] == 0)
            {
              T12011CalcTaxPlan.CalcPlan(client, spouse, true);
              T12011Client.CalcInvoice(client);
              T12011Client.CalcInvoice(spouse);
              T12011Client.AuditT1(client, spouse);
              T12011Client.AuditT1(spouse, client);
              T12011Client.CalcT1Review(client);
              T12011Client.CalcT1Review(spouse);
              // When neither return has GST byte 0 set to 1 or T1 byte 5 set to 1, and the
              // client's GST field 17 is below 45000.00, both returns get the adNoGSTClaim audit
              // entry. Only the client's field 17 is tested.
              if (client.GST.B[0] != 1 && spouse.GST.B[0] != 1 && client.T1.B[5] != 1 && spouse.T1.B[5] != 1 && client.GST[17] < 45000.00M)
              {
                client.AddAudit(T12011Main.adNoGSTClaim);
                spouse.AddAudit(T12011Main.adNoGSTClaim);
              }
            }
          }
          // Schedule C uses a joint call only with both flags, while Schedule D and the refund or
          // balance due always run in both orders.
          if (clientHasTP1 & spouseHasTP1)
            T12011Client.CalcTP1ScheduleC(client, spouse);
          else
          {
            T12011Client.CalcTP1ScheduleC(client, (T12011Client) null);
            T12011Client.CalcTP1ScheduleC(spouse, (T12011Client) null);
          }
          T12011Client.CalcTP1ScheduleD(client, spouse);
          T12011Client.CalcTP1ScheduleD(spouse, client);
          T12011Client.CalcTP1RefundOrBalanceDue(client, spouse);
          T12011Client.CalcTP1RefundOrBalanceDue(spouse, client);
          if (spouse != null && client.SplitPensionIncome.B[1] == 0 && spouse.SplitPensionIncome.B[1] == 0)
          {
            T12011Client.CalcTP1RefundOrBalanceTransfer(client, spouse);
            T12011Client.CalcTP1FinishJacket(client, spouse);
            T12011Client.CalcTP1FinishJacket(spouse, client);
            T12011Client.CalcTP1MiscForms(client);
            T12011Client.CalcTP1MiscForms(spouse);
            T12011Client.CalcTP1ChildTaxBenefit(client, spouse);
            T12011Client.CalcTP1ChildTaxBenefit(spouse, client);
            T12011Client.CalcTP1Instalments(client);
            T12011Client.CalcTP1Instalments(spouse);
            T12011Client.CalcTP1Audit(client, spouse);
            T12011Client.CalcTP1Audit(spouse, client);
            T12011Client.CalcTP1PrintConditions(client);
            T12011Client.CalcTP1PrintConditions(spouse);
            T12011Client.CalcTP1Keying(client);
            T12011Client.CalcTP1Keying(spouse);
            T12011Client.CalcTP1EFile(client);
            T12011Client.CalcTP1EFile(spouse);
            T12011Client.CalcTP1Summary(client, spouse);
            T12011Client.CalcTP1Summary(spouse, client);
            T12011Client.CalcTP1Review(client);
            T12011Client.CalcTP1Review(spouse);
            // With both flags, field 120 of each first TP1 summary group holds the sum of both
            // returns' field 105.
            if (clientHasTP1 & spouseHasTP1)
            {
              ((TSingleGroup) client.TP1TaxSummary[0])[120] = ((TSingleGroup) client.TP1TaxSummary[0])[105] + ((TSingleGroup) spouse.TP1TaxSummary[0])[105];
              ((TSingleGroup) spouse.TP1TaxSummary[0])[120] = ((TSingleGroup) spouse.TP1TaxSummary[0])[105] + ((TSingleGroup) client.TP1TaxSummary[0])[105];
            }
            T12011Client.T1ToTP1Link(client);
            T12011Client.T1ToTP1Link(spouse);
          }
        }
      }
      // After phase 2 on a recursing call, a second pass is requested in two cases. The first is
      // when a return's T1Calc.B[1] disagrees with the value derived from its residency. That
      // value is 1 unless T1Info.B[28] is 3, or is 1 with NonResident field 3 below 90. The second
      // is when CheckTaxableCapitalGains reports true for either return. Example: code 1 with
      // field 3 at 60 derives 0, so a stored 1 triggers the rerun.
      if (((int) Phase & 2) != 0 && Recurse)
      {
        bool residencyChanged = client != null && client.T1Calc.B[1] != Convert.ToByte(client.T1Info.B[28] != 3 && (client.T1Info.B[28] != 1 || !(client.NonResident.PeekR(3) < 90M)));
        // The spouse is checked only when the client showed no change, and the two results are
        // combined with | below.
        if (spouse != null && !residencyChanged)
          residencyChanged = spouse.T1Calc.B[1] != Convert.ToByte(spouse.T1Info.B[28] != 3 && (spouse.T1Info.B[28] != 1 || !(spouse.NonResident.PeekR(3) < 90M)));
        bool hasTaxableCapitalGains = T12011Client.CheckTaxableCapitalGains(client);
        if (spouse != null && !hasTaxableCapitalGains)
          hasTaxableCapitalGains = T12011Client.CheckTaxableCapitalGains(spouse);
        if (residencyChanged | hasTaxableCapitalGains)
        {
          // Debugging is cleared before the rerun. The nested call receives the same Phase, so
          // every phase selected here runs again, and it receives Recurse false, so it neither
          // restores Debugging nor recurses further.
          client.Debugging = false;
          if (spouse != null)
            spouse.Debugging = false;
          T12011Client.T1Calculate(T1File, Phase, FamilyFileList, false);
        }
      }
    }
  }
}
