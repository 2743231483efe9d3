/*
 * Static calculation steps fill tax-form groups on a T12012Client in place, reading totals from
 * related forms and slip tables and writing results that later lines of the same method or other
 * methods read back. CalcTP1TotalIncome_CalcScheduleG works through a run of TP1Capital tables: it
 * nets each row, sums the columns into TP1CapitalSummary and mirrors the rows or a summary row
 * into the matching TP1SG display table before totalling Schedule G.
 * CalcTP1TotalIncome_CalcLine103EmploymentExpenses runs CalcTP78, CalcTP1TotalIncome_CalcTP66 and
 * CalcTP1TotalIncome_CalcTP76 first, then totals TP1OtherDed and posts the result to TP1 and the
 * e-file group. A last helper sums qualifying RL1 rows.
 */
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.ProfileSupport.Util;
using ProFileTL.Client;
using ProFileTL.Field;
using ProFileTL.File;
using ProFileTL.Group;
using ProFileTL.Util;

namespace Intuit.Tax.Canada.T12012.Client
{
	public partial class T12012Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder, IOnlineChanges
	{
		
		/// <summary>
		/// Works section by section because later Schedule G totals read cells written earlier. For
		/// example, [14] reads [76], [83], [88], [99] and [1]; [50] reads [22], [28] and [46]; [95]
		/// reads [93]. Moving a section below its readers leaves stale values.
		/// </summary>
		public static void CalcTP1TotalIncome_CalcScheduleG(T12012Client T1Client)
		{
			// Totals
			int row = 0;
			// Each share row's column 6 is column 3 minus columns 4 and 5, e.g. 1,000 − 300 − 50 =
			// 650. SumSlips below then totals the computed column.
			for( row = 0; row < T1Client.TP1CapitalSharesTable.GroupCount; row++ )
			{
				TSingleGroup tg = T1Client.TP1CapitalSharesTable[ row ];
				tg.R[ 6 ] = tg.R[ 3 ] - tg.R[ 4 ] - tg.R[ 5 ];
			}
			// RL18 boxes 3 to 5 are kept apart in cells 40 to 42 and netted into 43, then added to
			// the table sums, so cells 0 to 3 hold slips plus RL18.
			T1Client.TP1CapitalSummary.R[ 40 ] = SumRL18Box( T1Client, 3 );
			T1Client.TP1CapitalSummary.R[ 41 ] = SumRL18Box( T1Client, 4 );
			T1Client.TP1CapitalSummary.R[ 42 ] = SumRL18Box( T1Client, 5 );
			T1Client.TP1CapitalSummary[ 43 ] = T1Client.TP1CapitalSummary[ 40 ] - T1Client.TP1CapitalSummary[ 41 ] - T1Client.TP1CapitalSummary[ 42 ];
			T1Client.TP1CapitalSummary[ 0 ] = T1Client.TP1CapitalSharesTable.SumSlips( 3 ) + T1Client.TP1CapitalSummary[ 40 ];
			T1Client.TP1CapitalSummary[ 1 ] = T1Client.TP1CapitalSharesTable.SumSlips( 4 ) + T1Client.TP1CapitalSummary[ 41 ];
			T1Client.TP1CapitalSummary[ 2 ] = T1Client.TP1CapitalSharesTable.SumSlips( 5 ) + T1Client.TP1CapitalSummary[ 42 ];
			T1Client.TP1CapitalSummary[ 3 ] = T1Client.TP1CapitalSharesTable.SumSlips( 6 ) + T1Client.TP1CapitalSummary[ 43 ];
			// A single share row with no RL18 net is linked row for row into the display table.
			// Otherwise the display shows one summary row. Only the shares section also checks
			// summary cell 43, so RL18 amounts alone force the summary form.
			if( T1Client.TP1CapitalSharesTable.GroupCount < 2 && T1Client.TP1CapitalSummary[ 43 ] == 0 )
			{
				T1TaxUtil.LinkAndCopyTables( T1Client.TP1CapitalSharesTable, T1Client.TP1SGSharesTable, new int[] { 1, 2, 3, 4, 5, 6 }, new int[] { 1 }, new int[ 0 ], false );
			}
			else
			{
				// Existing single-row links are dropped before row 0 is rewritten as a summary, so
				// a copy link cannot overwrite the summary values.
				CalcTP1TotalIncome_CalcScheduleG_RemoveSingleLinks( new TExpandingGroup[] { T1Client.TP1CapitalSharesTable }, T1Client.TP1SGSharesTable );
				T1Client.TP1SGSharesTable.CheckGroup( 0 );
				TSingleGroup sharesDisplayRow = T1Client.TP1SGSharesTable[ 0 ];
				sharesDisplayRow.S[ 1 ] = T1Client.ResourceStrings[ T12012Main.mstPerSummary ];
				sharesDisplayRow.R[ 1 ] = 0;
				sharesDisplayRow.R[ 2 ] = 0;
				for( int i = 3; i <= 6; i++ )
				{
					// Display columns 3 to 6 take summary cells 0 to 3, shifted by i − 3.
					sharesDisplayRow.R[ i ] = T1Client.TP1CapitalSummary[ i - 3 ];
				}
			}
			// Shares gain on Schedule G adds T1170 field 9 to the net summary cell 3.
			T1Client.TP1ScheduleG[ 76 ] = T1Client.TP1CapitalSummary[ 3 ] + T1Client.T1170[ 9 ];

			// CORP BONDS
			for( row = 0; row < T1Client.TP1CapitalBondsTable.GroupCount; row++ )
			{
				TSingleGroup tg = T1Client.TP1CapitalBondsTable[ row ];
				// Bonds carry one more leading column than shares, so the net lands in column 7
				// and summary cells 4 to 7 line up with display columns 4 to 7 without an offset.
				tg.R[ 7 ] = tg.R[ 4 ] - tg.R[ 5 ] - tg.R[ 6 ];
			}
			T1Client.TP1CapitalSummary[ 4 ] = T1Client.TP1CapitalBondsTable.SumSlips( 4 );
			T1Client.TP1CapitalSummary[ 5 ] = T1Client.TP1CapitalBondsTable.SumSlips( 5 );
			T1Client.TP1CapitalSummary[ 6 ] = T1Client.TP1CapitalBondsTable.SumSlips( 6 );
			T1Client.TP1CapitalSummary[ 7 ] = T1Client.TP1CapitalBondsTable.SumSlips( 7 );
			if( T1Client.TP1CapitalBondsTable.GroupCount < 2 )
			{
				T1TaxUtil.LinkAndCopyTables( T1Client.TP1CapitalBondsTable, T1Client.TP1SGBondsTable, new int[] { 1, 2, 3, 4, 5, 6, 7 }, new int[] { 1 }, new int[0], false );
			}
			else
			{
				CalcTP1TotalIncome_CalcScheduleG_RemoveSingleLinks( new TExpandingGroup[] { T1Client.TP1CapitalBondsTable }, T1Client.TP1SGBondsTable );
				T1Client.TP1SGBondsTable.CheckGroup( 0 );
				TSingleGroup bondsDisplayRow = T1Client.TP1SGBondsTable[ 0 ];
				bondsDisplayRow.S[ 1 ] = T1Client.ResourceStrings[ T12012Main.mstPerSummary ];
				bondsDisplayRow.R[ 1 ] = 0;
				bondsDisplayRow.R[ 2 ] = 0;
				bondsDisplayRow.R[ 3 ] = 0;
				for( int i = 4; i <= 7; i++ )
				{
					bondsDisplayRow.R[ i ] = T1Client.TP1CapitalSummary[ i ];
				}
			}
			T1Client.TP1ScheduleG[ 83 ] = T1Client.TP1CapitalSummary[ 7 ] + T1Client.T1170[ 10 ];

			// CORP REALESTATE
			for( row = 0; row < T1Client.TP1CapitalRealEstateTable.GroupCount; row++ )
			{
				TSingleGroup tg = T1Client.TP1CapitalRealEstateTable[ row ];
				tg.R[ 5 ] = tg.R[ 2 ] - tg.R[ 3 ] - tg.R[ 4 ];
			}
			T1Client.TP1CapitalSummary[ 8 ] = T1Client.TP1CapitalRealEstateTable.SumSlips( 2 );
			T1Client.TP1CapitalSummary[ 9 ] = T1Client.TP1CapitalRealEstateTable.SumSlips( 3 );
			T1Client.TP1CapitalSummary[ 10 ] = T1Client.TP1CapitalRealEstateTable.SumSlips( 4 );
			T1Client.TP1CapitalSummary[ 11 ] = T1Client.TP1CapitalRealEstateTable.SumSlips( 5 );
			if( T1Client.TP1CapitalRealEstateTable.GroupCount < 2 )
			{
				// Real estate display columns 2 to 5 map to summary cells 8 to 11 through i + 6.
				T1TaxUtil.LinkAndCopyTables( T1Client.TP1CapitalRealEstateTable, T1Client.TP1SGRealEstateTable, new int[] { 1, 2, 3, 4, 5 }, new int[] { 1 }, new int[0], false );
			}
			else
			{
				CalcTP1TotalIncome_CalcScheduleG_RemoveSingleLinks( new TExpandingGroup[] { T1Client.TP1CapitalRealEstateTable }, T1Client.TP1SGRealEstateTable );
				T1Client.TP1SGRealEstateTable.CheckGroup( 0 );
				TSingleGroup realEstateDisplayRow = T1Client.TP1SGRealEstateTable[ 0 ];
				realEstateDisplayRow.S[ 1 ] = T1Client.ResourceStrings[ T12012Main.mstPerSummary ];
				realEstateDisplayRow.R[ 1 ] = 0;
				for( int i = 2; i <= 5; i++ )
				{
					realEstateDisplayRow.R[ i ] = T1Client.TP1CapitalSummary[ i + 6 ];
				}
			}
			T1Client.TP1ScheduleG[ 88 ] = T1Client.TP1CapitalSummary[ 11 ];

			// CORP PERSONALPROPERTY
			for( row = 0; row < T1Client.TP1CapitalPersonalPropertyTable.GroupCount; row++ )
			{
				TSingleGroup tg = T1Client.TP1CapitalPersonalPropertyTable[ row ];
				// A row linked to a TP274 single keeps the column 5 that link supplies; only
				// unlinked rows compute column 5 themselves.
				if( tg.FindLinkSingle( T1Client.TP274 ) == null )
				{
					tg.R[ 5 ] = MathUtil.CFindPos( tg.R[ 2 ] - tg.R[ 3 ] - tg.R[ 4 ] );
				}
			}
			T1Client.TP1CapitalSummary[ 12 ] = T1Client.TP1CapitalPersonalPropertyTable.SumSlips( 2 );
			T1Client.TP1CapitalSummary[ 13 ] = T1Client.TP1CapitalPersonalPropertyTable.SumSlips( 3 );
			T1Client.TP1CapitalSummary[ 14 ] = T1Client.TP1CapitalPersonalPropertyTable.SumSlips( 4 );
			T1Client.TP1CapitalSummary[ 15 ] = T1Client.TP1CapitalPersonalPropertyTable.SumSlips( 5 );
			if( T1Client.TP1CapitalPersonalPropertyTable.GroupCount < 2 )
			{
				T1TaxUtil.LinkAndCopyTables( T1Client.TP1CapitalPersonalPropertyTable, T1Client.TP1SGPersonalPropertyTable, new int[] { 1, 2, 3, 4, 5 }, new int[] { 1 }, new int[0], false );
			}
			else
			{
				CalcTP1TotalIncome_CalcScheduleG_RemoveSingleLinks( new TExpandingGroup[] { T1Client.TP1CapitalPersonalPropertyTable }, T1Client.TP1SGPersonalPropertyTable );
				T1Client.TP1SGPersonalPropertyTable.CheckGroup( 0 );
				TSingleGroup perPropDisplayRow = T1Client.TP1SGPersonalPropertyTable[ 0 ];
				perPropDisplayRow.S[ 1 ] = T1Client.ResourceStrings[ T12012Main.mstPerSummary ];
				perPropDisplayRow.R[ 1 ] = 0;
				for( int i = 2; i <= 5; i++ )
				{
					// Personal-property display columns 2 to 5 map to summary cells 12 to 15
					// through i + 10.
					perPropDisplayRow.R[ i ] = T1Client.TP1CapitalSummary[ i + 10 ];
				}
			}
			T1Client.TP1ScheduleG[ 99 ] = T1Client.TP1CapitalSummary[ 15 ];

			// CORP- LPP
			for( row = 0; row < T1Client.TP1CapitalLPPTable.GroupCount; row++ )
			{
				TSingleGroup tg = T1Client.TP1CapitalLPPTable[ row ];
				tg.R[ 5 ] = tg.R[ 2 ] - tg.R[ 3 ] - tg.R[ 4 ];
			}
			T1Client.TP1CapitalSummary[ 16 ] = T1Client.TP1CapitalLPPTable.SumSlips( 2 );
			T1Client.TP1CapitalSummary[ 17 ] = T1Client.TP1CapitalLPPTable.SumSlips( 3 );
			T1Client.TP1CapitalSummary[ 18 ] = T1Client.TP1CapitalLPPTable.SumSlips( 4 );
			T1Client.TP1CapitalSummary[ 19 ] = T1Client.TP1CapitalLPPTable.SumSlips( 5 );
			// This section keeps per-row links for up to two rows, where the other sections switch
			// to a summary row once there are two.
			if( T1Client.TP1CapitalLPPTable.GroupCount < 3 )
			{
				T1TaxUtil.LinkAndCopyTables( T1Client.TP1CapitalLPPTable, T1Client.TP1SGLPPTable, new int[] { 1, 2, 3, 4, 5 }, new int[] { 1 }, new int[0], false );
			}
			else
			{
				CalcTP1TotalIncome_CalcScheduleG_RemoveSingleLinks( new TExpandingGroup[] { T1Client.TP1CapitalLPPTable }, T1Client.TP1SGLPPTable );
				T1Client.TP1SGLPPTable.CheckGroup( 0 );
				TSingleGroup lppDisplayRow = T1Client.TP1SGLPPTable[ 0 ];
				lppDisplayRow.S[ 1 ] = T1Client.ResourceStrings[ T12012Main.mstPerSummary ];
				lppDisplayRow.R[ 1 ] = 0;
				for( int i = 2; i <= 5; i++ )
				{
					// LPP display columns 2 to 5 map to summary cells 16 to 19 through i + 14.
					lppDisplayRow.R[ i ] = T1Client.TP1CapitalSummary[ i + 14 ];
				}
			}
			T1Client.TP1ScheduleG[ 104 ] = T1Client.TP1CapitalSummary[ 19 ];

			// Field 47 takes the negated LPP net through CFindPos. Fields 51 to 53 copy T1A fields
			// 121 to 123 (offset 70), field 54 totals them, and field 55 is 47 minus 54 through
			// CFindPos.
			T1Client.TP1012A[ 47 ] = MathUtil.CFindPos( -T1Client.TP1ScheduleG[ 104 ] );
			for( int i = 51; i <= 53; i++ )
			{
				T1Client.TP1012A[ i ] = T1Client.T1A[ i + 70 ];
			}
			T1Client.TP1012A[ 54 ] = T1Client.TP1012A.Sum( 51, 53 );
			T1Client.TP1012A[ 55 ] = MathUtil.CFindPos( T1Client.TP1012A[ 47 ] - T1Client.TP1012A[ 54 ] );
			// Must run after TP1012A is filled, since the LPP-applied calculation sits between
			// these lines and the read of TP1LPP[24] below.
			CalcTP1TotalIncome_CalcScheduleG_CalcLPPApplied( T1Client );

			if( T1Client.TP1ScheduleG[ 104 ] > 0 )
			{
				// When the LPP net is positive, the amount applied is CFindMin of TP1LPP[24] and
				// that net. Otherwise it is zero. Cell 1 keeps the remainder, e.g. net 800 and 300
				// available give 300 applied and 500 left.
				T1Client.TP1ScheduleG[ 10 ] = MathUtil.CFindMin( T1Client.TP1LPP[ 24 ], T1Client.TP1ScheduleG[ 104 ] );
			}
			else
			{
				T1Client.TP1ScheduleG[ 10 ] = decimal.Zero;
			}
			T1Client.TP1ScheduleG[ 1 ] = MathUtil.CFindPos( T1Client.TP1ScheduleG[ 104 ] - T1Client.TP1ScheduleG[ 10 ] );
			T1Client.TP1ScheduleG[ 12 ] = ( SumRL3Box( T1Client, 10 ) ) + ( SumRL15Box( T1Client, 22, 0, false ) - SumRL15Box( T1Client, 24, 0, false ) ) + ( SumRL16Box( T1Client, 1 ) - SumRL16Box( T1Client, 7 ) - SumRL16Box( T1Client, 8 ) - SumRL16Box( T1Client, 21 ) ) + T1Client.RL25Summary[ 2 ] + SumTP1ForeignBox( T1Client, 14 );
			T1Client.TP1ScheduleG.R[ 25 ] = T1Client.TP1129Election.R[ 5 ];
			// The LPP share enters this sum through cell 1, after the applied amount, not through
			// cell 104.
			T1Client.TP1ScheduleG[ 14 ] = T1Client.TP1ScheduleG.NCSum( new int[] { 76, 83, 88, 99, 1, 12, 13, 25 } );
			T1Client.TP1ScheduleG[ 15 ] = T1Client.TP2321[ 32 ];
			T1Client.TP1ScheduleG[ 16 ] = T1Client.TP1ScheduleG[ 14 ] - T1Client.TP1ScheduleG[ 15 ];
			T1Client.TP1ScheduleG[ 17 ] = T1Client.T2017.NCSum( new int[] { 42, 62 } );
			T1Client.TP1ScheduleG[ 18 ] = T1Client.TP1ScheduleG[ 16 ] - T1Client.TP1ScheduleG[ 17 ];
			T1Client.TP1ScheduleG[ 19 ] = T1Client.T2017.NCSum( new int[] { 25, 18, 13 } );
			T1Client.TP1ScheduleG[ 20 ] = T1Client.T2017.NCSum( new int[] { 20, 26, 61 } );
			T1Client.TP1ScheduleG[ 21 ] = MathUtil.CFindPos( T1Client.TP1ScheduleG[ 19 ] - T1Client.TP1ScheduleG[ 20 ] );
			T1Client.TP1ScheduleG[ 22 ] = T1Client.TP1ScheduleG.NCSum( new int[] { 18, 21 } );

			// COOP PT
			for( row = 0; row < T1Client.TP1CapitalResourceTable.GroupCount; row++ )
			{
				TSingleGroup tg = T1Client.TP1CapitalResourceTable[ row ];
				tg.R[ 6 ] = tg.R[ 3 ] - tg.R[ 4 ] - tg.R[ 5 ];
			}
			T1Client.TP1CapitalSummary[ 20 ] = T1Client.TP1CapitalResourceTable.SumSlips( 3 );
			T1Client.TP1CapitalSummary[ 21 ] = T1Client.TP1CapitalResourceTable.SumSlips( 4 );
			T1Client.TP1CapitalSummary[ 22 ] = T1Client.TP1CapitalResourceTable.SumSlips( 5 );
			T1Client.TP1CapitalSummary[ 23 ] = T1Client.TP1CapitalResourceTable.SumSlips( 6 );
			if( T1Client.TP1CapitalResourceTable.GroupCount < 2 )
			{
				T1TaxUtil.LinkAndCopyTables( T1Client.TP1CapitalResourceTable, T1Client.TP1SGResourceTable, new int[] { 1, 2, 3, 4, 5, 6 }, new int[] { 1 }, new int[0], false );
			}
			else
			{
				CalcTP1TotalIncome_CalcScheduleG_RemoveSingleLinks( new TExpandingGroup[] { T1Client.TP1CapitalResourceTable }, T1Client.TP1SGResourceTable );
				T1Client.TP1SGResourceTable.CheckGroup( 0 );
				TSingleGroup resourceDisplayRow = T1Client.TP1SGResourceTable[ 0 ];
				resourceDisplayRow.S[ 1 ] = T1Client.ResourceStrings[ T12012Main.mstPerSummary ];
				resourceDisplayRow.R[ 1 ] = 0;
				resourceDisplayRow.R[ 2 ] = 0;
				for( int i = 3; i <= 6; i++ )
				{
					// Resource display columns 3 to 6 map to summary cells 20 to 23 through i +
					// 17.
					resourceDisplayRow.R[ i ] = T1Client.TP1CapitalSummary[ i + 17 ];
				}
			}
			T1Client.TP1ScheduleG[ 111 ] = T1Client.TP1CapitalSummary[ 23 ];

			// QFP
			// LINE 118
			for( row = 0; row < T1Client.TP1CapitalQFPTable.GroupCount; row++ )
			{
				TSingleGroup tg = T1Client.TP1CapitalQFPTable[ row ];
				tg.R[ 5 ] = tg.R[ 2 ] - tg.R[ 3 ] - tg.R[ 4 ];
			}
			// Summary cells are assigned QFP 24–27, fish 32–35 and the table named QSBCS 28–31.
			// This does not follow the order of the sections.
			T1Client.TP1CapitalSummary[ 24 ] = T1Client.TP1CapitalQFPTable.SumSlips( 2 );
			T1Client.TP1CapitalSummary[ 25 ] = T1Client.TP1CapitalQFPTable.SumSlips( 3 );
			T1Client.TP1CapitalSummary[ 26 ] = T1Client.TP1CapitalQFPTable.SumSlips( 4 );
			T1Client.TP1CapitalSummary[ 27 ] = T1Client.TP1CapitalQFPTable.SumSlips( 5 );

			// FISH PROPERTY
			for( row = 0; row < T1Client.TP1CapitalFishTable.GroupCount; row++ )
			{
				TSingleGroup tg = T1Client.TP1CapitalFishTable[ row ];
				tg.R[ 5 ] = tg.R[ 2 ] - tg.R[ 3 ] - tg.R[ 4 ];
			}
			T1Client.TP1CapitalSummary[ 32 ] = T1Client.TP1CapitalFishTable.SumSlips( 2 );
			T1Client.TP1CapitalSummary[ 33 ] = T1Client.TP1CapitalFishTable.SumSlips( 3 );
			T1Client.TP1CapitalSummary[ 34 ] = T1Client.TP1CapitalFishTable.SumSlips( 4 );
			T1Client.TP1CapitalSummary[ 35 ] = T1Client.TP1CapitalFishTable.SumSlips( 5 );

			// FP- 2006 FP
			for( row = 0; row < T1Client.TP1CapitalQSBCSTable.GroupCount; row++ )
			{
				TSingleGroup tg = T1Client.TP1CapitalQSBCSTable[ row ];
				tg.R[ 6 ] = tg.R[ 3 ] - tg.R[ 4 ] - tg.R[ 5 ];
			}
			T1Client.TP1CapitalSummary[ 28 ] = T1Client.TP1CapitalQSBCSTable.SumSlips( 3 );
			T1Client.TP1CapitalSummary[ 29 ] = T1Client.TP1CapitalQSBCSTable.SumSlips( 4 );
			T1Client.TP1CapitalSummary[ 30 ] = T1Client.TP1CapitalQSBCSTable.SumSlips( 5 );
			T1Client.TP1CapitalSummary[ 31 ] = T1Client.TP1CapitalQSBCSTable.SumSlips( 6 );
			// Cells 36 to 39 add the three tables column by column in the order QFP, fish, QSBCS.
			// Cell 39, the combined net, feeds Schedule G cell 117.
			T1Client.TP1CapitalSummary[ 36 ] = T1Client.TP1CapitalSummary.NCSum( new int[] { 24, 32, 28 } );
			T1Client.TP1CapitalSummary[ 37 ] = T1Client.TP1CapitalSummary.NCSum( new int[] { 25, 33, 29 } );
			T1Client.TP1CapitalSummary[ 38 ] = T1Client.TP1CapitalSummary.NCSum( new int[] { 26, 34, 30 } );
			T1Client.TP1CapitalSummary[ 39 ] = T1Client.TP1CapitalSummary.NCSum( new int[] { 27, 35, 31 } );
			T1Client.TP1ScheduleG[ 117 ] = T1Client.TP1CapitalSummary[ 39 ];
			// This display has one summary row whatever the table sizes, with no per-row link
			// branch.
			T1Client.TP1SGQFPTable.CheckGroup( 0 );
			TSingleGroup displayRow = T1Client.TP1SGQFPTable[ 0 ];
			displayRow.R[ 0 ] = 0;
			displayRow.R[ 1 ] = 0;
			displayRow.R[ 2 ] = T1Client.TP1CapitalSummary[ 36 ];
			displayRow.R[ 3 ] = T1Client.TP1CapitalSummary[ 37 ];
			displayRow.R[ 4 ] = T1Client.TP1CapitalSummary[ 38 ];
			displayRow.R[ 5 ] = T1Client.TP1CapitalSummary[ 39 ];
			// The label depends only on columns 2 to 4. A row that has only a net value in column
			// 5 gets its label cleared.
			if( displayRow.R[ 2 ] > 0 || displayRow.R[ 3 ] > 0 || displayRow.R[ 4 ] > 0 )
			{
				displayRow.S[ 1 ] = T1Client.ResourceStrings[ T12012Main.mstPerSummary ];
			}
			else
			{
				displayRow.ClearStrings( new int[] { 1 } );
			}

			// Each flag becomes 1 when the net of QFP, fish or QSBCS is positive, else 0.
			T1Client.TP1ScheduleG.B[ 2 ] = System.Convert.ToByte( T1Client.TP1CapitalSummary[ 27 ] > 0 );
			T1Client.TP1ScheduleG.B[ 3 ] = System.Convert.ToByte( T1Client.TP1CapitalSummary[ 35 ] > 0 );
			T1Client.TP1ScheduleG.B[ 4 ] = System.Convert.ToByte( T1Client.TP1CapitalSummary[ 31 ] > 0 );

			// END TP FORM TP-1
			T1Client.TP1ScheduleG[ 26 ] = SumRL15Box( T1Client, 22, 0, true ) - SumRL15Box( T1Client, 24, 0, true );
			T1Client.TP1ScheduleG[ 28 ] = T1Client.TP1ScheduleG.NCSum( new int[] { 111, 26, 27 } );
			// RL15 boxes 22 and 24 are summed here with the true flag, while cell 12 earlier used
			// false, so the two cells take separate passes over the same boxes.
			T1Client.TP1ScheduleG[ 3 ] = ( SumRL15Table( T1Client, 9 ) + SumRL15Table( T1Client, 21 ) - SumRL15Table( T1Client, 23 ) - SumRL15Table( T1Client, 10 ) ) + SumRL16Box( T1Client, 7 ) + SumRL16Box( T1Client, 8 ) + T1Client.RL25Summary[ 9 ] + SumRL15Table( T1Client, 20 );
			T1Client.TP1ScheduleG[ 33 ] = T1Client.TP1ScheduleG.NCSum( new int[] { 3, 32, 117 } );
			T1Client.TP1ScheduleG[ 5 ] = T1Client.T2017.NCSum( new int[] { 76, 77 } );
			T1Client.TP1ScheduleG[ 38 ] = T1Client.TP1ScheduleG[ 33 ] - T1Client.TP1ScheduleG[ 5 ];
			T1Client.TP1ScheduleG[ 0 ] = T1Client.T2017.NCSum( new int[] { 1, 7 } );
			T1Client.TP1ScheduleG[ 180 ] = T1Client.T2017.NCSum( new int[] { 5, 11 } );
			T1Client.TP1ScheduleG[ 181 ] = T1Client.TP1ScheduleG[ 0 ] - T1Client.TP1ScheduleG[ 180 ];
			T1Client.TP1ScheduleG[ 182 ] = T1Client.T2017.NCSum( new int[] { 71, 73 } );
			T1Client.TP1ScheduleG[ 44 ] = T1Client.T2017.NCSum( new int[] { 65, 69 } );
			T1Client.TP1ScheduleG[ 45 ] = T1Client.TP1ScheduleG[ 182 ] - T1Client.TP1ScheduleG[ 44 ];
			T1Client.TP1ScheduleG[ 46 ] = T1Client.TP1ScheduleG.NCSum( new int[] { 38, 45, 181 } );
			T1Client.TP1ScheduleG[ 50 ] = T1Client.TP1ScheduleG.NCSum( new int[] { 22, 28, 46 } );
			T1Client.TP1ScheduleG[ 91 ] = T1Client.Schedule3[ 99 ];
			T1Client.TP1ScheduleG[ 93 ] = T1Client.TP1ScheduleG[ 50 ] - T1Client.TP1ScheduleG[ 91 ];
			// Cell 94 holds the rate times 100, and cell 95 applies the rate to cell 93 and rounds
			// it with CDollar; e.g. a rate of 0.5 and 10,000 in 93 give 50 and 5,000.
			T1Client.TP1ScheduleG[ 94 ] = TaxConstants.TP1CapitalGainsRate * 100;
			T1Client.TP1ScheduleG[ 95 ] = MathUtil.CDollar( T1Client.TP1ScheduleG[ 93 ] * TaxConstants.TP1CapitalGainsRate );

		}
		
