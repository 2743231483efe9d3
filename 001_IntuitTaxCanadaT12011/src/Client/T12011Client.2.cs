using System;
using System.Collections.Generic;
using System.Xml;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Engine.Client;
using Intuit.Tax.Engine.File;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.ProfileSupport.Misc;
using Intuit.Tax.ProfileSupport.Province;
using Intuit.Tax.ProfileSupport.Util;
using ProFileTL;
using ProFileTL.Client;
using ProFileTL.Form;
using ProFileTL.Group;

namespace Intuit.Tax.Canada.T12011.Client
{
	public partial class T12011Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder
    {
        #region Client Constructors and IGPClient Specific Related Code

         #endregion

        #region Form 1 constants and lookup Tables
        #endregion

        #region Form 1 Definition
        #region StartUp Code

        #region Print and Form Display
        #endregion

        #region TaxYear Independent Rules
        #endregion

        #region TaxYear Dependent Rules
        /// <summary>
        /// Non-refundable EI overpayment audit.
        /// </summary>
        public static void DoCanClaimEIOverpayment(T12011Client T1Client)
        {
            int tYear = 0, tMonth = 0, tDay = 0;

            TDateTime.DecodeDate(T1Client.T1Info.R[7], ref tYear, ref tMonth, ref tDay);

            // The audit fires only when all five hold: the R[7] date's year is at least three past
            // TaxConstants.TaxYear, the status is before stTransfer, R[7] is entered, it is later
            // than the expiration date, and line 320 is positive. A zero R[7] counts as not
            // entered and never triggers it.
            if ((tYear - TaxConstants.TaxYear >= 3) && T1Client.ClientStatus < Intuit.Tax.Engine.Client.TGPClient.ClientStatusType.stTransfer && T1Client.T1Info.R[7] != 0 && T1Client.T1Info.R[7] > (decimal)TaxConstants.EIOverpaymentExpirationDate && T1Client.T1.R[320] > 0)
            {
                T1Client.AddAudit2(T12011Main.adNonRefundableEIOverpayment, T1Client.T1, OFDType.ofdReal, 320);
            }
        }

        /// <summary>
        /// Warns when a federal credit is claimed but the associated provincial credit is not.
        /// Reference: T12011Main.adAdoptionFedNotProv
        /// </summary>
        public static void DoProvincialCredits(T12011Client T1Client)
        {
            // ProvCredits stays null when either credit amount is zero or the province is not
            // listed below, so no audit is raised in those cases.
            TSingleGroup ProvCredits = null;
            //precheck if any values are set.
            if (T1Client.T1OtherCredits[78] > 0
                && T1Client.T1OtherCredits[79] > 0)
            {
                //retrieve province code
                switch ((T1Province)T1Client.T1.B[6])
                {
                    case T1Province.AB:
                        ProvCredits = T1Client.ABCredits;
                        break;
                    case T1Province.BC:
                        ProvCredits = T1Client.BCCredits;
                        break;
                    case T1Province.NL:
                        ProvCredits = T1Client.NFCredits;
                        break;
                    case T1Province.MB:
                        ProvCredits = T1Client.MBCredits;
                        break;
                    case T1Province.ON:
                        ProvCredits = T1Client.ONCredits;
                        break;
                    default:
                        // other provinces no adjustment
                        break;
                }
            }
            // Only a province with its own credit group can be flagged, and only when that group's
            // field 101 is zero.
            if (ProvCredits != null
                && ProvCredits[101] == 0)
            {
                T1Client.AddAudit2(T12011Main.adAdoptionFedNotProv, ProvCredits, OFDType.ofdReal, 101);
            }
        }

        /// <summary>
        /// Warns when attendant care amounts are entered without an impairment.
        /// </summary>
        public static void DoT929(T12011Client T1Client)
        {
            bool bValue;
            // These checks run only when byte 0 of T1Info is zero.
            if (T1Client.T1Info.B[0] == 0)
            {
                bValue = false;
                // Each attendant care row with a positive amount gets its own audit.
                for (int i = 0; i < T1Client.T929AttendantCareTable.GroupCount; i++)
                {
                    if (T1Client.T929AttendantCareTable[i].R[0] > 0)
                    {
                        bValue = true;
                        T1Client.AddAudit2(T12011Main.adT929ImpairmentOnly, T1Client.T929AttendantCareTable[i], OFDType.ofdReal, 0);
                    }
                }
                // The T1Info audit is added once, however many rows were flagged.
                if (bValue == true)
                {
                    T1Client.AddAudit2(T12011Main.adT929ImpairmentOnly, T1Client.T1Info, OFDType.ofdByte, 0);
                }
            }
        }

