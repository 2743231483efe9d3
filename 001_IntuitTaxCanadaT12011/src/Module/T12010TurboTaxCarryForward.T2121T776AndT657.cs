/*
 * Copies prior-year TurboTax carry-forward values, read through _adapter by return type (1 for the
 * client, 0 for the spouse), into the current-year client groups: T2121 and T776 forms with their
 * CCA tables, student loan interest carry-forwards, and the T657 capital-loss history with its
 * TP7267 Quebec counterparts. Quebec (TP1) rows are filled only when the client has TP1License.
 * LoadT2121 and LoadT776 share aFoundFormArray between the passes: the client pass stores each
 * linked partner's form index in it, and the spouse pass skips those indices. The client pass must
 * therefore run first, with the same array, so that partner forms already loaded under the client
 * are not loaded a second time.
 */
using System;
using System.Linq;
using Intuit.Tax.ProfileSupport.Util;
using ProFileTL;
using ProFileTL.Field;

using Intuit.Tax.Canada.T1.Module;
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.Canada.T12011.Client;
using Intuit.Tax.Engine.Client;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.ProfileSupport.Misc;
using DebugUtil = Intuit.Tax.ProfileSupport.Util.DebugUtil;
using StrUtil = Intuit.Tax.ProfileSupport.Util.StrUtil;