		/// <summary>
		/// Rebuilds each TP76 copy from the T1223 copy with the same index. It copies identity
		/// strings, maps choice codes onto separate check boxes and computes the amount lines. The
		/// loop bound is T1223.CopyCount, so TP76 copies beyond that count are not touched.
		/// </summary>
		public static void CalcTP1TotalIncome_CalcTP76(T12012Client T1Client)
		{
			for( int copy = 0; copy < T1Client.T1223.CopyCount; copy++ )
			{
				TSingleGroup dRow = T1Client.T1223[ copy ];
				TSingleGroup cRow = T1Client.TP76[ copy ];
				cRow.R[ 0 ] = TaxConstants.TaxYear;
				// The name is field 4 and field 3 of T1Info joined by a comma, then normalized.
				cRow.S[ 0 ] = StrUtil.StrNormalize( T1Client.T1Info.S[ 4 ] + ", " + T1Client.T1Info.S[ 3 ] );
				cRow.S[ 1 ] = T1Client.T1Info.S[ 1 ];
				cRow.S[ 2 ] = T1Client.TP1Calc.S[ 0 ];
				cRow.S[ 3 ] = T1Client.TP1Calc.S[ 1 ];
				cRow.S[ 4 ] = T1Client.T1Info.S[ 10 ];

				// Choice code 0, 1 or 2 sets exactly one of B[1] to B[3]. Any other value clears
				// all three.
				if( dRow.B[ 1 ] == 0 )
				{
					cRow.B[ 1 ] = 1;
					cRow.B[ 2 ] = 0;
					cRow.B[ 3 ] = 0;
				}
				else if( dRow.B[ 1 ] == 1 )
				{
					cRow.B[ 1 ] = 0;
					cRow.B[ 2 ] = 1;
					cRow.B[ 3 ] = 0;
				}
				else if( dRow.B[ 1 ] == 2 )
				{
					cRow.B[ 1 ] = 0;
					cRow.B[ 2 ] = 0;
					cRow.B[ 3 ] = 1;
				}
				else
				{
					cRow.B[ 1 ] = 0;
					cRow.B[ 2 ] = 0;
					cRow.B[ 3 ] = 0;
				}

				cRow.S[ 9 ] = dRow.S[ 6 ];
				cRow.S[ 10 ] = dRow.S[ 7 ];
				cRow.S[ 11 ] = dRow.S[ 8 ];
				cRow.S[ 13 ] = dRow.S[ 9 ];

				cRow.B[ 4 ] = dRow.B[ 2 ];
				cRow.B[ 5 ] = dRow.B[ 3 ];

				cRow.S[ 14 ] = dRow.S[ 10 ];
				cRow.S[ 16 ] = dRow.S[ 11 ];
				cRow.S[ 17 ] = dRow.S[ 12 ];

				cRow.B[ 6 ] = dRow.B[ 4 ];
				cRow.B[ 7 ] = dRow.B[ 5 ];

				// This mapping is not in order: 0 sets B[9], 1 sets B[8], 2 sets B[10].
				if( dRow.B[ 6 ] == 0 )
				{
					cRow.B[ 8 ] = 0;
					cRow.B[ 9 ] = 1;
					cRow.B[ 10 ] = 0;
				}
				else if( dRow.B[ 6 ] == 1 )
				{
					cRow.B[ 8 ] = 1;
					cRow.B[ 9 ] = 0;
					cRow.B[ 10 ] = 0;
				}
				else if( dRow.B[ 6 ] == 2 )
				{
					cRow.B[ 8 ] = 0;
					cRow.B[ 9 ] = 0;
					cRow.B[ 10 ] = 1;
				}
				else
				{
					cRow.B[ 8 ] = 0;
					cRow.B[ 9 ] = 0;
					cRow.B[ 10 ] = 0;
				}

				cRow.S[ 19 ] = dRow.S[ 15 ];
				cRow.S[ 20 ] = dRow.S[ 16 ];

				cRow.B[ 11 ] = dRow.B[ 7 ];

				cRow.R[ 1 ] = dRow[ 12 ];
				cRow.R[ 2 ] = dRow[ 1 ];
				cRow.R[ 3 ] = cRow.R[ 2 ];
				// Trace: R2 = 9,000 gives R4 = 3,000. If R6, the month count times
				// TP76MonthlyAllowanceAmount, is 2,400, then R7 = 3,000. R8 = 5,000 and R9 = 1,000
				// give R10 = 4,000, and R11 is the least of 9,000, 3,000 and 4,000, which is
				// 3,000.
				cRow.R[ 4 ] = MathUtil.CDollar( cRow.R[ 3 ] / 3 );
				cRow.R[ 5 ] = dRow[ 3 ];
				cRow.R[ 6 ] = cRow.R[ 5 ] * TaxConstants.TP76MonthlyAllowanceAmount;
				cRow.R[ 7 ] = MathUtil.CFindMax( cRow.R[ 4 ], cRow.R[ 6 ] );
				cRow.R[ 8 ] = dRow[ 6 ];
				cRow.R[ 9 ] = dRow[ 7 ];
				cRow.R[ 10 ] = MathUtil.CFindPos( cRow.R[ 8 ] - cRow.R[ 9 ] );

				cRow.R[ 11 ] = MathUtil.CFindMinList( new decimal[] { cRow.R[ 2 ], cRow.R[ 7 ], cRow.R[ 10 ] } );
				// R19 compares R11 with whatever R18 already holds, since this method never writes
				// R18.
				cRow.R[ 19 ] = MathUtil.CFindMax( cRow.R[ 11 ], cRow.R[ 18 ] );

				// TP76 LINE 14-16
				if( cRow.R[ 1 ] > 0 && cRow.R[ 19 ] > 0 )
				{
					cRow.R[ 12 ] = cRow.R[ 1 ];
					cRow.R[ 13 ] = cRow.R[ 19 ];
					cRow.R[ 14 ] = cRow.Sum( 12, 13 );
					cRow.R[ 15 ] = MathUtil.CFindMin( cRow.R[ 2 ], cRow.R[ 14 ] );
				}
				else
				{
					cRow.ClearReals( new int[] { 12, 13, 14, 15 } );
				}

				cRow.R[ 16 ] = T1Client.T1Info.R[ 7 ];
				cRow.S[ 5 ] = dRow.S[ 18 ];
				cRow.S[ 6 ] = dRow.S[ 21 ];
				cRow.S[ 7 ] = StrUtil.StrNormalize( StrUtil.ExtractFirstName( dRow.S[ 19 ] ) );
				cRow.S[ 8 ] = StrUtil.ExtractLastName( dRow.S[ 19 ] );
				cRow.R[ 17 ] = T1Client.T1Info.R[ 7 ];
			}

		}

		
		/// <summary>
		/// Builds the employment-expense total in TP1OtherDed[10] and copies it to TP1 and T1. The
		/// form steps are called first because the fields read below come from TP78, TP66 and TP76.
		/// </summary>
		public static void CalcTP1TotalIncome_CalcLine103EmploymentExpenses( T12012Client T1Client )
		{
			LogProcedure( "subprocedure CalcLine103EmploymentExpenses" );
			CalcTP78( T1Client );

			CalcTP1TotalIncome_CalcTP66( T1Client );
			T1Client.TP1OtherDed.AssignR( 2, T1Client.T1OtherDed, 4, T1Client.TP66.SumForms( 32 ) );

			CalcTP1TotalIncome_CalcTP76( T1Client );
			decimal oneComp = 0;
			// A row adds R15 when it is positive, otherwise R1 + R19. This is the same pair that
			// R15 combines when both parts are positive.
			foreach( TSingleGroup tg in T1Client.TP76 )
			{
				if( tg.R[ 15 ] > 0 )
				{
					oneComp += tg.R[ 15 ];
				}
				else
				{
					oneComp += tg.R[ 1 ] + tg.R[ 19 ];
				}
			}
			T1Client.TP1OtherDed[ 6 ] = oneComp;
			T1Client.TP1OtherDed[ 3 ] = T1Client.T1OtherDed[ 1 ];
			T1Client.TP1OtherDed[ 4 ] = T1Client.T1OtherDed[ 0 ];
			T1Client.TP1OtherDed.AssignR( 8, T1Client.T1OtherDed, 5, T1Client.RL25Summary[ 4 ] );
			T1Client.TP1OtherDed[ 80 ] = T1Client.RL1Summary[ 53 ];

			T1Client.TP1OtherDed[ 133 ] = T1Client.T1OtherDed[ 90 ];
			// Field 135 is 133 minus 134 through CFindPos, and 94 is half of it through CDollar;
			// e.g. 1,000 and 200 give 800 and 400.
			T1Client.TP1OtherDed[ 135 ] = MathUtil.CFindPos( T1Client.TP1OtherDed[ 133 ] - T1Client.TP1OtherDed[ 134 ] );
			T1Client.TP1OtherDed[ 94 ] = MathUtil.CDollar( T1Client.TP1OtherDed[ 135 ] / 2 );

			T1TaxUtil.LinkAndCopyTables( T1Client.T1OtherDedEmploymentExpenses, T1Client.TP1OtherDedEmployment, new int[ 1 ], new int[ 1 ], new int[ 0 ] );

			T1Client.TP1OtherDed[ 5 ] = T1Client.TP78[ 80 ];
			T1Client.TP1OtherDed[ 138 ] = T1Client.RL1Summary[ 59 ];
			T1Client.TP1OtherDed[ 70 ] = T1Client.TP752[ 19 ] + T1Client.TP752[ 6 ];

			// TP784[12] is CFindMin of [11] and the positive part of [2] minus the T777Details
			// amount. It is set before CalcTP1TotalIncome_CalcNewTP59 runs.
			T1Client.TP784[ 3 ] = T1Client.T777Details[ 133 ];
			T1Client.TP784[ 4 ] = MathUtil.CFindPos( T1Client.TP784[ 2 ] - T1Client.TP784[ 3 ] );
			T1Client.TP784[ 12 ] = MathUtil.CFindMin( T1Client.TP784[ 4 ], T1Client.TP784[ 11 ] );

			CalcTP1TotalIncome_CalcNewTP59( T1Client );

			// The total runs through CFindPos. It adds the listed TP1OtherDed fields and column 0
			// of the employment slip table.
			T1Client.TP1OtherDed[ 10 ] = MathUtil.CFindPos( T1Client.TP1OtherDed.NCSum( new int[] { 1, 2, 3, 4, 5, 6, 8, 61, 70, 71, 80, 138 } ) + T1Client.TP1OtherDedEmployment.SumSlips( 0 ) );
			// Field 70, the sum of TP752 fields 19 and 6, is reported as code 6.
			decimal mileageExpenses = T1Client.TP1OtherDed[ 70 ];
			// A nonzero total is broken into numbered codes for TP1[47] and the e-file entry. Code
			// 13 groups field 8, the employment slips and field 138.
			if( T1Client.TP1OtherDed[ 10 ] != 0 )
			{
				StructUtil.Assign2Values( T1Client.TP1OtherDed, 47, T1Client.TP1, 13, NewTP1Code( T1Client, new TTP1Code[] { // TP1[47] := TP1Code(13)
					TP1Code( 1, T1Client.TP1OtherDed[ 5 ] ),
					TP1Code( 2, T1Client.TP1OtherDed[ 2 ] ),
					TP1Code( 3, T1Client.TP1OtherDed[ 61 ] ),
					TP1Code( 4, T1Client.TP1OtherDed[ 6 ] ),
					TP1Code( 5, T1Client.TP1OtherDed[ 1 ] ),
					TP1Code( 6, mileageExpenses ),
					TP1Code( 7, T1Client.TP1OtherDed[ 71 ] ),
					TP1Code( 8, T1Client.TP1OtherDed[ 4 ] ),
					TP1Code( 9, T1Client.TP1OtherDed[ 3 ] ),
					TP1Code( 12, T1Client.TP1OtherDed[ 80 ] ),
					TP1Code( 13, T1Client.TP1OtherDed[ 8 ] + T1Client.TP1OtherDedEmployment.SumSlips( 0 ) + T1Client.TP1OtherDed[ 138 ] ) }, 13, 22, T1Client.TP1OtherDedEmployment, T1Client.TP1OtherDed[ 10 ], StructUtil.ValueRef( T1Client.TP1EFILE, 0 ), T12012Main.adTP1EfileLine1031, string.Empty, "" ) );
			}
			else
			{
				// With no total, the code is set to 0 and the e-file field's flags and string are
				// reset, so an earlier breakdown is not left behind.
				StructUtil.Assign2Values( T1Client.TP1OtherDed, 47, T1Client.TP1, 13, 0 );    // TP1[47] := TP1Code(0)
				T1Client.TP1EFILE.AndOrSF( 0, unchecked( ( FieldFlags )( -1 ) ), FieldFlags.MyData );
				T1Client.TP1EFILE.S[ 0 ] = string.Empty;
			}
			// TP1 field 14 is assigned with T1 field 115 and the total; this call does not depend
			// on which branch ran.
			T1Client.TP1.AssignR( 14, T1Client.T1, 115, T1Client.TP1OtherDed[ 10 ] );
		}
		

		// Project IV : 50124 - Towards a more Accurate Tax Assessment: TP-1 Slip-file (Line 126)
		public static decimal CalcTP1TotalIncome_Get_Total_Avantage_Imposable(T12012Client T1Client)
		{
			// Adds RL1 field 1 only for rows whose field 2 is zero and whose fields 21, 22, 43,
			// 47, 48 and 49 add up to field 1 exactly. For example, 1,200 with 1,000 in 21 and 200
			// in 43 counts, while any gap or a nonzero field 2 drops the row. An empty table
			// returns 0.
			decimal totalAvantageImposable = 0;
			for (int i = 0; i < T1Client.RL1Table.GroupCount; i++)
			{
				TSingleGroup rl1Row = T1Client.RL1Table[i];
				if (rl1Row[2] == 0 && rl1Row.NCSum(new int[] { 21, 22, 43, 47, 48, 49 }) == rl1Row[1])
					totalAvantageImposable += rl1Row[1];
			}
			return totalAvantageImposable;
		}
	}
}
