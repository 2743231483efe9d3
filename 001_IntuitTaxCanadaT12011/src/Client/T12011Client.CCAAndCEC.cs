/*
 * Computes capital cost allowance (CCA) and cumulative eligible capital (CEC) figures for business
 * statements, writing results into numbered fields of TSingleGroup and TExpandingGroup records.
 * Most routines take a Changed set of groups and an optional UnChanged set for the spouse. When
 * the UnChanged side is null, the work covers one return only; otherwise values are shared or
 * mirrored between the two. CalcBusiness_CalcCCA drives the CCA path in a fixed order: Part1, a
 * depreciation cap, removal of unlinked classes, Part2, asset-list finishing and summary transfer.
 * CalcBusiness_CalcCEC fills the shared CEC fields before calling the per-owner routine for each
 * side. Smaller helpers compute partner CCA rows, NAICS audits and GST, HST or before-1991 amount
 * splits.
 */
using System;

using Intuit.Tax.Canada.T1;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.ProfileSupport.Misc;
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.Engine;
using Intuit.Tax.Engine.Misc;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.ProfileSupport.Province;
using Intuit.Tax.ProfileSupport.Util;
using ProFileTL;
using ProFileTL.Client;
using ProFileTL.Group;

namespace Intuit.Tax.Canada.T12011.Client
{
    public partial class T12011Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder
    {
        /// <summary>
        /// Returns whatever CalcBusiness_CCAPart2 returns, and reports recapture and terminal loss
        /// through the ref parameters. Changed is dereferenced unconditionally. Passing UnChanged
        /// as null switches every spouse step to single-return mode.
        /// </summary>
        public static decimal CalcBusiness_CalcCCA(
          T12011Client T1Client,
          T12011Client T1Spouse,
          T12011Client Changed,
                             TSingleGroup ChangedBusiness,
                             int CCAIndex,
                             TExpandingGroup ChangedCCAAsset,
                             TExpandingGroup ChangedCCAAssetList,
                             TExpandingGroup ChangedCCAClass,
                             TExpandingGroup ChangedCCALink,
                             TExpandingGroup ChangedAssetLink,
                             TExpandingGroup ChangedT2038,
                             TSingleGroup ChangedCCASummary,
                             TExpandingGroup ChangedCCATable,
                             TExpandingGroup ChangedEquipAdd,
                             TExpandingGroup ChangedEquipDis,
                             TExpandingGroup ChangedBuildingAdd,
                             TExpandingGroup ChangedBuildingDis,
                             TExpandingGroup ChangedPartXVII,
                             T12011Client UnChanged,
                             TSingleGroup UnChangedBusiness,
                             TExpandingGroup UnChangedCCAAsset,
                             TExpandingGroup UnChangedCCAAssetList,
                             TExpandingGroup UnChangedCCAClass,
                             TExpandingGroup UnChangedCCALink,
                             TExpandingGroup UnChangedAssetLink,
                             TExpandingGroup UnChangedT2038,
                             TSingleGroup UnChangedCCASummary,
                             TExpandingGroup UnChangedCCATable,
                             TExpandingGroup UnChangedEquipAdd,
                             TExpandingGroup UnChangedEquipDis,
                             TExpandingGroup UnChangedBuildingAdd,
                             TExpandingGroup UnChangedBuildingDis,
                             TExpandingGroup UnChangedPartXVII,
                             TExpandingGroup CCALink,
                             double ProRate,
                             decimal StartOfYear,
                             decimal EndOfYear,
                             decimal ChangedPercent,
                             decimal UnChangedPercent,
                             ref decimal Recapture,
                             ref decimal TerminalLoss,
                             string BusinessName,
                             bool Recurse )
        {
            // Part1 runs before any class field is read below; the start and end of year are
            // passed to it as doubles.
            CalcBusiness_CCAPart1( T1Client, T1Spouse, Changed, ChangedPercent, ChangedCCAAsset, ChangedCCAAssetList, ChangedCCAClass, ChangedCCALink, ChangedAssetLink, ChangedT2038, UnChanged, UnChangedPercent, UnChangedCCAAsset, UnChangedCCAAssetList, UnChangedCCAClass, UnChangedCCALink, UnChangedAssetLink, UnChangedT2038, BusinessName, (double)StartOfYear, (double)EndOfYear, ProRate, Recurse );
            decimal aMaxDepreciation;
            // A cap applies only when bit 1 is set both in the summary's flag for field 9 and in
            // the business's flag for CCAIndex. Bit 64 on the summary flag then picks the summary
            // amount over the business amount. Without both bits the cap is a very large sentinel,
            // so in effect there is no limit.
            if ( ((int)ChangedCCASummary.RF[9] & 1) == 1 && ((int)ChangedBusiness.RF[CCAIndex] & 1) == 1 )
            {
                if ( ((int)ChangedCCASummary.RF[9] & 64) == 64 )
                {
                    aMaxDepreciation = ChangedCCASummary[9];
                }
                else
                {
                    aMaxDepreciation = ChangedBusiness[CCAIndex];
                }
            }
            else
            {
                aMaxDepreciation = 9999999999999.0M;
            }
            // Each class reduces the cap. It uses field 13 when that field's flag bit 1 is set,
            // and otherwise field 9 only when field 9 is negative, which raises the cap. Example:
            // cap 5000, one class with a flagged field 13 of 1200 and another with field 9 of -300
            // gives 5000 - 1200 + 300 = 4100.
            for ( int index = 0; index < ChangedCCAClass.GroupCount; ++index )
            {
                if ( ((int)((TSingleGroup)ChangedCCAClass[index]).RF[13] & 1) != 0 )
                {
                    aMaxDepreciation -= ((TSingleGroup)ChangedCCAClass[index]).R[13];
                }
                else if ( ((TSingleGroup)ChangedCCAClass[index]).R[9] < 0 )
                {
                    aMaxDepreciation -= ((TSingleGroup)ChangedCCAClass[index]).R[9];
                }
            }
            // The cap passes through CFindPos before Part2 receives it by reference, so Part2 can
            // change it.
            decimal maxDepreciation = MathUtil.CFindPos( aMaxDepreciation );
            if ( UnChanged == null )
            {
                // Class groups not linked from any auto CCA entry are dropped along with their
                // table rows. With a spouse, both returns' AutoBusinessCCA lists count as links
                // for each side, so a class linked only from the other return is kept.
                T1TaxUtil.RemoveUnlinkedGroupsAndForms( new TExpandingGroup[] { ChangedCCAClass }, new TMultiExpanding[] { Changed.AutoBusinessCCA }, ChangedCCATable );
            }
            else
            {
                T1TaxUtil.RemoveUnlinkedGroupsAndForms( new TExpandingGroup[] { ChangedCCAClass }, new TMultiExpanding[] { Changed.AutoBusinessCCA, UnChanged.AutoBusinessCCA }, ChangedCCATable );
                T1TaxUtil.RemoveUnlinkedGroupsAndForms( new TExpandingGroup[] { UnChangedCCAClass }, new TMultiExpanding[] { Changed.AutoBusinessCCA, UnChanged.AutoBusinessCCA }, UnChangedCCATable );
            }
            decimal x = CalcBusiness_CCAPart2( T1Client, T1Spouse, ChangedBusiness, ChangedCCASummary, ChangedCCAClass, ChangedCCATable, UnChangedBusiness, UnChangedCCASummary, UnChangedCCAClass, UnChangedCCATable, CCAIndex, StartOfYear, EndOfYear, ref maxDepreciation, ProRate, Recurse );
            // Asset lists are finished only after Part2 has run, once for each side present, with
            // the same value 17.
            FinishAssetList( Changed, ChangedCCAAsset, ChangedCCAAssetList, ChangedCCAClass, 17 );
            if ( UnChanged != null )
            {
                FinishAssetList( UnChanged, UnChangedCCAAsset, UnChangedCCAAssetList, UnChangedCCAClass, 17 );
            }
            // Recapture and terminal loss are summed from fields 15 and 16 of the Changed classes
            // only; the UnChanged classes add nothing to them.
            Recapture = ChangedCCAClass.SumSlips( 15 );
            TerminalLoss = ChangedCCAClass.SumSlips( 16 );
            // Each side's summary transfer gets its own auto list first and the other side's
            // second; the single-return call passes null for the second.
            if ( UnChanged != null )
            {
                CalcBusiness_TransferCCASummary( ChangedCCAClass, ChangedCCAAsset, ChangedCCASummary, ChangedCCATable, ChangedEquipAdd, ChangedEquipDis, ChangedBuildingAdd, ChangedBuildingDis, ChangedPartXVII, Changed.AutoBusinessCCA, UnChanged.AutoBusinessCCA );
                CalcBusiness_TransferCCASummary( UnChangedCCAClass, UnChangedCCAAsset, UnChangedCCASummary, UnChangedCCATable, UnChangedEquipAdd, UnChangedEquipDis, UnChangedBuildingAdd, UnChangedBuildingDis, UnChangedPartXVII, UnChanged.AutoBusinessCCA, Changed.AutoBusinessCCA );
            }
            else
            {
                CalcBusiness_TransferCCASummary( ChangedCCAClass, ChangedCCAAsset, ChangedCCASummary, ChangedCCATable, ChangedEquipAdd, ChangedEquipDis, ChangedBuildingAdd, ChangedBuildingDis, ChangedPartXVII, Changed.AutoBusinessCCA, null );
            }
            // Business field 92 is set from summary field 8 only when Part XVII data exist. The
            // spouse's business is included when the UnChanged summary is present.
            if ( ChangedPartXVII != null )
            {
                if ( UnChangedCCASummary != null )
                {
                    StructUtil.AssignValues( new StructUtil.TValueRef[2]
                    {
            StructUtil.ValueRef(ChangedBusiness, 92),
            StructUtil.ValueRef(UnChangedBusiness, 92)
                    }, ChangedCCASummary[8] );
                }
                else
                {
                    StructUtil.AssignValues( new StructUtil.TValueRef[1]
                    {
            StructUtil.ValueRef(ChangedBusiness, 92)
                    }, ChangedCCASummary[8] );
                }
            }
            return x;
        }