        /// <summary>
        /// Ontario health premium audit.
        /// </summary>
        public static void DoON428(T12011Client T1Client)
        {
            // All FullEdit bits must be set to skip the check, so any other mode is audited.
            if ((T1Client.ON428.ChangeMode & TPrimativeGroup.ModeType.FullEdit) != TPrimativeGroup.ModeType.FullEdit)
            {
                if (T1Client.ON428.R[3] != T1Client.ON428.R[177])
                {
                    T1Client.AddAudit2(T12011Main.adPostBankruptcyOntarioHealthPremium, T1Client.ON428, OFDType.ofdReal, 3);
                }
            }
        }

        /// <summary>
        /// Awards an audit if the Schedule 7 values exceed the limits.
        /// Reference: T12011Main.adSchedule7ExcessHBP, T12011Main.adSchedule7ExcessLLP
        /// </summary>
        public static void DoSchedule7Audit(T12011Client T1Client)
        {
            TSingleGroup SGSchedule7 = T1Client.Schedule7;
            // The comparison is strict, so an amount exactly at the limit passes.
            if (SGSchedule7.R[16] > TaxConstants.Schedule7HBPLimit)
            {
                T1Client.AddAudit2(T12011Main.adSchedule7ExcessHBP, T1Client.Schedule7, OFDType.ofdReal, 16);
            }
            if (SGSchedule7.R[15] > TaxConstants.Schedule7LLPLimit)
            {
                T1Client.AddAudit2(T12011Main.adSchedule7ExcessLLP, SGSchedule7, OFDType.ofdReal, 15);
            }
        }

        /// <summary>
        /// RC310 completeness audits.
        /// Reference: T12011Main.adRC310PleaseComplete, T12011Main.adRC310PleaseComplete2,
        ///  T12011Main.adRC310Line3ExceedsLine3
        /// </summary>
        public static void DoRC310(T12011Client T1Client)
        {
            TSingleGroup SGRC310 = T1Client.RC310;
            // The completeness audits apply only when R[2] is positive.
            if (SGRC310.R[2] > 0)
            {
                if (SGRC310.R[4] == 0)
                {
                    T1Client.AddAudit2(T12011Main.adRC310PleaseComplete, T1Client.RC310, OFDType.ofdReal, 4);
                }
                if (SGRC310.R[8] == 0)
                {
                    T1Client.AddAudit2(T12011Main.adRC310PleaseComplete2, T1Client.RC310, OFDType.ofdReal, 8);
                }
            }
            // This runs even when R[2] is zero, so any positive R[4] with an empty R[2] is
            // flagged.
            if (SGRC310.R[4] > SGRC310.R[2])
            {
                T1Client.AddAudit2(T12011Main.adRC310Line3ExceedsLine3, T1Client.RC310, OFDType.ofdReal, 4);
            }
        }
        #endregion

        #region Audit Rules
        /// <summary>
        /// Warn if any forms invoked in the draft state.
        /// </summary>
        public static void AuditT1_AddDraftWarnings(T12011Client T1Client)
        {
            ProFileTL.Form.IFormInformationAbstract FIA;
            for (int i = 0; i < T1Client.ExplorerSelectionList.Count; i++)
            {
                TFileFormRecord FFR = T1Client.ExplorerSelectionList[i];
                FIA = T1Client.GetFormInformation((int)FFR.FieldRef.FormID);
                // A form is flagged only when its information is found, its status has the draft
                // bit and it is actually in use.
                if (FIA != null && (FIA.FormStatus & TaxFile.OFSTypes.ofsDraft) == TaxFile.OFSTypes.ofsDraft && T1Client.IsFormUsed(FIA, (int)FFR.FieldRef.FormID, FFR.FieldRef.CopyNo) == true)
                {
                    T1Client.AddAuditForm(T12011Main.adDraftForm, (int)FFR.FieldRef.FormID, FFR.FieldRef.CopyNo);
                }
            }
        }

