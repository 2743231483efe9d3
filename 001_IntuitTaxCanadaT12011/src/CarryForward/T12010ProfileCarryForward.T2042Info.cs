/*
 * Carries last year's T2042 and TP1 farming figures into this year's groups. DoT2042_DoT2042Info
 * copies strings, flags and amounts from last year's T2042 groups, often into a different field
 * number, and rebuilds INV balances from sums of last year's fields. DoT2042_DoTP1FarmingInfo
 * fetches last year's groups by name and, only when TP1Calc.B[2] is positive, copies the farming
 * copy chosen by LastYearCopyNo into the current copy. Where that copy's CEC values match last
 * year's T2042 ones, it leaves them alone.
 */
namespace Intuit.Tax.Canada.T12011.CarryForward
{
	using System;

	using Intuit.Tax.Canada.T1.Util;
	using Intuit.Tax.Canada.T12011.Client;
	using Intuit.Tax.Engine.Client;
	using Intuit.Tax.Engine.Group;

	using ProFileTL;
	using ProFileTL.Client;
	using ProFileTL.Field;
	using ProFileTL.Group;

	internal static partial class T12010ProfileCarryForward
	{
		#region T2042

		public static void DoT2042_DoT2042Info(T12011Client T1Client, TSingleGroup aT2042, TSingleGroup aT2042Client, TSingleGroup aT2042CEC, TSingleGroup aT2042CECClient, TSingleGroup aT2042INV, ISingleGroup LastYearT2042, ISingleGroup LastYearT2042Client, ISingleGroup LastYearT2042CEC, ISingleGroup LastYearT2042CECClient, ISingleGroup LastYearT2042INV)
		{
			aT2042.S[3] = LastYearT2042.S[3];
			aT2042.S[4] = LastYearT2042.S[4];
			aT2042.S[5] = LastYearT2042.S[5];
			aT2042.S[6] = LastYearT2042.S[6];
			aT2042.S[7] = LastYearT2042.S[7];
			// When last year's field 12 was Required, the flag is kept this year; the all-ones AND
			// mask preserves every other flag.
			if ((LastYearT2042.SF[12] & FieldFlags.Required) == FieldFlags.Required)
			{
				aT2042.AndOrSF(12, ~default(FieldFlags), FieldFlags.Required);
				aT2042.S[12] = LastYearT2042.S[12];
			}
			else
			{
				// Formatting with "{0}" stores an empty string rather than null when last year's
				// value is null.
				aT2042.S[12] = String.Format("{0}", LastYearT2042.S[12]);
			}
			aT2042.S[14] = LastYearT2042.S[14];
			aT2042.S[15] = LastYearT2042.S[15];
			aT2042[3] = LastYearT2042[3];
			aT2042[4] = LastYearT2042[4];
            // The NAICS code is copied only when present, and a red review memo is then attached
            // to field 8.
            if (!string.IsNullOrEmpty(LastYearT2042.S[8]))
            {
                aT2042.S[8] = LastYearT2042.S[8];
                aT2042.AppendMemo(OFDType.Red, 8, T1Client.ResourceStrings[T12011Main.mstReviewNAICSCode], true);
            }
			// Field 1 starts one past last year's field 2, for example 5 becomes 6.
			aT2042[1] = LastYearT2042[2] + 1;
			// Normalizes the flag: only an exact 1 carries over, and any other value becomes 0.
			if (LastYearT2042.B[1] == 1)
			{
				aT2042.B[1] = 1;
			}
			else
			{
				aT2042.B[1] = 0;
			}

			aT2042Client[10] = LastYearT2042Client.NCSum(50, 51);
			aT2042Client[25] = LastYearT2042Client[25];
			aT2042Client[26] = LastYearT2042Client[26];
			// Several fields move position between years: 40 goes to 37, 77 to 70 and 78 to 71.
			aT2042Client[37] = LastYearT2042Client[40];
			aT2042.B[2] = LastYearT2042.B[2];
			aT2042[70] = LastYearT2042[77];
			aT2042[71] = LastYearT2042[78];

			aT2042CEC[1] = LastYearT2042CEC[8];

			aT2042CECClient[1] = LastYearT2042CECClient[6];

            // Each block is added only when last year's trigger field (44 or 50) is positive; with
            // neither, field 39 becomes 0.
            decimal TotalBCSmallRefund;
            TotalBCSmallRefund = 0;
			if (LastYearT2042INV[44] > 0)
			{
				TotalBCSmallRefund = LastYearT2042INV.NCSum(39, 41);
			}
			if (LastYearT2042INV[50] > 0)
			{
				TotalBCSmallRefund += LastYearT2042INV.NCSum(45, 47);
			}
			aT2042INV[39] = TotalBCSmallRefund;
			// Whether 129 and 131 are included depends on last year's field 134.
			if (LastYearT2042INV[134] > 0)
			{
				aT2042INV[159] = LastYearT2042INV.NCSum(129, 159, 131, 161);
			}
			else
			{
				aT2042INV[159] = LastYearT2042INV.NCSum(159, 161);
			}

			// Walks i = 45, 51, …, 141 (17 steps): when last year's field i+11 is positive, field
			// i gets NCSum over i+6 to i+8. For i=45 that checks 56 and uses 51 to 53. Fields
			// whose trigger is not positive keep their current value.
			for (int i = 45; i <= 141; i += 6)
			{
				if (LastYearT2042INV[i + 6 + 5] > 0)
				{
					aT2042INV[i] = LastYearT2042INV.NCSum(i + 6, (i + 6) + 2);
				}
			}
			// The same trigger pattern for 147, reading field 153 alone instead of a range.
			if (LastYearT2042INV[158] > 0)
			{
				aT2042INV[147] = LastYearT2042INV[153];
			}
		}

