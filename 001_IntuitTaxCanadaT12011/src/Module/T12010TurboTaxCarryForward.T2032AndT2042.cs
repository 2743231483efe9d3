/*
 * Carries last year's partnership business forms (T2032) and farm forms (T2042) into the current
 * client's groups, each from up to four numbered form slots. A call is made per return type, with
 * retType 0 for the first pass and 1 for the second. aFoundFormArray is shared across those calls:
 * each loaded slot stores the slot index returned by GetPartnerInfotoLink. A later retType 0 pass
 * skips any slot equal to a stored value. Each loaded slot opens a new group copy, fills identity,
 * lease and CCA data, then calls a DoCommon helper. In a coupled second pass it repeats the common
 * load into the spouse's groups at the same copy number.
 */
using System;
using System.Linq;
using ProFileTL.Field;
using Intuit.Tax.Canada.T1;
using Intuit.Tax.Canada.T1.Module;
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.Canada.T12011.CarryForward.TurboTax;
using Intuit.Tax.Canada.T12011.Client;
using Intuit.Tax.Engine.Client;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.ProfileSupport.Client;
using Intuit.Tax.ProfileSupport.Misc;
using Intuit.Tax.ProfileSupport.Util;

// ReSharper disable once CheckNamespace
namespace Intuit.Tax.Canada.T12011.Module
{
    public partial class T12010TurboTaxCarryForward : TT1CarryForwardModule
    {
        #region Allocated Code

