/*
 * Builds the XML elements of a Quebec TP-1 return for electronic filing, reading values from the
 * sheets held on a T12011Client and writing each one under a tag name through XElement extension
 * helpers. BuildReturnInfo stamps the return header with the creation time, control numbers and
 * software identifiers. BuildJacketAndSupportingSchedules writes the identification values and
 * then hands off to BuildFinancialInformation, which nests a financial-information element and
 * fills it through a fixed sequence of section builders, schedule builders and slip builders. The
 * order of the calls fixes the order of elements in the output. Many values are emitted only when
 * a condition computed from other client fields holds.
 */
using System;
using Intuit.Tax.Canada.T12011.Client;
using Intuit.Tax.Engine;
using Intuit.Tax.Engine.EFile;
using System.Xml.Linq;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.ProfileSupport.Misc;
using Intuit.Tax.ProfileSupport.Util;

namespace Intuit.Tax.Canada.T12011.EFile
{
    public partial class TP1EFileBuilder : IEFileBuilder
    {
        /// <summary>
        /// Tuition data is written as one group: the nested element and its four values are created
        /// only when TP1ScheduleT.R[17] is positive. A zero or negative amount leaves returnInfo
        /// unchanged.
        /// </summary>
        private static void BuildTuitionFees(T12011Client t1Client, XElement returnInfo)
        {
            if (t1Client.TP1ScheduleT.R[17] > 0)
            {
                // AddElement's return value becomes the parent for the four values, so they are
                // nested inside this element rather than added beside it on returnInfo.
                XElement forms = returnInfo.AddElement(new XElement("TP-1D_Frais_scolarite_examen"));

                forms.AddCurrencyValue("T68", t1Client.TP1ScheduleT.R[17]);
                forms.AddStringValue("T681", t1Client.TP1ScheduleT.S[2]);
                forms.AddStringValue("T682", t1Client.TP1ScheduleT.S[3]);
                forms.AddNumberValue("T684", t1Client.TP1ScheduleT.B[1]);
            }
        }

        /// <summary>
        /// Writes the return header: the creation date, a nested control-number element, the three
        /// software identifiers passed in by the caller, and an email value read from
        /// TP1EFILE.S[33]. The caller supplies every identifier; only the date and email come from
        /// elsewhere.
        /// </summary>
        private static void BuildReturnInfo(T12011Client client, XElement retrn, string noPrep, string noReper, string noLogiciel, string noSerieLogicel, string noAutoLogiciel)
        {
            // Uses the local clock at build time, converted through TDateTime to a decimal, so two
            // builds of the same client carry different creation dates.
            retrn.AddDateValue("DateCreatDecl", (decimal)new TDateTime(DateTime.Now));
            // NoPrep and NoReper go inside NoControleDecl; the software numbers that follow go
            // directly on retrn.
            XElement controlNum = retrn.AddElement(new XElement("NoControleDecl"));
            controlNum.AddStringValue("NoPrep", noPrep);
            controlNum.AddStringValue("NoReper", noReper);
            retrn.AddStringValue("NoLogcl", noLogiciel);
            retrn.AddStringValue("NoSerieLogcl", noSerieLogicel);
            retrn.AddStringValue("NoAutorLogcl", noAutoLogiciel);
            retrn.AddStringValue("AdrCourriel", client.TP1EFILE.S[33]);
        }

