// Stand-in for the host tax engine: Intuit.Tax.Canada.T1.T5013IncomeItem, only what the modules call.
namespace Intuit.Tax.Canada.T1
{
    /// <summary>A T5013 box code, the module's own code for it and the string id of its text.</summary>
    public partial class T5013IncomeItem
    {
        public T5013IncomeItem(int code, int internalCode, int resourceCode)
        {
            Code = code;
            InternalCode = internalCode;
            ResourceCode = resourceCode;
        }

        public int Code { get; }
        public int InternalCode { get; }
        public int ResourceCode { get; }
    }
}
