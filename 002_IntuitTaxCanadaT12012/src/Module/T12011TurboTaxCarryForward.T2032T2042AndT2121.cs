/*
 * Reads prior-year carry-forward fields through _adapter for up to four copies each of the T2032,
 * T2042 and T2121 source forms, and writes each copy that qualifies into a new long-dated copy of
 * the matching group set of a T12012Client. Each loader follows the same path: skip copies already
 * claimed on a joint return, test a marker item and a few data fields, add a group, fill dates,
 * names and identifiers, then hand off to GetPartnerInfotoLink, LoadCcaTable,
 * LoadAutoBusinessLease and a per-form DoCommon helper. The int[] passed in is shared state: each
 * loaded copy x records its partner-link result at index x, and a joint-return call skips every x
 * that appears as a value there. A running ccaCount picks the CCA group for each loaded copy.
 * DoT776Cca separately packs positive T776 class amounts into consecutive rows of one CCA class
 * group.
 */
using System;
using System.Linq;

using ProFileTL.Field;

using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.ProfileSupport.Misc;
using Intuit.Tax.Engine.Client;
using Intuit.Tax.Engine.Group;

using Intuit.Tax.Canada.T12012.Client;
using Intuit.Tax.Canada.T12011.CarryForward.TurboTax;
using Intuit.Tax.Canada.T1.Module;
using Intuit.Tax.Canada.T1.Util;