        /// <summary>
        /// Writes the identification part of the jacket straight onto the element passed in, then
        /// appends the nested financial section last, so that section follows every identification
        /// value in document order.
        /// </summary>
        public static void BuildJacketAndSupportingSchedules(T12011Client client, XElement jacket)
        {
            // The value written is the same B[32] that the condition tests, so whenever the
            // condition is true the emitted value is 1.
            jacket.AddNumberValue("TP1815", client.T1Info.B[32], (client.T1Info.B[32] == 1));
            jacket.AddStringValue("TP1", client.TP1.S[1]);
            jacket.AddStringValue("TP2", client.TP1.S[2]);
            jacket.AddNumberValue("TP3", client.T1Info.B[3]);
            jacket.AddNumberValue("TP4", client.T1Info.B[23]);
            jacket.AddNumberValue("TP5", client.TP1.B[3]);
            jacket.AddDateValue("TP6", client.TP1.R[1]);

            // Leading non-alphanumeric characters are removed from these three name or address
            // strings before they are written.
            jacket.AddStringValue("TP701", StrUtil.ClearLeadingNonAlphaNumericChars(client.TP1.S[5]));
            jacket.AddStringValue("TP702", StrUtil.ClearLeadingNonAlphaNumericChars(client.TP1.S[3]));
            jacket.AddStringValue("TP703", StrUtil.ClearLeadingNonAlphaNumericChars(client.TP1.S[4]));
            jacket.AddStringValue("TP801", client.TP1.S[6]);
            // The null check is needed because calling ToUpperInvariant on a null string throws. A
            // null value is passed on as null instead.
            jacket.AddStringValue("TP802", client.TP1.S[7] == null ? null : client.TP1.S[7].ToUpperInvariant());
            // Spaces and hyphens are stripped from these identifiers, so an input such as "123
            // 456-789" is written as "123456789".
            jacket.AddStringValue("TP9", StrUtil.StripSpacesAndHyphens(client.TP1.S[8]));
            jacket.AddStringValue("TP11", StrUtil.StripSpacesAndHyphens(client.TP1.S[10]));
            jacket.AddNumberValue("TP12", client.TP1.B[4]);
            jacket.AddDateValue("TP13", client.TP1.R[2]);
            jacket.AddStringValue("TP17", client.TP1.S[11]);
            jacket.AddDateValue("TP1801", client.TP1.R[3]);
            jacket.AddDateValue("TP1802", client.TP1.R[4]);
            jacket.AddDateValue("TP20", client.TP1.R[8]);
            jacket.AddDateValue("TP21", client.TP1.R[5]);
            // The same formatting helper handles all three phone fields, but the last one passes 5
            // as its second argument instead of 10.
            jacket.AddStringValue("TP498", StripPhoneNumberFormatting(client.TP1.S[22], 10));
            jacket.AddStringValue("TP499", StripPhoneNumberFormatting(client.TP1.S[23], 10));
            jacket.AddStringValue("TP4992", StripPhoneNumberFormatting(client.TP1.S[15], 5));
            jacket.AddNumberValue("TP550", client.TP1EFILE.R[33]);
            jacket.AddNumberValue("TP551", client.TP1EFILE.R[102]);
            jacket.AddNumberValue("TP5000", client.TP1EFILE.R[103]);

            BuildFinancialInformation(client, jacket);
        }

