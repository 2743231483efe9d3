/*
 * Works out Quebec business form values from business, owner and client groups, writing results
 * into the groups passed in. The CEC routine derives figures for a business and its paired spouse
 * group, then adds each owner's personal recapture into one shared total. The TP-801 routine fills
 * fiscal-period income lines, the T1086 routines fill identity, address and ownership-type fields,
 * and one helper sums negative class balances. The comparative routine copies rounded current-year
 * TP80 values into the first of five yearly groups and recomputes the derived lines for each prior
 * year.
 */
using System;
using System.Linq;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.ProfileSupport.Util;
using ProFileTL.Client;

namespace Intuit.Tax.Canada.T12011.Client
{
    public partial class T12011Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder
    {
        /// <summary>
        /// The comparative routine reads B[0] here to choose between the 3-year and 5-year titles.
        /// </summary>
        public TSingleGroup T1License;
        public TMultiSingle TP_80;
        /// <summary>
        /// The comparative routine loops over this group's copies and reads TP_80Owners, TP_80,
        /// TP_80Client and TP_80Comparative at the same copy index, so those groups need at least
        /// as many copies.
        /// </summary>
        public TMultiExpanding TP_805Year;
        public TMultiSingle TP_80Client;
        public TMultiSingle TP_80Comparative;
        public TMultiExpanding TP_80Owners;
        public TMultiSingle TP80;
        private const int TPF1YStringLengthMax = 26;

        public static void CalcTP1Business_CalcCEC(TSingleGroup ChangedCEC, TSingleGroup ChangedCECClient, TSingleGroup UnChangedCEC, TSingleGroup UnChangedCECClient, TSingleGroup ChangedT2125CEC, TSingleGroup ChangedT2125CECClient, TSingleGroup UnChangedT2125CEC, TSingleGroup UnChangedT2125CECClient, decimal ChangedOwnership, decimal UnChangedOwnership, decimal YearEnd, bool LastYear, double ProRate, ref decimal CECRecapture, bool FarmingOrFishing)
        {
            // The total is reset before the personal steps below, which add to it by reference for
            // the changed side and, if present, the unchanged side.
            CECRecapture = 0m;
            // Each step is applied to both groups at one line index, and later steps read the
            // stored value back from ChangedCEC, so these calls must stay in this order.
            StructUtil.Spouse2Values(ChangedCEC, UnChangedCEC, 1, ChangedT2125CEC[1]);
            StructUtil.Spouse2Values(ChangedCEC, UnChangedCEC, 2, ChangedT2125CEC[2]);
            StructUtil.Spouse2Values(ChangedCEC, UnChangedCEC, 4, ChangedT2125CEC[4]);
            // Three quarters of the line-2 amount, rounded with CDollar; for example 1000 gives
            // 750.
            StructUtil.Spouse2Values(ChangedCEC, UnChangedCEC, 3, MathUtil.CDollar(ChangedCEC[2] * 0.75m));
            StructUtil.Spouse2Values(ChangedCEC, UnChangedCEC, 5, MathUtil.CDollar(ChangedCEC[4] * 0.75m));
            StructUtil.Spouse2Values(ChangedCEC, UnChangedCEC, 6, ChangedCEC.NCSum(1, 3) - ChangedCEC[5]);
            if (ChangedCEC[6] < 0m)
            {
                StructUtil.Spouse2Values(ChangedCEC, UnChangedCEC, 7, 0m);
            }
            else if (!LastYear)
            {
                StructUtil.Spouse2Values(ChangedCEC, UnChangedCEC, 7, MathUtil.CDollar(ChangedCEC[6] * 0.07m * Convert.ToDecimal(ProRate)));
            }
            else
            {
                StructUtil.Spouse2Values(ChangedCEC, UnChangedCEC, 7, MathUtil.CDollar(ChangedCEC[6]));
            }
            StructUtil.Spouse2Values(ChangedCEC, UnChangedCEC, 8, MathUtil.CFindPos(ChangedCEC[6] - ChangedCEC[7]));
            CalcTP1Business_CalcCEC_PersonalCEC(ChangedCECClient, ChangedCEC, ChangedT2125CECClient, ChangedT2125CEC, ChangedOwnership, YearEnd, ref CECRecapture, FarmingOrFishing);
            // A null unchanged group skips the second personal step, so only the changed side adds
            // to CECRecapture.
            if (UnChangedCEC != null)
            {
                CalcTP1Business_CalcCEC_PersonalCEC(UnChangedCECClient, UnChangedCEC, UnChangedT2125CECClient, UnChangedT2125CEC, UnChangedOwnership, YearEnd, ref CECRecapture, FarmingOrFishing);
            }
        }

