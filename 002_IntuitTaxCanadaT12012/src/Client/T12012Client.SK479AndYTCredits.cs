using System;
using System.Collections.Generic;
using System.Linq;

using ProFileTL.Client;
using ProFileTL.Group;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.Canada.T1.Client;

namespace Intuit.Tax.Canada.T12012.Client
{
    public partial class T12012Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder, IOnlineChanges
    {
        #region Calculation Methods

        public static void CalcSK479RebateCarryForwardsPart1(TSingleGroup sk479Group, decimal rate1, decimal rate2, decimal sk479LifeTimeLimit)
        {
            // Calculate carry forwards - part 1
            for (int i = 12; i <= 14; i++)
            {
                sk479Group[i] = sk479Group[9] * rate1;
            }

            for (int i = 15; i <= 17; i++)
            {
                sk479Group[i] = sk479Group[9] * rate2;
            }

            sk479Group[30] = sk479Group.NCSum(24, 12);
            sk479Group[31] = sk479Group.NCSum(25, 13);
            sk479Group[32] = sk479Group.NCSum(26, 14);
            sk479Group[33] = sk479Group.NCSum(27, 15);
            sk479Group[34] = sk479Group.NCSum(28, 16);
            sk479Group[35] = sk479Group.NCSum(29, 17);
            sk479Group[36] = sk479Group.Sum(30, 35);
            sk479Group[37] = sk479LifeTimeLimit;
            sk479Group[40] = MathUtil.CFindPos((sk479Group[37] - sk479Group[38]));
        }

        public static void CalcSK479RebateCarryForwardsPart2(TSingleGroup sk479Group)
        {
            sk479Group[39] = sk479Group[21];
            sk479Group[18] = MathUtil.CFindPos((sk479Group[40] - sk479Group[39]));
        }

        private static void CalculateRC360GraduateRetentionProgram(T12012Client client, bool clear = false)
        {
            if (clear)
            {
                client.RC360.ClearReals(0, 1, 2, 3, 4);
                return;
            }

            if (client.T1.B[6] == 3 && ((TSingleGroup)client.T2203Income[2]).R[2] > 0)
            {
                client.RC360[0] = client.SK428MJ[53];
            }
            else
            {
                client.RC360[0] = client.SK428[178];
            }

            client.RC360[1] = MathUtil.CFindMin(client.SK479[21], client.RC360[0]);
            client.RC360[2] = client.SK479[21];
            client.RC360[3] = client.RC360[1];
            client.RC360[4] = MathUtil.FindPos(client.RC360[2] - client.RC360[3]);
        }

        public static void CalcSK479(T12012Client client, bool aMultipleJurisdictions, ref decimal line479)
        {
            TSingleGroup data = client.SK479;

            if (aMultipleJurisdictions)
            {
                line479 += data[11]; //get total SK tuition rebate.
            }
            else
            {
                client.T1[326] = data[11]; //get total SK tuition rebate.
            }
        }
        
