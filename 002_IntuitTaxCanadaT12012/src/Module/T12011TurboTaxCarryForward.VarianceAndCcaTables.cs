#region "Warnings"
// Ignore constant warnings
#pragma warning disable CS0162
#endregion

using System;
using System.Data;
using System.Reflection;
using ProFileTL;
using ProFileTL.Field;
using ProFileTL.Util;
using Intuit.Tax.Canada.T1.Module;
using Intuit.Tax.Canada.T12012.Client;
using Intuit.Tax.Canada.T12012.Module;
using Intuit.Tax.Engine.Client;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Canada.T12011.CarryForward.TurboTax;

namespace Intuit.Tax.Canada.T12012.Module
{
    public partial class T12011TurboTaxCarryForward : TT1CarryForwardModule
    {
        /// <summary>
        /// Copies last year's federal amounts into the client's snapshot, keyed by line number.
        /// Each table row pairs a snapshot key with a field name on the T1 or S1 form, and most
        /// keys match their field's number. Some keys read a field with a different number or a
        /// province-suffixed one, for example 424 reads S1_500 from the T1 table and S1_T1206_4
        /// from the S1 table.
        /// </summary>
        internal void LoadVariance(T12012Client t1Client, int retType)
        {
            //Variance
            string[,] snapShotItemsFederalT1 = {
                    {"101", "T1_101"}, {"102", "T1_102"}, {"104", "T1_104"},
                    {"113", "T1_113"}, {"114", "T1_114"}, {"152", "T1_152"},
                    {"115", "T1_115"}, {"119", "T1_119"}, {"120", "T1_120"},
                    {"121", "T1_121"}, {"122", "T1_122"}, {"160", "T1_160"},
                    {"126", "T1_126"}, {"127", "T1_127"}, {"156", "T1_156"},
                    {"128", "T1_128"}, {"129", "T1_129"}, {"130", "T1_130"},
                    {"135", "T1_135"}, {"137", "T1_137"}, {"139", "T1_139"},
                    {"141", "T1_141"}, {"143", "T1_143"}, {"144", "T1_144"},
                    {"162", "T1_162"}, {"164", "T1_164"}, {"166", "T1_166"},
                    {"168", "T1_168"}, {"170", "T1_170"}, {"145", "T1_145"},
                    {"146", "T1_146"}, {"147", "T1_147"}, {"150", "T1_150"},
                    {"206", "T1_206"}, {"207", "T1_207"}, {"208", "T1_208"},
                    {"209", "T1_209"}, {"212", "T1_212"}, {"214", "T1_214"},
                    {"215", "T1_215"}, {"228", "T1_228"}, {"217", "T1_217"},
                    {"219", "T1_219"}, {"230", "T1_230"}, {"220", "T1_220"},
                    {"221", "T1_221"}, {"222", "T1_222"}, {"224", "T1_224"},
                    {"229", "T1_229"}, {"231", "T1_231"}, {"232", "T1_232"},
                    {"233", "T1_233"}, {"234", "T1_234"}, {"235", "T1_235"},
                    {"236", "T1_236"}, {"248", "T1_248"}, {"249", "T1_249"},
                    {"250", "T1_250"}, {"251", "T1_251"}, {"252", "T1_252"},
                    {"253", "T1_253"}, {"254", "T1_254"}, {"255", "T1_255"},
                    {"256", "T1_256"}, {"257", "T1_257"}, {"260", "T1_260"},
                    {"420", "T1_420"}, {"421", "T1_421"}, {"422", "T1_422"},
                    {"424", "S1_500"},
                    {"432", "T1_432YT"}, {"435", "T1_435"}, {"438", "T1_438QC"},
                    {"439", "T1_439QC"}, {"440", "T1_440"}, {"441", "T1_441YT"},
                    {"450", "T1_450"}, {"452", "T1_452"}, {"454", "T1_454"},
                    {"456", "T1_456"}, {"457", "T1_457"}, 
                    {"465", "T1_465ON"}, {"466", "T1_466ON"}, {"476", "T1_476"}, {"479", "T1_479"},
                    {"482", "T1_482"}, {"484", "T1_484"}, {"485", "T1_485"}, {"486", "T1_486"}
                   };

            // Keys 420 and 424 also appear in the T1 table, so AddSnapShotItem is called twice for
            // each of them, once per table, with T1 rows added first.
            string[,] snapShotItemsFederalS1 = {
                    {"300", "S1_300"}, {"301", "S1_301"}, {"303", "S1_303"},
                    {"305", "S1_305"}, {"306", "S1_306"}, {"308", "S1_308"},
                    {"310", "S1_310"}, {"312", "S1_312"}, {"314", "S1_314"},
                    {"315", "S1_315"}, {"316", "S1_316"}, {"318", "S1_318"},
                    {"319", "S1_319"}, {"323", "S1_323"}, {"324", "S1_324"},
                    {"326", "S1_326"}, {"330", "S1_330"}, {"331", "S1_331"},
                    {"332", "S1_332"}, {"335", "S1_335"}, {"338", "S1_338"},
                    {"349", "S1_349"}, {"350", "S1_350"},
                    {"426", "S1_T626"}, {"406", "S1_406"}, {"409", "S1_409"},
                    {"410", "S1_410"}, {"412", "S1_412"}, {"413", "S1_413"},
                    {"414", "S1_414"}, {"416", "S1_416"}, {"417", "S1_417"},
                    {"418", "S1_418"}, {"424", "S1_T1206_4"},
                    { "425", "S1_T1_120" },
                    {"427", "S1_427"}, {"420", "S1_420"}
                };
            // One counter serves both loops, and each loop resets it to 0. GetLength(0) is the
            // number of pairs, so the loops do not depend on a fixed count.
            int i;
            // handle T1
            for (i = 0; i < snapShotItemsFederalT1.GetLength(0); i++)
            {
                // The key string is parsed as an int, and the adapter's field value for this
                // return type is converted to decimal before it is stored.
                t1Client.AddSnapShotItem(Convert.ToInt32(snapShotItemsFederalT1[i, 0]),
                    Convert.ToDecimal(_adapter.GetFieldValue(retType, "T1", snapShotItemsFederalT1[i, 1])));
            }

            // handle Schedule 1
            for (i = 0; i < snapShotItemsFederalS1.GetLength(0); i++)
            {
                t1Client.AddSnapShotItem(Convert.ToInt32(snapShotItemsFederalS1[i, 0]),
                    Convert.ToDecimal(_adapter.GetFieldValue(retType, "S1", snapShotItemsFederalS1[i, 1])));
            }

            // Key 428 has no single field. It is built from the T1_428, T1_428YT and T1_428NR
            // values combined with + and then converted once.
            t1Client.AddSnapShotItem(Convert.ToInt32("428"),
                Convert.ToDecimal(_adapter.GetFieldValue(retType, "T1", "T1_428")
                                  + _adapter.GetFieldValue(retType, "T1", "T1_428YT")
                                  + _adapter.GetFieldValue(retType, "T1", "T1_428NR")));

            // Key 437 is built the same way from four variants: the base field plus its YT, ON and
            // QC forms.
            t1Client.AddSnapShotItem(Convert.ToInt32("437"),
                Convert.ToDecimal(_adapter.GetFieldValue(retType, "T1", "T1_437")
                                  + _adapter.GetFieldValue(retType, "T1", "T1_437YT")
                                  + _adapter.GetFieldValue(retType, "T1", "T1_437ON")
                                  + _adapter.GetFieldValue(retType, "T1", "T1_437QC")));

            // Key 448 comes from field F of the T2204 form. It is only added when element 11 of
            // the client's T1Info.B is not 6.
            if (t1Client.T1Info.B[11] != 6)
            {
                t1Client.AddSnapShotItem(Convert.ToInt32("448"),
                    Convert.ToDecimal(_adapter.GetFieldValue(retType, "T2204", "T2204_F")));
            }
        }

