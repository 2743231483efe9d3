/*
 * Computes refundable credit lines on a T12012Client by reading and writing numbered fields of its
 * form groups. Helper methods weight T5013 table rows by a percent field, test dependant rows, and
 * keep worksheet tables in step with the dependants or rows they are linked to. The two BC
 * worksheet methods pair each copy of T10141Worksheet with a copy of T10142Worksheet.
 * CalcBC479Credits then reads their results from T1014, T10141 and T10142, so those methods must
 * run first in a pass. Most per-jurisdiction credit methods either add their result to the
 * caller's line479 accumulator, when aMultipleJurisdictions is true, or write it into T1 field
 * 326, replacing what was there. All methods are static and keep no state of their own between
 * calls.
 */
using System;
using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.Canada.T1;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;
using ProFileTL.Client;
using ProFileTL.Group;
using ProFileTL.Field;

namespace Intuit.Tax.Canada.T12012.Client
{
    #region T12012Client

    public partial class T12012Client : T1Client, IGPClientTaxConstants, IGPClient, IGPClient2, IGPClient4, IClientT1013Batch, IGPClientTP1XMLBuilder, IOnlineChanges
    {
        /// <summary>
        /// Sums the T5013 table on the client by applying the proper ownership percent.
        /// </summary>
        /// <param name="T1Client">Current running prepareEfile client</param>
        /// <param name="Box">Box number on T5013</param>
        /// <returns>Resulting sum with ownership percent applied</returns>
        public static decimal SumT5013Table(T12012Client T1Client, int Box)
        {
            // Each row of the client's T5013 table adds its Box value weighted by the percent in
            // field 72, while the spouse's rows are weighted by field 71 instead. Each product
            // goes through MathUtil.CDollar before it is added, so the result is a sum of per-row
            // results. For example, a box of 1000 with 40 in field 72 adds 1000 * (40 / 100) =
            // 400. An empty table on either side adds nothing.
            decimal sum = 0;

            for (int i = 0; i < T1Client.T5013Table.GroupCount; i++)
            {
                TSingleGroup tableGroup = T1Client.T5013Table[i];
                sum += MathUtil.CDollar(tableGroup[Box] * (tableGroup[72] / 100));
            }

            // The cast yields null when there is no spouse, which skips the second loop. A Spouse
            // object of any other type would throw InvalidCastException.
            T12012Client spouseClient = (T12012Client)T1Client.Spouse;
            if (spouseClient != null)
            {
                for (int i = 0; i < spouseClient.T5013Table.GroupCount; i++)
                {
                    TSingleGroup tableGroup = spouseClient.T5013Table[i];
                    sum += MathUtil.CDollar(tableGroup[Box] * (tableGroup[71] / 100));
                }
            }

            return sum;
        }

        /// <summary>
        /// Sums the T5013 table on the client by applying the proper ownership percent
        /// for all of the boxes listed in the Box array.
        /// </summary>
        /// <param name="T1Client">Current running prepareEfile client</param>
        /// <param name="Box">Box number on T5013</param>
        /// <returns>Resulting sum with ownership percent applied</returns>
        public static decimal SumT5013Table(T12012Client T1Client, params int[] Box)
        {
            // Uses the same weighting as the single-box overload, with every listed box added for
            // each row. A call with one int binds to the non-params overload, and an empty Box
            // array returns 0. A row whose two listed boxes hold 100 and 200, with 50 in field 72,
            // adds 50 + 100 = 150, with each term passed through MathUtil.CDollar on its own.
            decimal sum = 0;

            for (int i = 0; i < T1Client.T5013Table.GroupCount; i++)
            {
                TSingleGroup tableGroup = T1Client.T5013Table[i];
                // A C# params array is zero-based, so the bounds run from 0 to Length - 1.
                for (int box = Box.GetLowerBound(0); box <= Box.GetUpperBound(0); ++box)
                {
                    sum += MathUtil.CDollar(tableGroup[Box[box]] * (tableGroup[72] / 100));
                }
            }

            T12012Client spouseClient = (T12012Client)T1Client.Spouse;
            if (spouseClient != null)
            {
                for (int i = 0; i < spouseClient.T5013Table.GroupCount; i++)
                {
                    TSingleGroup tableGroup = spouseClient.T5013Table[i];
                    for (int box = Box.GetLowerBound(0); box <= Box.GetUpperBound(0); ++box)
                    {
                        sum += MathUtil.CDollar(tableGroup[Box[box]] * (tableGroup[71] / 100));
                    }
                }
            }

            return sum;
        }

