/*
 * Computes the instalment lines of the TP1026 group and sets print flags across the Quebec
 * schedule groups, and supplies small string formatters. Both calculators do nothing unless
 * TP1Calc.B[2] is positive. CalcTP1Instalments copies already computed values from TP1,
 * TP1IncomeTax, TP1OtherCredits and others into TP1026, nets them into three columns, picks an
 * option code and spreads the result over instalment lines. CalcTP1PrintConditions writes byte
 * flags: it first writes per-copy B[1] flags on the 1086 and TP1R groups, and only then reads them
 * back through CalcTP1PrintConditions_Used1086, so that order must be kept.
 */
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.ProfileSupport.Util;
using System;
using System.Collections;

namespace Intuit.Tax.Canada.T12012.Client
{
    public partial class T12012Client : T1Client
    {
		/// <summary>
		/// Must run after the groups it copies from are calculated, since it only reads their
		/// current values; when TP1Calc.B[2] is zero, TP1026 keeps whatever it held before.
		/// </summary>
		public static void CalcTP1Instalments(T12012Client T1Client)
		{
			//IT378, ITS222, ITS223

			if (T1Client.TP1Calc.B[2] > 0)
			{
				// B[1] later chooses between the two option blocks: values other than 1 allow
				// options 1 to 3, and 1 allows only option 4.
				T1Client.TP1026.B[1] = T1Client.T1Instalments.B[1];
				T1Client.TP1026[2] = T1Client.TP1[160];
				T1Client.TP1026[137] = T1Client.TP1[55];
				T1Client.TP1026[81] = T1Client.TP1IncomeTax[47];
				T1Client.TP1026.R[134] = T1Client.TP1IncomeTax.R[64];

				// With TP1ScheduleQ.B[0] set, field 128 becomes the gap between
				// TP1MarginalIncomeTax and TP1IncomeTax, each summed over fields 18 to 20;
				// otherwise it is zero.
				if (T1Client.TP1ScheduleQ.B[0] != 0)
				{
					decimal TempPos = T1Client.TP1MarginalIncomeTax.Sum(18, 20) -
												 T1Client.TP1IncomeTax.Sum(18, 20);

					// A negative gap is turned positive, limited by CFindMin against TP1026[2],
					// then negated again; for example a gap of -500 with TP1026[2] at 300 gives
					// -300.
					if (TempPos < 0)
					{
						T1Client.TP1026[128] =
													 -MathUtil.CFindMin(System.Math.Abs(TempPos),
														 T1Client.TP1026[2]);
					}
					else{
						// A positive gap is limited by CFindMin against CFindPos of the gap plus
						// TP1[40] minus TP1[41], so when TP1[41] exceeds TP1[40] the result can
						// shrink toward zero.
						T1Client.TP1026[128] =
													 MathUtil.CFindMin(TempPos,
														 MathUtil.CFindPos(TempPos +
														 (T1Client.TP1[40] -
														  T1Client.TP1[41])));
					}
				}
				else{
					T1Client.TP1026[128] = 0;
				}

				T1Client.TP1026[82] = T1Client.TP1026.NCSum(new int[] { 1, 127, 136, 80, 133 });
				T1Client.TP1026[83] = T1Client.TP1026.NCSum(new int[] { 2, 128, 137, 81, 134 });
				T1Client.TP1026[84] = T1Client.TP1026.NCSum(new int[] { 3, 129, 138, 90, 135 });
				T1Client.TP1026[5] = T1Client.TP1.NCSum(new int[] { 180, 183 });
				T1Client.TP1026[8] = T1Client.TP1[184];
				T1Client.TP1026[11] = T1Client.TP1OtherCredits[20];
				T1Client.TP1026[14] = T1Client.TP1OtherCredits[18];
				T1Client.TP1026[17] = T1Client.TP1OtherCredits[19];
				T1Client.TP1026[20] = T1Client.TP1OtherCredits[30];
				T1Client.TP1026[99] = T1Client.TP1OtherCredits[29];
				T1Client.TP1026[23] = T1Client.TP1OtherCredits[21];
				T1Client.TP1026[29] = T1Client.TP1OtherCredits[23];
				T1Client.TP1026[32] = T1Client.TP1OtherCredits[25];
				T1Client.TP1026[86] = T1Client.TP1OtherCredits[31];
				T1Client.TP1026[88] = T1Client.TP1OtherCredits[41];
				T1Client.TP1026[36] = T1Client.TP1OtherCredits[42];
				T1Client.TP1026[110] = T1Client.TP1OtherCredits[58];
				T1Client.TP1026[113] = T1Client.TP1[226];
				T1Client.TP1026[119] = T1Client.TP1OtherCredits[60];
				T1Client.TP1026[122] = T1Client.TP1[56];
				T1Client.TP1026[125] = T1Client.TP1OtherCredits[61];
				T1Client.TP1026[131] = T1Client.TP1OtherCredits[78];
				T1Client.TP1026[45] = T1Client.TP1026.NCSum(new int[] { 4, 7, 10, 13, 16, 19, 22, 25, 28, 31, 35, 85, 87, 98, 109, 112, 118, 121, 124 });
				T1Client.TP1026[46] = T1Client.TP1026.NCSum(new int[] { 5, 8, 11, 14, 17, 20, 23, 26, 29, 32, 36, 86, 88, 99, 110, 113, 119, 122, 125 });
				T1Client.TP1026[47] = T1Client.TP1026.NCSum(new int[] { 6, 9, 12, 15, 18, 21, 24, 27, 30, 33, 52, 91, 92, 100, 111, 114, 120, 123, 126 });
				T1Client.TP1026[48] = MathUtil.CFindPos(T1Client.TP1026[82] - T1Client.TP1026[45]);
				T1Client.TP1026[49] = MathUtil.CFindPos(T1Client.TP1026[83] - T1Client.TP1026[46]);
				T1Client.TP1026[50] = MathUtil.CFindPos(T1Client.TP1026[84] - T1Client.TP1026[47]);
				T1Client.TP1026[54] = T1Client.TP1026[48];
				T1Client.TP1026[55] = T1Client.TP1026[49];
				// NCSum over one index puts the value of field 50 into field 56.
				T1Client.TP1026[56] = T1Client.TP1026.NCSum(new int[] { 50 });
				T1Client.TP1026[58] = T1Client.TP1[164];
				T1Client.TP1026[61] = T1Client.TP1[165];
				T1Client.TP1026[140] = T1Client.TP1[73];
				T1Client.TP1026[64] = T1Client.TP1[167];
				T1Client.TP1026[116] = T1Client.TP1[214];
				T1Client.TP1026[66] = T1Client.TP1026.NCSum(new int[] { 57, 60, 63, 115, 139 });
				T1Client.TP1026[67] = T1Client.TP1026.NCSum(new int[] { 58, 61, 64, 116, 140 });
				T1Client.TP1026[68] = T1Client.TP1026.NCSum(new int[] { 59, 62, 65, 117, 141 });
				T1Client.TP1026[69] = T1Client.TP1026.NCSum(new int[] { 54, 66 });
				T1Client.TP1026[70] = T1Client.TP1026.NCSum(new int[] { 55, 67 });
				T1Client.TP1026[71] = T1Client.TP1026.NCSum(new int[] { 56, 68 });

				// Option 0 means no instalments; it stays 0 whenever T1Info[4] is nonzero, because
				// both blocks below require T1Info[4] to be zero.
				int Option = 0;//'Nothing
				//IT378, ITS222, ITS223
				decimal QuebecInstalmentThreeshold = TaxConstants.QuebecInstalmentThreeshold;
				// The two blocks test B[1] as not 1 and as 1, so at most one of them can assign an
				// option.
				if ((T1Client.T1Info[4] == 0) && T1Client.TP1026.B[1] != 1)
				{
					// Option 1 needs column 54 above the threshold together with 55 or 56 above
					// it; options 2 and 3 are only reached when field 1 is zero.
					if (T1Client.TP1026[54] > QuebecInstalmentThreeshold &&
						(T1Client.TP1026[55] > QuebecInstalmentThreeshold ||
						 T1Client.TP1026[56] > QuebecInstalmentThreeshold))
					{
						Option = 1;
					}
					else if (T1Client.TP1026[1] == 0)
					{
						if (T1Client.TP1026[55] > QuebecInstalmentThreeshold ||
									T1Client.TP1026[56] > QuebecInstalmentThreeshold)
						{
							// A tie (71 equal to 70) selects option 2.
							if (T1Client.TP1026[71] >= T1Client.TP1026[70])
							{
								Option = 2;
							}
							else{
								Option = 3;
							}
						}
					}
				}

				if ((T1Client.T1Info[4] == 0) && T1Client.TP1026.B[1] == 1)
				{
					// Option 4 needs 55 and 56 above the threshold, and also 54 when field 1 is
					// positive.
					if ((T1Client.TP1026[1] == 0 && T1Client.TP1026[55] > QuebecInstalmentThreeshold &&
								T1Client.TP1026[56] > QuebecInstalmentThreeshold) || (T1Client.TP1026[1] > 0 &&
								T1Client.TP1026[54] > QuebecInstalmentThreeshold && T1Client.TP1026[55] >
								QuebecInstalmentThreeshold && T1Client.TP1026[56] > QuebecInstalmentThreeshold))
					{
						Option = 4;
					}
				}

				// The chosen option is stored on B[0] and the switch reads the stored byte back.
				T1Client.TP1026.B[0] = (byte)Option;
				switch (T1Client.TP1026.B[0])
				{
					case 1:
						T1Client.TP1026[72] = MathUtil.CDollar(T1Client.TP1026[69] / 4);
						T1Client.TP1026[73] = MathUtil.CDollar(T1Client.TP1026[69] / 4);
						T1Client.TP1026[74] = MathUtil.CDollar(T1Client.TP1026[69] / 4);
						T1Client.TP1026[75] = MathUtil.CDollar(T1Client.TP1026[69] / 4);
						T1Client.TP1026[77] = 0;
						break;
					case 2:
						T1Client.TP1026[72] = MathUtil.CDollar(T1Client.TP1026[70] / 4);
						T1Client.TP1026[73] = MathUtil.CDollar(T1Client.TP1026[70] / 4);
						T1Client.TP1026[74] = MathUtil.CDollar(T1Client.TP1026[70] / 4);
						T1Client.TP1026[75] = MathUtil.CDollar(T1Client.TP1026[70] / 4);
						T1Client.TP1026[77] = 0;
						break;
					case 3:
						T1Client.TP1026[72] = MathUtil.CDollar(T1Client.TP1026[71] / 4);
						T1Client.TP1026[73] = MathUtil.CDollar(T1Client.TP1026[71] / 4);
						// CFindPos keeps the remainder from going below zero before it is halved.
						T1Client.TP1026[74] = MathUtil.CDollar(MathUtil.CFindPos(T1Client.TP1026[70] -
								  T1Client.TP1026.Sum(72, 73)) / 2);
						T1Client.TP1026[75] = MathUtil.CDollar(MathUtil.CFindPos(T1Client.TP1026[70] -
								  T1Client.TP1026.Sum(72, 73)) / 2);
						T1Client.TP1026[77] = 0;
						break;
					case 4:
						T1Client.TP1026.ClearReals(new int[] { 72, 73, 74, 75 });
						if (T1Client.TP1026[1] > 0)
						{
							T1Client.TP1026[77] = MathUtil.CDollar(T1Client.TP1026[69] * 2 / 3);
						}
						else{
							T1Client.TP1026[77] = MathUtil.CDollar(T1Client.TP1026[70] * 2 / 3);
						}
						break;
					default:
						T1Client.TP1026.ClearReals(new int[] { 72, 73, 74, 75, 77 });
						break;
				}

				T1Client.TP1026[76] = T1Client.TP1026.Sum(72, 75);
			}
		}

