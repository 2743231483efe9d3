/*
 * Carries last year's dependant details and T3 slips into this year's client. The dependant method
 * copies the child tax benefit value and child care table first, then branches on `Taxpayer`. The
 * taxpayer branch copies each non-empty dependant row and rebuilds its federal (field 21) and
 * provincial (field 9) education amounts from last year's months, minus amounts linked in the
 * tuition tables. The spouse branch only re-derives each row's B[2] flag. The T3 method adds a new
 * T3 row for each non-empty prior slip and, when TP1Calc.B[2] is above zero, a linked RL16 row.
 */
namespace Intuit.Tax.Canada.T12011.CarryForward
{
    using Intuit.Tax.Canada.T1;
    using Intuit.Tax.Canada.T1.Util;
    using Intuit.Tax.Canada.T12011.Client;
    using Intuit.Tax.Engine.Client;
    using Intuit.Tax.Engine.Group;
    using Intuit.Tax.ProfileSupport.Province;
    using Intuit.Tax.ProfileSupport.Util;
    using ProFileTL.Client;
    using ProFileTL.Field;
    using ProFileTL.Group;
    using System;
    using System.Collections;
    using ProFileTL;

    internal static partial class T12010ProfileCarryForward
    {
        /// <summary>
        /// Reads every prior-year table it needs up front, for the taxpayer and, when
        /// `LastYearSpouse` is non-null, the spouse. Spouse tables stay null otherwise, and every
        /// later use is guarded by a `LastYearSpouse != null` test. Rows are written through
        /// `T1Client.T1DependantTable` by a separate `targetIndex`, so source and target positions
        /// can differ.
        /// </summary>
        public static void CalcCarryForward_LoadDependantInformation(T12011Client T1Client, IGPClient LastYear, IGPClient LastYearSpouse, bool Taxpayer)
        {
            int index;
            int targetIndex;
            IExpandingGroup dependantTable = (IExpandingGroup) LastYear.GetGroup("T1DependantTable");
            IExpandingGroup tuitionTable = (IExpandingGroup) LastYear.GetGroup("T1TuitionEducationTable");
            IExpandingGroup abTuitionTable = (IExpandingGroup) LastYear.GetGroup("ABCreditsTuitionEducationTable");
            IExpandingGroup onTuitionTable = (IExpandingGroup) LastYear.GetGroup("ONCreditsTuitionEducationTable");
            IExpandingGroup bcTuitionTable = (IExpandingGroup) LastYear.GetGroup("BCCreditsTuitionEducationTable");
            IExpandingGroup nsTuitionTable = (IExpandingGroup) LastYear.GetGroup("NSCreditsTuitionEducationTable");
            IExpandingGroup nfTuitionTable = (IExpandingGroup) LastYear.GetGroup("NFCreditsTuitionEducationTable");
            IExpandingGroup peTuitionTable = (IExpandingGroup) LastYear.GetGroup("PECreditsTuitionEducationTable");
            IExpandingGroup mbTuitionTable = (IExpandingGroup) LastYear.GetGroup("MBCreditsTuitionEducationTable");
            IExpandingGroup skTuitionTable = (IExpandingGroup) LastYear.GetGroup("SKCreditsTuitionEducationTable");
            IExpandingGroup ntTuitionTable = (IExpandingGroup) LastYear.GetGroup("NTCreditsTuitionEducationTable");
            IExpandingGroup nuTuitionTable = (IExpandingGroup) LastYear.GetGroup("NUCreditsTuitionEducationTable");
            IExpandingGroup ytTuitionTable = (IExpandingGroup) LastYear.GetGroup("YTCreditsTuitionEducationTable");
            IExpandingGroup nbTuitionTable = (IExpandingGroup) LastYear.GetGroup("NBCreditsTuitionEducationTable");
            ISingleGroup childTaxBenefit = (ISingleGroup) LastYear.GetGroup("T1ChildTaxBenefit");
            IExpandingGroup childCareExpenseTable = (IExpandingGroup) LastYear.GetGroup("T1ChildCareExpenseTable");
            IExpandingGroup spouseDependantTable = null;
            IExpandingGroup spouseABTuitionTable = null;
            IExpandingGroup spouseONTuitionTable = null;
            IExpandingGroup spouseBCTuitionTable = null;
            IExpandingGroup spouseNSTuitionTable = null;
            IExpandingGroup spouseNFTuitionTable = null;
            IExpandingGroup spousePETuitionTable = null;
            IExpandingGroup spouseMBTuitionTable = null;
            IExpandingGroup spouseSKTuitionTable = null;
            IExpandingGroup spouseNTTuitionTable = null;
            IExpandingGroup spouseNUTuitionTable = null;
            IExpandingGroup spouseYTTuitionTable = null;
            IExpandingGroup spouseNBTuitionTable = null;
            IExpandingGroup spouseTuitionTable = null;
            // The spouse's tables are read only when a spouse client is given. Each later spouse
            // lookup repeats this null test rather than testing the table variables.
            if (LastYearSpouse != null)
            {
                spouseDependantTable = (IExpandingGroup) LastYearSpouse.GetGroup("T1DependantTable");
                spouseTuitionTable = (IExpandingGroup) LastYearSpouse.GetGroup("T1TuitionEducationTable");
                spouseABTuitionTable = (IExpandingGroup) LastYearSpouse.GetGroup("ABCreditsTuitionEducationTable");
                spouseONTuitionTable = (IExpandingGroup) LastYearSpouse.GetGroup("ONCreditsTuitionEducationTable");
                spouseBCTuitionTable = (IExpandingGroup) LastYearSpouse.GetGroup("BCCreditsTuitionEducationTable");
                spouseNSTuitionTable = (IExpandingGroup) LastYearSpouse.GetGroup("NSCreditsTuitionEducationTable");
                spouseNFTuitionTable = (IExpandingGroup) LastYearSpouse.GetGroup("NFCreditsTuitionEducationTable");
                spousePETuitionTable = (IExpandingGroup) LastYearSpouse.GetGroup("PECreditsTuitionEducationTable");
                spouseMBTuitionTable = (IExpandingGroup) LastYearSpouse.GetGroup("MBCreditsTuitionEducationTable");
                spouseSKTuitionTable = (IExpandingGroup) LastYearSpouse.GetGroup("SKCreditsTuitionEducationTable");
                spouseNTTuitionTable = (IExpandingGroup) LastYearSpouse.GetGroup("NTCreditsTuitionEducationTable");
                spouseNUTuitionTable = (IExpandingGroup) LastYearSpouse.GetGroup("NUCreditsTuitionEducationTable");
                spouseYTTuitionTable = (IExpandingGroup) LastYearSpouse.GetGroup("YTCreditsTuitionEducationTable");
                spouseNBTuitionTable = (IExpandingGroup) LastYearSpouse.GetGroup("NBCreditsTuitionEducationTable");
            }
            // These three steps run before the `Taxpayer` branch, so they happen for both the
            // taxpayer and the spouse call.
            T1Client.T1ChildTaxBenefit.B[0] = childTaxBenefit.B[0];
            T1TaxUtil.CopyExpandableTable(T1Client.T1ChildCareExpenseTable, childCareExpenseTable, new int[0], new int[] { 1, 7 }, new int[0]);
            // The blank line is added after the copy, so it acts on the table as filled from last
            // year.
            T1Client.T1ChildCareExpenseTable.AddBlankLine(new int[] { 0, 1 }, new int[] { 0, 1 }, new int[0]);
            if (Taxpayer)
            {
                // The row is copied only when IsEmptyIncludes is false. `targetIndex` advances
                // only for copied rows, so empty source rows leave no gaps. For example, if source
                // row 0 is empty and row 1 is filled, row 1 lands at target 0.
                int lastIndex = dependantTable.GroupCount - 1;
                targetIndex = 0;
                index = 0;
                while (index <= lastIndex)
                {
                    ISingleGroup lastYearDependant = dependantTable.Group(index);
                    if (!lastYearDependant.IsEmptyIncludes(new int[] { 1 }, new int[] { 0, 1, 2 }, new int[0]))
                    {
                        // CheckGroup is called on `targetIndex` before the indexer reads that row
                        // of the target table.
                        T1Client.T1DependantTable.CheckGroup(targetIndex);
                        TSingleGroup dependant = T1Client.T1DependantTable[targetIndex];
                        // The lowest bit of string flag 5 decides the copy. When it is set, the
                        // value is copied and the field is marked FULL and CHECK. When it is
                        // clear, field 5 is left to the StringCopyIfOverridden call further down.
                        if (((int) lastYearDependant.SF[5] & 1) != 0)
                        {
                            dependant.AssignS(5, lastYearDependant, 5);
                            dependant.AndOrSF(5, FieldFlags.FULL, FieldFlags.CHECK);
                        }
                        dependant.S[0] = lastYearDependant.S[0];
                        // A null name becomes an empty string before Trim, so Trim is never called
                        // on null.
                        dependant.S[1] = (lastYearDependant.S[1] ?? string.Empty).Trim();
                        T1TaxUtil.StringCopyIfOverridden(dependant, lastYearDependant, new int[] { 2 });
                        // A relationship value of 3 is not carried. The new row gets 0 and a
                        // warning memo on field 1. Any other value is copied as is.
                        if (lastYearDependant.B[1] == 3)
                        {
                            dependant.B[1] = 0;
                            dependant.AppendMemo(OFDType.Warning, 1, T1Client.ResourceStrings[T12011Main.mstRelationshipNotValid], false);
                        }
                        else
                        {
                            dependant.B[1] = lastYearDependant.B[1];
                        }
                        // Real field 1 is copied here. The eligibility test below reads the same
                        // field from last year's row as the second argument to UnderAge.
                        dependant[1] = lastYearDependant[1];
                        T1TaxUtil.StringCopyIfOverridden(dependant, lastYearDependant, new int[] { 5, 6, 7, 8, 9, 10 });
                        T1TaxUtil.BooleanCopyIfOverridden(dependant, lastYearDependant, new int[] { 9 });
                        // B[3] is copied only when true. The B[4] test that follows reads last
                        // year's B[3], not the value just copied.
                        T1TaxUtil.BooleanCopyIfTrue(dependant, lastYearDependant, new int[] { 3 });
                        // B[4] is set to 1 only when last year had B[4] = 1 and B[3] = 0. In every
                        // other case the new row's B[4] is left as it was.
                        if ((lastYearDependant.B[4] == 1) && (lastYearDependant.B[3] == 0))
                        {
                            dependant.B[4] = 1;
                        }
                        T1TaxUtil.CopyStrings(dependant, lastYearDependant, new int[] { 4 });
                        // `new int[1]` is the array { 0 }, so this copies boolean field 0 when it
                        // is overridden.
                        T1TaxUtil.BooleanCopyIfOverridden(dependant, lastYearDependant, new int[1]);
                        // A dependant's eligibility flag (B[2]) is carried only when the
                        // relationship still qualifies. Parent and grandparent types always keep
                        // it. Son, daughter, grandchild, brother and sister keep it only if
                        // UnderAge(TaxDates[4], birth date, 19) holds or B[4] was 1. Every other
                        // type is reset to 0. The spouse branch below applies the same test with
                        // the sense inverted, so change both together.
                        if (!new ArrayList(new T12011Client.TDependantType[] { T12011Client.TDependantType.dtNotUsed2, T12011Client.TDependantType.dtGrandparent, T12011Client.TDependantType.dtFather, T12011Client.TDependantType.dtMother, T12011Client.TDependantType.dtGrandFather, T12011Client.TDependantType.dtGrandMother }).Contains((T12011Client.TDependantType) lastYearDependant.B[1]) && (!new ArrayList(new T12011Client.TDependantType[] { T12011Client.TDependantType.dtSon, T12011Client.TDependantType.dtDaughter, T12011Client.TDependantType.dtGrandchild, T12011Client.TDependantType.dtBrother, T12011Client.TDependantType.dtSister }).Contains((T12011Client.TDependantType) lastYearDependant.B[1]) || (!MathUtil.UnderAge(TaxDates[4], lastYearDependant[1], 19) && (lastYearDependant.B[4] != 1))))
                        {
                            dependant.B[2] = 0;
                        }
                        else
                        {
                            dependant.B[2] = lastYearDependant.B[2];
                        }
                        // These start at the federal rates for the federal pass. The switch below
                        // overwrites all four with the province's rates before the provincial
                        // pass.
                        decimal partTimeAmount = 120M;
                        decimal fullTimeAmount = 400M;
                        decimal partTimeTextbook = 20M;
                        decimal fullTimeTextbook = 65M;
                        // Federal education amount rebuilt from last year's inputs: field 21
                        // plus field 7, plus part-time months (field 8) times 140 (120 + 20
                        // textbook), plus full-time months (field 6) times 465 (400 + 65). For
                        // example, 4 full-time months with nothing else gives 4 * 465 = 1860.
                        decimal educationAmount = ((lastYearDependant[21] + lastYearDependant[7]) + (lastYearDependant[8] * (partTimeAmount + partTimeTextbook))) + (lastYearDependant[6] * (fullTimeAmount + fullTimeTextbook));
                        // FindLinkISingle returns last year's tuition row linked to this
                        // dependant, or null when none is linked. The null case leaves both
                        // deductions at zero.
                        ISingleGroup lastYearTuition = ((IPrimativeGroup) lastYearDependant).FindLinkISingle((IPrimativeGroup) tuitionTable);
                        // The spouse's dependant row is taken at the same source index as the
                        // taxpayer's, so the two prior-year tables are paired by position.
                        // `spouseDependantTable.Group(index)` is reached only when
                        // `LastYearSpouse` is non-null.
                        ISingleGroup spouseTuition = (LastYearSpouse != null) ? ((IPrimativeGroup) spouseDependantTable.Group(index)).FindLinkISingle((IPrimativeGroup) spouseTuitionTable) : null;
                        TSingleGroup provincialTuition;
                        decimal unusedAmount = 0M;
                        decimal transferAmount = 0M;
                        if (lastYearTuition != null)
                        {
                            // The unused amount is field 4 minus fields 5, 6 and 7 of the linked
                            // tuition row, passed through MathUtil.CFindPos. The transfer comes
                            // from field 2.
                            unusedAmount = MathUtil.CFindPos((((lastYearTuition[4] - lastYearTuition[5]) - lastYearTuition[6]) - lastYearTuition[7]));
                            transferAmount = lastYearTuition[2];
                            // The spouse's linked row supplies the transfer only when the
                            // taxpayer's own field 2 is zero. A non-zero taxpayer value always
                            // wins.
                            if ((transferAmount == decimal.Zero) && (spouseTuition != null))
                            {
                                transferAmount = spouseTuition[2];
                            }
                        }
                        else
                        {
                            unusedAmount = 0M;
                            transferAmount = 0M;
                        }
                        // Example: an education amount of 1860, an unused amount of 500 and a
                        // transfer of 300 gives CFindPos(1060). The federal result is stored
                        // before the switch reuses `lastYearTuition` and `spouseTuition` for the
                        // provincial tables.
                        dependant[21] = MathUtil.CFindPos((educationAmount - unusedAmount) - transferAmount);
                        // The memo is added only for a non-zero result. It fills the resource
                        // string's placeholder with 2005.
                        if (dependant[21] != decimal.Zero)
                        {
                            dependant.AppendMemo(OFDType.Default, 21, string.Format(T1Client.GPFormSet.Strings[T12011Main.mstPleaseVerifyTuitionCarryforward], 2005), false);
                        }
                        // The province comes from T1Info.B[11]. Each case sets that province's
                        // rates and swaps `lastYearTuition` and `spouseTuition` to the matching
                        // provincial tables. A province with no case, including QC, takes the
                        // default branch.
                        switch ((T1Province) T1Client.T1Info.B[11])
                        {
                            // Ontario uses 138 a part-time month and 461 a full-time month with no
                            // textbook part. For example, 3 full-time months add 3 * 461 = 1383.
                            case T1Province.ON:
                                partTimeAmount = 138M;
                                fullTimeAmount = 461M;
                                partTimeTextbook = 0M;
                                fullTimeTextbook = 0M;
                                lastYearTuition = ((IPrimativeGroup) lastYearDependant).FindLinkISingle((IPrimativeGroup) onTuitionTable);
                                provincialTuition = null;
                                if (lastYearTuition != null)
                                {
                                    // A blank row is added to this year's provincial table and
                                    // linked to the dependant only when last year had a linked
                                    // provincial row. No field of it is set here. Its non-null
                                    // value is part of the test after the switch.
                                    provincialTuition = T1Client.ONCreditsTuitionEducationTable.GetBlank();
                                    ((TPrimativeGroup) provincialTuition).AddLink(dependant);
                                }
                                // The spouse's provincial row is found through the spouse's
                                // dependant row at the same source index, as in the federal
                                // lookup.
                                if (LastYearSpouse != null)
                                {
                                    spouseTuition = ((IPrimativeGroup) spouseDependantTable.Group(index)).FindLinkISingle((IPrimativeGroup) spouseONTuitionTable);
                                }
                                else
                                {
                                    spouseTuition = null;
                                }
                                break;

                            // Alberta uses 180 a part-time month and 600 a full-time month. For
                            // example, 2 full-time months add 1200.
                            case T1Province.AB:
                                partTimeAmount = 180M;
                                fullTimeAmount = 600M;
                                partTimeTextbook = 0M;
                                fullTimeTextbook = 0M;
                                lastYearTuition = ((IPrimativeGroup) lastYearDependant).FindLinkISingle((IPrimativeGroup) abTuitionTable);
                                provincialTuition = null;
                                if (lastYearTuition != null)
                                {
                                    provincialTuition = T1Client.ABCreditsTuitionEducationTable.GetBlank();
                                    ((TPrimativeGroup) provincialTuition).AddLink(dependant);
                                }
                                if (LastYearSpouse != null)
                                {
                                    spouseTuition = ((IPrimativeGroup) spouseDependantTable.Group(index)).FindLinkISingle((IPrimativeGroup) spouseABTuitionTable);
                                }
                                else
                                {
                                    spouseTuition = null;
                                }
                                break;

                            case T1Province.MB:
                                partTimeAmount = 120M;
                                fullTimeAmount = 400M;
                                partTimeTextbook = 0M;
                                fullTimeTextbook = 0M;
                                lastYearTuition = ((IPrimativeGroup) lastYearDependant).FindLinkISingle((IPrimativeGroup) mbTuitionTable);
                                provincialTuition = null;
                                if (lastYearTuition != null)
                                {
                                    provincialTuition = T1Client.MBCreditsTuitionEducationTable.GetBlank();
                                    ((TPrimativeGroup) provincialTuition).AddLink(dependant);
                                }
                                if (LastYearSpouse != null)
                                {
                                    spouseTuition = ((IPrimativeGroup) spouseDependantTable.Group(index)).FindLinkISingle((IPrimativeGroup) spouseMBTuitionTable);
                                }
                                else
                                {
                                    spouseTuition = null;
                                }
                                break;

                            case T1Province.SK:
                                partTimeAmount = 120M;
                                fullTimeAmount = 400M;
                                partTimeTextbook = 0M;
                                fullTimeTextbook = 0M;
                                lastYearTuition = ((IPrimativeGroup) lastYearDependant).FindLinkISingle((IPrimativeGroup) skTuitionTable);
                                provincialTuition = null;
                                if (lastYearTuition != null)
                                {
                                    provincialTuition = T1Client.SKCreditsTuitionEducationTable.GetBlank();
                                    ((TPrimativeGroup) provincialTuition).AddLink(dependant);
                                }
                                if (LastYearSpouse != null)
                                {
                                    spouseTuition = ((IPrimativeGroup) spouseDependantTable.Group(index)).FindLinkISingle((IPrimativeGroup) spouseSKTuitionTable);
                                }
                                else
                                {
                                    spouseTuition = null;
                                }
                                break;

                            // BC, like the NL and NS cases, uses 60 part-time and 200 full-time.
                            // For example, 2 part-time months add 120.
                            case T1Province.BC:
                                partTimeAmount = 60M;
                                fullTimeAmount = 200M;
                                partTimeTextbook = 0M;
                                fullTimeTextbook = 0M;
                                lastYearTuition = ((IPrimativeGroup) lastYearDependant).FindLinkISingle((IPrimativeGroup) bcTuitionTable);
                                provincialTuition = null;
                                if (lastYearTuition != null)
                                {
                                    provincialTuition = T1Client.BCCreditsTuitionEducationTable.GetBlank();
                                    ((TPrimativeGroup) provincialTuition).AddLink(dependant);
                                }
                                if (LastYearSpouse != null)
                                {
                                    spouseTuition = ((IPrimativeGroup) spouseDependantTable.Group(index)).FindLinkISingle((IPrimativeGroup) spouseBCTuitionTable);
                                }
                                else
                                {
                                    spouseTuition = null;
                                }
                                break;

                            case T1Province.NU:
                                partTimeAmount = 120M;
                                fullTimeAmount = 400M;
                                partTimeTextbook = 0M;
                                fullTimeTextbook = 0M;
                                lastYearTuition = ((IPrimativeGroup) lastYearDependant).FindLinkISingle((IPrimativeGroup) nuTuitionTable);
                                provincialTuition = null;
                                if (lastYearTuition != null)
                                {
                                    provincialTuition = T1Client.NUCreditsTuitionEducationTable.GetBlank();
                                    ((TPrimativeGroup) provincialTuition).AddLink(dependant);
                                }
                                if (LastYearSpouse != null)
                                {
                                    spouseTuition = ((IPrimativeGroup) spouseDependantTable.Group(index)).FindLinkISingle((IPrimativeGroup) spouseNUTuitionTable);
                                }
                                else
                                {
                                    spouseTuition = null;
                                }
                                break;

                            case T1Province.NT:
                                partTimeAmount = 120M;
                                fullTimeAmount = 400M;
                                partTimeTextbook = 0M;
                                fullTimeTextbook = 0M;
                                lastYearTuition = ((IPrimativeGroup) lastYearDependant).FindLinkISingle((IPrimativeGroup) ntTuitionTable);
                                provincialTuition = null;
                                if (lastYearTuition != null)
                                {
                                    provincialTuition = T1Client.NTCreditsTuitionEducationTable.GetBlank();
                                    ((TPrimativeGroup) provincialTuition).AddLink(dependant);
                                }
                                if (LastYearSpouse != null)
                                {
                                    spouseTuition = ((IPrimativeGroup) spouseDependantTable.Group(index)).FindLinkISingle((IPrimativeGroup) spouseNTTuitionTable);
                                }
                                else
                                {
                                    spouseTuition = null;
                                }
                                break;

                            // Yukon is the only case that keeps the 20 and 65 textbook parts, so a
                            // full-time month counts 465. For example, 2 months give 930.
                            case T1Province.YT:
                                partTimeAmount = 120M;
                                fullTimeAmount = 400M;
                                partTimeTextbook = 20M;
                                fullTimeTextbook = 65M;
                                lastYearTuition = ((IPrimativeGroup) lastYearDependant).FindLinkISingle((IPrimativeGroup) ytTuitionTable);
                                provincialTuition = null;
                                if (lastYearTuition != null)
                                {
                                    provincialTuition = T1Client.YTCreditsTuitionEducationTable.GetBlank();
                                    ((TPrimativeGroup) provincialTuition).AddLink(dependant);
                                }
                                if (LastYearSpouse != null)
                                {
                                    spouseTuition = ((IPrimativeGroup) spouseDependantTable.Group(index)).FindLinkISingle((IPrimativeGroup) spouseYTTuitionTable);
                                }
                                else
                                {
                                    spouseTuition = null;
                                }
                                break;

                            case T1Province.NB:
                                partTimeAmount = 120M;
                                fullTimeAmount = 400M;
                                partTimeTextbook = 0M;
                                fullTimeTextbook = 0M;
                                lastYearTuition = ((IPrimativeGroup) lastYearDependant).FindLinkISingle((IPrimativeGroup) nbTuitionTable);
                                provincialTuition = null;
                                if (lastYearTuition != null)
                                {
                                    provincialTuition = T1Client.NBCreditsTuitionEducationTable.GetBlank();
                                    ((TPrimativeGroup) provincialTuition).AddLink(dependant);
                                }
                                if (LastYearSpouse != null)
                                {
                                    spouseTuition = ((IPrimativeGroup) spouseDependantTable.Group(index)).FindLinkISingle((IPrimativeGroup) spouseNBTuitionTable);
                                }
                                else
                                {
                                    spouseTuition = null;
                                }
                                break;

                            // The NL case reads the NF-named tables for both the taxpayer and the
                            // spouse.
                            case T1Province.NL:
                                partTimeAmount = 60M;
                                fullTimeAmount = 200M;
                                partTimeTextbook = 0M;
                                fullTimeTextbook = 0M;
                                lastYearTuition = ((IPrimativeGroup) lastYearDependant).FindLinkISingle((IPrimativeGroup) nfTuitionTable);
                                provincialTuition = null;
                                if (lastYearTuition != null)
                                {
                                    provincialTuition = T1Client.NFCreditsTuitionEducationTable.GetBlank();
                                    ((TPrimativeGroup) provincialTuition).AddLink(dependant);
                                }
                                if (LastYearSpouse != null)
                                {
                                    spouseTuition = ((IPrimativeGroup) spouseDependantTable.Group(index)).FindLinkISingle((IPrimativeGroup) spouseNFTuitionTable);
                                }
                                else
                                {
                                    spouseTuition = null;
                                }
                                break;

                            case T1Province.PE:
                                partTimeAmount = 120M;
                                fullTimeAmount = 400M;
                                partTimeTextbook = 0M;
                                fullTimeTextbook = 0M;
                                lastYearTuition = ((IPrimativeGroup) lastYearDependant).FindLinkISingle((IPrimativeGroup) peTuitionTable);
                                provincialTuition = null;
                                if (lastYearTuition != null)
                                {
                                    provincialTuition = T1Client.PECreditsTuitionEducationTable.GetBlank();
                                    ((TPrimativeGroup) provincialTuition).AddLink(dependant);
                                }
                                if (LastYearSpouse != null)
                                {
                                    spouseTuition = ((IPrimativeGroup) spouseDependantTable.Group(index)).FindLinkISingle((IPrimativeGroup) spousePETuitionTable);
                                }
                                else
                                {
                                    spouseTuition = null;
                                }
                                break;

                            case T1Province.NS:
                                partTimeAmount = 60M;
                                fullTimeAmount = 200M;
                                partTimeTextbook = 0M;
                                fullTimeTextbook = 0M;
                                lastYearTuition = ((IPrimativeGroup) lastYearDependant).FindLinkISingle((IPrimativeGroup) nsTuitionTable);
                                provincialTuition = null;
                                if (lastYearTuition != null)
                                {
                                    provincialTuition = T1Client.NSCreditsTuitionEducationTable.GetBlank();
                                    ((TPrimativeGroup) provincialTuition).AddLink(dependant);
                                }
                                if (LastYearSpouse != null)
                                {
                                    spouseTuition = ((IPrimativeGroup) spouseDependantTable.Group(index)).FindLinkISingle((IPrimativeGroup) spouseNSTuitionTable);
                                }
                                else
                                {
                                    spouseTuition = null;
                                }
                                break;

                            // With no province case, every rate is zero and every linked row is
                            // null. The provincial amount then reduces to fields 7 plus 9 with no
                            // deductions.
                            default:
                                lastYearTuition = null;
                                provincialTuition = null;
                                spouseTuition = null;
                                partTimeAmount = 0M;
                                fullTimeAmount = 0M;
                                partTimeTextbook = 0M;
                                fullTimeTextbook = 0M;
                                break;
                        }
                        // The provincial amount uses fields 7 and 9 where the federal one used 7
                        // and 21. The monthly counts in fields 8 and 6 are priced at the
                        // province's rates.
                        educationAmount = (lastYearDependant[7] + lastYearDependant[9]) + (lastYearDependant[8] * (partTimeAmount + partTimeTextbook)) + (lastYearDependant[6] * (fullTimeAmount + fullTimeTextbook));
                        // Both rows must be non-null. In each province case `provincialTuition` is
                        // non-null exactly when `lastYearTuition` is, and the default case leaves
                        // both null.
                        if ((lastYearTuition != null) && (provincialTuition != null))
                        {
                            unusedAmount = MathUtil.CFindPos((((lastYearTuition[4] - lastYearTuition[5]) - lastYearTuition[6]) - lastYearTuition[7]));
                            transferAmount = lastYearTuition[2];
                            // As in the federal pass, the spouse's provincial row supplies the
                            // transfer only when the taxpayer's field 2 is zero.
                            if ((transferAmount == decimal.Zero) && (spouseTuition != null))
                            {
                                transferAmount = spouseTuition[2];
                            }
                        }
                        else
                        {
                            unusedAmount = 0M;
                            transferAmount = 0M;
                        }
                        // For QC, field 9 is not written here, so the memo test below reads
                        // whatever field 9 already holds.
                        if (((T1Province) T1Client.T1Info.B[11]) != T1Province.QC)
                        {
                            dependant[9] = MathUtil.CFindPos((educationAmount - unusedAmount) - transferAmount);
                        }
                        if (dependant[9] != decimal.Zero)
                        {
                            dependant.AppendMemo(OFDType.Default, 9, string.Format(T1Client.GPFormSet.Strings[T12011Main.mstPleaseVerifyTuitionCarryforward], 2005), false);
                        }
                        // Advances only inside the non-empty branch, which keeps the target table
                        // packed.
                        targetIndex++;
                    }
                    index++;
                }
            }
            else
            {
                // The spouse branch has no empty-row filter, so `targetIndex` and `index` move
                // together and every source row gets a target row. Only B[2] is written; no
                // tuition amount is recomputed. The condition is the positive form of the taxpayer
                // branch's test, so the two must stay in step.
                int lastIndex = dependantTable.GroupCount - 1;
                targetIndex = 0;
                index = 0;
                while (index <= lastIndex)
                {
                    ISingleGroup lastYearDependant = dependantTable.Group(index);
                    // The target row is made available before it is read, as in the taxpayer
                    // branch.
                    T1Client.T1DependantTable.CheckGroup(targetIndex);
                    TSingleGroup dependant = T1Client.T1DependantTable[targetIndex];
                    if (new ArrayList(new T12011Client.TDependantType[] { T12011Client.TDependantType.dtNotUsed2, T12011Client.TDependantType.dtGrandparent, T12011Client.TDependantType.dtFather, T12011Client.TDependantType.dtMother, T12011Client.TDependantType.dtGrandFather, T12011Client.TDependantType.dtGrandMother }).Contains((T12011Client.TDependantType) lastYearDependant.B[1]) || (new ArrayList(new T12011Client.TDependantType[] { T12011Client.TDependantType.dtSon, T12011Client.TDependantType.dtDaughter, T12011Client.TDependantType.dtGrandchild, T12011Client.TDependantType.dtBrother, T12011Client.TDependantType.dtSister }).Contains((T12011Client.TDependantType) lastYearDependant.B[1]) && (MathUtil.UnderAge(TaxDates[4], lastYearDependant[1], 19) || (lastYearDependant.B[4] == 1))))
                    {
                        dependant.B[2] = lastYearDependant.B[2];
                    }
                    else
                    {
                        dependant.B[2] = 0;
                    }
                    targetIndex++;
                    index++;
                }
            }
        }

