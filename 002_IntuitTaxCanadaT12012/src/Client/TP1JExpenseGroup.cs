namespace Intuit.Tax.Canada.T12012.Client
{
    /// <summary>
    /// A run of consecutive months of Quebec schedule J with the same monthly expense.
    /// </summary>
    public class TP1JExpenseGroup
    {
        public decimal Expense;
        public decimal Months;
    }
}