        /// <summary>
        /// Fills each copy of T10142Worksheet and then the T10142 totals. Each copy is paired
        /// through a link with a T10141Worksheet copy, and CalcBCT1014 keeps the same pairing from
        /// the other side. CalcBCT1014 also writes fields 2 and 15 of these copies, so running it
        /// before this method lets those values feed fields 3 and 17 in the same pass.
        /// </summary>
        public static void CalcBCT10142(T12012Client client)
        {
            for (int i = 0; i < client.T10142Worksheet.CopyCount; i++)
            {
                TSingleGroup individualDataSet = client.T10142Worksheet[i];
                
                TMultiSingle iGroup = client.T10141Worksheet;
                // When no partner exists, one is inserted at the same index i and linked back. Its
                // string fields 0 to 2 are then flagged SFForcedModified, so the next step fills
                // them from this copy.
                TSingleGroup linkedSingle = individualDataSet.FindLinkSingle(iGroup);
                if (linkedSingle == null)
                {
                    iGroup.InsertCombination(i);
                    linkedSingle = iGroup[i];
                    linkedSingle.AddLink(individualDataSet);
                    linkedSingle.AndOrSFList(new int[] { 0, 1, 2 }, (FieldFlags)~0, FieldFlags.SFForcedModified);
                }
                // While the partner's field 0 carries SFForcedModified, the three identifying
                // strings are copied over on every call, so both copies stay labelled alike. Once
                // that flag is cleared, the partner's strings are left alone.
                if ((linkedSingle.SF[0] & FieldFlags.SFForcedModified) != 0)
                {
                    linkedSingle.S[0] = individualDataSet.S[0];
                    linkedSingle.S[1] = individualDataSet.S[1];
                    linkedSingle.S[2] = individualDataSet.S[2];
                }
                
                // Field 3 is the room left under the basic maximum after field 2. Field 7 is the
                // lesser of that room and the rate-based amount in field 6; for example, room of
                // 500 with 800 in field 6 gives 500.
                individualDataSet[1] = TaxConstants.BC10142BasicTaxCreditMax;
                individualDataSet[3] = individualDataSet[1] - individualDataSet[2];
                individualDataSet[5] = TaxConstants.BC10142BasicTaxCreditRate;
                individualDataSet[6] = MathUtil.CFindMin(MathUtil.CMulDiv(individualDataSet[4], individualDataSet[5], 100), TaxConstants.BC10142BasicTaxCreditMax);
                individualDataSet[7] = MathUtil.CFindMin(individualDataSet[3], individualDataSet[6]);
                individualDataSet[9] = TaxConstants.BC10142CompletionLevel3Rate;
                // Field 14 combines the level 3 and level 4 amounts, each being its own rate
                // applied to the entered base and capped by its own maximum.
                individualDataSet[10] = MathUtil.CFindMin(MathUtil.CMulDiv(individualDataSet[8], individualDataSet[9], 100), TaxConstants.BC10142CompletionLevel3Max);
                individualDataSet[12] = TaxConstants.BC10142CompletionLevel4Rate;
                individualDataSet[13] = MathUtil.CFindMin(MathUtil.CMulDiv(individualDataSet[11], individualDataSet[12], 100), TaxConstants.BC10142CompletionLevel4Max);
                individualDataSet[14] = individualDataSet[10] + individualDataSet[13];
                // The enhanced part is worked out only when byte flag 1 is Yes. Otherwise every
                // field it uses is cleared, so no stale amounts reach the totals.
                if (individualDataSet.B[1] == (byte)YesNo.Yes)
                {
                    individualDataSet[27] = TaxConstants.BC10142EnhancedTaxCreditMax;
                    individualDataSet[16] = individualDataSet[7];
                    individualDataSet[17] = individualDataSet.Sum(15, 16);
                    // The room is the enhanced maximum less the sum of fields 15 and 16. If that
                    // sum is higher than the maximum, the room is zero.
                    individualDataSet[18] = MathUtil.CFindPos(individualDataSet[27] - individualDataSet[17]);
                    individualDataSet[19] = individualDataSet[7];
                    individualDataSet[20] = TaxConstants.BC10142EnhancedTaxCreditBasicRate;
                    // Fields 21 and 25 apply the enhanced rates to the basic credit in field 7 and
                    // to the completion total in field 14. Field 22 caps the first of these by the
                    // room in field 18.
                    individualDataSet[21] = MathUtil.CDollar(MathUtil.CMulDiv(individualDataSet[19], individualDataSet[20], 100));
                    individualDataSet[22] = MathUtil.CFindMin(individualDataSet[18], individualDataSet[21]);
                    individualDataSet[23] = individualDataSet[14];
                    individualDataSet[24] = TaxConstants.BC10142EnhancedTaxCreditCompletionRate;
                    individualDataSet[25] = MathUtil.CDollar(MathUtil.CMulDiv(individualDataSet[23], individualDataSet[24], 100));
                    individualDataSet[TPF1YStringLengthMax] = individualDataSet.NCSum(22, 25);
                }
                else
                {
                    individualDataSet.ClearReals(15, 16, 17, 18, 19, 20, 21, 22, 23, 24, 25, TPF1YStringLengthMax, 27);
                }
            }

            // The totals on the return are written only when all three conditions hold: the
            // bankrupt flag is Yes, the years-completed value is zero, and the status is not
            // Somtime. In every other case those totals are cleared.
            if (client.T1Info.B[t1infoIndex.bankrupt] == (byte)YesNo.Yes &&
                client.T1Info[t1infoIndex.taxYearsCompleted] == 0 &&
              !SetUtil.IsIn((BankruptStatus)client.Bankrupt.B[optionsIndex.status], BankruptStatus.Somtime)) 
            {
                // The three totals are SumForms over fields 7, 14 and 26 of every worksheet copy,
                // and field 3 combines them for CalcBC479Credits.
                client.T10142[0] = client.T10142Worksheet.SumForms(7);
                client.T10142[1] = client.T10142Worksheet.SumForms(14);
                client.T10142[2] = client.T10142Worksheet.SumForms(26);

                client.T10142[3] = client.T10142.Sum(0, 2);

                client.T10142[5] = client.T1Info[7];
            }
            else
            {
                client.T10142.ClearReals(0, 1, 2, 3, 5);
            }
        }

