// Stand-in for the host tax engine: Intuit.Tax.Engine.Collections TCountryList, TCountryInformation and
// TTrackableList, only what the modules call. Foreign income and tax totals per country.
using System;
using System.Collections.Generic;

namespace Intuit.Tax.Engine.Collections
{
    public class TTrackableList<T> : List<T>
    {
    }

    public partial class TCountryInformation
    {
        public string Country;
        public decimal BusinessIncome, RentalIncome, EmploymentIncome, OtherIncome, InvestmentIncome, IncomeSubjectOETC;
        public decimal BusinessTax, RentalTax, EmploymentTax, OtherTax, InvestmentTax, TaxSubjectOETC;
    }

    /// <summary>One entry per country (name compared without case).</summary>
    public partial class TCountryList : TTrackableList<TCountryInformation>
    {
        public bool Find(string country, ref int index)
        {
            index = FindIndex(c => string.Equals(c.Country?.Trim(), country?.Trim(), StringComparison.CurrentCultureIgnoreCase));
            return index >= 0;
        }

        public void FreeAt(int index) => RemoveAt(index);
    }
}
