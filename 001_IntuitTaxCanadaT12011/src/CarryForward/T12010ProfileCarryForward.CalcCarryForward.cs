/*
 * Carries a prior-year return into a new T12011 return, for the client and, when there is one, a
 * spouse. CalcCarryForward is the entry point. It decides which last-year interface feeds the
 * client and whether a spouse return is added. It then runs a fixed chain of loaders for the
 * client, repeats the chain for a separately added spouse, and ends with cross-checks that see
 * both returns. CalcCarryForward_LoadClientAndFiling copies banking, instalment, Quebec, invoice
 * and summary data, and calls the two five-year summary copiers before prepending a summary group.
 * Most Quebec-only copying is gated on last year's TP1Calc.B[2] being positive.
 */
using System;
using ProFileTL.Field;
using ProFileTL.Group;
using ProFileTL.File;
using ProFileTL.Client;
using ProFileTL.Misc;
using ProFileTL.Support;
using ProFileTL.Snapshot;

using Intuit.Tax.ProfileSupport;
using Intuit.Tax.ProfileSupport.Util;

using Intuit.Tax.Engine;
using Intuit.Tax.Engine.File;
using Intuit.Tax.Engine.Misc;
using Intuit.Tax.Engine.Client;
using Intuit.Tax.Engine.Group;

using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.Canada.T12011.Client;
using Intuit.Tax.Canada.T12011.File;
using Intuit.Tax.Canada.T12011.Module;

namespace Intuit.Tax.Canada.T12011.CarryForward
{
    internal static partial class T12010ProfileCarryForward
    {
        /// <summary>
        /// Copies last year's TP72621 dweller table into the current return, passing the column
        /// lists {} , {1, 2} and {} to T1TaxUtil.CopyExpandableTable.
        /// </summary>
        public static void CalcCarryForward_DoTP72621(T12011Client T1Client, IGPClient LastYear)
        {
            ISingleGroup  tp72621 = (ISingleGroup)LastYear.GetGroup("TP72621");
            IExpandingGroup tp72621Table = (IExpandingGroup)LastYear.GetGroup("TP72621DwellerTable");

            // The copy runs only when field 35 of last year's TP72621 group is positive; on zero
            // or a negative value the current dweller table is left as it is.
            if (tp72621[35] > 0)
            {
                T1TaxUtil.CopyExpandableTable(T1Client.TP72621DwellerTable, tp72621Table, new int[] { }, new int[] { 1, 2 }, new int[] { });
            }
        }

        /// <summary>
        /// Forces the T1 summary table to four groups and copies each of the first four last-year
        /// groups into the matching current group, real by real. LoadClientAndFiling calls this
        /// before InsertGroup(0).
        /// </summary>
        public static void CalcCarryForward_Do5YearSummary(T12011Client T1Client, IGPClient LastYear)
        {
            // Copy Individual 5 Year Summary.
            T1Client.T1TaxSummary.GroupCount = 4;
            int i, j;
            IExpandingGroup LastYearTable = (IExpandingGroup)LastYear.GetGroup("T1TaxSummary");
            for (i = 0; i <= 3; i++)
            {
                // The bound is the smaller RealCount of the two groups, so neither side is indexed
                // past its length. For example, with 10 current reals and 12 last-year reals,
                // indices 0 to 9 are copied and the last two source values are dropped.
                for (j = 0; j < MathUtil.IFindMin(T1Client.T1TaxSummary[i].RealCount, LastYearTable.Group(i).RealCount); j++)
                {
                    T1Client.T1TaxSummary[i].R[j] = LastYearTable.Group(i)[j];
                }
            }
        }

