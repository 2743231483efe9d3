// Stand-in for the host tax engine: ProFileTL.Field.HTMLFieldMode, whether a field is entered or calculated.
namespace ProFileTL.Field
{
    public enum HTMLFieldMode
    {
        Input,
        Calculated,
        RequiredCalc,
        Invisible,
        Disabled,
    }
}
