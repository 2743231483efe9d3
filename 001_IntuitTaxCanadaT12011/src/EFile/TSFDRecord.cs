using System;
using System.Collections.Generic;
using ProFileTL.EFILE;
using Intuit.Tax.Engine.Misc;
using Intuit.Tax.ProfileSupport.Misc;
using Intuit.Tax.ProfileSupport.Province;
using Intuit.Tax.Canada.T1;
using Intuit.Tax.ProfileSupport;
using TDateTime = Intuit.Tax.ProfileSupport.Misc.TDateTime;

namespace Intuit.Tax.Canada.T12011.EFile
{
    /// <summary>
    /// Small Business/Farming/Fishing/Rental Information Record.
    /// </summary>
    public class TSFDRecord : TEFileBaseRecord, ISFDRecord
    {
        /// <summary>
        /// This value is used both by CorrectLength and by InitRec for RecordLength, so the two
        /// always agree. It is public and not readonly, so changing it affects every record.
        /// </summary>
        public static int SFDRecordLength = 1710;
        private readonly char[] _fnisAType;
        private decimal _percentShareOfBusiness;

        #region Static Attributes
        /// <summary>
        /// Number of Partner occurances
        /// </summary>
        public static int TsfdPartnerNumber = 5;
        /// <summary>
        /// Number of Types of Crop
        /// </summary>
        public static int TcaisCropNumber = 50;
        /// <summary>
        /// Number of Contract Numbers
        /// </summary>
        public static int TcaisContractNumbersNumber = 15;
        /// <summary>
        /// Number of Types of Livestock
        /// </summary>
        public static int TcaisLivestockNumber = 50;
        /// <summary>
        /// Number of types of other Livestock
        /// </summary>
        public static int TcaisLivestockOtherNumber = 15;
        /// <summary>
        /// Number of purchase inputs items
        /// </summary>
        public static int TcaisPurchaseInputsNumber = 8;
        /// <summary>
        /// Number of deferred income items
        /// </summary>
        public static int TcaisDeferredIncomeNumber = 8;
        /// <summary>
        /// Number of accounts items
        /// </summary>
        public static int TcaisAccountsNumber = 8;
        /// <summary>
        /// Number of WEB pages
        /// </summary>
        public static int TsfdWebPageAddressNumber = 5;
        #endregion

        #region Lists
        private readonly List<ICAISPurchaseInputs> _fcaisPurchaseInputs;
        private readonly List<ICAISDeferredIncome> _fcaisDeferredIncome;
        private readonly List<ICAISAccounts> _fcaisAccounts;
        #endregion

        #region Fields

        /// <summary>
        /// DCN of the slip
        /// </summary>
        public string DCN { get; set; }

        /// <summary>
        /// Record  Number for duplicated records of the same type.
        /// </summary>
        public byte RecordNumber { get; set; }

        // FIELD #3: 02 Type of business
        /// <summary>
        /// Type of Business Field
        /// </summary>
        public byte BusinessType { get; set; }

        // FIELD #4: 03  Main Source of Business Income Code
        /// <summary>
        /// Main source of business income code
        /// </summary>
        public int SIC { get; set; }

        // FIELD #5: 04  Social Insurance Number
        /// <summary>
        /// If it is from a T1044 it is the SIN of the individual else left empty
        /// </summary>
        public string SIN { get; set; }

        // FIELD #6: 05  Business Name
        /// <summary>
        /// Business Name
        /// </summary>
        public string BusinessName { get; set; }

        // FIELD #7: 06  Street Address
        /// <summary>
        /// Street Address
        /// </summary>
        public string StreetAddress { get; set; }

        // FIELD #8: 10  Postal Code
        /// <summary>
        /// Postal Code
        /// </summary>
        public string PostalCode { get; set; }

        // FIELD #9: 11  Fiscal Period Starting Date
        /// <summary>
        /// Fiscal Period Starting Date
        /// </summary>
        public TDateTime FiscalPeriodStart { get; set; }

        // FIELD #10: 12  Fiscal Period Ending Date
        /// <summary>
        /// Fiscal Period Ending Date
        /// </summary>
        public TDateTime FiscalPeriodEnd { get; set; }

        // FIELD #11: 13  Acres Owned
        /// <summary>
        /// Acres Owned
        /// </summary>
        public long AcresOwned { get; set; }

        // FIELD #12: 14  Acres Farmed
        /// <summary>
        /// Acres Farmed
        /// </summary>
        public long AcresFarmed { get; set; }

        // FIELD #13: 15  Accounting Method
        /// <summary>
        /// Accounting Method
        /// </summary>
        public byte AccountingMethod { get; set; }

        // FIELD #14: 20  Partnership Identification Number
        /// <summary>
        /// Partnership Identification Number
        /// </summary>
        public string PartnershipIDNumber { get; set; }

        // FIELD #15: 21  Percentage Share
        /// <summary>
        /// Percentage Share
        /// </summary>
        public decimal PercentShareOfBusiness
        {
            // A stored share of exactly 100 is reported as 0. Every other value, including 0 and
            // values above 100, passes through unchanged. The setter stores the raw value, so
            // reading right after writing 100 returns 0.
            get { return _percentShareOfBusiness == 100.0m ? 0.0m : _percentShareOfBusiness; }
            set { _percentShareOfBusiness = value; }
        }

        // FIELD #16: 40  Income Earned From The Internet/Number of Web Pages
        /// <summary>
        /// Income Earned From The Internet/Number of Web Pages
        /// </summary>
        public int IncomeEarnedWebPageCount { get; set; }

        // FIELD #17: 41  Percentage Income earned from the Web
        /// <summary>
        /// Percentage Income earned from the Web
        /// </summary>
        public decimal InternetGrossIncomePercentage { get; set; }

        // FIELD #18: 42-46  Web Page Address
        /// <summary>
        /// Web page address
        /// </summary>
        public List<string> WebPageAddresses { get; set; }

        // FIELD #19: 70  Tax Shelter Number
        /// <summary>
        /// If 777, it is the Tax Has equelizer number
        /// otherwise it is empty
        /// </summary>
        public string TaxShelterNumber { get; set; }

        // FIELD #20: 80  Final Year of Business
        /// <summary>
        /// Final Year of Business
        /// </summary>
        public byte FinalYearOfBusiness { get; set; }

        // FIELD #21: 90  GST Number or Business Number
        /// <summary>
        /// GST Number or Business Number
        /// </summary>
        public string GSTNumberOrBusinessNumber { get; set; }

        /// <summary>
        /// Fields for NISA
        /// </summary>
        public List<ISFDPartnerInformation> Partners { get; private set; }

        // FIELD #22: 110  Contact information has changed
        /// <summary>
        /// Contact Info Has Changed
        /// </summary>
        public byte NISAContactChanged { get; set; }

        // FIELD #23: 111  NISA Contact Person's First Name
        /// <summary>
        /// NISA Contact Person's First Name
        /// </summary>
        public string NISAContactFirstName { get; set; }

        // FIELD #24: 112  NISA Contact Person's Last Name
        /// <summary>
        /// NISA Contact Person's Last Name
        /// </summary>
        public string NISAContactLastName { get; set; }

        // FIELD #25: 113  NISA Contact Business's Name
        /// <summary>
        /// NISA Contact Business's Name
        /// </summary>
        public string NISAContactBusinessName { get; set; }

        // FIELD #26: 114  NISA Contact Person's Street Address
        /// <summary>
        /// NISA Contact Person's Street Address
        /// </summary>
        public string NISAContactAddress { get; set; }

        // FIELD #27: 119  NISA Contact Person's City
        /// <summary>
        /// NISA Contact Person's City
        /// </summary>
        public string NISAContactCity { get; set; }

        // FIELD #28: 115  NISA Contact Person's Province code (E)
        /// <summary>
        /// NISA Contact Person's Province code (E)
        /// </summary>
        public T1Province NISAContactProvince { get; set; }

        // FIELD #29: 116  NISA Contact Person's Postal Code
        /// <summary>
        /// NISA Contact Person's Postal Code
        /// </summary>
        public string NISAContactPostalCode { get; set; }

        // FIELD #30: 117  NISA Contact Person's Phone Number
        /// <summary>
        /// NISA Contact Person's Phone Number
        /// </summary>
        public string NISAContactPhone { get; set; }

