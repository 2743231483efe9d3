/*
 * Fills the calculated values of three forms from the client's T1, T1Info, T1Calc and preparer
 * properties and from module options: the T1013 group, every copy of T1Adj with its table, and
 * T5004 with its slip table. CalcT1013 must call CalcT1013_SetUpParts before
 * CalcT1013_ReconcileParts, because reconciliation reads the selector entries (0, 9, 12, 13, 1, 2)
 * that setup may have just initialized. It then branches on those selectors, filling the sections
 * in use and emptying the others through the CalcT1013_ClearPart helpers. CalcT1Adj and CalcT5004
 * are independent of it: each derives its table columns row by row and ends by appending a blank
 * row.
 */
using System;
using Intuit.Tax.Canada.T12011.Module;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Engine.Audit;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.ProfileSupport.Util;
using ProFileTL;
using ProFileTL.Audit;
using ProFileTL.Client;
using ProFileTL.Field;
using ProFileTL.Language;
using ProFileTL.Module;

namespace Intuit.Tax.Canada.T12011.Client
{
    public partial class T12011Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2,
        IClientT1013Batch, IGPClientTP1XMLBuilder
    {
        #region CalcT1013

        /// <summary>
        /// Reads the authorization type, representative type and level 2 checkbox options once. It
        /// then settles the selectors and, when B[9] is zero, fills the sections chosen by B[0],
        /// B[12], B[13], B[1] and B[2]. When B[9] is nonzero it empties parts 1, 2, 3, 5 and 6
        /// instead.
        /// </summary>
        public static void CalcT1013(T12011Client client)
        {
            TSingleGroup form = client.T1013;
            int accessValue = client.GPFormSet.Get_GeneralOptionRadio(T12011Module.T1013AuthorizationTypeKey);
            int representativeTypeValue =
                client.GPFormSet.Get_GeneralOptionRadio(T12011Module.T1013RepresentativeKey);
            // The checkbox value is converted to a byte and compared with 1 later, so only exactly
            // 1 selects "2" as the default level for entries 26 and 14; any other value selects
            // "1".
            var useLevel2AuthorizationRule =
                Convert.ToByte(client.GPFormSet.Get_GeneralOptionCheckBox(T12011Module.T1013Level2AuthorizationKey));
            // Order matters: SetUpParts may initialize entries 0, 9, 12, 13 and 1 from the
            // options, and ReconcileParts then resolves 12, 13 and 1 against those updated values
            // before the branches below read them.
            CalcT1013_SetUpParts(form, accessValue, representativeTypeValue);
            CalcT1013_ReconcileParts(client);

            if (form.B[9] == 0) // show
            {
                // A null or empty source gives an empty string and anything else is trimmed;
                // entries 23, 21 and 4 are copied untrimmed.
                form.S[1] = !string.IsNullOrEmpty(client.T1.S[1]) ? client.T1.S[1].Trim() : string.Empty;
                form.S[22] = !string.IsNullOrEmpty(client.T1.S[2]) ? client.T1.S[2].Trim() : string.Empty;
                form.S[23] = client.T1Info.S[35];
                form.S[21] = client.T1Info.S[11];
                form.S[4] = client.T1.S[10];

                // B[0] gates parts 2 and 3 together; when it is zero both are cleared in the else
                // branch and entry 8 is initialized to 0.
                if (form.B[0] > 0)
                {
                    if (form.B[12] > 0)
                    {
                        // Each case fills one name entry (24, 9 or 25) from a global option and
                        // its companions (34 and 35, 36, or 37) from the preparer. It then hides,
                        // flags and empties the entries of the other two cases, so only one case's
                        // set stays filled. A positive value other than 1 to 3 changes none of
                        // these entries.
                        switch (form.B[12])
                        {
                            case 1:
                                // The option is read only when GlobalOptions is not null;
                                // otherwise this case's entries keep their content and flags, but
                                // the other cases' entries are still hidden and emptied below.
                                if (((IGPModule) client.GPFormSet).GlobalOptions != null)
                                {
                                    string planSponsor =
                                        ((IGPModule) client.GPFormSet).GlobalOptions.Option(OGlobalOptions.ogPlanSponsor).
                                            AsString;
                                    // An empty option leaves entry 24 as it was rather than
                                    // blanking it.
                                    if (!string.IsNullOrEmpty(planSponsor))
                                    {
                                        form.S[24] = planSponsor.Trim();
                                    }
                                    // Masking with ~_fclear and or-ing _fnone takes _fclear off
                                    // the entries this case keeps.
                                    form.AndOrSFList(new[] {24, 34, 35},
                                                     ~FieldFlags._fclear,
                                                     FieldFlags._fnone);
                                }

                                form.AndOrSFList(new[] {9, 25, 36, 37}, FieldFlags._fhide,
                                                 FieldFlags._fclear);
                                form.ClearStrings(new[] {9, 25, 36, 37});
                                form.S[34] = StrUtil.ExtractFirstName(client.PreparerName);
                                form.S[35] = StrUtil.ExtractLastName(client.PreparerName);
                                break;
                            case 2:
                                if (((IGPModule) client.GPFormSet).GlobalOptions != null)
                                {
                                    string insuranceCompany =
                                        ((IGPModule) client.GPFormSet).GlobalOptions.Option(
                                            OGlobalOptions.ogInsuranceCompany).AsString;
                                    // The extra Trim length test skips an option made only of
                                    // spaces, so whitespace never overwrites entry 9.
                                    if (!string.IsNullOrEmpty(insuranceCompany) &&
                                        insuranceCompany.Trim().Length > 0)
                                    {
                                        form.S[9] = StrUtil.DelphiSubstring(insuranceCompany, 1,
                                                                            insuranceCompany.Length).Trim();
                                    }
                                    form.AndOrSFList(new[] {9, 36}, ~FieldFlags._fclear,
                                                     FieldFlags._fnone);
                                }

                                form.AndOrSFList(new[] {24, 25, 34, 35, 37}, FieldFlags._fhide,
                                                 FieldFlags._fclear);
                                form.ClearStrings(new[] {24, 25, 34, 35, 37});
                                form.S[36] = client.PreparerFirm;
                                break;
                            case 3:
                                if (((IGPModule) client.GPFormSet).GlobalOptions != null)
                                {
                                    string investmentCompany =
                                        ((IGPModule) client.GPFormSet).GlobalOptions.Option(
                                            OGlobalOptions.ogInvestmentCompany).AsString;
                                    if (!string.IsNullOrEmpty(investmentCompany))
                                    {
                                        form.S[25] = investmentCompany.Trim();
                                    }
                                    form.AndOrSFList(new[] {25, 37}, ~FieldFlags._fclear,
                                                     FieldFlags._fnone);
                                }

                                form.AndOrSFList(new[] {24, 9, 34, 35, 36}, FieldFlags._fhide,
                                                 FieldFlags._fclear);
                                form.ClearStrings(new[] {24, 9, 34, 35, 36});
                                form.S[37] = client.PreparerFirm;
                                break;
                            default:
                                break;
                        }

                        // Entry 26 is made active for any positive B[12]. When it is blank it gets
                        // "2" under level 2 authorization and "1" otherwise; a value already there
                        // is kept.
                        form.AndOrSF(26, ~FieldFlags._fclear, FieldFlags._fnone);
                        if ((form.PeekS(26).Length == 0))
                        {
                            if ((useLevel2AuthorizationRule == 1)) // if level 2 authorization is true.
                            {
                                StructUtil.InitializeStrings("2", StructUtil.ValueRef(form, 26));
                            }
                            else // level 1
                            {
                                StructUtil.InitializeStrings("1", StructUtil.ValueRef(form, 26));
                            }
                        }
                    }
                    else
                    {
                        // B[12] zero means no part 2 choice, so entries 24, 9, 25 and 26 are
                        // flagged and emptied.
                        CalcT1013_ClearPart2(form);
                    }

                    if (form.B[13] > 0)
                    {
                        // Phone and fax are filled for any positive B[13]. Case 1 fills the
                        // preparer's first and last name into 15 and 18 and empties 19 and 12.
                        // Case 2 puts the firm in 19 and empties 15 and 18, so the two sets never
                        // stay filled together.
                        form.S[17] = client.PreparerPhone;
                        form.S[8] = client.PreparerFax;
                        form.AndOrSFList(new[] {17, 8}, ~FieldFlags._fclear, FieldFlags._fnone);

                        switch (form.B[13])
                        {
                            case 1:
                                form.S[15] = StrUtil.ExtractFirstName(client.PreparerName);
                                form.S[18] = StrUtil.ExtractLastName(client.PreparerName);
                                form.AndOrSFList(new[] {15, 18}, ~FieldFlags._fclear,
                                                 FieldFlags._fnone);
                                form.AndOrSFList(new[] {19, 12}, FieldFlags._fhide,
                                                 FieldFlags._fclear);
                                form.ClearStrings(new[] {19, 12});
                                break;
                            case 2:
                                form.S[19] = client.PreparerFirm;
                                form.AndOrSFList(new[] {19, 12}, ~FieldFlags._fclear,
                                                 FieldFlags._fnone);
                                form.AndOrSFList(new[] {15, 18}, FieldFlags._fhide,
                                                 FieldFlags._fclear);
                                form.ClearStrings(new[] {15, 18});
                                break;
                            default:
                                break;
                        }

                        // For any B[1] below 2, including 0, the specific-year rows are hidden,
                        // flagged and cleared, entry 3 is initialized to 0, and a blank entry 14
                        // gets a default level the same way entry 26 does.
                        if (form.B[1] < 2)
                        {
                            // The row count is forced to ten before the loop, so exactly ten rows
                            // are flagged whatever count the table held before.
                            client.T1013SpecificYear.GroupCount = 10;
                            for (int i = 0; i < client.T1013SpecificYear.GroupCount; i++)
                            {
                                ((TSingleGroup) client.T1013SpecificYear[i]).AndOrRF(0, FieldFlags._fhide,
                                                                                     FieldFlags._fclear);
                                ((TSingleGroup) client.T1013SpecificYear[i]).AndOrSF(0, FieldFlags._fhide,
                                                                                     FieldFlags._fclear);
                            }
                            ((TPrimativeGroup) client.T1013SpecificYear).Clear();

                            StructUtil.InitializeValues(0.0M,
                                                        StructUtil.ValueRef(form, 3));
                            form.AndOrSF(14, ~FieldFlags._fclear, FieldFlags._fnone);
                            if ((form.PeekS(14).Length == 0))
                            {
                                if ((useLevel2AuthorizationRule == 1)) // if level 2 authorization is true.
                                {
                                    form.S[14] = "2";
                                }
                                else // level 1
                                {
                                    form.S[14] = "1";
                                }
                            }
                        }
                        else
                        {
                            // At 2 or above, the same ten rows are made active again without
                            // clearing their content, and entry 14 is emptied because the default
                            // level only applies below 2.
                            client.T1013SpecificYear.GroupCount = 10;
                            for (int i = 0; i < client.T1013SpecificYear.GroupCount; i++)
                            {
                                ((TSingleGroup) client.T1013SpecificYear[i]).AndOrRF(0, ~FieldFlags._fclear,
                                                                                     FieldFlags._fnone);
                                ((TSingleGroup) client.T1013SpecificYear[i]).AndOrSF(0, ~FieldFlags._fclear,
                                                                                     FieldFlags._fnone);
                            }
                            if ((form.PeekS(14).Length > 0))
                            {
                                form.S[14] = "";
                            }
                        }
                    }
                    else
                    {
                        // No part 3 choice: part 3 entries and every specific-year row are flagged
                        // and emptied.
                        CalcT1013_ClearPart3(form, client.T1013SpecificYear);
                    }
                }
                else
                {
                    CalcT1013_ClearPart2(form);
                    CalcT1013_ClearPart3(form, client.T1013SpecificYear);
                    StructUtil.InitializeValues(0.0M,
                                                StructUtil.ValueRef(form, 8));
                }

                // Only a B[2] of exactly 1 clears part 5; any other value, including 0, keeps
                // entries 10, 20, 11, 27, 32 and 28 active.
                if (form.B[2] == 1)
                {
                    CalcT1013_ClearPart5(form);
                }
                else
                {
                    form.AndOrSFList(new[] {10, 20, 11, 27, 32, 28}, ~FieldFlags._fclear,
                                     FieldFlags._fnone);
                }

                // Entry 29 joins the trimmed first and last values with one space; entry 5 copies
                // the numeric value at index 7 of T1Info.
                form.S[29] = client.T1.S[1].Trim() + " " + client.T1.S[2].Trim();
                form[5] = client.T1Info[7];
            }
            else
            {
                // A nonzero B[9] empties every part in one pass, including the part 1 identity
                // strings and the part 6 values set at the end of the other branch.
                CalcT1013_ClearPart1(form);
                CalcT1013_ClearPart2(form);
                CalcT1013_ClearPart3(form, client.T1013SpecificYear);
                StructUtil.InitializeValues(0.0M,
                                            StructUtil.ValueRef(form, 8));
                CalcT1013_ClearPart5(form);
                CalcT1013_ClearPart6(form);
            }
        }

        /// <summary>
        /// Each block runs only when its entry has _fcalcshow set in BF. A nonzero B[9] initializes
        /// 0, 12, 13, 1 and 2 to 0. A nonzero B[0] resets 9 and applies option defaults when 12 and
        /// 13 are both blank. B[0] and B[2] both zero put 1 in 9. The blocks run in sequence, so a
        /// later block sees what an earlier one initialized.
        /// </summary>
        public static void CalcT1013_SetUpParts(TSingleGroup aT1013,
                                                int accessValue,
                                                int representativeTypeValue)
        {
            // set up and/or logic
            if ((aT1013.BF[9] & FieldFlags._fcalcshow) != 0)
            {
                if (aT1013.PeekB(9) > 0)
                {
                    StructUtil.InitializeBooleans(0,
                                                  StructUtil.ValueRef(aT1013, 0),
                                                  StructUtil.ValueRef(aT1013, 12),
                                                  StructUtil.ValueRef(aT1013, 13),
                                                  StructUtil.ValueRef(aT1013, 1),
                                                  StructUtil.ValueRef(aT1013, 2));
                }
                else
                {
                    // B[9] zero: authorization defaults come from the options through
                    // SetAutorizationFromBlank, which also initializes B[0] to 1.
                    CalcT1013_SetAutorizationFromBlank(aT1013, accessValue, representativeTypeValue);
                }
            }
            if ((aT1013.BF[0] & FieldFlags._fcalcshow) != 0)
            {
                if (aT1013.PeekB(0) > 0)
                {
                    StructUtil.InitializeBooleans(0,
                                                  StructUtil.ValueRef(aT1013, 9));
                    // Defaults are applied only when neither 12 nor 13 holds a value, so an
                    // existing choice in either is kept.
                    if (aT1013.PeekB(12) == 0 && aT1013.PeekB(13) == 0)
                    {
                        CalcT1013_SetAutorizationFromBlank(aT1013, accessValue, representativeTypeValue);
                    }
                }
                else
                {
                    StructUtil.InitializeBooleans(0,
                                                  StructUtil.ValueRef(aT1013, 12),
                                                  StructUtil.ValueRef(aT1013, 13));
                    // With B[0] zero and B[2] also zero nothing is authorized, so entry 9 is
                    // initialized to 1.
                    if (aT1013.PeekB(2) == 0)
                    {
                        StructUtil.InitializeBooleans(1,
                                                      StructUtil.ValueRef(aT1013, 9));
                    }
                }
            }
            if ((aT1013.BF[2] & FieldFlags._fcalcshow) != 0)
            {
                if (aT1013.PeekB(2) == 0 && aT1013.PeekB(0) == 0)
                {
                    StructUtil.InitializeBooleans(1,
                                                  StructUtil.ValueRef(aT1013, 9));
                }
            }
        }

        /// <summary>
        /// Only the first of BF[12], BF[13] and BF[1] with _fcalcshow set, tested in that order,
        /// drives the reconciliation, so at most one of the three blocks runs per call. The
        /// representative option is read here again rather than passed in. Afterwards, any positive
        /// 12, 13 or 2 with a zero B[0] sets B[0] to 1 and resets 9.
        /// </summary>
        public static void CalcT1013_ReconcileParts(T12011Client client)
        {
            TSingleGroup t1013 = client.T1013;
            int representativeTypeValue =
                client.GPFormSet.Get_GeneralOptionRadio(T12011Module.T1013RepresentativeKey);

            if ((t1013.BF[12] & FieldFlags._fcalcshow) != 0)
            {
                // A positive 12 resets 13 and 1. Otherwise representative option 0 or 1 gives 1
                // for 13, and any other option gives 2 for 13 plus 1 for entry 1.
                if ((t1013.B[12] > 0))
                {
                    StructUtil.InitializeBooleans(0, StructUtil.ValueRef(t1013, 13));
                    StructUtil.InitializeBooleans(0, StructUtil.ValueRef(t1013, 1));
                }
                else if ((representativeTypeValue == 0) || (representativeTypeValue == 1))
                {
                    StructUtil.InitializeBooleans(1, StructUtil.ValueRef(t1013, 13));
                }
                else
                {
                    StructUtil.InitializeBooleans(2, StructUtil.ValueRef(t1013, 13));
                    StructUtil.InitializeBooleans(1, StructUtil.ValueRef(t1013, 1));
                }
            }
            else if ((t1013.BF[13] & FieldFlags._fcalcshow) != 0)
            {
                // A positive 13 resets 12, and entry 1 is initialized to 1 only when it is zero,
                // so a value already in 1 stays.
                if ((t1013.B[13] > 0))
                {
                    StructUtil.InitializeBooleans(0, StructUtil.ValueRef(t1013, 12));
                    if ((t1013.PeekB(1) == 0))
                    {
                        StructUtil.InitializeBooleans(1, StructUtil.ValueRef(t1013, 1));
                    }
                }
                else
                {
                    // Zero 13 falls back to part 2: the representative option plus one goes to 12,
                    // e.g. option 1 gives 2, and a set entry 1 is reset.
                    StructUtil.InitializeBooleans(representativeTypeValue + 1,
                                                  StructUtil.ValueRef(t1013, 12));
                    if ((t1013.PeekB(1) > 0))
                    {
                        StructUtil.InitializeBooleans(0, StructUtil.ValueRef(t1013, 1));
                    }
                }
            }
            else if ((t1013.BF[1] & FieldFlags._fcalcshow) != 0)
            {
                // A positive 1 resets 12, and a blank 13 gets 1 for representative options 0 and 1
                // and 2 otherwise. A zero 1 resets 13 and fills a blank 12 with the option plus
                // one.
                if ((t1013.PeekB(1) > 0))
                {
                    StructUtil.InitializeBooleans(0, StructUtil.ValueRef(t1013, 12));
                    if (t1013.PeekB(13) == 0)
                    {
                        if ((representativeTypeValue == 0) || (representativeTypeValue == 1))
                        {
                            StructUtil.InitializeBooleans(1, StructUtil.ValueRef(t1013, 13));
                        }
                        else
                        {
                            StructUtil.InitializeBooleans(2, StructUtil.ValueRef(t1013, 13));
                        }
                    }
                }
                else
                {
                    if ((t1013.PeekB(13) > 0))
                    {
                        StructUtil.InitializeBooleans(0, StructUtil.ValueRef(t1013, 13));
                    }

                    if (t1013.PeekB(12) == 0)
                    {
                        StructUtil.InitializeBooleans(representativeTypeValue + 1,
                                                      StructUtil.ValueRef(t1013, 12));
                    }
                }
            }
            // A positive 12, 13 or 2 implies an authorization, so a zero B[0] is initialized to 1
            // and a set 9 is reset to 0 in the same step.
            if ((t1013.PeekB(12) > 0) || (t1013.PeekB(13) > 0) || (t1013.PeekB(2) > 0))
            {
                if ((t1013.PeekB(0) == 0))
                {
                    StructUtil.InitializeBooleans(1, StructUtil.ValueRef(t1013, 0));
                    if ((t1013.PeekB(9) > 0))
                    {
                        StructUtil.InitializeBooleans(0, StructUtil.ValueRef(t1013, 9));
                    }
                }
            }
        }

        /// <summary>
        /// Only the strings are emptied here; the flags of these entries are left unchanged.
        /// </summary>
        public static void CalcT1013_ClearPart1(TSingleGroup aT1013)
        {
            aT1013.ClearStrings(new[] {1, 22, 23, 21, 4});
        }

        /// <summary>
        /// The flags are masked with ~_fnone and or-ed with _fclear before the four strings are
        /// emptied; no hide flag is added here.
        /// </summary>
        public static void CalcT1013_ClearPart2(TSingleGroup aT1013)
        {
            aT1013.AndOrSFList(new[] {24, 9, 25, 26}, ~FieldFlags._fnone,
                               FieldFlags._fclear);
            aT1013.ClearStrings(new[] {24, 9, 25, 26});
        }

        /// <summary>
        /// The flags of the part 3 entries and of column 0 in each row are updated up to the
        /// table's current GroupCount before the table is cleared. Unlike the branch in CalcT1013,
        /// the count is not reset to ten first.
        /// </summary>
        public static void CalcT1013_ClearPart3(TSingleGroup aT1013,
                                                TExpandingGroup aT1013SpecificYear)
        {
            aT1013.AndOrSFList(new[] {15, 18, 19, 17, 12, 8, 14}, ~FieldFlags._fnone,
                               FieldFlags._fclear);
            aT1013.ClearStrings(new[] {15, 18, 19, 17, 12, 8, 14});
            for (int i = 0; i < aT1013SpecificYear.GroupCount; i++)
            {
                ((TSingleGroup) aT1013SpecificYear[i]).AndOrRF(0, ~FieldFlags._fnone,
                                                               FieldFlags._fclear);
                ((TSingleGroup) aT1013SpecificYear[i]).AndOrSF(0, ~FieldFlags._fnone,
                                                               FieldFlags._fclear);
            }
            ((TPrimativeGroup) aT1013SpecificYear).Clear();
        }

        public static void CalcT1013_ClearPart5(TSingleGroup aT1013)
        {
            aT1013.AndOrSFList(new[] {10, 20, 11, 27, 32, 28}, ~FieldFlags._fnone,
                               FieldFlags._fclear);
            aT1013.ClearStrings(new[] {10, 20, 11, 27, 32, 28});
        }

        /// <summary>
        /// Resets the values the show branch of CalcT1013 fills at its end: entry 29 becomes empty,
        /// entry 5 becomes 0.0, and index 11 is initialized to 0.
        /// </summary>
        public static void CalcT1013_ClearPart6(TSingleGroup aT1013)
        {
            aT1013.S[29] = "";
            StructUtil.InitializeBooleans(0, StructUtil.ValueRef(aT1013, 11));
            aT1013[5] = 0.0M;
        }

        /// <summary>
        /// Entry 0 is always initialized to 1. An accessValue of 0 picks part 2, giving entry 12
        /// the representative option plus one (option 0 gives 1, option 2 gives 3). Any other
        /// accessValue picks part 3, giving 13 the value 1 for options 0 and 1 and 2 otherwise,
        /// plus 1 for entry 1.
        /// </summary>
        public static void CalcT1013_SetAutorizationFromBlank(TSingleGroup aT1013,
                                                              int accessValue,
                                                              int representativeTypeValue)
        {
            StructUtil.InitializeBooleans(1, StructUtil.ValueRef(aT1013, 0));

            if (accessValue == 0)
            {
                StructUtil.InitializeBooleans(representativeTypeValue + 1,
                                              StructUtil.ValueRef(aT1013, 12));
            }
            else
            {
                if (representativeTypeValue == 0 || representativeTypeValue == 1)
                {
                    StructUtil.InitializeBooleans(1, StructUtil.ValueRef(aT1013, 13));
                }
                else
                {
                    StructUtil.InitializeBooleans(2, StructUtil.ValueRef(aT1013, 13));
                }
                StructUtil.InitializeBooleans(1, StructUtil.ValueRef(aT1013, 1));
            }
        }

        #endregion

        #region CalcT1Adj

        /// <summary>
        /// Walks every copy of T1Adj and uses the same copy index into T1AdjTable. With a CopyCount
        /// of 0, lastCopy is -1 and the loop body never runs.
        /// </summary>
        public static void CalcT1Adj(T12011Client client)
        {
            int i;
            TSingleGroup group;
            TExpandingGroup group2;
            IGPLanguageSet set = client.GPLanguageSet;

            int lastCopy = ((TMultiForm) client.T1Adj).CopyCount - 1;
            for (int index = 0; index <= lastCopy; index++)
            {
                group = client.T1Adj[index];
                group2 = client.T1AdjTable[index];

                // Header values are copied again on every call; entry 3 trims only the second name
                // part, not the first.
                group.S[1] = client.T1.S[10];
                group.S[3] = client.T1.S[1] + " " + client.T1.S[2].Trim();
                group.S[8] = client.T1Info.S[11];
                group.S[9] = client.T1Info.S[35];
                // Both separators are joined before StrNormalize runs, so the normalization sees
                // them even when a preparer part is empty.
                group.S[10] = StrUtil.StrNormalize(client.PreparerName + ", " + client.PreparerFirm);
                group.S[11] = client.PreparerAddress;
                group.S[12] =
                    StrUtil.StrNormalize(client.PreparerCity + ", " + client.PreparerProvince + " " +
                                         client.PreparerPostalCode);
                group[2] = client.T1Info[7];
                // Column 2 gets the absolute difference of columns 1 and 3, e.g. 100 and 250 give
                // 150 with B[0] 0 because 100 <= 250, while 300 and 250 give 50 with B[0] 1. Equal
                // values give 0 and B[0] 0.
                for (i = group2.GroupCount - 1; i >= 0; i--)
                {
                    ((TSingleGroup) group2[i]).R[2] = Math.Abs(((TSingleGroup) group2[i]).R[1] -
                                                               ((TSingleGroup) group2[i]).R[3]);
                    if (((TSingleGroup) group2[i]).R[1] <= ((TSingleGroup) group2[i]).R[3])
                    {
                        ((TSingleGroup) group2[i]).B[0] = 0;
                    }
                    else
                    {
                        ((TSingleGroup) group2[i]).B[0] = 1;
                    }
                    // Column 0 is cast to int, dropping any fraction, to build a line number for
                    // the dictionary lookup. A match gives the row's text its description, and no
                    // match empties it.
                    IFieldDictionaryItem item = set.FindLineInformation(
                        (ILineNumber) TLineNumberHelper.LineNumber(0,
                                                     (int) ((TSingleGroup) group2[i]).R[0]), false);
                    if (item != null)
                    {
                        ((TSingleGroup) group2[i]).S[0] = item.Description;
                    }
                    else
                    {
                        ((TSingleGroup) group2[i]).S[0] = "";
                    }
                }
                // Runs once per copy after all rows are updated, with columns 0, 1 and 2 and two
                // one-element zero arrays.
                group2.AddBlankLine(new[] {0, 1, 2}, new int[1], new int[1]);
            }
        }

        #endregion

        #region CalcT5004

        /// <summary>
        /// Fills the T5004 header from the return and totals the slips, then appends a row and
        /// renumbers the table.
        /// </summary>
        public static void CalcT5004(T12011Client T1Return)
        {
            T1Return.T5004[0] = TaxConstants.TaxYear;
            // The name is joined as second part, comma, first part; the address joins T1Info and
            // T1Calc pieces, then normalizes the whole string.
            T1Return.T5004.S[1] = StrUtil.StrNormalize(T1Return.T1.S[2] + ", " + T1Return.T1.S[1]);
            T1Return.T5004.S[2] = StrUtil.StrNormalize(T1Return.T1Info.S[6] + " " + T1Return.T1Calc.S[8] + ", " +
                                                       T1Return.T1Info.S[8] + ", " + T1Return.T1Info.S[9] + " " +
                                                       T1Return.T1Info.FormatS[10]);
            T1Return.T5004.S[3] = T1Return.T1.S[10];
            // The SumSlips(3) total is taken before any row is appended.
            T1Return.T5004[1] = T1Return.T5004Table.SumSlips(3);
            // A row is appended only when the table has rows and its last row is not empty for the
            // given column sets. An empty table gains none, and a trailing blank row stops
            // repeated runs from adding more.
            if (((T1Return.T5004Table.GroupCount > 0) &&
                 !StructUtil.TableRowIsEmpty(T1Return.T5004Table, T1Return.T5004Table.GroupCount - 1,
                                             new[] {1, 2},
                                             new[] {1},
                                             new[] {2, 3})))
            {
                // The appended row is numbered as well by the loop below, e.g. two filled rows
                // become three rows numbered 1, 2 and 3.
                T1Return.T5004Table.GroupCount = T1Return.T5004Table.GroupCount + 1;
            }

            // loop through all the t5004 table slips to set up the slip index field
            for (int row = T1Return.T5004Table.GroupCount - 1; row >= 0; row--)
            {
                ((TSingleGroup) T1Return.T5004Table[row]).R[1] = row + 1;
            }
        }

        #endregion
    }
}
