/*
 * Fills the derived fields of several form groups on a T12011Client from values already entered or
 * calculated on other groups of the same client. The four static Calc methods each take the client
 * and write into it directly, and nothing is returned except the running balance from the helper.
 * CalcScheduleQ and CalcScheduleT do their work only when TP1Calc.B[2] is positive.
 * CalcTP72630SubsequentYearsAmounts is a helper that CalcTP72630 calls twice per copy and threads
 * one remaining balance through. Within each method, later fields read earlier results, so the
 * order of statements matters.
 */
using System;

using ProFileTL.Client;
using ProFileTL.Field;
using ProFileTL.Group;

using Intuit.Tax;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.ProfileSupport.Util;

namespace Intuit.Tax.Canada.T12011.Client
{
	public partial class T12011Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder
	{
		public static void CalcScheduleQ(T12011Client T1Client)
		{
			// Everything in this block is skipped when TP1Calc.B[2] is not positive; only the
			// RetirementIncomeTransfer flag at the end is always refreshed.
			if (T1Client.TP1Calc.B[2] > 0)
			{

				T1Client.TP1ScheduleQ.S[0] = T1Client.TP1.S[12] + ", " + T1Client.TP1.S[16];

				T1Client.TP1ScheduleQ.S[1] = T1Client.TP1.S[13];

				// TP1OtherDed fields 36, 37 and 63 are set here first because both branches that
				// fill Schedule Q fields 3 and 12 sum them through NCSum(36, 37, 63).
				T1Client.TP1OtherDed.AssignR(36, T1Client.T1OtherDed, 54,
					T1Client.TP1OtherIncome[1] * 0.15m);

				T1Client.TP1OtherDed.AssignR(37, T1Client.T1OtherDed, 55,
					SumTP1ForeignBox(T1Client, 4));

				// Half of TP1OtherIncome field 93, rounded with CDollar; for example, 1,234.50
				// gives 617.25 before rounding.
				T1Client.TP1OtherDed.R[63] = MathUtil.CDollar(T1Client.TP1OtherIncome.R[93] * 0.50m);

				// When B[0] is 1, exactly one of fields 6 and 15 is shared with
				// RetirementIncomeTransfer field 2, chosen by comparing T1Info[3] with
				// Age65BirthDate. The other field has its flags changed and is zeroed, so the
				// NCSum(6, 15) at field 17 picks up only the shared one.
				if (T1Client.TP1ScheduleQ.B[0] == 1)
				{

					if (T1Client.T1Info[3] < (decimal)TaxConstants.Age65BirthDate)
					{

						T1Client.TP1ScheduleQ.AndOrRF(6, unchecked((FieldFlags)(-5)), 0);
						StructUtil.Share2Values(T1Client.TP1ScheduleQ, 6, T1Client.RetirementIncomeTransfer, 2);

						T1Client.TP1ScheduleQ.AndOrRF(15, unchecked((FieldFlags)(-1)), FieldFlags.Input);
						T1Client.TP1ScheduleQ[15] = Decimal.Zero;
					}
					else
					{

						T1Client.TP1ScheduleQ.AndOrRF(15, unchecked((FieldFlags)(-5)), 0);
						StructUtil.Share2Values(T1Client.TP1ScheduleQ, 15, T1Client.RetirementIncomeTransfer, 2);

						T1Client.TP1ScheduleQ.AndOrRF(6, unchecked((FieldFlags)(-1)), FieldFlags.Input);
						T1Client.TP1ScheduleQ[6] = Decimal.Zero;
					}
				}

				// This block and the one at field 7 use opposite tests on T1Info[3], so at most
				// one of them fills values. The other group of fields is cleared, and the
				// unconditional sums after each block then yield zero for the cleared side.
				if ((T1Client.TP1ScheduleQ.B[0] == 1) &&
						(T1Client.T1Info[3] < (decimal)TaxConstants.Age65BirthDate))
				{

					T1Client.TP1ScheduleQ[0] = T1Client.TP1OtherIncome[9] + T1Client.Bankrupt[32];

					// When the TotalRequired flag is set on Schedule B field 55, that total is
					// used; otherwise T1OtherCredits field 9 is used.
					if ((T1Client.TP1ScheduleB.RF[55] &
							ProFileTL.Field.FieldFlags.TotalRequired) == ProFileTL.Field.FieldFlags.TotalRequired)
					{

						T1Client.TP1ScheduleQ[1] = T1Client.TP1ScheduleB[55];
					}
					else
					{

						T1Client.TP1ScheduleQ[1] = T1Client.T1OtherCredits[9];
					}

					T1Client.TP1ScheduleQ[2] = T1Client.TP1ScheduleB[57];

					if ((T1Client.TP1ScheduleB.RF[59] &
							ProFileTL.Field.FieldFlags.TotalRequired) == ProFileTL.Field.FieldFlags.TotalRequired)
					{

						T1Client.TP1ScheduleQ.R[3] = MathUtil.CDollar(T1Client.TP1ScheduleB.R[59]);
					}
					else
					{

						T1Client.TP1ScheduleQ.R[3] = T1Client.TP1OtherDed.NCSum(36, 37, 63) + T1Client.TP1ForeignSummary.R[11] + T1Client.Bankrupt.R[33];
					}
				}
				else
				{

					T1Client.TP1ScheduleQ.ClearReals(0, 1, 2, 3);
				}

				T1Client.TP1ScheduleQ[4] = T1Client.TP1ScheduleQ.Sum(1, 3);

				// Field 5 is field 0 less the total in field 4, kept from going negative by
				// CFindPos: 10,000 − 12,000 gives 0.
				T1Client.TP1ScheduleQ[5] = MathUtil.CFindPos(T1Client.TP1ScheduleQ[0] - T1Client.TP1ScheduleQ[4]);

				if ((T1Client.TP1ScheduleQ.B[0] == 1) &&
						(T1Client.T1Info[3] >= (decimal)TaxConstants.Age65BirthDate))
				{

					T1Client.TP1ScheduleQ.R[7] = T1Client.TP1OtherIncome.R[1] + T1Client.TP1OtherIncome.R[2] + T1Client.TP1OtherIncome[93] + T1Client.TP1OtherIncome[64] + T1Client.TP1OtherIncome[3] + T1Client.TP1OtherIncome[7] + T1Client.TP1OtherIncPensions.SumSlips(0);

					decimal RRSPIncome;

					RRSPIncome = 0;

					// Only T5 rows whose B[0] is 1 add their field 11 to the amount added into
					// field 8.
					for (int i = 0;i < T1Client.T5Table.GroupCount;++i)
					{

						TSingleGroup T5Row = T1Client.T5Table[i];

						if (T5Row.B[0] == 1)
						{

							RRSPIncome += T5Row.R[11];
						}
					}

					T1Client.TP1ScheduleQ.R[8] = SumRL2Slip(T1Client, T1Client.RL2Table)
						+ T1Client.RL2Summary[11] + RRSPIncome;

					T1Client.TP1ScheduleQ[10] = T1Client.T1OtherCredits[9];

					T1Client.TP1ScheduleQ[11] = T1Client.TP1ScheduleB[57];

					if ((T1Client.TP1ScheduleB.RF[59]
						& ProFileTL.Field.FieldFlags.TotalRequired) == ProFileTL.Field.FieldFlags.TotalRequired)
					{

						T1Client.TP1ScheduleQ.R[12] = MathUtil.CDollar(T1Client.TP1ScheduleB[59]);
					}
					else
					{

						T1Client.TP1ScheduleQ.R[12] = T1Client.TP1OtherDed.NCSum(36, 37, 63) + T1Client.T1OtherDed.R[51] + T1Client.Bankrupt.R[33];
					}
				}
				else
				{

					T1Client.TP1ScheduleQ.ClearReals(7, 8, 10, 11, 12);
				}

				T1Client.TP1ScheduleQ[9] = T1Client.TP1ScheduleQ.Sum(7, 8);

				T1Client.TP1ScheduleQ[13] = T1Client.TP1ScheduleQ.Sum(10, 12);

				T1Client.TP1ScheduleQ[14] = MathUtil.CFindPos(T1Client.TP1ScheduleQ[9] - T1Client.TP1ScheduleQ[13]);

				if (T1Client.TP1ScheduleQ.B[0] == 1)
				{

					decimal TFreelance;

					TFreelance = 0;

					// Each RL2 row is matched against linked slips in order: T4A, then T4RSP, then
					// T4RIF. A later table is searched only when the earlier lookups returned
					// null.
					if (T1Client.T1Calc[0] < 65)
					{

						TSingleGroup RL2Row;
						TSingleGroup LinkedSlip;

						for (int i = 0;i < T1Client.RL2Table.GroupCount;++i)
						{

							RL2Row = T1Client.RL2Table[i];

							LinkedSlip = ((TPrimativeGroup)RL2Row).FindLinkSingle(T1Client.T4ATable);

							if (LinkedSlip != null)
							{

								if (LinkedSlip.B[0] == 1)
								{

									// Prorates RL2 field 10 by the share of the listed fields. For
									// example, fields 0 = 600 and 3 = 400 give 600 / 1000 = 0.6,
									// and with field 10 = 500 that adds 300. The T4A B[0] flag
									// decides whether field 1 joins the numerator.
									TFreelance += MathUtil.CDollar(MathUtil.CSafeDivide(
										RL2Row.NCSum(0, 1, 11),
										RL2Row.NCSum(0, 1, 3, 7)) * RL2Row[10]);
								}
								else
								{

									TFreelance += MathUtil.CDollar(MathUtil.CSafeDivide(RL2Row.NCSum(0, 11), RL2Row.NCSum(0, 1, 3, 7)) * RL2Row[10]);
								}
							}

							if (LinkedSlip == null)
							{

								LinkedSlip = ((TPrimativeGroup)RL2Row).FindLinkSingle(T1Client.T4RSPTable);

								if (LinkedSlip != null)
								{

									if ((RL2Row.R[0] > 0) || (RL2Row.R[1] > 0 && LinkedSlip != null && LinkedSlip.B[0] == 1) || (RL2Row.R[11] > 0))
									{

										TFreelance += MathUtil.CDollar(MathUtil.CSafeDivide(RL2Row.NCSum(0, 1, 11), RL2Row.NCSum(0, 1, 3, 7)) * RL2Row.R[10]);
									}
								}
							}

							if (LinkedSlip == null)
							{

								LinkedSlip = ((TPrimativeGroup)RL2Row).FindLinkSingle(T1Client.T4RIFTable);

								// A linked T4RIF slip adds the whole RL2 field 10, with no
								// proration, when its B[0] and amount tests or its B[2] and field
								// 4 test pass.
								if ((LinkedSlip != null) && (((LinkedSlip.B[0] == 1) && ((LinkedSlip.R[1] > 0) || (LinkedSlip.R[3] > 0))) || ((LinkedSlip.B[2] == 1) && (LinkedSlip.R[4] > 0))))
								{

									TFreelance += RL2Row.R[10];
								}
							}
						}
					}
					else
					{

						TSingleGroup RIFSlip;

						// In this branch only T4RIF links are checked. Unlinked rows are prorated,
						// and a linked row adds all of field 10 when one of its amount conditions
						// holds; otherwise it adds nothing.
						for (int i = 0;i < T1Client.RL2Table.GroupCount;++i)
						{

							TSingleGroup RL2Row = T1Client.RL2Table[i];

							RIFSlip = ((TPrimativeGroup)RL2Row).FindLinkSingle(T1Client.T4RIFTable);

							if (RIFSlip == null)
							{

								TFreelance += MathUtil.CDollar(MathUtil.CSafeDivide(RL2Row.NCSum(0, 1, 11), RL2Row.NCSum(0, 1, 3, 7)) * RL2Row[10]);

							}
							else if ((RIFSlip.R[1] > 0) || (RIFSlip.R[3] > 0) || ((RIFSlip.B[2] == 1) && (RIFSlip.R[4] > 0)))
							{

								TFreelance += RL2Row.R[10];

							}
						}
					}

					T1Client.TP1ScheduleQ[16] = TFreelance;
				}
				else
				{

					T1Client.TP1ScheduleQ[16] = decimal.Zero;
				}

				// When SplitPensionIncome B[1] is 2, field 17 takes field 21 as already stored
				// instead of the field 6 and field 15 total.
				if (T1Client.SplitPensionIncome.B[1] == 2)
				{

					T1Client.TP1ScheduleQ[17] = T1Client.TP1ScheduleQ[21];

				}
				else
				{

					T1Client.TP1ScheduleQ[17] = T1Client.TP1ScheduleQ.NCSum(6, 15);
				}

				T1Client.TP1ScheduleQ[19] = T1Client.TP1ScheduleQ.NCSum(0, 9);

				// Field 20 is computed as field 16 × field 17 / field 19 and rounded. For example,
				// 3,000 × 2,000 / 4,000 gives 1,500.
				T1Client.TP1ScheduleQ[20] = MathUtil.CDollar(MathUtil.CMulDiv(T1Client.TP1ScheduleQ[16],
					T1Client.TP1ScheduleQ[17],
					T1Client.TP1ScheduleQ[19]));
			}

			// Runs even when the gate above is false. It sets B[3] to 1 when
			// RetirementIncomeTransferCalculator has any groups and to 0 when it has none.
			T1Client.RetirementIncomeTransfer.B[3] = Convert.ToByte(T1Client.RetirementIncomeTransferCalculator.GroupCount > 0);
		}

