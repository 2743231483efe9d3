/*
 * Supplies the drop-down choice lists for fields of the T1 return. Each class returns true from
 * HasStringList and, in GetStringList, rebuilds the inherited FLineList on every call and returns
 * it. Some lists are fixed, such as parent relation, coded lines and schedule lines passed to
 * CommonAttachments.BuildLineList. Others are derived from the client's current data: the
 * dependants table, carryforward years, adoption slips, CCA copies, business form copies and line
 * information. Most of them cast the client to T12011Client. Several lists leave out values
 * already used on other slips or copies, but still offer the value held by the slip or copy being
 * edited (AFieldCode.SlipNo or CopyNo).
 */
using Intuit.Tax.Canada;
using Intuit.Tax.Canada.T1;
using ProFileTL.Collection;
using ProFileTL.Field;
using ProFileTL.FormSet;
using Intuit.Tax.ProfileSupport.Util;

using PLUGINS = Intuit.Tax.Engine.Field.FieldPlugIn;
using GPBASE  = ProFileTL.Client.IGPClient;
using G       = ProFileTL.Client.IGPClient;
using STRINGS = ProFileTL.Collection.ISparseStrings;

namespace Intuit.Tax.Canada.T12011.Client
{
	// Dependants can be claimed for Adoption Epenses only if they didn't claim for the current year
	public class T1AdoptionExpenses : PLUGINS {
		public override bool HasStringList(GPBASE AGPClient, IFieldCode AFieldCode) { return true; }
		/// <summary>
		/// Builds each dependant's first and last name, joined by a space and trimmed, and skips
		/// rows where both are blank. A name is offered only when its B[1] code is in the set
		/// tested below and no other adoption slip already holds that exact name. The comparison
		/// uses string.Compare, which is case-sensitive.
		/// </summary>
		public override IStringList GetStringList(GPBASE AGPClient, IFieldCode AFieldCode, ushort ALanguageID) {
			FLineList = new Engine.Misc.TLineList();
			T12011Client TaxClient = (T12011Client) AGPClient;
			for (int i = 0; i < TaxClient.T1DependantTable.GroupCount; i++) {
				string sDependantName = (TaxClient.T1DependantTable[i].S[1]+" "+TaxClient.T1DependantTable[i].S[2]).Trim();
				if(sDependantName.Length>0) {
					if(TaxClient.T1DependantTable[i].B[1]==1
						||TaxClient.T1DependantTable[i].B[1]==2
						||TaxClient.T1DependantTable[i].B[1]==5
						||TaxClient.T1DependantTable[i].B[1]==6
						||TaxClient.T1DependantTable[i].B[1]==7
						||TaxClient.T1DependantTable[i].B[1]==10
						||TaxClient.T1DependantTable[i].B[1]==11) {
						// j is declared outside the loop so it can be tested afterwards: break
						// leaves it below GroupCount when a match is found. Skipping j == SlipNo
						// keeps this slip's own choice in its list. For example, with dependants
						// "Ann Lee" and "Bob Lee" and slip 0 holding "Ann Lee", editing slip 1
						// offers only "Bob Lee", while editing slip 0 offers both.
						int j = 0;
						for (; j < TaxClient.T1OtherCreditsAdoptionExpenses.GroupCount; j++) {
							if(j!=AFieldCode.SlipNo && string.Compare(sDependantName, TaxClient.T1OtherCreditsAdoptionExpenses[j].S[0])==0) {
								break;
							}
						}
						if (j>=TaxClient.T1OtherCreditsAdoptionExpenses.GroupCount) {
							FLineList.Add(sDependantName);
						}
					}
				}
			}
			return FLineList; }
	}

