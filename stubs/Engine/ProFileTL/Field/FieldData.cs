// Stand-in for the host tax engine: ProFileTL.Field.FieldData, only what the modules call.
namespace ProFileTL.Field
{
    public partial class FieldData
    {
    }
}
