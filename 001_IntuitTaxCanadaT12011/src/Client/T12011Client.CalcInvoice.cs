/*
 * Recomputes a client's invoice fields, unless the return is read-only and no recalculation is
 * forced. It first prices each federal and TP1 form, slip table and schedule that the return uses,
 * then derives the fee total, edit-time charge, discount, surcharge, tax and balance. Fixed arrays
 * pair invoice field numbers with a form constant or a slip table name. The same arrays drive the
 * pricing loops (price times use count), the zeroing loops on paths where fees are off, and the
 * summing loops that build field 320. All results go into the shared Invoice group, and each later
 * step reads fields that earlier steps wrote.
 */
using System;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Xml.XPath;

using ProFileTL.Client;
using ProFileTL.Module;
using ProFileTL.Group;
using ProFileTL.Options;
using Intuit.Tax.ProfileSupport.Province;
using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T12011.Module;
using Intuit.Tax.Engine.Group;

namespace Intuit.Tax.Canada.T12011.Client
{
    public partial class T12011Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder
    {
        /// <summary>
        /// Pairs an invoice field number with the form whose use count prices that field.
        /// </summary>
        private class TFormInvoice
        {
            /// <summary>
            /// This number serves two purposes in the loops. It is the index of the invoice field
            /// that is written, and it is also the index into the pricing schedule for that field's
            /// rate. A field and its price therefore always share a number.
            /// </summary>
            public int invoiceNumber;
            /// <summary>
            /// This form constant is passed to UsedFormCount, and the count that comes back
            /// multiplies the rate.
            /// </summary>
            public int formId;

            /// <summary>
            /// Both values are stored exactly as given, with no check of range or form.
            /// </summary>
            public TFormInvoice(int newInvoiceNumber, int newFormId)
            {
                invoiceNumber = newInvoiceNumber;
                formId = newFormId;
            }
        }

        /// <summary>
        /// Pairs an invoice field number with the name of the slip table whose used rows price that
        /// field.
        /// </summary>
        private class TSlipInvoice
        {
            public int invoiceNumber;
            /// <summary>
            /// This holds the group name that is looked up with GroupByName at run time, not a form
            /// constant.
            /// </summary>
            public string formId;

            /// <summary>
            /// Both values are stored exactly as given, with no check that a table of this name
            /// exists; that is tested only when the name is looked up.
            /// </summary>
            public TSlipInvoice(int newInvoiceNumber, string newFormId)
            {
                invoiceNumber = newInvoiceNumber;
                formId = newFormId;
            }
        }

