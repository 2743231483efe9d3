/*
 * Reads single fields from a source return through _adapter, each addressed by retType, a form
 * name and a field name, and writes them into form slots on curRet. Numbers go through
 * Convert.ToDecimal and text comes from GetFieldText. The federal T1 forms are filled first; when
 * curRet.TP1License is true, the matching TP forms are compared with the T1 slots just written and
 * set, with FieldFlags.Used added, only where their figure differs. Repeatable sections grow
 * through AddCombination or CheckGroup, and a switch on the T1_RESIDE text picks the
 * province-specific forms. The local quebecAmount is a scratch value reused by many unrelated
 * sections.
 */
using System;
using System.Linq;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.Canada.T12011.CarryForward.TurboTax;
using Intuit.Tax.Canada.T12011.Client;
using Intuit.Tax.Engine.Client;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Canada.T1.Module;
using Intuit.Tax.Engine;
using Intuit.Tax.ProfileSupport.Misc;
using Intuit.Tax.ProfileSupport.Province;
using Intuit.Tax.ProfileSupport.Util;
using ProFileTL.Field;

namespace Intuit.Tax.Canada.T12011.Module
{
    public partial class T12010TurboTaxCarryForward : TT1CarryForwardModule
    {
        /// <summary>
        /// Runs as one straight pass with no return value: every result lands on curRet, and every
        /// read passes retType through to _adapter unchanged. The order of sections matters
        /// wherever a later step compares with, or copies, a slot filled earlier. The TP loss
        /// comparisons need the T1 loss slots, the TP1RPP check needs T1RPP[15], the TP1129 check
        /// needs T1172[0], the TP2321 check needs T1ABIL[30], and TP1BeginningCF copies
        /// TP1ScheduleT[3]. Reordering any of these pairs changes what gets compared.
        /// </summary>
        internal void LoadMiscInfo(T12011Client curRet, int retType, T12011Client t1Spouse)
        {
            // Every one of these T2017 calls runs whatever value is read. That differs from the
            // SPP amounts, the HBP and LLP details and the federal donation carry-forward further
            // down, which are only written when a positive amount is found.
            curRet.T2017.SetR(1, Convert.ToDecimal(_adapter.GetFieldValue(retType, "T2017", "T2017_6681")));
            curRet.T2017.SetR(7, Convert.ToDecimal(_adapter.GetFieldValue(retType, "T2017", "T2017_6688")));
            curRet.T2017.SetR(13, Convert.ToDecimal(_adapter.GetFieldValue(retType, "T2017", "T2017_6692")));
            curRet.T2017.SetR(18, Convert.ToDecimal(_adapter.GetFieldValue(retType, "T2017", "T2017_6699")));
            curRet.T2017.SetR(25, Convert.ToDecimal(_adapter.GetFieldValue(retType, "T2017", "T2017_6704")));
            curRet.T2017.SetR(71, Convert.ToDecimal(_adapter.GetFieldValue(retType, "T2017", "T2017_6684")));
            curRet.T2017.SetR(73, Convert.ToDecimal(_adapter.GetFieldValue(retType, "T2017", "T2017_6685")));

            // Slots 19 to 21 take the T1DD_702, T1DD_703 and T1DD_704 texts as read. They have to
            // be written before the flag test below, because one branch of that test copies them.
            curRet.T1DD.SetS(19, _adapter.GetFieldText(retType, "T1DD", "T1DD_702"));
            curRet.T1DD.SetS(20, _adapter.GetFieldText(retType, "T1DD", "T1DD_703"));
            curRet.T1DD.SetS(21, _adapter.GetFieldText(retType, "T1DD", "T1DD_704"));
            // Only a T1DD_701 value equal to 1 makes slots 22 to 24 mirror slots 19 to 21. Any
            // other value, zero included, reads the separate T1DD_705 to T1DD_707 texts instead.
            // The test compares decimals, so a source value of 1.0 also takes the copy path.
            if (Convert.ToDecimal(_adapter.GetFieldValue(retType, "T1DD", "T1DD_701")) == 1)
            {
                curRet.T1DD.SetS(22, curRet.T1DD.S[19]);
                curRet.T1DD.SetS(23, curRet.T1DD.S[20]);
                curRet.T1DD.SetS(24, curRet.T1DD.S[21]);
            }
            else
            {
                curRet.T1DD.SetS(22, _adapter.GetFieldText(retType, "T1DD", "T1DD_705"));
                curRet.T1DD.SetS(23, _adapter.GetFieldText(retType, "T1DD", "T1DD_706"));
                curRet.T1DD.SetS(24, _adapter.GetFieldText(retType, "T1DD", "T1DD_707"));
            }

            // The loss slots follow a fixed layout. The NCC fields go to slot 1, then 5, then
            // every third slot up to 20. The RFC fields use the same spacing from 41 to 69, the
            // FFC fields from 91 to 119, and LOSS_LPL_END goes to 130. The TP block further down
            // compares against exactly these slot numbers and writes TP1NonCapitalLosses at the
            // same numbers, so moving a slot here means moving its TP counterpart too.
            curRet.T1NonCapitalLosses.SetR(1, Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOSS", "LOSS_NCC_90")));
            curRet.T1NonCapitalLosses.SetR(5, Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOSS", "LOSS_NCC_91")));
            curRet.T1NonCapitalLosses.SetR(8, Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOSS", "LOSS_NCC_92")));
            curRet.T1NonCapitalLosses.SetR(11, Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOSS", "LOSS_NCC_93")));
            curRet.T1NonCapitalLosses.SetR(14, Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOSS", "LOSS_NCC_94")));
            curRet.T1NonCapitalLosses.SetR(17, Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOSS", "LOSS_NCC_95")));
            curRet.T1NonCapitalLosses.SetR(20, Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOSS", "LOSS_NCC_96")));
            curRet.T1NonCapitalLosses.SetR(41, Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOSS", "LOSS_RFC_87")));
            curRet.T1NonCapitalLosses.SetR(45, Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOSS", "LOSS_RFC_88")));
            curRet.T1NonCapitalLosses.SetR(48, Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOSS", "LOSS_RFC_89")));
            curRet.T1NonCapitalLosses.SetR(51, Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOSS", "LOSS_RFC_90")));
            curRet.T1NonCapitalLosses.SetR(54, Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOSS", "LOSS_RFC_91")));
            curRet.T1NonCapitalLosses.SetR(57, Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOSS", "LOSS_RFC_92")));
            curRet.T1NonCapitalLosses.SetR(60, Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOSS", "LOSS_RFC_93")));
            curRet.T1NonCapitalLosses.SetR(63, Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOSS", "LOSS_RFC_94")));
            curRet.T1NonCapitalLosses.SetR(66, Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOSS", "LOSS_RFC_95")));
            curRet.T1NonCapitalLosses.SetR(69, Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOSS", "LOSS_RFC_96")));
            curRet.T1NonCapitalLosses.SetR(91, Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOSS", "LOSS_FFC_87")));
            curRet.T1NonCapitalLosses.SetR(95, Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOSS", "LOSS_FFC_88")));
            curRet.T1NonCapitalLosses.SetR(98, Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOSS", "LOSS_FFC_89")));
            curRet.T1NonCapitalLosses.SetR(101, Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOSS", "LOSS_FFC_90")));
            curRet.T1NonCapitalLosses.SetR(104, Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOSS", "LOSS_FFC_91")));
            curRet.T1NonCapitalLosses.SetR(107, Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOSS", "LOSS_FFC_92")));
            curRet.T1NonCapitalLosses.SetR(110, Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOSS", "LOSS_FFC_93")));
            curRet.T1NonCapitalLosses.SetR(113, Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOSS", "LOSS_FFC_94")));
            curRet.T1NonCapitalLosses.SetR(116, Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOSS", "LOSS_FFC_95")));
            curRet.T1NonCapitalLosses.SetR(119, Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOSS", "LOSS_FFC_96")));
            curRet.T1NonCapitalLosses.SetR(130, Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOSS", "LOSS_LPL_END")));

            // T1LPP uses the same 1, 5, 8 … 20 spacing. The TP1LPP comparisons below index T1LPP
            // by these slots and write TP1LPP at the same slot numbers.
            curRet.T1LPP.SetR(1, Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOSS", "LOSS_LPC_90")));
            curRet.T1LPP.SetR(5, Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOSS", "LOSS_LPC_91")));
            curRet.T1LPP.SetR(8, Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOSS", "LOSS_LPC_92")));
            curRet.T1LPP.SetR(11, Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOSS", "LOSS_LPC_93")));
            curRet.T1LPP.SetR(14, Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOSS", "LOSS_LPC_94")));
            curRet.T1LPP.SetR(17, Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOSS", "LOSS_LPC_95")));
            curRet.T1LPP.SetR(20, Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOSS", "LOSS_LPC_96")));

            // Slots 1 to 4 hold the values the TP729 checks compare against; a difference is
            // written to TP729 slots 0, 2, 4 and 6 in that order. Slot 27 is the sum of
            // LOSS_NCL_96 and LOSS_CLC_2001, for example 1,200 + 300 = 1,500.
            curRet.T1NetCapitalLosses.SetR(1, Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOSS", "LOSS_CLC_84")));
            curRet.T1NetCapitalLosses.SetR(2, Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOSS", "LOSS_CLC_85")));
            curRet.T1NetCapitalLosses.SetR(3, Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOSS", "LOSS_CLC_88")));
            curRet.T1NetCapitalLosses.SetR(4, Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOSS", "LOSS_CLC_90")));
            curRet.T1NetCapitalLosses.SetR(26, Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOSS", "LOSS_CLC_2000")));
            curRet.T1NetCapitalLosses.SetR(27, Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOSS", "LOSS_NCL_96")) + Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOSS", "LOSS_CLC_2001")));

            decimal quebecAmount;
            // Each TP figure is read, sometimes as a sum of several source fields, and compared
            // with the T1 slot filled above. Only a difference writes the TP slot and marks it.
            // For example, QLOSS_NCC_90 = 3,500 against T1NonCapitalLosses[1] = 4,000 writes 3,500
            // into TP1NonCapitalLosses slot 1, while an equal 4,000 leaves that TP slot as it was.
            // The whole block depends on the T1 loss assignments having run first.
            if (curRet.TP1License)
            {
                quebecAmount = Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_CLC_84"));
                if (quebecAmount != curRet.T1NetCapitalLosses[1])
                {
                    curRet.TP729.SetR(0, quebecAmount);
                    // (FieldFlags)(-1) has every bit set. It goes in as the first flag argument,
                    // with FieldFlags.Used as the second. The same pair follows every
                    // difference-driven TP write in this method.
                    curRet.TP729.AndOrRF(0, unchecked((FieldFlags)(-1)), FieldFlags.Used);
                }

                // Several QLOSS years collapse into one comparison. QLOSS_CLC_85, _86 and _87 are
                // added, for example 200 + 300 + 0 = 500, and checked against
                // T1NetCapitalLosses[2], which holds LOSS_CLC_85 alone. A total of 500 against a
                // slot of 200 writes 500 to TP729 slot 2.
                quebecAmount = Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_CLC_85"))
                    + Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_CLC_86"))
                    + Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_CLC_87"));

                if (quebecAmount != curRet.T1NetCapitalLosses[2])
                {
                    curRet.TP729.SetR(2, quebecAmount);
                    curRet.TP729.AndOrRF(2, unchecked((FieldFlags)(-1)), FieldFlags.Used);
                }

                // This follows the same pattern for TP729 slot 4. The QLOSS_CLC_88 + QLOSS_CLC_89
                // total is checked against T1NetCapitalLosses[3].
                quebecAmount = Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_CLC_88"))
                    + Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_CLC_89"));

                if (quebecAmount != curRet.T1NetCapitalLosses[3])
                {
                    curRet.TP729.SetR(4, quebecAmount);
                    curRet.TP729.AndOrRF(4, unchecked((FieldFlags)(-1)), FieldFlags.Used);
                }

                // Ten fields, QLOSS_CLC_90 through QLOSS_CLC_99, are summed. The total is checked
                // against T1NetCapitalLosses[4], and a difference goes to TP729 slot 6.
                quebecAmount = Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_CLC_90"))
                    + Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_CLC_91"))
                    + Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_CLC_92"))
                    + Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_CLC_93"))
                    + Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_CLC_94"))
                    + Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_CLC_95"))
                    + Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_CLC_96"))
                    + Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_CLC_97"))
                    + Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_CLC_98"))
                    + Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_CLC_99"));

                if (quebecAmount != curRet.T1NetCapitalLosses[4])
                {
                    curRet.TP729.SetR(6, quebecAmount);
                    curRet.TP729.AndOrRF(6, unchecked((FieldFlags)(-1)), FieldFlags.Used);
                }

                curRet.T1NetCapitalLosses.SetR(26, Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOSS", "LOSS_CLC_2000")));

                // TP729 slot 47 is compared between two ten-term sums rather than against a T1
                // slot. quebecAmount collects QLOSS_NCL_96 and QLOSS_CLC_2001 to _2009 from the
                // QLOSS form, and federalAmount collects ten reads from the LOSS form. Slot 47 is
                // written only when the two totals differ.
                quebecAmount = Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_NCL_96"))
                    + Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_CLC_2001"))
                    + Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_CLC_2002"))
                    + Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_CLC_2003"))
                    + Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_CLC_2004"))
                    + Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_CLC_2005"))
                    + Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_CLC_2006"))
                    + Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_CLC_2007"))
                    + Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_CLC_2008"))
                    + Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_CLC_2009"));

                decimal federalAmount = Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOSS", "LOSS_NCL_96"))
                    + Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOSS", "LOSS_CLC_2001"))
                    + Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOSS", "LOSS_CLC_2002"))
                    + Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOSS", "LOSS_CLC_2003"))
                    + Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOSS", "LOSS_CLC_2004"))
                    + Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOSS", "LOSS_CLC_2005"))
                    + Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOSS", "LOSS_CLC_2006"))
                    + Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOSS", "QLOSS_CLC_2007"))
                    + Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOSS", "QLOSS_CLC_2008"))
                    + Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOSS", "QLOSS_CLC_2009"));

                if (quebecAmount != federalAmount)
                {
                    curRet.TP729.SetR(47, quebecAmount);
                    curRet.TP729.AndOrRF(47, unchecked((FieldFlags)(-1)), FieldFlags.Used);
                }

                // TP729 slot 19 is checked against T1NetCapitalLosses[26], which was set from
                // LOSS_CLC_2000 above.
                quebecAmount = Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_CLC_2000"));
                if (quebecAmount != curRet.T1NetCapitalLosses[26])
                {
                    curRet.TP729.SetR(19, quebecAmount);
                    curRet.TP729.AndOrRF(19, unchecked((FieldFlags)(-1)), FieldFlags.Used);
                }

                quebecAmount = Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOSS", "LOSS_LPC_90"));
                if (quebecAmount != curRet.T1LPP[1])
                {
                    curRet.TP1LPP.SetR(1, quebecAmount);
                    curRet.TP1LPP.AndOrRF(1, unchecked((FieldFlags)(-1)), FieldFlags.Used);
                }

                // These TP1LPP checks pair QLOSS_LPC_91 to QLOSS_LPC_96 with T1LPP slots 5, 8, 11,
                // 14, 17 and 20. Each one writes TP1LPP at the same slot number, with the Used
                // flag, only when the two values differ.
                quebecAmount = Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_LPC_91"));
                if (quebecAmount != curRet.T1LPP[5])
                {
                    curRet.TP1LPP.SetR(5, quebecAmount);
                    curRet.TP1LPP.AndOrRF(5, unchecked((FieldFlags)(-1)), FieldFlags.Used);
                }

                quebecAmount = Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_LPC_92"));
                if (quebecAmount != curRet.T1LPP[8])
                {
                    curRet.TP1LPP.SetR(8, quebecAmount);
                    curRet.TP1LPP.AndOrRF(8, unchecked((FieldFlags)(-1)), FieldFlags.Used);
                }

                quebecAmount = Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_LPC_93"));
                if (quebecAmount != curRet.T1LPP[11])
                {
                    curRet.TP1LPP.SetR(11, quebecAmount);
                    curRet.TP1LPP.AndOrRF(11, unchecked((FieldFlags)(-1)), FieldFlags.Used);
                }

                quebecAmount = Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_LPC_94"));
                if (quebecAmount != curRet.T1LPP[14])
                {
                    curRet.TP1LPP.SetR(14, quebecAmount);
                    curRet.TP1LPP.AndOrRF(14, unchecked((FieldFlags)(-1)), FieldFlags.Used);
                }

                quebecAmount = Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_LPC_95"));
                if (quebecAmount != curRet.T1LPP[17])
                {
                    curRet.TP1LPP.SetR(17, quebecAmount);
                    curRet.TP1LPP.AndOrRF(17, unchecked((FieldFlags)(-1)), FieldFlags.Used);
                }

                quebecAmount = Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_LPC_96"));
                if (quebecAmount != curRet.T1LPP[20])
                {
                    curRet.TP1LPP.SetR(20, quebecAmount);
                    curRet.TP1LPP.AndOrRF(20, unchecked((FieldFlags)(-1)), FieldFlags.Used);
                }

                // The TP1NonCapitalLosses checks run over the T1 layout. They pair the QLOSS_NCC_,
                // QLOSS_RFC_ and QLOSS_FFC_ fields with the T1NonCapitalLosses value at the same
                // slot and write the same slot on the TP form. Slot 130 has no TP counterpart in
                // this list.
                quebecAmount = Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_NCC_90"));
                if (quebecAmount != curRet.T1NonCapitalLosses[1])
                {
                    curRet.TP1NonCapitalLosses.SetR(1, quebecAmount);
                    curRet.TP1NonCapitalLosses.AndOrRF(1, unchecked((FieldFlags)(-1)), FieldFlags.Used);
                }

                quebecAmount = Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_NCC_91"));
                if (quebecAmount != curRet.T1NonCapitalLosses[5])
                {
                    curRet.TP1NonCapitalLosses.SetR(5, quebecAmount);
                    curRet.TP1NonCapitalLosses.AndOrRF(5, unchecked((FieldFlags)(-1)), FieldFlags.Used);
                }

                quebecAmount = Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_NCC_92"));
                if (quebecAmount != curRet.T1NonCapitalLosses[8])
                {
                    curRet.TP1NonCapitalLosses.SetR(8, quebecAmount);
                    curRet.TP1NonCapitalLosses.AndOrRF(8, unchecked((FieldFlags)(-1)), FieldFlags.Used);
                }

                quebecAmount = Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_NCC_93"));
                if (quebecAmount != curRet.T1NonCapitalLosses[11])
                {
                    curRet.TP1NonCapitalLosses.SetR(11, quebecAmount);
                    curRet.TP1NonCapitalLosses.AndOrRF(11, unchecked((FieldFlags)(-1)), FieldFlags.Used);
                }

                quebecAmount = Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_NCC_94"));
                if (quebecAmount != curRet.T1NonCapitalLosses[14])
                {
                    curRet.TP1NonCapitalLosses.SetR(14, quebecAmount);
                    curRet.TP1NonCapitalLosses.AndOrRF(14, unchecked((FieldFlags)(-1)), FieldFlags.Used);
                }

                quebecAmount = Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_NCC_95"));
                if (quebecAmount != curRet.T1NonCapitalLosses[17])
                {
                    curRet.TP1NonCapitalLosses.SetR(17, quebecAmount);
                    curRet.TP1NonCapitalLosses.AndOrRF(17, unchecked((FieldFlags)(-1)), FieldFlags.Used);
                }

                quebecAmount = Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_NCC_96"));
                if (quebecAmount != curRet.T1NonCapitalLosses[20])
                {
                    curRet.TP1NonCapitalLosses.SetR(20, quebecAmount);
                    curRet.TP1NonCapitalLosses.AndOrRF(20, unchecked((FieldFlags)(-1)), FieldFlags.Used);
                }

                quebecAmount = Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_RFC_87"));
                if (quebecAmount != curRet.T1NonCapitalLosses[41])
                {
                    curRet.TP1NonCapitalLosses.SetR(41, quebecAmount);
                    curRet.TP1NonCapitalLosses.AndOrRF(41, unchecked((FieldFlags)(-1)), FieldFlags.Used);
                }

                quebecAmount = Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_RFC_88"));
                if (quebecAmount != curRet.T1NonCapitalLosses[45])
                {
                    curRet.TP1NonCapitalLosses.SetR(45, quebecAmount);
                    curRet.TP1NonCapitalLosses.AndOrRF(45, unchecked((FieldFlags)(-1)), FieldFlags.Used);
                }

                quebecAmount = Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_RFC_89"));
                if (quebecAmount != curRet.T1NonCapitalLosses[48])
                {
                    curRet.TP1NonCapitalLosses.SetR(48, quebecAmount);
                    curRet.TP1NonCapitalLosses.AndOrRF(48, unchecked((FieldFlags)(-1)), FieldFlags.Used);
                }

                quebecAmount = Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_RFC_90"));
                if (quebecAmount != curRet.T1NonCapitalLosses[51])
                {
                    curRet.TP1NonCapitalLosses.SetR(51, quebecAmount);
                    curRet.TP1NonCapitalLosses.AndOrRF(51, unchecked((FieldFlags)(-1)), FieldFlags.Used);
                }

                quebecAmount = Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_RFC_91"));
                if (quebecAmount != curRet.T1NonCapitalLosses[54])
                {
                    curRet.TP1NonCapitalLosses.SetR(54, quebecAmount);
                    curRet.TP1NonCapitalLosses.AndOrRF(54, unchecked((FieldFlags)(-1)), FieldFlags.Used);
                }

                quebecAmount = Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_RFC_92"));
                if (quebecAmount != curRet.T1NonCapitalLosses[57])
                {
                    curRet.TP1NonCapitalLosses.SetR(57, quebecAmount);
                    curRet.TP1NonCapitalLosses.AndOrRF(57, unchecked((FieldFlags)(-1)), FieldFlags.Used);
                }

                quebecAmount = Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_RFC_93"));
                if (quebecAmount != curRet.T1NonCapitalLosses[60])
                {
                    curRet.TP1NonCapitalLosses.SetR(60, quebecAmount);
                    curRet.TP1NonCapitalLosses.AndOrRF(60, unchecked((FieldFlags)(-1)), FieldFlags.Used);
                }

                quebecAmount = Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_RFC_94"));
                if (quebecAmount != curRet.T1NonCapitalLosses[63])
                {
                    curRet.TP1NonCapitalLosses.SetR(63, quebecAmount);
                    curRet.TP1NonCapitalLosses.AndOrRF(63, unchecked((FieldFlags)(-1)), FieldFlags.Used);
                }

                quebecAmount = Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_RFC_95"));
                if (quebecAmount != curRet.T1NonCapitalLosses[66])
                {
                    curRet.TP1NonCapitalLosses.SetR(66, quebecAmount);
                    curRet.TP1NonCapitalLosses.AndOrRF(66, unchecked((FieldFlags)(-1)), FieldFlags.Used);
                }

                quebecAmount = Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_RFC_96"));
                if (quebecAmount != curRet.T1NonCapitalLosses[69])
                {
                    curRet.TP1NonCapitalLosses.SetR(69, quebecAmount);
                    curRet.TP1NonCapitalLosses.AndOrRF(69, unchecked((FieldFlags)(-1)), FieldFlags.Used);
                }

                quebecAmount = Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_FFC_87"));
                if (quebecAmount != curRet.T1NonCapitalLosses[91])
                {
                    curRet.TP1NonCapitalLosses.SetR(91, quebecAmount);
                    curRet.TP1NonCapitalLosses.AndOrRF(91, unchecked((FieldFlags)(-1)), FieldFlags.Used);
                }

                quebecAmount = Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_FFC_88"));
                if (quebecAmount != curRet.T1NonCapitalLosses[95])
                {
                    curRet.TP1NonCapitalLosses.SetR(95, quebecAmount);
                    curRet.TP1NonCapitalLosses.AndOrRF(95, unchecked((FieldFlags)(-1)), FieldFlags.Used);
                }

                quebecAmount = Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_FFC_89"));
                if (quebecAmount != curRet.T1NonCapitalLosses[98])
                {
                    curRet.TP1NonCapitalLosses.SetR(98, quebecAmount);
                    curRet.TP1NonCapitalLosses.AndOrRF(98, unchecked((FieldFlags)(-1)), FieldFlags.Used);
                }

                quebecAmount = Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_FFC_90"));
                if (quebecAmount != curRet.T1NonCapitalLosses[101])
                {
                    curRet.TP1NonCapitalLosses.SetR(101, quebecAmount);
                    curRet.TP1NonCapitalLosses.AndOrRF(101, unchecked((FieldFlags)(-1)), FieldFlags.Used);
                }

                quebecAmount = Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_FFC_91"));
                if (quebecAmount != curRet.T1NonCapitalLosses[104])
                {
                    curRet.TP1NonCapitalLosses.SetR(104, quebecAmount);
                    curRet.TP1NonCapitalLosses.AndOrRF(104, unchecked((FieldFlags)(-1)), FieldFlags.Used);
                }

                quebecAmount = Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_FFC_92"));
                if (quebecAmount != curRet.T1NonCapitalLosses[107])
                {
                    curRet.TP1NonCapitalLosses.SetR(107, quebecAmount);
                    curRet.TP1NonCapitalLosses.AndOrRF(107, unchecked((FieldFlags)(-1)), FieldFlags.Used);
                }

                quebecAmount = Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_FFC_93"));
                if (quebecAmount != curRet.T1NonCapitalLosses[110])
                {
                    curRet.TP1NonCapitalLosses.SetR(110, quebecAmount);
                    curRet.TP1NonCapitalLosses.AndOrRF(110, unchecked((FieldFlags)(-1)), FieldFlags.Used);
                }

                quebecAmount = Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_FFC_94"));
                if (quebecAmount != curRet.T1NonCapitalLosses[113])
                {
                    curRet.TP1NonCapitalLosses.SetR(113, quebecAmount);
                    curRet.TP1NonCapitalLosses.AndOrRF(113, unchecked((FieldFlags)(-1)), FieldFlags.Used);
                }

                quebecAmount = Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_FFC_95"));
                if (quebecAmount != curRet.T1NonCapitalLosses[116])
                {
                    curRet.TP1NonCapitalLosses.SetR(116, quebecAmount);
                    curRet.TP1NonCapitalLosses.AndOrRF(116, unchecked((FieldFlags)(-1)), FieldFlags.Used);
                }

                quebecAmount = Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_FFC_96"));
                if (quebecAmount != curRet.T1NonCapitalLosses[119])
                {
                    curRet.TP1NonCapitalLosses.SetR(119, quebecAmount);
                    curRet.TP1NonCapitalLosses.AndOrRF(119, unchecked((FieldFlags)(-1)), FieldFlags.Used);
                }
            }

            quebecAmount = Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_LPC_90"));
            if (quebecAmount != curRet.T1LPP[1])
            {
                curRet.TP1LPP.SetR(1, quebecAmount);
                curRet.TP1LPP.AndOrRF(1, unchecked((FieldFlags)(-1)), FieldFlags.Used);
            }

            // Slot 10 is read first and gates slots 13 and 15. Those two are filled only when slot
            // 10 is positive; otherwise they keep whatever they already held. Slot 15 adds RPPWS_9
            // and RPPWS_11, for example 500 + 250 = 750.
            curRet.T1RPP.SetR(10, Convert.ToDecimal(_adapter.GetFieldValue(retType, "RPPWS", "RPPWS_11_CFWD")));
            if (curRet.T1RPP[10] > 0)
            {
                curRet.T1RPP.SetR(13, Convert.ToDecimal(_adapter.GetFieldValue(retType, "RPPWS", "RPPWS_8_1")));
                curRet.T1RPP.SetR(15, Convert.ToDecimal(_adapter.GetFieldValue(retType, "RPPWS", "RPPWS_9")) + Convert.ToDecimal(_adapter.GetFieldValue(retType, "RPPWS", "RPPWS_11")));
            }
            // Slot 30 is written unconditionally. Slot 20 gates slot 21 the same way slot 10 gates
            // slots 13 and 15, so RPPWS_28 is read only when RPPWS_28_CFWD is positive.
            curRet.T1RPP.SetR(30, Convert.ToDecimal(_adapter.GetFieldValue(retType, "RPPWS", "RPPWS_20_CFWD")));
            curRet.T1RPP.SetR(20, Convert.ToDecimal(_adapter.GetFieldValue(retType, "RPPWS", "RPPWS_28_CFWD")));
            if (curRet.T1RPP[20] > 0)
            {
                curRet.T1RPP.SetR(21, Convert.ToDecimal(_adapter.GetFieldValue(retType, "RPPWS", "RPPWS_28")));
            }

            if (curRet.TP1License)
            {
                // On the TP side, slots 10, 13 and 30 are written without a gate. Slot 15 is set
                // only when TP1RPP[10] is positive and the QRPP_9 + QRPP_11 total differs from
                // T1RPP[15]. That T1RPP[15] is whatever the federal step left in place, so the
                // federal section has to run first.
                curRet.TP1RPP.SetR(10, Convert.ToDecimal(_adapter.GetFieldValue(retType, "QRPP", "QRPP_11_CFWD")));
                curRet.TP1RPP.SetR(13, Convert.ToDecimal(_adapter.GetFieldValue(retType, "QRPP", "QRPP_8_1")));
                curRet.TP1RPP.SetR(30, Convert.ToDecimal(_adapter.GetFieldValue(retType, "QRPP", "QRPP_20_CFWD")));

                quebecAmount = Convert.ToDecimal(_adapter.GetFieldValue(retType, "QRPP", "QRPP_9"))
                    + Convert.ToDecimal(_adapter.GetFieldValue(retType, "QRPP", "QRPP_11"));

                if (curRet.TP1RPP[10] > 0 && curRet.T1RPP[15] != quebecAmount)
                {
                    curRet.TP1RPP.SetR(15, quebecAmount);
                }

                // Slot 21 follows slot 20 as it does on the federal side: only a positive
                // QRPP_28_CFWD brings in QRPP_28.
                curRet.TP1RPP.SetR(20, Convert.ToDecimal(_adapter.GetFieldValue(retType, "QRPP", "QRPP_28_CFWD")));
                if (curRet.TP1RPP[20] > 0)
                {
                    curRet.TP1RPP.SetR(21, Convert.ToDecimal(_adapter.GetFieldValue(retType, "QRPP", "QRPP_28")));
                }
            }

            //          Schedule 7
            curRet.T1RRSPContributionTable.CheckGroup(0);
            ((TSingleGroup)curRet.T1RRSPContributionTable[0]).SetR(0, Convert.ToDecimal(_adapter.GetFieldValue(retType, "RRSP", "RRSP_CFC")));
            // CheckGroup(0) runs before element 0 is cast and written, the same order used for the
            // other tables in this method. The SetB flag at 0 is set to 1 only when the amount
            // just stored is positive; otherwise it is left unchanged.
            if (curRet.T1RRSPContributionTable.R(0, 0) > 0)
            {
                ((TSingleGroup)curRet.T1RRSPContributionTable[0]).SetB(0, 1);
            }

            // Only a positive difference is stored. RRSP_SPP_PY = 3,000 with RRSP_SPP_TP_SUB =
            // 1,200 writes 1,800 into slot 101. A value of 1,000 against 1,200 gives -200, and
            // slot 101 is left as it was.
            decimal SPP = Convert.ToDecimal(_adapter.GetFieldValue(retType, "RRSP", "RRSP_SPP_PY")) - Convert.ToDecimal(_adapter.GetFieldValue(retType, "RRSP", "RRSP_SPP_TP_SUB"));
            if (SPP > 0)
            {
                curRet.T1RRSPDeduction.SetR(101, SPP);
            }

            // The same positive-only rule applies to the second pair of RRSP fields, but the
            // result goes into slot 102.
            SPP = Convert.ToDecimal(_adapter.GetFieldValue(retType, "RRSP", "RRSP_SPP_PY_SP")) - Convert.ToDecimal(_adapter.GetFieldValue(retType, "RRSP", "RRSP_SPP_SP_SUB"));
            if (SPP > 0)
            {
                curRet.T1RRSPDeduction.SetR(102, SPP);
            }

            // These five slots are plain one-field copies with no gate, written in the order
            // shown.
            curRet.T1RRSPDeduction.SetR(36, Convert.ToDecimal(_adapter.GetFieldValue(retType, "RRSP", "RRSP_22_1")));
            curRet.T1RRSPDeduction.SetR(39, Convert.ToDecimal(_adapter.GetFieldValue(retType, "RRSP", "RRSP_26")));
            curRet.T1RRSPDeduction.SetR(40, Convert.ToDecimal(_adapter.GetFieldValue(retType, "RRSP", "RRSP_29")));
            curRet.T1RRSPDeduction.SetR(7, Convert.ToDecimal(_adapter.GetFieldValue(retType, "RRSP", "RRSP_25")));
            curRet.T1RRSPDeduction.SetR(42, Convert.ToDecimal(_adapter.GetFieldValue(retType, "RRSP", "RRSP_28")));

            // Show HBP memo
            if (Convert.ToDecimal(_adapter.GetFieldValue(retType, "S7", "S7_13")) > 0)
            {
                // The memo text comes from GPFormSet.Strings, formatted with LastTaxYear and
                // TaxYear. It is attached with 55 as its second argument, which is the slot
                // HBP_STMT_D fills just below. The memo is added whenever S7_13 is positive,
                // whatever the HBP amounts are.
                curRet.T1RRSPDeduction.AppendMemo(0, 55, string.Format(curRet.GPFormSet.Strings[T12011Main.mstQuickTaxHomeBuyersPlan], LastTaxYear, TaxYear), true);
            }
            // Slot 27 gets MathUtil.CFindPos of HBP_STMT_A minus HBP_STMT_D. Slot 55 receives
            // HBP_STMT_D only when slot 27 then reads positive. With A = 10,000 and D = 2,000, the
            // value passed in is 8,000, and slot 55 would become 2,000.
            curRet.T1RRSPDeduction.SetR(27, MathUtil.CFindPos(Convert.ToDecimal(_adapter.GetFieldValue(retType, "HBP", "HBP_STMT_A")) - Convert.ToDecimal(_adapter.GetFieldValue(retType, "HBP", "HBP_STMT_D"))));
            if (curRet.T1RRSPDeduction.R[27] > 0)
            {
                curRet.T1RRSPDeduction.SetR(55, Convert.ToDecimal(_adapter.GetFieldValue(retType, "HBP", "HBP_STMT_D")));
            }

            // Show LLP memo
            if (Convert.ToDecimal(_adapter.GetFieldValue(retType, "S7", "S7_14")) > 0)
            {
                // The LLP section repeats the HBP steps. It tests S7_14 for the memo, attaches the
                // memo at 71 and fills result slots 28 and 71.
                curRet.T1RRSPDeduction.AppendMemo(0, 71, string.Format(curRet.GPFormSet.Strings[T12011Main.mstQuickTaxLifeLongLearningPlan], LastTaxYear, TaxYear), true);
            }
            // Slot 28 is CFindPos of LLP_STMT_A minus LLP_STMT_D, and it gates the copy of
            // LLP_STMT_D into slot 71.
            curRet.T1RRSPDeduction.SetR(28, MathUtil.CFindPos(Convert.ToDecimal(_adapter.GetFieldValue(retType, "LLP", "LLP_STMT_A")) - Convert.ToDecimal(_adapter.GetFieldValue(retType, "LLP", "LLP_STMT_D"))));
            if (curRet.T1RRSPDeduction.R[28] > 0)
            {
                curRet.T1RRSPDeduction.SetR(71, Convert.ToDecimal(_adapter.GetFieldValue(retType, "LLP", "LLP_STMT_D")));
            }


            //          Moving Expense
            for (int i = 0; i <= 1; i++)
            {
                // Pass 0 reads T1M and pass 1 reads T1Mx2, both with the field names T1M_18 and
                // T1M_20. Their difference is the only value carried into a new copy.
                if (i == 0)
                {
                    quebecAmount = Convert.ToDecimal(_adapter.GetFieldValue(retType, "T1M", "T1M_18"))
                        - Convert.ToDecimal(_adapter.GetFieldValue(retType, "T1M", "T1M_20"));
                }
                else
                {
                    quebecAmount = Convert.ToDecimal(_adapter.GetFieldValue(retType, "T1Mx2", "T1M_18"))
                        - Convert.ToDecimal(_adapter.GetFieldValue(retType, "T1Mx2", "T1M_20"));
                }
                // Each pass with a positive difference appends its own T1M copy through
                // AddCombination and writes slot 35 of it, so both sources can yield one copy
                // each. For example, 2,500 - 900 = 1,600 creates a copy holding 1,600, while a
                // zero or negative difference creates none.
                if (quebecAmount > 0)
                {
                    TSingleGroup movingExpenseDetails = curRet.T1M[curRet.T1M.AddCombination(FieldFlags.T1Line)];
                    movingExpenseDetails.SetR(35, quebecAmount);
                }
            }

            //          TP-348
            if (curRet.TP1License && curRet.TP347.Any())
            {
                // Pass 0 reads TP348 and pass 1 reads TP348x2 (the name is built as "TP348x" + (i
                // + 1)). The results go into the existing TP347 copies at index i; a pass with no
                // copy at its index is skipped.
                for (int i = 0; i <= 1; i++)
                {
                    if (i == 0)
                    {
                        quebecAmount = Convert.ToDecimal(_adapter.GetFieldValue(retType, "TP348", "TP348_22"))
                            - Convert.ToDecimal(_adapter.GetFieldValue(retType, "TP348", "TP348_24"));
                    }
                    else
                    {
                        quebecAmount = MathUtil.CFindPos(Convert.ToDecimal(_adapter.GetFieldValue(retType, "TP348x" + (i + 1), "TP348_22") - _adapter.GetFieldValue(retType, "TP348x" + (i + 1), "TP348_24")));
                    }
                    if (quebecAmount > 0 && curRet.TP347.Count() > i)
                    {
                        TSingleGroup movingExpenseDetails = curRet.TP347[i];
                        movingExpenseDetails.SetR(12, quebecAmount);
                    }
                }
                // The third source, TP347x3, is not matched to an existing copy. When its CFindPos
                // result is positive, a new TP347 combination is added and slot 12 of that new
                // copy is written.
                quebecAmount = MathUtil.CFindPos(Convert.ToDecimal(_adapter.GetFieldValue(retType, "TP347x3", "TP347_25"))
                    - Convert.ToDecimal(_adapter.GetFieldValue(retType, "TP347x3", "TP347_27")));
                if (quebecAmount > 0)
                {
                    TSingleGroup movingExpenseDetails = curRet.TP347[curRet.TP347.AddCombination(FieldFlags.T1Line)];
                    movingExpenseDetails.SetR(12, quebecAmount);
                }

            }

            //          TP-752
            if (curRet.TP1License)
            {
                curRet.TP752.SetR(17, Convert.ToDecimal(_adapter.GetFieldValue(retType, "TP752", "TP752_34")));
            }

            //          T1212
            curRet.T1212.SetR(1, Convert.ToDecimal(_adapter.GetFieldValue(retType, "T1212", "T1212_6522")));

            //          T1231
            curRet.T1231.SetR(15, Convert.ToDecimal(_adapter.GetFieldValue(retType, "T1231", "T1231_15")));

            //          TP-7266
            if (curRet.TP1License)
            {
                // TP7266 slot 29 holds the sum of TP7266_34 and TP7266_35, and it is only written
                // when TP1License is true.
                curRet.TP7266.SetR(29, Convert.ToDecimal(_adapter.GetFieldValue(retType, "TP7266", "TP7266_34"))
                                       + Convert.ToDecimal(_adapter.GetFieldValue(retType, "TP7266", "TP7266_35")));
            }

            //          T777 Vehicle
            curRet.T777Details.SetR(167, Convert.ToDecimal(_adapter.GetFieldValue(retType, "T777", "T777_AREA")));
            curRet.T777Details.SetR(168, Convert.ToDecimal(_adapter.GetFieldValue(retType, "T777", "T777_TAREA")));
            // Slot 191 adds T777_FCF from both T777 and T777x2, so a value on either form is
            // carried.
            curRet.T777Details.SetR(191, Convert.ToDecimal(_adapter.GetFieldValue(retType, "T777", "T777_FCF")) + Convert.ToDecimal(_adapter.GetFieldValue(retType, "T777x2", "T777_FCF")));

            decimal totalClaimThisYear;
            // Both passes feed one row, group 0 of T777DetailsCCATable, with quebecAmount holding
            // the rate. Pass 0, when T777_CCA1A_M and T777_CCA1H_M are both positive, stores them
            // in slots 1 and 2. The T777x2 pass adds its total to slot 2 only when its rate equals
            // slot 1. With 30 and 1,200 on T777 and 30 and 800 on T777x2, slot 2 ends at 2,000; a
            // rate of 10 on T777x2 would add nothing.
            for (int i = 0; i <= 1; i++)
            {
                string carryFormName = (i == 1) ? "T777x2" : "T777";
                quebecAmount = Convert.ToDecimal(_adapter.GetFieldValue(retType, carryFormName, "T777_CCA1A_M"));
                totalClaimThisYear = Convert.ToDecimal(_adapter.GetFieldValue(retType, carryFormName, "T777_CCA1H_M"));
                if (quebecAmount > 0 && totalClaimThisYear > 0)
                {
                    curRet.T777DetailsCCATable.CheckGroup(0);
                    TSingleGroup autoDetails = curRet.T777DetailsCCATable[0];
                    if (i == 0)
                    {
                        autoDetails.SetR(1, quebecAmount);
                        autoDetails.SetR(2, totalClaimThisYear);
                    }
                    // CCA rate, use the first auto's info.
                    else if (autoDetails.R[1] == quebecAmount)
                    {
                        autoDetails.SetR(2, autoDetails.R[2] + totalClaimThisYear);
                    }
                }
            }

            // Sixteen iterations cover eight vehicles on each form. For i below 8 the index is i +
            // 1 on T777. From i = 8 on, j counts up from 1 on T777x2, so i = 10 reads T777_CCA3H
            // from T777x2 and leaves j at 4. The field names repeat between the halves, and only
            // the form name tells them apart.
            for (int i = 0, j = 1; i <= 15; i++)
            {
                string carryFormName = (i >= 8) ? "T777x2" : "T777";
                int vehicleIndex = (i >= 8) ? j++ : i + 1;
                totalClaimThisYear = Convert.ToDecimal(_adapter.GetFieldValue(retType, carryFormName, "T777_CCA" + vehicleIndex + "H"));
                if (totalClaimThisYear > 0)
                {
                    quebecAmount = Convert.ToDecimal(_adapter.GetFieldValue(retType, carryFormName, "T777_CCA" + vehicleIndex + "A"));
                    // A row is created only when the rate reads exactly 10 or 10.1; any other rate
                    // with a positive total is passed over. Each match appends a new T777AutoCCA
                    // copy, sets its GroupCount to 1, and fills slot 0 with the rate and slot 2
                    // with the total.
                    if (quebecAmount == 10 || quebecAmount == 10.1M)
                    {
                        TExpandingGroup expandingGroup = curRet.T777AutoCCA[curRet.T777AutoCCA.AddCombination(FieldFlags.T1Line)];
                        expandingGroup.GroupCount = 1;
                        var group = expandingGroup[0] as TSingleGroup;
                        group.SetR(0, quebecAmount);
                        group.SetR(2, totalClaimThisYear);
                        if (curRet.TP1License)
                        {
                            // The TP side works on the last TP59AutoCCA copy, at CopyCount - 1,
                            // and sets its GroupCount to 2. The TP59 field suffix is the vehicle
                            // index in both branches, because i + 1 equals vehicleIndex whenever i
                            // is below 8.
                            var qcGroup = curRet.TP59AutoCCA[curRet.TP59AutoCCA.CopyCount - 1];
                            qcGroup.GroupCount = 2;
                            decimal qcTotalClaimThisYear;
                            decimal qcCCAClass;
                            if (i >= 8)
                            {
                                qcTotalClaimThisYear = Convert.ToDecimal(_adapter.GetFieldValue(retType, "TP59x2", $"TP59_CLUCC_{vehicleIndex}"));
                                qcCCAClass = Convert.ToDecimal(_adapter.GetFieldValue(retType, "TP59x2", $"TP59_CLASS_{vehicleIndex}"));
                            }
                            else
                            {
                                qcTotalClaimThisYear = Convert.ToDecimal(_adapter.GetFieldValue(retType, "TP59", $"TP59_CLUCC_{i + 1}"));
                                qcCCAClass = Convert.ToDecimal(_adapter.GetFieldValue(retType, "TP59", $"TP59_CLASS_{i + 1}"));
                            }
                            // The TP total replaces slot 2 of that copy's first group, with the
                            // Used flag, only when two things hold: it differs from the federal
                            // total, and the TP class equals the federal rate. For example, a
                            // federal total of 2,400 and a TP total of 2,000, both with class 10,
                            // write 2,000.
                            if (totalClaimThisYear != qcTotalClaimThisYear && quebecAmount == qcCCAClass)
                            {
                                var group2 = qcGroup[0] as TSingleGroup;
                                group2.SetR(2, qcTotalClaimThisYear);
                                group2.AndOrRF(2, unchecked((FieldFlags)(-1)), FieldFlags.Used);
                            }
                        }
                    }
                }
            }

            for (int i = 0; i <= 1; i++)
            {
                // A leasing row is built only for a form whose T777_ELC is positive; pass 0 uses
                // T777 and pass 1 uses T777x2. An existing T777AutoLease copy at index i is
                // reused. Otherwise a new combination is added, and its group comes from GetBlank.
                if (Convert.ToDecimal(_adapter.GetFieldValue(retType, (i == 0) ? "T777" : "T777x2", "T777_ELC")) > 0)
                {
                    TSingleGroup leasingCostDetails;
                    if (curRet.T777AutoLease.CopyCount > i)
                    {
                        curRet.T777AutoLease[i].CheckGroup(i + 1);
                        leasingCostDetails = curRet.T777AutoLease[i][0] as TSingleGroup;
                    }
                    else
                    {
                        leasingCostDetails = curRet.T777AutoLease[curRet.T777AutoLease.AddCombination(FieldFlags.T1Line)].GetBlank();
                    }

                    string day;
                    TDateTime leasingAgreementDate = (TDateTime)_adapter.GetGeneralTurboTaxItem(retType, (i == 0) ? "T777" : "T777x2", "T777_COM", out day);
                    // The agreement date is stored as a decimal in slot 1. Any date not greater
                    // than zero is written as 0.
                    leasingCostDetails.SetR(1, (decimal)(leasingAgreementDate > 0 ? leasingAgreementDate : (TDateTime)0));

                    // The two passes read differently named fields: T777_LE4 on T777 but
                    // T777x2_LE4 on T777x2. The LE3 reads below follow the same split.
                    Decimal currentValue = (i == 0) ? _adapter.GetGeneralTurboTaxItem(retType, "T777", "T777_LE4", out day) :
                       _adapter.GetGeneralTurboTaxItem(retType, "T777x2", "T777x2_LE4", out day);
                    leasingCostDetails.SetR(6, currentValue);

                    if (i == 0)
                    {
                        // Slot 4 adds the form's LE3 value to its T777_ELC, for example 4,800 +
                        // 600 = 5,400.
                        quebecAmount = Convert.ToDecimal(_adapter.GetFieldValue(retType, "T777", "T777_LE3"))
                            + Convert.ToDecimal(_adapter.GetFieldValue(retType, "T777", "T777_ELC"));
                    }
                    else
                    {
                        quebecAmount = Convert.ToDecimal(_adapter.GetFieldValue(retType, "T777x2", "T777x2_LE3"))
                            + Convert.ToDecimal(_adapter.GetFieldValue(retType, "T777x2", "T777_ELC"));
                    }
                    leasingCostDetails.SetR(4, quebecAmount);

                    if (curRet.TP1License)
                    {
                        // TP59[164] and TP59n[63] each sum the TP59 and TP59x2 values. Neither
                        // depends on i, so a second pass rewrites the same totals.
                        curRet.TP59[164] = Convert.ToDecimal(_adapter.GetFieldValue(retType, "TP59", "TP59_126"))
                            + Convert.ToDecimal(_adapter.GetFieldValue(retType, "TP59x2", "TP59_126"));

                        curRet.TP59n[63] = Convert.ToDecimal(_adapter.GetFieldValue(retType, "TP59", "TP59_123"))
                            + Convert.ToDecimal(_adapter.GetFieldValue(retType, "TP59x2", "TP59_123"));

                        curRet.TP59nAssistantTable.CheckGroup(i);
                        ((TSingleGroup)curRet.TP59nAssistantTable[0]).SetS(0, _adapter.GetFieldText(retType, "TP59", "TP59_NAME_ADJ"));
                        ((TSingleGroup)curRet.TP59nAssistantTable[0]).SetS(1, _adapter.GetFieldText(retType, "TP59", "TP59_SIN_ADJ"));
                    }
                }
            }

            //          Schedule 9
            decimal curContributionCFwD;
            // The federal carry-forward and its memo at slot 32 are written only when DON_CF is
            // positive. Slots 61 and 63 are written every time.
            curContributionCFwD = Convert.ToDecimal(_adapter.GetFieldValue(retType, "DON", "DON_CF"));
            if (curContributionCFwD > 0)
            {
                curRet.T1Donations.AppendMemo(0, 32, curRet.GPFormSet.Strings[T12011Main.mstQuickTaxDonations], true);
                curRet.T1Donations.SetR(32, curContributionCFwD);
            }
            curRet.T1Donations.SetR(61, Convert.ToDecimal(_adapter.GetFieldValue(retType, "DON", "DON_UCF")));
            curRet.T1Donations.SetR(63, Convert.ToDecimal(_adapter.GetFieldValue(retType, "DON", "DON_CEG_CF")));

            if (curRet.TP1License)
            {
                // On the TP side, slot 32 always gets QDON_CF + QDON_POL_CF, even when that total
                // is zero; only the memo waits for a positive total. For example, 400 + 100 = 500
                // writes 500 and adds the memo.
                curContributionCFwD = Convert.ToDecimal(_adapter.GetFieldValue(retType, "QDON", "QDON_CF"))
                    + Convert.ToDecimal(_adapter.GetFieldValue(retType, "QDON", "QDON_POL_CF"));
                curRet.TP1Donations.SetR(32, curContributionCFwD);
                if (curContributionCFwD > 0)
                {
                    curRet.TP1Donations.AppendMemo(0, 32, curRet.GPFormSet.Strings[T12011Main.mstQuickTaxDonations], true);
                }
                curRet.TP1Donations.SetR(41, Convert.ToDecimal(_adapter.GetFieldValue(retType, "QDON", "QDON_UCF")));
                curRet.TP1Donations.SetR(14, Convert.ToDecimal(_adapter.GetFieldValue(retType, "QDON", "QDON_CEG_CF")));
            }

            // T1229
            curRet.T1Resource.SetR(1, Convert.ToDecimal(_adapter.GetFieldValue(retType, "T1229", "T1229_CCEE_16")));
            curRet.T1Resource.SetR(2, Convert.ToDecimal(_adapter.GetFieldValue(retType, "T1229", "T1229_CCDE_16")));
            curRet.T1Resource.SetR(3, Convert.ToDecimal(_adapter.GetFieldValue(retType, "T1229", "T1229_CCOGPE_16")));

            // TP-965-3-2
            curRet.TP96532.SetR(2, Convert.ToDecimal(_adapter.GetFieldValue(retType, "TP96532", "TP96532_10")));
            // Six slots, 27 to 32, take TP96532_24 to TP96532_29 in order, so at i = 3 slot 30
            // receives TP96532_27.
            for (int i = 0; i <= 5; i++)
            {
                curRet.TP96532.SetR(i + 27, Convert.ToDecimal(_adapter.GetFieldValue(retType, "TP96532", $"TP96532_{24 + i}")));
            }

            // Import ABIL Carry Forward
            curRet.T1ABIL.SetR(30, Convert.ToDecimal(_adapter.GetFieldValue(retType, "ABIL", "ABIL_CLA_A"))
                + Convert.ToDecimal(_adapter.GetFieldValue(retType, "ABIL", "ABIL_REF")));

            // TP2321 slot 20 is overridden, with the Used flag, only when TP2321_9 + TP2321_19
            // differs from the T1ABIL[30] total just written. The ABIL assignment must therefore
            // come first.
            quebecAmount = Convert.ToDecimal(_adapter.GetFieldValue(retType, "TP2321", "TP2321_9"))
                + Convert.ToDecimal(_adapter.GetFieldValue(retType, "TP2321", "TP2321_19"));

            if (curRet.T1ABIL[30] != quebecAmount)
            {
                curRet.TP2321.SetR(20, quebecAmount);
                curRet.TP2321.AndOrRF(20, unchecked((FieldFlags)(-1)), FieldFlags.Used);
            }

            //          T936
            curRet.T936.SetR(41, Convert.ToDecimal(_adapter.GetFieldValue(retType, "T936", "T936_16")));
            curRet.T936.SetR(43, Convert.ToDecimal(_adapter.GetFieldValue(retType, "T936", "T936_19")));

            //          FTC
            for (int i = 1; i <= 3; i++)
            {
                // Up to three T1FTC rows can be added, one for each i from 1 to 3. Each positive
                // FTC_CF_C{i} appends a copy with the FTC_COUNT1_C{i} text in text slot 0 and the
                // amount in slot 64. Zero or negative values add nothing, so a positive value only
                // in FTC_CF_C3 yields a single row.
                decimal curFTCIncome = Convert.ToDecimal(_adapter.GetFieldValue(retType, "FTC", "FTC_CF_C" + i));
                if (curFTCIncome > 0)
                {
                    TSingleGroup FTCDetails = curRet.T1FTC[curRet.T1FTC.AddCombination(FieldFlags.T1Line)];
                    FTCDetails.SetS(0, _adapter.GetFieldText(retType, "FTC", "FTC_COUNT1_C" + i));
                    FTCDetails.SetR(64, curFTCIncome);
                }
            }
            curRet.T1MedicalExpenses.SetR(2, Convert.ToDecimal(_adapter.GetFieldValue(retType, "ATTK", "ATTK_98")));

            // _general chooses between the TP77642_C_ and TP77642_O_ field sets. Both fill the
            // table using the 1, 5, 8 … spacing of the loss tables.
            if (_general)
            {
                curRet.TP77642Table.SetR(1, Convert.ToDecimal(_adapter.GetFieldValue(retType, "TP77642", "TP77642_C_90")));
                curRet.TP77642Table.SetR(5, Convert.ToDecimal(_adapter.GetFieldValue(retType, "TP77642", "TP77642_C_91")));
                curRet.TP77642Table.SetR(8, Convert.ToDecimal(_adapter.GetFieldValue(retType, "TP77642", "TP77642_C_92")));
                curRet.TP77642Table.SetR(11, Convert.ToDecimal(_adapter.GetFieldValue(retType, "TP77642", "TP77642_C_93")));
                curRet.TP77642Table.SetR(14, Convert.ToDecimal(_adapter.GetFieldValue(retType, "TP77642", "TP77642_C_94")));
                curRet.TP77642Table.SetR(17, Convert.ToDecimal(_adapter.GetFieldValue(retType, "TP77642", "TP77642_C_95")));
                curRet.TP77642Table.SetR(20, Convert.ToDecimal(_adapter.GetFieldValue(retType, "TP77642", "TP77642_C_96")));
            }
            else
            {
                curRet.TP77642Table.SetR(1, Convert.ToDecimal(_adapter.GetFieldValue(retType, "TP77642", "TP77642_O_90")));
                curRet.TP77642Table.SetR(5, Convert.ToDecimal(_adapter.GetFieldValue(retType, "TP77642", "TP77642_O_91")));
                curRet.TP77642Table.SetR(8, Convert.ToDecimal(_adapter.GetFieldValue(retType, "TP77642", "TP77642_O_92")));
                curRet.TP77642Table.SetR(11, Convert.ToDecimal(_adapter.GetFieldValue(retType, "TP77642", "TP77642_O_93")));
                curRet.TP77642Table.SetR(14, Convert.ToDecimal(_adapter.GetFieldValue(retType, "TP77642", "TP77642_O_94")));
                curRet.TP77642Table.SetR(17, Convert.ToDecimal(_adapter.GetFieldValue(retType, "TP77642", "TP77642_O_95")));
            }

            curRet.T1241.SetR(11, Convert.ToDecimal(_adapter.GetFieldValue(retType, "T1241", "T1241_CBCF")));

            decimal gst370Line2 = Convert.ToDecimal(_adapter.GetFieldValue(retType, "GST370", "GST370_2"));
            decimal gst370Line6 = Convert.ToDecimal(_adapter.GetFieldValue(retType, "GST370", "GST370_6"));
            decimal gst370Line10 = Convert.ToDecimal(_adapter.GetFieldValue(retType, "GST370", "GST370_10"));
            quebecAmount = gst370Line2 * 7 / 107 + gst370Line6 * 15 / 115 + gst370Line10 * 8 / 108;

            // Each GST370 amount is scaled by k / (100 + k) before it is stored; for example,
            // GST370_1 = 2,100 gives 2,100 * 5 / 105 = 100. The multiplication runs before the
            // division, and decimal keeps the fractional part, so 1,000 * 5 / 105 stores about
            // 47.619.
            curRet.T1OtherIncome.SetR(107, Convert.ToDecimal(_adapter.GetFieldValue(retType, "GST370", "GST370_1")) * 5 / 105);
            curRet.T1OtherIncome.SetR(115, Convert.ToDecimal(_adapter.GetFieldValue(retType, "GST370", "GST370_5B")) * 12 / 112);
            curRet.T1OtherIncome.SetR(108, Convert.ToDecimal(_adapter.GetFieldValue(retType, "GST370", "GST370_5C")) * 13 / 113);

            curRet.T1OtherIncome.SetR(116, Convert.ToDecimal(_adapter.GetFieldValue(retType, "GST370", "GST370_5")) * 15 / 115);
            curRet.T1OtherIncome.SetR(117, Convert.ToDecimal(_adapter.GetFieldValue(retType, "GST370", "GST370_9A")) * (decimal)7 / 107);
            curRet.T1OtherIncome.SetR(109, Convert.ToDecimal(_adapter.GetFieldValue(retType, "GST370", "GST370_9B")) * 8 / 108);

            curRet.T1OtherIncome.SetR(118, Convert.ToDecimal(_adapter.GetFieldValue(retType, "GST370", "GST370_9")) * 10 / 110);

            // T1172[0] is set here to T1172_5 + T1172_7 because the TP1129 check further down
            // compares against it.
            curRet.T1172.SetR(0, Convert.ToDecimal(_adapter.GetFieldValue(retType, "T1172", "T1172_5")) + Convert.ToDecimal(_adapter.GetFieldValue(retType, "T1172", "T1172_7")));

            if (curRet.TP1License)
            {
                // T1OtherIncome slot 0 takes VD358_TOT only when that value is positive. Otherwise
                // the slot keeps its current value.
                quebecAmount = Convert.ToDecimal(_adapter.GetFieldValue(retType, "VD358", "VD358_TOT"));
                if (quebecAmount > 0)
                {
                    curRet.T1OtherIncome.SetR(0, quebecAmount);
                }
                quebecAmount = Convert.ToDecimal(_adapter.GetFieldValue(retType, "TP1129", "TP1129_3_1")) + Convert.ToDecimal(_adapter.GetFieldValue(retType, "TP1129", "TP1129_4"));
                // TP1129 slot 11 is overridden, with the Used flag, only when the TP1129_3_1 +
                // TP1129_4 total differs from T1172[0] and TP1129_6 is positive.
                if (curRet.T1172[0] != quebecAmount && Convert.ToDecimal(_adapter.GetFieldValue(retType, "TP1129", "TP1129_6")) > 0)
                {
                    curRet.TP1129.SetR(11, quebecAmount);
                    curRet.TP1129.AndOrRF(11, unchecked((FieldFlags)(-1)), FieldFlags.Used);
                }
            }

            // TP96555 slots 105 and 97 are two-field sums; the other three slots take a single
            // field each.
            curRet.TP96555.SetR(80, Convert.ToDecimal(_adapter.GetFieldValue(retType, "TP96555", "TP96555_17B")));
            curRet.TP96555.SetR(105, Convert.ToDecimal(_adapter.GetFieldValue(retType, "TP96555", "TP96555_45B")) + Convert.ToDecimal(_adapter.GetFieldValue(retType, "TP96555", "TP96555_51B")));
            curRet.TP96555.SetR(97, Convert.ToDecimal(_adapter.GetFieldValue(retType, "TP96555", "TP96555_46B")) + Convert.ToDecimal(_adapter.GetFieldValue(retType, "TP96555", "TP96555_37B")));
            curRet.TP96555.SetR(79, Convert.ToDecimal(_adapter.GetFieldValue(retType, "TP96555", "TP96555_29B")));
            curRet.TP96555.SetR(87, Convert.ToDecimal(_adapter.GetFieldValue(retType, "TP96555", "TP96555_30A")));

            // TP1BeginningCF[26] copies TP1ScheduleT[3], so ATTT_40 has to be stored in ScheduleT
            // before that copy.
            curRet.TP1ScheduleT.SetR(3, Convert.ToDecimal(_adapter.GetFieldValue(retType, "ATTT", "ATTT_40")));
            curRet.TP1BeginningCF.SetR(26, curRet.TP1ScheduleT[3]);
            curRet.TP1ScheduleM.SetR(5, Convert.ToDecimal(_adapter.GetFieldValue(retType, "ATTM", "ATTM_62")));
            curRet.TP1ScheduleN.SetR(36, Convert.ToDecimal(_adapter.GetFieldValue(retType, "ATTN", "ATTN_80")));

            //          Import Student Loan Interest Carry Forward : Loan balance Carry Forward
            curRet.T1Student[26] = MathUtil.CFindMin(Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOANWS", "LOANWS_CF")), Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOANWS", "LOANWS_INT")));

            // The LOANWS_CF balance is spread over T1Student slots 26, 22, 18, 14 and 10. Slot 26
            // takes CFindMin of the balance and LOANWS_INT. Each later slot subtracts LOANWS_INT
            // and every CFP year already used (Y5, then Y4, then Y3), passes the rest through
            // CFindPos, and compares it with the next year through CFindMin. Each formula extends
            // the previous one by one more subtraction.
            curRet.T1Student[22] = MathUtil.CFindMin(MathUtil.CFindPos(Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOANWS", "LOANWS_CF"))
                                                                      - Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOANWS", "LOANWS_INT"))),
                                                    Convert.ToDecimal(_adapter.GetFieldValue(retType, "CFP", "CFP_STL_Y5")));

            curRet.T1Student[18] = MathUtil.CFindMin(MathUtil.CFindPos(Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOANWS", "LOANWS_CF"))
                                                                      - Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOANWS", "LOANWS_INT"))
                                                                      - Convert.ToDecimal(_adapter.GetFieldValue(retType, "CFP", "CFP_STL_Y5"))),
                                                    Convert.ToDecimal(_adapter.GetFieldValue(retType, "CFP", "CFP_STL_Y4")));

            curRet.T1Student[14] = MathUtil.CFindMin(MathUtil.CFindPos(Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOANWS", "LOANWS_CF"))
                                                                      - Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOANWS", "LOANWS_INT"))
                                                                      - Convert.ToDecimal(_adapter.GetFieldValue(retType, "CFP", "CFP_STL_Y5"))
                                                                      - Convert.ToDecimal(_adapter.GetFieldValue(retType, "CFP", "CFP_STL_Y4"))),
                                                    Convert.ToDecimal(_adapter.GetFieldValue(retType, "CFP", "CFP_STL_Y3")));
            curRet.T1Student[10] = MathUtil.CFindMin(MathUtil.CFindPos(Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOANWS", "LOANWS_CF"))
                                                                      - Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOANWS", "LOANWS_INT"))
                                                                      - Convert.ToDecimal(_adapter.GetFieldValue(retType, "CFP", "CFP_STL_Y5"))
                                                                      - Convert.ToDecimal(_adapter.GetFieldValue(retType, "CFP", "CFP_STL_Y4"))
                                                                      - Convert.ToDecimal(_adapter.GetFieldValue(retType, "CFP", "CFP_STL_Y3"))),
                                                    Convert.ToDecimal(_adapter.GetFieldValue(retType, "CFP", "CFP_STL_Y2")));

            curRet.Schedule11.SetR(10, Convert.ToDecimal(_adapter.GetFieldValue(retType, "S11", "S11_21")));

            // The T1_RESIDE text is turned into a number by T1TaxUtil and cast to T1Province. Any
            // value not named in a case leaves the switch without writing anything. The same
            // conversion is repeated for the T5006 switch at the end.
            switch ((T1Province)Intuit.Tax.Canada.T1.Util.T1TaxUtil.T1Post2001ProvinceToNumberWithFrench(_adapter.GetFieldText(retType, "T1", "T1_RESIDE")))
            {
                // Alberta writes its S11 slot 10 and appends the tuition memo without first
                // checking that the amount is positive. Every other province case here gates both
                // on a positive S11 field. AB428 slot 163 is CFindPos of AB428_ROY minus
                // AB428_POL3.
                case T1Province.Alberta:
                    curRet.AB428.SetR(163, MathUtil.CFindPos(Convert.ToDecimal(_adapter.GetFieldValue(retType, "AB428", "AB428_ROY")) - Convert.ToDecimal(_adapter.GetFieldValue(retType, "AB428", "AB428_POL3"))));
                    curRet.ABS11.SetR(10, Convert.ToDecimal(_adapter.GetFieldValue(retType, "ABS11", "ABS11_19")));
                    curRet.ABS11.AppendMemo(0, 10, curRet.ResourceStrings[T12011Main.mstTaxPrepTuitionandEducation], false);
                    break;
                case T1Province.BC:
                    // BC479[40] is CFindPos of BC479_564 + BC479_6050 + BC479_UNU - BC479_Q. For
                    // example, 300 + 200 + 100 - 150 passes 450 in.
                    curRet.BC479[40] = MathUtil.CFindPos(Convert.ToDecimal(_adapter.GetFieldValue(retType, "BC479", "BC479_564"))
                        + Convert.ToDecimal(_adapter.GetFieldValue(retType, "BC479", "BC479_6050"))
                        + Convert.ToDecimal(_adapter.GetFieldValue(retType, "BC479", "BC479_UNU"))
                        - Convert.ToDecimal(_adapter.GetFieldValue(retType, "BC479", "BC479_Q")));

                    if (Convert.ToDecimal(_adapter.GetFieldValue(retType, "BCS11", "BCS11_19")) > 0)
                    {
                        curRet.BCS11.SetR(10, Convert.ToDecimal(_adapter.GetFieldValue(retType, "BCS11", "BCS11_19")));
                        curRet.BCS11.AppendMemo(0, 10, curRet.ResourceStrings[T12011Main.mstTaxPrepTuitionandEducation], false);
                    }
                    break;
                case T1Province.Manitoba:
                    // The three MB479_SPO texts are each trimmed and joined with nothing between
                    // them, so " AB ", "CD" and "" become "ABCD".
                    curRet.MB479.S[1] = _adapter.GetFieldText(retType, "MB479", "MB479_SPO").Trim()
                        + _adapter.GetFieldText(retType, "MB479", "MB479_SPO1").Trim()
                        + _adapter.GetFieldText(retType, "MB479", "MB479_SPO2").Trim();

                    // Residence rows are packed. Only a source with a positive MB479_PT{i} takes a
                    // row, at residenceCount. If PT1 is 0 and PT2 is positive, the AD2, SH2, LL2
                    // and RN2 texts land in row 0, leaving row 1 for the next match.
                    int residenceCount = 0;
                    for (int i = 1; i <= 5; i++)
                    {
                        if (_adapter.GetFieldValue(retType, "MB479", "MB479_PT" + i) > 0)
                        {
                            curRet.MB479Residence.CheckGroup(residenceCount);
                            ((TSingleGroup)curRet.MB479Residence[residenceCount]).SetS(0, _adapter.GetFieldText(retType, "MB479", "MB479_AD" + i));
                            ((TSingleGroup)curRet.MB479Residence[residenceCount]).SetS(4, _adapter.GetFieldText(retType, "MB479", "MB479_SH" + i));
                            ((TSingleGroup)curRet.MB479Residence[residenceCount]).SetS(1, _adapter.GetFieldText(retType, "MB479", "MB479_LL" + i));
                            ((TSingleGroup)curRet.MB479Residence[residenceCount]).SetS(3, _adapter.GetFieldText(retType, "MB479", "MB479_RN" + i));
                            residenceCount++;
                        }
                    }

                    // Worksheet rows are packed the same way, keyed on a non-empty
                    // MB479_PC_NAME{i}. A null or empty name leaves no row and does not advance
                    // worksheetCount.
                    int worksheetCount = 0;
                    for (int i = 1; i <= 3; i++)
                    {
                        string name = _adapter.GetFieldText(retType, "MB479", "MB479_PC_NAME" + i);
                        if (!String.IsNullOrEmpty(name))
                        {
                            curRet.MB479WorksheetTable.CheckGroup(worksheetCount);
                            ((TSingleGroup)curRet.MB479WorksheetTable[worksheetCount]).SetS(0, name);
                            worksheetCount++;
                        }
                    }

                    if (Convert.ToDecimal(_adapter.GetFieldValue(retType, "MBS11", "MBS11_21")) > 0)
                    {
                        curRet.MBS11.SetR(10, Convert.ToDecimal(_adapter.GetFieldValue(retType, "MBS11", "MBS11_21")));
                        // Manitoba's S11 memo uses mstPleaseVerifyTuitionCarryforward, while the
                        // other provinces use mstTaxPrepTuitionandEducation.
                        curRet.MBS11.AppendMemo(0, 10, curRet.ResourceStrings[T12011Main.mstPleaseVerifyTuitionCarryforward], false);
                    }

                    // T12561 and T4164 are filled only for Manitoba residents, because these
                    // writes sit inside this case.
                    curRet.T12561.SetR(8, Convert.ToDecimal(_adapter.GetFieldValue(retType, "T12561", "T12561_9")));

                    curRet.T4164.SetR(20, Convert.ToDecimal(_adapter.GetFieldValue(retType, "T4164", "T4164_15")));
                    curRet.T4164.SetR(22, Convert.ToDecimal(_adapter.GetFieldValue(retType, "T4164", "T4164_6133")));
                    curRet.T4164.SetR(24, Convert.ToDecimal(_adapter.GetFieldValue(retType, "T4164", "T4164_6141")));
                    curRet.T4164.SetR(17, Convert.ToDecimal(_adapter.GetFieldValue(retType, "T4164", "T4164_6142")));
                    break;
                case T1Province.NewBrunswick:
                    if (Convert.ToDecimal(_adapter.GetFieldValue(retType, "NBS11", "NBS11_21")) > 0)
                    {
                        curRet.NBS11.SetR(10, Convert.ToDecimal(_adapter.GetFieldValue(retType, "NBS11", "NBS11_21")));
                        curRet.NBS11.AppendMemo(0, 10, curRet.ResourceStrings[T12011Main.mstTaxPrepTuitionandEducation], false);
                    }
                    break;
                case T1Province.NL:
                    // T1272 and T1297 slot 2 are written only for this province, ahead of the
                    // usual gated S11 step.
                    curRet.T1272.SetR(2, Convert.ToDecimal(_adapter.GetFieldValue(retType, "T1272", "T1272_58_1")));
                    curRet.T1297.SetR(2, Convert.ToDecimal(_adapter.GetFieldValue(retType, "T1297", "T1297_13")));
                    if (Convert.ToDecimal(_adapter.GetFieldValue(retType, "NFS11", "NFS11_19")) > 0)
                    {
                        curRet.NFS11.SetR(10, Convert.ToDecimal(_adapter.GetFieldValue(retType, "NFS11", "NFS11_19")));
                        curRet.NFS11.AppendMemo(0, 10, curRet.ResourceStrings[T12011Main.mstTaxPrepTuitionandEducation], false);
                    }
                    break;
                case T1Province.NS:
                    curRet.T1285.SetR(2, Convert.ToDecimal(_adapter.GetFieldValue(retType, "T1285", "T1285_15")));

                    quebecAmount = Convert.ToDecimal(_adapter.GetFieldValue(retType, "NSS11", "NSS11_19"));
                    if (Convert.ToDecimal(_adapter.GetFieldValue(retType, "NSS11", "NSS11_19")) > 0)
                    {
                        curRet.NSS11.SetR(10, Convert.ToDecimal(_adapter.GetFieldValue(retType, "NSS11", "NSS11_19")));
                        curRet.NSS11.AppendMemo(0, 10, curRet.ResourceStrings[T12011Main.mstTaxPrepTuitionandEducation], false);
                    }
                    break;
                case T1Province.ONT:
                    if (Convert.ToDecimal(_adapter.GetFieldValue(retType, "ONS11", "ONS11_19")) > 0)
                    {
                        curRet.ONS11.SetR(10, Convert.ToDecimal(_adapter.GetFieldValue(retType, "ONS11", "ONS11_19")));
                        curRet.ONS11.AppendMemo(0, 10, curRet.ResourceStrings[T12011Main.mstTaxPrepTuitionandEducation], false);
                    }
                    break;
                case T1Province.PEI:
                    if (Convert.ToDecimal(_adapter.GetFieldValue(retType, "PES11", "PES11_19")) > 0)
                    {
                        curRet.PES11.SetR(10, Convert.ToDecimal(_adapter.GetFieldValue(retType, "PES11", "PES11_19")));
                        curRet.PES11.AppendMemo(0, 10, curRet.ResourceStrings[T12011Main.mstTaxPrepTuitionandEducation], false);
                    }
                    break;
                case T1Province.NWT:
                    // NT428 slot 131 is the plain difference NT479_30 - NT479_35, with no
                    // CFindPos, so 100 - 250 stores -150. Nunavut's NU479 slot 29 below is built
                    // the same way.
                    curRet.NT428.SetR(131, Convert.ToDecimal(_adapter.GetFieldValue(retType, "NT479", "NT479_30"))
                        - Convert.ToDecimal(_adapter.GetFieldValue(retType, "NT479", "NT479_35")));

                    if (Convert.ToDecimal(_adapter.GetFieldValue(retType, "NTS11", "NTS11_19")) > 0)
                    {
                        curRet.NTS11.SetR(10, Convert.ToDecimal(_adapter.GetFieldValue(retType, "NTS11", "NTS11_19")));
                        curRet.NTS11.AppendMemo(0, 10, curRet.ResourceStrings[T12011Main.mstTaxPrepTuitionandEducation], false);
                    }
                    break;
                case T1Province.Nunavut:
                    curRet.NU479.SetR(29, Convert.ToDecimal(_adapter.GetFieldValue(retType, "NU479", "NU479_21"))
                        - Convert.ToDecimal(_adapter.GetFieldValue(retType, "NU479", "NU479_26")));

                    if (Convert.ToDecimal(_adapter.GetFieldValue(retType, "NUS11", "NUS11_19")) > 0)
                    {
                        curRet.NUS11.SetR(10, Convert.ToDecimal(_adapter.GetFieldValue(retType, "NUS11", "NUS11_19")));
                        curRet.NUS11.AppendMemo(0, 10, curRet.ResourceStrings[T12011Main.mstTaxPrepTuitionandEducation], false);
                    }
                    break;
                case T1Province.Saskathewan:
                    // SK428 slot 67 passes SK428_78 minus SK428_6361, _6362 and _6363 through
                    // CFindPos, and slot 12 does the same with SK428_59 - SK428_66_1. Slot 10 is
                    // CFindMin of the two TOOLS fields added together and CFindPos of SK428_ETTC -
                    // SK428_PREV.
                    curRet.SK428.SetR(67, MathUtil.CFindPos(Convert.ToDecimal(_adapter.GetFieldValue(retType, "SK428", "SK428_78"))
                        - Convert.ToDecimal(_adapter.GetFieldValue(retType, "SK428", "SK428_6361"))
                        - Convert.ToDecimal(_adapter.GetFieldValue(retType, "SK428", "SK428_6362"))
                        - Convert.ToDecimal(_adapter.GetFieldValue(retType, "SK428", "SK428_6363"))));

                    curRet.SK428.SetR(12, MathUtil.CFindPos(Convert.ToDecimal(_adapter.GetFieldValue(retType, "SK428", "SK428_59"))
                        - Convert.ToDecimal(_adapter.GetFieldValue(retType, "SK428", "SK428_66_1"))));

                    curRet.SK428.SetR(10, MathUtil.CFindMin(Convert.ToDecimal(_adapter.GetFieldValue(retType, "SK428", "SK428_TOOLS"))
                        + Convert.ToDecimal(_adapter.GetFieldValue(retType, "SK428", "SK428_TOOLS2")),
                        MathUtil.CFindPos(Convert.ToDecimal(_adapter.GetFieldValue(retType, "SK428", "SK428_ETTC"))
                        - Convert.ToDecimal(_adapter.GetFieldValue(retType, "SK428", "SK428_PREV")))));

                    curRet.SK479.SetR(1, Convert.ToDecimal(_adapter.GetFieldValue(retType, "SK479", "SK479_14")));
                    if (Convert.ToDecimal(_adapter.GetFieldValue(retType, "SKS11", "SKS11_19")) > 0)
                    {
                        curRet.SKS11.SetR(10, Convert.ToDecimal(_adapter.GetFieldValue(retType, "SKS11", "SKS11_19")));
                        curRet.SKS11.AppendMemo(0, 10, curRet.ResourceStrings[T12011Main.mstTaxPrepTuitionandEducation], false);
                    }
                    break;
                case T1Province.YT:
                    if (Convert.ToDecimal(_adapter.GetFieldValue(retType, "YTS11", "YTS11_19")) > 0)
                    {
                        curRet.YTS11.SetR(10, Convert.ToDecimal(_adapter.GetFieldValue(retType, "YTS11", "YTS11_19")));
                        curRet.YTS11.AppendMemo(0, 10, curRet.ResourceStrings[T12011Main.mstTaxPrepTuitionandEducation], false);
                    }

                    // YT479[40] is CFindPos of YT479_INVTAXCR_TOT minus the sum of the four SBITC
                    // fields. With 1,000 and 200 + 100 + 50 + 0, the value passed in is 650.
                    curRet.YT479[40] = MathUtil.CFindPos(Convert.ToDecimal(_adapter.GetFieldValue(retType, "YT479", "YT479_INVTAXCR_TOT"))
                        - (Convert.ToDecimal(_adapter.GetFieldValue(retType, "YT479", "YT479_SBITC_1"))
                        + Convert.ToDecimal(_adapter.GetFieldValue(retType, "YT479", "YT479_CBY1_SBITC"))
                        + Convert.ToDecimal(_adapter.GetFieldValue(retType, "YT479", "YT479_CBY2_SBITC"))
                        + Convert.ToDecimal(_adapter.GetFieldValue(retType, "YT479", "YT479_CBY3_SBITC"))));
                    break;
            }

            // T1256 slot 1 and T1258 slot 2 each pass a single field through CFindPos.
            curRet.T1256.SetR(1, MathUtil.CFindPos(Convert.ToDecimal(_adapter.GetFieldValue(retType, "T1256", "T1256_14"))));
            curRet.T1258.SetR(2, MathUtil.CFindPos(Convert.ToDecimal(_adapter.GetFieldValue(retType, "T1258", "T1258_14"))));

            // T691Table uses the same 1, 5, 8 … 20 spacing as the loss tables, filled with
            // T691_C_Y2 to T691_C_Y8 in order.
            curRet.T691Table.SetR(1, Convert.ToDecimal(_adapter.GetFieldValue(retType, "T691", "T691_C_Y2")));
            curRet.T691Table.SetR(5, Convert.ToDecimal(_adapter.GetFieldValue(retType, "T691", "T691_C_Y3")));
            curRet.T691Table.SetR(8, Convert.ToDecimal(_adapter.GetFieldValue(retType, "T691", "T691_C_Y4")));
            curRet.T691Table.SetR(11, Convert.ToDecimal(_adapter.GetFieldValue(retType, "T691", "T691_C_Y5")));
            curRet.T691Table.SetR(14, Convert.ToDecimal(_adapter.GetFieldValue(retType, "T691", "T691_C_Y6")));
            curRet.T691Table.SetR(17, Convert.ToDecimal(_adapter.GetFieldValue(retType, "T691", "T691_C_Y7")));
            curRet.T691Table.SetR(20, Convert.ToDecimal(_adapter.GetFieldValue(retType, "T691", "T691_C_Y8")));

            curRet.T89.SetR(1, Convert.ToDecimal(_adapter.GetFieldValue(retType, "T89", "T89_D")));

            // INST_A to INST_J fill slots 3 to 33 in order, with slot 9 holding INST_C + INST_D
            // together. Slots 12 and 30 are not written here. Slot 45 comes from T1_421 on the T1
            // form rather than from INST.
            curRet.T1Instalments.SetR(3, Convert.ToDecimal(_adapter.GetFieldValue(retType, "INST", "INST_A")));
            curRet.T1Instalments.SetR(6, Convert.ToDecimal(_adapter.GetFieldValue(retType, "INST", "INST_B")));
            curRet.T1Instalments.SetR(9, Convert.ToDecimal(_adapter.GetFieldValue(retType, "INST", "INST_C")) + Convert.ToDecimal(_adapter.GetFieldValue(retType, "INST", "INST_D")));
            curRet.T1Instalments.SetR(15, Convert.ToDecimal(_adapter.GetFieldValue(retType, "INST", "INST_E")));
            curRet.T1Instalments.SetR(18, Convert.ToDecimal(_adapter.GetFieldValue(retType, "INST", "INST_F")));
            curRet.T1Instalments.SetR(21, Convert.ToDecimal(_adapter.GetFieldValue(retType, "INST", "INST_G")));
            curRet.T1Instalments.SetR(24, Convert.ToDecimal(_adapter.GetFieldValue(retType, "INST", "INST_H")));
            curRet.T1Instalments.SetR(27, Convert.ToDecimal(_adapter.GetFieldValue(retType, "INST", "INST_I")));
            curRet.T1Instalments.SetR(33, Convert.ToDecimal(_adapter.GetFieldValue(retType, "INST", "INST_J")));
            curRet.T1Instalments.SetR(45, Convert.ToDecimal(_adapter.GetFieldValue(retType, "T1", "T1_421")));

            // Group 0 of T2038STable is ensured before its slot 10 receives T2038_CFF. The memo
            // after it is added only when that same field is positive.
            curRet.T2038STable.CheckGroup(0);
            ((TSingleGroup)curRet.T2038STable[0]).SetR(10, Convert.ToDecimal(_adapter.GetFieldValue(retType, "T2038", "T2038_CFF")));
            if (Convert.ToDecimal(_adapter.GetFieldValue(retType, "T2038", "T2038_CFF")) > 0)
            {
                ((TSingleGroup)curRet.T2038STable[0]).AppendMemo(0, 10, string.Format(curRet.GPFormSet.Strings[T12011Main.mstQuickTaxITCClaimPreviousYear], quebecAmount), true);
            }

            // T5006
            curRet.T5006.SetR(27, Convert.ToDecimal(_adapter.GetFieldValue(retType, "LSVCC", "LSVCC_CF")));
            // T5006 slot 27 is always written, and slots 40 and 41 only with TP1License. Slot 28
            // is written only for YT or NWT, each from its own LSVCC field; for any other province
            // it is not touched here.
            if (curRet.TP1License)
            {
                curRet.T5006.SetR(40, Convert.ToDecimal(_adapter.GetFieldValue(retType, "LSVCC", "LSVCC_QC_CF")));
                curRet.T5006.SetR(41, Convert.ToDecimal(_adapter.GetFieldValue(retType, "LSVCC", "LSVCC_QC_CF_25")));
            }
            switch ((T1Province)Intuit.Tax.Canada.T1.Util.T1TaxUtil.T1Post2001ProvinceToNumberWithFrench(_adapter.GetFieldText(retType, "T1", "T1_RESIDE")))
            {
                case T1Province.YT:
                    curRet.T5006.SetR(28, Convert.ToDecimal(_adapter.GetFieldValue(retType, "LSVCC", "LSVCC_YT_FORWARD")));
                    break;
                case T1Province.NWT:
                    curRet.T5006.SetR(28, Convert.ToDecimal(_adapter.GetFieldValue(retType, "LSVCC", "LSVCC_NT_FORWARD")));
                    break;
            }
        }
    }
}
