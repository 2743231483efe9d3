/*
 * Builds the transfer choices for the clergy housing allowance on a T4 slip. Choices appear only
 * when the slip at SlipNo exists and its R[20] is above zero. They are the no-transfer entry, one
 * "T1223 #n" per T1223 copy, then the new entry. Otherwise the list holds only the not-available
 * string.
 */
using ProFileTL.Evaluator;
using ProFileTL.Client;
using ProFileTL.Collection;
using ProFileTL.Field;
using Intuit.Tax.Engine.Field;
using Intuit.Tax.Engine.Misc;

namespace Intuit.Tax.Canada.T12011.Client;

public class TT4ClergyHousingAllowanceDropDownList : FieldPlugIn {
  // IGPArgumentGetStringList
  public override bool HasStringList(IGPClient AGPClient, IFieldCode AFieldCode) {
    return true;
  }

  // IGPArgumentGetStringList
  public override IStringList GetStringList(IGPClient AGPClient, IFieldCode AFieldCode, ushort ALanguageID) {
    FLineList = new TLineList();
    var T12011Client = (T12011Client)AGPClient;

    if ((T12011Client.T4Table.GroupCount > 0) && (AFieldCode.SlipNo < T12011Client.T4Table.GroupCount) &&
      (T12011Client.T4Table[AFieldCode.SlipNo].R[20] > 0)) {
      FLineList.Add(T12011Client.ResourceStrings[T12011Main.mstNoTransfer]);

      // With two T1223 copies the list reads no-transfer, "T1223 #1", "T1223 #2", new.
      for (int Count = 0; Count < T12011Client.T1223.CopyCount; Count++) {
        FLineList.Add(string.Format("T1223 #{0}", Count + 1));
      }
      FLineList.Add(T12011Client.ResourceStrings[T12011Main.mstAssetNew]);
    }
    else {
      FLineList.Add(T12011Client.ResourceStrings[T12011Main.mstNotAvailable]);
    }

    return FLineList;
  }
}
