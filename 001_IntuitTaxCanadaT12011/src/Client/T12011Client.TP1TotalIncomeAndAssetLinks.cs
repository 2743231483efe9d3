/*
 * Static helpers that copy and total values between the client's form groups by fixed field index.
 * CalcTP1TotalIncome fills the TP1 income lines from summary groups and from groups built by its
 * own sub-calculations. Several of those outputs are read later in the same method, so the order
 * of the calls matters. A second set keeps a business asset list in step with CCA class and asset
 * tables, then creates capital-gains rows from qualifying asset-list rows, scaled by ownership
 * percentages. Every method works by changing the groups passed in and returns nothing.
 */
using System;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.ProfileSupport.Util;
using ProFileTL.Client;
using ProFileTL.Field;

namespace Intuit.Tax.Canada.T12011.Client
{
    public partial class T12011Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder
	{
            /// <summary>
            /// For each copy i of TP643, fills it from the T2200 copy at the same index i and from
            /// T1Info. The T2200 copy is only read here. Fields are copied by fixed index, so
            /// changing either group's layout means changing these numbers too.
            /// </summary>
            public static void CalcTP1TotalIncome_CalcTP643(T12011Client T1Client)
            {
              for (int i = 0; i < T1Client.TP643.CopyCount; ++i)
              {
                TSingleGroup tp643 = T1Client.TP643[i];
                TSingleGroup tP = T1Client.T2200[i];
                tp643[29] = (decimal) TaxConstants.TaxYear;
                tp643.S[0] = T1Client.T1Info.S[4];
                tp643.S[1] = T1Client.T1Info.S[3];
                tp643.S[2] = T1Client.T1Info.S[1];
                tp643[6] = tP[10];
                tp643[7] = tP[11];
                tp643.S[4] = tP.S[5];
                tp643.S[34] = tP.S[27];
                tp643[8] = tP[8];
                tp643.B[0] = tP.B[4];
                tp643.B[2] = tP.B[1];
                tp643.B[3] = tP.B[3];
                tp643.B[6] = tP.B[7];
                tp643.B[19] = tP.B[6];
                tp643.S[16] = tP.S[23];
                tp643.B[25] = tP.B[8];
                tp643.B[26] = tP.B[9];
                tp643.B[30] = tP.B[2];
                tp643.S[22] = tP.S[12];
                // Builds S[36] by joining S[17] with whichever of S[34] and S[35] are non-empty,
                // using semicolons: S[17]="A", S[34]="" and S[35]="C" gives "A;C", and both empty
                // gives just "A". S[17] itself is not checked, so an empty S[17] yields a leading
                // semicolon.
                if (tP.S[34] != string.Empty && tP.S[35] != string.Empty)
                {
                  tp643.S[36] = tP.S[17] + ";" + tP.S[34] + ";" + tP.S[35];
                }
                else if (tP.S[34] != string.Empty)
                {
                  tp643.S[36] = tP.S[17] + ";" + tP.S[34];
                }
                else
                {
                  tp643.S[36] = !(tP.S[35] != string.Empty) ? tP.S[17] : tP.S[17] + ";" + tP.S[35];
                }
                // When T2200 real 2 is non-zero, its reals 2 and 3 go to TP643 reals 15 and 17.
                // Otherwise those two reals are passed to ClearReals, so a value from an earlier
                // pass is not kept.
                if (tP[2] != Decimal.Zero)
                {
                  tp643[15] = tP[2];
                  tp643[17] = tP[3];
                }
                else
                  tp643.ClearReals(new int[2] { 15, 17 });
                // B[16] has three outcomes. It is 1 when T2200 real 2 is non-zero. Otherwise it is
                // 2 if T2200 B[5] is 2, and 0 for any other value.
                if (tP[2] == Decimal.Zero)
                  tp643.B[16] = tP.B[5] != (byte) 2 ? (byte) 0 : (byte) 2;
                else
                  tp643.B[16] = (byte) 1;
                tp643[18] = tP[4];
                // B[1] becomes 1 only when T2200 B[10] is 1; every other value, including 0, maps
                // to 2.
                if ((int) tP.B[10] == 1)
                  tp643.B[1] = (byte) 1;
                else
                  tp643.B[1] = (byte) 2;
                tp643.S[17] = tP.S[26];
                tp643.S[18] = tP.S[29];
                tp643[25] = T1Client.T1Info[7];
              }
            }

