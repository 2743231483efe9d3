#region Using Directives

using Intuit.Tax.Canada.T12011.EFile;
using Intuit.Tax.Canada.T12011.Client;
using System;
using System.Collections.Generic;
using ProFileTL;
using ProFileTL.Language;
using ProFileTL.Client;
using ProFileTL.Collection;
using ProFileTL.Module;
using ProFileTL.Field;
using ProFileTL.FormSet;

using Intuit.Tax.Canada.T1;
using Intuit.Tax.Engine;
using Intuit.Tax.Engine.Client;
using Intuit.Tax.Engine.Field;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Misc;
using Intuit.Tax.Engine.Collections;

using Intuit.Tax.ProfileSupport.Province;
using Intuit.Tax.ProfileSupport.Util;

#endregion

namespace Intuit.Tax.Canada.T12012.Client
{
    /// <summary>
    /// The CAIS district list
    /// </summary>
    public class TCAISDistrictList : FieldPlugIn
    {
        /// <summary>
        /// Get a list of string for a particular field
        /// </summary>
        /// <param name="AGPClient">pointer of instance the formset containing this field</param>
        /// <param name="AFieldCode">FieldCode</param>
        /// <param name="ALanguageID">Language which we should get the string list into</param>
        /// <returns>internal stringlist</returns>
        public override IStringList GetStringList(IGPClient AGPClient, IFieldCode AFieldCode, ushort ALanguageID)
        {
            // find the province of the corporation
            T1Province prov = T1Province.NotAssigned;
            TSingleGroup corporationRow = ((TGPClient)(T12012Client)AGPClient).GroupByFieldCode(AFieldCode, true);

            if (corporationRow != null)
                prov = (T1Province)corporationRow.B[10];

            ISparseStrings Strings = AGPClient.GPFormSet.GetLanguageSet(LanguageType.ResourceLanguage).Strings;

            // populate the district list 
            FLineList = new TLineList();
            // The list is sorted on its label text, not on the district code.
            FLineList.Sorted = true;
            FLineList.LanguageID = ALanguageID;
            foreach (TCAISDistrictItem district in T12012CAISAttachments.CAISDistrictArray)
            {
                // if there's no province or both province and district match
                if(district.QualifyingProvince == prov || prov == T1Province.NotAssigned)
                    FLineList.AddNumber(Strings[district.ResourceCode], district.Code);
            }
            return FLineList;
        }

        /// <summary>
        /// Check if field has a string list
        /// </summary>
        /// <param name="AGPClient">pointer of instance the formset containing this field</param>
        /// <param name="AFieldCode">FieldCode</param>
        /// <returns>true if field has a string list</returns>
        public override bool HasStringList(IGPClient AGPClient, IFieldCode AFieldCode)
        {
            return true;
        }
    }

    /// <summary>
    /// The CAIS district list
    /// </summary>
    public class TCAISDistrictListCode : FieldPlugIn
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
        /// Execute double click
        /// </summary>
        /// <param name="AGPClient">pointer of instance the form set containing this field</param>
        /// <param name="AVerbId">Verb id</param>
        /// <param name="AFieldCode">Fieldcode of current field.</param>
        public override void Execute(IGPClient AGPClient, int AVerbId, IFieldCode AFieldCode)
        {
            if (AVerbId == 0)
            {
                TSingleGroup CurrentLine = ((TGPClient)(T12012Client)AGPClient).GroupByFieldCode(AFieldCode, true);

                T1Province prov = T1Province.NotAssigned;
                string Value = "0";

                if (CurrentLine != null)
                {
                    // The province is read from the same row whose field is being edited.
                    prov = (T1Province)CurrentLine.B[10];
                    Value = Math.Truncate(CurrentLine.R[AFieldCode.Index]).ToString();
                }

                TLineList ItemList = new TLineList();
                ItemList.Sorted = true;
                ISparseStrings Strings = AGPClient.GPFormSet.GetLanguageSet(LanguageType.ResourceLanguage).Strings;

                foreach (TCAISDistrictItem Item in T12012CAISAttachments.CAISDistrictArray)
                {
                    if (Item.QualifyingProvince == prov || prov == T1Province.NotAssigned)
                        ItemList.AddObject(Strings[Item.ResourceCode], Item.Code);
                }

                // When no group exists the dialog still opens, but the choice is dropped.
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
            // The captions come from the Original language set, while the items come from the
            // ResourceLanguage set.
            ISparseStrings Strings = AGPClient.GPFormSet.GetLanguageSet(LanguageType.Original).Strings;
            if (AVerbId == 0)
            {
                Hint = Strings[T12012Main.mstNISACodeHint];
                HelpContext = 0;
                AShortCutValue = 117;
                return Strings[T12012Main.mstNISACodeCaption];
            }
            else
                return base.GetVerb(AGPClient, AVerbId, AFieldCode, out Hint, out HelpContext, out AShortCutValue);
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
    /// Used to pick qualifying financial statements income
    /// </summary>
    public class TNISAQualifyingIncomeSection4 : TNISAQualifyingIncome
    {
        /// <summary>
        /// Sets the exclusion list to the items not valid for section 4
        /// </summary>
        protected override void SetExclusionSet()
        {
            // Only the exclusion list differs from the base class; the rest comes from
            // TNISAQualifyingIncome.
            exclusions = new List<int>();
            exclusions.AddRange(T12012Attachments.ExclusionListSection4);
        }
    }

    /// <summary>
    /// Used to pick qualifying financial statements income
    /// </summary>
    public class TNISAQualifyingIncomeSection5 : TNISAQualifyingIncome
    {
        /// <summary>
        /// Sets the exclusion list to the items not valid for section 5
        /// </summary>
        protected override void SetExclusionSet()
        {
            exclusions = new List<int>();
            exclusions.AddRange(T12012Attachments.ExclusionListSection5);
        }
    }
}
