/*
 * Fills a series of form groups on the client from values already held in T1Info, TP1Calc, T1013,
 * T1DD, T5004, T2201 and other groups, and computes paired beginning and ending carry-forward
 * amounts. CalcTP1MiscForms does all of its work only when TP1Calc.B[2] is positive. It then runs
 * its sections in a fixed order: MR69, each TP1R copy with its TP1RTable, LMU3D, TP10796, each
 * TP752014 copy, TP75201, TP7662, and finally TP1BeginningCF and TP1EndingCF. Most sections copy
 * identity values when a selector flag matches and clear the same fields otherwise.
 * CalcTP1ChildTaxBenefit_CalcBenefit shifts its month through CalcTP1ChildTaxBenefit_GetMonthCount
 * and updates a caller-held MonthsLeft by ref, so consecutive calls can share the remaining-month
 * count.
 */
using ProFileTL.Client;
using System;
using ProFileTL;
using Intuit.Tax.ProfileSupport.Misc;
using Intuit.Tax.ProfileSupport;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Engine.Group;
using ProFileTL.Field;
using ProFileTL.Audit;
using ProFileTL.Evaluator;
using Intuit.Tax.Canada.T1;
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.Engine.Audit;

namespace Intuit.Tax.Canada.T12011.Client
{
    public partial class T12011Client : Intuit.Tax.Canada.T1.Client.T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder
    {
        /// <summary>
        /// Writes into the passed client's groups in place and returns nothing; when TP1Calc.B[2]
        /// is zero or negative no field is touched, so values from an earlier run stay as they
        /// were.
        /// </summary>
        public static void CalcTP1MiscForms(T12011.Client.T12011Client T1Client)
        {
            string[,] strArray = new string[,] { { "Akulivik", "J0M1V0" }, { "Aupaluk", "J0M1X0" }, { "Inukjuak", "J0M1M0" }, { "Ivujivik", "J0M1H0" }, { "Kangiqsualujjuaq", "J0M1N0" }, { "Kangiqsujuaq", "J0M1K0" }, { "Kangirsuk", "J0M1A0" }, { "Kuujjuaq", "J0M1C0" }, { "Kuujjuarapik", "J0M1G0" }, { "Puvirnituq", "J0M1P0" }, { "Quaqtaq", "J0M1J0" }, { "Salluit", "J0M1S0" }, { "Tasiujaq", "J0M1T0" }, { "Umiujaq", "J0M1Y0" } };

            if (T1Client.TP1Calc.B[2] > 0)
            {
                //MR69
                T1Client.MR69.S[0] = T1Client.T1Info.S[3] + " " + T1Client.T1Info.S[4];
                T1Client.MR69.S[12] = T1Client.T1Info.S[11];
                // The six pieces are concatenated in order with single spaces; the P.O. box and RR
                // parts go through GetPOBox and GetRR rather than being copied raw.
                T1Client.MR69.S[1] = T1Client.T1Info.S[5] + " " + T1Client.T1Info.S[7] + " " + T1Client.GetPOBox(T1Client.T1Info.S[49])
                     + " " + T1Client.GetRR(T1Client.T1Info.S[62]) + " " + T1Client.T1Info.S[8] + " " + T1Client.T1Info.S[9];
                T1Client.MR69.S[3] = T1Client.T1Info.S[10];
                T1Client.MR69.S[6] = T1Client.T1Info.S[1];
                // B[13] values 1 and 2 select the branch that fills the preparer fields; any other
                // value clears S[11], S[13], S[15] and S[16].
                if (T1Client.MR69.B[13] == 1 || T1Client.MR69.B[13] == 2)
                {
                    // PreparerFirm must be non-null here, since reading Length on null throws; a
                    // non-empty firm is appended after the name with a comma separator.
                    if (T1Client.PreparerFirm.Length > 0)
                    {
                        T1Client.MR69.S[11] = T1Client.PreparerName + ", " + T1Client.PreparerFirm;
                    }
                    else
                    {
                        T1Client.MR69.S[11] = T1Client.PreparerName;
                    }
                    T1Client.MR69.S[13] = T1Client.PreparerAddress + " " + T1Client.PreparerCity + " " + T1Client.PreparerProvince;
                    T1Client.MR69.S[15] = T1Client.PreparerPostalCode;
                    T1Client.MR69.S[16] = T1Client.PreparerPhone;
                    T1Client.MR69.S[31] = T1Client.T1Info.S[107];
                    T1Client.MR69.S[32] = T1Client.T1Info.S[108];
                }
                else
                {
                    T1Client.MR69.ClearStrings(new int[4] { 11, 13, 15, 16 });
                }
                // Same B[13] test as above, repeated so S[17] gets a resource string for 1 or 2,
                // T1013.S[9] when T1013.B[1] is 2, and is cleared otherwise.
                if (T1Client.MR69.B[13] == 1 || T1Client.MR69.B[13] == 2)
                {
                    T1Client.MR69.S[17] = T1Client.ResourceStrings[T12011Main.mstAllYears];
                }
                else
                {
                    if (T1Client.T1013.B[1] == 2)
                    {
                        T1Client.MR69.S[17] = T1Client.T1013.S[9];
                    }
                    else
                    {
                        T1Client.MR69.ClearStrings(new int[1] { 17 });
                    }
                    // B[0] is written only when it reads non-zero, so outside B[13] values 1 and 2
                    // this flag always ends at zero.
                    if (T1Client.MR69.PeekB(0) != 0)
                    {
                        T1Client.MR69.B[0] = 0;
                    }
                }

                if (T1Client.MR69.B[13] == 1 || T1Client.MR69.B[13] == 2)
                {
                    // A zero B[16] is defaulted to 1, so the first branch below applies unless
                    // another value was already chosen.
                    if (T1Client.MR69.PeekB(16) == 0) { T1Client.MR69.B[16] = 1; }

                    // B[16] of 1 puts the name in S[39] and 2 puts it in S[41], emptying the
                    // other; any other non-zero value clears both.
                    if (T1Client.MR69.B[16] == 1)
                    {
                        T1Client.MR69.S[39] = T1Client.T1Info.S[3] + " " + T1Client.T1Info.S[4];
                        T1Client.MR69.S[41] = "";
                    }
                    else if (T1Client.MR69.B[16] == 2)
                    {
                        T1Client.MR69.S[39] = "";
                        T1Client.MR69.S[41] = T1Client.T1Info.S[3] + " " + T1Client.T1Info.S[4];
                    }
                    else
                    {
                        T1Client.MR69.ClearStrings(new int[2] { 39, 41 });
                    }

                    // MR69[0] is EndOfTaxYear plus a fixed offset, and MR69[2] takes the current
                    // time, so every run with B[13] of 1 or 2 rewrites MR69[2].
                    T1Client.MR69[0] = Convert.ToDecimal(TaxConstants.EndOfTaxYear + 1096);
                    T1Client.MR69[2] = (decimal)TDateTime.Now;
                }
                else
                {
                    // Outside B[13] values 1 and 2 the two names, both reals and B[16] are reset,
                    // so the flag sum below gets nothing from B[16].
                    T1Client.MR69.ClearStrings(new int[2] { 39, 41 });
                    T1Client.MR69.ClearReals(new int[2] { 0, 2 });
                    if (T1Client.MR69.PeekB(16) != 0) { T1Client.MR69.B[16] = 0; }
                }

                // Example: B[13] = 5 gives B[11] = 1, B[13] = 2 gives B[11] = 0; both fill S[45]
                // with the name, while any other value zeroes B[11] and B[12] and clears S[45].
                if (T1Client.MR69.B[13] == 2 || T1Client.MR69.B[13] == 5)
                {
                    if (T1Client.MR69.B[13] == 5) { T1Client.MR69.B[11] = 1; }
                    else { T1Client.MR69.B[11] = 0; }
                    T1Client.MR69.S[45] = T1Client.T1Info.S[3] + " " + T1Client.T1Info.S[4];
                }
                else
                {
                    T1Client.MR69.B[11] = 0;
                    T1Client.MR69.ClearStrings(new int[1] { 45 });
                    if (T1Client.MR69.PeekB(12) != 0) { T1Client.MR69.B[12] = 0; }
                }

                // B[14] becomes 1 when the fourteen listed flags sum to more than zero; for
                // example B[16] = 1 with all others zero gives a sum of 1 and B[14] = 1.
                if (T1Client.MR69.B[0] + T1Client.MR69.B[1] + T1Client.MR69.B[10] + T1Client.MR69.B[6] + T1Client.MR69.B[2] + T1Client.MR69.B[4]
                        + T1Client.MR69.B[5] + T1Client.MR69.B[11] + T1Client.MR69.B[12] + T1Client.MR69.B[17] + T1Client.MR69.B[18]
                        + T1Client.MR69.B[20] + T1Client.MR69.B[21] + T1Client.MR69.B[16] > 0)
                {
                    T1Client.MR69.B[14] = 1;
                }
                else
                {
                    T1Client.MR69.B[14] = 0;
                }
                // TP1R
                int i = 0;
                // TP1RTable is indexed with the same i as TP1R, so it needs at least
                // TP1R.CopyCount entries.
                while (i < T1Client.TP1R.CopyCount)
                {
                    TSingleGroup tr = T1Client.TP1R[i];
                    // A zero tr[0] is defaulted to TaxYear before S[15] is built from it, so S[15]
                    // never shows zero unless TaxYear is zero.
                    if (tr.PeekR(0) == 0) { tr[0] = TaxConstants.TaxYear; }
                    tr.S[15] = Convert.ToString(tr[0]);
                    tr.S[0] = T1Client.T1Info.S[4];
                    tr.S[1] = T1Client.T1Info.S[3];
                    tr.S[2] = T1Client.T1Info.S[1];
                    tr.S[3] = T1Client.TP1Calc.S[2];
                    tr.S[4] = T1Client.T1Info.S[10];
                    tr[2] = T1Client.T1Info[7];
                    tr.S[10] = T1Client.T1Info.S[11];
                    tr.S[11] = T1Client.T1Info.S[35];
                    tr.S[17] = T1Client.T1Info.S[0];
                    // With B[0] non-zero, S[5] gets PreparerName, or PreparerFirm when the name is
                    // null or empty; with B[0] zero, S[5] is emptied.
                    if (tr.B[0] != 0)
                    {
                        if (!string.IsNullOrEmpty(T1Client.PreparerName))
                        {
                            tr.S[5] = T1Client.PreparerName;
                        }
                        else
                        {
                            tr.S[5] = T1Client.PreparerFirm;
                        }
                    }
                    else
                    {
                        tr.S[5] = string.Empty;
                    }
                    TExpandingGroup t1rtable = T1Client.TP1RTable[i];
                    for (int j = 0; j < t1rtable.GroupCount; j++)
                    {
                        TSingleGroup tr2 = t1rtable[j];
                        // Convert.ToInt64 rounds tr2[0] to the nearest whole number (halves to
                        // even) and throws when it is outside the long range; a non-zero
                        // difference marks a fractional value, e.g. 12.5 gives 12 and a difference
                        // of 0.5.
                        long l1001 = Convert.ToInt64(tr2[0]);
                        IFieldDictionaryItem f_dict;
                        if (Math.Abs(tr2[0] - l1001) != 0.0M)
                        {
                            // Fractional values are formatted with one optional decimal, and a
                            // comma from the current culture is swapped for a dot, so 12.5 becomes
                            // "12.5" under either separator.
                            f_dict = T1Client.GPFormSet.FindLineInformation(Engine.Audit.TLineNumberHelper.LineNumber((short)1001, tr2.R[0].ToString("0.#").Replace(',', '.')), false);
                        }
                        else
                        {
                            // Whole values pass as an int, e.g. 12.0 becomes 12.
                            f_dict = T1Client.GPFormSet.FindLineInformation(Engine.Audit.TLineNumberHelper.LineNumber((short)1001, (Convert.ToInt32(Math.Floor(tr2.R[0])))), false);
                        }
                        // A match counts only when it exists, its FieldCode type is Undefined and
                        // its ArgType is not Int; otherwise the same value is tried under 1055.
                        if (f_dict != null && f_dict.FieldCode.FDType == FieldData.Undefined && f_dict.ArgType != ArgumentType.Int)
                        {
                            tr2.S[1] = f_dict.Description;
                        }
                        else
                        {
                            if (Math.Abs(tr2[0] - l1001) != 0.0M)
                            {
                                f_dict = T1Client.GPFormSet.FindLineInformation(Engine.Audit.TLineNumberHelper.LineNumber((short)1055, tr2.R[0].ToString().Replace(',', '.')), false);
                            }
                            else
                            {
                                f_dict = T1Client.GPFormSet.FindLineInformation(Engine.Audit.TLineNumberHelper.LineNumber((short)1055, (Convert.ToInt32(Math.Floor(tr2.R[0])))), false);
                            }
                            if (f_dict != null && f_dict.FieldCode.FDType == FieldData.Undefined && f_dict.ArgType != ArgumentType.Int)
                            {
                                tr2.S[1] = f_dict.Description;
                            }
                            else
                            {
                                // When neither lookup matches, the row's description is emptied
                                // rather than left from an earlier run.
                                tr2.S[1] = "";
                            }
                        }
                        // Example: tr2[1] = 100 and tr2[3] = 150 give tr2[2] = 50 with "+";
                        // swapped they give 50 with "-"; equal values give 0 with "-".
                        tr2[2] = Math.Abs(tr2[1] - tr2[3]);
                        if (tr2[1] < tr2[3])
                        {
                            tr2.S[2] = "+";
                        }
                        else
                        {
                            tr2.S[2] = "-";
                        }
                    }
                    // B[2] is set from the row count before AddBlankLine runs, while B[3] and
                    // S[16] below read the count after it, so moving AddBlankLine would change
                    // these flags.
                    if (t1rtable.GroupCount > 0)
                    {
                        tr.B[2] = 1;
                    }
                    else
                    {
                        tr.B[2] = 0;
                    }
                    t1rtable.AddBlankLine(new int[4] { 1, 1, 2, 3 }, new int[1] { 1 }, new int[0]);
                    if (t1rtable.GroupCount == 0)
                    {
                        tr.B[3] = 1;
                    }
                    else
                    {
                        tr.B[3] = 0;
                    }
                    if (t1rtable.GroupCount > 0)
                    {
                        // S[16] is the text form of the first row's R[0], or empty when the table
                        // has no rows.
                        tr.S[16] = Convert.ToString(((TSingleGroup)t1rtable[0]).R[0]);
                    }
                    else
                    {
                        tr.S[16] = "";
                    }
                    i++;
                }
                //LMU3D - Direct Deposit Request
                if (T1Client.LMU3D.B[3] == 2)
                {
                    // Only B[3] = 2 fills these; the name here is S[4] then S[3], the reverse of
                    // the order used for MR69.S[0].
                    T1Client.LMU3D.S[0] = T1Client.T1Info.S[4] + " " + T1Client.T1Info.S[3];
                    T1Client.LMU3D.S[2] = T1Client.T1Info.S[1];
                    T1Client.LMU3D[0] = T1Client.T1Info[7];
                    T1Client.LMU3D.S[11] = T1Client.T1Info.S[11];
                }
                else
                {
                    // Any other B[3] value empties the three copied fields and zeroes LMU3D[0].
                    T1Client.LMU3D.ClearStrings(new int[3] { 0, 2, 11 });
                    T1Client.LMU3D[0] = 0;
                }
                // The three values are copied from T1DD only when T1DD.B[2] is 1 and LMU3D.B[3] is
                // not 1.
                if (T1Client.T1DD.B[2] == 1 && T1Client.LMU3D.B[3] != 1)
                {
                    T1Client.LMU3D.S[8] = T1Client.T1DD.S[15];
                    T1Client.LMU3D.S[9] = T1Client.T1DD.S[16];
                    T1Client.LMU3D.S[10] = T1Client.T1DD.S[17];
                    // An all-ones mask together with FieldFlags.IsEmpty goes to fields 8, 9 and
                    // 10; the other branch passes mask ~3, every bit but the two lowest, and zero.
                    T1Client.LMU3D.AndOrSFList(new int[3] { 8, 9, 10 }, unchecked((FieldFlags)(-1)), FieldFlags.IsEmpty);
                }
                else
                {
                    T1Client.LMU3D.AndOrSFList(new int[3] { 8, 9, 10 }, unchecked((FieldFlags)(~3)), 0);
                }
                //TP10796
                T1Client.TP10796[0] = Convert.ToDecimal(T12011Client.TaxConstants.TaxYear);
                T1Client.TP10796.S[0] = T1Client.TP1Calc.S[3];
                T1Client.TP10796.S[1] = T1Client.T5004.S[1];
                T1Client.TP10796.S[2] = T1Client.T5004.S[3];
                // Rows are copied from T5004Table into TP10796Table before SumSlips, so the total
                // on the next line reads the freshly copied rows.
                Intuit.Tax.Canada.T1.Util.T1TaxUtil.LinkAndCopyTables(T1Client.T5004Table, T1Client.TP10796Table, new int[3] { 1, 2, 3 }, new int[] { 2 }, new int[0] { });
                T1Client.TP10796[1] = T1Client.TP10796Table.SumSlips(3);

                //TP752014
                i = 0;
                while (i < T1Client.TP752014.CopyCount)
                {
                    // T2201 is indexed with the same i as TP752014, so it needs at least
                    // TP752014.CopyCount copies.
                    TSingleGroup gp2201 = T1Client.T2201[i];
                    TSingleGroup tp752014 = T1Client.TP752014[i];
                    tp752014[0] = Convert.ToDecimal(T12011Client.TaxConstants.TaxYear);
                    // gp2201.B[0] of 1 and 2 take values from two different sets of T1Info fields,
                    // 3 takes them from the T2201 copy itself, and any other value clears them.
                    if (gp2201.B[0] == 1)
                    {
                        tp752014.S[0] = T1Client.T1Info.S[4];
                        tp752014.S[1] = T1Client.T1Info.S[3];
                        tp752014.S[2] = T1Client.T1Info.S[1];
                        tp752014[1] = T1Client.T1Info[3];
                    }
                    else if (gp2201.B[0] == 2)
                    {
                        tp752014.S[0] = T1Client.T1Info.S[24];
                        tp752014.S[1] = T1Client.T1Info.S[23];
                        tp752014.S[2] = T1Client.T1Info.S[21];
                        tp752014[1] = T1Client.T1Info[1];
                    }
                    else if (gp2201.B[0] == 3)
                    {
                        tp752014.S[0] = gp2201.S[9];
                        tp752014.S[1] = gp2201.S[8];
                        tp752014.S[2] = gp2201.S[6];
                        tp752014[1] = gp2201[1];
                    }
                    else
                    {
                        tp752014.ClearReals(new int[1] { 1 });
                        tp752014.ClearStrings(new int[3] { 0, 1, 2 });
                    }

                    i++;
                }
                //TP75201
                if (T1Client.T1.B[6] == 6 && T1Client.TP75201.B[1] == 1)
                {
                    // Only S[3] is trimmed before joining; the group is filled only when T1.B[6]
                    // is 6 and TP75201.B[1] is 1, and cleared otherwise.
                    T1Client.TP75201.S[0] = T1Client.T1Info.S[4] + " " + T1Client.T1Info.S[3].Trim();
                    T1Client.TP75201.S[1] = T1Client.T1Info.S[1];
                    T1Client.TP75201.S[2] = T1Client.TP1Calc.S[0];
                    T1Client.TP75201.S[3] = T1Client.TP1Calc.S[1];
                    T1Client.TP75201.S[4] = T1Client.T1Info.S[10];
                    T1Client.TP75201[0] = Convert.ToDecimal(TaxConstants.TaxYear);
                    T1Client.TP75201[1] = T1Client.T1Info[7];
                    T1Client.TP75201.S[10] = T1Client.T1Info.S[11];
                }
                else
                {
                    T1Client.TP75201.ClearReals(new int[2] { 0, 1 });
                    T1Client.TP75201.ClearStrings(new int[  6 ] { 0, 1, 2, 3, 4, 10 });
                }
                //TP7662
                T1Client.TP7662.S[0] = T1Client.T1Info.S[4];
                T1Client.TP7662.S[1] = T1Client.T1Info.S[3];
                T1Client.TP7662.S[2] = T1Client.T1Info.S[1];
                int TP7662ListCount = T1Client.TP7662CarryOver.GroupCount;
                bool D7662F20 = false;
                // Rows are scanned from last to first and the loop stops at the first non-zero
                // R[0]; example: R[0] values 0, 250, 0 are checked at index 2 then index 1, which
                // sets the flag and ends the scan.
                while (TP7662ListCount > 0 && !D7662F20)
                {
                    if (((TSingleGroup)T1Client.TP7662CarryOver[TP7662ListCount - 1]).R[0] != 0.0M)
                    { 
                        D7662F20 = true; 
                    }
                    TP7662ListCount--;
                }
                if (D7662F20 == true)
                {
                    // TP1.B[22] is 1 when any carry-over row has a non-zero R[0], and 0 when none
                    // does or the table is empty.
                    T1Client.TP1.B[22] = 1;
                }
                else
                {
                    T1Client.TP1.B[22] = 0;
                }
                // AddBlankLine runs on the three tables only after the scan above has counted the
                // carry-over rows.
                T1Client.TP7662RetroactiveTable.AddBlankLine(new int[1] { 0 }, new int[0], new int[0]);
                T1Client.TP7662SupportTable.AddBlankLine(new int[1] { 0 }, new int[0], new int[0]);
                T1Client.TP7662CarryOver.AddBlankLine(new int[1] { 0 }, new int[0], new int[0]);
                //TP1BeginningCF - Beginning Carry Forwards
                T1Client.TP1BeginningCF[3] = T1Client.TP729.NCSum(new int[6] { 0, 2, 4, 6, 19, 47 });
                // Ending index 3 adds TP1012A[69] to its TP729 sum, unlike beginning index 3.
                T1Client.TP1EndingCF[3] = T1Client.TP729.NCSum(new int[6] { 37, 44, 51, 54, 64, 74 }) + T1Client.TP1012A[69];
                T1Client.TP1BeginningCF[4] = T1Client.TP1NonCapitalLosses[24];
                T1Client.TP1EndingCF[4] = T1Client.TP1NonCapitalLosses[26];
                T1Client.TP1BeginningCF[5] = T1Client.TP1NonCapitalLosses[123];
                T1Client.TP1EndingCF[5] = T1Client.TP1NonCapitalLosses[125];
                T1Client.TP1BeginningCF[6] = T1Client.TP1NonCapitalLosses[73];
                T1Client.TP1EndingCF[6] = T1Client.TP1NonCapitalLosses[75];
                T1Client.TP1BeginningCF[7] = T1Client.TP1NonCapitalLosses[130];
                T1Client.TP1EndingCF[7] = T1Client.TP1NonCapitalLosses[133];
                T1Client.TP1BeginningCF[8] = T1Client.TP1LPP[24];
                T1Client.TP1EndingCF[8] = T1Client.TP1LPP[26];
                // Index 10 combines the same field across the three TP801 groups, field 11 for the
                // beginning and field 9 for the ending.
                T1Client.TP1BeginningCF[10] = T1Client.TP_801.SumForms(11) + T1Client.TP801Fishing.SumForms(11) + T1Client.TP801Farming.SumForms(11);
                T1Client.TP1EndingCF[10] = T1Client.TP_801.SumForms(9) + T1Client.TP801Fishing.SumForms(9) + T1Client.TP801Farming.SumForms(9);
                T1Client.TP1BeginningCF[13] = T1Client.TP1ScheduleG.NCSum(new int[3] { 0, 19, 182 });
                T1Client.TP1EndingCF[13] = T1Client.TP1ScheduleG.NCSum(new int[5] { 5, 17, 20, 44, 180 });
                T1Client.TP1BeginningCF[14] = T1Client.TP7267[79];
                T1Client.TP1EndingCF[14] = T1Client.TP7267.NCSum(new int[] { 79, 130 });
                T1Client.TP1BeginningCF[15] = T1Client.TP7267[75];
                T1Client.TP1EndingCF[15] = T1Client.TP7267[18];
                T1Client.TP1BeginningCF[16] = T1Client.TP7267[20];
                // The ending value for index 16 reuses the same TP7267[20] as the beginning and
                // adds TP2321[26].
                T1Client.TP1EndingCF[16] = T1Client.TP7267[20] + T1Client.TP2321[26];
                T1Client.TP1BeginningCF[17] = T1Client.TP7266[29];
                T1Client.TP1EndingCF[17] = T1Client.TP7266.NCSum(new int[2] { 30, 31 });
                T1Client.TP1BeginningCF[24] = T1Client.TP59n[63] + T1Client.TP_80Client.SumForms(47) + T1Client.TP1FishingClient.SumForms(42) + T1Client.TP1FarmingClient.SumForms(42);
                T1Client.TP1EndingCF[24] = T1Client.TP59n[71] + T1Client.TP_80Client.SumForms(50) + T1Client.TP1FishingClient.SumForms(45) + T1Client.TP1FarmingClient.SumForms(45);
                T1Client.TP1BeginningCF[25] = T1Client.TP1Donations[36];
                T1Client.TP1EndingCF[25] = T1Client.TP1Donations[38];
                T1Client.TP1BeginningCF[40] = T1Client.TP1Donations[14];
                T1Client.TP1EndingCF[40] = T1Client.TP1Donations[19];
                T1Client.TP1BeginningCF[26] = T1Client.TP1ScheduleT[3];
                T1Client.TP1EndingCF[26] = T1Client.TP1ScheduleT[6];
                T1Client.TP1BeginningCF[32] = T1Client.TP1ScheduleM[5];
                T1Client.TP1EndingCF[32] = T1Client.TP1ScheduleM[9];
                T1Client.TP1BeginningCF[27] = T1Client.TP347.SumForms(12);
                T1Client.TP1EndingCF[27] = T1Client.TP347.SumForms(45);
                T1Client.TP1BeginningCF[28] = T1Client.TP1RPP.NCSum(new int[] { 10, 30, 22 });
                T1Client.TP1EndingCF[28] = T1Client.TP1RPP.NCSum(new int[] { 19, 39, 41 });
                T1Client.TP1BeginningCF[30] = T1Client.TP77642Table[23];
                T1Client.TP1EndingCF[30] = T1Client.TP77642Table[26];
                T1Client.TP1BeginningCF[31] = T1Client.TP1FTC.SumForms(64);
                T1Client.TP1EndingCF[31] = T1Client.TP1FTC.SumForms(94);
                T1Client.TP1BeginningCF[37] = T1Client.RL10[22];
                T1Client.TP1EndingCF[37] = T1Client.RL10[50];
                T1Client.TP1BeginningCF[38] = T1Client.TP1ScheduleN[36];
                T1Client.TP1EndingCF[38] = T1Client.TP1ScheduleN[35];
                T1Client.TP1BeginningCF[44] = T1Client.TP96532[32];
                T1Client.TP1EndingCF[44] = T1Client.TP96532.NCSum(new int[5] { 40, 43, 46, 49, 52 });
                // B[0] is 1 when the beginning or the ending sum over the 23 listed indexes is
                // non-zero, else 0; both sums zero, e.g. with no carry-forwards, give 0.
                T1Client.TP1EndingCF.B[0] = Convert.ToByte(T1Client.TP1BeginningCF.NCSum(new int[] { 3, 4, 5, 6, 7, 8, 10, 13, 14, 15, 16, 17, 24, 25, 40, 26, 32, 27, 28, 30, 31, 37, 44 }) != 0 || T1Client.TP1EndingCF.NCSum(new int[] { 3, 4, 5, 6, 7, 8, 10, 13, 14, 15, 16, 17, 24, 25, 40, 26, 32, 27, 28, 30, 31, 37, 44 }) != 0);
            }
        }
        //  Feed number of months (ushort), returns month + 6 if month < 7, month - 6 if >= 7
        public static int CalcTP1ChildTaxBenefit_GetMonthCount(ushort Month)
        {
            int CalcTP1ChildTaxBenefit_GetMonthCount;
            // Example: 3 gives 9 and 9 gives 3; 0 gives 6, and values above 12 are only reduced by
            // six, e.g. 13 gives 7.
            if (Month < 7)
            {
                CalcTP1ChildTaxBenefit_GetMonthCount = Month + 6;
            }
            else
            {
                CalcTP1ChildTaxBenefit_GetMonthCount = Month - 6;
            }
            return CalcTP1ChildTaxBenefit_GetMonthCount;
        }
        /// <summary>
        /// Returns the benefit for a number of months rounded to a whole amount, and updates
        /// MonthsLeft so a following call can continue from the months it leaves.
        /// </summary>
        public static decimal CalcTP1ChildTaxBenefit_CalcBenefit(decimal CutOffAge, decimal Age, decimal Benefit, ushort Month, ref decimal MonthsLeft)
        {
            // The month is shifted by six before use, so each comparison below works on the
            // shifted value, e.g. a passed 9 acts as 3.
            Month = (ushort)CalcTP1ChildTaxBenefit_GetMonthCount(Month);
            decimal CalcTP1ChildTaxBenefit_CalcBenefit;
            // Below the cutoff age the shifted month is not used: MonthsLeft of zero pays twelve
            // months, otherwise MonthsLeft months and MonthsLeft becomes 12 minus it.
            if (Age < CutOffAge)
            {
                if (MonthsLeft == 0)
                {
                    // MonthsLeft stays zero here, so a following call sees a full year again.
                    CalcTP1ChildTaxBenefit_CalcBenefit = Benefit * 12M;
                }
                else
                {
                    CalcTP1ChildTaxBenefit_CalcBenefit = Benefit * MonthsLeft;
                    MonthsLeft = 12M - MonthsLeft;
                }
            }
            else if (MonthsLeft == 0)
            {
                // Example: shifted month 3 with MonthsLeft 0 pays 3 times Benefit and sets
                // MonthsLeft to 9.
                CalcTP1ChildTaxBenefit_CalcBenefit = Benefit * Month;
                MonthsLeft = (12 - Month);
            }
            else if (Month < MonthsLeft)
            {
                // Example: shifted month 3 with MonthsLeft 5 pays 3 times Benefit and leaves
                // MonthsLeft at 2.
                CalcTP1ChildTaxBenefit_CalcBenefit = Benefit * Month;
                MonthsLeft = MonthsLeft - Month;
            }
            else if (Month > MonthsLeft)
            {
                // Example: shifted month 5 with MonthsLeft 3 pays 3 times Benefit and sets
                // MonthsLeft to 2, the difference.
                CalcTP1ChildTaxBenefit_CalcBenefit = Benefit * MonthsLeft;
                MonthsLeft = Month - MonthsLeft;
            }
            else
            {
                // Equal month and MonthsLeft pay that many months and reset MonthsLeft to zero.
                CalcTP1ChildTaxBenefit_CalcBenefit = Benefit * Month;
                MonthsLeft = 0;
            }
            // Convert.ToInt64 rounds to the nearest whole number with halves to even, e.g. 301.5
            // becomes 302 and 302.5 becomes 302, and throws when the product is outside the long
            // range.
            CalcTP1ChildTaxBenefit_CalcBenefit = Convert.ToInt64(CalcTP1ChildTaxBenefit_CalcBenefit);
            return CalcTP1ChildTaxBenefit_CalcBenefit;
        }
    }
}
