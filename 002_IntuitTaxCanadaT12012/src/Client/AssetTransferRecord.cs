using System;

namespace Intuit.Tax.Canada.T12012.Client
{
    /// <summary>
    /// Holds paired T1 and TP1 amounts for one asset class transfer; DateAcquired is stored as a
    /// decimal.
    /// </summary>
    public struct AssetTransferRecord
    {
        public decimal T1Class;
        public decimal TP1Class;
        public decimal T1NormalAdditions;
        public decimal TP1NormalAdditions;
        public decimal T1ExemptAdditions;
        public decimal TP1ExemptAdditions;
        public decimal T1Dispositions;
        public decimal TP1Dispositions;
        public decimal T1CapitalCost;
        public decimal TP1CapitalCost;
        public decimal DateAcquired;

        /// <summary>
        /// Resets every field to zero.
        /// </summary>
        internal void Clear()
        {
            T1Class = new Decimal();
            TP1Class = new Decimal();
            T1NormalAdditions = new Decimal();
            TP1NormalAdditions = new Decimal();
            T1ExemptAdditions = new Decimal();
            TP1ExemptAdditions = new Decimal();
            T1Dispositions = new Decimal();
            TP1Dispositions = new Decimal();
            T1CapitalCost = new Decimal();
            TP1CapitalCost = new Decimal();
            DateAcquired = new Decimal();
        }
    }
}
