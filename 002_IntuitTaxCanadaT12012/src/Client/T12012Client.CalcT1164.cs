using System;
#nullable enable
namespace Intuit.Tax.Canada.T12012.Client
{
  using System;
  using Intuit.Tax.Engine.Util;

  using Intuit.Tax.Canada.T1.Client;

  using ProFileTL.Client;
  using ProFileTL.Field;
  using ProFileTL.Group;
  using ProFileTL.Util;

  using Intuit.Tax.Engine.Group;
  using Intuit.Tax.ProfileSupport.Util;
  using Intuit.Tax.Canada.T1.Util;

  public partial class T12012Client : T1Client, ProFileTL.Client.IGPClient, ProFileTL.Client.IGPClientTaxConstants, ProFileTL.Client.IGPClient4, ProFileTL.Client.IGPClient2, ProFileTL.Client.IClientT1013Batch, ProFileTL.Client.IGPClientTP1XMLBuilder, ProFileTL.Client.IOnlineChanges
  {
#region Function

    #region IGPClientT1Calc_Business

    /// <summary>
    /// Processes a business, professional, commission, farming, or fishing operation.
    /// </summary>
    /// <param name="T1Client">Primary client required to process the T1164 operation. This is required.</param>
    /// <param name="T1Spouse">Secondary or spousal client required to process the T1164 operation. This is optional.</param>
    /// <param name="ACopyNo">Indicates which operation schedule (copy) to process.  This is the index of a multi form container.</param>
    /// <param name="Recurse">Indicates if the spouse client object is to process independently.</param>
    public static void CalcBusiness_CalcT1164(T12012Client T1Client, T12012Client? T1Spouse, int ACopyNo, bool Recurse)
    {
      T12012Client T1ClientT1164;
      T12012Client? T1SpouseT1164;
      TSingleGroup T1164;
      TSingleGroup T1163;
      TSingleGroup T1CAIS;
      TSingleGroup? T1164Link;
      TSingleGroup T1164INV;
      TSingleGroup T1164Client;
      TExpandingGroup T1164Owners;
      TExpandingGroup T1CAISLivestockInventory;
      TSingleGroup T1CAISLivestockInventoryUnits;
      TExpandingGroup T1CAISCropInventory;
      TExpandingGroup T1CAISPurchaseInputsValuation;
      TExpandingGroup T1CAISPurchaseDeferredIncomeReceivables;
      TExpandingGroup T1CAISAccountsPayable;
      TSingleGroup? T1164LinkSpouse;
      TSingleGroup? T1164Spouse;
      TSingleGroup? T1163Spouse;
      TSingleGroup? T1CAISSpouse;
      TSingleGroup? T1164INVSpouse;
      TSingleGroup? T1164ClientSpouse;
      TExpandingGroup? T1164OwnersSpouse;
      TExpandingGroup? T1164CCAClassSpouse;
      TExpandingGroup? T1164CCAAssetSpouse;
      TExpandingGroup? T1CAISLivestockInventorySpouse;
      TExpandingGroup? T1CAISCropInventorySpouse;
      TExpandingGroup? T1CAISPurchaseInputsValuationSpouse;
      TExpandingGroup? T1CAISPurchaseDeferredIncomeReceivablesSpouse;
      TExpandingGroup? T1CAISAccountsPayableSpouse;
      decimal pShareTotal;
      decimal pSpouseShareTotal;
      TExpandingGroup? T1164CCAClass;
      TExpandingGroup? T1164CCAAsset;
      decimal pInventoryValue;
      decimal pLivestockValue;
      double pCCAProratedDays;
      decimal pCCA = 0.0m;
      decimal pCCASpouse = 0.0m;
      decimal pAutoCCA = 0.0m;
      decimal pAutoCCASpouse = 0.0m;
      decimal pCEC;
      decimal LCEC = 0.0m;

      // *********************************
      // Share the Date Section
      // *********************************

      if (T1Spouse != null && (T1Spouse.T1164.CombinationChanges(ACopyNo) & CombinationResult.FarmCoProprietorship) != 0)
      {
        // When the spouse's copy is flagged as a farm co-proprietorship, the spouse becomes the
        // primary side for this operation and the taxpayer becomes the secondary side. Every
        // T1ClientT1164 and T1SpouseT1164 reference below follows this swap, while T1Client and
        // T1Spouse keep the caller's order.
        T1ClientT1164 = T1Spouse;
        T1SpouseT1164 = T1Client;
      }
      else
      {
        T1ClientT1164 = T1Client;
        T1SpouseT1164 = T1Spouse;
      }

      T1164 = T1ClientT1164.T1164[ACopyNo];
      T1163 = T1ClientT1164.T1163[ACopyNo];
      T1CAIS = T1ClientT1164.T1CAIS[ACopyNo];
      T1164INV = T1ClientT1164.T1164INV[ACopyNo];
      T1164Client = T1ClientT1164.T1164Client[ACopyNo];
      T1164Owners = T1ClientT1164.T1164Owners[ACopyNo];
      T1CAISLivestockInventory = T1ClientT1164.T1CAISLivestockInventory[ACopyNo];
      T1CAISLivestockInventoryUnits = T1ClientT1164.T1CAISLivestockInventoryUnits[ACopyNo];
      T1CAISCropInventory = T1ClientT1164.T1CAISCropInventory[ACopyNo];
      T1CAISPurchaseInputsValuation = T1ClientT1164.T1CAISPurchaseInputsValuation[ACopyNo];
      T1CAISPurchaseDeferredIncomeReceivables = T1ClientT1164.T1CAISPurchaseDeferredIncomeReceivables[ACopyNo];
      T1CAISAccountsPayable = T1ClientT1164.T1CAISAccountsPayable[ACopyNo];

      // A linked T1164 is looked up only when byte field 1 equals 3. The linked copy's number, not
      // ACopyNo, then picks the CCA class and asset groups passed on as the linked ones.
      if (T1164.B[0x01]==3)
      {
        T1164Link = T1164.FindLinkSingle(T1ClientT1164.T1164);
  
        if (T1164Link != null)
        {
          T1164CCAClass = T1ClientT1164.T1164CCAClass[T1164Link.CopyNo];
          T1164CCAAsset = T1ClientT1164.T1164CCAAsset[T1164Link.CopyNo];
        }
        else
        {
          T1164CCAClass = null;
          T1164CCAAsset = null;
        }
      }
      else
      {
        T1164Link = null;
        T1164CCAClass = null;
        T1164CCAAsset = null;
      }

      if (T1SpouseT1164 != null)
      {
        T1164Spouse = T1SpouseT1164.T1164[ACopyNo];
        T1163Spouse = T1SpouseT1164.T1163[ACopyNo];
        T1CAISSpouse = T1SpouseT1164.T1CAIS[ACopyNo];
        T1164INVSpouse = T1SpouseT1164.T1164INV[ACopyNo];
        T1164ClientSpouse = T1SpouseT1164.T1164Client[ACopyNo];
        T1164OwnersSpouse = T1SpouseT1164.T1164Owners[ACopyNo];
        T1CAISLivestockInventorySpouse = T1SpouseT1164.T1CAISLivestockInventory[ACopyNo];
        _ = T1SpouseT1164.T1CAISLivestockInventoryUnits[ACopyNo];
        T1CAISCropInventorySpouse = T1SpouseT1164.T1CAISCropInventory[ACopyNo];
        T1CAISPurchaseInputsValuationSpouse = T1SpouseT1164.T1CAISPurchaseInputsValuation[ACopyNo];
        T1CAISPurchaseDeferredIncomeReceivablesSpouse = T1SpouseT1164.T1CAISPurchaseDeferredIncomeReceivables[ACopyNo];
        T1CAISAccountsPayableSpouse = T1SpouseT1164.T1CAISAccountsPayable[ACopyNo];
  
        if (T1164Spouse.B[0x01] == 3)
        {
          T1164LinkSpouse = T1164Spouse.FindLinkSingle(T1SpouseT1164.T1164);

          if (T1164LinkSpouse != null)
          {
            T1164CCAClassSpouse = T1SpouseT1164.T1164CCAClass[T1164LinkSpouse.CopyNo];
            T1164CCAAssetSpouse = T1SpouseT1164.T1164CCAAsset[T1164LinkSpouse.CopyNo];
          }
          else
          {
            T1164CCAClassSpouse = null;
            T1164CCAAssetSpouse = null;
          }
        }
        else
        {
          T1164CCAClassSpouse = null;
          T1164CCAAssetSpouse = null;
        }
      }
      else
      {
        T1164Spouse = null;
        T1163Spouse = null;
        T1CAISSpouse = null;
        T1164INVSpouse = null;
        T1164ClientSpouse = null;
        T1164OwnersSpouse = null;
        T1164CCAClassSpouse = null;
        T1164CCAAssetSpouse = null;
        T1CAISLivestockInventorySpouse = null;
        T1CAISCropInventorySpouse = null;
        T1CAISPurchaseInputsValuationSpouse = null;
        T1CAISPurchaseDeferredIncomeReceivablesSpouse = null;
        T1CAISAccountsPayableSpouse = null;
      }

      // With no link, the linked and linkable flags are cleared on the start date on both sides,
      // and the dates are derived from this copy alone.
      if (T1164Link is null)
      {
        T1164.RF[0x01] = (T1164.RF[0x01]) & ~(FieldFlags.ffLinked | FieldFlags.ffLinkableT1164);

        if (T1164Spouse != null)
        {
          T1164Spouse.RF[0x01] = (T1164Spouse.RF[0x01]) & ~(FieldFlags.ffLinked | FieldFlags.ffLinkableT1164);
        }

        // A zero start date is treated as unset and defaults to the start of the tax year, on both
        // spouses' copies when a spouse is present.
        if (T1164.PeekR(0x01) == 0.0m)
        {
          if (T1164Spouse != null)
          {
            StructUtil.Assign2Values(T1164, 1, T1164Spouse, 1, TaxConstants.StartOfTaxYear);
          }
          else
          {
            T1164[0x01] = TaxConstants.StartOfTaxYear;
          }
        }
        else
        {
          T1TaxUtil.SpouseShare2Values(T1164, 1, T1164Spouse, 1);
        }
        // The end date is the earlier of the tax year end and the year end of the year the start
        // date falls in. So the period never runs past either.
        StructUtil.Spouse2Values(T1164, T1164Spouse, 2, MathUtil.CFindMin(TaxConstants.EndOfTaxYear, DateUtil.YearEnd(System.Convert.ToInt32(T1164[0x01]))));
      }
      else
      {
        T1164.RF[0x01] = (T1164.RF[0x01]) | FieldFlags.ffLinkableT1164;

        if (T1164Spouse is not null)
        {
          T1164Spouse.RF[0x01] = (T1164Spouse.RF[0x01]) | FieldFlags.ffLinkableT1164;
        }

        // When linked, this period starts the day after the linked copy's end date, but never
        // later than the end of the tax year, and always ends at the end of the tax year. If the
        // linked copy ends on day N, this copy starts on day N+1.
        StructUtil.Spouse2Values(T1164, T1164Spouse, 0x01, MathUtil.CFindMin(T1164Link[0x02] + 1.0m, TaxConstants.EndOfTaxYear));
        StructUtil.Spouse2Values(T1164, T1164Spouse, 0x02, TaxConstants.EndOfTaxYear);
      }

      // *********************************
      // Share the NISA + Inventory Codes Section
      // *********************************
      if (T1SpouseT1164 == null)
      {
        // With no spouse side, the taxpayer is given a 100 share and the spouse 0.
        CalcBusiness_NISACodes(T1Client, T1Spouse, T1ClientT1164.T1164QualifyingIncome[ACopyNo], null, 100.0m, 0.0m, TNISATableType.nttQualifying, Recurse);
        CalcBusiness_NISACodes(T1Client, T1Spouse, T1ClientT1164.T1164QualifyingExpenses[ACopyNo], null, 100.0m, 0.0m, TNISATableType.nttQualifying, Recurse);
        CalcBusiness_NISACodes(T1Client, T1Spouse, T1ClientT1164.T1164NonEligibleExpenses[ACopyNo], null, 100.0m, 0.0m, TNISATableType.nttNonQualifying, Recurse,false);
        CalcBusiness_CAISInventoryCodes(T1Client, "Livestock", T1ClientT1164.T1CAISLivestockInventory[ACopyNo], null, 100.0m, 0.0m, Recurse);
        CalcBusiness_CAISInventoryCodes(T1Client, "Crop", T1ClientT1164.T1CAISCropInventory[ACopyNo], null, 100.0m, 0.0m, Recurse);
        CalcBusiness_CAISOtherCodes(T1Client, "A", T1ClientT1164.T1CAISPurchaseInputsValuation[ACopyNo], null, 100.0m, 0.0m, Recurse);
        CalcBusiness_CAISOtherCodes(T1Client, "B", T1ClientT1164.T1CAISPurchaseDeferredIncomeReceivables[ACopyNo], null, 100.0m, 0.0m, Recurse);
        CalcBusiness_CAISOtherCodes(T1Client, "C", T1ClientT1164.T1CAISAccountsPayable[ACopyNo], null, 100.0m, 0.0m, Recurse);
      }
      else
      {
        // Row 0 of each side's owners group holds that side's share. The spouse's group is present
        // here because T1SpouseT1164 is not null.
        pShareTotal = ((TSingleGroup)T1164Owners[0x00]).R[0x00];
        pSpouseShareTotal = ((TSingleGroup)T1164OwnersSpouse![0x00]).R[0x00];
  
        CalcBusiness_NISACodes(T1Client, T1Spouse, T1ClientT1164.T1164QualifyingIncome[ACopyNo], T1SpouseT1164.T1164QualifyingIncome[ACopyNo], pShareTotal, pSpouseShareTotal, TNISATableType.nttQualifying, Recurse);
        CalcBusiness_NISACodes(T1Client, T1Spouse, T1ClientT1164.T1164QualifyingExpenses[ACopyNo], T1SpouseT1164.T1164QualifyingExpenses[ACopyNo], pShareTotal, pSpouseShareTotal, TNISATableType.nttQualifying, Recurse);
        CalcBusiness_NISACodes(T1Client, T1Spouse, T1ClientT1164.T1164NonEligibleExpenses[ACopyNo], T1SpouseT1164.T1164NonEligibleExpenses[ACopyNo], pShareTotal, pSpouseShareTotal, TNISATableType.nttNonQualifying, Recurse,false);
        CalcBusiness_CAISInventoryCodes(T1Client, "Crop", T1ClientT1164.T1CAISCropInventory[ACopyNo], T1SpouseT1164.T1CAISCropInventory[ACopyNo], pShareTotal, pSpouseShareTotal, Recurse);
        CalcBusiness_CAISInventoryCodes(T1Client, "Livestock", T1ClientT1164.T1CAISLivestockInventory[ACopyNo], T1SpouseT1164.T1CAISLivestockInventory[ACopyNo], pShareTotal, pSpouseShareTotal, Recurse);
        CalcBusiness_CAISOtherCodes(T1Client, "A", T1ClientT1164.T1CAISPurchaseInputsValuation[ACopyNo], T1SpouseT1164.T1CAISPurchaseInputsValuation[ACopyNo], pShareTotal, pSpouseShareTotal, Recurse);
        CalcBusiness_CAISOtherCodes(T1Client, "B", T1ClientT1164.T1CAISPurchaseDeferredIncomeReceivables[ACopyNo], T1SpouseT1164.T1CAISPurchaseDeferredIncomeReceivables[ACopyNo], pShareTotal, pSpouseShareTotal, Recurse);
        CalcBusiness_CAISOtherCodes(T1Client, "C", T1ClientT1164.T1CAISAccountsPayable[ACopyNo], T1SpouseT1164.T1CAISAccountsPayable[ACopyNo], pShareTotal, pSpouseShareTotal, Recurse);
      }
  
      // Field 7 is the total of the qualifying income slips for this copy.
      StructUtil.Spouse2Values(T1164, T1164Spouse, 0x07, T1ClientT1164.T1164QualifyingIncome[ACopyNo].SumSlips(0x01));
  
  
      if (T1SpouseT1164 == null)
      {
        CalcBusiness_LinkBusinessAutoCCA(T1164, null, T1ClientT1164.T1164CCATable[ACopyNo], T1ClientT1164.AutoBusiness, T1ClientT1164.AutoAllocationBusiness, T1ClientT1164.AutoBusinessCCA, null, null, ref pAutoCCA, ref pAutoCCASpouse);
      }
      else
      {
        // With a spouse side, auto CCA is linked twice: once from the primary side's auto tables
        // and once from the spouse's. Both calls receive the same ref totals.
        CalcBusiness_LinkBusinessAutoCCA(T1164, T1164Spouse, T1ClientT1164.T1164CCATable[ACopyNo], T1ClientT1164.AutoBusiness, T1ClientT1164.AutoAllocationBusiness, T1ClientT1164.AutoBusinessCCA, T1164Spouse, T1SpouseT1164.T1164CCATable[ACopyNo], ref pAutoCCA, ref pAutoCCASpouse);
        CalcBusiness_LinkBusinessAutoCCA(T1164, T1164Spouse, T1ClientT1164.T1164CCATable[ACopyNo], T1SpouseT1164.AutoBusiness, T1SpouseT1164.AutoAllocationBusiness, T1SpouseT1164.AutoBusinessCCA, T1164Spouse, T1SpouseT1164.T1164CCATable[ACopyNo], ref pAutoCCA, ref pAutoCCASpouse);
      }
      if (T1SpouseT1164 != null)
      {
        // The CCA-before grid is copied to the spouse's copy for the listed columns only, so both
        // sides show the same entries.
        T1TaxUtil.Copy2ExpandingGroupsAndFlags(T1ClientT1164.T1164CCABefore[ACopyNo], T1SpouseT1164.T1164CCABefore[ACopyNo], new int[] { 0, 2, 3, 5 }, new int[] { 0, 1 }, Array.Empty<int>());
      }
  
      // Fraction of a year covered by the fiscal period, clamped to 0..1. For example, a 183-day
      // period gives 183/365, about 0.501, and a 366-day period clamps to 1.0. A reversed period
      // clamps to 0.
      pCCAProratedDays = MathUtil.EFindMinMax(System.Convert.ToDouble((T1164[0x02] - T1164[0x01] + 1.0m) / 365.0m), 0.0, 1.0);
  
      if (T1SpouseT1164 == null)
      {
        // Without a spouse side, every spouse-side argument is null. Owner rows 0 and 1 supply the
        // two shares.
        CalcBusiness_CalcCCA(T1Client, T1Spouse, T1ClientT1164, T1164, 82, T1ClientT1164.T1164CCAAsset[ACopyNo],
          T1ClientT1164.T1164AssetList[ACopyNo], T1ClientT1164.T1164CCAClass[ACopyNo], T1164CCAClass, T1164CCAAsset, T1ClientT1164.T2038STable,
          T1ClientT1164.T1164CCASummary[ACopyNo], T1ClientT1164.T1164CCATable[ACopyNo], T1ClientT1164.T1164EquipmentAdditions[ACopyNo],
          T1ClientT1164.T1164EquipmentDispositions[ACopyNo], T1ClientT1164.T1164BuildingAdditions[ACopyNo], T1ClientT1164.T1164BuildingDispositions[ACopyNo],
          T1ClientT1164.T1164CCABefore[ACopyNo], null, null, null, null, null, null, null,
          null, null, null, null, null, null, null, T1164CCAClass, T1164CCAAsset, pCCAProratedDays,
          T1164[0x01], T1164[0x02], ((TSingleGroup)T1164Owners[0x00]).R[0x00], ((TSingleGroup)T1164Owners[0x01]).R[0x00],
          ref pCCA, ref pCCASpouse, T1164.S[0x01], Recurse);
      }
      else
      {
        CalcBusiness_CalcCCA(T1Client, T1Spouse, T1ClientT1164, T1164, 82, T1ClientT1164.T1164CCAAsset[ACopyNo],
          T1ClientT1164.T1164AssetList[ACopyNo], T1ClientT1164.T1164CCAClass[ACopyNo], T1164CCAClass, T1164CCAAsset, T1ClientT1164.T2038STable,
          T1ClientT1164.T1164CCASummary[ACopyNo], T1ClientT1164.T1164CCATable[ACopyNo], T1ClientT1164.T1164EquipmentAdditions[ACopyNo],
          T1ClientT1164.T1164EquipmentDispositions[ACopyNo], T1ClientT1164.T1164BuildingAdditions[ACopyNo], T1ClientT1164.T1164BuildingDispositions[ACopyNo],
          T1ClientT1164.T1164CCABefore[ACopyNo], T1SpouseT1164, T1164Spouse, T1SpouseT1164.T1164CCAAsset[ACopyNo], T1SpouseT1164.T1164AssetList[ACopyNo],
          T1SpouseT1164.T1164CCAClass[ACopyNo], T1164CCAClassSpouse, T1164CCAAssetSpouse, T1SpouseT1164.T2038STable, T1SpouseT1164.T1164CCASummary[ACopyNo],
          T1SpouseT1164.T1164CCATable[ACopyNo], T1SpouseT1164.T1164EquipmentAdditions[ACopyNo], T1SpouseT1164.T1164EquipmentDispositions[ACopyNo],
          T1SpouseT1164.T1164BuildingAdditions[ACopyNo], T1SpouseT1164.T1164BuildingDispositions[ACopyNo], T1SpouseT1164.T1164CCABefore[ACopyNo],
          T1164CCAClass, pCCAProratedDays,
          T1164[0x01], T1164[0x02], ((TSingleGroup)T1164Owners[0x00]).R[0x00], ((TSingleGroup)T1164Owners[0x01]).R[0x00], ref pCCA, ref pCCASpouse, T1164.S[0x01], Recurse);
      }
  
  
      // True when the taxpayer's share is above 0 and at most 100. A zero, negative or over-100
      // share takes the else branch, which sums only the spouse's side.
      if ((((TSingleGroup)T1164Owners[0x00]).R[0x00] < 100.0m && ((TSingleGroup)T1164Owners[0x00]).R[0x00] > 0.0m) || ((TSingleGroup)T1164Owners[0x00]).R[0x00] == 100.0m)
      {
        pInventoryValue = 0.0m;
        // When the spouse holds the whole share, the spouse's CAIS links supply the livestock and
        // inventory values.
        if (T1164OwnersSpouse != null && ((TSingleGroup)T1164OwnersSpouse[0x00]).R[0x00] == 100.0m)
        {
          pLivestockValue = CalcBusiness_SumCAISLinks(T1164Spouse, ((TSingleGroup)T1164OwnersSpouse[0x00]).R[0x00], T1SpouseT1164!.AutoBusiness, T1SpouseT1164.AutoAllocationBusiness, ref pInventoryValue);
        }
        else
        {
          pLivestockValue = CalcBusiness_SumCAISLinks(T1164, ((TSingleGroup)T1164Owners[0x00]).R[0x00], T1ClientT1164.AutoBusiness, T1ClientT1164.AutoAllocationBusiness, ref pInventoryValue);
        }
  
        // The inventory value is floored at zero and rounded. Field 0x3B gets livestock less
        // inventory, also floored: livestock 5,000 against inventory 7,000 gives 0, not -2,000.
        StructUtil.Spouse2Values(T1164, T1164Spouse, 0x50, MathUtil.CRound(MathUtil.CFindPos(pInventoryValue)));
        StructUtil.Spouse2Values(T1164, T1164Spouse, 0x3B, MathUtil.CFindPos((pLivestockValue - pInventoryValue)));
      }
      else
      {
        pInventoryValue = 0.0m;
  
        if (T1164Spouse != null)
        {
          // This branch assumes the spouse's owners group and client exist whenever the spouse's
          // T1164 does.
          pLivestockValue = CalcBusiness_SumCAISLinks(T1164Spouse, ((TSingleGroup)T1164OwnersSpouse![0x00]).R[0x00], T1SpouseT1164!.AutoBusiness, T1SpouseT1164.AutoAllocationBusiness, ref pInventoryValue);
        }
        else
        {
          // With no usable taxpayer share and no spouse, both fields below are set to zero.
          pLivestockValue = 0.0m;
        }
        StructUtil.Spouse2Values(T1164, T1164Spouse, 0x50, MathUtil.CRound(MathUtil.CFindPos(pInventoryValue)));
        StructUtil.Spouse2Values(T1164, T1164Spouse, 0x3B, MathUtil.CFindPos((pLivestockValue - pInventoryValue)));
      }
  
      if (T1SpouseT1164 == null)
      {
        // LCEC is filled by reference here and is later added into field 0x1D with the CCA. The
        // flag passed is true only when byte field 5 equals 1.
        pCEC = CalcBusiness_CalcCEC(T1ClientT1164.T1164CEC[ACopyNo], T1ClientT1164.T1164CECClient[ACopyNo], null, null, T1164[0x02], ((TSingleGroup)T1164Owners[0x00]).R[0x00], 0.0m, ref LCEC, T1164.B[0x05] == 1, pCCAProratedDays, true);
      }
      else
      {
        pCEC = CalcBusiness_CalcCEC(T1ClientT1164.T1164CEC[ACopyNo], T1ClientT1164.T1164CECClient[ACopyNo], T1SpouseT1164.T1164CEC[ACopyNo], T1SpouseT1164.T1164CECClient[ACopyNo], T1164[0x02], ((TSingleGroup)T1164Owners[0x00]).R[0x00], ((TSingleGroup)T1164Owners[0x01]).R[0x00], ref LCEC, T1164.B[0x05] == 1, pCCAProratedDays, true);
      }
  
      // These run after the CCA and CEC calls because those calls fill the ref totals used here.
      // Truncate drops cents toward zero, so 1,234.99 becomes 1,234.
      StructUtil.Spouse2Values(T1164, T1164Spouse, 0x51, System.Math.Truncate(pCEC));
      StructUtil.Spouse2Values(T1164, T1164Spouse, 0x1D, System.Math.Truncate(pCCA + LCEC + pAutoCCASpouse));
      StructUtil.Spouse2Values(T1164, T1164Spouse, 0x23, System.Math.Truncate(pCCASpouse + pAutoCCA));
  
      // A blank line is added before sharing, so the spouse's copy receives it too.
      T1ClientT1164.T1164OtherIncome[ACopyNo].AddBlankLine(new int[] { 0x01 }, new int[] { 0x00 }, Array.Empty<int>());
  
      if (T1SpouseT1164 != null)
      {
        StructUtil.Share2ExpandingGroupsAndFlags(T1ClientT1164.T1164OtherIncome[ACopyNo], T1SpouseT1164.T1164OtherIncome[ACopyNo]);
      }
      // This total reads field 0x1D written just above, so it must follow the CCA step. The totals
      // from here to the net figure form a chain where each line reads fields set by earlier
      // lines, and must stay in this order.
      StructUtil.Spouse2Values(T1164, T1164Spouse, 0x15, T1164.NCSum(new int[] {0x7D, 0x79, 0x0B, 0x0C, 0x1D, 0x0D, 0x0E, 0x0F, 0x10, 0x11, 0x12, 0x13, 0x7A, 0x14 }) + T1ClientT1164.T1164OtherIncome[ACopyNo].SumSlips(0x01));
      StructUtil.Spouse2Values(T1164, T1164Spouse, 0x16, T1164[0x07]);
      StructUtil.Spouse2Values(T1164, T1164Spouse, 0x17, T1164[0x15]);
      StructUtil.Spouse2Values(T1164, T1164Spouse, 0x19, T1164.NCSum(new int[] { 0x16, 0x17}));
      StructUtil.Spouse2Values(T1164, T1164Spouse, 0x1F, T1ClientT1164.T1164QualifyingExpenses[ACopyNo].SumSlips(0x01) + T1164[0x97]);
      StructUtil.Spouse2Values(T1164, T1164Spouse, 0x44, T1164.Sum(0x28, 0x2D) + T1164.NCSum(new int[] {0x2F, 0x33, 0x34, 0x35, 0x3A, 0x3E, 0x05, 0x06 }));
      // This sum includes 0x3B, 0x50, 0x51 and 0x23, all set above, plus the non-eligible expense
      // slips. The result is rounded.
      StructUtil.Spouse2Values(T1164, T1164Spouse, 0x56, MathUtil.CRound(T1164.NCSum(new int[] { 0x2E, 0x46, 0x30, 0x31, 0x47, 0x32, 0x36, 0x48, 0x37, 0x38, 0x39, 0x49, 0x4A, 0x7B, 0x3B, 0x3C, 0x3D, 0x3F, 0x40, 0x4C, 0x4D, 0x4E, 0x50, 0x51, 0x52, 0x53, 0x54, 0x23, 0x55, 0x5C }) + T1ClientT1164.T1164NonEligibleExpenses[ACopyNo].SumSlips(0x01)));
      StructUtil.Spouse2Values(T1164, T1164Spouse, 0x57, T1164[0x1F]);
      StructUtil.Spouse2Values(T1164, T1164Spouse, 0x59, T1164[0x44]);
      StructUtil.Spouse2Values(T1164, T1164Spouse, 0x5A, T1164[0x56]);
      StructUtil.Spouse2Values(T1164, T1164Spouse, 0x5B, T1164.NCSum(new int[] { 0x57, 0x59, 0x5A }));
      StructUtil.Spouse2Values(T1164, T1164Spouse, 0x5F, T1164[0x19]);
      StructUtil.Spouse2Values(T1164, T1164Spouse, 0x60, T1164[0x5B]);
      // Net result is total income less total expenses. For example, 0x5F of 40,000 and 0x60 of
      // 25,000 give 15,000.
      StructUtil.Spouse2Values(T1164, T1164Spouse, 0x61, T1164[0x5F] - T1164[0x60]);
  
      // Home expense details are shared only when owner row 1 holds a positive share.
      if (((TSingleGroup)T1164Owners[0x01]).R[0x00] > 0.0m)
      {
        T1TaxUtil.SpouseShare2Bytes(T1164Client, 1, T1164ClientSpouse, 1);
        if (T1164Client.B[1]==1 && ((TSingleGroup)T1164Owners[0x01]).R[0x00] > 0.0m && T1SpouseT1164 != null)
        {
          StructUtil.ShareValueList(T1164Client, T1164ClientSpouse, new short[]{26,27,28,29,30,31,32 });
          StructUtil.Share2ExpandingGroups(T1ClientT1164.T1164OtherHomeExpenses[ACopyNo], T1SpouseT1164.T1164OtherHomeExpenses[ACopyNo],new int[1],new int[1], Array.Empty<int>());
        }
      }
  
  
      StructUtil.Spouse2Values(T1164, T1164Spouse, 0x63, T1164[0x61]);
  
      T1ClientT1164.T1164OtherDeductions[ACopyNo].AddBlankLine(new int[1], new int[1], Array.Empty<int>());
      if (T1SpouseT1164 != null)
      {
        StructUtil.Share2ExpandingGroupsAndFlags(T1ClientT1164.T1164OtherDeductions[ACopyNo], T1SpouseT1164.T1164OtherDeductions[ACopyNo]);
      }
  
      // * Adjust by 30% / 365 Days
      decimal pT1164CreditMax;
      // The cap is 100 less 30 times the period's share of a year, with days capped at 365. For
      // example, a full 365-day period gives 100 - 30 = 70, and a 73-day period gives 100 - 6 =
      // 94.
      pT1164CreditMax =  100 - MathUtil.CDollar( 30 * MathUtil.CFindMin(T1164[0x02] - T1164[0x01] + 1, 365) / 365);
  
      // The last two arguments tell whether each side has a positive start date. The spouse's is
      // false when there is no spouse side.
      MandatoryInventoryAdjustment(T1164INV, T1164INVSpouse, T1164, T1164Spouse, pT1164CreditMax, T1164.PeekR(0x01) > 0.0m, T1164Spouse is not null && T1164Spouse.PeekR(0x01) > 0.0m);
  
      if (T1163Spouse is not null)
      {
        // Each side computes its own first-farm flag, with the two clients passed in swapped order
        // for the spouse.
        T1163.B[0x1F] =  System.Convert.ToByte(CalcBusiness_CalcT1164_IsThisTheFirstFarm(T1ClientT1164, T1SpouseT1164, T1163.CopyNo));
      }
      else
      {
        T1163.B[0x1F] = System.Convert.ToByte(CalcBusiness_CalcT1164_IsThisTheFirstFarm(T1ClientT1164, null, T1163.CopyNo));
      }
      if (T1163Spouse is not null)
      {
        // ANDing with all bits set keeps every existing flag, so this call only adds the linkable
        // flag to the spouse's field 0x1F.
        T1163Spouse.AndOrBF(0x1F, ~default(FieldFlags),FieldFlags.ffLinkableT1164);
        T1163Spouse.B[0x1F] = System.Convert.ToByte(CalcBusiness_CalcT1164_IsThisTheFirstFarm(T1SpouseT1164, T1ClientT1164, T1163Spouse.CopyNo));
      }
      CalcBusiness_CalcT1164_SetFarmType(T1ClientT1164, T1SpouseT1164, Recurse);
      // T1163 values are shared before either side's T1163 is calculated. The spouse's calculation
      // further down relies on the shared values.
      CalcBusiness_CalcT1164_ShareT1163(T1163, T1163Spouse, T1164Owners);
      CalcBusiness_CAISDistrictCodes(T1ClientT1164, T1SpouseT1164, T1163, T1163Spouse, Recurse);
      CalcBusiness_CalcT1164_CalcT1163(T1ClientT1164, T1163, T1164, T1CAIS);
      CalcBusiness_CalcT1164_PersonalT1164(T1ClientT1164, T1164, T1164Client, T1164Owners, T1ClientT1164.T1164OtherDeductions[ACopyNo], T1ClientT1164.T1164OtherHomeExpenses[ACopyNo], ACopyNo);
      T1TaxUtil.AssetListPrintCondition(T1ClientT1164.T1164AssetListPrint[ACopyNo], T1ClientT1164.T1164AssetList[ACopyNo]);
  
      // Crop inventory is shared whether or not a spouse side exists. Livestock units are shared
      // only when it does.
      CalcBusiness_CalcT1164_ShareT1274_CropInventory(T1CAIS, T1CAISSpouse);
      CalcBusiness_CalcT1164_CalcT1274_CropInventory(T1ClientT1164.T1CAISCropInventory[ACopyNo]);
      if (T1SpouseT1164 != null)
      {
        CalcBusiness_CalcT1164_ShareT1274_LivestockInventory(T1CAIS, T1CAISSpouse, T1ClientT1164.T1CAISLivestockInventoryUnits[ACopyNo], T1SpouseT1164.T1CAISLivestockInventoryUnits[ACopyNo]);
      }
      CalcBusiness_CalcT1164_CalcT1274_LivestockInventory(T1ClientT1164.T1CAISLivestockInventory[ACopyNo]);

      CalcBusiness_CalcT1164_CalcT1274_OtherInformation(T1CAIS, T1ClientT1164.T1CAISPurchaseInputsValuation[ACopyNo],T1ClientT1164.T1CAISPurchaseDeferredIncomeReceivables[ACopyNo],T1ClientT1164.T1CAISAccountsPayable[ACopyNo]);
  
      //Calculate the Spousal Information
      //Calculate the T1163/4 Values
      if (T1SpouseT1164 != null && T1164Spouse != null)
      {
        // The spouse's schedules are calculated after the primary side's, so they use the values
        // shared above.
        CalcBusiness_CalcT1164_CalcT1163(T1SpouseT1164, T1163Spouse, T1164Spouse, T1CAISSpouse);
        CalcBusiness_CalcT1164_PersonalT1164(T1SpouseT1164, T1164Spouse, T1164ClientSpouse, T1164OwnersSpouse, T1SpouseT1164.T1164OtherDeductions[ACopyNo], T1SpouseT1164.T1164OtherHomeExpenses[ACopyNo], ACopyNo);
        T1TaxUtil.AssetListPrintCondition(T1SpouseT1164.T1164AssetListPrint[ACopyNo], T1SpouseT1164.T1164AssetList[ACopyNo]);
        CalcBusiness_CalcT1164_CalcT1274_CropInventory(T1SpouseT1164.T1CAISCropInventory[ACopyNo]);
        CalcBusiness_CalcT1164_CalcT1274_LivestockInventory(T1SpouseT1164.T1CAISLivestockInventory[ACopyNo]);
        CalcBusiness_CalcT1164_CalcT1274_OtherInformation(T1CAISSpouse, T1SpouseT1164.T1CAISPurchaseInputsValuation[ACopyNo], T1SpouseT1164.T1CAISPurchaseDeferredIncomeReceivables[ACopyNo], T1SpouseT1164.T1CAISAccountsPayable[ACopyNo]);
      }
    }

