/*
 * Adds three parts of the TP1 e-file XML: numbered TP_128 elements for form copies, spouse values
 * drawn from several schedules, and schedule H values. BuildTP128 walks the TP128 copies together
 * with the copies of five related groups at the same index. For each copy whose B[4] flag is
 * positive, it writes a TP_128 element with a nested Informations_financieres child. It returns
 * the last sequence number used, so the caller can carry the numbering on. BuildSpouse runs the
 * spouse builders in a fixed order on one shared spouse element, and BuildTP1H gates most of its
 * schedule H values on a single flag.
 */
using Intuit.Tax.Canada.T12011.EFile;
using Intuit.Tax.Canada.T12012.Client;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.EFile;
using Intuit.Tax.ProfileSupport.Util;
using System;
using System.Xml.Linq;

namespace Intuit.Tax.Canada.T12012.EFile
{
    /// <summary>
    /// This class generates the EFile for the TP1
    /// </summary>
    public partial class TP1EFileBuilder : IEFileBuilder
    {
        #region Methods

        // Private Methods
        private static int BuildTP128(T12012Client t1Client, XElement @return, int startIndex)
        {
            //Calculate the max number of TP128 entries
            int realLoop = startIndex;

            // Every copy is visited, but only qualifying copies emit XML. The six groups read
            // below are all indexed by the same i, so each of those collections must hold at least
            // CopyCount entries.
            for (int i = 0; i < t1Client.TP128.CopyCount; i++ )
            {
                // The copy of each related group at index i belongs to TP128 copy i.
                TSingleGroup tp128 = t1Client.TP128[i];
                TSingleGroup tp128Client = t1Client.TP128Client[i];
                TExpandingGroup tp128Owners = t1Client.TP128Owners[i];
                TExpandingGroup tp128CCA = t1Client.TP128CCA[i];
                TSingleGroup tp1086 = t1Client.TP1086[i];
                TExpandingGroup tp1086RecipientTable = t1Client.TP1086RecipientTable[i];
                
                // A copy with B[4] of zero or less is skipped and leaves realLoop unchanged. The
                // ZG numbers therefore stay consecutive. Example: with startIndex 2 and only
                // copies 0 and 2 qualifying, they get ZG 3 and ZG 4, and the method returns 4.
                if (tp128.B[4] > 0)
                {
                    realLoop++;
                    // The Donnees_Financieres_Choisies container is reused if it already exists
                    // and created only when absent. This keeps every TP_128 element, including
                    // ones added by other calls on the same return, under one container.
                    XElement tp128Element = XElementExtension.AddElement(@return.Element("Donnees_Financieres_Choisies") ?? @return.AddElement(new XElement("Donnees_Financieres_Choisies"))
                                , new XElement("TP_128"));

                    // Z16 joins S[3] and S[4] with a space and trims the result, so an empty part
                    // leaves no stray space. Z181 keeps at most the first five characters of
                    // S[43]. Z32 and Z33 pass the value 1 together with the condition that their
                    // flag equals exactly 1.
                    tp128Element
                            .AddNumberValue("ZG", realLoop)
                            .AddStringValue("Z6", "1")
                            .AddStringValue("Z7", tp128.S[10])
                            .AddDateValue("Z8", tp128.R[4])
                            .AddDateValue("Z9", tp128.R[5])
                            .AddStringValue("Z16", (tp128.S[3] + " " + tp128.S[4]).Trim())
                            .AddStringValue("Z18", tp128.S[5])
                            .AddStringValue("Z181", tp128.S[43].DelphiSubstring(0, 5))
                            .AddStringValue("Z19", tp128.S[6])
                            .AddStringValue("Z20", tp128.S[7].StripSpacesAndHyphens())
                            .AddStringValue("Z22", FormatIdentificationNumber(tp128.S[8]))
                            .AddStringValue("Z24", FormatPartnershipIdentificationNumber(tp128.S[9]))
                            .AddNumberValue("Z32", 1m, tp128.B[0] == 1)
                            .AddNumberValue("Z33", 1m, tp128.B[1] == 1)
                            .AddNumberValue("Z34", tp128.R[1])
                            .AddCurrencyValue("Z36", tp128.R[2])
                            .AddCurrencyValue("Z38", tp128Owners[0].R[0]);

                    // The Z40 code is 1 when the first owner row holds exactly 100. Otherwise it
                    // is 3 if B[2] is 1, and 2 in every other case. The 100 check comes first, so
                    // a full share wins over the B[2] flag.
                    if (tp128Owners[0].R[0] == 100m)
                    {
                        XElementExtension.AddNumberValue(tp128Element, "Z40", 1m);
                    }
                    else if (tp128.B[2] == 1)
                    {
                        XElementExtension.AddNumberValue(tp128Element, "Z40", 3m);
                    }
                    else
                    {
                        XElementExtension.AddNumberValue(tp128Element, "Z40", 2m);
                    }

                    // The five owner rows read below start at index k. They cover rows 1 to 5 when
                    // row 1 has a positive share, otherwise rows 2 to 6.
                    //Check to make sure the TExpandingGroup array is size of 6
                    tp128Owners.CheckGroup(6);
                    // Example: if row 1 has a share of 0, k is 2, and Z50 through Z67 read rows 2
                    // to 6.
                    int k = tp128Owners[1].R[0] > 0 ? 1 : 2;
                    
                    // Z50 takes the S[2] string of row k with spaces and hyphens stripped. Z51
                    // through Z67 are the shares of row k and the four rows after it.
                    XElementExtension.AddStringValue(tp128Element, "Z50", tp128Owners[k].S[2].StripSpacesAndHyphens())
                        .AddCurrencyValue("Z51", tp128Owners[k].R[0])
                        .AddCurrencyValue("Z56", tp128Owners[k+1].R[0])
                        .AddCurrencyValue("Z61", tp128Owners[k + 2].R[0])
                        .AddCurrencyValue("Z66", tp128Owners[k + 3].R[0])
                        .AddCurrencyValue("Z67", tp128Owners[k + 4].R[0]);

                    // The financial block sits inside this TP_128 element, not under the
                    // container, so each copy carries its own block.
                    XElement tp1x = tp128Element.AddElement(new XElement("Informations_financieres"));
                    
                    // Each 2xx/3xx pair reads adjacent tp128 slots: Z200 and Z300 read R[9] and
                    // R[10], Z210 and Z310 read R[11] and R[12], and so on up to Z246 and Z346,
                    // which read R[33] and R[34]. In the CCA codes the middle digit is the row
                    // index from 0 to 6. The last digit selects the column: 1 is column 11 through
                    // AddClassValue, and 2, 3 and 4 are the same-numbered columns.
                    tp1x
                        .AddCurrencyValue("Z110", tp128.R[8])
                        .AddCurrencyValue("Z200", tp128.R[9])
                        .AddCurrencyValue("Z210", tp128.R[11])
                        .AddCurrencyValue("Z212", tp128.R[13])
                        .AddCurrencyValue("Z214", tp128.R[15])
                        .AddCurrencyValue("Z216", tp128.R[17])
                        .AddCurrencyValue("Z228", tp128.R[19])
                        .AddCurrencyValue("Z230", tp128.R[21])
                        .AddCurrencyValue("Z234", tp128.R[23])
                        .AddCurrencyValue("Z238", tp128.R[25])
                        .AddCurrencyValue("Z246", tp128.R[33])
                        .AddStringValue("Z24A", tp128.S[17])
                        .AddCurrencyValue("Z300", tp128.R[10])
                        .AddCurrencyValue("Z310", tp128.R[12])
                        .AddCurrencyValue("Z312", tp128.R[14])
                        .AddCurrencyValue("Z314", tp128.R[16])
                        .AddCurrencyValue("Z316", tp128.R[18])
                        .AddCurrencyValue("Z328", tp128.R[20])
                        .AddCurrencyValue("Z330", tp128.R[22])
                        .AddCurrencyValue("Z334", tp128.R[24])
                        .AddCurrencyValue("Z338", tp128.R[26])
                        .AddCurrencyValue("Z346", tp128.R[34])
                        .AddCurrencyValue("Z372", tp128Owners[0].R[1])
                        .AddCurrencyValue("Z373", tp128Client.R[12])
                        .AddStringValue("Z37A", tp128Client.S[4])
                        .AddCurrencyValue("Z375", tp128Client.R[14])
                        .AddCurrencyValue("Z377", tp128Client.R[16])
                        .AddNumberValue("Z380", tp128Client.R[31])
                        .AddCurrencyValue("Z390", tp128Client.R[24])
                        .AddCurrencyValue("Z391", tp128Client.R[25])
                        .AddCurrencyValue("Z393", tp128Client.R[27])
                        .AddCurrencyValue("Z394", tp128Client.R[28])

                        .AddClassValue("Z401", tp128CCA, 0, 11)
                        .AddClassValue("Z411", tp128CCA, 1, 11)
                        .AddClassValue("Z421", tp128CCA, 2, 11)
                        .AddClassValue("Z431", tp128CCA, 3, 11)
                        .AddClassValue("Z441", tp128CCA, 4, 11)
                        .AddClassValue("Z451", tp128CCA, 5, 11)
                        .AddClassValue("Z461", tp128CCA, 6, 11)

                        .AddExpandingCurrencyValue("Z402", tp128CCA, 0, 2)
                        .AddExpandingCurrencyValue("Z412", tp128CCA, 1, 2)
                        .AddExpandingCurrencyValue("Z422", tp128CCA, 2, 2)
                        .AddExpandingCurrencyValue("Z432", tp128CCA, 3, 2)
                        .AddExpandingCurrencyValue("Z442", tp128CCA, 4, 2)
                        .AddExpandingCurrencyValue("Z452", tp128CCA, 5, 2)
                        .AddExpandingCurrencyValue("Z462", tp128CCA, 6, 2)

                        .AddExpandingCurrencyValue("Z403", tp128CCA, 0, 3)
                        .AddExpandingCurrencyValue("Z413", tp128CCA, 1, 3)
                        .AddExpandingCurrencyValue("Z423", tp128CCA, 2, 3)
                        .AddExpandingCurrencyValue("Z433", tp128CCA, 3, 3)
                        .AddExpandingCurrencyValue("Z443", tp128CCA, 4, 3)
                        .AddExpandingCurrencyValue("Z453", tp128CCA, 5, 3)
                        .AddExpandingCurrencyValue("Z463", tp128CCA, 6, 3)

                        .AddExpandingCurrencyValue("Z404", tp128CCA, 0, 4)
                        .AddExpandingCurrencyValue("Z414", tp128CCA, 1, 4)
                        .AddExpandingCurrencyValue("Z424", tp128CCA, 2, 4)
                        .AddExpandingCurrencyValue("Z434", tp128CCA, 3, 4)
                        .AddExpandingCurrencyValue("Z444", tp128CCA, 4, 4)
                        .AddExpandingCurrencyValue("Z454", tp128CCA, 5, 4)
                        .AddExpandingCurrencyValue("Z464", tp128CCA, 6, 4);

                    // This flag comes from tp128Client.R[19]. It gates the Z4x9 amounts and Z500
                    // but none of the other values above.
                    bool b128ClientParticipant = tp128Client.R[19] > 0;
                    
                    // The row index below is used directly on the group, so each Z4x9 line needs
                    // its own GroupCount check. A copy with fewer rows gets no element for the
                    // missing ones. Each amount is also passed with the condition that it is
                    // positive and the participant flag is set.
                    if (tp128CCA.GroupCount > 0)
                        tp1x.AddCurrencyValue("Z409", tp128CCA[0].R[9], b128ClientParticipant && tp128CCA[0].R[9] > 0);

                    if (tp128CCA.GroupCount > 1)
                        tp1x.AddCurrencyValue("Z419", tp128CCA[1].R[9], b128ClientParticipant && tp128CCA[1].R[9] > 0);

                    if (tp128CCA.GroupCount > 2)
                        tp1x.AddCurrencyValue("Z429", tp128CCA[2].R[9], b128ClientParticipant && tp128CCA[2].R[9] > 0);

                    if (tp128CCA.GroupCount > 3)
                        tp1x.AddCurrencyValue("Z439", tp128CCA[3].R[9], b128ClientParticipant && tp128CCA[3].R[9] > 0);

                    if (tp128CCA.GroupCount > 4)
                        tp1x.AddCurrencyValue("Z449", tp128CCA[4].R[9], b128ClientParticipant && tp128CCA[4].R[9] > 0);

                    if (tp128CCA.GroupCount > 5)
                        tp1x.AddCurrencyValue("Z459", tp128CCA[5].R[9], b128ClientParticipant && tp128CCA[5].R[9] > 0);

                    if (tp128CCA.GroupCount > 6)
                        tp1x.AddCurrencyValue("Z469", tp128CCA[6].R[9], b128ClientParticipant && tp128CCA[6].R[9] > 0);

                    // Z500 is tied to the participant flag, while Z600 is always passed without a
                    // condition.
                    tp1x
                        .AddCurrencyValue("Z500", tp128Client.R[29], b128ClientParticipant)
                        .AddCurrencyValue("Z600", tp128Client.R[30]);

                    // V900 is written only when the 1086 flag is set and tp1086.R[1] is positive.
                    // The branch order here is the reverse of the Z40 order. Example: with a 100
                    // share and B[2] equal to 0, Z40 is 1 but V900 is 2.
                    bool b1086ClientParticipant = tp1086.B[1] > 0;
                    if (b1086ClientParticipant && tp1086.R[1] > 0)
                    {
                        if (tp128.B[2] == 0)
                        {
                            tp1x.AddNumberValue("V900", 2m);
                        }
                        else if (tp128Owners[0].R[0] == 100m)
                        {
                            tp1x.AddNumberValue("V900", 1m);
                        }
                        else
                        {
                            tp1x.AddNumberValue("V900", 3m);
                        }
                    }

                    // V901 to V90D take the stripped S[3] of rows 0 to 12. After 9, the code
                    // suffix continues with A, B, C and D for rows 9 to 12. Each line checks
                    // GroupCount first because the row is indexed directly.
                    if (tp1086RecipientTable.GroupCount > 0)
                        tp1x.AddStringValue("V901", tp1086RecipientTable[0].S[3].StripSpacesAndHyphens(), b1086ClientParticipant);

                    if (tp1086RecipientTable.GroupCount > 1)
                        tp1x.AddStringValue("V902", tp1086RecipientTable[1].S[3].StripSpacesAndHyphens(), b1086ClientParticipant);

                    if (tp1086RecipientTable.GroupCount > 2)
                        tp1x.AddStringValue("V903", tp1086RecipientTable[2].S[3].StripSpacesAndHyphens(), b1086ClientParticipant);

                    if (tp1086RecipientTable.GroupCount > 3)
                        tp1x.AddStringValue("V904", tp1086RecipientTable[3].S[3].StripSpacesAndHyphens(), b1086ClientParticipant);

                    if (tp1086RecipientTable.GroupCount > 4)
                        tp1x.AddStringValue("V905", tp1086RecipientTable[4].S[3].StripSpacesAndHyphens(), b1086ClientParticipant);

                    if (tp1086RecipientTable.GroupCount > 5)
                        tp1x.AddStringValue("V906", tp1086RecipientTable[5].S[3].StripSpacesAndHyphens(), b1086ClientParticipant);

                    if (tp1086RecipientTable.GroupCount > 6)
                        tp1x.AddStringValue("V907", tp1086RecipientTable[6].S[3].StripSpacesAndHyphens(), b1086ClientParticipant);

                    if (tp1086RecipientTable.GroupCount > 7)
                        tp1x.AddStringValue("V908", tp1086RecipientTable[7].S[3].StripSpacesAndHyphens(), b1086ClientParticipant);

                    if (tp1086RecipientTable.GroupCount > 8)
                        tp1x.AddStringValue("V909", tp1086RecipientTable[8].S[3].StripSpacesAndHyphens(), b1086ClientParticipant);

                    if (tp1086RecipientTable.GroupCount > 9)
                        tp1x.AddStringValue("V90A", tp1086RecipientTable[9].S[3].StripSpacesAndHyphens(), b1086ClientParticipant);

                    if (tp1086RecipientTable.GroupCount > 10)
                        tp1x.AddStringValue("V90B", tp1086RecipientTable[10].S[3].StripSpacesAndHyphens(), b1086ClientParticipant);

                    if (tp1086RecipientTable.GroupCount > 11)
                        tp1x.AddStringValue("V90C", tp1086RecipientTable[11].S[3].StripSpacesAndHyphens(), b1086ClientParticipant);

                    if (tp1086RecipientTable.GroupCount > 12)
                        tp1x.AddStringValue("V90D", tp1086RecipientTable[12].S[3].StripSpacesAndHyphens(), b1086ClientParticipant);

                    // Recipient numbers V911 to V91C, like V91D below, depend on the 1086
                    // participant flag.
                    if (tp1086RecipientTable.GroupCount > 0)
                        tp1x.AddStringValue("V911", FormatIdentificationNumber(tp1086RecipientTable[0].S[4]), b1086ClientParticipant);

                    if (tp1086RecipientTable.GroupCount > 1)
                        tp1x.AddStringValue("V912", FormatIdentificationNumber(tp1086RecipientTable[1].S[4]), b1086ClientParticipant);

                    if (tp1086RecipientTable.GroupCount > 2)
                        tp1x.AddStringValue("V913", FormatIdentificationNumber(tp1086RecipientTable[2].S[4]), b1086ClientParticipant);

                    if (tp1086RecipientTable.GroupCount > 3)
                        tp1x.AddStringValue("V914", FormatIdentificationNumber(tp1086RecipientTable[3].S[4]), b1086ClientParticipant);

                    if (tp1086RecipientTable.GroupCount > 4)
                        tp1x.AddStringValue("V915", FormatIdentificationNumber(tp1086RecipientTable[4].S[4]), b1086ClientParticipant);

                    if (tp1086RecipientTable.GroupCount > 5)
                        tp1x.AddStringValue("V916", FormatIdentificationNumber(tp1086RecipientTable[5].S[4]), b1086ClientParticipant);

                    if (tp1086RecipientTable.GroupCount > 6)
                        tp1x.AddStringValue("V917", FormatIdentificationNumber(tp1086RecipientTable[6].S[4]), b1086ClientParticipant);

                    if (tp1086RecipientTable.GroupCount > 7)
                        tp1x.AddStringValue("V918", FormatIdentificationNumber(tp1086RecipientTable[7].S[4]), b1086ClientParticipant);

                    if (tp1086RecipientTable.GroupCount > 8)
                        tp1x.AddStringValue("V919", FormatIdentificationNumber(tp1086RecipientTable[8].S[4]), b1086ClientParticipant);

                    if (tp1086RecipientTable.GroupCount > 9)
                        tp1x.AddStringValue("V91A", FormatIdentificationNumber(tp1086RecipientTable[9].S[4]), b1086ClientParticipant);

                    if (tp1086RecipientTable.GroupCount > 10)
                        tp1x.AddStringValue("V91B", FormatIdentificationNumber(tp1086RecipientTable[10].S[4]), b1086ClientParticipant);

                    if (tp1086RecipientTable.GroupCount > 11)
                        tp1x.AddStringValue("V91C", FormatIdentificationNumber(tp1086RecipientTable[11].S[4]), b1086ClientParticipant);

                    // Row 12's recipient number goes through the expanding helper, which takes the
                    // group, row and column instead of an indexed row. V921 to V92D pass column 0
                    // of rows 0 to 12, and V950 passes the tp1086 total R[1]. All of them carry
                    // the 1086 participant flag.
                    tp1x
                        .AddExpandingStringValue("V91D", tp1086RecipientTable, 12, 4, b1086ClientParticipant)
                        .AddExpandingCurrencyValue("V921", tp1086RecipientTable, 0, 0, b1086ClientParticipant)
                        .AddExpandingCurrencyValue("V922", tp1086RecipientTable, 1, 0, b1086ClientParticipant)
                        .AddExpandingCurrencyValue("V923", tp1086RecipientTable, 2, 0, b1086ClientParticipant)
                        .AddExpandingCurrencyValue("V924", tp1086RecipientTable, 3, 0, b1086ClientParticipant)
                        .AddExpandingCurrencyValue("V925", tp1086RecipientTable, 4, 0, b1086ClientParticipant)
                        .AddExpandingCurrencyValue("V926", tp1086RecipientTable, 5, 0, b1086ClientParticipant)
                        .AddExpandingCurrencyValue("V927", tp1086RecipientTable, 6, 0, b1086ClientParticipant)
                        .AddExpandingCurrencyValue("V928", tp1086RecipientTable, 7, 0, b1086ClientParticipant)
                        .AddExpandingCurrencyValue("V929", tp1086RecipientTable, 8, 0, b1086ClientParticipant)
                        .AddExpandingCurrencyValue("V92A", tp1086RecipientTable, 9, 0, b1086ClientParticipant)
                        .AddExpandingCurrencyValue("V92B", tp1086RecipientTable, 10, 0, b1086ClientParticipant)
                        .AddExpandingCurrencyValue("V92C", tp1086RecipientTable, 11, 0, b1086ClientParticipant)
                        .AddExpandingCurrencyValue("V92D", tp1086RecipientTable, 12, 0, b1086ClientParticipant)
                        .AddCurrencyValue("V950", tp1086.R[1], b1086ClientParticipant);
                }
            }

            // The caller receives the last ZG number assigned. If no copy qualified, that is
            // startIndex unchanged.
            return realLoop;
        }
        
