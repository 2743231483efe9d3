/*
 * Holds one six-digit SIC entry (its TSICGroup plus code, resource code and category code), all
 * set by the constructor and read-only from outside because each setter is private.
 */
using Intuit.Tax.Canada.T1;

namespace Intuit.Tax.Canada.T12012.Client
{
    public class TSixDigitSICItem
    {
        public TSICGroup Group
        {
            get;
            private set;
        }

        public int Code
        {
            get;
            private set;
        }

        public int ResourceCode
        {
            get;
            private set;
        }

        public int CategoryCode
        {
            get;
            private set;
        }

        public TSixDigitSICItem(TSICGroup group, int code, int resourceCode, int categoryCode)
        {
            this.Group = group;
            this.Code = code;
            this.ResourceCode = resourceCode;
            this.CategoryCode = categoryCode;
        }
    }
}
