// Stand-in for the host tax engine: Intuit.Tax.Canada.MaritalStatus, a T1 marital status as the return codes it
// (1 married, 2 living common-law, 3 widowed, 4 divorced, 5 separated, 6 single).
namespace Intuit.Tax.Canada
{
    public enum MaritalStatus : byte
    {
        Undefined = 0,
        MarriedInCanada = 1, MarriedJoint = 1,
        CommonLaw = 2, MarriedSeparate = 2, MarriedLivingWith = 2,
        Widowed = 3,
        Divorced = 4,
        Separated = 5,
        Single = 6,
    }
}