        /// <summary>
        /// This section contains the jacket lines, the supporting schedules and the slips.
        /// </summary>
        /// <param name="t1Client"> </param>
        /// <param name="jacketInfo"></param>
        private static void BuildFinancialInformation(T12011Client t1Client, XElement jacketInfo)
        {
            // From here on, "jacket" refers to the new nested element, so every value and every
            // builder below writes inside Informations_financieres rather than onto jacketInfo.
            XElement jacket = jacketInfo.AddElement(new XElement("Informations_financieres"));
            jacket.AddNumberValue("TP18", t1Client.TP1.B[20]);
            // Both branches write TP19 from TP1.R[44]. When either TP1 entry 3 or TP1 entry 4 is
            // positive, the overload with two extra true arguments is used; otherwise the plain
            // form is used.
            if (t1Client.TP1[3] > 0 || t1Client.TP1[4] > 0)
            {
                jacket.AddCurrencyValue("TP19", t1Client.TP1.R[44], true, true);
            }
            else
            {
                jacket.AddCurrencyValue("TP19", t1Client.TP1.R[44]);
            }

            BuildBankruptcy(t1Client, jacket);
            // Always writes the literal 1, with the condition true only when T1EFILE.R[47] equals
            // 7.
            jacket.AddNumberValue("F9915", 1, (t1Client.T1EFILE.R[47] == 7));

            // These section builders run in this order and write into the same element, so moving
            // a call moves its elements within the output.
            BuildJacketTotalIncome(t1Client, jacket);
            BuildJacketNetIncome(t1Client, jacket);
            BuildJacketTaxableIncome(t1Client, jacket);
            BuildJacketNonRefundableCredits(t1Client, jacket);
            BuildJacketIncomeTax(t1Client, jacket);
            BuildJacketRefundOrTaxDue(t1Client, jacket);
            // These values are written after all the jacket sections and before the supporting
            // schedules.
            jacket.AddStringValue("TP515", t1Client.TPF1W.S[40]);
            jacket.AddStringValue("TP516", t1Client.TPF1W.S[41]);
            jacket.AddStringValue("TP517", t1Client.TPF1W.S[42]);
            jacket.AddCurrencyValue("TP479", t1Client.TP1.R[197]);
            jacket.AddCurrencyValue("TP481", t1Client.TP1.R[198]);
            jacket.AddNumberValue("TP4811", t1Client.TP1EFILE.R[6]);
            jacket.AddNumberValue("TP4812", t1Client.TP1EFILE.R[101]);
            jacket.AddNumberValue("TP4813", t1Client.TP1EFILE.R[100]);
            // The condition is true for any nonzero B[29], positive or negative, and the value
            // written is the literal 1.
            jacket.AddNumberValue("TP1975", 1, (t1Client.T1Info.B[29] != 0));

            // The supporting schedules come next, in a fixed order, followed by the slip builders.
            BuildTP1A(t1Client, jacket);
            BuildTP1B(t1Client, jacket);
            BuildTP1C(t1Client, jacket);
            BuildTP1D(t1Client, jacket);
            BuildTP1E(t1Client, jacket);
            BuildTP1F(t1Client, jacket);
            BuildTP1G(t1Client, jacket);
            BuildTP1H(t1Client, jacket);
            BuildTP1J(t1Client, jacket);
            BuildTP1029MD5(t1Client, jacket);
            BuildTP1K(t1Client, jacket);
            BuildTP1L(t1Client, jacket);
            BuildTP1M(t1Client, jacket);
            BuildTP1N(t1Client, jacket);
            BuildTP1O(t1Client, jacket);
            BuildTP1P(t1Client, jacket);
            BuildTP1Q(t1Client, jacket);
            BuildTP1R(t1Client, jacket);
            BuildTP1S(t1Client, jacket);
            BuildTP1T(t1Client, jacket);
            BuildTP59(t1Client, jacket);
            BuildTP643(t1Client, jacket);
            BuildTP75(t1Client, jacket);
            BuildTP78(t1Client, jacket);
            BuildTP784(t1Client, jacket);
            BuildTP96532(t1Client, jacket);
            BuildTP96555(t1Client, jacket);

            //Slips
            BuildRL1(t1Client, jacket);
            BuildRL2(t1Client, jacket);
            BuildRL3(t1Client, jacket);
            BuildRL15(t1Client, jacket);
            BuildRL22(t1Client, jacket);
            BuildT5013(t1Client, jacket);
        }

        #region TAX_FORM
        /// <summary>
        /// This section contains the info for Bankruptcy/Common-law partner, residence, and efile type
        /// </summary>
        /// <param name="t1Client"></param>
        /// <param name="jacket"></param>
        public static void BuildBankruptcy(T12011Client t1Client, XElement jacket)
        {
            // TP2111 and TP2112 test the same field for different values, so at most one of them
            // has a true condition. For example, B[6] = 2 makes only TP2112 true, and B[6] = 0
            // makes neither true.
            jacket.AddNumberValue("TP2111", 1, (t1Client.TP1.B[6] == 1));
            jacket.AddNumberValue("TP2112", 1, (t1Client.TP1.B[6] == 2));
            // The comparison is ordinal and case-sensitive, so only a lowercase "x" makes the
            // condition true.
            jacket.AddNumberValue("TP22", 1, (t1Client.TPF1W.S[35].Equals("x")));
            jacket.AddNumberValue("TP23T", 1, (t1Client.TP1EFILE.R[0] == 1));
        }

