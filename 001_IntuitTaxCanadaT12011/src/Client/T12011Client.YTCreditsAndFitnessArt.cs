/*
 * Computes a chain of credits for the YT479 form and passes the total on to the T1, and also
 * provides helpers that total per-dependant fitness, art and activity amounts. CalcYTCredits fills
 * its lines in a fixed order, because each credit is capped by the tax left after the credits
 * applied before it. It writes its results into the client's form structures instead of returning
 * them. The dependant helpers each loop over T1DependantTable and scale every dependant's amount
 * by a percentage.
 */
using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.Engine.Util;
using ProFileTL.Client;
using ProFileTL.Group;
using Intuit.Tax.Engine.Group;
using T1C = Intuit.Tax.Canada.T1;
using Intuit.Tax.Canada.T1.Client;

namespace Intuit.Tax.Canada.T12011.Client
{
	public partial class T12011Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder
	{
		/// <summary>
		/// When aMultipleJurisdictions is true, the total YT479[29] is added to the caller's
		/// line479 and T1[326] is left alone. Otherwise it is written to T1[326]. Many lines are
		/// kept only when T1.B[6] is 11 and are zeroed otherwise.
		/// </summary>
		public static void CalcYTCredits(T12011Client client, bool aMultipleJurisdictions, ref decimal line479)
		{
			if (client.T1.B[6] == 11)
			{
				// With [7] zero in the other branch, [9] reduces to [8] alone.
				client.YT479[7] = SumT5013Table(client, 19);
			}
			else
			{
				client.YT479[7] = decimal.Zero;
			}
			client.YT479[9] = client.YT479[7] + client.YT479[8];
			client.YT479[13] = ProvincialPoliticalContributionTaxCredit(client, client.YTCreditsPolitical, TaxConstants.YTPoliticalContributions, client.YT479[9], TaxConstants.YTPoliticalFirstLimit, TaxConstants.YTPoliticalSecondLimit, TaxConstants.YTPoliticalMaximium);
			// A positive T2203[6] switches each limit in this method to a YT428MJ line.
			if (client.T2203[6] > 0.0M)
			{
				client.YT479[17] = client.YT428MJ[52];
			}
			else
			{
				client.YT479[17] = client.T1[313];
			}
			// The credit is capped by the limit, so a credit of 500 against a limit of 300 gives
			// 300.
			client.YT479[14] = MathUtil.CFindMin(client.YT479[13], client.YT479[17]);
			if (client.T1.B[6] == 11)
			{
				client.YT479[41] = client.YT479.NCSum(31, 40);
			}
			else
			{
				client.YT479[41] = decimal.Zero;
			}
			if (client.T2203[6] > 0.0M)
			{
				client.YT479[32] = client.YT428MJ[52];
			}
			else
			{
				client.YT479[32] = client.YT428[21];
			}
			client.YT479[33] = client.YT479[14];
			// This is the tax left after the first credit, floored at zero. For example,
			// [41]=30000, [32]=40000 and [33]=300 give [34]=39700 and [35]=25000, which leaves
			// YTCredits[117] at 5000 unused.
			client.YT479[34] = MathUtil.CFindPos(client.YT479[32] - client.YT479[33]);
			client.YT479[35] = MathUtil.CFindMinList(client.YT479[41], client.YT479[34], 25000);
			client.YTCredits[115] = client.YT479[41];
			client.YTCredits[116] = client.YT479[35];
			client.YTCredits[117] = MathUtil.CFindPos(client.YTCredits[115] - client.YTCredits[116]);
			if (client.T2203[6] > 0.0M)
			{
				client.YT479[44] = client.YT428MJ[52];
			}
			else
			{
				client.YT479[44] = client.YT479[34];
			}
			client.YT479[45] = client.YT479[35];
			client.YT479[46] = MathUtil.CFindPos(client.YT479[44] - client.YT479[45]);
			decimal line413;
			// This branch also requires T1Info.B[28] to be 0.
			if (client.T1.B[6] == 11 && client.T1Info.B[28] == 0)
			{
				line413 = client.T5006.NCSum(23, 24);
				// The credit is 25% of the T5006 amounts, capped at 1250. For example, 4000 gives
				// 1000, and 6000 gives 1500, which is cut to 1250.
				client.YT479[43] = MathUtil.CFindMin(MathUtil.CDollar(line413 * 0.25M), 1250);
				client.YT479[15] = client.T5006[28];
				client.YT479[1] = client.YT479.NCSum(15, 43);
				client.T5006[32] = MathUtil.CFindPos(MathUtil.CFindMin((line413 * 0.25M) + client.T5006[28], 1250));
				// Writes the same value, the lesser of [1] and the tax left in [46], to both
				// T5006[35] and YT479[47].
				StructUtil.Assign2Values(client.T5006, 35, client.YT479, 47, MathUtil.CFindMin(client.YT479[1], client.YT479[46]));
				// Recomputes 25% without CDollar and adds [28], subtracts what was applied, then
				// subtracts YT479 [2], [5] and [16], flooring at zero each time.
				client.T5006[38] = MathUtil.CFindPos(MathUtil.CFindPos((client.T5006.NCSum(23, 24) * 0.25M) + client.T5006[28] - client.T5006[35]) - client.YT479.NCSum(2, 5, 16));
			}
			else
			{
				// Cleared so that values from an earlier run cannot reach YTCredits[118] and [119].
				client.YT479.ClearReals(43, 15, 1, 47);
			}
			client.YTCredits[118] = client.YT479[1];
			client.YTCredits[119] = client.YT479[47];
			client.YTCredits[120] = MathUtil.CFindPos(client.YTCredits[118] - client.YTCredits[119]);
			client.T1232[0] = (decimal)TaxConstants.TaxYear;
			// The two name fields are joined with one space.
			client.T1232.S[0] = string.Format("{0} {1}", client.T1Info.S[3], client.T1Info.S[4]);
			client.T1232.S[1] = client.T1Info.S[1];
			client.T1232.S[2] = client.T1Calc.S[4];
			client.T1232[11] = client.T1Info[7];
			client.T1232[2] = client.T1232[1];
			// The rates are percentages, so they are divided by 100 before CDollar.
			client.T1232[3] = MathUtil.CDollar(client.T1232[2] * TaxConstants.T1232Rate1 / 100.0M);
			client.T1232[5] = MathUtil.CDollar(client.T1232[4] * TaxConstants.T1232Rate2 / 100.0M);
			client.T1232[6] = client.T1232.NCSum(3, 5);
			client.T1232[9] = client.T1232.Sum(7, 8);
			if (client.T1.B[6] == 11)
			{
				client.T1232[10] = client.T1232.NCSum(6, 9);
			}
			else
			{
				client.T1232[10] = decimal.Zero;
			}
			client.YT479[3] = client.T1232[10];
			if (client.T1.B[6] == 11)
			{
				// Combines the T1232 result with the two capped credits [35] and [47].
				client.YT479[37] = client.YT479.NCSum(3, 35, 47);
			}
			else
			{
				client.YT479[37] = decimal.Zero;
			}
			// When YT432.B[1] is 0, [4] and [5] are cleared, so [6] and [8] come out at zero.
			if (client.YT432.B[1] > 0)
			{
				if (client.T2203[6] > 0.0M)
				{
					// This reads YT428MJ[39], not the [52] used for the earlier limits.
					client.YT432[4] = client.YT428MJ[39];
				}
				else
				{
					client.YT432[4] = client.YT428[21];
				}
				client.YT432[5] = client.YT479[37];
			}
			else
			{
				client.YT432.ClearReals(4, 5);
			}
			client.YT432[6] = MathUtil.CFindPos(client.YT432[4] - client.YT432[5]);
			client.YT432[7] = 95M;
			// 95% of the remainder, so 1000 gives 950.
			client.YT432[8] = MathUtil.CDollar(client.YT432[6] * client.YT432[7] / 100.0M);
			if (client.T1.B[6] == 11)
			{
				client.YT479[39] = client.YT432[8];
			}
			else
			{
				client.YT479[39] = decimal.Zero;
			}
			client.YT432[10] = client.YT432.NCSum(2, 8);
			client.T1[335] = client.YT432[2];
			client.T1[331] = client.YT432[10];
			// This total feeds either line479 or T1[326] below.
			client.YT479[29] = client.YT479.NCSum(14, 37, 39);
			if (aMultipleJurisdictions)
			{
				line479 += client.YT479[29];
			}
			else
			{
				client.T1[326] = client.YT479[29];
			}
		}