        /// <summary>
        /// Same four-group copy as the T1 version, applied to the Quebec TP1 summary.
        /// LoadClientAndFiling calls it only when last year's TP1Calc.B[2] is positive.
        /// </summary>
        public static void CalcCarryForward_DoTP15YearSummary(T12011Client T1Client, IGPClient LastYear)
        {
            // Copy Individual 5 Year Summary.
            T1Client.TP1TaxSummary.GroupCount = 4;
            int i, j;
            IExpandingGroup LastYearTable = (IExpandingGroup)LastYear.GetGroup("TP1TaxSummary");
            for (i = 0; i <= 3; i++)
            {
                for (j = 0; j < MathUtil.IFindMin(T1Client.TP1TaxSummary[i].RealCount, LastYearTable.Group(i).RealCount); j++)
                {
                    T1Client.TP1TaxSummary[i].R[j] = LastYearTable.Group(i)[j];
                }
            }
        }

        /// <summary>
        /// Shared date table. Within this file only index 3 (Jan01of2011) is read, as the cut-off
        /// CalcCarryForward compares against last year's T1Info field 4.
        /// </summary>
        public static int[] TaxDates = {DateConst.Dec31of2008,
										DateConst.Jan01of2010,
										DateConst.Dec31of2010,
										DateConst.Jan01of2011,
										DateConst.Dec31of2011};

