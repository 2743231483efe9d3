/*
 * Holds CCA claim records and a sorted collection of them. Each record carries a class number,
 * carryforward and used amounts, a column and an added flag. Records compare by the rate looked up
 * for their class, then by class number, while the collection keys and orders them by class number
 * alone.
 */
using Intuit.Tax.Canada.T1;
using Intuit.Tax.Engine.Collections;
using System;

namespace Intuit.Tax.Canada.T12011.Client
{
    public class TT2038ClaimRecord : IGPComparable<TT2038ClaimRecord>, IComparable<TT2038ClaimRecord>
    {
        public decimal CCAClass { get; set; }
        public decimal[] Carryforwards { get; set; }
        public decimal[] Used { get; set; }
        public int Column { get; set; }
        public bool Added { get; set; }

        public TT2038ClaimRecord(decimal ccaClass, decimal[] carryforwards, decimal[] used, int column, bool added)
        {
            CCAClass = ccaClass;
            Carryforwards = carryforwards;
            Used = used;
            Column = column;
            Added = added;
        }

        /// <summary>
        /// Starts with 14 zeroed carryforward slots and 5 zeroed used slots, with Added false.
        /// </summary>
        public TT2038ClaimRecord(decimal ccaClass, int column)
        {
            CCAClass = ccaClass;
            Carryforwards = new decimal[14];
            Column = column;
            Used = new decimal[5];
            Added = false;
        }

        /// <summary>
        /// Lower rate sorts first. For example, a rate of 0.2 against 0.3 returns -1, and equal
        /// rates fall back to class, so class 8 comes before class 10. Both lookups share one found
        /// flag, which is never read here.
        /// </summary>
        public int CompareTo(TT2038ClaimRecord other)
        {
            decimal thisClass = this.CCAClass;

            decimal otherClass = other.CCAClass;

            //Get the relevant CCA rates
            bool found = false;
            decimal thisRate = CommonAttachments.GetT1CCARate(thisClass, ref found);
            decimal otherRate = CommonAttachments.GetT1CCARate(otherClass, ref found);

            //Return the required return value based on rate, then Class
            if (thisRate > otherRate)
                return +1;
            else if (thisRate < otherRate)
                return -1;
            else if (thisClass > otherClass)
                return +1;
            else if (thisClass < otherClass)
                return -1;
            return 0;
        }

        /// <summary>
        /// The record serves as its own key.
        /// </summary>
        public TT2038ClaimRecord GetKey()
        {
            return this;
        }
    }

    public class TT2038ClaimCollection : TSortedCollection<TT2038ClaimRecord, Decimal>
    {
        private static int Compare(decimal Item1, decimal Item2)
        {
            return Item1.CompareTo(Item2);
        }
        /// <summary>
        /// The key is CCAClass, compared with decimal.CompareTo, so this collection orders by class
        /// number rather than by rate.
        /// </summary>
        public TT2038ClaimCollection()
            : base(ProFileTL.Collection.DuplicateMode.KeepLast, new CollectionItemKey<TT2038ClaimRecord, decimal>(item => item.CCAClass), new CollectionComparator<decimal>(Compare))
        {
        }
    }
}
