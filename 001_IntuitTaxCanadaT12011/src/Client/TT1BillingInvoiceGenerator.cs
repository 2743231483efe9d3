/*
 * Field plug-in that exposes one menu verb for regenerating the client's invoice number. It
 * supplies the verb's text and hint, and runs it by clearing the number and asking the client to
 * assign one.
 */
using System.Security.Cryptography;

using ProFileTL;
using ProFileTL.Field;
using ProFileTL.FormSet;
using ProFileTL.Client;
using ProFileTL.Collection;

using Intuit.Tax.Engine.Misc;
using Intuit.Tax.Engine.Field;

namespace Intuit.Tax.Canada.T12011.Client
{
    public class TT1BillingInvoiceGenerator : FieldPlugIn
    {
        /// <summary>
        /// Ignores AVerbId and AFieldCode. Emptying the number first means AssignInvoiceNumber
        /// starts from an empty value.
        /// </summary>
        public override void Execute(IGPClient AGPClient, int AVerbId, IFieldCode AFieldCode)
        {
            AGPClient.InvoiceNumber = string.Empty;
            AGPClient.AssignInvoiceNumber();
        }

        public override string GetVerb(IGPClient AGPClient, int AVerbId, IFieldCode AFieldCode, out string Hint, out int HelpContext, out int AShortCutValue)
        {
           ISparseStrings Strings = AGPClient.GPFormSet.Strings;
           AShortCutValue = 0;
           string LMenuText = string.Empty;
           Hint = string.Empty;
           HelpContext = 0;

           // Only verb 0 gets text. Any other id returns an empty menu string and an empty hint.
           if(AVerbId == 0)
           {
              LMenuText = Strings[T12011Main.mstGenerateInvoiceNumber];
              Hint      = Strings[T12011Main.mstGenerateInvoiceHint];
              HelpContext = 0;
           }

           return LMenuText;
        }

        /// <summary>
        /// A count of 1 matches the single id, 0, that GetVerb fills in.
        /// </summary>
        public override int GetVerbCount(IGPClient AGPClient, IFieldCode AFieldCode)
        {
          return 1;
        }
    }
}
