using System;


using System.Xml.Schema;




using Intuit.Tax.Engine.Group;

using Intuit.Tax.Canada.T1.Client;

using Intuit.Tax.Canada.T1.Util;


using Intuit.Tax.Engine.Util;




using Intuit.Tax.ProfileSupport.Util;




using ProFileTL.Group;

using ProFileTL.Client;









namespace Intuit.Tax.Canada.T12011.Client

{
/// <summary>

/// Extended client for 2011 tax year

/// </summary>

	public partial class T12011Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder

	{

#region T5013/1221 related utilities

        /// <summary>

        /// Returns client and spouse capital gains from t5013 info

        /// </summary>

        /// <param name="Box">Field to get</param>

        /// <param name="T1Client"></param>

        /// <returns></returns>

        public static decimal SumT5013Table(T12011Client T1Client, int Box)

        {

            // Starts at zero, so a client with no T5013 slips and no spouse returns 0.
            decimal result = 0m;



            for (int j = 0; j < T1Client.T5013Table.GroupCount; j++)

            {

                TSingleGroup tsGroup = T1Client.T5013Table[j];

                // Each slip's box is scaled by the client's percentage in field 72 and passed
                // through CDollar per slip before adding; e.g. box 1000 with field 72 = 50
                // contributes 500.
                result += (tsGroup[Box] * (tsGroup[72] / 100m)).CDollar();

            }

            // Spouse slips are read from the spouse's own table but weighted by field 71 instead
            // of 72.
            T12011Client t5013Spouse = (T12011Client)T1Client.Spouse;

            // Without a linked spouse only the client's slips count.
            if (t5013Spouse != null)

            {

                for (int j = 0; j < t5013Spouse.T5013Table.GroupCount; j++)

                {

                    TSingleGroup tsGroup = t5013Spouse.T5013Table[j];

                    result += (tsGroup[Box] * (tsGroup[71] / 100m)).CDollar();

                }

            }



            return result;

        }



        /// <summary>

        /// Returns client and spouse capital gains from t5013 info

        /// </summary>

        /// <param name="Box">Field(s) to get</param>

        /// <param name="T1Client"></param>

        /// <returns></returns>

        public static decimal SumT5013Table(T12011Client T1Client, params int[] Box)

        {

            decimal result = 0m;



            for (int j = 0; j < T1Client.T5013Table.GroupCount; j++)

            {

                TSingleGroup tsGroup = T1Client.T5013Table[j];

                // Walks the whole params array by its bounds, so each requested box adds its own
                // share; an empty Box array yields 0.
                for (int i = Box.GetLowerBound(0); i <= Box.GetUpperBound(0); i++)

                {

                    // Same per-slip weighting as the single-box overload, with CDollar applied to
                    // each box separately rather than to the slip's total.
                    result += (tsGroup[Box[i]] * (tsGroup[72] / 100m)).CDollar();

                }

            }

            T12011Client t5013Spouse = (T12011Client)T1Client.Spouse;

            if (t5013Spouse != null)

            {

                for (int j = 0; j < t5013Spouse.T5013Table.GroupCount; j++)

                {

                    TSingleGroup tsGroup = t5013Spouse.T5013Table[j];

                    for (int i = Box.GetLowerBound(0); i <= Box.GetUpperBound(0); i++)

                    {

                        // Spouse rows again use field 71 as the percentage.
                        result += (tsGroup[Box[i]] * (tsGroup[71] / 100m)).CDollar();

                    }

                }

            }

            return result;

        }



        #endregion



#region T12011 Calcs

    //CompletionTax

    public static void CalcBCT1014(T12011Client client)