        /// <summary>
        /// Rebuilds the CCA class table from up to eight numbered slots on the federal form, and
        /// adds a linked asset row where a class reads back as 13. When Quebec is licensed, it
        /// flags slots whose Quebec values differ from the federal ones. It then always loads the
        /// motor-vehicle slots through LoadAutoBusinessCCA.
        /// </summary>
        private void LoadCcaTable(T12012Client t1Client, int retType, TExpandingGroup ccaClass,
            TExpandingGroup ccaAsset, string federalForm, string quebecForm, string busFormName)
        {
            string form = _adapter.GetFormName(federalForm);
            string formFieldPrefix = _adapter.GetFormFieldName(federalForm);
            // With prefix P, slot i uses the fields P_CCA{i+1}H and P_CCA{i+1}A. For example, i =
            // 0 reads P_CCA1H and P_CCA1A.
            string formFieldHMask = formFieldPrefix + "_CCA{0}H";
            string formFieldAMask = formFieldPrefix + "_CCA{0}A";
            for (int i = 0; i <= 7; i++)
            {
                decimal nH = Convert.ToDecimal(_adapter.GetFieldValue(retType, form, string.Format(formFieldHMask, i + 1)));

                // A slot is used only when its H value is positive, so zero, negative or empty
                // slots add no row, and their Quebec values are never read.
                if (nH > 0)
                {
                    TExpandingGroupRow r = (TExpandingGroupRow) ccaClass.GetBlank();
                    decimal nA = Convert.ToDecimal(_adapter.GetFieldValue(retType, form, string.Format(formFieldAMask, i + 1)));
                    // The A value goes into both R0 and R20. R20 keeps the federal value until the
                    // Quebec check below replaces it.
                    r.SetR(0, nA);
                    r.SetR(20, nA);
                    r.SetR(1, nH);

                    // r[0] is read back after SetR(0, nA), so this test sees the A value just
                    // stored.
                    if (r[0] == 13)
                    {
                        TExpandingGroupRow a = (TExpandingGroupRow) ccaAsset.GetBlank();
                        // The asset row is linked to its class row. Both rows get B0 set to 1, and
                        // the asset copies r[0] into R5 and R25.
                        r.AddLink(a);
                        a.SetR(5, r[0]);
                        a.SetR(25, r[0]);
                        a.SetB(0, 1);
                        r.SetB(0, 1);
                        // The description is built from the class row's SlipNo plus 1 and its S[0]
                        // text.
                        a.SetS(1, string.Format(t1Client.ResourceStrings[T12012Main.mstCCALinkDescription], r.SlipNo + 1, r.S[0]));
                    }
                    // Quebec values are compared only when the client holds the TP1 license and
                    // the caller passed a Quebec form. A null quebecForm skips this block.
                    if (t1Client.TP1License && quebecForm != null)
                    {
                        string formQc = _adapter.GetFormName(quebecForm);
                        string formFieldPrefixQc = _adapter.GetFormFieldName(quebecForm);
                        string ccaH, ccaA;
                        // The TP80 form names its slot fields _CLUCC_{n} and _CLASS_{n}. Every
                        // other Quebec form uses the same _CCA{n}H and _CCA{n}A pattern as the
                        // federal form.
                        if ("TP80".Equals(formFieldPrefixQc))
                        {
                            ccaH = formFieldPrefixQc + "_CLUCC_{0}";
                            ccaA = formFieldPrefixQc + "_CLASS_{0}";
                        }
                        else
                        {
                            ccaH = formFieldPrefixQc + "_CCA{0}H";
                            ccaA = formFieldPrefixQc + "_CCA{0}A";
                        }
                        decimal nHQc = Convert.ToDecimal(_adapter.GetFieldValue(retType, formQc,
                            string.Format(ccaH, i + 1)));
                        decimal nAQc = Convert.ToDecimal(_adapter.GetFieldValue(retType, formQc,
                            string.Format(ccaA, i + 1)));
                        // Only differences are recorded. For example, a federal A of 10 and a
                        // Quebec A of 8 make R20 equal 8, while R0 stays 10. Equal values leave
                        // R20 as the federal copy.
                        if (nA != nAQc)
                        {
                            r.SetR(20, nAQc);
                            // After the value is written, ~FieldFlags.Null and FieldFlags.Delete
                            // are passed to AndOrRF for this field. The H difference below does
                            // the same for R21.
                            r.AndOrRF(20, ~FieldFlags.Null, FieldFlags.Delete);
                        }
                        if (nH != nHQc)
                        {
                            r.SetR(21, nHQc);
                            r.AndOrRF(21, ~FieldFlags.Null, FieldFlags.Delete);
                        }
                    }
                }
            }
            // This call runs once per table load, whether or not any CCA slot produced a row.
            LoadAutoBusinessCCA(t1Client, retType, federalForm, busFormName);
        }

