/*
 * Computes and fills the fields of one client's return. It sets two three-field blocks from a
 * choice byte, works out instalment amounts and a code for them, and totals a box over the
 * client's and the spouse's T3Table rows. It also writes linked tuition totals into dependants'
 * provincial schedules, builds a text field of codes, finishes the provincial schedules and joins
 * address parts. Every method is static and reads or writes numbered fields reached through the
 * T12012Client passed in. ProvincialLinkToDependants writes field 18 of a dependant's schedule,
 * which ProvincialFinishS11 adds into field 15, which UnusedTuitonAmountMJ then copies, so for
 * fresh values they must run in that order on that client.
 */
using System;
using System.Collections.Generic;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.ProfileSupport.Province;
using Intuit.Tax.ProfileSupport.Util;
using ProFileTL.Client;
using ProFileTL.Field;
using ProFileTL.File;

namespace Intuit.Tax.Canada.T12012.Client
{
    public partial class T12012Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder, IOnlineChanges
    {
        /// <summary>
        /// Treats string fields 1 to 3 and 4 to 6 as two blocks chosen by B[2]: 1 picks the first
        /// and 2 the second. A chosen block gets Manual through AndOrSF with an all-ones mask and
        /// is filled from T1Calc.S[0], T1Info.S[11] and T1Info.S[1], in that order. A block not
        /// chosen is reset only when its first field has flag value 2 set. Since B[2] holds one
        /// value, at most one block is filled per call.
        /// </summary>
        public static void CalcEFILEForms_CompleteT115X(T12012Client client, TSingleGroup tempT115X)
        {
            int fieldIndex;
            if (tempT115X.B[2] == 1)
            {
                fieldIndex = 1;
                do
                {
                    tempT115X.AndOrSF(fieldIndex,
                                      unchecked ((ProFileTL.Field.FieldFlags) (-1)),
                                      ProFileTL.Field.FieldFlags.Manual);
                    fieldIndex++;
                } while (fieldIndex <= 3);
                tempT115X.S[1] = client.T1Calc.S[0];
                tempT115X.S[2] = client.T1Info.S[11];
                tempT115X.S[3] = client.T1Info.S[1];
            }
            else if (((int) tempT115X.SF[1] & 2) != 0)
            {
                fieldIndex = 1;
                do
                {
                    // A field whose flag value 1 is clear loses its text, while one with it set
                    // keeps its string and only has its flags changed.
                    if (((int) tempT115X.SF[fieldIndex] & 1) == 0)
                    {
                        tempT115X.S[fieldIndex] = "";
                    }
                    // As a mask, -4 is every bit except the lowest two, the same 1 and 2 values
                    // tested here and in the branch condition, and 0 is passed as the second
                    // argument.
                    tempT115X.AndOrSF(fieldIndex,
                                      unchecked ((ProFileTL.Field.FieldFlags) (-4)),
                                      (ProFileTL.Field.FieldFlags) 0);
                    fieldIndex++;
                } while (fieldIndex <= 3);
            }
            // This is a separate if, not an else, so the second block is judged on B[2] even after
            // the first block was filled; with B[2] at 1 it goes to the reset test.
            if (tempT115X.B[2] == 2)
            {
                fieldIndex = 4;
                do
                {
                    tempT115X.AndOrSF(fieldIndex,
                                      unchecked ((ProFileTL.Field.FieldFlags) (-1)),
                                      ProFileTL.Field.FieldFlags.Manual);
                    fieldIndex++;
                } while (fieldIndex <= 6);
                tempT115X.S[4] = client.T1Calc.S[0];
                tempT115X.S[5] = client.T1Info.S[11];
                tempT115X.S[6] = client.T1Info.S[1];
            }
            else if (((int) tempT115X.SF[4] & 2) != 0)
            {
                fieldIndex = 4;
                do
                {
                    if (((int) tempT115X.SF[fieldIndex] & 1) == 0)
                    {
                        tempT115X.S[fieldIndex] = "";
                    }
                    tempT115X.AndOrSF(fieldIndex,
                                      unchecked ((ProFileTL.Field.FieldFlags) (-4)),
                                      (ProFileTL.Field.FieldFlags) 0);
                    fieldIndex++;
                } while (fieldIndex <= 6);
            }
        }
        