            /// <summary>
            /// Does work only when TP1Calc byte 2 is positive; otherwise TP1 is left as it is.
            /// T1Spouse may be null, and that changes how TP1 real 216 is handled.
            /// </summary>
            public static void CalcTP1TotalIncome(T12011Client T1Client, T12011Client T1Spouse, bool TaxPayer)
            {
              if (T1Client.TP1Calc.B[2] > (byte) 0)
              {
                T1Client.TP1[202] = T1Client.RL1Summary[12];
                T1Client.TP1[11] = T1Client.RL1Summary[2];
                T1Client.TP1.AssignR(12, T1Client.T1, 21, T1Client.RL1Summary[9]);
                // Real 230 is the benefit total from
                // CalcTP1TotalIncome_Get_Total_Avantage_Imposable, plus RL1Summary real 41 only
                // when TP1 B[23] is 1. Any other B[23] adds 0. A total of 500 with real 41 of 120
                // gives 620 when B[23] is 1, and 500 otherwise.
                T1Client.TP1[230] = CalcTP1TotalIncome_Get_Total_Avantage_Imposable(T1Client) + (T1Client.TP1.B[23] != (byte) 1 ? 0M : T1Client.RL1Summary[41]);
                // These three sub-calculations run before the lines further down that read from
                // their groups; TP752 real 25 is copied into TP1OtherIncome real 29 later in this
                // method.
                CalcTP1TotalIncome_CalcTP643(T1Client);
                CalcTP1TotalIncome_CalcTP752(T1Client);
                CalcTP1TotalIncome_CalcLine103EmploymentExpenses(T1Client);
                T1Client.TP1[19] = MathUtil.CFindPos(T1Client.T4E[1] - T1Client.T4E[13]);
                T1Client.TP1[0] = T1Client.T1[23];
                T1Client.TP1.AssignR(20, T1Client.T1, 24, T1Client.RL2Summary[2]);
                // With a spouse, real 216 has its flags combined with All and EmbeddedOne, and it
                // is filled from the spouse's schedule Q. Without a spouse, ExtRequired is masked
                // off and ClearAll is applied, and no value is assigned here.
                if (T1Spouse != null)
                {
                  T1Client.TP1.AndOrRF(216, FieldFlags.All, FieldFlags.EmbeddedOne);
                  // The spouse's schedule Q counts only when its B[0] is 1; otherwise real 216 is
                  // 0. If either partner's SplitPensionIncome B[1] is 2, schedule Q real 21 is
                  // used as it is. Otherwise schedule Q reals 6 and 15 are added with NCSum.
                  if ((int) T1Spouse.TP1ScheduleQ.B[0] == 1)
                  {
                    if ((int) T1Client.SplitPensionIncome.B[1] == 2 || (int) T1Spouse.SplitPensionIncome.B[1] == 2)
                      T1Client.TP1[216] = T1Spouse.TP1ScheduleQ[21];
                    else
                      T1Client.TP1[216] = T1Spouse.TP1ScheduleQ.NCSum(new int[2]
                      {
                        6,
                        15
                      });
                  }
                  else
                    T1Client.TP1[216] = 0.0M;
                }
                else
                  T1Client.TP1.AndOrRF(216, ~FieldFlags.ExtRequired, FieldFlags.ClearAll);
                T1Client.TP1.AssignR(22, T1Client.T1, 28, T1Client.TP1InvestIncome[0]);
                T1Client.TP1[217] = T1Client.TP1InvestIncome[17];
                T1Client.TP1[203] = T1Client.TP1InvestIncome[18];
                T1Client.TP1.AssignR(23, T1Client.T1, 29, T1Client.TP1InvestIncome[3]);
                // Schedule G must be calculated before its real 95 is read for TP1 real 26 two
                // lines below.
                CalcTP1TotalIncome_CalcTP2321(T1Client);
                CalcTP1129(T1Client);
                CalcTP1TotalIncome_CalcScheduleG(T1Client);
                T1Client.TP1.AssignR(26, T1Client.T1, 33, MathUtil.CFindPos(T1Client.TP1ScheduleG[95]));
                T1Client.TP1.AssignR(27, T1Client.T1, 34, T1Client.TP1Support[1]);
                T1Client.TP1.AssignR(28, T1Client.T1, 48, MathUtil.CFindPos(T1Client.RL5Summary[0] + T1Client.RL5Summary[7]));
                // The RF flag words of T1 reals 47 and 49 decide the source of TP1 real 29. If
                // either has bit 1 set, the two T1 values are added and real 29 gets B13.
                // Otherwise B13 is masked off. The value then comes from TP1OtherIncome real 90
                // when RL5Table has any groups, or from T1 reals 49 plus 47 when it has none.
                if (((int) T1Client.T1.RF[47] & 1) != 0 || ((int) T1Client.T1.RF[49] & 1) != 0)
                {
                  T1Client.TP1[29] = T1Client.T1.NCSum(new int[2] { 47, 49 });
                  T1Client.TP1.AndOrRF(29, FieldFlags.All, FieldFlags.B13);
                }
                else
                {
                  T1Client.TP1[29] = T1Client.RL5Table.GroupCount > 0 ? T1Client.TP1OtherIncome[90] : T1Client.T1[49] + T1Client.T1[47];
                  T1Client.TP1.AndOrRF(29, ~FieldFlags.B13, FieldFlags.ClearAll);
                }
                // Reads TP752 after CalcTP752 has run above. Reals 29, 32, 81 and 33 are filled
                // before the total on the next statement because all four are part of it.
                T1Client.TP1OtherIncome[29] = T1Client.TP752[25];
                T1Client.TP1OtherIncome[32] = T1Client.T1OtherIncome.NCSum(new int[2]
                {
                  94,
                  97
                });
                T1Client.TP1OtherIncome[81] = T1Client.RL1Summary[50];
                T1Client.TP1OtherIncome[33] = T1Client.RL1Summary[3];
                // Real 68 adds 38 TP1OtherIncome reals with NCSum and passes the result through
                // CFindPos. The slip column 0 sum of TP1OtherIncTable1 is added after that call,
                // so it is outside CFindPos.
                T1Client.TP1OtherIncome[68] = MathUtil.CFindPos(T1Client.TP1OtherIncome.NCSum(new int[38]
                {
                  12,
                  14,
                  43,
                  20,
                  29,
                  32,
                  35,
                  36,
                  37,
                  38,
                  39,
                  40,
                  41,
                  44,
                  45,
                  46,
                  47,
                  50,
                  51,
                  52,
                  53,
                  54,
                  55,
                  56,
                  57,
                  58,
                  59,
                  62,
                  63,
                  65,
                  66,
                  67,
                  69,
                  78,
                  80,
                  81,
                  33,
                  91
                })) + T1Client.TP1OtherIncTable1.SumSlips(0);
                T1Client.TP1.AssignR(31, T1Client.T1, 36, T1Client.TP1OtherIncome[68]);
                // The coded breakdown is built only for a positive real 68. Zero or negative
                // totals take the else branch.
                if (T1Client.TP1OtherIncome[68] > 0.0M)
                {
                  string str;
                  // The description is set when one component equals the whole total. The
                  // components are checked in the order real 62, then 63, then 65, and the first
                  // equal one picks the resource string. If none matches, the description is
                  // empty.
                  if (T1Client.TP1OtherIncome[62] == T1Client.TP1OtherIncome[68])
                    str = T1Client.ResourceStrings[T12011Main.mstTP1OtherIncomeRL15];
                  else if (T1Client.TP1OtherIncome[63] == T1Client.TP1OtherIncome[68])
                    str = T1Client.ResourceStrings[T12011Main.mstTP1OtherIncomeTaxableWithdrawals];
                  else if (T1Client.TP1OtherIncome[65] == T1Client.TP1OtherIncome[68])
                    str = T1Client.ResourceStrings[T12011Main.mstTP1OtherIncomeOtherForeign];
                  else
                    str = string.Empty;
                  // Passes NewTP1Code fifteen code and amount pairs; each of the 38 reals in the
                  // real 68 total appears in exactly one code. Code 15 also carries the
                  // TP1OtherIncTable1 slip sum. Along with the pairs go 16 and 66, the slip table,
                  // the total, a reference to TP1EFILE string 2, the e-file line constant and the
                  // description. Assign2Values stores the result at TP1OtherIncome index 0 and TP1
                  // index 30.
                  StructUtil.Assign2Values(T1Client.TP1OtherIncome, 0, T1Client.TP1, 30, NewTP1Code(T1Client, new T12011Client.TTP1Code[15]
                  {
                    TP1Code(1, T1Client.TP1OtherIncome[35]),
                    TP1Code(2, T1Client.TP1OtherIncome.NCSum(new int[1]
                    {
                      78
                    })),
                    TP1Code(3, T1Client.TP1OtherIncome.NCSum(new int[12]
                    {
                      14,
                      43,
                      20,
                      33,
                      36,
                      37,
                      38,
                      39,
                      40,
                      41,
                      44,
                      81
                    })),
                    TP1Code(4, T1Client.TP1OtherIncome[45]),
                    TP1Code(5, T1Client.TP1OtherIncome.NCSum(new int[2]
                    {
                      46,
                      47
                    })),
                    TP1Code(6, T1Client.TP1OtherIncome[50]),
                    TP1Code(7, T1Client.TP1OtherIncome.NCSum(new int[4]
                    {
                      51,
                      52,
                      53,
                      54
                    })),
                    TP1Code(8, T1Client.TP1OtherIncome.NCSum(new int[3]
                    {
                      55,
                      56,
                      57
                    })),
                    TP1Code(9, T1Client.TP1OtherIncome.NCSum(new int[3]
                    {
                      12,
                      32,
                      58
                    })),
                    TP1Code(10, T1Client.TP1OtherIncome[59]),
                    TP1Code(11, T1Client.TP1OtherIncome.NCSum(new int[2]
                    {
                      66,
                      67
                    })),
                    TP1Code(12, T1Client.TP1OtherIncome[91]),
                    TP1Code(13, T1Client.TP1OtherIncome[29]),
                    TP1Code(14, T1Client.TP1OtherIncome[80]),
                    TP1Code(15, T1Client.TP1OtherIncome.NCSum(new int[4]
                    {
                      62,
                      63,
                      65,
                      69
                    }) + T1Client.TP1OtherIncTable1.SumSlips(0))
                  }, 16, 66, T1Client.TP1OtherIncTable1, T1Client.TP1OtherIncome[68], StructUtil.ValueRef(T1Client.TP1EFILE, 2), T12011Main.adTP1EfileLine2491, str));
                }
                else
                {
                  // Passes 0 to Assign2Values for the same pair of fields. TP1EFILE string 2 is
                  // marked EmbeddedOne and emptied, so no description from an earlier positive
                  // total remains.
                  StructUtil.Assign2Values(T1Client.TP1OtherIncome, 0, T1Client.TP1, 30, 0);
                  T1Client.TP1EFILE.AndOrSF(2, FieldFlags.All, FieldFlags.EmbeddedOne);
                  T1Client.TP1EFILE.S[2] = string.Empty;
                }
              }
            }