namespace Intuit.Tax.Canada.T12011.Module
{
    /// <summary>
    /// Class for carry forward data from TurboTax into T1 data
    /// </summary>
    public partial class T12010TurboTaxCarryForward : TT1CarryForwardModule
    {
		/// <summary>
		/// Walks the four T2121 copies for one return type and adds a T2121 row for each copy that
		/// holds data. Each new row gets its header text, TP1 fishing text, partner links, CCA
		/// table, lease rows and common fields. When the client pass finds a linked partner in a
		/// coupled return, it also fills the spouse's rows with the same copy number from the
		/// partner's form.
		/// </summary>
		internal void LoadT2121(T12011Client t1Client, T12011Client t1Spouse, int retType, int[] aFoundFormArray)
		{
			const string startFieldCode = "T2121";
			// Both lists are indexed by the same i, so aFormList[i] and qFormList[i] always name
			// the federal and Quebec sides of one copy. A partner index taken from
			// GetPartnerInfotoLink indexes both lists too.
			string[] aFormList = { "T2121", "T2121x2", "T2121x3", "T2121x4" };
			string[] qFormList = { "QT2121", "QT2121x2", "QT2121x3", "QT2121x4" };

			TSingleGroup singleRow, qSingleRow, qsSingleRow;
			string[] startFormInfo = new string[3];
			int ccaRow = 0;

			// ccaRow starts at the existing copy count of the person whose return is being read,
			// so this pass's CCA rows are placed after the rows already there.
			if (t1Spouse == null || retType == 1) // client = 1, spouse = 0
			{
				ccaRow = t1Client.T2121.CopyCount;
			}

			if (t1Spouse != null && retType == 0) // client = 1, spouse = 0
			{
				ccaRow = t1Spouse.T2121.CopyCount;
			}

			for (int i = 0; i <= 3; i++)
			{
				// On the spouse pass, i moves forward past every index that the client pass stored
				// in aFoundFormArray. For example, if the array holds 0 and 1 and i is 0, then jj
				// moves from 0 to 2 and the pass resumes at copy 2.
				if (retType == 0)
				{
					int jj = i;
					while (aFoundFormArray.Any(t => t == jj))
						jj = jj + 1;
					i = jj;
				}

				// The skip can move i past the last of the four copies, and then the pass ends.
				if (i >= aFormList.Length)
				{
					return;
				}

				string formName = _adapter.GetFormName(aFormList[i]);
				string qFormName = _adapter.GetFormName(qFormList[i]);

				string formType = _adapter.GetFormFieldName(formName);
				string generalType;
				decimal lastYes = _adapter.GetGeneralTurboTaxItem(retType, formName, formType + "_LASTYES", out generalType);
				// A rounded _LASTYES of -1 marks a blank copy. Such a copy is skipped without
				// touching any client data.
				if (Math.Round(lastYes) == -1)
				{
					// blank form - go to the next one
					continue;
				}

				// Rows are created only when the rounded flag is 0 or a positive value other than
				// 1. A flag of 1, or a negative value other than -1, goes to the else branch and
				// copies T1SelfEmploy[30] into TP1SelfEmploy R44 instead.
				if (!(Math.Round(lastYes) == 1) && Math.Round(lastYes) >= 0)
				{
					// A copy counts as filled when it has industry text, a nonzero T2121_GROSS, or
					// a nonzero T2121_B. Both amounts are truncated to Int32 before the test.
					if (!string.IsNullOrEmpty(_adapter.GetFieldText(retType, formName, "T2121_IND")) ||
						Convert.ToInt32(_adapter.GetFieldValue(retType, formName, "T2121_GROSS")) != 0 ||
						Convert.ToInt32(_adapter.GetFieldValue(retType, formName, "T2121_B")) != 0)
					{
						// The new T2121 row's CopyNo selects the matching TP1Fishing, owners and
						// client rows, so all of them stay aligned with one copy number.
						singleRow = t1Client.T2121[t1Client.T2121.AddCombination(FieldFlags.RF)];//T2121x(#)
						int nNew2121 = singleRow.CopyNo;
						qSingleRow = t1Client.TP1Fishing[singleRow.CopyNo];

						string qGeneralType;
						TDateTime dat2 = (TDateTime)_adapter.GetGeneralTurboTaxItem(retType, formName, formType + "_TO", out qGeneralType); //check date
						// Only a positive end date is used. A period ending December 31 clears
						// flag B1, and any other end date sets it. R1 then stores the day after
						// the end date, so an end of Dec 31 gives Jan 1 of the next year.
						if (dat2 > 0)
						{
							int year = 0, month = 0, day = 0;
							TDateTime.DecodeDate(dat2, ref year, ref month, ref day);
							if (month == 12 && day == 31)
							{
								singleRow.SetB(1, 0);
							}
							else
							{
								singleRow.SetB(1, 1);
							}

							singleRow.SetR(1, dat2 + 1);
						}


						singleRow.SetS(3, _adapter.GetFieldText(retType, formName, "T2121_VESSEL"));
						singleRow.SetS(4, _adapter.GetFieldText(retType, formName, "T2121_SPEC"));
						singleRow.SetS(5, _adapter.GetFieldText(retType, formName, "T2121_LIC"));
						singleRow.SetS(10, _adapter.GetFieldText(retType, formName, "T2121_ACC_ID"));
						singleRow.SetS(13, _adapter.GetFieldText(retType, formName, "T2121_ADDR1"));
						singleRow.SetS(14, _adapter.GetFieldText(retType, formName, "T2121_ADDR2"));
						singleRow.SetS(15, StrUtil.StripSpacesAndHyphens(_adapter.GetFieldText(retType, formName, "T2121_POST")));
						singleRow.SetS(16, T1TaxUtil.T1Post2001ProvinceToProvinceAbbrev(_adapter.GetFieldText(retType, formName, "T2121_ADDR3")));
						singleRow.SetS(6, _adapter.GetFieldText(retType, formName, "T2121_IND"));
						singleRow.SetS(11, _adapter.GetFieldText(retType, formName, "T2121_SHELTER_ID"));
						singleRow.SetS(12, _adapter.GetFieldText(retType, formName, "T2121_BUS_ID"));

						// The Quebec fishing fields are written only for TP1-licensed clients.
						// Otherwise qSingleRow is fetched but left untouched.
						if (t1Client.TP1License)
						{
							qSingleRow.SetS(10, _adapter.GetFieldText(retType, qFormName, "QT2121_PART_ID"));//TP1_FISHING
							qSingleRow.SetS(11, _adapter.GetFieldText(retType, qFormName, "QT2121_SHELTER_ID"));
							qSingleRow.SetS(12, _adapter.GetFieldText(retType, qFormName, "QT2121_BUS_ID"));
							qSingleRow.SetS(14, _adapter.GetFieldText(retType, qFormName, "QT2121_ADDR1"));
							qSingleRow.SetS(7, _adapter.GetFieldText(retType, qFormName, "QT2121_ADDR2"));
							qSingleRow.SetS(8, _adapter.GetFieldText(retType, qFormName, "QT2121_ADDR3"));
							qSingleRow.SetS(15, _adapter.GetFieldText(retType, qFormName, "QT2121_POST"));
							qSingleRow.SetS(11, _adapter.GetFieldText(retType, qFormName, "QT2121_SHELTER_ID"));
							qSingleRow.SetS(12, _adapter.GetFieldText(retType, qFormName, "QT2121_BUS_ID"));
						}

						//Partner Linkages
						int nPartner = GetPartnerInfotoLink(t1Client.T2121Owners[nNew2121], t1Client.TP1License ? t1Client.TP1FishingOwners[nNew2121] : null, aFormList, retType, i, false);
						// The partner's form index is stored at this copy's slot. The spouse pass
						// later skips any index found among these values, and a negative nPartner
						// means no partner was linked.
						aFoundFormArray[i] = nPartner;

						//Business CCAs
						// the only reason to reproduce the client or spouse structure is to maintain the
						// order of CCA between the client and spouse (i.e. client, spouse, client, spouse).
						TExpandingGroup currentCcaClass = t1Client.T2121CCAClass[ccaRow];
						startFormInfo[0] = formName;
						startFormInfo[1] = qFormName;
						startFormInfo[2] = "1";
						// The CCA class and asset tables are addressed by ccaRow, not by the T2121
						// copy number.
						LoadCcaTable2(t1Client, currentCcaClass, t1Client.T2121CCAAsset[ccaRow], formName, "T2121_CCA", "T2121_MV_CCA", retType, true);

						//Electrification
						int q;
						// Runs twice: q = 0 reads T2121_ELC with no suffix, and q = 1 reads
						// T2121_ELC_B with the _B suffix on every related field.
						for (q = 0; q <= 1; q++)
						{
							decimal nELC = Convert.ToDecimal((q == 1) ? _adapter.GetFieldValue(retType, formName, "T2121_ELC_B") : _adapter.GetFieldValue(retType, formName, "T2121_ELC"));
							string temp = "";
							if (q == 1)
							{
								temp = "_B";
							}
							if (nELC > 0)
							{
								// Each positive amount adds its own AutoBusinessLease row. A copy
								// with both amounts therefore gets two rows.
								TSingleGroup autoBusinessLease = t1Client.AutoBusinessLease[t1Client.AutoBusinessLease.AddCombination(FieldFlags.RF)].GetBlank();
								string dummy;
								decimal nELCMonths = (decimal)_adapter.GetGeneralTurboTaxItem(retType, formName, "T2121_LCOM" + temp, out dummy);
								// A month count of -1 from TurboTax is stored as 0.
								if (nELCMonths != -1)
									autoBusinessLease.SetR(1, nELCMonths);
								else
									autoBusinessLease.SetR(1, 0);
								autoBusinessLease.SetR(6, Convert.ToDecimal(_adapter.GetFieldValue(retType, formName, "T2121_LE4" + temp)));
								// R4 is the electrification amount plus LE3. For example, 300 +
								// 200 gives 500.
								autoBusinessLease.SetR(4, (nELC + Convert.ToDecimal(_adapter.GetFieldValue(retType, formName, "T2121_LE3" + temp))));
							}
						}

						LoadT2121DoCommon(t1Client.T2121Client[nNew2121], t1Client.TP1License ? t1Client.TP1FishingClient[nNew2121] : null, formName, qFormName, startFieldCode, i, retType);
						// The counter advances once for each created row, so the next filled copy
						// uses the next CCA slot.
						ccaRow++;

						//===============
						//Spouse's 2121
						//===============
						if (retType == 1 && _adapter.QTCoupled() && t1Spouse != null && nPartner >= 0)
						{
							// The spouse's rows with the same copy number are switched to Mark
							// change mode before they are filled from the partner's form.
							TSingleGroup spouse2121Primary = t1Spouse.T2121Client[nNew2121];
							spouse2121Primary.ChangeMode = FieldFlags.Mark;
							qsSingleRow = t1Spouse.TP1FishingClient[nNew2121];
							qsSingleRow.ChangeMode = FieldFlags.Mark;
							formName = aFormList[nPartner];
							qFormName = qFormList[nPartner];
							// Return type 0 makes LoadT2121DoCommon read the spouse's TurboTax
							// data. The TP1 row is passed only when the client holds TP1License,
							// and the client's index i is still passed.
							LoadT2121DoCommon(spouse2121Primary, t1Client.TP1License ? qsSingleRow : null, formName, qFormName, startFieldCode, i, 0);
						}
					}
				}
				else
				{
					// "NO" t2121 has been reported
					t1Client.TP1SelfEmploy.SetR(44, t1Client.T1SelfEmploy[30]);
				}
			}
		}

