/*
 * Carries last year's rental (T776) and business auto groups into the current-year client. It also
 * copies free-form notes and prepares the current-year snapshot. CalcCarryForward_PreConversion
 * copies notes, builds the snapshot from last year, then moves check marks and attachments.
 * DoTT776 walks last year's T776 copies and either rebuilds each one in this year's client or
 * deletes its snapshot combination, attachments and checklist. For the taxpayer it adds new
 * copies; for the spouse it fills copies that already exist, in the same order. DoBusinessAuto
 * adds one AutoBusiness copy per prior-year copy and fills its allocation, lease and CCA rows
 * through DoBusinessAutoCCA and GetPriorYearRate.
 */
using System;
using Intuit.Tax.Engine.Field;
using Intuit.Tax.Engine.File;
using ProFileTL.Client;
using ProFileTL.Field;
using ProFileTL.FormSet;
using ProFileTL.Group;
using ProFileTL.Form;
using ProFileTL.Snapshot;
using ProFileTL.Util;
using ProFileTL;
using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.ProfileSupport;
using Intuit.Tax.Engine.Client;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.Canada.T12011.Client;
using Intuit.Tax.Canada.T12011.Module;
using Intuit.Tax.Canada.T1.Util;

namespace Intuit.Tax.Canada.T12011.CarryForward
{
    //------------------------------------------------------
    /// <summary>
    /// Factors responsible for the part of the carry forward of the profile.
    /// Handles the section which are long, so as not to clutter ccp.
    /// </summary>
    //------------------------------------------------------
    internal static partial class T12010ProfileCarryForward
    {
        //==============================================================
        public static void CheckT776(T12011Client T1Client, T12011Client T1Spouse)
        {
            // Local Variables
            //
            int FirstCopy;

            // The scan only runs when a spouse client is passed; with no spouse the method returns
            // without touching either client.
            if (T1Spouse != null)
            {

                // Walks the client's T776 copy indices from the highest down to zero, testing the
                // spouse's T776 copy at the same index for the tChanged bit in its combination
                // change flags.
                for (FirstCopy = T1Client.T776.CopyCount - 1; FirstCopy >= 0; FirstCopy--)
                {
                    if ((((FieldFlags)T1Spouse.T776.CombinationChanges(FirstCopy)) & FieldFlags.tChanged) != 0)
                    {
                    }
                }
            }
        }

        //--------------------------------------------------------------
        public static void DoTT776_DoT776Info(TSingleGroup AT776, ISingleGroup LastYearT776)
        {
            // Copies the identifying text fields 6, 7, 8 and 14, the real fields handled by
            // CopyReals with argument 32, and byte 3 from the prior-year copy. DoTT776 calls this
            // for both the taxpayer and the spouse, so each side gets the same header values.
            AT776.S[6] = LastYearT776.S[6];
            AT776.S[7] = LastYearT776.S[7];
            AT776.S[8] = LastYearT776.S[8];
            AT776.S[14] = LastYearT776.S[14];
            // The real-field copy goes through the shared T1TaxUtil helper rather than
            // field-by-field assignment, so the range it covers is whatever that helper does with
            // 32.
            T1TaxUtil.CopyReals(AT776, LastYearT776, 32);
            AT776.B[3] = LastYearT776.B[3];
        }



        //==============================================================

