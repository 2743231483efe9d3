/*
 * Copies business-form data between a client and a spouse return so that both copies of a shared
 * T2125 or T2042 business match. ShareBusiness_ShareT2125 and ShareBusiness_ShareT2042 first
 * choose which partner's copy is the source, then share the owners, the leading bytes, the
 * first-period strings and a fixed list of values into the other partner's copy. First-period
 * strings come either straight from the source copy or from a linked T5013 row, depending on byte
 * 3 of the source. The two stub methods fill a client stub, and a spouse stub when given, from a
 * Source group when the stub's B[1] is 3. In any other case they clear the same flags instead, so
 * each stub method both populates and resets its stubs.
 */
namespace Intuit.Tax.Canada.T12011.Client;

using ProFileTL.Client;
using ProFileTL.Group;
using Intuit.Tax.Canada.T12011;
using Intuit.Tax.Canada.T1;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;

public partial class T12011Client : Intuit.Tax.Canada.T1.Client.T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder
{
	/// <summary>
	/// Shares T2125 copy ACopyNo between the two partners. T2125TransferWithT5013StringArray holds
	/// pairs: column 0 is the T2125 string field to write, and column 1 is the T5013 string field
	/// read from the linked row. The three one-dimensional arrays list first-period string fields
	/// for the plain case, the T5013-linked case and the both-case flag reset. OwnerCount is passed
	/// straight to ShareBusiness_ShareOwners.
	/// </summary>
	public static void ShareBusiness_ShareT2125(T12011Client T1Client, T12011Client T1Spouse, int ACopyNo, short[,] T2125TransferWithT5013StringArray, short[] T2125FirstPeriodStringArrayWithT5013, short[] T2125FirstPeriodStringArray, short[] T2125FirstPeriodStringArrayNoT5013, int OwnerCount)
	{
		int i;
		T12011Client sourceClient;
		T12011Client targetClient;
		// The spouse becomes the source when bit 64 is set in the spouse's combination changes for
		// this copy, or when the spouse's copy already links to a T5013 row. In every other case,
		// including a null spouse, the client is the source. Because of this, a T5013 link held
		// only by the spouse wins over the client's data.
		if (T1Spouse != null && (((int)T1Spouse.T2125.CombinationChanges(ACopyNo) & 64) != 0 || T1Spouse.T2125[ACopyNo].FindLinkSingle(T1Spouse.T5013Table) != null))
		{
			sourceClient = T1Spouse;
			targetClient = T1Client;
		}
		else
		{
			sourceClient = T1Client;
			targetClient = T1Spouse;
		}
		// Both groups are read at the same copy index, so the client's and the spouse's copy
		// numbers are assumed to line up.
		TSingleGroup sourceGroup = sourceClient.T2125[ACopyNo];
		TSingleGroup targetGroup = targetClient.T2125[ACopyNo];
		// Owners are shared before any field of the business group itself.
		T12011Client.ShareBusiness_ShareOwners(sourceClient.T2125Owners[ACopyNo], targetClient.T2125Owners[ACopyNo], OwnerCount);
		// Bytes 0 and 1 are shared here. B[1] is then tested on the source, whose value now
		// matches the target's.
		for (i = 0; i <= 1; i++)
		{
			StructUtil.Share2Bytes(sourceGroup, i, targetGroup, i);
		}
		// The first-period string handling runs only when B[1] is below 3. When B[1] is 3 or more,
		// these strings are left alone and only the shorter value list further down is shared.
		if (sourceGroup.B[1] < 3)
		{
			// When byte 3 is zero, no T5013 link is used. The T5013-linked fields get AND mask ~3
			// with OR value 0, clearing flag values 1 and 2 on both copies, so that fields locked
			// by an earlier link become plain again before the plain string list is shared.
			if (sourceGroup.PeekB(3) == 0)
			{
				for (i = 0; i <= T2125FirstPeriodStringArrayWithT5013.GetUpperBound(0); i++)
				{
					sourceGroup.AndOrSF(T2125FirstPeriodStringArrayWithT5013[i], ~(ProFileTL.Field.FieldFlags)3, (ProFileTL.Field.FieldFlags)0);
				}
				if (targetGroup != null)
				{
					for (i = 0; i <= T2125FirstPeriodStringArrayWithT5013.GetUpperBound(0); i++)
					{
						targetGroup.AndOrSF(T2125FirstPeriodStringArrayWithT5013[i], ~(ProFileTL.Field.FieldFlags)3, (ProFileTL.Field.FieldFlags)0);
					}
				}
				StructUtil.ShareStringList(sourceGroup, targetGroup, T2125FirstPeriodStringArray);
			}
			else
			{
				// When byte 3 is nonzero, the fields that never come from a T5013 row are shared
				// as usual. The T5013-sourced fields are filled from the link below.
				StructUtil.ShareStringList(sourceGroup, targetGroup, T2125FirstPeriodStringArrayNoT5013);
				TSingleGroup t5013Link = sourceGroup.FindLinkSingle(sourceClient.T5013Table);
				// The source copy's own T5013 link is preferred. The target's link is tried only
				// when the source has none.
				if (t5013Link == null)
				{
					t5013Link = targetGroup.FindLinkSingle(targetClient.T5013Table);
				}
				// With no link on either side, the T5013-linked fields are left as they were, with
				// neither their flags nor their text changed.
				if (t5013Link != null)
				{
					for (i = 0; i <= T2125FirstPeriodStringArrayWithT5013.GetUpperBound(0); i++)
					{
						sourceGroup.AndOrSF(T2125FirstPeriodStringArrayWithT5013[i], ~(ProFileTL.Field.FieldFlags)0, (ProFileTL.Field.FieldFlags)2);
					}
					if (targetGroup != null)
					{
						for (i = 0; i <= T2125FirstPeriodStringArrayWithT5013.GetUpperBound(0); i++)
						{
							targetGroup.AndOrSF(T2125FirstPeriodStringArrayWithT5013[i], ~(ProFileTL.Field.FieldFlags)0, (ProFileTL.Field.FieldFlags)2);
						}
					}
					// Each row copies T5013 string field [i,1] and its flags into T2125 field
					// [i,0] on both copies. For example, a row {12, 3} writes the linked row's
					// S[3] into field 12 of source and target.
					for (i = 0; i <= T2125TransferWithT5013StringArray.GetUpperBound(0); i++)
					{
						StructUtil.Spouse2Strings(sourceGroup, targetGroup, T2125TransferWithT5013StringArray[i, 0], t5013Link.S[T2125TransferWithT5013StringArray[i, 1]], t5013Link.SF[T2125TransferWithT5013StringArray[i, 1]]);
					}
				}
			}
		}
		// B[1] is checked again to choose the value list. The list for B[1] below 3 has 40
		// entries. The list for B[1] of 3 or more has 38, the same list without values 10 and 13.
		if (sourceGroup.B[1] < 3)
		{
			StructUtil.ShareValueList(sourceGroup, targetGroup, new short[40]
			{
				5, 6, 7, 10, 13, 14, 15, 16, 17, 19,
				22, 23, 24, 25, 26, 27, 28, 29, 30, 31,
				34, 35, 36, 37, 38, 39, 40, 41, 47, 54,
				57, 58, 61, 62, 63, 64, 66, 67, 68, 71
			});
			// Byte 4, and with it byte 2, is shared only in the no-T5013 case. When byte 3 is
			// nonzero, bytes 2 and 4 are not touched here.
			if (sourceGroup.PeekB(3) == 0)
			{
				StructUtil.Share2Bytes(sourceGroup, 4, targetGroup, 4);
				// When flag bit 64 is set on byte 4, byte 2 is not simply copied. B[4] equal to 1
				// forces byte 2 to 2 on both copies. If byte 2 is already 2 in that case, it is
				// reset to 0 on both. Otherwise it is copied only when the two copies differ.
				if (((int)sourceGroup.BF[4] & 64) == 64)
				{
					if (sourceGroup.B[4] == 1)
					{
						StructUtil.Spouse2Bytes(sourceGroup, targetGroup, 2, 2);
					}
					else if (sourceGroup.PeekB(2) == 2)
					{
						StructUtil.Spouse2Bytes(sourceGroup, targetGroup, 2, 0);
					}
					else if (sourceGroup.PeekB(2) != targetGroup.PeekB(2))
					{
						StructUtil.Share2Bytes(sourceGroup, 2, targetGroup, 2);
					}
				}
				else
				{
					StructUtil.Share2Bytes(sourceGroup, 2, targetGroup, 2);
				}
			}
		}
		else
		{
			// Values 10 and 13 are left out of this list, so each partner keeps their own values
			// for those two when B[1] is 3 or more.
			StructUtil.ShareValueList(sourceGroup, targetGroup, new short[38]
			{
				5, 6, 7, 14, 15, 16, 17, 19, 22, 23,
				24, 25, 26, 27, 28, 29, 30, 31, 34, 35,
				36, 37, 38, 39, 40, 41, 47, 54, 57, 58,
				61, 62, 63, 64, 66, 67, 68, 71
			});
		}
	}

