using Intuit.Tax.Canada.T12011.Client;
using Intuit.Tax.Canada.T12011.Module;
using Intuit.Tax.Engine.File;
using Xunit;

namespace Tests.T12011
{
    // The provincial 428 as the calculation works it (CalcProvincialTax): a province's low-income reduction, ending
    // on T1 line 428 (T1[313]). (Ontario's bracket tax less credits is in CalculationTests.)
    public class ProvincialTaxTests
    {
        // A resident for the whole year with the given taxable (and net) income and CPP/EI credits.
        static T12011Client Resident(byte province, decimal income)
        {
            var file = (TGPFile)new T12011Module().CreateGPFile(false, false);
            var client = (T12011Client)file.GPClient;
            client.PreCalculate();
            client.T1.B[6] = province;
            client.T1[120] = client.T1[133] = income;
            client.T1Calc.B[1] = 1;
            client.T1Calc[3] = client.T1Calc[4] = T12011Client.TaxConstants.DaysInYear;
            client.Schedule1[101] = 2217.60m;
            client.Schedule1[103] = 786.76m;
            return client;
        }

        [Fact]
        public void NewBrunswickLowIncomeReductionFallsWithFamilyIncome()
        {
            var client = Resident(7, 17941m);
            T12011Client.CalcProvincialTax(client, null);
            // 545 less 3% of the family income above 14,941 (3,000), taken off the tax after credits.
            Assert.Equal(455m, client.NB428[70]);
            Assert.Equal(client.NB428[56] - 455m, client.T1[313]);
        }
    }
}
