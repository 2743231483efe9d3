// Stand-in for the host tax engine: ProFileTL.EFILE.IGPEFILEOptions, the preparer's EFILE options of the form set;
// only what the modules call.
namespace ProFileTL.EFILE
{
    public interface IGPEFILEOptions
    {
        TEFILEOption Option(OEFILEOptions option);
    }
}
