/*
 * Adds one command to a tax-plan field that copies figures from the current return into a tax
 * plan. GetVerbCount and GetVerb describe the single verb, id 0, with its caption and hint.
 * Execute on that verb fills the TaxPlan copy chosen by the field's CopyNo, first for the client
 * and then for the spouse if there is one, and finally asks the owner to recalculate. PopulateTp
 * does the copying, summing or scaling values from the return's groups. It calls
 * CalculateClaimChildAmountQuestion once per dependant to build a count.
 */
using Intuit.Tax.Engine.Field;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.ProfileSupport.Util;
using ProFileTL.Client;
using ProFileTL.Collection;
using ProFileTL.Field;

namespace Intuit.Tax.Canada.T12011.Client
{
    internal class TPopulateTaxPlan : FieldPlugIn
    {
	    /// <summary>
	    /// Every out parameter is set before any return, as C# requires. Verb 0 gets its caption
	    /// and hint from the form set's strings; any other id gets an empty caption and an empty
	    /// hint.
	    /// </summary>
	    public override string GetVerb(IGPClient agpClient, int aVerbId, IFieldCode aFieldCode, out string hint, out int helpContext, out int aShortCutValue)
        {
        	ISparseStrings lSparseStrings = agpClient.GPFormSet.Strings;

            aShortCutValue = 0;
            hint = "";
            helpContext = 0;

            if (aVerbId == 0)
            {
                hint = lSparseStrings[T12011Main.mstPopulatePlanHint];
                helpContext = 0;
                return lSparseStrings[T12011Main.mstPopulatePlanCaption];
            }

            return "";
        }

   	    /// <summary>
   	    /// Exactly one verb is reported, so only id 0 reaches GetVerb and Execute.
   	    /// </summary>
   	    public override int GetVerbCount(IGPClient agpClient, IFieldCode aFieldCode)
        {

            return 1;
        }

        /// <summary>
        /// Returns 1 or 0. Because &amp;&amp; binds tighter than ||, T1.B[3] of 1 or 2 passes the
        /// outer test by itself. Otherwise the three remaining groups of terms must all hold, and
        /// one of them is the under-19 check.
        /// </summary>
        private static int CalculateClaimChildAmountQuestion(T12011Client t1Client, TSingleGroup dependant, int endOfTaxYear)
        {
            if (t1Client.T1.B[3] == 1 ||
                t1Client.T1.B[3] == 2 ||
                (t1Client.T1Info.B[28] != 3 ||
                 t1Client.T1Info.B[28] == 1 && t1Client.NonResident.PeekR(3) < 90) &&
                (t1Client.T1.B[3] != 1 && t1Client.T1.B[3] != 2 || t1Client.T1Info[0] > 0) &&
                MathUtil.UnderAge(endOfTaxYear, dependant[1], 19))
            {
                // Even when the outer test passes, the dependant counts only if MathUtil.UnderAge
                // reports them under 18 at the end of the tax year and their B[0] is above zero.
                if (MathUtil.UnderAge(endOfTaxYear, dependant[1], 18) &&
                     dependant.B[0] > 0)
                    return 1;
            }
            return 0;
        }

