/*
 * Works out a partner's share of the GST, HST and untaxed parts of auto expenses and auto capital
 * cost allowance, and keeps a linked other-amounts-deductible row in step for each auto business
 * copy. One loop walks the auto business copies by index and reads the allocation and CCA groups
 * at the same index. Allocation values are split into tax parts by the province helpers.
 * Qualifying copies get a calculated row linked to their first CCA group, and the other copies
 * lose that link. Sums from both paths are returned together in one BusAutoCCAAmounts.
 */
using Intuit.Tax.Canada.T1;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Engine.Field;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.ProfileSupport;
using Intuit.Tax.ProfileSupport.Province;
using Intuit.Tax.ProfileSupport.Util;
using ProFileTL.Client;
using ProFileTL.Field;
using ProFileTL.Group;

namespace Intuit.Tax.Canada.T12011.Client
{
    public partial class T12011Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder
    {
        /// <summary>
        /// Index i is used on AutoBusiness, AutoAllocationBusiness and AutoBusinessCCA alike, so
        /// the three collections must line up and hold at least AutoBusiness.CopyCount entries.
        /// Rows in TXXXXOtherAmountsDeductible are created, overwritten or unlinked as a side
        /// effect.
        /// </summary>
        public static BusAutoCCAAmounts CalcBusiness_TransferPartnerAutoExpenses(T12011Client T1Client, TSingleGroup aTXXXX, TExpandingGroup TXXXXOtherAmountsDeductible, TExpandingGroup aTXXXXOwners)
        {
            BusAutoCCAAmounts aBusAutoCCAAmounts = new BusAutoCCAAmounts();

            // These three add up each qualifying copy's claimable auto expense tax parts, scaled
            // by the partner share, and are returned as NoTaxAmount, GSTAmount and HSTAmount.
            decimal BusGSTCCAAmount = 0;
            decimal BusHSTCCAAmount = 0;
            decimal BusNoTaxCCAAmount = 0;
            // These two add up only the GST and HST written into other-amounts rows, and are
            // returned as the Total amounts.
            decimal BusGSTAmount = 0;
            decimal BusHSTAmount = 0;

            for (int i = 0; i < T1Client.AutoBusiness.CopyCount; i++)
            {
                // The per-copy amounts are reset here on each pass, so a copy that skips a branch
                // leaves zeros and nothing carries over from the previous copy.
                decimal BusBusGSTAmount = 0;
                decimal BusBusHSTAmount = 0;
                decimal BusBusNoTaxAmount = 0;
                decimal BusBusGSTCCAAmount = 0;
                decimal BusBusHSTCCAAmount = 0;
                decimal BusBusNoTaxCCAAmount = 0;
                decimal BusBusOIGSTAmount = 0;
                decimal BusBusOIHSTAmount = 0;
                decimal BusBusOINoTaxAmount = 0;

                TSingleGroup lT2124Copy = T1Client.AutoBusiness[i];
                // The allocation row is the copy from aTXXXX linked to this index's allocation
                // group, and it may be null when no link exists.
                TSingleGroup lT2124AllocationCopy = aTXXXX.FindLinkSingle(T1Client.AutoAllocationBusiness[i]);
                TSingleGroup lT2124CCACopy = null;

                // Only the first CCA group of the copy is used, and it stays null when the copy
                // has none.
                if (T1Client.AutoBusinessCCA[i].GroupCount > 0)
                {
                    lT2124CCACopy = T1Client.AutoBusinessCCA[i][0];
                }

                // A copy qualifies only when all four tests pass: it has an allocation row, the
                // change-in-use option flag is 0, the first owner's partnership net income is
                // above zero, and the auto expense maximum is above zero. Any other copy falls to
                // the final else, which only removes a stale link.
                if (null != lT2124AllocationCopy && lT2124AllocationCopy.B[T2124B.No1_IschangeinuseofAutoOption2to3] == 0 && aTXXXXOwners[0].R[T2031A.No55Netincomelossofpartnershipbeforeadjustments] > 0
                    && lT2124Copy[global::Intuit.Tax.Canada.T12011.Client.T2124.No8ExpensesconsistingofAutomaxAmount] > 0)
                {
                    // Each tax part is scaled by the partner share percent over 100. For example,
                    // 500 of GST at a 40 percent share adds 500 × 40 / 100 = 200.
                    BusGSTCCAAmount += MathUtil.CMulDiv(lT2124Copy[global::Intuit.Tax.Canada.T12011.Client.T2124.No57GSTAmountincludedinTotalClaimableAutoexpenses], lT2124AllocationCopy[T2124Allocation.No1PartnerSharePercent], 100);
                    BusHSTCCAAmount += MathUtil.CMulDiv(lT2124Copy[global::Intuit.Tax.Canada.T12011.Client.T2124.No58HSTAmountincludedinTotalClaimableAutoexpenses], lT2124AllocationCopy[T2124Allocation.No1PartnerSharePercent], 100);
                    BusNoTaxCCAAmount += MathUtil.CMulDiv(lT2124Copy[global::Intuit.Tax.Canada.T12011.Client.T2124.No59PSTandnontaxpayingAmounts], lT2124AllocationCopy[T2124Allocation.No1PartnerSharePercent], 100);

                    if (null != lT2124CCACopy)
                    {
                        // In each of the three splits below, the untaxed amount is computed first.
                        // GST and HST are computed only when it comes out zero, so one amount
                        // never yields both untaxed and GST/HST parts.
                        BusBusOINoTaxAmount = CalcBusiness_NoTaxCCAAmount(lT2124AllocationCopy[T2124Allocation.No7PartnerCCAAmount], lT2124CCACopy[T2124CCA.CCA3_FractionofS100]);
                        if (BusBusOINoTaxAmount == 0)
                        {
                            BusBusOIGSTAmount = CalcBusiness_GSTCCAAmount(lT2124AllocationCopy[T2124Allocation.No7PartnerCCAAmount], (T1Province)T1Client.T1.B[global::Intuit.Tax.Canada.T1.T1.ProvincesOrTerritories]);
                            BusBusOIHSTAmount = CalcBusiness_HSTCCAAmount(lT2124AllocationCopy[T2124Allocation.No7PartnerCCAAmount], (T1Province)T1Client.T1.B[global::Intuit.Tax.Canada.T1.T1.ProvincesOrTerritories]);
                        }

                        // Here the same split is applied to the partner's CCA recaptured.
                        BusBusNoTaxAmount = CalcBusiness_NoTaxCCAAmount(lT2124AllocationCopy[T2124Allocation.No8PartnerCCARecaptured], lT2124CCACopy[T2124CCA.CCA3_FractionofS100]);
                        if (BusBusNoTaxAmount == 0)
                        {
                            BusBusGSTAmount = CalcBusiness_GSTCCAAmount(lT2124AllocationCopy[T2124Allocation.No8PartnerCCARecaptured], (T1Province)T1Client.T1.B[global::Intuit.Tax.Canada.T1.T1.ProvincesOrTerritories]);
                            BusBusHSTAmount = CalcBusiness_HSTCCAAmount(lT2124AllocationCopy[T2124Allocation.No8PartnerCCARecaptured], (T1Province)T1Client.T1.B[global::Intuit.Tax.Canada.T1.T1.ProvincesOrTerritories]);
                        }

                        // The terminal loss is negated before splitting, so a positive loss gives
                        // negative amounts, which the branch below tests with < 0.
                        BusBusNoTaxCCAAmount = CalcBusiness_NoTaxCCAAmount(-lT2124AllocationCopy[T2124Allocation.No10PartnerCCATerminalLoss], lT2124CCACopy[T2124CCA.CCA3_FractionofS100]);
                        if (BusBusNoTaxCCAAmount == 0)
                        {
                            BusBusGSTCCAAmount = CalcBusiness_GSTCCAAmount(-lT2124AllocationCopy[T2124Allocation.No10PartnerCCATerminalLoss], (T1Province)T1Client.T1.B[global::Intuit.Tax.Canada.T1.T1.ProvincesOrTerritories]);
                            BusBusHSTCCAAmount = CalcBusiness_HSTCCAAmount(-lT2124AllocationCopy[T2124Allocation.No10PartnerCCATerminalLoss], (T1Province)T1Client.T1.B[global::Intuit.Tax.Canada.T1.T1.ProvincesOrTerritories]);
                        }
                    }

                    // A positive split of the partner CCA amount takes priority over recapture and
                    // terminal loss. Its row reuses the existing link or creates a calculated,
                    // non-editable one.
                    if (null != lT2124CCACopy && (BusBusOINoTaxAmount > 0 || BusBusOIHSTAmount > 0 || BusBusOIGSTAmount > 0))
                    {
                        TSingleGroup lT2124OtherInformationCopy = lT2124CCACopy.FindLinkSingle(TXXXXOtherAmountsDeductible);
                        if (null == lT2124OtherInformationCopy)
                        {
                            lT2124OtherInformationCopy = LinkToNonEditDualTable(lT2124CCACopy, TXXXXOtherAmountsDeductible, FieldFlags.Calculated);
                        }
                        lT2124OtherInformationCopy.S[T1OtherAmounts.No1OtherAmountDescription] = T1Client.GPFormSet.Strings[T12011Main.mstAutoCCAOtherAmounts];
                        lT2124OtherInformationCopy.R[T1OtherAmounts.No3GSTHST] = BusBusOIGSTAmount;
                        lT2124OtherInformationCopy.R[T1OtherAmounts.No4GSTHST] = BusBusOIHSTAmount;
                        lT2124OtherInformationCopy.R[T1OtherAmounts.No2NoTax] = BusBusOINoTaxAmount;

                        BusGSTAmount = BusGSTAmount + BusBusOIGSTAmount;
                        BusHSTAmount = BusHSTAmount + BusBusOIHSTAmount;
                    }
                    else if (null != lT2124CCACopy && (BusBusNoTaxAmount > 0 || BusBusGSTAmount > 0 || BusBusHSTAmount > 0) || (BusBusNoTaxCCAAmount < 0 || BusBusGSTCCAAmount < 0 || BusBusHSTCCAAmount < 0))
                    {
                        TSingleGroup lT2124OtherInformationCopy = lT2124CCACopy.FindLinkSingle(TXXXXOtherAmountsDeductible);
                        if (null == lT2124OtherInformationCopy)
                        {
                            lT2124OtherInformationCopy = LinkToNonEditDualTable(lT2124CCACopy, TXXXXOtherAmountsDeductible, FieldFlags.Calculated);
                        }

                        // The row description depends on whether any terminal-loss amount is
                        // negative. If one is, the string keyed mstRecapture is used; otherwise
                        // mstTerminalLoss is used.
                        if (BusBusNoTaxCCAAmount < 0 || BusBusGSTCCAAmount < 0 || BusBusHSTCCAAmount < 0)
                        {
                            lT2124OtherInformationCopy.S[T1OtherAmounts.No1OtherAmountDescription] = T1Client.GPFormSet.Strings[T12011Main.mstRecapture];
                        }
                        else
                        {
                            lT2124OtherInformationCopy.S[T1OtherAmounts.No1OtherAmountDescription] = T1Client.GPFormSet.Strings[T12011Main.mstTerminalLoss];
                        }
                        // Recapture and terminal-loss parts are written together into the same
                        // row, so each column holds their sum.
                        lT2124OtherInformationCopy.R[T1OtherAmounts.No3GSTHST] = BusBusGSTAmount + BusBusGSTCCAAmount;
                        lT2124OtherInformationCopy.R[T1OtherAmounts.No4GSTHST] = BusBusHSTAmount + BusBusHSTCCAAmount;
                        lT2124OtherInformationCopy.R[T1OtherAmounts.No2NoTax] = BusBusNoTaxAmount + BusBusNoTaxCCAAmount;

                        // The grand totals take the same combined sums that were just written to
                        // the row, which keeps the returned totals equal to the sum of the rows.
                        BusGSTAmount = BusGSTAmount + BusBusGSTAmount + BusBusGSTCCAAmount;
                        BusHSTAmount = BusHSTAmount + BusBusHSTAmount + BusBusHSTCCAAmount;
                    }
                    else if (null != lT2124CCACopy)
                    {
                        // A qualifying copy whose splits produced nothing in any branch keeps no
                        // stale row from an earlier calculation.
                        TSingleGroup lT2124OtherInformationCopy = lT2124CCACopy.FindLinkSingle(TXXXXOtherAmountsDeductible);
                        if (null != lT2124OtherInformationCopy)
                        {
                            lT2124OtherInformationCopy.RemoveLink(lT2124CCACopy);
                        }
                    }
                }
                else
                {
                    // The same link removal applies to a copy that does not qualify, and is
                    // skipped when the copy has no CCA group.
                    if (null != lT2124CCACopy)
                    {
                        TSingleGroup lT2124OtherInformationCopy = lT2124CCACopy.FindLinkSingle(TXXXXOtherAmountsDeductible);
                        if (null != lT2124OtherInformationCopy)
                        {
                            lT2124OtherInformationCopy.RemoveLink(lT2124CCACopy);
                        }
                    }
                }
            }
            // The share-scaled claimable amounts and the other-amounts totals are returned side by
            // side, and the caller decides how to combine them.
            aBusAutoCCAAmounts.NoTaxAmount = BusNoTaxCCAAmount;
            aBusAutoCCAAmounts.GSTAmount = BusGSTCCAAmount;
            aBusAutoCCAAmounts.HSTAmount = BusHSTCCAAmount;
            aBusAutoCCAAmounts.TotalGSTAmount = BusGSTAmount;
            aBusAutoCCAAmounts.TotalHSTAmount = BusHSTAmount;
            return aBusAutoCCAAmounts;
        }
    }
}
