using System;
using System.Collections;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.ProfileSupport.Util;
using ProFileTL.Group;


namespace Intuit.Tax.Canada.T12011.Client
{
	/// <summary>
	/// T12011Client TP1 EFILE logic (2011 integration)
	/// </summary>
    public partial class T12011Client
	{		
		#region CalcTP1EFile

        public static void CalcTP1EFile(T12011Client T1Client)
		{
            // Only the first character of T1Info.S[10] and S[1] is compared against these arrays.
            // Both cases of each letter are listed so case does not matter.
            char[] validChars = { 'G', 'g', 'H', 'h', 'J', 'j' };
            char[] validSIN = { '0' };

			// When TP1Calc.B[2] is not positive, nothing below runs. No TP1000 or TP1EFILE field
			// is written or cleared, so earlier values stay.
			if (T1Client.TP1Calc.B[2] > 0)
			{
				// TaxConstants.TaxYear is stored so the transmission record carries the year this
				// return is built for.
				T1Client.TP1000[10] = TaxConstants.TaxYear;
				T1Client.TP1000.S[0] = T1Client.T1Info.S[4];
				T1Client.TP1000.S[1] = T1Client.T1Info.S[3];
				T1Client.TP1000.S[2] = T1Client.T1Info.S[1];
				T1Client.TP1000[8] = T1Client.T1Info[7];
				// T1Info[7] fills three separate TP1000 fields.
				T1Client.TP1000[9] = T1Client.T1Info[7];
				T1Client.TP1000[11] = T1Client.T1Info[7];
				T1Client.TP1000[12] = T1Client.TP1[216];

				T1Client.TP1000.S[6] = T1Client.PreparerFirm;
				// When there are no EFILE options, S[7] keeps whatever value it already had.
				if (T1Client.GPFormSet.EFILEOptions != null)
                {
                    T1Client.TP1000.S[7] = T1Client.GPFormSet.EFILEOptions.Option((ProFileTL.OEFILEOptions)60).AsString;
                }
                // The parts are joined with single spaces even when some are empty. Three empty
                // parts and a postal code "X" give "   X".
                T1Client.TP1000.S[8] = T1Client.PreparerAddress + " " + T1Client.PreparerCity + " " + T1Client.PreparerProvince + " " + T1Client.PreparerPostalCode;
				T1Client.TP1000.S[9] = T1Client.PreparerPhone;

				T1Client.TP1000[0] = T1Client.TP1[33];
				T1Client.TP1000[13] = T1Client.TP1[68];
				T1Client.TP1000[1] = T1Client.TP1[85];
				T1Client.TP1000[2] = T1Client.TP1[124];
				T1Client.TP1000[3] = T1Client.TP1[190];
				T1Client.TP1000[4] = T1Client.TP1[192];
				T1Client.TP1000[5] = T1Client.TP1[193];
				T1Client.TP1000[6] = T1Client.TP1[196];
				T1Client.TP1000[7] = T1Client.TP1[197];

                //store the business numbers in TP1EFILE, to be passed into infobar
                TransferBusinessNumbers(T1Client);

                // Set for NOA
                if (T1Client.TP1OtherDed[10] > 0 &&
                    T1Client.TP1OtherDed[47] == 5 &&
                    T1Client.TP59[61] == 0 &&
                    ((TMultiForm)T1Client.TP643).SumForms(6) == 0 &&
                    ((TMultiForm)T1Client.TP643).SumForms(7) == 0)
                {
                    // The notice code is forced to 8 only when all five conditions hold. Otherwise
                    // it takes TP1[13].
                    T1Client.TP1Calc[0] = 8;
                }
                else
                {
                    T1Client.TP1Calc[0] = T1Client.TP1[13];
                }


                string s1stT5013SlipMonth = "";
				string s1stEmploymentCity = "";
				TSingleGroup group;
                TSingleGroup tGroupT5013;

                for (int i = 0; i < T1Client.T5013Table.GroupCount; i++)
				{
                    tGroupT5013 = T1Client.T5013Table[i];
					if (tGroupT5013[2] != 0)
                    {
                        // The month and the city are each taken from the first T5013 row with a
                        // nonzero [2] that supplies one. The two can come from different rows.
                        if (s1stT5013SlipMonth.Length == 0 && tGroupT5013.S[6].Length > 0)
                        {
                            s1stT5013SlipMonth = tGroupT5013.S[6];
                        }

                        if (s1stEmploymentCity.Length == 0)
                        {
                            // Only rows without a city yet look up their linked RL15 row. A null
                            // link or an empty S[10] moves on to the next row.
                            group = tGroupT5013.FindLinkSingle(T1Client.RL15Table);
                            if ((group != null) && (group.S[10].Length > 0))
                            {
                                s1stEmploymentCity = group.S[10];
                            }
                        }
                    }
				}
				// These stay empty strings when no row qualifies.
				T1Client.TP1EFILE.S[7] = s1stEmploymentCity;
				T1Client.TP1EFILE.S[8] = s1stT5013SlipMonth;			

				decimal dTP72621TripSum = 0;
				decimal dTP72621TripDSum = 0;

                // Summing order does not affect the totals. Rows with B[0] equal to 1 go to the D
                // sum, and every other value, including 2 or more, goes to the regular sum.
                for (int i = T1Client.TP72621Trip.GroupCount - 1; i >= 0; i--)
				{
                    group = T1Client.TP72621Trip[i];
					if (group.B[0] == 1)
					{
						dTP72621TripDSum += group[2];
					}
					else
					{
                        dTP72621TripSum += group[2];
					}
				}

				T1Client.TP1EFILE[8] = dTP72621TripSum;
				T1Client.TP1EFILE[9] = dTP72621TripDSum;

                //Only return to EFILE if there is no certain data.
                T1Client.TP1Calc.B[17] = Convert.ToByte((T1Client.TP1.B[4] == 2) &&
                    T1Client.TP1.IsEmptyIncludes(new int[] { 7, 160, 192, 196 }, new int[] { }, new int[] { 7 }) &&
                    //Where we have some TP1 data, and other data (besides Table 7)
                    T1Client.T1Info.IsEmptyIncludes(new int[] { }, new int[] { }, new int[] { 7 }) &&
                    (T1Client.TP1ScheduleA.B[0] == 0 || T1Client.TP1ScheduleA.IsEmptyIncludes(new int[] { 1, 4, 6 }, new int[] { }, new int[] { })) &&
                    (T1Client.TP1ScheduleB.B[0] == 0 || T1Client.TP1ScheduleB.IsEmptyIncludes(new int[] { 1, 7, 14, 54, 56, 58, 60 }, new int[] { }, new int[] { })) &&
                    (T1Client.TP1ScheduleC[49] == 0 || T1Client.TP1ScheduleC.IsEmptyIncludes(new int[] { 40, 21 }, new int[] { }, new int[] { })) &&
                    (T1Client.TP1[166] != 0 ||
                    T1Client.TP1ScheduleK.IsEmptyIncludes(new int[] { 1, 4, 105, 106, 88, 91, 98 }, new int[] { }, new int[] { 30, 31, 32, 33, 34, 35, 36, 37, 38, 39 }))
                    );

                // The first row of the details table wins over the tradesperson table. The field
                // is set to an empty string when both tables are empty.
                if (T1Client.T777DetailsCostofTools.GroupCount > 0)
					T1Client.TP1EFILE.S[18] = ((TSingleGroup)T1Client.T777DetailsCostofTools[0]).S[0];
				else if (T1Client.T777TradespersonCostofTools.GroupCount > 0)
					T1Client.TP1EFILE.S[18] = ((TSingleGroup)T1Client.T777TradespersonCostofTools[0]).S[0];
				else
					T1Client.TP1EFILE.S[18] = "";

				// CopyCount > 2 means three or more TP643 copies. One of the two deductions must
				// also be positive.
				if ((T1Client.TP1OtherDed[1] > 0 || T1Client.TP1OtherDed[71] > 0) && ((TMultiForm)T1Client.TP643).CopyCount > 2)
					T1Client.TP1EFILE[27] = 1;
				else
					T1Client.TP1EFILE[27] = 0;

				if (T1Client.TP752.S[9] != "")
				T1Client.TP1EFILE[25] = 1;
				else
					T1Client.TP1EFILE[25] = 0;

				// 1 = No Client Source Data
				// 0 = Client Source Data
				if (!string.IsNullOrEmpty(T1Client.T1Info.S[10]) && new ArrayList(validChars).Contains(T1Client.T1Info.S[10][0]))
                    T1Client.TP1EFILE.B[1] = 0;
                else
                    T1Client.TP1EFILE.B[1] = 1;

				//a) Primary SIN invalid
				if (!string.IsNullOrEmpty(T1Client.T1Info.S[1]) && new ArrayList(validSIN).Contains(T1Client.T1Info.S[1][0]))
					T1Client.TP1EFILE.B[2] = 1;
				else
					T1Client.TP1EFILE.B[2] = 0;

				// Taxpayer married during year
				if (T1Client.TP1.B[0] == 1)
					T1Client.TP1EFILE.B[3] = 1;
				else
					T1Client.TP1EFILE.B[3] = 0;

				// 10. Common-Law partner
				T1Client.TP1EFILE.B[4] = T1Client.T1EFILE.B[3];

                // 5. Bankruptcy
                T1Client.TP1EFILE.B[6] = System.Convert.ToByte(T1Client.Bankrupt.B[1] > 0);

				// The flag is set at five or more groups.
				if (T1Client.TP1SupportTable2.GroupCount > 4)
					T1Client.TP1EFILE.B[7] = 1;
				else
					T1Client.TP1EFILE.B[7] = 0;

				// 12. Exemption of group homes in province of Quebec
				if (T1Client.TP1OtherDed[19] > 0)
					T1Client.TP1EFILE.B[9] = 1;
				else
					T1Client.TP1EFILE.B[9] = 0;

				// 14. More than 9 TP80s and TP128s (all copies)
				if (((TMultiForm)T1Client.TP_80).CopyCount + ((TMultiForm)T1Client.TP128).CopyCount > 9)
					T1Client.TP1EFILE.B[11] = 1;
				else
					T1Client.TP1EFILE.B[11] = 0;

				// 15. 15. Donation not claimed
				T1Client.TP1EFILE.B[12] = T1Client.T1EFILE.B[8];

				// 18. Placed in trust
				if (T1Client.TP1OtherDed[42] > 0)
					T1Client.TP1EFILE.B[15] = 1;
				else
					T1Client.TP1EFILE.B[15] = 0;

				// 19. Irrevocable election - S9
				if (T1Client.TP1.B[17] == 1)
					T1Client.TP1EFILE.B[16] = 1;
				else
					T1Client.TP1EFILE.B[16] = 0;

				// Spousal Amount vs Caregiver
				if (T1Client.TP1.B[18] == 1)
					T1Client.TP1EFILE.B[17] = 1;
				else
					T1Client.TP1EFILE.B[17] = 0;
		
				// 29. Other medical expenses entered
                if ((T1Client.TP1SAOtherTable.GroupCount > 0) && (T1Client.TP1ScheduleA[0] > (((TSingleGroup)T1Client.TP1SAOtherTable[0]).R[7] + (T1Client.TP1SAOtherTable.GroupCount > 1 ? ((TSingleGroup)T1Client.TP1SAOtherTable[1]).R[7] : 0) + (T1Client.TP1SAOtherTable.GroupCount > 2 ? ((TSingleGroup)T1Client.TP1SAOtherTable[2]).R[7] : 0))))
					T1Client.TP1EFILE.B[21] = 1;
				else
					T1Client.TP1EFILE.B[21] = 0;


				// The flag is set at fourteen or more groups.
				if (T1Client.T1ChildCareExpenseTable.GroupCount > 13)
					T1Client.TP1EFILE.B[23] = 1;
				else
					T1Client.TP1EFILE.B[23] = 0;

				// 32. More than 4 entries in Table 4
				if (T1Client.TP1CapitalRealEstateTable.GroupCount > 4)
					T1Client.TP1EFILE.B[24] = 1;
				else
					T1Client.TP1EFILE.B[24] = 0;

				// 33. More than the eligible amount reported in box F1
				if (T1Client.TP1ScheduleH[22] > MathUtil.CDollar(T1Client.TP1ScheduleH.Sum(20, 21)))

					T1Client.TP1EFILE.B[25] = 1;
				else
					T1Client.TP1EFILE.B[25] = 0;

                // Only a 1 is ever written here. The break stops at the first copy with more than
                // eight groups, so the loop direction does not change the result.
                for (int i = ((TMultiForm)T1Client.TP_80CCA).CopyCount - 1; i >= 0; i--)
				{
					if (T1Client.TP_80CCA[i].GroupCount > 8)
					{
						T1Client.TP1EFILE.B[28] = 1;
						break;
					}
				}

				// 35. Large Dolphin numbers
                for (int i = ((TMultiForm)T1Client.T2125Owners).CopyCount - 1; i >= 0; i--)
				{
					int j;
                    int dolphinCount = 0;

					// Because we are going backwards, we can ignore the first expanding group
					for (j = T1Client.T2125Owners[i].GroupCount - 1; j >= 1; j--)
					{
                        if (((TSingleGroup)T1Client.T2125Owners[i][j]).R[0] > 0)
						{
                            dolphinCount = dolphinCount + 1;
						}
					}

                    // The count covers rows 1 and up only, because the inner loop stops at j >= 1.
                    // Example: rows with R[0] of 5, 0, 3, 2, 1, 7 give a count of 4, since row 0
                    // is skipped, so the flag is not set.
                    if (dolphinCount > 4)
					{
						T1Client.TP1EFILE.B[29] = 1;
						break;
					}
				}

				// 36. Large Dolphin numbers
				int ownerIndex;
				for (ownerIndex = ((TMultiForm)T1Client.T776Owners).CopyCount - 1; ownerIndex >= 0; ownerIndex--)
				{
					int j;
                    int dolphinCount = 0;

					// Because we are going backwards, we can ignore the first expanding group
					for (j = T1Client.T776Owners[ownerIndex].GroupCount - 1; j >= 1; j--)
					{
                        if (((TSingleGroup)T1Client.T776Owners[ownerIndex][j]).R[0] > 0)
						{
                            dolphinCount = dolphinCount + 1;
						}
					}

                    if (dolphinCount > 4)
					{
						T1Client.TP1EFILE.B[30] = 1;
						break;
					}
				}

				// ownerIndex ends below zero only when the loop runs out without a break, meaning
				// no owner had more than four qualifying rows. Clearing here leaves a 1 set by the
				// break untouched.
				if (ownerIndex < 0)
				{
					T1Client.TP1EFILE.B[30] = 0;
				}

				// 37. Large Dolphin count -- line 9936
				for (int i = ((TMultiForm)T1Client.TP128CCATable).CopyCount - 1; i >= 0; i--)
				{
					// Same pattern as above, with the limit at seven or more groups per copy.
					if (T1Client.TP128CCATable[i].GroupCount > 6)
					{
						T1Client.TP1EFILE.B[31] = 1;
						break;
					}
				}

                // by counts qualifying TP1029MD5 copies in index order, from the first copy.
                int by = 0;
                for (int i = 0; i < ((TMultiForm)T1Client.TP1029MD5).CopyCount; i++)
				{
                    group = T1Client.TP1029MD5[i];


					// 38. Large FEIN count
                    if ((group[2] > 0) || (group[3] > 0) || (group[11] > 0))
					{
                        by = by + 1;
                        // The loop stops at the third copy with a positive value in field 2, 3 or
                        // 11. Copies after that are never examined; with fewer, the flag is
                        // cleared below.
                        if (by == 3)
                        {
                            T1Client.TP1EFILE.B[56] = 1;
                            break;
                        }
					}
				}
                if (by < 3)
                    T1Client.TP1EFILE.B[56] = 0;


				//Table 10- Partnership lines
				// 41. Large pamidee count (may cause paper filing)
                int iTable41_Count = 0;
                // There is no break, so every copy of both tables is scanned. Any single copy with
                // more than 13 groups sets the flag.
                for (int i = 0; i < ((TMultiForm)T1Client.TP1086RecipientTable).CopyCount; i++)
				{
					if (T1Client.TP1086RecipientTable[i].GroupCount > 13)
					{
						iTable41_Count = 1;
					}
				}
				// if there are large numbers on the 1086 forms, then we will go to fuse
                for (int i = 0; i < ((TMultiForm)T1Client.TP_801086RecipientTable).CopyCount; i++)
				{
					if (T1Client.TP_801086RecipientTable[i].GroupCount > 13)
					{
						iTable41_Count = 1;
					}
				}

				if (iTable41_Count > 0)
					T1Client.TP1EFILE.B[33] = 1;
				else
					T1Client.TP1EFILE.B[33] = 0;
		

				//Lines 10105 possible forgeign tax paid on farm business

				if (T1Client.TP1ScheduleB[5] > 0 && T1Client.TP1.B[4] == 2)
					T1Client.TP1EFILE.B[53] = 1;
				else
					T1Client.TP1EFILE.B[53] = 0;

				//Line 10400 - more than $6,000 pension income

				if (T1Client.TP1ScheduleE[1] > 0)
					T1Client.TP1EFILE.B[45] = 1;
				else
					T1Client.TP1EFILE.B[45] = 0;			

				//Lines 7224 -  volunteer firefighters' amount and search and rescue volunteers amount
				if (T1Client.TP1OtherCredits[21] > 0)
					T1Client.TP1EFILE.B[13] = 1;
				else
					T1Client.TP1EFILE.B[13] = 0;

				//Line 8260 - other employment expenses
				if (T1Client.TP1OtherDed[94] > 0)
					T1Client.TP1EFILE.B[52] = 1;
				else
					T1Client.TP1EFILE.B[52] = 0;

				//Case where we have a year but no month
				if (T1Client.T1Info.S[49] != "" && T1Client.T1Info.S[7] == "" && T1Client.T1Info.S[62] == "")
					T1Client.TP1EFILE.B[26] = 1;
				else
					T1Client.TP1EFILE.B[26] = 0;


				// Line 5840 is greater than Minor Dependent Age Amounts for each child
                if ((T1Client.TP1SAMinorDepenTable.GroupCount > 0) && (T1Client.TP1ScheduleA[1] > T1Client.TP1SAMinorDepenTable.SumSlips(8)))
					T1Client.TP1EFILE.B[38] = 1;
				else
					T1Client.TP1EFILE.B[38] = 0;

				// Line 5830 is greater than Transfer for each child
				if ((T1Client.TP1SAMinorDepenTable.GroupCount>0) && (T1Client.TP1ScheduleA[2] > T1Client.TP1SATransferTable.SumSlips(1)))
					T1Client.TP1EFILE.B[46] = 1;
				else
					T1Client.TP1EFILE.B[46] = 0;

				// Line 5870 is greater than D for each child
                if ((T1Client.TP1SASectionDTable.GroupCount > 0) && (T1Client.TP1ScheduleA[34] > T1Client.TP1SASectionDTable.SumSlips(1)))
					T1Client.TP1EFILE.B[57] = 1;
				else
					T1Client.TP1EFILE.B[57] = 0;

				//Line 12115 if more than 6 total adult / child expense claims
				if (T1Client.TP1ScheduleC.NCSum(15, 76, 17) > 6)
					T1Client.TP1EFILE.B[47] = 1;
				else
					T1Client.TP1EFILE.B[47] = 0;

				//Lines 11900  - # 20594 - Tips
                bool bCheckForTips = false;
                // The T2042 loop runs only when no T2121 copy has B[1] set. One hit in either form
                // is enough.
                for (int i = 0; i < ((TMultiForm)T1Client.T2121).CopyCount; i++)
				{
					if (T1Client.T2121[i].B[1] != 0)
					{
						bCheckForTips = true;
						break;
					}
				}

				if (!bCheckForTips)
				{
                    for (int i = 0; i < ((TMultiForm)T1Client.T2042).CopyCount; i++)
					{
						if (T1Client.T2042[i].B[1] != 0)
						{
							bCheckForTips = true;
							break;
						}
					}
				}

				if (bCheckForTips)
					T1Client.TP1EFILE.B[49] = 1;
				else
					T1Client.TP1EFILE.B[49] = 0;

				//Line 10120/34611 - Surface mining reclamation trust contributions (SMRTC)
				if (T1Client.TP1OtherDed[16] > 0)
					T1Client.TP1EFILE.B[39] = 1;
				else
					T1Client.TP1EFILE.B[39] = 0;

				//Line 10130/34635 - Environmental program and site reclamation contributions
				if (T1Client.TP1OtherDed[45] > 0)
					T1Client.TP1EFILE.B[40] = 1;
				else
					T1Client.TP1EFILE.B[40] = 0;

				//62593 - Part 4 - Special tax Quebec supplement
				// only send to EFILE if part 4 answered no
				if (T1Client.TP1[197] > 0)
				{
					// When B[62] is 1, the user's B[63] answer is carried into [100]. Otherwise
					// B[63] is cleared so a stale answer cannot be sent.
					if (T1Client.TP1EFILE.B[62] == 1)
					{
						T1Client.TP1EFILE[6] = 1; // 62593|62643 Quebec Tax??
						T1Client.TP1EFILE[101] = 0; // six
						T1Client.TP1EFILE[100] = T1Client.TP1EFILE.B[63]; // 62648
					}
					else
					{
						T1Client.TP1EFILE[6] = 0; // 62593|62643 Quebec Tax??
						T1Client.TP1EFILE[101] = 1; // six
						T1Client.TP1EFILE[100] = 0; // 62648
						T1Client.TP1EFILE.B[63] = 0;
					}
				}
				else
				{
					// When TP1[197] is not positive, all Part 4 fields are cleared, including the
					// answers in B[62] and B[63].
					T1Client.TP1EFILE[6] = 0;
					T1Client.TP1EFILE[100] = 0;
					T1Client.TP1EFILE[101] = 0;
					T1Client.TP1EFILE.B[62] = 0;
					T1Client.TP1EFILE.B[63] = 0;
				}

                //Decide wheter to return through T1.EFILE
                //Are there any error messages we might not have checked for b4?
                bool bError = T1Client.RL1Summary[0] == 0;
                // bError starts true only when RL1Summary[0] is zero. The first T4 row with B[1]
                // zero and a positive amount clears it, so one such row is enough to keep the
                // return from coming back.
                foreach (TExpandingGroupRow groupRow in T1Client.T4Table)
				{
					group = groupRow;
					if (group.B[1] == 0 && group[1] > 0)
					{
						bError = false;
						break;
					}
				}

				//If there are any messages, it will be returned to ProFile
                if (bError)
                {
                    // A 1 here sends the return back instead of filing it electronically. A 0 lets
                    // it continue.
                    T1Client.TP1EFILE[28] = 1;
                }
                else
                {
                    // not returning to ProFile
                    T1Client.TP1EFILE[28] = 0;
                }

            }
		}
		#endregion CalcTP1EFile
	}
}
