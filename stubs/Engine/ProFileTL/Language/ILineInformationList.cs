// Stand-in for the host tax engine: ProFileTL.Language.ILineInformationList, the form set's fields that have a
// line number (the plainest form set has none).
using System.Collections.Generic;
using ProFileTL.Field;

namespace ProFileTL.Language
{
    public partial interface ILineInformationList : IEnumerable<IFieldDictionaryItem>
    {
        int Count { get; }
        IFieldDictionaryItem this[int index] { get; }
    }

    public class TLineInformationList : List<IFieldDictionaryItem>, ILineInformationList
    {
    }
}