        /// <summary>
        /// Automobile expense, kilometre and business allocation audits.
        /// </summary>
        public static void AuditT1_AddAutoWarnings(T12011Client T1Client)
        {
            int i = 0;
            // Index i is shared by T777Auto and T777AutoCCA, so their copies are taken to line up
            // one to one.
            while (i < T1Client.T777Auto.CopyCount)
            {
                TSingleGroup Auto777 = T1Client.T777Auto[i];
                if (Auto777[61] < 0)
                {
                    T1Client.AddAudit(T12011Main.adAutoExpenseNegative, i, 0);
                }
                if (T1Client.T777AutoCCA[i].GroupCount > 0)
                {
                    // Only the first CCA row of each vehicle is checked.
                    TSingleGroup AddAuto = T1Client.T777AutoCCA[i][0];
                    // Class 10.1 is a decimal literal and must match exactly; class 10 is tested
                    // separately below.
                    if (AddAuto[0] == 10.1m && AddAuto[2] > 0 && AddAuto[3] > 0)
                    {
                        T1Client.AddAudit2(T12011Main.adSeparateAutoSchedule, AddAuto, OFDType.ofdReal, 3);
                    }
                    // The cost test is strict, so a cost of exactly 30000 passes.
                    if (AddAuto[0] == 10 && AddAuto[22] > 30000)
                    {
                        T1Client.AddAudit2(T12011Main.adAutoCostover30000, AddAuto, OFDType.ofdReal, 22);
                    }
                    // An addition dated on or before the end of the previous tax year is flagged.
                    if (AddAuto[22] > 0 
                        && AddAuto[12] <= (decimal)T12011Client.TaxConstants.EndOfPreviousTaxYear)
                    {
                        T1Client.AddAudit2(T12011Main.adAdditionPreviousYear, AddAuto, OFDType.ofdReal, 22);
                    }
                }
                // Each of the three reimbursement and expense pairs is compared separately, so one
                // copy can carry up to three audits under the same code.
                if (Auto777[42] > Auto777[38])
                {
                    T1Client.AddAudit2(T12011Main.adReimbursementsExceedAllowableExp, Auto777, OFDType.ofdReal, 42);
                }
                if (Auto777[43] > Auto777[39])
                {
                    T1Client.AddAudit2(T12011Main.adReimbursementsExceedAllowableExp, Auto777, OFDType.ofdReal, 43);
                }
                if (Auto777[44] > Auto777[40])
                {
                    T1Client.AddAudit2(T12011Main.adReimbursementsExceedAllowableExp, Auto777, OFDType.ofdReal, 44);
                }
                if (Auto777[0] > Auto777[1])
                {
                    T1Client.AddAudit2(T12011Main.adAutoKilometers, Auto777, OFDType.ofdReal, 0);
                }
                // Expenses on field 37, or CCA in R[9] or R[10] of the first CCA row, require
                // employment kilometres.
                if (Auto777[37] > 0 ||
                    (T1Client.T777AutoCCA[i].GroupCount > 0
                    && (T1Client.T777AutoCCA[i][0].R[9]
                    != 0 || T1Client.T777AutoCCA[i][0].R[10] != 0)))
                {
                    if (Auto777[0] == 0)
                    {
                        T1Client.AddAudit2(T12011Main.ad777AutoEnterEmploymentKilometers, Auto777, OFDType.ofdReal, 0);
                    }
                }
                // The same condition is tested again for total kilometres, so both kilometre
                // audits can fire on one copy.
                if (Auto777[37] > 0 ||
                    (T1Client.T777AutoCCA[i].GroupCount > 0
                    && (T1Client.T777AutoCCA[i][0].R[9]
                    != 0 || T1Client.T777AutoCCA[i][0].R[10] != 0)))
                {
                    if (Auto777[1] == 0)
                    {
                        T1Client.AddAudit2(T12011Main.ad777AutoEnterTotalKilometers, Auto777, OFDType.ofdReal, 1);
                    }
                }
                i++;
            }
            // i is reset so it can be reused as the copy index for the allocation loop.
            i = 0;
            while (i < T1Client.AutoAllocationBusiness.CopyCount)
            {
                bool bRuleMatch = true;
                TSingleGroup AutoBusinessAutoAllocation;
                int j;
                int NumberOfAllocations = 0;
                decimal AllocationAmount;
                // Only allocations with a positive percentage count toward the total and the
                // year-end comparison.
                AllocationAmount = 0;

                decimal YearEndMonth = 0, YearEndDay = 0;
                for (j = 0; j < T1Client.AutoAllocationBusiness[i].GroupCount; j++)
                {
                    AutoBusinessAutoAllocation = T1Client.AutoAllocationBusiness[i][j];
                    if (AutoBusinessAutoAllocation.IsEmpty() == false && AutoBusinessAutoAllocation.LinkCount == 0)
                    {
                        T1Client.AddAudit2(T12011Main.adAutoBusinessBusinessNotFound, AutoBusinessAutoAllocation, OFDType.ofdString, 0);
                    }
                    if (AutoBusinessAutoAllocation.IsEmpty() == false && AutoBusinessAutoAllocation.LinkCount > 0 && AutoBusinessAutoAllocation[5] == 0)
                    {
                        T1Client.AddAudit2(T12011Main.adAutoBusinessBusinessNoPercentage, AutoBusinessAutoAllocation, OFDType.ofdString, 0);
                    }
                    if (AutoBusinessAutoAllocation[0] > 0)
                    {
                        NumberOfAllocations = NumberOfAllocations + 1;
                        AllocationAmount = AllocationAmount + AutoBusinessAutoAllocation[0];

                        // The first positive allocation sets the reference year end; any later one
                        // with a different month or day marks the whole copy.
                        if (NumberOfAllocations == 1)
                        {
                            YearEndMonth = AutoBusinessAutoAllocation[3];
                            YearEndDay = AutoBusinessAutoAllocation[4];
                        }
                        else
                        {
                            if (YearEndMonth != AutoBusinessAutoAllocation[3] || YearEndDay != AutoBusinessAutoAllocation[4])
                            {
                                bRuleMatch = false;
                            }
                        }
                    }
                }

                // When year ends differ, every non-empty row with a positive percentage is
                // flagged, not only the ones that differ.
                if (bRuleMatch == false)
                {
                    for (j = 0; j < T1Client.AutoAllocationBusiness[i].GroupCount; j++)
                    {
                        AutoBusinessAutoAllocation = T1Client.AutoAllocationBusiness[i][j];
                        if (AutoBusinessAutoAllocation.IsEmpty() == false && AutoBusinessAutoAllocation[0] > 0)
                        {
                            T1Client.AddAudit2(T12011Main.adAutoBusinessNonMatchingYearEnds, AutoBusinessAutoAllocation, OFDType.ofdReal, 0);
                        }
                    }
                }

                // The total must be exactly 100. For example, 60 and 30 give 90, so both rows are
                // flagged.
                if (AllocationAmount != 100)
                {
                    for (j = 0; j < T1Client.AutoAllocationBusiness[i].GroupCount; j++)
                    {
                        AutoBusinessAutoAllocation = T1Client.AutoAllocationBusiness[i][j];
                        if (AutoBusinessAutoAllocation.IsEmpty() == false)
                        {
                            // With no positive allocation at all, every non-empty row is flagged
                            // so the user sees where to enter one.
                            if (AutoBusinessAutoAllocation[0] > 0 || NumberOfAllocations == 0)
                            {
                                T1Client.AddAudit2(T12011Main.adAutoBusinessNot100Allocation, AutoBusinessAutoAllocation, OFDType.ofdReal, 0);
                            }
                        }
                    }
                }
                i++;
            }
            i = 0;
            while (i < T1Client.AutoBusiness.CopyCount)
            {
                TSingleGroup AutoBusinessAuto;
                TExpandingGroup AutoBusAllocations;
                AutoBusinessAuto = T1Client.AutoBusiness[i];

                if (AutoBusinessAuto[53] > 0)
                {
                    // The allocation copy is taken at the same index as the AutoBusiness copy, so
                    // the two are taken to line up.
                    AutoBusAllocations = T1Client.AutoAllocationBusiness[i];
                    // A zero sum of field 0 means no percentage was entered on any row.
                    if (AutoBusAllocations.GroupCount == 0 || AutoBusAllocations.SumSlips(0) == 0)
                    {
                        T1Client.AddAudit2(T12011Main.adAutoBusinessNoAllocation, AutoBusinessAuto, OFDType.ofdReal, 53);
                    }
                }
                // Expenses or CCA on the first CCA row require business kilometres; this is
                // repeated below for total kilometres.
                if (AutoBusinessAuto[37] > 0 || (T1Client.AutoBusinessCCA[i].GroupCount > 0 && (T1Client.AutoBusinessCCA[i][0].R[9] != 0 || T1Client.AutoBusinessCCA[i][0].R[10] != 0)))
                {
                    if (AutoBusinessAuto[0] == 0)
                    {
                        T1Client.AddAudit2(T12011Main.adBusAutoEnterBusinessKilometers, AutoBusinessAuto, OFDType.ofdReal, 0);
                    }
                }
                if (AutoBusinessAuto[37] > 0 || (T1Client.AutoBusinessCCA[i].GroupCount > 0 && (T1Client.AutoBusinessCCA[i][0].R[9] != 0 || T1Client.AutoBusinessCCA[i][0].R[10] != 0)))
                {
                    if (AutoBusinessAuto[1] == 0)
                    {
                        T1Client.AddAudit2(T12011Main.adBusAutoEnterTotalKilometers, AutoBusinessAuto, OFDType.ofdReal, 1);
                    }
                }
                if (AutoBusinessAuto[0] > AutoBusinessAuto[1])
                {
                    T1Client.AddAudit2(T12011Main.adAutoKilometers, AutoBusinessAuto, OFDType.ofdReal, 0);
                }
                i++;
            }
            // The duplicate check runs for each kind of business or partnership, each with its own
            // CCA and partner CCA groups.
            AuditT1_CheckForDuplicateAutoCCA(T1Client, T1Client.T2125, T1Client.T2125CCAClass, T1Client.T2125PartnerCCAAuto);
            AuditT1_CheckForDuplicateAutoCCA(T1Client, T1Client.T2121, T1Client.T2121CCAClass, T1Client.T2121PartnerCCAAuto);
            AuditT1_CheckForDuplicateAutoCCA(T1Client, T1Client.T2042, T1Client.T2042CCAClass, T1Client.T2042PartnerCCAAuto);
            AuditT1_CheckForDuplicateAutoCCA(T1Client, T1Client.T1164, T1Client.T1164CCAClass, T1Client.T1164PartnerCCAAuto);
        }

