// Stand-in for the host tax engine: ProFileTL.Client.GenericActionType, only what the modules call.
namespace ProFileTL.Client
{
    public enum GenericActionType
    {
        gatNone = 0,
        Anonymize = 1,
        gatFormContextMenuCount = 2,
        gatFormContextMenuItem = 3,
    }
}