	/// <summary>
	/// Fills or resets one stub business and its owners. When Source is non-null and
	/// ClientStub.B[1] is 3, the strings in FirstPeriodStringArray, plus the bytes and values tied
	/// to BusinessFormType, are copied from Source into ClientStub and SpouseStub and flagged with
	/// value 2. In any other case, those flags are cleared. SpouseStub and SpouseOwners may be
	/// null. ClientOwners may not be null.
	/// </summary>
	public static void ShareBusiness_StubBusiness(T12011Client T1Client, T12011Client T1Spouse, TSingleGroup Source, TSingleGroup ClientStub, TSingleGroup SpouseStub, TExpandingGroup SourceOwners, TExpandingGroup ClientOwners, TExpandingGroup SpouseOwners, short[] FirstPeriodStringArray, TBusinessFormType BusinessFormType, int OwnerCount)
	{
		// Owner counts are set before either branch, so the owner loops below always walk
		// OwnerCount entries on both sides.
		ClientOwners.GroupCount = OwnerCount;
		if (SpouseOwners != null)
		{
			SpouseOwners.GroupCount = OwnerCount;
		}
		// The copy branch ends with return. The flag-clearing code after it runs only when Source
		// is null or B[1] is not 3.
		if (Source != null && ClientStub.B[1] == 3)
		{
			for (int i = 0; i <= FirstPeriodStringArray.GetUpperBound(0); i++)
			{
				int field = FirstPeriodStringArray[i];
				ClientStub.AndOrSF(field, ~(ProFileTL.Field.FieldFlags)0, (ProFileTL.Field.FieldFlags)2);
				if (SpouseStub != null)
				{
					SpouseStub.AndOrSF(field, ~(ProFileTL.Field.FieldFlags)0, (ProFileTL.Field.FieldFlags)2);
				}
				StructUtil.Spouse2Strings(ClientStub, SpouseStub, field, Source.S[field], Source.SF[field]);
			}
			// For the general form, only byte 2 is carried over from Source.
			if (BusinessFormType == TBusinessFormType.btGeneral)
			{
				ClientStub.AndOrBF(2, ~(ProFileTL.Field.FieldFlags)0, (ProFileTL.Field.FieldFlags)2);
				if (SpouseStub != null)
				{
					SpouseStub.AndOrBF(2, ~(ProFileTL.Field.FieldFlags)0, (ProFileTL.Field.FieldFlags)2);
				}
				StructUtil.Spouse2Bytes(ClientStub, SpouseStub, 2, Source.B[2]);
			}
			// For T1164, bytes 2 to 5 and values 4 to 6 are flagged and copied. This is four bytes
			// and three values.
			if (BusinessFormType == TBusinessFormType.btT1164)
			{
				for (int j = 2; j <= 5; j++)
				{
					ClientStub.BF[j] |= (ProFileTL.Field.FieldFlags)2;
					if (SpouseStub != null)
					{
						SpouseStub.BF[j] |= (ProFileTL.Field.FieldFlags)2;
					}
					StructUtil.Spouse2Bytes(ClientStub, SpouseStub, j, Source.B[j]);
				}
				for (int k = 4; k <= 6; k++)
				{
					ClientStub.RF[k] |= (ProFileTL.Field.FieldFlags)2;
					if (SpouseStub != null)
					{
						SpouseStub.RF[k] |= (ProFileTL.Field.FieldFlags)2;
					}
					StructUtil.Spouse2Values(ClientStub, SpouseStub, k, Source[k]);
				}
			}
			// The loop walks owners from GroupCount-1 down to 2, so owners 0 and 1 are never
			// touched. For OwnerCount 5, this visits 4, 3 and 2. With OwnerCount 2 or less, the
			// loop does not run.
			for (int owner = ClientOwners.GroupCount - 1; owner >= 2; owner--)
			{
				((TSingleGroup)ClientOwners[owner]).AndOrSFList(new int[4] { 0, 1, 2, 3 }, ~(ProFileTL.Field.FieldFlags)0, (ProFileTL.Field.FieldFlags)2);
				((TSingleGroup)ClientOwners[owner]).AndOrRF(0, ~(ProFileTL.Field.FieldFlags)0, (ProFileTL.Field.FieldFlags)2);
				// Debug is switched off for each owner's writes and back on at the end of that
				// same iteration.
				CalcDebug.SetDebug(T1Client, T1Spouse, false);
				if (SpouseOwners != null)
				{
					((TSingleGroup)SpouseOwners[owner]).AndOrSFList(new int[4] { 0, 1, 2, 3 }, ~(ProFileTL.Field.FieldFlags)0, (ProFileTL.Field.FieldFlags)2);
					((TSingleGroup)SpouseOwners[owner]).AndOrRF(0, ~(ProFileTL.Field.FieldFlags)0, (ProFileTL.Field.FieldFlags)2);
					for (int l = 0; l <= 3; l++)
					{
						StructUtil.Spouse2Strings((TSingleGroup)ClientOwners[owner], (TSingleGroup)SpouseOwners[owner], l, ((TSingleGroup)SourceOwners[owner]).S[l], ((TSingleGroup)SourceOwners[owner]).SF[l]);
					}
				}
				// Value 0 of each owner is written through the overload that takes the whole
				// SpouseOwners group and the owner index. It runs even when SpouseOwners is null.
				StructUtil.Spouse2Values((TSingleGroup)ClientOwners[owner], SpouseOwners, owner, 0, ((TSingleGroup)SourceOwners[owner]).R[0]);
				CalcDebug.SetDebug(T1Client, T1Spouse, true);
			}
			return;
		}
		// Reset path: flag values 1 and 2 are cleared on each first-period string of both stubs.
		// No string contents are changed.
		for (int m = 0; m <= FirstPeriodStringArray.GetUpperBound(0); m++)
		{
			int stubField = FirstPeriodStringArray[m];
			ClientStub.AndOrSF(stubField, ~(ProFileTL.Field.FieldFlags)3, (ProFileTL.Field.FieldFlags)0);
			if (SpouseStub != null)
			{
				SpouseStub.AndOrSF(stubField, ~(ProFileTL.Field.FieldFlags)3, (ProFileTL.Field.FieldFlags)0);
			}
		}
		// Value 4 is cleared on byte 1 for every form type. Flag values 1 and 2 on byte 2 are
		// cleared only for the general form.
		ClientStub.AndOrBF(1, ~(ProFileTL.Field.FieldFlags)4, (ProFileTL.Field.FieldFlags)0);
		if (BusinessFormType == TBusinessFormType.btGeneral)
		{
			ClientStub.AndOrBF(2, ~(ProFileTL.Field.FieldFlags)3, (ProFileTL.Field.FieldFlags)0);
		}
		if (SpouseStub != null)
		{
			SpouseStub.AndOrBF(1, ~(ProFileTL.Field.FieldFlags)4, (ProFileTL.Field.FieldFlags)0);
			if (BusinessFormType == TBusinessFormType.btGeneral)
			{
				SpouseStub.AndOrBF(2, ~(ProFileTL.Field.FieldFlags)3, (ProFileTL.Field.FieldFlags)0);
			}
		}
		// For T1164, only flag value 4 is cleared on bytes 2 to 5. Value flags 4 to 6 are left as
		// they are here.
		if (BusinessFormType == TBusinessFormType.btT1164)
		{
			for (int n = 2; n <= 5; n++)
			{
				ClientStub.BF[n] &= ~(ProFileTL.Field.FieldFlags)4;
				if (SpouseStub != null)
				{
					SpouseStub.BF[n] &= ~(ProFileTL.Field.FieldFlags)4;
				}
			}
		}
		// The owner flags are cleared over the same range as the copy loop, owners GroupCount-1
		// down to 2.
		for (int stubOwner = ClientOwners.GroupCount - 1; stubOwner >= 2; stubOwner--)
		{
			((TSingleGroup)ClientOwners[stubOwner]).AndOrSFList(new int[4] { 0, 1, 2, 3 }, ~(ProFileTL.Field.FieldFlags)3, (ProFileTL.Field.FieldFlags)0);
			((TSingleGroup)ClientOwners[stubOwner]).AndOrRF(0, ~(ProFileTL.Field.FieldFlags)3, (ProFileTL.Field.FieldFlags)0);
			if (SpouseOwners != null)
			{
				((TSingleGroup)SpouseOwners[stubOwner]).AndOrSFList(new int[4] { 0, 1, 2, 3 }, ~(ProFileTL.Field.FieldFlags)3, (ProFileTL.Field.FieldFlags)0);
				((TSingleGroup)SpouseOwners[stubOwner]).AndOrRF(0, ~(ProFileTL.Field.FieldFlags)3, (ProFileTL.Field.FieldFlags)0);
			}
		}
	}

