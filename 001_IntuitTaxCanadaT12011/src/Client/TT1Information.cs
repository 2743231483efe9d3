/*
 * A field plug-in with a single verb. Running the verb calls TransferPreparerInfo on the
 * T12011Client behind the client object and then recalculates the client's owner. The verb's text
 * and its hint are both the form set string mstUpdatePreparerInformation.
 */
using Intuit.Tax.Canada.T1;
using Intuit.Tax.Engine.Client;
using Intuit.Tax.Engine.Collections;
using Intuit.Tax.Engine.Field;
using Intuit.Tax.Engine.Misc;
using ProFileTL.Client;
using ProFileTL.Field;
using ProFileTL.FormSet;

namespace Intuit.Tax.Canada.T12011.Client
{
  public class TT1Information : FieldPlugIn
  {
    public override void Execute(IGPClient AGPClient, int AVerbId, IFieldCode AFieldCode)
    {
      T12011Client objectPointer = (T12011Client) AGPClient.ObjectPointer;
      objectPointer.TransferPreparerInfo();
      // This runs after TransferPreparerInfo. In the reverse order, the calculation would happen
      // before the transfer's changes exist.
      AGPClient.Owner.Calculate();
    }

    public override string GetVerb(IGPClient AGPClient, int AVerbId, IFieldCode AFieldCode, out string Hint, out int HelpContext, out int AShortCutValue)
    {
      Hint = AGPClient.GPFormSet.Strings[T12011Main.mstUpdatePreparerInformation];
      HelpContext = 0;
      AShortCutValue = 0;
      return Hint;
    }

    public override int GetVerbCount(IGPClient AGPClient, IFieldCode AFieldCode) => 1;
  }
}
