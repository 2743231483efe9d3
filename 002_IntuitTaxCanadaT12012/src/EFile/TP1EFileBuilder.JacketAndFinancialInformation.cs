/*
 * Fills the jacket part of the TP1 e-file XML from a T12012Client.
 * BuildJacketAndSupportingSchedules writes identity, address, phone and date values directly onto
 * the jacket element, then hands off to BuildFinancialInformation. That method adds an
 * Informations_financieres child and passes it, not the jacket, to every section builder it calls,
 * so bankruptcy, income, net income, taxable income, credit and schedule values all nest under
 * that child. Values are read from numbered slots on the client's forms (B, S and R arrays or
 * plain indexers) and written through Add*Value extension calls, whose boolean arguments are often
 * computed here from related fields. The builders shown keep no state of their own beyond the
 * element they append to.
 */
using Intuit.Tax.Canada.T12011.EFile;
using ProFileTL.Module;
using System;
using System.Xml.Linq;
using Intuit.Tax.Canada.T12012.Client;
using Intuit.Tax.Engine.Client;
using Intuit.Tax.Engine.EFile;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.ProfileSupport.Util;

namespace Intuit.Tax.Canada.T12012.EFile
{
    public partial class TP1EFileBuilder : IEFileBuilder
    {
        /// <summary>
        /// Writes the top-level jacket values in a fixed order and then builds the financial block;
        /// the caller supplies the jacket element and every value here goes straight onto it.
        /// </summary>
        public static void BuildJacketAndSupportingSchedules(T12012Client client, XElement jacket)
        {
            // TP1815 is only considered outside the online engine; there its flag argument is
            // T1Info.B[32] == 1, and online the element is never requested at all.
            if (!client.GPFormSet.IsOnlineEngine)
            {
                jacket.AddNumberValue("TP1815", client.T1Info.B[32], client.T1Info.B[32] == 1);
            }

            jacket.AddStringValue("TP1", client.TP1.S[1], true);

            jacket.AddStringValue("TP2", client.TP1.S[2], true);

            jacket.AddNumberValue("TP3", client.T1Info.B[3], true);

            jacket.AddNumberValue("TP4", client.T1Info.B[23], true);

            jacket.AddNumberValue("TP5", client.TP1.B[3], true);

            jacket.AddDateValue("TP6", client.TP1.R[1], true);

            // The TP701, TP702 and TP703 sources are first cleared of leading non-alphanumeric
            // characters and then passed to DelphiSubstring with start 0 and lengths 6, 10 and 50
            // respectively.
            jacket.AddStringValue("TP701", client.TP1.S[5].ClearLeadingNonAlphaNumericChars().DelphiSubstring(0, 6), true);

            jacket.AddStringValue("TP702", client.TP1.S[3].ClearLeadingNonAlphaNumericChars().DelphiSubstring(0, 10), true);

            jacket.AddStringValue("TP703", client.TP1.S[4].ClearLeadingNonAlphaNumericChars().DelphiSubstring(0, 50), true);

            jacket.AddStringValue("TP801", client.TP1.S[6], true);

            // The null check keeps a missing S[7] from throwing NullReferenceException on
            // ToUpperInvariant; null is passed through to AddStringValue unchanged, otherwise the
            // text is upper-cased with invariant culture rules.
            jacket.AddStringValue("TP802", client.TP1.S[7] != null ? client.TP1.S[7].ToUpperInvariant() : null, true);

            // Spaces and hyphens are removed before writing, as they are for TP11 two lines below.
            jacket.AddStringValue("TP9", client.TP1.S[8].StripSpacesAndHyphens(), true);

            jacket.AddStringValue("TP11", client.TP1.S[10].StripSpacesAndHyphens(), true);

            jacket.AddNumberValue("TP12", client.TP1.B[4], true);

            jacket.AddDateValue("TP13", client.TP1.R[2], true);

            jacket.AddStringValue("TP17", client.TP1.S[11], true);

            jacket.AddDateValue("TP1801", client.TP1.R[3], true);

            jacket.AddDateValue("TP1802", client.TP1.R[4], true);

            jacket.AddDateValue("TP20", client.TP1.R[8], true);

            jacket.AddDateValue("TP21", client.TP1.R[5], true);

            // The same formatting helper serves all three phone fields, with 10 as its second
            // argument for TP498 and TP499 and 5 for TP4992.
            jacket.AddStringValue("TP498", StripPhoneNumberFormatting(client.TP1.S[22], 10), true);

            jacket.AddStringValue("TP499", StripPhoneNumberFormatting(client.TP1.S[23], 10), true);

            jacket.AddStringValue("TP4992", StripPhoneNumberFormatting(client.TP1.S[15], 5), true);

            jacket.AddNumberValue("TP550", client.TP1EFILE.R[33], true);

            jacket.AddNumberValue("TP551", client.TP1EFILE.R[102], true);

            // The last direct jacket value; the financial block is added only after it.
            jacket.AddNumberValue("TP5000", client.TP1EFILE.R[103], true);
            //TP18, TP19, Finanacial info
            BuildFinancialInformation(client, jacket);
        }

