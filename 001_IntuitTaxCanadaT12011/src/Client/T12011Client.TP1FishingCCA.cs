/*
 * Computes capital cost allowance for one copy (ACopyNo) of a fishing business and copies
 * identifying data into the fishing group. DoTP1FishingCCA maps the Changed client's groups for
 * that copy, and the UnChanged client's when one is given. It resolves the override CCA in field
 * 9, runs the CCA calculation and processes additions and dispositions. It then rebuilds and
 * prunes the CCA table, fills fields 18, 92 and 44, and writes to both clients wherever an
 * UnChanged client exists. TransferTP1FishingInfo copies bytes, strings and values from a T2121
 * group into both fishing groups, taking fields 10 to 12 from RL15Slip when one is supplied.
 */
using System;
using ProFileTL.Client;
using ProFileTL.Field;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.Engine.Form;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;
using ProFileTL.Support;
using System.Timers;
using System.Runtime.Remoting;
namespace Intuit.Tax.Canada.T12011.Client {
	public partial class T12011Client {
        #region DoSelfEmployed

		/// <summary>
		/// Runs on Changed and, when UnChanged is not null, on UnChanged. Every uc group is read
		/// only under a branch that checks UnChanged or ucTP1F_Table, so callers may pass a null
		/// UnChanged. ucTP1Fish is a parameter and is not derived from UnChanged.
		/// </summary>
		public static void CalcTP1Business_CalcTP1Fishing_DoTP1FishingCCA(T12011Client T1Client, T12011Client T1Spouse, T12011Client Changed, T12011Client UnChanged, TSingleGroup cTP1Fish, TSingleGroup ucTP1Fish, TExpandingGroup FishingOwners, TExpandingGroup ucFishingOwners, double CCAProRate, int ACopyNo)
		{
			TExpandingGroup cT2121;
            TExpandingGroup cTP1F_Equip;
            TExpandingGroup cTP1F;

            TExpandingGroup ucT2121;
            TExpandingGroup ucTP1F_Equip;
            TExpandingGroup ucTP1F;

			TSingleGroup cCCA;
            TExpandingGroup cTP1F_Table;

            TExpandingGroup ucTP1F_Table;

            TSingleGroup cPersonal;
			TSingleGroup ucPersonal;

				// Map Client Groups
			cT2121 = Changed.T2121CCAClass[ACopyNo];
			cTP1F_Equip = Changed.T2121CCAAsset[ACopyNo];
			cTP1F = Changed.TP1FishingAssetList[ACopyNo];

           	cPersonal = Changed.TP1FishingCCASummary[ACopyNo];
           	cCCA = Changed.T2121CCASummary[ACopyNo];

           	cTP1F_Table = Changed.TP1FishingCCABefore[ACopyNo];

            // With no UnChanged client, each uc group is set to null so that the later null checks
            // skip the UnChanged work.
            if (UnChanged != null)
			{
                	// Map UnChanged Groups
            	ucT2121 = UnChanged.T2121CCAClass[ACopyNo];
				ucTP1F_Equip = UnChanged.T2121CCAAsset[ACopyNo];
				ucTP1F = UnChanged.TP1FishingAssetList[ACopyNo];

				ucPersonal = UnChanged.TP1FishingCCASummary[ACopyNo];

            	ucTP1F_Table = UnChanged.TP1FishingCCABefore[ACopyNo];
			}
			else
			{
                ucT2121 = null;
				ucTP1F_Equip = null;
				ucTP1F = null;

                ucPersonal = null;

                ucTP1F_Table = null;
            }

            // Copy OverrideCCA
            if ((cCCA.RF[9] & FieldFlags.ffOriginal) == FieldFlags.ffOriginal)
			{
				if (UnChanged == null)
				{
                    		// Debugging is switched off only around the assignment and then set to
                    		// true, so it is always true afterwards whatever it was before.
                    		Changed.Debugging = false;
					StructUtil.Assign2Values(cTP1Fish, 18, cPersonal, 9, cCCA[ 9 ]);
                    		Changed.Debugging = true;

					cPersonal.AndOrRF(9, ~FieldFlags.ffNone, FieldFlags.ffClientData);
					cTP1Fish.AndOrRF(18, ~FieldFlags.ffNone, FieldFlags.ffClientData);
				}
				else
				{
                    		Changed.Debugging = false;
					// The same override value goes to all four targets, so the Changed and
					// UnChanged copies of fields 18 and 9 stay equal.
					StructUtil.AssignValues(new StructUtil.TValueRef[] {			StructUtil.ValueRef(cTP1Fish, 18),			StructUtil.ValueRef(cPersonal, 9),			StructUtil.ValueRef(ucTP1Fish, 18),			StructUtil.ValueRef(ucPersonal, 9)}, cCCA[ 9 ] );
                    		Changed.Debugging = true;

					cPersonal.AndOrRF(9, ~FieldFlags.ffNone, FieldFlags.ffClientData);
					cTP1Fish.AndOrRF(18, ~FieldFlags.ffNone, FieldFlags.ffClientData);
					ucPersonal.AndOrRF(9, ~FieldFlags.ffNone, FieldFlags.ffClientData);
					ucTP1Fish.AndOrRF(18, ~FieldFlags.ffNone, FieldFlags.ffClientData);
				}
			}
			else
			{
				if (UnChanged == null)
				{
					// With no override, the ffClientData marks are cleared first. If a target
					// still carries ffOriginal, it is overwritten with summary field 9.
					cPersonal.AndOrRF(9, ~FieldFlags.ffClientData , FieldFlags.ffNone);
					cTP1Fish.AndOrRF(18, ~FieldFlags.ffClientData , FieldFlags.ffNone);

                    		Changed.Debugging = false;
					if (((cTP1Fish.RF[18] & FieldFlags.ffOriginal) == FieldFlags.ffOriginal)
					|| ((cPersonal.RF[9] & FieldFlags.ffOriginal) == FieldFlags.ffOriginal))
					{
						StructUtil.Assign2Values(cTP1Fish, 18, cPersonal, 9, cCCA[ 9 ]);
					}
                    		Changed.Debugging = true;
				}
				else
				{
					cPersonal.AndOrRF(9, ~FieldFlags.ffClientData , FieldFlags.ffNone);
					cTP1Fish.AndOrRF(18, ~FieldFlags.ffClientData , FieldFlags.ffNone);
					ucPersonal.AndOrRF(9, ~FieldFlags.ffClientData , FieldFlags.ffNone);
					ucTP1Fish.AndOrRF(18, ~FieldFlags.ffClientData , FieldFlags.ffNone);

                    		Changed.Debugging = false;
					// Any one of the four targets carrying ffOriginal is enough to reset all four
					// together.
					if (((cTP1Fish.RF[18] & FieldFlags.ffOriginal) == FieldFlags.ffOriginal)
					|| ((cPersonal.RF[9] & FieldFlags.ffOriginal) == FieldFlags.ffOriginal)
					|| ((ucTP1Fish.RF[18] & FieldFlags.ffOriginal) == FieldFlags.ffOriginal)
					|| ((ucPersonal.RF[9] & FieldFlags.ffOriginal) == FieldFlags.ffOriginal))
					{
					StructUtil.AssignValues(new StructUtil.TValueRef[] {			StructUtil.ValueRef(cTP1Fish, 18),			StructUtil.ValueRef(cPersonal, 9),			StructUtil.ValueRef(ucTP1Fish, 18),			StructUtil.ValueRef(ucPersonal, 9)}, cCCA[ 9 ] );
					}
                    		Changed.Debugging = true;
				}
			}
		
			// Calculate CCA
			if (UnChanged == null)
			{
				// Fishing fields 1 and 2 come from T2121 values 1 and 2 in TransferTP1FishingInfo,
				// and CCAProRate is passed through unchanged.
				CalcTP1Business_TP1CalcCCA(T1Client, T1Spouse, Changed.T2121CCAClass[ACopyNo], Changed.TP1FishingCCATable[ACopyNo], cPersonal, null, null, null, cTP1Fish[1], cTP1Fish[2], CCAProRate);
			}
			else
			{
				CalcTP1Business_TP1CalcCCA(T1Client, T1Spouse, Changed.T2121CCAClass[ACopyNo], Changed.TP1FishingCCATable[ACopyNo], cPersonal, UnChanged.T2121CCAClass[ACopyNo], UnChanged.TP1FishingCCATable[ACopyNo], ucPersonal, cTP1Fish[1], cTP1Fish[2], CCAProRate);
			}

			// Process Changed Additions and Dispositions
			CalcTP1Business_DoAdditionsAndDispositions(Changed.T2121CCAClass[ACopyNo], Changed.T2121CCAAsset[ACopyNo], cPersonal, Changed.TP1FishingCCATable[ACopyNo], Changed.TP1FishingEquipmentAdditions[ACopyNo], Changed.TP1FishingEquipmentDispositions[ACopyNo], Changed.TP1FishingBuildingAdditions[ACopyNo], Changed.TP1FishingBuildingDispositions[ACopyNo], Changed.T2121CCABefore[ACopyNo], Changed.TP1FishingCCABefore[ACopyNo]);
			if (UnChanged != null)
			{
                	// Process UnChanged Additions and Dispositions
				CalcTP1Business_DoAdditionsAndDispositions(UnChanged.T2121CCAClass[ACopyNo], UnChanged.T2121CCAAsset[ACopyNo], ucPersonal, UnChanged.TP1FishingCCATable[ACopyNo], UnChanged.TP1FishingEquipmentAdditions[ACopyNo], UnChanged.TP1FishingEquipmentDispositions[ACopyNo], UnChanged.TP1FishingBuildingAdditions[ACopyNo], UnChanged.TP1FishingBuildingDispositions[ACopyNo], UnChanged.T2121CCABefore[ACopyNo], UnChanged.TP1FishingCCABefore[ACopyNo]);
			}

			
			// Despite their names, these two locals hold TP1FishingCCATable, not T2121CCAClass.
			TExpandingGroup ucT2121CCAClass;
			TExpandingGroup cT2121CCAClass;
			cT2121CCAClass = Changed.TP1FishingCCATable[ACopyNo];
			if (UnChanged != null)
			{
				ucT2121CCAClass = UnChanged.TP1FishingCCATable[ACopyNo];
			}
			else
			{
				ucT2121CCAClass = null;
			}

			// The Changed table is rebuilt and its unlinked groups are removed before the
			// UnChanged table is touched. Removal checks AutoBusinessCCA of both clients when
			// UnChanged exists.
			CalcTP1Business_AddCCAToTable(cT2121CCAClass, Changed.T2121CCAClass[ACopyNo], false);
			if (UnChanged != null)
			{
                T1TaxUtil.RemoveUnlinkedGroupsAndFormsNew(new TExpandingGroup[] {Changed.T2121CCAClass[ACopyNo]}, new TMultiExpanding[] {Changed.AutoBusinessCCA, UnChanged.AutoBusinessCCA}, new TMultiForm[] {}, cT2121CCAClass);
			}
			else
			{
                T1TaxUtil.RemoveUnlinkedGroupsAndFormsNew(new TExpandingGroup[] {Changed.T2121CCAClass[ACopyNo]}, new TMultiExpanding[] {Changed.AutoBusinessCCA}, new TMultiForm[] {}, cT2121CCAClass);
            }

			if (UnChanged != null)
			{
				// The UnChanged table goes through the same steps with the AutoBusinessCCA lists
				// in reverse order.
				CalcTP1Business_AddCCAToTable(ucT2121CCAClass, UnChanged.T2121CCAClass[ACopyNo], false);
                		T1TaxUtil.RemoveUnlinkedGroupsAndFormsNew(new TExpandingGroup[] {UnChanged.T2121CCAClass[ACopyNo]}, new TMultiExpanding[] {UnChanged.AutoBusinessCCA, Changed.AutoBusinessCCA}, new TMultiForm[] {}, ucT2121CCAClass);
			}

			// Without an override on field 9, fields 18 and 9 take SumTP80CCA of the rebuilt
			// table. This must run after AddCCAToTable so that the sum sees the current rows.
			if (UnChanged != null)
			{
				if ((cPersonal.RF[9] & FieldFlags.ffOriginal) != FieldFlags.ffOriginal)
				{
					StructUtil.AssignValues(new StructUtil.TValueRef[] {			StructUtil.ValueRef(cTP1Fish, 18),			StructUtil.ValueRef(cPersonal, 9),			StructUtil.ValueRef(ucTP1Fish, 18),			StructUtil.ValueRef(ucPersonal, 9)}, T1TaxUtil.SumTP80CCA(cT2121CCAClass, false));
				}
			}
			else
			{
				if ((cPersonal.RF[9] & FieldFlags.ffOriginal) != FieldFlags.ffOriginal)
				{
					StructUtil.Assign2Values(cTP1Fish, 18, cPersonal, 9, T1TaxUtil.SumTP80CCA(cT2121CCAClass, false));
				}
			}

            // Asset lists are finished only when TP1License is set. The UnChanged list is finished
            // only if its TP1Calc byte 2 is above zero.
            if (Changed.TP1License)
			{
                		FinishAssetList(Changed, cTP1F_Equip, cTP1F, cT2121, 37, true);
				if (UnChanged != null && UnChanged.TP1Calc.B[ 2 ] > 0)
				{
                    			FinishAssetList(UnChanged, ucTP1F_Equip, ucTP1F, ucT2121, 37, true);
				}
			}


			// Field 92 copies personal field 8. UnChanged's field 92 is written only when its
			// table group was mapped.
			if (cTP1F_Table != null)
			{
				if (ucTP1F_Table != null)
				{
					StructUtil.AssignValues(new StructUtil.TValueRef[] {			StructUtil.ValueRef(cTP1Fish, 92),			StructUtil.ValueRef(ucTP1Fish, 92) }, cPersonal[ 8 ] );
				}
				else
				{
					StructUtil.AssignValues(new StructUtil.TValueRef[] {			StructUtil.ValueRef(cTP1Fish, 92) }, cPersonal[ 8 ] );
				}
			}

			// Field 44 is the NCSum of fields 18 and 92, so it depends on both being set above. It
			// is copied to UnChanged when present.
			if (UnChanged != null)
			{
				StructUtil.Assign2Values(cTP1Fish, 44, ucTP1Fish, 44, cTP1Fish.NCSum(new int[] {18, 92}));
			}
			else
			{
				cTP1Fish[ 44 ] = cTP1Fish.NCSum(new int[] {18, 92});
			}
		}

