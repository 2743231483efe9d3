/*
 * Computes the slip-driven part of the return. It walks each slip table (T4A, T4A-RCA, T4, T4AP,
 * T4RIF, T4RSP) from the last slip to the first, derives per-slip fields and raises audits for
 * inconsistent or incomplete slips. It then totals each table into its summary group with
 * SumSlips. For T4 slips it also keeps the links to RL1, T1223 and T2121 groups in step with the
 * slip's fields, and hands each slip to TransferToT2125. The totals then feed T1212, the main T1
 * lines, Schedules 1 and 10, the RPP group and other deductions, so each table's loop must finish
 * before its summary is read.
 */
using System;
using System.Reflection;
using System.Xml.Serialization;
using System.Xml.XPath;
using System.Xml.Xsl;


using Intuit.Tax.Canada.T1.Client;

using ProFileTL;
using ProFileTL.Client;
using ProFileTL.Field;
using ProFileTL.Group;

using Intuit.Tax.Engine.Group;
using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.Engine.Util;


namespace Intuit.Tax.Canada.T12011.Client
{
	public partial class T12011Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder
	{
		#region General Calculations

		/// <summary>
		/// Recurse only decides whether T1Client.Debugging is turned back on after the writes that
		/// switch it off; when Recurse is false it stays off.
		/// </summary>
		static public void CalcT4(T12011Client T1Client, bool Recurse)
		{
			TSingleGroup T4 = null;
			TSingleGroup T4A = null;
			TSingleGroup T4APE = null;
			TSingleGroup T4SLip = null;
			TExpandingGroup T2125SubForm = null;
			TSingleGroup RL1Slip = null;
			TSingleGroup T2121Slip = null;
			TSingleGroup T1223Slip = null;
			// X and i are reused as counters by every section; i is also the slip index passed to
			// AddAudit, so each audit points at the slip being processed.
			int X = 0, i = 0;
			int CopyNo = 0;
			decimal TempD = 0m;
			decimal TempD2 = 0m;
			string TempS;

			// Slips are walked from the last index down to 0; a GroupCount of 0 gives i = -1 and
			// the body never runs.
			i = (int)T1Client.T4ATable.GroupCount - 1;
			while (i >= 0)
			{
				T4A = T1Client.T4ATable[i];

				// A slip that has a name in S[0] but no filled field in any listed range is
				// reported as incomplete; it is still calculated below.
				if (!string.IsNullOrEmpty(T4A.S[0]) &&
					(T4A.Count(0, 7) == 0) &&
					(T4A.Count(9, 12) == 0) &&
					(T4A.Count(14, 29) == 0) &&
					(T4A.Count(34, 35) == 0) &&
					(T4A.Count(39, 66) == 0))
				{
					// Data file missing any required information.
					T1Client.AddAudit2(T12011Main.adIncompleteSlip, T4A, OFDType.ofdSet, 0, T4A.S[0]);
				}

				// Field 36 takes field 4 only when T1Calc[0] is at least 65 and byte 0 is zero;
				// otherwise it is written as 0, so no value from an earlier pass remains.
				if (T1Client.T1Calc[0] >= 65 && T4A.PeekB(0) == 0)
				{ T4A[36] = T4A[4]; }
				else
				{ T4A[36] = 0; }
				// Field 37 prorates field 3 by the share of fields 0 and 4 in the total of fields
				// 0, 1, 4, 5 and 6; below 65, field 4 joins the share only when byte 0 is 1.
				// Example: field 3 = 1000, field 0 = 600, field 4 = 200 and fields 1, 5, 6 = 200
				// give 1000 × 800/1000 = 800 before CDollar.
				if (T1Client.T1Calc[0] >= 65)
				{ T4A[37] = T4A[3] * MathUtil.CSafeDivide(T4A.NCSum(0, 4), T4A.NCSum(0, 1, 4, 5, 6)); }
				else
				{ T4A[37] = T4A[3] * MathUtil.CSafeDivide(T4A[0] + ((T4A.PeekB(0) == 1) ? T4A[4] : 0), T4A.NCSum(0, 1, 4, 5, 6)); }
				T4A[37] = MathUtil.CDollar(T4A[37]);
				T4A[65] = T4A.NCSum(61, 62, 63, 64);

				i--;
			}
			// The summary copies fields 0-12, 14-31, 34-37 and 41-66, so fields 13, 32, 33, 38 and
			// 39 are not totalled here.
			for (X = 0; X <= 12; X++)
			{
				T1Client.T4ASummary[X] = T1Client.T4ATable.SumSlips(X);
			}
			for (X = 14; X <= 29; X++)
			{
				T1Client.T4ASummary[X] = T1Client.T4ATable.SumSlips(X);
			}

			//SectionD Media Fields
			T1Client.T4ASummary[30] = T1Client.T4ATable.SumSlips(30);
			T1Client.T4ASummary[31] = T1Client.T4ATable.SumSlips(31);

			//SectionF Tax Fields
			for (X = 34; X <= 35; X++)
			{
				T1Client.T4ASummary[X] = T1Client.T4ATable.SumSlips(X);
			}

			//SectionE Factors
			for (X = 36; X <= 37; X++)
			{
				T1Client.T4ASummary[X] = T1Client.T4ATable.SumSlips(X);
			}

			for (X = 41; X <= 66; X++)
			{
				T1Client.T4ASummary[X] = T1Client.T4ATable.SumSlips(X);
			}

			// Field 40's total goes through T1.Assign2Values with 363 and the summary group
			// instead of a plain assignment.
			T1Client.T1.Assign2Values(363, T1Client.T4ASummary, 40, T1Client.T4ATable.SumSlips(40));

			// The T4A-RCA pass only checks completeness; fields 1 to 5 are then totalled.
			i = (int)T1Client.T4ARCATable.GroupCount - 1;
			while (i >= 0)
			{
				T4SLip = T1Client.T4ARCATable[i];
				if ((!string.IsNullOrEmpty(T4SLip.S[0])) && (T4SLip.Count(1, 5) == 0))
				{
					// Data file missing any required information.
					T1Client.AddAudit2(T12011Main.adIncompleteSlip, T4SLip, OFDType.ofdSet, 0, T4SLip.S[0]);
				}
				i--;
			}
			for (i = 1; i <= 5; i++)
			{
				T1Client.T4ARCASummary[i] = T1Client.T4ARCATable.SumSlips(i);
			}

			// Each T4 goes through line-type defaults, RL1 linking, the capped earnings fields,
			// audits, T1223 and T2121 link upkeep and the T2125 transfer, in that order, because
			// later steps read fields set by earlier ones.
			i = (int)T1Client.T4Table.GroupCount - 1;
			while (i >= 0)
			{
				T4 = T1Client.T4Table[i];

				// Field 43 copies field 1 only for a non-Quebec filer whose line type is pxLineGM
				// and whose field 42 is positive.
				if (IsNotFilingQuebec(T1Client) == true && T4.B[0] == (int)T1202LineType.pxLineGM && T4[42] > 0)
				{
					T4[43] = T4[1];
				}
				else
				{
					T4[43] = 0;
				}

				// With Rl1Exists set, an RL1 slip stays linked while the T4 holds data outside the
				// excluded fields and is unlinked when it does not; a blank RL1 is taken only when
				// none is linked. Without Rl1Exists, RL1Slip is null and every RL1 step below is
				// skipped.
				if (T1Client.TP1Calc.B[TP1CalcByteType.Rl1Exists] > 0)
				{
					RL1Slip = T4.FindLinkSingle(T1Client.RL1Table);

					if (((T4.IsEmptyExcludes(new int[] { 4, 6, 7, 24, 27, 28 }, new int[] { 2 }, new int[] { 0 }) == true)))
					{
						if (RL1Slip != null)
						{
							RL1Slip.RemoveLink(T4);
							RL1Slip = null;
						}
					}
					else
					{
						if (RL1Slip == null)
						{
							RL1Slip = T1Client.RL1Table.GetBlank();
							T4.AddLink(RL1Slip);
						}
					}
				}
				else
				{ RL1Slip = null; }
				// An unset byte 0 takes T1Info byte 11 for a resident of a Canadian province,
				// before DoT4Other and the line-type tests read it.
				if ((T4.PeekB(0) == 0) && (IsResidentInCdnProvince(T1Client) == true))
				{
					T4.B[0] = T1Client.T1Info.B[11];
				}
				DoT4Other(T4);

				if (T4.B[2] != 1)
				{ T4[7] = MathUtil.CFindMin(T4[1], TaxConstants.EIMaximumEarnings); }
				else
				{ T4[7] = 0; }

				if ((T1Client.TP1Calc.B[TP1CalcByteType.Rl1Exists] > 0) && (RL1Slip != null))
				{ CalcRL1SlipPart1(T4, RL1Slip, T1Client); }

				// When T1 byte 6 is ctCPPorQPP, field 8 reads the RL1 slip's field 8 after
				// CalcRL1SlipPart1 has run on it; otherwise it is field 1 capped at
				// CPPMaxEarnings, and byte 1 of 1 clears it.
				if (T4.B[1] != 1)
				{
					if ((T1Client.T1.B[6] == (int)CPPContributionType.ctCPPorQPP) && (RL1Slip != null))
					{ T4[8] = RL1Slip[8]; }
					else
					{ T4[8] = MathUtil.CFindMin(T4[1], TaxConstants.CPPMaxEarnings); }
				}
				else
				{ T4[8] = 0; }

				// Field TPF1YStringLengthMax and RL1 field 13 move together: zero without an RL1
				// link, a user-entered T4 value is pushed to the RL1, pxLineGM slips derive it,
				// and other line types clear both.
				if ((T1Client.TP1Calc.B[TP1CalcByteType.Rl1Exists] == 0) ||
					(RL1Slip == null))
					T4[TPF1YStringLengthMax] = 0;
				else
					if ((T4.RF[TPF1YStringLengthMax] & GlobalBinaryFlagSet.fUserValue) == GlobalBinaryFlagSet.fUserValue)
				{ RL1Slip[13] = T4[TPF1YStringLengthMax]; }
				else
					if (T4.B[0] == (int)T1202LineType.pxLineGM)
				{
					if (T4.B[3] != 1)
					{
						if ((T4[1] > 0) || (T4[15] > 0))
						{
							// Example: field 1 = 50000 and field 15 = 5000 give 55000, then capped
							// at PPIPMaxEarnings; the same value is mirrored back onto the T4.
							RL1Slip[13] = MathUtil.CFindMin(T4[1] + T4[15], TaxConstants.PPIPMaxEarnings);
							T4[TPF1YStringLengthMax] = RL1Slip[13];
						}
						else
							if (T4[25] > 0)
						{
							// With no earnings in boxes 1 or 15, insurable earnings are worked
							// back from the premium at the rate, a percentage.
							RL1Slip[13] = T4[25] * 100 / TaxConstants.PPIPPayableOnEmploymentIncomeRate;
							T4[TPF1YStringLengthMax] = RL1Slip[13];
						}
						else
						{
							RL1Slip[13] = 0;
							T4[TPF1YStringLengthMax] = 0;
						}
					}
					else
					{
						RL1Slip[13] = 0;
						T4[TPF1YStringLengthMax] = 0;
					}
				}
				else
				{
					T4[TPF1YStringLengthMax] = 0;
					RL1Slip[13] = T4[TPF1YStringLengthMax];
				}

				// Premium audits run only when T1Calc[0] is at least 18; field 4 is accepted from
				// 50 below to 5 above the expected premium, so an expected 800 accepts 750 to 805,
				// and the audit carries the expected amount.
				if (T1Client.T1Calc[0] >= 18)
				{
					if (T4.B[0] == (int)T1202LineType.pxLineGM)
					{
						TempD2 = T4[7];
						TempD = MathUtil.CFindMin(MathUtil.CFindMin(TempD2, TaxConstants.QCEIMaximumEarnings) * TaxConstants.QCEIPremiumRate, TaxConstants.QCEIMaximumPremiums);

						if ((T4[4] > (TempD + 5)) || (T4[4] < (TempD - 50)))
							T1Client.AddAudit(T12011Main.adInvalidT4Box18, new decimal[] { TempD }, 0, i);

					}
					else
					{// Employer seems to be filing federally
						// For other line types, field 25 is subtracted from the capped federal
						// premium before FindPos gives the expected value.
						TempD = MathUtil.FindPos(MathUtil.CFindMin(MathUtil.CFindMin(T4[7], TaxConstants.EIMaximumEarnings) * TaxConstants.EIPremiumRate, TaxConstants.EIMaximumPremiums) - T4[25]);
						if ((T4[4] > (TempD + 5)) || (T4[4] < (TempD - 50)))
						{ T1Client.AddAudit(T12011Main.adInvalidT4Box18, new decimal[] { TempD }, 0, i); }
					}
				}

				// Fields 16 to 17 together exceeding field 5 raises the Box20 audit.
				if ((T4.Sum(16, 17)) > T4[5])
					T1Client.AddAudit(T12011Main.adInvalidT4Box20, 0, i);

				if ((T4[1] == 0) && (T4[2] > 0) && (T4[8] == 0))
					T1Client.AddAudit(T12011Main.adInvalidT4Box24, 0, i);

				// The expected contribution is field 8 less CPPBasicExemption through CFindPos,
				// capped and multiplied by CPPEmployeeRate; fields 2 to 3 must fall in the same
				// -50/+5 window, and byte 0 of 6 selects the Box17 audit instead of Box16.
				TempD = T4.Sum(2, 3);
				TempD2 = MathUtil.CFindMin(MathUtil.CFindPos(T4[8] - TaxConstants.CPPBasicExemption), TaxConstants.CPPMaxEarningsSubjectToContribution) * TaxConstants.CPPEmployeeRate;
				if (T1Client.T1Calc[0] >= 18)
				{
					if ((TempD > (TempD2 + 5)) || (TempD < (TempD2 - 50)))
					{
						if (T4.B[0] != 6)
							T1Client.AddAudit(T12011Main.adInvalidT4Box16, new decimal[] { TempD2 }, 0, i);
						else
							T1Client.AddAudit(T12011Main.adInvalidT4Box17, new decimal[] { TempD2 }, 0, i);
					}
				}

				if ((T4[1] > 1000) && (T4[6] == 0))
					// No income tax has been withheld.
					T1Client.AddAudit(T12011Main.adInvalidT4Box22, 0, i);

				// This reads T4ASummary field 21, so the T4A totals above must be computed first.
				if (T4[5] > 0 && T4[12] == 0 && T1Client.T4ASummary[21] == 0)
				{
					T1Client.AddAudit(T12011Main.adInvalidT4Box52, 0, i);
				}

				if (!string.IsNullOrEmpty(T4.S[0]) && (T4.Count(0, 22) == 0) && (T4.Count(34, 41) == 0)
						&& (T4.NCCount(new[] { 24, TPF1YStringLengthMax, 29, 30}) == 0))
				{
					// Data file missing any required information.
					T1Client.AddAudit2(T12011Main.adIncompleteSlip, T4, OFDType.ofdSet, 0, T4.S[0]);
				}

				if (T1Client.T1Info.BF[24].True(TaxFlags.HasGifiData) == true)
				{
					CalcT4_ConvertClegryLinkText(T1Client, T4);
				}

				// With field 20 positive, S[1] names the linked T1223 copy. A user entry equal to
				// the "new" resource string adds a copy and names it "T1223 #n", n being the
				// zero-based CopyNo plus one; other text that is not the no-transfer string is
				// read as a copy number from character 7 on.
				if (T4[20] > 0)
				{
					if (T4.SF[1].True(GlobalFieldFlagType.fAllUser) == true)
					{
						if (T4.PeekS(1).ToLower().CompareTo(T1Client.ResourceStrings[T12011Main.mstAssetNew].ToLower()) == 0)
						{
							T4.RemoveLink(T1Client.T1223);
							T1223Slip = T1Client.T1223[T1Client.T1223.AddCombination(GlobalFieldFlagType.fAllUser)];
							T4.AddLink(T1223Slip);
							T4.S[1] = "T1223 #" + (T1223Slip.CopyNo + 1);
						}
						else
							if ((T4.PeekS(1).Length > 0) && (T4.PeekS(1).ToLower().CompareTo(T1Client.ResourceStrings[T12011Main.mstNoTransfer].ToLower()) != 0))
						{
							CopyNo = Convert.ToInt32(StrUtil.DelphiSubstring(T4.PeekS(1), 7, T4.PeekS(1).Length));
							T4.RemoveLink(T1Client.T1223);
							// Copy numbers in the text count from 1, so text for copy 3 links
							// T1223[2].
							T4.AddLink(T1Client.T1223[CopyNo - 1]);
						}
						else
						{
							T4.RemoveLink(T1Client.T1223);
							T4.S[1] = T1Client.ResourceStrings[T12011Main.mstNoTransfer];
						}
					}
					// Afterwards the text is checked against the actual link: no link resets it to
					// no transfer, and a different copy rewrites the number.
					if ((T4.PeekS(1) != "") &&
							(T4.PeekS(1).ToLower().CompareTo(T1Client.ResourceStrings[T12011Main.mstNoTransfer].ToLower()) != 0))
					{
						CopyNo = Convert.ToInt32(StrUtil.DelphiSubstring(T4.PeekS(1), 7, T4.PeekS(1).Length));
						T1223Slip = T4.FindLinkSingle(T1Client.T1223);
						if (T1223Slip == null)
						{
							T4.RemoveLink(T1Client.T1223);
							T4.S[1] = T1Client.ResourceStrings[T12011Main.mstNoTransfer];
						}
						else
							if (T1223Slip.CopyNo + 1 != CopyNo)
						{
							T4.S[1] = "T1223 #" + (T1223Slip.CopyNo + 1);
						}
					}
					else
						if (T4.PeekS(1).ToLower().CompareTo(T1Client.ResourceStrings[T12011Main.mstNoTransfer].ToLower()) == 1)
					{
						T4.S[1] = T1Client.ResourceStrings[T12011Main.mstNoTransfer];
					}

				}
				else
				{
					// With field 20 zero, any T1223 link is dropped and S[1] is cleared.
					T4.RemoveLink(T1Client.T1223);
					if (!string.IsNullOrEmpty(T4.PeekS(1)))
						T4.S[1] = "";
				}

				// With field 24 positive, the void flag is taken off S[2] and the T2121 link
				// follows S[2]: empty text or a no-transfer text in either language drops the
				// link; otherwise a copy number is read, and an ArgumentOutOfRangeException from
				// the substring gives 0.
				if (T4[24] > 0)
				{
					T4.AndOrSF(2, ~GlobalFieldFlagType.fVoidUser, GlobalFieldFlagType.fNone);

					if (string.IsNullOrEmpty(T4.PeekS(2)))
					{
						T2121Slip = T4.FindLinkSingle(T1Client.T2121);
						if (T2121Slip != null)
						{
							T4.RemoveLink(T1Client.T2121);
							T2121Slip = null;
						}
					}
					else
				if (T4.PeekS(2).ToLower().CompareTo("No transfer".ToLower()) == 0 || T4.PeekS(2).ToLower().CompareTo("Aucun transfert".ToLower()) == 0)
					{
						T2121Slip = T4.FindLinkSingle(T1Client.T2121);
						if (T2121Slip != null)
						{
							T4.RemoveLink(T1Client.T2121);
							T2121Slip = null;
						}
					}
					else
					{
						try
						{
							CopyNo = StrUtil.DelphiStrToIntDef(StrUtil.DelphiSubstring(T4.S[2], 7, T4.S[2].Length), 0);
						}
						catch (ArgumentOutOfRangeException)
						{
							CopyNo = 0;
						}
						// A user-entered copy number relinks to T2121[CopyNo - 1] when there is no
						// link or the link points at another copy.
						if ((T4.SF[2].True(GlobalFieldFlagType.fAllUser) == true) && (CopyNo > 0))
						{
							T2121Slip = T4.FindLinkSingle(T1Client.T2121);
							if ((T2121Slip == null) || (T2121Slip.CopyNo + 1 != CopyNo))
							{
								T4.RemoveLink(T1Client.T2121);
								T2121Slip = T1Client.T2121[CopyNo - 1];
								T4.AddLink(T2121Slip);
							}
						}
						else
						{
							try
							{
								CopyNo = StrUtil.DelphiStrToIntDef(StrUtil.DelphiSubstring(T4.S[2], 7, T4.S[2].Length), 0);
							}
							catch (ArgumentOutOfRangeException)
							{
								CopyNo = 0;
							}
							if (CopyNo > 0)
							{
								T2121Slip = T4.FindLinkSingle(T1Client.T2121);
								// Calculated text keeps its link only while that copy's first
								// owner row has R[0] above zero; the text is then rewritten to
								// "T2121 #n" if it differs in more than case.
								if ((T2121Slip != null) && (T1Client.T2121Owners[(int)T2121Slip.CopyNo][0].PeekR(0) > 0))
								{
									TempS = "T2121 #" + (T2121Slip.CopyNo + 1);
									if (T4.PeekS(2).ToLower().CompareTo(TempS.ToLower()) != 0)
									{ T4.S[2] = TempS; }
								}
								else
								{
									T4.RemoveLink(T1Client.T2121);
									// Debugging is off around this write to S[2] and is restored
									// only when Recurse is true; the same pattern wraps each later
									// silent write.
									T1Client.Debugging = false;
									T4.S[2] = "";
									if (Recurse == true)
										T1Client.Debugging = true;
									T2121Slip = null;
								}
							}
							else
							{
								T4.RemoveLink(T1Client.T2121);
								T1Client.Debugging = false;
								T4.S[2] = "";
								if (Recurse == true)
									T1Client.Debugging = true;
								T2121Slip = null;
							}
						}
					}
					if ((T2121Slip == null) && string.IsNullOrEmpty(T4.PeekS(2)))
					{
						// The empty loop stops at the first T2121 copy whose first owner row has a
						// nonzero R[0]. Example: copy 0 has no owners and copy 1's first owner has
						// R[0] = 1, so X = 1 and S[2] becomes "T2121 2".
						for (X = 0; (X <= T1Client.T2121.CopyCount - 1) && ((T1Client.T2121Owners[X].GroupCount == 0) || (T1Client.T2121Owners[X][0].PeekR(0) == 0)); X++) { }
						if (X >= T1Client.T2121.CopyCount)
						{
							// When no copy qualifies, a new one is added with two owner rows and
							// its first owner's R[0] set to 1, so the next pass finds it.
							X = T1Client.T2121.AddCombination(GlobalFieldFlagType.fAllUser);
							T1Client.T2121Owners[X].GroupCount = 2;
							T1Client.Debugging = false;
							T1Client.T2121Owners[X][0].R[0] = 1;
							if (Recurse == true)
								T1Client.Debugging = true;
						}
						T2121Slip = T1Client.T2121[X];
						T4.AddLink(T2121Slip);
						T1Client.Debugging = false;
						T4.S[2] = "T2121 " + (X + 1);
						if (Recurse == true)
							T1Client.Debugging = true;
						T2125SubForm = T1Client.T2121Owners[X];
						// A linked copy always keeps at least two owner rows.
						T2125SubForm.GroupCount = MathUtil.IFindMax(2, T2125SubForm.GroupCount);
					}
				}
				else
				{
					// With field 24 zero, the void flag is set on S[2] and its text cleared.
					T4.AndOrSF(2, ~GlobalFieldFlagType.fNone, GlobalFieldFlagType.fVoidUser);
					T1Client.Debugging = false;
					T4.S[2] = "";
					if (Recurse == true)
						T1Client.Debugging = true;
				}

				// The T2125 transfer and CalcRL1SlipPart2 run last, once every field of this slip
				// is final.
				TransferToT2125(T1Client, T4, T1Client.T2125, T1Client.T2125Owners, Recurse);
				if ((T1Client.TP1Calc.B[TP1CalcByteType.Rl1Exists] > 0) && (RL1Slip != null)) { CalcRL1SlipPart2(T1Client, T4, RL1Slip); }

				i--;
			}

			for (X = 0; X <= 6; X++)
			{
				T1Client.T4Summary[X] = T1Client.T4Table.SumSlips(X);
			}

			// Fields 7, 8, 22 and TPF1YStringLengthMax are capped after summing, so several slips
			// together never pass one yearly limit: two slips each at EIMaximumEarnings still give
			// the maximum.
			T1Client.T4Summary[7] = MathUtil.CFindMin(T1Client.T4Table.SumSlips(7), TaxConstants.EIMaximumEarnings);
			T1Client.T4Summary[8] = MathUtil.CFindMin(T1Client.T4Table.SumSlips(8), TaxConstants.CPPMaxEarnings);

			for (X = 9; X <= 21; X++)
			{
				T1Client.T4Summary[X] = T1Client.T4Table.SumSlips(X);
			}

			T1Client.T4Summary[22] = MathUtil.CFindMin(T1Client.T4Table.SumSlips(22), TaxConstants.VolunteerFireFightersMaxClaim);

			for (X = 23; X <= 25; X++)
			{
				T1Client.T4Summary[X] = T1Client.T4Table.SumSlips(X);
			}

			T1Client.T4Summary[TPF1YStringLengthMax] = MathUtil.CFindMin(T1Client.T4Table.SumSlips(TPF1YStringLengthMax), TaxConstants.PPIPMaxEarnings);

			for (X = 29; X <= 44; X++)
			{
				T1Client.T4Summary[X] = T1Client.T4Table.SumSlips(X);
			}

			TempD2 = 0;
			// Schedule10 field 2 adds, for slips with byte 0 = 6 and byte 3 not 1, field
			// TPF1YStringLengthMax when positive or else field 1, plus Bankrupt field 46.
			for (i = 0; i < T1Client.T4Table.GroupCount; i++)
			{
				if (T1Client.T4Table[i].PeekB(0) == 6)
				{
					T4 = T1Client.T4Table[i];
					if (T4.B[3] != 1)
					{
						if (T4[TPF1YStringLengthMax] > 0)
							TempD2 += T4[TPF1YStringLengthMax];
						else
							TempD2 += T4[1];
					}
				}

			}
			T1Client.Schedule10[2] = TempD2 + T1Client.Bankrupt[46];

			// Bankrupt field 43 counts as extra premium only when Bankrupt byte 1 is 2.
			if (T1Client.Bankrupt.B[1] == 2)
			{
				TempD = T1Client.Bankrupt[43];
			}
			else
			{
				TempD = 0;
			}
			if ((T1Client.T1Info.B[11] == (int)ProfileSupport.Common.CdnProvince.cdnQuebec) && (T1Client.T1Info.B[28] == 0))
			{	// if quebec resident then:
				if (T1Client.Bankrupt.B[1] == 2)
				{
					T1Client.Schedule1[133] = MathUtil.CDollar(MathUtil.CFindMinList(T1Client.Schedule10[2] * TaxConstants.PPIPPayableOnEmploymentIncomeRate / 100, TaxConstants.PPIPPayableOnEmploymentIncomeLimit, T1Client.T4Summary[25] + TempD) - MathUtil.CFindMinList(T1Client.Bankrupt[46] * TaxConstants.PPIPPayableOnEmploymentIncomeRate / 100, TaxConstants.PPIPPayableOnEmploymentIncomeLimit, TempD));
				}
				else
				{
					if ((T1Client.Schedule10.PeekR(13) + T1Client.Schedule10[2] + T1Client.Schedule10.PeekR(0)) >= 2000)
						T1Client.Schedule1[133] = MathUtil.CDollar(MathUtil.CFindMinList(T1Client.Schedule10[2] * TaxConstants.PPIPPayableOnEmploymentIncomeRate / 100, TaxConstants.PPIPPayableOnEmploymentIncomeLimit, T1Client.T4Summary[25]));
					else
						T1Client.Schedule1[133] = 0;
				}
			}
			else
			{
				T1Client.Schedule1[133] = 0; // otherwise 
			}

			i = (int)T1Client.T4APTable.GroupCount - 1;
			while (i >= 0)
			{
				T4APE = T1Client.T4APTable[i];

				// T4AP field 2 totals fields 1, 6, 7, 8 and 9; the missing-months audit fires only
				// when field 3 is zero but fields 1 or 6 hold an amount.
				T4APE[2] = T4APE.NCSum(1, 6, 7, 8, 9);

				if (T4APE[3] == 0)
				{
					// No months indicated. Please fill in Box 3. (T4AP#)
					if (T4APE.NCSum(1, 6) > 0)
						T1Client.AddAudit(T12011Main.adT4APNoMonths, 0, i);
				}

				if ((T4APE[6] > 0) && (T1Client.T1Calc[0] < 60))
				{
					T1Client.AddAudit(T12011Main.adUnder65WithCPP, 0, i);
				}

				if (!string.IsNullOrEmpty(T4APE.S[0]) && (T4APE.NCCount(1, 2, 3, 4, 6, 7, 8, 9) == 0))
				{
					// Data file missing any required information.
					T1Client.AddAudit2(T12011Main.adIncompleteSlip, T4APE, OFDType.ofdSet, 0, T4APE.S[0]);
				}
				i--;
			}

			T1Client.T4APSummary[1] = T1Client.T4APTable.SumSlips(1);
			T1Client.T4APSummary[2] = T1Client.T4APTable.SumSlips(2);
			T1Client.T4APSummary[4] = T1Client.T4APTable.SumSlips(4);

			for (X = 6; X <= 9; X++)
			{
				T1Client.T4APSummary[X] = T1Client.T4APTable.SumSlips(X);
			}

			// E Tax Fields
			for (X = 0; X <= 2; X++)
			{
				T1Client.T4E[X] = T1Client.T4ETable.SumSlips(X);
			}

			T1Client.T4E[4] = T1Client.T4ETable.SumSlips(4);
			for (X = 6; X <= 11; X++)
			{
				T1Client.T4E[X] = T1Client.T4ETable.SumSlips(X);
			}
			T1Client.T4E[13] = T1Client.T4ETable.SumSlips(13);
			T1Client.T4E[15] = T1Client.T4ETable.SumSlips(15);

			i = (int)T1Client.T4RIFTable.GroupCount - 1;
			while (i >= 0)
			{
				TSingleGroup T4RIF = T1Client.T4RIFTable[i];

				if (!string.IsNullOrEmpty(T4RIF.S[0]) && (T4RIF.Count(1, 8) == 0))
				{
					// Data file missing any required information.
					T1Client.AddAudit2(T12011Main.adIncompleteSlip, T4RIF, OFDType.ofdSet, 0, T4RIF.S[0]);
				}

				// T4RIF field 9 is field 1 less fields 7 and 8 through CFindPos, plus field 3
				// unless byte 1 is set, and only when T1Calc[0] is at least 65 and byte 0 is zero.
				if ((T1Client.T1Calc[0] >= 65) && (T4RIF.B[0] == 0))
				{
					if (T4RIF.B[1] == 0)
					{ T4RIF[9] = MathUtil.CFindPos(T4RIF[1] - T4RIF[7] - T4RIF[8]) + T4RIF[3]; }
					else
					{ T4RIF[9] = MathUtil.CFindPos(T4RIF[1] - T4RIF[7] - T4RIF[8]); }
				}
				else
				{ T4RIF[9] = 0; }

				// Field 11 prorates field 5 by the share of fields 1 and 3 in fields 1, 3 and 4;
				// byte 2 of 1 takes all of field 5 at 65 or more. Example: fields 1 = 6000, 3 = 0,
				// 4 = 4000 and field 5 = 500 give 300. Below 65, byte 0 of 0 with byte 2 of 1 uses
				// field 4's share instead.
				if (T1Client.T1Calc[0] >= 65)
				{ T4RIF[11] = (T4RIF.B[2] == 1) ? T4RIF[5] : MathUtil.CDollar(MathUtil.CSafeDivide(T4RIF.NCSum(1, 3), T4RIF.NCSum(1, 3, 4)) * T4RIF[5]); }
				else
				{
					if (T4RIF.B[0] == 1)
					{ T4RIF[11] = (T4RIF.B[2] == 1) ? MathUtil.CDollar(MathUtil.CSafeDivide(T4RIF.NCSum(1, 3, 4), T4RIF.NCSum(1, 3, 4)) * T4RIF[5]) : MathUtil.CDollar(MathUtil.CSafeDivide(T4RIF.NCSum(1, 3), T4RIF.NCSum(1, 3, 4)) * T4RIF[5]); }
					else
					{ T4RIF[11] = (T4RIF.B[2] == 1) ? MathUtil.CDollar(MathUtil.CSafeDivide(T4RIF[4], T4RIF.NCSum(1, 3, 4)) * T4RIF[5]) : 0; }
				}

				i--;
			}

			for (X = 1; X <= 8; X++)
			{
				T1Client.T4RIFSummary[X] = T1Client.T4RIFTable.SumSlips(X);
			}

			T1Client.T4RIFSummary[9] = T1Client.T4RIFTable.SumSlips(9);
			T1Client.T4RIFSummary[11] = T1Client.T4RIFTable.SumSlips(11);

			i = (int)T1Client.T4RSPTable.GroupCount - 1;
			while (i >= 0)
			{
				TSingleGroup T4RSP = T1Client.T4RSPTable[i];

				if (!string.IsNullOrEmpty(T4RSP.S[0]) && (T4RSP.Count(0, 11) == 0))
				{
					// Data file missing any required information.
					T1Client.AddAudit2(T12011Main.adIncompleteSlip, T4RSP, OFDType.ofdSet, 0, T4RSP.S[0]);
				}

				// Box 13 calculations
				if (T1Client.T1Calc[0] >= 65)
				{ T4RSP[13] = (T4RSP.B[0] == 0) ? T4RSP[0] : 0; }
				else
				{ T4RSP[13] = 0; }

				// Box 14 calculations
				if ((T1Client.T1Calc[0] >= 65) || (T4RSP.B[0] == 1))
				{ T4RSP[14] = MathUtil.CDollar(MathUtil.CSafeDivide(T4RSP[0], T4RSP.NCSum(0, 3, 4)) * T4RSP[6]); }
				else
				{ T4RSP[14] = 0; }

				i--;
			}

			for (X = 0; X <= 11; X++)
			{
				T1Client.T4RSPSummary[X] = T1Client.T4RSPTable.SumSlips(X);
			}

			for (X = 13; X <= 14; X++)
			{
				T1Client.T4RSPSummary[X] = T1Client.T4RSPTable.SumSlips(X);
			}

			// T1212 field 3 adds field 1 to this year's T4 summary field 18; field 5 is field 3
			// less field 4 through CFindPos.
			T1Client.T1212[0] = TaxConstants.TaxYear;
			T1Client.T1212[2] = T1Client.T4Summary[18];
			T1Client.T1212[3] = T1Client.T1212[1] + T1Client.T1212[2];
			T1Client.T1212[5] = MathUtil.CFindPos(T1Client.T1212[3] - T1Client.T1212[4]);

			#region Main Calculations
			T1Client.T1[20] = MathUtil.CFindPos(T1Client.T4Summary[1] - T1Client.T4Summary[20]) + T1Client.T1212[4] + ((T1Client.Schedule1.B[3] == 1) ? T1Client.T4Summary[22] : 0m);
			T1Client.T1[21] = T1Client.T4Summary[9];

			// When the option is set and T1Calc[0] is over 65, field 1 is forced to OASMaximum
			// with fAuditClear in the OR mask; otherwise fUserValue and fAuditClear are masked
			// off.
			if ((T1Client.GPFormSet.Get_GeneralOptionCheckBox(Module.T12011Module.CompleteMaximumOASKey)) && (T1Client.T1Calc[0] > 65))
			{
				T1Client.T4AOAS.AndOrRF(1, ~GlobalBinaryFlagSet.fNone, GlobalBinaryFlagSet.fAuditClear);
				T1Client.T4AOAS[1] = TaxConstants.OASMaximum;
			}
			else
			{
				T1Client.T4AOAS.AndOrRF(1, ~(GlobalBinaryFlagSet.fUserValue | GlobalBinaryFlagSet.fAuditClear), GlobalBinaryFlagSet.fNone);
			}

			T1Client.T1[23] = T1Client.T4AOAS[1];
			T1Client.T1[24] = T1Client.T4APSummary[2];

			if (T1Client.T1[23] > TaxConstants.OASMaximum)
			{
				T1Client.AddAudit(T12011Main.adMaximumOAS, new decimal[] { TaxConstants.TaxYear, TaxConstants.OASMaximum }, 0, 0);
			}

			T1Client.T1[27] = MathUtil.CFindPos(T1Client.T4E[1] - T1Client.T4E[0]);

			#endregion

			#region Social Assistance Payment Calculations	
			T1Client.T1[47] = T1Client.T5007Summary[0];
			T1Client.T1[49] = T1Client.T4AOAS[2];

			#endregion

			#region Canada Pension Plan

			T1Client.T1[25] = T1Client.T4APSummary[1];

			if (T1Client.T1[25] > 0 && T1Client.T1Info.Bytes[0] == 0)
			{
				T1Client.AddAudit(T12011Main.adClaimDisability);
			}

			#endregion

			#region Registered Pension Plan

			// RPP fields combine the T4 and T4A totals with fields 7 and 8 already held in the
			// group; field 9 then totals fields 1, 2, 6, 7 and 8.
			T1Client.T1RPP[1] = T1Client.T4Summary[5] + T1Client.T4ASummary[20];
			T1Client.T1RPP[3] = T1Client.T4Summary[17] + T1Client.T4ASummary[25] + T1Client.T1RPP[7];
			T1Client.T1RPP[4] = T1Client.T4Summary[16] + T1Client.T4ASummary[24] + T1Client.T1RPP[8];
			T1Client.T1RPP[9] = T1Client.T1RPP.NCSum(1, 2, 6, 7, 8);

			#endregion

			#region Other Deductions				

			T1Client.T1[123] = T1Client.T4Summary[13];
			T1Client.T1OtherDed[36] = T1Client.T4Summary[14];
			T1Client.T1OtherDed[37] = T1Client.T4Summary[19];
			// Field 38 is half of T1212 field 4, passed through CDollar.
			T1Client.T1OtherDed[38] = MathUtil.CDollar(T1Client.T1212[4] * 50 / 100);

			// CalcRC310Part1 must run before its field 3 is copied into field 44.
			CalcRC310Part1(T1Client);
			T1Client.T1OtherDed.R[44] = T1Client.RC310.R[3];

			#endregion
			T1Client.T1OtherDed[42] = T1Client.T1OtherDed.Sum(36, 38) + T1Client.T1OtherDed.NCSum(40, 41, 44) + T1Client.T1OtherDed[87];

			T1Client.T1[124] = T1Client.T1OtherDed[42];
		}

		#endregion

	}
}
