/*
 * Fills the CCA class and asset tables of a business statement. Asset records are moved into CCA
 * class rows, with per-class field flags and audits. T2038 and stub-period link rows are copied
 * into class and asset rows, calc-only class rows that nothing uses are deleted, and asset rows
 * get a description naming their linked class row. Most writes pass a row and its counterpart from
 * an unchanged table, which may be null, to StructUtil.Spouse2Values, and flags are set through
 * and/or mask pairs. Provincial columns are touched only when TP1License is set and TP1Calc.B[2]
 * is positive.
 */
using System;
using System.Runtime.CompilerServices;
using ProFileTL;
using ProFileTL.Form;
using ProFileTL.Field;
using ProFileTL.FormSet;
using ProFileTL.Group;
using ProFileTL.Client;
using Intuit.Tax.Engine.Form;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.ProfileSupport.Province;
using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.Engine.Util;

using Intuit.Tax.Canada.T1;
using Intuit.Tax.Canada.T1.Util;
using TypeCreditsCode = System.Int32;

namespace Intuit.Tax.Canada.T12011.Client
{
	public partial class T12011Client : Intuit.Tax.Canada.T1.Client.T1Client
	{
		/// <summary>
		/// Stores the provincial amount in field Index and flags it Modified when it differs from
		/// the federal amount; when they match it stores the federal amount and drops Modified.
		/// E.g. 500 against 400 stores 500 flagged Modified, while 400 against 400 stores 400
		/// unflagged.
		/// </summary>
		public static void CalcBusiness_CCAPart1_ProvincialCCAOverride( TSingleGroup Classitem, TSingleGroup UnChangedClassItem, int Index, decimal ATP1Amount, decimal AT1Amount)
		{
			if (ATP1Amount != AT1Amount)
			{
				StructUtil.Spouse2Values(Classitem, UnChangedClassItem, Index, ATP1Amount);
				Classitem.AndOrRF(Index, (FieldFlags)(-1), FieldFlags.Modified);
				// The counterpart row is optional, so its flag is touched only when present,
				// though Spouse2Values receives it either way.
				if (UnChangedClassItem != null)
					UnChangedClassItem.AndOrRF(Index, (FieldFlags)(-1), FieldFlags.Modified);
			}
			else
			{
				StructUtil.Spouse2Values(Classitem, UnChangedClassItem, Index, AT1Amount);
				Classitem.AndOrRF(Index, (FieldFlags)(~FieldFlags.Modified), 0);
				if (UnChangedClassItem != null)
					UnChangedClassItem.AndOrRF(Index, (FieldFlags)(~FieldFlags.Modified), 0);
			}
		}

