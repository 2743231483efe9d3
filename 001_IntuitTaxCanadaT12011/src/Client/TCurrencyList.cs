/*
 * Builds the currency drop-down from the shared foreign-exchange table and puts names for the
 * requested language ahead of the rest. The list is rebuilt on every call, and HasStringList
 * reports a list for every field.
 */
using ProFileTL.Evaluator;
using ProFileTL.Client;
using ProFileTL.Collection;
using ProFileTL.Field;
using Intuit.Tax.Engine.Field;
using Intuit.Tax.Engine.Foreign;
using Intuit.Tax.Engine.Misc;

namespace Intuit.Tax.Canada.T12011.Client;

public class TCurrencyList : FieldPlugIn {
  // IGPArgumentGetStringList
  public override bool HasStringList(IGPClient AGPClient, IFieldCode AFieldCode) {
    return true;
  }

  // IGPArgumentGetStringList
  public override IStringList GetStringList(IGPClient AGPClient, IFieldCode AFieldCode, ushort ALanguageID) {
    FLineList = new TLineList();

    // Two passes keep table order within each group. Entries A(en), B(fr), C(en) requested in en
    // give A, C, B, and no repeated name is dropped.
    foreach (var ForeignExchangeInfo in TaxConstantsBase.ForeignExchangeArray) {
      if (ForeignExchangeInfo.LanguageID == ALanguageID) {
        FLineList.Add(ForeignExchangeInfo.CurrencyName);
      }
    }

    foreach (var ForeignExchangeInfo in TaxConstantsBase.ForeignExchangeArray) {
      if (ForeignExchangeInfo.LanguageID != ALanguageID) {
        FLineList.Add(ForeignExchangeInfo.CurrencyName);
      }
    }

    return FLineList;
  }
}
