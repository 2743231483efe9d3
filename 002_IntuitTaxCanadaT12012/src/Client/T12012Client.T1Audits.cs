/*
 * Runs audit checks on a tax client's return and raises warnings through AddAudit, AddAudit2 and
 * AddAuditForm, each tied to a form group, a copy or a field index. Every check reads the
 * T12012Client passed in, compares field values against each other or against TaxConstants limits,
 * and adds a warning when a rule fails; none of the shown checks change field values. The
 * auto-expense routine combines per-copy checks with cross-form checks:
 * AuditT1_CheckForDuplicateAutoCCA matches business CCA rows against vehicles linked through
 * AutoAllocationBusiness. SFDSICCodeInvalid and CheckSIC return a flag instead of raising
 * warnings.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Xml;

using Intuit.Tax.Engine;
using Intuit.Tax.Engine.Client;
using Intuit.Tax.Engine.File;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;

using ProFileTL;
using ProFileTL.Client;
using ProFileTL.Form;
using ProFileTL.Group;

using Intuit.Tax.ProfileSupport.Misc;
using Intuit.Tax.ProfileSupport.Province;
using Intuit.Tax.ProfileSupport.Util;

using Intuit.Tax.Canada.T1.Client;

namespace Intuit.Tax.Canada.T12012.Client
{
	public partial class T12012Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder, IOnlineChanges
	{
		public static void DoCanClaimEIOverpayment( T12012Client T1Client)
        {
            // This function determines when an EI overpayment can be claimed as a deduction and not a nonrefundable credit.

            int Year = 0;
            int Month = 0;
            int Day = 0;
            // Splits the packed date in T1Info.R[7] into year, month and day; only Year is used in
            // the test below.
            Intuit.Tax.ProfileSupport.Misc.TDateTime.DecodeDate(T1Client.T1Info.R[7], ref Year, ref Month, ref Day);
            // All five conditions must hold: the decoded year is at least three more than
            // TaxConstants.TaxYear, the client status is below 7, the date is set and later than
            // the expiration constant, and T1 field 320 carries an amount.
            if ((Year - TaxConstants.TaxYear >= 3) && ((int)T1Client.ClientStatus < 7) && (T1Client.T1Info.R[7] != 0) &&
                (T1Client.T1Info.R[7] > TaxConstants.EIOverpaymentExpirationDate) && (T1Client.T1.R[320] > 0))
            {
                T1Client.AddAudit2(T12012Main.adNonRefundableEIOverpayment, T1Client.T1, OFDType.Field, 320);
            }
        }
		public static void DoProvincialCredits( T12012Client T1Client)
		{
			// A client is required to claim the federal credit at the
			// same time as a provincial credit. TIR70242
			TSingleGroup T1Credits = null;
			// The province lookup only runs when both other-credit fields 78 and 79 are positive;
			// otherwise T1Credits stays null and no warning is raised.
			if ((T1Client.T1OtherCredits[78] > 0) && (T1Client.T1OtherCredits[79] > 0))
			{
				T1Province testProv = (T1Province)T1Client.T1.B[6];
				// Only five provinces have a credits group here; any other value of T1.B[6] leaves
				// T1Credits null, which skips the check.
				switch (testProv)
				{
					case T1Province.AB:
						T1Credits = T1Client.ABCredits;
						break;

					case T1Province.BC:
						T1Credits = T1Client.BCCredits;
						break;

					case T1Province.NF:
						T1Credits = T1Client.NFCredits;
						break;

					case T1Province.MB:
						T1Credits = T1Client.MBCredits;
						break;

					case T1Province.ON:
						T1Credits = T1Client.ONCredits;
						break;

					default:
						T1Credits = null;
						break;
				}
			}
			// Flags field 101 of the chosen provincial group when it is zero while the federal
			// amounts are present.
			if ((T1Credits != null) && (T1Credits[101] == 0))
			{
				T1Client.AddAudit2(T12012Main.adAdoptionFedNotProv, T1Credits, OFDType.Field, 101);
			}
		}
		public static void DoT929( T12012Client T1Client)
		{
			// if t929 line 0 is zero, then any section 3 values are flagged
			if (0 == T1Client.T1Info.B[0])
			{
				bool Invalid = false;
				// Each attendant-care row with a positive amount is flagged on its own field, so
				// three such rows give three field warnings.
				for (int I = 0; I < T1Client.T929AttendantCareTable.GroupCount; I++)
				{
					if (T1Client.T929AttendantCareTable.Group(I).R[0] > 0)
					{
						Invalid = true;
						T1Client.AddAudit2(T12012Main.adT929ImpairmentOnly, T1Client.T929AttendantCareTable[I], OFDType.Field);
					}
				}
				// One extra copy-level warning on T1Info is added only once, however many rows
				// were flagged.
				if (Invalid)
				{
					T1Client.AddAudit2(T12012Main.adT929ImpairmentOnly, T1Client.T1Info, OFDType.Copy);
				}
			}
		}
		public static void DoON428(T12012Client T1Client)
		{
			// 2011 OnHealthPremium Bug. Ontario does not use same advance information as Federal. And the
			// advance indication is per copy.  i.e. if we are in advanced principal residence, it is not 
			// automatically set in the Province.  This Audit Warning forces a user review of this situation.
			if (((int)((TPrimativeGroup)T1Client.ON428).ChangeMode & 2048) != 2048 && T1Client.ON428.R[3] != T1Client.ON428.R[177])
			{
				T1Client.AddAudit2(T12012Main.adPostBankruptcyOntarioHealthPremium, T1Client.ON428, OFDType.Field, 3);
			}
		}
		public static void DoSchedule5Audit(T12012Client T1Client)
		{
			if (T1Client.T1Info[0] == 0)
			{
				if (T1Client.Schedule5.B[5] > 0)
				{
					// Uses AddAudit with no group or field, so this warning is not attached to a
					// specific field.
					T1Client.AddAudit(T12012Main.adMissingStatusChangedDate);
				}
			}
		}
		public static void DoSchedule7Audit(T12012Client T1Client)
		{
			TSingleGroup Sched7 = T1Client.Schedule7;
			// The two limit checks are independent, and either or both fields can be flagged in
			// one call.
			if (Sched7.R[16] > TaxConstants.Schedule7HBPLimit)
			{
				T1Client.AddAudit2(T12012Main.adSchedule7ExcessHBP, Sched7, OFDType.Field, 16);
			}
			if (Sched7.R[15] > TaxConstants.Schedule7LLPLimit)
			{
				T1Client.AddAudit2(T12012Main.adSchedule7ExcessLLP, Sched7, OFDType.Field, 15);
			}
		}
		public static void DoSchedule8Audit(T12012Client T1Client)
		{
			// TIR 74508 - check election month only when there is an election
			if (T1Client.Schedule8.B[2] == 1 && T1Client.T2204[37] != 0)
			{
				// FindMonth turns the T2204 date in field 37 into a month number, which must equal
				// Schedule8 field 25; the outer test skips this when no election is made or field
				// 37 is zero.
				if (T1Client.Schedule8[25] != MathUtil.FindMonth(T1Client.T2204[37]))
				{
					T1Client.AddAudit2(T12012Main.adSchedule8ElectionMonth, T1Client.Schedule8, OFDType.Field, 25);
				}
			}
		}
        public static void DoRC310(T12012Client T1Client)
        {
            var RC310 = T1Client.RC310;

            // Check that fields 1-3 are appropriately completed before printing
            if (RC310.R[2] > 0)
            {
                if (RC310.R[4] == 0) { T1Client.AddAudit2(T12012Main.adRC310PleaseComplete, RC310, OFDType.Field, 4); }

                if (RC310.R[8] == 0) { T1Client.AddAudit2(T12012Main.adRC310PleaseComplete2, RC310, OFDType.Field, 8); }
            }

            // Runs whatever field 2 holds, so a positive field 4 with field 2 at zero is still
            // flagged.
            if (RC310.R[4] > RC310.R[2]) { T1Client.AddAudit2(T12012Main.adRC310Line3ExceedsLine3, RC310, OFDType.Field, 4); }
        }
		/// <summary>
		/// For every copy of the given CCA group, flags the claim field named by claimIndex when it
		/// is positive while Schedule1 field 15 is zero.
		/// </summary>
		private static void DoBusinessStatementCcaAudits(T12012Client T1Client, IMultiSingle group, int claimIndex)
		{
			for (int I = 0; I < group.CopyCount; I++)
			{
				ISingleGroup ccaClassGroup = group[I];
				if ((T1Client.Schedule1[15] == 0) && (ccaClassGroup[claimIndex] > 0))
				{
					T1Client.AddAudit2(T12012Main.adCCANoClaimIfNoTaxToPay, (TSingleGroup)ccaClassGroup, OFDType.Field, claimIndex);
				}
			}
		}

        #region AuditT1

		public static void AuditT1_AddDraftWarnings( T12012Client T1Client)
		{
			// add Draft Warnings for forms which are marked draft and are being used.

			for (int SelectionIndex = 0; SelectionIndex < T1Client.ExplorerSelectionList.Count; SelectionIndex++)
			{
				TFileFormRecord FieldSelection = T1Client.ExplorerSelectionList[SelectionIndex];
				IFormInformationAbstract FormInfo = T1Client.GetFormInformation((int)FieldSelection.FieldRef.FormID);
				// The low bit of FormStatus marks a draft form; the warning also needs the form
				// information to exist and IsFormUsed to report the copy in use.
				if (null != FormInfo && ((int)FormInfo.FormStatus & 1) == 1 && T1Client.IsFormUsed(FormInfo, (int)FieldSelection.FieldRef.FormID, FieldSelection.FieldRef.CopyNo))
				{
					T1Client.AddAuditForm(T12012Main.adDraftForm, (int)FieldSelection.FieldRef.FormID, FieldSelection.FieldRef.CopyNo);
				}
			}
		}
        public static void AuditT1_AddAutoWarnings(T12012Client T1Client)
        {
			#region Business Warnings

			TSingleGroup SingleBus;
			TExpandingGroup T777CCAClass;
			TExpandingGroup TCCAClass;
			bool First;
			bool Matching;
			decimal TotalAlloc;
			decimal AllocYearEnd = decimal.Zero;
			decimal EmpStartWarn = decimal.Zero;
			int I;
			int J;

			// Check Kilometers
			for (I = 0; I < T1Client.T777Auto.CopyCount; I++)
			{
				SingleBus = T1Client.T777Auto[I];
				if (SingleBus[61] < 0)
				{
					T1Client.AddAudit(T12012Main.adAutoExpenseNegative, I, 0);
				}

				T777CCAClass = T1Client.T777AutoCCA[I];
				// TIR 46173
				if (T777CCAClass.GroupCount > 0)
				{
					TSingleGroup TCCAGroup = (TSingleGroup)T777CCAClass[0];
					// Flags a class 10.1 vehicle when fields 2 and 3 both carry amounts.
					if (TCCAGroup[0] == 10.1M && TCCAGroup[2] > 0 && TCCAGroup[3] > 0)
					{
						T1Client.AddAudit2(T12012Main.adSeparateAutoSchedule, TCCAGroup, OFDType.Field, 3);
					}
				}

				// TIR61299 SR20061031010026
				if (T777CCAClass.GroupCount > 0)
				{
					TSingleGroup CCAGroup = (TSingleGroup)T777CCAClass[0];
					// Class 10 cost in field 22 above 30000 is flagged; the next test flags any
					// field-22 amount whose date in field 12 is on or before the end of the
					// previous tax year.
					if (CCAGroup[0] == 10 && CCAGroup[22] > 30000M)
					{
						T1Client.AddAudit2(T12012Main.adAutoCostover30000, CCAGroup, OFDType.Field, 22);
					}
					if (CCAGroup[22] > 0 && CCAGroup[12] <= TaxConstants.EndOfPreviousTaxYear)
					{
						T1Client.AddAudit2(T12012Main.adAdditionPreviousYear, CCAGroup, OFDType.Field, 22);
					}
				}

				// Fields 42 to 44 are compared pairwise with fields 38 to 40; each excess is
				// flagged on its own field.
				if (SingleBus[42] > SingleBus[38])
				{
					T1Client.AddAudit2(T12012Main.adReimbursementsExceedAllowableExp, SingleBus, OFDType.Field, 42);
				}

				if (SingleBus[43] > SingleBus[39])
				{
					T1Client.AddAudit2(T12012Main.adReimbursementsExceedAllowableExp, SingleBus, OFDType.Field, 43);
				}

				if ((SingleBus[44]) > (SingleBus[40]))
				{
					T1Client.AddAudit2(T12012Main.adReimbursementsExceedAllowableExp, SingleBus, OFDType.Field, 44);
				}

				if ((SingleBus[0] > SingleBus[1]))
				{
					T1Client.AddAudit2(T12012Main.adAutoKilometers, SingleBus, OFDType.Field, 0);
				}

				// Kilometres are required once there are expenses in field 37 or the first CCA row
				// has field 9 or 10 set; field 0 and field 1 each get their own warning when zero.
				if (SingleBus.R[37] > 0 || (T1Client.T777AutoCCA[I].GroupCount > 0 && (((TSingleGroup)T1Client.T777AutoCCA[I][0]).R[9] != 0 || ((TSingleGroup)T1Client.T777AutoCCA[I][0]).R[10] != 0)))
				{
					if ((SingleBus.R[0]) == 0)
					{
						T1Client.AddAudit2(T12012Main.ad777AutoEnterEmploymentKilometers, SingleBus, OFDType.Field, 0);
					}
				}

				if (SingleBus.R[37] > 0 || (T1Client.T777AutoCCA[I].GroupCount > 0 && (((TSingleGroup)T1Client.T777AutoCCA[I][0]).R[9] != 0 || ((TSingleGroup)T1Client.T777AutoCCA[I][0]).R[10] != 0)))
				{
					if ((SingleBus.R[1]) == 0)
					{
						T1Client.AddAudit2(T12012Main.ad777AutoEnterTotalKilometers, SingleBus, OFDType.Field, 1);
					}
				}
			}

			// Check Auto Business Allocation
			TExpandingGroup AllocTable;
			TSingleGroup AllocGroup;

			// Checks each allocation copy on its own; First, Matching, TotalAlloc and InUseCount
			// reset per copy, so AllocYearEnd and EmpStartWarn only compare rows within one copy.
			for (I = 0; I < T1Client.AutoAllocationBusiness.CopyCount; I++)
			{
				First = true;
				Matching = true;
				TotalAlloc = 0;
				int InUseCount = 0;
				for (J = 0; J < T1Client.AutoAllocationBusiness[I].GroupCount; J++)
				{
					AllocGroup = T1Client.AutoAllocationBusiness[I][J];
					// A non-empty row with no link is reported as not found; a linked row with no
					// percentage in field 5 gets a separate warning.
					if (!AllocGroup.IsEmpty() && AllocGroup.LinkCount == 0)
					{
						T1Client.AddAudit2(T12012Main.adAutoBusinessBusinessNotFound, AllocGroup, OFDType.Schedule);
					}
					if (!AllocGroup.IsEmpty() && AllocGroup.LinkCount > 0 && AllocGroup[5] == 0)
					{
						T1Client.AddAudit2(T12012Main.adAutoBusinessBusinessNoPercentage, AllocGroup, OFDType.Schedule);
					}
					// Only rows with a positive field 0 count as in use; the first such row sets
					// the reference values from fields 3 and 4 that later rows must match.
					if (AllocGroup[0] > 0)
					{
						InUseCount++;
						TotalAlloc += AllocGroup[0];
						if (First)
						{
							AllocYearEnd = AllocGroup[3];
							EmpStartWarn = AllocGroup[4];
							First = false;
						}
						else
						{
							if ((AllocYearEnd != (AllocGroup[3]) || (EmpStartWarn != (AllocGroup[4]))))
							{
								Matching = false;
							}
						}
					}
				}
				// On any mismatch every in-use row is flagged, not only the rows that differ from
				// the first.
				if (!Matching)
				{
					for (J = 0; J < T1Client.AutoAllocationBusiness[I].GroupCount; J++)
					{
						AllocGroup = T1Client.AutoAllocationBusiness[I][J];
						if (!AllocGroup.IsEmpty() && AllocGroup[0] > 0)
						{
							T1Client.AddAudit2(T12012Main.adAutoBusinessNonMatchingYearEnds, AllocGroup, OFDType.Field);
						}
					}
				}
				// Example: rows of 60 and 30 total 90, so both are flagged; when no row is in use,
				// every non-empty row is flagged, since InUseCount is zero.
				if (TotalAlloc != 100)
				{
					for (J = 0; J < T1Client.AutoAllocationBusiness[I].GroupCount; J++)
					{
						AllocGroup = T1Client.AutoAllocationBusiness[I][J];
						if (!AllocGroup.IsEmpty())
						{
							if (AllocGroup[0] > 0 || InUseCount == 0)
							{
								T1Client.AddAudit2(T12012Main.adAutoBusinessNot100Allocation, AllocGroup, OFDType.Field);
							}
						}
					}
				}
			}

			// Check Auto Business Income
			for (I = 0; I < T1Client.AutoBusiness.CopyCount; I++)
			{
				SingleBus = T1Client.AutoBusiness[I];

				if (SingleBus[53] > 0)
				{
					AllocTable = T1Client.AutoAllocationBusiness[I];
					if (AllocTable.GroupCount == 0 || AllocTable.SumSlips(0) == 0)
					{
						T1Client.AddAudit2(T12012Main.adAutoBusinessNoAllocation, SingleBus, OFDType.Field, 53);
					}
				}

				if (SingleBus[37] > 0 || (T1Client.AutoBusinessCCA[I].GroupCount > 0 && (((TSingleGroup)T1Client.AutoBusinessCCA[I][0]).R[9] != 0 || ((TSingleGroup)T1Client.AutoBusinessCCA[I][0]).R[10] != 0)))
				{
					if ((SingleBus.R[0]) == 0)
					{
						T1Client.AddAudit2(T12012Main.adBusAutoEnterBusinessKilometers, SingleBus, OFDType.Field, 0);
					}
				}

				if (SingleBus[37] > 0 || (T1Client.AutoBusinessCCA[I].GroupCount > 0 && (((TSingleGroup)T1Client.AutoBusinessCCA[I][0]).R[9] != 0 || ((TSingleGroup)T1Client.AutoBusinessCCA[I][0]).R[10] != 0)))
				{
					if ((SingleBus.R[1]) == 0)
					{
						T1Client.AddAudit2(T12012Main.adBusAutoEnterTotalKilometers, SingleBus, OFDType.Field, 1);
					}
				}

				if ((SingleBus[0] > SingleBus[1]))
				{
					T1Client.AddAudit2(T12012Main.adAutoKilometers, SingleBus, OFDType.Field, 0);
				}

				TCCAClass = T1Client.AutoBusinessCCA[I];
				// A first CCA row with an amount in field 20 but class 0 is flagged on the class
				// field so a vehicle class gets chosen.
				if ((TCCAClass.GroupCount > 0) && ((TSingleGroup)TCCAClass[0]).R[20] > 0 && ((TSingleGroup)TCCAClass[0]).R[0] == 0)
				{
					// TIR 44427, force user to select 
					T1Client.AddAudit2(T12012Main.adVerifyVehicleClass, (TSingleGroup)TCCAClass[0], OFDType.Field, 0);
				}
			}

			// Check for duplicate auto records in CCA regions
			AuditT1_CheckForDuplicateAutoCCA(T1Client, T1Client.T2125, T1Client.T2125CCAClass, T1Client.T2125PartnerCCAAuto);
			AuditT1_CheckForDuplicateAutoCCA(T1Client, T1Client.T2121, T1Client.T2121CCAClass, T1Client.T2121PartnerCCAAuto);
			AuditT1_CheckForDuplicateAutoCCA(T1Client, T1Client.T2042, T1Client.T2042CCAClass, T1Client.T2042PartnerCCAAuto);
			AuditT1_CheckForDuplicateAutoCCA(T1Client, T1Client.T1164, T1Client.T1164CCAClass, T1Client.T1164PartnerCCAAuto);
			#endregion


		}

		/// <summary>
		/// For each business copy, builds a list of class and field-2 pairs from the first CCA row
		/// of every auto allocation copy linked to it, then flags class 10 or 10.1 rows in the
		/// business and partner CCA tables whose class and field 1 match a listed pair.
		/// </summary>
		public static void AuditT1_CheckForDuplicateAutoCCA(T12012Client T1Client, TMultiSingle Business, TMultiExpanding BusinessCCA, TMultiExpanding PartnerCCA)
		{
			int I;
			int J;
			int K;
			TSingleGroup CCAGroup;
			TSingleGroup TempGroup;
			// Scratch group for the linked vehicles; it is cleared at the start of each business
			// copy so entries never carry over between businesses.
			TExpandingGroup AutoList = new TExpandingGroup((TGPClient)null, "", 2, 0, 0);
			for (I = 0; I < Business.CopyCount; I++)
			{
				AutoList.Clear();
				for (J = 0; J < T1Client.AutoAllocationBusiness.CopyCount; J++)
				{
					// FindLinkSingle returning a group means allocation copy J is linked to this
					// business; its vehicle is listed only if AutoBusinessCCA[J] has a row.
					if (Business[I].FindLinkSingle(T1Client.AutoAllocationBusiness[J]) != null)
					{
						if (T1Client.AutoBusinessCCA[J].GroupCount > 0)
						{
							TempGroup = (TSingleGroup)AutoList[AutoList.AddGroup()];
							TempGroup[0] = ((TSingleGroup)T1Client.AutoBusinessCCA[J][0]).R[0];
							TempGroup[1] = ((TSingleGroup)T1Client.AutoBusinessCCA[J][0]).R[2];
						}
					}
				}
				for (J = 0; J < BusinessCCA[I].GroupCount; J++)
				{
					CCAGroup = BusinessCCA[I][J];
					if (CCAGroup[0] == 10 || CCAGroup[0] == 10.1M)
					{
						for (K = 0; K < AutoList.GroupCount; K++)
						{
							// The break stops at the first match, so each CCA row is flagged at
							// most once even if several listed vehicles match it.
							if (CCAGroup[0] == ((TSingleGroup)AutoList[K]).R[0] && CCAGroup[1] == ((TSingleGroup)AutoList[K]).R[1])
							{
								T1Client.AddAudit2(T12012Main.adBusAutoVerifyDuplicate, CCAGroup, OFDType.Field);
								break;
							}
						}
					}
				}
				for (J = 0; J < PartnerCCA[I].GroupCount; J++)
				{
					CCAGroup = PartnerCCA[I][J];
					if (CCAGroup[0] == 10 || CCAGroup[0] == 10.1M)
					{
						for (K = 0; K < AutoList.GroupCount; K++)
						{
							if (CCAGroup[0] == ((TSingleGroup)AutoList[K]).R[0] && CCAGroup[1] == ((TSingleGroup)AutoList[K]).R[1])
							{
								T1Client.AddAudit2(T12012Main.adBusAutoVerifyDuplicate, CCAGroup, OFDType.Field);
								break;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns zero when Amount is at or below Threshold and Amount otherwise; for example (50,
		/// 100) and (100, 100) give 0, while (150, 100) gives 150.
		/// </summary>
		public static decimal AuditT1_LessIsZero(decimal Amount, decimal Threshold)
		{
			decimal AuditT1_LessIsZeroRet;
			if (Amount <= Threshold)
			{
				AuditT1_LessIsZeroRet = decimal.Zero;
			}
			else
			{
				AuditT1_LessIsZeroRet = Amount;
			}
			return AuditT1_LessIsZeroRet;
		}
		public static void AuditT1_NoKMData(T12012Client T1Client, TMultiExpanding CCAClass)
		{
			for (int I = 0; I < CCAClass.CopyCount; I++)
			{
				for (int J = 0; J < CCAClass[I].GroupCount; J++)
				{
					TSingleGroup CCAGroup = CCAClass[I][J];
					// Rows with flag 2 set to 1 need both kilometre fields 38 and 39; each zero
					// field gets its own warning.
					if (CCAGroup.B[2] == 1)
					{
						if (CCAGroup[38] == 0)
						{
							T1Client.AddAudit2(T12012Main.adPartnerCCANoKMData, CCAGroup, OFDType.Field, 38);
						}
						if (CCAGroup[39] == 0)
						{
							T1Client.AddAudit2(T12012Main.adPartnerCCANoKMData, CCAGroup, OFDType.Field, 39);
						}
					}
				}
			}
		}
		public static void AuditT1_YesKMData(T12012Client T1Client, TMultiExpanding CCAClass)
		{
			for (int I = 0; I < CCAClass.CopyCount; I++)
			{
				for (int J = 0; J < CCAClass[I].GroupCount; J++)
				{
					TSingleGroup CCAGroup = CCAClass[I][J];
					// The reverse of AuditT1_NoKMData: rows with flag 2 at zero that still carry
					// kilometres get one copy-level warning pointing at field 2.
					if (CCAGroup.B[2] == 0)
					{
						if (CCAGroup[38] > 0 || CCAGroup[39] > 0)
						{
							T1Client.AddAudit2(T12012Main.adCCANoLimitButKilometersEntered, CCAGroup, OFDType.Copy, 2);
						}
					}
				}
			}
		}
		public static void AuditT1_ReviewClass29(T12012Client T1Client, TMultiExpanding CCAClass)
		{
			for (int I = 0; I < CCAClass.CopyCount; I++)
			{
				for (int J = 0; J < CCAClass[I].GroupCount; J++)
				{
					TSingleGroup CCAGroup = CCAClass[I][J];
					// Flags class 29 rows with an amount in field 1 whose field-13 flags lack the
					// low bit.
					if (CCAGroup[0] == 29 && CCAGroup[1] > 0 && ((int)CCAGroup.RF[13] & 1) != 1)
					{
						T1Client.AddAudit2(T12012Main.adClass29PleaseReview, CCAGroup, OFDType.Field, 13);
					}
				}
			}
		}
        public static void AuditT1_S2AProvincialTuition(T12012Client T1Client, TSingleGroup AS2A)
        {
			// Amounts in both fields 17 and 18 are flagged on field 18; separately, field 15 above
			// field 25 is flagged on field 15.
			if (AS2A[17] > 0 && AS2A[18] > 0)
			{
				T1Client.AddAudit2(T12012Main.adS2ATransferFromOtherInfirmation, AS2A, OFDType.Field, 18);
			}

			if (AS2A[15] > AS2A[25])
			{
				// TIR69646
				T1Client.AddAudit2(T12012Main.adProvS2ADesignatedExceedsTransfer, AS2A, OFDType.Field, 15);
			}
		}
        public static void AuditT1_S11CalcTaxableIncome(T12012Client T1Client, TSingleGroup ProvS11, decimal LowTaxBracketAmount, decimal TaxableIncomeAmount)
		{
			// Tests ProvS11 field 13 but attaches the warning to field 5.
			if ((TaxableIncomeAmount > LowTaxBracketAmount) && (ProvS11[13] > 0))
			{
				T1Client.AddAudit2(T12012Main.adSchedule11TaxableIncome, ProvS11, OFDType.Field, 5);
			}
		}
		public static void AuditT1_DoT1317(T12012Client T1Client)
		{
			for (int Copy = 0; Copy < T1Client.T1317.CopyCount; Copy++)
			{
				TSingleGroup GT1317 = T1Client.T1317[Copy];
				// Flags each T1317 copy whose field 24 exceeds field 23.
				if (GT1317[24] > GT1317[23])
				{
					T1Client.AddAudit2(T12012Main.adT1317MaxAllowed, GT1317, OFDType.Field, 24);
				}
			}
		}
        public static void AuditT1_ValidatePartnerSINandNames(T12012Client T1Client, TMultiExpanding AOwners, bool ValidateSin, bool ValidateCorpName)
        {
			TSingleGroup Owner = null;
			// Walks copies and rows backwards and stops at row 1, so row 0 of each owners table is
			// never validated.
			for (int Copy = AOwners.CopyCount - 1; Copy >= 0; Copy--)
			{
				TExpandingGroup Owners = AOwners[Copy];
				for (int Group = Owners.GroupCount - 1; Group >= 1; Group--)
				{
					Owner = (TSingleGroup)Owners[Group];
					// The SIN check is skipped for empty strings and runs only when ValidateSin is
					// set.
					if (ValidateSin && !string.IsNullOrEmpty(Owner.S[2]) && !Validate.ValidSIN(Owner.S[2]))
					{
						T1Client.AddAudit2(T12012Main.adInvalidSocialInsuranceNumber, Owner, OFDType.Schedule, 2);
					}
					if (Owner[0] != decimal.Zero)
					{
						// Only rows with field 0 set are checked; with ValidateCorpName the row is
						// flagged only when both name fields 1 and 4 are empty, otherwise an empty
						// field 1 alone is flagged.
						if (Owner.S[1] == "" & ValidateCorpName && Owner.S[4] == "")
						{
							T1Client.AddAudit2(T12012Main.adMissingPartnerNames, Owner, OFDType.Schedule, 1);
						}
						else if (Owner.S[1] == "" && !ValidateCorpName)
						{
							T1Client.AddAudit2(T12012Main.adMissingPartnerNames, Owner, OFDType.Schedule, 1);
						}
					}
				}
			}
		}
        public static void AuditT1_ValidateT5013Links(T12012Client T1Client, TMultiSingle Business)
        {
			for (int CopyId = Business.CopyCount - 1; CopyId >= 0; CopyId--)
			{
				TSingleGroup Partner = Business[CopyId];
				// A link state of 2 in field 3 marks the T5013 link as invalid.
				if (Partner.B[3] == 2)
				{
					T1Client.AddAudit2(T12012Main.adInvalidT5013Link, Partner, OFDType.Schedule, 3);
				}
			}
		}

        private static void AuditMedicalDependant(T12012Client T1Client, TExpandingGroup MedicalDepTable, decimal StartDate, decimal EndDate, bool MedicalOther)
		{
			// Audits medical expenses in the dependant table.
			// Make sure claim_codes and reciept dates are valid and flag duplicates.
			// MedicalOther is used to set special cases for dependants.
			HashSet<string> SpecialKeys = new HashSet<string>();
			string SpecialKey;

			for (int I = 0; I < MedicalDepTable.GroupCount; I++)
			{
				// A receipt date of zero is treated as not entered; any other date outside
				// StartDate to EndDate, inclusive, is flagged.
				if (((TSingleGroup)MedicalDepTable[I]).R[0] != 0)
				{
					if  ((((TSingleGroup)MedicalDepTable[I]).R[0] < StartDate) || (((TSingleGroup)MedicalDepTable[I]).R[0] > EndDate))
					{
						T1Client.AddAudit2(T12012Main.adInvalidMedicalExpenseRecipt, MedicalDepTable[I], OFDType.Field);
					}
				}
				// Claim codes 0 and 1 are exempt from the duplicate check.
				if ((((TSingleGroup)MedicalDepTable[I]).B[0] != 0) && (((TSingleGroup)MedicalDepTable[I]).B[0] != 1))
				{
					// With MedicalOther the key is the claim code alone; otherwise it is field
					// S[0] joined to the code, so the same code under two different S[0] values is
					// not a duplicate.
					SpecialKey = MedicalOther ? ((TSingleGroup)MedicalDepTable[I]).B[0].ToString() : ((TSingleGroup)MedicalDepTable[I]).S[0] + ((TSingleGroup)MedicalDepTable[I]).B[0].ToString();
					// The first row with a key is stored and later rows with the same key are
					// flagged; for example two rows with equal S[0] and code 2 flag only the
					// second.
					if (SpecialKeys.Contains(SpecialKey))
					{
						T1Client.AddAudit2(T12012Main.adSpecialMedicalExpenses, MedicalDepTable[I], OFDType.Copy, 0);
					}
					else
					{
						SpecialKeys.Add(SpecialKey);
					}
				}
			}
		}
        #endregion
        public static void EFILESubmissionHeader(T12012Client T1Return, XmlDocument XMLSubmissionDoc)
		{
		}
		public static bool CheckSIC(string SIC)
		{
			// The string is parsed with 0 passed as the default, and the result is true for any
			// parsed value at or below 99999.
			return MathUtil.StrToIntDef(SIC, 0) <= 99999;
		}
		/// <summary>
		/// Checks the four business forms in turn and returns true at the first active copy whose
		/// SIC string passes CheckSIC, or false if none does.
		/// </summary>
		public static bool SFDSICCodeInvalid(T12012Client T1Return)
		{
			// TIR65671
			for (int Copy = 0; Copy < T1Return.T2042.CopyCount; Copy++)
			{
				TSingleGroup BusinessCopy = T1Return.T2042[Copy];
				// A copy counts as active when row 0 of its owners table has field 1 set or its
				// own activity field is positive; each form keeps its SIC code and activity amount
				// at different field indexes.
				if (T1Return.T2042Owners[Copy].Group(0).R[1] != decimal.Zero || BusinessCopy[43] > 0)
				{
					if (CheckSIC(BusinessCopy.S[8]))
					{
						return true;
					}
				}
			}
			for (int Copy = 0; Copy < T1Return.T2125.CopyCount; Copy++)
			{
				TSingleGroup BusinessCopy = T1Return.T2125[Copy];
				if (T1Return.T2125Owners[Copy].Group(0).R[1] != decimal.Zero || BusinessCopy[12] > 0)
				{
					if (CheckSIC(BusinessCopy.S[6]))
					{
						return true;
					}
				}
			}
			for (int Copy = 0; Copy < T1Return.T2121.CopyCount; Copy++)
			{
				TSingleGroup BusinessCopy = T1Return.T2121[Copy];
				if (T1Return.T2121Owners[Copy].Group(0).R[1] != decimal.Zero || BusinessCopy[17] > 0)
				{
					if (CheckSIC(BusinessCopy.S[6]))
					{
						return true;
					}
				}
			}
			for (int Copy = 0; Copy < T1Return.T1164.CopyCount; Copy++)
			{
				TSingleGroup BusinessCopy = T1Return.T1164[Copy];
				if (T1Return.T1164Owners[Copy].Group(0).R[1] != decimal.Zero || BusinessCopy[7] > 0)
				{
					if (CheckSIC(BusinessCopy.S[24]))
					{
						return true;
					}
				}
			}
			return false;
		}
	}
}
