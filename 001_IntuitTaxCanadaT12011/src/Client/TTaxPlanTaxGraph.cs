using Intuit.Tax.Engine.Form;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.ProfileSupport.Util;
using ProFileTL.Client;
using ProFileTL.Collection;
using ProFileTL.Form;
using ProFileTL.Group;
using ProFileTL.Misc;

namespace Intuit.Tax.Canada.T12011.Client
{
    /// <summary>
    /// Draws one pie chart for each copy of the Taxplan group, splitting the total into after-tax
    /// income, federal tax, provincial tax and other amounts payable.
    /// </summary>
    internal class TTaxPlanTaxGraph : GraphPlugIn
    {
        #region Code Snippet

        public TTaxPlanTaxGraph(IGPClient aGPClient, int aCopyNo)
            : base(aGPClient, aCopyNo)
        {
        }

        public override void FlyOverGraph(string name, decimal x, decimal y, int z, ref string hint)
        {
            // The y value is shown as a percentage with one decimal place.
            hint = name + ":  " + StrUtil.FloatToStrF(y, TFloatFormat.ffFixed, 1, 0) + " %";
        }

        public override GraphType GetGraphType()
        {
            return GraphType.gtPie;
        }

        public override bool UpdateData()
        {
            ISparseStrings lSparseStrings = GPClient.ResourceStrings;

            // Begin updates to the graph
            Graph.BeginUpdate();

            // Clear any existing data from the graph
            Graph.ClearData();

            // We use a multi this code because we show a graph for every copy of the form that is active
            // If the copy does not exist then we still show an empty graph
            IMultiSingle lGroups = GPClient.GetGroup("Taxplan") as IMultiSingle;
            // A copy that does not exist yet gets an empty chart, but the graph update is still
            // closed properly.
            if (CopyNo < lGroups.CopyCount)
            {
                // Grab the current instance of the group
                ISingleGroup lGroup = lGroups[CopyNo];

                IPieGraph lPie = Graph as IPieGraph;

                // Calculate planning information
                lPie.AddData(string.Format(lSparseStrings[T12011Main.mstPlanAfterTax],
                    lGroup[352] -
                    (lGroup[325] +
                    lGroup[347] +
                    lGroup[324])),
                    System.Convert.ToDouble(MathUtil.CFindPos(lGroup[352] - (lGroup[325] +
                                                           lGroup[347] +
                                                           lGroup[324]))), 0);

                // The label shows field 325, but the slice size comes from field 293.
                lPie.AddData(string.Format(lSparseStrings[T12011Main.mstPlanFederalTax],
                    lGroup[325]),
                    System.Convert.ToDouble(lGroup[293]),
                    0);

                // The label shows field 347, but the slice is the sum of fields 176, 213 and 296.
                lPie.AddData(string.Format(lSparseStrings[T12011Main.mstPlanProvincialTax],
                    lGroup[347]),
                    System.Convert.ToDouble(lGroup[176] +
                    lGroup[213] +
                    lGroup[296]),
                    0);

                lPie.AddData(string.Format(lSparseStrings[T12011Main.mstPlanOtherPayable],
                    System.Convert.ToDouble(lGroup[324])),
                    System.Convert.ToDouble(lGroup[324]),
                    0);
            }

            // Complete updates to the graph
            Graph.EndUpdate();

            return true;
        }
        #endregion
    }
}
