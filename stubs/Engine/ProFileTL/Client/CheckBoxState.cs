// Stand-in for the host tax engine: ProFileTL.Client.CheckBoxState, the byte a check box field or option holds.
namespace ProFileTL.Client
{
    public enum CheckBoxState : byte
    {
        Unchecked = 0,
        Checked = 1,
    }
}