	public class TT657Years : PLUGINS {
		public override bool HasStringList(GPBASE AGPClient, IFieldCode AFieldCode) { return true; }
		/// <summary>
		/// Offers years from 1985 up to, but not including, TaxConstants.TaxYear. If TaxYear were
		/// 2011, that is 1985 through 2010, 26 entries.
		/// </summary>
		public override IStringList GetStringList(GPBASE AGPClient, IFieldCode AFieldCode, ushort ALanguageID) {
			FLineList = new Engine.Misc.TLineList();
			T12011Client TaxClient = (T12011Client) AGPClient;
			int nFirstYear = 1985;
			// With no carryforward rows, no year is taken yet, so every year is offered.
			if(TaxClient.T657CFWDTable.IsEmpty ()) {
				for (int i = nFirstYear; i < T12011Client.TaxConstants.TaxYear ; i++) {
					FLineList.Add(i.ToString());
				}
			} else {
				// bEmpty stays true when no row's S[0] equals the year as text. A year held by
				// some row is still offered when it is the one stored on the current slip's row.
				// For example, with row 0 = "1990" and row 1 = "1995", editing slip 1 drops 1990
				// but keeps 1995.
				for (int i = nFirstYear; i < T12011Client.TaxConstants.TaxYear ; i++) {
					bool bEmpty = true;
					for (int j = 0; j < TaxClient.T657CFWDTable.GroupCount; j++) {
						if (string.Compare(i.ToString(),TaxClient.T657CFWDTable[j].S[0])==0) {
							bEmpty = false;
						}
					}
					if(bEmpty ||  !bEmpty && string.Compare(TaxClient.T657CFWDTable[(int)AFieldCode.SlipNo].S[0],i.ToString())==0) {
						FLineList.Add(i.ToString());
					}
				}
			}
			return FLineList;
		}
	}

	public class T1DependantName : PLUGINS {
		public override bool HasStringList(GPBASE AGPClient, IFieldCode AFieldCode) { return true; }
		/// <summary>
		/// Lists only S[1] of each dependant row, untrimmed and without the second name field,
		/// skipping rows where it is empty. Duplicate names are kept.
		/// </summary>
		public override IStringList GetStringList(GPBASE AGPClient, IFieldCode AFieldCode, ushort ALanguageID) {
			FLineList = new Engine.Misc.TLineList();
			T12011Client TaxClient = (T12011Client) AGPClient;
			for (int i = 0; i < TaxClient.T1DependantTable.GroupCount; i++) {
				string sDependantName = TaxClient.T1DependantTable[i].S[1];
				if(sDependantName.Length>0) {
					FLineList.Add(sDependantName);
				}
			}
			return FLineList; }
	}

	/// <summary>
	/// TTP1SParentRelation class that defines the list to be shown on the Parental Relationship field
	/// </summary>
	public class TTP1SParentRelation : PLUGINS {
		/// <summary>
		/// The two entries come from the English string set, and ALanguageID is not consulted.
		/// </summary>
		public override IStringList GetStringList(GPBASE AGPClient, IFieldCode AFieldCode, ushort ALanguageID) { 
			STRINGS LStrings = AGPClient.GPFormSet.GetLanguageSet (LanguageType.English).Strings;
			FLineList = new Engine.Misc.TLineList();
			FLineList.Add(LStrings[T12011Main.mstFather]);
			FLineList.Add(LStrings[T12011Main.mstMother]);
			return FLineList; }
		public override bool HasStringList(GPBASE AGPClient, IFieldCode AFieldCode) { return true; }
	}

	/// <summary>
	/// TS2IncomeList class that defines the line list for S2 Income  
	/// </summary>
	public class TS2IncomeList : PLUGINS {
		public override IStringList GetStringList(GPBASE AGPClient, IFieldCode AFieldCode, ushort ALanguageID) { 
			// The array holds the FixedLines constants of the lines this list shows. BuildLineList
			// turns them into entries using the form set. Adding a line to the list means adding
			// its constant here.
			FLineList = CommonAttachments.BuildLineList( AGPClient.GPFormSet,
														new int[] {FixedLines.msl101, FixedLines.msl104, FixedLines.msl119, FixedLines.msl120, FixedLines.msl121, FixedLines.msl122,
															FixedLines.msl125, FixedLines.msl126, FixedLines.msl127, FixedLines.msl128, FixedLines.msl129, FixedLines.msl130, FixedLines.msl135,
															FixedLines.msl137, FixedLines.msl139, FixedLines.msl141, FixedLines.msl143
																																			 } );
			return FLineList; }
		public override bool HasStringList(GPBASE AGPClient, IFieldCode AFieldCode) { return true; }
	}

