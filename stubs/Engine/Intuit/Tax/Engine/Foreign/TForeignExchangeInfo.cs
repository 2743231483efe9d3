// Stand-in for the host tax engine: Intuit.Tax.Engine.Foreign.TForeignExchangeInfo and
// TForeignExchangeCollection, only what the modules call.
using System;
using System.Collections.Generic;

namespace Intuit.Tax.Engine.Foreign
{
    /// <summary>A currency's name in one language (0 = English, else its locale id) and its rate.</summary>
    public partial class TForeignExchangeInfo
    {
        public TForeignExchangeInfo(string currencyName, ushort languageID, double exchangeRate)
        {
            CurrencyName = currencyName;
            LanguageID = languageID;
            ExchangeRate = exchangeRate;
        }

        public string CurrencyName { get; }
        public ushort LanguageID { get; }
        public double ExchangeRate { get; }
    }

    /// <summary>Currencies found by name (case ignored).</summary>
    public class TForeignExchangeCollection : List<TForeignExchangeInfo>
    {
        public bool Find(string currencyName, ref int index)
        {
            index = FindIndex(info => string.Equals(info.CurrencyName, currencyName?.Trim(), StringComparison.CurrentCultureIgnoreCase));
            return index >= 0;
        }
    }
}
