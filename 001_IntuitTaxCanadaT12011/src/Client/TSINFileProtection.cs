/*
 * Checks a SIN field under two global options and broadcasts to other forms when the value
 * changes. The result follows the error text: Validate returns true only when a message was set.
 * Both checks are skipped when GlobalOptions is null.
 */
using ProFileTL.Evaluator;
using ProFileTL.Client;
using ProFileTL.Form;
using ProFileTL.Field;
using static ProFileTL.OGlobalOptions;
using Intuit.Tax.Engine.Field;
using Intuit.Tax.Engine.Form;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.ProfileSupport.Util;

namespace Intuit.Tax.Canada.T12011.Client;

public class TSINFileProtection : FieldPlugIn {
  // IGPArgumentValidate
  public override bool Validate(IGPClient AGPClient, IFieldCode AFieldCode, IArgument Arg, ref string ErrorMessage) {
    ErrorMessage = "";
    var SINField = AGPClient.GroupByFieldCode(AFieldCode, false);

    if ((AGPClient.GPFormSet.GlobalOptions != null) && AGPClient.GPFormSet.GlobalOptions.Option(SocialInsuranceNoFileProtection).AsBoolean &&
      !string.IsNullOrEmpty(Arg.S)) {
      // Only non-empty input is checked, and an entry shorter than nine characters fails before
      // ValidSIN is called.
      if ((Arg.S.Length < 9) || !Intuit.Tax.Engine.Util.Validate.ValidSIN(Arg.S)) {
        ErrorMessage = AGPClient.GPFormSet.Strings[T12011Main.mstPleaseEnterValidSIN];
      }
    }

    // The stored value is compared with its spaces stripped. A stored "111 222 333" against typed
    // "111222333" counts as unchanged and sends nothing. A changed value is broadcast even if it
    // failed the check above.
    if ((AGPClient.GPFormSet.GlobalOptions != null) && AGPClient.GPFormSet.GlobalOptions.Option(SINSpouseFileProtection).AsBoolean &&
      (string.Compare(StrUtil.StripSpaces(SINField.S[AFieldCode.Index]), Arg.S) != 0)) {
      AGPClient.Owner.FormBroadCast(new TBroadCastData {
        GPMessage = 0x242E,
        TGPClientCOMDelphiPointer = AGPClient.CallBackDelphiPointer,
        StringOne = Arg.S
      });
    }
    return !string.IsNullOrEmpty(ErrorMessage);
  }
}