    {

        int i;

        TSingleGroup t10141 = null;

        // Every copy of the worksheet is recomputed on each pass, whatever the print criteria
        // below decide.
        for (i = 0; i < client.T10141Worksheet.CopyCount; i++)

        {

            t10141 = client.T10141Worksheet[i];

            // Rates are rewritten from constants on each run, so user values in fields 2, 5, 8, 17
            // and 21 do not survive.
            t10141[2] = TaxConstants.BC10141CompletionTaxRate1;

            t10141[5] = TaxConstants.BC10141CompletionTaxRate2;

            t10141[8] = TaxConstants.BC10141CompletionTaxRate2;

            t10141[17] = TaxConstants.BC10141CompletionTaxRate3;

            t10141[21] = TaxConstants.BC10141CompletionTaxRate4;

            // Each product of amount and percentage rate goes through CFindMin against its own
            // constant before CDollar.
            t10141[3] = ((t10141[1] * t10141[2] / 100m)).CFindMin(TaxConstants.BC10141Basic).CDollar();

            t10141[6] = ((t10141[4] * t10141[5] / 100m)).CFindMin(TaxConstants.BC1014Level4).CDollar();

            t10141[9] = ((t10141[7] * t10141[8] / 100m)).CFindMin(TaxConstants.BC10141CompletionTaxCredit).CDollar();

            // Field 10 combines only the results in fields 6 and 9; field 3 stays separate and is
            // carried on through field 14.
            t10141[10] = t10141.NCSum(6, 9);

            //Worksheet

            if (t10141.B[1] == 1)

            {

                // This block runs only when the copy's flag B[1] is 1; otherwise its results are
                // cleared.
                t10141[14] = t10141[3];

                t10141[15] = t10141[10];

                t10141[16] = t10141.Sum(14, 15);

                t10141[18] = (t10141[16] * t10141[17] / 100m).CDollar();

                // Field 22 goes through CFindMin against a fixed 1000 after CDollar.
                t10141[22] = (t10141[20] * t10141[21] / 100m).CDollar().CFindMin(1000m);

                t10141[19] = t10141.NCSum(18, 22);

            }

            else

            {

                // Field 21 (the rate) and fields 17 and 3 are not cleared, so the rate stays
                // shown.
                t10141.ClearReals(14, 15, 16, 18, 19, 20, 22);

            }

        }

        //T1014

        //Print Criteria

        if ((client.T1Info.B[11] == 1) && (client.T1Info[6] == 0) && (!new System.Collections.ArrayList{BankruptStatus.Bankrupt}.Contains((BankruptStatus)client.Bankrupt.B[1])))

        {

            // Field 18 holds the rate used for field 11 below.
            client.T1014.R[18] = TaxConstants.BCT1014ApplicableTaxRate;

            //Taxable/NonTaxable lines

            if (client.T1014.B[1] == 1)

            {

                // Each checkbox on B[1], B[2], B[4], B[5] and B[6] switches a constant amount on
                // or to zero.
                client.T1014[1] = TaxConstants.BC1014Level1;

            }

            else

            {

                client.T1014[1] = 0m;

            }

            if (client.T1014.B[2] == 1)

            {

                client.T1014[2] = TaxConstants.BC1014Level2;

            }

            else

            {

                client.T1014[2] = 0m;

            }

            // Field 3 is the first two amounts added and passed through CFindPos.
            client.T1014[3] = (client.T1014[1] + client.T1014[2]).CFindPos();

            if (client.T1014.B[4] == 1)

            {

                client.T1014[4] = TaxConstants.BC1014Level3;

            }

            else

            {

                client.T1014[4] = 0m;

            }

            if (client.T1014.B[5] == 1)

            {

                client.T1014[5] = TaxConstants.BC1014Level4;

            }

            else

            {

                client.T1014[5] = 0m;

            }

            if (client.T1014.B[6] == 1)

            {

                // Box B[6] fills field 19, not field 6; field 6 is computed from 4 and 20 next.
                client.T1014[19] = TaxConstants.BC1014Level4;

            }

            else

            {

                client.T1014[19] = 0m;

            }

            // Field 20 must be set before field 6, which reads it.
            client.T1014[20] = client.T1014.NCSum(5, 19);

            client.T1014[6] = (client.T1014.NCSum(4, 20)).CFindPos();

            //Worksheet -------------------------

            if ((client.T1Info.B[38] == 1) || (client.Schedule1[106] > 0m))

            {

                client.T1014[7] = client.T1014[3];

                client.T1014[8] = client.T1014[6];

                client.T1014[9] = client.T4ASummary[35];

                client.T1014[10] = client.T1014.NCSum(7, 8, 9);

                // Field 11 applies the percentage rate in field 18 to the total in field 10, then
                // CDollar.
                client.T1014[11] = (client.T1014[10] * client.T1014[18] / 100m).CDollar();

            }

            else

            {

                client.T1014.ClearReals(7, 8, 9, 10, 11);

            }

            // These copies always run, so after the else branch field 14 picks up the cleared
            // field 11.
            client.T1014[12] = client.T1014[3];

            client.T1014[13] = client.T1014[6];

            client.T1014[14] = client.T1014[11];

            client.T1014[15] = client.T1014.Sum(12, 14).CFindPos();

            client.T1014[16] = client.T1Info[7];

            //T10141

            client.T10141[0] = client.T10141Worksheet.SumForms(3);

            // SumForms adds one field across every worksheet copy, feeding fields 0 to 2 that
            // field 3 totals.
            client.T10141[1] = client.T10141Worksheet.SumForms(10);

            client.T10141[2] = client.T10141Worksheet.SumForms(19);

            client.T10141[3] = client.T10141.Sum(0, 2);

            // Fields 16 here and 4 below copy T1Info[7] onto the forms.
            client.T10141[4] = client.T1Info[7];

        }

        else

        {

            client.T10141.ClearReals(1, 2, 3, 4);

            client.T1014.ClearReals(1, 2, 3, 4, 5, 6, 7, 8, 10, 11, 12, 13, 14, 15, 16, 19, 20); //Dont reset 9, it may have a default value

        }

    }