        /// <summary>
        /// Writes into one TaxPlan copy. Most lines copy a single field, and some add several
        /// fields together or scale a value.
        /// </summary>
        private static void PopulateTp(T12011Client t1Return, TSingleGroup tp)
        {
            tp[1] = t1Return.T1[20] + t1Return.T1[22];
            tp[2] = t1Return.T1[23];
            tp[3] = t1Return.T1[24];
            tp[4] = t1Return.T1[26];
            tp[5] = t1Return.T1[27];
            // CDollar is applied to the quotient. For example, a Schedule4[1] of 125 gives 125 /
            // 1.25 = 100. The next line divides Schedule4[2] minus Schedule4[1] by 1.45 in the
            // same way.
            tp[6] = MathUtil.CDollar(t1Return.Schedule4[1] / 1.25M);
            tp[460] = MathUtil.CDollar((t1Return.Schedule4[2] - t1Return.Schedule4[1]) / 1.45M);
            tp[8] = t1Return.T1[29];
            tp[9] = t1Return.T1[30];
            tp[527] = t1Return.T1[363];
            tp[10] = t1Return.T1[32];
            tp[12] = t1Return.Schedule1[128];
            // The value is doubled, so a T1[33] of 300 stores 600.
            tp[18] = t1Return.T1[33] * 2;
            tp[13] = t1Return.T1[34];
            tp[14] = t1Return.T1[35];
            tp[17] = t1Return.T1[36];
            tp[15] = t1Return.T1[38] + t1Return.T1[40] + t1Return.T1[42] +
                t1Return.T1[44] + t1Return.T1[46];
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
            tp[47] = t1Return.T1[116] + t1Return.T1[114] +
                t1Return.T1[105] + t1Return.T1[108];
            tp[387] = t1Return.T1Student[38] + t1Return.T1Student[1];
            tp[388] = t1Return.Schedule1[105];
            tp[166] = t1Return.T1[122];
            tp[62] = t1Return.T1[123];
            tp[389] = t1Return.T1[124];
            tp[64] = t1Return.T1[126] + t1Return.T1[127] + t1Return.T1[128];
            tp[65] = t1Return.T1[129];
            tp[66] = t1Return.T1[130];
            tp[68] = t1Return.T1[131];

            // Walks back from the last dependant row and stops at the first one whose B[2] is 1.
            // If no row matches, i ends at -1.
            int i = t1Return.T1DependantTable.GroupCount - 1;
            for (; i >= 0 && t1Return.T1DependantTable[i].B[2] != 1;)
            {
                i--;
            }
            // Field 96 is made active and filled only when T1.B[3] is neither 1 nor 2, a matching
            // dependant was found, and Schedule1.Sum(97, 98) is zero.
            if (t1Return.T1.B[3] != 1 &&
                t1Return.T1.B[3] != 2 &&
                i >= 0 && t1Return.Schedule1.Sum(97, 98) == 0)
            {
                tp.RF[96]    |= FieldFlags.bfActive;
                tp[96]        = t1Return.Schedule5[20];
            }
            else
            {
                // Otherwise the active flag and the calc-related flags on field 96 are cleared,
                // and its value is left untouched.
                tp.RF[96]    &= ~FieldFlags.bfActive & ~FieldFlags.bfNoCalc & ~FieldFlags.bfCalc &
                                                           ~FieldFlags.bfCalculated & ~FieldFlags.bfFancyActiveCheck;
            }

            // i is reused as the loop index here. The count stays 0 unless T1ChildTaxBenefit.B[1]
            // is 1.
            int slipNoChildCount = 0;
            if (t1Return.T1ChildTaxBenefit.B[1] == 1)
            {
                for (i = 0; i < t1Return.T1DependantTable.GroupCount; i++)
                {
                    if (CalculateClaimChildAmountQuestion(t1Return, t1Return.T1DependantTable[i], T12011Client.TaxConstants.EndOfTaxYear) == 1)
                        slipNoChildCount++;
                }
            }
            tp[516] = slipNoChildCount;
            tp[519] = t1Return.Schedule1[132];
            tp[520] = t1Return.Schedule1[137];
            tp[98] = t1Return.Schedule1[100];
            tp[103] = t1Return.Schedule11[4] + t1Return.Schedule11[16];
            tp[342] = t1Return.Schedule1.NCSum(new[] { 107, 110 });
            tp[105] = t1Return.T1MedicalExpenses[28];
            tp.R[109] = t1Return.T1Donations.NCSum(new[] { 2, 38 });
            tp[146] = t1Return.T691Table[26] + t1Return.Schedule1[13];
            tp[150] = t1Return.Schedule1[30];
            tp[151] = t1Return.Schedule1.NCSum(new[] { 122, 123, 125 });
            tp[191] = t1Return.T1[317];
            tp[194] = t1Return.T1[323];
            tp[195] = t1Return.T1Instalments[54] + t1Return.T1Instalments[55];
            tp[196] = t1Return.T1[326];
            tp[197] = t1Return.T1.NCSum(new[] { 321, 322 });
        }

        /// <summary>
        /// Only verb 0 does anything; any other id returns without a change.
        /// </summary>
        public override void	Execute(IGPClient agpClient, int aVerbId, IFieldCode aFieldCode)
        {

            if (aVerbId == 0)
            {
                T12011Client lGPClient = (T12011Client)agpClient;

                // The CopyNo of the field that was clicked picks which TaxPlan copy is filled.
                TSingleGroup lGroup    = lGPClient.TaxPlan[(int)aFieldCode.CopyNo];

                PopulateTp(lGPClient, lGroup);

                if (lGPClient.Spouse != null)
                {
                    T12011Client lSpouse   = (T12011Client)lGPClient.Spouse;
                    // The spouse's TaxPlan copy with the same number is filled from the spouse's
                    // own return.
                    lGroup = lSpouse.TaxPlan[(int)aFieldCode.CopyNo];
                    PopulateTp(lSpouse, lGroup);
                }

                // Recalculation runs once, after the client's plan and, if present, the spouse's
                // plan are filled, so values that depend on the copied fields are updated.
                agpClient.Owner.Calculate();
            }
        }
    }
}
