/*
 * Helpers for the client's yearly return that test a capital gains figure, choose an address
 * letter code, derive a province code from text, pair spouse fields, build a salutation, and keep
 * T5013 and T4A slips linked to copies of the T2125, T2042 and T2121 business forms. PreCalcT5013
 * visits every T5013 slip and links it to one form collection through PreCalcT5013_LinkBusiness,
 * then clears its links to the others through PreCalcT5013_FindAndRemoveBusinessLink.
 * LinkT4AtoT2125 does the same for T4A slips in two independent parts, each driven by a "T2125 #n"
 * label string: it checks the label, falls back to a suitable copy or adds one, and writes the
 * label back. The ShareBusiness helpers copy owner and T776 fields from the spouse whose copy
 * changed to the other spouse. Every method is static and takes the client, and sometimes the
 * spouse, as arguments.
 */
using System;
using System.Collections;
using Intuit.Tax.ProfileSupport;
using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.ProfileSupport.Province;
using Intuit.Tax.Engine.Audit;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.Engine.Module;
using Intuit.Tax.Engine.Field;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T12011.Module;
using Intuit.Tax.Canada.T1.Util;
using ProFileTL;
using ProFileTL.Group;
using ProFileTL.Field;
using ProFileTL.Audit;
using ProFileTL.Options;
using ProFileTL.Form;
using ProFileTL.Module;
using ProFileTL.Client;
using ProFileTL.Collection;
using ProFileTL.Language;
using Intuit.Tax.Canada.T12011;

namespace Intuit.Tax.Canada.T12011.Client
{
    public partial class T12011Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder
    {
        /// <summary>
        /// Returns true when T1 value 33 differs from the expected figure. The expected figure is
        /// the negated gains when gains are positive, otherwise Schedule 3 value 108 passed through
        /// CFindPos.
        /// </summary>
        private static bool CheckTaxableCapitalGains(T12011Client GPClient)
        {
            Decimal gains = 0m;
            // Gains are computed only when the T1Info value 4 lies inside the tax year, both ends
            // inclusive. Outside that range gains stays 0, so the Schedule 3 comparison is used.
            if (GPClient.T1Info.R[4] >= (decimal)TaxConstants.StartOfTaxYear && GPClient.T1Info.R[4] <= (decimal)TaxConstants.EndOfTaxYear)
            {
                // Gains are T1A value 105 less the net capital loss value 75, passed through
                // CFindPos. For example, 500 and 200 give 300.
                gains = MathUtil.CFindPos(GPClient.T1A.R[105] - GPClient.T1NetCapitalLosses.PeekR(75));
            }
            bool result;
            if (gains > 0m)
            {
                // The stored value is compared with the negative of gains. With gains of 300, the
                // method returns false only when value 33 holds -300.
                result = (GPClient.T1.R[33] != -gains);
            }
            else
            {
                result = (GPClient.T1.R[33] != MathUtil.CFindPos(GPClient.Schedule3.R[108]));
            }
            return result;
        }

        /// <summary>
        /// Chooses a code from 0 to 3, with the first matching test winning. A nonzero T1Info value
        /// 4 gives 2, even if the bankruptcy byte is also set. Otherwise a positive bankruptcy byte
        /// gives 3. The joint-letter option gives 1, but only when coupled is true. Everything else
        /// gives 0.
        /// </summary>
        public static byte CalcAddress_ChooseLetter(T12011Client client, bool coupled)
        {
            byte result;
            if (client.T1Info[4] != 0m)
            {
                result = 2;
            }
            else if (client.Bankrupt.B[1] > 0)
            {
                result = 3;
            }
            else if (coupled && client.GPFormSet.Get_GeneralOptionCheckBox(T12011Module.JointClientLetterKey))
            {
                result = 1;
            }
            else
            {
                result = 0;
            }
            return result;
        }

