/*
 * Computes one copy (index ACopyNo) of the TP_80 business statement for a pair of client records.
 * It fills the Changed record's groups and, when Unchanged is given, passes the matching Unchanged
 * groups alongside them to StructUtil's Spouse2 and Share2 helpers and to T1TaxUtil's SpouseShare2
 * helpers. Values come mostly from the same copy of the T2125 group and its tables, or from a
 * linked RL15 entry when byte 6 of the TP_80 group is 1; most of the statement is filled only when
 * that byte is 0. The main method runs in a fixed order because later fields are built from
 * earlier ones, and it hands the CCA, CEC, auto, personal, TP_801 and T1086 work to other
 * CalcTP1Business methods. A second method copies other income or expense rows into a destination
 * table, scaled by a rate.
 */
namespace Intuit.Tax.Canada.T12011.Client
{
	#region Namespaces

	using System;

	using ProFileTL.Client;
	using ProFileTL.Field;
	using ProFileTL.Group;

	using Intuit.Tax.Engine.Field;
	using Intuit.Tax.Engine.Group;
	using Intuit.Tax.Engine.Util;

	using Intuit.Tax.Canada.T1;
    using Intuit.Tax.Canada.T1.Util;

	using Intuit.Tax.ProfileSupport.Util;

	#endregion

	public partial class T12011Client : Intuit.Tax.Canada.T1.Client.T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder
	{
		#region Public Functions

