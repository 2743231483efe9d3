/*
 * Runs the pre-calculation steps for capital cost allowance: it keeps asset rows and CCA rows
 * linked, copies values between linked rows, works out addition and disposal amounts for each
 * asset, and raises audits for entries that don't fit. Most routines take the changed client's
 * tables and, optionally, the unchanged client's tables (the ucXxx parameters), and repeat each
 * write on the matching unchanged row when that table is present. Structural changes such as
 * adding rows, linking them or sharing values are wrapped in CalcDebug.SetDebug(..., false) and
 * then SetDebug(..., true).
 */
using System;
using Intuit.Tax.Canada.T1;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Misc;
using Intuit.Tax.Engine.Util;
using ProFileTL;
using ProFileTL.Client;
using ProFileTL.Field;
using ProFileTL.Group;
using ProFileTL.Support;
using ProFileTL.Util;
using Intuit.Tax.ProfileSupport.Misc;
using Intuit.Tax.ProfileSupport.Util;
using static Intuit.Tax.Engine.Util.StructUtil;
namespace Intuit.Tax.Canada.T12011.Client
{
	public partial class T12011Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder
	{
		/// <summary>
		/// Gives row 0 of Owners whatever share the other owners leave out of 100, or 0 when
		/// AOverrideOwnership is set. Example: owners 1 and 2 hold 30 and 25, so row 0 gets
		/// MathUtil.CFindPos(45).
		/// </summary>
		public static void OwnershipPercentage(TExpandingGroup Owners, bool AOverrideOwnership)
		{
			decimal OwnershipPercent;
			int I;
			if (AOverrideOwnership) 
				OwnershipPercent = 0;
			else 
			{
				OwnershipPercent = 100;
				// Counts down to index 1 so that row 0's own value is never subtracted.
				for (I = Owners.GroupCount-1; I >= 1; I--) 
					OwnershipPercent = OwnershipPercent - ((TSingleGroup) Owners[I]).R[0];
			}
			((TSingleGroup) Owners[0]).R[0] = MathUtil.CFindPos(OwnershipPercent);
		}

		#region PreCalcBusiness Functions

		/// <summary>
		/// For each CCA row, turns on the class 10 / 10.1 fields (38, 39, 45, 46 and B flag 2) or
		/// turns them off, based on the class in R[0].
		/// </summary>
		public static void PreCalcBusiness_PreCCA_CheckForClass10(TExpandingGroup CCATable)
		{
			for (var i = 0; i < CCATable.GroupCount; i++) 
			{
				var ccaRow = CCATable[i];
				// Class 10 and 10.1 rows get the override flags cleared so the engine calculates
				// these fields; 45 and 46 also get a refusal flag.
				if (ccaRow.PeekR(0) == 10 || ccaRow.PeekR(0) == 10.1M) 
				{
					//Reset Class 10 allowance for large corporation refusals
					ccaRow.AndOrRFList(new []{38, 39}, ~(FieldFlags.HasError | FieldFlags.HasRefusal | FieldFlags.CalculationOverrides), FieldFlags.None);
					//Fill in Class10 Limit and Class 10 Balance Fields for Large Corpo
					ccaRow.AndOrRFList(new []{45, 46}, ~FieldFlags.CalculationOverrides, FieldFlags.HasRefusal);
					//Fill in Accelerated CCA for Large Corpo
					ccaRow.AndOrBF(2, ~(FieldFlags.HasError | FieldFlags.HasRefusal | FieldFlags.CalculationOverrides), FieldFlags.None);
				}
				else 
				{
					//Clear Class 10 or 10.1 combo
					if ((ccaRow.RF[0] & FieldFlags.HasUserEntry) == FieldFlags.HasUserEntry) 
					{
						//Reset Class 10 allowance for large corporation refusals
						ccaRow.ClearReals(new []{38, 39, 45, 46});
						//Fill in Accelerated CCA for Large Corpo
						ccaRow.B[2] = 0;
					}
					//Don't Calc Class 10 allowance for large corporation refusals
					ccaRow.AndOrRFList(new []{38, 39, 45, 46}, ~FieldFlags.None, FieldFlags.CalculationOverrides);
					//Don't calc Accelerated CCA for Large Corpo
					ccaRow.AndOrBF(2, ~FieldFlags.None, FieldFlags.CalculationOverrides);
				}
			}
		}

