// Stand-in for the host tax engine: ProFileTL.OEFILEOptions, only what the modules call.
namespace ProFileTL
{
    public enum OEFILEOptions
    {
        DOCUMENT_TO_CANADA = 0,
        OEFILE_Opt_PIN = 1,
        OEFILE_Opt_TaxPreparerType = 2,
        efileSerialNumber = 3,
        efileSoftwareID = 4,
        eoEFILETransTypeDCNSuffix = 5,
        eoTransmitterPassword = 6, ePassword = eoTransmitterPassword,
        OEFILE_Session_Number = 7,
        TaxYearProductCode = 8,
        eCCID = 9,
    }
}