        public static void CalcRC360(T12012Client client)
        {
            TSingleGroup data = client.SK479;

            if (client.T1[2] == 0)
            {
                for (int i = 0; i <= 2; i++)
                {
                    // The modulo keeps the index inside SK479MaximumEligibleTuitionRebate; e.g.
                    // with a table of length 5, a value of 7 gives index 2. Index 0 forces line
                    // i+6 to 0, and any other index bounds the table amount by the entered amount
                    // in line i+3.
                    int rebateIndex = data.B[i + 1] % TaxConstants.SK479MaximumEligibleTuitionRebate.Length;
                    data[i] = TaxConstants.SK479MaximumEligibleTuitionRebate[rebateIndex];
                    if (rebateIndex > 0)
                        data[i + 6] = MathUtil.CFindMin(data[i], data[i + 3]);
                    else
                        data[i + 6] = 0;
                }

                data[9] = data.Sum(6, 8);
                data[10] = TaxConstants.SKGraduateRetentionProgramRateFirstYear;
                CalcSK479RebateCarryForwardsPart1(data, TaxConstants.SK479RebateEarnedRate1, TaxConstants.SK479RebateEarnedRate2, TaxConstants.SK479LifeTimeLimit);
                data[20] = MathUtil.CDollar(MathUtil.CSafeDivide(data[9] * data[10], 100));
                data[21] = MathUtil.CFindMin(data.NCSum(19, 20), data[40]);
                CalcSK479RebateCarryForwardsPart2(data);
                data.Assign2Values(22, data, 23, CalcSK479Worksheet(data, client.SK479ActiveFamilyBenefitTable, client.T1DependantTable, TaxConstants.SK479MaximumActiveFamiliesBenefitClaimAmount, TaxConstants.EndOfTaxYear, client.T1Info[6] != 0));
                CalculateRC360GraduateRetentionProgram(client);
                data[50] = client.RC360[4];
                data[11] = data.NCSum(22, 50);
            }
            else
            {
                data[37] = TaxConstants.SK479LifeTimeLimit;
                data[40] = MathUtil.CFindPos(data[37] - data[38]);
                data.Assign2Values(22, data, 23, CalcSK479Worksheet(data, client.SK479ActiveFamilyBenefitTable, client.T1DependantTable, TaxConstants.SK479MaximumActiveFamiliesBenefitClaimAmount, TaxConstants.EndOfTaxYear, client.T1Info[6] != 0));
                data.ClearReals(0, 1, 2, 6, 7, 8, 9, 10, 11, 20, 21);
                data.ClearReals(12, 13, 14, 15, 16, 17);
                data.ClearReals(30, 31, 32, 33, 34, 35, 36, 50);
                CalcSK479RebateCarryForwardsPart2(data);
                CalculateRC360GraduateRetentionProgram(client, true);
            }
        }

