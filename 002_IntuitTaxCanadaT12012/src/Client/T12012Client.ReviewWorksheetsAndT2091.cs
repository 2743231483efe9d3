/*
 * Static calculations for a T1 client: review worksheets, the T2091 worksheet and TP274 form, TX19
 * identity fields, T5 box totals and the T657 carry-forward chart. Each method reads and writes
 * numbered real (indexer), string (S) and byte (B) slots of the client's groups, so the slot
 * numbers are the contract with the forms. CalcT1Review and CalcTP1Review both run
 * ReviewWorkSheetCalc, each on its own summary, review group and thresholds. CalcT2091WS and
 * CalcTP274 each first compute every copy, then link positive results into a personal property
 * table. CalcT657Chart1 sets three shared rate values, fills the chart, then trims the
 * carry-forward table's rows.
 */
namespace Intuit.Tax.Canada.T12012.Client
{
	using System;
	using ProFileTL;
	using ProFileTL.Group;
	using ProFileTL.Client;
	using ProFileTL.Field;
  using Intuit.Tax.ProfileSupport.Util;
  using Intuit.Tax.Canada.T1.Client;
	using Intuit.Tax.Canada.T1.Util;
  using Intuit.Tax.Engine.Client;
	using Intuit.Tax.Engine.Group;
  using Intuit.Tax.Engine.Util;

