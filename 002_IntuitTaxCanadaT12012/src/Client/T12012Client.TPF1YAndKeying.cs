/*
 * Copies values from two families of multi-copy source forms into TPF1Y copies. One family is
 * TP128 with its client, owner and CCA groups; the other is TP_80 with its client, owner, auto,
 * CCA and TP_801 groups. TPF1Y copy j takes the j-th qualifying TP128 copy in its first block of
 * fields and the j-th qualifying TP_80 copy in its second block. CalcTP1Keying runs CalcTPF1X,
 * CalcTPF1W and then CalcTPF1Y, all gated on TP1Calc.B[2]. TransferBusinessNumbers scans the T5013
 * rows and writes, for each row kind, an identifier from the linked RL15 row and a business number
 * from GetBusinessNumber into TP1EFILE strings.
 */
namespace Intuit.Tax.Canada.T12012.Client {
	using Field = ProFileTL.Field;
	using Math = System.Math;

	public partial class T12012Client : Intuit.Tax.Canada.T1.Client.T1Client, ProFileTL.Client.IGPClient, ProFileTL.Client.IGPClientTaxConstants, ProFileTL.Client.IGPClient4, ProFileTL.Client.IGPClient2, ProFileTL.Client.IClientT1013Batch, ProFileTL.Client.IGPClientTP1XMLBuilder, ProFileTL.Client.IOnlineChanges {