        /// <summary>
        /// Fills each copy of T10141Worksheet, pushes chosen amounts into its paired
        /// T10142Worksheet copy, and then fills the T1014 form and the T10141 totals. The rates are
        /// written into the copy before the lines that multiply by them, because each product reads
        /// its rate back from the copy.
        /// </summary>
        public static void CalcBCT1014(T12012Client client)
        {
            for (int i = 0; i < client.T10141Worksheet.CopyCount; i++)
            {
                TSingleGroup individualDataSet = client.T10141Worksheet[i];

                individualDataSet[2] = TaxConstants.BC10141CompletionTaxRate1;
                individualDataSet[5] = TaxConstants.BC10141CompletionTaxRate2;
                individualDataSet[8] = TaxConstants.BC10141CompletionTaxRate2;
                individualDataSet[17] = TaxConstants.BC10141CompletionTaxRate3;
                individualDataSet[21] = TaxConstants.BC10141CompletionTaxRate4;

                // Each amount is the entered base times its rate over 100, capped by a fixed
                // maximum and passed through MathUtil.CDollar. For example, a base of 2000 at a
                // rate of 10 gives 200 unless the cap is lower.
                individualDataSet[3] = MathUtil.CDollar(MathUtil.CFindMin(individualDataSet[1] * individualDataSet[2] / 100, TaxConstants.BC10141Basic));
                individualDataSet[6] = MathUtil.CDollar(MathUtil.CFindMin(individualDataSet[4] * individualDataSet[5] / 100, TaxConstants.BC1014Level4));
                individualDataSet[9] = MathUtil.CDollar(MathUtil.CFindMin(individualDataSet[7] * individualDataSet[8] / 100, TaxConstants.BC10141CompletionTaxCredit));
                individualDataSet[10] = individualDataSet.NCSum(6, 9);
                // Byte flag 1 set to Yes turns on the added credit in fields 14 to 22; otherwise
                // those fields are cleared. Field 22 is capped by BC10141MaximumTaxCredit before
                // it is combined into field 19.
                if (individualDataSet.B[1] == (byte)YesNo.Yes)
                {
                    individualDataSet[14] = individualDataSet[3];
                    individualDataSet[15] = individualDataSet[10];
                    individualDataSet[16] = individualDataSet.Sum(14, 15);
                    individualDataSet[18] = MathUtil.CDollar(individualDataSet[16] * individualDataSet[17] / 100);
                    individualDataSet[22] = MathUtil.CFindMin(MathUtil.CDollar(individualDataSet[20] * individualDataSet[21] / 100), TaxConstants.BC10141MaximumTaxCredit);
                    individualDataSet[19] = individualDataSet.NCSum(18, 22);
                }
                else
                {
                    individualDataSet.ClearReals(14, 15, 16, 18, 19, 20, 22);
                }

                // Uses the same pairing as CalcBCT10142, from the other side. If this copy has no
                // linked T10142Worksheet copy, one is inserted at index i and its identifying
                // strings are flagged to be filled from here.
                TMultiSingle iGroup = client.T10142Worksheet;
                TSingleGroup linkedSingle = individualDataSet.FindLinkSingle(iGroup);
                if (linkedSingle == null)
                {
                    iGroup.InsertCombination(i);
                    linkedSingle = client.T10142Worksheet[i];
                    linkedSingle.AddLink(individualDataSet);
                    linkedSingle.AndOrSFList(new int[] { 0, 1, 2 }, (FieldFlags)~0, FieldFlags.SFForcedModified);
                }
                if ((linkedSingle.SF[0] & FieldFlags.SFForcedModified) != 0)
                {
                    linkedSingle.S[0] = individualDataSet.S[0];
                    linkedSingle.S[1] = individualDataSet.S[1];
                    linkedSingle.S[2] = individualDataSet.S[2];
                }
                // With byte flag 2 set to Yes, fields 3 and 22 of this copy become fields 2 and 15
                // of the partner and are flagged RFForcedModified. With any other value both are
                // cleared and the flag is removed, so the partner's calculation sees zero.
                if (individualDataSet.B[2] == (byte)YesNo.Yes)
                {
                    linkedSingle[2] = individualDataSet[3];
                    linkedSingle[15] = individualDataSet[22];
                    linkedSingle.AndOrRFList(new int[] {2, 15}, (FieldFlags)~0, FieldFlags.RFForcedModified);
                }
                else
                {
                    linkedSingle.ClearReals(2, 15);
                    linkedSingle.AndOrRFList(new int[] { 2, 15 }, ~FieldFlags.RFForcedModified, 0);
                }
            }

            // Uses the same three-part condition as the T10142 totals. Outside it, the T1014 and
            // T10141 amounts are cleared.
            if (client.T1Info.B[t1infoIndex.bankrupt] == (byte)YesNo.Yes &&
                client.T1Info[t1infoIndex.taxYearsCompleted] == 0 && 
                !SetUtil.IsIn((BankruptStatus)client.Bankrupt.B[optionsIndex.status], BankruptStatus.Somtime))
            {
                client.T1014.R[18] = TaxConstants.BCT1014ApplicableTaxRate;

                // Each Yes/No byte flag on T1014 chooses between a fixed amount and zero. The flag
                // in byte 6 drives field 19, not field 6, because field 6 holds a computed total.
                if (client.T1014.B[1] == (byte)YesNo.Yes)
                {
                    client.T1014[1] = TaxConstants.BC1014Level1;
                }
                else
                {
                    client.T1014[1] = 0;
                }
                if (client.T1014.B[2] == (byte)YesNo.Yes)
                {
                    client.T1014[2] = TaxConstants.BC1014Level2;
                }
                else
                {
                    client.T1014[2] = 0;
                }

                client.T1014[3] = MathUtil.CFindPos(client.T1014[1] + client.T1014[2]);

                if (client.T1014.B[4] == (byte)YesNo.Yes)
                {
                    client.T1014[4] = TaxConstants.BC1014Level3;
                }
                else
                {
                    client.T1014[4] = 0;
                }
                if (client.T1014.B[5] == (byte)YesNo.Yes)
                {
                    client.T1014[5] = TaxConstants.BC1014Level4;
                }
                else
                {
                    client.T1014[5] = 0;
                }
                if (client.T1014.B[6] == (byte)YesNo.Yes)
                {
                    client.T1014[19] = TaxConstants.BC1014Level4;
                }
                else
                {
                    client.T1014[19] = 0;
                }

                client.T1014[20] = client.T1014.NCSum(5, 19);
                // Field 6 is the non-negative total of field 4 and field 20, where field 20
                // already holds fields 5 and 19.
                client.T1014[6] = MathUtil.CFindPos(client.T1014.NCSum(4, 20));

                // Fields 7 to 11 are filled only when the sakSchoolOrSummerJob flag is Yes or
                // Schedule1 field 106 is positive. Field 11 is field 10 times the rate in field 18
                // over 100, so a total of 1500 at a rate of 5 gives 75.
                if (client.T1Info.B[t1infoIndex.sakSchoolOrSummerJob] == (byte)YesNo.Yes || client.Schedule1[106] > 0)
                {
                    client.T1014[7] = client.T1014[3];
                    client.T1014[8] = client.T1014[6];
                    client.T1014[9] = client.T4ASummary[35];

                    client.T1014[10] = client.T1014.NCSum(7, 8, 9);
                    client.T1014[11] = MathUtil.CDollar(client.T1014[10] * client.T1014[18] / 100);
                }
                else
                {
                    client.T1014.ClearReals(7, 8, 9, 10, 11);
                }

                // Field 15 is the non-negative result of fields 12 to 14, which are copied from
                // fields 3, 6 and 11. CalcBC479Credits reads field 15 afterwards.
                client.T1014[12] = client.T1014[3];
                client.T1014[13] = client.T1014[6];
                client.T1014[14] = client.T1014[11];
                client.T1014[15] = MathUtil.CFindPos(client.T1014.Sum(12, 14));
                client.T1014[16] = client.T1Info[7];
                
                // The T10141 totals add the named fields across every worksheet copy. Field 3 is
                // read later by CalcBC479Credits.
                client.T10141[0] = client.T10141Worksheet.SumForms(t10141Index.level3Credits);
                client.T10141[1] = client.T10141Worksheet.SumForms(t10141Index.level4Credits);
                client.T10141[2] = client.T10141Worksheet.SumForms(t10141Index.additionalCredits);
                client.T10141[3] = client.T10141.Sum(0, 2);
                client.T10141[4] = client.T1Info[7];
            }
            else
            {
                client.T10141.ClearReals(1, 2, 3, 4);
                client.T1014.ClearReals(1, 2, 3, 4, 5, 6, 7, 8, 10, 11, 12, 13, 14, 15, 16, 19, 20);
            }
        }

