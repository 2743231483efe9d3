// Stand-in for the host tax engine: ProFileTL.OSoftwareCompany, only what the modules call.
namespace ProFileTL
{
    public enum OSoftwareCompany
    {
        Profile = 0, Intuit = Profile,
        TurboTax = 1, OSoftTurboTax = TurboTax,
        TaxEasy = 2,
    }
}