namespace Intuit.Tax.Canada.T12012.Module
{
    public partial class T12011TurboTaxCarryForward : TT1CarryForwardModule
    {
        /// <summary>
        /// load Form T2032
        /// </summary>
        internal void LoadT2032(T12012Client t1Client, T12012Client t1Spouse, int retType, int[] aFoundFormArray)
        {
            // The three arrays are parallel and indexed by the copy number x from 0 to 3, so copy
            // x reads its start form and, under TP1License, its x-th TP80 and TP801 forms.
            string[] ccStartFormForX = new string[] { "T2032_FROM", "T2032x2_FROM", "T2032x3_FROM", "T2032x4_FROM" };
            string[] ccT1130FormForX = new string[] { "TP80x9", "TP80x10", "TP80x11", "TP80x12" };
            string[] ccT1139PFormForX = new string[] { "TP801x9", "TP801x10", "TP801x11", "TP801x12" };

            // ccaCount picks which T2125CCAClass, T2125CCAAsset and TP_80 copy receives the CCA
            // data of the next loaded form; it rises by one only when a copy is actually created.
            int ccaCount;
            TSingleGroup tSpouseGE;
            int year = 0, month = 0, day = 0;

            // Starts past the spouse's existing T2125 copies only when GetPinfoNum returns 2, the
            // return is joint and _widowed is false; in every other case it starts at 0.
            if ((this._adapter.GetPinfoNum() == 2) && (retType == (int)ReturnType.joint) && !this._widowed)
            {
                ccaCount = t1Spouse.T2125.CopyCount;
            }
            else
            {
                ccaCount = 0;
            }

            for (int x = 0; x < ccStartFormForX.Length; ++x)
            {
                // On a joint return, copies whose index the earlier pass stored as a partner-link
                // result in aFoundFormArray are treated as already loaded and are skipped.
                if (retType == (int)ReturnType.joint)
                {
                    for (int y = 0; y < aFoundFormArray.Length; ++y)
                    {
                        // Each match moves x forward by one and restarts the scan, so every
                        // claimed copy is skipped whatever the order of the claims. The bound
                        // check below stops an index past the array.
                        if (aFoundFormArray[y] == x)
                        {
                            ++x;
                            y = -1;
                        }
                    }
                }

                // Skipping can push x past the last copy; returning here ends the whole method, so
                // no later copies are examined.
                if (x >= ccStartFormForX.Length)
                {
                    return;
                }
                string startingForm = ccStartFormForX[x];
                // GetFormName maps the fixed key to the adapter's form name, and GetFormFieldName
                // gives that form's field prefix, used for the _TO, _NAME, _COM and _ADDR1 fields
                // that differ per copy; other fields use fixed T2032_ names.
                String OS_START_FORM = this._adapter.GetFormName(startingForm);
                string startingName = this._adapter.GetFormFieldName(OS_START_FORM);

                string T1130FormName;
                string T1139PFormName;
                // Without TP1License the TP80 form names become the string "0", which is what
                // LoadCcaTable and LoadT2032DoCommon receive below.
                if (t1Client.TP1License)
                {
                    T1130FormName = ccT1130FormForX[x];
                    T1139PFormName = ccT1139PFormForX[x];
                }
                else
                {
                    T1130FormName = "0";
                    T1139PFormName = "0";
                }

                // A copy is loaded only when its T2032_YES item rounds to 0; any other value skips
                // the copy and nothing is written for it.
                if (Math.Round(this._adapter.GetGeneralTurboTaxItem(retType, OS_START_FORM, "T2032_YES", out _)) == 0M)
                {
                    // The copy must also carry some data: non-empty T2032_INDID text, or a
                    // non-zero T2032_8124 or T2032_D value after Convert.ToInt32.
                    if (!String.IsNullOrEmpty(this._adapter.GetFieldText(retType, OS_START_FORM, "T2032_INDID")) || Convert.ToInt32(this._adapter.GetFieldValue(retType, OS_START_FORM, "T2032_8124")) != 0 || Convert.ToInt32(this._adapter.GetFieldValue(retType, OS_START_FORM, "T2032_D")) != 0)
                    {
                        // AddCombination adds a new long-dated copy and returns its index; the
                        // CopyNo of that copy then indexes the parallel T2125Client and
                        // T2125Owners groups so all three describe the same business.
                        TSingleGroup tClientGE = t1Client.T2125[t1Client.T2125.AddCombination(FieldFlags.fLongDated)];
                        int nGECopyNo = tClientGE.CopyNo;
                        TSingleGroup tClientGE2 = t1Client.T2125Client[nGECopyNo];
                        TExpandingGroup etClientGE = t1Client.T2125Owners[nGECopyNo];

                        // The new fiscal period starts the day after last year's end and lasts the
                        // days in the tax year. For example, an end of Dec 31 gives Jan 1 to Dec 31
                        // of the next year.
                        TDateTime fiscalEnd = (TDateTime)this._adapter.GetGeneralTurboTaxItem(retType, OS_START_FORM, startingName + "_TO", out _);
                        if (fiscalEnd > 0)
                        {
                            TDateTime.DecodeDate(fiscalEnd, ref year, ref month, ref day);
                            // Flag 1 is 0 when the prior year ended on December 31 and 1 for any
                            // other year end; when fiscalEnd is not positive neither the flag nor
                            // the two dates are set.
                            if ((month == 12) && (day == 31))
                            {
                                tClientGE.SetB(1, (byte)0);
                            }
                            else
                            {
                                tClientGE.SetB(1, (byte)1);
                            }
                            tClientGE[1] = fiscalEnd + 1;
                            tClientGE[2] = fiscalEnd + TaxYearConstants.CurrentYearTaxConstants.DaysInYear;
                        }
                        tClientGE.B[4] = (byte)1;
                        tClientGE.SetS(3, this._adapter.GetFieldText(retType, OS_START_FORM, startingName + "_NAME"));
                        tClientGE.SetS(4, this._adapter.GetFieldText(retType, OS_START_FORM, startingName + "_COM"));
                        tClientGE.SetS(5, this._adapter.GetFieldText(retType, OS_START_FORM, startingName + "_ADDR1"));
                        tClientGE.SetS(6, this._adapter.GetFieldText(retType, OS_START_FORM, "T2032_INDID"));
                        tClientGE.SetS(7, this._adapter.GetFieldText(retType, OS_START_FORM, "T2032_ADDR2"));
                        // The province text is converted to its abbreviation and the postal code
                        // has spaces and hyphens removed before storing.
                        tClientGE.SetS(10, T1TaxUtil.T1Post2001ProvinceToProvinceAbbrev(this._adapter.GetFieldText(retType, OS_START_FORM, "T2032_ADDR3")));
                        tClientGE.SetS(8, StrUtil.StripSpacesAndHyphens(this._adapter.GetFieldText(retType, OS_START_FORM, "T2032_POST")));
                        String partValue = this._adapter.GetFieldText(retType, OS_START_FORM, "T2032_PARTID");
                        // A partnership id beginning with h or H is stored without that first
                        // letter, for example "h123" becomes "123" and a lone "h" becomes an empty
                        // string.
                        if (!String.IsNullOrEmpty(partValue) && ((partValue[0] == 'h') || (partValue[0] == 'H')))
                        {
                            if (partValue.Length > 1)
                            {
                                tClientGE.SetS(9, partValue.Substring(1));
                            }
                            else
                            {
                                tClientGE.SetS(9, String.Empty);
                            }
                        }
                        else
                        {
                            // Any other id, including an empty one, is stored unchanged after
                            // string field 9 is marked with fNoStoreField through an all-bits
                            // mask.
                            tClientGE.AndOrSF(9, (FieldFlags)(-1), FieldFlags.fNoStoreField);
                            tClientGE.SetS(9, partValue);
                        }
                        tClientGE.SetS(11, this._adapter.GetFieldText(retType, OS_START_FORM, "T2032_TAXID"));
                        tClientGE.SetS(12, this._adapter.GetFieldText(retType, OS_START_FORM, "T2032_BUSID"));

                        tClientGE.SetR(71, Convert.ToDecimal(this._adapter.GetFieldValue(retType, OS_START_FORM, "T2032_INPROG1")));

                        // Six owner rows are allocated; row 0 gets 100 minus the five partner
                        // shares, so shares of 30, 20, 0, 0 and 0 leave 50 for the client.
                        etClientGE.GroupCount = 6;
                        etClientGE[0].R[0] = 100 -
                      (Convert.ToDecimal(this._adapter.GetFieldValue(retType, OS_START_FORM, "T2032_PARTNER1T_2")) +
                      Convert.ToDecimal(this._adapter.GetFieldValue(retType, OS_START_FORM, "T2032_PARTNER2T_2")) +
                      Convert.ToDecimal(this._adapter.GetFieldValue(retType, OS_START_FORM, "T2032_PARTNER3T_2")) +
                      Convert.ToDecimal(this._adapter.GetFieldValue(retType, OS_START_FORM, "T2032_PARTNER4T_2")) +
                      Convert.ToDecimal(this._adapter.GetFieldValue(retType, OS_START_FORM, "T2032_PARTNER5T_2")));

                        // The link result is stored at index x so a later joint-return call can
                        // skip the copy it names; a negative result matches no copy index and
                        // blocks nothing.
                        int found = this.GetPartnerInfotoLink(t1Client.T2125Owners[nGECopyNo], ccStartFormForX, (int)retType, x, false);
                        aFoundFormArray[x] = found;
                        // Link descriptions number copies from 1, so copy number 0 gives
                        // "T2125#1".
                        string linkDesc = String.Format("T2125#{0}", nGECopyNo + 1);
                        // The CCA table for this copy goes into the ccaCount-th class and asset
                        // groups, not into the group with the new copy number.
                        LoadCcaTable(t1Client, retType, t1Client.T2125CCAClass[ccaCount], t1Client.T2125CCAAsset[ccaCount], OS_START_FORM, T1130FormName, linkDesc);

                        this.LoadAutoBusinessLease(t1Client, retType, OS_START_FORM, "T2032", linkDesc);

                        LoadT2032DoCommon(tClientGE2, OS_START_FORM, T1130FormName, "T1139P", T1139PFormName, retType, x);

                        // With TP1License the x-th TP80 form fills the TP_80 copy at ccaCount and
                        // its TP_80Client copy; field names are built from the form's own field
                        // prefix plus a suffix.
                        if (t1Client.TP1License)
                        {
                            String T1130AFormName = this._adapter.GetFormName(ccT1130FormForX[x]);

                            TSingleGroup tRSGE = t1Client.TP_80[ccaCount];
                            T1139PFormName = this._adapter.GetFormName(ccT1139PFormForX[x]);

                            tRSGE.SetS(5, this._adapter.GetFieldText(retType, T1130AFormName, this._adapter.GetFormFieldName(T1130AFormName) + "_16_3"));
                            // Each of these string fields joins two trimmed source parts, for
                            // example "AB " and " 12" give "AB12".
                            tRSGE.SetS(10, this._adapter.GetFieldText(retType, T1130AFormName, this._adapter.GetFormFieldName(T1130AFormName) + "_22").Trim() + this._adapter.GetFieldText(retType, T1130AFormName, this._adapter.GetFormFieldName(T1130AFormName) + "_22_1").Trim());
                            tRSGE.SetS(11, this._adapter.GetFieldText(retType, T1130AFormName, this._adapter.GetFormFieldName(T1130AFormName) + "_24").Trim() + this._adapter.GetFieldText(retType, T1130AFormName, this._adapter.GetFormFieldName(T1130AFormName) + "_24_1").Trim());
                            tRSGE.SetS(13, this._adapter.GetFieldText(retType, T1130AFormName, this._adapter.GetFormFieldName(T1130AFormName) + "_SHELID"));

                            // This reads the _INPROG1 field from the TP801 form, using the TP80
                            // form's prefix to build the field name.
                            tClientGE.SetR(0, Convert.ToDecimal(this._adapter.GetFieldValue(retType, T1139PFormName, this._adapter.GetFormFieldName(T1130AFormName) + "_INPROG1")));
                            decimal T130EFYE = Convert.ToDecimal(this._adapter.GetFieldValue(retType, T1130AFormName, this._adapter.GetFormFieldName(T1130AFormName) + "_116"));
                            // The _116 value is written to TP_80 slot 16 and flagged fTainted only
                            // when it differs from slot 15 of the client group; equal values leave
                            // slot 16 untouched.
                            if (tClientGE.R[15] != T130EFYE)
                            {
                                tRSGE.SetR(16, T130EFYE);
                                tRSGE.AndOrRF(16, (FieldFlags)(-1), FieldFlags.fTainted);
                            }

                            t1Client.TP_80Client[(int)tRSGE.CopyNo].SetR(47, Convert.ToDecimal(this._adapter.GetFieldValue(retType, T1130AFormName, this._adapter.GetFormFieldName(T1130AFormName) + "_534")));
                            t1Client.TP_80Client[(int)tRSGE.CopyNo].SetR(8, Convert.ToDecimal(this._adapter.GetFieldValue(retType, T1130AFormName, this._adapter.GetFormFieldName(T1130AFormName) + "_83")));
                            t1Client.TP_80Client[(int)tRSGE.CopyNo].SetR(9, Convert.ToDecimal(this._adapter.GetFieldValue(retType, T1130AFormName, this._adapter.GetFormFieldName(T1130AFormName) + "_85")));
                            t1Client.TP_80Client[(int)tRSGE.CopyNo].SetR(10, Convert.ToDecimal(this._adapter.GetFieldValue(retType, T1130AFormName, this._adapter.GetFormFieldName(T1130AFormName) + "_87")));
                            tRSGE.SetS(14, this._adapter.GetFieldText(retType, T1130AFormName, this._adapter.GetFormFieldName(T1130AFormName) + "_80_1"));
                            tRSGE.SetS(15, this._adapter.GetFieldText(retType, T1130AFormName, this._adapter.GetFormFieldName(T1130AFormName) + "_80"));
                            tRSGE.SetS(16, this._adapter.GetFieldText(retType, T1130AFormName, this._adapter.GetFormFieldName(T1130AFormName) + "_82_1"));
                            tRSGE.SetS(17, this._adapter.GetFieldText(retType, T1130AFormName, this._adapter.GetFormFieldName(T1130AFormName) + "_82"));
                            tRSGE.SetS(18, this._adapter.GetFieldText(retType, T1130AFormName, this._adapter.GetFormFieldName(T1130AFormName) + "_84_1"));
                            tRSGE.SetS(19, this._adapter.GetFieldText(retType, T1130AFormName, this._adapter.GetFormFieldName(T1130AFormName) + "_84"));
                            tRSGE.SetS(20, this._adapter.GetFieldText(retType, T1130AFormName, this._adapter.GetFormFieldName(T1130AFormName) + "_86_1"));
                            tRSGE.SetS(21, this._adapter.GetFieldText(retType, T1130AFormName, this._adapter.GetFormFieldName(T1130AFormName) + "_86"));
                            tRSGE.SetS(22, this._adapter.GetFieldText(retType, T1130AFormName, this._adapter.GetFormFieldName(T1130AFormName) + "_90_1"));
                            tRSGE.SetS(23, StrUtil.StripSpacesAndHyphens(this._adapter.GetFieldText(retType, T1130AFormName, this._adapter.GetFormFieldName(T1130AFormName) + "_90")));
                        }

                        // For retType 1 with QTCoupled, a spouse copy is filled as well, but only
                        // when a spouse exists and the partner lookup found a linked copy.
                        if ((retType == 1) && this._adapter.QTCoupled())
                        {
                            if ((t1Spouse != null) && found >= 0)
                            {
                                // The spouse's T2125Client copy with the client's copy number is
                                // switched to fIgnoreChangeAfterInit before any field is written
                                // to it.
                                tSpouseGE = t1Spouse.T2125Client[nGECopyNo];
                                tSpouseGE.ChangeMode = FieldFlags.fIgnoreChangeAfterInit;

                                if (t1Client.TP1License)
                                {
                                    TSingleGroup TSGE = t1Spouse.TP_80Client[nGECopyNo];
                                    TSGE.ChangeMode = FieldFlags.fIgnoreChangeAfterInit;

                                    // The spouse TP80 form is the one at the found index, not at
                                    // x, and is read with return value 0.
                                    String spouseT1130FormName = this._adapter.GetFormName(ccT1130FormForX[found]);
                                    TSGE.SetR(47, Convert.ToDecimal(this._adapter.GetFieldValue(0, spouseT1130FormName, this._adapter.GetFormFieldName(spouseT1130FormName) + "_534")));
                                }

                                // Spouse figures come from the client's start form and TP80 names
                                // but are read with return value 0.
                                LoadT2032DoCommon(tSpouseGE, OS_START_FORM, T1130FormName, "T1139P", T1139PFormName, 0, x);
                            }
                        }
                        ccaCount++;
                    }
                }
            }
        }