		public static void CalcScheduleT(T12011Client T1Client, decimal Value)
		{

			if (T1Client.TP1Calc.B[2] > 0)
			{

				// There are two entry paths. If the relationship text in S[1] was changed and is
				// non-empty, the person's details are filled from it. Otherwise, if the name in
				// S[0] was changed, the relationship text is filled from the name. Both path tests
				// use PeekS, and the matches lowercase both sides before comparing.
				if (((T1Client.TP1ScheduleT.SF[1] & FieldFlags.Changed) == FieldFlags.Changed) && !string.IsNullOrEmpty(T1Client.TP1ScheduleT.PeekS(1)))
				{

					byte bSpouseDependentRelationId;

					// English or French mother words map to id 2 and father words to id 1. Each
					// match counts only when TP1CalcRelation B[2] is 1 or 2 for the parent words,
					// or 5 for the grandparent words.
					if ((((T1Client.TP1ScheduleT.S[1].ToLower().CompareTo("Mother".ToLower()) == 0) || (T1Client.TP1ScheduleT.S[1].ToLower().CompareTo("Mère".ToLower()) == 0)) && (IsByteInArray(T1Client.TP1CalcRelation.B[2], new byte[] { 1, 2 }))) || (((T1Client.TP1ScheduleT.S[1].ToLower().CompareTo("Grandmother".ToLower()) == 0) || (T1Client.TP1ScheduleT.S[1].ToLower().CompareTo("Grand-mère".ToLower()) == 0)) && (T1Client.TP1CalcRelation.B[2] == 5)))
					{

						bSpouseDependentRelationId = 2;

					}
					else if ((((T1Client.TP1ScheduleT.S[1].ToLower().CompareTo("Father".ToLower()) == 0) || (T1Client.TP1ScheduleT.S[1].ToLower().CompareTo("Père".ToLower()) == 0)) && (IsByteInArray(T1Client.TP1CalcRelation.B[2], new byte[] { 1, 2 }))) || (((T1Client.TP1ScheduleT.S[1].ToLower().CompareTo("Grandfather".ToLower()) == 0) || (T1Client.TP1ScheduleT.S[1].ToLower().CompareTo("Grand-père".ToLower()) == 0)) && (T1Client.TP1CalcRelation.B[2] == 5)))
					{

						bSpouseDependentRelationId = 1;

					}
					else
					{

						bSpouseDependentRelationId = 0;
					}

					// The person whose B[1] equals the derived id is tried first, and S[1], S[6]
					// and S[5] are copied from it. This test does not exclude id 0, so a B[1] of 0
					// also matches. Only the fallback to the S[0], S[3] and S[2] person requires a
					// non-zero id.
					if ((T1Client.TP1CalcRelation.B[1] == bSpouseDependentRelationId) && T1Client.TP1CalcRelation.S[1] != string.Empty)
					{

						T1Client.TP1ScheduleT.S[0] = T1Client.TP1CalcRelation.S[1];

						T1Client.TP1ScheduleT.S[2] = T1Client.TP1CalcRelation.S[6];

						T1Client.TP1ScheduleT.S[3] = T1Client.TP1CalcRelation.S[5];
					}
					else if (bSpouseDependentRelationId != 0 && T1Client.TP1CalcRelation.S[0] != string.Empty)
					{

						T1Client.TP1ScheduleT.S[0] = T1Client.TP1CalcRelation.S[0];

						T1Client.TP1ScheduleT.S[2] = T1Client.TP1CalcRelation.S[3];

						T1Client.TP1ScheduleT.S[3] = T1Client.TP1CalcRelation.S[2];
					}

				}
				else if (((T1Client.TP1ScheduleT.SF[0] & FieldFlags.Changed) == FieldFlags.Changed) && !string.IsNullOrEmpty(T1Client.TP1ScheduleT.PeekS(0)))
				{

					byte bSpouseDependentRelationId;

					// The typed name is compared case-insensitively against the S[1] person first,
					// then the S[0] person. A match takes that person's id and copies the two
					// matching strings.
					if (!string.IsNullOrEmpty(T1Client.TP1CalcRelation.S[1]) && T1Client.TP1ScheduleT.S[0].ToLower().CompareTo(T1Client.TP1CalcRelation.S[1].ToLower()) == 0)
					{

						bSpouseDependentRelationId = T1Client.TP1CalcRelation.B[1];

						T1Client.TP1ScheduleT.S[2] = T1Client.TP1CalcRelation.S[6];

						T1Client.TP1ScheduleT.S[3] = T1Client.TP1CalcRelation.S[5];

					}
					else if (!string.IsNullOrEmpty(T1Client.TP1CalcRelation.S[0]) && T1Client.TP1ScheduleT.S[0].ToLower().CompareTo(T1Client.TP1CalcRelation.S[0].ToLower()) == 0)
					{

						bSpouseDependentRelationId = T1Client.TP1CalcRelation.B[0];

						T1Client.TP1ScheduleT.S[2] = T1Client.TP1CalcRelation.S[3];

						T1Client.TP1ScheduleT.S[3] = T1Client.TP1CalcRelation.S[2];

					}
					else
					{

						bSpouseDependentRelationId = 0;
					}

					if (IsByteInArray(bSpouseDependentRelationId, new byte[] { 1, 2 }))
					{

						// When T1Calc B[10] is 5 the grandparent resource string is used;
						// otherwise the parent string is used. Id 2 selects the mother form and id
						// 1 the father form.
						if (T1Client.T1Calc.B[10] == 5)
						{

							if (bSpouseDependentRelationId == 2)
							{

								T1Client.TP1ScheduleT.S[1] = T1Client.ResourceStrings[T12011Main.mstGrandMother];

							}
							else
							{

								T1Client.TP1ScheduleT.S[1] = T1Client.ResourceStrings[T12011Main.mstGrandFather];
							}

						}
						else if (bSpouseDependentRelationId == 2)
						{

							T1Client.TP1ScheduleT.S[1] = T1Client.ResourceStrings[T12011Main.mstMother];

						}
						else
						{

							T1Client.TP1ScheduleT.S[1] = T1Client.ResourceStrings[T12011Main.mstFather];

						}

					}
				}

				// B[1] is recomputed from the final S[1] text on every run. Parent words give 3,
				// the grandparent words, including both spellings of grandparent, give 7, and any
				// other text gives 0.
				if ((T1Client.TP1ScheduleT.S[1].ToLower().CompareTo("Mother".ToLower()) == 0) || (T1Client.TP1ScheduleT.S[1].ToLower().CompareTo("Mère".ToLower()) == 0) || (T1Client.TP1ScheduleT.S[1].ToLower().CompareTo("Father".ToLower()) == 0) || (T1Client.TP1ScheduleT.S[1].ToLower().CompareTo("Père".ToLower()) == 0))
				{

					T1Client.TP1ScheduleT.B[1] = 3;

				}
				else if ((T1Client.TP1ScheduleT.S[1].ToLower().CompareTo("Grandmother".ToLower()) == 0) || (T1Client.TP1ScheduleT.S[1].ToLower().CompareTo("Grand-mère".ToLower()) == 0) || (T1Client.TP1ScheduleT.S[1].ToLower().CompareTo("Grandfather".ToLower()) == 0) || (T1Client.TP1ScheduleT.S[1].ToLower().CompareTo("Grand-père".ToLower()) == 0) || (T1Client.TP1ScheduleT.S[1].ToLower().CompareTo("Grand-parent".ToLower()) == 0) || (T1Client.TP1ScheduleT.S[1].ToLower().CompareTo("Grandparent".ToLower()) == 0))
				{

					T1Client.TP1ScheduleT.B[1] = 7;

				}
				else
				{

					T1Client.TP1ScheduleT.B[1] = 0;
				}

				T1Client.TP1ScheduleT[7] = T1Client.Schedule11[1];

				// Field 8 applies TP1NonRefundableCreditRate as a percentage of field 7.
				T1Client.TP1ScheduleT[8] = MathUtil.CMulDiv(T1Client.TP1ScheduleT[7], TaxConstants.TP1NonRefundableCreditRate, 100);

				T1Client.TP1ScheduleT[9] = T1Client.TP1[150];

				// Fields 10 to 13 are filled only when field 7 is positive; otherwise they are
				// cleared, so field 14 becomes field 9 itself.
				if (T1Client.TP1ScheduleT.R[7] > decimal.Zero)
				{

					T1Client.TP1ScheduleT.R[10] = T1Client.TP1.NCSum(49, 101, 107, 111, 113, 115, 116);

					T1Client.TP1ScheduleT.R[11] = MathUtil.CDollar(MathUtil.CMulDiv(T1Client.TP1ScheduleT.R[10], TaxConstants.TP1NonRefundableCreditRate, 100));

					T1Client.TP1ScheduleT.R[12] = T1Client.TP1.NCSum(208, 211, 213);

					T1Client.TP1ScheduleT.R[13] = T1Client.TP1ScheduleT.Sum(11, 12);

				}
				else
				{

					T1Client.TP1ScheduleT.ClearReals(10, 11, 12, 13);
				}

				T1Client.TP1ScheduleT[14] = MathUtil.CFindPos(T1Client.TP1ScheduleT[9] - T1Client.TP1ScheduleT[13]);

				T1Client.TP1ScheduleT[15] = MathUtil.CFindPos(T1Client.TP1ScheduleT[8] - T1Client.TP1ScheduleT[14]);

				// Reverses the rate applied at field 8: a credit of X in field 15 becomes X × 100
				// / TP1NonRefundableCreditRate, the amount that would produce it.
				T1Client.TP1ScheduleT[16] = MathUtil.CMulDiv(T1Client.TP1ScheduleT[15], 100, TaxConstants.TP1NonRefundableCreditRate);

				T1Client.TP1ScheduleT[0] = T1Client.Schedule11[1];

				T1Client.TP1ScheduleT[1] = T1Client.TP1ScheduleT[17];

				T1Client.TP1ScheduleT[2] = MathUtil.CFindPos(T1Client.TP1ScheduleT[0] - T1Client.TP1ScheduleT[1]);

				T1Client.TP1ScheduleT[4] = T1Client.TP1ScheduleT.Sum(2, 3);

				// Field 5 is the smaller of field 4 and Value, never below zero. With field 4 =
				// 5,000 and Value = 3,000, field 5 is 3,000. A negative Value gives 0.
				T1Client.TP1ScheduleT[5] = MathUtil.CFindPos(MathUtil.CFindMin(T1Client.TP1ScheduleT[4], Value));

				// When Bankrupt B[1] is 1, no remainder is kept in field 6; otherwise field 6
				// holds what field 5 did not use, which is 2,000 in the example above.
				if (T1Client.Bankrupt.B[1] == 1)
				{

					T1Client.TP1ScheduleT[6] = decimal.Zero;

				}
				else
				{

					T1Client.TP1ScheduleT[6] = MathUtil.CFindPos(T1Client.TP1ScheduleT[4] - T1Client.TP1ScheduleT[5]);
				}
			}


		}