        public static void CalcYTCredits(T12012Client client, bool aMultipleJurisdictions, ref decimal line479)
        {
            TSingleGroup YT479 = client.YT479;
            TSingleGroup YTCreditsForm = client.YTCredits;

            if (client.T1.B[6] == 11)
                YT479[7] = SumT5013Table(client, 19);
            else
                YT479[7] = 0;
            YT479[9] = YT479[7] + YT479[8];

            YT479[13] = ProvincialPoliticalContributionTaxCredit(client, client.YTCreditsPolitical, TaxConstants.YTPoliticalContributions, YT479[9], TaxConstants.YTPoliticalFirstLimit, TaxConstants.YTPoliticalSecondLimit, TaxConstants.YTPoliticalMaximium);

            if (client.T2203[6] > 0)
                YT479[17] = client.YT428MJ[52];
            else
                YT479[17] = client.T1[313];

            YT479[14] = MathUtil.CFindMin(YT479[13], YT479[17]);
            if (client.T2203[6] > 0)
                YT479[32] = client.YT428MJ[52];
            else
                YT479[32] = client.YT428[21];

            YT479[33] = YT479[14];
            YT479[34] = MathUtil.CFindPos(YT479[32] - YT479[33]);
            // FindAge receives EndOfTaxYear, T1Info[3] and 18, and the credit needs a result of at
            // least 19; T1Info[6] must also be zero.
            if (client.T1.B[6] == 11
                    && client.T1Info[6] == 0
                    && MathUtil.FindAge(TaxConstants.EndOfTaxYear, client.T1Info[3], 18) >= 19)
            {
                YT479[41] = YT479.NCSum(31, 40);

                YT479[35] = MathUtil.CFindMinList(YT479[41], YT479[34], 25000);
            }
            else
            {
                YT479[41] = 0;
                YT479[35] = 0;
            }

            YTCreditsForm[115] = YT479[41];
            YTCreditsForm[116] = YT479[35];
            YTCreditsForm[117] = MathUtil.CFindPos(YTCreditsForm[115] - YTCreditsForm[116]);

            if (client.T2203[6] > 0)
                YT479[44] = client.YT428MJ[52];
            else
                YT479[44] = YT479[34];

            YT479[45] = YT479[35];
            YT479[46] = MathUtil.CFindPos(YT479[44] - YT479[45]);
            // T1Info.B[28] must also be zero for this credit.
            if (client.T1.B[6] == 11 && client.T1Info.B[28] == 0)
            {
                decimal t5006Total = client.T5006.NCSum(23, 24);
                YT479[43] = MathUtil.CFindMin(MathUtil.CDollar(t5006Total * 0.25m), 1250m);
                YT479[15] = client.T5006[28];
                YT479[1] = YT479.NCSum(15, 43);
                client.T5006[32] = MathUtil.CFindPos(MathUtil.CFindMin((t5006Total * 0.25m) + client.T5006[28], 1250m));
                client.T5006.Assign2Values(35, YT479, 47, MathUtil.CFindMin(YT479[1], YT479[46]));
                client.T5006[38] = MathUtil.CFindPos(MathUtil.CFindPos(client.T5006.NCSum(23, 24) * 0.25m + client.T5006[28] - client.T5006[35]) - YT479.NCSum(2, 5, 16));
            }
            else
            {
                // These credit lines are cleared, including 47, which feeds 37 and the form.
                YT479.ClearReals(43, 15, 1, 47);
            }
            YTCreditsForm[118] = YT479[1];
            YTCreditsForm[119] = YT479[47];
            YTCreditsForm[120] = MathUtil.CFindPos(YTCreditsForm[118] - YTCreditsForm[119]);

            //YT Northern residents Credit
            client.T1232[0] = TaxConstants.TaxYear;
            // The name line joins T1Info.S[3] and S[4] with a single space.
            client.T1232.S[0] = String.Format("{0} {1}", client.T1Info.S[3], client.T1Info.S[4]);
            client.T1232.S[1] = client.T1Info.S[1];
            client.T1232.S[2] = client.T1Calc.S[4];
            client.T1232[11] = client.T1Info[7];
            client.T1232[2] = client.T1232[1];
            client.T1232[3] = MathUtil.CDollar(client.T1232[2] * TaxConstants.T1232Rate1 / 100);
            client.T1232[5] = MathUtil.CDollar(client.T1232[4] * TaxConstants.T1232Rate2 / 100);
            client.T1232[6] = client.T1232.NCSum(3, 5);
            client.T1232[9] = client.T1232.Sum(7, 8);
            if (client.T1.B[6] == 11)
                client.T1232[10] = client.T1232.NCSum(6, 9);
            else
                client.T1232[10] = 0;
            YT479[3] = client.T1232[10];

            if (client.T1.B[6] == 11)
                YT479[37] = YT479.NCSum(3, 35, 47);
            else
                YT479[37] = 0;

            if (client.YT432.B[1] > 0)
            {
                if (client.T2203[6] > 0)
                    client.YT432[4] = client.YT428MJ[39];
                else
                    client.YT432[4] = client.YT428[21];

                client.YT432[5] = YT479[37];
            }
            else
            {
                client.YT432.ClearReals(4, 5);
            }
            client.YT432[6] = MathUtil.CFindPos(client.YT432[4] - client.YT432[5]);

            client.YT432[7] = 95;

            client.YT432[8] = MathUtil.CDollar(client.YT432[6] * client.YT432[7] / 100);

            if (client.T1.B[6] == 11)
                YT479[39] = client.YT432[8];
            else
                YT479[39] = 0;

            client.YT432[10] = client.YT432.NCSum(2, 8);
            client.T1[335] = client.YT432[2];
            client.T1[331] = client.YT432[10];

            YT479[29] = YT479.NCSum(14, 37, 39);
            // Same reporting rule as CalcSK479: added to the running line479 with several
            // jurisdictions, otherwise written straight to T1[326].
            if (aMultipleJurisdictions)
            {
                line479 += YT479[29];//total YT contribution tax credit
            }
            else
            {
                client.T1[326] = YT479[29];//total YT contribution tax credit
            }
        }

