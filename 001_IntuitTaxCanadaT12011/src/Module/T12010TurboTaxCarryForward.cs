/*
 * Converts a prior-year return file, read through `_adapter`, into the current-year T1 file.
 * `ReadFileHeader` loads the file and builds a header holding identity items for the primary
 * person, and for a second person when the adapter reports exactly two person records.
 * `CalcCarryForward` loads the file again and uses death dates to decide who is carried forward.
 * It may add a spouse to the file, then runs a fixed sequence of `Load*` calls for the client,
 * followed by a second pass for the spouse. Per-form "found" arrays are shared between the two
 * passes, so the spouse pass can skip source copies already linked during the client pass.
 * `GetPartnerInfotoLink` and `Load1163From1273` show how partner rows and farm schedules are
 * copied field by field.
 */
using System.Linq;
using Intuit.Tax.Canada.T1.Module;
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.Canada.T12011.CarryForward.TurboTax;
using Intuit.Tax.Canada.T12011.Client;
using Intuit.Tax.Engine.File;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Misc;
using Intuit.Tax.Engine.Module;
using Intuit.Tax.ProfileSupport.Misc;
using Intuit.Tax.ProfileSupport.Province;
using Intuit.Tax.ProfileSupport.Util;
using ProFileTL;
using ProFileTL.Field;
using ProFileTL.File;
using System;
using System.IO;
using Intuit.Tax.Canada.T12011.File;
using Intuit.Tax.Canada.T12011.Misc;
using Intuit.Tax.Canada.T12011.Module;

namespace Intuit.Tax.Canada.T12011.Module
{
    [Serializable]
    public partial class T12010TurboTaxCarryForward : TT1CarryForwardModule
    {


        #region Constants

        /// <summary>
        /// constant value for indicating the client being a primary taxpayer
        /// </summary>
        private const int IsTaxp = 1;

        /// <summary>
        /// constant value for indicating the client being a spouse
        /// </summary>
        private const int IsSpouse = 0;

        /// <summary>
        /// Year of the imported return; `ReadFileHeader` writes it into the header's age item for
        /// each person.
        /// </summary>
        private const int LastTaxYear = 2010;
        private const int TaxYear = 2011;

        /// <summary>
        /// Set to true by `CalcCarryForward` when one of two people has a death date before
        /// `DateConst.Jan01of2009`; in that case no spouse is added to the file.
        /// </summary>
        private bool _widowed;
        private bool _general;
        #endregion Module Constants

        #region TurboTax Module Constants

        /// <summary>
        /// Describe the importable format to the host: a module label, the file extension, its
        /// filter pattern and the display descriptions.
        /// </summary>
        private const string TurbotaxT12010ModuleIdentifier = "2010 T1";
        private const string TurbotaxT12010FileExtension = ".TT10";
        private const string TurbotaxT12010FileExtensionList = "*.TT10";
        private const string TurbotaxT12010FileDescription = "2010 TurboTax T1";
        private const string TurbotaxT12010FileExtDescription = "2010 TurboTax T1 (*.TT10)";
        private const string TurbotaxT12010FileId = "\uED1A1A1D";
        private const string TurbotaxT12010ModuleName = "2010 TurboTax T1 Conversion";
        private const string ClassT12010TurboTaxConvert = "B613F992-D562-46B1-A362-CE9E36BE318C";

        #endregion TurboTax Module Constants

        /// <summary>
        /// Every read in this class goes through `_adapter`, so it must be assigned before
        /// `ReadFileHeader` or `CalcCarryForward` is called.
        /// </summary>
        public ITurboTaxAdapter Adapter { get => _adapter; set => _adapter = value; }

        #region ReadFileHeader