        /// <summary>
        /// Runs only while T1 byte 6 is still 0 and bit 64 of the T1Info string 9 flags is set. The
        /// province text in string 9 is matched first against the post-2001 shortcut list and then
        /// against the item list of the field dictionary entry for T1 field 6. A match writes the
        /// same value to both T1 byte 6 and T1Info byte 11.
        /// </summary>
        public static void CalcAddress_FindProvince(T12011Client client)
        {
            if (client.T1.PeekB(6) == 0 && ((int)client.T1Info.SF[9] & 64) != 0)
            {
                // Both branches below write with Debugging off, and it is set back to true once
                // either branch has finished.
                client.Debugging = false;
                int values;
                if (StrUtil.GetEnumValue(client.T1Info.S[9], T1ProvinceConst.T1Post2001ProvinceShortCuts, out values, false))
                {
                    client.T1.B[6] = (byte)values;
                    client.T1Info.B[11] = (byte)values;
                }
                else
                {
                    // The dictionary entry is looked up by the code of T1 field 6 in the T1 group.
                    // If no entry is found, nothing is written.
                    IFieldDictionaryItem fieldDictionaryItem = client.GPFormSet.FindFieldDictionaryItem(TFieldCode.GetFieldCode(client.T1.GroupID, 0, 0, 6, (FieldData)2));
                    if (fieldDictionaryItem != null)
                    {
                        if (StrUtil.GetEnumValue(client.T1Info.S[9], fieldDictionaryItem.Items, out values, false))
                        {
                            // A match from the dictionary list is accepted only when it is a
                            // defined T1Province value.
                            if (Enum.IsDefined(typeof(T1Province), (short)values))
                            {
                                client.T1Info.B[11] = (byte)values;
                                client.T1.B[6] = (byte)values;
                            }
                            else if (client.T1Info.PeekB(11) == 0 && client.T1.PeekB(6) == 0)
                            {
                                client.T1Info.B[11] = 13;
                                client.T1.B[6] = 13;
                            }
                        }
                    }
                }
                client.Debugging = true;
            }
        }

        /// <summary>
        /// Does nothing without a spouse. Otherwise it pairs the two returns crosswise, so the
        /// client's byte 41 goes with the spouse's byte 51 and the client's byte 51 with the
        /// spouse's byte 41.
        /// </summary>
        public static void CalcSpousePrisonQuestion(T12011Client T1Client, T12011Client T1Spouse)
        {
            if (T1Spouse != null)
            {
                T1TaxUtil.SpouseShare2Bytes(T1Client.T1Info, 41, T1Spouse.T1Info, 51);
                T1TaxUtil.SpouseShare2Bytes(T1Client.T1Info, 51, T1Spouse.T1Info, 41);
            }
        }

        /// <summary>
        /// T1Spouse must not be null, because its T1 string 1 is read on every path. A non-empty
        /// spouse string 1 selects the joint format string, and an empty one selects the single
        /// format.
        /// </summary>
        public static string MakeSalutation(T12011Client T1Client, T12011Client T1Spouse)
        {
            ISparseStrings strings = T1Client.GPLanguageSet.Strings;
            string result;
            string salutationFormat = strings[T12011Main.mstSalutation];
            string jointSalutationFormat = strings[T12011Main.mstJointSalutation];
            if (T1Client.GPFormSet.Get_GeneralOptionRadio(T12011Module.SalutationKey) == T12011Module.lsFormal)
            {
                // In the formal style each person contributes T1Info string 2 followed by T1
                // string 2.
                if (T1Spouse.T1.S[1] != "")
                {
                    // The T1 strings 2 are compared after lowercasing both, so text differing only
                    // in case counts as equal. In that case the shared text is written once, after
                    // the spouse's part. For example, client parts A and C with spouse parts B and
                    // C give the format arguments "A" and "B C". That shared text is not trimmed
                    // here, while the other branch trims both.
                    if (T1Client.T1.S[2].ToLower().CompareTo(T1Spouse.T1.S[2].ToLower()) == 0)
                    {
                        result = string.Format(jointSalutationFormat, T1Client.T1Info.S[2], T1Spouse.T1Info.S[2] + " " + T1Client.T1.S[2]);
                    }
                    else
                    {
                        result = string.Format(jointSalutationFormat, T1Client.T1Info.S[2] + " " + T1Client.T1.S[2].Trim(), T1Spouse.T1Info.S[2] + " " + T1Spouse.T1.S[2].Trim());
                    }
                    // The audit is raised after the salutation is built, so a missing spouse
                    // T1Info string 2 still yields a salutation, with a leading space in the
                    // spouse's part.
                    if (T1Spouse.T1Info.S[2] == "")
                    {
                        T1Client.AddAudit(T12011Main.adNoSpouseTitle);
                    }
                }
                else
                {
                    result = string.Format(salutationFormat, T1Client.T1Info.S[2] + " " + T1Client.T1.S[2].Trim());
                }
            }
            else if (T1Spouse.T1.S[1] != "")
            {
                result = string.Format(jointSalutationFormat, T1Client.T1.S[1], T1Spouse.T1.S[1]);
            }
            else
            {
                result = string.Format(salutationFormat, T1Client.T1.S[1]);
            }
            IGPGlobalOptions globalOptions = ((IGPModule)T1Client.GPFormSet).GlobalOptions;
            // Global option 22 with an integer value of 1 uppercases the finished text in every
            // style. A null options object leaves the case unchanged.
            if (globalOptions != null && globalOptions.Option((OGlobalOptions)22).AsInteger == 1)
            {
                result = result.ToUpper();
            }
            return result;
        }

