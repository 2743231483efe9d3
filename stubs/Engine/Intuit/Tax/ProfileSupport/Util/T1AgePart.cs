// Stand-in for the host tax engine: Intuit.Tax.ProfileSupport.Util.T1AgePart, the age MathUtil.FindAge gives when no
// birth date is entered.
namespace Intuit.Tax.ProfileSupport.Util
{
    public enum T1AgePart
    {
        /// <summary>No birth date: age 0, as 2011 asks for it.</summary>
        YearsBirthday = 0,
    }
}