        /// <summary>
        /// This method will use the module's libraries to parse the provided file to initialize a
        /// file header with actual data from the file. This is needed so that we don't really
        /// have to internally know the implementation of the file we are reading but rather use it
        /// via the 'ReadFileHeader' interface, to extract the data from the file and convert it to a
        /// format we do understand and thus can work with.
        /// </summary>
        /// <param name="t1Module">The module used to create the file header.</param>
        /// <param name="fileName">The full path and name of the file to import.</param>
        /// <returns>
        /// An IGPFileHeader instance representing the file header pulled from the 'fileName' specified as input,
        /// or null if the file could not be loaded.
        /// </returns>
        /// <exception cref="System.IO.FileNotFoundException">Thrown if the file to import could not be located at the full path provided.</exception>
        public IGPFileHeader ReadFileHeader(T12011Module t1Module, string fileName)
        {
            // Stays null when the adapter's load does not return 0, so a caller gets null rather
            // than an exception for an unreadable file.
            IGPFileHeader fileHeader = null;
            

            // Existence is checked before the adapter sees the path; a missing file throws
            // `FileNotFoundException` with no message or file name.
            if (FileUtil.FileExists(fileName) == false)
                throw new FileNotFoundException();

            // A result of 0 from `Load` is the only path that builds a header; any other result
            // falls through to return null.
            if (_adapter.Load(fileName) == 0) //we are only interested in the first return.
            {
                // Record `IsTaxp` (1) is the primary person, and its items go to header client
                // index 0.
                PInfo pinfo = _adapter.GetPinfo(IsTaxp);

                // The header is created by the given module, so its client info items follow the
                // `T12011ClientInfoTags` layout used below.
                fileHeader = t1Module.CreateGPFileHeader();

                // file name
                fileHeader.FileName = fileName;

                // software creator
                fileHeader.SoftwareCreator = OSoftwareCompany.TurboTax;

                // sin number
                fileHeader.ClientInfoItem(0, (int)T12011ClientInfoTags.Sin).AsString = pinfo.sin;
                // first name
                fileHeader.ClientInfoItem(0, (int)T12011ClientInfoTags.FirstName).AsString =
                    pinfo.firstname;

                // last name
                fileHeader.ClientInfoItem(0, (int)T12011ClientInfoTags.LastName).AsString =
                    pinfo.surname;

                // the unknon name
                fileHeader.ClientInfoItem(0, (int)T12011ClientInfoTags.Name).AsString =
                    StrUtil.MakeName(pinfo.surname, pinfo.firstname, string.Empty,
                                     "<NoName>");

                //client age
                fileHeader.ClientInfoItem(0, (int)T12011ClientInfoTags.Age).AsInteger = LastTaxYear;

                // A second person is added only when the count is exactly 2. `AddSpouse` runs
                // before any index-1 item is written.
                if (_adapter.GetPinfoNum() == 2) // do we have a second pinfo
                {
                    // The `pinfo` variable is reused; the second person is fetched with `IsSpouse`
                    // (0) and written to header client index 1.
                    pinfo = _adapter.GetPinfo(IsSpouse);

                    // add the spouse
                    fileHeader.AddSpouse();

                    // sin number
                    fileHeader.ClientInfoItem(1, (int)T12011ClientInfoTags.Sin).AsString =
                        pinfo.sin;
                    // first name
                    fileHeader.ClientInfoItem(1, (int)T12011ClientInfoTags.FirstName).AsString =
                        pinfo.firstname;

                    // last name
                    fileHeader.ClientInfoItem(1, (int)T12011ClientInfoTags.LastName).AsString =
                        pinfo.surname;

                    // the unknon name
                    fileHeader.ClientInfoItem(1, (int)T12011ClientInfoTags.Name).AsString =
                        StrUtil.MakeName(pinfo.surname, pinfo.firstname, string.Empty,
                                         "<NoName>");

                    //client age
                    fileHeader.ClientInfoItem(1, (int)T12011ClientInfoTags.Age).AsInteger =
                        LastTaxYear;

                }
            }

            return fileHeader;
        }

        #endregion ReadFileHeader

         #region CalcCarryForward

