using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Intuit.Tax.Engine.Client;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.Engine.Misc;
using Intuit.Tax.ProfileSupport;
using Intuit.Tax.ProfileSupport.Misc;
using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.Canada.T1;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Engine.EDI;
using Intuit.Tax.Canada.T12011;
using Intuit.Tax.Canada.T12011.Misc;
using ProFileTL;
using ProFileTL.File;
using ProFileTL.Form;
using ProFileTL.Group;
using ProFileTL.Language;
using ProFileTL.Client;
using ProFileTL.Field;
using ProFileTL.Evaluator;
using ProFileTL.Snapshot;
using Intuit.Tax.Canada.T12011.Client;

namespace Intuit.Tax.Canada.T12011.Client
{
	public partial class T12011Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder
	{
		public void BuildTP1R(Int16 copyNo, int ASnapShotIndex)
		{
			// This procedure stores differences between the current records if different from the snapShot.
			// The old code only did this for three table fields however the requirement for T1044 is
			// to build the whole TP1R for affected forms/schedules.
			// In order to do this we iterate through each field in the LineTableList. Each time a field
			// has a FieldCode.Group property that matches with the TP1 and TP1ScheduleE TSingleGroup
			// we can check if there is a difference between the record and the Snapshot.
			// If different it will updat/create a TP1R record

			ISnapShot r = GetSnapShot(ASnapShotIndex);
			// With no snapshot at that index nothing is compared, the TP1R table is left as it was
			// and no recalculation runs.
			if (r == null) return;
			TExpandingGroup t = TP1RTable[copyNo];
			// The table is cleared first, so each call rebuilds the TP1R rows for this copy from
			// nothing and rows from an earlier call never linger.
			t.GroupCount = 0;

			// Get Province Mask. This mask is used to check whether the fields are applicable
			// for specific provinces.

			ILineInformationList lList = GPFormSet.LineInformationList;
			// A line is kept only when its province mask shares at least one bit with this
			// client's mask.
			uint pMask = GetProvinceMask();

			// Iterate through the Line Informaton List, named lList.
			foreach (IFieldDictionaryItem lineItem in lList)
			{
				// Only update relevant Form, limiting to TP1 and TP1ScheduleE only.
				if (lineItem.FieldCode.GroupID == this.TP1.GroupID ||
					lineItem.FieldCode.GroupID == this.TP1ScheduleE.GroupID)
				{
					// If the field item is valid

					ISingleGroup singleField = null;

					// Start validation of previous criteria
					// The item must not be a Summary calculated field (As is the case with NETFED)
					// The item must be applicable for the ProvinceMask
					// The item must be OF (Original Field)
					if (lineItem.ArgType != ArgumentType.atSummary &&
						(lineItem.ProvinceMask & pMask) != 0 &&
						(lineItem.Flags & ((uint)FieldFlags.ofOriginalField)) > 0)
					{
						// The item must be handled as a SingleGroup.
						singleField =
							this.GroupByFieldCode(lineItem.FieldCode, false);
					}
					if (singleField != null)
					{
						// This assumes every line that passes the filters has a matching snapshot
						// item; fSnapShot is read with no null check below.
						ISnapShotItem fSnapShot =
							r.FindLineNumber(lineItem.LineNumber);




						// Update TP1R table if Difference is found.
						if (lineItem.FieldCode.FDType == FieldData.fdtReal)
						{
							// Only real-typed fields are compared; string and byte fields on TP1
							// and TP1ScheduleE never produce TP1R rows.
							decimal myValue =
								singleField[(int)lineItem.FieldCode.Index];
							// Any nonzero difference from the snapshot value counts, however
							// small; equal values add no TP1R row.
							if (Math.Abs(myValue - fSnapShot.R) > 0)
								this.BuildTp1RAddItem(
									lineItem, fSnapShot.R, myValue, t);
						}  // end real
					}  // end if singlefield != null
				}  // end if TP1 or TP1E Group
			} // end foreach lineitem
			// Calculate to refresh the client
			this.Owner.Calculate();
		}

		public void CalcIt()
		{
		}


		public static decimal InitialAdjustNetIncome(
				T12011Client client)
			// Moved here from the Tp1Table, so that it is calculated only once.
		{
			// Three cases: line 33 negative and line 100 negative but above it goes through
			// AdjustNetIncome; line 33 negative with line 100 zero or more gives the negation of
			// line 33; otherwise 0. For example, line 33 of -500 with line 100 of 200 returns 500.
			if (client.T1.R[_R.IN_33] < 0 &&
				client.T1.R[_R.IN_100] > client.T1.R[_R.IN_33] &&
				client.T1.R[_R.IN_100] < 0)
				return AdjustNetIncome(client.T1.R[_R.IN_33], client);
			else if (client.T1.R[_R.IN_33] < 0 &&
				client.T1.R[_R.IN_100] >= 0)
				// T1 Is -ve (or 0) and net income is 0 or +ve
				// Dont use the adjust income method.
				return -client.T1.R[_R.IN_33];
			else
				// T1 Is not negative so no adjustment is needed.
				return 0;
		} //->