        /// <summary>
        /// This section contains the Jacket totals
        /// </summary>
        /// <param name="t1Client"></param>
        /// <param name="jacket"></param>
        public static void BuildJacketTotalIncome(T12011Client t1Client, XElement jacket)
        {

            // Writes the total-income lines. Each currency call here passes true as an extra
            // argument, which differs from the tuition amount and from the default TP19 call.
            jacket.AddNumberValue("TP94", t1Client.TP1.B[15]);
            jacket.AddNumberValue("TP95", t1Client.TP1.B[19]);


            // The TP-prefixed elements in this section read from TP1 or TP1EFILE. The F-prefixed
            // elements read from T1 or T1EFILE.
            jacket.AddCurrencyValue("TP98", t1Client.TP1.R[11], true);
            jacket.AddNumberValue("TP981E", 1, (t1Client.TP1EFILE.R[28] > 0));
            jacket.AddCurrencyValue("F5033", t1Client.T1EFILE.R[5], true);
            jacket.AddCurrencyValue("F5034", t1Client.T1EFILE.R[6], true);
            jacket.AddCurrencyValue("TP100", t1Client.TP1.R[12], true);
            jacket.AddCurrencyValue("TP102", t1Client.TP1.R[230], true);
            jacket.AddCurrencyValue("TP101", t1Client.TP1.R[10], true);
            jacket.AddCurrencyValue("F5028", t1Client.T1EFILE.R[51], true);
            jacket.AddCurrencyValue("F5478", t1Client.T1EFILE.R[21], true);
            jacket.AddCurrencyValue("TP105", t1Client.TP1.R[16], true);
            // FormatLineCode turns the numeric entry into a string, so this element is written
            // with AddStringValue even though its source is a number.
            jacket.AddStringValue("TP106", FormatLineCode(t1Client.TP1.R[17]));
            jacket.AddCurrencyValue("TP107", t1Client.TP1.R[18], true);
            jacket.AddStringValue("TP1071", t1Client.TP1EFILE.S[1]);
            jacket.AddCurrencyValue("F9916", t1Client.T1EFILE.R[48], true);
            jacket.AddCurrencyValue("TP110", t1Client.TP1.R[219], true);
            jacket.AddCurrencyValue("TP111", t1Client.TP1.R[19], true);
            jacket.AddCurrencyValue("TP114", t1Client.TP1.R[0], true);
            jacket.AddNumberValue("TP1141", t1Client.TP1EFILE.R[2], true);
            // Writes the literal 1, with the condition true only when T1EFILE[49] equals 7. This
            // reads through the indexer directly rather than through .R.
            jacket.AddNumberValue("F9917", 1,(t1Client.T1EFILE[49] == 7));
            jacket.AddCurrencyValue("TP119", t1Client.TP1.R[20], true);
            jacket.AddCurrencyValue("F152", t1Client.T1.R[25], true);
            jacket.AddCurrencyValue("TP122", t1Client.TP1.R[21], true);
            jacket.AddCurrencyValue("TP166", t1Client.TP1.R[217], true);
            jacket.AddCurrencyValue("TP167", t1Client.TP1.R[203], true);
            jacket.AddCurrencyValue("TP128", t1Client.TP1.R[22], true);
            jacket.AddCurrencyValue("TP130", t1Client.TP1.R[23], true);
            jacket.AddCurrencyValue("TP136", t1Client.TP1.R[25], true);
            // CopyCount is checked first so that TP1086RecipientTable[0] is read only when a copy
            // exists. The condition is then true only for more than 12 groups: 12 groups gives
            // false and 13 gives true.
            jacket.AddNumberValue("TP1363", 1,(t1Client.TP1086RecipientTable.CopyCount > 0 && 
                t1Client.TP1086RecipientTable[0].GroupCount > 0 && t1Client.TP1086RecipientTable[0].GroupCount > 12));
            jacket.AddCurrencyValue("TP168", t1Client.TP1.R[24], true);
            jacket.AddCurrencyValue("TP142", t1Client.TP1.R[27], true);
            jacket.AddCurrencyValue("TP147", t1Client.TP1.R[28], true);
            jacket.AddCurrencyValue("TP148", t1Client.TP1.R[29], true);
            jacket.AddStringValue("TP1481", t1Client.TP1EFILE.S[31]);
            jacket.AddStringValue("TP149", FormatLineCode(t1Client.TP1.R[218]));
            jacket.AddStringValue("TP153", FormatLineCode(t1Client.TP1.R[30]));
            jacket.AddCurrencyValue("TP154", t1Client.TP1.R[31], true);
            jacket.AddCurrencyValue("F5344", t1Client.T1EFILE.R[9], true);
            jacket.AddStringValue("TP1541", t1Client.TP1EFILE.S[2]);
            // TP1542 and TP1543 read TP1OtherIncome through its indexer, and TP1544 reads its
            // first string entry.
            jacket.AddCurrencyValue("TP1542", t1Client.TP1OtherIncome[16], true);
            jacket.AddCurrencyValue("TP1543", t1Client.TP1OtherIncome[34], true);
            jacket.AddStringValue("TP1544", t1Client.TP1OtherIncome.S[0]);
            jacket.AddCurrencyValue("TP199", t1Client.TP1.R[33], true);
        }

