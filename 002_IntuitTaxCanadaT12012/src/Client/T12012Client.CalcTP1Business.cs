namespace Intuit.Tax.Canada.T12012.Client
{
	using Intuit.Tax.Engine.Group;
    using Intuit.Tax.ProfileSupport.Util;

	public partial class T12012Client :
		Tax.Canada.T1.Client.T1Client,
		ProFileTL.Client.IGPClient,
		ProFileTL.Client.IGPClient2,
		ProFileTL.Client.IGPClient4,
		ProFileTL.Client.IGPClientTaxConstants,
		ProFileTL.Client.IClientT1013Batch,
		ProFileTL.Client.IGPClientTP1XMLBuilder,
		ProFileTL.Client.IOnlineChanges
	{
		public static void CalcTP1Business(T12012Client T1Client, T12012Client T1Spouse)
		{
			// Business
			if (T1Client.TP1Calc.B[2] > 0) // Calculate Business?
			{
				// Do partnership calculations for rental.
				CalcTP1Business_ShareRentalInfo(T1Client, T1Spouse);
				// Part1 runs for each person before the totals loop below, which reads
				// rentalClient[13] and [23] and the T776 CCA class values.
				CalcTP1Business_CalcRentalPart1(T1Client);
				if (T1Spouse != null)
				{
					CalcTP1Business_CalcRentalPart1(T1Spouse);
				}
				// Running rental totals per person, passed by ref to Part2 for the copies whose
				// B[2] is above zero, so those copies see every other copy's result.
				decimal clientRentalTotal = 0.0m;
				decimal spouseRentalTotal = 0.0m;
				int copyCount = T1Client.TP128.CopyCount;
				for (int i = 0; i < copyCount; i++)
				{
					Tax.Engine.Group.TSingleGroup rentalForm = T1Client.TP128[i];
					Tax.Engine.Group.TSingleGroup rentalClient = T1Client.TP128Client[i];
					TExpandingGroup rentalOwners = T1Client.TP128Owners[i];
					if (rentalForm.B[2] == 0)
					{
						// These locals absorb whatever Part2 writes through its ref parameters, so
						// this first pass leaves the real running totals untouched.
						decimal ignoredClientTotal = 0.0m;
						decimal ignoredSpouseTotal = 0.0m;
						CalcTP1Business_CalcRentalPart2(T1Client, ref ignoredClientTotal, T1Spouse, ref ignoredSpouseTotal, i);
						// Owner row 0 is the client's share and row 1 the spouse's; a copy counts
						// toward a person's total only when that share is above zero.
						if (rentalOwners.GroupCount > 0 && ((Tax.Engine.Group.TSingleGroup)rentalOwners[0]).R[0] > decimal.Zero)
						{
							clientRentalTotal += rentalClient[23];
						}
						if (T1Spouse != null && rentalOwners.GroupCount > 0 && ((Tax.Engine.Group.TSingleGroup)rentalOwners[1]).R[0] > decimal.Zero)
						{
							spouseRentalTotal += T1Spouse.TP128Client[i][23];
						}
					}
					else
					{
						if (rentalOwners.GroupCount > 0 && ((Tax.Engine.Group.TSingleGroup)rentalOwners[0]).R[0] > decimal.Zero)
						{
							clientRentalTotal += rentalClient[13];
							TExpandingGroup ccaClasses = T1Client.T776CCAClass[i];
							for (int j = 0; j < ccaClasses.GroupCount; j++)
							{
								Tax.Engine.Group.TSingleGroup ccaClass = ccaClasses[j];
								// Classes whose column 0 equals 90 are left out of the client's
								// adjustments.
								if (ccaClass[0] != 90m)
								{
									// A negative column 29 is passed through CFindPos before being
									// subtracted.
									if (ccaClass[29] < decimal.Zero)
									{
										clientRentalTotal -= MathUtil.CFindPos(ccaClass[29]);
									}
									// When flag B[6] is 1, the CFindPos of column 31 is also
									// subtracted from the client total.
									if (ccaClass.B[6] == 1)
									{
										clientRentalTotal -= MathUtil.CFindPos(ccaClass[31]);
									}
								}
							}
						}
						if (T1Spouse != null && rentalOwners.GroupCount > 0 && ((Tax.Engine.Group.TSingleGroup)rentalOwners[1]).R[0] > decimal.Zero)
						{
							spouseRentalTotal += T1Spouse.TP128Client[i][13];
							TExpandingGroup ccaClasses = T1Spouse.T776CCAClass[i];
							for (int j = 0; j < ccaClasses.GroupCount; j++)
							{
								Tax.Engine.Group.TSingleGroup ccaClass = ccaClasses[j];
								// For the spouse, a class whose RF[33] has flag bit 1 or bit 8192
								// set contributes column 33. Otherwise a negative column 29 is
								// subtracted as it stands, which adds its absolute value to the
								// total.
								if ((ccaClass.RF[33] & 1) == 1 || (ccaClass.RF[33] & 8192) == 8192)
								{
									spouseRentalTotal -= ccaClass[33];
								}
								else if (ccaClass[29] < decimal.Zero)
								{
									spouseRentalTotal -= ccaClass[29];
								}
							}
						}
					}
				}
				// Column 2 of each person's RL15 table is added before the second pass, so the
				// Part2 calls below see rental amounts from both copies and slips.
				clientRentalTotal += SumRL15Table(T1Client, 2);
				if (T1Spouse != null)
				{
					spouseRentalTotal += SumRL15Table(T1Spouse, 2);
				}
				// Second pass. Only copies with B[2] above zero get the accumulated totals. The
				// first loop already handled the B[2] == 0 copies, so each copy goes through Part2
				// once.
				for (int k = 0; k < copyCount; k++)
				{
					if (T1Client.TP128[k].B[2] > 0)
					{
						CalcTP1Business_CalcRentalPart2(T1Client, ref clientRentalTotal, T1Spouse, ref spouseRentalTotal, k);
					}
				}
				CalcTP1Business_CalcRentalPart3(T1Client);
				if (T1Spouse != null)
				{
					CalcTP1Business_CalcRentalPart3(T1Spouse);
				}
				CalcTP1Business_CalcTP1086(T1Client);
				if (T1Spouse != null)
				{
					CalcTP1Business_CalcTP1086(T1Spouse);
				}
				// Summary runs once per person with the roles swapped, so each side is computed
				// with the other as partner; CalcRentalSummaryPart2 follows the same pattern.
				CalcTP1Business_CalcRentalSummary(T1Client, T1Spouse);
				if (T1Spouse != null)
				{
					CalcTP1Business_CalcRentalSummary(T1Spouse, T1Client);
				}
				CalcRentalSummaryPart2(T1Client, T1Spouse);
				if (T1Spouse != null)
				{
					CalcRentalSummaryPart2(T1Spouse, T1Client);
				}
				CalcTP1Business_CalcTP128Comparative(T1Client);
				if (T1Spouse != null)
				{
					CalcTP1Business_CalcTP128Comparative(T1Spouse);
				}
				// Rental
				T1Client.TP1.AssignR(24, T1Client.T1, 31, T1Client.TP1PartnerRentaladdress.SumSlips(0) + T1Client.TP1RentalAddress.SumSlips(0));
				T1Client.TP1.AssignR(25, T1Client.T1, 32, T1Client.TP1Rental[4]);
				if (T1Spouse != null)
				{
					T1Spouse.TP1.AssignR(24, T1Spouse.T1, 31, T1Spouse.TP1PartnerRentaladdress.SumSlips(0) + T1Spouse.TP1RentalAddress.SumSlips(0));
					T1Spouse.TP1.AssignR(25, T1Spouse.T1, 32, T1Spouse.TP1Rental[4]);
				}
				// copyCount is reused for each business form, taken from the client's group; the
				// spouse's groups are indexed by the same number.
				copyCount = T1Client.T2125.CopyCount;
				for (int l = 0; l < copyCount; l++)
				{
					if (T1Spouse != null)
					{
						// The spouse is passed as the primary person, with the client second, when
						// the spouse's owner row 0 holds 100, the spouse copy's CombinationChanges
						// has bit 64 set, or that copy links to an entry in the spouse's
						// T5013Table. The continue skips the default call, so each copy is
						// calculated once.
						if (((Tax.Engine.Group.TSingleGroup)T1Spouse.T2125Owners[l][0]).R[0] == 100m || (T1Spouse.T2125.CombinationChanges(l) & 64) != 0 || ((Tax.Engine.Group.TPrimativeGroup)T1Spouse.T2125[l]).FindLinkSingle(T1Spouse.T5013Table) != null)
						{
							CalcTP1Business_CalcTP_80(T1Client, T1Spouse, T1Spouse, T1Client, l);
							continue;
						}
					}
					CalcTP1Business_CalcTP_80(T1Client, T1Spouse, T1Client, T1Spouse, l);
				}
				CalcTP1Business_CalcTP_80Comparative(T1Client);
				if (T1Spouse != null)
				{
					CalcTP1Business_CalcTP_80Comparative(T1Spouse);
				}
				// Fishing copies use the same role choice as business copies above.
				copyCount = T1Client.T2121.CopyCount;
				for (int m = 0; m < copyCount; m++)
				{
					if (T1Spouse != null)
					{
						if (((Tax.Engine.Group.TSingleGroup)T1Spouse.T2121Owners[m][0]).R[0] == 100m || (T1Spouse.T2121.CombinationChanges(m) & 64) != 0 || ((Tax.Engine.Group.TPrimativeGroup)T1Spouse.T2121[m]).FindLinkSingle(T1Spouse.T5013Table) != null)
						{
							CalcTP1Business_CalcTP1Fishing(T1Client, T1Spouse, T1Spouse, T1Client, m);
							continue;
						}
					}
					CalcTP1Business_CalcTP1Fishing(T1Client, T1Spouse, T1Client, T1Spouse, m);
				}
				CalcTP1Business_CalcTP1FishingComparative(T1Client);
				if (T1Spouse != null)
				{
					CalcTP1Business_CalcTP1FishingComparative(T1Spouse);
				}
				// Farming copies use the same role choice again, then the comparative pass below
				// reads the farming results.
				copyCount = T1Client.T2042.CopyCount;
				for (int n = 0; n < copyCount; n++)
				{
					if (T1Spouse != null)
					{
						if (((Tax.Engine.Group.TSingleGroup)T1Spouse.T2042Owners[n][0]).R[0] == 100m || (T1Spouse.T2042.CombinationChanges(n) & 64) != 0 || ((Tax.Engine.Group.TPrimativeGroup)T1Spouse.T2042[n]).FindLinkSingle(T1Spouse.T5013Table) != null)
						{
							CalcTP1Business_CalcTP1Farming(T1Client, T1Spouse, T1Spouse, T1Client, n);
							continue;
						}
					}
					CalcTP1Business_CalcTP1Farming(T1Client, T1Spouse, T1Client, T1Spouse, n);
				}
				CalcTP1Business_CalcTP1FarmingComparative(T1Client);
				if (T1Spouse != null)
				{
					CalcTP1Business_CalcTP1FarmingComparative(T1Spouse);
				}
				decimal cecTotal = 0.0m;
				for (int cecIndex = T1Client.T1164CEC.CopyCount - 1; cecIndex >= 0; cecIndex--)
				{
					cecTotal += T1Client.T1164CEC[cecIndex].R[33];
				}
				for (int farmingIndex = T1Client.TP1FarmingCEC.CopyCount - 1; farmingIndex >= 0; farmingIndex--)
				{
					cecTotal += T1Client.TP1FarmingCEC[farmingIndex].R[33];
				}
				for (int fishingIndex = T1Client.TP1FishingCEC.CopyCount - 1; fishingIndex >= 0; fishingIndex--)
				{
					cecTotal += T1Client.TP1FishingCEC[fishingIndex].R[33];
				}
				decimal rl16Total = 0.0m;
				for (int slipIndex = 0; slipIndex < T1Client.RL16Table.GroupCount; slipIndex++)
				{
					Tax.Engine.Group.TSingleGroup rl16Slip = T1Client.RL16Table[slipIndex];
					// Each RL16 slip contributes (column 40 + column 41) times column 6 as a
					// percentage, and also times column 17 / 10000 when column 17 is above zero.
					// For example, 1000 + 500 at 50 and 2500 gives 1500 × 0.5 × 0.25 = 187.5
					// before CDollar, or 750 without column 17.
					if (rl16Slip[17] > decimal.Zero)
					{
						rl16Total += Tax.ProfileSupport.Util.MathUtil.CDollar((rl16Slip[40] + rl16Slip[41]) * (rl16Slip[6] / 100m) * (rl16Slip[17] / 10000.00m));
					}
					else
					{
						rl16Total += Tax.ProfileSupport.Util.MathUtil.CDollar((rl16Slip[40] + rl16Slip[41]) * (rl16Slip[6] / 100m));
					}
				}
				// Only the CEC sum goes through CDollar here, while each RL16 term has already
				// been through CDollar. SumT5013Table reads column 62.
				T1Client.TP1ScheduleG[49] = Tax.ProfileSupport.Util.MathUtil.CDollar(cecTotal) + SumT5013Table(T1Client, 62) + rl16Total;
				if (T1Spouse != null)
				{
					// cecTotal is reset because the client's sum is still held in it; the spouse
					// side repeats the same three sources and RL16 rule.
					cecTotal = 0m;
					for (int cecIndex = T1Spouse.T1164CEC.CopyCount - 1; cecIndex >= 0; cecIndex--)
					{
						cecTotal += T1Spouse.T1164CEC[cecIndex].R[33];
					}
					for (int farmingIndex = T1Spouse.TP1FarmingCEC.CopyCount - 1; farmingIndex >= 0; farmingIndex--)
					{
						cecTotal += T1Spouse.TP1FarmingCEC[farmingIndex].R[33];
					}
					for (int fishingIndex = T1Spouse.TP1FishingCEC.CopyCount - 1; fishingIndex >= 0; fishingIndex--)
					{
						cecTotal += T1Spouse.TP1FishingCEC[fishingIndex].R[33];
					}
					decimal spouseRl16Total = 0.0m;
					for (int slipIndex = 0; slipIndex < T1Spouse.RL16Table.GroupCount; slipIndex++)
					{
						Tax.Engine.Group.TSingleGroup rl16Slip = T1Spouse.RL16Table[slipIndex];
						if (rl16Slip[17] > decimal.Zero)
						{
							spouseRl16Total += Tax.ProfileSupport.Util.MathUtil.CDollar((rl16Slip[40] + rl16Slip[41]) * (rl16Slip[6] / 100m) * (rl16Slip[17] / 10000.00m));
						}
						else
						{
							spouseRl16Total += Tax.ProfileSupport.Util.MathUtil.CDollar((rl16Slip[40] + rl16Slip[41]) * (rl16Slip[6] / 100m));
						}
					}
					T1Spouse.TP1ScheduleG[49] = Tax.ProfileSupport.Util.MathUtil.CDollar(cecTotal) + SumT5013Table(T1Spouse, 62) + spouseRl16Total;
				}
			}
		}

		/// <summary>
		/// Row 0 of each farming comparative receives the rounded current-year figures, and rows 1
		/// to 4 are recomputed from values already in them. The first row holding data sets row 0's
		/// B[0] flag. The client's TP1Farming, owners, client and comparative groups are indexed by
		/// the comparative's copy index, so those groups must have at least as many copies.
		/// </summary>
		public static void CalcTP1Business_CalcTP1FarmingComparative(T12012Client T1Client)
		{
			int copyCount = T1Client.TP1FarmingComparative5Year.CopyCount;
			for (int i = 0; i < copyCount; i++)
			{
				TExpandingGroup comparative = T1Client.TP1FarmingComparative5Year[i];
				Tax.Engine.Group.TSingleGroup farming = T1Client.TP1Farming[i];
				TExpandingGroup owners = T1Client.TP1FarmingOwners[i];
				Tax.Engine.Group.TSingleGroup farmingClient = T1Client.TP1FarmingClient[i];
				Tax.Engine.Group.TSingleGroup comparativeForm = T1Client.TP1FarmingComparative[i];
				// CheckGroup(0) is called before the casts on comparative[0] below, as
				// CheckGroup(j) is for each of rows 1 to 4.
				comparative.CheckGroup(0);
				// The license flag only changes the English and French titles; the four history
				// rows are filled either way.
				if (T1Client.T1License.B[0] == 0)
				{
					comparativeForm.S[0] = "TPFarming - 3 Year Comparative";
					comparativeForm.S[1] = "TP1Agricole - Comparatif 3 années";
				}
				else
				{
					comparativeForm.S[0] = "TP1Farming - 5 Year Comparative";
					comparativeForm.S[1] = "TP1Agricole - Comparatif 5 années";
				}
				// Row 0's R[0..8] take farming[10..18], and R[10..21] take farming[20..31], so row
				// 0 never receives farming[19] or a value at R[9]. The remaining indexes are
				// mapped one by one, and R[63] is farming[108] + farming[92].
				for (int j = 0; j <= 8; j++)
				{
					((Tax.Engine.Group.TSingleGroup)comparative[0]).R[j] = MathUtil.CRound(farming[j + 10]);
				}
				for (int j = 10; j <= 21; j++)
				{
					((Tax.Engine.Group.TSingleGroup)comparative[0]).R[j] = MathUtil.CRound(farming[j + 10]);
				}
				((Tax.Engine.Group.TSingleGroup)comparative[0]).R[22] = MathUtil.CRound(farming[33]);
				((Tax.Engine.Group.TSingleGroup)comparative[0]).R[23] = MathUtil.CRound(farming[32]);
				((Tax.Engine.Group.TSingleGroup)comparative[0]).R[24] = MathUtil.CRound(farming[34]);
				((Tax.Engine.Group.TSingleGroup)comparative[0]).R[25] = MathUtil.CRound(farming[38]);
				((Tax.Engine.Group.TSingleGroup)comparative[0]).R[26] = MathUtil.CRound(farming[39]);
				((Tax.Engine.Group.TSingleGroup)comparative[0]).R[27] = MathUtil.CRound(farming[40]);
				((Tax.Engine.Group.TSingleGroup)comparative[0]).R[28] = MathUtil.CRound(farming[41]);
				((Tax.Engine.Group.TSingleGroup)comparative[0]).R[29] = MathUtil.CRound(farming[35]);
				((Tax.Engine.Group.TSingleGroup)comparative[0]).R[30] = MathUtil.CRound(farming[36]);
				((Tax.Engine.Group.TSingleGroup)comparative[0]).R[31] = MathUtil.CRound(farming[37]);
				((Tax.Engine.Group.TSingleGroup)comparative[0]).R[32] = MathUtil.CRound(farming[42]);
				((Tax.Engine.Group.TSingleGroup)comparative[0]).R[33] = MathUtil.CRound(farming[43]);
				((Tax.Engine.Group.TSingleGroup)comparative[0]).R[34] = MathUtil.CRound(farming[47]);
				((Tax.Engine.Group.TSingleGroup)comparative[0]).R[35] = MathUtil.CRound(farming[63]);
				((Tax.Engine.Group.TSingleGroup)comparative[0]).R[36] = MathUtil.CRound(farming[66]);
				((Tax.Engine.Group.TSingleGroup)comparative[0]).R[37] = MathUtil.CRound(farming[67]);
				((Tax.Engine.Group.TSingleGroup)comparative[0]).R[38] = MathUtil.CRound(farming[62]);
				((Tax.Engine.Group.TSingleGroup)comparative[0]).R[39] = MathUtil.CRound(farming[65]);
				((Tax.Engine.Group.TSingleGroup)comparative[0]).R[40] = MathUtil.CRound(farming[69]);
				((Tax.Engine.Group.TSingleGroup)comparative[0]).R[41] = MathUtil.CRound(farming[50]);
				((Tax.Engine.Group.TSingleGroup)comparative[0]).R[42] = MathUtil.CRound(farming[49]);
				((Tax.Engine.Group.TSingleGroup)comparative[0]).R[43] = MathUtil.CRound(farming[45]);
				((Tax.Engine.Group.TSingleGroup)comparative[0]).R[44] = MathUtil.CRound(farming[46]);
				((Tax.Engine.Group.TSingleGroup)comparative[0]).R[45] = MathUtil.CRound(farming[48]);
				((Tax.Engine.Group.TSingleGroup)comparative[0]).R[46] = MathUtil.CRound(farming[60]);
				((Tax.Engine.Group.TSingleGroup)comparative[0]).R[47] = MathUtil.CRound(farming[61]);
				((Tax.Engine.Group.TSingleGroup)comparative[0]).R[48] = MathUtil.CRound(farming[64]);
				((Tax.Engine.Group.TSingleGroup)comparative[0]).R[49] = MathUtil.CRound(farming[68]);
				((Tax.Engine.Group.TSingleGroup)comparative[0]).R[50] = MathUtil.CRound(farming[51]);
				((Tax.Engine.Group.TSingleGroup)comparative[0]).R[51] = MathUtil.CRound(farming[52]);
				((Tax.Engine.Group.TSingleGroup)comparative[0]).R[52] = MathUtil.CRound(farming[54]);
				((Tax.Engine.Group.TSingleGroup)comparative[0]).R[53] = MathUtil.CRound(farming[55]);
				((Tax.Engine.Group.TSingleGroup)comparative[0]).R[54] = MathUtil.CRound(farming[56]);
				((Tax.Engine.Group.TSingleGroup)comparative[0]).R[55] = MathUtil.CRound(farming[57]);
				((Tax.Engine.Group.TSingleGroup)comparative[0]).R[56] = MathUtil.CRound(farming[58]);
				((Tax.Engine.Group.TSingleGroup)comparative[0]).R[57] = MathUtil.CRound(farming[124]);
				((Tax.Engine.Group.TSingleGroup)comparative[0]).R[58] = MathUtil.CRound(farming[59]);
				((Tax.Engine.Group.TSingleGroup)comparative[0]).R[59] = MathUtil.CRound(farming[71]);
				((Tax.Engine.Group.TSingleGroup)comparative[0]).R[60] = MathUtil.CRound(farming[70]);
				((Tax.Engine.Group.TSingleGroup)comparative[0]).R[61] = MathUtil.CRound(farming[6]);
				((Tax.Engine.Group.TSingleGroup)comparative[0]).R[62] = MathUtil.CRound(farming[74]);
				((Tax.Engine.Group.TSingleGroup)comparative[0]).R[63] = MathUtil.CRound(farming[108] + farming[92]);
				((Tax.Engine.Group.TSingleGroup)comparative[0]).R[64] = MathUtil.CRound(farming[75]);
				((Tax.Engine.Group.TSingleGroup)comparative[0]).R[65] = MathUtil.CRound(farming[76]);
				((Tax.Engine.Group.TSingleGroup)comparative[0]).R[66] = MathUtil.CRound(farming[77]);
				((Tax.Engine.Group.TSingleGroup)comparative[0]).R[67] = MathUtil.CRound(farming[78]);
				((Tax.Engine.Group.TSingleGroup)comparative[0]).R[68] = MathUtil.CRound(farming[79]);
				((Tax.Engine.Group.TSingleGroup)comparative[0]).R[69] = MathUtil.CRound(((Tax.Engine.Group.TSingleGroup)owners[0]).R[0]);
				((Tax.Engine.Group.TSingleGroup)comparative[0]).R[70] = MathUtil.CRound(((Tax.Engine.Group.TSingleGroup)owners[0]).R[1]);
				((Tax.Engine.Group.TSingleGroup)comparative[0]).R[78] = MathUtil.CRound(farmingClient[10]);
				((Tax.Engine.Group.TSingleGroup)comparative[0]).R[71] = MathUtil.CRound(farmingClient[12]);
				((Tax.Engine.Group.TSingleGroup)comparative[0]).R[72] = MathUtil.CRound(farmingClient[14]);
				((Tax.Engine.Group.TSingleGroup)comparative[0]).R[74] = MathUtil.CRound(farmingClient[16]);
				((Tax.Engine.Group.TSingleGroup)comparative[0]).R[75] = MathUtil.CRound(farming[103]);
				((Tax.Engine.Group.TSingleGroup)comparative[0]).R[76] = MathUtil.CRound(farming[104]);
				((Tax.Engine.Group.TSingleGroup)comparative[0]).R[77] = MathUtil.CRound(farming[105]);
				// For each history row, R[33] sums R[0..8] and R[10..32], leaving out R[9]; R[64]
				// sums R[34..63]; and R[65] is their difference. R[70] hands R[68] × R[69] with
				// divisor 100 to CSafeDivide; for example, 20000 and 50 give a product of
				// 1,000,000.
				for (int j = 1; j <= 4; j++)
				{
					comparative.CheckGroup(j);
					((Tax.Engine.Group.TSingleGroup)comparative[j]).R[33] = ((Tax.Engine.Group.TSingleGroup)comparative[j]).Sum(0, 8) + ((Tax.Engine.Group.TSingleGroup)comparative[j]).Sum(10, 32);
					((Tax.Engine.Group.TSingleGroup)comparative[j]).R[64] = ((Tax.Engine.Group.TSingleGroup)comparative[j]).Sum(34, 63);
					((Tax.Engine.Group.TSingleGroup)comparative[j]).R[65] = ((Tax.Engine.Group.TSingleGroup)comparative[j]).R[33] - ((Tax.Engine.Group.TSingleGroup)comparative[j]).R[64];
					((Tax.Engine.Group.TSingleGroup)comparative[j]).R[68] = ((Tax.Engine.Group.TSingleGroup)comparative[j]).NCSum(new int[]
					{
						65,
						66,
						67
					});
					((Tax.Engine.Group.TSingleGroup)comparative[j]).R[70] = MathUtil.CSafeDivide(((Tax.Engine.Group.TSingleGroup)comparative[j]).R[68] * ((Tax.Engine.Group.TSingleGroup)comparative[j]).R[69], 100m);
					// Only rows 3 and 4 add R[73] into R[74]. Rows 1 and 2 leave it out.
					if (j > 2)
					{
						((Tax.Engine.Group.TSingleGroup)comparative[j]).R[74] = ((Tax.Engine.Group.TSingleGroup)comparative[j]).R[70] + ((Tax.Engine.Group.TSingleGroup)comparative[j]).R[78] - ((Tax.Engine.Group.TSingleGroup)comparative[j]).R[71] - ((Tax.Engine.Group.TSingleGroup)comparative[j]).R[72] + ((Tax.Engine.Group.TSingleGroup)comparative[j]).R[73];
					}
					else
					{
						((Tax.Engine.Group.TSingleGroup)comparative[j]).R[74] = ((Tax.Engine.Group.TSingleGroup)comparative[j]).R[70] + ((Tax.Engine.Group.TSingleGroup)comparative[j]).R[78] - ((Tax.Engine.Group.TSingleGroup)comparative[j]).R[71] - ((Tax.Engine.Group.TSingleGroup)comparative[j]).R[72];
					}
				}
				// A row counts as having data when its R[33] or R[64] is non-zero. The check reads
				// rows 1 to 4 only, after they have been recomputed.
				bool hasData = false;
				for (int j = 1; j <= 4; j++)
				{
					if (((Tax.Engine.Group.TSingleGroup)comparative[j]).R[33] != decimal.Zero || ((Tax.Engine.Group.TSingleGroup)comparative[j]).R[64] != decimal.Zero)
					{
						hasData = true;
						break;
					}
				}
				if (hasData)
				{
					((Tax.Engine.Group.TSingleGroup)comparative[0]).B[0] = 1;
				}
				else
				{
					((Tax.Engine.Group.TSingleGroup)comparative[0]).B[0] = 0;
				}
			}
		}

		public static void CalcTP1LM53(T12012Client Client)
		{
			Client.TP1LM53[0] = T12012Client.TaxConstants.TaxYear;
			Client.TP1LM53.S[0] = Client.T1Info.S[1];
			Client.TP1LM53.S[1] = Client.T1Info.S[4];
			Client.TP1LM53.S[2] = Client.T1Info.S[3];
			Client.TP1LM53.S[3] = GetClientAddress(Client, false);
			Client.TP1LM53.S[4] = Client.T1Info.S[10];
			Client.TP1LM53.S[5] = Client.T1Info.S[11];
			Client.TP1LM53[3] = Client.RL29Summary[0];
			Client.TP1LM53[1] = MathUtil.CMulDiv(Client.TP1LM53[3], Client.TP1LM53[2], 100m);
			Client.TP1LM53[7] = Client.TP1LM53.NCSum(new int[]
			{
				4,
				5,
				6
			});
			Client.TP1LM53[8] = MathUtil.CFindPos(Client.TP1LM53[3] - Client.TP1LM53[7]);
			Client.TP1LM53[9] = MathUtil.CFindPos(100m - Client.TP1LM53[2]);
			Client.TP1LM53[10] = MathUtil.CMulDiv(Client.TP1LM53[8], Client.TP1LM53[9], 100m);
		}
	}
}
