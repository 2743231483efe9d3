using System;
using System.Linq;
using Intuit.Tax.Engine.Group;
using ProFileTL.Client;
using ProFileTL.Field;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T1;

namespace Intuit.Tax.Canada.T12011.Client
{
	public partial class T12011Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder
	{
		/// <summary>
		/// Copies T2125 business details, and RL15 partnership data when present, into both the
		/// changed and unchanged TP80 records so the two stay in step. RL15Slip may be null; every
		/// other group is used without a null check.
		/// </summary>
		public static void CalcTP1Business_CalcTP_80_TransferTP_80Info(TSingleGroup ChangedTP_80, TSingleGroup UnChangedTP_80, TSingleGroup ChangedT2125, TSingleGroup RL15Slip)
		{
			// these are values coming from the T2125 that we transfer to TP80.
			if (ChangedT2125.B[4] == 1)
				StructUtil.Spouse2Bytes(ChangedTP_80, UnChangedTP_80, 0, 3);
			else
			{
				// Maps the T2125 code to the TP80 code by adding one, so a T2125 value of 0 is
				// stored as 1. Convert.ToByte throws if the sum is outside 0 to 255.
				StructUtil.Spouse2Bytes(ChangedTP_80, UnChangedTP_80, 0, Convert.ToByte(ChangedT2125.B[2] + 1));

				// Reads back the byte 0 that was just written, so this must stay after the
				// assignment above.
				if (ChangedTP_80.B[0] == 1)
					StructUtil.Spouse2Bytes(ChangedTP_80, UnChangedTP_80, 7, 2);
				else
					StructUtil.Spouse2Bytes(ChangedTP_80, UnChangedTP_80, 7, 6);
			}

			// personal data
			StructUtil.Spouse2Strings(ChangedTP_80, UnChangedTP_80, 1, ChangedT2125.S[3], ChangedT2125.SF[3]);
			StructUtil.Spouse2Strings(ChangedTP_80, UnChangedTP_80, 2, ChangedT2125.S[4], ChangedT2125.SF[4]);
			// Address Number, Address Pre-Address Direction, Address Name, Address Type, Address Post Direction, Apt
			String strBusinessAddress = ChangedT2125.S[5];
			// The apartment and street number are removed from strBusinessAddress through ref
			// before its remainder is stored. Reordering these three calls changes what ends up in
			// fields 3, 4 and 5.
			StructUtil.Spouse2Strings(ChangedTP_80, UnChangedTP_80, 5, StrUtil.GetAptNumber(ref strBusinessAddress), ChangedT2125.SF[5]);
			StructUtil.Spouse2Strings(ChangedTP_80, UnChangedTP_80, 3, StrUtil.GetAddressNumber(ref strBusinessAddress), ChangedT2125.SF[5]);
			StructUtil.Spouse2Strings(ChangedTP_80, UnChangedTP_80, 4, strBusinessAddress, ChangedT2125.SF[5]);

			StructUtil.Spouse2Strings(ChangedTP_80, UnChangedTP_80, 6, ChangedT2125.S[7], ChangedT2125.SF[7]);
			StructUtil.Spouse2Strings(ChangedTP_80, UnChangedTP_80, 7, CommonAttachments.Post2001ProvinceToCode(ChangedT2125.S[10]), ChangedT2125.SF[10]);
			StructUtil.Spouse2Strings(ChangedTP_80, UnChangedTP_80, 8, ChangedT2125.S[8], ChangedT2125.SF[8]);

			if (RL15Slip == null)
			{
				// With no RL15 slip, fields 10, 11 and 13 are shared between the records instead
				// of being taken from a slip.
				T1TaxUtil.SpouseShare2Strings(ChangedTP_80, 10, UnChangedTP_80, 10);
				T1TaxUtil.SpouseShare2Strings(ChangedTP_80, 11, UnChangedTP_80, 11);
				T1TaxUtil.SpouseShare2Strings(ChangedTP_80, 13, UnChangedTP_80, 13);

			}
			else
			{
				// override so we don't get Disabled or System field types in the TP80, which will display it as "Locked" on the T1
				T1TaxUtil.OverrideFields(ChangedTP_80, UnChangedTP_80, new int[] { }, new int[] { 10, 11, 13 }, new int[] { });

				// Default flags are passed so the slip's own field flags are not carried over.
				StructUtil.Spouse2Strings(ChangedTP_80, UnChangedTP_80, 10, RL15Slip.S[8], default(FieldFlags));
				StructUtil.Spouse2Strings(ChangedTP_80, UnChangedTP_80, 11, RL15Slip.S[10], default(FieldFlags));
				StructUtil.Spouse2Strings(ChangedTP_80, UnChangedTP_80, 13, RL15Slip.S[9], default(FieldFlags));

			}

			StructUtil.Spouse2Values(ChangedTP_80, UnChangedTP_80, 0, ChangedT2125[1]);
			StructUtil.Spouse2Values(ChangedTP_80, UnChangedTP_80, 1, ChangedT2125[2]);

			// Only a T2125 byte of 1 maps to 1; every other value, including 0, maps to 2.
			if (ChangedT2125.B[0] == 1)
				StructUtil.Spouse2Bytes(ChangedTP_80, UnChangedTP_80, 1, 1);
			else
				StructUtil.Spouse2Bytes(ChangedTP_80, UnChangedTP_80, 1, 2);

			// for 8779 condition 211 workaround
			StructUtil.Spouse2Strings(ChangedTP_80, UnChangedTP_80, 12, T1TaxUtil.PadZeroes(ChangedT2125.S[6], 4), ChangedT2125.SF[6]);

			StructUtil.Spouse2Bytes(ChangedTP_80, UnChangedTP_80, 2, ChangedT2125.B[1]);

			// override the "Provide GST/HST registration number" CheckBoxes.  The CBs are copied individually.
			for (int i = 14; i <= 23; i++)
				T1TaxUtil.SpouseShare2Strings(ChangedTP_80, i, UnChangedTP_80, i);

			// override the cb.LocationOfRecords CheckBoxes.  The CBs are copied individually.
			for (int i = 8; i <= 10; i++)
				T1TaxUtil.SpouseShare2Values(ChangedTP_80, i, UnChangedTP_80, i);

			// override the cb.LocationOfRecords CheckControls.  The CCs are copied individually.
			for (int i = 77; i <= 79; i++)
				T1TaxUtil.SpouseShare2Values(ChangedTP_80, i, UnChangedTP_80, i);


		}
	}
}