        /// <summary>
        /// This method will load the carry forward data of the given source file into the T1 file.
        /// </summary>
        /// <param name="t1File">The T1 file that receives the carried forward data.</param>
        /// <param name="sourceFileName">The full path and name of the file to import.</param>
        public void CalcCarryForward(T12011File t1File, string sourceFileName)
        {
            T12011Client t1Client;
            T12011Client t1Spouse = null;
            // Starts as `IsTaxp`. It switches to `IsSpouse` when only the spouse's return is
            // carried into the client, and again for the spouse pass further down.
            int retType = IsTaxp;

            // When the load does not return 0, nothing is written and the method returns silently.
            if (_adapter.Load(sourceFileName) == 0)
            {
                // Each array records, per source copy slot, the spouse copy index that the client
                // pass linked. The spouse pass skips any copy whose index appears. Four slots
                // match the four source copies scanned per form. T776 has 18 slots, matching the
                // 0..17 copy scan in `GetPartnerInfotoLink`.
                int[] foundT2124OtherForms = new int[4];
                int[] foundT2124Forms = new int[4];
                int[] foundT2121Forms = new int[4];
                int[] foundT2032Forms = new int[4];
                int[] found1163Forms = new int[4];
                int[] foundT2042Forms = new int[4];
                int[] foundT776Forms = new int[18];

                // Filling with -1 matters: a default of 0 would make the spouse pass treat copy 0
                // as already linked. For example, `Load1163From1273` would skip the spouse's first
                // farm form.
                FillChar(ref foundT2042Forms, -1);
                FillChar(ref foundT2124OtherForms, -1);
                FillChar(ref foundT2124Forms, -1);
                FillChar(ref foundT2121Forms, -1);
                FillChar(ref foundT2032Forms, -1);
                FillChar(ref found1163Forms, -1);
                FillChar(ref foundT776Forms, -1);

                T1Province province;

                // With a single person record, that record fills the client and `retType` stays
                // `IsTaxp`.
                if (_adapter.GetPinfoNum() == 1)
                {
                    t1Client = (T12011Client)t1File.GPClient;
                }
                else
                {
                    // Each person's date comes from the `T1_DEAD` field on form `T1` of their own
                    // record; 0 means no date.
                    TDateTime taxpayerDeathDate = _adapter.GetTurboTaxDate(IsTaxp, "T1", "T1_DEAD");
                    TDateTime spouseDeathDate = _adapter.GetTurboTaxDate(IsSpouse, "T1", "T1_DEAD");

                    // The taxpayer has a nonzero death date before `Jan01of2009`, and the spouse
                    // has none or a later one. The spouse's data then goes into the client object,
                    // read with `retType` `IsSpouse`.
                    if (taxpayerDeathDate < DateConst.Jan01of2009 && taxpayerDeathDate > 0 &&
                        ((decimal)spouseDeathDate == decimal.Zero || spouseDeathDate >= DateConst.Jan01of2009))
                    {
                        // the taxpayer died before the year, so only the spouse carries forward
                        t1Client = (T12011Client)t1File.GPClient;
                        retType = IsSpouse;
                        _widowed = true;
                    }
                    else if (spouseDeathDate < DateConst.Jan01of2009 && (decimal)spouseDeathDate != decimal.Zero)
                    {
                        // The spouse died before `Jan01of2009`, so only the taxpayer is carried
                        // forward, still read as `IsTaxp`, and no spouse is added.
                        t1Client = (T12011Client)t1File.GPClient;
                        _widowed = true;
                    }
                    else
                    {
                        // Reached when neither earlier branch applies, for example when neither
                        // person has a death date. Both people are carried forward, and the added
                        // spouse interface is flagged like the client below.
                        t1Client = (T12011Client)t1File.GPClient;
                        t1File.AddSpouse();
                        t1File.SpouseInterface.ChangeMode = FieldFlags.Stored | FieldFlags.Changed;
                        t1Spouse = (T12011Client)t1File.GPSpouse;
                    }
                }

                // Flags the client with `Stored` and `Changed` before any loader writes to it.
                t1Client.ChangeMode = FieldFlags.Stored | FieldFlags.Changed;

                // Personal info is loaded first, and dependents are loaded only on the client
                // pass, never for the spouse.
                LoadPersonalInfo(t1Client, t1Spouse, retType);
                LoadDependentInfo(t1Client);
                LoadPrevYearComparativeSummary(t1Client, retType);

                // The value at index 11 of `T1Info.B` selects the 1163 source.
                // `PrinceEdwardIsland`, `Quebec` and `Alberta` use `Load1163`; every other value
                // takes farm data from the 1273 forms through `Load1163From1273`.
                province = (T1Province)t1Client.T1Info.B[11];
                if (province == T1Province.PrinceEdwardIsland || province == T1Province.Quebec ||
                    province == T1Province.Alberta)
                {
                    Load1163(t1Client, t1Spouse, retType, found1163Forms);
                }
                else
                {
                    Load1163From1273(t1Client, t1Spouse, retType, found1163Forms);
                }

                // `LoadT2124` runs twice, with the flag false and then true, each time with its
                // own found array, so the two kinds of copies are tracked separately.
                LoadT2124(t1Client, t1Spouse, retType, false, foundT2124Forms);
                LoadT2124(t1Client, t1Spouse, retType, true, foundT2124OtherForms);
                LoadT2032(t1Client, t1Spouse, retType, foundT2032Forms);
                LoadT2042(t1Client, t1Spouse, retType, foundT2042Forms);
                LoadT2121(t1Client, t1Spouse, retType, foundT2121Forms);
                LoadT776(t1Client, t1Spouse, retType, foundT776Forms);
                LoadStudentLoans(t1Client, retType, t1Spouse);
                LoadT657(t1Client, retType, t1Spouse);
                LoadMiscInfo(t1Client, retType, t1Spouse);
                LoadVariance(t1Client, retType);

                // Non-null only when the final `else` branch above added a spouse, so the widowed
                // and single-record cases get one pass.
                if (t1Spouse != null)
                {
                    retType = IsSpouse;

                    LoadPersonalInfo(t1Spouse, t1Client, retType);
                    LoadPrevYearComparativeSummary(t1Spouse, retType);

                    province = (T1Province)t1Spouse.T1Info.B[11];
                    if (province == T1Province.PrinceEdwardIsland || province == T1Province.Quebec ||
                        province == T1Province.Alberta)
                    {
                        // Unlike the loaders below, the 1163 calls keep the (client, spouse)
                        // order. `Load1163From1273` picks the target client itself from `retType`.
                        Load1163(t1Client, t1Spouse, retType, found1163Forms);
                    }
                    else
                    {
                        Load1163From1273(t1Client, t1Spouse, retType, found1163Forms);
                    }

                    // Here the spouse is passed as the primary object and the client as the
                    // partner. The same found arrays are passed again, so the spouse pass sees the
                    // indexes recorded during the client pass.
                    LoadT2124(t1Spouse, t1Client, retType, false, foundT2124Forms);
                    LoadT2124(t1Spouse, t1Client, retType, true, foundT2124OtherForms);
                    LoadT2032(t1Spouse, t1Client, retType, foundT2032Forms);
                    LoadT2042(t1Spouse, t1Client, retType, foundT2042Forms);
                    LoadT2121(t1Spouse, t1Client, retType, foundT2121Forms);
                    LoadT776(t1Spouse, t1Client, retType, foundT776Forms);
                    LoadStudentLoans(t1Spouse, retType, t1Spouse);
                    LoadT657(t1Spouse, retType, t1Spouse);
                    LoadMiscInfo(t1Spouse, retType, t1Spouse);
                    LoadVariance(t1Spouse, retType);
                }
            }
        }

        /// <summary>
        /// Sets every element of the given array to the given value.
        /// </summary>
        private static void FillChar(ref int[] array, int value)
        {
            // An empty array is left as it is; every element is overwritten regardless of its old
            // value.
            for (int i = 0; i < array.Length; ++i)
            {
                array[i] = value;
            }
        }

        #endregion CalcCarryForward

        #region Supplemental

        #region GetPartnerInfotoLink

