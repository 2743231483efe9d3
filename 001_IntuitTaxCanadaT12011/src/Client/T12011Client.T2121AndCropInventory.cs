/*
 * Recalculates one copy of the T2121 groups for a client and an optional spouse. It first picks
 * which person leads, and finds any linked earlier copy whose CCA tables are used. It then sets
 * the period dates and builds income and expense totals in field order, where each total reads
 * fields written just before it. After that it splits the net amount across the owner rows and
 * hands each side to its personal calculation. A second routine copies current-year figures into
 * row 0 of the comparative table and re-derives totals for rows 1 to 4. A third adds a blank line
 * to the crop inventory table while it has fewer than 50 rows.
 */
using System;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.Engine.Util;
using ProFileTL.Client;
using ProFileTL.Field;


#nullable disable
namespace Intuit.Tax.Canada.T12011.Client;

public partial class T12011Client : T1Client, IGPClient, IGPClient2, IGPClient4, IGPClientTaxConstants, IGPClientTP1XMLBuilder, IClientT1013Batch
{
    #region TPs

    /// <summary>
    /// ACopyNo picks the same copy from every per-copy table on both sides. Recurse is only passed
    /// on to CalcBusiness_CalcCCA. After the role swap, most reads go through _T1Client and
    /// _T1Spouse. The preparer-address call and the choice of CalcCCA argument list still use the
    /// original T1Client and T1Spouse.
    /// </summary>
    public static void CalcBusiness_CalcT2121(T12011Client T1Client, T12011Client T1Spouse, int ACopyNo, bool Recurse)
    {
        T12011Client _T1Client;
        T12011Client _T1Spouse;
        TSingleGroup T2121;
        TSingleGroup Found;
        TSingleGroup T2121_Spouse;
        TSingleGroup T2121_Client;
        TSingleGroup T2121_Client_Spouse;
        TExpandingGroup T2121_Owners;
        TExpandingGroup T2121_OwnersSpouse;
        TExpandingGroup T2121CCAClass;
        TExpandingGroup T2121CCAAsset;
        TExpandingGroup T2121CCAClassSpo;
        TExpandingGroup T2121CCAAssetSpo;
        TSingleGroup T5013_Client;
        // Total and TotalYears are filled by CalcCCA, and CECTotal by CalcCEC, all by ref; they
        // feed fields 8 and 9. FarmingIncome and PartnerIncome are filled only by GetT5013Values.
        decimal Total = 0;
        decimal TotalYears = 0;
        decimal CECTotal = 0;
        decimal FarmingIncome = 0;
        decimal PartnerIncome = 0;
        // The spouse becomes the primary side when bit 64 of its combination-change mask is set,
        // or when its copy links to a T5013 row. For example, a mask of 65 gives 65 & 64 = 64, so
        // the roles swap.
        if (T1Spouse != null)
            if (((int)T1Spouse.T2121.CombinationChanges(ACopyNo) & 64) != 0 || T1Spouse.T2121[ACopyNo].FindLinkSingle(T1Spouse.T5013Table) != null)
            {
                _T1Client = T1Spouse;
                _T1Spouse = T1Client;
            }
            else
            {
                _T1Client = T1Client;
                _T1Spouse = T1Spouse;
            }
        else
        {
            _T1Client = T1Client;
            _T1Spouse = T1Spouse;
        }
        T2121 = _T1Client.T2121[ACopyNo];
        T2121_Client = _T1Client.T2121Client[ACopyNo];
        T2121_Owners = _T1Client.T2121Owners[ACopyNo];
        // A linked T2121 copy is looked up only when byte 1 equals 3. Found.CopyNo then selects
        // the CCA class and asset tables of that copy. In every other case Found stays null, which
        // later sends the date logic down its default branch.
        if (T2121.B[1] == 3)
        {
            Found = T2121.FindLinkSingle(_T1Client.T2121);
            if (Found != null)
            {
                T2121CCAClass = _T1Client.T2121CCAClass[Found.CopyNo];
                T2121CCAAsset = _T1Client.T2121CCAAsset[Found.CopyNo];
            }
            else
            {
                T2121CCAClass = null;
                T2121CCAAsset = null;
            }
        }
        else
        {
            Found = null;
            T2121CCAClass = null;
            T2121CCAAsset = null;
        }
        if (_T1Spouse != null)
        {
            T2121_Spouse = _T1Spouse.T2121[ACopyNo];
            T2121_Client_Spouse = _T1Spouse.T2121Client[ACopyNo];
            T2121_OwnersSpouse = _T1Spouse.T2121Owners[ACopyNo];
            // This tests the primary side's byte 1, not the spouse's. Spouse CCA tables come from
            // the copy linked on the spouse side, and any failed lookup leaves both of them null.
            if (T2121.B[1] == 3)
            {
                if (T2121_Spouse.FindLinkSingle(_T1Spouse.T2121) != null)
                {
                    var SpouseFound = T2121_Spouse.FindLinkSingle(_T1Spouse.T2121);
                    if (SpouseFound != null)
                    {
                        T2121CCAClassSpo = _T1Spouse.T2121CCAClass[SpouseFound.CopyNo];
                        T2121CCAAssetSpo = _T1Spouse.T2121CCAAsset[SpouseFound.CopyNo];
                    }
                    else
                    {
                        T2121CCAClassSpo = null;
                        T2121CCAAssetSpo = null;
                    }
                }
                else
                {
                    T2121CCAClassSpo = null;
                    T2121CCAAssetSpo = null;
                }
            }
            else
            {
                T2121CCAClassSpo = null;
                T2121CCAAssetSpo = null;
            }
        }
        else
        {
            // With no spouse, every spouse-side group is null, so later code reaches them only
            // through null checks or ?. calls.
            T2121_Spouse = null;
            T2121_Client_Spouse = null;
            T2121_OwnersSpouse = null;
            T2121CCAClassSpo = null;
            T2121CCAAssetSpo = null;
        }

        // When byte 3 is 0, each of the three expanding tables gets a blank line. With a spouse,
        // the table is shared after the blank line is added, so the spouse's matching table takes
        // it too.
        if (T2121.PeekB(3) == 0)
        {
            _T1Client.T2121SharesmanTable[ACopyNo].AddBlankLine(new int[1], new int[1], new int[0]);
            if (_T1Spouse != null)
                StructUtil.Share2ExpandingGroupsAndFlags(_T1Client.T2121SharesmanTable[ACopyNo], _T1Spouse.T2121SharesmanTable[ACopyNo]);
            _T1Client.T2121OtherIncomeTable[ACopyNo].AddBlankLine(new int[1], new int[1], new int[0]);
            if (_T1Spouse != null)
                StructUtil.Share2ExpandingGroupsAndFlags(_T1Client.T2121OtherIncomeTable[ACopyNo], _T1Spouse.T2121OtherIncomeTable[ACopyNo]);
            _T1Client.T2121OtherExpenses[ACopyNo].AddBlankLine(new int[1], new int[1], new int[0]);
            if (_T1Spouse != null)
                StructUtil.Share2ExpandingGroupsAndFlags(_T1Client.T2121OtherExpenses[ACopyNo], _T1Spouse.T2121OtherExpenses[ACopyNo]);
        }

        // These are the T5013 field indexes used for the primary person's own slip. They swap to
        // 71/72 when the slip is found on the spouse side. The spouse's personal calculation later
        // receives them in reversed order.
        var EquipmentSalesReportingYearFieldIndex = 72;
        var EquipmentSalesReportingYear1FieldIndex = 71;
        // When byte 3 is 1, the linked T5013 slip is searched for on the primary side first and
        // then on the spouse side. If neither side has one, byte 3 is passed to Spouse2Bytes with
        // 2.
        if (T2121.PeekB(3) == 1)
        {
            T5013_Client = T2121.FindLinkSingle(_T1Client.T5013Table);
            if (T5013_Client == null && _T1Spouse != null)
            {
                T5013_Client = T2121_Spouse.FindLinkSingle(_T1Spouse.T5013Table);
                EquipmentSalesReportingYearFieldIndex = 71;
                EquipmentSalesReportingYear1FieldIndex = 72;
            }
            if (T5013_Client == null)
                StructUtil.Spouse2Bytes(T2121, T2121_Spouse, 3, 2);
        }
        else
            T5013_Client = null;
        CalcBusiness_CalcPreparerAddress(T1Client, T2121, T2121_Spouse, 7);
        // Each side's T2121Client strings 1 and 2 are copied from that same person's T1Calc S[0]
        // and T1 S[10], never from the other person.
        T2121_Client.S[1] = _T1Client.T1Calc.S[0];
        if (T2121_Client_Spouse != null)
            T2121_Client_Spouse.S[1] = _T1Spouse.T1Calc.S[0];
        T2121_Client.S[2] = _T1Client.T1.S[10];
        if (T2121_Client_Spouse != null)
            T2121_Client_Spouse.S[2] = _T1Spouse.T1.S[10];
        // With no linked prior copy, flag bits 0–1 on field 1 are cleared and a zero start date
        // defaults to StartOfTaxYear. The end date is then the earlier of EndOfTaxYear and the
        // year-end of the start date. A non-zero start date is kept and shared with the spouse
        // instead.
        if (Found == null)
        {
            T2121.AndOrRF(1, unchecked((FieldFlags)~3), 0);
            T2121_Spouse?.AndOrRF(1, unchecked((FieldFlags)~3), 0);
            if (T2121.PeekR(1) == 0m)
            {
                if (T2121_Spouse != null)
                    StructUtil.Assign2Values(T2121, 1, T2121_Spouse, 1, TaxConstants.StartOfTaxYear);
                else
                    T2121[1] = (decimal)TaxConstants.StartOfTaxYear;
            }
            else
                T1TaxUtil.SpouseShare2Values(T2121, 1, T2121_Spouse, 1);
            // Convert.ToInt32 rounds the stored start value before DateUtil.YearEnd works out the
            // year-end from it.
            StructUtil.Spouse2Values(T2121, T2121_Spouse, 2, MathUtil.CFindMin((decimal)TaxConstants.EndOfTaxYear, (decimal)DateUtil.YearEnd(Convert.ToInt32(T2121[1]))));
        }
        else
        {
            // With a linked copy, flag 2 is set on field 1. The start becomes the day after the
            // linked copy's end (Found[2] + 1), capped at EndOfTaxYear, and the end is always
            // EndOfTaxYear.
            T2121.AndOrRF(1, unchecked((FieldFlags)~0), (FieldFlags)2);
            T2121_Spouse?.AndOrRF(1, unchecked((FieldFlags)~0), (FieldFlags)2);
            StructUtil.Spouse2Values(T2121, T2121_Spouse, 1, MathUtil.CFindMin(Found[2] + 1m, (decimal)TaxConstants.EndOfTaxYear));
            StructUtil.Spouse2Values(T2121, T2121_Spouse, 2, (decimal)TaxConstants.EndOfTaxYear);
        }


        // Byte 3 equal to 0 runs the full calculation. Otherwise field 17 is taken from field 13
        // of the linked T5013 row, or set to 0 when there is no row.
        if (T2121.B[3] == 0)
        {
            // Field 10 adds field 24 of the T4 rows linked from each side's copy.
            if (T2121_Spouse != null)
                StructUtil.Spouse2Values(T2121, T2121_Spouse, 10,
                    T2121.SumLinks(_T1Client.T4Table, [24])
                    + T2121_Spouse.SumLinks(_T1Spouse.T4Table, [24]));
            else
                StructUtil.Spouse2Values(T2121, T2121_Spouse, 10, T2121.SumLinks(_T1Client.T4Table, [24]));
            // This is the fraction of a year the period covers, clamped to the range 0 to 1. For
            // example, a 182-day span gives 182/365 ≈ 0.4986. A 366-day span clamps to 1, and an
            // end date before the start clamps to 0.
            var DaysOfYear = Convert.ToDouble(MathUtil.EFindMinMax(Convert.ToDouble((T2121[2] - T2121[1] + 1m) / 365m), 0d, 1d));
            decimal TotalFarmProfit = 0;
            decimal TotalOtherProfit = 0;

            // With a spouse, the auto links are processed twice, once with each person's auto
            // tables. Both passes add into the same TotalFarmProfit and TotalOtherProfit.
            if (_T1Spouse == null)
                CalcBusiness_LinkBusinessAutoCCA(T2121, null, _T1Client.T2121CCATable[ACopyNo], _T1Client.AutoBusiness, _T1Client.AutoAllocationBusiness, _T1Client.AutoBusinessCCA, null, null, ref TotalFarmProfit, ref TotalOtherProfit);
            else
            {
                CalcBusiness_LinkBusinessAutoCCA(T2121, T2121_Spouse, _T1Client.T2121CCATable[ACopyNo], _T1Client.AutoBusiness, _T1Client.AutoAllocationBusiness, _T1Client.AutoBusinessCCA, T2121_Spouse, _T1Spouse.T2121CCATable[ACopyNo], ref TotalFarmProfit, ref TotalOtherProfit);
                CalcBusiness_LinkBusinessAutoCCA(T2121, T2121_Spouse, _T1Client.T2121CCATable[ACopyNo], _T1Spouse.AutoBusiness, _T1Spouse.AutoAllocationBusiness, _T1Spouse.AutoBusinessCCA, T2121_Spouse, _T1Spouse.T2121CCATable[ACopyNo], ref TotalFarmProfit, ref TotalOtherProfit);
            }

            // Without a spouse, every spouse-side argument is null. The R[0] values of owner rows
            // 0 and 1 are passed along; field 43 is later multiplied by such R[0] values divided
            // by 100.
            if (T1Spouse == null)
                CalcBusiness_CalcCCA(T1Client, T1Spouse, _T1Client, T2121, 18,
                _T1Client.T2121CCAAsset[ACopyNo], _T1Client.T2121AssetList[ACopyNo], _T1Client.T2121CCAClass[ACopyNo], T2121CCAClass, T2121CCAAsset,
                _T1Client.T2038STable, _T1Client.T2121CCASummary[ACopyNo], _T1Client.T2121CCATable[ACopyNo], _T1Client.T2121EquipmentAdditions[ACopyNo], _T1Client.T2121EquipmentDispositions[ACopyNo], _T1Client.T2121BuildingAdditions[ACopyNo],
                _T1Client.T2121BuildingDispositions[ACopyNo], _T1Client.T2121CCABefore[ACopyNo], null, null, null, null, null, null, null, null, null, null, null, null, null, null,
                T2121CCAClass, T2121CCAAsset, DaysOfYear, T2121[1], T2121[2], ((TSingleGroup)T2121_Owners[0]).R[0], ((TSingleGroup)T2121_Owners[1]).R[0], ref Total, ref TotalYears, T2121.S[3], Recurse);
            else
                CalcBusiness_CalcCCA(T1Client, T1Spouse, _T1Client, T2121, 18,
                _T1Client.T2121CCAAsset[ACopyNo], _T1Client.T2121AssetList[ACopyNo], _T1Client.T2121CCAClass[ACopyNo], T2121CCAClass, T2121CCAAsset,
                _T1Client.T2038STable, _T1Client.T2121CCASummary[ACopyNo], _T1Client.T2121CCATable[ACopyNo], _T1Client.T2121EquipmentAdditions[ACopyNo], _T1Client.T2121EquipmentDispositions[ACopyNo], _T1Client.T2121BuildingAdditions[ACopyNo],
                _T1Client.T2121BuildingDispositions[ACopyNo], _T1Client.T2121CCABefore[ACopyNo], _T1Spouse, T2121_Spouse, _T1Spouse.T2121CCAAsset[ACopyNo], _T1Spouse.T2121AssetList[ACopyNo], _T1Spouse.T2121CCAClass[ACopyNo],
                T2121CCAClassSpo, T2121CCAAssetSpo, _T1Spouse.T2038STable, _T1Spouse.T2121CCASummary[ACopyNo], _T1Spouse.T2121CCATable[ACopyNo], _T1Spouse.T2121EquipmentAdditions[ACopyNo], _T1Spouse.T2121EquipmentDispositions[ACopyNo],
                _T1Spouse.T2121BuildingAdditions[ACopyNo], _T1Spouse.T2121BuildingDispositions[ACopyNo], _T1Spouse.T2121CCABefore[ACopyNo],
                T2121CCAClass, DaysOfYear, T2121[1], T2121[2], ((TSingleGroup)T2121_Owners[0]).R[0], ((TSingleGroup)T2121_Owners[1]).R[0], ref Total, ref TotalYears, T2121.S[3], Recurse);
            // The CEC result goes to field 41, while its running total CECTotal is added into
            // field 8. The helper is told whether byte 0 equals 1.
            decimal CECAmount;
            if (T1Spouse == null)
                CECAmount = CalcBusiness_CalcCEC(_T1Client.T2121CEC[ACopyNo], _T1Client.T2121CECClient[ACopyNo], (TSingleGroup)null, (TSingleGroup)null, T2121[2], ((TSingleGroup)T2121_Owners[0]).R[0], 0m, ref CECTotal, T2121.B[0] == 1, DaysOfYear, true);
            else
                CECAmount = CalcBusiness_CalcCEC(_T1Client.T2121CEC[ACopyNo], _T1Client.T2121CECClient[ACopyNo], _T1Spouse.T2121CEC[ACopyNo], _T1Spouse.T2121CECClient[ACopyNo], T2121[2], ((TSingleGroup)T2121_Owners[0]).R[0], ((TSingleGroup)T2121_OwnersSpouse[0]).R[0], ref CECTotal, T2121.B[0] == 1, DaysOfYear, true);
            // The order matters here: field 17 reads field 8 and field 16, which are written just
            // above. For example, field 8 = 1000, fields 10–16 summing to 500 and sharesman column
            // 0 summing to 200 give 1700.
            StructUtil.Spouse2Values(T2121, T2121_Spouse, 8, Total + CECTotal + TotalOtherProfit);
            StructUtil.Spouse2Values(T2121, T2121_Spouse, 9, TotalYears + TotalFarmProfit);
            StructUtil.Spouse2Values(T2121, T2121_Spouse, 41, CECAmount);
            // Field 111 totals column 0 of the other-income table, and field 16 then copies it.
            StructUtil.Spouse2Values(T2121, T2121_Spouse, 111, _T1Client.T2121OtherIncomeTable[ACopyNo].SumSlips(0));
            StructUtil.Spouse2Values(T2121, T2121_Spouse, 16, T2121[111]);
            StructUtil.Spouse2Values(T2121, T2121_Spouse, 17,
                T2121[8]
                + T2121.Sum(10, 16)
                + _T1Client.T2121SharesmanTable[ACopyNo].SumSlips(0));
        }
        else if (T5013_Client != null)
            StructUtil.Spouse2Values(T2121, T2121_Spouse, 17, T5013_Client[13]);
        else
            StructUtil.Spouse2Values(T2121, T2121_Spouse, 17, 0m);

        if (T2121.B[3] == 0)
        {
            decimal TotalAutoUsage;
            // Auto usage is weighted by owner row 0 R[0] of each side, and the two results are
            // added together.
            if (_T1Spouse != null)
                TotalAutoUsage = CalcBusiness_SumAutoLinks(T2121, ((TSingleGroup)T2121_Owners[0]).R[0], _T1Client.AutoBusiness, _T1Client.AutoAllocationBusiness) + CalcBusiness_SumAutoLinks(T2121_Spouse, ((TSingleGroup)T2121_OwnersSpouse[0]).R[0],
                _T1Spouse.AutoBusiness, _T1Spouse.AutoAllocationBusiness);
            else
                TotalAutoUsage = CalcBusiness_SumAutoLinks(T2121, ((TSingleGroup)T2121_Owners[0]).R[0], _T1Client.AutoBusiness, _T1Client.AutoAllocationBusiness);
            // This is a chain of totals, each using earlier results, so the steps must stay in
            // this order. Field 103 adds 28 and 102, and field 107 adds 104–106. Field 30 is 107
            // minus 108–109, kept at zero or above; for example, 500 − 700 gives 0.
            StructUtil.Spouse2Values(T2121, T2121_Spouse, 28, TotalAutoUsage);
            StructUtil.Spouse2Values(T2121, T2121_Spouse, 103, T2121.NCSum([28, 102]));
            StructUtil.Spouse2Values(T2121, T2121_Spouse, 107, T2121.Sum(104, 106));
            StructUtil.Spouse2Values(T2121, T2121_Spouse, 30, MathUtil.CFindPos(T2121[107] - T2121.Sum(108, 109)));
            StructUtil.Spouse2Values(T2121, T2121_Spouse, 36, T2121.Sum(33, 35));
            StructUtil.Spouse2Values(T2121, T2121_Spouse, 38, T2121[36] - T2121[37]);
            // Field 4 adds 9, 110 and column 0 of the other-expenses table. Field 39 gathers
            // 20–27, 29–32, 38, 4 and 103, and field 42 adds 18, 39, 41 and 92. Field 43 is then
            // 17 minus 42.
            StructUtil.Spouse2Values(T2121, T2121_Spouse, 4, T2121.NCSum([9, 110]) + _T1Client.T2121OtherExpenses[ACopyNo].SumSlips(0));
            StructUtil.Spouse2Values(T2121, T2121_Spouse, 39, T2121.Sum(20, 27) + T2121.Sum(29, 32) + T2121.NCSum([38, 4, 103]));
            StructUtil.Spouse2Values(T2121, T2121_Spouse, 42, T2121.NCSum([18, 39, 41, 92]));
            StructUtil.Spouse2Values(T2121, T2121_Spouse, 43, T2121[17] - T2121[42]);
        }
        else
            StructUtil.Spouse2Values(T2121, T2121_Spouse, 43, 0m);

        if (T2121.B[3] == 0)
        {
            // Owner rows from index 2 upward get field 43 × R[0] / 100, dollar-rounded, in column
            // 1. For example, 10000 × 40 / 100 gives 4000. Row 1 is set directly and has flag bits
            // 0–1 on field 0 cleared. Row 0 is not assigned here, and with two rows or fewer the
            // loop does not run.
            for (var Ctr = T2121_Owners.GroupCount - 1; Ctr >= 2; Ctr += -1)
                StructUtil.Spouse2Values((TSingleGroup)T2121_Owners[Ctr], T2121_OwnersSpouse, Ctr, 1, MathUtil.CDollar(T2121[43] * ((TSingleGroup)T2121_Owners[Ctr]).R[0] / 100m));
            ((TSingleGroup)T2121_Owners[1]).R[1] = MathUtil.CDollar(T2121[43] * ((TSingleGroup)T2121_Owners[1]).R[0] / 100m);
            ((TSingleGroup)T2121_Owners[1]).AndOrRF(0, unchecked((FieldFlags)~3), 0);
        }
        else
        {
            // Without the full calculation, owner shares from row 2 upward are zeroed. Row 1 takes
            // PartnerIncome, read from the slip with the field indexes chosen earlier.
            for (var Ctr = T2121_Owners.GroupCount - 1; Ctr >= 2; Ctr += -1)
                StructUtil.Spouse2Values((TSingleGroup)T2121_Owners[Ctr], T2121_OwnersSpouse, Ctr, 1, 0m);
            if (T5013_Client != null)
            {
                GetT5013Values(T5013_Client[0], T5013_Client.R[EquipmentSalesReportingYearFieldIndex], T5013_Client.R[EquipmentSalesReportingYear1FieldIndex], ref FarmingIncome, ref PartnerIncome);
                ((TSingleGroup)T2121_Owners[1]).R[1] = PartnerIncome;
            }
        }

        // Home expenses are shared between the two sides before each side gets its blank line.
        if (_T1Spouse != null)
            CalcBusiness_ShareBUOH(T2121_Client, T2121_Client_Spouse, _T1Client.T2121OtherHomeExpenses[ACopyNo], _T1Spouse.T2121OtherHomeExpenses[ACopyNo]);
        _T1Client.T2121OtherHomeExpenses[ACopyNo].AddBlankLine(new int[1], new int[1], new int[0]);
        _T1Spouse?.T2121OtherHomeExpenses[ACopyNo].AddBlankLine(new int[1], new int[1], new int[0]);
        // Reassessment is flagged when bit 0 of owner row 0 field 0's flags is set on either side.
        var PersReassess = ((int)((TSingleGroup)T2121_Owners[0]).RF[0] & 1) != 0 || T2121_OwnersSpouse != null && ((int)((TSingleGroup)T2121_OwnersSpouse[0]).RF[0] & 1) != 0;
        // The primary side is computed first. The spouse's owner row 1 then copies the primary
        // owner row 0 column 1, and the spouse's calculation receives the T5013 field indexes in
        // reversed order.
        CalcBusiness_CalcT2121_PersonalT2121(_T1Client, T2121, T2121_Client, T2121_Owners, PersReassess, T5013_Client, EquipmentSalesReportingYearFieldIndex, EquipmentSalesReportingYear1FieldIndex, ACopyNo);
        T1TaxUtil.AssetListPrintCondition(_T1Client.T2121AssetListPrint[ACopyNo], _T1Client.T2121AssetList[ACopyNo]);
        if (_T1Spouse != null)
        {
            ((TSingleGroup)T2121_OwnersSpouse[1]).R[1] = ((TSingleGroup)T2121_Owners[0]).R[1];
            CalcBusiness_CalcT2121_PersonalT2121(_T1Spouse, T2121_Spouse, T2121_Client_Spouse, T2121_OwnersSpouse, PersReassess, T5013_Client, EquipmentSalesReportingYear1FieldIndex, EquipmentSalesReportingYearFieldIndex, ACopyNo);
            T1TaxUtil.AssetListPrintCondition(_T1Spouse.T2121AssetListPrint[ACopyNo], _T1Spouse.T2121AssetList[ACopyNo]);
        }
    }