        #region 3.07 Financial informations

        /// <summary>
        /// Financial information of Jacket XML Data
        /// </summary>
        private static void BuildFinancialInformation(T12012Client t1Client, XElement jacketInfo)
        {
            // All values from here on go into this child element rather than into jacketInfo, and
            // every Build* call below receives financialElement as its jacket parameter.
            XElement financialElement = jacketInfo.AddElement(new XElement("Informations_financieres"));

            financialElement.AddNumberValue("TP18", t1Client.TP1.B[20], true);

            // Picks the final AddCurrencyValue argument for TP19: true when either TP1[3] or
            // TP1[4] is positive, false otherwise. For example TP1[3] = 0 and TP1[4] = 250 gives
            // true; both zero or negative gives false. The amount written, TP1.R[44], is the same
            // in both branches.
            if (t1Client.TP1[3] > 0 || t1Client.TP1[4] > 0)
            {
                financialElement.AddCurrencyValue("TP19", t1Client.TP1.R[44], true, true);
            }
            else
            {
                financialElement.AddCurrencyValue("TP19", t1Client.TP1.R[44], true, false);
            }

            // Adds the bankruptcy, medical-expense election and farm-property indicators before
            // any income values.
            BuildBankruptcy(t1Client, financialElement);

            // F9915 is always the constant 1; its flag is true only when T1EFILE.R[47] equals
            // exactly 7.
            financialElement.AddNumberValue("F9915", 1, t1Client.T1EFILE.R[47] == 7);

            // The income, net income, taxable income, credit, tax and refund sections are added in
            // this order, each reading its own slots from the same client.
            BuildJacketTotalIncome(t1Client, financialElement);

            BuildJacketNetIncome(t1Client, financialElement);

            BuildJacketTaxableIncome(t1Client, financialElement);

            BuildJacketNonRefundableCredits(t1Client, financialElement);

            BuildJacketIncomeTax(t1Client, financialElement);

            BuildJacketRefundOrTaxDue(t1Client, financialElement);

            financialElement.AddStringValue("TP515", t1Client.TPF1W.S[40], true);

            financialElement.AddStringValue("TP516", t1Client.TPF1W.S[41], true);

            financialElement.AddStringValue("TP517", t1Client.TPF1W.S[42], true);

            financialElement.AddCurrencyValue("TP479", t1Client.TP1.R[197], true, false);
            
            financialElement.AddCurrencyValue("TP481", t1Client.TP1.R[198], true, false);


            // Three-way choice: when TP1EFILE.B[62] is non-zero, TP4811, TP4812 and TP4813 are all
            // taken from TP1EFILE; otherwise, when TP1[197] is 2 or more, only TP4812 is written,
            // as the constant 1; otherwise none of the three is requested. For example B[62] = 0
            // and TP1[197] = 3 yields just TP4812 = 1.
            if (t1Client.TP1EFILE.B[62] != 0)
            {
                financialElement.AddNumberValue("TP4811", t1Client.TP1EFILE.R[6], true);
                
                financialElement.AddNumberValue("TP4812", t1Client.TP1EFILE.R[101], true);
                
                financialElement.AddNumberValue("TP4813", t1Client.TP1EFILE.R[100], true);
            }
            else if (t1Client.TP1[197] >= 2)
            {
                financialElement.AddNumberValue("TP4812", 1, true);
            }

            // TP1975 is the constant 1, flagged on by any non-zero T1Info.B[29].
            financialElement.AddNumberValue("TP1975", 1, t1Client.T1Info.B[29] != 0);

            // TP1A
            BuildTP1A(t1Client, financialElement);

            // TP1B
            BuildTP1B(t1Client, financialElement);
            
            // TP1C
            BuildTP1C(t1Client, financialElement);

            // TP1D
            BuildTP1D(t1Client, financialElement);

            // TP1E
            BuildTP1E(t1Client, financialElement);

            // TP1F
            BuildTP1F(t1Client, financialElement);

            // TP1G
            BuildTP1G(t1Client, financialElement);

            // TP1H
            BuildTP1H(t1Client, financialElement);

            // TP1J
            BuildTP1J(t1Client, financialElement);

            // TP1.02.9MD5
            BuildTP1029MD5(t1Client, financialElement);

            // TP1.K
            BuildTP1K(t1Client, financialElement);

            // TP1.L
            BuildTP1L(t1Client, financialElement);

            // TP1.L.M53
            BuildTP1LM53(t1Client, financialElement);

            // TP1.M
            BuildTP1M(t1Client, financialElement);

            // TP1.N
            BuildTP1N(t1Client, financialElement);

            // TP1.O
            BuildTP1O(t1Client, financialElement);

            // TP1.P
            BuildTP1P(t1Client, financialElement);

            // TP1.Q
            BuildTP1Q(t1Client, financialElement);

            // TP1.R
            BuildTP1R(t1Client, financialElement);

            // TP1.S
            BuildTP1S(t1Client, financialElement);

            // TP1T
            BuildTP1T(t1Client, financialElement);

            // The remaining schedule and slip builders receive the same financial element, so
            // their output is appended after the TP1 section forms, in the order of these calls.
            BuildTP59(t1Client, financialElement);

            BuildTP643(t1Client, financialElement);

            BuildTP75(t1Client, financialElement);

            BuildTP78(t1Client, financialElement);

            BuildTP784(t1Client, financialElement);

            BuildTP96532(t1Client, financialElement);

            BuildTP96555(t1Client, financialElement);

            BuildRL1(t1Client, financialElement);

            BuildRL2(t1Client, financialElement);

            BuildRL3(t1Client, financialElement);

            BuildRL15(t1Client, financialElement);

            BuildRL22(t1Client, financialElement);

            BuildT5013(t1Client, financialElement);
        }