	public partial class T12012Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder, IOnlineChanges 
	{
		#region Static Procedures
    /// <summary>
    /// Fills two review rows from two tax summary columns: row 0 holds the dollar difference and
    /// row 1 the percent change. Audits are raised for lines past the thresholds, except lines
    /// listed in TotalIndexes.
    /// </summary>
    public static void ReviewWorkSheetCalc(T12012Client T1Client, TExpandingGroup ATaxSummary, TExpandingGroup AReview, TSingleGroup AReviewThresholds, int AAuditID, int[] TotalIndexes)
		{
			TSingleGroup tgTaxSummary0;
			TSingleGroup tgTaxSummary1;
			TSingleGroup tgReview0;
			TSingleGroup tgReview1;

      // With no form set, no field dictionary item is found, so every review line below is set to
      // zero and threshold defaults stay as they are.
      ProFileTL.FormSet.IGPFormSet fs = T1Client.GPFormSet;
      if(fs != null)
			{
				// A zero threshold is treated as unset and takes the form set's default. The
				// and/or option is stored one higher in the boolean slot, so 1 means both limits
				// and 2 means either limit.
				if(AReviewThresholds.PeekR(0) == 0)
					StructUtil.InitializeValues(fs.VarianceThresholdDollar, new StructUtil.TValueRef[]{StructUtil.ValueRef(AReviewThresholds, 0)});
				if(AReviewThresholds.PeekR(1) == 0)
					StructUtil.InitializeValues(fs.VarianceThresholdPercent, new StructUtil.TValueRef[]{StructUtil.ValueRef(AReviewThresholds, 1)});
				if(AReviewThresholds.PeekB(1) == 0)
					StructUtil.InitializeBooleans((int)fs.VarianceThresholdAndOrOption + 1, new StructUtil.TValueRef[]{StructUtil.ValueRef(AReviewThresholds, 1)});
			}
			// Forces exactly two review groups so that AReview[0] and AReview[1] below always
			// exist.
			AReview.GroupCount = 2;
			// Both summary columns are needed for a difference; with fewer, the review groups are
			// cleared instead.
			if(ATaxSummary.GroupCount > 1)
			{
				tgTaxSummary0 = ATaxSummary[0];
				tgTaxSummary1 = ATaxSummary[1];
				tgReview0 = AReview[0];
				tgReview1 = AReview[1];
				for(int i1 = 0; i1 < tgTaxSummary0.RealCount; i1++)
				{
          // Field codes are built from group ID, group index (0 or 1) and line i1, so each line is
          // checked against the same line's field on the form.
          IFieldDictionaryItem fd0 = (fs != null) ? fs.FindFieldDictionaryItem(TGPClient.GetFieldCode(ATaxSummary.GroupID, 0, 0, (short)i1, 0)) : null;
          IFieldDictionaryItem fd1 = (fs != null) ? fs.FindFieldDictionaryItem(TGPClient.GetFieldCode(ATaxSummary.GroupID, 0, 1, (short)i1, 0)) : null;
          IFieldDictionaryItem fd2 = (fs != null) ? fs.FindFieldDictionaryItem(TGPClient.GetFieldCode(AReview.GroupID, 0, 0, (short)i1, 0)) : null;
					// A line is computed only when a summary field for it and its review field are
					// both shown and enabled; any other line falls through to the zeroing below.
					if(((fd0 != null) && (fd0.FieldMode != HTMLFieldMode.Invisible) && (fd0.FieldMode != HTMLFieldMode.Disabled)) || ((fd1 != null) && (fd1.FieldMode != HTMLFieldMode.Invisible) && (fd1.FieldMode != HTMLFieldMode.Disabled)))
					{
						if((fd2 != null) && (fd2.FieldMode != HTMLFieldMode.Invisible) && (fd2.FieldMode != HTMLFieldMode.Disabled))
						{
							tgReview0[i1] = tgTaxSummary0[i1] - tgTaxSummary1[i1];
							// A change from zero has no ratio, so it is reported as 100 percent;
							// for example 1200 against 1000 gives a difference of 200 and 20
							// percent.
							if((tgReview0[i1] != 0) && (tgTaxSummary1[i1] == 0))
								tgReview1[i1] = 100;
							else
								tgReview1[i1] = MathUtil.CSafeDivide(tgReview0[i1], tgTaxSummary1[i1]) * 100;
							// B[0] switches auditing on. With option 1 a line is flagged only when
							// both the dollar and percent values exceed their limits; with option
							// 2 either one suffices.
							if((AReviewThresholds.B[0] == 1) && !IsIntInArray(i1, TotalIndexes) && (((AReviewThresholds.B[1] == 1) && (System.Math.Abs(tgReview0[i1]) > AReviewThresholds[0]) && (System.Math.Abs(tgReview1[i1]) > AReviewThresholds[1])) || ((AReviewThresholds.B[1] == 2) && ((System.Math.Abs(tgReview0[i1]) > AReviewThresholds[0]) || (System.Math.Abs(tgReview1[i1]) > AReviewThresholds[1])))))
							{
								// The audit points at the dollar row when the dollar limit is
								// exceeded, otherwise at the percent row.
								if(System.Math.Abs(tgReview0[i1]) > AReviewThresholds[0])
                  T1Client.AddAudit2(AAuditID, tgReview0, OFDType.Dollar, i1);
								else
                  T1Client.AddAudit2(AAuditID, tgReview1, OFDType.Dollar, i1);
							}
							// Skips the zeroing that follows, which is only for lines that fail
							// the visibility checks.
							continue;
						}
					}
					tgReview0[i1] = 0;
					tgReview1[i1] = 0;
				}
				// Marks each review group as used when its first string is not empty.
				for(int i2 = 0; i2 < AReview.GroupCount; i2++)
          AReview[i2].B[0] = Convert.ToByte(AReview[i2].S[0].Length > 0);
			}
			else
			{
				for(int i1 = 0; i1 < AReview.GroupCount; i1++)
					AReview[i1].Clear();
			}
		}

    /// <summary>
    /// Runs the review for the T1 summary; the listed line indexes never raise an audit.
    /// </summary>
    public static void CalcT1Review(T12012Client T1Client)
    {
      ReviewWorkSheetCalc(T1Client, T1Client.T1TaxSummary, T1Client.T1Review, T1Client.T1ReviewThresholds, T12012Main.adT1ReviewPleaseReview, new int[] { 16, 31, 47, 71, 72, 74, 94, 88, 35, 103, 117 });
    }

    /// <summary>
    /// Same review for the TP1 summary, with its own thresholds, audit ID and excluded lines.
    /// </summary>
    public static void CalcTP1Review(T12012Client T1Client)
    {
      ReviewWorkSheetCalc(T1Client, T1Client.TP1TaxSummary, T1Client.TP1Review, T1Client.TP1ReviewThresholds, T12012Main.adTP1ReviewPleaseReview, new int[] { 18, 31, 47, 71, 72, 152, 39, 102, 117 });
    }

