// Stand-in for the host tax engine: Intuit.Tax.Engine.File.TFileFormRecord / TExplorerSelectionList, the forms a
// return uses, as its explorer lists them (each form copy once, with the document or stream attached to it).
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

    public class TExplorerSelectionList
    {
        private readonly List<TFileFormRecord> FRecords = new List<TFileFormRecord>();

        public int Count => FRecords.Count;

        /// <summary>The record at that index; null past the end.</summary>
        public TFileFormRecord this[int index] => index >= 0 && index < FRecords.Count ? FRecords[index] : null;

        /// <summary>Finds the record of the same form copy; index is its place, or the end of the list when it is not there.</summary>
        public bool Find(TFileFormRecord record, ref int index)
        {
            index = FRecords.FindIndex(r => r.FieldRef.FormID == record.FieldRef.FormID && r.FieldRef.CopyNo == record.FieldRef.CopyNo);
            if (index >= 0)
                return true;
            index = FRecords.Count;
            return false;
        }

        /// <summary>The record of the form copy, added when it is not listed yet and create is set.</summary>
        public TFileFormRecord Record(short formID, short copyNo, bool create)
        {
            var record = new TFileFormRecord { FieldRef = new TFieldRef { FormID = formID, CopyNo = copyNo } };
            int index = -1;
            if (Find(record, ref index))
                return FRecords[index];
            if (!create)
                return null;
            FRecords.Add(record);
            return record;
        }
    }
}