        #endregion

        #region TP1 bankruptcy (p4)

        //TP2111	Element	Jacket	Element5.21	Bankruptcy status of the taxpayer:Check box Bankrupt at beginning of year.	1 (Yes) or leave this field blank (No) 
        //TP2112	Element	Jacket	Element5.22	Bankruptcy status of the taxpayer:Check box Bankrupt at end of year.	1 (Yes) or leave this field blank (No) 
        //TP22	Element	Jacket	Element5.28	Indicator - Election for medical expenses (if applicable to the province of residence)	1 (Yes) or leave this field blank (No)
        //TP23T	Element	Jacket	Element5.36	Answer "yes" if you or your spouse disposed of qualified farm property during the year in circumstances where the inter-vivos rollover provisions applies	1 (Yes) or leave this field blank (No)

        /// <summary>
        /// Bankruptcy Elements
        /// </summary>
        public static void BuildBankruptcy(T12012Client t1Client, XElement jacket)
        {
            // TP1.B[6] is a single selector: 1 flags TP2111 and 2 flags TP2112, so at most one of
            // the two can be on, and any other value leaves both off.
            jacket.AddNumberValue("TP2111", 1, t1Client.TP1.B[6] == 1);

            jacket.AddNumberValue("TP2112", 1, t1Client.TP1.B[6] == 2);
                                        
            // String.Equals here is an ordinal, case-sensitive comparison, so only a lowercase x
            // in TPF1W.S[35] turns on TP22; X or " x" does not.
            jacket.AddNumberValue("TP22", 1, t1Client.TPF1W.S[35].Equals("x"));
         
            // TP23T is flagged only when TP1EFILE.R[0] is exactly 1.
            jacket.AddNumberValue("TP23T", 1, t1Client.TP1EFILE.R[0] == 1);
        }
        #endregion

