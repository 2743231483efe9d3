using Intuit.Tax.Canada.T12011.Client;
using Intuit.Tax.ProfileSupport.Misc;
using Intuit.Tax.ProfileSupport.Province;
using Xunit;

namespace Tests.T12011
{
    // The sales tax rates the CCA class 10.1 limit and the auto amounts rest on (GetGSTRate, GetPSTRate,
    // GetCombinedTaxRate): a rate changed during a year applies from its date of change.
    public class SalesTaxTests
    {
        [Fact]
        public void QuebecSalesTaxCompoundsAndRoseOnJanuaryFirst2011()
        {
            TDateTime before = new TDateTime(2010, 12, 31), after = new TDateTime(2011, 6, 1);
            Assert.Equal(12.875m, T12011Client.GetCombinedTaxRate(T1Province.QC,
                T12011Client.GetGSTRate(T1Province.QC, before), T12011Client.GetPSTRate(T1Province.QC, before)));
            Assert.Equal(13.925m, T12011Client.GetCombinedTaxRate(T1Province.QC,
                T12011Client.GetGSTRate(T1Province.QC, after), T12011Client.GetPSTRate(T1Province.QC, after)));
        }

        [Fact]
        public void OntarioHarmonizedFromJuly2010()
        {
            Assert.Equal(5m, T12011Client.GetGSTRate(T1Province.ON, new TDateTime(2010, 6, 30)));
            Assert.Equal(13m, T12011Client.GetGSTRate(T1Province.ON, new TDateTime(2011, 12, 31)));
        }
    }
}
