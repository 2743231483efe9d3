/*
 * Copies computed values from the client's return forms into e-file XML elements. The two public
 * builders fill a jacket element with income-tax and refund or balance-due fields, and four
 * private builders each fill one schedule element. Each method reads only from the T12012Client
 * passed in and writes only to the XElement passed in, through extension methods keyed by element
 * name, so no state is shared between calls. Many values are passed with a boolean condition
 * computed here from a checkbox or an amount on the same form, so whether an element is written
 * can hinge on a different field than the one it carries.
 */
using Intuit.Tax.Canada.T12011.EFile;
using System.Xml.Linq;
using Intuit.Tax.Canada.T12012.Client;
using Intuit.Tax.Canada.T12012.EFile;
using Intuit.Tax.Engine.EFile;
using Intuit.Tax.ProfileSupport.Util;

namespace Intuit.Tax.Canada.T12012.EFile
{
    public partial class TP1EFileBuilder : IEFileBuilder
    {


        public static void BuildJacketIncomeTax(T12012Client t1Client, XElement jacket)
        {
            jacket.AddCurrencyValue("TP401", t1Client.TP1.R[C.TP1_R150]);
            jacket.AddNumberValue("TP401A", t1Client.TP1EFILE[29]);
            // Checkbox-style elements carry the constant 1 rather than the field itself, and the
            // condition is true only when the box equals C.IS_TRUE; TP404 and TP405 follow the
            // same pattern.
            jacket.AddNumberValue("TP403", decimal.One, t1Client.TP1.B[C.TP1_B17] == C.IS_TRUE);
            jacket.AddNumberValue("TP404", decimal.One, t1Client.TP1.B[C.TP1_B18] == C.IS_TRUE);
            jacket.AddNumberValue("TP405", decimal.One, t1Client.TP1.B[C.TP1_B22] == C.IS_TRUE);
            jacket.AddCurrencyValue("TP413", t1Client.TP1.R[C.TP1_R152]);
            jacket.AddCurrencyValue("TP4141", t1Client.TP1OtherCredits.R[C.TP1_OTHER_CREDITS_R3]);
            jacket.AddCurrencyValue("TP4142", t1Client.TP1OtherCredits.R[C.TP1_OTHER_CREDITS_R079]);
            jacket.AddCurrencyValue("TP4144", t1Client.TP1OtherCredits.R[C.TP1_OTHER_CREDITS_R043]);
            jacket.AddCurrencyValue("TP4145", t1Client.TP1OtherCredits.R[C.TP1_OTHER_CREDITS_R083]);

            jacket.AddCurrencyValue("TP415", t1Client.TP1.R[C.TP1_R154]);
            jacket.AddCurrencyValue("TP422", t1Client.TP1.R[C.TP1_R162]);
            jacket.AddCurrencyValue("TP424", t1Client.TP1.R[C.TP1_R159]);
            // F413 comes from Schedule1 rather than the TP1 form, although it sits among the TP4xx
            // jacket elements.
            jacket.AddCurrencyValue("F413", t1Client.Schedule1.R[C.SHLD1_R124]);
            jacket.AddCurrencyValue("TP425", t1Client.TP1.R[C.TP1_R39]);
            jacket.AddCurrencyValue("TP430", t1Client.TP1.R[C.TP1_R40]);
            jacket.AddCurrencyValue("TP432", t1Client.TP1.R[C.TP1_R160]);
            // The value is the field with "22" in front, so "5" gives "225". The condition is
            // false for null, empty or "0", which keeps a bare "22" or "220" from being built out
            // of a blank field.
            jacket.AddStringValue("TP437", string.Format("22{0}", (t1Client.TP1.S[C.TP1_S14])), !string.IsNullOrEmpty(t1Client.TP1.S[C.TP1_S14]) && !"0".Equals(t1Client.TP1.S[C.TP1_S14]));
            jacket.AddNumberValue("TP436", decimal.One, t1Client.TP1.B[C.TP1_B21] == C.IS_TRUE);
            jacket.AddCurrencyValue("TP438", t1Client.TP1.R[C.TP1_R054]);
            jacket.AddCurrencyValue("TP439", t1Client.TP1.R[C.TP1_R214]);
            // The flag is 1 only when box B015 is true and ScheduleR's NCSum over R013 to R015
            // plus ScheduleL's L009 is below C.TWO_THOUSAND_DOLLARS. For example, 800 plus 700
            // gives 1500, which passes, while 1500 plus 600 gives 2100, which does not.
            jacket.AddNumberValue("TP4391", decimal.One, (t1Client.TP1.B[C.TP1_B015] == C.IS_TRUE && t1Client.TP1ScheduleR.NCSum(C.TP1_R013, C.TP1_R015) + t1Client.TP1ScheduleL[C.TP1_L009] < C.TWO_THOUSAND_DOLLARS));
            jacket.AddCurrencyValue("TP441", t1Client.TP1.R[C.TP1_R055]);
            // This amount field is written as a string after going through FormatLineCode; TP449
            // below is handled the same way.
            jacket.AddStringValue("TP442", FormatLineCode(t1Client.TP1.R[C.TP1_R235]));
            jacket.AddCurrencyValue("TP443", t1Client.TP1.R[C.TP1_R161]);
            // The free-text field is passed through StrUtil.DelphiSubstring with start 0 and
            // length 70 before being written.
            jacket.AddStringValue("TP4431", StrUtil.DelphiSubstring(t1Client.TP1EFILE.S[C.TP1EFILE_S034], 0, 70));
            jacket.AddNumberValue("TP444", decimal.One, t1Client.TP1.B[C.TP1_B10] == C.IS_TRUE);
            jacket.AddCurrencyValue("TP445", t1Client.TP1.R[C.TP1_R164]);
            jacket.AddCurrencyValue("TP446", t1Client.TP1.R[C.TP1_R165]);
            jacket.AddStringValue("TP449", FormatLineCode(t1Client.TP1.R[C.TP1_R166]));
            jacket.AddCurrencyValue("TP448", t1Client.TP1.R[C.TP1_R073]);
            jacket.AddNumberValue("TP4481", t1Client.TP1.R[C.TP1_R072]);
            jacket.AddCurrencyValue("TP450", t1Client.TP1.R[C.TP1_R168]);
        }

        
        public static void BuildJacketRefundOrTaxDue(T12012Client t1Client, XElement jacket)
        {
            jacket.AddCurrencyValue("TP451", t1Client.TP1.R[C.TP1_R180]);
            jacket.AddCurrencyValue("TP452", t1Client.TP1.R[C.TP1_R181]);
            jacket.AddCurrencyValue("TP453", t1Client.TP1.R[C.TP1_R182]);
            jacket.AddCurrencyValue("TP454", t1Client.TP1.R[C.TP1_R183]);
            // TP457 is written only when R215 exceeds 0.02, so zero, negative and one- or two-cent
            // amounts are left out. For example, 0.02 is dropped and 0.03 is written.
            jacket.AddCurrencyValue("TP457", t1Client.TP1.R[C.TP1_R215], t1Client.TP1.R[C.TP1_R215] > 0.02m, false);
            jacket.AddCurrencyValue("TP458", t1Client.TP1.R[C.TP1_R226]);
            jacket.AddCurrencyValue("TP459", t1Client.TP1.R[C.TP1_R185]);
            jacket.AddCurrencyValue("TP4591", t1Client.VD358.R[C.VD358_R059]);
            jacket.AddCurrencyValue("TP4592", t1Client.VD358.R[C.VD358_R001]);
            jacket.AddCurrencyValue("TP4593", t1Client.VD358.R[C.VD358_R004]);
            // The identification number is written only when VD358 R012 is positive and choice B1
            // equals 2; that choice is compared to the literal 2, not to C.IS_TRUE.
            jacket.AddStringValue("TP4595", FormatIdentificationNumber(t1Client.VD358.S[C.VD358_S009]), t1Client.VD358[C.VD358_R012] > C.ZERO_DOLLARS && t1Client.VD358.B[C.VD358_B1] == 2);
            jacket.AddStringValue("TP461", t1Client.TPF1W.S[C.TPF1W_S034]);
            jacket.AddStringValue("TP4611", t1Client.TP1EFILE.S[C.TP1EFILE_S006]);
            jacket.AddCurrencyValue("TP462", t1Client.TP1.R[C.TP1_R188]);
            // Computed once from OtherCredits R020 and shared by TP4621 and TP4622, so both names
            // are written or both are skipped together.
            bool isUnderused = (t1Client.TP1OtherCredits.R[C.TP1_OTHER_CREDITS_R020] > C.ZERO_DOLLARS);
            // The null-or-empty check must come first because Trim on a null string throws. The
            // trimmed text is then passed to DelphiSubstring with start 0 and length 15.
            if (false == string.IsNullOrEmpty(t1Client.TP10299.S[C.TP10299_S037]))
            {
                jacket.AddStringValue("TP4621", StrUtil.DelphiSubstring(t1Client.TP10299.S[C.TP10299_S037].Trim(), 0, 15), isUnderused);
            }
            if (false == string.IsNullOrEmpty(t1Client.TP10299.S[C.TP10299_S028]))
            {
                jacket.AddStringValue("TP4622", StrUtil.DelphiSubstring(t1Client.TP10299.S[C.TP10299_S028].Trim(), 0, 15), isUnderused);
            }
            jacket.AddCurrencyValue("TP4623", t1Client.TP10299.R[C.TP10299_R016]);
            // The amount written is R008, but the condition tests a different field, R012.
            jacket.AddCurrencyValue("TP4625", t1Client.TP1029863.R[C.TP1029863_R008], (t1Client.TP1029863.R[C.TP1029863_R012] > C.ZERO_DOLLARS));
            jacket.AddCurrencyValue("TP4626", t1Client.TP1OtherCredits.R[C.TP1_OTHER_CREDITS_R026]);
            jacket.AddCurrencyValue("TP4627", t1Client.TP1OtherCredits.R[C.TP1_OTHER_CREDITS_R027]);

            // Four fixed date slots, TP4628, TP4629, TP46210 and TP46211, take R000 from groups 0
            // to 3. Each slot is reached only if that group exists and is written only if its date
            // value is positive. With two groups, only TP4628 and TP4629 are considered; a fifth
            // or later group gets no fixed slot.
            if (t1Client.TP1029836ECVehicleInfo.GroupCount > C.ZERO_DOLLARS)
            {
                jacket.AddDateValue("TP4628", t1Client.TP1029836ECVehicleInfo[0].R[C.TP1029836_EC_R000], (t1Client.TP1029836ECVehicleInfo[0].R[C.TP1029836_EC_R000] > C.ZERO_DOLLARS));
                if (t1Client.TP1029836ECVehicleInfo.GroupCount > 1)
                {
                    jacket.AddDateValue("TP4629", t1Client.TP1029836ECVehicleInfo[1].R[C.TP1029836_EC_R000], (t1Client.TP1029836ECVehicleInfo[1].R[C.TP1029836_EC_R000] > C.ZERO_DOLLARS));
                }
                if (t1Client.TP1029836ECVehicleInfo.GroupCount > 2)
                {
                    jacket.AddDateValue("TP46210", t1Client.TP1029836ECVehicleInfo[2].R[C.TP1029836_EC_R000], (t1Client.TP1029836ECVehicleInfo[2].R[C.TP1029836_EC_R000] > C.ZERO_DOLLARS));
                }
                if (t1Client.TP1029836ECVehicleInfo.GroupCount > 3)
                {
                    jacket.AddDateValue("TP46211", t1Client.TP1029836ECVehicleInfo[3].R[C.TP1029836_EC_R000], (t1Client.TP1029836ECVehicleInfo[3].R[C.TP1029836_EC_R000] > C.ZERO_DOLLARS));
                }
            }
            // These expanding calls run whatever the group count is. Each passes the whole group
            // collection, a field index (the named constant first, then the literals 1 to 3) and a
            // trailing number, which is 2 for the string elements and 1 for the date elements.
            jacket.AddExpandingStringValue("TP46212", t1Client.TP1029836ECVehicleInfo, C.TP1029836_EC_S000, 2);
            jacket.AddExpandingStringValue("TP46213", t1Client.TP1029836ECVehicleInfo, 1, 2);
            jacket.AddExpandingStringValue("TP46214", t1Client.TP1029836ECVehicleInfo, 2, 2);
            jacket.AddExpandingStringValue("TP46215", t1Client.TP1029836ECVehicleInfo, 3, 2);
            jacket.AddExpandingDateValue("TP46216", t1Client.TP1029836ECVehicleInfo, C.TP1029836_EC_R000, 1);
            jacket.AddExpandingDateValue("TP46217", t1Client.TP1029836ECVehicleInfo, 1, 1);
            jacket.AddExpandingDateValue("TP46218", t1Client.TP1029836ECVehicleInfo, 2, 1);
            jacket.AddExpandingDateValue("TP46219", t1Client.TP1029836ECVehicleInfo, 3, 1);
            jacket.AddCurrencyValue("TP465", t1Client.TP1.R[C.TP1_R189]);
            jacket.AddCurrencyValue("TP466", t1Client.TP1.R[C.TP1_R227]);
            jacket.AddCurrencyValue("TP468", t1Client.TP1.R[C.TP1_R228]);
            jacket.AddCurrencyValue("TP470T", t1Client.TP1.R[C.TP1_R190]);
            jacket.AddCurrencyValue("TP478", t1Client.TP1.R[C.TP1_R193]);
            jacket.AddCurrencyValue("TP480", t1Client.TP1[C.TP1_R194]);
        }

