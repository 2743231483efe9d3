/*
 * Splits each row of a client's CapGainsTable between the client and an optional spouse, and
 * copies each person's portion into the TP1 capital-gain table that matches the row's gain type.
 * ShareTP1CapitalGainsTables_ShareGains drives the work. For every row it scales the proceeds,
 * ACB, outlay and unit amounts by a percentage, then calls ShareTP1CapitalGainsTables_AssignIt to
 * create and fill a linked group, or ShareTP1CapitalGainsTables_UnAssignIt to drop that link when
 * nothing is left. The spouse's portion is linked from the same client row into the spouse
 * client's tables, so one source row can feed two returns. Both helpers pick the target table from
 * the gain type in B[0], so their switches must stay in step.
 */
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.Engine;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.ProfileSupport.Misc;
using Intuit.Tax.ProfileSupport.Util;
using ProFileTL.Group;
using System;

namespace Intuit.Tax.Canada.T12012.Client
{
    #region T12012
    public partial class T12012Client : T1Client
    {
        /// <summary>
        /// Writes one person's already-scaled amounts into a group linked from CapGain in the
        /// GPClient table chosen by the gain type. GPClient may be the spouse's client even though
        /// CapGain comes from the other client's table. The caller does all percentage scaling;
        /// this method only places values. Column layout differs by table: tables that take Shares
        /// put it at index 1 and shift the date and amounts one place right.
        /// </summary>
        public static void ShareTP1CapitalGainsTables_AssignIt(T12012Client GPClient, TSingleGroup CapGain, decimal Proceeds, decimal ACB, decimal Outlay, decimal Shares)
        {
            TSingleGroup tsingleGroup;
            // The gain type is stored as a number in B[0]. Only the cases listed below are
            // handled; any other value falls to default and writes nothing.
            switch ((TGainType)CapGain.B[0])
            {
                case TGainType.TaxableCapitalGainQualifiedSmallBusiness:
                    // The returned group is the link from CapGain into this table. Every later
                    // assignment in this case fills that linked group, not CapGain.
                    tsingleGroup = T1TaxUtil.CreateLink(CapGain, GPClient.TP1CapitalQSBCSTable);
                    tsingleGroup[1] = Shares;
                    // Copies the row's text field S[0] into the linked group's S[1].
                    tsingleGroup.S[1] = CapGain.S[0];
                    // A date is built only when both CapGain[4] and CapGain[33] are positive, with
                    // the third TDateTime argument fixed at 1. Convert.ToInt32 rounds any fraction
                    // to the nearest integer, with halves going to the even value.
                    if (CapGain[4] > decimal.Zero && CapGain[33] > decimal.Zero)
                    {
                        tsingleGroup[2] = new TDateTime(Convert.ToInt32(CapGain[4]), Convert.ToInt32(CapGain[33]), 1);
                    }
                    else
                    {
                        // Zero is written when either date part is missing or not positive, which
                        // clears any date left from an earlier assignment.
                        tsingleGroup[2] = decimal.Zero;
                    }
                    tsingleGroup[3] = Proceeds;
                    tsingleGroup[4] = ACB;
                    tsingleGroup[5] = Outlay;
                    return;
                // Both qualified farm and qualified fishing property share the QFP table. That
                // table has no Shares column, so the date goes at index 1.
                case TGainType.TaxableCapitalGainQualifiedFarmProperty:
                case TGainType.TaxableCapitalGainQualifiedFishingProperty:
                    tsingleGroup = T1TaxUtil.CreateLink(CapGain, GPClient.TP1CapitalQFPTable);
                    tsingleGroup.S[1] = CapGain.S[0];
                    if (CapGain[4] > decimal.Zero && CapGain[33] > decimal.Zero)
                    {
                        tsingleGroup[1] = new TDateTime(Convert.ToInt32(CapGain[4]), Convert.ToInt32(CapGain[33]), 1);
                    }
                    else
                    {
                        tsingleGroup[1] = decimal.Zero;
                    }
                    tsingleGroup[2] = Proceeds;
                    tsingleGroup[3] = ACB;
                    tsingleGroup[4] = Outlay;
                    return;
                case TGainType.TaxableCapitalGainPublicCorporationShares:
                    tsingleGroup = T1TaxUtil.CreateLink(CapGain, GPClient.TP1CapitalSharesTable);
                    tsingleGroup[1] = Shares;
                    tsingleGroup.S[1] = CapGain.S[0];
                    if (CapGain[4] > decimal.Zero && CapGain[33] > decimal.Zero)
                    {
                        tsingleGroup[2] = new TDateTime(Convert.ToInt32(CapGain[4]), Convert.ToInt32(CapGain[33]), 1);
                    }
                    else
                    {
                        tsingleGroup[2] = decimal.Zero;
                    }
                    tsingleGroup[3] = Proceeds;
                    tsingleGroup[4] = ACB;
                    tsingleGroup[5] = Outlay;
                    return;
                case TGainType.TaxableCapitalGainResources:
                    tsingleGroup = T1TaxUtil.CreateLink(CapGain, GPClient.TP1CapitalResourceTable);
                    tsingleGroup[1] = Shares;
                    tsingleGroup.S[1] = CapGain.S[0];
                    if (CapGain[4] > decimal.Zero && CapGain[33] > decimal.Zero)
                    {
                        tsingleGroup[2] = new TDateTime(Convert.ToInt32(CapGain[4]), Convert.ToInt32(CapGain[33]), 1);
                    }
                    else
                    {
                        tsingleGroup[2] = decimal.Zero;
                    }
                    tsingleGroup[3] = Proceeds;
                    tsingleGroup[4] = ACB;
                    tsingleGroup[5] = Outlay;
                    return;
                // Real estate and principal residence gains share one table.
                case TGainType.TaxableCapitalGainRealEstate:
                case TGainType.TaxableCapitalGainPrincipalResidence:
                    tsingleGroup = T1TaxUtil.CreateLink(CapGain, GPClient.TP1CapitalRealEstateTable);
                    tsingleGroup.S[1] = CapGain.S[0];
                    if (CapGain[4] > decimal.Zero && CapGain[33] > decimal.Zero)
                    {
                        tsingleGroup[1] = new TDateTime(Convert.ToInt32(CapGain[4]), Convert.ToInt32(CapGain[33]), 1);
                    }
                    else
                    {
                        tsingleGroup[1] = decimal.Zero;
                    }
                    tsingleGroup[2] = Proceeds;
                    tsingleGroup[3] = ACB;
                    tsingleGroup[4] = Outlay;
                    return;
                // Both farming/fishing types share the fish table.
                case TGainType.TaxableCapitalGainFarmingFishing:
                case TGainType.TaxableCapitalGainFishing:
                    tsingleGroup = T1TaxUtil.CreateLink(CapGain, GPClient.TP1CapitalFishTable);
                    tsingleGroup.S[1] = CapGain.S[0];
                    if (CapGain[4] > decimal.Zero && CapGain[33] > decimal.Zero)
                    {
                        tsingleGroup[1] = new TDateTime(Convert.ToInt32(CapGain[4]), Convert.ToInt32(CapGain[33]), 1);
                    }
                    else
                    {
                        tsingleGroup[1] = decimal.Zero;
                    }
                    tsingleGroup[2] = Proceeds;
                    tsingleGroup[3] = ACB;
                    tsingleGroup[4] = Outlay;
                    return;
                // The bonds table is the only one with an extra column: it copies CapGain[3]
                // unscaled into index 2, which pushes the date to index 3 and the amounts to
                // indexes 4 to 6.
                case TGainType.TaxableCapitalGainCanadianGovernmentBonds:
                    tsingleGroup = T1TaxUtil.CreateLink(CapGain, GPClient.TP1CapitalBondsTable);
                    tsingleGroup[1] = Shares;
                    tsingleGroup[2] = CapGain[3];
                    tsingleGroup.S[1] = CapGain.S[0];
                    if (CapGain[4] > decimal.Zero && CapGain[33] > decimal.Zero)
                    {
                        tsingleGroup[3] = new TDateTime(Convert.ToInt32(CapGain[4]), Convert.ToInt32(CapGain[33]), 1);
                    }
                    else
                    {
                        tsingleGroup[3] = decimal.Zero;
                    }
                    tsingleGroup[4] = Proceeds;
                    tsingleGroup[5] = ACB;
                    tsingleGroup[6] = Outlay;
                    return;
                case TGainType.TaxableCapitalGainPersonalPropertyObj:
                    tsingleGroup = T1TaxUtil.CreateLink(CapGain, GPClient.TP1CapitalPersonalPropertyTable);
                    tsingleGroup.S[1] = CapGain.S[0];
                    if (CapGain[4] > decimal.Zero && CapGain[33] > decimal.Zero)
                    {
                        tsingleGroup[1] = new TDateTime(Convert.ToInt32(CapGain[4]), Convert.ToInt32(CapGain[33]), 1);
                    }
                    else
                    {
                        tsingleGroup[1] = decimal.Zero;
                    }
                    tsingleGroup[2] = Proceeds;
                    tsingleGroup[3] = ACB;
                    tsingleGroup[4] = Outlay;
                    return;
                case TGainType.TaxableCapitalGainLimitedPartnership:
                    tsingleGroup = T1TaxUtil.CreateLink(CapGain, GPClient.TP1CapitalLPPTable);
                    tsingleGroup.S[1] = CapGain.S[0];
                    if (CapGain[4] > decimal.Zero && CapGain[33] > decimal.Zero)
                    {
                        tsingleGroup[1] = new TDateTime(Convert.ToInt32(CapGain[4]), Convert.ToInt32(CapGain[33]), 1);
                    }
                    else
                    {
                        tsingleGroup[1] = decimal.Zero;
                    }
                    tsingleGroup[2] = Proceeds;
                    tsingleGroup[3] = ACB;
                    tsingleGroup[4] = Outlay;
                    return;
                // Unlisted gain types create no link.
                default:
                    return;
            }
        }

