using System;
using ProFileTL.Client;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.ProfileSupport.Util;


namespace Intuit.Tax.Canada.T12012.Client
{
    public partial class T12012Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder, IOnlineChanges
    {
        public static void CalcTP1Business_CalcCEC(TSingleGroup ChangedCEC, TSingleGroup ChangedCECClient, TSingleGroup UnChangedCEC, TSingleGroup UnChangedCECClient, TSingleGroup ChangedT2125CEC, TSingleGroup ChangedT2125CECClient, TSingleGroup UnChangedT2125CEC, TSingleGroup UnChangedT2125CECClient, decimal ChangedOwnership, decimal UnChangedOwnership, decimal YearEnd, bool LastYear, double ProRate, ref decimal CECRecapture, bool FarmingOrFishing)
        {
            // The ref total is set to zero on every call, before either personal call receives it.
            CECRecapture = 0m;
            StructUtil.Spouse2Values(ChangedCEC, UnChangedCEC, 1, ChangedT2125CEC[1]);
            StructUtil.Spouse2Values(ChangedCEC, UnChangedCEC, 2, ChangedT2125CEC[2]);
            StructUtil.Spouse2Values(ChangedCEC, UnChangedCEC, 4, ChangedT2125CEC[4]);
            StructUtil.Spouse2Values(ChangedCEC, UnChangedCEC, 3, MathUtil.CDollar(ChangedCEC[2] * 0.75m));
            StructUtil.Spouse2Values(ChangedCEC, UnChangedCEC, 5, MathUtil.CDollar(ChangedCEC[4] * 0.75m));
            StructUtil.Spouse2Values(ChangedCEC, UnChangedCEC, 6, ChangedCEC.NCSum(1, 3) - ChangedCEC[5]);
            if (ChangedCEC[6] < 0m)
            {
                StructUtil.Spouse2Values(ChangedCEC, UnChangedCEC, 7, 0m);
            }
            else if (!LastYear)
            {
                // ProRate is a double and is converted to decimal before it scales the 7% charge.
                StructUtil.Spouse2Values(ChangedCEC, UnChangedCEC, 7, MathUtil.CDollar(ChangedCEC[6] * 0.07m * Convert.ToDecimal(ProRate)));
            }
            else
            {
                StructUtil.Spouse2Values(ChangedCEC, UnChangedCEC, 7, MathUtil.CDollar(ChangedCEC[6]));
            }
            StructUtil.Spouse2Values(ChangedCEC, UnChangedCEC, 8, MathUtil.CFindPos(ChangedCEC[6] - ChangedCEC[7]));
            CalcTP1Business_CalcCEC_PersonalCEC(ChangedCECClient, ChangedCEC, ChangedT2125CECClient, ChangedT2125CEC, ChangedOwnership, YearEnd, ref CECRecapture, FarmingOrFishing);
            // Only the second personal call is skipped when UnChangedCEC is null; the
            // Spouse2Values calls above still receive it.
            if (UnChangedCEC != null)
            {
                CalcTP1Business_CalcCEC_PersonalCEC(UnChangedCECClient, UnChangedCEC, UnChangedT2125CECClient, UnChangedT2125CEC, UnChangedOwnership, YearEnd, ref CECRecapture, FarmingOrFishing);
            }
        }

        /// <summary>
        /// This overload passes false for FarmingOrFishing.
        /// </summary>
        public static void CalcTP1Business_CalcCEC(TSingleGroup ChangedCEC, TSingleGroup ChangedCECClient, TSingleGroup UnChangedCEC, TSingleGroup UnChangedCECClient, TSingleGroup ChangedT2125CEC, TSingleGroup ChangedT2125CECClient, TSingleGroup UnChangedT2125CEC, TSingleGroup UnChangedT2125CECClient, decimal ChangedOwnership, decimal UnChangedOwnership, decimal YearEnd, bool LastYear, double ProRate, ref decimal CECRecapture)
        {
            CalcTP1Business_CalcCEC(ChangedCEC, ChangedCECClient, UnChangedCEC, UnChangedCECClient, ChangedT2125CEC, ChangedT2125CECClient, UnChangedT2125CEC, UnChangedT2125CECClient, ChangedOwnership, UnChangedOwnership, YearEnd, LastYear, ProRate, ref CECRecapture, false);
        }