        public static void DoTT776
        (
        T12011Client T1Client, T12011Client T1Spouse,
        IGPClient LastYear, IGPClient LastYearSpouse,
        ISnapShot ASnapShot, Boolean TaxPayer, Boolean Coupled
        )
        {
            //Local Variables
            TSingleGroup AT776;
            ISingleGroup AT776LessThanOne;
            IMultiSingle LastYearT776;
            IMultiExpanding LastYearT176Owners;
            IMultiExpanding LastYearT7765Year;
            IMultiExpanding LastYearT776IncomeTable;
            IMultiExpanding LastYearT776OtherExpenses;
            IMultiExpanding LastYearT776CCAClass;
            ISingleGroup TP1Calc;
            IMultiSingle LastYearTP128Client;
            IMultiExpanding LastYearTP1285Year;
            IMultiSingle LastYearTP128;
            TSingleGroup TP128;
            TSingleGroup TP128Client;
            ISingleGroup TP128Last;
            ISingleGroup TP128ClientLast;
            IMultiExpanding LastYearT776CCAAsset;
            //
            IMultiExpanding OwnersSection = null;
            IMultiExpanding CCAClassSection = null;
            IMultiExpanding CCAAssetSection = null;
            // The spouse's prior-year owners, CCA class and CCA asset sections are only looked up
            // when a last-year spouse file exists. Otherwise they stay null and the owners and CCA
            // calls below fall back to the client's own sections.
            if (LastYearSpouse != null)
            {
                OwnersSection = (IMultiExpanding)LastYearSpouse.GetGroup("T776Owners");
                CCAClassSection = (IMultiExpanding)LastYearSpouse.GetGroup("T776CCAClass");
                CCAAssetSection = (IMultiExpanding)LastYearSpouse.GetGroup("T776CCAAsset");
            }

            //Intializ the Varaibles

            LastYearT776 = (IMultiSingle)LastYear.GetGroup("T776");
            LastYearT176Owners =
                (IMultiExpanding)LastYear.GetGroup("T776Owners");
            LastYearT7765Year = (IMultiExpanding)LastYear.GetGroup("T7765Year");
            LastYearT776IncomeTable = (IMultiExpanding)LastYear.GetGroup("T776IncomeTable");
            LastYearT776OtherExpenses = (IMultiExpanding)LastYear.GetGroup("T776OtherExpenses");
            LastYearT776CCAClass = (IMultiExpanding)LastYear.GetGroup("T776CCAClass");
            TP1Calc = (ISingleGroup)LastYear.GetGroup("TP1Calc");
            LastYearTP128Client = (IMultiSingle)LastYear.GetGroup("TP128Client");
            LastYearTP1285Year = (IMultiExpanding)LastYear.GetGroup("TP1285Year");
            LastYearTP128 = (IMultiSingle)LastYear.GetGroup("TP128");
            LastYearT776CCAAsset = (IMultiExpanding)LastYear.GetGroup("T776CCAAsset");

            //Loop through the Last Year's T776 Groups to see if anything is to be moved to the new year.

            Int32 j = 0;
            // i walks every prior-year T776 copy in order, while j tracks the current-year copy or
            // snapshot combination that the i-th copy maps to. The two only differ after a copy
            // has been dropped.
            for (Int32 i = 0; i < LastYearT776.CopyCount; i++)
            {
                // A copy is a candidate only when field 2 matches TaxDates[2] and byte 0 is zero.
                // It is then carried only if field 31 or field 59 is positive; every other copy
                // falls through to the deletions at the bottom of the loop.
                AT776LessThanOne = LastYearT776[i];

                //
                if (AT776LessThanOne[2] == TaxDates[2]
                    && AT776LessThanOne.B[0] == 0)
                {
                    if (AT776LessThanOne[31] > 0
                        || AT776LessThanOne[59] > 0
                        )
                    {
                        // The taxpayer pass creates brand-new current-year copies. The spouse pass
                        // reuses copy j, which relies on the spouse's T776 already holding a copy
                        // for each carried prior-year copy in the same order.
                        if (TaxPayer)
                        {
                            // AddCombination with cArraySort returns the index of the new copy.
                            // Every related expanding group below (owners, 5-year, income,
                            // expenses, CCA, TP128) is then addressed by that copy's CopyNo, so
                            // all pieces of one property stay linked.
                            AT776 = T1Client.T776[T1Client.T776.AddCombination(FieldFlags.cArraySort)];
                            TExpandingGroup AT776OwnersGroup = T1Client.T776Owners[AT776.CopyNo];
                            IExpandingGroup LastYearT776OwnersGroup = LastYearT176Owners[i];
                            //
                            AT776.B[5] = (byte)eT776YearEnd.YearEnd;
                            //
                            DoTT776_DoT776Info(AT776, AT776LessThanOne);
                            //
                            DoBusinessComparative
                                (
                                    T1Client.T7765Year[AT776.CopyNo],
                                    LastYearT7765Year[i],
                                    false
                                );
                            //////////
                            if (T1Spouse == null)
                                DoBusinessOwnersTables
                                    (AT776OwnersGroup, null, LastYearT776OwnersGroup, null, null);
                            else
                            {
                                // The spouse's owners group for the same copy number is switched
                                // to cExecCalc before DoBusinessOwnersTables writes into it. The
                                // prior-year spouse owners group is passed only when the spouse's
                                // last-year sections were loaded.
                                T1Spouse.T776Owners[AT776.CopyNo].ChangeMode = FieldFlags.cExecCalc;
                                DoBusinessOwnersTables
                                    (
                                        AT776OwnersGroup,
                                        T1Spouse.T776Owners[AT776.CopyNo],
                                        LastYearT776OwnersGroup,
                                        OwnersSection != null ? OwnersSection[i] : null,
                                        null
                                    );
                            }
                            //
                            T1TaxUtil.CopyExpandableTable
                                (
                                    T1Client.T776IncomeTable[AT776.CopyNo],
                                    LastYearT776IncomeTable[i],
                                    new Int32[] { 0 },
                                    new int[] { 0, 1, 2, 3 },
                                    new int[] { }
                                );
                            T1TaxUtil.CopyExpandableTable
                                (
                                    T1Client.T776OtherExpenses[AT776.CopyNo],
                                    LastYearT776OtherExpenses[i],
                                    new int[] { },
                                    new int[] { 0 },
                                    new int[] { }
                                );

                            // The CCA source switches to the spouse's prior-year CCA sections when
                            // a spouse exists and owner row 0 had a zero share while owner row 1
                            // had a positive one. For example, shares 0 and 100 take the spouse's
                            // tables; shares 50 and 50 keep the client's own.
                            if (T1Spouse != null && LastYearSpouse != null
                                && LastYearT776OwnersGroup.Group(0).R[0] == 0
                                && LastYearT776OwnersGroup.Group(1).R[0] > 0)
                                ProFileCCACarryForward
                                    (
                                        T1Client,
                                        T1Client.T776CCAClass[AT776.CopyNo],
                                        T1Client.T776CCAAsset[AT776.CopyNo],
                                        CCAClassSection[i],
                                        CCAAssetSection[i],
                                        true,
                                        LastYearT776[i].R[2]
                                    );
                            else
                                ProFileCCACarryForward
                                    (
                                    T1Client,
                                    T1Client.T776CCAClass[AT776.CopyNo],
                                    T1Client.T776CCAAsset[AT776.CopyNo],
                                    LastYearT776CCAClass[i],
                                    LastYearT776CCAAsset[i],
                                    true,
                                    LastYearT776[i].R[2]
                                    );
                            //
                            if (TP1Calc.B[2] > 0)
                            {
                                TP128 = T1Client.TP128[AT776.CopyNo];
                                TP128Client = T1Client.TP128Client[AT776.CopyNo];
                                TP128Last = LastYearTP128[i];
                                TP128ClientLast = LastYearTP128Client[i];
                                TP128.AssignS(8, TP128Last, 8);
                                TP128.AssignS(9, TP128Last, 9);
                                TP128.AssignS(10, TP128Last, 10);
                                TP128Client.AssignS(4, TP128ClientLast, 4);
                                DoBusinessComparative
                                        (
                                            T1Client.TP1285Year[AT776.CopyNo],
                                            LastYearTP1285Year[i],
                                            false
                                        );
                            }
                        }
                        else
                        {
                            // In the spouse pass the current-year copy is found by position j, not
                            // created, and every target group is put in cExecCalc mode before it
                            // is written.
                            AT776 = T1Client.T776[j];
                            AT776.ChangeMode = FieldFlags.cExecCalc;
                            //
                            DoTT776_DoT776Info(AT776, AT776LessThanOne);
                            T1Client.T776IncomeTable[AT776.CopyNo].ChangeMode = FieldFlags.cExecCalc;
                            //
                            T1TaxUtil.CopyExpandableTable
                                (
                                    T1Client.T776IncomeTable[AT776.CopyNo],
                                    LastYearT776IncomeTable[i],
                                    new Int32[] { 0 },
                                    new int[] { 0, 1, 2, 3 },
                                    new int[] { }
                                );
                            T1Client.T776OtherExpenses[AT776.CopyNo].ChangeMode = FieldFlags.cExecCalc;
                            T1TaxUtil.CopyExpandableTable
                                (
                                    T1Client.T776OtherExpenses[AT776.CopyNo],
                                    LastYearT776OtherExpenses[i],
                                    new int[] { },
                                    new int[] { 0 },
                                    new int[] { }
                                );
                            //
                            if ((LastYearT176Owners[i].Group(0)[0] > 0)
                                && (AT776LessThanOne.B[3] == 1)
                                )
                            {
                                T1Client.T776CCAClass[AT776.CopyNo].ChangeMode = FieldFlags.cExecCalc;
                                T1Client.T776CCAAsset[AT776.CopyNo].ChangeMode = FieldFlags.cExecCalc;
                                ProFileCCACarryForward
                                    (
                                    T1Client,
                                    T1Client.T776CCAClass[AT776.CopyNo],
                                    T1Client.T776CCAAsset[AT776.CopyNo],
                                    LastYearT776CCAClass[i],
                                    LastYearT776CCAAsset[i],
                                    TP1Calc.B[2] > 0,
                                    LastYearT776[i].R[2]
                                    );
                                //
                                for (Int32 k = 0; k < T1Client.T776CCAClass[AT776.CopyNo].GroupCount; k++)
                                {
                                    TSingleGroup AT776CCAClass = T1Client.T776CCAClass[AT776.CopyNo][k];
                                    if (AT776CCAClass[0] == 10 || AT776CCAClass[0] == 10.1M)
                                    {
                                        if (AT776CCAClass[1] > 0)
                                        {
                                            AT776CCAClass.AppendMemo(OFDType.OFDMemo, 1, T1Client.ResourceStrings[T12011Main.mstRentalCCACarryforward], false);
                                        }
                                    }
                                }
                            }
                            //
                            AT776.B[5] = (byte)eT776YearEnd.YearEnd;
                            TExpandingGroup MovedT7765 = T1Client.T7765Year[AT776.CopyNo];
                            MovedT7765.ChangeMode = FieldFlags.cExecCalc;
                            DoBusinessComparative
                                (MovedT7765,
                                 LastYearT7765Year[i],
                                false
                                );
                            // The same TP128 copies as the taxpayer pass, but each target group is
                            // switched to cExecCalc first.
                            if (TP1Calc.B[2] > 0)
                            {
                                TP128 = T1Client.TP128[AT776.CopyNo];
                                TP128Client = T1Client.TP128Client[AT776.CopyNo];
                                TP128.ChangeMode = FieldFlags.cExecCalc;
                                TP128Client.ChangeMode = FieldFlags.cExecCalc;
                                TP128Last = LastYearTP128[i];
                                TP128ClientLast = LastYearTP128Client[i];
                                TP128.AssignS(8, TP128Last, 8);
                                TP128.AssignS(9, TP128Last, 9);
                                TP128.AssignS(10, TP128Last, 10);
                                TP128Client.AssignS(4, TP128ClientLast, 4);
                                TExpandingGroup MovedTP1285 = T1Client.TP1285Year[AT776.CopyNo];
                                MovedTP1285.ChangeMode = FieldFlags.cExecCalc;
                                DoBusinessComparative
                                        (
                                            MovedTP1285,
                                            LastYearTP1285Year[i],
                                            false
                                        );
                            }
                        }
                        // Counts every carried copy so j keeps pointing at the next this-year T776
                        // slot; each carried copy moves j by one.
                        j++;
                        continue;
                    }

                }

                // Reached only for a prior-year copy that is not carried. It removes snapshot
                // combination j, then that copy's attachments and checklist. j is not advanced, so
                // with copies 0 carried, 1 dropped and 2 carried: i=0 gives j=1; i=1 deletes at 1;
                // i=2 is handled at j=1 and leaves j=2.
                ASnapShot.DeleteCombination((Int16)T1Client.T776.CombinationID, Convert.ToInt16(j));
                T1Client.DeleteCombinationAttachments(T1Client.T776.CombinationID, j);
                T1Client.DeleteCombinationCheckList((int)T1Client.T776.CombinationID, Convert.ToInt16(j));

            }

        }

