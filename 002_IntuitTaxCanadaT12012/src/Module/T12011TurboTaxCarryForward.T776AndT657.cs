/*
 * Copies carry-forward data read through _adapter from a TurboTax return into T12012Client groups:
 * rental statements (T776) with their CCA classes, student loan amounts, and the T657/TP7267
 * capital gains history. LoadT776 shares state across calls through aFoundFormArray. Each form it
 * loads stores its linked partner index there, and a retType 0 call with a spouse skips any form
 * index found in it. LoadT657 builds one carry-forward row per year through CreateT657CfwdRow.
 * That method uses GetGroup to derive each form name from its field code and Tp1OverrideValue to
 * keep provincial amounts that differ from federal ones. LoadT657 then writes the single "old
 * mode" values.
 */
using System;
using Intuit.Tax.Canada.T1;
using Intuit.Tax.Canada.T12012;
using ProFileTL;
using ProFileTL.Field;
using Intuit.Tax.Canada.T12011.CarryForward.TurboTax;
using Intuit.Tax.Canada.T12012.Client;
using Intuit.Tax.Engine;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.ProfileSupport.Misc;
using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.ProfileSupport;

namespace Intuit.Tax.Canada.T12012.Module
{
    public partial class T12011TurboTaxCarryForward : Intuit.Tax.Canada.T1.Module.TT1CarryForwardModule
    {
        /// <summary>
        /// Loads up to 18 T776 copies into new T776 combinations of at1Client. aFoundFormArray must
        /// hold at least 18 entries, because it is indexed by form position. It is both read, to
        /// skip forms, and written, with each loaded form's partner index, so its contents carry
        /// from one call to the next.
        /// </summary>
        internal void LoadT776(T12012Client at1Client, T12012Client at1Spouse, int retType, int[] aFoundFormArray)
        {
            // Position in this array is the form index used throughout: "T776" is 0 and "T776x18"
            // is 17. This index is what aFoundFormArray stores and what GetPartnerInfotoLink and
            // DoT776Cca receive.
            String[] tt = { "T776", "T776x2", "T776x3", "T776x4", "T776x5", "T776x6",
					"T776x7", "T776x8", "T776x9", "T776x10", "T776x11", "T776x12", "T776x13", "T776x14", "T776x15",
					"T776x16", "T776x17", "T776x18" };
            TSingleGroup dest;
            TExpandingGroup t776CCAOwner;
            for (int x = 0; x < tt.Length; x++)
            {
                int j;
                // check if t776 form was filled for spouse in consolenated file, exist a t776 form for client also,
                //   and ratio for client and client's spouse is different (or maybe we should
                // check that only ratios but not partner name or tax id is differnet for both spouses). if found
                // next primary form whicch differ in filled section or in ratio, as one for client should be first, set x to next index if not found then 
                // go out
                if (retType == 0 && (at1Spouse != null))
                {
                    // Moves x past every index already recorded in aFoundFormArray. Example:
                    // entries {3, 4} with x at 3. The match at j 0 makes x 4 and restarts the
                    // scan, the match at j 1 makes x 5 and restarts again, and with no further
                    // match form 5 is processed.
                    for (j = 0; j < aFoundFormArray.Length; j++)
                    {
                        if (aFoundFormArray[j] != x)
                        {
                            continue;
                        }

                        x++;
                        // Set to -1 so the loop's j++ restarts the scan at 0, since the new x may
                        // match an entry earlier in the array.
                        j = -1;
                    }
                }

                // Skipping can push x past the last form, so the loop ends here instead of
                // indexing beyond tt.
                if (x >= tt.Length)
                {
                    break;
                }
                var form = tt[x];

                // b becomes true only when T776_TO holds a positive date that falls on December
                // 31; any year is accepted because only the month and day are checked.
                var b = false;
                const string gen = "T776_TO";
                var tt1Date = _adapter.GetGeneralTurboTaxItem(retType, form, gen, out _);
                if (tt1Date > 0)
                {
                    int y = 0, m = 0, d = 0;
                    TDateTime.DecodeDate(tt1Date, ref y, ref m, ref d);
                    if (m == 12 && d == 31)
                    {
                        b = true;
                    }
                }

                // A form is loaded only if its period ends on December 31, T776_YES is not 1, and
                // either the gross total or T776_8243 is nonzero.
                if (_adapter.GetFieldValue(retType, form, "T776_YES") != 1 && b)
                {
                    if (_adapter.GetFieldValue(retType, form, "T776_GROSS_TOT") != 0 ||
                        _adapter.GetFieldValue(retType, form, "T776_8243") != 0)
                    {
                        // AddCombination returns the index of a new combination, and its CopyNo
                        // keys the matching owner, income-table and CCA-class groups used below.
                        dest = at1Client.T776[at1Client.T776.AddCombination()];

                        var t776Owner = at1Client.T776Owners[dest.CopyNo];
                        var t776Place = at1Client.T776IncomeTable[dest.CopyNo];
                        // Row 0 of the income table is prepared with CheckGroup before it is
                        // indexed and filled with the property address.
                        t776Place.CheckGroup(0);
                        var tgd = t776Place[0];

                        tgd.SetS(0, _adapter.GetFieldText(retType, form, "T776_ADD1"));
                        // The rest of the address and the unit count are copied only when the
                        // first address line is non-empty; otherwise row 0 keeps just that empty
                        // line.
                        if (!String.IsNullOrEmpty(tgd.S[0]))
                        {
                            tgd.SetS(1, _adapter.GetFieldText(retType, form, "T776_ADD2"));
                            tgd.SetS(2,
                                T1TaxUtil.T1Post2001ProvinceToProvinceAbbrev(
                                    _adapter.GetFieldText(retType, form, "T776_ADD3")));
                            tgd.SetS(3,
                                StrUtil.StripSpacesAndHyphens(_adapter.GetFieldText(retType, form, "T776_POST")));
                            tgd.SetR(0, Convert.ToInt32(_adapter.GetFieldValue(retType, form, "T776_UNIT1")));
                        }

                        dest.SetS(6, _adapter.GetFieldText(retType, form, "T776_PARTID"));
                        dest.SetS(7, _adapter.GetFieldText(retType, form, "T776_TAXID"));
                        dest.SetS(8, _adapter.GetFieldText(retType, form, "T776_BUSID"));
                        // T776_CHP equal to 1 sets ZeroWhenNetZero to 0; any other value,
                        // including 0, sets it to 1.
                        if (_adapter.GetFieldValue(retType, form, "T776_CHP") == 1)
                        { // manual entry
                            dest.SetB((int)T776.E.ZeroWhenNetZero, 0);
                        }
                        else
                        {
                            dest.SetB((int)T776.E.ZeroWhenNetZero, 1);
                        }

                        // now look for a parther for the same tax id number and different form index
                        // get the id number for this form.
                        var partnerFormIndex = this.GetPartnerInfotoLink(t776Owner, tt, retType, x, true);
                        // Stores the partner index under this form's index. A later retType 0 call
                        // with a spouse skips every form index stored here, while a negative
                        // result never matches because x starts at 0.
                        aFoundFormArray[x] = partnerFormIndex;

                        // CCA classes are loaded for every accepted form, into the class group
                        // that shares the new combination's copy number.
                        t776CCAOwner = at1Client.T776CCAClass[dest.CopyNo];
                        DoT776Cca(x, at1Client, t776CCAOwner, retType, form);
                        // Only on retType 1, with QTCoupled true, a spouse present and a partner
                        // found, the partner's form is also loaded into the spouse's CCA class
                        // with the same copy number. That load reads through retType 0.
                        if (retType == 1 && _adapter.QTCoupled() &&
                            (at1Spouse != null) && partnerFormIndex >= 0)
                        {
                            var spouseT776CCAOwner = at1Spouse.T776CCAClass[t776CCAOwner.CopyNo];
                            // ChangeMode is set to NoRead before DoT776Cca fills the spouse group.
                            spouseT776CCAOwner.ChangeMode = FieldFlags.NoRead;

                            // Reassigning form here does not affect the loop, since each pass
                            // reads tt[x] again.
                            form = tt[partnerFormIndex];
                            DoT776Cca(partnerFormIndex, at1Spouse, spouseT776CCAOwner, 0, form);
                        } // end partner
                    } // end f2154==0 f2155!=1
                } // end filled f2132!=2 f2161!=1
            } // end for
        }

