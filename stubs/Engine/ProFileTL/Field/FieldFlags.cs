// Stand-in for the host tax engine: ProFileTL.Field.FieldFlags, only what the modules call.
namespace ProFileTL.Field
{
    public enum FieldFlags
    {
    }
}