		#endregion

		#region TP1 Farming

		public static void DoT2042_DoTP1FarmingInfo(T12011Client T1Client, IGPClient LastYear, TSingleGroup aTP1Farming, int LastYearCopyNo, bool TaxPayer)
		{
			var TP1Calc = (ISingleGroup)LastYear.GetGroup("TP1Calc");
            var LastYearTP1Farming = (IMultiSingle)LastYear.GetGroup("TP1Farming");
            var LastYearTP1FarmingClient = (IMultiSingle)LastYear.GetGroup("TP1FarmingClient");
            var LastYearTP1FarmingCEC = (IMultiSingle)LastYear.GetGroup("TP1FarmingCEC");
            var LastYearTP1FarmingCECClient = (IMultiSingle)LastYear.GetGroup("TP1FarmingCECClient");
            var LastYearT2042 = (IMultiSingle)LastYear.GetGroup("T2042");
            var LastYearT2042CEC = (IMultiSingle)LastYear.GetGroup("T2042CEC");
            var LastYearT2042CECClient = (IMultiSingle)LastYear.GetGroup("T2042CECClient");

			// Nothing is carried forward unless last year's TP1Calc.B[2] is positive.
			if(TP1Calc.B[2]>0)
			{
				// This year's related groups are picked by the current copy number, while last
				// year's are picked by LastYearCopyNo.
				var TP1FarmingClient = T1Client.TP1FarmingClient[(int)aTP1Farming.CopyNo];
				var TP1FarmingCEC = T1Client.TP1FarmingCEC[(int)aTP1Farming.CopyNo];
				var TP1FarmingCECClient = T1Client.TP1FarmingCECClient[(int)aTP1Farming.CopyNo];

                if (!TaxPayer)
                {	//We don't want to set 'user changed' if we are copying from my tax to your tax
                    aTP1Farming.ChangeMode = FieldFlags.R; //Force calc
                    TP1FarmingClient.ChangeMode = FieldFlags.R;
                    TP1FarmingCEC.ChangeMode = FieldFlags.R;
                    TP1FarmingCECClient.ChangeMode = FieldFlags.R;
                }

                var LastYearTP1FarmingLine = LastYearTP1Farming[LastYearCopyNo];
                var LastYearTP1FarmingClientLine = LastYearTP1FarmingClient[LastYearCopyNo];
                var LastYearTP1FarmingCECLine = LastYearTP1FarmingCEC[LastYearCopyNo];
                var LastYearTP1FarmingCECClientLine = LastYearTP1FarmingCECClient[LastYearCopyNo];
                var LastYearT2042Line = LastYearT2042[LastYearCopyNo];
                var LastYearT2042CECLine = LastYearT2042CEC[LastYearCopyNo];
                var LastYearT2042CECClientLine = LastYearT2042CECClient[LastYearCopyNo];

                // DoT2042_DoT2042Info already copies last year's T2042 CEC values into field 1, so
                // the TP1 value overrides only where it differs, and the field is flagged C.
                if (LastYearT2042CECClientLine[6] != LastYearTP1FarmingCECClientLine[20])
                {
                    TP1FarmingCECClient[14] = LastYearTP1FarmingCECClientLine[20];
                    TP1FarmingCECClient.AndOrRF(14, ~default(FieldFlags), FieldFlags.C);
                }
                if (LastYearT2042CECLine[8] != LastYearTP1FarmingCECLine[8])
                {
                    TP1FarmingCEC[1] = LastYearTP1FarmingCECLine[8];
                    TP1FarmingCEC.AndOrRF(1, ~default(FieldFlags), FieldFlags.C);
                }

                // The text fields and the 8% values are copied only for the taxpayer, and only
                // when last year's B[0] was not 1.
                if (TaxPayer && LastYearTP1FarmingLine.B[0] != 1)
				{
					aTP1Farming.S[12]=LastYearTP1FarmingLine.S[12];
					aTP1Farming.S[13]= LastYearTP1FarmingLine.S[13];
					aTP1Farming.S[14]=LastYearTP1FarmingLine.S[14];

                    //Carry forward 8% Farming
                    T1TaxUtil.IfDifReal(aTP1Farming, 71, LastYearTP1FarmingLine[78], LastYearT2042Line[78]);
                    T1TaxUtil.IfDifReal(aTP1Farming, 70, LastYearTP1FarmingLine[77], LastYearT2042Line[77]);

                    //Carry forward Resp.Major Mining Employees
                    TP1FarmingClient[42] = LastYearTP1FarmingClientLine[45];
                }

                // This copy runs for either person whenever last year's B[0] is not 1.
                if (LastYearTP1FarmingLine.B[0] != 1)
                {
                    TP1FarmingClient[42] = LastYearTP1FarmingClientLine[45];
                }
            }
        }

		#endregion
	}
}