	/// <summary>
	/// TS2Deductions1List class that defines the line list for S2 Deudctions 1  
	/// </summary>
	public class TS2Deductions1List : PLUGINS {
		public override IStringList GetStringList(GPBASE AGPClient, IFieldCode AFieldCode, ushort ALanguageID) { 
			// Same pattern as the income list, with the constants for the first deductions list.
			FLineList = CommonAttachments.BuildLineList( AGPClient.GPFormSet,	new int[] {FixedLines.msl207, FixedLines.msl208, FixedLines.msl209, FixedLines.msl212, FixedLines.msl215,
															FixedLines.msl217, FixedLines.msl219, FixedLines.msl220, FixedLines.msl221, FixedLines.msl222, FixedLines.msl223,
															FixedLines.msl224, FixedLines.msl229, FixedLines.msl231
																																			 } );
			return FLineList; }
		public override bool HasStringList(GPBASE AGPClient, IFieldCode AFieldCode) { return true; }
	}

	/// <summary>
	/// TS2Deductions2List class that defines the line list for S2 Deudctions 2  
	/// </summary>
	public class TS2Deductions2List : PLUGINS {
		public override IStringList GetStringList(GPBASE AGPClient, IFieldCode AFieldCode, ushort ALanguageID) { 
			// Same pattern, with the constants for the second deductions list.
			FLineList = CommonAttachments.BuildLineList( AGPClient.GPFormSet, 
															new int[] {FixedLines.msl244, FixedLines.msl248, FixedLines.msl249, FixedLines.msl251, FixedLines.msl252,
																		FixedLines.msl253, FixedLines.msl254, FixedLines.msl255, FixedLines.msl256
																																			 } );
				return FLineList; }
		public override bool HasStringList(GPBASE AGPClient, IFieldCode AFieldCode) { return true; }
	}

	public class T1AdjLineList : PLUGINS {
		/// <summary>
		/// Walks every item in the form set's line information. It keeps items that are numeric,
		/// not subtotals, share at least one bit with the client's province mask, carry the Author
		/// or Detail flag, and are accepted by T12011Attachments.DoesT1ADJSupportLine.
		/// </summary>
		public override IStringList GetStringList(GPBASE AGPClient, IFieldCode AFieldCode, ushort ALanguageID) { 
			T12011Client TaxClient = (T12011Client) AGPClient;
			FLineList = new Engine.Misc.TLineList();
			ProFileTL.Language.ILineInformationList LineInfoList = TaxClient.GPFormSet.LineInformationList;
			uint nProvinceMask = TaxClient.GetProvinceMask();
			FLineList.LanguageID = ALanguageID;
			for (int i=0; i<LineInfoList.Count; i++) {
				IFieldDictionaryItem FDItem = LineInfoList[i];
				if(FDItem.FieldCode.FDType != FieldData.Numeric)	continue;	// Alphas don't support MTDText and can't validate with MTDLines
				if(FDItem.ArgType == ProFileTL.Evaluator.ArgumentType.Subtotal)	continue;
				// Bitwise AND of the two masks: an item whose mask has no bit in common with the
				// client's is dropped.
				if((FDItem.ProvinceMask & nProvinceMask)==0) continue;
				if((FDItem.Flags & FieldFlag.Author)!=0 || (FDItem.Flags & FieldFlag.Detail)!=0) {
					if(T12011Attachments.DoesT1ADJSupportLine(TaxClient, FDItem)) {
						int nLine = System.Convert.ToInt32(FDItem.LineNumber.Line);
						FLineList.AddNumber (string.Format ("{0:000}:{1}", nLine, FDItem.Description), nLine);
					}
				}
			}
			return FLineList; }
		public override bool HasStringList(GPBASE AGPClient, IFieldCode AFieldCode) { return true; }
	}

