/*
 * Base field plug-in for industry-code fields. Each subclass passes one TSICGroup, which selects
 * the code list used both for the field's drop-down and for the pick dialog behind the single
 * verb. Execute reads the field's current text, shows a three-column pick list, and writes the
 * chosen string back only when the user confirms.
 */
namespace Intuit.Tax.Canada.T12011.Client
{
	using System;
	using Intuit.Tax.Canada.T1;
	using Intuit.Tax.Engine.Collections;
	using Intuit.Tax.Engine.Field;
	using Intuit.Tax.Engine.Misc;
	using ProFileTL.Client;
	using ProFileTL.Collection;
	using ProFileTL.Field;
	using ProFileTL.Group;

	public class BusinessSICCode : FieldPlugIn
	{
		private TSICGroup BusinessGroup;

		/// <summary>
		/// Protected, so only subclasses can fix the group; BusinessGroup is never changed
		/// afterwards.
		/// </summary>
		protected BusinessSICCode(TSICGroup ABusinessGroup)
		{
			BusinessGroup = ABusinessGroup;
		}

		public override bool AllowDoubleClick()
		{
			return true;
		}

		public override void Execute(IGPClient AGPClient, int AVerbId, IFieldCode AFieldCode)
		{
			if (AVerbId == 0)
			{
				string s = string.Empty;
				// Looks up the group without creating it, so cancelling the dialog leaves no new
				// group behind. The current text seeds the dialog's selection.
				ISingleGroup group = ((Intuit.Tax.Engine.Client.TGPClient)AGPClient.ObjectPointer).GroupByFieldCode(AFieldCode, false);
				if (group != null)
				{
					s = group.S[AFieldCode.Index];
				}

				// The dialog runs only when the list is a TGPStringList; any other list type skips
				// it without a message.
				if (GetSCIList(AGPClient) is TGPStringList list && list != null && AGPClient.GPFormSet.GPServices.PickList3ColsDialog(list, ref s))
				{
					if (group == null)
					{
						// The group is created only now, after the user has confirmed a choice.
						group = AGPClient.GroupByFieldCode(AFieldCode, true);
					}

					if (group != null)
					{
						group.S[AFieldCode.Index] = s;
					}
				}
			}
		}

		private IStringList GetSCIList(IGPClient AGPClient)
		{
			return T12011NAICSAttachments.GetSixDigitSICList(BusinessGroup, AGPClient.GPFormSet);
		}

		public override IStringList GetStringList(IGPClient AGPClient, IFieldCode AFieldCode, ushort ALanguageID)
		{
			return T12011NAICSAttachments.GetSixDigitSICListWithNumber(BusinessGroup, AGPClient.GPFormSet);
		}

		public override bool HasStringList(IGPClient AGPClient, IFieldCode AFieldCode)
		{
			return true;
		}

		public override string GetVerb(
		  IGPClient AGPClient,
		  int AVerbId,
		  IFieldCode AFieldCode,
		  out string Hint,
		  out int HelpContext,
		  out int AShortCutValue)
		{
			var SparseStrings = AGPClient.GPFormSet.Strings;
			string result;

			if (AVerbId == 0)
			{
				Hint = SparseStrings[T12011Main.mstNAICSCodeHint];
				HelpContext = 0;
				AShortCutValue = 117;
				result = SparseStrings[T12011Main.mstNAICSCodeCaption];
			}
			else
			{
				Hint = string.Empty;
				HelpContext = 0;
				AShortCutValue = 0;
				result = string.Empty;
			}

			return result;
		}

		public override int GetVerbCount(IGPClient AGPClient, IFieldCode AFieldCode)
		{
			return 1;
		}
	}
}
