/*
 * Summarizes the rows of the client's T5013Table into investment and other-income totals and into
 * self-employment totals. It also keeps each row's links into the client's and spouse's
 * self-employment tables matched to the row's amounts. CalcBusiness_SummarizeT5013 gets a client
 * value and a spouse value for each row from GetT5013Values. It then adds them to ref totals, or
 * creates or removes a link group in the self-employment table that matches the row's business
 * type. It also calls CleanupSelfEmployTables for the income types that business type does not
 * use. CalcBusiness_FinalizeT5013 calls RemoveUnlinkedGroupsAndFormsNew once per self-employment
 * table, passing the T5013 tables with that table's owner lists and forms.
 * CalcBusiness_SummarizePart1 zeroes its three totals and rebuilds them from the business, farming
 * and fishing summaries in that order.
 */
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.Engine;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.ProfileSupport.Util;
using ProFileTL.Client;
using ProFileTL.Form;
using ProFileTL.Group;
using ProFileTL.Util;
using System.Linq;
using static Intuit.Tax.Canada.T1.Client.T1Client;
using static Intuit.Tax.Canada.T1.Util.T1TaxUtil;
using static Intuit.Tax.Canada.T12011.Client.T12011Client;
using static ProFileTL.Util.CompilerDirective;

namespace Intuit.Tax.Canada.T12011.Client
{
    public partial class T12011Client
        : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder
    {
        #region T5013 Business Code
        /// <summary>
        /// Check and Summarize business income from T5013
        /// </summary>
        /// <param name="SumOfBusinessIncome">Summarized client business income from T5013</param>
        /// <param name="SumOfBusinessIncomeS6">Summarized client business income from T5013 under schedule 6</param>
        /// <param name="SpouseSumOfBusinessIncome">Summarized spouse business income from T5013</param>
        /// <param name="SpouseSumOfBusinessIncomeS6">Summarized spouse business income from T5013 under schedule 6</param>
        /// <param name="Investment">Summarized client investment income from T5013</param>
        /// <param name="OtherIncome">Summarized client other income from T5013</param>
        /// <param name="SpouseInvestment">Summarized spouse investment income from T5013</param>
        /// <param name="SpouseOtherIncome">Summarized spouse other income from T5013</param>
        public static void CalcBusiness_SummarizeT5013(T12011Client T1Client, T12011Client T1Spouse,
                                                        ref decimal SumOfBusinessIncome, ref decimal SumOfBusinessIncomeS6, ref decimal OneBusinessNetIncome,
                                                        ref decimal SpouseSumOfBusinessIncome, ref decimal SpouseSumOfBusinessIncomeS6, ref decimal SpouseOneBusinessNetIncome,
                                                        ref decimal Investment, ref decimal OtherIncome,
                                                        ref decimal SpouseInvestment, ref decimal SpouseOtherIncome)
        {
            // Position in the client's T5013Table. The loop runs from 0 to GroupCount - 1, so an
            // empty table leaves every ref total and every link unchanged.
            int T5013TableIndex;
            // Holds the row group read at T5013TableIndex, not a position.
            TSingleGroup T5013Index;
            // These two amounts, read from R[72] and R[71] of the current row, are passed to
            // GetT5013Values together with the row's element 0 and are not used anywhere else.
            decimal T5013IncomeR72;
            decimal T5013IncomeR71;
            // Reused for every target table: T2124 business, T2124 commission, T2032, T2042 and
            // T2121. It holds either a newly created link group or an existing one found for
            // removal, so its name does not limit which table it points to.
            TSingleGroup LinkT2042;
            // Declared once outside the loop, so a value stays in these variables from one row
            // until the next GetT5013Values call receives them by ref. The btRental case neither
            // passes nor reads them.
            decimal ClientValue = 0;
            decimal SpouseValue = 0;

            // Only the client's T5013Table is scanned. Spouse amounts come from these same rows
            // through SpouseValue, and spouse links are made from these client rows into the
            // spouse's tables.
            for (T5013TableIndex = 0; T5013TableIndex < T1Client.T5013Table.GroupCount; T5013TableIndex++)
            {
                // The current row; every read and every link below refers to this group.
                T5013Index = T1Client.T5013Table[T5013TableIndex];

                // Both amounts are read for every row, even when the row's business type ends in
                // the rental or default case, which never uses them.
                T5013IncomeR72 = T5013Index.R[72];
                T5013IncomeR71 = T5013Index.R[71];
                // B[1] holds the row's business type. Every case ends in break except default,
                // whose continue moves to the next row. Each self-employment case creates at most
                // one link per person and then clears the row from the other self-employment
                // income types.
                switch ((TBusinessType)T5013Index.B[1])
                {
                    // These codes, together with the not-applicable type, are treated as
                    // investment income.
                    case TBusinessType.btNA:
                    case TBusinessType.btLimited1220:
                    case TBusinessType.btLimited1225:
                    case TBusinessType.btLimited1227:
                    case TBusinessType.btLimited1229:
                        //Tax, interest and other investment income and pension income. If other Codes k,l,m and b - foreign tax credit.
                        GetT5013Values(T5013Index[0], T5013IncomeR72, T5013IncomeR71, ref ClientValue, ref SpouseValue);
                        // Amounts accumulate across rows on top of what the caller passed in. Two
                        // rows of this type with client values 200 and 300 add 500 to Investment.
                        Investment += ClientValue;
                        SpouseInvestment += SpouseValue;
                        // All five self-employment income types are passed because this case links
                        // the row to no self-employment table.
                        CleanupSelfEmployTables(T1Client, T5013Index, new TBusinessIncomeSet(TBusinessIncomeType.biBusiness, TBusinessIncomeType.biCommission,
                            TBusinessIncomeType.biProfessional, TBusinessIncomeType.biFarming, TBusinessIncomeType.biFishing));

                        // A missing spouse skips only the spouse cleanup; the client side is
                        // already done.
                        if (T1Spouse != null)
                        {
                            CleanupSelfEmployTables(T1Spouse, T5013Index, new TBusinessIncomeSet(TBusinessIncomeType.biBusiness, TBusinessIncomeType.biCommission,
                            TBusinessIncomeType.biProfessional, TBusinessIncomeType.biFarming, TBusinessIncomeType.biFishing));
                        }

                        break;
                    // Rental rows and code 1226 add nothing to any total and do not call
                    // GetT5013Values. They only clear the row from the five self-employment income
                    // types.
                    case TBusinessType.btRental:
                    case TBusinessType.btLimited1226:
                        //Net rental and mineral incomes other than resource income. If other codes k, l, m and b - foreign tax credit.
                        CleanupSelfEmployTables(T1Client, T5013Index, new TBusinessIncomeSet(TBusinessIncomeType.biBusiness, TBusinessIncomeType.biCommission,
                            TBusinessIncomeType.biProfessional, TBusinessIncomeType.biFarming, TBusinessIncomeType.biFishing));

                        // Same spouse guard as in the other cases; the row being cleared is still
                        // the client's.
                        if (T1Spouse != null)
                        {
                            CleanupSelfEmployTables(T1Spouse, T5013Index, new TBusinessIncomeSet(TBusinessIncomeType.biBusiness, TBusinessIncomeType.biCommission,
                                TBusinessIncomeType.biProfessional, TBusinessIncomeType.biFarming, TBusinessIncomeType.biFishing));
                        }

                        break;
                    // Other income follows the investment pattern but sums into OtherIncome and
                    // SpouseOtherIncome.
                    case TBusinessType.btOther:
                        //All other income. If other codes k,l,m and b - foreign tax credit.
                        GetT5013Values(T5013Index[0], T5013IncomeR72, T5013IncomeR71, ref ClientValue, ref SpouseValue);
                        // Client and spouse parts go to separate totals. No CFindPos is applied on
                        // this path, so the values are added exactly as received, including any
                        // negative value.
                        OtherIncome += ClientValue;
                        SpouseOtherIncome += SpouseValue;
                        // All five types are cleared, since other-income rows feed no
                        // self-employment table.
                        CleanupSelfEmployTables(T1Client, T5013Index, new TBusinessIncomeSet(TBusinessIncomeType.biBusiness, TBusinessIncomeType.biCommission,
                            TBusinessIncomeType.biProfessional, TBusinessIncomeType.biFarming, TBusinessIncomeType.biFishing));

                        if (T1Spouse != null)
                        {
                            CleanupSelfEmployTables(T1Spouse, T5013Index, new TBusinessIncomeSet(TBusinessIncomeType.biBusiness, TBusinessIncomeType.biCommission,
                                TBusinessIncomeType.biProfessional, TBusinessIncomeType.biFarming, TBusinessIncomeType.biFishing));
                        }

                        break;
                    // Business rows link to T1SelfEmployT2124Business. The professional,
                    // commission, farming and fishing cases below repeat this pattern, each with
                    // its own target table and its own income type left out of the final cleanup.
                    case TBusinessType.btBusiness:
                        //Self-employment income other than commission - farming - and fishing.
                        GetT5013Values(T5013Index[0], T5013IncomeR72, T5013IncomeR71, ref ClientValue, ref SpouseValue);
                        // A link is made only when the client value is non-zero and B[3] is zero.
                        // A value of 1500 with B[3] 0 creates the link and stores 1500 in R[1]. A
                        // value of 1500 with B[3] 1, or a value of 0, takes the else branch: it
                        // removes any existing link and adds nothing to the totals.
                        if (ClientValue != 0 && T5013Index.B[3] == 0)
                        {//Link f2124 business
                            // CreateLink ties a group in the client's T2124 business table to this
                            // row. Its fields are rewritten every time this branch runs, so they
                            // follow the row's current data.
                            LinkT2042 = CreateLink(T5013Index, T1Client.T1SelfEmployT2124Business);
                            // Copies the row's S[0] and its element 13 into the linked group, then
                            // stores the client value in R[1].
                            LinkT2042.S[0] = T5013Index.S[0];
                            // Element 13 is read through the group's own indexer, not through
                            // R[13].
                            LinkT2042.R[0] = T5013Index[13];
                            LinkT2042.R[1] = ClientValue;
                            // The business total and the Schedule 6 total both receive the same
                            // amount, the CFindPos result of R[1], so the two sums grow together
                            // for every linked row.
                            SumOfBusinessIncome += MathUtil.CFindPos(LinkT2042.R[1]);
                            SumOfBusinessIncomeS6 += MathUtil.CFindPos(LinkT2042.R[1]);
                        }
                        else
                        {
                            // Unlinking path: looks up an existing link from this row into the
                            // same table. When none is found nothing happens.
                            LinkT2042 = T5013Index.FindLinkSingle(T1Client.T1SelfEmployT2124Business);
                            if (LinkT2042 != null)
                            {
                                // Removing the link is all this branch does; no total changes.
                                LinkT2042.RemoveLink(T5013Index);}
                            }

                            // This spouse block runs for every business row, whichever client
                            // branch was taken. It uses SpouseValue from the same GetT5013Values
                            // call and links into the spouse's own table.
                            if (T1Spouse != null)
                            {
                                // Same rule as for the client: a non-zero SpouseValue and a zero
                                // B[3]. One row can therefore produce links into both the client's
                                // and the spouse's tables.
                                if (SpouseValue != 0 && T5013Index.B[3] == 0)
                                {//Link f2124 business
                                    // The link source is still the client's row; only the target
                                    // table belongs to the spouse.
                                    LinkT2042 = CreateLink(T5013Index, T1Spouse.T1SelfEmployT2124Business);
                                    LinkT2042.S[0] = T5013Index.S[0];
                                    LinkT2042.R[0] = T5013Index[13];
                                    LinkT2042.R[1] = SpouseValue;
                                    // Spouse amounts go only to the spouse totals, never to the
                                    // client's.
                                    SpouseSumOfBusinessIncome += MathUtil.CFindPos(LinkT2042.R[1]);
                                    SpouseSumOfBusinessIncomeS6 += MathUtil.CFindPos(LinkT2042.R[1]);
                                }
                                else
                                {
                                    // Removes a spouse link left from an earlier pass when the
                                    // spouse value is now zero or B[3] is set.
                                    LinkT2042 = T5013Index.FindLinkSingle(T1Spouse.T1SelfEmployT2124Business);
                                    if (LinkT2042 != null)
                                    {
                                        LinkT2042.RemoveLink(T5013Index);}
                                    }
                                }

                                // biBusiness is left out of the set so the link just made or kept
                                // in the T2124 business table survives. The other four types are
                                // cleared, first for the client and then for the spouse.
                                CleanupSelfEmployTables(T1Client, T5013Index, new TBusinessIncomeSet(TBusinessIncomeType.biCommission,
                                                            TBusinessIncomeType.biProfessional, TBusinessIncomeType.biFarming, TBusinessIncomeType.biFishing));

                                if (T1Spouse != null)
                                {
                                    CleanupSelfEmployTables(T1Spouse, T5013Index, new TBusinessIncomeSet(TBusinessIncomeType.biCommission,
                                        TBusinessIncomeType.biProfessional, TBusinessIncomeType.biFarming, TBusinessIncomeType.biFishing));
                                }
                                break;
                            // Professional rows link to T1SelfEmployT2032 rather than to a T2124
                            // table, under the same non-zero value and B[3] rule.
                            case TBusinessType.btProfessional:
                                //Combined self-employment income - and other employment income (OEI), including Quebec, for partners in a professional corporation or otherwise associated.
                                GetT5013Values(T5013Index[0], T5013IncomeR72, T5013IncomeR71, ref ClientValue, ref SpouseValue);
                                // Both the client and the spouse are checked against the same B[3]
                                // flag of this row.
                                if (ClientValue != 0 && T5013Index.B[3] == 0)
                                {//Link f2032 only
                                    // Creates or refreshes the client's T2032 link with the row's
                                    // S[0], its element 13 and the client value.
                                    LinkT2042 = CreateLink(T5013Index, T1Client.T1SelfEmployT2032);
                                    LinkT2042.S[0] = T5013Index.S[0];
                                    LinkT2042.R[0] = T5013Index[13];
                                    LinkT2042.R[1] = ClientValue;
                                    // Feeds both business totals with the CFindPos result of R[1],
                                    // as in the business case.
                                    SumOfBusinessIncome += MathUtil.CFindPos(LinkT2042.R[1]);
                                    SumOfBusinessIncomeS6 += MathUtil.CFindPos(LinkT2042.R[1]);
                                }
                                else
                                {
                                    // Drops an existing T2032 link when the conditions for linking
                                    // no longer hold.
                                    LinkT2042 = T5013Index.FindLinkSingle(T1Client.T1SelfEmployT2032);
                                    if (LinkT2042 != null)
                                    {
                                        LinkT2042.RemoveLink(T5013Index);}
                                    }

                                    // As in the business case, the spouse handling runs regardless
                                    // of the client branch.
                                    if (T1Spouse != null)
                                    {
                                        if (SpouseValue != 0 && T5013Index.B[3] == 0)
                                        {//Link f2032 only
                                            LinkT2042 = CreateLink(T5013Index, T1Spouse.T1SelfEmployT2032);
                                            LinkT2042.S[0] = T5013Index.S[0];
                                            LinkT2042.R[0] = T5013Index[13];
                                            LinkT2042.R[1] = SpouseValue;
                                            // Spouse T2032 income adds only to the spouse totals.
                                            SpouseSumOfBusinessIncome += MathUtil.CFindPos(LinkT2042.R[1]);
                                            SpouseSumOfBusinessIncomeS6 += MathUtil.CFindPos(LinkT2042.R[1]);
                                        }
                                        else
                                        {
                                            LinkT2042 = T5013Index.FindLinkSingle(T1Spouse.T1SelfEmployT2032);
                                            if (LinkT2042 != null)
                                            {
                                                LinkT2042.RemoveLink(T5013Index);}
                                            }
                                        }

                                        // biProfessional is the type left out here, so the T2032
                                        // link is kept while the other four types are cleared.
                                        CleanupSelfEmployTables(T1Client, T5013Index, new TBusinessIncomeSet(TBusinessIncomeType.biBusiness, TBusinessIncomeType.biCommission,
                                                                                    TBusinessIncomeType.biFarming, TBusinessIncomeType.biFishing));
                                        if (T1Spouse != null)
                                        {
                                            CleanupSelfEmployTables(T1Spouse, T5013Index, new TBusinessIncomeSet(TBusinessIncomeType.biBusiness, TBusinessIncomeType.biCommission,
                                                TBusinessIncomeType.biFarming, TBusinessIncomeType.biFishing));
                                        }
                                        break;
                                    // Commission rows link to T1SelfEmployT2124Commission under
                                    // the same rule.
                                    case TBusinessType.btCommission:
                                        //Commission income.
                                        GetT5013Values(T5013Index[0], T5013IncomeR72, T5013IncomeR71, ref ClientValue, ref SpouseValue);
                                        // Example: a client value of -400 with B[3] 0 still
                                        // creates the link, because only zero blocks linking. R[1]
                                        // becomes -400, and the totals receive the CFindPos result
                                        // of -400.
                                        if (ClientValue != 0 && T5013Index.B[3] == 0)
                                        {//Link f2124 commission
                                            LinkT2042 = CreateLink(T5013Index, T1Client.T1SelfEmployT2124Commission);
                                            LinkT2042.S[0] = T5013Index.S[0];
                                            LinkT2042.R[0] = T5013Index[13];
                                            LinkT2042.R[1] = ClientValue;
                                            SumOfBusinessIncome += MathUtil.CFindPos(LinkT2042.R[1]);
                                            SumOfBusinessIncomeS6 += MathUtil.CFindPos(LinkT2042.R[1]);
                                        }
                                        else
                                        {
                                            // With no link to remove, FindLinkSingle returns null
                                            // and the branch ends.
                                            LinkT2042 = T5013Index.FindLinkSingle(T1Client.T1SelfEmployT2124Commission);
                                            if (LinkT2042 != null)
                                            {
                                                LinkT2042.RemoveLink(T5013Index);}
                                            }

                                            if (T1Spouse != null)
                                            {
                                                // The spouse link follows SpouseValue independently
                                                // of the client value.
                                                if (SpouseValue != 0 && T5013Index.B[3] == 0)
                                                {//Link f2124 commission
                                                    LinkT2042 = CreateLink(T5013Index, T1Spouse.T1SelfEmployT2124Commission);
                                                    LinkT2042.S[0] = T5013Index.S[0];
                                                    LinkT2042.R[0] = T5013Index[13];
                                                    LinkT2042.R[1] = SpouseValue;
                                                    SpouseSumOfBusinessIncome += MathUtil.CFindPos(LinkT2042.R[1]);
                                                    SpouseSumOfBusinessIncomeS6 += MathUtil.CFindPos(LinkT2042.R[1]);
                                                }
                                                else
                                                {
                                                    LinkT2042 = T5013Index.FindLinkSingle(T1Spouse.T1SelfEmployT2124Commission);
                                                    if (LinkT2042 != null)
                                                    {
                                                        LinkT2042.RemoveLink(T5013Index);}
                                                    }
                                                }

                                                // biCommission is left out so the commission link is
                                                // kept.
                                                CleanupSelfEmployTables(T1Client, T5013Index, new TBusinessIncomeSet(TBusinessIncomeType.biBusiness, TBusinessIncomeType.biProfessional,
                                                                                            TBusinessIncomeType.biFarming, TBusinessIncomeType.biFishing));
                                                if (T1Spouse != null)
                                                {
                                                    CleanupSelfEmployTables(T1Spouse, T5013Index, new TBusinessIncomeSet(TBusinessIncomeType.biBusiness, TBusinessIncomeType.biProfessional,
                                                        TBusinessIncomeType.biFarming, TBusinessIncomeType.biFishing));
                                                }

                                                break;
                                            // Farming rows and code 1221 link to
                                            // T1SelfEmployT2042.
                                            case TBusinessType.btFarming:
                                            case TBusinessType.btLimited1221:
                                                //Farming and farming partnerships.
                                                GetT5013Values(T5013Index[0], T5013IncomeR72, T5013IncomeR71, ref ClientValue, ref SpouseValue);
                                                // The same non-zero value and B[3] zero test decides
                                                // between linking and unlinking.
                                                if (ClientValue != 0 && T5013Index.B[3] == 0)
                                                {//Link f2042
                                                    LinkT2042 = CreateLink(T5013Index, T1Client.T1SelfEmployT2042);
                                                    LinkT2042.S[0] = T5013Index.S[0];
                                                    LinkT2042.R[0] = T5013Index[13];
                                                    LinkT2042.R[1] = ClientValue;
                                                    SumOfBusinessIncome += MathUtil.CFindPos(LinkT2042.R[1]);
                                                    SumOfBusinessIncomeS6 += MathUtil.CFindPos(LinkT2042.R[1]);
                                                }
                                                else
                                                {
                                                    // Clears a stale client T2042 link.
                                                    LinkT2042 = T5013Index.FindLinkSingle(T1Client.T1SelfEmployT2042);
                                                    if (LinkT2042 != null)
                                                    {
                                                        LinkT2042.RemoveLink(T5013Index);}
                                                    }

                                                    if (T1Spouse != null)
                                                    {
                                                        if (SpouseValue != 0 && T5013Index.B[3] == 0)
                                                        {//Link f2042
                                                            // The spouse's T2042 table receives the link from
                                                            // this client row.
                                                            LinkT2042 = CreateLink(T5013Index, T1Spouse.T1SelfEmployT2042);
                                                            LinkT2042.S[0] = T5013Index.S[0];
                                                            LinkT2042.R[0] = T5013Index[13];
                                                            LinkT2042.R[1] = SpouseValue;
                                                            SpouseSumOfBusinessIncome += MathUtil.CFindPos(LinkT2042.R[1]);
                                                            SpouseSumOfBusinessIncomeS6 += MathUtil.CFindPos(LinkT2042.R[1]);
                                                        }
                                                        else
                                                        {
                                                            LinkT2042 = T5013Index.FindLinkSingle(T1Spouse.T1SelfEmployT2042);
                                                            if (LinkT2042 != null)
                                                            {
                                                                LinkT2042.RemoveLink(T5013Index);}
                                                            }
                                                        }

                                                        // biFarming is omitted, so only the other four types
                                                        // are cleared for this row.
                                                        CleanupSelfEmployTables(T1Client, T5013Index, new TBusinessIncomeSet(TBusinessIncomeType.biBusiness,
                                                            TBusinessIncomeType.biCommission,
                                                            TBusinessIncomeType.biProfessional, TBusinessIncomeType.biFishing));
                                                        if (T1Spouse != null)
                                                        {
                                                            CleanupSelfEmployTables(T1Spouse, T5013Index, new TBusinessIncomeSet(TBusinessIncomeType.biBusiness, TBusinessIncomeType.biCommission,
                                                                TBusinessIncomeType.biProfessional, TBusinessIncomeType.biFishing));
                                                        }
                                                        break;
                                                    // Fishing rows and code 1223 link to
                                                    // T1SelfEmployT2121.
                                                    case TBusinessType.btFishing:
                                                    case TBusinessType.btLimited1223:
                                                        //Incomce from fishing and fishing partnerships.
                                                        GetT5013Values(T5013Index[0], T5013IncomeR72, T5013IncomeR71, ref ClientValue, ref SpouseValue);
                                                        // Same linking rule as the other self-employment
                                                        // cases.
                                                        if (ClientValue != 0 && T5013Index.B[3] == 0)
                                                        {//Link f2121
                                                            LinkT2042 = CreateLink(T5013Index, T1Client.T1SelfEmployT2121);
                                                            LinkT2042.S[0] = T5013Index.S[0];
                                                            LinkT2042.R[0] = T5013Index[13];
                                                            LinkT2042.R[1] = ClientValue;
                                                            SumOfBusinessIncome += MathUtil.CFindPos(LinkT2042.R[1]);
                                                            SumOfBusinessIncomeS6 += MathUtil.CFindPos(LinkT2042.R[1]);
                                                        }
                                                        else
                                                        {
                                                            // Clears a stale client T2121 link.
                                                            LinkT2042 = T5013Index.FindLinkSingle(T1Client.T1SelfEmployT2121);
                                                            if (LinkT2042 != null)
                                                            {
                                                                LinkT2042.RemoveLink(T5013Index);}
                                                            }

                                                            if (T1Spouse != null)
                                                            {
                                                                if (SpouseValue != 0 && T5013Index.B[3] == 0)
                                                                {//Link f2121
                                                                    // The spouse's T2121 table receives the link with
                                                                    // the spouse value in R[1].
                                                                    LinkT2042 = CreateLink(T5013Index, T1Spouse.T1SelfEmployT2121);
                                                                    LinkT2042.S[0] = T5013Index.S[0];
                                                                    LinkT2042.R[0] = T5013Index[13];
                                                                    LinkT2042.R[1] = SpouseValue;
                                                                    SpouseSumOfBusinessIncome += MathUtil.CFindPos(LinkT2042.R[1]);
                                                                    SpouseSumOfBusinessIncomeS6 += MathUtil.CFindPos(LinkT2042.R[1]);
                                                                }
                                                                else
                                                                {
                                                                    LinkT2042 = T5013Index.FindLinkSingle(T1Spouse.T1SelfEmployT2121);
                                                                    if (LinkT2042 != null)
                                                                    {
                                                                        LinkT2042.RemoveLink(T5013Index);}
                                                                    }
                                                                }

                                                                // biFishing is omitted, so the T2121 link survives
                                                                // the cleanup.
                                                                CleanupSelfEmployTables(T1Client, T5013Index, new TBusinessIncomeSet(TBusinessIncomeType.biBusiness, TBusinessIncomeType.biCommission,
                                                                                                    TBusinessIncomeType.biProfessional, TBusinessIncomeType.biFarming));
                                                                if (T1Spouse != null)
                                                                {
                                                                    CleanupSelfEmployTables(T1Spouse, T5013Index, new TBusinessIncomeSet(TBusinessIncomeType.biBusiness,
                                                                        TBusinessIncomeType.biCommission,
                                                                        TBusinessIncomeType.biProfessional, TBusinessIncomeType.biFarming));
                                                                }

                                                                break;
                                                            // Unlisted business types skip the row entirely: no
                                                            // totals change, no links are made or removed, and
                                                            // no cleanup runs.
                                                            default:
                                                                continue;
                                                        }
                                                    }


                                                }

        /// <summary>
        /// Calls RemoveUnlinkedGroupsAndFormsNew once for each of six self-employment tables: T776,
        /// T2124 business, T2124 commission, T2032, T2042 and T2121. Each call passes the T5013
        /// tables as sources together with that table's owner lists and forms. Link removals made
        /// by CalcBusiness_SummarizeT5013 appear in these calls only if that method ran before this
        /// one.
        /// </summary>
        public static void CalcBusiness_FinalizeT5013(T12011Client T1Client, T12011Client T1Spouse)
        {
            // With a spouse, both T5013 tables are passed as sources. The owner lists, forms and
            // target tables still come from T1Client in every call.
            if (T1Spouse != null)
            {
                // T776 has no owner list, so an empty TMultiExpanding array is passed with the
                // T776 form.
                T1TaxUtil.RemoveUnlinkedGroupsAndFormsNew(new TExpandingGroup[] { T1Client.T5013Table, T1Spouse.T5013Table }, new TMultiExpanding[] { }, new TMultiForm[] { T1Client.T776 }, T1Client.T1SelfEmployT776);

                // T2124 business, T2124 commission and T2032 each pass T2125Owners together with
                // the T2125 and T2125Client forms.
                T1TaxUtil.RemoveUnlinkedGroupsAndFormsNew(new TExpandingGroup[] { T1Client.T5013Table, T1Spouse.T5013Table }, new TMultiExpanding[] { T1Client.T2125Owners }, new TMultiForm[] { T1Client.T2125, T1Client.T2125Client }, T1Client.T1SelfEmployT2124Business);

                // Same owners and forms as the call above, applied to the T2124 commission table.
                T1TaxUtil.RemoveUnlinkedGroupsAndFormsNew(new TExpandingGroup[] { T1Client.T5013Table, T1Spouse.T5013Table }, new TMultiExpanding[] { T1Client.T2125Owners }, new TMultiForm[] { T1Client.T2125, T1Client.T2125Client }, T1Client.T1SelfEmployT2124Commission);

                // T2032 shares the T2125 owners and forms with both T2124 tables.
                T1TaxUtil.RemoveUnlinkedGroupsAndFormsNew(new TExpandingGroup[] { T1Client.T5013Table, T1Spouse.T5013Table }, new TMultiExpanding[] { T1Client.T2125Owners }, new TMultiForm[] { T1Client.T2125, T1Client.T2125Client }, T1Client.T1SelfEmployT2032);

                // The T2042 call is the only one with two owner lists and four forms, covering
                // both the T2042 pair and the T1164 pair.
                T1TaxUtil.RemoveUnlinkedGroupsAndFormsNew(new TExpandingGroup[] { T1Client.T5013Table, T1Spouse.T5013Table }, new TMultiExpanding[] { T1Client.T2042Owners, T1Client.T1164Owners }, new TMultiForm[] { T1Client.T2042, T1Client.T2042Client,
                T1Client.T1164, T1Client.T1164Client }, T1Client.T1SelfEmployT2042);
                // T2121 is paired with T2121Owners and the two T2121 forms.
                T1TaxUtil.RemoveUnlinkedGroupsAndFormsNew(new TExpandingGroup[] { T1Client.T5013Table, T1Spouse.T5013Table }, new TMultiExpanding[] { T1Client.T2121Owners }, new TMultiForm[] { T1Client.T2121, T1Client.T2121Client }, T1Client.T1SelfEmployT2121);
            }
            else if (T1Spouse == null)
            {
                // Without a spouse, the same six calls run in the same order with the same
                // arguments, except that only the client's T5013Table is the source.
                T1TaxUtil.RemoveUnlinkedGroupsAndFormsNew(new TExpandingGroup[] { T1Client.T5013Table }, new TMultiExpanding[] { }, new TMultiForm[] { T1Client.T776 }, T1Client.T1SelfEmployT776);

                T1TaxUtil.RemoveUnlinkedGroupsAndFormsNew(new TExpandingGroup[] { T1Client.T5013Table }, new TMultiExpanding[] { T1Client.T2125Owners }, new TMultiForm[] { T1Client.T2125, T1Client.T2125Client }, T1Client.T1SelfEmployT2124Business);

                T1TaxUtil.RemoveUnlinkedGroupsAndFormsNew(new TExpandingGroup[] { T1Client.T5013Table }, new TMultiExpanding[] { T1Client.T2125Owners }, new TMultiForm[] { T1Client.T2125, T1Client.T2125Client }, T1Client.T1SelfEmployT2124Commission);

                T1TaxUtil.RemoveUnlinkedGroupsAndFormsNew(new TExpandingGroup[] { T1Client.T5013Table }, new TMultiExpanding[] { T1Client.T2125Owners }, new TMultiForm[] { T1Client.T2125, T1Client.T2125Client }, T1Client.T1SelfEmployT2032);

                T1TaxUtil.RemoveUnlinkedGroupsAndFormsNew(new TExpandingGroup[] { T1Client.T5013Table }, new TMultiExpanding[] { T1Client.T2042Owners, T1Client.T1164Owners }, new TMultiForm[] { T1Client.T2042, T1Client.T2042Client,
                T1Client.T1164, T1Client.T1164Client }, T1Client.T1SelfEmployT2042);
                T1TaxUtil.RemoveUnlinkedGroupsAndFormsNew(new TExpandingGroup[] { T1Client.T5013Table }, new TMultiExpanding[] { T1Client.T2121Owners }, new TMultiForm[] { T1Client.T2121, T1Client.T2121Client }, T1Client.T1SelfEmployT2121);
            }




        }

        /// <summary>
        /// Part1: Summarize business income, and generate the result
        /// </summary>
        public static void CalcBusiness_SummarizePart1(T12011Client T1Client, T12011Client T1Spouse, ref decimal SumOfBusinessIncome, ref decimal SumOfBusinessIncomeS6, ref decimal OneBusinessNetIncome)
        {
            // All three totals are zeroed first, so anything the caller passed in is discarded
            // before the three summaries run. That includes amounts CalcBusiness_SummarizeT5013
            // added into the same variables.
            OneBusinessNetIncome = 0;
            SumOfBusinessIncome = 0;
            SumOfBusinessIncomeS6 = 0;
            // The argument order differs from this method's own signature: OneBusinessNetIncome
            // comes first in each call, followed by SumOfBusinessIncome and SumOfBusinessIncomeS6.
            CalcBusiness_Summarize_SummarizeBusiness(T1Client, T1Spouse, ref OneBusinessNetIncome, ref SumOfBusinessIncome, ref SumOfBusinessIncomeS6);
            // Farming runs second on the same three variables, after the business summary.
            CalcBusiness_Summarize_SummarizeFarming(T1Client, T1Spouse, ref OneBusinessNetIncome, ref SumOfBusinessIncome, ref SumOfBusinessIncomeS6);
            // Fishing runs last. When it returns, the three ref values hold whatever the three
            // summaries together produced.
            CalcBusiness_Summarize_SummarizeFishing(T1Client, T1Spouse, ref OneBusinessNetIncome, ref SumOfBusinessIncome, ref SumOfBusinessIncomeS6);
        }
        #endregion
    }
}
