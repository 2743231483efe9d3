/*
 * Builds the same cached inventory drop-down as TCAISInventoryList, except that codes found in
 * ExclusionListSection8 are left out.
 */
namespace Intuit.Tax.Canada.T12011.Client
{
	using System;
	using System.Linq;
	using Intuit.Tax.Engine.Client;
	using Intuit.Tax.Engine.Collections;
	using Intuit.Tax.Engine.Field;
	using Intuit.Tax.Engine.Misc;
	using Intuit.Tax.Engine;
	using ProFileTL.Client;
	using ProFileTL.Collection;
	using ProFileTL.Field;
	using ProFileTL.FormSet;

	public class TCAISInventoryListSection8 : FieldPlugIn
	{
		public override IStringList GetStringList(IGPClient AGPClient, IFieldCode AFieldCode, ushort ALanguageID)
		{
			// The list is rebuilt only when none exists or the language ID has changed, so a
			// cached list keeps the exclusions in force when it was built.
			if ((FLineList == null) || (FLineList.LanguageID != ALanguageID))
			{
				FLineList = new TLineList();
				FLineList.LanguageID = ALanguageID;
				FLineList.Sorted = true;
				ISparseStrings SparseStrings = AGPClient.GPFormSet.GetLanguageSet(LanguageType.English).Strings;
				for (int index = 0; index < T12011CAISAttachments.CAISInventoryArray.Length; index++)
				{
					// Each inventory code is checked against the exclusion list. A code found
					// there never reaches the drop-down, and the sorted list orders the rest.
					if (!T12011CAISAttachments.ExclusionListSection8.Contains(T12011CAISAttachments.CAISInventoryArray[index].Code))
					{
						FLineList.AddNumber(SparseStrings[T12011CAISAttachments.CAISInventoryArray[index].ResourceCode], T12011CAISAttachments.CAISInventoryArray[index].Code);
					}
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