        /// <summary>
        /// Every element here shares one condition: the schedule's B000 box must be above zero. A01
        /// and A30 are strings run through StrUtil.StripSpacesAndHyphens; the rest are currency
        /// amounts.
        /// </summary>
        private static void BuildTP1A(T12012Client t1Client, XElement tp1A)
        {
            bool addElement = (t1Client.TP1ScheduleA.B[C.TP1_A_B000] > C.ZERO_DOLLARS);
            tp1A.AddStringValue("A01", StrUtil.StripSpacesAndHyphens(t1Client.TP1ScheduleA.S[C.TP1_A_S005]), addElement);
            tp1A.AddCurrencyValue("A22", t1Client.TP1ScheduleA.R[C.TP1_A_R001], addElement, false);
            tp1A.AddCurrencyValue("A29", t1Client.TP1ScheduleA.R[C.TP1_A_R002], addElement, false);
            tp1A.AddStringValue("A30", StrUtil.StripSpacesAndHyphens(t1Client.TP1ScheduleA.S[C.TP1_A_S006]), addElement);
            tp1A.AddCurrencyValue("A56", t1Client.TP1ScheduleA.R[C.TP1_A_R000], addElement, false);
            tp1A.AddCurrencyValue("A70", t1Client.TP1ScheduleA.R[C.TP1_A_R034], addElement, false);
        }

