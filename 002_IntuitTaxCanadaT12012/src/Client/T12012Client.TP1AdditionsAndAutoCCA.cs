/*
 * Derives Quebec TP1 business capital-cost figures from the client's T1 data. It copies CCA asset
 * rows into addition and disposition tables and fills Part XVII rows, then totals them into a
 * summary row. It links automobile copies into CCA summary and Quebec auto tables and moves rows
 * into a CCA table. It also works out the personal CEC figures. Each step creates or refreshes
 * links from a source row to a destination row, then breaks or prunes links for rows that no
 * longer qualify. That way the destination tables follow the source rows on every recalculation.
 */
using System;
using System.Xml.Serialization;
using ProFileTL.Group;
using ProFileTL.Client;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T1.Util;

namespace Intuit.Tax.Canada.T12012.Client
{	
	public partial class T12012Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder, IOnlineChanges
	{
		/// <summary>
		/// Makes two passes over the asset rows, one for additions and one for dispositions. A row
		/// qualifies for additions when any of columns 6–8 is non-zero and column 5 is positive and
		/// not 90. For dispositions it is columns 9–11 instead. For column 5 values 1, 3 or 6 the
		/// building group is passed first; otherwise the equipment group is. A row that does not
		/// qualify has its links into both destination groups removed. Each pass ends by pruning
		/// the destination groups, after every row's links have been set.
		/// </summary>
		public static void CalcTP1Business_DoAdditionsAndDispositions_BuildAdditionsAndDispositions (
			TExpandingGroup CCAAsset,
			TExpandingGroup EquipAdd,
			TExpandingGroup EquipDis,
			TExpandingGroup BuildingAdd,
			TExpandingGroup BuildingDis
		) {
			int MyCount;
			int LastRow = CCAAsset.GroupCount - 1;
			TSingleGroup temp;

			for (
				MyCount = 0 ;
				MyCount <= LastRow ;
				MyCount++
			) {
				temp = CCAAsset [MyCount] ;
				if (
					(
						temp[6] != 0
						||
						temp[7] != 0
						||
						temp[8] != 0
					)
					&&
					temp[5] > 0
					&&
					temp[5] != 90
				) {
					// Convert.ToInt64 rounds the decimal to the nearest whole number before
					// comparing. So 1.2 matches 1 here, but the plain comparisons need 3 or 6
					// exactly.
					if (
						System.Convert.ToInt64(temp[5]) == 1
						||
						temp[5] == 3
						||
						temp[5] == 6
					) {
						CalcTP1Business_DoAdditionsAndDispositions_BuildAdditionsAndDispositions_AddAddition(
							temp,
							BuildingAdd,
							EquipAdd
						) ;
					} else {
						CalcTP1Business_DoAdditionsAndDispositions_BuildAdditionsAndDispositions_AddAddition(
							temp,
							EquipAdd,
							BuildingAdd
						) ;
						
					}
				} else {
					
					TSingleGroup TempSingle = temp.FindLinkSingle(EquipAdd);
					if ((TempSingle != null)) 
					{
						TempSingle.RemoveAllLinks();
					}
					TempSingle = temp.FindLinkSingle(BuildingAdd);
					if ((TempSingle != null)) 
					{
						TempSingle.RemoveAllLinks();
					}
				}
				
			}
			// Pruning waits until the loop has finished, so rows that just lost their links in the
			// else branch are caught as well.
			T1TaxUtil.RemoveUnlinkedGroups(
				new TExpandingGroup[]{CCAAsset},
				EquipAdd
			) ;
			T1TaxUtil.RemoveUnlinkedGroups(
				new TExpandingGroup[]{CCAAsset},
				BuildingAdd
			) ;

			for (
				MyCount = 0 ;
				MyCount <= LastRow ;
				MyCount++
			) {
				temp = CCAAsset [MyCount] ;
				if (
					(
						temp[9] != 0
						|| 
						temp[10] != 0
						||
						temp[11] != 0
					)
					&&
					temp[5] > 0
					&& 
					temp[5] != 90
				) {
					if (
						System.Convert.ToInt64(temp[5]) == 1
						||
						temp[5] == 3
						||
						temp[5] == 6
					) {
						CalcTP1Business_DoAdditionsAndDispositions_BuildAdditionsAndDispositions_AddDisposition(
							temp,
							BuildingDis,
							EquipDis
						) ;
					} else {
						CalcTP1Business_DoAdditionsAndDispositions_BuildAdditionsAndDispositions_AddDisposition(
							temp,
							EquipDis,
							BuildingDis
						) ;
					}
				} else {
					
					TSingleGroup TempSingle = temp.FindLinkSingle(EquipDis);
					if ((TempSingle != null)) 
					{
						TempSingle.RemoveAllLinks();
					}
					TempSingle = temp.FindLinkSingle(BuildingDis);
					if ((TempSingle != null)) 
					{
						TempSingle.RemoveAllLinks();
					}
				}
				
			}
			T1TaxUtil.RemoveUnlinkedGroups(
				new TExpandingGroup[]{CCAAsset},
				EquipDis
			) ;
			T1TaxUtil.RemoveUnlinkedGroups(
				new TExpandingGroup[]{CCAAsset},
				BuildingDis
			) ;

		}