        /// <summary>
        /// Warns when class 10 or 10.1 CCA on a business or partnership matches automobile CCA
        /// allocated to that business.
        /// </summary>
        public static void AuditT1_CheckForDuplicateAutoCCA(T12011Client T1Client, TMultiSingle Business, TMultiExpanding BusinessCCA, TMultiExpanding PartnerCCA)
        {
            // One working group is reused for every business and cleared at the start of each.
            TExpandingGroup egCCAToCheck = new TExpandingGroup(null, @"", 2, 0, 0);

            //loop through all the businesses and partnerships
            for (int i = 0; i < Business.CopyCount; i++)
            {
                egCCAToCheck.Clear();

                //load automobile cca for the business into working egCCAToCheck
                for (int k = 0; k < T1Client.AutoAllocationBusiness.CopyCount; k++)
                {
                    // Only vehicles linked to this business that have a CCA row are loaded, taking
                    // class and field 2 from the first row.
                    if (Business[i].FindLinkSingle(T1Client.AutoAllocationBusiness[k]) != null
                        && T1Client.AutoBusinessCCA[k].GroupCount > 0)
                    {

                        TSingleGroup SGAutoBusiness = egCCAToCheck[egCCAToCheck.AddGroup()] as TSingleGroup;
                        SGAutoBusiness[0] = T1Client.AutoBusinessCCA[k][0].R[0];
                        SGAutoBusiness[1] = T1Client.AutoBusinessCCA[k][0].R[2];
                    }
                }

                //check everything in the business or partnership cca screen
                for (int k = 0; k < BusinessCCA[i].GroupCount; k++)
                {
                    TSingleGroup SGBusinessCCA = BusinessCCA[i][k];
                    // Only class 10 and 10.1 rows are compared against the vehicle CCA.
                    if (SGBusinessCCA[0] == 10 || SGBusinessCCA[0] == 10.1m)
                    {
                        //Determine if class and undepreciated balance match for class 10 or 10.1
                        for (int l = 0; l < egCCAToCheck.GroupCount; l++)
                        {
                            // Both class and balance must match. The break means each row is
                            // flagged at most once, even if several vehicles match.
                            if (SGBusinessCCA[0] == egCCAToCheck[l].R[0] && SGBusinessCCA[1] == egCCAToCheck[l].R[1])
                            {
                                T1Client.AddAudit2(T12011Main.adBusAutoVerifyDuplicate, SGBusinessCCA, OFDType.ofdReal, 0);
                                break; //exit on match.
                            }
                        }
                    }
                }

                //check everything in the business or partnership partner cca screen
                for (int k = 0; k < PartnerCCA[i].GroupCount; k++)
                {
                    TSingleGroup SGPartnerCCA = PartnerCCA[i][k];
                    if (SGPartnerCCA[0] == 10 || SGPartnerCCA[0] == 10.1m)
                    {
                        //Determine if class and undepreciated balance match for class 10 or 10.1
                        for (int l = 0; l < egCCAToCheck.GroupCount; l++)
                        {
                            // The partner CCA rows follow the same rule as the business rows, with
                            // at most one audit per row.
                            if (SGPartnerCCA[0] == egCCAToCheck[l].R[0] && SGPartnerCCA[1] == egCCAToCheck[l].R[1])
                            {
                                T1Client.AddAudit2(T12011Main.adBusAutoVerifyDuplicate, SGPartnerCCA, OFDType.ofdReal, 0);
                                break; //exit on match.
                            }
                        }
                    }
                }
            }

        }