        /// <summary>
        /// Reads up to eight motor-vehicle CCA slots on the federal form and gives each slot whose
        /// H value is positive its own auto-business copy. Each copy gets an allocation row naming
        /// the business form and a CCA row holding the slot's A and H values.
        /// </summary>
        private void LoadAutoBusinessCCA(T12012Client t1Client, int retType, string federalForm, string busFormName)
        {
            string form = _adapter.GetFormName(federalForm);
            string formFieldPrefix = _adapter.GetFormFieldName(federalForm);
            // The slot fields follow the pattern P_MV_CCA{i+1}H and P_MV_CCA{i+1}A, so i = 7 reads
            // P_MV_CCA8H.
            string formFieldHMask = formFieldPrefix + "_MV_CCA{0}H";
            string formFieldAMask = formFieldPrefix + "_MV_CCA{0}A";
            for (int i = 0; i <= 7; i++)
            {
                decimal nH = Convert.ToDecimal(_adapter.GetFieldValue(retType, form, string.Format(formFieldHMask, i + 1)));

                if (nH > 0)
                {
                    decimal nA = Convert.ToDecimal(_adapter.GetFieldValue(retType, form, string.Format(formFieldAMask, i + 1)));
                    // AddCombination creates a new AutoBusiness entry, and its CopyNo indexes the
                    // matching copies in AutoAllocationBusiness and AutoBusinessCCA. Two positive
                    // slots therefore produce two separate vehicles.
                    TSingleGroup a = t1Client.AutoBusiness[t1Client.AutoBusiness.AddCombination(FieldFlags.LongValue)];
                    TSingleGroup allocationRow = (TSingleGroup)t1Client.AutoAllocationBusiness[(int)a.CopyNo].GetBlank();
                    allocationRow.SetS(0, busFormName);
                    // The allocation row names busFormName and stores 100 in R0.
                    allocationRow.SetR(0, 100);
                    TSingleGroup ccaRow = (TSingleGroup)t1Client.AutoBusinessCCA[(int)a.CopyNo].GetBlank();
                    ccaRow.SetR(0, nA);
                    // A goes into R0 and H into R2 of the new CCA row.
                    ccaRow.SetR(2, nH);                                
                }
            }
        }

