/*
 * Computes the Quebec TP1 Schedule J part 3 credit, the TP1029MD5 copies and the TP1 medical claim
 * for a client and an optional spouse. It also provides tests used elsewhere: Schedule K
 * exemption, capital-class membership, and whether T4 rows show work in or outside Quebec. All
 * data lives in the clients' field groups and is read and written by index. Medical rows flow in
 * one order: TransferMedicalTable copies dependant rows into one TP1MedicalTable, caps each claim,
 * then shares the table with the spouse. CalcTP1Medical totals those rows, and
 * CalcTP1ScheduleJPart3 sums field 12 of the TP1029MD5 copies that CalcTP1029MD5 fills in.
 */
using System ;  
using System.Collections ;

// Framework Engine references
using  Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T1;
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.Engine.Group ;
using Intuit.Tax.Engine.Util;

using ProFileTL.Client;
using ProFileTL.Field;
using ProFileTL.Group;
using Intuit.Tax.ProfileSupport.Util;
using static Intuit.Tax.ProfileSupport.Util.MathUtil;

namespace Intuit.Tax.Canada.T12012.Client 
{
	public partial class T12012Client : T1Client, IGPClient , IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder, IOnlineChanges
	{
		/// <summary>
		/// Compared with T1Info.B[11] and with B[0] of each T4Table row.
		/// </summary>
		private const int QuebecProvinceCode = 6;