        /// <summary>
        /// Fills the shared T2042 items of one client group from the start form; retChar selects
        /// which return's values are read, and the spouse pass calls it with 0.
        /// </summary>
        internal void LoadT2042DoCommon(T12012Client at1Client, TSingleGroup aClientGroup, string start, int currentIndex, int retChar)
        {
            // A T2042_RFLYES value of 1 sets byte 0 of T1SelfEmploy on the client passed in, even
            // on the spouse pass; any other value leaves it as it was.
            if (Convert.ToDecimal(this._adapter.GetFieldValue(retChar, start, "T2042_RFLYES")) == 1)
            {
                at1Client.T1SelfEmploy.SetB(0, (byte)1);
            }

            // The T1139FA field is chosen by copy number plus one, so copy 0 reads T1139FA_N_1.
            aClientGroup[7] = Convert.ToDecimal(this._adapter.GetFieldValue(retChar, "T1139FA", "T1139FA_N_" + Convert.ToString(currentIndex + 1)));
            aClientGroup[37] = Convert.ToDecimal(this._adapter.GetFieldValue(retChar, start, "T2042_BUH_CFF"));
            aClientGroup[25] = Convert.ToDecimal(this._adapter.GetFieldValue(retChar, start, "T2042_BUH_ARE"));
            aClientGroup[26] = Convert.ToInt32(this._adapter.GetFieldValue(retChar, start, "T2042_BUH_TAR"));
        }