        /// <summary>
        /// Adds each dependant's share to the two amounts passed by reference, so callers must
        /// start them at the value they want to build on. Column 14 holds a percentage share, and
        /// rows where it is zero or negative are skipped.
        /// </summary>
        public static void CalculateOntarioActivityAmount(T12012Client client, ref decimal activityAmount, ref decimal additionalActivityAmount)
        {
            for (int i = 0; i < client.T1DependantTable.GroupCount; i++)
            {
                TSingleGroup depTableGroup = client.T1DependantTable[i];
                decimal ONarts = depTableGroup[14];

                if (ONarts <= 0)
                    continue;//Ignore people with no ON activities amount

                // The additional amount is given only when B[3] is 1 and column 13 is at least
                // 100; e.g. column 14 at 50 gives half of ONChildrenAdditionalAmountDisability.
                if (depTableGroup.B[3] == 1 && depTableGroup[13] >= 100)
                    additionalActivityAmount += MathUtil.CDollar(TaxConstants.ONChildrenAdditionalAmountDisability * MathUtil.CSafeDivide(ONarts, 100));

                // Example: column 13 at 400 and column 14 at 50 adds 200 to activityAmount.
                activityAmount += MathUtil.CDollar(depTableGroup[13] * MathUtil.CSafeDivide(ONarts, 100));
            }
        }

        /// <summary>
        /// Sums each dependant's column 11 amount times the percentage share in column 12, and
        /// returns zero for an empty table. With doSpouse the share is reversed, so a column 12 of
        /// 40 counts as 60 for the spouse, and a row at 100 is skipped for the spouse.
        /// </summary>
        public static decimal CalculateFitnessCredit(T12012Client client, bool doSpouse)
        {
            int i;
            decimal fitnessCredit = 0m;

            for (i = 0; i < client.T1DependantTable.GroupCount; i++)
            {
                TSingleGroup depTableGroup = client.T1DependantTable[i];
                decimal FTnrts;

                if (!doSpouse)
                    FTnrts = depTableGroup[12];
                else
                    FTnrts = (100 - depTableGroup[12]); //reverse percent for spouse

                if (FTnrts <= 0)
                    continue;//Igonore people with no child fitness amount

                // When B[3] is 1 and column 11 is at least 100, 500 is added before the share is
                // applied; e.g. column 11 at 200 with a share of 50 gives (200 + 500) × 0.5 = 350
                // instead of 100.
                if (depTableGroup.B[3] == 1 && depTableGroup[11] >= 100)
                    fitnessCredit += MathUtil.CDollar((depTableGroup[11] + 500) * MathUtil.CSafeDivide(FTnrts, 100));
                else
                    fitnessCredit += MathUtil.CDollar(depTableGroup[11] * MathUtil.CSafeDivide(FTnrts, 100));
            }

            return fitnessCredit;
        }

        /// <summary>
        /// Same as calling the two-argument form with doSpouse false.
        /// </summary>
        public static decimal CalculateFitnessCredit(T12012Client client)
        {
            return CalculateFitnessCredit(client, false);
        }

        /// <summary>
        /// Works exactly like CalculateFitnessCredit but on column 60 for the amount and column 61
        /// for the share, including the 500 addition when B[3] is 1 and column 60 is at least 100;
        /// e.g. column 61 at 30 gives the spouse 70.
        /// </summary>
        public static decimal CalculateArtCredit(T12012Client client, bool doSpouse)
        {
            int i;
            decimal artCredit = 0m;

            for (i = 0; i < client.T1DependantTable.GroupCount; i++)
            {
                TSingleGroup depTableGroup = client.T1DependantTable[i];
                decimal ARTnrts;

                if (!doSpouse)
                    ARTnrts = depTableGroup[61];
                else
                    ARTnrts = (100 - depTableGroup[61]); //reverse percent for spouse

                if (ARTnrts <= 0)
                    continue;//Ignore people with no child art amount

                if (depTableGroup.B[3] == 1 && depTableGroup[60] >= 100)
                    artCredit += MathUtil.CDollar((depTableGroup[60] + 500) * MathUtil.CSafeDivide(ARTnrts, 100));
                else
                    artCredit += MathUtil.CDollar(depTableGroup[60] * MathUtil.CSafeDivide(ARTnrts, 100));
            }
            return artCredit;
        }

        /// <summary>
        /// Claimant-side shortcut with doSpouse false.
        /// </summary>
        public static decimal CalculateArtCredit(T12012Client client)
        {
            return CalculateArtCredit(client, false);
        }

        #endregion