        /// <summary>
        /// Each builder adds its values to the same spouse element in turn. Keep this call order
        /// when adding a section, so the sections stay in the same sequence.
        /// </summary>
        private static void BuildSpouse(T12012Client t1Client, XElement spouse)
        {
            BuildSpouseJacket(t1Client, spouse);
            BuildSpouseTP1B(t1Client, spouse);
            BuildSpouseTP1C(t1Client, spouse);
            BuildSpouseTP1J(t1Client, spouse);
            BuildSpouseTP1K(t1Client, spouse);
            BuildSpouseTP1P(t1Client, spouse);
            BuildSpouseTP1Q(t1Client, spouse);
        }

        /// <summary>
        /// TP31 reads T1Info.S[24] and TP32 reads S[23], the reverse of slot order. TP431 passes
        /// the R[41] amount with the condition that R[40] is positive, so the gate and the value
        /// come from different slots. TP50 passes 1 with the condition that TP1.B[7] equals 1.
        /// </summary>
        private static void BuildSpouseJacket(T12012Client t1Client, XElement spouse)
        {
            XElementExtension.AddStringValue(spouse, "TP31", t1Client.T1Info.S[24])
                        .AddStringValue("TP32", t1Client.T1Info.S[23])
                        .AddDateValue("TP36", t1Client.T1Info.R[1])
                        .AddDateValue("TP37", t1Client.TP1.R[9])
                        .AddStringValue("TP41", t1Client.TP1.S[13].StripSpacesAndHyphens())
                        .AddNumberValue("TP50", 1m, t1Client.TP1.B[7] == 1)
                        .AddCurrencyValue("TP51", t1Client.TP1.R[7], true, true)
                        .AddStringValue("TP52", t1Client.TP1.S[24])
                        .AddCurrencyValue("TP123", t1Client.TP1.R[216])
                        .AddCurrencyValue("TP431", t1Client.TP1.R[41], t1Client.TP1.R[40] > 0)
                        .AddCurrencyValue("TP4513", t1Client.TP1.R[225])
                        .AddCurrencyValue("TP476", t1Client.TP1.R[192])
                        .AddCurrencyValue("TP477", t1Client.TP1.R[196]);
        }