	public class TT777AutoClass : PLUGINS {
		public override IStringList GetStringList (GPBASE AGPClient, IFieldCode AFieldCode, ushort ALanguageID) {
			T12011Client TaxClient = (T12011Client) AGPClient;
			FLineList = new Intuit.Tax.Engine.Misc.TLineList ();
			STRINGS Strings = AGPClient.GPFormSet.GetLanguageSet (LanguageType.English).Strings;
			// Only copies 0 to 3 get choices; for copy 4 and above the empty list created above is
			// returned.
			if (AFieldCode.CopyNo < 4) {
				int nClassCount10 = 0, nClassCount101 = 0;
				// Counts the other copies whose first group's R[0] equals 10 or 10.1. The copy
				// being edited and copies with no groups are not counted.
				for (int i = 0; i < TaxClient.T777AutoCCA.CopyCount; i++) {
					if (TaxClient.T777AutoCCA[i].GroupCount > 0) {
						if (TaxClient.T777AutoCCA[i][0].R[0] == 10M && i != AFieldCode.CopyNo) {
							nClassCount10 += 1;
						} else if (TaxClient.T777AutoCCA[i][0].R[0] == 10.1M && i != AFieldCode.CopyNo) {
							nClassCount101 += 1;
						}
					}
				}

				// The fourth argument is true only when no other copy uses 10. The fifth is true
				// while fewer than three other copies use 10.1. For example, if copies 0, 1 and 2
				// hold 10.1 and copy 3 is edited, the count is 3 and the fifth argument is false.
				FLineList = CommonAttachments.BuildT12011CCAList (new decimal[] { }, ALanguageID, true, nClassCount10 == 0, nClassCount101 < 3);
			}
			return FLineList;
		}
		public override bool HasStringList (GPBASE AGPClient, IFieldCode AFieldCode) { return true; }
	}

	public class TT1CCAClassT2038SList : PLUGINS {
		public override bool HasStringList(GPBASE AGPClient, IFieldCode AFieldCode) { return true; }
		public override IStringList GetStringList(GPBASE AGPClient, IFieldCode AFieldCode, ushort ALanguageID) {
			T12011Client TaxClient = (T12011Client) AGPClient;
			FLineList = new Engine.Misc.TLineList();
			// The list built above is replaced. The third argument is true only when the field
			// belongs to the T2038S table's group, false for any other group.
			if(AFieldCode.GroupID==TaxClient.T2038STable.GroupID) {
				FLineList = CommonAttachments.BuildT12007CCAT2038SList(new decimal[] {}, ALanguageID, true);
			} else {
				FLineList = CommonAttachments.BuildT12007CCAT2038SList(new decimal[] {}, ALanguageID, false);
			}

			return FLineList; }
	}

	public class TBusinessFormList : PLUGINS {
		public override bool HasStringList(GPBASE AGPClient, IFieldCode AFieldCode) { return true; }
		/// <summary>
		/// Adds one entry per copy of four forms, numbered from 1 within each form, in this order:
		/// T1164 copies (labelled T1163-T1273), then T2042, T2121 and T2125. For example, two T2125
		/// copies give "T2125#1" and "T2125#2". Forms with no copies add nothing.
		/// </summary>
		public override IStringList GetStringList(GPBASE AGPClient, IFieldCode AFieldCode, ushort ALanguageID) {
			T12011Client TaxClient = (T12011Client) AGPClient;
			FLineList = new Engine.Misc.TLineList();

			for (int i = 0; i < TaxClient.T1164.CopyCount; i++) {
				FLineList.Add (string.Format ("T1163-T1273#{0}", (i + 1)).Trim());
			}
				
			for (int i = 0; i < TaxClient.T2042.CopyCount; i++) {
				FLineList.Add (string.Format ("T2042#{0}", (i + 1)).Trim());
			}
				
			for (int i = 0; i < TaxClient.T2121.CopyCount; i++) {
				FLineList.Add (string.Format ("T2121#{0}", (i + 1)).Trim());
			}

			for (int i = 0; i < TaxClient.T2125.CopyCount; i++) {
				FLineList.Add (string.Format ("T2125#{0}", (i + 1)).Trim());
			}
			return FLineList;
		}
	}

