/*
 * Offers one verb that fills the tax-plan copy selected by the field's CopyNo from values already
 * calculated on the return. It does the same for the spouse's copy with the same CopyNo, then
 * recalculates once. PopulateTp copies return lines, schedule amounts and carry-forward values
 * into numbered tax-plan fields and counts qualifying children. It finishes with
 * transferProvincial, which adds amounts chosen by the province code held in tp.B[1].
 */
using System.Text;

using ProFileTL.Client;
using ProFileTL.Field;
using Intuit.Tax.ProfileSupport.Province;
using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Field;
using Intuit.Tax.Engine.Misc;
using Intuit.Tax.Engine.Client;

namespace Intuit.Tax.Canada.T12012.Client {
    internal class TPopulateTaxPlan : FieldPlugIn {
        /// <summary>
        /// Only verb 0 has a caption and hint; any other id gets empty strings.
        /// </summary>
        public override string GetVerb(IGPClient agpClient, int aVerbId, IFieldCode aFieldCode, out string hint, out int helpContext, out int aShortCutValue) {
            StringBuilder caption = new StringBuilder();
            var resources = agpClient.GPFormSet.Strings;

            aShortCutValue = 0;
            hint = "";
            helpContext = 0;
            if (aVerbId == 0) {
                hint = resources[T12012Main.mstPopulatePlanHint];
                helpContext = 0;
                caption.Append(resources[T12012Main.mstPopulatePlanCaption]);
            }
            return caption.ToString();
        }

        public override int GetVerbCount(IGPClient agpClient, IFieldCode aFieldCode) {
            return 1;
        }

        /// <summary>
        /// Returns 1 or 0. When T1.B[3] is 1 or 2 the outer test passes outright. Otherwise
        /// T1Info.B[28] must not be 3 and the dependant must be under 19 by MathUtil.UnderAge on
        /// dependant[1] at endOfTaxYear. A dependant that passes is counted only if also under 18
        /// with B[0] above zero.
        /// </summary>
        private static int CalculateClaimChildAmountQuestion(T12012Client t1Client, TSingleGroup dependant, int endOfTaxYear) {
            if (t1Client.T1.B[3] == 1 || t1Client.T1.B[3] == 2 || (((t1Client.T1Info.B[28] != 3) || ((t1Client.T1Info.B[28] == 1) && (t1Client.NonResident.PeekR(3) < 90)))
                    && (((t1Client.T1.B[3] != 1) && (t1Client.T1.B[3] != 2)) || (t1Client.T1Info[0] > 0.0M))
                    && (MathUtil.UnderAge(endOfTaxYear, dependant[1], 19)))) {
                if (MathUtil.UnderAge(endOfTaxYear, dependant[1], 18) && (dependant.B[0] > 0)) {
                    return 1;
                }
            }
            return 0;
        }

