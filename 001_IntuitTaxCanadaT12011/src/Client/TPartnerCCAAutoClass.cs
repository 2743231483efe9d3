/*
 * Builds the CCA class drop-down for a partner CCA auto row, using the copy of whichever of four
 * partner tables matches the field's group ID. It counts the other rows that already use class 10
 * or 10.1 and passes the results as flags to CommonAttachments.BuildT12011CCAList. An unmatched
 * group ID leaves both counts at 0.
 */
namespace Intuit.Tax.Canada.T12011.Client
{
	using Intuit.Tax.Canada.T1;
	using Intuit.Tax.Engine.Field;
	using Intuit.Tax.Engine.Group;
	using ProFileTL.Client;
	using ProFileTL.Collection;
	using ProFileTL.Field;

	public class TPartnerCCAAutoClass : FieldPlugIn
	{
		public override IStringList GetStringList(
		  IGPClient AGPClient,
		  IFieldCode AFieldCode,
		  ushort ALanguageID)
		{
			var clientTP1 = (T12011Client)AGPClient;
			FLineList = new Engine.Misc.TLineList();
			var class10Count = 0;
			var class101Count = 0;
			TExpandingGroup expandingGroup;
			if (AFieldCode.GroupID == clientTP1.T2125PartnerCCAAuto.GroupID)
				expandingGroup = clientTP1.T2125PartnerCCAAuto[AFieldCode.CopyNo];
			else if (AFieldCode.GroupID == clientTP1.T2121PartnerCCAAuto.GroupID)
				expandingGroup = clientTP1.T2121PartnerCCAAuto[AFieldCode.CopyNo];
			else if (AFieldCode.GroupID == clientTP1.T2042PartnerCCAAuto.GroupID)
				expandingGroup = clientTP1.T2042PartnerCCAAuto[AFieldCode.CopyNo];
			else if (AFieldCode.GroupID == clientTP1.T1164PartnerCCAAuto.GroupID)
				expandingGroup = clientTP1.T1164PartnerCCAAuto[AFieldCode.CopyNo];
			else
				expandingGroup = null;
			if (expandingGroup != null)
			{
				for (var index = 0; index < expandingGroup.GroupCount; ++index)
				{
					// The field's own row, SlipNo, is skipped so it does not count against itself.
					if (expandingGroup[index].R[0] == 10.0M && index != AFieldCode.SlipNo)
						++class10Count;
					else if (expandingGroup[index].R[0] == 10.1M && index != AFieldCode.SlipNo)
						++class101Count;
				}
			}
			// The last two flags are true when no other row uses class 10, and when fewer than
			// three other rows use class 10.1; with two such rows, the second flag is still true.
			FLineList = CommonAttachments.BuildT12011CCAList(new decimal[0], ALanguageID, true, class10Count == 0, class101Count < 3);
			return FLineList;
		}

		public override bool HasStringList(IGPClient AGPClient, IFieldCode AFieldCode)
		{
			return true;
		}
	}
}
