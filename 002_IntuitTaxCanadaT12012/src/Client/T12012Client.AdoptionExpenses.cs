/*
 * Works out the adoption-expense credit for a client, or for a client and spouse sharing one
 * claim, and the amount that feeds a deduction line before child care. The adoption method chooses
 * which return leads, keeps the expense rows of both returns aligned and shared, splits the claim
 * by percentage and posts the results to each return's schedules. The deduction method fills one
 * form's lines from RSP and RIF summaries, works out each foreign-tax statement copy, and totals
 * the other-deductions group into the main return and a net calculation field. Both methods are
 * static and write straight into the field groups of the client objects they receive.
 */
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T12012.Misc;

using Intuit.Tax.Engine;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;

using Intuit.Tax.ProfileSupport.Province;
using Intuit.Tax.ProfileSupport.Util;

using ProFileTL.Client;
using ProFileTL.Field;
using ProFileTL.Group;

using System;
using System.Collections.Generic;

namespace Intuit.Tax.Canada.T12012.Client
{
    public partial class T12012Client : T1Client, IClientT1013Batch, IGPClient4, IGPClientTP1XMLBuilder, IOnlineChanges
    {
        /// <summary>
        /// T1Spouse may be null, and then only T1Client is worked out. Recurse only decides whether
        /// debug is switched back on after the split percentages are written.
        /// </summary>
        public static void CalcAdoptionExpenses(T12012Client T1Client, T12012Client T1Spouse, bool Recurse)
        {
            T12012Client T1Main, T1Sub;
            // The spouse leads only when one of its credit groups carries the PreFilled flag in
            // its Changes. Otherwise the client leads and the spouse, if any, follows.
            if (T1Spouse != null && (((T1Spouse.T1OtherCredits.Changes | T1Spouse.T1OtherCreditsAdoptionExpenses.Changes |
                T1Spouse.ABCredits.Changes | T1Spouse.BCCredits.Changes | T1Spouse.MBCredits.Changes | T1Spouse.ONCredits.Changes | T1Spouse.NFCredits.Changes | T1Spouse.YTCredits.Changes) & FieldFlags.PreFilled) != FieldFlags.None))
            {
                T1Main = T1Spouse;
                T1Sub = T1Client;
            }
            else
            {
                T1Main = T1Client;
                T1Sub = T1Spouse;
            }
            //Delete out the blank and 0 pre-filled lines
            for (int i3 = T1Main.T1OtherCreditsAdoptionExpenses.GroupCount - 1; i3 >= 0; i3--)
            {
                // A row is removed only when its first field is flagged PreFilled and its text is
                // empty. The loop runs from the last row down so a deletion does not shift rows
                // that are still to be checked.
                if ((T1Main.T1OtherCreditsAdoptionExpenses[i3].SF[0] & FieldFlags.PreFilled) == FieldFlags.PreFilled &&
                    T1Main.T1OtherCreditsAdoptionExpenses[i3].S[0] == "")
                {
                    T1Main.T1OtherCreditsAdoptionExpenses.DeleteGroup(i3);
                    if (null != T1Sub)
                    {
                        // The same index is deleted on the other return, so row i still matches
                        // row i on both sides before the groups are shared below.
                        T1Sub.T1OtherCreditsAdoptionExpenses.DeleteGroup(i3);
                    }
                }
            }
            // The lead return always gets a trailing blank entry row. This is why AdoptionCount
            // below subtracts one from GroupCount.
            T1Main.T1OtherCreditsAdoptionExpenses.AddBlankLine(new int[] { }, new int[] { 0 }, new int[] { });
            if (null != T1Sub)
            {
                // Debug is turned off while the follower's percentages are overwritten from the
                // lead's. It is turned back on only when Recurse is true.
                CalcDebug.SetDebug(T1Main, T1Sub, false);

                // The follower's federal share is what remains of 100 after the lead's share, so a
                // lead share of 60 leaves 40 and a lead share of 0 leaves 100.
                T1Sub.T1OtherCredits[79] = MathUtil.CFindMin(100 - T1Main.T1OtherCredits[79], 100);
                // The provincial share is split the same way, using the lead return's province. A
                // province with no case here gets no split.
                switch ((T1Province)T1Main.T1Info.B[11])
                {
                    case T1Province.AB:
                        T1Sub.ABCredits[101] = MathUtil.CFindMin(100 - T1Main.ABCredits[101], 100);
                        break;
                    case T1Province.BC:
                        T1Sub.BCCredits[101] = MathUtil.CFindMin(100 - T1Main.BCCredits[101], 100);
                        break;
                    case T1Province.MB:
                        T1Sub.MBCredits[101] = MathUtil.CFindMin(100 - T1Main.MBCredits[101], 100);
                        break;
                    case T1Province.ON:
                        T1Sub.ONCredits[101] = MathUtil.CFindMin(100 - T1Main.ONCredits[101], 100);
                        break;
                    case T1Province.NF:
                        T1Sub.NFCredits[101] = MathUtil.CFindMin(100 - T1Main.NFCredits[101], 100);
                        break;
                    case T1Province.YT:
                        T1Sub.YTCredits[101] = MathUtil.CFindMin(100 - T1Main.YTCredits[101], 100);
                        break;
                }
                if (Recurse)
                {
                    CalcDebug.SetDebug(T1Main, T1Sub, true);
                }
                // With the shares fixed, the expense rows and the amount fields 70–77 and 92 are
                // shared, so both returns' sums below use the same figures.
                StructUtil.Share2ExpandingGroups(T1Main.T1OtherCreditsAdoptionExpenses, T1Sub.T1OtherCreditsAdoptionExpenses, new int[] { }, new int[] { 0 }, new int[] { });
                StructUtil.Share2Values(T1Main.T1OtherCredits, 70, T1Sub.T1OtherCredits, 70);
                StructUtil.Share2Values(T1Main.T1OtherCredits, 71, T1Sub.T1OtherCredits, 71);
                StructUtil.Share2Values(T1Main.T1OtherCredits, 72, T1Sub.T1OtherCredits, 72);
                StructUtil.Share2Values(T1Main.T1OtherCredits, 73, T1Sub.T1OtherCredits, 73);
                StructUtil.Share2Values(T1Main.T1OtherCredits, 74, T1Sub.T1OtherCredits, 74);
                StructUtil.Share2Values(T1Main.T1OtherCredits, 75, T1Sub.T1OtherCredits, 75);
                StructUtil.Share2Values(T1Main.T1OtherCredits, 76, T1Sub.T1OtherCredits, 76);
                StructUtil.Share2Values(T1Main.T1OtherCredits, 77, T1Sub.T1OtherCredits, 77);
                StructUtil.Share2Values(T1Main.T1OtherCredits, 92, T1Sub.T1OtherCredits, 92);
            }

            //Set Federal Claim
            int AdoptionCount = MathUtil.IFindMax(T1Main.T1OtherCreditsAdoptionExpenses.GroupCount - 1, 0);
            // AdoptionCount leaves out the trailing blank row and never goes below zero. With two
            // entries plus the blank, it is 2. The claim in field 78 is the per-adoption limit
            // times that count, held to the sum of the amount fields.
            T1Main.T1OtherCredits[78] = MathUtil.CFindMin(TaxConstants.FederalAdoption * AdoptionCount, T1Main.T1OtherCredits.NCSum(new int[] { 70, 71, 72, 73, 74, 75, 76, 77, 92 }));
            // Field 80 is field 78 scaled by the percentage in field 79. For example, 10000 at 60
            // gives 6000. CSafeDivide is used for the division by 100.
            T1Main.T1OtherCredits[80] = MathUtil.CDollar(T1Main.T1OtherCredits[78] * MathUtil.CSafeDivide(T1Main.T1OtherCredits[79], 100));
            //Set Provincial Claim
            switch ((T1Province)T1Main.T1Info.B[11])
            {
                // Each listed province uses its own per-adoption constant in field 100 and its own
                // percentage field 101 to get field 102. Provinces not listed, YT among them, keep
                // whatever these fields already held.
                case T1Province.AB:
                    T1Main.ABCredits[100] = MathUtil.CFindMin(TaxConstants.ABAdoption * AdoptionCount, T1Main.T1OtherCredits.NCSum(new int[] { 70, 71, 72, 73, 74, 75, 76, 77, 92 }));
                    T1Main.ABCredits[102] = MathUtil.CDollar(T1Main.ABCredits[100] * MathUtil.CSafeDivide(T1Main.ABCredits[101], 100));
                    break;
                case T1Province.BC:
                    T1Main.BCCredits[100] = MathUtil.CFindMin(TaxConstants.BCAdoption * AdoptionCount, T1Main.T1OtherCredits.NCSum(new int[] { 70, 71, 72, 73, 74, 75, 76, 77, 92 }));
                    T1Main.BCCredits[102] = MathUtil.CDollar(T1Main.BCCredits[100] * MathUtil.CSafeDivide(T1Main.BCCredits[101], 100));
                    break;
                case T1Province.MB:
                    T1Main.MBCredits[100] = MathUtil.CFindMin(TaxConstants.MBAdoption * AdoptionCount, T1Main.T1OtherCredits.NCSum(new int[] { 70, 71, 72, 73, 74, 75, 76, 77, 92 }));
                    T1Main.MBCredits[102] = MathUtil.CDollar(T1Main.MBCredits[100] * MathUtil.CSafeDivide(T1Main.MBCredits[101], 100));
                    break;
                case T1Province.ON:
                    T1Main.ONCredits[100] = MathUtil.CFindMin(TaxConstants.ONAdoption * AdoptionCount, T1Main.T1OtherCredits.NCSum(new int[] { 70, 71, 72, 73, 74, 75, 76, 77, 92 }));
                    T1Main.ONCredits[102] = MathUtil.CDollar(T1Main.ONCredits[100] * MathUtil.CSafeDivide(T1Main.ONCredits[101], 100));
                    break;
                case T1Province.NF:
                    T1Main.NFCredits[100] = MathUtil.CFindMin(TaxConstants.NFAdoption * AdoptionCount, T1Main.T1OtherCredits.NCSum(new int[] { 70, 71, 72, 73, 74, 75, 76, 77, 92 }));
                    T1Main.NFCredits[102] = MathUtil.CDollar(T1Main.NFCredits[100] * MathUtil.CSafeDivide(T1Main.NFCredits[101], 100));
                    break;
            }

            // Field 81 is the part of the claim left after field 80, floored at zero. With 10000
            // and 6000 it is 4000. It is set for the lead whatever its residence.
            T1Main.T1OtherCredits[81] = MathUtil.CFindPos(T1Main.T1OtherCredits[78] - T1Main.T1OtherCredits[80]);
            // The list holds just one residence status, so the check below passes only for that
            // status.
            List<TT1Residence> nonResidents = new List<TT1Residence>();
            nonResidents.Add(TT1Residence.Non_resident_entire_year);
            // Only when the residence field B[28] matches the list does the provincial field 103
            // get the floored remainder of field 100 minus field 102.
            if (nonResidents.Contains((TT1Residence)T1Main.T1Info.B[28]))
            {
                switch ((T1Province)T1Main.T1Info.B[11])
                {
                    case T1Province.AB:
                        T1Main.ABCredits[103] = MathUtil.CFindPos(T1Main.ABCredits[100] - T1Main.ABCredits[102]);
                        break;
                    case T1Province.BC:
                        T1Main.BCCredits[103] = MathUtil.CFindPos(T1Main.BCCredits[100] - T1Main.BCCredits[102]);
                        break;
                    case T1Province.MB:
                        T1Main.MBCredits[103] = MathUtil.CFindPos(T1Main.MBCredits[100] - T1Main.MBCredits[102]);
                        break;
                    case T1Province.ON:
                        T1Main.ONCredits[103] = MathUtil.CFindPos(T1Main.ONCredits[100] - T1Main.ONCredits[102]);
                        break;
                    case T1Province.NF:
                        T1Main.NFCredits[103] = MathUtil.CFindPos(T1Main.NFCredits[100] - T1Main.NFCredits[102]);
                        break;
                }
            }
            else
            {
                // For any other residence, the lead's provincial remainder is cleared to zero.
                switch ((T1Province)T1Main.T1Info.B[11])
                {
                    case T1Province.AB:
                        T1Main.ABCredits[103] = 0;
                        break;
                    case T1Province.BC:
                        T1Main.BCCredits[103] = 0;
                        break;
                    case T1Province.MB:
                        T1Main.MBCredits[103] = 0;
                        break;
                    case T1Province.ON:
                        T1Main.ONCredits[103] = 0;
                        break;
                    case T1Province.NF:
                        T1Main.NFCredits[103] = 0;
                        break;
                }
            }


            // The lead's federal remainder is posted to Schedule 1 field 130, which the
            // cross-posting at the end reads.
            T1Main.Schedule1[130] = T1Main.T1OtherCredits[81];


            // The follower's claim uses the lead's AdoptionCount, since the rows are shared, but
            // its own percentage and its own province field.
            if (null != T1Sub)
            {
                //Set Federal Claim
                T1Sub.T1OtherCredits[78] = MathUtil.CFindMin(TaxConstants.FederalAdoption * AdoptionCount, T1Sub.T1OtherCredits.NCSum(new int[] { 70, 71, 72, 73, 74, 75, 76, 77, 92 }));
                T1Sub.T1OtherCredits[80] = MathUtil.CDollar(T1Sub.T1OtherCredits[78] * MathUtil.CSafeDivide(T1Sub.T1OtherCredits[79], 100));
                //Set Provincial Claim
                switch ((T1Province)T1Sub.T1Info.B[11])
                {
                    case T1Province.AB:
                        T1Sub.ABCredits[100] = MathUtil.CFindMin(TaxConstants.ABAdoption * AdoptionCount, T1Sub.T1OtherCredits.NCSum(new int[] { 70, 71, 72, 73, 74, 75, 76, 77, 92 }));
                        T1Sub.ABCredits[102] = MathUtil.CDollar(T1Sub.ABCredits[100] * MathUtil.CSafeDivide(T1Sub.ABCredits[101], 100));
                        break;
                    case T1Province.BC:
                        T1Sub.BCCredits[100] = MathUtil.CFindMin(TaxConstants.BCAdoption * AdoptionCount, T1Sub.T1OtherCredits.NCSum(new int[] { 70, 71, 72, 73, 74, 75, 76, 77, 92 }));
                        T1Sub.BCCredits[102] = MathUtil.CDollar(T1Sub.BCCredits[100] * MathUtil.CSafeDivide(T1Sub.BCCredits[101], 100));
                        break;
                    case T1Province.MB:
                        T1Sub.MBCredits[100] = MathUtil.CFindMin(TaxConstants.MBAdoption * AdoptionCount, T1Sub.T1OtherCredits.NCSum(new int[] { 70, 71, 72, 73, 74, 75, 76, 77, 92 }));
                        T1Sub.MBCredits[102] = MathUtil.CDollar(T1Sub.MBCredits[100] * MathUtil.CSafeDivide(T1Sub.MBCredits[101], 100));
                        break;
                    case T1Province.ON:
                        T1Sub.ONCredits[100] = MathUtil.CFindMin(TaxConstants.ONAdoption * AdoptionCount, T1Sub.T1OtherCredits.NCSum(new int[] { 70, 71, 72, 73, 74, 75, 76, 77, 92 }));
                        T1Sub.ONCredits[102] = MathUtil.CDollar(T1Sub.ONCredits[100] * MathUtil.CSafeDivide(T1Sub.ONCredits[101], 100));
                        break;
                    case T1Province.NF:
                        T1Sub.NFCredits[100] = MathUtil.CFindMin(TaxConstants.NFAdoption * AdoptionCount, T1Sub.T1OtherCredits.NCSum(new int[] { 70, 71, 72, 73, 74, 75, 76, 77, 92 }));
                        T1Sub.NFCredits[102] = MathUtil.CDollar(T1Sub.NFCredits[100] * MathUtil.CSafeDivide(T1Sub.NFCredits[101], 100));
                        break;
                }

                // Same remainder rule as for the lead, worked out from the follower's own fields
                // 78 and 80.
                T1Sub.T1OtherCredits[81] = MathUtil.CFindPos(T1Sub.T1OtherCredits[78] - T1Sub.T1OtherCredits[80]);
                if (nonResidents.Contains((TT1Residence)T1Sub.T1Info.B[28]))
                {
                    switch ((T1Province)T1Sub.T1Info.B[11])
                    {
                        case T1Province.AB:
                            T1Sub.ABCredits[103] = MathUtil.CFindPos(T1Sub.ABCredits[100] - T1Sub.ABCredits[102]);
                            break;
                        case T1Province.BC:
                            T1Sub.BCCredits[103] = MathUtil.CFindPos(T1Sub.BCCredits[100] - T1Sub.BCCredits[102]);
                            break;
                        case T1Province.MB:
                            T1Sub.MBCredits[103] = MathUtil.CFindPos(T1Sub.MBCredits[100] - T1Sub.MBCredits[102]);
                            break;
                        case T1Province.ON:
                            T1Sub.ONCredits[103] = MathUtil.CFindPos(T1Sub.ONCredits[100] - T1Sub.ONCredits[102]);
                            break;
                        case T1Province.NF:
                            T1Sub.NFCredits[103] = MathUtil.CFindPos(T1Sub.NFCredits[100] - T1Sub.NFCredits[102]);
                            break;
                    }
                }
                else
                {
                    // Unlike the lead, a follower whose residence is not in the list also has
                    // federal field 81 cleared, so its Schedule 1 field 130 becomes zero.
                    T1Sub.T1OtherCredits[81] = 0;
                    switch ((T1Province)T1Sub.T1Info.B[11])
                    {
                        case T1Province.AB:
                            T1Sub.ABCredits[103] = 0;
                            break;
                        case T1Province.BC:
                            T1Sub.BCCredits[103] = 0;
                            break;
                        case T1Province.MB:
                            T1Sub.MBCredits[103] = 0;
                            break;
                        case T1Province.ON:
                            T1Sub.ONCredits[103] = 0;
                            break;
                        case T1Province.NF:
                            T1Sub.NFCredits[103] = 0;
                            break;
                    }
                }

                T1Sub.Schedule1[130] = T1Sub.T1OtherCredits[81];
            }


            if (null != T1Sub)
            {
                // With two returns, each return's Schedule 2 field 49 takes the other return's
                // Schedule 1 field 130. Both fields 130 must be final before this swap.
                T1Main.Schedule2[49] = T1Sub.Schedule1[130];
                T1Sub.Schedule2[49] = T1Main.Schedule1[130];
            }
            else
            {
                // Without a follower, Schedule 2 field 49 takes the lead's own field 80, and only
                // when it is positive. It also adds the Checked flag, keeping all existing flags.
                if (T1Main.T1OtherCredits[80] > 0)
                {
                    T1Main.Schedule2[49] = T1Main.T1OtherCredits[80];
                    T1Main.Schedule2.AndOrRF(49, ~FieldFlags.None, FieldFlags.Checked);
                }
                else
                {
                    // When nothing is claimed, the value is left as it is and AndOrRF is called
                    // with a mask that drops the FieldFlags.ENUM bits.
                    T1Main.Schedule2.AndOrRF(49, ~FieldFlags.ENUM, FieldFlags.None);
                }
            }
        }