        // FIELD #31: 118  NISA Contact Person's Fax Number
        /// <summary>
        /// NISA Contact Person's Fax Number
        /// </summary>
        public string NISAContactFax { get; set; }

        // FIELD #32: 122  NISA Client Phone Evening Area Code
        /// <summary>
        /// NISA Client Phone Evening Area Code
        /// </summary>
        public string NISAClientEveningAreaCode { get; set; }

        // FIELD #33: 123  NISA Client Phone Evening Number
        /// <summary>
        /// NISA Client Phone Evening Number
        /// </summary>
        public string NISAClientEveningPhone { get; set; }

        // FIELD #34: 124  NISA Client Fax Area Code
        /// <summary>
        /// NISA Client Fax Area Code
        /// </summary>
        public string NISAClientFaxAreaCode { get; set; }

        // FIELD #35: 125  Client Fax Number
        /// <summary>
        /// NISA Client Fax Number
        /// </summary>
        public string NISAClientFaxNumber { get; set; }

        // FIELD #36: 22  AGRI Client Phone Evening Area Code
        /// <summary>
        /// AGRI Client Phone Evening Area Code
        /// </summary>
        public string AgriClientEveningAreaCode { get; set; }

        // FIELD #37: 23  AGRI Client Phone Evening Number
        /// <summary>
        /// AGRI Client Phone Evening Number
        /// </summary>
        public string AgriClientEveningPhone { get; set; }

        // FIELD #38: 24  AGRI Client Fax Area Code
        /// <summary>
        /// AGRI Client Fax Area Code
        /// </summary>
        public string AgriClientFaxAreaCode { get; set; }

        // FIELD #39: 25  AGRI Client Fax Number
        /// <summary>
        /// AGRI Client Fax Number
        /// </summary>
        public string AgriClientFaxNumber { get; set; }

        // FIELD #40: 130  AGRI Contact Phone Evening Area Code
        /// <summary>
        /// AGRI Contact Phone Evening Area Code
        /// </summary>
        public string AgriContactEveningAreaCode { get; set; }

        // FIELD #41: 132  AGRI Contact Phone Evening Number
        /// <summary>
        /// AGRI Contact Phone Evening Number
        /// </summary>
        public string AgriContactEveningPhone { get; set; }

        // FIELD #42: 131  AGRI Contact Fax Area Code
        /// <summary>
        /// AGRI Contact Fax Area Code
        /// </summary>
        public string AgriContactFaxAreaCode { get; set; }

        // FIELD #43: 133  AGRI Contact Fax Number
        /// <summary>
        /// AGRI Contact Fax Number
        /// </summary>
        public string AgriContactFaxNumber { get; set; }

        // FIELD #44: 140  NISA PIN
        /// <summary>
        /// NISA PIN
        /// </summary>
        public string NISAPIN { get; set; }

        // FIELD #45: 141  NISA Application Status
        /// <summary>
        /// NISA Application Status
        /// </summary>
        public byte NISAApplicationStatus { get; set; }

        // FIELD #46: 142  NISA Supporting Dependants
        /// <summary>
        /// NISA Supporting Dependants.
        /// </summary>
        public byte NISASupportingDependants { get; set; }

        // FIELD #47: 958  NISA Spouse's Participation in farming
        /// <summary>
        /// NISA Spouse's Participation in farming
        /// </summary>
        public byte NISASpouseParticipation { get; set; }

        // FIELD #48: 143  NISA Years Farmed 
        /// <summary>
        /// NISA Years Farmed 
        /// </summary>
        public int NISAYearsFarmed { get; set; }

        // FIELD #49: 144  NISA Province Farmstead is located
        /// <summary>
        /// NISA Province Farmstead is located
        /// </summary>
        public T1Province NISAProvinceFarmstead { get; set; }

        // FIELD #50: 145  NISA Business Type Code
        /// <summary>
        /// NISA Business Type Code
        /// </summary>
        public byte NISABusinessTypeCode { get; set; }

        // FIELD #51: 146  NISA Accrued Adjusted Reference to Pre-1985 Capital Gain
        /// <summary>
        /// NISA Accrued Adjusted Reference to Pre-1985 Capital Gain
        /// </summary>
        public byte NISAAccruedAdjustedReference { get; set; }

        // FIELD #52: 147  NISA Contact Person Indicator Code
        /// <summary>
        /// NISA Contact Person Indicator Code (Same as NISA Client or not)
        /// </summary>
        public byte NISAContactPersonIndicatorCode { get; set; }
        // FIELD #          148  Farming Operation as Feeder
        /// <summary>
        /// Farming operation as feeder
        /// </summary>
        public byte NISAFarmingOperationFeeder { get; set; }

        // FIELD #53: 149  Farming Operation as Landlord
        /// <summary>
        /// Farming Operation as Landlord
        /// </summary>
        public byte NISAFarmingOperationLanlord { get; set; }

        // FIELD #54: 150  Farming Operation as Tenant
        /// <summary>
        /// Farming Operation as Tenant
        /// </summary>
        public byte NISAFarmingOperationTenant { get; set; }

        // FIELD #55: Commodities Income
        /// <summary>
        /// Commodities Income Summary
        /// </summary>
        public IAgriCommoditySummary AgriIncomeCommoditiesColl { get; set; }

        // FIELD #56: Commodities Sold
        /// <summary>
        /// Commodities Expenses Summary
        /// </summary>
        public IAgriCommoditySummary AgriExpensesCommoditiesColl { get; set; }

        // Slip #59: Fields for CAIS
        ///////////////////
        // slip 59: 152  Accrural or cash base
        /// <summary>
        /// Farmer using accrual or cash base
        /// </summary>
        public byte CAISAccrual { get; set; }

        // slip 59: 153  Conflicting Information changed page three
        /// <summary>
        /// Confilcting information used and changed in page three 
        /// </summary>
        public byte CAISConflict { get; set; }

        // slip 59: 154  combined farming operation or separate
        /// <summary>
        /// Combined farming operation or separate
        /// </summary>
        public byte CAISFarmingCombined { get; set; }

        // slip 59: 155  NISA Send benefit calculation sheet to 2 different SEA's
        /// <summary>
        /// NISA Send benefit calculation sheet to 2 different SEA's
        /// </summary>
        public byte NISASendBenefitsCalc { get; set; }

        // slip 59: 156  Indicates to Saskatchewan Agriculture & Food that box B is completed and sheet page 2 is filled
        /// <summary>
        /// Indicates to Saskatchewan Agriculture &amp; Food that box B is completed and sheet page 2 is filled
        /// </summary>
        public byte CAISSelectionBox { get; set; }

        // slip 59: 157  Taxpayer is a public servant
        /// <summary>
        /// Taxpayer is a public servant
        /// </summary>
        public byte CAISPublicServant { get; set; }

        // slip 59: 158  Modified Accrual sheet and other dos are included
        /// <summary>
        /// whether Modified accrual sheet and other documents are included in the mailing
        /// </summary>
        public byte CAISModifiedAccrualDocs { get; set; }

        // slip 59: 159  Mutli-Year sheet and other documents are included
        /// <summary>
        /// whether Multi Year sheet and other documents are included in the mailing
        /// </summary>
        public byte CAISMultiYearDocs { get; set; }

        // slip 59: 160  no longer combined
        /// <summary>
        /// Taxpayer combined farming operation last calendar year, and is no longer combined
        /// </summary>
        public byte CAISNoLongerCombined { get; set; }

        // slip 59: 161  Receives adjustment worksheet
        /// <summary>
        /// Farmer has filed an adjustment for receivables and has recieved the worksheet
        /// </summary>
        public byte CAISReceivablesAdjustmentWorksheet { get; set; }

        // slip 59: 162  Application for
        /// <summary>
        /// Application for
        /// </summary>
        public byte CAISApplicationFor { get; set; }

        // slip 59: 163  Annual or production cycle filer?
        /// <summary>
        /// Annual or production cycle filer?
        /// </summary>
        public byte CAISProductionCycle { get; set; }

        // slip 59: 164  What Saskatchewan agriculture and food district is the residence in?
        /// <summary>
        /// What Saskatchewan agriculture and food district is the residence in?
        /// </summary>
        public byte CAISDistrictCountyNumber { get; set; }

