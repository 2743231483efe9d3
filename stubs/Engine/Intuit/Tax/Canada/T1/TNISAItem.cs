// Stand-in for the host tax engine: Intuit.Tax.Canada.T1 NISA/CAIS code items and lists (TNISAItem,
// TNISACategory, TNISAAlphaList, TNISACodeList), only what the modules call.
using Intuit.Tax.Engine.Collections;

namespace Intuit.Tax.Canada.T1
{
    public enum TNISACategory { ncNone, gtLargeIncomeObjectionCategory, ncMAX }

    /// <summary>A code with the string id of its description and its category.</summary>
    public partial class TNISAItem
    {
        public TNISAItem(int code, int resourceCode, TNISACategory category = TNISACategory.ncNone)
        {
            Code = code;
            ResourceCode = resourceCode;
            Category = category;
        }

        public TNISAItem(TNISAItem item) : this(item.Code, item.ResourceCode, item.Category) { }

        public int Code { get; }
        public int ResourceCode { get; }
        public TNISACategory Category { get; }
    }

    /// <summary>Descriptions with their codes.</summary>
    public partial class TNISAAlphaList : TStrings
    {
    }

    public partial class TNISACodeList : TCodeList<TNISAItem>
    {
        public TNISACodeList() : base(item => item.Code) { }
    }
}
