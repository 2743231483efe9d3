/*
 * Copies values from a T12012Client's Quebec TP1 schedules and related forms into XML elements for
 * the electronic return, one static method per target element. Each method reads indexed value
 * arrays (R for amounts, B for flags or choices, S for text) and adds named child values through
 * the AddCurrencyValue, AddNumberValue and AddStringValue extensions. Most methods first check a
 * gate value in the client, usually a total or a flag, so a schedule's fields are only added when
 * the schedule is in use. The methods share no state and do not depend on each other, so they can
 * be called in any order.
 */
using Intuit.Tax.Canada.T12011.EFile;
using System;
using System.Xml.Linq;
using Intuit.Tax.Canada.T12012;
using Intuit.Tax.Canada.T12012.Client;
using Intuit.Tax.Canada.T12012.EFile;
using Intuit.Tax.ProfileSupport;
using Intuit.Tax.ProfileSupport.Util;

namespace Intuit.Tax.Canada.T12012.EFile
{
    public partial class TP1EFileBuilder: Intuit.Tax.Engine.EFile.IEFileBuilder
    {
        /// <summary>
        /// Fills the TP1029MD5 element from up to three copies of the TP1029MD5 form, but only when
        /// TP1ScheduleJ.R[133] is positive. Copy i is written to element names ending in i+1, so
        /// copy 0 feeds MD61 to MD181 and copy 2 feeds MD63 to MD183. Any copy past the third is
        /// never read here.
        /// </summary>
        private static void BuildTP1029MD5(T12012Client t1Client, XElement tp1029Md5)
        {
            if (t1Client.TP1ScheduleJ.R[133] > 0)
            {
                // CopyCount is checked before indexing so a return with fewer copies never touches
                // a missing one. A copy whose R[12] is zero or negative is skipped as a whole.
                if (t1Client.TP1029MD5.CopyCount > 0 && t1Client.TP1029MD5[0].R[12] > 0)
                {
                    // The second argument of DelphiSubstring sets the length kept for each text
                    // field, here 30.
                    tp1029Md5.AddStringValue("MD61", t1Client.TP1029MD5[0].S[8].DelphiSubstring(0, 30));
                    tp1029Md5.AddStringValue("MD71", t1Client.TP1029MD5[0].S[9].DelphiSubstring(0, 10));
                    // Three text parts are joined with single spaces and then trimmed. Trim only
                    // strips the ends, so with S[10] = "", S[11] = "12" and S[12] = "Main" the
                    // result is "12 Main". An empty middle part leaves a double space inside, as
                    // in "A  B".
                    tp1029Md5.AddStringValue("MD81", (t1Client.TP1029MD5[0].S[10] + @" " + t1Client.TP1029MD5[0].S[11].DelphiSubstring(0, 6) + @" " + t1Client.TP1029MD5[0].S[12].DelphiSubstring(0, 56)).Trim());
                    // S[13] is limited to 67 characters before the join, but S[14] is added at its
                    // full length.
                    tp1029Md5.AddStringValue("MD91", (t1Client.TP1029MD5[0].S[13].DelphiSubstring(0, 67) + @" " + t1Client.TP1029MD5[0].S[14]).Trim());
                    tp1029Md5.AddStringValue("MD101", t1Client.TP1029MD5[0].S[15].StripSpacesAndHyphens());
                    // The phone number is passed to StripPhoneNumberFormatting with a length of
                    // 10.
                    tp1029Md5.AddStringValue("MD111", StripPhoneNumberFormatting(t1Client.TP1029MD5[0].S[16], 10));
                    tp1029Md5.AddCurrencyValue("MD151", t1Client.TP1029MD5[0].R[2]);
                    tp1029Md5.AddCurrencyValue("MD161", t1Client.TP1029MD5[0].R[3]);
                    tp1029Md5.AddCurrencyValue("MD171", t1Client.TP1029MD5[0].R[11]);
                    tp1029Md5.AddCurrencyValue("MD181", t1Client.TP1029MD5[0].R[10]);
                }

                if (t1Client.TP1029MD5.CopyCount > 1 && t1Client.TP1029MD5[1].R[12] > 0)
                {
                    tp1029Md5.AddStringValue("MD62", t1Client.TP1029MD5[1].S[8].DelphiSubstring(0, 30));
                    tp1029Md5.AddStringValue("MD72", t1Client.TP1029MD5[1].S[9].DelphiSubstring(0, 10));
                    tp1029Md5.AddStringValue("MD82", (t1Client.TP1029MD5[1].S[10] + @" " + t1Client.TP1029MD5[1].S[11].DelphiSubstring(0, 6) + @" " + t1Client.TP1029MD5[1].S[12].DelphiSubstring(0, 56)).Trim());
                    tp1029Md5.AddStringValue("MD92", (t1Client.TP1029MD5[1].S[13].DelphiSubstring(0, 67) + @" " + t1Client.TP1029MD5[1].S[14]).Trim());
                    tp1029Md5.AddStringValue("MD102", t1Client.TP1029MD5[1].S[15].StripSpacesAndHyphens());
                    tp1029Md5.AddStringValue("MD112", StripPhoneNumberFormatting(t1Client.TP1029MD5[1].S[16], 10));
                    tp1029Md5.AddCurrencyValue("MD152", t1Client.TP1029MD5[1].R[2]); 
                    tp1029Md5.AddCurrencyValue("MD162", t1Client.TP1029MD5[1].R[3]);
                    tp1029Md5.AddCurrencyValue("MD172", t1Client.TP1029MD5[1].R[11]);
                    tp1029Md5.AddCurrencyValue("MD182", t1Client.TP1029MD5[1].R[10]);
                }
                if (t1Client.TP1029MD5.CopyCount > 2 && t1Client.TP1029MD5[2].R[12] > 0)
                {
                    tp1029Md5.AddStringValue("MD63", t1Client.TP1029MD5[2].S[8].DelphiSubstring(0, 30));
                    tp1029Md5.AddStringValue("MD73", t1Client.TP1029MD5[2].S[9].DelphiSubstring(0, 10));
                    tp1029Md5.AddStringValue("MD83", (t1Client.TP1029MD5[2].S[10] + @" " + t1Client.TP1029MD5[2].S[11].DelphiSubstring(0, 6) + @" " + t1Client.TP1029MD5[2].S[12].DelphiSubstring(0, 56)).Trim());
                    tp1029Md5.AddStringValue("MD93", (t1Client.TP1029MD5[2].S[13].DelphiSubstring(0, 67) + @" " + t1Client.TP1029MD5[2].S[14]).Trim());
                    tp1029Md5.AddStringValue("MD103", t1Client.TP1029MD5[2].S[15].StripSpacesAndHyphens());
                    tp1029Md5.AddStringValue("MD113", StripPhoneNumberFormatting(t1Client.TP1029MD5[2].S[16], 10));
                    tp1029Md5.AddCurrencyValue("MD153", t1Client.TP1029MD5[2].R[2]);
                    tp1029Md5.AddCurrencyValue("MD163", t1Client.TP1029MD5[2].R[3]);
                    tp1029Md5.AddCurrencyValue("MD173", t1Client.TP1029MD5[2].R[11]);
                    tp1029Md5.AddCurrencyValue("MD183", t1Client.TP1029MD5[2].R[10]);
                }
                // These three calls sit outside the CopyCount checks and pass the copy collection,
                // a copy index and field 12, so they run whenever the Schedule J gate holds,
                // whatever the number of copies.
                tp1029Md5.AddMultiCurrencyValue("MD191", t1Client.TP1029MD5, 0, 12);
                tp1029Md5.AddMultiCurrencyValue("MD192", t1Client.TP1029MD5, 1, 12);
                tp1029Md5.AddMultiCurrencyValue("MD193", t1Client.TP1029MD5, 2, 12);
                // The constant 1 is passed with the condition TP1EFILE.B[56] == 1.
                tp1029Md5.AddNumberValue("MD99", 1, (t1Client.TP1EFILE.B[56] == 1));
            }
        }
        /// <summary>
        /// Fills the Schedule K element, and only when TP1ScheduleK.B[0] is positive. Which amounts
        /// go into K80 and K82 depends on TP1.B[4] and on how R[7] compares with the
        /// TP1KIncomeThreshold constant.
        /// </summary>
        private static void BuildTP1K(T12012Client t1Client, XElement tp1K)
        {
            if (t1Client.TP1ScheduleK.B[0] > 0)
            {
                tp1K.AddCurrencyValue("K41", t1Client.TP1ScheduleK.R[3]);
                tp1K.AddCurrencyValue("K44", t1Client.TP1ScheduleK.R[5]);
                // Flags B[1] through B[10] map in order to K50 through K59.
                tp1K.AddNumberValue("K50", t1Client.TP1ScheduleK.B[1]);
                tp1K.AddNumberValue("K51", t1Client.TP1ScheduleK.B[2]);
                tp1K.AddNumberValue("K52", t1Client.TP1ScheduleK.B[3]);
                tp1K.AddNumberValue("K53", t1Client.TP1ScheduleK.B[4]);
                tp1K.AddNumberValue("K54", t1Client.TP1ScheduleK.B[5]);
                tp1K.AddNumberValue("K55", t1Client.TP1ScheduleK.B[6]);
                tp1K.AddNumberValue("K56", t1Client.TP1ScheduleK.B[7]);
                tp1K.AddNumberValue("K57", t1Client.TP1ScheduleK.B[8]);
                tp1K.AddNumberValue("K58", t1Client.TP1ScheduleK.B[9]);
                tp1K.AddNumberValue("K59", t1Client.TP1ScheduleK.B[10]);
                // K591 and K731 come from the TP1EFILE form, not from Schedule K.
                tp1K.AddStringValue("K591", t1Client.TP1EFILE.S[23].DelphiSubstring(0, 70));
                tp1K.AddStringValue("K731", t1Client.TP1EFILE.S[24]);
                tp1K.AddNumberValue("K60", t1Client.TP1ScheduleK.R[103]);
                tp1K.AddNumberValue("K61", t1Client.TP1ScheduleK.R[104]);
                // K78 carries the threshold constant itself, not a client amount. Its condition is
                // TP1.B[4] == 1 together with R[7] above the threshold.
                tp1K.AddCurrencyValue("K78", T12012Client.TaxConstants.TP1KIncomeThreshold,
                                      (t1Client.TP1.B[4] == 1 &&
                                       t1Client.TP1ScheduleK.R[7] >
                                       Convert.ToDecimal(T12012Client.TaxConstants.TP1KIncomeThreshold)));

                // The K80 and K82 pair is only written when TP1.B[4] is 1. For any other value,
                // both are left out.
                if (t1Client.TP1.B[4] == 1)
                {
                    decimal p2BCDF;
                    decimal p2DF;
                    // The comparison is strict. If R[7] equals the threshold exactly, the else
                    // branch runs and R[66] and R[70] are used, and the K78 condition above is
                    // also false.
                    if (t1Client.TP1ScheduleK.R[7] >
                        T12012Client.TaxConstants.TP1KIncomeThreshold)
                    {
                        p2BCDF = t1Client.TP1ScheduleK.R[67];
                        p2DF = t1Client.TP1ScheduleK.R[71];
                    }
                    else
                    {
                        p2BCDF = t1Client.TP1ScheduleK.R[66];
                        p2DF = t1Client.TP1ScheduleK.R[70];
                    }
                    tp1K.AddCurrencyValue("K80", p2BCDF);
                    tp1K.AddCurrencyValue("K82", p2DF);
                }

                tp1K.AddCurrencyValue("K84", t1Client.TP1ScheduleK.R[74]);
                tp1K.AddCurrencyValue("K85", t1Client.TP1ScheduleK.R[77]);

                tp1K.AddCurrencyValue("K88", t1Client.TP1ScheduleK.R[84]);
                tp1K.AddCurrencyValue("K98", t1Client.TP1ScheduleK.R[102]);
            }
        }
        /// <summary>
        /// Fills the Schedule L element with no overall gate. Amounts from T1EFILE and T5004 are
        /// mixed in with Schedule L lines.
        /// </summary>
        private static void BuildTP1L(T12012Client t1Client, XElement tp1L)
        {
            tp1L.AddCurrencyValue("F5354", t1Client.T1EFILE.R[16]);
            tp1L.AddCurrencyValue("F6765", t1Client.T5004.R[1]);
            tp1L.AddCurrencyValue("L12", t1Client.TP1ScheduleL.R[1]);
            // L13 gets two extra true arguments only when R[4] is nonzero. R[4] is the same amount
            // that is written later as L23.
            if (t1Client.TP1ScheduleL.R[4] != 0)
            {
                tp1L.AddCurrencyValue("L13", t1Client.TP1ScheduleL.R[3], true, true);
            }
            else
            {
                tp1L.AddCurrencyValue("L13", t1Client.TP1ScheduleL.R[3]);
            }
            tp1L.AddCurrencyValue("L14", t1Client.TP1ScheduleL.R[17]);
            tp1L.AddCurrencyValue("L15", t1Client.TP1ScheduleL.R[5]);
            tp1L.AddCurrencyValue("L16", t1Client.TP1ScheduleL.R[7]);
            tp1L.AddCurrencyValue("L22", t1Client.TP1ScheduleL.R[2]);
            // Only the first T1FTC copy is read. When the collection is empty, L223 is not added
            // at all.
            if(t1Client.T1FTC.CopyCount > 0)
            {
                //Does not allow if the Tax payer have no Sch L income amount
                tp1L.AddCurrencyValue("L223", t1Client.T1FTC[0].R[44], t1Client.TP1ScheduleL.R[2] != 0 ? true : false);
            }
            tp1L.AddCurrencyValue("L23", t1Client.TP1ScheduleL.R[4]);
            tp1L.AddCurrencyValue("F5495", t1Client.T1EFILE.R[54]);
            tp1L.AddCurrencyValue("L24", t1Client.TP1ScheduleL.R[18]);
            tp1L.AddCurrencyValue("L25", t1Client.TP1ScheduleL.R[6]);
            tp1L.AddCurrencyValue("L26", t1Client.TP1ScheduleL.R[8]);
            tp1L.AddCurrencyValue("L28", t1Client.TP1ScheduleL.R[16]);
            tp1L.AddCurrencyValue("L29", t1Client.TP1ScheduleL.R[10]);
            tp1L.AddCurrencyValue("L34", t1Client.TP1ScheduleL.R[15]);
            // L341 comes from a TP1EFILE flag, not from Schedule L.
            tp1L.AddNumberValue("L341", t1Client.TP1EFILE.B[33]);
        }
        /// <summary>
        /// Fills the LM53 element. Every field receives one shared flag.
        /// </summary>
        private static void BuildTP1LM53(T12012Client t1Client, XElement tp1LM53)
        {
            // The flag is true only when R[10], itself written as LM538, is strictly positive. A
            // zero or negative value makes it false for all ten fields.
            bool write = t1Client.TP1LM53.R[10] > Decimal.Zero;
            tp1LM53.AddStringValue("LM53A", t1Client.TP1LM53.S[6], write);
            tp1LM53.AddStringValue("LM53B", t1Client.TP1LM53.S[7], write);
            tp1LM53.AddCurrencyValue("LM53C", t1Client.TP1LM53.R[1], write);
            tp1LM53.AddCurrencyValue("LM53D", t1Client.TP1LM53.R[2], write);
            tp1LM53.AddCurrencyValue("LM531", t1Client.TP1LM53.R[3], write);
            tp1LM53.AddCurrencyValue("LM532", t1Client.TP1LM53.R[4], write);
            tp1LM53.AddCurrencyValue("LM533", t1Client.TP1LM53.R[5], write);
            tp1LM53.AddCurrencyValue("LM534", t1Client.TP1LM53.R[6], write);
            tp1LM53.AddCurrencyValue("LM537", t1Client.TP1LM53.R[9], write);
            tp1LM53.AddCurrencyValue("LM538", t1Client.TP1LM53.R[10], write);
        }
        /// <summary>
        /// Fills the Schedule M element with four direct mappings and no condition.
        /// </summary>
        private static void BuildTP1M(T12012Client t1Client, XElement tp1M)
        {
            tp1M.AddCurrencyValue("M46", t1Client.TP1ScheduleM.R[5]);
            tp1M.AddCurrencyValue("M48", t1Client.TP1ScheduleM.R[6]);
            tp1M.AddCurrencyValue("M52", t1Client.TP1ScheduleM.R[7]); 
            tp1M.AddCurrencyValue("M62", t1Client.TP1ScheduleM.R[9]);
        }
        /// <summary>
        /// Fills the Schedule N element in three groups. Each group's condition needs Schedule N
        /// flag B[0] to equal 1 and that group's own total to be positive.
        /// </summary>
        private static void BuildTP1N(T12012Client t1Client, XElement tp1N)
        {
            bool hasNonCapitalLoss = t1Client.TP1ScheduleN.B[0] == 1;
            // This variable is reassigned before the second and third groups. Each call therefore
            // uses whichever total was set last, so a new field must be placed inside the group
            // whose total should control it.
            bool hasTotalNonCapitalLossAmount = t1Client.TP1ScheduleN.R[14] > Decimal.Zero;
            tp1N.AddCurrencyValue("N10", t1Client.TP1ScheduleN.R[0], hasNonCapitalLoss && hasTotalNonCapitalLossAmount);
            tp1N.AddCurrencyValue("N12", t1Client.TP1ScheduleN.R[1], hasNonCapitalLoss && hasTotalNonCapitalLossAmount);
            tp1N.AddCurrencyValue("N14", t1Client.TP1ScheduleN.R[2], hasNonCapitalLoss && hasTotalNonCapitalLossAmount);
            tp1N.AddCurrencyValue("N16", t1Client.TP1ScheduleN.R[3], hasNonCapitalLoss && hasTotalNonCapitalLossAmount);
            tp1N.AddCurrencyValue("N24", t1Client.TP1ScheduleN.R[7], hasNonCapitalLoss && hasTotalNonCapitalLossAmount);
            tp1N.AddCurrencyValue("N26", t1Client.TP1ScheduleN.R[8], hasNonCapitalLoss && hasTotalNonCapitalLossAmount);
            tp1N.AddCurrencyValue("N28", t1Client.TP1ScheduleN.R[9], hasNonCapitalLoss && hasTotalNonCapitalLossAmount);
            tp1N.AddCurrencyValue("N30", t1Client.TP1ScheduleN.R[10], hasNonCapitalLoss && hasTotalNonCapitalLossAmount);
            tp1N.AddCurrencyValue("N32", t1Client.TP1ScheduleN.R[11], hasNonCapitalLoss && hasTotalNonCapitalLossAmount);
            tp1N.AddCurrencyValue("N34", t1Client.TP1ScheduleN.R[12], hasNonCapitalLoss && hasTotalNonCapitalLossAmount);
            // The first group's total, R[14], is written here as N40.
            tp1N.AddCurrencyValue("N40", t1Client.TP1ScheduleN.R[14], hasNonCapitalLoss && hasTotalNonCapitalLossAmount);

            // The second group depends on R[23], which is written as N64.
            hasTotalNonCapitalLossAmount = t1Client.TP1ScheduleN.R[23] > Decimal.Zero;
            // N50 reads TP1NonCapitalLosses.R[129], but it is still controlled by the Schedule N
            // total R[23].
            tp1N.AddCurrencyValue("N50", t1Client.TP1NonCapitalLosses.R[129], hasNonCapitalLoss && hasTotalNonCapitalLossAmount);
            tp1N.AddCurrencyValue("N52", t1Client.TP1ScheduleN.R[18], hasNonCapitalLoss && hasTotalNonCapitalLossAmount);
            tp1N.AddCurrencyValue("N64", t1Client.TP1ScheduleN.R[23], hasNonCapitalLoss && hasTotalNonCapitalLossAmount);

            // The third group depends on R[35], which is written as N80.
            hasTotalNonCapitalLossAmount = t1Client.TP1ScheduleN.R[35] > Decimal.Zero;
            tp1N.AddCurrencyValue("N70", t1Client.TP1ScheduleN.R[30], hasNonCapitalLoss && hasTotalNonCapitalLossAmount);
            tp1N.AddCurrencyValue("N80", t1Client.TP1ScheduleN.R[35], hasNonCapitalLoss && hasTotalNonCapitalLossAmount);
        }
        /// <summary>
        /// Fills the Schedule O element from TP1SO. Both amounts get the condition B[0] == 1.
        /// </summary>
        private static void BuildTP1O(T12012Client t1Client, XElement tp1O)
        {
            bool write = t1Client.TP1SO.B[0] == 1;
            tp1O.AddCurrencyValue("O30", t1Client.TP1SO.R[6], write);
            tp1O.AddCurrencyValue("O35", t1Client.TP1SO.R[11], write);
        }
        /// <summary>
        /// Fills the Schedule P element only when R[55] is positive, and R[55] itself is written
        /// last as P90. The credit lines use the same element names in both branches, but read
        /// different indices depending on TP1.B[4].
        /// </summary>
        private static void BuildTP1P(T12012Client t1Client, XElement tp1P)
        {
            if (t1Client.TP1ScheduleP.R[55] > decimal.Zero)
            {
                tp1P.AddCurrencyValue("P10", t1Client.TP1ScheduleP.R[0]);
                tp1P.AddCurrencyValue("P13", t1Client.TP1ScheduleP.R[57]);
                tp1P.AddCurrencyValue("P14", t1Client.TP1ScheduleP.R[4]);
                tp1P.AddCurrencyValue("P15", t1Client.TP1ScheduleP.R[93]);
                tp1P.AddCurrencyValue("P22", t1Client.TP1ScheduleP.R[12]);
                tp1P.AddCurrencyValue("P29", t1Client.TP1ScheduleP.R[20]);
                tp1P.AddCurrencyValue("P54", t1Client.TP1ScheduleP.R[27]);
                // P57 and P58 are added as number values, and only when R[63] is positive.
                if (t1Client.TP1ScheduleP.R[63] > decimal.Zero)
                {
                    tp1P.AddNumberValue("P57", t1Client.TP1ScheduleP.R[60]);
                    tp1P.AddNumberValue("P58", t1Client.TP1ScheduleP.R[61]);
                }

                // Credits
                if (t1Client.TP1.B[4] == 1)
                {
                    tp1P.AddCurrencyValue("P661", t1Client.TP1ScheduleP.R[44], t1Client.TP1ScheduleP.R[90] > decimal.Zero); // P661
                    tp1P.AddCurrencyValue("P662", t1Client.TP1ScheduleP.R[77], t1Client.TP1ScheduleP.R[89] > decimal.Zero); // P662
                    tp1P.AddCurrencyValue("P701", t1Client.TP1ScheduleP.R[46], t1Client.TP1ScheduleP.R[90] > decimal.Zero); // P701
                    tp1P.AddCurrencyValue("P74", t1Client.TP1ScheduleP.R[48], t1Client.TP1ScheduleP.R[90] > decimal.Zero); // P74
                    tp1P.AddCurrencyValue("P75", t1Client.TP1ScheduleP.R[81], t1Client.TP1ScheduleP.R[89] > decimal.Zero); // P75
                    tp1P.AddCurrencyValue("P761", t1Client.TP1ScheduleP.R[49], t1Client.TP1ScheduleP.R[90] > decimal.Zero); // P761
                    tp1P.AddCurrencyValue("P762", t1Client.TP1ScheduleP.R[82], t1Client.TP1ScheduleP.R[89] > decimal.Zero); // P762
                    tp1P.AddCurrencyValue("P801", t1Client.TP1ScheduleP.R[51], t1Client.TP1ScheduleP.R[90] > decimal.Zero); // P801
                    tp1P.AddCurrencyValue("P802", t1Client.TP1ScheduleP.R[84], t1Client.TP1ScheduleP.R[89] > decimal.Zero); // P802
                    tp1P.AddCurrencyValue("P831", t1Client.TP1ScheduleP.R[54], t1Client.TP1ScheduleP.R[90] > decimal.Zero); // P831
                    tp1P.AddCurrencyValue("P832", t1Client.TP1ScheduleP.R[87], t1Client.TP1ScheduleP.R[89] > decimal.Zero); // P832

                    tp1P.AddCurrencyValue("P841", t1Client.TP1ScheduleP.R[88]); // P841
                    tp1P.AddCurrencyValue("P842", t1Client.TP1ScheduleP.R[89]); // P842
                    tp1P.AddCurrencyValue("P87", t1Client.TP1ScheduleP.R[90]); // P87
                }
                else if (t1Client.TP1.B[4] == 2)
                {
                    tp1P.AddCurrencyValue("P661", t1Client.TP1ScheduleP.R[29], t1Client.TP1ScheduleP.R[40] > decimal.Zero); // P661
                    tp1P.AddCurrencyValue("P662", t1Client.TP1ScheduleP.R[64], t1Client.TP1ScheduleP.R[76] > decimal.Zero); // P662
                    tp1P.AddCurrencyValue("P701", t1Client.TP1ScheduleP.R[31], t1Client.TP1ScheduleP.R[40] > decimal.Zero); // P701
                    tp1P.AddCurrencyValue("P74", t1Client.TP1ScheduleP.R[33], t1Client.TP1ScheduleP.R[40] > decimal.Zero); // P74
                    tp1P.AddCurrencyValue("P75", t1Client.TP1ScheduleP.R[68], t1Client.TP1ScheduleP.R[76] > decimal.Zero); // P75
                    tp1P.AddCurrencyValue("P761", t1Client.TP1ScheduleP.R[34], t1Client.TP1ScheduleP.R[40] > decimal.Zero); // P761
                    tp1P.AddCurrencyValue("P762", t1Client.TP1ScheduleP.R[69], t1Client.TP1ScheduleP.R[76] > decimal.Zero); // P762
                    tp1P.AddCurrencyValue("P801", t1Client.TP1ScheduleP.R[36], t1Client.TP1ScheduleP.R[40] > decimal.Zero); // P801
                    tp1P.AddCurrencyValue("P802", t1Client.TP1ScheduleP.R[71], t1Client.TP1ScheduleP.R[76] > decimal.Zero); // P802
                    tp1P.AddCurrencyValue("P831", t1Client.TP1ScheduleP.R[39], t1Client.TP1ScheduleP.R[40] > decimal.Zero); // P831
                    tp1P.AddCurrencyValue("P832", t1Client.TP1ScheduleP.R[74], t1Client.TP1ScheduleP.R[76] > decimal.Zero); // P832

                    tp1P.AddCurrencyValue("P841", t1Client.TP1ScheduleP.R[75]); // P841
                    tp1P.AddCurrencyValue("P842", t1Client.TP1ScheduleP.R[76]); // P842
                    tp1P.AddCurrencyValue("P85", t1Client.TP1ScheduleP.R[40]); // P85
                    tp1P.AddCurrencyValue("P87", t1Client.TP1ScheduleP.R[42]); // P87
                }

                tp1P.AddCurrencyValue("P90", t1Client.TP1ScheduleP.R[55]);  // P90
            }
        }
        /// <summary>
        /// Fills the Schedule Q element in two groups, plus Q50.
        /// </summary>
        private static void BuildTP1Q(T12012Client t1Client, XElement tp1Q)
        {
            // QType needs B[0] == 1 and at least one of R[6] or R[15] positive. For example, with
            // B[0] = 1, R[6] = 0 and R[15] = 500, QType is true, the first group's condition is
            // false and the second group's is true.
            bool QType = t1Client.TP1ScheduleQ.B[0] == 1 && (t1Client.TP1ScheduleQ.R[6] > Decimal.Zero || t1Client.TP1ScheduleQ.R[15] > Decimal.Zero);
            bool writeMortage = t1Client.TP1ScheduleQ.R[6] > Decimal.Zero;
            tp1Q.AddCurrencyValue("Q12", t1Client.TP1ScheduleQ.R[1], QType && writeMortage);
            tp1Q.AddCurrencyValue("Q14", t1Client.TP1ScheduleQ.R[2], QType && writeMortage);
            tp1Q.AddCurrencyValue("Q16", t1Client.TP1ScheduleQ.R[3], QType && writeMortage);
            tp1Q.AddCurrencyValue("Q20", t1Client.TP1ScheduleQ.R[5], QType && writeMortage);

            // writeMortage is reassigned here, so the calls above used R[6] and the calls below
            // use R[15].
            writeMortage = t1Client.TP1ScheduleQ.R[15] > Decimal.Zero;
            tp1Q.AddCurrencyValue("Q30", t1Client.TP1ScheduleQ.R[7], QType && writeMortage);
            tp1Q.AddCurrencyValue("Q32", t1Client.TP1ScheduleQ.R[8], QType && writeMortage);
            tp1Q.AddCurrencyValue("Q36", t1Client.TP1ScheduleQ.R[10], QType && writeMortage);
            tp1Q.AddCurrencyValue("Q38", t1Client.TP1ScheduleQ.R[11], QType && writeMortage);
            tp1Q.AddCurrencyValue("Q40", t1Client.TP1ScheduleQ.R[12], QType && writeMortage);
            tp1Q.AddCurrencyValue("Q44", t1Client.TP1ScheduleQ.R[14], QType && writeMortage);
            // Q50 has its own condition, R[20], but it still needs QType. A positive R[20] alone
            // is not enough when both R[6] and R[15] are zero.
            tp1Q.AddCurrencyValue("Q50", t1Client.TP1ScheduleQ.R[16], QType && t1Client.TP1ScheduleQ.R[20] > Decimal.Zero);
        }
        /// <summary>
        /// Fills the Schedule R element, and only when B[0] equals 1. Some lines are wrapped in
        /// checks on other Schedule R totals.
        /// </summary>
        private static void BuildTP1R(T12012Client t1Client, XElement tp1R)
        {
            if (t1Client.TP1ScheduleR.B[0] == 1)
            {
                // R14 depends on R[8], which is written right after it as R24.
                tp1R.AddCurrencyValue("R14", t1Client.TP1ScheduleR.R[2], t1Client.TP1ScheduleR.R[8] > Decimal.Zero);
                tp1R.AddCurrencyValue("R24", t1Client.TP1ScheduleR.R[8]);
                tp1R.AddCurrencyValue("R26", t1Client.TP1ScheduleR.R[10]);
                // R30, R31 and R34 are only added when R[19] is positive. R[19] itself is always
                // written as R37.
                if (t1Client.TP1ScheduleR.R[19] > Decimal.Zero)
                {
                    tp1R.AddCurrencyValue("R30", t1Client.TP1ScheduleR.R[11]);
                    tp1R.AddCurrencyValue("R31", t1Client.TP1ScheduleR.R[12]);
                    tp1R.AddCurrencyValue("R34", t1Client.TP1ScheduleR.R[15]);
                }
                tp1R.AddCurrencyValue("R37", t1Client.TP1ScheduleR.R[19]);
                // R38 and R40 depend on R[22], which this method does not write itself. R44 is
                // added in either case.
                if (t1Client.TP1ScheduleR.R[22] > Decimal.Zero)
                {
                    tp1R.AddCurrencyValue("R38", t1Client.TP1ScheduleR.R[20]);
                    tp1R.AddCurrencyValue("R40", t1Client.TP1ScheduleR.R[21]);
                }
                tp1R.AddCurrencyValue("R44", t1Client.TP1ScheduleR.R[23]);
            }
        }
    }
}