        /// <summary>
        /// B[0] mirrors FiscalPeriodType when it is 1 or 2 and is 0 otherwise, and B[1] is 1
        /// exactly when B[0] is nonzero.
        /// </summary>
        public static void CalcTP1Business_CalcTP_801(T12012Client Changed, string Name, TSingleGroup Business, TSingleGroup fedClient, TSingleGroup a801, int FiscalPeriodType, decimal FiscalStart, decimal FiscalYearEnd, decimal NetIncome, bool FinalYear)
        {
            a801.S[1] = Name;
            a801.S[0] = Changed.T1Info.S[1];
            switch (FiscalPeriodType)
            {
                case 1:
                    a801.B[0] = 1;
                    break;
                case 2:
                    a801.B[0] = 2;
                    break;
                default:
                    a801.B[0] = 0;
                    break;
            }
            if (a801.B[0] != 0)
            {
                a801.B[1] = 1;
            }
            else
            {
                a801.B[1] = 0;
            }
            // The first part is filled only for period type 1 or 2 with a fiscal end on or before
            // EndOfTaxYear; otherwise its inputs are cleared.
            if (FiscalPeriodType < 3 && FiscalPeriodType > 0 && FiscalYearEnd <= TaxConstants.EndOfTaxYear)
            {
                a801[0] = NetIncome;
                if (Changed.Bankrupt.B[1] == 0 && !FinalYear && a801.B[0] != 2)
                {
                    a801[1] = a801[0];
                    if (FiscalYearEnd != 0m && FiscalYearEnd <= TaxConstants.EndOfTaxYear)
                    {
                        a801[7] = TaxConstants.EndOfTaxYear - FiscalYearEnd;
                    }
                    else
                    {
                        a801[7] = 0m;
                    }
                    if (FiscalStart != 0m && FiscalStart < FiscalYearEnd)
                    {
                        // The count is inclusive: a start of 100 and an end of 464 give 365.
                        a801[8] = FiscalYearEnd - FiscalStart + 1m;
                    }
                    else
                    {
                        a801[8] = 0m;
                    }
                }
                else
                {
                    a801.ClearReals(1, 7, 8);
                }
                a801[11] = fedClient[6];
            }
            else
            {
                a801.ClearReals(0, 1, 7, 8, 11);
            }
            a801[4] = MathUtil.CFindMin(a801[2], a801[3]);
            a801[5] = a801[1] - a801[4];
            a801[6] = MathUtil.CFindPos(a801[5]);
            if (FiscalPeriodType == 1)
            {
                a801[9] = MathUtil.CDollar(MathUtil.CSafeDivide(a801[6] * a801[7], a801[8]));
            }
            else
            {
                a801[9] = 0m;
            }
            a801[10] = a801.NCSum(0, 9);
            a801[12] = a801[10] - a801[11];
            if (FiscalYearEnd > TaxConstants.EndOfTaxYear && FiscalPeriodType == 1)
            {
                a801[13] = MathUtil.CFindPos(NetIncome);
                if (FiscalStart != 0m && FiscalStart <= TaxConstants.EndOfTaxYear && FiscalYearEnd > TaxConstants.EndOfTaxYear)
                {
                    a801[19] = TaxConstants.EndOfTaxYear - FiscalStart + 1m;
                }
                else
                {
                    a801[19] = 0m;
                }
                if (FiscalStart != 0m && FiscalStart < FiscalYearEnd)
                {
                    a801[20] = FiscalYearEnd - FiscalStart + 1m;
                }
                else
                {
                    a801[20] = 0m;
                }
            }
            else
            {
                a801.ClearReals(13, 19, 20);
            }
            a801[16] = MathUtil.CFindMin(a801[14], a801[15]);
            a801[17] = a801[13] - a801[16];
            a801[18] = MathUtil.CFindPos(a801[17]);
            a801[21] = MathUtil.CSafeDivide(a801[18] * a801[19], a801[20]);
            a801[22] = a801[21];
        }

        /// <summary>
        /// B[0] is 1 when owner row 0 holds 100. Otherwise rows from 1 up with a positive share are
        /// counted, and B[0] is 3 when SumSlips(0) is 100 with fewer than five such rows, else 2
        /// with the BIN. Example: shares 60, 25 and 15 give a count of 2 and type 3.
        /// </summary>
        public static void CalcTP1Business_DoT1086(T12012Client Changed, TSingleGroup ATP1086, TExpandingGroup ATP1086Table, TExpandingGroup AOwners, decimal StartOfFiscalPeriod, decimal EndOfFiscalPeriod, string ASIN, string ABIN, string ANumber, string AStreet, string ACity, string APostalCode)
        {
            ATP1086.S[0] = Changed.T1Info.S[3];
            ATP1086.S[1] = Changed.T1Info.S[4];
            ATP1086[0] = TaxConstants.TaxYear;
            ATP1086[3] = StartOfFiscalPeriod;
            // The end date is the earlier of EndOfTaxYear and DateUtil.YearEnd of the start, after
            // the start is converted to int.
            ATP1086[4] = MathUtil.CFindMin(TaxConstants.EndOfTaxYear, DateUtil.YearEnd(Convert.ToInt32(ATP1086[3])));
            if (((TSingleGroup)AOwners[0]).R[0] == 100m)
            {
                ATP1086.B[0] = 1;
                ATP1086.S[2] = ASIN;
                ATP1086.ClearStrings(3, 11);
            }
            else
            {
                int ownerCount = 0;
                // The loop starts at 1, so owner row 0 is never counted.
                for (int i = 1; i < AOwners.GroupCount; i++)
                {
                    if (((TSingleGroup)AOwners[i]).R[0] > 0m)
                    {
                        ownerCount++;
                    }
                }
                if (AOwners.SumSlips(0) == 100m && ownerCount < 5)
                {
                    ATP1086.B[0] = 3;
                    ATP1086.ClearStrings(2, 11);
                    ATP1086.S[3] = ASIN;
                }
                else
                {
                    ATP1086.B[0] = 2;
                    ATP1086.ClearStrings(2, 3);
                    ATP1086.S[11] = ABIN;
                }
            }
            ATP1086.S[7] = ANumber;
            ATP1086.S[4] = AStreet;
            ATP1086.S[5] = ACity;
            ATP1086.S[6] = APostalCode;
            ATP1086[1] = ATP1086Table.SumSlips(0);
            ATP1086[2] = Changed.T1Info[7];
            ATP1086.S[10] = Changed.T1Info.S[11];
        }

