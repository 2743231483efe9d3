/*
 * Computes form values for a T12012Client: a Nova Scotia credit held in the GST group's reals, a
 * yearly child benefit amount, the T1013 authorization form, the T1Adj copies and the T5004 form.
 * Most methods copy taxpayer and preparer data from T1, T1Info and the client's preparer
 * properties into form fields, then change field flags and clear the fields that the current
 * choices leave unused. For T1013, CalcT1013 reads three general options and runs
 * CalcT1013_SetUpParts and then CalcT1013_ReconcileParts to settle booleans 0, 1, 2, 9, 12 and 13.
 * Only then does it fill or clear each part, using those booleans and the ClearPart helpers. Every
 * method except the child benefit one writes into the client's groups in place and returns
 * nothing.
 */
using System;
using ProFileTL;
using Field = ProFileTL.Field;
using ProFileTL.Client;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.ProfileSupport.Util;

namespace Intuit.Tax.Canada.T12012.Client
{
    #region Calculations

    public partial class T12012Client
    {
        #region Nova Scotia

        /// <summary>
        /// Writes the credit into GST reals 102 to 111 only when both flags are true, and otherwise
        /// clears that same range, so a return that stops qualifying keeps no old figures. The
        /// steps must stay in this order because each real is computed from reals set before it.
        /// </summary>
        public static void CalcNSALTC(T12012Client T1Client, bool IsNS, bool PartlyEligible, int DependantCount)
        {
            if (IsNS & PartlyEligible)
            {
                T1Client.GST.R[102] = TaxConstants.GSTNSCreditbase;
                // The dependant count is stored as a real so that R[105] can multiply it by the
                // per-dependant base: with 2 dependants, R[105] is twice
                // TaxConstants.GSTNSDependantCreditBase.
                T1Client.GST.R[103] = DependantCount;
                T1Client.GST.R[104] = TaxConstants.GSTNSDependantCreditBase;
                T1Client.GST.R[105] = T1Client.GST.R[103] * T1Client.GST.R[104];
                // R[106] combines the base in R[102] and the dependant amount in R[105] through
                // NCSum, and the reduction below is taken from it.
                T1Client.GST.R[106] = T1Client.GST.NCSum(new int[] { 102, 105 });
                // Real 17 of the GST group is the figure tested against the threshold that is
                // placed in R[108].
                T1Client.GST.R[107] = T1Client.GST.R[17];
                T1Client.GST.R[108] = TaxConstants.GSTNSBaseAmount;
                // R[109] is the part of R[107] above TaxConstants.GSTNSBaseAmount, passed through
                // CFindPos, which also wraps the final credit in R[111].
                T1Client.GST.R[109] = MathUtil.CFindPos(T1Client.GST.R[107] - T1Client.GST.R[108]);
                // The excess times TaxConstants.GSTNSReductionRate, passed through CDollar, is the
                // amount taken off R[106].
                T1Client.GST.R[110] = MathUtil.CDollar(T1Client.GST.R[109] * TaxConstants.GSTNSReductionRate);
                T1Client.GST.R[111] = MathUtil.CFindPos(T1Client.GST.R[106] - T1Client.GST.R[110]);
            }
            else
            {
                //clear calcs
                T1Client.GST.ClearReals(new int[] { 102, 103, 104,
                    105, 106, 107,
                    108, 109, 110,
                    111 });
            }
        }
        #endregion

        #region Child Tax Benefits

        /// <summary>
        /// Returns a yearly amount for a child, rounded to a whole number. The month is first
        /// shifted by six. At or above cutoffAge, the shifted month splits the year between the
        /// benefit1 and alberta1 rates and the alberta2 rate. Below cutoffAge, benefit1 and
        /// alberta1 apply to all twelve months and alberta2 is not used.
        /// </summary>
        public static decimal CalcChildTaxBenefit_CalcBenefit(decimal cutoffAge, decimal age, decimal benefit1, decimal alberta1, decimal alberta2, ushort month)
        {
            decimal ret;

            // Months 1 to 6 become 7 to 12 and months 7 to 12 become 1 to 6: month 3 gives 9,
            // month 9 gives 3, month 6 gives 12 and month 7 gives 1. Only months of 7 or more are
            // reduced, so the ushort cannot go below 1 here, and a month of 0 becomes 6.
            if (month < 7)  // 6
                month += 6;
            else
                month -= 6;

            // Trace for month 9, shifted to 3: ret = 3*benefit1 + 3*alberta1 + 9*alberta2, because
            // |3 - 12| = 9. For month 6, shifted to 12, the alberta2 term is 0.
            if (age >= cutoffAge)   // 18
                ret = (benefit1 * month) + (alberta1 * month) + (alberta2 * Math.Abs(month - 12));
            else
                ret = (benefit1 + alberta1) * 12;

            // Adding one half and truncating rounds a non-negative total to the nearest whole
            // number, with halves going up: 10.5 gives 11 and 10.49 gives 10.
            return (Math.Truncate(ret + (decimal).5));
        }
        #endregion

        #region T1013