        /// <summary>
        /// Works out three parallel columns of instalment figures and a code from 0 to 4 that
        /// decides how the amounts at 50 to 53 and at 55 are set. The first column uses 1, 4, 7 and
        /// 13 to 31, the second 2, 5, 8 and 14 to 32, and the third 3, 6, 9 and 15 to 33. Only the
        /// second column's inputs are copied in here, from T1 and T1SocialBenefitsRepayment. The
        /// first and third columns, and [43] and [45], use values already stored in T1Instalments.
        /// </summary>
        public static void CalcInstall(T12012Client client)
        {
            // [10] is the first column's total of 1, 4 and 7, and [34] its total of the six
            // amounts at 13 to 31.
            client.T1Instalments[10] = client.T1Instalments.NCSum(new[] {1, 4, 7});
            client.T1Instalments[34] = client.T1Instalments.NCSum(new[] {13, 16, 19, 22, 25, 31});
            // One value, CFindPos of [10] minus [34], is passed along with both [37] and [40].
            StructUtil.Assign2Values(client.T1Instalments, 37, client.T1Instalments, 40,
                                     MathUtil.CFindPos(client.T1Instalments[10] - client.T1Instalments[34]));
            // [43] is not set in this method, so [46] adds whatever it already holds to [40].
            client.T1Instalments[46] = client.T1Instalments.NCSum(new[] {40, 43});
            // From here down to [32], the second column's inputs are copied from the return, so
            // the totals at [11] and [35] must come after these assignments.
            client.T1Instalments[2] = client.T1[310];
            client.T1Instalments[5] = client.T1SocialBenefitsRepayment[32];
            client.T1Instalments[8] = client.T1.NCSum(new[] {313, 331});
            client.T1Instalments[11] = client.T1Instalments.NCSum(new[] {2, 5, 8});
            client.T1Instalments[14] = client.T1[317];
            client.T1Instalments[17] = client.T1.NCSum(new[] {318, 335});
            client.T1Instalments[20] = client.T1[330];
            client.T1Instalments[23] = client.T1[321];
            client.T1Instalments[26] = client.T1[322];
            client.T1Instalments[32] = client.T1[326];
            client.T1Instalments[35] = client.T1Instalments.NCSum(new[] {14, 17, 20, 23, 26, 32});
            // [38] and [41] come from [11] minus [35], in the same way that [37] and [40] came
            // from the first column.
            StructUtil.Assign2Values(client.T1Instalments, 38, client.T1Instalments, 41,
                                     MathUtil.CFindPos(client.T1Instalments[11] - client.T1Instalments[35]));
            // When T1Calc[0] is 70 or more, or T4APSummary fields 6 and 1 add up to more than
            // zero, [44] is zero, so [47] falls back to [41] alone.
            if ((client.T1Calc[0] >= 70M) || (client.T4APSummary.NCSum(new[] {6, 1}) > 0M))
            {
                client.T1Instalments[44] = 0M;
            }
            else
            {
                client.T1Instalments[44] = client.T1[311];
            }
            // [47] has to follow the branch above, since it adds the [44] chosen there to [41].
            client.T1Instalments[47] = client.T1Instalments.NCSum(new[] {41, 44});
            // The third column mirrors the first: [12] and [36] are totals of stored values, [39]
            // and [42] come from their difference, and [48] adds the stored [45] to [42].
            client.T1Instalments[12] = client.T1Instalments.NCSum(new[] {3, 6, 9});
            client.T1Instalments[36] = client.T1Instalments.NCSum(new[] {15, 18, 21, 24, 27, 33});
            StructUtil.Assign2Values(client.T1Instalments, 39, client.T1Instalments, 42,
                                     MathUtil.CFindPos(client.T1Instalments[12] - client.T1Instalments[36]));
            client.T1Instalments[48] = client.T1Instalments.NCSum(new[] {42, 45});
            // The constant named QuebecInstalmentThreeshold is used when T1.B[6] equals 6, and
            // FederalInstalmentThreeshold otherwise. Every threshold comparison later in this
            // method uses the value chosen here.
            decimal instalmentThreshold;
            if (client.T1.B[6] == 6)
            {
                instalmentThreshold = TaxConstants.QuebecInstalmentThreeshold;
            }
            else
            {
                instalmentThreshold = TaxConstants.FederalInstalmentThreeshold;
            }
            int instalmentCode = 0;
            // Codes 1 to 3 are tried only while T1Instalments.B[1] is not 1, and code 4 only when
            // it is 1. None of them applies unless T1Info[4] is zero; any other case leaves instalmentCode
            // at 0, which clears every instalment amount below.
            if ((client.T1Info[4] == 0M) && (client.T1Instalments.B[1] != 1))
            {
                // Code 1 needs [37] above the threshold together with [38] or [39]. The
                // else-if is tried only when this fails, so code 1 takes precedence over codes 2
                // and 3.
                if ((client.T1Instalments[37] > instalmentThreshold) &&
                    ((client.T1Instalments[38] > instalmentThreshold) || (client.T1Instalments[39] > instalmentThreshold)))
                {
                    // Unlike codes 2 to 4, code 1 does not depend on [10] at all.
                    instalmentCode = 1;
                }
                else if (client.T1Instalments[10] == 0M)
                {
                    // Codes 2 and 3 need [38] or [39] above the threshold and a positive [47]. If
                    // this fails with [10] at zero, the code stays 0.
                    if (((client.T1Instalments[38] > instalmentThreshold) || (client.T1Instalments[39] > instalmentThreshold)) &&
                        (client.T1Instalments[47] > 0M))
                    {
                        // This branch is reached only with [10] at zero. When [48] is at least
                        // [47], code 2 splits [47] evenly; otherwise code 3 spreads [48]
                        // over the first two instalments and the rest of [47] over the last two.
                        if (client.T1Instalments[48] >= client.T1Instalments[47])
                        {
                            instalmentCode = 2;
                        }
                        else
                        {
                            instalmentCode = 3;
                        }
                    }
                }
            }
            // B[1] makes this block exclusive with the one above, so it can only raise the code
            // from 0 to 4 and never overwrites codes 1 to 3.
            if ((client.T1Info[4] == 0M) && (client.T1Instalments.B[1] == 1))
            {
                // Code 4 needs both [38] and [39] above the threshold, and [37] as well when
                // [10] is positive. A [10] below zero matches neither branch.
                if (((client.T1Instalments[10] == 0M) && (client.T1Instalments[38] > instalmentThreshold)) &&
                    (client.T1Instalments[39] > instalmentThreshold))
                {
                    instalmentCode = 4;
                }
                else if ((client.T1Instalments[10] > 0M) && ((client.T1Instalments[37] > instalmentThreshold) && (client.T1Instalments[38] > instalmentThreshold)) && (client.T1Instalments[39] > instalmentThreshold))
                {
                    instalmentCode = 4;
                }
            }
            // instalmentCode is always between 0 and 4 here, so the byte conversion cannot overflow.
            client.T1Instalments.B[0] = Convert.ToByte(instalmentCode);
            // The switch reads back B[0], which holds the same value as instalmentCode, and code 0
            // falls to the default branch.
            switch (client.T1Instalments.B[0])
            {
                case 1:
                {
                    // Code 1 spreads [46], the first column's total, in four equal parts; e.g.
                    // [46] = 4000 gives quarters of 1000. [55] is cleared because only code 4
                    // fills it.
                    client.T1Instalments[50] = client.T1Instalments[51] = MathUtil.CDollar((client.T1Instalments[46] / 4));
                    client.T1Instalments[52] = client.T1Instalments[51];
                    client.T1Instalments[53] = client.T1Instalments[51];
                    client.T1Instalments[55] = 0M;
                    break;
                }
                case 2:
                {
                    // Code 2 follows the pattern of code 1 but divides [47], the second column's
                    // result, instead of [46].
                    client.T1Instalments[50] = client.T1Instalments[51] = MathUtil.CDollar((client.T1Instalments[47] / 4));
                    client.T1Instalments[52] = client.T1Instalments[51];
                    client.T1Instalments[53] = client.T1Instalments[51];
                    client.T1Instalments[55] = 0M;
                    break;
                }
                case 3:
                {
                    client.T1Instalments[50] = client.T1Instalments[51] = MathUtil.CDollar((client.T1Instalments[48] / 4));
                    // The last two instalments split whatever of [47] the first two leave, so
                    // all four add up to [47] apart from rounding; e.g. [48] = 2000 and [47]
                    // = 3000 give 500 and 500, then (3000 − 1000) / 2 = 1000 and 1000.
                    client.T1Instalments[53] =
                        client.T1Instalments[52] =
                        MathUtil.CDollar((MathUtil.CFindPos(client.T1Instalments[47] - client.T1Instalments.Sum(50, 51)) / 2M));
                    client.T1Instalments[55] = 0M;
                    break;
                }
                case 4:
                {
                    // Code 4 leaves 50 to 53 empty and puts a single amount in [55] instead.
                    client.T1Instalments.ClearReals(new[] {50, 51, 52, 53});
                    if (client.T1Instalments[10] > 0M)
                    {
                        // Two thirds of the smaller of [46] and [47]; e.g. 4500 and 3000 give
                        // 2000. With [10] at zero only [47] is used.
                        client.T1Instalments[55] =
                            MathUtil.CDollar((((MathUtil.CFindMin(client.T1Instalments[46], client.T1Instalments[47]) * 2M) / 3M)));
                    }
                    else
                    {
                        // e.g. [47] = 3000 gives (3000 × 2) / 3 = 2000.
                        client.T1Instalments[55] = MathUtil.CDollar((((client.T1Instalments[47] * 2)) / 3));
                    }
                    break;
                }
                default:
                {
                    // Code 0 clears every amount, [55] included, so figures from an earlier call
                    // do not survive when no code applies.
                    client.T1Instalments.ClearReals(new[] {50, 51, 52, 53, 55});
                    break;
                }
            }
            // [54] totals the four amounts at 50 to 53, and [56] is a quarter of that. Both
            // follow whichever code was chosen, so they are zero for code 0 and code 4.
            client.T1Instalments[54] = client.T1Instalments.Sum(50, 53);
            // e.g. a [54] of 4000 gives 1000.
            client.T1Instalments[56] = MathUtil.CDollar((client.T1Instalments[54] / 4));
            // This check runs whatever code was chosen above. The audit fires when B[1] is exactly
            // 0, T1 fields 43 and 45 add up above zero, T1Info[4] is zero, and any of [37],
            // [38] or [39] exceeds the threshold.
            if (((client.T1Instalments.B[1] == 0) && (client.T1.NCSum(new[] {43, 45}) > 0M)) &&
                (client.T1Info[4] == 0M))
            {
                if (((client.T1Instalments[37] > instalmentThreshold) || (client.T1Instalments[38] > instalmentThreshold)) ||
                    (client.T1Instalments[39] > instalmentThreshold))
                {
                    client.AddAudit(T12012Main.adInstalmentQuestion);
                }
            }
        }