        //==============================================================
        public static Decimal GetPriorYearRate(
                                                Byte Province,
                                                Decimal LastYearCCAForTheYear,
                                                Boolean QuebecResident)
        {
            Decimal CSource;
            // Returns a fixed percentage of the amount passed in, chosen by the province byte. For
            // an input of 1000: cON, cNS or cSK give 35; cQC gives 20 when QuebecResident is true
            // and 15 otherwise; any other province gives 15.
            switch ((Intuit.Tax.ProfileSupport.Province.T1Province)Province)
            {
                case Intuit.Tax.ProfileSupport.Province.T1Province.cON:
                case Intuit.Tax.ProfileSupport.Province.T1Province.cNS:
                case Intuit.Tax.ProfileSupport.Province.T1Province.cSK:

                    CSource = LastYearCCAForTheYear * .035M;
                    break;

                case Intuit.Tax.ProfileSupport.Province.T1Province.cQC:
                    if (QuebecResident)
                    {
                        // For Quebec residents the two percentages are added, so the result is 2%
                        // of the input; the non-resident branch keeps only the 1.5% part.
                        CSource = LastYearCCAForTheYear * .015M + LastYearCCAForTheYear * .005M;
                    }
                    else
                    {
                        CSource = LastYearCCAForTheYear * .015M;
                    }

                    break;

                default:
                    CSource = LastYearCCAForTheYear * .015M;
                    break;
            }

            return CSource;
        }
        //==============================================================
        /// <summary>
        /// Does the business auto cca.
        /// </summary>
        public static void DoBusinessAutoCCA(
                                              TExpandingGroup CurrentBusAutoCCAGroup,
                                              IExpandingGroup LastYearBusAutoCCAGroup,
                                              IMultiExpanding TP59AutoCCA,
                                              Byte Province,
                                              Boolean SetRate,
                                              Boolean QuebecResident
                                            )
        {
            //local
            TSingleGroup CurrentAutoCCA;
            ISingleGroup CurrentAutoCCALast;
            //
            for (Int32 GroupIndex = 0; GroupIndex < LastYearBusAutoCCAGroup.GroupCount; GroupIndex++)
            {
                // Each prior-year auto CCA row is visited once, and only rows whose field 10 is
                // positive produce a current-year row. Rows with zero or negative field 10 are
                // skipped, so an empty prior table adds nothing.
                CurrentAutoCCALast = LastYearBusAutoCCAGroup.Group(GroupIndex);
                if (CurrentAutoCCALast[10] > 0)
                {
                    // GetBlank appends a new row to the current CCA table. Field 0 and field 12
                    // are copied directly, and field 13 receives the prior row's NCSum over 13 and
                    // 22.
                    CurrentAutoCCA = CurrentBusAutoCCAGroup.GetBlank();
                    CurrentAutoCCA[0] = CurrentAutoCCALast[0];
                    CurrentAutoCCA[12] = CurrentAutoCCALast[12];
                    CurrentAutoCCA[13] = CurrentAutoCCALast.NCSum(13, 22);
                    // The prior row's field 10 becomes the opening value in field 2 of the new
                    // row.
                    CurrentAutoCCA[2] = CurrentAutoCCALast[10];
                    // When SetRate is true, field 14 is the province percentage of prior field 20,
                    // passed through MathUtil.CDollar. For example, 2000 in an Ontario file gives
                    // 70 before rounding. When SetRate is false, field 14 is forced to zero.
                    if (SetRate)
                    {
                        CurrentAutoCCA[14] = MathUtil.CDollar(GetPriorYearRate(Province, CurrentAutoCCALast[20], QuebecResident));
                    }
                    else
                    {
                        CurrentAutoCCA[14] = 0;
                    }
                }
            }
        }
        #region Old Business