		/// <summary>
		/// Links and copies the listed columns from each Part XVII row into the TP table, then
		/// works out column 4 of each TP row. PartXVII gets a blank line appended afterwards.
		/// </summary>
		public static void CalcTP1Business_DoAdditionsAndDispositions_SharePartXVII (
			TExpandingGroup PartXVII,
			TExpandingGroup TPPartXVII
		) {
            T1TaxUtil.LinkAndCopyTables(
                PartXVII,
                TPPartXVII,
				new int[]{0,2,3,5},
				new int[]{0,1}
			) ;
            if ((TPPartXVII != null))
            {
                for (int RowId = 0; RowId < TPPartXVII.GroupCount; RowId++)
                {
					// When column 1 holds text, it must parse as an integer and scales the amount
					// by that many twelfths. Example: text "6", column 2 = 10000, column 3 = 30
					// gives 6/12 × 10000 × 0.30 = 1500. With no text, the full year is used: 10000
					// × 0.30 = 3000.
					if (
						((TSingleGroup)TPPartXVII[RowId]).S[1] != string.Empty
					)
					{
						((TSingleGroup)TPPartXVII[RowId])[4] = MathUtil.CDollar(
							(int.Parse(((TSingleGroup) TPPartXVII[RowId]).S[1]) / 12m)
							*
							((TSingleGroup)TPPartXVII[RowId])[2]
							*
							MathUtil.CSafeDivide(((TSingleGroup) TPPartXVII[RowId])[3],100)
						);
					}
					else
					{
						((TSingleGroup)TPPartXVII[RowId])[4] = MathUtil.CDollar(((TSingleGroup)TPPartXVII[RowId])[2]* MathUtil.CSafeDivide(((TSingleGroup)TPPartXVII[RowId])[3],100));
					}
				}
				PartXVII.AddBlankLine(new int[]{0,2,3,4,5}, new int[]{0,1});
			}
		}
		
		/// <summary>
		/// The order matters here. The additions and dispositions tables and the TP Part XVII
		/// column 4 must be rebuilt before the summary sums column 4 of each table. Otherwise the
		/// summary would total stale or just-pruned rows.
		/// </summary>
		public static void CalcTP1Business_DoAdditionsAndDispositions (
            TExpandingGroup ChangedCCAClass,
			TExpandingGroup ChangedCCAAsset,
			TSingleGroup ChangedCCASummary,
			TExpandingGroup ChangedCCATable,
			TExpandingGroup ChangedEquipAdd,
			TExpandingGroup ChangedEquipDis,
			TExpandingGroup ChangedBuildingAdd,
			TExpandingGroup ChangedBuildingDis,
			TExpandingGroup ChangedPartXVII,
			TExpandingGroup TPChangedPartXVII
		) {
			CalcTP1Business_DoAdditionsAndDispositions_BuildAdditionsAndDispositions(
				ChangedCCAAsset,
				ChangedEquipAdd,
				ChangedEquipDis,
				ChangedBuildingAdd,
				ChangedBuildingDis
			);
			
			CalcTP1Business_DoAdditionsAndDispositions_SharePartXVII(ChangedPartXVII, TPChangedPartXVII);
			ChangedCCASummary[8] = TPChangedPartXVII.SumSlips(4);
			ChangedCCASummary[11] = ChangedEquipAdd.SumSlips(4);
			ChangedCCASummary[12] = ChangedBuildingAdd.SumSlips(4);
			ChangedCCASummary[13] = ChangedEquipDis.SumSlips(4);
			ChangedCCASummary[14] = ChangedBuildingDis.SumSlips(4);
		}
				