		public static void CalcTP72602(T12011Client T1Client)
		{

			// Three T1Info strings are copied into TP726202 string fields on every call, with no
			// gate.
			T1Client.TP726202.S[0] = T1Client.T1Info.S[4];

			T1Client.TP726202.S[1] = T1Client.T1Info.S[3];

			T1Client.TP726202.S[2] = T1Client.T1Info.S[1];

			T1Client.TP726202[2] = MathUtil.CFindPos(T1Client.TP726202[0] - T1Client.TP726202[1]);

			// For example, field 5 = 300 gives field 27 = 400 after CDollar.
			T1Client.TP726202[27] = MathUtil.CDollar(T1Client.TP726202[5] * 4 / 3);

			// Field 28 is divided by field 60 scaled down by 10,000. For example, field 60 = 5,000
			// gives a divisor of 0.5, so field 28 = 100 yields 200.
			T1Client.TP726202[29] = MathUtil.CSafeDivide(T1Client.TP726202[28], T1Client.TP726202[60] / 10000m);

			T1Client.TP726202[4] = T1Client.TP726202[3] * 2;

			T1Client.TP726202[36] = T1Client.TP726202.NCSum(4, 27, 29);

			T1Client.TP726202[37] = MathUtil.CFindPos(T1Client.TP726202[2] - T1Client.TP726202[36]);

			T1Client.TP726202[6] = MathUtil.CDollar(T1Client.TP726202[37] * TaxConstants.TP1CapitalGainsRate);

			T1Client.TP726202[10] = T1Client.TP726202.Sum(8, 9);

			T1Client.TP726202[11] = MathUtil.CFindPos(T1Client.TP726202[7] - T1Client.TP726202[10]);

			T1Client.TP726202[13] = MathUtil.CFindPos(T1Client.TP726202[11] - T1Client.TP726202[12]);

			T1Client.TP726202[15] = MathUtil.CDollar(T1Client.TP726202[13] * TaxConstants.TP1CapitalGainsRate);

			T1Client.TP726202[19] = MathUtil.CFindPos(T1Client.TP726202[17] - T1Client.TP726202[18]);

			T1Client.TP726202[21] = MathUtil.CDollar(T1Client.TP726202[19] * TaxConstants.TP1CapitalGainsRate);

			T1Client.TP726202[22] = T1Client.TP726202[6];

			T1Client.TP726202[23] = MathUtil.CFindMax(T1Client.TP726202[15], T1Client.TP726202[21]);

			// A positive total of field 45 over the RL15 table overrides the smaller of fields 22
			// and 23 for field 24. The same total is also added into field 50 further down.
			if (SumRL15Table(T1Client, 45) > decimal.Zero)
			{

				T1Client.TP726202[24] = SumRL15Table(T1Client, 45);

			}
			else
			{

				T1Client.TP726202[24] = MathUtil.CFindMin(T1Client.TP726202[22], T1Client.TP726202[23]);
			}


			T1Client.TP726202[25] = T1Client.TP726202[24];

			T1Client.TP726202[35] = T1Client.TP726202.NCSum(20, 30, 31, 33, 34, 53);

			T1Client.TP726202[43] = T1Client.TP726202.Sum(38, 42) + T1Client.TP726202.NCSum(14, 26, 54);

			T1Client.TP726202[44] = MathUtil.CFindPos(T1Client.TP726202[35] - T1Client.TP726202[43]);

			T1Client.TP726202[48] = T1Client.TP726202[62] + T1Client.TP726202[63] + T1Client.TP726202[64];

			T1Client.TP726202[46] = MathUtil.CFindPos(T1Client.TP726202[44] - T1Client.TP726202[48]);

			T1Client.TP726202[49] = MathUtil.CDollar(T1Client.TP726202[46] * TaxConstants.TP1CapitalGainsRate);

			T1Client.TP726202[50] = T1Client.TP726202[15] + SumRL15Table(T1Client, 45);

			T1Client.TP726202[51] = T1Client.TP726202[21];

			T1Client.TP726202[66] = T1Client.TP726202[65];

			// Field 67 is half of field 65, which is copied through field 66, and it reduces field
			// 50 in field 68.
			T1Client.TP726202[67] = T1Client.TP726202[66] / 2;

			T1Client.TP726202[68] = MathUtil.CFindPos(T1Client.TP726202[50] - T1Client.TP726202[67]);

			T1Client.TP726202[52] = T1Client.TP726202.NCSum(51, 68);

			T1Client.TP726202[55] = MathUtil.CFindPos(T1Client.TP1ScheduleG[95]);

			T1Client.TP726202[56] = T1Client.TP729[27];

			T1Client.TP726202[57] = T1Client.TP7267[130];

			T1Client.TP726202[58] = T1Client.TP726202.Sum(56, 57);

			T1Client.TP726202[59] = MathUtil.CFindPos(T1Client.TP726202[55] - T1Client.TP726202[58]);

			// Field 61 is the smallest of the four computed amounts in fields 25, 49, 52 and 59.
			T1Client.TP726202[61] = MathUtil.CFindMinList(new decimal[] { T1Client.TP726202[25], T1Client.TP726202[49], T1Client.TP726202[52], T1Client.TP726202[59] });
		}

