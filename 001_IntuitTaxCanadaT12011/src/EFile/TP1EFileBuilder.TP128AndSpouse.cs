/*
 * Builds XML for an e-file return from the client's form data. BuildTP128 walks the TP128 copies
 * together with the per-copy owner, CCA, client and TP1086 groups at the same index. It writes one
 * TP_128 element, with a nested financial block, for each copy that passes its check, and numbers
 * those elements from a running index that the caller passes in and gets back. BuildSpouse runs
 * the spouse builders in a fixed sequence, and each of them writes values from the client's forms
 * onto the same spouse element.
 */
using System;
using System.Xml.Linq;
using Intuit.Tax.Engine.EFile;
using Intuit.Tax.Canada.T12011.Client;
using Intuit.Tax.Engine.Group;

namespace Intuit.Tax.Canada.T12011.EFile
{
    public partial class TP1EFileBuilder : IEFileBuilder
    {
        /// <summary>
        /// Returns the last index used. The first element emitted gets startIndex + 1, and skipped
        /// copies use no number. Example: with startIndex 3 and three copies where only the second
        /// has B[4] = 0, the elements get ZG values 4 and 5, and the method returns 5. With no
        /// copies it returns startIndex unchanged.
        /// </summary>
        private static int BuildTP128(T12011Client t1Client, XElement @return, int startIndex)
        {
            int curIndex = startIndex;

            // The count comes from TP128 alone, so each of the other groups read below must have
            // an entry at every copy index that TP128 has.
            for (int curTP128 = 0; curTP128 < t1Client.TP128.CopyCount; curTP128++)
            {
                TSingleGroup tp128 = t1Client.TP128[curTP128];
                TSingleGroup tp128Client = t1Client.TP128Client[curTP128];
                TExpandingGroup tp128Owners = t1Client.TP128Owners[curTP128];
                TExpandingGroup tp128CCA = t1Client.TP128CCA[curTP128];
                TSingleGroup tp1086 = t1Client.TP1086[curTP128];
                TExpandingGroup tp1086Recipients = t1Client.TP1086RecipientTable[curTP128];

                // Copies whose B[4] is not positive produce no element and use no index number.
                if (tp128.B[4] > 0)
                {
                    // Pre-increment, so the value written as ZG and the value returned both end on
                    // the last number used.
                    int tp128Index = ++curIndex;
                    // The container is looked up before it is created, so every qualifying copy
                    // adds its TP_128 to one shared Donnees_Financieres_Choisies element rather
                    // than creating one per copy.
                    XElement financialData = @return.Element(XName.Get("Donnees_Financieres_Choisies")) ?? @return.AddElement(new XElement(XName.Get("Donnees_Financieres_Choisies")));
                    XElement tp128Element = financialData.AddElement(new XElement(XName.Get("TP_128")));

                    tp128Element.AddNumberValue("ZG", tp128Index, true);
                    tp128Element.AddStringValue("Z5", "531111", true);
                    tp128Element.AddStringValue("Z6", "1", true);
                    tp128Element.AddStringValue("Z7", tp128.S[10], true);
                    tp128Element.AddDateValue("Z8", tp128.R[4], true);
                    tp128Element.AddDateValue("Z9", tp128.R[5], true);
                    // Joins S[3] and S[4] with a space and then trims. If either part is empty no
                    // stray space is left, so "A" with "" gives "A".
                    tp128Element.AddStringValue("Z16", (tp128.S[3] + " " + tp128.S[4]).Trim(), true);
                    tp128Element.AddStringValue("Z18", tp128.S[5], true);
                    tp128Element.AddStringValue("Z19", tp128.S[6], true);
                    tp128Element.AddStringValue("Z20", Intuit.Tax.ProfileSupport.Util.StrUtil.StripSpacesAndHyphens(tp128.S[7]), true);
                    tp128Element.AddStringValue("Z22", FormatIdentificationNumber(tp128.S[8]), true);
                    tp128Element.AddStringValue("Z24", FormatPartnershipIdentificationNumber(tp128.S[9]), true);
                    // Writes the constant 1. Whether B[0] equals 1 is passed to the helper as its
                    // condition argument, and B[1] is used the same way for Z33.
                    tp128Element.AddNumberValue("Z32", decimal.One, tp128.B[0] == 1);
                    tp128Element.AddNumberValue("Z33", decimal.One, tp128.B[1] == 1);
                    tp128Element.AddNumberValue("Z34", tp128.R[1], true);
                    tp128Element.AddCurrencyValue("Z36", tp128.R[2], true);
                    tp128Element.AddCurrencyValue("Z38", tp128Owners[0].R[0], true);

                    // The checks run in order, so a row-0 share of exactly 100 gives code 1
                    // whatever B[2] holds. Otherwise B[2] == 1 gives 3, and anything else gives 2.
                    if (tp128Owners[0].R[0] == 100)
                    {
                        tp128Element.AddNumberValue("Z40", decimal.One, true);
                    }
                    else if (tp128.B[2] == 1)
                    {
                        tp128Element.AddNumberValue("Z40", 3, true);
                    }
                    else
                    {
                        tp128Element.AddNumberValue("Z40", 2, true);
                    }

                    // This is called with 6 before any owner row above 0 is indexed. Row 6 is the
                    // highest row the slots below can reach, when the start is 2.
                    tp128Owners.CheckGroup(6);

                    // Picks the first of five consecutive owner rows for the Z50–Z67 slots. A
                    // positive share in row 1 starts them at row 1 (rows 1–5); otherwise they
                    // start at row 2 (rows 2–6), skipping row 1.
                    int tp128PartnerIndex = tp128Owners[1].R[0] > 0 ? 1 : 2;
                    tp128Element.AddStringValue("Z50", Intuit.Tax.ProfileSupport.Util.StrUtil.StripSpacesAndHyphens(tp128Owners[tp128PartnerIndex].S[2]), true);
                    tp128Element.AddCurrencyValue("Z51", tp128Owners[tp128PartnerIndex].R[0], true);

                    // Each slot pairs the S[2] identifier and the R[0] amount of one owner row, at
                    // offsets 1 to 4 from the start row.
                    tp128Element.AddStringValue("Z55", Intuit.Tax.ProfileSupport.Util.StrUtil.StripSpacesAndHyphens(tp128Owners[tp128PartnerIndex + 1].S[2]), true);
                    tp128Element.AddCurrencyValue("Z56", tp128Owners[tp128PartnerIndex + 1].R[0], true);

                    tp128Element.AddStringValue("Z60", Intuit.Tax.ProfileSupport.Util.StrUtil.StripSpacesAndHyphens(tp128Owners[tp128PartnerIndex + 2].S[2]), true);
                    tp128Element.AddCurrencyValue("Z61", tp128Owners[tp128PartnerIndex + 2].R[0], true);

                    tp128Element.AddStringValue("Z65", Intuit.Tax.ProfileSupport.Util.StrUtil.StripSpacesAndHyphens(tp128Owners[tp128PartnerIndex + 3].S[2]), true);
                    tp128Element.AddCurrencyValue("Z66", tp128Owners[tp128PartnerIndex + 3].R[0], true);

                    // The fifth slot writes its identifier as Z64 and its amount as Z67, so these
                    // two tags are not paired the way the earlier slots' tags are.
                    tp128Element.AddStringValue("Z64", Intuit.Tax.ProfileSupport.Util.StrUtil.StripSpacesAndHyphens(tp128Owners[tp128PartnerIndex + 4].S[2]), true);
                    tp128Element.AddCurrencyValue("Z67", tp128Owners[tp128PartnerIndex + 4].R[0], true);
    
                    // The tables below go into this child element of the current TP_128 element,
                    // not onto TP_128 itself.
                    XElement fi = tp128Element.AddElement(new XElement(XName.Get("Informations_financieres")));

                    /* GROSS INCOME TABLE */
                    fi.AddCurrencyValue("Z110", tp128.R[8], true);
                    // Income amounts read R[9] through R[25] at odd indexes, plus R[33]. The
                    // expense table reads the even index just after each of them (R[10] through
                    // R[26], then R[34]).
                    fi.AddCurrencyValue("Z200", tp128.R[9], true);
                    fi.AddCurrencyValue("Z210", tp128.R[11], true);
                    fi.AddCurrencyValue("Z212", tp128.R[13], true);
                    fi.AddCurrencyValue("Z214", tp128.R[15], true);
                    fi.AddCurrencyValue("Z216", tp128.R[17], true);
                    fi.AddCurrencyValue("Z228", tp128.R[19], true);
                    fi.AddCurrencyValue("Z230", tp128.R[21], true);
                    fi.AddCurrencyValue("Z234", tp128.R[23], true);
                    fi.AddCurrencyValue("Z238", tp128.R[25], true);
                    fi.AddCurrencyValue("Z246", tp128.R[33], true);
                    fi.AddStringValue("Z24A", tp128.S[17], true);

                    /* EXPENSE TABLE */
                    fi.AddCurrencyValue("Z300", tp128.R[10], true);
                    fi.AddCurrencyValue("Z310", tp128.R[12], true);
                    fi.AddCurrencyValue("Z312", tp128.R[14], true);
                    fi.AddCurrencyValue("Z314", tp128.R[16], true);
                    fi.AddCurrencyValue("Z316", tp128.R[18], true);
                    fi.AddCurrencyValue("Z328", tp128.R[20], true);
                    fi.AddCurrencyValue("Z330", tp128.R[22], true);
                    fi.AddCurrencyValue("Z334", tp128.R[24], true);
                    fi.AddCurrencyValue("Z338", tp128.R[26], true);
                    fi.AddCurrencyValue("Z346", tp128.R[34], true);

                    /* OTHER INCOME TABLE */
                    fi.AddCurrencyValue("Z372", tp128Owners[0].R[1], true);
                    fi.AddCurrencyValue("Z373", tp128Client.R[12], true);
                    fi.AddStringValue("Z37A", tp128Client.S[4], true);
                    fi.AddCurrencyValue("Z375", tp128Client.R[14], true);
                    fi.AddCurrencyValue("Z377", tp128Client.R[16], true);
                    // Written as a number rather than as currency, unlike the other values in this
                    // table.
                    fi.AddNumberValue("Z380", tp128Client.R[31], true);
                    fi.AddCurrencyValue("Z390", tp128Client.R[24], true);
                    fi.AddCurrencyValue("Z391", tp128Client.R[25], true);
                    fi.AddCurrencyValue("Z393", tp128Client.R[27], true);
                    fi.AddCurrencyValue("Z394", tp128Client.R[28], true);

                    /* CCA TABLE */
                    fi.AddClassValue("Z401", tp128CCA, 0, 11, true);
                    fi.AddClassValue("Z411", tp128CCA, 1, 11, true);
                    fi.AddClassValue("Z421", tp128CCA, 2, 11, true);
                    fi.AddClassValue("Z431", tp128CCA, 3, 11, true);
                    fi.AddClassValue("Z441", tp128CCA, 4, 11, true);
                    fi.AddClassValue("Z451", tp128CCA, 5, 11, true);
                    fi.AddClassValue("Z461", tp128CCA, 6, 11, true);

                    fi.AddExpandingCurrencyValue("Z402", tp128CCA, 0, 2, true);
                    fi.AddExpandingCurrencyValue("Z412", tp128CCA, 1, 2, true);
                    fi.AddExpandingCurrencyValue("Z422", tp128CCA, 2, 2, true);
                    fi.AddExpandingCurrencyValue("Z432", tp128CCA, 3, 2, true);
                    fi.AddExpandingCurrencyValue("Z442", tp128CCA, 4, 2, true);
                    fi.AddExpandingCurrencyValue("Z452", tp128CCA, 5, 2, true);
                    fi.AddExpandingCurrencyValue("Z462", tp128CCA, 6, 2, true);
                    fi.AddExpandingCurrencyValue("Z403", tp128CCA, 0, 3, true);
                    fi.AddExpandingCurrencyValue("Z413", tp128CCA, 1, 3, true);
                    fi.AddExpandingCurrencyValue("Z423", tp128CCA, 2, 3, true);
                    fi.AddExpandingCurrencyValue("Z433", tp128CCA, 3, 3, true);
                    fi.AddExpandingCurrencyValue("Z443", tp128CCA, 4, 3, true);
                    fi.AddExpandingCurrencyValue("Z453", tp128CCA, 5, 3, true);
                    fi.AddExpandingCurrencyValue("Z463", tp128CCA, 6, 3, true);
                    fi.AddExpandingCurrencyValue("Z404", tp128CCA, 0, 4, true);
                    fi.AddExpandingCurrencyValue("Z414", tp128CCA, 1, 4, true);
                    fi.AddExpandingCurrencyValue("Z424", tp128CCA, 2, 4, true);
                    fi.AddExpandingCurrencyValue("Z434", tp128CCA, 3, 4, true);
                    fi.AddExpandingCurrencyValue("Z444", tp128CCA, 4, 4, true);
                    fi.AddExpandingCurrencyValue("Z454", tp128CCA, 5, 4, true);
                    fi.AddExpandingCurrencyValue("Z464", tp128CCA, 6, 4, true);

                    // Depends only on the client group's R[19], but it is combined with each CCA
                    // row's own R[9] check below and also serves as the condition for Z500.
                    bool removeCCA = tp128Client.R[19] > 0;
                    // These calls index tp128CCA rows directly, so each one is guarded by
                    // GroupCount. A group with three rows writes only Z409, Z419 and Z429. Each
                    // call's condition also needs that row's R[9] to be positive.
                    if (tp128CCA.GroupCount > 0)
                    {
                        fi.AddCurrencyValue("Z409", tp128CCA[0].R[9], removeCCA && tp128CCA[0].R[9] > 0);
                    }
                    if (tp128CCA.GroupCount > 1)
                    {
                        fi.AddCurrencyValue("Z419", tp128CCA[1].R[9], removeCCA && tp128CCA[1].R[9] > 0);
                    }
                    if (tp128CCA.GroupCount > 2)
                    {
                        fi.AddCurrencyValue("Z429", tp128CCA[2].R[9], removeCCA && tp128CCA[2].R[9] > 0);
                    }
                    if (tp128CCA.GroupCount > 3)
                    {
                        fi.AddCurrencyValue("Z439", tp128CCA[3].R[9], removeCCA && tp128CCA[3].R[9] > 0);
                    }
                    if (tp128CCA.GroupCount > 4)
                    {
                        fi.AddCurrencyValue("Z449", tp128CCA[4].R[9], removeCCA && tp128CCA[4].R[9] > 0);
                    }
                    if (tp128CCA.GroupCount > 5)
                    {
                        fi.AddCurrencyValue("Z459", tp128CCA[5].R[9], removeCCA && tp128CCA[5].R[9] > 0);
                    }
                    if (tp128CCA.GroupCount > 6)
                    {
                        fi.AddCurrencyValue("Z469", tp128CCA[6].R[9], removeCCA && tp128CCA[6].R[9] > 0);
                    }

                    fi.AddCurrencyValue("Z500", tp128Client.R[29], removeCCA);
                    // Passes true, unlike Z500 just above, which passes removeCCA.
                    fi.AddCurrencyValue("Z600", tp128Client.R[30], true);

                    // This flag is the condition argument for every TP1086 value that follows,
                    // down to V950.
                    bool addTP1086 = tp1086.B[1] > 0;
                    // V900 is written only when the flag is set and R[1] is positive. Its branch
                    // order differs from Z40: B[2] == 0 is tested before the 100 share. A 100%
                    // owner with B[2] == 0 therefore gets 2 here, where Z40 gave 1.
                    if (addTP1086 && tp1086.R[1] > 0)
                    {
                        if (tp128.B[2] == 0)
                        {
                            fi.AddNumberValue("V900", 2, true);
                        }
                        else if (tp128Owners[0].R[0] == 100)
                        {
                            fi.AddNumberValue("V900", decimal.One, true);
                        }
                        else
                        {
                            fi.AddNumberValue("V900", 3, true);
                        }
                    }
                    // Recipient rows 0 to 12 give V901–V909, then V90A–V90D, each holding that
                    // row's S[3] with spaces and hyphens removed. Each one is guarded by
                    // GroupCount because the row is indexed directly.
                    if (tp1086Recipients.GroupCount > 0)
                    {
                        fi.AddStringValue("V901", Intuit.Tax.ProfileSupport.Util.StrUtil.StripSpacesAndHyphens(tp1086Recipients[0].S[3]), addTP1086);
                    }
                    if (tp1086Recipients.GroupCount > 1)
                    {
                        fi.AddStringValue("V902", Intuit.Tax.ProfileSupport.Util.StrUtil.StripSpacesAndHyphens(tp1086Recipients[1].S[3]), addTP1086);
                    }
                    if (tp1086Recipients.GroupCount > 2)
                    {
                        fi.AddStringValue("V903", Intuit.Tax.ProfileSupport.Util.StrUtil.StripSpacesAndHyphens(tp1086Recipients[2].S[3]), addTP1086);
                    }
                    if (tp1086Recipients.GroupCount > 3)
                    {
                        fi.AddStringValue("V904", Intuit.Tax.ProfileSupport.Util.StrUtil.StripSpacesAndHyphens(tp1086Recipients[3].S[3]), addTP1086);
                    }
                    if (tp1086Recipients.GroupCount > 4)
                    {
                        fi.AddStringValue("V905", Intuit.Tax.ProfileSupport.Util.StrUtil.StripSpacesAndHyphens(tp1086Recipients[4].S[3]), addTP1086);
                    }
                    if (tp1086Recipients.GroupCount > 5)
                    {
                        fi.AddStringValue("V906", Intuit.Tax.ProfileSupport.Util.StrUtil.StripSpacesAndHyphens(tp1086Recipients[5].S[3]), addTP1086);
                    }
                    if (tp1086Recipients.GroupCount > 6)
                    {
                        fi.AddStringValue("V907", Intuit.Tax.ProfileSupport.Util.StrUtil.StripSpacesAndHyphens(tp1086Recipients[6].S[3]), addTP1086);
                    }
                    if (tp1086Recipients.GroupCount > 7)
                    {
                        fi.AddStringValue("V908", Intuit.Tax.ProfileSupport.Util.StrUtil.StripSpacesAndHyphens(tp1086Recipients[7].S[3]), addTP1086);
                    }
                    if (tp1086Recipients.GroupCount > 8)
                    {
                        fi.AddStringValue("V909", Intuit.Tax.ProfileSupport.Util.StrUtil.StripSpacesAndHyphens(tp1086Recipients[8].S[3]), addTP1086);
                    }
                    if (tp1086Recipients.GroupCount > 9)
                    {
                        fi.AddStringValue("V90A", Intuit.Tax.ProfileSupport.Util.StrUtil.StripSpacesAndHyphens(tp1086Recipients[9].S[3]), addTP1086);
                    }
                    if (tp1086Recipients.GroupCount > 10)
                    {
                        fi.AddStringValue("V90B", Intuit.Tax.ProfileSupport.Util.StrUtil.StripSpacesAndHyphens(tp1086Recipients[10].S[3]), addTP1086);
                    }
                    if (tp1086Recipients.GroupCount > 11)
                    {
                        fi.AddStringValue("V90C", Intuit.Tax.ProfileSupport.Util.StrUtil.StripSpacesAndHyphens(tp1086Recipients[11].S[3]), addTP1086);
                    }
                    if (tp1086Recipients.GroupCount > 12)
                    {
                        fi.AddStringValue("V90D", Intuit.Tax.ProfileSupport.Util.StrUtil.StripSpacesAndHyphens(tp1086Recipients[12].S[3]), addTP1086);
                    }
                    // Rows 0 to 11 write S[4] through FormatIdentificationNumber, each guarded the
                    // same way. Row 12 goes through the expanding helper instead, and that path
                    // does not call FormatIdentificationNumber.
                    if (tp1086Recipients.GroupCount > 0)
                    {
                        fi.AddStringValue("V911", FormatIdentificationNumber(tp1086Recipients[0].S[4]), addTP1086);
                    }
                    if (tp1086Recipients.GroupCount > 1)
                    {
                        fi.AddStringValue("V912", FormatIdentificationNumber(tp1086Recipients[1].S[4]), addTP1086);
                    }
                    if (tp1086Recipients.GroupCount > 2)
                    {
                        fi.AddStringValue("V913", FormatIdentificationNumber(tp1086Recipients[2].S[4]), addTP1086);
                    }
                    if (tp1086Recipients.GroupCount > 3)
                    {
                        fi.AddStringValue("V914", FormatIdentificationNumber(tp1086Recipients[3].S[4]), addTP1086);
                    }
                    if (tp1086Recipients.GroupCount > 4)
                    {
                        fi.AddStringValue("V915", FormatIdentificationNumber(tp1086Recipients[4].S[4]), addTP1086);
                    }
                    if (tp1086Recipients.GroupCount > 5)
                    {
                        fi.AddStringValue("V916", FormatIdentificationNumber(tp1086Recipients[5].S[4]), addTP1086);
                    }
                    if (tp1086Recipients.GroupCount > 6)
                    {
                        fi.AddStringValue("V917", FormatIdentificationNumber(tp1086Recipients[6].S[4]), addTP1086);
                    }
                    if (tp1086Recipients.GroupCount > 7)
                    {
                        fi.AddStringValue("V918", FormatIdentificationNumber(tp1086Recipients[7].S[4]), addTP1086);
                    }
                    if (tp1086Recipients.GroupCount > 8)
                    {
                        fi.AddStringValue("V919", FormatIdentificationNumber(tp1086Recipients[8].S[4]), addTP1086);
                    }
                    if (tp1086Recipients.GroupCount > 9)
                    {
                        fi.AddStringValue("V91A", FormatIdentificationNumber(tp1086Recipients[9].S[4]), addTP1086);
                    }
                    if (tp1086Recipients.GroupCount > 10)
                    {
                        fi.AddStringValue("V91B", FormatIdentificationNumber(tp1086Recipients[10].S[4]), addTP1086);
                    }
                    if (tp1086Recipients.GroupCount > 11)
                    {
                        fi.AddStringValue("V91C", FormatIdentificationNumber(tp1086Recipients[11].S[4]), addTP1086);
                    }
                    fi.AddExpandingStringValue("V91D", tp1086Recipients, 12, 4, addTP1086);

                    // Column 0 amounts for recipient rows 0 to 12, passed to the helper by row
                    // number, so no GroupCount guard is used here.
                    fi.AddExpandingCurrencyValue("V921", tp1086Recipients, 0, 0, addTP1086);
                    fi.AddExpandingCurrencyValue("V922", tp1086Recipients, 1, 0, addTP1086);
                    fi.AddExpandingCurrencyValue("V923", tp1086Recipients, 2, 0, addTP1086);
                    fi.AddExpandingCurrencyValue("V924", tp1086Recipients, 3, 0, addTP1086);
                    fi.AddExpandingCurrencyValue("V925", tp1086Recipients, 4, 0, addTP1086);
                    fi.AddExpandingCurrencyValue("V926", tp1086Recipients, 5, 0, addTP1086);
                    fi.AddExpandingCurrencyValue("V927", tp1086Recipients, 6, 0, addTP1086);
                    fi.AddExpandingCurrencyValue("V928", tp1086Recipients, 7, 0, addTP1086);
                    fi.AddExpandingCurrencyValue("V929", tp1086Recipients, 8, 0, addTP1086);
                    fi.AddExpandingCurrencyValue("V92A", tp1086Recipients, 9, 0, addTP1086);
                    fi.AddExpandingCurrencyValue("V92B", tp1086Recipients, 10, 0, addTP1086);
                    fi.AddExpandingCurrencyValue("V92C", tp1086Recipients, 11, 0, addTP1086);
                    fi.AddExpandingCurrencyValue("V92D", tp1086Recipients, 12, 0, addTP1086);
                    // The same R[1] that, together with the flag, decides whether V900 is written.
                    fi.AddCurrencyValue("V950", tp1086.R[1], addTP1086);
                }
            }
            // The running index after all copies. The caller can pass it back as the start for
            // later numbering.
            return curIndex;
        }

