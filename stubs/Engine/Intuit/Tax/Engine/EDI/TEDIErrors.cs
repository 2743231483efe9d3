// Stand-in for the host tax engine: Intuit.Tax.Engine.EDI.TEDIErrors, the EDI error codes a client's e-file audit
// found, one slot per error (0 = none); only what the modules call.
using System;

namespace Intuit.Tax.Engine.EDI
{
    public class TEDIErrors
    {
        /// <summary>Slots for the error codes of one return.</summary>
        public const int MaxErrors = 100;

        public int[] List { get; } = new int[MaxErrors];

        public void Clear()
        {
            Array.Clear(List, 0, List.Length);
        }
    }
}