		/// <summary>
		/// Only dependants with a positive percentage in [14] count. When B[3] is 1 and [13] is at
		/// least 100, 509 is added before scaling. For example, 200 at 50% gives CDollar(709 ×
		/// 0.5).
		/// </summary>
		public static decimal CalculateOntarioActivityAmount(T12011Client client)
		{
			int i;
			decimal totalActivityAmount;
			totalActivityAmount = decimal.Zero;
			for (i = 0; i < client.T1DependantTable.GroupCount; i += 1)
			{
				decimal partPerYearForCredit;
				var dependant = client.T1DependantTable[i];
				partPerYearForCredit = dependant[14];
				if (partPerYearForCredit > 0)
				{
					if (dependant.B[3] == 1 && dependant[13] >= 100.0M)
					{
						totalActivityAmount = totalActivityAmount + MathUtil.CDollar((dependant[13] + 509) * MathUtil.CSafeDivide(partPerYearForCredit, 100.0M));
					}
					else
					{
						totalActivityAmount = totalActivityAmount + MathUtil.CDollar(dependant[13] * MathUtil.CSafeDivide(partPerYearForCredit, 100.0M));
					}
				}
			}
			return totalActivityAmount;
		}

		/// <summary>
		/// With doSpouse true, the share is 100 minus [12], so the two calls split each dependant's
		/// amount, for example 60 and 40. The same B[3] rule applies with 500 added to [11].
		/// </summary>
		public static decimal CalculateFitnessCredit(T12011Client client, bool doSpouse)
		{
			int i;
			decimal totalFitnessAmount;
			totalFitnessAmount = decimal.Zero;
			for (i = 0; i < client.T1DependantTable.GroupCount; i += 1)
			{
				decimal partPerYearForCredit;
				var dependant = client.T1DependantTable[i];
				if (!doSpouse)
				{
					partPerYearForCredit = dependant[12];
				}
				else
				{
					partPerYearForCredit = 100 - dependant[12];
				}
				if (partPerYearForCredit > 0)
				{
					if (dependant.B[3] == 1 && dependant[11] >= 100.0M)
					{
						totalFitnessAmount = totalFitnessAmount + MathUtil.CDollar((dependant[11] + 500) * MathUtil.CSafeDivide(partPerYearForCredit, 100.0M));
					}
					else
					{
						totalFitnessAmount = totalFitnessAmount + MathUtil.CDollar(dependant[11] * MathUtil.CSafeDivide(partPerYearForCredit, 100.0M));
					}
				}
			}
			return totalFitnessAmount;
		}