        /// <summary>
        /// Shares a business group and its table between spouses, and does nothing without a spouse
        /// group. After the two-byte share at index 0, the rest is shared only when byte 0 of the
        /// Changed group equals 1. In that case fields TPF1YStringLengthMax through 32 inclusive
        /// are shared, and then the expanding table.
        /// </summary>
        public static void CalcBusiness_ShareBUOH(
          TSingleGroup ChangedClient,
          TSingleGroup UnChangedClient,
          TExpandingGroup ChangedClientTable,
          TExpandingGroup UnChangedClientTable )
        {
            if ( UnChangedClient == null )
            {
                return;
            }

            StructUtil.Share2Bytes( ChangedClient, 0, UnChangedClient, 0 );
            if ( ChangedClient.B[ 0 ] != 1 )
            {
                return;
            }

            for ( int index = TPF1YStringLengthMax; index <= 32; ++index )
            {
                StructUtil.Share2Values( ChangedClient, index, UnChangedClient, index );
            }

            StructUtil.Share2ExpandingGroups( ChangedClientTable, UnChangedClientTable, new int[1]
            {
        0
            }, new int[1], new int[0] );
        }

        /// <summary>
        /// Applies one owner's percentage to the CEC group. The rate in field 36 is 100 for sole
        /// ownership and the inclusion-rate constant otherwise. Example at 100% with client field 7
        /// of 5000 and CEC field 37 of 4000: fields 8 and 9 become 5000 and 4000, field 10 takes
        /// the smaller 4000, field 11 is min(5000, 4000 x 100 / 100) = 4000, and field 12 is 5000 -
        /// 4000 = 1000.
        /// </summary>
        public static void CalcBusiness_CalcCEC_PersonalCEC(
          TSingleGroup ACEC,
          TSingleGroup ACECClient,
          decimal Ownership,
          ref decimal CECRecapture,
          bool FarmingOrFishing )
        {

            if ( Ownership < 100M )
                ACEC.R[ 36 ] = TaxConstants.CECIncomeinclusionRate;
            else
                ACEC.R[ 36 ] = 100M;
            ACECClient.R[ 8 ] = MathUtil.CDollar( ACECClient.R[ 7 ] * ACEC.R[ 36 ] / 100M );
            ACECClient.R[ 9 ] = MathUtil.CDollar( ACEC.R[ 37 ] * Ownership / 100M );
            ACECClient.R[ 10 ] = MathUtil.CFindMin( ACECClient.R[ 8 ], ACECClient.R[ 9 ] );
            ACECClient.R[ 11 ] = MathUtil.CFindMin( ACECClient.R[ 7 ], MathUtil.CDollar( MathUtil.CMulDiv( ACECClient.R[ 10 ], 100M, ACEC.R[ 36 ] ) ) );
            ACECClient.R[ 12 ] = MathUtil.CFindPos( ACECClient.R[ 7 ] - ACECClient.R[ 11 ] );
            // Sole ownership puts the amount in field 38, which then lowers field 39. Partial
            // ownership puts it in field 40 instead, and zero ownership leaves both at zero.
            if ( Ownership == 100M )
            {
                ACEC.R[ 38 ] = ACECClient.R[ 10 ];
                ACEC.R[ 40 ] = 0M;
            }
            else
            {
                ACEC.R[ 38 ] = 0M;
                if ( Ownership > 0M )
                    ACEC.R[ 40 ] = ACECClient.R[ 10 ];
                else
                    ACEC.R[ 40 ] = 0M;
            }
            ACEC.R[ 39 ] = MathUtil.CFindPos( ACEC.R[ 27 ] - ACEC.R[ 38 ] );
            ACEC[ 29 ] = TaxConstants.CECIncomeinclusionRate;
            ACEC[ 30 ] = MathUtil.CDollar( ACEC[ 39 ] * ACEC[ 29 ] / 100.0M );
            // Field 15 comes from NCSum over fields 26 to 30, which includes the field 30 set just
            // above, so these lines must stay in this order. CECRecapture is overwritten, not
            // added to, for any positive ownership.
            ACEC[ 15 ] = ACEC.NCSum( 26, 30 );
            if( Ownership > 0.0M )
                CECRecapture = ACEC[ 15 ];

            // For farming or fishing, field 33 becomes the owner's share of field 30 less field 40
            // when field 32 equals 1, or zero otherwise. When the flag is false, field 33 keeps
            // its previous value.
            if (FarmingOrFishing)
            {
                if( ACEC[32] == 1.0M)
                {
                    ACEC[ 33 ] = MathUtil.CFindPos(MathUtil.CDollar(MathUtil.CMulDiv(ACEC[ 30 ], Ownership, 100.0M)) - ACEC[ 40 ]);
                }
                else
                    ACEC[ 33 ] = 0.0M;
            }
        }