        /// <summary>
        /// This section contains the Jacket Net Income
        /// </summary>
        /// <param name="t1Client"></param>
        /// <param name="jacket"></param>
        public static void BuildJacketNetIncome(T12011Client t1Client, XElement jacket)
        {
            // Writes the net-income lines. Sources include TP1, TP1EFILE, TPF1W, T1, Schedule7,
            // TL2, TP1Support and the TP72621 sheets.
            jacket.AddCurrencyValue("TP201", t1Client.TP1.R[204], true);
            jacket.AddCurrencyValue("TP205", t1Client.TP1.R[51], true);
            jacket.AddStringValue("TP206", t1Client.TPF1W.S[25]);
            jacket.AddCurrencyValue("TP207", t1Client.TP1.R[14], true);
            jacket.AddCurrencyValue("F231", t1Client.T1.R[136], true);
            // All three TL2 values pass CopyCount > 0 as their condition, with 0 and a per-element
            // index as the other arguments. When TL2 has no copies, all three conditions are
            // false.
            jacket.AddMultiCurrencyValue("F8523", t1Client.TL2, 0, 5,(t1Client.TL2.CopyCount > 0));
            jacket.AddMultiCurrencyValue("F8528", t1Client.TL2, 0, 46,(t1Client.TL2.CopyCount > 0));
            jacket.AddMultiCurrencyValue("F9200", t1Client.TL2, 0, 14,(t1Client.TL2.CopyCount > 0));
            jacket.AddStringValue("TP2071", t1Client.TP1EFILE.S[0]);
            jacket.AddCurrencyValue("TP212", t1Client.TP1.R[52], true);
            jacket.AddCurrencyValue("F246", t1Client.Schedule7.R[12], true);
            jacket.AddCurrencyValue("F262", t1Client.Schedule7.R[13], true);
            jacket.AddCurrencyValue("TP214", t1Client.TP1.R[53], true);
            jacket.AddCurrencyValue("F245", t1Client.Schedule7.R[11], true);
            // The value comes from TP1Support.B[0], but its condition comes from a different
            // sheet, so TP1.R[58] must be positive for the condition to be true.
            jacket.AddNumberValue("TP2231", t1Client.TP1Support.B[0],(t1Client.TP1.R[58] > 0));
            jacket.AddCurrencyValue("TP228", t1Client.TP1.R[59], true);
            jacket.AddCurrencyValue("TP231", t1Client.TP1.R[60], true);
            jacket.AddCurrencyValue("F9913", t1Client.T1EFILE.R[46], true);
            jacket.AddCurrencyValue("TP233", t1Client.TP1.R[61], true);
            jacket.AddCurrencyValue("TP234", t1Client.TP1.R[62], true);
            jacket.AddCurrencyValue("TP234A", t1Client.TP1EFILE.R[12], true);
            jacket.AddCurrencyValue("TP234B", t1Client.TP1EFILE.R[13], true);
            jacket.AddCurrencyValue("TP234C", t1Client.TP1EFILE.R[14], true);
            // The expanding string value is built from TP2321InvestmentTable instead of a single
            // cell.
            jacket.AddExpandingStringValue("TP2341", t1Client.TP2321InvestmentTable, 0, 1, true);
            jacket.AddCurrencyValue("TP236", t1Client.TP1.R[80], true);
            // Computed once and shared as the condition for TP2361 through TP2365, so all five
            // follow the same test on TP72621[35].
            bool hasCoNetBefore = (t1Client.TP72621[35] > 0);
            // TP2361 needs the first remote-area group, so with no groups it is not added at all,
            // whatever hasCoNetBefore holds.
            if (t1Client.TP72621RemoteAreaTable.GroupCount > 0)
            {
                jacket.AddStringValue("TP2361", StrUtil.StripSpacesAndHyphens(t1Client.TP72621RemoteAreaTable[0].S[5]), hasCoNetBefore);
            }
            // The amount is a literal chosen from TP72621[6]: 50 when that entry is zero and 100
            // otherwise. For example, an entry of 3 yields 100.
            jacket.AddCurrencyValue("TP2362", (t1Client.TP72621[6] == 0) ? 50m : 100m,(hasCoNetBefore));
            // TP2363 through TP2365 write NCSum results from TP72621, each with different start
            // and count arguments and the shared hasCoNetBefore condition.
            jacket.AddNumberValue("TP2363", t1Client.TP72621.NCSum(0, 7),(hasCoNetBefore));
            jacket.AddNumberValue("TP2364", t1Client.TP72621.NCSum(2, 9),(hasCoNetBefore));
            jacket.AddCurrencyValue("TP2365", t1Client.TP72621.NCSum(14, 5),(hasCoNetBefore));
            jacket.AddCurrencyValue("TP241", t1Client.TP1.R[64], true);
            jacket.AddCurrencyValue("TP248", t1Client.TP1.R[205], true);
            jacket.AddStringValue("TP249", FormatLineCode(t1Client.TP1.R[65]));
            jacket.AddCurrencyValue("TP250", t1Client.TP1.R[66], true);
            jacket.AddStringValue("TP2501", t1Client.TP1EFILE.S[4]);
            jacket.AddCurrencyValue("F235", t1Client.T1.R[119], true);
            jacket.AddCurrencyValue("F236", t1Client.T1.R[120], true);
            jacket.AddCurrencyValue("F240", t1Client.Schedule7.R[7], true);
            jacket.AddCurrencyValue("F5351", t1Client.T1EFILE.R[14], true);
            jacket.AddCurrencyValue("F5359", t1Client.T1EFILE.R[17], true);
            jacket.AddCurrencyValue("F5479", t1Client.T1EFILE.R[22], true);
            jacket.AddCurrencyValue("TP252", t1Client.TP1.R[50], true);
            jacket.AddCurrencyValue("TP275", t1Client.TP1.R[68], true);
        }