        // slip 59: 165  Has the taxpayer combined the farming opertion with someone else during the last calendar year?
        /// <summary>
        /// Has the taxpayer combined the farming opertion with someone else during the last calendar year?
        /// </summary>
        public byte CAISOperationCombined { get; set; }

        // slip 59: 166  Combined filling for farming operations this year 
        /// <summary>
        /// Combined filling for farming operations this year 
        /// </summary>
        public byte CAISCombined { get; set; }

        // slip 59: 167  Combined farming operations this year?
        /// <summary>
        /// Combined farming operations this year?
        /// </summary>
        public byte CAISAlreadyCombined { get; set; }

        // slip 59: 20-23  PIN Field 1 (Primary)
        /// <summary>
        /// PIN Field 1 (Primary)
        /// </summary>
        public string CAISPinField1 { get; set; }

        // slip 59: 24  PIN Field 1 (Primary) Add or Remove Flag
        /// <summary>
        /// PIN Field 1 (Primary) Add or Remove Flag
        /// </summary>
        public byte CAISAddRemove1 { get; set; }

        // slip 59: 20-23  PIN Field 2 (Secondary)
        /// <summary>
        /// PIN Field 2 (Secondary)
        /// </summary>
        public string CAISPinField2 { get; set; }

        // slip 59: 24  PIN Field 2 (Secondary) Add or Remove Flag
        /// <summary>
        /// PIN Field 2 (Secondary) Add or Remove Flag
        /// </summary>
        public byte CAISAddRemove2 { get; set; }

        // slip 59: 20-23  PIN Field 3
        /// <summary>
        /// PIN Field 3
        /// </summary>
        public string CAISPinField3 { get; set; }

        // slip 59: 24  PIN Field 3 (Secondary) Add or Remove Flag
        /// <summary>
        /// PIN Field 3 (Secondary) Add or Remove Flag
        /// </summary>
        public byte CAISAddRemove3 { get; set; }

        // slip 59: 20-23  PIN Field 4
        /// <summary>
        /// PIN Field 4
        /// </summary>
        public string CAISPinField4 { get; set; }

        // slip 59: 24  PIN Field 4 (Secondary) Add or Remove Flag
        /// <summary>
        /// PIN Field 4 (Secondary) Add or Remove Flag
        /// </summary>
        public byte CAISAddRemove4 { get; set; }

        // slip 59: 168  Production Capacity
        /// <summary>
        /// Production Capacity
        /// </summary>
        public byte CAISProductiveCapacity { get; set; }

        // slip 59: 169  Didn't have any areas to report
        /// <summary>
        /// Didn't have any areas to report
        /// </summary>
        public byte CAISLivestockInventoryNothing { get; set; }

        // slip 59: 170  Didn't have any crop insurance costs to report
        /// <summary>
        /// Didn't have any crop insurance costs to report
        /// </summary>
        public byte CAISCropInsuranceNothing { get; set; }

        // slip 59: 171  Didn't have any additional livestock sales to report for SEA
        /// <summary>
        /// Didn't have any additional livestock sales to report for SEA
        /// </summary>
        public byte CAISLivestockProductiveNothing { get; set; }

        // slip 59: 172  Didn't have any purchased inputs to report
        /// <summary>
        /// Didn't have any purchased inputs to report
        /// </summary>
        public byte CAISPurchasedInputsNothing { get; set; }

        // slip 59: 173  Didn't have any deferred income to report
        /// <summary>
        /// Didn't have any deferred income to report
        /// </summary>
        public byte CAISDefferedIncomeNothing { get; set; }

        // slip 59: 174  Didn't have any accounts payable to report
        /// <summary>
        /// Didn't have any accounts payable to report
        /// </summary>
        public byte CAISAccountsPayableNothing { get; set; }

        // slip 60: 175  Line 9 other documents
        /// <summary>
        /// Line 9 other documents
        /// </summary>
        public byte CAISOtherDocs { get; set; }

        // slip 60: 176  Line 18 receipts for production expenses attached
        /// <summary>
        /// Line 18 receipts for production expenses attached
        /// </summary>
        public byte CAISReceipts { get; set; }

        // slip 60: 177  Line 20 perishable commodites received after accounts had been settled or pre-payments made
        /// <summary>
        /// Line 20 perishable commodites received after accounts had been settled or pre-payments made
        /// </summary>
        public byte CAISPerishableCommodites { get; set; }

        // slip 60: 178  Line 22  Future production losses caused by disaster or heavy crop losses
        /// <summary>
        /// Line 22  Future production losses caused by disaster or heavy crop losses
        /// </summary>
        public byte CAISDisasterCrop { get; set; }

        // slip 60: 179  Line 23  Future production losses caused by disaster or Livestock losses
        /// <summary>
        /// Line 23  Future production losses caused by disaster or Livestock losses
        /// </summary>
        public byte CAISDisasterLivestock { get; set; }
        // slip 60: 56-58 Unseeded Acres
        /// <summary>
        /// Unseeded Acres
        /// </summary>
        public string CAISUnseeded { get; set; }

        // slip 60: 59-61 Summerfallow Acres
        /// <summary>
        /// Summerfallow Acres
        /// </summary>
        public string CAISSummerfallow { get; set; }

        // slip 60: 62-64 Pasture Acres
        /// <summary>
        /// Pasture Acres
        /// </summary>
        public string CAISPasture { get; set; }

        // slip 60: 65-67 Wasteland Acres
        /// <summary>
        /// Wasteland Acres
        /// </summary>
        public string CAISWasteland { get; set; }

        // slip 60: 128-137 Client Fax
        /// <summary>
        /// Client Fax
        /// </summary>
        public string CAISClientFax { get; set; }

        // slip 60: 139-148 Client Evening Telephone
        /// <summary>
        /// Client Evening Telephone
        /// </summary>
        public string CAISClientEveningPhone { get; set; }

        // slip 60: 151-172 District name
        /// <summary>
        /// District Name
        /// </summary>
        public string CAISDistrictName { get; set; }

        // slip 60: 173-177 District Number
        /// <summary>
        /// District Number
        /// </summary>
        public string CAISDistrictNumber { get; set; }

        // slip 60: 178-178 Meridian
        /// <summary>
        /// CAIS Meridian
        /// </summary>
        public string CAISMeridian { get; set; }

        // slip 60: 179-179 Quarter
        /// <summary>
        /// CAIS Quarter
        /// </summary>
        public string CAISQuarter { get; set; }

        #region changed from string to int for CAISRange, CAISSection, and CAISTownship [History: int -> string -> int]

        /// <summary>
        /// CAIS range.
        /// </summary>
        public int CAISRange { get; set; }

        /// <summary>
        /// CAIS Section.
        /// </summary>
        public int CAISSection { get; set; }

        /// <summary>
        /// CAISTownship.
        /// </summary>
        public int CAISTownship { get; set; }

        #endregion changed from string to int for CAISRange, CAISSection, and CAISTownship

        // slip 60: 180-199  Required only if line 9 is checked. Specify the other document that is attached. Maximum of two documents
        /// <summary>
        /// Required only if line 9 is checked. Specify the other document that is attached. Maximum of two documents
        /// </summary>
        public string CAISSpecifyOtherDocs { get; set; }
        /// <summary>
        /// Crop Information
        /// </summary>
        public List<ICAISCropInformation> Crops { get; set; }
        /// <summary>
        /// Contract numbers
        /// </summary>
        public List<ICAISContractNumbers> ContractNumbers { get; set; }

        ///////////////////
        // slip 61:
        /// <summary>
        /// Livestock Information
        /// </summary>
        public List<ICAISLivestockInformation> Livestock { get; set; }
        /// <summary>
        /// Livestock 104 Ending Inventory
        /// </summary>
        public string CAISLivestock104 { get; set; }

        /// <summary>
        /// Livestock 123 Ending Inventory
        /// </summary>
        public string CAISLivestock123 { get; set; }

        /// <summary>
        /// Livestock 145 Ending Inventory
        /// </summary>
        public string CAISLivestock145 { get; set; }