        #region TP1 Income (p6 - 11)

        /// <summary>
        /// TP1 Income Section.
        /// </summary>
        public static void BuildJacketTotalIncome(T12012Client t1Client, XElement jacket)
        {
            // TP94
            jacket.AddNumberValue("TP94", t1Client.TP1.B[15], true);
            // TP95
            jacket.AddNumberValue("TP95", t1Client.TP1.B[19], true);
            // TP96
            jacket.AddCurrencyValue("TP96", t1Client.TP1.R[232], true, false);

            // TP961, like the other currency values in this method, is passed true and false for
            // its two flags; only a few values below get a computed flag.
            jacket.AddCurrencyValue("TP961", t1Client.TP1.R[233], true, false);

            // TP96A and TP96B are dates taken from the T2204 form rather than from TP1.
            jacket.AddDateValue("TP96A", t1Client.T2204.R[37], true);

            jacket.AddDateValue("TP96B", t1Client.T2204.R[38], true);
            // TP98
            jacket.AddCurrencyValue("TP98", t1Client.TP1.R[11], true, false);

            jacket.AddCurrencyValue("TP981", t1Client.TP1.R[234], true, false);
            //TP98.1E
            jacket.AddNumberValue("TP981E", 1, t1Client.TP1EFILE.R[28] > 0.00m);

            // F-prefixed values such as F5033 and F5034 read from the federal T1EFILE, T1,
            // Schedule and summary forms, while TP values read from the Quebec forms.
            jacket.AddCurrencyValue("F5033", t1Client.T1EFILE.R[5], true, false);

            jacket.AddCurrencyValue("F5034", t1Client.T1EFILE.R[6], true, false);
            // TP100
            jacket.AddCurrencyValue("TP100", t1Client.TP1.R[12], true, false);
            // TP102
            jacket.AddCurrencyValue("TP102", t1Client.TP1.R[230], true, false);
            // TP101
            jacket.AddCurrencyValue("TP101", t1Client.TP1.R[10], true, false);
            //TP1011
            jacket.AddCurrencyValue("TP1011", t1Client.RL1Summary[57], true, false);
            //F5028
            jacket.AddCurrencyValue("F5028", t1Client.T1EFILE.R[51], true, false);
                                                        
            jacket.AddCurrencyValue("F5478", t1Client.T1EFILE.R[21], true, false);
            
            jacket.AddCurrencyValue("TP105", t1Client.TP1.R[16], true, false);
                        
            // TP106 holds the line code from TP1.R[17], formatted by FormatLineCode, but its flag
            // follows the TP107 amount in TP1.R[18]: a code is flagged only when that amount is
            // above zero.
            jacket.AddStringValue("TP106", FormatLineCode(t1Client.TP1.R[17]), (t1Client.TP1.R[18]) > 0);
            
            jacket.AddCurrencyValue("TP107", t1Client.TP1.R[18], true, false);
            
            // TP1071 is a free-text value from TP1EFILE.S[1], passed through as stored.
            jacket.AddStringValue("TP1071", t1Client.TP1EFILE.S[1], true);
            // F9916
            jacket.AddCurrencyValue("F9916", t1Client.T1EFILE.R[48], true, false);

            jacket.AddCurrencyValue("TP110", t1Client.TP1.R[219], true, false);

            jacket.AddCurrencyValue("TP111", t1Client.TP1.R[19], true, false);

            jacket.AddCurrencyValue("TP114", t1Client.TP1.R[0], true, false);

            jacket.AddNumberValue("TP1141", t1Client.TP1EFILE.R[2], true);

            // Mirrors F9915: constant 1, flagged only when T1EFILE[49] equals 7, read here through
            // the form's indexer rather than R.
            jacket.AddNumberValue("F9917", 1, t1Client.T1EFILE[49] == 7);
            // TP119
            jacket.AddCurrencyValue("TP119", t1Client.TP1.R[20], true, false);

            jacket.AddCurrencyValue("F152", t1Client.T1.R[25], true, false);

            jacket.AddCurrencyValue("TP122", t1Client.TP1.R[21], true, false);

            jacket.AddCurrencyValue("TP166", t1Client.TP1.R[217], true, false);

            jacket.AddCurrencyValue("TP167", t1Client.TP1.R[203], true, false);

            // TP128
            jacket.AddCurrencyValue("TP128", t1Client.TP1.R[22], true, false);

            jacket.AddCurrencyValue("TP130", t1Client.TP1.R[23], true, false);

            jacket.AddCurrencyValue("TP136", t1Client.TP1.R[25], true, false);

            // The && short-circuits, so TP1086RecipientTable[0] is read only when at least one
            // copy exists. The flag is on when the first copy holds more than 13 groups: CopyCount
            // 1 with GroupCount 14 gives true, GroupCount 13 gives false, and CopyCount 0 gives
            // false without touching [0].
            jacket.AddNumberValue("TP1363", 1, t1Client.TP1086RecipientTable.CopyCount > 0 && t1Client.TP1086RecipientTable[0].GroupCount > 13);

            jacket.AddCurrencyValue("TP168", t1Client.TP1.R[24], true, false);

            jacket.AddCurrencyValue("TP142", t1Client.TP1.R[27], true, false);

            jacket.AddCurrencyValue("TP147", t1Client.TP1.R[28], true, false);

            jacket.AddCurrencyValue("TP148", t1Client.TP1.R[29], true, false);

            jacket.AddStringValue("TP1481", t1Client.TP1EFILE.S[31], true);

            // TP149 and TP153 are line codes converted with FormatLineCode from numeric TP1 slots,
            // unlike TP1481 above, which is copied as text.
            jacket.AddStringValue("TP149", FormatLineCode(t1Client.TP1.R[218]), true);

            jacket.AddStringValue("TP153", FormatLineCode(t1Client.TP1.R[30]), true);

            jacket.AddCurrencyValue("TP154", t1Client.TP1.R[31], true, false);

            jacket.AddCurrencyValue("F5344", t1Client.T1EFILE.R[9], true, false);

            jacket.AddStringValue("TP1541", t1Client.TP1EFILE.S[2], true);

            // TP1542, TP1543 and TP1544 come from the TP1OtherIncome form: two amounts by indexer
            // and one text value from S[0].
            jacket.AddCurrencyValue("TP1542", t1Client.TP1OtherIncome[16], true, false);

            jacket.AddCurrencyValue("TP1543", t1Client.TP1OtherIncome[34], true, false);

            jacket.AddStringValue("TP1544", t1Client.TP1OtherIncome.S[0], true);

            // TP199 is the last value of the total income section.
            jacket.AddCurrencyValue("TP199", t1Client.TP1.R[33], true, false);
        }
        #endregion