        /// <summary>
        /// This section contains the Taxable income on Jacket
        /// </summary>
        /// <param name="t1Client"></param>
        /// <param name="jacket"></param>
        public static void BuildJacketTaxableIncome(T12011Client t1Client, XElement jacket)
        {
            // Writes the taxable-income lines. The line-code strings come from FormatLineCode on
            // TP1 entries, and the amounts come from TP1, TP1EFILE, T1 and T1EFILE.
            jacket.AddStringValue("TP277", FormatLineCode(t1Client.TP1.R[220]));
            jacket.AddCurrencyValue("TP276", t1Client.TP1.R[69], true);
            jacket.AddStringValue("TP2761", t1Client.TP1EFILE.S[3]);
            jacket.AddCurrencyValue("TP278", t1Client.TP1.R[206], true);
            jacket.AddStringValue("TP286", FormatLineCode(t1Client.TP1.R[221]));
            jacket.AddCurrencyValue("TP287", t1Client.TP1.R[75], true);
            jacket.AddStringValue("TP2871", t1Client.TP1EFILE.S[30]);
            jacket.AddCurrencyValue("TP289", t1Client.TP1.R[76], true);
            // TP2891 to TP2895 read consecutive TP1EFILE entries 15 to 19, so TP2893 reads entry
            // 17.
            jacket.AddNumberValue("TP2891", t1Client.TP1EFILE[15], true);
            jacket.AddNumberValue("TP2892", t1Client.TP1EFILE[16], true);
            jacket.AddNumberValue("TP2893", t1Client.TP1EFILE[17], true);
            jacket.AddNumberValue("TP2894", t1Client.TP1EFILE[18], true);
            jacket.AddNumberValue("TP2895", t1Client.TP1EFILE[19], true);
            jacket.AddCurrencyValue("F251", t1Client.T1[126], true);
            jacket.AddCurrencyValue("F252", t1Client.T1[127], true);
            jacket.AddCurrencyValue("TP290", t1Client.TP1.R[77], true);
            // TP2901 to TP2905 continue that run with TP1EFILE entries 20 to 24.
            jacket.AddNumberValue("TP2901", t1Client.TP1EFILE[20], true);
            jacket.AddNumberValue("TP2902", t1Client.TP1EFILE[21], true);
            jacket.AddNumberValue("TP2903", t1Client.TP1EFILE[22], true);
            jacket.AddNumberValue("TP2904", t1Client.TP1EFILE[23], true);
            jacket.AddNumberValue("TP2905", t1Client.TP1EFILE[24], true);
            jacket.AddCurrencyValue("TP292", t1Client.TP1.R[78], true);
            jacket.AddCurrencyValue("TP293", t1Client.TP1.R[79], true);
            jacket.AddCurrencyValue("F5363", t1Client.T1EFILE[18], true);
            jacket.AddCurrencyValue("TP2931", t1Client.TP1EFILE[5], true);
            jacket.AddCurrencyValue("TP295", t1Client.TP1.R[81], true);
            // These string values come from TPF1W and TP1EFILE string cells rather than from
            // numeric entries.
            jacket.AddStringValue("TP296", t1Client.TPF1W.S[26]);
            jacket.AddStringValue("TP2971", t1Client.TP1EFILE.S[5]);
            jacket.AddStringValue("TP2965", t1Client.TP1EFILE.S[21]);
            jacket.AddStringValue("TP2967", t1Client.TP1EFILE.S[27]);
            jacket.AddCurrencyValue("TP297", t1Client.TP1.R[83], true);
            jacket.AddCurrencyValue("TP299", t1Client.TP1.R[85], true);
        }

