/*
 * Computes several linked parts of an individual return, all held on the client object: dependant
 * credit amounts and their detail rows, a capital gains deduction limit, dependant tuition
 * amounts, the loss and carryforward tables, and the split of a current-year credit pool across
 * claim records. The dependant and tuition methods share one pool, LossesToApply, passed by
 * reference; each amount they claim is taken out of it, so the order of calls and of rows decides
 * who gets the remaining room. Where a spouse return is passed in, its matching rows are only
 * read, never written.
 */
#nullable disable
using System;
using System.Collections;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.ProfileSupport.Misc;
using Intuit.Tax.ProfileSupport.Util;
using ProFileTL.Client;
using ProFileTL.Field;

namespace Intuit.Tax.Canada.T12011.Client
{
	public partial class T12011Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder
	{
		/// <summary>
		/// Walks each dependant and decides caregiver, infirm and medical eligibility. It keeps a
		/// single Schedule5DependantDetails row linked to each dependant, shared by all three
		/// parts. Afterwards it deletes detail rows left unlinked and writes prorated totals to
		/// Schedule1[100] and [105].
		/// </summary>
		public static void CalcT1Schedule5OtherDependants(T12011Client T1Client, T12011Client T1Spouse, ref decimal LossesToApply, bool LowerNet)
		{
			for (int GroupIndex = 0; GroupIndex < T1Client.T1DependantTable.GroupCount; GroupIndex++)
			{
				TSingleGroup T1Dependant = T1Client.T1DependantTable[GroupIndex];
				// Age is measured at the end of the tax year from the date held in field 1.
				decimal Age = MathUtil.FindAge(T12011Client.TaxConstants.EndOfTaxYear, T1Dependant[1], 0);
				decimal CareLoss = T1Dependant[2];
				TSingleGroup Schedule5DependantDetail;
				decimal maxAmount;
				decimal amounttoapply;
				// Because && binds tighter than ||, this reads: calc flag B[1] set and the
				// dependant's B[0] equal to 1, and then either a listed parent or grandparent type
				// aged 65 or more with B[4] clear, or any dependant with B[4] equal to 1 aged 18
				// or more.
				bool IsCareGiverEligible = Convert.ToBoolean(T1Client.T1Calc.B[1]) && T1Dependant.B[0] == 1 && (new ArrayList
				{
					TDependantType.dtFather,
					TDependantType.dtMother,
					TDependantType.dtGrandparent,
					TDependantType.dtGrandFather,
					TDependantType.dtGrandMother
				}.Contains((TDependantType)T1Dependant.B[1]) && Age >= 65M && T1Dependant.B[4] == 0 || (T1Dependant.B[4] == 1 && Age >= 18M));
				if (IsCareGiverEligible)
				{
					// The dependant's detail row is reused if one is already linked; otherwise one
					// is added and linked. The infirm and medical parts below do the same, so all
					// three write to one row.
					Schedule5DependantDetail = (((TPrimativeGroup)T1Dependant).FindLinkSingle(T1Client.Schedule5DependantDetails));
					if (Schedule5DependantDetail == null)
					{
						Schedule5DependantDetail = T1Client.Schedule5DependantDetails[T1Client.Schedule5DependantDetails.AddGroup()];
						((TPrimativeGroup)T1Dependant).AddLink(Schedule5DependantDetail);
					}
					// The base amount is prorated by T1Calc[3] days and reduced by CareLoss, then
					// held between 0 and the prorated maximum. For a full year (T1Calc[3] equal to
					// DaysInYear), with a base of 10,000 and CareLoss of 3,000, the room is 7,000,
					// provided the maximum is not lower.
					maxAmount = (MathUtil.CFindMinMax((T12011Client.TaxConstants.CareGiverAmountBase * T1Client.T1Calc[3]) / T12011Client.TaxConstants.DaysInYear - CareLoss, 0m, T12011Client.TaxConstants.CareGiverAmountMaximum * T1Client.T1Calc[3] / T12011Client.TaxConstants.DaysInYear));
					if (T1Dependant.B[2] > 0)
					{
						maxAmount = MathUtil.CFindPos(maxAmount - T1Client.Schedule5[21]);
					}
					// The spouse's row at the same GroupIndex is taken to be the same dependant.
					// This assumes both dependant tables list the dependants in the same order.
					if (T1Spouse != null && T1Spouse.T1DependantTable[GroupIndex].B[2] > 0)
					{
						maxAmount = MathUtil.CFindPos(maxAmount - T1Spouse.Schedule5[21]);
					}
					// When bit 1 of field 3's flags is set, the percentage in field 3 is kept as
					// given, and the claim is derived from it in dollars. For example, 4,000 of
					// room at 50 gives 2,000.
					if ((T1Dependant.RF[3] & 1) != 0)
					{
						Schedule5DependantDetail[6] = MathUtil.CDollar(maxAmount * T1Dependant[3] / 100m);
					}
					else
					{
						// Without a fixed percentage, the spouse's claimed amount (R[4] on their
						// matching row) comes off the room whenever LowerNet is set or that spouse
						// field is flagged. When a spouse is present and LowerNet is false, the
						// claim is also capped by the losses still left to apply.
						if (T1Spouse != null && (LowerNet || (T1Spouse.T1DependantTable[GroupIndex].RF[4] & 1) != 0))
						{
							amounttoapply = MathUtil.CFindPos(maxAmount - T1Spouse.T1DependantTable[GroupIndex].R[4]);
						}
						else
						{
							amounttoapply = maxAmount;
						}
						if (!LowerNet && T1Spouse != null)
						{
							amounttoapply = MathUtil.CFindMin(amounttoapply, LossesToApply);
						}
						if (amounttoapply > 0m)
						{
							Schedule5DependantDetail[3] = 315m;
						}
						else
						{
							Schedule5DependantDetail[3] = 0m;
						}
						Schedule5DependantDetail[6] = amounttoapply;
						// Stores the share actually claimed as a percentage of the room,
						// kept to one decimal place and capped at 100. For example, applying 2,000
						// of a 4,000 room gives 50.0.
						T1Dependant[3] = MathUtil.CFindMin(MathUtil.CSDInt(Schedule5DependantDetail[6] * 1000m, maxAmount) / 10m, 100m);
					}
					// Both branches reduce the shared pool, floored at zero. Later dependants and
					// the tuition calculation therefore see only what remains.
					LossesToApply = MathUtil.CFindPos(LossesToApply - Schedule5DependantDetail[6]);
					// Field 4 keeps the claimed amount. This is the same field this method reads
					// from the spouse's matching row.
					T1Dependant[4] = Schedule5DependantDetail[6];
				}
				else
				{
					// An ineligible dependant has its caregiver fields cleared. It also loses the
					// caregiver columns on any linked detail row, so stale amounts do not reach
					// the totals.
					T1Dependant.ClearReals(3, 4);
					Schedule5DependantDetail = (((TPrimativeGroup)T1Dependant).FindLinkSingle(T1Client.Schedule5DependantDetails));
					if (Schedule5DependantDetail != null)
					{
						Schedule5DependantDetail.ClearReals(3, 6);
					}
				}
				// The infirm amount is only considered when the caregiver amount is not, so a
				// dependant claims at most one of the two.
				bool IsInfirmEligible = Convert.ToBoolean(T1Client.T1Calc.B[1]) && Age >= 18m && T1Dependant.B[4] > 0 && !IsCareGiverEligible;
				if (IsInfirmEligible)
				{
					Schedule5DependantDetail = (((TPrimativeGroup)T1Dependant).FindLinkSingle(T1Client.Schedule5DependantDetails));
					if (Schedule5DependantDetail == null)
					{
						Schedule5DependantDetail = T1Client.Schedule5DependantDetails[T1Client.Schedule5DependantDetails.AddGroup()];
						((TPrimativeGroup)T1Dependant).AddLink(Schedule5DependantDetail);
					}
					
					// This repeats the caregiver calculation with the infirm constants. It uses
					// dependant fields 0 and 5 and detail columns 2 and 5 in place of 3/4 and 3/6.
					maxAmount =(MathUtil.CFindMinMax((T12011Client.TaxConstants.InfirmDependantAmountBase) * (T1Client.T1Calc[3]) / (T12011Client.TaxConstants.DaysInYear) - (CareLoss), 0, (T12011Client.TaxConstants.InfirmDependantAmountMaximum) * (T1Client.T1Calc[3]) / (T12011Client.TaxConstants.DaysInYear)));
					if (T1Dependant.B[2] > 0)
					{
						maxAmount = (MathUtil.CFindPos((maxAmount) - (T1Client.Schedule5[21])));
					}
					if (T1Spouse != null && T1Spouse.T1DependantTable[GroupIndex].B[2] > 0)
					{
						maxAmount = (MathUtil.CFindPos((maxAmount) - (T1Spouse.Schedule5[21])));
					}
					if (((T1Dependant.RF[0]) & 1) != 0)
					{
						Schedule5DependantDetail[5] = (MathUtil.CDollar((maxAmount) * (T1Dependant[0]) / (100)));
					}
					else
					{
						if (T1Spouse != null && (LowerNet || ((T1Spouse.T1DependantTable[GroupIndex].RF[5]) & 1) != 0))
						{
							amounttoapply =( MathUtil.CFindPos((maxAmount) - (T1Spouse.T1DependantTable[GroupIndex].R[5])));
						}
						else
						{
							amounttoapply = (maxAmount);
						}
						if (!LowerNet && T1Spouse != null)
						{
							amounttoapply = (MathUtil.CFindMin(amounttoapply, LossesToApply));
						}
						if (((amounttoapply) > 0))
						{
							Schedule5DependantDetail[2] = 306M;
						}
						else
						{
							Schedule5DependantDetail[2] = 0M;
						}
						
						Schedule5DependantDetail[5] = amounttoapply;
						// Like the caregiver share, this percentage is taken against maxAmount,
						// so a claim reduced by the spouse's part or by the loss limit shows as
						// less than 100.
						T1Dependant[0] =MathUtil.CFindMin((MathUtil.CSDInt((Schedule5DependantDetail[5]) * 1000m, maxAmount)) / 10m, 100m);
					}
					
					LossesToApply =MathUtil.CFindPos((LossesToApply) - (Schedule5DependantDetail[5]));
					T1Dependant[5] = (Schedule5DependantDetail[5]);
				}
				else //'Dependant is not eligible, clear values
				{
					//'Clear dependant's Amount to Deduct and the Deducted Amount
					T1Dependant.ClearReals(0, 5);

					//'Clear Schedule 5 row data
					Schedule5DependantDetail = (((TPrimativeGroup)T1Dependant).FindLinkSingle(T1Client.Schedule5DependantDetails));
					if (Schedule5DependantDetail != null)
					{
						Schedule5DependantDetail.ClearReals(2, 5);
					}
				}
				// Medical expenses come from a linked row in T1MedicalTableDependantsOther. A
				// positive amount in its field 2 is copied into detail column 7.
				TSingleGroup T1MedicalTableDependantOtherData = ((TPrimativeGroup)T1Dependant).FindLinkSingle(T1Client.T1MedicalTableDependantsOther);
				bool HasMedicalExpenses = T1MedicalTableDependantOtherData != null && T1MedicalTableDependantOtherData[2] > 0;
				if (HasMedicalExpenses)
				{

					Schedule5DependantDetail = (((TPrimativeGroup)T1Dependant).FindLinkSingle(T1Client.Schedule5DependantDetails));
					if (Schedule5DependantDetail == null)
					{
						Schedule5DependantDetail = T1Client.Schedule5DependantDetails[T1Client.Schedule5DependantDetails.AddGroup()];
						((TPrimativeGroup)T1Dependant).AddLink(Schedule5DependantDetail);
					}

					Schedule5DependantDetail[4] = 331;
					Schedule5DependantDetail[7] = (T1MedicalTableDependantOtherData[2]);
				}
				else
				{
					Schedule5DependantDetail = (((TPrimativeGroup)T1Dependant).FindLinkSingle(T1Client.Schedule5DependantDetails));
					if (Schedule5DependantDetail != null)
					{
						Schedule5DependantDetail.ClearReals(4, 7);
					}
				}

				// A detail row gets the dependant's name, address, birth year and other
				// identifying fields only when it carries a caregiver, infirm or medical amount.
				// Otherwise the row is just unlinked from the dependant here and removed by the
				// clean-up loop below.
				if ((IsCareGiverEligible && (Schedule5DependantDetail[6] > 0m || Schedule5DependantDetail[6] == 0m && (Schedule5DependantDetail.RF[6] == Schedule5DependantDetail.RF[6] || Convert.ToBoolean(FieldFlags.fwtFIELDPRESENT))) || IsInfirmEligible && Schedule5DependantDetail[5] > 0m) | HasMedicalExpenses)
				{
					Schedule5DependantDetail.S[0] = T1Dependant.S[2];
					Schedule5DependantDetail.S[1] = T1Dependant.S[1];
					Schedule5DependantDetail.S[2] = T1TaxUtil.CreateAddress(T1Dependant.S[5], (T1Dependant.S[10]), T1Dependant.S[6], T1Dependant.S[7], T1Dependant.S[8], T1Dependant.S[9]);
					Schedule5DependantDetail.B[0] = T1Dependant.B[1];
					// Column 0 stores only the year of the date in field 1, or 0 when no date is
					// entered.
					if (((T1Dependant[1]) > 0m))
					{
						TDateTime T1TDateTime = (TDateTime)T1Dependant.PeekR(1);
						DateTime T1Date = T1TDateTime.Date;
						Schedule5DependantDetail[0] = (T1Date.Year);
					}
					else
					{
						Schedule5DependantDetail[0] = 0m;
					}
					Schedule5DependantDetail.S[3] = T1Dependant.S[4];
					Schedule5DependantDetail[1] = (T1Dependant[2]);
				}
				else
				{
					Schedule5DependantDetail = (((TPrimativeGroup)T1Dependant).FindLinkSingle(T1Client.Schedule5DependantDetails));
					if (Schedule5DependantDetail != null)
					{
						((TPrimativeGroup)Schedule5DependantDetail).RemoveLink((TPrimativeGroup)T1Dependant);
					}
				}
			}
			// The loop runs from the last index down, so DeleteGroup does not shift rows that have
			// not yet been checked. A row is deleted once it is linked to neither a dependant nor
			// a medical row.
			for (int GroupIndex = T1Client.Schedule5DependantDetails.GroupCount - 1;GroupIndex >= 0;GroupIndex--)
			{
				if (((TPrimativeGroup)T1Client.Schedule5DependantDetails[GroupIndex]).FindLinkSingle(T1Client.T1DependantTable) == null && ((TPrimativeGroup)T1Client.Schedule5DependantDetails[GroupIndex]).FindLinkSingle(T1Client.T1MedicalTableDependantsOther) == null)
				{
					T1Client.Schedule5DependantDetails.DeleteGroup(GroupIndex);
				}
			}
			// Column totals are prorated by T1Calc[4] days and rounded to dollars. For example, an
			// infirm total of 7,000 with T1Calc[4] at half of DaysInYear gives 3,500.
			T1Client.Schedule1[100] = MathUtil.CDollar(T1Client.Schedule5DependantDetails.SumSlips(5) * T1Client.T1Calc[4] / (decimal)T12011Client.TaxConstants.DaysInYear);
			T1Client.Schedule1[105] = MathUtil.CDollar(T1Client.Schedule5DependantDetails.SumSlips(6) * T1Client.T1Calc[4] / (decimal)T12011Client.TaxConstants.DaysInYear);
		}