        private static void BuildSpouseTP1B(T12012Client t1Client, XElement spouse)
        {
            // All eight schedule B amounts share one gate: TP1Calc.B[2] must exceed 1 and schedule
            // B's B[0] must be positive. B3451 reads R[71] while B3471 reads R[68], so the slots
            // are not in code order.
            bool b = t1Client.TP1Calc.B[2] > 1 && t1Client.TP1ScheduleB.B[0] > 0;
            spouse
                .AddCurrencyValue("B23", t1Client.TP1ScheduleB.R[7], b)
                .AddCurrencyValue("B33", t1Client.TP1ScheduleB.R[14], b)
                .AddCurrencyValue("B3411", t1Client.TP1ScheduleB.R[54], b)
                .AddCurrencyValue("B3421", t1Client.TP1ScheduleB.R[56], b)
                .AddCurrencyValue("B3431", t1Client.TP1ScheduleB.R[58], b)
                .AddCurrencyValue("B3441", t1Client.TP1ScheduleB.R[60], b)
                .AddCurrencyValue("B3451", t1Client.TP1ScheduleB.R[71], b)
                .AddCurrencyValue("B3471", t1Client.TP1ScheduleB.R[68], b);
        }

        private static void BuildSpouseTP1C(T12012Client t1Client, XElement spouse)
        {
            // The C96 amount is R[21], but its condition tests R[49], a different slot.
            spouse.AddCurrencyValue("C96", t1Client.TP1ScheduleC.R[21], t1Client.TP1ScheduleC.R[49] > 0);
        }

