using System;
using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.Canada.T1;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;
using ProFileTL.Util;
using Province = Intuit.Tax.ProfileSupport.Province;
using System.Collections;
using System.Collections.Generic;
using ProFileTL.Client;
using System.Xml.Serialization;
using ProFileTL.Group;
using System.CodeDom;
using Intuit.Tax.ProfileSupport.Province;

namespace Intuit.Tax.Canada.T12012.Client
{
    public partial class T12012Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder, IOnlineChanges
    {


        #region Calculate Provincial Tax
        public static void CalcONTax2(T12012Client T1Client, T12012Client T1Spouse, bool AMultipleJurisdictions)
        {
            //Line 111 ON428 = Total provincial non-refundable tax credits (ON428NRTC line 47)
            T1Client.ON428[111] = T1Client.ON428NRTC[47];


            //Line 40 ON428 = Provincial dividend tax credit
            T1Client.ON428[40] = CalculateProvincialDividends(T1Client, T1Client.ONCredits, Province.T1Province.ON, TaxConstants.ONDividendTaxCreditRate, TaxConstants.ONDividendTaxCreditRate2, 0.0M);


            //Line 41 ON428 = Overseas employment credit
            T1Client.ON428[41] = CalcOverseasTaxCredit(T1Client, Province.T1Province.ON);

            //Line 42 ON428 = Overseas employment tax credit rate
            T1Client.ON428[42] = TaxConstants.ONOverseasEmploymentTaxCreditRate;

            //Line 43 ON428 = (ON(round(Line 41 x Line 42))Overseas employment tax credit
            T1Client.ON428[43] = MathUtil.CDollar(T1Client.ON428[41] * (T1Client.ON428[42] / 100));

            //Line 114 ON428 = Province of employment income
            T1Client.ON428[114] = T1Client.T691[122];

            //Line 115 ON428 = Minimum Tax rate (Line 114)
            T1Client.ON428[115] = TaxConstants.ONMinimumTaxRate;

            //Line 49 ON428 = Minimum Tax
            T1Client.ON428[49] = MathUtil.CDollar(MathUtil.CSafeDivide(T1Client.ON428[114] * T1Client.ON428[115], 100.00M));

            // Gates the dependant and caregiver counting below. T1[120] must be strictly greater
            // than T1Info[2]; on an exact tie, only the record whose ClientNumber is 0 qualifies,
            // so tied spouses do not both count.
            bool SimpleTaxReturn = T1Client.T1.B[6] == 5 && T1Client.T1[1] == 0.0M && T1Client.T1[2] == 0.0M && (T1Client.T1[120] > T1Client.T1Info[2] || (T1Client.T1[120] == T1Client.T1Info[2] && T1Client.ClientNumber == 0));

            //line 64 ON428 = Basic reduction
            //Basic reduction amount for provincial tax
            if (T1Client.T691[122] == 0 && T1Client.T1.B[6] == 5 && T1Client.T1[1] == 0.0M && T1Client.T1[2] == 0.0M && T1Client.T1Info.B[28] == 0 && T1Client.Bankrupt.B[1] != (long)BankruptStatus.Yes)
                T1Client.ON428[64] = TaxConstants.ONBasicReduction;
            else
                T1Client.ON428[64] = 0.0M;
            //line 65 ON428 = Number of Dependants
            int ONDependantCount = 0;
            int ONCaregiverCount = 0;

            if (SimpleTaxReturn)
            {
                // Convert.ToByte on a bool gives 1 or 0, so the caregiver count starts at 1 only
                // when both ONS2[2] and ONS2[8] are positive.
                ONCaregiverCount = Convert.ToByte(T1Client.ONS2[2] > 0 && T1Client.ONS2[8] > 0);
				// Each dependant row is examined once. A row can add at most one to each count.
				for (int index = 0; index < T1Client.T1DependantTable.GroupCount; ++index)
				{
				    TSingleGroup SingleRowDependants = T1Client.T1DependantTable[index];
                    if (MathUtil.UnderAge(TaxConstants.EndOfTaxYear, SingleRowDependants[1], 19))
					{
						ONDependantCount = ONDependantCount + 1;
					}
					// Only rows with byte flag 3 or 4 set are tested for the caregiver count.
					if (SingleRowDependants.B[3] > 0 || SingleRowDependants.B[4] > 0)
					{
						// DisabledSum adds field 2 of the linked disability transfer row to field
						// 3 of any linked rows in both Ontario credits tables. A link that
						// FindLinkSingle does not find adds nothing.
						TSingleGroup LinkingGroup = ((TPrimativeGroup)SingleRowDependants).FindLinkSingle(T1Client.ONCreditsDisabilityTransferTable);
                        decimal DisabledSum = LinkingGroup != null ? LinkingGroup[2] : 0.0M;
                        TSingleGroup LinkingGroup2 = ((TPrimativeGroup)SingleRowDependants).FindLinkSingle(T1Client.ONCreditsTable);
                        if (LinkingGroup2 != null)
                            DisabledSum += LinkingGroup2[3];
                        TSingleGroup LinkingGroup3 = ((TPrimativeGroup)SingleRowDependants).FindLinkSingle(T1Client.ONCreditsTable2);
                        if (LinkingGroup3 != null)
                            DisabledSum += LinkingGroup3[3];
                        // Because && binds tighter than ||, this reads (B[2] > 0 and ON428NRTC[8]
                        // > 0) or DisabledSum > 0. The spouse's data is checked only when the
                        // client's own test fails, so one row never adds twice.
                        if (SingleRowDependants.B[2] > 0 && T1Client.ON428NRTC[8] > 0 || DisabledSum > 0)
							ONCaregiverCount = ONCaregiverCount + 1;
						else
							if (T1Spouse != null)
						{
                            // The spouse's dependant is read at the same index, so the two
                            // dependant tables are expected to list the same dependants in the
                            // same order.
                            TSingleGroup DependantRowSpouse = T1Spouse.T1DependantTable[index];
                            LinkingGroup = ((TPrimativeGroup)DependantRowSpouse).FindLinkSingle(T1Spouse.ONCreditsDisabilityTransferTable);
                            DisabledSum = LinkingGroup != null ? LinkingGroup[2] : 0.0M;
                            LinkingGroup2 = ((TPrimativeGroup)DependantRowSpouse).FindLinkSingle(T1Spouse.ONCreditsTable);
                            if (LinkingGroup2 != null)
                                DisabledSum += LinkingGroup2[3];
                            LinkingGroup3 = ((TPrimativeGroup)DependantRowSpouse).FindLinkSingle(T1Spouse.ONCreditsTable2);
                            if (LinkingGroup3 != null)
                                DisabledSum += LinkingGroup3[3];
                            // This repeats the client test on the spouse's linked rows and
                            // spouse's ON428NRTC[8], using the same operator precedence.
                            if (((TSingleGroup)DependantRowSpouse).B[2] > 0 &&T1Spouse.ON428NRTC[8] > 0 || DisabledSum > 0) 
								ONCaregiverCount = ONCaregiverCount + 1;
						}
					}
				}
			}

            if (T1Client.T691[122] == 0 && T1Client.T1Info.B[28] == 0 && T1Client.Bankrupt.B[1] != (long)BankruptStatus.Yes) //MAY 2013 CHANGE - To make SESSION XXXX and DESKTOP behave in the same way
                T1Client.ON428[65] = ONDependantCount;
            else
                T1Client.ON428[65] = 0.0M;

            //Line 66 ON428 = Dependant reduction rate
            T1Client.ON428[66] = TaxConstants.ONDependantReduction;

            //Line 67 ON428 = (ON(round(Line 65 x Line 66))
            T1Client.ON428[67] = MathUtil.CDollar(T1Client.ON428[65] * T1Client.ON428[66]);

            //Line 68 ON428 = Number of caregivers
            if (T1Client.T691[122] == 0 && T1Client.T1Info.B[28] == 0 && T1Client.Bankrupt.B[1] != (long)BankruptStatus.Yes) //MAY 2013 CHANGE - To make SESSION XXXX and DESKTOP behave in the same way
                T1Client.ON428[68] = ONCaregiverCount;
            else
                T1Client.ON428[68] = 0.0M;

            //Line 69 ON428 = Caregiver reduction rate
            T1Client.ON428[69] = TaxConstants.ONDependantReduction;

            //Line 70
            T1Client.ON428[70] = T1Client.ON428[68] * T1Client.ON428[69];

            //Line 71 = ON428 = Total non-refundable personal amounts (S(lines64:70)
            T1Client.ON428.NCSum(new int[] { 64, 67, 70 });


            //Line 168 ON428 = Schedule 1/Line 12 - Taxable income (lines 127 + 112 - line 122 + lines 125 and 126)
            T1Client.ON428[168] = T1Client.Schedule1[12];

            //Line 169 ON428 = Minimum Tax rate
            T1Client.ON428[169] = TaxConstants.ONMinimumTaxRate;

            //Line 46 ON428 = ON(round(Line 168 x(Line 169 / 100))
            T1Client.ON428[46] = MathUtil.CDollar(T1Client.ON428[168] * (T1Client.ON428[169] / 100));

            //Line 47 ON428 = ON(min line428/68)Total provincial non - refundable tax credits
            T1Client.ON428[47] = T1Client.ON428.NCSum(new int[] { 40, 43, 46, 111 });

            //Line 48 ON428 = Net provincial tax payable on taxable income
            T1Client.ON428[48] = MathUtil.CFindPos(T1Client.ON428[35] - T1Client.ON428[47]);

            //Line 50 ON428 = Provincial tax - Taken to T1 ON428 6 Line 428 Taken to T1 Line 428
            T1Client.ON428[50] = T1Client.ON428.Sum(48, 49); //CHANGED WHEN SCHEDULE 5 WAS CREATED

            //Line 51 ON428 = Base
            T1Client.ON428[51] = T1Client.ON428[50];

            //Line 52 ON428 = Tax threshold
            T1Client.ON428[52] = TaxConstants.ONSurtaxAmount1;

            //Line 53 ON428 = Tax rate
            T1Client.ON428[53] = TaxConstants.ONSurtaxRate1;

            //Line 54 ON428 = Surtax tax
            T1Client.ON428[54] = MathUtil.CDollar(MathUtil.CFindPos(T1Client.ON428[51] - T1Client.ON428[52]) * (T1Client.ON428[53] / 100));

            //Line 55 ON428 = Base
            T1Client.ON428[55] = T1Client.ON428[50];

            //Line 56 ON428 = Tax threshold
            T1Client.ON428[56] = TaxConstants.ONSurtaxAmount2;

            //Line 57 ON428 = Tax rate
            T1Client.ON428[57] = TaxConstants.ONSurtaxRate2;

            //Line 58 ON428 = Surtax amount
            T1Client.ON428[58] = MathUtil.CDollar(MathUtil.CFindPos(T1Client.ON428[55] - T1Client.ON428[56]) * (T1Client.ON428[57] / 100));

            //Line 59 ON428 = (ON(round(Line54 + Line58))
            T1Client.ON428[59] = T1Client.ON428.NCSum(new int[] { 54, 58 });

            //Line 60 ON428 = ON(line50 + 59)Subtotal
            T1Client.ON428[60] = T1Client.ON428.NCSum(new int[] { 50, 59 });

            //Line 71 = ON428 = Total non-refundable personal amounts (S(lines64:70)
            //#. Changed to fix Personal taxes on Income Tax & Rebate Summary sheet - AUG/2011
            T1Client.ON428[71] = T1Client.ON428.NCSum(new int[] { 64, 67, 70 });

            //Line 72 ON428 = ON(line71 x10 / 10)Amounts multiplied by tax rates
            T1Client.ON428[72] = T1Client.ON428[71];

            //Line 73 ON428 = ON(line72 x2)Provincial basic personal credit
            T1Client.ON428[73] = T1Client.ON428[72] * 2;

            //Line 74 ON428 = Tax on split income on dividends or interest at the top rate
            //added Feb 2012 to get ON data to match desktop
            T1Client.ON428[74] = T1Client.ON428[60];

            //Line 75 ON428 = ON(line73 - line74)Subtotal
            if (new ArrayList { BankruptStatus.None, BankruptStatus.Full, BankruptStatus.PartialNo }.Contains((BankruptStatus)T1Client.Bankrupt.B[1]))
            {
                T1Client.ON428[75] = MathUtil.CFindPos(T1Client.ON428[73] - T1Client.ON428[74]); //CHANGED DROPPED THE POWER (√) TO THE POSITIVE SIDE OF THE IF
            }
            else
            {
                T1Client.ON428[75] = 0.0M;
            }

            //Line 76 ON428 = (ON(if line73-line74 >=0,line60,line60-(line75)))Provincial tax payable
            T1Client.ON428[76] = MathUtil.CFindPos(T1Client.ON428[60] - T1Client.ON428[75]);// 05/12/2007 CHANGE: "Line 60-T1[55]" CHANGED TO "Line 60-Line 75"

            //Line 61 ON428 = Foreign tax credit
            //MOVED HERE SO CAN BE USED IN SPLIT LINE 428
            if (T1Client.T1.B[6] == 5 && T1Client.T1Info.B[28] == 0)
                T1Client.ON428[61] = ProvincialFTC(T1Client, T1Client.T2203Income[4][4], MathUtil.CFindPos(T1Client.ON428.NCSum(new int[] { 76, 40, 43 })), AMultipleJurisdictions);
            else
                T1Client.ON428[61] = 0.0M;

            //Line 62 ON428 = Total tax payable
            T1Client.ON428[62] = MathUtil.CFindPos(T1Client.ON428[76] - T1Client.ON428[61]);

            //Line 32, 35, 38 T5006
            if (T1Client.T1.B[6] == 5 && T1Client.T1Info.B[28] == 0)
                T1Client.T5006.ClearReals(new int[] { 32, 35, 38 });

            //If no Tax2203 calc Healthcare
            if (T1Client.T2203[6] == 0)
                ProvHealthPremiumCalc(
                    T1Client.ON428,
                    T1Client.Bankrupt,
                    TaxConstants.ONHealthPremiums,
                    T1Client.T1.B[6] == 5 && T1Client.T1Info.B[28] == 0
                );


            if (AMultipleJurisdictions == false)
            {
                decimal ratio = 
                    T1Client.T1[313] = 
                   ProvincialSplitLine428(
                    T1Client,
                    Province.T1Province.ON, 
                    T1Client.ON428[34],
                    ((TSingleGroup)T1Client.T1206RateTable[(int)Province.T1Province.ON]).R[1],
                    T1Client.ON428[61],
                    T1Client.ON428[62],
                    100
                );
            }

        }

