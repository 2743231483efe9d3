using System;
using System.Data;
using System.Linq;

using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T1.Module;
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.Canada.T12011.CarryForward.TurboTax;
using Intuit.Tax.Canada.T12012.Client;
using Intuit.Tax.Engine.Client;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.ProfileSupport.Misc;
using Intuit.Tax.ProfileSupport.Util;
using ProFileTL;
using ProFileTL.Field;

namespace Intuit.Tax.Canada.T12012.Module
{
   public partial class T12011TurboTaxCarryForward : TT1CarryForwardModule
   {
      #region Private Methods

      private void Load1163(T12012Client t1Client, T12012Client t1Spouse, int retType, int[] aFoundFormArray)
      {
         // QT&TT
         string[] msAllFormNames = { "T1163_FARMNAME", "T1163x2_FARMNAME", "T1163x3_FARMNAME", "T1163x4_FARMNAME" };
         string[] msCCAFormNames = { "T1175_CCA1A", "T1175x2_CCA1A", "T1175x3_CCA1A", "T1175x4_CCA1A" };
         // retType 1 stands for the filer and any other value for the spouse. If the spouse is
         // null and retType is 0, the check below falls back to the filer so that ttPointer is
         // never null.
         T12012Client ttPointer = retType == 1 ? t1Client : t1Spouse;

         // Is the -special case, QT->TT, QT has 5->8 Farms but TT only has 4 - so ttPointer will be NULL
         // Check for null to avoid a crash and set it to T1
         if (t1Spouse == null && retType == 0)
            ttPointer = t1Client;

         // Only two cases give this a nonzero start, a filer with no spouse (retType 1) or a
         // spouse return in a joint file (retType 0). It goes up by one per imported farm and
         // picks the T1164CCAClass/T1164CCAAsset row, so CCA rows follow on after farms that
         // already exist.
         int iSelfEmplyCopyCount = 0;
         // BEGIN: C=A+B hack: use the real copycount
         if (t1Spouse == null && (retType == 1))
         {
            iSelfEmplyCopyCount = t1Client.T1164.CopyCount;
         }
         if (t1Spouse != null && (retType == 0))
         {
            iSelfEmplyCopyCount = t1Spouse.T1164.CopyCount;  // Use t1Spouse object only
         }
         // END: C=A+B C is T1, A is T1, so if we are t1Spouse, use A's count since in C=A+B A's active count was NOT changed
         bool bFarm = false;
         // So cycle thru and start reading in the data of the 'nice' and existing farm list.
         for (int i = 0; i < msAllFormNames.Length; i++)
         {
            // Don't import any stale farms
            if (retType == 0 && t1Spouse != null)
            {
               // The lambda gets its own copy of i. The loop variable is not captured directly.
               int iTemp = i;
               // On the spouse pass, a form index is skipped if aFoundFormArray holds it, because
               // it was already claimed on the filer pass. The array is shared between both passes
               // and written at the end of each import.
               if (aFoundFormArray.Any(t => t == iTemp))
               {
                  continue;
               }
            }
            // Better be there, if it is not, some odd issue.
            string sFarm1 = _adapter.GetFormName(msAllFormNames[i]);
            // This is only an out target for GetGeneralTurboTaxItem. Its value is never read.
            string sCheckFormName;
            // Could be a millon and one possible reasons, farm1 is not a farm
            // and does not have valid data.
            if (Math.Round(_adapter.GetGeneralTurboTaxItem(retType, sFarm1, "T1163_LAST_Y", out sCheckFormName)) == 1) // if this item checks out then its a last year farm
               continue;
            else if ((!string.IsNullOrEmpty(_adapter.GetFieldText(retType, sFarm1, "T1163_INDCODE")))
                || (Math.Truncate(_adapter.GetFieldValue(retType, sFarm1, "T1163_TOTSALES_1")) != 0)
                || (Math.Truncate(_adapter.GetFieldValue(retType, sFarm1, "T1163_TOTEXPS")) != 0))
            {
               // appears valid, so we move forward and try the next form.
               string sFarmCCA = _adapter.GetFormName(msCCAFormNames[i]);

               // Each imported farm adds a new T1164 combination. Its CopyNo is then used as the
               // index into T1163, T1164Owners and T1164Client, so all of those rows for one farm
               // share that copy number.
               int iCopy = ttPointer.T1164.AddCombination(FieldFlags.CreateOnReadData);
               TSingleGroup tTargetFarm = ttPointer.T1164[iCopy];
               short sCopyNo = tTargetFarm.CopyNo;
               TSingleGroup ttFarmSource = ttPointer.T1163[sCopyNo];

               // take the data from the first farm, put it into the new copy number.
               ttFarmSource.SetB(t1163.I_PARTCHILD, Convert.ToByte(Math.Round(_adapter.GetGeneralTurboTaxItem(retType, sFarm1, "T1163_PRTNR", out sCheckFormName))));

               // for now partner code is unused in TT, quickbooks had at one point have a place for it. 
               // orig versions of TT/QT do not have a concept of partner vs self employeed but this
               // assumes that if TP1 is true, then the user knows about this and is sophisticated (ok IDGI'er)
               // and they want to know the flow-through operator right on the screen.
               ttFarmSource.SetB(t1163.I_PARTCODE, (byte)0);


               // The fields below are written to the T1163 row with the same copy number. The
               // farm-specific fields go to the T1164 combination in tTargetFarm.
               ttFarmSource.SetS(t1163.I_IDNO, _adapter.GetFieldText(retType, sFarm1, "T1163_IDNO"));
               ttFarmSource.SetB(t1163.I_PROV, Convert.ToByte(T1TaxUtil.T1Post2001ProvinceToNumberWithFrench(_adapter.GetFieldText(retType, sFarm1, "T1163_PROV"))));
               double dFarmYears = _adapter.GetFieldValue(retType, sFarm1, "T1163_YEARS");
               if (dFarmYears > 0)
               {
                  // The source years count is carried forward plus one, so 3 prior years becomes
                  // 4. A zero or negative value leaves I_COUNT unset.
                  ttFarmSource[t1163.I_COUNT] = Convert.ToDecimal(dFarmYears + 1);
               }
               // Knowing we have a farm, we can now try to move the special self class field over
               // but only when it hasnt been already done, QT has the self employ
               // flag in each farm, TT has in in the "one true" 1040 self employed form.

               if (bFarm == false
                   && _adapter.GetGeneralTurboTaxItem(retType, sFarm1, "T1163_RFLYES", out sCheckFormName) == 1)
               {
                  // Only the first farm with the flag set marks the restricted farm field and
                  // appends the memo. Later farms skip this block, so the memo is added at most
                  // once per call.
                  bFarm = true;
                  ttPointer.T1SelfEmploy.SetB(t1165.I_RESTRICTEDFAMILYFARM, 1);
                  ttPointer.T1SelfEmploy.AppendMemo(OFDType.Imported, FieldInfo.NO_FIELD, ttPointer.GPFormSet.Strings[T12012Main.mstQuickTaxRestrictedFarm], true);

               }

               // don't move over the MSF, TT doesn't have.
               // Now we can do the loop finish, load the farm dates
               int ttFarmYear = 0;
               int ttFarmMonth = 0;
               int ttFarmDay = 0;
               TDateTime ttDate;
               ttDate = (TDateTime)_adapter.GetGeneralTurboTaxItem(retType, sFarm1, "T1163_TO", out sCheckFormName);
               if (ttDate > 0)
               {
                  // The prior period end date gives the new period. For example, an end of 31 Dec
                  // gives I_PART 0, a start of 1 Jan and an end of start minus one plus
                  // DaysInYear. Any other end day gives I_PART 1, meaning a non-calendar year end.
                  TDateTime.DecodeDate(ttDate, ref ttFarmYear, ref ttFarmMonth, ref ttFarmDay);
                  // December 31st is the end of the calendar year
                  if (ttFarmMonth == 12
                      && ttFarmDay == 31)
                  {
                     tTargetFarm.SetB(t1163p801.I_PART, 0);
                  }
                  else
                  {
                     tTargetFarm.SetB(t1163p801.I_PART, 1);
                  }

                  // TDateTime works in day units here, so adding 1 gives the day after the prior
                  // year end.
                  tTargetFarm[t1163p801.I_TRANS1] = ttDate + 1;
                  tTargetFarm[t1163p801.I_TRANS2] = ttDate + TaxYearConstants.CurrentYearTaxConstants.DaysInYear;

               }

               // Now do the farm name mapping

               tTargetFarm.SetS(t1163p801.I_FARM_NAME, _adapter.GetFieldText(retType, sFarm1, "T1163_FARMNAME"));
               tTargetFarm.SetS(t1163p801.I_FARM_BUS_NO, _adapter.GetFieldText(retType, sFarm1, "T1163_BUS_ID"));
               tTargetFarm.SetS(t1163p801.I_FARM_STRT, _adapter.GetFieldText(retType, sFarm1, "T1163_FARMADD1"));
               tTargetFarm.SetS(t1163p801.I_FARM_CITY, _adapter.GetFieldText(retType, sFarm1, "T1163_FARMADD2"));
               tTargetFarm.SetS(t1163p801.I_FARM_STATE, _adapter.GetFieldText(retType, sFarm1, "T1163_FARMADD3"));
               // Spaces and hyphens are removed from the postal code before it is stored.
               tTargetFarm.SetS(t1163p801.I_FARM_ZIP, StrUtil.StripSpacesAndHyphens(_adapter.GetFieldText(retType, sFarm1, "T1163_POST")));

               // Flag1 - SOLE

               if (_adapter.GetGeneralTurboTaxItem(retType, sFarm1, "T1163_SOLE", out sCheckFormName) == 1)
               {
                  // The partnership flag is set to 0 or 1 on both branches. An earlier value never
                  // survives.
                  tTargetFarm.SetB(t1163p801.I_PARTNERSHIP, 0); // sole have to make it 0
               }
               else // make sure its set to 1 if not SOLE
               {
                  tTargetFarm.SetB(t1163p801.I_PARTNERSHIP, 1);
               }
               // Flag1 - FEED

               if (_adapter.GetGeneralTurboTaxItem(retType, sFarm1, "T1163_FEED", out sCheckFormName) == 1)
               {
                  tTargetFarm.SetB(t1163p801.I_PART_IN_FEED, 1);
               }
               else // make sure its set if no
               {
                  tTargetFarm.SetB(t1163p801.I_PART_IN_FEED, 0);
               }
               // Landlord Flag
               if (_adapter.GetGeneralTurboTaxItem(retType, sFarm1, "T1163_LANDL", out sCheckFormName) == 1)
               {
                  tTargetFarm.SetB(t1163p801.I_LANDLORD, 1);
               }
               else // make sure its set if no
               {
                  tTargetFarm.SetB(t1163p801.I_LANDLORD, 0);
               }
               // Landlord Tenant Flag
               if (_adapter.GetGeneralTurboTaxItem(retType, sFarm1, "T1163_LANDT", out sCheckFormName) == 1)
               {
                  tTargetFarm.SetB(t1163p801.I_LANDLORD_TENANT, 1);
               }
               else // make sure its set if no
               {
                  tTargetFarm.SetB(t1163p801.I_LANDLORD_TENANT, 0);
               }

               // Accrual methods

               decimal dMeth = Math.Round(_adapter.GetGeneralTurboTaxItem(retType, sFarm1, "T1163_METH", out sCheckFormName));
               // Source method codes 1 to 3 map to 0 to 2. Anything else, including 0, leaves the
               // accrual method untouched.
               if (dMeth > 0 && dMeth <= 3)
               {
                  tTargetFarm.SetB(t1163p801.I_ACCRUAL_METHOD, Convert.ToByte(dMeth - 1));
               }

               // Industry Code
               tTargetFarm.SetS(t1163p801.I_INDCODE, _adapter.GetFieldText(retType, sFarm1, "T1163_INDCODE"));

               // Bankruptcy Flag
               if (_adapter.GetGeneralTurboTaxItem(retType, sFarm1, "T1163_LAST_N", out sCheckFormName) == 1)
               {
                  // This is written as the inverse of the source flag. When T1163_LAST_N is 1 the
                  // indicator is 0, and in every other case it is 1.
                  tTargetFarm.SetB(t1163p801.INDICATOR_4, 0);
               }
               else
               {
                  tTargetFarm.SetB(t1163p801.INDICATOR_4, (byte)1);
               }

               // Non-Arms length Adjustments
               tTargetFarm[t1163p801.I_ADJUST1] = System.Convert.ToDecimal(_adapter.GetFieldValue(retType, sFarm1, "T1163_OIA"));
               tTargetFarm[t1163p801.I_ADJUST2] = System.Convert.ToDecimal(_adapter.GetFieldValue(retType, sFarm1, "T1163_MIA"));
               // Partnership information 1164, this is done AFTER the above, since the compination
               // would not exist when the above was loaded.

               int iFormNumber = GetNisaPartnerInfo1164(ttPointer.T1164Owners[sCopyNo], sFarm1, "T1163", "_PERCP", "_LASTP", "_FIRSTP", "_CORP", "_IDNO", retType);  //892094
               // The partner form number is recorded against this index so the spouse pass skips
               // it. -1 also turns off the spouse copy further down.
               aFoundFormArray[i] = iFormNumber;
               tTargetFarm.SetS(t1163p801.I_PART_NAME, _adapter.GetFieldText(retType, sFarm1, "T1163_PARTNAME"));
               tTargetFarm.SetS(t1163p801.I_PART_BUS_NO, _adapter.GetFieldText(retType, sFarm1, "T1163_PARTNO"));
               string sFormName = string.Format("T1163-T1273#{0}", sCopyNo + 1);
               // The CCA rows go into the running iSelfEmplyCopyCount slot and not sCopyNo.
               // sFormName links them to this farm with a 1-based number.
               LoadCcaTable(ttPointer,
                  retType,
                  ttPointer.T1164CCAClass[iSelfEmplyCopyCount],
                  ttPointer.T1164CCAAsset[iSelfEmplyCopyCount],
                  sFarmCCA,
                  null,
                  sFormName);

               LoadAutoBusinessLease(ttPointer, retType, sFarm1, "T1163", sFormName);

               Load1163DoCommon(ttPointer.T1164Client[sCopyNo], sFarm1, i, retType);

               // In a coupled joint file, the spouse's T1164Client/T1163 rows for the same copy
               // number get the same common data. They are marked DoNotSaveToDb, so the copy is
               // not written from the spouse side. The common data is read from source return 0.
               if (retType == 1 && _adapter.QTCoupled() && t1Spouse != null && iFormNumber != -1)
               {
                  TSingleGroup ttSpouseGroup = t1Spouse.T1164Client[tTargetFarm.CopyNo];
                  ttSpouseGroup.ChangeMode = FieldFlags.DoNotSaveToDb;
                  t1Spouse.T1163[sCopyNo].ChangeMode = FieldFlags.DoNotSaveToDb;


                  Load1163DoCommon(ttSpouseGroup, sFarm1, i, 0);

               }

               // This is incremented only for farms actually imported, so CCA slots stay
               // contiguous.
               iSelfEmplyCopyCount++;
            }
         }
      }