        /////Nisga'a

        private int GetNisaPartnerInfo1164(TExpandingGroup ownersGroup, string start, 
            string fldName, string percent, 
            string lastName, string firstName, string corpName, string pin, int retType)
        {
            TSingleGroup r;
            decimal curPartnerMemPercent = 0;
            // CheckGroup(6) is called before rows are indexed by position. The loop then writes
            // into rows from index 2 onward.
            ownersGroup.CheckGroup(6);
            // i walks the five partner slots, while j is the next row to fill. Field names join
            // fldName, the part name and the slot number, so fldName "X" with lastName "LN" and i
            // = 0 gives "XLN1".
            for (int i = 0, j = 2; i <= 4; i++)
            {
                r = ownersGroup[j];
                // The percent is read for every slot, but it is used only when that slot has a
                // last name.
                decimal mempercent = Convert.ToDecimal(_adapter.GetFieldValue(retType, start, fldName + percent + (i + 1).ToString()));
                string partnerLName = _adapter.GetFieldText(retType, start, fldName + lastName + (i + 1).ToString());
                // A slot with an empty last name is skipped and j does not advance, so filled
                // partners stay packed. For example, if slots 1 and 3 are filled, they land in
                // rows 2 and 3.
                if (!string.IsNullOrEmpty(partnerLName))
                {
                    r.SetS(0, _adapter.GetFieldText(retType, start, fldName + firstName + (i + 1).ToString()));
                    r.SetS(1, partnerLName);
                    r.SetS(4, _adapter.GetFieldText(retType, start, fldName + corpName + (i + 1).ToString()));
                    r.SetS(5, _adapter.GetFieldText(retType, start, fldName + pin + (i + 1).ToString()));
                    r.SetR(0, mempercent);
                    // The running total adds only the percents of partners that were written.
                    curPartnerMemPercent += mempercent;
                    j++;
                }
            }
            return -1;
        }
    }
}
