// Stand-in for the host tax engine: Intuit.Tax.ProfileSupport.Util.SetUtil, only what the modules call.
using System;

namespace Intuit.Tax.ProfileSupport.Util
{
    public static class SetUtil
    {
        /// <summary>True when the value is one of the set (Pascal "in").</summary>
        public static bool IsIn<T>(this T value, params T[] set) => Array.IndexOf(set, value) >= 0;
    }
}