        /// <summary>
        /// Copies selected Schedule1 lines into T1CSchedules slots 1–45, 125 and 126. The source
        /// lines are not in order, so each slot must stay matched to the entry that reads it in
        /// BuildSchedule1Condensed, and this method must run before that one.
        /// </summary>
        private static void CalcSchedule1CalcFields(T12012Client T1Client)
        {
            T1Client.T1CSchedules[1] = T1Client.Schedule1[94];
            T1Client.T1CSchedules[2] = T1Client.Schedule1[95];
            T1Client.T1CSchedules[3] = T1Client.Schedule1[98];
            T1Client.T1CSchedules[4] = T1Client.Schedule1[99];
            T1Client.T1CSchedules[5] = T1Client.Schedule1[100];
            T1Client.T1CSchedules[6] = T1Client.Schedule1[101];
            T1Client.T1CSchedules[7] = T1Client.Schedule1[102];
            T1Client.T1CSchedules[8] = T1Client.Schedule1[103];
            T1Client.T1CSchedules[9] = T1Client.Schedule1[130];
            T1Client.T1CSchedules[10] = T1Client.Schedule1[104];
            T1Client.T1CSchedules[11] = T1Client.Schedule1[105];
            T1Client.T1CSchedules[12] = T1Client.Schedule1[106];
            T1Client.T1CSchedules[13] = T1Client.Schedule1[25];
            T1Client.T1CSchedules[14] = T1Client.Schedule1[107];
            T1Client.T1CSchedules[15] = T1Client.Schedule1[108];
            T1Client.T1CSchedules[16] = T1Client.Schedule1[109];
            T1Client.T1CSchedules[17] = T1Client.Schedule1[110];
            T1Client.T1CSchedules[18] = T1Client.Schedule1[111];
            T1Client.T1CSchedules[19] = T1Client.Schedule1[112];
            T1Client.T1CSchedules[20] = T1Client.Schedule1[115];
            T1Client.T1CSchedules[21] = T1Client.Schedule1[116];
            T1Client.T1CSchedules[22] = T1Client.Schedule1[117];
            T1Client.T1CSchedules[23] = T1Client.Schedule1[118];
            T1Client.T1CSchedules[24] = T1Client.Schedule1[119];
            T1Client.T1CSchedules[25] = T1Client.Schedule1[120];
            T1Client.T1CSchedules[26] = T1Client.Schedule1[148];
            T1Client.T1CSchedules[27] = T1Client.Schedule1[131];
            T1Client.T1CSchedules[28] = T1Client.Schedule1[132];
            T1Client.T1CSchedules[29] = T1Client.Schedule1[137];
            // Slot 30 takes Schedule1[0]; the entry that reads it is marked IsDecimalZero.
            T1Client.T1CSchedules[30] = T1Client.Schedule1[0];
            T1Client.T1CSchedules[31] = T1Client.Schedule1[136];
            T1Client.T1CSchedules[32] = T1Client.Schedule1[146];
            T1Client.T1CSchedules[33] = T1Client.Schedule1[149];
            T1Client.T1CSchedules[34] = T1Client.Schedule1[133];
            T1Client.T1CSchedules[35] = T1Client.Schedule1[134];
            T1Client.T1CSchedules[36] = T1Client.Schedule1[135];
            T1Client.T1CSchedules[37] = T1Client.Schedule1[121];
            T1Client.T1CSchedules[38] = T1Client.Schedule1[122];
            T1Client.T1CSchedules[39] = T1Client.Schedule1[123];
            T1Client.T1CSchedules[40] = T1Client.Schedule1[124];
            T1Client.T1CSchedules[41] = T1Client.Schedule1[125];
            T1Client.T1CSchedules[42] = T1Client.Schedule1[141];
            T1Client.T1CSchedules[43] = T1Client.Schedule1[8];
            T1Client.T1CSchedules[44] = T1Client.Schedule1[11];
            T1Client.T1CSchedules[45] = T1Client.Schedule1[12];
            T1Client.T1CSchedules[125] = T1Client.Schedule1[27];
            T1Client.T1CSchedules[126] = T1Client.Schedule1[190];
        }