		#region MainLine
		/// <summary>
		/// Fills TP1ScheduleJ part 3 for T1Client only. T1Spouse is read for the spouse's expense
		/// total and income and may be null. The four rate and threshold fields are written before
		/// any test, so they are set even when the schedule does not apply.
		/// </summary>
		public static void CalcTP1ScheduleJPart3( T12012Client T1Client, T12012Client T1Spouse )
		{
			T1Client.TP1ScheduleJ[124]=TaxConstants.TP1JHousingCreditRate;

			T1Client.TP1ScheduleJ[151]=TaxConstants.TP1JFamilyRevenueThreshold;

			T1Client.TP1ScheduleJ[156]=TaxConstants.TP1JEligibleCostofServicesRate;

			T1Client.TP1ScheduleJ[159]=TaxConstants.TP1JHomeSupportCreditRate;

			// The schedule applies only when T1Info[3] is nonzero and below Age70BirthDate, the
			// bankrupt status is not Lives, B[11] is the Quebec code, residency is p_non_Resident
			// or p_Factual, and T1Info[5] and T1Info[6] are both zero. The single & operators
			// evaluate every operand. When this test fails, the else branch clears the computed
			// fields.
			if (T1Client.T1Info[3]<TaxConstants.Age70BirthDate&T1Client.T1Info[3]>0&!new ArrayList(new BankruptStatus[]{BankruptStatus.Lives}).Contains((BankruptStatus) T1Client.Bankrupt.B[1])&T1Client.T1Info.B[11]==QuebecProvinceCode&new ArrayList(new TResidencyStatus[]{TResidencyStatus.p_non_Resident, TResidencyStatus.p_Factual}).Contains((TResidencyStatus) T1Client.T1Info.B[28])&T1Client.T1Info[5]==0&T1Client.T1Info[6]==0)
			{
				// When this test fails nothing is cleared, so the part 3 fields keep their earlier
				// values.
				if (T1Client.TP1Calc.B[2]>0)
				{
					// With a spouse, field 168 is taken from the spouse's expense total and
					// flagged CCurrent, with AutoFilled masked off.
					if (T1Spouse!=null)
					{
						T1Client.TP1ScheduleJ.AndOrRF(168, ~FieldFlags.AutoFilled, FieldFlags.CCurrent);
						T1Client.TP1ScheduleJ[168]=T1Spouse.TP1ScheduleJExpenseTotals[6];
					}
					else if (T1Client.TP1ScheduleJ.RF[168]==FieldFlags.CCurrent)
					{
						// Without a spouse, 168 is reset only when its flags are exactly CCurrent,
						// so a value carrying any other flag stays.
						T1Client.TP1ScheduleJ[168]=0;
						T1Client.TP1ScheduleJ.AndOrRF(168, ~(FieldFlags.OverRidden|FieldFlags.ExplicitOverRidden), 0);
					}

					// Fields 169 and 170 both receive the combined total of the client's and
					// spouse's expenses.
					StructUtil.Assign2Values(T1Client.TP1ScheduleJ, 169, T1Client.TP1ScheduleJ, 170, T1Client.TP1ScheduleJExpenseTotals[6]+T1Client.TP1ScheduleJ[168]);

					T1Client.TP1ScheduleJ[125]=CDollar(CMulDiv(T1Client.TP1ScheduleJ[122], T1Client.TP1ScheduleJ[124], 100M));

					T1Client.TP1ScheduleJ[126]=CDollar(CMulDiv(T1Client.TP1ScheduleJ[123], T1Client.TP1ScheduleJ[124], 100M));

					T1Client.TP1ScheduleJ[129]=CDollar(T1Client.TP1ScheduleJ[125]*T1Client.TP1ScheduleJ[127]);

					T1Client.TP1ScheduleJ[130]=CDollar(T1Client.TP1ScheduleJ[126]*T1Client.TP1ScheduleJ[128]);

                    // The credit is capped at the maximum rent, times the rate over 100, times the
                    // months in a year.
                    T1Client.TP1ScheduleJ[131]=MathUtil.CFindMin(T1Client.TP1ScheduleJ.Sum(129, 130), CDollar(CMulDiv(TaxConstants.TP1JApartmentBuildingMaxRent, TaxConstants.TP1JHousingCreditRate, 100M)*TaxConstants.MonthsInAYear));

					// Sums field 12 across the TP1029MD5 copies, so CalcTP1029MD5 must have run
					// for this total to be current.
					T1Client.TP1ScheduleJ[133]=T1Client.TP1029MD5.SumForms(12);

					T1Client.TP1ScheduleJ[146]=T1Client.TP1ScheduleJ.Sum(142, 145);

					// Holds the expense ceiling chosen from the home-support eligibility status in
					// B[8].
					decimal CScheduleJ_17032;
				switch (T1Client.TP1ScheduleJ.B[8]) 
				{
					case (int) TP1J_EligibleForHomeSupportCredit.IsNotApplicable:
                        CScheduleJ_17032 = decimal.Zero;
						break;
					case (int) TP1J_EligibleForHomeSupportCredit.Autonomous:
                        CScheduleJ_17032 = TaxConstants.TP1JHomeSupportMaximumEligibleExpensesAutonomous;
						break;
					case (int) TP1J_EligibleForHomeSupportCredit.NonAutonomous:
                        CScheduleJ_17032 = TaxConstants.TP1JHomeSupportMaximumEligibleExpensesNonAutonomous;
						break;
					case (int) TP1J_EligibleForHomeSupportCredit.BothSpousesAutonomous:
                        CScheduleJ_17032 = TaxConstants.TP1JHomeSupportMaximumEligibleExpensesBothSpouses;
						break;
					case (int) TP1J_EligibleForHomeSupportCredit.BothSpousesOneNonAutonomous:
                        CScheduleJ_17032 = TaxConstants.TP1JHomeSupportMaximumEligibleExpensesBothSpousesOneNonAutonomous;
						break;
					case (int) TP1J_EligibleForHomeSupportCredit.BothSpousesNonAutonomous:
                        CScheduleJ_17032 = TaxConstants.TP1JHomeSupportMaximumEligibleExpensesBothSpousesBothNonAutonomous;
						break;
					// An unrecognised status gets a zero ceiling, the same as IsNotApplicable, so
					// field 147 becomes zero.
					default:
                        CScheduleJ_17032 = decimal.Zero;
						break;
				}

					// 147 and 154 both take the smaller of the non-cumulative sum of fields 170,
					// 131, 133 and 146 and the ceiling chosen above.
					StructUtil.Assign2Values(T1Client.TP1ScheduleJ, 147, T1Client.TP1ScheduleJ, 154, MathUtil.CFindMin(T1Client.TP1ScheduleJ.NCSum(new int[]{170,131,133,146}), CScheduleJ_17032));

					// The client's income is TP1[68] plus Bankrupt[30]. Field 149 below uses the
					// same sum for the spouse.
					T1Client.TP1ScheduleJ[148]=T1Client.TP1[68]+T1Client.Bankrupt[30];

                // When TP1.B[4] is 2, field 149 holds the spouse's income, or T1Info[8] when no
                // spouse record exists. It is flagged CCurrent so the clearing branch can
                // recognise it.
                if (T1Client.TP1.B[4] == 2) {
                    T1Client.TP1ScheduleJ.AndOrRF(149, ~FieldFlags.AutoFilled, FieldFlags.CCurrent);
                    if (T1Spouse != null) {
                        T1Client.TP1ScheduleJ[149] = T1Spouse.TP1[68] + T1Spouse.Bankrupt[30];
                    } else {
                        T1Client.TP1ScheduleJ[149] = T1Client.T1Info[8];
                    }
				}
				else if (T1Client.TP1ScheduleJ.RF[149]==FieldFlags.CCurrent)
				{
                    T1Client.TP1ScheduleJ[149] = decimal.Zero;
                    T1Client.TP1ScheduleJ.AndOrRF(149, ~(FieldFlags.OverRidden|FieldFlags.ExplicitOverRidden), 0);
				}
                T1Client.TP1ScheduleJ[150] = T1Client.TP1ScheduleJ.Sum(148, 149);

					// The family income over the threshold, floored by CFindPos, goes into both
					// 152 and 158. With income 60000 and a threshold of 55000, both hold 5000.
					StructUtil.Assign2Values(T1Client.TP1ScheduleJ, 152, T1Client.TP1ScheduleJ, 158, MathUtil.CFindPos(T1Client.TP1ScheduleJ[150]-T1Client.TP1ScheduleJ[151]));

					CalcTP1ScheduleJ_CalcAutonomyStatus(T1Client);

					// 157 applies the eligible-cost rate to 154, and 160 applies the reduction
					// rate to the excess in 158. These are combined into field 24 below.
					T1Client.TP1ScheduleJ[157]=CDollar(CMulDiv(T1Client.TP1ScheduleJ[154], T1Client.TP1ScheduleJ[156], 100M));

					T1Client.TP1ScheduleJ[160]=CDollar(CMulDiv(T1Client.TP1ScheduleJ[158], T1Client.TP1ScheduleJ[159], 100M));

					T1Client.TP1ScheduleJ[174]=T1Client.TP1ScheduleJ2ReceiptsTable.SumSlips(0);

					// B[7] equal to 2 zeroes 161. Any other value copies the receipts total from
					// 174.
					if (T1Client.TP1ScheduleJ.B[7]==2)
						T1Client.TP1ScheduleJ[161]=0;
					else
						T1Client.TP1ScheduleJ[161]=T1Client.TP1ScheduleJ[174];

					// Only B[7] equal to 1 produces a credit in 24, floored at zero when the
					// reduction exceeds it. For example, 157 at 900 and 160 at 300 give 600.
					if (T1Client.TP1ScheduleJ.B[7]==1)
						T1Client.TP1ScheduleJ[24]=CFindPos(T1Client.TP1ScheduleJ[157]-T1Client.TP1ScheduleJ[160]);
					else
						T1Client.TP1ScheduleJ[24]=0;
				}
			}
			else
			{
				// Field 124 and the other rate and threshold fields are not in this list. They
				// keep the values written at the top.
				T1Client.TP1ScheduleJ.ClearReals(new int[]{169, 170, 125, 126, 130, 131, 133, 146, 147, 154, 148, 150, 152, 158, 157, 160, 24});

				if (T1Client.TP1ScheduleJ.RF[149]==FieldFlags.CCurrent)
				{
					T1Client.TP1ScheduleJ[149]=0;
					T1Client.TP1ScheduleJ.AndOrRF(149, ~(FieldFlags.OverRidden|FieldFlags.ExplicitOverRidden), 0);
				}

				if (T1Client.TP1ScheduleJ.RF[168]==FieldFlags.CCurrent)
				{
					T1Client.TP1ScheduleJ[168]=0;
					T1Client.TP1ScheduleJ.AndOrRF(168, ~(FieldFlags.OverRidden|FieldFlags.ExplicitOverRidden), 0);
				}
			}
		}