		/// <summary>
		/// Computes each T2091 worksheet copy from the T2091 copy at the same index, writes the
		/// result into T2091 slots 55 and 56, then links or unlinks the S3 personal property row.
		/// </summary>
		public static void CalcT2091WS(T12012Client T1Client)
		{
			TSingleGroup t2091Table;
			TSingleGroup tgT2091;
			int i2;

			// Worksheet copy i1 reads from T2091 copy i1; a worksheet copy with no T2091 copy at its
			// index is left as it is.
			i2 = ((TMultiForm)T1Client.T2091WS).CopyCount - 1;
			int i3 = ((TMultiForm)T1Client.T2091).CopyCount - 1;
			// Walks copies from last to first; each copy is computed independently.
			for(int i1 = i2; i1 >= 0; i1--)
			{
				t2091Table = null;
				if(i1 <= i3)
					t2091Table = T1Client.T2091[i1];
				if(t2091Table == null)
					continue;
				tgT2091 = T1Client.T2091WS[i1];
				// Slots 1 and 4 come from the form; slots 2 and 5 are worksheet entries added to
				// them to give totals in 3 and 6.
				tgT2091[1] = t2091Table[1];
				tgT2091[3] = tgT2091[1] + tgT2091[2];
				tgT2091[4] = t2091Table[4];
				tgT2091[6] = tgT2091[4] + tgT2091[5];
				tgT2091[9] = t2091Table[10];
				tgT2091[11] = t2091Table[11];
				// Slot 16 is 110 percent of slot 14; for example slot 10 at 1000 gives 1100. When
				// slot 7 does not exceed slot 10, slot 19 is slot 10 unchanged.
				if(tgT2091[7] > tgT2091[10])
				{
					tgT2091[14] = tgT2091[10];
					tgT2091[15] = tgT2091[7];
					tgT2091[16] = tgT2091[14] * 1.1M;
					tgT2091[17] = MathUtil.CFindPos(tgT2091[15] - tgT2091[16]);
					tgT2091[18] = MathUtil.CFindPos(tgT2091[14] - tgT2091[17]);
					tgT2091[19] = tgT2091[18];
				}
				else
				{
					for(int i4 = 14; i4 <= 18; i4++)
						tgT2091[i4] = 0;
					tgT2091[19] = tgT2091[10];
				}
				tgT2091[20] = tgT2091[8];
				tgT2091[21] = MathUtil.CFindPos(tgT2091[19] - tgT2091[20]);
				tgT2091[23] = tgT2091[3] + 1;
				tgT2091[22] = tgT2091[21];
				tgT2091[24] = MathUtil.CDollar(tgT2091[22] * tgT2091[23]);
				tgT2091[25] = tgT2091[6];
				tgT2091[26] = MathUtil.CSafeDivide(tgT2091[24], tgT2091[25]);
				tgT2091[27] = MathUtil.CFindPos(tgT2091[21] - tgT2091[26]);
				// Slots 28 to 58 apply only when B[1] of the T2091 copy is 1; otherwise they are
				// cleared and slot 59 takes slot 27 directly.
				if(t2091Table.B[1] == 1)
				{
					// This proration runs only when T2091 slots 1 and 4 differ; equal values zero
					// slots 28 to 36.
					if(t2091Table[1] != t2091Table[4])
					{
						tgT2091[28] = tgT2091[11];
						tgT2091[29] = tgT2091[9];
						tgT2091[30] = MathUtil.CFindPos(tgT2091[28] - tgT2091[29]);
						tgT2091[31] = tgT2091[30];
						tgT2091[32] = tgT2091[1] + 1;
						tgT2091[33] = MathUtil.CDollar(tgT2091[31] * tgT2091[32]);
						tgT2091[34] = tgT2091[4];
						tgT2091[35] = MathUtil.CRound(MathUtil.CSafeDivide(tgT2091[33], tgT2091[34]));
						tgT2091[36] = MathUtil.CRound(MathUtil.CFindPos(tgT2091[30] - tgT2091[35]));
					}
					else
					{
						for(int i4 = 28; i4 <= 36; i4++)
							tgT2091[i4] = 0;
					}
					// Likewise, slots 37 to 47 are computed only when T2091 slots 2 and 5 differ.
					if(t2091Table[2] != t2091Table[5])
					{
						tgT2091[37] = tgT2091[19];
						tgT2091[38] = tgT2091[11];
						tgT2091[39] = tgT2091[12];
						tgT2091[40] = tgT2091[38] + tgT2091[39];
						tgT2091[41] = MathUtil.CFindPos(tgT2091[37] - tgT2091[40]);
						tgT2091[42] = tgT2091[41];
						tgT2091[43] = tgT2091[2];
						tgT2091[44] = MathUtil.CDollar(tgT2091[42] * tgT2091[43]);
						tgT2091[45] = tgT2091[5];
						tgT2091[46] = MathUtil.CSafeDivide(tgT2091[44], tgT2091[45]);
						tgT2091[47] = MathUtil.CFindPos(tgT2091[41] - tgT2091[46]);
					}
					else
					{
						for(int i4 = 37; i4 <= 47; i4++)
							tgT2091[i4] = 0;
					}
					tgT2091[48] = tgT2091[11];
					tgT2091[49] = tgT2091[19];
					tgT2091[50] = MathUtil.CFindPos(tgT2091[48] - tgT2091[49]);
					tgT2091[51] = tgT2091[36];
					tgT2091[52] = tgT2091[47];
					tgT2091[53] = tgT2091[51] + tgT2091[52];
					tgT2091[54] = tgT2091[50];
					tgT2091[55] = MathUtil.CFindPos(tgT2091[53] - tgT2091[54]);
					tgT2091[56] = tgT2091[27];
					tgT2091[57] = tgT2091[55];
					// Slot 59 is the smaller of the slot 27 result and the slot 55 result.
					tgT2091[58] = MathUtil.CFindMin(tgT2091[56], tgT2091[57]);
					tgT2091[59] = tgT2091[58];
				}
				else
				{
					tgT2091.ClearReals(new int[] { 28, 29, 30, 31, 32, 33, 34, 35, 36, 37, 38, 39, 40, 41, 42, 43, 44, 45, 46, 47, 48, 49, 50, 51, 52, 53, 54, 55, 56, 57, 58 });
					tgT2091[59] = tgT2091[27];
				}
				// Slot 59 is scaled by slot 60 and divided by slot 62, and the result, capped by
				// slot 13, is slot 66.
				tgT2091[61] = MathUtil.CDollar(tgT2091[59] * tgT2091[60]);
				tgT2091[63] = MathUtil.CSafeDivide(tgT2091[61], tgT2091[62]);
				tgT2091[64] = MathUtil.CFindPos(tgT2091[59] - tgT2091[63]);
				tgT2091[65] = tgT2091[13];
				tgT2091[66] = MathUtil.CFindMin(tgT2091[64], tgT2091[65]);
				// Writes the result back into the T2091 copy; slot 56 must be set here before the
				// linking loop below reads it.
				t2091Table[55] = tgT2091[66];
				t2091Table[56] = MathUtil.CFindPos(t2091Table[54] - t2091Table[55]);
			}
			// Copy count is read again because the linking loop covers every T2091 copy, not just
			// those with a worksheet copy.
			i3 = ((TMultiForm)T1Client.T2091).CopyCount - 1;
			for(int i1 = 0; i1 <= i3; i1++)
			{
				t2091Table = T1Client.T2091[i1];
				if(t2091Table[56] > 0)
				{
					// A positive slot 56 creates or reuses a linked S3 personal property row,
					// clears its reals 2 to 4 and writes the amount to slot 5.
					TSingleGroup tgS3PersonalProp1 = T1TaxUtil.CreateLink(t2091Table, T1Client.S3PersonalPropertyTable);
          tgS3PersonalProp1.S[1] = T1Client.ResourceStrings[T12012Main.mstT2091Description];
					tgS3PersonalProp1.ClearReals(new int[] { 2, 3, 4 });
					tgS3PersonalProp1[5] = t2091Table[56];
				}
				else
				{
					// A zero slot 56 removes any existing link so no row is left behind.
					TSingleGroup tgS3Link = t2091Table.FindLinkSingle(T1Client.S3PersonalPropertyTable);
					if(tgS3Link != null)
						tgS3Link.RemoveLink(T1Client.T2091);
				}
			}
		}