        /// <summary>
        /// Static calculation method for T1013 form
        /// </summary>
        public static void CalcT1013(T12012Client client)
        {
            // Local alias for the client's T1013 group. Every field write below goes to this one
            // group.
            TSingleGroup T1013 = client.T1013;

            // Both radio values are read once here and passed to CalcT1013_SetUpParts, which uses
            // them only when it has to choose the authorization itself.
            int accessValue = client.GPFormSet.Get_GeneralOptionRadio(Intuit.Tax.Canada.T12012.Module.T12012Module.T1013AuthorizationTypeKey);
            int representativeTypeValue = client.GPFormSet.Get_GeneralOptionRadio(Intuit.Tax.Canada.T12012.Module.T12012Module.T1013RepresentativeKey);
            // Compared with 1 further down: when it is 1, the empty level fields
            // TPF1YStringLengthMax and S[14] receive "2"; otherwise they receive "1".
            byte IsLevel2Dictated = Convert.ToByte(client.GPFormSet.Get_GeneralOptionCheckBox(Intuit.Tax.Canada.T12012.Module.T12012Module.T1013Level2AuthorizationKey));

            //business logic
            CalcT1013_SetUpParts(T1013, accessValue, representativeTypeValue);
            // The order matters. SetUpParts may set boolean 0 or 9 from the blank flags and the
            // radio options. ReconcileParts then makes booleans 12, 13 and 1 agree, and it turns
            // boolean 0 on and 9 off if any of 12, 13 or 2 is set. B[9] is read only after both
            // have run; when it is non-zero, the whole form is cleared instead of filled.
            CalcT1013_ReconcileParts(client);

            //actual calculations
            if (T1013.B[9] == 0)   // (T1F = false) then
            {
                // Taxpayer part: the names are trimmed copies of T1 strings 1 and 2, and a null or
                // empty source gives an empty string. Strings 23, 21 and 4 are copied unchanged.
                // CalcT1013_ClearPart1 clears exactly these five fields.
                T1013.S[1] = !string.IsNullOrEmpty(client.T1.S[1]) ? client.T1.S[1].Trim() : string.Empty;
                T1013.S[22] = !string.IsNullOrEmpty(client.T1.S[2]) ? client.T1.S[2].Trim() : string.Empty;
                T1013.S[23] = client.T1Info.S[35];
                T1013.S[21] = client.T1Info.S[11];
                T1013.S[4] = client.T1.S[10];

                // Boolean 0 gates both representative sections. When it is 0, both are cleared and
                // value 8 is reset, as the else branch below shows.
                if (T1013.B[0] > 0)   // (Representative.T1F = true) then
                {
                    if (T1013.B[12] > 0)   // (RepresentativeType.T1F = true) then
                    {
                        // Boolean 12 holds representative type 1, 2 or 3. This is the same number
                        // that SetAutorizationFromBlank and ReconcileParts derive as the
                        // representative radio value plus one; any other value runs no case. Each
                        // case takes one field from the global options and masks its own fields
                        // with ~fvVisiblePDF and fvNone. It gives the other cases' fields
                        // fvEnabled and fvVisiblePDF and clears their text, so switching type
                        // leaves no text from the previous choice.
                        switch (T1013.B[12])   // >   Individual (legal authority)        Firm       Firm official
                        {                                                                          //Lines> 24, 34, 35| 9, 25, 36, 37 |     37
                            case 1:     //======================================  T1/I-AZ801rev12.pdf (Page 1 of 6) (Page 2 of 6) (Page 4 of 6)
                                {
                                    //Reset modified visibility to default for opposing option
                                    if (client.GPFormSet.GlobalOptions != null)
                                    {
                                        // Field 24 takes the trimmed return-access firm name
                                        // option only when that option is non-empty. An empty
                                        // option leaves whatever field 24 already held.
                                        string s = Convert.ToString(client.GPFormSet.GlobalOptions.Option(OGlobalOptions.optReturnAccessFirmName).AsString);
                                        if (s != null && !string.IsNullOrEmpty(s))
                                            T1013.S[24] = s.Trim();
                                        T1013.AndOrSFList(new int[] { 24, 34, 35 }, unchecked(~Field.FieldFlags.fvVisiblePDF), Field.FieldFlags.fvNone);   //Setup individual (legal authority)  Visible=true 
                                    }

                                    // This flag change and the clearing below run even when
                                    // GlobalOptions is null, while the mask on this case's own
                                    // fields runs only when the options exist.
                                    T1013.AndOrSFList(new int[] { 9, 25, 36, 37 }, Field.FieldFlags.fvEnabled, Field.FieldFlags.fvVisiblePDF);

                                    //Clear previously entered values
                                    T1013.ClearStrings(new int[] { 9, 25, 36, 37 });

                                    //CalcName
                                    T1013.S[34] = StrUtil.ExtractFirstName(client.PreparerName);
                                    // Fields 34 and 35 are rewritten from PreparerName on every
                                    // run, so manual edits to them are replaced.
                                    T1013.S[35] = StrUtil.ExtractLastName(client.PreparerName);
                                    break;
                                }

                            case 2:     //======================================  T1/I-AZ801rev12.pdf (Page 1 of 6) (Page 3 of 6) (Page 4 of 6)
                                {
                                    //Reset modified visibility to default for opposing option
                                    if (client.GPFormSet.GlobalOptions != null)
                                    {
                                        // Case 2 tests the trimmed length, so an option made only
                                        // of spaces leaves field 9 unchanged. Otherwise field 9
                                        // gets the option taken through DelphiSubstring from
                                        // position 1 for its full length, then trimmed.
                                        string s1 = Convert.ToString(client.GPFormSet.GlobalOptions.Option(OGlobalOptions.optPreparerFirmName).AsString);

                                        if (s1 != null && s1.Trim().Length > 0)
                                            T1013.S[9] = StrUtil.DelphiSubstring(s1, 1, s1.Length).Trim();
                                        T1013.AndOrSFList(new int[] { 9, 36 }, unchecked(~Field.FieldFlags.fvVisiblePDF), Field.FieldFlags.fvNone);
                                    }

                                    T1013.AndOrSFList(new int[] { 24, 25, 34, 35, 37 }, Field.FieldFlags.fvEnabled, Field.FieldFlags.fvVisiblePDF);

                                    //Clear previously entered text
                                    T1013.ClearStrings(new int[] { 24, 25, 34, 35, 37 });

                                    // Case 2 puts PreparerFirm into field 36. Field 9 holds the
                                    // option text instead.
                                    T1013.S[36] = client.PreparerFirm;
                                    break;
                                }

                            case 3:     //======================================  T1/I-AZ801rev12.pdf (Page 1 of 6) (Page 2 of 6) (Page 4 of 6)
                                {
                                    //Reset modified visibility to default for opposing option
                                    if (client.GPFormSet.GlobalOptions != null)
                                    {
                                        // Case 3 puts the preparer group name option into field 25
                                        // and PreparerFirm into field 37.
                                        string s2 = Convert.ToString(client.GPFormSet.GlobalOptions.Option(OGlobalOptions.optPreparerGroupName).AsString);

                                        if (s2 != null && !string.IsNullOrEmpty(s2))
                                            T1013.S[25] = s2.Trim();
                                        T1013.AndOrSFList(new int[] { 25, 37 }, unchecked(~Field.FieldFlags.fvVisiblePDF), Field.FieldFlags.fvNone);
                                    }

                                    T1013.AndOrSFList(new int[] { 24, 9, 34, 35, 36 }, Field.FieldFlags.fvEnabled, Field.FieldFlags.fvVisiblePDF);

                                    //Clear previously entered text
                                    T1013.ClearStrings(new int[] { 24, 9, 34, 35, 36 });

                                    T1013.S[37] = client.PreparerFirm;
                                    break;
                                }

                        }   // end switch

                        //--Prepared For--     T1/I-AZ801rev12.pdf (Page 6 of 6)
                        T1013.AndOrSF(TPF1YStringLengthMax, unchecked(~Field.FieldFlags.fvVisiblePDF), Field.FieldFlags.fvNone);

                        //--Prepared For--     T1/I-AZ801rev12.pdf (Page 6 of 6)
                        if (T1013.PeekS(TPF1YStringLengthMax).Length == 0)
                        {
                            // This field is filled only while it is empty, so a value the user
                            // entered is kept. The default is "2" when the level-2 checkbox is set
                            // and "1" otherwise.
                            if (IsLevel2Dictated == 1)
                                Intuit.Tax.Engine.Util.StructUtil.InitializeStrings("2", new Intuit.Tax.Engine.Util.StructUtil.TValueRef[] { Intuit.Tax.Engine.Util.StructUtil.ValueRef(T1013, TPF1YStringLengthMax) });
                            else
                                Intuit.Tax.Engine.Util.StructUtil.InitializeStrings("1", new Intuit.Tax.Engine.Util.StructUtil.TValueRef[] { Intuit.Tax.Engine.Util.StructUtil.ValueRef(T1013, TPF1YStringLengthMax) });
                        }
                    }
                    else
                        CalcT1013_ClearPart2(T1013);

                    // Boolean 13 selects the firm section. Phone and fax are copied for either
                    // value. Value 1 fills the agent's first and last name from PreparerName into
                    // fields 15 and 18, and value 2 puts PreparerFirm into field 19; each case
                    // clears the other case's fields.
                    if (T1013.B[13] > 0)   // (RepresentativeFirm.T1F = true) then
                    {
                        T1013.S[17] = client.PreparerPhone;
                        T1013.S[8] = client.PreparerFax;
                        T1013.AndOrSFList(new int[] { 17, 8 }, unchecked(~Field.FieldFlags.fvVisiblePDF), Field.FieldFlags.fvNone);

                        //CalcAccessForT1013
                        switch (T1013.B[13])            // >             Name of individual           Company name
                        {                                                                             //Lines> agent authorizing access  |  officer authorizing access
                            case 1: //-----------------------  T1/I-AZ801rev12.pdf (Page 1 of 6) (Page 3 of 6) (Page 4 of 6)
                                {
                                    T1013.S[15] = StrUtil.ExtractFirstName(client.PreparerName);
                                    T1013.S[18] = StrUtil.ExtractLastName(client.PreparerName);

                                    T1013.AndOrSFList(new int[] { 15, 18 }, unchecked(~Field.FieldFlags.fvVisiblePDF), Field.FieldFlags.fvNone);
                                    T1013.AndOrSFList(new int[] { 19, 12 }, Field.FieldFlags.fvEnabled, Field.FieldFlags.fvVisiblePDF);

                                    // Fields 19 and 12 belong to case 2. Clearing them leaves only
                                    // one of the two name forms filled.
                                    T1013.ClearStrings(new int[] { 19, 12 });
                                    break;
                                }

                            case 2: //-----------------------  T1/I-AZ801rev12.pdf (Page 1 of 6) (Page 2 of 6) (Page 4 of 6)
                                {
                                    // Field 12 is masked together with field 19 but is not written
                                    // by this method, so it keeps whatever was entered.
                                    T1013.S[19] = client.PreparerFirm;

                                    T1013.AndOrSFList(new int[] { 19, 12 }, unchecked(~Field.FieldFlags.fvVisiblePDF), Field.FieldFlags.fvNone);
                                    T1013.AndOrSFList(new int[] { 15, 18 }, Field.FieldFlags.fvEnabled, Field.FieldFlags.fvVisiblePDF);

                                    T1013.ClearStrings(new int[] { 15, 18 });
                                    break;
                                }
                        }   // end switch

                        //--Speciific Year--   T1/I-AZ801rev12.pdf (Page 5 of 6)
                        if (T1013.B[1] < 2 /*(Year = false) then */)
                        {
                            // When B[1] is below 2, the specific-year table is emptied. The group
                            // count is set to 10 so that the flag loop reaches ten rows, and then
                            // the table is cleared. T1013 value 3 is reset to 0, and S[14] gets
                            // "1" or "2" only if it is empty. When B[1] is 2 or more, the else
                            // branch keeps the rows and empties S[14].
                            client.T1013SpecificYear.GroupCount = 10;

                            //Reset modified visibility to default for opposing option
                            for (int i = 0; i < client.T1013SpecificYear.GroupCount; i++)
                            {
                                ((TSingleGroup)client.T1013SpecificYear[i]).AndOrRF(0, Field.FieldFlags.fvEnabled, Field.FieldFlags.fvVisiblePDF);
                                ((TSingleGroup)client.T1013SpecificYear[i]).AndOrSF(0, Field.FieldFlags.fvEnabled, Field.FieldFlags.fvVisiblePDF);
                            }

                            client.T1013SpecificYear.Clear();

                            // Value 3 is reset to 0 together with the cleared year rows.
                            Intuit.Tax.Engine.Util.StructUtil.InitializeValues(0, new Intuit.Tax.Engine.Util.StructUtil.TValueRef[] { Intuit.Tax.Engine.Util.StructUtil.ValueRef(T1013, 3) });

                            
                            //Reset modified visibility to default for opposing option
                            T1013.AndOrSF(14, unchecked(~Field.FieldFlags.fvVisiblePDF), Field.FieldFlags.fvNone);

                            //--UniversalPreparer--  T1/I-AZ801rev12.pdf (Page 5 of 6)
                            if (T1013.PeekS(14).Length == 0)
                            {
                                // Same fill-only-if-empty rule as the Prepared For field: "2" with
                                // the level-2 checkbox, otherwise "1".
                                if (IsLevel2Dictated == 1)
                                    T1013.S[14] = "2";
                                else
                                    T1013.S[14] = "1";
                            }
                        }
                        else
                        {
                            //Reset modified visibility to default for opposing option
                            client.T1013SpecificYear.GroupCount = 10;

                            // In this branch the ten rows are kept and only masked with
                            // ~fvVisiblePDF and fvNone, the pairing this method gives to the
                            // selected option's fields.
                            for (int i = 0; i < client.T1013SpecificYear.GroupCount; i++)
                            {
                                ((TSingleGroup)client.T1013SpecificYear[i]).AndOrRF(0, unchecked(~Field.FieldFlags.fvVisiblePDF), Field.FieldFlags.fvNone);
                                ((TSingleGroup)client.T1013SpecificYear[i]).AndOrSF(0, unchecked(~Field.FieldFlags.fvVisiblePDF), Field.FieldFlags.fvNone);
                            }

                            // S[14] is filled only by the other branch, so it is emptied here.
                            if (T1013.PeekS(14).Length > 0)
                                T1013.S[14] = "";
                        }
                    }
                    else
                        CalcT1013_ClearPart3(T1013, client.T1013SpecificYear);
                }
                else
                {
                    CalcT1013_ClearPart2(T1013);
                    CalcT1013_ClearPart3(T1013, client.T1013SpecificYear);

                    // Value 8 is reset along with both representative parts; the B[9] branch
                    // further down does the same.
                    Intuit.Tax.Engine.Util.StructUtil.InitializeValues(0, new Intuit.Tax.Engine.Util.StructUtil.TValueRef[] { Intuit.Tax.Engine.Util.StructUtil.ValueRef(T1013, 8) });
                }

                //--UniversalActions--  T1/I-AZ801rev12.pdf (Page 2 of 6) (Page 4 of 6)
                if (T1013.B[2] == (byte)1)
                    CalcT1013_ClearPart5(T1013);
                else
                    T1013.AndOrSFList(new int[] { 10, 20, 11, 27, 32, 28 }, unchecked(~Field.FieldFlags.fvVisiblePDF), Field.FieldFlags.fvNone);


                //--UniversalSignature and Date--  T1/I-AZ801rev12.pdf (Page 2 of 6) (Page 4 of 6)
                T1013.S[29] = client.T1.S[1].Trim() + " " + client.T1.S[2].Trim();
                // The signature name is T1's first and last name joined by a space, and value 5 is
                // copied from T1Info value 7. CalcT1013_ClearPart6 resets both, along with boolean
                // 11.
                T1013[5] = client.T1Info[7];
            }
            else
            {
                // With B[9] set, every part is cleared: the taxpayer fields, both representative
                // sections with the specific-year table, value 8, the action fields and the
                // signature fields.
                CalcT1013_ClearPart1(T1013);
                CalcT1013_ClearPart2(T1013);
                CalcT1013_ClearPart3(T1013, client.T1013SpecificYear);

                Intuit.Tax.Engine.Util.StructUtil.InitializeValues(0, new Intuit.Tax.Engine.Util.StructUtil.TValueRef[] { Intuit.Tax.Engine.Util.StructUtil.ValueRef(T1013, 8) });

                CalcT1013_ClearPart5(T1013);
                CalcT1013_ClearPart6(T1013);
            }
        }