		/// <summary>
		/// Copies data from ChangedT2121 into the Changed and UnChanged fishing groups. Most field
		/// indexes match, but some are remapped: 17 takes T2121 string 14, 0 takes string 42, and
		/// 10 to 12 may come from the slip.
		/// </summary>
		public static void CalcTP1Business_CalcTP1Fishing_TransferTP1FishingInfo(TSingleGroup ChangedTP1Fish, TSingleGroup UnChangedTP1Fish, TSingleGroup ChangedT2121, TSingleGroup RL15Slip)
		{
			int Index;

			// Byte fields 0 and 1 are copied as they are.
			for (Index = 0; ((Index) <= (1)); Index++)
			{
                		StructUtil.Spouse2Bytes(ChangedTP1Fish, UnChangedTP1Fish, Index, ChangedT2121.B[ Index ] );
			}

			// String fields 3 to 5 and 7 to 9 keep their flags from T2121. Field 6 is handled
			// separately below because it needs padding.
			for (Index = 3; ((Index) <= (5)); Index++)
			{
				StructUtil.Spouse2Strings(ChangedTP1Fish, UnChangedTP1Fish, Index, ChangedT2121.S[Index], ChangedT2121.SF[ Index ] );
			}

			for (Index = 7; ((Index) <= (9)); Index++)
			{
				StructUtil.Spouse2Strings(ChangedTP1Fish, UnChangedTP1Fish, Index, ChangedT2121.S[Index], ChangedT2121.SF[ Index ] );
			}

			// String 6 is passed through PadZeroes with width 4 before it is copied.
			StructUtil.Spouse2Strings(ChangedTP1Fish, UnChangedTP1Fish, 6, T1TaxUtil.PadZeroes(ChangedT2121.S[6], 4), ChangedT2121.SF[ 6 ] );

			StructUtil.Spouse2Strings(ChangedTP1Fish, UnChangedTP1Fish, 15, ChangedT2121.S[15], ChangedT2121.SF[ 15 ] );
			StructUtil.Spouse2Strings(ChangedTP1Fish, UnChangedTP1Fish, 17, ChangedT2121.S[14], ChangedT2121.SF[ 14 ] );
			StructUtil.Spouse2Strings(ChangedTP1Fish, UnChangedTP1Fish, 0, ChangedT2121.S[42], ChangedT2121.SF[ 42 ] );

			// With no RL15Slip, fields 10 to 12 go through SpouseShare2Strings between the two
			// fishing groups.
			if (RL15Slip == null)
			{

                		T1TaxUtil.SpouseShare2Strings(ChangedTP1Fish, 10, UnChangedTP1Fish, 10);
					T1TaxUtil.SpouseShare2Strings(ChangedTP1Fish, 11, UnChangedTP1Fish, 11);
				T1TaxUtil.SpouseShare2Strings(ChangedTP1Fish, 12, UnChangedTP1Fish, 12);
			}

			else
			{
				// With a slip, OverrideFields is applied to 10 to 12 first. The slip strings then
				// fill them in reverse order: 10 from S[10], 11 from S[9] and 12 from S[8], with
				// ffNone flags.
				T1TaxUtil.OverrideFields(ChangedTP1Fish, UnChangedTP1Fish, new int[] {}, new int[] {10, 11, 12}, new int[] {});

				StructUtil.Spouse2Strings(ChangedTP1Fish, UnChangedTP1Fish, 10, RL15Slip.S[10], FieldFlags.ffNone);
				StructUtil.Spouse2Strings(ChangedTP1Fish, UnChangedTP1Fish, 11, RL15Slip.S[9], FieldFlags.ffNone);
				StructUtil.Spouse2Strings(ChangedTP1Fish, UnChangedTP1Fish, 12, RL15Slip.S[8], FieldFlags.ffNone);
			}

			// Value fields 1 and 2 are copied last. DoTP1FishingCCA later passes them to the CCA
			// calculation.
			for (Index = 1; ((Index) <= (2)); Index++)
			{
                		StructUtil.Spouse2Values(ChangedTP1Fish, UnChangedTP1Fish, Index, ChangedT2121[Index] );
			}
		}

		#endregion

        }
}
