// Stand-in for the host tax engine: ProFileTL.Client.CanQueryFlags2, only what the modules call.
namespace ProFileTL.Client
{
    [System.Flags]
    public enum CanQueryFlags2
    {
        can_query_Advisor_Alert = 0x1,
        can_query_Interest_Penalty_Group = 0x2,
        can_query_QC_Don_Un_Aid_Dev_Claim_Cons = 0x4,
        can_query_QC_Don_Un_Aid_Dev_Claim_Prep = 0x8,
        can_query_eFileSubscription_Status = 0x10,
        // the names the 2012 module gives the same bits, in the order its CanQuery2 sets them as 2011's does
        TaxpayerChangeResidencyDateCompleteSupported = can_query_eFileSubscription_Status,
        BilingualFormOptionCapable = can_query_Advisor_Alert,
        SpouseSignatureDateEditing = can_query_Interest_Penalty_Group,
        SupportsFilingType = can_query_QC_Don_Un_Aid_Dev_Claim_Cons,
        SupportsNET10 = can_query_QC_Don_Un_Aid_Dev_Claim_Prep,
    }
}
