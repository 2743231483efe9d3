/*
 * Computes Quebec (TP1) business, rental, fishing and farming figures for a client and an optional
 * spouse. CalcTP1Business is the entry point and runs a fixed sequence. Rental income is totalled
 * first, because the second rental pass takes those totals by reference. Each business, fishing
 * and farming copy is then calculated, with the spouse's return treated as primary when the spouse
 * is the owner. The per-year comparatives are filled next, and the schedule G total is built from
 * CEC tables, T5013 slips and RL16 slips. CalcTP1Business_CalcTP1FarmingComparative copies the
 * current farming copy into row 0 of its comparative group and recomputes totals for rows 1 to 4.
 */
using ProFileTL.Client;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.ProfileSupport.Util;
using ProFileTL.Group;

namespace Intuit.Tax.Canada.T12011.Client
{
	public partial class T12011Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder
	{
		/// <summary>
		/// Works per farming copy x, with TP1Farming, TP1FarmingOwners, TP1FarmingClient and
		/// TP1FarmingComparative read at the same index. All of these must have at least as many
		/// copies as TP1FarmingComparative5Year.
		/// </summary>
		public static void CalcTP1Business_CalcTP1FarmingComparative(T12011Client T1Client)
		{
			for (int x = 0; x < T1Client.TP1FarmingComparative5Year.CopyCount; x++)
			{
				TExpandingGroup comparative5Year = T1Client.TP1FarmingComparative5Year[x];

				TSingleGroup farming = T1Client.TP1Farming[x];

				TExpandingGroup owners = T1Client.TP1FarmingOwners[x];

				TSingleGroup farmingClient = T1Client.TP1FarmingClient[x];

				TSingleGroup comparative = T1Client.TP1FarmingComparative[x];

				// Row 0 must exist before it is written. Rows 1 to 4 are created in the loop
				// further down.
				comparative5Year.CheckGroup(0);

				// The heading switches between the 3-year and 5-year titles, depending on
				// T1License.B[0].
				if (T1Client.T1License.B[0] == 0)
				{
					comparative.S[0] = "TPFarming - 3 Year Comparative";
					comparative.S[1] = "TP1Agricole - Comparatif 3 années";
				}
				else
				{
					comparative.S[0] = "TP1Farming - 5 Year Comparative";
					comparative.S[1] = "TP1Agricole - Comparatif 5 années";
				}

				// Rows 0 to 8 take farming fields 10 to 18. Index 9 is skipped here and is also
				// left out of the R[33] sum below.
				for (int i = 0; i <= 8; i++)
				{
					comparative5Year[0].R[i] = MathUtil.CRound(farming[i + 10]);
				}

				// Rows 10 to 21 take farming fields 20 to 31, so the offset stays at +10.
				for (int j = 10; j <= 21; j++)
				{
					comparative5Year[0].R[j] = MathUtil.CRound(farming[j + 10]);
				}

				// From here on the mapping is not sequential, and each comparative row names its
				// farming field directly. Reordering these lines does not change the result,
				// because each row is assigned only once.
				comparative5Year[0].R[22] = MathUtil.CRound(farming[33]);
				comparative5Year[0].R[23] = MathUtil.CRound(farming[32]);
				comparative5Year[0].R[24] = MathUtil.CRound(farming[34]);
				comparative5Year[0].R[25] = MathUtil.CRound(farming[38]);
				comparative5Year[0].R[TPF1YStringLengthMax] = MathUtil.CRound(farming[39]);
				comparative5Year[0].R[27] = MathUtil.CRound(farming[40]);
				comparative5Year[0].R[28] = MathUtil.CRound(farming[41]);
				comparative5Year[0].R[29] = MathUtil.CRound(farming[35]);
				comparative5Year[0].R[30] = MathUtil.CRound(farming[36]);
				comparative5Year[0].R[31] = MathUtil.CRound(farming[37]);
				comparative5Year[0].R[32] = MathUtil.CRound(farming[42]);
				comparative5Year[0].R[33] = MathUtil.CRound(farming[43]);
				comparative5Year[0].R[34] = MathUtil.CRound(farming[47]);
				comparative5Year[0].R[35] = MathUtil.CRound(farming[63]);
				comparative5Year[0].R[36] = MathUtil.CRound(farming[66]);
				comparative5Year[0].R[37] = MathUtil.CRound(farming[67]);
				comparative5Year[0].R[38] = MathUtil.CRound(farming[62]);
				comparative5Year[0].R[39] = MathUtil.CRound(farming[65]);
				comparative5Year[0].R[40] = MathUtil.CRound(farming[69]);
				comparative5Year[0].R[41] = MathUtil.CRound(farming[50]);
				comparative5Year[0].R[42] = MathUtil.CRound(farming[49]);
				comparative5Year[0].R[43] = MathUtil.CRound(farming[45]);
				comparative5Year[0].R[44] = MathUtil.CRound(farming[46]);
				comparative5Year[0].R[45] = MathUtil.CRound(farming[48]);
				comparative5Year[0].R[46] = MathUtil.CRound(farming[60]);
				comparative5Year[0].R[47] = MathUtil.CRound(farming[61]);
				comparative5Year[0].R[48] = MathUtil.CRound(farming[64]);
				comparative5Year[0].R[49] = MathUtil.CRound(farming[68]);
				comparative5Year[0].R[50] = MathUtil.CRound(farming[51]);
				comparative5Year[0].R[51] = MathUtil.CRound(farming[52]);
				comparative5Year[0].R[52] = MathUtil.CRound(farming[54]);
				comparative5Year[0].R[53] = MathUtil.CRound(farming[55]);
				comparative5Year[0].R[54] = MathUtil.CRound(farming[56]);
				comparative5Year[0].R[55] = MathUtil.CRound(farming[57]);
				comparative5Year[0].R[56] = MathUtil.CRound(farming[58]);
				comparative5Year[0].R[57] = MathUtil.CRound(farming[124]);
				comparative5Year[0].R[58] = MathUtil.CRound(farming[59]);
				comparative5Year[0].R[59] = MathUtil.CRound(farming[71]);
				comparative5Year[0].R[60] = MathUtil.CRound(farming[70]);
				comparative5Year[0].R[61] = MathUtil.CRound(farming[6]);
				comparative5Year[0].R[62] = MathUtil.CRound(farming[74]);
				// Row 63 is the sum of two farming fields. It is rounded once, after adding.
				comparative5Year[0].R[63] = MathUtil.CRound(farming[108] + farming[92]);
				comparative5Year[0].R[64] = MathUtil.CRound(farming[75]);
				comparative5Year[0].R[65] = MathUtil.CRound(farming[76]);
				comparative5Year[0].R[66] = MathUtil.CRound(farming[77]);
				comparative5Year[0].R[67] = MathUtil.CRound(farming[78]);
				comparative5Year[0].R[68] = MathUtil.CRound(farming[79]);
				// Rows 69 and 70 come from the first owner's values, owners[0].R[0] and
				// owners[0].R[1].
				comparative5Year[0].R[69] = MathUtil.CRound((owners[0].R[0]));
				comparative5Year[0].R[70] = MathUtil.CRound((owners[0].R[1]));
				// Rows 78, 71, 72 and 74 come from the client-side farming group. Row 73 gets no
				// value for row 0.
				comparative5Year[0].R[78] = MathUtil.CRound((farmingClient[10]));
				comparative5Year[0].R[71] = MathUtil.CRound((farmingClient[12]));
				comparative5Year[0].R[72] = MathUtil.CRound((farmingClient[14]));
				comparative5Year[0].R[74] = MathUtil.CRound((farmingClient[16]));
				comparative5Year[0].R[75] = MathUtil.CRound(farming[103]);
				comparative5Year[0].R[76] = MathUtil.CRound(farming[104]);
				comparative5Year[0].R[77] = MathUtil.CRound(farming[105]);

				// Rows 1 to 4 hold only entered amounts, so their totals are recomputed on each
				// call rather than copied.
				for (int k = 1; k <= 4; k++)
				{
					comparative5Year.CheckGroup(k);
					// R[33] adds rows 0 to 8 and 10 to 32, which skips index 9. For example, if
					// rows 0 to 8 sum to 5000 and rows 10 to 32 sum to 1200, R[33] is 6200.
					comparative5Year[k].R[33] = comparative5Year[k].Sum(0, 8) + comparative5Year[k].Sum(10, 32);
					comparative5Year[k].R[64] = comparative5Year[k].Sum(34, 63);
					// R[65] is R[33] minus R[64]. R[68] then adds R[65], R[66] and R[67].
					comparative5Year[k].R[65] = comparative5Year[k].R[33] - comparative5Year[k].R[64];
					comparative5Year[k].R[68] = comparative5Year[k].NCSum(new int[]
					{
						65,
						66,
						67
					});

					// R[70] is R[68] scaled by the percentage in R[69]. For example, 20000 × 50 /
					// 100 gives 10000. CSafeDivide guards the division.
					comparative5Year[k].R[70] = MathUtil.CSafeDivide(comparative5Year[k].R[68] * comparative5Year[k].R[69], 100);

					// Only rows 3 and 4 add R[73] into R[74]. Rows 1 and 2 use the same formula
					// without it.
					if (k > 2)
					{
						comparative5Year[k].R[74] = comparative5Year[k].R[70] + comparative5Year[k].R[78] - comparative5Year[k].R[71] - comparative5Year[k].R[72] + comparative5Year[k].R[73];
					}
					else
					{
						comparative5Year[k].R[74] = comparative5Year[k].R[70] + comparative5Year[k].R[78] - comparative5Year[k].R[71] - comparative5Year[k].R[72];
					}
				}

				// Row 0's B[0] is set to 1 when any of rows 1 to 4 has a nonzero R[33] or R[64].
				// Otherwise it is 0.
				bool flag = false;

				for (int k= 1; k <=4; k++)
				{
					if (comparative5Year[k].R[33] != 0 || comparative5Year[k].R[64] != 0)
					{
						flag = true;
						break;
					}
				}

				if (flag)
				{
					comparative5Year[0].B[0] = 1;
				}
				else
				{
					comparative5Year[0].B[0] = 0;
				}
			}
		}

