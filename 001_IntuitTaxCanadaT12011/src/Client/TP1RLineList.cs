/*
 * Builds a sorted drop-down of line numbers and descriptions from the form set's line-information
 * list. Only primitive, non-date lines are kept, and only those that match the client's province
 * mask, have bit 16 or 32 set in Flags, and belong to the TP1 or TP1ScheduleE group.
 */
namespace Intuit.Tax.Canada.T12011.Client
{
	using Intuit.Tax.Engine;
	using Intuit.Tax.Engine.Client;
	using Intuit.Tax.Engine.Collections;
	using Intuit.Tax.Engine.Field;
	using Intuit.Tax.Engine.Misc;
	using Intuit.Tax.ProfileSupport.Util;
	using ProFileTL.Client;
	using ProFileTL.Collection;
	using ProFileTL.Evaluator;
	using ProFileTL.Field;
	using ProFileTL.Language;
	using ProFileTL.Module;
	using System;

	public class TP1RLineList : FieldPlugIn
	{
		public override IStringList GetStringList(IGPClient AGPClient, IFieldCode AFieldCode, ushort ALanguageID)
		{
			var clientTP1 = (T12011Client)AGPClient;
			FLineList = new Engine.Misc.TLineList();
			FLineList.LanguageID = ALanguageID;
			var lineInformationList = ((Engine.Client.TGPClient)clientTP1).GPFormSet.LineInformationList;
			uint provinceMask = ((Engine.Client.TGPClient)clientTP1).GetProvinceMask();
			for (var i = 0; i < lineInformationList.Count; i++)
			{
				var dictionaryItem = lineInformationList[i];
				if (dictionaryItem.FieldCode.FDType == FieldData.gfdPrimative && dictionaryItem.ArgType != ArgumentType.atDate && (((uint)dictionaryItem.ProvinceMask) & provinceMask) != 0U && (((dictionaryItem.Flags & 16) != 0) || ((dictionaryItem.Flags & 32) != 0)) && (dictionaryItem.FieldCode.GroupID == clientTP1.TP1.GroupID || dictionaryItem.FieldCode.GroupID == clientTP1.TP1ScheduleE.GroupID))
				{
					// If parsing yields 0, the text is parsed again with dots replaced by commas,
					// to cover a decimal separator the first parse rejected; a line that still
					// fails stays 0.
					var num = StrUtil.DelphiStrToFloatDef(dictionaryItem.LineNumber.Line, 0m);
					if (num == 0m)
					{
						num = StrUtil.DelphiStrToFloatDef(dictionaryItem.LineNumber.Line.Replace(".", ","), 0m);
					}

					// The text is the number right-aligned to width 3 with at most one decimal,
					// then a colon and the description. The stored number is the floored value, so
					// 12.5 is stored as 12.
					FLineList.AddNumber($"{num.ToString("0.#", WinUtil.OSCulture),3}:{dictionaryItem.Description}", (int)Math.Floor(num));
				}
			}

			FLineList.Sort();
			return FLineList;
		}

		public override bool HasStringList(IGPClient AGPClient, IFieldCode AFieldCode)
		{
			return true;
		}
	}
}