        #region Net Income (p12)
        /// <summary>
        /// Writes the net income section: deductions from TP1 and federal F-values, three
        /// multi-copy values from TL2, investment descriptions from an expanding table, and a
        /// remote-area block whose flags all depend on one TP72621 check.
        /// </summary>
        public static void BuildJacketNetIncome(T12012Client t1Client, XElement jacket)
        {
            jacket.AddCurrencyValue("TP201", t1Client.TP1.R[204], true, false);
            //TP205
            jacket.AddCurrencyValue("TP205", t1Client.TP1.R[51], true, false);
            //TP206
            jacket.AddStringValue("TP206", t1Client.TPF1W.S[25], true);
            //TP207
            jacket.AddCurrencyValue("TP207", t1Client.TP1.R[14], true, false);

            jacket.AddCurrencyValue("F231", t1Client.T1.R[136], true, false);

            // One flag, true when TL2 has any copy, is shared by all three multi-currency values
            // below, so they are flagged on or off together.
            bool forms8523Forms8528forms9200Exist = t1Client.TL2.CopyCount > 0;
            //F8523
            jacket.AddMultiCurrencyValue("F8523", t1Client.TL2, 0, 5, forms8523Forms8528forms9200Exist);
            //F8528
            jacket.AddMultiCurrencyValue("F8528", t1Client.TL2, 0, 46, forms8523Forms8528forms9200Exist);
            //F9200
            jacket.AddMultiCurrencyValue("F9200", t1Client.TL2, 0, 14, forms8523Forms8528forms9200Exist);

            jacket.AddStringValue("TP2071", t1Client.TP1EFILE.S[0], true);

            jacket.AddCurrencyValue("TP212", t1Client.TP1.R[52], true, false);

            jacket.AddCurrencyValue("F246", t1Client.Schedule7.R[12], true, false);

            jacket.AddCurrencyValue("F262", t1Client.Schedule7.R[13], true, false);

            jacket.AddCurrencyValue("TP214", t1Client.TP1.R[53], true, false);

            jacket.AddCurrencyValue("F245", t1Client.Schedule7.R[11], true, false);

            // TP2231 takes its value from TP1Support.B[0] but is flagged only when TP1.R[58] is
            // above zero.
            jacket.AddNumberValue("TP2231", t1Client.TP1Support.B[0], t1Client.TP1.R[58] > 0.00m);

            jacket.AddCurrencyValue("TP228", t1Client.TP1.R[59], true, false);

            jacket.AddCurrencyValue("TP231", t1Client.TP1.R[60], true, false);
            
            jacket.AddCurrencyValue("F9913", t1Client.T1EFILE.R[46], true, false);

            jacket.AddCurrencyValue("TP233", t1Client.TP1.R[61], true, false);

            jacket.AddCurrencyValue("TP234", t1Client.TP1.R[62], true, false);

            jacket.AddCurrencyValue("TP234A", t1Client.TP1EFILE.R[12], true, false);

            jacket.AddCurrencyValue("TP234B", t1Client.TP1EFILE.R[13], true, false);

            jacket.AddCurrencyValue("TP234C", t1Client.TP1EFILE.R[14], true, false);

            //2341
            jacket.AddExpandingStringValue("TP2341", t1Client.TP2321InvestmentTable, 0, 1, true);

            jacket.AddCurrencyValue("TP236", t1Client.TP1.R[80], true, false);

            // One check, TP72621[35] above zero, flags every remote-area value from TP2361 to
            // TP2365.
            bool remoteAreaCanada = (t1Client.TP72621[35] > 0);
            // The GroupCount guard keeps TP72621RemoteAreaTable[0] from being read on an empty
            // table; when the table is empty, TP2361 is never requested, whatever remoteAreaCanada
            // says.
            if (t1Client.TP72621RemoteAreaTable.GroupCount > 0)
            {
                 jacket.AddStringValue("TP2361", t1Client.TP72621RemoteAreaTable[0].S[5].StripSpacesAndHyphens(), remoteAreaCanada);
            }

            // TP2362 is derived, not read: 50 when TP72621[6] is zero, 100 for any other value.
            jacket.AddCurrencyValue("TP2362", t1Client.TP72621[6] == 0 ? 50 : 100, remoteAreaCanada, false);

            // TP2363, TP2364 and TP2365 each combine two TP72621 slots through NCSum: 0 and 7, 2
            // and 9, then 14 and 5.
            jacket.AddNumberValue("TP2363", t1Client.TP72621.NCSum(new[] { 0, 7 }), remoteAreaCanada);

            jacket.AddNumberValue("TP2364", t1Client.TP72621.NCSum(new[] { 2, 9 }), remoteAreaCanada);

            jacket.AddCurrencyValue("TP2365", t1Client.TP72621.NCSum(new[] { 14, 5 }), remoteAreaCanada, false);

            jacket.AddCurrencyValue("TP241", t1Client.TP1.R[64], true, false);

            jacket.AddCurrencyValue("TP248", t1Client.TP1.R[205], true, false);

            // TP249 is the formatted line code for the TP250 amount that follows; TP2501 carries
            // the matching text from TP1EFILE.S[4].
            jacket.AddStringValue("TP249", FormatLineCode(t1Client.TP1.R[65]), true);

            jacket.AddCurrencyValue("TP250", t1Client.TP1.R[66], true, false);

            jacket.AddStringValue("TP2501", t1Client.TP1EFILE.S[4], true);

            // F235, F236 and F240 come from the federal T1 and Schedule 7, and F5351, F5359 and
            // F5479 from T1EFILE.
            jacket.AddCurrencyValue("F235", t1Client.T1.R[119], true, false);

            jacket.AddCurrencyValue("F236", t1Client.T1.R[120], true, false);

            jacket.AddCurrencyValue("F240", t1Client.Schedule7.R[7], true, false);

            jacket.AddCurrencyValue("F5351", t1Client.T1EFILE.R[14], true, false);

            jacket.AddCurrencyValue("F5359", t1Client.T1EFILE.R[17], true, false);

            jacket.AddCurrencyValue("F5479", t1Client.T1EFILE.R[22], true, false);

            jacket.AddCurrencyValue("TP252", t1Client.TP1.R[50], true, false);
            //275
            jacket.AddCurrencyValue("TP275", t1Client.TP1.R[68], true, false);

        }
        #endregion