        /// <summary>
        /// Returns the total of one box over every row of the client's T3Table, and of the spouse's
        /// when there is one. Each row's value is scaled by its field 21 factor and a percentage
        /// field, then passed through CDollar before it is added, so rounding happens per row. A
        /// row whose percentage field is zero adds nothing.
        /// </summary>
        private static decimal SumT3Box(T12012Client client, int box)
        {
            TSingleGroup group;
            decimal rowFactor;
            decimal total = 0M;
            // index starts at GroupCount − 1, so an empty table skips the loop and adds nothing.
            int index = client.T3Table.GroupCount - 1;
            while (index >= 0)
            {
                group = (TSingleGroup) client.T3Table[index];
                // Field 21 is taken in hundredths of a percent, and an unset value counts as a
                // factor of 1. For example, 5000 gives 0.5, and with field 19 at 50 a box of
                // 1000 adds 250.
                rowFactor = group[21]/10000.00M;
                if (rowFactor == 0M)
                {
                    rowFactor = 1M;
                }
                total += MathUtil.CDollar((group[box]*rowFactor)*(group[19]/100M));
                index--;
            }
            // With no spouse, the total covers only the client's own rows.
            T12012Client spouse = (T12012Client) client.Spouse;
            if (spouse != null)
            {
                index = spouse.T3Table.GroupCount - 1;
                while (index >= 0)
                {
                    group = spouse.T3Table[index];
                    rowFactor = group[21]/10000.00M;
                    if (rowFactor == 0M)
                    {
                        rowFactor = 1M;
                    }
                    // For the spouse's rows the percentage comes from field 0, not from field 19
                    // as for the client's own rows.
                    total += MathUtil.CDollar((group[box]*rowFactor)*(group[0]/100M));
                    index--;
                }
            }
            return total;
        }

