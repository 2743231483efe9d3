using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.Canada.T1.Util;
using sUtil = Intuit.Tax.ProfileSupport.Util.StrUtil;
using mUtil = Intuit.Tax.ProfileSupport.Util.MathUtil;
using Intuit.Tax.Canada.T1.Client;
using ProFileTL.Client;

namespace Intuit.Tax.Canada.T12012.Client {
	public partial class T12012Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder, IOnlineChanges {
		//----------------------------------------------------------------------
		public static void CalcTP1Business_CalcRentalPart1(T12012Client T1Client) {
			// For every TP128 copy, fills the TP128 record from the matching T776 record, T776
			// income table and T776 other expenses, then computes the net income credited to the
			// first owner.
			TSingleGroup TP128Client;
			TSingleGroup TP128sRecord;
			TExpandingGroup TP128Owners;
			for( int ACopyNo=0; ACopyNo<T1Client.TP128.CopyCount; ACopyNo++ ) {
				TP128Client = T1Client.TP128Client[ACopyNo];
				TP128sRecord = T1Client.TP128[ACopyNo];
				TP128Owners = T1Client.TP128Owners[ACopyNo];

				TP128sRecord[0] = TaxConstants.TaxYear;
				// Only the first copy gets flag B[3] set; every later copy clears it.
				if (ACopyNo==0) {
					TP128sRecord.B[3] = 1;
				} else 
					TP128sRecord.B[3] = 0;
				TP128Client.S[0] = T1Client.T1Info.S[4];
				TP128Client.S[1] = T1Client.T1Info.S[3];
				TP128Client.S[2] = T1Client.T1Info.S[1];
				TExpandingGroup TP776IncomeTable = T1Client.T776IncomeTable[ACopyNo];
				// Address and property details are taken only from the first income row; with an
				// empty income table those TP128 strings keep their previous values.
				if ( TP776IncomeTable.GroupCount>0 ) {
					TSingleGroup myTP776IncomeRecord = TP776IncomeTable[0];
					string addressStr = myTP776IncomeRecord.S[0];
					// Both helpers take the address by reference. The address number they return
					// goes to S[3], and the string left afterwards becomes the street in S[4].
					sUtil.GetAptNumber( ref addressStr );
					TP128sRecord.S[3] = sUtil.GetAddressNumber( ref addressStr );
					TP128sRecord.S[4] = addressStr;
					TP128sRecord.S[5] = myTP776IncomeRecord.S[1];
					TP128sRecord.S[6] = myTP776IncomeRecord.S[2];
					TP128sRecord.S[7] = myTP776IncomeRecord.S[3];
					TP128sRecord[1] = myTP776IncomeRecord[0];
				}
				TSingleGroup TP776Record = T1Client.T776[ACopyNo];
				TSingleGroup TP776Client = T1Client.T776Client[ACopyNo];
				TP128sRecord.B[0] = TP776Record.B[0];
				TP128sRecord[2] = TP776Record[32];
				TP128sRecord[4] = TP776Record[1];
				TP128sRecord[5] = TP776Record[2];
				TP128sRecord.B[2] = TP776Record.B[3];
				decimal ownership = TP128sRecord[2] / 100;
				TP128sRecord[8] = TP776Record[31];
				TP128sRecord[9] = TP776Record[33];
				// Each even slot is the ownership share of the odd slot before it. AssignR
				// receives both the linked T776 field and the share computed here, for example
				// 1,000 at 50% giving 500.
				TP128sRecord.AssignR( 10, TP776Record, 34, mUtil.CDollar( TP128sRecord[9]*ownership ) );
				TP128sRecord[11] = TP776Record[35];
				TP128sRecord.AssignR( 12, TP776Record, 36, mUtil.CDollar( TP128sRecord[11]*ownership ) );
				TP128sRecord[13] = TP776Record[37];
				TP128sRecord.AssignR( 14, TP776Record, 38, mUtil.CDollar( TP128sRecord[13]*ownership ) );
				TP128sRecord[15] = TP776Record[39];
				TP128sRecord.AssignR( 16, TP776Record, 40, mUtil.CDollar( TP128sRecord[15]*ownership ) );
				TP128sRecord[17] = TP776Record[41];
				TP128sRecord.AssignR( 18, TP776Record, 42, mUtil.CDollar( TP128sRecord[17]*ownership ) );
				TP128sRecord[19] = TP776Record[47];
				TP128sRecord.AssignR( 20, TP776Record, 48, mUtil.CDollar( TP128sRecord[19]*ownership ) );
				TP128sRecord[21] = TP776Record[49];
				TP128sRecord.AssignR( 22, TP776Record, 50, mUtil.CDollar( TP128sRecord[21]*ownership ) );
				TP128sRecord[23] = TP776Record[51];
				TP128sRecord.AssignR( 24, TP776Record, 52, mUtil.CDollar( TP128sRecord[23]*ownership ) );
				TP128sRecord[25] = TP776Record[55];
				TP128sRecord.AssignR( 26, TP776Record, 56, mUtil.CDollar( TP128sRecord[25]*ownership ) );
				TP128sRecord[27] = mUtil.CDollar( mUtil.CSafeDivide( TP776Record[43], ownership ) );
				TP128sRecord[28] = mUtil.CDollar( TP128sRecord[27]*ownership );
				TP128sRecord[29] = TP776Record[45];
				TP128sRecord.AssignR( 30, TP776Record, 46, mUtil.CDollar( TP128sRecord[29]*ownership ) );
				TP128sRecord[31] = TP776Record[53];
				TP128sRecord.AssignR( 32, TP776Record, 54, mUtil.CDollar( TP128sRecord[31]*ownership ) );
				TExpandingGroup TP128OtherExpenses = T1Client.TP128OtherExpenses[ACopyNo];
				// Shares the other-expense rows into the TP128 table: column 0 holds full amounts
				// and column 1 holds shares, and the next two lines total those columns.
				CalcTP1Business_ShareOtherIncomeOrExpenses( T1Client.T776OtherExpenses[ACopyNo], TP128OtherExpenses, ownership );
				TP128sRecord[33] = TP128sRecord.NCSum( 27, 29, 31 ) + TP128OtherExpenses.SumSlips( 0 );
				TP128sRecord[34] = TP128sRecord.NCSum( 28, 30, 32 ) + TP128OtherExpenses.SumSlips( 1 );
				if( TP128sRecord[33]>0 ) {
					if (TP128OtherExpenses.GroupCount==1 && TP128sRecord[33] == TP128OtherExpenses.SumSlips(0) && TP128sRecord[34] == TP128OtherExpenses.SumSlips(1)) { //if only miscellaneous
						TP128sRecord.S[17] = ((TSingleGroup)TP128OtherExpenses[0]).S[0];
					} else {
						TP128sRecord.S[17] = T1Client.ResourceStrings[T12012Main.mstMiscellaneous];
					}
				} else 
					TP128sRecord.S[17] = string.Empty;
				TP128sRecord[35] = TP128sRecord.NCSum( 9, 11, 13, 15, 17, 19, 21, 23, 25, 33 );
				TP128sRecord[36] = TP128sRecord.NCSum( 10, 12, 14, 16, 18, 20, 22, 24, 26, 34 );
				TP128sRecord[37] = TP128sRecord[35]-TP128sRecord[36];
				TP128sRecord[38] = TP128sRecord[8]-TP128sRecord[37];
				if (TP128sRecord.B[2]==1 && TP128Owners[0].R[0]<100) 
					TP128Owners[0].R[1] = mUtil.CDollar( TP128sRecord[38] * (TP128Owners[0].R[0]/100) );
				else
					TP128Owners[0].R[1] = TP128sRecord[38];
				// Client field 12 is copied from T776 only when B[2] is set; field 13 then
				// subtracts it from the owner's amount.
				if (TP128sRecord.B[2]!=0)
					TP128Client[12] = TP776Client[12];
				else
					TP128Client[12] =0;
				TP128Client[13] = TP128Owners[0].R[1]-TP128Client[12];
			}
		}