      // C5 Part 3.5 - common to taxright and taxleft because of t2124 parts 3 and 3 C'
      private void LoadAutoBusinessLease(T12012Client client, int retType, string formName, string fieldPrefix, string busFormName)
      {
         // This pass reads two lease slots. Slot 0 uses the bare prefix and slot 1 adds "_B". A
         // slot is only imported when its _ELC amount is positive.
         for (int i = 0; i < 2; i++)
         {
            string letter = i == 1 ? "_B" : string.Empty;
            if (_adapter.GetFieldValue(retType, formName, fieldPrefix + "_ELC" + letter) > 0)
            //QT only allows one business so alot of these checks are probably redundant but better safe than sorry
            {
               // Each lease gets its own AutoBusiness copy. The allocation and lease rows share
               // that copy number, and the allocation assigns 100% to busFormName.
               TSingleGroup depGroup = client.AutoBusiness[client.AutoBusiness.AddCombination(FieldFlags.CreateOnReadData)];
               TSingleGroup allocation = (TSingleGroup)client.AutoAllocationBusiness[depGroup.CopyNo].GetBlank();
               // form name
               allocation.SetS(0, busFormName);
               // percent
               allocation.SetR(0, 100);

               TSingleGroup lease = (TSingleGroup)client.AutoBusinessLease[depGroup.CopyNo].GetBlank();
               string sCheckFormName;
               // A returned -1 is stored as a business use percentage of 0.
               decimal temp = _adapter.GetGeneralTurboTaxItem(retType, formName, fieldPrefix + "_LCOM" + letter, out sCheckFormName);
               // business use percentage
               lease.SetR(1, temp == -1 ? 0 : temp);
               // passenger limit adjustment
               lease.SetR(6, Convert.ToDecimal(_adapter.GetFieldValue(retType, formName, fieldPrefix + "_LE4" + letter)));
               // actual passenger value
               lease.SetR(4, Convert.ToDecimal(_adapter.GetFieldValue(retType, formName, fieldPrefix + "_LE3" + letter)) +
                  Convert.ToDecimal(_adapter.GetFieldValue(retType, formName, fieldPrefix + "_ELC" + letter)));
            }
         }
      }

