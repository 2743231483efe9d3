#region Using Directives

using Intuit.Tax.Canada.T12011.EFile;
using System;
using System.Collections.Generic;
using Intuit.Tax.Engine;
using Intuit.Tax.Engine.Collections;
using Intuit.Tax.Engine.Client;
using Intuit.Tax.Engine.Field;
using Intuit.Tax.Engine.Misc;
using ProFileTL;
using ProFileTL.Field;
using ProFileTL.FormSet;
using ProFileTL.Collection;
using ProFileTL.Language;
using ProFileTL.Client;

#endregion

namespace Intuit.Tax.Canada.T12012.Client
{
	/// <summary>
	/// CAIS inventory income list for Workbench window for T2012
	/// </summary>
	public class TCAISInventoryList : FieldPlugIn
	{
		/// <summary>
		/// Get the String List to show the Stinger items
		/// </summary>
		/// <param name="AGPClient">pointer of instance the formset containing this field</param>
		/// <param name="AFieldCode">FieldCode</param>
		/// <param name="ALanguageID">Language which we should get the string list into</param>
		/// <returns>internal stringlist</returns>
		public override IStringList GetStringList(IGPClient AGPClient, IFieldCode AFieldCode, ushort ALanguageID)
		{
			// The list is cached and rebuilt only on the first call or when the language changes.
			if (FLineList == null || FLineList.LanguageID != ALanguageID)
			{
				FLineList = new TLineList();
				FLineList.LanguageID = ALanguageID;
				FLineList.Sorted = true;
				// The labels always come from the Original language set, whatever ALanguageID is.
				ISparseStrings Strings = AGPClient.GPFormSet.GetLanguageSet(LanguageType.Original).Strings;
				for (int i = 0; i < T12012CAISAttachments.CAISInventoryArray.Length; i++)
				{
					FLineList.AddNumber(Strings[T12012CAISAttachments.CAISInventoryArray[i].ResourceCode], T12012CAISAttachments.CAISInventoryArray[i].Code);
				}
			}
			return FLineList;
		}

		/// <summary>
		/// Check of field has a string list
		/// </summary>
		/// <param name="AGPClient">pointer of instance the formset containing this field</param>
		/// <param name="AFieldCode">FieldCode</param>
		/// <returns>true if field has a string list</returns>
		public override bool HasStringList(IGPClient AGPClient, IFieldCode AFieldCode)
		{
			return true;
		}
	}
}
