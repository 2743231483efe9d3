namespace Intuit.Tax.Canada.T12012.Client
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
	using System.Linq;
	using ProFileTL.FormSet;

	/// <summary>
	/// Lists NISA items, leaving out any code a subclass excludes. Unlike the purchase list, ncMAX
	/// items are not filtered out here.
	/// </summary>
	public class TNISAQualifyingIncome : FieldPlugIn
	{
		protected List<int> exclusions = new List<int>();
		protected virtual void SetExclusionSet()
		{
			exclusions = new List<int>();
		}
		public override IStringList GetStringList(IGPClient AGPClient, IFieldCode AFieldCode, ushort ALanguageID)
		{
			// The list is returned from cache while the language is unchanged, so SetExclusionSet
			// runs only when the list is rebuilt.
			if ((FLineList != null) && (FLineList.LanguageID == ALanguageID))
			{
				return FLineList;
			}
			FLineList = new TLineList { Sorted = true, LanguageID = ALanguageID };
			SetExclusionSet();
			ISparseStrings SparseStrings = AGPClient.GPFormSet.GetLanguageSet(LanguageType.English).Strings;
			foreach (TNISAItem nisa in T12012Attachments.NISAArray)
			{
				if (!exclusions.Contains(nisa.Code))
				{
					FLineList.AddNumber(SparseStrings[nisa.ResourceCode], nisa.Code);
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
