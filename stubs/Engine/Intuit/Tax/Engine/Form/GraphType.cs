// Stand-in for the host tax engine: Intuit.Tax.Engine.Form.GraphType and the graph interfaces a graph
// plug-in fills, only what the modules call.
using System.Collections.Generic;

namespace Intuit.Tax.Engine.Form
{
    public enum GraphType { gtBar, gtPie }

    public enum BarGraphStyle { bgsSingleBar, bgsBothBars, bgsParallel = bgsBothBars }

    public interface IGraph
    {
        void BeginUpdate();
        void ClearData();
        void EndUpdate();
    }

    public interface IBarGraph : IGraph
    {
        BarGraphStyle Style { get; set; }
        int Columns { get; set; }
        bool YMinMax { get; set; }
        int YMinimum { get; set; }
        int YMaximum { get; set; }
        string UnitMeasure { get; set; }
        void AddData(string label, double[] values);
    }

    public interface IPieGraph : IGraph
    {
        void AddData(string label, double value, int color);
    }

    /// <summary>The data a graph plug-in gives the host's chart: labelled points, bar or pie.</summary>
    public class TGraphData : IBarGraph, IPieGraph
    {
        public readonly List<KeyValuePair<string, double[]>> Data = new List<KeyValuePair<string, double[]>>();
        public int UpdateCount { get; private set; }
        public BarGraphStyle Style { get; set; }
        public int Columns { get; set; }
        public bool YMinMax { get; set; }
        public int YMinimum { get; set; }
        public int YMaximum { get; set; }
        public string UnitMeasure { get; set; }

        public void BeginUpdate() => UpdateCount++;
        public void EndUpdate() => UpdateCount--;
        public void ClearData() => Data.Clear();
        public void AddData(string label, double[] values) => Data.Add(new KeyValuePair<string, double[]>(label, values));
        public void AddData(string label, double value, int color) => AddData(label, new[] { value });
    }
}