        /// <summary>
        /// Fills every copy of T1317 independently. Each copy gets the tax year, the client's
        /// trimmed first and last names joined by one space, the cl_sin string and string 4 of
        /// T1Calc, followed by two parallel chains of amounts.
        /// </summary>
        public static void CalcT1317(T12012Client client)
        {
            for (int i = 0; i < client.T1317.CopyCount; i++)
            {
                TSingleGroup currentT1317 = client.T1317[i];

                currentT1317[0] = TaxConstants.TaxYear; //r1=ty
                currentT1317.S[0] = client.T1Info.S[t1infoIndex.cl_firstName].Trim() + " " + client.T1Info.S[t1infoIndex.cl_lastName].Trim(); //s1=firstname+lastname
                currentT1317.S[1] = client.T1Info.S[t1infoIndex.cl_sin]; //s2 = sin
                currentT1317.S[2] = client.T1Calc.S[4]; //s3 trainname

                currentT1317[3] = TaxConstants.NUBusinessTrainingBeneficiaryRate;
                // In the first chain, field 4 is field 2 at the beneficiary rate, and field 5 adds
                // it to field 1. Field 7 then subtracts field 6, and field 9 applies the
                // non-beneficiary rate to what is left.
                currentT1317[4] = MathUtil.CDollar(currentT1317[2] * MathUtil.CSafeDivide(currentT1317[3], 100));
                currentT1317[5] = currentT1317[1] + currentT1317[4];

                currentT1317[7] = currentT1317[5] - currentT1317[6];
                currentT1317[8] = TaxConstants.NUBusinessTrainingNonBenFinancialAssistanceNonBenRate;
                currentT1317[9] = MathUtil.CDollar(currentT1317[7] * MathUtil.CSafeDivide(currentT1317[8], 100));

                // The second chain mirrors the first over fields 10 to 18, ending with the rate in
                // field 17 applied to field 16.
                currentT1317[12] = TaxConstants.NUBusinessTrainingBeneficiaryRate;
                currentT1317[13] = MathUtil.CDollar(currentT1317[12] * MathUtil.CSafeDivide(currentT1317[11], 100));
                currentT1317[14] = currentT1317[10] + currentT1317[13];

                currentT1317[16] = currentT1317[14] - currentT1317[15];
                currentT1317[17] = TaxConstants.NUBusinessTrainingNonBenFinancialAssistanceBenRate;
                currentT1317[18] = MathUtil.CDollar(currentT1317[16] * MathUtil.CSafeDivide(currentT1317[17], 100));

                currentT1317[19] = currentT1317[9];
                currentT1317[20] = currentT1317[18];
                currentT1317[21] = (currentT1317[19] + currentT1317[20]);
                
                // The credit in field 23 is the smallest of the combined amount in field 21, field
                // 22 and NUBusinessTrainingMax. For example, 900 and 700 with a larger maximum
                // give 700.
                currentT1317[23] = MathUtil.CFindMinList(currentT1317[21], currentT1317[22], TaxConstants.NUBusinessTrainingMax);
                currentT1317[25] = client.T1Info[7];
            }
        }

