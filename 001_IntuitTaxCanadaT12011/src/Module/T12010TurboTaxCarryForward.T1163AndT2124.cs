/*
 * Copies prior-year farm (T1163) and business or commission (T2124) statements from a TurboTax
 * return, read through _adapter, into carry-forward groups of a T12011Client: T1164 and T2125
 * copies, their client and owner groups, TP_80, AutoBusinessLease rows and CCA tables. Load1163
 * and LoadT2124 each walk up to four form copies, skip copies that are closed or empty, add a
 * carry-forward copy, fill its fields, load CCA and lease rows, then call a DoCommon helper for
 * the client-group fields. When returns are coupled, the retType 1 pass also fills the spouse's
 * client group for copies whose partner link succeeded. The found-form array is shared between
 * passes: each processed index i receives the partner-link result, and on the retType 0 pass any
 * index equal to a stored value is skipped, so the retType 1 pass must run first for that skipping
 * to happen.
 */
using System;
using System.Linq;

using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Client;
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.ProfileSupport.Misc;
using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.Canada.T1.Module;
using Intuit.Tax.Canada.T12011.Client;
using Intuit.Tax.Canada.T12011.CarryForward.TurboTax;

using ProFileTL.Field;

namespace Intuit.Tax.Canada.T12011.Module
{
    public partial class T12010TurboTaxCarryForward : TT1CarryForwardModule
    {
        /// <summary>
        /// Picks the owner return from retType: 1 selects the client, otherwise the spouse, falling
        /// back to the client when there is no spouse and retType is 0. iCounter starts at the
        /// owner's existing T1164 copy count for the retType 1 no-spouse case and the retType 0
        /// with-spouse case, and at 0 otherwise. It indexes the CCA class and asset tables, while
        /// copyNo from AddCombination indexes the form groups.
        /// </summary>
        private void Load1163(T12011Client t1Client, T12011Client t1Spouse, int retType, int[] aFoundFormArray)
        {
            // The two arrays are parallel, so index i pairs the i-th T1163 copy with its T1175 CCA
            // copy.
            string[] T1163FormName = new string[] { "T1163_FARMNAME", "T1163x2_FARMNAME", "T1163x3_FARMNAME", "T1163x4_FARMNAME" };
            string[] T1175FormName = new string[] { "T1175_CCA1A", "T1175x2_CCA1A", "T1175x3_CCA1A", "T1175x4_CCA1A" };
            // With no spouse and a retType other than 0 or 1, t1Owner stays null.
            T12011Client t1Owner = (retType == 1) ? t1Client : t1Spouse;
            if (t1Spouse == null && retType == 0)
                t1Owner = t1Client;

            int iCounter = 0;
            if (t1Spouse == null && retType == 1)
                iCounter = t1Client.T1164.CopyCount;

            if (t1Spouse != null && retType == 0)
                iCounter = t1Spouse.T1164.CopyCount;


            bool mainT1163 = false;
            string n;
            int i;
            for (i = 0; i < T1163FormName.Length; i++)
            {
                decimal formCount;
                string s;
                TSingleGroup aT1164Group;
                short copyNo;
                TSingleGroup aT1163Group;
                double d;
                decimal method;
                int year;
                int month;
                int day;
                TDateTime toDate;
                int nisaResult;
                string[] parms;
                TExpandingGroup CCAClass;
                int k;
                string sTP;

                // On the spouse pass with a spouse present, a copy is skipped when any entry of
                // aFoundFormArray equals its index. Those entries were written by the earlier
                // pass.
                if (retType == 0 && t1Spouse != null)
                {
                    int h = i;
                    if (aFoundFormArray.Any(t => t == h))
                        continue;
                }

                n = _adapter.GetFormName(T1163FormName[i]);
                // formCount is a scratch value reused for every yes/no item below. A rounded
                // T1163_LAST_Y of 1 skips the copy entirely, so iCounter does not advance for it.
                formCount = _adapter.GetGeneralTurboTaxItem(retType, n, "T1163_LAST_Y", out s);
                if (Math.Round(formCount) == 1)
                    continue;

                // A copy with no industry code and zero truncated sales and expenses is treated as
                // empty. For example, sales of 0.75 truncate to 0 and still count as empty.
                if (String.IsNullOrEmpty(_adapter.GetFieldText(retType, n, "T1163_INDCODE")) &&
                    Math.Truncate(_adapter.GetFieldValue(retType, n, "T1163_TOTSALES_1")) == 0 &&
                    Math.Truncate(_adapter.GetFieldValue(retType, n, "T1163_TOTEXPS")) == 0)
                    continue;

                string formCCA = _adapter.GetFormName(T1175FormName[i]);

                // AddCombination adds a carry-forward T1164 copy. Its CopyNo then selects the
                // matching T1163, T1164Owners and T1164Client groups, which keeps all of them
                // aligned to the same copy.
                aT1164Group = t1Owner.T1164[((TMultiForm)t1Owner.T1164).AddCombination(ProFileTL.Field.FieldFlags.CarryForward)];
                copyNo = aT1164Group.CopyNo;
                aT1163Group = t1Owner.T1163[copyNo];


                // Convert.ToByte throws when the rounded partner item falls outside 0 to 255.
                aT1163Group.SetB(3, Convert.ToByte(Math.Round(_adapter.GetGeneralTurboTaxItem(retType, n, "T1163_PRTNR", out s))));
                aT1163Group.SetB(30, 0);
                aT1163Group.SetS(13, _adapter.GetFieldText(retType, n, "T1163_IDNO"));
                aT1163Group.SetB(10, Convert.ToByte(T1TaxUtil.T1Post2001ProvinceToNumberWithFrench(_adapter.GetFieldText(retType, n, "T1163_PROV"))));

                // A positive year count is stored one higher, so 3 becomes 4. A zero or negative
                // value leaves the field untouched.
                d = (double)_adapter.GetFieldValue(retType, n, "T1163_YEARS");
                if (d > 0)
                    aT1163Group[1] = (decimal)(d + 1);
                // mainT1163 limits the self-employment flag and restricted-farm memo to the first
                // copy in this call whose T1163_RFLYES item is 1.
                if (!mainT1163)
                {
                    formCount = _adapter.GetGeneralTurboTaxItem(retType, n, "T1163_RFLYES", out s);
                    if (formCount == 1)
                    {
                        mainT1163 = true;
                        t1Owner.T1SelfEmploy.SetB(0, 1);
                        t1Owner.T1SelfEmploy.AppendMemo(ProFileTL.OFDType.Title, 0, ((TGPClient)t1Owner).GPFormSet.Strings[T12011Main.mstQuickTaxRestrictedFarm], true);
                    }
                }
                year = 0;
                month = 0;
                day = 0;
                // A zero or negative end date skips the date block. Otherwise the flag is 0 only
                // for a year ending on the last day of December. The next period runs from the day
                // after the prior end to 365 days after it, and the int casts drop any time
                // fraction.
                toDate = (TDateTime)_adapter.GetGeneralTurboTaxItem(retType, n, "T1163_TO", out s);
                if (toDate > 0)
                {
                    TDateTime.DecodeDate((decimal)toDate, ref year, ref month, ref day);
                    if (month == 12 && day == 31)
                    {
                        aT1164Group.SetB(1, 0);
                    }
                    else
                    {
                        aT1164Group.SetB(1, 1);
                    }

                    aT1164Group[1] = (decimal)((int)toDate + 1);
                    aT1164Group[2] = (decimal)((int)toDate + 365);
                }

                aT1164Group.SetS(1, _adapter.GetFieldText(retType, n, "T1163_FARMNAME"));
                aT1164Group.SetS(2, _adapter.GetFieldText(retType, n, "T1163_BUS_ID"));
                aT1164Group.SetS(3, _adapter.GetFieldText(retType, n, "T1163_FARMADD1"));
                aT1164Group.SetS(29, _adapter.GetFieldText(retType, n, "T1163_FARMADD2"));
                aT1164Group.SetS(30, _adapter.GetFieldText(retType, n, "T1163_FARMADD3"));
                aT1164Group.SetS(23, StrUtil.StripSpacesAndHyphens(_adapter.GetFieldText(retType, n, "T1163_POST")));
                // The sole-proprietor answer is inverted into field 3: an answer of 1 stores 0,
                // and any other value stores 1.
                formCount = _adapter.GetGeneralTurboTaxItem(retType, n, "T1163_SOLE", out s);
                if (formCount == 1)
                {
                    aT1164Group.SetB(3, 0);
                }
                else
                {
                    aT1164Group.SetB(3, 1);
                }
                // The FEED, LANDL and LANDT answers map directly: 1 stores 1, and anything else
                // stores 0.
                formCount = _adapter.GetGeneralTurboTaxItem(retType, n, "T1163_FEED", out s);
                if (formCount == 1)
                {
                    aT1164Group.SetB(6, 1);
                }
                else
                {
                    aT1164Group.SetB(6, 0);
                }

                formCount = _adapter.GetGeneralTurboTaxItem(retType, n, "T1163_LANDL", out s);
                if (formCount == 1)
                {
                    aT1164Group.SetB(7, 1);
                }
                else
                {
                    aT1164Group.SetB(7, 0);
                }

                formCount = _adapter.GetGeneralTurboTaxItem(retType, n, "T1163_LANDT", out s);
                if (formCount == 1)
                {
                    aT1164Group.SetB(8, 1);
                }
                else
                {
                    aT1164Group.SetB(8, 0);
                }

                // Accounting methods 1 to 3 are stored zero-based, so 2 becomes 1. A value outside
                // that range leaves field 2 unwritten.
                method = Math.Round(_adapter.GetGeneralTurboTaxItem(retType, n, "T1163_METH", out s));
                if (method > 0 && method <= 3)
                {
                    aT1164Group.SetB(2, Convert.ToByte(method - 1));
                }
                aT1164Group.SetS(24, _adapter.GetFieldText(retType, n, "T1163_INDCODE"));

                // T1163_LAST_N is inverted like the sole-proprietor flag: 1 stores 0, and anything
                // else stores 1.
                formCount = _adapter.GetGeneralTurboTaxItem(retType, n, "T1163_LAST_N", out s);
                if (formCount == 1)
                {
                    aT1164Group.SetB(5, 0);
                }
                else
                {
                    aT1164Group.SetB(5, 1);
                }

                aT1164Group[84] = Convert.ToDecimal(_adapter.GetFieldValue(retType, n, "T1163_OIA"));
                aT1164Group[83] = Convert.ToDecimal(_adapter.GetFieldValue(retType, n, "T1163_MIA"));
                // Loads the partner percentages and names for this copy into its owners group. The
                // result replaces aFoundFormArray[i], and the coupled-spouse block below runs only
                // when it isn't -1.
                nisaResult = GetNisaPartnerInfo1164(t1Owner.T1164Owners[copyNo], n, "T1163", "_PERCP", "_LASTP", "_FIRSTP", "_CORP", "_IDNO", retType);
                aFoundFormArray[i] = nisaResult;



                aT1164Group.SetS(0, _adapter.GetFieldText(retType, n, "T1163_PARTNAME"));
                aT1164Group.SetS(4, _adapter.GetFieldText(retType, n, "T1163_PARTNO"));


                // parms holds the farm form name, its T1175 form name and "0". The same CCA index
                // iCounter is used for the owner's tables and, when a spouse exists, for the
                // spouse's tables.
                parms = new string[] { n, formCCA, "0" };
                CCAClass = t1Owner.T1164CCAClass[iCounter];
                LoadCcaTable(t1Client, CCAClass, t1Owner.T1164CCAAsset[iCounter], parms, "T1175_CCA1H", "T1175_MV_CCA1A", retType, 4, 0);

                if (t1Spouse != null)
                    LoadCcaTable(t1Spouse, t1Spouse.T1164CCAClass[iCounter], t1Spouse.T1164CCAAsset[iCounter], parms, "T1175_CCA1H", "T1175_MV_CCA1A", retType, 4, 0);
                //Now handle the land data.
                for (k = 0; k <= 1; k++)
                {
                    // k = 0 reads the first land-lease set and k = 1 reads the "_B" set. Each set
                    // with a positive LE4 amount adds its own carry-forward AutoBusinessLease copy
                    // with one blank row.
                    if (k == 1)
                        sTP = "_B";
                    else
                        sTP = "";
                    d = (double)_adapter.GetFieldValue(retType, n, "T1163_LE4" + sTP);
                    if (d > 0)
                    {
                        TExpandingGroupRow land;

                        formCount = _adapter.GetGeneralTurboTaxItem(retType, n, "T1163_LCOM" + sTP, out s);


                        land = t1Owner.AutoBusinessLease[((TMultiForm)t1Owner.AutoBusinessLease).AddCombination(ProFileTL.Field.FieldFlags.CarryForward)].GetBlank();
                        // An LCOM item of -1 is stored as 0.
                        if (formCount != -1)
                            land[1] = formCount;
                        else
                            land[1] = 0;

                        land.SetR(6, Convert.ToDecimal(_adapter.GetFieldValue(retType, n, "T1163_LE4" + sTP)));
                        // Row field 4 holds LE3 plus ELC for the same set.
                        land.SetR(4, Convert.ToDecimal(_adapter.GetFieldValue(retType, n, "T1163_LE3" + sTP) + _adapter.GetFieldValue(retType, n, "T1163_ELC" + sTP)));
                    }
                }
                // The client-group fields go into the T1164Client copy that matches copyNo.
                Load1163DoCommon(t1Owner.T1164Client[copyNo], n, i, retType);
                //result spose who's main account flag is not main
                if (retType == 1 && _adapter.QTCoupled() && t1Spouse != null)
                {
                    if (nisaResult != -1)
                    {
                        TSingleGroup aT1164Group1 = t1Spouse.T1164Client[aT1164Group.CopyNo];
                        aT1164Group1.ChangeMode = ProFileTL.Field.FieldFlags.SpouseCarryForward;
                        t1Spouse.T1163[copyNo].ChangeMode = ProFileTL.Field.FieldFlags.SpouseCarryForward;
                        Load1163DoCommon(aT1164Group1, n, i, 0);
                    }
                }
                // Only copies that reach this point advance the CCA index, so skipped copies do
                // not consume a CCA slot.
                iCounter++;
            }

        }



