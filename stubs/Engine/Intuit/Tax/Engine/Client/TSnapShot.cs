// Stand-in for the host tax engine: Intuit.Tax.Engine.Client.TSnapShot, the amounts of a return kept at a point in
// time (last year's return at carry-forward, a filed return for an adjustment request), found again by field code
// or by line number.
using System.Collections.Generic;
using System.Linq;
using Intuit.Tax.Engine.Group;
using ProFileTL.Language;
using ProFileTL.Field;
using ProFileTL.Snapshot;

namespace Intuit.Tax.Engine.Client
{
    public class TSnapShot : ISnapShot
    {
        private sealed class TSnapShotItem : ISnapShotItem
        {
            public IFieldCode FieldCode { get; set; }
            public ILineNumber LineNumber { get; set; }
            public decimal R { get; set; }
        }

        private readonly List<TSnapShotItem> FItems = new List<TSnapShotItem>();
        private readonly TGPClient FClient;

        /// <summary>A snapshot kept by that return (its combinations are that return's).</summary>
        public TSnapShot(TGPClient client)
        {
            FClient = client;
        }

        public int Count => FItems.Count;
        /// <summary>What the snapshot is of (e.g. "Filed return"), as the host lists it.</summary>
        public string Description { get; set; } = string.Empty;

        public void Add(IFieldCode fieldCode, decimal value) => FItems.Add(new TSnapShotItem { FieldCode = fieldCode, R = value });

        public void Add(ILineNumber lineNumber, decimal value) => FItems.Add(new TSnapShotItem { LineNumber = lineNumber, R = value });

        /// <summary>Adds the line amounts of another snapshot.</summary>
        public void AddLines(TSnapShot other) => FItems.AddRange(other.FItems.Where(i => i.LineNumber != null).Select(i => new TSnapShotItem { LineNumber = i.LineNumber, R = i.R }));

        public ISnapShotItem FindFieldCode(IFieldCode fieldCode) => FItems.FirstOrDefault(i => i.FieldCode != null && i.FieldCode.Equals(fieldCode));

        public ISnapShotItem FindLineNumber(ILineNumber lineNumber) =>
            FItems.FirstOrDefault(i => i.LineNumber != null && lineNumber != null && i.LineNumber.Line == lineNumber.Line);

        /// <summary>Drops the amounts of that copy of the combination's forms; the later copies move down one.</summary>
        public void DeleteCombination(int combinationId, short copyNo)
        {
            var groupIDs = new HashSet<int>(FClient.Groups.OfType<TMultiForm>().Where(f => f.CombinationID == combinationId).Select(f => f.GroupID));
            FItems.RemoveAll(i => i.FieldCode != null && groupIDs.Contains(i.FieldCode.GroupID) && i.FieldCode.CopyNo == copyNo);
            foreach (TSnapShotItem item in FItems.Where(i => i.FieldCode != null && groupIDs.Contains(i.FieldCode.GroupID) && i.FieldCode.CopyNo > copyNo).ToList())
            {
                IFieldCode code = item.FieldCode;
                item.FieldCode = TFieldCode.GetFieldCode(code.GroupID, code.CopyNo - 1, code.SlipNo, code.Index, code.FDType);
            }
        }
    }
}