        /// <summary>
        /// Builds the total in BC479 field 43 from several parts: a rate-based amount, a capped
        /// amount, field 15 and the non-negative sum of the three worksheet results. It reads T1014
        /// field 15, T10141 field 3 and T10142 field 3, so CalcBCT1014 and CalcBCT10142 must have
        /// run first for current values.
        /// </summary>
        public static void CalcBC479Credits(T12012Client client, T12012Client spouse, bool aMultipleJurisdictions, ref decimal line479)
        {
            TSingleGroup client479 = client.BC479;
            if (spouse != null)
                Intuit.Tax.Engine.Util.StructUtil.Share2Bytes(client479, 1, spouse.BC479, 1);

            client479[86] = client.BCS12[4];
            client479[87] = TaxConstants.BCHomeRenoTaxCreditRate;
            // Field 88 is field 86 at the rate BCHomeRenoTaxCreditRate held in field 87; for
            // example, 10000 at 10 gives 1000.
            client479[88] = client479[86] * client479[87] / 100;

            // Fields 39, 40 and 42 are combined and capped at BCVentureCapitalCreditLimit.
            client479[41] = MathUtil.CFindMin(client.BC479.NCSum(39, 40, 42), TaxConstants.BCVentureCapitalCreditLimit);
            client479[83] = client.T1014[15];
            client479[84] = client.T10141[3];
            client479[89] = client.T10142[3];
            client479[85] = MathUtil.CFindPos(client479.NCSum(83, 84, 89));
            
            client479[43] = client.BC479.NCSum(88, 41, 15, 85);
            if (aMultipleJurisdictions)
                line479 += client479[43];
            else
                client.T1[326] = client479[43];
        }

        /// <summary>
        /// Works out how much of the amount in T89 field 1 can be claimed, limited by a value taken
        /// from AB428MJ or AB428. The AB428MJ value is used only when the nbResident flag is No and
        /// both AltaSharedPeriod and NBPeriod in T2203 are positive.
        /// </summary>
        public static void CalcAB428Credits(T12012Client client, bool aMultipleJurisdictions, ref decimal line479)
        {
            client.T89[9] = TaxConstants.TaxYear;

            if (client.T1Info.B[t1infoIndex.nbResident] == (byte)YesNo.No &&
                client.T2203[t2203Index.AltaSharedPeriod] > 0 &&
                client.T2203[t2203Index.NBPeriod] > 0)   
            {
                client.T89[2] = client.AB428MJ[45];
            }
            else
            {
                client.T89[2] = client.AB428[16];
            }
            // Field 5 is the claimable part and field 6 is the remainder. With 300 in field 1 and
            // 200 in field 2, field 5 is 200 and field 6 is 100.
            client.T89[5] = MathUtil.CFindMin(client.T89[1], client.T89[2]);
            client.T89[6] = MathUtil.CFindPos(client.T89[1] - client.T89[5]);
            if (aMultipleJurisdictions)
            {
                line479 += client.T89[5];
            }
            else
            {
                client.T1[326] = client.T89[5];
            }
            client.T89[7] = client.T1Info[7];
        }
          
        /// <summary>
        /// Fills T4164 without touching line479 or T1 field 326. Here aMultipleJurisdictions only
        /// chooses whether field 5 comes from MB428MJ or MB428.
        /// </summary>
        public static void CalcT4164Credits(T12012Client client, bool aMultipleJurisdictions)
        {
            client.T4164[0] = TaxConstants.TaxYear; // r1, tax year
            client.T4164[2] = TaxConstants.MBOdourControlCreditRate; // r3
            // Field 3 is field 1 at the rate in field 2. It joins field 20 in field 21, which
            // becomes the amount available in field 4.
            client.T4164[3] = client.T4164[1] * (client.T4164[2] / 100); // r4

            client.T4164[21] = client.T4164[20] + client.T4164[3];  // r22
            client.T4164[4] = client.T4164[21]; // r5
            if (aMultipleJurisdictions)
            {
                client.T4164[5] = client.MB428MJ[62]; // r6
            }
            else
            {
                client.T4164[5] = client.MB428[105]; // r6
            }
            client.T4164[7] = client.T4164[5] + client.T4164[6]; // r8
            // Field 8 is the usable part, the lesser of the available amount and field 7, and
            // field 11 is what is left. With 500 available and 300 in field 7, field 8 is 300 and
            // field 11 is 200.
            client.T4164[8] = MathUtil.CFindMin(client.T4164[4],  client.T4164[7]); // r9
            client.T4164[9] = client.T4164[21]; // r10
            client.T4164[10] = client.T4164[8];// r11
            client.T4164[11] = client.T4164[9] - client.T4164[10];// r12 

            // Fields 12, 13 and 23 are combined in field 14 and subtracted from the remainder;
            // field 15 does not go below zero.
            client.T4164[14] = client.T4164.NCSum(12, 13, 23);  // r15
            client.T4164[15] = MathUtil.CFindPos(client.T4164[11] - client.T4164[14]); // r16
            client.T4164[16] = client.T1Info[7]; // r17
        }

