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
        // the names the 2012 module gives the same bits, in the order its CanQuery3 sets them as 2011's does
        SupportsMinimumWages = Can_Query_Calculation_Server_Version,
        SupportsMaximumWages = can_query_TD1,
        HdrEditing = can_query_UFile,
        SupportsDiscounted = can_query_Consultant_UFile_Information,
        SupportsScheduleL = can_query_Process_Image_Number,
        SupportsSpecifyLastYearFile = can_query_QC_EDI_Confirmation_No,
        SupportsAutomaticOutputGeneration = can_query_QC_EDI_Transmission_Id,
    }
}
