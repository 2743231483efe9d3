/*
 * Computes provincial credits for infirm dependants, fills a five-row tax summary, and totals
 * carry-forward amounts across businesses, all as static helpers on the partial client class.
 * AmountForInfirmDependants walks the client's dependant table and, for each dependant, keeps,
 * creates or unlinks a linked infirm-dependant row. It passes each claim to
 * AmountForInfirmDependants_CalculateTheClaim and writes the prorated total into ProvCredits and
 * ProvNRTC. CalcSummary copies rounded lines from the T1, Schedule1 and related groups into row 0
 * of T1TaxSummary, then recomputes the subtotals of rows 1 to 4 from their own stored lines, each
 * subtotal feeding the next. CalcCarryForwardBalance_SumBusiness adds one field across businesses
 * whose first owner row is positive.
 */
using System;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Engine.Group;
using ProFileTL.Client;
using ProFileTL.Group;
using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.ProfileSupport.Client;

namespace Intuit.Tax.Canada.T12011.Client
{
/// <exclude />
	public partial class T12011Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder
	{
		/// <summary>
		/// When T1Spouse is given, its dependant table is read with the same index i as
		/// T1DependantTable, so it must hold a row at every index the client's table has.
		/// CreditsToClaim is a decimal passed by value, so reducing it inside the loop never
		/// changes the caller's variable.
		/// </summary>
		public static void AmountForInfirmDependants(decimal CreditsToClaim, T12011Client T1Client, T12011Client T1Spouse, TSingleGroup ProvNRTC, TSingleGroup ProvCredits, TSingleGroup T1Calc, TSingleGroup SpouseProvCredits, TExpandingGroup T1DependantTable, TExpandingGroup ProvInfirmDependantTable, TExpandingGroup SpouseProvInfirmDependantTable, TExpandingGroup ProvCaregiverTable, TExpandingGroup SpouseProvCaregiverTable, TProvincialAmounts AProvincialAmounts, TaxConstantsBase TaxConstants, bool LowerNet)
		{
			decimal CaregiverClaim = default;
			bool HasSpouse = T1Spouse != null;

			// Prorates the base amount by the day count in T1Calc[3]. For example, a base of 4000
			// with 183 of 365 days gives 4000 * 183 / 365 ≈ 2005.48 before CDollar.
			ProvCredits[11] = MathUtil.CDollar(AProvincialAmounts.InfirmDependantAmountBase * T1Calc[3] / TaxConstants.DaysInYear);
			int DependantCount = 0;

			for (int i = 0; i <= T1DependantTable.GroupCount - 1; i++)
			{
				var T1Dependant = T1DependantTable[i];
				// The caregiver amount comes from field 3 of the linked caregiver row and falls
				// back to zero when there is no link.
				var CaregiverInfirm = T1Dependant.FindLinkSingle(ProvCaregiverTable);
				if (CaregiverInfirm != null)
					CaregiverClaim = CaregiverInfirm[3];
				else
					CaregiverClaim = 0m;

				if (HasSpouse)
				{
					CaregiverInfirm = T1Spouse.T1DependantTable[i].FindLinkSingle(SpouseProvCaregiverTable);

					if (CaregiverInfirm != null)
					{
						// The spouse's caregiver claim is added only when LowerNet is set or the
						// low bit of RF[3] is on. For example, RF[3] = 3 adds the claim and RF[3]
						// = 2 does not.
						if (LowerNet || ((int)CaregiverInfirm.RF[3] & 1) != 0)
							CaregiverClaim += CaregiverInfirm[3];
					}
				}

				// A dependant qualifies only when flag B[1] of T1Calc is set, the dependant is 18
				// or older at the end of the tax year, B[4] is positive and neither spouse has a
				// caregiver amount for them. The two credits therefore exclude each other.
				if (Convert.ToBoolean(T1Calc.B[0 + 1]) && MathUtil.FindAge(TaxConstants.EndOfTaxYear, T1Dependant[1], 0) >= 18 && T1Dependant.B[4] > 0 && CaregiverClaim == 0m)
				{
					var ProvInfirmDependant = T1Dependant.FindLinkSingle(ProvInfirmDependantTable);
					// The first qualifying pass creates and links the row, and later runs reuse it
					// through the link, so a dependant never gets a second row.
					if (ProvInfirmDependant == null)
					{
						ProvInfirmDependant = ProvInfirmDependantTable[ProvInfirmDependantTable.AddGroup()];
						T1Dependant.AddLink(ProvInfirmDependant);
					}

					TSingleGroup SpouseProvInfirmDependant;

					if (HasSpouse)
						SpouseProvInfirmDependant = T1Spouse.T1DependantTable[i].FindLinkSingle(SpouseProvInfirmDependantTable);
					else
						SpouseProvInfirmDependant = null;

					// The two name-like string fields are cross-copied: the dependant's S[2] goes
					// to S[1] and S[1] goes to S[2].
					ProvInfirmDependant.S[1] = T1Dependant.S[2];
					ProvInfirmDependant.S[2] = T1Dependant.S[1];
					ProvInfirmDependant.B[1] = T1Dependant.B[1];
					ProvInfirmDependant[1] = T1Dependant[1];
					ProvInfirmDependant.S[4] = T1Dependant.S[4];


					decimal SpouseNetIncome;
					if (HasSpouse)
						SpouseNetIncome = T1Spouse.T1DependantTable[i].R[2];
					else
						SpouseNetIncome = 0m;

					// DependantCount holds how many dependants have qualified so far, so the
					// helper sees this dependant's position among the claimed ones as well as its
					// table index i.
					AmountForInfirmDependants_CalculateTheClaim(ProvCredits, ProvNRTC, AProvincialAmounts, T1Calc, LowerNet, DependantCount, i, SpouseProvCredits, SpouseProvInfirmDependant, ProvInfirmDependant, T1Dependant, CreditsToClaim, SpouseNetIncome, HasSpouse);

					// Each claim in field 3 reduces the credits left for the dependants after it,
					// so dependants earlier in the table claim first.
					CreditsToClaim = MathUtil.CFindPos(CreditsToClaim - ProvInfirmDependant[3]);

					DependantCount += 1;
				}
				else
				{
					// Dropping the link leaves the infirm row orphaned, and the cleanup loop below
					// deletes it.
					T1Dependant.RemoveLink(ProvInfirmDependantTable);
				}
			}

			// Deletes every infirm row that has no linked dependant. The loop runs from the end so
			// that deleting a row does not shift the indices still to be visited.
			for (int i = ProvInfirmDependantTable.GroupCount - 1; i >= 0; i += -1)
			{
				if (ProvInfirmDependantTable[i].FindLinkSingle(T1DependantTable) == null)
					ProvInfirmDependantTable.DeleteGroup(i);
			}

			// With no qualifying dependant, fields 12 to 15 are cleared so that no values from an
			// earlier run remain.
			if (DependantCount == 0)
			{
				ProvCredits.ClearReals(new[] { 12, 13, 14, 15 });
			}

			// Totals field 3 over the remaining infirm rows and prorates it by T1Calc[4]. For
			// example, 6000 over 365 of 365 days stays 6000, and ProvNRTC[11] mirrors the result.
			ProvCredits[16] = MathUtil.CDollar(ProvInfirmDependantTable.SumSlips(3) * T1Calc[4] / TaxConstants.DaysInYear);
			ProvNRTC[11] = ProvCredits[16];
		}