        private static void BuildSpouseTP1J(T12012Client t1Client, XElement spouse)
        {
            // J23 passes R[168] with a condition that needs both schedule J's B[0] and R[24] to be
            // positive.
            spouse.AddCurrencyValue("J23", t1Client.TP1ScheduleJ.R[168], t1Client.TP1ScheduleJ.B[0] > 0 && t1Client.TP1ScheduleJ.R[24] > 0);
        }

        private static void BuildSpouseTP1K(T12012Client t1Client, XElement spouse)
        {
            // No schedule K value at all is added unless schedule K's B[0] is positive.
            if (t1Client.TP1ScheduleK.B[0] > 0)
            {
                spouse.AddCurrencyValue("K42", t1Client.TP1ScheduleK.R[4]);

                // R[98] both gates this block and supplies K95 below. K64 to K73 map in order to
                // the flags B[30] to B[39], each paired with the value 1 and the condition that
                // its flag equals exactly 1. K74 and K75 pass R[105] and R[106] as plain numbers.
                if (t1Client.TP1ScheduleK.R[98] > 0)
                {
                    spouse
                        .AddNumberValue("K64", 1m, t1Client.TP1ScheduleK.B[30] == 1)
                        .AddNumberValue("K65", 1m, t1Client.TP1ScheduleK.B[31] == 1)
                        .AddNumberValue("K66", 1m, t1Client.TP1ScheduleK.B[32] == 1)
                        .AddNumberValue("K67", 1m, t1Client.TP1ScheduleK.B[33] == 1)
                        .AddNumberValue("K68", 1m, t1Client.TP1ScheduleK.B[34] == 1)
                        .AddNumberValue("K69", 1m, t1Client.TP1ScheduleK.B[35] == 1)
                        .AddNumberValue("K70", 1m, t1Client.TP1ScheduleK.B[36] == 1)
                        .AddNumberValue("K71", 1m, t1Client.TP1ScheduleK.B[37] == 1)
                        .AddNumberValue("K72", 1m, t1Client.TP1ScheduleK.B[38] == 1)
                        .AddNumberValue("K73", 1m, t1Client.TP1ScheduleK.B[39] == 1)
                        .AddNumberValue("K74", t1Client.TP1ScheduleK.R[105])
                        .AddNumberValue("K75", t1Client.TP1ScheduleK.R[106]);
                }

                // This block runs only when TP1.B[4] is exactly 2. The income test uses a strict
                // greater-than. An income equal to the threshold takes the else branch, which
                // writes no K781 and reads R[19] and R[23].
                if (t1Client.TP1.B[4] == 2)
                {
                    if (t1Client.TP1ScheduleK.R[7] > T12012Client.TaxConstants.TP1KIncomeThreshold)
                    {
                        // Above the threshold, K781 writes the threshold constant itself, not the
                        // income. K801 and K821 switch to R[20] and R[24].
                        spouse.AddCurrencyValue("K781", T12012Client.TaxConstants.TP1KIncomeThreshold)
                            .AddCurrencyValue("K801", t1Client.TP1ScheduleK.R[20])
                            .AddCurrencyValue("K821", t1Client.TP1ScheduleK.R[24]);
                    }
                    else
                    {
                        spouse.AddCurrencyValue("K801", t1Client.TP1ScheduleK.R[19])
                            .AddCurrencyValue("K821", t1Client.TP1ScheduleK.R[23]);
                    }
                }

                // These three amounts are written whenever the outer schedule K check passes,
                // whatever the two inner branches did.
                spouse.AddCurrencyValue("K91", t1Client.TP1ScheduleK.R[88])
                     .AddCurrencyValue("K92", t1Client.TP1ScheduleK.R[91])
                     .AddCurrencyValue("K95", t1Client.TP1ScheduleK.R[98]);
            }
        }
        #endregion Methods

