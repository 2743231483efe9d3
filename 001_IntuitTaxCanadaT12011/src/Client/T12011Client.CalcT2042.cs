/*
 * Computes one copy of the T2042 business statement for a return and, when a spouse return is
 * present, keeps the matching spouse copy in step. CalcBusiness_CalcT2042 first picks which of the
 * two returns drives the calculation and gathers that copy's groups. It then sets the fiscal
 * period, runs the capital cost, eligible capital and auto helpers, and builds the income, expense
 * and net figures in order. Next it derives a designated rate from the period length and calls
 * MandatoryInventoryAdjustment, which writes an inventory adjustment back into the business group
 * before the adjusted total is split among the owners. Most writes go through paired StructUtil
 * calls that take both the client and spouse groups.
 */
using System;
using System.Xml.Serialization;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Field;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T1.Util;
using FieldFlags = ProFileTL.Field.FieldFlags;

namespace Intuit.Tax.Canada.T12011.Client {
	public partial class T12011Client : T1Client, ProFileTL.Client.IGPClient, ProFileTL.Client.IGPClientTaxConstants, ProFileTL.Client.IGPClient4, ProFileTL.Client.IGPClient2, ProFileTL.Client.IClientT1013Batch, ProFileTL.Client.IGPClientTP1XMLBuilder
	{
	/// <summary>
	/// Fills the inventory group row by row and limits the adjustment carried into the business
	/// group. ChangedInv is the source that every calculation reads. UnChangedInv is null when
	/// there is no spouse return; the Share calls check for that, and the paired writes are given
	/// the null group directly. Rows are six fields wide, and DesignatedRate is the percentage the
	/// caller derives from the length of the fiscal period.
	/// </summary>
	public static void MandatoryInventoryAdjustment( TSingleGroup ChangedInv, TSingleGroup UnChangedInv, TSingleGroup ChangedBus, TSingleGroup UnChangedBus, decimal DesignatedRate, bool AClientOwns, bool ASpouseOwns) {
		LogProcedure("subprocedure MandatoryInventoryAdjustment");
		int I;
		// Shares the first field of each six-field row (39, 45, ..., 159) with the spouse copy, so
		// both returns start from the same entries.
		if (UnChangedInv != null) {
			I = 39;
			while (I <= 162) {
				StructUtil.Share2Values((ProFileTL.Group.ISingleGroup)(ChangedInv), I, (ProFileTL.Group.ISingleGroup)(UnChangedInv), I);
				I += 6;
			}
		}
		if (UnChangedInv != null) {
			// Shares the second and third fields of the rows starting at 40 through 148; the pair
			// at 160 and 161 is shared separately after the loop.
			I = 40;
			while (I <= 148) {
				StructUtil.Share2Values((ProFileTL.Group.ISingleGroup)(ChangedInv), I, (ProFileTL.Group.ISingleGroup)(UnChangedInv), I);
				StructUtil.Share2Values((ProFileTL.Group.ISingleGroup)(ChangedInv), I + 1, (ProFileTL.Group.ISingleGroup)(UnChangedInv), I + 1);
				I += 6;
			}
			StructUtil.Share2Values((ProFileTL.Group.ISingleGroup)(ChangedInv), 160, (ProFileTL.Group.ISingleGroup)(UnChangedInv), 160);
			StructUtil.Share2Values((ProFileTL.Group.ISingleGroup)(ChangedInv), 161, (ProFileTL.Group.ISingleGroup)(UnChangedInv), 161);
		}
		I = 42;
		while (I <= 165) {
			StructUtil.Spouse2Values( ChangedInv, UnChangedInv, I, DesignatedRate);
			// The row whose result lands in field 157 uses only its first field (153) as the base,
			// instead of the sum of the two fields before the rate.
			if (I + 1 == 157) {
				StructUtil.Spouse2Values( ChangedInv, UnChangedInv, I + 1, ( MathUtil.CDollar( ChangedInv[I - 3] * ChangedInv[I] / (100m) )));
			} else {
				StructUtil.Spouse2Values( ChangedInv, UnChangedInv, I + 1, ( MathUtil.CDollar( ChangedInv.Sum(I - 2, I - 1 ) * ChangedInv[I] / (100m) ) ) );
			}
			StructUtil.Spouse2Values( ChangedInv, UnChangedInv, I + 2, ( MathUtil.CFindMin( ChangedInv[I - 3] , ChangedInv[I + 1] ) ) );
			// Raises the invalid-inventory audit on each return whose owner holds a share, when
			// field I+2 lies above the row's first field or below the computed amount.
			if ( ( ChangedInv[I + 2] ) > ( ChangedInv[I - 3] ) || ( ChangedInv[I + 2] ) < ( ChangedInv[I + 1] ) ) {
				if (AClientOwns) ChangedInv.Client.AddAudit2(T12011Main.adInvalidT2042Inventory, ChangedInv, ProFileTL.OFDType.Field, I + 2);
				if (ASpouseOwns) UnChangedInv.Client.AddAudit2(T12011Main.adInvalidT2042Inventory, UnChangedInv, ProFileTL.OFDType.Field, I + 2);
			}
			I += 6;
		}
		StructUtil.Spouse2Values( ChangedInv, UnChangedInv, 0, ( ChangedInv.NCSum( 134 , 140 , 146 , 152 , 158 , 164 ) ) );
		if (UnChangedInv != null) StructUtil.Share2Values((ProFileTL.Group.ISingleGroup)(ChangedInv), 1, (ProFileTL.Group.ISingleGroup)(UnChangedInv), 1);
		// Field 2 adds that total to the shared field 1.
		StructUtil.Spouse2Values( ChangedInv, UnChangedInv, 2, ( ChangedInv.Sum( 0 , 1 ) ) );
		// Field 3 is the business loss as a positive amount: the negated net figure (76 on T2042,
		// 97 otherwise), floored at zero.
		if (ChangedBus.Name == "T2042") {
			StructUtil.Spouse2Values( ChangedInv, UnChangedInv, 3, ( MathUtil.CFindPos( -ChangedBus[76] )) );
		} else {
			StructUtil.Spouse2Values( ChangedInv, UnChangedInv, 3, ( MathUtil.CFindPos( -ChangedBus[97] )) );
		}
		// The mandatory adjustment in field 4 is the lesser of the inventory total and that loss;
		// for example, 5,000 and 3,000 give 3,000. It is written to field 78 or 103 of the
		// business group.
		StructUtil.Spouse2Values( ChangedInv, UnChangedInv, 4, ( MathUtil.CFindMin( ChangedInv[2] , ChangedInv[3] ) ) );
		if (ChangedBus.Name == "T2042") {
			StructUtil.Spouse2Values( ChangedBus, UnChangedBus, 78, ( ChangedInv[4] ) );
		} else {
			StructUtil.Spouse2Values( ChangedBus, UnChangedBus, 103, ( ChangedInv[4] ) );
		}
		if (UnChangedInv != null) StructUtil.Share2Values((ProFileTL.Group.ISingleGroup)(ChangedInv), 10, (ProFileTL.Group.ISingleGroup)(UnChangedInv), 10);
		// Field 11 repeats the mandatory amount, and field 12 is the room left under the shared
		// field 10, floored at zero; for example, 4,000 less 3,000 leaves 1,000.
		StructUtil.Spouse2Values( ChangedInv, UnChangedInv, 11, ( ChangedInv[4] ) );
		StructUtil.Spouse2Values( ChangedInv, UnChangedInv, 12, ( MathUtil.CFindPos( ChangedInv[10] - ChangedInv[11] )) );
		// Field 13 is linked to the business group's optional adjustment field (77 on T2042, 102
		// otherwise). The link covers both returns when a spouse exists, and otherwise only the
		// client's two groups.
		if (UnChangedInv != null) {
			if (ChangedBus.Name == "T2042") {
				StructUtil.ShareValues( 
					StructUtil.ValueRef( ChangedInv, 13),
					StructUtil.ValueRef( UnChangedInv, 13),
					StructUtil.ValueRef( ChangedBus, 77),
					StructUtil.ValueRef( UnChangedBus, 77));
			} else {
				StructUtil.ShareValues( 
					StructUtil.ValueRef( ChangedInv, 13),
					StructUtil.ValueRef( UnChangedInv, 13),
					StructUtil.ValueRef( ChangedBus, 102),
					StructUtil.ValueRef( UnChangedBus, 102));
			}
		} else {
			if (ChangedBus.Name == "T2042") {
				StructUtil.Share2Values( ChangedInv, 13, ChangedBus, 77 );
			} else {
				StructUtil.Share2Values( ChangedInv, 13, ChangedBus, 102 );
			}
		}
		// An optional adjustment above the room in field 12 raises an audit on field 13 for each
		// return present.
		if ( ( ChangedInv[13] ) > ( ChangedInv[12] ) ) {
			ChangedInv.Client.AddAudit2(T12011Main.adInvalidOptionalInventoryAdjustment, ChangedInv, ProFileTL.OFDType.Field, 13);
			if (UnChangedInv != null) UnChangedInv.Client.AddAudit2(T12011Main.adInvalidOptionalInventoryAdjustment, UnChangedInv, ProFileTL.OFDType.Field, 13);
		}
	}