        /// <summary>
        /// Recomputes every invoice field from the pricing schedule and the client's use of forms
        /// and slips, then derives the discount, surcharge, tax and balance in that order. Each
        /// later step reads fields written earlier, so the order must not change.
        /// </summary>
        public static void CalcInvoice(T12011Client T1Client)
        {
            // This table holds the federal forms that are priced as rate times use count. The
            // priced branch loops over it, the non-priced branch zeroes it, and the federal total
            // sums it. Entries 508 and 514 both take the T1299 count, each at its own rate. Like
            // the other lists, the array is local and is rebuilt on every call.
            TFormInvoice[] formInvoices = new TFormInvoice[] { 
       new TFormInvoice(5 , T12011Main.fm2011RC59),
       new TFormInvoice(6 , T12011Main.fm2011T1129),
       new TFormInvoice(8 , T12011Main.fm2011T1TaxPlanner),
       new TFormInvoice(9 , T12011Main.fm2011T1Instalments),
       new TFormInvoice(10, T12011Main.fm2011Schedule1),
       new TFormInvoice(11, T12011Main.fm2011Schedule2),
       new TFormInvoice(19, T12011Main.fm2011Schedule7),
       new TFormInvoice(21, T12011Main.fm2011Schedule9),
       new TFormInvoice(485, T12011Main.fm2011Schedule10),
       new TFormInvoice(23, T12011Main.fm2011Schedule11),
       new TFormInvoice(523, T12011Main.fm2011Schedule13),
       new TFormInvoice(24, T12011Main.fm2011ScheduleA),
       new TFormInvoice(25, T12011Main.fm2011ScheduleB),
       new TFormInvoice(29, T12011Main.fm2011T1161),
       new TFormInvoice(30, T12011Main.fm2011T1A),
       new TFormInvoice(31, T12011Main.fm2011T1ADJ),
       new TFormInvoice(32, T12011Main.fm2011T1DD),
       new TFormInvoice(34, T12011Main.fm2011T1M),
       new TFormInvoice(46, T12011Main.fm2011T183),
       new TFormInvoice(47, T12011Main.fm2011T1223),
       new TFormInvoice(48, T12011Main.fm2011T626),
       new TFormInvoice(49, T12011Main.fm2011T657),
       new TFormInvoice(50, T12011Main.fm2011T691),
       new TFormInvoice(56, T12011Main.fm2011T778),
       new TFormInvoice(57, T12011Main.fm2011T929),
       new TFormInvoice(58, T12011Main.fm2011T936),
       new TFormInvoice(59, T12011Main.fm2011T1013),
       new TFormInvoice(60, T12011Main.fm2011T1139),
       new TFormInvoice(486, T12011Main.fm2011AutoBusiness),
       new TFormInvoice(61, T12011Main.fm2011T2017),
       new TFormInvoice(66, T12011Main.fm2011T2036),
       new TFormInvoice(67, T12011Main.fm2011T2038),
       new TFormInvoice(72, T12011Main.fm2011T2042Inv),
       new TFormInvoice(81, T12011Main.fm2011T2200),
       new TFormInvoice(82, T12011Main.fm2011T2201),
       new TFormInvoice(84, T12011Main.fm2011T2204),
       new TFormInvoice(85, T12011Main.fm2011T2209),
       new TFormInvoice(86, T12011Main.fm2011T2222),
       new TFormInvoice(87, T12011Main.fm2011T5004),
       new TFormInvoice(90, T12011Main.fm2011T5006),
       new TFormInvoice(93, T12011Main.fm2011T1231),
       new TFormInvoice(97, T12011Main.fm2011T1164INV),
       new TFormInvoice(100, T12011Main.fm2011T1ABIL),
       new TFormInvoice(101, T12011Main.fm2011Auto),
       new TFormInvoice(103, T12011Main.fm2011T1ChildTaxBenefit),
       new TFormInvoice(109, T12011Main.fm2011ForeignTaxCredits),
       new TFormInvoice(110, T12011Main.fm2011T1GSTCredit),
       new TFormInvoice(111, T12011Main.fm2011GST370),
       new TFormInvoice(112, T12011Main.fm2011T1ListedPersonalPropertyLosses),
       new TFormInvoice(113, T12011Main.fm2011T1NetCapitalLosses),
       new TFormInvoice(114, T12011Main.fm2011T1NonCapitalLosses),
       new TFormInvoice(117, T12011Main.fm2011T1OtherCredits),
       new TFormInvoice(118, T12011Main.fm2011T1OtherDeductions),
       new TFormInvoice(119, T12011Main.fm2011T1OtherIncome),
       new TFormInvoice(120, T12011Main.fm2011T1SocialBenefitsRepayment),
       new TFormInvoice(121, T12011Main.fm2011T1RegisteredPensionPlanDeduction),
       new TFormInvoice(123, T12011Main.fm2011T1RRSPLimit),
       new TFormInvoice(124, T12011Main.fm2011T1RRSPTransfer),
       new TFormInvoice(125, T12011Main.fm2011SelfEmploy),
       new TFormInvoice(171, T12011Main.fm2011T1206),
       new TFormInvoice(174, T12011Main.fm2011T2203),
       new TFormInvoice(175, T12011Main.fm2011T1212),
       new TFormInvoice(176, T12011Main.fm2011T2205),
       new TFormInvoice(180, T12011Main.fm2011T746),
       new TFormInvoice(182, T12011Main.fm2011T1ResourceActivities),
       new TFormInvoice(183, T12011Main.fm2011T1StudentLoan),
       new TFormInvoice(184, T12011Main.fm2011T1172),
       new TFormInvoice(185, T12011Main.fm2011T1157),
       new TFormInvoice(186, T12011Main.fm2011T1158),
       new TFormInvoice(187, T12011Main.fm2011T1135),
       new TFormInvoice(188, T12011Main.fm2011T1141),
       new TFormInvoice(189, T12011Main.fm2011T1142),
       new TFormInvoice(267, T12011Main.fm2011T1241),
       new TFormInvoice(318, T12011Main.fm2011T1237),
       new TFormInvoice(319, T12011Main.fm2011T1232),
       new TFormInvoice(322, T12011Main.fm2011TP752),
       new TFormInvoice(364, T12011Main.fm2011T1229),
       new TFormInvoice(367, T12011Main.fm2011CPT20),
       new TFormInvoice(368, T12011Main.fm2011T1162A),
       new TFormInvoice(369, T12011Main.fm2011T1221),
       new TFormInvoice(373, T12011Main.fm2011ScheduleC),
       new TFormInvoice(375, T12011Main.fm2011T1132),
       new TFormInvoice(376, T12011Main.fm2011DC905),
       new TFormInvoice(377, T12011Main.fm2011T1198),
       new TFormInvoice(379, T12011Main.fm2011T89),
       new TFormInvoice(384, T12011Main.fm2011T1243),
       new TFormInvoice(385, T12011Main.fm2011T1244),
       new TFormInvoice(387, T12011Main.fm2011T2091),
       new TFormInvoice(388, T12011Main.fm2011T2091WS),
       new TFormInvoice(390, T12011Main.fm2011Rental),
       new TFormInvoice(392, T12011Main.fm2011Bankrupt),
       new TFormInvoice(393, T12011Main.fm2011T1ComparativeTaxSummary),
       new TFormInvoice(394, T12011Main.fm2011ComparativeNRTCSummary),
       new TFormInvoice(403, T12011Main.fm2011T1Summary),
       new TFormInvoice(404, T12011Main.fm2011T1TaxSummary),
       new TFormInvoice(405, T12011Main.fm2011T15YearTaxSummary),
       new TFormInvoice(457, T12011Main.fm2011T1Review),
       new TFormInvoice(468, T12011Main.fm2011ScheduleD),
       new TFormInvoice(476, T12011Main.fm2011T1256),
       new TFormInvoice(477, T12011Main.fm2011T1258),
       new TFormInvoice(480, T12011Main.fm2011T1272),
       new TFormInvoice(202, T12011Main.fm2011T1284),
       new TFormInvoice(203, T12011Main.fm2011T1285),
       new TFormInvoice(266, T12011Main.fm2011T4164),
       new TFormInvoice(490, T12011Main.fm2011Schedule6),
       new TFormInvoice(491, T12011Main.fm2011T1005),
       new TFormInvoice(492, T12011Main.fm2011T1014),
       new TFormInvoice(493, T12011Main.fm2011T10141),
       new TFormInvoice(494, T12011Main.fm2011T1032),
       new TFormInvoice(503, T12011Main.fm2011SplitPension),
       new TFormInvoice(506, T12011Main.fm2011T1297),
       new TFormInvoice(507, T12011Main.fm2011T12561),
       new TFormInvoice(508, T12011Main.fm2011T1299),
       new TFormInvoice(514, T12011Main.fm2011T1299),
       new TFormInvoice(510, T12011Main.fm2011TX19),
       new TFormInvoice(517, T12011Main.fm2011RC267),
       new TFormInvoice(518, T12011Main.fm2011RC268),
       new TFormInvoice(519, T12011Main.fm2011RC269),
       new TFormInvoice(521, T12011Main.fm2011RC310)
     };
            // These federal slip tables are found by name when the method runs and are charged per
            // used slip. They go through the same pricing, zeroing and summing passes as
            // formInvoices.
            TSlipInvoice[] slipInvoices = new TSlipInvoice[] { 
       new TSlipInvoice( 36 , "T4Table"),
       new TSlipInvoice( 37 , "T4ATable"), 
       new TSlipInvoice( 39 , "T4APTable"), 
       new TSlipInvoice( 41 , "T4PSTable"), 
       new TSlipInvoice( 42 , "T4RIFTable"),
       new TSlipInvoice( 43 , "T4RSPTable"),
       new TSlipInvoice( 44 , "T4ETable"), 
       new TSlipInvoice( 83 , "T2202ATable"), 
       new TSlipInvoice( 89 , "T5013Table"),
       new TSlipInvoice( 153 , "T4ARCATable"),
       new TSlipInvoice(181 , "T101Table")
     };
            // The fields in this list are set by dedicated code below, not by a loop. They are
            // listed here so they are cleared and summed together with the others.
            TFormInvoice[] scheduleInvoices = new TFormInvoice[] { 
       new TFormInvoice(  12, T12011Main.fm2011Schedule3),
       new TFormInvoice(  14, T12011Main.fm2011Schedule4),
       new TFormInvoice(  16, T12011Main.fm2011Schedule5),
       new TFormInvoice(  20, T12011Main.fm2011Schedule8),
       new TFormInvoice(  26, T12011Main.fm2011BC479),
       new TFormInvoice(  27, T12011Main.fm2011BC428),
       new TFormInvoice(  28, T12011Main.fm2011YT432),
       new TFormInvoice(  35, T12011Main.fm2011T3),
       new TFormInvoice(  38, T12011Main.fm2011T4AOAS),
       new TFormInvoice(  45, T12011Main.fm2011T5),
       new TFormInvoice(484, T12011Main.fm2011UCCB),
       new TFormInvoice(504, T12011Main.fm2011RC210),
       new TFormInvoice(  51, T12011Main.fm2011T776),
       new TFormInvoice(  55, T12011Main.fm2011T777),
       new TFormInvoice(  68, T12011Main.fm2011T2042),
       new TFormInvoice(  73, T12011Main.fm2011T2121),
       new TFormInvoice(  77, T12011Main.fm2011T2125),
       new TFormInvoice(  88, T12011Main.fm2011T5007),
       new TFormInvoice(  92, T12011Main.fm2011T1164),
       new TFormInvoice(  98, T12011Main.fm2011T1170),
       new TFormInvoice( 104, T12011Main.fm2011T1Dependant),
       new TFormInvoice( 106, T12011Main.fm2011T1Donations),
       new TFormInvoice( 115, T12011Main.fm2011T1MedicalExpenses),
       new TFormInvoice( 122, T12011Main.fm2011T1RRSPDeduction),
       new TFormInvoice( 126, T12011Main.fm2011TL2),
       new TFormInvoice( 140, T12011Main.fm2011BCS2),
       new TFormInvoice( 152, T12011Main.fm2011BCS11),
       new TFormInvoice( 170, T12011Main.fm2011Foreign),
       new TFormInvoice( 177, T12011Main.fm2011T5008),
       new TFormInvoice( 190, T12011Main.fm2011T1SupportPayment),
       new TFormInvoice( 370, T12011Main.fm2011T1Resource),
       new TFormInvoice( 402, T12011Main.fm2011T1ABChildTaxBenefit),
       new TFormInvoice( 524, T12011Main.fm2011ONBEN)
     };
            // These TP1 forms are priced by the same rate-times-count rule, but only inside the
            // TP1 licence branch. The TP1 subtotal adds them, not the federal loops.
            TFormInvoice[] tp1FormInvoices = new TFormInvoice[] { 
       new TFormInvoice( 204  , T12011Main.fm2011TP1ScheduleA),
       new TFormInvoice( 205  , T12011Main.fm2011TP1ScheduleB),
       new TFormInvoice( 206  , T12011Main.fm2011TP1ScheduleC),
       new TFormInvoice( 522  , T12011Main.fm2011TP1ScheduleD),
       new TFormInvoice( 208  , T12011Main.fm2011TP1ScheduleE),
       new TFormInvoice( 211  , T12011Main.fm2011TP1ScheduleG),
       new TFormInvoice( 212  , T12011Main.fm2011TP1ScheduleH),
       new TFormInvoice( 489  , T12011Main.fm2011TP1ScheduleJ),
       new TFormInvoice( 215  , T12011Main.fm2011TP1ScheduleK),
       new TFormInvoice( 478  , T12011Main.fm2011TP1ScheduleN),
       new TFormInvoice( 482  , T12011Main.fm2011TP1SchedO),
       new TFormInvoice( 475  , T12011Main.fm2011TP1ScheduleP),
       new TFormInvoice( 487  , T12011Main.fm2011TP1ScheduleR),
       new TFormInvoice( 264  , T12011Main.fm2011TP931V),
       new TFormInvoice( 265  , T12011Main.fm2011TP7662V),
       new TFormInvoice( 268  , T12011Main.fm2011TP643V),
       new TFormInvoice( 270  , T12011Main.fm2011TP96532),
       new TFormInvoice( 272  , T12011Main.fm2011TP1OtherDeductions),
       new TFormInvoice( 273  , T12011Main.fm2011TP1CopyrightIncome),
       new TFormInvoice( 274  , T12011Main.fm2011TP1RegisteredPensionPlanDeduction),
       new TFormInvoice( 275  , T12011Main.fm2011TP9353V),
       new TFormInvoice( 276  , T12011Main.fm2011TP1SupportPayment),
       new TFormInvoice( 277  , T12011Main.fm2011TP347V),
       new TFormInvoice( 278  , T12011Main.fm2011TP2321V),
       new TFormInvoice( 279  , T12011Main.fm2011TP729V),
       new TFormInvoice( 280  , T12011Main.fm2011TP1ListedPersonalPropertyLosses),
       new TFormInvoice( 281  , T12011Main.fm2011TP1NonCapitalLosses),
       new TFormInvoice( 282  , T12011Main.fm2011TP726202V),
       new TFormInvoice( 500  , T12011Main.fm2011TP72630),
       new TFormInvoice( 283  , T12011Main.fm2011TP7266V),
       new TFormInvoice( 284  , T12011Main.fm2011TP7267V),
       new TFormInvoice( 285  , T12011Main.fm2011TP72621V),
       new TFormInvoice( 286  , T12011Main.fm2011TP10796),
       new TFormInvoice( 287  , T12011Main.fm2011TP1MedicalExpenses),
       new TFormInvoice( 288  , T12011Main.fm2011TP1Donations),
       new TFormInvoice( 290  , T12011Main.fm2011TP1IncomeTax),
       new TFormInvoice( 291  , T12011Main.fm2011TP22V),
       new TFormInvoice( 293  , T12011Main.fm2011TP77642V),
       new TFormInvoice( 525  , T12011Main.fm2011TP1129),
       new TFormInvoice( 294  , T12011Main.fm2011TP112964),
       new TFormInvoice( 295  , T12011Main.fm2011TP1OtherCredits),
       new TFormInvoice( 296  , T12011Main.fm2011TP752014V),
       new TFormInvoice( 297  , T12011Main.fm2011TP1QPPContributions),
       new TFormInvoice( 298  , T12011Main.fm2011TP1RV),
       new TFormInvoice( 300  , T12011Main.fm2011TP1012AV),
       new TFormInvoice( 479  , T12011Main.fm2011TP1012BV),
       new TFormInvoice( 301  , T12011Main.fm2011TP1000TE),
       new TFormInvoice( 303  , T12011Main.fm2011TP1MR69),
       new TFormInvoice( 304  , T12011Main.fm2011TPF1W),
       new TFormInvoice( 305  , T12011Main.fm2011TPF1X),
       new TFormInvoice( 306  , T12011Main.fm2011TPF1Y),
       new TFormInvoice( 307  , T12011Main.fm2011TP1026V),
       new TFormInvoice( 311  , T12011Main.fm2011TP1VD358),
       new TFormInvoice( 321  , T12011Main.fm2011RL10),
       new TFormInvoice( 336  , T12011Main.fm2011RL26),
       new TFormInvoice( 337  , T12011Main.fm2011TP1FarmingINV),
       new TFormInvoice( 338  , T12011Main.fm2011TP1OtherIncome),
       new TFormInvoice( 342  , T12011Main.fm2011TP1Auto),
       new TFormInvoice( 344  , T12011Main.fm2011TP59),
       new TFormInvoice( 346  , T12011Main.fm2011TP1InvestmentIncome),
       new TFormInvoice( 347  , T12011Main.fm2011TP78),
       new TFormInvoice( 334  , T12011Main.fm2011TP784),
       new TFormInvoice( 348  , T12011Main.fm2011TP1CapitalGainsSummary),
       new TFormInvoice( 349  , T12011Main.fm2011TP1ForeignTaxCredits),
       new TFormInvoice( 350  , T12011Main.fm2011TP1ForestProd),
       new TFormInvoice( 351  , T12011Main.fm2011TP25V),
       new TFormInvoice( 352  , T12011Main.fm2011TP772),
       new TFormInvoice( 516  , T12011Main.fm2011TP1029836EC),
       new TFormInvoice( 353  , T12011Main.fm2011TP1029863),
       new TFormInvoice( 502  , T12011Main.fm2011TP1029MD5),
       new TFormInvoice( 354  , T12011Main.fm2011TP10298),
       new TFormInvoice( 355  , T12011Main.fm2011TP10299),
       new TFormInvoice( 356  , T12011Main.fm2011LMU3D),
       new TFormInvoice( 357  , T12011Main.fm2011TP75201),
       new TFormInvoice( 358  , T12011Main.fm2011TP1TaxPlan),
       new TFormInvoice( 481  , T12011Main.fm2011TP1ChildAssistance),
       new TFormInvoice( 362  , T12011Main.fm2011TP1SelfEmploy),
       new TFormInvoice( 365  , T12011Main.fm2011TP76),
       new TFormInvoice( 386  , T12011Main.fm2011TP663),
       new TFormInvoice( 389  , T12011Main.fm2011TP274),
       new TFormInvoice( 397  , T12011Main.fm2011TP1GSummary),
       new TFormInvoice( 399  , T12011Main.fm2011TP1TaxSummary),
       new TFormInvoice( 400  , T12011Main.fm2011TP1ComparativeTaxSummary),
       new TFormInvoice( 401  , T12011Main.fm2011TP15YearTaxSummary),
       new TFormInvoice( 474  , T12011Main.fm2011TP35801),
       new TFormInvoice( 483  , T12011Main.fm2011RL19),
       new TFormInvoice( 495  , T12011Main.fm2011TP1ScheduleQ),
       new TFormInvoice( 509  , T12011Main.fm2011TP1SplitPension),
       new TFormInvoice( 496  , T12011Main.fm2011TP1ScheduleS),
       new TFormInvoice( 497  , T12011Main.fm2011TP1ScheduleT),
       new TFormInvoice( 498  , T12011Main.fm2011TP96555),
       new TFormInvoice( 499  , T12011Main.fm2011TP7761ND),
       new TFormInvoice( 505  , T12011Main.fm2011TP752006V),
       new TFormInvoice( 520  , T12011Main.fm2011TP1Review)
     };
            // These TP1 slip tables are priced per used slip when TP1 pricing is active. A table
            // name that GroupByName cannot find writes zero.
            TSlipInvoice[] tp1SlipInvoices = new TSlipInvoice[] { 
       new TSlipInvoice( 218  , "TP1ForeignTable"  ),
       new TSlipInvoice( 219  , "RL1Table"  ),
       new TSlipInvoice( 220  , "RL2Table"  ),
       new TSlipInvoice( 221  , "RL3Table"  ),
       new TSlipInvoice( 223  , "RL5Table"  ),
       new TSlipInvoice( 488  , "RL6Table"  ),
       new TSlipInvoice( 224  , "RL11Table"  ),
       new TSlipInvoice( 226  , "RL15Table"  ),
       new TSlipInvoice( 227  , "RL18Table"  ),
       new TSlipInvoice( 229  , "RL22Table"  ),
       new TSlipInvoice( 230  , "RL25Table"  ),
       new TSlipInvoice( 315  , "RL16Table"  ),
       new TSlipInvoice( 363  , "RL7Table" )
     };
            // Business fields are priced individually below. This list exists for clearing and
            // totalling.
            TFormInvoice[] tp1BusinessInvoices = new TFormInvoice[] { 
       new TFormInvoice(209 , T12011Main.fm2011TP1ScheduleF),
       new TFormInvoice(231 , T12011Main.fm2011TP128),
       new TFormInvoice(236 , T12011Main.fm2011TP_80),
       new TFormInvoice(250 , T12011Main.fm2011TP1Farming),
       new TFormInvoice(257 , T12011Main.fm2011TP1FishingActivities),
       new TFormInvoice(269 , T12011Main.fm2011TP66V),
       new TFormInvoice(472 , T12011Main.fm2011TP1ScheduleLM),
       new TFormInvoice(473 , T12011Main.fm2011TP1ScheduleLM)
     };

            // The log entry is written before the read-only test, so it is recorded even when the
            // method returns at once.
            LogProcedure("procedure CalcInvoice");
            // Recalculation is skipped for a read-only return unless the general option forces it.
            // In that case the stored invoice fields are left exactly as they were.
            if (!T1Client.GPFormSet.Get_GeneralOptionCheckBox(T12011Module.RecalculateInvoiceKey) && T1Client.ReadOnly(-1))
            {
                return;
            }
            T1Client.Invoice.B[6] = 0;
            bool fixedItemsOnly = T1Client.Invoice.B[6] == 1;
            // Field 1 of the invoice is copied from T1Info[7] on every run, before any branch, so
            // it is refreshed even when fees are zeroed.
            T1Client.Invoice[1] = T1Client.T1Info[7];
            // In most lines the rate is read by the same number as the invoice field it fills, but
            // not in all of them. The base fee reads prices 0 or 1 for field 0, and the discount
            // step reads prices 131 and 132 for field 136.
            ProFileTL.Group.ISingleGroup pricingSchedule = T1Client.GPFormSet.PricingSchedule;
            // The direct cast requires GPFormSet to implement IGPModule. Otherwise it throws
            // InvalidCastException before any fee is written. A null GlobalOptions is handled
            // later, at the surcharge step.
            ProFileTL.Options.IGPGlobalOptions globalOptions = ((ProFileTL.Module.IGPModule)T1Client.GPFormSet).GlobalOptions;
            // This is assigned only when fixedItemsOnly is false and Invoice.B[1] is nonzero. That
            // is also the only path that reads it.
            decimal totalOfInvoiceFields;
            // Both branches of the TP1 subtotal step assign it, so it always has a value when
            // field 320 is written.
            decimal tp1InvoiceTotal;
            // This counts the Schedule 5 dependants with a positive R[5]. It is a decimal so it
            // can multiply a price without a cast.
            decimal dependantCountColumn5;
            // This counts the Schedule 5 dependants with a positive R[6]. It is paired with price
            // 172 rather than a price next to 18.
            decimal dependantCountColumn6;
            // Both the spouse path and the no-spouse path assign it before field 115 reads it.
            decimal medicalSlipCount;
            // Every list loop shares this counter, and each loop resets it to zero. A loop bounded
            // by GetUpperBound(0) with <= covers the whole array and does nothing on an empty
            // array.
            int index;

            // With fixed items, fields 381 and 382 take their price only when their check box
            // (B[7] or B[8]) is exactly 1. Otherwise they are set to zero, so an unchecked item
            // never keeps a stale price.
            if (fixedItemsOnly)
            {
                // Only the exact value 1 counts as checked. Any other nonzero value, such as 2,
                // leads to zero below.
                if (T1Client.Invoice.B[7] == 1)
                {
                    // The price is copied as it stands, with no count, so a checked fixed item is
                    // charged once.
                    T1Client.Invoice[381] = pricingSchedule[381];
                }
                else
                {
                    T1Client.Invoice[381] = 0M;
                }
                // This follows the same rule as field 381, driven by B[8] instead of B[7].
                if (T1Client.Invoice.B[8] == 1)
                {
                    T1Client.Invoice[382] = pricingSchedule[382];
                }
                else
                {
                    T1Client.Invoice[382] = 0M;
                }
            }
            else
            {
                // Outside fixed-item mode, the two fixed items are cleared so they cannot leak
                // into the Sum(381, 383) total.
                T1Client.Invoice.ClearReals(new int[] { 381, 382 });
            }

            // The federal and TP1 slip loops both reuse this variable. It is read only right after
            // it is assigned, so the value left from an earlier table never matters.
            Intuit.Tax.Engine.Group.TExpandingGroup slipGroup;
            // Federal fees are priced only when T1Info.B[2] is zero, invoicing is on (Invoice.B[1]
            // nonzero), and fixed items are not used. Otherwise the else branch zeroes every
            // federal field, so the totals below never add stale values.
            if (T1Client.T1Info.B[2] == 0 && T1Client.Invoice.B[1] != 0 && !fixedItemsOnly)
            {
                // The base federal fee uses price 0 or price 1 depending on T1Info.B[1].
                if (T1Client.T1Info.B[1] == 0)
                {
                    // Price 0 applies when T1Info.B[1] is zero. Any nonzero value, not just 1,
                    // takes price 1 in the other branch.
                    T1Client.Invoice[0] = pricingSchedule[0];
                }
                else
                {
                    // Price 1 is only a rate here. Invoice field 1 holds the copy of T1Info[7]
                    // made above, and this step does not overwrite it.
                    T1Client.Invoice[0] = pricingSchedule[1];
                }
                // Each listed form is charged its price times the number of times it is used. A
                // form that is not used contributes zero, and a zero price leaves the field at
                // zero.
                for (index = 0; index <= formInvoices.GetUpperBound(0); index++)
                {
                    // For example, a form priced at 12.50 and used 3 times writes 37.50 to its
                    // field.
                    T1Client.Invoice[formInvoices[index].invoiceNumber] = pricingSchedule[formInvoices[index].invoiceNumber] * (decimal)T1Client.UsedFormCount(formInvoices[index].formId);
                }
                // The slip tables are looked up by name. A table that is not found gets zero
                // rather than an exception, so a name that is missing or misspelled only drops its
                // fee.
                for (index = 0; index <= slipInvoices.GetUpperBound(0); index++)
                {
                    // This is a direct cast. A null result stays null and the test below catches
                    // it, but a group of another type would throw InvalidCastException.
                    slipGroup = (Intuit.Tax.Engine.Group.TExpandingGroup)T1Client.GroupByName(slipInvoices[index].formId);
                    if (slipGroup != null)
                    {
                        // The charge is per used slip row in the table, not per form. For example,
                        // 4 used slips at 3.00 give 12.00.
                        T1Client.Invoice[slipInvoices[index].invoiceNumber] = pricingSchedule[slipInvoices[index].invoiceNumber] * (decimal)slipGroup.UsedSlipCount;
                    }
                    else
                    {
                        // Zero is written here instead of skipping the field, so a fee from an
                        // earlier run cannot stay in it.
                        T1Client.Invoice[slipInvoices[index].invoiceNumber] = 0M;
                    }
                }
                // Schedule 3 is charged per form plus a second rate, pricingSchedule[13], for each
                // used row across all its disposition tables.
                T1Client.Invoice[12] = pricingSchedule[12] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011Schedule3)
                    + pricingSchedule[13] * (decimal)(T1Client.S3QSBCSTable.UsedSlipCount + T1Client.S3QFPTable1.UsedSlipCount + T1Client.S3QFPTable2.UsedSlipCount + T1Client.S3SharesTable.UsedSlipCount + T1Client.S3RealEstateTable.UsedSlipCount + T1Client.S3BondsTable.UsedSlipCount + T1Client.S3MortgageTable.UsedSlipCount + T1Client.S3PersonalPropertyTable.UsedSlipCount + T1Client.S3LPPTable.UsedSlipCount);
                // Schedule 4 follows the same two-rate pattern as Schedule 3: a rate per form plus
                // price 15 per used row across its eight tables. For example, one form at 10.00
                // and 3 + 2 rows at 2.00 give 20.00.
                T1Client.Invoice[14] = pricingSchedule[14] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011Schedule4)
                    + pricingSchedule[15] * (decimal)(T1Client.Schedule4TaxableDividendsTable.UsedSlipCount + T1Client.Schedule4InvestmentIncomeTable.UsedSlipCount + T1Client.Schedule4ForeignInvestmentIncomeTable.UsedSlipCount + T1Client.Schedule4PartnershipIncomeTable.UsedSlipCount + T1Client.Schedule4CarryingChargesTable.UsedSlipCount + T1Client.Schedule4DevelopmentExpensesTable.UsedSlipCount + T1Client.Schedule4ResourceExpensesTable.UsedSlipCount + T1Client.Schedule4DepletionAllowanceTable.UsedSlipCount);