        /// <summary>
        /// Fills booleans from the radio options only where a field's flags carry fvBlank, checking
        /// boolean 9, then 0, then 2. The order matters because the first block can set boolean 0
        /// through CalcT1013_SetAutorizationFromBlank before the second block reads it. Trace with
        /// fvBlank on booleans 9 and 0 and boolean 9 at 0: the first block sets 0 to 1 and sets 12
        /// or 13. The second block then zeroes 9 and calls the loader again only if 12 and 13 are
        /// both still 0.
        /// </summary>
        public static void CalcT1013_SetUpParts(TSingleGroup aT1013, int accessValue, int representativeTypeValue)
        {
            if ((aT1013.BF[9] & Field.FieldFlags.fvBlank) != 0)     //--Access Blank-->  T1/I-AZ801rev12.pdf (Page 5 of 6)
            {
                // When boolean 9 is set, booleans 0, 12, 13, 1 and 2 are zeroed, so no
                // representative or power choice remains beside it.
                if (aT1013.PeekB(9) > 0)
                {
                    //Ensure any manual changes on Access Blank page don't cause conflicts
                    Intuit.Tax.Engine.Util.StructUtil.InitializeBooleans(0, new Intuit.Tax.Engine.Util.StructUtil.TValueRef[] {
                        Intuit.Tax.Engine.Util.StructUtil.ValueRef(aT1013, 0), // 0
                        Intuit.Tax.Engine.Util.StructUtil.ValueRef(aT1013, 12),    // 1
                        Intuit.Tax.Engine.Util.StructUtil.ValueRef(aT1013, 13),    // 2
                        Intuit.Tax.Engine.Util.StructUtil.ValueRef(aT1013, 1),// 3
                        Intuit.Tax.Engine.Util.StructUtil.ValueRef(aT1013, 2),// 4
                    });
                }
                else
                {
                    //Load from Access Type/Represenative In section

                    CalcT1013_SetAutorizationFromBlank(aT1013, accessValue, representativeTypeValue);
                }
            }

            if ((aT1013.BF[0] & Field.FieldFlags.fvBlank) != 0)//--AccessType-->  T1/I-AZ801rev12.pdf (Page 5 of 6)
            {
                //--very important
                if (aT1013.PeekB(0) > 0)        //--Selected individual representative or representative firm-->
                {
                    // Choosing a representative clears boolean 9. The authorization is loaded from
                    // the radio options only when neither 12 nor 13 is already set, so an existing
                    // choice is kept.
                    Intuit.Tax.Engine.Util.StructUtil.InitializeBooleans(0, new Intuit.Tax.Engine.Util.StructUtil.TValueRef[] { Intuit.Tax.Engine.Util.StructUtil.ValueRef(aT1013, 9) });
                    if (aT1013.PeekB(12) == (byte)0 &&     // then
                        aT1013.PeekB(13) == (byte)0)
                        CalcT1013_SetAutorizationFromBlank(aT1013, accessValue, representativeTypeValue);
                }
                else //(T1F = false)                                                        --Selected none-->
                {
                    // With boolean 0 off, both representative choices are cleared, and boolean 9
                    // is set unless boolean 2 is set.
                    Intuit.Tax.Engine.Util.StructUtil.InitializeBooleans(0, new Intuit.Tax.Engine.Util.StructUtil.TValueRef[] { Intuit.Tax.Engine.Util.StructUtil.ValueRef(aT1013, 12), Intuit.Tax.Engine.Util.StructUtil.ValueRef(aT1013, 13) });

                    if (aT1013.PeekB(2) == (byte)0)                      //--Taxpayer hasn't selected power of attorney/Part A-->
                        Intuit.Tax.Engine.Util.StructUtil.InitializeBooleans(1, new Intuit.Tax.Engine.Util.StructUtil.TValueRef[] { Intuit.Tax.Engine.Util.StructUtil.ValueRef(aT1013, 9)});
                }
            }

            if ((aT1013.BF[2] & Field.FieldFlags.fvBlank) != 0)     //--PowerOfAttorney-->  T1/I-AZ801rev12.pdf (Page 5 of 6)
            {
                // Same rule seen from boolean 2: when neither boolean 2 nor boolean 0 is set,
                // boolean 9 becomes 1.
                if (aT1013.PeekB(2) == (byte)0 &&       //--Taxpayer hasn't selected power of attorney-->
                    aT1013.PeekB(0) == (byte)0)       //--Selected individual representative or representative firm-->
                    Intuit.Tax.Engine.Util.StructUtil.InitializeBooleans(1, new Intuit.Tax.Engine.Util.StructUtil.TValueRef[] { Intuit.Tax.Engine.Util.StructUtil.ValueRef(aT1013, 9) });
            }
        }