        /// <summary>
        /// Loads the partner information of the given form into the owners group and returns the index
        /// of the spouse's matching form, or -1 if there is none.
        /// </summary>
        internal int GetPartnerInfotoLink(TExpandingGroup ownersGroup, TExpandingGroup tp1OwnersGroup,
                                          string[] start, int retType, int formNumber, bool st776)
        {
            TSingleGroup tp1SingleGroup;
            // Remains -1 unless a spouse copy with the same business name is found, which callers
            // treat as "no linked form".
            int tp1FormNum = -1;
            // The loop runs while `i <= numOfElements`, so 4 gives five partner rows (partner
            // numbers 1..5); T776 lowers it to 3, giving four.
            int numOfElements = 4;
            decimal sharePct;
            bool foundSpouse = false;

            int i;
            int j;
            int k;

            // `form` is the adapter's name for the chosen copy, and `fname` is its field prefix.
            // Comparing `fname` with family names such as "T776" decides which field suffixes are
            // read.
            string form = _adapter.GetFormName(start[formNumber]);
            string fname = _adapter.GetFormFieldName(form);
            sharePct = 0;

            i = 0;
            // `j` is the next owners row to fill, starting at row 2; `k` is the partner number
            // embedded in field names, starting at 1.
            j = 2;
            k = 1;

            // Called with `numOfElements + 2` (6, or 5 for T776) before any row of `ownersGroup`
            // is indexed.
            ownersGroup.CheckGroup(numOfElements + 2);

            if (fname == "T776")
            {
                // set these special variable to correct values when starting with T776
                j = 2;
                numOfElements = 3;
                ownersGroup.CheckGroup(numOfElements + 2);
            }

            while (i <= numOfElements)
            {
                // update informations
                tp1SingleGroup = ownersGroup[j];
                // The partner amount comes from suffix "_1" for T776 and "_2" for the other
                // families.
                decimal amount =
                    Convert.ToDecimal(fname == "T776"
                                          ? _adapter.GetFieldValue(retType, form, fname + "_PARTNER" + Convert.ToString(k) + "_1")
                                          : _adapter.GetFieldValue(retType, form,
                                                                  fname + "_PARTNER" + Convert.ToString(k) + "_2"));

                // Spaces and hyphens are stripped so the SIN compares equal to the spouse SIN,
                // which is stripped the same way.
                string sin =
                    StrUtil.StripSpacesAndHyphens(_adapter.GetFieldText(retType, form,
                                                                      fname + "_PARTNER" + Convert.ToString(k) +
                                                                      "_SIN"));

                // Linking is tried only on the taxpayer pass, when the adapter reports a coupled
                // return, and for the first partner whose nonempty SIN equals the spouse SIN on
                // form `T1`.
                if (!string.IsNullOrEmpty(sin) &&
                    sin ==
                    StrUtil.StripSpacesAndHyphens(_adapter.GetFieldText(retType, "T1", "T1_SIN_SP"))
                    && retType == IsTaxp && _adapter.QTCoupled() && !foundSpouse)
                {
                    string corporationName;
                    // Each family identifies its business by a different field: `_NAME2` for
                    // T2042, `_VESSEL` for T2121, `_ADD1` for T776 and `_NAME` for the rest. The
                    // spouse copies are searched with the same field.
                    if (fname == "T2042")
                    {
                        corporationName = _adapter.GetFieldText(retType, form, fname + "_NAME2");
                    }
                    else if (fname == "T2121")
                    {
                        corporationName = _adapter.GetFieldText(retType, form, fname + "_VESSEL");
                    }
                    else if (fname == "T776")
                    {
                        corporationName = _adapter.GetFieldText(retType, form, fname + "_ADD1");
                    }
                    else
                    {
                        corporationName = _adapter.GetFieldText(retType, form, fname + "_NAME");
                    }

                    // Spouse copies are scanned by index from 0 to 17 for T776 and from 0 to 3
                    // otherwise, and `start` must hold at least that many entries.
                    int maxElement = fname == "T776" ? 17 : 3;
                    int n = 0;
                    while (n <= maxElement)
                    {
                        // Start from 0.  (Not from 1 because partnership, sole proprietarship with 1142
                        // do not have copies.)
                        string formspouse = _adapter.GetFormName(start[n]);
                        string corpname;
                        if (fname == "T2042")
                        {
                            corpname = fname + "_NAME2";
                        }
                        else if (fname == "T2121")
                        {
                            corpname = fname + "_VESSEL";
                        }
                        else if (fname == "T776")
                        {
                            corpname = fname + "_ADD1";
                        }
                        else
                        {
                            corpname = fname + "_NAME";
                        }

                        // The first spouse copy whose name field equals the taxpayer's exactly
                        // wins.
                        if (_adapter.GetFieldText(IsSpouse, formspouse, corpname)
                            .CompareTo(corporationName) == 0)
                        {
                            // The matched partner is written to owners row 1 instead of row `j`,
                            // and `j` is stepped back. The `j++` below then leaves the next free
                            // row unchanged: with `j` at 2, the match writes row 1 and `j` goes
                            // 2→1→2.
                            tp1SingleGroup = ownersGroup[1];
                            tp1FormNum = n;

                            j--;
                            break;
                        }

                        ++n;
                    }

                    // Set after the first SIN match even if no copy name matched, so no later
                    // partner is tested against the spouse.
                    foundSpouse = true;
                }

                // The last-name suffix is `_LAST` for T776 and `_LN` for the other families.
                string lastName =
                    fname == "T776"
                        ? _adapter.GetFieldText(retType, form, fname + "_PARTNER" + Convert.ToString(k) + "_LAST")
                        : _adapter.GetFieldText(retType, form, fname + "_PARTNER" + Convert.ToString(k) + "_LN");

                // A partner is written only when a SIN or a last name is present. Empty partner
                // numbers do not advance `j`, so filled rows stay contiguous from row 2.
                if (!string.IsNullOrEmpty(sin) || !string.IsNullOrEmpty(lastName))
                {
                    if (fname == "T776")
                    {
                        // The first-name text comes from `_NAME` for T776 and from `_1` for the
                        // other families.
                        tp1SingleGroup.SetS(0, _adapter.GetFieldText(retType, form,
                                                                          fname + "_PARTNER" + Convert.ToString(k) +
                                                                          "_NAME"));
                    }
                    else
                    {
                        tp1SingleGroup.SetS(0, _adapter.GetFieldText(retType, form,
                                                                          fname + "_PARTNER" + Convert.ToString(k) +
                                                                          "_1"));
                    }
                    tp1SingleGroup.SetS(1, lastName);
                    tp1SingleGroup.SetS(2, sin);
                    if (fname == "T776")
                    {
                        // The address text comes from `_ADD` for T776 and from `_AD` for the other
                        // families.
                        tp1SingleGroup.SetS(3, _adapter.GetFieldText(retType, form,
                                                                          fname + "_PARTNER" + Convert.ToString(k) +
                                                                          "_ADD"));
                    }
                    else
                    {
                        tp1SingleGroup.SetS(3, _adapter.GetFieldText(retType, form,
                                                                          fname + "_PARTNER" + Convert.ToString(k) +
                                                                          "_AD"));
                    }
                    tp1SingleGroup.SetR(0, amount);

                    sharePct += amount;

                    j++;
                }

                // `k` and `i` advance for every partner number, filled or empty, so field names
                // stay aligned with the loop count.
                k++;
                i++;
            }

            return tp1FormNum;
        }