        /// <summary>
        /// Writes the total of field 2, from the rows linked to this dependant in the client's
        /// tuition table and, if there is one, the spouse's, into field 18 of the dependant's
        /// provincial schedule. A missing link counts as zero, so with neither link the field is
        /// set to 0.
        /// </summary>
        private static void ProvincialLinkToDependants_ProvincialLink(T12012Client T1Client, T12012Client T1Spouse,
                                                                      int DependantNo, TSingleGroup ADependantS11,
                                                                      TExpandingGroup ProvTuitionEducationTable,
                                                                      TExpandingGroup SpouseProvTuitionEducationTable)
        {
            // The same DependantNo indexes the spouse's dependant table. That table's rows must
            // line up with the client's for the spouse's link to belong to the same dependant.
            TSingleGroup group =
                ((TPrimativeGroup) T1Client.T1DependantTable[DependantNo]).FindLinkSingle(ProvTuitionEducationTable);
            TSingleGroup group2 = null;
            if (T1Spouse != null)
            {
                group2 = ((TPrimativeGroup) T1Spouse.T1DependantTable[DependantNo]).FindLinkSingle(
                    SpouseProvTuitionEducationTable);
            }
            decimal num = 0M;
            if (group != null)
            {
                num = group[2];
            }
            if (group2 != null)
            {
                num += group2[2];
            }
            // While ChangeMode equals 2048 it is left alone. Otherwise it is switched for the
            // write and set to Nsi in finally, not back to whatever it held before. The finally
            // block runs even if the write throws.
            if (ADependantS11.ChangeMode != (FieldFlags) 2048)
            {
                ADependantS11.ChangeMode = FieldFlags.OfxPreview | FieldFlags.Tcaches;
            }
            try
            {
                ADependantS11[18] = num;
            }
            finally
            {
                if (ADependantS11.ChangeMode != (FieldFlags) 2048)
                {
                    ADependantS11.ChangeMode = FieldFlags.Nsi;
                }
            }
        }