		/// <summary>
		/// Copies up to twelve CCA classes from one T776 form into currentCcaClass, packed from row
		/// 0. Classes 1 to 8 come from the T776_CCA fields and classes 9 to 12 from the T776_MURB
		/// fields. With TP1License, it also reconciles each class with TP128 copy i and copies the
		/// TP128 text fields.
		/// </summary>
		internal void DoT776Cca(int i, T12011Client t1Client, TExpandingGroup currentCcaClass, int whichReturn, string start )
		{
            // The parameter i selects the TP128 copy here, so it must be the index of the matching
            // T776 form.
            string[] aFormList =  { "TP128", "TP128x2", "TP128x3", "TP128x4", "TP128x5", "TP128x6", "TP128x7", "TP128x8", "TP128x9", "TP128x10", "TP128x11", "TP128x12", "TP128x13", "TP128x14", "TP128x15", "TP128x16", "TP128x17", "TP128x18" };

            TSingleGroup currentCca;
			TSingleGroup currentTP128;
			int ca1 = 1;
			int ccaRow = 0;

			for (; ca1 <= 12; ca1++)
			{
				// For ca1 above 8 the field number is rebased. For example, ca1 = 10 reads
				// T776_MURB2H and T776_MURB2A, while ca1 = 3 reads T776_CCA3H.
				decimal nCCABal = Convert.ToDecimal(ca1 > 8 ? _adapter.GetFieldValue(whichReturn, start, "T776_MURB" + Convert.ToString(ca1 - 8) + "H") : _adapter.GetFieldValue(whichReturn, start, "T776_CCA" + Convert.ToString(ca1) + "H"));
                bool nCHC = _adapter.GetFieldValue(whichReturn, start, "T776_CHC") == 1;

				if (nCCABal > 0)
				{
					// CheckGroup is called before the row is indexed so that row ccaRow is
					// available. Because ccaRow grows only for classes with a positive balance,
					// empty classes leave no gaps.
					currentCcaClass.CheckGroup(ccaRow);
					currentCca = currentCcaClass[ccaRow];
					decimal nCCAClass = Convert.ToDecimal(ca1 > 8 ? _adapter.GetFieldValue(whichReturn, start, "T776_MURB" + Convert.ToString(ca1 - 8) + "A") : _adapter.GetFieldValue(whichReturn, start, "T776_CCA" + Convert.ToString(ca1) + "A"));
					currentCca.SetR(0, nCCAClass);

					//Add Capital Cost field to Exception list - Sole Proprietor Requirement
					if (nCHC)
					{
						// When T776_CHC is 1, only the owner's share is kept. For example, a
						// balance of 10000 at 50 percent stores 5000, and a memo is added to field
						// 1.
						currentCca.SetR(1, nCCABal * Convert.ToDecimal(_adapter.GetFieldValue(whichReturn, start, "T776_PERCENT") / 100));
						currentCca.AppendMemo(0, 1, t1Client.GPFormSet.Strings[T12011Main.mstQuickTaxT776CCA], false);
						// The balance is re-read from the stored share, so the TP128 comparison
						// below uses the share and not the full amount.
						nCCABal = MathUtil.CDollar(currentCca.R[1]);
					}
					//Partnership requirement: Avoid unnecessary override
					else
					{
                        // Without T776_CHC the full balance is stored unchanged.
                        currentCca.SetR(1, nCCABal);
					}

					//Form Addition
					if (t1Client.TP1License)
					{
						//CCA linkages - TP128 and TP128_CCA_Schedule3 
						string currentTP128Code = aFormList[i];
						currentTP128 = t1Client.TP128[currentCcaClass.CopyNo];
						decimal nCcabalTP128 = Convert.ToDecimal(_adapter.GetFieldValue(whichReturn, currentTP128Code, "TP128_CLUCC_" + Convert.ToString(ca1)));
						decimal nCcaclassTP128 = Convert.ToDecimal(_adapter.GetFieldValue(whichReturn, currentTP128Code, "TP128_CLASS_" + Convert.ToString(ca1)));

						// check the CCA Class Codes
						if (nCCAClass == nCcaclassTP128 && nCCABal != nCcabalTP128)
						{
							// A TP128 balance that differs for the same class code replaces R21
							// and is marked with the And1 flag, the same pattern Tp1OverrideValue
							// uses.
							currentCca.SetR(21, nCcabalTP128);
							currentCca.AndOrRF(21, ~default(FieldFlags), FieldFlags.And1);
						}

						// Capital Cost override for partnership of Fishermen
						if (nCHC != true)
						{
							// Every class that lacks T776_CHC gets the partnership memo on field
							// 21, whether or not R21 was overridden.
							currentCca.AppendMemo(0, 21, t1Client.GPFormSet.Strings[T12011Main.mstQuickTaxT776CCAPartnership], false);
						}

						// TP128 Information
						currentTP128.SetS(10, _adapter.GetFieldText(whichReturn, currentTP128Code, "TP128_SHELID"));
						// Each TP128 text field joins the main part and its _1 part with no
						// separator.
						currentTP128.SetS(8, _adapter.GetFieldText(whichReturn, currentTP128Code, "TP128_22") + _adapter.GetFieldText(whichReturn, currentTP128Code, "TP128_22_1"));
						currentTP128.SetS(9, _adapter.GetFieldText(whichReturn, currentTP128Code, "TP128_24") + _adapter.GetFieldText(whichReturn, currentTP128Code, "TP128_24_1"));
						t1Client.TP128Client[currentCcaClass.CopyNo].SetS(4, _adapter.GetFieldText(whichReturn, currentTP128Code, "TP128_373_DESC"));
					}
					// The counter advances only for a class that was written.
					ccaRow++;
				}
			}
		}

