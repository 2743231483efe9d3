// Stand-in for the host tax engine: ProFileTL.Field.IFieldPlugIn, only what the modules call.
using ProFileTL.Client;
using ProFileTL.Collection;

namespace ProFileTL.Field
{
    /// <summary>A field's plug-in as the host asks it for lists and verbs.</summary>
    public interface IFieldPlugIn
    {
        bool HasStringList(IGPClient AGPClient, IFieldCode AFieldCode);
        IStringList GetStringList(IGPClient AGPClient, IFieldCode AFieldCode, ushort ALanguageID);
        int GetVerbCount(IGPClient AGPClient, IFieldCode AFieldCode);
        void Execute(IGPClient AGPClient, int AVerbId, IFieldCode AFieldCode);
    }
}
