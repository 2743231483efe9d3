using Intuit.Tax.Canada.T12011.EFile;
using Intuit.Tax.Engine.EFile;
using System.Xml.Linq;
using Intuit.Tax.Canada.T12012.Client;
using Intuit.Tax.ProfileSupport.Util;

namespace Intuit.Tax.Canada.T12012.EFile
{
    public partial class TP1EFileBuilder : IEFileBuilder //line up with the TP1H screens...
    {
        private static void BuildTP1H(T12012Client t1Client, XElement tp1H)
        {
            // B[0] gates every field, and each flag also needs its own B entry to equal exactly 1.
            bool show = t1Client.TP1ScheduleH.B[0] > 0;
			tp1H.AddNumberValue("H0211", 1, show && t1Client.TP1ScheduleH.B[14] == 1);
			tp1H.AddNumberValue("H0221", 1, show && t1Client.TP1ScheduleH.B[15] == 1);
			tp1H.AddNumberValue("H0231", 1, show && t1Client.TP1ScheduleH.B[16] == 1);
			tp1H.AddNumberValue("H0241", 1, show && t1Client.TP1ScheduleH.B[17] == 1);
			tp1H.AddNumberValue("H0251", 1, show && t1Client.TP1ScheduleH.B[18] == 1);
			// These three counts and H801 need TP1ScheduleH[57] to be positive. H841, by contrast,
			// writes row 57 whenever show holds, zero included.
			tp1H.AddNumberValue("H641", t1Client.TP1ScheduleH.R[50], show && t1Client.TP1ScheduleH[57] > 0);
			tp1H.AddNumberValue("H661", t1Client.TP1ScheduleH.R[53], show && t1Client.TP1ScheduleH[57] > 0);
			tp1H.AddNumberValue("H681", t1Client.TP1ScheduleH.R[56], show && t1Client.TP1ScheduleH[57] > 0);
            tp1H.AddNumberValue("H801", 1, show && t1Client.TP1ScheduleH.B[13] == 1 && t1Client.TP1ScheduleH[57] > 0);
			tp1H.AddCurrencyValue("H841", t1Client.TP1ScheduleH.R[57], show);
			// Spaces and hyphens are stripped from S[14] before it is written.
			tp1H.AddStringValue("H11", StrUtil.StripSpacesAndHyphens(t1Client.TP1ScheduleH.S[14]), show);
			tp1H.AddCurrencyValue("H53", t1Client.TP1ScheduleH.R[22], show);
        }
    }
}
