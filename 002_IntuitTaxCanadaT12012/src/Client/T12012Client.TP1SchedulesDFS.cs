/*
 * Static calculations fill Québec TP1 schedule groups on a T12012Client from other groups on the
 * same client, and in two methods from the spouse as well. CalcScheduleD computes depletion
 * figures in TP96555 and a cascading deduction in TP96532, and totals slip-based amounts into
 * TP1OtherDed[116]. CalcScheduleF fills TP1ScheduleF through a chain of income and deduction
 * totals and three income bands. CalcTP1ScheduleS repairs the names and relations on four
 * TP1STransfer rows, then computes TP1ScheduleS. PreCalcScheduleQ picks a transferrer and a
 * recipient and aligns their TP1ScheduleQ.B[0] choices. The last three methods do nothing unless
 * TP1Calc.B[2] > 0, and each method reads fields that its own earlier steps wrote.
 */
using System;
using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.Engine.Group;

namespace Intuit.Tax.Canada.T12012.Client
{
    public partial class T12012Client : Intuit.Tax.Canada.T1.Client.T1Client, ProFileTL.Client.IGPClient, ProFileTL.Client.IGPClientTaxConstants, ProFileTL.Client.IGPClient4, ProFileTL.Client.IGPClient2, ProFileTL.Client.IClientT1013Batch, ProFileTL.Client.IGPClientTP1XMLBuilder, ProFileTL.Client.IOnlineChanges
    {
        #region Schedule Calculations
        //****************************************************************************
		public static void CalcScheduleD( T12012Client T1Client, T12012Client T1Spouse )
		{
			// mdPro is the 0.25 applied to every RL11/RL15 accumulator, mdRate turns the RL15
			// percentage fields 47/46 into fractions, and mdRate1 is the 0.1 used for TP96555[74].
			const decimal mdPro = 0.25m;
			const decimal mdRate = 100m;
			const decimal mdRate1 = 0.1m;
			// These four accumulators gather per-slip amounts across the loops below and are
			// rounded only when they are added into TP1OtherDed[116].
			decimal lT = 0;
			decimal lS = 0;
			decimal lTEligible = 0;
			decimal lSEligible = 0;

			// Determine if taxpayer has any depletion deductions to claim on Schedule 1
			T1Client.TP96555[0] = T1Client.TP1[68];
			// Field [0] is the base figure, and fields [1] and [2] are the amounts later taken
			// away from it.
			T1Client.TP96555[1] = T1Client.TP1[78];
			T1Client.TP96555[2] = T1Client.TP1[29];
			// [3] combines [1] and [2], and [4] is [0] less [3] passed through CFindPos. [4] must
			// be set here because [73] reads it further down.
			T1Client.TP96555[3] = T1Client.TP96555.Sum(1, 2);
			T1Client.TP96555[4] = MathUtil.CFindPos(T1Client.TP96555[0] - T1Client.TP96555[3]);

			// Calculate Investment Income
			T1Client.TP96555[92] = T1Client.TP96555[77];
			// RL7Summary[14] becomes one of the three fields ([72], [76], [93]) that NCSum totals
			// into [94], which is then subtracted from [92].
			T1Client.TP96555[72] = T1Client.RL7Summary[14];
			T1Client.TP96555[94] = T1Client.TP96555.NCSum(new int []{ 72, 76, 93 });
			T1Client.TP96555[78] = MathUtil.CFindPos(T1Client.TP96555[92] - T1Client.TP96555[94]);
			T1Client.TP96555[95] = T1Client.TP96555[106];
			T1Client.TP96555[101] = T1Client.TP96555[97];
			// [102] is [95] less [101], and [96] is [78] less [102]. Both use FindPos rather than
			// CFindPos.
			T1Client.TP96555[102] = MathUtil.FindPos(T1Client.TP96555[95] - T1Client.TP96555[101]);
			T1Client.TP96555[96] = MathUtil.FindPos(T1Client.TP96555[78] - T1Client.TP96555[102]);

			// Calculate Maximum Depletion Deduction
			T1Client.TP96555[73] = T1Client.TP96555[4];
			// For example, a [73] of 5,000 times 0.1 gives 500 before CDollar rounding.
			T1Client.TP96555[74] = MathUtil.CDollar(T1Client.TP96555[73] * mdRate1);
			// [75] takes the CFindMin of three figures: the deduction claimed [68], the investment
			// figure [96] and the 10% figure [74]. The closing flag reads [75].
			T1Client.TP96555[75] = MathUtil.CFindMinList(new Decimal[]{ T1Client.TP96555[68], T1Client.TP96555[96], T1Client.TP96555[74] });

			// *********************************************************
			// Determine the amount of CWDA which may be deducted in 
			// the taxation year for a depletable property.

			T1Client.TP96532.S[0] = T1Client.T1Info.S[4];
			T1Client.TP96532.S[1] = T1Client.T1Info.S[3];
			T1Client.TP96532.S[2] = T1Client.T1Info.S[1];

			// Depletion Allowance
			T1Client.TP96532[60] = T1Client.TP1[68];
			T1Client.TP96532[61] = T1Client.TP1[78];
			T1Client.TP96532[62] = T1Client.TP1[29];

			// Adjusted Amount on which Depletion Allowance is Based
			T1Client.TP96532[63] = T1Client.TP96532.NCSum( new int[] { 61, 62 } );
			T1Client.TP96532[64] = MathUtil.FindPos( T1Client.TP96532[60] - T1Client.TP96532[63] );
		
			// Net resource profits and investment income
			T1Client.TP96532[32] = T1Client.TP96532.Sum( 27, 31 );

			// Maximum CWDA Deduction
			for ( int i = 0; i < T1Client.RL11Table.GroupCount; i++ )
			{
				// Each RL11 slip adds 25% of CFindPos(field 6 − field 12). A slip with a
				// difference of 1,000 adds 250. The next loop does the same with fields 7 and 13.
				TSingleGroup RL11Table = T1Client.RL11Table[i];
				lT += MathUtil.CFindPos(RL11Table[6] - RL11Table[12]) * mdPro;
			} // for i
		
			for ( int i = 0; i < T1Client.RL11Table.GroupCount; i++ )
			{
				TSingleGroup RL11Table = T1Client.RL11Table[i];
				lS += MathUtil.CFindPos(RL11Table[7] - RL11Table[13]) * mdPro;
			} // for i

			// The RL15 loops work the same way, using fields 56 less 49 and fields 57 less 61.
			for ( int i = 0; i < T1Client.RL15Table.GroupCount; i++ )
			{
				TSingleGroup RL15Table = T1Client.RL15Table[i];
				lTEligible += MathUtil.CFindPos(RL15Table[56] - RL15Table[49]) * mdPro;
			} // for i

			for ( int i = 0; i < T1Client.RL15Table.GroupCount; i++ )
			{
				TSingleGroup RL15Table = T1Client.RL15Table[i];
				lSEligible += MathUtil.CFindPos(RL15Table[57] - RL15Table[61]) * mdPro;
			} // for i

			decimal lFarmFishingLoss1 = 0;
			decimal lFarmFishingLoss2 = 0;

			for ( int i = 0; i < T1Client.RL15Table.GroupCount; i++ )
			{
				TSingleGroup RL15Table = T1Client.RL15Table[i];
				// Each slip's difference is scaled by its field 47 percentage and rounded per
				// slip. A difference of 2,000 with 40 in field 47 adds 2,000 × 40 / 100 = 800. The
				// 25% is applied later in the total.
				lFarmFishingLoss1 += MathUtil.CDollar(MathUtil.CFindPos(RL15Table[35] - RL15Table[53]) * (RL15Table[47] / mdRate));
				lFarmFishingLoss2 += MathUtil.CDollar(MathUtil.CFindPos(RL15Table[36] - RL15Table[60]) * (RL15Table[47] / mdRate));
			} // for i

			// With no spouse this loop is skipped. Otherwise the spouse's own RL15 slips add into
			// the same two accumulators, scaled by field 46 instead of field 47.
			if ( T1Spouse != null )
			for ( int i = 0; i < T1Spouse.RL15Table.GroupCount; i++ )
			{
				TSingleGroup RL15Table = T1Spouse.RL15Table[i];
				lFarmFishingLoss1 += MathUtil.CDollar(MathUtil.CFindPos(RL15Table[35] - RL15Table[53]) * (RL15Table[46] / mdRate));
				lFarmFishingLoss2 += MathUtil.CDollar(MathUtil.CFindPos(RL15Table[36] - RL15Table[60]) * (RL15Table[46] / mdRate));
			} // for i

			// Each term is rounded on its own before the terms are added, so the total can differ
			// by cents from a single rounding. For example, a farm loss total of 800 contributes
			// 200.
			T1Client.TP1OtherDed[116] = MathUtil.CDollar(lFarmFishingLoss1 * mdPro)
				+ MathUtil.CDollar(lFarmFishingLoss2 * mdPro)
				+ MathUtil.CDollar(lT)
				+ MathUtil.CDollar(lS)
				+ MathUtil.CDollar(lTEligible)
				+ MathUtil.CDollar(lSEligible);

			// [33] comes from RL7Summary[6]. It enters the ceiling income [65] and is also the
			// last category amount [50].
			T1Client.TP96532[33] = T1Client.RL7Summary[6];

			T1Client.TP96532[65] = T1Client.TP96532.NCSum( new int[] { 32, 33 } );
			T1Client.TP96532[66] = T1Client.TP96532[64];
			// [67] is the basis [66] times the rate constant. [34] is the ceiling shared by the
			// cascade, the CFindMin of [65] and [67].
			T1Client.TP96532[67] = MathUtil.CDollar( T1Client.TP96532[66] * TaxConstants.TP1ScheduleDCIPRate );
		    T1Client.TP96532[34] = MathUtil.CFindMin( T1Client.TP96532[65], T1Client.TP96532[67] );

			// Line 31000
		    T1Client.TP96532[35] = T1Client.TP96532[27];
		    // Each category line takes the lesser of its own amount and what is left of [34] after
		    // all earlier lines. With CFindMin taking the smaller, [34]=1,000, [35]=600 and
		    // [38]=700 give [36]=600 and [39]=400. When [34] is not positive, every claim is 0.
		    if ( T1Client.TP96532[34] > 0 )
		    {
			    T1Client.TP96532[36] = MathUtil.CFindMin( T1Client.TP96532[34], T1Client.TP96532[35] );
		    }
		    else
		    {
			    T1Client.TP96532[36] = 0;
		    }

			// Line 31100
		    T1Client.TP96532[38] = T1Client.TP96532[28];
		    if ( T1Client.TP96532[34] > 0 )
		    {
			    T1Client.TP96532[39] = MathUtil.CFindMin( MathUtil.CFindPos( T1Client.TP96532[34] - T1Client.TP96532[36] ), T1Client.TP96532[38] );
		    }
		    else
		    {
			    T1Client.TP96532[39] = 0;
		    }
		    T1Client.TP96532[40] = MathUtil.CFindPos( T1Client.TP96532[38] - T1Client.TP96532[39] );

		    // Line 31200
		    T1Client.TP96532[41] = T1Client.TP96532[29];
		    if ( T1Client.TP96532[34] > 0 )
		    {
			    T1Client.TP96532[42] = MathUtil.CFindMin( MathUtil.CFindPos( T1Client.TP96532[34] - T1Client.TP96532[36] - T1Client.TP96532[39] ), T1Client.TP96532[41] );
		    }
		    else
		    {
			    T1Client.TP96532[42] = 0;
		    }
		    T1Client.TP96532[43] = MathUtil.CFindPos( T1Client.TP96532[41] - T1Client.TP96532[42] );

		    // Line 31300
		    T1Client.TP96532[44] = T1Client.TP96532[30];
		    if ( T1Client.TP96532[34] > 0 )
		    {
			    T1Client.TP96532[45] = MathUtil.CFindMin( MathUtil.CFindPos( T1Client.TP96532[34] - T1Client.TP96532[36] - T1Client.TP96532[39] - T1Client.TP96532[42] ), T1Client.TP96532[44] );
		    }
		    else
		    {
			    T1Client.TP96532[45] = 0;
		    }
		    T1Client.TP96532[46] = MathUtil.CFindPos( T1Client.TP96532[44] - T1Client.TP96532[45] );

		    // Line 31400
		    T1Client.TP96532[47] = T1Client.TP96532[31];
		    if ( T1Client.TP96532[34] > 0 )
		    {
			    T1Client.TP96532[48] = MathUtil.CFindMin( MathUtil.CFindPos( T1Client.TP96532[34] - T1Client.TP96532[36] - T1Client.TP96532[39] - T1Client.TP96532[42] - T1Client.TP96532[45] ), T1Client.TP96532[47] );
		    }
		    else
		    {
			    T1Client.TP96532[48] = 0;
		    }
		    T1Client.TP96532[49] = MathUtil.CFindPos( T1Client.TP96532[47] - T1Client.TP96532[48] );

		    // Line 31500
		    T1Client.TP96532[50] = T1Client.TP96532[33];
		    if ( T1Client.TP96532[34] > 0 )
		    {
			    T1Client.TP96532[51] = MathUtil.CFindMin( MathUtil.CFindPos( T1Client.TP96532[34] - T1Client.TP96532[36] - T1Client.TP96532[39] - T1Client.TP96532[42] - T1Client.TP96532[45] - T1Client.TP96532[48] ), T1Client.TP96532[50] );
		    }
		    else
		    {
			    T1Client.TP96532[51] = 0;
		    }
		    T1Client.TP96532[52] = MathUtil.CFindPos( T1Client.TP96532[50] - T1Client.TP96532[51] );

		    // [53] is the total claimed across the six category lines.
		    T1Client.TP96532[53] = T1Client.TP96532.NCSum( new int[] { 36, 39, 42, 45, 48, 51 } );

			// Convert.ToByte on the bool gives 1 when any remainder or the ceiling is positive,
			// and 0 otherwise.
			T1Client.TP96532.B[0] = Convert.ToByte((T1Client.TP96532[40] > 0) || (T1Client.TP96532[43] > 0) || (T1Client.TP96532[46] > 0) || (T1Client.TP96532[49] > 0) || (T1Client.TP96532[52] > 0) || (T1Client.TP96532[34] > 0));

			// ******************Calculations for Schedule 11(D)******************			
			T1Client.TP96555.B[0] = Convert.ToByte( (T1Client.TP96555[91] > 0) || ( T1Client.TP96555[75] > 0 ) );
		} // CalcScheduleD
		//****************************************************************************
		public static void CalcScheduleF( T12012Client T1Client )
		{
			// When the gate is 0, every TP1ScheduleF field keeps whatever value it had before.
			if ( T1Client.TP1Calc.B[2] > 0 )
			{
				// [0] adds Bankrupt[37] to TP1[33]. [4] is left unclamped, so it can be negative.
				T1Client.TP1ScheduleF[0] = T1Client.TP1[33] + T1Client.Bankrupt[37];
				T1Client.TP1ScheduleF[1] = T1Client.TP1[10];
				T1Client.TP1ScheduleF[2] = T1Client.TP1[16];
				T1Client.TP1ScheduleF[3] = T1Client.TP1ScheduleF.Sum( 1, 2 );
				T1Client.TP1ScheduleF[4] = T1Client.TP1ScheduleF[0] - T1Client.TP1ScheduleF[3];
				T1Client.TP1ScheduleF[5] = T1Client.TP1OtherIncome.NCSum( new int[] { 19, 91 } );
				T1Client.TP1ScheduleF[6] = T1Client.TP1[0];
				T1Client.TP1ScheduleF[7] = T1Client.TP1[22];
				T1Client.TP1ScheduleF[69] = T1Client.TP1[203] + T1Client.TP1[217];
				// [8] is TP1[22] less the sum of TP1[203] and TP1[217], passed through CFindPos.
				T1Client.TP1ScheduleF[8] = MathUtil.CFindPos( T1Client.TP1ScheduleF[7] - T1Client.TP1ScheduleF[69] );
				T1Client.TP1ScheduleF[9] = T1Client.TP1[27];
				T1Client.TP1ScheduleF[11] = T1Client.TP1[28];
				T1Client.TP1ScheduleF[12] = T1Client.TP1[29];
				T1Client.TP1ScheduleF[48] = T1Client.TP1OtherIncome[35];
                T1Client.TP1ScheduleF[72] = T1Client.TP1OtherIncome[47];
				T1Client.TP1ScheduleF[49] = T1Client.TP1OtherIncome.NCSum( new int[] { 46, 78, 80 } );
				// [14] totals nine fields, including [48], [72] and the group total [49]. [15]
				// subtracts it from [4] without clamping.
				T1Client.TP1ScheduleF[14] = T1Client.TP1ScheduleF.NCSum( new int[] { 5, 6, 8, 9, 11, 12, 49, 48, 72 } );
				T1Client.TP1ScheduleF[36] = T1Client.T1SocialBenefitsRepayment[10];
				// [50] adds the CFindPos of [69] − [126] to four plain TP1OtherDed fields.
				T1Client.TP1ScheduleF[50] = T1Client.TP1OtherDed.NCSum( new int[] { 20, 22, 7, 93 } )
					+ MathUtil.CFindPos( T1Client.TP1OtherDed[69] - T1Client.TP1OtherDed[126] );
                T1Client.TP1ScheduleF[71] = T1Client.TP1OtherDed[80];
				T1Client.TP1ScheduleF[70] = T1Client.TP1[205];
				T1Client.TP1ScheduleF[15] = T1Client.TP1ScheduleF[4] - T1Client.TP1ScheduleF[14];
				T1Client.TP1ScheduleF[51] = T1Client.TP1OtherDed.NCSum( new int[] { 51, 52, 53, 54, 23, 25, 81, 117, 123, 124 } );
				T1Client.TP1ScheduleF[52] = T1Client.TP1[58];
				T1Client.TP1ScheduleF[53] = T1Client.TP1[60];
				T1Client.TP1ScheduleF[54] = T1Client.TP1[62];
				T1Client.TP1ScheduleF[55] = MathUtil.CFindPos( T1Client.TP1OtherDed[110] - T1Client.TP1OtherDed[105] );
				// A zero TP1[10] selects the eight-field list. The other list drops fields 18, 41
				// and 45.
				if( T1Client.TP1[10] == 0m ) // if Farming
				{
					T1Client.TP1ScheduleF[56] = T1Client.TP1OtherDed.NCSum( new int[] { 18, 19, 36, 37, 39, 41, 45, 63 } );
				}
				else // Fishing
				{					
					T1Client.TP1ScheduleF[56] = T1Client.TP1OtherDed.NCSum( new int[] { 19, 36, 37, 39, 63 } );
				}
				// [57] adds the range from [50] to [56] to [36], [70] and [71]. [58] is the net
				// figure tested by all three bands below.
				T1Client.TP1ScheduleF[57] = T1Client.TP1ScheduleF.Sum(50, 56) + T1Client.TP1ScheduleF.NCSum( new int[] { 36, 70, 71 } );
				T1Client.TP1ScheduleF[58] = T1Client.TP1ScheduleF[15] - T1Client.TP1ScheduleF[57];
				// Only a [58] above Amount1 and up to Amount3 is carried into [59]. Anything
				// outside that band makes [59] 0.
				if ( T1Client.TP1ScheduleF[58] > TaxConstants.TP1ScheduleFAmount1 && T1Client.TP1ScheduleF[58] <= TaxConstants.TP1ScheduleFAmount3 ) {
				    T1Client.TP1ScheduleF[59] = MathUtil.CFindPos( T1Client.TP1ScheduleF[58] );
				}
				else {
				    T1Client.TP1ScheduleF[59] = 0;
				}

				// Note that this line (i.e. 42000), will always be 1%
				T1Client.TP1ScheduleF[60] = TaxConstants.TP1ScheduleFAmount1;
				T1Client.TP1ScheduleF[61] = MathUtil.CFindPos( T1Client.TP1ScheduleF[59] - T1Client.TP1ScheduleF[60] );
				T1Client.TP1ScheduleF[42] = 1;
				if ( T1Client.Bankrupt.B[1] == 1 )
				{
					T1Client.TP1ScheduleF[62] = 0;
				}
				else
				{
					T1Client.TP1ScheduleF[62] = MathUtil.CFindMin( MathUtil.CDollar( T1Client.TP1ScheduleF[61] * 0.01m ), TaxConstants.TP1ScheduleFMax1 );
				}

				T1Client.TP1ScheduleF[44] = 0;

				// In the middle band (above Amount3, up to Amount2) [45] is a flat Max1. Outside
				// that band it is [62] capped at Max1.
				if ( T1Client.TP1ScheduleF[58] > TaxConstants.TP1ScheduleFAmount3 && T1Client.TP1ScheduleF[58] <= TaxConstants.TP1ScheduleFAmount2 )
                {
                    T1Client.TP1ScheduleF[45] = TaxConstants.TP1ScheduleFMax1;
                }
				else
				{
					T1Client.TP1ScheduleF[45] = MathUtil.CFindMin( T1Client.TP1ScheduleF[62], TaxConstants.TP1ScheduleFMax1 );
				}

				T1Client.TP1ScheduleF[63] = TaxConstants.TP1ScheduleFMax1;
				// In the top band, above Amount2, [66] is the excess over Amount2 and [67] is 1%
				// of it capped at Max2. [68] adds [67] to Max1 and caps the sum at Max3, but only
				// when [64] is positive.
				if ( T1Client.TP1ScheduleF[58] > TaxConstants.TP1ScheduleFAmount2 ) 
				{
				    T1Client.TP1ScheduleF[64] = MathUtil.CFindPos( T1Client.TP1ScheduleF[58] );
				}
				else 
				{
				    T1Client.TP1ScheduleF[64] = 0;
				}

				T1Client.TP1ScheduleF[65] = TaxConstants.TP1ScheduleFAmount2;
				T1Client.TP1ScheduleF[66] = MathUtil.CFindPos( T1Client.TP1ScheduleF[64] - T1Client.TP1ScheduleF[65] );
				T1Client.TP1ScheduleF[43] = 1;
				if ( T1Client.Bankrupt.B[1] == 1 )
				{
					T1Client.TP1ScheduleF[67] = 0;
				}
				else
				{
					T1Client.TP1ScheduleF[67] = MathUtil.CFindMin( MathUtil.CDollar( T1Client.TP1ScheduleF[66] * 0.01m ), TaxConstants.TP1ScheduleFMax2 );
				}
				if( T1Client.TP1ScheduleF[64] > 0 )
				{
 					T1Client.TP1ScheduleF[68] = MathUtil.CFindMin( T1Client.TP1ScheduleF.NCSum(new int[] { 67, 63 } ), TaxConstants.TP1ScheduleFMax3 );
				}
				else
				{
					T1Client.TP1ScheduleF[68] = 0;
				}
			}
		} // CalcScheduleF
		//*****************************************************************************
		public static void CalcTP1ScheduleS( T12012Client T1Client )
		{
			// Temp1 holds a relation code: 2 matches mother, 1 matches father and 0 matches
			// neither.
			decimal lMonth, lAge2018, Temp1;

			if ( T1Client.TP1Calc.B[2] > 0 )
			{
				// GroupCount is forced to 4, so exactly four rows are processed and B[1] later
				// records 4.
				T1Client.TP1STransfer.GroupCount = 4;
				TSingleGroup TheGroup;
				for ( int i = 0; i < T1Client.TP1STransfer.GroupCount; i++ )
				{
					TheGroup = T1Client.TP1STransfer[i];			

					// if diagnostic marked transfer and relation didn't match to father or mother get closest match
                    if ((TheGroup.SF[1] & 64) == 64 && !string.IsNullOrEmpty(TheGroup.PeekS(1)))
					{
						// if relation is Mother or Father and the Degree of Relationship 
						// is set for a parent then
						if ( ( ( TheGroup.S[1].ToLower().CompareTo( "Mother".ToLower() ) == 0 ) 
							|| ( TheGroup.S[1].ToLower().CompareTo( "Mère".ToLower() ) == 0 ) )
							&& IsByteInArray( T1Client.TP1CalcRelation.B[2], new byte[] { 1, 2 } ) )
						{
							Temp1 = 2;
						}
						else if ( ( ( TheGroup.S[1].ToLower().CompareTo( "Father".ToLower() ) == 0 ) 
							|| ( TheGroup.S[1].ToLower().CompareTo( "Père".ToLower() ) == 0 ) )
							&& IsByteInArray( T1Client.TP1CalcRelation.B[2], new byte[] { 1, 2 } ) )
						{
							Temp1 = 1;
						}
						else
						{
							Temp1 = 0;
						}

						// Slot 1 (S[1], S[5–7]) is used when its code B[1] equals Temp1. Otherwise
						// any non-zero Temp1 falls back to slot 0 (S[0], S[2–4]) when S[0] is set.
						// For example, "Père" with B[2]=1 gives Temp1=1, and slot 1 is used only
						// if B[1] is 1.
						if ( ( T1Client.TP1CalcRelation.B[1] == Temp1 ) 
							&& ( T1Client.TP1CalcRelation.S[1] != String.Empty ) )
						{
							TheGroup.S[0] = T1Client.TP1CalcRelation.S[1];
							// The row receives slot fields in crossed order: row S[2] gets slot
							// S[6] and row S[3] gets slot S[5]. The slot-0 copy crosses S[3] and
							// S[2] in the same way.
							TheGroup.S[2] = T1Client.TP1CalcRelation.S[6];
							TheGroup.S[3] = T1Client.TP1CalcRelation.S[5];
							TheGroup.S[4] = T1Client.TP1CalcRelation.S[7];
						}
						else if ( ( Temp1 != 0 ) 
							&& ( T1Client.TP1CalcRelation.S[0] != string.Empty ) )
						{
							TheGroup.S[0] = T1Client.TP1CalcRelation.S[0];
							TheGroup.S[2] = T1Client.TP1CalcRelation.S[3];
							TheGroup.S[3] = T1Client.TP1CalcRelation.S[2];
							TheGroup.S[4] = T1Client.TP1CalcRelation.S[4];
						}
					} // if diagnostic marked transfer
                    else if ((TheGroup.SF[0] & 64) == 64 && !string.IsNullOrEmpty(TheGroup.PeekS(0)))
					{
						// System to change the Degree of Relationship based on the transfer name, 
						// assuming that it is different from the one set for the mother or father.
						if ( !string.IsNullOrEmpty(T1Client.TP1CalcRelation.S[1]) 
							&& ( TheGroup.S[0].ToLower().CompareTo( T1Client.TP1CalcRelation.S[1].ToLower() ) == 0 ) )
						{
							Temp1 = T1Client.TP1CalcRelation.B[1];
							TheGroup.S[2] = T1Client.TP1CalcRelation.S[6];
							TheGroup.S[3] = T1Client.TP1CalcRelation.S[5];
							TheGroup.S[4] = T1Client.TP1CalcRelation.S[7];
						}
						else if ( !string.IsNullOrEmpty(T1Client.TP1CalcRelation.S[0]) 
							&&	( TheGroup.S[0].ToLower().CompareTo( T1Client.TP1CalcRelation.S[0].ToLower() ) == 0 ) )
						{
							Temp1 = T1Client.TP1CalcRelation.B[0];
							TheGroup.S[2] = T1Client.TP1CalcRelation.S[3];
							TheGroup.S[3] = T1Client.TP1CalcRelation.S[2];
							TheGroup.S[4] = T1Client.TP1CalcRelation.S[4];
						}
						else
						{
							Temp1 = 0;
						}

						// Only codes 2 and 1 overwrite S[1] with a resource string. Any other code
						// leaves the relation text as it was.
						if ( Temp1 == 2 )
						{
							TheGroup.S[1] = T1Client.ResourceStrings[T12012Main.mstMother];
						}
						else if ( Temp1 == 1 )
						{   
							TheGroup.S[1] = T1Client.ResourceStrings[T12012Main.mstFather];
						}
					}

					// B[0] becomes 3 only if the final S[1] equals one of the four words, ignoring
					// case. A resource string written above therefore counts only if it matches
					// one of them.
					if ( ( TheGroup.S[1].ToLower().CompareTo( "Mother".ToLower() ) == 0 )
						|| ( TheGroup.S[1].ToLower().CompareTo( "Mère".ToLower() ) == 0 )
						|| ( TheGroup.S[1].ToLower().CompareTo( "Father".ToLower() ) == 0 )
						|| ( TheGroup.S[1].ToLower().CompareTo( "Père".ToLower() ) == 0 ) )
					{
						TheGroup.B[0] = 3;
					}
					else
					{
						TheGroup.B[0] = 0;
					}
				}

				// *******************Calculations for Schedule 11(S)*******************
				T1Client.TP1ScheduleS[0] = TaxConstants.TP1STransferContributionParental;
				// For example, if FindMonth returns 4 and the monthly constant were 100, R[15]
				// would be 400. That figure applies only when the computed age is exactly 18.
				lAge2018 = MathUtil.FindAge(TaxConstants.EndOfTaxYear, T1Client.T1Info[3], 0);
				if ( lAge2018 == 18 )
				{
					T1Client.TP1ScheduleS.R[13] = TaxConstants.TP1SMonthlyTransferContributionParental;
					T1Client.TP1ScheduleS.R[14] = MathUtil.FindMonth( T1Client.T1Info[3] );
					T1Client.TP1ScheduleS.R[15] = MathUtil.CDollar( T1Client.TP1ScheduleS.R[13] * T1Client.TP1ScheduleS.R[14] );
					lMonth = T1Client.TP1ScheduleS.R[15];
				}
				else
				{
					// At any other age fields 13–15 are cleared, so no monthly amount reaches [3].
					T1Client.TP1ScheduleS.ClearReals( new int[] { 13, 14, 15 } );
					lMonth = 0;
				}
				// Both conditions must hold. Otherwise fields 1–3 and 10–12 are cleared, so [4] is
				// computed from cleared values.
				if ( ( T1Client.RL8Summary[1] > 0 ) 
					&& ( lAge2018 >= 18 ) )
				{
					T1Client.TP1ScheduleS[1] = T1Client.RL8Summary[1];
					T1Client.TP1ScheduleS[2] = T1Client.TP1ScheduleS.Sum(0, 1);
					T1Client.TP1ScheduleS[3] = lMonth;
					T1Client.TP1ScheduleS.R[10] = T1Client.TP1.R[48];
					// R[12] is R[41] times 5, and R[11] totals [3], [10] and [12].
					T1Client.TP1ScheduleS.R[12] = MathUtil.CDollar( T1Client.TP1ScheduleS.R[41] * 5);
					T1Client.TP1ScheduleS.R[11] = T1Client.TP1ScheduleS.NCSum( new int[] { 3, 10, 12 }  );
				}
				else
				{
					T1Client.TP1ScheduleS.ClearReals( new int[] { 1, 2, 3, 10, 11, 12} );
				}
				// [4] is [2] less [11]. [6] applies the transfer rate to TP1[85], and [7] is [4]
				// less [6]. Both [4] and [7] pass through CFindPos.
				T1Client.TP1ScheduleS[4] = MathUtil.CFindPos( T1Client.TP1ScheduleS[2] - T1Client.TP1ScheduleS[11] );
				T1Client.TP1ScheduleS[5] = T1Client.TP1[85];
				T1Client.TP1ScheduleS[6] = MathUtil.CDollar( T1Client.TP1ScheduleS[5] * TaxConstants.TP1STransferRate);
				T1Client.TP1ScheduleS[7] = MathUtil.CFindPos( T1Client.TP1ScheduleS[4] - T1Client.TP1ScheduleS[6] );

				T1Client.TP1ScheduleS.B[1] = (byte)T1Client.TP1STransfer.GroupCount;
            }
		} // CalcTP1ScheduleS
		//*****************************************************************************
		public static void PreCalcScheduleQ( T12012Client T1Client, T12012Client T1Spouse )
		{
			if ( T1Client.TP1Calc.B[2] > 0 )
			{
				// **********************Designate Spouses**************************
				// 				Setting designation explicit for Québec Spreadsheet.

				T12012Client TheTransferrer, TheRecipient;
				// The spouse becomes the transferrer only when bit 64 is set in its T1032 Changes.
				// Otherwise the client is the transferrer and the recipient may be null.
				if ( ( T1Spouse != null ) 
					&& ( ( (int)((TPrimativeGroup)(T1Spouse.T1032)).Changes & 64 ) != 0 ) )
				{
					TheTransferrer = T1Spouse;
					TheRecipient = T1Client;
				}
				else
				{
					TheTransferrer = T1Client;
					TheRecipient = T1Spouse;
				}

				// Determines if the Transferor or Recipient's name should be included in the XML file
				if ( T1Spouse != null )
				{
					// The recipient is checked first, so it wins when both have BF[0] bit 0x1 set.
					// The other side gets 1 if the checked side holds 2, and 2 for any other
					// value.
					if( ( TheRecipient.TP1ScheduleQ.BF[0] & 0x1 ) == 0x1)
					{
						TheTransferrer.TP1ScheduleQ.B[0] = 
							( ( TheRecipient.TP1ScheduleQ.B[0] == (Byte)2 ) ? 
							(Byte)1 : (Byte)2 );
					}
					else if( ( TheTransferrer.TP1ScheduleQ.BF[0] & 0x1 ) == 0x1 )
					{
                        TheRecipient.TP1ScheduleQ.B[0] =
                            ((TheTransferrer.TP1ScheduleQ.B[0] == (Byte)2) ?
                            (Byte)1 : (Byte)2);
                    }
					else
					{
						// Not checked so use Spouse transfer method.
						TheTransferrer.TP1ScheduleQ.B[0] = TheTransferrer.T1032.B[0];
						TheRecipient.TP1ScheduleQ.B[0] = TheRecipient.T1032.B[0];
					}
				} 
				else // Single
				{
					// With no spouse, TheTransferrer is always T1Client, so only the client's
					// choice is copied.
					TheTransferrer.TP1ScheduleQ.B[0] = TheTransferrer.T1032.B[0];
				}

				// T1Info.S[3] and S[23] are copied into RetirementIncomeTransfer for the client,
				// and for the spouse when present.
				T1Client.RetirementIncomeTransfer.S[1] = T1Client.T1Info.S[3];
				T1Client.RetirementIncomeTransfer.S[2] = T1Client.T1Info.S[23];

				if ( T1Spouse != null )
				{
					T1Spouse.RetirementIncomeTransfer.S[1] = T1Spouse.T1Info.S[3];
					T1Spouse.RetirementIncomeTransfer.S[2] = T1Spouse.T1Info.S[23];
				}
			}
		} // PreCalcScheduleQ
		#endregion Schedule Calculations
    } // T12012Client
} // Intuit.Tax.Canada.T12012.Client
