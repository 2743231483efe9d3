/*
 * Supplies the CCA class drop-down from CommonAttachments.BuildT12011CCAList, called with an empty
 * decimal array and all three flags false.
 */
using ProFileTL.Evaluator;
using ProFileTL.Client;
using ProFileTL.Collection;
using ProFileTL.Field;
using Intuit.Tax.Engine.Field;
using Intuit.Tax.Engine.Misc;
using Intuit.Tax.Canada.T1;

namespace Intuit.Tax.Canada.T12011.Client;

public class TT1CCAClassList : FieldPlugIn {
  // IGPArgumentGetStringList
  public override bool HasStringList(IGPClient AGPClient, IFieldCode AFieldCode) {
    return true;
  }

  // IGPArgumentGetStringList
  public override IStringList GetStringList(IGPClient AGPClient, IFieldCode AFieldCode, ushort ALanguageID) {
    FLineList = new TLineList();
    // The fresh list is replaced by the built one whenever its language ID differs from
    // ALanguageID.
    if ((FLineList == null) || (FLineList.LanguageID != ALanguageID)) {
      FLineList = CommonAttachments.BuildT12011CCAList(new decimal[] { }, ALanguageID, false, false, false);
    }
    return FLineList;
  }
}