		//Set Print Conditions
		public static bool CalcTP1PrintConditions_Used1086(TMultiForm T1086Item)
		{
			// Returns true when any copy has B[1] equal to 1; a group with no copies leaves the
			// index at -1 and returns false.
			bool returnValue = default(bool);
			int UseCopy = T1086Item.CopyCount - 1;

			// Scans from the last copy down and stops at the first match, so the index is negative
			// only when no copy matched.
			for (; UseCopy >= 0; UseCopy--)
			{
				if (((TSingleGroup)T1086Item[UseCopy]).B[1] == 1)
				{
					break;
				}
			}

            if (UseCopy < 0)
            { returnValue = false; }
            else
            { returnValue = true; }
			return returnValue;
		}

		//Set Print Conditions
		public static void CalcTP1PrintConditions(T12012Client T1Client)
		{
			//IT378, ITS222, ITS223

			if (T1Client.TP1Calc.B[2] > 0)
			{
				// Convert.ToByte of a bool stores 1 or 0, so every flag below is rewritten on each
				// run, not only set.
				T1Client.TP1ScheduleA.B[0] = System.Convert.ToByte(T1Client.TP1ScheduleA[0] > 0 || T1Client.TP1ScheduleA[1] > 0 ||
							 T1Client.TP1ScheduleA[2] > 0 || T1Client.TP1ScheduleA[34] > 0);

				// Schedule B's flag is forced to 0 when Bankrupt.B[1] is 1; otherwise it is set
				// when NCCount over the listed fields is positive.
				if (T1Client.Bankrupt.B[1] != 1)
				{ //IT378, TP1ACCC
					T1Client.TP1ScheduleB.B[0] =
								System.Convert.ToByte((T1Client.TP1ScheduleB.NCCount(new int[] { 14, 15, 18, 20, 23, 31, 81 }) >
								0));
				}
				else{
					T1Client.TP1ScheduleB.B[0] = 0;
				}
				//IT378, TP1SCMC, TP1SCMS
				T1Client.TP1ScheduleE.B[0] =
						  System.Convert.ToByte(T1Client.TP1ScheduleE[ 1] > 0 || T1Client.TP1ScheduleE[5] > 0 ||
						  T1Client.TP1ScheduleE[32] > 0 || T1Client.TP1ScheduleE[17] > 0 ||
						  T1Client.TP1ScheduleE[21] > 0 || T1Client.TP1ScheduleE[23] >
						  T1Client.TP1ScheduleE[22] || T1Client.TP1ScheduleE[25] > 0);

				//IT378, TP1SCMQ, TP1SCMR
				T1Client.TP1ScheduleF.B[0] =
						  System.Convert.ToByte(T1Client.TP1[165] > 0 && (T1Client.T1Info.B[28] == 0 && T1Client.T1.B[6] == 6));

                /*IT378, TP1SCMG, TP1SCMM, TP1SCMC, TP1SCMS, TP1SCCA, TP1SCCE, TP1SCCF*/
                if ((T1Client.TP1SGSharesTable.SumSlips(4) != 0) ||
                   (T1Client.TP1SGSharesTable.SumSlips(3) != 0) ||
                   (T1Client.TP1SGBondsTable.SumSlips(4) != 0) ||
                   (T1Client.TP1SGBondsTable.SumSlips(5) != 0) ||
                   (T1Client.TP1SGRealEstateTable.SumSlips(2) != 0) ||
                   (T1Client.TP1SGRealEstateTable.SumSlips(3) != 0) ||
                   (T1Client.TP1SGPersonalPropertyTable.SumSlips(2) != 0) ||
                   (T1Client.TP1SGPersonalPropertyTable.SumSlips(3) != 0) ||
                   (T1Client.TP1SGLPPTable.SumSlips(2) != 0) ||
                   (T1Client.TP1SGLPPTable.SumSlips(3) != 0) ||
                   (T1Client.TP1ScheduleG[10] != 0) ||
                   (T1Client.TP1ScheduleG[12] != 0) ||
                   (T1Client.TP1ScheduleG[13] != 0) ||
                   (T1Client.TP1ScheduleG[15] != 0) ||
                   (T1Client.TP1ScheduleG[17] != 0) ||
                   (T1Client.TP1ScheduleG[19] != 0) ||
                   (T1Client.TP1SGResourceTable.SumSlips(4) != 0) ||
                   (T1Client.TP1SGResourceTable.SumSlips(3) != 0) ||
                   (T1Client.TP1ScheduleG[26] != 0) ||
                   (T1Client.TP1ScheduleG[27] != 0) ||
                   (T1Client.TP1SGQFPTable.SumSlips(2) != 0) ||
                   (T1Client.TP1SGQFPTable.SumSlips(3) != 0) ||
                   (T1Client.TP1SGQFishPTable.SumSlips(2) != 0) ||
                   (T1Client.TP1SGQFishPTable.SumSlips(3) != 0) ||
                   (T1Client.TP1SGQSBCSTable.SumSlips(4) != 0) ||
                   (T1Client.TP1SGQSBCSTable.SumSlips(3) != 0) ||
                   (T1Client.TP1ScheduleG[3] != 0) ||
                   (T1Client.TP1ScheduleG[32] != 0) ||
                   (T1Client.TP1ScheduleG[5] != 0) ||
                   (T1Client.TP1ScheduleG[0] != 0) ||
                   (T1Client.TP1ScheduleG[49] != 0) ||

                   (T1Client.TP1ScheduleG[91] != 0) ||
                   (T1Client.TP1ScheduleG[93] != 0))
                    T1Client.TP1ScheduleG.B[0] = 1;
				else{
                    // Cleared when all of the slip sums and fields tested above are zero.
                    T1Client.TP1ScheduleG.B[0] = 0;
				}
                /*IT378, TP1SCMH, TP1SCCD*/
				T1Client.TP1ScheduleH.B[0] =
						  System.Convert.ToByte(T1Client.TP1ScheduleH[22] > 0 || T1Client.TP1ScheduleH[57] > 0);

                // The one-element list makes this a test that Bankrupt.B[1] is not DECEASED; in
                // that case the flag is 0.
                if (!new ArrayList(new BankruptStatus[]
						{BankruptStatus.DECEASED}).Contains((BankruptStatus)T1Client.Bankrupt.B[1]))
				{  //IT378, TP1SCMK? TP1SCCM
					// Set to 1 when TP1[166] is zero; the outer ToByte converts a byte to the same
					// byte.
					T1Client.TP1ScheduleK.B[0] = System.Convert.ToByte(System.Convert.ToByte(T1Client.TP1[166] == 0));
				}
				else{
					T1Client.TP1ScheduleK.B[0] = 0;
				}

				//IT378, TP1SCCP? TP1SCCO
				T1Client.TP1ScheduleJ.B[0] =
						  System.Convert.ToByte(T1Client.TP1ScheduleJ[24] > 0 || T1Client.TP1ScheduleJ[161] > 0);

				T1Client.TP1ScheduleM.B[0] =
						  System.Convert.ToByte(T1Client.TP1ScheduleM[8] > 0 || T1Client.TP1ScheduleM[9] > 0);

				T1Client.TP1ScheduleN.B[0] =
						  System.Convert.ToByte(T1Client.TP1ScheduleN[14] > 0 || T1Client.TP1ScheduleN[23] > 0 ||
						  T1Client.TP1ScheduleN[34] > 0 || T1Client.TP1ScheduleN[35] > 0);

				// Guarantees a row 0 exists before it is read on the next line; this grows the
				// table as a side effect when it was empty.
				if (T1Client.TP1SOTableA.GroupCount < 1)
				{ T1Client.TP1SOTableA.GroupCount = 1; }
				// Needs both a non-empty S[1] on the first row and a positive TP1SO[11].
				T1Client.TP1SO.B[0] =
						  System.Convert.ToByte(((TSingleGroup)T1Client.TP1SOTableA[0]).S[1] != "" && T1Client.TP1SO[11] >
						  0);

				T1Client.TP1ScheduleR.B[0] =
						  System.Convert.ToByte((T1Client.TP1ScheduleR.NCSum(new int[]{8, 11, 12, 15, 20, 21, 23}) > 0));
                /*IT378, TP1SCMN, TP1SCCN*/
				T1Client.TP1ScheduleS.B[0] = System.Convert.ToByte((T1Client.TP1STransfer.SumSlips(0) > 0));

                /*IT378, TP1SCCS $125 & Optimization*/

				T1Client.TP1ScheduleT.B[0] =
						  System.Convert.ToByte(T1Client.TP1ScheduleT[0] > 0 || T1Client.TP1ScheduleT[3] > 0 ||
						  T1Client.TP1ScheduleT[5] > 0 || T1Client.TP1ScheduleT[6] > 0);

                /*IT378, TP1SCCU*/
				T1Client.TP1SelfEmploy.B[1] =
						  System.Convert.ToByte(T1Client.TP1SelfEmploy.NCSum(new int[]{8, 9, 17, 18, 26, 27, 36, 37, 45,46}) !=0);

				//TP-1086R9
				int CopyNr = 0;
				// TempTotal, Item, Recip and Table are shared by all the copy loops below, and
				// each loop reassigns Item and Table before reading them.
				decimal TempTotal = 0;
				TSingleGroup Item, Recip;
				TExpandingGroup Table;

				// Each TP1086 copy gets B[1] = 1 when any recipient row has text in S[0] or a
				// positive amount; the inner loop checks every row without stopping early. These
				// flags feed CalcTP1PrintConditions_Used1086 for TP1Calc.B[20] later, so this loop
				// must run first.
				for (; CopyNr < T1Client.TP1086.CopyCount; CopyNr++)
				{
					bool Arrayfilled = false;
					Item = T1Client.TP1086[CopyNr];
					Table = (TExpandingGroup)T1Client.TP1086RecipientTable[CopyNr];

					for (int rec = 0; rec < Table.GroupCount; rec++)
					{
						Recip = (TSingleGroup)Table[rec];
						if ((Recip.S[0]).Length > 0 || Recip[0] > 0)
						{
							Arrayfilled = true;
						}
					}

					if (Arrayfilled == true)
					{
						Item.B[1] = 1;
					}
					else
					{
						Item.B[1] = 0;
					}
				}

				//IT378, TP1SCCB Optimization
				T1Client.TP1CapitalSummary.B[0] =
						  System.Convert.ToByte(T1Client.TP1CapitalSummary.NCSum(new int[]{3, 7, 11, 15, 19, 23, 27, 31}) != 0);

				//TP-80
				CopyNr = 0;
				// One flag per copy: Bytes[3] is 1 when that copy's slips total more than zero in
				// column 20.
				for (; CopyNr < T1Client.TP_80Auto.CopyCount; CopyNr++)
				{
					Item = T1Client.TP_80[CopyNr];
					Table = (TExpandingGroup)T1Client.TP_80Auto[CopyNr];
					Item.Bytes[3] = System.Convert.ToByte((Table.SumSlips(20) > 0));
				}

				CopyNr = 0;//IT378, TP-80 1086
				// Unlike the TP1086 loop, these flags come from the recipient slip total in column
				// 0, not from a row-by-row text check; they are also read back for TP1Calc.B[20].
				for (; CopyNr < T1Client.TP_801086.CopyCount; CopyNr++)
				{
					Item = T1Client.TP_801086[CopyNr];
					Table = (TExpandingGroup)T1Client.TP_801086RecipientTable[CopyNr];
					Item.B[1] = System.Convert.ToByte((Table.SumSlips(0) > 0));
				}
				//RP-1Auto
				CopyNr = 0;
				// Same pattern as the loop above, writing Bytes[2] from column 21.
				for (; CopyNr < T1Client.TP1FishingAuto.CopyCount; CopyNr++)
				{
					Item = T1Client.TP1Fishing[CopyNr];
					Table = (TExpandingGroup)T1Client.TP1FishingAuto[CopyNr];
					Item.Bytes[2] = System.Convert.ToByte((Table.SumSlips(21) > 0));
				}

				CopyNr = 0;
				// Per-copy B[1] flags later read for TP1Calc.B[20].
				for (; CopyNr < T1Client.TP1Fish1086.CopyCount; CopyNr++)
				{
					Item = T1Client.TP1Fish1086[CopyNr];
					Table = (TExpandingGroup)T1Client.TP1Fish1086RecipientTable[CopyNr];
					Item.B[1] = System.Convert.ToByte((Table.SumSlips(0) > 0));
				}
				//FP-1Auto
				CopyNr = 0;
				// Same pattern, writing Bytes[3] from column 21.
				for (; CopyNr < T1Client.TP1FarmingAuto.CopyCount; CopyNr++)
				{
					Item = T1Client.TP1Farming[CopyNr];
					Table = (TExpandingGroup)T1Client.TP1FarmingAuto[CopyNr];
					Item.Bytes[3] = System.Convert.ToByte((Table.SumSlips(21) > 0));
				}

				CopyNr = 0;
				// Per-copy B[1] flags later read for TP1Calc.B[20].
				for (; CopyNr < T1Client.TP1Farm1086.CopyCount; CopyNr++)
				{
					Item = T1Client.TP1Farm1086[CopyNr];
					Table = (TExpandingGroup)T1Client.TP1Farm1086RecipientTable[CopyNr];
					Item.B[1] = System.Convert.ToByte((Table.SumSlips(0) > 0));
				}
                //IT 378 (TP1QCND)
				T1Client.TP7662.B[0] =
						  System.Convert.ToByte(T1Client.TP7662RetroactiveTable.SumSlips(0) >= 300 ||
						  T1Client.TP7662SupportTable.SumSlips(0) >= 300);

				// Inside this block TP1Calc.B[2] is already positive, so the flag depends only on
				// fields 18 to 20 of TP1IncomeTax.
				T1Client.TP1IncomeTax.B[0] =
						  System.Convert.ToByte(T1Client.TP1Calc.B[2] > 0 && (T1Client.TP1IncomeTax[18] > 0 ||
						  T1Client.TP1IncomeTax[19] > 0 || T1Client.TP1IncomeTax[20] > 0));

				T1Client.TP1QPPContributions.B[0] =
						  System.Convert.ToByte(T1Client.TP1QPPContributions[16] > 0 || T1Client.TP1QPPContributions[21] >
						  0);

				CopyNr = 0; //IT378, TP1SCCR
				// Sets B[1] on each TP1R copy when its table's column 1 total is nonzero;
				// TP1Calc.B[22] reads these flags, so this loop must come first.
				for (; CopyNr < T1Client.TP1R.CopyCount; CopyNr++)
				{
					TSingleGroup Farm = T1Client.TP1R[CopyNr];
					TExpandingGroup Auto = (TExpandingGroup)T1Client.TP1RTable[CopyNr];
					Farm.B[1] = System.Convert.ToByte(Auto.SumSlips(1) != 0);
				}

				//IT378, TP1SCMV
				T1Client.TP1012A.B[0] =
						  System.Convert.ToByte(T1Client.TP1012A[27] > 0 || T1Client.TP1012A[35] > 0 ||
						  T1Client.TP1012A[40] > 0 || T1Client.TP1012A[54] > 0 || T1Client.TP1012A[60] > 0);

				//IT378, TP1SCCV
				T1Client.TP1000.B[0] = System.Convert.ToByte((T1Client.T1Info.B[27] > 0));

				//IGP2
                T1Client.TP1Calc.B[20] = System.Convert.ToByte(CalcTP1PrintConditions_Used1086(T1Client.TP1086) ||
									 CalcTP1PrintConditions_Used1086(T1Client.TP_801086) ||
									 CalcTP1PrintConditions_Used1086(T1Client.TP1Fish1086) ||
									 CalcTP1PrintConditions_Used1086(T1Client.TP1Farm1086));

				// Set when any of the three groups has a positive total in field 12 or 22 across
				// its forms.
				T1Client.TP1Calc.B[21] =
						  System.Convert.ToByte(T1Client.TP_801.SumForms(12) > 0 || T1Client.TP_801.SumForms(22) > 0 ||
						  T1Client.TP801Fishing.SumForms(12) > 0 || T1Client.TP801Fishing.SumForms(22) > 0 ||
						  T1Client.TP801Farming.SumForms(12) > 0 || T1Client.TP801Farming.SumForms(22) > 0);

				// Reuses the 1086 helper on TP1R, relying on the B[1] flags written by the TP1R
				// loop.
				T1Client.TP1Calc.B[22] = System.Convert.ToByte(CalcTP1PrintConditions_Used1086(T1Client.TP1R));

				// Set when field 11 totals more than zero across the TP66 forms.
				T1Client.TP1Calc.B[23] = System.Convert.ToByte((T1Client.TP66.SumForms(11) > 0));
			}
		}

