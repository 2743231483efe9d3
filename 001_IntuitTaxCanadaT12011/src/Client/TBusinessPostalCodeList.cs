/*
 * Offers the formatted text of T1Info slot 10 as the only drop-down suggestion, and reports no
 * list when that formatted text is null or empty.
 */
namespace Intuit.Tax.Canada.T12011.Client
{
	using ProFileTL.Client;
	using ProFileTL.Collection;
	using ProFileTL.Field;
	using Intuit.Tax.Engine.Field;
	using Intuit.Tax.Engine.Misc;
	using Intuit.Tax.ProfileSupport.Util;

	public class TBusinessPostalCodeList : FieldPlugIn
	{
		public override IStringList GetStringList(IGPClient AGPClient, IFieldCode AFieldCode, ushort ALanguageID)
		{
			// The list is rebuilt on every call, so it always shows the current value.
			FLineList = new TLineList();
			FLineList.LanguageID = ALanguageID;
			var client = (T12011Client)AGPClient;
			FLineList.Add(client.T1Info.FormatS[10]);
			return FLineList;
		}

		public override bool HasStringList(IGPClient AGPClient, IFieldCode AFieldCode)
		{
			var client = (T12011Client)AGPClient;
			return !string.IsNullOrEmpty(client.T1Info.FormatS[10]);
		}
	}
}
