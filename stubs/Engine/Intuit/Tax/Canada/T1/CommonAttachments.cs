// Stand-in for the host tax engine: Intuit.Tax.Canada.T1.CommonAttachments, only what the modules call.
// Shared T1 helpers: capital cost allowance classes and rates, pick lists, foreign income per country,
// address pieces.
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Intuit.Tax.Engine.Collections;
using Intuit.Tax.Engine.Misc;
using Intuit.Tax.ProfileSupport.Province;
using ProFileTL.FormSet;

namespace Intuit.Tax.Canada.T1
{
    public static partial class CommonAttachments
    {
        /// <summary>CCA classes and their declining-balance rates (percent) for 2011; 0 = straight-line class.</summary>
        private static readonly decimal[,] CCARates =
        {
            { 1m, 4m }, { 2m, 6m }, { 3m, 5m }, { 4m, 6m }, { 5m, 10m }, { 6m, 10m }, { 7m, 15m }, { 8m, 20m },
            { 9m, 25m }, { 10m, 30m }, { 10.1m, 30m }, { 11m, 35m }, { 12m, 100m }, { 13m, 0m }, { 14m, 0m },
            { 15m, 0m }, { 16m, 40m }, { 17m, 8m }, { 18m, 60m }, { 19m, 50m }, { 20m, 50m }, { 21m, 50m },
            { 22m, 50m }, { 23m, 100m }, { 24m, 100m }, { 25m, 100m }, { 26m, 5m }, { 27m, 50m }, { 28m, 30m },
            { 29m, 50m }, { 30m, 40m }, { 31m, 5m }, { 32m, 10m }, { 33m, 15m }, { 34m, 50m }, { 35m, 7m },
            { 36m, 0m }, { 37m, 15m }, { 38m, 30m }, { 39m, 25m }, { 40m, 30m }, { 41m, 25m }, { 42m, 12m },
            { 43m, 30m }, { 43.1m, 30m }, { 43.2m, 50m }, { 44m, 25m }, { 45m, 45m }, { 46m, 30m }, { 47m, 8m },
            { 48m, 15m }, { 49m, 8m }, { 50m, 55m }, { 51m, 6m }, { 52m, 100m },
        };

        /// <summary>Classes eligible for the investment tax credit (T2038).</summary>
        private static readonly decimal[] T2038Classes = { 8m, 10m, 29m, 39m, 43m, 43.1m, 43.2m, 53m };

        public static decimal GetT1CCARate(decimal ccaClass, ref bool found)
        {
            for (int i = 0; i < CCARates.GetLength(0); i++)
            {
                if (CCARates[i, 0] == ccaClass)
                {
                    found = true;
                    return CCARates[i, 1];
                }
            }
            found = false;
            return 0m;
        }

        public static decimal GetT12011CCARate(decimal ccaClass, ref bool found) => GetT1CCARate(ccaClass, ref found);

        /// <summary>
        /// The class pick list, less the excluded classes. For a vehicle (auto) list only classes 10 and 10.1
        /// are offered, each when allowed.
        /// </summary>
        public static TLineList BuildT12011CCAList(decimal[] exclude, ushort languageID, bool autoOnly, bool allowClass10, bool allowClass101)
        {
            var list = new TLineList { LanguageID = languageID };
            for (int i = 0; i < CCARates.GetLength(0); i++)
            {
                decimal ccaClass = CCARates[i, 0];
                if (exclude.Contains(ccaClass) || (autoOnly && ccaClass != 10m && ccaClass != 10.1m)
                    || (ccaClass == 10m && autoOnly && !allowClass10) || (ccaClass == 10.1m && autoOnly && !allowClass101))
                    continue;
                list.Add(ccaClass.ToString(CultureInfo.InvariantCulture));
            }
            return list;
        }

        /// <summary>The class pick list of the investment tax credit form; its table offers only the eligible classes.</summary>
        public static TLineList BuildT12007CCAT2038SList(decimal[] exclude, ushort languageID, bool eligibleOnly)
        {
            var list = new TLineList { LanguageID = languageID };
            for (int i = 0; i < CCARates.GetLength(0); i++)
            {
                decimal ccaClass = CCARates[i, 0];
                if (!exclude.Contains(ccaClass) && (!eligibleOnly || T2038Classes.Contains(ccaClass)))
                    list.Add(ccaClass.ToString(CultureInfo.InvariantCulture));
            }
            return list;
        }

        /// <summary>A pick list of T1 lines: the form set's description of each line, given by its string id
        /// (the module's FixedLines.msl...).</summary>
        public static TLineList BuildLineList(IGPFormSet formSet, int[] lines)
        {
            var list = new TLineList();
            foreach (int line in lines)
                list.Add(formSet.Strings[line]);
            return list;
        }

        /// <summary>
        /// Adds one slip's foreign amounts to its country's entry (made when new): income by kind (business,
        /// rental, employment, other, investment, subject to the overseas employment credit), then the tax on each.
        /// </summary>
        public static void AddCountry(ref TCountryList list, string country,
            decimal businessIncome, decimal rentalIncome, decimal employmentIncome, decimal otherIncome, decimal investmentIncome, decimal incomeSubjectOETC,
            decimal businessTax, decimal rentalTax, decimal employmentTax, decimal otherTax, decimal investmentTax, decimal taxSubjectOETC)
        {
            if (list == null)
                list = new TCountryList();
            int index = 0;
            if (!list.Find(country, ref index))
            {
                list.Add(new TCountryInformation { Country = country?.Trim() });
                index = list.Count - 1;
            }
            TCountryInformation c = list[index];
            c.BusinessIncome += businessIncome; c.RentalIncome += rentalIncome; c.EmploymentIncome += employmentIncome;
            c.OtherIncome += otherIncome; c.InvestmentIncome += investmentIncome; c.IncomeSubjectOETC += incomeSubjectOETC;
            c.BusinessTax += businessTax; c.RentalTax += rentalTax; c.EmploymentTax += employmentTax;
            c.OtherTax += otherTax; c.InvestmentTax += investmentTax; c.TaxSubjectOETC += taxSubjectOETC;
        }

        /// <summary>Takes a rural route ("RR 2", "R.R. #2", "Rural Route 2") out of the address line and returns it.</summary>
        public static string GetRRRoutefromPOBox(ref string address)
        {
            Match m = Regex.Match(address ?? string.Empty, @"\b(R\.?\s?R\.?|Rural\s+Route)\s*#?\s*(\d+)\b", RegexOptions.IgnoreCase);
            if (!m.Success)
                return string.Empty;
            address = Regex.Replace(address.Remove(m.Index, m.Length), @"\s{2,}", " ").Trim().Trim(',').Trim();
            return m.Groups[2].Value;
        }

        /// <summary>The two-letter code of a province given by code or English name; other text comes back as typed.</summary>
        public static string Post2001ProvinceToCode(string province)
        {
            string text = (province ?? string.Empty).Trim();
            string[] codes = T1ProvinceConst.T1Post2001ProvinceAbbreviations;
            int index = Array.FindIndex(codes, c => string.Equals(c, text, StringComparison.OrdinalIgnoreCase));
            if (index < 0 && Enum.TryParse(text.Replace(" ", "_"), true, out T1Province p) && !int.TryParse(text, out _))
                index = (int)p;
            return index > 0 ? codes[index] : text;
        }
    }
}