        /// <summary>
        /// Fills T1Student from the LOANWS worksheet and CFP amounts. s1 is the pool available and
        /// s2 the current interest, while s3, s4, s5 and CFP_STL_Y2 are the amounts of earlier
        /// years. The years form a chain, each computed from what s1 leaves after the interest and
        /// the years before it. t1Spouse is not used here.
        /// </summary>
        internal void LoadStudentLoans(T12012Client t1Client, int retType, T12012Client t1Spouse)
        {
            // on page T1 drop in eligible for Y numbers. These are hidden fields.
            decimal s1 = Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOANWS", "LOANWS_CF")); // how much is avail this yr
            decimal s2 = Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOANWS", "LOANWS_INT")); // interest for this yr
            decimal s3 = Convert.ToDecimal(_adapter.GetFieldValue(retType, "CFP", "CFP_STL_Y5")); // t1 amount
            decimal s4 = Convert.ToDecimal(_adapter.GetFieldValue(retType, "CFP", "CFP_STL_Y4")); // t1 amount
            decimal s5 = Convert.ToDecimal(_adapter.GetFieldValue(retType, "CFP", "CFP_STL_Y3")); // t1 amount

            // Current interest comes first, from s1 and s2 through CFindMin.
            t1Client.T1Student.SetR(T1Student.E.InterestCurrent, MathUtil.CFindMin(s1, s2));

            // Each later year passes the remainder s1 - s2, then s1 - s2 - s3, and so on, through
            // CFindPos. It pairs that result with the year's own amount through CFindMin, so the
            // years draw on the pool in the order Y5, Y4, Y3, Y2.
            t1Client.T1Student.SetR(T1Student.E.Year1Amount, MathUtil.CFindMin(MathUtil.CFindPos(s1 - s2), s3));
            t1Client.T1Student.SetR(T1Student.E.Year2Amount,
                MathUtil.CFindMin(MathUtil.CFindPos(s1 - s2 - s3), s4));
            t1Client.T1Student.SetR(T1Student.E.Year3Amount,
                MathUtil.CFindMin(MathUtil.CFindPos(s1 - s2 - s3 - s4), s5));
            t1Client.T1Student[T1Student.E.Year4Amount] = MathUtil.CFindMin(
                MathUtil.CFindPos(s1 - s2 - s3 - s4 - s5), Convert.ToDecimal(_adapter.GetFieldValue(retType, "CFP", "CFP_STL_Y2")));
        }