        /// <summary>
        /// Livestock 105 Ending Inventory
        /// </summary>
        public string CAISLivestock105 { get; set; }

        /// <summary>
        /// Livestock 106 Ending Inventory
        /// </summary>
        public string CAISLivestock106 { get; set; }

        /// <summary>
        /// Livestock 125 Ending Inventory
        /// </summary>
        public string CAISLivestock125 { get; set; }

        /// <summary>
        /// Livestock 124 Ending Inventory
        /// </summary>
        public string CAISLivestock124 { get; set; }

        /// <summary>
        /// Livestock  141 Ending Inventory
        /// </summary>
        public string CAISLivestock141 { get; set; }

        /// <summary>
        /// Livestock 142 Ending Inventory
        /// </summary>
        public string CAISLivestock142 { get; set; }

        /// <summary>
        /// Livestock 113 Ending Inventory
        /// </summary>
        public string CAISLivestock113 { get; set; }

        /// <summary>
        /// Livestock 108 Ending Inventory
        /// </summary>
        public string CAISLivestock108 { get; set; }

        /// <summary>
        /// Livestock 109 Ending Inventory
        /// </summary>
        public string CAISLivestock109 { get; set; }

        /// <summary>
        /// Livestock 143 Ending Inventory
        /// </summary>
        public string CAISLivestock143 { get; set; }

        /// <summary>
        /// Livestock 144 Ending Inventory
        /// </summary>
        public string CAISLivestock144 { get; set; }

        /// <summary>
        /// Livestock 128 Ending Inventory
        /// </summary>
        public string CAISLivestock128 { get; set; }
        // slip 61: 60-79  Livestock other contines 8 sets of 2
        /// <summary>
        /// Livestock other
        /// </summary>
        public List<ICAISLivestockOther> LivestockOther { get; set; }
        // slip 61: 80-83  Acres Rented
        /// <summary>
        /// Acres Rented
        /// </summary>
        public int AcresRented { get; set; }

        ///////////////////
        // slip 62:
        /// <summary>
        /// Purchase Inputs
        /// </summary>
        public List<ICAISPurchaseInputs> PurchaseInputs { get { return _fcaisPurchaseInputs; } }
        // slip 62: 100-107  Deferred Income
        /// <summary>
        /// Deferred Income
        /// </summary>
        public List<ICAISDeferredIncome> DeferredIncome { get { return _fcaisDeferredIncome; } }
        // slip 62: 180-187  Accounts
        /// <summary>
        /// Accounts
        /// </summary>
        public List<ICAISAccounts> Accounts { get { return _fcaisAccounts; } }

        #endregion

        #region Constructor

        /// <summary>
        ///   Constructor
        /// </summary>
        public TSFDRecord()
        {
            // initiate a new T1044 PartnerInformation Lis
            Partners = new List<ISFDPartnerInformation>();


            // Five slots are allocated, but the NISAType accessors use only slots 0 to 3.
            _fnisAType = new char[5];

            AgriIncomeCommoditiesColl = new TAgriCommoditySummary();
            AgriExpensesCommoditiesColl = new TAgriCommoditySummary();

            // Crops is given a capacity of TcaisCropNumber but is never filled, so it starts
            // empty. The other CAIS lists are filled to their full count by the loops below.
            Crops = new List<ICAISCropInformation>(TcaisCropNumber);
            ContractNumbers = new List<ICAISContractNumbers>(TcaisContractNumbersNumber);
            Livestock = new List<ICAISLivestockInformation>(TcaisLivestockNumber);
            LivestockOther = new List<ICAISLivestockOther>(TcaisLivestockOtherNumber);
            _fcaisPurchaseInputs = new List<ICAISPurchaseInputs>(TcaisPurchaseInputsNumber);
            _fcaisDeferredIncome = new List<ICAISDeferredIncome>(TcaisDeferredIncomeNumber);
            _fcaisAccounts = new List<ICAISAccounts>(TcaisAccountsNumber);

            WebPageAddresses = new List<string>(TsfdWebPageAddressNumber);

            // Every record built by this constructor starts with RecordType set to TT4Slip.SIF.
            RecordType = TT4Slip.SIF;
            // Text fields start as empty strings rather than null, so the string getters return ""
            // until set.
            BusinessName = "";
            StreetAddress = "";
            PostalCode = "";
            PartnershipIDNumber = "";
            TaxShelterNumber = "";
            GSTNumberOrBusinessNumber = "";
            NISAContactFirstName = "";
            NISAContactLastName = "";
            NISAContactBusinessName = "";
            NISAContactAddress = "";
            NISAContactCity = "";
            NISAContactPostalCode = "";
            NISAContactPhone = "";
            NISAContactFax = "";
            NISAClientEveningAreaCode = "";
            NISAClientEveningPhone = "";
            NISAClientFaxAreaCode = "";
            NISAClientFaxNumber = "";
            AgriClientEveningAreaCode = "";
            AgriClientEveningPhone = "";
            AgriClientFaxAreaCode = "";
            AgriClientFaxNumber = "";
            AgriContactEveningAreaCode = "";
            AgriContactEveningPhone = "";
            AgriContactFaxAreaCode = "";
            AgriContactFaxNumber = "";
            CAISPinField1 = "";
            CAISPinField2 = "";
            CAISPinField3 = "";
            CAISPinField4 = "";
            CAISUnseeded = "";
            CAISSummerfallow = "";
            CAISPasture = "";
            CAISWasteland = "";
            CAISClientFax = "";
            CAISClientEveningPhone = "";
            CAISDistrictName = "";
            CAISDistrictNumber = "";
            CAISMeridian = "";
            CAISQuarter = "";
            CAISSpecifyOtherDocs = "";
            CAISLivestock104 = "";
            CAISLivestock123 = "";
            CAISLivestock145 = "";
            CAISLivestock105 = "";
            CAISLivestock106 = "";
            CAISLivestock125 = "";
            CAISLivestock124 = "";
            CAISLivestock141 = "";
            CAISLivestock142 = "";
            CAISLivestock113 = "";
            CAISLivestock108 = "";
            CAISLivestock109 = "";
            CAISLivestock143 = "";
            CAISLivestock144 = "";
            CAISLivestock128 = "";
            // The acre counts start at 0.
            AcresOwned = 0;
            AcresFarmed = 0;
            AcresRented = 0;

            // These loops pre-fill each list to its full count. This lets the index-based Get/Set
            // helpers index directly up to the count without the list throwing.
            for (int index = 0; index < TcaisContractNumbersNumber; index++)
            {
                ContractNumbers.Add(new TCAISContractNumbers());
            }
            for (int index = 0; index < TcaisLivestockNumber; index++)
            {
                Livestock.Add(new TCAISLivestockInformation());
            }
            for (int index = 0; index < TcaisLivestockOtherNumber; index++)
            {
                LivestockOther.Add(new TCAISLivestockOther());
            }
            for (int index = 0; index < TcaisPurchaseInputsNumber; index++)
            {
                _fcaisPurchaseInputs.Add(new TCAISPurchaseInputs());
            }
            for (int index = 0; index < TcaisDeferredIncomeNumber; index++)
            {
                _fcaisDeferredIncome.Add(new TCAISDeferredIncome());
            }
            for (int index = 0; index < TcaisAccountsNumber; index++)
            {
                _fcaisAccounts.Add(new TCAISAccounts());
            }
            NISAContactFirstName = "";
            NISAContactLastName = "";
            NISAContactBusinessName = "";
            NISAContactAddress = "";
            NISAContactCity = "";
            // The contact province starts as enum value 0, which is the index used by
            // NISAContactProvinceAsString.
            NISAContactProvince = 0;
            NISAContactPostalCode = "";
            // Is5013 and IsTL2 share one field. The two assignments below act on the same flag,
            // and whichever runs last decides its value.
            Is5013 = false;
            IsTL2 = false;
            IsT777 = false;
            IsT1164 = false;
            IsT1274 = false;
            IsT2121 = false;
            // The flag defaults to true, so free-form items are generated unless a caller turns it
            // off.
            GenerateFreeFormCollection = true;
            // The list is created here and exposed read-only through FreeFormColl. Callers share
            // this instance rather than receiving a copy.
            _fFreeFormColl = new List<IFreeFormCollectionItem>();

            // These assignments replace the summaries created near the top of the constructor. The
            // instances made here are the ones the record keeps.
            AgriIncomeCommoditiesColl = new TAgriCommoditySummary();
            AgriExpensesCommoditiesColl = new TAgriCommoditySummary();
        }
        #endregion // Constructor

