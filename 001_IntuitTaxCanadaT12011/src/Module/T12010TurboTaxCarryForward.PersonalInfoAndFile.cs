/*
 * Builds a new T1 return from a source return read through _adapter, and supplies the module
 * details the host uses to register and describe this conversion. CarryForwardFile creates the new
 * file and runs CalcCarryForward. It then applies carry-forward defaults to the filer and any
 * spouse and recalculates, with form broadcast off throughout. LoadPersonalInfo and
 * LoadDependentInfo copy source data into a T12011Client; retType selects the source record, 0 or
 * 1, and the other person's record is read at the opposite index. The _widowed and _general fields
 * are shared with the rest of the class, and a branch that does not assign them leaves their
 * earlier values in place.
 */
using System;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T1.Module;
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.Canada.T12011.CarryForward.TurboTax;
using Intuit.Tax.Canada.T12011.Client;
using Intuit.Tax.Canada.T12011.File;
using Intuit.Tax.Engine;
using Intuit.Tax.Engine.Client;
using Intuit.Tax.Engine.File;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Misc;
using Intuit.Tax.Engine.Module;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.ProfileSupport.Misc;
using Intuit.Tax.ProfileSupport.Util;
using ProFileTL;
using ProFileTL.Client;
using ProFileTL.Field;
using ProFileTL.File;
using ProFileTL.Manifest;
using ProFileTL.Module;
using System.Globalization;

