using System.Collections.Generic;
using Intuit.Tax.Engine.Collections;

namespace Intuit.Tax.Canada.T12012.Client
{
    /// <summary>
    /// Per-return counters of the slips: pension income, the countries of foreign income and each
    /// employer's profit-sharing plan amounts (T4 box 41), keyed by the employer's name.
    /// </summary>
    public class TCounter
    {
        public TCountryList CountryList = new TCountryList();
        public decimal PensionIncome;
        public Dictionary<string, EmployerEPSPInfo> EmployerList = new Dictionary<string, EmployerEPSPInfo>();

        public void Clear()
        {
            ((TTrackableList<TCountryInformation>)CountryList).Clear();
            PensionIncome = 0;
            EmployerList.Clear();
        }
    }

    /// <summary>
    /// One employer's employees profit sharing plan amounts, for its RC359.
    /// </summary>
    public struct EmployerEPSPInfo
    {
        public string Employer;
        public decimal Box41;

        public EmployerEPSPInfo(string employer, decimal box41)
        {
            Employer = employer;
            Box41 = box41;
        }
    }
}