        /// <summary>
        /// Fields are written in groups. Each group is gated by addElement and by a test on one
        /// amount that is recomputed into nonBlankElement before the group. The amount used by each
        /// later test (R008, R031, R081) is written under addElement alone; for R081, B69 closes
        /// the group.
        /// </summary>
        private static void BuildTP1B(T12012Client t1Client, XElement tp1B)
        {
            bool addElement = (t1Client.TP1ScheduleB.B[C.TP1_B_B00] > C.ZERO_DOLLARS);
            // This first test uses != rather than >, so a negative R15 also lets B20 to B22
            // through. The later tests need a strictly positive amount.
            bool nonBlankElement = t1Client.TP1ScheduleB.R[C.TP1_B_R15] != C.ZERO_DOLLARS;
            tp1B.AddCurrencyValue("B20", t1Client.TP1ScheduleB.R[C.TP1_B_R005], addElement && nonBlankElement, false);
            tp1B.AddCurrencyValue("B21", t1Client.TP1ScheduleB.R[C.TP1_B_R069], addElement && nonBlankElement, false);
            tp1B.AddCurrencyValue("B22", t1Client.TP1ScheduleB.R[C.TP1_B_R006], addElement && nonBlankElement, false);
            tp1B.AddCurrencyValue("B34", t1Client.TP1ScheduleB.R[C.TP1_B_R015], addElement, false);

            nonBlankElement = t1Client.TP1ScheduleB.R[C.TP1_B_R008] > C.ZERO_DOLLARS;
            tp1B.AddCurrencyValue("B342", t1Client.TP1ScheduleB.R[C.TP1_B_R055], addElement && nonBlankElement, false);
            tp1B.AddCurrencyValue("B343", t1Client.TP1ScheduleB.R[C.TP1_B_R057], addElement && nonBlankElement, false);
            tp1B.AddCurrencyValue("B344", t1Client.TP1ScheduleB.R[C.TP1_B_R059], addElement && nonBlankElement, false);
            tp1B.AddCurrencyValue("B345", t1Client.TP1ScheduleB.R[C.TP1_B_R070], addElement && nonBlankElement, false);
            tp1B.AddCurrencyValue("B347", t1Client.TP1ScheduleB.R[C.TP1_B_R067], addElement && nonBlankElement, false);
            // B36 has its own condition: it is written only when R023, the amount written as B40,
            // is positive.
            tp1B.AddCurrencyValue("B36", t1Client.TP1ScheduleB.R[C.TP1_B_R020], addElement && (t1Client.TP1ScheduleB.R[C.TP1_B_R023] > C.ZERO_DOLLARS), false);
            // B361 is taken from the TP1EFILE form rather than from ScheduleB, yet it is gated by
            // the same schedule-level addElement.
            tp1B.AddCurrencyValue("B361", t1Client.TP1EFILE.R[C.TP1EFILE_R30], addElement, false);
            tp1B.AddCurrencyValue("B40", t1Client.TP1ScheduleB.R[C.TP1_B_R023], addElement, false);

            nonBlankElement = t1Client.TP1ScheduleB.R[C.TP1_B_R031] > C.ZERO_DOLLARS;
            tp1B.AddCurrencyValue("B41", t1Client.TP1ScheduleB.R[C.TP1_B_R033], addElement && nonBlankElement, false);
            tp1B.AddCurrencyValue("B42", t1Client.TP1ScheduleB.R[C.TP1_B_R017], addElement && nonBlankElement, false);
            tp1B.AddCurrencyValue("B50", t1Client.TP1ScheduleB.R[C.TP1_B_R031], addElement, false);

            nonBlankElement = t1Client.TP1ScheduleB.R[C.TP1_B_R081] > C.ZERO_DOLLARS;
            tp1B.AddCurrencyValue("B60", t1Client.TP1ScheduleB.R[C.TP1_B_R076], addElement && nonBlankElement, false);
            tp1B.AddCurrencyValue("B66", t1Client.TP1ScheduleB.R[C.TP1_B_R079], addElement && nonBlankElement, false);
            tp1B.AddCurrencyValue("B69", t1Client.TP1ScheduleB.R[C.TP1_B_R081], addElement, false);
        }