        /// <summary>
        /// Every schedule H value except the first five depends on show, which is schedule H's B[0]
        /// being positive.
        /// </summary>
        private static void BuildTP1H(T12012Client t1Client, XElement tp1H)
        {
            bool show = t1Client.TP1ScheduleH.B[0] > 0;
			// H0211 to H0251 map in order to the flags B[14] to B[18], each paired with the value
			// 1 and the condition that its flag equals exactly 1.
			tp1H.AddNumberValue("H0211", 1, show && t1Client.TP1ScheduleH.B[14] == 1);
			tp1H.AddNumberValue("H0221", 1, show && t1Client.TP1ScheduleH.B[15] == 1);
			tp1H.AddNumberValue("H0231", 1, show && t1Client.TP1ScheduleH.B[16] == 1);
			tp1H.AddNumberValue("H0241", 1, show && t1Client.TP1ScheduleH.B[17] == 1);
			tp1H.AddNumberValue("H0251", 1, show && t1Client.TP1ScheduleH.B[18] == 1);
			// H641, H661 and H681 pass R[50], R[53] and R[56], gated by show and by the schedule's
			// indexer value at 57 being positive.
			tp1H.AddNumberValue("H641", t1Client.TP1ScheduleH.R[50], show && t1Client.TP1ScheduleH[57] > 0);
			tp1H.AddNumberValue("H661", t1Client.TP1ScheduleH.R[53], show && t1Client.TP1ScheduleH[57] > 0);
			tp1H.AddNumberValue("H681", t1Client.TP1ScheduleH.R[56], show && t1Client.TP1ScheduleH[57] > 0);
            // H801 needs three conditions: show, B[13] equal to 1, and the same indexer test at
            // 57.
            tp1H.AddNumberValue("H801", 1, show && t1Client.TP1ScheduleH.B[13] == 1 && t1Client.TP1ScheduleH[57] > 0);
			// H841 passes R[57] under show alone, with no positivity check.
			tp1H.AddCurrencyValue("H841", t1Client.TP1ScheduleH.R[57], show);
			// H11 strips spaces and hyphens from S[14] through StrUtil directly rather than
			// through the extension form used elsewhere.
			tp1H.AddStringValue("H11", StrUtil.StripSpacesAndHyphens(t1Client.TP1ScheduleH.S[14]), show);
			tp1H.AddCurrencyValue("H53", t1Client.TP1ScheduleH.R[22], show);
        }
    }
}