		/// <summary>
		/// Rebuilds every TPF1Y copy from scratch. Qualifying TP128 and TP_80 copies are counted
		/// first, then paired by rank, so both source lists are walked once to count and again for
		/// each output copy to locate the j-th match.
		/// </summary>
		public static void CalcTPF1Y(T12012Client T1Client) {
			Intuit.Tax.Engine.Group.TSingleGroup tpf1yGroup;
			Intuit.Tax.Engine.Group.TSingleGroup Detail;
			Intuit.Tax.Engine.Group.TSingleGroup Client;
			Intuit.Tax.Engine.Group.TExpandingGroup Owners;
			Intuit.Tax.Engine.Group.TExpandingGroup CCAs;
			int i;
			int z;
			int loc;
			string tmpStr;
			i = 0;
			// Every existing TPF1Y copy is cleared before the gate below. If the gate fails, the
			// form is left empty, and copies beyond the number rebuilt stay cleared.
			while ((i < ((Intuit.Tax.Engine.Group.TMultiForm)T1Client.TPF1Y).CopyCount)) {
				((Intuit.Tax.Engine.Group.TPrimativeGroup)T1Client.TPF1Y[i]).Clear();
				i = (i + 1);
			}
			if (T1Client.TP1Calc.B[2] > 0) {
				// t counts TP128 copies whose first owner entry is positive and which have at
				// least one of the four checked amounts nonzero. The same test is repeated in the
				// locating loop below and must stay identical, or the rank j will not match.
				int t = 0;
				for (i = 1; (i <= ((Intuit.Tax.Engine.Group.TMultiForm)T1Client.TP128).CopyCount); i = (i + 1)) {
					Detail = T1Client.TP128[(i - 1)];
					Client = T1Client.TP128Client[(i - 1)];
					Owners = T1Client.TP128Owners[(i - 1)];
					if (Owners[0].R[0] > 0) {
						if ((((Detail[8] != 0) 
									|| (Detail[37] != 0))) 
										|| ((Client[20] != 0) 
										|| (Client[23] != 0))) {
							t = (t + 1);
						}
					}
				}
				// h counts qualifying TP_80 copies under the same first-owner test but with a
				// two-amount check. This test is also repeated in the second locating loop.
				int h = 0;
				for (i = 1; (i <= ((Intuit.Tax.Engine.Group.TMultiForm)T1Client.TP_80).CopyCount); i = (i + 1)) {
					Detail = T1Client.TP_80[(i - 1)];
					Client = T1Client.TP_80Client[(i - 1)];
					Owners = T1Client.TP_80Owners[(i - 1)];
					if (Owners[0].R[0] > 0) {
						if ((Detail[20] != 0) 
									|| (Client[20] != 0)) {
							h = (h + 1);
						}
					}
				}
				int j = 0;
				// One TPF1Y copy is produced per rank, so the copy count is the larger of t and h.
				// For example, t = 3 and h = 1 gives three copies, and only the first has its
				// TP_80 block filled.
				while ((j 
							< Intuit.Tax.ProfileSupport.Util.MathUtil.IFindMax(t, h))) {
					// Existing copies are reused by index. Only ranks past the current copy count
					// append a new copy.
					if ((j < ((Intuit.Tax.Engine.Group.TMultiForm)T1Client.TPF1Y).CopyCount)) {
						tpf1yGroup = T1Client.TPF1Y[j];
					}
					else {
						tpf1yGroup = T1Client.TPF1Y[((Intuit.Tax.Engine.Group.TMultiForm)T1Client.TPF1Y).AddCombination(Field.FieldFlags.blkNeverAdd)];
					}
					// Set when either half of this copy receives data. It drives B[1] at the end
					// of the iteration.
					bool work = false;
					if ((j < t)) {
						int x = -1;
						int i1 = -1;
						// Walks TP128 copies in order, counting qualifying ones in x until x
						// reaches j. For example, if copies 0 and 3 qualify and j = 1, the loop
						// stops with i1 = 3. If the list runs out first, x stays below j and the
						// half is treated as absent.
						do {
							i1 = (i1 + 1);
							if ((i1 < ((Intuit.Tax.Engine.Group.TMultiForm)T1Client.TP128).CopyCount)) {
								Detail = T1Client.TP128[i1];
								Client = T1Client.TP128Client[i1];
								Owners = T1Client.TP128Owners[i1];
								if (Owners[0].R[0] > 0) {
									if ((((Detail[8] != 0) 
												|| (Detail[37] != 0))) 
													|| ((Client[20] != 0) 
													|| (Client[23] != 0))) {
										x = (x + 1);
									}
								}
							}
						}
						while (((x != j) 
									&& (i1 < ((Intuit.Tax.Engine.Group.TMultiForm)T1Client.TP128).CopyCount)));
						if ((x == j)) {
							Detail = T1Client.TP128[i1];
							Client = T1Client.TP128Client[i1];
							Owners = T1Client.TP128Owners[i1];
						}
						else {
							Detail = null;
							Client = null;
							Owners = null;
						}
					}
					else {
						Detail = null;
						Client = null;
						Owners = null;
					}
					// A located copy is still skipped unless its B[2] equals 1 and its first owner
					// entry is positive. In that case the whole first block of reals and strings
					// is cleared instead.
					if (((Detail == null) 
								|| ((Detail.B[2] != 1) 
								|| (Owners[0].R[0] == 0)))) {
						tpf1yGroup.ClearReals(0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 21, 22, 23, 
									24, 25, 26, 27, 28, 29, 30, 31, 32, 33, 34, 35, 36, 37, 38, 39, 40, 41, 42, 
									43);
						tpf1yGroup.ClearStrings(0, 1, 2, 3, 4, 5, 6, 7);
					}
					else {
						work = true;
						tpf1yGroup.S[0] = LeadingSpace(LeadingSpace(Client.S[2]));
						tpf1yGroup.S[1] = LeadingSpace(LeadingSpace(Detail.S[3]));
						tpf1yGroup.S[2] = Intuit.Tax.ProfileSupport.Util.StrUtil.DelphiSubstring(Detail.S[4].ToUpper(), 0, 21);
						tpf1yGroup.S[3] = LeadingSpace(LeadingSpace(Intuit.Tax.ProfileSupport.Util.StrUtil.DelphiSubstring(Detail.S[5].ToUpper(), 0, TPF1YStringLengthMax)));
						tpf1yGroup.S[4] = LeadingSpace(Detail.S[6]);
						tpf1yGroup.S[5] = Detail.S[7];
						tpf1yGroup.S[6] = PlaceX(Detail.B[0]);
						tpf1yGroup.S[7] = PlaceX(Detail.B[1]);
						tpf1yGroup[0] = System.Convert.ToInt64(Detail[1]);
						tpf1yGroup[1] = System.Convert.ToInt64(Detail[2]);
						// Owner slot 2 always comes from the first owner entry. Slots 3 and 4 take
						// the next two entries, but the second entry is skipped when its R[1] is
						// not positive.
						tpf1yGroup[2] = Owners[0].R[0];
						if (((Owners.GroupCount > 1) 
									&& (Owners[1].R[1] > 0))) {
							tpf1yGroup[3] = Owners[1].R[0];
							if ((Owners.GroupCount > 2)) {
								tpf1yGroup[4] = Owners[2].R[0];
							}
							else {
								tpf1yGroup[4] = 0;
							}
						}
						else {
							// This is the shifted case. For example, with four owner entries and
							// the second one's R[1] equal to 0, slot 3 gets entry 2 and slot 4
							// gets entry 3; missing entries give 0.
							if ((Owners.GroupCount > 2)) {
								tpf1yGroup[3] = Owners[2].R[0];
							}
							else {
								tpf1yGroup[3] = 0;
							}
							if ((Owners.GroupCount > 3)) {
								tpf1yGroup[4] = Owners[3].R[0];
							}
							else {
								tpf1yGroup[4] = 0;
							}
						}
						tpf1yGroup[5] = System.Convert.ToInt64(Detail[8]);
						tpf1yGroup[6] = System.Convert.ToInt64(Detail[9]);
						tpf1yGroup[7] = System.Convert.ToInt64(Detail[11]);
						tpf1yGroup[8] = System.Convert.ToInt64(Detail[13]);
						tpf1yGroup[9] = System.Convert.ToInt64(Detail[15]);
						tpf1yGroup[10] = System.Convert.ToInt64(Detail[17]);
						tpf1yGroup[11] = System.Convert.ToInt64(Detail[19]);
						tpf1yGroup[12] = System.Convert.ToInt64(Detail[21]);
						tpf1yGroup[13] = System.Convert.ToInt64(Detail[23]);
						tpf1yGroup[14] = System.Convert.ToInt64(Detail[25]);
						tpf1yGroup[15] = System.Convert.ToInt64(Detail[33]);
						tpf1yGroup[172] = System.Convert.ToInt64(Detail[12]);
						tpf1yGroup[174] = System.Convert.ToInt64(Detail[14]);
						tpf1yGroup[16] = System.Convert.ToInt64(Detail[16]);
						tpf1yGroup[17] = System.Convert.ToInt64(Detail[22]);
						tpf1yGroup[177] = System.Convert.ToInt64(Detail[26]);
						tpf1yGroup[179] = System.Convert.ToInt64(Detail[34]);
						tpf1yGroup[18] = System.Convert.ToInt64(Detail[36]);
						tpf1yGroup[19] = System.Convert.ToInt64(Detail[37]);
						tpf1yGroup[20] = System.Convert.ToInt64(Owners[0].R[1]);
						tpf1yGroup[21] = System.Convert.ToInt64(Client[12]);
						tpf1yGroup[22] = System.Convert.ToInt64(Client[14]);
						tpf1yGroup[23] = System.Convert.ToInt64(Client[16]);
						tpf1yGroup.R[161] = System.Convert.ToInt64(Client[31]);
						tpf1yGroup[24] = System.Convert.ToInt64(Client[24]);
						tpf1yGroup[25] = System.Convert.ToInt64(Client[25]);
						tpf1yGroup[26] = System.Convert.ToInt64(Client[27]);
						tpf1yGroup[27] = System.Convert.ToInt64(Client[28]);
						// The CCA list is the one at the same copy number as this TP128 copy, so
						// the TP128 and TP128CCA copies must stay aligned.
						CCAs = T1Client.TP128CCA[(int)((Intuit.Tax.Engine.Group.TPrimativeGroup)Detail).CopyNo];
						// Up to three CCA rows are packed as five consecutive reals starting at
						// slot 28, covering slots 28 through 42. If GroupCount is 0, the bound is
						// -1, the loop does not run, and all three blocks are cleared below.
						z = 28;
						loc = 0;
						for (i = 0; i <= Intuit.Tax.ProfileSupport.Util.MathUtil.IFindMin((CCAs.GroupCount - 1), 2); i = (i + 1)) {
							Intuit.Tax.Engine.Group.TSingleGroup CCA = CCAs[i];
							// A value of 10.1 is stored as 101. Convert.ToInt64 rounds a decimal
							// to the nearest integer, so 10.1 would otherwise become 10 and be
							// indistinguishable from a value of 10.
							if (CCA[0] == 10.1m) {
								tpf1yGroup[z] = System.Convert.ToInt64((CCA[0] * 10));
							}
							else {
								tpf1yGroup[z] = System.Convert.ToInt64(CCA[0]);
							}
							tpf1yGroup[(z + 1)] = System.Convert.ToInt64(CCA[2]);
							tpf1yGroup[(z + 2)] = System.Convert.ToInt64(CCA[3]);
							tpf1yGroup[(z + 3)] = System.Convert.ToInt64(CCA[4]);
							// The fifth real of each block is taken through CFindPos only when
							// CCA.B[0] is not 1; otherwise it is 0.
							if ((CCA.B[0] != 1)) {
								tpf1yGroup[(z + 4)] = Intuit.Tax.ProfileSupport.Util.MathUtil.CFindPos(System.Convert.ToInt64(CCA[9]));
							}
							else {
								tpf1yGroup[(z + 4)] = 0;
							}
							z = (z + 5);
							loc = (loc + 1);
						}
						// Blank out the blocks not filled above. For example, two CCA rows fill
						// slots 28 to 37, loc ends at 2, and this loop clears slots 38 to 42.
						for (i = loc; (i <= 2); i = (i + 1)) {
							tpf1yGroup.ClearReals((z + 0), (z + 1), (z + 2), (z + 3), (z + 4));
							z = (z + 5);
						}
						tpf1yGroup[43] = System.Convert.ToInt64(Client[30]);
					}
					// Same rank search as the TP128 half, now over TP_80 copies with the
					// two-amount test.
					if ((j < h)) {
						if ((j < h)) {
							int x = -1;
							int i1 = -1;
							do {
								i1 = (i1 + 1);
								if ((i1 < ((Intuit.Tax.Engine.Group.TMultiForm)T1Client.TP_80).CopyCount)) {
									Detail = T1Client.TP_80[i1];
									Client = T1Client.TP_80Client[i1];
									Owners = T1Client.TP_80Owners[i1];
									if (Owners[0].R[0] > 0) {
										if ((Detail[20] != 0) 
													|| (Client[20] != 0)) {
											x = (x + 1);
										}
									}
								}
							}
							while (((x != j) 
										&& (i1 < ((Intuit.Tax.Engine.Group.TMultiForm)T1Client.TP_80).CopyCount)));
							if ((x == j)) {
								Detail = T1Client.TP_80[i1];
								Client = T1Client.TP_80Client[i1];
								Owners = T1Client.TP_80Owners[i1];
							}
							else {
								Detail = null;
								Client = null;
								Owners = null;
							}
						}
					}
					else {
						// Only Detail is reset here. Client and Owners may still refer to the
						// TP128 copy, but the null Detail alone sends the check below to its
						// clearing branch.
						Detail = null;
					}
					// When no TP_80 copy is found for this rank, or its first owner entry is zero,
					// the second block of strings and reals is cleared.
					if (((Detail == null) 
								|| (Owners[0].R[0] == 0))) {
						tpf1yGroup.ClearStrings(8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 21, 22, 23, 
									26, 27, 28, 29, 30, 31);
						tpf1yGroup.ClearReals(44, 45, 46, 47, 48, 49, 50, 51, 52, 53, 54, 55, 56, 57, 58, 59, 60, 61, 
									62, 63, 64, 65, 66, 67, 68, 69, 70, 71, 72, 73, 74, 75, 76, 77, 78, 79, 80, 
									81, 82, 83, 84, 85, 86, 87, 88, 89, 91, 92, 93);
						tpf1yGroup.ClearReals(102, 103, 104, 105, 106, 107, 108, 109, 110, 111, 112, 113, 
									114, 115, 116, 117, 118, 119, 120, 121, 122, 123, 124, 125, 126, 127, 128, 
									129, 130, 131, 132, 133, 134, 135, 136, 137, 138, 139, 140, 141, 142, 143, 
									145, 146, 147, 148, 149, 150, 151, 152, 153, 154, 155, 156);
					}
					else {
						work = true;
						// The three strings mark which of the values 1, 3 or 2 Detail.B[0] holds,
						// so at most one of them is marked.
						tpf1yGroup.S[8] = PlaceX((Detail.B[0] == 1));
						tpf1yGroup.S[9] = PlaceX((Detail.B[0] == 3));
						tpf1yGroup.S[10] = PlaceX((Detail.B[0] == 2));
						// The same source string is split across two outputs. Characters from
						// position 0 go to S[11] upper-cased, and characters from position 33 go
						// to S[12] without upper-casing.
						tpf1yGroup.S[11] = Intuit.Tax.ProfileSupport.Util.StrUtil.DelphiSubstring(Detail.S[1].ToUpper(), 0, 33);
						tpf1yGroup.S[12] = LeadingSpace(LeadingSpace(Intuit.Tax.ProfileSupport.Util.StrUtil.DelphiSubstring(Detail.S[1], 33, 10)));
						tpf1yGroup.S[24] = LeadingSpace(LeadingSpace(Detail.S[5]));
						tpf1yGroup.S[13] = LeadingSpace(LeadingSpace(Detail.S[3]));
						// A value longer than 15 characters is split: the first 15 go to S[14] and
						// the remainder to S[15]. A shorter value goes whole into S[14], and S[15]
						// is not written in that branch.
						tmpStr = Detail.S[4].ToUpper();
						if (((tmpStr != null) 
									&& (tmpStr.Length > 15))) {
							tpf1yGroup.S[14] = tmpStr.Substring(0, 15);
							tpf1yGroup.S[15] = tmpStr.Substring(15);
						}
						else {
							tpf1yGroup.S[14] = tmpStr;
						}
						tpf1yGroup.S[16] = Intuit.Tax.ProfileSupport.Util.StrUtil.DelphiSubstring(Detail.S[6].ToUpper(), 0, TPF1YStringLengthMax);
						tpf1yGroup.S[17] = LeadingSpace(Detail.S[7]);
						tpf1yGroup.S[18] = LeadingSpace(Detail.S[8]);
						tpf1yGroup.S[19] = LeadingSpace(LeadingSpace(Client.S[2]));
						// S[10] and S[11] are each split at position 10 into a first part and a
						// following part of up to four characters.
						tpf1yGroup.S[20] = LeadingSpace(Intuit.Tax.ProfileSupport.Util.StrUtil.DelphiSubstring(Detail.S[10], 0, 10));
						tpf1yGroup.S[21] = Intuit.Tax.ProfileSupport.Util.StrUtil.DelphiSubstring(Detail.S[10], 10, 4);
						tpf1yGroup.S[22] = LeadingSpace(Intuit.Tax.ProfileSupport.Util.StrUtil.DelphiSubstring(Detail.S[11], 0, 10));
						tpf1yGroup.S[23] = Intuit.Tax.ProfileSupport.Util.StrUtil.DelphiSubstring(Detail.S[11], 10, 4);
						tpf1yGroup[155] = Detail[0];
						tpf1yGroup[156] = Detail[1];
						tpf1yGroup.S[26] = PlaceX(Detail.B[1]);
						tpf1yGroup.S[27] = LeadingSpace(GetBIN(Detail.S[12], 4));
						tpf1yGroup.R[144] = Owners[0].R[0];
						tpf1yGroup[44] = System.Convert.ToInt64(Detail[77]);
						tpf1yGroup[45] = System.Convert.ToInt64(Detail[78]);
						tpf1yGroup[46] = System.Convert.ToInt64(Detail[79]);
						tpf1yGroup[47] = System.Convert.ToInt64(Client[3]);
						tpf1yGroup[48] = System.Convert.ToInt64(Client[4]);
						tpf1yGroup[49] = System.Convert.ToInt64(Client[5]);
						tpf1yGroup[50] = System.Convert.ToInt64(Detail.Sum(11, 12));
						tpf1yGroup[52] = System.Convert.ToInt64(Detail[51]);
						tpf1yGroup[53] = System.Convert.ToInt64(Detail[52]);
						tpf1yGroup[54] = System.Convert.ToInt64(Detail[13]);
						tpf1yGroup[55] = System.Convert.ToInt64(Detail[16]);
						tpf1yGroup[56] = System.Convert.ToInt64(Detail[17]);
						tpf1yGroup[57] = System.Convert.ToInt64(Detail[18]);
						tpf1yGroup[58] = System.Convert.ToInt64(Detail[19]);
						tpf1yGroup[59] = System.Convert.ToInt64(Detail[21]);
						tpf1yGroup[60] = System.Convert.ToInt64(Detail[22]);
						tpf1yGroup[61] = System.Convert.ToInt64(Detail[23]);
						tpf1yGroup[62] = System.Convert.ToInt64(Detail[24]);
						tpf1yGroup[63] = System.Convert.ToInt64(Detail[25]);
						tpf1yGroup[64] = System.Convert.ToInt64(Detail[27]);
						tpf1yGroup[65] = System.Convert.ToInt64(Detail[31]);
						tpf1yGroup[66] = System.Convert.ToInt64(Detail[32]);
						tpf1yGroup[67] = System.Convert.ToInt64(Detail[33]);
						tpf1yGroup[68] = System.Convert.ToInt64(Detail[54]);
						tpf1yGroup[69] = System.Convert.ToInt64(Detail[55]);
						tpf1yGroup[70] = System.Convert.ToInt64(Detail[34]);
						tpf1yGroup[71] = System.Convert.ToInt64(Detail[35]);
						tpf1yGroup[72] = System.Convert.ToInt64(Detail[36]);
						tpf1yGroup[73] = System.Convert.ToInt64(Detail[37]);
						tpf1yGroup[74] = System.Convert.ToInt64(Detail[39]);
						tpf1yGroup[75] = System.Convert.ToInt64(Detail[40]);
						tpf1yGroup[76] = System.Convert.ToInt64(Detail[41]);
						tpf1yGroup[77] = System.Convert.ToInt64(Detail[53]);
						tpf1yGroup[78] = System.Convert.ToInt64(Detail[50]);
						tpf1yGroup[79] = System.Convert.ToInt64(Detail[42]);
						tpf1yGroup[80] = System.Convert.ToInt64(Detail[46]);
						tpf1yGroup[81] = System.Convert.ToInt64(Detail[43]);
						tpf1yGroup[82] = System.Convert.ToInt64(Detail[44]);
						tpf1yGroup[83] = System.Convert.ToInt64(Detail[45]);
						tpf1yGroup[84] = System.Convert.ToInt64(Detail[47]);
						tpf1yGroup[85] = System.Convert.ToInt64(Client[11]);
						tpf1yGroup[86] = System.Convert.ToInt64(Detail[49]);
						tpf1yGroup[87] = System.Convert.ToInt64(Detail[60]);
						tpf1yGroup[88] = System.Convert.ToInt64(Detail[61]);
						tpf1yGroup[89] = System.Convert.ToInt64(Owners[0].R[1]);
						tpf1yGroup[214] = System.Convert.ToInt64(Owners[0].R[2]);
						tpf1yGroup[215] = System.Convert.ToInt64(Client.R[14]);
						tpf1yGroup[91] = System.Convert.ToInt64(Client[16]);
						tpf1yGroup[93] = System.Convert.ToInt64(Client[20]);
						Intuit.Tax.Engine.Group.TExpandingGroup AutoDets;
						if ((j < h)) {
							// Auto details are looked up by the TP_80 copy number. Only the first
							// auto row is transferred, and its reals are cleared when the list is
							// empty.
							AutoDets = T1Client.TP_80Auto[(int)((Intuit.Tax.Engine.Group.TPrimativeGroup)Detail).CopyNo];
						}
						else {
							AutoDets = null;
						}
						if ((AutoDets != null)) {
							if ((AutoDets.GroupCount > 0)) {
								Intuit.Tax.Engine.Group.TSingleGroup AutoDet = AutoDets[0];
								tpf1yGroup[95] = System.Convert.ToInt64(AutoDet[3]);
								tpf1yGroup[96] = AutoDet[4];
								tpf1yGroup[101] = System.Convert.ToInt64(AutoDet[19]);
								tpf1yGroup[97] = System.Convert.ToInt64(AutoDet[12]);
								tpf1yGroup[98] = System.Convert.ToInt64(AutoDet[13]);
								tpf1yGroup[99] = System.Convert.ToInt64(AutoDet[14]);
								tpf1yGroup[100] = System.Convert.ToInt64(AutoDet[18]);
							}
							else {
								tpf1yGroup.ClearReals(95, 96, 97, 98, 99, 100, 101);
							}
						}
						if ((j < h)) {
							CCAs = T1Client.TP_80CCA[(int)((Intuit.Tax.Engine.Group.TPrimativeGroup)Detail).CopyNo];
						}
						else {
							CCAs = null;
						}
						// Up to six TP_80 CCA rows fill five-real blocks from slot 102 through
						// 131. The 10.1 scaling and CFindPos rule are the same as in the first
						// half.
						z = 102;
						loc = 0;
						if ((CCAs != null)) {
							for (i = 0; i <= Intuit.Tax.ProfileSupport.Util.MathUtil.IFindMin((CCAs.GroupCount - 1), 5); i = (i + 1)) {
								Intuit.Tax.Engine.Group.TSingleGroup CCA = CCAs[i];
								if (CCA[0] == 10.1m) {
									tpf1yGroup[z] = System.Convert.ToInt64((CCA[0] * 10));
								}
								else {
									tpf1yGroup[z] = System.Convert.ToInt64(CCA[0]);
								}
								tpf1yGroup[(z + 1)] = System.Convert.ToInt64(CCA[2]);
								tpf1yGroup[(z + 2)] = System.Convert.ToInt64(CCA[3]);
								tpf1yGroup[(z + 3)] = System.Convert.ToInt64(CCA[4]);
								if ((CCA.B[0] != 1)) {
									tpf1yGroup[(z + 4)] = Intuit.Tax.ProfileSupport.Util.MathUtil.CFindPos(System.Convert.ToInt64(CCA[9]));
								}
								else {
									tpf1yGroup[(z + 4)] = 0;
								}
								z = (z + 5);
								loc = (loc + 1);
							}
						}
						tpf1yGroup[170] = Intuit.Tax.ProfileSupport.Util.MathUtil.CRound(Client[11]);
						// Clears the blocks beyond the rows copied, using loc and z left by the
						// loop above. When CCAs is null, loc stays 0 and all six blocks are
						// cleared.
						for (i = loc; (i <= 5); i = (i + 1)) {
							tpf1yGroup.ClearReals((z + 0), (z + 1), (z + 2), (z + 3), (z + 4));
							z = (z + 5);
						}
						// Owner slots 132 to 135, with their paired reals in 136 to 139, take
						// owner entries 1 to 4 when the second entry's R[0] is positive. Otherwise
						// they take entries 2 to 5. Each slot checks GroupCount on its own, so
						// slots without an entry get 0.
						if (((Owners.GroupCount > 1) 
									&& (Owners[1].R[0] > 0))) {
							tpf1yGroup[132] = System.Convert.ToInt64(Owners[1].R[1]);
							tpf1yGroup.R[136] = Owners[1].R[0];
						}
						else {
							if ((Owners.GroupCount > 2)) {
								tpf1yGroup[132] = System.Convert.ToInt64(Owners[2].R[1]);
								tpf1yGroup.R[136] = Owners[2].R[0];
							}
							else {
								tpf1yGroup[132] = 0;
								tpf1yGroup.R[136] = 0;
							}
						}
						// This and the following slots test Owners[1].R[0] rather than their own
						// entry, so the choice between the two offsets is made once by the second
						// owner entry. For example, with three entries and the second one zero,
						// slot 132 gets entry 2 and slot 133 gets 0.
						if (((Owners.GroupCount > 2) 
									&& (Owners[1].R[0] > 0))) {
							tpf1yGroup[133] = System.Convert.ToInt64(Owners[2].R[1]);
							tpf1yGroup.R[137] = Owners[2].R[0];
						}
						else {
							if ((Owners.GroupCount > 3)) {
								tpf1yGroup[133] = System.Convert.ToInt64(Owners[3].R[1]);
								tpf1yGroup.R[137] = Owners[3].R[0];
							}
							else {
								tpf1yGroup[133] = 0;
								tpf1yGroup.R[137] = 0;
							}
						}
						if (((Owners.GroupCount > 3) 
									&& (Owners[1].R[0] > 0))) {
							tpf1yGroup[134] = System.Convert.ToInt64(Owners[3].R[1]);
							tpf1yGroup.R[138] = Owners[3].R[0];
						}
						else {
							if ((Owners.GroupCount > 4)) {
								tpf1yGroup[134] = System.Convert.ToInt64(Owners[4].R[1]);
								tpf1yGroup.R[138] = Owners[4].R[0];
							}
							else {
								tpf1yGroup[134] = 0;
								tpf1yGroup.R[138] = 0;
							}
						}
						if (((Owners.GroupCount > 4) 
									&& (Owners[1].R[0] > 0))) {
							tpf1yGroup[135] = System.Convert.ToInt64(Owners[4].R[1]);
							tpf1yGroup.R[139] = Owners[4].R[0];
						}
						else {
							if ((Owners.GroupCount > 5)) {
								tpf1yGroup[135] = System.Convert.ToInt64(Owners[5].R[1]);
								tpf1yGroup.R[139] = Owners[5].R[0];
							}
							else {
								tpf1yGroup[135] = 0;
								tpf1yGroup.R[139] = 0;
							}
						}
						tpf1yGroup[140] = System.Convert.ToInt64(Client[23]);
						tpf1yGroup[159] = System.Convert.ToInt64(Client[30]);
						tpf1yGroup[160] = System.Convert.ToInt64(Client[31]);
						tpf1yGroup[173] = System.Convert.ToInt64(Client[35]);
						tpf1yGroup[175] = System.Convert.ToInt64(Client[36]);
						tpf1yGroup[176] = System.Convert.ToInt64(Client[37]);
						tpf1yGroup[141] = System.Convert.ToInt64(Client[38]);
						tpf1yGroup[178] = System.Convert.ToInt64(Client[39]);
						tpf1yGroup[142] = System.Convert.ToInt64(Client[40]);
						tpf1yGroup[143] = System.Convert.ToInt64(Client[41]);
						tpf1yGroup.S[32] = PlaceX((Client.B[0] == 1));
						tpf1yGroup[51] = System.Convert.ToInt64(Client[42]);
						tpf1yGroup[145] = System.Convert.ToInt64(Client[45]);
						tpf1yGroup[146] = System.Convert.ToInt64(Detail[67]);
						tpf1yGroup[147] = System.Convert.ToInt64(Detail[68]);
						tpf1yGroup[148] = System.Convert.ToInt64(Client[47]);
						tpf1yGroup[149] = System.Convert.ToInt64(Client[48]);
						tpf1yGroup[150] = System.Convert.ToInt64(Client[50]);
						tpf1yGroup[151] = System.Convert.ToInt64(Client[51]);
						// The TP_801 copy with the same copy number as this TP_80 copy supplies
						// the remaining fields. The initial assignment of Detail is replaced
						// whenever j < h.
						Intuit.Tax.Engine.Group.TSingleGroup tp801Group = Detail;
						if ((j < h)) {
							tp801Group = T1Client.TP_801[(int)((Intuit.Tax.Engine.Group.TPrimativeGroup)Detail).CopyNo];
						}
						// The name string is copied only when either checked amount is positive;
						// otherwise S[29] is set to the empty string.
						if (((tp801Group[12] > 0) 
									|| (tp801Group[22] > 0))) {
							tpf1yGroup.S[29] = tp801Group.S[0];
						}
						else {
							tpf1yGroup.S[29] = "";
						}
						tpf1yGroup[152] = System.Convert.ToInt64(tp801Group[9]);
						tpf1yGroup[153] = System.Convert.ToInt64(tp801Group[11]);
						tpf1yGroup[154] = System.Convert.ToInt64(tp801Group[22]);
						tpf1yGroup.S[30] = PlaceX((tp801Group.B[0] == 1));
						tpf1yGroup.S[31] = PlaceX((tp801Group.B[0] == 2));
						tpf1yGroup.S[35] = PlaceX((tp801Group.B[1] == 1));
					}
					// B[1] is 1 when either half wrote data into this copy and 0 when both halves
					// were cleared.
					if (work) {
						tpf1yGroup.B[1] = ((byte)(1));
					}
					else {
						tpf1yGroup.B[1] = ((byte)(0));
					}
					j = (j + 1);
				}
				// B[0] is recomputed for every TPF1Y copy, including copies past the last rank
				// rebuilt, as 1 when B[1] or B[2] is positive.
				for (i = 0; (i < ((Intuit.Tax.Engine.Group.TMultiForm)T1Client.TPF1Y).CopyCount); i = (i + 1)) {
					T1Client.TPF1Y[i].B[0] = System.Convert.ToByte(((T1Client.TPF1Y[i].B[1] > 0) 
									|| (T1Client.TPF1Y[i].B[2] > 0)));
				}
			}
		}