		/* Jan 12, 2006
		 * Cloned from the Calc.pas
		 */
		public static decimal AdjustNetIncome(
				decimal taxableCapitalGainsAmount,
				T12011Client client)
		{
			// Only a negative amount is adjusted: line 100, less the NCSum of T1 items 33 and 117,
			// plus T1Calc real 9, plus the NCSum of Bankrupt items 10 and 20. A zero or positive
			// amount returns 0.
			if (taxableCapitalGainsAmount < 0)
				return
					client.T1.R[_R.IN_100] -
						client.T1.NCSum(new int[] { 33, 117 }) +
					client.T1Calc.R[_R.T1C_9] +
						client.Bankrupt.NCSum(new int[] { 10, 20 });
			else
				return 0;
		} //->

		// -------- Donation claim --------
		public static byte ChooseDonationSlips(byte value) // May 5, 2005
		{
			// Maps 1 to 2 and 2 to 1, so the spouse gets the opposite slip choice; any other
			// value, 0 included, gives 0.
			switch (value)
			{
				case 1:
					return 2;
				case 2:
					return 1;
				default:
					return 0;
			}
		}

		public static void SetDonationClaimToggle(T12011Client client, T12011Client spouse)
		{
			// Bit 64 of the byte flags marks the side that holds the choice. The spouse is checked
			// first, so when both are flagged the spouse's choice wins and the client's is
			// overwritten with its mirror.
			if ((spouse.T1Donations.BF[1] & 64) == 64)
				StructUtil.InitializeBooleans(ChooseDonationSlips(spouse.T1Donations.B[1]), StructUtil.ValueRef(client.T1Donations, 1));
			else if ((client.T1Donations.BF[1] & 64) == 64)
				StructUtil.InitializeBooleans(ChooseDonationSlips(client.T1Donations.B[1]), StructUtil.ValueRef(spouse.T1Donations, 1));
		}

		// -------- WITB --------
		public static bool IsWITBEligible(T12011Client Client)
		{
			bool WITB = false;
			// Every nested test must pass: resident or deemed resident, both IV_A5 and IV_A6
			// empty, byte 40 zero, the Schedule 6 tests, and then the date rule in IV_A4.
			if ((Client.T1Info.B[_B.IV_A0028] == (byte)TT1Residence.rsT1Resident ||
				Client.T1Info.B[_B.IV_A0028] == (byte)TT1Residence.rsT1DeemedResident) &&
				Client.T1Info.IsEmptyIncludes(new int[2] { _B.IV_A5,
					_B.IV_A6 }, new int[0], new int[0]) &&
				Client.T1Info.B[40] == 0)
				if (Client.Schedule6.B[(int)_B.SCH89_A6] == 0 ||
					Client.Schedule6.B[1] == 1)
					if (Client.T1Calc.R[0] >= 19M ||
						Client.Schedule6.B[1] == 1 || Client.Schedule6.B[2] == 1)
						if (Client.T1Info.R[_R.IV_A4] == 0 || 
							(Client.T1Info.R[_R.IV_A4] > 0 && 
							(MathUtil.FindMonth(Client.T1Info.R[_R.IV_A4]) >= 7 ||
							MathUtil.FindYear(Client.T1Info.R[_R.IV_A4]) > TaxConstants.TaxYear)))
							WITB = true;
			//passed all the checks in IsWITBEligible
			return WITB;
		}

		// Copied from T1.pas
		public static bool ADependantQualifies(T12011Client T1Client, int booleanField)
		{
			bool dependantEligible = false;
			// The loop stops at the first dependant row whose byte is 1; an empty dependant table
			// returns false.
			for (int i = 0; i < T1Client.T1DependantTable.GroupCount
					&& !dependantEligible; i++)
			{
				if (T1Client.T1DependantTable[i].B[booleanField] == 1)
					dependantEligible = true;
			}
			return dependantEligible;
		}

		public static bool IsByteInArray(byte myByte, byte[] bArray)
		{
			// June 22/2006
			// Compares whether a byte is contained in the byte[] passed.

			if (bArray == null)
				throw new System.ArgumentNullException("bArray", "Comparison against null array object not allowed.");

			for (int i = 0; i < bArray.Length; i++)
			{
				if (myByte == bArray[i])
					return true;
			}

			return false;
		} //-; IsByteInArray

		public static bool IsIntInArray(int myInt, int[] iArray)
		{
			// June 22/2006
			// Compares whether an integer is contained in the integer array.

			if (iArray == null)
				throw new System.ArgumentNullException("iArray", "Comparison against null array object not allowed.");

			for (int i = 0; i < iArray.Length; i++)
			{
				if (myInt == iArray[i])
					return true;
			}

			return false;
		} //->

