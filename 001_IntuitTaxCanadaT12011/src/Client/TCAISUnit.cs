/*
 * Offers a fixed drop-down of measurement units. Each line starts with its numeric code, then a
 * colon and the English caption.
 */
namespace Intuit.Tax.Canada.T12011.Client
{
	using Intuit.Tax.Canada.T1;
	using Intuit.Tax.Engine.Client;
	using Intuit.Tax.Engine.Collections;
	using Intuit.Tax.Engine.Field;
	using Intuit.Tax.Engine.Misc;
	using Intuit.Tax.ProfileSupport.Util;
	using ProFileTL.Client;
	using ProFileTL.Collection;
	using ProFileTL.Field;
	using ProFileTL.FormSet;

	public class TCAISUnit : FieldPlugIn
	{
		public override IStringList GetStringList(IGPClient AGPClient, IFieldCode AFieldCode, ushort ALanguageID)
		{
			// The list is rebuilt on every call and is never tagged with ALanguageID; captions
			// always come from the English string set.
			FLineList = new TLineList();
			ISparseStrings SparseStrings = AGPClient.GPFormSet.GetLanguageSet(LanguageType.English).Strings;
			// The codes are written into the text itself and skip values (1, 2, 4, 5, 7, 8, 10,
			// 16, 64), so this line reads "1: " followed by the caption.
			FLineList.Add("1: " + SparseStrings[T12011Main.mstCAISPounds]);
			FLineList.Add("2: " + SparseStrings[T12011Main.mstCAISTonnes]);
			FLineList.Add("4: " + SparseStrings[T12011Main.mstCAISBushels]);
			FLineList.Add("5: " + SparseStrings[T12011Main.mstCAISKilograms]);
			FLineList.Add("7: " + SparseStrings[T12011Main.mstCAISBales]);
			FLineList.Add("8: " + SparseStrings[T12011Main.mstCAISStraws]);
			FLineList.Add("10: " + SparseStrings[T12011Main.mstCAISLiter]);
			FLineList.Add("16: " + SparseStrings[T12011Main.mstCAISCWT]);
			FLineList.Add("64: " + SparseStrings[T12011Main.mstCAISOther]);
			return FLineList;
		}

		public override bool HasStringList(IGPClient AGPClient, IFieldCode AFieldCode)
		{
			return true;
		}
	}
}
