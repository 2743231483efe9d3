/*
 * Splits each capital-gains row of a client between the client and an optional spouse, and links
 * the row into a per-category table of each return. ShareTP1CapitalGainsTables_ShareGains walks
 * the client's CapGainsTable and scales the row's amounts by each person's percentage. It then
 * calls AssignIt when a share has any money, or UnAssignIt when all money is zero. Both helpers
 * pick the target table from the same code in the row's B[0], so the two switch statements must
 * keep matching case lists.
 */
using System.Xml.Serialization;
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.ProfileSupport;
using ProFileTL.Group;
using Intuit.Tax.Engine.Group;
using static Intuit.Tax.ProfileSupport.Util.TClientUtil;
namespace Intuit.Tax.Canada.T12011.Client
{
	/// <summary>
	/// client implementation for 2011 T1.
	/// </summary>
    public partial class T12011Client: T1Client
    {
        /// <summary>
        /// Links CapGain into the table selected by CapGain.B[0] and fills the linked row with the
        /// given amounts, which the caller has already scaled. Codes 2 and 9, 4 and 6, and 13 and
        /// 14 share a table. Any code with no case writes nothing.
        /// </summary>
        public static void ShareTP1CapitalGainsTables_AssignIt(T12011Client GPClient, TSingleGroup CapGain, decimal Proceeds, decimal ACB, decimal Outlay, decimal Shares)
        {
            // Codes 1, 3, 5 and 10 have a share count in column 1 and move the money columns one
            // or more places right. The other codes start proceeds at column 2.
            switch (CapGain.B[0])
            {
                case 1:
                    // The link belongs to CapGain and points into GPClient's table, so calling
                    // this with the spouse client links the same source row into the spouse's
                    // tables.
                    TSingleGroup qbsc = T1TaxUtil.CreateLink(CapGain, GPClient.TP1CapitalQSBCSTable);
                    qbsc[1] = Shares;
                    // Column 0 of the source row's string fields is copied to string column 1 of
                    // every target table.
                    qbsc.S[1] = CapGain.S[0];
                    qbsc[3] = Proceeds;
                    qbsc[4] = ACB;
                    qbsc[5] = Outlay;
                    break;
                case 2:
                case 9:
                    TSingleGroup qfp = T1TaxUtil.CreateLink(CapGain, GPClient.TP1CapitalQFPTable);
                    qfp.S[1] = CapGain.S[0];
                    qfp[2] = Proceeds;
                    qfp[3] = ACB;
                    qfp[4] = Outlay;
                    break;
                case 3:
                    TSingleGroup shares = T1TaxUtil.CreateLink(CapGain, GPClient.TP1CapitalSharesTable);
                    shares[1] = Shares;
                    shares.S[1] = CapGain.S[0];
                    shares[3] = Proceeds;
                    shares[4] = ACB;
                    shares[5] = Outlay;
                    break;
                case 10:
                    TSingleGroup resource = T1TaxUtil.CreateLink(CapGain, GPClient.TP1CapitalResourceTable);
                    resource[1] = Shares;
                    resource.S[1] = CapGain.S[0];
                    resource[3] = Proceeds;
                    resource[4] = ACB;
                    resource[5] = Outlay;
                    break;
                case 4:
                case 6:
                    TSingleGroup estate = T1TaxUtil.CreateLink(CapGain, GPClient.TP1CapitalRealEstateTable);
                    estate.S[1] = CapGain.S[0];
                    estate[2] = Proceeds;
                    estate[3] = ACB;
                    estate[4] = Outlay;
                    break;
                case 13:
                case 14:
                    TSingleGroup fishing = T1TaxUtil.CreateLink(CapGain, GPClient.TP1CapitalFishTable);
                    fishing.S[1] = CapGain.S[0];
                    fishing[2] = Proceeds;
                    fishing[3] = ACB;
                    fishing[4] = Outlay;
                    break;
                case 5:
                    // Bonds use the widest layout: the share value in 1, the row's column 3 in 2,
                    // and money in 4 to 6.
                    TSingleGroup bonds = T1TaxUtil.CreateLink(CapGain, GPClient.TP1CapitalBondsTable);
                    bonds[1] = Shares;
                    // This value is copied unscaled, unlike the amounts passed in, so both client
                    // and spouse get the full figure.
                    bonds[2] = CapGain[3];
                    bonds.S[1] = CapGain.S[0];
                    bonds[4] = Proceeds;
                    bonds[5] = ACB;
                    bonds[6] = Outlay;
                    break;
                case 7:
                    TSingleGroup propery = T1TaxUtil.CreateLink(CapGain, GPClient.TP1CapitalPersonalPropertyTable);
                    propery.S[1] = CapGain.S[0];
                    propery[2] = Proceeds;
                    propery[3] = ACB;
                    propery[4] = Outlay;
                    break;
                case 8:
                    TSingleGroup lpp = T1TaxUtil.CreateLink(CapGain, GPClient.TP1CapitalLPPTable);
                    lpp.S[1] = CapGain.S[0];
                    lpp[2] = Proceeds;
                    lpp[3] = ACB;
                    lpp[4] = Outlay;
                    break;
            }
        }