	/// <summary>
	/// Same as ShareBusiness_StubBusiness, with three differences. Debug is switched off once
	/// around the whole owner loop rather than once per owner. The reset path picks the string list
	/// for each stub from its own byte 3. For T1164, the reset also clears flag value 4 on values 4
	/// to 6.
	/// </summary>
	public static void ShareBusiness_StubBusinessWithT5013Links(T12011Client T1Client, T12011Client T1Spouse, TSingleGroup Source, TSingleGroup ClientStub, TSingleGroup SpouseStub, TExpandingGroup SourceOwners, TExpandingGroup ClientOwners, TExpandingGroup SpouseOwners, short[] FirstPeriodStringArray, short[] FirstPeriodStringArrayNoT5013, TBusinessFormType BusinessFormType, int OwnerCount)
	{
		ClientOwners.GroupCount = OwnerCount;
		if (SpouseOwners != null)
		{
			SpouseOwners.GroupCount = OwnerCount;
		}
		// In the copy branch, every entry of FirstPeriodStringArray is taken from Source, whatever
		// the value of byte 3.
		if (Source != null && ClientStub.B[1] == 3)
		{
			for (int i = 0; i <= FirstPeriodStringArray.GetUpperBound(0); i++)
			{
				int field = FirstPeriodStringArray[i];
				ClientStub.AndOrSF(field, ~(ProFileTL.Field.FieldFlags)0, (ProFileTL.Field.FieldFlags)2);
				if (SpouseStub != null)
				{
					SpouseStub.AndOrSF(field, ~(ProFileTL.Field.FieldFlags)0, (ProFileTL.Field.FieldFlags)2);
				}
				StructUtil.Spouse2Strings(ClientStub, SpouseStub, field, Source.S[field], Source.SF[field]);
			}
			if (BusinessFormType == TBusinessFormType.btGeneral)
			{
				ClientStub.AndOrBF(2, ~(ProFileTL.Field.FieldFlags)0, (ProFileTL.Field.FieldFlags)2);
				if (SpouseStub != null)
				{
					SpouseStub.AndOrBF(2, ~(ProFileTL.Field.FieldFlags)0, (ProFileTL.Field.FieldFlags)2);
				}
				StructUtil.Spouse2Bytes(ClientStub, SpouseStub, 2, Source.B[2]);
			}
			if (BusinessFormType == TBusinessFormType.btT1164)
			{
				for (int j = 2; j <= 5; j++)
				{
					ClientStub.BF[j] |= (ProFileTL.Field.FieldFlags)2;
					if (SpouseStub != null)
					{
						SpouseStub.BF[j] |= (ProFileTL.Field.FieldFlags)2;
					}
					StructUtil.Spouse2Bytes(ClientStub, SpouseStub, j, Source.B[j]);
				}
				for (int k = 4; k <= 6; k++)
				{
					ClientStub.RF[k] |= (ProFileTL.Field.FieldFlags)2;
					if (SpouseStub != null)
					{
						SpouseStub.RF[k] |= (ProFileTL.Field.FieldFlags)2;
					}
					StructUtil.Spouse2Values(ClientStub, SpouseStub, k, Source[k]);
				}
			}
			// Debug stays off across all owners and is restored once, after the last owner is
			// written.
			CalcDebug.SetDebug(T1Client, T1Spouse, false);
			for (int owner = ClientOwners.GroupCount - 1; owner >= 2; owner--)
			{
				((TSingleGroup)ClientOwners[owner]).AndOrSFList(new int[4] { 0, 1, 2, 3 }, ~(ProFileTL.Field.FieldFlags)0, (ProFileTL.Field.FieldFlags)2);
				((TSingleGroup)ClientOwners[owner]).AndOrRF(0, ~(ProFileTL.Field.FieldFlags)0, (ProFileTL.Field.FieldFlags)2);
				if (SpouseOwners != null)
				{
					((TSingleGroup)SpouseOwners[owner]).AndOrSFList(new int[4] { 0, 1, 2, 3 }, ~(ProFileTL.Field.FieldFlags)0, (ProFileTL.Field.FieldFlags)2);
					((TSingleGroup)SpouseOwners[owner]).AndOrRF(0, ~(ProFileTL.Field.FieldFlags)0, (ProFileTL.Field.FieldFlags)2);
					for (int l = 0; l <= 3; l++)
					{
						StructUtil.Spouse2Strings((TSingleGroup)ClientOwners[owner], (TSingleGroup)SpouseOwners[owner], l, ((TSingleGroup)SourceOwners[owner]).S[l], ((TSingleGroup)SourceOwners[owner]).SF[l]);
					}
				}
				StructUtil.Spouse2Values((TSingleGroup)ClientOwners[owner], SpouseOwners, owner, 0, ((TSingleGroup)SourceOwners[owner]).R[0]);
			}
			CalcDebug.SetDebug(T1Client, T1Spouse, true);
			return;
		}
		// When the client stub's byte 3 is zero, flags are cleared on the full first-period list.
		// When it is nonzero, only the no-T5013 list is cleared, so T5013-sourced fields keep
		// their flags.
		if (ClientStub.PeekB(3) == 0)
		{
			for (int m = 0; m <= FirstPeriodStringArray.GetUpperBound(0); m++)
			{
				int clientField = FirstPeriodStringArray[m];
				ClientStub.AndOrSF(clientField, ~(ProFileTL.Field.FieldFlags)3, (ProFileTL.Field.FieldFlags)0);
			}
		}
		else
		{
			for (int n = 0; n <= FirstPeriodStringArrayNoT5013.GetUpperBound(0); n++)
			{
				int clientField = FirstPeriodStringArrayNoT5013[n];
				ClientStub.AndOrSF(clientField, ~(ProFileTL.Field.FieldFlags)3, (ProFileTL.Field.FieldFlags)0);
			}
		}
		// The spouse stub checks its own byte 3, so the two stubs can reset different field lists.
		if (SpouseStub != null)
		{
			if (SpouseStub.PeekB(3) == 0)
			{
				for (int p = 0; p <= FirstPeriodStringArray.GetUpperBound(0); p++)
				{
					int spouseField = FirstPeriodStringArray[p];
					SpouseStub.AndOrSF(spouseField, ~(ProFileTL.Field.FieldFlags)3, (ProFileTL.Field.FieldFlags)0);
				}
			}
			else
			{
				for (int q = 0; q <= FirstPeriodStringArrayNoT5013.GetUpperBound(0); q++)
				{
					int spouseField = FirstPeriodStringArrayNoT5013[q];
					SpouseStub.AndOrSF(spouseField, ~(ProFileTL.Field.FieldFlags)3, (ProFileTL.Field.FieldFlags)0);
				}
			}
		}
		ClientStub.AndOrBF(1, ~(ProFileTL.Field.FieldFlags)4, (ProFileTL.Field.FieldFlags)0);
		if (BusinessFormType == TBusinessFormType.btGeneral)
		{
			ClientStub.AndOrBF(2, ~(ProFileTL.Field.FieldFlags)3, (ProFileTL.Field.FieldFlags)0);
		}
		if (SpouseStub != null)
		{
			SpouseStub.AndOrBF(1, ~(ProFileTL.Field.FieldFlags)4, (ProFileTL.Field.FieldFlags)0);
			if (BusinessFormType == TBusinessFormType.btGeneral)
			{
				SpouseStub.AndOrBF(2, ~(ProFileTL.Field.FieldFlags)3, (ProFileTL.Field.FieldFlags)0);
			}
		}
		// For T1164, flag value 4 is cleared on bytes 2 to 5 and on values 4 to 6. This undoes
		// both sets of fields that the copy branch flags.
		if (BusinessFormType == TBusinessFormType.btT1164)
		{
			for (int byteIndex = 2; byteIndex <= 5; byteIndex++)
			{
				ClientStub.BF[byteIndex] &= ~(ProFileTL.Field.FieldFlags)4;
				if (SpouseStub != null)
				{
					SpouseStub.BF[byteIndex] &= ~(ProFileTL.Field.FieldFlags)4;
				}
			}
			// This value-flag reset is the step that ShareBusiness_StubBusiness does not perform.
			for (int valueIndex = 4; valueIndex <= 6; valueIndex++)
			{
				ClientStub.RF[valueIndex] &= ~(ProFileTL.Field.FieldFlags)4;
				if (SpouseStub != null)
				{
					SpouseStub.RF[valueIndex] &= ~(ProFileTL.Field.FieldFlags)4;
				}
			}
		}
		// Owners 0 and 1 are again excluded from the flag reset.
		for (int stubOwner = ClientOwners.GroupCount - 1; stubOwner >= 2; stubOwner--)
		{
			((TSingleGroup)ClientOwners[stubOwner]).AndOrSFList(new int[4] { 0, 1, 2, 3 }, ~(ProFileTL.Field.FieldFlags)3, (ProFileTL.Field.FieldFlags)0);
			((TSingleGroup)ClientOwners[stubOwner]).AndOrRF(0, ~(ProFileTL.Field.FieldFlags)3, (ProFileTL.Field.FieldFlags)0);
			if (SpouseOwners != null)
			{
				((TSingleGroup)SpouseOwners[stubOwner]).AndOrSFList(new int[4] { 0, 1, 2, 3 }, ~(ProFileTL.Field.FieldFlags)3, (ProFileTL.Field.FieldFlags)0);
				((TSingleGroup)SpouseOwners[stubOwner]).AndOrRF(0, ~(ProFileTL.Field.FieldFlags)3, (ProFileTL.Field.FieldFlags)0);
			}
		}
	}