		public static bool IsResidentInCdnProvince(T12011Client T1Client)
		{
			bool isResidentInCdnProvince = false;
			// Residence code can be 1-12, or 17

			if ((T1Client.T1Info.B[(int)T1TP1ProvIndex.fsProvince] >= 1 &&
				T1Client.T1Info.B[(int)T1TP1ProvIndex.fsProvince] <= 12)
				|| T1Client.T1Info.B[(int)T1TP1ProvIndex.fsProvince] == 17)
				isResidentInCdnProvince = true;

			return isResidentInCdnProvince;
		} //-; IsResidentInCdnProvince

		public static bool IsClientDependant(IGPClient client)
		{
			IFamilyFileList fList = client.Owner.FamilyFileList(FamilyFileOrder.foPrimaryFirst);
			int dependantIdx = -1;

			for (int i = 0; i < fList.Count; i++)
			{
				if (fList[i].IsFamilyMember(client.Owner, FileRelationship.frDependant, ref dependantIdx))
					return true;
			}
			return false;
		} //->

		public static bool IsNotFilingQuebec(T12011Client T1Client)
		{
			// We are checking to make sure the user is not filing a
			// Quebec tax return. Jan 25, 2006

			bool isNotFilingQC = false;
			// Both tests must hold: province byte 11 is not 6, and real 4 of income row 5 is zero.
			// Income in that row alone makes the result false.
			if (T1Client.T1Info.B[11] != 6 &&
				T1Client.T2203Income[5].R[4] == 0)
				// is not province of Quebec
				// The 4th Real in the income 5 slip is zero (no income in it)
				isNotFilingQC = true;

			return isNotFilingQC;
		}

		// Parameter 'ACopyNo' is optional (sorry).
		public static void CalcTP1EDIAudit_EDIError(T12011Client T1Return,
			TEDIErrors EDIErrors, int ErrorCount, int AEDIError, int ACopyNo,
			int ASlipNo)
		{
			// EDI Audit procedure
			if (T1Return.TP1Calc.B[2] == 2)
			{
				// The audit is added whenever TP1Calc byte 2 is 2, even when ErrorCount is past
				// the end of the error list.
				T1Return.AddAudit(AEDIError, ACopyNo, ASlipNo);
				// ErrorCount is passed by value, so the increment below is local and the caller's
				// count does not change. Each call writes at the index it is given and skips the
				// write when that slot already holds the same error.
				if (ErrorCount <= EDIErrors.List.GetUpperBound(0))
					if (EDIErrors.List[ErrorCount] != AEDIError)
					{
						EDIErrors.List[ErrorCount] = AEDIError;
						ErrorCount += 1;
					} //fi
			} //fi
		}
		/// <summary>
		/// The shorter overloads forward with copy number 0 and slip number 0 as defaults.
		/// </summary>
		public static void CalcTP1EDIAudit_EDIError(T12011Client T1Return,
			TEDIErrors EDIErrors, int ErrorCount, int AEDIError)
		{
			// Since we overrode this method, we'll have to accommodate for
			// the base call format.
			CalcTP1EDIAudit_EDIError(T1Return, EDIErrors, ErrorCount,
				AEDIError, 0);
		}
		public static void CalcTP1EDIAudit_EDIError(T12011Client T1Return,
			TEDIErrors EDIErrors, int ErrorCount, int AEDIError, int ACopyNo)
		{
			CalcTP1EDIAudit_EDIError(T1Return, EDIErrors, ErrorCount, AEDIError,
				ACopyNo, 0);
		}


		// Parameter 'ACopyNo' is optional (sorry).
		// Parameter 'ConstantValue' added (sorry).
		public static void CalcTP1EDIAudit_EDIError(T12011Client T1Return,
			TEDIErrors EDIErrors, int ErrorCount, int AEDIError,
			decimal ConstantValue, int ACopyNo, int ASlipNo)
		{
			// EDI Audit procedure
			if (T1Return.TP1Calc.B[2] == 2)
			{
				T1Return.AddAudit(AEDIError, new decimal[] { ConstantValue }, ACopyNo, ASlipNo);
				// ErrorCount is passed by value here too; the increment is not seen by the caller.
				if (ErrorCount <= EDIErrors.List.GetUpperBound(0))
					if (EDIErrors.List[ErrorCount] != AEDIError)
					{
						EDIErrors.List[ErrorCount] = AEDIError;
						ErrorCount += 1;
					} //fi
			} //fi
		}
		public static void CalcTP1EDIAudit_EDIError(T12011Client T1Return,
			TEDIErrors EDIErrors, int ErrorCount, int AEDIError,
			decimal ConstantValue)
		{
			// Since we overrode this method, we'll have to accommodate for
			// the base call format.
			CalcTP1EDIAudit_EDIError(T1Return, EDIErrors, ErrorCount,
				AEDIError, ConstantValue, 0);
		}
		public static void CalcTP1EDIAudit_EDIError(T12011Client T1Return,
			TEDIErrors EDIErrors, int ErrorCount, int AEDIError,
			decimal ConstantValue, int ACopyNo)
		{
			CalcTP1EDIAudit_EDIError(T1Return, EDIErrors, ErrorCount, AEDIError,
				ConstantValue, ACopyNo, 0);
		}
		public static void CalcTP1EDIAudit_EDIError(T12011Client T1Return,
			TEDIErrors EDIErrors, int ErrorCount, int AEDIError,
			decimal[] ConstantValue, int ACopyNo, int ASlipNo)
		{
			// EDI Audit procedure
			if (T1Return.TP1Calc.B[2] == 2)
			{
				T1Return.AddAudit(AEDIError, ConstantValue, ACopyNo, ASlipNo);
				// ErrorCount is passed by value here too; the increment is not seen by the caller.
				if (ErrorCount <= EDIErrors.List.GetUpperBound(0))
					if (EDIErrors.List[ErrorCount] != AEDIError)
					{
						EDIErrors.List[ErrorCount] = AEDIError;
						ErrorCount += 1;
					} //fi
			} //fi
		}
		public static void CalcTP1EDIAudit_EDIError(T12011Client T1Return,
			TEDIErrors EDIErrors, int ErrorCount, int AEDIError,
			decimal[] ConstantValue)
		{
			// Since we overrode this method, we'll have to accommodate for
			// the base call format.
			CalcTP1EDIAudit_EDIError(T1Return,
				EDIErrors,
				ErrorCount,
				AEDIError,
				ConstantValue,
				0);
		}
		public static void CalcTP1EDIAudit_EDIError(T12011Client T1Return,
			TEDIErrors EDIErrors, int ErrorCount, int AEDIError,
			decimal[] ConstantValue, int ACopyNo)
		{
			CalcTP1EDIAudit_EDIError(T1Return, EDIErrors, ErrorCount, AEDIError,
				ConstantValue, ACopyNo, 0);
		}