        /// <summary>
        /// Appends one field per slot in a fixed order, which becomes the display order; 47 fields
        /// are added. IsGlyphVisible is carried to the display's B flag, and IsDecimalZero routes
        /// the value to the supplementary group.
        /// </summary>
        private static void BuildSchedule1Condensed(T12012Client T1Client, List<T1CondensedField> condensedFields)
        {
            condensedFields.Add(new T1CondensedField { Prefix = " 300", Value = T1Client.T1CSchedules[1], IsGlyphVisible = false });
            condensedFields.Add(new T1CondensedField { Prefix = " 301", Value = T1Client.T1CSchedules[2], IsGlyphVisible = false });
            condensedFields.Add(new T1CondensedField { Prefix = " 303", Value = T1Client.T1CSchedules[3], IsGlyphVisible = false });
            condensedFields.Add(new T1CondensedField { Prefix = " 305", Value = T1Client.T1CSchedules[4], IsGlyphVisible = false });
            condensedFields.Add(new T1CondensedField { Prefix = " 306", Value = T1Client.T1CSchedules[5], IsGlyphVisible = false });
            condensedFields.Add(new T1CondensedField { Prefix = " 308", Value = T1Client.T1CSchedules[6], IsGlyphVisible = true });
            condensedFields.Add(new T1CondensedField { Prefix = " 310", Value = T1Client.T1CSchedules[7], IsGlyphVisible = true });
            condensedFields.Add(new T1CondensedField { Prefix = " 312", Value = T1Client.T1CSchedules[8], IsGlyphVisible = true });
            condensedFields.Add(new T1CondensedField { Prefix = " 313", Value = T1Client.T1CSchedules[9], IsGlyphVisible = false });
            condensedFields.Add(new T1CondensedField { Prefix = " 314", Value = T1Client.T1CSchedules[10], IsGlyphVisible = false });
            condensedFields.Add(new T1CondensedField { Prefix = " 315", Value = T1Client.T1CSchedules[11], IsGlyphVisible = false });
            condensedFields.Add(new T1CondensedField { Prefix = " 316", Value = T1Client.T1CSchedules[12], IsGlyphVisible = false });
            condensedFields.Add(new T1CondensedField { Prefix = " 317", Value = T1Client.T1CSchedules[13], IsGlyphVisible = true });
            condensedFields.Add(new T1CondensedField { Prefix = " 318", Value = T1Client.T1CSchedules[14], IsGlyphVisible = false });
            condensedFields.Add(new T1CondensedField { Prefix = " 319", Value = T1Client.T1CSchedules[15], IsGlyphVisible = false });
            condensedFields.Add(new T1CondensedField { Prefix = " 323", Value = T1Client.T1CSchedules[16], IsGlyphVisible = false });
            condensedFields.Add(new T1CondensedField { Prefix = " 324", Value = T1Client.T1CSchedules[17], IsGlyphVisible = false });
            condensedFields.Add(new T1CondensedField { Prefix = " 326", Value = T1Client.T1CSchedules[18], IsGlyphVisible = false });
            condensedFields.Add(new T1CondensedField { Prefix = " 330", Value = T1Client.T1CSchedules[19], IsGlyphVisible = false });
            condensedFields.Add(new T1CondensedField { Prefix = " 331", Value = T1Client.T1CSchedules[20], IsGlyphVisible = false });
            condensedFields.Add(new T1CondensedField { Prefix = " 332", Value = T1Client.T1CSchedules[21], IsGlyphVisible = false });
            condensedFields.Add(new T1CondensedField { Prefix = " 335", Value = T1Client.T1CSchedules[22], IsGlyphVisible = false });
            condensedFields.Add(new T1CondensedField { Prefix = " 338", Value = T1Client.T1CSchedules[23], IsGlyphVisible = false });
            condensedFields.Add(new T1CondensedField { Prefix = " 349", Value = T1Client.T1CSchedules[24], IsGlyphVisible = false });
            condensedFields.Add(new T1CondensedField { Prefix = " 350", Value = T1Client.T1CSchedules[25], IsGlyphVisible = false });
            // Slot 126 is listed between " 350" and " 362", so its display position follows the
            // prefix order, not the slot number.
            condensedFields.Add(new T1CondensedField { Prefix = " 352", Value = T1Client.T1CSchedules[126], IsGlyphVisible = false, IsDecimalZero = true });
            condensedFields.Add(new T1CondensedField { Prefix = " 362", Value = T1Client.T1CSchedules[26], IsGlyphVisible = false });
            condensedFields.Add(new T1CondensedField { Prefix = " 363", Value = T1Client.T1CSchedules[27], IsGlyphVisible = false });
            condensedFields.Add(new T1CondensedField { Prefix = " 364", Value = T1Client.T1CSchedules[28], IsGlyphVisible = false });
            condensedFields.Add(new T1CondensedField { Prefix = " 365", Value = T1Client.T1CSchedules[29], IsGlyphVisible = false });
            condensedFields.Add(new T1CondensedField { Prefix = " 366", Value = T1Client.T1CSchedules[30], IsGlyphVisible = false, IsDecimalZero = true });
            condensedFields.Add(new T1CondensedField { Prefix = " 367", Value = T1Client.T1CSchedules[31], IsGlyphVisible = false });
            condensedFields.Add(new T1CondensedField { Prefix = " 369", Value = T1Client.T1CSchedules[32], IsGlyphVisible = false });
            condensedFields.Add(new T1CondensedField { Prefix = " 370", Value = T1Client.T1CSchedules[33], IsGlyphVisible = false });
            condensedFields.Add(new T1CondensedField { Prefix = " 375", Value = T1Client.T1CSchedules[34], IsGlyphVisible = true });
            condensedFields.Add(new T1CondensedField { Prefix = " 376", Value = T1Client.T1CSchedules[35], IsGlyphVisible = true });
            condensedFields.Add(new T1CondensedField { Prefix = " 378", Value = T1Client.T1CSchedules[36], IsGlyphVisible = true });
            condensedFields.Add(new T1CondensedField { Prefix = " 409", Value = T1Client.T1CSchedules[37], IsGlyphVisible = false });
            condensedFields.Add(new T1CondensedField { Prefix = " 410", Value = T1Client.T1CSchedules[38], IsGlyphVisible = true });
            condensedFields.Add(new T1CondensedField { Prefix = " 412", Value = T1Client.T1CSchedules[39], IsGlyphVisible = true });
            condensedFields.Add(new T1CondensedField { Prefix = " 413", Value = T1Client.T1CSchedules[40], IsGlyphVisible = false });
            condensedFields.Add(new T1CondensedField { Prefix = " 414", Value = T1Client.T1CSchedules[41], IsGlyphVisible = true });
            condensedFields.Add(new T1CondensedField { Prefix = " 415", Value = T1Client.T1CSchedules[42], IsGlyphVisible = true });
            condensedFields.Add(new T1CondensedField { Prefix = " 424", Value = T1Client.T1CSchedules[43], IsGlyphVisible = true });
            condensedFields.Add(new T1CondensedField { Prefix = " 425", Value = T1Client.T1CSchedules[44], IsGlyphVisible = true });
            condensedFields.Add(new T1CondensedField { Prefix = " 427", Value = T1Client.T1CSchedules[45], IsGlyphVisible = true });
            condensedFields.Add(new T1CondensedField { Prefix = " 445", Value = T1Client.T1CSchedules[125], IsGlyphVisible = false });
        }

