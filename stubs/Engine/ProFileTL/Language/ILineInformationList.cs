// Stand-in for the host tax engine: ProFileTL.Language.ILineInformationList, only what the modules call.
namespace ProFileTL.Language
{
    public partial interface ILineInformationList
    {
    }
}