		// UDC
		public static void CalcTP1Audit_ClassTenOneTerminalLoss(T12011Client T1Client, TMultiExpanding CCAClass)
		{
			/// <summary>
			/// Procedure: CalcTp1Audit_ClassTenOneTerminalLoss
			/// </summary>
			/// <remarks>
			/// Generates the Audit Information for a Class 10.1 asset
			/// 
			/// Audit:
			/// If the class is 10.1 and it was sold this year then throw the Audit
			/// This is copied from the Pascal Code.  Audit does not require date checking.
			/// Revision History: November 21, 2007 -- Override for using  add audit instead of just throwing in some static text
			/// </remarks>


			for (int k = CCAClass.CopyCount - 1; k >= 0; k--)
			{
				TExpandingGroup tmpCCATable = CCAClass[k];

				for (int j = tmpCCATable.GroupCount - 1; j >= 0; j--)
				{
					TSingleGroup tmpCCAClassGroup = tmpCCATable[j];

					// Real 20 holds the class number and must equal 10.1 exactly; byte 6 set to 1
					// marks the asset as sold.
					if ((tmpCCAClassGroup.R[20] == 10.1M) && (tmpCCAClassGroup.B[6] == 1))
						T1Client.AddAudit2(T12011Main.adClassTenOneterminalLoss, tmpCCAClassGroup, OFDType.odOriginalField,
							20);
				}//end tmpCCATable loop

			}
		} // end CalcTp1Audit_ClassTenOneTerminalLoss()


		public static void CalcTP1Audit_CCANoRate(T12011Client T1Client, TMultiExpanding TempTable)
		{
			bool validClass = false;

			for (int k = TempTable.CopyCount - 1; k >= 0; k--)
			{
				TExpandingGroup TempTable2 = TempTable[k];

				// Begin from last row
				for (int i = TempTable2.GroupCount - 1; i >= 0; i--)
				{
					TSingleGroup slip = TempTable2[i];

					// The rate is ignored; only validClass is used, and it is set by reference for
					// each row.
					CommonAttachments.GetT1CCARate(slip.R[(int)_R.CCA_ClassOfAsset], ref validClass);
					// validClass is not reset before each lookup, so each row relies on
					// GetT1CCARate setting it.
					if (!validClass)
						T1Client.AddAudit2(T12011Main.adUnrecognizedCCAClass, slip, OFDType.odOriginalField, 0);

				}
			}
		} // end CalcTp1Audit_CCANoRate()


		// UDC
		public static void CalcTP1Audit_ValidateRL15Links(T12011Client T1Client, TMultiSingle Business, int Index)
		{
			/// <summary>
			/// Audit 14 has the wrong business number "2". This is actually the Transitional Business Number.
			/// Fixed in build 630
			/// Included in the T1044DataFixUpForm and in Structure Group of Form package.
			/// This will nail down the RL-15 links properly after processing.
			/// </summary>

			for (int j = Business.CopyCount - 1; j >= 0; j--)
			{
				TSingleGroup slip = Business[j];

				// Only copies whose business number type is the bn2 kind get the audit; Index
				// picks which copy the audit text refers to.
				if (slip.B[6] == (int)BusinessNumberType.bn2BusinessNumber)
					// The ModuleNumber "Index" identifies which copy for
					//                 AddAudit.  Was "TaxConstants.NumBusinessCode-2" with a default of 0 assigned.
					T1Client.AddAudit2(T12011Main.adInvalidRL15Link, slip, OFDType.odNonOriginalField, Index);  //controls the Module Text replacement parameters
			}//end copyCount loop
		}