        /// <summary>
        /// Copies filing-level data from one last-year client into one current client: direct
        /// deposit and overseas bank details, LMU3D strings, instalments, Quebec deduction and
        /// tax-credit fields, invoice options, and the five-year summaries. It finishes by scanning
        /// attachments and recording the source file name. CalcCarryForward calls it once per pass,
        /// with Source shared by client and spouse.
        /// </summary>
        public static void CalcCarryForward_LoadClientAndFiling(T12011Client T1Client, IGPClient LastYear, IGPFile Source)
        {
            int i;

            // Every group used below is looked up by name on the last-year client and cast to a
            // single or expanding group before any copying starts.
            ISingleGroup T1DD = (ISingleGroup)LastYear.GetGroup("T1DD");
            ISingleGroup T1Instalments = (ISingleGroup)LastYear.GetGroup("T1Instalments");
            ISingleGroup TP1Calc = (ISingleGroup)LastYear.GetGroup("TP1Calc");
            ISingleGroup File1026 = (ISingleGroup)LastYear.GetGroup("TP1026");
            ISingleGroup File98ND = (ISingleGroup)LastYear.GetGroup("TP10298ND");
            ISingleGroup File10300 = (ISingleGroup)LastYear.GetGroup("TP10299");
            IExpandingGroup File10300Permit = (IExpandingGroup)LastYear.GetGroup("TP10299Permit");
            ISingleGroup LMU3D = (ISingleGroup)LastYear.GetGroup("LMU3D");

            // Carry forward default checkbox is checked, then use following data to carry forward.
            if (T1Client.GPFormSet.GlobalOptions != null &&
                T1Client.GPFormSet.Get_GeneralOptionCheckBox(T12011Module.DefaultCarryForwardT1DDInformationKey))
            {
                // Carry forward direct deposit bank information
                if (T1DD.B[2] == 1)
                {
                    // With last year's B[2] equal to 1, strings 15 to 17 feed current 19 to 21;
                    // otherwise 19 to 21 are copied field for field.
                    T1Client.T1DD.AssignS(19, T1DD, 15);
                    T1Client.T1DD.AssignS(20, T1DD, 16);
                    T1Client.T1DD.AssignS(21, T1DD, 17);
                }
                else
                {
                    T1TaxUtil.CopyStrings(T1Client.T1DD, T1DD, new int[] { 19, 20, 21 });
                }
                // Chooses the source for current strings 22 to 24. B[3] = 2 takes 25 to 27. B[3] =
                // 1 takes 15 to 17 when S[15] is set, or 19 to 21 when it is empty. Any other B[3]
                // copies 22 to 24 unchanged. Example: B[3] = 1 with S[15] empty copies 19, 20 and
                // 21 into 22, 23 and 24.
                if (T1DD.B[3] == 2)
                {
                    T1Client.T1DD.AssignS(22, T1DD, 25);
                    T1Client.T1DD.AssignS(23, T1DD, 26);
                    T1Client.T1DD.AssignS(24, T1DD, 27);
                }
                else if ((T1DD.B[3] == 1) && String.IsNullOrEmpty(T1DD.S[15]))
                {
                    T1Client.T1DD.AssignS(22, T1DD, 19);
                    T1Client.T1DD.AssignS(23, T1DD, 20);
                    T1Client.T1DD.AssignS(24, T1DD, 21);
                }
                else if ((T1DD.B[3] == 1) && !String.IsNullOrEmpty(T1DD.S[15]))
                {
                    T1Client.T1DD.AssignS(22, T1DD, 15);
                    T1Client.T1DD.AssignS(23, T1DD, 16);
                    T1Client.T1DD.AssignS(24, T1DD, 17);
                }
                else
                {
                    T1TaxUtil.CopyStrings(T1Client.T1DD, T1DD, new int[] { 22, 23, 24 });
                }

                // Carry forward overseas bank
                if (T1DD.B[5] == 1 && String.IsNullOrEmpty(T1DD.S[15]))
                {
                    // Overseas bank strings 41 to 43 use the first matching branch. B[5] = 1 takes
                    // 15 to 17, or 19 to 21 when S[15] is empty. B[5] = 2 takes 25 to 27 whenever
                    // S[25] is set, else 15 to 17 when S[15] is set, else 22 to 24. B[5] = 3 with
                    // S[38] set takes 38 to 40. Otherwise 41 to 43 are copied as they stand.
                    T1Client.T1DD.AssignS(41, T1DD, 19);
                    T1Client.T1DD.AssignS(42, T1DD, 20);
                    T1Client.T1DD.AssignS(43, T1DD, 21);
                }
                else if (T1DD.B[5] == 1 && !String.IsNullOrEmpty(T1DD.S[15]))
                {
                    T1Client.T1DD.AssignS(41, T1DD, 15);
                    T1Client.T1DD.AssignS(42, T1DD, 16);
                    T1Client.T1DD.AssignS(43, T1DD, 17);
                }
                else if (T1DD.B[5] == 2 && String.IsNullOrEmpty(T1DD.S[15]) && String.IsNullOrEmpty(T1DD.S[25]))
                {
                    T1Client.T1DD.AssignS(41, T1DD, 22);
                    T1Client.T1DD.AssignS(42, T1DD, 23);
                    T1Client.T1DD.AssignS(43, T1DD, 24);
                }
                else if (T1DD.B[5] == 2 && !String.IsNullOrEmpty(T1DD.S[15]) && String.IsNullOrEmpty(T1DD.S[25]))
                {
                    T1Client.T1DD.AssignS(41, T1DD, 15);
                    T1Client.T1DD.AssignS(42, T1DD, 16);
                    T1Client.T1DD.AssignS(43, T1DD, 17);
                }
                else if (T1DD.B[5] == 2 && !String.IsNullOrEmpty(T1DD.S[25]))
                {
                    T1Client.T1DD.AssignS(41, T1DD, 25);
                    T1Client.T1DD.AssignS(42, T1DD, 26);
                    T1Client.T1DD.AssignS(43, T1DD, 27);
                }
                else if (T1DD.B[5] == 3 && !String.IsNullOrEmpty(T1DD.S[38]))
                {
                    T1Client.T1DD.AssignS(41, T1DD, 38);
                    T1Client.T1DD.AssignS(42, T1DD, 39);
                    T1Client.T1DD.AssignS(43, T1DD, 40);
                }
                else
                {
                    T1TaxUtil.CopyStrings(T1Client.T1DD, T1DD, new int[] { 41, 42, 43 });
                }

                //calculate is yes.				 
                if (((TP1Calc.B[2] > 0) && (!String.IsNullOrEmpty(LMU3D.S[8])) && (!String.IsNullOrEmpty(LMU3D.S[9])) && (!String.IsNullOrEmpty(LMU3D.S[10]))) || ((!String.IsNullOrEmpty(LMU3D.S[12])) && (!String.IsNullOrEmpty(LMU3D.S[13])) && (!String.IsNullOrEmpty(LMU3D.S[14]))))
                {
                    // The outer test passes either when the Quebec flag is on and S[8] to S[10]
                    // are all set, or when S[12] to S[14] are all set. Inside it, a non-empty S[8]
                    // always wins, so 8 to 10 are used even when only the second alternative made
                    // the test true.
                    if (!String.IsNullOrEmpty(LMU3D.S[8]))
                    {
                        T1Client.LMU3D.S[12] = LMU3D.S[8];
                        T1Client.LMU3D.S[13] = LMU3D.S[9];
                        T1Client.LMU3D.S[14] = LMU3D.S[10];
                    }
                    else
                    {
                        T1Client.LMU3D.S[12] = LMU3D.S[12];
                        T1Client.LMU3D.S[13] = LMU3D.S[13];
                        T1Client.LMU3D.S[14] = LMU3D.S[14];
                    }
                }
            }

            // Process instalment.
            // First instalment is carried forward.
            // Interest rate is carried forward from year to year. 
            T1Client.T1Instalments.B[1] = T1Instalments.B[1];
            // +1 offser is due to UI layout difference.
            T1Client.T1Instalments[3] = T1Instalments[2];
            // Each current instalment index is the last-year index plus one, from 3 ← 2 up to 45 ←
            // 44. Only these eleven amounts and B[1] are carried; the indices between them are not
            // touched here.
            T1Client.T1Instalments[6] = T1Instalments[5];
            T1Client.T1Instalments[9] = T1Instalments[8];
            T1Client.T1Instalments[15] = T1Instalments[14];
            T1Client.T1Instalments[18] = T1Instalments[17];
            T1Client.T1Instalments[21] = T1Instalments[20];
            T1Client.T1Instalments[24] = T1Instalments[23];
            T1Client.T1Instalments[27] = T1Instalments[26];
            T1Client.T1Instalments[30] = T1Instalments[29];
            T1Client.T1Instalments[33] = T1Instalments[32];
            T1Client.T1Instalments[45] = T1Instalments[44];

            // Quebec deduction amounts are run through MathUtil.CDollar. Most targets are the
            // source index plus one, but 90 ← 81, 91 ← 86, 92 ← 88 and 52 ← 36 break that pattern,
            // so a new pair must be checked against this list rather than inferred.
            if (TP1Calc.B[2] > 0)
            {
                // Quebec deductions tab web deduction
                T1Client.TP1026[3] = MathUtil.CDollar(File1026[2]);
                T1Client.TP1026[129] = MathUtil.CDollar(File1026[128]);
                T1Client.TP1026[90] = MathUtil.CDollar(File1026[81]);
                T1Client.TP1026[132] = MathUtil.CDollar(File1026[131]);
                T1Client.TP1026[135] = MathUtil.CDollar(File1026[134]);
                T1Client.TP1026[6] = MathUtil.CDollar(File1026[5]);
                T1Client.TP1026[9] = MathUtil.CDollar(File1026[8]);
                T1Client.TP1026[12] = MathUtil.CDollar(File1026[11]);
                T1Client.TP1026[95] = MathUtil.CDollar(File1026[94]);
                T1Client.TP1026[15] = MathUtil.CDollar(File1026[14]);
                T1Client.TP1026[18] = MathUtil.CDollar(File1026[17]);
                T1Client.TP1026[21] = MathUtil.CDollar(File1026[20]);
                T1Client.TP1026[24] = MathUtil.CDollar(File1026[23]);
                T1Client.TP1026[114] = MathUtil.CDollar(File1026[113]);
                T1Client.TP1026[27] = MathUtil.CDollar(File1026[26]);
                T1Client.TP1026[100] = MathUtil.CDollar(File1026[99]);
                T1Client.TP1026[30] = MathUtil.CDollar(File1026[29]);
                T1Client.TP1026[33] = MathUtil.CDollar(File1026[32]);
                T1Client.TP1026[59] = MathUtil.CDollar(File1026[58]);
                T1Client.TP1026[62] = MathUtil.CDollar(File1026[61]);
                T1Client.TP1026[65] = MathUtil.CDollar(File1026[64]);
                T1Client.TP1026[117] = MathUtil.CDollar(File1026[116]);
                T1Client.TP1026[91] = MathUtil.CDollar(File1026[86]);
                T1Client.TP1026[111] = MathUtil.CDollar(File1026[110]);
                T1Client.TP1026[92] = MathUtil.CDollar(File1026[88]);
                T1Client.TP1026[120] = MathUtil.CDollar(File1026[119]);
                T1Client.TP1026[126] = MathUtil.CDollar(File1026[125]);
                T1Client.TP1026[123] = MathUtil.CDollar(File1026[122]);
                // SSC Column C Regular main salary
                T1Client.TP1026[52] = MathUtil.CDollar(File1026[36]);
            }

            // Quebec tax cridet tab (98ND);
            T1Client.TP10298ND[9] = File98ND.NCSum(9, 11);

            // Quebec-only copy of the TP10299 fields: checkboxes 3 and 4, strings 7 to 25, 28, 35
            // and 38 to 52. Strings 26, 27, 29 to 34, 36 and 37 are not carried.
            if (TP1Calc.B[2] > 0)
            {
                T1Client.TP10299.B[3] = File10300.B[3];
                T1Client.TP10299.B[4] = File10300.B[4];
                for (i = 7; i <= 25; i++)
                {
                    // Strings 13, 19 and 25 get extra handling. When the source field has the
                    // REDcalculated flag, that flag is set on the target through AndOrSF before
                    // the value is copied. Otherwise the value goes through string.Format("{0}",
                    // …), which turns a null into an empty string.
                    if ((i == 13) || (i == 19) || (i == 25))
                    {
                        if ((File10300.SF[i] & SysFieldFlags.REDcalculated) == SysFieldFlags.REDcalculated)
                        {
                            T1Client.TP10299.AndOrSF(i, SysFieldFlags.UnDefined, SysFieldFlags.REDcalculated);
                            T1Client.TP10299.S[i] = File10300.S[i];
                        }
                        else
                            T1Client.TP10299.S[i] = string.Format("{0}", File10300.S[i]);
                    }
                    else
                        T1Client.TP10299.S[i] = File10300.S[i];
                }
                T1Client.TP10299.S[28] = File10300.S[28];
                T1Client.TP10299.S[35] = File10300.S[35];
                for (i = 38; i <= 52; i++)
                    T1Client.TP10299.S[i] = File10300.S[i];

                // The permit table is sized to eight groups first. Columns 0 to 3 of each
                // last-year permit row are then copied, with the loop bounded by the source
                // GroupCount.
                T1Client.TP10299Permit.GroupCount = 8;
                for (i = 0; i < File10300Permit.GroupCount; i++)
                {
                    T1Client.TP10299Permit[i].S[0] = File10300Permit.Group(i).S[0];
                    T1Client.TP10299Permit[i].S[1] = File10300Permit.Group(i).S[1];
                    T1Client.TP10299Permit[i].S[2] = File10300Permit.Group(i).S[2];
                    T1Client.TP10299Permit[i].S[3] = File10300Permit.Group(i).S[3];
                }
            }

            // Invoice
            ISingleGroup Invoice = (ISingleGroup)LastYear.GetGroup("Invoice");

            // Carry forward the Tax Services fees paid and disbursements, not just the values in the Include check boxes.
            T1Client.Invoice[163] = Invoice[138];
            // Fees paid move from source 138 to target 163, and disbursements from 134 to 164,
            // whatever their include checkboxes hold.
            T1Client.Invoice[164] = Invoice[134];

            // include in e-file option in invoice
            if (Invoice.Bytes[0] == 1)
            {
                // The e-file include option is carried only when the source byte is 1; otherwise
                // current B[0] keeps the value it already had.
                T1Client.Invoice.B[0] = Invoice.B[0];
            }
            // include tax services fees paid
            T1Client.Invoice.B[1] = Invoice.B[1];
            // include disbursements
            T1Client.Invoice.B[2] = Invoice.B[2];

            // copy description of services from last year 
            if (T1Client.GPFormSet.GlobalOptions != null &&
                T1Client.GPFormSet.Get_GeneralOptionCheckBox(T12011Module.DefaultCarryForwardInvoiceDescriptionOfServicesKey))
            {
                // The description of services is copied only when global options exist and the
                // matching carry-forward option is checked, the same gate used for the T1DD block.
                T1Client.Invoice.S[11] = Invoice.S[11];
            }

            // The summaries are copied into groups 0 to 3 before InsertGroup(0) runs below.
            // Reordering these calls would change which groups receive last year's rows.
            CalcCarryForward_Do5YearSummary(T1Client, LastYear);

            if (TP1Calc.B[2] > 0)
            {
                CalcCarryForward_DoTP15YearSummary(T1Client, LastYear);
            }

            // The same insert is applied to the TP1 summary only under the Quebec flag, matching
            // the condition that copied it.
            T1Client.T1TaxSummary.InsertGroup(0);
            if (TP1Calc.B[2] > 0)
            {
                T1Client.TP1TaxSummary.InsertGroup(0);
            }

            ((TMultiForm)T1Client.TaxPlan).AddCombination(SysFieldFlags.DoCategoryDefaul_2);
            // Scan for files that are related to certain forms (schedules, worksheets, etc)
            T1Client.ScanForAttachments();

            // Initialize PreviousYearFileName after scanning for attachments to avoid
            // having it being deleted
            T1Client.PreviousYearFileName = Source.FileName;
        }