		/// <summary>
		/// Walks every CCA class row by index, pairing it with the same index in ucCCATable when
		/// given, and asks CalcBusiness_AssetTransfer whether the asset table supplies figures for
		/// it. The class, taken from the transfer record or else from field 0, picks which fields
		/// are kept editable, marked ClearField or marked MUPBitField. Transferred amounts are then
		/// copied in, or without a transfer the asset-derived fields are emptied. Audits for
		/// missing class 13/14 data come last, once field 0 holds its final class.
		/// </summary>
		public static void CalcBusiness_CCAPart1_TransferAssetsToCCATable(T12011Client T1Client, T12011Client T1Spouse, TExpandingGroup CCATable, TExpandingGroup AssetTable, TExpandingGroup ucCCATable, bool Recurse, decimal EndOfYear)
		{
			int j;
			int count;
			TSingleGroup CCARow;
			TSingleGroup UnChangedRow;
			// One record is cleared before the loop and passed by ref to every transfer call.
			AssetTransferRecord assetRecord = default(AssetTransferRecord);
			assetRecord.Clear();

			count = CCATable.GroupCount - 1;
			for (j = 0; j <= count; j++)
			{
				CCARow = CCATable[j];
				if (ucCCATable != null)
					UnChangedRow = ucCCATable[j];
				else
					UnChangedRow = null;
				// The province comes from T1Info.B[11]; the result says whether assetRecord now
				// holds figures for this row's slip.
				bool transferred = CalcBusiness_AssetTransfer((Intuit.Tax.ProfileSupport.Province.T1Province)T1Client.T1Info.B[11], AssetTable, CCATable, CCARow.SlipNo, TaxConstants.Class10Point1MinimumValue, ref assetRecord);
				// && binds tighter than ||, so the record's class decides only after a transfer;
				// otherwise the row's own field 0 decides.
				if (transferred && assetRecord.T1Class == 13 || !transferred && CCARow[0] == 13)
				{
					// For class 13, fields 19 and 43 lose MUPBitField, ClearField and Recalc; a
					// second list gains ClearField and the rest gains MUPBitField.
					CCARow.AndOrRFList(new int[] { 19, 43 }, (FieldFlags)(~(FieldFlags.MUPBitField | FieldFlags.ClearField | FieldFlags.Recalc)), 0);
					CCARow.AndOrRFList(new int[] { 18, 40, 41, 42, 44, 60, 62, 63, 64 }, (FieldFlags)(~FieldFlags.MUPBitField), FieldFlags.ClearField);
					// 10,11,12,30,31,32
					CCARow.AndOrRFList(new int[] { 10, 11, 12, 30, 31, 32 }, (FieldFlags)(~(FieldFlags.ClearField | FieldFlags.Recalc)), FieldFlags.MUPBitField);
				}
				else if (transferred && assetRecord.T1Class == 14 || !transferred && CCARow[0] == 14)
				{
					// Class 14 follows the same pattern, with only field 19 in the editable list.
					CCARow.AndOrRFList(new int[] { 19 }, (FieldFlags)(~(FieldFlags.MUPBitField | FieldFlags.ClearField | FieldFlags.Recalc)), 0);
					CCARow.AndOrRFList(new int[] { 11, 18, 31, 40, 60 }, (FieldFlags)(~FieldFlags.MUPBitField), FieldFlags.ClearField);
					CCARow.AndOrRFList(new int[] { 10, 12, 30, 32, 41, 42, 43, 44, 62, 63, 64 }, (FieldFlags)(~(FieldFlags.ClearField | FieldFlags.Recalc)), FieldFlags.MUPBitField);
				}
				else if (transferred && IsIntInArray((int)assetRecord.T1Class, new int[] { 15, 52 }) || !transferred && IsIntInArray((int)CCARow[0], new int[] { 15, 52 }))
				{
					// Classes 15 and 52, and the default branch below, add MUPBitField to fields
					// 10 and 19 (only 19 by default) without removing other bits.
					CCARow.AndOrRFList(new int[] { 11, 12, 30, 31, 32 }, (FieldFlags)(~FieldFlags.MUPBitField), FieldFlags.ClearField);
					CCARow.AndOrRFList(new int[] { 10, 19 }, (FieldFlags)(-1), FieldFlags.MUPBitField);
					CCARow.AndOrRFList(new int[] { 18, 40, 41, 42, 43, 44, 60, 62, 63, 64 }, (FieldFlags)(~(FieldFlags.ClearField | FieldFlags.Recalc)), FieldFlags.MUPBitField);
				}
				else
				{
					// 10,11,12,30,31,32
					CCARow.AndOrRFList(new int[] { 10, 11, 12, 30, 31, 32 }, (FieldFlags)(~FieldFlags.MUPBitField), FieldFlags.ClearField);
					CCARow.AndOrRFList(new int[] { 19 }, (FieldFlags)(-1), FieldFlags.MUPBitField);
					CCARow.AndOrRFList(new int[] { 18, 40, 41, 42, 43, 44, 60, 62, 63, 64 }, (FieldFlags)(~(FieldFlags.ClearField | FieldFlags.Recalc)), FieldFlags.MUPBitField);
				}

				if (transferred)
				{
					// Transferred rows pass fields 18 and 40 to OverrideFields and make field 0
					// non-editable, since the values below come from the asset record.
					T1TaxUtil.OverrideFields(CCARow, UnChangedRow, new int[] { 18, 40 }, new int[0], new int[0]);
					T1TaxUtil.CCASetNonEdit(CCARow, UnChangedRow, true, new int[] { 0 }, new int[0], new int[0]);

					// Debug tracking is off while the class numbers are written and turns back on
					// only if Recurse is set. Comparing with PeekR first skips writing a class
					// that already matches.
					CalcDebug.SetDebug(T1Client, T1Spouse, false);
					if (CCARow.PeekR(0) != assetRecord.T1Class)
						StructUtil.Spouse2Values(CCARow, UnChangedRow, 0, assetRecord.T1Class);
					if (CCARow.PeekR(20) != assetRecord.TP1Class)
						StructUtil.Spouse2Values(CCARow, UnChangedRow, 20, assetRecord.TP1Class);

					if (Recurse)
						CalcDebug.SetDebug(T1Client, T1Spouse, true);

					// Additions, exempt additions and dispositions are always copied. Capital cost
					// (40) and date (18) are kept only for class 13 and 14 rows and are zeroed for
					// the rest.
					StructUtil.Spouse2Values(CCARow, UnChangedRow, 2, assetRecord.T1NormalAdditions);
					StructUtil.Spouse2Values(CCARow, UnChangedRow, 3, assetRecord.T1ExemptAdditions);
					StructUtil.Spouse2Values(CCARow, UnChangedRow, 8, assetRecord.T1Dispositions);
					if (CCARow.PeekR(0) == 13 || CCARow.PeekR(0) == 14)
						StructUtil.Spouse2Values(CCARow, UnChangedRow, 40, assetRecord.T1CapitalCost);
					else
						StructUtil.Spouse2Values(CCARow, UnChangedRow, 40, 0);

					if (CCARow.PeekR(0) == 13 || CCARow.PeekR(0) == 14)
						StructUtil.Spouse2Values(CCARow, UnChangedRow, 18, assetRecord.DateAcquired);
					else
						StructUtil.Spouse2Values(CCARow, UnChangedRow, 18, 0);

					// Each provincial column is compared with its federal one, so only differing
					// amounts end up flagged Modified. Rows that are not class 13/14 pass 0 and 0,
					// which stores 0 unflagged.
					if (T1Client.TP1License && T1Client.TP1Calc.B[2] > 0)
					{
						if (CCARow.PeekR(20) != assetRecord.TP1Class)
							StructUtil.Spouse2Values(CCARow, UnChangedRow, 20, assetRecord.TP1Class);
						// Provincial Overrides
						CalcBusiness_CCAPart1_ProvincialCCAOverride(CCARow, UnChangedRow, 22, assetRecord.TP1NormalAdditions, assetRecord.T1NormalAdditions);
						CalcBusiness_CCAPart1_ProvincialCCAOverride(CCARow, UnChangedRow, 23, assetRecord.TP1ExemptAdditions, assetRecord.T1ExemptAdditions);
						CalcBusiness_CCAPart1_ProvincialCCAOverride(CCARow, UnChangedRow, 28, assetRecord.TP1Dispositions, assetRecord.T1Dispositions);
						if (CCARow.PeekR(0) == 13 || CCARow.PeekR(0) == 14)
							CalcBusiness_CCAPart1_ProvincialCCAOverride(CCARow, UnChangedRow, 60, assetRecord.TP1CapitalCost, assetRecord.T1CapitalCost);
						else
							CalcBusiness_CCAPart1_ProvincialCCAOverride(CCARow, UnChangedRow, 60, 0, 0);
					}
				}
				else  // Not CalcBusiness_AssetTransfer
				{
					// Without a transfer, fields 2, 3 and 8 are emptied. Field 40 is zeroed only
					// while it still carries ClearField, so a value the user typed stays.
					CCARow.ClearReals(new int[] { 2, 3, 8 });
					if (UnChangedRow != null)
						UnChangedRow.ClearReals(new int[] { 2, 3, 8 });
					if ((CCARow.RF[40] & FieldFlags.ClearField) == FieldFlags.ClearField)
					{
						CCARow[40] = 0;
						if (UnChangedRow != null)
							UnChangedRow[40] = 0;
					}

					// Clear the field so they can edit it.
					CCARow.AndOrRFList(new int[] { 18, 40 }, (FieldFlags)(~(FieldFlags.ClearField | FieldFlags.Recalc)), 0);
					if (UnChangedRow != null)
						UnChangedRow.AndOrRFList(new int[] { 18, 40 }, (FieldFlags)(~(FieldFlags.ClearField | FieldFlags.Recalc)), 0);

					// Provincial columns 22, 23, 28 and 60 mirror federal fields 2, 3, 8 and 40
					// and lose Modified, so no provincial override remains.
					if (T1Client.TP1License && T1Client.TP1Calc.B[2] > 0)
					{
						StructUtil.Spouse2Values(CCARow, UnChangedRow, 22, CCARow[2]);
						CCARow.AndOrRF(22, (FieldFlags)(~FieldFlags.Modified), 0);
						if (UnChangedRow != null)
							UnChangedRow.AndOrRF(22, (FieldFlags)(~FieldFlags.Modified), 0);
						StructUtil.Spouse2Values(CCARow, UnChangedRow, 23, CCARow[3]);
						CCARow.AndOrRF(23, (FieldFlags)(~FieldFlags.Modified), 0);
						if (UnChangedRow != null)
							UnChangedRow.AndOrRF(23, (FieldFlags)(~FieldFlags.Modified), 0);
						StructUtil.Spouse2Values(CCARow, UnChangedRow, 28, CCARow[8]);
						CCARow.AndOrRF(28, (FieldFlags)(~FieldFlags.Modified), 0);
						if (UnChangedRow != null)
							UnChangedRow.AndOrRF(28, (FieldFlags)(~FieldFlags.Modified), 0);
						StructUtil.Spouse2Values(CCARow, UnChangedRow, 60, CCARow[40]);
						CCARow.AndOrRF(60, (FieldFlags)(~FieldFlags.Modified), 0);
						if (UnChangedRow != null)
							UnChangedRow.AndOrRF(60, (FieldFlags)(~FieldFlags.Modified), 0);
					}
				}

				// A class 14 row with a positive field 18 but a zero field 19 gets an audit
				// pointing at field 19, on both rows.
				if (CCARow.PeekR(0) == 14 && CCARow[18] > 0 && CCARow[19] == 0)
				{
					// check that for audit on class 14 user must enter expiry date in CCA of class 14
					CCARow.Client.AddAudit2(T12011Main.adCCAClass14EnterExpiryDate, CCARow, OFDType.CA, 19);
					if (UnChangedRow != null)
						UnChangedRow.Client.AddAudit2(T12011Main.adCCAClass14EnterExpiryDate, UnChangedRow, OFDType.CA, 19);
				}

				if (CCARow.PeekR(0) == 13)
				{
					if (CCARow[18] > 0 && CCARow[19] == 0)
					{
						// check that for audit on class 13 user must enter expiry date in CCA of class 13
						CCARow.Client.AddAudit2(T12011Main.adCCAClass13EnterExpiryDate, CCARow, OFDType.CA, 19);
						if (UnChangedRow != null)
							UnChangedRow.Client.AddAudit2(T12011Main.adCCAClass13EnterExpiryDate, UnChangedRow, OFDType.CA, 19);
					}
					//then check in asset if class 13 asset is acquired before this year then user must Enter CCA claimed in prior years
					TSingleGroup SrcItem = CCARow.FindLinkSingle(AssetTable);
					if (SrcItem != null && CCARow[43] == 0)
					{
						if (SrcItem[12] > 0 || CCARow[18] > 0 && MathUtil.FindYear(CCARow[18]) < MathUtil.FindYear(EndOfYear))
						{
							CCARow.Client.AddAudit2(T12011Main.adCCAClass13EnterCCAClaimedInPriorYears, CCARow, OFDType.CA, 43);
							if (UnChangedRow != null)
								UnChangedRow.Client.AddAudit2(T12011Main.adCCAClass13EnterCCAClaimedInPriorYears, UnChangedRow, OFDType.CA, 43);
						}
					}
				}
			}
		}

