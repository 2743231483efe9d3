// Stand-in for the host tax engine: ProFileTL.EFILE.IAgriCommoditySummary, the commodity lines and total of an AgriStability statement;
// only the members the modules call.
using System.Collections.Generic;

namespace ProFileTL.EFILE
{
    public interface IAgriCommoditySummary
    {
        void AddCommodityLineItem(string lineNumber, decimal amount);
        void AddSummaryDetails(string lineNumber, decimal amount);
        List<IFreeFormCollectionItem> CommodityLines { get; }
        string SummaryAmount { get; }
        string SummaryLineNumber { get; }
    }
}