        /// <summary>
        /// For each row of the client's dependant table, this looks up that dependant's own client
        /// in FamilyFileList by the row's S[0], S[1] and field 1. It then writes the linked tuition
        /// total into the dependant's schedule for the client's province. Rows that find no client,
        /// or that resolve to the client, the spouse or an item already handled, are skipped. So
        /// each dependant client is written at most once per call, by the first row that reaches
        /// it. A T1.B[6] outside the twelve cases writes nothing.
        /// </summary>
        private static void ProvincialLinkToDependants(T12012Client T1Client, T12012Client T1Spouse,
                                                       IFamilyFileList FamilyFileList)
        {
            LogProcedure("procedure ProvincialLinkToDependants");
            List<IGPClient> list = new List<IGPClient>();
            try
            {
                int groupIndex = 0;
                int groupCount = T1Client.T1DependantTable.GroupCount;
                while (groupIndex < groupCount)
                {
                    TSingleGroup group = T1Client.T1DependantTable[groupIndex];
                    IGPClient item =
                        T1Client.GPFormSet.FindClientFromList(FamilyFileList, group.S[0], group.S[1],
                                                                      group[1]);
                    T12012Client objectPointer = null;
                    if (item != null)
                    {
                        objectPointer = (T12012Client) item.ObjectPointer;
                    }
                    // The spouse test keeps the spouse's own schedule from being overwritten when
                    // the spouse is also listed as a dependant.
                    if (((objectPointer != null) && (objectPointer != T1Client)) && ((objectPointer != T1Spouse) && (list.IndexOf(item) < 0)))
                    {
                        // Both switches choose the same province fields. Without a spouse the
                        // spouse table is passed as null, which ProvincialLink never reads, since
                        // it looks at the spouse side only when T1Spouse is not null.
                        if (T1Spouse != null)
                        {
                            // The province comes from the client's T1.B[6], so the schedule
                            // written is the one for the client's province, not one chosen from
                            // the dependant's own return.
                            switch (((T1Province) T1Client.T1.B[6]))
                            {
                                case T1Province.BC:
                                    ProvincialLinkToDependants_ProvincialLink(T1Client, T1Spouse, groupIndex, objectPointer.BCS11,
                                                                     T1Client.BCCreditsTuitionEducationTable,
                                                                     T1Spouse.BCCreditsTuitionEducationTable);
                                    break;

                                case T1Province.AB:
                                    ProvincialLinkToDependants_ProvincialLink(T1Client, T1Spouse, groupIndex, objectPointer.ABS11,
                                                                     T1Client.ABCreditsTuitionEducationTable,
                                                                     T1Spouse.ABCreditsTuitionEducationTable);
                                    break;

                                case T1Province.SK:
                                    ProvincialLinkToDependants_ProvincialLink(T1Client, T1Spouse, groupIndex, objectPointer.SKS11,
                                                                     T1Client.SKCreditsTuitionEducationTable,
                                                                     T1Spouse.SKCreditsTuitionEducationTable);
                                    break;

                                case T1Province.MB:
                                    ProvincialLinkToDependants_ProvincialLink(T1Client, T1Spouse, groupIndex, objectPointer.MBS11,
                                                                     T1Client.MBCreditsTuitionEducationTable,
                                                                     T1Spouse.MBCreditsTuitionEducationTable);
                                    break;

                                case T1Province.ON:
                                    ProvincialLinkToDependants_ProvincialLink(T1Client, T1Spouse, groupIndex, objectPointer.ONS11,
                                                                     T1Client.ONCreditsTuitionEducationTable,
                                                                     T1Spouse.ONCreditsTuitionEducationTable);
                                    break;

                                case T1Province.NS:
                                    ProvincialLinkToDependants_ProvincialLink(T1Client, T1Spouse, groupIndex, objectPointer.NSS11,
                                                                     T1Client.NSCreditsTuitionEducationTable,
                                                                     T1Spouse.NSCreditsTuitionEducationTable);
                                    break;

                                case T1Province.NF:
                                    ProvincialLinkToDependants_ProvincialLink(T1Client, T1Spouse, groupIndex, objectPointer.NFS11,
                                                                     T1Client.NFCreditsTuitionEducationTable,
                                                                     T1Spouse.NFCreditsTuitionEducationTable);
                                    break;

                                case T1Province.PE:
                                    ProvincialLinkToDependants_ProvincialLink(T1Client, T1Spouse, groupIndex, objectPointer.PES11,
                                                                     T1Client.PECreditsTuitionEducationTable,
                                                                     T1Spouse.PECreditsTuitionEducationTable);
                                    break;

                                case T1Province.NT:
                                    ProvincialLinkToDependants_ProvincialLink(T1Client, T1Spouse, groupIndex, objectPointer.NTS11,
                                                                     T1Client.NTCreditsTuitionEducationTable,
                                                                     T1Spouse.NTCreditsTuitionEducationTable);
                                    break;

                                case T1Province.NU:
                                    ProvincialLinkToDependants_ProvincialLink(T1Client, T1Spouse, groupIndex, objectPointer.NUS11,
                                                                     T1Client.NUCreditsTuitionEducationTable,
                                                                     T1Spouse.NUCreditsTuitionEducationTable);
                                    break;

                                case T1Province.NB:
                                    ProvincialLinkToDependants_ProvincialLink(T1Client, T1Spouse, groupIndex, objectPointer.NBS11,
                                                                     T1Client.NBCreditsTuitionEducationTable,
                                                                     T1Spouse.NBCreditsTuitionEducationTable);
                                    break;

                                case T1Province.YT:
                                    ProvincialLinkToDependants_ProvincialLink(T1Client, T1Spouse, groupIndex, objectPointer.YTS11,
                                                                     T1Client.YTCreditsTuitionEducationTable,
                                                                     T1Spouse.YTCreditsTuitionEducationTable);
                                    break;
                            }
                        }
                        else
                        {
                            switch (((T1Province) T1Client.T1.B[6]))
                            {
                                case T1Province.BC:
                                    ProvincialLinkToDependants_ProvincialLink(T1Client, T1Spouse, groupIndex, objectPointer.BCS11,
                                                                     T1Client.BCCreditsTuitionEducationTable, null);
                                    break;

                                case T1Province.AB:
                                    ProvincialLinkToDependants_ProvincialLink(T1Client, T1Spouse, groupIndex, objectPointer.ABS11,
                                                                     T1Client.ABCreditsTuitionEducationTable, null);
                                    break;

                                case T1Province.SK:
                                    ProvincialLinkToDependants_ProvincialLink(T1Client, T1Spouse, groupIndex, objectPointer.SKS11,
                                                                     T1Client.SKCreditsTuitionEducationTable, null);
                                    break;

                                case T1Province.MB:
                                    ProvincialLinkToDependants_ProvincialLink(T1Client, T1Spouse, groupIndex, objectPointer.MBS11,
                                                                     T1Client.MBCreditsTuitionEducationTable, null);
                                    break;

                                case T1Province.ON:
                                    ProvincialLinkToDependants_ProvincialLink(T1Client, T1Spouse, groupIndex, objectPointer.ONS11,
                                                                     T1Client.ONCreditsTuitionEducationTable, null);
                                    break;

                                case T1Province.NS:
                                    ProvincialLinkToDependants_ProvincialLink(T1Client, T1Spouse, groupIndex, objectPointer.NSS11,
                                                                     T1Client.NSCreditsTuitionEducationTable, null);
                                    break;

                                case T1Province.NF:
                                    ProvincialLinkToDependants_ProvincialLink(T1Client, T1Spouse, groupIndex, objectPointer.NFS11,
                                                                     T1Client.NFCreditsTuitionEducationTable, null);
                                    break;

                                case T1Province.PE:
                                    ProvincialLinkToDependants_ProvincialLink(T1Client, T1Spouse, groupIndex, objectPointer.PES11,
                                                                     T1Client.PECreditsTuitionEducationTable, null);
                                    break;

                                case T1Province.NT:
                                    ProvincialLinkToDependants_ProvincialLink(T1Client, T1Spouse, groupIndex, objectPointer.NTS11,
                                                                     T1Client.NTCreditsTuitionEducationTable, null);
                                    break;

                                case T1Province.NU:
                                    ProvincialLinkToDependants_ProvincialLink(T1Client, T1Spouse, groupIndex, objectPointer.NUS11,
                                                                     T1Client.NUCreditsTuitionEducationTable, null);
                                    break;

                                case T1Province.NB:
                                    ProvincialLinkToDependants_ProvincialLink(T1Client, T1Spouse, groupIndex, objectPointer.NBS11,
                                                                     T1Client.NBCreditsTuitionEducationTable, null);
                                    break;

                                case T1Province.YT:
                                    ProvincialLinkToDependants_ProvincialLink(T1Client, T1Spouse, groupIndex, objectPointer.YTS11,
                                                                     T1Client.YTCreditsTuitionEducationTable, null);
                                    break;
                            }
                        }
                        // An item is recorded only after its write, and only when it passed the
                        // checks above.
                        list.Add(item);
                    }
                    groupIndex++;
                }
            }
            finally
            {
                // The finally block only empties the local list. Nothing is rolled back if a write
                // throws partway, so dependants handled before the failure keep their new field
                // 18.
                while (list.Count > 0)
                {
                    list.RemoveAt(0);
                }
                list = null;
            }
        }