        /// <summary>
        /// Walks last year's T3Table and adds one new T3 row by GetBlank for each non-empty prior
        /// slip. The new table therefore grows by the number of non-empty slips, with no index
        /// kept. RL16 data is looked at only when last year's TP1Calc.B[2] is above zero.
        /// </summary>
        public static void CalcCarryForward_LoadSlipInformation_CopyT3Slips(T12011Client T1Client, IGPClient LastYear)
        {
            int index;
            int lastIndex;
            IExpandingGroup t3Table = (IExpandingGroup) LastYear.GetGroup("T3Table");
            ISingleGroup tp1Calc = (ISingleGroup) LastYear.GetGroup("TP1Calc");
            IExpandingGroup rl16Table = (IExpandingGroup) LastYear.GetGroup("RL16Table");
            lastIndex = t3Table.GroupCount - 1;
            for (index = 0; index <= lastIndex; index++)
            {
                TSingleGroup target;
                ISingleGroup lastYearSlip = t3Table.Group(index);
                // `new int[1]` is { 0 }, so emptiness is judged on field 0 in the second set. Only
                // slips that test non-empty produce a new row.
                if (!lastYearSlip.IsEmptyIncludes(new int[0], new int[1], new int[0]))
                {
                    target = T1Client.T3Table.GetBlank();
                    T1TaxUtil.CopyStrings(target, lastYearSlip, new int[] { 0, 1 });
                    // Fields 38 and 39 are merged into field 39 on the new slip.
                    target[39] = lastYearSlip.Sum(new int[] { 38, 39 });
                    // `new int[1]` copies real field 0 only.
                    T1TaxUtil.CopyReals(target, lastYearSlip, new int[1]);
                    // Field 19 is carried only when its flag has bit 1 set and the value is
                    // above zero. It is then marked FULL and CHECK.
                    if ((((int) lastYearSlip.RF[19] & 1) != 0) && (lastYearSlip[19] > decimal.Zero))
                    {
                        T1TaxUtil.CopyReals(target, lastYearSlip, new int[] { 19 });
                        target.AndOrRF(19, FieldFlags.FULL, FieldFlags.CHECK);
                    }
                    // The RL16 lookup is skipped entirely when TP1Calc.B[2] is zero or below, so
                    // no RL16 row is created.
                    if (tp1Calc.B[2] > 0)
                    {
                        // The RL16 row is found through last year's T3 slip link. A slip with no
                        // linked RL16 gets no new RL16 row.
                        ISingleGroup lastYearRl16 = ((IPrimativeGroup) lastYearSlip).FindLinkISingle((IPrimativeGroup) rl16Table);
                        if (lastYearRl16 != null)
                        {
                            // The new RL16 row is linked from the new T3 row. Here the link runs
                            // from the slip to the RL16 row, while in the dependant method it runs
                            // from the provincial tuition row to the dependant.
                            TSingleGroup rl16Slip = T1Client.RL16Table.GetBlank();
                            ((TPrimativeGroup) target).AddLink(rl16Slip);
                            // Fields 44 and 45 are summed into field 45 when either of them
                            // was flagged last year.
                            if ((((int) lastYearRl16.RF[44] & 1) != 0) || (((int) lastYearRl16.RF[45] & 1) != 0))
                            {
                                // When neither flag has its lowest bit set, the new RL16 row stays
                                // linked but has no field set here.
                                rl16Slip[45] = lastYearRl16.Sum(new int[] { 44, 45 });
                                rl16Slip.AndOrRF(45, FieldFlags.FULL, FieldFlags.CHECK);
                            }
                        }
                    }
                }
            }
        }
    }
}
