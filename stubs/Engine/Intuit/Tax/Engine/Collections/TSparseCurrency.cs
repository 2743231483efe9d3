// Stand-in for the host tax engine: Intuit.Tax.Engine.Collections.TSparseCurrency, only what the modules call.
using System.Collections.Generic;

namespace Intuit.Tax.Engine.Collections
{
    /// <summary>Amounts by index; an index never set holds 0.</summary>
    public partial class TSparseCurrency
    {
        private readonly Dictionary<int, decimal> FValues = new Dictionary<int, decimal>();

        public decimal this[int index]
        {
            get => FValues.TryGetValue(index, out decimal v) ? v : 0m;
            set => FValues[index] = value;
        }
    }
}