        /// <summary>
        /// Refreshes the slots, builds the field list, then writes only the non-zero fields into
        /// consecutive display slots starting at 0. Example: if only " 300" and " 308" are
        /// non-zero, they land in slots 0 and 1.
        /// </summary>
        private static void CalcSchedule1Condensed(T12012Client T1Client)
        {
            //Calculate stuff
            CalcSchedule1CalcFields(T1Client);

            //Build fields and calculations together
            List<T1CondensedField> condensedFields = new List<T1CondensedField>();

            BuildSchedule1Condensed(T1Client, condensedFields);

            //Condense
            int fieldCount = 0;
            // Fifty destinations (0–49) cover the 47 fields, so fieldCount stays within bounds
            // even if every field is non-zero.
            int[] destArray = new int[] {
				0, 1, 2, 3, 4, 5, 6, 7, 8, 9,
				10, 11, 12, 13, 14, 15, 16, 17, 18, 19,
				20, 21, 22, 23, 24, 25, 26, 27, 28, 29, 30,
				31, 32, 33, 34, 35, 36, 37, 38, 39, 40,
				41, 42, 43, 44, 45, 46, 47, 48, 49
		};
            foreach (T1CondensedField field in condensedFields.Where(field => field.Value != 0))
            {
                int dest = destArray[fieldCount];

                T1Client.T1CSchedulesDisplay.S[dest] = field.Prefix;
                T1Client.T1CSchedulesDisplay.B[dest] = field.IsGlyphVisible ? (byte)1 : (byte)0;
                // IsDecimalZero fields put their value and a flag of 1 in T1CSchedulesDisplaySupp
                // instead of T1CSchedulesDisplay.R; other fields set that flag to 0.
                if (field.IsDecimalZero)
                {
                    T1Client.T1CSchedulesDisplaySupp.R[dest] = field.Value;
                    T1Client.T1CSchedulesDisplaySupp.B[dest] = 1;
                }
                else
                {
                    T1Client.T1CSchedulesDisplay.R[dest] = field.Value;
                    T1Client.T1CSchedulesDisplaySupp.B[dest] = 0;
                }

                fieldCount += 1;
            }
        }