        #region Taxable Income (p13)
        /// <summary>
        /// Writes the taxable income section, mostly pairing a formatted line code or text value
        /// with the TP1 amount that follows it, plus two runs of five TP1EFILE numbers.
        /// </summary>
        public static void BuildJacketTaxableIncome(T12012Client t1Client, XElement jacket)
        {
            // TP277's code comes from TP1.R[220] while the TP276 amount comes from TP1.R[69]; the
            // code slots are not adjacent to their amounts.
            jacket.AddStringValue("TP277", FormatLineCode(t1Client.TP1.R[220]), true);

            jacket.AddCurrencyValue("TP276", t1Client.TP1.R[69], true, false);
            jacket.AddStringValue("TP2761", t1Client.TP1EFILE.S[3], true);

            jacket.AddCurrencyValue("TP278", t1Client.TP1.R[206], true, false);
            
            jacket.AddStringValue("TP286", FormatLineCode(t1Client.TP1.R[221]), true);
            jacket.AddCurrencyValue("TP287", t1Client.TP1.R[75], true, false);

            jacket.AddStringValue("TP2871", t1Client.TP1EFILE.S[30], true);
            jacket.AddCurrencyValue("TP289", t1Client.TP1.R[76], true, false);
            
            // TP2891 to TP2895 read TP1EFILE slots 15 to 19 in order; TP2901 to TP2905 below
            // continue with slots 20 to 24.
            jacket.AddNumberValue("TP2891", t1Client.TP1EFILE[15], true);
            jacket.AddNumberValue("TP2892", t1Client.TP1EFILE[16], true);
            jacket.AddNumberValue("TP2893", t1Client.TP1EFILE[17], true);
            jacket.AddNumberValue("TP2894", t1Client.TP1EFILE[18], true);
            jacket.AddNumberValue("TP2895", t1Client.TP1EFILE[19], true);
            // F251 and F252 read the federal T1 form by indexer, slots 126 and 127.
            jacket.AddCurrencyValue("F251", t1Client.T1[126], true, false);

            //252
            jacket.AddCurrencyValue("F252", t1Client.T1[127], true, false);
            jacket.AddCurrencyValue("TP290", t1Client.TP1.R[77], true, false);
            jacket.AddNumberValue("TP2901", t1Client.TP1EFILE[20], true);
            jacket.AddNumberValue("TP2902", t1Client.TP1EFILE[21], true);
            jacket.AddNumberValue("TP2903", t1Client.TP1EFILE[22], true);
            jacket.AddNumberValue("TP2904", t1Client.TP1EFILE[23], true);
            jacket.AddNumberValue("TP2905", t1Client.TP1EFILE[24], true);

            jacket.AddCurrencyValue("TP292", t1Client.TP1.R[78], true, false);
            jacket.AddCurrencyValue("TP293", t1Client.TP1.R[79], true, false);
            // F5363 reads T1EFILE slot 18 and TP2931 reads TP1EFILE slot 5, both through the
            // indexer; these are different forms from the TP1EFILE slots used above.
            jacket.AddCurrencyValue("F5363", t1Client.T1EFILE[18], true, false);
            jacket.AddCurrencyValue("TP2931", t1Client.TP1EFILE[5], true, false);
            jacket.AddCurrencyValue("TP295", t1Client.TP1.R[81], true, false);

            // TP296, TP2971, TP2965 and TP2967 are text values copied as stored, written in this
            // order rather than in numeric order.
            jacket.AddStringValue("TP296", t1Client.TPF1W.S[26], true);
            jacket.AddStringValue("TP2971", t1Client.TP1EFILE.S[5], true);
            jacket.AddStringValue("TP2965", t1Client.TP1EFILE.S[21], true);
            jacket.AddStringValue("TP2967", t1Client.TP1EFILE.S[27], true);

            jacket.AddCurrencyValue("TP297", t1Client.TP1.R[83], true, false);
            jacket.AddCurrencyValue("TP299", t1Client.TP1.R[85], true, false);
        }
        #endregion

