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
    }
}