        public static void CalcNBTax1(T12012Client T1Client, bool AMultipleJurisdictions)
        {
            //Tax on income based on taxable income and the tax brackets
            T1Client.NB428[1] = T1Client.T1[133];
            T1TaxUtil.CalcTaxOnTaxableIncome(T1Client.NB428[1], T1Client.NB428Toni, TaxConstants.NBTaxIncomeThreshold, TaxConstants.NBTaxTaxOnIncomeThreshold, TaxConstants.NBTaxRates);
            T1Client.NB428[33] = T1Client.NB428Toni.SumSlips(6);
            // Tax on split income uses field 0 of the New Brunswick row in T1206RateTable;
            // CalcONTax2 and CalcNBTax4 pass field 1 of a province's row to the split ratio.
            T1Client.NB428[34] = ProvincialSplitIncomeTax(T1Client, Province.T1Province.NB, ((TSingleGroup)T1Client.T1206RateTable[(int)Province.T1Province.NB]).R[0]);

            //Line 35 428 = Tax on basic income(round(lines428(33, 34)))
            T1Client.NB428[35] = T1Client.NB428.Sum(33, 34);
        }
        /// <summary>
        /// Runs the New Brunswick non-refundable credit steps for one return, or for two spouses in
        /// tandem. Each step receives a tax capacity by ref and may lower it, so later steps see
        /// only what earlier steps left. The order of calls therefore decides which credits are
        /// used first.
        /// </summary>
        public static void CalcNBNRTC(T12012Client T1Client, T12012Client T1Spouse)
        {

            //variable declarations
            decimal CSP;
            decimal NBTax1 = MathUtil.CDollar(
                MathUtil.CMulDiv(T1Client.NB428[35], 100, TaxConstants.NBTaxRates[0])

                );

            // Single path: only the client's forms are filled, and null is passed wherever the
            // spouse's tables would go.
            if (T1Spouse is null)
            {
                //New Brunswick single

                //Part1 before the loops for S11Spouse
                CalcProvincialNRTCPart1(T1Client, T1Spouse,
                    T1Client.NB428NRTC,
                    T1Client.NBCredits,
                    TaxConstants.NBAmounts);

                // The final flag is true when T1Info.B[11] equals New Brunswick. The flag before
                // the province argument is false, as it is for the client in the spouse path.
                CalcProvincialNRTCPart2(
                    T1Client,
                    T1Spouse,
                    T1Client.NB428NRTC,
                    T1Client.NBCredits,
                    null, T1Client.NBCreditsTable, T1Client.NBCreditsTable2, T1Client.NBCreditsAllowableAmount,
                    null, null, null, null, false, false, 
                    ref NBTax1,
                    TaxConstants.NBAmounts,
                    TaxConstants.NBTaxRates,
                    false
                    , Province.T1Province.NB
                   , T1Client.T1Info.B[11] == (long)Province.T1Province.NB
                   );

                // useWholeRow is true here. In the spouse path it is true only for the second
                // call.
                CalcDependantDisabilityTransfer(T1Client, T1Spouse,
                    T1Client.NB428NRTC, //ByRef formArray As Object, 
                    T1Client.NBCreditsDisabilityTransferTable, //ByRef creditsDependant2094 As Object, 
                    T1Client.NBCreditsTuitionEducationTable, //ByRef creditsDependant2094_2 As Object
                    null, //ByRef creditsSpouse2094 As Object, 
                    TaxConstants.NBAmounts, //ByRef creditAmounts As Object, 
                    ref NBTax1, //ByRef availABAmountsInOut As Decimal, 
                    true, //ByVal useWholeRow As Boolean
                    Province.T1Province.NB);

                // With no spouse, null is passed for the spouse's tuition table and the last flag
                // is true.
                CalcDependantTuitionTransfer(
                    T1Client,
                    T1Spouse, T1Client.NB428NRTC,
                    T1Client.NBCreditsTuitionEducationTable, null, TaxConstants.NBAmounts, ref NBTax1, true);


                // Applies the tuition and education amounts from NBS11 against whatever capacity
                // remains after the transfers.
                CalcProvincialTuitionEducation(T1Client, T1Client.NB428NRTC, T1Client.NBS11, ref NBTax1, TaxConstants.NBAmounts, Province.T1Province.NB);

                // CSP is the spouse transfer amount before proration; in this single path the
                // spouse form arguments are null.
                CSP = CalcProvincialSpouseTransferAmounts(T1Client, T1Client.NB428NRTC, T1Client.NBS2, T1Client.NBS2A, T1Client.NBCredits, null, null, TaxConstants.NBAmounts, ref NBTax1
                    , Province.T1Province.NB);

                // Prorates CSP by T1Calc[3] / DaysInYear and writes the same value to NB428NRTC
                // field TPF1YStringLengthMax and NBS2 field 8. For example, 1000 x 73 / 365 gives
                // 200.
                StructUtil.Assign2Values(T1Client.NB428NRTC, TPF1YStringLengthMax, T1Client.NBS2, 8, CSP * T1Client.T1Calc[3] / TaxConstants.DaysInYear);



                // Closes the NRTC form after all credits and transfers have been placed.
                FinishProvincialNRTC(T1Client, T1Client.NB428NRTC, T1Client.NBS11);

            }
            else
            {
                //Calc NBTax2
                decimal NBTax2 = MathUtil.CDollar(
                    MathUtil.CMulDiv(T1Spouse.NB428[35], 100, TaxConstants.NBTaxRates[0])
                    );
                //New Brunswick


                //*Pt1 before the loops for S11Spouse */
                CalcProvincialNRTCPart1(T1Client, T1Spouse,
                    T1Client.NB428NRTC,
                    T1Client.NBCredits,
                    TaxConstants.NBAmounts
                    );

                //2 Part of the Split Tax Credits
                CalcProvincialNRTCPart1(T1Spouse, T1Client,
                T1Spouse.NB428NRTC,
                T1Spouse.NBCredits,
                TaxConstants.NBAmounts
                );

                // Part1 has already run for both spouses, so Part2 for the client can read the
                // spouse's NRTC form and tables. The client passes false in the flag before the
                // province argument.
                CalcProvincialNRTCPart2(T1Client, T1Spouse, T1Client.NB428NRTC, T1Client.NBCredits, null
                , T1Client.NBCreditsTable, T1Client.NBCreditsTable2, T1Client.NBCreditsAllowableAmount
                , T1Spouse.NB428NRTC, T1Spouse.NBCredits, T1Spouse.NBCreditsTable, T1Spouse.NBCreditsTable2
                , false, false
                , ref NBTax1, TaxConstants.NBAmounts, TaxConstants.NBTaxRates, false
                  , Province.T1Province.NB
                 , T1Client.T1Info.B[11] == (long)Province.T1Province.NB
                );

                CalcProvincialNRTCPart2(T1Spouse, T1Client, T1Spouse.NB428NRTC, T1Spouse.NBCredits, null
                , T1Spouse.NBCreditsTable, T1Spouse.NBCreditsTable2, T1Spouse.NBCreditsAllowableAmount
                , T1Client.NB428NRTC, T1Client.NBCredits, T1Client.NBCreditsTable, T1Client.NBCreditsTable2
                , false, false
                , ref NBTax2, TaxConstants.NBAmounts, TaxConstants.NBTaxRates, true
                  , Province.T1Province.NB
                 , T1Spouse.T1Info.B[11] == (long)Province.T1Province.NB
                );
				//dependant disability transfer
				CalcDependantDisabilityTransfer(T1Client, T1Spouse,
                    T1Client.NB428NRTC, 
                    T1Client.NBCreditsDisabilityTransferTable, //ByRef creditsDependant2094 As Object, 
                    T1Client.NBCreditsTuitionEducationTable, //ByRef creditsDependant2094_2 As Object
                    T1Spouse.NBCreditsDisabilityTransferTable,//STANDARD ARGUMENT NAME changed to creditsSpouse2094
                    TaxConstants.NBAmounts, //ByRef creditAmounts As Object, 
                    ref NBTax1, //ByRef availableAmountInOut As Decimal, 
                    false, //ByVal useWholeRow As Boolean
                    Province.T1Province.NB);

                // The spouse's disability transfer runs second with useWholeRow true; the client's
                // call just above ran with false.
                CalcDependantDisabilityTransfer(T1Spouse, T1Client,
                    T1Spouse.NB428NRTC,  //ByRef formArray As Object, 
                    T1Spouse.NBCreditsDisabilityTransferTable, //
                    T1Spouse.NBCreditsTuitionEducationTable, //ByRef creditsDependant2094_2 As Object
                    T1Client.NBCreditsDisabilityTransferTable, //
                    TaxConstants.NBAmounts, //ByRef creditAmounts As Object, 
                    ref NBTax2, //ByRef availableAmountInOut As Decimal, 
                    true, //ByVal useWholeRow As Boolean
                    Province.T1Province.NB);


                //*dependant tuition credit transfer*/
                if (NBTax1 >= NBTax2)
                {
                    // The spouse with the larger tax capacity (the client on a tie) takes the
                    // dependant tuition transfer first with the flag false. The other spouse
                    // follows with true.
                    CalcDependantTuitionTransfer(T1Client, T1Spouse, T1Client.NB428NRTC,
                        T1Client.NBCreditsTuitionEducationTable, T1Spouse.NBCreditsTuitionEducationTable,

                     TaxConstants.NBAmounts, ref NBTax1, false);

                    // Second in order, with the flag true.
                    CalcDependantTuitionTransfer(T1Spouse, T1Client,
                    T1Spouse.NB428NRTC,
                    T1Spouse.NBCreditsTuitionEducationTable,
                    T1Client.NBCreditsTuitionEducationTable,
                    TaxConstants.NBAmounts,
                    ref NBTax2, true);
                }
                else
                {
                    // The spouse has more capacity, so the spouse goes first with the flag false.
                    CalcDependantTuitionTransfer(T1Spouse, T1Client,
                    T1Spouse.NB428NRTC,
                    T1Spouse.NBCreditsTuitionEducationTable,
                    T1Client.NBCreditsTuitionEducationTable,
                    TaxConstants.NBAmounts, ref NBTax2, false);

                    // The client goes second here, with the flag true.
                    CalcDependantTuitionTransfer(T1Client, T1Spouse,
                    T1Client.NB428NRTC,
                    T1Client.NBCreditsTuitionEducationTable,
                    T1Spouse.NBCreditsTuitionEducationTable,

                    TaxConstants.NBAmounts,
                    ref NBTax1, true);

                }

                // Each spouse's own tuition and education amount is applied to that spouse's own
                // capacity.
                CalcProvincialTuitionEducation(T1Client, T1Client.NB428NRTC, T1Client.NBS11,
                    ref NBTax1, TaxConstants.NBAmounts, Province.T1Province.NB);

                CalcProvincialTuitionEducation(T1Spouse, T1Spouse.NB428NRTC, T1Spouse.NBS11,
                    ref NBTax2, TaxConstants.NBAmounts, Province.T1Province.NB);

                //married transfer 
                decimal CSP1 = CalcProvincialSpouseTransferAmounts(
                    T1Client, 
                    T1Client.NB428NRTC, //schSpouseClient sch428NRTC 
                    T1Client.NBS2, //schS2,
                    T1Client.NBS2A,  //schS2A
                    T1Client.NBCredits, 
                    T1Spouse.NB428NRTC, 
                    T1Spouse.NBS11, 
                    TaxConstants.NBAmounts, 
                    ref NBTax1,
                    Province.T1Province.NB);

                // Each call passes the other spouse's NRTC form and NBS11, so both candidate
                // amounts are available before choosing one.
                decimal CSP2 = CalcProvincialSpouseTransferAmounts(
                    T1Spouse,
                    T1Spouse.NB428NRTC,//Own NRTC  - schSpouseClient sch428NRTC 
                    T1Spouse.NBS2, 
                    T1Spouse.NBS2A,
                    T1Spouse.NBCredits, 
                    T1Client.NB428NRTC, //Own NRTC - schT1Client sch428NRTC
                    T1Client.NBS11, 
                    TaxConstants.NBAmounts, 
                    ref NBTax2
                    , Province.T1Province.NB);

                // Only one spouse keeps a transfer amount. The larger CSP wins. On a tie, the
                // spouse with the smaller Schedule2[13] keeps it, and if that also ties,
                // ClientNumber 0 keeps it. For example, 800 each with Schedule2[13] of 30000 for
                // the client and 45000 for the spouse zeroes CSP2.
                if (CSP1 > CSP2)
                    CSP2 = 0.0M;
                else if (CSP1 < CSP2)
                    CSP1 = 0.0M;
                else if (T1Client.Schedule2[13] < T1Spouse.Schedule2[13])
                    CSP2 = 0.0M;
                else if (T1Client.Schedule2[13] > T1Spouse.Schedule2[13])
                    CSP1 = 0.0M;
                else if (T1Client.ClientNumber == 0)
                    CSP2 = 0.0M;
                else
                    CSP1 = 0.0M;

                // Each spouse's kept amount is prorated the same way as in the single path; a
                // zeroed amount writes 0.
                StructUtil.Assign2Values(T1Client.NB428NRTC, TPF1YStringLengthMax, T1Client.NBS2, 8, CSP1 * T1Client.T1Calc[3] / TaxConstants.DaysInYear);
                StructUtil.Assign2Values(T1Spouse.NB428NRTC, TPF1YStringLengthMax, T1Spouse.NBS2, 8, CSP2 * T1Spouse.T1Calc[3] / TaxConstants.DaysInYear);

                // Both forms are finished only after the transfer choice, so neither spouse's
                // totals include the amount that was dropped.
                FinishProvincialNRTC(T1Client, T1Client.NB428NRTC, T1Client.NBS11);
                FinishProvincialNRTC(T1Spouse, T1Spouse.NB428NRTC, T1Spouse.NBS11);
            }
        }
        #endregion