		/// <summary>
		/// Deletes each DestGroup row that is linked to none of the AutoForm copies, none of the
		/// AutoAllocationTable copies and none of the Source groups. Despite its name, KeepLine
		/// being true means the row is deleted. A null AutoForm or AutoAllocationTable is skipped.
		/// An empty Source array adds no checks.
		/// </summary>
		public static void CalcTP1Business_RemoveUnlinkedCCA(
			TMultiSingle AutoForm,
			TMultiExpanding AutoAllocationTable,
            TExpandingGroup[] Source,
			TExpandingGroup DestGroup
		) {
			int ii,jj;
			TSingleGroup tsg;
			bool KeepLine;
			// Walks from the last row down so that DeleteGroup does not shift rows that have not
			// been visited yet.
			for (ii = DestGroup.GroupCount - 1; ii >= 0; ii += -1) {
				tsg = DestGroup[ii];
				KeepLine = true;
				if (AutoForm != null) {
					for (jj = 0; jj < AutoForm.CopyCount; jj++) {
						TSingleGroup tsgAutoLinkForm = AutoForm[jj];
						if (tsg.FindLinkSingle(tsgAutoLinkForm) != null) {
							KeepLine = false;
						}
					}
				}
				if (AutoAllocationTable != null) {
					for (jj = 0; jj < AutoAllocationTable.CopyCount; jj++) {
						TExpandingGroup tegAutoLinkTable = AutoAllocationTable[jj];
						if (tsg.FindLinkSingle(tegAutoLinkTable) != null) {
							KeepLine = false;
						}
					}
				}
				for (jj = 0; jj <= Source.GetUpperBound(0); jj++) {
					if (tsg.FindLinkSingle(Source[jj]) != null) {
						KeepLine = false;
					}
				}
				if (KeepLine) {
					DestGroup.DeleteGroup(ii);
				}
			}
		}