            /// <summary>
            /// Arranges AssetListTable so that each CCA class with at least one asset has a header
            /// row, marked by B[0] = 1, with that class's asset rows positioned relative to it.
            /// After the link pass, the table is pruned against both source tables. Every remaining
            /// row then has its fields and flags refilled from its class or asset.
            /// </summary>
            public static void PreCalcTP1Business_TP1LinkAssetList(T12011Client T1Client, T12011Client T1Spouse, TExpandingGroup CCAClassTable, TExpandingGroup CCAAssetTable, TExpandingGroup AssetListTable)
            {
              for (int index1 = 0; index1 <= CCAClassTable.GroupCount - 1; ++index1)
              {
                TSingleGroup tSingleGroup1 = CCAClassTable[index1];
                // flag records whether any asset points at this class. A class with none has its
                // header's link to the class removed after the inner loop.
                bool flag = false;
                for (int index2 = 0; index2 <= CCAAssetTable.GroupCount - 1; ++index2)
                {
                  TSingleGroup tSingleGroup2 = CCAAssetTable[index2];
                  // An asset belongs to this class when its link into CCAClassTable has the same
                  // SlipNo as the class group.
                  TSingleGroup tSingleGroup3 = tSingleGroup2.FindLinkSingle(CCAClassTable);
                  if (tSingleGroup3 != null && (int) tSingleGroup3.SlipNo == (int) tSingleGroup1.SlipNo)
                  {
                    flag = true;
                    // Debugging is turned off on both clients only while the header row is found
                    // or created, then turned back on.
                    CalcDebug.SetDebug(T1Client, T1Spouse, false);
                    TSingleGroup tSingleGroup4 = tSingleGroup1.FindLinkSingle(AssetListTable);
                    if (tSingleGroup4 == null)
                    {
                      tSingleGroup4 = T1TaxUtil.CreateLink(tSingleGroup1, AssetListTable);
                      // A newly created header is marked with B[0] = 1. The rest of the method
                      // uses this marker to tell header rows from asset rows.
                      tSingleGroup4.B[0] = (byte) 1;
                    }
                    CalcDebug.SetDebug(T1Client, T1Spouse, true);
                    // Searches downward from index SlipNo - 1 of the class header for the nearest
                    // row with B[0] = 1. val1 holds that index, or stays 0 if none is found.
                    int val1 = 0;
                    for (int index3 = (int) tSingleGroup4.SlipNo - 1; index3 >= 0; --index3)
                    {
                      if ((int) AssetListTable[index3].PeekB(0) == 1)
                      {
                        val1 = index3;
                        break;
                      }
                    }
                    // Places the asset row relative to its header. A missing row is inserted at
                    // index SlipNo of the header (not below 0) and linked to the asset. An
                    // existing row with SlipNo below val1 is moved with adjacent ExchangeSlips
                    // calls.
                    TSingleGroup tSingleGroup5 = tSingleGroup2.FindLinkSingle(AssetListTable);
                    if (tSingleGroup5 == null)
                    {
                      int index3 = MathUtil.IFindMax(0, (int) tSingleGroup4.SlipNo);
                      AssetListTable.InsertGroup(index3);
                      tSingleGroup5 = AssetListTable[index3];
                      tSingleGroup5.AddLink(tSingleGroup2);
                    }
                    else if ((int) tSingleGroup5.SlipNo < val1)
                    {
                      // Swaps adjacent slips upward. With a row SlipNo of 2 and a header SlipNo of
                      // 6, it swaps (2,3), (3,4) and (4,5), so what was at index 2 ends at index
                      // 5.
                      for (int index3 = (int) tSingleGroup5.SlipNo; index3 <= (int) tSingleGroup4.SlipNo - 2; ++index3)
                        AssetListTable.ExchangeSlips(index3, index3 + 1);
                    }
                    else if ((int) tSingleGroup5.SlipNo > (int) tSingleGroup4.SlipNo)
                    {
                      // Swaps adjacent slips downward. With a row SlipNo of 8 and a header SlipNo
                      // of 5, it swaps (8,7) and (7,6), so what was at index 8 ends at index 6.
                      for (int index3 = (int) tSingleGroup5.SlipNo; index3 >= (int) tSingleGroup4.SlipNo + 1; --index3)
                        AssetListTable.ExchangeSlips(index3, index3 - 1);
                    }
                  }
                }
                // When no asset pointed at this class, any header row linked to it has its link to
                // the class removed.
                if (!flag)
                {
                  TSingleGroup tSingleGroup4 = tSingleGroup1.FindLinkSingle(AssetListTable);
                  if (tSingleGroup4 != null)
                    tSingleGroup4.RemoveLink(tSingleGroup1);
                }
              }
              // Pruning runs after every link has been settled and before the refill loop, so the
              // refill only visits rows that remain in AssetListTable.
              T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[2]
              {
                CCAAssetTable,
                CCAClassTable
              }, AssetListTable);
              for (int index1 = 0; index1 <= AssetListTable.GroupCount - 1; ++index1)
              {
                TSingleGroup tSingleGroup1 = AssetListTable[index1];
                // Header rows show the class total. String 0 is a padded resource label and real 1
                // is class real 20. Reals 3, 4, 5 and 7 are marked EmbeddedOne. Reals 1, 2 and 6,
                // string 0 and bytes 1 and 2 have ExtRequired masked off and get B12.
                if ((int) tSingleGroup1.PeekB(0) == 1)
                {
                  TSingleGroup tSingleGroup2 = tSingleGroup1.FindLinkSingle(CCAClassTable);
                  tSingleGroup1.AndOrRFList(new int[4]
                  {
                    3,
                    4,
                    5,
                    7
                  }, FieldFlags.All, FieldFlags.EmbeddedOne);
                  tSingleGroup1.AndOrRFList(new int[3]
                  {
                    1,
                    2,
                    6
                  }, ~FieldFlags.ExtRequired, FieldFlags.B12);
                  tSingleGroup1.AndOrSF(0, ~FieldFlags.ExtRequired, FieldFlags.B12);
                  tSingleGroup1.AndOrBFList(new int[2]
                  {
                    1,
                    2
                  }, ~FieldFlags.ExtRequired, FieldFlags.B12);
                  tSingleGroup1.S[0] = "                                           " + T1Client.ResourceStrings[T12011Main.mstAssetListTotal];
                  tSingleGroup1[1] = tSingleGroup2.PeekR(20);
                  // Bytes 1 and 2 of the header are set to 2 with the client's Debugging turned
                  // off, and Debugging is turned back on right after.
                  tSingleGroup1.Client.Debugging = false;
                  tSingleGroup1.B[1] = (byte) 2;
                  tSingleGroup1.B[2] = (byte) 2;
                  tSingleGroup1.Client.Debugging = true;
                }
                else
                {
                  // Asset rows are refilled from their linked CCAAssetTable group. A row with no
                  // such link is left unchanged.
                  TSingleGroup tSingleGroup2 = tSingleGroup1.FindLinkSingle(CCAAssetTable);
                  if (tSingleGroup2 != null)
                  {
                    tSingleGroup1.AndOrRFList(new int[5]
                    {
                      2,
                      3,
                      4,
                      5,
                      6
                    }, FieldFlags.All, FieldFlags.EmbeddedOne);
                    tSingleGroup1.AndOrSF(0, FieldFlags.All, FieldFlags.EmbeddedOne);
                    tSingleGroup1.AndOrBFList(new int[2]
                    {
                      1,
                      2
                    }, FieldFlags.All, FieldFlags.EmbeddedOne);
                    tSingleGroup1.AndOrRFList(new int[2]
                    {
                      1,
                      7
                    }, FieldFlags.All, FieldFlags.B12);
                    tSingleGroup1[1] = tSingleGroup2[25];
                    tSingleGroup1.S[0] = tSingleGroup2.S[0];
                    // Real 2 takes asset real 17 unless it is zero, in which case real 18 is used.
                    // For example, 17 = 0 and 18 = 4000 gives 4000.
                    tSingleGroup1[2] = tSingleGroup2[17] == Decimal.Zero ? tSingleGroup2[18] : tSingleGroup2[17];
                    tSingleGroup1[3] = tSingleGroup2.NCSum(new int[2] { 28, 35 });
                    tSingleGroup1[4] = tSingleGroup2[29];
                    tSingleGroup1.B[1] = tSingleGroup2.B[7];
                    tSingleGroup1[5] = tSingleGroup2[31];
                    tSingleGroup1[6] = tSingleGroup2[36];
                  }
                }
              }
            }

