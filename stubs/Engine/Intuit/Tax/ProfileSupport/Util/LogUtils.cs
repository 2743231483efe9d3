// Stand-in for the host tax engine: Intuit.Tax.ProfileSupport.Util.LogUtils, the engine's log (here the trace).
namespace Intuit.Tax.ProfileSupport.Util
{
    public static class LogUtils
    {
        public static void WriteLog(string message) => System.Diagnostics.Trace.WriteLine(message);
    }
}