		/// <summary>
		/// For each automobile copy linked to this business with a positive column 0 and byte 0 set
		/// to 1, it does three things. It adds the link form's R[7] and R[8] to TerminalLoss and
		/// Recapture. It mirrors the auto CCA class into CCaSummary and, when given, ucCCaSummary.
		/// It returns the personal-use total gathered only in split mode. Copies that are unlinked
		/// or that fail these tests have their summary links removed.
		/// </summary>
		public static decimal CalcTP1Business_LinkTP1BusinessAutoCCA(
			T12012Client Changed,
			T12012Client UnChanged,
			TSingleGroup Business,
            TExpandingGroup CCaSummary,
            TExpandingGroup ucCCaSummary,
			ref decimal TerminalLoss,
			ref decimal Recapture, 
			bool SplitPersonalUse
		) {
			int jj;
            decimal TotalPersonalUse;
            TSingleGroup CCALinkForm;
			TSingleGroup AutoCopy;
			TSingleGroup CCALinkTemp;
            TSingleGroup ucCCALinkTemp;
			TSingleGroup ChangedAutoCCAClass;
			TotalPersonalUse = 0;
			for (
				int ii = 0 ;
				ii < Changed.AutoBusiness.CopyCount ;
				ii++
			) {
				CCALinkForm = Business.FindLinkSingle(Changed.AutoAllocationBusiness[ii]);
				if (CCALinkForm != null)
				{
					AutoCopy = Changed.AutoBusiness[ii];
				}
				else
				{
					AutoCopy = null;
				}
				if (
					CCALinkForm != null
					&&
					AutoCopy != null
				) {
					// The ratio of the copy's column 0 to column 1 scales the class's column 9
					// amount in the non-split paths below.
					decimal PlacementMapping = Convert.ToDecimal(MathUtil.ESafeDivide(AutoCopy[0], AutoCopy[1]));
					if (CCALinkForm[0] > 0 && CCALinkForm.B[0] == 1 )
					{
						ChangedAutoCCAClass = Changed.AutoBusinessCCA[ii][0];
						TerminalLoss += CCALinkForm.R[7];
						Recapture += CCALinkForm.R[8];

						// A summary row is kept only when class column 9 or 10 is non-zero.
						// Otherwise the else branch breaks any existing summary links.
						if (ChangedAutoCCAClass[9] != 0 ||
							ChangedAutoCCAClass[10] != 0
						) {
							CCALinkTemp = T1TaxUtil.CreateLink(ChangedAutoCCAClass, CCaSummary);

                            if ((ucCCaSummary != null))
                            {
                                ucCCALinkTemp = ChangedAutoCCAClass.FindLinkSingle(ucCCaSummary);
                                if ((ucCCALinkTemp == null))
                                {
                                    // When the unchanged summary has no matching row, one is
                                    // inserted at the changed row's slip number, capped at the
                                    // group's row count so it cannot go past the end.
                                    var MyCount = MathUtil.IFindMin(((int)CCALinkTemp.SlipNo), ucCCaSummary.GroupCount);
                                    ucCCaSummary.InsertGroup(MyCount);
                                    ucCCALinkTemp = ucCCaSummary[MyCount];
                                    ChangedAutoCCAClass.AddLink(ucCCALinkTemp);
                                }
                            }
                            else
                            {
                                ucCCALinkTemp = null;
                            }

                            StructUtil.Spouse2Values(
								CCALinkTemp, ucCCALinkTemp,
								0, ChangedAutoCCAClass[0]
							);

							StructUtil.Spouse2Values(
								CCALinkTemp, ucCCALinkTemp,
								11, ChangedAutoCCAClass[0]
							);

							// Column 2 takes class column 2 minus column 14, floored at zero by
							// CFindPos.
							StructUtil.Spouse2Values(
								CCALinkTemp, ucCCALinkTemp,
								2, MathUtil.CFindPos((ChangedAutoCCAClass[2]- ChangedAutoCCAClass[14]))
							);
							
							for (jj = 3; jj <= 8; jj++) {
								StructUtil.Spouse2Values(
									CCALinkTemp, ucCCALinkTemp,
									jj, ChangedAutoCCAClass[jj]
								);
							}

							// Split mode applies only the column 0 percentage to column 9.
							// Otherwise column 9 is first scaled by the copy ratio. Example:
							// column 9 = 3000, ratio 0.5, percentage 80 gives CDollar(1500) × 80 /
							// 100 = 1200.
							if (SplitPersonalUse)
							{
								StructUtil.Spouse2Values(
									CCALinkTemp, ucCCALinkTemp,
									1, MathUtil.CMulDiv(ChangedAutoCCAClass[9], CCALinkForm[0], 100)
								);
							}
							else
							{
								StructUtil.Spouse2Values(
									CCALinkTemp, ucCCALinkTemp,
									1, MathUtil.CDollar(ChangedAutoCCAClass[9] * PlacementMapping) * CCALinkForm[0] / 100
								);
							}
							
							StructUtil.Spouse2Values(
								CCALinkTemp, ucCCALinkTemp,
								10, ChangedAutoCCAClass[10]
							);
							
							if (SplitPersonalUse)
							{
								// Only the part of column 9 above column 20 counts toward personal
								// use. Example: 5000 − 2000 at 60% adds 1800.
								TotalPersonalUse = TotalPersonalUse + MathUtil.CDollar(MathUtil.CFindPos(ChangedAutoCCAClass[9] - ChangedAutoCCAClass[20]) * CCALinkForm[0] / 100);
							}

							StructUtil.Spouse2Bytes(
								CCALinkTemp, ucCCALinkTemp,
								0, 0
							);

							// When the new summary row's column 0 is 10 and the class byte 0 is 1,
							// the scaled column 9 goes to terminal loss. Otherwise only a negative
							// column 9 adds to recapture, as a positive amount. Example: −2000 ×
							// ratio 1 × 50% adds 1000 to Recapture.
							if (CCALinkTemp[0] == 10 && ChangedAutoCCAClass.B[0] == 1 )
							{
								TerminalLoss += MathUtil.CDollar(ChangedAutoCCAClass[9] * PlacementMapping * CCALinkForm[0] / 100);
							}
							else
							{
								if (ChangedAutoCCAClass[9] < 0)
								{ 
									// for recapture only
									Recapture += Math.Abs(MathUtil.CDollar(ChangedAutoCCAClass[9] * PlacementMapping * CCALinkForm[0] / 100));
								}
							}
						}
						else
						{
							// make sure the link gets broken
							var TempSingle = ChangedAutoCCAClass.FindLinkSingle(CCaSummary);
							if ((TempSingle != null))
							{
								TempSingle.RemoveLink(Changed.AutoBusinessCCA[ii]);
							}
                            if ((ucCCaSummary != null))
                            {
                                var tempSingle2 = ChangedAutoCCAClass.FindLinkSingle(ucCCaSummary);
                                if ((tempSingle2 != null))
                                {
                                    tempSingle2.RemoveLink(Changed.AutoBusinessCCA[ii]);
                                }
                            }
						}
					}
					else
					{
                        ChangedAutoCCAClass = Changed.AutoBusinessCCA[ii][0];
						var TempSingle = ChangedAutoCCAClass.FindLinkSingle(CCaSummary);
						if ((TempSingle != null))
						{
							TempSingle.RemoveLink(Changed.AutoBusinessCCA[ii]);
						}
                        if ((ucCCaSummary != null))
                        {
                            var tempSingle2 = ChangedAutoCCAClass.FindLinkSingle(ucCCaSummary);
                            if ((tempSingle2 != null))
                            {
                                tempSingle2.RemoveLink(Changed.AutoBusinessCCA[ii]);
                            }
                        }
					}
				}
			}
			return TotalPersonalUse;
		}
        /// <summary>
        /// Same as the overload above, with SplitPersonalUse false.
        /// </summary>
        public static decimal CalcTP1Business_LinkTP1BusinessAutoCCA(
            T12012Client Changed,
            T12012Client UnChanged,
            TSingleGroup Business,
            TExpandingGroup CCaSummary,
            TExpandingGroup ucCCaSummary,
            ref decimal TerminalLoss,
            ref decimal Recapture
        )
        {
            return CalcTP1Business_LinkTP1BusinessAutoCCA(Changed, UnChanged, Business, CCaSummary, ucCCaSummary, ref TerminalLoss, ref Recapture, false);
        }

