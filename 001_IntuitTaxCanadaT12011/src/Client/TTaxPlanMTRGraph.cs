using Intuit.Tax.Engine.Form;
using Intuit.Tax.Engine.Group;
using ProFileTL.Client;
using ProFileTL.Collection;
using ProFileTL.Form;
using ProFileTL.Group;
using ProFileTL.Misc;

namespace Intuit.Tax.Canada.T12011.Client
{
    /// <summary>
    /// Draws one bar chart for each Taxplan copy, showing the marginal tax rate on interest,
    /// dividends, eligible dividends and capital gains.
    /// </summary>
    internal class TTaxPlanMTRGraph : GraphPlugIn
    {
        #region Code Snippet

        public TTaxPlanMTRGraph(IGPClient aGPClient, int aCopyNo)
            : base(aGPClient, aCopyNo)
        {
        }

        public override void FlyOverGraph(string name, decimal x, decimal y, int z, ref string hint)
        {
            hint = string.Format(GPClient.ResourceStrings[T12011Main.mstPlanMarginalRate], y);
        }

        public override GraphType GetGraphType()
        {
            return GraphType.gtBar;
        }

        public override bool UpdateData()
        {
            // Begin updates to the graph
            Graph.BeginUpdate();

            // Clear any existing data from the graph
            Graph.ClearData();

            // We use a multi this code because we show a graph for every copy of the form that is active
            // If the copy does not exist then we still show an empty graph
            IMultiSingle lGroups = GPClient.GetGroup("Taxplan") as IMultiSingle;

            IBarGraph lBar = Graph as IBarGraph;
            lBar.Style = BarGraphStyle.bgsBothBars;
            lBar.Columns = 1;
            // The Y axis is fixed at 0 to 99 so that the scale is the same across every copy.
            lBar.YMinMax = true;
            lBar.YMinimum = 0;
            lBar.YMaximum = 99;
            lBar.UnitMeasure = "%";

            // A copy that does not exist yet gets an empty chart, but it keeps the axis settings
            // above.
            if (CopyNo < lGroups.CopyCount)
            {
                // Grab the current instance of the group
                ISingleGroup lGroup = lGroups[CopyNo];

                // Grab the string list so that we can improve the performance
                ISparseStrings lItems = GPClient.ResourceStrings;

                lBar.AddData(lItems[T12011Main.mstPlanMTRInterest],
                    new[] { System.Convert.ToDouble(lGroup.R[258]) });

                lBar.AddData(lItems[T12011Main.mstPlanMTRDividends],
                    new[] { System.Convert.ToDouble(lGroup.R[259]) });

                lBar.AddData(lItems[T12011Main.mstPlanMTREligibleDividends],
                    new[] { System.Convert.ToDouble(lGroup.R[526]) });

                lBar.AddData(lItems[T12011Main.mstPlanMTRCapitalGains],
                    new[] { System.Convert.ToDouble(lGroup.R[260]) });
            }

            // Complete updates to the graph
            Graph.EndUpdate();

            return true;
        }
        #endregion
    }
}