        #endregion GetPartnerInfotoLink

        #region Load1163From1273
        /// <summary>
        /// This is a common method that loads with the given 1163 data.
        /// </summary>
        /// <param name="aClientGroup">The client's information that needs to be loaded with the given data.</param>
        /// <param name="start">The name of the source form.</param>
        /// <param name="currentIndex">The current index of the form array that should be referenced.</param>
        /// <param name="retChar">An integer value representing which taxpayer return we are working with.</param>
        private void Load1163From1273DoCommon(TSingleGroup aClientGroup, string start, int currentIndex,
                                              int retChar)
        {
            // The `T1139NI_N_` fields are numbered from 1, so copy index 0 reads `T1139NI_N_1` and
            // index 3 reads `T1139NI_N_4`.
            int aIndex = currentIndex + 1;
            // The `T1139NI` form is read by its fixed name, not through `GetFormName`.
            aClientGroup.SetR(7,
                              Convert.ToDecimal(_adapter.GetFieldValue(retChar, "T1139NI",
                                                                     "T1139NI_N_" + aIndex.ToString())));

            // The home value is read from the specific 1273 copy named in `start`.
            aClientGroup.SetR(20, Convert.ToDecimal(_adapter.GetFieldValue(retChar, start,
                                                                                             "T1273_HOME")));

        }

