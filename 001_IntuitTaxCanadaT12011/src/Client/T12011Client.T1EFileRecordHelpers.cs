/*
 * Helpers of the T12011Client partial class used while building a T1 electronic-filing return
 * record. Validation helpers append integer error codes to a caller-supplied List<int> through
 * AddError, so the list gathers problems in call order and may hold duplicates. The FF* writers
 * add free-form lines to a TT1ReturnRecord, skip zero or empty values, and record error 1 when the
 * record refuses a line; ProvincialNRTC drives them for one provincial schedule set. T1BuildRTU
 * and T1BuildNetfileXml both hand off to a T1BuildRTU overload that takes the client first, and
 * the Netfile path then wraps the record in an XML document.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Intuit.Tax.Canada.T1;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T12011.EFile;
using Intuit.Tax.Engine;
using Intuit.Tax.Engine.Client;
using Intuit.Tax.Engine.EFile;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.ProfileSupport.Province;
using Intuit.Tax.ProfileSupport.Util;
using ProFileTL.Client;
using ProFileTL.Group;
using ProFileTL.Field;
using ProFileTL.FormSet;
using ProFileTL.Util;
using Intuit.Tax.Engine.Util;

namespace Intuit.Tax.Canada.T12011.Client
{
	public partial class T12011Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder
	{
		/// <summary>
		/// Returns true at the first form copy that shows activity but lacks required text,
		/// otherwise false. For T2042, T2125 and T1164 a copy is checked only when its owner
		/// group's first value is positive and one of two form amounts or the matching client
		/// group's R[13] is nonzero; it then fails if either of two strings is empty after
		/// trimming.
		/// </summary>
		public static bool SFDAddressesInvalid(T12011Client t1Return)
		{
			for (int i = 0; i < ((TMultiForm)t1Return.T2042).CopyCount; i++)
			{
				TSingleGroup t2042 = t1Return.T2042[i];
				if (((TSingleGroup)t1Return.T2042Owners[i][0])[0] > 0 && (t2042[43] != 0m || t2042[76] != 0m || t1Return.T2042Client[i].R[13] != 0m) && (string.IsNullOrEmpty(t2042.S[4].Trim()) || string.IsNullOrEmpty(t2042.S[6].Trim())))
				{
					return true;
				}
			}
			for (int j = 0; j < ((TMultiForm)t1Return.T2125).CopyCount; j++)
			{
				TSingleGroup t2125 = t1Return.T2125[j];
				if (((TSingleGroup)t1Return.T2125Owners[j][0])[0] > 0 && (t2125[12] != 0m || t2125[49] != 0m || t1Return.T2125Client[j].R[13] != 0m) && (string.IsNullOrEmpty(t2125.S[5].Trim()) || string.IsNullOrEmpty(t2125.S[8].Trim())))
				{
					return true;
				}
			}
			for (int k = 0; k < ((TMultiForm)t1Return.T1164).CopyCount; k++)
			{
				TSingleGroup t1164 = t1Return.T1164[k];
				if (((TSingleGroup)t1Return.T1164Owners[k][0])[0] > 0 && (t1164[25] != 0m || t1164[97] != 0m || t1Return.T1164Client[k].R[13] != 0m) && (string.IsNullOrEmpty(t1164.S[3].Trim()) || string.IsNullOrEmpty(t1164.S[23].Trim())))
				{
					return true;
				}
			}
			bool flag = false;
			// T776 copies have no owner check, and their four strings are not trimmed, so a
			// whitespace-only value passes here. CheckGroup(0) runs on each income table before
			// its group 0 is read.
			for (int l = 0; l < ((TMultiForm)t1Return.T776).CopyCount; l++)
			{
				t1Return.T776IncomeTable[l].CheckGroup(0);
				if ((t1Return.T776[l][60] != 0m || ((TSingleGroup)t1Return.T776IncomeTable[l][0]).R[1] > 0) && (string.IsNullOrEmpty(((TSingleGroup)t1Return.T776IncomeTable[l][0]).S[0]) || string.IsNullOrEmpty(((TSingleGroup)t1Return.T776IncomeTable[l][0]).S[1]) || string.IsNullOrEmpty(((TSingleGroup)t1Return.T776IncomeTable[l][0]).S[2]) || string.IsNullOrEmpty(((TSingleGroup)t1Return.T776IncomeTable[l][0]).S[3])))
				{
					return true;
				}
			}
			return flag;
		}

		/// <summary>
		/// Empty input gives the zero placeholders with no error, while a stripped value shorter
		/// than ten characters gives the same placeholders plus error 67.
		/// </summary>
		public static void ParsePhoneNumber(string phoneNumber, ref string areaCode, ref string localNumber, List<int> efileErrors)
		{
			string str = StrUtil.StripPunctuation(phoneNumber);
			if (str.Length <= 0)
			{
				areaCode = "000";
				localNumber = "0000000";
				return;
			}
			if (str.Length < 10)
			{
				areaCode = "000";
				localNumber = "0000000";
				T12011Client.AddError(67, efileErrors);
				return;
			}
			// The two DelphiSubstring calls read from offsets 0 and 3 with lengths 3 and 7, which
			// together cover ten characters. Anything after them in a longer value is not used.
			areaCode = StrUtil.DelphiSubstring(str, 0, 3);
			localNumber = StrUtil.DelphiSubstring(str, 3, 7);
		}

		/// <summary>
		/// Adds up selected amounts from the T4RIF, T4A, T4, T5013 and T4ARCA slip tables. A slip
		/// counts only when its own flag value (T4RIF 5, T4A 3, T4 R[6], T5013 12, T4ARCA R[5]) is
		/// positive. The T4RIF, T4A and T5013 loops run from the last group to the first. That
		/// order matters only for T4A, where the later slips use up the shared allowance first.
		/// </summary>
		private static decimal OtherIncomeReported(T12011Client t1Client)
		{
			decimal otherIncome = 0m;
			for (int i = t1Client.T4RIFTable.GroupCount - 1; i >= 0; i--)
			{
				TSingleGroup t4rif = t1Client.T4RIFTable[i];
				if (t4rif[5] > 0)
				{
					otherIncome = otherIncome + t4rif[2];
				}
				// This reads T1Calc.R[0], but the T4A loop compares T1Calc[0]. In both loops, a
				// value below 65 together with a zero flag adds the extra fields.
				if (t1Client.T1Calc.R[0] < 65m && t4rif.B[0] == 0)
				{
					otherIncome = otherIncome + t4rif[3] + t4rif[1];
				}
				if (t4rif.B[2] == 0)
				{
					otherIncome = otherIncome + MathUtil.CFindPos(t4rif[4]);
				}
			}
			decimal remainingAllowance = t1Client.T1OtherIncome[14];
			for (int j = t1Client.T4ATable.GroupCount - 1; j >= 0; j--)
			{
				TSingleGroup t4a = t1Client.T4ATable[j];
				if (t4a[3] > 0)
				{
					otherIncome = otherIncome + t4a.NCSum(new int[] { 1, 2, 5, 6, 7, 9, 10, 11, 12, 14, 15, 16, 18, 19, 30, 32, 33, 34, 35, 41, 43, 44 });
					// remainingAllowance is taken from T1OtherIncome[14] and shared across slips.
					// Each slip adds only what its field 23 exceeds the remaining allowance by,
					// then uses up that much of it. For example, with an allowance of 300 and
					// slips of 200 and 250, the first adds 0 (leaving 100) and the second adds
					// 150.
					otherIncome = otherIncome + MathUtil.CFindPos(t4a[23] - remainingAllowance);
					remainingAllowance = MathUtil.CFindPos(remainingAllowance - t4a[23]);
					// Field 32 is also in the NCSum list above, so this takes back part of what
					// was already added. For example, 800 in field 32 subtracts 500, and 200
					// subtracts 200.
					otherIncome = otherIncome - MathUtil.CFindMin(t4a[32], 500m);
					if (t1Client.T1Calc[0] < 65m && t4a.B[0] == 0)
					{
						otherIncome = otherIncome + t4a[4];
					}
					if (t1Client.T1Calc[0] < 65m && t4a.B[2] == 0)
					{
						otherIncome = otherIncome + t4a[42];
					}
				}
			}
			for (int k = 0; k < t1Client.T4Table.GroupCount; k++)
			{
				if (((TSingleGroup)t1Client.T4Table[k]).R[6] > 0)
				{
					otherIncome = otherIncome + ((TSingleGroup)t1Client.T4Table[k]).R[24] + ((TSingleGroup)t1Client.T4Table[k]).R[31] + ((TSingleGroup)t1Client.T4Table[k]).R[32] + ((TSingleGroup)t1Client.T4Table[k]).R[33] + ((TSingleGroup)t1Client.T4Table[k]).R[34] + ((TSingleGroup)t1Client.T4Table[k]).R[35];
				}
			}
			for (int l = t1Client.T5013Table.GroupCount - 1; l >= 0; l--)
			{
				TSingleGroup t5013 = t1Client.T5013Table[l];
				// B[1] must be 2 through 7 or 9, and 8 is left out. A new list is built for each
				// slip that reaches this test.
				if (t5013[12] > 0 && (new List<int>(new int[] { 2, 3, 4, 5, 6, 7, 9 })).Contains((int)t5013.B[1]))
				{
					otherIncome = otherIncome + t5013[0];
				}
			}
			for (int m = 0; m < t1Client.T4ARCATable.GroupCount; m++)
			{
				if (((TSingleGroup)t1Client.T4ARCATable[m]).R[5] > 0)
				{
					otherIncome = otherIncome + ((TSingleGroup)t1Client.T4ARCATable[m]).R[1] + ((TSingleGroup)t1Client.T4ARCATable[m]).R[2] + ((TSingleGroup)t1Client.T4ARCATable[m]).R[3] + ((TSingleGroup)t1Client.T4ARCATable[m]).R[4];
				}
			}
			return otherIncome;
		}

		/// <summary>
		/// Shared by both indicator methods below, so changing it changes both results.
		/// </summary>
		private static readonly List<MaritalStatus> marriedAndCommonLawList = new List<MaritalStatus> { MaritalStatus.MarriedInCanada, MaritalStatus.CommonLaw };

		/// <summary>
		/// Returns 1 only when all of these hold: either amount is positive, t1.B[3] is married or
		/// common-law, t1Info[0] is nonzero and efile.B[33] equals exactly 1. Every other case
		/// gives 0.
		/// </summary>
		private static int SeparationIndicatorLine5529(TSingleGroup t1, TSingleGroup t1Info, TSingleGroup schedule1, TSingleGroup t1428NRTC, TSingleGroup efile)
		{
			if ((schedule1.R[99] > 0 || t1428NRTC.R[8] > 0) && marriedAndCommonLawList.Contains((MaritalStatus)t1.B[3]) && t1Info[0] != 0m)
			{
				if (efile.B[33] == 1)
				{
					return 1;
				}
			}
			return 0;
		}

		/// <summary>
		/// Returns only 0 or 7. Because &amp;&amp; binds tighter than ||, the result is 0 when
		/// T1Info[2] is at least 1, or when no listed amount is positive and the status is neither
		/// married nor common-law. With Other set, T1428NRTC[5] is ignored.
		/// </summary>
		private static int SpouseIncomeIndicatorLine9918(TSingleGroup T1, TSingleGroup T1Info, TSingleGroup Schedule1, TSingleGroup T1428NRTC, bool Other = false)
		{
			if (!Other)
			{
				if (T1Info[2] >= 1m || (Schedule1[98] <= 0 && T1428NRTC[5] <= 0 && !marriedAndCommonLawList.Contains((MaritalStatus)T1.B[3])))
				{
					return 0;
				}
				return 7;
			}
			if (T1Info[2] >= 1m || Schedule1[98] <= 0 && !marriedAndCommonLawList.Contains((MaritalStatus)T1.B[3]))
			{
				return 0;
			}
			return 7;
		}

		/// <summary>
		/// The province abbreviations by province number, as the e-file records write them.
		/// </summary>
		public static readonly string[] ProvinceAbbreviations = EFileUtils.T1Post2001ProvinceAbbreviations;

		/// <summary>
		/// Resolves the province from the text in T1.S[6]. It looks the text up in the enumerated
		/// items of T1EFILE field 20, first in the current field dictionary and then in the English
		/// language set, and falls back to abbreviations last. The index found is cast directly to
		/// T1Province, so the order of the items decides the result.
		/// </summary>
		public T1Province CalcProvince(T12011Client clientReturn)
		{
			IFieldDictionaryItem fieldDictionaryItem = GPFormSet.FindFieldDictionaryItem(TGPClient.GetFieldCode(T1EFILE.GroupID, 0, 0, 20, FieldData.Enumerated));
			int province = StrUtil.FindEnumeratedString(fieldDictionaryItem.Items, clientReturn.T1.S[6]);
			if (province < 0)
			{
				fieldDictionaryItem = base.GPFormSet.GetLanguageSet(LanguageType.English).FindIFieldDictionaryItem(TGPClient.GetFieldCode(T1EFILE.GroupID, 0, 0, 20, FieldData.Enumerated));
				if (fieldDictionaryItem != null)
				{
					province = StrUtil.FindEnumeratedString(fieldDictionaryItem.Items, clientReturn.T1.S[6]);
				}
			}
			if (province < 0)
			{
				int abbreviationIndex = 1;
				// Fallback when the text in T1.S[6] matches no enumerated item in the current
				// language or in English. The loop looks for an exact, case-sensitive match in
				// ProvinceAbbreviations from index 1 through 16. If nothing matches, abbreviationIndex ends at
				// 17.
				while (abbreviationIndex < 17 && !clientReturn.T1.S[6].Equals(T12011Client.ProvinceAbbreviations[abbreviationIndex], StringComparison.InvariantCulture))
				{
					abbreviationIndex++;
				}
				// Indices 13 to 16 fall to 0 here, so only a match at indices 1 to 12 becomes the
				// province; the no-match value 17 is kept, as it is Nunavut (T1Province.NU), whose
				// abbreviation the loop does not compare. Reading ProvinceAbbreviations[16]
				// requires the array to hold at least 17 entries.
				if (abbreviationIndex > 12 && abbreviationIndex != 17)
				{
					province = 0;
				}
				else
				{
					province = abbreviationIndex;
				}
			}
			return (T1Province)((short)province);
		}

		/// <summary>
		/// Each code in EFILEExclusion picks its own T1EFILE.B slot at code minus 1010, so code
		/// 1015 reads B[5]. Codes must therefore be at least 1010 and fall inside the range of B.
		/// </summary>
		private static void AddExclusions(T12011Client t1Return, List<int> efileErrors)
		{
			int[] eFILEExclusion = T12011Client.EFILEExclusion;
			for (int i = 0; i < eFILEExclusion.Length; i++)
			{
				int exclusionCode = eFILEExclusion[i];
				if (t1Return.T1EFILE.B[exclusionCode - 1010] > 0)
				{
					T12011Client.AddError(exclusionCode, efileErrors);
				}
			}
			// B[28] must equal exactly 1, whereas B[29] triggers on any positive value.
			if (t1Return.T1EFILE.B[28] == 1)
			{
				T12011Client.AddError(1017, efileErrors);
			}
			if (t1Return.T1EFILE.B[29] > 0)
			{
				T12011Client.AddError(1030, efileErrors);
			}
		}

		/// <summary>
		/// Writes a dollar line, and if the record refuses it, adds error 1.
		/// </summary>
		private static void FFDollar(TT1ReturnRecord record, int lineNumber, decimal amount, List<int> efileErrors)
		{
			// 0.0m is zero at scale one (0.0); it compares equal to any
			// zero, so a zero amount writes no line and raises no error.
			if (amount == 0.0m)
			{
				return;
			}
			if (!record.AddFreeFormDollar(lineNumber, amount))
			{
				T12011Client.AddError(1, efileErrors);
			}
		}

		/// <summary>
		/// The zero test is made on the truncated amount, so values between -1 and 1 such as 0.75
		/// or -0.4 write nothing. A value like 1.5 passes and is written whole, with the money flag
		/// passed through.
		/// </summary>
		private static void FFNumber(TT1ReturnRecord record, int lineNumber, decimal amount, bool money, List<int> efileErrors)
		{
			if (Math.Truncate(amount) == 0m)
			{
				return;
			}
			if (!record.AddFreeFormNumber(lineNumber, amount, money))
			{
				T12011Client.AddError(1, efileErrors);
			}
		}

		/// <summary>
		/// If either amount is nonzero, both lines are written. An amount whose floor is 0 (at
		/// least 0 and below 1) becomes 1 so that FFNumber's truncation test keeps it. For example,
		/// (0, 250) writes 1 and 250. A negative fraction such as -0.4 floors to -1, is not
		/// replaced, and is then dropped by FFNumber.
		/// </summary>
		private static void FFDependantFields(TT1ReturnRecord record, int lineNumber1, decimal amount1, int lineNumber2, decimal amount2, List<int> efileErrors)
		{
			if (amount1 != 0.0m || amount2 != 0.0m)
			{
				if (Math.Floor(amount1) == 0m)
				{
					amount1 = 1.0m;
				}
				if (Math.Floor(amount2) == 0m)
				{
					amount2 = 1.0m;
				}
				T12011Client.FFNumber(record, lineNumber1, amount1, true, efileErrors);
				T12011Client.FFNumber(record, lineNumber2, amount2, true, efileErrors);
			}
		}

		/// <summary>
		/// Uses the same rule as FFDependantFields, but the supporting line is written first.
		/// </summary>
		private static void FFSupportingFields(TT1ReturnRecord record, int supportingLineNumber, decimal supportingAmount, int lineNumber, decimal amount, List<int> efileErrors)
		{
			if (amount != 0.0m || supportingAmount != 0.0m)
			{
				if (Math.Floor(supportingAmount) == 0m)
				{
					supportingAmount = 1.0m;
				}
				if (Math.Floor(amount) == 0m)
				{
					amount = 1.0m;
				}
				T12011Client.FFNumber(record, supportingLineNumber, supportingAmount, true, efileErrors);
				T12011Client.FFNumber(record, lineNumber, amount, true, efileErrors);
			}
		}

		/// <summary>
		/// Only null or empty text is skipped, so whitespace-only text is still written.
		/// </summary>
		private static void FFString(TT1ReturnRecord record, int lineNumber, string value, List<int> efileErrors)
		{
			if (string.IsNullOrEmpty(value))
			{
				return;
			}
			if (!record.AddFreeFormString(lineNumber, value))
			{
				T12011Client.AddError(1, efileErrors);
			}
		}

		/// <summary>
		/// Appends without removing duplicates, so the same code can show up more than once.
		/// </summary>
		public static void AddError(int errorCode, List<int> efileErrors)
		{
			efileErrors.Add(errorCode);
		}

		private static void ProvincialNRTC(T12011Client client, TT1ReturnRecord tt1Return, TSingleGroup ProvNRTC, TSingleGroup ProvS2, TSingleGroup ProvS11, List<int> efileErrors)
		{
			T12011Client.FFNumber(tt1Return, 5804, ProvNRTC[1], true, efileErrors);
			T12011Client.FFNumber(tt1Return, 5808, ProvNRTC[2], true, efileErrors);
			T12011Client.FFNumber(tt1Return, 5812, ProvNRTC[5], true, efileErrors);
			T12011Client.FFNumber(tt1Return, 5816, ProvNRTC[8], true, efileErrors);
			T12011Client.FFNumber(tt1Return, 5820, ProvNRTC[11], true, efileErrors);
			T12011Client.FFNumber(tt1Return, 5823, ProvNRTC[49], true, efileErrors);
			T12011Client.FFNumber(tt1Return, 5821, ProvNRTC[14], true, efileErrors);
			T12011Client.FFNumber(tt1Return, 5822, ProvNRTC[15], true, efileErrors);
			T12011Client.FFDollar(tt1Return, 5824, ProvNRTC[16], efileErrors);
			T12011Client.FFDollar(tt1Return, 5828, ProvNRTC[17], efileErrors);
			T12011Client.FFDollar(tt1Return, 5829, ProvNRTC.R[62], efileErrors);
			T12011Client.FFDollar(tt1Return, 5832, ProvNRTC[18], efileErrors);
			T12011Client.FFNumber(tt1Return, 5836, ProvNRTC[19], true, efileErrors);
			T12011Client.FFNumber(tt1Return, 5840, ProvNRTC[20], true, efileErrors);
			T12011Client.FFNumber(tt1Return, 5844, ProvNRTC[21], true, efileErrors);
			T12011Client.FFNumber(tt1Return, 5848, ProvNRTC[22], true, efileErrors);
			T12011Client.FFNumber(tt1Return, 5852, ProvNRTC[23], true, efileErrors);
			T12011Client.FFNumber(tt1Return, 5856, ProvNRTC[24], true, efileErrors);
			T12011Client.FFNumber(tt1Return, 5860, ProvNRTC[25], true, efileErrors);
			T12011Client.FFNumber(tt1Return, 5864, ProvNRTC[26], true, efileErrors);
			T12011Client.FFNumber(tt1Return, 5868, ProvNRTC[30], true, efileErrors);
			T12011Client.FFNumber(tt1Return, 5872, ProvNRTC[33], true, efileErrors);
			T12011Client.FFNumber(tt1Return, 5876, ProvNRTC[34], true, efileErrors);
			T12011Client.FFNumber(tt1Return, 5880, ProvNRTC[35], true, efileErrors);
			T12011Client.FFNumber(tt1Return, 5884, ProvNRTC[37], true, efileErrors);
			T12011Client.FFNumber(tt1Return, 5896, ProvNRTC[46], true, efileErrors);
			T12011Client.FFNumber(tt1Return, 5895, ProvNRTC[53], true, efileErrors);
			// This reads as ProvS2[8] > 0, or as client.Schedule2[34] and [37] both positive.
			if (ProvS2[8] > 0 || client.Schedule2[34] > 0 && client.Schedule2[37] > 0)
			{
				T12011Client.FFNumber(tt1Return, 5905, ProvS2[1], true, efileErrors);
				if (ProvS2[4] - ProvS2[7] > 0 && ProvS2[8] == 0m)
				{
					T12011Client.FFNumber(tt1Return, 5912, ProvS2[4], true, efileErrors);
				}
				else if (ProvS2[7] >= 1m)
				{
					T12011Client.FFNumber(tt1Return, 5912, ProvS2[7], true, efileErrors);
				}
				else
				{
					T12011Client.FFNumber(tt1Return, 5912, 1m, true, efileErrors);
				}
			}
			if (ProvS2[8] > 0 && client.Schedule2[37] == 0m && ProvS2[1] > 0)
			{
				T12011Client.FFNumber(tt1Return, 355, client.Schedule2[34], true, efileErrors);
				if (client.Schedule2[35] - client.Schedule2[25] > 0 && client.Schedule2[37] == 0m)
				{
					T12011Client.FFNumber(tt1Return, 351, client.Schedule2[35], true, efileErrors);
				}
				else if (client.Schedule2[25] >= 1m)
				{
					T12011Client.FFNumber(tt1Return, 351, client.Schedule2[25], true, efileErrors);
				}
				else
				{
					T12011Client.FFNumber(tt1Return, 351, 1m, true, efileErrors);
				}
			}
			// These five lines depend on ProvS2[8] alone.
			if (ProvS2[8] > 0)
			{
				T12011Client.FFNumber(tt1Return, 5902, ProvS2[0], true, efileErrors);
				T12011Client.FFNumber(tt1Return, 5904, ProvS2[18], true, efileErrors);
				T12011Client.FFNumber(tt1Return, 5903, ProvS2[10], true, efileErrors);
				T12011Client.FFNumber(tt1Return, 5907, ProvS2[2], true, efileErrors);
				T12011Client.FFNumber(tt1Return, 5909, ProvS2[3], true, efileErrors);
			}
			T12011Client.FFNumber(tt1Return, 5914, ProvS11[1], true, efileErrors);
			T12011Client.FFNumber(tt1Return, 5916, ProvS11[12], true, efileErrors);
			T12011Client.FFNumber(tt1Return, 5918, ProvS11[3], true, efileErrors);
			T12011Client.FFNumber(tt1Return, 5920, ProvS11[15], true, efileErrors);
			T12011Client.FFNumber(tt1Return, 6150, ProvNRTC[47], true, efileErrors);
		}

		public override IT1ReturnRecord T1BuildRTU(ref int[] errors, bool assignDCN, DateTime? releaseDate = null, XDocument xmlSubmissionDoc = null, bool isBarCode = false, bool isSFD = false, bool isBatch = false)
		{
			// Passes this client, the caller's assignDCN and the flags, with null for the fourth
			// argument and false as the last.
			return T12011Client.T1BuildRTU(this, ref errors, assignDCN, null, releaseDate, xmlSubmissionDoc, isBarCode, isSFD, isBatch, false);
		}

		public override IT1ReturnRecord T1BuildNetfileXml(ref int[] errors, ref string errorString, out XDocument xmlDocument, string softwareCode = null, DateTime? releaseDate = null)
		{
			// The Netfile path sets assignDCN to false and the last flag to true, and leaves the
			// barcode, SFD and batch flags off. The errors array comes back through this call.
			TT1ReturnRecord tT1ReturnRecord = T12011Client.T1BuildRTU(this, ref errors, false, null, null, null, false, false, false, true);
			IEFileBuilder eFileBuilder = GetEFileBuilder(false);
			eFileBuilder.SetValue(EFileKey.T1ReturnRecord, tT1ReturnRecord);
			eFileBuilder.SetValue(EFileKey.T1FilingType, T1FilingType.Netfile);
			XmlFilingInfo xmlFilingInfo = new XmlFilingInfo()
			{
				IsNetfile = true,
				SoftwareID = softwareCode
			};
			XElement xElement = eFileBuilder.BuildXML(this, xmlFilingInfo);
			// The document has an ISO-8859-1, standalone declaration around the single element
			// that BuildXML returns.
			xmlDocument = new XDocument(new XDeclaration("1.0", "iso-8859-1", "yes"), new object[] { xElement });
			return tT1ReturnRecord;
		}
        /// <summary>
        /// Does the Schedule 11 Calcs.
        /// Calculations for Schedule 11 are placed here, as is any simple summarization of more complex equations (for Schedule 11).
        /// </summary>
        public static void FinishS11TuitionCarryforwardAmount(T12011Client client)
        {
            // Field 15 must be set before field 16 because field 16 reads it.
            client.Schedule11[15] = client.Schedule11.Sum(17, 18);
            // For example, 5000 in field 9 and 1200 in field 15 give 3800, while 1000 and 1200
            // give 0.
            client.Schedule11[16] = MathUtil.CFindPos(client.Schedule11[9] - client.Schedule11[15]);
        }
	}
}
