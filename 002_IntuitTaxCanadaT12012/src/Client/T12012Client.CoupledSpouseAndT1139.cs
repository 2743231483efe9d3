/*
 * Static helpers that carry figures between spouses' returns and between related forms.
 * LinkToDependants pushes each parent's tuition and identity data into the dependants' returns.
 * CoupledSpousePrep, CoupledSpouseNetBeforeCC, CoupledSpouseNetAfterCC and CoupledSpouseTransfers
 * fill the destination spouse's Schedule2 in stages, and each stage reads lines written by the one
 * before, so they must run in that order. TransferInfo and TransferItem copy nonzero lines into
 * display groups through a shared ref Count cursor, and each caller then sets GroupCount to the
 * final cursor. The rest compute T778, total income, T2200 copies, T1139 copies from business
 * forms and the Northern Ontario energy credit.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using Intuit.Tax.ProfileSupport.Misc;
using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.Engine;
using Intuit.Tax.Engine.Client;
using Intuit.Tax.Engine.Field;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;

using ProFileTL;
using ProFileTL.Client;
using ProFileTL.Field;
using ProFileTL.File;
using ProFileTL.Group;
using ProFileTL.Language;

namespace Intuit.Tax.Canada.T12012.Client
{
    /// <summary>
    /// Client with methods for TaxYear 2012.
    /// </summary>
    public partial class T12012Client : Intuit.Tax.Canada.T1.Client.T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder, IOnlineChanges
    {
        /// <summary>
        /// Link associated dependants to both parents.
        /// </summary>
        /// <param name="T1Client"> The primary T1 to link </param>
        /// <param name="T1Spouse"> The spouse T1 to link </param>
        /// <param name="FamilyFileList"> The file to be linked with </param>
        public static void LinkToDependants(T12012Client T1Client, T12012Client T1Spouse, IFamilyFileList FamilyFileList)
        {
            // Group rows are matched by position, so index ix names the same dependant in the
            // client's table and, when a spouse is given, in the spouse's table.
            TSingleGroup ClientGroup;
            TSingleGroup ClientTuitionV08;
            TSingleGroup SpouseTuitionV08;
            decimal TuitionTotal;
            IGPClient InScope;
            int ix;
            T12012Client DependentClient;

            // Holds the dependant returns already filled in, so a dependant listed on several rows
            // is written only once per call.
            List<IGPClient> Skip = new List<IGPClient>();

            // For each dependant...
            for (ix = 0; ix < T1Client.T1DependantTable.GroupCount; ix++)
            {
                ClientGroup = T1Client.T1DependantTable[ix];
                // The dependant's return is looked up in the family file list from two identifying
                // strings and a value on the dependant row; a null result means that dependant has
                // no return in scope.
                InScope = T1Client.GPFormSet.FindClientFromList(FamilyFileList, ClientGroup.S[0], ClientGroup.S[1], ClientGroup[1]); DependentClient = (T12012Client)InScope;

                // The dependant branch runs only for a found return that is neither parent. A row
                // that resolves to one of the parents falls to the else branch below.
                if (DependentClient != null && !ReferenceEquals(DependentClient, T1Client) && !ReferenceEquals(DependentClient, T1Spouse))
                {
                    if (Skip.IndexOf(InScope) < 0)
                    {
                        // If they are in scope, then fill out the data needed and link as a dependant.
                        ClientTuitionV08 = ClientGroup.FindLinkSingle(T1Client.T1TuitionEducationTable);

                        if (T1Spouse != null)
                        {
                            SpouseTuitionV08 = T1Spouse.T1DependantTable[ix].FindLinkSingle(T1Spouse.T1TuitionEducationTable);
                        }
                        else
                        {
                            SpouseTuitionV08 = null;
                        }

                        if (ClientTuitionV08 != null)
                        {
                            TuitionTotal = ClientTuitionV08[2];
                        }
                        else
                        {
                            TuitionTotal = 0;
                        }

                        if (SpouseTuitionV08 != null)
                        {
                            TuitionTotal += SpouseTuitionV08[2];
                        }
                        
                        DependentClient.Schedule11.AndOrRF(18, ~FieldFlags.None, FieldFlags.Overridden);
                        // A LinkedIn change mode is left alone. Any other mode is switched to
                        // Transferred | CalculatedLocked only for the duration of the write.
                        if (DependentClient.Schedule11.ChangeMode != FieldFlags.LinkedIn)
                        {
                            DependentClient.Schedule11.ChangeMode = FieldFlags.Transferred | FieldFlags.CalculatedLocked;
                        }

                        try
                        {
                            DependentClient.Schedule11[18] = TuitionTotal;
                        }
                        finally
                        {
                            if (DependentClient.Schedule11.ChangeMode != FieldFlags.LinkedIn)
                            {
                                DependentClient.Schedule11.ChangeMode = FieldFlags.Calculated;
                            }
                        }

                        DependentClient.T1Calc.B[10] = ClientGroup.B[1]; // birth month
                        // The first parent's display name is built from T1Info strings 4 and 3
                        // joined by a space, and the separate parts go into TP1CalcRelation
                        // strings 2 to 4.
                        DependentClient.TP1CalcRelation.S[0] = string.Format("{0} {1}", T1Client.T1Info.S[4], T1Client.T1Info.S[3]);
                        DependentClient.TP1CalcRelation.B[0] = T1Client.T1Info.B[23];
                        DependentClient.TP1CalcRelation.B[2] = ClientGroup.B[1];
                        DependentClient.TP1CalcRelation.S[2] = T1Client.T1Info.S[3];
                        DependentClient.TP1CalcRelation.S[3] = T1Client.T1Info.S[4];
                        DependentClient.TP1CalcRelation.S[4] = T1Client.T1Info.S[1];

                        if (T1Spouse != null)
                        {
                            DependentClient.TP1CalcRelation.S[1] = string.Format("{0} {1}", T1Spouse.T1Info.S[4], T1Spouse.T1Info.S[3]);
                            DependentClient.TP1CalcRelation.B[1] = T1Spouse.T1Info.B[23];
                            DependentClient.TP1CalcRelation.S[5] = T1Spouse.T1Info.S[3];
                            DependentClient.TP1CalcRelation.S[6] = T1Spouse.T1Info.S[4];
                            DependentClient.TP1CalcRelation.S[7] = T1Spouse.T1Info.S[1];
                        }
                        else
                        {
                            DependentClient.TP1CalcRelation.S[1] = string.Format("{0} {1}", T1Client.T1Info.S[24], T1Client.T1Info.S[23]).Trim();
                            DependentClient.TP1CalcRelation.S[5] = T1Client.T1Info.S[23];
                            DependentClient.TP1CalcRelation.S[6] = T1Client.T1Info.S[24];
                            DependentClient.TP1CalcRelation.S[7] = T1Client.T1Info.S[21];

                            // With a second name present, the second parent's byte is set opposite
                            // to the first: 2 when the first is 1, otherwise 1. With no name it is
                            // 0.
                            if (DependentClient.TP1CalcRelation.S[1] != "")
                            {
                                if (DependentClient.TP1CalcRelation.B[0] == 1)
                                {
                                    DependentClient.TP1CalcRelation.B[1] = 2;
                                }
                                else
                                {
                                    DependentClient.TP1CalcRelation.B[1] = 1;
                                }
                            }
                            else
                            {
                                DependentClient.TP1CalcRelation.B[1] = 0;
                            }
                        }

                        // Recorded only after the dependant has been fully written, so later rows
                        // that resolve to the same return are skipped.
                        Skip.Add(InScope);
                    }
                }
                else if (DependentClient != null)
                {
                    DependentClient.Schedule11.AndOrRF(18, ~(FieldFlags.Linked | FieldFlags.Overridden), FieldFlags.None);
                    DependentClient.T1Calc.B[10] = 0;
                }
            }
        }
        
        /// <summary>
        /// Sets up common data for a coupled spouse return.
        /// </summary>
        /// <param name="Source"> The primary spouse </param>
        /// <param name="Dest"> The secondary spouse </param>
        public static void CoupledSpousePrep(T12012Client Source, T12012Client Dest)
        {
            Dest.Schedule2.AndOrRFList(new int[] { 1, 2, 3, 33, 6, 9, 38, 39, 10, 21, 22, 23, 56, 57, 0, 49, 51, 64, 61, 63 }, ~FieldFlags.None, FieldFlags.Overridden);
            Dest.Schedule2.AndOrBF(0, ~FieldFlags.None, FieldFlags.Overridden);
            Dest.Schedule11.AndOrRF(17, ~FieldFlags.None, FieldFlags.Overridden);

            // Byte 0 is set to 1 and then lines are copied straight from the primary spouse's T1
            // and Schedule1. TPF1YStringLengthMax is used here as a T1 line index.
            Dest.Schedule2.B[0] = 1;
            Dest.Schedule2[1] = Source.T1[23];
            Dest.Schedule2[2] = Source.T1[24];
            Dest.Schedule2[3] = Source.T1[TPF1YStringLengthMax];
            Dest.Schedule2[6] = Source.T1[35];
            Dest.Schedule2[21] = Source.Schedule1[94];
            Dest.Schedule2[56] = Source.Schedule1[131];
            Dest.Schedule2[57] = Source.Schedule1[132];
            Dest.Schedule2[0] = Source.Schedule1[137];
            Dest.Schedule2[63] = Source.Schedule1[148];
            Dest.Schedule2[64] = Source.Schedule1[149];
            Dest.Schedule2[61] = Source.Schedule1.NCSum(new int[] { 145, 146 });
            Dest.Schedule2[22] = Source.Schedule1.NCSum(new int[] { 101, 102 });
            Dest.Schedule2[23] = Source.Schedule1[103] + Source.Schedule1[25];
            Dest.Schedule2[30] = Source.T1[5];
            Dest.Schedule2[32] = MathUtil.CDollar(Source.Schedule1[106]);
            Dest.Schedule2[34] = MathUtil.CDollar(Source.Schedule1[104]);
        }

        /// <summary>
        /// Utility method to transfer a single item to the new group as a copy.
        /// </summary>
        /// <param name="DestGroup"> The group to copy to </param>
        /// <param name="FieldCode"> The field to copy from </param>
        /// <param name="Value"> The value of the field </param>
        /// <param name="Count"> Starting point in the destination group </param>
        public static void TransferItem(TExpandingGroup DestGroup, TFieldCode FieldCode, decimal Value, ref int Count)
        {
            IGPLanguageSet Language;
            IFieldDictionaryItem DictionaryItem;

            // A zero value adds no row and leaves Count unchanged, so only nonzero lines appear in
            // the destination group.
            if (Value != 0)
            {
                Language = DestGroup.Client.GPLanguageSet;
                // The description is looked up in the client's language set and prefixed with the
                // line number. When the field code has no dictionary entry the description is left
                // empty.
                DictionaryItem = Language.FindIFieldDictionaryItem(FieldCode);

                // CheckGroup(Count) is called before row Count is indexed below.
                DestGroup.CheckGroup(Count);

                if (DictionaryItem != null)
                {
                    DestGroup[Count].S[0] = Language.GetFieldDescription(null, DictionaryItem, FieldPrefix.LineNumber, null);
                }
                else
                {
                    DestGroup[Count].S[0] = "";
                }

                // The Option flag is ORed onto both the description string and the value field of
                // the new row, keeping any flags already there.
                DestGroup[Count].SF[0] = DestGroup[Count].SF[0] | FieldFlags.Option;

                DestGroup[Count].R[0] = Value;
                DestGroup[Count].RF[0] = DestGroup[Count].RF[0] | FieldFlags.Option;

                // Worked example: Count = 3 and Value = 120 writes row 3 and leaves Count at 4;
                // Value = 0 leaves Count at 3.
                Count++;
            }
        }

        /// <summary>
        /// Transfers information from one source to another in a new group for display purposes.
        /// </summary>
        /// <param name="SourceGroup"> The group to copy from </param>
        /// <param name="DestGroup"> The group to copy to </param>
        /// <param name="Lines"> The lines to be copied </param>
        /// <param name="Count"> The starting point for copying in the destination group</param>
        public static void TransferInfo(TSingleGroup SourceGroup, TExpandingGroup DestGroup, int[] Lines, ref int Count)
        {
            // A single field code is built from the source group's ID, copy number and slip
            // number, and only its Index changes from line to line.
            TFieldCode FieldCode = new TFieldCode(SourceGroup.GroupID, SourceGroup.CopyNo, SourceGroup.SlipNo, 0, 0);
            FieldCode.GroupID = SourceGroup.GroupID;

            // GetUpperBound(0) covers every element of Lines, so an empty array transfers nothing
            // and leaves Count unchanged.
            for (int ix = 0; ix <= Lines.GetUpperBound(0); ix++)
            {
                FieldCode.Index = (short)Lines[ix];
                // Each line's value is read from the source group at the same index, and rows are
                // written in the order of the Lines array.
                TransferItem(DestGroup, FieldCode, SourceGroup[FieldCode.Index], ref Count);
            }
        }

        /// <summary>
        /// Prepares a spouse completed return for net income prior to common credits.
        /// </summary>
        /// <param name="client"> The primary spouse </param>
        /// <param name="spouse"> The secondary spouse </param>
        public static void CoupledSpouseNetBeforeCC(T12012Client client, T12012Client spouse)
        {
            // Common Credits
            int Count = 0;
            // Nonzero income lines from the primary spouse's T1 become rows of the secondary
            // spouse's Schedule2Income, starting at row 0.
            TransferInfo(client.T1, spouse.Schedule2Income, new int[] { 20, 22, 27, 28, 29, 30, 32, 33, 34, 36, 38, 40, 42, 44, 46, 363 }, ref Count); // Common Credits
            TransferItem(spouse.Schedule2Income, TGPClient.GetFieldCode(spouse.T1.GroupID, 0, 0, 35, 0), MathUtil.CFindPos(client.T1[35] - spouse.Schedule2[6]), ref Count); // Foreign Investment Deduction
            // The group size becomes the number of rows just written, so it follows the nonzero
            // lines of this pass.
            spouse.Schedule2Income.GroupCount = Count;

            // Other Deductions
            spouse.Schedule2.AndOrRFList(new int[] { 53, 55, 62 }, ~FieldFlags.None, FieldFlags.Overridden);
            spouse.Schedule2[53] = client.T1[47];
            spouse.Schedule2[55] = client.T1[49];
            spouse.Schedule2.R[62] = client.RC310.R[5];   // telephone or cellular charges
            spouse.Schedule2[7] = spouse.Schedule2.NCSum(new int[] { 6, 52, 53, 54, 55 }) + spouse.Schedule2Income.SumSlips(0);
            spouse.Schedule2[8] = spouse.Schedule2.NCSum(new int[] { 1, 2, 3, 33, 7 });

            spouse.Schedule2.AndOrRFList(new int[] { 59, 60 }, ~FieldFlags.None, FieldFlags.Overridden);
            spouse.Schedule2[59] = client.T1[116] - client.T1OtherDed[91];   // medical expenses for dependant
            spouse.Schedule2[60] = client.T1OtherDed[91];

            // The cursor is reset because each display group is filled from its own row 0.
            Count = 0;
            TransferInfo(client.T1, spouse.Schedule2Deductions1, new int[] { 103, 104, 105, 106, 108, 110, 111, 112, 113, 121, 134, 114, 115, 136 }, ref Count); // Other Deductions Info
            spouse.Schedule2Deductions1.GroupCount = Count;
            spouse.Schedule2[12] = spouse.Schedule2[8] - spouse.Schedule2Deductions1.SumSlips(0);
        }

        public static void CoupledT778(T12012Client T1Client, T12012Client T1Spouse, bool a2012FirstLoop)
        {
            T1Client.T778.AndOrBF(0, ~FieldFlags.None, FieldFlags.Option);
            T1Spouse.T778.AndOrBF(0, ~FieldFlags.None, FieldFlags.Option);

            T1Client.T778.AndOrRF(39, ~FieldFlags.None, FieldFlags.Overridden);
            T1Spouse.T778.AndOrRF(39, ~FieldFlags.None, FieldFlags.Overridden);

            T778PartA(T1Client, a2012FirstLoop);
            T778PartA(T1Spouse, a2012FirstLoop);

            if (T1Client.T1Calc[2] > T1Spouse.T1Calc[2])
            {
                T1Client.T778.B[0] = 2;
                T1Spouse.T778.B[0] = 1;

                // In both branches the return passed true is processed before the one passed
                // false. Example: client 30000 and spouse 20000 runs the client with true first.
                T778PartBCD(T1Client, true);
                T778PartBCD(T1Spouse, false);
            }
            else
            {
                T1Client.T778.B[0] = 1;
                T1Spouse.T778.B[0] = 2;

                T778PartBCD(T1Spouse, true);
                T778PartBCD(T1Client, false);
            }
        }

        /// <summary>
        /// Prepares a spouse return for net income after common credits.
        /// </summary>
        /// <param name="Source"> The current spouse </param>
        /// <param name="Dest"> The secondary spouse </param>
        public static void CoupledSpouseNetAfterCC(T12012Client Source, T12012Client Dest)
        {
            Dest.Schedule2[39] = Dest.UCCB[2];
            Dest.Schedule2[10] = Source.T1[107]; // CPP/QPP contributions
            Dest.Schedule2[9] = Source.T1[119]; // UI premiums to EI
            Dest.Schedule2[11] = Dest.Schedule2.NCSum(new int[] { 10, 9, 38, 39, 59, 60 }) + Dest.Schedule2Deductions1.SumSlips(0);
            Dest.Schedule2[13] = MathUtil.CFindPos(Dest.Schedule2[8] - Dest.Schedule2[11]); // difference
            Dest.Schedule2[15] = Dest.Schedule2[13];

            Dest.T1Info.AndOrRF(2, ~FieldFlags.None, FieldFlags.Overridden);
            Dest.T1Info[2] = Dest.Schedule2[13]; // non-refundable tax credits
            Dest.T1Info.AndOrBF(7, ~FieldFlags.None, FieldFlags.Overridden);

            Dest.T1.AndOrBF(4, ~FieldFlags.None, FieldFlags.Overridden);
            StructUtil.Assign2Bytes(Dest.T1Info, 7, Dest.T1, 4, Convert.ToByte(Source.T1.NCCount(new int[] { 37, 39, 41, 43, 45 }) > 0));
            // TP1 byte 7 mirrors T1Info byte 7, so it must follow the assignment above.
            Dest.TP1.B[7] = Dest.T1Info.B[7];
        }

        /// <summary>
        /// Carries out various transfers of data between the primary and the secondary spouses. 
        /// Common practice after net income after common credits for coupled spouse.
        /// </summary>
        /// <param name="Source"> The primary spouse </param>
        /// <param name="Dest"> The secondary spouse </param>
        /// <param name="LossesToApply"> The ammount of loss to apply </param>
        /// <returns> The resulting Losses </returns>
        public static decimal CoupledSpouseTransfers(T12012Client Source, T12012Client Dest, ref decimal LossesToApply)
        {
            // additional deductions
            Dest.Schedule2[16] = Source.T1[125]; // child care expense
            // A fresh cursor fills Deductions2 from row 0, independent of the groups filled in
            // earlier stages.
            int Count = 0;
            TransferInfo(Source.T1, Dest.Schedule2Deductions2, new int[] { 122, 123, 124, 126, 127, 128, 129, 130, 131 }, ref Count); // Additional Deductions Info
            Dest.Schedule2Deductions2.GroupCount = Count;

            Dest.Schedule2[19] = Dest.Schedule2[16] + Dest.Schedule2Deductions2.SumSlips(0);
            StructUtil.Assign2Values(Dest.Schedule2, 20, Dest.Schedule2, 36, Dest.Schedule2[15] - Dest.Schedule2[19]);

            // net income after deductions and losses
            Dest.Schedule2[5] = Source.Schedule11[8];
            StructUtil.Assign2Values(Dest.Schedule2, 24, Dest.Schedule2, 17, Dest.Schedule2.Sum(21, 23) + Dest.Schedule2.NCSum(new int[] { 5, 51, 56, 57, 0, 61, 49, 63, 64 }));
            Dest.Schedule2[25] = MathUtil.CDollar(MathUtil.CFindPos(Dest.Schedule2[20] - Dest.Schedule2[24]));
            Dest.Schedule2[18] = MathUtil.CFindPos(Dest.Schedule2[36] - Dest.Schedule2[17]);

            // apply non-capital losses of other years
            StructUtil.Assign2Values(Dest.Schedule2, 50, Source.Schedule11, 17, MathUtil.CFindMin(LossesToApply, Source.Schedule11[25]));
            Dest.Schedule2[35] = Dest.Schedule2.NCSum(new int[] { 31, 32, 34, 50, 4 });

            // Part B - Basic Personal Amount
            return MathUtil.CDollar(MathUtil.CFindPos(Dest.Schedule2[35] - Dest.Schedule2[18]) * Dest.T1Calc[4] / TaxConstants.DaysInYear);
        }

        /// <summary>
        /// Totals income from all the various sources.
        /// </summary>
        /// <param name="T1Client"> The client to calc for </param>
        public static void TotalIncome(T12012Client T1Client)
        {
            T1Client.T1[50] = T1Client.T1.Sum(47, 49);
            StructUtil.AssignValues(new StructUtil.TValueRef[]
            { 
                StructUtil.ValueRef(T1Client.T1, 51), 
                StructUtil.ValueRef(T1Client.T1, 100)
            }, T1Client.T1.NCSum(new int[] 
            {
                20, 22, 23, 24, TPF1YStringLengthMax, 19, 27, 28, 29, 30, 32, 33, 34, 35, 36, 38, 40, 42, 44, 46, 47, 48, 49, 52, 363
            }));
        }

        /// <summary>
        /// Calculates T2200 variables.
        /// </summary>
        /// <param name="T1Client"> The client to calc for </param>
        public static void CalcT2200(T12012Client T1Client)
        {
            // Each T2200 copy is processed on its own and audits carry the copy index ix.
            for (int ix = 0; ix <= T1Client.T2200.CopyCount - 1; ix++)
            {
                TSingleGroup T2200 = T1Client.T2200[ix];

                // A from-date or to-date read through PeekR as 0 is replaced with the start or end
                // of the tax year before the checks below.
                if (T2200.PeekR(10) == 0)
                {
                    T2200[10] = TaxConstants.StartOfTaxYear;
                }

                if (T2200.PeekR(11) == 0)
                {
                    T2200[11] = TaxConstants.EndOfTaxYear;
                }

                // Period audits apply only when byte 2 is 1 or 2. A zero date gives the
                // incomplete-period audit; otherwise a date outside the tax year gives the
                // invalid-period audit.
                if (IsByteInArray(T2200.B[2], new byte[] { 1, 2 }))
                {
                    if (T2200[10] == 0 || T2200[11] == 0)
                    {
                        T1Client.AddAudit(T12012Main.adIncompleteT2200Period, ix, 0);
                    }
                    else if (T2200[10] < TaxConstants.StartOfTaxYear || T2200[10] > TaxConstants.EndOfTaxYear || T2200[11] < TaxConstants.StartOfTaxYear || T2200[11] > TaxConstants.EndOfTaxYear)
                    {
                        T1Client.AddAudit(T12012Main.adInvalidT2200Period, ix, 0);
                    }
                }

                T2200.S[1] = T1Client.T1.S[2];
                T2200.S[2] = T1Client.T1.S[1];
                T2200.S[3] = T1Client.T1.S[10];
                T2200[13] = TaxConstants.TaxYear;
                // The address line joins T1Calc string 8 and T1Info strings 8, 9 and formatted 10
                // with spaces and a comma, then passes the result through StrNormalize.
                T2200.S[4] = StrUtil.StrNormalize(T1Client.T1Calc.S[8] + " " + T1Client.T1Info.S[8] + ", " + T1Client.T1Info.S[9] + " " + T1Client.T1Info.FormatS[(short)10]);
                T2200[28] = T1Client.T1Info[7];
                // Byte 0 is 1 when any of bytes 1 to 15 equals 1. Example: only byte 7 = 1 gives
                // 1, and every byte at 0 or 2 gives 0.
                T2200.B[0] = Convert.ToByte(T2200.B[1] == 1 || T2200.B[2] == 1 || T2200.B[3] == 1 || T2200.B[4] == 1 || T2200.B[5] == 1 || T2200.B[6] == 1 || T2200.B[7] == 1 || T2200.B[8] == 1 || T2200.B[9] == 1 || T2200.B[10] == 1 || T2200.B[11] == 1 || T2200.B[12] == 1 || T2200.B[13] == 1 || T2200.B[14] == 1 || T2200.B[15] == 1);
            }
        }

        /// <summary>
        /// Utility function to swap the choice of a field based on the value of that 
        /// field in a given spouse group.
        /// </summary>
        /// <param name="ClientGroup"> The primary client group </param>
        /// <param name="SpouseGroup"> The spouse client group </param>
        /// <param name="index"> The field index to check </param>
        /// <param name="yes"> The byte value that means yes </param>
        /// <param name="no"> The byte value that means no </param>
        public static void SwapYesNoFields(TSingleGroup ClientGroup, TSingleGroup SpouseGroup, int index, byte yes, byte no)
        {
            // Whichever side is calculated is set from the other side. If the spouse field carries
            // Calculated or CalculatedLocked, the spouse is set from the client; otherwise the
            // client is set from the spouse. Any value other than yes, including 0, maps to yes:
            // with yes=1 and no=2, a 0 on one side sets the other to 1.
            if ((SpouseGroup.BF[index] & (FieldFlags.CalculatedLocked | FieldFlags.Calculated)) != 0)
            {
                if (ClientGroup.B[index] == yes)
                {
                    SpouseGroup.SetBDirect(index, no);
                }
                else
                {
                    SpouseGroup.SetBDirect(index, yes);
                }
            }
            else
            {
                if (SpouseGroup.B[index] == yes)
                {
                    ClientGroup.SetBDirect(index, no);
                }
                else
                {
                    ClientGroup.SetBDirect(index, yes);
                }
            }
        }

        /// <summary>
        /// Calculates tution carryforwards.
        /// </summary>
        /// <param name="client"> The client to calc for </param>
        public static void FinishS11TuitionCarryforwardAmount(T12012Client client)
        {
            client.Schedule11[15] = client.Schedule11.Sum(17, 18);
            client.Schedule11[16] = MathUtil.CFindPos(client.Schedule11[9] - client.Schedule11[15]); // Tuition credits carryforward
        }

        /// <summary>
        /// Walks the T2125, T1164, T2042 and T2121 copies in turn and fills each linked T1139 copy
        /// from its business form. Each form type passes its own field indices for business name,
        /// business number and SIN.
        /// </summary>
        public static void CalcAllT1139(T12012Client client)
        {
            TSingleGroup firstClient; TSingleGroup first; TSingleGroup linkedClient;

            for (int ix = 0; ix < client.T2125.CopyCount; ix++)
            {
                first = client.T2125[ix];
                // A shared copy, byte 1 = 2, finds its linked copy of the same form, and that
                // copy's CopyNo picks the matching client group, used as the stub. Any other value
                // leaves the stub null.
                if (first.B[1] == 2) // shared
                {
                    linkedClient = first.FindLinkSingle(client.T2125);
                    firstClient = client.T2125Client[(int)linkedClient.CopyNo];
                }
                else
                {
                    firstClient = null;
                }
                // Copies with no linked T1139 are skipped entirely.
                TSingleGroup T1139 = first.FindLinkSingle(client.T1139);
                if (T1139 != null)
                {
                    CalcAllT1139_CalcT1139FromBusiness(client, first, client.T2125Client[ix], firstClient, T1139, 3, 12, 2);
                }
            }

            for (int ix = 0; ix < client.T1164.CopyCount; ix++)
            {
                first = client.T1164[ix];
                if (first.B[1] == 2) // shared
                {
                    linkedClient = first.FindLinkSingle(client.T1164);
                    firstClient = client.T1164Client[(int)linkedClient.CopyNo];
                }
                else
                {
                    firstClient = null;
                }
                TSingleGroup T1139 = first.FindLinkSingle(client.T1139);
                if (T1139 != null)
                {
                    // T1164 copies pass name index 1, number 2 and SIN 4, with the SIN read from
                    // the T1163 copy at the same position.
                    CalcAllT1139_CalcT1139FromBusiness(client, first, client.T1164Client[ix], firstClient, T1139, 1, 2, 4, client.T1163[ix]); 
                }
            }

            for (int ix = 0; ix < client.T2042.CopyCount; ix++)
            {
                first = client.T2042[ix];
                if (first.B[1] == 2) // shared
                {
                    linkedClient = first.FindLinkSingle(client.T2042);
                    firstClient = client.T2042Client[(int)linkedClient.CopyNo];
                }
                else
                {
                    firstClient = null;
                }
                TSingleGroup T1139 = first.FindLinkSingle(client.T1139);
                if (T1139 != null)
                {
                    // T2042 uses business number index 14, while T2125 and T2121 use 12.
                    CalcAllT1139_CalcT1139FromBusiness(client, first, client.T2042Client[ix], firstClient, T1139, 3, 14, 2);
                }
            }

            for (int ix = 0; ix < client.T2121.CopyCount; ix++)
            {
                first = client.T2121[ix];
                if (first.B[1] == 2) // shared
                {
                    linkedClient = first.FindLinkSingle(client.T2121);
                    firstClient = client.T2121Client[(int)linkedClient.CopyNo];
                }
                else
                {
                    firstClient = null;
                }
                TSingleGroup T1139 = first.FindLinkSingle(client.T1139);
                if (T1139 != null)
                {
                    CalcAllT1139_CalcT1139FromBusiness(client, first, client.T2121Client[ix], firstClient, T1139, 3, 12, 2);
                }
            }
        }

        public static void CalcAllT1139_CalcT1139FromBusiness(T12012Client client, TSingleGroup first, TSingleGroup firstClient, TSingleGroup stubClient, TSingleGroup T1139, int businessNameIndex, int businessNumberIndex, int SINNumberIndex)
        {
            // Passes a null T1163 group, so the SIN is read from the business form's own client
            // group.
            CalcAllT1139_CalcT1139FromBusiness(client, first, firstClient, stubClient, T1139, businessNameIndex, businessNumberIndex, SINNumberIndex, null);
        }

        public static void CalcAllT1139_CalcT1139FromBusiness(T12012Client client, TSingleGroup first, TSingleGroup firstClient, TSingleGroup stubClient, TSingleGroup T1139, int businessNameIndex, int businessNumberIndex, 
            int SINNumberIndex, TSingleGroup AT1163)
        {
            // The listed T1139 reals and strings 1 to 3 are marked overridden, so the copied name,
            // number and SIN are written as fixed values.
            T1139.OverrideReals(new int[] { 0, 1, 4, 12, 20, 21, 24, 33 });
            T1139.AndOrSF(3, ~FieldFlags.None, FieldFlags.Overridden);
            T1139.S[3] = first.S[businessNameIndex];
            T1139.AndOrSF(2, ~FieldFlags.None, FieldFlags.Overridden);
            T1139.S[2] = first.S[businessNumberIndex];
            T1139.AndOrSF(1, ~FieldFlags.None, FieldFlags.Overridden);
            if (AT1163 == null)
            {
                T1139.S[1] = firstClient.S[SINNumberIndex];
            }
            else
            {
                T1139.S[1] = AT1163.S[SINNumberIndex];
            }

            T1139.AndOrRFList(new int[] { 0, 1 }, ~FieldFlags.None, FieldFlags.Overridden);

            if (first.B[1] != 1)
            {
                if (stubClient != null)
                {
                    T1139[0] = firstClient[15];
                    T1139[1] = stubClient[15];
                }
                else
                {
                    T1139[0] = 0;
                    T1139[1] = firstClient[15];
                }
            }
            else
            {
                T1139.ClearReals(new int[] { 0, 1 });
            }
            
            CalcAllT1139_CalcT1139Common(client, T1139);
            CalcAllT1139_DoT1139Choice(first, stubClient, T1139);
        }

        public static void CalcAllT1139_CalcT1139Common(T12012Client client, TSingleGroup T1139)
        {
            // A T1139 without links raises an audit, but the totals below are still computed.
            if (T1139.Links == null)
            {
                client.AddAudit2(T12012Main.adInvalidT1139, T1139, OFDType.None, 0);
            }

            T1139[3] = T1139.Sum(0, 1);
            T1139[46] = T1139[3] - T1139[4];
            T1139[23] = T1139.Sum(20, 21);
            T1139[25] = T1139[23] - T1139[24];
            T1139[39] = client.T1Info[7];
            T1139.B[1] = Convert.ToByte(T1139.NCCount(new int[] { 4, 21, 24 }) > 0);
        }

        public static void CalcAllT1139_DoT1139Choice(TSingleGroup first, TSingleGroup stub, TSingleGroup T1139)
        {
            // A business form whose byte 1 is not 1 sets the T1139 choice byte 0 to 2 with a stub
            // or 0 without one.
            if (first.B[1] != 1)
            {
                if (stub != null)
                {
                    T1139.B[0] = 2;
                }
                else
                {
                    T1139.B[0] = 0;
                }
            }
            else
            {
                if (T1139[24] == 0 && T1139[25] != 0)
                {
                    T1139.B[0] = 1;
                }
                else
                {
                    T1139.B[0] = 0;
                }
            }
        }

        /// <summary>
        /// Northern Ontario Energy Credit
        /// </summary>
        public static void CalcNorthernONEnergyCredit(T12012Client T1Client, bool marriedCommonLaw, bool preBankruptcy)
        {
            bool widowed = T1Client.ONBEN.B[2] == 1;
            bool over18yrs = MathUtil.FindAge(new TDateTime(TaxYearConstants.NextYearTaxConstants.TaxYear, 7, 1), T1Client.T1Info[3], 0) >= 18;
            bool married = marriedCommonLaw || widowed;
            bool widowedDivSep = married || IsONBENWidowedDivorcedSeparated(T1Client);
            bool onEnergyMethodECR = T1Client.ONEnergyCredit.B[1] == 1 && (T1Client.ON479[6] + T1Client.ON479[8] + T1Client.ONBEN[3] + T1Client.ONBEN[4] > 0) && T1Client.T1Info[4] == 0;
            // The non-short-circuit | on two bools gives the same result as ||, since both sides
            // are plain values.
            bool onlyForResidentsOver18 = (over18yrs | married) && onEnergyMethodECR;

            if (preBankruptcy == false)
            {
                if (!((over18yrs | widowedDivSep) && onEnergyMethodECR))
                {
                    T1Client.ONNorthernEnergyCredit[0] = 0;
                }
                else
                {
                    if (widowedDivSep && onEnergyMethodECR)
                    {
                        T1Client.ONNorthernEnergyCredit[0] = TaxConstants.ONNorthernEnergyCreditMarriedDep;
                    }
                    else
                    {
                        T1Client.ONNorthernEnergyCredit[0] = TaxConstants.ONNorthernEnergyCreditSingle;
                    }
                }

                if (onlyForResidentsOver18)
                {
                    T1Client.ONNorthernEnergyCredit[1] = T1Client.GST[17];
                }
                else
                {
                    T1Client.ONNorthernEnergyCredit[1] = 0;
                }

                if ((marriedCommonLaw || widowed))
                {
                    T1Client.ONNorthernEnergyCredit[2] = TaxConstants.ONNorthernEnergyDeductionMarriedDep;
                }
                else
                {
                    T1Client.ONNorthernEnergyCredit[2] = TaxConstants.ONNorthernEnergyDeductionSingle;
                }

                T1Client.ONNorthernEnergyCredit[3] = MathUtil.CFindPos(T1Client.ONNorthernEnergyCredit[1] - T1Client.ONNorthernEnergyCredit[2]);
                T1Client.ONNorthernEnergyCredit[4] = T1Client.ONNorthernEnergyCredit[3] * 0.01m;
                T1Client.ONNorthernEnergyCredit[5] = MathUtil.CFindPos(T1Client.ONNorthernEnergyCredit[0] - T1Client.ONNorthernEnergyCredit[4]);
            }
            else
            {
                T1Client.ONNorthernEnergyCredit.ClearReals(new int[] { 0, 1, 2, 3, 4, 5 });
            }
        }
    }
}