        /// <summary>
        /// Derives one code from the entries in Values with a positive Value, writes a matching
        /// text into the field EFileField points to, and returns the code. One positive entry
        /// yields its own Code, two or more yield MultipleCode, and none yields 0. When the result
        /// equals a positive OtherCode, the field gets OtherDesc; failing that, row 0's S[0] of
        /// OtherTable; failing that, a reset and possibly an audit. Any other result writes the
        /// codes text only in the multiple case and an empty string otherwise.
        /// </summary>
        public static int NewTP1Code(T12012Client Client, TTP1Code[] Values, int OtherCode, int MultipleCode,
                                     TExpandingGroup OtherTable, decimal TotalValue, StructUtil.TValueRef EFileField,
                                     int TP1CodeAudit, string OtherDesc, string TradePersonHack)
        {
            string str;
            int index;
            index = 0;
            int num2 = 0;
            // The text starts with "Codes" and gains each positive code padded to two digits, with
            // "et" before every code after the first; e.g. positive codes 3 and 12 give "Codes 03
            // et 12".
            str = "Codes";
            for (int i = 0; i <= Values.GetUpperBound(0); i++)
            {
                if (Values[i].Value > 0M)
                {
                    if (index == 0)
                    {
                        num2 = Values[i].Code;
                        str = str + " " + StrUtil.IPadZero(Values[i].Code, 2);
                    }
                    else
                    {
                        // From the second positive entry on, the result stays MultipleCode
                        // whatever later entries hold.
                        num2 = MultipleCode;
                        str = (str + " " + "et") + " " + StrUtil.IPadZero(Values[i].Code, 2);
                    }
                    index++;
                }
            }
            // An OtherCode of 0 or below never takes this branch. Without that test, the 0
            // returned when no entry is positive would match an OtherCode of 0.
            if ((OtherCode > 0) && (num2 == OtherCode))
            {
                if (!string.IsNullOrEmpty(OtherDesc))
                {
                    EFileField.Group.AndOrSF(EFileField.Index,
                                             unchecked((ProFileTL.Field.FieldFlags) (-1)),
                                             ProFileTL.Field.FieldFlags.Manual);
                    EFileField.Group.S[EFileField.Index] = OtherDesc;
                }
                else if ((OtherTable != null) && ((OtherTable.GroupCount > 0) && (OtherTable.SumSlips(0) == TotalValue)))
                {
                    EFileField.Group.AndOrSF(EFileField.Index,
                                             unchecked((ProFileTL.Field.FieldFlags) (-1)),
                                             ProFileTL.Field.FieldFlags.Manual);
                    TSingleGroup group5 = (TSingleGroup) OtherTable[0];
                    EFileField.Group.S[EFileField.Index] = group5.S[0];
                }
                else
                {
                    // A value carrying the Manual flag is cleared, while one without it is kept.
                    // Either way the -4 mask follows, and the audit depends on whether the field
                    // ends up empty.
                    if ((EFileField.Group.SF[EFileField.Index] &
                                               ProFileTL.Field.FieldFlags.Manual) == ProFileTL.Field.FieldFlags.Manual)
                    {
                        EFileField.Group.S[EFileField.Index] = "";
                    }
                    EFileField.Group.AndOrSF(EFileField.Index,
                                             unchecked((ProFileTL.Field.FieldFlags) (-4)),
                                             (ProFileTL.Field.FieldFlags) 0);
                    // A TP1CodeAudit of -1, the value the shorter overloads pass, turns the audit
                    // off.
                    if ((EFileField.Group.S[EFileField.Index] == "") && (TP1CodeAudit != -1))
                    {
                        Client.AddAudit(TP1CodeAudit);
                    }
                }
            }
            else
            {
                EFileField.Group.AndOrSF(EFileField.Index,
                                         unchecked((ProFileTL.Field.FieldFlags) (-1)),
                                         ProFileTL.Field.FieldFlags.Manual);
                // The index test also stops a single entry whose own Code happens to equal
                // MultipleCode from getting the codes text; with one positive entry it gets an
                // empty string.
                if ((num2 == MultipleCode) && (index > 1))
                {
                    // TradePersonHack is appended straight after the last code with no separator.
                    EFileField.Group.S[EFileField.Index] = str + TradePersonHack;
                }
                else
                {
                    EFileField.Group.S[EFileField.Index] = string.Empty;
                }
            }
            return num2;
        }