        /// <summary>
        /// Entry point for the carry-forward of a whole file. It first picks the last-year source
        /// for the client and decides whether a separate spouse return is added. It then runs the
        /// client chain of loaders, repeats the chain for an added spouse, and finally runs the
        /// cross-checks on both returns.
        /// </summary>
        public static void CalcCarryForward(T12011File T1File, IGPFile Source)
        {
            IGPClient LastYear;
            IGPClient SpouseLastYear = null;
            T12011Client ClientTaxYear = (T12011Client)T1File.GPClient;
            T12011Client SpouseTaxYear = null;

            bool bSpouseIsClient = false;

            LastYear = Source.ClientInterface;
            if (Source.SpouseInterface != null)
            {
                SpouseLastYear = Source.SpouseInterface;

                // When last year's client has a positive T1Info field 4 before TaxDates[3], and
                // the spouse's is zero or on or after that date, the spouse's last-year data
                // becomes the client's source. No spouse return is then created. Example: a client
                // value of Dec31of2010 with a spouse value of 0 makes this swap.
                if (LastYear.Get_RealField("T1Info.R[4]") > 0 &&
                   (LastYear.Get_RealField("T1Info.R[4]") < TaxDates[3]) &&
                   (SpouseLastYear.Get_RealField("T1Info[4]") == 0 ||
                    SpouseLastYear.Get_RealField("T1Info[4]") >= TaxDates[3]))
                {
                    LastYear = Source.SpouseInterface;
                    SpouseLastYear = null;

                    ClientTaxYear = (T12011Client)T1File.GPClient;
                    SpouseTaxYear = null;
                    bSpouseIsClient = true;
                }
                else
                {
                    ClientTaxYear = (T12011Client)T1File.GPClient;
                    // Without the swap, a spouse whose own field 4 is positive and before the
                    // cut-off is dropped. Any other spouse gets a new spouse return through
                    // AddSpouse, which must run before GPSpouse is read.
                    if (SpouseLastYear.Get_RealField("T1Info.R[4]") > 0 &&
                       (SpouseLastYear.Get_RealField("T1Info.R[4]") < TaxDates[3]))
                    {
                        SpouseLastYear = null;
                        SpouseTaxYear = null;
                        bSpouseIsClient = true;
                    }
                    else
                    {
                        T1File.AddSpouse();
                        T1File.SpouseInterface.ChangeMode = SysFieldFlags.ExecuteField;
                        SpouseTaxYear = (T12011Client)T1File.GPSpouse;
                        bSpouseIsClient = false;
                    }
                }
            }

            // PreConversion fills the snapshot that the DoT2125 to DoTT776 calls read, so it must
            // run first.
            ISnapShot Snapshot = null;
            CalcCarryForward_PreConversion(ClientTaxYear, LastYear, out Snapshot);
            // The true argument marks the primary pass. SpouseTaxYear != null tells each loader
            // whether a linked spouse return exists.
            CalcCarryForward_LoadPersonalInformation(ClientTaxYear, SpouseTaxYear, LastYear, SpouseLastYear, true, SpouseTaxYear != null, bSpouseIsClient);
            CalcCarryForward_LoadDependantInformation(ClientTaxYear, LastYear, SpouseLastYear, true);
            CalcCarryForward_LoadSlipInformation(ClientTaxYear, LastYear);

            DoT2125(ClientTaxYear, SpouseTaxYear, LastYear, SpouseLastYear, Snapshot, true, SpouseTaxYear != null);
            DoT2121(ClientTaxYear, SpouseTaxYear, LastYear, SpouseLastYear, Snapshot, true, SpouseTaxYear != null);
            // Both totals start at zero and pass by ref through DoT1164 and then DoT2042. After
            // both calls, decTotalT2042 holds the figure stored in T1SelfEmploy[34].
            decimal decOPA = 0;
            decimal decTotalT2042 = 0;
            DoT1164(ClientTaxYear, SpouseTaxYear, LastYear, SpouseLastYear, Snapshot, true, SpouseTaxYear != null, ref decOPA, ref decTotalT2042);
            DoT2042(ClientTaxYear, SpouseTaxYear, LastYear, SpouseLastYear, Snapshot, true, SpouseTaxYear != null, ref decOPA, ref decTotalT2042);

            // The net farming and fishing income or loss from the Summary of Farming and Fishing Result form is 
            // for reference -- nothing is carried forward.
            ClientTaxYear.T1SelfEmploy[34] = decTotalT2042;
            DoTT776(ClientTaxYear, SpouseTaxYear, LastYear, SpouseLastYear, Snapshot, true, SpouseTaxYear != null);

            CalcCarryForward_LoadIncome(ClientTaxYear, SpouseTaxYear, LastYear, SpouseLastYear, true);
            CalcCarryForward_LoadDeductions(ClientTaxYear, SpouseTaxYear, LastYear, SpouseLastYear, true);
            CalcCarryForward_LoadTaxAndCredits(ClientTaxYear, LastYear, true);
            CalcCarryForward_DoTP663(ClientTaxYear, LastYear);
            CalcCarryForward_LoadReturnAndSchedules(ClientTaxYear, LastYear);
            // Filing data loads after all income, deduction and schedule loaders for the client
            // pass. DoTP72630 is called only here and not in the spouse pass.
            CalcCarryForward_LoadClientAndFiling(ClientTaxYear, LastYear, Source);
            CalcCarryForward_DoTP72621(ClientTaxYear, LastYear);
            DoTP72630(ClientTaxYear, LastYear);

            #region Finish Comparative
            // Each of the nine comparative five-year groups is finalised only after every loader
            // that may write to it has run.
            FinishBusinessComparative(ClientTaxYear.T21255year);
            FinishBusinessComparative(ClientTaxYear.TP_805Year);
            FinishBusinessComparative(ClientTaxYear.T2121Comparative5Year);
            FinishBusinessComparative(ClientTaxYear.TP1FishingComparative5Year);
            FinishBusinessComparative(ClientTaxYear.T2042Comparative5Year);
            FinishBusinessComparative(ClientTaxYear.TP1FarmingComparative5Year);
            FinishBusinessComparative(ClientTaxYear.T7765Year);
            FinishBusinessComparative(ClientTaxYear.TP1285Year);
            FinishBusinessComparative(ClientTaxYear.T11645Year);
            #endregion

            // The spouse pass runs only when a separate spouse return was added. It mirrors the
            // client chain with the roles swapped, false as the primary flag, and its own
            // snapshot. Its filing step records the same Source file name.
            if (SpouseTaxYear != null && !bSpouseIsClient && SpouseLastYear != null)
            {
                ISnapShot Snapshot_S = null;
                CalcCarryForward_PreConversion(SpouseTaxYear, SpouseLastYear, out Snapshot_S);
                CalcCarryForward_LoadPersonalInformation(SpouseTaxYear, ClientTaxYear, SpouseLastYear, LastYear, false, true, bSpouseIsClient);
                CalcCarryForward_LoadDependantInformation(SpouseTaxYear, SpouseLastYear, LastYear, false);
                CalcCarryForward_LoadSlipInformation(SpouseTaxYear, SpouseLastYear);

                DoT2125(SpouseTaxYear, ClientTaxYear, SpouseLastYear, LastYear, Snapshot_S, false, true);
                DoT2121(SpouseTaxYear, ClientTaxYear, SpouseLastYear, LastYear, Snapshot_S, false, true);
                decimal decOPAS = 0;
                decimal decTotalT2042S = 0;
                DoT1164(SpouseTaxYear, ClientTaxYear, SpouseLastYear, LastYear, Snapshot_S, false, true, ref decOPAS, ref decTotalT2042S);
                DoT2042(SpouseTaxYear, ClientTaxYear, SpouseLastYear, LastYear, Snapshot_S, false, true, ref decOPAS, ref decTotalT2042S);

                // The net farming and fishing income or loss from the Summary of Farming and Fishing Result form is 
                // for reference -- nothing is carried forward.
                SpouseTaxYear.T1SelfEmploy[34] = decTotalT2042S;
                DoTT776(SpouseTaxYear, ClientTaxYear, SpouseLastYear, LastYear, Snapshot_S, false, true);
                CalcCarryForward_LoadIncome(SpouseTaxYear, ClientTaxYear, SpouseLastYear, LastYear, false);
                CalcCarryForward_LoadDeductions(SpouseTaxYear, ClientTaxYear, SpouseLastYear, LastYear, false);
                CalcCarryForward_LoadTaxAndCredits(SpouseTaxYear, SpouseLastYear, false);
                CalcCarryForward_DoTP663(SpouseTaxYear, SpouseLastYear);
                CalcCarryForward_LoadReturnAndSchedules(SpouseTaxYear, SpouseLastYear);
                CalcCarryForward_LoadClientAndFiling(SpouseTaxYear, SpouseLastYear, Source);
                CalcCarryForward_DoTP72621(SpouseTaxYear, SpouseLastYear);

                #region Finish Comparative
                FinishBusinessComparative(SpouseTaxYear.T21255year);
                FinishBusinessComparative(SpouseTaxYear.TP_805Year);
                FinishBusinessComparative(SpouseTaxYear.T2121Comparative5Year);
                FinishBusinessComparative(SpouseTaxYear.TP1FishingComparative5Year);
                FinishBusinessComparative(SpouseTaxYear.T2042Comparative5Year);
                FinishBusinessComparative(SpouseTaxYear.TP1FarmingComparative5Year);
                FinishBusinessComparative(SpouseTaxYear.T7765Year);
                FinishBusinessComparative(SpouseTaxYear.TP1285Year);
                FinishBusinessComparative(SpouseTaxYear.T11645Year);
                #endregion
            }

            // The checks run once, after both passes, receiving both returns; SpouseTaxYear is
            // null when no spouse return was added.
            CheckT2042(ClientTaxYear, SpouseTaxYear);
            CheckT2121(ClientTaxYear, SpouseTaxYear);
            CheckT1164(ClientTaxYear, SpouseTaxYear);
            CheckT776(ClientTaxYear, SpouseTaxYear);
        }
    }
}