		/// <summary>
		/// Acts only when the form named in T2038.S[0] has the same combination and copy as
		/// CCAClassGroup. It then turns every T2038S row into a CCA link row and fills that row's
		/// class, provincial class and field 5.
		/// </summary>
		public static void CalcBusiness_CCAPart1_LinkT2038UCC(T12011Client Client, TExpandingGroup AT2038STable,TExpandingGroup CCAClassGroup,TExpandingGroup AssetGroup, TExpandingGroup StubCCALink)
		{
			TSingleGroup T2038Row;
			TSingleGroup SrcRow;
			string Str;
			int FormID;
			int CopyNo = 0;
			int Temp = 0;

			Str = Client.T2038.S[0];

			if (!string.IsNullOrEmpty(Str))
			{
				// A '#' splits the form name from a copy number; with no '#' the copy is 0.
				int Index = Str.IndexOf('#');
				if (Index >= 0)
				{
					// A positive Temp makes CopyNo 0; otherwise the number drops by one. So if
					// "NAME#3" reads 3 with Temp 0, the copy is 2 and the name becomes "NAME".
					MathUtil.Val(StrUtil.DelphiSubstring(Str,Index + 1,5), ref CopyNo, ref Temp);
					if (Temp > 0)
						CopyNo = 0;
					else
						CopyNo--;
					Str = StrUtil.DelphiSubstring(Str,0,Index);
				}
				else
					CopyNo = 0;
				FormID = Client.GPFormSet.GetFormIDFromUniqueName(Str);
				IFormInformationAbstract TheForm=Client.GetFormInformation(FormID);

				// TheForm is null for a name with no form, which skips all linking.
				if (TheForm!=null && TheForm.CombinationID == Client.GPFormSet.DataStructure[CCAClassGroup.GroupID].CombinationID && CCAClassGroup.CopyNo == CopyNo)
				{
					AT2038STable = Client.T2038STable;
					for (Index = 0; Index < AT2038STable.GroupCount; Index++)
					{
						T2038Row = AT2038STable[Index];
						SrcRow = T1TaxUtil.CreateT2038CCALink_2009(T2038Row, CCAClassGroup, AssetGroup, StubCCALink,Client.T2038STable, Client.TP1Calc.B[2]>0);
						if (SrcRow != null)
						{
							// The class goes into field 0 with ClearField added and is repeated
							// into field 20; T2038 field 31 lands in field 5.
							SrcRow[0] = T2038Row[0];
							SrcRow.RF[0] = SrcRow.RF[0] | FieldFlags.ClearField;
							SrcRow[20] = SrcRow[0];
							SrcRow[5] = T2038Row[31];
						}
					}
				}
			}

		}