		/// <summary>
		/// Changed is the record being filled and Unchanged is the second record, which may be
		/// null; every group is picked at index ACopyNo. T1Client and T1Spouse are only passed on
		/// to the CCA step.
		/// </summary>
		public static void
		CalcTP1Business_CalcTP_80( //APUB_TP_80
			T12011Client T1Client,
			T12011Client T1Spouse,
			T12011Client Changed,
			T12011Client Unchanged,
			int ACopyNo
		)
		{
			TSingleGroup TP_80Group;
			TSingleGroup T2125Group;
			TSingleGroup TP_80ClientGroup;
			// The Prev groups start as null because they are assigned only when Unchanged exists,
			// yet they are passed to helpers on every path.
			TSingleGroup TP_80Prev = null;
			TSingleGroup TP_80ClientPrev = null;
			TExpandingGroup TP_80OwnerGroup;
			TExpandingGroup TP_80OwnerPrev = null;
			TExpandingGroup Recipients;
            TExpandingGroup RecipientsPrev = null;
			TExpandingGroup LocalAutoGroup;
			TExpandingGroup IncomeTable;
			TExpandingGroup DestIncTable;
			TExpandingGroup ExpensesTable;
			TExpandingGroup DestExpTable;
			int PartnerCount;
			decimal ReserveInc;
			decimal ReserveExp;
			double BusinessDays;
			// Initialized because it is passed by ref to CalcTP1Business_CalcCEC, and C# requires
			// a ref argument to be definitely assigned; its result feeds field 18.
			decimal CCABusinessPortion = default( decimal );
			decimal xPurchases;
			decimal xDisposal;
			decimal xDisposalPrev;
			bool WasChecked;
			TSingleGroup RL15CopyTest;
			int TP_80Process;
			int TP_80ProcessPrev;
			decimal AutoLogExpenses;
			bool OwnerZ;


			TP_80Group = Changed.TP_80[ACopyNo];
			T2125Group = Changed.T2125[ACopyNo];
			TP_80ClientGroup = Changed.TP_80Client[ACopyNo];
			TP_80OwnerGroup = Changed.TP_80Owners[ACopyNo];
			Recipients = Changed.TP_801086RecipientTable[ACopyNo];
			LocalAutoGroup = Changed.TP_80Auto[ACopyNo];
            
			// Everything ending in Prev comes from the second record and stays null when Unchanged
			// is null, so later code checks either Unchanged or the group itself before using it.
			if( Unchanged != null )
			{
				TP_80Prev = Unchanged.TP_80[ACopyNo];
				TP_80ClientPrev = Unchanged.TP_80Client[ACopyNo];
				TP_80OwnerPrev = Unchanged.TP_80Owners[ACopyNo];
				RecipientsPrev = Unchanged.TP_801086RecipientTable[ACopyNo];
			}
			// These two codes go to CalcTP1Business_CalcTP_80_PersonalTP_80 in opposite order for
			// the two records. They are swapped below when the RL15 link is found only on the
			// second record.
			TP_80Process = 47;
			TP_80ProcessPrev = 46;
			// With byte 6 set to 1, the RL15 link is looked up first on Changed and then on
			// Unchanged. If neither has one, byte 6 is written as 2, so the later tests for 0 and
			// the RL15 branch both fall through to the zero-filling and auto-only paths.
			if( TP_80Group.B[6] == 1 )
			{
				RL15CopyTest = TP_80Group.FindLinkSingle( Changed.RL15Table );
				if( RL15CopyTest == null && TP_80Prev != null )
				{
					RL15CopyTest = TP_80Prev.FindLinkSingle( Unchanged.RL15Table );
					TP_80Process = 46;
					TP_80ProcessPrev = 47;
				}
				if( RL15CopyTest == null )
				{
					StructUtil.Spouse2Bytes( TP_80Group, TP_80Prev, 6, (byte) 2 );
				}
			}
			else
			{
				RL15CopyTest = null;
			}


			CalcTP1Business_CalcTP_80_TransferTP_80Info( TP_80Group, TP_80Prev, T2125Group, RL15CopyTest );

			#region T2125 Line 5a

			// Byte 5 is 1 when the first owner row holds exactly 100. Otherwise the rows from
			// index 1 upward with a positive value are counted: more than 5 gives 2, else 3. For
			// example, rows 60, 20, 20, 0 count 2 and give 3.
			if( TP_80OwnerGroup.GroupCount > 0 )
			{
				if( TP_80OwnerGroup[ 0 ].R[ 0 ] == 100 )
				{
					StructUtil.Spouse2Bytes( TP_80Group, TP_80Prev, 5, (byte) 1 );
				}
				else
				{
					PartnerCount = 0;
					for( int I = TP_80OwnerGroup.GroupCount - 1; I >= 1; I-- )
					{
						if( TP_80OwnerGroup[ I ].R[ 0 ] > 0 ) PartnerCount++;
					}

					if( PartnerCount > 5 )
					{
						StructUtil.Spouse2Bytes( TP_80Group, TP_80Prev, 5, (byte) 2 );
					}
					else
					{
						StructUtil.Spouse2Bytes( TP_80Group, TP_80Prev, 5, (byte) 3 );
					}
				}
			}

			// Field 11 comes from the T2125 group when byte 6 is 0 and from RL15 field 13
			// otherwise. In the RL15 case field 4 is set equal to it; with no RL15 link both are
			// zeroed.
			if( TP_80Group.B[6] == 0 )
			{
				if( TP_80Group.B[0] < 3 )
				{
					StructUtil.Spouse2Values( TP_80Group, TP_80Prev, 11, T2125Group.NCSum( new int[]{ 5, 11 } ) );
				}
				else
				{
					StructUtil.Spouse2Values( TP_80Group, TP_80Prev, 11, T2125Group[ 66 ] );
				}
			}
			else
				if( RL15CopyTest != null )
				{
					StructUtil.Spouse2Values( TP_80Group, TP_80Prev, 11, RL15CopyTest[ 13 ] );
					StructUtil.Spouse2Values( TP_80Group, TP_80Prev, 4, TP_80Group[ 11 ] );
				}
				else
				{
					StructUtil.Spouse2Values( TP_80Group, TP_80Prev, 11, 0M );
					StructUtil.Spouse2Values( TP_80Group, TP_80Prev, 4, 0M );
				}
			#endregion
      
			#region T2125 Line 5b

			if( TP_80Group.B[6] == 0 )
			{
				#region Farmer

				// Field 12 sums one RL1 field over the links: field 19 when byte 0 is 3, field 18
				// when it is 2, and field 23 otherwise. When a second copy exists, its links are
				// added to the total.
				if( TP_80Group.B[0] == 3 )
				{
					if( TP_80Prev != null )
					{
						StructUtil.Spouse2Values( TP_80Group, TP_80Prev, 12, TP_80Group.SumLinks( Changed.RL1Table, new int[]{19} ) + TP_80Prev.SumLinks( Changed.RL1Table, new int[]{19} ) );
					}
					else
					{
						StructUtil.Spouse2Values( TP_80Group, TP_80Prev, 12, TP_80Group.SumLinks( Changed.RL1Table, new int[]{19} ) );
					}
				}
				else
					#endregion
					#region Fisher
					if( TP_80Group.B[0] == 2 )
					{
						if( TP_80Prev != null )
						{
							StructUtil.Spouse2Values( TP_80Group, TP_80Prev, 12, TP_80Group.SumLinks( Changed.RL1Table, new int[]{18} ) + TP_80Prev.SumLinks( Changed.RL1Table, new int[]{18} ) );
						}
						else
						{
							StructUtil.Spouse2Values( TP_80Group, TP_80Prev, 12, TP_80Group.SumLinks( Changed.RL1Table, new int[]{18} ) );
						}
					}
					#endregion
					#region Other
					else
					{
						if( TP_80Prev != null )
						{
							StructUtil.Spouse2Values( TP_80Group, TP_80Prev, 12, TP_80Group.SumLinks( Changed.RL1Table, new int[]{23} ) + TP_80Prev.SumLinks( Changed.RL1Table, new int[]{23} ) );
						}
						else
						{
							StructUtil.Spouse2Values( TP_80Group, TP_80Prev, 12, TP_80Group.SumLinks( Changed.RL1Table, new int[]{23} ) );
						}
					}
				#endregion
				// Field 4 is fields 11 plus 12, so it must follow both blocks above.
				StructUtil.Spouse2Values( TP_80Group, TP_80Prev, 4, TP_80Group[ 11 ] + TP_80Group[ 12 ] );
				#endregion

				#region T2125 Line 6

				// When byte 0 is below 3, fields 51 and 52 are locked and copied from T2125 fields
				// 7 and 6, and fields 13 and 16 stay open. The other branch does the reverse.
				if( TP_80Group.B[ 0 ] < 3 )
				{
					TP_80Group.AndOrRFList( new int[]{ 51, 52 }, ~FieldFlags.UndoLock, FieldFlags.Lock );
					if( TP_80Prev != null )
					{
						TP_80Prev.AndOrRFList( new int[]{ 51, 52 }, ~FieldFlags.UndoLock, FieldFlags.Lock );
					}
					StructUtil.Spouse2Values( TP_80Group, TP_80Prev, 51, T2125Group[ 7 ] );
					StructUtil.Spouse2Values( TP_80Group, TP_80Prev, 52, T2125Group[ 6 ] );
					// The lock on field 13 is read before its spouse bits are cleared. The other
					// branch locks field 13, so a lock found here means the value was carried over
					// from that branch, and fields 13 and 16 are cleared instead of shared.
					if( ( TP_80Group.RF[ 13 ] & FieldFlags.Lock ) == FieldFlags.Lock )
					{
						WasChecked = true;
					}
					else
					{
						WasChecked = false;
					}
					TP_80Group.AndOrRFList( new int[]{ 13, 16 }, ~ FieldFlags.SpouseMask, (FieldFlags) 0 );
					if( TP_80Prev != null )
					{
						TP_80Prev.AndOrRFList( new int[]{ 13, 16 }, ~ FieldFlags.SpouseMask, (FieldFlags) 0 );
					}

					if( WasChecked )
					{
						TP_80Group.ClearReals( new int[]{ 13, 16 } );
						if( TP_80Prev != null )
						{
							TP_80Prev.ClearReals( new int[]{ 13, 16 } );
						}
					}
					else
					{
						T1TaxUtil.SpouseShare2Values( TP_80Group, 13, TP_80Prev, 13 );
						T1TaxUtil.SpouseShare2Values( TP_80Group, 16, TP_80Prev, 16 );
					}
				}
				else
				{
					TP_80Group.AndOrRFList( new int[]{ 13, 16, 52 }, ~FieldFlags.UndoLock, FieldFlags.Lock );
					if( TP_80Prev != null )
					{
						TP_80Prev.AndOrRFList( new int[]{ 13, 16, 52 }, ~FieldFlags.UndoLock, FieldFlags.Lock );
					}
					StructUtil.Spouse2Values( TP_80Group, TP_80Prev, 13, T2125Group[ 68 ] );
					StructUtil.Spouse2Values( TP_80Group, TP_80Prev, 16, T2125Group[ 71 ] );
					StructUtil.Spouse2Values( TP_80Group, TP_80Prev, 52, T2125Group[ 67 ] );
					// The same test in reverse: field 51 is locked by the branch above, so a lock
					// means its carried-over value is cleared instead of shared.
					if( ( TP_80Group.RF[ 51 ] & FieldFlags.Lock ) == FieldFlags.Lock )
					{
						WasChecked = true;
					}
					else
					{
						WasChecked = false;
					}
					TP_80Group.AndOrRFList( new int[]{ 51 }, ~ FieldFlags.SpouseMask, (FieldFlags) 0 );
					if( TP_80Prev != null )
					{
						TP_80Prev.AndOrRFList( new int[]{ 51 }, ~ FieldFlags.SpouseMask, (FieldFlags) 0 );
					}

					if( WasChecked )
					{
						TP_80Group.ClearReals( new int[]{ 51 } );
						if( TP_80Prev != null )
						{
							TP_80Prev.ClearReals( new int[]{ 51 } );
						}
					}
					else
					{
						T1TaxUtil.SpouseShare2Values( TP_80Group, 51, TP_80Prev, 51 );
					}
				}
				#endregion
				// Field 14 totals fields 13, 51 and 52, so it must come after both branches. Field
				// 15 is field 4 less field 14.
				StructUtil.Spouse2Values( TP_80Group, TP_80Prev, 14, TP_80Group.NCSum( new int[]{13,51,52} ) );
				StructUtil.Spouse2Values( TP_80Group, TP_80Prev, 15, TP_80Group[ 4 ] - TP_80Group[ 14 ] );
				StructUtil.Spouse2Values( TP_80Group, TP_80Prev, 17, T2125Group[ 10 ] );

				#region CCA
				// The day count includes both endpoints, converted to double and divided by 365,
				// with the bounds 0.0 and 1.0 given to MathUtil.EFindMinMax. For example, a gap of
				// 182 between fields 2 and 1 gives 183/365, about 0.501.
				BusinessDays = MathUtil.EFindMinMax( Convert.ToDouble( T2125Group[ 2 ] - T2125Group[ 1 ] + 1 ) / 365, 0.0, 1.0 );
				// Both accumulators are zeroed before the calls below add to them by ref, and they
				// later feed fields 18 and 49.
				xPurchases = 0;
				xDisposal = 0;
				if( Unchanged != null )
				{
					// The CCA link runs once from each record's side with the roles swapped. Both
					// calls add into the same xPurchases and xDisposal, and their return values
					// are summed.
					xDisposalPrev = CalcTP1Business_LinkTP1BusinessAutoCCA( Changed, Unchanged, T2125Group, Changed.TP_80CCA[ ACopyNo ], Unchanged.TP_80CCA[ ACopyNo ], ref xPurchases, ref xDisposal, true ) +
						CalcTP1Business_LinkTP1BusinessAutoCCA( Unchanged, Changed, Unchanged.T2125[ ACopyNo ], Unchanged.TP_80CCA[ ACopyNo ], Changed.TP_80CCA[ ACopyNo ], ref xPurchases, ref xDisposal, true );
				}
				else
				{
					xDisposalPrev = CalcTP1Business_LinkTP1BusinessAutoCCA( Changed, null, T2125Group, Changed.TP_80CCA[ ACopyNo ], null, ref xPurchases, ref xDisposal, true );
				}
				#endregion

				#region T2125 Line 7

				if( Unchanged != null )
				{
					CalcTP1Business_CalcCEC( Changed.TP_80CEC[ ACopyNo ], Changed.TP_80CECClient[ ACopyNo ], Unchanged.TP_80CEC[ ACopyNo ], Unchanged.TP_80CECClient[ ACopyNo ],
						Changed.T2125CEC[ ACopyNo ], Changed.T2125CECClient[ ACopyNo ], Unchanged.T2125CEC[ ACopyNo ], Unchanged.T2125CECClient[ ACopyNo ],
						TP_80OwnerGroup[ 0 ].R[ 0 ], TP_80OwnerPrev[ 0 ].R[ 0 ],
						TP_80Group[ 1 ], T2125Group.B[ 0 ] == 1, BusinessDays, ref CCABusinessPortion );
				}
				else
				{
					CalcTP1Business_CalcCEC( Changed.TP_80CEC[ ACopyNo ], Changed.TP_80CECClient[ ACopyNo ], (TSingleGroup) null, (TSingleGroup) null,
						Changed.T2125CEC[ ACopyNo ], Changed.T2125CECClient[ ACopyNo ], (TSingleGroup) null, (TSingleGroup) null,
						TP_80OwnerGroup[ 0 ].R[ 0 ], 0M,
						TP_80Group[ 1 ], T2125Group.B[ 0 ] == 1, BusinessDays, ref CCABusinessPortion );
				}
				#endregion

				// Receives the summed return value from the CCA link calls above, so it must run
				// after them.
				CalcTP1Business_CalcTP_80_DoTP_80CCA( T1Client, T1Spouse, Changed, Unchanged, TP_80Group, TP_80Prev, TP_80OwnerGroup, TP_80OwnerPrev, BusinessDays,
					xDisposalPrev, ACopyNo );

				#region T2125 Line 8

				// Columns 35 and 36 are summed over every CCA class row. Column 35 adds into field
				// 18 here, and column 36 adds into field 49 further down.
				ReserveExp = Changed.T2125CCAClass[ ACopyNo ].SumSlips( 35 );
				ReserveInc = Changed.T2125CCAClass[ ACopyNo ].SumSlips( 36 );

				StructUtil.Spouse2Values( TP_80Group, TP_80Prev, 18, CCABusinessPortion + ReserveExp + xDisposal );

				if( T2125Group.B[ 4 ] == 1 )
				{
					StructUtil.Spouse2Values( TP_80Group, TP_80Prev, 56, T2125Group[ 85 ] );
				}
				else
				{
					StructUtil.Spouse2Values( TP_80Group, TP_80Prev, 56, T2125Group[ 84 ] );
				}

				IncomeTable = Changed.T2125OtherIncomeTable[ ACopyNo ];
				DestIncTable = Changed.TP_80OtherIncomeTable[ ACopyNo ];

				// The T2125 other-income rows are linked and copied into the TP_80 table before it
				// is summed, and then into the second record's table when one exists.
				T1TaxUtil.LinkAndCopyTables( IncomeTable, DestIncTable, new int[]{0}, new int[]{0}, new int[]{} );

				if( Unchanged != null )
				{
					StructUtil.Copy2ExpandingGroups( DestIncTable, Unchanged.TP_80OtherIncomeTable[ ACopyNo ],
						new int[]{0}, new int[]{ 0 }, new int[]{} );
				}

				StructUtil.Spouse2Values( TP_80Group, TP_80Prev, 19, DestIncTable.SumSlips( 0 ) + TP_80Group[ 56 ] );
				// The label string is taken from the single row's description and flags when there
				// is exactly one row. Several rows give the miscellaneous resource string, and no
				// rows give an empty tagged string.
				if( DestIncTable.GroupCount == 1 )
				{
					StructUtil.Spouse2Strings( TP_80Group, TP_80Prev, 24, ( (TSingleGroup) DestIncTable[ 0 ] ).S[ 0 ], 
						( (TSingleGroup) DestIncTable[ 0 ] ).SF[ 0 ] );
				}
				else if( DestIncTable.GroupCount > 1 )
				{
					StructUtil.Spouse2Strings( TP_80Group, TP_80Prev, 24, Changed.ResourceStrings[ T12011Main.mstMiscellaneous ], FieldFlags.Tag );
				}
				else
				{
					StructUtil.Spouse2Strings( TP_80Group, TP_80Prev, 24, string.Empty, FieldFlags.Tag );
				}
				#endregion

				#region T2125 Line 10

				// Sums fields 15 through 19, so field 16 from the branch above and fields 18 and
				// 19 must already be set.
				StructUtil.Spouse2Values( TP_80Group, TP_80Prev, 20, TP_80Group.Sum( 15, 19 ) );

				StructUtil.Spouse2Values( TP_80Group, TP_80Prev, 21, T2125Group[ 13 ] );
				StructUtil.Spouse2Values( TP_80Group, TP_80Prev, 22, T2125Group[ 14 ] );
				StructUtil.Spouse2Values( TP_80Group, TP_80Prev, 23, T2125Group[ 15 ] );
				StructUtil.Spouse2Values( TP_80Group, TP_80Prev, 24, T2125Group[ 16 ] );
				// String 25 is shared between the copies before value 25 is copied from the T2125
				// group.
				T1TaxUtil.SpouseShare2Strings( TP_80Group, 25, TP_80Prev, 25 );
				StructUtil.Spouse2Values( TP_80Group, TP_80Prev, 25, T2125Group[ 17 ] );

				StructUtil.Spouse2Values( TP_80Group, TP_80Prev, 26, TP_80Group.Sum( 21, 25 ) );

				#endregion
				
				StructUtil.Spouse2Values( TP_80Group, TP_80Prev, 27, T2125Group[ 19 ] );
				// Field 28 applies MathUtil.CFindPos to the difference of fields 26 and 27, and
				// field 29 subtracts it from field 20. For example, 26 = 5000 and 27 = 3000 give
				// 28 = 2000, and with field 20 at 9000 field 29 is 7000.
				StructUtil.Spouse2Values( TP_80Group, TP_80Prev, 28, MathUtil.CFindPos( TP_80Group[ 26 ] - TP_80Group[ 27 ] ) );
				StructUtil.Spouse2Values( TP_80Group, TP_80Prev, 29, TP_80Group[ 20 ] - TP_80Group[ 28 ] );
				StructUtil.Spouse2Values( TP_80Group, TP_80Prev, 30, TP_80Group[29] );


				#region T2125 Line 14-22

				// Maps fields 31 and 32 to T2125 fields 22 and 23 through a fixed offset of 9.
				for( int I = 31; I <= 32; I++ )
				{
					StructUtil.Spouse2Values( TP_80Group, TP_80Prev, I, T2125Group[ I - 9 ] );
				}
				#endregion

				#region T2125 Line 23

				// Field 7 is editable only when either record's first owner holds 100. Otherwise
				// it is made read-only and zeroed, which must happen before field 33 subtracts it.
				if( TP_80OwnerGroup[ 0 ].R[ 0 ] == 100 ||
					( Unchanged != null && TP_80OwnerPrev[ 0 ].R[ 0 ] == 100 )
					)
				{
					TP_80Group.AndOrRF( 7, ~FieldFlags.ReadOnly, (FieldFlags) 0 );
					if( Unchanged != null )
					{
						TP_80Prev.AndOrRF( 7, ~FieldFlags.ReadOnly, (FieldFlags) 0 );
					}
				}
				else
				{
					TP_80Group.AndOrRF( 7, ~FieldFlags.Undo, FieldFlags.ReadOnly );
					TP_80Group[ 7 ] = 0;
					if( Unchanged != null )
					{
						TP_80Prev.AndOrRF( 7, ~FieldFlags.Undo, FieldFlags.ReadOnly );
						TP_80Prev[ 7 ] = 0;
					}
				}
				#endregion

				#region Lines 44-47

				StructUtil.Spouse2Values( TP_80Group, TP_80Prev, 33, MathUtil.CFindPos( T2125Group[ 24 ] - TP_80Group[ 7 ] ) );

				// Maps fields 54 and 55 to T2125 fields 25 and 26 through an offset of 29.
				for( int I = 54; I <= 55; I++ )
				{
					StructUtil.Spouse2Values( TP_80Group, TP_80Prev, I, T2125Group[ I - 29 ] );
				}
				#endregion

				#region T2125 Line 9

				StructUtil.Spouse2Values( TP_80Group, TP_80Prev, 34,  T2125Group[ 27 ] );  // Line 32
				StructUtil.Spouse2Values( TP_80Group, TP_80Prev, 35,  T2125Group[ 28 ] );  // Line 34
				StructUtil.Spouse2Values( TP_80Group, TP_80Prev, 36,  T2125Group[ 29 ] );  // Line 35
				StructUtil.Spouse2Values( TP_80Group, TP_80Prev, 37,  T2125Group[ 30 ] );  // Line 36
				StructUtil.Spouse2Values( TP_80Group, TP_80Prev, 38,  T2125Group[ 31 ] );  // Line 38
				StructUtil.Spouse2Values( TP_80Group, TP_80Prev, 80,  T2125Group[ 64 ] );  // Line 50

				// Uses fields 38 and 80, so it must follow their copies. Each field is scaled by
				// its own tax-constant rate, and the sum is passed through MathUtil.CDollar.
				StructUtil.Spouse2Values( TP_80Group, TP_80Prev, 39, MathUtil.CDollar((TP_80Group[ 38 ] * TaxConstants.TP80MealsRate )+ ( TP_80Group[ 80 ] * TaxConstants.TP80MealsRateTruckers) ));
				#endregion

				#region Line 41

				// The auto groups are recalculated first because the loops below read their byte 0
				// and value 21. The second record is recalculated only when its first owner value
				// is positive, but its rows are summed either way.
				CalcTP1Business_CalcBusinessAuto( Changed, T2125Group, LocalAutoGroup );

				if( Unchanged != null )
				{
					if( TP_80OwnerPrev[ 0 ].R[ 0 ] > 0M )
					{
						CalcTP1Business_CalcBusinessAuto( Unchanged, Unchanged.T2125[ ACopyNo ], Unchanged.TP_80Auto[ ACopyNo ] );
					}
				}

				AutoLogExpenses = 0;
				for( int I = 0; I < LocalAutoGroup.GroupCount; I++ )
				{
					if( ( (TSingleGroup)LocalAutoGroup[ I ] ).B[ 0 ] == 1 )
					{
						AutoLogExpenses += ( (TSingleGroup) LocalAutoGroup[ I ] ).R[ 21 ];
					}
				}

				if( Unchanged != null )
				{
					for( int I = 0; I < Unchanged.TP_80Auto[ ACopyNo ].GroupCount; I++ )
					{
						if( ( (TSingleGroup) Unchanged.TP_80Auto[ ACopyNo ][ I ] ).B[ 0 ] == 1 )
						{
							AutoLogExpenses += ( (TSingleGroup) Unchanged.TP_80Auto[ ACopyNo ][ I ] ).R[ 21 ];
						}
					}
				}

				StructUtil.Spouse2Values( TP_80Group, TP_80Prev, 40, T2125Group[ 54 ] + AutoLogExpenses );
				#endregion


				#region T2125 46

				StructUtil.Spouse2Values( TP_80Group, TP_80Prev, 41,  T2125Group[ 34 ] );  // Line 40
				StructUtil.Spouse2Values( TP_80Group, TP_80Prev, 53,  T2125Group[ 57 ] );  // Line 58
				StructUtil.Spouse2Values( TP_80Group, TP_80Prev, 50,  T2125Group[ 35 ] );  // Line 41
				StructUtil.Spouse2Values( TP_80Group, TP_80Prev, 42,  T2125Group[ 36 ] );  // Line 42
				StructUtil.Spouse2Values( TP_80Group, TP_80Prev, 46,  T2125Group[ 37 ] );  // Line 43
				StructUtil.Spouse2Values( TP_80Group, TP_80Prev, 43,  T2125Group[ 38 ] );  // Line 44
				StructUtil.Spouse2Values( TP_80Group, TP_80Prev, 44,  T2125Group[ 39 ] );  // Line 45
				StructUtil.Spouse2Values( TP_80Group, TP_80Prev, 47,  T2125Group[ 41 ] );  // Line 47
				StructUtil.Spouse2Values( TP_80Group, TP_80Prev, 45,  T2125Group[ 40 ] );  // Line 46
				#endregion

				#region Line 49

				// Adds the reserve column total to the purchases that the CCA link calls
				// accumulated by ref.
				StructUtil.Spouse2Values( TP_80Group, TP_80Prev, 49, ReserveInc + xPurchases );

				#endregion

				#region Line 60

				StructUtil.Spouse2Values( TP_80Group, TP_80Prev, 60, Changed.TP_80CEC[ ACopyNo ][ 7 ] );

				#endregion

				#region T2125 Line 64

				StructUtil.Spouse2Values( TP_80Group, TP_80Prev, 70, T2125Group[ 47 ] );

				ExpensesTable = Changed.T2125OtherExpenses[ ACopyNo ];
				DestExpTable = Changed.TP_80OtherExpensesTable[ ACopyNo ];

				T1TaxUtil.LinkAndCopyTables( ExpensesTable, DestExpTable, new int[]{0}, new int[]{0}, new int[]{} );

				if( Unchanged != null )
				{
					StructUtil.Copy2ExpandingGroups( DestExpTable,
						Unchanged.TP_80OtherExpensesTable[ ACopyNo ],
						new int[]{0}, new int[]{0}, new int[]{} );
				}

				// Field 61 totals column 0 of the copied expense rows plus field 70. String 26 is
				// then labelled with the same one, many or none rule used for income.
				StructUtil.Spouse2Values( TP_80Group, TP_80Prev, 61, DestExpTable.SumSlips( 0 ) +
					TP_80Group.NCSum( new int[]{70} ) );

				if( DestExpTable.GroupCount == 1 )
				{
					StructUtil.Spouse2Strings( TP_80Group, TP_80Prev, 26,
						((TSingleGroup)DestExpTable[ 0 ] ).S[ 0 ],
						((TSingleGroup)DestExpTable[ 0 ] ).SF[ 0 ] );
				}
				else if( DestExpTable.GroupCount > 1 )
				{
					StructUtil.Spouse2Strings( TP_80Group, TP_80Prev, 26,
						Changed.ResourceStrings[ T12011Main.mstMiscellaneous ],
						FieldFlags.Tag );
				}
				else
				{
					StructUtil.Spouse2Strings( TP_80Group, TP_80Prev, 26,
						string.Empty,
						FieldFlags.Tag );
				}
				#endregion
			}
			else
			{
				// With byte 6 not 0, only the auto groups are recalculated. Fields 12 and beyond
				// are not written here, so field 2 below sums field 11 with whatever value field
				// 12 already holds.
				CalcTP1Business_CalcBusinessAuto( Changed, T2125Group, LocalAutoGroup );
			}

			StructUtil.Spouse2Values( TP_80Group, TP_80Prev, 2, TP_80Group.NCSum( new int[] {11,12} ) );

			// OwnerZ is true when the Zero flag is set on the first owner value in either record,
			// and it is passed to both personal calculations.
			if( ( (int)TP_80OwnerGroup[ 0 ].RF[ 0 ]  & (int) FieldFlags.Zero ) == (int) FieldFlags.Zero ||
				( TP_80OwnerPrev != null
				&& ( (int)TP_80OwnerPrev[ 0 ].RF[ 0 ]  & (int) FieldFlags.Zero ) == (int) FieldFlags.Zero ) )
			{
				OwnerZ = true;
			}
			else
			{
				OwnerZ = false;
			}

			#region Personal 

			if( TP_80ClientPrev != null )
			{
				StructUtil.Share2Bytes( TP_80ClientGroup, 0, TP_80ClientPrev, 0 );
			}

			T1TaxUtil.SpouseShare2Strings( TP_80Group, 33, TP_80Prev, 33 );

			// Each record gets its own groups and the two process codes in opposite order, but
			// both receive the RL15 entry found above and the same OwnerZ.
			CalcTP1Business_CalcTP_80_PersonalTP_80( Changed, TP_80Group, TP_80ClientGroup, RL15CopyTest, TP_80OwnerGroup,
				ACopyNo, OwnerZ, TP_80Process, TP_80ProcessPrev );

			T1TaxUtil.AssetListPrintCondition( Changed.TP_80AssetListPrint[ ACopyNo ], Changed.TP_80AssetList[ ACopyNo ] );
			#endregion


			if( Unchanged != null )
			{
				CalcTP1Business_CalcTP_80_PersonalTP_80( Unchanged, TP_80Prev, TP_80ClientPrev, RL15CopyTest, TP_80OwnerPrev,
					ACopyNo, OwnerZ, TP_80ProcessPrev, TP_80Process );

				T1TaxUtil.AssetListPrintCondition( Unchanged.TP_80AssetListPrint[ ACopyNo ], Unchanged.TP_80AssetList[ ACopyNo ] );
			}

			// Byte 4 is 1 only when byte 2 of Changed's TP1Calc is positive, the first owner value
			// is positive, and field 20 of either the statement or the client group is nonzero.
			// The second record's test also reads Changed's TP1Calc.
			if( Changed.TP1Calc.B[ 2 ] > 0 && TP_80OwnerGroup[ 0 ].R[ 0 ] > 0 && ( TP_80Group[ 20 ] != 0M || TP_80ClientGroup[ 20 ] != 0M ) )
			{
				TP_80Group.B[ 4 ] = 1;
			}
			else
			{
				TP_80Group.B[ 4 ] = 0;
			}

			if( Unchanged != null )
			{
				if( Changed.TP1Calc.B[ 2 ] > 0 && TP_80OwnerPrev[ 0 ].R[ 0 ] > 0 &&
					( TP_80Prev[ 20 ] != 0M || TP_80ClientPrev[ 20 ] != 0M ) )
				{
					TP_80Prev.B[ 4 ] = 1;
				}
				else
				{
					TP_80Prev.B[ 4 ] = 0;
				}
			}

			T1TaxUtil.CopyPrintedOwnersTable( Changed.TP_80OwnersPrinting[ ACopyNo ], TP_80OwnerGroup );
			if( Unchanged != null )
			{
				T1TaxUtil.CopyPrintedOwnersTable( Unchanged.TP_80OwnersPrinting[ ACopyNo ], TP_80OwnerPrev );
			}

			#region Non-QC Data 

			// The TP_801 and T1086 work runs only when byte 6 is 0.
			if( TP_80Group.B[ 6 ] == 0 )
			{
				CalcTP1Business_CalcTP_801( Changed, TP_80Group.S[ 1 ], TP_80Group, Changed.T2125Client[ ACopyNo ], Changed.TP_801[ ACopyNo ], TP_80Group.B[ 2 ], TP_80Group[ 0 ], TP_80Group[ 1 ], TP_80ClientGroup[ 20 ], TP_80Group.B[ 1 ] == 1 );

				if( Unchanged != null )
				{
					CalcTP1Business_CalcTP_801( Unchanged, TP_80Prev.S[ 1 ], TP_80Prev, Unchanged.T2125Client[ ACopyNo ], Unchanged.TP_801[ ACopyNo ], TP_80Prev.B[ 2 ], TP_80Prev[ 0 ], TP_80Prev[ 1 ], TP_80ClientPrev[ 20 ], TP_80Prev.B[ 1 ] == 1 );
				}

				// With two records the recipient tables are shared. With one, a blank line is
				// added to the table instead.
				if( Unchanged != null )
				{
					StructUtil.Share2ExpandingGroups( Recipients, RecipientsPrev, new int[]{ 0 }, new int[]{ 0, 1, 2, 3, 4 }, new int[]{} );
				}
				else
				{
					Recipients.AddBlankLine( new int[]{ 0 }, new int[]{ 0, 1, 2, 3, 4 }, new int[]{} );
				}

				// Each name argument joins two strings with a space, trimming only the second; the
				// record's own owner and recipient tables are passed.
				CalcTP1Business_DoT1086( Changed, Changed.TP_801086[ ACopyNo ], Recipients, TP_80OwnerGroup, TP_80Group[ 0 ], TP_80Group[ 1 ], TP_80ClientGroup.S[ 2 ], TP_80Group.S[ 11 ], TP_80Group.S[ 3 ], TP_80Group.S[ 4 ] + " " + TP_80Group.S[ 5 ].Trim(), TP_80Group.S[ 6 ] + " " + TP_80Group.S[ 7 ].Trim(), TP_80Group.S[ 8 ] );

				if( Unchanged != null )
				{
					CalcTP1Business_DoT1086( Unchanged, Unchanged.TP_801086[ ACopyNo ], RecipientsPrev, TP_80OwnerPrev, TP_80Prev[ 0 ], TP_80Prev[ 1 ], TP_80ClientPrev.S[ 2 ], TP_80Prev.S[ 11 ], TP_80Prev.S[ 3 ], TP_80Prev.S[ 4 ] + " " + TP_80Prev.S[ 5 ].Trim(), TP_80Prev.S[ 6 ] + " " + TP_80Prev.S[ 7 ].Trim(), TP_80Prev.S[ 8 ] );
				}
			}
			#endregion
		}