        /// <summary>
        /// Each builder writes onto the same spouse element, so this call order is the order in
        /// which their values are added. The jacket also writes some schedule totals (TP123, TP431,
        /// TP476, TP477) before the schedule builders run.
        /// </summary>
        private static void BuildSpouse(T12011Client t1Client, XElement spouse)
        {
            /* SPOUSE JACKET */
            BuildSpouseJacket(t1Client, spouse);

            /* SCHEDULE B */
            BuildSpouseTP1B(t1Client, spouse);

            /* SCHEDULE C */
            BuildSpouseTP1C(t1Client, spouse);

            /* SCHEDULE J */
            BuildSpouseTP1J(t1Client, spouse);

            /* SCHEDULE K */
            BuildSpouseTP1K(t1Client, spouse);

            /* SCHEDULE P */
            BuildSpouseTP1P(t1Client, spouse);

            /* SCHEDULE Q */
            BuildSpouseTP1Q(t1Client, spouse);
        }

        /// <summary>
        /// Reads the spouse values from T1Info and TP1. TP50 writes the constant 1, with TP1.B[7]
        /// == 1 as its condition. TP51 is the only call here that passes a second boolean to the
        /// currency helper.
        /// </summary>
        private static void BuildSpouseJacket(T12011Client t1Client, XElement spouse)
        {
            /* BEGIN */
            spouse.AddStringValue("TP31", t1Client.T1Info.S[24], true);
            spouse.AddStringValue("TP32", t1Client.T1Info.S[23], true);
            spouse.AddDateValue("TP36", t1Client.T1Info.R[1], true);
            spouse.AddDateValue("TP37", t1Client.TP1.R[9], true);
            spouse.AddStringValue("TP41", Intuit.Tax.ProfileSupport.Util.StrUtil.StripSpacesAndHyphens(t1Client.TP1.S[13]), true);
            spouse.AddNumberValue("TP50", decimal.One, t1Client.TP1.B[7] == 1);
            spouse.AddCurrencyValue("TP51", t1Client.TP1.R[7], true, true);
            spouse.AddStringValue("TP52", t1Client.TP1.S[24], true);

            /* SPOUSE SCHEDULE B */
            spouse.AddCurrencyValue("TP123", t1Client.TP1.R[216], true);

            /* SPOUSE SCHEDULE C */
            spouse.AddCurrencyValue("TP431", t1Client.TP1.R[41], t1Client.TP1.R[40] > 0);
            // TP431 above writes R[41] but takes its condition from R[40] being positive, so the
            // condition and the amount come from different fields.
            spouse.AddCurrencyValue("TP4513", t1Client.TP1.R[225], true);

            /* SPOUSE SCHEDULE P */
            spouse.AddCurrencyValue("TP476", t1Client.TP1.R[192], true);

            /* SPOUSE SCHEDULE Q */
            spouse.AddCurrencyValue("TP477", t1Client.TP1.R[196], true);
        }