		/// <summary>
		/// Takes as much of amount A as the remaining balance allows into B and puts the rest of A
		/// into C. It returns the balance reduced by A, floored at zero. For example, a balance of
		/// 1,000 with A = 600 gives B = 600, C = 0 and returns 400. A next A of 700 then gives B =
		/// 400 and C = 300, and returns 0.
		/// </summary>
		public static decimal CalcTP72630SubsequentYearsAmounts(TSingleGroup ATP72630, int AmountAIndex, int AmountBIndex, int AmountCIndex, decimal RemainingAmountIncludedInTY)
		{

			ATP72630.R[AmountBIndex] = MathUtil.CFindMin(RemainingAmountIncludedInTY, ATP72630.R[AmountAIndex]);

			ATP72630.R[AmountCIndex] = MathUtil.CFindPos(ATP72630.R[AmountAIndex] - ATP72630.R[AmountBIndex]);

			RemainingAmountIncludedInTY = MathUtil.CFindPos(RemainingAmountIncludedInTY - ATP72630.R[AmountAIndex]);

			return RemainingAmountIncludedInTY;
		}

		public static void CalcTP72630(T12011Client T1Client)
		{

			// Each copy is processed on its own. The balance starts from that copy's field 28.
			for (int i = 0; i < T1Client.TP72630.CopyCount; i++)
			{
				TSingleGroup ATP72630 = T1Client.TP72630[i];

				ATP72630.S[2] = T1Client.TP1.S[10];

				ATP72630.R[19] = ATP72630.NCSum(1, 18);

				// Field 2 totals fields 23 and 28.
				ATP72630.R[2] = ATP72630.NCSum(23, 28);

				ATP72630[9] = ATP72630[1];

				ATP72630[12] = ATP72630[18];

				decimal RemainingAmountIncludedInTY = ATP72630.R[28];

				// The field 9 pair uses the balance first and the field 12 pair gets only what is
				// left, so swapping these two calls changes the split.
				RemainingAmountIncludedInTY = CalcTP72630SubsequentYearsAmounts(ATP72630, 9, 10, 11, RemainingAmountIncludedInTY);

				RemainingAmountIncludedInTY = CalcTP72630SubsequentYearsAmounts(ATP72630, 12, 13, 14, RemainingAmountIncludedInTY);

				// Field 15 collects the included parts and field 16 the excluded parts. Together
				// they equal fields 9 and 12 when neither is negative.
				ATP72630[15] = ATP72630[10] + ATP72630[13];

				ATP72630[16] = ATP72630[11] + ATP72630[14];
			}

		}
	}
}