        /// <summary>
        /// Fills the fields shared by client and spouse groups from the T2124 form named by start,
        /// reading from return whichReturn. Field 37 is marked FoundOnForm, with ZeroOut cleared,
        /// only when it is positive. Field 7 comes from the T1139 form's "_N_" item numbered
        /// currentIndex + 1, so index 0 reads T1139B_N_1 or T1139C_N_1.
        /// </summary>
        internal void LoadT2124DoCommon(T1Client t1Client, TSingleGroup aClientGroup, string start, string t1139Start, string tp801Start, int currentIndex, int whichReturn)
        {

            aClientGroup.SetS(2, _adapter.GetFieldText(whichReturn, start, _adapter.GetFormFieldName(start) + "_SIN"));

            aClientGroup[25] = Convert.ToDecimal(_adapter.GetFieldValue(whichReturn, start, _adapter.GetFormFieldName(start) + "_BUH_ARE"));
            aClientGroup[26] = Convert.ToDecimal(_adapter.GetFieldValue(whichReturn, start, _adapter.GetFormFieldName(start) + "_BUH_TAR"));
            aClientGroup[37] = Convert.ToDecimal(_adapter.GetFieldValue(whichReturn, start, _adapter.GetFormFieldName(start) + "_BUH_CFF"));
            if (aClientGroup[37] > 0)
                aClientGroup.AndOrRF(37, ~ProFileTL.Field.FieldFlags.ZeroOut, ProFileTL.Field.FieldFlags.FoundOnForm);

            aClientGroup[7] = Convert.ToDecimal(_adapter.GetFieldValue(whichReturn, t1139Start, t1139Start + "_N_" + Convert.ToString((currentIndex + 1))));
            // Only with a TP1 license, field 6 gets TP801_630 plus TP801_609 from tp801Start.
            // Without the license that name is empty and is not read.
            if (t1Client.TP1License)
                aClientGroup.SetR(6, Convert.ToDecimal(_adapter.GetFieldValue(whichReturn, tp801Start, "TP801_630")) + Convert.ToDecimal(_adapter.GetFieldValue(whichReturn, tp801Start, "TP801_609")));
        }