	public class TMedicalDependants : PLUGINS {
		public override bool HasStringList(GPBASE AGPClient, IFieldCode AFieldCode) { return true; }
		/// <summary>
		/// Adds the name pairs S[3]/S[4] and S[23]/S[24] from T1Info when the first field of the
		/// pair is non-empty. It then adds dependants with B[1] code 1 or 2 for whom
		/// MathUtil.UnderAge, given the end of the tax year, R[1] and 18, returns true.
		/// </summary>
		public override IStringList GetStringList(GPBASE AGPClient, IFieldCode AFieldCode, ushort ALanguageID) {
			FLineList = new Engine.Misc.TLineList();
			T12011Client TaxClient = (T12011Client) AGPClient;	
			if(TaxClient.T1Info.S[3].Length>0) {
				FLineList.Add((TaxClient.T1Info.S[3]+" "+TaxClient.T1Info.S[4]).Trim());
			}
			if(TaxClient.T1Info.S[23].Length>0) {
				FLineList.Add((TaxClient.T1Info.S[23]+" "+TaxClient.T1Info.S[24]).Trim());
			}
			for(int i=0;i<TaxClient.T1DependantTable.GroupCount;i++) { 
				if(TaxClient.T1DependantTable[i].B[1]==1
					||TaxClient.T1DependantTable[i].B[1]==2) {
					if(MathUtil.UnderAge(T12011Client.TaxConstants.EndOfTaxYear, TaxClient.T1DependantTable[i].R[1], 18)) {
						FLineList.Add((TaxClient.T1DependantTable[i].S[1]+" "+TaxClient.T1DependantTable[i].S[2]).Trim());
					}
				}
			}
			return FLineList; }
	}

	public class TBusAutoClass : PLUGINS {
		public override IStringList GetStringList (GPBASE AGPClient, IFieldCode AFieldCode, ushort ALanguageID) {
			T12011Client TaxClient = (T12011Client) AGPClient;
			FLineList = new Intuit.Tax.Engine.Misc.TLineList ();
			STRINGS Strings = AGPClient.GPFormSet.GetLanguageSet (LanguageType.English).Strings;
			int nClassCount10 = 0;
			// Counts the other copies whose first group's R[0] is 10, skipping the copy being
			// edited.
			for (int i = 0; i < TaxClient.AutoBusinessCCA.CopyCount; i++) {
				if (TaxClient.AutoBusinessCCA.CopyNo < 4 && TaxClient.AutoBusinessCCA[i].GroupCount > 0 && TaxClient.AutoBusinessCCA[i][0].R[0] == 10M && i != AFieldCode.CopyNo) 
					nClassCount10 += 1;
			}
			
			// The fourth argument is true only when no other copy uses 10. The fifth is always
			// true here, unlike the three-copy limit in TT777AutoClass.
			FLineList = CommonAttachments.BuildT12011CCAList (new decimal[] { }, ALanguageID, true, (nClassCount10 == 0), true);

			return FLineList;
		}
		public override bool HasStringList (GPBASE AGPClient, IFieldCode AFieldCode) { return true; }
	}