        /// <summary>
        /// Confirms for consistency that options are enabled and selected and that Fields and DictionaryItems are in sync
        /// </summary>
        public static void CalcT1013_ReconcileParts(T12012Client client)
        {
            TSingleGroup T1013 = client.T1013;

            // The representative radio is read again here. The tests below form an else-if chain,
            // so only the first of booleans 12, 13 and 1 whose flags carry fvBlank is reconciled.
            // After that, any of 12, 13 or 2 forces boolean 0 on and 9 off.
            int representative = client.GPFormSet.Get_GeneralOptionRadio(Intuit.Tax.Canada.T12012.Module.T12012Module.T1013RepresentativeKey);

            if ((T1013.BF[12] & Field.FieldFlags.fvBlank) != 0)         // T1F = true and ReprType = false
            {
                // When boolean 12 is set, 13 and 1 are cleared, so a representative type excludes
                // the firm choice. When it is clear, 13 becomes 1 for radio 0 or 1; otherwise 13
                // becomes 2 and 1 becomes 1.
                if (T1013.B[12] > 0)
                {
                    Intuit.Tax.Engine.Util.StructUtil.InitializeBooleans(0, new Intuit.Tax.Engine.Util.StructUtil.TValueRef[] { Intuit.Tax.Engine.Util.StructUtil.ValueRef(T1013, 13) });
                    Intuit.Tax.Engine.Util.StructUtil.InitializeBooleans(0, new Intuit.Tax.Engine.Util.StructUtil.TValueRef[] { Intuit.Tax.Engine.Util.StructUtil.ValueRef(T1013, 1) });
                }
                else if (representative == 0 || representative == 1)
                    Intuit.Tax.Engine.Util.StructUtil.InitializeBooleans(1, new Intuit.Tax.Engine.Util.StructUtil.TValueRef[] { Intuit.Tax.Engine.Util.StructUtil.ValueRef(T1013, 13 ) });
                else
                {
                    Intuit.Tax.Engine.Util.StructUtil.InitializeBooleans(2, new Intuit.Tax.Engine.Util.StructUtil.TValueRef[] { Intuit.Tax.Engine.Util.StructUtil.ValueRef(T1013, 13)});
                    Intuit.Tax.Engine.Util.StructUtil.InitializeBooleans(1, new Intuit.Tax.Engine.Util.StructUtil.TValueRef[] { Intuit.Tax.Engine.Util.StructUtil.ValueRef(T1013, 1 ) });
                }
            }
            else if ((T1013.BF[13] & Field.FieldFlags.fvBlank) != 0)    // T1F = false and ReprFirm = true
            {
                // When boolean 13 is set, 12 is cleared and 1 is turned on if it is off. When it
                // is clear, 12 becomes the radio value plus one (radio 2 gives type 3) and 1 is
                // turned off.
                if (T1013.B[13] > 0)
                {
                    Intuit.Tax.Engine.Util.StructUtil.InitializeBooleans(0, new Intuit.Tax.Engine.Util.StructUtil.TValueRef[] { Intuit.Tax.Engine.Util.StructUtil.ValueRef(T1013, 12) });

                    if (T1013.PeekB(1) == 0)
                        Intuit.Tax.Engine.Util.StructUtil.InitializeBooleans(1, new Intuit.Tax.Engine.Util.StructUtil.TValueRef[] { Intuit.Tax.Engine.Util.StructUtil.ValueRef(T1013, 1 ) });
                }
                else //(ReprFirm = false)
                {
                    Intuit.Tax.Engine.Util.StructUtil.InitializeBooleans(representative + 1, new Intuit.Tax.Engine.Util.StructUtil.TValueRef[] { Intuit.Tax.Engine.Util.StructUtil.ValueRef(T1013, 12) });

                    if (T1013.PeekB(1) > 0)
                        Intuit.Tax.Engine.Util.StructUtil.InitializeBooleans(0, new Intuit.Tax.Engine.Util.StructUtil.TValueRef[] { Intuit.Tax.Engine.Util.StructUtil.ValueRef(T1013, 1 ) });
                }
            }
            else if ((T1013.BF[1] & Field.FieldFlags.fvBlank) != 0)       // Power = true
            {
                // When boolean 1 is set, 12 is cleared and, if 13 is 0, 13 becomes 1 for radio 0
                // or 1 and 2 otherwise. When boolean 1 is clear, 13 is cleared and, if 12 is 0, 12
                // becomes the radio value plus one.
                if (T1013.PeekB(1) > 0)
                {
                    Intuit.Tax.Engine.Util.StructUtil.InitializeBooleans(0, new Intuit.Tax.Engine.Util.StructUtil.TValueRef[] { Intuit.Tax.Engine.Util.StructUtil.ValueRef(T1013, 12) });

                    if (T1013.PeekB(13) == 0)
                        if (representative == 0 || representative == 1)
                            Intuit.Tax.Engine.Util.StructUtil.InitializeBooleans(1, new Intuit.Tax.Engine.Util.StructUtil.TValueRef[] { Intuit.Tax.Engine.Util.StructUtil.ValueRef(T1013, 13) });
                        else
                            Intuit.Tax.Engine.Util.StructUtil.InitializeBooleans(2, new Intuit.Tax.Engine.Util.StructUtil.TValueRef[] { Intuit.Tax.Engine.Util.StructUtil.ValueRef(T1013, 13) });
                }
                else // (T1F = false)
                {
                    if (T1013.PeekB(13) > 0)
                        Intuit.Tax.Engine.Util.StructUtil.InitializeBooleans(0, new Intuit.Tax.Engine.Util.StructUtil.TValueRef[] { Intuit.Tax.Engine.Util.StructUtil.ValueRef(T1013, 13) });

                    if (T1013.PeekB(12) == 0)
                        Intuit.Tax.Engine.Util.StructUtil.InitializeBooleans(representative + 1, new Intuit.Tax.Engine.Util.StructUtil.TValueRef[] { Intuit.Tax.Engine.Util.StructUtil.ValueRef(T1013, 12) });
                }
            }

            // Trace: if 13 was set to 2 above and 0 is still off, 0 becomes 1 and 9 is cleared, so
            // CalcT1013 takes the fill path.
            if (T1013.PeekB(12) > 0 ||
                T1013.PeekB(13) > 0 ||
                T1013.PeekB(2) > 0)
            {
                if (T1013.PeekB(0) == 0)
                {
                    Intuit.Tax.Engine.Util.StructUtil.InitializeBooleans(1, new Intuit.Tax.Engine.Util.StructUtil.TValueRef[] { Intuit.Tax.Engine.Util.StructUtil.ValueRef(T1013, 0) });

                    if (T1013.PeekB(9) > 0)
                        Intuit.Tax.Engine.Util.StructUtil.InitializeBooleans(0, new Intuit.Tax.Engine.Util.StructUtil.TValueRef[] { Intuit.Tax.Engine.Util.StructUtil.ValueRef(T1013, 9) });
                }
            }
        }