		/// <summary>
		/// For each class link row, checks for a federal amount in field 17, or a provincial one in
		/// field 37 when TP1 is active. If either is present, it finds or creates the matching
		/// CCAClass row and copies class data into it, then does the same for the linked asset row.
		/// Rows with neither amount lose their CCAClass links.
		/// </summary>
		public static void CalcBusiness_CCAPart1_StubPeriodCCA(T12011Client T1Client, T12011Client T1Spouse, TExpandingGroup CCAClassLink, TExpandingGroup CCAAssetLink, TExpandingGroup CCAClass, TExpandingGroup CCAAsset, bool Recurse)
		{
			TSingleGroup ClassRow;
			TSingleGroup ClassSourceRow;
			TSingleGroup AssetRow;
			TSingleGroup AssetSourceRow;
			int j, Count;
			if (CCAClassLink != null)
			{
				Count = CCAClassLink.GroupCount - 1;
				for (j = 0; j <= Count; j++)
				{
					ClassSourceRow = CCAClassLink[j];
					AssetSourceRow = ClassSourceRow.FindLinkSingle(CCAAssetLink);

					// Debug tracking is turned off for each row and back on only after a copied
					// row, and only when Recurse is set.
					CalcDebug.SetDebug(T1Client, T1Spouse, false);
					
					if (ClassSourceRow[17] != 0 || (T1Client.TP1License && T1Client.TP1Calc.B[2]>0 && ClassSourceRow.PeekR(37) !=0 ))
					{
						ClassRow = ClassSourceRow.FindLinkSingle(CCAClass);
						if (ClassRow == null)
							ClassRow = T1TaxUtil.CreateLink(ClassSourceRow,CCAClass);

						// Copied fields gain ClearField, the bit that
						// CalcBusiness_CleanUpCCATables and the transfer step test.
						ClassRow.S[0] = ClassSourceRow.S[0];
						ClassRow.AndOrSF(0, (FieldFlags)(-1), FieldFlags.ClearField);
						ClassRow[0] = ClassSourceRow[0];
						ClassRow.AndOrRF(0, (FieldFlags)(-1), FieldFlags.ClearField);
						ClassRow[1] = ClassSourceRow[17];
						ClassRow.AndOrRF(1, (FieldFlags)(-1), FieldFlags.ClearField);

						// Classes 13 and 14 carry fields 19 and 40 and set B[0] to 1. Class 13
						// also puts the NCSum of source fields 43 and 13 into field 43.
						if (ClassRow[0] == 13 || ClassRow[0] == 14)
						{
							ClassRow.B[0] = 1;
							ClassRow[19] = ClassSourceRow[19];
							ClassRow.AndOrRF(19, (FieldFlags)(-1), FieldFlags.ClearField);
							ClassRow[40] = ClassSourceRow[40];
							ClassRow.AndOrRF(40, (FieldFlags)(-1), FieldFlags.ClearField);
							if (ClassRow[0] == 13)
							{
								ClassRow[43] = ClassSourceRow.NCSum(new int[] { 43, 13 });
								ClassRow.AndOrRF(43, (FieldFlags)(-1), FieldFlags.ClearField);
							}
						}
						// Provincial values that differ from the federal ones are written and
						// flagged Modified; equal ones drop Modified and Recalc.
						if (T1Client.TP1License && T1Client.TP1Calc.B[2]>0)
						{
							if (ClassSourceRow[0] != ClassSourceRow.PeekR(20))
							{
								ClassRow[20] = ClassSourceRow.PeekR(20);
								ClassRow.AndOrRF(20, (FieldFlags)(-1), FieldFlags.Modified);
							}
							else
							{
								ClassRow[20] = ClassSourceRow.PeekR(0);
								ClassRow.AndOrRF(20, (FieldFlags)(~(FieldFlags.Modified|FieldFlags.Recalc)), 0);
							}

							if (ClassSourceRow.PeekR(17) != ClassSourceRow.PeekR(37))
							{
								ClassRow[21] = ClassSourceRow.PeekR(37);
								ClassRow.AndOrRF(21, (FieldFlags)(-1), FieldFlags.Modified);
							}
							else
								ClassRow.AndOrRF(21, (FieldFlags)(~(FieldFlags.Modified|FieldFlags.Recalc)), 0);
							ClassRow.B[7] = ClassSourceRow.PeekB(7);
							ClassRow.AndOrBF(7, (FieldFlags)(-1), FieldFlags.Modified);

							// For provincial class 13, field 63 gets source 63 plus 33 only when
							// that total differs from 43 plus 13. E.g. 300+200 against 400+100 is
							// equal, so nothing is written.
							if (ClassRow.PeekR(20) == 13 && ClassSourceRow.PeekR(63) + ClassSourceRow.PeekR(33)!=ClassSourceRow.PeekR(43) + ClassSourceRow.PeekR(13))
							{
								ClassRow[63] = ClassSourceRow.PeekR(63) + ClassSourceRow.PeekR(33);
								ClassRow.AndOrRF(63, (FieldFlags)(-1), FieldFlags.Modified);
							}
						}

						if (AssetSourceRow != null)
						{
							// An asset is copied when source field 9 is zero, or when it is
							// positive and byte 2 equals 1; otherwise the asset row is left alone.
							if (AssetSourceRow.PeekR(9) > 0 && AssetSourceRow.PeekB(2) == 1 || AssetSourceRow.PeekR(9) == 0)
							{
								AssetRow = AssetSourceRow.FindLinkSingle(CCAAsset);
								if (AssetRow == null)
								{
									// Only a newly created asset row is linked to its class row
									// here.
									AssetRow=T1TaxUtil.CreateLink(AssetSourceRow,CCAAsset);
									AssetRow.AddLink(ClassRow);
								}
								AssetRow.S[0] = AssetSourceRow.S[0];
								AssetRow.AndOrSF(0, (FieldFlags)(-1), FieldFlags.ClearField);
								AssetRow[5] = AssetSourceRow[5];
								AssetRow.AndOrRF(5, (FieldFlags)(-1), FieldFlags.ClearField);
								if (AssetRow[5] == 13 || AssetRow[5] == 14)
									AssetRow.B[0] = 1;
								// Fields 13 and 12 roll values forward. Field 13 is 13 plus 7
								// minus 10, e.g. 100 + 20 - 30 = 90, passed through CFindPos.
								AssetRow[13] = MathUtil.CFindPos(AssetSourceRow.PeekR(13) + AssetSourceRow.PeekR(7) - AssetSourceRow.PeekR(10));
								AssetRow.AndOrRF(13, (FieldFlags)(-1), FieldFlags.ClearField);
								// Field 18 takes source 18 when that is positive, else source 17
								// when field 6 is positive; otherwise it keeps its value.
								if (AssetSourceRow.PeekR(18)>0)
									AssetRow[18] = AssetSourceRow.PeekR(18);
								else if (AssetSourceRow[6] > 0)
									AssetRow[18] = AssetSourceRow.PeekR(17);
								AssetRow.AndOrRF(18, (FieldFlags)(-1), FieldFlags.ClearField);
								AssetRow[12] = MathUtil.CFindPos(AssetSourceRow.PeekR(12)+AssetSourceRow.PeekR(6)-AssetSourceRow.PeekR(9));
								AssetRow.AndOrRF(12, (FieldFlags)(-1), FieldFlags.ClearField);
								AssetRow[19] = AssetSourceRow.PeekR(19);
								AssetRow.AndOrRF(19, (FieldFlags)(-1), FieldFlags.ClearField);
								if (T1Client.TP1License && T1Client.TP1Calc.B[2]>0)
								{
									// Provincial columns 25, 32, 33 and 29 are written only where
									// they differ from the federal figures. Columns 32 and 33 use
									// the same roll-forward on the provincial source fields.
									if (AssetSourceRow[5] != AssetSourceRow.PeekR(25))
									{
										AssetRow[25] = AssetSourceRow.PeekR(25);
										AssetRow.AndOrRF(25, (FieldFlags)(-1), FieldFlags.Modified);
									}
									else
									{
										AssetRow[25] = AssetRow.PeekR(5);
										AssetRow.AndOrRF(25, (FieldFlags)(~(FieldFlags.Modified|FieldFlags.Recalc)), 0);
									}

									if (AssetRow[12] != MathUtil.CFindPos(AssetSourceRow.PeekR(32) + AssetSourceRow.PeekR(26) - AssetSourceRow.PeekR(29)))
									{
										AssetRow[32] = MathUtil.CFindPos(AssetSourceRow.PeekR(32) + AssetSourceRow.PeekR(26) - AssetSourceRow.PeekR(29));
										AssetRow.AndOrRF(32, (FieldFlags)(-1), FieldFlags.ClearField);
									}

									if (AssetRow[13] != MathUtil.CFindPos(AssetSourceRow.PeekR(33) + AssetSourceRow.PeekR(27) - AssetSourceRow.PeekR(30)))
									{
										AssetRow[33] = MathUtil.CFindPos(AssetSourceRow.PeekR(33) + AssetSourceRow.PeekR(27) - AssetSourceRow.PeekR(30));
										AssetRow.AndOrRF(33, (FieldFlags)(-1), FieldFlags.ClearField);
									}
									if (AssetRow[19] != AssetRow.PeekR(29))
									{
										AssetRow[29] = AssetSourceRow.PeekR(29);
										AssetRow.AndOrRF(29, (FieldFlags)(-1), FieldFlags.ClearField);
									}
								}
							}
						} // end of if AssetSourceRow != null

						if (Recurse)
							CalcDebug.SetDebug(T1Client, T1Spouse,  true);
					}
					else
					{
						// A class link row with no amount has its class row's links removed here
						// rather than being deleted.
						ClassRow = ClassSourceRow.FindLinkSingle(CCAClass);
						if (ClassRow != null)
							ClassRow.RemoveAllLinks();
					}
				} // end of for loop
			}
		}

