/*
 * Offers the value in T1Calc string slot 8 as the only drop-down suggestion, and reports no list
 * when that value is null or empty.
 */
namespace Intuit.Tax.Canada.T12011.Client
{
	using ProFileTL.Client;
	using ProFileTL.Collection;
	using ProFileTL.Field;
	using Intuit.Tax.Engine.Field;
	using Intuit.Tax.Engine.Misc;
	using Intuit.Tax.ProfileSupport.Util;

	public class TBusinessAddressList : FieldPlugIn
	{
		public override IStringList GetStringList(IGPClient AGPClient, IFieldCode AFieldCode, ushort ALanguageID)
		{
			// The list is rebuilt on every call, so it always shows the current value.
			FLineList = new TLineList();
			FLineList.LanguageID = ALanguageID;
			var client = (T12011Client)AGPClient;
			FLineList.Add(client.T1Calc.S[8]);
			return FLineList;
		}

		public override bool HasStringList(IGPClient AGPClient, IFieldCode AFieldCode)
		{
			var client = (T12011Client)AGPClient;
			return !string.IsNullOrEmpty(client.T1Calc.S[8]);
		}
	}
}
