// Stand-in for the host tax engine: ProFileTL.Snapshot.TSnapShot / TSnapShotItem, a return's snapshot of last
// year's line amounts (the variance report compares this year's lines with them).
using System.Collections.Generic;
using ProFileTL.Language;
using ProFileTL.Field;

namespace ProFileTL.Snapshot
{
    public class TSnapShotItem : ISnapShotItem
    {
        public TSnapShotItem(IFieldCode fieldCode, ILineNumber lineNumber, decimal r)
        {
            FieldCode = fieldCode;
            LineNumber = lineNumber;
            R = r;
        }

        public IFieldCode FieldCode { get; }
        public ILineNumber LineNumber { get; }
        public decimal R { get; set; }
    }

    public class TSnapShot : ISnapShot
    {
        public List<TSnapShotItem> Items { get; } = new List<TSnapShotItem>();

        /// <summary>Sets the amount of a line (adding the item when the line has none).</summary>
        public void Add(ILineNumber lineNumber, decimal amount)
        {
            var item = (TSnapShotItem)FindLineNumber(lineNumber);
            if (item != null)
                item.R = amount;
            else
                Items.Add(new TSnapShotItem(null, lineNumber, amount));
        }

        public ISnapShotItem FindFieldCode(IFieldCode fieldCode) => Items.Find(i => i.FieldCode != null && i.FieldCode.Equals(fieldCode));

        public ISnapShotItem FindLineNumber(ILineNumber lineNumber) => Items.Find(i => i.LineNumber != null && lineNumber != null && i.LineNumber.Line == lineNumber.Line);

        /// <summary>The items are kept by line, not by copy: a deleted copy leaves the lines as they are.</summary>
        public void DeleteCombination(int combinationId, short copyNo)
        {
        }
    }
}