        public static int NewTP1Code(T12012Client Client, TTP1Code[] Values, int OtherCode, int MultipleCode,
                                     TExpandingGroup OtherTable, decimal TotalValue, StructUtil.TValueRef EFileField)
        {
            // Passes -1 for TP1CodeAudit, so this overload never adds an audit, and through the
            // chain of overloads OtherDesc and TradePersonHack both end up empty.
            return NewTP1Code(Client, Values, OtherCode, MultipleCode, OtherTable, TotalValue, EFileField, -1);
        }

        public static int NewTP1Code(T12012Client Client, TTP1Code[] Values, int OtherCode, int MultipleCode,
                                     TExpandingGroup OtherTable, decimal TotalValue, StructUtil.TValueRef EFileField,
                                     int TP1CodeAudit)
        {
            // An empty OtherDesc fails the IsNullOrEmpty test in the full overload, so the
            // OtherTable or reset path is taken instead.
            return NewTP1Code(Client, Values, OtherCode, MultipleCode, OtherTable, TotalValue, EFileField, TP1CodeAudit,
                              "");
        }

        public static int NewTP1Code(T12012Client Client, TTP1Code[] Values, int OtherCode, int MultipleCode,
                                     TExpandingGroup OtherTable, decimal TotalValue, StructUtil.TValueRef EFileField,
                                     int TP1CodeAudit, string OtherDesc)
        {
            return NewTP1Code(Client, Values, OtherCode, MultipleCode, OtherTable, TotalValue, EFileField, TP1CodeAudit,
                              OtherDesc, "");
        }

