/*
 * Lists the CCA class rows that an asset row may be linked to. The field's GroupID picks a
 * matching pair of asset and class tables from six form families: five by CopyNo, and the resource
 * pair as single tables. The asset at SlipNo then decides which class rows are offered. Any other
 * group, or a slip past the last asset row, yields only the not-available entry.
 */
using ProFileTL.Evaluator;
using ProFileTL.Client;
using ProFileTL.Collection;
using ProFileTL.Field;
using Intuit.Tax.Engine.Field;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Misc;

namespace Intuit.Tax.Canada.T12011.Client;

public class TT1CCADropDownList : FieldPlugIn {
  // IGPArgumentGetStringList
  public override bool HasStringList(IGPClient AGPClient, IFieldCode AFieldCode) {
    return true;
  }

  // IGPArgumentGetStringList
  public override IStringList GetStringList(IGPClient AGPClient, IFieldCode AFieldCode, ushort ALanguageID) {
    FLineList = new TLineList();

    TExpandingGroup DepGroup;
    TExpandingGroup Dep;
    TSingleGroup AssetGroup;
    TSingleGroup LinkAsset;

    T12011Client Client = (T12011Client)AGPClient;
    if (AFieldCode.GroupID == Client.T2125CCAAsset.GroupID) {
      DepGroup = Client.T2125CCAAsset[AFieldCode.CopyNo];
      Dep = Client.T2125CCAClass[AFieldCode.CopyNo];
    }
    else if (AFieldCode.GroupID == Client.T2121CCAAsset.GroupID) {
      DepGroup = Client.T2121CCAAsset[AFieldCode.CopyNo];
      Dep = Client.T2121CCAClass[AFieldCode.CopyNo];
    }
    else if (AFieldCode.GroupID == Client.T2042CCAAsset.GroupID) {
      DepGroup = Client.T2042CCAAsset[AFieldCode.CopyNo];
      Dep = Client.T2042CCAClass[AFieldCode.CopyNo];
    }
    else if (AFieldCode.GroupID == Client.T1164CCAAsset.GroupID) {
      DepGroup = Client.T1164CCAAsset[AFieldCode.CopyNo];
      Dep = Client.T1164CCAClass[AFieldCode.CopyNo];
    }
    else if (AFieldCode.GroupID == Client.T776CCAAsset.GroupID) {
      DepGroup = Client.T776CCAAsset[AFieldCode.CopyNo];
      Dep = Client.T776CCAClass[AFieldCode.CopyNo];
    }
    else if (AFieldCode.GroupID == Client.T1ResourceCCAAsset.GroupID) {
      // The resource tables are not indexed by CopyNo, so one pair serves every copy.
      DepGroup = Client.T1ResourceCCAAsset;
      Dep = Client.T1ResourceCCAClass;
    }
    else {
      DepGroup = null;
      Dep = null;
    }

    // Dep and DepGroup are set together, so the Dep null test also covers DepGroup. SlipNo must
    // fall inside the asset rows.
    if ((Dep != null) && (DepGroup.GroupCount > 0) && (AFieldCode.SlipNo < DepGroup.GroupCount)) {
      AssetGroup = DepGroup[AFieldCode.SlipNo];
      // LinkAsset is the class row this asset already links to, or null when there is none.
      LinkAsset = AssetGroup.FindLinkSingle(Dep);

      for (int Count = 0; Count < Dep.GroupCount; Count++) {
        TSingleGroup DepCCA = Dep[Count];

        // The asset's item 5 is matched against each class row's item 0. Classes 13 and 14 are
        // offered only when the row is the one already linked.
        if (AssetGroup[5] == DepCCA[0]) {
          if (((DepCCA[0] != 13) && (DepCCA[0] != 14)) || (DepCCA == LinkAsset)) {
            // Each match is labelled from mstCCALinkDescription with the class row's 1-based slip
            // number and its S[0].
            FLineList.Add(string.Format(Client.ResourceStrings[T12011Main.mstCCALinkDescription], DepCCA.SlipNo + 1, DepCCA.S[0]));
          }
        }
      }

      // An asset in class 8 with matching rows at slips 0 and 2 gets two entries, labelled 1 and
      // 3, plus the new entry. An asset in class 13 gets only its linked row and no new entry.
      if ((AssetGroup.R[5] != 13) && (AssetGroup.R[5] != 14)) {
        FLineList.Add(Client.ResourceStrings[T12011Main.mstAssetNew]);
      }
    }
    else {
      FLineList.Add(Client.ResourceStrings[T12011Main.mstNotAvailable]);
    }

    return FLineList;
  }
}
