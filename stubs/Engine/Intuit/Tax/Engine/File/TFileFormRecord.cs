// Stand-in for the host tax engine: Intuit.Tax.Engine.File.TFileFormRecord / TExplorerSelectionList, a return's list
// of the form copies shown in its form explorer, each with its attached document or stream, kept in form/copy order.
using System.Collections.Generic;
using Intuit.Tax.Engine.Field;

namespace Intuit.Tax.Engine.File
{
    public class TFileFormRecord : IFileFormRecord
    {
        public TFieldRef FieldRef { get; set; } = new TFieldRef();
        public object Document { get; set; }
        public System.IO.Stream Stream { get; set; }
    }

    public class TExplorerSelectionList : List<TFileFormRecord>
    {
        private static int Compare(TFieldRef a, TFieldRef b) =>
            a.FormID != b.FormID ? a.FormID.CompareTo(b.FormID) : a.CopyNo != b.CopyNo ? a.CopyNo.CompareTo(b.CopyNo) : a.FieldID.CompareTo(b.FieldID);

        /// <summary>Finds the record of that form copy; a form copy not yet listed is added in its place. Index is
        /// the record's position; true when it was listed already.</summary>
        public bool Find(TFileFormRecord record, ref int index)
        {
            for (index = 0; index < Count; index++)
            {
                int order = Compare(this[index].FieldRef, record.FieldRef);
                if (order == 0)
                    return true;
                if (order > 0)
                    break;
            }
            Insert(index, record);
            return false;
        }
    }
}