        /// <summary>
        /// For use where a less is a zero for example excess of net income.
        /// </summary>
        public static decimal AuditT1_LessIsZero(decimal Amount, decimal Threshold)
        {
            decimal AuditT1_LessIsZero = 0;
            // The whole amount is returned, not the excess. For example, a threshold of 500 gives
            // 0 for an amount of 500 and 501 for an amount of 501.
            if (Amount <= Threshold)
            {
                AuditT1_LessIsZero = 0;
            }
            else
            {
                AuditT1_LessIsZero = Amount;
            }
            return AuditT1_LessIsZero;
        }

        /// <summary>
        /// Review CCA don't have km in all copies
        /// Reference: T12011Main.adPartnerCCANoKMData
        /// </summary>
        public static void AuditT1_NoKMData(T12011Client T1Client, TMultiExpanding CCAClass)
        {
            for (int i = 0; i < CCAClass.CopyCount; i++)
            {
                for (int j = 0; j < CCAClass[i].GroupCount; j++)
                {
                    TSingleGroup SGCCAClass = CCAClass[i][j];
                    // When B[2] is 1, both kilometre fields are required, and each missing one
                    // gets its own audit.
                    if (SGCCAClass.B[2] == 1)
                    {
                        if (SGCCAClass[38] == 0)
                        {
                            T1Client.AddAudit2(T12011Main.adPartnerCCANoKMData, SGCCAClass, OFDType.ofdReal, 38);
                        }
                        if (SGCCAClass[39] == 0)
                        {
                            T1Client.AddAudit2(T12011Main.adPartnerCCANoKMData, SGCCAClass, OFDType.ofdReal, 39);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Review CCA don't have km in all copies
        /// Reference: T12011Main.adCCANoLimitButKilometersEntered
        /// </summary>
        public static void AuditT1_YesKMData(T12011Client T1Client, TMultiExpanding CCAClass)
        {
            for (int i = 0; i < CCAClass.CopyCount; i++)
            {
                for (int j = 0; j < CCAClass[i].GroupCount; j++)
                {
                    TSingleGroup SGCCAClass = CCAClass[i][j];
                    // This is the reverse case: with B[2] at 0, any kilometres entered are flagged
                    // on the byte field.
                    if (SGCCAClass.B[2] == 0)
                    {
                        if (SGCCAClass[38] > 0 || SGCCAClass[39] > 0)
                        {
                            T1Client.AddAudit2(T12011Main.adCCANoLimitButKilometersEntered, SGCCAClass, OFDType.ofdByte, 2);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Review down payments in class 29, make sure they didn't forget to do long term liablities
        /// </summary>
        public static void AuditT1_ReviewClass29(T12011Client T1Client, TMultiExpanding CCAClass)
        {
            for (int i = 0; i < CCAClass.CopyCount; i++)
            {
                for (int j = 0; j < CCAClass[i].GroupCount; j++)
                {
                    TSingleGroup SGCCAClass = CCAClass[i][j];
                    // The audit applies only to class 29 rows with a positive field 1 whose RF[13]
                    // flags do not have bit 1 set.
                    if (SGCCAClass[0] == 29 && SGCCAClass[1] > 0 && ((int)SGCCAClass.RF[13] & 1) != 1)
                    {
                        T1Client.AddAudit2(T12011Main.adClass29PleaseReview, SGCCAClass, OFDType.ofdReal, 13);
                    }
                }
            }
        }

        /// <summary>
        /// Audit for S2A Transfers Education
        /// </summary>
        public static void AuditT1_S2AProvincialTuition(T12011Client T1Client, TSingleGroup AS2A)
        {
            // The audit fires only when both field 17 and field 18 are positive.
            if (AS2A[17] > 0 && AS2A[18] > 0)
            {
                T1Client.AddAudit2(T12011Main.adS2ATransferFromOtherInfirmation, AS2A, OFDType.ofdReal, 18);
            }

            // Designated amounts above field 25 are flagged; equal amounts pass.
            if (AS2A[15] > AS2A[25])
            {
                T1Client.AddAudit2(T12011Main.adProvS2ADesignatedExceedsTransfer, AS2A, OFDType.ofdReal, 15);
            }
        }

        /// <summary>
        /// Compare Provincial Income with Taxable income
        /// Reference: T12011Main.adSchedule11TaxableIncome
        /// </summary>
        public static void AuditT1_S11CalcTaxableIncome(T12011Client T1Client, TSingleGroup ProvS11, decimal LowTaxBracketAmount, decimal TaxableIncomeAmount)
        {
            // Both conditions must hold: taxable income above the low bracket and a positive field
            // 13.
            if (TaxableIncomeAmount > LowTaxBracketAmount && ProvS11[13] > 0)
            {
                T1Client.AddAudit2(T12011Main.adSchedule11TaxableIncome, ProvS11, OFDType.ofdReal, 5);
            }
        }

        /// <summary>
        /// T1317 audit rule
        /// </summary>
        public static void AuditT1_DoT1317(T12011Client T1Client)
        {
            for (int i = 0; i < T1Client.T1317.CopyCount; i++)
            {
                TSingleGroup SG317 = T1Client.T1317[i];
                // Field 24 may equal field 23; only an excess is flagged.
                if (SG317[24] > SG317[23])
                {
                    T1Client.AddAudit2(T12011Main.adT1317MaxAllowed, SG317, OFDType.ofdReal, 24);
                }
            }
        }

        /// <summary>
        /// Audit SIN and names in partner sidebar
        /// </summary>
        public static void AuditT1_ValidatePartnerSINandNames(T12011Client T1Client, TMultiExpanding AOwners, bool ValidateSin, bool ValidateCorpName)
        {
            // The loops run backwards. The inner loop stops at 1, so row 0 of each sidebar is
            // never checked.
            for (int i = AOwners.CopyCount - 1; i >= 0; i--)
            {
                TExpandingGroup partnerSidebar = AOwners[i];
                for (int j = partnerSidebar.GroupCount - 1; j >= 1; j--)
                {
                    TSingleGroup SG = partnerSidebar[j];

                    // An empty SIN is not validated; only a non-empty, invalid SIN is flagged.
                    if (ValidateSin && !String.IsNullOrEmpty(SG.S[2])
                        && !Validate.ValidSIN(SG.S[2]))
                    {
                        T1Client.AddAudit2(T12011Main.adInvalidSocialInsuranceNumber, SG, OFDType.ofdString, 2);
                    }

                    // if name is empty but there is a portion value then throw audit
                    if (SG[0] != 0)
                    {
                        // With ValidateCorpName, the row is flagged only when both S[1] and S[4]
                        // are empty. Without it, an empty S[1] alone is flagged.
                        if (SG.S[1].Length == 0 & ValidateCorpName 
                            && SG.S[4].Length == 0)
                        {
                            T1Client.AddAudit2(T12011Main.adMissingPartnerNames, SG, OFDType.ofdString, 1);
                        }
                        else if (SG.S[1].Length == 0 && !ValidateCorpName)
                        {
                            T1Client.AddAudit2(T12011Main.adMissingPartnerNames, SG, OFDType.ofdString, 1);
                        }
                    }
                }
            }
        }

        public static void AuditT1_ValidateT5013Links(T12011Client T1Client, TMultiSingle Business)
        {
            for (int i = Business.CopyCount - 1; i >= 0; i--)
            {
                TSingleGroup myBusiness = Business[i];
                // Only a B[3] value of 2 is flagged.
                if (myBusiness.B[3] == 2)
                {
                    T1Client.AddAudit2(T12011Main.adInvalidT5013Link, myBusiness, OFDType.ofdString, 3);
                }
            }
        }

        private static void AuditMedicalDependant(T12011Client T1Client, TExpandingGroup MedicalDepTable, decimal StartDate, decimal EndDate, bool MedicalOther)
        {
            // The set holds the keys already seen in this table, so the first occurrence stays
            // silent and each later repeat is flagged.
            HashSet<string> previousLines = new HashSet<string>();

            for (int Idx = 0; Idx < MedicalDepTable.GroupCount; Idx++)
            {
                // A zero date is skipped. The bounds are inclusive, so dates equal to StartDate or
                // EndDate pass.
                if (MedicalDepTable[Idx].R[0] != 0)
                {
                    if (MedicalDepTable[Idx].R[0] < StartDate || MedicalDepTable[Idx].R[0] > EndDate)
                    {
                        T1Client.AddAudit2(T12011Main.adInvalidMedicalExpenseRecipt, MedicalDepTable[Idx], OFDType.ofdReal, 0);
                    }
                }
                // Byte values 0 and 1 are never checked for duplicates.
                if (MedicalDepTable[Idx].B[0] != 0 && MedicalDepTable[Idx].B[0] != 1)
                {
                    // When MedicalOther is set, the key is the byte alone. Otherwise S[0] is put
                    // in front, so the same code under different names is not a duplicate. For
                    // example, "A" with 2 gives "A2".
                    string line = MedicalOther ? MedicalDepTable[Idx].B[0].ToString() : MedicalDepTable[Idx].S[0] + MedicalDepTable[Idx].B[0].ToString();

                    if (previousLines.Contains(line))
                    {
                        T1Client.AddAudit2(T12011Main.adSpecialMedicalExpenses, MedicalDepTable[Idx], OFDType.ofdByte, 0);
                    }
                    else
                    {
                        previousLines.Add(line);
                    }
                }
            }
        }
        #endregion

        #region Efile Methods

        public static void EFILESubmissionHeader(T12011Client T1Return, XmlDocument XMLSubmissionDoc)
        {
        }

        public static bool CheckSIC(string SIC)
        {
            // Input that is not a number falls back to 0 and so returns true, as does any value up
            // to 99999.
            if (MathUtil.StrToIntDef(SIC, 0) <= 99999)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public static bool SFDSICCodeInvalid(T12011Client T1Return)
        {
            // The method returns true at the first active business whose code passes CheckSIC.
            // Forms are checked in the order T2042, T2125, T2121, T1164.
            for (int I = 0; I < T1Return.T2042.CopyCount; I++)
            {
                TSingleGroup sgBusiness = T1Return.T2042[I];
                // A business counts as active when R[1] of owner row 0 is non-zero or its income
                // field is positive.
                if (T1Return.T2042Owners[I].Group(0).R[1] != 0 || sgBusiness[43] > 0)
                {
                    if (CheckSIC(sgBusiness.S[8]))
                    {
                        return true;
                    }
                }
            }
            for (int I = 0; I < T1Return.T2125.CopyCount; I++)
            {
                TSingleGroup sgBusiness = T1Return.T2125[I];
                if (T1Return.T2125Owners[I].Group(0).R[1] != 0 || sgBusiness[12] > 0)
                {
                    if (CheckSIC(sgBusiness.S[6]))
                    {
                        return true;
                    }
                }
            }
            for (int I = 0; I < T1Return.T2121.CopyCount; I++)
            {
                TSingleGroup sgBusiness = T1Return.T2121[I];
                if (T1Return.T2121Owners[I].Group(0).R[1] != 0 || sgBusiness[17] > 0)
                {
                    if (CheckSIC(sgBusiness.S[6]))
                    {
                        return true;
                    }
                }
            }
            for (int I = 0; I < T1Return.T1164.CopyCount; I++)
            {
                TSingleGroup sgBusiness = T1Return.T1164[I];
                if (T1Return.T1164Owners[I].Group(0).R[1] != 0 || sgBusiness[7] > 0)
                {
                    if (CheckSIC(sgBusiness.S[24]))
                    {
                        return true;
                    }
                }
            }

            // This is reached only when no active business passed CheckSIC, including when there
            // are no businesses.
            return false;
        }
        #endregion
        #endregion
        #endregion
    }
}
