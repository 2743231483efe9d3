/*
 * Runs audit rules and calculation steps over the form groups of one tax return. Each audit reads
 * numbered lines of a group through the real (R or indexer), byte (B) and string (S) accessors.
 * When a condition holds, it attaches a warning to a field with AddAudit2, to a whole return with
 * AddAudit, or to a form copy with AddAuditForm. The calculation methods write derived values into
 * lines of the same groups, and later steps read lines written earlier in the same pass, so
 * statement order carries meaning. AuditT1_AddAutoWarnings hands each business form set to
 * AuditT1_CheckForDuplicateAutoCCA, and the medical helpers chain from MedicalClaim into the
 * Ontario slot helper.
 */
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
using Intuit.Tax.Engine.Field;
using ProFileTL.Field;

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
            // Zero start values are overwritten by DecodeDate; only the year is used below.
            int tYear = 0, tMonth = 0, tDay = 0;

            TDateTime.DecodeDate(T1Client.T1Info.R[7], ref tYear, ref tMonth, ref tDay);

            if ((tYear - TaxConstants.TaxYear >= 3) && T1Client.ClientStatus < Intuit.Tax.Engine.Client.TGPClient.ClientStatusType.stTransfer && T1Client.T1Info.R[7] != 0 && T1Client.T1Info.R[7] > (decimal)TaxConstants.EIOverpaymentExpirationDate && T1Client.T1.R[320] > 0)
            {
                // The warning is attached to real field 320 of T1, which is the amount that
                // triggered it.
                T1Client.AddAudit2(T12011Main.adNonRefundableEIOverpayment, T1Client.T1, OFDType.ofdReal, 320);
            }
        }

        /// <summary>
        /// Warns when a federal credit is claimed but the associated provincial credit is not.
        /// Reference: T12011Main.adAdoptionFedNotProv
        /// </summary>
        public static void DoProvincialCredits(T12011Client T1Client)
        {
            // Stays null when the precheck fails or the province has no case below, and a null
            // here suppresses the audit.
            TSingleGroup ProvCredits = null;
            //precheck if any values are set.
            if (T1Client.T1OtherCredits[78] > 0
                && T1Client.T1OtherCredits[79] > 0)
            {
                //retrieve province code
                switch ((T1Province)T1Client.T1.B[6])
                {
                    // Byte 6 of T1 is cast to the province enum. Only AB, BC, NL, MB and ON select
                    // a credits group, and NL maps to the group named NFCredits.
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
                    // Any other province leaves ProvCredits null, so no audit can fire for it.
                    default:
                        // other provinces no adjustment
                        break;
                }
            }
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
            // Runs only when T1Info byte 0 is zero. CalcBasicAmountsPart2 tests the same byte for
            // 1 before granting the disability amount.
            if (T1Client.T1Info.B[0] == 0)
            {
                bValue = false;
                // Every attendant-care row with a positive amount gets its own audit, so three
                // such rows give three row warnings.
                for (int i = 0; i < T1Client.T929AttendantCareTable.GroupCount; i++)
                {
                    if (T1Client.T929AttendantCareTable[i].R[0] > 0)
                    {
                        bValue = true;
                        T1Client.AddAudit2(T12011Main.adT929ImpairmentOnly, T1Client.T929AttendantCareTable[i], OFDType.ofdReal, 0);
                    }
                }
                // One extra audit goes on T1Info byte 0 if any row matched, so the warning shows
                // both at the rows and at the flag field.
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
            // Skips the check when ChangeMode contains every FullEdit bit; the comparison runs
            // only when the form is not in full edit mode.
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
            // Local alias of T1Client.Schedule7; both names refer to the same group used in the
            // two audits below.
            TSingleGroup SGSchedule7 = T1Client.Schedule7;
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
            // Each explorer selection record carries the form ID and copy number checked below.
            for (int i = 0; i < T1Client.ExplorerSelectionList.Count; i++)
            {
                TFileFormRecord FFR = T1Client.ExplorerSelectionList[i];
                FIA = T1Client.GetFormInformation((int)FFR.FieldRef.FormID);
                // The null check on FIA comes first so that FormStatus is not read for an unknown
                // form. A draft form copy that is not in use is not reported.
                if (FIA != null && (FIA.FormStatus & TaxFile.OFSTypes.ofsDraft) == TaxFile.OFSTypes.ofsDraft && T1Client.IsFormUsed(FIA, (int)FFR.FieldRef.FormID, FFR.FieldRef.CopyNo) == true)
                {
                    // AddAuditForm attaches the warning to the form copy as a whole instead of to
                    // one field.
                    T1Client.AddAuditForm(T12011Main.adDraftForm, (int)FFR.FieldRef.FormID, FFR.FieldRef.CopyNo);
                }
            }
        }

        /// <summary>
        /// Automobile expense, kilometre and business allocation audits.
        /// </summary>
        public static void AuditT1_AddAutoWarnings(T12011Client T1Client)
        {
            // The counter i is reused by all three while loops and reset to zero before each one.
            int i = 0;
            while (i < T1Client.T777Auto.CopyCount)
            {
                TSingleGroup Auto777 = T1Client.T777Auto[i];
                if (Auto777[61] < 0)
                {
                    T1Client.AddAudit(T12011Main.adAutoExpenseNegative, i, 0);
                }
                // Only the first row ([0]) of this vehicle's CCA group is examined; the guard
                // avoids indexing an empty group.
                if (T1Client.T777AutoCCA[i].GroupCount > 0)
                {
                    TSingleGroup AddAuto = T1Client.T777AutoCCA[i][0];
                    if (AddAuto[0] == 10.1m && AddAuto[2] > 0 && AddAuto[3] > 0)
                    {
                        T1Client.AddAudit2(T12011Main.adSeparateAutoSchedule, AddAuto, OFDType.ofdReal, 3);
                    }
                    if (AddAuto[0] == 10 && AddAuto[22] > 30000)
                    {
                        T1Client.AddAudit2(T12011Main.adAutoCostover30000, AddAuto, OFDType.ofdReal, 22);
                    }
                    if (AddAuto[22] > 0 
                        && AddAuto[12] <= (decimal)T12011Client.TaxConstants.EndOfPreviousTaxYear)
                    {
                        T1Client.AddAudit2(T12011Main.adAdditionPreviousYear, AddAuto, OFDType.ofdReal, 22);
                    }
                }
                // Three column pairs use the same audit code: 42 against 38, 43 against 39 and 44
                // against 40. Each audit is attached to the exceeding field, so up to three
                // warnings can appear per vehicle.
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
            // The second pass covers each business allocation copy; all the working values below
            // restart for every copy.
            i = 0;
            while (i < T1Client.AutoAllocationBusiness.CopyCount)
            {
                // Cleared when any counted row's year-end month or day differs from the first
                // counted row.
                bool bRuleMatch = true;
                TSingleGroup AutoBusinessAutoAllocation;
                int j;
                int NumberOfAllocations = 0;
                decimal AllocationAmount;
                AllocationAmount = 0;

                decimal YearEndMonth = 0, YearEndDay = 0;
                for (j = 0; j < T1Client.AutoAllocationBusiness[i].GroupCount; j++)
                {
                    AutoBusinessAutoAllocation = T1Client.AutoAllocationBusiness[i][j];
                    // A non-empty row with no link has no business to allocate to.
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

                // Every counted row is flagged, not only the one that differs. For example, rows
                // at 60 and 40 with year-end months 12 and 6 both get the audit.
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

                // Exact comparison with 100. Rows at 60 and 30 total 90, so both rows are flagged.
                // A copy with no rows sums to 0, but with no non-empty rows nothing is raised.
                if (AllocationAmount != 100)
                {
                    for (j = 0; j < T1Client.AutoAllocationBusiness[i].GroupCount; j++)
                    {
                        AutoBusinessAutoAllocation = T1Client.AutoAllocationBusiness[i][j];
                        if (AutoBusinessAutoAllocation.IsEmpty() == false)
                        {
                            // When no row has a positive percentage, every non-empty row is
                            // flagged; otherwise only the rows with a percentage are.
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
            // The third pass uses index i for AutoBusiness, AutoAllocationBusiness and
            // AutoBusinessCCA together, so their copies are expected to line up.
            while (i < T1Client.AutoBusiness.CopyCount)
            {
                TSingleGroup AutoBusinessAuto;
                TExpandingGroup AutoBusAllocations;
                AutoBusinessAuto = T1Client.AutoBusiness[i];

                if (AutoBusinessAuto[53] > 0)
                {
                    AutoBusAllocations = T1Client.AutoAllocationBusiness[i];
                    if (AutoBusAllocations.GroupCount == 0 || AutoBusAllocations.SumSlips(0) == 0)
                    {
                        T1Client.AddAudit2(T12011Main.adAutoBusinessNoAllocation, AutoBusinessAuto, OFDType.ofdReal, 53);
                    }
                }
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
                // Reuses the adAutoKilometers audit from the employment loop for business
                // vehicles.
                if (AutoBusinessAuto[0] > AutoBusinessAuto[1])
                {
                    T1Client.AddAudit2(T12011Main.adAutoKilometers, AutoBusinessAuto, OFDType.ofdReal, 0);
                }
                i++;
            }
            // The duplicate CCA check runs once for each of the four business form sets, each with
            // its own CCA and partner CCA groups.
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
            // Scratch table with no owner, built once and refilled for each business; each row
            // holds a class and one CCA amount.
            TExpandingGroup egCCAToCheck = new TExpandingGroup(null, @"", 2, 0, 0);

            //loop through all the businesses and partnerships
            for (int i = 0; i < Business.CopyCount; i++)
            {
                // Cleared per business so that vehicles allocated to one business are not compared
                // against the next.
                egCCAToCheck.Clear();

                //load automobile cca for the business into working egCCAToCheck
                for (int k = 0; k < T1Client.AutoAllocationBusiness.CopyCount; k++)
                {
                    // A link from this business to allocation copy k marks that vehicle as
                    // allocated here. Copy k of AutoBusinessCCA is then read, so the two
                    // multi-groups share copy numbering.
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
                    // Only class 10 or 10.1 rows can duplicate automobile CCA; every other class
                    // is skipped.
                    if (SGBusinessCCA[0] == 10 || SGBusinessCCA[0] == 10.1m)
                    {
                        //Determine if class and undepreciated balance match for class 10 or 10.1
                        for (int l = 0; l < egCCAToCheck.GroupCount; l++)
                        {
                            // Both columns must be equal. A business row of class 10 with amount
                            // 12000 matches only a stored vehicle of class 10 with 12000.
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
                    // The same matching is repeated for the partner CCA rows, with the audit
                    // attached to the partner row.
                    if (SGPartnerCCA[0] == 10 || SGPartnerCCA[0] == 10.1m)
                    {
                        //Determine if class and undepreciated balance match for class 10 or 10.1
                        for (int l = 0; l < egCCAToCheck.GroupCount; l++)
                        {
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
            // Amounts at or below the threshold give 0, and larger amounts are returned whole, not
            // reduced by the threshold. For example, (500, 1000) gives 0 and (1500, 1000) gives
            // 1500.
            decimal AuditT1_LessIsZero = 0;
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
            // Every row in every copy is checked.
            for (int i = 0; i < CCAClass.CopyCount; i++)
            {
                for (int j = 0; j < CCAClass[i].GroupCount; j++)
                {
                    TSingleGroup SGCCAClass = CCAClass[i][j];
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
            if (AS2A[17] > 0 && AS2A[18] > 0)
            {
                T1Client.AddAudit2(T12011Main.adS2ATransferFromOtherInfirmation, AS2A, OFDType.ofdReal, 18);
            }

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
            // Copies are walked from last to first, and rows from last down to 1, so row 0 of each
            // sidebar is never checked.
            for (int i = AOwners.CopyCount - 1; i >= 0; i--)
            {
                TExpandingGroup partnerSidebar = AOwners[i];
                for (int j = partnerSidebar.GroupCount - 1; j >= 1; j--)
                {
                    TSingleGroup SG = partnerSidebar[j];

                    // The SIN check is skipped when validation is off or the string is null or
                    // empty, so only entered numbers are tested.
                    if (ValidateSin && !String.IsNullOrEmpty(SG.S[2])
                        && !Validate.ValidSIN(SG.S[2]))
                    {
                        T1Client.AddAudit2(T12011Main.adInvalidSocialInsuranceNumber, SG, OFDType.ofdString, 2);
                    }

                    // if name is empty but there is a portion value then throw audit
                    if (SG[0] != 0)
                    {
                        // With corporate names allowed, a warning needs both the name in string 1
                        // and the one in string 4 to be empty.
                        if (SG.S[1].Length == 0 & ValidateCorpName 
                            && SG.S[4].Length == 0)
                        {
                            T1Client.AddAudit2(T12011Main.adMissingPartnerNames, SG, OFDType.ofdString, 1);
                        }
                        else if (SG.S[1].Length == 0 && !ValidateCorpName)
                        {
                            // Without corporate-name validation, only string 1 has to be filled.
                            T1Client.AddAudit2(T12011Main.adMissingPartnerNames, SG, OFDType.ofdString, 1);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Flags each business whose byte 3 equals 2, attaching the audit to field 3; the other
        /// byte values pass.
        /// </summary>
        public static void AuditT1_ValidateT5013Links(T12011Client T1Client, TMultiSingle Business)
        {
            for (int i = Business.CopyCount - 1; i >= 0; i--)
            {
                TSingleGroup myBusiness = Business[i];
                if (myBusiness.B[3] == 2)
                {
                    T1Client.AddAudit2(T12011Main.adInvalidT5013Link, myBusiness, OFDType.ofdString, 3);
                }
            }
        }

        /// <summary>
        /// Checks receipt dates and repeated special expense types in one medical dependant table.
        /// MedicalOther selects whether the repeat key includes the dependant's name.
        /// </summary>
        private static void AuditMedicalDependant(T12011Client T1Client, TExpandingGroup MedicalDepTable, decimal StartDate, decimal EndDate, bool MedicalOther)
        {
            // A fresh set per call, so repeats are detected only within this one table.
            HashSet<string> previousLines = new HashSet<string>();

            for (int Idx = 0; Idx < MedicalDepTable.GroupCount; Idx++)
            {
                // A zero date is not checked. Otherwise it must lie within StartDate and EndDate,
                // both inclusive.
                if (MedicalDepTable[Idx].R[0] != 0)
                {
                    if (MedicalDepTable[Idx].R[0] < StartDate || MedicalDepTable[Idx].R[0] > EndDate)
                    {
                        T1Client.AddAudit2(T12011Main.adInvalidMedicalExpenseRecipt, MedicalDepTable[Idx], OFDType.ofdReal, 0);
                    }
                }
                // Byte values 0 and 1 are exempt, and any other value is tracked for repeats.
                if (MedicalDepTable[Idx].B[0] != 0 && MedicalDepTable[Idx].B[0] != 1)
                {
                    // With MedicalOther the key is the byte alone. Otherwise it is string 0
                    // followed by the byte, so a name "X" with type 2 gives "X2", and the same
                    // type under a different name is not a repeat.
                    string line = MedicalOther ? MedicalDepTable[Idx].B[0].ToString() : MedicalDepTable[Idx].S[0] + MedicalDepTable[Idx].B[0].ToString();

                    // The first occurrence is stored and the second and later ones are flagged, so
                    // two equal rows give one audit on the later row.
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
            // Text that StrToIntDef cannot parse falls back to 0, so "abc" gives true; "123456" is
            // above 99999 and gives false, and so does "99999.5", which also falls back to 0 and
            // so returns true.
            if (MathUtil.StrToIntDef(SIC, 0) <= 99999)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Returns true at the first active business copy whose code passes CheckSIC, and false if
        /// none does. Each form type reads its own activity line and SIC string index.
        /// </summary>
        public static bool SFDSICCodeInvalid(T12011Client T1Return)
        {
            for (int I = 0; I < T1Return.T2042.CopyCount; I++)
            {
                TSingleGroup sgBusiness = T1Return.T2042[I];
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
                // For T2125 the activity line is 12 and the code is read from string 6.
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
                // For T2121 the activity line is 17 and the code is read from string 6.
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
                // For T1164 the activity line is 7 and the code is read from string 24.
                if (T1Return.T1164Owners[I].Group(0).R[1] != 0 || sgBusiness[7] > 0)
                {
                    if (CheckSIC(sgBusiness.S[24]))
                    {
                        return true;
                    }
                }
            }

            return false;
        }
        #endregion
        #endregion
        #endregion
		public static void CalcBasicAmountsPart2(T12011Client T1Client, T12011Client T1Spouse, bool Taxpayer)
		{
			T1Client.T1OtherCredits[68] = T12011Client.SumT5013Table(T1Client, 12);
			if (T1Client.T1032.B[0] != (byte)0 && T1Client.T1032[7] != decimal.Zero)
			{
				if (T1Client.T1032.B[0] == (byte)2)
				{
					T1Client.T1OtherCredits[97] = decimal.Zero;
					T1Client.T1OtherCredits[95] = T1Client.T1032[17];
				}
				else
				{
					T1Client.T1OtherCredits[97] = T1Client.T1032[17];
					T1Client.T1OtherCredits[95] = decimal.Zero;
				}
			}
			else
			{
				// With no election, both lines are zeroed so that stale values do not reach the
				// total below.
				T1Client.T1OtherCredits.ClearReals(new int[]{95, 97});
			}
			T1Client.T1OtherCredits[96] = T1Client.T1OtherCredits[95] + T1Client.T1OtherCredits.NCSum(new int[]{60, 61, 62, 63, 28, 65, 66, 67, 68, 116}) + T1Client.T1OtherCrTotalTaxDeductedTable.SumSlips(1);
			StructUtil.Assign2Values(T1Client.T1, 315, T1Client.T1OtherCredits, 69, T1Client.T1OtherCredits[96] - T1Client.T1OtherCredits[97]);
			T1Client.T1OtherCrTotalTaxDeductedTable.AddBlankLine(new int[]{1}, new int[]{1}, new int[0]);
			decimal pensionBase;
			if (T1Client.T1032.B[0] != (byte)0 && T1Client.T1032[7] != decimal.Zero)
			{
				if (T1Client.T1032.B[0] == (byte)2)
				{
					pensionBase = T1Client.T1032[13];
				}
				else
				{
					pensionBase = T1Client.T1032[10];
				}
			}
			else
			{
				pensionBase = T1Client.T1OtherCredits[26];
			}
			StructUtil.Assign2Values(T1Client.Schedule1, 104, T1Client.T1OtherCredits, 27, MathUtil.CDollar(MathUtil.CFindMin(pensionBase, MathUtil.CMulDiv(TaxConstants.PensionIncomeAmount, pensionBase, pensionBase + T1Client.Bankrupt.NCSum(new int[]{17, 27})))));
			T1Client.Schedule3[100] = ((TMultiForm)T1Client.T1164CEC).SumForms(33) + ((TMultiForm)T1Client.T2121CEC).SumForms(33) + ((TMultiForm)T1Client.T2042CEC).SumForms(33) + T12011Client.SumT5013Table(T1Client, 62) + T12011Client.SumT3Box(T1Client, 35);
			// Convert.ToByte turns the test into 1 or 0. The byte is 1 when either table has used
			// entries in the listed columns or any listed Schedule 3 line is non-zero.
			T1Client.Schedule3.B[0] = Convert.ToByte(T1Client.S3LPPTable.UsedSlipEntriesCount(new int[]{2, 5}) > 0 || T1Client.S3PersonalPropertyTable.UsedSlipEntriesCount(new int[]{2}) > 0 || T1Client.Schedule3.NCCount(new int[]{1, 2, 10, 11, 20, 21, 30, 31, 40, 41, 50, 51, 60, 61, 100, 101, 102, 107}) > decimal.Zero);
			T1Client.T936[60] = T1Client.Schedule3[108];
			T1Client.T936[61] = T1Client.Schedule3[100];
			T1Client.T936[62] = MathUtil.CFindPos(T1Client.T936.Sum(60, 61));
			T1Client.T936[63] = MathUtil.CFindPos(T1Client.T936[60]);
			T1Client.T936[64] = T1Client.Schedule3.NCSum(new int[]{2, 11, 21});
			if (T1Client.Schedule3[104] != decimal.Zero)
			{
				T1Client.T936[65] = T1Client.T2017.NCSum(new int[]{6, 12});
			}
			else
			{
				T1Client.T936[65] = decimal.Zero;
			}
			T1Client.T936[66] = MathUtil.CFindPos(T1Client.T936.Sum(64, 65));
			T1Client.T936[67] = MathUtil.CDollar(T1Client.T936[66] * TaxConstants.T936CapitalGainsRate);
			T1Client.T936[68] = MathUtil.CFindPos(T1Client.T936[60] - T1Client.T936[67]);
			T1Client.T936[69] = MathUtil.CFindMin(T1Client.T936[62], T1Client.T936[68]);
			T1Client.T936[70] = T12011Client.SumT3Box(T1Client, 1);
			T1Client.T936[71] = T12011Client.SumT3Box(T1Client, 7) + T12011Client.SumT3Box(T1Client, 8);
			T1Client.T936[74] = MathUtil.CFindPos(T1Client.T936[70] - T1Client.T936[71]);
			T1Client.T936[75] = MathUtil.CDollar(T1Client.T936[74] * TaxConstants.T936CapitalGainsRate);
			T1Client.T936[76] = MathUtil.CFindPos(T1Client.T936[69] - T1Client.T936[75]);
			T1Client.T936[1] = T1Client.T1[113];
			T1Client.T936[2] = Math.Abs(MathUtil.CFindNeg(T1Client.T1[32]));
			T1Client.T936[3] = Math.Abs(MathUtil.CFindNeg(T1Client.T1[30]));
			T1Client.T936[5] = MathUtil.CDollar(T1Client.T1[114] * 0.5m);
			T1Client.T936[7] = T1Client.T1OtherDed[32];
			T1Client.T936[8] = MathUtil.CFindPos(-T1Client.T1SelfEmploy[22]);
			T1Client.T936[13] = MathUtil.CFindPos(-T1Client.T1SelfEmploy[12]);
			T1Client.T936[20] = T1Client.T1.Sum(28, 29);
			T1Client.T936[21] = MathUtil.CFindPos(T1Client.T1[32]);
			T1Client.T936[22] = MathUtil.CFindPos(T1Client.T1[30]);
			T1Client.T936[23] = MathUtil.CFindPos(T1Client.T1SelfEmploy[22]);
			T1Client.T936[14] = MathUtil.CFindPos(T1Client.T1SelfEmploy[12]);
			T1Client.T936[24] = T1Client.T1OtherIncome[41];
			T1Client.T936[0] = T1Client.T1OtherIncome[66];
			T1Client.T936[80] = T1Client.T4APSummary[9];
			T1Client.T936[28] = MathUtil.CDollar(T1Client.T936.NCSum(new int[]{0, 23, 14, 24, 25, 26, 27, 80}));
			T1Client.T936[29] = MathUtil.CDollar(0.5m * T1Client.T1OtherIncome[61]);
			T1Client.T936[30] = T1Client.T936[76];
			T1Client.T936[31] = T1Client.T936.NCSum(new int[]{20, 21, 22, 28, 29, 30});
			// These three calls come after every T936 line is written in this method.
			T12011Client.CalcBasicAmountsPart2_CalcT657Part1(T1Client);
			T12011Client.CalcBasicAmountsPart2_CalcT657Part2(T1Client);
			T12011Client.CalcT1NetCapitalLosses(T1Client);
			StructUtil.Assign2Values(T1Client.T1Student, 1, T1Client.T1Student, 2, T1Client.T1StudentTable.SumSlips(0));
			StructUtil.Assign2Values(T1Client.T1Student, 5, T1Client.T1Student, 34, T1Client.T1Student.Sum(10, 26, 4));
			T1Client.T1Student[6] = T1Client.T1Student.NCSum(new int[]{2, 5});
			T1Client.T1StudentTable.AddBlankLine(new int[1], new int[1], new int[0]);
			decimal slipAmount;
			// A byte of 0 or 1 includes the client's own slip amounts, and any other value gives
			// zero.
			if (IsByteInArray(T1Client.T1Donations.PeekB(1), new byte[]
			{
				0,
				1
			}))
			{
				slipAmount = T12011Client.SumT3Box(T1Client, 16) + T1Client.T4Summary[11] + T1Client.T4ASummary[22] + T1Client.T2202ASummary[3] + T12011Client.SumT5013Table(T1Client, 16);
			}
			else
			{
				slipAmount = 0m;
			}
			// A byte of 1 with a spouse return also adds the spouse's slip amounts from the same
			// boxes.
			if (T1Client.T1Donations.PeekB(1) == (byte)1 && T1Spouse != null)
			{
				slipAmount = slipAmount + T12011Client.SumT3Box(T1Spouse, 16) + T1Spouse.T4Summary[11] + T1Spouse.T4ASummary[22] + T1Spouse.T2202ASummary[3] + T12011Client.SumT5013Table(T1Spouse, 16);
			}
			T1Client.T1Donations[1] = slipAmount;
			T1Client.T1Donations[2] = T1Client.T1Donations[1] + T1Client.T1DonationsTable.SumSlips(0);
			T1Client.T1Donations[64] = T1Client.T1Donations.Sum(65, 67);
			T1Client.T1Donations[3] = T1Client.T1Donations.R[20];
			T1Client.T1Donations[62] = T1Client.T1Donations.NCSum(new int[]{23, 26, 29, 32});
			StructUtil.Assign2Values(T1Client.T1Donations, 60, T1Client.T1Donations, 40, T1Client.T1DonationsUSTable.SumSlips(0));
			T1Client.T1DonationsUSTable.AddBlankLine(new int[1], new int[1], new int[0]);
			T1Client.T1Donations[42] = T1Client.T1Donations.NCSum(new int[]{40, 41, 61});
			TDateTime infoDate = (TDateTime)T1Client.T1Info[4];
			ushort year = (ushort)infoDate.Date.Year;
			if (year == TaxConstants.TaxYear)
			{
				T1Client.T1Donations[46] = T1Client.T1Donations[44];
			}
			else
			{
				T1Client.T1Donations[46] = MathUtil.CDollar(T1Client.T1Donations[44] * 0.75m);
			}
			T1Client.T1Donations[49] = T1Client.T1Donations.Sum(47, 48);
			T1Client.T1Donations[50] = MathUtil.CDollar(T1Client.T1Donations[49] * 0.25m);
			StructUtil.Assign2Values(T1Client.T1Donations, 51, T1Client.T1Donations, 54, T1Client.T1Donations.NCSum(new int[]{46, 50}));
			T1Client.T1Donations[6] = T1Client.T1Donations.NCSum(new int[]{2, 64, 62, 3});
			T1Client.T1Donations[43] = T1Client.T1Donations.NCSum(new int[]{42, 6});
			T1Client.Schedule9[20] = T1Client.T1Donations.NCSum(new int[]{2, 62, 3});
			T1Client.Schedule9.R[21] = T1Client.T1Donations.R[65];
			T1Client.Schedule9.R[22] = T1Client.T1Donations.R[66];
			T1Client.Schedule9.R[23] = T1Client.T1Donations.R[67];
			T1Client.Schedule9.R[1] = T1Client.Schedule9.Sum(20, 23);
			T12011Client.CalcT1Schedule5EligibleDependants(T1Client.Schedule5, T1Client.T1DependantTable, (decimal)TaxConstants.EndOfTaxYear, T1Client.T1Info[0]);
			if (T1Client.T1Calc[0] < 18m && T1Client.T1Info.B[0] == 1)
			{
				T1Client.T1OtherCredits[50] = TaxConstants.DisabilitySupplement;
			}
			else
			{
				T1Client.T1OtherCredits[50] = decimal.Zero;
			}
			T1Client.T1OtherCredits[52] = TaxConstants.DisabilitySupplementBaseAmount;
			T1Client.T1OtherCredits[53] = MathUtil.CFindPos(T1Client.T1OtherCredits[51] - T1Client.T1OtherCredits[52]);
			T1Client.T1OtherCredits[54] = MathUtil.CFindPos(T1Client.T1OtherCredits[50] - T1Client.T1OtherCredits[53]);
			if (T1Client.T1Info.B[0] == 1)
			{
				T1Client.Schedule1[106] = MathUtil.CDollar((TaxConstants.DisabilityAmount + T1Client.T1OtherCredits[54]) * T1Client.T1Calc[3] / (decimal)TaxConstants.DaysInYear * T1Client.T1Calc[4] / (decimal)TaxConstants.DaysInYear);
			}
			else
			{
				T1Client.Schedule1[106] = decimal.Zero;
			}
			int index;
			// Scans T4E rows from last to first for column 3 equal to 30. If no row matches, index
			// ends at -1.
			for (index = T1Client.T4ETable.GroupCount - 1; index >= 0; index--)
			{
				if (((TSingleGroup)T1Client.T4ETable[index]).R[3] == 30m)
				{
					break;
				}
			}
			if (index >= 0)
			{
				T1Client.T1SocialBenefitsRepayment[1] = T1Client.T4E[4];
			}
			else
			{
				T1Client.T1SocialBenefitsRepayment[1] = decimal.Zero;
			}
			T1Client.T1SocialBenefitsRepayment[4] = T1Client.T4E[8];
			T1Client.T1SocialBenefitsRepayment[5] = MathUtil.CFindPos(T1Client.T1SocialBenefitsRepayment[1] - T1Client.T1SocialBenefitsRepayment[4]);
			// index is reused here to walk the FTC copies from last to first.
			for (index = ((TMultiForm)T1Client.T1FTC).CopyCount - 1; index >= 0; index--)
			{
				TSingleGroup ftcForm = T1Client.T1FTC[index];
				for (int column = 0; column <= 3; column++)
				{
					ftcForm[15 + column] = ftcForm.NCSum(new int[]
					{
						column,
						5 + column
					});
					ftcForm[65 + column] = ftcForm.NCSum(new int[]
					{
						45 + column,
						50 + column
					});
				}
				ftcForm[19] = ftcForm.NCSum(new int[]{4, 9});
				ftcForm[69] = ftcForm.NCSum(new int[]{49, 54});
				ftcForm[25] = MathUtil.CFindPos(ftcForm[65] - MathUtil.CDollar(ftcForm[15] * 0.15m));
				ftcForm[30] = decimal.Zero;
				ftcForm[31] = decimal.Zero;
			}
			T1Client.T1OtherDed[28] = ((TMultiForm)T1Client.T1FTC).SumForms(25);
			T12011Client.CalcT1A(T1Client);
		}

		public static void CalcPostLoop(T12011Client client, T12011Client spouse)
		{
			decimal amt_tr = client.T1Student[3];
			int line = 11;
			// The lines used are 11, 15, 19, 23 and 27. Each takes the smaller of the remainder
			// and the line before it. For example, 3 = 1500, 10 = 1000 and 14 = 800 give 11 =
			// 1000, then 15 = 500 and 17 = 300.
			for (int i = 1; i <= 5; i++)
			{
				client.T1Student[line] = MathUtil.CFindMin(amt_tr, client.T1Student[line - 1]);
				amt_tr -= client.T1Student[line];
				if (i > 1)
				{
					client.T1Student[line + 2] = client.T1Student[line - 1] - client.T1Student[line];
				}
				line += 4;
			}
			client.T1Student[12] = client.T1Student[10] - client.T1Student[11];
			client.T1Student[4] = MathUtil.CFindPos(client.T1Student[6] - client.T1Student[3] - client.T1Student[12]);
			StructUtil.Assign2Values(client.T1Student, 32, client.T1Student, 33, client.T1Student.NCFindMin(new int[]{2, 4}));
			client.T1Student[35] = client.T1Student.Sum(11, 27, 4);
			client.T1Student[36] = client.T1Student[12];
			client.T1Student[37] = client.T1Student[32];
			client.T1Student[38] = client.T1Student.Sum(17, 33, 4);
			amt_tr = client.T1Donations[13];
			line = 21;
			for (int i = 1; i <= 5; i++)
			{
				client.T1Donations[line] = MathUtil.CFindMin(amt_tr, client.T1Donations[line - 1]);
				amt_tr -= client.T1Donations[line];
				client.T1Donations[line + 1] = client.T1Donations[line - 1] - client.T1Donations[line];
				line += 3;
			}
			client.T1Donations[36] = client.T1Donations.NCSum(new int[]{20, 23, 26, 29, 32});
			client.T1Donations[37] = client.T1Donations.NCSum(new int[]{21, 24, 27, 30, 33});
			client.T1Donations[35] = MathUtil.CFindPos(client.T1Donations[2] + client.T1Donations[64] - MathUtil.CFindPos(client.T1Donations[13] - client.T1Donations[37]));
			StructUtil.Assign2Values(client.T1Donations, 38, client.T1Donations, 5, client.T1Donations.NCSum(new int[]{25, 28, 31, 34, 35}));
			client.T1Donations[59] = client.T1Donations.NCSum(new int[]{58, 5});
			client.T1DonationsTable.AddBlankLine(new int[1], new int[1], new int[0]);
			// String 0 names the linked form, optionally followed by a hash and a copy number.
			string linkedForm = client.T2038.S[0];
			bool linked = false;
			// linked stays true only if the table has rows and every one has column 0 equal to 91.
			// The "& linked" test stops the loop at the first row that differs.
			if (client.T2038STable.GroupCount > 0)
			{
				linked = true;
				for (int i = client.T2038STable.GroupCount - 1; i >= 0 & linked; i--)
				{
					linked = (((TSingleGroup)client.T2038STable[i]).R[0] == 91m);
				}
			}
			// Both operands of the non-short-circuit & are plain booleans, so no side effect
			// depends on it.
			if (!string.IsNullOrEmpty(linkedForm) & !linked)
			{
				int copyIndex = 0;
				int hashPos = linkedForm.IndexOf('#');
				if (hashPos >= 0)
				{
					// The number read after the hash defaults to 1 and is reduced by one to give a
					// zero-based copy index. The name is then cut at the hash.
					copyIndex = StrUtil.DelphiStrToIntDef(StrUtil.DelphiSubstring(linkedForm, hashPos + 1, 5), 1) - 1;
					linkedForm = linkedForm.Substring(0, hashPos);
				}
				// Comparisons ignore case. The copy index must be below the form's copy count, so
				// a number beyond the existing copies stays unlinked.
				if (string.Compare("T2042", linkedForm, true) == 0 && copyIndex < ((TMultiForm)client.T2042).CopyCount)
				{
					linked = true;
				}
				else if (string.Compare("T2121", linkedForm, true) == 0 && copyIndex < ((TMultiForm)client.T2121).CopyCount)
				{
					linked = true;
				}
				else if (string.Compare("T2125", linkedForm, true) == 0 && copyIndex < ((TMultiForm)client.T2125).CopyCount)
				{
					linked = true;
				}
				else if (string.Compare("T1163", linkedForm, true) == 0 && copyIndex < ((TMultiForm)client.T1164).CopyCount)
				{
					linked = true;
				}
			}
			if (!linked)
			{
				if (client.T2038.NCCount(new int[]{64, 65, 67}) > 0.0m || client.T2038SSummary.Count(31, 32) > 0.0m)
				{
					client.AddAudit(T12011Main.adITCLinkToForm);
				}
			}
			client.T1206[11] = client.Schedule1[32] + client.T2038[15];
			client.T1206[12] = client.Schedule1[126];
			client.T1206[13] = MathUtil.CFindPos(client.T1206[11] - client.T1206[12]);
			client.T1206[14] = MathUtil.CFindMax(client.T1206[10], client.T1206[13]);
		}

		public static void CalcFitnessCredit(T12011Client client)
		{
			// Under the 90 percent rule the credit is zeroed and the calculation is skipped.
			if (IsSubjectTo90PercentRule(client))
			{
				client.Schedule1[137] = 0m;
				return;
			}
            client.Schedule1[137] = CalculateFitnessCredit(client);
		}

		public static void CalcArtCredit(T12011Client client)
		{
			if (IsSubjectTo90PercentRule(client))
			{
				client.Schedule1[149] = 0m;
				return;
			}
            client.Schedule1[149] = CalculateArtCredit(client);
		}
		
		public static void CalcMedicalExpensesPart1_ShowOtherDependantTables(T12011Client Changed, T12011Client Unchanged)
		{
			// Reads rows 0 to 2 directly, so the table must hold at least three rows. A name in
			// any of them sets byte 4.
			if (!string.IsNullOrEmpty(((TSingleGroup)Changed.T1MedicalTableDependantsOther[0]).S[0]) || !string.IsNullOrEmpty(((TSingleGroup)Changed.T1MedicalTableDependantsOther[1]).S[0]) || !string.IsNullOrEmpty(((TSingleGroup)Changed.T1MedicalTableDependantsOther[2]).S[0]))
			{
				if (Unchanged != null)
				{
					// When a spouse return exists, Spouse2Bytes is used instead of a direct write
					// on the client's group.
					StructUtil.Spouse2Bytes(Changed.T1MedicalExpenses, Unchanged.T1MedicalExpenses, 4, 1);
				}
				else
				{
					Changed.T1MedicalExpenses.B[4] = (byte)1;
				}
			}
			else if (Unchanged != null)
			{
				StructUtil.Spouse2Bytes(Changed.T1MedicalExpenses, Unchanged.T1MedicalExpenses, 4, 0);
			}
			else
			{
				Changed.T1MedicalExpenses.B[4] = (byte)0;
			}
			// Byte 5 depends only on rows 1 and 2, so a name in row 0 alone sets byte 4 but clears
			// byte 5.
			if (!string.IsNullOrEmpty(((TSingleGroup)Changed.T1MedicalTableDependantsOther[1]).S[0]) || !string.IsNullOrEmpty(((TSingleGroup)Changed.T1MedicalTableDependantsOther[2]).S[0]))
			{
				if (Unchanged != null)
				{
					StructUtil.Spouse2Bytes(Changed.T1MedicalExpenses, Unchanged.T1MedicalExpenses, 5, 1);
					return;
				}
				Changed.T1MedicalExpenses.B[5] = (byte)1;
				return;
			}
			else
			{
				if (Unchanged != null)
				{
					StructUtil.Spouse2Bytes(Changed.T1MedicalExpenses, Unchanged.T1MedicalExpenses, 5, 0);
					return;
				}
				Changed.T1MedicalExpenses.B[5] = (byte)0;
				return;
			}
		}

		private static decimal CalcMedicalExpensesPart1_MedicalClaimOntario(T12011Client T1Client, TSingleGroup T1MedicalExpenses, TSingleGroup MedicalDependant, int[] calcArray, int[] visibleArray, int indexCount, decimal FedAmount, decimal ONAmount, int claimIndex, int maxIndex)
		{
			decimal result = 0.0m;
			// Once every slot has been used (indexCount equals maxIndex), nothing is written and 0
			// is returned, so extra rows add no Ontario amount.
			if (indexCount == maxIndex)
			{
				return result;
			}
			int calcIndex = calcArray[indexCount];
			int visibleIndex = visibleArray[indexCount];
			// The top-up applies only when the claim byte is not 1 and T1Info byte 11 is 5.
			if (T1MedicalExpenses.B[claimIndex] != 1 && T1Client.T1Info.B[11] == 5)
			{
				// Subtracts the federal cap from the expense capped at the Ontario amount. With ON
				// 15000, federal 10000 and an expense of 12000 the top-up is 2000; an expense of
				// 9000 gives 0.
				result = MathUtil.CFindPos(MathUtil.CFindMin(ONAmount, MedicalDependant[1]) - FedAmount);
				if (result > 0)
				{
					// Only a positive result fills the slot and makes it visible. A zero result
					// leaves the slot as the caller cleared it.
					T1MedicalExpenses[calcIndex] = result;
					T1MedicalExpenses.B[visibleIndex] = 1;
				}
			}
			else
			{
				// Outside Ontario, or with the claim byte at 1, the slot and its visible byte are
				// zeroed.
				T1MedicalExpenses[calcIndex] = 0;
				T1MedicalExpenses.B[visibleIndex] = 0;
			}
			return result;
		}

		public static void CalcMedicalExpensesPart1_MedicalClaim(T12011Client T1Client, TExpandingGroup MedicalTable, TSingleGroup T1MedicalExpenses, int otherMedicalIndex)
		{
			TSingleGroup medicalRow;
			int[] attendantCalc;
			int[] vanCalc;
			int[] movingCalc;
			int[] attendantVisible;
			int[] vanVisible;
			int[] movingVisible;
			int claimIndex;
			int flagIndex;
			int maxCount;
			// otherMedicalIndex picks the slot layout. Values 1 to 3 each get one slot per expense
			// type, and any other value uses the main layout with three slots per type.
			switch (otherMedicalIndex)
			{
			case 1:
				attendantCalc = new int[]
				{
					49
				};
				vanCalc = new int[]
				{
					50
				};
				movingCalc = new int[]
				{
					51
				};
				attendantVisible = new int[]
				{
					19
				};
				vanVisible = new int[]
				{
					20
				};
				movingVisible = new int[]
				{
					21
				};
				claimIndex = 1;
				flagIndex = 18;
				maxCount = 1;
				break;
			case 2:
				attendantCalc = new int[]
				{
					55
				};
				vanCalc = new int[]
				{
					56
				};
				movingCalc = new int[]
				{
					57
				};
				attendantVisible = new int[]
				{
					23
				};
				vanVisible = new int[]
				{
					24
				};
				movingVisible = new int[]
				{
					25
				};
				claimIndex = 2;
				flagIndex = 22;
				maxCount = 1;
				break;
			case 3:
				attendantCalc = new int[]
				{
					61
				};
				vanCalc = new int[]
				{
					62
				};
				movingCalc = new int[]
				{
					63
				};
				attendantVisible = new int[]
				{
					27
				};
				vanVisible = new int[]
				{
					28
				};
				movingVisible = new int[]
				{
					29
				};
				claimIndex = 3;
				flagIndex = 26;
				maxCount = 1;
				break;
			default:
				attendantCalc = new int[]
				{
					37,
					38,
					39
				};
				vanCalc = new int[]
				{
					40,
					41,
					42
				};
				movingCalc = new int[]
				{
					43,
					44,
					45
				};
				attendantVisible = new int[]
				{
					9,
					10,
					11
				};
				vanVisible = new int[]
				{
					12,
					13,
					14
				};
				movingVisible = new int[]
				{
					15,
					16,
					17
				};
				claimIndex = 0;
				flagIndex = 8;
				maxCount = 3;
				break;
			}
			// All flags and slots for this layout are cleared first, so amounts from an earlier
			// pass do not remain when rows change.
			T1Client.T1MedicalExpenses.B[flagIndex] = 0;
			T1Client.T1MedicalExpenses.ClearReals(attendantCalc);
			T1Client.T1MedicalExpenses.ClearReals(vanCalc);
			T1Client.T1MedicalExpenses.ClearReals(movingCalc);
			T1Client.T1MedicalExpenses.ClearBytes(attendantVisible);
			T1Client.T1MedicalExpenses.ClearBytes(vanVisible);
			T1Client.T1MedicalExpenses.ClearBytes(movingVisible);
			int attendantCount = 0;
			int vanCount = 0;
			int movingCount = 0;
			// The loop stops before the table's last row, so that row is never written.
			for (int i = 0; i < MedicalTable.GroupCount - 1; i++)
			{
				medicalRow = MedicalTable[i];
				if (medicalRow[0] >= T1MedicalExpenses[20] && medicalRow[0] <= T1MedicalExpenses[21])
				{
					// Byte 0 values 2, 3 and 4 cap column 2 at the federal amounts for attendant
					// care, van and moving, and try for an Ontario top-up. Any other value copies
					// column 1 unchanged.
					switch (medicalRow.B[0])
					{
					case 2:
						medicalRow[2] = MathUtil.CFindMin(medicalRow[1], TaxConstants.AttendantCareFederalAmount);
						if (CalcMedicalExpensesPart1_MedicalClaimOntario(T1Client, T1MedicalExpenses, medicalRow, attendantCalc, attendantVisible, attendantCount, TaxConstants.AttendantCareFederalAmount, TaxConstants.AttendantCareONAmount, claimIndex, maxCount) > 0.0m)
						{
							// The counter advances only when a top-up was written, so the next
							// qualifying row takes the next free slot.
							T1Client.T1MedicalExpenses.B[flagIndex] = 1;
							attendantCount++;
						}
						break;
					case 3:
						medicalRow[2] = MathUtil.CFindMin(medicalRow[1], TaxConstants.AttendantCareVanFederalAmount);
						if (CalcMedicalExpensesPart1_MedicalClaimOntario(T1Client, T1MedicalExpenses, medicalRow, vanCalc, vanVisible, vanCount, TaxConstants.AttendantCareVanFederalAmount, TaxConstants.AttendantCareVanONAmount, claimIndex, maxCount) > 0.0m)
						{
							T1Client.T1MedicalExpenses.B[flagIndex] = 1;
							vanCount++;
						}
						break;
					case 4:
						medicalRow[2] = MathUtil.CFindMin(medicalRow[1], TaxConstants.AttendantCareMovingFederalAmount);
						if (CalcMedicalExpensesPart1_MedicalClaimOntario(T1Client, T1MedicalExpenses, medicalRow, movingCalc, movingVisible, movingCount, TaxConstants.AttendantCareMovingFederalAmount, TaxConstants.AttendantCareMovingONAmount, claimIndex, maxCount) > 0.0m)
						{
							T1Client.T1MedicalExpenses.B[flagIndex] = 1;
							movingCount++;
						}
						break;
					default:
						medicalRow[2] = medicalRow[1];
						break;
					}
				}
				else
				{
					medicalRow[2] = 0;
				}
			}
			decimal claimPercent;
			if (T1Client.T1MedicalExpenses.B[0] == 0)
			{
				claimPercent = 100.0m;
			}
			else if (T1Client.T1MedicalExpenses.B[0] == 1)
			{
				claimPercent = 0.0m;
			}
			else
			{
				claimPercent = T1Client.T1MedicalExpenses[22];
			}
			// Totals are written only in Ontario (byte 11 equal to 5). Outside it, the slots
			// cleared above stay zero.
			if (T1Client.T1Info.B[11] == 5)
			{
				switch (otherMedicalIndex)
				{
				case 1:
					T1Client.T1MedicalExpenses[52] = T1Client.T1MedicalExpenses.Sum(49, 51);
					T1Client.T1MedicalExpenses[53] = T1Client.T1MedicalExpenses[52];
					return;
				case 2:
					T1Client.T1MedicalExpenses[58] = T1Client.T1MedicalExpenses.Sum(55, 57);
					T1Client.T1MedicalExpenses[59] = T1Client.T1MedicalExpenses[58];
					return;
				case 3:
					T1Client.T1MedicalExpenses[64] = T1Client.T1MedicalExpenses.Sum(61, 63);
					T1Client.T1MedicalExpenses[65] = T1Client.T1MedicalExpenses[64];
					return;
				default:
					T1Client.T1MedicalExpenses[46] = T1Client.T1MedicalExpenses.Sum(37, 45);
					// Only the main layout applies the percentage. For example, 46 = 3000 at 40
					// gives 47 = 1200; the other layouts copy their total unchanged.
					T1Client.T1MedicalExpenses[47] = T1Client.T1MedicalExpenses[46] * MathUtil.CSafeDivide(claimPercent, 100m);
					return;
				}
			}
		}

		public static TSingleGroup CalcMedicalExpensesPart1_FindLinkToDependant(T12011Client Changed, TSingleGroup OtherDep)
		{
			// An existing link to the dependant table is tried first.
			TSingleGroup dependant = ((TPrimativeGroup)OtherDep).FindLinkSingle((IPrimativeGroup)Changed.T1DependantTable);
			if (dependant == null)
			{
				for (int i = 0; i < Changed.T1DependantTable.GroupCount; i++)
				{
					TSingleGroup candidate = Changed.T1DependantTable[i];
					// Otherwise the row's name is matched, ignoring case, against "first last"
					// built from strings 1 and 2 and trimmed. The first match is linked, so later
					// calls find it through the link; no match returns null.
					if (OtherDep.S[0].ToLower().CompareTo(string.Format("{0} {1}", candidate.S[1], candidate.S[2]).Trim().ToLower()) == 0)
					{
						((TPrimativeGroup)candidate).AddLink(OtherDep);
						dependant = candidate;
						break;
					}
				}
			}
			return dependant;
		}
        /// <summary>
        /// Transfers the listed lines of the source group as items into the destination group.
        /// Count is advanced for every item transferred.
        /// </summary>
        public static void TransferInfo(TSingleGroup SourceGroup, TExpandingGroup DestGroup, int[] Lines, ref int Count)
        {
            // The field code keeps the source group's ID, copy and slip; only its Index changes
            // for each line.
            TFieldCode temp = new TFieldCode(SourceGroup.GroupID, SourceGroup.CopyNo, SourceGroup.SlipNo, 0, 0);
            temp.GroupID = SourceGroup.GroupID;

            // Runs once for each entry in Lines, and an empty array transfers nothing; Count is
            // updated by TransferItem.
            for (int i = 0; i <= Lines.GetUpperBound(0); i++)
            {
                // Line numbers are narrowed to short to fit the field code's Index.
                temp.Index = (short)Lines[i];

                TransferItem(DestGroup, temp, SourceGroup[temp.Index], ref Count);
            }
        }

        public static void SwapYesNoFields(TSingleGroup ClientGroup, TSingleGroup SpouseGroup, int index, byte yes, byte no)
        {
            // If either of the top two flag bits (0xC0) of the spouse's field is set, the spouse's
            // answer drives the client's. Otherwise the client's answer drives the spouse's.
            if (((int)SpouseGroup.BF[index] & 0xC0) != 0)
            {
                // Any value other than yes counts as no. With yes = 1 and no = 2, a spouse value
                // of 1 gives the client 2, while a value of 0 gives the client 1.
                if (SpouseGroup.B[index] == yes)
                {
                    ClientGroup.SetBDirect(index, no);
                }
                else
                {
                    ClientGroup.SetBDirect(index, yes);
                }
            }
            else
            {
                if (ClientGroup.B[index] == yes)
                {
                    SpouseGroup.SetBDirect(index, no);
                }
                else
                {
                    SpouseGroup.SetBDirect(index, yes);
                }
            }
        }
    }
}