        /// <summary>        </summary>
        /// <param name="t1Client"></param>
        /// <param name="t1Spouse"></param>
        /// <param name="retType"></param>
        /// <param name="aFoundFormArray"></param>
        internal void LoadT2032(T12011Client t1Client, T12011Client t1Spouse, int retType, int[] aFoundFormArray)
        {
            // formIndex picks the same position in formStarts, tp80Forms and tp801Forms, so the
            // three arrays must keep the same length and order.
            string[] formStarts = new[] { "T2032_FROM", "T2032x2_FROM", "T2032x3_FROM", "T2032x4_FROM" }; // index list of business investment 
            string[] tp80Forms = new[] { "TP80x9", "TP80x10", "TP80x11", "TP80x12" };
            string[] tp801Forms = new[] { "TP801x9", "TP801x10", "TP801x11", "TP801x12" };
            int ccaIndex;
            TSingleGroup leaseGroup;
            // Passed to LoadCcaTable as a set. Element 0 gets the form name, element 1 the TP80
            // start, and element 2 is "1" or "0" depending on the TP1 license.
            string[] ccaForms = new string[3];
            TSingleGroup spouseClientGroup;
            int year = 0;
            int month = 0;
            int day = 0;
            string partnerId;
            // For a two-person return in pass 0 that is not widowed, CCA tables start after the
            // spouse's existing T2125 copies. For example, if the spouse has 2 copies, the
            // client's first loaded business uses CCA index 2.
            if (_adapter.GetPinfoNum() == 2 && retType == 0 && !_widowed)
            {
                ccaIndex = t1Spouse.T2125.CopyCount;
            }
            else
            {
                ccaIndex = 0;
            }

            for (var formIndex = 0; formIndex < formStarts.Length; formIndex++)
            {
                // make sure we didnt already load the form
                if (retType == 0) // CRA
                {
                    // A slot already claimed by the partner link of an earlier load is skipped by
                    // advancing formIndex. The scan restarts after each step, so every claimed
                    // slot is skipped whatever the order of the claims.
                    for (var foundIndex = 0; foundIndex < aFoundFormArray.Length; foundIndex++)
                    {
                        if (aFoundFormArray[foundIndex] == formIndex)
                        {
                            // Restarting the scan at -1 lets the new formIndex be checked against
                            // every entry again. For example, with slots 0 and 1 both claimed,
                            // formIndex goes from 0 to 1 to 2.
                            formIndex = formIndex + 1;
                            foundIndex = -1;
                        }
                    }
                }
                // Skipping can move formIndex past the last slot. For example, slots 2 and 3
                // claimed while at index 2 give 4, which ends the whole method instead of ending
                // one iteration.
                if (formIndex >= formStarts.Length)
                {
                    return;
                }
                string start = formStarts[formIndex];
                string formName = _adapter.GetFormName(start);
                string fieldPrefix = _adapter.GetFormFieldName(formName);
                string tp80Start;
                string tp801Start;
                string itemText;
                // Without a TP1 license the Quebec form starts become "0" placeholders, and the
                // TP80 block further down is not run.
                if (t1Client.TP1License)
                {
                    // TP80 index number
                    tp80Start = tp80Forms[formIndex];
                    tp801Start = tp801Forms[formIndex];
                    ccaForms[2] = "1";
                }
                else
                {
                    tp80Start = "0";
                    tp801Start = "0";
                    ccaForms[2] = "0";
                }
                // verify is T2032 yes box checked
                if (Math.Round(_adapter.GetGeneralTurboTaxItem(retType, formName, "T2032_YES", out itemText)) == 0)
                {
                    // Reached only when the yes item rounds to 0. Even then a slot is loaded only
                    // if it has an industry id, a nonzero 8124 amount or a nonzero D amount, so
                    // blank slots create no group.
                    if (!string.IsNullOrEmpty(_adapter.GetFieldText(retType, formName, "T2032_INDID")) || Convert.ToInt32(_adapter.GetFieldValue(retType, formName, "T2032_8124")) != 0 || Convert.ToInt32(_adapter.GetFieldValue(retType, formName, "T2032_D")) != 0)
                    {
                        // AddCombination opens a new T2125 copy. Its CopyNo then selects the
                        // matching T2125Client and T2125Owners entries, so all three refer to the
                        // same business.
                        TSingleGroup businessGroup = t1Client.T2125[t1Client.T2125.AddCombination(FieldFlags.OpenEntry)];
                        int copyNo = businessGroup.CopyNo;
                        TSingleGroup clientGroup = t1Client.T2125Client[copyNo];
                        TExpandingGroup owners = t1Client.T2125Owners[copyNo];
                        string dateText;
                        // The year end is read as a general item. A value of 0 or less leaves the
                        // period dates and the off-calendar flag untouched.
                        TDateTime yearEnd = (TDateTime)_adapter.GetGeneralTurboTaxItem(retType, formName, fieldPrefix + "_TO", out dateText);
                        if (yearEnd > 0)
                        {
                            TDateTime.DecodeDate(yearEnd, ref year, ref month, ref day);
                            // Only a 31 December year end clears flag 1; any other day, for
                            // example 30 June, sets it. The new period is then stored as yearEnd +
                            // 1 to yearEnd + 365.
                            if (month == 12 && day == 31)
                            {
                                businessGroup.SetB(1, Bst.False);
                            }
                            else
                            {
                                businessGroup.SetB(1, Bst.True);
                            }
                            businessGroup[1] = yearEnd + 1; // start
                            businessGroup[2] = yearEnd + 365; // end
                        }
                        // The fields set below copy identity text straight from the form, except
                        // for the province and the postal code.
                        businessGroup.B[4] = Bst.True;
                        businessGroup.SetS(3, _adapter.GetFieldText(retType, formName, fieldPrefix + "_NAME")); // name
                        businessGroup.SetS(4, _adapter.GetFieldText(retType, formName, fieldPrefix + "_COM")); // com
                        businessGroup.SetS(5, _adapter.GetFieldText(retType, formName, fieldPrefix + "_ADDR1")); // Address
                        businessGroup.SetS(6, _adapter.GetFieldText(retType, formName, "T2032_INDID")); // inder id
                        businessGroup.SetS(7, _adapter.GetFieldText(retType, formName, "T2032_ADDR2"));// address add
                        // The province text is passed through the province-to-abbreviation helper
                        // before storing.
                        businessGroup.SetS(10, T1TaxUtil.T1Post2001ProvinceToProvinceAbbrev(_adapter.GetFieldText(retType, formName, "T2032_ADDR3")));
                        // Spaces and hyphens are stripped from the postal code before storing.
                        businessGroup.SetS(8, StrUtil.StripSpacesAndHyphens(_adapter.GetFieldText(retType, formName, "T2032_POST")));// post
                        partnerId = _adapter.GetFieldText(retType, formName, "T2032_PARTID"); // partner id
                        // An id starting with 'h' or 'H' is stored without that letter: "H123"
                        // becomes "123", and a lone "H" becomes an empty string. Any other id,
                        // including an empty one, first has its field flags adjusted with AndOrSF
                        // and is then stored as read.
                        if (!string.IsNullOrEmpty(partnerId) && (partnerId[0] == 'h' || partnerId[0] == 'H'))
                        {
                            if (partnerId.Length > 1)
                            {
                                businessGroup.SetS(9, partnerId.Substring(1));
                            }
                            else
                            {
                                businessGroup.SetS(9, string.Empty);
                            }
                        }
                        else
                        {
                            businessGroup.AndOrSF(9, FieldFlags.Mask, FieldFlags.DefVal0);
                            businessGroup.SetS(9, partnerId);
                        }
                        businessGroup.SetS(11, _adapter.GetFieldText(retType, formName, "T2032_TAXID"));// tax id
                        businessGroup.SetS(12, _adapter.GetFieldText(retType, formName, "T2032_BUSID"));// bus id
                        // Field 71 receives the T2032_INPROG1 amount.
                        businessGroup.SetR(71, Convert.ToDecimal(_adapter.GetFieldValue(retType, formName, "T2032_INPROG1")));
                        // Six owner rows are allocated, and row 0 gets the client's share as 100
                        // minus the five partner shares. For example, partners at 30 and 20, with
                        // the rest 0, leave 50.
                        owners.GroupCount = 6;
                        ((TSingleGroup)owners[0]).R[0] = 100 - (Convert.ToDecimal(_adapter.GetFieldValue(retType, formName, "T2032_PARTNER1T_2")) + Convert.ToDecimal(_adapter.GetFieldValue(retType, formName, "T2032_PARTNER2T_2")) + Convert.ToDecimal(_adapter.GetFieldValue(retType, formName, "T2032_PARTNER3T_2")) + Convert.ToDecimal(_adapter.GetFieldValue(retType, formName, "T2032_PARTNER4T_2")) + Convert.ToDecimal(_adapter.GetFieldValue(retType, formName, "T2032_PARTNER5T_2")));
                        // The return value is a slot index that later passes compare against
                        // formIndex and that indexes tp80Forms in the spouse block. A negative
                        // value is treated as no link.
                        int linkedIndex = GetPartnerInfotoLink(t1Client.T2125Owners[copyNo], t1Client.TP1License ? t1Client.TP_80Owners[copyNo] : null, formStarts, retType, formIndex, false);
                        // Storing the link here is what makes a later retType 0 pass skip the
                        // linked slot.
                        aFoundFormArray[formIndex] = linkedIndex;
                        // CCA groups are indexed by ccaIndex, not copyNo, so the spouse offset
                        // chosen above carries through to every loaded slot.
                        TExpandingGroup ccaClass = t1Client.T2125CCAClass[ccaIndex];
                        ccaForms[0] = formName;
                        ccaForms[1] = tp80Start;
                        LoadCcaTable(t1Client, ccaClass, t1Client.T2125CCAAsset[ccaIndex], ccaForms, "T2032_CCA1H", "_MV_CCA1A", retType, 7, 0);
                        int leaseIndex;
                        decimal amount;
                        string tp80Form;
                        // Two possible leases, the plain and the "_B" fields; a lease record is
                        // created only for an amount above 0.
                        for (leaseIndex = 0; leaseIndex <= 1; leaseIndex++)
                        {
                            amount = Convert.ToDecimal(_adapter.GetFieldValue(retType, formName, leaseIndex == 0 ? "T2032_ELC" : "T2032_ELC_B"));
                            string suffix = leaseIndex == 1 ? "_B" : string.Empty;
                            if (amount > 0)
                            {
                                leaseGroup = t1Client.AutoBusinessLease[t1Client.AutoBusinessLease.AddCombination(FieldFlags.OpenEntry)].GetBlank();
                                decimal leaseCost = _adapter.GetGeneralTurboTaxItem(retType, formName, "T2032_LCOM" + suffix, out dateText);
                                // A cost of -1 from the general item is stored as 0. Any other
                                // value, including 0, is stored as read.
                                if (leaseCost != -1)
                                {
                                    leaseGroup[1] = leaseCost;
                                }
                                else
                                {
                                    leaseGroup[1] = 0;
                                }
                                leaseGroup.SetR(6, Convert.ToDecimal(_adapter.GetFieldValue(retType, formName, "T2032_LE4" + suffix))); // block 4
                                // Block 3 is the sum of the LE3 amount and the lease amount. For
                                // example, 500 and 1200 store 1700.
                                leaseGroup.SetR(4, Convert.ToDecimal(_adapter.GetFieldValue(retType, formName, "T2032_LE3" + suffix)) + Convert.ToDecimal(_adapter.GetFieldValue(retType, formName, "T2032_ELC" + suffix))); // block 3
                            }
                        }
                        // Filled after the lease records, so clientGroup has the copy's identity
                        // and lease data already loaded when the shared fields are set.
                        LoadT2032DoCommon(clientGroup, formName, tp80Start, "T1139P", tp801Start, retType, formIndex);
                        if (t1Client.TP1License)
                        {
                            tp80Form = _adapter.GetFormName(tp80Forms[formIndex]);
                            // The TP_80 group is indexed by ccaIndex, while its client group a few
                            // lines down is found through tp80Group.CopyNo.
                            TSingleGroup tp80Group = t1Client.TP_80[ccaIndex];
                            tp801Start = _adapter.GetFormName(tp801Forms[formIndex]);
                            tp80Group.SetS(5, _adapter.GetFieldText(retType, tp80Form, _adapter.GetFormFieldName(tp80Form) + "_16_3"));
                            // Each of fields 10 and 11 joins two trimmed parts with no separator.
                            // For example, "12" and "34" give "1234".
                            tp80Group.SetS(10, _adapter.GetFieldText(retType, tp80Form, _adapter.GetFormFieldName(tp80Form) + "_22").Trim() + _adapter.GetFieldText(retType, tp80Form, _adapter.GetFormFieldName(tp80Form) + "_22_1").Trim());
                            tp80Group.SetS(11, _adapter.GetFieldText(retType, tp80Form, _adapter.GetFormFieldName(tp80Form) + "_24").Trim() + _adapter.GetFieldText(retType, tp80Form, _adapter.GetFormFieldName(tp80Form) + "_24_1").Trim());
                            tp80Group.SetS(13, _adapter.GetFieldText(retType, tp80Form, _adapter.GetFormFieldName(tp80Form) + "_SHELID"));
                            businessGroup.SetR(0, Convert.ToDecimal(_adapter.GetFieldValue(retType, tp801Start, _adapter.GetFormFieldName(tp80Form) + "_INPROG1")));
                            amount = Convert.ToDecimal(_adapter.GetFieldValue(retType, tp80Form, _adapter.GetFormFieldName(tp80Form) + "_116"));
                            // The TP80 amount is written, and its field marked dirty, only when it
                            // differs from field 15 of the business group. An equal value leaves
                            // the TP80 field as it was.
                            if (businessGroup.R[15] != amount)
                            {
                                tp80Group.SetR(16, amount);
                                tp80Group.AndOrRF(16, FieldFlags.Mask, FieldFlags.Dirty);
                            }
                            // TP80  shortterm NI - 534
                            t1Client.TP_80Client[tp80Group.CopyNo].SetR(47, Convert.ToDecimal(_adapter.GetFieldValue(retType, tp80Form, _adapter.GetFormFieldName(tp80Form) + "_534")));
                            tp80Group.SetS(14, _adapter.GetFieldText(retType, tp80Form, _adapter.GetFormFieldName(tp80Form) + "_80_1"));
                            tp80Group.SetS(15, _adapter.GetFieldText(retType, tp80Form, _adapter.GetFormFieldName(tp80Form) + "_80"));
                            tp80Group.SetS(16, _adapter.GetFieldText(retType, tp80Form, _adapter.GetFormFieldName(tp80Form) + "_82_1"));
                            tp80Group.SetS(17, _adapter.GetFieldText(retType, tp80Form, _adapter.GetFormFieldName(tp80Form) + "_82"));
                            tp80Group.SetS(18, _adapter.GetFieldText(retType, tp80Form, _adapter.GetFormFieldName(tp80Form) + "_84_1"));
                            tp80Group.SetS(19, _adapter.GetFieldText(retType, tp80Form, _adapter.GetFormFieldName(tp80Form) + "_84"));
                            tp80Group.SetS(20, _adapter.GetFieldText(retType, tp80Form, _adapter.GetFormFieldName(tp80Form) + "_86_1"));
                            tp80Group.SetS(21, _adapter.GetFieldText(retType, tp80Form, _adapter.GetFormFieldName(tp80Form) + "_86"));
                            tp80Group.SetS(22, _adapter.GetFieldText(retType, tp80Form, _adapter.GetFormFieldName(tp80Form) + "_90_1"));
                            tp80Group.SetS(23, StrUtil.StripSpacesAndHyphens(_adapter.GetFieldText(retType, tp80Form, _adapter.GetFormFieldName(tp80Form) + "_90")));
                        }
                        // Applies only in the second pass with a coupled Quebec return, a spouse
                        // present and a valid partner link. The spouse's client groups at the same
                        // copyNo are then loaded in InitVal change mode.
                        if (retType == 1 && _adapter.QTCoupled() && t1Spouse != null && linkedIndex >= 0)
                        {
                            spouseClientGroup = t1Spouse.T2125Client[copyNo];
                            spouseClientGroup.ChangeMode = FieldFlags.InitVal;
                            if (t1Client.TP1License)
                            {
                                TSingleGroup spouseTp80Group = t1Spouse.TP_80Client[copyNo];
                                spouseTp80Group.ChangeMode = FieldFlags.InitVal;
                                tp80Form = _adapter.GetFormName(tp80Forms[linkedIndex]);
                                // The spouse's short-term amount is read from the linked slot's
                                // TP80 form in pass 0, not from the current pass.
                                spouseTp80Group.SetR(47, Convert.ToDecimal(_adapter.GetFieldValue(0, tp80Form, _adapter.GetFormFieldName(tp80Form) + "_534")));
                            }
                            LoadT2032DoCommon(spouseClientGroup, formName, tp80Start, "T1139P", tp801Start, 0, formIndex);
                        }
                        // Incremented only for slots actually loaded, so skipped or blank slots
                        // leave no gaps in the CCA indices.
                        ccaIndex = ccaIndex + 1;
                    }
                }
            }
        }