        //==============================================================
        public static void DoBusinessAuto(T12011Client ThisYear, IGPClient LastYear, Boolean LeastYearSpouseExists)
        {
            //Local Variable
            ISingleGroup LastYearAutoBusLT1;
            IMultiExpanding LastYearAutoAllocationBusiness;
            IMultiExpanding LastYearAutoBusinessCCA;
            IMultiSingle LastYearAutoBusiness;
            IMultiExpanding LastYearAutoBusinessLease;
            IMultiExpanding LastYearT2125OtherAmountsDeductible;
            IMultiSingle LastYearT2125Client;
            IMultiExpanding LastYearT2042OtherAmountsDeductible;
            IMultiSingle LastYearT2042Client;
            IMultiExpanding LastYearT2121OtherAmountsDeductible;
            IMultiSingle LastYearT2121Client;
            IMultiExpanding LastYearT1164OtherAmountsDeductible;
            IMultiSingle LastYearT1164Client;
            ISingleGroup LastYearT1Info;
            ISingleGroup gst370;
            IMultiExpanding LastTP59AutoCca;
            ISingleGroup CorpAuto;
            //

            //Intializ the Variables
            TSingleGroup CurrentAutoBus;
            TExpandingGroup CurrentAutoBusAllocation;
            TExpandingGroup CurrentAutoBusCCAGroup;
            //            
            LastYearAutoBusiness = (IMultiSingle)LastYear.GetGroup("AutoBusiness");
            LastYearAutoAllocationBusiness = (IMultiExpanding)LastYear.GetGroup("AutoAllocationBusiness");
            LastYearAutoBusinessCCA = (IMultiExpanding)LastYear.GetGroup("AutoBusinessCCA");
            LastYearAutoBusinessLease = (IMultiExpanding)LastYear.GetGroup("AutoBusinessLease");
            LastYearT2125OtherAmountsDeductible = (IMultiExpanding)LastYear.GetGroup("T2125OtherAmountsDeductible");
            LastYearT2125Client = (IMultiSingle)LastYear.GetGroup("T2125Client");
            LastYearT2042OtherAmountsDeductible = (IMultiExpanding)LastYear.GetGroup("T2042OtherAmountsDeductible");
            LastYearT2042Client = (IMultiSingle)LastYear.GetGroup("T2042Client");
            LastYearT2121OtherAmountsDeductible = (IMultiExpanding)LastYear.GetGroup("T2121OtherAmountsDeductible");
            LastYearT2121Client = (IMultiSingle)LastYear.GetGroup("T2121Client");
            LastYearT1164OtherAmountsDeductible = (IMultiExpanding)LastYear.GetGroup("T1164OtherAmountsDeductible");
            LastYearT1164Client = (IMultiSingle)LastYear.GetGroup("T1164Client");
            LastYearT1Info = (ISingleGroup)LastYear.GetGroup("T1Info");
            gst370 = (ISingleGroup)LastYear.GetGroup("GST370");
            LastTP59AutoCca = (IMultiExpanding)LastYear.GetGroup("TP59AutoCCA");
            CorpAuto = (ISingleGroup)LastYear.GetGroup("VD358");

            // Every prior-year AutoBusiness copy produces a new current-year copy, with no filter;
            // the allocation, CCA and lease groups are then addressed by the new copy's CopyNo.
            for (int i = 0; i < LastYearAutoBusiness.CopyCount; i++)
            {
                LastYearAutoBusLT1 = LastYearAutoBusiness[i];
                IExpandingGroup LastYearCurAutoBusLT1 = LastYearAutoAllocationBusiness[i];
                IExpandingGroup LastYearCurAutoBusCCA = LastYearAutoBusinessCCA[i];
                CurrentAutoBus = ThisYear.AutoBusiness[ThisYear.AutoBusiness.AddCombination(FieldFlags.cArraySort)];
                CurrentAutoBusAllocation = ThisYear.AutoAllocationBusiness[CurrentAutoBus.CopyNo];
                CurrentAutoBusCCAGroup = ThisYear.AutoBusinessCCA[CurrentAutoBus.CopyNo];
                //
                CurrentAutoBus.S[0] = LastYearAutoBusLT1.S[0];
                CurrentAutoBus.S[1] = LastYearAutoBusLT1.S[1];
                CurrentAutoBus.S[2] = LastYearAutoBusLT1.S[2];
                // The date starts at StartOfTaxYear and is combined through CFindMinList with the
                // field-4 date of each allocation row whose share and date are both positive. If
                // no row qualifies, it stays at StartOfTaxYear.
                Decimal MinLSpouseLessDate = T12011Client.TaxConstants.StartOfTaxYear;
                //Find minimum leap date for spouse input.
                for (Int32 GroupIndex = 0; GroupIndex < LastYearCurAutoBusLT1.GroupCount; GroupIndex++)
                {
                    ISingleGroup CurLastYearCurAutoBusLT1 = LastYearCurAutoBusLT1[GroupIndex];
                    if (CurLastYearCurAutoBusLT1.R[0] > 0 && CurLastYearCurAutoBusLT1.R[4] > 0)
                    {
                        MinLSpouseLessDate = MathUtil.CFindMinList(CurLastYearCurAutoBusLT1.R[4], MinLSpouseLessDate);
                    }
                }

                // The allocation date depends on how many owner rows have a positive share. With
                // exactly one, it is that row's own field-4 date, even if zero. Once a second such
                // row is seen, it is replaced by the combined date from the loop above.
                Int32 NonZeroOwners = 0;
                Decimal MinLSpouseLessDateAllocation = 0;
                //
                for (Int32 GroupIndex = 0; GroupIndex < LastYearCurAutoBusLT1.GroupCount; GroupIndex++)
                {
                    if (LastYearCurAutoBusLT1.Group(GroupIndex).R[0] > 0)
                    {
                        NonZeroOwners++;
                        if (NonZeroOwners == 1)
                        {
                            MinLSpouseLessDateAllocation = LastYearCurAutoBusLT1.Group(GroupIndex).R[4];
                        }
                        else
                        {
                            MinLSpouseLessDateAllocation = MinLSpouseLessDate;
                        }

                        // Each positive-share owner row becomes a new allocation row that keeps
                        // the owner text, the share, and a field 3 set to the prior field-4 value
                        // plus one. Zero-share rows are not carried.
                        TSingleGroup CurrentAutoBusAllocationGroup = CurrentAutoBusAllocation.GetBlank();
                        CurrentAutoBusAllocationGroup.S[0] = LastYearCurAutoBusLT1.Group(GroupIndex).S[0];
                        CurrentAutoBusAllocationGroup[0] = LastYearCurAutoBusLT1.Group(GroupIndex).R[0];
                        CurrentAutoBusAllocationGroup[3] = LastYearCurAutoBusLT1.Group(GroupIndex).R[4] + 1;
                        //
                        if (LastYearCurAutoBusLT1.Group(GroupIndex).BF[0] == FieldFlags.tOverride)
                        {
                            CurrentAutoBusAllocationGroup.B[0] = LastYearCurAutoBusLT1.Group(GroupIndex).B[0];
                            CurrentAutoBusAllocationGroup.AndOrBF(0, FieldFlags.tAll,
                                FieldFlags.tOverride);
                            //
                        }
                    }
                }

                // Lease data and fields 70–71 are only considered when at least one owner row was
                // carried and the prior lease table has rows; only the first lease row is read.
                if (NonZeroOwners > 0)
                {

                    if (LastYearAutoBusinessLease[i].GroupCount > 0)
                    {
                        // The lease row is carried only when its field 2 is later than the
                        // allocation date. The current table is then set to exactly one row, and
                        // fields 1, 2 and 6 are copied.
                        ISingleGroup LastYearLeaseGroup =
                            LastYearAutoBusinessLease[i].Group(0);
                        //
                        if (LastYearLeaseGroup[2] > MinLSpouseLessDateAllocation)
                        {
                            TExpandingGroup AutoBusLease = ThisYear.AutoBusinessLease[CurrentAutoBus.CopyNo];
                            AutoBusLease.GroupCount = 1;
                            TSingleGroup CurrentBusLease = AutoBusLease[0];
                            CurrentBusLease[1] = LastYearLeaseGroup[1];
                            CurrentBusLease[2] = LastYearLeaseGroup[2];
                            CurrentBusLease[6] = LastYearLeaseGroup[6];

                            // When the prior lease row's byte 0 is 3, field 4 is the slip totals
                            // of fields 4 and 40 across the lease table; otherwise it is the row's
                            // own field 4 plus field 40.
                            if (LastYearLeaseGroup.B[0] == 3)
                            {
                                CurrentBusLease[4] = LastYearAutoBusinessLease[i].SumSlips(4)
                                                     + LastYearAutoBusinessLease[i].SumSlips(40);
                            }
                            else
                            {
                                CurrentBusLease[4] = LastYearLeaseGroup[4] + LastYearLeaseGroup[40];
                            }

                        }

                        // Fields 70 and 71 are carried as a pair when field 71 is later than the
                        // combined owner date. This check does not depend on whether the lease row
                        // itself was carried.
                        if (LastYearAutoBusLT1[71] > MinLSpouseLessDate)
                        {
                            CurrentAutoBus[70] = LastYearAutoBusLT1[70];
                            CurrentAutoBus[71] = LastYearAutoBusLT1[71];
                        }

                    }

                }

                //check if social purpose exists.
                Boolean SocialPurpose = false;
                // SocialPurpose turns true when the first prior CCA row links to the other-amounts
                // copy of a form whose client flag is 1. Forms are searched in order T2125, T2121,
                // T2042, then T1164, and each later search runs only if no earlier one matched.
                if (LastYearCurAutoBusCCA.GroupCount > 0)
                {
                    // The client group is indexed with the other-amounts copy index, so both
                    // groups are read as parallel copy lists. The loop keeps running after a
                    // match, which leaves the result unchanged.
                    for (Int32 AutoCopyIndex = 0; AutoCopyIndex < LastYearT2125OtherAmountsDeductible.CopyCount; AutoCopyIndex++)
                    {
                        if (LastYearT2125Client[AutoCopyIndex].B[1] == 1)
                        {
                            if (LastYearCurAutoBusCCA.Group(0).FindLinkISingle(LastYearT2125OtherAmountsDeductible[AutoCopyIndex]) != null)
                            {
                                SocialPurpose = true;
                            }
                        }
                    }

                    if (!SocialPurpose)
                    {
                        for (Int32 AutoCopyIndex = 0; AutoCopyIndex < LastYearT2121OtherAmountsDeductible.CopyCount; AutoCopyIndex++)
                        {
                            if (LastYearT2121Client[AutoCopyIndex].B[1] == 1)
                            {
                                if (LastYearCurAutoBusCCA.Group(0).FindLinkISingle(LastYearT2121OtherAmountsDeductible[AutoCopyIndex]) != null)
                                {
                                    SocialPurpose = true;
                                }
                            }
                        }

                        //Do the Farming Guys also
                        if (!SocialPurpose)
                        {
                            for (Int32 AutoCopyIndex = 0; AutoCopyIndex < LastYearT2042OtherAmountsDeductible.CopyCount; AutoCopyIndex++)
                            {
                                if (LastYearT2042Client[AutoCopyIndex].B[1] == 1)
                                {
                                    if (LastYearCurAutoBusCCA.Group(0).FindLinkISingle(LastYearT2042OtherAmountsDeductible[AutoCopyIndex]) != null)
                                    {
                                        SocialPurpose = true;
                                    }
                                }
                            }

                        }

                        //Nt Entite
                        if (!SocialPurpose)
                        {
                            // For T1164 the flag tested is byte 0 of the client copy, not byte 1
                            // as for the other three forms.
                            for (Int32 AutoCopyIndex = 0; AutoCopyIndex < LastYearT1164OtherAmountsDeductible.CopyCount; AutoCopyIndex++)
                            {
                                if (LastYearT1164Client[AutoCopyIndex].B[0] == 1)
                                {
                                    if (LastYearCurAutoBusCCA.Group(0).FindLinkISingle(LastYearT1164OtherAmountsDeductible[AutoCopyIndex]) != null)
                                    {
                                        SocialPurpose = true;
                                    }
                                }
                            }
                        }

                    }

                }

                // Province comes from T1Info byte 11. The rate is set when a social-purpose link
                // was found or GST370 fields 31–33 sum above zero. The Quebec-resident flag is
                // true only when T1Info byte 28 is zero and VD358 field 12 is positive.
                DoBusinessAutoCCA(
                                    CurrentAutoBusCCAGroup,
                                     LastYearCurAutoBusCCA,
                                     LastTP59AutoCca,
                                      LastYearT1Info.B[11],
                                      SocialPurpose || gst370.NCSum(31, 33) > 0,
                                      (LastYearT1Info.B[28] == 0 && CorpAuto[12] > 0)

                                   );

            }

        }
        #endregion Old Business