        #region Calculate Unused Income Reduction
        /// <summary>
        /// Returns an RC310 income adjustment. When GPClient exists and either T1.B[3] is not 3 or
        /// T1Info[4] is 0, the client's own RC310 decides the result. Otherwise the value comes
        /// from Schedule2.R[62] of the first spouse whose B[3] is 3, or from the spouse's income
        /// rows. With both arguments null the result is 0.
        /// </summary>
        public static decimal GetRC310IncomeAdjustment(T12012Client GPClient, T12012Client GPSpouse)
        {
            int i;
            TSingleGroup GroupItem;
            decimal RC310IncomeAdjustment;
            RC310IncomeAdjustment = 0.0M;
            if (GPClient != null)
            {
                // This early branch always returns, so the code below runs only when GPClient is
                // null or has B[3] equal to 3 with T1Info[4] nonzero.
                if (GPClient.T1.B[3] != 3 || (GPClient.T1Info[4] == 0))
                {
                    // A T1Info.R[4] on or after the start of the tax year uses RC310.R[5] as it
                    // stands. Otherwise R[5] is capped at R[7] and floored at 0.
                    if (GPClient.T1Info.R[4] >= TaxConstants.StartOfTaxYear)
                        RC310IncomeAdjustment = GPClient.RC310.R[5];
                    else
                        RC310IncomeAdjustment = MathUtil.CFindPos(
                            MathUtil.CFindMin(
                                GPClient.RC310.R[5],
                                 GPClient.RC310.R[7]));
                    return RC310IncomeAdjustment;
                }
            }

            // If GPClient is non-null here, its B[3] is 3, so this branch takes its
            // Schedule2.R[62] directly.
            if (GPClient != null && GPClient.T1.B[3] == 3)
            {
                RC310IncomeAdjustment = GPClient.Schedule2.R[62];
            }
            else if (GPSpouse != null)
            {
                // Reached when GPClient is null or when its B[3] is not 3; in either case the
                // spouse's data decides the result.
                if (GPSpouse.T1.B[3] == 3)
                {
                    RC310IncomeAdjustment = GPSpouse.Schedule2.R[62];
                }
                else
                {
                    var amountRC310This = 0.0M;
                    // Adds field 0 of every Schedule2Income row of the spouse whose description in
                    // S[0] contains "127" anywhere, using a case-sensitive substring match.
                    for (i = 0; i < GPSpouse.Schedule2Income .GroupCount; i++)
                    {
                        GroupItem = GPSpouse.Schedule2Income[i];
                        if (GroupItem.S[0].Contains("127"))
                            amountRC310This = amountRC310This + GroupItem.R[0];
                    }

                    // The spouse's Schedule2.R[62] is capped by that sum and floored at 0. For
                    // example, 400 and 650 give 400, and a negative sum gives 0.
                    RC310IncomeAdjustment =
                        MathUtil.CFindPos(
                            MathUtil.CFindMin(GPSpouse.Schedule2.R[62],
                            amountRC310This
                            ));
                }
            }

            return RC310IncomeAdjustment;
        }

