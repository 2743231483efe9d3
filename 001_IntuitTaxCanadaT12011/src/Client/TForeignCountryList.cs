/*
 * Offers the countries already entered on the T1FTC copies as choices, and rejects "Canada" as an
 * entry. GetStringList collects S[0] of each copy in copy order, skipping empty ones and keeping
 * repeats. Validate checks typed input.
 */
using ProFileTL.Evaluator;
using ProFileTL.Client;
using ProFileTL.Collection;
using ProFileTL.Field;
using Intuit.Tax.Engine.Field;
using Intuit.Tax.Engine.Misc;

namespace Intuit.Tax.Canada.T12011.Client;

public class TForeignCountryList : FieldPlugIn {
  // IGPArgumentGetStringList
  public override bool HasStringList(IGPClient AGPClient, IFieldCode AFieldCode) {
    return true;
  }

  // IGPArgumentGetStringList
  public override IStringList GetStringList(IGPClient AGPClient, IFieldCode AFieldCode, ushort ALanguageID) {
    var T12011Client = (T12011Client)AGPClient;

    FLineList = new TLineList();
    for (var FTCCopy = 0; FTCCopy < T12011Client.T1FTC.CopyCount; FTCCopy++) {
      if (!string.IsNullOrEmpty(T12011Client.T1FTC[FTCCopy].S[0])) {
        FLineList.Add(T12011Client.T1FTC[FTCCopy].S[0]);
      }
    }
    return FLineList;
  }

  // IGPArgumentValidate
  public override bool Validate(IGPClient AGPClient, IFieldCode AFieldCode, IArgument Arg, ref string ErrorMessage) {
    // string.Compare here is case-sensitive, so only the exact spelling "Canada" is caught. A
    // match returns true with the mstCanadaNotForeign message set, and any other text returns
    // false.
    if (string.Compare(Arg.S, "Canada") == 0) {
      ErrorMessage = AGPClient.GPFormSet.Strings[T12011Main.mstCanadaNotForeign];
      return true;
    }
    return false;
  }
}