        //--T1013Part1-->  T1/I-AZ801rev12.pdf (Page 2 of 6) (Page 3 of 6) (Page 4 of 6)
        public static void CalcT1013_ClearPart1(TSingleGroup aT1013)
        {
            // Clears the five taxpayer fields that CalcT1013 copies from T1 and T1Info.
            aT1013.ClearStrings(new int[] { 1, 22, 23, 21, 4 });
        }

        // [(Page 1 of 6) (Page 2 of 6) (Page 3 of 6) (Page 4 of 6)]
        public static void CalcT1013_ClearPart2(TSingleGroup aT1013)
        {
            // Covers fields 24, 9 and 25, written by the three representative-type cases, and the
            // Prepared For field. It uses ~fvNone with fvVisiblePDF, like every ClearPart method.
            // Fields 34 to 37 are not included.
            aT1013.AndOrSFList(new int[] { 24, 9, 25, TPF1YStringLengthMax }, ~Field.FieldFlags.fvNone, Field.FieldFlags.fvVisiblePDF);
            aT1013.ClearStrings(new int[] { 24, 9, 25, TPF1YStringLengthMax });
        }

        // [(Page 1 of 6) (Page 3 of 6) (Page 5 of 6)]
        public static void CalcT1013_ClearPart3(TSingleGroup aT1013, TExpandingGroup aT1013SpecificYear)
        {
            // Covers every string the firm section writes: the names, firm, phone, fax, field 12
            // and S[14]. The specific-year rows get the same flag pairing over their current count
            // before the table is cleared.
            aT1013.AndOrSFList(new int[] { 15, 18, 19, 17, 12, 8, 14 }, ~Field.FieldFlags.fvNone, Field.FieldFlags.fvVisiblePDF);
            aT1013.ClearStrings(new int[] { 15, 18, 19, 17, 12, 8, 14 });

            for (int i = 0; i < aT1013SpecificYear.GroupCount; i++)
            {
                ((TSingleGroup)aT1013SpecificYear[i]).AndOrRF(0, ~Field.FieldFlags.fvNone, Field.FieldFlags.fvVisiblePDF);
                ((TSingleGroup)aT1013SpecificYear[i]).AndOrSF(0, ~Field.FieldFlags.fvNone, Field.FieldFlags.fvVisiblePDF);
            }
            aT1013SpecificYear.Clear();
        }

