// Stand-in for the host tax engine: ProFileTL.Field.IFieldPlugIn, only what the modules call.
using ProFileTL.Client;
using ProFileTL.Collection;
using ProFileTL.Evaluator;

namespace ProFileTL.Field
{
    /// <summary>A field's plug-in as the host asks it for lists and verbs.</summary>
    public interface IFieldPlugIn
    {
        bool HasStringList(IGPClient AGPClient, IFieldCode AFieldCode);
        IStringList GetStringList(IGPClient AGPClient, IFieldCode AFieldCode, ushort ALanguageID);
        int GetVerbCount(IGPClient AGPClient, IFieldCode AFieldCode);
        string GetVerb(IGPClient AGPClient, int AVerbId, IFieldCode AFieldCode, out string Hint, out int HelpContext, out int AShortCutValue);
        void Execute(IGPClient AGPClient, int AVerbId, IFieldCode AFieldCode);
        bool AllowDoubleClick();
        /// <summary>True when the entry is refused, with the reason in ErrorMessage.</summary>
        bool Validate(IGPClient AGPClient, IFieldCode AFieldCode, IArgument Arg, ref string ErrorMessage);
    }
}
