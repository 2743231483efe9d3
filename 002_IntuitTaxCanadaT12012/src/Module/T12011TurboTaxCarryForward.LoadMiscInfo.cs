/*
 * Copies prior-year carry-forward amounts into the current-year return curRet. LoadMiscInfo reads
 * each value from _adapter by return type, form code and field code, converts numeric reads with
 * Convert.ToDecimal, and writes the value to a numbered slot of a form or table on curRet,
 * sometimes after summing fields, scaling them or passing them through MathUtil helpers. Blocks
 * guarded by curRet.TP1License fill the TP-prefixed forms. Many of those blocks compare a freshly
 * read amount with a T1 slot written earlier in the same call and write the TP slot only when the
 * two differ, so the T1 writes must stay ahead of those comparisons. Repeating groups are either
 * added as generated combinations or written into rows indexed after a CheckGroup call. The
 * province parsed from the T1_RESIDE text selects a per-province switch, and a second switch on
 * the same text sets T5006 slot 28; the locals temp and singleGroup are reused as scratch across
 * blocks.
 */
using Intuit.Tax.Canada.T1;
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.Canada.T12012.Client;
using Intuit.Tax.Canada.T12011.CarryForward.TurboTax;
using Intuit.Tax.Engine;
using Intuit.Tax.Engine.Client;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.ProfileSupport.Misc;
using Intuit.Tax.ProfileSupport.Province;
using Intuit.Tax.ProfileSupport.Util;
using ProFileTL.Field;
using System;
using System.Linq;