        /// <summary>
        /// The body matches CalcTP1Business_DoT1086 step for step, so a change to either needs the
        /// same change in the other.
        /// </summary>
        public static void CalcTP1Business_DoT1086FarmingAndFishing(T12012Client Changed, TSingleGroup ATP1086, TExpandingGroup ATP1086Table, TExpandingGroup AOwners, decimal StartOfFiscalPeriod, decimal EndOfFiscalPeriod, string ASIN, string ABIN, string ANumber, string AStreet, string ACity, string APostalCode)
        {
            ATP1086.S[0] = Changed.T1Info.S[3];
            ATP1086.S[1] = Changed.T1Info.S[4];
            ATP1086[0] = TaxConstants.TaxYear;
            ATP1086[3] = StartOfFiscalPeriod;
            ATP1086[4] = MathUtil.CFindMin(TaxConstants.EndOfTaxYear, DateUtil.YearEnd(Convert.ToInt32(ATP1086[3])));
            if (((TSingleGroup)AOwners[0]).R[0] == 100m)
            {
                ATP1086.B[0] = 1;
                ATP1086.S[2] = ASIN;
                ATP1086.ClearStrings(3, 11);
            }
            else
            {
                int ownerCount = 0;
                for (int i = 1; i < AOwners.GroupCount; i++)
                {
                    if (((TSingleGroup)AOwners[i]).R[0] > 0m)
                    {
                        ownerCount++;
                    }
                }
                if (AOwners.SumSlips(0) == 100m && ownerCount < 5)
                {
                    ATP1086.B[0] = 3;
                    ATP1086.ClearStrings(2, 11);
                    ATP1086.S[3] = ASIN;
                }
                else
                {
                    ATP1086.B[0] = 2;
                    ATP1086.ClearStrings(2, 3);
                    ATP1086.S[11] = ABIN;
                }
            }
            ATP1086.S[7] = ANumber;
            ATP1086.S[4] = AStreet;
            ATP1086.S[5] = ACity;
            ATP1086.S[6] = APostalCode;
            ATP1086[1] = ATP1086Table.SumSlips(0);
            ATP1086[2] = Changed.T1Info[7];
            ATP1086.S[10] = Changed.T1Info.S[11];
        }

        /// <summary>
        /// Only negative entries in column Index count, each added as its absolute value; rows -50,
        /// 20 and -30 give 80, and an empty table gives 0.
        /// </summary>
        public static decimal CalcTP1Business_GetCCSRecapture(TExpandingGroup CCSCCATable, int Index)
        {
            decimal recapture = 0m;
            for (int row = CCSCCATable.GroupCount - 1; row >= 0; row--)
            {
                if (((TSingleGroup)CCSCCATable[row]).R[Index] < 0m)
                {
                    recapture += Math.Abs(((TSingleGroup)CCSCCATable[row]).R[Index]);
                }
            }
            return recapture;
        }