    /// <summary>
    /// Fills each TP274 copy from client identity data and the T2091 copy at the same index, then
    /// links positive results into the TP1 capital personal property table.
    /// </summary>
    public static void CalcTP274(T12012Client T1Client)
    {
      TSingleGroup tp1Table;
      TSingleGroup tp274Table;

      // Nothing is computed or linked unless TP1Calc B[2] is set.
      if (T1Client.TP1Calc.B[2] > 0)
      {
        for(int i1 = ((TMultiForm)T1Client.TP274).CopyCount - 1; i1 >= 0; i1--)
        {
          tp274Table = T1Client.TP274[i1];
          tp1Table = T1Client.T2091[i1];
          // Name is built with last and first name in MakeName's order, with a fallback when both
          // are empty.
          tp274Table.S[0] = StrUtil.MakeName(T1Client.T1Info.S[4], T1Client.T1Info.S[3], "", "<NoName>");
          tp274Table.S[1] = T1Client.T1Info.S[1];
          tp274Table.S[2] = T1Client.T1Calc.S[8];
          tp274Table.S[3] = T1Client.T1Info.S[8];
          tp274Table.S[4] = T1Client.T1Info.S[9];
          tp274Table.S[5] = T1Client.T1Info.S[10];
          tp274Table[3] = T1Client.T1Info[7];
          tp274Table.S[10] = T1Client.T1Info.S[11];
          tp274Table.S[6] = tp1Table.S[1];
          tp274Table.S[8] = tp1Table.S[3];
          tp274Table.S[9] = tp1Table.S[4];
          tp274Table[4] = tp1Table[1];
          tp274Table[5] = tp1Table[2];
          tp274Table[6] = tp274Table[4] + tp274Table[5];
          tp274Table[7] = tp1Table[4];
          tp274Table[8] = tp1Table[5];
          tp274Table[9] = tp274Table[7] + tp274Table[8];
          tp274Table[10] = tp1Table[7];
          tp274Table[11] = tp1Table[8];
          tp274Table[12] = tp1Table[9];
          tp274Table[13] = tp1Table[10];
          tp274Table[14] = tp1Table[11];
          tp274Table[15] = tp1Table[12];
          tp274Table[16] = tp274Table[10];
          tp274Table[17] = tp274Table[12];
          tp274Table[18] = tp274Table[11];
          tp274Table[19] = tp274Table[17] + tp274Table[18];
          tp274Table[20] = MathUtil.CFindPos(tp274Table[16] - tp274Table[19]);
          tp274Table[21] = tp274Table[20];
          tp274Table[23] = tp274Table[6] + 1;
          tp274Table[24] = tp274Table[21] * tp274Table[23];
          tp274Table[25] = tp274Table[9];
          tp274Table[TPF1YStringLengthMax] = MathUtil.CSafeDivide(tp274Table[24], tp274Table[25]);
          tp274Table[27] = MathUtil.CFindPos(tp274Table[20] - tp274Table[TPF1YStringLengthMax]);
          tp274Table[28] = tp274Table[14];
          tp274Table[29] = tp274Table[13];
          tp274Table[30] = MathUtil.CFindPos(tp274Table[28] - tp274Table[29]);
          tp274Table[31] = tp274Table[30];
          tp274Table[33] = tp274Table[4] + 1;
          tp274Table[34] = tp274Table[31] * tp274Table[33];
          tp274Table[35] = tp274Table[7];
          tp274Table[36] = MathUtil.CRound(MathUtil.CSafeDivide(tp274Table[34], tp274Table[35]));
          tp274Table[37] = MathUtil.CRound(MathUtil.CFindPos(tp274Table[30] - tp274Table[36]));
          tp274Table[38] = tp274Table[10];
          tp274Table[39] = tp274Table[11];
          tp274Table[40] = tp274Table[14];
          tp274Table[41] = tp274Table[15];
          tp274Table[42] = tp274Table[39] + tp274Table[40] + tp274Table[41];
          tp274Table[43] = MathUtil.CFindPos(tp274Table[38] - tp274Table[42]);
          tp274Table[44] = tp274Table[43];
          tp274Table[45] = tp274Table[5];
          tp274Table[46] = tp274Table[44] * tp274Table[45];
          tp274Table[47] = tp274Table[8];
          tp274Table[48] = MathUtil.CSafeDivide(tp274Table[46], tp274Table[47]);
          tp274Table[49] = MathUtil.CFindPos(tp274Table[43] - tp274Table[48]);
          tp274Table[50] = tp274Table[14];
          tp274Table[51] = tp274Table[10];
          tp274Table[52] = MathUtil.CFindPos(tp274Table[50] - tp274Table[51]);
          tp274Table[53] = tp274Table[37];
          // Slot 55 may be negative here; only the sum in slot 57 goes through CFindPos.
          tp274Table[55] = tp274Table[49] - tp274Table[52];
          tp274Table[57] = MathUtil.CFindPos(tp274Table[53] + tp274Table[55]);
          // Slot 59 is slot 27 unless slot 52 is not positive and slot 49 is positive, in which
          // case the smaller of slots 27 and 57 is used.
          if(tp274Table[52] > 0)
            tp274Table[59] = tp274Table[27];
          else if(tp274Table[49] > 0)
            tp274Table[59] = MathUtil.CFindMin(tp274Table[27], tp274Table[57]);
          else
            tp274Table[59] = tp274Table[27];
          tp274Table[61] = MathUtil.CFindPos(tp274Table[59] - tp274Table[60]);
          // Each copy is stamped with the current tax year.
          tp274Table[62] = T12012Client.TaxConstants.TaxYear;
        }
        // Links are set in a second pass, after every copy has its slot 61.
        int i2 = ((TMultiForm)T1Client.TP274).CopyCount - 1;
        for(int i1 = 0; i1 <= i2; i1++)
        {
          tp274Table = T1Client.TP274[i1];
          if(tp274Table[61] > 0)
          {
            TSingleGroup tgTP1Capital1 = T1TaxUtil.CreateLink(tp274Table, T1Client.TP1CapitalPersonalPropertyTable);
            tgTP1Capital1.S[1] = T1Client.ResourceStrings[T12012Main.mstTP274Description];
            tgTP1Capital1.ClearReals(new int[] { 2, 3, 4 });
            tgTP1Capital1[5] = tp274Table[61];
          }
          else
          {
            TSingleGroup tgTP1Capital2 = tp274Table.FindLinkSingle(T1Client.TP1CapitalPersonalPropertyTable);
            if(tgTP1Capital2 != null)
              tgTP1Capital2.RemoveLink(T1Client.TP274);
          }
        }
      }
    }