    /// <summary>
    /// Counts the T1164 copies whose owner row 0 share is positive and writes the same count into
    /// every T1CAIS copy. Copies with a zero or negative share are not counted.
    /// </summary>
    public static void CalcBusiness_SetTotalOperationCount(T12012Client T1Client)
    {
      int LCopy;
      int LOperationCount = 0;
  
      for (LCopy = 0; LCopy < T1Client.T1164.CopyCount; LCopy++)
      {
        if (((TSingleGroup)T1Client.T1164Owners[LCopy][0x00]).R[0x00] > 0.0m)
        {
          LOperationCount++;
        }
      }
      for (LCopy = 0; LCopy < T1Client.T1CAIS.CopyCount; LCopy++)
      {
        T1Client.T1CAIS[LCopy].R[0x01] = LOperationCount;
      }
    }

    /// <summary>
    /// Numbers operations from 1 in copy order, skipping copies whose owner row 0 share is not
    /// positive. Shares of 50, 0 and 100 give copies 0 and 2 the numbers 1 and 2. A skipped copy's
    /// number is left as it was.
    /// </summary>
    public static void CalcBusiness_SetOperationNumber(T12012Client T1Client)
    {
      int LCopy;
      int LCount = 1;
      for (LCopy = 0; LCopy < T1Client.T1164.CopyCount; LCopy++)
      {
        if (((TSingleGroup)T1Client.T1164Owners[LCopy][0x00]).R[0x00] > 0.0m)
        {
          T1Client.T1CAIS[LCopy].R[0x00] = LCount;
          LCount++;
        }
      }
    }

    #endregion
#endregion
  }
}