            /// <summary>
            /// For each index in GroupType, removes the asset's link to Groups at that index,
            /// skipping groups the asset has no link to. The caller's index arrays pick the tables
            /// that must not keep a link.
            /// </summary>
            public static void PreCalcTP1Business_TP1CreateCapGainsLinks_ClearCapGainsLink(TExpandingGroup[] Groups, TSingleGroup Asset, int[] GroupType)
            {
              for (int index = 0; index <= GroupType.GetUpperBound(0); ++index)
              {
                if (Asset.FindLinkSingle(Groups[GroupType[index]]) != null)
                  Asset.RemoveLink(Groups[GroupType[index]]);
              }
            }

            /// <summary>
            /// For each asset-list row, creates a link into one of the three capital-gains tables
            /// when the row qualifies, and removes its links to the other two. Rows that do not
            /// qualify lose all three links.
            /// </summary>
            public static void PreCalcTP1Business_TP1CreateCapGainsLinks(TExpandingGroup AssetList, TExpandingGroup fAssetList, TExpandingGroup AssetTable, TExpandingGroup qRealEstateTable, TExpandingGroup fRealEstateTable, TExpandingGroup qQualifiedFarmProp, TExpandingGroup fQualifiedFarmProp, TExpandingGroup qCapitalFish, Decimal Percent, Decimal ucPercent, bool Coupled, bool isTP1Fishing)
            {
              // These index into the triple {qRealEstateTable, qQualifiedFarmProp, qCapitalFish}.
              // GroupType1 to GroupType3 each list the two tables other than the target for real
              // estate, farm property and fishing. GroupType4 lists all three.
              int[] GroupType1 = new int[2] { 1, 2 };
              int[] GroupType2 = new int[2] { 2, 0 };
              int[] GroupType3 = new int[2] { 0, 1 };
              int[] GroupType4 = new int[3] { 0, 1, 2 };
              for (int Holder = 0; Holder <= AssetList.GroupCount - 1; ++Holder)
              {
                TSingleGroup AssetList1 = AssetList[Holder];
                // A row qualifies when bit 4 of its string flag 0 is clear, real 5 is greater than
                // real 6, and Percent is positive.
                if (((int) AssetList1.SF[0] & 4) != 4 && AssetList1[5] > AssetList1[6] && Percent > Decimal.Zero)
                {
                  TSingleGroup tSingleGroup1;
                  int num;
                  // B[2] picks the target. A value of 0 gives real estate (num 0). Otherwise it is
                  // fishing when isTP1Fishing is set (num 2), and qualified farm property in any
                  // other case (num 1). The other two links are removed first, so the row ends
                  // with a link to only that one table.
                  if ((int) AssetList1.B[2] == 0)
                  {
                    PreCalcTP1Business_TP1CreateCapGainsLinks_ClearCapGainsLink(new TExpandingGroup[3]
                    {
                      qRealEstateTable,
                      qQualifiedFarmProp,
                      qCapitalFish
                    }, AssetList1, GroupType1);
                    tSingleGroup1 = T1TaxUtil.CreateLink(AssetList1, qRealEstateTable);
                    num = 0;
                  }
                  else if (isTP1Fishing)
                  {
                    PreCalcTP1Business_TP1CreateCapGainsLinks_ClearCapGainsLink(new TExpandingGroup[3]
                    {
                      qRealEstateTable,
                      qQualifiedFarmProp,
                      qCapitalFish
                    }, AssetList1, GroupType3);
                    tSingleGroup1 = T1TaxUtil.CreateLink(AssetList1, qCapitalFish);
                    num = 2;
                  }
                  else
                  {
                    PreCalcTP1Business_TP1CreateCapGainsLinks_ClearCapGainsLink(new TExpandingGroup[3]
                    {
                      qRealEstateTable,
                      qQualifiedFarmProp,
                      qCapitalFish
                    }, AssetList1, GroupType2);
                    tSingleGroup1 = T1TaxUtil.CreateLink(AssetList1, qQualifiedFarmProp);
                    num = 1;
                  }
                  // The linked row gets the asset's string 0 and real 2. It also gets reals 5 and
                  // 6 scaled by Percent and passed through CDollar: real 5 of 10000 at Percent 40
                  // gives 4000 before CDollar.
                  if (tSingleGroup1 != null)
                  {
                    tSingleGroup1.S[1] = AssetList1.S[0];
                    tSingleGroup1.AndOrRF(1, FieldFlags.All, FieldFlags.EmbeddedOne);
                    tSingleGroup1[1] = AssetList1[2];
                    tSingleGroup1[2] = MathUtil.CDollar(AssetList1[5] * Percent / 100M);
                    tSingleGroup1[3] = MathUtil.CDollar(AssetList1[6] * Percent / 100M);
                    tSingleGroup1.AndOrRF(4, ~FieldFlags.ExtRequired, FieldFlags.ClearAll);
                    // Real 4 is copied from the matching federal row, reached through the chain
                    // asset-list row, AssetTable group, fAssetList row, then fRealEstateTable or
                    // fQualifiedFarmProp chosen by num. It is 0 for fishing (num 2) or when that
                    // last row is missing. If the AssetTable or fAssetList link is missing, real 4
                    // is not assigned here.
                    TSingleGroup tSingleGroup2 = AssetList1.FindLinkSingle(AssetTable);
                    if (tSingleGroup2 != null)
                    {
                      TSingleGroup tSingleGroup3 = tSingleGroup2.FindLinkSingle(fAssetList);
                      if (tSingleGroup3 != null)
                      {
                        TSingleGroup tSingleGroup4 = (TSingleGroup) null;
                        if (num == 0)
                          tSingleGroup4 = tSingleGroup3.FindLinkSingle(fRealEstateTable);
                        else if (num == 1)
                          tSingleGroup4 = tSingleGroup3.FindLinkSingle(fQualifiedFarmProp);
                        tSingleGroup1[4] = tSingleGroup4 == null ? 0.0M : tSingleGroup4[4];
                      }
                    }
                  }
                }
                else
                  PreCalcTP1Business_TP1CreateCapGainsLinks_ClearCapGainsLink(new TExpandingGroup[3]
                  {
                    qRealEstateTable,
                    qQualifiedFarmProp,
                    qCapitalFish
                  }, AssetList1, GroupType4);
              }
            }