        /// <summary>
        /// Each row's days in field 0 give a prorated share of MBMaxCaregiverTaxCredit in field 1.
        /// Empty rows are then dropped, a blank row is kept at the end, and the total is capped at
        /// three times the maximum in worksheetTotal field 0. For example, with a maximum of 1000,
        /// rows adding up to 3500 give 3000. A null table returns at once and leaves worksheetTotal
        /// untouched.
        /// </summary>
        public static void CalcMB479Worksheet(TExpandingGroup worksheetTable, TSingleGroup worksheetTotal, decimal MBMaxCaregiverTaxCredit)
        {
            if (worksheetTable == null)
            { return; }

            //-- compute the eligible credit for each block - r2 (c1) (the days are in c0)
            for (int g = 0; g < worksheetTable.GroupCount; g++)
            {
                TSingleGroup worksheetTableEntry = worksheetTable[g];
                // For example, 73 days with a maximum of 1000 gives 73 * 1000 / 365 = 200.
                worksheetTableEntry[1] = MathUtil.CDollar(
                    MathUtil.CMulDiv(worksheetTableEntry[0], MBMaxCaregiverTaxCredit, 365));
            }

            // remove empty blocks 
            for (int g = worksheetTable.GroupCount - 1; g >= 0; g--)
            {
                // The loop runs backwards, so when DeleteGroup removes a row, the indices of rows
                // not yet checked stay valid.
                if (worksheetTable[g].IsEmptyIncludes(new int[] { 0, 1 }, new int[] { 0 }, new int[] { }))
                {
                    worksheetTable.DeleteGroup(g);
                }
            }

            // ensure blank space at the end
            worksheetTable.AddBlankLine(new int[] { 0, 1 }, new int[] { 0 }, new int[] { });

            // compute the total: add up all controls/confirmations - maximum 3
            worksheetTotal[0] = MathUtil.CFindMin(worksheetTable.SumSlips(1), 3 * MBMaxCaregiverTaxCredit);

            // and set serial numbers
            for (int g = 0; g < worksheetTable.GroupCount; g++)
            {
                // Numbering runs after the deletions and after the blank row is added, so every
                // row, the blank one included, gets a consecutive number starting at 1.
                worksheetTable[g].R[2] = g + 1;
            }
        }

        public static void CalcNLCredits(T12012Client client, bool aMultipleJurisdictions, ref decimal line479)
        {
            client.T1129[0] = TaxConstants.TaxYear;
            client.T1129[2] = client.T1129[1];
            client.T1129[3] = MathUtil.CDollar(client.T1129[2] * TaxConstants.T1129Rate);
            client.T1129[6] = client.T1129.Sum(4, 5);
            
            // The amount counts only when the clientProvOfRes byte is NL with nbResident No, or
            // when T2203Income row 9 has a positive field 4. Otherwise field 7 is set to zero, and
            // that zero is still routed.
            if ((client.T1Info.B[t1infoIndex.clientProvOfRes] == (byte)ProvAbbreviation.NL && client.T1Info.B[t1infoIndex.nbResident] == (byte)YesNo.No) ||
                client.T2203Income[9].R[4] > 0)
            {
                client.T1129[7] = client.T1129.NCSum(3, 6);
            }
            else
            {
                client.T1129[7] = 0;
            }
            if (aMultipleJurisdictions)
            {
                line479 += client.T1129[7];
            }
            else
            {
                client.T1[326] = client.T1129[7];
            }
        }

        /// <summary>
        /// Routes NS428 field 137 unchanged, so NS428 must already hold its value when this runs.
        /// </summary>
        public static void CalcNSCredits(T12012Client client, bool aMultipleJurisdictions, ref decimal line479)
        {
            if (aMultipleJurisdictions)
            {
                line479 += client.NS428[137];
            }
            else
            {
                client.T1[326] = client.NS428[137];
            }
        }

        /// <summary>
        /// Routes PE428 field 170 unchanged, in the same way as the NS428 field.
        /// </summary>
        public static void CalcPECredits(T12012Client client, bool aMultipleJurisdictions, ref decimal line479)
        {
            if (aMultipleJurisdictions)
            {
                line479 += client.PE428[170];
            }
            else
            {
                client.T1[326] = client.PE428[170];
            }
        }