        /// <summary>
        /// This section contains the Non-RefundableCredits
        /// </summary>
        /// <param name="t1Client"></param>
        /// <param name="jacket"></param>
        public static void BuildJacketNonRefundableCredits(T12011Client t1Client, XElement jacket)
        {
            // Writes the non-refundable credit lines, mostly from TP1. TP393A comes from
            // TP1Donations, and F340 and F342 come from Schedule9. Every call passes true as the
            // extra argument.
            jacket.AddCurrencyValue("TP358", t1Client.TP1.R[48], true);
            jacket.AddCurrencyValue("TP373", t1Client.TP1.R[111], true);
            jacket.AddCurrencyValue("TP376", t1Client.TP1.R[113], true);
            jacket.AddCurrencyValue("TP378", t1Client.TP1.R[115], true);
            jacket.AddCurrencyValue("TP381", t1Client.TP1.R[116], true);
            jacket.AddCurrencyValue("TP384", t1Client.TP1.R[117], true);
            jacket.AddCurrencyValue("TP385", t1Client.TP1.R[118], true);
            jacket.AddCurrencyValue("TP388", t1Client.TP1.R[122], true);
            jacket.AddCurrencyValue("TP389", t1Client.TP1.R[207], true);
            jacket.AddCurrencyValue("TP390", t1Client.TP1.R[63], true);
            jacket.AddCurrencyValue("TP392", t1Client.TP1.R[208], true);

            // TP393, TP393A, F340 and F342 are written next to each other, so their relative order
            // in the output stays fixed.
            jacket.AddCurrencyValue("TP393", t1Client.TP1.R[209], true);
            jacket.AddCurrencyValue("TP393A", t1Client.TP1Donations.R[36], true);
            jacket.AddCurrencyValue("F340", t1Client.Schedule9.R[9], true);
            jacket.AddCurrencyValue("F342", t1Client.Schedule9.R[18], true);
            jacket.AddCurrencyValue("TP394", t1Client.TP1.R[210], true);
            jacket.AddCurrencyValue("TP395", t1Client.TP1.R[211], true);
            jacket.AddCurrencyValue("TP397", t1Client.TP1.R[213], true);
            jacket.AddCurrencyValue("TP399", t1Client.TP1.R[124], true);
        }
        #endregion
    }
}