		/// <summary>
		/// Keeps the B[0] flag on asset rows and linked CCA rows in line with the asset's class in
		/// field 5: classes 10.1, 13 and 14 set the flag, and other classes clear it.
		/// </summary>
		public static void PreCalcBusiness_PreCCA_CheckForSeparateClass(TExpandingGroup AssetTable, TExpandingGroup ucAssetTable, TExpandingGroup CCATable, TExpandingGroup ucCCATable)
		{
			// Walks the asset rows from the last to the first.
			for (var i = AssetTable.GroupCount - 1; i >= 0; i--)
			{
				TSingleGroup ccaRow;
				TSingleGroup ucCCARow;
				var assetRow = AssetTable[i];
				// Handles an asset still flagged B[0] = 1 whose user-entered class has moved away
				// from 10.1, 13 and 14.
				if ((assetRow.RF[5] & FieldFlags.HasUserEntry) == FieldFlags.HasUserEntry 
					&& assetRow[5] != 10.1M 
					&& assetRow[5] != 13 
					&& assetRow[5] != 14 
					&& assetRow.PeekB(0) == 1)
				{
					//No current linking present Find it and clear the bit
					ccaRow = assetRow.FindLinkSingle(CCATable);
					// The flags are cleared and the new class copied only when the linked CCA row
					// still carries one of those classes.
					if (ccaRow.PeekR(0) == 10.1M || ccaRow.PeekR(0) == 13 || ccaRow.PeekR(0) == 14)
					{
						assetRow.B[0] = 0;
						ccaRow.B[0] = 0;
						ccaRow[0] = assetRow[5];
						if (ucAssetTable != null)
						{
							// The unchanged-client rows are addressed by the same index i, so both
							// asset tables must be aligned row for row.
							var ucAssetRow = ucAssetTable[i];
							ucCCARow = ucAssetRow.FindLinkSingle(ucCCATable);
							//No current linking present Find it and clear the bit
							ucAssetRow.B[0] = 0;
							ucCCARow.B[0] = 0;
							ucCCARow[0] = ucAssetRow[5];
						}
					}
				}
				else if (assetRow[5] == 10.1M || assetRow[5] == 13 || assetRow[5] == 14)
				{
					// An asset in one of these classes with B[0] = 0 is flagged, so later linking
					// keeps it apart from the shared class rows.
					if (assetRow.PeekB(0) == 0)
					{
						assetRow.B[0] = 1;
					}
				}
			}
		}
          /// <summary>
          /// Makes sure every class 13 or 14 CCA row has an asset row. An orphan row gets a new
          /// linked asset row, unless R[0] carries CalculationOverrides, in which case the CCA row
          /// is deleted.
          /// </summary>
          public static void PreCalcBusiness_PreCCA_CreateAssetForUserInputClass13And14(T12011Client Changed, T12011Client UnChanged, TExpandingGroup AssetTable, TExpandingGroup ucAssetTable, TExpandingGroup CCATable, TExpandingGroup ucCCATable)
          {
              TSingleGroup ucCCARow;
              // Goes backwards: rows added by AddGroup land past i and are not visited, and a
              // deletion doesn't shift the lower indices still to come.
              for (var i = CCATable.GroupCount - 1; i >= 0; i--)
              {
                  // ucCCARow stays null when there is no unchanged table; the mirror block below
                  // runs only when ucAssetTable is given.
                  if (ucCCATable != null)
                      ucCCARow = ucCCATable[i];
                  else
                      ucCCARow = null;
                  var ccaRow = CCATable[i];
                  if (ccaRow.PeekR(0) == 13 || ccaRow.PeekR(0) == 14)
                  {
                      if (ccaRow.FindLinkSingle(AssetTable) == null)
                      {
                          CalcDebug.SetDebug(Changed, UnChanged, false);
                          if ((ccaRow.RF[0] & FieldFlags.CalculationOverrides) != FieldFlags.CalculationOverrides)
                          {
                              // The new asset takes its class from the CCA row, and both rows get
                              // B[0] = 1, which is the separate-class flag that
                              // CheckForSeparateClass relies on.
                              var assetRow = AssetTable[AssetTable.AddGroup()];
                              assetRow.AddLink(ccaRow);
                              assetRow[5] = ccaRow[0];
                              assetRow.B[0] = 1;
                              ccaRow.B[0] = 1;
                              if (ucAssetTable != null)
                              {
                                  // CheckGroup is called with the new row's SlipNo before
                                  // indexing, so that the unchanged asset table has a row at that
                                  // position.
                                  ucAssetTable.CheckGroup((int)assetRow.SlipNo);
                                  var ucAssetRow = ucAssetTable[(int)assetRow.SlipNo];
                                  ucAssetRow.AddLink(ucCCARow);
                                  ucAssetRow[5] = ucCCARow[0];
                                  ucAssetRow.B[0] = 1;
                                  ucCCARow.B[0] = 1;
                              }
                          }
                          else
                              CCATable.DeleteGroup((int)ccaRow.SlipNo);
                          CalcDebug.SetDebug(Changed, UnChanged, true);
                      }
                  }
              }
          }
          /// <summary>
          /// For each asset-list row that links to an asset row, ties B flag 2 of the asset to B
          /// flag 1 of the list row, and value 9 of the asset to value 4 of the list row.
          /// </summary>
          public static void PreCalcBusiness_PreCCA_ShareAssetAndAssetList(T12011Client Changed, T12011Client UnChanged, TExpandingGroup AssetTable, TExpandingGroup ucAssetTable, TExpandingGroup AssetListTable, TExpandingGroup ucAssetListTable)
          {
              TSingleGroup assetRow;
              TSingleGroup AssetListRow;
              TSingleGroup spouseAssetListRow;
              TSingleGroup spouseAssetRow;

              CalcDebug.SetDebug(Changed, UnChanged, false);
              for (var i = 0; i <= AssetListTable.GroupCount - 1; i++)
              {
                  AssetListRow = AssetListTable[i];
                  assetRow = AssetListRow.FindLinkSingle(AssetTable);
                  if (assetRow != null)
                  {
                      // With an unchanged client, the spouse asset row is found at the asset's
                      // SlipNo, and the spouse list row through its link.
                      if (UnChanged != null)
                      {
                          spouseAssetRow = ucAssetTable[(int)assetRow.SlipNo];
                          spouseAssetListRow = spouseAssetRow.FindLinkSingle(ucAssetListTable);
                          // When both spouse rows are found, the fields are shared across all four
                          // rows; otherwise only the changed client's pair is shared.
                          if (spouseAssetRow != null && spouseAssetListRow != null)
                          {
                              // B flag 2 of the two list rows is also shared, which has no
                              // counterpart in the two-row path.
                              ShareBytes(ValueRef(AssetListRow, 2), ValueRef(spouseAssetListRow, 2));
                              ShareBytes(ValueRef(assetRow, 2), ValueRef(AssetListRow, 1), ValueRef(spouseAssetRow, 2), ValueRef(spouseAssetListRow, 1));

                              ShareValues(ValueRef(assetRow, 9), ValueRef(AssetListRow, 4), ValueRef(spouseAssetRow, 9), ValueRef(spouseAssetListRow, 4));
                          }
                          else
                          {
                              Share2Bytes(assetRow, 2, AssetListRow, 1);
                              Share2Values(assetRow, 9, AssetListRow, 4);
                          }
                      }
                      else
                      {
                          Share2Bytes(assetRow, 2, AssetListRow, 1);
                          Share2Values(assetRow, 9, AssetListRow, 4);
                      }
                  }
              }
              CalcDebug.SetDebug(Changed, UnChanged, true);
          }