		/// <summary>
		/// The remaining limit is the deduction limit less the amount already used in field 166,
		/// floored at zero. It is compared with the inclusion rate applied to the positive parts of
		/// T2017 fields 63 and 67. Field 242 is set before 238 because 238 reads it. The result is
		/// the smallest of fields 13, 30, 41 and 240, floored at zero, so those fields must already
		/// be computed.
		/// </summary>
		public static void CalcT657Part3b(T12011Client T1Client)
		{
		
			T1Client.T657[232] = T12011Client.TaxConstants.T657CapitalGainsDeductionLimit;
			

			T1Client.T657[233] = T1Client.T657[166];
			
			T1Client.T657[234] = MathUtil.CFindPos(T1Client.T657[232] - T1Client.T657[233]);
			
			T1Client.T657[235] = MathUtil.CFindPos(T1Client.T2017[63]);
			
			T1Client.T657[236] = MathUtil.CFindPos(T1Client.T2017[67]);
			
			T1Client.T657[237] = T1Client.T657.Sum(235, 236);
			
			T1Client.T657[242] = T1Client.T657[237] * T12011Client.TaxConstants.T657InclusionRate;
			
			T1Client.T657[238] = MathUtil.CFindMin(T1Client.T657[234], T1Client.T657[242]);
			
			T1Client.T657[239] = MathUtil.CFindPos(T1Client.T657[44]);
			
			T1Client.T657[240] = T1Client.T657.Sum(238, 239);
			
			T1Client.T657[241] = MathUtil.CFindPos(MathUtil.CFindMinList(new decimal[]{T1Client.T657[13], T1Client.T657[30], T1Client.T657[41], T1Client.T657[240]}));
		

		}

