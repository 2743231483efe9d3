// Stand-in for the host tax engine: Intuit.Tax.Engine.Client.TaxConstants, the base of a module's figures for one
// tax year (the module's class holds the figures; the host only passes them on as ITaxConstants).
using System;

namespace Intuit.Tax.Engine.Client
{
    [Serializable]
    public abstract class TaxConstants : ProFileTL.Client.ITaxConstants
    {
    }
}
