/*
 * Computes capital cost allowance rows for T776 class tables. For each class row it derives
 * additions, proceeds, the undepreciated balance, the half-year adjustment, the base the rate
 * applies to, the rate, and recapture or terminal-loss amounts. When the TP1 licence and flag are
 * on, it repeats that work in a parallel set of fields. CalcBusiness_CCAPart1 runs the full
 * sequence: moving assets into the class table, T2038 and short-year links, clean-up, link display
 * and copying into the uc table, then it finishes with the row calculation. The co-ownership
 * routine drives that sequence for one T776 copy and totals recapture and terminal loss into the
 * return lines, while SumAutoLinks adds motor-vehicle amounts linked to a business. Most fields
 * are written through Spouse2Values with the paired uc row, but fields 15, 16, 35 and 36 are set
 * on the main row only.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Timers;
using Intuit.Tax.Canada.T1;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.ProfileSupport.Util;
using ProFileTL;
using ProFileTL.Client;
using ProFileTL.Field;
using ProFileTL.Group;
using System.Xml.XPath;

#pragma warning disable S3247 // Duplicate casts should not be made
#pragma warning disable S1066 // Mergeable "if" statements should be combined
#pragma warning disable S1125 // Boolean literals should not be redundant
#pragma warning disable S107  // Methods should not have too many parameters
#pragma warning disable S1451 // Track uses of lock statement on "string" instances


namespace Intuit.Tax.Canada.T12011.Client
{
    public partial class T12011Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder
    {
        /// <summary>
        /// T776 CCA calculation is done without considering TT1
        /// </summary>
        /// <param name="CCATable">T776CCAClass</param>
        /// <param name="AssetTable">T776CCAAsset</param>
        /// <param name="Recurse"></param>
        public static void CalcBusiness_CCAPart1_CalculateCCATable(T12011Client T1Client, T12011Client Changed, T12011Client UnChanged, TExpandingGroup CCATable, TExpandingGroup AssetTable, TExpandingGroup ucCCATable, decimal StartOfYear, decimal EndOfYear, bool Recurse)
        {
            // FourYear2Count first holds the last row index; the candidate counter and the two
            // flags collect class 13 rows for the terminal-loss check after the loop.
            int I, FourYear2Count;
            TSingleGroup CCA, ucCCA, FindAsset;
            bool ClassFound = false;
            int FourYear2Candidates = 0;
            bool FourYear2CurrentYear = false, FourYear2PreviousYear = false;
            FourYear2Count = CCATable.GroupCount - 1;
            for (I = 0; I <= FourYear2Count; I++)
            {
                // Rows of the main and uc tables are paired by index, so ucCCATable is expected to
                // have at least as many rows as CCATable.
                CCA = CCATable[I];
                if (ucCCATable != null) ucCCA = ucCCATable[I]; else ucCCA = null;
                if (ucCCA != null)
                {
                    // Before any calculation, byte 0, values 1 and 6 and string 0 are shared
                    // between the paired rows, so both compute from the same inputs.
                    StructUtil.Share2Bytes(CCA, 0, ucCCA, 0);
                    StructUtil.Share2Values(CCA, 1, ucCCA, 1);
                    StructUtil.Share2Strings(CCA, 0, ucCCA, 0);
                    StructUtil.Share2Values(CCA, 6, ucCCA, 6);
                }

                // Tracing is turned off around this write and turned back on only when Recurse is
                // true, so a non-recursive call leaves it off; the same pattern recurs throughout.
                CalcDebug.SetDebug(Changed, UnChanged, false);
                // Field 20 follows the class in field 0 unless the SetManual flag on field 20
                // shows the user entered it.
                if (((int)CCA.RF[20] & (int)FieldFlags.SetManual) != (int)FieldFlags.SetManual) StructUtil.Spouse2Values(CCA, ucCCA, 20, CCA[0]);
                if (Recurse) CalcDebug.SetDebug(Changed, UnChanged, true);

                ClassFound = false;
                if (CCA[0] == 13)
                {
                    // The class 13 period is the day span from field 18 to field 19 converted to
                    // years and rounded, then passed through CFindPos, CFindMax with 5 and
                    // CFindMin with 40; for example 3650 days gives (3650 + 1.74) / 365.25 ≈
                    // 9.998, stored as 10.
                    StructUtil.Spouse2Values(CCA, ucCCA, 41, MathUtil.CFindMin(MathUtil.CFindMax(MathUtil.CFindPos(System.Math.Round((CCA[19] - CCA[18] + 1.74M) / 365.25M)), 5), 40)); // 4 Year
                    
                        
                    // The linked asset row decides whether the half-year amount applies; without a
                    // link the full yearly amount is used.
                    FindAsset = CCA.FindLinkSingle(AssetTable); // Asset Row

                    // Field 42 is the cost in field 40 spread over the field 41 years, halved when
                    // field 18 falls inside the year and the asset's byte 1 is not 1; cost 10000
                    // over 10 years gives 1000, or 500 in that year.
                    if (CCA[18] >= StartOfYear && CCA[18] <= EndOfYear && FindAsset != null && FindAsset.B[1] != 1)
                        StructUtil.Spouse2Values(CCA, ucCCA, 42, MathUtil.CDollar(MathUtil.CSafeDivide(CCA[40], CCA[41]) / 2)); // Half Year
                    else
                        StructUtil.Spouse2Values(CCA, ucCCA, 42, MathUtil.CDollar(MathUtil.CSafeDivide(CCA[40], CCA[41])));

                    // Byte 1 splits class 13 rows into those flagged with 1 and the rest, feeding
                    // the check after the loop.
                    FourYear2Candidates++;
                    if (CCA.B[1] == 1)
                        FourYear2CurrentYear = true;
                    else
                        FourYear2PreviousYear = true;
                }
                else
                {
                    StructUtil.Spouse2Values(CCA, ucCCA, 41, 0.0M);
                    StructUtil.Spouse2Values(CCA, ucCCA, 42, 0.0M);
                }

                // The balance in field 9 is opening field 1 plus additions in field 4 less
                // proceeds in field 7 and field 8; 10000 + 2000 - 1500 - 0 gives 10500.
                StructUtil.Spouse2Values(CCA, ucCCA, 4, CCA.Sum(2, 3)); // Total Addition
                StructUtil.Spouse2Values(CCA, ucCCA, 7, CCA[5] + CCA[6]); // Total Proceeds of Disposition
                StructUtil.Spouse2Values(CCA, ucCCA, 9, CCA[1] + CCA[4] - CCA[7] - CCA[8]); // UCC before Adjustment

                // The class number is truncated before the 50 percent rule lookup, so 10.1 is
                // tested as class 10.
                if (ClassSubjectTo50PercentRule((int)System.Math.Truncate(CCA[0])))
                    StructUtil.Spouse2Values(CCA, ucCCA, 10, MathUtil.CDollar(MathUtil.CFindPos(CCA[2] - CCA[8]) / 2));
                else
                    StructUtil.Spouse2Values(CCA, ucCCA, 10, 0.0M);
                    
                // Field 11 is the amount the rate is applied to: the whole balance for class 13,
                // otherwise the balance less the field 10 adjustment, passed through CFindPos.
                if (CCA[0] == 13)
                    StructUtil.Spouse2Values(CCA, ucCCA, 11, CCA[9]);
                else if (CCA[0] == 10.1M)
                {
                    // For class 10.1 with an amount in field 8, half the opening field 1 is used
                    // instead.
                    if (CCA[8] > 0)
                        StructUtil.Spouse2Values(CCA, ucCCA, 11, MathUtil.CDollar(CCA[1] / 2)); // Simple Trick to force 1/2 Mid-Year Rule  
                    else
                        StructUtil.Spouse2Values(CCA, ucCCA, 11, MathUtil.CFindPos(CCA[9] - CCA[10]));

                    // An opening balance together with additions on a class 10.1 row raises the
                    // one-vehicle-per-class audit on field 4.
                    if (CCA[1] > 0 && CCA[4] > 0)
                    {
                        CCA.Client.AddAudit2(T12011Main.adOneVehiclePerClass, CCA, OFDType._Original, 4);
                        if (ucCCA != null)
                            ucCCA.Client.AddAudit2(T12011Main.adOneVehiclePerClass, ucCCA, OFDType._Original, 4);
                    }
                }
                else
                    StructUtil.Spouse2Values(CCA, ucCCA, 11, MathUtil.CFindPos(CCA[9] - CCA[10]));

                // The rate comes from the class number; ClassFound is passed by ref and reports
                // whether the class was recognized.
                StructUtil.Spouse2Values(CCA, ucCCA, 12, CommonAttachments.GetT12011CCARate(CCA[0], ref ClassFound));

                // An unknown class raises an audit on field 0; a known one gets the Gathered flag
                // on the rate field, with the all-bits mask keeping its other flags.
                if (!ClassFound)
                {
                    CCA.Client.AddAudit2(T12011Main.adUnrecognizedCCAClass, CCA, OFDType._Original, 0);
                    if (ucCCA != null)
                        ((T12011Client)ucCCA.Client).AddAudit2(T12011Main.adUnrecognizedCCAClass, ucCCA, OFDType._Original, 0);
                }
                else
                {
                    CCA.AndOrRF(12, unchecked((FieldFlags)(-1)), FieldFlags.Gathered);
                    if (ucCCA != null) ucCCA.AndOrRF(12, unchecked((FieldFlags)(-1)), FieldFlags.Gathered);
                }
                // Proration scales recapture and terminal loss. It stays 1 except for class 10
                // rows with byte 2 set, where it is field 38 over field 39; 6000 over 10000 gives
                // 0.6.
                decimal Proration = 1;
                if (CCA[0] == 10M && CCA.B[2] == 1) Proration = Convert.ToDecimal(MathUtil.ESafeDivide(CCA[38], CCA[39]));

                // Field 15 receives recapture when the balance is negative, and field 16 the
                // balance when byte 1 is 1; a balance of -1000 gives 1000 in field 15, and 5000
                // with proration 0.6 gives 3000 in field 16. Classes 10.1 and 90 get zeros, and
                // class 13 rows keep whatever these fields already hold.
                if (CCA[0] != 13)
                {
                    if (CCA[0] != 10.1M && CCA[0] != 90)
                    {
                        if (CCA[9] < 0)
                        {
                            CCA[15] = MathUtil.CFindPos(-CCA[9] * Proration);
                            CCA[16] = 0.0M;
                        }
                        else if (CCA.B[1] == 1)
                        {
                            CCA[15] = 0.0M;
                            CCA[16] = CCA[9] * Proration;
                        }
                        else
                        {
                            CCA[15] = 0.0M;
                            CCA[16] = 0.0M;
                        }
                    }
                    else
                    {
                        CCA[15] = 0.0M;
                        CCA[16] = 0.0M;
                    }
                }

                // The TP1 block fills fields 20 to 36 as a parallel column, using field 20 as its
                // class, field 21 as opening balance and TaxConstants year bounds instead of the
                // parameters; it reuses the field 41 years and the Proration computed above.
                if (T1Client.TP1License && T1Client.TP1Calc.B[2] > 0)
                {
                    // Byte 6 takes the value of byte 1 and plays its role for the field 36 amount
                    // below.
                    StructUtil.Spouse2Bytes(CCA, ucCCA, 6, CCA.B[1]);
                    if (CCA[0] == 13)
                    { // 4 Year
                        FindAsset = CCA.FindLinkSingle(AssetTable); // Asset Row

                        if (CCA[18] >= (decimal)TaxConstants.StartOfTaxYear && CCA[18] <= (decimal)TaxConstants.EndOfTaxYear && FindAsset != null && FindAsset.B[1] != 1)
                        {
                            StructUtil.Spouse2Values(CCA, ucCCA, 62, MathUtil.CDollar(MathUtil.CSafeDivide(CCA[60], CCA[41]) / 2)); // Half Year
                        }
                        else
                            StructUtil.Spouse2Values(CCA, ucCCA, 62, MathUtil.CDollar(MathUtil.CSafeDivide(CCA[60], CCA[41])));                                                            
                    }
                    else
                    {
                        StructUtil.Spouse2Values(CCA, ucCCA, 62, 0.0M);
                    }

                    // Field 63 carries field 43 only for classes 13 and 14.
                    if (CCA[0] == 13 || CCA[0] == 14)
                    {
                        StructUtil.Spouse2Values(CCA, ucCCA, 63, CCA[43]);
                    }
                    else
                    {
                        StructUtil.Spouse2Values(CCA, ucCCA, 63, 0.0M);
                    }

                    // Field 21 follows field 1 unless it carries the SetPartner flag.
                    if (((int)CCA.RF[21] & (int)FieldFlags.SetPartner) != (int)FieldFlags.SetPartner)
                    {
                        StructUtil.Spouse2Values(CCA, ucCCA, 21, CCA[1]);
                    }

                    StructUtil.Spouse2Values(CCA, ucCCA, 24, CCA.Sum(22, 23)); // Total Addition                                        
                    // Proceeds in fields 25 and 26 repeat fields 5 and 6, so only additions and
                    // field 28 can differ from the main column.
                    StructUtil.Spouse2Values(CCA, ucCCA, 25, CCA[5]);
                    StructUtil.Spouse2Values(CCA, ucCCA, 26, CCA[6]);
                    StructUtil.Spouse2Values(CCA, ucCCA, 27, CCA[25] + CCA[26]); // Total Proceeds of Disposition                                      
                    StructUtil.Spouse2Values(CCA, ucCCA, 29, CCA[21] + CCA[24] - CCA[27] - CCA[28]); // UCC before Adjustment
                    
                    

                    if (ClassSubjectTo50PercentRule((int)System.Math.Truncate(CCA[0])))                        
                        StructUtil.Spouse2Values(CCA, ucCCA, 30, MathUtil.CDollar(MathUtil.CFindPos(CCA[22] - CCA[28]) / 2));
                    else
                        StructUtil.Spouse2Values(CCA, ucCCA, 30, 0.0M);

                    if (CCA[0] == 13)
                        StructUtil.Spouse2Values(CCA, ucCCA, 31, CCA[29]);
                    else if (CCA[0] == 10.1M)
                        if (CCA[28] > 0)
                            StructUtil.Spouse2Values(CCA, ucCCA, 31, MathUtil.CDollar(CCA[21] / 2)); // Simple Trick to force 1/2 Mid-Year Rule      
                        else
                            StructUtil.Spouse2Values(CCA, ucCCA, 31, MathUtil.CFindPos(CCA[29] - CCA[30]));
                    else
                        StructUtil.Spouse2Values(CCA, ucCCA, 31, MathUtil.CFindPos(CCA[29] - CCA[30]));

                    // The TP1 rate is looked up from field 20, and an unknown class there raises
                    // the audit against field 20; no Gathered flag is set in this column.
                    StructUtil.Spouse2Values(CCA, ucCCA, 32, CommonAttachments.GetT12011CCARate(CCA[20], ref ClassFound));                                                                                           

                    if (!ClassFound)
                    {
                        CCA.Client.AddAudit2(T12011Main.adUnrecognizedCCAClass, CCA, OFDType._Original, 20);
                        if (ucCCA != null)
                        {
                            ((T12011Client)ucCCA.Client).AddAudit2(T12011Main.adUnrecognizedCCAClass, ucCCA, OFDType._Original, 20);
                        }
                    }

                    // Same recapture and terminal-loss split as fields 15 and 16, keyed on the
                    // field 20 class and byte 6 and scaled by the same Proration.
                    if (CCA[20] != 13)
                    {
                        if (CCA[20] != 10.1M && CCA[20] != 90)
                        {
                            if (CCA[29] < 0)
                            {
                                CCA[35] = MathUtil.CFindPos(-CCA[29] * Proration);
                                CCA[36] = 0.0M;
                            }
                            else if (CCA.B[6] == 1)
                            {
                                CCA[35] = 0.0M;
                                CCA[36] = CCA[29] * Proration;
                            }
                            else
                            {
                                CCA[35] = 0.0M;
                                CCA[36] = 0.0M;
                            }
                        }
                        else
                        {
                            CCA[35] = 0.0M;
                            CCA[36] = 0.0M;
                        }
                    }
                }
            } // copycount t776cca

            /**
             * Class 13 Terminal Loss Claim - T776
             * In particular, whether the taxpayer is claiming a class 13 terminal loss return form T776.
             **/
            if ((FourYear2Candidates > 1) & FourYear2CurrentYear & FourYear2PreviousYear)
            {
                // Reached only with at least two class 13 rows, at least one with byte 1 equal to
                // 1 and one without; every class 13 row then gets a recoverable audit on field 1,
                // mirrored on the uc row at the same index.
                FourYear2Count = CCATable.GroupCount - 1;
                for (I = 0; I <= FourYear2Count; I++)
                {
                    CCA = CCATable[I];
                    if (CCA[0] == 13)
                    {
                        CCA.Client.AddAudit2(T12011Main.adCCAClass13TerminalLossClaim, CCA, OFDType.Recoverable, 1);
                        if (ucCCATable != null)
                        {
                            ucCCA = ucCCATable[I];
                            ucCCA.Client.AddAudit2(T12011Main.adCCAClass13TerminalLossClaim, ucCCA, OFDType.Recoverable, 1);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// link assets to ~T776CCA
        /// 
        /// calculate CCA only for TT1
        ///  total up all returns from each percentage of L15 and L16 for Part 1 
        /// </summary>
        /// <param name="AssetTable">T776CCAAsset</param>
        /// <param name="CCATable">T776CCAClass</param>
        /// <param name="AssetListTable">T776StatementC - Asset List</param>
        /// <param name="CCALink">T776 =CCA </param>
        /// <param name="AssetLink"></param>
        /// <param name="ITCTable"></param>
        /// <param name="Recurse"></param>
        public static void CalcBusiness_CCAPart1(T12011Client T1Client, T12011Client T1Spouse, 
            T12011Client Changed, decimal Percent, TExpandingGroup AssetTable, TExpandingGroup AssetListTable, TExpandingGroup CCATable, TExpandingGroup CCALink, TExpandingGroup AssetLink, TExpandingGroup ITCTable,
            T12011Client UnChanged, decimal ucPercent, TExpandingGroup ucAssetTable, TExpandingGroup ucAssetListTable, TExpandingGroup ucCCATable, TExpandingGroup ucCCALink, TExpandingGroup ucAssetLink, TExpandingGroup ucITCTable,
            string BusinessName, double StartOfYear, double EndOfYear, double ProRate, bool Recurse)
        {
            // Assets are moved into the class table first, so the T2038 links, short-year step and
            // clean-up below all work on the filled table; EndOfYear is converted from double to
            // decimal.
            CalcBusiness_CCAPart1_TransferAssetsToCCATable(T1Client, T1Spouse, CCATable, AssetTable, ucCCATable, Recurse, (decimal)EndOfYear);

            // No Asset list, T2038S Calculation
            if (ITCTable != null)
            {
                CalcDebug.SetDebug(Changed, UnChanged, false);
                // The T2038 link runs against the client that owns the asset table, with tracing
                // suspended as elsewhere.
                CalcBusiness_CCAPart1_LinkT2038UCC((T12011Client)AssetTable.Client, ITCTable, CCATable, AssetTable, CCALink); // T2038 Link
                if (Recurse) CalcDebug.SetDebug(Changed, UnChanged, true);
            }

            if (ucCCATable != null && ucITCTable != null)
            {
                CalcDebug.SetDebug(Changed, UnChanged, false);                
                CalcBusiness_CCAPart1_LinkT2038UCC((T12011Client)ucAssetTable.Client, ucITCTable, ucCCATable, ucAssetTable, ucCCALink); // T2038 Link 
                if (Recurse) CalcDebug.SetDebug(Changed, UnChanged, true);
            }

            // Part 2 of T776 - short tax year - Part
            if (CCALink != null)
                CalcBusiness_CCAPart1_StubPeriodCCA(T1Client, T1Spouse, CCALink, AssetLink, CCATable, AssetTable, Recurse);

            // uc Part 2 of T776 - short tax year - Part            
            if (ucCCATable != null && CCALink != null)
                CalcBusiness_CCAPart1_StubPeriodCCA(T1Client, T1Spouse, ucCCALink, ucAssetLink, ucCCATable, ucAssetTable, Recurse);
                        
            // Clean-up runs on the main tables only, after both link steps and the short-year
            // step.
            CalcBusiness_CleanUpCCATables(AssetTable, CCATable, CCALink, ITCTable);                       

            CalcBusiness_CCAPart1_ShowLinkTo(T1Client, Changed, UnChanged, CCATable, AssetTable, ucAssetTable, Recurse);

            // Key line, apply percentage and add back spouse value for TT1
            CalcDebug.SetDebug(Changed, UnChanged, false);           

            // With tracing off, the main table is copied into the uc table using the three
            // field-index lists. This happens right before the final row calculation, so both
            // tables enter it aligned. The years are passed to that calculation as decimals.
            if (ucCCATable != null) StructUtil.Copy2ExpandingGroups(CCATable, ucCCATable, new int[] { 0, 1, 6 }, new int[] { 0 }, new int[] { 1, 7 });

            if (Recurse) CalcDebug.SetDebug(Changed, UnChanged, true);

            // re-calculate for T2042 Part 2 - UCC after sale | TP1Support "Shared.ucapital_cost_allowance"                       
            CalcBusiness_CCAPart1_CalculateCCATable(T1Client, Changed, UnChanged, CCATable, AssetTable, ucCCATable, (decimal)StartOfYear, (decimal)EndOfYear, Recurse);
        }

        /// <summary>
        /// Runs the CCA sequence for T776 copy CopyNo at 100 percent with no spouse, uc tables or
        /// CCA link, so the short-year and copy steps are skipped. It then totals fields 15 and 16
        /// over all class rows into the return lines.
        /// </summary>
        public static void CalcBusiness_CalcT776Part1_CoOwnershipExpenses(T12011Client T1Client, TSingleGroup ClientT776, TSingleGroup ClientT776Client, TExpandingGroup ClientT776Owners, int CopyNo, decimal RecaptureAuto, decimal TerminalLossAuto, T12011Client Changed, T12011Client UnChanged, bool Recurse) // TT1
        {
            // Part 1 - Capital Cost Allowance
            ClientT776Client[13] = ClientT776Owners[0].R[1] - ClientT776Client[12]; // L10 UCC less personal use portion

            decimal TotalRecapture, TotalTerminalLoss;
            // All three tables are picked by the same copy number, so class rows, assets and the
            // asset list belong to one statement.
            TExpandingGroup CCATable = T1Client.T776CCAClass[CopyNo];
            TExpandingGroup AssetTable = T1Client.T776CCAAsset[CopyNo];
            TExpandingGroup AssetList = T1Client.T776AssetList[CopyNo];

            // The business name comes from string 0 of the T776 row, and the year bounds come from
            // TaxConstants with a ProRate of 1.0.
            CalcBusiness_CCAPart1(T1Client, null, Changed, 100M, AssetTable, AssetList, CCATable,
                null, null, T1Client.T2038STable, null, 0, null, null, null, null, null, null,
                ClientT776.S[0], TaxConstants.StartOfTaxYear, TaxConstants.EndOfTaxYear, 1.0, Recurse);

            CalcDebug.SetDebug(Changed, UnChanged, false);
            // SumSlips reads fields 15 and 16 as the row calculation left them on each class row.
            TotalRecapture = CCATable.SumSlips(15);
            TotalTerminalLoss = CCATable.SumSlips(16);
            if (Recurse) CalcDebug.SetDebug(Changed, UnChanged, true);

            // Part 2 - Capital and ITC only
            ClientT776Client[14] = TotalRecapture + RecaptureAuto; // L61
            // Example: 8000 in field 13 and recapture 1000 plus 200 automatic give 1200 in field
            // 14 and 9200 here; a terminal loss of 500 then leaves 8700 in field 17.
            ClientT776Client[15] = ClientT776Client[13] + ClientT776Client[14]; // L62
            ClientT776Client[16] = TotalTerminalLoss + TerminalLossAuto; // L63
            ClientT776Client[17] = ClientT776Client[15] - ClientT776Client[16]; // L64
        }

        /// <summary>
        /// Adds field 2 of the asset row each vehicle copy links to in this business, counting a
        /// copy only if its field 0 is positive; outside rentals the asset's byte 0 must also be 1.
        /// Copies are matched by index, so AllocationGroup needs at least AutoGroup.CopyCount
        /// copies.
        /// </summary>
        public static decimal CalcBusiness_SumAutoLinks(TSingleGroup ABusiness, decimal Ownership, TMultiSingle AutoGroup, TMultiExpanding AllocationGroup, bool Rental)
        {
            decimal Result = 0M;

            for (int I = 0; I < AutoGroup.CopyCount; I++)
            {
                var Auto = AutoGroup[I];
                var Asset = ABusiness.FindLinkSingle(AllocationGroup[I]);
                // Example: with two vehicles, one with 0 in field 0 and one with 5000 linked to an
                // asset with byte 0 = 1 and 3000 in field 2, the result is 3000.
                if (Asset != null && Auto[0] > 0M && ((Asset.B[0] == 1 && !Rental) || Rental == true)) Result += Asset[2]; // Part of Motor Vehicle        
            }

            return Result;
        }

        /// <summary>
        /// Non-rental overload: only linked assets whose byte 0 is 1 are counted.
        /// </summary>
        public static decimal CalcBusiness_SumAutoLinks(TSingleGroup ABusiness, decimal Ownership, TMultiSingle AutoGroup, TMultiExpanding AllocationGroup)
        {
            return CalcBusiness_SumAutoLinks(ABusiness, Ownership, AutoGroup, AllocationGroup, false);
        }
    }
}
