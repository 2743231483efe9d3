// Stand-in for the host tax engine: ProFileTL.Client.IGPClient (members the module, file and carry-forward
// classes call on a return: last year's return is read through this interface).
namespace ProFileTL.Client
{
    public partial interface IGPClient
    {
        Intuit.Tax.Engine.File.IFileFormRecord GetExplorerSelectionRecord(Intuit.Tax.Engine.Field.TFieldRef fieldRef, bool create);
    }
}