        /// <summary>
        /// for TP1 override the value if its different from fed value this local value is used when recalc occur from tax engine
        /// </summary>
        internal void Tp1OverrideValue(TSingleGroup dest, int destIndex, decimal fedValue, decimal provValue)
        {
            // first we have to cancel any calculated items
            // check if value if override then set the field with value from master file
            if (fedValue != provValue)
            {
                // Nothing is written when both values are equal. Otherwise provValue goes into
                // destIndex and, immediately after, AndOrRF is called with an all-ones first mask
                // and FieldFlags.VMask on that same field.
                dest.SetR(destIndex, provValue);
                dest.AndOrRF(destIndex, unchecked((FieldFlags)(-1L)), FieldFlags.VMask);
            }
        }


        /// <summary>
        /// copy value from turbotax return to prof file
        /// </summary>
        /// <param name="t1Client"></param>
        /// <param name="retType"></param>
        /// <param name="year"></param>
        /// <param name="fedGroup0">fed field name for applied</param>
        /// <param name="fedGroup1">fed field name for CgRe</param>
        /// <param name="fedGroup2">fed field name for AFP</param>
        /// <param name="fedGroup3">fed field name for AFPE</param>
        /// <param name="qcGroup1">prov field name for CgRe</param>
        /// <param name="qcGroup2">prov field name for AFP</param>
        /// <param name="qcGroup3">prov field name for AFPE</param>
        /// <param name="qcGroup4">prov field name for applied</param>
        internal void CreateT657CfwdRow(T12012Client t1Client, int retType, string year,
            string fedGroup0, string fedGroup1, string fedGroup2, string fedGroup3,
            string qcGroup1, string qcGroup2, string qcGroup3, string qcGroup4)
        {
            // Each group name is the prefix before the first underscore: "T657_A5" gives "T657",
            // "TP7267_2C1" gives "TP7267" and "T1_253" gives "T1". Empty codes give an empty
            // group.
            var fg0 = GetGroup(fedGroup0);
            var fg1 = GetGroup(fedGroup1);
            var fg2 = GetGroup(fedGroup2);
            var fg3 = GetGroup(fedGroup3);
            var qg1 = GetGroup(qcGroup1);
            var qg2 = GetGroup(qcGroup2);
            var qg3 = GetGroup(qcGroup3);
            var qg4 = GetGroup(qcGroup4);
            var f14 = Convert.ToDecimal(_adapter.GetFieldValue(retType, fg0, fedGroup0));
            var f15 = Convert.ToDecimal(_adapter.GetFieldValue(retType, fg1, fedGroup1));
            var f16 = Convert.ToDecimal(_adapter.GetFieldValue(retType, fg2, fedGroup2));
            var f17 = Convert.ToDecimal(_adapter.GetFieldValue(retType, fg3, fedGroup3));

            // Only the 1989 row adds T657_CGR_88, read from the same T657 group, to its first
            // federal amount.
            if (fedGroup0 == "T657_CGRE_88")
            {
                f14 += Convert.ToDecimal(_adapter.GetFieldValue(retType, fg0, "T657_CGR_88"));
            }

            var q15 = Convert.ToDecimal(_adapter.GetFieldValue(retType, qg1, qcGroup1));
            var q16 = Convert.ToDecimal(_adapter.GetFieldValue(retType, qg2, qcGroup2));
            var q17 = Convert.ToDecimal(_adapter.GetFieldValue(retType, qg3, qcGroup3));
            var q35 = Convert.ToDecimal(_adapter.GetFieldValue(retType, qg4, qcGroup4));
            // A row is created only if at least one of the eight amounts is nonzero, so a year
            // with all zeros adds nothing to the table.
            if (f14 != 0M || f15 != 0M || f16 != 0M || f17 != 0M ||
                q15 != 0M || q16 != 0M || q17 != 0M || q35 != 0M)
            {
                // The blank row gets the year text and the four federal amounts. CreateLink with
                // TP7267WorkChartSO then returns the group t1, which receives the provincial
                // values.
                var t1src = (TSingleGroup)t1Client.T657CFWDTable.GetBlank();
                t1src.SetS(0, year);
                t1src.SetR(0, f14);
                t1src.SetR(1, f15);
                t1src.SetR(2, f16);
                t1src.SetR(3, f17);
                var t1 = T1TaxUtil.CreateLink(t1src, t1Client.TP7267WorkChartSO);
                // Column 4 always takes q35. Columns 1 to 3 change only where the provincial
                // amount differs from its federal one. Example: f16 500 with q16 400 writes 400 to
                // column 2, while f15 and q15 both 0 leave column 1 unchanged.
                t1.SetR(4, q35);
                // now override
                this.Tp1OverrideValue(t1, 2, f16, q16);
                this.Tp1OverrideValue(t1, 1, f15, q15);
                this.Tp1OverrideValue(t1, 3, f17, q17);
            }
        }