		/// <summary>
		/// Runs only when TP1Calc.B[2] is positive. Each TP1029MD5 copy gets the tax year,
		/// T1Info[7] and the identity strings from T1Info and TP1. It then gets a capped percentage
		/// and the amount derived from it.
		/// </summary>
		public static void CalcTP1029MD5( T12012Client T1Client )
		{
			if (T1Client.TP1Calc.B[2]>0)
			{
				TSingleGroup T1029;

				int X1=0;

				for(; X1<T1Client.TP1029MD5.CopyCount; X1++)
				{
					T1029=T1Client.TP1029MD5[X1];

					T1029[9]=TaxConstants.TaxYear;

					T1029.S[0]=T1Client.T1Info.S[4];

					T1029.S[1]=T1Client.T1Info.S[3];

					T1029.S[2]=T1Client.T1Info.S[5];

					T1029.S[3]=T1Client.TP1.S[3];

					T1029.S[4]=T1Client.TP1.S[4];

					T1029.S[5]=T1Client.TP1.S[6];

					T1029.S[6]=T1Client.TP1.S[7];

					T1029.S[7]=T1Client.TP1.S[8];

					T1029[8]=T1Client.T1Info[7];

					// The percentage is [3] over [11], times 100, capped at 100. For example, 30
					// over 40 gives 75, and [12] then becomes 75 percent of [2].
					decimal DF_10032=CFindMin(CMulDiv(T1029[3], 100, T1029[11]), 100);

					T1029[10]=CDollar(DF_10032);

					T1029[12]=CDollar(CMulDiv(T1029[2], DF_10032, 100));
				}
			}
		}