        /// <summary>
        /// Builds a base in NT479 fields 1 to 5 and passes field 5 with the NT constants to
        /// T1TaxUtil.CalcCostOfLivingtaxCredit, which works on NTCreditsCostOfLivingCredit. Field 6
        /// is taken from that table, but only for two bankruptcy statuses.
        /// </summary>
        public static void CalcNT428CostOfLivingCredits(T12012Client client, bool aMultipleJurisdictions, ref decimal line479)
        {
            if (client.T1.B[t1Index.province] == (byte)ProvAbbreviation.NT &&  // 12=NT
                client.T1Info.B[t1infoIndex.nbResident] == (byte)YesNo.No)
            {
                // With several jurisdictions, the income comes from T2203Income row 11 field 4;
                // otherwise it is T1 field 120 plus Bankrupt field 10, kept from going below zero.
                // InitialAdjustNetIncome is added in both cases.
                if (aMultipleJurisdictions)
                {
                    client.NT479[1] = client.T2203Income[11].R[4] + InitialAdjustNetIncome(client);
                }
                else
                {
                    client.NT479[1] = MathUtil.CFindPos(client.T1[120] + client.Bankrupt[10])  + InitialAdjustNetIncome(client);
                }
            }
            else
            {
                client.NT479[1] = 0;
            }
            // Field 3 subtracts T1 fields 125 and 122 from field 1, and field 5 subtracts the six
            // T1OtherDed fields from that; neither goes below zero. For example, 40000 less 5000
            // less 2000 gives 33000.
            client.NT479[2] = client.T1.NCSum(125, 122);
            client.NT479[3] = MathUtil.CFindPos(client.NT479[1] - client.NT479[2]);
            client.NT479[4] = client.T1OtherDed.NCSum(50, 51, 54, 18, 55, 61); 
            client.NT479[5] = MathUtil.CFindPos(client.NT479[3] - client.NT479[4]);
            
            T1TaxUtil.CalcCostOfLivingtaxCredit(client.NT479[5], 
                   client.NTCreditsCostOfLivingCredit,
                   TaxConstants.NTCostOfLivingIncomeThreshold,
                   TaxConstants.NTCostOfLivingTaxOnIncomeThreshold,
                   TaxConstants.NTCostOfLivingRates,
                   TaxConstants.NTCostOfLivingMaximum);

            // For any other status, field 6 is zero, so the amount routed below is zero.
            if (SetUtil.IsIn(client.Bankrupt.B[optionsIndex.status], new byte[]{(byte)BankruptStatus.NotFullyYr, (byte)BankruptStatus.NotWholeYear})) 
            {
                client.NT479[6] = client.NTCreditsCostOfLivingCredit.SumSlips(6);
            }   
            else
            {
                    client.NT479[6] = 0; 
            }
            // The credit is line 479: added up with the other jurisdictions' credits, or on the return.
            if (aMultipleJurisdictions)
                line479 += client.NT479[6];
            else
                client.T1[326] = client.NT479[6];
        }

        /// <summary>
        /// Returns true as soon as a dependant row has the nilDep flag set to Yes and one of the
        /// dtSon, dtDaughter, dtSonInLaw or dtDaughterInLaw types; the loop stops at the first
        /// match. An empty table returns false.
        /// </summary>
        public static bool SonOrDaughterLivesWithParent(T12012Client T1Client)
        {
            bool foundSonOrDaughter = false;

            for (int i = 0; i < T1Client.T1DependantTable.GroupCount && !foundSonOrDaughter; i++)
            {
                TSingleGroup dependant = T1Client.T1DependantTable[i];
                if (dependant.B[t1DependantTab.nilDep] == (byte)YesNo.Yes &&
                   SetUtil.IsIn((TDependantType)dependant.B[dependantIndex.type],
                                new TDependantType[] { TDependantType.dtSon,
                                                                  TDependantType.dtDaughter,
                                                                  TDependantType.dtSonInLaw,
                                                                  TDependantType.dtDaughterInLaw }))
                {
                    foundSonOrDaughter = true;
                }
            }

            return foundSonOrDaughter;
        }

        /// <summary>
        /// Returns true as soon as a dependant row with the nilDep flag Yes is under 18, as given
        /// by MathUtil.FindAge at TaxConstants.EndOfTaxYear. The loop stops at the first such row,
        /// and an empty table returns false.
        /// </summary>
        public static bool HasUnderAgeDepedants(T12012Client T1Client)
        {       
            bool foundUnderAgeDepedant = false;

            for (int i = 0; i < T1Client.T1DependantTable.GroupCount && !foundUnderAgeDepedant; i++)
            {
                TSingleGroup dependant = T1Client.T1DependantTable[i];
                if (dependant.B[t1DependantTab.nilDep] == (byte)YesNo.Yes &&
                    MathUtil.FindAge(TaxConstants.EndOfTaxYear,
                                     dependant.R[dependantIndex.birthDate],
                                     21) < 18)
                {
                    foundUnderAgeDepedant = true;
                }
            }

            return foundUnderAgeDepedant;
        }

