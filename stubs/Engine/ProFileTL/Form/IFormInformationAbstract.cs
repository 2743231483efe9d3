// Stand-in for the host tax engine: ProFileTL.Form.IFormInformationAbstract, the layout facts of a form: its
// combination, the divisions it belongs to (bit 0-1: 1 federal, 2 Quebec) and its status bits.
namespace ProFileTL.Form
{
    public partial interface IFormInformationAbstract
    {
        int CombinationID { get; }
        int DivisionMask { get; }
        TaxFile.OFSTypes FormStatus { get; }
    }
}