        /// <summary>
        /// Processes up to four business copies, or commission copies when commission is true.
        /// iCounter starts at the client's existing T2125 copy count and indexes the CCA tables.
        /// Every copy whose _YES item rounds to 0 and holds any data gets a new T2125 carry-forward
        /// copy.
        /// </summary>
        internal void LoadT2124(T12011Client t1Client, T12011Client t1Spouse, int retType, bool commission, int[] at2124FoundFormArray)
        {
            string[] T2124FormName = new string[] { "T2124_NAME", "T2124x2_NAME", "T2124x3_NAME", "T2124x4_NAME" };
            string[] T2124CFormName = new string[] { "T2124C_NAME", "T2124Cx2_NAME", "T2124Cx3_NAME", "T2124Cx4_NAME" };
            string[] TP80FormName = new string[] { "TP80_E10", "TP80x2_E10", "TP80x3_E10", "TP80x4_E10" };
            string[] TP80CFormName = new string[] { "TP80x5_E10", "TP80x6_E10", "TP80x7_E10", "TP80x8_E10" };
            string[] TP801FormName = new string[] { "TP801_A", "TP801x2_A", "TP801x3_A", "TP801x4_A" };
            string[] TP801CFormName = new string[] { "TP801x5_A", "TP801x6_A", "TP801x7_A", "TP801x8_A" };
            string[] parms = new string[3];
            string sPartnerID;

            int iCounter = t1Client.T2125.CopyCount;

            for (int i = 0; i <= 3; i++)
            {
                if (retType == 0)
                {
                    // On retType 0, any index found in the array is skipped by advancing i and
                    // restarting the scan, with k set to -1 and then incremented to 0. For
                    // example, entries {0, 1, -1, -1} move i from 0 to 1 to 2, and copy 2 is
                    // processed.
                    for (int k = 0; k < at2124FoundFormArray.Length; k++)
                    {
                        if (at2124FoundFormArray[k] == i)
                        {
                            i++;
                            k = -1;
                        }
                    }

                }
                // Once skipping pushes i past the last copy, the method returns instead of
                // continuing the loop.
                if (i >= T2124FormName.GetLength(0))
                    return;

                string s;
                string itemText;
                string t1139Form;
                // Commission mode reads the T2124C copies and T1139C; otherwise it reads the T2124
                // copies and T1139B.
                if (commission)
                {
                    s = T2124CFormName[i];
                    t1139Form = "T1139C";
                }
                else
                {
                    t1139Form = "T1139B";
                    s = T2124FormName[i];
                }
                string f = _adapter.GetFormName(s);
                string t = _adapter.GetFormFieldName(f);

                string TP80Name = String.Empty;
                string TP801Name = String.Empty;

                // The Quebec TP80 and TP801 names are set only with a TP1 license, with commission
                // copies mapped to x5 to x8. TP80Name stays a raw name and is resolved later,
                // while TP801Name is resolved here.
                if (t1Client.TP1License)
                {
                    if (commission)
                    {
                        TP80Name = TP80CFormName[i];
                        TP801Name = _adapter.GetFormName(TP801CFormName[i]);
                    }
                    else
                    {
                        TP80Name = TP80FormName[i];
                        TP801Name = _adapter.GetFormName(TP801FormName[i]);
                    }
                }

                decimal exists;
                // A _YES item that rounds to anything but 0 skips the copy, and iCounter is left
                // unchanged.
                exists = Math.Round(_adapter.GetGeneralTurboTaxItem(retType, f, t + "_YES", out itemText));
                if (exists == 0)
                {
                    int nisaResult;
                    // The copy is skipped only when all four are empty: 8125 is zero, there is no
                    // industry ID, F is not positive and the T1139 "_S_" entry for this copy is
                    // not positive. Any one of them nonzero is enough to load the copy.
                    if (!(Convert.ToInt32(_adapter.GetFieldValue(retType, f, t + "_8125")) == 0 &&
                        String.IsNullOrEmpty(_adapter.GetFieldText(retType, f, t + "_INDID")) &&
                        Convert.ToInt32(_adapter.GetFieldValue(retType, f, t + "_F")) <= 0 &&
                        Convert.ToInt32(_adapter.GetFieldValue(retType, t1139Form, t1139Form + "_S_" + Convert.ToString(i + 1))) <= 0))
                    {

                        // The new T2125 copy number indexes T2125Client, T2125Owners, TP_80Owners,
                        // TP_80 and TP_80Client, keeping them aligned.
                        TSingleGroup T2125 = t1Client.T2125[((TMultiForm)t1Client.T2125).AddCombination(ProFileTL.Field.FieldFlags.CarryForward)];
                        int T2125CopyNo = T2125.CopyNo;
                        TSingleGroup T2125Client = t1Client.T2125Client[T2125CopyNo];

                        TDateTime dDate;
                        dDate = (TDateTime)_adapter.GetGeneralTurboTaxItem(retType, f, t + "_TO", out itemText);

                        // Same fiscal-period rule as the farm loader: a December 31 end gives flag
                        // 0, and the new period spans the day after the prior end to 365 days
                        // after it.
                        if (dDate > 0)
                        {
                            int year = 0, month = 0, day = 0;

                            TDateTime.DecodeDate(dDate, ref year, ref month, ref day);

                            if (month == 12 && day == 31)
                                T2125.SetB(1, 0);
                            else
                                T2125.SetB(1, 1);

                            T2125[1] = dDate + 1;
                            T2125[2] = dDate + 365;
                        }


                        // parms is shared across iterations. Slot 2 carries the license flag, and
                        // slots 0 and 1 are reset before each CCA load.
                        parms[2] = t1Client.TP1License ? "1" : "0";

                        // Commission copies set flag 2 to 1. Business copies leave it unwritten.
                        if (commission)
                            T2125.SetB(2, 1);

                        T2125.SetS(3, _adapter.GetFieldText(retType, f, t + "_NAME"));
                        T2125.SetS(4, _adapter.GetFieldText(retType, f, t + "_COM"));

                        T2125.SetS(5, _adapter.GetFieldText(retType, f, t + "_ADDR1"));
                        T2125.SetS(6, _adapter.GetFieldText(retType, f, t + "_INDID"));
                        T2125.SetS(7, _adapter.GetFieldText(retType, f, t + "_ADDR2"));
                        T2125.SetS(10, _adapter.GetFieldText(retType, f, t + "_ADDR3"));
                        T2125.SetS(8, StrUtil.StripSpacesAndHyphens(_adapter.GetFieldText(retType, f, t + "_POST")));
                        sPartnerID = _adapter.GetFieldText(retType, f, t + "_PARTID");
                        // A partner ID starting with 'h' or 'H' is stored without that letter, so
                        // "H123" becomes "123". Any other value, including empty, is stored as is
                        // after field 9 gets Mod63 set and ZeroOut cleared.
                        if (!String.IsNullOrEmpty(sPartnerID) && (sPartnerID[0] == 'h' || sPartnerID[0] == 'H'))
                        {
                            T2125.SetS(9, sPartnerID.Substring(1, sPartnerID.Length - 1));
                        }
                        else
                        {
                            T2125.AndOrSF(9, ~FieldFlags.ZeroOut, ProFileTL.Field.FieldFlags.Mod63);
                            T2125.SetS(9, sPartnerID);
                        }

                        T2125.SetS(11, _adapter.GetFieldText(retType, f, t + "_TAXID"));
                        T2125.SetS(12, _adapter.GetFieldText(retType, f, t + "_BUSID"));
                        T2125[13] = Convert.ToDecimal(_adapter.GetFieldValue(retType, f, t + "_8203"));


                        // The TP_80 owners are passed only with a TP1 license. The name array
                        // matches the commission mode, so the link looks at the same kind of form.
                        nisaResult = GetPartnerInfotoLink(t1Client.T2125Owners[T2125CopyNo],
                                        (t1Client.TP1License ?
                                            t1Client.TP_80Owners[T2125CopyNo] :
                                            null),
                                        (commission ?
                                            T2124CFormName :
                                            T2124FormName), retType, i, false);

                        // Records the link result for the retType 0 pass to skip on. A result of 0
                        // or more also enables the spouse block below.
                        at2124FoundFormArray[i] = nisaResult;

                        TExpandingGroup tCCA;

                        // The CCA tables are indexed by the running iCounter, not by T2125CopyNo.
                        tCCA = t1Client.T2125CCAClass[iCounter];



                        // Both branches load the same tables and differ only in the CCA1H field
                        // name passed for business versus commission forms.
                        if (!commission)
                        {
                            parms[0] = f;
                            parms[1] = _adapter.GetFormName(TP80Name);
                            LoadCcaTable(t1Client, tCCA, t1Client.T2125CCAAsset[iCounter], parms, "T2124_CCA1H", "_MV_CCA1A", retType, 7, 0);
                        }
                        else
                        {
                            parms[0] = f;
                            parms[1] = _adapter.GetFormName(TP80Name);
                            LoadCcaTable(t1Client, tCCA, t1Client.T2125CCAAsset[iCounter], parms, "T2124C_CCA1H", "_MV_CCA1A", retType, 7, 0);
                        }

                        //Now handle the lease data
                        int k;
                        // sTP becomes "_B" only after the ELC read, so the ELC name is chosen
                        // inline and the LCOM, LE4 and LE3 names use the updated suffix.
                        string sTP = string.Empty;
                        for (k = 0; k <= 1; k++)
                        {
                            decimal lses;
                            lses = Convert.ToDecimal(_adapter.GetFieldValue(retType, f,
                                t + (k == 0 ? "_ELC" : "_ELC_B")));
                            if (k == 1)
                                sTP = "_B";

                            if (lses > 0)
                            {
                                TExpandingGroupRow land;


                                // Each lease set with a positive ELC amount adds its own
                                // carry-forward AutoBusinessLease copy with one blank row.
                                land = t1Client.AutoBusinessLease[((TMultiForm)t1Client.AutoBusinessLease).AddCombination(ProFileTL.Field.FieldFlags.CarryForward)].GetBlank();
                                var lsecom = _adapter.GetGeneralTurboTaxItem(retType, f, t + "_LCOM" + sTP, out itemText);
                                decimal lsecomNo = unchecked((decimal)lsecom);
                                // -1 values are stored as 0.
                                if (lsecomNo != -1)
                                    land[1] = lsecomNo;
                                else
                                    land[1] = 0;

                                var le4 = Convert.ToDecimal(_adapter.GetFieldValue(retType, f, t + "_LE4" + sTP));
                                if (le4 != -1)
                                    land.SetR(6, le4);
                                else
                                    land.SetR(6, 0);

                                // LE3 is combined with the positive ELC amount before the -1 test,
                                // so row field 4 holds their sum.
                                var le3 = Convert.ToDecimal(_adapter.GetFieldValue(retType, f, t + "_LE3" + sTP));
                                le3 += lses;
                                if (le3 != -1)
                                    land.SetR(4, le3);
                                else
                                    land.SetR(4, 0);
                            }
                        }

                        TSingleGroup aTP80Client;
                        aTP80Client = t1Client.TP_80Client[T2125CopyNo];




                        // GetFormName(s) resolves to the same form as f. Client-group fields are
                        // read from the current return.
                        LoadT2124DoCommon(t1Client, T2125Client, _adapter.GetFormName(s), t1139Form, TP801Name, i, retType);
                        string sTP80Form = String.Empty;
                        // TP80 fields are written only with a TP1 license, and sTP80Form stays
                        // empty otherwise.
                        if (t1Client.TP1License)
                        {
                            TSingleGroup TP80 = t1Client.TP_80[T2125CopyNo];

                            sTP80Form = _adapter.GetFormName(TP80Name);
                            TP80.SetS(5, _adapter.GetFieldText(retType, sTP80Form, "TP80_16_3"));
                            // Each value joins a main text with its "_1" continuation, and only
                            // the continuation is trimmed.
                            TP80.SetS(10, _adapter.GetFieldText(retType, sTP80Form, "TP80_22") + _adapter.GetFieldText(retType, sTP80Form, "TP80_22_1").Trim().Trim());
                            TP80.SetS(11, _adapter.GetFieldText(retType, sTP80Form, "TP80_24") + _adapter.GetFieldText(retType, sTP80Form, "TP80_24_1").Trim().Trim());
                            TP80.SetS(13, _adapter.GetFieldText(retType, sTP80Form, "TP80_SHELID"));
                            TP80.SetS(14, _adapter.GetFieldText(retType, sTP80Form, "TP80_80_1"));
                            TP80.SetS(15, _adapter.GetFieldText(retType, sTP80Form, "TP80_80"));
                            TP80.SetS(16, _adapter.GetFieldText(retType, sTP80Form, "TP80_82_1"));
                            TP80.SetS(18, _adapter.GetFieldText(retType, sTP80Form, "TP80_84_1"));
                            TP80.SetS(17, _adapter.GetFieldText(retType, sTP80Form, "TP80_82"));
                            TP80.SetS(19, _adapter.GetFieldText(retType, sTP80Form, "TP80_84"));
                            TP80.SetS(20, _adapter.GetFieldText(retType, sTP80Form, "TP80_86_1"));
                            TP80.SetR(8, Convert.ToDecimal(_adapter.GetFieldValue(retType, sTP80Form, "TP80_83")));
                            TP80.SetR(9, Convert.ToDecimal(_adapter.GetFieldValue(retType, sTP80Form, "TP80_85")));
                            TP80.SetR(10, Convert.ToDecimal(_adapter.GetFieldValue(retType, sTP80Form, "TP80_87")));
                            TP80.SetS(21, _adapter.GetFieldText(retType, sTP80Form, "TP80_86"));
                            TP80.SetS(22, _adapter.GetFieldText(retType, sTP80Form, "TP80_90_1"));
                            TP80.SetS(23, StrUtil.StripSpacesAndHyphens(_adapter.GetFieldText(retType, sTP80Form, "TP80_90")));

                            // TP80 field 21 is written only when TP80_144 differs from the T2125
                            // field 13 amount read from 8203. It is then marked FoundOnForm with
                            // ZeroOut cleared.
                            if (T2125[13] != Convert.ToDecimal(_adapter.GetFieldValue(retType, sTP80Form, "TP80_144")))
                            {
                                TP80.SetR(21, Convert.ToDecimal(_adapter.GetFieldValue(retType, sTP80Form, "TP80_144")));
                                TP80.AndOrRF(21, ~ProFileTL.Field.FieldFlags.ZeroOut, ProFileTL.Field.FieldFlags.FoundOnForm);
                            }

                            aTP80Client.SetR(47, Convert.ToDecimal(_adapter.GetFieldValue(retType, sTP80Form, "TP80_534")));
                        }

                        //result spose who's main account flag is not main
                        if (retType == 1)
                        {
                            // On the client pass of a coupled return with a linked partner, the
                            // spouse's T2125Client copy at the same number is switched to
                            // SpouseCarryForward and filled from return 0. With a license, its
                            // TP80 client field 47 is also filled from return 0.
                            if (_adapter.QTCoupled() && t1Spouse != null)
                            {
                                if (nisaResult >= 0)
                                {
                                    TSingleGroup aT2125Client = t1Spouse.T2125Client[T2125CopyNo];
                                    aT2125Client.ChangeMode = ProFileTL.Field.FieldFlags.SpouseCarryForward;

                                    if (t1Client.TP1License)
                                    {
                                        TSingleGroup aTP80ClientS = t1Spouse.TP_80Client[T2125CopyNo];
                                        aTP80ClientS.ChangeMode = ProFileTL.Field.FieldFlags.SpouseCarryForward;
                                        aTP80ClientS.SetR(47, Convert.ToDecimal(_adapter.GetFieldValue(0, sTP80Form, "TP80_534")));
                                    }

                                    LoadT2124DoCommon(t1Client, aT2125Client, _adapter.GetFormName(s), t1139Form, TP801Name, i, 0);
                                }
                            }
                        }
                        // Only loaded copies advance the CCA index.
                        iCounter++;
                    }
                }

            }

        }