        /// <summary>
        /// This method will populate the given Schedule 1163 form with the values from the Schedule 1273 form.
        /// </summary>
        /// <param name="t1Client">A T12011Client object that represents the client that will be loaded by the Schedule 1163.</param>
        /// <param name="t1Spouse">A T12011Client object that represents the client that will be loaded byt he Schedule T1163.</param>
        /// <param name="retType">An integer value representing which taxpayer return is being worked on.</param>
        /// <param name="aFoundFormArray">An array of Schedule 1163s that have already been worked on.</param>
        private void Load1163From1273(T12011Client t1Client, T12011Client t1Spouse, int retType,
                                      int[] aFoundFormArray)
        {
            // The two arrays are parallel: farm copy `i` uses CCA form `ccaStart[i]`, so both must
            // keep the same length and order.
            string[] start = {"T1273_FARMNAME", "T1273x2_FARMNAME", "T1273x3_FARMNAME", "T1273x4_FARMNAME"};
            string[] ccaStart = {"T1175_CCA1A", "T1175x2_CCA1A", "T1175x3_CCA1A", "T1175x4_CCA1A"};

            int i;
            TSingleGroup t1163SingleGroup;
            TSingleGroup t1273SingleGroup;
            TSingleGroup autoBusLeaseSG;

            int month = 0;
            int day = 0;
            int year = 0;

            // Holds the farm form name, the CCA form name and "0", and is handed to `LoadCcaTable`
            // for each copy.
            string[] returnFormInfo = new string[3];

            // determine which client we'll be working with
            T12011Client t1163Client = retType == IsTaxp ? t1Client : t1Spouse;

            // In the widowed case, the spouse's return is read with no spouse object, so the data
            // goes into the client.
            if (t1Spouse == null && retType == IsSpouse)
            {
                t1163Client = t1Client;
            }

            int currentT1163Row = 0;
            // The CCA row starts at the existing T1164 copy count only for a single-person file or
            // the spouse pass of a couple; otherwise it starts at 0.
            if (t1Spouse == null && retType == IsTaxp)
            {
                currentT1163Row = t1Client.T1164.CopyCount;
            }

            if (t1Spouse != null && retType == IsSpouse)
            {
                currentT1163Row = t1Spouse.T1164.CopyCount;
            }

            for (i = 0; i < start.Length; ++i)
            {
                // check to see if the form has already been loaded, if so skip this integer
                if (retType == IsSpouse && t1Spouse != null)
                {
                    // Get a reference to the loop counter variable, so the scope of the lambda expression is ok.
                    int index = i;

                    // `aFoundFormArray` was filled during the taxpayer pass with the spouse copy
                    // indexes linked to taxpayer forms. A match means this spouse copy was already
                    // loaded.
                    if (aFoundFormArray.Any(t => t == index))
                    {
                        continue;
                    }
                }
                 
                // retrieve the form name for use in the upcoming methods
                string currentForm = _adapter.GetFormName(start[i]);

                string aValue;

                // A copy whose `T1273_LAST_Y` item rounds to 1 is skipped entirely.
                if (Math.Round(_adapter.GetGeneralTurboTaxItem(retType, currentForm, "T1273_LAST_Y",
                                         out aValue)) == 1)
                {
                    continue;
                }

                // Empty copies are skipped. The int casts truncate, so a sales or expense value
                // strictly between -1 and 1, such as 0.75, counts as zero.
                if (string.IsNullOrEmpty(_adapter.GetFieldText(retType, currentForm, "T1273_INDCODE"))
                    &&
                    (int) _adapter.GetFieldValue(retType, currentForm, "T1273_TOTSALES_1") == 0
                    &&
                    (int)_adapter.GetFieldValue(retType, currentForm, "T1273_TOTEXPS") == 0)
                {
                    continue;
                }


                // Copies with the partner flag equal to 1 are skipped; this value is compared
                // unrounded, unlike `T1273_LAST_Y` above.
                if (_adapter.GetGeneralTurboTaxItem(retType, currentForm, "T1273_PRTNR", out aValue) == 1)
                {
                    continue;
                }

                // Get Index of T1273 form.
                string tempCCA = _adapter.GetFormName(ccaStart[i]);

                // Figure out the new record to use
                t1273SingleGroup =
                    t1163Client.T1164[t1163Client.T1164.AddCombination(FieldFlags.Stored)];

                // The new T1164 entry's copy number indexes `T1163`, `T1164Owners` and
                // `T1164Client`, keeping all parallel groups on the same copy.
                int copyNumber = t1273SingleGroup.CopyNo;

                t1163SingleGroup = t1163Client.T1163[copyNumber];

                t1163SingleGroup.SetB(30, 1);

                t1163SingleGroup.SetS(20,
                                      _adapter.GetFieldText(retType, currentForm, "T1273_DISTRICT"));

                string tempValue = _adapter.GetFieldText(retType, currentForm, "T1273_DIST_NO");

                // Location texts are stored only when nonempty; non-numeric text becomes 0 through
                // `StrToIntDef`.
                if (!string.IsNullOrEmpty(tempValue))
                {
                    t1163SingleGroup.SetR(2,
                                          StrUtil.StrToIntDef(tempValue, 0));
                }

                t1163SingleGroup.SetS(15,
                                      _adapter.GetFieldText(retType, currentForm, "T1273_QUARTER"));

                tempValue = _adapter.GetFieldText(retType, currentForm, "T1273_SECTION");

                if (!string.IsNullOrEmpty(tempValue))
                {
                    t1163SingleGroup.SetR(4, StrUtil.StrToIntDef(tempValue, 0));
                }


                tempValue = _adapter.GetFieldText(retType, currentForm, "T1273_TOWNSHIP");

                if (!string.IsNullOrEmpty(tempValue))
                {
                    t1163SingleGroup.SetR(5, StrUtil.StrToIntDef(tempValue, 0));
                }

                tempValue = _adapter.GetFieldText(retType, currentForm, "T1273_RANGE");

                if (!string.IsNullOrEmpty(tempValue))
                {
                    t1163SingleGroup.SetR(6, StrUtil.StrToIntDef(tempValue, 0));
                }

                t1163SingleGroup.SetS(16,
                                      _adapter.GetFieldText(retType, currentForm, "T1273_MERIDIAN"));

                t1163SingleGroup.SetS(13,
                                      _adapter.GetFieldText(retType, currentForm, "T1273_IDNO"));

                // conver to new province after 2001
                t1163SingleGroup.SetB(10,
                                      Convert.ToByte(
                                          T1TaxUtil.T1Post2001ProvinceToNumberWithFrench(
                                              _adapter.GetFieldText(retType, currentForm, "T1273_PROV"))));

                // A positive value is stored plus one, so 3 becomes 4; zero or negative leaves the
                // field untouched.
                decimal aCharacter = Convert.ToDecimal(_adapter.GetFieldValue(retType, currentForm, "T1273_YEARS"));

                if (aCharacter > decimal.Zero)
                {
                    t1163SingleGroup.SetR(1, aCharacter + 1);
                }

                // decode the to date
                TDateTime aDate =
                    (TDateTime) _adapter.GetGeneralTurboTaxItem(retType, currentForm, "T1273_TO",
                                                             out aValue);

                // With a nonzero to-date, the flag is 0 for a December 31 date and 1 otherwise.
                // Start is the date plus one day and end is the date plus 365. A to-date of Dec
                // 31, 2010 gives Jan 1, 2011 to Dec 31, 2011.
                if (aDate > 0)
                {
                    TDateTime.DecodeDate((decimal)aDate, ref year, ref month, ref day);

                    if (month == 12 && day == 31)
                    {
                        t1273SingleGroup.SetB(1, 0);
                    }
                    else
                    {
                        t1273SingleGroup.SetB(1, 1);
                    }

                    t1273SingleGroup.SetR(1, (int)(decimal)aDate + 1);
                    t1273SingleGroup.SetR(2, (int)(decimal)aDate + 365);
                }

                // init the group info
                t1273SingleGroup.SetS(1,
                                      _adapter.GetFieldText(retType, currentForm, "T1273_FARMNAME"));

                t1273SingleGroup.SetS(2,
                                      _adapter.GetFieldText(retType, currentForm, "T1273_BUS_ID"));

                t1273SingleGroup.SetS(3,
                                      _adapter.GetFieldText(retType, currentForm, "T1273_FARMADD1"));
                t1273SingleGroup.SetS(29,
                                      _adapter.GetFieldText(retType, currentForm, "T1273_FARMADD2"));
                t1273SingleGroup.SetS(30,
                                      _adapter.GetFieldText(retType, currentForm, "T1273_FARMADD3"));

                t1273SingleGroup.SetS(23,
                                      StrUtil.StripSpacesAndHyphens(_adapter.GetFieldText(retType, currentForm,
                                                                                        "T1273_POST")));

                // The sole flag is inverted: 1 stores 0 and anything else stores 1. The feed,
                // landlord and landlord-tenant flags below are copied directly as 1 or 0.
                decimal thisAmount = _adapter.GetGeneralTurboTaxItem(retType, currentForm,
                                                                            "T1273_SOLE", out aValue);
                if (thisAmount == 1)
                {
                    t1273SingleGroup.SetB(3, 0);
                }
                else
                {
                    t1273SingleGroup.SetB(3, 1);
                }

                thisAmount = _adapter.GetGeneralTurboTaxItem(retType, currentForm,
                                                                      "T1273_FEED", out aValue);
                if (thisAmount == 1)
                {
                    t1273SingleGroup.SetB(6, 1);
                }
                else
                {
                    t1273SingleGroup.SetB(6, 0);
                }

                thisAmount = _adapter.GetGeneralTurboTaxItem(retType, currentForm,
                                                          "T1273_LANDL", out aValue);
                if (thisAmount == 1)
                {
                    t1273SingleGroup.SetB(7, 1);
                }
                else
                {
                    t1273SingleGroup.SetB(7, 0);
                }

                thisAmount = _adapter.GetGeneralTurboTaxItem(retType, currentForm,
                                                                       "T1273_LANDT", out aValue);
                if (thisAmount == 1)
                {
                    t1273SingleGroup.SetB(8,  1);
                }
                else
                {
                    t1273SingleGroup.SetB(8, 0);
                }

                // Method values 1..3 map to 0..2; any other value leaves the field as it was.
                int tempCommon =
                    (int) Math.Round(_adapter.GetGeneralTurboTaxItem(retType, currentForm, "T1273_METH",
                                                                  out aValue));
                if (tempCommon > 0 && tempCommon <= 3) // cash, hybrid, accrual cannot be multiple
                {
                    t1273SingleGroup.SetB(2, Convert.ToByte(tempCommon - 1));
                }

                t1273SingleGroup.SetS(24,
                                      _adapter.GetFieldText(retType, currentForm, "T1273_INDCODE"));
                // Like the sole flag, `T1273_LAST_N` is inverted: 1 stores 0, and anything else
                // stores 1.
                thisAmount = _adapter.GetGeneralTurboTaxItem(retType, currentForm,
                                                       "T1273_LAST_N", out aValue);
                if (thisAmount == 1)
                {
                    t1273SingleGroup.SetB(5, 0);
                }
                else
                {
                    t1273SingleGroup.SetB(5, 1);
                }
               

                t1273SingleGroup.SetR(84,
                                      Convert.ToDecimal(_adapter.GetFieldValue(retType, currentForm,
                                                                             "T1273_OIA")));
                t1273SingleGroup.SetR(83,
                                      Convert.ToDecimal(_adapter.GetFieldValue(retType, currentForm,
                                                                             "T1273_MIA")));


                // load the partner information of the 1164
                int partnerFormIndex = GetNisaPartnerInfo1164(t1163Client.T1164Owners[copyNumber], currentForm, "T1273",
                                                     "_PERCP", "_LASTP", "_FIRSTP", "_CORP", "_IDNO",
                                                     retType);

                // used to check if we already have this entry
                aFoundFormArray[i] = partnerFormIndex;

                // get the CCA class group
                TExpandingGroup ccaClassGroup = t1163Client.T1164CCAClass[currentT1163Row];

                // Refilled for each copy before `LoadCcaTable` reads it.
                returnFormInfo[0] = currentForm;
                returnFormInfo[1] = tempCCA;
                returnFormInfo[2] = "0";
                LoadCcaTable(t1Client, ccaClassGroup, t1163Client.T1164CCAAsset[currentT1163Row],
                             returnFormInfo, "T1175_CCA1H", "T1175_MV_CCA1A", retType, 4, 0);

                //Deal with the spouse
                if (t1Spouse != null && retType == IsTaxp && partnerFormIndex != -1)
                {
                    // When the taxpayer's farm is linked to a spouse copy, the CCA table is also
                    // loaded into the spouse's groups at the same row, from the taxpayer's forms
                    // and `retType`.
                    LoadCcaTable(t1Spouse, t1Spouse.T1164CCAClass[currentT1163Row],
                                 t1Spouse.T1164CCAAsset[currentT1163Row], returnFormInfo, "T1175_CCA1H",
                                 "T1175_MV_CCA1A", retType, 4, 0);
                }

                // Two lease slots are read: the first with no suffix and the second with fields
                // ending in "_B".
                for (int lease = 0; lease <= 1; lease++)
                {
                var aPostfix = string.Empty;

                if (lease == 1)
                {
                    aPostfix = "_B";
                }
                thisAmount = Convert.ToDecimal(_adapter.GetFieldValue(retType, currentForm, "T1273_LE4" + aPostfix));

                // A lease row is added only when the `LE4` amount is positive; the same amount is
                // stored again at index 6.
                if (thisAmount > decimal.Zero)
                {
                        autoBusLeaseSG = t1163Client.AutoBusinessLease[t1163Client.AutoBusinessLease.AddCombination(FieldFlags.Stored)].GetBlank();

                        thisAmount = _adapter.GetGeneralTurboTaxItem(retType, currentForm,
                                                    "T1273_LCOM" + aPostfix, out aValue);
                        // An `LCOM` result of -1 is stored as 0; any other result is stored as
                        // read.
                        if (thisAmount != -1)
                        {
                            autoBusLeaseSG.SetR(1, thisAmount);
                        }
                        else
                        {
                            autoBusLeaseSG.SetR(1, 0);
                        }

                        autoBusLeaseSG.SetR(6,
                                              Convert.ToDecimal(_adapter.GetFieldValue(retType, currentForm,
                                                                                     "T1273_LE4" +
                                                                                     aPostfix)));
                        // Index 4 holds the sum of the `LE3` and `ELC` amounts for the same slot.
                        autoBusLeaseSG.SetR(4,
                                              Convert.ToDecimal(_adapter.GetFieldValue(retType, currentForm,
                                                                                     "T1273_LE3" +
                                                                                     aPostfix) +
                                                              _adapter.GetFieldValue(retType, currentForm,
                                                                                "T1273_ELC" + aPostfix)));
                    }
                }
                
                // The common fields go to the T1164 client group at this copy number, and `i`
                // selects the matching `T1139NI_N_` field.
                Load1163From1273DoCommon(t1163Client.T1164Client[copyNumber], currentForm, i, retType);

                // This handles the copying if there is applicable info to copy.
                if (retType == IsTaxp && _adapter.QTCoupled() && t1Spouse != null && partnerFormIndex != -1)
                {
                    TSingleGroup t1164Client1 = t1Spouse.T1164Client[copyNumber];

                    // The spouse groups are flagged `Changed` before `Load1163From1273DoCommon`
                    // writes to them.
                    t1164Client1.ChangeMode = FieldFlags.Changed;
                    t1Spouse.T1163[copyNumber].ChangeMode = FieldFlags.Changed;

                    Load1163From1273DoCommon(t1164Client1, currentForm, i, IsSpouse);
                }

                // We need to increment the current 1163 row.
                ++currentT1163Row;

            }

        }


