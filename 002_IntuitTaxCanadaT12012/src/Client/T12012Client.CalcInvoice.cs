/*
 * Recomputes a tax client's invoice cells from the pricing schedule and from counts of forms, slip
 * rows and flags in the client's data, writing every result into T1Client.Invoice and only reading
 * the pricing schedule. Lookup tables built first pair invoice line numbers with forms or slip
 * group names. Some tables are billed generically as price times count. Others only list numbers
 * whose amounts are set one by one, so those lines can be zeroed and summed. Federal lines are set
 * or cleared first, then Quebec lines under a TP1 licence. Subtotal 320 then feeds the time
 * charge, senior discount, extra charges, out-of-zone fee, sales tax, total and balance.
 */
using System;


using ProFileTL;
using ProFileTL.Group;
using ProFileTL.Options;
using ProFileTL.Client;
using ProFileTL.Module;

using Intuit.Tax.ProfileSupport.Province;
using Intuit.Tax.ProfileSupport.Util;

using Intuit.Tax.Canada.T12012;
using Intuit.Tax.Canada.T12012.Module;

using Intuit.Tax.Canada.T1.Client;

using Intuit.Tax.Engine.Group;

namespace Intuit.Tax.Canada.T12012.Client
{
    #region T12012Client
    public partial class T12012Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder, IOnlineChanges
    {
        #region CalcInvoice
        /// <summary>
        /// Recomputes the client's invoice cells in place. The order is federal lines, then Quebec
        /// lines, subtotal 320, time charge, senior discount, extra charges, out-of-zone fee, sales
        /// tax, total and balance. Each later step reads cells set by earlier ones, so the steps
        /// cannot be reordered.
        /// </summary>
        public static void CalcInvoice(T12012Client T1Client)
        {
            #region Locals

            // Each entry pairs one number with a form id, and that number indexes both the pricing
            // schedule and the invoice, so line N is billed at pricing cell N. The federal block
            // bills every entry as price times copies in use, and subtotal 320 sums them. No
            // number here also appears in the federal slip table or in lFormInvoice5, so no line
            // enters 320 twice. 508 and 514 both name T1299, so both lines bill the same form
            // count, each at its own price. 527 is billed by the loop and then overwritten by the
            // Saskatchewan check below.
            TFormInvoice[] lFormInvoice = new TFormInvoice[] {
                new TFormInvoice(5,T12012Main.fm2012RC59),
                new TFormInvoice(6,T12012Main.fm2012T1129),
                new TFormInvoice(8,T12012Main.fm2012T1TaxPlanner),
                new TFormInvoice(9,T12012Main.fm2012T1Instalments),
                new TFormInvoice(10,T12012Main.fm2012Schedule1),
                new TFormInvoice(11,T12012Main.fm2012Schedule2),
                new TFormInvoice(19,T12012Main.fm2012Schedule7),
                new TFormInvoice(21,T12012Main.fm2012Schedule9),
                new TFormInvoice(485,T12012Main.fm2012Schedule10),
                new TFormInvoice(23,T12012Main.fm2012Schedule11),
                new TFormInvoice(523,T12012Main.fm2012Schedule13),
                new TFormInvoice(24,T12012Main.fm2012ScheduleA),
                new TFormInvoice(25,T12012Main.fm2012ScheduleB),
                new TFormInvoice(29,T12012Main.fm2012T1161),
                new TFormInvoice(30,T12012Main.fm2012T1A),
                new TFormInvoice(31,T12012Main.fm2012T1ADJ),
                new TFormInvoice(32,T12012Main.fm2012T1DD),
                new TFormInvoice(34,T12012Main.fm2012T1M),
                new TFormInvoice(46,T12012Main.fm2012T183),
                new TFormInvoice(47,T12012Main.fm2012T1223),
                new TFormInvoice(48,T12012Main.fm2012T626),
                new TFormInvoice(49,T12012Main.fm2012T657),
                new TFormInvoice(50,T12012Main.fm2012T691),
                new TFormInvoice(56,T12012Main.fm2012T778),
                new TFormInvoice(57,T12012Main.fm2012T929),
                new TFormInvoice(58,T12012Main.fm2012T936),
                new TFormInvoice(59,T12012Main.fm2012T1013),
                new TFormInvoice(60,T12012Main.fm2012T1139),
                new TFormInvoice(486,T12012Main.fm2012AutoBusiness),
                new TFormInvoice(61,T12012Main.fm2012T2017),
                new TFormInvoice(66,T12012Main.fm2012T2036),
                new TFormInvoice(67,T12012Main.fm2012T2038),
                new TFormInvoice(72,T12012Main.fm2012T2042Inv),
                new TFormInvoice(81,T12012Main.fm2012T2200),
                new TFormInvoice(82,T12012Main.fm2012T2201),
                new TFormInvoice(84,T12012Main.fm2012T2204),
                new TFormInvoice(85,T12012Main.fm2012T2209),
                new TFormInvoice(86,T12012Main.fm2012T2222),
                new TFormInvoice(87,T12012Main.fm2012T5004),
                new TFormInvoice(90,T12012Main.fm2012T5006),
                new TFormInvoice(93,T12012Main.fm2012T1231),
                new TFormInvoice(97,T12012Main.fm2012T1164INV),
                new TFormInvoice(100,T12012Main.fm2012T1ABIL),
                new TFormInvoice(101,T12012Main.fm2012Auto),
                new TFormInvoice(103,T12012Main.fm2012T1ChildTaxBenefit),
                new TFormInvoice(109,T12012Main.fm2012ForeignTaxCredits),
                new TFormInvoice(110,T12012Main.fm2012T1GSTCredit),
                new TFormInvoice(111,T12012Main.fm2012GST370),
                new TFormInvoice(112,T12012Main.fm2012T1ListedPersonalPropertyLosses),
                new TFormInvoice(113,T12012Main.fm2012T1NetCapitalLosses),
                new TFormInvoice(114,T12012Main.fm2012T1NonCapitalLosses),
                new TFormInvoice(117,T12012Main.fm2012T1OtherCredits),
                new TFormInvoice(118,T12012Main.fm2012T1OtherDeductions),
                new TFormInvoice(119,T12012Main.fm2012T1OtherIncome),
                new TFormInvoice(120,T12012Main.fm2012T1SocialBenefitsRepayment),
                new TFormInvoice(121,T12012Main.fm2012T1RegisteredPensionPlanDeduction),
                new TFormInvoice(123,T12012Main.fm2012T1RRSPLimit),
                new TFormInvoice(124,T12012Main.fm2012T1RRSPTransfer),
                new TFormInvoice(125,T12012Main.fm2012SelfEmploy),
                new TFormInvoice(171,T12012Main.fm2012T1206),
                new TFormInvoice(174,T12012Main.fm2012T2203),
                new TFormInvoice(175,T12012Main.fm2012T1212),
                new TFormInvoice(176,T12012Main.fm2012T2205),
                new TFormInvoice(180,T12012Main.fm2012T746),
                new TFormInvoice(182,T12012Main.fm2012T1ResourceActivities),
                new TFormInvoice(183,T12012Main.fm2012T1StudentLoan),
                new TFormInvoice(184,T12012Main.fm2012T1172),
                new TFormInvoice(185,T12012Main.fm2012T1157),
                new TFormInvoice(186,T12012Main.fm2012T1158),
                new TFormInvoice(187,T12012Main.fm2012T1135),
                new TFormInvoice(188,T12012Main.fm2012T1141),
                new TFormInvoice(189,T12012Main.fm2012T1142),
                new TFormInvoice(267,T12012Main.fm2012T1241),
                new TFormInvoice(318,T12012Main.fm2012T1237),
                new TFormInvoice(319,T12012Main.fm2012T1232),
                new TFormInvoice(322,T12012Main.fm2012TP752),
                new TFormInvoice(364,T12012Main.fm2012T1229),
                new TFormInvoice(367,T12012Main.fm2012CPT20),
                new TFormInvoice(368,T12012Main.fm2012T1162A),
                new TFormInvoice(369,T12012Main.fm2012T1221),
                new TFormInvoice(373,T12012Main.fm2012ScheduleC),
                new TFormInvoice(375,T12012Main.fm2012T1132),
                new TFormInvoice(376,T12012Main.fm2012DC905),
                new TFormInvoice(377,T12012Main.fm2012T1198),
                new TFormInvoice(379,T12012Main.fm2012T89),
                new TFormInvoice(384,T12012Main.fm2012T1243),
                new TFormInvoice(385,T12012Main.fm2012T1244),
                new TFormInvoice(387,T12012Main.fm2012T2091),
                new TFormInvoice(388,T12012Main.fm2012T2091WS),
                new TFormInvoice(390,T12012Main.fm2012Rental),
                new TFormInvoice(392,T12012Main.fm2012Bankrupt),
                new TFormInvoice(393,T12012Main.fm2012T1ComparativeTaxSummary),
                new TFormInvoice(394,T12012Main.fm2012ComparativeNRTCSummary),
                new TFormInvoice(403,T12012Main.fm2012T1Summary),
                new TFormInvoice(404,T12012Main.fm2012T1TaxSummary),
                new TFormInvoice(405,T12012Main.fm2012T15YearTaxSummary),
                new TFormInvoice(457,T12012Main.fm2012T1Review),
                new TFormInvoice(468,T12012Main.fm2012ScheduleD),
                new TFormInvoice(476,T12012Main.fm2012T1256),
                new TFormInvoice(477,T12012Main.fm2012T1258),
                new TFormInvoice(480,T12012Main.fm2012T1272),
                new TFormInvoice(202,T12012Main.fm2012T1284),
                new TFormInvoice(203,T12012Main.fm2012T1285),
                new TFormInvoice(266,T12012Main.fm2012T4164),
                new TFormInvoice(490,T12012Main.fm2012Schedule6),
                new TFormInvoice(491,T12012Main.fm2012T1005),
                new TFormInvoice(492,T12012Main.fm2012T1014),
                new TFormInvoice(493,T12012Main.fm2012T10141),
                new TFormInvoice(494,T12012Main.fm2012T1032),
                new TFormInvoice(503,T12012Main.fm2012SplitPension),
                new TFormInvoice(506,T12012Main.fm2012T1297),
                new TFormInvoice(507,T12012Main.fm2012T12561),
                new TFormInvoice(508,T12012Main.fm2012T1299),
                new TFormInvoice(514,T12012Main.fm2012T1299),
                new TFormInvoice(510,T12012Main.fm2012TX19),
                new TFormInvoice(517,T12012Main.fm2012RC267),
                new TFormInvoice(518,T12012Main.fm2012RC268),
                new TFormInvoice(519,T12012Main.fm2012RC269),
                new TFormInvoice(521,T12012Main.fm2012RC310),
                new TFormInvoice(532,T12012Main.fm2012RC359),
                new TFormInvoice(527,T12012Main.fm2012RC360),
                new TFormInvoice(533,T12012Main.fm2012T10142)
            };

            // Slip tables are looked up by group name, and each is billed per used slip at its
            // line's price.
            TSlipInvoice[] lSlipInvoice = new TSlipInvoice[] {
                new TSlipInvoice(36,"T4Table"),
                new TSlipInvoice(37,"T4ATable"),
                new TSlipInvoice(39,"T4APTable"),
                new TSlipInvoice(41,"T4PSTable"),
                new TSlipInvoice(42,"T4RIFTable"),
                new TSlipInvoice(43,"T4RSPTable"),
                new TSlipInvoice(44,"T4ETable"),
                new TSlipInvoice(83,"T2202ATable"),
                new TSlipInvoice(89,"T5013Table"),
                new TSlipInvoice(153,"T4ARCATable"),
                new TSlipInvoice(181,"T101Table")
            };

            // Only the invoice numbers of this table are read: the else branch zeroes them, and
            // subtotal 320 adds them. Every amount is set one by one in the federal block, so the
            // form ids listed here have no effect on billing. A new line set in that block must
            // also be listed here, or it is left out of 320 and not cleared when federal billing
            // is off.
            TFormInvoice[] lFormInvoice5 = new TFormInvoice[] {
                new TFormInvoice(12,T12012Main.fm2012Schedule3),
                new TFormInvoice(14,T12012Main.fm2012Schedule4),
                new TFormInvoice(16,T12012Main.fm2012Schedule5),
                new TFormInvoice(20,T12012Main.fm2012Schedule8),
                new TFormInvoice(26,T12012Main.fm2012BC479),
                new TFormInvoice(27,T12012Main.fm2012BC428),
                new TFormInvoice(28,T12012Main.fm2012YT432),
                new TFormInvoice(35,T12012Main.fm2012T3),
                new TFormInvoice(38,T12012Main.fm2012T4AOAS),
                new TFormInvoice(45,T12012Main.fm2012T5),
                new TFormInvoice(484,T12012Main.fm2012UCCB),
                new TFormInvoice(504,T12012Main.fm2012RC210),
                new TFormInvoice(51,T12012Main.fm2012T776),
                new TFormInvoice(55,T12012Main.fm2012T777),
                new TFormInvoice(68,T12012Main.fm2012T2042),
                new TFormInvoice(73,T12012Main.fm2012T2121),
                new TFormInvoice(77,T12012Main.fm2012T2125),
                new TFormInvoice(88,T12012Main.fm2012T5007),
                new TFormInvoice(92,T12012Main.fm2012T1164),
                new TFormInvoice(98,T12012Main.fm2012T1170),
                new TFormInvoice(104,T12012Main.fm2012T1Dependant),
                new TFormInvoice(106,T12012Main.fm2012T1Donations),
                new TFormInvoice(115,T12012Main.fm2012T1MedicalExpenses),
                new TFormInvoice(122,T12012Main.fm2012T1RRSPDeduction),
                new TFormInvoice(126,T12012Main.fm2012TL2),
                new TFormInvoice(140,T12012Main.fm2012BCS2),
                new TFormInvoice(152,T12012Main.fm2012BCS11),
                new TFormInvoice(170,T12012Main.fm2012Foreign),
                new TFormInvoice(177,T12012Main.fm2012T5008),
                new TFormInvoice(190,T12012Main.fm2012T1SupportPayment),
                new TFormInvoice(370,T12012Main.fm2012T1Resource),
                new TFormInvoice(402,T12012Main.fm2012T1ABChildTaxBenefit),
                new TFormInvoice(524,T12012Main.fm2012ONBEN),
                new TFormInvoice(526,T12012Main.fm2012ONS12)
            };

            // Quebec forms are billed generically in the Quebec block, at price times copies in
            // use.
            TFormInvoice[] lFormInvoice20 = new TFormInvoice[] {
                new TFormInvoice(204,T12012Main.fm2012TP1ScheduleA),
                new TFormInvoice(205,T12012Main.fm2012TP1ScheduleB),
                new TFormInvoice(206,T12012Main.fm2012TP1ScheduleC),
                new TFormInvoice(522,T12012Main.fm2012TP1ScheduleD),
                new TFormInvoice(208,T12012Main.fm2012TP1ScheduleE),
                new TFormInvoice(211,T12012Main.fm2012TP1ScheduleG),
                new TFormInvoice(212,T12012Main.fm2012TP1ScheduleH),
                new TFormInvoice(489,T12012Main.fm2012TP1ScheduleJ),
                new TFormInvoice(215,T12012Main.fm2012TP1ScheduleK),
                new TFormInvoice(478,T12012Main.fm2012TP1ScheduleN),
                new TFormInvoice(482,T12012Main.fm2012TP1SchedO),
                new TFormInvoice(475,T12012Main.fm2012TP1ScheduleP),
                new TFormInvoice(487,T12012Main.fm2012TP1ScheduleR),
                new TFormInvoice(264,T12012Main.fm2012TP931V),
                new TFormInvoice(265,T12012Main.fm2012TP7662V),
                new TFormInvoice(268,T12012Main.fm2012TP643V),
                new TFormInvoice(270,T12012Main.fm2012TP96532),
                new TFormInvoice(272,T12012Main.fm2012TP1OtherDeductions),
                new TFormInvoice(273,T12012Main.fm2012TP1CopyrightIncome),
                new TFormInvoice(274,T12012Main.fm2012TP1RegisteredPensionPlanDeduction),
                new TFormInvoice(275,T12012Main.fm2012TP9353V),
                new TFormInvoice(276,T12012Main.fm2012TP1SupportPayment),
                new TFormInvoice(277,T12012Main.fm2012TP347V),
                new TFormInvoice(278,T12012Main.fm2012TP2321V),
                new TFormInvoice(279,T12012Main.fm2012TP729V),
                new TFormInvoice(280,T12012Main.fm2012TP1ListedPersonalPropertyLosses),
                new TFormInvoice(281,T12012Main.fm2012TP1NonCapitalLosses),
                new TFormInvoice(282,T12012Main.fm2012TP726202V),
                new TFormInvoice(500,T12012Main.fm2012TP72630),
                new TFormInvoice(283,T12012Main.fm2012TP7266V),
                new TFormInvoice(284,T12012Main.fm2012TP7267V),
                new TFormInvoice(285,T12012Main.fm2012TP72621V),
                new TFormInvoice(286,T12012Main.fm2012TP10796),
                new TFormInvoice(287,T12012Main.fm2012TP1MedicalExpenses),
                new TFormInvoice(288,T12012Main.fm2012TP1Donations),
                new TFormInvoice(290,T12012Main.fm2012TP1IncomeTax),
                new TFormInvoice(291,T12012Main.fm2012TP22V),
                new TFormInvoice(293,T12012Main.fm2012TP77642V),
                new TFormInvoice(525,T12012Main.fm2012TP1129),
                new TFormInvoice(294,T12012Main.fm2012TP112964),
                new TFormInvoice(295,T12012Main.fm2012TP1OtherCredits),
                new TFormInvoice(296,T12012Main.fm2012TP752014V),
                new TFormInvoice(297,T12012Main.fm2012TP1QPPContributions),
                new TFormInvoice(298,T12012Main.fm2012TP1RV),
                new TFormInvoice(300,T12012Main.fm2012TP1012AV),
                new TFormInvoice(479,T12012Main.fm2012TP1012BV),
                new TFormInvoice(301,T12012Main.fm2012TP1000TE),
                new TFormInvoice(303,T12012Main.fm2012TP1MR69),
                new TFormInvoice(304,T12012Main.fm2012TPF1W),
                new TFormInvoice(305,T12012Main.fm2012TPF1X),
                new TFormInvoice(306,T12012Main.fm2012TPF1Y),
                new TFormInvoice(307,T12012Main.fm2012TP1026V),
                new TFormInvoice(311,T12012Main.fm2012TP1VD358),
                new TFormInvoice(321,T12012Main.fm2012RL10),
                new TFormInvoice(336,T12012Main.fm2012RL26),
                new TFormInvoice(337,T12012Main.fm2012TP1FarmingINV),
                new TFormInvoice(338,T12012Main.fm2012TP1OtherIncome),
                new TFormInvoice(342,T12012Main.fm2012TP1Auto),
                new TFormInvoice(344,T12012Main.fm2012TP59),
                new TFormInvoice(346,T12012Main.fm2012TP1InvestmentIncome),
                new TFormInvoice(347,T12012Main.fm2012TP78),
                new TFormInvoice(334,T12012Main.fm2012TP784),
                new TFormInvoice(348,T12012Main.fm2012TP1CapitalGainsSummary),
                new TFormInvoice(349,T12012Main.fm2012TP1ForeignTaxCredits),
                new TFormInvoice(350,T12012Main.fm2012TP1ForestProd),
                new TFormInvoice(351,T12012Main.fm2012TP25V),
                new TFormInvoice(352,T12012Main.fm2012TP772),
                new TFormInvoice(516,T12012Main.fm2012TP1029836EC),
                new TFormInvoice(353,T12012Main.fm2012TP1029863),
                new TFormInvoice(502,T12012Main.fm2012TP1029MD5),
                new TFormInvoice(354,T12012Main.fm2012TP10298),
                new TFormInvoice(355,T12012Main.fm2012TP10299),
                new TFormInvoice(356,T12012Main.fm2012LMU3D),
                new TFormInvoice(357,T12012Main.fm2012TP75201),
                new TFormInvoice(358,T12012Main.fm2012TP1TaxPlan),
                new TFormInvoice(481,T12012Main.fm2012TP1ChildAssistance),
                new TFormInvoice(362,T12012Main.fm2012TP1SelfEmploy),
                new TFormInvoice(365,T12012Main.fm2012TP76),
                new TFormInvoice(386,T12012Main.fm2012TP663),
                new TFormInvoice(389,T12012Main.fm2012TP274),
                new TFormInvoice(397,T12012Main.fm2012TP1GSummary),
                new TFormInvoice(399,T12012Main.fm2012TP1TaxSummary),
                new TFormInvoice(400,T12012Main.fm2012TP1ComparativeTaxSummary),
                new TFormInvoice(401,T12012Main.fm2012TP15YearTaxSummary),
                new TFormInvoice(474,T12012Main.fm2012TP35801),
                new TFormInvoice(483,T12012Main.fm2012RL19),
                new TFormInvoice(495,T12012Main.fm2012TP1ScheduleQ),
                new TFormInvoice(509,T12012Main.fm2012TP1SplitPension),
                new TFormInvoice(496,T12012Main.fm2012TP1ScheduleS),
                new TFormInvoice(497,T12012Main.fm2012TP1ScheduleT),
                new TFormInvoice(498,T12012Main.fm2012TP96555),
                new TFormInvoice(499,T12012Main.fm2012TP7761ND),
                new TFormInvoice(505,T12012Main.fm2012TP752006V),
                new TFormInvoice(520,T12012Main.fm2012TP1Review),
                new TFormInvoice(528,T12012Main.fm2012TP1LM53)
            };

            // Quebec slip tables are found by group name, in the same way as the federal slips.
            TSlipInvoice[] lSlipInvoice19 = new TSlipInvoice[] {
                new TSlipInvoice(218,"TP1ForeignTable"),
                new TSlipInvoice(219,"RL1Table"),
                new TSlipInvoice(220,"RL2Table"),
                new TSlipInvoice(221,"RL3Table"),
                new TSlipInvoice(223,"RL5Table"),
                new TSlipInvoice(488,"RL6Table"),
                new TSlipInvoice(224,"RL11Table"),
                new TSlipInvoice(226,"RL15Table"),
                new TSlipInvoice(227,"RL18Table"),
                new TSlipInvoice(229,"RL22Table"),
                new TSlipInvoice(230,"RL25Table"),
                new TSlipInvoice(315,"RL16Table"),
                new TSlipInvoice(363,"RL7Table"),
                new TSlipInvoice(529,"RL29Table")
            };

            // Only the invoice numbers of this table are used, to zero the lines and to add them
            // into the Quebec part of subtotal 320. The amounts are set one by one in the Quebec
            // block. That is why 472 and 473 can both name TP1ScheduleLM: they are billed from
            // ScheduleL and ScheduleM separately.
            TFormInvoice[] lFormInvoice23 = new TFormInvoice[] {
                new TFormInvoice(209,T12012Main.fm2012TP1ScheduleF),
                new TFormInvoice(231,T12012Main.fm2012TP128),
                new TFormInvoice(236,T12012Main.fm2012TP_80),
                new TFormInvoice(250,T12012Main.fm2012TP1Farming),
                new TFormInvoice(257,T12012Main.fm2012TP1FishingActivities),
                new TFormInvoice(269,T12012Main.fm2012TP66V),
                new TFormInvoice(472,T12012Main.fm2012TP1ScheduleLM),
                new TFormInvoice(473,T12012Main.fm2012TP1ScheduleLM),
                new TFormInvoice(530,T12012Main.fm2012RL23)
            };
            #endregion Locals

            // The log entry is written before the read-only check, so it appears even when the
            // method returns without changing anything.
            LogProcedure("procedure CalcInvoice");

            // A read-only client is left as it is, unless the global recalculate-invoice option is
            // checked. With that option on, even read-only clients are recalculated.
            if (!T1Client.GPFormSet.Get_GeneralOptionCheckBox(T12012Module.RecalculateInvoiceKey))
            {
                // The option check comes first, so ReadOnly is only consulted when recalculation
                // is not forced.
                if (T1Client.ReadOnly(-1))
                {
                    // Returning here leaves every invoice cell, totals included, exactly as an
                    // earlier calculation left it.
                    return;
                }
            }

            #region Invoice Format and Amount Settings

            // Byte 6 is written just before it is read on the next line, so lFormalInvoice takes
            // its value from this assignment rather than from stored client data.
            T1Client.Invoice.B[6] = (byte)0;
            // lFormalInvoice gates every formal-invoice branch below. When it is true, cells 381
            // and 382 come from pricing under bytes 7 and 8, federal and Quebec lines are cleared,
            // 320 is zero, the time charge is cleared, 134 sums 381 to 383, and 151 is left out of
            // 155.
            bool lFormalInvoice = T1Client.Invoice.B[6] == 1;


            #region InitArrayDependingOnTaxLevel

            // Cell 1 is refreshed from T1Info cell 7 on every run, so a value typed into it
            // directly does not survive a recalculation.
            T1Client.Invoice[1] = T1Client.T1Info[7];

            // The pricing schedule is indexed by the same numbers as the invoice lines, plus
            // rate-only cells such as 13, 15, 17 and 18 that feed composite lines.
            ISingleGroup lPricingSchedule = T1Client.GPFormSet.PricingSchedule;
            // The global options may be null. The out-of-zone and sales-tax rates below are only
            // read when they are present.
            IGPGlobalOptions lGlobalOptions = ((IGPModule)T1Client.GPFormSet).GlobalOptions;

            // Cells 381 and 382 are the only lines priced in the formal case. Each is controlled
            // by its own byte, and only the value exactly 1 switches it on.
            if (lFormalInvoice)
            {
                if (T1Client.Invoice.B[7] == 1)
                {
                    // The price is copied as is, with no count, so cell 381 is a flat charge.
                    T1Client.Invoice[381] = lPricingSchedule[381];
                }
                else
                {
                    // Any byte value other than 1, such as 0 or 2, zeroes the line.
                    T1Client.Invoice[381] = 0.0M;
                }

                // Byte 8 controls cell 382 in the same way as byte 7 controls 381.
                if (T1Client.Invoice.B[8] == 1)
                {
                    // As with 381, this is a flat copy of the pricing cell.
                    T1Client.Invoice[382] = lPricingSchedule[382];
                }
                else
                {
                    // Zeroing here stops a stale 382 from reaching 134 in the formal sum of 381 to
                    // 383.
                    T1Client.Invoice[382] = 0.0M;
                }
            }
            else
            {
                // In the non-formal case both formal lines are cleared, so they cannot linger if
                // the flag later changes.
                T1Client.Invoice.ClearReals(381, 382);
            }
            #endregion InitArrayDependingOnTaxLevel

            #region  AssignRatesAndFeesForBaseCostAndForms
            // Federal billing needs T1Info.B[2] == 0, Invoice.B[1] non-zero and no formal invoice.
            // Otherwise the else branch zeroes the base fee and every line in the three federal
            // tables, so nothing from an earlier calculation is left in subtotal 320.
            if (T1Client.T1Info.B[2] == 0 && T1Client.Invoice.B[1] != 0 && !lFormalInvoice)
            {
                // T1Info.B[1] chooses between the two federal base fees, pricing 0 and 1.
                if (T1Client.T1Info.B[1] == 0)
                {
                    // Cell 0 is the federal base fee, and it is the starting value of the federal
                    // part of subtotal 320.
                    T1Client.Invoice[0] = lPricingSchedule[0];
                }
                else
                {
                    // Any non-zero value of T1Info.B[1] selects pricing cell 1. Pricing cell 1 is
                    // never an invoice line of its own, only a price copied into cell 0.
                    T1Client.Invoice[0] = lPricingSchedule[1];
                }

                #region AssignRegularForms and AssignSlipTables
                // GetUpperBound(0) is the last index, so the inclusive loop covers every entry in
                // the table. Each line is overwritten, so a form that is no longer used drops to
                // zero rather than keeping an old amount.
                for (int i = 0; i <= lFormInvoice.GetUpperBound(0); i++)
                {
                    // For example, a form priced at 15.00 with two copies in use bills 30.00. A
                    // form not in use bills zero.
                    T1Client.Invoice[lFormInvoice[i].invoiceNumber] = lPricingSchedule[lFormInvoice[i].invoiceNumber] * T1Client.UsedFormCount(lFormInvoice[i].formId);
                }

                // Each slip table is billed by its count of used rows. For example, three used
                // rows in a table priced at 4.00 bill 12.00 on its line.
                for (int i = 0; i <= lSlipInvoice.GetUpperBound(0); i++)
                {
                    // The direct cast requires the named group to be a TExpandingGroup; any other
                    // type throws here. A name with no group gives a null, and that slip line is
                    // then billed at zero.
                    TExpandingGroup ExpandingGroup = (TExpandingGroup)T1Client.GroupByName(lSlipInvoice[i].formId);
                    if (ExpandingGroup != null)
                        T1Client.Invoice[lSlipInvoice[i].invoiceNumber] = lPricingSchedule[lSlipInvoice[i].invoiceNumber] * ExpandingGroup.UsedSlipCount;
                    else
                        T1Client.Invoice[lSlipInvoice[i].invoiceNumber] = 0.0M;
                }
                #endregion AssignRegularForms and AssignSlipTables

                #region AssignForeignTax
                // Schedule 3 charges per form at pricing 12, plus a per-row rate at pricing 13
                // across all listed property tables. For example, one form at 20.00 and three rows
                // at 2.00 gives 26.00. Pricing cell 13 is only a rate and never becomes an invoice
                // line of its own.
                T1Client.Invoice[12] =
                    lPricingSchedule[12] * T1Client.UsedFormCount(T12012Main.fm2012Schedule3) +// "ForeignIncome" (Schedule3)
                    lPricingSchedule[13] * (
                        T1Client.S3QSBCSTable.UsedSlipCount +
                        T1Client.S3QFPTable1.UsedSlipCount + T1Client.S3QFPTable2.UsedSlipCount +
                        T1Client.S3SharesTable.UsedSlipCount +
                        T1Client.S3RealEstateTable.UsedSlipCount +
                        T1Client.S3BondsTable.UsedSlipCount + T1Client.S3MortgageTable.UsedSlipCount +
                        T1Client.S3PersonalPropertyTable.UsedSlipCount + T1Client.S3LPPTable.UsedSlipCount  );
                #endregion AssignForeignTax

                #region AssignInvestmentIncome
                // Schedule 4 works like Schedule 3. A per-form fee at pricing 14 is added to a
                // per-row rate at pricing 15 across the eight listed tables. For example, one form
                // at 10.00 and five rows at 1.00 give 15.00.
                T1Client.Invoice[14] =
                    lPricingSchedule[14] * T1Client.UsedFormCount(T12012Main.fm2012Schedule4) + // "InvestmentIncome"
                    lPricingSchedule[15] * (
                        T1Client.Schedule4TaxableDividendsTable.UsedSlipCount +
                        T1Client.Schedule4InvestmentIncomeTable.UsedSlipCount +
                        T1Client.Schedule4ForeignInvestmentIncomeTable.UsedSlipCount +
                        T1Client.Schedule4PartnershipIncomeTable.UsedSlipCount +
                        T1Client.Schedule4CarryingChargesTable.UsedSlipCount +
                        T1Client.Schedule4DevelopmentExpensesTable.UsedSlipCount +
                        T1Client.Schedule4ResourceExpensesTable.UsedSlipCount +
                        T1Client.Schedule4DepletionAllowanceTable.UsedSlipCount );
                #endregion AssignInvestmentIncome

                #region AssignAddedDependants
                // A dependant row counts in both tallies when both R[5] and R[6] are positive. The
                // flat charge at pricing 17 is added at most once, since Convert.ToByte of a bool
                // gives 0 or 1.
                decimal lAge19to21Count = Decimal.Zero; decimal lAge66Count = Decimal.Zero;

                // Every dependant row is visited, and each is cast to TSingleGroup to read its R
                // cells. A row of another type would make the cast throw.
                for (int i = 0; i < T1Client.Schedule5DependantDetails.GroupCount; i++)
                {
                    // The comparison is strictly greater than zero, so a zero or negative R[5]
                    // leaves the row out of this tally.
                    if (((TSingleGroup)T1Client.Schedule5DependantDetails[i]).R[5] > Decimal.Zero)
                        lAge19to21Count++;
                    if (((TSingleGroup)T1Client.Schedule5DependantDetails[i]).R[6] > Decimal.Zero)
                        lAge66Count++;
                }

                // For example, one Schedule 5 form at 10.00, a positive Schedule5[21] with pricing
                // 17 at 5.00, two 19-to-21 rows at 3.00 and one R[6] row at 4.00 give 10.00 + 5.00
                // + 6.00 + 4.00 = 25.00.
                T1Client.Invoice[16] =
                    lPricingSchedule[16] * T1Client.UsedFormCount(T12012Main.fm2012Schedule5) +
                    lPricingSchedule[17] * System.Convert.ToByte(T1Client.Schedule5[21] > Decimal.Zero) +
                    lPricingSchedule[18] * lAge19to21Count +
                    lPricingSchedule[172] * lAge66Count;
                #endregion AssignAddedDependants

                #region AssignProvTax
                if (T1Client.TP1License && (T1Client.TP1Calc.B[2] > 0))
                {
                    T1Client.Invoice[20] =
                        lPricingSchedule[20] * T1Client.UsedFormCount(T12012Main.fm2012Schedule8Quebec);
                }
                else
                {
                    T1Client.Invoice[20] =
                        lPricingSchedule[20] * T1Client.UsedFormCount(T12012Main.fm2012Schedule8);
                }

                switch ((T1Province)T1Client.T1Info.B[11])
                {
                    case T1Province.BritishColumbia:
                        T1Client.Invoice[26] = lPricingSchedule[26] * T1Client.UsedFormCount(T12012Main.fm2012BC479);
                        break;
                    case T1Province.Manitoba:
                        T1Client.Invoice[26] = lPricingSchedule[26] * T1Client.UsedFormCount(T12012Main.fm2012MB479);
                        break;
                    case T1Province.NorthwestTerritories:
                        T1Client.Invoice[26] = lPricingSchedule[26] * T1Client.UsedFormCount(T12012Main.fm2012NT479);
                        break;
                    case T1Province.Nunavut:
                        T1Client.Invoice[26] = lPricingSchedule[26] * T1Client.UsedFormCount(T12012Main.fm2012NU479);
                        break;
                    case T1Province.Ontario:
                        T1Client.Invoice[26] = lPricingSchedule[26] * T1Client.UsedFormCount(T12012Main.fm2012ON479);
                        break;
                    case T1Province.Saskatchewan:
                        T1Client.Invoice[26] = lPricingSchedule[26] * T1Client.UsedFormCount(T12012Main.fm2012SK479);
                        break;
                    case T1Province.Yukon:
                        T1Client.Invoice[26] = lPricingSchedule[26] * T1Client.UsedFormCount(T12012Main.fm2012YT479);
                        break;
                    default:
                        // Zeroing in the default case stops a stale 479 charge from staying after
                        // the province changes.
                        T1Client.Invoice[26] = 0.0M;
                        break;
                }

                // Ontario bills both 524 and 526. British Columbia bills only 526, from its own
                // Schedule 12. Every other province zeroes both lines.
                if (T1Client.T1Info.B[11] == (byte)T1Province.Ontario)
                {
                    T1Client.Invoice[524] = lPricingSchedule[524] * T1Client.UsedFormCount(T12012Main.fm2012ONBEN);
                    T1Client.Invoice[526] = lPricingSchedule[526] * T1Client.UsedFormCount(T12012Main.fm2012ONS12);
                }
                else if (T1Client.T1Info.B[11] == (byte)T1Province.BritishColumbia)
                {
                        T1Client.Invoice[524] = Decimal.Zero;
                        T1Client.Invoice[526] = lPricingSchedule[526] * T1Client.UsedFormCount(T12012Main.fm2012BCS12);
                }
                else
                {
                    // Both lines are zeroed for any other province, so a stale value cannot reach
                    // 320 through lFormInvoice5.
                    T1Client.Invoice[524] = Decimal.Zero;
                    T1Client.Invoice[526] = Decimal.Zero;
                }

                // 527 is also an entry of lFormInvoice, so the loop above has already billed it.
                // This check overwrites that value, so only Saskatchewan clients keep the RC360
                // charge, and other provinces get zero even with the form in use.
                if (T1Client.T1Info.B[11] == (byte)T1Province.Saskatchewan)
                {
                    // The value computed here is the same as the one the loop gave, so
                    // Saskatchewan sees no change.
                    T1Client.Invoice[527] = lPricingSchedule[527] * T1Client.UsedFormCount(T12012Main.fm2012RC360);
                }
                else
                {
                    // For a client outside Saskatchewan, this overrides the loop and drops the
                    // RC360 charge.
                    T1Client.Invoice[527] = Decimal.Zero;
                }


                switch ((T1Province)T1Client.T1Info.B[11])
                {
                    case T1Province.BritishColumbia:
                        T1Client.Invoice[27] = lPricingSchedule[27] * T1Client.UsedFormCount(T12012Main.fm2012BC428); break;
                    case T1Province.Manitoba:
                        T1Client.Invoice[27] = lPricingSchedule[27] * T1Client.UsedFormCount(T12012Main.fm2012MB428); break;
                    case T1Province.Ontario:
                        T1Client.Invoice[27] = lPricingSchedule[27] * T1Client.UsedFormCount(T12012Main.fm2012ON428); break;
                    case T1Province.NovaScotia:
                        T1Client.Invoice[27] = lPricingSchedule[27] * T1Client.UsedFormCount(T12012Main.fm2012NS428); break;
                    case T1Province.NewBrunswick:
                        T1Client.Invoice[27] = lPricingSchedule[27] * T1Client.UsedFormCount(T12012Main.fm2012NB428); break;
                    case T1Province.Alberta:
                        T1Client.Invoice[27] = lPricingSchedule[27] * T1Client.UsedFormCount(T12012Main.fm2012AB428); break;
                    case T1Province.Saskatchewan:
                        T1Client.Invoice[27] = lPricingSchedule[27] * T1Client.UsedFormCount(T12012Main.fm2012SK428); break;
                    case T1Province.NewfoundlandAndLabrador:
                        T1Client.Invoice[27] = lPricingSchedule[27] * T1Client.UsedFormCount(T12012Main.fm2012NF428); break;
                    case T1Province.Yukon:
                        T1Client.Invoice[27] = lPricingSchedule[27] * T1Client.UsedFormCount(T12012Main.fm2012YT428); break;
                    case T1Province.PrinceEdwardIsland:
                        T1Client.Invoice[27] = lPricingSchedule[27] * T1Client.UsedFormCount(T12012Main.fm2012PE428); break;
                    case T1Province.NorthwestTerritories:
                        T1Client.Invoice[27] = lPricingSchedule[27] * T1Client.UsedFormCount(T12012Main.fm2012NT428); break;
                    case T1Province.Nunavut:
                        T1Client.Invoice[27] = lPricingSchedule[27] * T1Client.UsedFormCount(T12012Main.fm2012NU428); break;
                    default:
                        // Any province value without a case gets zero, so no 428 charge is carried
                        // over.
                        T1Client.Invoice[27] = 0.0M; break;
                }

                if (T1Client.T1Info.B[11] == (byte)T1Province.Yukon)
                {
                    T1Client.Invoice[28] = lPricingSchedule[28] * T1Client.UsedFormCount(T12012Main.fm2012YT432);
                }
                else
                {
                    T1Client.Invoice[28] = Decimal.Zero;
                }

                switch ((T1Province)T1Client.T1Info.B[11])
                {
                    case T1Province.BritishColumbia:
                        T1Client.Invoice[140] = lPricingSchedule[140] * T1Client.UsedFormCount(T12012Main.fm2012BCS2); break;
                    case T1Province.Ontario:
                        T1Client.Invoice[140] = lPricingSchedule[140] * T1Client.UsedFormCount(T12012Main.fm2012ONS2); break;
                    case T1Province.NovaScotia:
                        T1Client.Invoice[140] = lPricingSchedule[140] * T1Client.UsedFormCount(T12012Main.fm2012NSS2); break;
                    case T1Province.Alberta:
                        T1Client.Invoice[140] = lPricingSchedule[140] * T1Client.UsedFormCount(T12012Main.fm2012ABS2); break;
                    case T1Province.Saskatchewan:
                        T1Client.Invoice[140] = lPricingSchedule[140] * T1Client.UsedFormCount(T12012Main.fm2012SKS2); break;
                    case T1Province.NewfoundlandAndLabrador:
                        T1Client.Invoice[140] = lPricingSchedule[140] * T1Client.UsedFormCount(T12012Main.fm2012NFS2); break;
                    case T1Province.NorthwestTerritories:
                        T1Client.Invoice[140] = lPricingSchedule[140] * T1Client.UsedFormCount(T12012Main.fm2012NTS2); break;
                    case T1Province.Nunavut:
                        T1Client.Invoice[140] = lPricingSchedule[140] * T1Client.UsedFormCount(T12012Main.fm2012NUS2); break;
                    case T1Province.PrinceEdwardIsland:
                        T1Client.Invoice[140] = lPricingSchedule[140] * T1Client.UsedFormCount(T12012Main.fm2012PES2); break;
                    case T1Province.NewBrunswick:
                        T1Client.Invoice[140] = lPricingSchedule[140] * T1Client.UsedFormCount(T12012Main.fm2012NBS2); break;
                    case T1Province.Manitoba:
                        T1Client.Invoice[140] = lPricingSchedule[140] * T1Client.UsedFormCount(T12012Main.fm2012MBS2); break;
                    case T1Province.Yukon:
                        T1Client.Invoice[140] = lPricingSchedule[140] * T1Client.UsedFormCount(T12012Main.fm2012YTS2); break;
                    default:
                        T1Client.Invoice[140] = 0.0M; break;
                }

                switch ((T1Province)T1Client.T1Info.B[11])
                {
                    case T1Province.BritishColumbia:
                        T1Client.Invoice[152] = lPricingSchedule[152] * T1Client.UsedFormCount(T12012Main.fm2012BCS11); break;
                    case T1Province.Ontario:
                        T1Client.Invoice[152] = lPricingSchedule[152] * T1Client.UsedFormCount(T12012Main.fm2012ONS11); break;
                    case T1Province.NovaScotia:
                        T1Client.Invoice[152] = lPricingSchedule[152] * T1Client.UsedFormCount(T12012Main.fm2012NSS11); break;
                    case T1Province.Alberta:
                        T1Client.Invoice[152] = lPricingSchedule[152] * T1Client.UsedFormCount(T12012Main.fm2012ABS11); break;
                    case T1Province.Saskatchewan:
                        T1Client.Invoice[152] = lPricingSchedule[152] * T1Client.UsedFormCount(T12012Main.fm2012SKS11); break;
                    case T1Province.NewfoundlandAndLabrador:
                        T1Client.Invoice[152] = lPricingSchedule[152] * T1Client.UsedFormCount(T12012Main.fm2012NFS11); break;
                    case T1Province.NorthwestTerritories:
                        T1Client.Invoice[152] = lPricingSchedule[152] * T1Client.UsedFormCount(T12012Main.fm2012NTS11); break;
                    case T1Province.Nunavut:
                        T1Client.Invoice[152] = lPricingSchedule[152] * T1Client.UsedFormCount(T12012Main.fm2012NUS11); break;
                    case T1Province.PrinceEdwardIsland:
                        T1Client.Invoice[152] = lPricingSchedule[152] * T1Client.UsedFormCount(T12012Main.fm2012PES11); break;
                    case T1Province.NewBrunswick:
                        T1Client.Invoice[152] = lPricingSchedule[152] * T1Client.UsedFormCount(T12012Main.fm2012NBS11); break;
                    case T1Province.Manitoba:
                        T1Client.Invoice[152] = lPricingSchedule[152] * T1Client.UsedFormCount(T12012Main.fm2012MBS11); break;
                    case T1Province.Yukon:
                        T1Client.Invoice[152] = lPricingSchedule[152] * T1Client.UsedFormCount(T12012Main.fm2012YTS11); break;
                    default:
                        T1Client.Invoice[152] = 0.0M; break;
                }
                #endregion AssignProvTax

                #region AssignForms
                // The T3 charge is per entry. UsedSlipEntriesCount is given the listed entry
                // indices, and its count is multiplied by pricing 35, so adding or dropping an
                // index changes what is billed.
                T1Client.Invoice[35] =
                    lPricingSchedule[35] * T1Client.T3Table.UsedSlipEntriesCount(1, 2, 3, 4, 5, 6, 20, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 22, 23, 24, 25, 26, 27, 28, 29, 30, 31);
                // T4A(OAS) is billed flat. Any positive Count(0, 4) charges pricing 38 once, and
                // zero or less charges nothing.
                T1Client.Invoice[38] =
                    lPricingSchedule[38] * (T1Client.T4AOAS.Count(0, 4) > 0.0M ? 1.0M : 0.0M);
                // T5 slips are billed per counted entry over indices 3 to 14 at pricing 45.
                T1Client.Invoice[45] =
                    lPricingSchedule[45] * T1Client.T5Table.UsedSlipEntriesCount(3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14);

                // The UCCB charge applies once, and only when both UCCB[0] and T1[19] are
                // positive. If either is zero, Convert.ToByte(false) gives 0.
                T1Client.Invoice[484] =
                    lPricingSchedule[484] * System.Convert.ToByte(T1Client.UCCB[0] > Decimal.Zero &&
                                                                  T1Client.T1[19] > Decimal.Zero);

                // RC210 is a flat charge of pricing 504 once RC210[0] is positive.
                T1Client.Invoice[504] = lPricingSchedule[504] * System.Convert.ToByte(T1Client.RC210[0] > Decimal.Zero);

                // T776 sums seven parts: form, CCA form, addition and disposition rows, CCA class
                // rows, asset rows, asset list and five-year comparison. For example, one form at
                // 20.00, one CCA form at 5.00 and four addition rows at 1.00 give 29.00.
                T1Client.Invoice[51] =
                     lPricingSchedule[51] * T1Client.UsedFormCount(T12012Main.fm2012T776) +
                    lPricingSchedule[52] * T1Client.UsedFormCount(T12012Main.fm2012T776CCA) +
                    lPricingSchedule[53] * T1Client.UsedSlipCount(T12012Main.fm2012T776,
                    T1Client.T776EquipmentAdditions, T1Client.T776BuildingAdditions,
                    T1Client.T776EquipmentDispositions, T1Client.T776BuildingDispositions) +
                    lPricingSchedule[54] * T1Client.UsedSlipCount(T12012Main.fm2012T776, T1Client.T776CCATable) +
                    lPricingSchedule[410] * T1Client.UsedSlipCount(T12012Main.fm2012T776, T1Client.T776CCAAsset) +
                    lPricingSchedule[411] * T1Client.UsedFormCount(T12012Main.fm2012T776AssetList) +
                    lPricingSchedule[412] * T1Client.UsedFormCount(T12012Main.fm2012T776Comparative5Year);

                // T777 adds a per-form fee, a flat pricing 179 charge when T777[49] is positive,
                // and the details and other forms at pricing 432 and 467.
                T1Client.Invoice[55] =
                    lPricingSchedule[55] * T1Client.UsedFormCount(T12012Main.fm2012T777) +
                    lPricingSchedule[179] * System.Convert.ToByte(T1Client.T777[49] > Decimal.Zero) +
                    lPricingSchedule[432] * T1Client.UsedFormCount(T12012Main.fm2012T777Details) +
                    lPricingSchedule[467] * T1Client.UsedFormCount(T12012Main.fm2012T777Other);

                // T1164 follows the T776 pattern with CCS, asset and comparison forms added. Its
                // CalcInvoice_BUOHCount term is called with 14, while the T2042, T2121 and T2125
                // lines pass 41.
                T1Client.Invoice[92] =
                    lPricingSchedule[92] * T1Client.UsedFormCount(T12012Main.fm2012T1164) +
                    lPricingSchedule[94] * T1Client.UsedFormCount(T12012Main.fm2012T1164CCA) +
                    lPricingSchedule[95] * T1Client.UsedSlipCount(T12012Main.fm2012T1164,
                    T1Client.T1164EquipmentAdditions, T1Client.T1164BuildingAdditions,
                    T1Client.T1164EquipmentDispositions, T1Client.T1164BuildingDispositions) +
                    lPricingSchedule[96] * T1Client.UsedSlipCount(T12012Main.fm2012T1164, T1Client.T1164CCATable) +
                    lPricingSchedule[169] * CalcInvoice_BUOHCount(T1Client.T1164Client, 14) +
                    lPricingSchedule[413] * T1Client.UsedFormCount(T12012Main.fm2012T1164CCS) +
                    lPricingSchedule[414] * T1Client.UsedSlipCount(T12012Main.fm2012T1164, T1Client.T1164CCAAsset) +
                    lPricingSchedule[415] * T1Client.UsedFormCount(T12012Main.fm2012T1164AssetList) +
                    lPricingSchedule[416] * T1Client.UsedFormCount(T12012Main.fm2012T1164Comparative5Year);

                // T1170 bills the form plus shares and bonds rows at the one rate in pricing 99.
                T1Client.Invoice[98] =
                    lPricingSchedule[98] * T1Client.UsedFormCount(T12012Main.fm2012T1170) +
                    lPricingSchedule[99] * (T1Client.T1170SharesTable.UsedSlipCount + T1Client.T1170BondsTable.UsedSlipCount);

                // T2042 mirrors the T1164 structure, with its own pricing cells 68 to 71, 167 and
                // 419 to 422.
                T1Client.Invoice[68] =
                    lPricingSchedule[68] * T1Client.UsedFormCount(T12012Main.fm2012T2042) +
                    lPricingSchedule[69] * T1Client.UsedFormCount(T12012Main.fm2012T2042CCA) +
                    lPricingSchedule[70] * T1Client.UsedSlipCount(T12012Main.fm2012T2042,
                    T1Client.T2042EquipmentAdditions, T1Client.T2042BuildingAdditions,
                    T1Client.T2042EquipmentDispositions, T1Client.T2042BuildingDispositions) +
                    lPricingSchedule[71] * T1Client.UsedSlipCount(T12012Main.fm2012T2042, T1Client.T2042CCATable) +
                    lPricingSchedule[167] * CalcInvoice_BUOHCount(T1Client.T2042Client, 41) +
                    lPricingSchedule[419] * T1Client.UsedFormCount(T12012Main.fm2012T2042CCS) +
                    lPricingSchedule[420] * T1Client.UsedSlipCount(T12012Main.fm2012T2042, T1Client.T2042CCAAsset) +
                    lPricingSchedule[421] * T1Client.UsedFormCount(T12012Main.fm2012T2042AssetList) +
                    lPricingSchedule[422] * T1Client.UsedFormCount(T12012Main.fm2012T2042Comparative5Year);

                // T2121 mirrors the same structure, with pricing cells 73 to 76, 166 and 423 to
                // 426.
                T1Client.Invoice[73] =
                    lPricingSchedule[73] * T1Client.UsedFormCount(T12012Main.fm2012T2121) +
                    lPricingSchedule[74] * T1Client.UsedFormCount(T12012Main.fm2012T2121CCA) +
                    lPricingSchedule[75] * T1Client.UsedSlipCount(T12012Main.fm2012T2121,
                    T1Client.T2121EquipmentAdditions, T1Client.T2121BuildingAdditions,
                    T1Client.T2121EquipmentDispositions, T1Client.T2121BuildingDispositions) +
                    lPricingSchedule[76] * T1Client.UsedSlipCount(T12012Main.fm2012T2121, T1Client.T2121CCATable) +
                    lPricingSchedule[166] * CalcInvoice_BUOHCount(T1Client.T2121Client, 41) +
                    lPricingSchedule[423] * T1Client.UsedFormCount(T12012Main.fm2012T2121CCS) +
                    lPricingSchedule[424] * T1Client.UsedSlipCount(T12012Main.fm2012T2121, T1Client.T2121CCAAsset) +
                    lPricingSchedule[425] * T1Client.UsedFormCount(T12012Main.fm2012T2121AssetList) +
                    lPricingSchedule[426] * T1Client.UsedFormCount(T12012Main.fm2012T2121Comparative5Year);

                // T2125 mirrors the same structure, with pricing cells 77 to 80, 165 and 427 to
                // 430.
                T1Client.Invoice[77] =
                    lPricingSchedule[77] * T1Client.UsedFormCount(T12012Main.fm2012T2125) +
                    lPricingSchedule[78] * T1Client.UsedFormCount(T12012Main.fm2012T2125CCA) +
                    lPricingSchedule[79] * T1Client.UsedSlipCount(T12012Main.fm2012T2125,
                    T1Client.T2125EquipmentAdditions, T1Client.T2125BuildingAdditions,
                    T1Client.T2125EquipmentDispositions, T1Client.T2125BuildingDispositions) +
                    lPricingSchedule[80] * T1Client.UsedSlipCount(T12012Main.fm2012T2125, T1Client.T2125CCATable) +
                    lPricingSchedule[165] * CalcInvoice_BUOHCount(T1Client.T2125Client, 41) +
                    lPricingSchedule[427] * T1Client.UsedFormCount(T12012Main.fm2012T2125CCS) +
                    lPricingSchedule[428] * T1Client.UsedSlipCount(T12012Main.fm2012T2125, T1Client.T2125CCAAsset) +
                    lPricingSchedule[429] * T1Client.UsedFormCount(T12012Main.fm2012T2125AssetList) +
                    lPricingSchedule[430] * T1Client.UsedFormCount(T12012Main.fm2012T2125Comparative5Year);

                // T5007 is billed per entry counted over indices 0 and 1.
                T1Client.Invoice[88] = lPricingSchedule[88] * T1Client.T5007Table.UsedSlipEntriesCount(0, 1);
                // T5008 is billed per entry counted over indices 3 to 7.
                T1Client.Invoice[177] = lPricingSchedule[177] * T1Client.T5008Table.UsedSlipEntriesCount(3, 4, 5, 6, 7);
                // All eight provincial child-benefit forms share the single price in pricing 402
                // and are added into one line. For example, one AB form and one BC form at 5.00
                // give 10.00.
                T1Client.Invoice[402] = lPricingSchedule[402] * T1Client.UsedFormCount(T12012Main.fm2012T1ABChildTaxBenefit) +
                                                                      lPricingSchedule[402] * T1Client.UsedFormCount(T12012Main.fm2012T1BCChildTaxBenefit) +
                                                                      lPricingSchedule[402] * T1Client.UsedFormCount(T12012Main.fm2012T1NSChildTaxBenefit) +
                                                                      lPricingSchedule[402] * T1Client.UsedFormCount(T12012Main.fm2012T1NBChildTaxBenefit) +
                                                                      lPricingSchedule[402] * T1Client.UsedFormCount(T12012Main.fm2012T1NWTChildTaxBenefit) +
                                                                      lPricingSchedule[402] * T1Client.UsedFormCount(T12012Main.fm2012T1YTChildTaxBenefit) +
                                                                      lPricingSchedule[402] * T1Client.UsedFormCount(T12012Main.fm2012T1NFChildTaxBenefit) +
                                                                      lPricingSchedule[402] * T1Client.UsedFormCount(T12012Main.fm2012T1NUChildTaxBenefit);

                // Dependant rows are priced by CountSlips(1). Disability-transfer and tuition rows
                // are priced together by CountSlips(2) at pricing 105.
                T1Client.Invoice[104] = lPricingSchedule[104] * T1Client.T1DependantTable.CountSlips(1) +
                    lPricingSchedule[105] * (T1Client.T1DisabilityTransferTable.CountSlips(2) + T1Client.T1TuitionEducationTable.CountSlips(2));
                // Donations bill the form plus each entry counted at index 0, at pricing 107.
                T1Client.Invoice[106] =
                    lPricingSchedule[106] * T1Client.UsedFormCount(T12012Main.fm2012T1Donations) +
                    lPricingSchedule[107] * T1Client.T1DonationsTable.UsedSlipEntriesCount(0);

                // Foreign income is billed per entry counted over indices 2 to 8.
                T1Client.Invoice[170] = lPricingSchedule[170] * T1Client.ForeignTable.UsedSlipEntriesCount(2, 3, 4, 5, 6, 7, 8);

                // With a spouse, each medical table is counted only while its flag in
                // T1MedicalExpenses is 0, so a set flag leaves those rows unbilled on this return.
                // With no spouse, all four tables always count. For example, 3 dependant rows and
                // 2 first-other rows at 1.50 each add 7.50 to the form fee.
                decimal lMedicalCount = 0;
                // With a spouse, the dependants table is counted only while flag B[0] is 0. The
                // other three tables then add their rows under flags B[1] to B[3].
                if (T1Client.Spouse != null)
                {
                    if (T1Client.T1MedicalExpenses.B[0] == 0)
                        lMedicalCount = T1Client.T1MedicalTableDependants.UsedSlipCount;
                    else
                        lMedicalCount = Decimal.Zero;

                    if (T1Client.T1MedicalExpenses.B[1] == 0)
                    {
                        lMedicalCount += T1Client.T1MedicalTableOtherDependant1st.UsedSlipCount;
                    }
                    if (T1Client.T1MedicalExpenses.B[2] == 0)
                    {
                        lMedicalCount += T1Client.T1MedicalTableOtherDependant2nd.UsedSlipCount;
                    }
                    if (T1Client.T1MedicalExpenses.B[3] == 0)
                    {
                        lMedicalCount += T1Client.T1MedicalTableOtherDependant3rd.UsedSlipCount;
                    }
                }
                else
                {
                    // With no spouse, the flags are not read at all.
                    lMedicalCount = (T1Client.T1MedicalTableDependants.UsedSlipCount + T1Client.T1MedicalTableOtherDependant1st.UsedSlipCount +
                                T1Client.T1MedicalTableOtherDependant2nd.UsedSlipCount + T1Client.T1MedicalTableOtherDependant3rd.UsedSlipCount);
                }
                // Whichever branch produced the count, it is billed at the single per-row rate in
                // pricing 116 on top of the per-form fee.
                T1Client.Invoice[115] = lPricingSchedule[115] * T1Client.UsedFormCount(T12012Main.fm2012T1MedicalExpenses) +
                    lPricingSchedule[116] * lMedicalCount;

                // The resource line adds the form, CCA form, CCA class rows, CCS form, asset rows
                // and asset list, each at its own pricing cell.
                T1Client.Invoice[370] =
                    lPricingSchedule[370] * T1Client.UsedFormCount(T12012Main.fm2012T1Resource) +
                    lPricingSchedule[435] * T1Client.UsedFormCount(T12012Main.fm2012T1ResourceCCA) +
                    lPricingSchedule[437] * T1Client.T1ResourceCCAClass.UsedSlipCount +
                    lPricingSchedule[438] * T1Client.UsedFormCount(T12012Main.fm2012T1ResourceCCS) +
                    lPricingSchedule[433] * T1Client.T1ResourceCCAAsset.UsedSlipCount +
                    lPricingSchedule[434] * T1Client.UsedFormCount(T12012Main.fm2012ResourceAssetList);

                // The two RRSP add-ons at pricing 178 and 431 are flat. Each is charged once when
                // its NCCount is positive, however large that count is.
                T1Client.Invoice[122] = lPricingSchedule[122] * T1Client.UsedFormCount(T12012Main.fm2012T1RRSPDeduction) +
                    lPricingSchedule[178] * System.Convert.ToByte(T1Client.T1RRSPDeduction.NCCount(55, 69, 70) > Decimal.Zero) +
                    lPricingSchedule[431] * System.Convert.ToByte(T1Client.T1RRSPDeduction.NCCount(71, 69, 70) > Decimal.Zero) +
                    lPricingSchedule[154] * T1Client.T1RRSPContributionTable.UsedSlipCount;

                // Support payments bill the form plus rows from both support tables at the one
                // rate in pricing 361.
                T1Client.Invoice[190] = lPricingSchedule[190] * T1Client.UsedFormCount(T12012Main.fm2012T1SupportPayment) +
                    lPricingSchedule[361] * (T1Client.SupportTable1.UsedSlipCount + T1Client.SupportTable2.UsedSlipCount);

                // The 'as' cast gives null if TL2Table is not a TMultiForm, and the UsedSlipCount
                // call would then throw.
                T1Client.Invoice[126] = lPricingSchedule[126] * T1Client.UsedFormCount(T12012Main.fm2012TL2) +
                    lPricingSchedule[127] * ((T1Client.TL2Table as TMultiForm).UsedSlipCount());
                #endregion AssignForms
            }
            else
            {
                // Cell 0 is cleared so the federal base fee cannot reach 320 in a later state
                // where billing is turned back on.
                T1Client.Invoice.ClearReals(0);

                // The three loops zero every line that the federal part of 320 sums, so a disabled
                // federal block leaves no amounts behind.
                for (int i = 0; i <= lFormInvoice.GetUpperBound(0); i++)
                {
                    T1Client.Invoice[lFormInvoice[i].invoiceNumber] = 0.0M;
                }

                for (int i = 0; i <= lSlipInvoice.GetUpperBound(0); i++)
                {
                    T1Client.Invoice[lSlipInvoice[i].invoiceNumber] = 0.0M;
                }


                // Only the invoice numbers of lFormInvoice5 are used here, as they are in the sum.
                for (int i = 0; i <= lFormInvoice5.GetUpperBound(0); i++)
                {
                    T1Client.Invoice[lFormInvoice5[i].invoiceNumber] = 0.0M;
                }

                // Cells 2, 3 and 4 are cleared only in this branch, and nothing in this method
                // sets them.
                T1Client.Invoice.ClearReals(2, 3, 4);
            }
            #endregion AssignRatesAndFeesForBaseCostAndForms


            // Without a TP1 licence, this block is skipped and the Quebec cells keep whatever they
            // held. They still stay out of 320, because the Quebec sum below also needs the
            // licence.
            if (T1Client.TP1License)
            {
                // Quebec lines are cleared unless the Quebec return is calculated and Invoice.B[1]
                // is exactly 1. The federal lines above only need B[1] to be non-zero, so any
                // other non-zero value bills the federal lines with no Quebec ones.
                if ((T1Client.TP1Calc.B[2] == 0) || (T1Client.Invoice.B[1] != 1) || (lFormalInvoice))
                {
                    // Cell 200 is the Quebec base fee, and 201 is cleared along with it.
                    T1Client.Invoice.ClearReals(200, 201);

                    // These loops zero every line that the Quebec sum reads, including the
                    // one-by-one lines of lFormInvoice23.
                    for (int i = 0; i <= lFormInvoice20.GetUpperBound(0); i++)
                    {
                        T1Client.Invoice[lFormInvoice20[i].invoiceNumber] = 0.0M;
                    }

                    for (int i = 0; i <= lSlipInvoice19.GetUpperBound(0); i++)
                    {
                        T1Client.Invoice[lSlipInvoice19[i].invoiceNumber] = 0.0M;
                    }

                    for (int i = 0; i <= lFormInvoice23.GetUpperBound(0); i++)
                    {
                        T1Client.Invoice[lFormInvoice23[i].invoiceNumber] = 0.0M;
                    }
                }
                else
                {
                    // T1Info.B[27] chooses between the two Quebec base fees, pricing 200 and 201.
                    if (T1Client.T1Info.B[27] == 0)
                        T1Client.Invoice[200] = lPricingSchedule[200];
                    else
                        T1Client.Invoice[200] = lPricingSchedule[201];

                    // This works like the federal form loop: each Quebec line is price times
                    // copies in use, and it is overwritten on every run.
                    for (int i = 0; i <= lFormInvoice20.GetUpperBound(0); i++)
                    {
                        T1Client.Invoice[lFormInvoice20[i].invoiceNumber] = lPricingSchedule[lFormInvoice20[i].invoiceNumber] *
                            T1Client.UsedFormCount(lFormInvoice20[i].formId);
                    }

                    for (int i = 0; i <= lSlipInvoice19.GetUpperBound(0); i++)
                    {
                        // The direct cast throws if a named group is not a TExpandingGroup. A
                        // missing group gives null and a zero line.
                        TExpandingGroup lExpandingGroup = (TExpandingGroup)T1Client.GroupByName(lSlipInvoice19[i].formId);
                        if (lExpandingGroup != null)
                            T1Client.Invoice[lSlipInvoice19[i].invoiceNumber] = lPricingSchedule[lSlipInvoice19[i].invoiceNumber] * lExpandingGroup.UsedSlipCount;
                        else
                            T1Client.Invoice[lSlipInvoice19[i].invoiceNumber] = 0.0M;
                    }


                    // TP128 sums the form, CCA form, CCA table rows, TP1086V, asset list and
                    // five-year comparison, each at its own pricing cell.
                    T1Client.Invoice[231] =
                        lPricingSchedule[231] * T1Client.UsedFormCount(T12012Main.fm2012TP128) +
                        lPricingSchedule[232] * T1Client.UsedFormCount(T12012Main.fm2012TP128CCA) +
                        lPricingSchedule[234] * T1Client.UsedSlipCount(T12012Main.fm2012TP128, T1Client.TP128CCATable) +
                        lPricingSchedule[235] * T1Client.UsedFormCount(T12012Main.fm2012TP1086V) +
                        lPricingSchedule[439] * T1Client.UsedFormCount(T12012Main.fm2012TP128AssetList) +
                        lPricingSchedule[440] * T1Client.UsedFormCount(T12012Main.fm2012TP128Comparative5Year);

                    // TP_80 sums nine parts. These include CCA rows and auto rows counted through
                    // UsedSlipCount, plus the 801 and 801086 forms.
                    T1Client.Invoice[236] =
                        lPricingSchedule[236] * T1Client.UsedFormCount(T12012Main.fm2012TP_80) +
                        lPricingSchedule[237] * T1Client.UsedFormCount(T12012Main.fm2012TP_80CCA) +
                        lPricingSchedule[239] * T1Client.UsedSlipCount(T12012Main.fm2012TP_80, T1Client.TP_80CCA) +
                        lPricingSchedule[240] * T1Client.UsedSlipCount(T12012Main.fm2012TP_80, T1Client.TP_80Auto) +
                        lPricingSchedule[241] * T1Client.UsedFormCount(T12012Main.fm2012TP_801) +
                        lPricingSchedule[309] * T1Client.UsedFormCount(T12012Main.fm2012TP_801086) +
                        lPricingSchedule[445] * T1Client.UsedFormCount(T12012Main.fm2012TP_80CCS) +
                        lPricingSchedule[446] * T1Client.UsedFormCount(T12012Main.fm2012TP_80AssetList) +
                        lPricingSchedule[447] * T1Client.UsedFormCount(T12012Main.fm2012TP_80Comparative5Year);

                    // The farming line follows the same pattern, with asset additions and
                    // dispositions, CCA rows, auto rows and the 801 and 1086V forms.
                    T1Client.Invoice[250] =
                        lPricingSchedule[250] * T1Client.UsedFormCount(T12012Main.fm2012TP1Farming) +
                        lPricingSchedule[251] * T1Client.UsedFormCount(T12012Main.fm2012TP1FarmingCCA) +
                        lPricingSchedule[252] * T1Client.UsedSlipCount(T12012Main.fm2012TP1Farming,
                        T1Client.TP1FarmingEquipmentAdditions, T1Client.TP1FarmingBuildingAdditions,
                        T1Client.TP1FarmingEquipmentDispositions, T1Client.TP1FarmingBuildingDispositions) +
                        lPricingSchedule[253] * T1Client.UsedSlipCount(T12012Main.fm2012TP1Farming, T1Client.TP1FarmingCCATable) +
                        lPricingSchedule[254] * T1Client.UsedSlipCount(T12012Main.fm2012TP1Farming, T1Client.TP1FarmingAuto) +
                        lPricingSchedule[255] * T1Client.UsedFormCount(T12012Main.fm2012TP801Farming) +
                        lPricingSchedule[316] * T1Client.UsedFormCount(T12012Main.fm2012TP1Farm1086V) +
                        lPricingSchedule[454] * T1Client.UsedFormCount(T12012Main.fm2012TP1FarmingCCS) +
                        lPricingSchedule[455] * T1Client.UsedFormCount(T12012Main.fm2012TP1FarmingAssetList) +
                        lPricingSchedule[456] * T1Client.UsedFormCount(T12012Main.fm2012TP1FarmingComparative5Year);

                    // The fishing line repeats the farming structure, with pricing cells 257 to
                    // 262, 317 and 451 to 453.
                    T1Client.Invoice[257] =
                        lPricingSchedule[257] * T1Client.UsedFormCount(T12012Main.fm2012TP1FishingActivities) +
                        lPricingSchedule[258] * T1Client.UsedFormCount(T12012Main.fm2012TP1FishingCCA) +
                        lPricingSchedule[259] * T1Client.UsedSlipCount(T12012Main.fm2012TP1FishingActivities,
                        T1Client.TP1FishingEquipmentAdditions, T1Client.TP1FishingBuildingAdditions,
                        T1Client.TP1FishingEquipmentDispositions, T1Client.TP1FishingBuildingDispositions) +
                        lPricingSchedule[260] * T1Client.UsedSlipCount(T12012Main.fm2012TP1FishingActivities, T1Client.TP1FishingCCATable) +
                        lPricingSchedule[261] * T1Client.UsedSlipCount(T12012Main.fm2012TP1FishingActivities, T1Client.TP1FishingAuto) +
                        lPricingSchedule[262] * T1Client.UsedFormCount(T12012Main.fm2012TP801Fishing) +
                        lPricingSchedule[317] * T1Client.UsedFormCount(T12012Main.fm2012TP1Fish1086V) +
                        lPricingSchedule[451] * T1Client.UsedFormCount(T12012Main.fm2012TP1FishingCCS) +
                        lPricingSchedule[452] * T1Client.UsedFormCount(T12012Main.fm2012TP1FishingAssetList) +
                        lPricingSchedule[453] * T1Client.UsedFormCount(T12012Main.fm2012TP1FishingComparative5Year);

                    // TP66V bills the form plus slips counted through TP66Table. The direct cast
                    // throws if that table is not a TMultiForm.
                    T1Client.Invoice[269] =
                        lPricingSchedule[269] * T1Client.UsedFormCount(T12012Main.fm2012TP66V) +
                        lPricingSchedule[271] * ((TMultiForm)T1Client.TP66Table).UsedSlipCount();


                    // Schedules F, L and M carry a flat fee, charged once. They need TP1Calc.B[2]
                    // to be above 1, not merely non-zero, as well as their own first byte set.
                    if (T1Client.TP1Calc.PeekB(2) > 1 && T1Client.TP1ScheduleF.PeekB(0) > 0)
                    {
                        // Multiplying by 1.0M makes this the flat price in pricing 209, charged
                        // once no matter how many copies exist.
                        T1Client.Invoice[209] = lPricingSchedule[209] * 1.0M;
                    }
                    else
                    {
                        // Zeroing keeps a stale Schedule F fee out of the Quebec sum.
                        T1Client.Invoice[209] = 0.0M;
                    }

                    if (T1Client.TP1Calc.PeekB(2) > 1 && T1Client.TP1ScheduleL.PeekB(0) > 0)
                    {
                        T1Client.Invoice[472] = lPricingSchedule[472] * 1.0M;
                    }
                    else
                    {
                        T1Client.Invoice[472] = 0.0M;
                    }

                    if (T1Client.TP1Calc.PeekB(2) > 1 && T1Client.TP1ScheduleM.PeekB(0) > 0)
                    {
                        T1Client.Invoice[473] = lPricingSchedule[473] * 1.0M;
                    }
                    else
                    {
                        T1Client.Invoice[473] = 0.0M;
                    }

                    // RL23 bills the form at pricing 530 plus each used RL23 row at the rate in
                    // pricing 531.
                    T1Client.Invoice[530] =
                                lPricingSchedule[530] * T1Client.UsedFormCount(T12012Main.fm2012RL23) +
                                lPricingSchedule[531] * T1Client.RL23Table.UsedSlipCount;


                }
            }

            #region AssignSubTotal320
            // The Quebec part is summed whenever the Quebec return is calculated. The lines it
            // reads were already zeroed above when Invoice.B[1] is not 1, so in that case they add
            // nothing.
            decimal lSumQue;
            if (T1Client.TP1License && (T1Client.TP1Calc.B[2] > 0) && !lFormalInvoice)
            {
                // The Quebec part starts from base fee 200, and the three Quebec tables are added
                // to it. Cell 201 is never summed.
                lSumQue = T1Client.Invoice[200];

                // All three loops read lines already set or zeroed above, so the sum never mixes
                // in stale amounts unless the licence or calculation flags changed between the two
                // steps.
                for (int i = 0; i <= lFormInvoice20.GetUpperBound(0); i++)
                {
                    lSumQue += T1Client.Invoice[lFormInvoice20[i].invoiceNumber];
                }

                for (int i = 0; i <= lSlipInvoice19.GetUpperBound(0); i++)
                {
                    lSumQue += T1Client.Invoice[lSlipInvoice19[i].invoiceNumber];
                }

                for (int i = 0; i <= lFormInvoice23.GetUpperBound(0); i++)
                {
                    lSumQue += T1Client.Invoice[lFormInvoice23[i].invoiceNumber];
                }
            }
            else
            {
                // With no licence, no Quebec calculation, or a formal invoice, the Quebec part
                // adds nothing to 320.
                lSumQue = Decimal.Zero;
            }

            // Only lines whose invoice numbers appear in one of the six tables enter subtotal 320.
            // A line set outside them is not added in. When federal billing is off (Invoice.B[1]
            // == 0), the subtotal is the Quebec part alone.
            if (lFormalInvoice)
            {
                // In the formal case 320 is zero, and 134 is built from 381 to 383 instead.
                T1Client.Invoice[320] = Decimal.Zero;
            }
            else if (T1Client.Invoice.B[1] != 0)
            {
                // The federal part starts from base fee 0, then adds the lines of the three
                // federal tables.
                decimal lSum320 = T1Client.Invoice[0];

                for (int i = 0; i <= lFormInvoice.GetUpperBound(0); i++)
                {
                    lSum320 += T1Client.Invoice[lFormInvoice[i].invoiceNumber];
                }

                for (int i = 0; i <= lSlipInvoice.GetUpperBound(0); i++)
                {
                    lSum320 += T1Client.Invoice[lSlipInvoice[i].invoiceNumber];
                }


                for (int i = 0; i <= lFormInvoice5.GetUpperBound(0); i++)
                {
                    lSum320 += T1Client.Invoice[lFormInvoice5[i].invoiceNumber];
                }

                // For example, a federal part of 180.00 and a Quebec part of 70.00 give 320 =
                // 250.00.
                T1Client.Invoice[320] = lSumQue + lSum320;
            }
            else
            {
                // Quebec billing needs Invoice.B[1] equal to 1. So when B[1] is 0, lSumQue is the
                // Quebec lines zeroed earlier, and 320 comes out zero.
                T1Client.Invoice[320] = lSumQue;
            }
            #endregion AssignSubTotal320

            // The time charge applies only when Invoice.B[2] is non-zero. Otherwise cells 129 to
            // 131 are cleared, so no old charge reaches 134.
            if (T1Client.Invoice.B[2] != 0 && !lFormalInvoice)
            {
                // EditTime is divided by 900 and then by 4. For example, 3600 gives 4 and then 1.0
                // in cell 129.
                T1Client.Invoice[129] = System.Convert.ToDecimal(T1Client.EditTime / 900) / 4;
                // The hourly rate is copied from pricing 130 on each run.
                T1Client.Invoice[130] = lPricingSchedule[130];
                // For example, 1.0 at a rate of 60.00 gives 60.00, rounded to cents by CDollar.
                T1Client.Invoice[131] = MathUtil.CDollar(T1Client.Invoice[129] * T1Client.Invoice[130]);

            }
            else
            {
                T1Client.Invoice.ClearReals(129, 130, 131);
            }

            if (lFormalInvoice)
            {
                T1Client.Invoice[134] = T1Client.Invoice.Sum(381, 383);
            }
            else
            {
                // For example, 320 = 250.00 with no time charge gives 134 = 250.00.
                T1Client.Invoice[134] = T1Client.Invoice[320] + T1Client.Invoice[131];
            }

            // Pricing cell 131 is an age threshold here, while invoice cell 131 is the time
            // charge. The age is worked out from today's date, so the same client can cross the
            // threshold between two runs.
            if (MathUtil.FindAge(DateTime.Today, T1Client.T1Info[3], 21) > lPricingSchedule[131])
            {
                // Pricing 132 holds the discount percentage, which is stored in 136 and applied on
                // the next lines.
                T1Client.Invoice[136] = lPricingSchedule[132];
            }
            else
            {
                // At or below the threshold, the rate is zero, so 137 becomes zero and 138 equals
                // 134.
                T1Client.Invoice[136] = 0.0M;
            }
            // The discount is rounded to cents with CDollar. For example, 134 = 250.00 at 10
            // percent gives 25.00, and 138 is 250.00 less 25.00, passed through CFindPos.
            T1Client.Invoice[137] = MathUtil.CDollar(T1Client.Invoice[134] * T1Client.Invoice[136] / 100.0M);
            T1Client.Invoice[138] = MathUtil.CFindPos(T1Client.Invoice[134] - T1Client.Invoice[137]);

            // Cell 151 is written from Sum(141, 150) on every run, so it follows those cells and
            // any value set in 151 directly is overwritten.
            T1Client.Invoice[151] = T1Client.Invoice.Sum(141, 150);

            if (lFormalInvoice)
            {
                // In the formal case, the extras in 151 are not added to 155.
                T1Client.Invoice[155] = T1Client.Invoice[138];
            }
            else
            {
                // The extra charges in 151 are added after the senior discount, so the discount
                // never reduces them. The out-of-zone fee and sales tax below are then worked on
                // 155, which does include them.
                T1Client.Invoice[155] = T1Client.Invoice[138] + T1Client.Invoice[151];
            }

            // When the options are null, 156 and 158 keep their earlier values, and 157 and 159
            // below are still worked from them.
            if (lGlobalOptions != null)
            {
                // Both rates are read as percentages; the lines below divide them by 100.
                T1Client.Invoice[156] = lGlobalOptions.Option((OGlobalOptions)DefGPOMSCOutZoneFeeRate).AsCurrency;
                T1Client.Invoice[158] = lGlobalOptions.Option((OGlobalOptions)DefGPOMSCGSTRate).AsCurrency;
            }

            // For example, 155 = 300.00 at 5 percent gives an out-of-zone fee of 15.00.
            T1Client.Invoice[157] = MathUtil.CDollar(T1Client.Invoice[155] * T1Client.Invoice[156] / 100.0M);

            // When this option is set, sales tax is charged on the out-of-zone fee as well. For
            // example, (300.00 + 15.00) at 13 percent gives 40.95, against 39.00 without it.
            if (lGlobalOptions != null && lGlobalOptions.Option((OGlobalOptions)DefGPOPSTFromWaterFee).AsBoolean)
            {
                T1Client.Invoice[159] = MathUtil.CDollar((T1Client.Invoice[155] + T1Client.Invoice[157]) * T1Client.Invoice[158] / 100.0M);
            }
            else
            {
                // Without the option or without global options, tax is worked on 155 alone.
                T1Client.Invoice[159] = MathUtil.CDollar(T1Client.Invoice[155] * T1Client.Invoice[158] / 100.0M);
            }

            // The total is the sum of the subtotal after the discount and extras, the out-of-zone
            // fee and the sales tax.
            T1Client.Invoice[160] = T1Client.Invoice.NCSum(155, 157, 159);
            // The balance is the total less cell 161, which this method does not set. A total of
            // 354.00 with 100.00 in 161 leaves 254.00.
            T1Client.Invoice[162] = T1Client.Invoice[160] - T1Client.Invoice[161];
            #endregion Invoice Format and Amount Settings
        }
        #endregion CalcInvoice
    }
    #endregion T12012Client
}