        public static void CalcTP1Business_CalcCEC(TSingleGroup ChangedCEC, TSingleGroup ChangedCECClient, TSingleGroup UnChangedCEC, TSingleGroup UnChangedCECClient, TSingleGroup ChangedT2125CEC, TSingleGroup ChangedT2125CECClient, TSingleGroup UnChangedT2125CEC, TSingleGroup UnChangedT2125CECClient, decimal ChangedOwnership, decimal UnChangedOwnership, decimal YearEnd, bool LastYear, double ProRate, ref decimal CECRecapture)
            => CalcTP1Business_CalcCEC(ChangedCEC, ChangedCECClient, UnChangedCEC, UnChangedCECClient, ChangedT2125CEC, ChangedT2125CECClient, UnChangedT2125CEC, UnChangedT2125CECClient, ChangedOwnership, UnChangedOwnership, YearEnd, LastYear, ProRate, ref CECRecapture, false);

        public static void CalcTP1Business_CalcTP_801(T12011Client Changed, string Name, TSingleGroup Business, TSingleGroup fedClient, TSingleGroup a801, int FiscalPeriodType, decimal FiscalStart, decimal FiscalYearEnd, decimal NetIncome, bool FinalYear)
        {
            a801.S[1] = Name;
            a801.S[0] = Changed.T1Info.S[1];
            // Period types 1 and 2 are kept as B[0]; every other value is stored as 0, and B[1]
            // flags whether B[0] is nonzero.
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
            // Income lines are filled only for period type 1 or 2 with a fiscal year end no later
            // than the tax year end; all other cases clear those lines.
            if ((FiscalPeriodType < 3) & (FiscalPeriodType > 0) & (FiscalYearEnd <= TaxConstants.EndOfTaxYear))
            {
                a801[0] = NetIncome;
                if (Changed.Bankrupt.B[1] == 0 & !FinalYear & a801.B[0] != 2)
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
                        // Inclusive span of the fiscal period, so a start of 100 and an end of 464
                        // gives 365.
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

        public static void CalcTP1Business_DoT1086(T12011Client Changed, TSingleGroup ATP1086, TExpandingGroup ATP1086Table, TExpandingGroup AOwners, decimal StartOfFiscalPeriod, decimal EndOfFiscalPeriod, string ASIN, string ABIN, string ANumber, string AStreet, string ACity, string APostalCode)
        {
            ATP1086.S[0] = Changed.T1Info.S[3];
            ATP1086.S[1] = Changed.T1Info.S[4];
            ATP1086[0] = TaxConstants.TaxYear;
            ATP1086[3] = StartOfFiscalPeriod;
            // The period end shown is the earlier of the tax year end and the end of the year that
            // begins on the start date. The EndOfFiscalPeriod argument is not used for this.
            ATP1086[4] = MathUtil.CFindMin(TaxConstants.EndOfTaxYear, Convert.ToDecimal(DateUtil.YearEnd(Convert.ToInt32(ATP1086[3]))));
            // A first owner with exactly 100% makes the return type 1 with the SIN. Every other
            // case counts owners from index 1 onward, leaving out index 0.
            if (((TSingleGroup)AOwners[0]).R[0] == 100m)
            {
                ATP1086.B[0] = 1;
                ATP1086.S[2] = ASIN;
                ATP1086.ClearStrings(3, 11);
            }
            else
            {
                int ownerCount = 0;
                int lastOwner = AOwners.GroupCount - 1;
                int index;
                for (index = 1; index <= lastOwner; index++)
                {
                    if (((TSingleGroup)AOwners[index]).R[0] > 0m)
                    {
                        ownerCount++;
                    }
                }
                // Shares adding to exactly 100 with fewer than five counted owners give type 3
                // with the SIN. Anything else gives type 2 with the BIN. Example: shares 50, 30
                // and 20 count two owners, sum to 100 and give type 3.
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
            // The address fields are written after the type branch, so they are set whichever type
            // was chosen.
            ATP1086.S[7] = ANumber;
            ATP1086.S[4] = AStreet;
            ATP1086.S[5] = ACity;
            ATP1086.S[6] = APostalCode;
            ATP1086[1] = ATP1086Table.SumSlips(0);
            ATP1086[2] = Changed.T1Info[7];
            ATP1086.S[10] = Changed.T1Info.S[11];
        }

        /// <summary>
        /// Sets the same fields the same way as CalcTP1Business_DoT1086, including the period-end
        /// rule noted there and the owner-count rules.
        /// </summary>
        public static void CalcTP1Business_DoT1086FarmingAndFishing(T12011Client Changed, TSingleGroup ATP1086, TExpandingGroup ATP1086Table, TExpandingGroup AOwners, decimal StartOfFiscalPeriod, decimal EndOfFiscalPeriod, string ASIN, string ABIN, string ANumber, string AStreet, string ACity, string APostalCode)
        {
            ATP1086.S[0] = Changed.T1Info.S[3];
            ATP1086.S[1] = Changed.T1Info.S[4];
            ATP1086[0] = TaxConstants.TaxYear;
            ATP1086[3] = StartOfFiscalPeriod;
            ATP1086[4] = MathUtil.CFindMin(TaxConstants.EndOfTaxYear, Convert.ToDecimal(DateUtil.YearEnd(Convert.ToInt32(ATP1086[3]))));
            if (((TSingleGroup)AOwners[0]).R[0] == 100m)
            {
                ATP1086.B[0] = 1;
                ATP1086.S[2] = ASIN;
                ATP1086.ClearStrings(3, 11);
            }
            else
            {
                int ownerCount = 0;
                int lastOwner = AOwners.GroupCount - 1;
                int index;
                for (index = 1; index <= lastOwner; index++)
                {
                    if (((TSingleGroup)AOwners[index]).R[0] > 0m)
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
        /// Returns the sum of the absolute values of the negative entries in column Index across
        /// all rows, and 0 for an empty table. Example: rows holding 100, -30 and -20 give 50.
        /// </summary>
        public static decimal CalcTP1Business_GetCCSRecapture(TExpandingGroup CCSCCATable, int Index)
        {
            decimal result = 0m;
            int lastIndex = CCSCCATable.GroupCount - 1;
            int i;
            for (i = lastIndex; i >= 0; i += -1)
            {
                if (((TSingleGroup)CCSCCATable[i]).R[Index] < 0m)
                {
                    result += Math.Abs(((TSingleGroup)CCSCCATable[i]).R[Index]);
                }
            }
            return result;
        }

        public static void CalcTP1Business_CalcTP_80Comparative(T12011Client T1Client)
        {
            int lastCopy = T1Client.TP_805Year.CopyCount - 1;
            for (int i = 0; i <= lastCopy; i++)
            {
                int year = 1;
                TExpandingGroup fiveYear = T1Client.TP_805Year[i];
                // Forcing five groups makes sure indexes 0 to 4 exist before the current year and
                // the four prior years are read.
                fiveYear.GroupCount = 5;
                TExpandingGroup owners = T1Client.TP_80Owners[i];
                TSingleGroup tp80 = T1Client.TP_80[i];
                TSingleGroup tp80Client = T1Client.TP_80Client[i];
                TSingleGroup comparative = T1Client.TP_80Comparative[i];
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
                // Index 0 holds the current year. Each line is a rounded copy of a TP80, client or
                // owner value, and the target lines do not match the source lines one to one.
                TSingleGroup current = fiveYear[0];
                current[0] = MathUtil.CRound(tp80[11]);
                current[1] = MathUtil.CRound(tp80[12]);
                current[2] = MathUtil.CRound(tp80[14]);
                current[3] = MathUtil.CRound(tp80[16]);
                current[4] = MathUtil.CRound(tp80[17]);
                current[5] = MathUtil.CRound(tp80[18]);
                current[6] = MathUtil.CRound(tp80[19]);
                current[7] = MathUtil.CRound(tp80[20]);
                int line = 8;
                do
                {
                    current[line] = MathUtil.CRound(tp80[line + 13]);
                    line++;
                }
                while (line <= 12);
                current[13] = MathUtil.CRound(tp80[27]);
                current[14] = MathUtil.CRound(tp80[28]);
                current[15] = MathUtil.CRound(tp80[29]);
                current[16] = MathUtil.CRound(tp80[31]);
                current[17] = MathUtil.CRound(tp80[32]);
                current[18] = MathUtil.CRound(tp80[33]);
                current[19] = MathUtil.CRound(tp80[54]);
                current[20] = MathUtil.CRound(tp80[55]);
                line = 21;
                do
                {
                    current[line] = MathUtil.CRound(tp80[line + 13]);
                    line++;
                }
                while (line <= 24);
                current[25] = MathUtil.CRound(tp80[39]);
                current[26] = MathUtil.CRound(tp80[40]);
                current[27] = MathUtil.CRound(tp80[41]);
                current[28] = MathUtil.CRound(tp80[53]);
                current[29] = MathUtil.CRound(tp80[50]);
                current[30] = MathUtil.CRound(tp80[42]);
                current[31] = MathUtil.CRound(tp80[46]);
                current[32] = MathUtil.CRound(tp80[43]);
                current[33] = MathUtil.CRound(tp80[44]);
                current[34] = MathUtil.CRound(tp80[45]);
                current[35] = MathUtil.CRound(tp80[47]);
                current[36] = MathUtil.CRound(tp80Client[11]);
                current[37] = MathUtil.CRound(tp80[49]);
                current[38] = MathUtil.CRound(tp80[60]);
                current[39] = MathUtil.CRound(tp80[61]);
                current[40] = MathUtil.CRound(tp80Client[12]);
                current[41] = MathUtil.CRound(tp80Client[13]);
                current[42] = MathUtil.CRound(owners[0].R[0]);
                current[43] = MathUtil.CRound(owners[0].R[1]);
                current[70] = MathUtil.CRound(owners[0].R[2]);
                current[44] = MathUtil.CRound(tp80Client[14]);
                current[45] = MathUtil.CRound(tp80Client[16]);
                current[48] = MathUtil.CRound(tp80Client[20]);
                year = 1;
                // Prior years 1 to 4 are not copied from TP80. Their totals are recomputed from
                // the values already stored in each group.
                do
                {
                    TSingleGroup prior = fiveYear[year];
                    prior[7] = prior.NCSum(0, 1) - prior[2] + prior.Sum(3, 6);
                    prior[14] = MathUtil.CFindPos(prior.Sum(8, 12) - prior[13]);
                    prior[15] = prior[7] - prior[14];
                    prior[40] = prior.Sum(16, 39);
                    prior[41] = prior[15] - prior[40];
                    prior[43] = MathUtil.CRound(MathUtil.CSafeDivide(prior[41] * prior[42], 100m));
                    decimal adjustment = ((TaxConstants.TaxYear - year < 2008) ? prior[46] : 0m);
                    prior[48] = prior[43] + prior[70] - prior[44] - prior[45] + adjustment;
                    year++;
                }
                while (year <= 4);
                for (year = 1; year <= 4; year++)
                {
                    if (fiveYear[year].R[7] != 0.0m || fiveYear[year].R[14] != 0.0m || fiveYear[year].R[40] != 0.0m)
                    {
                        break;
                    }
                }
                // B[0] on the current-year group is 1 when some prior year has data and 0 when all
                // four are empty.
                fiveYear[0].B[0] = Convert.ToByte(year <= 4);
            }
        }
    }
}
