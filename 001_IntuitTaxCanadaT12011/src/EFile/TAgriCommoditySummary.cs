/*
 * Holds one summary line and a growing list of commodity lines, each amount floored to whole units
 * and stored as text: zero becomes an empty string and a negative gets a leading ampersand.
 * CommodityLines stays null until the first AddCommodityLineItem call creates it.
 */
using System;
using System.Collections.Generic;
using ProFileTL.EFILE;

namespace Intuit.Tax.Canada.T12011.EFile
{
    public class TAgriCommoditySummary : IAgriCommoditySummary
    {
        public string SummaryLineNumber { get; set; }
        public string SummaryAmount { get; set; }
        public List<IFreeFormCollectionItem> CommodityLines { get; private set; }

        public void AddSummaryDetails(string lineNumber, decimal amount)
        {
            SummaryAmount = FormatCurrencyAmount(amount);
            SummaryLineNumber = lineNumber;
        }

        public void AddCommodityLineItem(string lineNumber, decimal amount)
        {
            var formattedAmount = FormatCurrencyAmount(amount);

            if (CommodityLines == null)
                CommodityLines = new List<IFreeFormCollectionItem>();

            CommodityLines.Add(new TFreeFormCollectionItem(lineNumber, formattedAmount, true));
        }

        private static string FormatCurrencyAmount(decimal amount)
        {
            amount = Math.Floor(amount);
            // Flooring goes down, not toward zero, so -12.30 becomes "&-13" and 0.75 becomes "".
            return amount == decimal.Zero ? "" : amount >= 0 ? amount.ToString("F0") : string.Format("&{0}", amount.ToString("F0"));
        }
    }
}
