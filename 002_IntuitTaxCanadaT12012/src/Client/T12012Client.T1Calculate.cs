/*
 * Runs the ordered calculation passes for one return, or for a coupled pair of returns, with the
 * passes picked by bits of Phase: 1, 2, 4, 8 and 16 select phases one to five, and a final recheck
 * may rerun all selected phases once with Recurse false. The client and optional spouse come from
 * T1File's GPClient and GPSpouse. A null spouse selects the single path, and otherwise each step
 * is repeated for both people, often with the other spouse passed in so that figures can be
 * shared. Much of the federal work is skipped when SplitPensionIncome.B[1] is 2 or more. In the
 * coupled TP1 steps a spouse is often included only when that person's TP1Calc.B[2] is positive.
 * Two fixed-point loops of up to 26 passes each settle circular figures before later phases finish
 * credits, taxes and summaries.
 */
using System;
using System.Linq;
using Intuit.Tax.Engine.File;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.Canada.T1;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T12012.File;
using ProFileTL;
using ProFileTL.Client;
using ProFileTL.Field;
using ProFileTL.Group;
using ProFileTL.File;

namespace Intuit.Tax.Canada.T12012.Client
{
	public partial class T12012Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder, IOnlineChanges
	{

        /// <summary>
        /// Precondition: T1File.GPClient must be a T12012Client, since the `as` cast yields null
        /// otherwise and the first member access then throws. Phases run in the fixed order 1 to 5
        /// whatever bits are set, so a caller can request any subset. Recurse decides whether
        /// Debugging is switched back on after the loops and whether the recheck at the end may
        /// call this method again. That inner call passes false, so at most one extra run happens.
        /// </summary>
        public static void T1Calculate(T12012File T1File, uint Phase, IFamilyFileList FamilyFileList, bool Recurse)
        {
            T12012Client mClient = T1File.GPClient as T12012Client;
            // A null spouse is the single-return case. Every later branch tests this and calls the
            // spouse-free variants, passing null as the partner.
            T12012Client mSpouseClient = T1File.GPSpouse as T12012Client;

            // Reset
            mClient.T2203Income.GroupCount = 14;
            // Phase 1 marks production, resets stale info bytes when asked, settles address,
            // prison and Quebec conditions, and cross-links a few spouse fields. The client's
            // T2203Income group count is reset above on every call, even when this phase is not
            // requested.
            if ((Phase & 1) != 0)
            {//1
                LogProcedure("CALC PHASE 1");
                mClient.T1Production.B[0] = 1;
                if (mSpouseClient != null)
                {
                    // The spouse's group count is reset only inside phase 1. A call without bit 1
                    // therefore leaves the spouse's T2203Income count as it was, and the business
                    // test further down reads that count.
                    mSpouseClient.T2203Income.GroupCount = 14;
                    mSpouseClient.T1Production.B[0] = 1;
                }

                // When T1Calc.B[8] is 1, bytes 34 and 29 of T1Info first have their field flags
                // replaced with FieldFlags.Null and are then set to 1. The spouse is tested on its
                // own T1Calc.B[8], so either person can be reset without the other.
                if (mClient.T1Calc.B[8] == 1)
                {
                    mClient.T1Info.AndOrBF(34, (FieldFlags)~0, FieldFlags.Null); // Clear old information
                    mClient.T1Info.B[34] = 1;
                    mClient.T1Info.AndOrBF(29, (FieldFlags)~0, FieldFlags.Null); // Clear old information
                    mClient.T1Info.B[29] = 1;
                }
                if (mSpouseClient != null && mSpouseClient.T1Calc.B[8] == 1)
                {
                    mSpouseClient.T1Info.AndOrBF(34, (FieldFlags)~0, FieldFlags.Null); // Clear old information
                    mSpouseClient.T1Info.B[34] = 1;
                    mSpouseClient.T1Info.AndOrBF(29, (FieldFlags)~0, FieldFlags.Null); // Clear old information
                    mSpouseClient.T1Info.B[29] = 1;
                }

                // These three calls accept a null spouse. The prison and Quebec steps run after
                // the address is settled.
                CalcAddress(T1File,mClient, mSpouseClient);
                CalcSpousePrisonQuestion(mClient, mSpouseClient);
                CalcQuebecConditions(mClient, mSpouseClient);

                // Move information to other spouse - Need to do here of phase 2 is not recursed
                if (mSpouseClient != null)
                {
                    // Four links in two directions: each spouse's T1Info byte 53 is paired with
                    // the other's Schedule2 byte 3, and then each spouse's Schedule2 byte 2 is
                    // paired with the other's T1Info byte 53. Byte 53 takes part in both pairs, so
                    // the order of these calls matters.
                    StructUtil.Share2Bytes(mSpouseClient.T1Info, 53, mClient.Schedule2, 3);
                    StructUtil.Share2Bytes(mClient.T1Info, 53, mSpouseClient.Schedule2, 3);

                    StructUtil.Share2Bytes(mSpouseClient.Schedule2, 2, mClient.T1Info, 53);
                    StructUtil.Share2Bytes(mClient.Schedule2, 2, mSpouseClient.T1Info, 53);
                }
            }//EndPhase1

            // Captured once, after phase 1. Phases 2, 3 and 5 use these flags to decide whether
            // the TP1 steps run paired, run separately, or skip the spouse. Later changes to
            // TP1Calc.B[2] made by the calculations do not refresh them.
            bool lOwnBusinessClient = mClient.TP1Calc.B[2] > 0;
            bool lOwnBusinessSpouse = false;
            if (mSpouseClient != null && mSpouseClient.TP1Calc.B[2] > 0)
                lOwnBusinessSpouse = true;

            // A person counts as nonresident unless T1Info.B[28] is Resident or
            // NonResidentAttorney, or is Deemed with NonResident[6] at 90 or more, or is Factual
            // with NonResident[3] at 90 or more. For example, Deemed with NonResident[6] = 120 is
            // not nonresident, while Deemed with 60 is.
            bool lNonResidentClient = !SetUtil.IsIn((TResidencyStatus)mClient.T1Info.B[28], new TResidencyStatus[] { TResidencyStatus.Resident, TResidencyStatus.NonResidentAttorney }) &&
                                   !(mClient.T1Info.B[28] == (byte)TResidencyStatus.Deemed && mClient.NonResident[6] >= 90) &&
                                   !(mClient.T1Info.B[28] == (byte)TResidencyStatus.Factual && mClient.NonResident[3] >= 90);

            // A business exists only for a person who is not nonresident and either has
            // T1Info.B[11] equal to 6 or has a positive value in field 1 or 2 of T2203Income group
            // 5. The group-count test keeps index 5 from being read when there are five groups or
            // fewer.
            bool lHasBusinessClient = !lNonResidentClient && (mClient.T1Info.B[11] == 6 || (
                mClient.T2203Income.GroupCount > 5 &&
                (mClient.T2203Income[5].PeekR(1) > ConstShared.zero || mClient.T2203Income[5].PeekR(2) > ConstShared.zero)));

            bool lHasBusinessSpouse = false;
            bool lNonResidentSpouse = false;
            if (mSpouseClient != null)
            {
                // Same residency and business rules as for the client. When there is no spouse,
                // both spouse flags stay false, so spouse-only branches later never fire.
                lNonResidentSpouse = !SetUtil.IsIn((TResidencyStatus)mSpouseClient.T1Info.B[28], new TResidencyStatus[] { TResidencyStatus.Resident, TResidencyStatus.NonResidentAttorney }) &&
                                           !(mSpouseClient.T1Info.B[28] == (byte)TResidencyStatus.Deemed && mSpouseClient.NonResident[6] >= 90) &&
                                           !(mSpouseClient.T1Info.B[28] == (byte)TResidencyStatus.Factual && mSpouseClient.NonResident[3] >= 90);

                lHasBusinessSpouse = !lNonResidentSpouse && (mSpouseClient.T1Info.B[11] == 6 || (
                    mSpouseClient.T2203Income.GroupCount > 5 &&
                    (mSpouseClient.T2203Income[5].PeekR(1) > ConstShared.zero || mSpouseClient.T2203Income[5].PeekR(2) > ConstShared.zero)));
            }

            // Phase 2 opens by sharing data between spouses. It is skipped only when both spouses
            // have SplitPensionIncome.B[1] of 2 or more. A single client always runs it, whatever
            // the split value, because the null-spouse test makes the skip condition false.
            if ((Phase & 2) != 0)
            {//2
                //  If splitting pension income then don't recalc because we DON'T WANT TO LOSE THE SPLIT !!!
                if (!(mClient.SplitPensionIncome.B[1] >= 2 && mSpouseClient != null && mSpouseClient.SplitPensionIncome.B[1] >= 2))
                {
                    // The order is dependants, then T5013 losses in both directions with the roles
                    // swapped, then T4A links to T2125, then business sharing. The existing
                    // comment ties the T5013 step to the RRSP calculations that follow.
                    ShareDependants(mClient, mSpouseClient, FamilyFileList); //Share Dependant Info
                    PreCalcT5013(mClient, mSpouseClient); // Share losses. Need to fold self employed income in before RRSP calcs
                    if (mSpouseClient != null)
                        PreCalcT5013(mSpouseClient, mClient); // Spouse losses

                    if (mSpouseClient != null)
                    {
                        // Both branches link the client's T4A slips. The coupled branch adds the
                        // spouse's.
                        LinkT4AtoT2125(mClient);
                        LinkT4AtoT2125(mSpouseClient);
                    }
                    else
                        LinkT4AtoT2125(mClient);

                    ShareBusiness(mClient, mSpouseClient);
                }//EndPhase2
            }

            // Single-return path for phases 2 through 5.
            if (mSpouseClient == null)
            {
                if ((Phase & 2) != 0)
                {
                    LogProcedure("CALC PHASE 2");
                    // Throughout this path, federal steps are wrapped in a SplitPensionIncome.B[1]
                    // < 2 test, while the interleaved TP1 steps such as SetupTP1Calc and
                    // CalcTP1Basics run either way. A split value of 2 or more therefore still
                    // recalculates the TP1 side.
                    if (!(mClient.SplitPensionIncome.B[1] >= 2))
                    {
                        CalcBasics(mClient);
                        CalcFitnessCredit(mClient);
                        CalcArtCredit(mClient);
                        // The single path leaves T1Calc.B[3] at 0. The coupled path sets it to 1
                        // on both spouses.
                        mClient.T1Calc.B[3] = 0;
                    }

                    SetupTP1Calc(mClient, null);
                    CalcTP1Basics(mClient);
                    if (!(mClient.SplitPensionIncome.B[1] >= 2))
                    {
                        CalcT5007(mClient, null); // Add in income
                        CalcT4(mClient, Recurse);
                        // mSpouseClient is null on this path, so PreCalcBusiness and CalcBusiness
                        // get no partner.
                        PreCalcBusiness(mClient, mSpouseClient, Recurse);
                        CalcT2091(mClient); // Self Employed cost of sales
                        CalcT2091WS(mClient);
                    }
                    CalcTP274(mClient);
                    CalcTX19(mClient);
                    if (!(mClient.SplitPensionIncome.B[1] >= 2))
                    {
                        CalcSlipIncome(mClient, null); // Add in income
                        CalcBusiness(mClient, mSpouseClient, Recurse);
                    }
                    CalcTP1Slips(mClient, null, false); // Add in income
                    PreCalcTP1Business(mClient, mSpouseClient);
                    if (!(mClient.SplitPensionIncome.B[1] >= 2))
                    {
                        CapGainLengths(mClient, mSpouseClient);
                        if (mSpouseClient != null)
                            CapGainLengths(mSpouseClient, mClient);
                    }
                    CalcTP1Auto(mClient);
                    CalcTP1AutomobileSummary(mClient);
                    if (!(mClient.SplitPensionIncome.B[1] >= 2))
                        CalcRRSP(mClient); // RRSP from T4,T2091,etc
                    CalcTP1RRSP(mClient); // TP1 RRSP
                    CalcT1206CapitalGains(mClient);
                    if (!(mClient.SplitPensionIncome.B[1] >= 2))
                    {
                        CalcSchedule4(mClient);
                        CalcCPPandEI(mClient);
                        CalcOtherIncome(mClient);
                    }
                    PreCalcTP784(mClient);
                    if (lOwnBusinessClient)
                        PreCalcTP96555(mClient); // RL-7 figures that CalcScheduleD reads
                    CalcTP1OtherIncome(mClient, null);
                    CalcTP1InvestmentIncome(mClient, null);
                    if (!(mClient.SplitPensionIncome.B[1] >= 2))
                    {
                        CalcPensionAdjustment(mClient);
                        CalcDeductions(mClient, null);
                        CalcT777FromTotalIncome(mClient);
                        CalcMoreDeductions(mClient, null);
                    }
                    PreCalcTP1CapitalGains(mClient);
                    ShareTP1CapitalGainsTables(mClient, null);

                    CalcTP1RPP(mClient);

                    // PreCalcScheduleQ must come before CalcScheduleQ, and both come before the
                    // TP1 total-income and business totals that follow.
                    PreCalcScheduleQ(mClient, null);
                    CalcScheduleQ(mClient);
                    CalcTP1TotalIncome(mClient, null, true);
                    CalcTP1Business(mClient, null);
                    CalcTP1LM53(mClient);
                    CalcTP1ScheduleL(mClient, null);

                    if (!(mClient.SplitPensionIncome.B[1] >= 2))
                    {
                        CalcQPPPart1(mClient);
                        CalcSchedule8(mClient, null);
                        CalcSchedule8Q(mClient, null);
                        CalcT2204(mClient);
                        TransferS8andT2204ToT1(mClient);
                        CalcSchedule13(mClient);
                        CalcSchedule1Line308(mClient);
                        CalcCPPandEIPart2(mClient);
                    }

                    if (!(mClient.SplitPensionIncome.B[1] >= 2))
                    {// Some stuff that might affect circular refs
                        decimal lMaxLineToTest;
                        for (var iter = 0; iter <= 25; ++iter)
                        {
                            LogProcedure(String.Format("CIRCULAR CALC: UCCB and Total Income. Iteration: #{0}", iter + 1));

                            lMaxLineToTest = mClient.T1.PeekR(100);
                            // Turn off debugging
                            if (iter > 0)
                            {
                                // Only the first pass runs with Debugging as it was on entry.
                                // Later passes run with it false.
                                mClient.Debugging = false;
                            }

                            // The body order is the dependency chain. The UCCB is computed from
                            // the partial T1032 results before TotalIncome, and the second
                            // basic-amount step, T1032 step 5 and the child amount read the new
                            // total.
                            PreTotalIncome(mClient); // Hack for CRs
                            CalcBasicAmountsPart1(mClient, mSpouseClient, true);
                            CalcT1032(mClient, null);  // Partial Calc T1032 to detemine UCCB
                            TransferT1032Results(mClient, null); // Output from T1032
                            CalcUCCB(mClient, null);  // Calc UCCB
                            TotalIncome(mClient);
                            CalcBasicAmountsPart2(mClient, mSpouseClient, true);
                            CalcT1032Step5(mClient);
                            CalculateChildAmount(mClient);
                            if (!(lMaxLineToTest != mClient.T1[100])) break;
                        }

                        // Without Recurse, Debugging stays false if the loop took more than one
                        // pass.
                        if (Recurse)
                            mClient.Debugging = true;

                        CalcT2200(mClient);

                        // A zero in T1MedicalExpenses field 20 is replaced by
                        // TaxConstants.StartOfTaxYear before field 21 is derived from it.
                        // Convert.ToInt32 then receives a nonzero date.
                        if (mClient.T1MedicalExpenses.PeekR(20) == 0)
                            StructUtil.InitializeValues(TaxConstants.StartOfTaxYear, new StructUtil.TValueRef[]{StructUtil.ValueRef(mClient.T1MedicalExpenses, 20)});
                        mClient.T1MedicalExpenses[21] = DateUtil.YearEnd(Convert.ToInt32(mClient.T1MedicalExpenses[20]));
                        CalcMedicalExpensesPart1(mClient, mSpouseClient);
                        ShareTransitPasses(mClient, mSpouseClient, Recurse);
                    }

                    if (!(mClient.SplitPensionIncome.B[1] >= 2))
                    {// Phase 2 stuff
                        // Second fixed-point loop, for the 20(12) deduction. It is preceded by the
                        // net-before-child-care step and adoption expenses, which run once.
                        UncoupledSpouseNetBeforeCC(mClient);
                        CalcAdoptionExpenses(mClient, mSpouseClient, Recurse);
                        // Passed by ref, so CalcT1LossApplication and CalcT1DependantTuition build
                        // on the previous pass's amounts. They start at zero on the first pass.
                        decimal lLossApplicationRRSP = 0, lLossApplicationTax = 0;
                        bool lHadCapitalLossesClient;

                        for (var iter = 0; iter <= 25; ++iter)
                        {
                            LogProcedure(String.Format("CIRCULAR CALC: 20(12) Deduction. Iteration: #{0}", iter + 1));

                            DeductionsBeforeChildCare(mClient);

                            // Debugging is turned off around UnCoupledT778 on every pass. It is
                            // switched back on only after the first pass, and only when Recurse is
                            // true.
                            SetDebug(mClient, mSpouseClient, false);
                            UnCoupledT778(mClient, iter == 0);
                            if (iter == 0 & Recurse)
                                SetDebug(mClient, mSpouseClient, true);

                            CalcSchedule10(mClient, mSpouseClient);

                            // Because we have to decide if it is best to have a transfer to dependant based upon 20(12), I need a preliminary calc
                            CalcT1JacketUpToLine236(mClient, mSpouseClient);

                            UnCoupledSpouseNetAfterCC(mClient);

                            CalcT1Schedule5Spousal(mClient); // Spousal RRSP contribution, shared for tax
                            CalcAmountsAfterNetBeforeMedicalOptimization(mClient, null);
                            // Medical-expense optimisation part 2 runs only on the first pass.
                            // Later passes reuse its result between the before- and
                            // after-optimisation steps.
                            if (iter == 0)
                            {
                                CalcMedicalExpensesPart2(mClient, mSpouseClient, Recurse);
                            }
                            CalcAmountsAfterNetAfterMedicalOptimization(mClient, null);
                            UnCoupledSpouseTransfers(mClient);

                            // Records whether T691 field 122 is positive before the loss
                            // application, so the exit test can spot a change in capital-loss
                            // status caused by this pass.
                            lHadCapitalLossesClient = mClient.T691.PeekR(122) > 0;

                            // The fifth argument is false because there is no second spouse to
                            // apply losses after. In the coupled loop the spouse applied second
                            // receives true.
                            CalcT1LossApplication(mClient, mSpouseClient, ref lLossApplicationRRSP, ref lLossApplicationTax, false, lHadCapitalLossesClient); // Must be after medical expenses, but before anything else.
                            CalcT1DependantTuition(mClient, mSpouseClient,  ref lLossApplicationRRSP, false); // l14 for dependant after medical
                            CalcNetCapitalLosses(mClient);
                            CalcT1JacketLine335toLine416(mClient, mSpouseClient);
                            CalcPostLoop(mClient, mSpouseClient);
                            CalcProvincialTax(mClient, mSpouseClient);
                            MultipleJurisdictionsPartII(mClient, mSpouseClient);

                            // Exit needs all three tests to hold: the loss-application tax equals
                            // the current value, Calc20TwelveDeduction returns true, and
                            // capital-loss status is unchanged. Because && short-circuits,
                            // Calc20TwelveDeduction is called only when the tax already matches.
                            if (lLossApplicationTax == GetLossApplicationTax(mClient)
                                && Calc20TwelveDeduction(mClient, iter + 1 == 25)
                                && lHadCapitalLossesClient == mClient.T691.R[122] > 0)
                                break;
                        }

                        if (Recurse)
                            mClient.Debugging = true; // Debug only at end

                        // Runs once, after the loop has settled or used up its 26 passes.
                        LinkToDependants(mClient, mSpouseClient, FamilyFileList);
                    }//EndPhase2
                }
            }
            else
            {
                if ((Phase & 2) != 0)
                {
                    LogProcedure("CALC PHASE 2");
                    // Coupled path: federal steps are skipped when either spouse has
                    // SplitPensionIncome.B[1] of 2 or more, not only when both do.
                    if (!(mClient.SplitPensionIncome.B[1] >= 2 || mSpouseClient.SplitPensionIncome.B[1] >= 2))
                    {
                        CalcBasics(mClient);
                        CalcBasics(mSpouseClient);

                        // When bit 64 of the spouse's T1ChildTaxBenefit byte-1 flags is set, the
                        // spouse's field is passed first. Otherwise the client's is passed first.
                        if (((int)mSpouseClient.T1ChildTaxBenefit.BF[1] & 64) == 64)
                            StructUtil.OppositeBytesYesAndNo(mSpouseClient.T1ChildTaxBenefit, 1, mClient.T1ChildTaxBenefit, 1);
                        else
                            StructUtil.OppositeBytesYesAndNo(mClient.T1ChildTaxBenefit, 1, mSpouseClient.T1ChildTaxBenefit, 1);

                        CalcFitnessCredit(mClient);
                        CalcFitnessCredit(mSpouseClient);
                        CalcArtCredit(mClient);
                        CalcArtCredit(mSpouseClient);
                        // Both spouses get T1Calc.B[3] = 1 here, where the single path writes 0.
                        mClient.T1Calc.B[3] = 1;
                        mSpouseClient.T1Calc.B[3] = 1;
                    }

                    // The TP1 setup runs as one paired call only when both spouses own a business.
                    // Otherwise each spouse is set up alone with a null partner.
                    if (lOwnBusinessClient && lOwnBusinessSpouse)
                        SetupTP1Calc(mClient, mSpouseClient);
                    else {
                        SetupTP1Calc(mClient, null);
                        SetupTP1Calc(mSpouseClient, null);
                    }
                    CalcTP1Basics(mClient);
                    CalcTP1Basics(mSpouseClient);
                    if (!(mClient.SplitPensionIncome.B[1] >= 2 || mSpouseClient.SplitPensionIncome.B[1] >= 2))
                    {
                        // CalcT5007, PreCalcBusiness, CalcSlipIncome and CalcBusiness take the
                        // pair in one call. CalcT4, CalcT2091 and CalcT2091WS run once per spouse.
                        CalcT5007(mClient, mSpouseClient); // Add in income
                        CalcT4(mClient, Recurse);
                        CalcT4(mSpouseClient, Recurse);
                        PreCalcBusiness(mClient, mSpouseClient, Recurse);
                        CalcT2091(mClient);
                        CalcT2091(mSpouseClient);
                        CalcT2091WS(mClient);
                        CalcT2091WS(mSpouseClient);
                    }
                    CalcTP274(mClient);
                    CalcTP274(mSpouseClient);
                    CalcTX19(mClient);
                    CalcTX19(mSpouseClient);

                    // Add in income items
                    if (!(mClient.SplitPensionIncome.B[1] >= 2 || mSpouseClient.SplitPensionIncome.B[1] >= 2))
                    {
                        CalcSlipIncome(mClient, mSpouseClient); 
                        CalcBusiness(mClient, mSpouseClient, Recurse);
                    }
                    // The slip step runs in both directions with true as the third argument. The
                    // single path passes false.
                    CalcTP1Slips(mClient, mSpouseClient, true); // Add in income
                    CalcTP1Slips(mSpouseClient, mClient, true); // Add in income
                    PreCalcTP1Business(mClient, mSpouseClient);

                    if (!(mClient.SplitPensionIncome.B[1] >= 2 || mSpouseClient.SplitPensionIncome.B[1] >= 2))
                    {
                        CapGainLengths(mClient, mSpouseClient);
                        if (mSpouseClient != null)
                            CapGainLengths(mSpouseClient, mClient);
                    }

                    CalcTP1Auto(mClient);
                    CalcTP1Auto(mSpouseClient);
                    CalcTP1AutomobileSummary(mClient);
                    CalcTP1AutomobileSummary(mSpouseClient);
                    if (!(mClient.SplitPensionIncome.B[1] >= 2 || mSpouseClient.SplitPensionIncome.B[1] >= 2))
                    {
                        CalcRRSP(mClient);
                        CalcRRSP(mSpouseClient); // RRSP from T4,T2091,etc
                    }

                    CalcTP1RRSP(mClient);
                    CalcTP1RRSP(mSpouseClient); // TP1 RRSP

                    CalcT1206CapitalGains(mClient);
                    CalcT1206CapitalGains(mSpouseClient);
                    if (!(mClient.SplitPensionIncome.B[1] >= 2 || mSpouseClient.SplitPensionIncome.B[1] >= 2))
                    {
                        CalcSchedule4(mClient);
                        CalcSchedule4(mSpouseClient);
                        CalcCPPandEI(mClient);
                        CalcCPPandEI(mSpouseClient);
                        CalcOtherIncome(mClient);
                        CalcOtherIncome(mSpouseClient);
                    }
                    PreCalcTP784(mClient);
                    PreCalcTP784(mSpouseClient);
                    if (lOwnBusinessClient)
                        PreCalcTP96555(mClient); // RL-7 figures that CalcScheduleD reads
                    if (lOwnBusinessSpouse)
                        PreCalcTP96555(mSpouseClient);
                    // Same pairing rule as the setup: other income and investment income are
                    // cross-passed only when both own a business, and otherwise each spouse runs
                    // with a null partner.
                    if (lOwnBusinessClient && lOwnBusinessSpouse)
                    {
                        CalcTP1OtherIncome(mClient, mSpouseClient);
                        CalcTP1OtherIncome(mSpouseClient, mClient);
                    }
                    else
                    {
                        CalcTP1OtherIncome(mClient, null);
                        CalcTP1OtherIncome(mSpouseClient, null);
                    }
                    if (lOwnBusinessClient && lOwnBusinessSpouse)
                    {
                        CalcTP1InvestmentIncome(mClient, mSpouseClient);
                        CalcTP1InvestmentIncome(mSpouseClient, mClient);
                    }
                    else
                    {
                        CalcTP1InvestmentIncome(mClient, null);
                        CalcTP1InvestmentIncome(mSpouseClient, null);
                    }
                    if (!(mClient.SplitPensionIncome.B[1] >= 2 || mSpouseClient.SplitPensionIncome.B[1] >= 2))
                    {
                        CalcPensionAdjustment(mClient);
                        CalcPensionAdjustment(mSpouseClient);
                        // Deductions run once per spouse with the other passed in. The T777 step
                        // runs between the two deduction passes.
                        CalcDeductions(mClient, mSpouseClient);
                        CalcDeductions(mSpouseClient, mClient);
                        CalcT777FromTotalIncome(mClient);
                        CalcT777FromTotalIncome(mSpouseClient);
                        CalcMoreDeductions(mClient, mSpouseClient);
                        CalcMoreDeductions(mSpouseClient, mClient);
                    }
                    PreCalcTP1CapitalGains(mClient);
                    PreCalcTP1CapitalGains(mSpouseClient);
                    CalcTP1RPP(mClient);
                    CalcTP1RPP(mSpouseClient);

                    // Paired call chosen by business ownership. When only the spouse owns a
                    // business, the spouse goes first. In every other case, including when neither
                    // owns one, the client goes first.
                    if (lOwnBusinessClient && lOwnBusinessSpouse)
                        PreCalcScheduleQ(mClient, mSpouseClient);
                    else if (lOwnBusinessSpouse)
                        PreCalcScheduleQ(mSpouseClient, mClient);
                    else PreCalcScheduleQ(mClient, mSpouseClient);

                    CalcScheduleQ(mClient);
                    CalcScheduleQ(mSpouseClient);
                    // The third argument is true for the client's call and false for the spouse's.
                    // The basic-amount steps in the loop below follow the same pattern.
                    CalcTP1TotalIncome(mClient, mSpouseClient, true);
                    CalcTP1TotalIncome(mSpouseClient, mClient, false);

                    // When both own a business, a single paired call covers the business figures.
                    // Otherwise there is one spouse-free call per person.
                    if (lOwnBusinessClient && lOwnBusinessSpouse)
                    {
                        CalcTP1Business(mClient, mSpouseClient);                       
                    }
                    else
                    {
                        CalcTP1Business(mClient, null);
                        CalcTP1Business(mSpouseClient, null);
                    }
                    CalcTP1LM53(mClient);
                    CalcTP1LM53(mSpouseClient);
                    CalcTP1ScheduleL(mClient, mSpouseClient);
                    CalcTP1ScheduleL(mSpouseClient, mClient);

                    if (!(mClient.SplitPensionIncome.B[1] >= 2 || mSpouseClient.SplitPensionIncome.B[1] >= 2))
                    {
                        CalcQPPPart1(mClient);
                        CalcQPPPart1(mSpouseClient);
                        // The client's Schedule 8 and 8Q run before the spouse's, and the spouse's
                        // calls receive the client's fresh results.
                        CalcSchedule8(mClient, mSpouseClient);   // Depends upon T1032 for arts credit        
                        CalcSchedule8Q(mClient, mSpouseClient);
                        CalcSchedule8(mSpouseClient, mClient); // Do for spouse for TY2003
                        CalcSchedule8Q(mSpouseClient, mClient);
                        CalcT2204(mClient);
                        CalcT2204(mSpouseClient); // Mostly for credits
                        TransferS8andT2204ToT1(mClient);
                        TransferS8andT2204ToT1(mSpouseClient);

                        CalcSchedule13(mClient);
                        CalcSchedule13(mSpouseClient);

                        CalcSchedule1Line308(mSpouseClient); // TY2003
                        CalcSchedule1Line308(mClient);
                        CalcCPPandEIPart2(mClient);
                        CalcCPPandEIPart2(mSpouseClient);
                    }
					if (!(mClient.SplitPensionIncome.B[1] >= 2 || mSpouseClient.SplitPensionIncome.B[1] >= 2))
					{
						decimal MaxLineToTest;
                        decimal SpouseMaxLineToTest;
                        for (var iter = 0; iter <= 25; ++iter)
						{
                            LogProcedure(String.Format("CIRCULAR CALC: UCCB && Total Income. Iteration: #{0}", iter + 1));

                            MaxLineToTest = mClient.T1.PeekR(100);
                            SpouseMaxLineToTest = mSpouseClient.T1.PeekR(100);

                            // Turn off debugging
                            if (iter > 0)
							{
								mClient.Debugging = false;
                                mSpouseClient.Debugging = false;
							}

							PreTotalIncome(mClient); // Hack for CRs
                            PreTotalIncome(mSpouseClient);
                            CalcBasicAmountsPart1(mClient, mSpouseClient, true);
                            CalcBasicAmountsPart1(mSpouseClient, mClient, false);
                            // One T1032 call covers both spouses, and its results are transferred
                            // as a pair.
                            CalcT1032(mClient, mSpouseClient); // Partial Calc T1032 Call with SIN will calc both spouses since it affects arts on spouse
                            TransferT1032Results(mClient, mSpouseClient);
                            // The UCCB is computed with the spouse as primary only when the
                            // client's T1Info[4] is at or after TaxConstants.StartOfTaxYear and
                            // the spouse's is zero. In every other case the client is primary.
                            if (mClient.T1Info[4] >= TaxConstants.StartOfTaxYear && mSpouseClient.T1Info[4] == 0) CalcUCCB(mSpouseClient, mClient);
                            else CalcUCCB(mClient, mSpouseClient); // Calc UCCB

                            TotalIncome(mClient);
                            TotalIncome(mSpouseClient);
                            // The donation claim toggle is set between the total-income and second
                            // basic-amount steps, so the second step sees it.
                            SetDonationClaimToggle(mClient, mSpouseClient);
                            CalcBasicAmountsPart2(mClient, mSpouseClient, true);
                            CalcBasicAmountsPart2(mSpouseClient, mClient, false);
                            CalcT1032Step5(mClient);
                            CalcT1032Step5(mSpouseClient);
                            CalculateChildAmount(mClient);
                            CalculateChildAmount(mSpouseClient);
                            if (MaxLineToTest == mClient.T1[100] && SpouseMaxLineToTest == mSpouseClient.T1[100]) break;
						}
						if (Recurse)
						{
							mClient.Debugging = true;
							mSpouseClient.Debugging = true;
						}

					}
                    // Both spouses get the same field-20 date. A zero in the client's field is
                    // replaced by TaxConstants.StartOfTaxYear for both. Otherwise the existing
                    // value is shared. Field 21 is then derived from the client's value for both.
                    if (mClient.T1MedicalExpenses.PeekR(20) ==0)
                        StructUtil.Assign2Values(mClient.T1MedicalExpenses, 20, mSpouseClient.T1MedicalExpenses, 20, TaxConstants.StartOfTaxYear);
                    else
                        StructUtil.Share2Values(mClient.T1MedicalExpenses, 20, mSpouseClient.T1MedicalExpenses, 20);
                    StructUtil.Assign2Values(mClient.T1MedicalExpenses, 21, mSpouseClient.T1MedicalExpenses, 21, DateUtil.YearEnd(Convert.ToInt32(mClient.T1MedicalExpenses[20])));
                    CalcMedicalExpensesPart1(mClient, mSpouseClient);
					ShareTransitPasses(mClient, mSpouseClient, Recurse);
					// Unlike the single path, the medical setup and T2200 here sit outside the
					// split-pension test, so they run even when the federal block above was
					// skipped.
					CalcT2200(mClient);
                    CalcT2200(mSpouseClient);
                    
                    // Capital-gains tables are shared across spouses only when both own a
                    // business.
                    if (lOwnBusinessClient && lOwnBusinessSpouse)
                        ShareTP1CapitalGainsTables(mClient, mSpouseClient);
                    else {
                        ShareTP1CapitalGainsTables(mClient, null);
                        ShareTP1CapitalGainsTables(mSpouseClient, null);
                    }

                    // Need to pass 2 to get Other income etc to epxloit loss applications
                    if (!(mClient.SplitPensionIncome.B[1] >= 2 || mSpouseClient.SplitPensionIncome.B[1] >= 2))
                    {
                        // Preparation runs in both directions before adoption expenses, which is a
                        // single call for the pair.
                        CoupledSpousePrep(mClient, mSpouseClient);
                        CoupledSpousePrep(mSpouseClient, mClient);
                        CalcAdoptionExpenses(mClient, mSpouseClient, Recurse);

                        // Each spouse keeps its own RRSP and tax loss-application totals, carried
                        // by ref across passes.
                        decimal lLossApplicationRRSP = 0, lLossApplicationTax = 0, lSpouseLossApplicationRRSP = 0, lSpouseLossApplicationTax = 0;
                        bool lHadCapitalLossesClient, lHadCapitalLossesSpouse;
                        for (var iter = 0; iter <= 25; ++iter)
                        {
                            LogProcedure(String.Format("CIRCULAR CALC: 20(12) Deduction. Iteration: #{0}", iter + 1));

                            DeductionsBeforeChildCare(mClient);
                            DeductionsBeforeChildCare(mSpouseClient);

                            // Net income before child care is computed in both directions before
                            // the T778 and Schedule 10 steps read it.
                            CoupledSpouseNetBeforeCC(mClient, mSpouseClient);
                            CoupledSpouseNetBeforeCC(mSpouseClient, mClient);

                            SetDebug(mClient, mSpouseClient, false);
                            // CoupledT778 is a single paired call. Debugging is restored after
                            // Schedule 10, on the first pass only and only with Recurse.
                            CoupledT778(mClient, mSpouseClient, iter == 0);
                            CalcSchedule10(mClient, mSpouseClient);
                            CalcSchedule10(mSpouseClient, mClient);
                            if (iter == 0 & Recurse)
                                SetDebug(mClient, mSpouseClient, true);

                            // Because we have to decide if it is best to have a transfer to dependant based upon 20(12), I need a preliminary calc
                            CalcT1JacketUpToLine236(mClient, mSpouseClient);
                            CalcT1JacketUpToLine236(mSpouseClient, mClient);

                            CoupledSpouseNetAfterCC(mClient, mSpouseClient);
                            CoupledSpouseNetAfterCC(mSpouseClient, mClient);

                            // The spouse's Schedule 5 spousal step runs before the client's.
                            CalcT1Schedule5Spousal(mSpouseClient); // Spousal RRSP contribution, shared for tax
                            CalcT1Schedule5Spousal(mClient);

                            CalcAmountsAfterNetBeforeMedicalOptimization(mClient, mSpouseClient);
                            CalcAmountsAfterNetBeforeMedicalOptimization(mSpouseClient, mClient);
                            if (iter == 0)
                            {
                                CalcMedicalExpensesPart2(mClient, mSpouseClient, Recurse);
                            }
                            CalcAmountsAfterNetAfterMedicalOptimization(mClient, mSpouseClient);
                            CalcAmountsAfterNetAfterMedicalOptimization(mSpouseClient, mClient);

                            lHadCapitalLossesClient = mClient.T691.PeekR(122) > 0;
                            lHadCapitalLossesSpouse = mSpouseClient.T691.PeekR(122) > 0;

                            // The person with the larger or equal T1[120] applies losses first
                            // with false, and the other follows with true. For example, with
                            // 60,000 for the client and 40,000 for the spouse, the client goes
                            // first. A tie also puts the client first.
                            if (mClient.T1[120] >= mSpouseClient.T1[120]) // 120=Line143 = Net income minus social benefits
                            {
                                CalcT1LossApplication(mClient, mSpouseClient, ref lLossApplicationRRSP, ref lLossApplicationTax, false, lHadCapitalLossesClient); // Must be after medical expenses, but before anything else.
                                CalcT1LossApplication(mSpouseClient, mClient, ref lSpouseLossApplicationRRSP, ref lSpouseLossApplicationTax, true, lHadCapitalLossesSpouse);
                            }
                            else
                            {
                                CalcT1LossApplication(mSpouseClient, mClient, ref lSpouseLossApplicationRRSP, ref lSpouseLossApplicationTax, false, lHadCapitalLossesSpouse);
                                CalcT1LossApplication(mClient, mSpouseClient, ref lLossApplicationRRSP, ref lLossApplicationTax, true, lHadCapitalLossesClient); 
                            }

                            // Dependant tuition uses the same first/second scheme, ordered by the
                            // RRSP loss-application totals that the calls just produced.
                            if (lLossApplicationRRSP >= lSpouseLossApplicationRRSP)
                            {
                                CalcT1DependantTuition(mClient, mSpouseClient, ref lLossApplicationRRSP, false); // l14 for dependant after medical
                                CalcT1DependantTuition(mSpouseClient, mClient, ref lSpouseLossApplicationRRSP, true); // l14 for dependant after medical
                            }
                            else
                            {
                                CalcT1DependantTuition(mSpouseClient, mClient, ref lSpouseLossApplicationRRSP, false); // l14 for dependant after medical
                                CalcT1DependantTuition(mClient, mSpouseClient, ref lLossApplicationRRSP, true); // l14 for dependant after medical
                            }

                            CalcNetCapitalLosses(mClient);
                            CalcNetCapitalLosses(mSpouseClient);
                            // Each transfer call receives the other spouse's RRSP accumulator by
                            // ref and returns the amount for the other person.
                            decimal lTransferToSpouseRRSP = CoupledSpouseTransfers(mClient, mSpouseClient, ref lSpouseLossApplicationRRSP);
                            // The chain that follows keeps only one transfer. The larger amount
                            // wins. If the amounts are equal, the smaller Schedule2[13] keeps its
                            // own. If that also ties, ClientNumber 0 keeps the transfer to the
                            // client. For example, 1,000 to the client and 600 to the spouse
                            // zeroes the spouse's.
                            decimal lTransferToClientRRSP = CoupledSpouseTransfers(mSpouseClient, mClient, ref lLossApplicationRRSP);
                            // NOTE: This is how they preserve the RRSP between clients. They would just null one out if necessary.
                            if (lTransferToClientRRSP > lTransferToSpouseRRSP) 
                                lTransferToSpouseRRSP = 0;
                            else if (lTransferToClientRRSP < lTransferToSpouseRRSP) 
                                lTransferToClientRRSP = 0;
                            else if( mClient.Schedule2[13] < mSpouseClient.Schedule2[13])
                                lTransferToSpouseRRSP = 0;
                            else if (mClient.Schedule2[13] > mSpouseClient.Schedule2[13])
                                lTransferToClientRRSP = 0;
                            else if (mClient.ClientNumber == 0)
                                lTransferToSpouseRRSP = 0;
                            else lTransferToClientRRSP = 0;

                            // Applied after the tie-break: a T1Calc.B[1] of 0 on a person cancels
                            // the transfer to that person even if it won.
                            if (mClient.T1Calc.B[1] == 0) lTransferToClientRRSP = 0;
                            if (mSpouseClient.T1Calc.B[1] == 0) lTransferToSpouseRRSP = 0;

                            // The kept amount is prorated by T1Calc[3] over
                            // TaxConstants.DaysInYear and written to both Schedule1 field 111 and
                            // Schedule2 field 37. With T1Calc[3] equal to DaysInYear the whole
                            // amount is written, and with half of it, half.
                            StructUtil.Assign2Values(mClient.Schedule1, 111, mClient.Schedule2, 37, lTransferToClientRRSP * mClient.T1Calc[3] / TaxConstants.DaysInYear);
                            StructUtil.Assign2Values(mSpouseClient.Schedule1, 111, mSpouseClient.Schedule2, 37, lTransferToSpouseRRSP * mSpouseClient.T1Calc[3] / TaxConstants.DaysInYear);


                            // The jacket and post-loop steps run per spouse. CalcProvincialTax is
                            // one call for the pair.
                            CalcT1JacketLine335toLine416(mClient, mSpouseClient);
                            CalcT1JacketLine335toLine416(mSpouseClient, mClient);
                            CalcPostLoop(mClient, mSpouseClient);
                            CalcPostLoop(mSpouseClient, mClient);
                            CalcProvincialTax(mClient, mSpouseClient);

                            MultipleJurisdictionsPartII(mClient, mSpouseClient);
                            MultipleJurisdictionsPartII(mSpouseClient, mClient); // Repeat for spouse

                            // All six tests must hold to leave: both loss-application taxes
                            // unchanged, both 20(12) checks true, and both capital-loss statuses
                            // unchanged. Short-circuiting means each 20(12) check runs only after
                            // every earlier test has passed.
                            if (lLossApplicationTax == GetLossApplicationTax(mClient)
                                && lSpouseLossApplicationTax == GetLossApplicationTax(mSpouseClient)
                                && Calc20TwelveDeduction(mClient, iter + 1 == 25)
                                && Calc20TwelveDeduction(mSpouseClient, iter + 1 == 25)
                                && lHadCapitalLossesClient == mClient.T691.R[122] > 0
                                && lHadCapitalLossesSpouse == mSpouseClient.T691.R[122] > 0)
                                break;
                        }

                        if (Recurse)
                        {
                            mClient.Debugging = true; // Debug only at end
                            mSpouseClient.Debugging = true; // Debug only at end
                        }

                        // Runs once, after the 20(12) loop has ended.
                        LinkToDependants(mClient, mSpouseClient, FamilyFileList);
                    }
                }
            }

            // Phase 3 covers federal finishing steps, TP1 net and taxable income, the TP1
            // schedules and credits, and federal benefit and summary steps.
            if ((Phase & 4) != 0)//Phase 3
            {
                if (mSpouseClient == null)
                {
                    LogProcedure("CALC PHASE 3");
					if (!(mClient.SplitPensionIncome.B[1] >= 2))
					{
						// Single-path federal finish: tuition carryforward, provincial credits,
						// Schedule 6, then the rest of the jacket. The line-314 copy below needs
						// the jacket to be complete.
						FinishS11TuitionCarryforwardAmount(mClient);
						CalcProvincialCredits(mClient, null);
						CalcSchedule6(mClient, null, true);
						CalcT1JacketLine417ToEnd(mClient, null);
                        if (((int)mClient.T1032.RF[7] & 64) == 64 ||
                            ((int)mClient.SplitPensionIncome.RF[2] & 64) == 64)
                           mClient.SplitPensionIncome[3] = mClient.T1[314];
						CalcAllT1139(mClient);
					}

                    // The TP1 steps from here run whatever the split-pension value.
                    CalcTP1Copyright(mClient); // Need to add 9, 30, 50
                    CalcTP1NetIncome(mClient, null);
                    CalcTP1TaxableIncomePart1(mClient, null);                    
                    // T1Info[8] is T1Info[2] less Schedule2[52], passed through MathUtil.CFindPos.
                    // The TP1[7] share further on reads it.
                    mClient.T1Info[8] = MathUtil.CFindPos(mClient.T1Info[2] - mClient.Schedule2[52]); // Taxable income with no province adj
                    CalcTP1UCCB(mClient, mSpouseClient);
                    CalcTP1TaxableIncomePart2(mClient, null);				
					// Shares dependants only when the TP1 licence is present and TP1Calc.B[2] is
					// positive.
					if (mClient.TP1License && mClient.TP1Calc.B[2] > 0) 
                    {
						ShareTP1Dependants(mClient, null, FamilyFileList);
					}
                    DoScheduleA(mClient, null);
                    DoScheduleATotals(mClient, lHasBusinessClient);
                    CalcScheduleK(mClient, null);
                    // This path rereads TP1Calc.B[2] each time instead of using the flag captured
                    // after phase 1.
                    if (mClient.TP1Calc.B[2] > 0)
                    {
                        // Unless bit 0x2000 is set in TP1Medical field 0's flags, the date is
                        // recopied from T1MedicalExpenses field 20. Field 1 is then derived from
                        // field 0 either way.
                        if (((int)mClient.TP1Medical.RF[0] & 0x2000) != 0x2000)
                            // Needed in case No tax was created by T4, and the DOB changed after being entered.
                            mClient.TP1Medical[0] = mClient.T1MedicalExpenses[20];
                        mClient.TP1Medical[1] = DateUtil.YearEnd(Convert.ToInt32(mClient.TP1Medical[0]));

                        // The medical table is transferred and the claim flag synced before
                        // CalcTP1Medical reads them.
                        TransferMedicalTable(mClient, null);

                        SyncUpClaimFlag(mClient, null);
                        CalcTP1Medical(mClient, null);
                    }
					// After Schedule B, field 15 is field 13 minus field 14 through
					// MathUtil.CFindPos.
					CalcScheduleB(mClient, null, true); // Spouseless version
                    if (mClient.TP1Calc.B[2] > 0)
					    mClient.TP1ScheduleB[15] = MathUtil.CFindPos(mClient.TP1ScheduleB[13] - mClient.TP1ScheduleB[14]);
					
					CalcScheduleF(mClient);
					CalcTP1029MD5(mClient);
					CalcTP1ScheduleJ(mClient, null);
					CalcTP1ScheduleJPart2(mClient, mSpouseClient);
					CalcTP1ScheduleJPart3(mClient, mSpouseClient);
					CalcTP1OtherCreditsLine466(mClient); // l391 in schedule A, TP1ScheduleJ
					CalcTP1NonRefundableCredits(mClient, mSpouseClient, lHasBusinessClient);
					CalcTP1SchedulePPart1(mClient, mSpouseClient);

					CalcTP1SchedulePPart2(mClient, null);
					CalcTP1NonCapitalLosses(mClient); // TP1 version is on new form 479 on TY2004.  Same numbering.  Need after income and deductions
                    CalcTP1ScheduleS(mClient);
					// The same tax routine runs twice: once into TP1IncomeTax and once into
					// TP1MarginalIncomeTax, with true marking the marginal run.
					CalcTP1Incometax(mClient, mClient.TP1IncomeTax);
					CalcTP1Incometax(mClient, mClient.TP1MarginalIncomeTax, true); // Marginal

					CalcTP112964(mClient);
                    CalcTP10298ND(mClient);
                    if (mClient.TP1Calc.B[2] > 0)
                        PrepareTP1Donations(mClient, null); // Need to figure donation line first
					CalculateTP1OtherCreditsLine391(mClient); // l 466 In TP1 Jacket, l394 in Schedule J
					CalcTP1DonationsAndTotalNonRefundableCredits(mClient, mSpouseClient, lHasBusinessClient);
					if (mClient.TP1Calc.B[2] > 0)
					{
						// A TP1.B[4] of 2 copies T1Info[8] into TP1[7]. Any other value zeroes it.
						if (mClient.TP1.B[4] == 2)
							mClient.TP1[7] = mClient.T1Info[8]; // Share RRTP with Line460Taxable
						else mClient.TP1[7] = 0;
					}
                    CalcTP1ScheduleE(mClient);
                    CalcVD358(mClient);
                    // Federal benefit, adjustment, RRSP limit, summary, EFILE and instalment
                    // steps, all skipped when the split value is 2 or more.
                    if (!(mClient.SplitPensionIncome.B[1] >= 2))
                    {
                        CalcGSTCredit(mClient, null);
                        CalcChildTaxBenefit(mClient, mSpouseClient);
                        CalcT1013(mClient); // Cancel Prescribed
                        CalcT1Adj(mClient);

                        CalcT5004(mClient);
                        CalcRRSPLimit(mClient, null);
                        CalcSummary(mClient);
                        // With no spouse, summary field 119 simply mirrors the client's field 118.
                        mClient.T1TaxSummary[0].R[119] = (mClient.T1TaxSummary[0].R[118]);

                        CalcEFILEForms(mClient, null);  // Flag for compatibility with 2007
                        CalcEFILEFields(mClient, false);

                        CalcInstall(mClient);
                    }

                }// EndPhase3
                else
                {
                    // Coupled phase 3: federal finish for both, a choice of who claims GST, then
                    // TP1 steps where a spouse takes part mostly according to business ownership.
                    LogProcedure("CALC PHASE 3 - Coupled returns");
                    if (!(mClient.SplitPensionIncome.B[1] >= 2  || mSpouseClient.SplitPensionIncome.B[1] >= 2))
                    {
                        FinishS11TuitionCarryforwardAmount(mClient);
                        FinishS11TuitionCarryforwardAmount(mSpouseClient);
                        CalcProvincialCredits(mClient, mSpouseClient);
                        CalcSchedule6(mClient, mSpouseClient, true);
                        CalcSchedule6(mSpouseClient, mClient, false);
                        CalcT1JacketLine417ToEnd(mClient, mSpouseClient);
                        CalcT1JacketLine417ToEnd(mSpouseClient, mClient);
                        // When any of the four bit-64 flags is set on either spouse, both spouses
                        // receive the sum of the two line-314 amounts.
                        if (((int)mClient.T1032.RF[7] & 64) == 64 ||
                            ((int)mClient.SplitPensionIncome.RF[2] & 64) == 64 ||
                            ((int)mSpouseClient.T1032.RF[7] & 64) == 64 ||
                            ((int)mSpouseClient.SplitPensionIncome.RF[2] & 64) == 64)
                            StructUtil.Assign2Values(mClient.SplitPensionIncome, 3, mSpouseClient.SplitPensionIncome, 3, (mClient.T1[314] + mSpouseClient.T1[314])); // Easier, and no ties
                        CalcAllT1139(mClient);
                        CalcAllT1139(mSpouseClient);
                    }

                    /* To determine (Client V Spouse), GST, PT and T5004 since those are the defined N & N+1 */
                    T12012Client lGSTClient, lGSTSpouse;
                    // The spouse whose GST byte 0 is 1 is treated as the GST client, and otherwise
                    // the other spouse is.
                    if (mClient.GST.PeekB(0) == 1)
                    {
                        lGSTClient = mClient;
                        lGSTSpouse = mSpouseClient;
                    }
                    else
                    {
                        lGSTClient = mSpouseClient;
                        lGSTSpouse = mClient;
                    }

                    // && binds tighter than ||, so the test is (positive T1Info field 4 with bit
                    // 64 in its flags) or bit 64 in T1 field 6's flags. When it holds and the
                    // other spouse's T1Info field 4 is zero, the GST bytes are swapped between the
                    // two.
                    if (lGSTClient.T1Info.R[4] > ConstShared.zero // UCCB Child.
                        && (((int)(lGSTClient.T1Info.RF[4])) & 64) == 64 // Check for UCCB Amount
                        || (((int)(lGSTClient.T1.RF[6]) & 64) == 64)) // Check for SUCCB Amount
                        if (lGSTSpouse.T1Info.R[4] == ConstShared.zero)
                        {
                            lGSTClient.GST.B[0] = 0; // Force client to have GST Credit
                            lGSTSpouse.GST.B[0] = 1;
                        }

                    CalcTP1Copyright(mClient); // Need to add 9, 30, 50
                    CalcTP1Copyright(mSpouseClient); // Need to add 9, 30, 50
                    CalcTP1NetIncome(mClient, mSpouseClient);
                    CalcTP1NetIncome(mSpouseClient, mClient);
                    CalcTP1TaxableIncomePart1(mClient, mSpouseClient);
                    CalcTP1TaxableIncomePart1(mSpouseClient, mClient);                    
                    if (lOwnBusinessClient)
                    {
                        // When both own a business, each spouse's T1Info[8] is taken from the
                        // other spouse's TP1[68] plus Bankrupt[50]. An owner whose spouse does not
                        // own one uses their own T1Info[2] less Schedule2[52]. A non-owner gets
                        // zero.
                        if (lOwnBusinessSpouse) mClient.T1Info[8] = mSpouseClient.TP1[68] + mSpouseClient.Bankrupt[50]; // l50 -l110 with Business Limited Lost
                        else mClient.T1Info[8] = MathUtil.CFindPos(mClient.T1Info[2] - mClient.Schedule2[52]); // Taxable income with no province adj

                    }
                    else mClient.T1Info[8] = ConstShared.zero;

                    if (lOwnBusinessSpouse)
					{
						if (lOwnBusinessClient) mSpouseClient.T1Info[8] = mClient.TP1[68] + mClient.Bankrupt[50];  // l50 -l110 with Business Limited Lost
						else mSpouseClient.T1Info[8] = MathUtil.CFindPos(mSpouseClient.T1Info[2] - mSpouseClient.Schedule2[52]); // Taxable income with no province adj
					}
					else mSpouseClient.T1Info[8] = ConstShared.zero;

                    // The first else belongs to the inner business test and the last else to the
                    // outer one. Only the both-owners case makes a single paired UCCB call, and
                    // every other case makes two spouse-free calls.
                    if (lOwnBusinessClient)
                        if (lOwnBusinessSpouse) // Both spouses own Businesses
                        {
                            CalcTP1UCCB(mClient, mSpouseClient);
                        }
                        else
                        {  // Only client owns business.
                            CalcTP1UCCB(mClient, null);
                            CalcTP1UCCB(mSpouseClient, null);
                        }
                    else // Client does not own a business.
                    {
                        CalcTP1UCCB(mClient, null);
                        CalcTP1UCCB(mSpouseClient, null);
                    }
                    CalcTP1TaxableIncomePart2(mClient, mSpouseClient);
                    CalcTP1TaxableIncomePart2(mSpouseClient, mClient);

                    // Dependants are shared as a pair when either spouse owns a business.
                    if (lOwnBusinessClient || lOwnBusinessSpouse)
                    {
                        ShareTP1Dependants(mClient, mSpouseClient, FamilyFileList);
                    }
                    // Schedule A runs paired with the SIN tables and the drug-plan transfer only
                    // when both own a business. It runs for the single owner when only one does,
                    // and not at all when neither does.
                    if (lOwnBusinessClient)
					{
						if (lOwnBusinessSpouse) // Need Spouse UCCB before Schedule A
						{
							DoScheduleA(mClient, mSpouseClient);
							DoScheduleATotals(mClient, lHasBusinessClient);
							DoScheduleATotals(mSpouseClient, lHasBusinessSpouse);
							ScheduleATablesSIN(mClient, mSpouseClient);
							// Deletion of dependant in either client or spouse batch will cause deductions in the other to disappear from drug plan
							// Fix: Transfer all schedule A that go into the drug plan premium to 1 person
							PaySpousesDrugPlanPremium(mClient, mSpouseClient);							
						}
						else
						{
							DoScheduleA(mClient, null);
							DoScheduleATotals(mClient, lHasBusinessClient);
						}
					}
					else
					{
						if (lOwnBusinessSpouse)
						{
							DoScheduleA(mSpouseClient, null);
							DoScheduleATotals(mSpouseClient, lHasBusinessSpouse);
						}
					}

                    if (lOwnBusinessClient && lOwnBusinessSpouse)
                    {
                        CalcScheduleK(mClient, mSpouseClient);
                        CalcScheduleK(mSpouseClient, mClient);
					}
					else
					{
						CalcScheduleK(mClient, null);
						CalcScheduleK(mSpouseClient, null);
					}
					
					// Without a spouse business, only the client's TP1Medical dates are set, as on
					// the single path.
					if (!lOwnBusinessSpouse)
					{
						if (((int)mClient.TP1Medical.RF[0] & 0x2000) != 0x2000)
							// Needed in case No tax was created by T4, and the DOB changed after being entered.
							mClient.TP1Medical[0] = mClient.T1MedicalExpenses[20];
						mClient.TP1Medical[1] = DateUtil.YearEnd(Convert.ToInt32(mClient.TP1Medical[0]));
					}
					else
					{
						// When the client's field 0 carries bit 0x2000, the spouse's field 0 gets
						// FieldFlags.D, and when only the spouse's carries it, the client's gets
						// it. When neither does, both take the client's T1MedicalExpenses[20].
						// Field 1 is then set for both from the client's field 0.
						if (((int)mClient.TP1Medical.RF[0] & 0x2000) == 0x2000)
							mSpouseClient.TP1Medical.AndOrRF(0, (FieldFlags)~0, FieldFlags.D); // 8192
						else if (((int)mSpouseClient.TP1Medical.RF[0] & 0x2000) == 0x2000)
						{
							mClient.TP1Medical.AndOrRF(0, (FieldFlags)~0, FieldFlags.D); // 8192
						}
						else
						{
							StructUtil.Assign2Values(mClient.TP1Medical, 0, mSpouseClient.TP1Medical, 0, mClient.T1MedicalExpenses[20]);
						}
						StructUtil.Assign2Values(mClient.TP1Medical, 1, mSpouseClient.TP1Medical, 1, DateUtil.YearEnd(Convert.ToInt32(mClient.TP1Medical[0])));

					}

					// The medical table transfer and claim sync are always paired. The medical
					// calculation is paired only when both own a business.
					TransferMedicalTable(mClient, mSpouseClient);
					SyncUpClaimFlag(mClient, mSpouseClient);
					if (lOwnBusinessClient && lOwnBusinessSpouse)
					{
						CalcTP1Medical(mClient, mSpouseClient);
						CalcTP1Medical(mSpouseClient, mClient);
					}
					else
					{
						CalcTP1Medical(mClient, null);
						CalcTP1Medical(mSpouseClient, null);
					}

                    // The paired Schedule B is followed by sharing fields 13, 14 and 15 between
                    // the spouses. On the unpaired route each owner instead computes field 15 as
                    // field 13 less field 14.
                    if (lOwnBusinessClient && lOwnBusinessSpouse)
                    {
                        CalcScheduleB(mClient, mSpouseClient, true);
                        CalcScheduleB(mSpouseClient, mClient, false);
                        DoClientSpouseSharing(mClient.TP1ScheduleB, mSpouseClient.TP1ScheduleB, 13, 14, 15);
                    }
                    else
                    {
                        CalcScheduleB(mClient, null, true);
                        if (lOwnBusinessClient)
                            mClient.TP1ScheduleB[15] = MathUtil.CFindPos(mClient.TP1ScheduleB[13] - mClient.TP1ScheduleB[14]);

                        CalcScheduleB(mSpouseClient, null, true);
                        if (lOwnBusinessSpouse)
                            mSpouseClient.TP1ScheduleB[15] = MathUtil.CFindPos(mSpouseClient.TP1ScheduleB[13] - mSpouseClient.TP1ScheduleB[14]);
                    }
                    
					// From here the client's step always runs and the spouse's runs only when the
					// spouse owns a business. The exceptions are the paired Schedule J and
					// Schedule P part 1.
					CalcScheduleF(mClient);
					if (lOwnBusinessSpouse) CalcScheduleF(mSpouseClient);

					if (lOwnBusinessClient && lOwnBusinessSpouse)
					{
						CalcTP1ScheduleJ(mClient, mSpouseClient);
						CalcTP1ScheduleJ(mSpouseClient, mClient);
					}
					else
					{
						CalcTP1ScheduleJ(mClient, null);
						CalcTP1ScheduleJ(mSpouseClient, null);
					}
					CalcTP1029MD5(mClient); // Book of Tables claim amounts can't be rounded unit TP1029
					if (lOwnBusinessSpouse) CalcTP1029MD5(mSpouseClient);
					CalcTP1ScheduleJPart2(mClient, mSpouseClient);
					if (lOwnBusinessSpouse) CalcTP1ScheduleJPart2(mSpouseClient, mClient);
					CalcTP1ScheduleJPart3(mClient, mSpouseClient);
					if (lOwnBusinessSpouse) CalcTP1ScheduleJPart3(mSpouseClient, mClient);
					CalcTP1OtherCreditsLine466(mClient); // l391 in schedule A, TP1ScheduleJ
					if (lOwnBusinessSpouse) CalcTP1OtherCreditsLine466(mSpouseClient);
					CalcTP1NonRefundableCredits(mClient, mSpouseClient, lHasBusinessClient);
					if (lOwnBusinessSpouse) CalcTP1NonRefundableCredits(mSpouseClient, mClient, lHasBusinessSpouse);
					CalcTP1SchedulePPart1(mClient, mSpouseClient);
					CalcTP1SchedulePPart1(mSpouseClient, mClient);
					if (lOwnBusinessClient && lOwnBusinessSpouse)
						CalcTP1SchedulePPart2(mClient, mSpouseClient);
					else
					{
						CalcTP1SchedulePPart2(mClient, null);
						CalcTP1SchedulePPart2(mSpouseClient, null);
					}
					CalcTP1NonCapitalLosses(mClient); // TP1 version is on new form 479 on TY2004.  Same numbering.  Need after income and deductions
					if (lOwnBusinessSpouse) CalcTP1NonCapitalLosses(mSpouseClient);
					CalcTP1ScheduleS(mClient);
					if (lOwnBusinessSpouse) CalcTP1ScheduleS(mSpouseClient);
					CalcTP1Incometax(mClient, mClient.TP1IncomeTax);
					if (lOwnBusinessSpouse) CalcTP1Incometax(mSpouseClient, mSpouseClient.TP1IncomeTax);
					CalcTP1Incometax(mClient, mClient.TP1MarginalIncomeTax, true); // Marginal
					if (lOwnBusinessSpouse) CalcTP1Incometax(mSpouseClient, mSpouseClient.TP1MarginalIncomeTax, true); // Marginal
					CalcTP112964(mClient);
					if (lOwnBusinessSpouse) CalcTP112964(mSpouseClient);
					CalcTP10298ND(mClient);
					if (lOwnBusinessSpouse) CalcTP10298ND(mSpouseClient);
                    // On the unpaired route, donations are prepared only for a spouse who owns a
                    // business, so the client is skipped here when not an owner.
                    if (lOwnBusinessClient && lOwnBusinessSpouse)
						PrepareTP1Donations(mClient, mSpouseClient);
					else
					{
						if (lOwnBusinessClient)
							PrepareTP1Donations(mClient, null);
						if (lOwnBusinessSpouse)
							PrepareTP1Donations(mSpouseClient, null);
					}

					CalculateTP1OtherCreditsLine391(mClient); // l 466 In TP1 Jacket, l394 in Schedule J
					CalcTP1DonationsAndTotalNonRefundableCredits(mClient, mSpouseClient, lHasBusinessClient);
					if (lOwnBusinessSpouse) // Must do in every scenario
					{
						CalculateTP1OtherCreditsLine391(mSpouseClient);
						CalcTP1DonationsAndTotalNonRefundableCredits(mSpouseClient, mClient, lHasBusinessSpouse);
					}
					// Same TP1[7] rule as the single path, applied only to owners.
					if (lOwnBusinessClient)
					{
						if (mClient.TP1.B[4] == 2)
							mClient.TP1[7] = mClient.T1Info[8]; // Share RRTP with Line460Taxable
						else mClient.TP1[7] = 0;
					}
					if (lOwnBusinessSpouse)
					{
						if (mSpouseClient.TP1.B[4] == 2)
							mSpouseClient.TP1[7] = mSpouseClient.T1Info[8]; // Share RRTP with Line460Taxable
						else mSpouseClient.TP1[7] = 0;
					}


                    CalcTP1ScheduleE(mClient);
					if (lOwnBusinessSpouse) CalcTP1ScheduleE(mSpouseClient);
					CalcVD358(mClient);
					if (lOwnBusinessSpouse) CalcVD358(mSpouseClient);

                    // Coupled federal finish, skipped when either split value is 2 or more.
                    if (!(mClient.SplitPensionIncome.B[1] >= 2 || mSpouseClient.SplitPensionIncome.B[1] >= 2))
                    {
						// GST byte 0 is set to opposite values on the two spouses before either
						// credit is computed.
						StructUtil.OppositeBytesYesAndNo(mClient.GST, 0, mSpouseClient.GST, 0);
						CalcGSTCredit(mClient, mSpouseClient);
						CalcGSTCredit(mSpouseClient, mClient);
						// The child tax benefit byte 0 is set to opposite values on the two
						// spouses before the benefit is computed.
						StructUtil.OppositeBytes(mClient.T1ChildTaxBenefit, 0, mSpouseClient.T1ChildTaxBenefit, 0);
						CalcChildTaxBenefit(mClient, mSpouseClient);
						CalcChildTaxBenefit(mSpouseClient, mClient);
						CalcT1013(mClient);
						CalcT1013(mSpouseClient);
						CalcT1Adj(mClient);
						CalcT1Adj(mSpouseClient);
						CalcT5004(mClient);
						CalcT5004(mSpouseClient);

						// Each spouse is passed itself as the second argument, where the single
						// path passes null.
						CalcRRSPLimit(mClient, mClient);
						CalcRRSPLimit(mSpouseClient, mSpouseClient);

						CalcSummary(mClient);
						CalcSummary(mSpouseClient);

						// Both spouses get the combined field 118 in field 119. For example, 1,200
						// and 800 give 2,000 on each.
						mClient.T1TaxSummary[0].R[119] = (mClient.T1TaxSummary[0].R[118] + mSpouseClient.T1TaxSummary[0].R[118]);
						mSpouseClient.T1TaxSummary[0].R[119] = (mClient.T1TaxSummary[0].R[118] + mSpouseClient.T1TaxSummary[0].R[118]);
						CalcEFILEForms(mClient, mSpouseClient);  // Flag for compatibility with 2007
						CalcEFILEForms(mSpouseClient, mClient);  // Flag for compatibility with 2007
						CalcEFILEFields(mClient, false);  // Flag for compatibility with 2007
						CalcEFILEFields(mSpouseClient, false);  // Flag for compatibility with 2007

						CalcInstall(mClient);
						CalcInstall(mSpouseClient);
					}
             }
            }//EndPhase3
            // Phase 4 uses a stricter test than the earlier phases: it runs only when the split
            // value is exactly 0, so a value of 1 also skips it.
            if ((Phase & 8) != 0)//4
            {
                if (mSpouseClient == null)
                {
                    LogProcedure("CALC PHASE 4");
                    if (mClient.SplitPensionIncome.B[1] == 0)
                    {
                        ProvincialLinkToDependants(mClient, mSpouseClient, FamilyFileList);
                    }
                }
                else
                {// Coupled Returns
                    LogProcedure("CALC PHASE 4 - Coupled returns");
                    if (mClient.SplitPensionIncome.B[1] == 0 && mSpouseClient.SplitPensionIncome.B[1] == 0)
                    {
						ProvincialLinkToDependants(mClient, mSpouseClient, FamilyFileList);
					}
				}
			}//EndPhase4
			// Phase 5 covers provincial carryforwards, the TP1 credits and taxes, the tax plan,
			// invoices and audits, and the final TP1 forms.
			if ((Phase & 16) != 0)//5
            {
                if (mSpouseClient == null)
                {
					LogProcedure("CALC PHASE 5");
					// Two different tests apply here. Carryforwards, the plan, the invoice and the
					// reviews need a split value of 0, while the condensed T1 only needs it below
					// 2. With a value of 1, CalcT1Condensed runs but the carryforward steps do
					// not.
					if (mClient.SplitPensionIncome.B[1] == 0)
					{
						ProvincialFinishS11(mClient);
						UnusedTuitonAmountMJ(mClient);
						CalcCarryForwardBalance(mClient);
					}
					if (!(mClient.SplitPensionIncome.B[1] >= 2))
					    CalcT1Condensed(mClient); // After UnusedTuitonAmountMJ
					// The TP1 schedule steps that follow run whatever the split value.
					CalcTP1029Forms(mClient, null);
					CalcTP1ScheduleH(mClient, null);  //! Spouse Disability handled in LinkToDependants()
					ScheduleHTablesSIN(mClient, null);

					CalcTP1ScheduleO(mClient, mSpouseClient);
                    CalcTP1OtherCredits(mClient);
					CalcRL17(mClient);
					CalcRL10Part1(mClient);
					CalcTP1IncometaxPartII(mClient);
					CalcTP1FTC(mClient);
					CalcTP25(mClient);
					CalcTP1IncomeTaxAndContributionsPayable(mClient, mSpouseClient);
					CalcTP1Line431(mClient, null);
					CalcTP77642(mClient);
					CalcRemainingTP22PartII(mClient);
					CalcTP25PartII(mClient);
					CalcScheduleEPartII(mClient, null);
					CalcTP1RemainingIncomeTaxAndContributionsPayable(mClient, mSpouseClient);

                    // Groups as (T1Info[3] below TaxConstants.Age65BirthDate and bit 0x40 on
                    // Schedule Q field 6) or (T1Info[3] at or above it and bit 0x40 on field 15)
                    // or bit 0x40 on RetirementIncomeTransfer field 2. Any of these copies
                    // TP1[168] into field 3.
                    if (mClient.T1Info[3] < TaxConstants.Age65BirthDate && ((int)mClient.TP1ScheduleQ.RF[6] & 0x40) == 0x40 || mClient.T1Info[3] >= TaxConstants.Age65BirthDate && ((int)mClient.TP1ScheduleQ.RF[15] & 0x40) == 0x40 || ((int)mClient.RetirementIncomeTransfer.RF[2] & 0x40) == 0x40)
                        mClient.RetirementIncomeTransfer[3] = mClient.TP1[168];
					if (mClient.SplitPensionIncome.B[1] == 0)
					{
						// Tax plan, invoice, audit and review run only when the split value is 0.
						T12012CalcTaxPlan.CalcPlan(mClient, (T12012Client)null, true);
						CalcInvoice(mClient);
                        AuditT1(mClient, null);
						CalcT1Review(mClient);
					}

					// Schedules C and D and the refund-or-balance step run even when the split
					// value is nonzero.
					CalcTP1ScheduleC(mClient, null);
					CalcTP1ScheduleD(mClient, null);
					CalcTP1RefundOrBalanceDue(mClient, null); // has to be after credit refund balance due calc, and above ScheduleC since it shares l12
					if (mClient.SplitPensionIncome.B[1] == 0)
					{
						CalcTP1RefundOrBalanceTransfer(mClient, null);
						CalcTP1FinishJacket(mClient, null);
						CalcTP1MiscForms(mClient);
						CalcTP1ChildTaxBenefit(mClient, null);
						CalcTP1Instalments(mClient);
						CalcTP1Audit(mClient, null);
						CalcTP1PrintConditions(mClient);  // Needs spouse
						CalcTP1Keying(mClient);
						CalcTP1EFile(mClient);
						CalcTP1Summary(mClient, null);  // Sharing, after SummaryFinancials()
						T1ToTP1Link(mClient);
						CalcTP1Review(mClient); // must be more specific than TransferX and Calc mClient.1 because of RrtpNoQuebec
					}
				}
                else
                {// Coupled Returns
					LogProcedure("CALC PHASE 5 - Coupled returns");
					// Coupled phase 5 repeats the single-path gates, but every test needs both
					// spouses' values, so one spouse's split value can skip a step for both.
					if (mClient.SplitPensionIncome.B[1] == 0 && mSpouseClient.SplitPensionIncome.B[1] == 0)
					{
						ProvincialFinishS11(mClient);
						ProvincialFinishS11(mSpouseClient);						
						UnusedTuitonAmountMJ(mClient);
						UnusedTuitonAmountMJ(mSpouseClient);						
						CalcCarryForwardBalance(mClient);
						CalcCarryForwardBalance(mSpouseClient);
					}
					if (!(mClient.SplitPensionIncome.B[1] >= 2 || mSpouseClient.SplitPensionIncome.B[1] >= 2))
					{
						CalcT1Condensed(mClient); // After UnusedTuitonAmountMJ
						CalcT1Condensed(mSpouseClient); // After UnusedTuitonAmountMJ
					}
					// The TP1029 forms and Schedule H are paired only when both own a business.
					// Otherwise each owner runs them alone.
					if (lOwnBusinessClient && lOwnBusinessSpouse)
						CalcTP1029Forms(mClient, mSpouseClient);
					else
					{
						CalcTP1029Forms(mClient, null);
						CalcTP1029Forms(mSpouseClient, null);
					}
					if (lOwnBusinessClient && lOwnBusinessSpouse)
					{
						CalcTP1ScheduleH(mClient, mSpouseClient);
						// This spouse separation version does not work unless both T1s are calculated at the same time
						ScheduleHTablesSIN(mClient, mSpouseClient);
					}
					else
					{
						if (lOwnBusinessClient)
						{
							CalcTP1ScheduleH(mClient, null);
							// This spouse separation version does not work unless both T1s are calculated at the same time
							ScheduleHTablesSIN(mClient, null);
						}
						if (lOwnBusinessSpouse)
						{
							CalcTP1ScheduleH(mSpouseClient, null);
							// This spouse separation version does not work unless both T1s are calculated at the same time
							ScheduleHTablesSIN(mSpouseClient, null);
						}
					}

					// As in phase 3, the client's step always runs and the spouse's follows only
					// for a business owner.
					CalcTP1ScheduleO(mClient, mSpouseClient);
					if (lOwnBusinessSpouse) CalcTP1ScheduleO(mSpouseClient, mClient);
					CalcTP1OtherCredits(mClient);
					if (lOwnBusinessSpouse) CalcTP1OtherCredits(mSpouseClient);
					CalcRL17(mClient);
					if (lOwnBusinessSpouse) CalcRL17(mSpouseClient);
					CalcRL10Part1(mClient);
					if (lOwnBusinessSpouse) CalcRL10Part1(mSpouseClient);
					CalcTP1IncometaxPartII(mClient);
					if (lOwnBusinessSpouse) CalcTP1IncometaxPartII(mSpouseClient);
					CalcTP1FTC(mClient);
					if (lOwnBusinessSpouse) CalcTP1FTC(mSpouseClient);
					CalcTP25(mClient);
					if (lOwnBusinessSpouse) CalcTP25(mSpouseClient);
					CalcTP1IncomeTaxAndContributionsPayable(mClient, mSpouseClient);
					if (lOwnBusinessSpouse) CalcTP1IncomeTaxAndContributionsPayable(mSpouseClient, mClient);
					CalcTP1Line431(mClient, mSpouseClient);
					CalcTP77642(mClient);
					if (lOwnBusinessSpouse) CalcTP77642(mSpouseClient);
					CalcRemainingTP22PartII(mClient);
					if (lOwnBusinessSpouse) CalcRemainingTP22PartII(mSpouseClient);
					CalcTP25PartII(mClient);
					if (lOwnBusinessSpouse) CalcTP25PartII(mSpouseClient);
					CalcScheduleEPartII(mClient, mSpouseClient);
					if (lOwnBusinessSpouse) CalcScheduleEPartII(mSpouseClient, mClient);
					CalcTP1RemainingIncomeTaxAndContributionsPayable(mClient, mSpouseClient);
					if (lOwnBusinessSpouse) CalcTP1RemainingIncomeTaxAndContributionsPayable(mSpouseClient, mClient);
                    // When any of the six age-dependent or transfer flags is set on either spouse,
                    // both receive the sum of their TP1[168] amounts in RetirementIncomeTransfer
                    // field 3.
                    if (mClient.T1Info[3] < TaxConstants.Age65BirthDate && ((int)mClient.TP1ScheduleQ.RF[6] & 0x40) == 0x40
                        || mClient.T1Info[3] >= TaxConstants.Age65BirthDate && ((int)mClient.TP1ScheduleQ.RF[15] & 0x40) == 0x40
                        || mSpouseClient.T1Info[3] < TaxConstants.Age65BirthDate && ((int)mSpouseClient.TP1ScheduleQ.RF[6] & 0x40) == 0x40
                        || mSpouseClient.T1Info[3] >= TaxConstants.Age65BirthDate && ((int)mSpouseClient.TP1ScheduleQ.RF[15] & 0x40) == 0x40
                        || ((int)mClient.RetirementIncomeTransfer.RF[2] & 0x40) == 0x40
                        || ((int)mSpouseClient.RetirementIncomeTransfer.RF[2] & 0x40) == 0x40)
                        StructUtil.Assign2Values(mClient.RetirementIncomeTransfer, 3, mSpouseClient.RetirementIncomeTransfer, 3, (mClient.TP1[168] + mSpouseClient.TP1[168]));
					if (mClient.SplitPensionIncome.B[1] == 0 && mSpouseClient.SplitPensionIncome.B[1] == 0)
					{
						// A single tax-plan call covers both spouses. Invoice, audit and review
						// then run per spouse.
						T12012CalcTaxPlan.CalcPlan(mClient, mSpouseClient, true);
						CalcInvoice(mClient);
						CalcInvoice(mSpouseClient);
						AuditT1(mClient, mSpouseClient);
						AuditT1(mSpouseClient, mClient);
						CalcT1Review(mClient);
						CalcT1Review(mSpouseClient);

						// Both spouses get the no-GST-claim audit only when neither GST byte 0 is
						// 1, neither T1.B[5] is 1, and the client's GST[17] is below 45,000.00.
						// For example, 44,999.99 qualifies and 45,000.00 does not. The spouse's
						// GST[17] is not tested.
						if (mClient.GST.B[0] != 1
							&& mSpouseClient.GST.B[0] != 1
							&& mClient.T1.B[5] != 1
							&& mSpouseClient.T1.B[5] != 1
							&& mClient.GST[17] < 45000.00M)
						{ // Because NoSelfEmployed' flag only use on Calc passes 3 and up
							mClient.AddAudit(T12012Main.adNoGSTClaim); 
							mSpouseClient.AddAudit(T12012Main.adNoGSTClaim);
						}
					}

                    if (lOwnBusinessClient && lOwnBusinessSpouse)
                        CalcTP1ScheduleC(mClient, mSpouseClient);
                    else
                    {
                        CalcTP1ScheduleC(mClient, null);
                        CalcTP1ScheduleC(mSpouseClient, null);
                    }
                    // Schedule D and the refund-or-balance step run in both directions whatever
                    // the business flags.
                    CalcTP1ScheduleD(mClient, mSpouseClient);
                    CalcTP1ScheduleD(mSpouseClient, mClient);
                    CalcTP1RefundOrBalanceDue(mClient, mSpouseClient); // has to be after credit refund balance due calc, and above ScheduleC since it shares l12
                    CalcTP1RefundOrBalanceDue(mSpouseClient, mClient);
                    if (mClient.SplitPensionIncome.B[1] == 0 && mSpouseClient.SplitPensionIncome.B[1] == 0)
                    {
                        CalcTP1RefundOrBalanceTransfer(mClient, mSpouseClient);
                        CalcTP1FinishJacket(mClient, mSpouseClient);
                        CalcTP1FinishJacket(mSpouseClient, mClient);
                        CalcTP1MiscForms(mClient);
                        CalcTP1MiscForms(mSpouseClient);

                        CalcTP1ChildTaxBenefit(mClient, mSpouseClient);
                        CalcTP1ChildTaxBenefit(mSpouseClient, mClient);
                        CalcTP1Instalments(mClient);
                        CalcTP1Instalments(mSpouseClient);
                        CalcTP1Audit(mClient, mSpouseClient);
                        CalcTP1Audit(mSpouseClient, mClient);
                        CalcTP1PrintConditions(mClient); // Needs spouse
                        CalcTP1PrintConditions(mSpouseClient);
                        CalcTP1Keying(mClient);
                        CalcTP1Keying(mSpouseClient);
                        CalcTP1EFile(mClient);
                        CalcTP1EFile(mSpouseClient);
                        CalcTP1Summary(mClient, mSpouseClient);  // Sharing, after SummaryFinancials()
                        CalcTP1Summary(mSpouseClient, mClient);  // Sharing, after SummaryFinancials()
                        CalcTP1Review(mClient); // Needs spousedebugging
                        CalcTP1Review(mSpouseClient);

                        // When both own a business, each spouse's TP1 summary field 120 is the sum
                        // of both spouses' field 105.
                        if (lOwnBusinessClient && lOwnBusinessSpouse)
                        {
                            mClient.TP1TaxSummary[0][120] = mClient.TP1TaxSummary[0][105] + mSpouseClient.TP1TaxSummary[0][105];
                            mSpouseClient.TP1TaxSummary[0][120] = mSpouseClient.TP1TaxSummary[0][105] + mClient.TP1TaxSummary[0][105];
                        }
                        T1ToTP1Link(mClient);
                        T1ToTP1Link(mSpouseClient);
                    }
				}
			}//EndPhase5

            // Recheck, run only when phase 2 was requested and Recurse is true. The
            // non-short-circuit & still evaluates both sides, which only read values.
            if ((Phase & 2) != 0 & Recurse)//6
            {
                // Convert.ToByte turns the bool into 1 or 0, and a T1Calc.B[1] that differs from
                // it sets the flag. For example, with T1Info.B[28] = 2 the expected byte is 1, so
                // a T1Calc.B[1] of 0 triggers a rerun.
                bool lResidencyFlag6 = mClient != null && !(mClient.T1Calc.B[1] == (System.Convert.ToByte(mClient.T1Info.B[28] != 3
                    && !(mClient.T1Info.B[28] == 1 && mClient.NonResident.PeekR(3) < 90))));
                if (mSpouseClient != null && !lResidencyFlag6) // If client already forced to True, don't bother
                    lResidencyFlag6 = !(mSpouseClient.T1Calc.B[1] == (System.Convert.ToByte(mSpouseClient.T1Info.B[28] != 3
                    && !(mSpouseClient.T1Info.B[28] == 1 && mSpouseClient.NonResident.PeekR(3) < 90))));
                // Taxable capital gains on either spouse also trigger the rerun.
                bool lCGFlag = CheckTaxableCapitalGains(mClient);
                if (mSpouseClient != null && !lCGFlag) // If client already forced to True, don't bother
                    lCGFlag = CheckTaxableCapitalGains(mSpouseClient);
                if (lResidencyFlag6 || lCGFlag)
                {
                    // The rerun uses the same Phase with Recurse false, with Debugging off on both
                    // spouses, so it neither logs nor reaches this recheck again.
                    mClient.Debugging = false;
                    if (mSpouseClient!=null)
                        mSpouseClient.Debugging = false;
                    T1Calculate(T1File, Phase, FamilyFileList, false);
                }
            }//EndPhase6
        }

    }
}