		/// <summary>
		/// Gives the share in [12] only, never the complement.
		/// </summary>
		public static decimal CalculateFitnessCredit(T12011Client client)
		{
			return CalculateFitnessCredit(client, false);
		}

		/// <summary>
		/// Works like CalculateFitnessCredit, but reads the amount from [60] and the percentage
		/// from [61].
		/// </summary>
		public static decimal CalculateArtCredit(T12011Client client, bool doSpouse)
		{
			int i;
			decimal partPerYearForCredit;
			decimal totalArtAmount;
			totalArtAmount = decimal.Zero;
			for (i = 0; i < client.T1DependantTable.GroupCount; i += 1)
			{
				var dependant = client.T1DependantTable[i];
				if (!doSpouse)
				{
					partPerYearForCredit = dependant[61];
				}
				else
				{
					partPerYearForCredit = 100 - dependant[61];
				}
				if (partPerYearForCredit > 0)
				{
					if (dependant.B[3] == 1 && dependant[60] >= 100.0M)
					{
						totalArtAmount = totalArtAmount + MathUtil.CDollar((dependant[60] + 500) * MathUtil.CSafeDivide(partPerYearForCredit, 100.0M));
					}
					else
					{
						totalArtAmount = totalArtAmount + MathUtil.CDollar(dependant[60] * MathUtil.CSafeDivide(partPerYearForCredit, 100.0M));
					}
				}
			}
			return totalArtAmount;
		}

		public static decimal CalculateArtCredit(T12011Client client)
		{
			return CalculateArtCredit(client, false);
		}
	}
}
