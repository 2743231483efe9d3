using System;
using ProFileTL;
using ProFileTL.Field;
using ProFileTL.Client;
using ProFileTL.Collection;
using Intuit.Tax.Canada.T1;
using Intuit.Tax.Engine;
using Intuit.Tax.Engine.Field;
using Intuit.Tax.Engine.Misc;
using Intuit.Tax.Engine.Collections;
using ProFileTL.Language;
using Intuit.Tax.Canada.T12012.Client;

namespace Intuit.Tax.Canada.T12012.Client
{
	/// <summary>
	/// This is the Income Code
	/// </summary>
	public class T5013IncomeCode : FieldPlugIn
	{
        #region const

        /// <summary>
        /// Each entry pairs an internal code stored in the slip (first) with the code shown and
        /// picked in the list (second); the resource string supplies the label. Lookups go from
        /// shown code to internal code, so shown codes must stay unique.
        /// </summary>
        private static readonly T5013IncomeItem[] T5013Array = new T5013IncomeItem[] {
			new T5013IncomeItem(20, 009,  T12012Main.mstT5013LPFarming),
            new T5013IncomeItem(21, 010,  T12012Main.mstT5013LPFishing),
            new T5013IncomeItem(22, 011,  T12012Main.mstT5013LPBusiness),
            new T5013IncomeItem(23, 012,  T12012Main.mstT5013LPRental),
            new T5013IncomeItem(35, 003,  T12012Main.mstT5013BusinessIncome),
            new T5013IncomeItem(37, 004,  T12012Main.mstT5013ProfessionalIncome),
            new T5013IncomeItem(39, 005,  T12012Main.mstT5013CommissionIncome),
            new T5013IncomeItem(41, 006,  T12012Main.mstT5013FarmingIncome),
            new T5013IncomeItem(43, 007,  T12012Main.mstT5013FishingIncome),
            new T5013IncomeItem(30, 002,  T12012Main.mstT5013OtherIncome),
        };

        #endregion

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
                T12012Client Client = (T12012Client)AGPClient.ObjectPointer;
                TLineList ItemList = new TLineList();
                int i;

                // Each label drops its first four characters before it is shown, so every resource
                // string here must be at least four characters long or Substring throws.
                for (i = 0; i < T5013Array.Length; i++)
                    ItemList.AddObject(AGPClient.ResourceStrings[T5013Array[i].ResourceCode].Substring(4), T5013Array[i].Code);

                string Value = string.Empty;

                if (AGPClient.GPFormSet.GPServices.PickListDialog(ItemList, ref Value))
                {
                    int nValue;
                    // A pick that is not a number becomes 0, which matches no entry, so the field
                    // is then cleared to 0.
                    if (!Int32.TryParse(Value, out nValue))
                        nValue = 0;

                    int IncomeCode = 0;
                    // The loop stops at the first match, so with duplicate shown codes only the
                    // earlier entry counts.
                    for (i = 0; i < T5013Array.Length && IncomeCode == 0; i++)
                    {
                        if (nValue == T5013Array[i].Code)
                            IncomeCode = T5013Array[i].InternalCode;
                    }

                    // Writing past the last slip would fail, so the table is first grown to SlipNo
                    // + 1 groups; for example SlipNo 3 with 2 groups gives 4 groups.
                    if (Client.T5013Table.GroupCount > AFieldCode.SlipNo)
                        Client.T5013Table[AFieldCode.SlipNo].B[AFieldCode.Index] = (byte)IncomeCode;
                    else
                    {
                        Client.T5013Table.GroupCount = AFieldCode.SlipNo + 1;
                        Client.T5013Table[AFieldCode.SlipNo].B[AFieldCode.Index] = (byte)IncomeCode;
                    }
                }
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

            if (AVerbId == 0)
            {
                Hint = Strings[T12012Main.mstT5013IncomeCodeHint];
                HelpContext = 0;
                // Verb 0 uses the same shortcut value, 117, as the other pickers in this set.
                AShortCutValue = 117;
                return Strings[T12012Main.mstT5013IncomeCodeCaption];
            }

            // Any other verb id falls back to the base class.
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

    }
}
