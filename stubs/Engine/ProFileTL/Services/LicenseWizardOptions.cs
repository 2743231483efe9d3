// Stand-in for the host tax engine: ProFileTL.Services.LicenseWizardOptions, the pages the host's licence wizard
// can open with (the wizard itself is the host's UI and is absent here).
namespace ProFileTL.Services
{
    public enum LicenseWizardOptions
    {
        protectionWizard,
        OnlineAccess,
    }
}
