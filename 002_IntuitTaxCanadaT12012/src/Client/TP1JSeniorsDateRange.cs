/*
 * Builds the pick list of months for a month field on one row of the seniors table. It leaves out
 * months already covered by other rows. Each other row whose R[1] and R[2] are both nonzero marks
 * months R[1] through R[2] as used. For field Index 2, months before the current row's own R[1]
 * are also marked. The table is grown to include the current slip before that slip is read.
 */
using ProFileTL.Client;
using ProFileTL.Field;
using ProFileTL.Collection;
using Intuit.Tax.Engine.Field;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Misc;

namespace Intuit.Tax.Canada.T12012.Client {
    public class TP1JSeniorsDateRange : FieldPlugIn {
        public override IStringList GetStringList(IGPClient AGPClient, IFieldCode AFieldCode, ushort ALanguageID) {
            // A fresh list is built on every call, so it always reflects the table's current rows.
            FLineList = new TLineList();

            var client = (T12012Client)AGPClient;
            // Element 0 stands for month 1 and element 11 for month 12.
            var anInUse = new bool[12];
            TExpandingGroupRow expandingGroupRow;

            for (int i = 0; i < client.TP1ScheduleJSeniorsTable.GroupCount; i ++) {
                expandingGroupRow = client.TP1ScheduleJSeniorsTable[i];

                // The row being edited is skipped, so its own range never hides its own months.
                if ((i != AFieldCode.SlipNo) && (((TSingleGroup)expandingGroupRow).R[1] != decimal.Zero) &&(((TSingleGroup)expandingGroupRow).R[2] != decimal.Zero)) {
                    // With R[1]=3 and R[2]=5, j runs 2, 3, 4, which marks March through May.
                    for (int j = (int)((TSingleGroup)expandingGroupRow).R[1] - 1; j < ((TSingleGroup)expandingGroupRow).R[2]; j++) {
                        anInUse[j] = true;
                    }
                }
            }

            // Growing the table lets the next line index SlipNo when the user is on a row that
            // does not exist yet.
            if (client.TP1ScheduleJSeniorsTable.GroupCount <= AFieldCode.SlipNo) {
                client.TP1ScheduleJSeniorsTable.GroupCount = AFieldCode.SlipNo + 1;
            }

            expandingGroupRow = client.TP1ScheduleJSeniorsTable[AFieldCode.SlipNo];

            // For Index 2, with R[1]=4, j runs 0 to 2, which marks January through March. The
            // upper month can then not be set before the row's lower month.
            if (AFieldCode.Index == 2 && ((TSingleGroup)expandingGroupRow).R[1] > decimal.One) {
                for (int j = 0; j < (((TSingleGroup)expandingGroupRow).R[1] - decimal.One); j++) {
                    anInUse[j] = true;
                }
            }
            
            // Each unmarked month is added with its localized name and its 1-based month number as
            // the value.
            if (!anInUse[0]) {
                FLineList.AddNumber(AGPClient.GPLanguageSet.Strings[T12012Main.mstJanuary], 1);
            }
            if (!anInUse[1]) {
                FLineList.AddNumber(AGPClient.GPLanguageSet.Strings[T12012Main.mstFebruary], 2);
            }
            if (!anInUse[2]) {
                FLineList.AddNumber(AGPClient.GPLanguageSet.Strings[T12012Main.mstMarch], 3);
            }
            if (!anInUse[3]) {
                FLineList.AddNumber(AGPClient.GPLanguageSet.Strings[T12012Main.mstApril], 4);
            }
            if (!anInUse[4]) {
                FLineList.AddNumber(AGPClient.GPLanguageSet.Strings[T12012Main.mstMay], 5);
            }
            if (!anInUse[5]) {
                FLineList.AddNumber(AGPClient.GPLanguageSet.Strings[T12012Main.mstJune], 6);
            }
            if (!anInUse[6]) {
                FLineList.AddNumber(AGPClient.GPLanguageSet.Strings[T12012Main.mstJuly], 7);
            }
            if (!anInUse[7]) {
                FLineList.AddNumber(AGPClient.GPLanguageSet.Strings[T12012Main.mstAugust], 8);
            }
            if (!anInUse[8]) {
                FLineList.AddNumber(AGPClient.GPLanguageSet.Strings[T12012Main.mstSeptember], 9);
            }
            if (!anInUse[9]) {
                FLineList.AddNumber(AGPClient.GPLanguageSet.Strings[T12012Main.mstOctober], 10);
            }
            if (!anInUse[10]) {
                FLineList.AddNumber(AGPClient.GPLanguageSet.Strings[T12012Main.mstNovember], 11);
            }
            if (!anInUse[11]) {
                FLineList.AddNumber(AGPClient.GPLanguageSet.Strings[T12012Main.mstDecember], 12);
            }

            return FLineList;
        }

        public override bool HasStringList(IGPClient AGPClient, IFieldCode AFieldCode) {
            return true;
        }
    }
}