        /// <summary>
        /// Fills a farm client group, and optionally its TP1 counterpart, from one T2042 slot. It
        /// reads from start and tp1Start for return type retChar.
        /// </summary>
        internal void LoadT2042DoCommon(T12011Client at1Client, TSingleGroup aClientGroup, TSingleGroup atp1ClientGroup, string start, string tp1Start, string firstGroup, int currentIndex, int retChar)
        {
            // Only an RFLYES value of exactly 1 sets the client's self-employment flag. Other
            // values leave it as it was, never clearing it.
            if (_adapter.GetFieldValue(retChar, start, "T2042_RFLYES") == 1)
            {
                at1Client.T1SelfEmploy.SetB(0, Bst.True);
            }
            // Reads the T1139FA row matching the slot number, so currentIndex 2 reads
            // "T1139FA_N_3".
            aClientGroup[7] = Convert.ToDecimal(_adapter.GetFieldValue(retChar, "T1139FA", "T1139FA_N_" + Convert.ToString((currentIndex + 1))));
            aClientGroup[37] = Convert.ToDecimal(_adapter.GetFieldValue(retChar, start, "T2042_BUH_CFF"));
            // With no TP1 group, meaning no license, the Quebec fields are skipped.
            if (atp1ClientGroup != null)
            {
                atp1ClientGroup[42] = Convert.ToDecimal(_adapter.GetFieldValue(retChar, tp1Start, "QT2042_BUH_CFF"));
                atp1ClientGroup[25] = Convert.ToDecimal(_adapter.GetFieldValue(retChar, tp1Start, "QT2042_BUH_ARE"));
                atp1ClientGroup[26] = Convert.ToDecimal(_adapter.GetFieldValue(retChar, tp1Start, "QT2042_BUH_TAR"));
            }
            aClientGroup[25] = Convert.ToDecimal(_adapter.GetFieldValue(retChar, start, "T2042_BUH_ARE"));
            // Field 26 passes through Convert.ToInt32, which rounds a fractional value to a whole
            // number, while field 25 keeps its decimal value.
            aClientGroup[26] = Convert.ToInt32(_adapter.GetFieldValue(retChar, start, "T2042_BUH_TAR"));
        }

