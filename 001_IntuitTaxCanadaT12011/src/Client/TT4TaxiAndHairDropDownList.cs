/*
 * Builds the transfer choices from a T4 slip to T2125 copies, in the same shape as the T2121 list.
 * An existing slip gives the no-transfer entry followed by the qualifying copies. A missing slip
 * gives only the not-available string.
 */
using ProFileTL.Evaluator;
using ProFileTL.Client;
using ProFileTL.Collection;
using ProFileTL.Field;
using Intuit.Tax.Engine.Field;
using Intuit.Tax.Engine.Misc;

namespace Intuit.Tax.Canada.T12011.Client;

public class TT4TaxiAndHairDropDownList : FieldPlugIn {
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

      for (int Count = 0; Count < T12011Client.T2125.CopyCount; Count++) {
        // A copy qualifies when its first owner's R[0] is above zero and its B[3] is zero. Skipped
        // copies leave gaps, so the list can show "T2125 #1" followed by "T2125 #3".
        if ((T12011Client.T2125Owners[Count][0].R[0] > 0) && (T12011Client.T2125[Count].B[3] == 0)) {
          FLineList.Add(string.Format("T2125 #{0}", Count + 1));
        }
      }
    }
    else {
      FLineList.Add(T12011Client.ResourceStrings[T12011Main.mstNotAvailable]);
    }

    return FLineList;
  }
}
