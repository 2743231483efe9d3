// Stand-in for the host tax engine: ProFileTL.EFILE.ISFDRecord, one business, farming, fishing or rental statement record of a T1 e-file;
// only the members the modules call.
using System.Collections.Generic;
using Intuit.Tax.ProfileSupport.Misc;

namespace ProFileTL.EFILE
{
    public interface ISFDRecord
    {
        byte AccountingMethod { get; }
        char AccountingMethodAsChar { get; }
        List<ICAISAccounts> Accounts { get; }
        string AgriClientEveningAreaCode { get; }
        string AgriClientEveningPhone { get; }
        string AgriClientFaxAreaCode { get; }
        string AgriClientFaxNumber { get; }
        string AgriContactEveningAreaCode { get; }
        string AgriContactEveningPhone { get; }
        string AgriContactFaxAreaCode { get; }
        string AgriContactFaxNumber { get; }
        IAgriCommoditySummary AgriExpensesCommoditiesColl { get; }
        IAgriCommoditySummary AgriIncomeCommoditiesColl { get; }
        string BusinessName { get; }
        byte BusinessType { get; }
        char BusinessTypeAsChar { get; }
        byte CAISAddRemove1 { get; }
        byte CAISAddRemove2 { get; }
        byte CAISAddRemove3 { get; }
        byte CAISAddRemove4 { get; }
        byte CAISDisasterCrop { get; }
        char CAISDisasterCropAsChar { get; }
        byte CAISDisasterLivestock { get; }
        byte CAISDistrictCountyNumber { get; }
        char CAISDistrictCountyNumberAsChar { get; }
        string CAISDistrictName { get; }
        string CAISDistrictNumber { get; }
        string CAISLivestock104 { get; }
        string CAISLivestock105 { get; }
        string CAISLivestock106 { get; }
        string CAISLivestock108 { get; }
        string CAISLivestock109 { get; }
        string CAISLivestock113 { get; }
        string CAISLivestock123 { get; }
        string CAISLivestock124 { get; }
        string CAISLivestock125 { get; }
        string CAISLivestock141 { get; }
        string CAISLivestock142 { get; }
        string CAISLivestock143 { get; }
        string CAISLivestock144 { get; }
        string CAISLivestock145 { get; }
        string CAISMeridian { get; }
        byte CAISOperationCombined { get; }
        string CAISPasture { get; }
        string CAISPinField1 { get; }
        string CAISPinField2 { get; }
        string CAISPinField3 { get; }
        string CAISPinField4 { get; }
        byte CAISProductionCycle { get; }
        char CAISProductionCycleAsChar { get; }
        byte CAISPublicServant { get; }
        char CAISPublicServantAsChar { get; }
        string CAISQuarter { get; }
        int CAISRange { get; }
        string CAISRangeasString { get; }
        byte CAISReceipts { get; }
        char CAISReceivablesAdjustmentWorksheetAsChar { get; }
        int CAISSection { get; }
        string CAISSectionasString { get; }
        byte CAISSelectionBox { get; }
        string CAISSpecifyOtherDocs { get; }
        string CAISSummerfallow { get; }
        int CAISTownship { get; }
        string CAISTownshipasString { get; }
        string CAISUnseeded { get; }
        string CAISWasteland { get; }
        List<ICAISContractNumbers> ContractNumbers { get; }
        List<ICAISCropInformation> Crops { get; }
        List<ICAISDeferredIncome> DeferredIncome { get; }
        byte FinalYearOfBusiness { get; }
        TDateTime FiscalPeriodEnd { get; }
        TDateTime FiscalPeriodStart { get; }
        List<IFreeFormCollectionItem> FreeFormColl { get; }
        string GSTNumberOrBusinessNumber { get; }
        string GetPartnerFirstName(int index);
        string GetPartnerLastName(int index);
        int GetPartnerPercentage(int index);
        string GetPartnerSIN(int index);
        bool Is5013 { get; }
        bool IsT1164 { get; }
        bool IsT1274 { get; }
        List<ICAISLivestockInformation> Livestock { get; }
        List<ICAISLivestockOther> LivestockOther { get; }
        char NISABusinessTypeCodeAsChar { get; }
        string NISAContactAddress { get; }
        string NISAContactBusinessName { get; }
        string NISAContactCity { get; }
        string NISAContactFirstName { get; }
        string NISAContactLastName { get; }
        byte NISAContactPersonIndicatorCode { get; }
        char NISAContactPersonIndicatorCodeAsChar { get; }
        string NISAContactPostalCode { get; }
        string NISAContactProvinceAsString { get; }
        byte NISAFarmingOperationFeeder { get; }
        byte NISAFarmingOperationLanlord { get; }
        byte NISAFarmingOperationTenant { get; }
        string NISAPIN { get; }
        string NISAProvinceFarmsteadAsString { get; }
        byte NISASendBenefitsCalc { get; }
        char NISASendBenefitsCalcAsChar { get; }
        string NISAYearsFarmedasString { get; }
        List<ISFDPartnerInformation> Partners { get; }
        string PartnershipIDNumber { get; }
        decimal PercentShareOfBusiness { get; }
        string PostalCode { get; }
        List<ICAISPurchaseInputs> PurchaseInputs { get; }
        int SIC { get; }
        string SICasString { get; }
        string SIN { get; }
        string StreetAddress { get; }
        string TaxShelterNumber { get; }
    }
}
