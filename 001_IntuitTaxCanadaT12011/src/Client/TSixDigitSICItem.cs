/*
 * Holds one six-digit SIC entry as a group plus three integer codes, fixed by the constructor
 * because every setter is private.
 */
using System;
using Intuit.Tax.Canada.T1;

namespace Intuit.Tax.Canada.T12011.Client
{
    public class TSixDigitSICItem
    {
        public TSICGroup Group { get; private set; }
        public Int32 Code { get; private set; }
        public Int32 ResourceCode { get; private set; }
        public Int32 CategoryCode { get; private set; }
        /// <summary>
        /// Copies the arguments as given without checks, so a null group or zero or negative codes
        /// are kept unchanged.
        /// </summary>
        public TSixDigitSICItem(TSICGroup group, Int32 code, Int32 resourceCode, Int32 categoryCode)
        {
            this.Group = group;
            this.Code = code;
            this.ResourceCode = resourceCode;
            this.CategoryCode = categoryCode;
        }
    }
}