        /// <summary>
        /// Loads up to four T2042 copies following the same pattern as LoadT2032, also recording
        /// partner-link results in aFoundFormArray.
        /// </summary>
        internal void LoadT2042(T12012Client at1Client, T12012Client at1Spouse, int retType, int[] aFoundFormArray)
        {
            string[] ccStartFormForX = new string[] { "T2042_FROM", "T2042x2_FROM", "T2042x3_FROM", "T2042x4_FROM" };
            string[] ccqT1044FormForX = new string[] { "QT2042_FROM", "QT2042x2_FROM", "QT2042x3_FROM", "QT2042x4_FROM" };

            TSingleGroup tClientGE;
            int ccaCount = 0;
            // On a joint return with a spouse, the first CCA group used is the one after the
            // spouse's existing T2042 copies; otherwise it starts at 0.
            if ((at1Spouse != null) && (retType == (int)ReturnType.joint))
            {
                ccaCount = at1Spouse.T2042.CopyCount;
            }
            int x = 0;
            // START_FORM holds the field prefix of the first copy's form and is used to build the
            // _INDCODE field name for every copy.
            String START_FORM = this._adapter.GetFormFieldName(ccStartFormForX[0]);

            for (; x < ccStartFormForX.Length; ++x)
            {
                if (retType == (int)ReturnType.joint)
                {
                    // The scan moves forward until tempX matches no stored link result, so claimed
                    // copies 0 and 1 move x from 0 to 2.
                    int tempX = x;
                    while (aFoundFormArray.Any(t => t == tempX))
                    {
                        tempX++;
                    }
                    x = tempX;
                }

                // Running past the last copy ends the method, including the TP1SelfEmploy copy at
                // the bottom of the loop.
                if (x >= ccStartFormForX.Length)
                {
                    return;
                }

                string startingForm = ccStartFormForX[x];
                String OS_START_FORM = this._adapter.GetFormName(startingForm);
                String qT1044FromName = this._adapter.GetFormName(ccqT1044FormForX[x]);

                string storage;
                TDateTime fiscalEnd;

                // Copies whose T2042_LASTYES item rounds to 1, or that carry no industry code,
                // T2042_8124 or T2042_B data, fall through to the TP1SelfEmploy copy below instead
                // of being loaded.
                if (Math.Round(this._adapter.GetGeneralTurboTaxItem(retType, OS_START_FORM, "T2042_LASTYES", out storage)) != 1M)
                {
                    if (!String.IsNullOrEmpty(this._adapter.GetFieldText(retType, OS_START_FORM, START_FORM + "_INDCODE")) || Convert.ToInt32(this._adapter.GetFieldValue(retType, OS_START_FORM, "T2042_8124")) != 0 || Convert.ToInt32(this._adapter.GetFieldValue(retType, OS_START_FORM, "T2042_B")) != 0)
                    {
                        tClientGE = at1Client.T2042[at1Client.T2042.AddCombination(FieldFlags.fLongDated)];
                        int nGEIndex = tClientGE.CopyNo;
                        TSingleGroup tRSGE2 = at1Client.TP1Farming[(int)(tClientGE.CopyNo)];

                        fiscalEnd = (TDateTime)this._adapter.GetGeneralTurboTaxItem(retType, OS_START_FORM, "T2042_TO", out storage);
                        if (fiscalEnd > 0)
                        {
                            int year = 0, month = 0, day = 0;

                            TDateTime.DecodeDate(fiscalEnd, ref year, ref month, ref day);
                            if ((month == 12) && (day == 31))
                            {
                                tClientGE.SetB(1, (byte)0);
                            }
                            else
                            {
                                tClientGE.SetB(1, (byte)1);
                            }
                            // The same date rule as LoadT2032 applies: an end of December 31 gives
                            // a period from January 1 of the next year lasting DaysInYear days.
                            tClientGE[1] = fiscalEnd + 1;
                            tClientGE[2] = fiscalEnd + TaxYearConstants.CurrentYearTaxConstants.DaysInYear;
                        }

                        tClientGE[3] = Convert.ToDecimal(this._adapter.GetFieldValue(retType, OS_START_FORM, "T2042_OWNED"));
                        tClientGE.SetS(7, this._adapter.GetFieldText(retType, OS_START_FORM, "T2042_MAIN"));
                        // The two address lines are joined with a comma and space, so an empty
                        // second line leaves the text ending in ", ".
                        tClientGE.SetS(4, this._adapter.GetFieldText(retType, OS_START_FORM, "T2042_ADDRESS") + ", " + this._adapter.GetFieldText(retType, OS_START_FORM, "T2042_ADDRESS2").Trim());
                        tClientGE.SetS(5, this._adapter.GetFieldText(retType, OS_START_FORM, "T2042_TOWN"));
                        tClientGE.SetS(15, this._adapter.GetFieldText(retType, OS_START_FORM, "T2042_TOWN2"));
                        tClientGE.SetS(6, StrUtil.StripSpacesAndHyphens(this._adapter.GetFieldText(retType, OS_START_FORM, "T2042_POST")));

                        // A T2042_CASH value of 1 sets flag 2 to 0; any other value, including 0,
                        // sets it to 1.
                        if (Convert.ToDecimal(this._adapter.GetFieldValue(retType, OS_START_FORM, "T2042_CASH")) == 1)
                        {
                            tClientGE.SetB(2, (byte)0);
                        }
                        else
                        {
                            tClientGE.SetB(2, (byte)1);
                        }

                        tClientGE.SetS(8, this._adapter.GetFieldText(retType, OS_START_FORM, "T2042_INDCODE"));
                        String partValue = this._adapter.GetFieldText(retType, OS_START_FORM, "T2042_PART_ID");
                        // The same h-prefix rule as LoadT2032 applies to the partnership id, here
                        // written to string field 14.
                        if (!String.IsNullOrEmpty(partValue) && ((partValue[0] == 'h') || (partValue[0] == 'H')))
                        {
                            tClientGE.SetS(14, partValue.Substring(1, partValue.Length - 1));
                        }
                        else
                        {
                            tClientGE.AndOrSF(14, (FieldFlags)(-1), FieldFlags.fNoStoreField);
                            tClientGE.SetS(14, partValue);
                        }

                        tClientGE.SetS(43, this._adapter.GetFieldText(retType, OS_START_FORM, "T2042_SHELTER_ID"));
                        tClientGE.SetS(16, this._adapter.GetFieldText(retType, OS_START_FORM, "T2042_BUS_ID"));
                        tClientGE.SetR(70, Convert.ToDecimal(this._adapter.GetFieldValue(retType, OS_START_FORM, "T2042_8239")));
                        tClientGE.SetR(71, Convert.ToDecimal(this._adapter.GetFieldValue(retType, OS_START_FORM, "T2042_8240")));

                        // Under TP1License the QT2042 values for slots 70 and 71 are compared with
                        // the values just stored; each one that differs is written to TP1Farming
                        // and flagged fTainted.
                        if (at1Client.TP1License)
                        {
                            if (tClientGE[70] != Convert.ToDecimal(this._adapter.GetFieldValue(retType, qT1044FromName, "QT2042_8239")))
                            {
                                tRSGE2.SetR(70, Convert.ToDecimal(this._adapter.GetFieldValue(retType, qT1044FromName, "QT2042_8239")));
                                tRSGE2.AndOrRF(70, (FieldFlags)(-1), FieldFlags.fTainted);
                            }

                            if (tClientGE[71] != Convert.ToDecimal(this._adapter.GetFieldValue(retType, qT1044FromName, "QT2042_8240")))
                            {
                                tRSGE2.SetR(71, Convert.ToDecimal(this._adapter.GetFieldValue(retType, qT1044FromName, "QT2042_8240")));
                                tRSGE2.AndOrRF(71, (FieldFlags)(-1), FieldFlags.fTainted);
                            }
                        }

                        String linkDesc = String.Format("T2042#{0}", nGEIndex + 1);
                        LoadCcaTable(at1Client, retType, at1Client.T2042CCAClass[ccaCount], at1Client.T2042CCAAsset[ccaCount], OS_START_FORM, qT1044FromName, linkDesc);

                        // The link result is saved at index x in the shared array, as in
                        // LoadT2032, so a joint-return call skips the copy it names.
                        int found = this.GetPartnerInfotoLink(at1Client.T2042Owners[nGEIndex], ccStartFormForX, (int)retType, x, false);
                        aFoundFormArray[x] = found;

                        this.LoadAutoBusinessLease(at1Client, retType, OS_START_FORM, "T2042", linkDesc);
                        LoadT2042DoCommon(at1Client, at1Client.T2042Client[nGEIndex], OS_START_FORM, x, retType);
                        ccaCount++;

                        // The spouse copy shares the client's copy number and reads from the
                        // client's start form with return value 0.
                        if ((retType == (int)ReturnType.primary) && this._adapter.QTCoupled())
                        {
                            if ((at1Spouse != null) && found >= 0)
                            {
                                TSingleGroup tSpouseGE = at1Spouse.T2042Client[nGEIndex];
                                tSpouseGE.ChangeMode = FieldFlags.fIgnoreChangeAfterInit;

                                LoadT2042DoCommon(at1Client, tSpouseGE, OS_START_FORM, x, 0);
                            }
                        }
                        // A loaded copy skips the TP1SelfEmploy step, so that step runs only for
                        // copies that were not loaded.
                        continue;
                    }
                }

                // Under TP1License, slot 29 of T1SelfEmploy is copied into slot 35 of
                // TP1SelfEmploy on each skipped copy.
                if (at1Client.TP1License)
                {
                    at1Client.TP1SelfEmploy.SetR(35, at1Client.T1SelfEmploy[29]);
                }
            }
        }