		/// <summary>
		/// Walks the eighteen T776 copies for one return type. It adds a T776 row only when the
		/// form is not marked T776_YES, its period ends December 31, and it has nonzero gross
		/// income or T776_8243. Each row gets its IDs, the first income line, flag B3, partner
		/// links and CCA classes. In a coupled client pass, the linked partner's classes are also
		/// loaded into the spouse's CCA group with the same copy number.
		/// </summary>
		internal void LoadT776(T12011Client at1Client, T12011Client at1Spouse, int retType, int[] aFoundFormArray)
		{
			string[] aFormList = { "T776", "T776x2", "T776x3", "T776x4", "T776x5", "T776x6", "T776x7", "T776x8", "T776x9", "T776x10", "T776x11", "T776x12", "T776x13", "T776x14", "T776x15", "T776x16", "T776x17", "T776x18" };

			TSingleGroup currentSingleForm;
			TSingleGroup incomeRow;
            TExpandingGroup formOwnerSingleRow;

            for (int i = 0; i < aFormList.Length; i++)
			{
				// Skipping applies only on the spouse pass with a spouse present.
				if (retType == 0 && at1Spouse != null) // client = 1, spouse = 0
				{
					for (int count = 0; count < aFoundFormArray.Length; count++)
					{
						if (aFoundFormArray[count] == i)
						{
							// After a match, count is reset so the whole array is scanned again
							// for the new i. This also skips chains of consecutive found indices.
							i++;
							count = -1;
						}
					}
				}

				// The skip can move i past the eighteenth form, and then the pass ends.
				if (i >= aFormList.Length)
				{
					return;
				}

				bool isFullYear = false;
				string formName = aFormList[i];

				string generalType;
				TDateTime dat1 = (TDateTime) _adapter.GetGeneralTurboTaxItem (retType, formName, "T776_TO", out generalType); //check date
				// isFullYear stays false when no positive end date exists, so forms with no date
				// are never loaded.
				if (dat1 > 0 )
				{
					int year = 0, month = 0, day = 0;
					TDateTime.DecodeDate (dat1, ref year, ref month, ref day);
					if (month == 12 && day == 31)
					{
						isFullYear = true;
					}
				}

				// A T776_YES value of 1 leaves the form out entirely.
				if (_adapter.GetFieldValue(retType, formName,"T776_YES") == 1)
				{
					//do nothing
				}
				else if ( isFullYear )
				{
					// A full-year form with zero gross income and zero T776_8243 adds no row.
					if (_adapter.GetFieldValue(retType, formName,"T776_GROSS_TOT") != 0 || _adapter.GetFieldValue(retType, formName,"T776_8243") != 0)
					{
						// The new row's CopyNo selects the owners, income table and CCA class
						// groups for this form.
						currentSingleForm = at1Client.T776[at1Client.T776.AddCombination(FieldFlags.RF)];// T776x(#)
						formOwnerSingleRow =  at1Client.T776Owners[currentSingleForm.CopyNo];
						TExpandingGroup ccaTable =  at1Client.T776IncomeTable[currentSingleForm.CopyNo];
                        ccaTable.CheckGroup(0);

                        currentSingleForm.SetS(6, _adapter.GetFieldText(retType, formName, "T776_PARTID"));
                        currentSingleForm.SetS(7, _adapter.GetFieldText(retType, formName, "T776_TAXID"));
                        currentSingleForm.SetS(8, _adapter.GetFieldText(retType, formName, "T776_BUSID"));

						incomeRow = ccaTable[0];
						incomeRow.SetS(0, _adapter.GetFieldText(retType, formName, "T776_ADD1"));
						// The remaining address fields and the unit count are copied only when the
						// first address line is not empty.
						if (!string.IsNullOrEmpty(incomeRow.S[0]))
                        {
							incomeRow.SetS(1, _adapter.GetFieldText(retType, formName, "T776_ADD2"));
							incomeRow.SetS(2, T1TaxUtil.T1Post2001ProvinceToProvinceAbbrev(_adapter.GetFieldText(retType, formName, "T776_ADD3")));
							incomeRow.SetS(3, StrUtil.StripSpacesAndHyphens(_adapter.GetFieldText(retType, formName, "T776_POST")));
							incomeRow.SetR(0, Convert.ToInt32(_adapter.GetFieldValue(retType, formName, "T776_UNIT1")));
						}

						// T776_CHP equal to 1 clears B3, and any other value sets it.
						if (_adapter.GetFieldValue(retType, formName,"T776_CHP") == 1)
						{
							currentSingleForm.SetB(3, 0); //F
						}
						else
						{
							currentSingleForm.SetB(3, 1); //T
						}

						//Partner Linkages
						int nPartner = GetPartnerInfotoLink(formOwnerSingleRow, at1Client.TP1License ? at1Client.TP128Owners[currentSingleForm.CopyNo] : null, aFormList, retType, i, true);
						// The partner index is stored at this form's slot for the spouse pass to
						// skip. A negative value means no partner.
						aFoundFormArray[i] = nPartner;

						//Business Part CCAs
						TExpandingGroup currentCcaClass =  at1Client.T776CCAClass[currentSingleForm.CopyNo];
						// The form index i is passed so that DoT776Cca reads TP128 copy i.
						DoT776Cca(i, at1Client, currentCcaClass, retType, formName);
						//===============
						//Spouse's T776
						//===============
						if (retType == 1 && _adapter.QTCoupled() && at1Spouse != null && nPartner >= 0)
						{
							formName = aFormList[nPartner];
							TExpandingGroup spouseCurrentCcaClass = at1Spouse.T776CCAClass[currentCcaClass.CopyNo];
							spouseCurrentCcaClass.ChangeMode = FieldFlags.Mark;
							// The partner's form index is passed so that TP128 copy nPartner is
							// read, and return type 0 reads the spouse's values.
							DoT776Cca(nPartner, at1Spouse, spouseCurrentCcaClass, 0, formName);

						}
					}
				}
			}
		}

