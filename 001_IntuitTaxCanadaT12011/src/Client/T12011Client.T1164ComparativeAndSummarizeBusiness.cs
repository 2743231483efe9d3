namespace Intuit.Tax.Canada.T12011.Client
{
	using System;
	using System.Windows.Forms;
    using System.Linq;
	using ProFileTL.Client;
	using ProFileTL.Field;
	using ProFileTL.Group;
	using Intuit.Tax.Canada.T12011.Client;
	using Intuit.Tax.Canada.T1.Client;
	using Intuit.Tax.Canada.T1.Util;
	using Intuit.Tax.Engine.Util;
	using Intuit.Tax.ProfileSupport.Util;
    using Group = ProFileTL.Group;
	using TaxEngine = Intuit.Tax.Engine;

	public partial class T12011Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder
	{
		/// <summary>
		/// This function will process the comparative T1164 for both the client and the spouse.
		/// </summary>
		/// <param name="T1Client">The client whose comparative form 3-Year/5-Year schedule is to be calculated.
		///  </param>
		public static void CalcBusiness_CalcT1164Comparative(T12011Client T1Client)
		{
			// Thirteen source field numbers, read in order by the first copy loop (q = 3..15 maps
			// to index q - 3 = 0..12). Changing that loop's bounds needs a matching change to this
			// array's length.
			int[] ndxT1164NondeductibleExpenses = { 125, 121,  11,  12,  29,  13,  14,  15,  16,  17,  18,  19, 122};
			for (int c = 0; c < T1Client.T11645Year.CopyCount; c++)
			{
				TaxEngine.Group.TExpandingGroup x5Year_T1164 = T1Client.T11645Year[c];
				// Five columns are always forced before columns 0 to 4 are read below, whichever
				// comparative title the license picks.
				x5Year_T1164.GroupCount = 5;

				TaxEngine.Group.TSingleGroup T1164 = T1Client.T1164[c];
				TaxEngine.Group.TExpandingGroup T1164_Client_Owners = T1Client.T1164Owners[c];
				TaxEngine.Group.TSingleGroup T1164_Client = T1Client.T1164Client[c];
				TaxEngine.Group.TSingleGroup T1164_Comparative = T1Client.T1164Comparative[c];

				// The license byte only picks the 3- or 5-year title text. The number of computed
				// columns stays five either way.
				if (T1Client.T1License.B[0] == 0)   // 3 years
				{
					T1164_Comparative.S[0] = "T1164-T1273 - 3 Year Comparative";
					T1164_Comparative.S[1] = "T1164-T1273 - Comparatif 3 années";
				}
				else
				{
					T1164_Comparative.S[0] = "T1164-T1273 - 5 Year Comparative";
					T1164_Comparative.S[1] = "T1164-T1273 - Comparatif 5 années";
				}

				// Column 0 is filled from this year's T1164 and T1164Client. Columns 1 to 4 keep
				// their own entries and only get the totals recalculated in the loop further down.
				TaxEngine.Group.TSingleGroup l5Year_T1164 = x5Year_T1164[0];
				// Every value copied into column 0 goes through CRound, so the comparative totals
				// are built from rounded amounts.
				l5Year_T1164[1] = MathUtil.CRound(T1164[7]);			//Year-----------------------------Line:1  
				for (int q = 3; q <= 15; q++)							//Adjusted Income,	Inventory,
				{ 														//Accounts Receivable,	Allowances and 
					l5Year_T1164[q] = MathUtil.CRound(T1164[ndxT1164NondeductibleExpenses[q - 3]]); //Prepaid Expenses---Line:3-17
				}
				l5Year_T1164[16] = MathUtil.CRound(T1164[20] + T1Client.T1164OtherIncome[c].SumSlips(1));	//Other Business( Ineligible Exp & Income )-Line:18
				l5Year_T1164[17] = MathUtil.CRound(T1164[21]);										//Total Ineligible Exps--------------------------------Line:19				
				l5Year_T1164[21] = MathUtil.CRound(T1164[31]);										//Total Qualifing Exps---------------------------------Line:23
				for (int q = 23; q <= 41; q++)                                                      //Salaries,	Advertising,Interest Investments and 
				{ 																					//Goodwill.
					l5Year_T1164[q] = MathUtil.CRound(T1164[q + 17]); //Other Assets---------------------------------Line:24-42
				}
				l5Year_T1164[42] = MathUtil.CRound(T1164[123]);                                     //Cash In Trust Served P2124-------------------Line:43
				for (int q = 43; q <= 48; q++)
				{ 																					//Cash In Trust Served PTCC----Line:44 - 49 
					l5Year_T1164[q] = MathUtil.CRound(T1164[q + 16]); //Cash In Trust Served PTCC----Line:44 - 49 
				}
				l5Year_T1164[72] = MathUtil.CRound(T1164[5]);										//Non-Eligible Interest--------------------------------Line:50
				l5Year_T1164[90] = MathUtil.CRound(T1164[6]);                                       //Non Eligible Other Expenses---------------------Line:51
				l5Year_T1164[53] = MathUtil.CRound(T1164[68]);										//Eligible Interest------------------------------------Line:52
				for (int q = 54; q <= 58; q++)
				{														   							//Eligible Other Expense-------------------------------Line:53-57
					l5Year_T1164[q] = MathUtil.CRound(T1164[q + 16]);
				}
				for (int q = 59; q <= 61; q++)
				{																					//Salaries,	Advertising,RentPortion---------------------------Line:58-60																					
					l5Year_T1164[q] = MathUtil.CRound(T1164[q + 17]);
				}
				for (int q = 62; q <= 63; q++)
				{																					//Insurance,  Maintenance,---------------------------Line:62-63
					l5Year_T1164[q] = MathUtil.CRound(T1164[q + 18]);
				}
				for (int q = 65; q <= 66; q++)
				{
					//Telephone and Stationary,-------------------------Line:64-65																				
					l5Year_T1164[q] = MathUtil.CRound(T1164[q + 18]);
				}
				// This field adds two source fields together and is set after the loops, so
				// neither of those loops writes it.
				l5Year_T1164[64] = MathUtil.CRound(T1164[82] + T1164[92]);                          //Travel rental public & Entertainment----------Line:67
				l5Year_T1164[67] = MathUtil.CRound(T1164[35]);										//Total Eligible Expenses--------------------------------Line:68				
				// Slip total from the non-eligible expense list plus T1164 field 85, rounded
				// together as one amount.
				l5Year_T1164[68] = MathUtil.CRound(T1Client.T1164NonEligibleExpenses[c].SumSlips(1) + T1164[85]);
				l5Year_T1164[69] = MathUtil.CRound(T1164[86]);
				for (int q = 70; q <= 71; q++)														//Other Business and------------------------Line:52
				{																					//Income (Expenses)-------------------------Line:53
					l5Year_T1164[q] = MathUtil.CRound(T1164[q - 48]);
				}
				l5Year_T1164[73] = MathUtil.CRound(T1164[25]);										//Total Expenses-------------------------------Line:55
				l5Year_T1164[74] = MathUtil.CRound(T1164[87]);										//Capital Cost Allowance Claimed------------------Line:56

				for (int q = 76; q <= 78; q++)
				{																					//Draw Deprecciation, Allowable 
					l5Year_T1164[q] = MathUtil.CRound(T1164[q + 13]);								//Business Investment Loss--------------Line:59-61
				}
				l5Year_T1164[79] = MathUtil.CRound(T1164[97]);										//Total Business Deduction------------Line:62

				l5Year_T1164[81] = MathUtil.CRound(T1164_Client[17]);								//Personal Portion kept--------------Line:63
				l5Year_T1164[82] = MathUtil.CRound(T1164[102]);										//Tax Deferal with CooperativesSection:One  Line:64
				l5Year_T1164[83] = MathUtil.CRound(T1164[103]); 									//Adjustments------------------------------------Line:66
				l5Year_T1164[84] = MathUtil.CRound(T1164_Client[19]);								//Business Income------------------------------------Line:69

				// Owner 0's two R values are copied as is. Field 85 is used below as the
				// percentage in the share calculation.
				l5Year_T1164[85] = MathUtil.CRound(T1164_Client_Owners[0].R[0]);
				l5Year_T1164[86] = MathUtil.CRound(T1164_Client_Owners[0].R[1]);

				l5Year_T1164[87] = MathUtil.CRound(T1164_Client[13]);								//W/C's Pension Plan----------------------------------Line:72
				l5Year_T1164[88] = MathUtil.CRound(T1164_Client[14]);								//Business Income Services in Trust ----------------Line:73

				l5Year_T1164[91] = MathUtil.CRound(T1164_Client[12]);								//Depreciation Claimed------------------------------Line:75-------

				l5Year_T1164[101] = MathUtil.CRound(T1164_Client.R[92]);							// Computed Business Investment Loss--------------Line:94
				l5Year_T1164[102] = MathUtil.CRound(T1164_Client.R[15]); 							// Drawing Accounts
				//Business Detail Qualifying Income/Ineligible Expenses/Qualifying Expenses
				StructUtil.Assign2Values(x5Year_T1164[1], 1, x5Year_T1164[1], 70, T1Client.T1164QualifyingIncome[c].SumSlips(10)); // Prior year : Detail - 1st Col
				StructUtil.Assign2Values(x5Year_T1164[2], 1, x5Year_T1164[2], 70, T1Client.T1164QualifyingIncome[c].SumSlips(9)); // 2nd year : Detail - 2nd Col
				StructUtil.Assign2Values(x5Year_T1164[3], 1, x5Year_T1164[3], 70, T1Client.T1164QualifyingIncome[c].SumSlips(3)); // 3rd year : Detail - 3rd Col
				StructUtil.Assign2Values(x5Year_T1164[4], 1, x5Year_T1164[4], 70, T1Client.T1164QualifyingIncome[c].SumSlips(4)); // Detail - 4th Col

				StructUtil.Assign2Values(x5Year_T1164[1], 21, x5Year_T1164[1], 74, T1Client.T1164QualifyingExpenses[c].SumSlips(10)); // Prior year : Detail - 1st Col
				StructUtil.Assign2Values(x5Year_T1164[2], 21, x5Year_T1164[2], 74, T1Client.T1164QualifyingExpenses[c].SumSlips(9)); // 2nd year : Detail - 2nd Col
				StructUtil.Assign2Values(x5Year_T1164[3], 21, x5Year_T1164[3], 74, T1Client.T1164QualifyingExpenses[c].SumSlips(3)); // 3rd year : Detail - 3rd Col
				StructUtil.Assign2Values(x5Year_T1164[4], 21, x5Year_T1164[4], 74, T1Client.T1164QualifyingExpenses[c].SumSlips(4)); // Detail - 4th Col

				// Totals are recomputed for columns 1 to 4 only. Column 0's totals come straight
				// from the current-year form above.
				for (int r = 1; r <= 4; r++)
				{
					TaxEngine.Group.TSingleGroup xl5Year_T1164 = x5Year_T1164[r];

					if (r > 1)
					{
						// Columns 2 to 4 add field 22 to the ineligible total. Column 1 sums only
						// fields 3 to 16.
						StructUtil.Assign2Values(xl5Year_T1164, 17, xl5Year_T1164, 71, xl5Year_T1164.Sum(3, 16) + xl5Year_T1164[22]);
					}
					else
					{
						StructUtil.Assign2Values(xl5Year_T1164, 17, xl5Year_T1164, 71, xl5Year_T1164.Sum(3, 16)); 
					}
					if (r == 1)
					{
						// Column 1 leaves fields 50 and 51 out of the qualifying total, while
						// columns 2 to 4 include them.
						StructUtil.Assign2Values(xl5Year_T1164, 53, xl5Year_T1164, 76, xl5Year_T1164.Sum(23, 28) + xl5Year_T1164[30] + xl5Year_T1164.Sum(34, 36) + xl5Year_T1164.NCSum(new int[] { 41, 46 }) + xl5Year_T1164.NCSum(new int[] { 72 }) + xl5Year_T1164[90]);
					}
					else
					{
						StructUtil.Assign2Values(xl5Year_T1164, 53, xl5Year_T1164, 76, xl5Year_T1164.Sum(23, 28) + xl5Year_T1164[30] + xl5Year_T1164.Sum(34, 36) + xl5Year_T1164.NCSum(new int[] { 41, 46 }) + xl5Year_T1164.NCSum(new int[] { 50, 51, 72 }) + xl5Year_T1164[90]);
					}

					StructUtil.Assign2Values(xl5Year_T1164, 69, xl5Year_T1164, 77, xl5Year_T1164.NCSum(new int[] { 29, 54, 31, 32, 55, 33, 37, 56, 38, 39, 40, 47, 48, 57, 58, 59 }) + xl5Year_T1164.Sum(42, 45) + xl5Year_T1164.Sum(60, 68));
					// The order matters: 73 and 78 must be set before 79, 79 before 84, 84 before
					// 86, and 86 before 87.
					xl5Year_T1164[73] = xl5Year_T1164.NCSum(new int[] { 70, 71 });																	//Line 5 L73 = Sum(T70:T71)
					xl5Year_T1164[78] = xl5Year_T1164.NCSum(new int[] { 74, 76, 77 });																//Line 6 L78 = Sum(T74,T76,T77)
					xl5Year_T1164[79] = xl5Year_T1164[73] - xl5Year_T1164[78];																		//Line 7 T79	= T73-T78
					// Example: 79 = 12000, 81 = 2000, 82 = 500, 83 = 0 gives 84 = 10500.
					xl5Year_T1164[84] = xl5Year_T1164.NCSum(new int[] { 79 }) - xl5Year_T1164[81] + xl5Year_T1164.NCSum(new int[] { 82, 83 });		//Line 9 T84	= T79-T81+T82+T83
					// The percentage share of net income. Example: 84 = 10500, 85 = 50 gives 10500
					// * 50 / 100 = 5250, then rounded. A zero percentage gives zero.
					xl5Year_T1164[86] = MathUtil.CRound(MathUtil.CSafeDivide(xl5Year_T1164[84] * xl5Year_T1164[85], 100));							//Line 10 T86	= (T84*T85)/100
					xl5Year_T1164[87] = xl5Year_T1164[86] - xl5Year_T1164[91];																		//Line 14 T87	= T86-91
				}

				// m is declared outside the loop so its value after the loop can be read. It stays
				// at 5 when no column has any amount.
				int m;
				for (m = 1; m <= 4; m++)
				{
					// A column counts as used when its total income (73) or its total deductions
					// (78) is non-zero. Column 0 is not checked.
					if (x5Year_T1164[m].R[73] != 0 || x5Year_T1164[m].R[78] != 0)
					{
						break;
					}
				}
				// Stores 1 when at least one of columns 1 to 4 has amounts, otherwise 0.
				x5Year_T1164[0].B[0] = Convert.ToByte(m <= 4); //Display Comparitive 3 Year 1st Time
			}
		}

		/// <summary>
		/// This function will process Next business/sumamrize business/Self employment or the self employment rental income.
		/// </summary>
		/// <param name="SumOfBusinessIncome">Business Summary.</param>
		/// <param name="OneBusinessNetIncome">T2125 Client Line 13 -15 (GST & 68)</param>
		/// <param name="SumOfBusinessIncomeS6">S6 condition dependent on T1 check box, base 104 l143</param>
		public static void CalcBusiness_Summarize_NextBusiness(ref decimal SumOfBusinessIncome, ref decimal OneBusinessNetIncome, ref decimal SumOfBusinessIncomeS6)
		{
            // Only a positive net income is added to either sum; a loss adds zero. Example: -800
            // adds 0, and 1200 adds 1200 to both sums.
            SumOfBusinessIncome = SumOfBusinessIncome + MathUtil.CFindPos(OneBusinessNetIncome);
            SumOfBusinessIncomeS6 = SumOfBusinessIncomeS6 + MathUtil.CFindPos(OneBusinessNetIncome);
			// Reset so the next business starts from zero. Without this, one business's income
			// would be counted again with the next one.
			OneBusinessNetIncome = 0;
		}

		/// <summary>
		/// This procedure will clean up links to the summary self employment section
		/// </summary>
		/// <param name="SelfEmploy"> This group is link to by T2125 Client </param>
		/// <param name="AdditionalIncome"> This group is link to by T2125 Client </param>
		/// <param name="Adjustment"> This group is link to by T2125 Client </param>
		/// <param name="Reserves"> This group is link to by T2125 Client </param>
		public static void CalcBusiness_Summarize_CleanUpSelfEmployLinks(TaxEngine.Group.TExpandingGroup SelfEmploy, TaxEngine.Group.TSingleGroup AdditionalIncome, TaxEngine.Group.TSingleGroup Adjustment, TaxEngine.Group.TSingleGroup Reserves)
		{
			// Each of the three groups is handled on its own. A null group, or one with no link
			// into SelfEmploy, is skipped.
			TaxEngine.Group.TSingleGroup x;

			if (AdditionalIncome != null)
			{
				x = AdditionalIncome.FindLinkSingle(SelfEmploy);
			    if (x != null)
                {
                    x.RemoveLink(AdditionalIncome);
			    }
			}

			if (Adjustment != null)
			{
				x = Adjustment.FindLinkSingle(SelfEmploy);
			    if (x != null)
                {
                    x.RemoveLink(Adjustment);
			    }
			}

			if (Reserves != null)
			{
				x = Reserves.FindLinkSingle(SelfEmploy);
			    if (x != null)
                {
                    x.RemoveLink(Reserves);
			    }
			}
		}

		/// <summary>
		/// T1139 M - T2125(15) / M +1 - T2125(5) +1 /  M + 1 - T2125(21) :T2125 Business Gross and Net income
		/// </summary>
		/// <param name="T1Client">T1 Client used to get multiform forms based on tax year.</param>
		/// <returns>This function returns a T1139 form that hasn't been used.If it hasn't found any empty forms, it creates new one.</returns>
		public static TaxEngine.Group.TSingleGroup CalcBusiness_Summarize_NewT1139(T12011Client T1Client)
		{
			TaxEngine.Group.TSingleGroup x;
			int ndx;

			ndx = 0;

			// Reuses the first T1139 copy that has no links. When every copy is linked, a new root
			// combination is added instead.
			for (; ndx < T1Client.T1139.CopyCount; ndx++)
			{
				if (((TaxEngine.Group.TPrimativeGroup)T1Client.T1139[ndx]).Links == null)
				{
					break;
				}
			}

			if (ndx < T1Client.T1139.CopyCount)
			{
				x = T1Client.T1139[ndx];
			}
			else
			{
				int cndx;
				// The combination ID comes from the data structure entry of the T1139 group, so
				// the new copy belongs to the same form type.
				cndx = ((TaxEngine.Form.TDataStructureItem) T1Client.GPFormSet.DataStructure[(int)T1Client.T1139.GroupID]).CombinationID;
				ndx = T1Client.AddCombination((short)cndx, FieldFlags.RootCombination);
				x = T1Client.T1139[ndx];
			}
			return x;
		}

		/// <summary>
		/// This function will calculate the summary income and statat of the business.
		/// </summary>
		/// <param name="ASection">
		///		Statement of Business Activity Section B:Business Net Income/Net business Loss
		///		to be added to 8299 for a Multiple form.
		/// </param>
		/// <remarks>
		/// Note:	By passing OneBusinessNetIncome as one of the parameters intitally the net income was added to SB6 too early.
		///			This procedure will only add net income to SB6 if the BusinessTypeCode is not 3.
		///		 </remarks>
		public static void CalcBusiness_Summarize_AddBusinessIncome(TaxEngine.Group.TSingleGroup ASection, string Description, decimal Gross, decimal Net, ref decimal OneBusinessNetIncome)
		{
			// Net is only added to OneBusinessNetIncome here. It reaches the summed totals only
			// when NextBusiness runs.
			ASection.S[0] = Description;
			ASection[0] = Gross;
			ASection[1] = Net;
			OneBusinessNetIncome = OneBusinessNetIncome + Net;
		}


		// This function sumarizes the businesses on T2125
		/// <summary>
		/// This function sumarizes the businesses on T2125
		/// </summary>
		/// <param name="T1Client">T1 Client.</param>
		/// <param name="T1Spouse">T1 Spouse.</param>
		/// <param name="OneBusinessNetIncome">OneBusinessNetIncome.</param>
		/// <param name="SumOfBusinessIncome">SumOfBusinessIncome.</param>
		/// <param name="SumOfBusinessIncomeS6">SumOfBusinessIncomeS6.</param>
		public static void CalcBusiness_Summarize_SummarizeBusiness(T12011Client T1Client, T12011Client T1Spouse, ref decimal OneBusinessNetIncome, ref decimal SumOfBusinessIncome, ref decimal SumOfBusinessIncomeS6)
		{
			TaxEngine.Group.TSingleGroup
					xT2125,
					xT2125Client,
					xT1139,
					ASection;
			TaxEngine.Group.TExpandingGroup
					xT2125Owners;
			string
					strDescription;

			// Runs once for each T2125 copy of this client. The caller must call it separately for
			// the spouse.
			for (int c = 0; c < T1Client.T2125.CopyCount; c++) //This For loop is for each business activity.
			{
				//The T1Client in this procedure is the current T1Client.  This function must be called for each of the spouses.

				xT2125 = T1Client.T2125[c];
				xT2125Client = T1Client.T2125Client[c];
				xT2125Owners = T1Client.T2125Owners[c];

				//handle T1139 for each type of self employment and each business
				xT1139 = xT2125.FindLinkSingle(T1Client.T1139); //Does the T2125 already have a T1139 link?

				// Part of PPS 2001 From Ontario Change 
				if ((xT2125.B[1] > 0 || xT2125Client.Count(6,7) > 0) && xT2125Owners[0].R[0] > 0 && xT2125.B[1] != 3)
				{
					//Client not this one
					if (xT1139 == null)
					{
						xT1139 = CalcBusiness_Summarize_NewT1139(T1Client);
						xT2125.AddLink(xT1139);
					}
				}
				else if (xT1139 != null)
				{
					//Client is no longer this one
					xT1139.RemoveLink(xT2125);
					// The form is cleared and the variable nulled, so below this business takes
					// the clean-up path instead of the election path.
					xT1139.Clear();
					xT1139 = null; //Needed to clean up any old links.
					//No client so do not create T1139
				}

				//handle T1SelfEmployT2124Commission, T1SelfEmployT2124Business, T1SelfEmployT2032 and  - Commence Statement of Business
				if (xT2125Owners[0].R[0] > 0 && xT2125.B[3] < 2)
				{
					// B[4] = 1 selects the T2032 section, B[2] = 0 selects Business, and anything
					// else selects Commission. Each branch unlinks the other two sections, so a
					// business shows in only one of them.
					if (xT2125.B[4] == 1)
					{
						// T2032
						if (xT2125.B[1] < 3)
						{
							strDescription = xT2125.S[3];
						}
						else
						{
							strDescription = T1Client.ResourceStrings[T12011Main.mstStub] + xT2125.S[3];
						}

						ASection = T1TaxUtil.CreateLink(xT2125, T1Client.T1SelfEmployT2032);
						// Gross comes from T2125 field 12 and net from T2125Client field 15.
						CalcBusiness_Summarize_AddBusinessIncome(ASection, strDescription, xT2125[12], xT2125Client[15], ref OneBusinessNetIncome);

						if (xT1139 != null)
						{
							// The election step receives the running sums by reference and can
							// change OneBusinessNetIncome before NextBusiness adds it.
							CalcBusiness_Summarize_CalculateElection(T1Client, T1Client.T1SelfEmployT2032, ASection, xT2125, xT2125Client, xT2125Owners, xT1139, xT2125.S[3], ref SumOfBusinessIncome, ref OneBusinessNetIncome, ref SumOfBusinessIncomeS6);
						}
						else
						{
							// Without a T1139, the client, adjustment and reserve links to this
							// section are dropped.
							CalcBusiness_Summarize_CleanUpSelfEmployLinks(T1Client.T1SelfEmployT2032, xT2125Client, xT2125Owners[0], xT2125Owners[1]);
						}
						//Remove links to the other forms.
						ASection = xT2125.FindLinkSingle(T1Client.T1SelfEmployT2124Commission);
						if (ASection != null)
						{
							ASection.RemoveLink(xT2125);
						}
						ASection = xT2125Client.FindLinkSingle(T1Client.T1SelfEmployT2124Commission);
						if (ASection != null)
						{
							ASection.RemoveLink(xT2125Client);
						}
						ASection = xT2125Owners[0].FindLinkSingle(T1Client.T1SelfEmployT2124Commission);
						if (ASection != null)
						{
							ASection.RemoveLink(xT2125Owners[0]);
						}
						ASection = xT2125Owners[1].FindLinkSingle(T1Client.T1SelfEmployT2124Commission);
						if (ASection != null)
						{
							ASection.RemoveLink(xT2125Owners[1]);
						}

						ASection = xT2125.FindLinkSingle(T1Client.T1SelfEmployT2124Business);
						if (ASection != null)
						{
							ASection.RemoveLink(xT2125);
						}
						ASection = xT2125Client.FindLinkSingle(T1Client.T1SelfEmployT2124Business);
						if (ASection != null)
						{
							ASection.RemoveLink(xT2125Client);
						}
						ASection = xT2125Owners[0].FindLinkSingle(T1Client.T1SelfEmployT2124Business);
						if (ASection != null)
						{
							ASection.RemoveLink(xT2125Owners[0]);
						}
						ASection = xT2125Owners[1].FindLinkSingle(T1Client.T1SelfEmployT2124Business);
						if (ASection != null)
						{
							ASection.RemoveLink(xT2125Owners[1]);
						}
					}
					else if (xT2125.B[2] == 0)
					{
						// Business 11/16/00 - SFR 5829
						if (xT2125.B[1] < 3)
						{
							strDescription = xT2125.S[3];
						}
						else
						{
							strDescription = T1Client.ResourceStrings[T12011Main.mstStub] + xT2125.S[3];
						}

						ASection = T1TaxUtil.CreateLink(xT2125, T1Client.T1SelfEmployT2124Business);
						CalcBusiness_Summarize_AddBusinessIncome(ASection, strDescription, xT2125[12], xT2125Client[15], ref OneBusinessNetIncome);

						if (xT1139 != null)
						{
							CalcBusiness_Summarize_CalculateElection(T1Client, T1Client.T1SelfEmployT2124Business, ASection, xT2125, xT2125Client, xT2125Owners, xT1139, xT2125.S[3], ref SumOfBusinessIncome, ref OneBusinessNetIncome, ref SumOfBusinessIncomeS6);
						}
						else
						{
							CalcBusiness_Summarize_CleanUpSelfEmployLinks(T1Client.T1SelfEmployT2124Business, xT2125Client, xT2125Owners[0], xT2125Owners[1]);
						}
						//Remove links to the other forms.
						ASection = xT2125.FindLinkSingle(T1Client.T1SelfEmployT2124Commission);
						if (ASection != null)
						{
							ASection.RemoveLink(xT2125);
						}
						ASection = xT2125Client.FindLinkSingle(T1Client.T1SelfEmployT2124Commission);
						if (ASection != null)
						{
							ASection.RemoveLink(xT2125Client);
						}
						ASection = xT2125Owners[0].FindLinkSingle(T1Client.T1SelfEmployT2124Commission);
						if (ASection != null)
						{
							ASection.RemoveLink(xT2125Owners[0]);
						}
						ASection = xT2125Owners[1].FindLinkSingle(T1Client.T1SelfEmployT2124Commission);
						if (ASection != null)
						{
							ASection.RemoveLink(xT2125Owners[1]);
						}

						ASection = xT2125.FindLinkSingle(T1Client.T1SelfEmployT2032);
						if (ASection != null)
						{
							ASection.RemoveLink(xT2125);
						}
						ASection = xT2125Client.FindLinkSingle(T1Client.T1SelfEmployT2032);
						if (ASection != null)
						{
							ASection.RemoveLink(xT2125Client);
						}
						ASection = xT2125Owners[0].FindLinkSingle(T1Client.T1SelfEmployT2032);
						if (ASection != null)
						{
							ASection.RemoveLink(xT2125Owners[0]);
						}
						ASection = xT2125Owners[1].FindLinkSingle(T1Client.T1SelfEmployT2032);
						if (ASection != null)
						{
							ASection.RemoveLink(xT2125Owners[1]);
						}
					}
					else
					{
						// Commission
						if (xT2125.B[1] < 3)
						{
							strDescription = xT2125.S[3];
						}
						else
						{
							strDescription = T1Client.ResourceStrings[T12011Main.mstStub] + xT2125.S[3];
						}

						ASection = T1TaxUtil.CreateLink(xT2125, T1Client.T1SelfEmployT2124Commission);
						CalcBusiness_Summarize_AddBusinessIncome(ASection, strDescription, xT2125[12], xT2125Client[15], ref OneBusinessNetIncome);

						if (xT1139 != null)
						{
							CalcBusiness_Summarize_CalculateElection(T1Client, T1Client.T1SelfEmployT2124Commission, ASection, xT2125, xT2125Client, xT2125Owners, xT1139, xT2125.S[3], ref SumOfBusinessIncome, ref OneBusinessNetIncome, ref SumOfBusinessIncomeS6);
						}
						else
						{
							CalcBusiness_Summarize_CleanUpSelfEmployLinks(T1Client.T1SelfEmployT2124Commission, xT2125Client, xT2125Owners[0], xT2125Owners[1]);
						}
						//Remove links to the other forms.
						ASection = xT2125.FindLinkSingle(T1Client.T1SelfEmployT2124Business);
						if (ASection != null)
						{
							ASection.RemoveLink(xT2125);
						}
						ASection = xT2125Client.FindLinkSingle(T1Client.T1SelfEmployT2124Business);
						if (ASection != null)
						{
							ASection.RemoveLink(xT2125Client);
						}
						ASection = xT2125Owners[0].FindLinkSingle(T1Client.T1SelfEmployT2124Business);
						if (ASection != null)
						{
							ASection.RemoveLink(xT2125Owners[0]);
						}
						ASection = xT2125Owners[1].FindLinkSingle(T1Client.T1SelfEmployT2124Business);
						if (ASection != null)
						{
							ASection.RemoveLink(xT2125Owners[1]);
						}

						ASection = xT2125.FindLinkSingle(T1Client.T1SelfEmployT2032);
						if (ASection != null)
						{
							ASection.RemoveLink(xT2125);
						}
						ASection = xT2125Client.FindLinkSingle(T1Client.T1SelfEmployT2032);
						if (ASection != null)
						{
							ASection.RemoveLink(xT2125Client);
						}
						ASection = xT2125Owners[0].FindLinkSingle(T1Client.T1SelfEmployT2032);
						if (ASection != null)
						{
							ASection.RemoveLink(xT2125Owners[0]);
						}
						ASection = xT2125Owners[1].FindLinkSingle(T1Client.T1SelfEmployT2032);
						if (ASection != null)
						{
							ASection.RemoveLink(xT2125Owners[1]);
						}
					}

					// 02/17/00 add error for "AdditionalBusinessIncome-Section B"
					if (xT2125.B[1] == 0 && xT2125Client[7] > 0.0M)
					{
						ISingleGroup sgTemp = xT2125Client;
						T1Client.AddAudit2(T12011Main.adInvalidAdditionalBusinessIncome, sgTemp, 0, 7);
					}
				}
				else
				{
					// remove links
					ASection = xT2125.FindLinkSingle(T1Client.T1SelfEmployT2124Business);
					if (ASection != null)
					{
						ASection.RemoveLink(xT2125);
					}
					ASection = xT2125.FindLinkSingle(T1Client.T1SelfEmployT2124Commission);
					if (ASection != null)
					{
						ASection.RemoveLink(xT2125);
					}
					ASection = xT2125.FindLinkSingle(T1Client.T1SelfEmployT2032);
					if (ASection != null)
					{
						ASection.RemoveLink(xT2125);
					}
				}

				//SFR#30(4.4) 02/02/00 produces a critical error when averaging is irregular
				if (T1Spouse != null && ((int)xT2125Owners[0].RF[0] & 1) != 0 && xT2125Owners[1].R[0] > 0)
				{
					T1Client.AddAudit2(T12011Main.adBusinessPercentOverride, xT2125Owners[0], 0, 0);
				}
				// Runs for every business, including ones that were not summarized, so
				// OneBusinessNetIncome is added and reset each pass.
				CalcBusiness_Summarize_NextBusiness(ref SumOfBusinessIncome, ref OneBusinessNetIncome,
												 ref SumOfBusinessIncomeS6);
			}
		}
	}
}