		/// <summary>
		/// Tuition rows whose amount field is flagged as fixed are taken out of the pool first.
		/// Computed rows can then share only what is left.
		/// </summary>
		public static void CalcT1DependantTuition(T12011Client T1Client, T12011Client T1Spouse, ref decimal LossesToApply, bool LowerNet)
		{
			int GroupIndex = T1Client.T1TuitionEducationTable.GroupCount - 1;
			while (GroupIndex >= 0)
			{
				TSingleGroup T1TuitionEdu = T1Client.T1TuitionEducationTable[GroupIndex];
				if ((T1TuitionEdu.RF[2] & 1) != 0)
				{
					LossesToApply = MathUtil.CFindPos(LossesToApply - T1TuitionEdu[2]);
				}
				GroupIndex--;
			}
			for (GroupIndex = 0; GroupIndex < T1Client.T1TuitionEducationTable.GroupCount; GroupIndex++)
			{
				TSingleGroup T1TuitionEdu = T1Client.T1TuitionEducationTable[GroupIndex];
				decimal OtherClaim = 0M;
				TSingleGroup Dependant = ((TPrimativeGroup)T1TuitionEdu).FindLinkSingle(T1Client.T1DependantTable);
				if ((T1Spouse != null) && Dependant != null)
				{
					// The spouse's dependant is found by this dependant's SlipNo. This again
					// assumes both tables list the dependants in the same positions.
					Dependant = T1Spouse.T1DependantTable[(int)((TPrimativeGroup)Dependant).SlipNo];
					if (Dependant != null)
					{
						TSingleGroup SpouseTuition = ((TPrimativeGroup)Dependant).FindLinkSingle(T1Spouse.T1TuitionEducationTable);
						if ((SpouseTuition != null) && ((LowerNet || ((SpouseTuition.RF[2] & 1) != 0))))
						{
							OtherClaim = SpouseTuition[2];
						}
					}
				}
				if (Dependant != null)
				{
					OtherClaim += Dependant[20];
				}
				// Any amount already claimed elsewhere (the spouse's linked tuition row or the
				// dependant's field 20) sets this row to zero. Otherwise the row gets the smaller
				// of the pool and field 1, prorated by T1Calc[4] days.
				if (OtherClaim == 0m)
				{
					T1TuitionEdu[2] = MathUtil.CDollar(MathUtil.CFindMin(LossesToApply, T1TuitionEdu[1]) * T1Client.T1Calc[4] / (decimal)T12011Client.TaxConstants.DaysInYear);
				}
				else
				{
					T1TuitionEdu[2] = 0m;
				}
				// Only computed rows reduce the pool here. Fixed rows were already subtracted in
				// the first loop, and subtracting them again would count them twice.
				if ((T1TuitionEdu.RF[2] & 1) == 0)
				{
					LossesToApply = MathUtil.CFindPos(LossesToApply - T1TuitionEdu[2]);
				}
			}
			T1Client.Schedule1[110] = MathUtil.CDollar(T1Client.T1TuitionEducationTable.SumSlips(2));
		}

