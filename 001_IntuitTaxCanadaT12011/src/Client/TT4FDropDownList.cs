/*
 * Builds the transfer choices from a T4 slip to T2121 copies. When the slip at SlipNo exists, the
 * list starts with the no-transfer entry. Otherwise it holds only the not-available string. Unlike
 * the clergy list, there is no new entry.
 */
using ProFileTL.Evaluator;
using ProFileTL.Client;
using ProFileTL.Collection;
using ProFileTL.Field;
using Intuit.Tax.Engine.Field;
using Intuit.Tax.Engine.Misc;

namespace Intuit.Tax.Canada.T12011.Client;

public class TT4FDropDownList : FieldPlugIn {
  // IGPArgumentGetStringList
  public override bool HasStringList(IGPClient AGPClient, IFieldCode AFieldCode) {
    return true;
  }

  // IGPArgumentGetStringList
  public override IStringList GetStringList(IGPClient AGPClient, IFieldCode AFieldCode, ushort ALanguageID) {
    FLineList = new TLineList();
    var T12011Client = (T12011Client)AGPClient;

    if ((T12011Client.T4Table.GroupCount > 0) && (AFieldCode.SlipNo < T12011Client.T4Table.GroupCount)) {
      FLineList.Add(T12011Client.ResourceStrings[T12011Main.mstNoTransfer]);

      for (int Count = 0; Count < T12011Client.T2121.CopyCount; Count++) {
        // A copy qualifies when its first owner's R[0] is above zero and its B[3] is zero. Labels
        // use the 1-based copy number, so copy index 1 shows as "T2121 #2".
        if ((T12011Client.T2121Owners[Count][0].R[0] > 0) && (T12011Client.T2121[Count].B[3] == 0)) {
          FLineList.Add(string.Format("T2121 #{0}", Count + 1));
        }
      }
    }
    else {
      FLineList.Add(T12011Client.ResourceStrings[T12011Main.mstNotAvailable]);
    }

    return FLineList;
  }
}