	/// <summary>
	/// Calculates copy ACopyNo of the T2042 for the client and the optional spouse return. The
	/// steps run in a fixed order because later fields read earlier ones: period and proportion,
	/// capital cost and eligible capital, gross income (43), expenses and net (76), the inventory
	/// step, adjusted net (79), owner allocation, then the personal part for each return. Recurse
	/// is only passed on to CalcBusiness_CalcCCA.
	/// </summary>
	public static void CalcBusiness_CalcT2042( T12011Client T1Client, T12011Client T1Spouse, int ACopyNo, bool Recurse) {
		T12011Client Client;
		T12011Client Spouse;
		TSingleGroup SmallBus;
		TSingleGroup BigBus;
		TSingleGroup OwnersClient;
		TExpandingGroup OwnersSmall;
		TExpandingGroup OwnersBig;
		TSingleGroup OwnersSpouse;
		TSingleGroup INVClient;
		TSingleGroup INVBig;
		TSingleGroup LinkBus;
		TExpandingGroup ClassList;
		TExpandingGroup AssetList;
		TSingleGroup LinkBusSpouse;
		TExpandingGroup ClassListSpouse;
		TExpandingGroup AssetListSpouse;
		TSingleGroup T5013Link;
		double ProportionOfYearInBusiness;
		decimal Opening;
		decimal CCAotherAdditions;
		decimal CCAotherDispositions;
		decimal PersonalPortion;
		decimal CECClient;
		decimal PAC;
		decimal OtherPAC;
		bool PersonalPortionFlag;
		decimal Result;
		decimal T5013Share;
		decimal T5013Amount;
		int FieldOffset;
		int ldRevenueOffset;
		int I;
		// These accumulators are passed by ref, so they must be definitely assigned. They also
		// keep zero when the branch that would fill them is skipped.
		Result = 0m;
		Result = (decimal)0;
		CCAotherAdditions = (decimal)0;
		CCAotherDispositions = (decimal)0;
		CECClient = (decimal)0;
		T5013Share = (decimal)0;
		T5013Amount = (decimal)0;
		// The spouse return drives the calculation, with the roles swapped, when its copy reports
		// a different designated taxable combination or links to a T5013 row. Client and Spouse
		// are used from here on, while T1Client and T1Spouse keep the caller's order.
		if (T1Spouse != null) {
			if ( ( ( ( T1Spouse.T2042.CombinationChanges(ACopyNo) & (CombinationResult.DifferentDesignatedTaxable )) != 0)) || (T1Spouse.T2042[ACopyNo].FindLinkSingle( T1Spouse.T5013Table ) != null ) ) {
				Client = T1Spouse;
				Spouse = T1Client;
			} else {
				Client = T1Client;
				Spouse = T1Spouse;
			}
		} else {
			Client = T1Client;
			Spouse = T1Spouse;
		}
		SmallBus = Client.T2042[ACopyNo];
		OwnersClient = Client.T2042Client[ACopyNo];
		OwnersSmall = Client.T2042Owners[ACopyNo];
		INVClient = Client.T2042INV[ACopyNo];
		// When byte 1 is 3, the copy's link to another T2042 copy supplies the class and asset
		// lists for the CCA step; otherwise those lists stay null.
		if ( ( ( SmallBus.B[1] ) == 3 )   ) {
			LinkBus = SmallBus.FindLinkSingle( Client.T2042 );
			if (LinkBus != null) {
				ClassList = Client.T2042CCAClass[(int)LinkBus.CopyNo];
				AssetList = Client.T2042CCAAsset[(int)LinkBus.CopyNo];
			} else {
				ClassList = null;
				AssetList = null;
			}
		} else {
			LinkBus = null;
			ClassList = null;
			AssetList = null;
		}
		if (Spouse != null) {
			BigBus = Spouse.T2042[ACopyNo];
			OwnersSpouse = Spouse.T2042Client[ACopyNo];
			OwnersBig = Spouse.T2042Owners[ACopyNo];
			INVBig = Spouse.T2042INV[ACopyNo];
			// The spouse lists follow the client copy's byte 1, not the spouse copy's own.
			if ( ( ( SmallBus.B[1] ) == 3 )   ) {
				if (BigBus.FindLinkSingle( Spouse.T2042 ) != null) {
					LinkBusSpouse = BigBus.FindLinkSingle( Spouse.T2042 );
					if (LinkBusSpouse != null) {
						ClassListSpouse = Spouse.T2042CCAClass[(int)LinkBusSpouse.CopyNo];
						AssetListSpouse = Spouse.T2042CCAAsset[(int)LinkBusSpouse.CopyNo];
					} else {
						ClassListSpouse = null;
						AssetListSpouse = null;
					}
				} else {
					ClassListSpouse = null;
					AssetListSpouse = null;
				}
			} else {
				ClassListSpouse = null;
				AssetListSpouse = null;
			}
		} else {
			BigBus = null;
			OwnersSpouse = null;
			OwnersBig = null;
			INVBig = null;
			ClassListSpouse = null;
			AssetListSpouse = null;
		}
		// With byte 3 at 0, a blank line is added to the other income and other expense lists, and
		// the lists are then shared with the spouse.
		if ( ( ( SmallBus.PeekB( 3 ) ) == 0) ) {
			Client.T2042OtherIncome[ACopyNo].AddBlankLine(new int[]{0}, new int[]{0}, new int[]{});
			Client.T2042OtherExpenses[ACopyNo].AddBlankLine(new int[]{0}, new int[]{0}, new int[]{});
			if (Spouse != null) {
				StructUtil.Share2ExpandingGroupsAndFlags(Client.T2042OtherIncome[ACopyNo], Spouse.T2042OtherIncome[ACopyNo] );
				StructUtil.Share2ExpandingGroupsAndFlags(Client.T2042OtherExpenses[ACopyNo], Spouse.T2042OtherExpenses[ACopyNo] );
			}
		}
		// FieldOffset and ldRevenueOffset pick which T5013 fields feed the client side. They swap
		// when the link is found only on the spouse copy, and the spouse's personal calculation
		// later receives them in reverse order.
		FieldOffset = 72;
		ldRevenueOffset = 71;
		if ( ( ( SmallBus.PeekB( 3 ) ) == 1) ) {
			T5013Link = SmallBus.FindLinkSingle( Client.T5013Table );
			if (T5013Link == null && BigBus != null) {
				T5013Link = BigBus.FindLinkSingle( Spouse.T5013Table );
				FieldOffset = 71;
				ldRevenueOffset = 72;
			}
			// With byte 3 at 1 but no T5013 link on either return, byte 3 is set to 2 on both
			// copies.
			if (T5013Link == null) {
				StructUtil.Spouse2Bytes( SmallBus, BigBus, 3, (byte)2 );
			}
		} else {
			T5013Link = null;
		}
		CalcBusiness_CalcPreparerAddress(T1Client,SmallBus, BigBus, 9 );
		// Each owner group takes string 0 of its return's T1Calc group and string 10 of its T1
		// group.
		OwnersClient.S[1] = Client.T1Calc.S[0];
		if ( OwnersSpouse != null ) OwnersSpouse.S[1] = Spouse.T1Calc.S[0];
		OwnersClient.S[2] = Client.T1.S[10];
		if ( OwnersSpouse != null ) OwnersSpouse.S[2] = Spouse.T1.S[10];
		// Dates are day numbers, so adding 1 moves to the next day. Without a link, the start date
		// is editable and defaults to the start of the tax year. The end date is the earlier of
		// the tax year end and the year end for the start date.
		if ( ( ( LinkBus ) == null) ) {
			SmallBus.RF[1] = SmallBus.RF[1] & ~(FieldFlags.NonResident | FieldFlags.Protected);
		if ( BigBus != null ) BigBus.RF[1] = BigBus.RF[1] & ~(FieldFlags.NonResident | FieldFlags.Protected);
			if ( ( ( SmallBus.PeekR( 1 ) ) == decimal.Zero )   ) {
				if (BigBus != null) {
					StructUtil.Assign2Values( SmallBus, 1, BigBus, 1, TaxConstants.StartOfTaxYear );
				} else {
					SmallBus[1] = (decimal)TaxConstants.StartOfTaxYear;
				}
			} else {
				T1TaxUtil.SpouseShare2Values(SmallBus, 1, BigBus, 1 );
			}
			StructUtil.Spouse2Values( SmallBus, BigBus, 2, ( MathUtil.CFindMin( (decimal)TaxConstants.EndOfTaxYear , (decimal)DateUtil.YearEnd( System.Convert.ToInt32( SmallBus[1] ) ) ) ) );
		} else {
			// A linked copy protects the start date, which becomes the day after the linked copy's
			// end (capped at the tax year end), and sets the end to the tax year end.
			SmallBus.RF[1] = SmallBus.RF[1] | (FieldFlags.Protected );
		if ( BigBus != null ) BigBus.RF[1] = BigBus.RF[1] | (FieldFlags.Protected );
			StructUtil.Spouse2Values( SmallBus, BigBus, 1, ( MathUtil.CFindMin( LinkBus[2] + (decimal)1.0m , (decimal)TaxConstants.EndOfTaxYear ) ) );
			StructUtil.Spouse2Values( SmallBus, BigBus, 2, ( (decimal)TaxConstants.EndOfTaxYear ) );
		}
		// Fields 3 and 4 are editable without a link; with a link they are protected and copied
		// from the linked copy.
		if ( ( ( LinkBus ) == null) ) {
			for (I = 3; I <= 4; I++) {
				SmallBus.RF[I] = SmallBus.RF[I] & ~(FieldFlags.NonResident | FieldFlags.Protected);
				if ( BigBus != null ) BigBus.RF[I] = BigBus.RF[I] & ~(FieldFlags.NonResident | FieldFlags.Protected);
			}
		} else {
			for (I = 3; I <= 4; I++) {
				SmallBus.RF[I] = SmallBus.RF[I] | (FieldFlags.Protected );
				if ( BigBus != null ) BigBus.RF[I] = BigBus.RF[I] | (FieldFlags.Protected );
				StructUtil.Spouse2Values( SmallBus, BigBus, I, ( LinkBus[I] ) );
			}
		}
		if ( ( ( SmallBus.B[3] ) == 0) ) {
			// The proportion of the year is (end - start + 1) / 365, clamped to 0..1; for example,
			// a 73-day period gives 0.2.
			ProportionOfYearInBusiness = System.Convert.ToDouble( MathUtil.EFindMinMax( System.Convert.ToDouble( ( SmallBus[2] - SmallBus[1] + (decimal)1.0m ) / (365m) ) , (double)0 , (double)1 ) );
			PAC = (decimal)0;
			OtherPAC = (decimal)0;
			// PAC and OtherPAC collect the auto amounts. With a spouse, both returns' auto lists
			// are run against the same two accumulators.
			if ( Spouse == null ) {
				CalcBusiness_LinkBusinessAutoCCA( SmallBus, null, Client.T2042CCATable[ACopyNo] , Client.AutoBusiness , Client.AutoAllocationBusiness , Client.AutoBusinessCCA , null, null, ref PAC, ref OtherPAC );
			} else {
				CalcBusiness_LinkBusinessAutoCCA( SmallBus, BigBus, Client.T2042CCATable[ACopyNo] , Client.AutoBusiness , Client.AutoAllocationBusiness , Client.AutoBusinessCCA , BigBus, Spouse.T2042CCATable[ACopyNo] , ref PAC, ref OtherPAC );
				CalcBusiness_LinkBusinessAutoCCA( SmallBus, BigBus, Client.T2042CCATable[ACopyNo] , Spouse.AutoBusiness , Spouse.AutoAllocationBusiness , Spouse.AutoBusinessCCA , BigBus, Spouse.T2042CCATable[ACopyNo] , ref PAC, ref OtherPAC );
			}
			// Without a spouse return, the spouse arguments of the CCA call are null.
			if ( T1Spouse == null ) {
		CalcBusiness_CalcCCA( T1Client, T1Spouse, Client, SmallBus, 108, Client.T2042CCAAsset[ACopyNo] , Client.T2042AssetList[ACopyNo] , Client.T2042CCAClass[ACopyNo] , ClassList, AssetList, Client.T2038STable , Client.T2042CCASummary[ACopyNo] , Client.T2042CCATable[ACopyNo] , Client.T2042EquipmentAdditions[ACopyNo] , Client.T2042EquipmentDispositions[ACopyNo] , Client.T2042BuildingAdditions[ACopyNo] , Client.T2042BuildingDispositions[ACopyNo] , Client.T2042CCABefore[ACopyNo] , null, null, null, null, null, null, null, null, null, null, null, null, null, null, ClassList, AssetList, (double)ProportionOfYearInBusiness, SmallBus[1], SmallBus[2], ((TSingleGroup)(OwnersSmall[0])).R[0] , ((TSingleGroup)(OwnersSmall[1])).R[0] , ref CCAotherAdditions, ref CCAotherDispositions, SmallBus.S[3], Recurse );
			} else {
		CalcBusiness_CalcCCA( T1Client, T1Spouse, Client, SmallBus, 108, Client.T2042CCAAsset[ACopyNo] , Client.T2042AssetList[ACopyNo] , Client.T2042CCAClass[ACopyNo] , ClassList, AssetList, Client.T2038STable , Client.T2042CCASummary[ACopyNo] , Client.T2042CCATable[ACopyNo] , Client.T2042EquipmentAdditions[ACopyNo] , Client.T2042EquipmentDispositions[ACopyNo] , Client.T2042BuildingAdditions[ACopyNo] , Client.T2042BuildingDispositions[ACopyNo] , Client.T2042CCABefore[ACopyNo] , Spouse, BigBus, Spouse.T2042CCAAsset[ACopyNo] , Spouse.T2042AssetList[ACopyNo] , Spouse.T2042CCAClass[ACopyNo] , ClassListSpouse, AssetListSpouse, Spouse.T2038STable , Spouse.T2042CCASummary[ACopyNo] , Spouse.T2042CCATable[ACopyNo] , Spouse.T2042EquipmentAdditions[ACopyNo] , Spouse.T2042EquipmentDispositions[ACopyNo] , Spouse.T2042BuildingAdditions[ACopyNo] , Spouse.T2042BuildingDispositions[ACopyNo] , Spouse.T2042CCABefore[ACopyNo] , ClassList, (double)ProportionOfYearInBusiness, SmallBus[1], SmallBus[2], ((TSingleGroup)(OwnersSmall[0])).R[0] , ((TSingleGroup)(OwnersSmall[1])).R[0] , ref CCAotherAdditions, ref CCAotherDispositions, SmallBus.S[3], Recurse );
			}
			if ( T1Spouse == null ) {
				Result = CalcBusiness_CalcCEC( Client.T2042CEC[ACopyNo] , Client.T2042CECClient[ACopyNo] , (TSingleGroup)null, (TSingleGroup)null, SmallBus[2] , ((TSingleGroup)(OwnersSmall[0])).R[0] , decimal.Zero, ref CECClient, System.Convert.ToBoolean( SmallBus.B[0] == 1 ), (double)ProportionOfYearInBusiness, true );
			} else {
				Result = CalcBusiness_CalcCEC( Client.T2042CEC[ACopyNo] , Client.T2042CECClient[ACopyNo] , Spouse.T2042CEC[ACopyNo] , Spouse.T2042CECClient[ACopyNo] , SmallBus[2] , ((TSingleGroup)(OwnersSmall[0])).R[0] , ((TSingleGroup)(OwnersBig[0])).R[0] , ref CECClient, System.Convert.ToBoolean( SmallBus.B[0] == 1 ), (double)ProportionOfYearInBusiness, true );
			}
			// Field 85 gathers CCAotherAdditions, CECClient and OtherPAC, and field 122 gathers
			// CCAotherDispositions and PAC.
			StructUtil.Spouse2Values( SmallBus, BigBus, 85, ( CCAotherAdditions + CECClient + OtherPAC ) );
			StructUtil.Spouse2Values( SmallBus, BigBus, 122, ( CCAotherDispositions + PAC ) );
			// Field 42 adds the other income slips to field 85. Field 43 then sums the ranges
			// 10-18 and 20-42, so field 42 must be set first.
			StructUtil.Spouse2Values( SmallBus, BigBus, 42, ( SmallBus[85] + Client.T2042OtherIncome[ACopyNo].SumSlips( 0) ) );
			StructUtil.Spouse2Values( SmallBus, BigBus, 74, ( Result ) );
			StructUtil.Spouse2Values( SmallBus, BigBus, 43, ( SmallBus.Sum( 10 , 18 ) + SmallBus.Sum( 20 , 42 ) ) );
		} else {
		// Without detailed entries, field 43 comes from field 13 of the linked T5013 row, or is
		// zero when there is no link.
		if ( (T5013Link != null) ) {
			StructUtil.Spouse2Values( SmallBus, BigBus, 43, ( T5013Link[13] ) );
		} else {
			StructUtil.Spouse2Values( SmallBus, BigBus, 43, ( decimal.Zero ) );
		}
		}
		if ( ( ( SmallBus.B[3] ) == 0) ) {
			if (BigBus != null) {
				// The personal portion sums the auto links of each return's copy, passing that
				// copy's first-owner share.
				PersonalPortion = CalcBusiness_SumAutoLinks( SmallBus, ((TSingleGroup)(OwnersSmall[0])).R[0] , Client.AutoBusiness , Client.AutoAllocationBusiness ) + CalcBusiness_SumAutoLinks( BigBus, ((TSingleGroup)(OwnersBig[0])).R[0] , Spouse.AutoBusiness , Spouse.AutoAllocationBusiness );
			} else {
				PersonalPortion = CalcBusiness_SumAutoLinks( SmallBus, ((TSingleGroup)(OwnersSmall[0])).R[0] , Client.AutoBusiness , Client.AutoAllocationBusiness ) ;
			}
			StructUtil.Spouse2Values( SmallBus, BigBus, 53, ( PersonalPortion ) );
			// Expenses build up in order: 124 from 53 and 125; 6 from 122, 128 and the other
			// expense slips; 72 from the expense ranges plus 6 and 124; and 75 from 72, 74, 92 and
			// 108. The net in field 76 is 43 less 75.
			StructUtil.Spouse2Values( SmallBus, BigBus, 124, ( SmallBus.NCSum( 53 , 125 ) ) );
			StructUtil.Spouse2Values( SmallBus, BigBus, 6, ( SmallBus.NCSum( 122 , 128 ) + Client.T2042OtherExpenses[ACopyNo].SumSlips( 0) ) );
			StructUtil.Spouse2Values( SmallBus, BigBus, 72, ( SmallBus.Sum( 45 , 52 ) + SmallBus.Sum( 54 , 71 ) + SmallBus.NCSum( 6 , 124 ) ) );
			StructUtil.Spouse2Values( SmallBus, BigBus, 75, ( SmallBus.NCSum( 72 , 74 , 92 , 108 ) ) );
			StructUtil.Spouse2Values( SmallBus, BigBus, 76, ( SmallBus[43] - SmallBus[75] ) );
		} else {
			StructUtil.Spouse2Values( SmallBus, BigBus, 76, ( decimal.Zero ) );
		}
		// Designated rate for the inventory step: 100 less 30 times the share of a 365-day year
		// that the period covers. A full year gives 70, and a 73-day period gives 94.
		Opening = (100m) - MathUtil.CDollar( (30m) * MathUtil.CFindMin( SmallBus[2] - SmallBus[1] + (decimal)1.0m , (365m) ) / (365m) ) ;
		// Field 76 must be final before this call, because the adjustment is capped by the loss it
		// shows. The ownership flags decide which returns receive the audits.
		MandatoryInventoryAdjustment(INVClient, INVBig, SmallBus, BigBus, Opening, System.Convert.ToBoolean( ((TSingleGroup)(OwnersSmall[0])).PeekR(0) > (decimal)0 ), System.Convert.ToBoolean( BigBus != null && ((TSingleGroup)(OwnersBig[0])).PeekR(0) > (decimal)0 ) );
		// Field 79 sums fields 76 to 78 after the inventory step has written its adjustment.
		StructUtil.Spouse2Values( SmallBus, BigBus, 79, ( SmallBus.Sum( 76 , 78 ) ) );
		{
		if ( ( ( SmallBus.B[3] ) == 0) ) {
			// Owners from the last one down to index 2 get field 79 times their percentage,
			// written on both returns; for example, 10,000 at 40 percent gives 4,000. Owner 1 is
			// computed only for this return, and its field 0 flags are then cleared.
			for (I = OwnersSmall.GroupCount - 1; I >= 2; I--) {
				StructUtil.Spouse2Values( (TSingleGroup)(OwnersSmall[I]), OwnersBig, I, 1, ( MathUtil.CDollar( SmallBus[79] * ((TSingleGroup)(OwnersSmall[I])).R[0] / (100m) ) ) );
			}
			((TSingleGroup)(OwnersSmall[1])).R[1] = MathUtil.CDollar( SmallBus[79] * ((TSingleGroup)(OwnersSmall[1])).R[0] / (100m) );
			((TSingleGroup)(OwnersSmall[1])).AndOrRF( 0 , ~(FieldFlags.NonResident | FieldFlags.Protected) ,  (FieldFlags)0 );
		} else {
			// Without detailed entries, each owner's amount is zero, except owner 1, which takes
			// the T5013 amount when a link exists.
			for (I = OwnersSmall.GroupCount - 1; I >= 2; I--) {
				StructUtil.Spouse2Values( (TSingleGroup)(OwnersSmall[I]), OwnersBig, I, 1, decimal.Zero );
			}
		if ( (T5013Link != null) ) {
			GetT5013Values(T5013Link[0], T5013Link.R[FieldOffset], T5013Link.R[ldRevenueOffset], ref T5013Share, ref T5013Amount );
			((TSingleGroup)(OwnersSmall[1])).R[1] = T5013Amount;
		}
		}
		}
		// The home expense lists are shared before blank lines are added to each return's list.
		if ( Spouse != null ) CalcBusiness_ShareBUOH(OwnersClient, OwnersSpouse, Client.T2042OtherHomeExpenses[ACopyNo] , Spouse.T2042OtherHomeExpenses[ACopyNo] );
		Client.T2042OtherHomeExpenses[ACopyNo].AddBlankLine(new int[]{0}, new int[]{0}, new int[]{});
		if ( Spouse != null ) Spouse.T2042OtherHomeExpenses[ACopyNo].AddBlankLine(new int[]{0}, new int[]{0}, new int[]{});
		// The personal-portion flag is set when either return marks field 0 of its first owner
		// NonResident.
		PersonalPortionFlag = System.Convert.ToBoolean( (((int)(((TSingleGroup)(OwnersSmall[0])).RF[0] ) & (int)FieldFlags.NonResident) != 0 ) || (((OwnersBig != null) && ((int)(((TSingleGroup)(OwnersBig[0])).RF[0] ) & (int)FieldFlags.NonResident) != 0 )) );
		// The personal part runs for the client first. The spouse's copy then receives the
		// client's first-owner amount in its second owner row, and the T5013 offsets in reverse
		// order.
		CalcBusiness_CalcT2042_PersonalT2042(Client, SmallBus, OwnersClient, OwnersSmall, PersonalPortionFlag, T5013Link, FieldOffset, ldRevenueOffset, ACopyNo );
		T1TaxUtil.AssetListPrintCondition(Client.T2042AssetListPrint[ACopyNo] , Client.T2042AssetList[ACopyNo] );
		if ( Spouse != null ) {
		  ((TSingleGroup)(OwnersBig[1])).R[1] = ((TSingleGroup)(OwnersSmall[0])).R[1];
			CalcBusiness_CalcT2042_PersonalT2042(Spouse, BigBus, OwnersSpouse , OwnersBig, PersonalPortionFlag, T5013Link, ldRevenueOffset, FieldOffset, ACopyNo );
			T1TaxUtil.AssetListPrintCondition(Spouse.T2042AssetListPrint[ACopyNo] , Spouse.T2042AssetList[ACopyNo] );
		}
	}
	}
}