		//----------------------------------------------------------------------
		public static void CalcTP1Business_ShareRentalInfo(T12012Client T1Client, T12012Client T1Spouse) {
			// Runs once per TP128 copy. With no spouse, each copy's TP1086 recipient table only
			// gets a blank line added using the same field-index arrays.
			for (int ACopyNo = 0; ACopyNo < T1Client.TP128.CopyCount; ACopyNo++) {
				if (T1Spouse != null) {
					TSingleGroup tP128sRecordClient;
					TSingleGroup tP128sRecordSpouse;
					TExpandingGroup tP1086RecipientsClient;
					TExpandingGroup tP1086RecipientsSpouse;
					// If the spouse's copy carries a form combination change, the spouse is passed
					// in the client position, so the spouse's data is the source for this copy.
					if ((T1Spouse.TP128.CombinationChanges(ACopyNo) & GroupInt.TChanging.TCombination.Form) != 0) {
						tP128sRecordClient = T1Spouse.TP128[ACopyNo];
						tP1086RecipientsClient = T1Spouse.TP1086RecipientTable[ACopyNo];
						tP128sRecordSpouse = T1Client.TP128[ACopyNo];
						tP1086RecipientsSpouse = T1Client.TP1086RecipientTable[ACopyNo];
					} else {
						tP128sRecordClient = T1Client.TP128[ACopyNo];
						tP1086RecipientsClient = T1Client.TP1086RecipientTable[ACopyNo];
						tP128sRecordSpouse = T1Spouse.TP128[ACopyNo];
						tP1086RecipientsSpouse = T1Spouse.TP1086RecipientTable[ACopyNo];
					}
					// Strings 8, 9 and 10 of the two TP128 records are shared between the couple.
					T1TaxUtil.SpouseShare2Strings(tP128sRecordClient, 8, tP128sRecordSpouse, 8);
					T1TaxUtil.SpouseShare2Strings(tP128sRecordClient, 9, tP128sRecordSpouse, 9);
					T1TaxUtil.SpouseShare2Strings(tP128sRecordClient, 10, tP128sRecordSpouse, 10);
					// The recipient tables of both spouses are synchronised with the same
					// field-index arrays used for the blank line below.
					StructUtil.Share2ExpandingGroups(tP1086RecipientsClient, tP1086RecipientsSpouse, new int[] { 0 }, new int[] { 0,1,2,3,4 }, new int[] { });
				} else {
					T1Client.TP1086RecipientTable[ACopyNo].AddBlankLine(new int[] { 0 }, new int[] { 0,1,2,3,4 }, new int[] { });
				}
			}
		}

