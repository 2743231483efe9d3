// Stand-in for the host tax engine: Intuit.Tax.Engine.Module.TModuleLicense, the module's licence as the host reports
// it. The stand-in is never valid: not premier, not upgraded, not Quebec, a trial.
namespace Intuit.Tax.Engine.Module
{
    public class TModuleLicense
    {
        public bool IsValid => false;
        public bool IsPremier => false;
        public bool IsQuebec => false;
        public bool IsTrial => true;
    }
}