        #region Non-refundable credits (p14 - 16)
        /// <summary>
        /// Writes the non-refundable credit amounts; two of them carry computed flags, one tied to
        /// volunteer hours and one to turning exactly 65.
        /// </summary>
        public static void BuildJacketNonRefundableCredits(T12012Client t1Client, XElement jacket)
        {
            // True only when the TP1.R[63] amount is positive and the hours in TP1.R[236] reach
            // TP1MinimumVolunteerHours; a positive amount with too few hours, or zero amount with
            // enough hours, both give false.
            bool hasDeathBenefit = t1Client.TP1.R[63] > 0 && t1Client.TP1.R[236] >= T12012Client.TaxConstants.TP1MinimumVolunteerHours;
            jacket.AddCurrencyValue("TP358", t1Client.TP1.R[48], true, false);
            jacket.AddCurrencyValue("TP373", t1Client.TP1.R[111], true, false);
            jacket.AddCurrencyValue("TP376", t1Client.TP1.R[113], true, false);
            jacket.AddCurrencyValue("TP378", t1Client.TP1.R[115], true, false);
            jacket.AddCurrencyValue("TP381", t1Client.TP1.R[116], true, false);
            jacket.AddCurrencyValue("TP384", t1Client.TP1.R[117], true, false);

            jacket.AddCurrencyValue("TP385", t1Client.TP1.R[118], true, false);

            jacket.AddCurrencyValue("TP388", t1Client.TP1.R[122], true, false);

            jacket.AddCurrencyValue("TP389", t1Client.TP1.R[207], true, false);
            // TP390 and TP3901 share the hasDeathBenefit flag, so the amount and its hours are
            // flagged together or not at all.
            jacket.AddCurrencyValue("TP390", t1Client.TP1.R[63], hasDeathBenefit, false);
            jacket.AddNumberValue("TP3901", t1Client.TP1.R[236], hasDeathBenefit);


            // MathUtil.FindAge compares the T1Info[3] value against EndOfTaxYear, with 18 as its
            // third argument, and the test is for exactly 65. So someone who is 66 at year end
            // does not get TP3911 flagged even when TP1.R[231] is positive.
            bool hasAge65amount = t1Client.TP1.R[231] > 0 && MathUtil.FindAge(T12012Client.TaxConstants.EndOfTaxYear, t1Client.T1Info[3], 18) == 65;
            // TP391 itself is always passed true; only the TP3911 detail amount from
            // TP1OtherCredits depends on hasAge65amount.
            jacket.AddCurrencyValue("TP391", t1Client.TP1.R[231], true, false);

            jacket.AddCurrencyValue("TP3911", t1Client.TP1OtherCredits.R[89], 
                hasAge65amount, false);

            jacket.AddCurrencyValue("TP392", t1Client.TP1.R[208], true, false);
            jacket.AddCurrencyValue("TP393", t1Client.TP1.R[209], true, false);
            // TP393A reads TP1Donations, and F340 and F342 read the federal Schedule 9; the other
            // values in this method read TP1.
            jacket.AddCurrencyValue("TP393A", t1Client.TP1Donations.R[36], true, false);
            jacket.AddCurrencyValue("F340", t1Client.Schedule9.R[9], true, false);
            jacket.AddCurrencyValue("F342", t1Client.Schedule9.R[18], true, false);
            jacket.AddCurrencyValue("TP394", t1Client.TP1.R[210], true, false);
            jacket.AddCurrencyValue("TP395", t1Client.TP1.R[211], true, false);
            jacket.AddCurrencyValue("TP397", t1Client.TP1.R[213], true, false);
            // TP399 is the last value of the credit section; the income tax and refund sections
            // are built next by the caller.
            jacket.AddCurrencyValue("TP399", t1Client.TP1.R[124], true, false);
        }


        #endregion


    }
}
