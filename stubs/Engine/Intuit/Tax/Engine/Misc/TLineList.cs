// Stand-in for the host tax engine: Intuit.Tax.Engine.Misc.TLineList, only what the modules call.
using Intuit.Tax.Engine.Collections;

namespace Intuit.Tax.Engine.Misc
{
    /// <summary>A field's drop-down list, tagged with the language its texts are in.</summary>
    public partial class TLineList : TGPStringList
    {
        public ushort LanguageID { get; set; }
    }
}
