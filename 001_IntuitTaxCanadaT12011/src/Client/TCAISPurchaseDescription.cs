/*
 * Builds a cached, sorted drop-down that combines NISAArray items and CAISExpenseCodeArray codes,
 * minus any codes in an exclusion list. Subclasses supply that list by overriding SetExclusionSet.
 */
namespace Intuit.Tax.Canada.T12011.Client
{
	using System;
	using System.Collections.Generic;
	using Intuit.Tax.Canada.T1;
	using Intuit.Tax.Engine.Client;
	using Intuit.Tax.Engine.Collections;
	using Intuit.Tax.Engine.Field;
	using Intuit.Tax.Engine.Misc;
	using Intuit.Tax.Engine.Group;
	using ProFileTL.Client;
	using ProFileTL.Collection;
	using ProFileTL.Field;
	using ProFileTL.FormSet;

	public class TCAISPurchaseDescription : FieldPlugIn
	{
		protected List<int> exclusions = new List<int>();

		/// <summary>
		/// Resets exclusions on each rebuild; the base class excludes nothing.
		/// </summary>
		protected virtual void SetExclusionSet()
		{
			exclusions = new List<int>();
		}

		public override IStringList GetStringList(IGPClient AGPClient, IFieldCode AFieldCode, ushort ALanguageID)
		{
			if ((FLineList != null) && (FLineList.LanguageID == ALanguageID))
			{
				return FLineList;
			}
			FLineList = new TLineList { Sorted = true, LanguageID = ALanguageID };
			// Runs only when the cache is rebuilt, after the language check, so the exclusions in
			// force are those of the latest rebuild.
			SetExclusionSet();
			ISparseStrings SparseStrings = AGPClient.GPFormSet.GetLanguageSet(LanguageType.English).Strings;
			foreach (TNISAItem nisa in T12011Attachments.NISAArray)
			{
				// Items in category ncMAX are always left out, and so is any excluded code.
				if (nisa.Category != TNISACategory.ncMAX && !(exclusions.Contains(nisa.Code)))
				{
					FLineList.AddNumber(SparseStrings[nisa.ResourceCode], nisa.Code);
				}
			}
			foreach (TCAISInventoryItem injv in T12011CAISAttachments.CAISExpenseCodeArray)
			{
				if (!exclusions.Contains(injv.Code))
				{
					FLineList.AddNumber(SparseStrings[injv.ResourceCode], injv.Code);
				}
			}
			return FLineList;
		}

		public override bool HasStringList(IGPClient AGPClient, IFieldCode AFieldCode)
		{
			return true;
		}
	}
}
