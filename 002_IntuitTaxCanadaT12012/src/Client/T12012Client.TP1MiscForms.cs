/*
 * Fills a set of form groups on a T12012Client from values already held in other groups. The work
 * runs only when TP1Calc.B[2] is positive. It copies identity and preparer text into MR69 and sets
 * MR69's checkbox fields, then builds each TP1R copy and its row table, filling row descriptions
 * through GPFormSet line lookups. It then fills LMU3D, TP10796, each TP752014 copy and TP75201,
 * and gathers beginning and ending carry-forward amounts into TP1BeginningCF and TP1EndingCF. Two
 * small static helpers shift a month number by six and prorate a monthly benefit, keeping a
 * running month count between calls through a ref argument.
 */
namespace Intuit.Tax.Canada.T12012.Client
{
	public partial class T12012Client : Intuit.Tax.Canada.T1.Client.T1Client, ProFileTL.Client.IGPClient, ProFileTL.Client.IGPClientTaxConstants, ProFileTL.Client.IGPClient4, ProFileTL.Client.IGPClient2, ProFileTL.Client.IClientT1013Batch, ProFileTL.Client.IGPClientTP1XMLBuilder, ProFileTL.Client.IOnlineChanges
	{
		/// <summary>
		/// Fills the groups in a fixed order, because later steps read fields that earlier steps
		/// write; for example the MR69.B[14] sum reads B[0], B[11], B[12] and B[16], which the
		/// branches above it have already set. When TP1Calc.B[2] is zero or negative, no field is
		/// written, so values from an earlier run stay in place.
		/// </summary>
		public static void CalcTP1MiscForms(T12012Client T1Client)
		{
			if (T1Client.TP1Calc.B[2] > 0)
			{
				T1Client.MR69.S[0] = T1Client.T1Info.S[3] + " " + T1Client.T1Info.S[4];
				T1Client.MR69.S[12] = T1Client.T1Info.S[11];
				T1Client.MR69.S[1] = T12012Client.GetClientAddress(T1Client, false);
				T1Client.MR69.S[3] = T1Client.T1Info.S[10];
				T1Client.MR69.S[6] = T1Client.T1Info.S[1];

				// MR69.B[13] chooses the branches below: 1 or 2 fill the preparer block and the
				// all-years text, 2 or 5 fill S[45], and any other value clears those fields.
				if ((T1Client.MR69.B[13] == 1) || (T1Client.MR69.B[13] == 2))
				{
					if (T1Client.PreparerFirm.Length > 0)
					{
						T1Client.MR69.S[11] = T1Client.PreparerName + ", " + T1Client.PreparerFirm;
					}
					else
					{
						T1Client.MR69.S[11] = T1Client.PreparerName;
					}
					T1Client.MR69.S[13] = T1Client.PreparerAddress + " " + T1Client.PreparerCity + " " + T1Client.PreparerProvince;
					T1Client.MR69.S[15] = T1Client.PreparerPostalCode;
					T1Client.MR69.S[16] = T1Client.PreparerPhone;
					T1Client.MR69.S[31] = T1Client.T1Info.S[107];
					T1Client.MR69.S[32] = T1Client.T1Info.S[108];
				}
				else
				{
					T1Client.MR69.ClearStrings(new int[] { 11, 13, 15, 16 });
				}

				if ((T1Client.MR69.B[13] == 1) || (T1Client.MR69.B[13] == 2))
				{
					T1Client.MR69.S[17] = T1Client.ResourceStrings[T12012Main.mstAllYears];
				}
				else
				{
					if (T1Client.T1013.B[1] == 2)
					{
						T1Client.MR69.S[17] = T1Client.T1013.S[9];
					}
					else
					{
						T1Client.MR69.ClearStrings(new int[] { 17 });
					}

					// Writes only when the field reads non-zero, so a field that is already zero
					// is not assigned again.
					if (T1Client.MR69.PeekB(0) != 0) T1Client.MR69.B[0] = 0;
				}
				if ((T1Client.MR69.B[13] == 1) || (T1Client.MR69.B[13] == 2))
				{
					// A zero choice defaults to 1. Choice 1 puts the client's name in S[39], 2
					// puts it in S[41], and any other value clears both.
					if (T1Client.MR69.PeekB(16) == 0) T1Client.MR69.B[16] = 1;
					if (T1Client.MR69.B[16] == 1)
					{
						T1Client.MR69.S[39] = T1Client.T1Info.S[3] + " " + T1Client.T1Info.S[4];
						T1Client.MR69.S[41] = "";
					}
					else if (T1Client.MR69.B[16] == 2)
					{
						T1Client.MR69.S[39] = "";
						T1Client.MR69.S[41] = T1Client.T1Info.S[3] + " " + T1Client.T1Info.S[4];
					}
					else
					{
						T1Client.MR69.ClearStrings(new int[] { 39, 41 });
					}
					T1Client.MR69[0] = (T12012Client.TaxConstants.EndOfTaxYear + 1096);
					T1Client.MR69[2] = Intuit.Tax.ProfileSupport.Misc.TDateTime.Now;				
				}
				else
				{
					T1Client.MR69.ClearStrings(new int[] { 39, 41 });
					T1Client.MR69.ClearReals(new int[] { 0, 2 });
					if (T1Client.MR69.PeekB(16) != 0) T1Client.MR69.B[16] = 0;
				}

				if ((T1Client.MR69.B[13] == 2) || (T1Client.MR69.B[13] == 5))
				{
					// B[11] is 1 only for choice 5; for choice 2 it is reset to 0 while S[45] is
					// still filled.
					if (T1Client.MR69.B[13] == 5) T1Client.MR69.B[11] = 1; else T1Client.MR69.B[11] = 0;
					T1Client.MR69.S[45] = T1Client.T1Info.S[3] + " " + T1Client.T1Info.S[4];
				}
				else
				{
					T1Client.MR69.B[11] = 0;
					T1Client.MR69.ClearStrings(new int[] { 45 });
					if (T1Client.MR69.PeekB(12) != 0) T1Client.MR69.B[12] = 0;
				}


				// B[14] becomes 1 when any of the fourteen listed fields is non-zero; an all-zero
				// set gives 0.
				if ((T1Client.MR69.B[0] + T1Client.MR69.B[1] + T1Client.MR69.B[10] + T1Client.MR69.B[6] + T1Client.MR69.B[2] + T1Client.MR69.B[4] + T1Client.MR69.B[5] + T1Client.MR69.B[11] + T1Client.MR69.B[12] + T1Client.MR69.B[17] + T1Client.MR69.B[18] + T1Client.MR69.B[20] + T1Client.MR69.B[21] + T1Client.MR69.B[16]) > 0)
				{
					T1Client.MR69.B[14] = 1;
				}
				else
				{
					T1Client.MR69.B[14] = 0;
				}

				int i = 0;
				// Each TP1R copy is paired with the TP1RTable entry at the same index i.
				while (i < T1Client.TP1R.CopyCount)
				{
					Intuit.Tax.Engine.Group.TSingleGroup myGroup = T1Client.TP1R[i];
					// A zero year defaults to the tax year, and S[15] then holds that year as
					// text, for example "2012" when the default applies.
					if ((myGroup.PeekR(0) == 0))
					{
						myGroup[0] = T12012Client.TaxConstants.TaxYear;
					}
					myGroup.S[15] = System.Convert.ToString(myGroup[0]);

					myGroup.S[0] = T1Client.T1Info.S[4];
					myGroup.S[1] = T1Client.T1Info.S[3];
					myGroup.S[2] = T1Client.T1Info.S[1];
					myGroup.S[3] = T1Client.TP1Calc.S[2];
					myGroup.S[4] = T1Client.T1Info.S[10];
					myGroup[2] = T1Client.T1Info[7];
					myGroup.S[10] = T1Client.T1Info.S[11];
					myGroup.S[11] = T1Client.T1Info.S[35];
					myGroup.S[17] = T1Client.T1Info.S[0];

					if ((myGroup.B[0] != 0))
					{
						// The preparer's name is preferred, and the firm name is used when the
						// name is null or empty; S[5] is emptied when B[0] is zero.
						if (!string.IsNullOrEmpty(T1Client.PreparerName))
						{
							myGroup.S[5] = T1Client.PreparerName;
						}
						else
						{
							myGroup.S[5] = T1Client.PreparerFirm;
						}
					}
					else
					{
						myGroup.S[5] = string.Empty;
					}

					Intuit.Tax.Engine.Group.TExpandingGroup myTable = T1Client.TP1RTable[i];
					
					for (int j = 0; j < myTable.GroupCount; j++)
					{
						Intuit.Tax.Engine.Group.TSingleGroup myRow = myTable[j];
						// R[0] holds a line number that may carry a fraction. Convert.ToInt64
						// rounds to the nearest whole, and a non-zero difference means a
						// fractional line such as 12.5. That value is passed as text "12.5", with
						// any comma turned into a dot so the lookup does not depend on the
						// culture's decimal separator. A whole value such as 12 is passed as the
						// integer 12.
						long wholePart = System.Convert.ToInt64(myRow[0]);
						ProFileTL.Field.IFieldDictionaryItem line;
						if ((System.Math.Abs((myRow[0] - wholePart)) != 0))
						{
							line = T1Client.GPFormSet.FindLineInformation(Intuit.Tax.Engine.Audit.TLineNumberHelper.LineNumber((short)(1001), myRow.R[0].ToString("0.#").Replace(',', '.')), false);
						}
						else
						{
							line = T1Client.GPFormSet.FindLineInformation(Intuit.Tax.Engine.Audit.TLineNumberHelper.LineNumber((short)(1001), (int)(System.Math.Floor((double)myRow.R[0]))), false);	
						}

						// A description is taken only from a line that exists, is a string field
						// and is not a local variable; otherwise the same number is looked up
						// again under form code 1055, and S[1] is emptied if that also fails.
						if (((line != null) && (line.FieldCode.FDType == ProFileTL.Field.FieldData.TString)) && (line.ArgType != ProFileTL.Evaluator.ArgumentType.TArgLocalVariable))
						{
							myRow.S[1] = line.Description;
						}
						else
						{
							if ((System.Math.Abs((myRow[0] - wholePart)) != 0))
							{
								line = T1Client.GPFormSet.FindLineInformation(Intuit.Tax.Engine.Audit.TLineNumberHelper.LineNumber((short)(1055), myRow.R[0].ToString().Replace(',', '.')), false);
							}
							else
							{
								line = T1Client.GPFormSet.FindLineInformation(Intuit.Tax.Engine.Audit.TLineNumberHelper.LineNumber((short)(1055),(int)(System.Math.Floor((double)myRow.R[0]))), false);	
							}

							if (((line != null) && (line.FieldCode.FDType == ProFileTL.Field.FieldData.TString)) && (line.ArgType != ProFileTL.Evaluator.ArgumentType.TArgLocalVariable))
							{
								myRow.S[1] = line.Description;
							}
							else
							{
								myRow.S[1] = "";
							}
						}
						// R[2] is the gap between R[1] and R[3], and S[2] gives its direction:
						// R[1]=100 and R[3]=150 give R[2]=50 with "+". Equal amounts give 0 with
						// "-".
						myRow[2] = System.Math.Abs(myRow[1] - myRow[3]);
						if ((myRow[1] < myRow[3]))
						{
							myRow.S[2] = "+";
						}
						else
						{
							myRow.S[2] = "-";
						}
					}
					// B[2] reflects the rows entered before the blank line is added below. B[3] is
					// computed after AddBlankLine, so it is 1 only if the table is still empty
					// afterwards.
					if (myTable.GroupCount > 0)
					{
						myGroup.B[2] = 1;
					}
					else
					{
						myGroup.B[2] = 0;
					}
					myTable.AddBlankLine(new int[] { 1, 1, 2, 3 }, new int[] { 1 }, new int[] { });
					if (myTable.GroupCount == 0)
					{
						myGroup.B[3] = 1;
					}
					else
					{
						myGroup.B[3] = 0;
					}
					if (myTable.GroupCount > 0)
					{
						// S[16] takes the first row's R[0] as text, or is emptied when there are
						// no rows.
						myGroup.S[16] = System.Convert.ToString(((Intuit.Tax.Engine.Group.TSingleGroup)(myTable[0])).R[0]);
					}
					else
					{
						myGroup.S[16] = "";
					}
					i++;
				}
				// LMU3D identity fields are filled only for choice 2 in B[3]; any other choice
				// clears them and zeroes real 0.
				if ((T1Client.LMU3D.B[3] == 2))
				{
					T1Client.LMU3D.S[0] = T1Client.T1Info.S[4] + " " + T1Client.T1Info.S[3];
					T1Client.LMU3D.S[2] = T1Client.T1Info.S[1];
					T1Client.LMU3D[0] = T1Client.T1Info[7];
					T1Client.LMU3D.S[11] = T1Client.T1Info.S[11];
				}
				else
				{
					T1Client.LMU3D.ClearStrings(new int[] { 0, 2, 11 });
					T1Client.LMU3D[0] = 0;
				}
				if ((T1Client.T1DD.B[2] == 1 && T1Client.LMU3D.B[3] != 1))
				{
					T1Client.LMU3D.S[8] = T1Client.T1DD.S[15];
					T1Client.LMU3D.S[9] = T1Client.T1DD.S[16];
					T1Client.LMU3D.S[10] = T1Client.T1DD.S[17];
					// AND with all bits set keeps every existing flag, and OR adds ftChanged.
					T1Client.LMU3D.AndOrSFList(new int[] { 8, 9, 10 }, unchecked((ProFileTL.Field.FieldFlags)(int)-1), ProFileTL.Field.FieldFlags.ftChanged);
				}
				else
				{
					// AND with -4 clears the two lowest flag bits before ftNormal is ORed in.
					T1Client.LMU3D.AndOrSFList(new int[] { 8, 9, 10 }, unchecked((ProFileTL.Field.FieldFlags)(int)-4), ProFileTL.Field.FieldFlags.ftNormal);
				}
				T1Client.TP10796[0] = T12012Client.TaxConstants.TaxYear;
				T1Client.TP10796.S[0] = T1Client.TP1Calc.S[3];
				T1Client.TP10796.S[1] = T1Client.T5004.S[1];
				T1Client.TP10796.S[2] = T1Client.T5004.S[3];
				Intuit.Tax.Canada.T1.Util.T1TaxUtil.LinkAndCopyTables(T1Client.T5004Table, T1Client.TP10796Table, new int[] { 1, 2, 3 }, new int[] { 2 }, new int[] { });
				// TP10796[1] is the sum of column 3 over the table just linked and copied from
				// T5004Table.
				T1Client.TP10796[1] = T1Client.TP10796Table.SumSlips(3);

				int SeqNumber = 0;
				// Each TP752014 copy is paired with the T2201 copy at the same index. T2201.B[0]
				// chooses the source of name and real 1: 1 and 2 take different T1Info fields, 3
				// takes the T2201 copy's own fields, and any other value clears them.
				while (SeqNumber < T1Client.TP752014.CopyCount)
				{
					Intuit.Tax.Engine.Group.TSingleGroup T2201 = T1Client.T2201[SeqNumber];
					Intuit.Tax.Engine.Group.TSingleGroup TP752014 = T1Client.TP752014[SeqNumber];
					TP752014[0] = T12012Client.TaxConstants.TaxYear;
					if (T2201.B[0] == 1)
					{
						TP752014.S[0] = T1Client.T1Info.S[4];
						TP752014.S[1] = T1Client.T1Info.S[3];
						TP752014.S[2] = T1Client.T1Info.S[1];
						TP752014[1] = T1Client.T1Info[3];
					}
					else if (T2201.B[0] == 2)
					{
						TP752014.S[0] = T1Client.T1Info.S[24];
						TP752014.S[1] = T1Client.T1Info.S[23];
						TP752014.S[2] = T1Client.T1Info.S[21];
						TP752014[1] = T1Client.T1Info[1];
					}
					else if (T2201.B[0] == 3)
					{
						TP752014.S[0] = T2201.S[9];
						TP752014.S[1] = T2201.S[8];
						TP752014.S[2] = T2201.S[6];
						TP752014[1] = T2201[1];
					}
					else
					{
						TP752014.ClearReals(new int[] { 1 });
						TP752014.ClearStrings(new int[] { 0, 1, 2 });
					}
					SeqNumber = SeqNumber + 1;
				}
				// TP75201 is filled only when T1.B[6] is 6 and TP75201.B[1] is 1; otherwise its
				// fields are cleared.
				if ((T1Client.T1.B[6] == 6 && T1Client.TP75201.B[1] == 1))
				{
					T1Client.TP75201.S[0] = T1Client.T1Info.S[4] + " " + T1Client.T1Info.S[3].Trim();
					T1Client.TP75201.S[1] = T1Client.T1Info.S[1];
					T1Client.TP75201.S[2] = T1Client.TP1Calc.S[0];
					T1Client.TP75201.S[3] = T1Client.TP1Calc.S[1];
					T1Client.TP75201.S[4] = T1Client.T1Info.S[10];
					T1Client.TP75201[0] = T12012Client.TaxConstants.TaxYear;
					T1Client.TP75201[1] = T1Client.T1Info[7];
					T1Client.TP75201.S[10] = T1Client.T1Info.S[11];
				}
				else
				{
					T1Client.TP75201.ClearReals(new int[] { 0, 1 });
					T1Client.TP75201.ClearStrings(new int[] { 0, 1, 2, 3, 4, 10 });
				}

				// Carry-Forward
				T1Client.TP7662.S[0] = T1Client.T1Info.S[4];
				T1Client.TP7662.S[1] = T1Client.T1Info.S[3];
				T1Client.TP7662.S[2] = T1Client.T1Info.S[1];

				int iCF;
				bool bHasData;
				// Scans carry-over rows from the last to the first and stops at the first non-zero
				// R[0], so TP1.B[22] is 1 when any row holds an amount. The scan runs before the
				// blank line is added below.
				iCF = T1Client.TP7662CarryOver.GroupCount;
				bHasData = false;
				while ((iCF > 0) && (!bHasData))
				{
					if (((Intuit.Tax.Engine.Group.TSingleGroup)(T1Client.TP7662CarryOver[iCF - 1])).R[0] != 0)
					{
						bHasData = true;
					}
					iCF--;
				}
				if (bHasData)
					T1Client.TP1.B[22] = 1;
				else
					T1Client.TP1.B[22] = 0;


				// new int[1] is a one-element array holding 0.
				T1Client.TP7662RetroactiveTable.AddBlankLine(new int[1], new int[0], new int[0]);
				T1Client.TP7662SupportTable.AddBlankLine(new int[1], new int[0], new int[0]);
				T1Client.TP7662CarryOver.AddBlankLine(new int[1], new int[0], new int[0]);

				// Group all amounts in Tp1BeginningCF TP1 9000 and Tp1EndingCF TP1 9001
				T1Client.TP1BeginningCF[3] = T1Client.TP729.NCSum(new int[] { 0, 2, 4, 6, 19, 47 });

				// The ending amount in column 3 adds TP1012A[69] to the TP729 fields.
				T1Client.TP1EndingCF[3] = T1Client.TP729.NCSum(new int[] { 37, 44, 51, 54, 64, 74 }) + T1Client.TP1012A[69];

				T1Client.TP1BeginningCF[4] = T1Client.TP1NonCapitalLosses[24];

				T1Client.TP1EndingCF[4] = T1Client.TP1NonCapitalLosses[26];
				T1Client.TP1BeginningCF[5] = T1Client.TP1NonCapitalLosses[123];
				T1Client.TP1EndingCF[5] = T1Client.TP1NonCapitalLosses[125];
				T1Client.TP1BeginningCF[6] = T1Client.TP1NonCapitalLosses[73];
				T1Client.TP1EndingCF[6] = T1Client.TP1NonCapitalLosses[75];
				T1Client.TP1BeginningCF[7] = T1Client.TP1NonCapitalLosses[130];
				T1Client.TP1EndingCF[7] = T1Client.TP1NonCapitalLosses[133];

				T1Client.TP1BeginningCF[8] = T1Client.TP1LPP[24];
				T1Client.TP1EndingCF[8] = T1Client.TP1LPP[26];

				// Column 10 sums field 11 (beginning) and field 9 (ending) over all copies of
				// three form groups.
				T1Client.TP1BeginningCF[10] = T1Client.TP_801.SumForms(11) + T1Client.TP801Fishing.SumForms(11) + T1Client.TP801Farming.SumForms(11);
				T1Client.TP1EndingCF[10] = T1Client.TP_801.SumForms(9) + T1Client.TP801Fishing.SumForms(9) + T1Client.TP801Farming.SumForms(9);

				T1Client.TP1BeginningCF[13] = T1Client.TP1ScheduleG.NCSum(new int[] { 0, 19, 182 });
				T1Client.TP1EndingCF[13] = T1Client.TP1ScheduleG.NCSum(new int[] { 5, 17, 20, 44, 180 });

				T1Client.TP1BeginningCF[14] = T1Client.TP7267[79];
				T1Client.TP1EndingCF[14] = T1Client.TP7267.NCSum(new int[] { 79, 130 });

				T1Client.TP1BeginningCF[15] = T1Client.TP7267[75];
				T1Client.TP1EndingCF[15] = T1Client.TP7267[18];

				T1Client.TP1BeginningCF[16] = T1Client.TP7267[20];
				T1Client.TP1EndingCF[16] = T1Client.TP7267[20] + T1Client.TP2321[26];
				T1Client.TP1BeginningCF[17] = T1Client.TP7266[29];
				T1Client.TP1EndingCF[17] = T1Client.TP7266.NCSum(new int[] { 30, 31 });

				T1Client.TP1BeginningCF[24] = T1Client.TP59n[63] + T1Client.TP_80Client.SumForms(47) + T1Client.TP1FishingClient.SumForms(42) + T1Client.TP1FarmingClient.SumForms(42);
				T1Client.TP1EndingCF[24] = T1Client.TP59n[71] + T1Client.TP_80Client.SumForms(50) + T1Client.TP1FishingClient.SumForms(45) + T1Client.TP1FarmingClient.SumForms(45);
				T1Client.TP1BeginningCF[25] = T1Client.TP1Donations[36];
				T1Client.TP1EndingCF[25] = T1Client.TP1Donations[38];

				T1Client.TP1BeginningCF[40] = T1Client.TP1Donations[14];
				T1Client.TP1EndingCF[40] = T1Client.TP1Donations[19];

				T1Client.TP1BeginningCF[26] = T1Client.TP1ScheduleT[3];
				T1Client.TP1EndingCF[26] = T1Client.TP1ScheduleT[6];

				T1Client.TP1BeginningCF[32] = T1Client.TP1ScheduleM[5];
				T1Client.TP1EndingCF[32] = T1Client.TP1ScheduleM[9];

				T1Client.TP1BeginningCF[27] = T1Client.TP347.SumForms(12);
				T1Client.TP1EndingCF[27] = T1Client.TP347.SumForms(45);

				T1Client.TP1BeginningCF[28] = T1Client.TP1RPP.NCSum(new int[] { 10, 30, 22 });
				T1Client.TP1EndingCF[28] = T1Client.TP1RPP.NCSum(new int[] { 19, 39, 41 });

				T1Client.TP1BeginningCF[30] = T1Client.TP77642Table[23];
				T1Client.TP1EndingCF[30] = T1Client.TP77642Table[26];

				T1Client.TP1BeginningCF[31] = T1Client.TP1FTC.SumForms(64);
				T1Client.TP1EndingCF[31] = T1Client.TP1FTC.SumForms(94);

				T1Client.TP1BeginningCF[37] = T1Client.RL10[22];
				T1Client.TP1EndingCF[37] = T1Client.RL10[50];

				T1Client.TP1BeginningCF[38] = T1Client.TP1ScheduleN[36];
				T1Client.TP1EndingCF[38] = T1Client.TP1ScheduleN[35];
				T1Client.TP1BeginningCF[44] = T1Client.TP96532[32];
				T1Client.TP1EndingCF[44] = T1Client.TP96532.NCSum(new int[] { 40, 43, 46, 49, 52 });

				// Convert.ToByte turns the test into 1 or 0: B[0] is 1 when the beginning or the
				// ending sum over the same twenty-three columns is non-zero.
				T1Client.TP1EndingCF.B[0] = System.Convert.ToByte(T1Client.TP1BeginningCF.NCSum(new int[] { 3, 4, 5, 6, 7, 8, 10, 13, 14, 15, 16, 17, 24, 25, 40, 26, 32, 27, 28, 30, 31, 37, 44 }) != 0 || T1Client.TP1EndingCF.NCSum(new int[] { 3, 4, 5, 6, 7, 8, 10, 13, 14, 15, 16, 17, 24, 25, 40, 26, 32, 27, 28, 30, 31, 37, 44 }) != 0);

			}
		}