        /// <summary>
        /// Fills the shared CEC fields from the Changed group's inputs, then runs the per-owner
        /// step for each side present. Returns field 7 as read right after it is set.
        /// </summary>
        public static decimal CalcBusiness_CalcCEC(
          TSingleGroup ChangedCEC,
          TSingleGroup ChangedCECClient,
          TSingleGroup UnChangedCEC,
          TSingleGroup UnChangedCECClient,
          decimal YearEnd,
          decimal ChangedOwnership,
          decimal UnChangedOwnership,
          ref decimal CECRecapture,
          bool LastYear,
          double ProRate,
          bool FarmingOrFishing )
        {
            // Reset first because the per-owner calls only assign it when ownership is positive.
            // With a spouse, a positive UnChanged ownership overwrites the value set for the
            // Changed side.
            CECRecapture = 0.0M;
            if ( UnChangedCEC != null )
            {
                // Input fields 1, 2, 4, 11 and 20 are shared before any derived value is computed
                // from them.
                StructUtil.ShareValueList( ChangedCEC, UnChangedCEC, new short[5]
                {
          1,
          2,
          4,
          11,
          20
                } );
            }
            // Fields 3 and 5 are 75% of fields 2 and 4; for example, 1000 in field 2 gives 750 in
            // field 3. Field 6 is the NCSum of fields 1 to 3 minus field 5, and it may be
            // negative.
            StructUtil.Spouse2Values( ChangedCEC, UnChangedCEC, 3, MathUtil.CDollar( ChangedCEC[ 2 ] * 0.75M ) );
            StructUtil.Spouse2Values( ChangedCEC, UnChangedCEC, 5, MathUtil.CDollar( ChangedCEC[ 4 ] * 0.75M ) );
            StructUtil.Spouse2Values( ChangedCEC, UnChangedCEC, 6, ChangedCEC.NCSum( 1, 3 ) - ChangedCEC[ 5 ] );
            // A negative balance gives no deduction, and in the last year the whole balance is
            // deducted. Otherwise the deduction is 7% prorated, e.g. 10000 x 0.07 x 0.5 = 350 for
            // a half-year ProRate.
            if ( ChangedCEC[ 6 ] < 0.0M )
            {
                StructUtil.Spouse2Values( ChangedCEC, UnChangedCEC, 7, 0.0M );
            }
            else if ( !LastYear )
            {
                StructUtil.Spouse2Values( ChangedCEC, UnChangedCEC, 7, MathUtil.CDollar( ChangedCEC[ 6 ] * 0.07M * (Decimal)ProRate ) );
            }
            else
            {
                StructUtil.Spouse2Values( ChangedCEC, UnChangedCEC, 7, ChangedCEC[ 6 ] );
            }
            decimal aDeductionAmount = ChangedCEC[ 7 ];
            StructUtil.Spouse2Values( ChangedCEC, UnChangedCEC, 8, MathUtil.CFindPos( ChangedCEC[ 6 ] - ChangedCEC[ 7 ] ) );
            // Field 10 carries a negative balance as a positive amount. Field 27 is what remains
            // of it after field 25 and half of field 11, passed through CFindPos. Example: field
            // 10 = 2000, field 25 = 500 and field 11 = 400 give 2000 - 500 - 200 = 1300.
            StructUtil.Spouse2Values( ChangedCEC, UnChangedCEC, 10, MathUtil.CFindPos( -ChangedCEC[ 6 ] ) );
            StructUtil.Spouse2Values( ChangedCEC, UnChangedCEC, 25, ChangedCEC.NCSum( 11, 20 ) );
            StructUtil.Spouse2Values( ChangedCEC, UnChangedCEC, 26, MathUtil.CFindMin( ChangedCEC[ 10 ], ChangedCEC[ 25 ] ) );
            StructUtil.Spouse2Values( ChangedCEC, UnChangedCEC, 27, MathUtil.CFindPos( ChangedCEC[ 10 ] - ChangedCEC[ 25 ] - MathUtil.CDollar( ChangedCEC[ 11 ] * 0.5M ) ) );
            if ( UnChangedCEC != null )
                StructUtil.Share2Values( ChangedCEC, 32, UnChangedCEC, 32 );
            // Sole ownership copies field 27 to field 37 unchanged; any other ownership takes two
            // thirds, e.g. 900 becomes 600.
            if ( ChangedOwnership == 100M )
            {
                StructUtil.Spouse2Values( ChangedCEC, UnChangedCEC, 37, ChangedCEC[ 27 ] );
            }
            else
            {
                StructUtil.Spouse2Values( ChangedCEC, UnChangedCEC, 37, MathUtil.CDollar( ChangedCEC[ 27 ] * 2M / 3M ) );
            }
            CalcBusiness_CalcCEC_PersonalCEC( ChangedCEC, ChangedCECClient, ChangedOwnership, ref CECRecapture, FarmingOrFishing );
            if ( UnChangedCEC != null )
                CalcBusiness_CalcCEC_PersonalCEC( UnChangedCEC, UnChangedCECClient, UnChangedOwnership, ref CECRecapture, FarmingOrFishing );
            return aDeductionAmount;
        }