        /// <summary>
        /// Fills the same shared client-group fields as LoadT2124DoCommon, but resolves the form
        /// and field names from start itself. Field 7 always comes from the T1139P form. Field 6 is
        /// written without a license check and holds the sum of the TP801 _630 and _609 values read
        /// from tp801Start.
        /// </summary>
        internal void LoadT2032DoCommon(TSingleGroup aClientGroup, string start, string tp80Start, string t1139Start, string tp801Start, int whichReturn, int currentIndex)
        {
            string t = _adapter.GetFormFieldName(start);
            string n = _adapter.GetFormName(start);

            aClientGroup[25] = Convert.ToDecimal(_adapter.GetFieldValue(whichReturn, n, t + "_BUH_ARE"));
            aClientGroup[26] = Convert.ToDecimal(_adapter.GetFieldValue(whichReturn, _adapter.GetFormName(start), _adapter.GetFormFieldName(start) + "_BUH_TAR"));
            aClientGroup[37] = Convert.ToDecimal(_adapter.GetFieldValue(whichReturn, _adapter.GetFormName(start), _adapter.GetFormFieldName(start) + "_BUH_CFF"));
            if (aClientGroup[37] > 0)
                aClientGroup.AndOrRF(37, ~ProFileTL.Field.FieldFlags.ZeroOut, ProFileTL.Field.FieldFlags.FoundOnForm);

            // currentIndex is zero-based, so index 0 reads T1139P_N_1.
            aClientGroup[7] = Convert.ToDecimal(_adapter.GetFieldValue(whichReturn, "T1139P", "T1139P_N_" + Convert.ToString((currentIndex + 1))));

            aClientGroup.R[6] = Convert.ToDecimal(_adapter.GetFieldValue(whichReturn, _adapter.GetFormName(tp801Start), _adapter.GetFormFieldName(tp801Start) + "_630") +
                _adapter.GetFieldValue(whichReturn, _adapter.GetFormName(tp801Start), _adapter.GetFormFieldName(tp801Start) + "_609"));
        }
    }
}