		/// <summary>
		/// Shifts a month number by six: 1–6 map to 7–12 and 7–12 map to 1–6, so 3 gives 9 and 9
		/// gives 3. Outside 1–12, 0 gives 6 and 13 gives 7.
		/// </summary>
		public static int CalcTP1ChildTaxBenefit_GetMonthCount(ushort Month)
		{
			int tmpInt;
			if (Month < 7)
			{
				tmpInt = (Month + 6);
			}
			else
			{
				tmpInt = (Month - 6);
			}
			return tmpInt;
		}

		/// <summary>
		/// Returns a benefit for a number of months and updates MonthsLeft, so a caller can carry
		/// the remaining count into the next call.
		/// </summary>
		public static decimal CalcTP1ChildTaxBenefit_CalcBenefit(decimal CutOffAge, decimal Age, decimal Benefit, ushort Month, ref decimal MonthsLeft)
		{
			decimal result;

			// The month is shifted by six before use; in the branches below, Month means that
			// shifted count.
			Month = (ushort) CalcTP1ChildTaxBenefit_GetMonthCount(Month);
			
			if (Age < CutOffAge)
			{
				// Under the cut-off age, a zero MonthsLeft pays a full year; otherwise MonthsLeft
				// months are paid and MonthsLeft becomes its complement to 12.
				if (MonthsLeft == 0)
				{
					result = (Benefit * 12);
				}
				else
				{
					result = (Benefit * MonthsLeft);
					MonthsLeft = 12 - MonthsLeft;
				}
			}
			else
			{
				// At or above the cut-off with MonthsLeft zero, the shifted count is paid and the
				// rest of the year is kept: Benefit 100 with month 3 (shifted to 9) returns 900
				// and sets MonthsLeft to 3.
				if (MonthsLeft == 0)
				{
					result = (Benefit * (decimal) Month);
					MonthsLeft = (12 - (decimal) Month);
				}
				else
				{
					// With a non-zero MonthsLeft, the smaller of the two counts is paid. Equal
					// counts pay that count and reset MonthsLeft to 0.
					if (Month < MonthsLeft)
					{
						result = (Benefit * (decimal) Month);
						MonthsLeft = (MonthsLeft - (decimal) Month);
					}
					else if (Month > MonthsLeft)
					{
						result = (Benefit * MonthsLeft);
						MonthsLeft = ((decimal) Month - MonthsLeft);
					}
					else
					{
						result = (Benefit * (decimal) Month);
						MonthsLeft = 0;
					}
				}
			}
			// Rounds the result to a whole amount with Convert.ToInt64, which rounds ties to even,
			// so 12.5 becomes 12.
			result = System.Convert.ToInt64(result);
			return result;
		}
	}
}