        //---------------------------------------------------------------

        public static void CalcCarryForward_LoadNotes(T12011Client ThisYear, IGPClient LastYear)
        {
            TFieldRef AFieldRef = new TFieldRef();

            // Notes are only carried when the free-form notes option is checked in this year's
            // form set; otherwise nothing is read from last year.
            if (ThisYear.GPFormSet.Get_GeneralOptionCheckBox(T12011Module.FreeFormNotesKey))
            {
                AFieldRef.Clear();
                // The notes form is looked up by unique name across all languages in last year's
                // form set, because the form ID there may differ from this year's.
                AFieldRef.FormID = Convert.ToInt16(LastYear.GPFormSet.GetFormIDFromUniqueName(T12011Module.UniqueNameNotes,
                    Intuit.Tax.Canada.T1.Util.T1FormSetUtil.AllLanguages));

                IFileFormRecord LastYearExplorerSelectionRecord = LastYear.GetExplorerSelectionRecord(AFieldRef, false);
                if (LastYearExplorerSelectionRecord != null)
                {
                    // A prior record with neither a document nor a stream has nothing to copy and
                    // is skipped.
                    if (LastYearExplorerSelectionRecord.Document != null
                        || LastYearExplorerSelectionRecord.Stream != null)
                    {
                        // The same field reference is reused with this year's form ID, and the
                        // matching entry in this year's explorer selection list is located by
                        // Find, which fills Index.
                        AFieldRef.FormID = Convert.ToInt16(ThisYear.GPFormSet.GetFormIDFromUniqueName(T12011Module.UniqueNameNotes,
                            Intuit.Tax.Canada.T1.Util.T1FormSetUtil.AllLanguages));
                        //set for all languaes
                        Int32 Index = -1;
                        TFileFormRecord AFileFormRecord = new TFileFormRecord();
                        AFileFormRecord.FieldRef = AFieldRef;
                        ThisYear.ExplorerSelectionList.Find(AFileFormRecord, ref Index);
                        if (ThisYear.ExplorerSelectionList[Index] != null)
                        {
                            // With GPServices available, the prior document is copied through it.
                            // Otherwise a fresh MemoryStream is attached and the prior stream's
                            // contents are copied into it with StreamUtil.CopyStream.
                            if (ThisYear.GPFormSet.GPServices != null)
                            {
                                ThisYear.ExplorerSelectionList[Index].Document = ThisYear.GPFormSet.GPServices
                                    .CopyDocument(LastYearExplorerSelectionRecord.Document);
                            }
                            else
                            {
                                ThisYear.ExplorerSelectionList[Index].Stream = new System.IO.MemoryStream();
                                StreamUtil.CopyStream(LastYearExplorerSelectionRecord.Stream,
                                     ThisYear.ExplorerSelectionList[Index].Stream);
                            }

                        }
                    }
                }
            }
        }

        //-------------------------------------------------------------------------------

        public static void CalcCarryForward_PreConversion(T12011Client T1Client, IGPClient LastYear, out ISnapShot ASnapShot)
        {
            // Notes are copied first. The snapshot is then obtained from the current client and
            // filled by last year's BuildSnapShot using the T1-only type, with the current client
            // passed in. Check marks and attachments are transferred only after the snapshot
            // exists.
            CalcCarryForward_LoadNotes(T1Client, LastYear);
            ASnapShot = T1Client.GetSnapShot();
            LastYear.BuildSnapShot(ASnapShot, (Byte)OSnapShotType.ssT1Only, T1Client);
            T1Client.TransferCheckMarks(LastYear);
            T1Client.TransferAttachments(LastYear);

        }//CalcCarryForward
    }

}