		/// <summary>
		/// Does nothing unless TP1Calc.B[2] is positive. T1Spouse may be null, and every spouse
		/// step is guarded against that.
		/// </summary>
		public static void CalcTP1Business(T12011Client T1Client, T12011Client T1Spouse)
		{
			if (T1Client.TP1Calc.B[2] > 0)
			{
				// Rental information is shared and part 1 is run for each person before any income
				// is totalled.
				CalcTP1Business_ShareRentalInfo(T1Client, T1Spouse);
				CalcTP1Business_CalcRentalPart1(T1Client);

				if (T1Spouse != null)
				{
					CalcTP1Business_CalcRentalPart1(T1Spouse);
				}

				TSingleGroup rental = null;

				TSingleGroup rentalClient = null;

				TExpandingGroup owners = null;


				TExpandingGroup ccaClasses = null;
				
				TExpandingGroup spouseCcaClasses = null;


				TSingleGroup ccaClass = null;

				decimal clientIncome = 0m;
				decimal spouseIncome = 0m;
				// These scratch accumulators absorb the by-ref results of the first part 2 pass.
				// Their values are not used afterwards.
				decimal clientScratch = 0m;
				decimal spouseScratch = 0m;
				int i = T1Client.TP128.CopyCount;
				for (int j = 0; j < i; j++)
				{
					rental = T1Client.TP128[j];

					rentalClient = T1Client.TP128Client[j];

					owners = T1Client.TP128Owners[j];

					// Copies with B[2] equal to 0 get part 2 run right away. They then contribute
					// field 23 for each owner whose first owner value is positive.
					if (rental.B[2] == 0)
					{
						CalcTP1Business_CalcRentalPart2(T1Client, ref clientScratch, T1Spouse, ref spouseScratch, j);
						if (owners.GroupCount > 0 && owners[0].R[0] > 0m)
						{
							// owners[0] is the client's share and owners[1] is the spouse's share.
							clientIncome = clientIncome + rentalClient[23];
						}
						if (T1Spouse != null && owners.GroupCount > 0 && owners[1].R[0] > 0m)
						{
							spouseIncome = spouseIncome + (T1Spouse.TP128Client[j][23]);
						}
					}
					else
					{
						// Copies with B[2] set contribute field 13 instead. For the client, this
						// is adjusted by each CCA class on the linked T776 group.
						if (owners.GroupCount > 0 && owners[0].R[0] > 0m)
						{
							clientIncome = clientIncome + (rentalClient[13]);
							ccaClasses = T1Client.T776CCAClass[j];

							for (int k = 0; k < ccaClasses.GroupCount; k++)
							{
								ccaClass = ccaClasses[k];
								// Client classes with number 90 are ignored. A negative field 29
								// is subtracted, which raises income. Field 31 is subtracted when
								// B[6] is 1.
								if(ccaClass[0] != 90)
								{
									if (ccaClass[29] < 0m)
									{
										clientIncome = clientIncome - (ccaClass[29]);
									}
									if (ccaClass.B[6] == 1)
									{
										clientIncome = clientIncome - (ccaClass[31]);
									}
								}
							}
						}
						if (T1Spouse != null && owners.GroupCount > 0 && owners[1].R[0] > 0m)
						{
							spouseIncome = spouseIncome + (T1Spouse.TP128Client[j][13]);
							spouseCcaClasses = T1Spouse.T776CCAClass[j];
							for (int classIndex = 0; classIndex < spouseCcaClasses.GroupCount; classIndex++)
							{
								ccaClass = spouseCcaClasses[classIndex];
								// The spouse side uses a different rule from the client side. If
								// RF[33] has flag bit 1 or bit 8192 set, field 33 is subtracted.
								// Otherwise a negative field 29 is subtracted.
								if ((((int)ccaClass.RF[33] & 1) == 1) ||
									(((int)ccaClass.RF[33] & 8192) == 8192))
								{
									spouseIncome -= ccaClass[33];
								}
								else if (ccaClass[29] < 0m)
								{
									spouseIncome -= ccaClass[29];
								}
							}
						}
					}
				}

				// Column 2 of the RL15 table is added to each person's total.
				clientIncome += SumRL15Table(T1Client, 2);
				if (T1Spouse != null)
				{
					spouseIncome += SumRL15Table(T1Spouse, 2);
				}

				// The second part 2 pass runs only for copies with B[2] set. These copies receive
				// the full income totals built above, so this pass has to follow the totalling.
				for (int l = 0; l < i; l++)
				{
					if (T1Client.TP128[l].B[2] > 0)
					{
						CalcTP1Business_CalcRentalPart2(T1Client, ref clientIncome, T1Spouse, ref spouseIncome, l);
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
				// The summary routines are called a second time with the two people swapped, so
				// each person's summary sees the other's data.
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

				T1Client.TP1.AssignR(24, T1Client.T1, 31, T1Client.TP1PartnerRentaladdress.SumSlips(0) + T1Client.TP1RentalAddress.SumSlips(0));
				T1Client.TP1.AssignR(25, T1Client.T1, 32, T1Client.TP1Rental[4]);

				if(T1Spouse != null)
				{
					T1Spouse.TP1.AssignR(24, T1Spouse.T1, 31, T1Spouse.TP1PartnerRentaladdress.SumSlips(0) + T1Spouse.TP1RentalAddress.SumSlips(0));
					T1Spouse.TP1.AssignR(25, T1Spouse.T1, 32, T1Spouse.TP1Rental[4]);
				}

				// For each business copy, the spouse is passed as the primary return in three
				// cases: the spouse's first owner share is exactly 100, combination-change bit 64
				// is set, or the spouse copy links to a T5013 slip.
				i = T1Client.T2125.CopyCount;
				for (int m = 0; m < i; m++)
				{
					if (T1Spouse != null && (T1Spouse.T2125Owners[m][0].R[0] == 100m || ((int)T1Spouse.T2125.CombinationChanges(m) & 64) != 0 || T1Spouse.T2125[m].FindLinkSingle(T1Spouse.T5013Table) != null))
					{
						CalcTP1Business_CalcTP_80(T1Client, T1Spouse, T1Spouse, T1Client, m);
					}
					else
					{
						CalcTP1Business_CalcTP_80(T1Client, T1Spouse, T1Client, T1Spouse, m);
					}
				}
				CalcTP1Business_CalcTP_80Comparative(T1Client);
				if (T1Spouse != null)
				{
					CalcTP1Business_CalcTP_80Comparative(T1Spouse);
				}
				// Fishing copies use the same primary-owner test, applied to T2121.
				i = T1Client.T2121.CopyCount;
				for (int fishingIndex = 0; fishingIndex < i; fishingIndex++)
				{
					if (T1Spouse != null && (T1Spouse.T2121Owners[fishingIndex][0].R[0] == 100m || ((int)T1Spouse.T2121.CombinationChanges(fishingIndex) & 64) != 0 || T1Spouse.T2121[fishingIndex].FindLinkSingle(T1Spouse.T5013Table) != null))
					{
						CalcTP1Business_CalcTP1Fishing(T1Client, T1Spouse, T1Spouse, T1Client, fishingIndex);
					}
					else
					{
						CalcTP1Business_CalcTP1Fishing(T1Client, T1Spouse, T1Client, T1Spouse, fishingIndex);
					}
				}
				CalcTP1Business_CalcTP1FishingComparative(T1Client);
				if (T1Spouse != null)
				{
					CalcTP1Business_CalcTP1FishingComparative(T1Spouse);
				}

				// Farming copies use the same test on T2042, and this is followed by the farming
				// comparative above.
				i = T1Client.T2042.CopyCount;
				for (int n = 0; n < i; n++)
				{
					if (T1Spouse != null && (T1Spouse.T2042Owners[n][0].R[0] == 100m || ((int)T1Spouse.T2042.CombinationChanges(n) & 64) != 0 || T1Spouse.T2042[n].FindLinkSingle(T1Spouse.T5013Table) != null))
					{
						CalcTP1Business_CalcTP1Farming(T1Client, T1Spouse, T1Spouse, T1Client, n);
					}
					else
					{
						CalcTP1Business_CalcTP1Farming(T1Client, T1Spouse, T1Client, T1Spouse, n);
					}
				}
				CalcTP1Business_CalcTP1FarmingComparative(T1Client);
				if (T1Spouse != null)
				{
					CalcTP1Business_CalcTP1FarmingComparative(T1Spouse);
				}

				// Field 33 is added up over every copy of the three CEC tables. Walking them
				// backwards does not affect the sum.
				decimal cecTotal = 0m;

				int index = T1Client.T1164CEC.CopyCount - 1;
				while (index >= 0)
				{
					cecTotal += T1Client.T1164CEC[index].R[33];
					index--;
				}

				index = T1Client.TP1FarmingCEC.CopyCount - 1;
				while (index >= 0)
				{
					cecTotal += T1Client.TP1FarmingCEC[index].R[33];
					index--;
				}

				index = T1Client.TP1FishingCEC.CopyCount - 1;
				while (index >= 0)
				{
					cecTotal += T1Client.TP1FishingCEC[index].R[33];
					index--;
				}

				TSingleGroup rl16Slip = null;

				decimal rl16Total = 0m;

				// Each RL16 slip contributes fields 40 and 41 multiplied by the percentage in
				// field 6. When field 17 is positive, the result is further scaled by field 17
				// over 10000. For example, (1000 + 500) × 0.5 × 0.5 gives 375. Each slip is
				// rounded with CDollar separately.
				for (int slipIndex = 0; slipIndex < T1Client.RL16Table.GroupCount; slipIndex++)
				{
					rl16Slip = T1Client.RL16Table[slipIndex];
					if (rl16Slip[17] > 0m)
					{
						rl16Total += (MathUtil.CDollar((rl16Slip[40] + rl16Slip[41]) * (rl16Slip[6] / 100m) * (rl16Slip[17] / 10000m)));
					}
					else
					{
						rl16Total += (MathUtil.CDollar((rl16Slip[40] + rl16Slip[41]) * (rl16Slip[6] / 100m)));
					}
				}

				// Schedule G field 49 adds three parts: the CEC total rounded once, column 62 of
				// the T5013 slips, and the RL16 total.
				T1Client.TP1ScheduleG[49] = MathUtil.CDollar(cecTotal) + SumT5013Table(T1Client, 62) + rl16Total;

				if (T1Spouse != null)
				{
					// The spouse's value is built with the same steps. cecTotal is reset first so
					// the client's amounts are not carried over.
					cecTotal = 0m;

					index = T1Spouse.T1164CEC.CopyCount - 1;
					while (index >= 0)
					{
						cecTotal += (T1Spouse.T1164CEC[index].R[33]);
						index--;
					}

					index = T1Spouse.TP1FarmingCEC.CopyCount - 1;
					while (index >= 0)
					{
						cecTotal += (T1Spouse.TP1FarmingCEC[index].R[33]);
						index--;
					}

					index = T1Spouse.TP1FishingCEC.CopyCount - 1;
					while (index >= 0)
					{
						cecTotal += (T1Spouse.TP1FishingCEC[index].R[33]);
						index--;
					}

					decimal spouseRl16Total = 0m;

					for (int slipIndex = 0; slipIndex < T1Spouse.RL16Table.GroupCount; slipIndex++)
					{
						rl16Slip = T1Spouse.RL16Table[slipIndex];
						if (rl16Slip[17] > 0m)
						{
							spouseRl16Total += (MathUtil.CDollar((rl16Slip[40] + rl16Slip[41]) * (rl16Slip[6] / 100m) * (rl16Slip[17] / 10000m)));
						}
						else
						{
							spouseRl16Total += (MathUtil.CDollar((rl16Slip[40] + rl16Slip[41]) * (rl16Slip[6] / 100m)));
						}
					}

					T1Spouse.TP1ScheduleG[49] = MathUtil.CDollar(cecTotal) + SumT5013Table(T1Spouse, 62) + spouseRl16Total;
				}
			}
		}
	}
}
