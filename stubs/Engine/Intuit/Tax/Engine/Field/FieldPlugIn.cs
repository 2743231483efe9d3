// Stand-in for the host tax engine: Intuit.Tax.Engine.Field.FieldPlugIn, only what the modules call.
// Base of the modules' field plug-ins (lists, drop-downs, verbs, validation): by default a field has no
// list, no verbs and accepts any entry.
using Intuit.Tax.Engine.Misc;
using ProFileTL.Client;
using ProFileTL.Collection;
using ProFileTL.Evaluator;
using ProFileTL.Field;

namespace Intuit.Tax.Engine.Field
{
    public partial class FieldPlugIn : IFieldPlugIn
    {
        /// <summary>The list last built by GetStringList.</summary>
        protected TLineList FLineList;

        public virtual bool HasStringList(IGPClient AGPClient, IFieldCode AFieldCode) => false;

        public virtual IStringList GetStringList(IGPClient AGPClient, IFieldCode AFieldCode, ushort ALanguageID) => null;

        public virtual int GetVerbCount(IGPClient AGPClient, IFieldCode AFieldCode) => 0;

        public virtual string GetVerb(IGPClient AGPClient, int AVerbId, IFieldCode AFieldCode, out string Hint, out int HelpContext, out int AShortCutValue)
        {
            Hint = string.Empty;
            HelpContext = 0;
            AShortCutValue = 0;
            return string.Empty;
        }

        public virtual void Execute(IGPClient AGPClient, int AVerbId, IFieldCode AFieldCode)
        {
        }

        public virtual bool AllowDoubleClick() => false;

        /// <summary>True when the entry is refused, with the reason in ErrorMessage.</summary>
        public virtual bool Validate(IGPClient AGPClient, IFieldCode AFieldCode, IArgument Arg, ref string ErrorMessage) => false;
    }
}