		/// <summary>
		/// For each automobile copy whose allocation link in ABusiness has a positive column 0, it
		/// builds or refreshes a linked row in QCAutoGroup from the copy and link values. Otherwise
		/// it removes that copy's link into QCAutoGroup. Afterwards every row's column 20 holds the
		/// group total of column 21.
		/// </summary>
		public static void CalcTP1Business_CalcBusinessAuto(
			T12012Client Client,
			TSingleGroup ABusiness,
            TExpandingGroup QCAutoGroup,
			bool FarmingOrFishing
		) {
			TSingleGroup Copy;
			TExpandingGroup Template;
			TSingleGroup Link;


			for(int ii = 0; ii < Client.AutoBusiness.CopyCount; ii++) {

				Copy = Client.AutoBusiness[ii];				
				Template = Client.AutoAllocationBusiness[ii];
				Link = ABusiness.FindLinkSingle(Template);
				if ((Link != null && Link[0] > 0)) {
					//Set Value of Copy Group
					TSingleGroup auto = T1TaxUtil.CreateLink(Copy, QCAutoGroup);
					
					auto.B[0] = (byte) Link.B[0];
					auto[2] = Link[1];
					auto[3] = Copy[1];

					// Columns 4 and 16 both get the ratio of column 2 to column 3 as a percentage.
					// Example: 8000 of 10000 gives 80.
					StructUtil.Assign2Values(auto, 4, auto, 16, (decimal)(MathUtil.ESafeDivide(auto[2], auto[3]) * 100));
					
					auto[5] = Copy[72];
					auto[6] = Copy[73];
					auto[7] = Copy[74];
					auto[8] = MathUtil.CDollar(auto[6] * auto[7]);
					// Column 9 is the lesser of column 5 and the product of columns 6 and 7.
					// Example: 3000 against 12 × 200 = 2400 gives 2400.
					auto[9] = MathUtil.CFindMin(auto[5], auto[8]);

					StructUtil.Assign2Values(auto, 11, auto, 13, auto.Sum( 9,  10));

					auto[19] = Copy[25];

					auto[12] = Copy.NCSum(new int[]{13,17});

					auto[22] = Copy[5];

					auto[23] = Copy.NCSum(new int[]{21,29,33});
					auto[14] = auto.NCSum(new int[]{22,23});
					auto[15] = auto.NCSum(new int[]{12,13,14,19});

					// Column 17 applies the percentage in column 16 to the column 15 total. Column
					// 18 applies the link's column 0 percentage to the sum of copy columns 45 and
					// 49. Column 21 adds the two.
					auto[17] = MathUtil.CDollar(MathUtil.CMulDiv(auto[15], auto[16], 100));
					auto[18] = MathUtil.CDollar(MathUtil.CMulDiv(Copy.NCSum(new int[]{45,49}), Link[0], 100));

					auto[21] = auto.Sum(17, 18);
				} else {
					TSingleGroup Temp = Copy.FindLinkSingle(QCAutoGroup);
					if (Temp != null) {
						Temp.RemoveLink(Copy);
					}
				}
				
				TMultiExpanding[] ArrTTE = new TMultiExpanding[]{};
				TMultiForm[] ArrTTM = new TMultiForm[]{Client.AutoBusiness};
				// Pruning runs inside the loop, so it happens once for each copy.
				T1TaxUtil.RemoveUnlinkedMultiForms(ArrTTE, ArrTTM, QCAutoGroup);
				
			}
			// Each row ends up with the same grand total in column 20, so rows added above are
			// included.
			for (int jj = QCAutoGroup.GroupCount - 1; jj >= 0; jj += -1) {		
				QCAutoGroup[jj][20] = QCAutoGroup.SumSlips(21);
			}
			

		}

