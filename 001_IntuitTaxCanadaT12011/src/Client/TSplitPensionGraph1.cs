/*
 * Draws a bar graph from the expanding group "SplitPensionCalc". UpdateData reads the even rows 0
 * through 20 as eleven bars. Each bar's label is the row's column 1 as whole-dollar currency and
 * its height is column 2. The Y axis spans the minimum and maximum of those heights. FlyOverGraph
 * fills a resource-string template with the bar's value and name. Old data is cleared after
 * BeginUpdate, and the new bars are committed with EndUpdate.
 */
using Intuit.Tax.Engine.Form;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.ProfileSupport.Util;
using ProFileTL.Client;
using ProFileTL.Form;
using ProFileTL.Group;

namespace Intuit.Tax.Canada.T12011.Client
{
    /// <summary>
    /// TSplitPensionGraph1
    /// </summary>
    internal class TSplitPensionGraph1 : GraphPlugIn
    {
        #region Snippet

        /// <summary>
        /// Initializes a new instance of the <see cref="TSplitPensionGraph1"/> class.
        /// </summary>
        /// <param name="aGPClient">The G PClient.</param>
        /// <param name="aCopyNo">The a copy NO.</param>
        public TSplitPensionGraph1(IGPClient aGPClient, int aCopyNo)
            : base(aGPClient, aCopyNo)
        {
        }

        /// <summary>
        /// Flies the over graph.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="x">The X.</param>
        /// <param name="y">The Y.</param>
        /// <param name="z">The Z.</param>
        /// <param name="hint">The hint.</param>
        public override void FlyOverGraph(string name, decimal x, decimal y, int z, ref string hint)
        {
            // The template gets y as currency with two decimals as {0} and the bar name (the
            // currency label passed to AddData) as {1}.
            hint = string.Format(GPClient.ResourceStrings[T12011Main.mstT1032OptGraphFlyOver],
                                 StrUtil.FloatToStrF(y, TFloatFormat.ffCurrency,
                                      2, 0), name);
        }

        /// <summary>
        /// Gets the type of the graph.
        /// </summary>
        /// <returns></returns>
        public override GraphType GetGraphType()
        {
            // Bar type, which matches the IBarGraph cast in UpdateData.
            return GraphType.gtBar;
        }

        /// <summary>
        /// Updates the data.
        /// </summary>
        /// <returns></returns>
        public override bool UpdateData()
        {
            // Begin updates to the graph
            Graph.BeginUpdate();

            // Clear any existing data from the graph
            Graph.ClearData();

            // Looked up by name on each refresh, so the graph follows the group's current rows.
            IExpandingGroup lGroup = GPClient.GetGroup("SplitPensionCalc") as IExpandingGroup;

            // These display settings apply whether or not the group has rows.
            IBarGraph lBar = Graph as IBarGraph;
            lBar.Style = BarGraphStyle.bgsBothBars;
            lBar.Columns = 1;
            lBar.YMinMax = true;
            // If the group has no rows, the graph stays cleared with no axis bounds set, and true
            // is still returned.
            if (lGroup.GroupCount > 0)
            {
                // Convert.ToInt32 rounds the decimal minimum to the nearest integer, with ties
                // going to even: 500.5 becomes 500.
                lBar.YMinimum = System.Convert.ToInt32(MathUtil.CFindMinList(new[] { lGroup.R(0, 2), lGroup.R(2, 2),
                                                                lGroup.R(4, 2), lGroup.R(6, 2), lGroup.R(8, 2),
                                                                lGroup.R(10, 2), lGroup.R(12, 2), lGroup.R(14, 2),
                                                                lGroup.R(16, 2), lGroup.R(18, 2), lGroup.R(20, 2)}));

                // Built from the same eleven values as the minimum, so each bar lies within the
                // axis range.
                lBar.YMaximum = System.Convert.ToInt32(MathUtil.CFindMaxList(new[] { lGroup.R(0, 2), lGroup.R(2, 2),
                                                      lGroup.R(4, 2), lGroup.R(6, 2), lGroup.R(8, 2), lGroup.R(10, 2),
                                                      lGroup.R(12, 2), lGroup.R(14, 2), lGroup.R(16, 2), lGroup.R(18, 2), lGroup.R(20, 2) }));
                lBar.UnitMeasure = "$";

                // Only even rows are plotted. The label shows column 1 without cents, and the
                // height is column 2 as a double.
                lBar.AddData(StrUtil.FloatToStrF(lGroup.R(0, 1), TFloatFormat.ffCurrency, 0, 0), new[] { System.Convert.ToDouble(lGroup.R(0, 2)) });
                lBar.AddData(StrUtil.FloatToStrF(lGroup.R(2, 1), TFloatFormat.ffCurrency, 0, 0), new[] { System.Convert.ToDouble(lGroup.R(2, 2)) });
                lBar.AddData(StrUtil.FloatToStrF(lGroup.R(4, 1), TFloatFormat.ffCurrency, 0, 0), new[] { System.Convert.ToDouble(lGroup.R(4, 2)) });
                lBar.AddData(StrUtil.FloatToStrF(lGroup.R(6, 1), TFloatFormat.ffCurrency, 0, 0), new[] { System.Convert.ToDouble(lGroup.R(6, 2)) });
                lBar.AddData(StrUtil.FloatToStrF(lGroup.R(8, 1), TFloatFormat.ffCurrency, 0, 0), new[] { System.Convert.ToDouble(lGroup.R(8, 2)) });
                lBar.AddData(StrUtil.FloatToStrF(lGroup.R(10, 1), TFloatFormat.ffCurrency, 0, 0), new[] { System.Convert.ToDouble(lGroup.R(10, 2)) });
                lBar.AddData(StrUtil.FloatToStrF(lGroup.R(12, 1), TFloatFormat.ffCurrency, 0, 0), new[] { System.Convert.ToDouble(lGroup.R(12, 2)) });
                lBar.AddData(StrUtil.FloatToStrF(lGroup.R(14, 1), TFloatFormat.ffCurrency, 0, 0), new[] { System.Convert.ToDouble(lGroup.R(14, 2)) });
                lBar.AddData(StrUtil.FloatToStrF(lGroup.R(16, 1), TFloatFormat.ffCurrency, 0, 0), new[] { System.Convert.ToDouble(lGroup.R(16, 2)) });
                lBar.AddData(StrUtil.FloatToStrF(lGroup.R(18, 1), TFloatFormat.ffCurrency, 0, 0), new[] { System.Convert.ToDouble(lGroup.R(18, 2)) });
                lBar.AddData(StrUtil.FloatToStrF(lGroup.R(20, 1), TFloatFormat.ffCurrency, 0, 0), new[] { System.Convert.ToDouble(lGroup.R(20, 2)) });
            }

            // Complete updates to the graph
            Graph.EndUpdate();

            // Always reports success, with or without data.
            return true;
        }
        #endregion
    }
}