        private static void PopulateTp(T12012Client t1Return, TSingleGroup tp) {
            // The province is read from the plan itself, so tp.B[1] must already be set before
            // populating.
            T1Province aProvince = (T1Province)tp.B[1];

            tp[1] = t1Return.T1[20] + t1Return.T1[22];
            tp[2] = t1Return.T1[23];
            tp[3] = t1Return.T1[24];
            tp[4] = t1Return.T1[26];
            tp[5] = t1Return.T1[27];

            // The Schedule4[1] amount is divided by 1.25 and passed through MathUtil.CDollar, so
            // 1250 gives 1000. Field 460 divides the difference by 1.38: with Schedule4[2]=2630
            // and Schedule4[1]=1250 it gets 1000.
            tp[6] = MathUtil.CDollar(t1Return.Schedule4[1] / 1.25M);
            tp[460] = MathUtil.CDollar((t1Return.Schedule4[2] - t1Return.Schedule4[1]) / 1.38M);

            tp[8] = t1Return.T1[29];
            tp[9] = t1Return.T1[30];
            tp[527] = t1Return.T1[363];
            tp[10] = t1Return.T1[32];
            tp[12] = t1Return.Schedule1[128];

            // The plan stores twice the value of T1[33].
            tp[18] = t1Return.T1[33] * 2;

            tp[13] = t1Return.T1[34];
            tp[14] = t1Return.T1[35];
            tp[17] = t1Return.T1[36];

            tp[15] = t1Return.T1[38] + t1Return.T1[40] + t1Return.T1[42] + t1Return.T1[44] + t1Return.T1[46];
            tp[16] = t1Return.T1[50];
            tp[512] = t1Return.T1[52];
            tp[513] = t1Return.T1[19];
            tp[31] = t1Return.T1[103];
            tp[514] = t1Return.T1[137];
            tp[515] = t1Return.T1[135];
            tp[32] = t1Return.T1RRSPLimit[48];
            tp[46] = t1Return.Schedule7[9];
            tp[35] = t1Return.Schedule7[5];
            tp[37] = t1Return.T1[106];
            tp[38] = t1Return.T1[107];
            tp[165] = t1Return.T1[108];
            tp[39] = t1Return.T1[110];
            tp[40] = t1Return.EndingCF[27];
            tp[41] = t1Return.T1[112];
            tp[42] = t1Return.T1[113];
            tp[48] = t1Return.T1[136];
            tp[43] = t1Return.T1[115];
            tp[47] = t1Return.T1[116];
            tp[387] = t1Return.T1Student[38] + t1Return.T1Student[1];
            tp[388] = t1Return.Schedule1[105];
            tp[166] = t1Return.T1[122];
            tp[62] = t1Return.T1[123];
            tp[389] = t1Return.T1[124];
            tp[64] = t1Return.T1[126] + t1Return.T1[127] + t1Return.T1[128];
            tp[65] = t1Return.T1[129];
            tp[66] = t1Return.T1[130];
            tp[68] = t1Return.T1[131];

            // Walks backward to the last dependant whose B[2] equals 1. If no such dependant
            // exists, i ends at -1.
            int i = t1Return.T1DependantTable.GroupCount - 1;
            for (; (i >= 0) && !((t1Return.T1DependantTable[i].B[2]) == 1); i--) {
            }
            // Field 96 takes Schedule5[20] and gains AccessCF2 only when all four tests hold.
            // Otherwise its ReadOnly and TableElement flags are cleared and its value is left
            // unchanged.
            if ((t1Return.T1.B[3] != 1) && (t1Return.T1.B[3] != 2) && i >= 0 && t1Return.Schedule1.Sum(97, 98) == 0) {
                tp.RF[96] = tp.RF[96] | T1Flags.AccessCF2;
                tp[96] = t1Return.Schedule5[20];
            } else {
                tp.RF[96] =  tp.RF[96] & ~(T1Flags.ReadOnly | T1Flags.TableElement);
            }

            //T1ChildTaxBenefit
            int ChildCount = 0;
            // Children are counted only when T1ChildTaxBenefit.B[1] is 1; otherwise field 516 is
            // set to 0.
            if (t1Return.T1ChildTaxBenefit.B[1] == 1) {
                for (i = 0; i < (t1Return.T1DependantTable.GroupCount); i++) {
                    if (CalculateClaimChildAmountQuestion((T12012Client)t1Return, t1Return.T1DependantTable[i], T12012Client.TaxConstants.EndOfTaxYear) == 1) {
                        ChildCount++;
                    }
                }
            }
            tp[516] = ChildCount;

            tp[519] = t1Return.Schedule1[132];
            tp[520] = t1Return.Schedule1[137] + t1Return.Schedule1[149];
            tp[98] = t1Return.Schedule1[100];
            tp[103] = t1Return.Schedule11[4] + t1Return.Schedule11[16];
            tp[342] = t1Return.Schedule1.NCSum(new[] {107, 110});
            tp[105] = t1Return.T1MedicalExpenses[28];

            // This value is written through the R indexer, unlike the other assignments.
            tp.R[109] = t1Return.T1Donations.NCSum(new[] {2, 38});

            tp[146] = t1Return.T691Table[26] + t1Return.Schedule1[13];
            tp[150] = t1Return.Schedule1[30];
            tp[151] = t1Return.Schedule1.NCSum(new[] {122, 123, 125});
            tp[191] = t1Return.T1[317];
            tp[194] = t1Return.T1[323];
            tp[195] = t1Return.T1Instalments[54] + t1Return.T1Instalments[55];
            tp[196] = t1Return.T1[326];
            tp[197] = t1Return.T1.NCSum(new[] {321, 322});
            tp[172] = t1Return.Schedule1[148];
            tp[26] = t1Return.Schedule1[146];
            tp[170] = t1Return.T1[108];
            tp[171] = t1Return.T1[114];
            tp[168] = t1Return.Schedule1[115];

            // Provincial amounts are applied last and only add to the federal fields set above.
            transferProvincial(t1Return, tp, aProvince);
        }

        /// <summary>
        /// Provinces with no assignments leave the provincial plan fields unchanged. MB, BC and YK
        /// all write fields 226 and 523, each from its own provincial form.
        /// </summary>
        private static void transferProvincial(T12012Client t1Return, TSingleGroup tp, T1Province aProvince) {
            switch (aProvince) {
                case T1Province.AB:
                    break;
                case T1Province.SK:
                    tp[220] = t1Return.SK428NRTC[65];
                    break;
                case T1Province.MB:
                    tp[226] = t1Return.MB428NRTC[56];
                    tp[523] = t1Return.MB428NRTC[52];
                    break;
                case T1Province.ON:
                    break;
                case T1Province.QC:
                    break;
                case T1Province.NB:
                    break;
                case T1Province.NS:
                    tp[223] = t1Return.NS428NRTC[29];
                    break;
                case T1Province.NF:
                    tp[221] = t1Return.NF428NRTC[57];
                    tp[222] = t1Return.NF428NRTC[58];
                    break;
                case T1Province.PE:
                    break;
                case T1Province.BC:
                    tp[226] = t1Return.BC428NRTC[56];
                    tp[523] = t1Return.BC428NRTC[52];
                    break;
                case T1Province.YK:
                    tp[224] = t1Return.YT428NRTC[50];
                    tp[225] = t1Return.YT428NRTC[51];
                    tp[226] = t1Return.YT428NRTC[56];
                    tp[523] = t1Return.YT428NRTC[52];
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Any verb id other than 0 does nothing, not even a recalculation.
        /// </summary>
        public override void Execute(IGPClient agpClient, int aVerbId, IFieldCode aFieldCode) {
            //Use the current copy as the base
            if (aVerbId == 0) {
                var t1Return = (T12012Client)agpClient;
                var tp = t1Return.TaxPlan[aFieldCode.CopyNo];

                PopulateTp(t1Return, tp);

                //Populate spouse
                if (t1Return.Spouse != null) {
                    var spouse = (T12012Client)t1Return.Spouse;
                    tp = spouse.TaxPlan[aFieldCode.CopyNo];
                    PopulateTp(spouse, tp);
                }
                // A single recalculation runs after both the client's and the spouse's plans are
                // filled.
                agpClient.Owner.Calculate();
            }
        }
    }
}
