/*
 * Computes the Quebec TP1 worksheets TP1ScheduleQ, TP1ScheduleT, TP726202 and the TP72630 copies,
 * and splits a capital-gains amount between an exemption and income, by reading and writing
 * numbered fields on the shared T12012Client. Each method is static and takes the client, so all
 * state lives in the client's groups, and one method's result reaches another only through those
 * fields. Within a method the order of assignments matters, because later lines read totals
 * written a few lines earlier. CalcScheduleQ and CalcScheduleT do nothing unless TP1Calc.B[2] is
 * positive. CalcInvestments_FindTP1NExemptions writes its results to its two ref parameters, not
 * to a group.
 */
using System;
using Intuit.Tax.Engine;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;
using ProFileTL.Client;
using ProFileTL.Field;
using ProFileTL.Form;
using ProFileTL.Group;
using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.Canada.T12012;

namespace Intuit.Tax.Canada.T12012.Client
{
	public partial class T12012Client : Intuit.Tax.Canada.T1.Client.T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder, IOnlineChanges
	{
        /// <summary>
        /// Fills TP1ScheduleQ in stages: the under-Age65BirthDate block (fields 0–5), the
        /// complementary block (7–14), an RL2 total in 16, then a ratio in 20 built from 16, 17 and
        /// 19. When B[0] is not 1 both blocks are cleared and field 16 is zero, so their totals
        /// come out from zeroed inputs.
        /// </summary>
        public static void CalcScheduleQ(T12012Client T1Client)
        {
            if (T1Client.TP1Calc.B[2] > 0)
            {
                // Joins the two TP1 strings with a comma and a space, e.g. "A" and "B" become "A,
                // B".
                T1Client.TP1ScheduleQ.S[0] = (Convert.ToString(T1Client.TP1.S[12], System.Globalization.CultureInfo.CurrentCulture)) + ", " + (Convert.ToString(T1Client.TP1.S[16], System.Globalization.CultureInfo.CurrentCulture));
                T1Client.TP1ScheduleQ.S[1] = T1Client.TP1.S[13];
                // Passes 15% of TP1OtherIncome[1] to AssignR, e.g. 1000 gives 150; T1OtherDed
                // field 54 is passed with it.
                T1Client.TP1OtherDed.AssignR(36, T1Client.T1OtherDed, 54, T1Client.TP1OtherIncome[1] * 0.15M);
                T1Client.TP1OtherDed.AssignR(37, T1Client.T1OtherDed, 55, SumTP1ForeignBox(T1Client, 4));
                T1Client.TP1OtherDed.R[63] = MathUtil.CDollar(T1Client.TP1OtherIncome.R[93] * 0.5M);
                if (T1Client.TP1ScheduleQ.B[0] == 1)
                {
                    if (T1Client.T1Info[3] < TaxConstants.Age65BirthDate)
                    {
                        T1Client.TP1ScheduleQ.AndOrRF(6, unchecked((FieldFlags)~FieldFlags.Locked), 0);
                        StructUtil.Share2Values(T1Client.TP1ScheduleQ, 6, T1Client.RetirementIncomeTransfer, 2);
                        T1Client.TP1ScheduleQ.AndOrRF(15, unchecked((FieldFlags)~FieldFlags.None), FieldFlags.Locked);
                        T1Client.TP1ScheduleQ[15] = decimal.Zero;
                    }
                    else
                    {
                        T1Client.TP1ScheduleQ.AndOrRF(15, unchecked((FieldFlags)~FieldFlags.Locked), 0);
                        StructUtil.Share2Values(T1Client.TP1ScheduleQ, 15, T1Client.RetirementIncomeTransfer, 2);
                        T1Client.TP1ScheduleQ.AndOrRF(6, unchecked((FieldFlags)~FieldFlags.None), FieldFlags.Locked);
                        T1Client.TP1ScheduleQ[6] = decimal.Zero;
                    }
                }
                // Same test as the first branch above; fields 0–3 are filled only for that case
                // and cleared otherwise, so field 5 is computed from zeros in every other case.
                if ((T1Client.TP1ScheduleQ.B[0] == 1) && (T1Client.T1Info[3] < TaxConstants.Age65BirthDate))
                {
                    T1Client.TP1ScheduleQ[0] = T1Client.TP1OtherIncome[9] + T1Client.Bankrupt[32];
                    if ((T1Client.TP1ScheduleB.RF[55] & FieldFlags.Protected) == FieldFlags.Protected)
                    {
                        T1Client.TP1ScheduleQ[1] = T1Client.TP1ScheduleB[55];
                    }
                    else
                    {
                        T1Client.TP1ScheduleQ[1] = T1Client.T1OtherCredits[9];
                    }
                    T1Client.TP1ScheduleQ[2] = T1Client.TP1ScheduleB[57];
                    if ((T1Client.TP1ScheduleB.RF[59] & FieldFlags.Protected) == FieldFlags.Protected)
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
                T1Client.TP1ScheduleQ[5] = MathUtil.CFindPos(T1Client.TP1ScheduleQ[0] - T1Client.TP1ScheduleQ[4]);
                if ((T1Client.TP1ScheduleQ.B[0] == 1) && (T1Client.T1Info[3] >= TaxConstants.Age65BirthDate))
                {
                    T1Client.TP1ScheduleQ.R[7] = T1Client.TP1OtherIncome.R[1] + T1Client.TP1OtherIncome.R[2] + T1Client.TP1OtherIncome[93] + T1Client.TP1OtherIncome[64] + T1Client.TP1OtherIncome[3] + T1Client.TP1OtherIncome[7] + T1Client.TP1OtherIncPensions.SumSlips(0);

                    // Only T5 groups whose B[0] is 1 add their R[11]; other groups are skipped.
                    decimal tT5PensionSlips = 0M;
                    for (int i = 0; i < T1Client.T5Table.GroupCount; ++i)
                    {
                        TSingleGroup Group = T1Client.T5Table[i];
                        if (Group.B[0] == 1)
                        {
                            tT5PensionSlips += Group.R[11];
                        }
                    }
                    T1Client.TP1ScheduleQ.R[8] = SumRL2Slip(T1Client, T1Client.RL2Table) + T1Client.RL2Summary[11] + tT5PensionSlips;
                    T1Client.TP1ScheduleQ[10] = T1Client.T1OtherCredits[9];
                    T1Client.TP1ScheduleQ[11] = T1Client.TP1ScheduleB[57];
                    if ((T1Client.TP1ScheduleB.RF[59] & FieldFlags.Protected) == FieldFlags.Protected)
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
                // The age test here reads T1Calc[0] against 65, not T1Info[3] against
                // Age65BirthDate as above.
                if (T1Client.TP1ScheduleQ.B[0] == 1)
                {
                    decimal tTotalRL2Amount = 0M;
                    if (T1Client.T1Calc[0] < 65)
                    {
                        // For each RL2 slip, links are tried in order T4A, then T4RSP, then T4RIF,
                        // and the same variable holds each result, so a later lookup runs only
                        // when no earlier link exists.
                        for (int i = 0; i < T1Client.RL2Table.GroupCount; ++i)
                        {
                            TSingleGroup tRL2Table = T1Client.RL2Table[i];
                            TSingleGroup tLinkedT4A = tRL2Table.FindLinkSingle(T1Client.T4ATable);

                            if (tLinkedT4A != null)
                            {
                                if (tLinkedT4A.B[0] == 1)
                                {
                                    tTotalRL2Amount += MathUtil.CDollar(MathUtil.CSafeDivide(tRL2Table.NCSum(0, 1, 11), tRL2Table.NCSum(0, 1, 3, 7)) * tRL2Table[10]);
                                }
                                else
                                {
                                    tTotalRL2Amount += MathUtil.CDollar(MathUtil.CSafeDivide(tRL2Table.NCSum(0, 11), tRL2Table.NCSum(0, 1, 3, 7)) * tRL2Table[10]);
                                }
                            }

                            if (tLinkedT4A == null)
                            {
                                if (tLinkedT4A == null)
                                {
                                    tLinkedT4A = tRL2Table.FindLinkSingle(T1Client.T4RSPTable);
                                    if (tLinkedT4A != null)
                                    {
                                        // With a T4RSP link the same prorated share is added, but
                                        // only when RL2 field 0 or 11 is positive, or field 1 is
                                        // positive and the linked slip's B[0] is 1.
                                        if ((tRL2Table.R[0] > decimal.Zero) || ((tRL2Table.R[1] > decimal.Zero) && (tLinkedT4A != null) && (tLinkedT4A.B[0] == 1)) || (tRL2Table.R[11] > decimal.Zero))
                                        {
                                            tTotalRL2Amount += MathUtil.CDollar(MathUtil.CSafeDivide(tRL2Table.NCSum(0, 1, 11), tRL2Table.NCSum(0, 1, 3, 7)) * tRL2Table.R[10]);
                                        }
                                    }
                                }

                                if (tLinkedT4A == null)
                                {
                                    tLinkedT4A = tRL2Table.FindLinkSingle(T1Client.T4RIFTable);
                                    if (tLinkedT4A != null)
                                    {
                                        // A T4RIF link adds the whole of RL2 field 10, with no
                                        // proration, when its B[0] is 1 with R[1] or R[3]
                                        // positive, or its B[2] is 1 with R[4] positive.
                                        if (((tLinkedT4A.B[0] == 1) && ((tLinkedT4A.R[1] > decimal.Zero) || (tLinkedT4A.R[3] > decimal.Zero))) || ((tLinkedT4A.B[2] == 1) && (tLinkedT4A.R[4] > decimal.Zero)))
                                        {
                                            tTotalRL2Amount += tRL2Table.R[10];
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    { // 65 or older
                        // In this branch only a T4RIF link is looked for; with no link the
                        // prorated share is added, and with a link the full field 10 is added
                        // under the tests below or nothing at all.
                        for (int i = 0; i < T1Client.RL2Table.GroupCount; ++i)
                        {
                            TSingleGroup tRL2Table = T1Client.RL2Table[i];
                            TSingleGroup tLinkedT4Or4APS = tRL2Table.FindLinkSingle(T1Client.T4RIFTable);

                            if (tLinkedT4Or4APS == null)
                            {
                                tTotalRL2Amount += MathUtil.CDollar(MathUtil.CSafeDivide(tRL2Table.NCSum(0, 1, 11), tRL2Table.NCSum(0, 1, 3, 7)) * tRL2Table[10]);
                            }
                            else if ((tLinkedT4Or4APS.R[1] > decimal.Zero) || (tLinkedT4Or4APS.R[3] > decimal.Zero) || ((tLinkedT4Or4APS.B[2] == 1) && (tLinkedT4Or4APS.R[4] > decimal.Zero)))
                            {
                                tTotalRL2Amount += tRL2Table.R[10];
                            }
                        }
                    }
                    T1Client.TP1ScheduleQ[16] = tTotalRL2Amount;
                }
                else
                {
                    T1Client.TP1ScheduleQ[16] = decimal.Zero;
                }
                if (T1Client.SplitPensionIncome.B[1] == 2)

                {
                    T1Client.TP1ScheduleQ[17] = T1Client.TP1ScheduleQ[21];
                }
                else
                {
                    T1Client.TP1ScheduleQ[17] = T1Client.TP1ScheduleQ.NCSum(6, 15);
                }
                T1Client.TP1ScheduleQ[19] = T1Client.TP1ScheduleQ.NCSum(0, 9);
                // Scales field 16 through CMulDiv with field 17 and field 19, then rounds with
                // CDollar.
                T1Client.TP1ScheduleQ[20] = MathUtil.CDollar(MathUtil.CMulDiv(T1Client.TP1ScheduleQ[16], T1Client.TP1ScheduleQ[17], T1Client.TP1ScheduleQ[19]));
            }

            // Runs even when the schedule was skipped; Convert.ToByte(bool) stores 1 when
            // RetirementIncomeTransferCalculator has any group and 0 otherwise.
            T1Client.RetirementIncomeTransfer.B[3] = Convert.ToByte(T1Client.RetirementIncomeTransferCalculator.GroupCount > 0);
        }

		/// <summary>
		/// Fills TP1ScheduleT: first keeps the relation text in S[1] and the name in S[0] in step
		/// with TP1CalcRelation, then sets B[1] from S[1] and runs the numeric chain, where Value
		/// caps field 5. A user-entered S[1] is handled before a user-entered S[0].
		/// </summary>
		public static void CalcScheduleT(T12012Client T1Client, decimal Value)
		{
			if (T1Client.TP1Calc.B[2] > 0)
			{
				byte tCalcRelation;
				// Applies only when S[1] has the UserEntered flag and PeekS finds it non-empty;
				// the texts are lowered with the current culture and compared to the English and
				// French words.
				if (((T1Client.TP1ScheduleT.SF[1] & FieldFlags.UserEntered) == FieldFlags.UserEntered) && !string.IsNullOrEmpty(T1Client.TP1ScheduleT.PeekS(1)))
				{
					// Maps the typed relation to a code: mother words give 2 and father words give
					// 1, but the plain words match only when TP1CalcRelation.B[2] is 1 or 2, and
					// the grand- words only when it is 5; anything else gives 0.
					if ((((string.Compare(T1Client.TP1ScheduleT.S[1].ToLower(), "Mother".ToLower()) == 0) || (string.Compare(T1Client.TP1ScheduleT.S[1].ToLower(), "Mère".ToLower()) == 0)) && IsByteInArray(T1Client.TP1CalcRelation.B[2], new byte[] { 1, 2 }))
						|| (((string.Compare(T1Client.TP1ScheduleT.S[1].ToLower(), "Grandmother".ToLower()) == 0) || (string.Compare(T1Client.TP1ScheduleT.S[1].ToLower(), "Grand-mère".ToLower()) == 0)) && (T1Client.TP1CalcRelation.B[2] == 5)))
					{
						tCalcRelation = 2;
					}
					else if ((((string.Compare(T1Client.TP1ScheduleT.S[1].ToLower(), "Father".ToLower()) == 0) || (string.Compare(T1Client.TP1ScheduleT.S[1].ToLower(), "Père".ToLower()) == 0)) && IsByteInArray(T1Client.TP1CalcRelation.B[2], new byte[] { 1, 2 }))
						|| (((string.Compare(T1Client.TP1ScheduleT.S[1].ToLower(), "Grandfather".ToLower()) == 0) || (string.Compare(T1Client.TP1ScheduleT.S[1].ToLower(), "Grand-père".ToLower()) == 0)) && (T1Client.TP1CalcRelation.B[2] == 5)))
					{
						tCalcRelation = 1;
					}
					else
					{
						tCalcRelation = 0;
					}
					// The code is checked against B[1] first, so the S[1] person wins, with S[6]
					// and S[5] copied; the S[0] person, with S[3] and S[2], is used only when the
					// code is nonzero and did not match B[1].
					if ((T1Client.TP1CalcRelation.B[1] == tCalcRelation) && (T1Client.TP1CalcRelation.S[1] != string.Empty))
					{
						T1Client.TP1ScheduleT.S[0] = T1Client.TP1CalcRelation.S[1];
						T1Client.TP1ScheduleT.S[2] = T1Client.TP1CalcRelation.S[6];
						T1Client.TP1ScheduleT.S[3] = T1Client.TP1CalcRelation.S[5];
					}
					else if ((tCalcRelation != 0) && (T1Client.TP1CalcRelation.S[0] != string.Empty))
					{
						T1Client.TP1ScheduleT.S[0] = T1Client.TP1CalcRelation.S[0];
						T1Client.TP1ScheduleT.S[2] = T1Client.TP1CalcRelation.S[3];
						T1Client.TP1ScheduleT.S[3] = T1Client.TP1CalcRelation.S[2];
					}
				}
				else if (((T1Client.TP1ScheduleT.SF[0] & FieldFlags.UserEntered) == FieldFlags.UserEntered) && !string.IsNullOrEmpty(T1Client.TP1ScheduleT.PeekS(0)))
				{
					// Reverse lookup: the typed name is compared without case to
					// TP1CalcRelation.S[1], then to S[0], and the match supplies the relation code
					// from B[1] or B[0] together with the same two strings as above.
					if (!string.IsNullOrEmpty(T1Client.TP1CalcRelation.S[1]) && string.Compare(T1Client.TP1ScheduleT.S[0].ToLower(), T1Client.TP1CalcRelation.S[1].ToLower()) == 0)
					{
						tCalcRelation = T1Client.TP1CalcRelation.B[1];
						T1Client.TP1ScheduleT.S[2] = T1Client.TP1CalcRelation.S[6];
						T1Client.TP1ScheduleT.S[3] = T1Client.TP1CalcRelation.S[5];
					}
					else if (!string.IsNullOrEmpty(T1Client.TP1CalcRelation.S[0]) && string.Compare(T1Client.TP1ScheduleT.S[0].ToLower(), T1Client.TP1CalcRelation.S[0].ToLower()) == 0)
					{
						tCalcRelation = T1Client.TP1CalcRelation.B[0];
						T1Client.TP1ScheduleT.S[2] = T1Client.TP1CalcRelation.S[3];
						T1Client.TP1ScheduleT.S[3] = T1Client.TP1CalcRelation.S[2];
					}
					else
					{
						tCalcRelation = 0;
					}
					// Only codes 1 and 2 rewrite S[1], taking the grand- resource strings when
					// T1Calc.B[10] is 5; code 2 gives a mother string and code 1 a father string.
					if (IsByteInArray(tCalcRelation, new byte[] { 1, 2 }))
					{
						if (T1Client.T1Calc.B[10] == 5)
						{
							if (tCalcRelation == 2)
							{
								T1Client.TP1ScheduleT.S[1] = T1Client.ResourceStrings[T12012Main.mstGrandMother];
							}
							else
							{
								T1Client.TP1ScheduleT.S[1] = T1Client.ResourceStrings[T12012Main.mstGrandFather];
							}
						}
						else if (tCalcRelation == 2)
						{
							T1Client.TP1ScheduleT.S[1] = T1Client.ResourceStrings[T12012Main.mstMother];
						}
						else
						{
							T1Client.TP1ScheduleT.S[1] = T1Client.ResourceStrings[T12012Main.mstFather];
						}
					}
				}

				// B[1] is derived from the final S[1] text: parent words give 3, any grandparent
				// spelling gives 7, and any other text gives 0.
				if (string.Compare(T1Client.TP1ScheduleT.S[1].ToLower(), "Mother".ToLower()) == 0
					|| string.Compare(T1Client.TP1ScheduleT.S[1].ToLower(), "Mère".ToLower()) == 0
					|| string.Compare(T1Client.TP1ScheduleT.S[1].ToLower(), "Father".ToLower()) == 0
					|| string.Compare(T1Client.TP1ScheduleT.S[1].ToLower(), "Père".ToLower()) == 0)
				{
					T1Client.TP1ScheduleT.B[1] = 3;
				}
				else if (string.Compare(T1Client.TP1ScheduleT.S[1].ToLower(), "Grandmother".ToLower()) == 0 ||
						string.Compare(T1Client.TP1ScheduleT.S[1].ToLower(), "Grand-mère".ToLower()) == 0 ||
						 string.Compare(T1Client.TP1ScheduleT.S[1].ToLower(), "Grandfather".ToLower()) == 0 ||
						  string.Compare(T1Client.TP1ScheduleT.S[1].ToLower(), "Grand-père".ToLower()) == 0 ||
						   string.Compare(T1Client.TP1ScheduleT.S[1].ToLower(), "Grand-parent".ToLower()) == 0 ||
							string.Compare(T1Client.TP1ScheduleT.S[1].ToLower(), "Grandparent".ToLower()) == 0)
				{
					T1Client.TP1ScheduleT.B[1] = 7;
				}
				else
				{
					T1Client.TP1ScheduleT.B[1] = 0;
				}
				T1Client.TP1ScheduleT[7] = T1Client.Schedule11[1];
				T1Client.TP1ScheduleT[8] = MathUtil.CMulDiv(T1Client.TP1ScheduleT[7], TaxConstants.TP1NonRefundableCreditRate, 100M);
				T1Client.TP1ScheduleT[9] = T1Client.TP1[150];
				// Fields 10–13 are filled only when field 7 is positive; otherwise they are
				// cleared, so field 14 then comes from field 9 alone.
				if (T1Client.TP1ScheduleT.R[7] > decimal.Zero)
				{
					T1Client.TP1ScheduleT.R[10] = T1Client.TP1.NCSum(49, 101, 107, 111, 113, 115, 116);
					T1Client.TP1ScheduleT.R[11] = MathUtil.CDollar(MathUtil.CMulDiv(T1Client.TP1ScheduleT.R[10], TaxConstants.TP1NonRefundableCreditRate, 100M));
					T1Client.TP1ScheduleT.R[12] = T1Client.TP1.NCSum(63, 208, 211, 213);
					T1Client.TP1ScheduleT.R[13] = T1Client.TP1ScheduleT.Sum(11, 12);
				}
				else
				{
					T1Client.TP1ScheduleT.ClearReals(10, 11, 12, 13);
				}
				T1Client.TP1ScheduleT[14] = MathUtil.CFindPos(T1Client.TP1ScheduleT[9] - T1Client.TP1ScheduleT[13]);
				T1Client.TP1ScheduleT[15] = MathUtil.CFindPos(T1Client.TP1ScheduleT[8] - T1Client.TP1ScheduleT[14]);
				T1Client.TP1ScheduleT[16] = MathUtil.CMulDiv(T1Client.TP1ScheduleT[15], 100M, TaxConstants.TP1NonRefundableCreditRate);
				// Field 0 takes the same Schedule11[1] as field 7, and field 1 copies field 17,
				// which this method does not write.
				T1Client.TP1ScheduleT[0] = T1Client.Schedule11[1];
				T1Client.TP1ScheduleT[1] = T1Client.TP1ScheduleT[17];
				T1Client.TP1ScheduleT[2] = MathUtil.CFindPos(T1Client.TP1ScheduleT[0] - T1Client.TP1ScheduleT[1]);
				T1Client.TP1ScheduleT[4] = T1Client.TP1ScheduleT.Sum(2, 3);
				// Field 5 is limited by the caller's Value through CFindMin with field 4, and
				// field 6 gets the rest of field 4 unless Bankrupt.B[1] is 1, in which case it is
				// zero.
				T1Client.TP1ScheduleT[5] = MathUtil.CFindPos(MathUtil.CFindMin(T1Client.TP1ScheduleT[4], Value));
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

		/// <summary>
		/// Fills TP726202 as a chain in which each field is written before any later line reads it;
		/// the result is field 61, CFindMinList over fields 25, 49, 52 and 59, which are built
		/// along separate paths.
		/// </summary>
		public static void CalcTP72602(T12012Client T1Client)
		{
			T1Client.TP726202.S[0] = T1Client.T1Info.S[4];
			T1Client.TP726202.S[1] = T1Client.T1Info.S[3];
			T1Client.TP726202.S[2] = T1Client.T1Info.S[1];
			T1Client.TP726202[2] = MathUtil.CFindPos(T1Client.TP726202[0] - T1Client.TP726202[1]);
			// Four thirds of field 5, rounded by CDollar; e.g. 300 gives 400.
			T1Client.TP726202[27] = MathUtil.CDollar(T1Client.TP726202[5] * 4M / 3M);
			// Field 60 is first divided by 10000; e.g. field 28 = 100 and field 60 = 5000 give 100
			// / 0.5 = 200.
			T1Client.TP726202[29] = MathUtil.CSafeDivide(T1Client.TP726202[28], T1Client.TP726202[60] / 10000.00M);
			T1Client.TP726202[4] = T1Client.TP726202[3] * 2M;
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
			// A positive RL15 sum for box 45 is used directly for field 24; only when it is not
			// positive does field 24 fall back to CFindMin of fields 22 and 23.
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
			T1Client.TP726202[43] = T1Client.TP726202.Sum(38, 42) + T1Client.TP726202.NCSum(14, TPF1YStringLengthMax, 54);
			T1Client.TP726202[44] = MathUtil.CFindPos(T1Client.TP726202[35] - T1Client.TP726202[43]);
			T1Client.TP726202[48] = T1Client.TP726202[62] + T1Client.TP726202[63] + T1Client.TP726202[64];
			T1Client.TP726202[46] = MathUtil.CFindPos(T1Client.TP726202[44] - T1Client.TP726202[48]);
			T1Client.TP726202[49] = MathUtil.CDollar(T1Client.TP726202[46] * TaxConstants.TP1CapitalGainsRate);
			T1Client.TP726202[50] = T1Client.TP726202[15] + SumRL15Table(T1Client, 45);
			T1Client.TP726202[51] = T1Client.TP726202[21];
			T1Client.TP726202[66] = T1Client.TP726202[65];
			// Half of field 66 with no rounding; e.g. 1000 gives 500, and 1001 gives 500.5.
			T1Client.TP726202[67] = T1Client.TP726202[66] / 2M;
			T1Client.TP726202[68] = MathUtil.CFindPos(T1Client.TP726202[50] - T1Client.TP726202[67]);
			T1Client.TP726202[52] = T1Client.TP726202.NCSum(51, 68);
			T1Client.TP726202[53] = T1Client.RL11Summary[6] + T1Client.RL15Summary[35] + T1Client.RL15Summary[56];
			T1Client.TP726202[54] = T1Client.RL11Summary[12] + T1Client.RL15Summary[53] + T1Client.RL15Summary[49];
			T1Client.TP726202[55] = MathUtil.CFindPos(T1Client.TP1ScheduleG[95]);
			T1Client.TP726202[56] = T1Client.TP729[27];
			T1Client.TP726202[57] = T1Client.TP7267[130];
			T1Client.TP726202[58] = T1Client.TP726202.Sum(56, 57);
			T1Client.TP726202[59] = MathUtil.CFindPos(T1Client.TP726202[55] - T1Client.TP726202[58]);
			T1Client.TP726202[61] = MathUtil.CFindMinList((T1Client.TP726202[25]), T1Client.TP726202[49], T1Client.TP726202[52], T1Client.TP726202[59]);
		}

		public static void CalcTP72630(T12012Client T1Client)
		{
			// Each TP72630 copy is filled on its own from its own fields, plus TP1.S[10] copied
			// into its S[2].
			for (int i = 0; i < T1Client.TP72630.CopyCount; ++i)
			{
				TSingleGroup tTP72630 = T1Client.TP72630[i];
				tTP72630.S[2] = T1Client.TP1.S[10];
				tTP72630.R[2] = tTP72630.NCSum(1, 28);
				tTP72630[29] = tTP72630[18];
				tTP72630[30] = tTP72630[28];
				// Plain subtraction with no CFindPos, so the result can be negative; e.g. field 18
				// = 100 and field 28 = 150 give -50.
				tTP72630[31] = tTP72630[18] - tTP72630[28];

			}
		}

        public static void CalcInvestments_FindTP1NExemptions(T12012Client T1Client, decimal OrdinaryAnnuity, decimal Trust, ref decimal Exemption, ref decimal CapitalGainsToClaimAsIncome)
        {
            decimal tTotalIncomeWithout80Gain = MathUtil.CFindPos(-T1Client.TP1InvestIncome[15]) + T1Client.TP1[60] + MathUtil.CDollar(T1Client.TP1[64] * 0.5M) + T1Client.TP1ScheduleN.NCSum(TPF1YStringLengthMax, 28, 29) + T1Client.TP1OtherDed[73];
            decimal tTotalDeductionsWithout80Gain = T1Client.TP1.NCSum(22, 23) + MathUtil.CFindPos(T1Client.TP1InvestIncome[15]) + T1Client.RL3Summary[11] + MathUtil.CDollar(T1Client.TP1OtherIncome.NCSum(66, 67) * 0.5M) + OrdinaryAnnuity + T1Client.TP1ScheduleN[11] + T1Client.TP7267[12] + Trust;
            // tTotal80Gain keeps the income-minus-deductions gap, while the next line subtracts
            // the reverse gap, so only one of the two differences can reduce either figure.
            decimal tTotal80Gain = MathUtil.CFindPos(tTotalIncomeWithout80Gain - tTotalDeductionsWithout80Gain);
            decimal tNonCapitalLossesIncludingBusinessLosses = MathUtil.CFindPos(T1Client.TP1NonCapitalLosses[129] + Trust + MathUtil.CFindMin(T1Client.TP7267[9], T1Client.TP7267[12]) - MathUtil.CFindPos(tTotalDeductionsWithout80Gain - tTotalIncomeWithout80Gain));
            decimal tTP1NDiv80Gain = MathUtil.CFindPos(
                          MathUtil.CFindPos((-1 * T1Client.TP1InvestIncome[15])) + MathUtil.CFindPos(-T1Client.TP1[25]) + T1Client.TP1[60]
                        + T1Client.TP1OtherDed[73] + MathUtil.CDollar(T1Client.TP1[64] * 0.5M) + T1Client.TP1OtherDed.Sum(31, 32) + T1Client.T936[9] + T1Client.TP1NonCapitalLosses[129]
                        + MathUtil.CFindMinList(T1Client.TP7267[12], T1Client.TP7267[9]) - (tTotal80Gain + tNonCapitalLossesIncludingBusinessLosses))
                        + T1Client.TP1012B.Sum(6, 8);
            decimal tTotalDeductionsWithMax80GainExemption = T1Client.TP1[22] + T1Client.TP1[23] + MathUtil.CFindPos(T1Client.TP1InvestIncome[15]) + MathUtil.CFindPos(T1Client.TP1[25])
                        + MathUtil.CDollar(T1Client.TP1OtherIncome[66] * 0.5M) + T1Client.TP1OtherIncome.NCSum(57, 63) + T1Client.T936.NCSum(25, TPF1YStringLengthMax, 27) + T1Client.TP7266[9];

            decimal tTP1NDiv332Gain = MathUtil.CFindPos(tTP1NDiv80Gain - tTotalDeductionsWithMax80GainExemption
                                        + T1Client.TP7266[29]);

            decimal tTP727Div333Gain = MathUtil.CFindPos(T1Client.TP7267[8] - T1Client.TP7267[14]);
            decimal tTP727Div334Gain = MathUtil.CFindPos(T1Client.TP7267[8] - (MathUtil.CFindMin(T1Client.T657[25], 1000) + T1Client.T657[TPF1YStringLengthMax] + T1Client.TP7267[78] + tTP1NDiv332Gain + T1Client.TP7267[14]));
            // The room left below 250000 in TP7267[104]; e.g. 200000 gives 50000.
            decimal tTP727Div339Gain = MathUtil.CFindPos(250000 - T1Client.TP7267[104]);

            // At or above 250000 in TP7267[104], all of TP7267[8] is claimed as income and the
            // exemption is zero.
            if (T1Client.TP7267[104] >= 250000)
            {
                CapitalGainsToClaimAsIncome = T1Client.TP7267[8];
                Exemption = 0;
            }
            else
            {
                // The exemption applies only when TP7267[8] is positive and NCSum(8, 104) exceeds
                // 250000, and then only if CFindMinList of the three limits plus TP7267[104]
                // equals exactly 250000; e.g. 200000 with 80000 qualifies when the 50000 room is
                // the smallest limit.
                if (T1Client.TP7267[104] < 250000 && T1Client.TP7267[8] > 0 && T1Client.TP7267.NCSum(8, 104) > 250000)
                {
                    if (MathUtil.CFindMinList(tTP727Div333Gain, tTP727Div334Gain, tTP727Div339Gain) + T1Client.TP7267[104] == 250000)
                    {
                        CapitalGainsToClaimAsIncome = MathUtil.CFindPos(T1Client.TP7267[8] - T1Client.TP7267[134]);
                        Exemption = tTotal80Gain + tNonCapitalLossesIncludingBusinessLosses;
                    }
                    else
                    {
                        CapitalGainsToClaimAsIncome = 0;
                        Exemption = 0;
                    }
                }
                else
                {
                    CapitalGainsToClaimAsIncome = 0;
                    Exemption = 0;
                }

            }
        }
    }
}