        /// <summary>
        /// The whole schedule is gated by R49 being positive, and that same R49 is written last as
        /// C98. A zero or negative total therefore suppresses every element, including C98 itself.
        /// </summary>
        private static void BuildTP1C(T12012Client t1Client, XElement tp1C)
        {
            bool addElement = (t1Client.TP1ScheduleC.R[C.TP1_C_R49] > C.ZERO_DOLLARS);
            // C10 to C17 pass checkbox fields B07 to B14 through AddNumberValue as numbers rather
            // than through AddYesNoValue.
            tp1C.AddNumberValue("C10", t1Client.TP1ScheduleC.B[C.TP1_C_B07], addElement);
            tp1C.AddNumberValue("C11", t1Client.TP1ScheduleC.B[C.TP1_C_B08], addElement);
            tp1C.AddNumberValue("C12", t1Client.TP1ScheduleC.B[C.TP1_C_B09], addElement);
            tp1C.AddNumberValue("C13", t1Client.TP1ScheduleC.B[C.TP1_C_B10], addElement);
            tp1C.AddNumberValue("C14", t1Client.TP1ScheduleC.B[C.TP1_C_B11], addElement);
            tp1C.AddNumberValue("C15", t1Client.TP1ScheduleC.B[C.TP1_C_B12], addElement);
            tp1C.AddNumberValue("C16", t1Client.TP1ScheduleC.B[C.TP1_C_B13], addElement);
            tp1C.AddNumberValue("C17", t1Client.TP1ScheduleC.B[C.TP1_C_B14], addElement);
            tp1C.AddCurrencyValue("C39", t1Client.TP1ScheduleC.R[C.TP1_C_R1], addElement, false);
            tp1C.AddCurrencyValue("C40", t1Client.TP1ScheduleC.R[C.TP1_C_R13], addElement, false);
            tp1C.AddCurrencyValue("C41", t1Client.TP1ScheduleC.R[C.TP1_C_R12], addElement, false);
            tp1C.AddNumberValue("C42", t1Client.TP1ScheduleC.R[C.TP1_C_R15], addElement);
            // The F99xx elements are drawn from the T1EFILE form with T1EFILE constants and are
            // interleaved with the C4x number fields in the order shown.
            tp1C.AddCurrencyValue("F9972", t1Client.T1EFILE.R[C.T1EFILE_R079], addElement, false);
            tp1C.AddNumberValue("C44", t1Client.TP1ScheduleC.R[C.TP1_C_R76], addElement);
            tp1C.AddCurrencyValue("F9903", t1Client.T1EFILE.R[C.T1EFILE_R036], addElement, false);
            tp1C.AddNumberValue("C46", t1Client.TP1ScheduleC.R[C.TP1_C_R17], addElement);
            tp1C.AddCurrencyValue("F9971", t1Client.T1EFILE.R[C.T1EFILE_R080], addElement, false);
            tp1C.AddNumberValue("C92", t1Client.TP1ScheduleC.R[C.TP1_C_R48], addElement);
            tp1C.AddCurrencyValue("C98", t1Client.TP1ScheduleC.R[C.TP1_C_R49], addElement, false);
        }