        // [(Page 2 of 6) (Page 4 of 6)]
        public static void CalcT1013_ClearPart5(TSingleGroup aT1013)
        {
            // Runs when boolean 2 is 1 or when B[9] is set. Otherwise CalcT1013 only masks these
            // same six fields with ~fvVisiblePDF and fvNone and leaves their text.
            aT1013.AndOrSFList(new int[] { 10, 20, 11, 27, 32, 28 }, ~Field.FieldFlags.fvNone, Field.FieldFlags.fvVisiblePDF);
            aT1013.ClearStrings(new int[] { 10, 20, 11, 27, 32, 28 });
        }   // end procedure

        // [(Page 2 of 6) (Page 4 of 6)] Partly already done in the DictionaryItem.UpdateDocumentFooter
        public static void CalcT1013_ClearPart6(TSingleGroup aT1013)
        {
            // Undoes the signature step of CalcT1013 (field 29 and value 5) and also resets
            // boolean 11.
            aT1013.S[29] = "";
            Intuit.Tax.Engine.Util.StructUtil.InitializeBooleans(0, new Intuit.Tax.Engine.Util.StructUtil.TValueRef[] {
                Intuit.Tax.Engine.Util.StructUtil.ValueRef(aT1013, 11) });
            aT1013[5] = 0;
        }