    public static void CalcTX19(T12012Client T1Client)
    {
      // Unlike TP274, the name here is first and last joined by a space, with no fallback.
      T1Client.TX19.S[0] = T1Client.T1Info.S[3] + " " + T1Client.T1Info.S[4];
      T1Client.TX19.S[3] = T1Client.T1Info.S[7];
      T1Client.TX19.S[6] = T1Client.T1Info.S[8];
      T1Client.TX19.S[7] = T1Client.T1Info.S[9];
      T1Client.TX19.S[5] = T1Client.T1Info.S[10];
      T1Client.TX19.S[1] = T1Client.T1Info.S[1];
      T1Client.TX19[0] = T1Client.T1Info[4];
    }

		/// <summary>
		/// Sums one T5 box over the client's slips and the spouse's, scaling each amount by the
		/// slip's gross-up and the owner's share percentage.
		/// </summary>
		public static decimal SumT5Box(T12012Client T1Client, int Box)
		{
			decimal rResult = 0;
			T12012Client spClient = (T12012Client)T1Client.Spouse;
			for(int iCount = 0; iCount < T1Client.T5Table.GroupCount; iCount++)
			{
				TSingleGroup t5Table = T1Client.T5Table[iCount];
				// Slot 2 is stored in hundredths of a percent, so 15000 gives a factor of 1.5;
				// zero means no gross-up and becomes 1.
				double dblGrossUpPerc = System.Convert.ToDouble(t5Table[2] / 10000M);
				if(dblGrossUpPerc == 0)
				  dblGrossUpPerc = 1;
            // The client's share is slot 0; for example box 200, factor 1.5 and share 50 gives 150
            // before CDollar.
            rResult += MathUtil.CDollar(t5Table[Box] * (decimal)dblGrossUpPerc * (t5Table[0] / 100));
			}
			// The spouse's slips use share slot 1, so jointly held slips add each partner's
			// portion to the same total.
			if(spClient != null)
			{
				for(int iCount = 0; iCount < spClient.T5Table.GroupCount; iCount++)
				{
					TSingleGroup t5Table = spClient.T5Table[iCount];
					double dblGrossUpPerc = System.Convert.ToDouble(t5Table[2] / 10000M);
					if(dblGrossUpPerc == 0)
					  dblGrossUpPerc = 1;
	                rResult += MathUtil.CDollar(t5Table[Box] * (decimal)dblGrossUpPerc * (t5Table[1] / 100));
				}
			}
			return rResult;
		}