		/// <summary>
		/// True when T1Info.B[22] is 1 or no Schedule K exemption box is set.
		/// </summary>
		public static bool TP1KApplies(T12012Client T1Client)
		{
			return T1Client.T1Info.B[22]==1||!TP1KExempt(T1Client);
		}

		/// <summary>
		/// Exempt when any of the thirteen listed TP1ScheduleK boxes equals 1.
		/// </summary>
		public static bool TP1KExempt(T12012Client T1Client)
		{
			return (T1Client.TP1ScheduleK.B[12]==1||T1Client.TP1ScheduleK.B[13]==1||T1Client.TP1ScheduleK.B[14]==1||T1Client.TP1ScheduleK.B[27]==1||T1Client.TP1ScheduleK.B[28]==1||T1Client.TP1ScheduleK.B[29]==1||T1Client.TP1ScheduleK.B[40]==1||T1Client.TP1ScheduleK.B[43]==1||T1Client.TP1ScheduleK.B[44]==1||T1Client.TP1ScheduleK.B[57]==1||T1Client.TP1ScheduleK.B[58]==1||T1Client.TP1ScheduleK.B[80]==1||T1Client.TP1ScheduleK.B[81]==1);
		}

		/// <summary>
		/// Sets column 2 of each MedicalTable row, the claimable amount. Rows whose column 0 falls
		/// outside the range TP1Medical[0] to TP1Medical[1], inclusive, get zero. Rows inside the
		/// range get column 1 capped according to the category in B[0].
		/// </summary>
		public static void TransferMedicalTable_TP1MedicalClaim( TExpandingGroup MedicalTable, TSingleGroup TP1Medical, T12012Client T1Client, T12012Client T1Spouse )
		{
			int X1=0;

			for(; X1<MedicalTable.GroupCount; X1++)
			{
				TExpandingGroupRow DF_21462=MedicalTable[X1];

				if (DF_21462[0]>=TP1Medical[0]&&DF_21462[0]<=TP1Medical[1])
				{
					switch (DF_21462.B[0]) 
					{
						case 2 :
							// && binds tighter than ||, so there are two alternatives. Either the
							// client's T1Info[4] year is the tax year and its normalised name
							// matches S[0], or the same holds for a non-null spouse. Either one
							// doubles the attendant-care cap.
							if (MathUtil.FindYear(T1Client.T1Info[4])==TaxConstants.TaxYear&&StrUtil.StrNormalize(T1Client.T1Info.S[3]+" "+T1Client.T1Info.S[4]).Equals(DF_21462.S[0])||T1Spouse!=null&&MathUtil.FindYear(T1Spouse.T1Info[4])==TaxConstants.TaxYear&&StrUtil.StrNormalize(T1Spouse.T1Info.S[3]+" "+T1Spouse.T1Info.S[4]).Equals(DF_21462.S[0]))
							DF_21462[2]=CFindMin(DF_21462[1], 2*TaxConstants.AttendantCareFederalAmount);
							else
							DF_21462[2]=CFindMin(DF_21462[1], TaxConstants.AttendantCareFederalAmount);
							break;

						case 3 :
							DF_21462[2]=CFindMin(DF_21462[1], TaxConstants.AttendantCareVanFederalAmount);
							break;

						case 4 :
							DF_21462[2]=CFindMin(DF_21462[1], TaxConstants.AttendantCareMovingFederalAmount);
							break;

						// Categories other than 2, 3 and 4 are claimed in full with no cap.
						default :
							DF_21462[2]=DF_21462[1];
							break;
					}
				}
				else
				{
					DF_21462[2]=0;
				}
			}
		}