        /// <summary>
        /// Copies six Schedule2 lines into T1CSchedules slots 46–51 for BuildSchedule2Condensed to
        /// read.
        /// </summary>
        private static void CalcSchedule2CalcFields(T12012Client T1Client)
        {
            T1Client.T1CSchedules[46] = T1Client.Schedule2[18];
            T1Client.T1CSchedules[47] = T1Client.Schedule2[31];
            T1Client.T1CSchedules[48] = T1Client.Schedule2[34];
            T1Client.T1CSchedules[49] = T1Client.Schedule2[32];
            T1Client.T1CSchedules[50] = T1Client.Schedule2[50];
            T1Client.T1CSchedules[51] = T1Client.Schedule2[4];
        }

        /// <summary>
        /// Six fields in display order; none sets IsDecimalZero, and the condenser below does not
        /// read the flags.
        /// </summary>
        private static void BuildSchedule2Condensed(T12012Client T1Client, List<T1CondensedField> condensedFields)
        {
            condensedFields.Add(new T1CondensedField { Prefix = " 351", Value = T1Client.T1CSchedules[46], IsGlyphVisible = false });
            condensedFields.Add(new T1CondensedField { Prefix = " 353", Value = T1Client.T1CSchedules[47], IsGlyphVisible = false });
            condensedFields.Add(new T1CondensedField { Prefix = " 355", Value = T1Client.T1CSchedules[48], IsGlyphVisible = false });
            condensedFields.Add(new T1CondensedField { Prefix = " 357", Value = T1Client.T1CSchedules[49], IsGlyphVisible = false });
            condensedFields.Add(new T1CondensedField { Prefix = " 360", Value = T1Client.T1CSchedules[50], IsGlyphVisible = false });
            condensedFields.Add(new T1CondensedField { Prefix = " 361", Value = T1Client.T1CSchedules[51], IsGlyphVisible = false });
        }

        /// <summary>
        /// Packs the non-zero Schedule2 fields into display slots 50–55, after the 50 slots that
        /// CalcSchedule1Condensed can use; only S and R are written here.
        /// </summary>
        private static void CalcSchedule2Condensed(T12012Client T1Client)
        {
            //Calculate stuff
            CalcSchedule2CalcFields(T1Client);

            //Build fields and calculations together
            List<T1CondensedField> condensedFields = new List<T1CondensedField>();
            BuildSchedule2Condensed(T1Client, condensedFields);

            //Condense
            int fieldCount = 0;
            // Six destinations match the six fields, so every field can be non-zero without
            // overrunning.
            int[] destArray = new int[] {
				50, 51, 52, 53, 54, 55,
			};

            foreach (T1CondensedField field in condensedFields.Where(field => field.Value != 0))
            {
                int dest = destArray[fieldCount];

                T1Client.T1CSchedulesDisplay.S[dest] = field.Prefix;
                T1Client.T1CSchedulesDisplay.R[dest] = field.Value;

                fieldCount += 1;
            }
        }
    }
}