		/// <summary>
		/// Deletes calc-only class rows that no asset, link or changed T2038 row points to and that
		/// show no Recalc edits.
		/// </summary>
		public static void CalcBusiness_CleanUpCCATables(TExpandingGroup CCAAssetGroup, TExpandingGroup CCAClassGroup, TExpandingGroup CCALink, TExpandingGroup ChangedT2038Table)
		{

			TSingleGroup dItem;
			int Index;
			int Key;
			bool Edited;

			// Runs backwards so that DeleteGroup at Index does not shift rows still to be visited.
			for (Index = CCAClassGroup.GroupCount - 1; Index >= 0; Index--)
			{
				dItem = CCAClassGroup[Index];

				// Rows linked to the changed T2038 table are skipped; every other row has field 5
				// zeroed.
				if (ChangedT2038Table == null || dItem.FindLinkSingle(ChangedT2038Table) == null)
				{
					dItem[5] = 0;
					// Only rows whose field 0 carries CalcOnly, with no asset link and no CCALink
					// link, can be removed.
					if ((dItem.RF[0] & FieldFlags.CalcOnly) == FieldFlags.CalcOnly)
					{
						if(dItem.FindLinkSingle( CCAAssetGroup)==null)
						{
							if (CCALink == null || dItem.FindLinkSingle(CCALink) == null)
							{
								// Any real, string or byte field carrying Recalc counts as an edit
								// and stops the scans early.
								Edited = false;
								for (Key = dItem.RealCount - 1; !Edited && Key>=0; Key--)
								{
									if ((dItem.RF[Key] & FieldFlags.Recalc) == FieldFlags.Recalc)
										Edited = true;
								}
								for (Key = dItem.StringCount - 1; !Edited && Key>=0; Key--)
								{
									if ((dItem.SF[Key] & FieldFlags.Recalc) == FieldFlags.Recalc)
										Edited = true;
								}
								for (Key = dItem.ByteCount - 1; ! Edited&& Key >= 0; Key--)
								{
									if ((dItem.BF[Key] & FieldFlags.Recalc) == FieldFlags.Recalc)
										Edited = true;
								}
								// A row is deleted when it is empty over fields 1 and 6 and string
								// 0 and unedited. With CCALink present, an unedited row whose
								// field 1 still carries ClearField is also deleted. A kept row
								// loses its loading bits, including CalcOnly, so later passes keep
								// it.
								if (dItem.IsEmptyIncludes(new int[] { 1, 6 }, new int[] { 0 }, new int[0]) && !Edited || (CCALink != null && !Edited && ((dItem.RF[1] & FieldFlags.ClearField) == FieldFlags.ClearField)))
									CCAClassGroup.DeleteGroup(Index);
								else
								{
									//Remove loading bits.
									dItem.AndOrRF(0, (FieldFlags)(~(FieldFlags.Recalc | FieldFlags.ClearField | FieldFlags.CalcOnly)), 0);
									dItem.AndOrRF(1, (FieldFlags)(~(FieldFlags.Recalc | FieldFlags.ClearField)), 0);
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Gives each asset row linked to a CCA class row a description built from resource
		/// mstCCALinkDescription, using the one-based slip number and the class row's string 0. The
		/// row that FindSpouseCCARow finds in ucAssetTable for the same index gets the same text.
		/// </summary>
		public static void CalcBusiness_CCAPart1_ShowLinkTo(T12011Client T1Client, T12011Client Changed, T12011Client UnChanged, TExpandingGroup CCATable, TExpandingGroup AssetTable, TExpandingGroup ucAssetTable, bool Recurse)
		{
			int i;
			TSingleGroup Detail;
			TSingleGroup Orig;
			TSingleGroup DetailSrcItem;

			for (i = 0; i <= AssetTable.GroupCount - 1; i++)
			{
				Detail = AssetTable[i];
				Orig = T1TaxUtil.FindSpouseCCARow(ucAssetTable, i);
				DetailSrcItem = Detail.FindLinkSingle(CCATable);
				if (DetailSrcItem != null)
				{
					string Val = string.Format(T1Client.ResourceStrings[T12011Main.mstCCALinkDescription], (DetailSrcItem.SlipNo + 1).ToString(), DetailSrcItem.PeekS(0));
					// Compares without case, and rewrites only when the text differs; slip 0 shows
					// as 1.
					if (Detail.S[1].ToLower().CompareTo(Val.ToLower()) != 0)
					{
						// Debugging is cleared around each write and restored only when Recurse is
						// set, so with Recurse false it stays off afterwards.
						Changed.Debugging = false;
						Detail.S[1] = Val;
						if (Recurse)
							Changed.Debugging = true;
						if (Orig != null)
						{
							UnChanged.Debugging = false;
							Orig.S[1] = Val;
							if (Recurse)
								UnChanged.Debugging = true;
						}
					}
				}
			}
		}
		
	}
}
