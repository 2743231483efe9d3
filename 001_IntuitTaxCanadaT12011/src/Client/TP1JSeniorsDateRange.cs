using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.Engine.Client;
using Intuit.Tax.Engine.Field;
using Intuit.Tax.Engine.Misc;
using ProFileTL.Client;
using ProFileTL.Collection;
using ProFileTL.Field;

namespace Intuit.Tax.Canada.T12011.Client
{
    /// <summary>
    /// TP1JSeniorsDateRange
    /// </summary>
    public class TP1JSeniorsDateRange : FieldPlugIn
    {
        #region Code snippet

        /// <summary>
        /// Gets the string list for the specified property field code.
        /// </summary>
        /// <param name="AGPClient">The GP client.</param>
        /// <param name="AFieldCode">The field code.</param>
        /// <param name="ALanguageID">The language ID.</param>
        /// <returns></returns>
        public override IStringList GetStringList(IGPClient AGPClient, IFieldCode AFieldCode, ushort ALanguageID)
        {
            FLineList = new TLineList();

            // Mark the months already covered by the other entries.
            var t1Client = (T12011Client)AGPClient;
            // Index 0 is January and index 11 is December. A true value takes that month out of
            // the list offered to the user.
            var isInRelocation = new bool[12];
            for (int i = 0; i < t1Client.TP1ScheduleJSeniorsTable.GroupCount; i++)
            {
                var row = t1Client.TP1ScheduleJSeniorsTable[i];
                // The row being edited is skipped, so its own months are still offered.
                if (i == AFieldCode.SlipNo) continue;
                // A row with no start month or no end month covers no months.
                if (row.R[1] == 0 || row.R[2] == 0) continue;
                // Start and end are 1-based and inclusive. For example, start 3 and end 5 marks
                // indexes 2, 3 and 4, which are March to May.
                for (var month = (int) row.R[1] - 1; month < row.R[2]; month++)
                {
                    isInRelocation[month] = true;
                }
            }

            // Make sure the table has a row for the current slip.
            if (t1Client.TP1ScheduleJSeniorsTable.GroupCount <= AFieldCode.SlipNo)
                t1Client.TP1ScheduleJSeniorsTable.GroupCount = AFieldCode.SlipNo + 1;

            // When choosing the end month, the months before the start
            // month are not available.
            var currentRow = t1Client.TP1ScheduleJSeniorsTable[AFieldCode.SlipNo];
            // Index 2 is the end-month field. For example, a start month of 4 hides January to
            // March, so the end month can never come before the start.
            if (AFieldCode.Index == 2 && currentRow.R[1] > 1)
            {
                for (var month = 0; month < currentRow.R[1] - 1; month++)
                {
                    isInRelocation[month] = true;
                }
            }

            // Each entry stores its 1-based month number, which matches how row.R[1] and row.R[2]
            // are read above.
            if (!isInRelocation[0]) FLineList.AddNumber(AGPClient.GPLanguageSet.Strings[T12011Main.mstJanuary], 1);
            if (!isInRelocation[1]) FLineList.AddNumber(AGPClient.GPLanguageSet.Strings[T12011Main.mstFebruary], 2);
            if (!isInRelocation[2]) FLineList.AddNumber(AGPClient.GPLanguageSet.Strings[T12011Main.mstMarch], 3);
            if (!isInRelocation[3]) FLineList.AddNumber(AGPClient.GPLanguageSet.Strings[T12011Main.mstApril], 4);
            if (!isInRelocation[4]) FLineList.AddNumber(AGPClient.GPLanguageSet.Strings[T12011Main.mstMay], 5);
            if (!isInRelocation[5]) FLineList.AddNumber(AGPClient.GPLanguageSet.Strings[T12011Main.mstJune], 6);
            if (!isInRelocation[6]) FLineList.AddNumber(AGPClient.GPLanguageSet.Strings[T12011Main.mstJuly], 7);
            if (!isInRelocation[7]) FLineList.AddNumber(AGPClient.GPLanguageSet.Strings[T12011Main.mstAugust], 8);
            if (!isInRelocation[8]) FLineList.AddNumber(AGPClient.GPLanguageSet.Strings[T12011Main.mstSeptember], 9);
            if (!isInRelocation[9]) FLineList.AddNumber(AGPClient.GPLanguageSet.Strings[T12011Main.mstOctober], 10);
            if (!isInRelocation[10]) FLineList.AddNumber(AGPClient.GPLanguageSet.Strings[T12011Main.mstNovember], 11);
            if (!isInRelocation[11]) FLineList.AddNumber(AGPClient.GPLanguageSet.Strings[T12011Main.mstDecember], 12);


            return FLineList;
        }

        /// <summary>
        /// Determines whether the specified property field code has a string list.
        /// </summary>
        /// <param name="AGPClient">The GP client.</param>
        /// <param name="AFieldCode">The field code.</param>
        /// <returns>
        /// 	<c>true</c> if the specified property field code has a string list; otherwise, <c>false</c>.
        /// </returns>
        public override bool HasStringList(IGPClient AGPClient, IFieldCode AFieldCode)
        {
            return true;
        }
        #endregion
    }
}