		/// <summary>
		/// Fills the loss summary fields from return lines, then carries the results into the
		/// year-by-year loss tables. Each formula reads fields set earlier in the method, so
		/// statements must stay in this order.
		/// </summary>
		public static void CalcNetCapitalLosses(T12011Client T1Client)
		{
			// Absolute values are used so that these source lines enter the sums as positive
			// amounts.
			T1Client.T1A[25] = Math.Abs(T1Client.T1[128]);
			T1Client.T1A[27] = Math.Abs(T1Client.T1[129]);
			T1Client.T1A[29] = Math.Abs(T1Client.T1[110]);
			T1Client.T1A[24] = Math.Abs(T1Client.T1[122]);
			T1Client.T1A[31] = Math.Abs(T1Client.T1[123]);
			T1Client.T1A[33] = Math.Abs(T1Client.T1[124]);
			T1Client.T1A[35] = Math.Abs(T1Client.T1[125]);
			T1Client.T1A[37] = T1Client.T1OtherDed.NCSum(new int[]
			{
				16,
				50,
				51,
				54,
				18,
				55,
				52,
				59,
				61
			});
			T1Client.T1A[38] = T1Client.T1.NCSum(new int[]
			{
				19,
				23,
				24,
				TPF1YStringLengthMax,
				27,
				34,
				35,
				36,
				52,
				363
			});
			T1Client.T1A[40] = T1Client.T1A.NCSum(new int[]
			{
				2,
				4,
				6,
				8,
				10,
				12,
				14,
				16,
				18,
				20,
				22,
				38
			});
			T1Client.T1A[41] = T1Client.T1A.NCSum(new int[]
			{
				3,
				5,
				7,
				9,
				11,
				13,
				15,
				17,
				19,
				25,
				27,
				29,
				24,
				31,
				33,
				35,
				37
			});
			T1Client.T1A[42] = T1Client.T1.NCSum(new int[]
			{
				104,
				105,
				107,
				108,
				111,
				112,
				116,
				119,
				121,
				134,
				135,
				137
			}) - T1Client.T1OtherDed.NCSum(new int[]
			{
				TPF1YStringLengthMax,
				28,
				29,
				32
			});
			// Field 43 is what remains of the sum in field 40 after field 42, and field 44 is what
			// field 41 exceeds that by; both are floored at zero. For example, 40 = 5,000, 42 =
			// 3,000 and 41 = 4,500 give 43 = 2,000 and 44 = 2,500.
			T1Client.T1A[43] = MathUtil.CFindPos(T1Client.T1A[40] - T1Client.T1A[42]);
			T1Client.T1A[44] = MathUtil.CFindPos(T1Client.T1A[41] - T1Client.T1A[43]);
			// Fields 70 and 71 split T1 fields 44 and 46 into their negative and positive parts.
			// Field 72 is the net negative amount, or zero.
			T1Client.T1A[70] = (MathUtil.CFindPos(-T1Client.T1[44]) + MathUtil.CFindPos(-T1Client.T1[46]));
			T1Client.T1A[71] = (MathUtil.CFindPos(T1Client.T1[44]) + MathUtil.CFindPos(T1Client.T1[46]));
			T1Client.T1A[72] = MathUtil.CFindPos(T1Client.T1A[70] - T1Client.T1A[71]);
			T1Client.T1A[45] = MathUtil.CFindMin(T1Client.T1A[72], T1Client.T1A[44]);
			// When T1Info.B[28] equals 3, field 48 is zero rather than field 44 less field 45.
			if (T1Client.T1Info.B[28] != 3)
			{
				T1Client.T1A[48] = MathUtil.CFindPos(T1Client.T1A[44] - T1Client.T1A[45]);
			}
			else
			{
				T1Client.T1A[48] = 0m;
			}
			T1Client.T1A[52] = T1Client.T1A.Sum(49, 51);
			T1Client.T1A[53] = MathUtil.CFindPos(T1Client.T1A[48] - T1Client.T1A[52]);
			T1Client.T1A[77] = T1Client.T1A.NCFindMin(new int[]
			{
				44,
				72
			});
			T1Client.T1A[81] = T1Client.T1A.Sum(78, 80);
			T1Client.T1A[82] = MathUtil.CFindPos(T1Client.T1A[77] - T1Client.T1A[81]);
			T1Client.T1NonCapitalLosses[23] = T1Client.T1A[53];
			T1Client.T1NonCapitalLosses[3] = 0m;
			T1Client.T1NonCapitalLosses[4] = MathUtil.CFindPos(T1Client.T1NonCapitalLosses[1] - T1Client.T1NonCapitalLosses[2]);
			int LoopIndex = 0;
			int T1SourceIndex = 7;
			// Each pass sets a balance field to the field two before it less the field one before
			// it, floored at zero, then steps by 3. It covers fields 7 to 22; for example, [5] =
			// 1,000 and [6] = 400 give [7] = 600. The two later loops do the same from fields 47
			// and 97 for nine rows each.
			while (LoopIndex <= 5)
			{
				T1Client.T1NonCapitalLosses[T1SourceIndex] = MathUtil.CFindPos(T1Client.T1NonCapitalLosses[T1SourceIndex - 2] - T1Client.T1NonCapitalLosses[T1SourceIndex - 1]);
				T1SourceIndex += 3;
				LoopIndex++;
			}
			T1Client.T1NonCapitalLosses[TPF1YStringLengthMax] = T1Client.T1NonCapitalLosses.NCSum(new int[]
			{
				4,
				7,
				10,
				13,
				16,
				19,
				22,
				23
			});
			T1Client.T1NonCapitalLosses[72] = T1Client.T1A[145];
			T1Client.T1NonCapitalLosses[43] = MathUtil.CFindPos(T1Client.T1NonCapitalLosses[41] - T1Client.T1NonCapitalLosses[42]);
			T1SourceIndex = 47;
			LoopIndex = 0;
			while (LoopIndex <= 8)
			{
				T1Client.T1NonCapitalLosses[T1SourceIndex] = MathUtil.CFindPos(T1Client.T1NonCapitalLosses[T1SourceIndex - 2] - T1Client.T1NonCapitalLosses[T1SourceIndex - 1]);
				T1SourceIndex += 3;
				LoopIndex++;
			}
			T1Client.T1NonCapitalLosses[75] = T1Client.T1NonCapitalLosses.NCSum(new int[]
			{
				47,
				50,
				53,
				56,
				59,
				62,
				65,
				68,
				71,
				72
			});
			T1Client.T1NonCapitalLosses[122] = T1Client.T1A[82];
			T1Client.T1NonCapitalLosses[93] = MathUtil.CFindPos(T1Client.T1NonCapitalLosses[91] - T1Client.T1NonCapitalLosses[92]);
			T1SourceIndex = 97;
			LoopIndex = 0;
			while (LoopIndex <= 8)
			{
				T1Client.T1NonCapitalLosses[T1SourceIndex] = MathUtil.CFindPos(T1Client.T1NonCapitalLosses[T1SourceIndex - 2] - T1Client.T1NonCapitalLosses[T1SourceIndex - 1]);
				T1SourceIndex += 3;
				LoopIndex++;
			}
			T1Client.T1NonCapitalLosses[125] = T1Client.T1NonCapitalLosses.NCSum(new int[]
			{
				97,
				100,
				103,
				106,
				109,
				112,
				115,
				118,
				121,
				122
			});
			T1Client.T1NetCapitalLosses[15] = T1Client.T1NetCapitalLosses.NCSum(new int[]
			{
				11,
				12,
				13,
				14,
				30,
				31
			});
			T1Client.T1NetCapitalLosses[25] = T1Client.T1NetCapitalLosses.NCSum(new int[]
			{
				21,
				22,
				23,
				24,
				34,
				35
			});
		}