		public static void CalcSummary(T12011Client client)
		{
			LogProcedure("procedure CalcSummary");

			// Row 0 is refilled from the current return on each call. Rows 1 to 4 keep their
			// stored inputs and only have their subtotals recomputed by the loops below.
			client.T1TaxSummary.GroupCount = 5;

			var Calcularray = client.T1TaxSummary[0];
			Calcularray[1] = MathUtil.CRound(client.T1[20] + client.T1[22]);
			Calcularray[2] = MathUtil.CRound(client.T1[23]);
			Calcularray[3] = MathUtil.CRound(client.T1[24]);
			Calcularray[4] = MathUtil.CRound(client.T1[26]);
			Calcularray[150] = MathUtil.CRound(client.T1[52]);
			Calcularray[140] = MathUtil.CRound(client.T1[19]);
			Calcularray[5] = MathUtil.CRound(client.T1[27]);
			Calcularray[6] = MathUtil.CRound(client.T1[28]);
			Calcularray[7] = MathUtil.CRound(client.T1[29]);
			Calcularray[8] = MathUtil.CRound(client.T1[30]);
			Calcularray[160] = MathUtil.CRound(client.T1[363]);
			Calcularray[9] = MathUtil.CRound(client.T1[32]);
			Calcularray[10] = MathUtil.CRound(client.T1[33]);
			Calcularray[11] = MathUtil.CRound(client.T1[34]);
			Calcularray[12] = MathUtil.CRound(client.T1[35]);
			Calcularray[13] = MathUtil.CRound(client.T1[36]);
			Calcularray[14] = MathUtil.CRound(client.T1.NCSum(new[] { 38, 40, 42, 44, 46 }));
			Calcularray[15] = MathUtil.CRound(client.T1[50]);
			Calcularray[16] = MathUtil.CRound(client.T1[51]);
			for (int i = 1; i <= 4; i++)
			{
				var CalcArray1 = client.T1TaxSummary[i];
				// For rows 1 to 4, the total is Sum(1, 15) plus NCSum of fields 140, 150 and 160.
				// Row 0 instead takes its value from T1[51].
				CalcArray1.R[16] = MathUtil.CRound(CalcArray1.Sum(1, 15)) + MathUtil.CRound(CalcArray1.NCSum(new[] { 140, 150, 160 }));
			}

			Calcularray[20] = MathUtil.CRound(client.T1[103]);
			Calcularray[21] = MathUtil.CRound(client.T1[104]);
			Calcularray[151] = MathUtil.CRound(client.T1[137]);
			Calcularray[22] = MathUtil.CRound(client.T1[106]);
			Calcularray[153] = MathUtil.CRound(client.T1[135]);
			Calcularray[23] = MathUtil.CRound(client.T1[107]);
			Calcularray[17] = MathUtil.CRound(client.T1[108]);
			Calcularray[24] = MathUtil.CRound(client.T1[110]);
			Calcularray[25] = MathUtil.CRound(client.T1[111]);
			Calcularray[26] = MathUtil.CRound(client.T1[112]);
			Calcularray[27] = MathUtil.CRound(client.T1[113]);
			Calcularray[156] = MathUtil.CRound(client.T1[121] + client.T1[134]);
			Calcularray[18] = MathUtil.CRound(client.T1[114]);
			Calcularray[28] = MathUtil.CRound(client.T1[115]);
			Calcularray[29] = MathUtil.CRound(client.T1[119]);
			Calcularray[30] = MathUtil.CRound(client.T1[116] + client.T1[136]);
			Calcularray[31] = MathUtil.CRound(client.T1[120]);
			for (int i = 1; i <= 4; i++)
			{
				var CalcArray1 = client.T1TaxSummary[i];
				// For rows 1 to 4, field 31 is the total in R[16] less the deduction fields,
				// passed through CFindPos, so R[16] must be recomputed first.
				CalcArray1.R[31] = MathUtil.CRound(MathUtil.CFindPos(CalcArray1.R[16] - CalcArray1.Sum(20, 30) - CalcArray1.NCSum(new[] { 17, 156, 18, 151, 153 })));
			}

			Calcularray[38] = MathUtil.CRound(client.T1[122]);
			Calcularray[19] = MathUtil.CRound(client.T1[123]);
			Calcularray[41] = MathUtil.CRound(client.T1[124]);
			Calcularray[42] = MathUtil.CRound(client.T1[125]);
			Calcularray[43] = MathUtil.CRound(client.T1.NCSum(new[] { 126, 127, 128 }));
			Calcularray[44] = MathUtil.CRound(client.T1[129]);
			Calcularray[45] = MathUtil.CRound(client.T1[130]);
			Calcularray[46] = MathUtil.CRound(client.T1[131]);
			Calcularray[47] = MathUtil.CFindPos(MathUtil.CRound(client.T1[133]));
			for (int i = 1; i <= 4; i++)
			{
				var CalcArray1 = client.T1TaxSummary[i];
				// This depends on R[31] from the loop above, so the loops have to run in this
				// order.
				CalcArray1.R[47] = MathUtil.CFindPos(MathUtil.CRound(MathUtil.CFindPos(CalcArray1.R[31] - CalcArray1.NCSum(new[] { 19, 41, 42, 43, 44, 45, 46, 38 }))));
			}

			Calcularray[60] = MathUtil.CRound(client.Schedule1[94]);
			Calcularray[61] = MathUtil.CRound(client.Schedule1[95]);
			Calcularray[62] = MathUtil.CRound(client.Schedule1.Sum(98, 99));
			Calcularray[154] = MathUtil.CRound(client.Schedule1[136]);
			Calcularray[155] = MathUtil.CRound(client.Schedule1[100] + client.Schedule1[105]);
			Calcularray[157] = MathUtil.CRound(client.Schedule1.NCSum(new[] { 25, 101, 102, 133, 134, 135 }) + client.Schedule1[103]);
			Calcularray[141] = MathUtil.CRound(client.Schedule1[148]);
			Calcularray[142] = MathUtil.CRound(client.Schedule1[131]);
			Calcularray[143] = MathUtil.CRound(client.Schedule1[132]);
			Calcularray[158] = MathUtil.CRound(client.Schedule1[137]);
			Calcularray[148] = MathUtil.CRound(client.Schedule1[149]);
			Calcularray[162] = MathUtil.CRound(client.Schedule1[146]);
			Calcularray[75] = MathUtil.CRound(client.Schedule1[130]);

			Calcularray[66] = MathUtil.CRound(client.Schedule1[104]);
			Calcularray[67] = MathUtil.CRound(client.Schedule1[106]);
			Calcularray[68] = MathUtil.CRound(client.Schedule1[109]);
			Calcularray[34] = MathUtil.CRound(client.Schedule1[108]);

			Calcularray[69] = MathUtil.CRound(client.Schedule1.NCSum(new[] { 107, 110, 111 }));
			Calcularray[70] = MathUtil.CRound(client.Schedule1[116]);
			Calcularray[71] = MathUtil.CRound(client.Schedule1[117]);
			for (int i = 1; i <= 4; i++)
			{
				var CalcArray1 = client.T1TaxSummary[i];
				switch (i)
				{
					// Only row 1 includes field 162 in its credit total. Rows 2 to 4 sum the same
					// fields without it.
					case 1:
						{
							CalcArray1.R[71] = MathUtil.CRound(CalcArray1.NCSum(new[] { 34, 60, 61, 62, 75, 155, 157, 142, 143, 154, 158, 162 }) + CalcArray1.Sum(66, 70));
							break;
						}

					case 2:
					case 3:
					case 4:
						{
							CalcArray1.R[71] = MathUtil.CRound(CalcArray1.NCSum(new[] { 34, 60, 61, 62, 75, 155, 157, 142, 143, 154, 158 }) + CalcArray1.Sum(66, 70));
							break;
						}
				}
			}
			Calcularray[72] = MathUtil.CRound(client.Schedule1[118]);

			for (int i = 1; i <= 4; i++)
			{
				var CalcArray1 = client.T1TaxSummary[i];
				switch (i)
				{
					case 1:
					case 2:
					case 3:
						{
							// Rows 1 to 3 apply TaxCreditRate to the credit total in R[71].
							CalcArray1.R[72] = MathUtil.CRound(MathUtil.CDollar(CalcArray1.R[71] * TaxConstants.TaxCreditRate));
							break;
						}
					case 4:
						{
							// Row 4 applies TaxCreditRate2007 instead.
							CalcArray1.R[72] = MathUtil.CRound(MathUtil.CDollar(CalcArray1.R[71] * TaxConstants.TaxCreditRate2007));
							break;
						}
				}
			}
			Calcularray[73] = MathUtil.CRound(client.Schedule1[119]);
			Calcularray[74] = MathUtil.CRound(client.Schedule1[120]);
			for (int i = 1; i <= 4; i++)
			{
				var CalcArray1 = client.T1TaxSummary[i];
				CalcArray1.R[74] = MathUtil.CRound(CalcArray1.Sum(72, 73));
			}
			Calcularray[90] = MathUtil.CRound(client.Schedule1[9]);
			Calcularray[91] = MathUtil.CRound(client.Schedule1[10]);
			Calcularray[92] = MathUtil.CRound(client.Schedule1[11]);
			Calcularray[93] = MathUtil.CRound(client.Schedule1[12] + client.Schedule1[13]);
			Calcularray[94] = MathUtil.CRound(client.Schedule1[15]);
			for (int i = 1; i <= 4; i++)
			{
				var CalcArray1 = client.T1TaxSummary[i];
				CalcArray1.R[94] = MathUtil.CRound(MathUtil.CFindPos(CalcArray1.R[90] - CalcArray1.Sum(91, 93)));
			}
			Calcularray[95] = MathUtil.CRound(client.Schedule1[16]);
			Calcularray[96] = MathUtil.CRound(client.Schedule1[30] + client.Schedule1[31]);
			Calcularray[88] = MathUtil.CRound(client.Schedule1[32]);
			for (int i = 1; i <= 4; i++)
			{
				var CalcArray1 = client.T1TaxSummary[i];
				CalcArray1.R[88] = MathUtil.CRound(MathUtil.CFindPos(CalcArray1.NCSum(new[] { 94, 95 }) - CalcArray1.R[96]));
			}
			Calcularray[97] = MathUtil.CRound(client.Schedule1.Sum(122, 123) + client.Schedule1[27]);
			Calcularray[98] = MathUtil.CRound(client.Schedule1[125]);
			Calcularray[89] = MathUtil.CRound(MathUtil.CFindPos(client.T691[122]));
			Calcularray[161] = MathUtil.CRound(client.Schedule1[141]);

			// For rows 1 to 4, R[35] adds field 37 from the row itself. It is therefore unaffected
			// by row 0's field 37, which is set only afterwards.
			Calcularray[35] = MathUtil.CFindPos(MathUtil.CRound(client.Schedule1[129]));
			for (int i = 1; i <= 4; i++)
			{
				var CalcArray1 = client.T1TaxSummary[i];
				CalcArray1.R[35] = MathUtil.CFindPos(MathUtil.CRound(CalcArray1.R[88] - CalcArray1.R[97] - CalcArray1.R[98] + CalcArray1.NCSum(new[] { 89, 37, 161 })));
			}
			Calcularray[37] = MathUtil.CRound(client.Schedule1[128]);
			Calcularray[100] = MathUtil.CRound(client.T1[311]);

			Calcularray.R[50] = MathUtil.CRound(client.T1.R[8]);
			Calcularray[101] = MathUtil.CRound(client.T1[312]);
			Calcularray[102] = MathUtil.CRound(client.T1[313] + client.T1[331]);
			Calcularray[103] = MathUtil.CRound(client.T1[314]);
			for (int i = 1; i <= 4; i++)
			{
				var CalcArray1 = client.T1TaxSummary[i];
				CalcArray1.R[103] = MathUtil.CRound(MathUtil.CFindPos(CalcArray1.NCSum(new[] { 35, 100, 50, 101, 102 })));
			}
			Calcularray[110] = MathUtil.CRound(client.T1[317]);
			Calcularray[0] = MathUtil.CRound(client.T1[318] + client.T1[335]);
			Calcularray[159] = MathUtil.CRound(client.T1[319] + client.T1[329]);
			Calcularray[36] = MathUtil.CRound(client.T1[330]);
			Calcularray[152] = MathUtil.CRound(client.T1[336]);
			Calcularray[113] = MathUtil.CRound(client.T1[323]);
			Calcularray[114] = MathUtil.CRound(client.T1[324]);
			Calcularray[115] = client.T1[326];
			Calcularray[116] = MathUtil.CRound(client.T1.NCSum(new[] { 321, 322 }));
			Calcularray[117] = MathUtil.CRound(client.T1[327]);
			for (int i = 1; i <= 4; i++)
			{
				var CalcArray1 = client.T1TaxSummary[i];
				CalcArray1.R[117] = MathUtil.CRound(CalcArray1.NCSum(new[] { 110, 0, 159, 36, 152, 113, 114, 115, 116 }));
			}
			// Amounts under 2 in either direction are shown as zero. For example, 1.50 becomes 0,
			// while -3.00 is kept.
			if (Math.Abs(client.T1[328]) >= 2m)
			{
				Calcularray[118] = MathUtil.CRound(client.T1[328]);
			}
			else
			{
				Calcularray[118] = 0m;
			}
			for (int i = 1; i <= 4; i++)
			{
				var CalcArray1 = client.T1TaxSummary[i];
				// Field 118 is field 103 minus field 117 and may come out negative.
				CalcArray1.R[118] = MathUtil.CRound(CalcArray1.R[103] - CalcArray1.R[117]);
			}
			Calcularray[130] = MathUtil.CRound(client.GST[21]);
			Calcularray[133] = MathUtil.CRound(client.GST[22]);
			Calcularray[131] = MathUtil.CRound(client.T1ChildTaxBenefit[39]);
			Calcularray[134] = MathUtil.CRound(client.T1ChildTaxBenefit[11]);
			// The offsets give fields 25 and 24 of T1RRSPLimit.
			Calcularray[132] = MathUtil.CRound(client.T1RRSPLimit[18 + 7]);
			Calcularray[135] = MathUtil.CRound(client.T1RRSPLimit[17 + 7]);
		}

		/// <summary>
		/// Assumes AOwners holds at least ABusiness.CopyCount entries, because both are read with
		/// the same index. Only the first owner row of each business is tested. For example, with
		/// amounts of 100 and 50 where the second business's first owner has R[0] = 0, the result
		/// is 100.
		/// </summary>
		public static decimal CalcCarryForwardBalance_SumBusiness(TMultiSingle ABusiness, TMultiExpanding AOwners, int Index)
		{
			// Determines the total amount to be carried forward.

			decimal Result = default;

			// Loop through each of the businesses
			for (int i = ABusiness.CopyCount - 1; i >= 0; i += -1)
			{
				// have owners & owners have nr of shares greater than 0:
				if (AOwners[i].GroupCount > 0 && AOwners[i][0].R[0] > 0m)
				{
					// add to result this amount:
					Result += ABusiness[i].R[Index];
				}
			}

			// The loop order has no effect on the total. A business with no owners adds nothing,
			// so the result is 0 when no business qualifies.
			return Result;
		}
	}
}