        /// <summary>
        /// Returns the business copy linked to the slip. If the slip has no link into Business, a
        /// copy is added with flag 64 and linked to it. The spouse copy is taken at the same
        /// CopyNo, which keeps the two collections index-aligned, and it is linked to the slip too.
        /// </summary>
        public static TSingleGroup PreCalcT5013_LinkBusiness(TSingleGroup a5013Slip, TMultiSingle Business, TMultiSingle SpouseBusiness, string FormName)
        {
            TSingleGroup business = a5013Slip.FindLinkSingle(Business);
            if (business == null)
            {
                business = Business[Business.AddCombination((FieldFlags)64)];
                business.AddLink(a5013Slip);
            }
            TSingleGroup spouseBusiness;
            if (SpouseBusiness != null)
            {
                spouseBusiness = SpouseBusiness[business.CopyNo];
                spouseBusiness.AddLink(a5013Slip);
            }
            else
            {
                spouseBusiness = null;
            }
            // The pair is passed to Spouse2Bytes with byte 3 and value 1. The spouse side may be
            // null here.
            StructUtil.Spouse2Bytes(business, spouseBusiness, 3, 1);
            // The label has no space before the hash, so copy 0 of T2125 gives "T2125#1".
            a5013Slip.S[4] = string.Format(FormName + "#{0}", business.CopyNo + 1);
            return business;
        }

        /// <summary>
        /// Does nothing when the slip has no link into Business. Otherwise it removes the link and
        /// sets that copy's byte 3 to 2.
        /// </summary>
        public static void PreCalcT5013_FindAndRemoveBusinessLink(TSingleGroup a5013Slip, TMultiSingle Business)
        {
            TSingleGroup business = a5013Slip.FindLinkSingle(Business);
            if (business != null)
            {
                business.RemoveLink(a5013Slip);
                business.B[3] = 2;
            }
        }