        public static void CalcNBUnusedLowIncomeReduction(T12012Client T1Client, T12012Client T1Spouse)
        {
            //Lines 56, 57, 58 NB428

            T1Client.NB428[57] = 0.0M;

            T1Client.NB428[58] = MathUtil.CFindPos(T1Client.NB428[56] - T1Client.NB428[57]);

            T1Spouse.NB428[57] = T1Client.NB428[165];


            T1Spouse.NB428[58] = MathUtil.CFindPos(T1Spouse.NB428[56] - T1Spouse.NB428[57]);
        }
        #endregion

        #region Calculate Labour Sponsored Venture Cap Tax Credit
        /// <summary>
        /// Sets T5006[32] from every row of T5006SharesTable. ByteField selects the byte flag that
        /// marks a row as before (1) or after (0). When ByteField is 2, share field 0 and field 1
        /// are skipped. The result is min(min(before total + T5006[28], beforeMax) + after total,
        /// afterMax). For example, 300 + 100 capped at 350, plus 200 after, gives 550, then capped
        /// at 500.
        /// </summary>
        public static void CalculateLabourSponseredVentureCapTaxCredit(T12012Client T1Client
                                                    , int ByteField
                                                    , decimal beforeRate
                                                    , decimal afterRate
                                                    , decimal beforeMax
                                                    , decimal afterMax
            )
        {
            int annoy;
            TSingleGroup LSVCRow;

            decimal beforeTotal = 0.0M;
            decimal afterTotal = 0.0M;

            //Get before & after totals for all rows in the linkinggroup
            for (annoy = 0; annoy < T1Client.T5006SharesTable.GroupCount; annoy++)
            {
                // Fields 0 and 2 are split between the before and after totals by the flag. A flag
                // value other than 0 or 1 puts those fields in neither total.
                LSVCRow = T1Client.T5006SharesTable[annoy];
                if (ByteField != 2)//If not Before 2000
                {
                    //Add to before column
                    if (LSVCRow[0] > 0 && LSVCRow.B[ByteField] == 1) //Share1
                        beforeTotal = beforeTotal + (LSVCRow[0] * beforeRate);
                }
                // Field 2 is counted for every ByteField, including 2.
                if (LSVCRow[2] > 0 && LSVCRow.B[ByteField] == 1) //Share2
                    beforeTotal = beforeTotal + (LSVCRow[2] * beforeRate);

                //Add to after column
                if (ByteField != 2)//If not Before 2000
                {
                    if (LSVCRow[0] > 0 && LSVCRow.B[ByteField] == 0)//Share1
                        afterTotal = afterTotal + (LSVCRow[0] * afterRate);
                }
                if (LSVCRow[2] > 0 && LSVCRow.B[ByteField] == 0) //Share2
                    afterTotal = afterTotal + (LSVCRow[2] * afterRate);

                // Field 1 (unless ByteField is 2) and field 3 go into the after total at afterRate
                // whatever the row's flag is.
                if (ByteField != 2)
                    afterTotal = afterTotal + (LSVCRow[1] * afterRate);
                afterTotal = afterTotal + (LSVCRow[3] * afterRate);
            }

            // The before cap applies before the after amount is added, so only the before part is
            // limited by beforeMax, while the overall total is limited by afterMax.
            T1Client.T5006[32] = MathUtil.CFindMin(
                    MathUtil.CFindMin(
                        beforeTotal + T1Client.T5006[28],
                        beforeMax
                    ) + afterTotal,
                    afterMax
                );
        }
        #endregion