		/// <summary>
		/// The three calculations run in the order X, W, Y, and only when TP1Calc.B[2] is positive.
		/// When the gate fails none of them runs, so the clearing at the start of CalcTPF1Y does
		/// not happen from this path.
		/// </summary>
		public static void CalcTP1Keying(T12012Client T1Client) {
			if (T1Client.TP1Calc.B[2] > 0) {
				T12012Client.CalcTPF1X(T1Client);
				T12012Client.CalcTPF1W(T1Client);
				T12012Client.CalcTPF1Y(T1Client);
			}
		}

		/// <summary>
		/// Returns the first nine characters of the string in the given field when the string is
		/// non-empty and passes ValidBusinessIdOptionalPart2. Otherwise it returns an empty string.
		/// The client parameter is not used.
		/// </summary>
		public static string GetBusinessNumber(T12012Client t1Client, Intuit.Tax.Engine.Group.TSingleGroup fieldGroup, int fieldCode) {
			string tmpStr = fieldGroup.S[fieldCode];
			if (((tmpStr.Length > 0) 
						&& Intuit.Tax.Engine.Util.Validate.ValidBusinessIdOptionalPart2(tmpStr))) {
				return Intuit.Tax.ProfileSupport.Util.StrUtil.DelphiSubstring(tmpStr, 0, 9);
			}
			else {
				return "";
			}
		}

