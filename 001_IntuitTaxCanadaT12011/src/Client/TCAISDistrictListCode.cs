/*
 * Verb-driven counterpart of TCAISDistrictList. Execute opens a pick dialog of districts for the
 * group's province and stores the chosen code in the field's real-valued slot. The single verb
 * takes its caption and hint from the English string set, while the list captions use the current
 * language.
 */
namespace Intuit.Tax.Canada.T12011.Client
{
	using System;
	using Intuit.Tax.Canada.T1;
	using Intuit.Tax.Engine.Collections;
	using Intuit.Tax.Engine.Field;
	using Intuit.Tax.Engine.Group;
	using Intuit.Tax.Engine.Misc;
	using Intuit.Tax.ProfileSupport.Province;
	using Intuit.Tax.ProfileSupport.Util;
	using ProFileTL.Client;
	using ProFileTL.Collection;
	using ProFileTL.Field;
	using ProFileTL.FormSet;

	public class TCAISDistrictListCode : FieldPlugIn
	{
		public override bool AllowDoubleClick()
		{
			return true;
		}

		public override void Execute(IGPClient AGPClient, int AVerbId, IFieldCode AFieldCode)
		{
			if (AVerbId == 0)
			{
				var fieldCodeGroup = ((Engine.Client.TGPClient)((T12011Client)AGPClient)).GroupByFieldCode(AFieldCode, true);
				var QualifyingProvince = T1Province.txProvUnknown;
				var SelectedCode = "0";
				if (fieldCodeGroup != null)
				{
					QualifyingProvince = (T1Province)fieldCodeGroup.B[10];
					// The stored real is truncated to a whole number and turned into text so the
					// dialog can preselect it; 12.7 becomes "12". Without a group, "0" is used.
					SelectedCode = Math.Truncate(fieldCodeGroup.R[AFieldCode.Index]).ToString();
				}

				var UnifiedIndustryClassificationCoding = new TLineList { Sorted = true };
				ISparseStrings SparseStrings = AGPClient.GPFormSet.GetLanguageSet(LanguageType.Current).Strings;
				foreach (TCAISDistrictItem district in T12011CAISAttachments.CAISDistrictArray)
				{
					// This is the same filter as in TCAISDistrictList: an unknown province lists
					// every district.
					if ((district.QualifyingProvince == QualifyingProvince) || (QualifyingProvince == T1Province.txProvUnknown))
					{
						UnifiedIndustryClassificationCoding.AddObject(SparseStrings[district.ResourceCode], district.Code);
					}
				}

				// The value is written only when the dialog is confirmed and a group exists.
				if (AGPClient.GPFormSet.GPServices.PickListDialog(UnifiedIndustryClassificationCoding, ref SelectedCode) && (fieldCodeGroup != null))
				{
					// Text that is not an integer is stored as 0.
					fieldCodeGroup.R[AFieldCode.Index] = StrUtil.StrToIntDef(SelectedCode, 0);
				}
			}
		}

		public override string GetVerb(
	  IGPClient AGPClient,
	  int AVerbId,
	  IFieldCode AFieldCode,
	  out string Hint,
	  out int HelpContext,
	  out int AShortCutValue)
		{
			var SparseStrings = AGPClient.GPFormSet.GetLanguageSet(LanguageType.English).Strings;
			string result;

			if (AVerbId == 0)
			{
				Hint = SparseStrings[T12011Main.mstNISACodeHint];
				HelpContext = 0;
				AShortCutValue = 117;
				result = SparseStrings[T12011Main.mstNISACodeCaption];
			}
			else
				result = base.GetVerb(AGPClient, AVerbId, AFieldCode, out Hint, out HelpContext, out AShortCutValue);

			return result;
		}

		public override int GetVerbCount(IGPClient AGPClient, IFieldCode AFieldCode)
		{
			return 1;
		}
	}
}