		/// <summary>
		/// Copies each row of medDependantTable into a linked TP1MedicalTable row and stamps it
		/// with dependantName. The loop stops before the table's final row. A row already linked is
		/// updated in place, so repeated runs do not add duplicates.
		/// </summary>
		public static void TransferMedicalTable_OtherDependants( TExpandingGroup medDependantTable, T12012Client T1Client, string dependantName )
		{
			if (medDependantTable.GroupCount>0)
			{
				int X1=0;

				for(; X1<=medDependantTable.GroupCount-2; X1++)
				{
					TExpandingGroupRow DF_16027R=medDependantTable[X1];

					TSingleGroup DF_17027P=DF_16027R.FindLinkSingle(T1Client.TP1MedicalTable);

					if (DF_17027P==null)
					{
						DF_17027P=T1Client.TP1MedicalTable[T1Client.TP1MedicalTable.AddGroup()];

						DF_16027R.AddLink(DF_17027P);
					}

					DF_17027P[0]=DF_16027R[0];

					DF_17027P.S[0]=dependantName;

					DF_17027P.S[1]=DF_16027R.S[0];

					DF_17027P.S[2]=DF_16027R.S[1];

					DF_17027P.B[0]=DF_16027R.B[0];

					DF_17027P[1]=DF_16027R[1];
				}
			}
		}