		/// <summary>
		/// Shares the carry-forward pool LOANWS_CF in order: first the current interest, then the
		/// CFP amounts for years 5, 4, 3 and 2. Each step takes the lesser of what remains and that
		/// year's amount. For example, with a pool of 1000, interest 300, Y5 400, Y4 200, Y3 50 and
		/// Y2 80, the results are R26 = 300, R22 = 400, R18 = 200, R14 = 50, and item 10 gets
		/// min(50, 80) = 50.
		/// </summary>
		internal void LoadStudentLoans(T12011Client t1Client, int retType, T12011Client t1Spouse)
		{
			decimal splits = Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOANWS","LOANWS_CF"));
			decimal repaymentOfFederalLoan = Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOANWS", "LOANWS_INT"));
			decimal nRepayment5 =  Convert.ToDecimal(_adapter.GetFieldValue(retType, "CFP", "CFP_STL_Y5"));
			decimal nRepayment4 =  Convert.ToDecimal(_adapter.GetFieldValue(retType, "CFP", "CFP_STL_Y4"));
			decimal nRepayment3 =  Convert.ToDecimal(_adapter.GetFieldValue(retType, "CFP", "CFP_STL_Y3"));

			t1Client.T1Student.SetR(26, MathUtil.CFindMin(splits, repaymentOfFederalLoan));
			t1Client.T1Student.SetR(22, MathUtil.CFindMin(MathUtil.CFindPos(splits - repaymentOfFederalLoan), nRepayment5));
			t1Client.T1Student.SetR(18, MathUtil.CFindMin(MathUtil.CFindPos(splits - repaymentOfFederalLoan - nRepayment5), nRepayment4));
			t1Client.T1Student.SetR(14, MathUtil.CFindMin(MathUtil.CFindPos(splits - repaymentOfFederalLoan - nRepayment5 - nRepayment4), nRepayment3));
			t1Client.T1Student[10] = MathUtil.CFindMin(MathUtil.CFindPos(splits - repaymentOfFederalLoan - nRepayment5 - nRepayment4 - nRepayment3), Convert.ToDecimal(_adapter.GetFieldValue(retType, "CFP", "CFP_STL_Y2")));
		}
		#region carryforward methods specific to this file