        /// <summary>
        /// Summary byte 1 is recomputed on each call from the license: 1 for Premier, otherwise 0.
        /// Slips are linked only while it is 1.
        /// </summary>
        public static void PreCalcT5013(T12011Client T1Client, T12011Client T1Spouse)
        {
            if (T1Client.ClientLicense.IsPremier)
            {
                T1Client.T5013Summary.B[1] = 1;
            }
            else
            {
                T1Client.T5013Summary.B[1] = 0;
            }
            for (int i = 0; i < T1Client.T5013Table.GroupCount; i++)
            {
                TSingleGroup slip = T1Client.T5013Table[i];
                // Value 72 is 100 minus value 71, passed through CFindPos. This runs for every
                // slip, whether it is linked or not.
                slip[72] = MathUtil.CFindPos(100 - slip[71]);
                ArrayList businessCodes = new ArrayList(new T12011Client.TT5013BusinessCode[]
                {
                    T12011Client.TT5013BusinessCode.bc135Business,
                    T12011Client.TT5013BusinessCode.bc137Professional,
                    T12011Client.TT5013BusinessCode.bc139Commission,
                    T12011Client.TT5013BusinessCode.bc141Farming,
                    T12011Client.TT5013BusinessCode.bc143Fishing
                });
                // A slip takes part only if its byte 1 is one of the five listed codes and the
                // summary flag is 1. Every other slip drops all its links in the final branch.
                if (businessCodes.Contains((T12011Client.TT5013BusinessCode)slip.B[1]) && T1Client.T5013Summary.B[1] == 1)
                {
                    // The mask -5 has every bit set except 4, and -262145 every bit except 262144.
                    // The byte 3 flags lose bit 4, and the string 4 flags lose 262144 and gain 4.
                    // The disabled branches below reverse this on string 4.
                    slip.AndOrBF(3, unchecked((FieldFlags)(-5)), 0);
                    slip.AndOrSF(4, unchecked((FieldFlags)(-262145)), (FieldFlags)4);
                    // Byte 3 equal to 1 selects linking. Any other value clears the label and
                    // every link but keeps the slip's settings.
                    if (slip.B[3] == 1)
                    {
                        switch ((T12011Client.TT5013BusinessCode)slip.B[1])
                        {
                            case T12011Client.TT5013BusinessCode.bc135Business:
                            case T12011Client.TT5013BusinessCode.bc137Professional:
                            case T12011Client.TT5013BusinessCode.bc139Commission:
                                {
                                    TSingleGroup business;
                                    TSingleGroup spouseBusiness;
                                    if (T1Spouse != null)
                                    {
                                        // The spouse copy is read again at the linked copy's
                                        // index, so the checks below can write both spouses'
                                        // copies together.
                                        business = T12011Client.PreCalcT5013_LinkBusiness(slip, T1Client.T2125, T1Spouse.T2125, "T2125");
                                        spouseBusiness = T1Spouse.T2125[business.CopyNo];
                                    }
                                    else
                                    {
                                        business = T12011Client.PreCalcT5013_LinkBusiness(slip, T1Client.T2125, null, "T2125");
                                        spouseBusiness = null;
                                    }
                                    if (business != null)
                                    {
                                        bool isBusinessOrCommission = (T12011Client.TT5013BusinessCode)slip.B[1] == T12011Client.TT5013BusinessCode.bc135Business || (T12011Client.TT5013BusinessCode)slip.B[1] == T12011Client.TT5013BusinessCode.bc139Commission;
                                        // Codes 135 and 139 force byte 4 of both copies to 0, and
                                        // code 137 forces it to 1. The write happens only when the
                                        // client's copy differs, so copies that already match are
                                        // left alone.
                                        if (isBusinessOrCommission)
                                        {
                                            if (business.PeekB(4) != 0)
                                            {
                                                StructUtil.Spouse2Bytes(business, spouseBusiness, 4, 0);
                                            }
                                        }
                                        else if ((T12011Client.TT5013BusinessCode)slip.B[1] == T12011Client.TT5013BusinessCode.bc137Professional)
                                        {
                                            if (business.PeekB(4) != 1)
                                            {
                                                StructUtil.Spouse2Bytes(business, spouseBusiness, 4, 1);
                                            }
                                        }
                                    }
                                    // A slip is linked to one form type at a time, so any links it
                                    // has into the farming and fishing collections of either
                                    // spouse are removed.
                                    T12011Client.PreCalcT5013_FindAndRemoveBusinessLink(slip, T1Client.T2042);
                                    T12011Client.PreCalcT5013_FindAndRemoveBusinessLink(slip, T1Client.T2121);
                                    if (T1Spouse != null)
                                    {
                                        T12011Client.PreCalcT5013_FindAndRemoveBusinessLink(slip, T1Spouse.T2042);
                                        T12011Client.PreCalcT5013_FindAndRemoveBusinessLink(slip, T1Spouse.T2121);
                                    }
                                    break;
                                }
                            // Farming slips link to T2042 and drop any T2125 and T2121 links.
                            // Fishing slips do the same with T2121. These cases do not touch byte
                            // 4.
                            case T12011Client.TT5013BusinessCode.bc141Farming:
                                if (T1Spouse != null)
                                {
                                    T12011Client.PreCalcT5013_LinkBusiness(slip, T1Client.T2042, T1Spouse.T2042, "T2042");
                                }
                                else
                                {
                                    T12011Client.PreCalcT5013_LinkBusiness(slip, T1Client.T2042, null, "T2042");
                                }
                                T12011Client.PreCalcT5013_FindAndRemoveBusinessLink(slip, T1Client.T2125);
                                T12011Client.PreCalcT5013_FindAndRemoveBusinessLink(slip, T1Client.T2121);
                                if (T1Spouse != null)
                                {
                                    T12011Client.PreCalcT5013_FindAndRemoveBusinessLink(slip, T1Spouse.T2125);
                                    T12011Client.PreCalcT5013_FindAndRemoveBusinessLink(slip, T1Spouse.T2121);
                                }
                                break;
                            case T12011Client.TT5013BusinessCode.bc143Fishing:
                                if (T1Spouse != null)
                                {
                                    T12011Client.PreCalcT5013_LinkBusiness(slip, T1Client.T2121, T1Spouse.T2121, "T2121");
                                }
                                else
                                {
                                    T12011Client.PreCalcT5013_LinkBusiness(slip, T1Client.T2121, null, "T2121");
                                }
                                T12011Client.PreCalcT5013_FindAndRemoveBusinessLink(slip, T1Client.T2125);
                                T12011Client.PreCalcT5013_FindAndRemoveBusinessLink(slip, T1Client.T2042);
                                if (T1Spouse != null)
                                {
                                    T12011Client.PreCalcT5013_FindAndRemoveBusinessLink(slip, T1Spouse.T2125);
                                    T12011Client.PreCalcT5013_FindAndRemoveBusinessLink(slip, T1Spouse.T2042);
                                }
                                break;
                        }
                    }
                    else
                    {
                        // Clearing the label and swapping the string 4 flag bits undoes what the
                        // enabling branch above set.
                        slip.S[4] = "";
                        slip.AndOrSF(4, unchecked((FieldFlags)(-5)), (FieldFlags)262144);
                        T12011Client.PreCalcT5013_FindAndRemoveBusinessLink(slip, T1Client.T2125);
                        T12011Client.PreCalcT5013_FindAndRemoveBusinessLink(slip, T1Client.T2042);
                        T12011Client.PreCalcT5013_FindAndRemoveBusinessLink(slip, T1Client.T2121);
                        if (T1Spouse != null)
                        {
                            T12011Client.PreCalcT5013_FindAndRemoveBusinessLink(slip, T1Spouse.T2125);
                            T12011Client.PreCalcT5013_FindAndRemoveBusinessLink(slip, T1Spouse.T2042);
                            T12011Client.PreCalcT5013_FindAndRemoveBusinessLink(slip, T1Spouse.T2121);
                        }
                    }
                }
                else
                {
                    slip.S[4] = "";
                    slip.AndOrSF(4, unchecked((FieldFlags)(-5)), (FieldFlags)262144);
                    // Byte 3 is forced to 0 and gains flag 4, since the mask -1 keeps every
                    // existing bit.
                    slip.B[3] = 0;
                    slip.AndOrBF(3, unchecked((FieldFlags)(-1)), (FieldFlags)4);
                    T12011Client.PreCalcT5013_FindAndRemoveBusinessLink(slip, T1Client.T2125);
                    T12011Client.PreCalcT5013_FindAndRemoveBusinessLink(slip, T1Client.T2042);
                    T12011Client.PreCalcT5013_FindAndRemoveBusinessLink(slip, T1Client.T2121);
                    if (T1Spouse != null)
                    {
                        T12011Client.PreCalcT5013_FindAndRemoveBusinessLink(slip, T1Spouse.T2125);
                        T12011Client.PreCalcT5013_FindAndRemoveBusinessLink(slip, T1Spouse.T2042);
                        T12011Client.PreCalcT5013_FindAndRemoveBusinessLink(slip, T1Spouse.T2121);
                    }
                }
            }
        }

