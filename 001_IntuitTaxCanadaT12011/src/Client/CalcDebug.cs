/*
 * Sets Debugging to condition on changed and, when unchanged isn't null, on unchanged as well;
 * changed must not be null.
 */
using System.Runtime.CompilerServices;
using Intuit.Tax.Engine.Client;

namespace Intuit.Tax.Canada.T12011.Client
{
    public static class CalcDebug
    {
        public static void SetDebug(
            T12011Client changed,
            T12011Client unchanged,
            bool condition)
        {
            changed.Debugging = condition;
            if (unchanged != null)
                unchanged.Debugging = condition;
        }
    }
}
