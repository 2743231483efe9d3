// Stand-in for the host tax engine: TReimbursement and TReimbursementType (the T777 auto allowance split
// by expense type), only what the modules call.
namespace Intuit.Tax.Canada.T1.Client
{
    /// <summary>Expense types in the order of the T777 auto expense fields.</summary>
    public enum TReimbursementType { rtFuel, rtMaintenance, rtLeasing, rtOther }

    public struct TReimbursement
    {
        public decimal Fuel;
        public decimal Maintenance;
        public decimal Leasing;
        public decimal Other;
    }
}
