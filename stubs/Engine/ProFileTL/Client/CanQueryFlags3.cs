// Stand-in for the host tax engine: ProFileTL.Client.CanQueryFlags3, only what the modules call.
namespace ProFileTL.Client
{
    [System.Flags]
    public enum CanQueryFlags3
    {
        Can_Query_Calculation_Server_Version = 0x1,
        can_query_Consultant_UFile_Information = 0x2,
        can_query_Electronic_Signature_Attached = 0x4,
        can_query_Process_Image_Number = 0x8,
        can_query_QC_EDI_Confirmation_No = 0x10,
        can_query_QC_EDI_Transmission_Id = 0x20,
        can_query_QC_EDI_Validated = 0x40,
        can_query_TD1 = 0x80,
        can_query_UFile = 0x100,
    }
}
