// Stand-in for the host tax engine: Intuit.Tax.Canada.T1.TInstitutionItem, only what the modules call.
namespace Intuit.Tax.Canada.T1
{
    /// <summary>A financial institution's number with the string id of its name.</summary>
    public partial class TInstitutionItem
    {
        public TInstitutionItem(int code, int resourceCode)
        {
            Code = code;
            ResourceCode = resourceCode;
        }

        public int Code { get; }
        public int ResourceCode { get; }
    }
}