		/// <summary>
		/// The receiver is the spouse only when the spouse's TP1MedicalTable carries CChanged.
		/// Otherwise it is the client, and the donor is the other person, which may be null.
		/// </summary>
		public static void TransferMedicalTable( T12012Client T1Client, T12012Client T1Spouse )
		{
			T12012Client receiver;

			T12012Client donor;

            if (T1Spouse != null && (T1Spouse.TP1MedicalTable.Changes & FieldFlags.CChanged) != 0) {
				receiver=T1Spouse;

				donor=T1Client;
			}
			else
			{
				receiver=T1Client;

				donor=T1Spouse;
			}

			if (receiver.T1MedicalTableDependants.GroupCount>0)
			{
				int X1=0;

				// Like the other-dependant transfer, this stops before the final row and reuses
				// linked rows. Here the dependant's own name in S[0] is copied.
				for(; X1<=receiver.T1MedicalTableDependants.GroupCount-2; X1++)
				{
					TExpandingGroupRow DF_15027R=receiver.T1MedicalTableDependants[X1];

					TSingleGroup DF_18027P=DF_15027R.FindLinkSingle(receiver.TP1MedicalTable);

					if (DF_18027P==null)
					{
						DF_18027P=receiver.TP1MedicalTable[receiver.TP1MedicalTable.AddGroup()];

						DF_15027R.AddLink(DF_18027P);
					}

					DF_18027P[0]=DF_15027R[0];

					DF_18027P.S[0]=DF_15027R.S[0];

					DF_18027P.S[1]=DF_15027R.S[1];

					DF_18027P.S[2]=DF_15027R.S[2];

					DF_18027P.B[0]=DF_15027R.B[0];

					DF_18027P[1]=DF_15027R[1];
				}
			}

			// The names of the three other dependants come from S[0] of the first three rows of
			// T1MedicalTableDependantsOther.
			TransferMedicalTable_OtherDependants(receiver.T1MedicalTableOtherDependant1st, receiver, ((TSingleGroup) receiver.T1MedicalTableDependantsOther[0]).S[0]);

			TransferMedicalTable_OtherDependants(receiver.T1MedicalTableOtherDependant2nd, receiver, ((TSingleGroup) receiver.T1MedicalTableDependantsOther[1]).S[0]);

			TransferMedicalTable_OtherDependants(receiver.T1MedicalTableOtherDependant3rd, receiver, ((TSingleGroup) receiver.T1MedicalTableDependantsOther[2]).S[0]);

			// Rows not linked to any of the four source tables are deleted. Walking backward keeps
			// the indexes of rows not yet visited valid after each delete.
			for(int X1=receiver.TP1MedicalTable.GroupCount-1; X1>=0; X1--)
			{
				if (receiver.TP1MedicalTable[X1].FindLinkSingle(receiver.T1MedicalTableDependants)==null&&receiver.TP1MedicalTable[X1].FindLinkSingle(receiver.T1MedicalTableOtherDependant1st)==null&&receiver.TP1MedicalTable[X1].FindLinkSingle(receiver.T1MedicalTableOtherDependant2nd)==null&&receiver.TP1MedicalTable[X1].FindLinkSingle(receiver.T1MedicalTableOtherDependant3rd)==null)
				{
					receiver.TP1MedicalTable.DeleteGroup(X1);
				}
			}

			// Claims are capped only after the rows are rebuilt. Sharing then gives the donor the
			// same rows and flags.
			TransferMedicalTable_TP1MedicalClaim(receiver.TP1MedicalTable, receiver.TP1Medical, receiver, donor);

			if (donor!=null)
			{
				StructUtil.Share2ExpandingGroupsAndFlags(receiver.TP1MedicalTable, donor.TP1MedicalTable);
			}
		}

		/// <summary>
		/// Writes TP1Medical totals from the claimed medical rows, the medical expense fields,
		/// business forms, Schedule K and the RL summaries. All spouse fields are zero when
		/// T1Spouse is null.
		/// </summary>
		public static void CalcTP1Medical( T12012Client T1Client, T12012Client T1Spouse )
		{
			T1Client.TP1Medical[2]=T1Client.TP1MedicalTable.SumSlips(2);

			T1Client.TP1Medical[5]=T1Client.T1MedicalExpenses[1]+T1Client.T1MedicalExpenses[35];

			T1Client.TP1Medical[14]=T1Client.T1MedicalExpenses[4]+T1Client.T1MedicalExpenses[36];

			T1Client.TP1Medical[12]=T1TaxUtil.SumBusinessForm(T1Client.T2125, T1Client.T2125Owners, 58, true)+T1TaxUtil.SumBusinessForm(T1Client.T2121, T1Client.T2121Owners, 110, true)+T1TaxUtil.SumBusinessForm(T1Client.T2042, T1Client.T2042Owners, 128, true);

			if (T1Spouse!=null)
			T1Client.TP1Medical[15]=T1TaxUtil.SumBusinessForm(T1Spouse.T2125, T1Spouse.T2125Owners, 58, true)+T1TaxUtil.SumBusinessForm(T1Spouse.T2121, T1Spouse.T2121Owners, 110, true)+T1TaxUtil.SumBusinessForm(T1Spouse.T2042, T1Spouse.T2042Owners, 128, true);
			else
			T1Client.TP1Medical[15]= decimal.Zero;

			T1Client.TP1Medical[13]=T1Client.TP1ScheduleK[102];

			if (T1Spouse!=null)
			T1Client.TP1Medical[16]=T1Spouse.TP1ScheduleK[102];
			else
			T1Client.TP1Medical[16]= decimal.Zero;

			T1Client.TP1Medical[3]=T1Client.RL1Summary[21];

			if (T1Spouse!=null)
			T1Client.TP1Medical[17]=T1Spouse.RL1Summary[21];
			else
			T1Client.TP1Medical[17]= decimal.Zero;

			T1Client.TP1Medical[4]=T1Client.RL22Summary[1];

			if (T1Spouse!=null)
			T1Client.TP1Medical[18]=T1Spouse.RL22Summary[1];
			else
			T1Client.TP1Medical[18]= decimal.Zero;

			// Field 19 holds the non-medical-table amounts, and field 6 adds the claimed row total
			// from field 2.
			T1Client.TP1Medical[19]=T1Client.TP1Medical.NCSum(new int[]{5, 12, 13, 3, 4, 14, 15, 16, 17, 18});

			T1Client.TP1Medical[6]=T1Client.TP1Medical.NCSum(new int[]{2, 19});

			// With B[0] at 0 the whole of field 6 goes into 20, and with 1 nothing does. With 2,
			// field 6 is scaled by the percentage in field 8, so 1000 at 40 gives 400. Other
			// values leave 20 unchanged.
			if (T1Client.TP1Medical.B[0]==0)
			{
				T1Client.TP1Medical[20]=T1Client.TP1Medical[6];
			}
			else if (T1Client.TP1Medical.B[0]==1)
			{
				T1Client.TP1Medical[20]= decimal.Zero;
			}
			else if (T1Client.TP1Medical.B[0]==2)
			{
				T1Client.TP1Medical[20]=T1Client.TP1Medical[6]*MathUtil.CSafeDivide(T1Client.TP1Medical[8], 100);
			}
		}

