/*
 * Holds two shared tax-constant instances, current year and next year, both typed as
 * TaxConstantsBase.
 */
using System;

namespace Intuit.Tax.Canada.T12011.Client
{
    [Serializable]
    public static class TaxYearConstants
    {
        public static TaxConstantsBase CurrentYearTaxConstants = new CurrentYearTaxConstants();
        public static TaxConstantsBase NextYearTaxConstants = new NextYearTaxConstants();
    }
}