        /// <summary>
        /// Sets boolean 0, then chooses the authorization from the radios. accessValue 0 sets 12 to
        /// representativeTypeValue + 1; for example, radio 1 gives case 2 in CalcT1013. Any other
        /// accessValue sets 13 to 1 for type radio 0 or 1 and to 2 for other values, and also sets
        /// boolean 1. The boolean that is not chosen keeps its previous value.
        /// </summary>
        public static void CalcT1013_SetAutorizationFromBlank(TSingleGroup aT1013, int accessValue, int representativeTypeValue)
        {
            Intuit.Tax.Engine.Util.StructUtil.InitializeBooleans(1, new Intuit.Tax.Engine.Util.StructUtil.TValueRef[] { Intuit.Tax.Engine.Util.StructUtil.ValueRef(aT1013, 0) });

            if (accessValue == 0)     //--RadioOptionIndividualRepresentativeAccess[0-A]-->  T1/I-AZ801rev12.pdf (Page 2 of 6)
                Intuit.Tax.Engine.Util.StructUtil.InitializeBooleans(representativeTypeValue + 1, new Intuit.Tax.Engine.Util.StructUtil.TValueRef[] { Intuit.Tax.Engine.Util.StructUtil.ValueRef(aT1013, 12) });
            else
            {
                if (representativeTypeValue == 0 || representativeTypeValue == 1)
                    Intuit.Tax.Engine.Util.StructUtil.InitializeBooleans(1, new Intuit.Tax.Engine.Util.StructUtil.TValueRef[] { Intuit.Tax.Engine.Util.StructUtil.ValueRef(aT1013, 13) });
                else
                    Intuit.Tax.Engine.Util.StructUtil.InitializeBooleans(2, new Intuit.Tax.Engine.Util.StructUtil.TValueRef[] { Intuit.Tax.Engine.Util.StructUtil.ValueRef(aT1013, 13) });

                Intuit.Tax.Engine.Util.StructUtil.InitializeBooleans(1, new Intuit.Tax.Engine.Util.StructUtil.TValueRef[] { Intuit.Tax.Engine.Util.StructUtil.ValueRef(aT1013, 1) });
            }
        }