		/// <summary>
		/// False only for classes 13, 14, 15 and 52.
		/// </summary>
		public static bool ClassSubjectTo50PercentRule(int ClassNumber)
		{
			bool returnValue;
			
			returnValue = true;
			if (IsIntInArray(ClassNumber, new int[]{13,14,15,52}))
				returnValue = false;
			return returnValue;
		}

		/// <summary>
		/// Scans T4Table from the last row and stops at the first row whose B[0] is the Quebec
		/// code. An empty table gives false.
		/// </summary>
		public static bool WorkedInQuebec( T12012Client T1Client )
		{
			bool returnValue;

			int X1=T1Client.T4Table.GroupCount;

			returnValue=false;

			for (; X1>0&&!returnValue; X1--)
			{
				if (((TSingleGroup) T1Client.T4Table[X1-1]).B[0]==QuebecProvinceCode)
				returnValue=true;
			}
			return returnValue;
		}

		/// <summary>
		/// True once any T4Table row has a province other than Quebec. An empty table gives false.
		/// </summary>
		public static bool HasWorkedOutsideQuebec( T12012Client T1Client )
		{
			int X1=T1Client.T4Table.GroupCount;

			bool returnValue=false;

			for (; X1>0&&!returnValue; X1--)
			{
				if (((TSingleGroup) T1Client.T4Table[X1-1]).B[0]!=QuebecProvinceCode)
				returnValue=true;
			}
			return returnValue;
		}

		/// <summary>
		/// Uses a single flag for both the death and the age-18 adjustments.
		/// </summary>
		public static decimal TP1FindEligibleMonths( T12012Client T1Client, bool AllConditions )
		{
			return TP1FindEligibleMonths(T1Client, AllConditions, AllConditions);
		}