        #region Calculate Labour Sponsered Venture Capital Carryforward
        /// <summary>
        /// Returns a carryforward amount and stores nothing. It reads T5006[32] and T5006[35], so
        /// those must already hold their values. Column A (before) and column B (after) split share
        /// fields by the ByteField flag, and column C takes field 3 (plus field 1 unless ByteField
        /// is 2) of every row at afterRate.
        /// </summary>
        public static decimal CalculateLabourSponseredVentureCapCFWDAmount(T12012Client T1Client, decimal beforeRate, decimal beforeMax, decimal afterRate, decimal afterMax, int ByteField)
        {
            int i;
            TSingleGroup LSVCRow;

            decimal beforeTotal = 0.0M;
            decimal afterTotal = 0.0M;
            decimal afterTotal1 = 0.0M;
            decimal afterTotal2 = 0.0M;
            decimal beforeDiff;
            decimal before;

            // Like CalculateLabourSponseredVentureCapTaxCredit, a ByteField of 2 drops share field
            // 0 from columns A and B and field 1 from column C.
            for (i = 0; i < T1Client.T5006SharesTable.GroupCount; i++)
            {
                LSVCRow = T1Client.T5006SharesTable[i];

                //Column ABefore
                if (LSVCRow.B[ByteField] == 1) //Share5 is Y Before 1998
                    if (ByteField == 2) //Before 2000
                        beforeTotal = beforeTotal + (LSVCRow[2] * beforeRate);
                    else
                        beforeTotal = beforeTotal + ((LSVCRow[0] + LSVCRow[2]) * beforeRate);


                //Column BAfter
                if (LSVCRow.B[ByteField] == 0)  //Share5  is N After 1998
                    if (ByteField == 2)//Before 2000
                        afterTotal = afterTotal + (LSVCRow[2] * afterRate);
                    else
                        afterTotal = afterTotal + ((LSVCRow[0] + LSVCRow[2]) * afterRate);

                //Column C
                if (ByteField == 2)//Before 2000
                    afterTotal1 = afterTotal1 + (LSVCRow[3] * afterRate);
                else
                    afterTotal1 = afterTotal1 + ((LSVCRow[1] + LSVCRow[3]) * afterRate);
            }


            // Column A includes T5006[28], as it does in the credit calculation.
            beforeTotal = beforeTotal + T1Client.T5006[28];
            afterTotal = afterTotal + afterTotal1; // Column B + Column C
            // Undoes the line above, leaving column B alone in afterTotal2, while afterTotal1
            // still holds column C.
            afterTotal2 = afterTotal - afterTotal1; //After Column B only

            beforeDiff = MathUtil.CFindPos(T1Client.T5006[32] - MathUtil.CFindMin(beforeTotal, beforeMax) - afterTotal2);

            before = MathUtil.CFindMin(MathUtil.CFindMin(beforeDiff, T1Client.T5006[32] - T1Client.T5006[35]) + (afterTotal1 - beforeDiff), afterMax);

            return before;
        }
        #endregion 

