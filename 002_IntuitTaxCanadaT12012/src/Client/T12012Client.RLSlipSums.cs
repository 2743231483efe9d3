/*
 * Adds up amounts from the client's RL slip tables and TP1 foreign-income rows, and fills a few
 * derived TP1 and RL8 groups from other data on the return. Most sums walk one table row by row,
 * keep rows that pass a country, flag or code filter, and scale each amount by the row's own rate
 * and percentage share before rounding with MathUtil.CDollar. Many of them then walk the same
 * table on the spouse's return, which is cast to T12012Client, and read the share from a different
 * index there. The remaining methods write derived values into TP1 groups, rebuild RL8 rows from
 * linked T2202A rows, and link or unlink RL15 slips and business copies.
 */
using System;
using Intuit.Tax.Canada.T1.Client;
using ProFileTL;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.ProfileSupport.Util;
using ProFileTL.Client;
using Intuit.Tax.Engine.Util;




namespace Intuit.Tax.Canada.T12012.Client
{
	public partial class T12012Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder, IOnlineChanges
	{
		/// <summary>
		/// An empty Country keeps every row; otherwise the S[1] text must match Country ignoring
		/// case. The client's rows read their percentage from index 0 and the spouse's rows from
		/// index 1.
		/// </summary>
		public static decimal SumRL3Box(T12012Client T1Client, int Box, string Country)
		{
			decimal result = 0m;
			for (int i = T1Client.RL3Table.GroupCount - 1; i >= 0; i--)
			{
				TSingleGroup slip = T1Client.RL3Table[i];
				if (!(Country != "") || slip.S[1].ToLower().CompareTo(Country.ToLower()) == 0)
				{
					// The stored value is divided by 10000, so 13500 gives a multiplier of 1.35; a
					// stored zero falls back to 1 so the amount is not wiped out.
					decimal slipRate = slip[2] / 10000.00m;
					if (slipRate == 0m)
					{
						slipRate = 1m;
					}
					// Each slip is rounded on its own before it is added. For example, Box 200,
					// rate 1, share 50 gives 100.
					result += MathUtil.CDollar(slip[Box] * slipRate * (slip[0] / 100m));
				}
			}
			T12012Client spouse = (T12012Client)T1Client.Spouse;
			if (spouse != null)
			{
				for (int i = spouse.RL3Table.GroupCount - 1; i >= 0; i--)
				{
					TSingleGroup slip = spouse.RL3Table[i];
					if (Country == "" || slip.S[1].ToLower().CompareTo(Country.ToLower()) == 0)
					{
						decimal slipRate = slip[2] / 10000.00m;
						if (slipRate == 0m)
						{
							slipRate = 1m;
						}
						result += MathUtil.CDollar(slip[Box] * slipRate * (slip[1] / 100m));
					}
				}
			}
			return result;
		}

		public static decimal SumRL3Box(T12012Client T1Client, int Box)
		{
			return SumRL3Box(T1Client, Box, "");
		}

		/// <summary>
		/// Only counts slips whose B[0] is 0, reads only the client's table, and applies no rate,
		/// share or rounding.
		/// </summary>
		public static decimal SumRL1Box(T12012Client T1Client, int Box)
		{
			decimal total = 0m;
			for (int i = 0; i < T1Client.RL1Table.GroupCount; i++)
			{
				TSingleGroup slip = T1Client.RL1Table[i];
				if (slip.B[0] == 0)
				{
					total += slip[Box];
				}
			}
			return total;
		}

