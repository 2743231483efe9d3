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
    }
}