        #region Calculate NewBrunswick Low income

        public static void CalcNBTax3(T12012Client T1Client, T12012Client T1Spouse, bool CMultipleJurisdictions)
        {
            //Line number change due to removal of Worksheet#3
            T1Client.NB428[51] = MathUtil.CFindPos(T1Client.NB428[58] - T1Client.NB428[70]);

            //Line 2 428 = New Brunswick Political Contribution Tax Credit
            if (T1Client.T1.B[6] == 7)
                T1Client.NB428[2] = SumT5013Table(T1Client, 19);
            else
                T1Client.NB428[2] = 0.0M;

            T1Client.NB428[19] = T1Client.NB428[2] + T1Client.NB428[3];

            T1Client.NB428[20] = ProvincialPoliticalContributionTaxCredit(
                T1Client, T1Client.NBCreditsPolitical, TaxConstants.NBPoliticalContributions, T1Client.NB428[19], TaxConstants.NBPoliticalFirstLimit, TaxConstants.NBPoliticalSecondLimit, 500);

            T1Client.NB428[21] = MathUtil.CFindPos(T1Client.NB428[51] - T1Client.NB428[20]);

            if (T1Client.T1.B[6] == 7 && T1Client.T1Info.B[28] == 0)
            {
                decimal Row22 = T1Client.T5006.Sum(21, 24) + MathUtil.CSafeDivide(T1Client.T5006[28], TaxConstants.NBLabourSponsoredCredit[0]); //Changed to Calculate Row22

                T1Client.T5006[32] = MathUtil.CFindPos(MathUtil.CFindMin(MathUtil.CDollar(Row22 * TaxConstants.NBLabourSponsoredCredit[0]), TaxConstants.NBLabourSponsoredCredit[1]));
                if (T1Client.T2203[6] == 0)
                {
                    StructUtil.Assign2Values(T1Client.T5006, 35, T1Client.NB428, 22, MathUtil.CFindMin(T1Client.T5006[32], T1Client.NB428[21]));
                    T1Client.T5006[38] = MathUtil.CFindMin(
                        MathUtil.CFindPos(
                            T1Client.T5006.NCSum(new int[] { 22, 24 }) * TaxConstants.NBLabourSponsoredCredit[0] -
                            MathUtil.CFindPos(T1Client.T5006[35] - ((T1Client.T5006.NCSum(new int[] { 21, 23 }) * TaxConstants.NBLabourSponsoredCredit[0] + T1Client.T5006[28])))
                            )
                        , TaxConstants.NBLabourSponsoredCredit[1]);
                }
            }
            //Line 7 428
            if (T1Client.T2203[6] == 0)
                T1Client.NB428[7] = MathUtil.CFindPos(T1Client.NB428[21] - T1Client.NB428[22]);
        }