                // The dependants are counted in two columns. A dependant with amounts in both R[5]
                // and R[6] is counted once in each and so is charged twice.
                dependantCountColumn5 = 0M;
                // Both counters are reset on every run before the loop. With no dependant groups
                // the loop does not run, and both terms below add zero.
                dependantCountColumn6 = 0M;
                // GroupCount bounds the loop. Each entry is cast directly to TSingleGroup so its R
                // values can be read.
                for (index = 0; index < T1Client.Schedule5DependantDetails.GroupCount; index++)
                {
                    // Only a strictly positive amount counts. A zero or negative amount leaves the
                    // dependant out of this column.
                    if (((Intuit.Tax.Engine.Group.TSingleGroup)T1Client.Schedule5DependantDetails[index]).R[5] > 0M)
                    {
                        dependantCountColumn5 += 1M;
                    }
                    if (((Intuit.Tax.Engine.Group.TSingleGroup)T1Client.Schedule5DependantDetails[index]).R[6] > 0M)
                    {
                        dependantCountColumn6 += 1M;
                    }
                }
                // Convert.ToByte turns the Schedule5[21] test into 0 or 1, so price 17 is a flat
                // charge that applies once, no matter how large the amount.
                T1Client.Invoice[16] = pricingSchedule[16] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011Schedule5)
                    + pricingSchedule[17] * (decimal)Convert.ToByte(T1Client.Schedule5[21] > 0M)
                    + pricingSchedule[18] * dependantCountColumn5
                    + pricingSchedule[172] * dependantCountColumn6;

