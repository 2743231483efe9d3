/*
 * Links a dependant row to the dependant's own return. The first column, a combo box, is filled
 * from the open returns. One verb, labelled with the row's S[1], sends a form message carrying the
 * dependant's details, or shows an error dialog when the row's S[0] is empty. GetVerbCount offers
 * that verb only when the field resolves to a group.
 */
using ProFileTL.Evaluator;
using Intuit.Tax.Engine.Client;
using ProFileTL.Client;
using ProFileTL.Collection;
using ProFileTL.Field;
using ProFileTL.Services;
using Intuit.Tax.Engine.Field;
using Intuit.Tax.Engine.Misc;

namespace Intuit.Tax.Canada.T12011.Client;

public class TT1Dependant : FieldPlugIn {
  // The generated indexes of the dependant fields the Quebec calculations name.
  public const int Allowance = 0, DependantNetIncomeAmount = 24, DwellingCareExpenses = 3, GrantsSupplement = 4;
  public const int BlindDependant = 4, DependantType = 1, InfirmDependant = 3;
  public const int FirstName = 1, Last_Name = 2;
  // IGPArgumentGetStringList
  public override bool HasStringList(IGPClient AGPClient, IFieldCode AFieldCode) {
    // HasStringList and GetStringList share this test, so only the combo box at index 0 gets a
    // list.
    return (AFieldCode.FDType == FieldDisplayType.fdtComboBox) && (AFieldCode.Index == 0);
  }

  // IGPArgumentGetStringList
  public override IStringList GetStringList(IGPClient AGPClient, IFieldCode AFieldCode, ushort ALanguageID) {
    if ((AFieldCode.FDType == FieldDisplayType.fdtComboBox) && (AFieldCode.Index == 0)) {
      FLineList = new TLineList();
      AGPClient.GPFormSet.OpenReturns(AGPClient.Owner, FLineList);
    }

    // For any other field, the list from an earlier call is returned unchanged.
    return FLineList;
  }

  // IGPArgumentExecute
  public override string GetVerb(IGPClient AGPClient, int AVerbId, IFieldCode AFieldCode, out string Hint, out int HelpContext, out int AShortCutValue) {
    var ss = AGPClient.GPFormSet.Strings;
    AShortCutValue = 0;
    string Result = string.Empty;
    Hint = string.Empty;
    HelpContext = 0;

    // Only verb 0 has a label. The hint repeats it, and other ids get empty text.
    if (AVerbId == 0) {
      var Dependants = AGPClient.GroupByFieldCode(AFieldCode);
      Result = string.Format(ss[T12011Main.mstDependantReturn], Dependants.S[1]);
      Hint = Result;
      HelpContext = 0;
    }

    return Result;
  }

  // IGPArgumentExecute
  public override int GetVerbCount(IGPClient AGPClient, IFieldCode AFieldCode) {
    return AGPClient.GroupByFieldCode(AFieldCode) == null ? 0 : 1;
  }

  // IGPArgumentExecute
  public override void Execute(IGPClient AGPClient, int AVerbId, IFieldCode AFieldCode) {
    var GPFormSet = AGPClient.GPFormSet;
    TDependantInfo DependantInfo = new TDependantInfo();

    // When GPServices is null nothing happens, not even the error dialog.
    if ((AVerbId == 0) && (GPFormSet.GPServices != null)) {
      var Dependant = AGPClient.GroupByFieldCode(AFieldCode);

      if ((Dependant != null) && (Dependant.S[0].Length > 0)) {
        DependantInfo.ClientID = Dependant.S[0];
        DependantInfo.ClientName = Dependant.S[1];
        DependantInfo.GPFormSet = GPFormSet;
        DependantInfo.Dependant = Dependant;
        // The client is looked up in family file list 0 by S[0], S[1] and R[1]. When none matches,
        // the message still goes out with a zero pointer.
        var _client = GPFormSet.FindClientFromList(AGPClient.Owner.FamilyFileList(0), Dependant.S[0], Dependant.S[1], Dependant.R[1]);

        GPFormSet.GPServices.FormMessage(new TFormMessageData {
          GPMessage = 0x2411,
          TGPClientCOMDelphiPointer = _client == null ? 0 : _client.CallBackDelphiPointer,
          DependantInfo = DependantInfo
        });
      }
      else {
        var Msg = AGPClient.GPFormSet.Strings[T12011Main.mstSINRequired];
        // The same mstSINRequired dialog covers both a missing row and an empty S[0].
        GPFormSet.GPServices.MessageDlg(Msg, GPMsgDlgType.mtError, TGPMsgDlgBtn.OK, 0);
      }
    }
  }
}
