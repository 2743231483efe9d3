#region Using Directives

using System;
using System.Collections.Generic;
using Intuit.Tax.Engine;
using Intuit.Tax.Engine.Collections;
using Intuit.Tax.Engine.Client;
using Intuit.Tax.Engine.Field;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Misc;
using Intuit.Tax.Canada.T1;
using ProFileTL;
using ProFileTL.Field;
using ProFileTL.FormSet;
using ProFileTL.Collection;
using ProFileTL.Language;
using ProFileTL.Client;
using ProFileTL.Module;

using Intuit.Tax.ProfileSupport.Util;

#endregion

namespace Intuit.Tax.Canada.T12012.Client
{
    /// <summary>
    /// T1164 NISA Code used on Section 10
    /// </summary>
    public class T1164NISACode : FieldPlugIn
    {
        /// <summary>
        /// This field will handle the double click.
        /// </summary>
        /// <returns>Return true if we want to handle the double click</returns>
        public override bool AllowDoubleClick()
        {
            return true;
        }

        /// <summary>
        /// Excesion lists for each attachment
        /// </summary>
        protected List<int> exclusions = new List<int>();

        /// <summary>
        /// Pick a set where values ranges easily
        /// </summary>
        protected virtual void SetExclusionSet()
        {
            // The base class excludes nothing, so every code in the array is shown. Subclasses
            // replace the list for their own section.
            exclusions = new List<int>();
        }

        /// <summary>
        /// Execute double click
        /// </summary>
        /// <param name="AGPClient">pointer of instance the form set containing this field</param>
        /// <param name="AVerbId">Verb id</param>
        /// <param name="AFieldCode">Fieldcode of current field.</param>
        public override void Execute(IGPClient AGPClient, int AVerbId, IFieldCode AFieldCode)
        {
            if (AVerbId == 0)
            {
                // The group is created when it is missing, so the current value can be read.
                TSingleGroup CurrentLine = ((TGPClient)(T12012Client)AGPClient).GroupByFieldCode(AFieldCode, true);
                string Value = "0";

                if (CurrentLine != null)
                    Value = Math.Truncate(CurrentLine.R[AFieldCode.Index]).ToString();

                TLineList ItemList = new TLineList();
                ItemList.Sorted = true;
                ISparseStrings Strings = AGPClient.GPFormSet.GetLanguageSet(LanguageType.ResourceLanguage).Strings;

                // The exclusion list is rebuilt before each dialog, so a subclass override always
                // applies.
                SetExclusionSet();
                foreach (TNISAItem Item in T12012Attachments.NISAArray)
                {
                    if (!exclusions.Contains(Item.Code))
                    {
                        ItemList.AddObject(Strings[Item.ResourceCode], Item.Code);
                    }
                }

                if (AGPClient.GPFormSet.GPServices.PickListDialog(ItemList, ref Value))
                    if (CurrentLine != null)
                        CurrentLine.R[AFieldCode.Index] = StrUtil.StrToIntDef(Value, 0);
            }
        }

        /// <summary>
        /// Get the verb information (tool tip, hint and context help ID and caption
        /// </summary>
        /// <param name="AGPClient">pointer of instance the formset containing this field</param>
        /// <param name="AVerbId">VerbId between 0 and GetVerbCount-1</param>
        /// <param name="AFieldCode">FieldCode of current field.</param>
        /// <param name="Hint">Hint to be displayed</param>
        /// <param name="HelpContext">Help Context if using multiple .HLP files</param>
        /// <param name="AShortCutValue">Keyboard short cut -- usually equal to ctrl-D (if verb 0)</param>
        /// <returns>Caption to appear on button.</returns>
        public override string GetVerb(IGPClient AGPClient, int AVerbId, IFieldCode AFieldCode, out string Hint, out int HelpContext, out int AShortCutValue)
        {
            ISparseStrings Strings = AGPClient.GPFormSet.Strings;
            // The shortcut and help context are set for every verb id, because out parameters must
            // be assigned on every path.
            AShortCutValue = 117;
            string Result = String.Empty;
            HelpContext = 0;
            if (AVerbId == 0)
            {
                Result = Strings[T12012Main.mstNISACodeCaption];
                Hint = Strings[T12012Main.mstNISACodeHint];
            }
            else
            {
                Hint = string.Empty;
            }

            return Result;
        }

        /// <summary>
        /// How many verbs (command button) is there for this field
        /// </summary>
        /// <param name="AGPClient">pointer of instance the formset containing this field</param>
        /// <param name="AFieldCode">Fieldcode of current field.</param>
        /// <returns>Number of verbs</returns>
        public override int GetVerbCount(IGPClient AGPClient, IFieldCode AFieldCode)
        {
            return 1;
        }
    }

    /// <summary>
    /// T1164 NISA Code used on Section 4
    /// </summary>
    public class T1164NISACodeSection4 : T1164NISACode
    {
        /// <summary>
        /// Creates the exception list for the balancing attachment Section 4
        /// </summary>
        protected override void SetExclusionSet()
        {
            exclusions = new List<int>();
            exclusions.AddRange(T12012Attachments.ExclusionListSection4);
        }
    }

    /// <summary>
    /// T1164 NISA Code used on Section 11
    /// </summary>
    public class T1164NISACodeSection11 : T1164NISACode
    {
        /// <summary>
        /// Creates the exception list for the balancing attachment Section 11
        /// </summary>
        protected override void SetExclusionSet()
        {
            exclusions = new List<int>();
            exclusions.AddRange(T12012Attachments.ExclusionListSection11);
        }
    }

    /// <summary>
    /// T1164 NISA Code used on Section 5
    /// </summary>
    public class T1164NISACodeSection5 : T1164NISACode
    {
        /// <summary>
        /// Creates the exception list for the balancing attachment Section 5
        /// </summary>
        protected override void SetExclusionSet()
        {
            exclusions = new List<int>();
            exclusions.AddRange(T12012Attachments.ExclusionListSection5);
        }
    }
}
