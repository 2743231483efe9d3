/*
 * Works out one business or farm operation copy for a client and, when present, a spouse, writing
 * dates, code tables, capital cost figures, inventory values, totals and farm details back into
 * each client's groups. CalcBusiness_CalcT1164 first decides which client's groups lead, gathers
 * every group for copy ACopyNo from both clients, and then runs a fixed sequence: period dates,
 * code tables, auto CCA, CCA, inventory, CEC, the totals chain and per-client finishing steps.
 * Many steps read fields written by earlier ones, so the order of calls matters. Two small helpers
 * count the copies with a positive first owner share and number them into T1CAIS.
 */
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
      // Set only on the joint path, from column 0 of row 0 of each client's own owners group.
      decimal pShareTotal;
      decimal pSpouseShareTotal;
      TExpandingGroup? T1164CCAClass;
      TExpandingGroup? T1164CCAAsset;
      decimal pInventoryValue;
      decimal pLivestockValue;
      double pCCAProratedDays;
      // These accumulators are passed by ref to the CCA calls below, so they must start at zero.
      // On the joint path, both auto CCA calls receive the same pair.
      decimal pCCA = 0.0m;
      decimal pCCASpouse = 0.0m;
      decimal pAutoCCA = 0.0m;
      decimal pAutoCCASpouse = 0.0m;
      decimal pCEC;
      // Filled by reference in the CEC step and later added into field 29.
      decimal LCEC = 0.0m;

      // *********************************
      // Share the Date Section
      // *********************************

      if (T1Spouse != null && (T1Spouse.T1164.CombinationChanges(ACopyNo) & CombinationResult.FarmCoProprietorship) != 0)
      {
        // When the spouse's CombinationChanges for this copy has the FarmCoProprietorship bit, the
        // roles swap and every later read of T1ClientT1164 goes to the spouse's groups. T1Client
        // and T1Spouse still reach the code-table calls in their original roles.
        T1ClientT1164 = T1Spouse;
        T1SpouseT1164 = T1Client;
      }
      else
      {
        T1ClientT1164 = T1Client;
        T1SpouseT1164 = T1Spouse;
      }

      // Every group is indexed by the same ACopyNo, so the copies of one operation line up by
      // position across groups and across both clients.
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

      // Only when B[1] equals 3 does FindLinkSingle look for a linked T1164 copy. The CCA class
      // and asset groups then come from the linked copy's CopyNo, not from ACopyNo. Without a
      // link, both stay null.
      if (T1164.B[1]==3)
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

      // The spouse side gathers the same groups for the same copy number.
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
  
        // The spouse's link is resolved from the spouse's own B[1] and T1164 copies, independently
        // of the primary's link.
        if (T1164Spouse.B[1] == 3)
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
        // With no spouse, every spouse group is null, and the later calls take their single-client
        // forms.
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

      if (T1164Link is null)
      {
        // With no link, the linked and linkable flags are cleared on field 1 for both clients.
        T1164.RF[1] = (T1164.RF[1]) & ~(FieldFlags.ffLinked | FieldFlags.ffLinkableT1164);

        if (T1164Spouse != null)
        {
          T1164Spouse.RF[1] = (T1164Spouse.RF[1]) & ~(FieldFlags.ffLinked | FieldFlags.ffLinkableT1164);
        }

        // A zero start date defaults to the start of the tax year for both clients. A nonzero date
        // is shared to the spouse instead.
        if (T1164.PeekR(1) == 0.0m)
        {
          if (T1164Spouse != null)
          {
            StructUtil.Assign2Values(T1164, 1, T1164Spouse, 1, TaxConstants.StartOfTaxYear);
          }
          else
          {
            T1164[1] = TaxConstants.StartOfTaxYear;
          }
        }
        else
        {
          T1TaxUtil.SpouseShare2Values(T1164, 1, T1164Spouse, 1);
        }
        // The end date, field 2, is the earlier of the tax year end and the year end of the year
        // in field 1. This must follow the start date step, because it reads T1164[1].
        StructUtil.Spouse2Values(T1164, T1164Spouse, 2, MathUtil.CFindMin(TaxConstants.EndOfTaxYear, DateUtil.YearEnd(System.Convert.ToInt32(T1164[1]))));
      }
      else
      {
        // A linked copy is marked linkable and starts one after the linked copy's field 2, capped
        // at the tax year end. Its end date is always the tax year end.
        T1164.RF[1] = (T1164.RF[1]) | FieldFlags.ffLinkableT1164;

        if (T1164Spouse is not null)
        {
          T1164Spouse.RF[1] = (T1164Spouse.RF[1]) | FieldFlags.ffLinkableT1164;
        }

        StructUtil.Spouse2Values(T1164, T1164Spouse, 1, MathUtil.CFindMin(T1164Link[2] + 1.0m, TaxConstants.EndOfTaxYear));
        StructUtil.Spouse2Values(T1164, T1164Spouse, 2, TaxConstants.EndOfTaxYear);
      }

      // *********************************
      // Share the NISA + Inventory Codes Section
      // *********************************
      if (T1SpouseT1164 == null)
      {
        // With no spouse, the code tables get a 100 share for the client, a 0 share for the spouse
        // and no spouse group.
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
        // Column 0 of row 0 of each owners group gives the share percentage passed to every
        // code-table call on the joint path.
        pShareTotal = ((TSingleGroup)T1164Owners[0]).R[0];
        pSpouseShareTotal = ((TSingleGroup)T1164OwnersSpouse![0]).R[0];
  
        CalcBusiness_NISACodes(T1Client, T1Spouse, T1ClientT1164.T1164QualifyingIncome[ACopyNo], T1SpouseT1164.T1164QualifyingIncome[ACopyNo], pShareTotal, pSpouseShareTotal, TNISATableType.nttQualifying, Recurse);
        CalcBusiness_NISACodes(T1Client, T1Spouse, T1ClientT1164.T1164QualifyingExpenses[ACopyNo], T1SpouseT1164.T1164QualifyingExpenses[ACopyNo], pShareTotal, pSpouseShareTotal, TNISATableType.nttQualifying, Recurse);
        CalcBusiness_NISACodes(T1Client, T1Spouse, T1ClientT1164.T1164NonEligibleExpenses[ACopyNo], T1SpouseT1164.T1164NonEligibleExpenses[ACopyNo], pShareTotal, pSpouseShareTotal, TNISATableType.nttNonQualifying, Recurse,false);
        CalcBusiness_CAISInventoryCodes(T1Client, "Crop", T1ClientT1164.T1CAISCropInventory[ACopyNo], T1SpouseT1164.T1CAISCropInventory[ACopyNo], pShareTotal, pSpouseShareTotal, Recurse);
        CalcBusiness_CAISInventoryCodes(T1Client, "Livestock", T1ClientT1164.T1CAISLivestockInventory[ACopyNo], T1SpouseT1164.T1CAISLivestockInventory[ACopyNo], pShareTotal, pSpouseShareTotal, Recurse);
        CalcBusiness_CAISOtherCodes(T1Client, "A", T1ClientT1164.T1CAISPurchaseInputsValuation[ACopyNo], T1SpouseT1164.T1CAISPurchaseInputsValuation[ACopyNo], pShareTotal, pSpouseShareTotal, Recurse);
        CalcBusiness_CAISOtherCodes(T1Client, "B", T1ClientT1164.T1CAISPurchaseDeferredIncomeReceivables[ACopyNo], T1SpouseT1164.T1CAISPurchaseDeferredIncomeReceivables[ACopyNo], pShareTotal, pSpouseShareTotal, Recurse);
        CalcBusiness_CAISOtherCodes(T1Client, "C", T1ClientT1164.T1CAISAccountsPayable[ACopyNo], T1SpouseT1164.T1CAISAccountsPayable[ACopyNo], pShareTotal, pSpouseShareTotal, Recurse);
      }
  
      // Field 7 is the column 1 sum of the qualifying income slips. Field 22 later copies it into
      // the totals chain.
      StructUtil.Spouse2Values(T1164, T1164Spouse, 7, T1ClientT1164.T1164QualifyingIncome[ACopyNo].SumSlips(1));
  
  
      if (T1SpouseT1164 == null)
      {
        // The single path makes one auto CCA call, using the client's own auto business groups.
        CalcBusiness_LinkBusinessAutoCCA(T1164, null, T1ClientT1164.T1164CCATable[ACopyNo], T1ClientT1164.AutoBusiness, T1ClientT1164.AutoAllocationBusiness, T1ClientT1164.AutoBusinessCCA, null, null, ref pAutoCCA, ref pAutoCCASpouse);
      }
      else
      {
        // The joint path makes two calls, first with the primary's auto business groups, then with
        // the spouse's. Both write into pAutoCCA and pAutoCCASpouse by reference.
        CalcBusiness_LinkBusinessAutoCCA(T1164, T1164Spouse, T1ClientT1164.T1164CCATable[ACopyNo], T1ClientT1164.AutoBusiness, T1ClientT1164.AutoAllocationBusiness, T1ClientT1164.AutoBusinessCCA, T1164Spouse, T1SpouseT1164.T1164CCATable[ACopyNo], ref pAutoCCA, ref pAutoCCASpouse);
        CalcBusiness_LinkBusinessAutoCCA(T1164, T1164Spouse, T1ClientT1164.T1164CCATable[ACopyNo], T1SpouseT1164.AutoBusiness, T1SpouseT1164.AutoAllocationBusiness, T1SpouseT1164.AutoBusinessCCA, T1164Spouse, T1SpouseT1164.T1164CCATable[ACopyNo], ref pAutoCCA, ref pAutoCCASpouse);
      }
      if (T1SpouseT1164 != null)
      {
        // The CCA-before rows are copied from the primary's group into the spouse's, with the
        // column lists given here.
        T1TaxUtil.Copy2ExpandingGroupsAndFlags(T1ClientT1164.T1164CCABefore[ACopyNo], T1SpouseT1164.T1164CCABefore[ACopyNo], new int[] { 0, 2, 3, 5 }, new int[] { 0, 1 }, Array.Empty<int>());
      }
  
      // This is the fraction of a 365-day year covered by the period, clamped to 0 through 1. For
      // example, a difference of 182 gives 183/365, about 0.501, and a difference of 400 is
      // clamped to 1.
      pCCAProratedDays = MathUtil.EFindMinMax(System.Convert.ToDouble((T1164[2] - T1164[1] + 1.0m) / 365.0m), 0.0, 1.0);
  
      if (T1SpouseT1164 == null)
      {
        // On the single path, every spouse slot is null. The linked class and asset groups are
        // passed in both of their positions. The owner shares come from column 0 of rows 0 and 1,
        // and the results come back in pCCA and pCCASpouse.
        CalcBusiness_CalcCCA(T1Client, T1Spouse, T1ClientT1164, T1164, 82, T1ClientT1164.T1164CCAAsset[ACopyNo],
          T1ClientT1164.T1164AssetList[ACopyNo], T1ClientT1164.T1164CCAClass[ACopyNo], T1164CCAClass, T1164CCAAsset, T1ClientT1164.T2038STable,
          T1ClientT1164.T1164CCASummary[ACopyNo], T1ClientT1164.T1164CCATable[ACopyNo], T1ClientT1164.T1164EquipmentAdditions[ACopyNo],
          T1ClientT1164.T1164EquipmentDispositions[ACopyNo], T1ClientT1164.T1164BuildingAdditions[ACopyNo], T1ClientT1164.T1164BuildingDispositions[ACopyNo],
          T1ClientT1164.T1164CCABefore[ACopyNo], null, null, null, null, null, null, null,
          null, null, null, null, null, null, null, T1164CCAClass, T1164CCAAsset, pCCAProratedDays,
          T1164[1], T1164[2], ((TSingleGroup)T1164Owners[0]).R[0], ((TSingleGroup)T1164Owners[1]).R[0],
          ref pCCA, ref pCCASpouse, T1164.S[1], Recurse);
      }
      else
      {
        // The joint path passes the spouse's matching groups, with the spouse's linked class and
        // asset groups taken from the spouse's own link.
        CalcBusiness_CalcCCA(T1Client, T1Spouse, T1ClientT1164, T1164, 82, T1ClientT1164.T1164CCAAsset[ACopyNo],
          T1ClientT1164.T1164AssetList[ACopyNo], T1ClientT1164.T1164CCAClass[ACopyNo], T1164CCAClass, T1164CCAAsset, T1ClientT1164.T2038STable,
          T1ClientT1164.T1164CCASummary[ACopyNo], T1ClientT1164.T1164CCATable[ACopyNo], T1ClientT1164.T1164EquipmentAdditions[ACopyNo],
          T1ClientT1164.T1164EquipmentDispositions[ACopyNo], T1ClientT1164.T1164BuildingAdditions[ACopyNo], T1ClientT1164.T1164BuildingDispositions[ACopyNo],
          T1ClientT1164.T1164CCABefore[ACopyNo], T1SpouseT1164, T1164Spouse, T1SpouseT1164.T1164CCAAsset[ACopyNo], T1SpouseT1164.T1164AssetList[ACopyNo],
          T1SpouseT1164.T1164CCAClass[ACopyNo], T1164CCAClassSpouse, T1164CCAAssetSpouse, T1SpouseT1164.T2038STable, T1SpouseT1164.T1164CCASummary[ACopyNo],
          T1SpouseT1164.T1164CCATable[ACopyNo], T1SpouseT1164.T1164EquipmentAdditions[ACopyNo], T1SpouseT1164.T1164EquipmentDispositions[ACopyNo],
          T1SpouseT1164.T1164BuildingAdditions[ACopyNo], T1SpouseT1164.T1164BuildingDispositions[ACopyNo], T1SpouseT1164.T1164CCABefore[ACopyNo],
          T1164CCAClass, pCCAProratedDays,
          T1164[1], T1164[2], ((TSingleGroup)T1164Owners[0]).R[0], ((TSingleGroup)T1164Owners[1]).R[0], ref pCCA, ref pCCASpouse, T1164.S[1], Recurse);
      }
  
  
      // The first branch covers a primary share above 0 and at most 100. If the spouse's own share
      // is exactly 100, the spouse's links are summed instead. For example, a primary share of 50
      // with a spouse share of 100 uses T1164Spouse.
      if ((((TSingleGroup)T1164Owners[0]).R[0] < 100.0m && ((TSingleGroup)T1164Owners[0]).R[0] > 0.0m) || ((TSingleGroup)T1164Owners[0]).R[0] == 100.0m)
      {
        pInventoryValue = 0.0m;
        if (T1164OwnersSpouse != null && ((TSingleGroup)T1164OwnersSpouse[0]).R[0] == 100.0m)
        {
          pLivestockValue = CalcBusiness_SumCAISLinks(T1164Spouse, ((TSingleGroup)T1164OwnersSpouse[0]).R[0], T1SpouseT1164!.AutoBusiness, T1SpouseT1164.AutoAllocationBusiness, ref pInventoryValue);
        }
        else
        {
          pLivestockValue = CalcBusiness_SumCAISLinks(T1164, ((TSingleGroup)T1164Owners[0]).R[0], T1ClientT1164.AutoBusiness, T1ClientT1164.AutoAllocationBusiness, ref pInventoryValue);
        }
  
        // The inventory value is floored at zero and rounded. Field 59 gets livestock less
        // inventory, also floored: livestock 5,000 against inventory 7,000 gives 0, not -2,000.
        StructUtil.Spouse2Values(T1164, T1164Spouse, 80, MathUtil.CRound(MathUtil.CFindPos(pInventoryValue)));
        StructUtil.Spouse2Values(T1164, T1164Spouse, 59, MathUtil.CFindPos((pLivestockValue - pInventoryValue)));
      }
      else
      {
        // A primary share of zero, a negative share or a share above 100 ends up here. Only the
        // spouse's links are summed. With no spouse, livestock and inventory both stay 0, so
        // fields 80 and 59 get 0.
        pInventoryValue = 0.0m;
  
        if (T1164Spouse != null)
        {
          pLivestockValue = CalcBusiness_SumCAISLinks(T1164Spouse, ((TSingleGroup)T1164OwnersSpouse![0]).R[0], T1SpouseT1164!.AutoBusiness, T1SpouseT1164.AutoAllocationBusiness, ref pInventoryValue);
        }
        else
        {
          pLivestockValue = 0.0m;
        }
        StructUtil.Spouse2Values(T1164, T1164Spouse, 80, MathUtil.CRound(MathUtil.CFindPos(pInventoryValue)));
        StructUtil.Spouse2Values(T1164, T1164Spouse, 59, MathUtil.CFindPos((pLivestockValue - pInventoryValue)));
      }
  
      if (T1SpouseT1164 == null)
      {
        // LCEC is filled by reference here and is later added into field 29 with the CCA. The
        // flag passed is true only when byte field 5 equals 1.
        pCEC = CalcBusiness_CalcCEC(T1ClientT1164.T1164CEC[ACopyNo], T1ClientT1164.T1164CECClient[ACopyNo], null, null, T1164[2], ((TSingleGroup)T1164Owners[0]).R[0], 0.0m, ref LCEC, T1164.B[5] == 1, pCCAProratedDays, true);
      }
      else
      {
        // The joint path also passes the spouse's CEC groups and the share from row 1 of the
        // owners group.
        pCEC = CalcBusiness_CalcCEC(T1ClientT1164.T1164CEC[ACopyNo], T1ClientT1164.T1164CECClient[ACopyNo], T1SpouseT1164.T1164CEC[ACopyNo], T1SpouseT1164.T1164CECClient[ACopyNo], T1164[2], ((TSingleGroup)T1164Owners[0]).R[0], ((TSingleGroup)T1164Owners[1]).R[0], ref LCEC, T1164.B[5] == 1, pCCAProratedDays, true);
      }
  
      // Truncate drops the cents. Field 29 takes the primary's CCA plus LCEC plus the spouse-side
      // auto CCA, and field 35 takes the spouse-side CCA plus the primary auto CCA. For example, a
      // pCCA of 1,200.75, an LCEC of 300 and a pAutoCCASpouse of 99.50 give 1,600 in field 29.
      StructUtil.Spouse2Values(T1164, T1164Spouse, 81, System.Math.Truncate(pCEC));
      StructUtil.Spouse2Values(T1164, T1164Spouse, 29, System.Math.Truncate(pCCA + LCEC + pAutoCCASpouse));
      StructUtil.Spouse2Values(T1164, T1164Spouse, 35, System.Math.Truncate(pCCASpouse + pAutoCCA));
  
      // The blank line is added before the group is shared with the spouse and before field 21
      // sums its slips.
      T1ClientT1164.T1164OtherIncome[ACopyNo].AddBlankLine(new int[] { 1 }, new int[] { 0 }, Array.Empty<int>());
  
      if (T1SpouseT1164 != null)
      {
        StructUtil.Share2ExpandingGroupsAndFlags(T1ClientT1164.T1164OtherIncome[ACopyNo], T1SpouseT1164.T1164OtherIncome[ACopyNo]);
      }
      // This total reads field 29 written just above, so it must follow the CCA step. The totals
      // from here to the net figure form a chain where each line reads fields set by earlier
      // lines, and must stay in this order.
      StructUtil.Spouse2Values(T1164, T1164Spouse, 21, T1164.NCSum(new int[] {125, 121, 11, 12, 29, 13, 14, 15, 16, 17, 18, 19, 122, 20 }) + T1ClientT1164.T1164OtherIncome[ACopyNo].SumSlips(1));
      // Field 22 takes the income from field 7, and field 23 takes the total from field 21. Field
      // 25 adds them: for example, 30,000 and 10,000 give 40,000, which field 95 then carries.
      StructUtil.Spouse2Values(T1164, T1164Spouse, 22, T1164[7]);
      StructUtil.Spouse2Values(T1164, T1164Spouse, 23, T1164[21]);
      StructUtil.Spouse2Values(T1164, T1164Spouse, 25, T1164.NCSum(new int[] { 22, 23}));
      // Field 31 is the column 1 sum of the qualifying expense slips plus field 151.
      StructUtil.Spouse2Values(T1164, T1164Spouse, 31, T1ClientT1164.T1164QualifyingExpenses[ACopyNo].SumSlips(1) + T1164[151]);
      StructUtil.Spouse2Values(T1164, T1164Spouse, 68, T1164.Sum(40, 45) + T1164.NCSum(new int[] {47, 51, 52, 53, 58, 62, 5, 6 }));
      // This sum includes 59, 80, 81 and 35, all set above, plus the non-eligible expense
      // slips. The result is rounded.
      StructUtil.Spouse2Values(T1164, T1164Spouse, 86, MathUtil.CRound(T1164.NCSum(new int[] { 46, 70, 48, 49, 71, 50, 54, 72, 55, 56, 57, 73, 74, 123, 59, 60, 61, 63, 64, 76, 77, 78, 80, 81, 82, 83, 84, 35, 85, 92 }) + T1ClientT1164.T1164NonEligibleExpenses[ACopyNo].SumSlips(1)));
      // Fields 87, 89 and 90 copy fields 31, 68 and 86, and field 91 sums those three copies. Each
      // therefore depends on the lines above it.
      StructUtil.Spouse2Values(T1164, T1164Spouse, 87, T1164[31]);
      StructUtil.Spouse2Values(T1164, T1164Spouse, 89, T1164[68]);
      StructUtil.Spouse2Values(T1164, T1164Spouse, 90, T1164[86]);
      StructUtil.Spouse2Values(T1164, T1164Spouse, 91, T1164.NCSum(new int[] { 87, 89, 90 }));
      // Fields 95 and 96 carry the income total from 25 and the expense total from 91 into the net
      // calculation below.
      StructUtil.Spouse2Values(T1164, T1164Spouse, 95, T1164[25]);
      StructUtil.Spouse2Values(T1164, T1164Spouse, 96, T1164[91]);
      // Net result is total income less total expenses. For example, 95 of 40,000 and 96 of
      // 25,000 give 15,000.
      StructUtil.Spouse2Values(T1164, T1164Spouse, 97, T1164[95] - T1164[96]);
  
      // Home-related values are shared only when row 1 of the owners group has a positive share.
      // The value list and the expense rows are copied only when the client's B[1] is 1 and a
      // spouse exists.
      if (((TSingleGroup)T1164Owners[1]).R[0] > 0.0m)
      {
        T1TaxUtil.SpouseShare2Bytes(T1164Client, 1, T1164ClientSpouse, 1);
        if (T1164Client.B[1]==1 && ((TSingleGroup)T1164Owners[1]).R[0] > 0.0m && T1SpouseT1164 != null)
        {
          StructUtil.ShareValueList(T1164Client, T1164ClientSpouse, new short[]{26,27,28,29,30,31,32 });
          StructUtil.Share2ExpandingGroups(T1ClientT1164.T1164OtherHomeExpenses[ACopyNo], T1SpouseT1164.T1164OtherHomeExpenses[ACopyNo],new int[1],new int[1], Array.Empty<int>());
        }
      }
  
  
      // Field 99 copies the net result from field 97.
      StructUtil.Spouse2Values(T1164, T1164Spouse, 99, T1164[97]);
  
      // The other deductions group gets a blank line and is then shared with the spouse, the same
      // way as the other income group above.
      T1ClientT1164.T1164OtherDeductions[ACopyNo].AddBlankLine(new int[1], new int[1], Array.Empty<int>());
      if (T1SpouseT1164 != null)
      {
        StructUtil.Share2ExpandingGroupsAndFlags(T1ClientT1164.T1164OtherDeductions[ACopyNo], T1SpouseT1164.T1164OtherDeductions[ACopyNo]);
      }
  
      // * Adjust by 30% / 365 Days
      decimal pT1164CreditMax;
      // The limit is 100 less 30 times the period's days over 365, with the days capped at 365. A
      // 365-day period gives 70, and a 73-day period gives 100 − 6 = 94.
      pT1164CreditMax =  100 - MathUtil.CDollar( 30 * MathUtil.CFindMin(T1164[2] - T1164[1] + 1, 365) / 365);
  
      // Each client's flag is true only when that client's stored start date, field 1, is above
      // zero.
      MandatoryInventoryAdjustment(T1164INV, T1164INVSpouse, T1164, T1164Spouse, pT1164CreditMax, T1164.PeekR(1) > 0.0m, T1164Spouse is not null && T1164Spouse.PeekR(1) > 0.0m);
  
      if (T1163Spouse is not null)
      {
        // B[31] on the primary's T1163 copy records the first-farm test, which is passed the
        // spouse only when the spouse has a T1163 group.
        T1163.B[31] =  System.Convert.ToByte(CalcBusiness_CalcT1164_IsThisTheFirstFarm(T1ClientT1164, T1SpouseT1164, T1163.CopyNo));
      }
      else
      {
        T1163.B[31] = System.Convert.ToByte(CalcBusiness_CalcT1164_IsThisTheFirstFarm(T1ClientT1164, null, T1163.CopyNo));
      }
      if (T1163Spouse is not null)
      {
        // ANDing with all bits set keeps every existing flag, so this call only adds the linkable
        // flag to the spouse's field 31.
        T1163Spouse.AndOrBF(31, ~default(FieldFlags),FieldFlags.ffLinkableT1164);
        // The spouse's first-farm test runs with the two clients in reversed roles and the
        // spouse's copy number.
        T1163Spouse.B[31] = System.Convert.ToByte(CalcBusiness_CalcT1164_IsThisTheFirstFarm(T1SpouseT1164, T1ClientT1164, T1163Spouse.CopyNo));
      }
      // These steps run after the totals chain: first farm type, then T1163 sharing by owner
      // shares, district codes, and the primary's T1163 and personal figures.
      CalcBusiness_CalcT1164_SetFarmType(T1ClientT1164, T1SpouseT1164, Recurse);
      CalcBusiness_CalcT1164_ShareT1163(T1163, T1163Spouse, T1164Owners);
      CalcBusiness_CAISDistrictCodes(T1ClientT1164, T1SpouseT1164, T1163, T1163Spouse, Recurse);
      CalcBusiness_CalcT1164_CalcT1163(T1ClientT1164, T1163, T1164, T1CAIS);
      CalcBusiness_CalcT1164_PersonalT1164(T1ClientT1164, T1164, T1164Client, T1164Owners, T1ClientT1164.T1164OtherDeductions[ACopyNo], T1ClientT1164.T1164OtherHomeExpenses[ACopyNo], ACopyNo);
      T1TaxUtil.AssetListPrintCondition(T1ClientT1164.T1164AssetListPrint[ACopyNo], T1ClientT1164.T1164AssetList[ACopyNo]);
  
      // Crop inventory sharing runs even without a spouse, but livestock sharing runs only when a
      // spouse exists.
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
        // The spouse's per-client steps mirror the primary's. The sharing calls above are not
        // repeated.
        CalcBusiness_CalcT1164_CalcT1163(T1SpouseT1164, T1163Spouse, T1164Spouse, T1CAISSpouse);
        CalcBusiness_CalcT1164_PersonalT1164(T1SpouseT1164, T1164Spouse, T1164ClientSpouse, T1164OwnersSpouse, T1SpouseT1164.T1164OtherDeductions[ACopyNo], T1SpouseT1164.T1164OtherHomeExpenses[ACopyNo], ACopyNo);
        T1TaxUtil.AssetListPrintCondition(T1SpouseT1164.T1164AssetListPrint[ACopyNo], T1SpouseT1164.T1164AssetList[ACopyNo]);
        CalcBusiness_CalcT1164_CalcT1274_CropInventory(T1SpouseT1164.T1CAISCropInventory[ACopyNo]);
        CalcBusiness_CalcT1164_CalcT1274_LivestockInventory(T1SpouseT1164.T1CAISLivestockInventory[ACopyNo]);
        CalcBusiness_CalcT1164_CalcT1274_OtherInformation(T1CAISSpouse, T1SpouseT1164.T1CAISPurchaseInputsValuation[ACopyNo], T1SpouseT1164.T1CAISPurchaseDeferredIncomeReceivables[ACopyNo], T1SpouseT1164.T1CAISAccountsPayable[ACopyNo]);
      }
    }

    /// <summary>
    /// Counts the T1164 copies whose owners row 0 share is above zero, then writes that count into
    /// R[1] of every T1CAIS copy. For example, shares of 100, 0 and 50 write 2 into each copy.
    /// </summary>
    public static void CalcBusiness_SetTotalOperationCount(T12012Client T1Client)
    {
      int LCopy;
      int LOperationCount = 0;
  
      for (LCopy = 0; LCopy < T1Client.T1164.CopyCount; LCopy++)
      {
        if (((TSingleGroup)T1Client.T1164Owners[LCopy][0]).R[0] > 0.0m)
        {
          LOperationCount++;
        }
      }
      for (LCopy = 0; LCopy < T1Client.T1CAIS.CopyCount; LCopy++)
      {
        T1Client.T1CAIS[LCopy].R[1] = LOperationCount;
      }
    }

    /// <summary>
    /// Numbers the copies with a positive owners row 0 share from 1 upward, in copy order, into
    /// T1CAIS R[0]. For example, shares of 100, 0 and 50 give copy 0 the number 1 and copy 2 the
    /// number 2, while copy 1 keeps its existing value.
    /// </summary>
    public static void CalcBusiness_SetOperationNumber(T12012Client T1Client)
    {
      int LCopy;
      int LCount = 1;
      for (LCopy = 0; LCopy < T1Client.T1164.CopyCount; LCopy++)
      {
        if (((TSingleGroup)T1Client.T1164Owners[LCopy][0]).R[0] > 0.0m)
        {
          T1Client.T1CAIS[LCopy].R[0] = LCount;
          LCount++;
        }
      }
    }

    #endregion
#endregion
  }
}