    /// <summary>
    /// Copy J of the comparative table is paired with copy J of the T2121, Owners, SharesmanTable,
    /// T2121Client and T2121Comparative tables.
    /// </summary>
    public static void CalcBusiness_CalcT2121Comparative(T12011Client T1Client)
    {
        int I;

        for (var J = 0; J < T1Client.T2121Comparative5Year.CopyCount; J++)
        {
            var T2121Comparative5Year = T1Client.T2121Comparative5Year[J];
            var T2121_Owners = T1Client.T2121Owners[J];
            var T2121 = T1Client.T2121[J];
            var T2121SharesmanTable = T1Client.T2121SharesmanTable[J];
            var T2121C = T1Client.T2121Client[J];
            var T2121Comparative = T1Client.T2121Comparative[J];

            // The titles depend on license byte 0: 0 gives the 3-year titles, and any other value
            // gives the 5-year titles, each in English and French.
            if (T1Client.T1License.B[0] == 0)
            {
                T2121Comparative.S[0] = "T2121 - 3 Year Comparative";
                T2121Comparative.S[1] = "T2121 - Comparatif 3 années";
            }
            else
            {
                T2121Comparative.S[0] = "T2121 - 5 Year Comparative";
                T2121Comparative.S[1] = "T2121 - Comparatif 5 années";
            }

            // CheckGroup is called before any row is cast and written, both here and for rows 1–4.
            T2121Comparative5Year.CheckGroup(0);
            var CurrentYear = (TSingleGroup)T2121Comparative5Year[0];

            // Row 0 columns 0–5 come from T2121 fields 10–15, and columns 6 and 7 from fields 8
            // and 16. Every copied value is passed through CRound.
            var InputFieldIndex = 10;
            for (var i = 0; i <= 5; i++)
            {
                CurrentYear.R[i] = MathUtil.CRound(T2121[InputFieldIndex]);
                InputFieldIndex += 1;
            }
            CurrentYear.R[6] = MathUtil.CRound(T2121[8]);
            CurrentYear.R[7] = MathUtil.CRound(T2121[16]);
            // The sharesman column 0 total is added up in double and converted back to decimal
            // before rounding.
            double Total = 0;
            for (var i = 0; i < T2121SharesmanTable.GroupCount; i++)
                Total += Convert.ToDouble(((TSingleGroup)T2121SharesmanTable[i]).R[0]);
            CurrentYear.R[8] = MathUtil.CRound((decimal)Total);
            CurrentYear.R[9] = MathUtil.CRound(T2121[17]);
            // Columns 10–17 come from fields 20–27, and the columns after that come from single
            // fields. Column 25 is the one exception, combining fields 18 and 92.
            InputFieldIndex = 20;
            for (var i = 10; i <= 17; i++)
            {
                CurrentYear.R[i] = MathUtil.CRound(T2121[InputFieldIndex]);
                InputFieldIndex += 1;
            }
            CurrentYear.R[18] = MathUtil.CRound(T2121[103]);
            CurrentYear.R[19] = MathUtil.CRound(T2121[29]);
            CurrentYear.R[20] = MathUtil.CRound(T2121[30]);
            CurrentYear.R[21] = MathUtil.CRound(T2121[31]);
            CurrentYear.R[22] = MathUtil.CRound(T2121[32]);
            CurrentYear.R[23] = MathUtil.CRound(T2121[38]);
            CurrentYear.R[24] = MathUtil.CRound(T2121[4]);
            CurrentYear.R[25] = MathUtil.CRound(T2121[18] + T2121[92]);
            CurrentYear.R[26] = MathUtil.CRound(T2121[41]);
            CurrentYear.R[27] = MathUtil.CRound(T2121[42]);
            CurrentYear.R[28] = MathUtil.CRound(T2121[43]);
            // Columns 29 and 30 are the primary owner row 0 R[0] and R[1]. Columns 31–33 and 37
            // come from T2121Client.
            CurrentYear.R[29] = MathUtil.CRound(((TSingleGroup)T2121_Owners[0]).R[0]);
            CurrentYear.R[30] = MathUtil.CRound(((TSingleGroup)T2121_Owners[0]).R[1]);
            CurrentYear.R[31] = MathUtil.CRound(T2121C[12]);
            CurrentYear.R[32] = MathUtil.CRound(T2121C[14]);
            CurrentYear.R[33] = MathUtil.CRound(T2121C[15]);
            CurrentYear.R[34] = MathUtil.CRound(T2121[80]);
            CurrentYear.R[35] = MathUtil.CRound(T2121[81]);
            CurrentYear.R[36] = MathUtil.CRound(T2121[82]);
            CurrentYear.R[37] = MathUtil.CRound(T2121C[92]);

            // Rows 1–4 re-derive their totals from stored columns. For example, R9 = 50000 and R27
            // = 30000 give R28 = 20000. With R29 = 50 that gives R30 = 10000, and with R31 = 1000,
            // R32 = 500 and R37 = 0, R33 = 8500.
            for (I = 1; I <= 4; I++)
            {
                T2121Comparative5Year.CheckGroup(I);
                var ComparativeYear = (TSingleGroup)T2121Comparative5Year[I];
                ComparativeYear.R[9] = ComparativeYear.Sum(0, 8);
                ComparativeYear.R[27] = ComparativeYear.Sum(10, 26);
                ComparativeYear.R[28] = ComparativeYear.R[9] - ComparativeYear.R[27];
                ComparativeYear.R[30] = MathUtil.CDollar(MathUtil.CSafeDivide(ComparativeYear.R[28] * ComparativeYear.R[29], 100m));
                ComparativeYear.R[33] = ComparativeYear.R[30] - ComparativeYear.R[31] - ComparativeYear.R[32] + ComparativeYear.R[37];
            }

            // Only rows 1–4 are checked. Row 0's byte 0 becomes 1 as soon as any of them has a
            // non-zero R9 or R27.
            var HasNonZero = false;
            for (I = 1; I <= 4; ++I)
                if (((TSingleGroup)T2121Comparative5Year[I]).R[9] != 0m || ((TSingleGroup)T2121Comparative5Year[I]).R[27] != 0m)
                {
                    HasNonZero = true;
                    break;
                }
            if (HasNonZero)
                CurrentYear.B[0] = 1;
            else
                CurrentYear.B[0] = 0;
        }
    }

    /// <summary>
    /// Each call adds at most one blank line, and only while the table holds fewer than 50 groups.
    /// At 50 or more, nothing changes.
    /// </summary>
    public static void CalcBusiness_CalcT1164_CalcT1274_CropInventory(TExpandingGroup aT1CAISCropInventory)
    {
        if (aT1CAISCropInventory.GroupCount < 50)
            aT1CAISCropInventory.AddBlankLine(
                [0, 2, 4, 9, 12],
                [1, 2], []);
    }
    #endregion
}