        // helper fields for below Properties - not needed in CAIS
        private List<IFreeFormCollectionItem> _fFreeFormColl;

        // helper property - only indicates if we should generate a free form collection
        // This flag is typically true when GeneratingEFile, but false when GeneratingPDF
        // it is here because there are some EFile only items we don't want in the PDF
        /// <summary>
        /// Helper property - only indicates if we should generate a free form collection
        /// </summary>
        public bool GenerateFreeFormCollection
        {
            get { return _fGenerateFreeFormCollection; }
            set { _fGenerateFreeFormCollection = value; }
        }
        private bool _fGenerateFreeFormCollection;


        // helper fields for below Properties
        private bool _fIs5013;
        private bool _fisTl2;
        private bool _fisT777;
        private bool _fisT1164;
        private bool _fisT1274;
        private bool _fisT2121;

        #region Helper Properties

        #region Cast as char
        /// <summary>
        /// Setter for cast businesstype as char
        /// </summary>
        public char BusinessTypeAsChar { get { return BusinessType.ToString()[0]; } }
        #endregion

        #region Property Setter for main source of business  
        /// <summary>
        /// Main source of business
        /// </summary>
        public string SICasString { get { return SIC.ToString(); } }

        /// <summary>
        /// Sets the fiscal period start date
        /// </summary>
        public string FiscalPeriodStartAsString { get { return FiscalPeriodStart.ToString(); } }

        /// <summary>
        /// Sets the fiscal period end date
        /// </summary>
        public string FiscalPeriodEndAsString { get { return FiscalPeriodEnd.ToString(); } }

        #region Property Setter for Accounting Method
        /// <summary>
        /// Set accounting method to cast as char
        /// </summary>
        public char AccountingMethodAsChar { get { return AccountingMethod.ToString()[0]; } }
        #endregion

        #region Methods for Common SFD - Partners
        // a small amount of defensive coding
        // helper properties to access the old style TPartnerInformation.PartnersFirstName allocating more pieces if needed (to make sure expections are not thrown)
        /// <summary>
        /// This method is obsolete. Get Partner First name from the Partners list object.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public string GetPartnerFirstName(int index)
        {
            // Both the fixed partner limit and the actual list size are checked, because Partners
            // starts empty and is not pre-filled. A null name comes back as an empty string. A
            // negative index is not guarded.
            if (index >= TsfdPartnerNumber || index >= Partners.Count) return "";
            return Partners[index].FirstName ?? "";
        }
        /// <summary>
        /// This method is obsolete. Set Partner First name in the Partners list object.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="value"></param>
        [System.Obsolete("This method should not be used.  Access the Partners Collection directly and set values within it")]
        public void SetPartnerFirstName(int index, string value)
        {
        }
        /// <summary>
        /// This method is obsolete. Get Partner Last name from the Partners list object.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public string GetPartnerLastName(int index)
        {
            // This uses the same bounds and null handling as GetPartnerFirstName.
            if (index >= TsfdPartnerNumber || index >= Partners.Count) return "";
            return Partners[index].LastName ?? "";
        }
        /// <summary>
        /// This method is obsolete. Set Partner Last name in the Partners list object.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="value"></param>
        [System.Obsolete("This method should not be used.  Access the Partners Collection directly and set values within it")]
        public void SetPartnerLastName(int index, string value)
        {
        }
        /// <summary>
        /// This method is obsolete. Get Partner Percentage from the Partners list object.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public int GetPartnerPercentage(int index)
        {
            // Missing partners yield 0. Otherwise the stored percentage goes through
            // Convert.ToInt32, so the result is a whole number.
            if (index >= TsfdPartnerNumber || index >= Partners.Count) return 0;
            return Convert.ToInt32(Partners[index].Percentage);
        }
        /// <summary>
        /// This method is obsolete. Set Partner Percentage in the Partners list object.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="value"></param>
        [System.Obsolete("This method should not be used.  Access the Partners Collection directly and set values within it")]
        public void SetPartnerPercentage(int index, int value)
        {
        }
        /// <summary>
        /// This method is obsolete. Get Partner SIN from the Partners list object.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public string GetPartnerSIN(int index)
        {
            // This uses the same bounds and null handling as GetPartnerFirstName.
            if (index >= TsfdPartnerNumber || index >= Partners.Count) return "";
            return Partners[index].SIN ?? "";
        }
        /// <summary>
        /// This method is obsolete. Set Partner SIN in the Partners list object.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="value"></param>
        [System.Obsolete("This method should not be used.  Access the Partners Collection directly and set values within it")]
        public void SetPartnerSIN(int index, string value)
        {
        }
        #endregion

        #region Cast NISA Contact as Char and String Helpers       
        /// <summary>
        /// Cast NISAContactChanged for T12005 as Char
        /// </summary>
        public char NISAContactChangedAsChar { get { return NISAContactChanged.ToString()[0]; } }

        /// <summary>
        /// Casts NISAContactProvince as a string.
        /// </summary>
        public string NISAContactProvinceAsString { get { return T1ProvinceConst.ProvinceAbbreviations[(int)NISAContactProvince]; } }

        /// <summary>
        /// Cast NISAApplicationStastus form t12005 as Char
        /// </summary>
        public char NISAApplicationStatusAsChar { get { return NISAApplicationStatus.ToString()[0]; } }

        /// <summary>
        /// Cast NISASupportingDependants as Char
        /// </summary>
        public char NISASupportingDependantsAsChar { get { return NISASupportingDependants.ToString()[0]; } }
        #endregion

        #region Cast NISA Type

        /// <summary>
        /// NISA T12005 NISA Type
        /// </summary>
        public byte NISAType
        {
            get
            {
                // Before NISAType is first set, the buffer holds '\0' characters, which are not
                // '1', so the getter returns 0.
                byte ret = 0;
                // Only the low four bits of the value map to character slots 0 to 3. Slot 4 of the
                // five-slot buffer is never read or written here.
                for (int i = 0; i < 4; i++)
                    if (_fnisAType[i] == '1') ret |= (byte)(1 << i);
                return ret;
            }
            set
            {
                // Each of bits 0 to 3 is stored as '1' or '0' in slot i. For example, value 5
                // (binary 0101) stores '1','0','1','0' in slots 0 to 3 and reads back as 5. Bits
                // above bit 3 are dropped, so 0x15 reads back as 5.
                for (int i = 0; i < 4; i++)
                    _fnisAType[i] = (char)('0' + ((value & (1 << i)) > 0 ? 1 : 0));
            }
        }
        #endregion
        #region NISA Province Farmstead is Located

        // When slip 59 feild name is 048PROVINCEFARMSTEADLOCATEDC

        /// <summary>
        /// NISA Province farmstead as a string.
        /// </summary>
        public string NISAProvinceFarmsteadAsString { get { return T1ProvinceConst.ProvinceAbbreviations[(int)NISAProvinceFarmstead]; } }

        // When slip 59 feild name is 047UMPERIODFARMING
        /// <summary>
        /// NISA how many years farmed as a string
        /// </summary>
        public string NISAYearsFarmedasString { get { return NISAYearsFarmed.ToString(); } }

        /// <summary>
        /// On slip59 the feild name of 046BUSINESSTYPECODE is cast as a char
        /// </summary>
        public char NISABusinessTypeCodeAsChar { get { return NISABusinessTypeCode.ToString()[0]; } }
        // When slip 59 feild name is 045AARIFTYPE
        /// <summary>
        /// cast NISAAccruedAdjustedReference as Char
        /// </summary>
        public char NISAAccruedAdjustedReferenceAsChar { get { return NISAAccruedAdjustedReference.ToString()[0]; } }

        // When slip 59 feild name is 049CONTACTINDICATORCODE

        /// <summary>
        /// On the NISA slip the field name NISA Contact Person Indicator Code is cast as a char
        /// Converted using property NISAContactPersonIndicatorCode of class TSFDRecord
        /// </summary>
        public char NISAContactPersonIndicatorCodeAsChar { get { return NISAContactPersonIndicatorCode.ToString()[0]; } }
        #endregion
        #region NISA farming Operation