        /// <summary>
        /// Removes each link from the slip to a T2125 copy whose label "T2125 #n" (n = CopyNo + 1)
        /// differs from LinkDesc. With LinkDesc "T2125 #2", a link to copy 1 is kept and links to
        /// copies 0 and 2 are removed. Callers pass the slip's other label, so the link owned by
        /// the other part survives.
        /// </summary>
        public static void LinkT4AtoT2125_CleanUpT4ALink(TMultiSingle aT2125, TSingleGroup T4ASlip, string LinkDesc)
        {
            for (int i = 0; i < aT2125.CopyCount; i++)
            {
                TSingleGroup linked = T4ASlip.FindLinkSingle(aT2125[i]);
                if (linked != null && LinkDesc != string.Format("T2125 #{0}", linked.CopyNo + 1))
                {
                    T4ASlip.RemoveLink(linked);
                }
            }
        }

        public static void LinkT4AtoT2125(T12011Client T1Client)
        {
            // Each slip has two independent parts. Values 28 and 29 go with label string 1 and a
            // T2125 copy. Value 2 goes with label string 3 and a copy whose byte 2 is 1 and byte 4
            // is 0.
            for (int i = T1Client.T4ATable.GroupCount - 1; i >= 0; i--)
            {
                TSingleGroup slip = T1Client.T4ATable[i];
                // When bit 64 is set on the flags of value 28 or value 29, the other value's flags
                // gain bit 4 if this value is positive and lose it otherwise. Value 28 is checked
                // first.
                if (((int)slip.RF[28] & 64) == 64)
                {
                    if (slip[28] > 0m)
                    {
                        slip.AndOrRF(29, unchecked((FieldFlags)(-1)), (FieldFlags)4);
                    }
                    else
                    {
                        slip.AndOrRF(29, unchecked((FieldFlags)(-5)), 0);
                    }
                }
                else if (((int)slip.RF[29] & 64) == 64)
                {
                    if (slip[29] > 0m)
                    {
                        slip.AndOrRF(28, unchecked((FieldFlags)(-1)), (FieldFlags)4);
                    }
                    else
                    {
                        slip.AndOrRF(28, unchecked((FieldFlags)(-5)), 0);
                    }
                }
                if (slip[28] > 0m || slip[29] > 0m)
                {
                    TSingleGroup business;
                    // An empty label leaves business null, so a suitable copy is searched for or
                    // added below. The cleanup keeps only the link named by string 3.
                    if (slip.PeekS(1) == "")
                    {
                        slip.AndOrSF(1, unchecked((FieldFlags)(-5)), 0);
                        T12011Client.LinkT4AtoT2125_CleanUpT4ALink(T1Client.T2125, slip, slip.PeekS(3));
                        business = null;
                    }
                    else
                    {
                        // The copy number n is parsed from the label text from position 7 onward,
                        // with 0 when parsing fails. It is 1-based, so it is used as index n - 1.
                        int copyNo = StrUtil.DelphiStrToIntDef(StrUtil.DelphiSubstring(slip.PeekS(1), 7, slip.PeekS(1).Length), 0);
                        if (copyNo > 0)
                        {
                            // The named copy is kept only if n is within range and the slip is
                            // already linked to it.
                            if (copyNo <= ((TMultiForm)T1Client.T2125).CopyCount && slip.FindLinkSingle(T1Client.T2125[copyNo - 1]) != null)
                            {
                                business = T1Client.T2125[copyNo - 1];
                                // The linked copy must match the amount: a positive value 28 needs
                                // bytes 4 and 2 both 0, and a positive value 29 needs byte 4 equal
                                // to 1. When both values are positive, both tests apply.
                                if ((slip[28] > 0m && (business.PeekB(4) != 0 || business.PeekB(2) != 0)) || (slip[29] > 0m && business.PeekB(4) != 1))
                                {
                                    business = null;
                                    T12011Client.LinkT4AtoT2125_CleanUpT4ALink(T1Client.T2125, slip, slip.PeekS(3));
                                }
                            }
                            else
                            {
                                T12011Client.LinkT4AtoT2125_CleanUpT4ALink(T1Client.T2125, slip, slip.PeekS(3));
                                business = null;
                            }
                        }
                        else
                        {
                            T12011Client.LinkT4AtoT2125_CleanUpT4ALink(T1Client.T2125, slip, slip.PeekS(3));
                            business = null;
                        }
                    }
                    // When the label still names a copy in range, that copy is accepted only if it
                    // already meets the same byte test. It is then linked, and the byte writes
                    // repeat the values the test required.
                    if (business == null && !string.IsNullOrEmpty(slip.PeekS(1)))
                    {
                        int copyNo = StrUtil.DelphiStrToIntDef(StrUtil.DelphiSubstring(slip.PeekS(1), 7, slip.PeekS(1).Length), 0);
                        if (copyNo > 0 && copyNo <= ((TMultiForm)T1Client.T2125).CopyCount)
                        {
                            if ((slip[28] > 0m && T1Client.T2125[copyNo - 1].PeekB(4) == 0 && T1Client.T2125[copyNo - 1].PeekB(2) == 0) || (slip[29] > 0m && T1Client.T2125[copyNo - 1].PeekB(4) == 1))
                            {
                                business = T1Client.T2125[copyNo - 1];
                                slip.AddLink(business);
                                T1Client.Debugging = false;
                                if (slip[28] > 0m)
                                {
                                    business.B[2] = 0;
                                    business.B[4] = 0;
                                }
                                else
                                {
                                    business.B[2] = 0;
                                    business.B[4] = 1;
                                }
                                T1Client.Debugging = true;
                            }
                        }
                    }
                    if (business == null)
                    {
                        int copyNo;
                        // The search takes the first copy whose owners group is non-empty, whose
                        // first owner's value 0 is nonzero, whose byte 3 is 0 and that meets the
                        // byte test. If no copy qualifies, the loop ends with copyNo equal to
                        // CopyCount.
                        for (copyNo = 0; copyNo < ((TMultiForm)T1Client.T2125).CopyCount; copyNo++)
                        {
                            if (T1Client.T2125Owners[copyNo].GroupCount != 0 && ((TSingleGroup)T1Client.T2125Owners[copyNo][0]).PeekR(0) != 0m && T1Client.T2125[copyNo].PeekB(3) == 0 && ((slip[28] <= 0m || (T1Client.T2125[copyNo].PeekB(2) == 0 && T1Client.T2125[copyNo].PeekB(4) == 0)) && (slip[29] <= 0m || T1Client.T2125[copyNo].PeekB(4) == 1)))
                            {
                                break;
                            }
                        }
                        if (copyNo >= ((TMultiForm)T1Client.T2125).CopyCount)
                        {
                            // A new copy gets two owners, the first owner's value 0 set to 1, and
                            // bytes 2 and 4 set to fit value 28 or value 29.
                            copyNo = ((TMultiForm)T1Client.T2125).AddCombination((FieldFlags)64);
                            T1Client.T2125Owners[copyNo].GroupCount = 2;
                            T1Client.Debugging = false;
                            ((TSingleGroup)T1Client.T2125Owners[copyNo][0]).R[0] = 1;
                            T1Client.Debugging = true;
                            T1Client.Debugging = false;
                            if (slip[28] > 0m)
                            {
                                T1Client.T2125[copyNo].B[2] = 0;
                                T1Client.T2125[copyNo].B[4] = 0;
                            }
                            else
                            {
                                T1Client.T2125[copyNo].B[2] = 0;
                                T1Client.T2125[copyNo].B[4] = 1;
                            }
                            T1Client.Debugging = true;
                        }
                        business = T1Client.T2125[copyNo];
                        slip.AddLink(business);
                        TExpandingGroup owners = T1Client.T2125Owners[copyNo];
                        // Both found and new copies have their owners count passed through
                        // IFindMax with 2 after the link is added.
                        owners.GroupCount = MathUtil.IFindMax(2, owners.GroupCount);
                    }
                    // The label is rewritten only when it differs from the linked copy. For
                    // example, index 0 gives "T2125 #1".
                    if (business != null && slip.PeekS(1) != string.Format("T2125 #{0}", business.CopyNo + 1))
                    {
                        slip.S[1] = string.Format("T2125 #{0}", business.CopyNo + 1);
                    }
                }
                else
                {
                    // With neither value positive, flag 4 is added, the label is cleared and every
                    // link except the one named by string 3 is removed.
                    slip.AndOrSF(1, unchecked((FieldFlags)(-1)), (FieldFlags)4);
                    slip.S[1] = "";
                    T12011Client.LinkT4AtoT2125_CleanUpT4ALink(T1Client.T2125, slip, slip.PeekS(3));
                }
                if (slip[2] > 0m)
                {
                    TSingleGroup business;
                    if (slip.PeekS(3) == "")
                    {
                        slip.AndOrSF(3, unchecked((FieldFlags)(-5)), 0);
                        // This part runs after string 1 has been settled above, so passing it
                        // keeps that part's link during cleanup.
                        T12011Client.LinkT4AtoT2125_CleanUpT4ALink(T1Client.T2125, slip, slip.S[1]);
                        business = null;
                    }
                    else
                    {
                        int copyNo = StrUtil.DelphiStrToIntDef(StrUtil.DelphiSubstring(slip.PeekS(3), 7, slip.PeekS(3).Length), 0);
                        if (copyNo > 0)
                        {
                            // Unlike the first part, a linked copy named here is kept without
                            // checking its bytes, and any mismatch is reported by the audit below.
                            if (copyNo <= ((TMultiForm)T1Client.T2125).CopyCount && slip.FindLinkSingle(T1Client.T2125[copyNo - 1]) != null)
                            {
                                business = T1Client.T2125[copyNo - 1];
                            }
                            else
                            {
                                T12011Client.LinkT4AtoT2125_CleanUpT4ALink(T1Client.T2125, slip, slip.S[1]);
                                business = null;
                            }
                        }
                        else
                        {
                            T12011Client.LinkT4AtoT2125_CleanUpT4ALink(T1Client.T2125, slip, slip.S[1]);
                            business = null;
                        }
                    }
                    // The named copy is linked even if its bytes do not fit. Its bytes 2 and 4 are
                    // set to 1 and 0 only while bit 64 is clear on the string 3 flags.
                    if (business == null && !string.IsNullOrEmpty(slip.PeekS(3)))
                    {
                        int copyNo = StrUtil.DelphiStrToIntDef(StrUtil.DelphiSubstring(slip.PeekS(3), 7, slip.PeekS(3).Length), 0);
                        if (copyNo > 0 && copyNo <= ((TMultiForm)T1Client.T2125).CopyCount)
                        {
                            business = T1Client.T2125[copyNo - 1];
                            slip.AddLink(business);
                            if (((int)slip.SF[3] & 64) != 64)
                            {
                                T1Client.Debugging = false;
                                business.B[2] = 1;
                                business.B[4] = 0;
                                T1Client.Debugging = true;
                            }
                        }
                    }
                    if (business == null)
                    {
                        int copyNo;
                        for (copyNo = 0; copyNo < ((TMultiForm)T1Client.T2125).CopyCount; copyNo++)
                        {
                            // A suitable copy has a non-empty owners group, a nonzero value 0 for
                            // the first owner, byte 3 equal to 0, byte 2 equal to 1 and byte 4
                            // equal to 0.
                            if (T1Client.T2125Owners[copyNo].GroupCount != 0 && ((TSingleGroup)T1Client.T2125Owners[copyNo][0]).PeekR(0) != 0m && (T1Client.T2125[copyNo].PeekB(3) == 0 && T1Client.T2125[copyNo].PeekB(2) == 1 && T1Client.T2125[copyNo].PeekB(4) == 0))
                            {
                                break;
                            }
                        }
                        if (copyNo >= ((TMultiForm)T1Client.T2125).CopyCount)
                        {
                            copyNo = ((TMultiForm)T1Client.T2125).AddCombination((FieldFlags)64);
                            T1Client.T2125Owners[copyNo].GroupCount = 2;
                            T1Client.Debugging = false;
                            ((TSingleGroup)T1Client.T2125Owners[copyNo][0]).R[0] = 1;
                            T1Client.Debugging = true;
                            T1Client.T2125[copyNo].B[2] = 1;
                            T1Client.T2125[copyNo].B[4] = 0;
                        }
                        business = T1Client.T2125[copyNo];
                        slip.AddLink(business);
                        TExpandingGroup owners = T1Client.T2125Owners[copyNo];
                        owners.GroupCount = MathUtil.IFindMax(2, owners.GroupCount);
                    }
                    if (business != null && slip.PeekS(3) != string.Format("T2125 #{0}", business.CopyNo + 1))
                    {
                        slip.S[3] = string.Format("T2125 #{0}", business.CopyNo + 1);
                    }
                    // The link is kept even when the copy does not have byte 4 equal to 0 and byte
                    // 2 equal to 1, and an audit on slip field 3 reports it instead.
                    if (business != null && (business.PeekB(4) != 0 || business.PeekB(2) != 1))
                    {
                        T1Client.AddAudit2(T12011Main.adT4ACommissionLinkWarning, slip, (OFDType)1, 3);
                    }
                }
                else
                {
                    // Without value 2, this part clears its label and flags, keeping only the link
                    // named by string 1.
                    slip.AndOrSF(3, unchecked((FieldFlags)(-1)), (FieldFlags)4);
                    slip.S[3] = "";
                    T12011Client.LinkT4AtoT2125_CleanUpT4ALink(T1Client.T2125, slip, slip.S[1]);
                }
            }
        }