          /// <summary>
          /// Works out each asset row's derived values: the year, the class copy, the addition and
          /// disposal amounts and field 16. It then adds audits for inconsistent entries. Every
          /// write is passed to Spouse2Values/Spouse2Bytes along with ucAssetRow, which is null
          /// when there is no unchanged table.
          /// </summary>
          public static void PreCalcBusiness_PreCCA_CalculateAssetTable(T12011Client Changed, T12011Client UnChanged, T12011Client T1Client, TExpandingGroup AssetTable, TExpandingGroup ucAssetTable)
          {
              TSingleGroup assetRow;
              TSingleGroup ucAssetRow;
              int vA;

              for (var i = 0; i <= AssetTable.GroupCount - 1; i++)
              {
                  assetRow = AssetTable[i];
                  if (ucAssetTable != null)
                  {
                      ucAssetRow = ucAssetTable[i];

                      // The unchanged row first becomes a full copy of the changed row, with its
                      // flags, so both start the calculation from the same inputs.
                      CalcDebug.SetDebug(Changed, UnChanged, false);
                      StructUtil.CopySingleGroupAndFlags(assetRow, ucAssetRow);
                      CalcDebug.SetDebug(Changed, UnChanged, true);

                  }
                  else
                      ucAssetRow = null;

                  // The year goes into value 0: it comes from the date in field 18 when that is
                  // set, otherwise from field 17, and otherwise it is 0.
                  ushort vB;
                  if (assetRow[18] > 0)
                  {
                      var vD = (TDateTime)assetRow[18];
                      vB = (ushort)vD.Date.Year;
                  }
                  else
                  if (assetRow[17] > 0)
                  {
                      var vD = (TDateTime)assetRow[17];
                      vB = (ushort)vD.Date.Year;
                  }
                  else
                      vB = 0;

                  Spouse2Values(assetRow, ucAssetRow, 0, vB);
                  Spouse2Values(assetRow, ucAssetRow, 25, assetRow[5]);

                  // With the TP1 license and TP1Calc.B[2] > 0, a second block of fields is filled
                  // from the first: values 12, 13, 19 and 9 go to 32, 33, 39 and 29, and B flags
                  // 0–2 go to 5–7. vA = 1 then lets the loop below process both blocks.
                  if (T1Client.TP1License && T1Client.TP1Calc.B[2] > 0)
                  {
                      // only allow split assets on LDE
                      vA = 1;
                      Spouse2Values(assetRow, ucAssetRow, 32, assetRow[12]);
                      Spouse2Values(assetRow, ucAssetRow, 33, assetRow[13]);
                      Spouse2Values(assetRow, ucAssetRow, 39, assetRow[19]);
                      Spouse2Values(assetRow, ucAssetRow, TPF1YStringLengthMax, assetRow[6]);
                      Spouse2Values(assetRow, ucAssetRow, 29, assetRow[9]);
                      Spouse2Bytes(assetRow, ucAssetRow, 5, assetRow.B[0]);
                      Spouse2Bytes(assetRow, ucAssetRow, 6, assetRow.B[1]);
                      Spouse2Bytes(assetRow, ucAssetRow, 7, assetRow.B[2]);
                  }
                  else
                      vA = 0;

                  // calculate the additions and disposals
                  for (var j = 0; j <= vA; j++)
                  {
                      // Block j uses value offset j*20 and byte offset j*5. Field 7 is field 6
                      // times the percentage in field 1, and field 8 is the remainder. Example:
                      // 1000 at 20% gives 200 and 800. Fields 10 and 11 repeat this for field 9.
                      Spouse2Values(assetRow, ucAssetRow, j * 20 + 7, MathUtil.CDollar(assetRow[j * 20 + 6] * assetRow[1] / 100M));
                      Spouse2Values(assetRow, ucAssetRow, j * 20 + 8, MathUtil.CFindPos(assetRow[j * 20 + 6] - assetRow[j * 20 + 7]));

                      Spouse2Values(assetRow, ucAssetRow, j * 20 + 10, MathUtil.CDollar(assetRow[j * 20 + 9] * assetRow[1] / 100M));
                      Spouse2Values(assetRow, ucAssetRow, j * 20 + 11, MathUtil.CFindPos(assetRow[j * 20 + 9] - assetRow[j * 20 + 10]));

                      Spouse2Values(assetRow, ucAssetRow, j * 20 + 14, MathUtil.CFindPos(assetRow[j * 20 + 12] - assetRow[j * 20 + 13]));
                      Spouse2Values(assetRow, ucAssetRow, j * 20 + 15, assetRow.NCSum(new[] { j * 20 + 14, j * 20 + 19 }));

                      // While B flag j*5+2 is not 1, field 16 is locked with a refusal flag and
                      // calculated here. It is 0 when field 11 is not positive. When field 12 is
                      // 0, it is field 11, capped at field 8 if field 8 is positive. Otherwise it
                      // is the smaller of field 11 and the sum of fields 8 and 15.
                      if (assetRow.B[j * 5 + 2] != 1)  // assume it is over 50% so half year rule does not apply 
                      {
                          assetRow.AndOrRF(j * 20 + 16, ~FieldFlags.None, FieldFlags.HasRefusal);
                          if (ucAssetRow != null)
                              ucAssetRow.AndOrRF(j * 20 + 16, ~FieldFlags.None, FieldFlags.HasRefusal);
                          if (assetRow[j * 20 + 11] > 0)
                          {
                              if (assetRow[j * 20 + 12] == 0)
                              {
                                  if (assetRow[j * 20 + 8] > 0)
                                      Spouse2Values(assetRow, ucAssetRow, j * 20 + 16, MathUtil.CFindMin(assetRow[j * 20 + 11], assetRow[j * 20 + 8]));
                                  else
                                      Spouse2Values(assetRow, ucAssetRow, j * 20 + 16, assetRow[j * 20 + 11]);
                              }
                              else
                                  Spouse2Values(assetRow, ucAssetRow, j * 20 + 16, MathUtil.CFindMin(assetRow[j * 20 + 11], assetRow.NCSum(new[] { j * 20 + 8, j * 20 + 15 })));
                          }
                          else
                          {
                              Spouse2Values(assetRow, ucAssetRow, j * 20 + 16, 0);
                          }
                      }
                      else
                      {
                          // Once the flag is 1, a value left behind by the refusal state is
                          // zeroed, and the refusal and error flags are removed so the field can
                          // be entered or calculated again.
                          if ((assetRow.RF[j * 20 + 16] & FieldFlags.HasRefusal) == FieldFlags.HasRefusal)
                          {
                              assetRow[j * 20 + 16] = 0;
                              if (ucAssetRow != null)
                                  ucAssetRow[j * 20 + 16] = 0;
                          }
                          //Stop the refusal override, this will cause a recalc
                          assetRow.AndOrRF(j * 20 + 16, ~(FieldFlags.HasError | FieldFlags.HasRefusal), FieldFlags.None);
                          if (ucAssetRow != null)
                              ucAssetRow.AndOrRF(j * 20 + 16, ~(FieldFlags.HasError | FieldFlags.HasRefusal), FieldFlags.None);
                      }
                  }

                  //Class 10 Section
                  if (assetRow[16] <= 0 && assetRow[11] > 0 && assetRow.B[2] == 1)
                  {
                      assetRow.Client.AddAudit2(T12011Main.adCCAMissingPartialDisposition, assetRow, OFDType.dtAFR, 16);
                      if (ucAssetRow != null)
                          ucAssetRow.Client.AddAudit2(T12011Main.adCCAMissingPartialDisposition, assetRow, OFDType.dtAFR, 16);
                  }
                  if (assetRow[36] <= 0 && assetRow[31] > 0 && assetRow.B[7] == 1)
                  {
                      assetRow.Client.AddAudit2(T12011Main.adCCAMissingPartialDisposition, assetRow, OFDType.dtAFR, 36);
                      if (ucAssetRow != null)
                          ucAssetRow.Client.AddAudit2(T12011Main.adCCAMissingPartialDisposition, assetRow, OFDType.dtAFR, 36);
                  }
                  if (assetRow[5] == 10.1M)
                  {
                      // The asset is flagged when a class 10.1 cost in field 6 is positive but
                      // below TaxConstants.Class10Point1MinimumValue.
                      if (assetRow[6] > 0 && assetRow[6] < TaxConstants.Class10Point1MinimumValue)
                      {
                          assetRow.Client.AddAudit2(T12011Main.adNotClass10Point1, assetRow, OFDType.dtAFR, 5);
                          if (ucAssetRow != null)
                              ucAssetRow.Client.AddAudit2(T12011Main.adNotClass10Point1, assetRow, OFDType.dtAFR, 5);
                      }
                  }
                  if (assetRow[5] == 13)
                  {
                      // For class 13, an audit is raised when both dates (fields 17 and 18) are
                      // filled in, and another when field 6 and field 14 are both positive.
                      if (assetRow[17] > 0 && assetRow[18] > 0)
                      {
                          assetRow.Client.AddAudit2(T12011Main.adCCAClass13RequiresSeparateClass, assetRow, OFDType.dtAFR, 17);
                          if (ucAssetRow != null)
                              ucAssetRow.Client.AddAudit2(T12011Main.adCCAClass13RequiresSeparateClass, assetRow, OFDType.dtAFR, 17);
                      }
                      if (assetRow[6] > 0 && assetRow[14] > 0)
                      {
                          assetRow.Client.AddAudit2(T12011Main.adCCAClass13RequiresSeparateClass, assetRow, OFDType.dtAFR, 6);
                          if (ucAssetRow != null)
                              ucAssetRow.Client.AddAudit2(T12011Main.adCCAClass13RequiresSeparateClass, assetRow, OFDType.dtAFR, 6);
                      }
                  }
                  // This applies to classes strictly between 1 and 2 and to class 50, when the
                  // date in field 17 falls before DateConst.Mar19of2007.
                  if ((assetRow[5] > 1 && assetRow[5] < 2) || assetRow[5] == 50)
                  {
                      if ((assetRow[17] > 0 && assetRow[17] < DateConst.Mar19of2007))
                      {
                          assetRow.Client.AddAudit2(T12011Main.adCCAClassDoesNotApply, assetRow, OFDType.dtAFR, 17);
                          if (ucAssetRow != null)
                              ucAssetRow.Client.AddAudit2(T12011Main.adCCAClassDoesNotApply, assetRow, OFDType.dtAFR, 17);
                      }
                  }

                  // A class of 0 together with a positive amount in field 8 or field 11 means the
                  // class number is missing.
                  if (assetRow[5] == 0)
                  {
                      if (assetRow[8] > 0 || assetRow[11] > 0)
                      {
                          assetRow.Client.AddAudit2(T12011Main.adAssetClassNumberMissing, assetRow, OFDType.dtAFR, 5);
                          if (ucAssetRow != null)
                              ucAssetRow.Client.AddAudit2(T12011Main.adAssetClassNumberMissing, ucAssetRow, OFDType.dtAFR, 5);
                      }
                  }
              }
          }