        /// <summary>
        /// Fills one form's lines and the foreign-tax statement copies, then totals other
        /// deductions into T1 field 116 and works out T1Calc field 2. The order matters, because
        /// each total reads fields written just before it.
        /// </summary>
        public static void DeductionsBeforeChildCare(T12012Client T1Client)
        {

            // Field 3 is field 1 minus field 2, floored at zero. It caps the amount carried in
            // field 10.
            T1Client.T746[3] = MathUtil.CFindPos(T1Client.T746[1] - T1Client.T746[2]);
            T1Client.T746[4] = TaxConstants.TaxYear;
            T1Client.T746[5] = T1Client.T4RSPSummary[2];
            T1Client.T746[6] = T1Client.T4RSPSummary[3];
            T1Client.T746[7] = T1Client.T4RIFSummary[6];
            // Fields 5–7 are copied in just above so that the Sum(5, 8) total in field 9 includes
            // them.
            T1Client.T746[9] = T1Client.T746.Sum(5, 8);
            // The amount carried to other deductions field 19 is the smaller of fields 3 and 9.
            // With 3000 and 5000, it is 3000.
            T1Client.T746[10] = MathUtil.CFindMin(T1Client.T746[3], T1Client.T746[9]);
            T1Client.T1OtherDed[19] = T1Client.T746[10];

            // Each statement copy is worked out on its own, so walking the copies from last to
            // first changes no result.
            for (int c = T1Client.T1FTC.CopyCount - 1; c >= 0; c--)
            {
                TSingleGroup StatementBFormC = T1Client.T1FTC[c];
                // Fields 40, 41, 75 and 76 may go negative because they are not floored. Fields
                // 42–44 and 77–79 go through CFindPos, so they stop at zero.
                StatementBFormC[40] = StatementBFormC[15] - StatementBFormC.NCSum(new int[] { 20, 25, 30 });
                StatementBFormC[41] = StatementBFormC[16] - StatementBFormC.NCSum(new int[] { 21, 31 });
                StatementBFormC[42] = MathUtil.CFindPos(StatementBFormC[17] - StatementBFormC.NCSum(new int[] { 22, 32 }));
                StatementBFormC[43] = MathUtil.CFindPos(StatementBFormC[18] - StatementBFormC[23] - StatementBFormC[96]);
                StatementBFormC[44] = MathUtil.CFindPos(StatementBFormC[19] - StatementBFormC[24]);
                StatementBFormC[75] = StatementBFormC[65] - StatementBFormC.NCSum(new int[] { 25, 30 });
                StatementBFormC[76] = StatementBFormC[66] - StatementBFormC[31];
                StatementBFormC[77] = MathUtil.CFindPos(StatementBFormC[67] - StatementBFormC[72]);
                StatementBFormC[78] = MathUtil.CFindPos(StatementBFormC[68] - StatementBFormC[95]);
                // Field 79 only clamps field 69 at zero, because nothing is subtracted from it.
                StatementBFormC[79] = MathUtil.CFindPos(StatementBFormC[69]);
            }

            // Other deductions field 29 adds fields 30 and 31 over all statement copies, so the
            // loop above must finish first.
            T1Client.T1OtherDed[29] = T1Client.T1FTC.SumForms(30) + T1Client.T1FTC.SumForms(31);
            // Field 35 totals the listed other-deduction fields, including fields 19 and 29 set
            // above, plus the first column of the other-deductions slips.
            T1Client.T1OtherDed[35] = T1Client.T1OtherDed.NCSum(new int[] {  8, 9, 10, 11, 12, 15, 19, 20, 21, 22, 23, 24, 25, 26, 28, 29, 30, 31, 32, 33, 43, 45, 91, 92, 93}) + T1Client.T1OtherDedOtherDeductions.SumSlips(0);
            // A positive total puts the "see schedule" resource text into T1 text field 31. A zero
            // or negative total clears it.
            if (T1Client.T1OtherDed[35] > 0)
            {
                T1Client.T1.S[31] = T1Client.ResourceStrings[T12012Main.mstSeeSchedule];
            }
            else
            {
                T1Client.T1.S[31] = "";
            }
            T1Client.T1[116] = MathUtil.CDollar(T1Client.T1OtherDed[35]);

            // T1Calc field 2 is T1 field 100 less the listed deduction fields, including 116 just
            // set, and less PeekR(134), floored at zero.
            T1Client.T1Calc[2] = MathUtil.CFindPos(T1Client.T1[100] - T1Client.T1.NCSum(new int[] {103, 104, 105, 106, 108, 110, 111, 112, 113, 114, 115, 136, 116, 121, 135, 137 }) - T1Client.T1.PeekR(134));
        }
    }
}