		/// <summary>
		/// The current-year amount in Allocate is applied across claim records in collection order.
		/// Fixed amounts in the table column TableIndex are subtracted first, so computed records
		/// share only what remains. Allocate is passed by value, so the unspent balance is not
		/// returned; results are stored only in each record's last carryforward and its
		/// Used[UsedIndex].
		/// </summary>
		public static void CalcT1JacketLine335toLine416_AllocateITCCurrentYear(T12011Client T1Client, decimal Allocate, int TableIndex, int UsedIndex, TT2038ClaimCollection T2038ClaimCollection)
		{
			int T2038ClaimCount;
			for (T2038ClaimCount = T1Client.T2038STable.GroupCount - 1; T2038ClaimCount >= 0; T2038ClaimCount += -1)
			{
				if ((T1Client.T2038STable[T2038ClaimCount].RF[TableIndex] & 1L) != 0L)
				{
					Allocate = MathUtil.CFindPos(Allocate - T1Client.T2038STable[T2038ClaimCount].R[TableIndex]);
				}
			}
			for (T2038ClaimCount = 0; T2038ClaimCount < T2038ClaimCollection.Count; T2038ClaimCount++)
			{
				TT2038ClaimRecord T2038ClaimRecord = T2038ClaimCollection[T2038ClaimCount];
				decimal LastUsed;
				if (T2038ClaimRecord.Column >= 0)
				{
					// When UsedIndex is 0, a table row whose field 0 is 93 or 94 uses nothing. A
					// record with a negative Column has no table row and also uses nothing.
					if (UsedIndex == 0 && IsIntInArray((int)T1Client.T2038STable[T2038ClaimRecord.Column].R[0], new int[]
					{
						93,
						94
					}))
					{
						LastUsed = 0m;
					}
					else if ((T1Client.T2038STable[T2038ClaimRecord.Column].RF[TableIndex] & 1L) == 0L)
					{
						// An unflagged record takes as much of Allocate as its last carryforward
						// allows. For example, with Allocate at 1,000 and records holding 600 and
						// 700, the first uses 600 and the second 400, leaving carryforwards of 0
						// and 300.
						LastUsed = MathUtil.CFindMin(Allocate, T2038ClaimRecord.Carryforwards[T2038ClaimRecord.Carryforwards.Length - 1]);
						Allocate = MathUtil.CFindPos(Allocate - LastUsed);
					}
					else
					{
						// A flagged record uses the fixed table amount. That amount was already
						// removed from Allocate in the first loop, so it is not subtracted again.
						LastUsed = T1Client.T2038STable[T2038ClaimRecord.Column].R[TableIndex];
					}
				}
				else
				{
					LastUsed = 0m;
				}
				T2038ClaimRecord.Carryforwards[T2038ClaimRecord.Carryforwards.Length - 1] = MathUtil.CFindPos(T2038ClaimRecord.Carryforwards[T2038ClaimRecord.Carryforwards.Length - 1] - LastUsed);
				T2038ClaimRecord.Used[UsedIndex] = T2038ClaimRecord.Used[UsedIndex] + LastUsed;
			}
		}
	}
}