		//----------------------------------------------------------------------
		public static void CalcTP1Business_CalcTP128Comparative(T12012Client T1Client) {
			TExpandingGroup myTP1285Years;
			TSingleGroup myTP1285YearsRecord;
			TSingleGroup myTP128sRecord;
			TExpandingGroup myTP128Owners;
			TExpandingGroup myTP128OtherExpenses;
			TSingleGroup TP128Client;
			TSingleGroup myTP128Comparative;
			// For each TP1285Year copy, fills row 0 from the current-year TP128 and client fields,
			// and recomputes totals for rows 1 to 4 from amounts already in those rows.
			for (int ACopyNo = 0; ACopyNo < T1Client.TP1285Year.CopyCount; ACopyNo++) {
				myTP1285Years = T1Client.TP1285Year[ACopyNo];
				myTP128sRecord = T1Client.TP128[ACopyNo];
				myTP128Owners = T1Client.TP128Owners[ACopyNo];
				myTP128OtherExpenses = T1Client.TP128OtherExpenses[ACopyNo];
				TP128Client = T1Client.TP128Client[ACopyNo];
				myTP128Comparative = T1Client.TP128Comparative[ACopyNo];
				// License flag 0 selects the three-year title in English and French; any other
				// value selects the five-year title.
				if (T1Client.T1License.B[0] == 0) {
					myTP128Comparative.S[0] = "TP128 - 3 Year Comparative";
					myTP128Comparative.S[1] = "TP128 - Comparatif 3 années";
				} else {
					myTP128Comparative.S[0] = "TP128 - 5 Year Comparative";
					myTP128Comparative.S[1] = "TP128 - Comparatif 5 années";
				}
				//copy year1 information from TP128 and T776
				myTP1285Years.CheckGroup(0);
				T1Client.T776IncomeTable[ACopyNo].CheckGroup(0);
				myTP1285YearsRecord = myTP1285Years[0];
				// Joins address strings 3 to 7 with single spaces into one line; only the last
				// part is trimmed.
				myTP1285YearsRecord.S[0] = myTP128sRecord.S[3] + " " + myTP128sRecord.S[4] + " " + myTP128sRecord.S[5] + " " + myTP128sRecord.S[6] + " " + myTP128sRecord.S[7].Trim();
				myTP1285YearsRecord.B[1] = myTP128sRecord.B[2];
				myTP1285YearsRecord.R[0] = myTP128Owners[0].R[0];
				myTP1285YearsRecord.R[1] = mUtil.CRound(myTP128sRecord[8]);
				int ACountNo = 9;
				for (int ALoopNo = 2; ALoopNo <= 10; ALoopNo++) { //start at 2 because Row 1 was already filled out
					myTP1285YearsRecord.R[ALoopNo] = mUtil.CRound(myTP128sRecord[ACountNo]);
					ACountNo += 2;
				}
				decimal tempDecimal = 0;
				for (int ALoopNo = 0; ALoopNo < myTP128OtherExpenses.GroupCount; ALoopNo++)
					tempDecimal += myTP128OtherExpenses[ALoopNo].R[0];
				myTP1285YearsRecord.R[11] = mUtil.CRound(tempDecimal + myTP128sRecord[27] + myTP128sRecord[29] + myTP128sRecord[31]);
				ACountNo = 35;
				for (int ALoopNo = 12; ALoopNo <= 15; ALoopNo++) {
					myTP1285YearsRecord.R[ALoopNo] = mUtil.CRound(myTP128sRecord[ACountNo]);
					ACountNo++;
				}
				// Rows 16 to 27 take the first owner's income and client fields 12 to 30 in the
				// order written, skipping client fields 15, 18 and 24 to 29.
				myTP1285YearsRecord.R[16] = mUtil.CRound(myTP128Owners[0].R[1]);
				myTP1285YearsRecord.R[17] = mUtil.CRound(TP128Client[12]);
				myTP1285YearsRecord.R[18] = mUtil.CRound(TP128Client[13]);
				myTP1285YearsRecord.R[19] = mUtil.CRound(TP128Client[14]);
				myTP1285YearsRecord.R[20] = mUtil.CRound(TP128Client[16]);
				myTP1285YearsRecord.R[21] = mUtil.CRound(TP128Client[17]);
				myTP1285YearsRecord.R[22] = mUtil.CRound(TP128Client[19]);
				myTP1285YearsRecord.R[23] = mUtil.CRound(TP128Client[20]);
				myTP1285YearsRecord.R[24] = mUtil.CRound(TP128Client[21]);
				myTP1285YearsRecord.R[25] = mUtil.CRound(TP128Client[22]);
				myTP1285YearsRecord.R[26] = mUtil.CRound(TP128Client[23]);
				myTP1285YearsRecord.R[27] = mUtil.CRound(TP128Client[30]);
				// CheckGroup is called before each prior-year row is indexed. Only the ownership
				// flag and percentage come from T7765Year; every other input is already in the
				// row.
				for (int ALoopNo = 1; ALoopNo <= 4; ALoopNo++) {
					myTP1285Years.CheckGroup(ALoopNo);
					myTP1285YearsRecord = myTP1285Years[ALoopNo];
					TSingleGroup myT7765YearRecord = T1Client.T7765Year[ACopyNo][ALoopNo];
					myTP1285YearsRecord.B[1] = myT7765YearRecord.B[1];
					myTP1285YearsRecord.R[0] = myT7765YearRecord.R[0];
					// Worked example: expenses of 5,000 in rows 2 to 11, row 13 of 1,000 and rents
					// of 10,000 give row 14 of 4,000 and row 15 of 6,000.
					myTP1285YearsRecord.R[12] = mUtil.CRound(myTP1285YearsRecord.Sum(2, 11));
					myTP1285YearsRecord.R[14] = mUtil.CRound(myTP1285YearsRecord.R[12] - myTP1285YearsRecord.R[13]);
					myTP1285YearsRecord.R[15] = mUtil.CRound(myTP1285YearsRecord.R[1] - myTP1285YearsRecord.R[14]);
					// Flag 0 keeps row 15 whole. Flag 1 applies the percentage, so 6,000 at 40
					// gives 2,400.
					if (myTP1285YearsRecord.B[1] == 0) { //Use full amount
						myTP1285YearsRecord.R[16] = myTP1285YearsRecord.R[15];
					} else { //Use % ownership
						myTP1285YearsRecord.R[16] = mUtil.CRound(mUtil.CSafeDivide(myTP1285YearsRecord.R[15] * myTP1285YearsRecord.R[0], 100));
					}
					myTP1285YearsRecord.R[18] = mUtil.CRound(myTP1285YearsRecord.R[16] - myTP1285YearsRecord.R[17]);
					myTP1285YearsRecord.R[21] = mUtil.CRound(myTP1285YearsRecord.NCSum(18, 19) - myTP1285YearsRecord.R[20]);
					myTP1285YearsRecord.R[23] = mUtil.CRound(myTP1285YearsRecord.R[21] - myTP1285YearsRecord.R[22]);
					// Here flag 1 keeps row 23 whole and flag 0 applies the percentage, which is
					// the reverse of the test for row 16.
					if (myTP1285YearsRecord.B[1] == 1) { //Use full amount
						myTP1285YearsRecord.R[24] = mUtil.CRound(myTP1285YearsRecord.R[23]);
					} else { //Use % ownership
						myTP1285YearsRecord.R[24] = mUtil.CRound(mUtil.CSafeDivide(myTP1285YearsRecord.R[23] * myTP1285YearsRecord.R[0], 100));
					}
					myTP1285YearsRecord.R[26] = mUtil.CRound(myTP1285YearsRecord.R[24] - myTP1285YearsRecord.R[25]);
				}
				// Row 0 flag B[0] is set when any prior year has rents in row 1 or expenses in row
				// 12.
				bool ACalc = false;
				for (int ALoopNo = 1; ALoopNo <= 4; ALoopNo++) {
					if (myTP1285Years[ALoopNo].R[1] != 0 || myTP1285Years[ALoopNo].R[12] != 0) {
						ACalc = true;
					}
				}
				if (ACalc)
					myTP1285Years[0].B[0] = 1;
				else
					myTP1285Years[0].B[0] = 0;
			}
		}
		//----------------------------------------------------------------------
		public static void CalcTP1Business_CalcRentalPart3(T12012Client T1Client) {
			TSingleGroup TP128sRecord;
			TSingleGroup TP128Client;
			TExpandingGroup TP128Owners;
			TExpandingGroup TP128CCATable;
			// For each copy, sets the TP128 filing flag, rebuilds the CCA table from T776 classes
			// and copies up to two co-owners into TP128.
			for( int ACopyNo=0; ACopyNo<T1Client.TP128.CopyCount; ACopyNo++ ) {
				TP128sRecord = T1Client.TP128[ACopyNo];
				TP128Client = T1Client.TP128Client[ACopyNo];
				TP128Owners = T1Client.TP128Owners[ACopyNo];

				// Set only when TP1Calc flag 2 is positive, the first owner's percentage is
				// positive and rents, client field 20 or client field 23 is nonzero.
				TP128sRecord.B[4] = System.Convert.ToByte ( T1Client.TP1Calc.B[2] > 0 && (TP128sRecord[8]!=0 || TP128Client[23]!=0 || TP128Client[20]!=0) && TP128Owners[0].R[0]>0);
				TP128CCATable = T1Client.TP128CCA[ACopyNo];
				// The table is emptied first so rows for classes that no longer exist do not
				// survive the rebuild.
				TP128CCATable.GroupCount = 0;
				CalcTP1Business_AddCCAToTable( TP128CCATable, T1Client.T776CCAClass[ACopyNo], false );
				T1TaxUtil.RemoveUnlinkedGroupsAndFormsNew( new TExpandingGroup[] { T1Client.T776CCAClass[ACopyNo] }, new TMultiExpanding[] {}, new TMultiForm[] {}, TP128CCATable );

				// The two TP128 co-owner slots take owner rows 1 and 2 when owner 1 has a positive
				// percentage. Otherwise they take rows 2 and 3, skipping owner 1.
				if (TP128Owners.GroupCount > 1 && TP128Owners[1].R[0] > 0) {
					TP128sRecord.S[11] = TP128Owners[1].S[0];
					TP128sRecord.S[12] = TP128Owners[1].S[1];
					TP128sRecord.S[13] = TP128Owners[1].S[3];
					TP128sRecord[6] = TP128Owners[1].R[0];
					if (TP128Owners.GroupCount > 2) {
						TP128sRecord.S[14] = TP128Owners[2].S[0];
						TP128sRecord.S[15] = TP128Owners[2].S[1];
						TP128sRecord.S[16] = TP128Owners[2].S[3];
						TP128sRecord[7] = TP128Owners[2].R[0];
					} else {
						TP128sRecord.ClearStrings(14, 15, 16);
						TP128sRecord[7] = 0;
					}
				} else {
					// Missing owner rows clear the slot's strings and percentage so stale
					// co-owners are not left on the form.
					if (TP128Owners.GroupCount > 2) {
						TP128sRecord.S[11] = TP128Owners[2].S[0];
						TP128sRecord.S[12] = TP128Owners[2].S[1];
						TP128sRecord.S[13] = TP128Owners[2].S[3];
						TP128sRecord[6] = TP128Owners[2].R[0];
					} else {
						TP128sRecord.ClearStrings(11, 12, 13);
						TP128sRecord[6] = 0;
					}
					if (TP128Owners.GroupCount > 3) {
						TP128sRecord.S[14] = TP128Owners[3].S[0];
						TP128sRecord.S[15] = TP128Owners[3].S[1];
						TP128sRecord.S[16] = TP128Owners[3].S[3];
						TP128sRecord[7] = TP128Owners[3].R[0];
					} else {
						TP128sRecord.ClearStrings(14, 15, 16);
						TP128sRecord[7] = 0;
					}
				}
			}
		}