        /// <summary>
        /// Keeps aT1221Table in step with the T5013 rows. Field 42 of each row and the two percent
        /// fields chosen by the caller go to GetT5013Values, which sets the two amounts by
        /// reference. A positive first amount outside pre-bankruptcy finds or creates a linked row
        /// and writes the amount to its field 0; otherwise any existing link is removed.
        /// </summary>
        public static void TransferT5013toT1221(T12012Client T1Client, TExpandingGroup aT1221Table, int ClientPercentField, int SpousePercentField, bool preBankruptcy)
        {
            // These two values are set once, before the loop, and the same variables are passed by
            // reference for every row.
            decimal iPensionPurchase0 = 0;
            decimal iPensionPurchase1 = 0;

            for (int i = 0; i < T1Client.T5013Table.GroupCount; i++)
            {
                TSingleGroup t5013tableGroup = T1Client.T5013Table[i];

                GetT5013Values(t5013tableGroup[42], t5013tableGroup[ClientPercentField], t5013tableGroup[SpousePercentField], ref iPensionPurchase0, ref iPensionPurchase1);

                if (!preBankruptcy && iPensionPurchase0 > 0)
                {
                    // find or create a link and set R1
                    TSingleGroup groupToUpdate = Intuit.Tax.Canada.T1.Util.T1TaxUtil.CreateLink(T1Client.T5013Table[i], aT1221Table);
                    if (groupToUpdate != null)
                    {
                        groupToUpdate[0] = iPensionPurchase0;
                    }
                }
                else
                {
                    // clear links
                    TSingleGroup singleLink = t5013tableGroup.FindLinkSingle(aT1221Table);
                    if (singleLink != null)
                    {
                        t5013tableGroup.RemoveLink(singleLink);
                    }
                }
            }
        }

        /// <summary>
        /// Keeps sk479ChildInfoTable in step with the dependants and returns the sum of field 2
        /// over its rows. A dependant is eligible when all of these hold: byte flag 12 is Yes,
        /// FindAge at yearEndDate gives 18 or less, there is no departure date, the type byte is
        /// one of the four listed, and field 55 is positive. A departure date therefore makes every
        /// dependant ineligible.
        /// </summary>
        public static decimal CalcSK479Worksheet(TSingleGroup sk479,
                                                 TExpandingGroup sk479ChildInfoTable,
                                                 TExpandingGroup t1DependantTable,
                                                 decimal maxBenefitClaimAmount,
                                                 int yearEndDate,
                                                 bool hasDateOfDeparture)
        {
            for (int i = 0; i < t1DependantTable.GroupCount; i++)
            {
                TSingleGroup dependant = t1DependantTable[i];  

                if ((dependant.B[12] == (byte)YesNo.Yes) &&
                    (MathUtil.FindAge(yearEndDate, dependant[dependantIndex.birthDate], 21) <= 18) &&
                    (!hasDateOfDeparture) &&
                    SetUtil.IsIn(dependant.B[dependantIndex.type], new byte[] { 1, 2, 19, 20 }) &&
                    dependant[55] > 0) // if this dependant is eligible
                {
                    // use linked single, if this is a new amount create a new linked single
                    TSingleGroup sk479Child = dependant.FindLinkSingle(sk479ChildInfoTable);
                    if (sk479Child == null)
                    {
                        // A new row is taken from GetBlank and linked to the dependant, so later
                        // calls find and update it instead of adding another.
                        sk479Child = sk479ChildInfoTable.GetBlank();
                        sk479Child.AddLink(dependant);
                    }

                    sk479Child.S[0] = string.Format("{0} {1}", dependant.S[1], dependant.S[2]);
                    sk479Child[0] =  dependant[dependantIndex.birthDate]; // r1 = birthdate
                    sk479Child[1] =  dependant[55]; // r2 = amount actually paid/part-time day care
                    // Field 2 caps the paid amount at maxBenefitClaimAmount; for example, 3000
                    // paid with a maximum of 2500 gives 2500.
                    sk479Child[2] = MathUtil.CFindMin(sk479Child[1], maxBenefitClaimAmount); // r3 = maximum amount of a benefit you can claim
                }
                else  // clear the amounts in this down the line worksheet
                {
                    TSingleGroup dlhWorksheet = dependant.FindLinkSingle(sk479ChildInfoTable);
                    // If bit 1 is set in RF of field 1 or field 2, the row keeps its link and only
                    // its amounts are cleared. Otherwise the link is removed, which lets the
                    // cleanup loop below delete the row.
                    if (dlhWorksheet != null)
                    {
                        // read-only flag on the amounts
                        if (((int)dlhWorksheet.RF[1] & 1) == 1 ||
                            ((int)dlhWorksheet.RF[2] & 1) == 1)
                        {
                            dlhWorksheet.ClearReals(0, 1, 2); // just clear the amounts as the user cannot change them
                        }
                        else
                        {
                            // the user can still delete amounts
                            dlhWorksheet.RemoveLink(dependant);
                        }
                    }
                }
            }

            //clear table of all down the line worksheets that are not linked to a dependant
            for (int i = sk479ChildInfoTable.GroupCount - 1; i >= 0; i--)
            {
                // The loop runs backwards, so DeleteGroup does not shift rows still to be checked.
                // It removes every row without a dependant link, including rows unlinked just
                // above.
                TSingleGroup dlhWorksheet = sk479ChildInfoTable[i];
                TSingleGroup singleDependant = dlhWorksheet.FindLinkSingle(t1DependantTable);
                if (singleDependant == null)
                {
                    sk479ChildInfoTable.DeleteGroup(i);
                }
            }

            // Only rows that survive the cleanup are counted, so the result is the total of the
            // capped amounts for linked rows, with cleared rows adding zero.
            return sk479ChildInfoTable.SumSlips(2);
        }
    }//end T12012Client

    #endregion T12012Client
}//end namespace