        /// <summary>
        /// On NISA slip 43 the feild name is "039FEEDERENTRY" 
        /// Converted using property NISAFarmingOperationFeeder of class TSFDRecord
        /// </summary>
        public char NISAFarmingOperationFeederAsChar { get { return NISAFarmingOperationFeeder.ToString()[0]; } }

        /// <summary>
        /// On NISA slip 43 the feild name is LANDRENTERENTRY
        /// Converted using property NISAFarmingOperationLanlord of class TSFDRecord
        /// </summary>
        public char NISAFarmingOperationLanlordAsChar { get { return NISAFarmingOperationLanlord.ToString()[0]; } }

        /// <summary>
        /// On NISA slip 43 the feild name is TENANTOPERATIONENTRY
        /// Converted using property NISAFarmingOperationTenant of class TSFDRecord
        /// </summary>
        public char NISAFarmingOperationTenantAsChar { get { return NISAFarmingOperationTenant.ToString()[0]; } }
        #endregion
        #region CAIS Has the farmer's yearly statement been done on an Accrual basis?

        /// <summary>
        /// CAIS farmer's yearly statement on Accrual Basis
        /// </summary>
        public char CAISAccrualAsChar { get { return CAISAccrual.ToString()[0]; } }

        /// <summary>
        /// CAIST12005 is CAISFarmingCombined As Char
        /// </summary>
        public char CAISFarmingCombinedAsChar { get { return CAISFarmingCombined.ToString()[0]; } }
        #endregion

        #region NISA Send Benefits Calc
        /// <summary>
        /// CAIST12005 is NISASendBenefitsCalc As Char
        /// </summary>
        public char NISASendBenefitsCalcAsChar { get { return NISASendBenefitsCalc.ToString()[0]; } }
        #endregion

        #region CAIST12005 slip 59 168 Production Capacity
        /// <summary>
        /// CAIST12005 is CAISSelectionBox As Char
        /// </summary>
        public char CAISSelectionBoxAsChar { get { return CAISSelectionBox.ToString()[0]; } }

        /// <summary>
        /// Cast CAISPublicServant As char 
        /// </summary>
        public char CAISPublicServantAsChar { get { return CAISPublicServant.ToString()[0]; } }

        /// <summary>
        /// Cast CAISModifiedAccrualDocs As char. Whether Modified accrual sheet and other documents are included in the mailing.
        /// </summary>
        public char CAISModifiedAccrualDocsAsChar { get { return CAISModifiedAccrualDocs.ToString()[0]; } }

        /// <summary>
        /// Cast CAISMultiYearDocs As char. Whether Multi Year sheet and other documents are included in the mailing.
        /// </summary>
        public char CAISMultiYearDocsAsChar { get { return CAISMultiYearDocs.ToString()[0]; } }

        #endregion

        #region CAIST12005 Slip 59 161

        /// <summary>
        /// CAIST12005 slip 59 161 Cast Receives adjustment worksheet As Char
        /// </summary>
        public char CAISReceivablesAdjustmentWorksheetAsChar { get { return CAISReceivablesAdjustmentWorksheet.ToString()[0]; } }

        // CAIST12005 slip 59 162
        /// <summary>
        /// CAIST12005 slip 59 162 Is CAISApplicationFor As Char
        /// </summary>
        public char CAISApplicationForAsChar { get { return CAISApplicationFor.ToString()[0]; } }

        // CAIST12005 slip 59 163
        /// <summary>
        /// CAISProductionCycle Is Char
        /// </summary>
        public char CAISProductionCycleAsChar { get { return CAISProductionCycle.ToString()[0]; } }

        // CAIST12005 slip 59 164
        /// <summary>
        /// CAISDistrictCountyNumber is Char
        /// </summary>
        public char CAISDistrictCountyNumberAsChar { get { return CAISDistrictCountyNumber.ToString()[0]; } }

        // CAIST12005 slip 59 165
        /// <summary>
        /// CAISOperationCombined is Char
        /// </summary>
        public char CAISOperationCombinedAsChar { get { return CAISOperationCombined.ToString()[0]; } }

        // CAIST12005 slip 59 166
        /// <summary>
        /// 7. Combined filling for farming operations this year 
        /// </summary>
        public byte CAISCombinedAsChar { get { return (byte)CAISCombined.ToString()[0]; } }
        #endregion

        #region CAIST12005 slip 59 168 Production Capacity
        /// <summary>
        /// CAIST12005 slip 59 168 Production Capacity as Char
        /// </summary>
        public char CAISProductiveCapacityAsChar { get { return CAISProductiveCapacity.ToString()[0]; } }
        #endregion

        #region CAIST12005 CAISLivestockInventoryNothing etc
        /// <summary>
        /// CAIST12005 Is CAISLivestockInventoryNothing as Char
        /// </summary>
        public char CAISLivestockInventoryNothingAsChar { get { return CAISLivestockInventoryNothing.ToString()[0]; } }

        /// <summary>
        ///  CAIST12005 CAISCropInsuranceNothing As Char
        /// </summary>
        public char CAISCropInsuranceNothingAsChar { get { return CAISCropInsuranceNothing.ToString()[0]; } }
        /// <summary>
        /// CAIST12005 CAISLivestockProductiveNothing As Char
        /// </summary>
        public char CAISLivestockProductiveNothingAsChar { get { return CAISLivestockProductiveNothing.ToString()[0]; } }

        /// <summary>
        /// CAIST12005 Is CAISPurchasedInputsNothing As Char
        /// </summary>
        public char CAISPurchasedInputsNothingAsChar { get { return CAISPurchasedInputsNothing.ToString()[0]; } }

        /// <summary>
        /// CAIS 173  Didn't have any deferred income to report As Char
        /// </summary>
        public char CAISDefferedIncomeNothingAsChar { get { return CAISDefferedIncomeNothing.ToString()[0]; } }

        /// <summary>
        /// CAISAccountsPayableNothing As Char
        /// </summary>
        public char CAISAccountsPayableNothingAsChar { get { return CAISAccountsPayableNothing.ToString()[0]; } }

        /// <summary>
        /// CAIS Slip#60 Field 175 CAISOtherDocs As Char
        /// </summary>
        public char CAISOtherDocsAsChar { get { return CAISOtherDocs.ToString()[0]; } }

        /// <summary>
        /// CAIS Slip#60 Field 176 CAISReceipts As Char
        /// </summary>
        public char CAISReceiptsAsChar { get { return CAISReceipts.ToString()[0]; } }

        /// <summary>
        /// CAIS Slip#60 Field 177 CAISPerishableCommodites As Char
        /// </summary>
        public char CAISPerishableCommoditesAsChar { get { return CAISPerishableCommodites.ToString()[0]; } }

        /// <summary>
        /// CAIST12005 Slip#60 Field178  Future production losses caused by disaster or heavy crop losses as Char
        /// </summary>
        public char CAISDisasterCropAsChar { get { return CAISDisasterCrop.ToString()[0]; } }

        // CAIS Slip#60 Field179  Future production losses caused by disaster or Livestock losses
        /// <summary>
        /// CAIST12005 Slip#60 Field179  Future production losses caused by disaster or Livestock losses
        /// </summary>
        public char CAISDisasterLivestockAsChar { get { return CAISDisasterLivestock.ToString()[0]; } }

        /// <summary>
        /// CAIST12005 slip#2 166 Legal location CAISRange as string
        /// </summary>
        public string CAISRangeasString { get { return CAISRange.ToString().PadLeft(2, '0'); } }
        #endregion

        #region CAISSECTION CAISTOWNSHIP as string
        /// <summary>
        /// CAIST12005 CAISSectionasString.
        /// </summary>
        public string CAISSectionasString { get { return CAISSection.ToString().PadLeft(2, '0'); } }

        /// <summary>
        /// CAIS CAISTownship.
        /// </summary>
        public string CAISTownshipasString { get { return CAISTownship.ToString().PadLeft(2, '0'); } }
        #endregion