        /// <summary>
        /// Copies field 15 of the schedule for the province in T1.B[6] into T2203[40], or 0 for any
        /// other value. Every branch assigns, so a value from a previous province never lingers.
        /// Field 15 is set by ProvincialFinishS11, which must run first for the copy to be current.
        /// </summary>
        public static void UnusedTuitonAmountMJ(T12012Client T1Client)
        {
            LogProcedure("procedure UnusedTuitionAmountMJ");
            switch ((T1Province) T1Client.T1.B[6]) 
            {
                case T1Province.BC:
                    T1Client.T2203[40] = T1Client.BCS11[15];
                    break;

                case T1Province.AB:
                    T1Client.T2203[40] = T1Client.ABS11[15];
                    break;

                case T1Province.SK:
                    T1Client.T2203[40] = T1Client.SKS11[15];
                    break;

                case T1Province.MB:
                    T1Client.T2203[40] = T1Client.MBS11[15];
                    break;

                case T1Province.ON:
                    T1Client.T2203[40] = T1Client.ONS11[15];
                    break;

                case T1Province.NB:
                    T1Client.T2203[40] = T1Client.NBS11[15];
                    break;

                case T1Province.NS:
                    T1Client.T2203[40] = T1Client.NSS11[15];
                    break;

                case T1Province.PE:
                    T1Client.T2203[40] = T1Client.PES11[15];
                    break;

                case T1Province.NF:
                    T1Client.T2203[40] = T1Client.NFS11[15];
                    break;

                case T1Province.YT:
                    T1Client.T2203[40] = T1Client.YTS11[15];
                    break;

                case T1Province.NT:
                    T1Client.T2203[40] = T1Client.NTS11[15];
                    break;

                case T1Province.NU:
                    T1Client.T2203[40] = T1Client.NUS11[15];
                    break;

                default:
                    T1Client.T2203[40] = 0M;
                    break;
            }
        }

        /// <summary>
        /// Field 15 is the sum of fields 17 and 18, where 18 is the field
        /// ProvincialLinkToDependants writes. Field 16 is what remains of field 9, floored by
        /// CFindPos; e.g. 9 = 5000, 17 = 1000 and 18 = 1500 give 2500 and 2500.
        /// </summary>
        private static void ProvincialFinishS11_OneProvince(TSingleGroup ProvS11)
        {
            ProvS11[15] = ProvS11.Sum(17, 18);
            ProvS11[16] = MathUtil.CFindPos(ProvS11[9] - ProvS11[15]);
        }

        /// <summary>
        /// Finishes all twelve province schedules, not only the one for T1.B[6], so each keeps
        /// current values at 15 and 16 whichever province is chosen. The calls touch separate
        /// groups, so their order does not matter.
        /// </summary>
        private static void ProvincialFinishS11(T12012Client client)
        {
            LogProcedure("procedure ProvincialFinishS11");
            ProvincialFinishS11_OneProvince(client.BCS11);
            ProvincialFinishS11_OneProvince(client.ABS11);
            ProvincialFinishS11_OneProvince(client.SKS11);
            ProvincialFinishS11_OneProvince(client.ONS11);
            ProvincialFinishS11_OneProvince(client.NSS11);
            ProvincialFinishS11_OneProvince(client.NFS11);
            ProvincialFinishS11_OneProvince(client.PES11);
            ProvincialFinishS11_OneProvince(client.NTS11);
            ProvincialFinishS11_OneProvince(client.NUS11);
            ProvincialFinishS11_OneProvince(client.MBS11);
            ProvincialFinishS11_OneProvince(client.NBS11);
            ProvincialFinishS11_OneProvince(client.YTS11);
        }

        /// <summary>
        /// Joins the non-empty strings of aT1SingleGroup at the given indexes, in array order and
        /// separated by spaces, after an optional prefix from aptIndex followed by a dash. An
        /// aptIndex of 0 or less skips the prefix. E.g. S[aptIndex] = "4" with strings "12", "" and
        /// "B" gives "4-12 B". Trim removes only the trailing space, so with just the prefix set
        /// the result ends in a dash, and with nothing set it is empty.
        /// </summary>
        public static string GetAddress(TSingleGroup aT1SingleGroup, int[] indexes, int aptIndex)
        {
            string str = "";
            if ((aptIndex > 0) && !string.IsNullOrEmpty(aT1SingleGroup.S[aptIndex]))
            {
                str = str + aT1SingleGroup.S[aptIndex] + "-";
            }
            for (int i = indexes.GetLowerBound(0); i <= indexes.GetUpperBound(0); i++)
            {
                int index = indexes[i];
                if (!string.IsNullOrEmpty(aT1SingleGroup.S[index]))
                {
                    str = str + aT1SingleGroup.S[index] + " ";
                }
            }
            return str.Trim();
        }
    }
}