		/// <summary>
		/// Starts from 12 months and returns 0 unless the age value exceeds 17 and the over-70
		/// exclusion does not apply. Months are cut by the death month, by turning 18 or 70, and by
		/// the R[3] values of qualifying T4APTable rows.
		/// </summary>
		public static decimal TP1FindEligibleMonths( T12012Client T1Client, bool ConsiderDeath, bool Consider18 )
		{
			decimal GPAssetMonths;

			decimal CMonDecedent = 0;

			GPAssetMonths=12M;

			decimal DF_21605=MathUtil.FindAge(TaxConstants.S8EligibilityDate, T1Client.T1[5], 21);

			// True only when T1Calc[0] is at least 70 or T4APSummary[6] is positive, and also
			// T4Summary[3] is zero and T4Summary[2] is positive.
			bool DF_25605=T1Client.T1Calc[0]>=70M||T1Client.T4APSummary[6]>0M? T1Client.T4Summary[3]==0&&T1Client.T4Summary[2]>0M? true: false: false;

            if (DF_21605 > 17M && !(DF_21605 > 70M & DF_25605))
            {
                bool DF_38605 = (WorkedInQuebec(T1Client) && (MathUtil.FindYear(T1Client.T1[6]) == TaxConstants.TaxYear || T1Client.T4APSummary.NCSum(new int[] { 1, 6 }) > 0M || DF_21605 == 18M || DF_21605 == 70M));

                // Someone who worked in Quebec without any of the listed conditions keeps all 12
                // months.
                if (!WorkedInQuebec(T1Client) | DF_38605)
                {
                    if (ConsiderDeath)
                    {
                        if (MathUtil.FindYear(T1Client.T1[6]) == TaxConstants.TaxYear) CMonDecedent = MathUtil.FindMonth(T1Client.T1[6]); else CMonDecedent = 0;
                        if (CMonDecedent > 0M)
                        {
                            GPAssetMonths = CFindMin(CMonDecedent, GPAssetMonths);
                        }
                    }
                    // In the age-18 case, months count from the birth month, so month 4 gives 8. A
                    // death in month 9 also subtracts the 3 months after death, leaving 5 before
                    // CFindPos.
                    if (Consider18 && DF_21605 == 18M)
                    {
                        if (CMonDecedent == 0)
                            GPAssetMonths = 12 - MathUtil.FindMonth(T1Client.T1[5]);
                        else
                            GPAssetMonths = MathUtil.CFindPos(12 - MathUtil.FindMonth(T1Client.T1[5]) - Math.Abs(CMonDecedent - 12));
                    }
                    if ((DF_21605 == 70M & DF_25605))
                    {
                        if (CMonDecedent == 0)
                            GPAssetMonths = MathUtil.CFindPos(MathUtil.FindMonth(T1Client.T1[5]));
                        else
                            GPAssetMonths = MathUtil.CFindMin(CMonDecedent, MathUtil.CFindPos(MathUtil.FindMonth(T1Client.T1[5])));
                    }
                    // In this branch each qualifying row caps the months at 12 minus R[3], taking
                    // the smallest cap. For example, R[3] of 4 caps the result at 8.
                    if ((DF_25605 || HasWorkedOutsideQuebec(T1Client)))
                    {
                        int X1 = 0;
                        for (; X1 < T1Client.T4APTable.GroupCount; X1++)
                        {
                            if (((TSingleGroup)T1Client.T4APTable[X1]).R[6] > 0M || ((TSingleGroup)T1Client.T4APTable[X1]).R[1] > 0M)
                            {
                                if (((TSingleGroup)T1Client.T4APTable[X1]).R[3] > 0M)
                                {
                                    GPAssetMonths = CFindMin(GPAssetMonths, 12M - ((TSingleGroup)T1Client.T4APTable[X1]).R[3]);
                                }
                            }
                        }
                    }
                    else
                    {
                        int X2 = 0;

                        for (; X2 < T1Client.T4APTable.GroupCount; X2++)
                        {
                            if (((TSingleGroup)T1Client.T4APTable[X2]).R[1] > 0M)
                            {
                                if (((TSingleGroup)T1Client.T4APTable[X2]).R[3] > 0M)
                                {
                                    // With a death month, the result is replaced rather than
                                    // minimised. A death month of 9 with R[3] at 4 gives 5, and an
                                    // R[3] above the death month leaves the death month itself.
                                    if (ConsiderDeath && CMonDecedent > 0)
                                    {
                                        GPAssetMonths = CMonDecedent >= ((TSingleGroup)T1Client.T4APTable[X2]).R[3] ? CMonDecedent - ((TSingleGroup)T1Client.T4APTable[X2]).R[3] : CMonDecedent;
                                    }
                                    else
                                    {
                                        GPAssetMonths = CFindMin(GPAssetMonths, 12M - ((TSingleGroup)T1Client.T4APTable[X2]).R[3]);
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    GPAssetMonths = 12;
                }
            }
            else
            {
                GPAssetMonths = 0;
            }
            return GPAssetMonths;
        }
		#endregion
    }
}
