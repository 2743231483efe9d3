// Stand-in for the host tax engine: ProFileTL.Client.IGPClient2, only what the modules call.
namespace ProFileTL.Client
{
    public partial interface IGPClient2
    {
        /// <summary>The return's TP1 XML file content, from the preparer's profile numbers (the host's TP1 e-file
        /// job asks the client for it; the modules' clients implement it).</summary>
        string BuildTp1Xml(string noPrep, string noReper, string noLogcl, string noSerieLogcl, string noAutoLogcl);
    }
}
