/*
 * Carries last year's business statements into the current-year return. DoT2125 walks every copy
 * of last year's T2125 group, together with the copy at the same index in each companion group:
 * client page, CEC pages, CCA summary, owners, other-amount tables, CCA tables and Quebec TP_80
 * data. A copy that passes the keep test is rebuilt in the current year. When TaxPayer is true it
 * becomes a new copy; otherwise the existing copy at the kept position is rewritten. Helpers in
 * this partial class do the per-table work. A copy that fails the test is deleted from the
 * snapshot with its attachments and checklist, and its linked T1139 field 45 amount is added to
 * the totals written to T1SelfEmploy fields 31 and 32 after the loop. CheckT2121 replays T2121
 * combination changes on the spouse's client.
 */
using System;
using Intuit.Tax.Canada.T12011.Client;
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.Engine.Client;
using Intuit.Tax.Engine.Group;
using ProFileTL;
using ProFileTL.Client;
using ProFileTL.Field;
using ProFileTL.Group;
using ProFileTL.Snapshot;

namespace Intuit.Tax.Canada.T12011.CarryForward
{
   internal static partial class T12010ProfileCarryForward
   {
      /// <summary>
      /// LastYear supplies every source group. LastYearSpouse and T1Spouse may be null; spouse
      /// tables are then skipped or passed as null. TaxPayer chooses between the two rebuild
      /// branches inside the loop.
      /// </summary>
      public static void DoT2125(T12011Client T1Client, T12011Client T1Spouse, IGPClient LastYear, IGPClient LastYearSpouse, ISnapShot ASnapShot, bool TaxPayer, bool Coupled)
      {
         // NoDelete counts the copies kept so far and only the keep branch advances it. Deletions
         // and the non-taxpayer branch therefore address a current-year copy by the number of
         // copies kept before it. Example: with source copies kept, dropped, kept, copy 0 uses
         // index 0, the deletion of copy 1 uses index 1, and copy 2 is also handled at index 1.
         int NoDelete = 0;
         // dec and dec2 collect T1139 field 45 from dropped copies whose B[0] is 1. The split
         // follows that copy's B[2]: zero goes to dec, any other value to dec2.
         decimal dec = 0 ;
         decimal dec2 = 0 ;
         // Each group is fetched with a direct cast, so a group of another shape throws
         // InvalidCastException here rather than later. Copy i of each multi group below is read
         // alongside copy i of T2125.
         IMultiSingle iMultiSingle = (IMultiSingle) LastYear.GetGroup("T2125");
         IMultiSingle iMultiSingle2 = (IMultiSingle) LastYear.GetGroup("T2125Client");
         IMultiSingle iMultiSingle3 = (IMultiSingle) LastYear.GetGroup("T2125CEC");
         IMultiSingle iMultiSingle4 = (IMultiSingle) LastYear.GetGroup("T2125CECClient");
         IMultiSingle iMultiSingle5 = (IMultiSingle) LastYear.GetGroup("T2125CCASummary");
         IMultiExpanding iMultiExpanding = (IMultiExpanding) LastYear.GetGroup("T2125Owners");
         IMultiExpanding iMultiExpanding2 = (IMultiExpanding) LastYear.GetGroup("T2125OtherIncomeTable");
         IMultiExpanding iMultiExpanding3 = (IMultiExpanding) LastYear.GetGroup("T2125OtherExpenses");
         IMultiExpanding iMultiExpanding4 = (IMultiExpanding) LastYear.GetGroup("T2125OtherAmountsDeductible");
         IMultiExpanding iMultiExpanding5 = (IMultiExpanding) LastYear.GetGroup("T2125OtherHomeExpenses");
         IMultiExpanding iMultiExpanding6 = (IMultiExpanding) LastYear.GetGroup("T2125PartnerCCAClass8");
         IMultiExpanding iMultiExpanding7 = (IMultiExpanding) LastYear.GetGroup("T2125CCAClass");
         // T5013Table and RL15Table are single expanding tables rather than per-copy groups. Their
         // rows are reached through links from a T2125 or TP_80 copy.
         IExpandingGroup iExpandingGroup = (IExpandingGroup) LastYear.GetGroup("T5013Table");
         // TP1Calc B[2] is the flag tested throughout as iSingleGroup.B[2] > 0. When it is not
         // positive, the RL15 linking and the TP_80 and TP_805Year carry-forward are skipped.
         ISingleGroup iSingleGroup = (ISingleGroup) LastYear.GetGroup("TP1Calc");
         IMultiSingle iMultiSingle6 = (IMultiSingle) LastYear.GetGroup("TP_80");
         IExpandingGroup iExpandingGroup2 = (IExpandingGroup) LastYear.GetGroup("RL15Table");
         IMultiSingle iMultiSingle7 = (IMultiSingle) LastYear.GetGroup("T1139");
         IMultiSingle iMultiSingle8 = (IMultiSingle) LastYear.GetGroup("TP_801");
         IMultiExpanding iMultiExpanding8 = (IMultiExpanding) LastYear.GetGroup("T21255year");
         IMultiExpanding iMultiExpanding9 = (IMultiExpanding) LastYear.GetGroup("TP_805Year");
         // VD358 field 72 is read only for the second flag passed to DoCCAAutoTransfer in each
         // branch.
         ISingleGroup iSingleGroup2 = (ISingleGroup) LastYear.GetGroup("VD358");
         IMultiExpanding iMultiExpanding10 = (IMultiExpanding) LastYear.GetGroup("T2125CCAAsset");
         IMultiExpanding iMultiExpanding11 = (IMultiExpanding) LastYear.GetGroup("T2125PartnerCCAAuto");
         // The spouse source tables stay null without a last-year spouse. Each later use is
         // guarded by a null test, either on LastYearSpouse or on the table itself.
         IMultiExpanding iMultiExpanding12 = null;
         IMultiExpanding iMultiExpanding13 = null;
         IMultiExpanding iMultiExpanding14 = null;
         if (LastYearSpouse != null)
         {
            iMultiExpanding12 = (IMultiExpanding) LastYearSpouse.GetGroup("T2125Owners");
            iMultiExpanding13 = (IMultiExpanding) LastYearSpouse.GetGroup("T2125CCAClass");
            iMultiExpanding14 = (IMultiExpanding) LastYearSpouse.GetGroup("T2125CCAAsset");
         }

         // The loop bound comes from T2125 alone, so every parallel group indexed by i below must
         // have at least this many copies.
         for (int i = 0; i < iMultiSingle.CopyCount; i++)
         {
            ISingleGroup iSingleGroup3 = iMultiSingle[i];
            ISingleGroup iSingleGroup4 = iMultiSingle2[i];
            ISingleGroup iSingleGroup5 = iMultiSingle3[i];
            ISingleGroup iSingleGroup6 = iMultiSingle4[i];
            ISingleGroup iSingleGroup7 = iMultiSingle5[i];
            // The owners table of copy i also decides, further down, whose CCA tables are carried.
            IExpandingGroup iExpandingGroup3 = iMultiExpanding[i];
            // NewT5013 becomes true only when a linked T5013 row is recreated for this copy. It is
            // passed to every DoBusinessComparative call for the copy.
            bool NewT5013 = false;
            // Keep test: the copy is carried only when B[1] is not 2, B[0] is 0, and
            // IsEmptyIncludes reports content over fields 12, 21 and 49, with 6 in the second set.
            // A copy failing any part goes to the delete branch. There, only copies with B[0]
            // equal to 1 add to the T1139 totals.
            if (iSingleGroup3.B[1] != 2 && iSingleGroup3.B[0] == 0 && !iSingleGroup3.IsEmptyIncludes(new int[]
                                                                                                     {
                                                                                                        12, 21, 49
                                                                                                     }, new int[]
                                                                                                        {
                                                                                                           6
                                                                                                        }, new int[0]))
            {
               // The taxpayer branch builds a fresh current-year copy and carries the full set of
               // tables. The other branch reuses the copy at NoDelete and carries a narrower set.
               if (TaxPayer)
               {
                  // A last-year T5013 row linked to this business decides how the new copy is
                  // made: through a new linked T5013 row, or as a plain new combination.
                  ISingleGroup iSingleGroup8 = iSingleGroup3.FindLinkISingle(iExpandingGroup);
                  TSingleGroup tSingleGroup = null ;
                  TSingleGroup blank = null ;
                  TSingleGroup t5013Info = null ;
                  TSingleGroup tRL15 = null ;
                  ISingleGroup iSingleGroup9 = null ;
                  if (iSingleGroup8 != null)
                  {
                     // The blank T5013 row gets B[3] = 1 before LinkBusiness. LinkBusiness returns
                     // the T2125 copy that becomes tSingleGroup, and that copy's CopyNo indexes
                     // every current-year companion group below.
                     blank = T1Client.T5013Table.GetBlank();
                     blank.B[3] = 1;
                     tSingleGroup = T12010ProfileCarryForward.LinkBusiness(blank, T1Client.T2125, "T2125");
                     NewT5013 = true;
                     // With the TP1Calc flag positive, the RL15 row linked from last year's TP_80
                     // copy i is looked up. A new RL15 link from the blank T5013 row is made only
                     // when such a row exists; otherwise tRL15 stays null.
                     if (iSingleGroup.B[2] > 0)
                     {
                        iSingleGroup9 = ((IPrimativeGroup)iMultiSingle6[i]).FindLinkISingle(iExpandingGroup2);
                        if (iSingleGroup9 != null)
                        {
                           tRL15 = Intuit.Tax.Canada.T1.Util.T1TaxUtil.CreateLink(blank, T1Client.RL15Table);
                        } else
                        {
                           tRL15 = null;
                        }

                        // LinkBusinessTP1 receives tRL15 even when it is null. It yields the TP_80
                        // copy that DoT2125_DoTP_80Info fills later, with true as the last flag.
                        t5013Info = LinkBusinessTP1(tRL15, T1Client.TP_80, tSingleGroup, "TP_80", true);
                     }
                     else
                     {
                        // Without the flag no RL15 work is done, and the TP_80 copy at the
                        // business's CopyNo is taken directly.
                        tRL15 = null;
                        iSingleGroup9 = null;
                        t5013Info = T1Client.TP_80[tSingleGroup.CopyNo];
                     }

                     // TransferT5013Info receives the new blank row and the last-year T5013 row.
                     // It also receives the RL15 pair, which is null without the flag or without a
                     // last-year RL15 link. The last argument repeats the TP1Calc flag.
                     TransferT5013Info(T1Client, blank, iSingleGroup8, tRL15, iSingleGroup9, iSingleGroup.B[2] > 0);
                  }
                  else
                  {
                     // With no linked T5013 row, AddCombination with FieldFlags.New supplies the
                     // copy index. blank stays null, and DoBusinessOwnersTables receives that
                     // null.
                     tSingleGroup = T1Client.T2125[T1Client.T2125.AddCombination(FieldFlags.New)];
                     t5013Info = T1Client.TP_80[tSingleGroup.CopyNo];
                     blank = null;
                  }

                  // From here on, target groups are indexed by tSingleGroup.CopyNo while source
                  // groups are indexed by i.
                  TSingleGroup tSingleGroup2 = T1Client.T2125Client[tSingleGroup.CopyNo];
                  TExpandingGroup tExpandingGroup = T1Client.T2125Owners[tSingleGroup.CopyNo];
                  TSingleGroup tSingleGroup3 = T1Client.T2125CEC[tSingleGroup.CopyNo];
                  TSingleGroup tSingleGroup4 = T1Client.T2125CECClient[tSingleGroup.CopyNo];
                  TSingleGroup tSingleGroup5 = T1Client.T2125CCASummary[tSingleGroup.CopyNo];
                  // B[4] is set to 1 on each carried copy, in both branches.
                  tSingleGroup.B[4] = 1;
                  // Receives the four target pages of the new copy and the four source pages of
                  // copy i. It runs before the owners, reserves and table steps below.
                  T12010ProfileCarryForward.DoT2125_DoT2125Info(T1Client, tSingleGroup, tSingleGroup2, tSingleGroup3, tSingleGroup4, iSingleGroup3, iSingleGroup4, iSingleGroup5, iSingleGroup6);
                  // Without a current-year spouse, owners go to the client's table only. With a
                  // spouse, the spouse's owners copy at the same CopyNo is first put in Clear
                  // mode. It is then passed along with the last-year spouse owners at i, or with
                  // null when that table was not loaded.
                  if (T1Spouse == null)
                  {
                     T12010ProfileCarryForward.DoBusinessOwnersTables(tExpandingGroup, null, iExpandingGroup3, null, blank);
                  }
                  else
                  {
                     T1Spouse.T2125Owners[tSingleGroup.CopyNo].ChangeMode = FieldFlags.Clear;
                     T12010ProfileCarryForward.DoBusinessOwnersTables(tExpandingGroup, T1Spouse.T2125Owners[tSingleGroup.CopyNo], iExpandingGroup3, iMultiExpanding12 == null ? null : iMultiExpanding12[i], blank);
                  }

                  // Reserves are written to the client page tSingleGroup2, not to the main T2125
                  // copy. DoReserves also gets the whole T2125, T1139 and TP_801 multi groups and
                  // the index i.
                  T12010ProfileCarryForward.DoReserves(tSingleGroup2, iSingleGroup3, iMultiSingle, iMultiSingle7, iMultiSingle8, i);
                  // Five-year comparative table, carried with column list {7, 41}. The TP_805Year
                  // counterpart further down uses {7, 43}.
                  T12010ProfileCarryForward.DoBusinessComparative(T1Client.T21255year[tSingleGroup.CopyNo], iMultiExpanding8[i], NewT5013, new int[]
                                                                                                                                            {
                                                                                                                                               7, 41
                                                                                                                                            });
                  // When B[1] is 3, the four other-amount tables and the client B[1] flag come
                  // from the T2125 copy this one links to within the same group, if that link
                  // exists. Otherwise, and for any other B[1], they come from copy i. Example:
                  // copy 2 with B[1] = 3 linked to copy 0 takes its tables from copy 0.
                  if (iSingleGroup3.B[1] == 3)
                  {
                     // The link is looked up in iMultiSingle itself, so both ends are copies of
                     // last year's T2125.
                     ISingleGroup iSingleGroup10 = ((IPrimativeGroup)iSingleGroup3).FindLinkISingle(iMultiSingle);
                     if (iSingleGroup10 != null)
                     {
                        // Each table copy passes empty first and third lists and {0} as the second
                        // list.
                        Intuit.Tax.Canada.T1.Util.T1TaxUtil.CopyExpandableTable(T1Client.T2125OtherIncomeTable[tSingleGroup.CopyNo], iMultiExpanding2[iSingleGroup10.CopyNo], new int[0], new int[]
                                                                                                                                                                                      {
                                                                                                                                                                                         0
                                                                                                                                                                                      }, new int[0]);
                        Intuit.Tax.Canada.T1.Util.T1TaxUtil.CopyExpandableTable(T1Client.T2125OtherExpenses[tSingleGroup.CopyNo], iMultiExpanding3[iSingleGroup10.CopyNo], new int[0], new int[]
                                                                                                                                                                                   {
                                                                                                                                                                                      0
                                                                                                                                                                                   }, new int[0]);
                        // Only a client B[1] of 1 is carried. Any other value leaves the target
                        // flag untouched by this step.
                        if (iMultiSingle2[iSingleGroup10.CopyNo].B[1] == 1)
                        {
                           tSingleGroup2.B[1] = iMultiSingle2[iSingleGroup10.CopyNo].B[1];
                        }

                        Intuit.Tax.Canada.T1.Util.T1TaxUtil.CopyExpandableTable(T1Client.T2125OtherAmountsDeductible[tSingleGroup.CopyNo], iMultiExpanding4[iSingleGroup10.CopyNo], new int[0], new int[]
                                                                                                                                                                                            {
                                                                                                                                                                                               0
                                                                                                                                                                                            }, new int[0]);
                        Intuit.Tax.Canada.T1.Util.T1TaxUtil.CopyExpandableTable(T1Client.T2125OtherHomeExpenses[tSingleGroup.CopyNo], iMultiExpanding5[iSingleGroup10.CopyNo], new int[0], new int[]
                                                                                                                                                                                    {
                                                                                                                                                                                       0
                                                                                                                                                                                    }, new int[0]);
                     }
                     else
                     {
                        // No linked copy was found, so copy i is used, exactly as in the non-3
                        // case below.
                        Intuit.Tax.Canada.T1.Util.T1TaxUtil.CopyExpandableTable(T1Client.T2125OtherIncomeTable[tSingleGroup.CopyNo], iMultiExpanding2[i], new int[0], new int[]
                                                                                                                                                             {
                                                                                                                                                                0
                                                                                                                                                             }, new int[0]);
                        Intuit.Tax.Canada.T1.Util.T1TaxUtil.CopyExpandableTable(T1Client.T2125OtherExpenses[tSingleGroup.CopyNo], iMultiExpanding3[i], new int[0], new int[]
                                                                                                                                                          {
                                                                                                                                                             0
                                                                                                                                                          }, new int[0]);
                        if (iMultiSingle2[i].B[1] == 1)
                        {
                           tSingleGroup2.B[1] = iMultiSingle2[i].B[1];
                        }

                        Intuit.Tax.Canada.T1.Util.T1TaxUtil.CopyExpandableTable(T1Client.T2125OtherAmountsDeductible[tSingleGroup.CopyNo], iMultiExpanding4[i], new int[0], new int[]
                                                                                                                                                                   {
                                                                                                                                                                      0
                                                                                                                                                                   }, new int[0]);
                        Intuit.Tax.Canada.T1.Util.T1TaxUtil.CopyExpandableTable(T1Client.T2125OtherHomeExpenses[tSingleGroup.CopyNo], iMultiExpanding5[i], new int[0], new int[]
                                                                                                                                                            {
                                                                                                                                                               0
                                                                                                                                                            }, new int[0]);
                     }
                  }
                  else
                  {
                     // Ordinary case: all four tables and the client flag come from copy i.
                     Intuit.Tax.Canada.T1.Util.T1TaxUtil.CopyExpandableTable(T1Client.T2125OtherIncomeTable[tSingleGroup.CopyNo], iMultiExpanding2[i], new int[0], new int[]
                                                                                                                                                          {
                                                                                                                                                             0
                                                                                                                                                          }, new int[0]);
                     Intuit.Tax.Canada.T1.Util.T1TaxUtil.CopyExpandableTable(T1Client.T2125OtherExpenses[tSingleGroup.CopyNo], iMultiExpanding3[i], new int[0], new int[]
                                                                                                                                                       {
                                                                                                                                                          0
                                                                                                                                                       }, new int[0]);
                     if (iMultiSingle2[i].B[1] == 1)
                     {
                        tSingleGroup2.B[1] = iMultiSingle2[i].B[1];
                     }

                     Intuit.Tax.Canada.T1.Util.T1TaxUtil.CopyExpandableTable(T1Client.T2125OtherAmountsDeductible[tSingleGroup.CopyNo], iMultiExpanding4[i], new int[0], new int[]
                                                                                                                                                                {
                                                                                                                                                                   0
                                                                                                                                                                }, new int[0]);
                     Intuit.Tax.Canada.T1.Util.T1TaxUtil.CopyExpandableTable(T1Client.T2125OtherHomeExpenses[tSingleGroup.CopyNo], iMultiExpanding5[i], new int[0], new int[]
                                                                                                                                                         {
                                                                                                                                                            0
                                                                                                                                                         }, new int[0]);
                  }

                  // CCA source choice. The spouse's last-year CCA class and asset tables at i are
                  // carried into this client when both spouse clients are present, the owners
                  // table's Group(0)[0] is zero and Group(1)[0] is positive. Otherwise the
                  // client's own tables are used. Example: Group(0)[0] = 0 and Group(1)[0] = 100
                  // selects the spouse tables.
                  if (T1Spouse != null && LastYearSpouse != null && iExpandingGroup3.Group(0)[0] == Decimal.Zero && iExpandingGroup3.Group(1)[0] > Decimal.Zero)
                  {
                     // The targets are this client's CCA class and asset tables at the new CopyNo.
                     // The last two arguments are the TP1Calc flag and field 2 of copy i, read
                     // here through the plain indexer.
                     T12010ProfileCarryForward.ProFileCCACarryForward(T1Client, T1Client.T2125CCAClass[tSingleGroup.CopyNo], T1Client.T2125CCAAsset[tSingleGroup.CopyNo], iMultiExpanding13[i], iMultiExpanding14[i], iSingleGroup.B[2] > 0, iMultiSingle[i][2]);
                  } else
                  {
                     // Own-table case: same targets and flag, with field 2 read through R.
                     T12010ProfileCarryForward.ProFileCCACarryForward(T1Client, T1Client.T2125CCAClass[tSingleGroup.CopyNo], T1Client.T2125CCAAsset[tSingleGroup.CopyNo], iMultiExpanding7[i], iMultiExpanding10[i], iSingleGroup.B[2] > 0, iMultiSingle[i].R[2]);
                  }

                  // The partner CCA target tables here are indexed by tSingleGroup.CopyNo, and the
                  // source tables by i. The three flags choose what DoCCAAutoTransfer
                  // carries: the first is the field 79 case, the second is the Quebec case where
                  // VD358 field 72 is positive, and the third is the case where field 80 is set
                  // and field 79 is zero.
                  T12010ProfileCarryForward.DoCCAAutoTransfer(T1Client, T1Client.T2125PartnerCCAClass8[tSingleGroup.CopyNo], iMultiExpanding6[i], T1Client.T2125PartnerCCAAuto[tSingleGroup.CopyNo], iMultiExpanding11[i], iSingleGroup4.B[1] == 1 && iSingleGroup4[79] > Decimal.Zero && iSingleGroup3.B[0] == 0, iSingleGroup.B[2] > 0 && iSingleGroup2[72] > Decimal.Zero, iSingleGroup4.B[1] == 1 && iSingleGroup4[79] == Decimal.Zero && iSingleGroup4[80] > Decimal.Zero && iSingleGroup3.B[0] == 0);
                  // When the low bit of RF[9] is set on last year's CCA summary, the
                  // mstCCASumOverride resource text is appended as a memo on field 9 of the new
                  // summary.
                  if ((iSingleGroup7.RF[9] & 1) != 0)
                  {
                     tSingleGroup5.AppendMemo(OFDType.Memo, 9, T1Client.ResourceStrings[T12011Main.mstCCASumOverride], false);
                  }

                  // Quebec data is carried only with the TP1Calc flag positive and a TP_80 copy in
                  // hand.
                  if (iSingleGroup.B[2] > 0 && t5013Info != null)
                  {
                     // DoT2125_DoTP_80Info gets true here and false in the non-taxpayer branch.
                     T12010ProfileCarryForward.DoT2125_DoTP_80Info(T1Client, LastYear, t5013Info, i, true);
                     T12010ProfileCarryForward.DoBusinessComparative(T1Client.TP_805Year[tSingleGroup.CopyNo], iMultiExpanding9[i], NewT5013, new int[]
                                                                                                                                             {
                                                                                                                                                7, 43
                                                                                                                                             });
                  }
               }
               else
               {
                  // Non-taxpayer branch: the copy at NoDelete is rewritten in place rather than
                  // adding a new one. This branch does not call DoT2125_DoT2125Info,
                  // DoBusinessOwnersTables, ProFileCCACarryForward or the CCA summary memo step.
                  // Instead it writes a handful of fields directly further down.
                  TSingleGroup tSingleGroup = T1Client.T2125[NoDelete];
                  // Each target group in this branch is given a change mode before anything is
                  // written to it.
                  tSingleGroup.ChangeMode = FieldFlags.Clear;
                  // A linked last-year T5013 row puts the whole T5013Table in Clear mode. A new
                  // blank row is then linked to the existing copy through the extra argument of
                  // LinkBusiness.
                  ISingleGroup iSingleGroup12 = iSingleGroup3.FindLinkISingle(iExpandingGroup);
                  if (iSingleGroup12 != null)
                  {
                     T1Client.T5013Table.ChangeMode = FieldFlags.Clear;
                     TSingleGroup blank2 = T1Client.T5013Table.GetBlank();
                     blank2.B[3] = 1;
                     // The copy returned by LinkBusiness replaces tSingleGroup. All later indexing
                     // in this branch uses its CopyNo.
                     tSingleGroup = T12010ProfileCarryForward.LinkBusiness(blank2, T1Client.T2125, "T2125", tSingleGroup);
                     NewT5013 = true;
                     TSingleGroup tRL15;
                     ISingleGroup iSingleGroup13;
                     // Same RL15 rule as the taxpayer branch: a new RL15 link exists only with the
                     // TP1Calc flag positive and a last-year RL15 link.
                     if (iSingleGroup.B[2] > 0)
                     {
                        iSingleGroup13 = ((IPrimativeGroup)iMultiSingle6[i]).FindLinkISingle(iExpandingGroup2);
                        if (iSingleGroup13 != null)
                        {
                           // RL15Table is put in Clear mode before the new link. TP_80 is then
                           // linked through the T2125 copy found from the blank T5013 row, with
                           // false as the last flag, and the result is not kept.
                           T1Client.RL15Table.ChangeMode = FieldFlags.Clear;
                           tRL15 = Intuit.Tax.Canada.T1.Util.T1TaxUtil.CreateLink(blank2, T1Client.RL15Table);
                           T12010ProfileCarryForward.LinkBusinessTP1(tRL15, T1Client.TP_80, blank2.FindLinkISingle(T1Client.T2125), "TP_80", false);
                        } else
                        {
                           tRL15 = null;
                           iSingleGroup13 = null;
                        }
                     } else
                     {
                        tRL15 = null;
                        iSingleGroup13 = null;
                     }

                     // Same call as in the taxpayer branch, applied to the replacement blank row.
                     TransferT5013Info(T1Client, blank2, iSingleGroup12, tRL15, iSingleGroup13, iSingleGroup.B[2] > 0);
                  }

                  // Field 1 of the current copy is last year's field 2 plus one. Example: field 2
                  // of 3 gives 4.
                  tSingleGroup[1] = iSingleGroup3[2] + Decimal.One;
                  // B[1] becomes 1 or 0. Because a B[1] of 2 never reaches this point, a source
                  // value of 3 writes 0 and only 1 is kept.
                  if (iSingleGroup3.B[1] == 1)
                  {
                     tSingleGroup.B[1] = 1;
                  }
                  else
                  {
                     tSingleGroup.B[1] = 0;
                  }

                  // The client and CEC client pages at the copy's CopyNo are fetched here and put
                  // in Clear mode after the five-year table.
                  TSingleGroup tSingleGroup6 = T1Client.T2125Client[tSingleGroup.CopyNo];
                  TSingleGroup tSingleGroup7 = T1Client.T2125CECClient[tSingleGroup.CopyNo];
                  TExpandingGroup tExpandingGroup2 = T1Client.T21255year[tSingleGroup.CopyNo];
                  // The five-year table is put in Clear mode before DoBusinessComparative writes
                  // the carried rows with columns {7, 41}.
                  tExpandingGroup2.ChangeMode = FieldFlags.Clear;
                  T12010ProfileCarryForward.DoBusinessComparative(tExpandingGroup2, iMultiExpanding8[i], NewT5013, new int[]
                                                                                                                   {
                                                                                                                      7, 41
                                                                                                                   });
                  tSingleGroup6.ChangeMode = FieldFlags.Clear;
                  tSingleGroup7.ChangeMode = FieldFlags.Clear;
                  // As in the taxpayer branch, B[4] is set to 1.
                  tSingleGroup.B[4] = 1;
                  iSingleGroup4 = iMultiSingle2[i];
                  iSingleGroup6 = iMultiSingle4[i];
                  // Both partner CCA tables are put in Clear mode before DoCCAAutoTransfer. The
                  // three flags match the taxpayer branch, but fields 79 and 80 are read through R
                  // on the client page.
                  T1Client.T2125PartnerCCAClass8[tSingleGroup.CopyNo].ChangeMode = FieldFlags.Clear;
                  T1Client.T2125PartnerCCAAuto[tSingleGroup.CopyNo].ChangeMode = FieldFlags.Clear;
                  T12010ProfileCarryForward.DoCCAAutoTransfer(T1Client, T1Client.T2125PartnerCCAClass8[tSingleGroup.CopyNo], iMultiExpanding6[i], T1Client.T2125PartnerCCAAuto[tSingleGroup.CopyNo], iMultiExpanding11[i], iMultiSingle2[i].B[1] == 1 && iMultiSingle2[i].R[79] > Decimal.Zero && iMultiSingle[i].B[0] == 0, iSingleGroup.B[2] > 0 && iSingleGroup2[72] > Decimal.Zero, iMultiSingle2[i].B[1] == 1 && iMultiSingle2[i].R[79] == Decimal.Zero && iMultiSingle2[i].R[80] > Decimal.Zero && iMultiSingle[i].B[0] == 0);
                  // Here reserves are carried after the partner CCA transfer; the taxpayer branch
                  // does them before it. Both calls pass the same source groups and i.
                  T12010ProfileCarryForward.DoReserves(tSingleGroup6, iSingleGroup3, iMultiSingle, iMultiSingle7, iMultiSingle8, i);
                  // Same source choice as the taxpayer branch: the linked copy when B[1] is 3 and
                  // the link exists, copy i otherwise.
                  if (iSingleGroup3.B[1] == 3)
                  {
                     ISingleGroup iSingleGroup10 = ((IPrimativeGroup)iSingleGroup3).FindLinkISingle(iMultiSingle);
                     if (iSingleGroup10 != null)
                     {
                        T1Client.T2125OtherIncomeTable[tSingleGroup.CopyNo].ChangeMode = FieldFlags.Clear;
                        Intuit.Tax.Canada.T1.Util.T1TaxUtil.CopyExpandableTable(T1Client.T2125OtherIncomeTable[tSingleGroup.CopyNo], iMultiExpanding2[iSingleGroup10.CopyNo], new int[0], new int[]
                                                                                                                                                                                      {
                                                                                                                                                                                         0
                                                                                                                                                                                      }, new int[0]);
                        T1Client.T2125OtherExpenses[tSingleGroup.CopyNo].ChangeMode = FieldFlags.Clear;
                        Intuit.Tax.Canada.T1.Util.T1TaxUtil.CopyExpandableTable(T1Client.T2125OtherExpenses[tSingleGroup.CopyNo], iMultiExpanding3[iSingleGroup10.CopyNo], new int[0], new int[]
                                                                                                                                                                                   {
                                                                                                                                                                                      0
                                                                                                                                                                                   }, new int[0]);
                        if (iMultiSingle2[iSingleGroup10.CopyNo].B[1] == 1)
                        {
                           tSingleGroup6.B[1] = iMultiSingle2[iSingleGroup10.CopyNo].B[1];
                        }

                        T1Client.T2125OtherAmountsDeductible[tSingleGroup.CopyNo].ChangeMode = FieldFlags.Clear;
                        Intuit.Tax.Canada.T1.Util.T1TaxUtil.CopyExpandableTable(T1Client.T2125OtherAmountsDeductible[tSingleGroup.CopyNo], iMultiExpanding4[iSingleGroup10.CopyNo], new int[0], new int[]
                                                                                                                                                                                            {
                                                                                                                                                                                               0
                                                                                                                                                                                            }, new int[0]);
                        // OtherHomeExpenses gets FieldFlags.AddPrimary where the three tables
                        // before it get FieldFlags.Clear. The same split appears in all three
                        // source paths of this branch.
                        T1Client.T2125OtherHomeExpenses[tSingleGroup.CopyNo].ChangeMode = FieldFlags.AddPrimary;
                        Intuit.Tax.Canada.T1.Util.T1TaxUtil.CopyExpandableTable(T1Client.T2125OtherHomeExpenses[tSingleGroup.CopyNo], iMultiExpanding5[iSingleGroup10.CopyNo], new int[0], new int[]
                                                                                                                                                                                    {
                                                                                                                                                                                       0
                                                                                                                                                                                    }, new int[0]);
                     } else
                     {
                        // No linked copy was found, so copy i supplies all four tables.
                        T1Client.T2125OtherIncomeTable[tSingleGroup.CopyNo].ChangeMode = FieldFlags.Clear;
                        Intuit.Tax.Canada.T1.Util.T1TaxUtil.CopyExpandableTable(T1Client.T2125OtherIncomeTable[tSingleGroup.CopyNo], iMultiExpanding2[i], new int[0], new int[]
                                                                                                                                                             {
                                                                                                                                                                0
                                                                                                                                                             }, new int[0]);
                        T1Client.T2125OtherExpenses[tSingleGroup.CopyNo].ChangeMode = FieldFlags.Clear;
                        Intuit.Tax.Canada.T1.Util.T1TaxUtil.CopyExpandableTable(T1Client.T2125OtherExpenses[tSingleGroup.CopyNo], iMultiExpanding3[i], new int[0], new int[]
                                                                                                                                                          {
                                                                                                                                                             0
                                                                                                                                                          }, new int[0]);
                        if (iMultiSingle2[i].B[1] == 1)
                        {
                           tSingleGroup6.B[1] = iMultiSingle2[i].B[1];
                        }

                        T1Client.T2125OtherAmountsDeductible[tSingleGroup.CopyNo].ChangeMode = FieldFlags.Clear;
                        Intuit.Tax.Canada.T1.Util.T1TaxUtil.CopyExpandableTable(T1Client.T2125OtherAmountsDeductible[tSingleGroup.CopyNo], iMultiExpanding4[i], new int[0], new int[]
                                                                                                                                                                                   {
                                                                                                                                                                                      0
                                                                                                                                                                                   }, new int[0]);
                        T1Client.T2125OtherHomeExpenses[tSingleGroup.CopyNo].ChangeMode = FieldFlags.AddPrimary;
                        Intuit.Tax.Canada.T1.Util.T1TaxUtil.CopyExpandableTable(T1Client.T2125OtherHomeExpenses[tSingleGroup.CopyNo], iMultiExpanding5[i], new int[0], new int[]
                                                                                                                                                            {
                                                                                                                                                               0
                                                                                                                                                            }, new int[0]);
                     }
                  }
                  else
                  {
                     // Ordinary case: copy i supplies all four tables and the client flag.
                     T1Client.T2125OtherIncomeTable[tSingleGroup.CopyNo].ChangeMode = FieldFlags.Clear;
                     Intuit.Tax.Canada.T1.Util.T1TaxUtil.CopyExpandableTable(T1Client.T2125OtherIncomeTable[tSingleGroup.CopyNo], iMultiExpanding2[i], new int[0], new int[]
                                                                                                                                                          {
                                                                                                                                                             0
                                                                                                                                                          }, new int[0]);
                     T1Client.T2125OtherExpenses[tSingleGroup.CopyNo].ChangeMode = FieldFlags.Clear;
                     Intuit.Tax.Canada.T1.Util.T1TaxUtil.CopyExpandableTable(T1Client.T2125OtherExpenses[tSingleGroup.CopyNo], iMultiExpanding3[i], new int[0], new int[]
                                                                                                                                                       {
                                                                                                                                                          0
                                                                                                                                                       }, new int[0]);
                     if (iMultiSingle2[i].B[1] == 1)
                     {
                        tSingleGroup6.B[1] = iMultiSingle2[i].B[1];
                     }

                     T1Client.T2125OtherAmountsDeductible[tSingleGroup.CopyNo].ChangeMode = FieldFlags.Clear;
                     Intuit.Tax.Canada.T1.Util.T1TaxUtil.CopyExpandableTable(T1Client.T2125OtherAmountsDeductible[tSingleGroup.CopyNo], iMultiExpanding4[i], new int[0], new int[]
                                                                                                                                                                                {
                                                                                                                                                                                   0
                                                                                                                                                                                }, new int[0]);
                     T1Client.T2125OtherHomeExpenses[tSingleGroup.CopyNo].ChangeMode = FieldFlags.AddPrimary;
                     Intuit.Tax.Canada.T1.Util.T1TaxUtil.CopyExpandableTable(T1Client.T2125OtherHomeExpenses[tSingleGroup.CopyNo], iMultiExpanding5[i], new int[0], new int[]
                                                                                                                                                         {
                                                                                                                                                            0
                                                                                                                                                         }, new int[0]);
                  }

                  // Individual fields copied from last year's pages: CEC client field 6 goes to
                  // field 1.
                  tSingleGroup7[1] = iSingleGroup6[6];
                  // Client field 10 takes NCSum over last year's client fields 50 and 51.
                  tSingleGroup6[10] = iSingleGroup4.NCSum(new int[]
                                                          {
                                                             50, 51
                                                          });
                  // Client fields 25 and 26 carry over to the same fields. Field 40 moves to field
                  // 37.
                  tSingleGroup6[25] = iSingleGroup4[25];
                  tSingleGroup6[26] = iSingleGroup4[26];
                  tSingleGroup6[37] = iSingleGroup4[40];
                  // With the TP1Calc flag positive, the TP_80 copy at the same CopyNo is filled
                  // with false as the last flag. TP_805Year is put in Clear mode and carried with
                  // columns {7, 43}.
                  if (iSingleGroup.B[2] > 0)
                  {
                     TSingleGroup t5013Info = T1Client.TP_80[tSingleGroup.CopyNo];
                     T12010ProfileCarryForward.DoT2125_DoTP_80Info(T1Client, LastYear, t5013Info, i, false);
                     TExpandingGroup texpandingGroup = T1Client.TP_805Year[tSingleGroup.CopyNo];
                     texpandingGroup.ChangeMode = FieldFlags.Clear;
                     T12010ProfileCarryForward.DoBusinessComparative(texpandingGroup, iMultiExpanding9[i], NewT5013, new int[]
                                                                                                                         {
                                                                                                                            7, 43
                                                                                                                         });
                  }
               }

               // NoDelete advances only for kept copies, in both branches, so the next kept copy
               // uses the next current-year index.
               NoDelete++;
            }
            else
            {
               // Dropped copy: it is removed from the snapshot, then its attachments and checklist
               // are removed. All three use the kept-count position NoDelete, which does not
               // advance here.
               ASnapShot.DeleteCombination(T1Client.T2125.CombinationID, (short) NoDelete);
               T1Client.DeleteCombinationAttachments(T1Client.T2125.CombinationID, NoDelete);
               T1Client.DeleteCombinationCheckList(T1Client.T2125.CombinationID, (short) NoDelete);
               // Only dropped copies whose B[0] is 1 feed the totals. A copy dropped for B[1] = 2
               // or for emptiness with B[0] = 0 adds nothing.
               if (iSingleGroup3.B[0] == 1)
               {
                  // Field 45 of the linked T1139 copy is added. With no link, nothing is added.
                  ISingleGroup iSingleGroup14 = iSingleGroup3.FindLinkISingle(iMultiSingle7);
                  if (iSingleGroup14 != null)
                  {
                     // B[2] of the dropped copy chooses the total. Example: two dropped copies
                     // with 100 (B[2] = 0) and 50 (B[2] = 1) give dec = 100 and dec2 = 50.
                     if (iSingleGroup3.B[2] == 0)
                     {
                        dec += iSingleGroup14[45];
                     }
                     else
                     {
                        dec2 += iSingleGroup14[45];
                     }
                  }
               }
            }
         }

         // Both totals are written once after the loop, even when zero, so fields 31 and 32 hold
         // only the amounts gathered from dropped copies in this call.
         T1Client.T1SelfEmploy[31] = dec;
         T1Client.T1SelfEmploy[32] = dec2;
      }

      /// <summary>
      /// Replays T2121 combination changes on the spouse's client; without a spouse it does
      /// nothing.
      /// </summary>
      public static void CheckT2121(T12011Client T1Client, T12011Client T1Spouse)
      {
         if (T1Spouse != null)
         {
            // The count comes from the client's T2121, while the calls go to the spouse's T2121.
            // Indexes are walked from the highest down to 0.
            for (int i = T1Client.T2121.CopyCount - 1; i >= 0; i--)
            {
               T1Spouse.T2121.CombinationChanges(i);
            }
         }
      }
   }
}