        #endregion

        /// <summary>
        /// For each of the CopyCount copies, fills the header of T1Adj copy j from T1, T1Info and
        /// the preparer properties, then updates the matching T1AdjTable[j] row by row. Each row
        /// gets R[2] as the size of the difference between R[1] and R[3], and B[0] as 1 only when
        /// R[1] exceeds R[3]. For example, 800 and 500 give 300 and 1, 500 and 800 give 300 and 0,
        /// and equal values give 0 and 0.
        /// </summary>
        public static void CalcT1Adj(T12012Client client)
        {
            int i;
            int j;
            TSingleGroup T1A;
            TExpandingGroup T1ATable;
            // The language set is used to turn each row's line number into its description.
            ProFileTL.Language.IGPLanguageSet lang = client.GPLanguageSet;

            for (j = 0; j <= client.T1Adj.CopyCount - 1; j++)
            {
                T1A = client.T1Adj[j];
                T1ATable = client.T1AdjTable[j];
                T1A.S[1] = client.T1.S[10];
                T1A.S[3] = client.T1.S[1] + " " + client.T1.S[2].Trim();
                T1A.S[8] = client.T1Info.S[11];
                T1A.S[9] = client.T1Info.S[35];
                // StrNormalize is applied to the joined preparer name and firm, and to the joined
                // city, province and postal code. The address is copied unchanged.
                T1A.S[10] = StrUtil.StrNormalize (client.PreparerName + ", " + client.PreparerFirm);
                T1A.S[11] = client.PreparerAddress;
                T1A.S[12] = StrUtil.StrNormalize(client.PreparerCity + ", " + client.PreparerProvince + " " + client.PreparerPostalCode);
                T1A[2] = client.T1Info[7];
                for (i = T1ATable.GroupCount - 1; i >=0; i--)
                {
                    ((TSingleGroup)T1ATable[i]).R[2] = Math.Abs(((TSingleGroup)T1ATable[i]).R[1] - ((TSingleGroup)T1ATable[i]).R[3]);
                    if (((TSingleGroup)T1ATable[i]).R[1] <= ((TSingleGroup)T1ATable[i]).R[3])
                        ((TSingleGroup)T1ATable[i]).B[0] = 0;
                    else
                        ((TSingleGroup)T1ATable[i]).B[0] = 1;
                    // R[0] is cast to int and used as the line number. When FindLineInformation
                    // returns null, S[0] is emptied, so a row with an unknown line keeps no old
                    // description.
                    var line = lang.FindLineInformation(Intuit.Tax.Engine.Audit.TLineNumberHelper.LineNumber(0, (int)(((TSingleGroup)T1ATable[i]).R[0])), false);
                    if (line != null)((TSingleGroup)T1ATable[i]).S[0] = line.Description;
                    else
                        ((TSingleGroup)T1ATable[i]).S[0] = "";
                }
                // After the rows are updated, AddBlankLine receives the column lists {0, 1, 2},
                // {0} and {0}; new int[1] is a one-element array holding 0.
                T1ATable.AddBlankLine(new int[] { 0, 1, 2 }, new int[1], new int[1]);
            }

        }

        /// <summary>
        /// Fills the T5004 header from T1, T1Info and T1Calc, totals the table with SumSlips(3),
        /// keeps one empty row at the end of the table and renumbers the rows.
        /// </summary>
        public static void CalcT5004(T12012Client T1Return)
        {
            T1Return.T5004[0] = TaxConstants.TaxYear;
            // The name is in last, first order: T1 string 2, a comma, then string 1, passed
            // through StrNormalize.
            T1Return.T5004.S[1] = StrUtil.StrNormalize(T1Return.T1.S[2] + ", " + T1Return.T1.S[1]);
            // The address is built from T1Info strings 6, 8 and 9, T1Calc string 8 and the
            // formatted T1Info string 10.
            T1Return.T5004.S[2] = StrUtil.StrNormalize(T1Return.T1Info.S[6] + " " + T1Return.T1Calc.S[8] + ", " + T1Return.T1Info.S[8] + ", " + T1Return.T1Info.S[9] + " " + T1Return.T1Info.FormatS[(short)10]);
            T1Return.T5004.S[3] = T1Return.T1.S[10];
            // The total is taken before any row is added. A row is added only when the table has
            // rows and TableRowIsEmpty reports the last one as filled, so an empty table gets
            // none. Rows are then numbered from 1 in R[1]: three filled rows become four rows
            // numbered 1 to 4.
            T1Return.T5004[1] = T1Return.T5004Table.SumSlips(3);
            
            //Add a blank row when the last row is filled in
            if (T1Return.T5004Table.GroupCount > 0 &&!Intuit.Tax.Engine.Util.StructUtil.TableRowIsEmpty(T1Return.T5004Table, T1Return.T5004Table.GroupCount - 1, new int[] { 1, 2 }, new int[] { 1 }, new int[] { 2, 3 }))
                T1Return.T5004Table.GroupCount = T1Return.T5004Table.GroupCount + 1;

            //Reset line numbers
            for (int i = T1Return.T5004Table.GroupCount - 1; i >= 0; i--)
                ((TSingleGroup)T1Return.T5004Table[i]).R[1] = i + 1;
        }
    }
    #endregion
}