            public static void PreCalcTP1Business_PreCalcTP1AssetList(T12011Client T1Client, T12011Client T1Spouse, T12011Client Changed, TExpandingGroup ChangedCCA, TExpandingGroup ChangedAsset, TExpandingGroup ChangedAssetList, TExpandingGroup ChangedFederalAssetList, TExpandingGroup ChangedOwners, TExpandingGroup ChangedFederalOwners, T12011Client UnChanged, TExpandingGroup UnChangedCCA, TExpandingGroup UnChangedAsset, TExpandingGroup UnChangedAssetList, TExpandingGroup UnChangedFederalAssetList, bool isTP1Fishing, bool isRentalCoOwnership)
            {
              // The asset lists are linked only when the changed client has TP1License. The
              // unchanged side is linked too when it exists and its TP1Calc byte 2 is positive.
              // Debugging is off on both clients for the duration.
              if (Changed.TP1License)
              {
                CalcDebug.SetDebug(Changed, UnChanged, false);
                PreCalcTP1Business_TP1LinkAssetList(T1Client, T1Spouse, ChangedCCA, ChangedAsset, ChangedAssetList);
                if (UnChanged != null && UnChanged.TP1Calc.B[2] > (byte) 0)
                  PreCalcTP1Business_TP1LinkAssetList(T1Client, T1Spouse, UnChangedCCA, UnChangedAsset, UnChangedAssetList);
                CalcDebug.SetDebug(Changed, UnChanged, true);
              }
              Decimal Percent;
              Decimal ucPercent;
              // A rental co-ownership whose first owner share is positive gives 100 and 0.
              // Otherwise the first two owner rows are used when that table has at least two rows,
              // then the first two federal owner rows, and finally 100 and 0. Owners at 60 and 40
              // give Percent 60 and ucPercent 40.
              if (isRentalCoOwnership && ChangedOwners[0].PeekR(0) > Decimal.Zero)
              {
                Percent = 100M;
                ucPercent = 0.0M;
              }
              else if (ChangedOwners.GroupCount > 1)
              {
                Percent = ChangedOwners[0].PeekR(0);
                ucPercent = ChangedOwners[1].PeekR(0);
              }
              else if (ChangedFederalOwners.GroupCount > 1)
              {
                Percent = ChangedFederalOwners[0].PeekR(0);
                ucPercent = ChangedFederalOwners[1].PeekR(0);
              }
              else
              {
                Percent = 100M;
                ucPercent = 0.0M;
              }
              // Farming and fishing lists, recognized by table name, call BooleanWithoutCondition
              // with the federal list and the index list {2}. B[2] of each row is what selects the
              // capital-gains table in the next step.
              if (ChangedAssetList.Name == "TP1FarmingAssetList" || ChangedAssetList.Name == "TP1FishingAssetList")
                T1TaxUtil.BooleanWithoutCondition(ChangedAssetList, ChangedFederalAssetList, new int[1] { 2 });
              if (UnChangedAssetList != null && (UnChangedAssetList.Name == "TP1FarmingAssetList" || UnChangedAssetList.Name == "TP1FishingAssetList"))
                T1TaxUtil.BooleanWithoutCondition(UnChangedAssetList, UnChangedFederalAssetList, new int[1] { 2 });
              // The unchanged side runs with the two percentages swapped. With 60 and 40, the
              // changed client's rows are scaled by 60 and the other client's rows by 40.
              PreCalcTP1Business_TP1CreateCapGainsLinks(ChangedAssetList, ChangedFederalAssetList, ChangedAsset, Changed.TP1CapitalRealEstateTable, Changed.S3RealEstateTable, Changed.TP1CapitalQFPTable, Changed.S3QFPTable1, Changed.TP1CapitalFishTable, Percent, ucPercent, UnChanged != null && ucPercent > Decimal.Zero, isTP1Fishing);
              if (UnChanged != null)
                PreCalcTP1Business_TP1CreateCapGainsLinks(UnChangedAssetList, UnChangedFederalAssetList, UnChangedAsset, UnChanged.TP1CapitalRealEstateTable, UnChanged.S3RealEstateTable, UnChanged.TP1CapitalQFPTable, UnChanged.S3QFPTable1, UnChanged.TP1CapitalFishTable, ucPercent, Percent, false, isTP1Fishing);
            }