    /// <summary>
    /// Writes the four column totals of the carry-forward table into T657 slots 200 to 203.
    /// </summary>
    public static void CalcT657CFWDChart(T12012Client T1Client)
    {
			LogProcedure("subprocedure CalcT657CFWDChart");
      T1Client.T657[200] = T1Client.T657CFWDTable.SumSlips(0);
      T1Client.T657[201] = T1Client.T657CFWDTable.SumSlips(1);
      T1Client.T657[202] = T1Client.T657CFWDTable.SumSlips(2);
      T1Client.T657[203] = T1Client.T657CFWDTable.SumSlips(3);
    }

    /// <summary>
    /// Sets the three linked rate values, builds the T657 carry-forward chart by year group, posts
    /// the total, then adjusts the table's row count.
    /// </summary>
    public static void CalcT657Chart1(T12012Client T1Client)
    {
			LogProcedure("subprocedure CalcT657Chart1");
      // Unless bit 0x20 of slot 119 is set, a zero in any of the three rate slots resets all three
      // to 50; otherwise their current values are shared.
      if((((int)(T1Client.T657.RF[119]) & 0x20) != 0x20) && ((T1Client.T657.PeekR(119) == 0) || (T1Client.T1NetCapitalLosses.PeekR(38) == 0) || (T1Client.T1ABIL.PeekR(28) == 0)))
        StructUtil.InitializeValues(50.0M, new StructUtil.TValueRef[]{StructUtil.ValueRef(T1Client.T1NetCapitalLosses, 38), StructUtil.ValueRef(T1Client.T1ABIL, 28), StructUtil.ValueRef(T1Client.T657, 119)});
      else
        StructUtil.ShareValues(new StructUtil.TValueRef[]{StructUtil.ValueRef(T1Client.T1NetCapitalLosses, 38), StructUtil.ValueRef(T1Client.T1ABIL, 28), StructUtil.ValueRef(T1Client.T657, 119)});

      // Column totals in slots 200 to 203 are filled before the year groups are computed.
      CalcT657CFWDChart(T1Client);
      // Each year group takes a column 1 and a column 2 amount from the table and keeps the part
      // of the first not covered by the second.
      T1Client.T657[100] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.T657CFWDTable, new string[] { "1985", "1986", "1987" }, 1);
      T1Client.T657[101] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.T657CFWDTable, new string[] { "1985", "1986", "1987" }, 2);
      T1Client.T657[102] = T1Client.T657[101];
      T1Client.T657[103] = MathUtil.CFindPos(T1Client.T657[100] - T1Client.T657[102]);
      T1Client.T657[110] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.T657CFWDTable, new string[] { "1988", "1989" }, 1);
      T1Client.T657[111] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.T657CFWDTable, new string[] { "1988", "1989" }, 2);
      T1Client.T657[112] = T1Client.T657[111];
      T1Client.T657[113] = MathUtil.CFindPos(T1Client.T657[110] - T1Client.T657[112]);
      T1Client.T657[120] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.T657CFWDTable, new string[] { "1990", "1991" }, 1);
      T1Client.T657[121] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.T657CFWDTable, new string[] { "1990", "1991" }, 2);
      T1Client.T657[122] = T1Client.T657[121];
      T1Client.T657[123] = MathUtil.CFindPos(T1Client.T657[120] - T1Client.T657[122]);
      T1Client.T657[125] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.T657CFWDTable, new string[] { "1992" }, 1);
      T1Client.T657[126] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.T657CFWDTable, new string[] { "1992" }, 2);
      // For 1992 and 1993, column 2 is first reduced by slots 127 and 133 before it is applied.
      T1Client.T657[128] = MathUtil.CFindPos(T1Client.T657[126] - T1Client.T657[127]);
      T1Client.T657[129] = T1Client.T657[128];
      T1Client.T657[130] = MathUtil.CFindPos(T1Client.T657[125] - T1Client.T657[129]);
      T1Client.T657[131] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.T657CFWDTable, new string[] { "1993" }, 1);
      T1Client.T657[132] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.T657CFWDTable, new string[] { "1993" }, 2);
      T1Client.T657[134] = MathUtil.CFindPos(T1Client.T657[132] - T1Client.T657[133]);
      T1Client.T657[135] = T1Client.T657[134];
      T1Client.T657[136] = MathUtil.CFindPos(T1Client.T657[131] - T1Client.T657[135]);
      T1Client.T657[137] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.T657CFWDTable, new string[] { "1994" }, 1);
      T1Client.T657[138] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.T657CFWDTable, new string[] { "1994" }, 2);
      T1Client.T657[139] = T1Client.T657[138];
      T1Client.T657[140] = T1Client.T657[139];
      T1Client.T657[141] = MathUtil.CFindPos(T1Client.T657[137] - T1Client.T657[140]);
      T1Client.T657[142] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.T657CFWDTable, new string[] { "1995" }, 1);
      T1Client.T657[143] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.T657CFWDTable, new string[] { "1995" }, 2);
      T1Client.T657[144] = T1Client.T657[143];
      T1Client.T657[145] = T1Client.T657[144];
      T1Client.T657[146] = MathUtil.CFindPos(T1Client.T657[142] - T1Client.T657[145]);
      T1Client.T657[175] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.T657CFWDTable, new string[] { "1996", "1997", "1998", "1999" }, 1);
      T1Client.T657[176] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.T657CFWDTable, new string[] { "1996", "1997", "1998", "1999" }, 2);
      T1Client.T657[177] = T1Client.T657[176];
      T1Client.T657[178] = T1Client.T657[177];
      T1Client.T657[179] = MathUtil.CFindPos(T1Client.T657[175] - T1Client.T657[178]);
      T1Client.T657[180] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.T657CFWDTable, new string[] { "2000" }, 1);
      T1Client.T657[181] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.T657CFWDTable, new string[] { "2000" }, 2);
      T1Client.T657[182] = T1Client.T657[181];
      T1Client.T657[183] = T1Client.T657[182];
      T1Client.T657[184] = MathUtil.CFindPos(T1Client.T657[180] - T1Client.T657[183]);
      T1Client.T657[195] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.T657CFWDTable, new string[] { "2001", "2002", "2003", "2004", "2005", "2006", "2007", "2008", "2009", "2010", "2011" }, 1);
      T1Client.T657[196] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.T657CFWDTable, new string[] { "2001", "2002", "2003", "2004", "2005", "2006", "2007", "2008", "2009", "2010", "2011" }, 2);
      T1Client.T657[197] = T1Client.T657[196];
      T1Client.T657[198] = T1Client.T657[197];
      T1Client.T657[199] = MathUtil.CFindPos(T1Client.T657[195] - T1Client.T657[198]);
      // The ten group remainders are summed and the same total is written to slots 159 and 32.
      StructUtil.Assign2Values(T1Client.T657, 159, T1Client.T657, 32, T1Client.T657.NCSum(new int[] { 103, 113, 123, 130, 136, 141, 146, 179, 184, 199 }));

			// Expected row count is one per year since 1985; for a tax year of 2012 this is 27.
			int ic2 = T12012Client.TaxConstants.TaxYear - 1985;
			// At most one blank line is added per call, even when several rows are missing.
			if(T1Client.T657CFWDTable.GroupCount < ic2)
				T1Client.T657CFWDTable.AddBlankLine(new int[] { 0, 1, 2, 3 }, new int[1], new int[0]);
			// Runs backward so deletions do not shift rows not yet visited, and stops deleting
			// once the count is down to the expected number; non-empty rows are always kept.
			for(int i1 = T1Client.T657CFWDTable.GroupCount - 1; i1 >= 0; i1--)
			{
				if((T1Client.T657CFWDTable.GroupCount > ic2) && T1Client.T657CFWDTable[i1].IsEmpty())
					T1Client.T657CFWDTable.DeleteGroup(i1);
			}
    }
		#endregion
	}
}
