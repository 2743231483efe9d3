/*
 * Fills group TPF1W from group TP1 and a few other groups on the client passed in, but only when
 * TP1Calc.B[2] is positive. Text slots pass twice through LeadingSpace and some are upper-cased.
 * Flag bytes become PlaceX marks, coded bytes become "1", "2" or "" strings, and dates are kept
 * only when their year equals TaxConstants.TaxYear. It also reads LMU3D, TPF1X, MR69, T1Info and
 * T2203Income, so those groups should already hold their values. It sets TPF1U.B[0] and returns
 * nothing; all output lands on the client instance.
 */
using System;
using ProFileTL.Client;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.ProfileSupport.Misc;
using Intuit.Tax.Canada.T1.Client;
namespace Intuit.Tax.Canada.T12011.Client
{
	public partial class T12011Client : T1Client, IGPClient, IGPClientTaxConstants, ProFileTL.Client.IGPClient4, ProFileTL.Client.IGPClient2, ProFileTL.Client.IClientT1013Batch, IGPClientTP1XMLBuilder

	{

		/// <summary>
		/// Static, so every read and write goes through the T1Client argument rather than an
		/// implicit this.
		/// </summary>
		public static void CalcTPF1W(T12011Client T1Client)
		{
			// CalcTPF1W
			if (T1Client.TP1Calc.B[2] > 0)
			{
				// When TP1Calc.B[2] is zero or less, nothing below runs, and TPF1W and TPF1U keep
				// whatever values they already held.
				T1Client.TPF1W.S[0] = LeadingSpace(LeadingSpace(T1Client.TP1.S[1])).ToUpper();
				T1Client.TPF1W.S[1] = LeadingSpace(LeadingSpace(T1Client.TP1.S[2])).ToUpper();
				// Only a byte equal to 1 gives the mark; 0, 2 or any other value is passed to
				// PlaceX as false.
				T1Client.TPF1W.S[2] = PlaceX(T1Client.TP1.B[14] == (byte)1);
				// Direct mapping: TP1.B[2] of 1 gives "1", 2 gives "2", and any other value,
				// including 0, leaves S[3] empty.
				if (T1Client.TP1.B[2] == 1)
				{
					T1Client.TPF1W.S[3] = "1";
				}
				else
				{
					if (T1Client.TP1.B[2] == 2)
					{
						T1Client.TPF1W.S[3] = "2";
					}
					else
					{
						T1Client.TPF1W.S[3] = "";
					}
				}
				// The mapping here is reversed: TP1.B[3] of 2 gives "1", 1 gives "2", and anything
				// else gives "".
				if (T1Client.TP1.B[3] == 2)
				{
					T1Client.TPF1W.S[4] = "1";
				}
				else
				{
					if (T1Client.TP1.B[3] == 1)
					{
						T1Client.TPF1W.S[4] = "2";
					}
					else
					{
						T1Client.TPF1W.S[4] = "";
					}
				}
				T1Client.TPF1W[106] = T1Client.TP1[1];
				T1Client.TPF1W.S[6] = LeadingSpace(LeadingSpace(T1Client.TP1.S[3]));
				T1Client.TPF1W.S[7] = LeadingSpace(LeadingSpace(T1Client.TP1.S[4])).ToUpper();
				T1Client.TPF1W.S[8] = LeadingSpace(LeadingSpace(T1Client.TP1.S[5]));
				T1Client.TPF1W.S[9] = LeadingSpace(LeadingSpace(T1Client.TP1.S[6])).ToUpper();
				T1Client.TPF1W.S[10] = LeadingSpace(LeadingSpace(T1Client.TP1.S[7]));
				// S[11] and S[13] are copied as-is, without LeadingSpace or ToUpper, and S[12] is
				// not written here.
				T1Client.TPF1W.S[11] = T1Client.TP1.S[8];
				T1Client.TPF1W.S[13] = T1Client.TP1.S[10];
				// Only a value of 2 gives "2"; every other value, including 0, falls through to
				// "1".
				if (T1Client.TP1.B[4] == 2)
				{
					T1Client.TPF1W.S[14] = "2";
				}
				else
				{
					T1Client.TPF1W.S[14] = "1";
				}
				T1Client.TPF1W[0] = T1Client.TP1[2];
				T1Client.TPF1W[5] = T1Client.TP1[6];
				// b is shared by two blocks: it first holds the year of TP1[9], then is
				// overwritten with the year of TP1[8] for the test at slot 3.
				ushort b;
				{
					// The date is kept only if its year equals TaxConstants.TaxYear and T1Info[12]
					// is nonzero. For example, a TP1[9] dated in the year before TaxYear stores 0
					// in TPF1W[54].
					TDateTime c = (TDateTime)T1Client.TP1[9];
					b = (ushort)(c.Date.Year);
					int month = c.Date.Month;
					int day = c.Date.Day;

					if (b == TaxConstants.TaxYear && T1Client.T1Info[12] != 0)
					{
						T1Client.TPF1W[54] = T1Client.TP1[9];
					}
					else
					{
						T1Client.TPF1W[54] = 0;
					}
				}
				// The test is against "", so under C# string comparison a null S[24] also counts
				// as different and yields the mark.
				T1Client.TPF1W.S[53] = PlaceX(T1Client.TP1.S[24] != "");
				T1Client.TPF1W.S[19] = T1Client.TP1.S[13];
				T1Client.TPF1W.S[20] = PlaceX(T1Client.TP1.B[7] == (byte)1);
				T1Client.TPF1W[6] = T1Client.TP1[7];
				T1Client.TPF1W.S[35] = PlaceX(T1Client.TP1.B[12] == (byte)1);
				// The cast to TSingleGroup throws if T2203Income[5] holds another group type.
				// S[16] is cleared whenever T1Info.B[11] is 6 or that group's R[4] is not
				// positive.
				if (T1Client.T1Info.B[11] != 6
					&& ((TSingleGroup)(T1Client.T2203Income[5])).R[4] > 0)
				{
					T1Client.TPF1W.S[16] = PlaceX(T1Client.TP1.B[0] == (byte)1);
				}
				else
				{
					T1Client.TPF1W.S[16] = "";
				}
				T1Client.TPF1W[1] = T1Client.TP1[3];
				T1Client.TPF1W[2] = T1Client.TP1[4];
				T1Client.TPF1W.S[50] = GetNumber(T1Client.TP1.B[20]);
				T1Client.TPF1W[121] = T1Client.TP1[44];
				T1Client.TPF1W[4] = T1Client.TP1[5];
				// One byte drives two marks: a value of 1 marks S[17] only, 2 marks S[18] only,
				// and any other value marks neither.
				T1Client.TPF1W.S[17] = PlaceX(T1Client.TP1.B[6] == (byte)1);
				T1Client.TPF1W.S[18] = PlaceX(T1Client.TP1.B[6] == (byte)2);
				// A TP1[8] of zero or less skips the date cast and sets b to 0, so slot 3 gets 0
				// unless TaxYear itself is 0.
				if (T1Client.TP1[8] > 0)
				{
					{
						TDateTime c = (TDateTime)T1Client.TP1[8];
						b = (ushort)(c.Date.Year);
						int month = c.Date.Month;
						int day = c.Date.Day;
					}
				}
				else
				{
					b = (ushort)0;
				}
				if (b == TaxConstants.TaxYear)
				{
					T1Client.TPF1W[3] = T1Client.TP1[8];
				}
				else
				{
					T1Client.TPF1W[3] = 0;
				}
				T1Client.TPF1W[159] = T1Client.TP1[202];
				T1Client.TPF1W[7] = T1Client.TP1[11];
				T1Client.TPF1W[8] = T1Client.TP1[12];
				T1Client.TPF1W[131] = T1Client.TP1[230];
				T1Client.TPF1W[9] = T1Client.TP1[10];
				T1Client.TPF1W[10] = T1Client.TP1[14];
				T1Client.TPF1W[11] = T1Client.TP1[16];
				T1Client.TPF1W[12] = T1Client.TP1[18];
				T1Client.TPF1W[174] = T1Client.TP1[219];
				T1Client.TPF1W[13] = T1Client.TP1[19];
				T1Client.TPF1W[14] = T1Client.TP1[0];
				T1Client.TPF1W[15] = T1Client.TP1[20];
				T1Client.TPF1W[16] = T1Client.TP1[21];
				T1Client.TPF1W[169] = T1Client.TP1[216];
				T1Client.TPF1W[170] = T1Client.TP1[217];
				T1Client.TPF1W[165] = T1Client.TP1[203];
				T1Client.TPF1W[17] = T1Client.TP1[22];
				T1Client.TPF1W[18] = T1Client.TP1[23];
				T1Client.TPF1W[19] = T1Client.TP1[24];
				T1Client.TPF1W[20] = T1Client.TP1[25];
				// TPF1YStringLengthMax is used here as a slot index, and again for TPF1W at 152
				// and for S at 272. Changing the constant moves all three copies.
				T1Client.TPF1W[21] = T1Client.TP1[TPF1YStringLengthMax];
				T1Client.TPF1W[22] = T1Client.TP1[27];
				T1Client.TPF1W[23] = T1Client.TP1[28];
				T1Client.TPF1W[24] = T1Client.TP1[29];
				T1Client.TPF1W[25] = T1Client.TP1[31];
				T1Client.TPF1W[TPF1YStringLengthMax] = T1Client.TP1[32];
				T1Client.TPF1W[108] = T1Client.TP1[33];
				T1Client.TPF1W[157] = T1Client.TP1[204];
				T1Client.TPF1W[27] = T1Client.TP1[51];
				T1Client.TPF1W[28] = T1Client.TP1[52];
				T1Client.TPF1W[29] = T1Client.TP1[53];
				T1Client.TPF1W.S[22] = T1Client.TP1.S[21];
				T1Client.TPF1W[32] = T1Client.TP1[58];
				T1Client.TPF1W[33] = T1Client.TP1[59];
				T1Client.TPF1W[34] = T1Client.TP1[60];
				T1Client.TPF1W[35] = T1Client.TP1[61];
				T1Client.TPF1W[37] = T1Client.TP1[62];
				T1Client.TPF1W[39] = T1Client.TP1[64];
				T1Client.TPF1W[164] = T1Client.TP1[205];
				T1Client.TPF1W[40] = T1Client.TP1[66];
				T1Client.TPF1W[130] = T1Client.TP1[50];
				T1Client.TPF1W[41] = T1Client.TP1[68];
				T1Client.TPF1W[31] = T1Client.TP1[43];
				T1Client.TPF1W[175] = T1Client.TP1[222];
				T1Client.TPF1W[166] = T1Client.TP1[206];
				T1Client.TPF1W[44] = T1Client.TP1[75];
				T1Client.TPF1W[49] = T1Client.TP1[80];
				T1Client.TPF1W[51] = T1Client.TP1[83];
				T1Client.TPF1W[45] = T1Client.TP1[76];
				T1Client.TPF1W[46] = T1Client.TP1[77];
				T1Client.TPF1W[47] = T1Client.TP1[78];
				T1Client.TPF1W[42] = T1Client.TP1[69];
				T1Client.TPF1W[48] = T1Client.TP1[79];
				T1Client.TPF1W[50] = T1Client.TP1[81];
				T1Client.TPF1W[52] = T1Client.TP1[85];
				T1Client.TPF1W[128] = T1Client.TP1[48];
				T1Client.TPF1W[65] = T1Client.TP1[116];
				T1Client.TPF1W[61] = T1Client.TP1[111];
				T1Client.TPF1W[66] = T1Client.TP1[117];
				T1Client.TPF1W[67] = T1Client.TP1[118];
				T1Client.TPF1W[53] = T1Client.TP1[101];
				T1Client.TPF1W[57] = T1Client.TP1[107];
				T1Client.TPF1W[62] = T1Client.TP1[113];
				T1Client.TPF1W[64] = T1Client.TP1[115];
				T1Client.TPF1W[158] = T1Client.TP1[208];
				T1Client.TPF1W[160] = T1Client.TP1[209];
				T1Client.TPF1W[161] = T1Client.TP1[211];
				T1Client.TPF1W[162] = T1Client.TP1[213];
				T1Client.TPF1W[71] = T1Client.TP1[124];
				T1Client.TPF1W[72] = T1Client.TP1[150];
				T1Client.TPF1W[73] = T1Client.TP1[153];
				T1Client.TPF1W[74] = T1Client.TP1[154];
				T1Client.TPF1W[111] = T1Client.TP1[162];
				T1Client.TPF1W[76] = T1Client.TP1[159];
				T1Client.TPF1W[120] = T1Client.TP1[41];
				T1Client.TPF1W.S[31] = T1Client.TP1.S[14];
				T1Client.TPF1W[123] = T1Client.TP1[54];
				T1Client.TPF1W[155] = T1Client.TP1[214];
				T1Client.TPF1W[124] = T1Client.TP1[55];
				T1Client.TPF1W[78] = T1Client.TP1[161];
				T1Client.TPF1W[80] = T1Client.TP1[164];
				T1Client.TPF1W[81] = T1Client.TP1[165];
				T1Client.TPF1W[82] = T1Client.TP1[167];
				// These two copies go through R on both sides instead of the plain indexer used
				// elsewhere.
				T1Client.TPF1W.R[79] = T1Client.TP1.R[73];
				T1Client.TPF1W.R[69] = T1Client.TP1.R[72];
				T1Client.TPF1W[83] = T1Client.TP1[168];
				T1Client.TPF1W[171] = T1Client.TP1[223];
				T1Client.TPF1W[172] = T1Client.TP1[225];
				T1Client.TPF1W[173] = T1Client.TP1[226];
				T1Client.TPF1W[84] = T1Client.TP1[180];
				T1Client.TPF1W[85] = T1Client.TP1[181];
				T1Client.TPF1W[86] = T1Client.TP1[182];
				T1Client.TPF1W[87] = T1Client.TP1[183];
				T1Client.TPF1W[88] = T1Client.TP1[184];
				T1Client.TPF1W[129] = T1Client.TP1[56];
				T1Client.TPF1W[163] = T1Client.TP1[215];
				T1Client.TPF1W[113] = T1Client.TP1[185];
				T1Client.TPF1W[91] = T1Client.TP1[188];
				T1Client.TPF1W[176] = T1Client.TP1[227];
				T1Client.TPF1W[92] = T1Client.TP1[190];
				T1Client.TPF1W[93] = T1Client.TP1[191];
				T1Client.TPF1W[94] = T1Client.TP1[192];
				T1Client.TPF1W[95] = T1Client.TP1[193];
				T1Client.TPF1W[96] = T1Client.TP1[194];
				T1Client.TPF1W[97] = T1Client.TP1[195];
				T1Client.TPF1W[98] = T1Client.TP1[196];
				T1Client.TPF1W[99] = T1Client.TP1[197];
				T1Client.TPF1W[100] = T1Client.TP1[198];
				T1Client.TPF1W.S[45] = T1Client.TP1.S[22];
				T1Client.TPF1W.S[46] = T1Client.TP1.S[23];

				// A LMU3D.B[3] of 1 clears S[40] to S[42]. A value of 0 or 2 fills each from
				// LMU3D.S[8] to S[10], falling back to S[12] to S[14] when the first is null or
				// empty. Any other value leaves the three slots untouched.
				if (T1Client.LMU3D.B[3] == 1)
				{
					T1Client.TPF1W.ClearStrings(new int[] { 40, 41, 42 });
				}
				else if (T1Client.LMU3D.B[3] == 0 || T1Client.LMU3D.B[3] == 2)
				{
					T1Client.TPF1W.S[40] = (T1Client.LMU3D.S[8] == null || T1Client.LMU3D.S[8].Length == 0) ? T1Client.LMU3D.S[12] : T1Client.LMU3D.S[8];
					T1Client.TPF1W.S[41] = (T1Client.LMU3D.S[9] == null || T1Client.LMU3D.S[9].Length == 0) ? T1Client.LMU3D.S[13] : T1Client.LMU3D.S[9];
					T1Client.TPF1W.S[42] = (T1Client.LMU3D.S[10] == null || T1Client.LMU3D.S[10].Length == 0) ? T1Client.LMU3D.S[14] : T1Client.LMU3D.S[10];
				}

				T1Client.TPF1W.S[23] = PlaceX(T1Client.TP1.B[15] == (byte)1);
				T1Client.TPF1W.S[51] = PlaceX(T1Client.TP1.B[19] == (byte)1);
				T1Client.TPF1W.S[25] = GetNumber(T1Client.TP1[13]);
				// Unlike the GetNumber calls around it, TP1[17] is turned to text with ToString,
				// and a zero value gives "" rather than "0".
				if (0 != T1Client.TP1[17])
				{
					T1Client.TPF1W.S[27] = T1Client.TP1[17].ToString();
				}
				else
				{
					T1Client.TPF1W.S[27] = "";
				}
				T1Client.TPF1W.S[54] = GetNumber(T1Client.TP1[218]);
				T1Client.TPF1W.S[29] = GetNumber(T1Client.TP1[30]);
				T1Client.TPF1W.S[57] = PlaceX(T1Client.TP1.B[21] == (byte)1);
				T1Client.TPF1W.S[28] = PlaceX(T1Client.TP1.B[17] == (byte)1);
				T1Client.TPF1W.S[32] = GetNumber(T1Client.TP1[166]);
				T1Client.TPF1W.S[34] = GetNumber(T1Client.TP1[187]);
				T1Client.TPF1W.S[39] = PlaceX(T1Client.TP1.B[10] == (byte)1);
				T1Client.TPF1W.S[30] = PlaceX(T1Client.TP1.B[18] == (byte)1);
				T1Client.TPF1W.S[48] = PlaceX(T1Client.TP1.B[22] == (byte)1);
				T1Client.TPF1W.S[24] = GetNumber(T1Client.TP1[65]);
				T1Client.TPF1W.S[55] = GetNumber(T1Client.TP1[220]);
				T1Client.TPF1W.S[52] = GetNumber(T1Client.TP1[221]);
				T1Client.TPF1W.S[TPF1YStringLengthMax] = GetNumber(T1Client.TP1[82]);
				// Two TPF1X flags are combined into one code: both positive gives 3, only B[1]
				// gives 1, only B[2] gives 2, and neither gives 0.
				if (T1Client.TPF1X.B[1] > 0)
				{
					if (T1Client.TPF1X.B[2] > 0)
					{
						T1Client.TPF1W[151] = 3m;
					}
					else
					{
						T1Client.TPF1W[151] = 1;
					}
				}
				else if (T1Client.TPF1X.B[2] > 0)
				{
					T1Client.TPF1W[151] = 2m;
				}
				else
				{
					T1Client.TPF1W[151] = 0;
				}
				// This mark comes from MR69 rather than TP1, so it depends on that group's value
				// at the time of the call.
				T1Client.TPF1W.S[36] = PlaceX(T1Client.MR69.B[14] == (byte)1);
				T1Client.TPF1W[105] = T1Client.T1Info[7];
				T1Client.TPF1W.S[43] = T1Client.TP1Calc.S[4];
				// TPF1U.B[0] is set to 1 on every pass through this branch, whatever the other
				// values are.
				T1Client.TPF1U.B[0] = (byte)1;
				// S[58] and S[59] are copied raw, with no LeadingSpace or upper-casing, as is slot
				// 177 on the next line.
				T1Client.TPF1W.S[58] = T1Client.TP1.S[12];
				T1Client.TPF1W.S[59] = T1Client.TP1.S[16];
				T1Client.TPF1W[177] = T1Client.TP1[63];
			}
		}

	}
}