	public class TTP1Line296Code : Engine.Field.FieldPlugIn {
		/// <summary>
		/// Each entry is a two-digit code, a colon, a space and its English text. Codes 10 and 21
		/// are not in the list, and 88 comes last.
		/// </summary>
		public override IStringList GetStringList(G AGPClient, IFieldCode AFieldCode, ushort ALanguageID) {
			FLineList = new Engine.Misc.TLineList ();
			STRINGS Strings = AGPClient.GPFormSet.GetLanguageSet (LanguageType.English).Strings;
			FLineList.Add("01: " + Strings[T12011Main.mstTP1Line296Code1]);
			FLineList.Add("02: " + Strings[T12011Main.mstTP1Line296Code2]);
			FLineList.Add("03: " + Strings[T12011Main.mstTP1Line296Code3]);
			FLineList.Add("04: " + Strings[T12011Main.mstTP1Line296Code4]);
			FLineList.Add("05: " + Strings[T12011Main.mstTP1Line296Code5]);
			FLineList.Add("06: " + Strings[T12011Main.mstTP1Line296Code6]);
			FLineList.Add("07: " + Strings[T12011Main.mstTP1Line296Code7]);
			FLineList.Add("08: " + Strings[T12011Main.mstTP1Line296Code8]);
			FLineList.Add("09: " + Strings[T12011Main.mstTP1Line296Code9]);
			FLineList.Add("11: " + Strings[T12011Main.mstTP1Line296Code11]);
			FLineList.Add("12: " + Strings[T12011Main.mstTP1Line296Code12]);
			FLineList.Add("13: " + Strings[T12011Main.mstTP1Line296Code13]);
			FLineList.Add("14: " + Strings[T12011Main.mstTP1Line296Code14]);
			FLineList.Add("15: " + Strings[T12011Main.mstTP1Line296Code15]);
			FLineList.Add("16: " + Strings[T12011Main.mstTP1Line296Code16]);
			FLineList.Add("17: " + Strings[T12011Main.mstTP1Line296Code17]);
			FLineList.Add("18: " + Strings[T12011Main.mstTP1Line296Code18]);
			FLineList.Add("19: " + Strings[T12011Main.mstTP1Line296Code19]);
			FLineList.Add("20: " + Strings[T12011Main.mstTP1Line296Code20]);
			FLineList.Add("22: " + Strings[T12011Main.mstTP1Line296Code22]);
			FLineList.Add("23: " + Strings[T12011Main.mstTP1Line296Code23]);
			FLineList.Add("24: " + Strings[T12011Main.mstTP1Line296Code24]);
			FLineList.Add("25: " + Strings[T12011Main.mstTP1Line296Code25]);
			FLineList.Add("88: " + Strings[T12011Main.mstTP1Line296Code88]);
			return FLineList; 
		}
		public override bool HasStringList(G AGPClient, IFieldCode AFieldCode) {return true; }
	}
	public class TTP1Line461Code : Engine.Field.FieldPlugIn {
		public override IStringList GetStringList(G AGPClient, IFieldCode AFieldCode, ushort ALanguageID) {
			FLineList = new Engine.Misc.TLineList ();
			STRINGS Strings = AGPClient.GPFormSet.GetLanguageSet (LanguageType.English).Strings;
			FLineList.Add("01: " + Strings[T12011Main.mstTP1Line461Code1]);
			FLineList.Add("02: " + Strings[T12011Main.mstTP1Line461Code2]);
			FLineList.Add("03: " + Strings[T12011Main.mstTP1Line461Code3]);
			FLineList.Add("05: " + Strings[T12011Main.mstTP1Line461Code5]);
			FLineList.Add("06: " + Strings[T12011Main.mstTP1Line461Code6]);
			FLineList.Add("07: " + Strings[T12011Main.mstTP1Line461Code7]);
			FLineList.Add("08: " + Strings[T12011Main.mstTP1Line461Code8]);
			FLineList.Add("09: " + Strings[T12011Main.mstTP1Line461Code9]);
			FLineList.Add("10: " + Strings[T12011Main.mstTP1Line461Code10]);
			FLineList.Add("11: " + Strings[T12011Main.mstTP1Line461Code11]);
			FLineList.Add("12: " + Strings[T12011Main.mstTP1Line461Code12]);
			FLineList.Add("15: " + Strings[T12011Main.mstTP1Line461Code15]);
			FLineList.Add("18: " + Strings[T12011Main.mstTP1Line461Code18]);
			FLineList.Add("19: " + Strings[T12011Main.mstTP1Line461Code19]);
			FLineList.Add("20: " + Strings[T12011Main.mstTP1Line461Code20]);
			FLineList.Add("21: " + Strings[T12011Main.mstTP1Line461Code21]);
			FLineList.Add("23: " + Strings[T12011Main.mstTP1Line461Code23]);
			FLineList.Add("99: " + Strings[T12011Main.mstTP1Line461Code99]);
			return FLineList; 
		}
		public override bool HasStringList(G AGPClient, IFieldCode AFieldCode) {return true; }
	}

}