        public static void CalcNewBrunswickT1258(T12012Client T1Client, bool MultipleJurisdiction)
        {
            //Line 3 T1-258 = sum(1:2)

            T1Client.T1258[3] = T1Client.T1258.NCSum(new int[] { 1, 2 });

            //Line 4 T1-258 = (min Small Business Investor Tax Credit
            T1Client.T1258[4] = MathUtil.CFindMin(T1Client.T1258[3], TaxConstants.NBSmallBusinessInvestorTaxCredit);

            //Line 5 T1-258 = Line 7 428
            if (MultipleJurisdiction)
            {
                // With multiple jurisdictions, tax available comes from the multi-jurisdiction
                // form instead of NB428.
                T1Client.T1258[5] = T1Client.NB428MJ[52];
            }
            else
            {
                T1Client.T1258[5] = T1Client.NB428[7];
            }

            //Set Line 6 to the minimum between Lines 4 and 5 
            T1Client.T1258[6] = MathUtil.CFindMin(T1Client.T1258[4], T1Client.T1258[5]);

            //Line 7 T1-258 = net amount from 3 
            T1Client.T1258[7] = T1Client.T1258[3];

            //Line 8 T1-258 = net amount from 6
            T1Client.T1258[8] = T1Client.T1258[6];

            //Line 9 T1-258 = Line 7-Line 8 (difference)
            T1Client.T1258[9] = MathUtil.CFindPos(T1Client.T1258[7] - T1Client.T1258[8]);

            T1Client.T1258[14] = T1Client.T1258.NCSum(new int[] { 10, 13, 50 });

            //Line 11 T1-258 = net amount from 9 less net amount from 14
            T1Client.T1258[11] = MathUtil.CFindPos(T1Client.T1258[9] - T1Client.T1258[14]);

            //Line 12 T1-258
            T1Client.T1258[12] = T1Client.T1Info[7];
        }



        /// <summary>
        /// Does nothing when CMultipleJurisdictions is true. Otherwise it reads T1258[6] from
        /// CalcNewBrunswickT1258 and NB428[7] from CalcNBTax3. T1Spouse is not read.
        /// </summary>
        public static void CalcNBTax4(T12012Client T1Client, T12012Client T1Spouse, bool CMultipleJurisdictions)
        {
            if (CMultipleJurisdictions == false)
            {
                T1Client.NB428[8] = T1Client.T1258[6];
                T1Client.NB428[55] = MathUtil.CFindPos(T1Client.NB428[7] - T1Client.NB428[8]);
                decimal ratio = T1Client.T1[313] = ProvincialSplitLine428(T1Client, Province.T1Province.NB,
                      T1Client.NB428[34], ((TSingleGroup)T1Client.T1206RateTable[(int)Province.T1Province.NB]).R[1]
                     , T1Client.NB428[54], T1Client.NB428[55]
                     , 100);
            }
        }
        #endregion
    }

}