        /// <summary>
        /// Fills the shared T2121 items of one client group; slots 25 and 26 go through
        /// Convert.ToInt32, which rounds to the nearest whole number with ties to even, so 2.5
        /// becomes 2.
        /// </summary>
        internal void LoadT2121DoCommon(TSingleGroup aClientGroup, string start, string firstGroup, int currentIndex, int retChar)
        {
            // The T1139FI field is chosen by copy number plus one, so copy 2 reads T1139FI_N_3.
            aClientGroup.SetR(7, Convert.ToDecimal(this._adapter.GetFieldValue(retChar, "T1139FI", "T1139FI_N_" + Convert.ToString(currentIndex + 1))));
            aClientGroup.SetR(37, Convert.ToDecimal(this._adapter.GetFieldValue(retChar, start, "T2121_BUH_CFF")));
            aClientGroup.SetR(25, Convert.ToInt32(this._adapter.GetFieldValue(retChar, start, "T2121_BUH_ARE")));
            aClientGroup.SetR(26, Convert.ToInt32(this._adapter.GetFieldValue(retChar, start, "T2121_BUH_TAR")));
        }

        /// <summary>
        /// Loads up to four T2121 copies; unlike the other loaders, the marker item has three
        /// outcomes: skip, load, or copy a TP1SelfEmploy slot.
        /// </summary>
        internal void LoadT2121(T12012Client t1Client, T12012Client t1Spouse, int retType, int[] aFoundFormArray)
        {
            string[] ccStartFormForX = new string[] { "T2121", "T2121x2", "T2121x3", "T2121x4" };
            string[] ccqT1044FormForX = new string[] { "QT2121", "QT2121x2", "QT2121x3", "QT2121x4" };

            TSingleGroup tclientGE;
            int ccaCount = 0;
            // ccaCount starts at the client's own T2121 count when there is no spouse or the
            // return is primary, and is replaced by the spouse's count on a joint return with a
            // spouse; with a spouse and any other return type it stays 0.
            if (t1Spouse == null || retType == (int)ReturnType.primary)
            {
                ccaCount = t1Client.T2121.CopyCount;
            }

            if (t1Spouse != null && retType == (int)ReturnType.joint)
            {
                ccaCount = t1Spouse.T2121.CopyCount;
            }
            int x = 0;
            String start = ccStartFormForX[0];

            // The bound of 3 is the last index of the four-entry form arrays.
            for (; x <= 3; ++x)
            {
                if (retType == (int)ReturnType.joint)
                {
                    int tempX = x;
                    while (aFoundFormArray.Any(t => t == tempX))
                    {
                        tempX++;
                    }
                    x = tempX;

                }

                if (x >= ccStartFormForX.Length)
                {
                    return;
                }

                string startingForm = ccStartFormForX[x];
                String OS_START_FORM = this._adapter.GetFormName(startingForm);
                String qT1044FormName = this._adapter.GetFormName(ccqT1044FormForX[x]);
                String OS_START_FORMField = this._adapter.GetFormFieldName(OS_START_FORM);

                string balanceForwardedCode;
                decimal balanceForwarded = this._adapter.GetGeneralTurboTaxItem(retType,
                                                                                 OS_START_FORM,
                                                                                 OS_START_FORMField + "_LASTYES",
                                                                                 out balanceForwardedCode);
                // A marker that rounds to -1 skips the copy completely, without the TP1SelfEmploy
                // copy.
                if (Math.Round(balanceForwarded) == -1M)
                {
                    continue;
                }

                // Values rounding to 0 or to 2 and above take the load path, for example 0.4
                // becomes 0; a value rounding to exactly 1, or to -2 and below, goes to the else
                // branch.
                if (Math.Round(balanceForwarded) != 1M && Math.Round(balanceForwarded) >= 0M)
                {
                    // Loading also needs T2121_IND text or a non-zero T2121_GROSS or T2121_B
                    // value; without them nothing is written for this copy.
                    if (!String.IsNullOrEmpty(this._adapter.GetFieldText(retType, OS_START_FORM, "T2121_IND")) ||
                      Convert.ToInt32(this._adapter.GetFieldValue(retType, OS_START_FORM, "T2121_GROSS")) != 0 ||
                      Convert.ToInt32(this._adapter.GetFieldValue(retType, OS_START_FORM, "T2121_B")) != 0)
                    {
                        tclientGE = t1Client.T2121[t1Client.T2121.AddCombination(FieldFlags.fLongDated)];
                        int nGEIndex = tclientGE.CopyNo;

                        string toTypeCode;
                        TDateTime fiscalEnd = (TDateTime)this._adapter.GetGeneralTurboTaxItem(retType,
                                                                                               OS_START_FORM,
                                                                                               OS_START_FORMField + "_TO",
                                                                                               out toTypeCode);

                        if (fiscalEnd > 0)
                        {
                            int year = 0, month = 0, day = 0;

                            TDateTime.DecodeDate(fiscalEnd, ref year, ref month, ref day);
                            if ((month == 12) && (day == 31))
                            {
                                tclientGE.SetB(1, (byte)0);
                            }
                            else
                            {
                                tclientGE.SetB(1, (byte)1);
                            }
                            tclientGE.SetR(1, fiscalEnd + 1);
                            tclientGE.SetR(2, fiscalEnd + TaxYearConstants.CurrentYearTaxConstants.DaysInYear);
                        }
                        tclientGE.SetS(3, this._adapter.GetFieldText(retType, OS_START_FORM, "T2121_VESSEL"));
                        tclientGE.SetS(4, this._adapter.GetFieldText(retType, OS_START_FORM, "T2121_SPEC"));
                        tclientGE.SetS(5, this._adapter.GetFieldText(retType, OS_START_FORM, "T2121_LIC"));
                        tclientGE.SetS(10, this._adapter.GetFieldText(retType, OS_START_FORM, "T2121_ACC_ID"));
                        tclientGE.SetS(13, this._adapter.GetFieldText(retType, OS_START_FORM, "T2121_ADDR1"));
                        tclientGE.SetS(14, this._adapter.GetFieldText(retType, OS_START_FORM, "T2121_ADDR2"));
                        tclientGE.SetS(15, StrUtil.StripSpacesAndHyphens(this._adapter.GetFieldText(retType, OS_START_FORM, "T2121_POST")));
                        // The same province abbreviation is written to both string fields 16 and
                        // 42.
                        tclientGE.SetS(16, T1TaxUtil.T1Post2001ProvinceToProvinceAbbrev(this._adapter.GetFieldText(retType, OS_START_FORM, "T2121_ADDR3")));
                        tclientGE.SetS(42, T1TaxUtil.T1Post2001ProvinceToProvinceAbbrev(this._adapter.GetFieldText(retType, OS_START_FORM, "T2121_ADDR3")));
                        tclientGE.SetS(6, this._adapter.GetFieldText(retType, OS_START_FORM, "T2121_IND"));
                        tclientGE.SetS(11, this._adapter.GetFieldText(retType, OS_START_FORM, "T2121_SHELTER_ID"));
                        tclientGE.SetS(12, this._adapter.GetFieldText(retType, OS_START_FORM, "T2121_BUS_ID"));

                        // As in the other loaders, the link result is stored at index x for a
                        // joint-return call to skip.
                        int found = this.GetPartnerInfotoLink(t1Client.T2121Owners[nGEIndex], ccStartFormForX, (int)retType, x, false);
                        aFoundFormArray[x] = found;
                        String linkDesc = String.Format("T2121#{0}", nGEIndex + 1);
                        LoadCcaTable(t1Client, retType, t1Client.T2121CCAClass[ccaCount], t1Client.T2121CCAAsset[ccaCount], OS_START_FORM, qT1044FormName, linkDesc);
                        this.LoadAutoBusinessLease(t1Client, retType, OS_START_FORM, "T2121", linkDesc);
                        this.LoadT2121DoCommon(t1Client.T2121Client[nGEIndex], OS_START_FORM, start, x, retType);
                        // ccaCount rises only on this path, so skipped copies leave no gaps in the
                        // CCA groups.
                        ccaCount++;

                        if ((retType == (int)ReturnType.primary) && this._adapter.QTCoupled())
                        {
                            if (t1Spouse != null && found >= 0)
                            {
                                TSingleGroup tSpouseGE = t1Spouse.T2121Client[nGEIndex];
                                tSpouseGE.ChangeMode = FieldFlags.fIgnoreChangeAfterInit;

                                // For the spouse pass the start form becomes the found-th entry of
                                // the raw form array, not a name mapped through GetFormName, and
                                // is read with return value 0.
                                OS_START_FORM = ccStartFormForX[found];
                                this.LoadT2121DoCommon(tSpouseGE, OS_START_FORM, start, x, 0);
                            }
                        }
                    }
                }
                else
                {
                    // This copy of slot 30 into TP1SelfEmploy slot 44 runs without a TP1License
                    // check.
                    t1Client.TP1SelfEmploy.SetR(44, t1Client.T1SelfEmploy[30]);
                }
            }
        }

