/*
 * Builds the partner's auto expense amounts by walking every auto business copy. For each business
 * whose allocation qualifies, it adds three business amounts, scaled by the allocation, into
 * running totals. When a CCA group exists, it splits three allocation fields into no-tax, GST and
 * HST parts and writes them to a calculated row linked into the other-amounts-deductible table.
 * Where nothing applies, it unlinks that row. The summed figures are returned in a
 * BusAutoCCAAmounts, and the linked rows are changed in place.
 */
using ProFileTL.Client;
using ProFileTL.Field;
using Intuit.Tax;
using Intuit.Tax.Canada;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T12012;

using Intuit.Tax.Engine;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.ProfileSupport;
using Intuit.Tax.ProfileSupport.Province;
using Intuit.Tax.ProfileSupport.Util;

namespace Intuit.Tax.Canada.T12012.Client
{
    public partial class T12012Client : T1Client
    {
        /// <summary>
        /// Calculate the partner's auto expense amounts and populate the other amounts deductible table
        /// </summary>
        public static BusAutoCCAAmounts CalcBusiness_TransferPartnerAutoExpenses(T12012Client T1Client, TSingleGroup aTXXXX, TExpandingGroup TXXXXOtherAmountsDeductible, TExpandingGroup aTXXXXOwners)
        {
            decimal CTCAmount = decimal.Zero;
            decimal CTHAmount = decimal.Zero;
            decimal CTNCAmount = decimal.Zero;

            decimal TotalGSTCCAAmount = decimal.Zero;
            decimal TotalHSTCCAAmount = decimal.Zero;

            decimal GSTCCAAmount = 0;
            decimal HSTCCAAmount = 0;
            decimal NoTaxCCAAmount = 0;

            decimal Amt1NoTax = 0;
            decimal Amt1GST = 0;
            decimal Amt1HST = 0;
            decimal Amt2GST = 0;
            decimal Amt2HST = 0;

            decimal TRecaptureNCAmount = 0;

            TSingleGroup TXXXXBusiness;
            TSingleGroup TXXXXAllocation;
            TSingleGroup TXXXXNonEditDual;
            TSingleGroup TXXXXOtherAmount;

            for (int nBus = 0; nBus < T1Client.AutoBusiness.CopyCount; ++nBus)
            {
                // These are declared outside the loop, so they are reset for each business.
                // Without the reset, one business's split amounts would carry into the next
                // business's branch checks and row values.
                GSTCCAAmount = 0;
                HSTCCAAmount = 0;
                NoTaxCCAAmount = 0;
                Amt1GST = 0;
                Amt1HST = 0;
                Amt2GST = 0;
                Amt2HST = 0;
                Amt1NoTax = 0;
                TRecaptureNCAmount = 0;

                TXXXXBusiness = T1Client.AutoBusiness[nBus];
                // A null result means this business has no linked allocation. The outer else below
                // then removes any row left over from an earlier run.
                TXXXXAllocation = aTXXXX.FindLinkSingle(T1Client.AutoAllocationBusiness[nBus]);
                // Only the first group of the business's CCA copy is used.
                if (T1Client.AutoBusinessCCA[nBus].GroupCount > 0)
                {
                    TXXXXNonEditDual = T1Client.AutoBusinessCCA[nBus][0];
                }
                else
                {
                    TXXXXNonEditDual = null;
                }
                // A business qualifies only when all four hold: an allocation exists, its B[0] is
                // zero, the first owner's R[0] is positive and business field 0 is positive.
                if (TXXXXAllocation != null && TXXXXAllocation.B[0] == 0 && aTXXXXOwners[0].R[0] > 0 && TXXXXBusiness[0] > 0)
                {
                    // These totals grow for every qualifying business, whether or not it has a CCA
                    // group. Fields 50, 51 and 52 are each passed to CMulDiv with allocation field
                    // 0 and 100.
                    CTCAmount += MathUtil.CMulDiv(TXXXXBusiness[50], TXXXXAllocation[0], 100);
                    CTHAmount += MathUtil.CMulDiv(TXXXXBusiness[51], TXXXXAllocation[0], 100);
                    CTNCAmount += MathUtil.CMulDiv(TXXXXBusiness[52], TXXXXAllocation[0], 100);

                    if (TXXXXNonEditDual != null)
                    {
                        // The no-tax amount is computed first. GST and HST are computed only when
                        // it comes back zero, so each field yields either a no-tax amount or
                        // GST/HST amounts, never both.
                        NoTaxCCAAmount = CalcBusiness_NoTaxCCAAmount(TXXXXAllocation[6], TXXXXNonEditDual[12]);
                        if (NoTaxCCAAmount == 0)
                        {
                            GSTCCAAmount = CalcBusiness_GSTCCAAmount(TXXXXAllocation[6], (T1Province)T1Client.T1.B[6]);
                            HSTCCAAmount = CalcBusiness_HSTCCAAmount(TXXXXAllocation[6], (T1Province)T1Client.T1.B[6]);
                        }

                        Amt1NoTax = CalcBusiness_NoTaxCCAAmount(TXXXXAllocation[7], TXXXXNonEditDual[12]);
                        if (Amt1NoTax == 0)
                        {
                            Amt1GST = CalcBusiness_GSTCCAAmount(TXXXXAllocation[7], (T1Province)T1Client.T1.B[6]);
                            Amt1HST = CalcBusiness_HSTCCAAmount(TXXXXAllocation[7], (T1Province)T1Client.T1.B[6]);
                        }

                        // Field 8 is passed negated. The recapture label is chosen later when any
                        // of these results is negative.
                        TRecaptureNCAmount = CalcBusiness_NoTaxCCAAmount(-TXXXXAllocation[8], TXXXXNonEditDual[12]);
                        if (TRecaptureNCAmount == 0)
                        {
                            Amt2GST = CalcBusiness_GSTCCAAmount(-TXXXXAllocation[8], (T1Province)T1Client.T1.B[6]);
                            Amt2HST = CalcBusiness_HSTCCAAmount(-TXXXXAllocation[8], (T1Province)T1Client.T1.B[6]);
                        }
                    }
                    // Field 6 amounts take precedence. When any of them is positive, the field 7
                    // and field 8 amounts are ignored for this business, both in the row and in
                    // the totals.
                    if (TXXXXNonEditDual != null && (NoTaxCCAAmount > 0 || HSTCCAAmount > 0 || GSTCCAAmount > 0))
                    {
                        // An already linked row is reused, and a calculated link is created only
                        // when none exists, so repeated runs do not add duplicate rows.
                        TXXXXOtherAmount = TXXXXNonEditDual.FindLinkSingle(TXXXXOtherAmountsDeductible);
                        if (TXXXXOtherAmount == null)
                        {
                            TXXXXOtherAmount = LinkToNonEditDualTable(TXXXXNonEditDual, TXXXXOtherAmountsDeductible, FieldFlags.Calculated);
                        }
                        TXXXXOtherAmount.S[0] = T1Client.GPFormSet.Strings[T12012Main.mstAutoCCAOtherAmounts];
                        TXXXXOtherAmount.R[1] = GSTCCAAmount;
                        TXXXXOtherAmount.R[2] = HSTCCAAmount;
                        TXXXXOtherAmount.R[3] = NoTaxCCAAmount;
                        TotalGSTCCAAmount += GSTCCAAmount;
                        TotalHSTCCAAmount += HSTCCAAmount;
                    }
                    else if (TXXXXNonEditDual != null && ((Amt1NoTax > 0 || Amt1GST > 0 || Amt1HST > 0) || (Amt2GST < 0 || Amt2HST < 0 || TRecaptureNCAmount < 0)))
                    {
                        TXXXXOtherAmount = TXXXXNonEditDual.FindLinkSingle(TXXXXOtherAmountsDeductible);
                        if (TXXXXOtherAmount == null)
                        {
                            TXXXXOtherAmount = LinkToNonEditDualTable(TXXXXNonEditDual, TXXXXOtherAmountsDeductible, FieldFlags.Calculated);
                        }
                        // Any negative part from the negated field 8 marks the row as recapture.
                        // Otherwise only positive field 7 parts reached this branch, and the row
                        // is labelled terminal loss.
                        if (Amt2GST < 0 || Amt2HST < 0 || TRecaptureNCAmount < 0)
                        {
                            TXXXXOtherAmount.S[0] = T1Client.GPFormSet.Strings[T12012Main.mstRecapture];
                        }
                        else
                        {
                            TXXXXOtherAmount.S[0] = T1Client.GPFormSet.Strings[T12012Main.mstTerminalLoss];
                        }
                        // Each column holds the field 7 part plus the field 8 part, so a recapture
                        // can offset a terminal loss in the same row.
                        TXXXXOtherAmount.R[1] = Amt1GST + Amt2GST;
                        TXXXXOtherAmount.R[2] = Amt1HST + Amt2HST;
                        TXXXXOtherAmount.R[3] = Amt1NoTax + TRecaptureNCAmount;
                        TotalGSTCCAAmount = TotalGSTCCAAmount + Amt1GST + Amt2GST;
                        TotalHSTCCAAmount = TotalHSTCCAAmount + Amt1HST + Amt2HST;
                    }
                    else if (TXXXXNonEditDual != null)
                    {
                        // When no amount applies, an existing row is unlinked so stale values do
                        // not remain in the table.
                        TXXXXOtherAmount = TXXXXNonEditDual.FindLinkSingle(TXXXXOtherAmountsDeductible);
                        if (TXXXXOtherAmount != null)
                        {
                            TXXXXOtherAmount.RemoveLink(TXXXXNonEditDual);
                        }
                    }
                }
                else
                {
                    if (TXXXXNonEditDual != null)
                    {
                        TXXXXOtherAmount = TXXXXNonEditDual.FindLinkSingle(TXXXXOtherAmountsDeductible);
                        if (TXXXXOtherAmount != null)
                        {
                            TXXXXOtherAmount.RemoveLink(TXXXXNonEditDual);
                        }
                    }
                }
            }
            // GSTAmount, HSTAmount and NoTaxAmount come from business fields 50, 51 and 52. The
            // Total fields hold only the GST and HST amounts written to the linked rows.
            BusAutoCCAAmounts ret = new BusAutoCCAAmounts();
            ret.NoTaxAmount = CTNCAmount;
            ret.GSTAmount = CTCAmount;
            ret.HSTAmount = CTHAmount;
            ret.TotalGSTAmount = TotalGSTCCAAmount;
            ret.TotalHSTAmount = TotalHSTCCAAmount;

            return ret;
        }
    }
}
