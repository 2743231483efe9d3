// Stand-in for the host tax engine: Intuit.Tax.Canada.T1 CAIS items and code lists (TCAISInventoryItem,
// TCAISDistrictItem, TCAISInventoryCodeList, TCAISDistrictCodeList), only what the modules call.
using Intuit.Tax.Engine.Collections;
using Intuit.Tax.ProfileSupport.Province;

namespace Intuit.Tax.Canada.T1
{
    public partial class TCAISInventoryItem
    {
        public TCAISInventoryItem(int code, int resourceCode)
        {
            Code = code;
            ResourceCode = resourceCode;
        }

        public int Code { get; }
        public int ResourceCode { get; }
    }

    /// <summary>A district code, the province it belongs to and the string id of its name.</summary>
    public partial class TCAISDistrictItem
    {
        public TCAISDistrictItem(int code, T1Province qualifyingProvince, int resourceCode)
        {
            Code = code;
            QualifyingProvince = qualifyingProvince;
            ResourceCode = resourceCode;
        }

        public int Code { get; }
        public T1Province QualifyingProvince { get; }
        public int ResourceCode { get; }
    }

    public partial class TCAISInventoryCodeList : TCodeList<TCAISInventoryItem>
    {
        public TCAISInventoryCodeList() : base(item => item.Code) { }
    }

    public partial class TCAISDistrictCodeList : TCodeList<TCAISDistrictItem>
    {
        public TCAISDistrictCodeList() : base(item => item.Code) { }
    }
}