        /// <summary>
        /// Packs positive T776 class amounts from the start form into consecutive rows of
        /// currentCcaClass and, under TP1License, reconciles them with the i-th TP128 form; i must
        /// be a valid index into the eighteen-entry form array.
        /// </summary>
        internal void DoT776Cca(int i, T12012Client t1Client, TExpandingGroup currentCcaClass, int whichReturn, String start)
        {
            string[] t1206Form = new string[] { "TP128", "TP128x2", "TP128x3", "TP128x4", "TP128x5", "TP128x6", "TP128x7", "TP128x8", "TP128x9", "TP128x10", "TP128x11", "TP128x12", "TP128x13", "TP128x14", "TP128x15", "TP128x16", "TP128x17", "TP128x18" };
            // count is the next free row, so rows stay contiguous: positive amounts only on
            // entries 2 and 5 fill rows 0 and 1.
            int count = 0;

            for (int j = 1; j <= 12; j++)
            {
                // Entries 1 to 8 read T776_CCA fields and entries 9 to 12 read T776_MURB fields
                // renumbered from 1, so j of 9 reads T776_MURB1H.
                decimal value = Convert.ToDecimal(j > 8 ? this._adapter.GetFieldValue(whichReturn, start, "T776_MURB" + Convert.ToString(j - 8) + "H")
                  : this._adapter.GetFieldValue(whichReturn, start, "T776_CCA" + Convert.ToString(j) + "H"));
                // The T776_CHC test does not depend on j, so it gives the same answer on every
                // pass of the loop.
                bool partnershipOccurred = (this._adapter.GetFieldValue(whichReturn, start, "T776_CHC") == 1);

                // Zero and negative amounts create no row and do not move count.
                if (value > 0)
                {
                    // CheckGroup is called with count before the row at that index is read.
                    currentCcaClass.CheckGroup(count);
                    TSingleGroup tClientGE = currentCcaClass[count];
                    decimal nClass = Convert.ToDecimal(j > 8 ? this._adapter.GetFieldValue(whichReturn, start, "T776_MURB" + Convert.ToString(j - 8) + "A")
                        : this._adapter.GetFieldValue(whichReturn, start, "T776_CCA" + Convert.ToString(j) + "A"));
                    tClientGE.SetR(0, nClass);
                    if (partnershipOccurred)
                    {
                        // With a partnership the stored amount is the partner's share, for example
                        // 1000 at 25 percent gives 250, and a memo is appended to slot 1.
                        tClientGE.SetR(1, value * Convert.ToDecimal(this._adapter.GetFieldValue(whichReturn, start, "T776_PERCENT") / 100));
                        tClientGE.AppendMemo(0, 1, t1Client.GPFormSet.Strings[T12012Main.mstQuickTaxT776CCA], false);
                        // value is replaced by the stored share passed through CDollar, so the
                        // TP128 comparison below uses the share rather than the full amount.
                        value = MathUtil.CDollar(tClientGE.R[1]);
                    }
                    else
                    {
                        tClientGE.SetR(1, value);
                    }

                    if (t1Client.TP1License)
                    {
                        string form = t1206Form[i];
                        // TP128 and TP128Client are indexed by the CopyNo of the CCA class group,
                        // so every row of this call writes the same TP128 copy.
                        TSingleGroup tRSGE = t1Client.TP128[(int)(currentCcaClass.CopyNo)];
                        decimal T776UCCValue = Convert.ToDecimal(this._adapter.GetFieldValue(whichReturn, form, "TP128_CLUCC_" + Convert.ToString(j)));
                        decimal T128UCCValue = Convert.ToDecimal(this._adapter.GetFieldValue(whichReturn, form, "TP128_CLASS_" + Convert.ToString(j)));

                        // Slot 21 takes the TP128 amount and is flagged fTainted only when the
                        // class numbers match and the amounts differ; a matching amount or a
                        // different class leaves it unset.
                        if ((nClass == T128UCCValue) && (value != T776UCCValue))
                        {
                            tClientGE.SetR(21, T776UCCValue);
                            tClientGE.AndOrRF(21, (FieldFlags)(-1), FieldFlags.fTainted);
                        }
                        // The memo on slot 21 is appended only when no partnership was recorded.
                        if (!partnershipOccurred)
                        {
                            tClientGE.AppendMemo(0, 21, t1Client.GPFormSet.Strings[T12012Main.mstQuickTaxT776CCAPartnership], false);
                        }

                        tRSGE.SetS(10, this._adapter.GetFieldText(whichReturn, form, "TP128_SHELID"));
                        tRSGE.SetS(8, this._adapter.GetFieldText(whichReturn, form, "TP128_22") + this._adapter.GetFieldText(whichReturn, form, "TP128_22_1"));
                        tRSGE.SetS(9, this._adapter.GetFieldText(whichReturn, form, "TP128_24") + this._adapter.GetFieldText(whichReturn, form, "TP128_24_1"));
                        t1Client.TP128Client[(int)(currentCcaClass.CopyNo)].SetS(4, this._adapter.GetFieldText(whichReturn, form, "TP128_373_DESC"));
                    }

                    // count moves only after a row is filled, keeping the next positive amount in
                    // the following row.
                    count++;
                }
            }
        }
    }
}