		public static void TransferBusinessNumbers(T12012Client T1Client) {
			// Each id/bn pair collects one row kind and starts empty, so a kind with no T5013 row
			// writes empty strings to its TP1EFILE fields.
			string id16 = "";
			string id27 = "";
			string id30 = "";
			string id31 = "";
			string id32 = "";
			string id33 = "";
			string bn16 = "";
			string bn27 = "";
			string bn30 = "";
			string bn31 = "";
			string bn32 = "";
			string bn33 = "";
			// Rows are visited from last to first and each match overwrites its pair, so the
			// lowest-indexed row of each kind ends up in the result. When that row has no linked
			// RL15 row, its id keeps the value left by a higher-indexed row of the same kind.
			for (int loc = (T1Client.T5013Table.GroupCount - 1); (loc 
						>= 0); loc = (loc - 1)) {
				Intuit.Tax.Engine.Group.TSingleGroup t15 = null;
				Intuit.Tax.Engine.Group.TSingleGroup t013 = T1Client.T5013Table[loc];
				t15 = t013.FindLinkSingle(T1Client.RL15Table);
				// The business number is read from string field 6 of every row, including rows
				// whose B[1] value matches no case.
				string BusinessNumber = T12012Client.GetBusinessNumber(T1Client, t013, 6);
				switch (t013.B[1]) {
					case 3:
						if ((t15 != null)) {
							id16 = t15.S[10];
						}
						bn16 = BusinessNumber;
						break;
					case 6:
						if ((t15 != null)) {
							id27 = t15.S[10];
						}
						bn27 = BusinessNumber;
						break;
					case 7:
						if ((t15 != null)) {
							id30 = t15.S[10];
						}
						bn30 = BusinessNumber;
						break;
					case 4:
						if ((t15 != null)) {
							id31 = t15.S[10];
						}
						bn31 = BusinessNumber;
						break;
					case 5:
						if ((t15 != null)) {
							id32 = t15.S[10];
						}
						bn32 = BusinessNumber;
						break;
					// Three different B[1] values share one output pair, so among rows of those
					// values the lowest-indexed one wins. Any B[1] value not listed is ignored.
					case 9:
					case 10:
					case 11:
						if ((t15 != null)) {
							id33 = t15.S[10];
						}
						bn33 = BusinessNumber;
						break;
				}
			}
			// All twelve TP1EFILE strings are written on every call, so fields for kinds without a
			// row are overwritten with empty strings.
			T1Client.TP1EFILE.S[9] = id16;
			T1Client.TP1EFILE.S[28] = id27;
			T1Client.TP1EFILE.S[25] = id30;
			T1Client.TP1EFILE.S[11] = id31;
			T1Client.TP1EFILE.S[13] = id32;
			T1Client.TP1EFILE.S[15] = id33;
			T1Client.TP1EFILE.S[10] = bn16;
			T1Client.TP1EFILE.S[29] = bn27;
			T1Client.TP1EFILE.S[TPF1YStringLengthMax] = bn30;
			T1Client.TP1EFILE.S[12] = bn31;
			T1Client.TP1EFILE.S[14] = bn32;
			T1Client.TP1EFILE.S[16] = bn33;
		}
	}
}
