/*
 * Builds a sorted drop-down from T12011CAISAttachments.CAISDistrictArray, filtered by the province
 * code held in byte 10 of the field's group. Captions come from the current-language string set,
 * and each entry is paired with its district code.
 */
namespace Intuit.Tax.Canada.T12011.Client
{
	using Intuit.Tax.Canada.T1;
	using Intuit.Tax.Engine.Collections;
	using Intuit.Tax.Engine.Field;
	using Intuit.Tax.Engine.Group;
	using Intuit.Tax.Engine.Misc;
	using Intuit.Tax.ProfileSupport.Province;
	using ProFileTL.Client;
	using ProFileTL.Collection;
	using ProFileTL.Field;
	using ProFileTL.FormSet;

	public class TCAISDistrictList : FieldPlugIn
	{
		public override IStringList GetStringList(IGPClient AGPClient, IFieldCode AFieldCode, ushort ALanguageID)
		{
			var QualifyingProvince = T1Province.txProvUnknown;
			// Passing true creates the group if it is missing; if the result is still null, the
			// province stays unknown.
			var group = ((Engine.Client.TGPClient)((T12011Client)AGPClient)).GroupByFieldCode(AFieldCode, true);
			if (group != null)
			{
				QualifyingProvince = (T1Province)group.B[10];
			}

			ISparseStrings SparseStrings = AGPClient.GPFormSet.GetLanguageSet(LanguageType.Current).Strings;
			FLineList = new TLineList { Sorted = true, LanguageID = ALanguageID };
			foreach (TCAISDistrictItem district in T12011CAISAttachments.CAISDistrictArray)
			{
				// An unknown province lists every district; otherwise only districts whose
				// QualifyingProvince matches are listed.
				if ((district.QualifyingProvince == QualifyingProvince) || (QualifyingProvince == T1Province.txProvUnknown))
				{
					FLineList.AddNumber(SparseStrings[district.ResourceCode], district.Code);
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