		// There is a break in my style
		public static void CalcTP1Audit_DoTP1SATransferTable(T12011Client T1Client)
		{
			// TP1SATransferTable
			int count = 0;
			TSingleGroup slip;

			while (count < T1Client.TP1SATransferTable.GroupCount)
			{
				slip = T1Client.TP1SATransferTable[count];
				// A positive amount in real 1 of a transfer row raises the not-eligible audit;
				// zero or negative amounts pass.
				if (slip[1] > 0)
					T1Client.AddAudit2(T12011Main.
						adNotEligibleForCredits, slip,
						OFDType.odOriginalField, 1);
				count += 1;
			}

			// TP1STransfer
			count = 0;
			while (count < T1Client.TP1STransfer.GroupCount)
			{
				slip = T1Client.TP1STransfer[count];
				if (slip[0] > 0)
					T1Client.AddAudit2(T12011Main.
						adNotEligibleForCreditsDep, slip,
						OFDType.odOriginalField, 0);
				count += 1;
			}
		}




		// If Debugging is false, change the dependant clients Debugging to false,
		//  Change the active client to condition.
		private static void SetDebug(TGPClient changed, TGPClient unChanged, bool condition)
		{
			LogProcedure("procedure DEPRECATED: SetDebug: GET RID OF THIS!");
			changed.Debugging = condition;
			if (unChanged != null)
				unChanged.Debugging = condition;
		}

		/// <summary>
		/// Linking commands need to be turned off during display mode
		/// As such, injecting a shadow table in view mode will solve this
		/// problem.
		/// </summary>
		/// <param name="table"></param>
		/// <param name="mode"></param>
		/// <returns></returns>
		public static TSingleGroup LinkToNonEditDualTable(TSingleGroup slip,
			   TExpandingGroup table, FieldFlags mode)
		{
			int i = 0;
			// Finds the first row whose string flag 0 lacks every bit in mode. The shadow row is
			// inserted there, so rows already carrying the mode stay grouped at the top. If all
			// rows have it, the insert goes at the end.
			for (int n = table.GroupCount - 1; i <= n; i++)
				if ((table[i].SF[0] & mode) != mode)
					break;


			table.InsertGroup(i);
			TSingleGroup shadowRow = table[i];
			slip.AddLink(shadowRow);
			// On every field of the new row, the OnlyIn2009 bit is cleared and the mode bits are
			// set.
			for (i = 0; i < shadowRow.RealCount; i++)
				// The ~OnlyIn2009 constant is put in as a mask and and-ed.
				shadowRow.AndOrRF(i, ~(FieldFlags.OnlyIn2009), mode);
			for (i = 0; i < shadowRow.StringCount; i++)
				shadowRow.AndOrSF(i, ~(FieldFlags.OnlyIn2009), mode);
			for (i = 0; i < shadowRow.ByteCount; i++)
				shadowRow.AndOrBF(i, ~(FieldFlags.OnlyIn2009), mode);
			return shadowRow;
		}

		public static TSingleGroup LinkToNonEditDualTable(TSingleGroup slip,
			TExpandingGroup table, int[] reals, int[] strings, int[] bytes,
			FieldFlags mode)
		{
			int i = 0;
			for (int n = table.GroupCount - 1; i <= n; i++)
				if ((table[i].SF[0] & mode) != mode)
					break;

			table.InsertGroup(i);
			TSingleGroup shadowRow = table[i];
			slip.AddLink(shadowRow);
			// Only the listed indexes get the mode; GetUpperBound on an empty array is -1, so an
			// empty list touches nothing.
			for (i = 0; i <= reals.GetUpperBound(0); i++)
				// The ~OnlyIn2009 constant is put in as a mask and and-ed.
				shadowRow.AndOrRF(reals[i], ~(FieldFlags.OnlyIn2009), mode);
			for (i = 0; i <= strings.GetUpperBound(0); i++)
				shadowRow.AndOrSF(strings[i], ~(FieldFlags.OnlyIn2009), mode);
			for (i = 0; i <= bytes.GetUpperBound(0); i++)
				shadowRow.AndOrBF(bytes[i], ~(FieldFlags.OnlyIn2009), mode);
			return shadowRow;
		}

		public static void FinishAssetList(T12011Client T1Client,
			TExpandingGroup AssetTable, TExpandingGroup AssetListTable,
			TExpandingGroup CCATable, int UCCIndex)
		{
			FinishAssetList(T1Client, AssetTable, AssetListTable, CCATable,
				UCCIndex, false);
		} //->

