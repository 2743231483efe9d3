// Stand-in for the host tax engine: ProFileTL.Group.Group.AddMember, how a copy is added to a multi-copy form.
using ProFileTL.Field;

namespace ProFileTL.Group
{
    public static class Group
    {
        public static class AddMember
        {
            /// <summary>A copy added by a carry-forward.</summary>
            public const FieldFlags Add = FieldFlags.CarryForward;
        }
    }
}