		internal string GetGroup(string fieldCode)// This is so all of the CFP code doesn't need to be changed whenever the TurboTax code changes the location/name of a CF data element
		{
			if (string.IsNullOrEmpty(fieldCode))
			{
				return "";
			}
			// Returns the text before the first underscore, for example "T657_A5" gives "T657" and
			// "T1_253" gives "T1". A non-empty code with no underscore makes IndexOf return -1,
			// and Substring then throws.
			return fieldCode.Substring(0, fieldCode.IndexOf("_"));
		}

		/// <summary>
		/// Writes the provincial value only when it differs from the federal value, so equal values
		/// leave dest unchanged.
		/// </summary>
		internal void Tp1OverrideValue(TSingleGroup dest, int destIndex, decimal fedValue, decimal provValue)
		{
			if (fedValue != provValue)
			{
				dest.SetR(destIndex, provValue);
				// The override is flagged with And1, using the all-bits mask ~default(FieldFlags).
				dest.AndOrRF(destIndex, ~default(FieldFlags), FieldFlags.And1);
			}
		}


		/// <summary>
		/// Builds one carry-forward row for a single year. It reads four federal and four Quebec
		/// fields, each looked up in the table named by its prefix, and adds a T657CFWDTable row
		/// only when at least one of the eight values is nonzero. Quebec values 1 to 3 are written
		/// to the linked TP7267 row only as overrides of the matching federal values, and value 4
		/// is always written.
		/// </summary>
		internal void CreateT657CfwdRow(T12011Client t1Client, int retType, string year, string fedGroup0, string fedGroup1, string fedGroup2, string fedGroup3, string qcGroup1, string qcGroup2, string qcGroup3, string qcGroup4)
		{
			// An empty code stays empty in GetGroup, so unused slots in a call are passed to the
			// adapter as empty table and field names.
			string fedTable0 = GetGroup(fedGroup0);
			string fedTable1 = GetGroup(fedGroup1);
			string fedTable2 = GetGroup(fedGroup2);
			string fedTable3 = GetGroup(fedGroup3);

			string qFedTable1 = GetGroup(qcGroup1);
			string qFedtable2 = GetGroup(qcGroup2);
			string qFedTable3 = GetGroup(qcGroup3);
			string qFedTable4 = GetGroup(qcGroup4);

			decimal fedValue0 = Convert.ToDecimal(_adapter.GetFieldValue(retType, fedTable0, fedGroup0));
			decimal fedValue1 = Convert.ToDecimal(_adapter.GetFieldValue(retType, fedTable1, fedGroup1));
			decimal fedValue2 = Convert.ToDecimal(_adapter.GetFieldValue(retType, fedTable2, fedGroup2));
			decimal fedValue3 = Convert.ToDecimal(_adapter.GetFieldValue(retType, fedTable3, fedGroup3));
			// For the 1989 row, T657_CGR_88 is added to T657_CGRE_88, so that column holds the sum
			// of both fields.
			if (fedGroup0 == "T657_CGRE_88")
			{
				fedValue0 += Convert.ToDecimal(_adapter.GetFieldValue(retType, fedTable0, "T657_CGR_88")); //Exception Code
			}

			decimal qFValue1 = Convert.ToDecimal(_adapter.GetFieldValue(retType, qFedTable1, qcGroup1));
			decimal qFValue2 = Convert.ToDecimal(_adapter.GetFieldValue(retType, qFedtable2, qcGroup2));
			decimal qFValue3 = Convert.ToDecimal(_adapter.GetFieldValue(retType, qFedTable3, qcGroup3));
			decimal qFValue4 = Convert.ToDecimal(_adapter.GetFieldValue(retType, qFedTable4, qcGroup4));

			// A year with all eight values at zero creates no row.
			if (fedValue0 != 0 || fedValue1 != 0 || fedValue2 != 0 || fedValue3 != 0 ||
				qFValue1 != 0 || qFValue2 != 0 || qFValue3 != 0 || qFValue4 != 0)
			{//EF TP1 Link
				// The federal amounts go in R0 to R3, and the year text goes in S0.
				TSingleGroup schDRow = (TSingleGroup)t1Client.T657CFWDTable.GetBlank();
				schDRow.SetS(0, year);
				schDRow.SetR(0, fedValue0);
				schDRow.SetR(1, fedValue1);
				schDRow.SetR(2, fedValue2);
				schDRow.SetR(3, fedValue3);
				// The Quebec row is created by linking it to the federal row within
				// TP7267WorkChartSO.
				TSingleGroup qSchDRow = T1TaxUtil.CreateLink(schDRow, t1Client.TP7267WorkChartSO);
				qSchDRow.SetR(4, qFValue4);
				// For example, federal 600 with Quebec 400 sets R2 = 400 and flags it, while
				// federal 500 with Quebec 500 leaves R1 unset.
				Tp1OverrideValue(qSchDRow, 2, fedValue2, qFValue2);
				Tp1OverrideValue(qSchDRow, 1, fedValue1, qFValue1);
				Tp1OverrideValue(qSchDRow, 3, fedValue3, qFValue3);
			}
		}