		public static void FinishAssetList(T12011Client T1Client,
			TExpandingGroup AssetTable, TExpandingGroup AssetListTable,
			TExpandingGroup CCATable, int UCCIndex, bool IsTP1)
		{
			// Update/Sum the Schedule 125B items corresponding to the CCA classes.
			// This procedure should be idempotent and can be called at any time.
			int i, j;
			TSingleGroup asset, rc;
			TAssetListTotals totals = new TAssetListTotals();

			j = AssetListTable.GroupCount - 1;
			for (i = 0; i <= j; i++)
			{
				asset = AssetListTable[i];
				// Rows linked to the asset table add to running totals. The next row linked to a
				// CCA class receives those totals and resets them, so each class row holds the sum
				// of the asset rows just above it. For example, assets of 100 and 50 ACB followed
				// by a class row give that row 150.
				if (asset.FindLinkSingle(AssetTable) != null)
				{
					totals.TotalACB += asset[(int)_R.CCA_ClassList_ACB];
					totals.TotalProceeds += asset[(int)_R.CCA_ClassList_Proceeds];
					totals.TotalNetProceeds += asset[(int)_R.CCA_ClassList_NetProceeds];
				}
				else if ((rc = asset.FindLinkSingle(CCATable)) != null)
				{
					if (asset[(int)_R.CCA_ClassList_ClassNo] != rc[(int)_R.CCA_ClassOfAsset])
					{
						// Synchronize the class number, sometimes the item is creating
						// before the class is assigned and never gets updated.
						T1Client.Debugging = false;
						if (IsTP1)
							asset[(int)_R.CCA_ClassList_ClassNo] = rc[(int)_R.CCA_Class_TP1_125B_ClassNo];
						else
							asset[(int)_R.CCA_ClassList_ClassNo] = rc[(int)_R.CCA_ClassOfAsset];
						T1Client.Debugging = true;
					}
					asset[(int)_R.CCA_ClassList_ACB] = totals.TotalACB;
					asset[(int)_R.CCA_ClassList_Proceeds] = totals.TotalProceeds;
					asset[(int)_R.CCA_ClassList_NetProceeds] = totals.TotalNetProceeds;
					// The UCC value comes from whichever real index the caller names, so the same
					// routine serves several schedules.
					asset[(int)_R.CCA_ClassList_UCC] = rc[UCCIndex];
					totals.TotalACB = 0;
					totals.TotalNetProceeds = 0;
					totals.TotalProceeds = 0;
				}//->
			}//->

			// Break the summary column into individual rows, if not the last
			// in the class group.
			j = AssetListTable.GroupCount - 1;
			for (i = 0; i <= j; i++)
			{
				asset = AssetListTable[i];
				if (asset.FindLinkSingle(AssetTable) != null &&
					asset.PeekB((int)TaxCopy.tcSummary) != (byte)TaxCopy.tcDetail)
				{
					// If the row is a link is not a detail	and is a link,
					// update its value depending on whether it is in a run 
					// of assets (next is not a detail row).
					// The tricky part here is the peek, as we do not want to
					// over create rows.
					byte newVal;
					// An asset row followed by a detail row becomes tcDummy2; the last in a run,
					// or the last row overall, becomes tcSummary. The i < j test keeps the
					// look-ahead inside the table.
					if (i < j &&
						((TSingleGroup)(AssetListTable[i + 1])).PeekB((int)TaxCopy.tcSummary) ==
						(byte)TaxCopy.tcDetail)
						newVal = (byte)TaxCopy.tcDummy2;
					else
						newVal = (byte)TaxCopy.tcSummary;
					// The byte is written only when it changes, so repeated calls leave unchanged
					// rows alone.
					if (asset.PeekB((int)TaxCopy.tcSummary) != newVal)
						asset.B[(int)TaxCopy.tcSummary] = newVal;
				}//->
			}//->
		} //-; FinishAssetList



		// The multi spouse together address as one string function.
		private static string GetAddress(TSingleGroup aT1SingleGroup, IEnumerable<int> indexes, int aptIndex)
		{
			string result = string.Empty;

			// Add the apartment number, if available
			if (aptIndex > 0 && !string.IsNullOrEmpty(aT1SingleGroup.S[aptIndex]))
				result = result + aT1SingleGroup.S[aptIndex] + "-";

			foreach (int index in indexes)
			{
				if (!string.IsNullOrEmpty(aT1SingleGroup.S[index]))
				{
					result = result + aT1SingleGroup.S[index] + " ";
				}
			}
			return result.Trim();
		}

		/// <summary>
		/// Procedure: TP1029-ECCA-GetTaxiOwnerPermit
		/// </summary>
		/// <remarks>
		/// Extracts the PermitNumbers Independent of the delimeter and creates
		/// string to be sent to form.
		/// </remarks>
		/// <param name="aTP1029ExpandingGroup"></param>
		/// <returns></returns>

		public static string GetTaxiOwnerPermit(TExpandingGroup aTP1029ExpandingGroup, int index)
		{
			// A null or empty table gives an empty string. Otherwise the non-empty permit values
			// are joined with single spaces.
			if (aTP1029ExpandingGroup == null || (aTP1029ExpandingGroup.GroupCount == 0))
				return string.Empty;

			string result = string.Empty;
			foreach (TExpandingGroupRow taxiPermitRow in aTP1029ExpandingGroup)
			{
				if (!string.IsNullOrEmpty(taxiPermitRow.S[index]))
				{
					result = result + taxiPermitRow.S[index] + " ";
				}
			}
			return result.Trim();
		}

