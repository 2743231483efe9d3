/*
 * Converts a 2011 return file, read through the adapter, into a 2012 client file. ReadFileHeader
 * loads the source and builds a file header with the owner's identity, plus the spouse's when the
 * source holds two persons. CalcCarryForward loads the source again and uses the dates of death to
 * decide which person's data feeds the taxpayer client and whether a spouse client is added. It
 * then runs the per-form loaders, first for the taxpayer and then for the spouse. Found-form
 * arrays are shared between the two passes so that form copies the taxpayer pass linked to the
 * spouse are not converted twice. Every loader reads from the adapter's loaded file, so nothing
 * runs unless Load reports success.
 */
using System;
using System.Linq;
using System.Reflection;
using System.IO;
using ProFileTL;
using ProFileTL.Field;
using ProFileTL.File;

using Intuit.Tax.Engine.File;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Client;
using Intuit.Tax.Engine.Module;
using Intuit.Tax.Engine.Misc;
using Intuit.Tax.ProfileSupport.Misc;
using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.ProfileSupport.Province;
using Intuit.Tax.Canada.T12012.Client;
using Intuit.Tax.Canada.T12012.File;
using Intuit.Tax.Canada.T12011.CarryForward.TurboTax;
using Intuit.Tax.Canada.T1.Module;
using Intuit.Tax.Canada.T1.Util;


namespace Intuit.Tax.Canada.T12012.Module
{
    [Serializable]
    public partial class T12011TurboTaxCarryForward :
        
