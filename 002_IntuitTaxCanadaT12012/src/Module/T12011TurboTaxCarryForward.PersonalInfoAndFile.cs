/*
 * Builds a new T12012 return file from an older source return file. CarryForwardFile creates the
 * file, turns off form broadcasting, runs the inherited CalcCarryForward, applies carry-forward
 * defaults to the client and any spouse, then calculates. The private loaders read source values
 * through the shared _adapter, keyed by a return index plus a form code and field code. They write
 * those values into numbered slots of the client's T1Info, T1, T1OtherIncome and dependant tables.
 * LoadPersonalInfo fills the client's surname slot, which LoadDependentInfo compares dependant
 * surnames against, and it reads and updates the shared _widowed and _general fields. The
 * remaining overrides describe the module to its host: file ID, extensions, GUID, type and
 * directory priority.
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using Intuit.Tax.Canada.T1;
using Intuit.Tax.Canada.T12012;
using Intuit.Tax.Canada.T12011.CarryForward.TurboTax;
using Intuit.Tax.Canada.T12012.Client;
using Intuit.Tax.Canada.T12012.File;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T1.Module;
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.Engine.Client;
using Intuit.Tax.Engine.File;
using Intuit.Tax.Engine.Misc;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.ProfileSupport.Misc;
using Intuit.Tax.ProfileSupport.Util;
using ProFileTL;
using ProFileTL.Client;
using ProFileTL.Field;
using ProFileTL.File;
using ProFileTL.Manifest;
using ProFileTL.Module;

namespace Intuit.Tax.Canada.T12012.Module
{
    public partial class T12011TurboTaxCarryForward : TT1CarryForwardModule
    {
        /// <summary>
        /// Every source-file read in this class goes through this adapter, and each instance
        /// creates its own. NonSerialized keeps the adapter out of binary serialization of the
        /// module.
        /// </summary>
        [NonSerialized]
        private ITurboTaxAdapter _adapter = new TurboTaxAdapter();

        /// <summary>
        /// Copies each source dependant that has a first or last name into the dependant table at
        /// the same index. A dependant whose adapter entry is null, or whose first and last names
        /// are both empty, is skipped and leaves no group.
        /// </summary>
        private void LoadDependentInfo(T12012Client t1Client)
        {
            // Lookup table from the source relationship code, used as the index, to the stored
            // relationship byte. Its 16 entries mean the relationship value must lie between 0 and
            // 15.
            byte[] c = { 0, 1, 2, 5, 5, 10, 11, 6, 7, 9, 8, 13, 14, 15, 16, 0 };
            var depNum = _adapter.GetDepNum();
            // The bound is inclusive, so index depNum is read as well as 0 through depNum - 1.
            for (int i = 0; i <= depNum; i++)
            {
                DInfo? d = _adapter.GetDepInfo(i);

                if (d != null)
                {
                    if (!(string.IsNullOrEmpty(d.Value.firstname) && string.IsNullOrEmpty(d.Value.lastname)))
                    {
                        // CheckGroup runs before the indexer so that a group exists at index i
                        // before it is written.
                        t1Client.T1DependantTable.CheckGroup(i);
                        var dep = t1Client.T1DependantTable[i];

                        dep.SetS(1, d.Value.firstname);
                        // T1Info.S[4] holds the client surname that LoadPersonalInfo writes. The
                        // comparison is only meaningful once that value has been loaded.
                        string surname = t1Client.T1Info.S[4];
                        // The last name is stored only when it differs from the client's surname,
                        // and it is then marked Erroneous so the difference is flagged.
                        if (!d.Value.lastname.Equals(surname))
                        {
                            dep.SetS(2, d.Value.lastname);
                            dep.AndOrSF(2, ~default(FieldFlags), FieldFlags.Erroneous);
                        }
                        dep.SetS(0, d.Value.sin);
                        if (!string.IsNullOrEmpty(d.Value.birth_date))
                        {
                            // ParseExact accepts only day/month/year with a four-digit year, so
                            // "5/3/2001" becomes 5 March 2001. Any other layout throws a
                            // FormatException.
                            var t = DateTime.ParseExact(d.Value.birth_date, "d/M/yyyy", CultureInfo.InvariantCulture);
                            dep.SetR(1, new TDateTime(t));
                        }

                        var relshp = d.Value.relationship;
                        // For example, a relationship of 3 stores c[3].
                        dep.SetB(1, c[relshp]);

                        relshp = d.Value.spouse_equivalent;
                        // Any nonzero source value is stored as 1, so the field holds only 0 or 1.
                        if (relshp == 0)
                            dep.SetB(2, 0);
                        else
                            dep.SetB(2, 1);

                        var fname = d.Value.infirmity;
                        var disable = d.Value.disability.isdisabled;

                        // When an infirmity name is present it is stored, and the infirm flag in
                        // B[4] is set only if the dependant is not also marked disabled (disable
                        // == 0).
                        if (!string.IsNullOrEmpty(fname))
                        {
                            dep.SetS(4, fname);
                            if (disable == 0)
                                dep.SetB(4, (byte)OnCondition.True);
                        }

                        // The disabled flag in B[3] is set independently of whether an infirmity
                        // name exists.
                        if (disable == 1)
                            dep.SetB(3, (byte)OnCondition.True);
                    }
                }
            }
        }

        /// <summary>
        /// Fills the client's identity, address, residency, election, marital, spouse and Quebec
        /// details from source return retType. t1Spouse may be null. The code reads spouse data
        /// from return 0 when it handles return 1.
        /// </summary>
        private void LoadPersonalInfo(T12012Client t1Client, T12012Client t1Spouse, int retType)
        {
            // Rows are indexed by the source title code. Column 0 is used for English and column 1
            // for French, and row 0 maps to empty strings.
            string[,] titles = { { "", "" }, { "Mr", "M" }, { "Mrs", "Mme" }, { "Miss", "Mlle" }, { "Ms", "Mme" } };

            var c = _adapter.GetPinfo(retType);

            // b records whether a spouse file exists, for the no-spouse branch near the end of the
            // method.
            bool b = t1Spouse != null;

            // maritalStatus is reused further down as a scratch string for the birth date, the ID
            // code, the French flag and the second address line.
            string maritalStatus = _adapter.GetFieldText(retType, "T1", "T1_MARITAL");
            t1Client.T1Info.SetR(4, GetDateOfDeath(retType));
            if (t1Spouse != null)
            {
                // This runs only when a spouse file exists, and only then is _widowed
                // recalculated. Without a spouse, _widowed keeps whatever value it already had.
                // The value passed to GetDateOfDeath is the return index.
                if (GetDateOfDeath(0) > DateConst.Jan01of2010 && GetDateOfDeath(1) > DateConst.Jan01of2010)
                {
                    // Do nothing
                }
                else if (retType == 1 && GetDateOfDeath(0) >= DateConst.Jan01of2010)
                {
                    // When loading return 1 and return 0 has a death date on or after Jan 1 2010,
                    // the client is treated as widowed and that date goes into R[0].
                    _widowed = true;
                    t1Client.T1Info.SetR(0, GetDateOfDeath(0));
                }
                else if (retType == 0 && GetDateOfDeath(1) >= DateConst.Jan01of2010)
                {
                    _widowed = true;
                    t1Client.T1Info.SetR(0, GetDateOfDeath(1));
                }
                else
                {
                    _widowed = false;
                }
            }
            if (_widowed)
            {
                t1Client.T1Info.SetB(10, (byte)MaritalStatus.Widowed);
            }
            else
            {
                // The marital code is the first character of the source text parsed as an integer.
                // Empty or non-numeric text gives 6, so "2x" stores 2 and "x" stores 6.
                t1Client.T1Info.SetB(10, (byte)(string.IsNullOrEmpty(maritalStatus) ? 6 : StrUtil.StrToIntDef(maritalStatus.Substring(0, 1), 6)));
            }

            // The SIN is stored with spaces and hyphens removed.
            t1Client.T1Info.SetS(1, StrUtil.StripSpacesAndHyphens(_adapter.GetFieldText(retType, "T1", "T1_SIN")));

            // The title text is chosen by interface language, from the same row of the titles
            // table.
            if (!WinUtil.IsFrench())
                t1Client.T1Info.SetS(2, titles[c.title, 0]);
            else
                t1Client.T1Info.SetS(2, titles[c.title, 1]);

            t1Client.T1Info.SetS(3, c.firstname);
            t1Client.T1Info.SetS(4, c.surname);

            // Primary or secondary return specific info
            if (retType == 1)
            {
                // Address and phone fields are copied only for return 1.
                t1Client.T1Info.SetS(5, _adapter.GetFieldText(retType, "T1", "T1_TPADDR4"));
                t1Client.T1Info.SetS(7, _adapter.GetFieldText(retType, "T1", "T1_TPADDR"));
                t1Client.T1Info.SetS(8, _adapter.GetFieldText(retType, "T1", "T1_TPCITY"));
                t1Client.T1Info.SetS(49, _adapter.GetFieldText(retType, "T1", "T1_TPADDR2"));
                t1Client.T1Info.SetS(11, _adapter.GetFieldText(retType, "T1", "T1_TPPHONE"));

                // The province text is copied only when the source departure date is 0.
                if (_adapter.GetTurboTaxDate(retType, "T1", "T1_DEPART") == 0)
                    t1Client.T1Info.SetS(9, _adapter.GetFieldText(retType, "T1", "T1_TPPROV"));

                // The postal code is stripped before validation and storage. An invalid non-empty
                // code gets a Warning flag but is still stored.
                string s = StrUtil.StripSpacesAndHyphens(_adapter.GetFieldText(retType, "T1", "T1_TPPOSTAL"));

                // Warning if postal code is not the correct format
                if (!string.IsNullOrEmpty(s) && !Validate.ValidPostalCode(s))
                    t1Client.T1Info.AndOrSF(10, ~default(FieldFlags), FieldFlags.Warning);

                t1Client.T1Info.SetS(10, s);

                // A departure date greater than 0 stores ProvinceUS.Political in both T1.B[6] and
                // T1Info.B[11]. Otherwise the province comes from T1_RESIDE, and when T1_RESIDE is
                // empty only T1Info.B[11] is set, to Ontario.
                if (_adapter.GetTurboTaxDate(retType, "T1", "T1_DEPART") > 0)
                {
                    t1Client.T1.SetB(6, (byte)ProvinceUS.Political);
                    t1Client.T1Info.SetB(11, (byte)ProvinceUS.Political);
                }
                else
                {
                    if (!string.IsNullOrEmpty(_adapter.GetFieldText(retType, "T1", "T1_RESIDE")))
                    {
                        t1Client.T1.SetB(6, (byte)T1TaxUtil.T1Post2001ProvinceToNumberWithFrench(_adapter.GetFieldText(retType, "T1", "T1_RESIDE")));
                        t1Client.T1Info.SetB(11, t1Client.T1.B[6]);
                    }
                    else
                    {
                        t1Client.T1Info.SetB(11, (byte)ProvinceUS.Ontario);
                    }
                }

                if (t1Spouse != null)
                {
                    // The spouse receives the client's province so both records agree.
                    t1Spouse.T1Info.SetB(11, t1Client.T1Info.B[11]);
                }
            }

            // The current and self-identified provinces are stored as abbreviations converted from
            // the source province text.
            t1Client.T1Info.SetS(32, T1TaxUtil.T1Post2001ProvinceToProvinceAbbrev(_adapter.GetFieldText(retType, "T1", "T1_RESIDE_NOW")));

            t1Client.T1Info.SetS(12, T1TaxUtil.T1Post2001ProvinceToProvinceAbbrev(_adapter.GetFieldText(retType, "T1", "T1_PR_SELF")));
            t1Client.T1Info.SetS(18, _adapter.GetFieldText(retType, "T1", "T1_TPCOUNTRY_NR"));

            // ****************Carry forward Returning Non Resident********************
            if (_adapter.GetFieldValue(retType, "T1", "T1_NWT_YES") == 1)
                t1Client.T1Info.SetB(35, (byte)NonReturnType.Yes);
            else if (_adapter.GetFieldValue(retType, "T1", "T1_NWT_NO") == 1)
                t1Client.T1Info.SetB(35, (byte)NonReturnType.No);

            // The first of the four reason flags that equals 1 is stored. When none equals 1,
            // T1.B[10] is left as it was.
            if (_adapter.GetFieldValue(retType, "T1", "T1_NONRES_1") == 1)
                t1Client.T1.SetB(10, (byte)NonResidentReason.Reason1Income);
            else if (_adapter.GetFieldValue(retType, "T1", "T1_NONRES_2") == 1)
                t1Client.T1.SetB(10, (byte)NonResidentReason.Reason2Family);
            else if (_adapter.GetFieldValue(retType, "T1", "T1_NONRES_3") == 1)
                t1Client.T1.SetB(10, (byte)NonResidentReason.Reason3Place);
            else if (_adapter.GetFieldValue(retType, "T1", "T1_NONRES_4") == 1)
                t1Client.T1.SetB(10, (byte)NonResidentReason.Reason4Other);

            // B[1] is cleared unconditionally, and nothing later in this method sets it again.
            t1Client.T1Info.SetB(1, 0);
            if (_adapter.GetFieldValue(retType, "T1", "T1_ELEC_YES_A") == 1)
                t1Client.T1Info.SetB(39, (byte)YesNo.Yes);
            else if (_adapter.GetFieldValue(retType, "T1", "T1_ELEC_NO_A") == 1)
                t1Client.T1Info.SetB(39, (byte)YesNo.No);

            // If the Elections Canada option is checked, B[14] is evaluated again below using
            // rounded values.
            if (_adapter.GetFieldValue(retType, "T1", "T1_ELEC_YES") == 1)
                t1Client.T1Info.SetB(14, (byte)YesNo.Yes);
            else if (_adapter.GetFieldValue(retType, "T1", "T1_ELEC_NO") == 1)
                t1Client.T1Info.SetB(14, (byte)YesNo.No);

            // The marital status is read back from B[10] after it has been set above, so a widowed
            // client does not take the married branches.
            MaritalStatus ms = (MaritalStatus)t1Client.T1Info.B[10];

            if (t1Spouse != null)
            {
                // With a spouse file and a married status, and only while loading return 1, spouse
                // details are copied from return 0 into the spouse slots of this client's info.
                if (ms == MaritalStatus.MarriedJoint || ms == MaritalStatus.MarriedSeparate)
                {
                    if (retType == 1)
                    {
                        t1Client.T1Info.SetS(21, StrUtil.StripSpacesAndHyphens(_adapter.GetFieldText(0, "T1", "T1_SIN")));
                        t1Client.T1Info.SetS(23, _adapter.GetFieldText(0, "T1", "T1_TPFIRST"));
                        CopySpouseAddressOr(t1Client, "T1_TPLAST", 24, 0);
                        // OnFederal is set before each CopySpouseAddressOr call, so a differing
                        // spouse value in these slots is marked Erroneous. Slots 24 and 48 get the
                        // Erroneous mark only if OnFederal was already set.
                        t1Client.T1Info.SF[25] |= FieldFlags.OnFederal;
                        CopySpouseAddressOr(t1Client, "T1_TPADDR4", 25, 0);
                        t1Client.T1Info.SF[27] |= FieldFlags.OnFederal;
                        CopySpouseAddressOr(t1Client, "T1_TPADDR", 27, 0);
                        t1Client.T1Info.SF[28] |= FieldFlags.OnFederal;
                        CopySpouseAddressOr(t1Client, "T1_TPCITY", 28, 0);
                        t1Client.T1Info.SF[29] |= FieldFlags.OnFederal;
                        CopySpouseAddressOr(t1Client, "T1_TPPROV", 29, 0);
                        CopySpouseAddressOr(t1Client, "T1_TPADDR2", 48, 0);

                        string s;

                        // The spouse postal code is compared after stripping but stored raw in
                        // S[30]. It is stored only when it differs from the client's S[10], and it
                        // is always marked Erroneous in that case.
                        _adapter.GetGeneralTurboTaxItem(0, "T1", "T1_TPPOSTAL", out s);

                        if (!StrUtil.StripSpacesAndHyphens(s).Equals(t1Client.T1Info.S[10]))
                        {
                            t1Client.T1Info.SetS(30, s);
                            t1Client.T1Info.AndOrSF(30, ~default(FieldFlags), FieldFlags.Erroneous);
                            if (!Validate.ValidPostalCode(StrUtil.StripSpacesAndHyphens(s)))
                                t1Client.T1Info.AndOrSF(30, ~default(FieldFlags), FieldFlags.Warning);
                        }

                        t1Client.T1Info.SF[31] |= FieldFlags.OnFederal;
                        CopySpouseAddressOr(t1Client, "T1_TPPHONE", 31, 0);

                        // The spouse birth date from return 0 goes into R[1].
                        _adapter.GetGeneralTurboTaxItem(0, "T1", "T1_BIRTH", out maritalStatus);
                        t1Client.T1Info.SetR(1, _adapter.StringToDateConverter(maritalStatus));
                    }
                }
            }

            // With no spouse file, a married client's spouse SIN and name come from the client's
            // own return. When the name is empty, the T1_SPNAME_NR field is used as a fallback.
            if (!b)
            {
                if (ms == MaritalStatus.MarriedJoint || ms == MaritalStatus.MarriedSeparate)
                {
                    t1Client.T1Info.SetS(21, StrUtil.StripSpacesAndHyphens(_adapter.GetFieldText(retType, "T1", "T1_SIN_SP")));
                    t1Client.T1Info.SetS(23, _adapter.GetFieldText(retType, "T1", "T1_SPNAME"));

                    if (string.IsNullOrEmpty(t1Client.T1Info.S[23]))
                        t1Client.T1Info.SetS(23, _adapter.GetFieldText(retType, "T1", "T1_SPNAME_NR"));
                }
            }

            // When this general option is checked, B[14] is reset from the rounded election flags.
            // A value of 0.6 therefore counts as 1 here, although it did not count in the exact
            // comparison above.
            if (t1Client.GPFormSet.Get_GeneralOptionCheckBox(T12012Module.ElectionsCanadaKey))
            {
                if (Math.Round(_adapter.GetFieldValue(retType, "T1", "T1_ELEC_YES")) == 1)
                {
                    t1Client.T1Info.SetB(14, (byte)YesNo.Yes);
                }
                else if (Math.Round(_adapter.GetFieldValue(retType, "T1", "T1_ELEC_NO")) == 1)
                {
                    t1Client.T1Info.SetB(14, (byte)YesNo.No);
                }
            }

            // The foreign property answer in B[17] is loaded only when its general option is
            // checked, using the same rounding.
            if (t1Client.GPFormSet.Get_GeneralOptionCheckBox(T12012Module.ForeignPropertyKey))
            {
                if (Math.Round(_adapter.GetFieldValue(retType, "T1", "T1_FOR_YES")) == 1)
                {
                    t1Client.T1Info.SetB(17, (byte)YesNo.Yes);
                }
                else if (Math.Round(_adapter.GetFieldValue(retType, "T1", "T1_FOR_NO")) == 1)
                {
                    t1Client.T1Info.SetB(17, (byte)YesNo.No);
                }
            }

            maritalStatus = _adapter.GetFieldText(retType, "T1", "T1_YFNT_ID");
            if (!string.IsNullOrEmpty(maritalStatus))
            {
                // The ID text is parsed as an integer, and non-numeric text gives 0. Only the
                // listed codes set T1.B[8]. Any other code leaves the field unchanged.
                switch (StrUtil.StrToIntDef(_adapter.GetFieldText(retType, "T1", "T1_YFNT_ID"), 0))
                {
                    case 11002:
                        t1Client.T1.SetB(8, (byte)DocumentType.Type1);
                        break;

                    case 11003:
                        t1Client.T1.SetB(8, (byte)DocumentType.Type1Certificate);
                        break;

                    case 11006:
                        t1Client.T1.SetB(8, (byte)DocumentType.Type2);
                        break;

                    case 11007:
                        t1Client.T1.SetB(8, (byte)DocumentType.Type3);
                        break;

                    case 11009:
                        t1Client.T1.SetB(8, (byte)DocumentType.Type4);
                        break;

                    case 11010:
                        t1Client.T1.SetB(8, (byte)DocumentType.Type4Spec);
                        break;

                    case 11011:
                        t1Client.T1.SetB(8, (byte)DocumentType.Type5);
                        break;

                    case 11012:
                        t1Client.T1.SetB(8, (byte)DocumentType.Type6);
                        break;

                    case 11013:
                        t1Client.T1.SetB(8, (byte)DocumentType.Type7);
                        break;

                    case 11004:
                        t1Client.T1.SetB(8, (byte)DocumentType.TypeL);
                        break;
                }
            }

            // The client's own birth date is stored in R[3].
            _adapter.GetGeneralTurboTaxItem(retType, "T1", "T1_BIRTH", out maritalStatus);
            t1Client.T1Info.SetR(3, _adapter.StringToDateConverter(maritalStatus));

            _adapter.GetGeneralTurboTaxItem(retType, "T1", "T1_FRENCH", out maritalStatus);
            // Only the exact text "1" sets Yes. Anything else, including empty, stores 0.
            if (!string.IsNullOrEmpty(maritalStatus) && maritalStatus.Equals("1"))
            {
                t1Client.T1Info.SetB(24, (byte)YesNo.Yes);
            }
            else
            {
                t1Client.T1Info.SetB(24, 0);
            }
            // When loading return 0, B[24] is compared with the spouse record's current B[24]. A
            // mismatch is flagged OnFederal and Erroneous.
            if (t1Spouse != null && retType == 0 && (t1Client.T1Info.B[24] != t1Spouse.T1Info.B[24]))
            {
                t1Client.T1Info.BF[24] |= FieldFlags.OnFederal;
                t1Client.T1Info.BF[24] |= FieldFlags.Erroneous;
            }
            // Any positive amount in S1_316 sets B[0] to Yes. Otherwise B[0] is not touched.
            if (_adapter.GetFieldValue(retType, "S1", "S1_316") > 0)
                t1Client.T1Info.SetB(0, (byte)YesNo.Yes);

            maritalStatus = _adapter.GetFieldText(retType, "T1", "T1_TPADDR2");
            if (!string.IsNullOrEmpty(maritalStatus) && t1Spouse != null)
            {
                // The client's second address line is compared, ignoring case, with return 0's.
                // When return 1's differs, return 0's value replaces S[48] and is flagged
                // Erroneous. For return 0 the comparison is with itself, so it never replaces
                // anything.
                if (!maritalStatus.Equals(_adapter.GetFieldText(0, "T1", "T1_TPADDR2"),StringComparison.InvariantCultureIgnoreCase))
                {
                    t1Client.T1Info.SetS(48, _adapter.GetFieldText(0, "T1", "T1_TPADDR2"));
                    t1Client.T1Info.SF[48] |= FieldFlags.Erroneous;
                }
            }

            // Quebec fields are loaded only when the client holds the TP1 license. _general
            // selects which source form supplies the living-alone flag: TP1 when QSYS_GENERAL
            // equals 1, TP1S otherwise.
            if (t1Client.TP1License)
            {
                if (_adapter.GetFieldValue(retType, "QSYS", "QSYS_GENERAL") == 1)
                    _general = true;
                else
                    _general = false;

                if (_general)
                {
                    if (_adapter.GetFieldValue(retType, "TP1", "TP1_ALONE") == 1)
                        t1Client.T1Info.SetB(20, (byte)YesNo.Yes);
                }
                else
                {
                    if (_adapter.GetFieldValue(retType, "TP1S", "TP1S_ALONE") == 1)
                        t1Client.T1Info.SetB(20, (byte)YesNo.Yes);
                }

                // Sex is stored only if either source flag is nonzero. It is Male when the male
                // flag is exactly 1 and Female in every other such case.
                if (_adapter.GetFieldValue(retType, "TP1", "TP1_MALE") != 0 || _adapter.GetFieldValue(retType, "TP1", "TP1_FEMALE") != 0)
                {
                    if (_adapter.GetFieldValue(retType, "TP1", "TP1_MALE") == 1)
                        t1Client.T1Info.SetB(23, (byte)SEXType.Male);
                    else
                        t1Client.T1Info.SetB(23, (byte)SEXType.Female);
                }

                // TurboTax doesn't have this info normally line 0425 on a T1 is calculated from Forms RC58 and RC58WS
                // We will put the RC58 total into 0425 and pass RC58WS amount as footnote on line 0425
                double total;
                double other;

                total = _adapter.GetFieldValue(retType, "VD358", "VD358_TOT"); // total from 2011 RC58 or RC58WS
                other = _adapter.GetFieldValue(retType, "VD358", "VD358_6"); // amount from RC58WS line 6 and 7

                // The total goes into T1OtherIncome R[0] only when it is positive. The worksheet
                // amount is attached as a formatted line memo only when both values are positive,
                // for example total 120 and other 40 stores 120 with a memo built from 40.
                if (total > 0)
                {
                    t1Client.T1OtherIncome.SetR(0, (decimal)total);
                    if (other > 0)
                        t1Client.T1OtherIncome.AppendMemo(OFDType.Line, 0, string.Format(t1Client.GPFormSet.Strings[T12012Main.mstQuickTaxGSTCCAClaim], other), true);
                }
            }
        }

        /// <summary>
        /// Copies one source field from return retType into T1Info.S[destCode], but only when the
        /// value is non-empty and differs from the client's matching slot. For slot 48 the matching
        /// slot is S[49]. For every other slot it is S[destCode - 20], so destCode 27 is compared
        /// with S[7]. A copied value is marked Erroneous only when the slot already has OnFederal.
        /// </summary>
        private void CopySpouseAddressOr(T12012Client t1Client, string sourceCode, int destCode, int retType)
        {
            string t = _adapter.GetFieldText(retType, "T1", sourceCode);

            if (destCode == 48)
            {
                if (!string.IsNullOrEmpty(t) && !t1Client.T1Info.S[destCode + 1].Equals(t))
                {
                    t1Client.T1Info.SetS(destCode, t);

                    if ((t1Client.T1Info.SF[destCode] & FieldFlags.OnFederal) == FieldFlags.OnFederal)
                        t1Client.T1Info.AndOrSF(destCode, ~default(FieldFlags), FieldFlags.Erroneous);
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(t) && !t1Client.T1Info.S[destCode - 20].Equals(t))
                {
                    t1Client.T1Info.SetS(destCode, t);

                    if ((t1Client.T1Info.SF[destCode] & FieldFlags.OnFederal) == FieldFlags.OnFederal)
                        t1Client.T1Info.AndOrSF(destCode, ~default(FieldFlags), FieldFlags.Erroneous);
                }
            }
        }

        // This is the main call to convert a Turbo Tax file.
        // aFileName is the Turbo Tax file to convert.
        public override IGPFile CarryForwardFile(string aFileName)
        {
            // The file is created by a separate T12012Module, with both flags true, rather than by
            // this module's own CreateGPFile.
            T12012File t12012File;

            t12012File = (T12012File)new T12012Module().CreateGPFile(true, true);

            // Call the base that will parse the Turbo File to all variable in the GPFile
            if (t12012File != null)
            {
                // The broadcast setting is saved, switched off while data is loaded, and restored
                // in the finally block even if loading or calculation throws.
                bool b = t12012File.AllowFormBroadcast;

                t12012File.AllowFormBroadcast = false;
                try
                {
                    // The order matters. The inherited CalcCarryForward first reads the source
                    // file into this file. Then carry-forward defaults are applied to the client
                    // and, if present, the spouse. Calculate runs last, on the complete data.
                    CalcCarryForward(t12012File, aFileName);
                    t12012File.ClientInterface.CarryForwardDefaults(null);
                    if (t12012File.SpouseInterface != null)
                        t12012File.SpouseInterface.CarryForwardDefaults(null);
                    // After everything is strored in the file properly, call Calculate.

                    t12012File.Calculate();
                }
                finally
                {
                    t12012File.AllowFormBroadcast = b;
                }
            }

            // If the file could not be created, null is returned and nothing is loaded.
            return t12012File;
        }

        public override IGPFile CreateGPFile(bool aLoadTemplate, bool aSkipLicenseCheck)
        {
            // aLoadTemplate is not used. Only the license-check flag is passed to the file.
            return new T12012File(this, aSkipLicenseCheck);
        }

        public override IGPFileHeader CreateGPFileHeader()
        {
            return new TGPFileHeader(this);
        }

        public override string CorrectFileID
        {
            // Each of the following descriptor properties returns a fixed value or a constant of
            // this class, for the host to identify and register the module.
            get { return T12011TurboTaxCarryForward.TurbotaxT12011FileId; }
        }

        public override FeatureStatusFlags1 FeatureStatus1
        {
            get { return FeatureStatusFlags1.PureSource; }
        }

        public override FeatureStatusFlags2 FeatureStatus2
        {
            get { return FeatureStatusFlags2.ProductTax; }
        }

        public override FeatureStatusFlags3 FeatureStatus3
        {
            get { return FeatureStatusFlags3.None; }
        }

        public override string FileExtension
        {
            get { return T12011TurboTaxCarryForward.TurbotaxT12011FileExtension; }
        }

        public override string FileExtensionList
        {
            get { return T12011TurboTaxCarryForward.TurbotaxT12011FileExtensionList; }
        }

        public override string FileExtDescription
        {
            get { return T12011TurboTaxCarryForward.TurbotaxT12011FileExtDescription; }
        }

        public override string FileDescription
        {
            get { return T12011TurboTaxCarryForward.TurbotaxT12011FileDescription; }
        }

        public override Guid GUID
        {
            get { return new Guid(T12011TurboTaxCarryForward.ClassT12011TurboTaxConvert); }
        }

        public override string ModuleIdentifier
        {
            get { return T12011TurboTaxCarryForward.TurbotaxT12011ModuleIdentifier; }
        }

        public override OModuleType ModuleType
        {
            get { return OModuleType.CarryForward; }
        }

        public override OSoftwareCompany SoftwareCreator
        {
            get { return OSoftwareCompany.Intuit; }
        }

        public override string VersionString
        {
            // The version text is a fixed label, then a tab, then ModuleVersion.
            get { return "2011 TurboTax T1 Conversion\t" + ModuleVersion; }
        }

        public override uint DirectoryPriority
        {
            // This matches the priority literal passed in InitializeDirectory, so the two values
            // should be changed together.
            get { return 375u; }
        }
       
        public override void InitializeDirectory(IRegisterDirectory aRegisterDirectory)
        {
            // The module is registered under its group, identifier and secondary index with
            // priority 375, and the returned entry is kept in DirectoryOther.
            DirectoryOther = aRegisterDirectory.Execute(ModuleGroup, ModuleIdentifier, SecondaryIndex, "", "", 375u);
            // The module then adds itself to the entry it has just registered.
            DirectoryOther.AddContains(this);
        }
    }
}