        /// <summary>
        /// Removes the link that AssignIt would have made for the same B[0] code. Codes with no
        /// case leave links untouched.
        /// </summary>
        public static void ShareTP1CapitalGainsTables_UnAssignIt(T12011Client GPClient, TSingleGroup CapGain)
        {
            // If B[0] changed since the last assign, this looks in the new code's table, so a link
            // made under the old code stays in place.
            switch (CapGain.B[0])
            {
                case 1:
                    // The lookup guards the removal, so calling this on a row that was never
                    // linked does nothing.
                    if (CapGain.FindLinkSingle(GPClient.TP1CapitalQSBCSTable) != null)
                        CapGain.RemoveLink(GPClient.TP1CapitalQSBCSTable);
                    break;
                case 2:
                case 9:
                    if (CapGain.FindLinkSingle(GPClient.TP1CapitalQFPTable) != null)
                        CapGain.RemoveLink(GPClient.TP1CapitalQFPTable);
                    break;
                case 3:
                    if (CapGain.FindLinkSingle(GPClient.TP1CapitalSharesTable) != null)
                        CapGain.RemoveLink(GPClient.TP1CapitalSharesTable);
                    break;
                case 10:
                    if (CapGain.FindLinkSingle(GPClient.TP1CapitalResourceTable) != null)
                        CapGain.RemoveLink(GPClient.TP1CapitalResourceTable);
                    break;
                case 4:
                case 6:
                    if (CapGain.FindLinkSingle(GPClient.TP1CapitalRealEstateTable) != null)
                        CapGain.RemoveLink(GPClient.TP1CapitalRealEstateTable);
                    break;
                case 13:
                case 14:
                    if (CapGain.FindLinkSingle(GPClient.TP1CapitalFishTable) != null)
                        CapGain.RemoveLink(GPClient.TP1CapitalFishTable);
                    break;
                case 5:
                    if (CapGain.FindLinkSingle(GPClient.TP1CapitalBondsTable) != null)
                        CapGain.RemoveLink(GPClient.TP1CapitalBondsTable);
                    break;
                case 7:
                    if (CapGain.FindLinkSingle(GPClient.TP1CapitalPersonalPropertyTable) != null)
                        CapGain.RemoveLink(GPClient.TP1CapitalPersonalPropertyTable);
                    break;
                case 8:
                    if (CapGain.FindLinkSingle(GPClient.TP1CapitalLPPTable) != null)
                        CapGain.RemoveLink(GPClient.TP1CapitalLPPTable);
                    break;
            }
        }

        /// <summary>
        /// Recomputes every row's links on each call: it assigns when a share has money and unlinks
        /// otherwise, so repeated runs keep the tables in step with edited percentages.
        /// </summary>
        public static void ShareTP1CapitalGainsTables_ShareGains(T12011Client GPClient, T12011Client SpouseData)
        {
            for (int iRow = 0; iRow < GPClient.CapGainsTable.GroupCount; iRow++)
            {
    		    TSingleGroup capGainsRow = GPClient.CapGainsTable[iRow];
                // Columns 0 and 1 are percentages for spouse and client. Nothing here checks that
                // they add up to 100.
                decimal shareInterest = capGainsRow[0];
                decimal clientInterest = capGainsRow[1];

                // Client tables
                decimal proceeds = MathUtil.CDollar(capGainsRow[20] * (clientInterest / 100));
                // Example: proceeds of 1000 in column 20 with a client interest of 60 gives
                // CDollar(1000 * 0.6) = 600.
                decimal ACB = MathUtil.CDollar(capGainsRow[23] * (clientInterest / 100));
                decimal outlay = MathUtil.CDollar(capGainsRow[26] * (clientInterest / 100));
                // The share count is scaled the same way. It does not count toward the zero test
                // below, so a row with shares but no money is unlinked.
                decimal shares = MathUtil.CDollar(capGainsRow[2] * (clientInterest / 100));
                // A zero interest makes all three amounts zero, so lowering a percentage to 0
                // removes the row's earlier link.
                if (proceeds != decimal.Zero || ACB != decimal.Zero || outlay != decimal.Zero)
                    ShareTP1CapitalGainsTables_AssignIt(GPClient, capGainsRow, proceeds, ACB, outlay, shares);
                else
                    ShareTP1CapitalGainsTables_UnAssignIt(GPClient, capGainsRow);

                // Spouse tables
                if (SpouseData != null)
                {
                    // The spouse's part uses the same client row and columns, scaled by the share
                    // interest in column 0.
                    decimal proceedsShare = MathUtil.CDollar(capGainsRow[20] * (shareInterest / 100));
                    decimal ACBShare = MathUtil.CDollar(capGainsRow[23] * (shareInterest / 100));
                    decimal outlayShare = MathUtil.CDollar(capGainsRow[26] * (shareInterest / 100));
                    decimal sharesShare = MathUtil.CDollar(capGainsRow[2] * (shareInterest / 100));
                    // The spouse's tables are gated separately. The client can be linked while the
                    // spouse is unlinked, or the reverse.
                    if (proceedsShare != decimal.Zero || ACBShare != decimal.Zero || outlayShare != decimal.Zero)
                        ShareTP1CapitalGainsTables_AssignIt(SpouseData, capGainsRow, proceedsShare, ACBShare, outlayShare, sharesShare);
                    else
                        ShareTP1CapitalGainsTables_UnAssignIt(SpouseData, capGainsRow);
                }
            }
        }
    }
}