        /// <summary>
        /// Removes the link from CapGain to GPClient's table for the row's current gain type, if
        /// such a link exists. It looks only at the table the current B[0] value selects.
        /// </summary>
        public static void ShareTP1CapitalGainsTables_UnAssignIt(T12012Client GPClient, TSingleGroup CapGain)
        {
            switch ((TGainType)CapGain.B[0])
            {
                case TGainType.TaxableCapitalGainQualifiedSmallBusiness:
                    // FindLinkSingle guards the removal, so calling this for a row that was never
                    // assigned does nothing.
                    if (CapGain.FindLinkSingle(GPClient.TP1CapitalQSBCSTable) != null)
                    {
                        CapGain.RemoveLink(GPClient.TP1CapitalQSBCSTable);
                        return;
                    }
                    break;
                case TGainType.TaxableCapitalGainQualifiedFarmProperty:
                case TGainType.TaxableCapitalGainQualifiedFishingProperty:
                    if (CapGain.FindLinkSingle(GPClient.TP1CapitalQFPTable) != null)
                    {
                        CapGain.RemoveLink(GPClient.TP1CapitalQFPTable);
                        return;
                    }
                    break;
                case TGainType.TaxableCapitalGainPublicCorporationShares:
                    if (CapGain.FindLinkSingle(GPClient.TP1CapitalSharesTable) != null)
                    {
                        CapGain.RemoveLink(GPClient.TP1CapitalSharesTable);
                        return;
                    }
                    break;
                case TGainType.TaxableCapitalGainResources:
                    if (CapGain.FindLinkSingle(GPClient.TP1CapitalResourceTable) != null)
                    {
                        CapGain.RemoveLink(GPClient.TP1CapitalResourceTable);
                        return;
                    }
                    break;
                case TGainType.TaxableCapitalGainRealEstate:
                case TGainType.TaxableCapitalGainPrincipalResidence:
                    if (CapGain.FindLinkSingle(GPClient.TP1CapitalRealEstateTable) != null)
                    {
                        CapGain.RemoveLink(GPClient.TP1CapitalRealEstateTable);
                        return;
                    }
                    break;
                case TGainType.TaxableCapitalGainFarmingFishing:
                case TGainType.TaxableCapitalGainFishing:
                    if (CapGain.FindLinkSingle(GPClient.TP1CapitalFishTable) != null)
                    {
                        CapGain.RemoveLink(GPClient.TP1CapitalFishTable);
                        return;
                    }
                    break;
                case TGainType.TaxableCapitalGainCanadianGovernmentBonds:
                    if (CapGain.FindLinkSingle(GPClient.TP1CapitalBondsTable) != null)
                    {
                        CapGain.RemoveLink(GPClient.TP1CapitalBondsTable);
                        return;
                    }
                    break;
                case TGainType.TaxableCapitalGainPersonalPropertyObj:
                    if (CapGain.FindLinkSingle(GPClient.TP1CapitalPersonalPropertyTable) != null)
                    {
                        CapGain.RemoveLink(GPClient.TP1CapitalPersonalPropertyTable);
                        return;
                    }
                    break;
                case TGainType.TaxableCapitalGainLimitedPartnership:
                    if (CapGain.FindLinkSingle(GPClient.TP1CapitalLPPTable) != null)
                    {
                        CapGain.RemoveLink(GPClient.TP1CapitalLPPTable);
                        return;
                    }
                    break;
                default:
                    return;
            }
        }