		/// <summary>
		/// Procedure: DoClientSpouseSharing
		/// </summary>
		/// <remarks>
		///  When using this methods check for which hh we need to use if ((client.RF[index2] & 1) != 0)
		///  if client use R[index2] not available is spouse use spouse.R[index2]
		///  else if ((spouse.RF[index2]] & 1) != 0)
		/// </remarks>
		/// <param name="client"></param>
		/// <param name="spouse"></param>
		/// <param name="index1"></param>
		/// <param name="index2"></param>

		public static void DoClientSpouseSharing(TSingleGroup client, TSingleGroup spouse, int index1, int index2, int index3)
		{
			// Add a third argument for the client 'Rest' amount,
			// as is used for the no-overlap 
			if ((client.RF[index2] & 1) != 0 || (spouse.RF[index2] & 1) != 0)
			{
				if ((client.RF[index2] & 1) != 0)
					spouse[index2] = MathUtil.CFindPos(spouse[index1] - client[index2]);
				else
					client[index2] = MathUtil.CFindPos(client[index1] - spouse[index2]);
			}
			else
			{
				// When neither side is flagged, the spouse's shared amount is taken from the
				// client's total, not the spouse's.
				client[index2] = 0;
				spouse[index2] = client[index1];
			}

			// index3 holds each side's remainder, total less shared, floored at zero. For example,
			// a total of 300 with 120 shared leaves 180.
			client[index3] = MathUtil.CFindPos(client[index1] - client[index2]);
			spouse[index3] = MathUtil.CFindPos(spouse[index1] - spouse[index2]);
		}