      internal void LoadT2124DoCommon(T1Client t1Client, TSingleGroup aClientGroup,
                                       string start, string t1139Start, string tp801Start, int currentIndex, int whichReturn)
      {
         aClientGroup.SetS(t2124.I_SIN, _adapter.GetFieldText(whichReturn, start, _adapter.GetFormFieldName(start) + "_SIN"));

         aClientGroup[t2124.I_AREA] = System.Convert.ToDecimal(_adapter.GetFieldValue(whichReturn, start, _adapter.GetFormFieldName(start) + "_BUH_ARE"));
         aClientGroup[t2124.I_AREA_TARIF] = System.Convert.ToDecimal(_adapter.GetFieldValue(whichReturn, start, _adapter.GetFormFieldName(start) + "_BUH_TAR"));
         aClientGroup[t2124.I_CFF] = System.Convert.ToDecimal(_adapter.GetFieldValue(whichReturn, start, _adapter.GetFormFieldName(start) + "_BUH_CFF"));
         // A positive CFF value becomes locked and non-mandatory. A zero or negative value keeps
         // its default flags.
         if (aClientGroup[t2124.I_CFF] > 0)
         {
            //305034
            aClientGroup.AndOrRF(t2124.I_CFF, ~FieldFlags.Mandatory, FieldFlags.Locked);
         }

         // T1139 fields are numbered from 1, so index 0 reads "_N_1".
         aClientGroup[t2124.I_NO_EMPT] = System.Convert.ToDecimal(_adapter.GetFieldValue(whichReturn, t1139Start, t1139Start + "_N_" + (currentIndex + 1)));
         if (t1Client.TP1License)
         {
            // The Quebec adjustment is added only when the filer holds a TP1 license. It is the
            // sum of TP801 lines 630 and 609.
            aClientGroup.SetR(t2124.I_ADJ_DEDUCT, System.Convert.ToDecimal(_adapter.GetFieldValue(whichReturn, tp801Start, "TP801_630")) +
               System.Convert.ToDecimal(_adapter.GetFieldValue(whichReturn, tp801Start, "TP801_609")));
         }
      }

