// Stand-in for the host tax engine: Intuit.Tax.Engine.EFile.T1FilingType, how a T1 return is filed electronically;
// only the values the modules use.
namespace Intuit.Tax.Engine.EFile
{
    public enum T1FilingType
    {
        /// <summary>EFILE, transmitted by the preparer's own software.</summary>
        Local,
        /// <summary>EFILE test transmission.</summary>
        Simulated,
        /// <summary>NETFILE by the taxpayer.</summary>
        Netfile,
        /// <summary>EFILE of a batch of returns.</summary>
        Batch,
        /// <summary>EFILE of one return online.</summary>
        Online,
        // the names the 2012 module gives the same values
        Paper = Local,
        NetFile = Netfile
    }
}