		public static void CalcTP1Business_CalcBusinessAuto(
			T12012Client Client,
			TSingleGroup ABusiness,
			TExpandingGroup QCAutoGroup
		) {
			CalcTP1Business_CalcBusinessAuto(Client, ABusiness, QCAutoGroup, false);
		}

		/// <summary>
		/// Copies qualifying source rows into DestGroup through created links. A row qualifies when
		/// column 20, 21 or 33 is non-zero and column 20 is not 90. Rows that do not qualify have
		/// their DestGroup links removed. A MaximumLines of 0 means every row. Any other value is
		/// the last index processed, capped at the last row, so MaximumLines = 5 handles rows 0 to
		/// 5.
		/// </summary>
		public static void CalcTP1Business_AddCCAToTable(
			TExpandingGroup DestGroup,
			TExpandingGroup SourceGroup,
			bool PUP, int MaximumLines
		) {
			int MyCount;
            int To;
			TSingleGroup temp;
			TSingleGroup ccaCopy;
            if (MaximumLines == 0)
            {
                To = SourceGroup.GroupCount - 1;
            }
            else
            {
                To = MathUtil.IFindMin(MaximumLines, SourceGroup.GroupCount - 1);
            }

            for (MyCount = 0; MyCount <= To; MyCount++)
            {
                temp = SourceGroup[MyCount];
				if (
					(
						temp[20] != 0 ||
						temp[21] != 0 ||
						temp[33] != 0
					) &&
					temp[20] != 90
				) {
					ccaCopy = T1TaxUtil.CreateLink(temp, DestGroup);
					ccaCopy[0] = temp[20];
					// Convert.ToInt64 rounds to the nearest whole number, so a column 0 value of
					// 1.4 stores 1 in column 11 and 1.6 stores 2. Values outside that open range
					// are copied as they are.
					if (ccaCopy[0] > 1 && ccaCopy[0] < 2)
					{
						//for books
						ccaCopy[11] = Convert.ToInt64(ccaCopy[0]);
					}
					else
					{
						ccaCopy[11] = ccaCopy[0];
					}
					// Column 2 is source column 21 net of column 27.
					ccaCopy[2] = temp[21] - temp[27];
					ccaCopy[3] = temp[24];
					ccaCopy[4] = temp[28];
					ccaCopy[5] = temp[29];
					ccaCopy[6] = temp[30];
					ccaCopy[7] = temp[31];
					ccaCopy[8] = temp[32];
					// With the PUP flag, source column 46 is added into column 9 on top of the 33
					// − 35 + 36 result.
					if (PUP) 
					{
						ccaCopy[9] = temp[33] - temp[35] + temp[36] + temp[46];
					} 
					else 
					{
						ccaCopy[9] = temp[33] - temp[35] + temp[36];
					}
					ccaCopy[10] = temp[37];
					ccaCopy.B[0] = (byte) temp.B[6];
                }
                else
                {
                    TSingleGroup _tg = temp.FindLinkSingle(DestGroup as TExpandingGroup);
                    if (_tg != null) _tg.RemoveAllLinks();
                }
			}
		}
		