      internal void LoadT2124(T12012Client t1Client, T12012Client t1Spouse, int retType, bool commission, int[] at2124FoundFormArray)
      {
         // QT/TT
         string[] msAllFormNames = { "T2124_NAME", "T2124x2_NAME", "T2124x3_NAME", "T2124x4_NAME" };
         string[] msCFSFormNames = { "T2124C_NAME", "T2124Cx2_NAME", "T2124Cx3_NAME", "T2124Cx4_NAME" };
         string[] msTP80E = { "TP80_E10", "TP80x2_E10", "TP80x3_E10", "TP80x4_E10" };
         string[] msTP80EC = { "TP80x5_E10", "TP80x6_E10", "TP80x7_E10", "TP80x8_E10" };
         string[] msTP80AGI = { "TP801_A", "TP801x2_A", "TP801x3_A", "TP801x4_A" };
         string[] msTP80AGIC = { "TP801x5_A", "TP801x6_A", "TP801x7_A", "TP801x8_A" };

         // This works like iSelfEmplyCopyCount in Load1163. The CCA row index starts at the
         // existing T2125 count and goes up only for imported businesses.
         int iClientCopyNo = t1Client.T2125.CopyCount;
         for (int i = 0; i <= 3; i++)
         {
            // On the spouse pass, i jumps past indexes already claimed in at2124FoundFormArray.
            // The scan restarts after each skip, so claims are skipped in any order.
            if (retType == 0) // Only do this for the only case where we need it - QT->TT
            {
               // scan all array items but only inc where we need to.
               for (int ii = 0; ii < at2124FoundFormArray.Length; ii++)
               {
                  if (at2124FoundFormArray[ii] == i)
                  {
                     i++;
                     ii = -1;
                  }
               }
            }
            // Skipping can push i past the last of the four forms, and in that case the method
            // ends.
            if (i >= msAllFormNames.GetLength(0))
            {
               return;
            }

            string wftStart;
            string t1139FormStart;
            string t1139FormName;
            // Commission businesses read the T2124C forms and T1139C. All other businesses read
            // T2124 and T1139B. The Quebec TP80 forms are split the same way, with x5 to x8 used
            // for commission.
            if (commission)
            {
               wftStart = msCFSFormNames[i];
               t1139FormStart = "T1139C";
            }
            else
            {
               t1139FormStart = "T1139B";
               wftStart = msAllFormNames[i];
            }

            string formStart = _adapter.GetFormName(wftStart);
            t1139FormName = _adapter.GetFormFieldName(formStart);


            string tp80Start = string.Empty;
            string tp80FormName = string.Empty;
            if (t1Client.TP1License)
            {
               if (commission)
               {
                  tp80Start = msTP80EC[i];
                  tp80FormName = _adapter.GetFormName(msTP80AGIC[i]);
               }
               else
               {
                  tp80Start = msTP80E[i];
                  tp80FormName = _adapter.GetFormName(msTP80AGI[i]);
               }
            }
            string sCheckFormName;
            // does not use the Microsoft.VB Strings call which was extremely slow because its managed
            decimal Y = Math.Round(_adapter.GetGeneralTurboTaxItem(retType, formStart, t1139FormName + "_YES", out sCheckFormName));
            // A value of 1 marks a business that ended last year, and it is not carried. A
            // business is imported only if it has income, an industry ID, or a positive _F or
            // T1139 _S_n value.
            if (Y == 0) // if y=1 then its last year (prev yr) business
            {
               if ((Convert.ToInt32(_adapter.GetFieldValue(retType, formStart, t1139FormName + "_8125")) != 0)
                    || (!string.IsNullOrEmpty(_adapter.GetFieldText(retType, formStart, t1139FormName + "_INDID")))
                    || Convert.ToInt32(_adapter.GetFieldValue(retType, formStart, t1139FormName + "_F")) > 0
                    || Convert.ToInt32(_adapter.GetFieldValue(retType, t1139FormStart, t1139FormStart + "_S_" + Convert.ToString(i + 1))) > 0)
               {
                  int iCopy = t1Client.T2125.AddCombination(FieldFlags.CreateOnReadData);
                  TSingleGroup aT1BusinessClientGroup = t1Client.T2125[iCopy];
                  int iT2125CopyNumber = aT1BusinessClientGroup.CopyNo;
                  TSingleGroup aT2124ClientGroup = t1Client.T2125Client[iT2125CopyNumber];

                  // Business Year End

                  TDateTime ttDate = (TDateTime)_adapter.GetGeneralTurboTaxItem(retType, formStart, t1139FormName + "_TO", out sCheckFormName);
                  if (ttDate > 0)
                  {
                     int ttDateYear = 0;
                     int ttDateMonth = 0;
                     int ttDateDay = 0;
                     TDateTime.DecodeDate(ttDate, ref ttDateYear, ref ttDateMonth, ref ttDateDay);
                     // December 31st is the end of the calendar year
                     if (ttDateMonth == 12
                         && ttDateDay == 31)
                     {
                        aT1BusinessClientGroup.SetB(t2125.INDICATOR1, 0);
                     }
                     else
                     {
                        aT1BusinessClientGroup.SetB(t2125.INDICATOR1, 1);
                     }
                     // considered making these into defined constants but they are unlikely to ever change

                     aT1BusinessClientGroup[t2125.BEGIN_DATE] = ttDate + 1;
                     aT1BusinessClientGroup[t2125.END_DATE] = ttDate +
                                                              TaxYearConstants.CurrentYearTaxConstants.DaysInYear;

                  }
                  if (commission)
                  {
                     aT1BusinessClientGroup.SetB(t2125.INDICATOR2, 1);
                  }
                  // Business Name
                  aT1BusinessClientGroup.SetS(t2125.NAME, _adapter.GetFieldText(retType, formStart, t1139FormName + "_NAME"));//305265
                  aT1BusinessClientGroup.SetS(t2125.COMMISION_BUSINESS_NAME, _adapter.GetFieldText(retType, formStart, t1139FormName + "_COM"));
                  // address
                  aT1BusinessClientGroup.SetS(t2125.ADDRESS_LINE1, _adapter.GetFieldText(retType, formStart, t1139FormName + "_ADDR1"));
                  aT1BusinessClientGroup.SetS(t2125.BUSINESS_NO, _adapter.GetFieldText(retType, formStart, t1139FormName + "_INDID"));
                  aT1BusinessClientGroup.SetS(t2125.ADDRESS_LINE2, _adapter.GetFieldText(retType, formStart, t1139FormName + "_ADDR2"));
                  aT1BusinessClientGroup.SetS(t2125.ADDRESS_LINE4, _adapter.GetFieldText(retType, formStart, t1139FormName + "_ADDR3"));
                  aT1BusinessClientGroup.SetS(t2125.POSTAL_CODE, StrUtil.StripSpacesAndHyphens(_adapter.GetFieldText(retType, formStart, t1139FormName + "_POST"))); // Postal code, no hyphens
                  // partner BN
                  string sTemp = _adapter.GetFieldText(retType, formStart, t1139FormName + "_PARTID");
                  // A partner ID that starts with 'h' or 'H' has that first character removed.
                  // Other values are kept unchanged, and the field is flagged Legacy and made
                  // non-mandatory.
                  if (!string.IsNullOrEmpty(sTemp) && (sTemp[0] == 'h' || sTemp[0] == 'H'))//305265
                  {
                     aT1BusinessClientGroup.SetS(t2125.PARTNERSHIP_NO, sTemp.Substring(1, sTemp.Length - 1));
                  }
                  else // but if not, leave it alone and set the legacy flag.
                  {
                     aT1BusinessClientGroup.AndOrSF(t2125.PARTNERSHIP_NO, ~FieldFlags.Mandatory, FieldFlags.Legacy);
                     aT1BusinessClientGroup.SetS(t2125.PARTNERSHIP_NO, sTemp);
                  }
                  aT1BusinessClientGroup.SetS(t2125.TAX_ID, _adapter.GetFieldText(retType, formStart, t1139FormName + "_TAXID"));
                  aT1BusinessClientGroup.SetS(t2125.BUSINESS_ID, _adapter.GetFieldText(retType, formStart, t1139FormName + "_BUSID"));
                  // R2
                  aT1BusinessClientGroup[t2125.IND_EXP_DISPROPORTIONATE] = System.Convert.ToDecimal(_adapter.GetFieldValue(retType, formStart, t1139FormName + "_8203"));
                  // take a crack at subform
                  int tempFormNum = GetPartnerInfotoLink(t1Client.T2125Owners[iT2125CopyNumber], commission ? msCFSFormNames : msAllFormNames, retType, i, false);
                  at2124FoundFormArray[i] = tempFormNum;
                  string t2125FormName = string.Format("T2125#{0}", iT2125CopyNumber + 1);
                  // The CCA rows use iClientCopyNo, while the other rows use iT2125CopyNumber.
                  LoadCcaTable(t1Client, retType, t1Client.T2125CCAClass[iClientCopyNo], t1Client.T2125CCAAsset[iClientCopyNo], formStart, tp80Start, t2125FormName);
                  LoadAutoBusinessLease(t1Client, retType, formStart, t1139FormName, t2125FormName);
                  TSingleGroup TpClientGroup = t1Client.TP_80Client[iT2125CopyNumber];
                  LoadT2124DoCommon(t1Client, aT2124ClientGroup, _adapter.GetFormName(wftStart), t1139FormStart, tp80FormName, i, retType);
                  // here be the TP80 common area..
                  string sTP80FormName = string.Empty;
                  if (t1Client.TP1License)
                  {
                     TSingleGroup TP80Group = t1Client.TP_80[iT2125CopyNumber];
                     sTP80FormName = _adapter.GetFormName(tp80Start);
                     // non-deductible meals and entertainment
                     TP80Group.SetS(5, _adapter.GetFieldText(retType, sTP80FormName, "TP80_16_3"));
                     // business taxes and permits
                     TP80Group.SetS(10,
                        _adapter.GetFieldText(retType, sTP80FormName, "TP80_22") + _adapter.GetFieldText(retType, sTP80FormName, "TP80_22_1").Trim().Trim());
                     // office supplies
                     TP80Group.SetS(11,
                        _adapter.GetFieldText(retType, sTP80FormName, "TP80_24") + _adapter.GetFieldText(retType, sTP80FormName, "TP80_24_1").Trim().Trim());

                     TP80Group.SetS(t80.I_SHELTER_ID, _adapter.GetFieldText(retType, sTP80FormName, "TP80_SHELID"));
                     // out of pocket expenses 1 name and amount
                     TP80Group.SetS(14, _adapter.GetFieldText(retType, sTP80FormName, "TP80_80_1"));
                     TP80Group.SetS(15, _adapter.GetFieldText(retType, sTP80FormName, "TP80_80"));
                     // out of pocket expenses 2 name
                     TP80Group.SetS(16, _adapter.GetFieldText(retType, sTP80FormName, "TP80_82_1"));
                     TP80Group.SetS(t80.I_OUT_POC_NAME_REIMBURSE_CODE3, _adapter.GetFieldText(retType, sTP80FormName, "TP80_84_1"));
                     // out of pocket expenses 2 amount
                     TP80Group.SetS(17, _adapter.GetFieldText(retType, sTP80FormName, "TP80_82"));
                     TP80Group.SetS(19, _adapter.GetFieldText(retType, sTP80FormName, "TP80_84"));
                     TP80Group.SetR(t80.I_120, Convert.ToDecimal(_adapter.GetFieldValue(retType, sTP80FormName, "TP80_83")));
                     TP80Group.SetR(t80.I_140, Convert.ToDecimal(_adapter.GetFieldValue(retType, sTP80FormName, "TP80_85")));
                     TP80Group.SetR(t80.I_160, Convert.ToDecimal(_adapter.GetFieldValue(retType, sTP80FormName, "TP80_87")));
                     TP80Group.SetS(t80.I_170, _adapter.GetFieldText(retType, sTP80FormName, "TP80_86_1"));
                     TP80Group.SetS(t80.I_180, _adapter.GetFieldText(retType, sTP80FormName, "TP80_86"));
                     TP80Group.SetS(t80.I_190, _adapter.GetFieldText(retType, sTP80FormName, "TP80_90_1"));
                     TP80Group.SetS(t80.I_BUSNAME, StrUtil.StripSpacesAndHyphens(_adapter.GetFieldText(retType, sTP80FormName, "TP80_90")));

                     decimal tp80Intermediary = Convert.ToDecimal(_adapter.GetFieldValue(retType, sTP80FormName, "TP80_144"));
                     // The TP80 intermediary amount is stored and locked only when it differs from
                     // the R2 disproportionate-expense amount just imported.
                     if (aT1BusinessClientGroup[t2125.IND_EXP_DISPROPORTIONATE] != tp80Intermediary)
                     {
                        TP80Group.SetR(t80.INDICATOR_22, tp80Intermediary);
                        TP80Group.AndOrRF(t80.INDICATOR_22, ~FieldFlags.Mandatory, FieldFlags.Locked);
                     }

                     TpClientGroup.SetR(t80client.I_NET_INCOME_COLLECTIVE, Convert.ToDecimal(_adapter.GetFieldValue(retType, sTP80FormName, "TP80_534")));
                  }

                  // The spouse copy is made only when the partner form link was found. A
                  // tempFormNum of -1 skips it. The spouse rows are marked DoNotSaveToDb, and the
                  // Quebec amount is read from source return 0.
                  if (retType == 1 && _adapter.QTCoupled() && t1Spouse != null && tempFormNum >= 0)
                  {
                     TSingleGroup aT2124SpouseClient = t1Spouse.T2125Client[iT2125CopyNumber];
                     aT2124SpouseClient.ChangeMode = FieldFlags.DoNotSaveToDb;

                     if (t1Client.TP1License)
                     {
                        TSingleGroup TP80SpouseGroup = t1Spouse.TP_80Client[iT2125CopyNumber];
                        TP80SpouseGroup.ChangeMode = FieldFlags.DoNotSaveToDb;
                        TP80SpouseGroup.SetR(t80client.I_NET_INCOME_COLLECTIVE, Convert.ToDecimal(_adapter.GetFieldValue(0, sTP80FormName, "TP80_534")));
                     }

                     LoadT2124DoCommon(t1Client, aT2124SpouseClient, _adapter.GetFormName(wftStart), t1139FormStart, tp80FormName, i, 0);

                  }

                  iClientCopyNo++;
               }
            }
         }
      }
#endregion