                // Quebec residents with a TP1 licence and an active TP1 calculation are charged
                // for the Quebec version of Schedule 8, at the same price 20.
                if (T1Client.TP1License && T1Client.TP1Calc.B[2] > 0)
                {
                    // Field 20 is written on both branches with price 20. Only the form whose use
                    // is counted changes.
                    T1Client.Invoice[20] = pricingSchedule[20] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011Schedule8Quebec);
                }
                else
                {
                    // This branch is taken without a TP1 licence, or when TP1Calc.B[2] is zero or
                    // negative, and it counts the standard Schedule 8 form.
                    T1Client.Invoice[20] = pricingSchedule[20] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011Schedule8);
                }

                // Field 26 holds the provincial 479 credit for the residence province in
                // T1Info.B[11]. Provinces without a case are set to zero, so a province moving out
                // of the list loses its fee.
                switch ((T1Province)T1Client.T1Info.B[11])
                {
                    // Each case multiplies the shared price 26 by the count of one province's
                    // form, so the 479 forms of other provinces add nothing even if they are used.
                    // For example, BC with BC479 used once at 8.00 gives 8.00.
                    case T1Province.BC:
                        T1Client.Invoice[26] = pricingSchedule[26] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011BC479);
                        break;
                    case T1Province.MB:
                        T1Client.Invoice[26] = pricingSchedule[26] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011MB479);
                        break;
                    case T1Province.NT:
                        T1Client.Invoice[26] = pricingSchedule[26] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011NT479);
                        break;
                    case T1Province.NU:
                        T1Client.Invoice[26] = pricingSchedule[26] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011NU479);
                        break;
                    case T1Province.ON:
                        T1Client.Invoice[26] = pricingSchedule[26] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011ON479);
                        break;
                    case T1Province.SK:
                        T1Client.Invoice[26] = pricingSchedule[26] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011SK479);
                        break;
                    case T1Province.YT:
                        T1Client.Invoice[26] = pricingSchedule[26] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011YT479);
                        break;
                    default:
                        T1Client.Invoice[26] = 0M;
                        break;
                }

                // ONBEN is charged only when the province code equals 5. This compares the raw
                // code rather than the enum used by the surrounding switches.
                if (T1Client.T1Info.B[11] == 5)
                {
                    // Field 524 is listed in scheduleInvoices, so it is zeroed in the non-priced
                    // branch and added to the federal total like the fields priced in the loops.
                    T1Client.Invoice[524] = pricingSchedule[524] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011ONBEN);
                }
                else
                {
                    // Zero is written when the code is not 5, so the fee cannot stay after
                    // T1Info.B[11] changes.
                    T1Client.Invoice[524] = 0M;
                }

                // Field 27 is the provincial 428 for the residence province. Provinces not listed
                // fall to zero.
                switch ((T1Province)T1Client.T1Info.B[11])
                {
                    // This switch has twelve cases, more than the seven in the field 26 switch. A
                    // province that has a 479 case but no 428 case cannot occur, because every
                    // province in the earlier switch also appears here.
                    case T1Province.BC:
                        T1Client.Invoice[27] = pricingSchedule[27] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011BC428);
                        break;
                    case T1Province.MB:
                        T1Client.Invoice[27] = pricingSchedule[27] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011MB428);
                        break;
                    case T1Province.ON:
                        T1Client.Invoice[27] = pricingSchedule[27] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011ON428);
                        break;
                    case T1Province.NS:
                        T1Client.Invoice[27] = pricingSchedule[27] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011NS428);
                        break;
                    case T1Province.NB:
                        T1Client.Invoice[27] = pricingSchedule[27] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011NB428);
                        break;
                    case T1Province.AB:
                        T1Client.Invoice[27] = pricingSchedule[27] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011AB428);
                        break;
                    case T1Province.SK:
                        T1Client.Invoice[27] = pricingSchedule[27] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011SK428);
                        break;
                    case T1Province.NF:
                        T1Client.Invoice[27] = pricingSchedule[27] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011NF428);
                        break;
                    case T1Province.YT:
                        T1Client.Invoice[27] = pricingSchedule[27] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011YT428);
                        break;
                    case T1Province.PE:
                        T1Client.Invoice[27] = pricingSchedule[27] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011PE428);
                        break;
                    case T1Province.NT:
                        T1Client.Invoice[27] = pricingSchedule[27] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011NT428);
                        break;
                    case T1Province.NU:
                        T1Client.Invoice[27] = pricingSchedule[27] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011NU428);
                        break;
                    default:
                        T1Client.Invoice[27] = 0M;
                        break;
                }

                // YT432 is charged only when the province code equals 11.
                if (T1Client.T1Info.B[11] == 11)
                {
                    // Like the ONBEN test, this compares the raw code 11 instead of an enum value.
                    T1Client.Invoice[28] = pricingSchedule[28] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011YT432);
                }
                else
                {
                    // Zero is written on any other code, so a fee from a different residence
                    // setting is not kept.
                    T1Client.Invoice[28] = 0M;
                }

                // Field 140 is the provincial S2 schedule of the residence province, priced at one
                // shared rate.
                switch ((T1Province)T1Client.T1Info.B[11])
                {
                    // There are twelve cases, each multiplying the same price 140 by the count of
                    // one provincial S2 form. Field 140 is listed in scheduleInvoices for zeroing
                    // and summing.
                    case T1Province.BC:
                        T1Client.Invoice[140] = pricingSchedule[140] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011BCS2);
                        break;
                    case T1Province.ON:
                        T1Client.Invoice[140] = pricingSchedule[140] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011ONS2);
                        break;
                    case T1Province.NS:
                        T1Client.Invoice[140] = pricingSchedule[140] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011NSS2);
                        break;
                    case T1Province.AB:
                        T1Client.Invoice[140] = pricingSchedule[140] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011ABS2);
                        break;
                    case T1Province.SK:
                        T1Client.Invoice[140] = pricingSchedule[140] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011SKS2);
                        break;
                    case T1Province.NF:
                        T1Client.Invoice[140] = pricingSchedule[140] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011NFS2);
                        break;
                    case T1Province.NT:
                        T1Client.Invoice[140] = pricingSchedule[140] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011NTS2);
                        break;
                    case T1Province.NU:
                        T1Client.Invoice[140] = pricingSchedule[140] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011NUS2);
                        break;
                    case T1Province.PE:
                        T1Client.Invoice[140] = pricingSchedule[140] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011PES2);
                        break;
                    case T1Province.NB:
                        T1Client.Invoice[140] = pricingSchedule[140] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011NBS2);
                        break;
                    case T1Province.MB:
                        T1Client.Invoice[140] = pricingSchedule[140] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011MBS2);
                        break;
                    case T1Province.YT:
                        T1Client.Invoice[140] = pricingSchedule[140] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011YTS2);
                        break;
                    default:
                        T1Client.Invoice[140] = 0M;
                        break;
                }

                // Field 152 is the provincial S11 schedule of the residence province, priced at
                // one shared rate.
                switch ((T1Province)T1Client.T1Info.B[11])
                {
                    // Field 152 follows the same pattern as field 140, with the same twelve
                    // provinces and price 152. It is also listed in scheduleInvoices.
                    case T1Province.BC:
                        T1Client.Invoice[152] = pricingSchedule[152] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011BCS11);
                        break;
                    case T1Province.ON:
                        T1Client.Invoice[152] = pricingSchedule[152] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011ONS11);
                        break;
                    case T1Province.NS:
                        T1Client.Invoice[152] = pricingSchedule[152] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011NSS11);
                        break;
                    case T1Province.AB:
                        T1Client.Invoice[152] = pricingSchedule[152] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011ABS11);
                        break;
                    case T1Province.SK:
                        T1Client.Invoice[152] = pricingSchedule[152] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011SKS11);
                        break;
                    case T1Province.NF:
                        T1Client.Invoice[152] = pricingSchedule[152] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011NFS11);
                        break;
                    case T1Province.NT:
                        T1Client.Invoice[152] = pricingSchedule[152] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011NTS11);
                        break;
                    case T1Province.NU:
                        T1Client.Invoice[152] = pricingSchedule[152] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011NUS11);
                        break;
                    case T1Province.PE:
                        T1Client.Invoice[152] = pricingSchedule[152] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011PES11);
                        break;
                    case T1Province.NB:
                        T1Client.Invoice[152] = pricingSchedule[152] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011NBS11);
                        break;
                    case T1Province.MB:
                        T1Client.Invoice[152] = pricingSchedule[152] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011MBS11);
                        break;
                    case T1Province.YT:
                        T1Client.Invoice[152] = pricingSchedule[152] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011YTS11);
                        break;
                    default:
                        T1Client.Invoice[152] = 0M;
                        break;
                }

                // T3 is charged per slip that has an entry in any of the listed columns. The
                // column list controls which slips count as used.
                T1Client.Invoice[35] = pricingSchedule[35] * (decimal)T1Client.T3Table.UsedSlipEntriesCount(new int[] { 1, 2, 3, 4, 5, 6, 20, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 22, 23, 24, 25, 26, 27, 28, 29, 30, 31 });
                // The T4A(OAS) fee is flat: one charge if any count in columns 0 to 4 is positive.
                T1Client.Invoice[38] = pricingSchedule[38] * (decimal)Convert.ToByte(T1Client.T4AOAS.Count(0, 4) > 0M);
                // A T5 slip counts when it has an entry in any of columns 3 to 14, and each
                // counted slip is charged price 45.
                T1Client.Invoice[45] = pricingSchedule[45] * (decimal)T1Client.T5Table.UsedSlipEntriesCount(new int[] { 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14 });
                // The UCCB fee applies only when both UCCB[0] and T1[19] are positive.
                T1Client.Invoice[484] = pricingSchedule[484] * (decimal)Convert.ToByte(T1Client.UCCB[0] > 0M && T1Client.T1[19] > 0M);
                // This is a flat fee. Convert.ToByte gives 1 when RC210[0] is positive, so price
                // 504 is charged once. Zero or a negative value charges nothing.
                T1Client.Invoice[504] = pricingSchedule[504] * (decimal)Convert.ToByte(T1Client.RC210[0] > 0M);

                // Each rental, business, farming and fishing statement combines a per-form fee,
                // CCA form and row fees, asset rows, asset lists and the five-year comparison.
                // Every term is a price times a count, so an unused part adds zero.
                T1Client.Invoice[51] = pricingSchedule[51] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011T776)
                    + pricingSchedule[52] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011T776CCA)
                    + pricingSchedule[53] * T1Client.UsedSlipCount(T12011Main.fm2011T776, new Intuit.Tax.Engine.Group.TMultiExpanding[] { T1Client.T776EquipmentAdditions, T1Client.T776BuildingAdditions, T1Client.T776EquipmentDispositions, T1Client.T776BuildingDispositions })
                    + pricingSchedule[54] * T1Client.UsedSlipCount(T12011Main.fm2011T776, new Intuit.Tax.Engine.Group.TMultiExpanding[] { T1Client.T776CCATable })
                    + pricingSchedule[410] * T1Client.UsedSlipCount(T12011Main.fm2011T776, new Intuit.Tax.Engine.Group.TMultiExpanding[] { T1Client.T776CCAAsset })
                    + pricingSchedule[411] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011T776AssetList)
                    + pricingSchedule[412] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011T776Comparative5Year);

                // Field 55 combines the T777 form count, price 179 charged once when T777[49] is
                // positive, and the T777Details and T777Other form counts at prices 432 and 467.
                T1Client.Invoice[55] = pricingSchedule[55] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011T777)
                    + pricingSchedule[179] * (decimal)Convert.ToByte(T1Client.T777[49] > 0M)
                    + pricingSchedule[432] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011T777Details)
                    + pricingSchedule[467] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011T777Other);

                // Field 92 adds prices 94 to 96 for the CCA form and its rows, and price 169 times
                // the count that CalcInvoice_BUOHCount returns for T1164Client with argument 14.
                // It then adds prices 413 to 416 for the CCS form, asset rows, asset lists and the
                // five-year comparison.
                T1Client.Invoice[92] = pricingSchedule[92] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011T1164)
                    + pricingSchedule[94] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011T1164CCA)
                    + pricingSchedule[95] * T1Client.UsedSlipCount(T12011Main.fm2011T1164, new Intuit.Tax.Engine.Group.TMultiExpanding[] { T1Client.T1164EquipmentAdditions, T1Client.T1164BuildingAdditions, T1Client.T1164EquipmentDispositions, T1Client.T1164BuildingDispositions })
                    + pricingSchedule[96] * T1Client.UsedSlipCount(T12011Main.fm2011T1164, new Intuit.Tax.Engine.Group.TMultiExpanding[] { T1Client.T1164CCATable })
                    + pricingSchedule[169] * (decimal)CalcInvoice_BUOHCount(T1Client.T1164Client, 14)
                    + pricingSchedule[413] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011T1164CCS)
                    + pricingSchedule[414] * T1Client.UsedSlipCount(T12011Main.fm2011T1164, new Intuit.Tax.Engine.Group.TMultiExpanding[] { T1Client.T1164CCAAsset })
                    + pricingSchedule[415] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011T1164AssetList)
                    + pricingSchedule[416] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011T1164Comparative5Year);

                // The charge is per form plus price 99 per used row across the shares and bonds
                // tables together. For example, one form at 10.00 and 3 rows at 1.00 give 13.00.
                T1Client.Invoice[98] = pricingSchedule[98] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011T1170)
                    + pricingSchedule[99] * (decimal)(T1Client.T1170SharesTable.UsedSlipCount + T1Client.T1170BondsTable.UsedSlipCount);

                // The parentheses only group the price 71 and price 167 terms and do not change
                // which terms are added. CalcInvoice_BUOHCount is called here with argument 41,
                // not the 14 used for T1164.
                T1Client.Invoice[68] = pricingSchedule[68] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011T2042)
                    + pricingSchedule[69] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011T2042CCA)
                    + pricingSchedule[70] * T1Client.UsedSlipCount(T12011Main.fm2011T2042, new Intuit.Tax.Engine.Group.TMultiExpanding[] { T1Client.T2042EquipmentAdditions, T1Client.T2042BuildingAdditions, T1Client.T2042EquipmentDispositions, T1Client.T2042BuildingDispositions })
                    + (pricingSchedule[71] * T1Client.UsedSlipCount(T12011Main.fm2011T2042, new Intuit.Tax.Engine.Group.TMultiExpanding[] { T1Client.T2042CCATable })
                    + pricingSchedule[167] * (decimal)CalcInvoice_BUOHCount(T1Client.T2042Client, 41))
                    + pricingSchedule[419] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011T2042CCS)
                    + pricingSchedule[420] * T1Client.UsedSlipCount(T12011Main.fm2011T2042, new Intuit.Tax.Engine.Group.TMultiExpanding[] { T1Client.T2042CCAAsset })
                    + pricingSchedule[421] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011T2042AssetList)
                    + pricingSchedule[422] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011T2042Comparative5Year);

                // Field 73 has the same shape as field 68, with its own rates 73 to 76, 166 and
                // 423 to 426, and the T2121 tables and client.
                T1Client.Invoice[73] = pricingSchedule[73] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011T2121)
                    + pricingSchedule[74] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011T2121CCA)
                    + pricingSchedule[75] * T1Client.UsedSlipCount(T12011Main.fm2011T2121, new Intuit.Tax.Engine.Group.TMultiExpanding[] { T1Client.T2121EquipmentAdditions, T1Client.T2121BuildingAdditions, T1Client.T2121EquipmentDispositions, T1Client.T2121BuildingDispositions })
                    + (pricingSchedule[76] * T1Client.UsedSlipCount(T12011Main.fm2011T2121, new Intuit.Tax.Engine.Group.TMultiExpanding[] { T1Client.T2121CCATable })
                    + pricingSchedule[166] * (decimal)CalcInvoice_BUOHCount(T1Client.T2121Client, 41))
                    + pricingSchedule[423] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011T2121CCS)
                    + pricingSchedule[424] * T1Client.UsedSlipCount(T12011Main.fm2011T2121, new Intuit.Tax.Engine.Group.TMultiExpanding[] { T1Client.T2121CCAAsset })
                    + pricingSchedule[425] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011T2121AssetList)
                    + pricingSchedule[426] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011T2121Comparative5Year);

                // Field 77 has the same shape again, without the grouping parentheses, with rates
                // 77 to 80, 165 and 427 to 430 for the T2125 tables.
                T1Client.Invoice[77] = pricingSchedule[77] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011T2125)
                    + pricingSchedule[78] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011T2125CCA)
                    + pricingSchedule[79] * T1Client.UsedSlipCount(T12011Main.fm2011T2125, new Intuit.Tax.Engine.Group.TMultiExpanding[] { T1Client.T2125EquipmentAdditions, T1Client.T2125BuildingAdditions, T1Client.T2125EquipmentDispositions, T1Client.T2125BuildingDispositions })
                    + pricingSchedule[80] * T1Client.UsedSlipCount(T12011Main.fm2011T2125, new Intuit.Tax.Engine.Group.TMultiExpanding[] { T1Client.T2125CCATable })
                    + pricingSchedule[165] * (decimal)CalcInvoice_BUOHCount(T1Client.T2125Client, 41)
                    + pricingSchedule[427] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011T2125CCS)
                    + pricingSchedule[428] * T1Client.UsedSlipCount(T12011Main.fm2011T2125, new Intuit.Tax.Engine.Group.TMultiExpanding[] { T1Client.T2125CCAAsset })
                    + pricingSchedule[429] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011T2125AssetList)
                    + pricingSchedule[430] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011T2125Comparative5Year);

                // A T5007 slip counts when column 0 or column 1 has an entry.
                T1Client.Invoice[88] = pricingSchedule[88] * (decimal)T1Client.T5007Table.UsedSlipEntriesCount(new int[] { 0, 1 });
                // A T5008 slip counts when any of columns 3 to 7 has an entry, and each counted
                // slip is charged price 177.
                T1Client.Invoice[177] = pricingSchedule[177] * (decimal)T1Client.T5008Table.UsedSlipEntriesCount(new int[] { 3, 4, 5, 6, 7 });
                // All provincial child benefit forms share price 402, so each form used adds the
                // same amount to field 402.
                T1Client.Invoice[402] = pricingSchedule[402] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011T1ABChildTaxBenefit)
                    + pricingSchedule[402] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011T1BCChildTaxBenefit)
                    + pricingSchedule[402] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011T1NSChildTaxBenefit)
                    + pricingSchedule[402] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011T1NBChildTaxBenefit)
                    + pricingSchedule[402] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011T1NWTChildTaxBenefit)
                    + pricingSchedule[402] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011T1YTChildTaxBenefit)
                    + pricingSchedule[402] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011T1NFChildTaxBenefit)
                    + pricingSchedule[402] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011T1NUChildTaxBenefit);
                // Dependants are counted from column 1. Disability and tuition transfers are
                // counted from column 2 of their own tables and share price 105.
                T1Client.Invoice[104] = pricingSchedule[104] * (decimal)T1Client.T1DependantTable.CountSlips(1)
                    + pricingSchedule[105] * (decimal)(T1Client.T1DisabilityTransferTable.CountSlips(2) + T1Client.T1TuitionEducationTable.CountSlips(2));
                // The charge is per donations form plus price 107 for each donation slip with an
                // entry in column 0.
                T1Client.Invoice[106] = pricingSchedule[106] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011T1Donations)
                    + pricingSchedule[107] * (decimal)T1Client.T1DonationsTable.UsedSlipEntriesCount(new int[] { 0 });
                // Foreign slips count when any of columns 2 to 8 has an entry. Field 170 is summed
                // through scheduleInvoices.
                T1Client.Invoice[170] = pricingSchedule[170] * (decimal)T1Client.ForeignTable.UsedSlipEntriesCount(new int[] { 2, 3, 4, 5, 6, 7, 8 });

                // With a spouse, each medical table is counted only when its B flag in
                // T1MedicalExpenses is zero. A set flag excludes that table from this client's
                // fee.
                if (T1Client.Spouse != null)
                {
                    // When flag B[0] is set, the count starts at zero instead of skipping the
                    // table, so the tables tested after it still add to a defined value.
                    if (T1Client.T1MedicalExpenses.B[0] == 0)
                    {
                        medicalSlipCount = (decimal)T1Client.T1MedicalTableDependants.UsedSlipCount;
                    }
                    else
                    {
                        medicalSlipCount = 0M;
                    }
                    // Each later flag only decides whether its own table adds. A set flag leaves
                    // the running count unchanged.
                    if (T1Client.T1MedicalExpenses.B[1] == 0)
                    {
                        medicalSlipCount += (decimal)T1Client.T1MedicalTableOtherDependant1st.UsedSlipCount;
                    }
                    if (T1Client.T1MedicalExpenses.B[2] == 0)
                    {
                        medicalSlipCount += (decimal)T1Client.T1MedicalTableOtherDependant2nd.UsedSlipCount;
                    }
                    if (T1Client.T1MedicalExpenses.B[3] == 0)
                    {
                        medicalSlipCount += (decimal)T1Client.T1MedicalTableOtherDependant3rd.UsedSlipCount;
                    }
                }
                else
                {
                    // Without a spouse the B flags are not read at all, and all four tables are
                    // counted.
                    medicalSlipCount = (decimal)(T1Client.T1MedicalTableDependants.UsedSlipCount + T1Client.T1MedicalTableOtherDependant1st.UsedSlipCount + T1Client.T1MedicalTableOtherDependant2nd.UsedSlipCount + T1Client.T1MedicalTableOtherDependant3rd.UsedSlipCount);
                }
                // For example, one form at 10.00 plus price 116 at 2.00 for 5 counted slips gives
                // 20.00.
                T1Client.Invoice[115] = pricingSchedule[115] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011T1MedicalExpenses) + pricingSchedule[116] * medicalSlipCount;

                // The CCA class and asset row counts here come from each table's own UsedSlipCount
                // property, not from the client's UsedSlipCount(form, tables) call used for the
                // other statements.
                T1Client.Invoice[370] = pricingSchedule[370] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011T1Resource)
                    + pricingSchedule[435] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011T1ResourceCCA)
                    + pricingSchedule[437] * (decimal)T1Client.T1ResourceCCAClass.UsedSlipCount
                    + pricingSchedule[438] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011T1ResourceCCS)
                    + pricingSchedule[433] * (decimal)T1Client.T1ResourceCCAAsset.UsedSlipCount
                    + pricingSchedule[434] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011ResourceAssetList);
                // Each RRSP flag fee is charged once if any of its listed columns holds a nonzero
                // count. Columns 69 and 70 appear in both tests, so they can trigger both fees.
                T1Client.Invoice[122] = pricingSchedule[122] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011T1RRSPDeduction)
                    + pricingSchedule[178] * (decimal)Convert.ToByte(T1Client.T1RRSPDeduction.NCCount(new int[] { 55, 69, 70 }) > 0M)
                    + pricingSchedule[431] * (decimal)Convert.ToByte(T1Client.T1RRSPDeduction.NCCount(new int[] { 71, 69, 70 }) > 0M)
                    + pricingSchedule[154] * (decimal)T1Client.T1RRSPContributionTable.UsedSlipCount;
                // The charge is per support form plus price 361 for each used row across both
                // support tables.
                T1Client.Invoice[190] = pricingSchedule[190] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011T1SupportPayment)
                    + pricingSchedule[361] * (decimal)(T1Client.SupportTable1.UsedSlipCount + T1Client.SupportTable2.UsedSlipCount);
                // TL2Table is cast directly to TMultiForm to call its UsedSlipCount method. The
                // cast throws if the object is of another type.
                T1Client.Invoice[126] = pricingSchedule[126] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011TL2)
                    + pricingSchedule[127] * (decimal)((Intuit.Tax.Engine.Group.TMultiForm)T1Client.TL2Table).UsedSlipCount();
            }
            else
            {
                // In the non-priced path every federal form, slip and schedule field is zeroed,
                // along with fields 0, 2, 3 and 4, so the totals below add only zeros.
                T1Client.Invoice.ClearReals(new int[] { 0 });
                // Every field in the three federal lists is written zero, so the federal total
                // reads no fee left from an earlier priced run.
                for (index = 0; index <= formInvoices.GetUpperBound(0); index++)
                {
                    T1Client.Invoice[formInvoices[index].invoiceNumber] = 0M;
                }
                for (index = 0; index <= slipInvoices.GetUpperBound(0); index++)
                {
                    T1Client.Invoice[slipInvoices[index].invoiceNumber] = 0M;
                }
                // This loop covers the fields that the priced branch fills through single
                // statements, such as 12, 16, 26, 140 and 524, which the two loops above do not
                // reach.
                for (index = 0; index <= scheduleInvoices.GetUpperBound(0); index++)
                {
                    T1Client.Invoice[scheduleInvoices[index].invoiceNumber] = 0M;
                }
                T1Client.Invoice.ClearReals(new int[] { 2, 3, 4 });
            }

            // TP1 fields are handled only with a TP1 licence. Without it they are neither priced
            // nor cleared, and are kept out of the total at the step that follows.
            if (T1Client.TP1License)
            {
                // TP1 pricing needs an active TP1 calculation, Invoice.B[1] exactly equal to 1,
                // and fixed items not in use. This test is stricter than the federal test, which
                // accepts any nonzero value.
                if (T1Client.TP1Calc.B[2] == 0 || T1Client.Invoice.B[1] != 1 || fixedItemsOnly)
                {
                    // This branch is reached when TP1Calc.B[2] is zero, with fixed items, or when
                    // Invoice.B[1] is anything but 1. For example, 2 still prices federal fees but
                    // not TP1 fees. Both base-fee fields are cleared.
                    T1Client.Invoice.ClearReals(new int[] { 200, 201 });
                    for (index = 0; index <= tp1FormInvoices.GetUpperBound(0); index++)
                    {
                        T1Client.Invoice[tp1FormInvoices[index].invoiceNumber] = 0M;
                    }
                    for (index = 0; index <= tp1SlipInvoices.GetUpperBound(0); index++)
                    {
                        T1Client.Invoice[tp1SlipInvoices[index].invoiceNumber] = 0M;
                    }
                    // The business list is zeroed here even though the other branch prices its
                    // fields through separate statements, not through this list.
                    for (index = 0; index <= tp1BusinessInvoices.GetUpperBound(0); index++)
                    {
                        T1Client.Invoice[tp1BusinessInvoices[index].invoiceNumber] = 0M;
                    }
                }
                else
                {
                    // The base TP1 fee uses price 200 or 201, depending on T1Info.B[27]. Both
                    // rates are written into field 200, the field the total reads.
                    if (T1Client.T1Info.B[27] == 0)
                    {
                        T1Client.Invoice[200] = pricingSchedule[200];
                    }
                    else
                    {
                        T1Client.Invoice[200] = pricingSchedule[201];
                    }
                    // The same rate-times-count rule as the federal form loop applies, with one
                    // number indexing both the rate and the field.
                    for (index = 0; index <= tp1FormInvoices.GetUpperBound(0); index++)
                    {
                        T1Client.Invoice[tp1FormInvoices[index].invoiceNumber] = pricingSchedule[tp1FormInvoices[index].invoiceNumber] * (decimal)T1Client.UsedFormCount(tp1FormInvoices[index].formId);
                    }
                    for (index = 0; index <= tp1SlipInvoices.GetUpperBound(0); index++)
                    {
                        // This is the same direct cast as in the federal slip loop. A null result
                        // leads to zero, and a group of another type would throw.
                        slipGroup = (Intuit.Tax.Engine.Group.TExpandingGroup)T1Client.GroupByName(tp1SlipInvoices[index].formId);
                        if (slipGroup != null)
                        {
                            T1Client.Invoice[tp1SlipInvoices[index].invoiceNumber] = pricingSchedule[tp1SlipInvoices[index].invoiceNumber] * (decimal)slipGroup.UsedSlipCount;
                        }
                        else
                        {
                            T1Client.Invoice[tp1SlipInvoices[index].invoiceNumber] = 0M;
                        }
                    }

                    // The TP128 fee stacks the form, CCA form, CCA rows, the 1086 form, asset
                    // lists and the five-year comparison.
                    T1Client.Invoice[231] = pricingSchedule[231] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011TP128)
                        + pricingSchedule[232] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011TP128CCA)
                        + (pricingSchedule[234] * T1Client.UsedSlipCount(T12011Main.fm2011TP128, new Intuit.Tax.Engine.Group.TMultiExpanding[] { T1Client.TP128CCATable })
                        + pricingSchedule[235] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011TP1086V))
                        + pricingSchedule[439] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011TP128AssetList)
                        + pricingSchedule[440] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011TP128Comparative5Year);

                    // Field 236 uses nine rates. Prices 239 and 240 are charged per used row in
                    // the TP_80 CCA and Auto tables, and the other seven per form used.
                    T1Client.Invoice[236] = pricingSchedule[236] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011TP_80)
                        + pricingSchedule[237] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011TP_80CCA)
                        + pricingSchedule[239] * T1Client.UsedSlipCount(T12011Main.fm2011TP_80, new Intuit.Tax.Engine.Group.TMultiExpanding[] { T1Client.TP_80CCA })
                        + pricingSchedule[240] * T1Client.UsedSlipCount(T12011Main.fm2011TP_80, new Intuit.Tax.Engine.Group.TMultiExpanding[] { T1Client.TP_80Auto })
                        + pricingSchedule[241] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011TP_801)
                        + pricingSchedule[309] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011TP_801086)
                        + pricingSchedule[445] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011TP_80CCS)
                        + pricingSchedule[446] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011TP_80AssetList)
                        + pricingSchedule[447] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011TP_80Comparative5Year);

                    // Farming has three row-based terms: additions and dispositions across four
                    // tables at 252, CCA rows at 253, and Auto rows at 254. The remaining terms
                    // are charged per form.
                    T1Client.Invoice[250] = pricingSchedule[250] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011TP1Farming)
                        + pricingSchedule[251] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011TP1FarmingCCA)
                        + pricingSchedule[252] * T1Client.UsedSlipCount(T12011Main.fm2011TP1Farming, new Intuit.Tax.Engine.Group.TMultiExpanding[] { T1Client.TP1FarmingEquipmentAdditions, T1Client.TP1FarmingBuildingAdditions, T1Client.TP1FarmingEquipmentDispositions, T1Client.TP1FarmingBuildingDispositions })
                        + pricingSchedule[253] * T1Client.UsedSlipCount(T12011Main.fm2011TP1Farming, new Intuit.Tax.Engine.Group.TMultiExpanding[] { T1Client.TP1FarmingCCATable })
                        + pricingSchedule[254] * T1Client.UsedSlipCount(T12011Main.fm2011TP1Farming, new Intuit.Tax.Engine.Group.TMultiExpanding[] { T1Client.TP1FarmingAuto })
                        + pricingSchedule[255] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011TP801Farming)
                        + pricingSchedule[316] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011TP1Farm1086V)
                        + pricingSchedule[454] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011TP1FarmingCCS)
                        + pricingSchedule[455] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011TP1FarmingAssetList)
                        + pricingSchedule[456] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011TP1FarmingComparative5Year);

                    // Fishing mirrors farming, with row rates 259, 260 and 261 and form rates for
                    // the 801, 1086, CCS, asset list and five-year forms.
                    T1Client.Invoice[257] = pricingSchedule[257] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011TP1FishingActivities)
                        + pricingSchedule[258] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011TP1FishingCCA)
                        + pricingSchedule[259] * T1Client.UsedSlipCount(T12011Main.fm2011TP1FishingActivities, new Intuit.Tax.Engine.Group.TMultiExpanding[] { T1Client.TP1FishingEquipmentAdditions, T1Client.TP1FishingBuildingAdditions, T1Client.TP1FishingEquipmentDispositions, T1Client.TP1FishingBuildingDispositions })
                        + pricingSchedule[260] * T1Client.UsedSlipCount(T12011Main.fm2011TP1FishingActivities, new Intuit.Tax.Engine.Group.TMultiExpanding[] { T1Client.TP1FishingCCATable })
                        + pricingSchedule[261] * T1Client.UsedSlipCount(T12011Main.fm2011TP1FishingActivities, new Intuit.Tax.Engine.Group.TMultiExpanding[] { T1Client.TP1FishingAuto })
                        + pricingSchedule[262] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011TP801Fishing)
                        + pricingSchedule[317] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011TP1Fish1086V)
                        + pricingSchedule[451] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011TP1FishingCCS)
                        + pricingSchedule[452] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011TP1FishingAssetList)
                        + pricingSchedule[453] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011TP1FishingComparative5Year);

                    // The charge is per TP66V form plus price 271 per used row of TP66Table, which
                    // is cast directly to TMultiForm as TL2Table is.
                    T1Client.Invoice[269] = pricingSchedule[269] * (decimal)T1Client.UsedFormCount(T12011Main.fm2011TP66V)
                        + pricingSchedule[271] * (decimal)((Intuit.Tax.Engine.Group.TMultiForm)T1Client.TP66Table).UsedSlipCount();

                    // Schedules F, L and M are flat fees, charged only when TP1Calc.PeekB(2)
                    // exceeds 1 and the schedule's own flag is set.
                    if (T1Client.TP1Calc.PeekB(2) > 1 && T1Client.TP1ScheduleF.PeekB(0) > 0)
                    {
                        // This test uses TP1Calc.PeekB(2) > 1, while the branch itself was entered
                        // when TP1Calc.B[2] was nonzero.
                        T1Client.Invoice[209] = pricingSchedule[209] * 1M;
                    }
                    else
                    {
                        // Zero is written when the test fails, so the flat fee does not stay after
                        // the schedule's flag is cleared.
                        T1Client.Invoice[209] = 0M;
                    }
                    // Fields 472 and 473 are tested separately, each against its own schedule's
                    // flag, so either one can be charged without the other.
                    if (T1Client.TP1Calc.PeekB(2) > 1 && T1Client.TP1ScheduleL.PeekB(0) > 0)
                    {
                        T1Client.Invoice[472] = pricingSchedule[472] * 1M;
                    }
                    else
                    {
                        T1Client.Invoice[472] = 0M;
                    }
                    if (T1Client.TP1Calc.PeekB(2) > 1 && T1Client.TP1ScheduleM.PeekB(0) > 0)
                    {
                        T1Client.Invoice[473] = pricingSchedule[473] * 1M;
                    }
                    else
                    {
                        T1Client.Invoice[473] = 0M;
                    }
                }
            }

            // The TP1 subtotal adds the base fee to every TP1 form, slip and business field. This
            // is kept in step with the clearing lists above, so a field added to one list must be
            // added to the others.
            if (T1Client.TP1License && T1Client.TP1Calc.B[2] > 0 && !fixedItemsOnly)
            {
                // The subtotal starts from field 200, the only base-fee field it reads. Field 201
                // is never added. For example, a base of 40.00 and two TP1 forms at 5.00 give
                // 50.00.
                tp1InvoiceTotal = T1Client.Invoice[200];
                for (index = 0; index <= tp1FormInvoices.GetUpperBound(0); index++)
                {
                    tp1InvoiceTotal += T1Client.Invoice[tp1FormInvoices[index].invoiceNumber];
                }
                for (index = 0; index <= tp1SlipInvoices.GetUpperBound(0); index++)
                {
                    tp1InvoiceTotal += T1Client.Invoice[tp1SlipInvoices[index].invoiceNumber];
                }
                // The business fields were written by their own statements, so this loop is what
                // brings them into the subtotal.
                for (index = 0; index <= tp1BusinessInvoices.GetUpperBound(0); index++)
                {
                    tp1InvoiceTotal += T1Client.Invoice[tp1BusinessInvoices[index].invoiceNumber];
                }
            }
            else
            {
                // TP1 adds nothing when there is no licence, when TP1Calc.B[2] is not positive, or
                // with fixed items.
                tp1InvoiceTotal = 0M;
            }

            // Field 320 is the fee total: zero for fixed items, federal plus TP1 when invoicing is
            // on, otherwise TP1 only.
            if (fixedItemsOnly)
            {
                // With fixed items the fee total is zero, and the charge reaches the subtotal
                // through fields 381 to 383 instead.
                T1Client.Invoice[320] = 0M;
            }
            else if (T1Client.Invoice.B[1] != 0)
            {
                // The federal total sums the base fee and every form, slip and schedule field. A
                // fee written to a field outside these lists is never billed.
                totalOfInvoiceFields = T1Client.Invoice[0];
                // Each list entry is added once per occurrence, so a field number listed twice
                // would be billed twice.
                for (index = 0; index <= formInvoices.GetUpperBound(0); index++)
                {
                    totalOfInvoiceFields += T1Client.Invoice[formInvoices[index].invoiceNumber];
                }
                for (index = 0; index <= slipInvoices.GetUpperBound(0); index++)
                {
                    totalOfInvoiceFields += T1Client.Invoice[slipInvoices[index].invoiceNumber];
                }
                for (index = 0; index <= scheduleInvoices.GetUpperBound(0); index++)
                {
                    totalOfInvoiceFields += T1Client.Invoice[scheduleInvoices[index].invoiceNumber];
                }
                // For example, a TP1 subtotal of 50.00 and a federal sum of 120.00 give 170.00 in
                // field 320.
                T1Client.Invoice[320] = tp1InvoiceTotal + totalOfInvoiceFields;
            }
            else
            {
                // TP1 pricing requires Invoice.B[1] to equal 1, so on this path the TP1 fields
                // were not priced in this run.
                T1Client.Invoice[320] = tp1InvoiceTotal;
            }

            // Edit time is billed only when Invoice.B[2] is set and fixed items are not used.
            // Otherwise hours, rate and amount are cleared together.
            if (T1Client.Invoice.B[2] != 0 && !fixedItemsOnly)
            {
                // Billable hours are counted in quarter units: EditTime is divided by 900 and the
                // result by 4, so 2700 gives 3 / 4 = 0.75 hours. If EditTime is an integer type,
                // the first division truncates, so 3500 also gives 3 units, or 0.75 hours.
                T1Client.Invoice[129] = Convert.ToDecimal(T1Client.EditTime / 900) / 4M;
                // The hourly rate is copied into the invoice so that the amount below and the
                // stored invoice use the same rate.
                T1Client.Invoice[130] = pricingSchedule[130];
                // The edit charge is the hours times the hourly rate, rounded through CDollar. For
                // example, 0.75 hours at 80 gives 60.00.
                T1Client.Invoice[131] = MathUtil.CDollar(T1Client.Invoice[129] * T1Client.Invoice[130]);
            }
            else
            {
                // Clearing field 131 keeps an old edit charge out of the subtotal in field 134.
                T1Client.Invoice.ClearReals(new int[] { 129, 130, 131 });
            }

            // With fixed items, the subtotal is the sum of fields 381 to 383. Otherwise it is the
            // fee total plus the edit-time charge.
            if (fixedItemsOnly)
            {
                // Field 383 is not written by this method, so the sum uses whatever value it
                // already holds.
                T1Client.Invoice[134] = T1Client.Invoice.Sum(381, 383);
            }
            else
            {
                // For example, fees of 150.00 plus an edit charge of 60.00 give a subtotal of
                // 210.00.
                T1Client.Invoice[134] = T1Client.Invoice[320] + T1Client.Invoice[131];
            }

            // The seniors' discount applies only when the age from T1Info[3], measured against
            // today, is strictly greater than pricingSchedule[131]. Equal to the threshold gets no
            // discount. The result depends on the run date, so recalculating later can change the
            // invoice.
            if (MathUtil.FindAge(DateTime.Today, T1Client.T1Info[3], 21) > pricingSchedule[131])
            {
                // The discount rate is price 132, copied into field 136 so the next step reads the
                // percentage from the invoice. Price 131 is used here as the age threshold, unlike
                // invoice field 131, which holds the edit charge.
                T1Client.Invoice[136] = pricingSchedule[132];
            }
            else
            {
                // A zero rate makes the discount zero, so field 138 then equals field 134.
                T1Client.Invoice[136] = 0M;
            }
            // The discount is a percentage of the subtotal in Invoice[134], rounded to cents. For
            // example, 200.00 at 10 gives 20.00.
            T1Client.Invoice[137] = MathUtil.CDollar(T1Client.Invoice[134] * T1Client.Invoice[136] / 100M);
            // CFindPos keeps the discounted amount from going below zero if the discount exceeds
            // the subtotal.
            T1Client.Invoice[138] = MathUtil.CFindPos(T1Client.Invoice[134] - T1Client.Invoice[137]);
            // Fields 141 through 150 are summed into 151. They are added to the total only when
            // fixed items are not used.
            T1Client.Invoice[151] = T1Client.Invoice.Sum(141, 150);
            // With fixed items, fields 141 to 150 are left out of the amount that the surcharge
            // and tax are based on.
            if (fixedItemsOnly)
            {
                // For example, with fixed items a net amount of 150.00 stays 150.00 even if fields
                // 141 to 150 hold 25.00.
                T1Client.Invoice[155] = T1Client.Invoice[138];
            }
            else
            {
                // For example, a net amount of 189.00 plus 25.00 in fields 141 to 150 gives 214.00
                // as the base for surcharge and tax.
                T1Client.Invoice[155] = T1Client.Invoice[138] + T1Client.Invoice[151];
            }

            // Surcharge and tax percentages come from the global options only when those options
            // exist. Otherwise fields 156 and 158 keep whatever they held before, and that value
            // still drives the calculation below.
            if (globalOptions != null)
            {
                // The value is used as a percentage, because the next step divides by 100, so 5
                // means five percent.
                T1Client.Invoice[156] = globalOptions.Option(ProFileTL.OGlobalOptions.InvoiceSurchargePercent).AsCurrency;
                // The tax percent is read the same way. Both fields are written before either one
                // is used.
                T1Client.Invoice[158] = globalOptions.Option(ProFileTL.OGlobalOptions.InvoiceTaxPercent).AsCurrency;
            }
            // The surcharge is a percentage of the amount in 155, rounded to cents. For example,
            // 300.00 at 5 gives 15.00.
            T1Client.Invoice[157] = MathUtil.CDollar(T1Client.Invoice[155] * T1Client.Invoice[156] / 100M);
            // Sales tax is charged on the surcharge only when the option is set. For example,
            // 300.00 with a 15.00 surcharge at 13 percent gives 40.95, against 39.00 without the
            // option.
            if (globalOptions != null && globalOptions.Option(ProFileTL.OGlobalOptions.InvoiceTaxOnSurcharge).AsBoolean)
            {
                // Field 157 must already be computed, because the taxed base adds it to field 155.
                T1Client.Invoice[159] = MathUtil.CDollar((T1Client.Invoice[155] + T1Client.Invoice[157]) * T1Client.Invoice[158] / 100M);
            }
            else
            {
                // Without the option, or when there are no global options, tax is charged on field
                // 155 alone.
                T1Client.Invoice[159] = MathUtil.CDollar(T1Client.Invoice[155] * T1Client.Invoice[158] / 100M);
            }
            // The amount invoiced is the net amount plus surcharge plus tax. Field 161 is
            // subtracted next to give the amount still due.
            T1Client.Invoice[160] = T1Client.Invoice.NCSum(new int[] { 155, 157, 159 });
            // The result can be negative when 161 exceeds 160; no floor is applied here.
            T1Client.Invoice[162] = T1Client.Invoice[160] - T1Client.Invoice[161];
        }
    }
}
