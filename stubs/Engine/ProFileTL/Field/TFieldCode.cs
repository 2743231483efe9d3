// Stand-in for the host tax engine: ProFileTL.Field.TFieldCode, only what the modules call.
namespace ProFileTL.Field
{
    public partial class TFieldCode
    {
    }
}