		/// <summary>
		/// Walks every Source row except the final one. For each row it creates a linked row in
		/// Dest and copies the description and column 0, then writes into column 1 the column 0
		/// amount times Rate passed through MathUtil.CDollar; for example, a Rate of 0.25 on 400
		/// gives 100. RemoveUnlinkedGroups runs only after all links are made.
		/// </summary>
		public static void CalcTP1Business_ShareOtherIncomeOrExpenses( TExpandingGroup Source, TExpandingGroup Dest,  decimal Rate )
		{
			TSingleGroup SourceDetails;
			TSingleGroup DestDetails;

			for( int I = 0; I <= Source.GroupCount - 2; I++ )
			{
				SourceDetails = ( (TSingleGroup) Source[ I ] );
				DestDetails = T1TaxUtil.CreateLink( SourceDetails, Dest );
				DestDetails.S[ 0 ] = SourceDetails.S[ 0 ];
				DestDetails[ 0 ] = SourceDetails[ 0 ];
				DestDetails.AssignR( 1, SourceDetails, 1, MathUtil.CDollar( DestDetails[ 0 ] * Rate ) );
			}

			T1TaxUtil.RemoveUnlinkedGroups( new TExpandingGroup[]{ Source }, Dest );
		}
		#endregion
	}
}