        /// <summary>
        /// Returns the text before the first underscore of fieldCode, and "" for null or empty
        /// input. A non-empty code with no underscore makes IndexOf return -1, and Substring then
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        internal string GetGroup(string fieldCode)
        {
            if (string.IsNullOrEmpty(fieldCode))
            {
                return "";
            }

            return fieldCode.Substring(0, fieldCode.IndexOf("_"));
        }

        /// <summary>
        /// Adds carry-forward rows for the years 1985 to 2011 in order, one CreateT657CfwdRow call
        /// each (27 calls). Then it runs AddMemoT657Calcs and copies single values into T657,
        /// T1NetCapitalLosses, T1ABIL and TP7267. The 2011 call reads current-year fields from the
        /// T1, T936, TP1 and TP7267 groups instead of T657 history fields. t1Spouse is not used.
        /// </summary>
        internal void LoadT657(T12012Client t1Client, int retType, T12012Client t1Spouse)
        {
            // f14,f15,f16,f17 are via CreateT657CfwdRow
            // process 1
            this.CreateT657CfwdRow(t1Client, retType, "1985", "", "T657_A5", "T657_B5",
                "", "", "", "", "");

            // process 2
            this.CreateT657CfwdRow(t1Client, retType, "1986", "", "T657_A6", "T657_B6",
                "", "", "", "", "");

            // process 3
            this.CreateT657CfwdRow(t1Client, retType, "1987", "T657_CGR_85", "T657_A7",
                "T657_B7", "T657_ALL_85",
                "TP7267_2C1", "TP7267_2D1", "TP7267_2F1", "TP7267_2A1");

            // process 4
            this.CreateT657CfwdRow(t1Client, retType, "1988", "", "T657_A8", "T657_B8",
                "", "", "", "", "");

            // process 5
            this.CreateT657CfwdRow(t1Client, retType, "1989", "T657_CGRE_88", "T657_A9",
                "T657_B9", "T657_ALL_88", "TP7267_2C2", "TP7267_2D2", "TP7267_2F2", "TP7267_2A2");

            // process 6
            this.CreateT657CfwdRow(t1Client, retType, "1990", "", "T657_A0", "T657_B0",
                "T657_ALL_90", "TP7267_2C3", "TP7267_2D3", "TP7267_2F3", "TP7267_2A3");

            // process 7
            this.CreateT657CfwdRow(t1Client, retType, "1991", "T657_CGR_90", "T657_A1",
                "T657_B1", "", "TP7267_2C4", "TP7267_2D4", "TP7267_2F4", "TP7267_2A4");

            // process 8
            this.CreateT657CfwdRow(t1Client, retType, "1992", "", "T657_A2", "T657_C2",
                "T657_ALL_92", "TP7267_2C5", "TP7267_2D5", "TP7267_2F5", "TP7267_2A5");

            // process 9
            this.CreateT657CfwdRow(t1Client, retType, "1993", "T657_CGR_92", "T657_A3",
                "T657_C3", "", "TP7267_2C6", "TP7267_2D6", "TP7267_2F6", "TP7267_2A6");

            // process 10
            this.CreateT657CfwdRow(t1Client, retType, "1994", "T657_CGR_94", "T657_A4",
                "T657_C4", "T657_ALL_94", "TP7267_2C7", "TP7267_2D7", "TP7267_2F7", "TP7267_2A7");

            // process 11
            this.CreateT657CfwdRow(t1Client, retType, "1995", "T657_CGR_95", "T657_A95",
                "T657_C95", "T657_ALL_95", "TP7267_2C95", "TP7267_2D95", "TP7267_2F95",
                "TP7267_2A95");

            // process 12
            this.CreateT657CfwdRow(t1Client, retType, "1996", "", "T657_A96", "T657_C96",
                "T657_ALL_96", "TP7267_2C96", "TP7267_2D96", "TP7267_2F96", "TP7267_2A96");

            // process 13
            this.CreateT657CfwdRow(t1Client, retType, "1997", "", "T657_A97", "T657_C97",
                "", "TP7267_2C97", "TP7267_2D97", "TP7267_2F97", "TP7267_2A97");

            // process 14
            this.CreateT657CfwdRow(t1Client, retType, "1998", "", "T657_A98", "T657_C98",
                "", "TP7267_2C98", "TP7267_2D98", "TP7267_2F98", "TP7267_2A98");

            // process 15
            this.CreateT657CfwdRow(t1Client, retType, "1999", "T657_CGR_96", "T657_A99",
                "T657_C99", "", "TP7267_2C99", "TP7267_2D99", "TP7267_2F99", "TP7267_2A99");

            // process 16
            this.CreateT657CfwdRow(t1Client, retType, "2000", "T657_CGR_2000", "T657_A2000",
                "T657_C2000", "T657_ALL_2000", "TP7267_2C2000", "TP7267_2D2000", "TP7267_2F2000",
                "TP7267_2A2000");

            // process 17
            this.CreateT657CfwdRow(t1Client, retType, "2001", "T657_CGR_2001", "T657_A2001",
                "T657_C2001", "T657_ALL_2001", "TP7267_2C2001", "TP7267_2D2001", "TP7267_2F2001",
                "TP7267_2A2001");

            // process 18
            this.CreateT657CfwdRow(t1Client, retType, "2002", "", "T657_A2002", "T657_C2002",
                "", "TP7267_2C2002", "TP7267_2D2002", "TP7267_2F2002", "TP7267_2A2002");

            // process 19
            this.CreateT657CfwdRow(t1Client, retType, "2003", "", "T657_A2003", "T657_C2003",
                "", "TP7267_2C2003", "TP7267_2D2003", "TP7267_2F2003", "TP7267_2A2003");

            // process 20
            this.CreateT657CfwdRow(t1Client, retType, "2004", "", "T657_A2004", "T657_C2004",
                "", "TP7267_2C2004", "TP7267_2D2004", "TP7267_2F2004", "TP7267_2A2004");

            // process 21
            this.CreateT657CfwdRow(t1Client, retType, "2005", "", "T657_A2005", "T657_C2005",
                "", "TP7267_2C2005", "TP7267_2D2005", "TP7267_2F2005", "TP7267_2A2005");

            // process 22
            this.CreateT657CfwdRow(t1Client, retType, "2006", "", "T657_A2006", "T657_C2006",
                "", "TP7267_2C2006", "TP7267_2D2006", "TP7267_2F2006", "TP7267_2A2006");

            // process 23
            this.CreateT657CfwdRow(t1Client, retType, "2007", "", "T657_A2007", "T657_C2007",
                "", "TP7267_2C2007", "TP7267_2D2007", "TP7267_2F2007", "TP7267_2A2007");

            // process 24
            this.CreateT657CfwdRow(t1Client, retType, "2008", "", "T657_A2008", "T657_C2008",
                "", "TP7267_2C2008", "TP7267_2D2008", "TP7267_2F2008", "TP7267_2A2008");

            // process 25
            this.CreateT657CfwdRow(t1Client, retType, "2009", "", "T657_A2009", "T657_C2009",
                "", "TP7267_2C2009", "TP7267_2D2009", "TP7267_2F2009", "TP7267_2A2009");

            // process 26
            this.CreateT657CfwdRow(t1Client, retType, "2010", "T657_CGR_2002", "T657_A2010",
                "T657_C2010", "T657_ALL_2002", "TP7267_2C2010", "TP7267_2D2010", "TP7267_2F2010",
                "TP7267_2A2010");

            // process 27
            this.CreateT657CfwdRow(t1Client, retType, "2011", "T657_07", "T1_253",
                "T936_A_17", "T1_254", "TP1_290", "TP7267_11", "TP7267_40", "TP1_139");

            // Runs after all yearly rows have been added and before the old-mode values below are
            // written.
            T12012Client.AddMemoT657Calcs(t1Client);

            // old mode
            var t657 = t1Client.T657;
            t657.SetR(25, Convert.ToDecimal(_adapter.GetFieldValue(retType, "T657", "T657_T657_11")));
            // Slot 26 is T657_T657_12 plus T1_217, summed before conversion to decimal.
            t657.SetR(26, Convert.ToDecimal(_adapter.GetFieldValue(retType, "T657", "T657_T657_12") +
                _adapter.GetFieldValue(retType, "T1", "T1_217")));

            t657.SetR(164, Convert.ToDecimal(_adapter.GetFieldValue(retType, "T657", "T657_ALLE_88")));
            t657.SetR(127, Convert.ToDecimal(_adapter.GetFieldValue(retType, "T657", "T657_D2")));
            t657.SetR(133, Convert.ToDecimal(_adapter.GetFieldValue(retType, "T657", "T657_D3")));

            // Slot 119 must be written here before it is read just below for T1NetCapitalLosses
            // and T1ABIL.
            t657.SetR(119, Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOSS", "LOSS_INCL_2000")));

            // available capitals
            t1Client.T1NetCapitalLosses.SetR(38, t657[119]);
            t1Client.T1ABIL.SetR(28, t657[119]);
            // QLOSS_INCL_2000 is multiplied by 10000 before it is stored in TP7267 slot 127.
            t1Client.TP7267.SetR(127,
                Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_INCL_2000")) * 10000m);
        }
    }
}
