// Stand-in for the host tax engine: ProFileTL.Form.IFormInformationAbstract, only what the modules call.
namespace ProFileTL.Form
{
    public partial interface IFormInformationAbstract
    {
    }
}