        #region Contract Numbers
        /// <summary>
        /// Gets contract number for given index.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public string GetContractNumber(int index)
        {
            // Only the upper bound is checked. The list was pre-filled to
            // TcaisContractNumbersNumber, so an index from 0 to 14 is valid. A negative index
            // reaches the list indexer and throws ArgumentOutOfRangeException.
            if (index >= TcaisContractNumbersNumber) return "";
            return ContractNumbers[index].ContractNumber;
        }

        /// <summary>
        /// Sets contractnumber for given index.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="value"></param>
        public void SetContractNumber(int index, string value)
        {
            // An index at or above the count is ignored without raising an error, so the value is
            // lost. A negative index throws from the list indexer.
            if (index >= TcaisContractNumbersNumber) return;
            ContractNumbers[index].ContractNumber = value;
        }
        #endregion

        #region Livestock
        /// <summary>
        /// Gets the Livestock Code for given index.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public int GetLivestockCode(int index)
        {
            // Out-of-range indexes at or above TcaisLivestockNumber return 0, not an empty string.
            // This is because the code is an int.
            if (index >= TcaisLivestockNumber) return 0;
            return Convert.ToInt32(Livestock[index].LivestockCode);
        }

        /// <summary>
        /// Sets Livestock code for given index.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="value"></param>
        public void SetLivestockCode(int index, int value)
        {
            // This guard relies on the constructor having added exactly TcaisLivestockNumber
            // entries. The counts are public, non-readonly statics, so raising one after a record
            // is built lets this guard pass an index the list does not have.
            if (index >= TcaisLivestockNumber) return;
            Livestock[index].LivestockCode = value;
        }

        /// <summary>
        /// Gets Livestock Heads for given index.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public string GetHeads(int index)
        {
            if (index >= TcaisLivestockNumber) return "";
            return Livestock[index].Heads;
        }

        /// <summary>
        /// Sets Livestock code for given index.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="value"></param>
        public void SetHeads(int index, string value)
        {
            if (index >= TcaisLivestockNumber) return;
            Livestock[index].Heads = value;
        }

        /// <summary>
        /// Gets Livestock code for given index.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public string GetBirths(int index)
        {
            if (index >= TcaisLivestockNumber) return "";
            return Livestock[index].Births;
        }

        /// <summary>
        /// Sets Livestock code for given index.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="value"></param>
        public void SetBirths(int index, string value)
        {
            if (index >= TcaisLivestockNumber) return;
            Livestock[index].Births = value;
        }

        /// <summary>
        /// Gets Livestock Purchases for given index. 
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public string GetPurchases(int index)
        {
            if (index >= TcaisLivestockNumber) return "";
            return Livestock[index].Purchases;
        }

        /// <summary>
        /// Sets Livestock Purchases for given index.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="value"></param>
        public void SetPurchases(int index, string value)
        {
            if (index >= TcaisLivestockNumber) return;
            Livestock[index].Purchases = value;
        }

        /// <summary>
        /// Gets Livestock Heads Sold for given index.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public string GetHeadsSold(int index)
        {
            if (index >= TcaisLivestockNumber) return "";
            return Livestock[index].HeadsSold;
        }

        /// <summary>
        /// Sets Livestock Heads Sold for given index.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="value"></param>
        public void SetHeadsSold(int index, string value)
        {
            if (index >= TcaisLivestockNumber) return;
            Livestock[index].HeadsSold = value;
        }

        /// <summary>
        /// Gets Livestock Deaths for given index.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public string GetDeaths(int index)
        {
            if (index >= TcaisLivestockNumber) return "";
            return Livestock[index].Deaths;
        }

        /// <summary>
        /// Sets Livestock Deaths for given index.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="value"></param>
        public void SetDeaths(int index, string value)
        {
            if (index >= TcaisLivestockNumber) return;
            Livestock[index].Deaths = value;
        }

        /// <summary>
        /// Gets Livestock TransfersIn for given index.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public string GetTransfersIn(int index)
        {
            if (index >= TcaisLivestockNumber) return "";
            return Livestock[index].TransfersIn;
        }

        /// <summary>
        /// Sets Livestock TransfersIn for given index.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="value"></param>
        public void SetTransfersIn(int index, string value)
        {
            if (index >= TcaisLivestockNumber) return;
            Livestock[index].TransfersIn = value;
        }

        /// <summary>
        /// Gets Livestock TransfersOut for given index.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public string GetTransfersOut(int index)
        {
            if (index >= TcaisLivestockNumber) return "";
            return Livestock[index].TransfersOut;
        }

        /// <summary>
        /// Sets Livestock TransfersOut for given index.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="value"></param>
        public void SetTransfersOut(int index, string value)
        {
            if (index >= TcaisLivestockNumber) return;
            Livestock[index].TransfersOut = value;
        }

        /// <summary>
        /// Gets Livestock EndingInventory for given index.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public string GetLivestockEndingInventory(int index)
        {
            if (index >= TcaisLivestockNumber) return "";
            return Livestock[index].LivestockEndingInventory;
        }

        /// <summary>
        /// Sets Livestock EndingInventory for given index.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="value"></param>
        public void SetLivestockEndingInventory(int index, string value)
        {
            if (index >= TcaisLivestockNumber) return;
            Livestock[index].LivestockEndingInventory = value;
        }

        /// <summary>
        /// Gets Livestock MarketValue for given index.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public string GetLivestockMarketValue(int index)
        {
            if (index >= TcaisLivestockNumber) return "";
            return Livestock[index].LivestockMarketValue;
        }

        /// <summary>
        /// Sets Livestock MarketValue for given index.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="value"></param>
        public void SetLivestockMarketValue(int index, string value)
        {
            if (index >= TcaisLivestockNumber) return;
            Livestock[index].LivestockMarketValue = value;
        }
        #endregion

        #region LiveStock Other

        // LiveStock Other

        /// <summary>
        /// Gets Livestock Other Code for given index.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public string GetLivestockOtherCode(int index)
        {
            // Bounds are checked against TcaisLivestockOtherNumber (15), the count the constructor
            // pre-fills.
            if (index >= TcaisLivestockOtherNumber) return "";
            return LivestockOther[index].LivestockOtherCode;
        }

        /// <summary>
        /// Sets Livestock Other Code for given index.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="value"></param>
        public void SetLivestockOtherCode(int index, string value)
        {
            if (index >= TcaisLivestockOtherNumber) return;
            LivestockOther[index].LivestockOtherCode = value;
        }

        /// <summary>
        /// Gets Livestock Other Amount for given index.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public string GetLivestockOtherAmount(int index)
        {
            if (index >= TcaisLivestockOtherNumber) return "";
            return LivestockOther[index].LivestockOtherAmount;
        }

        /// <summary>
        /// Sets Livestock Other Amount for given index.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="value"></param>
        public void SetLivestockOtherAmount(int index, string value)
        {
            if (index >= TcaisLivestockOtherNumber) return;
            LivestockOther[index].LivestockOtherAmount = value;
        }
        #endregion

        #region slip 62 Purchase Inputs

        // Purchase Inputs
        // FIELD # Purchase Inputs Item 1
        /// <summary>
        /// Gets Purchase Inputs PurchaseStart for given index.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public string GetPurchaseStart(int index)
        {
            // Bounds are checked against TcaisPurchaseInputsNumber (8), the count the constructor
            // pre-fills.
            if (index >= TcaisPurchaseInputsNumber) return "";
            return _fcaisPurchaseInputs[index].PurchaseStart;
        }

        /// <summary>
        /// Sets Purchase Inputs PurchaseStart for given index.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="value"></param>
        public void SetPurchaseStart(int index, string value)
        {
            if (index >= TcaisPurchaseInputsNumber) return;
            _fcaisPurchaseInputs[index].PurchaseStart = value;
        }

        /// <summary>
        /// Gets Purchase Inputs PurchaseCode for given index.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public string GetPurchaseCode(int index)
        {
            if (index >= TcaisPurchaseInputsNumber) return "";
            return _fcaisPurchaseInputs[index].PurchaseCode;
        }

        /// <summary>
        /// Sets Purchase Inputs PurchaseCode for given index.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="value"></param>
        public void SetPurchaseCode(int index, string value)
        {
            if (index >= TcaisPurchaseInputsNumber) return;
            _fcaisPurchaseInputs[index].PurchaseCode = value;
        }