namespace Intuit.Tax.Canada.T12012.Module
{
    public partial class T12011TurboTaxCarryForward : T1.Module.TT1CarryForwardModule
    {
        /// <summary>
        /// Steps run strictly top to bottom, and several later steps read back slots set earlier in
        /// this method, so moving a block can change what it compares against. The adapter is
        /// queried again at each use, so the same field code is often read more than once, for
        /// example HBP_STMT_D or LOANWS_CF. Every numeric read goes through Convert.ToDecimal
        /// before any arithmetic or comparison.
        /// </summary>
        internal void LoadMiscInfo(T12012Client curRet, int retType, T12012Client t1Spouse)
        {
            // A straight one-field copy: T1206_B goes into slot 87 with no condition, so a zero
            // prior-year value still overwrites the slot.
            curRet.T1206.SetR(87, Convert.ToDecimal(_adapter.GetFieldValue(retType, "T1206", "T1206_B")));

            // Seven T2017 amounts map one field code to one slot (6681→1, 6688→7, 6692→13,
            // 6699→18, 6704→25, 6684→71, 6685→73). The slot numbers are not in field-code order,
            // so adding a field means adding a new explicit pair rather than extending a pattern.
            curRet.T2017.SetR(1, Convert.ToDecimal(_adapter.GetFieldValue(retType, "T2017", "T2017_6681")));
            curRet.T2017.SetR(7, Convert.ToDecimal(_adapter.GetFieldValue(retType, "T2017", "T2017_6688")));
            curRet.T2017.SetR(13, Convert.ToDecimal(_adapter.GetFieldValue(retType, "T2017", "T2017_6692")));
            curRet.T2017.SetR(18, Convert.ToDecimal(_adapter.GetFieldValue(retType, "T2017", "T2017_6699")));
            curRet.T2017.SetR(25, Convert.ToDecimal(_adapter.GetFieldValue(retType, "T2017", "T2017_6704")));
            curRet.T2017.SetR(71, Convert.ToDecimal(_adapter.GetFieldValue(retType, "T2017", "T2017_6684")));
            curRet.T2017.SetR(73, Convert.ToDecimal(_adapter.GetFieldValue(retType, "T2017", "T2017_6685")));
            // The three text fields T1DD_702 to T1DD_704 go into text slots 19 to 21. The branch
            // below may reuse them for slots 22 to 24, so these three writes must come first.
            curRet.T1DD.SetS(19, _adapter.GetFieldText(retType, "T1DD", "T1DD_702"));
            curRet.T1DD.SetS(20, _adapter.GetFieldText(retType, "T1DD", "T1DD_703"));
            curRet.T1DD.SetS(21, _adapter.GetFieldText(retType, "T1DD", "T1DD_704"));
            // Only a value of exactly 1 in T1DD_701 takes the reuse path. Any other value,
            // including 0 or 2, reads the separate fields T1DD_705 to T1DD_707. For example, with
            // 701 = 1, whatever was read for 702 also lands in slot 22, and 705 is never read.
            if (Convert.ToDecimal(_adapter.GetFieldValue(retType, "T1DD", "T1DD_701")) == 1)
            {
                curRet.T1DD.SetS(22, curRet.T1DD.S[19]);
                curRet.T1DD.SetS(23, curRet.T1DD.S[20]);
                curRet.T1DD.SetS(24, curRet.T1DD.S[21]);
            }
            else
            {
                // In this branch slots 22 to 24 come from their own prior-year fields and can
                // differ from slots 19 to 21.
                curRet.T1DD.SetS(22, _adapter.GetFieldText(retType, "T1DD", "T1DD_705"));
                curRet.T1DD.SetS(23, _adapter.GetFieldText(retType, "T1DD", "T1DD_706"));
                curRet.T1DD.SetS(24, _adapter.GetFieldText(retType, "T1DD", "T1DD_707"));
            }
            // LOSS_NCC_89 goes to slot 135, outside the pattern used by the rest of this run.
            // LOSS_NCC_90 to _96 then fill slots 1, 5, 8, 11, 14, 17 and 20, which is a gap of
            // four after the first slot and three after that. For example, LOSS_NCC_93 lands in
            // slot 11.
            curRet.T1NonCapitalLosses.SetR(135, Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOSS", "LOSS_NCC_89")));
            curRet.T1NonCapitalLosses.SetR(1, Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOSS", "LOSS_NCC_90")));
            curRet.T1NonCapitalLosses.SetR(5, Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOSS", "LOSS_NCC_91")));
            curRet.T1NonCapitalLosses.SetR(8, Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOSS", "LOSS_NCC_92")));
            curRet.T1NonCapitalLosses.SetR(11, Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOSS", "LOSS_NCC_93")));
            curRet.T1NonCapitalLosses.SetR(14, Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOSS", "LOSS_NCC_94")));
            curRet.T1NonCapitalLosses.SetR(17, Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOSS", "LOSS_NCC_95")));
            curRet.T1NonCapitalLosses.SetR(20, Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOSS", "LOSS_NCC_96")));
            // The RFC run covers ten field codes, 87 to 96, in slots 41, 45, 48 and then every
            // third slot up to 69. For example, LOSS_RFC_90 lands in slot 51. The TP comparison
            // block later checks these same slot numbers.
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
            // The FFC run repeats the same spacing from slot 91: 87→91, 88→95, then +3 per code up
            // to 96→119. For example, LOSS_FFC_92 lands in slot 107.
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
            // This single end-of-period amount goes into slot 130 and has no counterpart in the TP
            // comparison block below.
            curRet.T1NonCapitalLosses.SetR(130, Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOSS", "LOSS_LPL_END")));

            // T1LPP uses the same 1, 5, 8, …, 20 spacing as the NCC run, for LOSS_LPC_90 to _96.
            // The TP block later mirrors these into TP1LPP at identical slot numbers.
            curRet.T1LPP.SetR(1, Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOSS", "LOSS_LPC_90")));
            curRet.T1LPP.SetR(5, Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOSS", "LOSS_LPC_91")));
            curRet.T1LPP.SetR(8, Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOSS", "LOSS_LPC_92")));
            curRet.T1LPP.SetR(11, Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOSS", "LOSS_LPC_93")));
            curRet.T1LPP.SetR(14, Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOSS", "LOSS_LPC_94")));
            curRet.T1LPP.SetR(17, Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOSS", "LOSS_LPC_95")));
            curRet.T1LPP.SetR(20, Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOSS", "LOSS_LPC_96")));

            // Slots 1 to 4 take field codes 84, 85, 88 and 90. The TP comparison below sums
            // several QLOSS fields against each of these four slots, so slot n here pairs with a
            // group of TP fields rather than a single one.
            curRet.T1NetCapitalLosses.SetR(1, Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOSS", "LOSS_CLC_84")));
            curRet.T1NetCapitalLosses.SetR(2, Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOSS", "LOSS_CLC_85")));
            curRet.T1NetCapitalLosses.SetR(3, Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOSS", "LOSS_CLC_88")));
            curRet.T1NetCapitalLosses.SetR(4, Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOSS", "LOSS_CLC_90")));
            curRet.T1NetCapitalLosses.SetR(26, Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOSS", "LOSS_CLC_2000")));
            // Slot 27 holds a sum of two fields, e.g. LOSS_NCL_96 = 300 and LOSS_CLC_2001 = 200
            // give 500. Because of this, the TP comparison for the 2001-onward amounts reads
            // LOSS_CLC_2001 directly instead of using slot 27.
            curRet.T1NetCapitalLosses.SetR(27, Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOSS", "LOSS_NCL_96")) +
                Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOSS", "LOSS_CLC_2001")));

            // Every check in this block has the same shape. It reads a TP-side amount (sometimes a
            // sum of fields), compares it with the T1 slot filled above, and only on a mismatch
            // writes it to the TP form and calls AndOrRF on that slot with an all-bits-set mask,
            // (FieldFlags)(-1), and FieldFlags.Local. Equal amounts leave the TP slot untouched.
            // For example, QLOSS_CLC_84 = 1000 against T1NetCapitalLosses[1] = 1000 writes
            // nothing, while 1200 writes 1200 to TP729 slot 0.
            if (curRet.TP1License)
            {
                decimal qlCapLossField = Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_CLC_84"));
                if (qlCapLossField != curRet.T1NetCapitalLosses[1])
                {
                    curRet.TP729.SetR(0, qlCapLossField);
                    curRet.TP729.AndOrRF(0, (FieldFlags)(-1), FieldFlags.Local);
                }
                // Three TP fields are summed against the single T1 slot 2. For example, 100 + 50 +
                // 25 = 175 equals a slot value of 175, so TP729 slot 2 is left alone. TP729 uses
                // the even slots 0, 2, 4 and 6 for T1 slots 1 to 4.
                qlCapLossField = Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_CLC_85")) +
                    Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_CLC_86")) +
                    Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_CLC_87"));
                if (qlCapLossField != curRet.T1NetCapitalLosses[2])
                {
                    curRet.TP729.SetR(2, qlCapLossField);
                    curRet.TP729.AndOrRF(2, (FieldFlags)(-1), FieldFlags.Local);
                }
                // Two TP fields, 88 and 89, are summed against T1 slot 3, which was filled from
                // LOSS_CLC_88 alone. A mismatch goes to TP729 slot 4.
                qlCapLossField = Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_CLC_88")) +
                    Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_CLC_89"));
                if (qlCapLossField != curRet.T1NetCapitalLosses[3])
                {
                    curRet.TP729.SetR(4, qlCapLossField);
                    curRet.TP729.AndOrRF(4, (FieldFlags)(-1), FieldFlags.Local);
                }
                // Ten TP fields, 90 to 99, are summed against T1 slot 4, which holds only
                // LOSS_CLC_90. A mismatch goes to TP729 slot 6, the last of the even-numbered
                // pairs.
                qlCapLossField = Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_CLC_90")) +
                    Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_CLC_91")) +
                    Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_CLC_92")) +
                    Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_CLC_93")) +
                    Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_CLC_94")) +
                    Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_CLC_95")) +
                    Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_CLC_96")) +
                    Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_CLC_97")) +
                    Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_CLC_98")) +
                    Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_CLC_99"));
                if (qlCapLossField != curRet.T1NetCapitalLosses[4])
                {
                    curRet.TP729.SetR(6, qlCapLossField);
                    curRet.TP729.AndOrRF(6, (FieldFlags)(-1), FieldFlags.Local);
                }
                curRet.T1NetCapitalLosses.SetR(26, Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOSS", "LOSS_CLC_2000")));
                // The ten QLOSS_CLC_2001 to _2010 amounts are summed and compared with a fresh
                // read of LOSS_CLC_2001, not with T1NetCapitalLosses[27], which also contains
                // LOSS_NCL_96. A difference goes to TP729 slot 47.
                qlCapLossField = Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_CLC_2001")) +
                            Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_CLC_2002")) +
                            Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_CLC_2003")) +
                            Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_CLC_2004")) +
                            Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_CLC_2005")) +
                            Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_CLC_2006")) +
                            Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_CLC_2007")) +
                            Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_CLC_2008")) +
                            Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_CLC_2009")) +
                            Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_CLC_2010"));
                decimal regCapLossField = Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOSS", "LOSS_CLC_2001"));
                if (qlCapLossField != regCapLossField)
                {
                    curRet.TP729.SetR(47, qlCapLossField);
                    curRet.TP729.AndOrRF(47, (FieldFlags)(-1), FieldFlags.Local);
                }
                // QLOSS_CLC_2000 is compared with slot 26, which has just been set from
                // LOSS_CLC_2000. A mismatch lands in TP729 slot 19, out of the even-numbered
                // sequence used above.
                qlCapLossField = Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_CLC_2000"));
                if (qlCapLossField != curRet.T1NetCapitalLosses[26])
                {
                    curRet.TP729.SetR(19, qlCapLossField);
                    curRet.TP729.AndOrRF(19, (FieldFlags)(-1), FieldFlags.Local);
                }

                // The next seven checks mirror T1LPP into TP1LPP at the same slot numbers, 1, 5,
                // 8, …, 20. Each check is independent, so one mismatched year does not affect the
                // others.
                qlCapLossField = Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOSS", "LOSS_LPC_90"));
                if (qlCapLossField != curRet.T1LPP[1])
                {
                    curRet.TP1LPP.SetR(1, qlCapLossField);
                    curRet.TP1LPP.AndOrRF(1, (FieldFlags)(-1), FieldFlags.Local);
                }
                qlCapLossField = Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_LPC_91"));
                if (qlCapLossField != curRet.T1LPP[5])
                {
                    curRet.TP1LPP.SetR(5, qlCapLossField);
                    curRet.TP1LPP.AndOrRF(5, (FieldFlags)(-1), FieldFlags.Local);
                }
                qlCapLossField = Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_LPC_92"));
                if (qlCapLossField != curRet.T1LPP[8])
                {
                    curRet.TP1LPP.SetR(8, qlCapLossField);
                    curRet.TP1LPP.AndOrRF(8, (FieldFlags)(-1), FieldFlags.Local);
                }
                qlCapLossField = Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_LPC_93"));
                if (qlCapLossField != curRet.T1LPP[11])
                {
                    curRet.TP1LPP.SetR(11, qlCapLossField);
                    curRet.TP1LPP.AndOrRF(11, (FieldFlags)(-1), FieldFlags.Local);
                }
                qlCapLossField = Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_LPC_94"));
                if (qlCapLossField != curRet.T1LPP[14])
                {
                    curRet.TP1LPP.SetR(14, qlCapLossField);
                    curRet.TP1LPP.AndOrRF(14, (FieldFlags)(-1), FieldFlags.Local);
                }
                qlCapLossField = Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_LPC_95"));
                if (qlCapLossField != curRet.T1LPP[17])
                {
                    curRet.TP1LPP.SetR(17, qlCapLossField);
                    curRet.TP1LPP.AndOrRF(17, (FieldFlags)(-1), FieldFlags.Local);
                }
                qlCapLossField = Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_LPC_96"));
                if (qlCapLossField != curRet.T1LPP[20])
                {
                    curRet.TP1LPP.SetR(20, qlCapLossField);
                    curRet.TP1LPP.AndOrRF(20, (FieldFlags)(-1), FieldFlags.Local);
                }
                // The non-capital checks write into TP1NonCapitalLosses at exactly the slot
                // numbers used for T1NonCapitalLosses above. The NCC codes 90 to 96 pair with
                // slots 1 to 20.
                qlCapLossField = Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_NCC_90"));
                if (qlCapLossField != curRet.T1NonCapitalLosses[1])
                {
                    curRet.TP1NonCapitalLosses.SetR(1, qlCapLossField);
                    curRet.TP1NonCapitalLosses.AndOrRF(1, (FieldFlags)(-1), FieldFlags.Local);
                }
                qlCapLossField = Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_NCC_91"));
                if (qlCapLossField != curRet.T1NonCapitalLosses[5])
                {
                    curRet.TP1NonCapitalLosses.SetR(5, qlCapLossField);
                    curRet.TP1NonCapitalLosses.AndOrRF(5, (FieldFlags)(-1), FieldFlags.Local);
                }
                qlCapLossField = Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_NCC_92"));
                if (qlCapLossField != curRet.T1NonCapitalLosses[8])
                {
                    curRet.TP1NonCapitalLosses.SetR(8, qlCapLossField);
                    curRet.TP1NonCapitalLosses.AndOrRF(8, (FieldFlags)(-1), FieldFlags.Local);
                }
                qlCapLossField = Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_NCC_93"));
                if (qlCapLossField != curRet.T1NonCapitalLosses[11])
                {
                    curRet.TP1NonCapitalLosses.SetR(11, qlCapLossField);
                    curRet.TP1NonCapitalLosses.AndOrRF(11, (FieldFlags)(-1), FieldFlags.Local);
                }
                qlCapLossField = Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_NCC_94"));
                if (qlCapLossField != curRet.T1NonCapitalLosses[14])
                {
                    curRet.TP1NonCapitalLosses.SetR(14, qlCapLossField);
                    curRet.TP1NonCapitalLosses.AndOrRF(14, (FieldFlags)(-1), FieldFlags.Local);
                }
                qlCapLossField = Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_NCC_95"));
                if (qlCapLossField != curRet.T1NonCapitalLosses[17])
                {
                    curRet.TP1NonCapitalLosses.SetR(17, qlCapLossField);
                    curRet.TP1NonCapitalLosses.AndOrRF(17, (FieldFlags)(-1), FieldFlags.Local);
                }
                qlCapLossField = Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_NCC_96"));
                if (qlCapLossField != curRet.T1NonCapitalLosses[20])
                {
                    curRet.TP1NonCapitalLosses.SetR(20, qlCapLossField);
                    curRet.TP1NonCapitalLosses.AndOrRF(20, (FieldFlags)(-1), FieldFlags.Local);
                }
                // The RFC codes 87 to 96 pair with T1 slots 41 to 69 and keep the same slot
                // numbers on the TP form. For example, a mismatch for QLOSS_RFC_90 writes
                // TP1NonCapitalLosses slot 51.
                qlCapLossField = Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_RFC_87"));
                if (qlCapLossField != curRet.T1NonCapitalLosses[41])
                {
                    curRet.TP1NonCapitalLosses.SetR(41, qlCapLossField);
                    curRet.TP1NonCapitalLosses.AndOrRF(41, (FieldFlags)(-1), FieldFlags.Local);
                }
                qlCapLossField = Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_RFC_88"));
                if (qlCapLossField != curRet.T1NonCapitalLosses[45])
                {
                    curRet.TP1NonCapitalLosses.SetR(45, qlCapLossField);
                    curRet.TP1NonCapitalLosses.AndOrRF(45, (FieldFlags)(-1), FieldFlags.Local);
                }
                qlCapLossField = Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_RFC_89"));
                if (qlCapLossField != curRet.T1NonCapitalLosses[48])
                {
                    curRet.TP1NonCapitalLosses.SetR(48, qlCapLossField);
                    curRet.TP1NonCapitalLosses.AndOrRF(48, (FieldFlags)(-1), FieldFlags.Local);
                }
                qlCapLossField = Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_RFC_90"));
                if (qlCapLossField != curRet.T1NonCapitalLosses[51])
                {
                    curRet.TP1NonCapitalLosses.SetR(51, qlCapLossField);
                    curRet.TP1NonCapitalLosses.AndOrRF(51, (FieldFlags)(-1), FieldFlags.Local);
                }
                qlCapLossField = Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_RFC_91"));
                if (qlCapLossField != curRet.T1NonCapitalLosses[54])
                {
                    curRet.TP1NonCapitalLosses.SetR(54, qlCapLossField);
                    curRet.TP1NonCapitalLosses.AndOrRF(54, (FieldFlags)(-1), FieldFlags.Local);
                }
                qlCapLossField = Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_RFC_92"));
                if (qlCapLossField != curRet.T1NonCapitalLosses[57])
                {
                    curRet.TP1NonCapitalLosses.SetR(57, qlCapLossField);
                    curRet.TP1NonCapitalLosses.AndOrRF(57, (FieldFlags)(-1), FieldFlags.Local);
                }
                qlCapLossField = Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_RFC_93"));
                if (qlCapLossField != curRet.T1NonCapitalLosses[60])
                {
                    curRet.TP1NonCapitalLosses.SetR(60, qlCapLossField);
                    curRet.TP1NonCapitalLosses.AndOrRF(60, (FieldFlags)(-1), FieldFlags.Local);
                }
                qlCapLossField = Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_RFC_94"));
                if (qlCapLossField != curRet.T1NonCapitalLosses[63])
                {
                    curRet.TP1NonCapitalLosses.SetR(63, qlCapLossField);
                    curRet.TP1NonCapitalLosses.AndOrRF(63, (FieldFlags)(-1), FieldFlags.Local);
                }
                qlCapLossField = Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_RFC_95"));
                if (qlCapLossField != curRet.T1NonCapitalLosses[66])
                {
                    curRet.TP1NonCapitalLosses.SetR(66, qlCapLossField);
                    curRet.TP1NonCapitalLosses.AndOrRF(66, (FieldFlags)(-1), FieldFlags.Local);
                }
                qlCapLossField = Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_RFC_96"));
                if (qlCapLossField != curRet.T1NonCapitalLosses[69])
                {
                    curRet.TP1NonCapitalLosses.SetR(69, qlCapLossField);
                    curRet.TP1NonCapitalLosses.AndOrRF(69, (FieldFlags)(-1), FieldFlags.Local);
                }
                // The FFC codes 87 to 96 pair with slots 91 to 119 on both forms. For example,
                // QLOSS_FFC_96 is compared with and written to slot 119.
                qlCapLossField = Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_FFC_87"));
                if (qlCapLossField != curRet.T1NonCapitalLosses[91])
                {
                    curRet.TP1NonCapitalLosses.SetR(91, qlCapLossField);
                    curRet.TP1NonCapitalLosses.AndOrRF(91, (FieldFlags)(-1), FieldFlags.Local);
                }
                qlCapLossField = Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_FFC_88"));
                if (qlCapLossField != curRet.T1NonCapitalLosses[95])
                {
                    curRet.TP1NonCapitalLosses.SetR(95, qlCapLossField);
                    curRet.TP1NonCapitalLosses.AndOrRF(95, (FieldFlags)(-1), FieldFlags.Local);
                }
                qlCapLossField = Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_FFC_89"));
                if (qlCapLossField != curRet.T1NonCapitalLosses[98])
                {
                    curRet.TP1NonCapitalLosses.SetR(98, qlCapLossField);
                    curRet.TP1NonCapitalLosses.AndOrRF(98, (FieldFlags)(-1), FieldFlags.Local);
                }
                qlCapLossField = Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_FFC_90"));
                if (qlCapLossField != curRet.T1NonCapitalLosses[101])
                {
                    curRet.TP1NonCapitalLosses.SetR(101, qlCapLossField);
                    curRet.TP1NonCapitalLosses.AndOrRF(101, (FieldFlags)(-1), FieldFlags.Local);
                }
                qlCapLossField = Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_FFC_91"));
                if (qlCapLossField != curRet.T1NonCapitalLosses[104])
                {
                    curRet.TP1NonCapitalLosses.SetR(104, qlCapLossField);
                    curRet.TP1NonCapitalLosses.AndOrRF(104, (FieldFlags)(-1), FieldFlags.Local);
                }
                qlCapLossField = Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_FFC_92"));
                if (qlCapLossField != curRet.T1NonCapitalLosses[107])
                {
                    curRet.TP1NonCapitalLosses.SetR(107, qlCapLossField);
                    curRet.TP1NonCapitalLosses.AndOrRF(107, (FieldFlags)(-1), FieldFlags.Local);
                }
                qlCapLossField = Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_FFC_93"));
                if (qlCapLossField != curRet.T1NonCapitalLosses[110])
                {
                    curRet.TP1NonCapitalLosses.SetR(110, qlCapLossField);
                    curRet.TP1NonCapitalLosses.AndOrRF(110, (FieldFlags)(-1), FieldFlags.Local);
                }
                qlCapLossField = Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_FFC_94"));
                if (qlCapLossField != curRet.T1NonCapitalLosses[113])
                {
                    curRet.TP1NonCapitalLosses.SetR(113, qlCapLossField);
                    curRet.TP1NonCapitalLosses.AndOrRF(113, (FieldFlags)(-1), FieldFlags.Local);
                }
                qlCapLossField = Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_FFC_95"));
                if (qlCapLossField != curRet.T1NonCapitalLosses[116])
                {
                    curRet.TP1NonCapitalLosses.SetR(116, qlCapLossField);
                    curRet.TP1NonCapitalLosses.AndOrRF(116, (FieldFlags)(-1), FieldFlags.Local);
                }
                qlCapLossField = Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_FFC_96"));
                if (qlCapLossField != curRet.T1NonCapitalLosses[119])
                {
                    curRet.TP1NonCapitalLosses.SetR(119, qlCapLossField);
                    curRet.TP1NonCapitalLosses.AndOrRF(119, (FieldFlags)(-1), FieldFlags.Local);
                }
            }
            // This check sits outside the TP1License block, so it runs for every return. It
            // compares QLOSS_LPC_90 with T1LPP[1] and, on a mismatch, writes TP1LPP slot 1 and
            // adds the Local flag the same way.
            decimal dlpField = Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_LPC_90"));
            if (dlpField != curRet.T1LPP[1])
            {
                curRet.TP1LPP.SetR(1, dlpField);
                curRet.TP1LPP.AndOrRF(1, (FieldFlags)(-1), FieldFlags.Local);
            }
            // Slot 10 gates slots 13 and 15. When slot 10 is zero or negative, those two slots are
            // not written by this method and keep their prior contents.
            curRet.T1RPP.SetR(10, Convert.ToDecimal(_adapter.GetFieldValue(retType, "RPPWS", "RPPWS_11_CFWD")));
            if (curRet.T1RPP[10] > 0)
            {
                curRet.T1RPP.SetR(13, Convert.ToDecimal(_adapter.GetFieldValue(retType, "RPPWS", "RPPWS_8_1")));
                // Slot 15 is the sum of RPPWS_9 and RPPWS_11, e.g. 400 + 100 = 500. The TP1License
                // block below compares its own sum with this slot.
                curRet.T1RPP.SetR(15, Convert.ToDecimal(_adapter.GetFieldValue(retType, "RPPWS", "RPPWS_9")) + Convert.ToDecimal(_adapter.GetFieldValue(retType, "RPPWS", "RPPWS_11")));
            }

            curRet.T1RPP.SetR(30, Convert.ToDecimal(_adapter.GetFieldValue(retType, "RPPWS", "RPPWS_20_CFWD")));
            // Slot 20 gates slot 21 the same way slot 10 gates 13 and 15: a positive slot 20 is
            // required before RPPWS_28 is copied.
            curRet.T1RPP.SetR(20, Convert.ToDecimal(_adapter.GetFieldValue(retType, "RPPWS", "RPPWS_28_CFWD")));
            if (curRet.T1RPP[20] > 0)
                curRet.T1RPP.SetR(21, Convert.ToDecimal(_adapter.GetFieldValue(retType, "RPPWS", "RPPWS_28")));

            if (curRet.TP1License)
            {
                // TP1RPP slots 10, 13 and 30 are copied unconditionally from the QRPP fields. In
                // the T1 section, slot 13 was only filled when slot 10 was positive; here it is
                // not gated.
                curRet.TP1RPP.SetR(10, Convert.ToDecimal(_adapter.GetFieldValue(retType, "QRPP", "QRPP_11_CFWD")));
                curRet.TP1RPP.SetR(13, Convert.ToDecimal(_adapter.GetFieldValue(retType, "QRPP", "QRPP_8_1")));
                curRet.TP1RPP.SetR(30, Convert.ToDecimal(_adapter.GetFieldValue(retType, "QRPP", "QRPP_20_CFWD")));
                decimal nqrppField = Convert.ToDecimal(_adapter.GetFieldValue(retType, "QRPP", "QRPP_9")) +
                    Convert.ToDecimal(_adapter.GetFieldValue(retType, "QRPP", "QRPP_11"));
                if (curRet.TP1RPP[10] > 0 && curRet.T1RPP[15] != nqrppField)
                {
                    curRet.TP1RPP.SetR(15, nqrppField);
                }
                curRet.TP1RPP.SetR(20, Convert.ToDecimal(_adapter.GetFieldValue(retType, "QRPP", "QRPP_28_CFWD")));
                if (curRet.TP1RPP[20] > 0)
                    curRet.TP1RPP.SetR(21, Convert.ToDecimal(_adapter.GetFieldValue(retType, "QRPP", "QRPP_28")));
            }

            // Row 0 of the contribution table is indexed and cast to TSingleGroup only after
            // CheckGroup(0). The same CheckGroup-then-index pairing is used later for T2038STable
            // and the MB479 tables.
            curRet.T1RRSPContributionTable.CheckGroup(0);
            ((TSingleGroup)curRet.T1RRSPContributionTable[0]).SetR(0, Convert.ToDecimal(_adapter.GetFieldValue(retType, "RRSP", "RRSP_CFC")));
            // The flag in boolean slot 0 is set to 1 only for a positive amount. A zero or
            // negative amount leaves the flag as it was.
            if (curRet.T1RRSPContributionTable.R(0, 0) > 0)
                ((TSingleGroup)curRet.T1RRSPContributionTable[0]).SetB(0, 1);
            // Both spouse-plan amounts are written only when positive, so slots 101 and 102 keep
            // their earlier contents for zero or negative prior-year values. ctdField is reused
            // for the second read.
            decimal ctdField = Convert.ToDecimal(_adapter.GetFieldValue(retType, "RRSP", "RRSP_CFD_SPP"));
            if (ctdField > 0)
                curRet.T1RRSPDeduction.SetR(101, ctdField);
            ctdField = Convert.ToDecimal(_adapter.GetFieldValue(retType, "RRSP", "RRSP_CFD_SPP_SP"));
            if (ctdField > 0)
                curRet.T1RRSPDeduction.SetR(102, ctdField);
            // Five unconditional copies into slots 36, 39, 40, 7 and 42. Zero values are written
            // like any other value.
            curRet.T1RRSPDeduction.SetR(36, Convert.ToDecimal(_adapter.GetFieldValue(retType, "RRSP", "RRSP_22_1")));
            curRet.T1RRSPDeduction.SetR(39, Convert.ToDecimal(_adapter.GetFieldValue(retType, "RRSP", "RRSP_26")));
            curRet.T1RRSPDeduction.SetR(40, Convert.ToDecimal(_adapter.GetFieldValue(retType, "RRSP", "RRSP_29")));
            curRet.T1RRSPDeduction.SetR(7, Convert.ToDecimal(_adapter.GetFieldValue(retType, "RRSP", "RRSP_25")));
            curRet.T1RRSPDeduction.SetR(42, Convert.ToDecimal(_adapter.GetFieldValue(retType, "RRSP", "RRSP_28")));
            // When S7_13 is positive, a memo is appended to slot 55. Its text comes from
            // string.Format over a format string in curRet.GPFormSet.Strings, filled with
            // LastTaxYear and TaxYear.
            if (Convert.ToDecimal(_adapter.GetFieldValue(retType, "S7", "S7_13")) > 0)
                curRet.T1RRSPDeduction.AppendMemo(0, 55, string.Format(curRet.GPFormSet.Strings[T12012Main.mstQuickTaxHomeBuyersPlan], LastTaxYear, TaxYear), true);
            // Slot 27 receives HBP_STMT_A minus HBP_STMT_D, passed through MathUtil.CFindPos. The
            // follow-up below checks the stored slot, not the raw difference, to decide whether
            // slot 55 is written.
            curRet.T1RRSPDeduction.SetR(27, MathUtil.CFindPos(Convert.ToDecimal(_adapter.GetFieldValue(retType, "HBP", "HBP_STMT_A")) -
                Convert.ToDecimal(_adapter.GetFieldValue(retType, "HBP", "HBP_STMT_D"))));
            // Slot 55 receives HBP_STMT_D only when slot 27 ended up positive. With A = 5000 and D
            // = 1000, the difference is 4000; if that is stored and positive, slot 55 becomes
            // 1000.
            if (curRet.T1RRSPDeduction.R[27] > 0)
                curRet.T1RRSPDeduction.SetR(55, Convert.ToDecimal(_adapter.GetFieldValue(retType, "HBP", "HBP_STMT_D")));
            // This mirrors the block above for the LLP statements: a memo on slot 71 when S7_14 is
            // positive, the A − D difference through CFindPos into slot 28, and D copied to slot
            // 71 only when slot 28 is positive.
            if (Convert.ToDecimal(_adapter.GetFieldValue(retType, "S7", "S7_14")) > 0)
                curRet.T1RRSPDeduction.AppendMemo(0, 71, string.Format(curRet.GPFormSet.Strings[T12012Main.mstQuickTaxLifeLongLearningPlan], LastTaxYear, TaxYear), true);
            curRet.T1RRSPDeduction.SetR(28, MathUtil.CFindPos(Convert.ToDecimal(_adapter.GetFieldValue(retType, "LLP", "LLP_STMT_A")) -
                Convert.ToDecimal(_adapter.GetFieldValue(retType, "LLP", "LLP_STMT_D"))));
            if (curRet.T1RRSPDeduction.R[28] > 0)
                curRet.T1RRSPDeduction.SetR(71, Convert.ToDecimal(_adapter.GetFieldValue(retType, "LLP", "LLP_STMT_D")));
            // singleGroup and temp are shared scratch for the rest of the method. temp keeps its
            // last assigned value from one block to the next until it is reassigned, and that
            // value is read again near the end for the T2038 memo.
            TSingleGroup singleGroup;
            decimal temp;
            // Two passes read the same field code, T1M_CWFD, from form T1M (i = 0) and from T1Mx2
            // (i = 1). Each positive amount adds a new generated combination to T1M and stores the
            // amount in slot 35. For example, values 0 and 250 produce one new row holding 250.
            for (int i = 0; i <= 1; i++)
            {
                temp = Convert.ToDecimal(_adapter.GetFieldValue(retType, i == 0 ? "T1M" : "T1Mx2", "T1M_CWFD"));
                if (temp > 0)
                {
                    singleGroup = curRet.T1M[curRet.T1M.AddCombination(FieldFlags.IsGenerated)];
                    singleGroup.SetR(35, temp);
                }
            }
            // This runs only with the TP license and when TP347 already has at least one entry.
            // The two passes below fill existing TP347 rows instead of creating them.
            if (curRet.TP1License && curRet.TP347.Any())
            {
                for (int i = 0; i <= 1; i++)
                {
                    // Pass 0 reads form TP348 and pass 1 reads "TP348x" + (i + 1), i.e. TP348x2.
                    // Only the pass-1 difference is passed through MathUtil.CFindPos; the pass-0
                    // difference is used as computed.
                    if (i == 0)
                        temp = Convert.ToDecimal(_adapter.GetFieldValue(retType, "TP348", "TP348_22")) - Convert.ToDecimal(_adapter.GetFieldValue(retType, "TP348", "TP348_24"));
                    else
                        temp = MathUtil.CFindPos(Convert.ToDecimal(_adapter.GetFieldValue(retType, "TP348x" + Convert.ToString(i + 1), "TP348_22") - _adapter.GetFieldValue(retType, "TP348x" + Convert.ToString(i + 1), "TP348_24")));
                    // An amount is written only when it is positive and a TP347 row with that
                    // index exists. With a single row, a positive second amount is dropped; for
                    // example, Count() = 1 and i = 1 skips the write.
                    if (temp > 0 && curRet.TP347.Count() > i)
                    {
                        singleGroup = curRet.TP347[i];
                        singleGroup.SetR(12, temp);
                    }
                }
                // The third amount, from TP347x3, is not placed in an existing row. When positive,
                // it gets a newly added generated combination with the value in slot 12.
                temp = MathUtil.CFindPos(Convert.ToDecimal(_adapter.GetFieldValue(retType, "TP347x3", "TP347_25")) - Convert.ToDecimal(_adapter.GetFieldValue(retType, "TP347x3", "TP347_27")));
                if (temp > 0)
                {
                    singleGroup = curRet.TP347[curRet.TP347.AddCombination(FieldFlags.IsGenerated)];
                    singleGroup.SetR(12, temp);
                }
            }
            // A single TP752 copy into slot 17, made only with the TP license.
            if (curRet.TP1License)
                curRet.TP752.SetR(17, Convert.ToDecimal(_adapter.GetFieldValue(retType, "TP752", "TP752_34")));
            // Two unconditional copies into T1212 slot 1 and T1231 slot 15.
            curRet.T1212.SetR(1, Convert.ToDecimal(_adapter.GetFieldValue(retType, "T1212", "T1212_6522")));
            curRet.T1231.SetR(15, Convert.ToDecimal(_adapter.GetFieldValue(retType, "T1231", "T1231_15")));

            // TP7266 slot 29 takes the sum of TP7266_34 and TP7266_35, e.g. 120 + 30 = 150.
            if (curRet.TP1License)
                curRet.TP7266.SetR(29, Convert.ToDecimal(_adapter.GetFieldValue(retType, "TP7266", "TP7266_34")) + Convert.ToDecimal(_adapter.GetFieldValue(retType, "TP7266", "TP7266_35")));

            // Slots 167 and 168 are straight copies. Slot 191 sums the same field code, T777_FCF,
            // from the two form copies T777 and T777x2.
            curRet.T777Details.SetR(167, Convert.ToDecimal(_adapter.GetFieldValue(retType, "T777", "T777_AREA")));
            curRet.T777Details.SetR(168, Convert.ToDecimal(_adapter.GetFieldValue(retType, "T777", "T777_TAREA")));
            curRet.T777Details.SetR(191, Convert.ToDecimal(_adapter.GetFieldValue(retType, "T777", "T777_FCF")) + Convert.ToDecimal(_adapter.GetFieldValue(retType, "T777x2", "T777_FCF")));
            decimal ccaA, ccaH;
            string form;
            TSingleGroup singleClassGroup;
            // Two passes over T777 and T777x2 act only when both CCA1A_M and CCA1H_M are positive.
            // Pass 0 writes both to row 0 (slots 1 and 2). Pass 1 adds its H amount to slot 2 only
            // when slot 1 already equals its A value. For example, pass 0 with A = 5 and H = 300
            // and pass 1 with A = 5 and H = 200 leave slot 2 at 500; pass 1 with A = 6 changes
            // nothing.
            for (int i = 0; i <= 1; i++)
            {
                form = i == 1 ? "T777x2" : "T777";
                ccaA = Convert.ToDecimal(_adapter.GetFieldValue(retType, form, "T777_CCA1A_M"));
                ccaH = Convert.ToDecimal(_adapter.GetFieldValue(retType, form, "T777_CCA1H_M"));
                if (ccaA > 0 && ccaH > 0)
                {
                    curRet.T777DetailsCCATable.CheckGroup(0);
                    singleClassGroup = curRet.T777DetailsCCATable[0];
                    if (i == 0)
                    {
                        singleClassGroup.SetR(1, ccaA);
                        singleClassGroup.SetR(2, ccaH);
                    }
                    else if (singleClassGroup.R[1] == ccaA)
                    {
                        singleClassGroup.SetR(2, singleClassGroup.R[2] + ccaH);
                    }
                }
            }

            // Sixteen iterations cover two form copies: i = 0..7 read T777 with suffixes 1 to 8 (i
            // + 1), and i = 8..15 read T777x2 with suffixes from altindex. For example, at i = 10
            // the read uses suffix 3, giving field T777_CCA3H on T777x2.
            decimal classNum, cluNum;
            // altindex advances inside the H read, which runs on every T777x2 iteration whether or
            // not the amount is positive. It therefore counts 1 to 8 across i = 8..15 and stays in
            // step with i; moving the increment inside the if would misalign later suffixes.
            int altindex = 1;
            for (int i = 0; i <= 15; i++)
            {
                form = i >= 8 ? "T777x2" : "T777";
                ccaH = Convert.ToDecimal(_adapter.GetFieldValue(retType, form, "T777_CCA" + Convert.ToString(i >= 8 ? altindex++ : i + 1) + "H"));
                // A zero or negative half-year amount skips the row entirely, including its
                // class-number read and any TP59 reads.
                if (ccaH > 0)
                {
                    // altindex was post-incremented when the half-year amount was read. It is now
                    // one past the slot just read, which is why this read and the Quebec reads
                    // below use altindex - 1.
                    classNum = Convert.ToDecimal(_adapter.GetFieldValue(retType, form, "T777_CCA" + Convert.ToString(i >= 8 ? altindex - 1 : i + 1) + "A"));
                    // Only class numbers equal to 10 or 10.1 produce rows; every other class read
                    // here is ignored. Decimal equality means a stored 10.10 also matches 10.1.
                    if (classNum == 10 || classNum == 10.1m)
                    {
                        // Each matching row adds a new generated combination to T777AutoCCA.
                        // GroupCount is set to 1 before element 0 is cast to TSingleGroup and
                        // filled, so the class number goes to slot 0 and the half-year amount to
                        // slot 2.
                        TExpandingGroup eGroup = curRet.T777AutoCCA[curRet.T777AutoCCA.AddCombination(FieldFlags.IsGenerated)];
                        eGroup.GroupCount = 1;
                        TSingleGroup sGroup = (TSingleGroup)eGroup[0];
                        sGroup.SetR(0, classNum);
                        sGroup.SetR(2, ccaH);

                        if (curRet.TP1License)
                        {
                            // The TP side reuses the last existing TP59AutoCCA combination (index
                            // CopyCount − 1) instead of adding one, and sets GroupCount to 2. The
                            // TP59 or TP59x2 field suffix follows the same i + 1 or altindex − 1
                            // rule as the T777 read, so row n on both forms refers to the same
                            // position.
                            eGroup = curRet.TP59AutoCCA[curRet.TP59AutoCCA.CopyCount - 1];
                            eGroup.GroupCount = 2;
                            if (i >= 8)
                            {
                                ccaA = Convert.ToDecimal(_adapter.GetFieldValue(retType, "TP59x2", "TP59_CLUCC_" + Convert.ToString(altindex - 1)));
                                cluNum = Convert.ToDecimal(_adapter.GetFieldValue(retType, "TP59x2", "TP59_CLASS_" + Convert.ToString(altindex - 1)));
                            }
                            else
                            {
                                ccaA = Convert.ToDecimal(_adapter.GetFieldValue(retType, "TP59", "TP59_CLUCC_" + Convert.ToString(i + 1)));
                                cluNum = Convert.ToDecimal(_adapter.GetFieldValue(retType, "TP59", "TP59_CLASS_" + Convert.ToString(i + 1)));
                            }
                            // The TP amount replaces slot 2 of element 0 only when it differs from
                            // the T777 half-year amount and the TP class number matches. For
                            // example, H = 400, CLUCC = 350 and both classes equal to 10 write
                            // 350; classes 10 and 10.1 leave it alone.
                            if (ccaH != ccaA && classNum == cluNum)
                            {
                                sGroup = (TSingleGroup)eGroup[0];
                                sGroup.SetR(2, ccaA);
                                sGroup.AndOrRF(2, (FieldFlags)(-1), FieldFlags.Local);
                            }
                        }
                    }
                }
            }
            // Two lease passes read T777_ELC from T777 and T777x2. Only a positive amount fills a
            // lease entry, so a zero first amount and a positive second one still produce work
            // only on pass 1.
            for (int i = 0; i <= 1; i++)
            {
                temp = Convert.ToDecimal(_adapter.GetFieldValue(retType, i == 0 ? "T777" : "T777x2", "T777_ELC"));
                if (temp > 0)
                {
                    // Existing combination i is reused when present, after CheckGroup(i + 1), and
                    // its element 0 is written. Otherwise a generated combination is added and
                    // GetBlank() supplies the group to fill.
                    if (curRet.T777AutoLease.CopyCount > i)
                    {
                        curRet.T777AutoLease[i].CheckGroup(i+1);
                        singleGroup = curRet.T777AutoLease[i][0];
                    }
                    else
                    {
                        singleGroup = ((TSingleGroup)curRet.T777AutoLease[curRet.T777AutoLease.AddCombination(FieldFlags.IsGenerated)].GetBlank());
                    }
                    // The out argument of the general-item accessor is discarded. The lease date
                    // is stored in slot 1 only when it is greater than zero; otherwise a zero
                    // TDateTime is stored.
                    TDateTime leaseCommenceDate = (TDateTime)_adapter.GetGeneralTurboTaxItem(retType, i == 0 ? "T777" : "T777x2", "T777_COM", out _);
                    singleGroup.SetR(1, leaseCommenceDate > 0 ? leaseCommenceDate : (TDateTime)0);
                    // The field code differs by pass: "T777_LE4" on T777 but "T777x2_LE4" on
                    // T777x2. The ELC reads use "T777_ELC" on both copies, so each code has to be
                    // kept as written.
                    temp = i == 0 ?  _adapter.GetGeneralTurboTaxItem(retType, "T777", "T777_LE4", out _) : _adapter.GetGeneralTurboTaxItem(retType, "T777x2", "T777x2_LE4", out _);
                    singleGroup.SetR(6, temp);
                    // Slot 4 holds LE3 plus ELC from the pass's own form copy, e.g. 1200 + 300 =
                    // 1500. The second pass again uses the prefixed code "T777x2_LE3".
                    temp = i == 0 ? Convert.ToDecimal(_adapter.GetFieldValue(retType, "T777", "T777_LE3")) + Convert.ToDecimal(_adapter.GetFieldValue(retType, "T777", "T777_ELC"))
                            : Convert.ToDecimal(_adapter.GetFieldValue(retType, "T777x2", "T777x2_LE3")) + Convert.ToDecimal(_adapter.GetFieldValue(retType, "T777x2", "T777_ELC"));
                    singleGroup.SetR(4, temp);
                    // TP59[164] and TP59n[63] sum both form copies and do not depend on i, so a
                    // second positive pass writes the same totals again. CheckGroup(i) is called,
                    // then row 0 of TP59nAssistantTable receives the two text fields.
                    if (curRet.TP1License)
                    {
                        curRet.TP59[164] = Convert.ToDecimal(_adapter.GetFieldValue(retType, "TP59", "TP59_126")) + Convert.ToDecimal(_adapter.GetFieldValue(retType, "TP59x2", "TP59_126"));
                        curRet.TP59n[63] = Convert.ToDecimal(_adapter.GetFieldValue(retType, "TP59", "TP59_123")) + Convert.ToDecimal(_adapter.GetFieldValue(retType, "TP59x2", "TP59_123"));
                        curRet.TP59nAssistantTable.CheckGroup(i);
                        ((TSingleGroup)curRet.TP59nAssistantTable[0]).SetS(0, _adapter.GetFieldText(retType, "TP59", "TP59_NAME_ADJ"));
                        ((TSingleGroup)curRet.TP59nAssistantTable[0]).SetS(1, _adapter.GetFieldText(retType, "TP59", "TP59_SIN_ADJ"));
                    }
                }
            }
            // When DON_CF is positive, the memo is appended before slot 32 is set. A zero or
            // negative amount leaves slot 32 and its memo untouched.
            decimal donField = Convert.ToDecimal(_adapter.GetFieldValue(retType, "DON", "DON_CF"));
            if (donField > 0)
            {
                curRet.T1Donations.AppendMemo(0, 32, curRet.GPFormSet.Strings[T12012Main.mstQuickTaxDonations], true);
                curRet.T1Donations.SetR(32, donField);
            }
            // Slots 61 and 63 are written unconditionally, including zero values.
            curRet.T1Donations.SetR(61, Convert.ToDecimal(_adapter.GetFieldValue(retType, "DON", "DON_UCF")));
            curRet.T1Donations.SetR(63, Convert.ToDecimal(_adapter.GetFieldValue(retType, "DON", "DON_CEG_CF")));
            if(curRet.TP1License)
            {
                // On the TP side, slot 32 is written even when the sum of QDON_CF and QDON_POL_CF
                // is zero, and only the memo depends on a positive total. For example, 0 + 0
                // stores 0 with no memo, while 40 + 10 stores 50 and appends the memo.
                donField = Convert.ToDecimal(_adapter.GetFieldValue(retType, "QDON", "QDON_CF")) +
                    Convert.ToDecimal(_adapter.GetFieldValue(retType, "QDON", "QDON_POL_CF"));
                curRet.TP1Donations.SetR(32, donField);
                if (donField > 0)
                    curRet.TP1Donations.AppendMemo(0, 32, curRet.GPFormSet.Strings[T12012Main.mstQuickTaxDonations], true);
                // Two more unconditional TP donation copies, into slots 41 and 14.
                curRet.TP1Donations.SetR(41, Convert.ToDecimal(_adapter.GetFieldValue(retType, "QDON", "QDON_UCF")));
                curRet.TP1Donations.SetR(14, Convert.ToDecimal(_adapter.GetFieldValue(retType, "QDON", "QDON_CEG_CF")));
            }

            // Three straight copies from T1229 into T1Resource slots 1 to 3.
            curRet.T1Resource.SetR(1, Convert.ToDecimal(_adapter.GetFieldValue(retType, "T1229", "T1229_CCEE_16")));
            curRet.T1Resource.SetR(2, Convert.ToDecimal(_adapter.GetFieldValue(retType, "T1229", "T1229_CCDE_16")));
            curRet.T1Resource.SetR(3, Convert.ToDecimal(_adapter.GetFieldValue(retType, "T1229", "T1229_CCOGPE_16")));
            curRet.TP96532.SetR(2, Convert.ToDecimal(_adapter.GetFieldValue(retType, "TP96532", "TP96532_10")));
            // The loop maps TP96532_24 to _29 onto slots 27 to 32, keeping a fixed offset of 3
            // between field suffix and slot. For example, i = 3 reads TP96532_27 into slot 30.
            for (int i = 0; i <= 5; i++)
            {
                curRet.TP96532.SetR(i + 27, Convert.ToDecimal(_adapter.GetFieldValue(retType, "TP96532", "TP96532_" + Convert.ToString(24 + i))));
            }

            // Slot 30 is the sum ABIL_CLA_A + ABIL_REF. The comparison right after reads it back,
            // so this write has to come first.
            curRet.T1ABIL.SetR(30, Convert.ToDecimal(_adapter.GetFieldValue(retType, "ABIL", "ABIL_CLA_A")) + Convert.ToDecimal(_adapter.GetFieldValue(retType, "ABIL", "ABIL_REF")));
            decimal medField = Convert.ToDecimal(_adapter.GetFieldValue(retType, "TP2321", "TP2321_9")) +
                Convert.ToDecimal(_adapter.GetFieldValue(retType, "TP2321", "TP2321_19"));
            // This check runs without a TP1License test. TP2321 slot 20 is written, with the Local
            // flag, only when TP2321_9 + TP2321_19 differs from T1ABIL[30]. For example, 700 + 100
            // = 800 against 800 writes nothing.
            if (curRet.T1ABIL[30] != medField)
            {
                curRet.TP2321.SetR(20, medField);
                curRet.TP2321.AndOrRF(20, (FieldFlags)(-1), FieldFlags.Local);
            }
            // Two straight T936 copies into slots 41 and 43.
            curRet.T936.SetR(41, Convert.ToDecimal(_adapter.GetFieldValue(retType, "T936", "T936_16")));
            curRet.T936.SetR(43, Convert.ToDecimal(_adapter.GetFieldValue(retType, "T936", "T936_19")));

            // FTC_CF_C1 to C3 are checked in turn. Each positive amount adds a generated T1FTC
            // combination with the matching FTC_COUNT1_Ci text in slot 0 and the amount in slot
            // 64. For example, amounts 0, 90 and 0 give one row built from the C2 fields.
            for (int i = 1; i <= 3; i++)
            {
                temp = Convert.ToDecimal(_adapter.GetFieldValue(retType, "FTC", "FTC_CF_C" + Convert.ToString(i)));
                if (temp > 0)
                {
                    singleGroup = curRet.T1FTC[curRet.T1FTC.AddCombination(FieldFlags.IsGenerated)];
                    singleGroup.SetS(0, _adapter.GetFieldText(retType, "FTC", "FTC_COUNT1_C" + Convert.ToString(i)));
                    singleGroup.SetR(64, temp);
                }
            }
            // An unconditional copy of ATTK_98 into T1MedicalExpenses slot 2.
            curRet.T1MedicalExpenses.SetR(2, Convert.ToDecimal(_adapter.GetFieldValue(retType, "ATTK", "ATTK_98")));
            // _general selects the C_ field set (seven codes, 90 to 96) or the O_ set (six codes,
            // 90 to 95). In the O_ branch slot 20 is not written, so it keeps whatever it held.
            // Both branches use the 1, 5, 8, … slot spacing.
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
            // An unconditional copy into T1241 slot 11.
            curRet.T1241.SetR(11, Convert.ToDecimal(_adapter.GetFieldValue(retType, "T1241", "T1241_CBCF")));
            decimal gst, pst, tobacco;
            gst = Convert.ToDecimal(_adapter.GetFieldValue(retType, "GST370", "GST370_2"));
            pst = Convert.ToDecimal(_adapter.GetFieldValue(retType, "GST370", "GST370_6"));
            tobacco = Convert.ToDecimal(_adapter.GetFieldValue(retType, "GST370", "GST370_10"));
            // Each term keeps the r/(1 + r) share of an amount that already includes a percentage
            // r. For example, 107 × 0.07 / 1.07 = 7. The total lands only in temp, which later
            // code reassigns or reads.
            temp = gst * 0.07m / 1.07m + pst * 0.15m / 1.15m + tobacco * 0.08m / 1.08m;
            // Each slot stores the r/(1 + r) share of a single GST370 amount at its own rate. For
            // example, 105 × 0.05 / 1.05 = 5 for slot 107, and 113 × 0.13 / 1.13 = 13 for slot
            // 108. No rounding is applied here.
            curRet.T1OtherIncome.SetR(107, Convert.ToDecimal(_adapter.GetFieldValue(retType, "GST370", "GST370_1")) * 0.05m / 1.05m);
            curRet.T1OtherIncome.SetR(115, Convert.ToDecimal(_adapter.GetFieldValue(retType, "GST370", "GST370_5B")) * 0.12m / 1.12m);
            curRet.T1OtherIncome.SetR(108, Convert.ToDecimal(_adapter.GetFieldValue(retType, "GST370", "GST370_5C")) * 0.13m / 1.13m);
            curRet.T1OtherIncome.SetR(116, Convert.ToDecimal(_adapter.GetFieldValue(retType, "GST370", "GST370_5")) * 0.15m / 1.15m);
            curRet.T1OtherIncome.SetR(117, Convert.ToDecimal(_adapter.GetFieldValue(retType, "GST370", "GST370_9A")) * 0.07m / 1.07m);
            curRet.T1OtherIncome.SetR(109, Convert.ToDecimal(_adapter.GetFieldValue(retType, "GST370", "GST370_9B")) * 0.08m / 1.08m);
            curRet.T1OtherIncome.SetR(118, Convert.ToDecimal(_adapter.GetFieldValue(retType, "GST370", "GST370_9")) * 0.10m / 1.10m);
            // T1172 slot 0 is the sum of T1172_5 and T1172_7. The TP1129 comparison inside the
            // license block reads it back, so this write must precede it.
            curRet.T1172.SetR(0, Convert.ToDecimal(_adapter.GetFieldValue(retType, "T1172", "T1172_5")) +
                Convert.ToDecimal(_adapter.GetFieldValue(retType, "T1172", "T1172_7")));
            if (curRet.TP1License)
            {
                // The VD358 total goes to T1OtherIncome slot 0 only when positive. It is read
                // again below as qFieldTCField for the combined calculation.
                temp = Convert.ToDecimal(_adapter.GetFieldValue(retType, "VD358", "VD358_TOT"));
                if (temp > 0)
                    curRet.T1OtherIncome.SetR(0, temp);
                // TP1129 slot 11 is written, with the Local flag, only when two conditions hold:
                // TP1129_3_1 + TP1129_4 differs from T1172[0], and TP1129_6 is positive. A
                // mismatch alone, with TP1129_6 = 0, writes nothing.
                temp = Convert.ToDecimal(_adapter.GetFieldValue(retType, "TP1129", "TP1129_3_1")) +
                    Convert.ToDecimal(_adapter.GetFieldValue(retType, "TP1129", "TP1129_4"));
                if (curRet.T1172[0] != temp && Convert.ToDecimal(_adapter.GetFieldValue(retType, "TP1129", "TP1129_6")) > 0)
                {
                    curRet.TP1129.SetR(11, temp);
                    curRet.TP1129.AndOrRF(11, (FieldFlags)(-1), FieldFlags.Local);
                }
                decimal federalTCField = Convert.ToDecimal(_adapter.GetFieldValue(retType, "VD358", "VD358_1"));
                decimal qFieldTCField = Convert.ToDecimal(_adapter.GetFieldValue(retType, "VD358", "VD358_TOT"));
                decimal provTC = Convert.ToDecimal(_adapter.GetFieldValue(retType, "TP1", "TP1_459"));
                decimal energy = Convert.ToDecimal(_adapter.GetFieldValue(retType, "GST370", "GST370_GNET10"));
                decimal energyQST = Convert.ToDecimal(_adapter.GetFieldValue(retType, "GST370", "GST370_4"));
                decimal energyQST2 = Convert.ToDecimal(_adapter.GetFieldValue(retType, "GST370", "GST370_13"));
                decimal leapField = Convert.ToDecimal(_adapter.GetFieldValue(retType, "T1", "T1_457"));
                decimal affordable = Convert.ToDecimal(_adapter.GetFieldValue(retType, "GST370", "GST370_HNET10B"));
                decimal affordableHST = Convert.ToDecimal(_adapter.GetFieldValue(retType, "GST370", "GST370_12HST"));
                decimal healthyK = Convert.ToDecimal(_adapter.GetFieldValue(retType, "GST370", "GST370_HNET10"));
                decimal healthyK2 = Convert.ToDecimal(_adapter.GetFieldValue(retType, "GST370", "GST370_HNET10D"));
                // Five MathUtil.CFindMinList results are added. Each array pairs one scaled amount
                // with other fields read above, and the scalings 5/105, 12/112, 13/113 and 15/115
                // keep the r/(1 + r) share, e.g. 105 × 5 / 105 = 5. The same leapField and
                // energyQST2 reads appear in several arrays. MathUtil.CDollar is applied to the
                // total before it is stored in TP1OtherIncome slot 95.
                decimal logic = MathUtil.CFindMinList(new decimal[] { federalTCField * 0.0783m, qFieldTCField, provTC }) + //QCTC
                        MathUtil.CFindMinList(new decimal[] { energy * 5 / 105, energyQST, energyQST2, leapField }) + // GHG AB
                        MathUtil.CFindMinList(new decimal[] { affordable * 12 / 112, affordableHST, energyQST2, leapField }) + // CAH
                        MathUtil.CFindMinList(new decimal[] { healthyK * 13 / 113, affordableHST, energyQST2, leapField }) + // HMH
                        MathUtil.CFindMinList(new decimal[] { healthyK2 * 15 / 115, affordableHST, energyQST2, leapField }); //HNET
                curRet.TP1OtherIncome.SetR(95, MathUtil.CDollar(logic));

            }
            // Three straight TP96555 copies; the slot numbers 80, 79 and 87 do not follow
            // field-code order.
            curRet.TP96555.SetR(80, Convert.ToDecimal(_adapter.GetFieldValue(retType, "TP96555", "TP96555_17B")));
            curRet.TP96555.SetR(79, Convert.ToDecimal(_adapter.GetFieldValue(retType, "TP96555", "TP96555_29B")));
            curRet.TP96555.SetR(87, Convert.ToDecimal(_adapter.GetFieldValue(retType, "TP96555", "TP96555_30A")));
            // TP1ScheduleT slot 3 is set first and then copied into TP1BeginningCF slot 26, so the
            // two lines must stay in this order.
            curRet.TP1ScheduleT.SetR(3, Convert.ToDecimal(_adapter.GetFieldValue(retType, "ATTT", "ATTT_40")));
            curRet.TP1BeginningCF.SetR(26, curRet.TP1ScheduleT[3]);
            curRet.TP1ScheduleM.SetR(5, Convert.ToDecimal(_adapter.GetFieldValue(retType, "ATTM", "ATTM_62")));
            curRet.TP1ScheduleN.SetR(36, Convert.ToDecimal(_adapter.GetFieldValue(retType, "ATTN", "ATTN_80")));
            // The T1Student slots are built as a cascade. Slot 26 takes CFindMin of LOANWS_CF and
            // LOANWS_INT. Slots 22, 18, 14 and 10 each take CF − INT minus the CFP_STL years
            // already used, passed through CFindPos, then CFindMin against the next year field.
            // For example, slot 18 uses CF − INT − Y5 against Y4.
            curRet.T1Student[26] = MathUtil.CFindMin(Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOANWS", "LOANWS_CF")),
                Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOANWS", "LOANWS_INT")));
            curRet.T1Student[22] = MathUtil.CFindMin(MathUtil.CFindPos(Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOANWS", "LOANWS_CF")) -
                Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOANWS", "LOANWS_INT"))),
                Convert.ToDecimal(_adapter.GetFieldValue(retType, "CFP", "CFP_STL_Y5")));
            curRet.T1Student[18] = MathUtil.CFindMin(MathUtil.CFindPos(Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOANWS", "LOANWS_CF")) -
                Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOANWS", "LOANWS_INT")) -
                Convert.ToDecimal(_adapter.GetFieldValue(retType, "CFP", "CFP_STL_Y5"))),
                Convert.ToDecimal(_adapter.GetFieldValue(retType, "CFP", "CFP_STL_Y4")));
            curRet.T1Student[14] = MathUtil.CFindMin(MathUtil.CFindPos(Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOANWS", "LOANWS_CF")) -
                Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOANWS", "LOANWS_INT")) -
                Convert.ToDecimal(_adapter.GetFieldValue(retType, "CFP", "CFP_STL_Y5")) -
                Convert.ToDecimal(_adapter.GetFieldValue(retType, "CFP", "CFP_STL_Y4"))),
                Convert.ToDecimal(_adapter.GetFieldValue(retType, "CFP", "CFP_STL_Y3")));
            // The last step subtracts Y5, Y4 and Y3 and pairs the result with Y2. Any new year
            // field would need to be subtracted in every later step as well.
            curRet.T1Student[10] = MathUtil.CFindMin(MathUtil.CFindPos(Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOANWS", "LOANWS_CF")) -
                Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOANWS", "LOANWS_INT")) -
                Convert.ToDecimal(_adapter.GetFieldValue(retType, "CFP", "CFP_STL_Y5")) -
                Convert.ToDecimal(_adapter.GetFieldValue(retType, "CFP", "CFP_STL_Y4")) -
                Convert.ToDecimal(_adapter.GetFieldValue(retType, "CFP", "CFP_STL_Y3"))),
                Convert.ToDecimal(_adapter.GetFieldValue(retType, "CFP", "CFP_STL_Y2")));
            // An unconditional copy of S11_21 into Schedule11 slot 10.
            curRet.Schedule11.SetR(10, Convert.ToDecimal(_adapter.GetFieldValue(retType, "S11", "S11_21")));
            // The residence text is converted to a number, cast to short and then to T1Province.
            // Only the enum values listed as cases below get provincial carry-forward work; any
            // other value skips the switch.
            T1Province t1Province = (T1Province)(short)T1TaxUtil.T1Post2001ProvinceToNumberWithFrench(_adapter.GetFieldText(retType, "T1", "T1_RESIDE"));
            switch (t1Province)
            {
                case T1Province.AB:
                    // ROY is reduced by AB428_POL3 after it passes through MathUtil.CSafeDivide
                    // with 0.10m, and the difference goes through CFindPos before being stored in
                    // slot 163.
                    curRet.AB428.SetR(163, MathUtil.CFindPos(Convert.ToDecimal(_adapter.GetFieldValue(retType, "AB428", "AB428_ROY"))
                        - MathUtil.CSafeDivide(Convert.ToDecimal(_adapter.GetFieldValue(retType, "AB428", "AB428_POL3")), 0.10m)));
                    // For AB, slot 10 and its memo are written without the positive-amount test
                    // that the other provinces' S11 blocks use.
                    curRet.ABS11.SetR(10, Convert.ToDecimal(_adapter.GetFieldValue(retType, "ABS11", "ABS11_19")));
                    curRet.ABS11.AppendMemo(0, 10, curRet.ResourceStrings[T12012Main.mstTaxPrepTuitionandEducation], false);
                    break;
                case T1Province.BC:
                    // BC479 slot 40 is the sum of three fields minus BC479_Q, passed through
                    // CFindPos. The S11 copy and memo that follow run only for a positive
                    // BCS11_19.
                    curRet.BC479[40] = MathUtil.CFindPos(Convert.ToDecimal(_adapter.GetFieldValue(retType, "BC479", "BC479_564"))
                        + Convert.ToDecimal(_adapter.GetFieldValue(retType, "BC479", "BC479_6050"))
                        + Convert.ToDecimal(_adapter.GetFieldValue(retType, "BC479", "BC479_UNU"))
                        - Convert.ToDecimal(_adapter.GetFieldValue(retType, "BC479", "BC479_Q")));
                    if (Convert.ToDecimal(_adapter.GetFieldValue(retType, "BCS11", "BCS11_19")) > 0)
                    {
                        curRet.BCS11.SetR(10, Convert.ToDecimal(_adapter.GetFieldValue(retType, "BCS11", "BCS11_19")));
                        curRet.BCS11.AppendMemo(0, 10, curRet.ResourceStrings[T12012Main.mstTaxPrepTuitionandEducation], false);
                    }
                    break;
                case T1Province.MB:
                    // Three text fields are each trimmed and joined with no separator, e.g. "AB "
                    // and " CD" become "ABCD". The result is assigned directly to MB479 text slot
                    // 1.
                    curRet.MB479.S[1] = _adapter.GetFieldText(retType, "MB479", "MB479_SPO").Trim() +
                        _adapter.GetFieldText(retType, "MB479", "MB479_SPO1").Trim() + _adapter.GetFieldText(retType, "MB479", "MB479_SPO2").Trim();
                    // counter packs rows with no gaps: only suffixes whose MB479_PT value is
                    // positive take the next row. For example, PT1 = 0 and PT2 = 5 put suffix-2
                    // fields into row 0. Within a row, text slots 0, 4, 1 and 3 receive AD, SH, LL
                    // and RN.
                    int counter = 0;
                    for (int i = 1; i <= 5; i++)
                    {
                        if (_adapter.GetFieldValue(retType, "MB479", "MB479_PT" + Convert.ToString(i)) > 0)
                        {
                            curRet.MB479Residence.CheckGroup(counter);
                            ((TSingleGroup)curRet.MB479Residence[counter]).SetS(0, _adapter.GetFieldText(retType, "MB479", "MB479_AD" + Convert.ToString(i)));
                            ((TSingleGroup)curRet.MB479Residence[counter]).SetS(4, _adapter.GetFieldText(retType, "MB479", "MB479_SH" + Convert.ToString(i)));
                            ((TSingleGroup)curRet.MB479Residence[counter]).SetS(1, _adapter.GetFieldText(retType, "MB479", "MB479_LL" + Convert.ToString(i)));
                            ((TSingleGroup)curRet.MB479Residence[counter]).SetS(3, _adapter.GetFieldText(retType, "MB479", "MB479_RN" + Convert.ToString(i)));
                            counter++;
                        }
                    }
                    // counter restarts at 0 for the second table. Only non-empty MB479_PC_NAME
                    // texts take rows, so names in positions 1 and 3 fill rows 0 and 1.
                    counter = 0;
                    for(int i = 1; i <= 3; i++)
                    {
                        string value = _adapter.GetFieldText(retType, "MB479", "MB479_PC_NAME" + Convert.ToString(i));
                        if(!string.IsNullOrEmpty(value))
                        {
                            curRet.MB479WorksheetTable.CheckGroup(counter);
                            ((TSingleGroup)curRet.MB479WorksheetTable[counter]).SetS(0, value);
                            counter++;
                        }

                    }
                    // The MB tuition copy follows the same positive test as the other provinces
                    // but appends a different memo string from curRet.ResourceStrings.
                    if (Convert.ToDecimal(_adapter.GetFieldValue(retType, "MBS11", "MBS11_21")) > 0)
                    {
                        curRet.MBS11.SetR(10, Convert.ToDecimal(_adapter.GetFieldValue(retType, "MBS11", "MBS11_21")));
                        curRet.MBS11.AppendMemo(0, 10, curRet.ResourceStrings[T12012Main.mstPleaseVerifyTuitionCarryforward], false);
                    }
                    // The remaining MB copies write T12561 slot 8 and four T4164 slots, 20, 22, 24
                    // and 17, unconditionally.
                    curRet.T12561.SetR(8, Convert.ToDecimal(_adapter.GetFieldValue(retType, "T12561", "T12561_9")));
                    curRet.T4164.SetR(20, Convert.ToDecimal(_adapter.GetFieldValue(retType, "T4164", "T4164_15")));
                    curRet.T4164.SetR(22, Convert.ToDecimal(_adapter.GetFieldValue(retType, "T4164", "T4164_6133")));
                    curRet.T4164.SetR(24, Convert.ToDecimal(_adapter.GetFieldValue(retType, "T4164", "T4164_6141")));
                    curRet.T4164.SetR(17, Convert.ToDecimal(_adapter.GetFieldValue(retType, "T4164", "T4164_6142")));
                    break;
                case T1Province.NB:
                    // For NB, only the tuition carry-forward is copied, when NBS11_21 is positive,
                    // along with the shared memo.
                    if (Convert.ToDecimal(_adapter.GetFieldValue(retType, "NBS11", "NBS11_21")) > 0)
                    {
                        curRet.NBS11.SetR(10, Convert.ToDecimal(_adapter.GetFieldValue(retType, "NBS11", "NBS11_21")));
                        curRet.NBS11.AppendMemo(0, 10, curRet.ResourceStrings[T12012Main.mstTaxPrepTuitionandEducation], false);
                    }
                    break;
                case T1Province.NF:
                    // For NF, two straight copies into T1272 and T1297 slot 2 come before the
                    // positive-gated NFS11 copy.
                    curRet.T1272.SetR(2, Convert.ToDecimal(_adapter.GetFieldValue(retType, "T1272", "T1272_58_1")));
                    curRet.T1297.SetR(2, Convert.ToDecimal(_adapter.GetFieldValue(retType, "T1297", "T1297_13")));
                    if (Convert.ToDecimal(_adapter.GetFieldValue(retType, "NFS11", "NFS11_19")) > 0)
                    {
                        curRet.NFS11.SetR(10, Convert.ToDecimal(_adapter.GetFieldValue(retType, "NFS11", "NFS11_19")));
                        curRet.NFS11.AppendMemo(0, 10, curRet.ResourceStrings[T12012Main.mstTaxPrepTuitionandEducation], false);
                    }
                    break;
                case T1Province.NS:
                    // For NS, T1285 slot 2 is copied, then NSS11_19 is read and the S11 copy and
                    // memo are written only for a positive value.
                    curRet.T1285.SetR(2, Convert.ToDecimal(_adapter.GetFieldValue(retType, "T1285", "T1285_15")));
                    temp = Convert.ToDecimal(_adapter.GetFieldValue(retType, "NSS11", "NSS11_19"));
                    if (Convert.ToDecimal(_adapter.GetFieldValue(retType, "NSS11", "NSS11_19")) > 0)
                    {
                        curRet.NSS11.SetR(10, Convert.ToDecimal(_adapter.GetFieldValue(retType, "NSS11", "NSS11_19")));
                        curRet.NSS11.AppendMemo(0, 10, curRet.ResourceStrings[T12012Main.mstTaxPrepTuitionandEducation], false);
                    }
                    break;
                case T1Province.ON:
                    if (Convert.ToDecimal(_adapter.GetFieldValue(retType, "ONS11", "ONS11_19")) > 0)
                    {
                        curRet.ONS11.SetR(10, Convert.ToDecimal(_adapter.GetFieldValue(retType, "ONS11", "ONS11_19")));
                        curRet.ONS11.AppendMemo(0, 10, curRet.ResourceStrings[T12012Main.mstTaxPrepTuitionandEducation], false);
                    }
                    break;
                case T1Province.PE:
                    if (Convert.ToDecimal(_adapter.GetFieldValue(retType, "PES11", "PES11_19")) > 0)
                    {
                        curRet.PES11.SetR(10, Convert.ToDecimal(_adapter.GetFieldValue(retType, "PES11", "PES11_19")));
                        curRet.PES11.AppendMemo(0, 10, curRet.ResourceStrings[T12012Main.mstTaxPrepTuitionandEducation], false);
                    }
                    // PE428 slot 168 is set from PE428_ETC minus PE428_POLTC through
                    // MathUtil.FindPos. The memo is appended whenever the stored value is not
                    // zero.
                    curRet.PE428.R[168] = MathUtil.FindPos(Convert.ToDecimal(_adapter.GetFieldValue(retType, "PE428", "PE428_ETC")) -
                        Convert.ToDecimal(_adapter.GetFieldValue(retType, "PE428", "PE428_POLTC")));
                    if(curRet.PE428.R[168] != 0)
                        curRet.PE428.AppendMemo(0, 168, curRet.ResourceStrings[T12012Main.mstPleaseVerifyFromNoticeOfAssessment], false);
                    break;
                case T1Province.NT:
                    // For NT, slot 131 holds the raw difference NT479_30 − NT479_35 with no
                    // MathUtil call, so a larger second field stores a negative value.
                    curRet.NT428.SetR(131, Convert.ToDecimal(_adapter.GetFieldValue(retType, "NT479", "NT479_30")) -
                        Convert.ToDecimal(_adapter.GetFieldValue(retType, "NT479", "NT479_35")));
                    if (Convert.ToDecimal(_adapter.GetFieldValue(retType, "NTS11", "NTS11_19")) > 0)
                    {
                        curRet.NTS11.SetR(10, Convert.ToDecimal(_adapter.GetFieldValue(retType, "NTS11", "NTS11_19")));
                        curRet.NTS11.AppendMemo(0, 10, curRet.ResourceStrings[T12012Main.mstTaxPrepTuitionandEducation], false);
                    }
                    break;
                case T1Province.NU:
                    if (Convert.ToDecimal(_adapter.GetFieldValue(retType, "NUS11", "NUS11_19")) > 0)
                    {
                        curRet.NUS11.SetR(10, Convert.ToDecimal(_adapter.GetFieldValue(retType, "NUS11", "NUS11_19")));
                        curRet.NUS11.AppendMemo(0, 10, curRet.ResourceStrings[T12012Main.mstTaxPrepTuitionandEducation], false);
                    }
                    break;
                case T1Province.SK:
                    // SK428 slot 67 is SK428_78 minus three fields, through CFindPos. Slot 10
                    // takes CFindMin of the TOOLS + TOOLS2 sum and the CFindPos of ETTC − PREV.
                    curRet.SK428.SetR(67, MathUtil.CFindPos(Convert.ToDecimal(_adapter.GetFieldValue(retType, "SK428", "SK428_78")) -
                        Convert.ToDecimal(_adapter.GetFieldValue(retType, "SK428", "SK428_6361")) -
                        Convert.ToDecimal(_adapter.GetFieldValue(retType, "SK428", "SK428_6362")) -
                        Convert.ToDecimal(_adapter.GetFieldValue(retType, "SK428", "SK428_6363"))));
                    curRet.SK428.SetR(10, MathUtil.CFindMin(
                        Convert.ToDecimal(_adapter.GetFieldValue(retType, "SK428", "SK428_TOOLS")) + Convert.ToDecimal(_adapter.GetFieldValue(retType, "SK428", "SK428_TOOLS2")),
                        MathUtil.CFindPos(Convert.ToDecimal(_adapter.GetFieldValue(retType, "SK428", "SK428_ETTC")) - 
                        Convert.ToDecimal(_adapter.GetFieldValue(retType, "SK428", "SK428_PREV")))));
                    // SK479 slot 1 is copied unconditionally, ahead of the positive-gated SKS11
                    // block.
                    curRet.SK479.SetR(1, Convert.ToDecimal(_adapter.GetFieldValue(retType, "SK479", "SK479_14")));
                    if (Convert.ToDecimal(_adapter.GetFieldValue(retType, "SKS11", "SKS11_19")) > 0)
                    {
                        curRet.SKS11.SetR(10, Convert.ToDecimal(_adapter.GetFieldValue(retType, "SKS11", "SKS11_19")));
                        curRet.SKS11.AppendMemo(0, 10, curRet.ResourceStrings[T12012Main.mstTaxPrepTuitionandEducation], false);
                    }
                    break;
                case T1Province.YT:
                    if (Convert.ToDecimal(_adapter.GetFieldValue(retType, "YTS11", "YTS11_19")) > 0)
                    {
                        curRet.YTS11.SetR(10, Convert.ToDecimal(_adapter.GetFieldValue(retType, "YTS11", "YTS11_19")));
                        curRet.YTS11.AppendMemo(0, 10, curRet.ResourceStrings[T12012Main.mstTaxPrepTuitionandEducation], false);
                    }
                    // YT479 slot 40 is the investment credit total minus the sum of four SBITC
                    // fields, passed through CFindPos. The brackets make all four subtract
                    // together.
                    curRet.YT479[40] = MathUtil.CFindPos(Convert.ToDecimal(_adapter.GetFieldValue(retType, "YT479", "YT479_INVTAXCR_TOT"))
                        - (Convert.ToDecimal(_adapter.GetFieldValue(retType, "YT479", "YT479_SBITC_1"))
                        + Convert.ToDecimal(_adapter.GetFieldValue(retType, "YT479", "YT479_CBY1_SBITC"))
                        + Convert.ToDecimal(_adapter.GetFieldValue(retType, "YT479", "YT479_CBY2_SBITC"))
                        + Convert.ToDecimal(_adapter.GetFieldValue(retType, "YT479", "YT479_CBY3_SBITC"))));
                    break;
            }
            // Both single amounts pass through CFindPos before being stored in slot 1 of T1256 and
            // slot 2 of T1258.
            curRet.T1256.SetR(1, MathUtil.CFindPos(Convert.ToDecimal(_adapter.GetFieldValue(retType, "T1256", "T1256_14"))));
            curRet.T1258.SetR(2, MathUtil.CFindPos(Convert.ToDecimal(_adapter.GetFieldValue(retType, "T1258", "T1258_14"))));
            // T691_C_Y2 to Y8 fill slots 1, 5, 8, …, 20 with the same spacing as the loss tables.
            // For example, Y5 lands in slot 11.
            curRet.T691Table.SetR(1, Convert.ToDecimal(_adapter.GetFieldValue(retType, "T691", "T691_C_Y2")));
            curRet.T691Table.SetR(5, Convert.ToDecimal(_adapter.GetFieldValue(retType, "T691", "T691_C_Y3")));
            curRet.T691Table.SetR(8, Convert.ToDecimal(_adapter.GetFieldValue(retType, "T691", "T691_C_Y4")));
            curRet.T691Table.SetR(11, Convert.ToDecimal(_adapter.GetFieldValue(retType, "T691", "T691_C_Y5")));
            curRet.T691Table.SetR(14, Convert.ToDecimal(_adapter.GetFieldValue(retType, "T691", "T691_C_Y6")));
            curRet.T691Table.SetR(17, Convert.ToDecimal(_adapter.GetFieldValue(retType, "T691", "T691_C_Y7")));
            curRet.T691Table.SetR(20, Convert.ToDecimal(_adapter.GetFieldValue(retType, "T691", "T691_C_Y8")));
            curRet.T89.SetR(1, Convert.ToDecimal(_adapter.GetFieldValue(retType, "T89", "T89_D")));
            // INST_A to INST_J map to slots 3 to 33. INST_C and INST_D are summed into slot 9,
            // e.g. 200 + 150 = 350, and slot 45 takes T1_421 from the main form.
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
            // Row 0 of T2038STable gets slot 10 after CheckGroup(0). When T2038_CFF is positive,
            // the memo is formatted with whatever temp holds at this point, so adding or moving a
            // temp assignment earlier in the method changes the memo text.
            curRet.T2038STable.CheckGroup(0);
            ((TSingleGroup)curRet.T2038STable[0]).SetR(10, Convert.ToDecimal(_adapter.GetFieldValue(retType, "T2038", "T2038_CFF")));
            if (Convert.ToDecimal(_adapter.GetFieldValue(retType, "T2038", "T2038_CFF")) > 0)
            {
                ((TSingleGroup)curRet.T2038STable[0]).AppendMemo(0, 10, string.Format(curRet.GPFormSet.Strings[T12012Main.mstQuickTaxITCClaimPreviousYear], temp), true);
            }
            // Slot 27 is LSVCC_CF scaled by 0.15, e.g. 1000 gives 150. No rounding is applied.
            curRet.T5006.SetR(27, Convert.ToDecimal(_adapter.GetFieldValue(retType, "LSVCC", "LSVCC_CF")) * 0.15m);
            if (curRet.TP1License)
            {
                // With the TP license, slots 40 and 41 receive two further LSVCC amounts
                // unchanged.
                curRet.T5006.SetR(40, Convert.ToDecimal(_adapter.GetFieldValue(retType, "LSVCC", "LSVCC_QC_CF")));
                curRet.T5006.SetR(41, Convert.ToDecimal(_adapter.GetFieldValue(retType, "LSVCC", "LSVCC_QC_CF_25")));
            }
            // The residence text is converted again in the same way. Only the YT and NT cases
            // write T5006 slot 28, each from its own field; every other value leaves slot 28 as it
            // was.
            t1Province = (T1Province)(short)T1TaxUtil.T1Post2001ProvinceToNumberWithFrench(_adapter.GetFieldText(retType, "T1", "T1_RESIDE"));
            switch (t1Province)
            {
                case T1Province.YT:
                    curRet.T5006.SetR(28, Convert.ToDecimal(_adapter.GetFieldValue(retType, "LSVCC", "LSVCC_YT_FORWARD")));
                    break;
                case T1Province.NT:
                    curRet.T5006.SetR(28, Convert.ToDecimal(_adapter.GetFieldValue(retType, "LSVCC", "LSVCC_NT_FORWARD")));
                    break;
            }
        }
    }
}