        /// <summary>
        /// Loads up to four T2042 farm slots into T2042 copies, following the same skip, link,
        /// lease and spouse steps as LoadT2032.
        /// </summary>
        internal void LoadT2042(T12011Client at1Client, T12011Client at1Spouse, int retType, int[] aFoundFormArray)
        {
            string[] formStarts = new[] { "T2042_FROM", "T2042x2_FROM", "T2042x3_FROM", "T2042x4_FROM" };
            string[] tp1FormStarts = new[] { "QT2042_FROM", "QT2042x2_FROM", "QT2042x3_FROM", "QT2042x4_FROM" };
            TSingleGroup farmGroup;
            TSingleGroup leaseGroup;
            TSingleGroup spouseClientGroup;
            TSingleGroup spouseTp1Group;
            string partnerId;
            int ccaIndex = 0;
            // The CCA offset here depends only on a spouse being present in pass 0. With a spouse
            // holding 3 T2042 copies, the first farm uses CCA index 3.
            if (at1Spouse != null && retType == 0)
            {
                ccaIndex = at1Spouse.T2042.CopyCount;
            }
            // fieldPrefix comes from the first form, so the _LASTYES, _TO and _INDCODE items use
            // the first slot's prefix for every slot.
            string firstStart = formStarts[0];
            string firstFormName = _adapter.GetFormName(firstStart);
            string fieldPrefix = _adapter.GetFormFieldName(firstFormName);

            for (int formIndex = 0; formIndex < formStarts.Length; formIndex++)
            {
                // make sure we didnt already load the form
                if (retType == 0) // CRA
                {
                    int i1 = formIndex;
                    // Slots claimed by an earlier partner link are skipped by moving forward
                    // until an unclaimed slot is reached, as in LoadT2032.
                    while (aFoundFormArray.Any(t => t == i1))
                    {
                        i1 = i1 + 1;
                    }
                    formIndex = i1;
                }

                // Skipping claimed slots can push formIndex past 3, which ends the method.
                if (formIndex >= formStarts.Length)
                {
                    return;
                }

                var formName = _adapter.GetFormName(formStarts[formIndex]);
                var tp1FormName = _adapter.GetFormName(tp1FormStarts[formIndex]);
                string itemText;

                // The _LASTYES item is read from the first form for every iteration, so one answer
                // of 1 stops all four slots from loading.
                if (Math.Round(_adapter.GetGeneralTurboTaxItem(retType, firstFormName, fieldPrefix + "_LASTYES", out itemText)) != 1)
                {
                    // A slot loads only with an industry code, a nonzero 8124 amount or a nonzero
                    // B amount.
                    if (!string.IsNullOrEmpty(_adapter.GetFieldText(retType, formName, fieldPrefix + "_INDCODE")) ||
                        Convert.ToInt32(_adapter.GetFieldValue(retType, formName, "T2042_8124")) != 0 ||
                        Convert.ToInt32(_adapter.GetFieldValue(retType, formName, "T2042_B")) != 0)
                    {
                        farmGroup =
                            at1Client.T2042[at1Client.T2042.AddCombination(FieldFlags.OpenEntry)];
                        int copyNo = farmGroup.CopyNo;
                        // The TP1 farming group shares the farm group's copy number.
                        TSingleGroup tp1Group = at1Client.TP1Farming[farmGroup.CopyNo];
                        TDateTime yearEnd =
                            (TDateTime)_adapter.GetGeneralTurboTaxItem(retType, formName, fieldPrefix + "_TO", out itemText);

                        if (yearEnd > 0)
                        {
                            int year = 0;
                            int month = 0;
                            int day = 0;
                            TDateTime.DecodeDate(yearEnd, ref year, ref month, ref day);
                            // As in LoadT2032, only a 31 December year end clears flag 1. Only the
                            // start date is set here, as yearEnd + 1.
                            if (month == 12 && day == 31)
                            {
                                farmGroup.SetB(1, Bst.False);
                            }
                            else
                            {
                                farmGroup.SetB(1, Bst.True);
                            }

                            farmGroup[1] = yearEnd + 1; // start date
                        }
                        farmGroup[3] = Convert.ToDecimal(_adapter.GetFieldValue(retType, formName, "T2042_OWNED"));
                        // Main
                        farmGroup.SetS(7, _adapter.GetFieldText(retType, formName, "T2042_MAIN"));
                        // address
                        farmGroup.SetS(4,
                            _adapter.GetFieldText(retType, formName, "T2042_ADDRESS") + ", " +
                            _adapter.GetFieldText(retType, formName, "T2042_ADDRESS2").Trim());
                        // town
                        farmGroup.SetS(5, _adapter.GetFieldText(retType, formName, "T2042_TOWN"));
                        // The second town field is kept separate in field 15 rather than joined
                        // with field 5.
                        farmGroup.SetS(15, _adapter.GetFieldText(retType, formName, "T2042_TOWN2"));
                        //post
                        farmGroup.SetS(6, StrUtil.StripSpacesAndHyphens(
                            _adapter.GetFieldText(retType, formName, "T2042_POST")));
                        // A cash value of exactly 1 clears flag 2; any other value, including 0,
                        // sets it.
                        if (Convert.ToDecimal(_adapter.GetFieldValue(retType, formName, "T2042_CASH")) == 1)
                        {
                            farmGroup.SetB(2, Bst.False);
                        }
                        else
                        {
                            farmGroup.SetB(2, Bst.True);
                        }

                        farmGroup.SetS(8, _adapter.GetFieldText(retType, formName, "T2042_INDCODE"));
                        partnerId = _adapter.GetFieldText(retType, formName, "T2042_PART_ID");
                        // As in LoadT2032, a leading 'h' or 'H' is dropped, so "h45" gives "45"
                        // and a lone "H" gives an empty string.
                        if (!string.IsNullOrEmpty(partnerId) && (partnerId[0] == 'h' || partnerId[0] == 'H'))
                        {
                            farmGroup.SetS(14, partnerId.Substring(1, partnerId.Length - 1));
                        }
                        else
                        {
                            farmGroup.AndOrSF(14, FieldFlags.Mask, FieldFlags.DefVal0);
                            farmGroup.SetS(14, partnerId);
                        }

                        farmGroup.SetS(43, _adapter.GetFieldText(retType, formName, "T2042_SHELTER_ID"));
                        farmGroup.SetS(16, _adapter.GetFieldText(retType, formName, "T2042_BUS_ID"));

                        farmGroup.SetR(70, Convert.ToDecimal(_adapter.GetFieldValue(retType, formName, "T2042_8239")));
                        farmGroup.SetR(71, Convert.ToDecimal(_adapter.GetFieldValue(retType, formName, "T2042_8240")));

                        if (at1Client.TP1License)
                        {
                            tp1Group.SetS(12, _adapter.GetFieldText(retType, tp1FormName, "QT2042_PART_ID"));
                            tp1Group.SetS(13, _adapter.GetFieldText(retType, tp1FormName, "QT2042_SHELTER_ID"));
                            tp1Group.SetS(14, _adapter.GetFieldText(retType, tp1FormName, "QT2042_BUS_ID"));
                            // Each Quebec amount is written, and marked dirty, only when it
                            // differs from the federal value just stored in the same field number.
                            if (farmGroup[70] != Convert.ToDecimal(_adapter.GetFieldValue(retType, tp1FormName, "QT2042_8239")))
                            {
                                tp1Group.SetR(70, Convert.ToDecimal(_adapter.GetFieldValue(retType, tp1FormName, "QT2042_8239")));
                                tp1Group.AndOrRF(70, FieldFlags.Mask, FieldFlags.Dirty);
                            }

                            if (farmGroup[71] != Convert.ToDecimal(_adapter.GetFieldValue(retType, tp1FormName, "QT2042_8240")))
                            {
                                tp1Group.SetR(71, Convert.ToDecimal(_adapter.GetFieldValue(retType, tp1FormName, "QT2042_8240")));
                                tp1Group.AndOrRF(71, FieldFlags.Mask, FieldFlags.Dirty);
                            }
                        }

                        TExpandingGroup ccaClass = at1Client.T2042CCAClass[ccaIndex];

                        // LoadCcaTable2 runs before the partner link here, whereas LoadT2032 links
                        // first; each call uses ccaIndex for the CCA groups.
                        LoadCcaTable2(at1Client, ccaClass, at1Client.T2042CCAAsset[ccaIndex], formName, "T2042_CCA", "T2042_MV_CCA", retType, true);
                        int linkedIndex = GetPartnerInfotoLink(at1Client.T2042Owners[copyNo], at1Client.TP1License ? at1Client.TP1FarmingOwners[copyNo] : null, formStarts, retType, formIndex, false);
                        // Records the linked slot so a later pass 0 call skips it.
                        aFoundFormArray[formIndex] = linkedIndex;

                        string suffix = string.Empty;
                        for (int leaseIndex = 0; leaseIndex <= 1; leaseIndex++)
                        {
                            decimal amount = Convert.ToDecimal((leaseIndex == 0) ? _adapter.GetFieldValue(retType, formName, "T2042_ELC") : _adapter.GetFieldValue(retType, formName, "T2042_ELC_B"));
                            // suffix becomes "_B" on the second pass of this loop, so the second
                            // lease reads the "_B" fields.
                            if (leaseIndex == 1)
                            {
                                suffix = "_B";
                            }

                            if (amount > 0)
                            {
                                leaseGroup = at1Client.AutoBusinessLease[at1Client.AutoBusinessLease.AddCombination(FieldFlags.OpenEntry)].GetBlank();
                                string leaseText;
                                decimal leaseCost = _adapter.GetGeneralTurboTaxItem(retType, formName, "T2042_LCOM"
                                    + suffix, out leaseText);
                                // A -1 cost is stored as 0, as in LoadT2032.
                                if (leaseCost != -1)
                                {
                                    leaseGroup.SetR(1, leaseCost);
                                }
                                else
                                {
                                    leaseGroup.SetR(1, 0);
                                }

                                leaseGroup.SetR(6, Convert.ToDecimal(_adapter.GetFieldValue(retType,
                                  formName, "T2042_LE4" + suffix))); // block 4
                                // Block 3 is the lease amount plus the LE3 amount. For example,
                                // 800 and 200 store 1000.
                                leaseGroup.SetR(4, amount + Convert.ToDecimal(_adapter.GetFieldValue(retType,
                                  formName, "T2042_LE3" + suffix))); // block 3
                            }
                        }

                        // With no TP1 license, null is passed so LoadT2042DoCommon skips the
                        // Quebec fields.
                        LoadT2042DoCommon(at1Client, at1Client.T2042Client[copyNo], at1Client.TP1License ? at1Client.TP1FarmingClient[copyNo] : null, formName, tp1FormName, firstStart, formIndex, retType);
                        // Incremented only for loaded slots, before the spouse block, so the
                        // spouse step does not affect CCA numbering.
                        ccaIndex = ccaIndex + 1;
                        // The spouse's groups at the same copyNo are loaded in InitVal mode,
                        // reading the slot's values from pass 0.
                        if (retType == 1 && _adapter.QTCoupled() && at1Spouse != null && linkedIndex >= 0)
                        {
                            spouseClientGroup = at1Spouse.T2042Client[copyNo];
                            spouseClientGroup.ChangeMode = FieldFlags.InitVal;
                            spouseTp1Group = at1Spouse.TP1FarmingClient[copyNo];
                            spouseTp1Group.ChangeMode = FieldFlags.InitVal;
                            LoadT2042DoCommon(at1Client, spouseClientGroup, at1Client.TP1License ? spouseTp1Group : null, formName, tp1FormName, firstStart, formIndex, 0);
                        }
                        // Skips the TP1SelfEmploy copy below, so that copy happens only on
                        // iterations where no slot was loaded.
                        continue;
                    }
                }

                if (at1Client.TP1License)
                {
                    // Copies field 29 of T1SelfEmploy into field 35 of TP1SelfEmploy.
                    at1Client.TP1SelfEmploy.SetR(35, at1Client.T1SelfEmploy[29]);
                }
            }
        }

