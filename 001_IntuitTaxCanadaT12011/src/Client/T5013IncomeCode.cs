/*
 * Lets the user pick a T5013 income type from a fixed table and stores the matching internal code
 * as a byte in the slip's T5013Table group. The pick list pairs each caption with its public Code.
 * Execute maps the chosen Code back to its InternalCode and grows the table when the slip does not
 * exist yet.
 */
namespace Intuit.Tax.Canada.T12011.Client
{
	using System;
	using Intuit.Tax.Engine;
	using Intuit.Tax.Engine.Client;
	using Intuit.Tax.Engine.Collections;
	using Intuit.Tax.Engine.Field;
	using Intuit.Tax.Engine.Misc;
	using ProFileTL.Client;
	using ProFileTL.Collection;
	using ProFileTL.Field;
	using Intuit.Tax.Canada.T1;

	public class T5013IncomeCode : FieldPlugIn
	{
		/// <summary>
		/// Each entry holds the code shown and returned by the dialog, the internal code that gets
		/// stored, and the caption resource; picking 35, for example, stores 3.
		/// </summary>
		private readonly static T5013IncomeItem[] T5013Array = new T5013IncomeItem[]
		{
		  new T5013IncomeItem(20, 9, T12011Main.mstT5013LPFarming),
		  new T5013IncomeItem(21, 10, T12011Main.mstT5013LPFishing),
		  new T5013IncomeItem(22, 11, T12011Main.mstT5013LPBusiness),
		  new T5013IncomeItem(23, 12, T12011Main.mstT5013LPRental),
		  new T5013IncomeItem(35, 3, T12011Main.mstT5013BusinessIncome),
		  new T5013IncomeItem(37, 4, T12011Main.mstT5013ProfessionalIncome),
		  new T5013IncomeItem(39, 5, T12011Main.mstT5013CommissionIncome),
		  new T5013IncomeItem(41, 6, T12011Main.mstT5013FarmingIncome),
		  new T5013IncomeItem(43, 7, T12011Main.mstT5013FishingIncome),
		  new T5013IncomeItem(30, 2, T12011Main.mstT5013OtherIncome)
		};

		public override bool AllowDoubleClick()
		{
			return true;
		}

		public override void Execute(IGPClient AGPClient, int AVerbId, IFieldCode AFieldCode)
		{
			if (AVerbId == 0)
			{
				var clientTP1 = (T12011Client)AGPClient.ObjectPointer;
				var lineList = new TLineList();
				for (var i = 0; i < T5013Array.Length; i++)
				{
					// The first four characters of each resource string are dropped before
					// display.
					lineList.AddObject(AGPClient.ResourceStrings[T5013Array[i].ResourceCode].Substring(4), T5013Array[i].Code);
				}

				var s = string.Empty;
				if (AGPClient.GPFormSet.GPServices.PickListDialog(lineList, ref s))
				{
					var i = 0;
					// Text that does not parse becomes 0, which matches no entry.
					if (!int.TryParse(s, out i))
					{
						i = 0;
					}

					var newCode = 0;
					// The loop stops at the first match. A code with no match leaves newCode at 0,
					// so 0 is written.
					for (var j = 0; j < T5013Array.Length && newCode == 0; j++)
					{
						if (i == T5013Array[j].Code)
						{
							newCode = T5013Array[j].InternalCode;
						}
					}

					if (clientTP1.T5013Table.GroupCount > AFieldCode.SlipNo)
					{
						clientTP1.T5013Table[AFieldCode.SlipNo].B[AFieldCode.Index] = (byte)newCode;
					}
					else
					{
						// Raising GroupCount to SlipNo + 1 creates the missing slip before the
						// write; with SlipNo 2 and two groups, the count becomes 3.
						clientTP1.T5013Table.GroupCount = AFieldCode.SlipNo + 1;
						clientTP1.T5013Table[AFieldCode.SlipNo].B[AFieldCode.Index] = (byte)newCode;
					}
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
			var SparseStrings = AGPClient.GPFormSet.Strings;
			string result;

			if (AVerbId == 0)
			{
				Hint = SparseStrings[T12011Main.mstT5013IncomeCodeHint];
				HelpContext = 0;
				AShortCutValue = 117;
				result = SparseStrings[T12011Main.mstT5013IncomeCodeCaption];
			}
			else
				result = base.GetVerb(AGPClient, AVerbId, AFieldCode, out Hint, out HelpContext, out AShortCutValue);

			return result;
		}

		public override int GetVerbCount(IGPClient AGPClient, IFieldCode AFieldCode)
		{
			return 1;
		}

		public override bool HasStringList(IGPClient AGPClient, IFieldCode AFieldCode)
		{
			return true;
		}
	}
}