            /// <summary>
            /// Overload for callers without rental co-ownership; it forwards with
            /// isRentalCoOwnership set to false.
            /// </summary>
            public static void PreCalcTP1Business_PreCalcTP1AssetList(T12011Client T1Client, T12011Client T1Spouse, T12011Client Changed, TExpandingGroup ChangedCCA, TExpandingGroup ChangedAsset, TExpandingGroup ChangedAssetList, TExpandingGroup ChangedFederalAssetList, TExpandingGroup ChangedOwners, TExpandingGroup ChangedFederalOwners, T12011Client UnChanged, TExpandingGroup UnChangedCCA, TExpandingGroup UnChangedAsset, TExpandingGroup UnChangedAssetList, TExpandingGroup UnChangedFederalAssetList, bool isTP1Fishing)
            {
              PreCalcTP1Business_PreCalcTP1AssetList(T1Client, T1Spouse, Changed, ChangedCCA, ChangedAsset, ChangedAssetList, ChangedFederalAssetList, ChangedOwners, ChangedFederalOwners, UnChanged, UnChangedCCA, UnChangedAsset, UnChangedAssetList, UnChangedFederalAssetList, isTP1Fishing, false);
            }

            /// <summary>
            /// Works only for TP1 returns. Every class row whose real 0 is not 90 is passed to
            /// CreateLink for CCASummaryTable. A class row whose real 0 is 90 has all links removed
            /// from its linked summary row, if it has one.
            /// </summary>
            public static void PreCalcTP1Business_LinkTP1CCASummaryTables(bool TP1Return, TExpandingGroup CCAClassTable, TExpandingGroup CCASummaryTable)
            {
              if (!TP1Return)
                return;
              for (int index = 0; index <= CCAClassTable.GroupCount - 1; ++index)
              {
                TSingleGroup tSingleGroup1 = CCAClassTable[index];
                if (tSingleGroup1[0] != 90)
                {
                  T1TaxUtil.CreateLink(tSingleGroup1, CCASummaryTable);
                }
                else
                {
                  TSingleGroup tSingleGroup2 = tSingleGroup1.FindLinkSingle(CCASummaryTable);
                  if (tSingleGroup2 != null)
                    tSingleGroup2.RemoveAllLinks();
                }
              }
            }
    }
}