		//----------------------------------------------------------------------
		public static void CalcTP1Business_CalcRentalPart2_CoOwnershipNetIncome(T12012Client T1Client, T12012Client T1Spouse, T12012Client Changed, int ACopyNo,
					ref decimal MaximumCCA, ref decimal TerminalLossAuto, ref decimal RecaptureAuto) {
			// Computes net rental income after capital cost allowance for one copy of the changed
			// return, Changed, and updates the shared MaximumCCA total through its reference.
			TSingleGroup TP128sRecord;
			TSingleGroup TP128Client;
			TExpandingGroup TP128Owners;
			TSingleGroup TP128CCASummary;
			TExpandingGroup TP128CCATable;
			TSingleGroup TP128OwnersRecord;
			TSingleGroup T776Client;
			int I;

			TP128sRecord = Changed.TP128[ACopyNo];
			TP128Client = Changed.TP128Client[ACopyNo];
			TP128Owners = Changed.TP128Owners[ACopyNo];
			TP128CCASummary = Changed.TP128CCASummary[ACopyNo];
			TP128CCATable = Changed.TP128CCATable[ACopyNo];
			T776Client = Changed.T776Client[ACopyNo];

			decimal ACCA;
			// CCA is claimed only when an owner row exists and the first owner's percentage is
			// positive; otherwise ACCA stays 0.
			if ((TP128Owners.GroupCount>0) && (TP128Owners[0].PeekR(0)>0)) 
				ACCA = CalcTP1Business_TP1CCAPart2( T1Client, T1Spouse, TP128CCASummary, Changed.T776CCAClass[ACopyNo], Changed.TP128CCATable[ACopyNo], null, null, null, TP128sRecord[4], TP128sRecord[5], ref MaximumCCA, 1d );
			else
				ACCA = 0;

			CalcTP1Business_AddCCAToTable( TP128CCATable, Changed.T776CCAClass[ACopyNo], false );

			T1TaxUtil.RemoveUnlinkedGroupsAndFormsNew( new TExpandingGroup[] { Changed.T776CCAClass[ACopyNo] }, new TMultiExpanding[] {}, new TMultiForm[] {}, TP128CCATable );
			
			TP128CCASummary[9] = T1TaxUtil.SumTP80CCA( Changed.TP128CCATable[ACopyNo], false );

			FinishAssetList(T1Client, Changed.T776CCAAsset[ACopyNo], Changed.TP128AssetList[ACopyNo], Changed.T776CCAClass[ACopyNo], 37, true );
			
			// Columns 35 and 36 of the T776 CCA classes feed recapture and terminal loss below,
			// each increased by the matching automatic amount passed in.
			decimal j = Changed.T776CCAClass[ACopyNo].SumSlips(35 );
			decimal k = Changed.T776CCAClass[ACopyNo].SumSlips(36 );
			
			// Recapture is added to client field 13 from CalcRentalPart1, and terminal loss is
			// subtracted in the next steps.
			TP128Client[14] = j + RecaptureAuto;
			TP128Client[15] = TP128Client.Sum(13,14);
			TP128Client[16] = k + TerminalLossAuto;
			// Fields 17 and 18 both receive the income before CCA; fields 19 and 29 both receive
			// the CCA claimed.
			StructUtil.Assign2Values( TP128Client, 17, TP128Client, 18, TP128Client[15]-TP128Client[16] );
			StructUtil.AssignValues( new StructUtil.TValueRef[] {
				StructUtil.ValueRef( TP128Client, 19 ),
				StructUtil.ValueRef( TP128Client, 29 )
			}, ACCA );
			TP128Client[20] = TP128Client[18] - TP128Client[19];
			// When B[2] equals 1, field 21 is zero; otherwise it is field 20 times the first
			// owner's percentage. For example, 3,000 at 50% gives 1,500.
			if (TP128sRecord.B[2]!=1)
				TP128Client[21] = mUtil.CDollar(TP128Client[20] * (TP128Owners[0].R[0]/100));
			else
				TP128Client[21]=0;
			TP128Client[22] = T776Client[20];
			TP128Client[23] = TP128Client[21] - TP128Client[22];
			for (I = TP128Owners.GroupCount-1;I>=1;I--) {
				TP128OwnersRecord = TP128Owners[I];
				TP128OwnersRecord[1] = mUtil.CDollar( TP128sRecord[38]*TP128OwnersRecord[0]/100 );
			}
			// The CCA summary is flagged as used when its total is nonzero or the table has rows.
			TP128CCASummary.B[0] = System.Convert.ToByte( TP128CCASummary[9]!=0 || TP128CCATable.GroupCount>0 );
		}

		public static void CalcTP1Business_CalcRentalPart2_PersonalTP128(T12012Client T1Client, TSingleGroup ATP128Client, TExpandingGroup ATP128Owners,
				TSingleGroup AT776Client, int ACopyNo) {
			// Recomputes the share lines for a given TP128 and T776 client pair, applying the
			// first owner's percentage with no B[2] test.
			ATP128Client[21] = mUtil.CDollar( ATP128Client[20] * ( ATP128Owners[0].R[0]/100 ) );
			// Field 22 is T776 field 20 minus T776 field 50.
			ATP128Client.R[22] = (AT776Client.R[20] - AT776Client.R[50]);
			ATP128Client[23] = ATP128Client[21] - ATP128Client[22];
			ATP128Owners[1].R[1]= mUtil.CDollar( ATP128Client[20]*ATP128Owners[1].R[0]/100 );
		}
	}
}