        /// <summary>
        /// One condition is shared by all seven Schedule B values. It needs TP1Calc.B[2] above 1,
        /// so a value of exactly 1 fails, and ScheduleB.B[0] must be positive.
        /// </summary>
        private static void BuildSpouseTP1B(T12011Client t1Client, XElement spouse)
        {
            bool removeSpouseT5 = t1Client.TP1Calc.B[2] > 1 && t1Client.TP1ScheduleB.B[0] > 0;

            /* B23 - TOTAL OF AMOUNTS SHOWN 12 */
            spouse.AddCurrencyValue("B23", t1Client.TP1ScheduleB.R[7], removeSpouseT5);

            /* B33 - TOTAL OF AMOUNTS SHOWN ON FORM 13 */
            spouse.AddCurrencyValue("B33", t1Client.TP1ScheduleB.R[14], removeSpouseT5);

            /* B3411 - TOTAL AMOUNTS OF TAXABLE ELIGIBLE DIVIDEND FROM CANADIAN CORPORATION */
            spouse.AddCurrencyValue("B3411", t1Client.TP1ScheduleB.R[54], removeSpouseT5);

            /* B3421 - TOTAL AMOUNTS OF OTHER THAN ELIGIBLE DIVIDEND FROM CANADIAN CORPORATION */
            spouse.AddCurrencyValue("B3421", t1Client.TP1ScheduleB.R[56], removeSpouseT5);

            /* B3431 - TOTAL AMOUNTS OF NON-TAXABLE ELIGIBLE DIVIDEND FROM CANADIAN CORPORATION */
            spouse.AddCurrencyValue("B3431", t1Client.TP1ScheduleB.R[58], removeSpouseT5);

            /* B3441 - TOTAL AMOUNTS OF NON-TAXABLE ELIGIBLE DIVIDEND ADJUSTMENTS */
            spouse.AddCurrencyValue("B3441", t1Client.TP1ScheduleB.R[60], removeSpouseT5);

            /* 3451 - NET ELIGIBLE DIVIDEND FROM CANADIAN CORPORATION */
            spouse.AddCurrencyValue("B3451", t1Client.TP1ScheduleB.R[71], removeSpouseT5);
        }

        /// <summary>
        /// The amount is R[21], but the condition is R[49] being strictly above zero. Zero or a
        /// negative value in R[49] fails it.
        /// </summary>
        private static void BuildSpouseTP1C(T12011Client t1Client, XElement spouse)
        {
            /* C96 - NET PROFESSIONAL INCOME */
            spouse.AddCurrencyValue("C96", t1Client.TP1ScheduleC.R[21], t1Client.TP1ScheduleC.R[49] > decimal.Zero);
        }

        /// <summary>
        /// Both tests must pass: ScheduleJ.B[0] positive and R[24] above zero. The value written is
        /// R[168], a field the condition does not read.
        /// </summary>
        private static void BuildSpouseTP1J(T12011Client t1Client, XElement spouse)
        {
            /* J23 - CAPITAL GAINS DEDUCTION */
            spouse.AddCurrencyValue("J23", t1Client.TP1ScheduleJ.R[168], t1Client.TP1ScheduleJ.B[0] > 0 && t1Client.TP1ScheduleJ.R[24] > decimal.Zero);
        }
    }
}