	/// <summary>
	/// T2042 counterpart of ShareBusiness_ShareT2125, with the parameters in a different order:
	/// plain list, no-T5013 list, T5013-linked list, then the transfer pairs. It shares bytes 0 to
	/// 2 and has no byte 2/4 handling. Values are shared only when B[1] is below 3.
	/// </summary>
	public static void ShareBusiness_ShareT2042(T12011Client T1Client, T12011Client T1Spouse, int ACopyNo, short[] T2042FirstPeriodStringArray, short[] T2042FirstPeriodStringArrayNoT5013, short[] T2042FirstPeriodStringArrayWithT5013, short[,] T2042TransferWithT5013StringArray, int OwnerCount)
	{
		int i;
		T12011Client sourceClient;
		T12011Client targetClient;
		// Source selection matches the T2125 rule: the spouse is the source on combination-change
		// bit 64 or on an existing T5013 link in the spouse's T2042 copy.
		if (T1Spouse != null && (((int)T1Spouse.T2042.CombinationChanges(ACopyNo) & 64) != 0 || T1Spouse.T2042[ACopyNo].FindLinkSingle(T1Spouse.T5013Table) != null))
		{
			sourceClient = T1Spouse;
			targetClient = T1Client;
		}
		else
		{
			sourceClient = T1Client;
			targetClient = T1Spouse;
		}
		TSingleGroup sourceGroup = sourceClient.T2042[ACopyNo];
		TSingleGroup targetGroup = targetClient.T2042[ACopyNo];
		T12011Client.ShareBusiness_ShareOwners(sourceClient.T2042Owners[ACopyNo], targetClient.T2042Owners[ACopyNo], OwnerCount);
		// Three leading bytes, 0 to 2, are shared here, where T2125 shares only two.
		for (i = 0; i <= 2; i++)
		{
			StructUtil.Share2Bytes(sourceGroup, i, targetGroup, i);
		}
		if (sourceGroup.B[1] < 3)
		{
			// Byte 3 is read here through B[3] rather than PeekB(3). Zero chooses the plain
			// first-period path, as in T2125.
			if (sourceGroup.B[3] == 0)
			{
				for (i = 0; i <= T2042FirstPeriodStringArrayWithT5013.GetUpperBound(0); i++)
				{
					sourceGroup.AndOrSF(T2042FirstPeriodStringArrayWithT5013[i], ~(ProFileTL.Field.FieldFlags)3, (ProFileTL.Field.FieldFlags)0);
				}
				if (targetGroup != null)
				{
					for (i = 0; i <= T2042FirstPeriodStringArrayWithT5013.GetUpperBound(0); i++)
					{
						targetGroup.AndOrSF(T2042FirstPeriodStringArrayWithT5013[i], ~(ProFileTL.Field.FieldFlags)3, (ProFileTL.Field.FieldFlags)0);
					}
				}
				StructUtil.ShareStringList(sourceGroup, targetGroup, T2042FirstPeriodStringArray);
			}
			else
			{
				StructUtil.ShareStringList(sourceGroup, targetGroup, T2042FirstPeriodStringArrayNoT5013);
				TSingleGroup t5013Link = sourceGroup.FindLinkSingle(sourceClient.T5013Table);
				if (t5013Link == null)
				{
					t5013Link = targetGroup.FindLinkSingle(targetClient.T5013Table);
				}
				if (t5013Link != null)
				{
					for (i = 0; i <= T2042FirstPeriodStringArrayWithT5013.GetUpperBound(0); i++)
					{
						sourceGroup.AndOrSF(T2042FirstPeriodStringArrayWithT5013[i], ~(ProFileTL.Field.FieldFlags)0, (ProFileTL.Field.FieldFlags)2);
					}
					if (targetGroup != null)
					{
						for (i = 0; i <= T2042FirstPeriodStringArrayWithT5013.GetUpperBound(0); i++)
						{
							targetGroup.AndOrSF(T2042FirstPeriodStringArrayWithT5013[i], ~(ProFileTL.Field.FieldFlags)0, (ProFileTL.Field.FieldFlags)2);
						}
					}
					// Each row copies T5013 string field [i,1] and its flags into T2042 field
					// [i,0] on both copies.
					for (i = 0; i <= T2042TransferWithT5013StringArray.GetUpperBound(0); i++)
					{
						StructUtil.Spouse2Strings(sourceGroup, targetGroup, T2042TransferWithT5013StringArray[i, 0], t5013Link.S[T2042TransferWithT5013StringArray[i, 1]], t5013Link.SF[T2042TransferWithT5013StringArray[i, 1]]);
					}
				}
			}
		}
		// The 64-entry value list is shared only when B[1] is below 3. When B[1] is 3 or more, no
		// T2042 values are shared at all.
		if (sourceGroup.B[1] < 3)
		{
			StructUtil.ShareValueList(sourceGroup, targetGroup, new short[64]
			{
				3, 4, 10, 11, 12, 13, 14, 15, 16, 17,
				18, 20, 21, 22, 23, 24, 25, 26, 27, 28,
				29, 30, 31, 32, 33, 34, 35, 36, 37, 38,
				39, 40, 41, 45, 46, 47, 48, 49, 50, 51,
				52, 54, 55, 56, 57, 58, 59, 60, 61, 62,
				63, 64, 65, 66, 67, 68, 69, 70, 71, 103,
				104, 105, 125, 128
			});
		}
	}
}
