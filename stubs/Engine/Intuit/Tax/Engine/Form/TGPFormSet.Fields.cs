// Stand-in for the host tax engine: Intuit.Tax.Engine.Form.TGPFormSet, its field dictionary and line information.
// The plainest form set (see TGPFormSet.cs) describes no fields: nothing is found and the lists are empty.
using System.Collections.Generic;
using ProFileTL.Field;
using ProFileTL.Language;

namespace Intuit.Tax.Engine.Form
{
    public partial class TGPFormSet
    {
        private readonly TLineInformationList FLineInformationList = new TLineInformationList();

        public IEnumerable<IFieldDictionaryItem> FieldDictionary => FLineInformationList;

        public ILineInformationList LineInformationList => FLineInformationList;

        public IFieldDictionaryItem FindFieldDictionaryItem(IFieldCode fieldCode) => null;

        public IFieldDictionaryItem FindLineInformation(ILineNumber lineNumber, bool exact) => null;
    }
}