        public static void CalcTP1Business_CalcTP_80Comparative(T12012Client T1Client)
        {
            for (int i = 0; i < T1Client.TP_805Year.CopyCount; i++)
            {
                TExpandingGroup years = T1Client.TP_805Year[i];
                // Setting GroupCount to 5 fixes row 0 as the current year and rows 1 to 4 as prior
                // years.
                years.GroupCount = 5;
                TSingleGroup business = T1Client.TP_80[i];
                TExpandingGroup owners = T1Client.TP_80Owners[i];
                TSingleGroup client = T1Client.TP_80Client[i];
                TSingleGroup comparative = T1Client.TP_80Comparative[i];
                // A license flag of 0 picks the three-year titles and anything else picks the
                // five-year titles; all four prior rows are recalculated either way.
                if (T1Client.T1License.B[0] == 0)
                {
                    comparative.S[0] = "TP80 - 3 Year Comparative";
                    comparative.S[1] = "TP80 - Comparatif 3 années";
                }
                else
                {
                    comparative.S[0] = "TP80 - 5 Year Comparative";
                    comparative.S[1] = "TP80 - Comparatif 5 années";
                }
                // The copy is not contiguous: for example, year[8..12] come from business[21..25]
                // and year[21..24] from business[34..37].
                TSingleGroup year = years[0];
                year[0] = MathUtil.CRound(business[11]);
                year[1] = MathUtil.CRound(business[12]);
                year[2] = MathUtil.CRound(business[14]);
                year[3] = MathUtil.CRound(business[16]);
                year[4] = MathUtil.CRound(business[17]);
                year[5] = MathUtil.CRound(business[18]);
                year[6] = MathUtil.CRound(business[19]);
                year[7] = MathUtil.CRound(business[20]);
                for (int j = 8; j <= 12; j++)
                {
                    year[j] = MathUtil.CRound(business[j + 13]);
                }
                year[13] = MathUtil.CRound(business[27]);
                year[14] = MathUtil.CRound(business[28]);
                year[15] = MathUtil.CRound(business[29]);
                year[16] = MathUtil.CRound(business[31]);
                year[17] = MathUtil.CRound(business[32]);
                year[18] = MathUtil.CRound(business[33]);
                year[19] = MathUtil.CRound(business[54]);
                year[20] = MathUtil.CRound(business[55]);
                for (int k = 21; k <= 24; k++)
                {
                    year[k] = MathUtil.CRound(business[k + 13]);
                }
                year[25] = MathUtil.CRound(business[39]);
                year[26] = MathUtil.CRound(business[40]);
                year[27] = MathUtil.CRound(business[41]);
                year[28] = MathUtil.CRound(business[53]);
                year[29] = MathUtil.CRound(business[50]);
                year[30] = MathUtil.CRound(business[42]);
                year[31] = MathUtil.CRound(business[46]);
                year[32] = MathUtil.CRound(business[43]);
                year[33] = MathUtil.CRound(business[44]);
                year[34] = MathUtil.CRound(business[45]);
                year[35] = MathUtil.CRound(business[47]);
                year[36] = MathUtil.CRound(client[11]);
                year[37] = MathUtil.CRound(business[49]);
                year[38] = MathUtil.CRound(business[60]);
                year[39] = MathUtil.CRound(business[61]);
                year[40] = MathUtil.CRound(client[12]);
                year[41] = MathUtil.CRound(client[13]);
                year[42] = MathUtil.CRound(((TSingleGroup)owners[0]).R[0]);
                year[43] = MathUtil.CRound(((TSingleGroup)owners[0]).R[1]);
                // Entry 70 comes from owner row 0, column 2, and feeds the net figure on entry 48
                // of the prior rows.
                year[70] = MathUtil.CRound(((TSingleGroup)owners[0]).R[2]);
                year[44] = MathUtil.CRound(client[14]);
                year[45] = MathUtil.CRound(client[16]);
                year[48] = MathUtil.CRound(client[20]);
                // Prior rows are recalculated from their own stored entries, while row 0 keeps its
                // copied totals. Example: entry 41 of 20000 with a share of 50 on entry 42 gives
                // 10000 on entry 43.
                for (int l = 1; l <= 4; l++)
                {
                    year = years[l];
                    year[7] = year.NCSum(0, 1) - year[2] + year.Sum(3, 6);
                    year[14] = MathUtil.CFindPos(year.Sum(8, 12) - year[13]);
                    year[15] = year[7] - year[14];
                    year[40] = year.Sum(16, 39);
                    year[41] = year[15] - year[40];
                    year[43] = MathUtil.CRound(MathUtil.CSafeDivide(year[41] * year[42], 100m));
                    // Entry 46 is added only for rows whose year, TaxYear minus l, is before 2008.
                    decimal adjustment = ((TaxConstants.TaxYear - l < 2008) ? year[46] : 0m);
                    year[48] = year[43] + year[70] - year[44] - year[45] + adjustment;
                }
                int priorYear;
                // The empty loop stops at the first prior row with a nonzero entry 7, 14 or 40,
                // and reaches 5 when all four rows are blank, which sets the row 0 flag to 0.
                for (priorYear = 1; priorYear <= 4 && ((TSingleGroup)years[priorYear]).R[7] == 0m && ((TSingleGroup)years[priorYear]).R[14] == 0m && ((TSingleGroup)years[priorYear]).R[40] == 0m; priorYear++)
                {
                }
                ((TSingleGroup)years[0]).B[0] = Convert.ToByte(priorYear <= 4);
            }
        }
    }
}