        /// <summary>
        /// update client/spouse capital gains info updates
        /// </summary>
        public static void ShareTP1CapitalGainsTables_ShareGains(T12012Client GPClient, T12012Client SpouseData)
        {
            // An empty table leaves both clients untouched. Each row is processed independently,
            // and the client is handled before the spouse.
            for (int i = 0; i < GPClient.CapGainsTable.GroupCount; i++)
            {

                var CapGain = GPClient.CapGainsTable[i];
                // Field 0 holds the spouse's percentage and field 1 the client's. The two are
                // applied separately and are not checked to add up to 100.
                decimal spouseShare = CapGain[0]; // Spouse's share
                decimal share = CapGain[1]; // Shares

                // Each amount is the full row amount scaled by the percentage and passed through
                // MathUtil.CDollar. For example, proceeds 10000 in field 20 with a share of 40
                // give 10000 × 0.4 = 4000. Field 23 gives the ACB, field 26 the outlay and field 2
                // the unit count.
                decimal gpProceed = MathUtil.CDollar(CapGain[20] * (share / 100));
                decimal gpACB = MathUtil.CDollar(CapGain[23] * (share / 100));
                decimal gpOutlay = MathUtil.CDollar(CapGain[26] * (share / 100));
                decimal gpShare = MathUtil.CDollar(CapGain[2] * (share / 100));

                // The unit count is not part of this test. A row whose proceeds, ACB and outlay
                // all scale to zero loses its link even if it has shares, and a share of 0 always
                // ends in removal.
                if (gpProceed != 0.0M || gpACB != 0.0M || gpOutlay != 0.0M)
                {
                    T12012Client.ShareTP1CapitalGainsTables_AssignIt(GPClient, CapGain, gpProceed, gpACB, gpOutlay, gpShare);
                }
                else
                {
                    // Dropping the link keeps an earlier assignment from leaving stale amounts in
                    // the client's table once the share becomes zero.
                    T12012Client.ShareTP1CapitalGainsTables_UnAssignIt(GPClient, CapGain);
                }

                // With no spouse client, only the client's portion is shared.
                if (SpouseData != null)
                {
                    // Same scaling as above but with the spouse's percentage. For example,
                    // proceeds 10000 with a spouse share of 60 give 6000.
                    decimal spouseProceed = MathUtil.CDollar(CapGain[20] * (spouseShare / 100));
                    decimal spouseACB = MathUtil.CDollar(CapGain[23] * (spouseShare / 100));
                    decimal spouseOutlay = MathUtil.CDollar(CapGain[26] * (spouseShare / 100));
                    decimal spouseShares = MathUtil.CDollar(CapGain[2] * (spouseShare / 100));

                    if (spouseProceed != 0.0M || spouseACB != 0.0M || spouseOutlay != 0.0M)
                    {
                        // The spouse's values are linked from the client's own CapGain row into
                        // SpouseData's tables, so the spouse's table entry depends on the client's
                        // row.
                        T12012Client.ShareTP1CapitalGainsTables_AssignIt(SpouseData, CapGain, spouseProceed, spouseACB, spouseOutlay, spouseShares);
                    }
                    else
                    {
                        // Removes only the spouse's link for this row; the client's link, set
                        // above, is left as it is.
                        T12012Client.ShareTP1CapitalGainsTables_UnAssignIt(SpouseData, CapGain);
                    }
                }
            }
        }

        #endregion
    }
}
