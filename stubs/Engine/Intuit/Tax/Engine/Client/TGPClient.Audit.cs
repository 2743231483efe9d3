// Stand-in for the host tax engine: Intuit.Tax.Engine.Client.TGPClient, what a calculation records on a return:
// its audits, the forms used (and how many, for the invoice) and the field
// plug-ins the module registered.
using System;
using System.Collections.Generic;
using System.Linq;
using Intuit.Tax.Engine.Audit;
using Intuit.Tax.Engine.Group;
using ProFileTL;
using Intuit.Tax.Engine.Field;
using ProFileTL.Field;
using ProFileTL.Form;
using ProFileTL.FormSet;
using ProFileTL.Group;
using ProFileTL.Misc;

namespace Intuit.Tax.Engine.Client
{
    public abstract partial class TGPClient
    {
        /// <summary>The audits raised on the return, in the order they were raised.</summary>
        public List<TAuditItem> Audits { get; } = new List<TAuditItem>();

        /// <summary>The entries of the return that refer to the form set's e-file and EDI error records.</summary>
        public readonly List<TAuditRef> auditList = new List<TAuditRef>();

        public void AddAudit(int auditID) => Audits.Add(new TAuditItem { AuditID = auditID });

        public void AddAudit(int auditID, int param1, int param2) =>
            Audits.Add(new TAuditItem { AuditID = auditID, Param1 = param1, Param2 = param2 });

        public void AddAudit(int auditID, decimal[] values, int param1, int param2) =>
            Audits.Add(new TAuditItem { AuditID = auditID, Values = values, Param1 = param1, Param2 = param2 });

        public void AddAudit2(int auditID, ISingleGroup group) => AddAudit2(auditID, group, OFDType.ofdReal, -1);

        /// <summary>Raises the audit on the field and returns it (callers may mark it reviewed).</summary>
        public TAuditItem AddAudit2(int auditID, ISingleGroup group, OFDType fieldType, int index = -1, params object[] args)
        {
            var audit = new TAuditItem { AuditID = auditID, Group = group, FieldType = fieldType, Index = index, Args = args };
            Audits.Add(audit);
            return audit;
        }

        public void AddAuditForm(int auditID, int formID, int copyNo) =>
            Audits.Add(new TAuditItem { AuditID = auditID, FormID = formID, CopyNo = copyNo });

        /// <summary>The layout of a form; the plainest form set describes none.</summary>
        public IFormInformationAbstract GetFormInformation(int formID) => null;

        /// <summary>A reference to the form of that unique name (copy 0).</summary>
        public IFieldRef GetFieldRef(string fieldName, string formUniqueName) =>
            new TFieldRef { FormID = (short)(GPFormSet?.GetFormIDFromUniqueName(formUniqueName) ?? -1) };

        /// <summary>Lists the form copy in the return's form explorer (the forms the return uses).</summary>
        public void MarkFormUsed(IFieldRef fieldRef)
        {
            int index = -1;
            ExplorerSelectionList.Find(new File.TFileFormRecord { FieldRef = new TFieldRef { FormID = fieldRef.FormID, CopyNo = fieldRef.CopyNo } }, ref index);
        }

        public bool IsFormUsed(IFormInformationAbstract formInformation, int formID, int copyNo) =>
            ExplorerSelectionList.Exists(r => r.FieldRef.FormID == formID && r.FieldRef.CopyNo == copyNo);

        /// <summary>The copies of the form that are used.</summary>
        public int UsedFormCount(int formID) => ExplorerSelectionList.Count(r => r.FieldRef.FormID == formID);

        /// <summary>The used rows of the tables, over all their copies.</summary>
        public int UsedSlipCount(int formID, params TMultiExpanding[] tables)
        {
            int count = 0;
            foreach (TMultiExpanding table in tables)
            {
                for (int copy = 0; copy < table.CopyCount; copy++)
                    count += table[copy].UsedSlipCount;
            }
            return count;
        }

        /// <summary>The title of a form copy: the form's text in the language, then the copy's number.</summary>
        public string GetTitleFromID(TTitleVariation variation, int formID, int copyNo, uint flags, int languageID)
        {
            IGPFormSet formSet = GPFormSet;
            string title = formSet?.GetLanguageSet(languageID == Form.TGPFormSet.FrenchLanguageID ? LanguageType.French : LanguageType.English)?.Strings[formID] ?? string.Empty;
            return string.Format("{0}:{1}", title, copyNo + 1);
        }

        /// <summary>A new field plug-in of the class of that name that the module registered, or null.</summary>
        public Field.FieldPlugIn GetFieldPlugIn(string plugInName)
        {
            Type type = (GPFormSet as Form.TGPFormSet)?.PlugIns.FirstOrDefault(t => t.Name == plugInName);
            return type == null ? null : Activator.CreateInstance(type) as Field.FieldPlugIn;
        }
    }
}
