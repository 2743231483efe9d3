// Stand-in for the host tax engine: ProFileTL.Field.IFieldCode, only what the modules call.
namespace ProFileTL.Field
{
    public partial interface IFieldCode
    {
    }
}