        /// <summary>
        /// Calls the full version with FarmingOrFishing false, so field 33 is left untouched.
        /// </summary>
        public static decimal CalcBusiness_CalcCEC(
          TSingleGroup ChangedCEC,
          TSingleGroup ChangedCECClient,
          TSingleGroup UnChangedCEC,
          TSingleGroup UnChangedCECClient,
          decimal YearEnd,
          decimal ChangedOwnership,
          decimal UnChangedOwnership,
          ref decimal CECRecapture,
          bool LastYear,
          double ProRate )
        {
            return CalcBusiness_CalcCEC(ChangedCEC, ChangedCECClient, UnChangedCEC, UnChangedCECClient, YearEnd, ChangedOwnership, UnChangedOwnership, ref CECRecapture, LastYear, ProRate, false);
        }

        /// <summary>
        /// Computes one partner CCA row. Field 4 is field 1 plus field 2 minus field 3, field 5 is
        /// half of the positive part of field 2 minus field 3, and field 6 is their difference.
        /// Example: 10000, 4000 and 1000 give 13000, 1500 and 11500.
        /// </summary>
        public static void CalcBusiness_CalcCapitalCostAllowance_CalcPartnerCCARow(
          T12011Client Changed,
          TSingleGroup aCCARow,
          bool Auto,
          decimal ProRate )
        {
            bool IsHalfRate = false;
            aCCARow[ 4 ] = aCCARow.NCSum( 1, 2 ) - aCCARow[ 3 ];
            aCCARow[ 5 ] = MathUtil.CDollar( MathUtil.CFindPos( aCCARow[ 2 ] - aCCARow[ 3 ] ) * 0.5M );
            // For class value 10.1 with a positive field 3, field 6 is instead half of field 1,
            // and field 9 below is forced to zero.
            if ( aCCARow[ 0 ] == 10.1M && aCCARow[ 3 ] > 0M )
                aCCARow[ 6 ] = MathUtil.CDollar( aCCARow[ 1 ] / 2M );
            else
                aCCARow[ 6 ] = aCCARow[ 4 ] - aCCARow[ 5 ];

            aCCARow[ 7 ] = CommonAttachments.GetT12011CCARate( aCCARow[ 0 ], ref IsHalfRate );
            double factor;
            // The factor scales the claim only for auto rows where field 11 is positive and below
            // a positive field 10, e.g. 8000 / 10000 = 0.8. In every other case it is 1.
            if ( Auto && aCCARow[ 11 ] > 0M && aCCARow[ 10 ] > 0M && aCCARow[ 11 ] < aCCARow[ 10 ] )
                factor = Convert.ToDouble( MathUtil.ESafeDivide( aCCARow[ 11 ], aCCARow[ 10 ] ) );
            else
                factor = 1.0;
            // A negative field 6 is scaled by the factor alone, without the rate or ProRate.
            // Otherwise field 8 is field 6 times the rate percent, ProRate and factor: 11500 at
            // 30% with ProRate 1 and factor 0.8 gives 2760.
            if ( aCCARow[ 6 ] < 0M )
            {
                aCCARow[ 8 ] = MathUtil.CDollar( (Decimal)factor * aCCARow[ 6 ] );
            }
            else
            {
                aCCARow[ 8 ] = MathUtil.CDollar( MathUtil.CMulDiv( aCCARow[ 6 ], aCCARow[ 7 ], 100M ) * ProRate * (Decimal)factor );
            }
            if ( aCCARow[ 0 ] == 10.1M && aCCARow[ 3 ] > 0M || aCCARow[ 6 ] < 0M )
            {
                aCCARow[ 9 ] = decimal.Zero;
            }
            else
            {
                // Field 9 subtracts field 8 divided back by the factor, so the balance drops by
                // the unscaled claim: 13000 - 2760 / 0.8 = 9550.
                aCCARow[ 9 ] = aCCARow[ 4 ] - MathUtil.CSafeDivide( aCCARow[ 8 ], (decimal)factor );
            }
            // An audit is raised when a 10.1 row has both field 1 and field 2 positive.
            if ( aCCARow[ 0 ] == 10.1M && aCCARow[ 1 ] > 0M && aCCARow[ 2 ] > 0M )
                Changed.AddAudit2( T12011Main.adOneVehiclePerClass, (ISingleGroup)aCCARow, OFDType.None, 2 );

            T1Province aProvince = (T1Province)Changed.T1Info.B[ 11 ];
            decimal aCombinedTaxRate = GetCombinedTaxRate( aProvince, GetGSTRate( aProvince, (TDateTime)TaxConstants.EndOfTaxYear ), GetPSTRate( aProvince, (TDateTime)TaxConstants.EndOfTaxYear ) );

            decimal aLimit;
            // For provinces ordered up to Saskatchewan, and for Yukon, the limit is 30000 grossed
            // up by the combined GST and PST rate at the end of the tax year; a 5% rate gives
            // 31500. Elsewhere the limit is zero, so any positive field 2 on a 10.1 row raises the
            // maximum-amount audit.
            if ( aProvince <= T1Province.Saskatchewan || aProvince == T1Province.Yukon )
                aLimit = 30000.0M + (30000.0M * ( aCombinedTaxRate / 100.0M ));
            else
                aLimit = 0M;

            if( aCCARow[ 0 ] == 10.1M && aCCARow[ 2 ] > aLimit)
                Changed.AddAudit2( T12011Main.adCCAMaximumAmount, ( ISingleGroup )aCCARow, OFDType.None, 2, aLimit );
        }