		/// <summary>
		/// Major function to deal with the Capital Loss onus and unused amounts
		/// </summary>
		internal void LoadT657(T12011Client t1Client, int retType, T12011Client t1Spouse)
		{
			// Each call covers one year from 1985 to 2010, and rows are created only for years
			// that hold a value. Unused slots are passed as empty codes.
			CreateT657CfwdRow(t1Client, retType, "1985", "", "T657_A5", "T657_B5", "", "", "", "", "");
			CreateT657CfwdRow(t1Client, retType, "1986", "", "T657_A6", "T657_B6", "", "", "", "", "");
			CreateT657CfwdRow(t1Client, retType, "1987", "T657_CGR_85", "T657_A7", "T657_B7", "T657_ALL_85", "TP7267_2C1", "TP7267_2D1", "TP7267_2F1", "TP7267_2A1");
			CreateT657CfwdRow(t1Client, retType, "1988", "", "T657_A8", "T657_B8", "", "", "", "", "");
			CreateT657CfwdRow(t1Client, retType, "1989", "T657_CGRE_88", "T657_A9", "T657_B9", "T657_ALL_88", "TP7267_2C2", "TP7267_2D2", "TP7267_2F2", "TP7267_2A2"); //Exception Code
			CreateT657CfwdRow(t1Client, retType, "1990", "", "T657_A0", "T657_B0", "T657_ALL_90", "TP7267_2C3", "TP7267_2D3", "TP7267_2F3", "TP7267_2A3");
			CreateT657CfwdRow(t1Client, retType, "1991", "T657_CGR_90", "T657_A1", "T657_B1", "", "TP7267_2C4", "TP7267_2D4", "TP7267_2F4", "TP7267_2A4");
			CreateT657CfwdRow(t1Client, retType, "1992", "", "T657_A2", "T657_C2", "T657_ALL_92", "TP7267_2C5", "TP7267_2D5", "TP7267_2F5", "TP7267_2A5");
			CreateT657CfwdRow(t1Client, retType, "1993", "T657_CGR_92", "T657_A3", "T657_C3", "", "TP7267_2C6", "TP7267_2D6", "TP7267_2F6", "TP7267_2A6");
			CreateT657CfwdRow(t1Client, retType, "1994", "T657_CGR_94", "T657_A4", "T657_C4", "T657_ALL_94", "TP7267_2C7", "TP7267_2D7", "TP7267_2F7", "TP7267_2A7");
			CreateT657CfwdRow(t1Client, retType, "1995", "T657_CGR_95", "T657_A95", "T657_C95", "T657_ALL_95", "TP7267_2C95", "TP7267_2D95", "TP7267_2F95", "TP7267_2A95");
			CreateT657CfwdRow(t1Client, retType, "1996", "", "T657_A96", "T657_C96", "T657_ALL_96", "TP7267_2C96", "TP7267_2D96", "TP7267_2F96", "TP7267_2A96");
			CreateT657CfwdRow(t1Client, retType, "1997", "", "T657_A97", "T657_C97", "", "TP7267_2C97", "TP7267_2D97", "TP7267_2F97", "TP7267_2A97");
			CreateT657CfwdRow(t1Client, retType, "1998", "", "T657_A98", "T657_C98", "", "TP7267_2C98", "TP7267_2D98", "TP7267_2F98", "TP7267_2A98");
			CreateT657CfwdRow(t1Client, retType, "1999", "T657_CGR_96", "T657_A99", "T657_C99", "", "TP7267_2C99", "TP7267_2D99", "TP7267_2F99", "TP7267_2A99");
			CreateT657CfwdRow(t1Client, retType, "2000", "T657_CGR_2000", "T657_A2000", "T657_C2000", "T657_ALL_2000", "TP7267_2C2000", "TP7267_2D2000", "TP7267_2F2000", "TP7267_2A2000");
			CreateT657CfwdRow(t1Client, retType, "2001", "T657_CGR_2001", "T657_A2001", "T657_C2001", "T657_ALL_2001", "TP7267_2C2001", "TP7267_2D2001", "TP7267_2F2001", "TP7267_2A2001");
			CreateT657CfwdRow(t1Client, retType, "2002", "", "T657_A2002", "T657_C2002", "", "TP7267_2C2002", "TP7267_2D2002", "TP7267_2F2002", "TP7267_2A2002");
			CreateT657CfwdRow(t1Client, retType, "2003", "", "T657_A2003", "T657_C2003", "", "TP7267_2C2003", "TP7267_2D2003", "TP7267_2F2003", "TP7267_2A2003");
			CreateT657CfwdRow(t1Client, retType, "2004", "", "T657_A2004", "T657_C2004", "", "TP7267_2C2004", "TP7267_2D2004", "TP7267_2F2004", "TP7267_2A2004");
			CreateT657CfwdRow(t1Client, retType, "2005", "", "T657_A2005", "T657_C2005", "", "TP7267_2C2005", "TP7267_2D2005", "TP7267_2F2005", "TP7267_2A2005");
			CreateT657CfwdRow(t1Client, retType, "2006", "", "T657_A2006", "T657_C2006", "", "TP7267_2C2006", "TP7267_2D2006", "TP7267_2F2006", "TP7267_2A2006");
			CreateT657CfwdRow(t1Client, retType, "2007", "", "T657_A2007", "T657_C2007", "", "TP7267_2C2007", "TP7267_2D2007", "TP7267_2F2007", "TP7267_2A2007");
			CreateT657CfwdRow(t1Client, retType, "2008", "", "T657_A2008", "T657_C2008", "", "TP7267_2C2008", "TP7267_2D2008", "TP7267_2F2008", "TP7267_2A2008");
			CreateT657CfwdRow(t1Client, retType, "2009", "T657_CGR_2002", "T657_A2009", "T657_C2009", "T657_ALL_2002", "TP7267_2C2009", "TP7267_2D2009", "TP7267_2F2009", "TP7267_2A2009");
			// The 2010 row reads lines from the T1, T936 and TP1 forms rather than T657
			// carry-forward fields.
			CreateT657CfwdRow(t1Client, retType, "2010", "T657_07", "T1_253", "T936_A_24", "T1_254", "TP1_290", "TP7267_9", "TP7267_40", "TP1_139");
			t1Client.T657.SetR(25, Convert.ToDecimal(_adapter.GetFieldValue(retType, "T657", "T657_T657_11"))); //Exception Code
			// R26 holds the sum of T657_T657_12 and T1_217.
			t1Client.T657.SetR(26, Convert.ToDecimal(_adapter.GetFieldValue(retType, "T657", "T657_T657_12") + _adapter.GetFieldValue(retType, "T1", "T1_217"))); //Exception Code
			t1Client.T657.SetR(164, Convert.ToDecimal(_adapter.GetFieldValue(retType, "T657", "T657_ALLE_88"))); //Exception Code
			t1Client.T657.SetR(127, Convert.ToDecimal(_adapter.GetFieldValue(retType, "T657", "T657_D2"))); //Exception Code
			t1Client.T657.SetR(133, Convert.ToDecimal(_adapter.GetFieldValue(retType, "T657", "T657_D3"))); //Exception Code
			t1Client.T657.SetR(119, Convert.ToDecimal(_adapter.GetFieldValue(retType, "LOSS", "LOSS_INCL_2000")));//EF

			// R119 must be set before this line, because it is read here and copied into
			// T1NetCapitalLosses R38 and T1ABIL R28.
			t1Client.T1NetCapitalLosses.SetR(38, t1Client.T657[119]);
			t1Client.T1ABIL.SetR(28, t1Client.T657[119]);
			// The Quebec value from QLOSS_INCL_2000 is multiplied by 10000 before it is stored in
			// TP7267 R127.
			t1Client.TP7267.SetR(127, Convert.ToDecimal(_adapter.GetFieldValue(retType, "QLOSS", "QLOSS_INCL_2000")) * 10000);
		}
        #endregion
    }
}