        /// <summary>
        /// Sets both owner groups to OwnerCount entries, then shares strings 0 to 3 and value 0
        /// from the changed group to the unchanged one for entries from the last down to index 2.
        /// Entries 0 and 1 are never shared here. An OwnerCount of 4 shares entries 3 and 2, and a
        /// count of 2 or less shares none.
        /// </summary>
        public static void ShareBusiness_ShareOwners(TExpandingGroup ChangedOwners, TExpandingGroup UnChangedOwners, int OwnerCount)
        {
            ChangedOwners.GroupCount = OwnerCount;
            UnChangedOwners.GroupCount = OwnerCount;
            for (int i = ChangedOwners.GroupCount - 1; i >= 2; i--)
            {
                StructUtil.ShareStringList(ChangedOwners[i], UnChangedOwners[i], new short[]
                {
                    0,
                    1,
                    2,
                    3
                });
                StructUtil.Share2Values(ChangedOwners[i], 0, UnChangedOwners[i], 0);
            }
        }

        /// <summary>
        /// The spouse is the source when its T776 copy at ACopyNo carries change bit 64; otherwise
        /// the client is the source. Both clients are read at ACopyNo, so both must exist and hold
        /// that copy.
        /// </summary>
        public static void ShareBusiness_ShareT776(T12011Client T1Client, T12011Client T1Spouse, int ACopyNo, int OwnerCount)
        {
            T12011Client changedClient;
            T12011Client unchangedClient;
            if (T1Spouse != null && ((int)((TMultiForm)T1Spouse.T776).CombinationChanges(ACopyNo) & 64) != 0)
            {
                changedClient = T1Spouse;
                unchangedClient = T1Client;
            }
            else
            {
                changedClient = T1Client;
                unchangedClient = T1Spouse;
            }
            TSingleGroup changedForm = changedClient.T776[ACopyNo];
            TSingleGroup unchangedForm = unchangedClient.T776[ACopyNo];
            T12011Client.ShareBusiness_ShareOwners(changedClient.T776Owners[ACopyNo], unchangedClient.T776Owners[ACopyNo], OwnerCount);
            // After the owner entries are shared, strings 6, 7, 8 and 14, the listed values and
            // bytes 0, 1 and 3 of the T776 copy are copied from the changed copy to the unchanged
            // one.
            StructUtil.ShareStringList(changedForm, unchangedForm, new short[]
            {
                6,
                7,
                8,
                14
            });
            StructUtil.ShareValueList(changedForm, unchangedForm, new short[]
            {
                30,
                32,
                33,
                35,
                37,
                39,
                41,
                45,
                47,
                49,
                51,
                53,
                55
            });
            StructUtil.Share2Bytes(changedForm, 0, unchangedForm, 0);
            StructUtil.Share2Bytes(changedForm, 1, unchangedForm, 1);
            StructUtil.Share2Bytes(changedForm, 3, unchangedForm, 3);
        }
    }
}