        public static void CalcBusiness_CalcCapitalCostAllowance_CalcPartnerCCARow(
          T12011Client Changed,
          TSingleGroup aCCARow,
          decimal ProRate )
        {
            CalcBusiness_CalcCapitalCostAllowance_CalcPartnerCCARow( Changed, aCCARow, false, ProRate);
        }
        /// <summary>
        /// Runs the row calculation on the first Class8Table row only, forcing its field 0 to 8. It
        /// also runs it on every Class10sTable row as auto, writing a 1-based label into string
        /// field 0. Client field 89 gets the sum of field 8 over both tables.
        /// </summary>
        public static void CalcBusiness_CalcCapitalCostAllowance(
          T12011Client Changed,
          TExpandingGroup Class8Table,
          TExpandingGroup Class10sTable,
          TSingleGroup clientGroup,
          double ProRate )
        {
            if ( Class8Table.GroupCount > 0 )
            {
                ( (TSingleGroup)Class8Table[ 0 ] ).R[ 0 ] = 8M;
                CalcBusiness_CalcCapitalCostAllowance_CalcPartnerCCARow( Changed, (TSingleGroup)Class8Table[ 0 ], (decimal)ProRate );
            }
            for ( int index = 0; index < Class10sTable.GroupCount; ++index )
            {
                ( (TSingleGroup)Class10sTable[ index ] ).S[ 0 ] = ( index + 1 ).ToString();
                CalcBusiness_CalcCapitalCostAllowance_CalcPartnerCCARow( Changed, (TSingleGroup)Class10sTable[ index ], true, (decimal)ProRate );
            }
            clientGroup[ 89 ] = Class8Table.SumSlips( 8 ) + Class10sTable.SumSlips( 8 );
        }

