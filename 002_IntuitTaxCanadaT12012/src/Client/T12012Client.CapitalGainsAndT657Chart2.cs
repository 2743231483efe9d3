/*
 * Works out the capital-gains figures for one return and moves them between forms. CalcT657Chart2
 * groups carry-forward amounts by year range into the T657 fields. CalcT1ABIL then reads those
 * fields back, so it must run after CalcT657Chart2. The T5008 helpers total slip amounts for the
 * client and, when the spouse is a T12012Client, for the spouse too. The AssignIt and UnAssignIt
 * pair creates and removes the Schedule 3 or T1170 row linked to a capital-gain entry, chosen by
 * its type code.
 */
using ProFileTL;
using ProFileTL.Client;
using ProFileTL.Field;
using System;
using System.Resources;
using Intuit.Tax.Canada.T1;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.Canada.T12011.Client;

namespace Intuit.Tax.Canada.T12012.Client
{
	public partial class T12012Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder, IOnlineChanges
	{
		/// <summary>
		/// Field 164 is read here but never assigned, so it must already hold its value. Each
		/// derived field is written after its source: 163 after 162, 104 after 165, 169 after 168.
		/// The closing NCSum reads all of them.
		/// </summary>
		public static void CalcT657Chart2(T12012Client T1Client)
		{
			LogProcedure("subprocedure CalcT657Chart2");
			T1Client.T657[160] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.T657CFWDTable, new string[3] { "1985", "1986", "1987" }, 3);
			T1Client.T657[162] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.T657CFWDTable, new string[2] { "1988", "1989" }, 3);
			// For example, 4000 in field 162 gives 1000 here.
			T1Client.T657[163] = MathUtil.CDollar(T1Client.T657[162] * 25m / 100m);
			// A third of field 164; 3000 gives 1000.
			T1Client.T657[161] = MathUtil.CDollar(T1Client.T657[164] / 30m * 10m);
			T1Client.T657[165] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.T657CFWDTable, new string[10] { "1990", "1991", "1992", "1993", "1994", "1995", "1996", "1997", "1998", "1999" }, 3);
			T1Client.T657[104] = MathUtil.CDollar(T1Client.T657[165] / 30m * 10m);
			T1Client.T657[168] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.T657CFWDTable, new string[1] { "2000" }, 3);
			// If field 119 held 100, the ratio is 100/200 = 0.5 and field 169 becomes half of
			// field 168.
			T1Client.T657[169] = MathUtil.CDollar(T1Client.T657[168] * (1m - Convert.ToDecimal(MathUtil.ESafeDivide(100m, 2m * T1Client.T657[119]))));
			T1Client.T657[57] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.T657CFWDTable, new string[11]
			{
				"2001", "2002", "2003", "2004", "2005", "2006", "2007", "2008", "2009", "2010",
				"2011"
			}, 3);
			// Adds the year-group amounts, subtracts the four reductions, passes the result
			// through CFindPos and CDollar, and writes that one value to both field 166 and field
			// 17.
			StructUtil.AssignValues(new StructUtil.TValueRef[2] { StructUtil.ValueRef(T1Client.T657, 166), StructUtil.ValueRef(T1Client.T657, 17) }, MathUtil.CDollar(MathUtil.CFindPos(T1Client.T657.NCSum(57, 160, 162, 164, 165, 168) - T1Client.T657.NCSum(161, 163, 104, 169))));
		}

		/// <summary>
		/// Reads T657 fields 160, 162, 164, 165, 168 and 57, so CalcT657Chart2 has to run first for
		/// the same client.
		/// </summary>
		public static void CalcT1ABIL(T12012Client T1Client)
		{
			for (int i = T1Client.T1ABILTable.GroupCount - 1; i >= 0; i--)
			{
				TSingleGroup row = T1Client.T1ABILTable[i];
				row[6] = MathUtil.CFindPos(row[4] + row[5] - row[3]);
				decimal date = row[2];
				// A date of zero or below is left alone. Only a date that is entered and falls
				// outside the tax year raises the audit message on that row.
				if (!(date <= 0m) && (date < TaxConstants.StartOfTaxYear || date > TaxConstants.EndOfTaxYear))
				{
					T1Client.AddAudit2(T12012Main.adABILInvalidDate, row, default(OFDType), 2);
				}
			}
			T1Client.T1ABIL[7] = SumT5013Table(T1Client, 11);
			StructUtil.Assign2Values(T1Client.T1ABIL, 8, T1Client.T1, 109, T1Client.T1ABILTable.SumSlips(6) + T1Client.T1ABIL[7]);
			T1Client.T1ABIL[10] = T1Client.T657[160];
			T1Client.T1ABIL[11] = MathUtil.CDollar(T1Client.T1ABIL[10] * 2m);
			T1Client.T1ABIL[12] = T1Client.T657[162];
			// Each T657 amount is scaled up by its own factor: times 2, 3/2, 4/3, 4/3, 100 over
			// field 28, and times 2 for field 1. For example, 1000 in T657[162] gives 1500 in
			// field 13.
			T1Client.T1ABIL[13] = MathUtil.CDollar(T1Client.T1ABIL[12] * 3m / 2m);
			T1Client.T1ABIL[14] = T1Client.T657[164];
			T1Client.T1ABIL[15] = MathUtil.CDollar(T1Client.T1ABIL[14] * 4m / 3m);
			T1Client.T1ABIL[16] = T1Client.T657[165];
			T1Client.T1ABIL[17] = MathUtil.CDollar(T1Client.T1ABIL[16] * 4m / 3m);
			T1Client.T1ABIL[27] = T1Client.T657[168];
			T1Client.T1ABIL[29] = MathUtil.CDollar(MathUtil.CMulDiv(T1Client.T1ABIL[27], 100m, T1Client.T1ABIL[28]));
			T1Client.T1ABIL[1] = T1Client.T657[57];
			T1Client.T1ABIL[2] = T1Client.T1ABIL[1] * 2m;
			// Field 18 combines the scaled amounts, not the amounts copied from T657.
			T1Client.T1ABIL[18] = T1Client.T1ABIL.NCSum(2, 11, 13, 15, 17, 29);
			T1Client.T1ABIL[31] = MathUtil.CFindPos(T1Client.T1ABIL[18] - T1Client.T1ABIL[30]);
			T1Client.T1ABIL[32] = MathUtil.CFindPos(T1Client.T1ABIL[8] - T1Client.T1ABIL[31]);
			// Half of field 32 goes to T1ABIL[33] and T1[110]. For example, with field 8 at 10000
			// and field 31 at 4000, field 32 is 6000 and field 33 is 3000.
			StructUtil.Assign2Values(T1Client.T1ABIL, 33, T1Client.T1, 110, MathUtil.CDollar(MathUtil.CDollar(T1Client.T1ABIL[32] * 0.5m)));
			// Field 34 and Schedule3[102] get the smaller of fields 8 and 31, which is 4000 in the
			// example above.
			StructUtil.Assign2Values(T1Client.T1ABIL, 34, T1Client.Schedule3, 102, MathUtil.CFindPos(MathUtil.CFindMin(T1Client.T1ABIL[8], T1Client.T1ABIL[31])));
			T1Client.T1ABILTable.AddBlankLine(new int[6] { 1, 2, 3, 4, 5, 6 }, new int[1] { 1 }, new int[1]);
		}

		/// <summary>
		/// Both totals are reset first, so each call returns fresh sums rather than adding to what
		/// the caller passed in.
		/// </summary>
		public static void CalculateS3_Columns2And3(T12012Client T1Client, ref decimal Column2, ref decimal Column3)
		{
			Column2 = 0m;
			Column3 = 0m;
			for (int i = 0; i < T1Client.T5008Table.GroupCount; i++)
			{
				TSingleGroup row = T1Client.T5008Table[i];
				// Only rows whose flag B[1] equals 1 are counted; every other row is skipped.
				if (row.B[1] != 1)
				{
					continue;
				}
				// The rate is stored as ten-thousandths, so 12500 means 1.25. An empty rate of
				// zero is treated as 1 so the amount is kept.
				double exchange = Convert.ToDouble(row[2] / 10000m);
				if (exchange == 0.0)
				{
					exchange = 1.0;
				}
				// A positive column 3 goes into Column2. A zero or negative one goes into Column3
				// as an absolute value. Column 4 is always added to Column3.
				if (row[3] > 0m)
				{
					// Each product is rounded with CDollar before it is added. For example, row[3]
					// = -200, row[4] = 50, rate 0 and row[8] = 50 add 100 and then 25 to Column3.
					Column2 += MathUtil.CDollar(row[3] * (decimal)exchange * (row[8] / 100m));
				}
				else
				{
					Column3 += MathUtil.CDollar(Math.Abs(row[3]) * (decimal)exchange * (row[8] / 100m));
				}
				Column3 += MathUtil.CDollar(row[4] * (decimal)exchange * (row[8] / 100m));
			}
			// With no spouse client of this type, only the client's own rows count.
			if (!(T1Client.Spouse is T12012Client spouseClient))
			{
				return;
			}
			// The spouse's rows go into the same two totals, using the same filter and rate rules.
			for (int j = 0; j < spouseClient.T5008Table.GroupCount; j++)
			{
				TSingleGroup spouseRow = spouseClient.T5008Table[j];
				if (spouseRow.B[1] != 1)
				{
					continue;
				}
				double spouseExchange = Convert.ToDouble(spouseRow[2] / 10000m);
				if (spouseExchange == 0.0)
				{
					spouseExchange = 1.0;
				}
				if (spouseRow[3] > 0m)
				{
					Column2 += MathUtil.CDollar(spouseRow[3] * (decimal)spouseExchange * (spouseRow[1] / 100m));
				}
				else
				{
					Column3 += MathUtil.CDollar(Math.Abs(spouseRow[3]) * (decimal)spouseExchange * (spouseRow[1] / 100m));
				}
				Column3 += MathUtil.CDollar(spouseRow[4] * (decimal)spouseExchange * (spouseRow[1] / 100m));
			}
		}

		/// <summary>
		/// Same filter, rate handling and rounding as CalculateS3_Columns2And3, but it totals any
		/// one column picked by Box. Spouse rows are included when a T12012Client spouse exists.
		/// </summary>
		public static decimal SumT5008Box(T12012Client T1Client, int Box)
		{
			decimal total = 0m;
			for (int i = 0; i < T1Client.T5008Table.GroupCount; i++)
			{
				TSingleGroup row = T1Client.T5008Table[i];
				if (row.B[1] != 1)
				{
					continue;
				}
				double exchange = Convert.ToDouble(row[2] / 10000m);
				if (exchange == 0.0)
				{
					exchange = 1.0;
				}
				total += MathUtil.CDollar(row[Box] * (decimal)exchange * (row[8] / 100m));
			}
			if (!(T1Client.Spouse is T12012Client spouseClient))
			{
				return total;
			}
			for (int j = 0; j < spouseClient.T5008Table.GroupCount; j++)
			{
				TSingleGroup spouseRow = spouseClient.T5008Table[j];
				if (spouseRow.B[1] != 1)
				{
					continue;
				}
				double spouseExchange = Convert.ToDouble(spouseRow[2] / 10000m);
				if (spouseExchange == 0.0)
				{
					spouseExchange = 1.0;
				}
				total += MathUtil.CDollar(spouseRow[Box] * (decimal)spouseExchange * (spouseRow[1] / 100m));
			}
			return total;
		}

		/// <summary>
		/// Sets NetCapitalLosses[47] from T1A[105], so that field changes whenever this runs.
		/// </summary>
		public static void CalcT1ANetCapitalLossAvailableForCarryForward(TSingleGroup T1A, TSingleGroup Schedule3, TSingleGroup RC310, TSingleGroup NetCapitalLosses)
		{
			// The value is negated first, so a negative Schedule3[108] of -500 enters CFindPos as
			// 500.
			T1A[100] = MathUtil.CFindPos(-Schedule3[108]);
			T1A[23] = T1A.NCSum(101, 102, 103);
			T1A[105] = MathUtil.CFindPos(T1A[100] - T1A[23]);
			NetCapitalLosses[47] = T1A[105];
		}

		public static void CalcTaxableCapitalGains(T12012Client GPClient)
		{
			decimal num = ((!(GPClient.T1Info[4] >= TaxConstants.StartOfTaxYear) || !(GPClient.T1Info[4] <= TaxConstants.EndOfTaxYear)) ? 0m : MathUtil.CFindPos(GPClient.T1A[105] - GPClient.T1NetCapitalLosses.PeekR(75)));
			if (num > 0m)
			{
				// A positive num is stored as a negative T1[33].
				GPClient.T1[33] = -num;
			}
			else
			{
				GPClient.T1[33] = MathUtil.CFindPos(GPClient.Schedule3[108]);
			}
		}

		/// <summary>
		/// T1Calc[9] is half of Schedule3[61], half of [21], or half of their NCSum, whichever
		/// applies, but no more than T1[33]. It is 0 when T1[33] is not above zero or both fields
		/// are zero or below.
		/// </summary>
		public static void CapitalGainsFromMortgageEFILE(T12012Client T1Client, T12012Client T1Spouse)
		{
			if (T1Client.T1[33] > 0m)
			{
				if (T1Client.Schedule3[21] <= 0m)
				{
					if (T1Client.Schedule3[61] <= 0m)
					{
						T1Client.T1Calc[9] = 0m;
					}
					else if (T1Client.Schedule3[61] * 0.5m < T1Client.T1[33])
					{
						T1Client.T1Calc[9] = T1Client.Schedule3[61] * 0.5m;
					}
					else
					{
						T1Client.T1Calc[9] = T1Client.T1[33];
					}
				}
				else if (T1Client.Schedule3[61] <= 0m)
				{
					if (T1Client.Schedule3[21] * 0.5m < T1Client.T1[33])
					{
						T1Client.T1Calc[9] = T1Client.Schedule3[21] * 0.5m;
					}
					else
					{
						T1Client.T1Calc[9] = T1Client.T1[33];
					}
				}
				else if (T1Client.Schedule3.NCSum(61, 21) * 0.5m < T1Client.T1[33])
				{
					T1Client.T1Calc[9] = T1Client.Schedule3.NCSum(61, 21) * 0.5m;
				}
				else
				{
					T1Client.T1Calc[9] = T1Client.T1[33];
				}
			}
			else
			{
				T1Client.T1Calc[9] = 0m;
			}
			// With no spouse, T1EFILE[66] is zeroed only if it carries StrSpecialField1. Then that
			// flag and Protected are cleared from the field.
			if (T1Spouse == null)
			{
				if ((T1Client.T1EFILE.RF[66] & FieldFlags.StrSpecialField1) != 0)
				{
					T1Client.T1EFILE[66] = 0m;
				}
				T1Client.T1EFILE.AndOrRF(66, ~(FieldFlags.StrSpecialField1 | FieldFlags.Protected), 0);
				return;
			}
			// The spouse's field 66 is marked Protected and gets the same capped amount worked out
			// for T1Calc[9], using the client's own Schedule3 and T1 values.
			T1Spouse.T1EFILE.AndOrRF(66, ~default(FieldFlags), FieldFlags.Protected);
			if (T1Client.T1[33] > 0m)
			{
				if (T1Client.Schedule3[21] <= 0m)
				{
					if (T1Client.Schedule3[61] > 0m)
					{
						if (T1Client.Schedule3[61] * 0.5m < T1Client.T1[33])
						{
							T1Spouse.T1EFILE[66] = T1Client.Schedule3[61] * 0.5m;
						}
						else
						{
							T1Spouse.T1EFILE[66] = T1Client.T1[33];
						}
					}
					else
					{
						T1Spouse.T1EFILE[66] = 0m;
					}
				}
				else if (T1Client.Schedule3[61] <= 0m)
				{
					if (T1Client.Schedule3[21] * 0.5m < T1Client.T1[33])
					{
						T1Spouse.T1EFILE[66] = T1Client.Schedule3[21] * 0.5m;
					}
					else
					{
						T1Spouse.T1EFILE[66] = T1Client.T1[33];
					}
				}
				else if (T1Client.Schedule3.NCSum(61, 21) * 0.5m < T1Client.T1[33])
				{
					T1Spouse.T1EFILE[66] = T1Client.Schedule3.NCSum(61, 21) * 0.5m;
				}
				else
				{
					T1Spouse.T1EFILE[66] = T1Client.T1[33];
				}
			}
			else
			{
				T1Spouse.T1EFILE[66] = 0m;
			}
		}

		/// <summary>
		/// Builds the suffix shown after a slip amount. At 100 percent with a rate of 1 it is
		/// empty. Otherwise it shows the percent and original amount, adding the currency and rate
		/// when the rate is not 1.
		/// </summary>
		public static string CalcSlipIncome_PercentOf(T12012Client T1Spouse, decimal AOriginal, double AConversion, string ACurrency, decimal APercent, bool AOwnSlip, string SPercentOf)
		{
			string text;
			if (APercent == 100m && AConversion == 1.0)
			{
				text = "";
			}
			else if (AConversion == 1.0)
			{
				text = " (" + MathUtil.FormatCurr("0.0", APercent) + SPercentOf + MathUtil.FormatCurr("0.00", AOriginal) + ")";
			}
			else
			{
				// A currency code is given a leading space only when one is set, so an empty code
				// adds nothing.
				if (ACurrency != "")
				{
					ACurrency = " " + ACurrency;
				}
				text = ((!(APercent == 100m)) ? (" (" + MathUtil.FormatCurr("0.0", APercent) + SPercentOf + MathUtil.FormatCurr("0.00", AOriginal) + ACurrency + " * " + MathUtil.FormatFloat("0.0000####", Convert.ToDecimal(AConversion)) + ")") : (" (" + MathUtil.FormatCurr("0.00", AOriginal) + ACurrency + " * " + MathUtil.FormatFloat("0.0000####", Convert.ToDecimal(AConversion)) + ")"));
			}
			// The " **" marker is added only for a shared slip that belongs to the spouse: a
			// spouse exists, the percent is not 100 and AOwnSlip is false.
			if (T1Spouse != null && APercent != 100m && !AOwnSlip)
			{
				text += " **";
			}
			return text;
		}

		/// <summary>
		/// Turns a stored rate in ten-thousandths into a multiplier: 13250 gives 1.325. Zero gives
		/// 1 so an empty rate leaves amounts unchanged.
		/// </summary>
		public static double CalcSlipIncome_GetExchange(decimal Value)
		{
			double result;
			if (Value == 0m)
			{
				result = 1.0;
			}
			else
			{
				double num = Convert.ToDouble(Value / 10000m);
				result = num;
			}
			return result;
		}

		/// <summary>
		/// The gain type in B[0] picks the target table: 2 and 14, 3 and 10, and 4 and 13 share a
		/// table. Any other code does nothing. When CreateLink returns null, nothing is written.
		/// </summary>
		public static void CalcSlipIncome_CapGainsSlips_AssignIt(T12012Client Client, TSingleGroup CapGain, decimal Proceeds, decimal ACB, decimal Outlay, decimal Shares, ref TCounter ACount)
		{
			switch (Convert.ToInt16((TGainType)CapGain.B[0]))
			{
			case 1:
			{
				TSingleGroup link = T1TaxUtil.CreateLink((TPrimativeGroup)CapGain, Client.S3QSBCSTable);
				if (link != null)
				{
					link[1] = Shares;
					link.S[1] = CapGain.S[0];
					link[2] = CapGain[4];
					link[3] = Proceeds;
					link[4] = ACB;
					link[5] = Outlay;
				}
				break;
			}
			case 2:
			case 14:
			{
				TSingleGroup link = T1TaxUtil.CreateLink((TPrimativeGroup)CapGain, Client.S3QFPTable1);
				if (link != null)
				{
					link.S[1] = CapGain.S[0];
					link.S[2] = CapGain.S[1];
					link[1] = CapGain[4];
					link[2] = Proceeds;
					link[3] = ACB;
					link[4] = Outlay;
					// Field 4 of the linked row is marked Protected here and in the real estate
					// table.
					link.AndOrRF(4, ~default(FieldFlags), FieldFlags.Protected);
				}
				break;
			}
			case 3:
			case 10:
			{
				TSingleGroup link = T1TaxUtil.CreateLink((TPrimativeGroup)CapGain, Client.S3SharesTable);
				if (link != null)
				{
					link[1] = Shares;
					link.S[1] = CapGain.S[0];
					link.S[2] = CapGain.S[1];
					link[2] = CapGain[4];
					link[3] = Proceeds;
					link[4] = ACB;
					link[5] = Outlay;
				}
				break;
			}
			case 4:
			case 13:
			{
				TSingleGroup link = T1TaxUtil.CreateLink((TPrimativeGroup)CapGain, Client.S3RealEstateTable);
				if (link != null)
				{
					link.S[1] = CapGain.S[0];
					link.S[2] = CapGain.S[1];
					link[1] = CapGain[4];
					link[2] = Proceeds;
					link[3] = ACB;
					link[4] = Outlay;
					link.AndOrRF(4, ~default(FieldFlags), FieldFlags.Protected);
				}
				break;
			}
			case 5:
			{
				TSingleGroup link = T1TaxUtil.CreateLink((TPrimativeGroup)CapGain, Client.S3BondsTable);
				if (link != null)
				{
					link[1] = Shares;
					link[2] = CapGain[3];
					link.S[1] = CapGain.S[0];
					link[3] = CapGain[4];
					link[4] = Proceeds;
					link[5] = ACB;
					link[6] = Outlay;
				}
				break;
			}
			case 6:
			{
				TSingleGroup link = T1TaxUtil.CreateLink((TPrimativeGroup)CapGain, Client.S3MortgageTable);
				if (link != null)
				{
					link.S[1] = CapGain.S[0];
					link.S[2] = CapGain.S[1];
					link[1] = CapGain[4];
					link[2] = Proceeds;
					link[3] = ACB;
					link[4] = Outlay;
				}
				break;
			}
			case 7:
			{
				TSingleGroup link = T1TaxUtil.CreateLink((TPrimativeGroup)CapGain, Client.S3PersonalPropertyTable);
				if (link != null)
				{
					link.S[1] = CapGain.S[0];
					// Here field 1 is marked Protected instead of field 4.
					link.AndOrRF(1, ~default(FieldFlags), FieldFlags.Protected);
					link[1] = CapGain[4];
					link[2] = Proceeds;
					link[3] = ACB;
					link[4] = Outlay;
				}
				break;
			}
			case 8:
			{
				TSingleGroup link = T1TaxUtil.CreateLink((TPrimativeGroup)CapGain, Client.S3LPPTable);
				if (link != null)
				{
					link.S[1] = CapGain.S[0];
					link[1] = CapGain[4];
					link[2] = Proceeds;
					link[3] = ACB;
					link[4] = Outlay;
				}
				break;
			}
			case 9:
			{
				TSingleGroup link = T1TaxUtil.CreateLink((TPrimativeGroup)CapGain, Client.S3QFPTable2);
				if (link != null)
				{
					link.S[1] = CapGain.S[0];
					link.S[2] = CapGain.S[1];
					link[1] = CapGain[4];
					link[2] = Proceeds;
					link[3] = ACB;
					link[4] = Outlay;
				}
				break;
			}
			case 11:
			{
				TSingleGroup link = T1TaxUtil.CreateLink((TPrimativeGroup)CapGain, Client.T1170SharesTable);
				if (link != null)
				{
					// The T1170 tables start at field 0 and also take CapGain[32].
					link[0] = Shares;
					link.S[0] = CapGain.S[0];
					link[1] = CapGain[4];
					link[2] = Proceeds;
					link[3] = ACB;
					link[4] = Outlay;
					link[6] = CapGain[32];
				}
				break;
			}
			case 12:
			{
				TSingleGroup link = T1TaxUtil.CreateLink((TPrimativeGroup)CapGain, Client.T1170BondsTable);
				if (link != null)
				{
					link[0] = Shares;
					link[1] = CapGain[3];
					link.S[0] = CapGain.S[0];
					link[2] = CapGain[4];
					link[3] = Proceeds;
					link[4] = ACB;
					link[5] = Outlay;
					link[7] = CapGain[32];
				}
				break;
			}
			}
		}

		/// <summary>
		/// Uses the same type-to-table mapping as AssignIt. If a case changes in one method but not
		/// the other, a linked row is left behind after unassigning. The link is removed only when
		/// FindLinkSingle finds one.
		/// </summary>
		public static void CalcSlipIncome_CapGainsSlips_UnAssignIt(T12012Client Client, TSingleGroup CapGain)
		{
			int num = CapGain.B[0];
			switch (num)
			{
			case 1:
				if (CapGain.FindLinkSingle(Client.S3QSBCSTable) != null)
				{
					CapGain.RemoveLink(Client.S3QSBCSTable);
				}
				break;
			case 2:
			case 14:
				if (CapGain.FindLinkSingle(Client.S3QFPTable1) != null)
				{
					CapGain.RemoveLink(Client.S3QFPTable1);
				}
				break;
			case 3:
			case 10:
				if (CapGain.FindLinkSingle(Client.S3SharesTable) != null)
				{
					CapGain.RemoveLink(Client.S3SharesTable);
				}
				break;
			case 4:
			case 13:
				if (CapGain.FindLinkSingle(Client.S3RealEstateTable) != null)
				{
					CapGain.RemoveLink(Client.S3RealEstateTable);
				}
				break;
			case 5:
				if (CapGain.FindLinkSingle(Client.S3BondsTable) != null)
				{
					CapGain.RemoveLink(Client.S3BondsTable);
				}
				break;
			case 6:
				if (CapGain.FindLinkSingle(Client.S3MortgageTable) != null)
				{
					CapGain.RemoveLink(Client.S3MortgageTable);
				}
				break;
			case 7:
				if (CapGain.FindLinkSingle(Client.S3PersonalPropertyTable) != null)
				{
					CapGain.RemoveLink(Client.S3PersonalPropertyTable);
				}
				break;
			case 8:
				if (CapGain.FindLinkSingle(Client.S3LPPTable) != null)
				{
					CapGain.RemoveLink(Client.S3LPPTable);
				}
				break;
			case 9:
				if (CapGain.FindLinkSingle(Client.S3QFPTable2) != null)
				{
					CapGain.RemoveLink(Client.S3QFPTable2);
				}
				break;
			case 11:
				if (CapGain.FindLinkSingle(Client.T1170SharesTable) != null)
				{
					CapGain.RemoveLink(Client.T1170SharesTable);
				}
				break;
			case 12:
				if (CapGain.FindLinkSingle(Client.T1170BondsTable) != null)
				{
					CapGain.RemoveLink(Client.T1170BondsTable);
				}
				break;
			}
		}
	}
}
