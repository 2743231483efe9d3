/*
 * Holds one shared instance for each year variant, built once when the class initializes. The
 * fields are public and not readonly.
 */
using System;

namespace Intuit.Tax.Canada.T12012.Client
{
	[Serializable]
	public static class TaxYearConstants
	{
		public static TaxConstantsBase CurrentYearTaxConstants = new CurrentYearTaxConstants();

		public static TaxConstantsBase NextYearTaxConstants = new NextYearTaxConstants();

		public static TaxConstantsBase PreviousYearTaxConstants = new PreviousYearTaxConstants();
	}
}