        /// <summary>
        /// Gets Purchase InputsPurchaseEnd for given index.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public string GetPurchaseEnd(int index)
        {
            if (index >= TcaisPurchaseInputsNumber) return "";
            return _fcaisPurchaseInputs[index].PurchaseEnd;
        }

        /// <summary>
        /// Sets Purchase InputsPurchaseEnd for given index.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="value"></param>
        public void SetPurchaseEnd(int index, string value)
        {
            if (index >= TcaisPurchaseInputsNumber) return;
            _fcaisPurchaseInputs[index].PurchaseEnd = value;
        }

        #endregion

        #region Deferred Income

        // Deferred Income

        /// <summary>
        /// Gets Defferred inputs DeferredStart for given index.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public string GetDeferredStart(int index)
        {
            // Bounds are checked against TcaisDeferredIncomeNumber (8), the count the constructor
            // pre-fills.
            if (index >= TcaisDeferredIncomeNumber) return "";
            return _fcaisDeferredIncome[index].DeferredStart;
        }

        /// <summary>
        /// Sets Defferred inputs DeferredStart for given index.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="value"></param>
        public void SetDeferredStart(int index, string value)
        {
            if (index >= TcaisDeferredIncomeNumber) return;
            _fcaisDeferredIncome[index].DeferredStart = value;
        }

        /// <summary>
        /// Gets Defferred inputs DeferredCode for given index.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public string GetDeferredCode(int index)
        {
            if (index >= TcaisDeferredIncomeNumber) return "";
            return _fcaisDeferredIncome[index].DeferredCode;
        }

        /// <summary>
        /// Sets Defferred inputs  DeferredCode for given index.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="value"></param>
        public void SetDeferredCode(int index, string value)
        {
            if (index >= TcaisDeferredIncomeNumber) return;
            _fcaisDeferredIncome[index].DeferredCode = value;
        }

        /// <summary>
        /// Gets Defferred inputs DeferredEnd for given index.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public string GetDeferredEnd(int index)
        {
            if (index >= TcaisDeferredIncomeNumber) return "";
            return _fcaisDeferredIncome[index].DeferredEnd;
        }

        /// <summary>
        /// Sets Defferred inputs DeferredEnd for given index.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="value"></param>
        public void SetDeferredEnd(int index, string value)
        {
            if (index >= TcaisDeferredIncomeNumber) return;
            _fcaisDeferredIncome[index].DeferredEnd = value;
        }

        #endregion

        #region Accounts

        // Accounts

        /// <summary>
        /// Gets Accounts AccountsStart for given index.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public string GetAccountsStart(int index)
        {
            // Bounds are checked against TcaisAccountsNumber (8), the count the constructor
            // pre-fills.
            if (index >= TcaisAccountsNumber) return "";
            return _fcaisAccounts[index].AccountsStart;
        }

        /// <summary>
        /// Sets Accounts AccountsStart for given index.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="value"></param>
        public void SetAccountsStart(int index, string value)
        {
            if (index >= TcaisAccountsNumber) return;
            _fcaisAccounts[index].AccountsStart = value;
        }

        /// <summary>
        /// Gets Accounts AccountsCode for given index.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public string GetAccountsCode(int index)
        {
            if (index >= TcaisAccountsNumber) return "";
            return _fcaisAccounts[index].AccountsCode;
        }

        /// <summary>
        /// Sets Accounts AccountsCode for given index.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="value"></param>
        public void SetAccountsCode(int index, string value)
        {
            if (index >= TcaisAccountsNumber) return;
            _fcaisAccounts[index].AccountsCode = value;
        }

        /// <summary>
        /// Gets Accounts AccountsEnd for given index.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public string GetAccountsEnd(int index)
        {
            if (index >= TcaisAccountsNumber) return "";
            return _fcaisAccounts[index].AccountsEnd;
        }

        /// <summary>
        /// Sets Accounts AccountsEnd for given index.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="value"></param>
        public void SetAccountsEnd(int index, string value)
        {
            if (index >= TcaisAccountsNumber) return;
            _fcaisAccounts[index].AccountsEnd = value;
        }

        #endregion

        /// <summary>
        /// FreeFormCollection
        /// </summary>
        public List<IFreeFormCollectionItem> FreeFormColl { get { return _fFreeFormColl; } }
        #endregion

        #region forms for Slip Type 5, 7 and 9
        // IsTL2, IsT777, IsT1164, IsT1274, IsT2121

        /// <summary>
        /// TL2F
        /// </summary>
        public bool Is5013
        {
            get
            {
                return _fIs5013;
            }
            set
            {
                _fIs5013 = value;
            }
        }

        /// <summary>
        /// is TL2F
        /// </summary>
        public bool IsTL2 
        { 
            get 
            { 
                return _fisTl2; 
            }
            set 
            { 
                _fisTl2 = value; 
            } 
        }
        /// <summary>
        /// Is T777
        /// </summary>
        public bool IsT777 
        {
            get 
            { 
                return _fisT777; 
            }
            set 
            { 
                _fisT777 = value;
            }
        }
        /// <summary>
        /// is T1164
        /// </summary>
        public bool IsT1164 
        { get { return _fisT1164; } 
            set { _fisT1164 = value; 
            } 
        }
        /// <summary>
        /// Is T1274
        /// </summary>
        public bool IsT1274 
        {
            get 
            { 
                return _fisT1274; 
            } 
            set 
            { 
                _fisT1274 = value; 
            } 
        }

        /// <summary>
        /// Is T2121
        /// </summary>
        public bool IsT2121 
        { 
            get 
            { 
                return _fisT2121; 
            } 
            set 
            { 
                _fisT2121 = value; 
            } 
        }

        #endregion
        #endregion

        #region Abstract Methods that need to be overridden 
        /// <summary>
        /// Verifies the specific type's correctness.
        /// </summary>
        /// <returns></returns>
        public override int CorrectLength()
        {
            // The expected length is always SFDRecordLength, whatever fields are filled.
            return SFDRecordLength;
        }

        /// <summary>
        /// Initializes a tslip.
        /// </summary>
        public override void InitRec()
        {
            // The length is set before base.InitRec runs, so it is already in place during the
            // base initialisation.
            RecordLength = SFDRecordLength;
            base.InitRec();
        }

        /// <summary>
        /// Reads a TEFileBaseRecord instance from a GPBinaryReader.
        /// </summary>
        /// <param name="reader"></param>
        public override void ReadFields(GPBinaryReader reader)
        {
            // No fields of this type are read beyond what the base record reads.
            base.ReadFields(reader);
        }


        /// <summary>
        /// Writes a TEFileBaseRecord instance to a GPBinaryWriter.
        /// </summary>
        /// <param name="writer"></param>
        public override void WriteFields(GPBinaryWriter writer)
        {
            // No fields of this type are written beyond what the base record writes.
            base.WriteFields(writer);
        }

        /// <summary>
        /// Add a free form number.
        /// </summary>
        /// <param name="lineNumber"></param>
        /// <param name="amount"></param>
        /// <param name="commodity"></param>
        public void AddFreeFormNumber(string lineNumber, decimal amount, bool commodity = false)
        {
            // Amounts are floored before formatting, so fractions always round toward negative
            // infinity, not toward zero. For example, 12.9 becomes 12 and -12.4 becomes -13. Any
            // amount in the range 0 to under 1 floors to 0 and is then dropped by the check below.
            amount = Math.Floor(amount);
            string strAmount = "";
            // don't need to send 0s
            if (amount != 0)
            {
                // A negative amount is written as '&' followed by its absolute value, with no
                // minus sign. For example, -13 becomes "&13" and -0.5 (floored to -1) becomes
                // "&1". Positive amounts are written as plain digits, so 12 becomes "12".
                if (amount < 0)
                    strAmount = string.Format("&{0}", ((-amount).ToString("F0")));
                else
                    strAmount = amount.ToString("F0");
                // An item is added on every call with a nonzero floored amount. A repeated line
                // number is not merged or checked, so it produces a second item. The list is
                // created in the constructor, so this never runs against a null collection.
                _fFreeFormColl.Add(new TFreeFormCollectionItem(lineNumber, strAmount, true));
            }
        }
        #endregion
    }
}