    //NU business training credit

    public static void CalcT1317(T12011Client client)

    {

        int cpNUBusiness;

        TSingleGroup t1317;

        String address = "";

        // Every T1317 copy is refilled with the year, name and address from T1Info.
        for (cpNUBusiness = 0; cpNUBusiness < client.T1317.CopyCount; cpNUBusiness++)

        {

            t1317 = client.T1317[cpNUBusiness];

            // Reset per copy so the address is not appended to the previous copy's text.
            address = "";

            t1317[0] = TaxConstants.TaxYear;

            // Name fields 3 and 4 are trimmed and joined with one space.
            t1317.S[0] = String.Format("{0} {1}", client.T1Info.S[3].Trim(), client.T1Info.S[4].Trim());

            t1317.S[1] = client.T1Info.S[1];

            if (!String.IsNullOrEmpty(client.T1Info.S[5]))

            {

                // A non-empty field 5 goes first, followed by " - ".
                address = String.Format("{0} - ", client.T1Info.S[5].Trim());

            }

            address += String.Format("{0} ", client.T1Info.S[7].Trim());

            if (!String.IsNullOrEmpty(client.T1Info.S[49]))

            {

                // Optional PO box and RR parts are added only when their fields are non-empty,
                // each formatted by GetPOBox or GetRR and followed by a space.
                address += String.Format("{0} ", client.GetPOBox(client.T1Info.S[49].Trim()));

            }

            if (!String.IsNullOrEmpty(client.T1Info.S[62]))

            {

                address += String.Format("{0} ", client.GetRR(client.T1Info.S[62].Trim()));

            }

            address += String.Format("{0} {1} {2}", client.T1Info.S[8].Trim(), client.T1Info.S[9].Trim(), client.T1Info.S[10].Trim());

            t1317.S[2] = address;

            t1317[3] = TaxConstants.NUBusinessTrainingBeneficiaryRate;

            // CSafeDivide turns the percentage rate into a fraction before the product goes
            // through CDollar.
            t1317[4] = (t1317[2] * MathUtil.CSafeDivide(t1317[3], 100m)).CDollar();

            t1317[5] = t1317[1] + t1317[4];

            //Benificiary

            t1317[7] = t1317[5] - t1317[6];

            t1317[8] = TaxConstants.NUBusinessTrainingNonBenFinancialAssistanceNonBenRate;

            t1317[9] = (t1317[7] * MathUtil.CSafeDivide(t1317[8], 100m)).CDollar();

            //Non-ben

            t1317[12] = TaxConstants.NUBusinessTrainingBeneficiaryRate;

            // Here the constant rate sits in field 12 and the entered field 11 is the one divided
            // by 100.
            t1317[13] = (t1317[12] * MathUtil.CSafeDivide(t1317[11], 100m)).CDollar();

            t1317[14] = t1317[10] + t1317[13];

            //Non-ben

            t1317[16] = t1317[14] - t1317[15];

            t1317[17] = TaxConstants.NUBusinessTrainingNonBenFinancialAssistanceBenRate;

            t1317[18] = (t1317[16] * MathUtil.CSafeDivide(t1317[17], 100m)).CDollar();

            t1317[19] = t1317[9];

            t1317[20] = t1317[18];

            t1317[21] = t1317[19] + t1317[20];

            // The claim is the smallest of the computed total in 21, the value in 22 and
            // NUBusinessTrainingMax; e.g. 21 = 5000, 22 = 3000 and a higher max give 3000.
            t1317[23] = MathUtil.CFindMinList(new Decimal[] { t1317[21], t1317[22], TaxConstants.NUBusinessTrainingMax });

            

            t1317[25] = client.T1Info[7];

        }

    }