		public static void DoTP1029836(T12011Client client, int taxYear)
		{
			client.TP1029836EC.S[(int)_S.TP1029836_UnusedTaxCreditAgency] = client.TP1.S[(int)_S.TP1_IV_BusinessNumber];
			client.TP1029836EC.R[5] = taxYear;
			client.TP1029836EC.S[(int)_S.TP1029836_OwnerOperatorName] = string.Format("{0}, {1}",
				client.TP1.S[(int)_S.TP1_IV_LastName],
				client.TP1.S[(int)_S.TP1_IV_FirstName]);

			// Both tables are forced to exactly four rows, one per vehicle, and the loop below
			// assumes that count.
			client.TP1029836ECVehicleInfo.GroupCount = 4;
			client.TP1029836ECTaxCredit.GroupCount = 4;

			for (int eachVehicle = 0; eachVehicle <= 3; eachVehicle++)
			{
				TExpandingGroupRow eachTaxVehicle = client.TP1029836ECVehicleInfo[eachVehicle];
				TExpandingGroupRow eachTaxVehicleCredit = client.TP1029836ECTaxCredit[eachVehicle];

				decimal taxCreditRate = 0.0m;

				// Get the amount in TaxCreditRate
				decimal[] creditList = null;
				// This makes sure the array sent is of valid size.
				if (eachTaxVehicle.B[(int)_B.TP1029836_Jurisdiction] < TaxConstants.TP1029836TaxCredit.Length)
				{
					// To be changed for subsequent years. Business rules...
					if (
						(eachTaxVehicle[(int)_R.TP1029836_V_AcquiredDate] >= (decimal)DateConst.Jan01of2009 &&
						eachTaxVehicle[(int)_R.TP1029836_V_AcquiredDate] <= (decimal)DateConst.Dec31of2010)
						||
						(eachTaxVehicle[(int)_R.TP1029836_V_DisposedDate] >= (decimal)DateConst.Jan01of2009 &&
						eachTaxVehicle[(int)_R.TP1029836_V_DisposedDate] <= (decimal)DateConst.Dec31of2010)
						)
					{
						creditList = TaxConstants.TP1029836TaxCreditPre2011;
					}
					else if
						(
						(eachTaxVehicle[(int)_R.TP1029836_V_AcquiredDate] >= (decimal)DateConst.Jan01of2011 &&
						eachTaxVehicle[(int)_R.TP1029836_V_AcquiredDate] < new TDateTime(2011, 3, 18))
						||
						(eachTaxVehicle[(int)_R.TP1029836_V_DisposedDate] >= (decimal)DateConst.Jan01of2011 &&
						eachTaxVehicle[(int)_R.TP1029836_V_DisposedDate] < new TDateTime(2011, 3, 18))
						)
					{
						creditList = TaxConstants.TP1029836TaxCreditTY2011_A;
					}
					else if
						(
						(eachTaxVehicle[(int)_R.TP1029836_V_AcquiredDate] > new TDateTime(2011, 3, 17) &&
						eachTaxVehicle[(int)_R.TP1029836_V_AcquiredDate] <= (decimal)TaxConstants.EndOfTaxYear)
						||
						(eachTaxVehicle[(int)_R.TP1029836_V_DisposedDate] > new TDateTime(2011, 3, 17) &&
						eachTaxVehicle[(int)_R.TP1029836_V_DisposedDate] <= (decimal)TaxConstants.EndOfTaxYear)
						)
					{
						creditList = TaxConstants.TP1029836TaxCredit;
					}

					// A vehicle outside every band keeps a rate of 0.
					if (creditList != null)
						taxCreditRate = creditList[eachTaxVehicle.B[(int)_B.TP1029836_Jurisdiction]];

				}

				eachTaxVehicleCredit[(int)_R.TP1029836_MaxCredit] = taxCreditRate;

				// The entered percentage is used only when string 5 is filled and the percentage
				// is positive; otherwise 100 percent applies.
				if (!string.IsNullOrEmpty(client.TP1029836EC.S[5]) &&
					client.TP1029836EC[2] > 0)
				{
					eachTaxVehicleCredit[(int)_R.TP1029836_Percentage] = client.TP1029836EC[2];
				}
				else
					eachTaxVehicleCredit[(int)_R.TP1029836_Percentage] = (decimal)100;

				// For example, a maximum credit of 1000 at 60 percent gives 600.
				eachTaxVehicleCredit[(int)_R.TP1029836CR_Calculated] = MathUtil.CMulDiv(eachTaxVehicleCredit[(int)_R.TP1029836_MaxCredit], eachTaxVehicleCredit[(int)_R.TP1029836_Percentage], (decimal)100);

				// Find the vehicle threshold base on standard mileage rate
				int vehicleThresholdIndex = TaxConstants.TP1029836VehicleThreshold.Length - 1;
				// Scans from the highest threshold down and stops at the first one the service
				// amount reaches. Index 0 is never tested, so it is the fallback for amounts below
				// every higher threshold.
				for (; vehicleThresholdIndex > 0; vehicleThresholdIndex--)
				{
					if (eachTaxVehicle[(int)_R.TP1029836_V_ServicePerformed] >=
					TaxConstants.TP1029836VehicleThreshold[vehicleThresholdIndex])
						break;
				}

				// The rate is read from the credit row's jurisdiction byte, not the vehicle row's.
				// Only Manitoba vehicles disposed of in the tax year get the mandatory rate.
				if ((eachTaxVehicleCredit.B[(int)_B.TP1029836_Jurisdiction] == (byte)Jurisdiction.jsManitoba) &&
					(eachTaxVehicle[(int)_R.TP1029836_V_DisposedDate] >= (decimal)TaxConstants.StartOfTaxYear) &&
					(eachTaxVehicle[(int)_R.TP1029836_V_DisposedDate] <= (decimal)TaxConstants.EndOfTaxYear) &&
					(vehicleThresholdIndex >= 0) &&
					(vehicleThresholdIndex < TaxConstants.TP1029836VehicleThreshold.Length))
				{
					eachTaxVehicleCredit[(int)_R.TP1029836_MandatoryBPRate] = TaxConstants.TP1029836VehicleRates[vehicleThresholdIndex];
				}
				else
				{
					eachTaxVehicleCredit[(int)_R.TP1029836_MandatoryBPRate] = 0;
				}

				eachTaxVehicleCredit[(int)_R.TP1029836CR_MandatoryCommuterCredit] = MathUtil.CMulDiv(eachTaxVehicleCredit[(int)_R.TP1029836CR_Calculated],
					eachTaxVehicleCredit[(int)_R.TP1029836_MandatoryBPRate],
					(decimal)100);

				// Set the CreditApplied column, you can select which Commuter Credit using here
				if ((eachTaxVehicleCredit.B[(int)_B.TP1029836_Jurisdiction] == (byte)Jurisdiction.jsNewBrunswick) &&
					(eachTaxVehicle[(int)_R.TP1029836_V_AcquiredDate] >= (decimal)TaxConstants.StartOfTaxYear) &&
					(eachTaxVehicle[(int)_R.TP1029836_V_AcquiredDate] <= (decimal)TaxConstants.EndOfTaxYear))
				{
					eachTaxVehicleCredit[(int)_R.TP1029836_CreditApplied] = eachTaxVehicleCredit[(int)_R.TP1029836CR_Calculated];
				}
				else if ((eachTaxVehicleCredit.B[(int)_B.TP1029836_Jurisdiction] == (byte)Jurisdiction.jsManitoba) &&
						(eachTaxVehicle[(int)_R.TP1029836_V_DisposedDate] >= (decimal)TaxConstants.StartOfTaxYear) &&
						(eachTaxVehicle[(int)_R.TP1029836_V_DisposedDate] <= (decimal)TaxConstants.EndOfTaxYear))
				{
					eachTaxVehicleCredit[(int)_R.TP1029836_CreditApplied] = eachTaxVehicleCredit[(int)_R.TP1029836CR_MandatoryCommuterCredit];
				}
				else
				{
					eachTaxVehicleCredit[(int)_R.TP1029836_CreditApplied] = 0;
				}
			}

			// The total is the sum of CreditApplied across the four rows.
			client.TP1029836EC.R[(int)_R.TP1029836_Total] = client.TP1029836ECTaxCredit.SumSlips((int)_R.TP1029836_CreditApplied);
		}
	}
}
