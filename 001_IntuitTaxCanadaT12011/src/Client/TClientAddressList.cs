/*
 * Suggests one combined address line built from T1Calc slot 8 and T1Info slot 8, joined by a comma
 * and passed through StrUtil.StrNormalize.
 */
namespace Intuit.Tax.Canada.T12011.Client
{
	using ProFileTL.Client;
	using ProFileTL.Collection;
	using ProFileTL.Field;
	using Intuit.Tax.Engine.Field;
	using Intuit.Tax.Engine.Misc;
	using Intuit.Tax.ProfileSupport.Util;

	public class TClientAddressList : FieldPlugIn
	{
		public override IStringList GetStringList(IGPClient AGPClient, IFieldCode AFieldCode, ushort ALanguageID)
		{
			// A new list is built on each call, so the line tracks the current values.
			FLineList = new TLineList();
			FLineList.LanguageID = ALanguageID;
			var client = (T12011Client)AGPClient;
			FLineList.Add(StrUtil.StrNormalize(client.T1Calc.S[8] + ", " + client.T1Info.S[8]));
			return FLineList;
		}

		public override bool HasStringList(IGPClient AGPClient, IFieldCode AFieldCode)
		{
			var client = (T12011Client)AGPClient;
			return !(string.IsNullOrEmpty(client.T1Calc.S[6]) 
				&& string.IsNullOrEmpty(client.T1Info.S[8]));
		}
	}
}