    //BCT479

    public static void CalcBC479Credits(T12011Client client, T12011Client spouse, bool aMultipleJurisdictions, ref Decimal line479)

    {

        TSingleGroup bcg = client.BC479;

        // Fields 39, 40 and 42 are summed, then CFindMin with BCVentureCapitalCreditLimit, into
        // field 41.
        bcg[41] = client.BC479.NCSum(39, 40, 42).CFindMin(TaxConstants.BCVentureCapitalCreditLimit);

        // Reads T1014[15] and T10141[3], so CalcBCT1014 must run before this for current values.
        bcg[83] = client.T1014[15];

        bcg[84] = client.T10141[3];

        bcg[85] = (bcg[83] + bcg[84]).CFindPos();

        // Field 43 combines fields 10, 41, 15 and 85.
        bcg[43] = client.BC479.NCSum(10, 41, 15, 85);

        // With several jurisdictions the amount is added to the caller's running line479;
        // otherwise it overwrites T1[326].
        if (aMultipleJurisdictions)

        {

            line479 += bcg[43];

        }

        else

        {

            client.T1[326] = bcg[43];

        }

    }



    //AB428

    public static void CalcAB428Credits(T12011Client client, bool aMultipleJurisdictions, ref Decimal line479)

    {

        client.T89[9] = TaxConstants.TaxYear;

        // AB428MJ[45] is used only when T1Info.B[28] is 0 and T2203 fields 5 and 6 are both
        // positive; otherwise AB428[16].
        if ((client.T1Info.B[28] == 0) && (client.T2203[5] > 0) && (client.T2203[6] > 0))

        {

            client.T89[2] = (client.AB428MJ[45]);

        }

        else

        {

            client.T89[2] = (client.AB428[16]);

        }

        // Field 5 is the CFindMin of fields 1 and 2; field 6 is the rest through CFindPos; e.g.
        // 1000 and 600 give 600 and 400.
        client.T89[5] = client.T89[1].CFindMin(client.T89[2]);

        client.T89[6] = (client.T89[1] - client.T89[5]).CFindPos();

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



    //T4164

    public static void CalcT4164Credits(T12011Client client, bool aMultipleJurisdictions)

    {

        client.T4164[0] = TaxConstants.TaxYear;

        client.T4164[2] = TaxConstants.MBOdourControlCreditRate;

        // Not passed through CDollar, unlike the other rate products in this file.
        client.T4164[3] = client.T4164[1] * (client.T4164[2] / 100m);

        // Field 21 adds the amount in field 20 to this year's computed credit.
        client.T4164[21] = client.T4164[20] + client.T4164[3];

        client.T4164[4] = client.T4164[21];

        if (aMultipleJurisdictions)

        {

            // The multiple-jurisdiction flag only chooses MB428MJ[62] or MB428[105]; this method
            // has no line479 output.
            client.T4164[5] = client.MB428MJ[62];

        }

        else

        {

            client.T4164[5] = client.MB428[105];

        }

        client.T4164[7] = client.T4164[5] + client.T4164[6];

        // Field 8 is the CFindMin of the available credit and the amount in field 7; e.g. 800
        // against 500 gives 500.
        client.T4164[8] = client.T4164[4].CFindMin(client.T4164[7]);

        client.T4164[9] = client.T4164[21];

        client.T4164[10] = client.T4164[8];

        client.T4164[11] = client.T4164[9] - client.T4164[10];

        client.T4164[14] = client.T4164.NCSum(12, 13, 23);

        // Field 11 is the amount left after field 10; field 15 reduces it by fields 12, 13 and 23
        // and applies CFindPos.
        client.T4164[15] = (client.T4164[11] - client.T4164[14]).CFindPos();

        client.T4164[16] = client.T1Info[7];

    }



    /// <summary>
    /// Prorates a maximum amount by the day count entered per row, then tidies the table: drops
    /// empty rows, adds one blank row, totals and numbers the rows.
    /// </summary>
    public static void CalcMB479Worksheet(TExpandingGroup worksheetTable, TSingleGroup worksheetTotal, decimal MBMaxCaregiverTaxCredit, int daysInYear)

    {

        // A null table leaves worksheetTotal untouched.
        if (worksheetTable == null)

        {

            return;

        }

        for (int i = 0; i < worksheetTable.GroupCount; i++)

        {

            TSingleGroup row = worksheetTable[i];

            // CMulDiv of days, maximum and days in the year, then CDollar; e.g. 73 days of a 1000
            // maximum over 365 days gives 200.
            row[1] = (MathUtil.CMulDiv(row[0], MBMaxCaregiverTaxCredit, daysInYear)).CDollar();

        }

        //Delete un-needed lines

        for (int i = worksheetTable.GroupCount - 1; i >= 0; i--)

        {

            // Walks backwards so deleting a row does not shift rows still to be checked.
            if (((TSingleGroup)worksheetTable[i]).IsEmptyIncludes(new int[] { 0, 1 }, new int[] { 0 }, new int[] { }))

            {

                worksheetTable.DeleteGroup(i);

            }

        }

        //Add a blank line at the end

        worksheetTable.AddBlankLine(new int[] { 0, 1 }, new int[] { 0 }, new int[] { });

        //Subtotal

        worksheetTotal[0] = worksheetTable.SumSlips(1);

        //Fill in line numbers

        for (int i = 0; i < worksheetTable.GroupCount; i++)

        {

            ((TSingleGroup)worksheetTable[i]).R[2] = (decimal)(i + 1);

        }

    }



    //T1129

    public static void CalcNLCredits(T12011Client client, bool aMultipleJurisdictions, ref Decimal line479)

    {

        client.T1129[0] = TaxConstants.TaxYear;

        client.T1129[2] = client.T1129[1];

        // T1129Rate is used as a direct multiplier, not divided by 100 like the percentage rates
        // elsewhere.
        client.T1129[3] = (client.T1129[2] * TaxConstants.T1129Rate).CDollar();

        client.T1129[6] = client.T1129.Sum(4, 5);

        // The credit applies when T1Info.B[11] is 10 and T1Info.B[28] is 0, or when T2203Income
        // row 9 field 4 is positive; otherwise it is zero.
        if (((client.T1Info.B[11] == 10) && (client.T1Info.B[28] == 0)) || (client.T2203Income[9][4] > 0))

        {

            client.T1129[7] = client.T1129.NCSum(3, 6);

        }

        else

        {

            client.T1129[7] = 0m;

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



    //NSCredits

    public static void CalcNSCredits(T12011Client client, bool aMultipleJurisdictions, ref Decimal line479)

    {

        if (aMultipleJurisdictions)

        {



            // Only passes along NS428[137]; this method computes nothing itself.
            line479 += client.NS428[137];



        }

        else

        {

            client.T1[326] = client.NS428[137];



        }



    }



    //NT428

    public static void CalcNT428CostOfLivingCredits(T12011Client client, bool aMultipleJurisdictions, ref Decimal line479)

    {

        // Income is used only when T1.B[6] is 12 and T1Info.B[28] is 0; otherwise field 1 is zero
        // and the credit works from zero income.
        if ((client.T1.B[6] == 12 && client.T1Info.B[28] == 0))

        {

            if (aMultipleJurisdictions)

            {

                // With several jurisdictions, income comes from T2203Income row 11 field 4 rather
                // than T1[120] plus Bankrupt[10].
                client.NT479[1] = client.T2203Income[11][4] + InitialAdjustNetIncome(client);

            }

            else

            {

                // T1[120] plus Bankrupt[10] goes through CFindPos before InitialAdjustNetIncome is
                // added.
                client.NT479[1] = (client.T1[120] + client.Bankrupt[10]).CFindPos() + InitialAdjustNetIncome(client);

            }

        }

        else

        {

            client.NT479[1] = 0m;

        }

        client.NT479[2] = client.T1.NCSum(125, 122);



        client.NT479[3] = (client.NT479[1] - client.NT479[2]).CFindPos();



        client.NT479[4] = client.T1OtherDed.NCSum(50, 51, 54, 18, 55);



        // Each subtraction step goes through CFindPos; e.g. 30000 less 4000 less 1000 gives 25000
        // as the income base in field 5.
        client.NT479[5] = (client.NT479[3] - client.NT479[4]).CFindPos();

        // Fills the NTCreditsCostOfLivingCredit table from field 5 and the NT threshold, rate and
        // maximum constants; field 6 is read back from that table.
        T1TaxUtil.CalcCostOfLivingtaxCredit(client.NT479[5], client.NTCreditsCostOfLivingCredit, TaxConstants.NTCostOfLivingIncomeThreshold, TaxConstants.NTCostOfLivingTaxOnIncomeThreshold, TaxConstants.NTCostOfLivingRates, TaxConstants.NTCostOfLivingMaximum);

        // Only NotBankrupt or DischargedInYear keep the credit; any other status gives zero.
        if (new System.Collections.ArrayList { BankruptStatus.NotBankrupt, BankruptStatus.DischargedInYear }.Contains((BankruptStatus)client.Bankrupt.B[1]))

        {

            client.NT479[6] = client.NTCreditsCostOfLivingCredit.SumSlips(6);

        }

        else

        {

            client.NT479[6] = 0m;

        }

        // The credit is line 479: added up with the other jurisdictions' credits, or on the return.
        if (aMultipleJurisdictions)
        {
            line479 += client.NT479[6];
        }
        else
        {
            client.T1[326] = client.NT479[6];
        }


    }



        

#endregion



#region General routines





    //SK479

    public static bool SonOrDaughterLivesWithParent(T12011Client T1Client)

    {

        bool result = false;

        // The loop stops at the first match because the condition also tests result.
        for (int i = 0; i < T1Client.T1DependantTable.GroupCount && result == false; i++)

        {

            TSingleGroup tpGroup = T1Client.T1DependantTable[i];

            // True for a dependant with B[0] set to 1 whose type is son, daughter, son-in-law or
            // daughter-in-law.
            if ((tpGroup.B[0] == 1) && (new System.Collections.ArrayList { T12011Client.TDependantType.dtSon, T12011Client.TDependantType.dtDaughter, T12011Client.TDependantType.dtSonInLaw, T12011Client.TDependantType.dtDaughterInLaw }.Contains((T12011Client.TDependantType)tpGroup.B[1])))

            {

                result = true;

            }

        }



        return result;

    }



    public static bool HasUnderAgeDepedants(T12011Client T1Client)

    {

        bool result = false;

        for (int i = 0; i < T1Client.T1DependantTable.GroupCount && result == false; i++)

        {

            TSingleGroup tpGroup = T1Client.T1DependantTable[i];

            // Counts a dependant with B[0] set to 1 who is under 18 at EndOfTaxYear by FindAge on
            // date R[1].
            if ((tpGroup.B[0] == 1) && (MathUtil.FindAge(TaxConstants.EndOfTaxYear, tpGroup.R[1], 21) < 18))

            {

                result = true;

            }

        }



        return result;

    }

        

    /// <summary>
    /// Keeps one T1221 row linked to each T5013 slip with a positive client gain and unlinks rows
    /// for slips without one.
    /// </summary>
    public static void TransferT5013toT1221(T12011Client T1Client, TExpandingGroup aT1221Table, int ClientPercentField, int SpousePercentField)

    {

        decimal clientGain;

        decimal spouseGain;

        clientGain = 0m;

        spouseGain = 0m;

        TSingleGroup tGroup;

        TSingleGroup link;

        for (int i = 0, loopTo = T1Client.T5013Table.GroupCount - 1; i <= loopTo; i++)

        {

            tGroup = T1Client.T5013Table[i];

            // GetT5013Values splits field 42 using the two given percentage fields and returns
            // both shares by ref.
            GetT5013Values(tGroup[42], tGroup[ClientPercentField], tGroup[SpousePercentField], ref clientGain, ref spouseGain);

            if (clientGain > 0m)

            {

                // CreateLink may return null, in which case no amount is written.
                link = T1TaxUtil.CreateLink(T1Client.T5013Table[i], aT1221Table);

                if (link != null)

                {

                    link[0] = clientGain;

                }

            }

            else

            {

                // With no positive gain, an existing link is removed; a slip never linked is left
                // alone.
                link = tGroup.FindLinkSingle(aT1221Table);

                if (link != null)

                {

                    tGroup.RemoveLink(link);

                }

            }

        }

}





    //SK479

    public static decimal CalcSK479Worksheet(TSingleGroup sk479, TExpandingGroup sk479ChildInfoTable, TExpandingGroup t1DependantTable, Decimal maxBenefitClaimAmount, int yearEndDate, bool hasDateOfDeparture)

    {

        TSingleGroup link;

        for (int i = 0; i < t1DependantTable.GroupCount; i++)

        {

            TSingleGroup t1Dependant = t1DependantTable[i];

            // A dependant qualifies only when B[12] is 1, age is 6 to 15 at yearEndDate, there is
            // no departure date, B[1] is one of the listed codes and field 55 is positive.
            if (t1Dependant.B[12] == 1 && MathUtil.FindAge(yearEndDate, t1Dependant[1], 21) >= 6 && MathUtil.FindAge(yearEndDate, t1Dependant[1], 21) <= 15 && !hasDateOfDeparture && new

            System.Collections.ArrayList { (byte)1, (byte)2, (byte)19, (byte)20 }.Contains(t1Dependant.B[1]) && t1Dependant[55] > 0m)

            {

                link = t1Dependant.FindLinkSingle(sk479ChildInfoTable);

                // A new blank row is taken and linked only when the dependant has none, so a
                // dependant maps to at most one row.
                if (link == null)

                {

                    link = sk479ChildInfoTable.GetBlank();

                    link.AddLink(t1Dependant);

                }

                link.S[0] = String.Format("{0} {1}", t1Dependant.S[1], t1Dependant.S[2]);

                link[0] = t1Dependant[1];

                link[1] = t1Dependant[55];

                // Field 2 is the CFindMin of the entered amount in field 1 and
                // maxBenefitClaimAmount.
                link[2] = (link[1]).CFindMin(maxBenefitClaimAmount);

            }

            else

            {

                link = t1Dependant.FindLinkSingle(sk479ChildInfoTable);

                if (link != null)

                {

                    // Unlinks only when neither field 1 nor field 2 carries the rfUserEntered
                    // flag; rows with user input are kept with fields 0 to 2 cleared.
                    if ((((int)link.RF[1] & (int)TRF.rfUserEntered) != (int)TRF.rfUserEntered) && (((int)link.RF[2] & (int)TRF.rfUserEntered) != (int)TRF.rfUserEntered))

                    {

                        link.RemoveLink(t1Dependant);

                    }

                    else

                    {

                        link.ClearReals(0, 1, 2);

                    }

                }

            }

        }

        // Reverse order keeps indices valid while deleting rows that FindLinkSingle no longer ties
        // to a dependant.
        for (int i = sk479ChildInfoTable.GroupCount - 1; i >= 0; i--)

        {

            link = sk479ChildInfoTable[i].FindLinkSingle(t1DependantTable);

            if (link == null)

            {

                sk479ChildInfoTable.DeleteGroup(i);

            }

        }

        // Returns field 2 summed over the remaining rows, zero when none are left.
        return sk479ChildInfoTable.SumSlips(2);

    }

    public static void CalcSK479RebateCarryForwardsPart1(TSingleGroup sk479Group, decimal rate1, decimal rate2, decimal sk479LifeTimeLimit)

    {

        //Calculate rebate carry forwards from prior year

        //Line 12, 13, 14

        for (int i = 12; i <= 14; i++)

        {

            sk479Group[i] = sk479Group[9] * rate1;

        }



        //Line 15, 16, 17

        for (int i = 15; i <= 17; i++)

        {

            sk479Group[i] = sk479Group[9] * rate2;

        }



        // Each of fields 30 to 35 combines one value with its matching earned amount from 12 to
        // 17; field 36 totals the range.
        sk479Group[30] = sk479Group.NCSum(24, 12);

        sk479Group[31] = sk479Group.NCSum(25, 13);

        sk479Group[32] = sk479Group.NCSum(TPF1YStringLengthMax, 14);

        sk479Group[33] = sk479Group.NCSum(27, 15);

        sk479Group[34] = sk479Group.NCSum(28, 16);

        sk479Group[35] = sk479Group.NCSum(29, 17);

        sk479Group[36] = sk479Group.Sum(30, 35);



        //Line 38, 39, 40

        sk479Group[37] = sk479LifeTimeLimit;

        // Field 40 is the lifetime limit less field 38 through CFindPos; e.g. 20000 less 5000
        // gives 15000, and field 38 above the limit gives 0.
        sk479Group[40] = (sk479Group[37] - sk479Group[38]).CFindPos();

    }

    public static void CalcSK479RebateCarryForwardsPart2(TSingleGroup sk479Group)

    {

        //Line 38, 39, 40

        sk479Group[39] = sk479Group[21];

        // Must run after field 21 is set, since field 39 copies it; e.g. 15000 room less 2000
        // claimed leaves 18 at 13000.
        sk479Group[18] = (sk479Group[40] - sk479Group[39]).CFindPos();

    }

    //SK479

    public static void CalcSK479(T12011Client client, bool aMultipleJurisdictions, ref Decimal line479)

    {

        TSingleGroup sk479 = client.SK479;

        // The full calculation runs only when T1[2] is zero; otherwise most results are cleared.
        if (client.T1[2] == 0)

        {

            for (int i = 0; i <= 2; i++)

            {

                // The modulo keeps any box value inside the constant table; index 0 gives a zero
                // rebate for that line.
                int index = (sk479.B[i + 1] % TaxConstants.SK479MaximumEligibleTuitionRebate.Length);

                sk479[i] = TaxConstants.SK479MaximumEligibleTuitionRebate[index];

                if (index > 0)

                {

                    // Fields 6 to 8 are each the CFindMin of the table amount and the entered
                    // value three fields up.
                    sk479[i + 6] = sk479[i].CFindMin(sk479[i + 3]);

                }

                else

                {

                    sk479[i + 6] = 0;

                }

            }

            sk479[9] = sk479.Sum(6, 8);

            sk479[10] = TaxConstants.SKGraduateRetentionProgramRateFirstYear;

            // Part 1 must come before field 21 so field 40 is set when it is read.
            CalcSK479RebateCarryForwardsPart1(sk479, TaxConstants.SK479RebateEarnedRate1, TaxConstants.SK479RebateEarnedRate2, TaxConstants.SK479LifeTimeLimit);

            sk479[20] = MathUtil.CSafeDivide(sk479[9] * sk479[10], 100m).CDollar();

            // Fields 19 and 20 combined go through CFindMin against the room left in field 40.
            sk479[21] = sk479.NCSum(19, 20).CFindMin(sk479[40]);

            CalcSK479RebateCarryForwardsPart2(sk479);

            // Fills fields 22 and 23 from the worksheet, which also adds, keeps or deletes rows in
            // SK479ActiveFamilyBenefitTable.
            StructUtil.Assign2Values(sk479, 22, sk479, 23, CalcSK479Worksheet(sk479, client.SK479ActiveFamilyBenefitTable, client.T1DependantTable, TaxConstants.SK479MaximumActiveFamiliesBenefitClaimAmount, TaxConstants.EndOfTaxYear, (client.T1Info[6] != 0)));

            sk479[11] = sk479.Sum(21, 22);

            if (aMultipleJurisdictions)

            {

                line479 += sk479[11];

            }

            else

            {

                client.T1[326] = sk479[11];

            }

        }

        else

        {

            // The lifetime room and the child worksheet are still kept current when the main
            // rebate is skipped.
            sk479[37] = TaxConstants.SK479LifeTimeLimit;

            sk479[40] = (sk479[37] - sk479[38]).CFindPos();

            StructUtil.Assign2Values(sk479, 22, sk479, 23, CalcSK479Worksheet(sk479, client.SK479ActiveFamilyBenefitTable, client.T1DependantTable, TaxConstants.SK479MaximumActiveFamiliesBenefitClaimAmount, TaxConstants.EndOfTaxYear, (client.T1Info[6] != 0)));

            sk479.ClearReals(0, 1, 2);

            sk479.ClearReals(new int[] { 6, 7, 8 });

            sk479.ClearReals(9, 10, 11, 20, 21);

            sk479.ClearReals(12, 13, 14, 15, 16, 17);

            sk479.ClearReals(30, 31, 32, 33, 34, 35, 36);

            // Runs after field 21 is cleared, so field 39 copies the cleared value and field 18 is
            // worked out from field 40 alone.
            CalcSK479RebateCarryForwardsPart2(sk479);

        }

    }



        

#endregion



}

}