      /// <summary>
      /// Unlike LoadT2124DoCommon, this sets no SIN, reads T1139P directly for the employee count,
      /// and always sets the adjustment, whether or not a TP1 license is held.
      /// </summary>
      internal void LoadT2032DoCommon(TSingleGroup aClientGroup, string start, string tp80Start,
                                       string t1139Start, string tp801Start, int whichReturn, int currentIndex)
      {
         string fieldName = _adapter.GetFormFieldName(start);
         string formName = _adapter.GetFormName(start);
         aClientGroup[t2124.I_AREA] = System.Convert.ToDecimal(_adapter.GetFieldValue(whichReturn, formName, fieldName + "_BUH_ARE"));
         aClientGroup[t2124.I_AREA_TARIF] =
            System.Convert.ToDecimal(_adapter.GetFieldValue(whichReturn, _adapter.GetFormName(start),
               _adapter.GetFormFieldName(start) + "_BUH_TAR"));
         aClientGroup[t2124.I_CFF] =
             System.Convert.ToDecimal(_adapter.GetFieldValue(whichReturn, _adapter.GetFormName(start),
               _adapter.GetFormFieldName(start) + "_BUH_CFF"));

         if (aClientGroup[t2124.I_CFF] > 0)
         {
            //305034
            aClientGroup.AndOrRF(t2124.I_CFF, ~FieldFlags.Mandatory, FieldFlags.Locked);
         }

         aClientGroup[t2124.I_NO_EMPT] =
             System.Convert.ToDecimal(_adapter.GetFieldValue(whichReturn, "T1139P",
               "T1139P_N_" + System.Convert.ToString(currentIndex + 1)));

         // The 630 and 609 values are added as doubles first and then converted once.
         aClientGroup.R[t2124.I_ADJ_DEDUCT] =
                  System.Convert.ToDecimal(_adapter.GetFieldValue(whichReturn, _adapter.GetFormName(tp801Start),
                                                               _adapter.GetFormFieldName(tp801Start) + "_630") + _adapter.GetFieldValue(whichReturn, _adapter.GetFormName(tp801Start),
                                                               _adapter.GetFormFieldName(tp801Start) + "_609"));

      }
   }
}
