using System;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.ProfileSupport.Misc;
using ProFileTL.Client;
using ProFileTL.Group;
using Intuit.Tax.ProfileSupport.Util;

namespace Intuit.Tax.Canada.T12011.Client
{
	public partial class T12011Client : Intuit.Tax.Canada.T1.Client.T1Client, ProFileTL.Client.IGPClient, ProFileTL.Client.IGPClientTaxConstants, ProFileTL.Client.IGPClient4, ProFileTL.Client.IGPClient2, ProFileTL.Client.IClientT1013Batch, ProFileTL.Client.IGPClientTP1XMLBuilder
	{
		public static void CalcBasicAmountsPart2(T12011Client T1Client, T12011Client T1Spouse, bool Taxpayer)
		{
			// This must be set before the total in real 96, which includes index 68.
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
				T1Client.T1OtherCredits.ClearReals(new int[]{95, 97});
			}
			T1Client.T1OtherCredits[96] = T1Client.T1OtherCredits[95] + T1Client.T1OtherCredits.NCSum(new int[]{60, 61, 62, 63, 28, 65, 66, 67, 68, 116}) + T1Client.T1OtherCrTotalTaxDeductedTable.SumSlips(1);
			// One value is written to both T1 315 and other-credits 69: total credits less the
			// amount in real 97.
			StructUtil.Assign2Values(T1Client.T1, 315, T1Client.T1OtherCredits, 69, T1Client.T1OtherCredits[96] - T1Client.T1OtherCredits[97]);
			T1Client.T1OtherCrTotalTaxDeductedTable.AddBlankLine(new int[]{1}, new int[]{1}, new int[0]);
			decimal pensionBase;
			// This uses the same test as the split above, so both blocks agree on which pension
			// figure applies.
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
			// The pension amount is prorated by the share of the base within base plus the two
			// bankrupt amounts, and it never exceeds the base. For example, an amount of 2000, a
			// base of 3000 and bankrupt amounts of 1000 give 2000*3000/4000 = 1500, and min(3000,
			// 1500) = 1500.
			StructUtil.Assign2Values(T1Client.Schedule1, 104, T1Client.T1OtherCredits, 27, MathUtil.CDollar(MathUtil.CFindMin(pensionBase, MathUtil.CMulDiv(TaxConstants.PensionIncomeAmount, pensionBase, pensionBase + T1Client.Bankrupt.NCSum(new int[]{17, 27})))));
			T1Client.Schedule3[100] = ((TMultiForm)T1Client.T1164CEC).SumForms(33) + ((TMultiForm)T1Client.T2121CEC).SumForms(33) + ((TMultiForm)T1Client.T2042CEC).SumForms(33) + T12011Client.SumT5013Table(T1Client, 62) + T12011Client.SumT3Box(T1Client, 35);
			T1Client.Schedule3.B[0] = Convert.ToByte(T1Client.S3LPPTable.UsedSlipEntriesCount(new int[]{2, 5}) > 0 || T1Client.S3PersonalPropertyTable.UsedSlipEntriesCount(new int[]{2}) > 0 || T1Client.Schedule3.NCCount(new int[]{1, 2, 10, 11, 20, 21, 30, 31, 40, 41, 50, 51, 60, 61, 100, 101, 102, 107}) > decimal.Zero);
			T1Client.T936[60] = T1Client.Schedule3[108];
			T1Client.T936[61] = T1Client.Schedule3[100];
			// The CFindPos wrappers keep these intermediate lines at zero or above, so a loss
			// cannot make later subtractions grow.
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
			// The same rate is applied to both capital gains bases, before they are compared at
			// real 82.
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
			// Half of T1 114 is carried, rounded to the dollar. For example, 1235 gives 617.5
			// before rounding.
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
			// The T657 parts and net capital losses run after the T936 lines above are filled.
			T12011Client.CalcBasicAmountsPart2_CalcT657Part1(T1Client);
			T12011Client.CalcBasicAmountsPart2_CalcT657Part2(T1Client);
			T12011Client.CalcT1NetCapitalLosses(T1Client);
			StructUtil.Assign2Values(T1Client.T1Student, 1, T1Client.T1Student, 2, T1Client.T1StudentTable.SumSlips(0));
			StructUtil.Assign2Values(T1Client.T1Student, 5, T1Client.T1Student, 34, T1Client.T1Student.Sum(10, 26, 4));
			T1Client.T1Student[6] = T1Client.T1Student.NCSum(new int[]{2, 5});
			T1Client.T1StudentTable.AddBlankLine(new int[1], new int[1], new int[0]);
			decimal slipAmount;
			// Only bytes 0 and 1 bring slip amounts into donations.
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
			// Byte 1 adds the spouse's slip amounts to the client's own. Byte 0 uses only the
			// client's amounts, and any other value leaves the slip amount at zero.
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
				// A date that does not fall in the tax year brings in only 75 percent of the
				// amount in real 44. For example, 1000 becomes 750.
				T1Client.T1Donations[46] = MathUtil.CDollar(T1Client.T1Donations[44] * 0.75m);
			}
			T1Client.T1Donations[49] = T1Client.T1Donations.Sum(47, 48);
			// For example, a sum of 800 in lines 47 and 48 adds 200.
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
			// The supplement applies only when the age in T1Calc 0 is under 18 and the disability
			// byte is 1.
			if (T1Client.T1Calc[0] < 18m && T1Client.T1Info.B[0] == 1)
			{
				T1Client.T1OtherCredits[50] = TaxConstants.DisabilitySupplement;
			}
			else
			{
				T1Client.T1OtherCredits[50] = decimal.Zero;
			}
			T1Client.T1OtherCredits[52] = TaxConstants.DisabilitySupplementBaseAmount;
			// The supplement is reduced by the part of real 51 above the base amount, and it never
			// goes below zero.
			T1Client.T1OtherCredits[53] = MathUtil.CFindPos(T1Client.T1OtherCredits[51] - T1Client.T1OtherCredits[52]);
			T1Client.T1OtherCredits[54] = MathUtil.CFindPos(T1Client.T1OtherCredits[50] - T1Client.T1OtherCredits[53]);
			if (T1Client.T1Info.B[0] == 1)
			{
				// The disability amount plus the supplement is prorated twice by day counts. For
				// example, if both day counts equal a full year, the whole amount is used; if one
				// is half a year, half is used.
				T1Client.Schedule1[106] = MathUtil.CDollar((TaxConstants.DisabilityAmount + T1Client.T1OtherCredits[54]) * T1Client.T1Calc[3] / (decimal)TaxConstants.DaysInYear * T1Client.T1Calc[4] / (decimal)TaxConstants.DaysInYear);
			}
			else
			{
				T1Client.Schedule1[106] = decimal.Zero;
			}
			int index;
			// The search runs from the last row to the first for a row whose R[3] is 30. If none
			// is found, index ends at -1.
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
			for (index = ((TMultiForm)T1Client.T1FTC).CopyCount - 1; index >= 0; index--)
			{
				TSingleGroup ftcForm = T1Client.T1FTC[index];
				for (int column = 0; column <= 3; column++)
				{
					// For each of the four columns, the total is the sum of the column and the
					// column five indexes higher.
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
				// For each copy, real 25 is real 65 less 15 percent of real 15, floored at zero.
				// For example, 200 - 0.15*1000 = 50.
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
			for (int i = 1; i <= 5; i++)
			{
				// The available amount in real 3 is used against the five carry-forward lines 10,
				// 14, 18, 22 and 26 in order, and each amount used goes in the next line (11, 15,
				// ...). For example, with 500 available, line 10 = 300 and line 14 = 400, line 11
				// gets 300 and line 15 gets 200. From the second line on, the unused remainder
				// goes two lines further down, so 400 - 200 = 200 is stored in line 17.
				client.T1Student[line] = MathUtil.CFindMin(amt_tr, client.T1Student[line - 1]);
				amt_tr -= client.T1Student[line];
				if (i > 1)
				{
					client.T1Student[line + 2] = client.T1Student[line - 1] - client.T1Student[line];
				}
				line += 4;
			}
			// The first line's remainder is stored here because the loop skips it when i is 1.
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
				// This uses the same pattern for donations: lines 20, 23, 26, 29 and 32 are drawn
				// down from real 13. The amount used goes in the next line and the remainder in
				// the line after that, for every year.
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
			string linkedForm = client.T2038.S[0];
			bool linked = false;
			if (client.T2038STable.GroupCount > 0)
			{
				linked = true;
				// The non-short-circuit & still stops the loop at the first row whose R[0] is not
				// 91. Linked stays true only when every row has 91.
				for (int i = client.T2038STable.GroupCount - 1; i >= 0 & linked; i--)
				{
					linked = (((TSingleGroup)client.T2038STable[i]).R[0] == 91m);
				}
			}
			if (!string.IsNullOrEmpty(linkedForm) & !linked)
			{
				int copyIndex = 0;
				int hashPos = linkedForm.IndexOf('#');
				if (hashPos >= 0)
				{
					// An optional "#n" suffix gives a 1-based copy number. A missing or unreadable
					// number defaults to 1, so copyIndex starts at 0.
					copyIndex = StrUtil.DelphiStrToIntDef(StrUtil.DelphiSubstring(linkedForm, hashPos + 1, 5), 1) - 1;
					linkedForm = linkedForm.Substring(0, hashPos);
				}
				// The form name is compared without regard to case. The link counts only if the
				// copy it names exists.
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
			// When there is no valid link, the audit is raised only if the linked amounts or slip
			// counts are non-zero.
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
			// Line 14 takes the larger of line 10 and the positive difference computed just before
			// it.
			client.T1206[14] = MathUtil.CFindMax(client.T1206[10], client.T1206[13]);
		}

		public static void CalcFitnessCredit(T12011Client client)
		{
			// Under the 90 percent rule, the credit is set to zero instead of being calculated.
			if (IsSubjectTo90PercentRule(client))
			{
				client.Schedule1[137] = 0m;
				return;
			}
            client.Schedule1[137] = CalculateFitnessCredit(client);
		}

		public static void CalcArtCredit(T12011Client client)
		{
			// Under the 90 percent rule, the credit is set to zero instead of being calculated.
			if (IsSubjectTo90PercentRule(client))
			{
				client.Schedule1[149] = 0m;
				return;
			}
            client.Schedule1[149] = CalculateArtCredit(client);
		}
		
		public static void CalcMedicalExpensesPart1_ShowOtherDependantTables(T12011Client Changed, T12011Client Unchanged)
		{
			// B[4] is set to 1 when any of the first three other-dependant rows has a name. B[5]
			// is set to 1 when the second or third row has a name. With a spouse present,
			// Spouse2Bytes is used in place of a direct write.
			if (!string.IsNullOrEmpty(((TSingleGroup)Changed.T1MedicalTableDependantsOther[0]).S[0]) || !string.IsNullOrEmpty(((TSingleGroup)Changed.T1MedicalTableDependantsOther[1]).S[0]) || !string.IsNullOrEmpty(((TSingleGroup)Changed.T1MedicalTableDependantsOther[2]).S[0]))
			{
				if (Unchanged != null)
				{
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
			// Once indexCount reaches maxIndex, every calc and visible slot for this expense type
			// is filled, and further rows add nothing. The default case allows three slots per
			// type and the other dependant cases allow one.
			if (indexCount == maxIndex)
			{
				return result;
			}
			int calcIndex = calcArray[indexCount];
			int visibleIndex = visibleArray[indexCount];
			if (T1MedicalExpenses.B[claimIndex] != 1 && T1Client.T1Info.B[11] == 5)
			{
				// The Ontario extra is the part of the claim above the federal cap, limited to the
				// Ontario cap. For example, with ONAmount 15000, a row amount of 12000 and
				// FedAmount 10000, the extra is min(15000, 12000) - 10000 = 2000.
				result = MathUtil.CFindPos(MathUtil.CFindMin(ONAmount, MedicalDependant[1]) - FedAmount);
				if (result > 0)
				{
					T1MedicalExpenses[calcIndex] = result;
					T1MedicalExpenses.B[visibleIndex] = 1;
				}
			}
			else
			{
				// When the claim byte is 1 or the province byte is not 5, the slot is cleared and
				// hidden, and the method returns zero.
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
			// The flag, calc slots and visible bytes are reset before the scan. Slots used on an
			// earlier pass that no longer apply stay zero and hidden.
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
			// Rows are visited from the first up to, but not including, the last one, so the final
			// row of the table is never read or written here.
			for (int i = 0; i < MedicalTable.GroupCount - 1; i++)
			{
				medicalRow = MedicalTable[i];
				if (medicalRow[0] >= T1MedicalExpenses[20] && medicalRow[0] <= T1MedicalExpenses[21])
				{
					switch (medicalRow.B[0])
					{
					case 2:
						medicalRow[2] = MathUtil.CFindMin(medicalRow[1], TaxConstants.AttendantCareFederalAmount);
						// The comparison value is decimal zero with one decimal place, so any
						// positive Ontario top-up counts. A zero result leaves both the flag and
						// the slot counter unchanged.
						if (CalcMedicalExpensesPart1_MedicalClaimOntario(T1Client, T1MedicalExpenses, medicalRow, attendantCalc, attendantVisible, attendantCount, TaxConstants.AttendantCareFederalAmount, TaxConstants.AttendantCareONAmount, claimIndex, maxCount) > new decimal(0, 0, 0, false, 1))
						{
							T1Client.T1MedicalExpenses.B[flagIndex] = 1;
							attendantCount++;
						}
						break;
					case 3:
						medicalRow[2] = MathUtil.CFindMin(medicalRow[1], TaxConstants.AttendantCareVanFederalAmount);
						if (CalcMedicalExpensesPart1_MedicalClaimOntario(T1Client, T1MedicalExpenses, medicalRow, vanCalc, vanVisible, vanCount, TaxConstants.AttendantCareVanFederalAmount, TaxConstants.AttendantCareVanONAmount, claimIndex, maxCount) > new decimal(0, 0, 0, false, 1))
						{
							T1Client.T1MedicalExpenses.B[flagIndex] = 1;
							vanCount++;
						}
						break;
					case 4:
						medicalRow[2] = MathUtil.CFindMin(medicalRow[1], TaxConstants.AttendantCareMovingFederalAmount);
						if (CalcMedicalExpensesPart1_MedicalClaimOntario(T1Client, T1MedicalExpenses, medicalRow, movingCalc, movingVisible, movingCount, TaxConstants.AttendantCareMovingFederalAmount, TaxConstants.AttendantCareMovingONAmount, claimIndex, maxCount) > new decimal(0, 0, 0, false, 1))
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
			// Byte 0 chooses the share claimed: 0 means 100 percent, 1 means none, and any other
			// value uses the percentage entered in real 22.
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
			// The totals are only refreshed for province byte 5. Otherwise the cleared slots above
			// stay at zero.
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
					// The percentage becomes a fraction here, so a claimPercent of 40 and a total
					// of 500 give 200.
					T1Client.T1MedicalExpenses[47] = T1Client.T1MedicalExpenses[46] * MathUtil.CSafeDivide(claimPercent, new decimal(100));
					return;
				}
			}
		}

		public static TSingleGroup CalcMedicalExpensesPart1_FindLinkToDependant(T12011Client Changed, TSingleGroup OtherDep)
		{
			TSingleGroup dependant = ((TPrimativeGroup)OtherDep).FindLinkSingle((IPrimativeGroup)Changed.T1DependantTable);
			if (dependant == null)
			{
				for (int i = 0; i < Changed.T1DependantTable.GroupCount; i++)
				{
					TSingleGroup candidate = Changed.T1DependantTable[i];
					// When no link exists yet, the dependant is matched by "first last" name,
					// ignoring case and spaces at either end. The first match is then linked, so
					// later calls find it through FindLinkSingle.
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
	}
}
