#region Using Directives

using System;
using Intuit.Tax.Engine;
using Intuit.Tax.Engine.Misc;
using Intuit.Tax.Engine.Collections;
using Intuit.Tax.Engine.Client;
using Intuit.Tax.Engine.Field;
using Intuit.Tax.Canada.T1;

using ProFileTL;
using ProFileTL.FormSet;
using ProFileTL.Field;
using ProFileTL.Group;
using ProFileTL.Language;
using ProFileTL.Module;
using ProFileTL.Collection;
using ProFileTL.Client;

using Intuit.Tax.ProfileSupport.Util;

#endregion

namespace Intuit.Tax.Canada.T12012.Client
{
    /// <summary>
    /// This is the Employer SIC Code
    /// </summary>
    public class BusinessSICCode : FieldPlugIn
    {
        /// <summary>
        /// This chooses which code group feeds both the pick dialog and the string list.
        /// </summary>
        TSICGroup BusinessGroup;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="ABusinessGroup">Group this instance is for</param>
        protected BusinessSICCode(TSICGroup ABusinessGroup)
        {
            BusinessGroup = ABusinessGroup;
        }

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
                string Value = string.Empty;
                // Look for a group at the current scope
                ISingleGroup SlipGroup = ((TGPClient)AGPClient.ObjectPointer).GroupByFieldCode(AFieldCode, false);
                if (SlipGroup != null)
                    Value = SlipGroup.S[AFieldCode.Index];

                TGPStringList T1SICGPList = GetSCIList(AGPClient) as TGPStringList;

                // When the list is not a TGPStringList, the cast yields null and the dialog is
                // skipped.
                if (T1SICGPList != null && AGPClient.GPFormSet.GPServices.PickList3ColsDialog(T1SICGPList, ref Value))
                {
                    // The group is created only after the user confirms a choice.
                    if (SlipGroup == null)
                        SlipGroup = AGPClient.GroupByFieldCode(AFieldCode, true);
                    if (SlipGroup != null)
                        SlipGroup.S[AFieldCode.Index] = Value;
                }
            }
        }

        private IStringList GetSCIList(IGPClient AGPClient)
        {
            // This returns the plain list for the three-column dialog, while GetStringList returns
            // the variant with numbers.
            return(T12012NAICSAttachments.GetSixDigitSICList(BusinessGroup, AGPClient.GPFormSet));
        }

        /// <summary>
        /// Get a list of string for a particular field
        /// </summary>
        /// <param name="AGPClient">pointer of instance the formset containing this field</param>
        /// <param name="AFieldCode">FieldCode</param>
        /// <param name="ALanguageID">Language which we should get the string list into</param>
        /// <returns>internal stringlist</returns>
        public override IStringList GetStringList(IGPClient AGPClient, IFieldCode AFieldCode, ushort ALanguageID)
        {
            return (T12012NAICSAttachments.GetSixDigitSICListWithNumber(BusinessGroup, AGPClient.GPFormSet));
        }

        /// <summary>
        /// Can this field has a stringlist.
        /// </summary>
        /// <param name="AGPClient">pointer of instance the formset containing this field</param>
        /// <param name="AFieldCode">Fieldcode of current field.</param>
        /// <returns>Return true if it has a stringlist.</returns>
        public override bool HasStringList(IGPClient AGPClient, IFieldCode AFieldCode)
        {
            return true;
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
        public override string GetVerb(IGPClient AGPClient, int AVerbId, IFieldCode AFieldCode,
                                        out string Hint, out int HelpContext, out int AShortCutValue)
        {
            ISparseStrings Strings = AGPClient.GPFormSet.Strings;
            if (AVerbId == 0)
            {
                Hint = Strings[T12012Main.mstNAICSCodeHint];
                HelpContext = 0;
                AShortCutValue = 117;
                return Strings[T12012Main.mstNAICSCodeCaption];
            }
            // Unlike the other pickers, unknown verbs get empty values here instead of going to
            // the base class.
            Hint = string.Empty;
            HelpContext = 0;
            AShortCutValue = 0;
            return string.Empty;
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
    /// T2125 SIC Code
    /// </summary>
    public class T2125SICCode : BusinessSICCode
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public T2125SICCode() :
            base(TSICGroup.Business)
        { }
    }

    /// <summary>
    /// T5013 SIC Code
    /// </summary>
    public class T5013SICCode : BusinessSICCode
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public T5013SICCode() :
            base(TSICGroup.Corporation)
        { }
    }

    /// <summary>
    /// T2121 SIC Code
    /// </summary>
    public class T2121SICCode : BusinessSICCode
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public T2121SICCode() :
            base(TSICGroup.Fishing)
        { }
    }

    /// <summary>
    /// T2042 SIC Code
    /// </summary>
    public class T2042SICCode : BusinessSICCode
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public T2042SICCode() :
            base(TSICGroup.Farming)
        { }
    }

    /// <summary>
    ///  RL15 SIC Code
    /// </summary>
    public class RL15SICCode : BusinessSICCode
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public RL15SICCode() :
            base(TSICGroup.Corporation)
        { }
    }

    /// <summary>
    ///  TP1 T1229 Farming SIC Code
    /// </summary>
    public class TP1FarmingSICCode : BusinessSICCode
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public TP1FarmingSICCode() :
            base(TSICGroup.Farming)
        { }
    }

    /// <summary>
    ///  TP1 T1164 Fishing SIC Code
    /// </summary>
    public class TP1FishingSICCode : BusinessSICCode
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public TP1FishingSICCode() :
            base(TSICGroup.Fishing)
        { }
    }

    /// <summary>
    ///  TP80 SIC Code
    /// </summary>
    public class TP80SICCode : BusinessSICCode
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public TP80SICCode() :
            base(TSICGroup.Business)
        { }
    }
}