        //Helper Functions for IGP2
        public static string PlaceX(int Value)
        {
            // Only a value of exactly 1 yields "x"; 0, 2 or any other value yields an empty
            // string.
            string returnValue;

            if (Value == 1)
            {
                returnValue = "x";
            }
            else
            {
                returnValue = "";
            }

            return returnValue;
        }

        /// <summary>
        /// Boolean counterpart of the integer PlaceX: true gives "x", false gives "".
        /// </summary>
        public static string PlaceX(bool Value)
        {
            string returnValue;

            if (Value)
            {
                returnValue = "x";
            }
            else
            {
                returnValue = "";
            }

            return returnValue;
        }

        public static string LeadingSpace(string Strg)
        {
            string returnValue = "";
            // A space is prefixed only to non-empty text, so empty input stays empty; a null
            // argument throws when Length is read.
            if (Strg.Length > 0)
            {
                returnValue = " " + Strg;
            }
            else
            {
                returnValue = "";
            }

            return returnValue;
        }

        public static string GetNumber_PadZeros(string Value)
        {
            string returnValue = "";
            // Only one-character strings are padded: "7" becomes "07", while "12" and "" are
            // returned unchanged.
            if (Value.Length == 1)
            {
                returnValue = "0" + Value;
            }
            else
            {
                returnValue = Value;
            }

            return returnValue;
        }

        public static string GetNumber(decimal Value)
        {
            // Convert.ToString uses the current culture and keeps the decimal's scale, so only a
            // value printing exactly as "0" becomes empty; 5 gives "05", while 0.00 prints as
            // "0.00" and is returned as is.
            string strg = System.Convert.ToString(Value);
            if (strg == "0")
            {
                strg = "";
            }
            else
            {
                strg = GetNumber_PadZeros(strg);
            }
            return strg;
        }

        public static string GetBIN(string Value, int lnth)
        {
            string returnValue = Value;
            // "" and "0" give an empty string; any other value is left-padded with zeros to four
            // characters, so "12" becomes "0012" and "12345" stays as is. A null value falls to
            // the default branch and throws on Length.
            switch (Value)
            {
                case "":
                case "0":
                    returnValue = "";
                    break;
                default:
                    while (returnValue.Length < 4)
                    {
                        returnValue = "0" + returnValue;
                    }

                    break;
            }

            return returnValue;
        }
	}
}
