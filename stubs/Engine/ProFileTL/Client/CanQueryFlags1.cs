// Stand-in for the host tax engine: ProFileTL.Client.CanQueryFlags1, only what the modules call.
namespace ProFileTL.Client
{
    [System.Flags]
    public enum CanQueryFlags1
    {
        Can_Query_Client_Non_Resident_Information = 0x1,
        Can_Query_Client_Personal_License_Metering_Value = 0x2,
        Can_Query_Client_Personal_Tax_Information = 0x4,
        Can_Query_Consultant_Personal_Tax_Information = 0x8,
        Can_Query_Spouse_Non_Resident_Information = 0x10,
        // the names the 2012 module gives the same bits, in the order its CanQuery1 sets them as 2011's does
        SupportsNegativeAmounts = Can_Query_Consultant_Personal_Tax_Information,
        UsesSpouse = Can_Query_Client_Personal_License_Metering_Value,
        AllowNoSpouseSelection = Can_Query_Client_Personal_Tax_Information,
        SpouseSpecifyNeeded = Can_Query_Spouse_Non_Resident_Information,
        SpouseOptional = Can_Query_Client_Non_Resident_Information,
    }
}