		public static void CalcTP1Business_AddCCAToTable(
			TExpandingGroup DestGroup,
			TExpandingGroup SourceGroup,
			bool PUP   // split personal use
		) {
			CalcTP1Business_AddCCAToTable(DestGroup, SourceGroup, PUP, 0);
		}

		/// <summary>
		/// Links each non-empty lease row into DestGroup with column 0 set to 13, and each
		/// non-empty franchise row with column 0 set to 14. Each maps its own source columns. Rows
		/// with all three tested columns zero have their DestGroup links removed. When a row's byte
		/// 0 is 1, the positive part of its last amount is added to TLoss. Example: 700 adds 700
		/// and −500 adds nothing.
		/// </summary>
		public static decimal CalcTP1Business_AddCCSToTable(
			TExpandingGroup DestGroup,
			TExpandingGroup LeaseGroup,
			TExpandingGroup FranchiseGroup,
			ref decimal TLoss
		) {
			int MyCount;
			TSingleGroup temp;
			TSingleGroup ccsCopy;
			decimal TPersonalUse = 0;
			for (
				MyCount = 0 ;
				MyCount < LeaseGroup.GroupCount ;
				MyCount++
			) {
				temp = LeaseGroup[MyCount] ;
				if (
					temp[0] != 0
					||
					temp[6] != 0
					||
					temp[11] != 0
				) {
					if (temp.B[0] == 1) {
						TLoss += MathUtil.CFindPos(temp[11]);					
					}
					ccsCopy = T1TaxUtil.CreateLink(temp, DestGroup);
					ccsCopy.B[0] = (byte) temp.B[0];
					ccsCopy[0] = 13;
					ccsCopy[2] = temp[6];
					ccsCopy[3] = temp[7];
					ccsCopy[4] = temp[8];
					ccsCopy[5] = temp[10];
					ccsCopy[9] = temp[11];
					ccsCopy[10] = temp[12];
				} else {
					TSingleGroup _tg = temp.FindLinkSingle(DestGroup as TExpandingGroup);
					if (_tg != null) _tg.RemoveAllLinks();
				}
			}
			for (
				MyCount = 0 ;
				MyCount < FranchiseGroup.GroupCount ;
				MyCount++
			) {
				temp = FranchiseGroup[MyCount] ;
				if (
					temp[0] != 0
					||
					temp[3] != 0
					||
					temp[8] != 0
				) {
					if (temp.B[0] == 1) {
						TLoss += MathUtil.CFindPos(temp[8]);
					}
					ccsCopy = T1TaxUtil.CreateLink(temp, DestGroup);
					ccsCopy.B[0] = (byte) temp.B[0];
					ccsCopy[0] = 14;
					ccsCopy[2] = temp[3];
					ccsCopy[3] = temp[4];
					ccsCopy[4] = temp[5];
					ccsCopy[5] = temp[7];
					ccsCopy[9] = temp[8];
					ccsCopy[10] = temp[9];
				} else {
					TSingleGroup _tg = temp.FindLinkSingle(DestGroup as TExpandingGroup);
					if (_tg != null) _tg.RemoveAllLinks();
				}
			}
			return TPersonalUse;
		}
		
