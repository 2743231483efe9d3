// The module's field codes: the indexes, in the module's groups, of the fields the carry-forward of the other
// vendor's 2011 return writes (numbering as 001's same carry-forward writes them).
namespace Intuit.Tax.Canada.T12012.Module
{
    public static class T1163
    {
        public const int NLProvince = 10; // B
        public const int NLFarmOnly = 30; // B
        public const int NLPeriodUnfarmedYr = 1; // R
        public const int NLRange = 2; // R
        public const int NLSection = 4; // R
        public const int NLTown = 5; // R
        public const int NLMeridian = 6; // R
        public const int CRReceivedExp = 7; // R
        public const int IIPVignesExp = 20; // R
        public const int OrigUARCOSTOff = 25; // R
        public const int OrigUARCOSTOther = 26; // R
        public const int NLIDNo = 13; // S
        public const int NLQtr = 15; // S
        public const int NLMerid = 16; // S
        public const int NLLegalLand = 20; // S
    }
    public static class T1164
    {
        public const int QStubYr = 1; // B
        public const int QMethod = 2; // B
        public const int QBusPartnership = 3; // B
        public const int QFinalReturn = 5; // B
        public const int QVendor = 6; // B
        public const int QSalesAdj = 7; // B
        public const int QCashoutAgriAdjNumber = 8; // B
        public const int StartDate = 1; // R
        public const int EndDate = 2; // R
        public const int OrigUARCOSTOff = 3; // R
        public const int OrigUARCOSTOther = 4; // R
        public const int QBusiness = 1; // S
        public const int QBusAccounting = 2; // S
        public const int QBusinessAddr = 3; // S
        public const int QBusPostalCode = 23; // S
        public const int QNAICS = 24; // S
        public const int QBusinessAddr2 = 29; // S
        public const int QBusinessAddr3 = 30; // S
    }
    public static class T1164Client
    {
        public const int QBPTotalClaimOther = 83; // R
        public const int QBPTotalClaimOfficer = 84; // R
    }
    public static class T1Student
    {
        public static class E
        {
            public const int Year4Amount = 10; // R
            public const int Year3Amount = 14; // R
            public const int Year2Amount = 18; // R
            public const int Year1Amount = 22; // R
            public const int InterestCurrent = 26; // R
        }
    }
    public static class T776
    {
        public static class E
        {
            public const int ZeroWhenNetZero = 3; // B
        }
    }
    public static class t1163
    {
        public const int I_PARTCHILD = 3; // B
        public const int I_PROV = 10; // B
        public const int I_PARTCODE = 30; // B
        public const int I_COUNT = 1; // R
        public const int I_IDNO = 13; // S
    }
    public static class t1163p801
    {
        public const int I_PART = 1; // B
        public const int I_ACCRUAL_METHOD = 2; // B
        public const int I_PARTNERSHIP = 3; // B
        public const int INDICATOR_4 = 5; // B
        public const int I_PART_IN_FEED = 6; // B
        public const int I_LANDLORD = 7; // B
        public const int I_LANDLORD_TENANT = 8; // B
        public const int I_TRANS1 = 1; // R
        public const int I_TRANS2 = 2; // R
        public const int I_ADJUST2 = 83; // R
        public const int I_ADJUST1 = 84; // R
        public const int I_PART_NAME = 0; // S
        public const int I_FARM_NAME = 1; // S
        public const int I_FARM_BUS_NO = 2; // S
        public const int I_FARM_STRT = 3; // S
        public const int I_PART_BUS_NO = 4; // S
        public const int I_FARM_ZIP = 23; // S
        public const int I_INDCODE = 24; // S
        public const int I_FARM_CITY = 29; // S
        public const int I_FARM_STATE = 30; // S
    }
    public static class t2124
    {
        public const int I_ADJ_DEDUCT = 6; // R
        public const int I_NO_EMPT = 7; // R
        public const int I_AREA = 25; // R
        public const int I_AREA_TARIF = 26; // R
        public const int I_CFF = 37; // R
        public const int I_SIN = 2; // S
    }
    public static class t2125
    {
        public const int INDICATOR1 = 1; // B
        public const int INDICATOR2 = 2; // B
        public const int BEGIN_DATE = 1; // R
        public const int END_DATE = 2; // R
        public const int IND_EXP_DISPROPORTIONATE = 13; // R
        public const int NAME = 3; // S
        public const int COMMISION_BUSINESS_NAME = 4; // S
        public const int ADDRESS_LINE1 = 5; // S
        public const int BUSINESS_NO = 6; // S
        public const int ADDRESS_LINE2 = 7; // S
        public const int POSTAL_CODE = 8; // S
        public const int PARTNERSHIP_NO = 9; // S
        public const int ADDRESS_LINE4 = 10; // S
        public const int TAX_ID = 11; // S
        public const int BUSINESS_ID = 12; // S
    }
    public static class t80
    {
        public const int I_120 = 8; // R
        public const int I_140 = 9; // R
        public const int I_160 = 10; // R
        public const int INDICATOR_22 = 11; // R
        public const int I_SHELTER_ID = 13; // S
        public const int I_OUT_POC_NAME_REIMBURSE_CODE3 = 18; // S
        public const int I_170 = 21; // S
        public const int I_180 = 22; // S
        public const int I_BUSNAME = 23; // S
        public const int I_190 = 24; // S
    }
    public static class t80client
    {
        public const int I_NET_INCOME_COLLECTIVE = 21; // R
    }
    public static class t1165
    {
        public const int I_RESTRICTEDFAMILYFARM = 0; // B
    }
}