		/// <summary>
		/// Parses the integer found between the '#' and the '(' in a link description, and returns
		/// -1 when either character is missing or the text doesn't parse. Callers treat the result
		/// as a 1-based CCA row number, comparing result - 1 with SlipNo.
		/// </summary>
		public static int PreCalcBusiness_PreCCA_FindCCALinkReference(string LinkDescription)
		{
			var Result = -1;
			var vA = LinkDescription.IndexOf('#');
			var vB = LinkDescription.IndexOf('(');
			if (vA != -1 && vB != -1) 
				Result = StrUtil.DelphiStrToIntDef(StrUtil.DelphiSubstring(LinkDescription, vA + 1, vB - (vA + 2)), -1);
			return Result;
		}

		/// <summary>
		/// Links each asset row to a CCA row, and mirrors each link on the spouse rows when they
		/// exist. The description in S[1] picks the target: "New . . ." or "Nouveau . . ." forces a
		/// fresh CCA row, a user-typed reference moves the link, and in any other case
		/// T1TaxUtil.CreateCCALink finds or makes the link.
		/// </summary>
		public static void PreCalcBusiness_PreCCA_LinkAssetsAndCCA(T12011Client Changed, T12011Client UnChanged, TExpandingGroup AssetTable, TExpandingGroup ucAssetTable, TExpandingGroup CCATable, TExpandingGroup ucCCATable, TExpandingGroup CCALink, TExpandingGroup ITCTable)
		{
			for (var i = 0; i <= AssetTable.GroupCount - 1; i++)
			{
				int vA;
				var assetRow = AssetTable[i];
				var spouseAssetRow = T1TaxUtil.FindSpouseCCARow(ucAssetTable, i);
				// The asset's B[0] flag is passed on to CCASetNonEdit, together with field list
				// {1}.
				T1TaxUtil.CCASetNonEdit(assetRow, spouseAssetRow, assetRow.B[0] == 1, new int[0], new []{1},new int[0]);
			
				TSingleGroup ccaRow;
				TSingleGroup ucCCARow;
				// The text is compared case-insensitively against both the English and the French
				// form of the new-row marker.
				if (assetRow.S[1].ToLower().CompareTo("New . . .".ToLower()) == 0 || assetRow.S[1].ToLower().CompareTo("Nouveau . . .".ToLower()) == 0) 
				{
                    // Deleting the link then re-creating it.
                    // Why? Because they were creating new rows and deleting the old links from the asset table back to the cca table.
                    // This was backwards. The link analysis is getting confused. This affected many goveruns in t1006f 
					ccaRow = assetRow.FindLinkSingle(CCATable);
					if (ccaRow != null)
					    assetRow.RemoveLink(ccaRow);
					ccaRow = CCATable[CCATable.AddGroup()];
					assetRow.AddLink(ccaRow);
					ccaRow[0] = assetRow[5];
					
                    
					if (spouseAssetRow != null) 
					{
                        ucCCARow = spouseAssetRow.FindLinkSingle(ucCCATable);
                        if (ucCCARow != null)
                            spouseAssetRow.RemoveLink(ucCCARow);
                        ucCCARow = ucCCATable[ucCCATable.AddGroup()];
						spouseAssetRow.AddLink(ucCCARow);
						ucCCARow[0] = spouseAssetRow[5];
					}
                    vA = ccaRow.SlipNo + 1;
				}
				else 
				{
					ccaRow = assetRow.FindLinkSingle(CCATable);
                    vA = PreCalcBusiness_PreCCA_FindCCALinkReference(assetRow.S[1]);
				}

				// The re-link runs only when the user typed the description and the number in it
				// points somewhere other than the current link.
				if (ccaRow != null && vA - 1 != ccaRow.SlipNo && (assetRow.SF[1] & FieldFlags.HasUserEntry) == FieldFlags.HasUserEntry) 
				{
					assetRow.RemoveLink(ccaRow);
					if (spouseAssetRow != null) 
					{
						ucCCARow = T1TaxUtil.FindSpouseCCARow(ucCCATable, ccaRow.SlipNo);
						if (ucCCARow != null) 
							spouseAssetRow.RemoveLink(ucCCARow);
					}

					// The target must exist (1 ≤ vA ≤ GroupCount), must have the asset's class in
					// R[0] and must not be flagged B[0] = 1 as a separate class. Otherwise ccaRow
					// becomes null.
					if (vA > 0 && vA - 1 < CCATable.GroupCount && assetRow[5] == CCATable[vA - 1].R[0] && CCATable[vA - 1].B[0] != 1) 
					{
						ccaRow = CCATable[vA - 1];
						assetRow.AddLink(ccaRow);
						if (spouseAssetRow != null) 
							spouseAssetRow.AddLink(ucCCATable[vA - 1]);
					}
					else
						ccaRow = null;
					// The audit is raised when no valid target was found, so the asset is left
					// with no link.
					if (ccaRow == null || vA < 0 || vA - 1 != ccaRow.SlipNo) 
					{
						Changed.AddAudit2(T12011Main.adCCALinkBrokenLink, assetRow, OFDType.dtLangResource1, 1);
						if (spouseAssetRow != null) 
						    UnChanged.AddAudit2(T12011Main.adCCALinkBrokenLink, spouseAssetRow, OFDType.dtLangResource1, 1);
					}
				}
				else 
				{
					CalcDebug.SetDebug(Changed, UnChanged, false);
					ccaRow = T1TaxUtil.CreateCCALink(assetRow, CCATable, AssetTable, CCALink, ITCTable);
					if (spouseAssetRow != null) 
					{
						ucCCARow = spouseAssetRow.FindLinkSingle(ucCCATable);
						if (ucCCARow == null) 
						{
							// The spouse asset is linked to the unchanged CCA row at the changed
							// row's SlipNo, so both CCA tables need matching positions.
							ucCCARow = ucCCATable[ccaRow.SlipNo];
							spouseAssetRow.AddLink(ucCCARow);
						}
					}
					CalcDebug.SetDebug(Changed, UnChanged, true);
				}
			}
		}
          #endregion
    }
}