        #endregion Load1163From1273

        #region LoadT1163

        /// <summary>
        /// This is a common method that loads with the common 1163 data.
        /// </summary>
        /// <param name="aClientGroup">The client's information that needs to be loaded with the given data.</param>
        /// <param name="start">The name of the source form.</param>
        /// <param name="currentIndex">The current index of the form array that should be referenced.</param>
        /// <param name="retChar">An integer value representing which taxpayer return we are working with.</param>
        private void Load1163DoCommon(TSingleGroup aClientGroup, string start, int currentIndex, int retChar)
        {
            // The `T1139NI_N_` fields are numbered from 1, so copy index 0 reads `T1139NI_N_1`.
            int cheatIndex = currentIndex + 1;

            aClientGroup.SetR(7,
                              Convert.ToDecimal(_adapter.GetFieldValue(retChar, "T1139NI",
                                                                     "T1139NI_N_" + cheatIndex.ToString())));
           
            aClientGroup.SetR(20, Convert.ToDecimal(_adapter.GetFieldValue(retChar, start,
                                                                                             "T1163_HOME")));
            // Indexes 25 and 26 are read from the form named "T1175" directly, so every copy
            // receives the same two values whatever `currentIndex` is.
            aClientGroup.SetR(25,
                              Convert.ToDecimal(_adapter.GetFieldValue(retChar, "T1175",
                                                                     "T1175_BUH_ARE")));
            aClientGroup.SetR(26,
                              Convert.ToDecimal(_adapter.GetFieldValue(retChar, "T1175",
                                                                     "T1175_BUH_TAR")));
        }
        #endregion LoadT1163
        #endregion Supplemental
    }

}