        /// <summary>
        /// Fills a T2121 client group, and optionally its TP1 counterpart, from one slot for return
        /// type retChar, in the same pattern as LoadT2042DoCommon.
        /// </summary>
        internal void LoadT2121DoCommon(TSingleGroup aClientGroup, TSingleGroup atp1ClientGroup, string start, string tp1Start, string firstGroup, int currentIndex, int retChar)
        {
            // Reads the T1139FI row for the slot, so currentIndex 0 reads "T1139FI_N_1".
            aClientGroup.SetR(7,
                Convert.ToDecimal(_adapter.GetFieldValue(retChar, "T1139FI",
                    "T1139FI_N_" + Convert.ToString((currentIndex + 1)))));
            aClientGroup.SetR(37, Convert.ToDecimal(_adapter.GetFieldValue(retChar, start,
                "T2121_BUH_CFF")));
            // The TP1 fields are set only when a TP1 group is passed in.
            if (atp1ClientGroup != null)
            {
                atp1ClientGroup.SetR(25, Convert.ToDecimal(_adapter.GetFieldValue(retChar,
                  tp1Start, "QT2121_BUH_ARE")));
                atp1ClientGroup.SetR(26, Convert.ToDecimal(_adapter.GetFieldValue(retChar,
                  tp1Start, "QT2121_BUH_TAR")));
                atp1ClientGroup.SetR(42, Convert.ToDecimal(_adapter.GetFieldValue(retChar,
                  tp1Start, "QT2121_BUH_CFF")));
            }

            // Both amounts pass through Convert.ToInt32, so fractional values are rounded to whole
            // numbers before SetR stores them.
            aClientGroup.SetR(25,
              Convert.ToInt32(_adapter.GetFieldValue(retChar, start, "T2121_BUH_ARE")));
            aClientGroup.SetR(26,
              Convert.ToInt32(_adapter.GetFieldValue(retChar, start, "T2121_BUH_TAR")));
        }

        #endregion
    }
}