		public static decimal SumRL1BenefitsIncomeToExclude(T12012Client T1Client)
		{
			decimal result = 0m;
			for (int i = 0; i < T1Client.RL1Table.GroupCount; i++)
			{
				TSingleGroup slip = T1Client.RL1Table[i];
				if (slip != null)
				{
					// A slip counts only when its index 1 equals exactly the sum of indexes 21 and
					// 43. For example, 500 = 300 + 200 adds 500, but 600 against 300 + 200 adds
					// nothing.
					decimal benefitsTotal = slip[21] + slip[43];
					if (slip[1] == benefitsTotal)
					{
						result += benefitsTotal;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Keeps only slips whose B[1] is 1. The share is read from index 8 on the client's slips
		/// and from index 1 on the spouse's.
		/// </summary>
		public static decimal SumRL18Box(T12012Client T1Client, int Box)
		{
			decimal result = 0m;
			for (int i = 0; i < T1Client.RL18Table.GroupCount; i++)
			{
				TSingleGroup slip = T1Client.RL18Table[i];
				if (slip.B[1] == 1)
				{
					decimal slipRate = slip[2] / 10000.00m;
					if (slipRate == 0m)
					{
						slipRate = 1m;
					}
					result += MathUtil.CDollar(slip[Box] * slipRate * (slip[8] / 100m));
				}
			}
			T12012Client spouse = (T12012Client)T1Client.Spouse;
			if (spouse != null)
			{
				for (int i = 0; i < spouse.RL18Table.GroupCount; i++)
				{
					TSingleGroup slip = spouse.RL18Table[i];
					if (slip.B[1] == 1)
					{
						decimal slipRate = slip[2] / 10000.00m;
						if (slipRate == 0m)
						{
							slipRate = 1m;
						}
						result += MathUtil.CDollar(slip[Box] * slipRate * (slip[1] / 100m));
					}
				}
			}
			return result;
		}

		/// <summary>
		/// The listed boxes are added together before rounding, and Rate is applied after CDollar,
		/// so the result can carry more precision than cents. The rate comes from index 17, and the
		/// share from index 6 for the client and index 0 for the spouse.
		/// </summary>
		public static decimal SumRL16Box(T12012Client T1Client, int[] Box, string Country, decimal Rate)
		{
			decimal result = 0m;
			for (int i = 0; i < T1Client.RL16Table.GroupCount; i++)
			{
				TSingleGroup slip = T1Client.RL16Table[i];
				if (!(Country != "") || slip.S[1].ToLower().CompareTo(Country.ToLower()) == 0)
				{
					decimal slipRate = slip[17] / 10000.00m;
					if (slipRate == 0m)
					{
						slipRate = 1m;
					}
					decimal boxTotal = 0m;
					for (int j = 0; j <= Box.GetUpperBound(0); j++)
					{
						boxTotal += slip[Box[j]];
					}
					result += MathUtil.CDollar(boxTotal * slipRate * (slip[6] / 100m)) * Rate;
				}
			}
			T12012Client spouse = (T12012Client)T1Client.Spouse;
			if (spouse != null)
			{
				for (int i = 0; i < spouse.RL16Table.GroupCount; i++)
				{
					TSingleGroup slip = spouse.RL16Table[i];
					if (Country == "" || slip.S[1].ToLower().CompareTo(Country.ToLower()) == 0)
					{
						decimal slipRate = slip[17] / 10000.00m;
						if (slipRate == 0m)
						{
							slipRate = 1m;
						}
						decimal boxTotal = 0m;
						for (int j = 0; j <= Box.GetUpperBound(0); j++)
						{
							boxTotal += slip[Box[j]];
						}
						result += MathUtil.CDollar(boxTotal * slipRate * (slip[0] / 100m)) * Rate;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Uses every row (Country "") with a Rate of 1, through the three-argument overload.
		/// </summary>
		public static decimal SumRL16Box(T12012Client T1Client, params int[] Box)
		{
			return SumRL16Box(T1Client, Box, "");
		}

		public static decimal SumRL16Box(T12012Client T1Client, int[] Box, string Country)
		{
			return SumRL16Box(T1Client, Box, Country, 1m);
		}

		/// <summary>
		/// Operator precedence makes the test (B[Question] == 1) == QFlag, so QFlag false keeps the
		/// rows whose byte is anything other than 1. The share is index 47 for the client and index
		/// 46 for the spouse, with no rate multiplier.
		/// </summary>
		public static decimal SumRL15Box(T12012Client T1Client, int Box, int Question, bool QFlag)
		{
			decimal result = 0m;
			foreach (TExpandingGroupRow row in T1Client.RL15Table)
			{
				if (((TSingleGroup)row).B[Question] == 1 == QFlag)
				{
					result += MathUtil.CDollar(((TSingleGroup)row)[Box] * (((TSingleGroup)row)[47] / 100m));
				}
			}
			if (T1Client.Spouse != null)
			{
				foreach (TExpandingGroupRow spouseRow in ((T12012Client)T1Client.Spouse).RL15Table)
				{
					if (((TSingleGroup)spouseRow).B[Question] == 1 == QFlag)
					{
						result += MathUtil.CDollar(((TSingleGroup)spouseRow)[Box] * (((TSingleGroup)spouseRow)[46] / 100m));
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Adds the box from every RL15 row on both returns, with no filter.
		/// </summary>
		public static decimal SumRL15Table(T12012Client T1Client, int Box)
		{
			decimal result = 0m;
			foreach (TExpandingGroupRow row in T1Client.RL15Table)
			{
				result += MathUtil.CDollar(((TSingleGroup)row)[Box] * (((TSingleGroup)row)[47] / 100m));
			}
			if (T1Client.Spouse != null)
			{
				foreach (TExpandingGroupRow spouseRow in ((T12012Client)T1Client.Spouse).RL15Table)
				{
					result += MathUtil.CDollar(((TSingleGroup)spouseRow)[Box] * (((TSingleGroup)spouseRow)[46] / 100m));
				}
			}
			return result;
		}

		/// <summary>
		/// Unlike SumRL16Box, each box is scaled and rounded on its own, so rounding happens once
		/// per box per row.
		/// </summary>
		public static decimal SumRL15Table(T12012Client T1Client, int[] Box)
		{
			decimal result = 0m;
			foreach (TExpandingGroupRow row in T1Client.RL15Table)
			{
				for (int i = Box.GetLowerBound(0); i <= Box.GetUpperBound(0); i++)
				{
					result += MathUtil.CDollar(((TSingleGroup)row)[Box[i]] * (((TSingleGroup)row)[47] / 100m));
				}
			}
			if (T1Client.Spouse != null)
			{
				foreach (TExpandingGroupRow spouseRow in ((T12012Client)T1Client.Spouse).RL15Table)
				{
					for (int i = Box.GetLowerBound(0); i <= Box.GetUpperBound(0); i++)
					{
						result += MathUtil.CDollar(((TSingleGroup)spouseRow)[Box[i]] * (((TSingleGroup)spouseRow)[46] / 100m));
					}
				}
			}
			return result;
		}

		/// <summary>
		/// S[3] must equal Country exactly, with case counted, and an empty Country is not a
		/// wildcard here.
		/// </summary>
		public static decimal SumFTCRL15Box(T12012Client T1Client, int Box, string Country)
		{
			decimal result = 0m;
			foreach (TExpandingGroupRow row in T1Client.RL15Table)
			{
				if (string.Compare(((TSingleGroup)row).S[3], Country) == 0)
				{
					result += MathUtil.CDollar(((TSingleGroup)row)[Box] * (((TSingleGroup)row)[47] / 100m));
				}
			}
			if (T1Client.Spouse != null)
			{
				foreach (TExpandingGroupRow spouseRow in ((T12012Client)T1Client.Spouse).RL15Table)
				{
					if (string.Compare(((TSingleGroup)spouseRow).S[3], Country) == 0)
					{
						result += MathUtil.CDollar(((TSingleGroup)spouseRow)[Box] * (((TSingleGroup)spouseRow)[46] / 100m));
					}
				}
			}
			return result;
		}

		/// <summary>
		/// A row must also have a B[1], cast to TRL15BusinessCode, that passes SetUtil.IsIn against
		/// ConditionArray. The client's country test counts case; the spouse's test lowercases both
		/// sides.
		/// </summary>
		public static decimal SumFTCRL15Box(T12012Client T1Client, int Box, TRL15BusinessCode[] ConditionArray, string Country)
		{
			decimal result = 0m;
			foreach (TExpandingGroupRow row in T1Client.RL15Table)
			{
				if (string.Compare(((TSingleGroup)row).S[3], Country) == 0 && SetUtil.IsIn((TRL15BusinessCode)((TSingleGroup)row).B[1], ConditionArray))
				{
					result += MathUtil.CDollar(((TSingleGroup)row)[Box] * (((TSingleGroup)row)[47] / 100m));
				}
			}
			if (T1Client.Spouse != null)
			{
				foreach (TExpandingGroupRow spouseRow in ((T12012Client)T1Client.Spouse).RL15Table)
				{
					if (string.Compare(((TSingleGroup)spouseRow).S[3].ToLower(), Country.ToLower()) == 0 && SetUtil.IsIn((TRL15BusinessCode)((TSingleGroup)spouseRow).B[1], ConditionArray))
					{
						result += MathUtil.CDollar(((TSingleGroup)spouseRow)[Box] * (((TSingleGroup)spouseRow)[46] / 100m));
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Works on any expanding group the caller passes, with the same QFlag test as SumRL15Box,
		/// but with no spouse pass, share or rounding.
		/// </summary>
		public static decimal SumRL11Box(TExpandingGroup Sourcegroup, int Box, int Question, bool QFlag)
		{
			decimal result = 0m;
			for (int i = 0; i < Sourcegroup.GroupCount; i++)
			{
				TSingleGroup slip = Sourcegroup[i];
				if (slip.B[Question] == 1 == QFlag)
				{
					result += slip[Box];
				}
			}
			return result;
		}

		/// <summary>
		/// Reads only the client's table. Rate multiplies inside CDollar, so each slip is rounded
		/// after scaling.
		/// </summary>
		public static decimal SumRL25Box(T12012Client T1Client, int Box, string Country, decimal Rate)
		{
			decimal result = 0m;
			for (int i = 0; i < T1Client.RL25Table.GroupCount; i++)
			{
				TSingleGroup slip = T1Client.RL25Table[i];
				if (slip.S[1].ToLower().CompareTo(Country.ToLower()) == 0 || Country == "")
				{
					result += MathUtil.CDollar(slip[Box] * Rate);
				}
			}
			return result;
		}

		/// <summary>
		/// The rate comes from index 1, with the zero-to-1 fallback, and no share is applied.
		/// </summary>
		public static decimal SumTP1ForeignBox(T12012Client T1Client, int Box)
		{
			decimal result = 0m;
			for (int i = 0; i < T1Client.TP1ForeignTable.GroupCount; i++)
			{
				TSingleGroup slip = T1Client.TP1ForeignTable[i];
				decimal slipRate = slip[1] / 10000.00m;
				if (slipRate == 0m)
				{
					slipRate = 1m;
				}
				result += MathUtil.CDollar(slip[Box] * slipRate);
			}
			return result;
		}

		/// <summary>
		/// Country is matched against S[2] ignoring case; an empty Country is not treated as a
		/// wildcard.
		/// </summary>
		public static decimal SumTP1ForeignBox(T12012Client T1Client, int Box, string Country)
		{
			decimal result = 0m;
			for (int i = 0; i < T1Client.TP1ForeignTable.GroupCount; i++)
			{
				TSingleGroup slip = T1Client.TP1ForeignTable[i];
				if (slip.S[2].ToLower().CompareTo(Country.ToLower()) == 0)
				{
					decimal slipRate = slip[1] / 10000.00m;
					if (slipRate == 0m)
					{
						slipRate = 1m;
					}
					result += MathUtil.CDollar(slip[Box] * slipRate);
				}
			}
			return result;
		}

		/// <summary>
		/// A row is added if at least one of the boxes in ConditionArray holds a positive value.
		/// For example, conditions {4, 5} with values 0 and 12 qualify the row. The loop does not
		/// stop at the first hit.
		/// </summary>
		public static decimal SumFTCForeignBox(T12012Client T1Client, int Box, int[] ConditionArray, string Country)
		{
			decimal result = 0m;
			for (int i = 0; i < T1Client.TP1ForeignTable.GroupCount; i++)
			{
				TSingleGroup slip = T1Client.TP1ForeignTable[i];
				if (slip.S[2].ToLower().CompareTo(Country.ToLower()) == 0)
				{
					decimal slipRate = slip[1] / 10000.00m;
					if (slipRate == 0m)
					{
						slipRate = 1m;
					}
					bool anyConditionPositive = false;
					int condition = default(int);
					for (condition = 0; condition <= ConditionArray.GetUpperBound(0); condition++)
					{
						if (slip[ConditionArray[condition]] > 0m)
						{
							anyConditionPositive = true;
						}
					}
					if (anyConditionPositive)
					{
						result += MathUtil.CDollar(slip[Box] * slipRate);
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Keeps only rows whose S[1] is one of six exact, case-sensitive labels. It then looks for
		/// a linked slip in T4RSPTable, then in T4ATable, and only if neither is found in
		/// T4RIFTable.
		/// </summary>
		public static decimal SumRL2Slip(T12012Client T1Client, TExpandingGroup Table)
		{
			decimal result = 0m;
			for (int i = 0; i < Table.GroupCount; i++)
			{
				if (((TSingleGroup)Table[i]).S[1] == "RRSP" || ((TSingleGroup)Table[i]).S[1] == "REER" || ((TSingleGroup)Table[i]).S[1] == "RRIF" || ((TSingleGroup)Table[i]).S[1] == "FERR" || ((TSingleGroup)Table[i]).S[1] == "RPP/DPSP" || ((TSingleGroup)Table[i]).S[1] == "RPA/RPDB")
				{
					TSingleGroup linkedSlip = ((TPrimativeGroup)Table[i]).FindLinkSingle(T1Client.T4RSPTable);
					if (linkedSlip == null)
					{
						linkedSlip = ((TPrimativeGroup)Table[i]).FindLinkSingle(T1Client.T4ATable);
					}
					if (linkedSlip != null)
					{
						// A T4RSP or T4A link adds R[1] only when that slip's B[0] is 1.
						if (linkedSlip.B[0] == 1)
						{
							result += ((TSingleGroup)Table[i]).R[1];
						}
					}
					else
					{
						linkedSlip = ((TPrimativeGroup)Table[i]).FindLinkSingle(T1Client.T4RIFTable);
						if (linkedSlip != null && linkedSlip.B[0] == 1)
						{
							result += ((TSingleGroup)Table[i]).R[1];
						}
						// A T4RIF link can add both R[1] and R[7]. R[7] needs T1Calc[0] below 65,
						// B[0] equal to 1, and a positive R[3].
						if (linkedSlip != null && T1Client.T1Calc[0] < 65m && linkedSlip.B[0] == 1 && linkedSlip.R[3] > 0m)
						{
							result += ((TSingleGroup)Table[i]).R[7];
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Every write goes through StructUtil.Spouse2Values with both TP1 groups. Later steps read
		/// back from TP1ChangedInv values that earlier steps set, so the order of the steps
		/// matters.
		/// </summary>
		public static void MandatoryInventoryAdjustmentTP1(TSingleGroup TP1ChangedInv, TSingleGroup TP1UnchangedInv, TSingleGroup ChangedInv, decimal NetLoss)
		{
			// Copies indexes 39, 45, …, 153, which is twenty values.
			for (int i = 39; i <= 153; i += 6)
			{
				StructUtil.Spouse2Values(TP1ChangedInv, TP1UnchangedInv, i, ChangedInv[i]);
			}
			// Copies the pairs 40/41 through 148/149, which is nineteen pairs.
			for (int i = 40; i <= 148; i += 6)
			{
				StructUtil.Spouse2Values(TP1ChangedInv, TP1UnchangedInv, i, ChangedInv[i]);
				StructUtil.Spouse2Values(TP1ChangedInv, TP1UnchangedInv, i + 1, ChangedInv[i + 1]);
			}
			// Covers the twenty rows i = 42 … 156. For i = 42, index 43 is CDollar(([40]+[41]) ×
			// [42] / 100) and index 44 is CFindMin([39], [43]).
			for (int i = 42; i <= 159; i += 6)
			{
				StructUtil.Spouse2Values(TP1ChangedInv, TP1UnchangedInv, i, ChangedInv[i]);
				// The last row, i = 156, has no copied pair at 154/155, so it uses index 153 alone
				// as its base.
				if (i + 1 == 157)
				{
					StructUtil.Spouse2Values(TP1ChangedInv, TP1UnchangedInv, i + 1, MathUtil.CDollar(TP1ChangedInv[i - 3] * TP1ChangedInv[i] / 100m));
				}
				else
				{
					StructUtil.Spouse2Values(TP1ChangedInv, TP1UnchangedInv, i + 1, MathUtil.CDollar(TP1ChangedInv.Sum(i - 2, i - 1) * TP1ChangedInv[i] / 100m));
				}
				StructUtil.Spouse2Values(TP1ChangedInv, TP1UnchangedInv, i + 2, MathUtil.CFindMin(TP1ChangedInv[i - 3], TP1ChangedInv[i + 1]));
			}
			// Index 0 totals the twenty per-row results that the loop above wrote at i + 2.
			StructUtil.Spouse2Values(TP1ChangedInv, TP1UnchangedInv, 0, TP1ChangedInv.NCSum(new int[] { 44, 50, 56, 62, 68, 74, 80, 86, 92, 98, 104, 110, 116, 122, 128, 134, 140, 146, 152, 158 }));
			StructUtil.Spouse2Values(TP1ChangedInv, TP1UnchangedInv, 1, ChangedInv[1]);
			StructUtil.Spouse2Values(TP1ChangedInv, TP1UnchangedInv, 2, TP1ChangedInv.Sum(0, 1));
			// NetLoss is negated before CFindPos, so the sign is flipped before the result is
			// stored at index 3.
			StructUtil.Spouse2Values(TP1ChangedInv, TP1UnchangedInv, 3, MathUtil.CFindPos(-NetLoss));
			StructUtil.Spouse2Values(TP1ChangedInv, TP1UnchangedInv, 4, MathUtil.CFindMin(TP1ChangedInv[2], TP1ChangedInv[3]));
			StructUtil.Spouse2Values(TP1ChangedInv, TP1UnchangedInv, 10, ChangedInv[10]);
			StructUtil.Spouse2Values(TP1ChangedInv, TP1UnchangedInv, 11, TP1ChangedInv[4]);
			StructUtil.Spouse2Values(TP1ChangedInv, TP1UnchangedInv, 12, MathUtil.CFindPos(TP1ChangedInv[10] - TP1ChangedInv[11]));
			StructUtil.Spouse2Values(TP1ChangedInv, TP1UnchangedInv, 13, ChangedInv[13]);
		}

		/// <summary>
		/// S[0] and S[1] are set first because S[2] and S[3] are built from them. For example, S[0]
		/// "A", S[1] "B C" and S[5] "D" give S[2] "A B C D".
		/// </summary>
		public static void SetupTP1Calc_PopulateAddress(T12012Client T1Client, TSingleGroup aT1Info, TSingleGroup aTP1Calc)
		{
			// When T1Info S[49] holds text, the street comes from GetClientStreetAddress;
			// otherwise it is copied from S[7].
			if (!string.IsNullOrEmpty(aT1Info.S[49]))
			{
				aTP1Calc.S[0] = GetClientStreetAddress(T1Client, false);
			}
			else
			{
				aTP1Calc.S[0] = aT1Info.S[7];
			}
			aTP1Calc.S[1] = $"{aT1Info.S[8]} {aT1Info.S[9]}";
			aTP1Calc.S[2] = $"{aTP1Calc.S[0]} {aTP1Calc.S[1]} {aT1Info.S[5]}";
			aTP1Calc.S[3] = $"{aT1Info.S[5]}-{aTP1Calc.S[0]} {aTP1Calc.S[1]} {aT1Info.S[10]}";
		}

		/// <summary>
		/// Keeps one RL8 row linked to each T2202A row that has data, and copies R[0] and R[3] into
		/// reals 2 and 3.
		/// </summary>
		public static void CalcRL8Table(T12012Client T1Client)
		{
			TExpandingGroup rL8Table = T1Client.RL8Table;
			TExpandingGroup t2202ATable = T1Client.T2202ATable;
			for (int i = 0; i < t2202ATable.GroupCount; i++)
			{
				TSingleGroup rl8Row = ((TPrimativeGroup)t2202ATable[i]).FindLinkSingle(rL8Table);
				// Rows that IsEmptyIncludes reports as empty in reals 0 and 3 lose their RL8 link
				// instead of getting one.
				if (!t2202ATable[i].IsEmptyIncludes(new int[2] { 0, 3 }, new int[0], new int[0]))
				{
					if (rl8Row == null)
					{
						rl8Row = rL8Table.GetBlank();
						((TPrimativeGroup)rl8Row).AddLink((TPrimativeGroup)t2202ATable[i]);
					}
					rl8Row[2] = t2202ATable[i].R[0];
					rl8Row[3] = t2202ATable[i].R[3];
				}
				else if (rl8Row != null)
				{
					((TPrimativeGroup)rl8Row).RemoveLink((TPrimativeGroup)t2202ATable[i]);
				}
			}
			// Runs backwards so that DeleteGroup does not shift rows that are still to be visited.
			// An unlinked row is deleted only if R[1] is zero; otherwise only its copied reals 2
			// and 3 are cleared, so R[1] stays.
			for (int i = rL8Table.GroupCount - 1; i >= 0; i--)
			{
				if (((TPrimativeGroup)rL8Table[i]).LinkCount == 0)
				{
					if (rL8Table[i].R[1] == 0m)
					{
						rL8Table.DeleteGroup(i);
					}
					else
					{
						rL8Table[i].ClearReals(new int[2] { 2, 3 });
					}
				}
			}
			rL8Table.AddBlankLine(new int[3] { 1, 2, 3 }, new int[0], new int[0]);
		}

		/// <summary>
		/// Reuses an existing link. Otherwise it links the Business copy whose number matches
		/// fBusiness, and the spouse's copy with the same number when SpouseBusiness is present.
		/// </summary>
		public static void CalcTP1Slips_LinkBusiness(TSingleGroup RL15Slip, TMultiSingle Business, TMultiSingle SpouseBusiness, TSingleGroup fBusiness, string FormName)
		{
			TSingleGroup linkedBusiness = ((TPrimativeGroup)RL15Slip).FindLinkSingle(Business);
			if (linkedBusiness == null && fBusiness != null)
			{
				linkedBusiness = Business[(int)((TPrimativeGroup)fBusiness).CopyNo];
				((TPrimativeGroup)linkedBusiness).AddLink((TPrimativeGroup)RL15Slip);
			}
			TSingleGroup spouseInfo;
			if (SpouseBusiness != null && linkedBusiness != null)
			{
				spouseInfo = SpouseBusiness[(int)((TPrimativeGroup)linkedBusiness).CopyNo];
				((TPrimativeGroup)spouseInfo).AddLink((TPrimativeGroup)RL15Slip);
			}
			else
			{
				spouseInfo = null;
			}
			if (linkedBusiness != null)
			{
				StructUtil.Spouse2Bytes(linkedBusiness, spouseInfo, 6, 1);
				// The copy number is zero-based, so copy 0 is labelled FormName#1.
				RL15Slip.S[4] = string.Format(FormName + "#{0}", ((TPrimativeGroup)linkedBusiness).CopyNo + 1);
			}
		}

		/// <summary>
		/// After the link is removed, B[6] of the business is set to 2.
		/// </summary>
		public static void CalcTP1Slips_FindAndRemoveBusinessLink(TSingleGroup RL15Slip, TMultiSingle Business)
		{
			TSingleGroup linkedBusiness = ((TPrimativeGroup)RL15Slip).FindLinkSingle(Business);
			if (linkedBusiness != null)
			{
				((TPrimativeGroup)linkedBusiness).RemoveLink((TPrimativeGroup)RL15Slip);
				linkedBusiness.B[6] = 2;
			}
		}
	}
}