namespace Intuit.Tax.Canada.T12011.Module
{
    public partial class T12010TurboTaxCarryForward : TT1CarryForwardModule
    {
        /// <summary>
        /// Excluded from serialization by the attribute. LoadDependentInfo, LoadPersonalInfo and
        /// CopySpouseAddressOr read all source data through this adapter.
        /// </summary>
        [NonSerialized()]
        private ITurboTaxAdapter _adapter = new TurboTaxAdapter();
        public T12010TurboTaxCarryForward() : base()
        {
        }
        /// <summary>
        /// Copies each named dependant from the adapter into the T1DependantTable row with the same
        /// index, so source slot i always lands in row i, even when earlier slots were skipped.
        /// </summary>
        private void LoadDependentInfo(T12011Client t1Client)
        {
            // Maps the source relationship code to the stored relationship byte: the source value
            // is used directly as an index, so it must lie in 0..15, or the lookup throws
            // IndexOutOfRangeException.
            byte[] TTRelationship = new byte[] { 0, 1, 2, 5, 5,
                10, 11, 6, 7, 9, 8,
                13, 14, 15, 16, 0
            };

            int count = _adapter.GetDepNum();
            // The loop runs to count inclusive, so GetDepNum is treated as the highest slot index
            // rather than a number of slots.
            for (int i = 0; i <= count; i++)
            {
                // A slot with no data comes back as null and is skipped without touching the
                // table.
                DInfo? curDependant = _adapter.GetDepInfo(i);
                if (curDependant != null)
                {
                    // A slot is written only when it has a first or a last name; a slot with only
                    // a SIN or a birth date is dropped.
                    if (!string.IsNullOrEmpty(curDependant.Value.firstname) || !string.IsNullOrEmpty(curDependant.Value.lastname))
                    {
                        // CheckGroup is called with the same index before the row is read, so row
                        // i is prepared before it is written.
                        t1Client.T1DependantTable.CheckGroup(i);
                        TExpandingGroupRow expRow = t1Client.T1DependantTable[(int)i];
                        expRow.SetS((int)T1DependantCode.FirstName, curDependant.Value.firstname);
                        // The comparison is ordinal and case-sensitive. A last name equal to the
                        // filer's surname is not written, and the row keeps its existing last-name
                        // value and flags.
                        if (!curDependant.Value.lastname.Equals(t1Client.T1Info.S[T1InfoCode.Surname]))
                        {
                            expRow.SetS((int)T1DependantCode.LastName, curDependant.Value.lastname);
                            expRow.AndOrSF((int)T1DependantCode.LastName, FieldFlags.Clear, FieldFlags.MatchSpouse);
                        }
                        expRow.SetS((int)T1DependantCode.SIN, curDependant.Value.sin);
                        if (!string.IsNullOrEmpty(curDependant.Value.birth_date))
                        {
                            // The source date is day first: "5/3/2001" parses as 5 March 2001.
                            // Text in any other shape makes ParseExact throw FormatException,
                            // which aborts the whole load.
                            DateTime tempDepDate = DateTime.ParseExact(curDependant.Value.birth_date, "d/M/yyyy", CultureInfo.InvariantCulture);
                            expRow.SetR((int)T1DependantCode.DateOfBirth, new TDateTime(tempDepDate));
                        }
                        int tempRelationship = curDependant.Value.relationship;
                        expRow.SetB((int)T1DependantCode.RelationshipType, TTRelationship[tempRelationship]);
                        tempRelationship = curDependant.Value.spouse_equivalent;
                        // Any nonzero spouse_equivalent counts as eligible for the spousal amount;
                        // only 0 means not eligible.
                        if (tempRelationship == 0)
                        {
                            expRow.SetB((int)T1DependantCode.EligibleForSpousalAmount, TConvert.ToByte(false));
                        }
                        else
                        {
                            expRow.SetB((int)T1DependantCode.EligibleForSpousalAmount, TConvert.ToByte(true));
                        }
                        string disability;
                        disability = curDependant.Value.infirmity;
                        // tempRelationship now holds the disability indicator rather than a
                        // relationship. Both checks below read this one value.
                        tempRelationship = curDependant.Value.disability.isdisabled;
                        if (!string.IsNullOrEmpty(disability))
                        {
                            expRow.SetS((int)T1DependantCode.DisabilityNature, disability);
                            // With an infirmity given, an indicator of 0 sets the tax-credit flag
                            // and 1 sets the dependant-disability flag below. At most one of the
                            // two is set; any other value sets neither.
                            if (tempRelationship == 0)
                            {
                                expRow.SetB((int)T1DependantCode.HasDisabilityTaxCredit, TConvert.ToByte(true));
                            }
                        }
                        if (tempRelationship == 1)
                        {
                            expRow.SetB((int)T1DependantCode.HasDependantDisability, TConvert.ToByte(true));
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Copies one person's identity, address, residency, marital, spouse and Quebec-related
        /// answers into t1Client. t1Spouse may be null; its presence decides whether the spouse
        /// details come from the other source record or from the filer's own spouse fields.
        /// </summary>
        private void LoadPersonalInfo(T12011Client t1Client, T12011Client t1Spouse, int retType)
        {
            // Title strings, indexed by personal.title in the row and by language in the column (0
            // English, 1 French). Row 0 is blank, and a title outside 0..4 throws.
            string[,] MARITAL = new[,] {{ string.Empty, string.Empty }, {
                 "Mr", "M"
             }, {
                 "Mrs", "Mme"
             }, {
                 "Miss", "Mlle"
             }, {
                 "Ms", "Mme"
             }};
            PInfo personal = _adapter.GetPinfo(retType);
            bool sp = (t1Spouse != null);
            string tempStr;
            // Read now because tempStr is reused for other fields further down.
            tempStr = _adapter.GetFieldText(retType, "T1", "T1_MARITAL");
            t1Client.T1Info.SetR(T1InfoCode.DateOfPassing, _adapter.GetTurboTaxDate(retType, "T1", "T1_DEAD"));
            if (t1Spouse != null)
            {
                // Runs only when at least one of the two death dates is not after Jan01of2009.
                // Example: retType 1, record 0 died after that date, and record 1 has no later
                // date. The outer test passes, the first inner branch matches, and the filer
                // becomes widowed on record 0's date. If both dates are later, _widowed keeps
                // whatever it held before.
                if (!(_adapter.GetTurboTaxDate(sp1: 0, sectName: "T1", fieldName: "T1_DEAD") > DateConst.Jan01of2009) || !(_adapter.GetTurboTaxDate(sp1: 1, sectName: "T1", fieldName: "T1_DEAD") > DateConst.Jan01of2009))
                {
                    if (retType == 1 && (decimal)_adapter.GetTurboTaxDate(0, "T1", "T1_DEAD") >= DateConst.Jan01of2009)
                    {
                        _widowed = true;
                        t1Client.T1Info.SetR(T1InfoCode.DateOfWidowing, _adapter.GetTurboTaxDate(0, "T1", "T1_DEAD"));
                    }
                    else if (retType == 0 && (decimal)_adapter.GetTurboTaxDate(1, "T1", "T1_DEAD") >= DateConst.Jan01of2009)
                    {
                        _widowed = true;
                        t1Client.T1Info.SetR(T1InfoCode.DateOfWidowing, _adapter.GetTurboTaxDate(1, "T1", "T1_DEAD"));
                    }
                    else
                    {
                        _widowed = false;
                    }
                }
            }

            // Widowed overrides the source marital code entirely.
            if (_widowed)
            {
                t1Client.T1Info.SetB(T1InfoCode.MaritalStatus, (byte)MaritalStatus.Widowed);
            }
            else
            {
                // Only the first character of T1_MARITAL is read as the status number, and a
                // non-digit falls back to Single. An empty T1_MARITAL also falls back to Single.
                t1Client.T1Info.SetB(T1InfoCode.MaritalStatus, (byte)(string.IsNullOrEmpty(tempStr) ? (int)MaritalStatus.Single : StrUtil.StrToIntDef(tempStr.Substring(0, 1), (int)MaritalStatus.Single)));
            }

            // Spaces and hyphens are removed, so "123-456 789" is stored as "123456789".
            t1Client.T1Info.SetS(T1InfoCode.SIN, StrUtil.StripSpacesAndHyphens(_adapter.GetFieldText(retType, "T1", "T1_SIN")));
            if (WinUtil.IsFrench() == false)
            {
                t1Client.T1Info.SetS(T1InfoCode.DisplayTitle, MARITAL[(int)personal.title, 0]);
            }
            else
            {
                t1Client.T1Info.SetS(T1InfoCode.DisplayTitle, MARITAL[(int)personal.title, 1]);
            }

            t1Client.T1Info.SetS(T1InfoCode.Initial, personal.firstname);
            t1Client.T1Info.SetS(T1InfoCode.Surname, personal.surname);
            // Address, telephone and residence are loaded only for retType 1; for retType 0 these
            // fields keep their current values.
            if (retType == 1)
            {
                t1Client.T1Info.SetS(T1InfoCode.AptNum, _adapter.GetFieldText(retType, "T1", "T1_TPADDR4"));
                t1Client.T1Info.SetS(T1InfoCode.StreetNumber, _adapter.GetFieldText(retType, "T1", "T1_TPADDR"));
                t1Client.T1Info.SetS(T1InfoCode.CityOrTown, _adapter.GetFieldText(retType, "T1", "T1_TPCITY"));
                t1Client.T1Info.SetS(T1InfoCode.Department, _adapter.GetFieldText(retType, "T1", "T1_TPADDR2"));
                t1Client.T1Info.SetS(T1InfoCode.TelephoneNumber, _adapter.GetFieldText(retType, "T1", "T1_TPPHONE"));
                // Province is written only when the departure date is zero, so a filer who left
                // Canada gets no mailing province.
                if ((decimal)_adapter.GetTurboTaxDate(retType, "T1", "T1_DEPART") == decimal.Zero)
                {
                    t1Client.T1Info.SetS(T1InfoCode.Province, _adapter.GetFieldText(retType, "T1", "T1_TPPROV"));
                }
                string tempZip = StrUtil.StripSpacesAndHyphens(_adapter.GetFieldText(retType, "T1", "T1_TPPOSTAL"));
                // An invalid postal code is still stored; it only gets the ShowMessage flag so it
                // can be flagged for the user.
                if (!string.IsNullOrEmpty(tempZip) && !Validate.ValidPostalCode(tempZip))
                {
                    t1Client.T1Info.AndOrSF(T1InfoCode.PostalCode, FieldFlags.Clear, FieldFlags.ShowMessage);
                }
                t1Client.T1Info.SetS(T1InfoCode.PostalCode, tempZip);
                // The departure check comes first. Any departure date makes the filer a
                // non-resident, even if T1_RESIDE is filled in.
                if (_adapter.GetTurboTaxDate(retType, "T1", "T1_DEPART") > 0)
                {
                    t1Client.T1.SetB(T1Code.ResidenceStatus, TResidenceStatus.NonResident);
                    t1Client.T1Info.SetB(T1InfoCode.ResidenceProvince, TProvinceCode.Undefined);
                }
                else if (!string.IsNullOrEmpty(_adapter.GetFieldText(retType, "T1", "T1_RESIDE")))
                {
                    t1Client.T1.SetB(T1Code.ResidenceStatus, (byte)T1TaxUtil.T1Post2001ProvinceToNumberWithFrench(_adapter.GetFieldText(retType, "T1", "T1_RESIDE")));
                    t1Client.T1Info.SetB(T1InfoCode.ResidenceProvince, t1Client.T1.B[T1Code.ResidenceStatus]);
                }
                else
                {
                    // With neither a departure nor a T1_RESIDE value, only the province is set to
                    // Alberta, and ResidenceStatus keeps its existing value.
                    t1Client.T1Info.SetB(T1InfoCode.ResidenceProvince, TProvinceCode.Alberta);
                }
                if (t1Spouse != null)
                {
                    // Must follow the branches above so the spouse receives the filer's settled
                    // residence province.
                    t1Spouse.T1Info.SetB(T1InfoCode.ResidenceProvince, t1Client.T1Info.B[T1InfoCode.ResidenceProvince]);
                }
            }
            t1Client.T1Info.SetS(T1InfoCode.ProvinceOfResidenceAtDec31, T1TaxUtil.T1Post2001ProvinceToProvinceAbbrev(_adapter.GetFieldText(retType, "T1", "T1_RESIDE_NOW")));
            t1Client.T1Info.SetS(T1InfoCode.ProvinceOfEmployment, T1TaxUtil.T1Post2001ProvinceToProvinceAbbrev(_adapter.GetFieldText(retType, "T1", "T1_PR_SELF")));
            t1Client.T1Info.SetS(T1InfoCode.CountryOfResidence, _adapter.GetFieldText(retType, "T1", "T1_TPCOUNTRY_NR"));
            // In each yes/no pair the yes box wins when both are 1; when neither is 1 the field is
            // left unchanged.
            if (_adapter.GetFieldValue(retType, "T1", "T1_NWT_YES") == 1)
            {
                t1Client.T1Info.SetB(T1InfoCode.NWTTerritoriesNorthAt20091231, TDualCode.BYes);
            }
            else if (_adapter.GetFieldValue(retType, "T1", "T1_NWT_NO") == 1)
            {
                t1Client.T1Info.SetB(T1InfoCode.NWTTerritoriesNorthAt20091231, TDualCode.BNo);
            }
            // The four non-resident boxes are tested in order, and the first one equal to 1
            // decides the value.
            if (_adapter.GetFieldValue(retType, "T1", "T1_NONRES_1") == 1)
            {
                t1Client.T1.SetB(T1Code.NonResidentWhere, TNonResidentType.MoveFromCanada);
            }
            else if (_adapter.GetFieldValue(retType, "T1", "T1_NONRES_2") == 1)
            {
                t1Client.T1.SetB(T1Code.NonResidentWhere, TNonResidentType.NotResidentBeforeMove);
            }
            else if (_adapter.GetFieldValue(retType, "T1", "T1_NONRES_3") == 1)
            {
                t1Client.T1.SetB(T1Code.NonResidentWhere, TNonResidentType.MoveToCanada);
            }
            else if (_adapter.GetFieldValue(retType, "T1", "T1_NONRES_4") == 1)
            {
                t1Client.T1.SetB(T1Code.NonResidentWhere, TNonResidentType.NotResidentFromMove);
            }
            if (_adapter.GetFieldValue(retType, "T1", "T1_ELEC_YES_A") == 1)
            {
                t1Client.T1Info.SetB(T1InfoCode.ForeignCountryIncome, TDualCode.BYes);
            }
            else if (_adapter.GetFieldValue(retType, "T1", "T1_ELEC_NO_A") == 1)
            {
                t1Client.T1Info.SetB(T1InfoCode.ForeignCountryIncome, TDualCode.BNo);
            }
            if (_adapter.GetFieldValue(retType, "T1", "T1_ELEC_YES") == 1)
            {
                t1Client.T1Info.SetB(T1InfoCode.ElectionsCanadaOptIn, TDualCode.BYes);
            }
            else if (_adapter.GetFieldValue(retType, "T1", "T1_ELEC_NO") == 1)
            {
                t1Client.T1Info.SetB(T1InfoCode.ElectionsCanadaOptIn, TDualCode.BNo);
            }
            // Read back from the field just set, so a widowed filer never enters either spouse
            // branch below.
            var maritalStatus = (MaritalStatus)t1Client.T1Info.B[T1InfoCode.MaritalStatus];
            if (t1Spouse != null && (maritalStatus == MaritalStatus.MarriedInCanada || maritalStatus == MaritalStatus.CommonLaw))
            {
                // Spouse details come from record 0 only when loading record 1, so only the
                // record-1 client gets them from the other file.
                if (retType == 1)
                {
                    t1Client.T1Info.SetS(T1InfoCode.SpouseSIN, StrUtil.StripSpacesAndHyphens(_adapter.GetFieldText(sp1: 0, sectName: "T1", fieldName: "T1_SIN")));
                    t1Client.T1Info.SetS(T1InfoCode.SpouseFirstName, _adapter.GetFieldText(0, "T1", "T1_TPFIRST"));
                    CopySpouseAddressOr(t1Client, "T1_TPLAST", T1InfoCode.SpouseLastName, retType: 0);
                    // MatchYear is set before each copy so that, when the value differs,
                    // CopySpouseAddressOr takes its flag branch for this field.
                    t1Client.T1Info.SF[T1InfoCode.SpouseAptNum] |= FieldFlags.MatchYear;
                    CopySpouseAddressOr(t1Client, "T1_TPADDR4", T1InfoCode.SpouseAptNum, retType: 0);
                    t1Client.T1Info.SF[T1InfoCode.SpouseStreetNumber] |= FieldFlags.MatchYear;
                    CopySpouseAddressOr(t1Client, "T1_TPADDR", T1InfoCode.SpouseStreetNumber, retType: 0);
                    t1Client.T1Info.SF[T1InfoCode.SpouseCityOrTown] |= FieldFlags.MatchYear;
                    CopySpouseAddressOr(t1Client, "T1_TPCITY", T1InfoCode.SpouseCityOrTown, retType: 0);
                    t1Client.T1Info.SF[T1InfoCode.SpouseProvince] |= FieldFlags.MatchYear;
                    CopySpouseAddressOr(t1Client, "T1_TPPROV", T1InfoCode.SpouseProvince, retType: 0);
                    CopySpouseAddressOr(t1Client, "T1_TPADDR2", T1InfoCode.SpouseDepartment, retType: 0);
                    // Postal code is handled inline because the comparison uses the stripped text,
                    // while the unstripped source text is what gets stored.
                    _adapter.GetGeneralTurboTaxItem(sp1: 0, sectName: "T1", fieldName: "T1_TPPOSTAL", rdata: out tempStr);
                    if (!StrUtil.StripSpacesAndHyphens(tempStr).Equals(t1Client.T1Info.S[T1InfoCode.PostalCode]))
                    {
                        t1Client.T1Info.SetS(T1InfoCode.SpousePostalCode, tempStr);
                        t1Client.T1Info.AndOrSF(T1InfoCode.SpousePostalCode, FieldFlags.Clear, FieldFlags.MatchSpouse);
                        if (!Validate.ValidPostalCode(StrUtil.StripSpacesAndHyphens(tempStr)))
                        {
                            t1Client.T1Info.AndOrSF(T1InfoCode.SpousePostalCode, FieldFlags.Clear, FieldFlags.ShowMessage);
                        }
                    }
                    t1Client.T1Info.SF[T1InfoCode.SpouseTelephone] |= FieldFlags.MatchYear;
                    CopySpouseAddressOr(t1Client, "T1_TPPHONE", T1InfoCode.SpouseTelephone, retType: 0);
                    // The birth date is taken from record 0, the same record as the other spouse
                    // fields.
                    _adapter.GetGeneralTurboTaxItem(sp1: 0, sectName: "T1", fieldName: "T1_BIRTH", rdata: out tempStr);
                    t1Client.T1Info.SetR(T1InfoCode.SpouseDateOfBirth, _adapter.StringToDateConverter(tempStr));
                }
            }
            // With no spouse file, the spouse SIN and name come from the filer's own spouse fields
            // instead of a second record.
            if (sp == false)
            {
                if (maritalStatus == MaritalStatus.MarriedInCanada || maritalStatus == MaritalStatus.CommonLaw)
                {
                    t1Client.T1Info.SetS(T1InfoCode.SpouseSIN, StrUtil.StripSpacesAndHyphens(_adapter.GetFieldText(sp1: retType, sectName: "T1", fieldName: "T1_SIN_SP")));
                    t1Client.T1Info.SetS(T1InfoCode.SpouseFirstName, _adapter.GetFieldText(retType, "T1", "T1_SPNAME"));
                    // T1_SPNAME_NR is used only when T1_SPNAME gave an empty first name.
                    if (string.IsNullOrEmpty(t1Client.T1Info.S[T1InfoCode.SpouseFirstName]))
                    {
                        t1Client.T1Info.SetS(T1InfoCode.SpouseFirstName, _adapter.GetFieldText(retType, "T1", "T1_SPNAME_NR"));
                    }
                }
            }
            // Runs after the earlier unconditional elections read and can overwrite it. Here
            // values are rounded first, so 0.6 counts as 1, whereas the earlier exact test treats
            // it as not set.
            if (t1Client.GPFormSet.Get_GeneralOptionCheckBox(T12011Module.ElectionsCanadaKey))
            {
                if (Math.Round(_adapter.GetFieldValue(sp1: retType, sectName: "T1", fieldName: "T1_ELEC_YES")) == 1)
                {
                    t1Client.T1Info.SetB(T1InfoCode.ElectionsCanadaOptIn, TDualCode.BYes);
                }
                else if (Math.Round(_adapter.GetFieldValue(sp1: retType, sectName: "T1", fieldName: "T1_ELEC_NO")) == 1)
                {
                    t1Client.T1Info.SetB(T1InfoCode.ElectionsCanadaOptIn, TDualCode.BNo);
                }
            }
            if (t1Client.GPFormSet.Get_GeneralOptionCheckBox(T12011Module.ForeignPropertyKey))
            {
                if (Math.Round(_adapter.GetFieldValue(sp1: retType, sectName: "T1", fieldName: "T1_FOR_YES")) == 1)
                {
                    t1Client.T1Info.SetB(T1InfoCode.ForeignPropertyOwnership, TDualCode.BYes);
                }
                else if (Math.Round(_adapter.GetFieldValue(sp1: retType, sectName: "T1", fieldName: "T1_FOR_NO")) == 1)
                {
                    t1Client.T1Info.SetB(T1InfoCode.ForeignPropertyOwnership, TDualCode.BNo);
                }
            }
            // Non-numeric text parses to 0, which matches no case, so SocialAssistancePeriod is
            // left unchanged.
            tempStr = _adapter.GetFieldText(retType, "T1", "T1_YFNT_ID");
            if (!string.IsNullOrEmpty(tempStr))
            {
                switch (StrUtil.StrToIntDef(_adapter.GetFieldText(retType, "T1", "T1_YFNT_ID"), 0))
                {
                    case 11002:
                        t1Client.T1.SetB(T1Code.SocialAssistancePeriod, TSocCode.SocAssist);
                        break;
                    case 11003:
                        t1Client.T1.SetB(T1Code.SocialAssistancePeriod, TSocCode.WorkersComp);
                        break;
                    case 11004:
                        t1Client.T1.SetB(T1Code.SocialAssistancePeriod, TSocCode.Error);
                        break;
                    case 11006:
                        t1Client.T1.SetB(T1Code.SocialAssistancePeriod, TSocCode.OldAge);
                        break;
                    case 11007:
                        t1Client.T1.SetB(T1Code.SocialAssistancePeriod, TSocCode.SunplInsurance);
                        break;
                    case 11009:
                        t1Client.T1.SetB(T1Code.SocialAssistancePeriod, TSocCode.AssistHDAged192);
                        break;
                    case 11010:
                        t1Client.T1.SetB(T1Code.SocialAssistancePeriod, TSocCode.CanadaPensionPlan);
                        break;
                    case 11011:
                        t1Client.T1.SetB(T1Code.SocialAssistancePeriod, TSocCode.QuebecPensionPlan);
                        break;
                    case 11012:
                        t1Client.T1.SetB(T1Code.SocialAssistancePeriod, TSocCode.WorkersCompensation);
                        break;
                    case 11013:
                        t1Client.T1.SetB(T1Code.SocialAssistancePeriod, TSocCode.EmploymentInsurance);
                        break;
                    // Codes not listed leave SocialAssistancePeriod as it was.
                    default:
                        break;
                }
            }

            _adapter.GetGeneralTurboTaxItem(retType, "T1", "T1_BIRTH", out tempStr);
            t1Client.T1Info.SetR(T1InfoCode.DateOfBirth, _adapter.StringToDateConverter(tempStr));
            _adapter.GetGeneralTurboTaxItem(retType, "T1", "T1_FRENCH", out tempStr);
            // Only the exact text "1" means yes; everything else, empty included, stores Undefined
            // rather than No.
            if (!string.IsNullOrEmpty(tempStr) && tempStr.Equals("1"))
            {
                t1Client.T1Info.SetB(T1InfoCode.Frenchable, TDualCode.BYes);
            }
            else
            {
                t1Client.T1Info.SetB(T1InfoCode.Frenchable, TDualCode.BUndefined);
            }

            // Compares with whatever the spouse file holds at this point, so it reflects the
            // spouse's answer only if the spouse was loaded first.
            if (t1Spouse != null && retType == 0 && (t1Client.T1Info.B[T1InfoCode.Frenchable] != t1Spouse.T1Info.B[T1InfoCode.Frenchable]))
            {
                t1Client.T1Info.BF[T1InfoCode.Frenchable] |= FieldFlags.MatchYear | FieldFlags.MatchSpouse;
            }
            // Only a positive S1_316 sets the flag; zero or negative leaves it unchanged.
            if (_adapter.GetFieldValue(sp1: retType, sectName: "S1", fieldName: "S1_316") > 0)
            {
                t1Client.T1Info.SetB(T1InfoCode.Indian, TDualCode.BYes);
            }

            tempStr = _adapter.GetFieldText(retType, "T1", "T1_TPADDR2");
            // For retType 0 both reads are the same field, so they compare equal and the spouse
            // department is only set here when loading retType 1.
            if (!string.IsNullOrEmpty(tempStr) && t1Spouse != null && !tempStr.Equals(_adapter.GetFieldText(sp1: 0, sectName: "T1", fieldName: "T1_TPADDR2"), StringComparison.InvariantCultureIgnoreCase))
            {
                t1Client.T1Info.SetS(T1InfoCode.SpouseDepartment, _adapter.GetFieldText(0, "T1", "T1_TPADDR2"));
                t1Client.T1Info.SF[T1InfoCode.SpouseDepartment] |= FieldFlags.MatchSpouse;
            }

            if (t1Client.TP1License)
            {
                // Saved in the shared _general field, and it also selects which section's
                // caregiver box is read next.
                _general = _adapter.GetFieldValue(sp1: retType, sectName: "QSYS", fieldName: "QSYS_GENERAL") == 1;
                if (_general)
                {
                    if (_adapter.GetFieldValue(sp1: retType, sectName: "TP1", fieldName: "TP1_ALONE") == 1)
                    {
                        t1Client.T1Info.SetB(T1InfoCode.FamilyCaregiver, TDualCode.BYes);
                    }
                }
                else if (_adapter.GetFieldValue(sp1: retType, sectName: "TP1S", fieldName: "TP1S_ALONE") == 1)
                {
                    t1Client.T1Info.SetB(T1InfoCode.FamilyCaregiver, TDualCode.BYes);
                }

                // When either box is nonzero, a male value of exactly 1 gives Male and anything
                // else gives Female. For example, MALE 0 and FEMALE 1 gives Female.
                if (_adapter.GetFieldValue(retType, "TP1", "TP1_MALE") != 0 || _adapter.GetFieldValue(retType, "TP1", "TP1_FEMALE") != 0)
                {
                    if (_adapter.GetFieldValue(retType, "TP1", "TP1_MALE") == 1)
                    {
                        t1Client.T1Info.SetB(T1InfoCode.Sex, TSexType.Male);
                    }
                    else
                    {
                        t1Client.T1Info.SetB(T1InfoCode.Sex, TSexType.Female);
                    }
                }

                // The VD358 total is stored in other-income amount 1 only when it is positive.
                double nrOfDays = _adapter.GetFieldValue(retType, "VD358", "VD358_TOT");
                double gstClaim = _adapter.GetFieldValue(retType, "VD358", "VD358_6");
                if (nrOfDays > 0)
                {
                    t1Client.T1OtherIncome.SetR(T1OtherIncomeCode.T1OtherIncomeAmount1, (decimal)nrOfDays);
                    if (gstClaim > 0)
                    {
                        // The memo is added only when a positive total is present; the claim value
                        // is formatted into a string from GPFormSet.Strings.
                        t1Client.T1OtherIncome.AppendMemo(default(OFDType), T1OtherIncomeCode.T1OtherIncomeAmount1, string.Format(t1Client.GPFormSet.Strings[T12011Main.mstQuickTaxGSTCCAClaim], gstClaim), true);
                    }
                }
            }
        }
        /// <summary>
        /// Copies one field from source record retType into a spouse field of t1Client, but only
        /// when the source text is non-empty and differs from the filer's matching field. If the
        /// destination already has MatchYear, AndOrSF is then applied to it with Clear and
        /// MatchSpouse.
        /// </summary>
        private void CopySpouseAddressOr(T12011Client t1Client, string sourceCode, int destCode, int retType)
        {
            string tempStr = _adapter.GetFieldText(sp1: retType, sectName: "T1", fieldName: sourceCode);
            // The filer's matching field is found by offset: the next code for SpouseDepartment,
            // and the code 20 lower for every other spouse field. For example, SpouseAptNum is
            // compared against the code 20 below it.
            if (destCode == T1InfoCode.SpouseDepartment)
            {
                if (!string.IsNullOrEmpty(tempStr) && !t1Client.T1Info.S[destCode + 1].Equals(tempStr))
                {
                    t1Client.T1Info.SetS(destCode, tempStr);
                    if ((t1Client.T1Info.SF[destCode] & FieldFlags.MatchYear) == FieldFlags.MatchYear)
                    {
                        t1Client.T1Info.AndOrSF(destCode, FieldFlags.Clear, FieldFlags.MatchSpouse);
                    }
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(tempStr) && !t1Client.T1Info.S[destCode - 20].Equals(tempStr))
                {
                    t1Client.T1Info.SetS(destCode, tempStr);
                    if ((t1Client.T1Info.SF[destCode] & FieldFlags.MatchYear) == FieldFlags.MatchYear)
                    {
                        t1Client.T1Info.AndOrSF(destCode, FieldFlags.Clear, FieldFlags.MatchSpouse);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the new file, or null when creation yields null. Carry-forward values are
        /// computed first, then defaults are applied to the filer and any spouse, then the file is
        /// recalculated.
        /// </summary>
        public override IGPFile CarryForwardFile(string aFileName)
        {
            T12011File fileCYnew;
            // A fresh T12011Module builds the file with template loading and license skipping both
            // on. The explicit cast throws InvalidCastException if it returns another file type.
            fileCYnew = (T12011File)(new T12011Module()).CreateGPFile(true, true);

            if (fileCYnew != null)
            {
                bool curAllowFormBroadcast = fileCYnew.AllowFormBroadcast;
                // Broadcast is turned off for the whole fill and recalculation, and the caller's
                // setting is restored afterwards.
                fileCYnew.AllowFormBroadcast = false;
                try
                {
                    CalcCarryForward(fileCYnew, aFileName);


                    // Defaults run after CalcCarryForward, so they see the carried values already
                    // in place.
                    fileCYnew.ClientInterface.CarryForwardDefaults(null);

                    if (fileCYnew.SpouseInterface != null)
                    {
                        fileCYnew.SpouseInterface.CarryForwardDefaults(null);
                    }
                    fileCYnew.Calculate();
                }
                finally
                {
                    // Runs even if a step above throws, so the file never keeps broadcast switched
                    // off.
                    fileCYnew.AllowFormBroadcast = curAllowFormBroadcast;
                }
            }
            return fileCYnew;
        }


        /// <summary>
        /// Always returns a new T12011File tied to this module, passing aSkipLicenseCheck through.
        /// </summary>
        public override IGPFile CreateGPFile(bool aLoadTemplate, bool aSkipLicenseCheck)
        {
            return new T12011File(this, aSkipLicenseCheck);
        }

        public override IGPFileHeader CreateGPFileHeader()
        {
            return new TGPFileHeader(this);
        }
        public override string CorrectFileID
        {
            get { return TurbotaxT12010FileId; }
        }
        public override FeatureStatusFlags1 FeatureStatus1
        {
            get { return FeatureStatusFlags1.CarryForward; }
        }
        public override FeatureStatusFlags2 FeatureStatus2
        {
            get { return FeatureStatusFlags2.None; }
        }
        public override FeatureStatusFlags3 FeatureStatus3
        {
            get { return FeatureStatusFlags3.None; }
        }
        public override string FileExtension
        {
            get { return TurbotaxT12010FileExtension; }
        }
        public override string FileExtensionList
        {
            get { return TurbotaxT12010FileExtensionList; }
        }
        public override string FileExtDescription
        {
            get { return TurbotaxT12010FileExtDescription; }
        }
        public override string FileDescription
        {
            get { return TurbotaxT12010FileDescription; }
        }
        public override Guid GUID
        {
            // The GUID is parsed from the constant string on each access, and a malformed constant
            // throws FormatException.
            get { return new Guid(ClassT12010TurboTaxConvert); }
        }
        public override string ModuleIdentifier
        {
            get { return TurbotaxT12010ModuleIdentifier; }
        }
        public override OModuleType ModuleType
        {
            get { return OModuleType.TaxReturn; }
        }
        public override OSoftwareCompany SoftwareCreator
        {
            get { return OSoftwareCompany.TaxEasy; }
        }
        public override string VersionString
        {
            // A tab separates the description from ModuleVersion.
            get { return "2010 TurboTax T1 Conversion\t" + ModuleVersion; }
        }
        public override uint DirectoryPriority
        {
            // The same literal 376 is passed as the priority when InitializeDirectory registers
            // the module.
            get { return 376u; }
        }
        /// <summary>
        /// Registers the module under ModuleGroup and SecondaryIndex with the same priority value,
        /// keeps the returned entry in DirectoryOther, and adds this module to that entry.
        /// </summary>
        public override void InitializeDirectory(IRegisterDirectory aRegisterDirectory)
        {
            DirectoryOther = aRegisterDirectory.Execute(ModuleGroup, this.ModuleIdentifier, SecondaryIndex, string.Empty, string.Empty, 376u);
            DirectoryOther.AddContains(this);
        }
    }
}
