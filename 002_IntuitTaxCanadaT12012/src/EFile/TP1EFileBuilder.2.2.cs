using Intuit.Tax.Canada.T12011.EFile;
using Intuit.Tax.Engine.EFile;
using System.Xml.Linq;
using Intuit.Tax.Canada.T12012.Client;

namespace Intuit.Tax.Canada.T12012.EFile
{
    public partial class TP1EFileBuilder : IEFileBuilder //line up with the TP1F screens...
    {
        /// <summary>
        /// Fills the schedule F element. Every field hangs on one test, schedule F B[0] being
        /// positive. When it holds, all twenty fields are written, zeros included; when it fails,
        /// none are.
        /// </summary>
        private static void BuildTP1F(T12012Client t1Client, XElement tp1F)
        {
            bool show = t1Client.TP1ScheduleF.B[0] > 0;
            
            // Rows are read out of sequence so that calls follow tag order, so add new tags by
            // name.
            tp1F.AddCurrencyValue("F18", t1Client.TP1ScheduleF.R[4], show);
            tp1F.AddCurrencyValue("F20", t1Client.TP1ScheduleF.R[5], show);
            tp1F.AddCurrencyValue("F26", t1Client.TP1ScheduleF.R[9], show);
            tp1F.AddCurrencyValue("F30", t1Client.TP1ScheduleF.R[48], show);
            tp1F.AddCurrencyValue("F31", t1Client.TP1ScheduleF.R[72], show);
            tp1F.AddCurrencyValue("F33", t1Client.TP1ScheduleF.R[49], show);
            tp1F.AddCurrencyValue("F36", t1Client.TP1ScheduleF.R[15], show);
            tp1F.AddCurrencyValue("F41", t1Client.TP1ScheduleF.R[50], show);
            tp1F.AddCurrencyValue("F42", t1Client.TP1ScheduleF.R[71], show);
            tp1F.AddCurrencyValue("F44", t1Client.TP1ScheduleF.R[36], show);
            tp1F.AddCurrencyValue("F45", t1Client.TP1ScheduleF.R[51], show);
            tp1F.AddCurrencyValue("F60", t1Client.TP1ScheduleF.R[55], show);
            tp1F.AddCurrencyValue("F62", t1Client.TP1ScheduleF.R[56], show);
            tp1F.AddCurrencyValue("F70", t1Client.TP1ScheduleF.R[58], show);
            tp1F.AddCurrencyValue("F76", t1Client.TP1ScheduleF.R[59], show);
            tp1F.AddCurrencyValue("F80", t1Client.TP1ScheduleF.R[62], show);
            tp1F.AddCurrencyValue("F82", t1Client.TP1ScheduleF.R[45], show);
            tp1F.AddCurrencyValue("F761", t1Client.TP1ScheduleF.R[64], show);
            tp1F.AddCurrencyValue("F801", t1Client.TP1ScheduleF.R[67], show);
            tp1F.AddCurrencyValue("F821", t1Client.TP1ScheduleF.R[68], show);
        }
    }
}