        /// <summary>
        /// Every element needs box B1 above zero; most yes/no answers add further conditions on
        /// other boxes.
        /// </summary>
        private static void BuildTP1D(T12012Client t1Client, XElement tp1D)
        {
            bool addElement = (t1Client.TP1ScheduleD.B[C.TP1_D_B1] > C.ZERO_DOLLARS);
            tp1D.AddNumberValue("D36", t1Client.TP1ScheduleD.B[C.TP1_D_B2], addElement);
            tp1D.AddDateValue("D38", t1Client.TP1ScheduleD.R[C.TP1_D_R1], addElement);
            tp1D.AddYesNoValue("D40", t1Client.TP1ScheduleD.B[C.TP1_D_B12], addElement);
            // D44 and D50 are written only when the D40 answer (B12) is true.
            tp1D.AddYesNoValue("D44", t1Client.TP1ScheduleD.B[C.TP1_D_B3], addElement && t1Client.TP1ScheduleD.B[C.TP1_D_B12] == C.IS_TRUE);
            tp1D.AddYesNoValue("D46", t1Client.TP1ScheduleD.B[C.TP1_D_B4], addElement);
            tp1D.AddYesNoValue("D48", t1Client.TP1ScheduleD.B[C.TP1_D_B5], addElement);
            tp1D.AddYesNoValue("D50", t1Client.TP1ScheduleD.B[C.TP1_D_B7], addElement && t1Client.TP1ScheduleD.B[C.TP1_D_B12] == C.IS_TRUE);
            // D51 is written when B5 is true, or when both B12 and B7 are true. D52 then depends
            // on D51's own answer, B17. For example, with B5 false, B12 true, B7 true and B17
            // true, both D51 and D52 are written.
            tp1D.AddYesNoValue("D51", t1Client.TP1ScheduleD.B[C.TP1_D_B17], addElement && (t1Client.TP1ScheduleD.B[C.TP1_D_B5] == C.IS_TRUE || (t1Client.TP1ScheduleD.B[C.TP1_D_B12] == C.IS_TRUE && t1Client.TP1ScheduleD.B[C.TP1_D_B7] == C.IS_TRUE)));
            tp1D.AddNumberValue("D52", t1Client.TP1ScheduleD.R[C.TP1_D_R2], addElement && t1Client.TP1ScheduleD.B[C.TP1_D_B17] == C.IS_TRUE);

            // D60 to D62 are written only when their own box is true, so a false answer for these
            // three is omitted rather than written as "no".
            tp1D.AddYesNoValue("D60", t1Client.TP1ScheduleD.B[C.TP1_D_B9], addElement && t1Client.TP1ScheduleD.B[C.TP1_D_B9] == C.IS_TRUE);
            tp1D.AddYesNoValue("D61", t1Client.TP1ScheduleD.B[C.TP1_D_B13], (addElement && t1Client.TP1ScheduleD.B[C.TP1_D_B12] == C.IS_TRUE) && t1Client.TP1ScheduleD.B[C.TP1_D_B13] == C.IS_TRUE);
            // D62 further requires either B9 (the D60 answer) or B13 (the D61 answer) to be true.
            tp1D.AddYesNoValue("D62", t1Client.TP1ScheduleD.B[C.TP1_D_B11], (addElement && (t1Client.TP1ScheduleD.B[C.TP1_D_B9] == C.IS_TRUE || t1Client.TP1ScheduleD.B[C.TP1_D_B13] == C.IS_TRUE)) && t1Client.TP1ScheduleD.B[C.TP1_D_B11] == C.IS_TRUE);
        }

    }
}
