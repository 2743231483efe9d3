// Stand-in for the host tax engine: ProFileTL.Client.AllowClientAction, only what the modules call.
namespace ProFileTL.Client
{
    public enum AllowClientAction
    {
        actionNone = 0,
        actionEFILE = 1,
        actionReRunCalculations = 2,
        EFileReady = actionEFILE,   // 2012's name of the e-file action
        OnlineAccess = 4,
    }
}