        TT1CarryForwardModule
    {
        /// <summary>
        /// Person selectors passed to the adapter as the retType/retChar argument: 1 reads the
        /// taxpayer's side of the source return and 0 reads the spouse's side.
        /// </summary>
        const int IsTaxp = 1;
        const int IsSpouse = 0;

        /// <summary>
        /// Written as the year of every client record in the header, because the header describes
        /// the source return rather than the return being built.
        /// </summary>
        const int LastTaxYear = 2011;
        const int TaxYear = 2012;

        /// <summary>
        /// Position of the province of residence in the client's T1Info byte array, read after
        /// personal info is loaded to choose the 1163 loader.
        /// </summary>
        const int ProvinceOfResidenceIndex = 11;

        /// <summary>
        /// Set by CalcCarryForward when a date of death before DateConst.Jan01of2010 means only one
        /// client is built from a coupled source.
        /// </summary>
        private bool _widowed;
        private bool _general;

        #region Constants relating to TurboTax 2011

        /// <summary>
        /// Module name, file extension, filter pattern and descriptions of the source format this
        /// converter reads.
        /// </summary>
        private const string TurbotaxT12011ModuleIdentifier = "2011 T1";
        private const string TurbotaxT12011FileExtension = ".TT11";
        private const string TurbotaxT12011FileExtensionList = "*.TT11";
        private const string TurbotaxT12011FileDescription = "2011 TurboTax T1";
        private const string TurbotaxT12011FileExtDescription = "2011 TurboTax T1 (*.TT11)";
        private const string TurbotaxT12011FileId = "";
        private const string TurbotaxT12011ModuleName = "2011 TurboTax T1 Conversion";

        private const string ClassT12011TurboTaxConvert = "C98AAAFF-D280-4F6F-BF6F-F45D01BB3069";

        #endregion Constants relating to TurboTax 2011

        #region Accessors

        /// <summary>
        /// Every method here reads the source through this adapter, so it must be assigned before
        /// ReadFileHeader or CalcCarryForward is called.
        /// </summary>
        public ITurboTaxAdapter Adapter
        {
            get { return _adapter; }
            set { _adapter = value; }
        }

        #endregion Accessors

        #region Public Methods

        /// <summary>
        /// Throws FileNotFoundException for a missing file and returns null when the adapter cannot
        /// load it, so callers must handle a null header. Names are composed surname-first by
        /// StrUtil.MakeName, with "&lt;NoName&gt;" used when both parts are empty.
        /// </summary>
        public IGPFileHeader ReadFileHeader(T12012Module t1Module, string fileName)
        {
            IGPFileHeader header = null;
            PInfo pinfo;
            if (!FileUtil.FileExists(fileName))
            {
                throw new FileNotFoundException();
            }
            // Load returns 0 on success; any other result skips all header work and leaves header
            // null.
            if (_adapter.Load(fileName) == 0)
            {
                pinfo = _adapter.GetPinfo(IsTaxp);
                header = t1Module.CreateGPFileHeader();
                header.FileName = fileName;
                header.SoftwareCreator = OSoftwareCompany.OSoftTurboTax;
                header.ClientInfoItem(OGPClient.gpOwner, OGPClient.GpSIN).AsString = pinfo.sin;
                header.ClientInfoItem(OGPClient.gpOwner, OGPClient.GpFName).AsString = pinfo.firstname;
                header.ClientInfoItem(OGPClient.gpOwner, OGPClient.GpLName).AsString = pinfo.surname;
                header.ClientInfoItem(OGPClient.gpOwner, OGPClient.GpName).AsString = StrUtil.MakeName(pinfo.surname, pinfo.firstname, "", "<NoName>");
                header.ClientInfoItem(OGPClient.gpOwner, OGPClient.GpYear).AsInteger = LastTaxYear;

                // A person count of exactly 2 is the only case that adds a spouse record; any
                // other count produces an owner-only header.
                if (_adapter.GetPinfoNum() == 2)
                {
                    pinfo = _adapter.GetPinfo(IsSpouse);
                    header.AddSpouse();
                    header.ClientInfoItem(OGPClient.gpSpouse, OGPClient.GpSIN).AsString = pinfo.sin;
                    header.ClientInfoItem(OGPClient.gpSpouse, OGPClient.GpFName).AsString = pinfo.firstname;
                    header.ClientInfoItem(OGPClient.gpSpouse, OGPClient.GpLName).AsString = pinfo.surname;
                    header.ClientInfoItem(OGPClient.gpSpouse, OGPClient.GpName).AsString = StrUtil.MakeName(pinfo.surname, pinfo.firstname, "", "<NoName>");
                    header.ClientInfoItem(OGPClient.gpSpouse, OGPClient.GpYear).AsInteger = LastTaxYear;
                }

            }
            return header;

        }
        #endregion Public Methods

        #region CarryForward 2011 To 2012

        
        /// <summary>
        /// Returns without changing t1File when the source fails to load. On success the taxpayer
        /// pass always runs, and the spouse pass runs only when the else branch below created a
        /// spouse client.
        /// </summary>
        public void CalcCarryForward(T12012File t1File, string sourceFileName)
        {
            T12012Client t1Tp;
            T12012Client t1Spouse = null;

            int retType = IsTaxp;

            if (_adapter.Load(sourceFileName) == 0) // check load successful
            {
                // create array holding found farm forms to avoid duplicated carryforward
                const int arraysize = 4;
                // Each array holds one slot per source form copy, initialised to -1. Loaders store
                // the spouse copy a taxpayer form was linked to, and the spouse pass skips any
                // form index found there. found776 has 18 slots, matching the 18 copies (0 to 17)
                // that GetPartnerInfotoLink scans for T776.
                int[] found2124 = new int[arraysize];
                int[] found2124S = new int[arraysize];
                int[] foundT2032s = new int[arraysize];
                int[] foundT2042 = new int[arraysize];
                int[] foundT2121 = new int[arraysize];
                int[] found776 = new int[18];
                int[] found1163From1273 = new int[arraysize];

                // -1 must be the fill value because 0 is a valid copy index; an array left at 0
                // would make the spouse pass skip form copy 0.
                FillChar(ref found1163From1273, -1);
                FillChar(ref found2124, -1);
                FillChar(ref found2124S, -1);
                FillChar(ref foundT2032s, -1);
                FillChar(ref foundT2042, -1);
                FillChar(ref foundT2121, -1);
                FillChar(ref found776, -1);
                
                // Check that we have all the parts of the Turbo tax return that we require
                if (_adapter.GetPinfoNum() == 1)
                    t1Tp = t1File.GPClient as T12012Client;
                else
                {
                    // Both dates are read even when only one person died; zero means no date of
                    // death, as the decimal.Zero tests below assume.
                    TDateTime taxpDateOfDeath = GetDateOfDeath(IsTaxp);
                    TDateTime spouseDateOfDeath = GetDateOfDeath(IsSpouse);

                    //taxpayer died
                    //spouse did not die, or died in 2010
                    if (taxpDateOfDeath < DateConst.Jan01of2010 && taxpDateOfDeath > 0 &&
                        ((decimal)spouseDateOfDeath == decimal.Zero ||
                         spouseDateOfDeath >= DateConst.Jan01of2010))
                    {
                        // The taxpayer client receives the spouse's data (retType becomes
                        // IsSpouse) and no spouse client is created.
                        t1Tp = t1File.GPClient as T12012Client;
                        retType = IsSpouse;
                        _widowed = true;
                    }
                    //spouse died first but taxpayer had to file
                    else if (spouseDateOfDeath < DateConst.Jan01of2010 && (decimal)spouseDateOfDeath != decimal.Zero)
                    {
                        // Only the taxpayer's data is carried into the single client, with retType
                        // left at IsTaxp.
                        t1Tp = t1File.GPClient as T12012Client;
                        _widowed = true;
                    }
                    else
                    {
                        t1Tp = t1File.GPClient as T12012Client;
                        t1File.AddSpouse();
                        // The spouse client gets the same change mode as the taxpayer client
                        // before any loader writes to it.
                        t1File.SpouseInterface.ChangeMode = FieldFlags.voUpdate | FieldFlags.voCorrectFlag;
                        t1Spouse = t1File.GPSpouse as T12012Client;
                    }
                }
                t1Tp.ChangeMode = FieldFlags.voUpdate | FieldFlags.voCorrectFlag;
                // Personal info is loaded first, because the province used to choose the 1163
                // loader is read from T1Info right after. Dependents are loaded in the taxpayer
                // pass only.
                LoadPersonalInfo(t1Tp, t1Spouse, retType);
                LoadDependentInfo(t1Tp);
                LoadPrevYearComparativeSummary(t1Tp, retType);

                T1Province province = (T1Province)t1Tp.T1Info.B[ProvinceOfResidenceIndex];

                // OProvinceNfld, OProvinceQc and OProvinceYt use Load1163; every other province
                // converts the farm forms through Load1163From1273. Both receive the same found
                // array.
                switch (province)
                {
                    case T1Province.OProvinceNfld:
                     case T1Province.OProvinceQc:
                     case T1Province.OProvinceYt:
                    Load1163(t1Tp, t1Spouse, retType, found1163From1273);
                     break;

                    default:
                     Load1163From1273(t1Tp, t1Spouse, retType, found1163From1273);
                    break;
                    
                        
                }
               
                // The false and true calls convert two variants of the business form, and each
                // keeps its own found array so a link recorded for one variant does not skip the
                // other.
                LoadT2124(t1Tp, t1Spouse, retType, false, found2124);
                LoadT2124(t1Tp, t1Spouse, retType, true, found2124S);
                LoadT2032(t1Tp, t1Spouse, retType, foundT2032s);
                LoadT2042(t1Tp, t1Spouse, retType, foundT2042);
                LoadT2121(t1Tp, t1Spouse, retType, foundT2121);
                LoadT776(t1Tp, t1Spouse, retType, found776);
                LoadStudentLoans(t1Tp, retType, t1Spouse);
                LoadT657(t1Tp, retType, t1Spouse);
                LoadMiscInfo(t1Tp, retType, t1Spouse);
                LoadVariance(t1Tp, retType);
                // In the spouse pass the client arguments are swapped so the spouse client comes
                // first, and retType switches to IsSpouse. The found arrays filled by the taxpayer
                // pass now make each loader skip the copies already linked to the spouse.
                if (t1Spouse != null)
                {
                    retType = IsSpouse;
                    LoadPersonalInfo(t1Spouse, t1Tp, retType);
                    LoadPrevYearComparativeSummary(t1Spouse, retType);
                    // The spouse's own province of residence picks the loader, so the two persons
                    // can take different branches.
                    province = (T1Province)t1Spouse.T1Info.B[ProvinceOfResidenceIndex];
                   
                    switch (province)
                    {
                        case T1Province.OProvinceNfld:
                         case T1Province.OProvinceQc:
                         case T1Province.OProvinceYt:
                             // The clients keep the taxpayer-first order here, unlike the calls
                             // below; Load1163From1273 picks the client to write to from retType
                             // instead of argument order.
                             Load1163(t1Tp, t1Spouse, retType, found1163From1273);
                            break;

                        default:
                            Load1163From1273(t1Tp, t1Spouse, retType, found1163From1273);
                            break;


                    }
                           
                    
                    LoadT2124(t1Spouse, t1Tp, retType, false, found2124);
                    LoadT2124(t1Spouse, t1Tp, retType, true, found2124S);
                    LoadT2032(t1Spouse, t1Tp, retType, foundT2032s);
                    LoadT2042(t1Spouse, t1Tp, retType, foundT2042);
                    LoadT2121(t1Spouse, t1Tp, retType, foundT2121);
                    LoadT776(t1Spouse, t1Tp, retType, found776);
                    LoadStudentLoans(t1Spouse, retType, t1Spouse);
                    LoadT657(t1Spouse, retType, t1Spouse);
                    LoadMiscInfo(t1Spouse, retType, t1Spouse);
                    LoadVariance(t1Spouse, retType);
                }
            }
        }

        /// <summary>
        /// Returns the later of the two date fields. Because only one of them should hold a value,
        /// a zero in one field lets the other field's date through, and zero in both gives zero (no
        /// death).
        /// </summary>
        private TDateTime GetDateOfDeath(int IsTaxPayer)
        {
            //only one of T1_DEAD and T1_DEAD_NR should have a value
            return (TDateTime) Math.Max((decimal)_adapter.GetTurboTaxDate(IsTaxPayer,"T1", "T1_DEAD"), (decimal)_adapter.GetTurboTaxDate(IsTaxPayer, "T1", "T1_DEAD_NR"));
        }

        /// <summary>
        /// Overwrites every element in place; the ref is not needed for this, since the array
        /// itself is never replaced.
        /// </summary>
        private static void FillChar(ref int[] array, int value)
        {
            for (int i = 0; i < array.Length; i++)
            {
                array[i] = value;
            }
        }

        
        /// <summary>
        /// Copies up to five partners (four for T776) from the source form's _PARTNER1.._PARTNERn
        /// fields into ownersGroup, starting at copy 2. Copy 1 is reserved for the spouse. Returns
        /// the index of the spouse's matching form copy when the spouse is recognised among the
        /// partners, otherwise -1.
        /// </summary>
        internal int GetPartnerInfotoLink(TExpandingGroup ownersGroup, string[] start, int retType, int formNumber, bool st776)
        {
            TSingleGroup ownerGroup;
            int partnerCopyNo = -1;
            int maxAdditionalPartners;
            decimal partnerAmount;
            decimal totalPartnerAmount = 0;
            bool partnerAlreadyReported = false;

            string formname = _adapter.GetFormName(start[formNumber]);
            string formfield = _adapter.GetFormFieldName(formname);
            int k = 0;
            

            int numArrayCopy = 2; // 2 partners
            int numArrayPartner = 1; // first partner = 1
            maxAdditionalPartners = 4; // Maximum number of additional partners

            // Ensures the group has enough copies for the spouse slot plus every partner slot
            // before ownersGroup is indexed: 4 + 2 = 6, or 3 + 2 = 5 for T776.
            ownersGroup.CheckGroup(maxAdditionalPartners + 2);

            if (formfield == "T776")
            {
                numArrayCopy = 2;
                maxAdditionalPartners = 3;
                ownersGroup.CheckGroup(maxAdditionalPartners + 2);
            }

            do
            {
                ownerGroup = ownersGroup[numArrayCopy];
                // The share is read from the _1 field for T776 and from the _2 field for the other
                // forms, for partner number numArrayPartner.
                partnerAmount = Convert.ToDecimal((formfield == "T776" ? _adapter.GetFieldValue(retType, formname, formfield + "_PARTNER" + Convert.ToString(numArrayPartner) + "_1") : _adapter.GetFieldValue(retType, formname, formfield + "_PARTNER" + Convert.ToString(numArrayPartner) + "_2")));
                // check for person already added to owners group.
                string tpsin = StrUtil.StripSpacesAndHyphens(_adapter.GetFieldText(retType, formname, formfield + "_PARTNER" + Convert.ToString(numArrayPartner) + "_SIN"));
                // A spouse link needs all of the following: a partner SIN equal to the return's
                // spouse SIN, the taxpayer pass, a coupled source, and no earlier match. Only the
                // first such partner can link.
                if (!String.IsNullOrEmpty(tpsin))
                {
                    // is that my spouse assigned to the hyper link.
                    if (tpsin == StrUtil.StripSpacesAndHyphens(_adapter.GetFieldText(retType, "T1", "T1_SIN_SP")) && retType == IsTaxp
                         && _adapter.QTCoupled() && !partnerAlreadyReported)
                    {
                        // build partner key based on the form's name field
                        string partnerKey;
                        // The key is the form's identifying text (a name, vessel or address field
                        // depending on the form), compared against the same field on each of the
                        // spouse's copies.
                        if (formfield == "T2042")
                            partnerKey = _adapter.GetFieldText(retType, formname, formfield + "_NAME2");
                        else if (formfield == "T2121")
                            partnerKey = _adapter.GetFieldText(retType, formname, formfield + "_VESSEL");
                        else if (formfield == "T776")
                            partnerKey = _adapter.GetFieldText(retType, formname, formfield + "_ADD1");
                        else
                            partnerKey = _adapter.GetFieldText(retType, formname, formfield + "_NAME");

                        // Scans spouse copies 0 to 17 for T776 and 0 to 3 otherwise, which
                        // requires start to have that many entries.
                        int lastCopy = (formfield == "T776" ? 17 : 3);
                        for (int copyloop = 0; copyloop <= lastCopy; copyloop++)
                        {
                            string fname = _adapter.GetFormName(start[copyloop]);
                            string pfirstname;
                            if (formfield == "T2042")
                                pfirstname = formfield + "_NAME2";
                            else if (formfield == "T2121")
                                pfirstname = formfield + "_VESSEL";
                            else if (formfield == "T776")
                                pfirstname = formfield + "_ADD1";
                            else
                                pfirstname = formfield + "_NAME";
                            if (_adapter.GetFieldText(IsSpouse, fname, pfirstname).CompareTo(partnerKey) == 0)
                            {

                                // On a match this partner is written to copy 1. numArrayCopy is
                                // decremented so that the increment below returns it to its old
                                // value and the next partner reuses that slot. For example: slot
                                // 2, then 1 after the decrement, then 2 again.
                                ownerGroup = ownersGroup[1];
                                partnerCopyNo = copyloop; // make the link to the spouse
                                numArrayCopy--; // use current array entry for new partner
                                break;
                            }
                        }
                        // Set even when no spouse copy matched, so the spouse scan runs at most
                        // once per call.
                        partnerAlreadyReported = true;
                    }
                }
                string partnerln = (formfield == "T776" ? _adapter.GetFieldText(retType, formname, formfield + "_PARTNER" + Convert.ToString(numArrayPartner) + "_LAST") : _adapter.GetFieldText(retType, formname, formfield + "_PARTNER" + Convert.ToString(numArrayPartner) + "_LN"));
                // A partner is recorded only when it has a SIN or a last name. Blank partner
                // entries do not advance numArrayCopy, so the recorded partners fill consecutive
                // copies with no gaps.
                if (!String.IsNullOrEmpty(tpsin) || !String.IsNullOrEmpty(partnerln))
                {
                    if (formfield == "T776")
                        ownerGroup.SetS(OBusinessPartnership.OBusPartnershipName, _adapter.GetFieldText(retType, formname, formfield + "_PARTNER" + Convert.ToString(numArrayPartner) + "_NAME"));
                    else
                        ownerGroup.SetS(OBusinessPartnership.OBusPartnershipName, _adapter.GetFieldText(retType, formname, formfield + "_PARTNER" + Convert.ToString(numArrayPartner) + "_1"));
                    ownerGroup.SetS(OBusinessPartnership.OBusPartnershipLastName, partnerln);
                    if (formfield == "T776")
                        ownerGroup.SetS(OBusinessPartnership.OBusPartnershipAddress, _adapter.GetFieldText(retType, formname, formfield + "_PARTNER" + Convert.ToString(numArrayPartner) + "_ADD"));
                    else
                        ownerGroup.SetS(OBusinessPartnership.OBusPartnershipAddress, _adapter.GetFieldText(retType, formname, formfield + "_PARTNER" + Convert.ToString(numArrayPartner) + "_AD"));
                    ownerGroup.SetR(OBusinessPartnership.OBusPartnershipPct, partnerAmount);
                    totalPartnerAmount += partnerAmount;
                    numArrayCopy++; // another partner found
                }
                // The source partner number always advances, even for blank entries, so every
                // partner field set up to the limit is read.
                numArrayPartner++;
                // number of partners reported as spouse may not match number of farm forms, or partners reported may have no name/address/sin information.
                k++;
            } while (k <= maxAdditionalPartners);
            return partnerCopyNo;
        }

        
        /// <summary>
        /// The form's zero-based index is turned into a one-based line number. Copy 0 reads
        /// T1139NI_N_1 and copy 3 reads T1139NI_N_4. The home amount comes from the form named by
        /// start.
        /// </summary>
        private void Load1163From1273DoCommon(TSingleGroup aClientGroup, string start, int currentIndex, int retChar)
        {
            int pipeline = currentIndex + 1;

            aClientGroup.SetR(T1163.CRReceivedExp, Convert.ToDecimal(_adapter.GetFieldValue(retChar, "T1139NI", "T1139NI_N_" + pipeline.ToString())));
            aClientGroup.SetR(T1163.IIPVignesExp, Convert.ToDecimal(_adapter.GetFieldValue(retChar, start, "T1273_HOME")));
        
        }
     
        #endregion 2011 ==> 2012

        #region Carryforward functions 1273 Farm Consolidated data

        /// <summary>
        /// Converts up to four farm forms into new T1164/T1163 copies on the client that retType
        /// selects. When no spouse client exists, spouse data goes to the taxpayer client, which
        /// covers the case where the taxpayer client carries the spouse's data. In the spouse pass,
        /// forms whose index was stored by the taxpayer pass are skipped.
        /// </summary>
        private void Load1163From1273(T12012Client t1Client, T12012Client t1Spouse, int retType, int [] aFoundFormArray)
        {
            string[] start = new String[] { "T1273_FARMNAME", "T1273x2_FARMNAME", "T1273x3_FARMNAME", "T1273x4_FARMNAME" };
            string[] cca9200 = new String[] { "T1175_CCA1A", "T1175x2_CCA1A", "T1175x3_CCA1A", "T1175x4_CCA1A" };

            int n;
            TSingleGroup t1163Tbl, t1164, grpT1164;
            int copyno;

            int qyear = 0, qmonth = 0, qday = 0;
            T12012Client aClient = (retType == IsTaxp ? t1Client : t1Spouse);
            if (t1Spouse == null && retType == IsSpouse)
            {
                aClient = t1Client;
            }

            // Starting index into the CCA tables. It uses the existing T1164 copy count when the
            // single client or the spouse client is being filled, and stays 0 for the taxpayer
            // pass of a coupled conversion.
            int aCCACount = 0;
            if (t1Spouse == null && retType == IsTaxp)
                aCCACount = t1Client.T1164.CopyCount;
            if (t1Spouse != null && retType == IsSpouse)
                aCCACount = t1Spouse.T1164.CopyCount;


            for (n = 0; n < 4; n++)
            {
                int formIndex = n;
                // Skips a form in the spouse pass when any taxpayer form recorded this index as
                // its linked spouse copy.
                if (retType == IsSpouse && t1Spouse != null && aFoundFormArray.Any(t => t == formIndex))
                    continue;

                string fname = _adapter.GetFormName(start[n]);
                string checkForFarm;
                // if tp did report a consolidated 1273, just use the individual form

                if (Math.Round((decimal)_adapter.GetGeneralTurboTaxItem(retType, fname, "T1273_LAST_Y", out checkForFarm)) == decimal.One)
                    continue;


                // determine if there is any data for this form
                if (String.IsNullOrEmpty(_adapter.GetFieldText(retType, fname, "T1273_INDCODE")) &&
                     (Math.Truncate((decimal)_adapter.GetFieldValue(retType, fname, "T1273_TOTSALES_1")) == 0) &&
                     (Math.Truncate((decimal)_adapter.GetFieldValue(retType, fname, "T1273_TOTEXPS")) == 0))
                    continue;

                // skip if farm forms belong to partner ==> link to t1164
                if (_adapter.GetGeneralTurboTaxItem(retType, fname, "T1273_PRTNR", out checkForFarm) == decimal.One)
                    continue;

                // The new combination's CopyNo is the shared index that ties together the T1163,
                // T1164Client and T1164Owners entries for this farm.
                string cname = _adapter.GetFormName(cca9200[n]);
                grpT1164 = aClient.T1164[aClient.T1164.AddCombination(FieldFlags.voAutoGenerate)];
                copyno = grpT1164.CopyNo;
                t1163Tbl = aClient.T1163[copyno];
                t1164 = aClient.T1164Client[copyno];


                t1163Tbl.SetB(T1163.NLFarmOnly, (byte)1);


                t1163Tbl.SetS(T1163.NLLegalLand, _adapter.GetFieldText(retType, fname, "T1273_DISTRICT"));
                checkForFarm = _adapter.GetFieldText(retType, fname, "T1273_DIST_NO");
                // Numeric land fields are written only when the text is non-empty. Non-numeric
                // text is stored as 0 through StrToIntDef, while blank text leaves the field
                // untouched.
                if (!String.IsNullOrEmpty(checkForFarm))
                    t1163Tbl.SetR(T1163.NLRange, (decimal)StrUtil.StrToIntDef(checkForFarm, 0));
                t1163Tbl.SetS(T1163.NLQtr, _adapter.GetFieldText(retType, fname, "T1273_QUARTER"));
                checkForFarm = _adapter.GetFieldText(retType, fname, "T1273_SECTION");
                if (!String.IsNullOrEmpty(checkForFarm))
                    t1163Tbl.SetR(T1163.NLSection, (decimal)StrUtil.StrToIntDef(checkForFarm, 0));
                checkForFarm = _adapter.GetFieldText(retType, fname, "T1273_TOWNSHIP");
                if (!String.IsNullOrEmpty(checkForFarm))
                    t1163Tbl.SetR(T1163.NLTown, (decimal)StrUtil.StrToIntDef(checkForFarm, 0));
                checkForFarm = _adapter.GetFieldText(retType, fname, "T1273_RANGE");
                if (!String.IsNullOrEmpty(checkForFarm))
                    t1163Tbl.SetR(T1163.NLMeridian, (decimal)StrUtil.StrToIntDef(checkForFarm, 0));
                t1163Tbl.SetS(T1163.NLMerid, _adapter.GetFieldText(retType, fname, "T1273_MERIDIAN"));
                t1163Tbl.SetS(T1163.NLIDNo, _adapter.GetFieldText(retType, fname, "T1273_IDNO"));
                t1163Tbl.SetB(T1163.NLProvince, Convert.ToByte(T1TaxUtil.T1Post2001ProvinceToNumberWithFrench(_adapter.GetFieldText(retType, fname, "T1273_PROV"))));
                decimal skipYr = Convert.ToDecimal(_adapter.GetFieldValue(retType, fname, "T1273_YEARS"));
                // The unfarmed-period value is written as the source count plus one, so 2 becomes
                // 3. Zero or a negative count leaves the field unset.
                if (skipYr > decimal.Zero)
                    t1163Tbl.SetR(T1163.NLPeriodUnfarmedYr, skipYr + decimal.One);
                TDateTime aDate = (TDateTime)_adapter.GetGeneralTurboTaxItem(retType, fname, "T1273_TO", out checkForFarm);
                // A zero date leaves the stub-year flag and both period dates unset. A period that
                // ends on 31 December clears the stub-year flag.
                if (aDate > 0)
                {
                    TDateTime.DecodeDate((decimal)aDate, ref qyear, ref qmonth, ref qday);
                    if ((qmonth == 12) && (qday == 31))
                        grpT1164.SetB(T1164.QStubYr, (byte)0);
                    else
                        grpT1164.SetB(T1164.QStubYr, (byte)1);
                    // Dates are whole-day serial numbers. The new period starts the day after the
                    // old one ended and runs DaysInYear days past the old end. With DaysInYear of
                    // 366, an end of 31 Dec 2011 gives 1 Jan 2012 to 31 Dec 2012.
                    grpT1164.SetR(T1164.StartDate, (decimal)((int)(decimal)aDate + 1));
                    grpT1164.SetR(T1164.EndDate, (decimal)((int)(decimal)aDate + TaxYearConstants.CurrentYearTaxConstants.DaysInYear));
                }
                grpT1164.SetS(T1164.QBusiness, _adapter.GetFieldText(retType, fname, "T1273_FARMNAME"));
                grpT1164.SetS(T1164.QBusAccounting, _adapter.GetFieldText(retType, fname, "T1273_BUS_ID"));

                grpT1164.SetS(T1164.QBusinessAddr, _adapter.GetFieldText(retType, fname, "T1273_FARMADD1"));
                grpT1164.SetS(T1164.QBusinessAddr2, _adapter.GetFieldText(retType, fname, "T1273_FARMADD2"));
                grpT1164.SetS(T1164.QBusinessAddr3, _adapter.GetFieldText(retType, fname, "T1273_FARMADD3"));
                grpT1164.SetS(T1164.QBusPostalCode, StrUtil.StripSpacesAndHyphens(_adapter.GetFieldText(retType, fname, "T1273_POST")));


                // Inverted mapping: a sole-proprietor flag of 1 stores 0 in QBusPartnership, and
                // any other value stores 1.
                bool isNot = _adapter.GetGeneralTurboTaxItem(retType, fname, "T1273_SOLE", out checkForFarm) == decimal.One;
                grpT1164.SetB(T1164.QBusPartnership, (byte)(!isNot ? 1 : 0));

                isNot = _adapter.GetGeneralTurboTaxItem(retType, fname, "T1273_FEED", out checkForFarm) == decimal.One;
                grpT1164.SetB(T1164.QVendor, (byte)(isNot ? 1 : 0));

                isNot = _adapter.GetGeneralTurboTaxItem(retType, fname, "T1273_LANDL", out checkForFarm) == decimal.One;
                grpT1164.SetB(T1164.QSalesAdj, (byte)(isNot ? 1 : 0));

                isNot = _adapter.GetGeneralTurboTaxItem(retType, fname, "T1273_LANDT", out checkForFarm) == decimal.One;
                grpT1164.SetB(T1164.QCashoutAgriAdjNumber, (byte)(isNot ? 1 : 0));

                // Source methods 1 to 3 are stored zero-based as 0 to 2; any other value leaves
                // QMethod unset.
                int method = (int)Math.Round(_adapter.GetGeneralTurboTaxItem(retType, fname, "T1273_METH", out checkForFarm));
                if (method > 0 && method <= 3)
                {
                    grpT1164.SetB(T1164.QMethod, Convert.ToByte(method - 1));
                }

                grpT1164.SetS(T1164.QNAICS, _adapter.GetFieldText(retType, fname, "T1273_INDCODE"));

                isNot = _adapter.GetGeneralTurboTaxItem(retType, fname, "T1273_LAST_N", out checkForFarm) == decimal.One;
                // Inverted like the sole flag: LAST_N equal to 1 stores 0, and any other value
                // stores 1.
                grpT1164.SetB(T1164.QFinalReturn, (byte)(!isNot ? 1 : 0));

                // Officer(home)
                t1164.SetR(T1164Client.QBPTotalClaimOfficer, Convert.ToDecimal(_adapter.GetFieldValue(retType, "T1175", "T1175_BUH_ARE")));
                t1164.SetR(T1164Client.QBPTotalClaimOther, Convert.ToDecimal(_adapter.GetFieldValue(retType, "T1175", "T1175_BUH_TAR")));
                grpT1164.SetR(T1164.OrigUARCOSTOff, Convert.ToDecimal(_adapter.GetFieldValue(retType, fname, "T1273_OIA")));
                grpT1164.SetR(T1164.OrigUARCOSTOther, Convert.ToDecimal(_adapter.GetFieldValue(retType, fname, "T1273_MIA")));

                // add partner info to PartnerData
                int partn = GetNisaPartnerInfo1164(aClient.T1164Owners[copyno], fname, "T1273", "_PERCP", "_LASTP", "_FIRSTP", "_CORP", "_IDNO", retType);
                aFoundFormArray[n] = partn;  // reset correct T1164 form


                // Label passed to the CCA and lease loaders; copyno 0 gives "T1163-T1273#1".
                string s = string.Format("T1163-T1273#{0}", copyno + 1);
                // The CCA class and asset tables are indexed by aCCACount, which advances once per
                // converted form, so each farm gets its own pair of tables.
                LoadCcaTable(aClient, retType, aClient.T1164CCAClass[aCCACount], aClient.T1164CCAAsset[aCCACount], cname, null, s);
                LoadAutoBusinessLease(aClient, retType, fname, "T1273", s);
                Load1163From1273DoCommon(aClient.T1164Client[copyno], fname, n, retType);

                #region DoSpouse
                // When a linked spouse copy was found in a coupled conversion, the common amounts
                // are also written, from the spouse's side of the source, into the spouse client's
                // entries with the same copy number, after those entries are set to the
                // correct-flag change mode.
                if (retType == IsTaxp && _adapter.QTCoupled())
                {
                    if (t1Spouse != null && partn != -1)
                    {
                        TSingleGroup sgrpT1164Client = t1Spouse.T1164Client[(int)grpT1164.CopyNo];
                        sgrpT1164Client.ChangeMode = FieldFlags.voCorrectFlag;
                        t1Spouse.T1163[copyno].ChangeMode = FieldFlags.voCorrectFlag;

                        Load1163From1273DoCommon(sgrpT1164Client, fname, n, IsSpouse);
                    }
                }




                #endregion DoSpouse

                aCCACount++;


            }
        }
        #endregion Carryforward functions 1273 Farm Consolidated data

        #region Carryforward functions 2124 Business

        /// <summary>
        /// Same as Load1163From1273DoCommon but reads the home amount from T1163_HOME and also
        /// stores the office and other home cost totals from T1175. For example, index 1 reads
        /// T1139NI_N_2.
        /// </summary>
        private void Load1163DoCommon(TSingleGroup aClientGroup, string start, int currentIndex, int retChar)
        {
            int pipeline = currentIndex + 1;

            aClientGroup.SetR(T1163.CRReceivedExp, Convert.ToDecimal(_adapter.GetFieldValue(retChar, "T1139NI", "T1139NI_N_" + pipeline.ToString())));
            aClientGroup.SetR(T1163.IIPVignesExp, Convert.ToDecimal(_adapter.GetFieldValue(retChar, start, "T1163_HOME")));
            aClientGroup.SetR(T1163.OrigUARCOSTOff, Convert.ToDecimal(_adapter.GetFieldValue(retChar, "T1175", "T1175_BUH_ARE")));
            aClientGroup.SetR(T1163.OrigUARCOSTOther, Convert.ToDecimal(_adapter.GetFieldValue(retChar, "T1175", "T1175_BUH_TAR")));

        }

        
        #endregion Carryforward functions 2124 Business
    }
}