		/// <summary>
		/// Fills the personal CEC block from the CEC and T1 CEC rows, scaled by Ownership as a
		/// percentage. It sets CECRecapture only when Ownership is above zero; otherwise the
		/// caller's value is left as it was. With FarmingOrFishing it also sets CEC column 33.
		/// </summary>
		public static void CalcTP1Business_CalcCEC_PersonalCEC(
			TSingleGroup CECClient,
			TSingleGroup CEC,
			TSingleGroup T1CECClient,
			TSingleGroup T1CEC,
			decimal Ownership,
			decimal YearEnd,
			ref decimal CECRecapture,
			bool FarmingOrFishing
		) {
			// Column 6 is what remains of the negated CEC column 6 after columns 2 and 3 and half
			// of column 2 again. Example: 10000, 2000 and 1000 give column 4 = 3000, column 5 =
			// 3000 and column 6 = 10000 − 3000 − 1000 = 6000.
			CECClient[1] = MathUtil.CFindPos(-CEC[6]);
			CECClient[2] = T1CEC[11];
			CECClient[3] = T1CEC[20];
			CECClient[4] = CECClient.Sum(2, 3);
			CECClient[5] = MathUtil.CFindMin(CECClient[1], CECClient[4]);
			StructUtil.AssignValues(
				new StructUtil.TValueRef[]{StructUtil.ValueRef(CECClient, 6)},
				MathUtil.CFindPos(CECClient[1] - CECClient[4] - MathUtil.CDollar(CECClient[2] * 0.5m))
			);

			// Full ownership carries column 6 over unchanged. Any other ownership keeps two thirds
			// of it, so 6000 becomes 4000.
			if (Ownership == 100) {
				CECClient[28] = CECClient[6];
			} else {
				CECClient[28] = MathUtil.CDollar(CECClient[6] * 2 / 3);
			}

            // The first test is inclusive and the second is strict, so a year end falling exactly
            // on the Feb 27 constant takes the last rate.
            if (YearEnd >= Engine.Misc.DateConst.Oct18of2000)
            {
                CECClient[9] = TaxConstants.TP1CECRateAfterOct18of2000;
            }
            else if (YearEnd > Engine.Misc.DateConst.Feb27of2000)
            {
                CECClient[9] = TaxConstants.TP1CECRateBetweenFeb27of2000AndAfterOct18of2000;
            }
            else
            {
                CECClient[9] = TaxConstants.TP1CECRateBeforeFeb27of2000;
            }

            if (Ownership < 100)
            {
                CECClient.R[29] = TaxConstants.CECIncomeinclusionRate;
            }
            else
            {
				CECClient.R[29] = 100;
			}
			CECClient.R[21] = T1CECClient.R[7];
			CECClient.R[22] = MathUtil.CDollar(CECClient.R[21] * CECClient.R[29] / 100);
			CECClient.R[23] = MathUtil.CDollar(CECClient.R[28] * Ownership / 100);
			// R[24] is the lesser of the inclusion-rate share of R[21] and the ownership share of
			// R[28]. It goes to R[30] at full ownership and to R[27] at partial ownership above
			// zero. At zero ownership both are 0.
			CECClient.R[24] = MathUtil.CFindMin(CECClient.R[22], CECClient.R[23]);
			if (Ownership == 100) {
				CECClient.R[30] = CECClient.R[24];
				CECClient.R[27] = 0;
			} else {
				CECClient.R[30] = 0;
				if (Ownership > 0) {
					CECClient.R[27] = CECClient.R[24];
				} else {
					CECClient.R[27] = 0;
				}
			}
			
			CECClient.R[31] = MathUtil.CFindPos(CECClient.R[6] - CECClient.R[30]);
			CECClient[10] = MathUtil.CDollar(CECClient[31] * CECClient[9] / 100);
			CECClient[11] = CECClient.NCSum(new int[]{5,10});
			// R[25] converts R[24] back through the inclusion rate, capped at R[21]. R[26] is the
			// rest of R[21]. Example: R[24] = 500 at rate 50 gives 1000, capped at R[21].
			CECClient.R[25] = MathUtil.CFindMin(CECClient.R[21], MathUtil.CDollar(MathUtil.CSafeDivide(CECClient.R[24], CECClient.R[29]) * 100));
			CECClient.R[26] = MathUtil.CFindPos(CECClient.R[21] - CECClient.R[25]);

			if (Ownership > 0) {
				CECRecapture = CECClient[11];
			}
			
			CEC[32] = T1CEC[32];
			// Column 33 gets the ownership share of column 10 less R[27], floored at zero, but
			// only when CEC column 32, copied from the T1 row, is 1.
			if (FarmingOrFishing) {
				if (CEC[32] == 1) {
					CEC[33] = MathUtil.CFindPos(MathUtil.CDollar( MathUtil.CMulDiv(CECClient[10], Ownership, 100)) - CECClient[27]);
				} else {
					CEC[33] = 0;
				}
			}
		}
	}
}
