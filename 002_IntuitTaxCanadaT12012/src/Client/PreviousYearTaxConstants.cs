/*
 * Builds a fixed set of decimal constants in its constructor and nothing else, so an instance is
 * complete once created. It sets four federal education and textbook amounts and a transfer cap,
 * then gives each of twelve two-letter codes, BC through YT, its own TProvincialAmounts object
 * with four rates. TaxYearConstants keeps one instance of this class in a static field.
 */
using System;
using Intuit.Tax.Canada.T12011.Client;

namespace Intuit.Tax.Canada.T12012.Client
{
	[Serializable]
	internal class PreviousYearTaxConstants : TaxConstantsBase
	{
		public PreviousYearTaxConstants()
		{
			// The 400 full-time to 120 part-time split here is 30% part-time, and every provincial
			// pair below keeps that same ratio: 60 is 30% of 200, 198 of 660 and 147 of 490.
			FullTimeEducationAmount = 400.0m;
			PartTimeEducationAmount = 120.0m;
			// Textbook amounts follow the education amounts' pattern with 65 full-time and 20
			// part-time, but that pair is about 31% rather than 30%.
			FullTimeTextBookAmount = 65.0m;
			PartTimeTextBookAmount = 20.0m;
			// A single cap with no time split, unlike the four amounts above it.
			EducationAmountMaximumTransfer = 5000.0m;
            // Each code gets its own new TProvincialAmounts instance, so editing one object's
            // rates never changes another's, even where the values match. Ten of the twelve set
            // both textbook rates to zero.
            BCAmounts = new TProvincialAmounts()
            {
                EducationPartTimeRate = 60.0m,
                EducationFullTimeRate = 200.0m,
                TextBookPartTimeRate = 0.0m,
                TextBookFullTimeRate = 0.0m
            };
            // AB has the largest rates of all twelve codes, 660 full-time and 198 part-time.
            ABAmounts = new TProvincialAmounts()
            {
                EducationPartTimeRate = 198.0m,
                EducationFullTimeRate = 660.0m,
                TextBookPartTimeRate = 0.0m,
                TextBookFullTimeRate = 0.0m
            };
            SKAmounts = new TProvincialAmounts()
            {
                EducationPartTimeRate = 120.0m,
                EducationFullTimeRate = 400.0m,
                TextBookPartTimeRate = 0.0m,
                TextBookFullTimeRate = 0.0m
            };
            MBAmounts = new TProvincialAmounts()
            {
                EducationPartTimeRate = 120.0m,
                EducationFullTimeRate = 400.0m,
                TextBookPartTimeRate = 0.0m,
                TextBookFullTimeRate = 0.0m
            };
            ONAmounts = new TProvincialAmounts()
            {
                EducationPartTimeRate = 147.0m,
                EducationFullTimeRate = 490.0m,
                TextBookPartTimeRate = 0.0m,
                TextBookFullTimeRate = 0.0m
            };
            NBAmounts = new TProvincialAmounts()
            {
                EducationPartTimeRate = 120.0m,
                EducationFullTimeRate = 400.0m,
                TextBookPartTimeRate = 0.0m,
                TextBookFullTimeRate = 0.0m
            };
            NSAmounts = new TProvincialAmounts()
            {
                EducationPartTimeRate = 60.0m,
                EducationFullTimeRate = 200.0m,
                TextBookPartTimeRate = 0.0m,
                TextBookFullTimeRate = 0.0m
            };
            PEAmounts = new TProvincialAmounts()
            {
                EducationPartTimeRate = 120.0m,
                EducationFullTimeRate = 400.0m,
                TextBookPartTimeRate = 0.0m,
                TextBookFullTimeRate = 0.0m
            };
            NFAmounts = new TProvincialAmounts()
            {
                EducationPartTimeRate = 60.0m,
                EducationFullTimeRate = 200.0m,
                TextBookPartTimeRate = 0.0m,
                TextBookFullTimeRate = 0.0m
            };
            NTAmounts = new TProvincialAmounts()
            {
                EducationPartTimeRate = 120.0m,
                EducationFullTimeRate = 400.0m,
                TextBookPartTimeRate = 0.0m,
                TextBookFullTimeRate = 0.0m
            };
            // NU and YT are the only codes with non-zero textbook rates, and these equal the
            // federal FullTimeTextBookAmount of 65 and PartTimeTextBookAmount of 20.
            NUAmounts = new TProvincialAmounts()
            {
                EducationPartTimeRate = 120.0m,
                EducationFullTimeRate = 400.0m,
                TextBookPartTimeRate = 20.0m,
                TextBookFullTimeRate = 65.0m
            };
            YTAmounts = new TProvincialAmounts()
            {
                EducationPartTimeRate = 120.0m,
                EducationFullTimeRate = 400.0m,
                TextBookPartTimeRate = 20.0m,
                TextBookFullTimeRate = 65.0m
            };
		}
	}
}