        /// <summary>
        /// Adds a missing-code audit for a null or empty string at Index, and otherwise an
        /// invalid-code audit when the NAICS check rejects the code. A code that passes adds
        /// nothing.
        /// </summary>
        public static void CalcBusiness_CheckSIC(TSingleGroup AGroup, int Index)
        {
            if (string.IsNullOrEmpty(AGroup.S[Index]))
                ((TPrimativeGroup)AGroup).Client.AddAudit2(T12011Main.adMissingNAICSCode, (ISingleGroup)AGroup, OFDType.Source, Index);
            else if (T12011NAICSAttachments.IsNAICSCodeInvalid(TSICGroup.SIC, AGroup.S[Index]))
                ((TPrimativeGroup)AGroup).Client.AddAudit2(T12011Main.adInvalidNAICSCode, (ISingleGroup)AGroup, OFDType.Source, Index);
        }

        /// <summary>
        /// Returns Value only for acquisition dates before Jan01of1991, compared as decimals, and
        /// zero otherwise.
        /// </summary>
        public static decimal CalcBusiness_NoTaxCCAAmount( decimal Value, decimal DateAcquired )
        {
            decimal amount = 0M;
            if( DateAcquired < (decimal)DateConst.Jan01of1991 )
                amount = Value;
            return amount;
        }

        /// <summary>
        /// This method and the HST one below split Value by IsHSTProvince: exactly one of them
        /// returns Value and the other zero, so their sum is always Value.
        /// </summary>
        public static decimal CalcBusiness_GSTCCAAmount( decimal Value, T1Province Province )
        {
            return !IsHSTProvince( Province ) ? Value : 0M;
        }

        /// <summary>
        /// Returns Value for HST provinces and zero for all others.
        /// </summary>
        public static decimal CalcBusiness_HSTCCAAmount( decimal Value, T1Province Province )
        {
            return !IsHSTProvince( Province ) ? 0M : Value;
        }
    }
}
