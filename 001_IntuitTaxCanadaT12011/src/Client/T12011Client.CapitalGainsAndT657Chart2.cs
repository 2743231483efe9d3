/*
 * Computes the capital-gains and carry-forward figures for one T12011Client by reading and writing
 * numbered fields on its groups (T657, T1ABIL, T1A, Schedule3, T1, T1EFILE and T1Calc). Several
 * steps read fields that earlier steps write: CalcT1ABIL copies T657 fields that CalcT657Chart2
 * sets, and CalcTaxableCapitalGains reads T1A[105], which
 * CalcT1ANetCapitalLossAvailableForCarryForward sets, so those pairs need that call order to see
 * current values. The T5008 helpers sum the client's slips and, when a spouse is linked, the
 * spouse's slips. Each slip is converted by its stored exchange rate and scaled by a percentage.
 * The slip assign and unassign helpers use the code in CapGain.B[0] to pick the schedule table
 * that a capital-gain row is linked into or removed from.
 */
namespace Intuit.Tax.Canada.T12011.Client
{
    using Intuit.Tax.Canada.T1.Client;
    using Intuit.Tax.Canada.T1.Util;
    using Intuit.Tax.Engine.Field;
    using Intuit.Tax.Engine.Group;
    using Intuit.Tax.Engine.Util;
    using Intuit.Tax.ProfileSupport.Util;
    using ProFileTL;
    using ProFileTL.Client;
    using ProFileTL.Field;
    using ProFileTL.Group;
    using System;
    using System.Runtime.CompilerServices;

    public partial class T12011Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder
    {
        /// <summary>
        /// Every bit is set; passed as the first mask to AndOrRF together with DerivedFieldFlag
        /// when a field is marked as derived.
        /// </summary>
        private const FieldFlags KeepAllFieldFlags = ~((FieldFlags) 0);
        private const FieldFlags DerivedFieldFlag = (FieldFlags) 2;
        /// <summary>
        /// Value 3 has the 1 bit and the 2 bit set, the 2 bit being DerivedFieldFlag; its
        /// complement, ~3, is used to clear both bits on T1EFILE field 66.
        /// </summary>
        private const FieldFlags OverrideAndDerivedFieldFlags = (FieldFlags) 3;

        /// <summary>
        /// Fills the T657 carry-forward chart and writes the net result to T657 fields 166 and 17;
        /// CalcT1ABIL later copies several of these fields.
        /// </summary>
        public static void CalcT657Chart2(T12011Client T1Client)
        {
            LogProcedure("subprocedure CalcT657Chart2");
            // Each bucket calls CalcCapGainsCFWDYear on the same carry-forward table with its own
            // list of year labels and the argument 3; the buckets are then reduced below.
            T1Client.T657[160] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.T657CFWDTable, new string[] { "1985", "1986", "1987" }, 3);
            T1Client.T657[162] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.T657CFWDTable, new string[] { "1988", "1989" }, 3);
            // Field 163 is a quarter of bucket 162, e.g. 1000 in field 162 gives 250 here; it is
            // subtracted in the final sum.
            T1Client.T657[163] = MathUtil.CDollar(T1Client.T657[162] * 0.25m);
            // Field 161 is a third of field 164, which this method reads but does not set, so it
            // uses whatever value 164 already holds.
            T1Client.T657[161] = MathUtil.CDollar(T1Client.T657[164] / 3.0m);
            T1Client.T657[165] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.T657CFWDTable, new string[] { "1990", "1991", "1992", "1993", "1994", "1995", "1996", "1997", "1998", "1999" }, 3);
            T1Client.T657[104] = MathUtil.CDollar(T1Client.T657[165] / 3.0m);
            T1Client.T657[168] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.T657CFWDTable, new string[] { "2000" }, 3);
            // Field 169 takes out the share of bucket 168 left over after 100 / (2 × field 119);
            // e.g. 900 in field 168 and 75 in field 119 gives 100 / 150 ≈ 0.6667, so about 300
            // before CDollar.
            T1Client.T657[169] = MathUtil.CDollar(T1Client.T657[168] * (1.0m - Convert.ToDecimal(MathUtil.ESafeDivide(100.0m, 2.0m * T1Client.T657[119]))));
            T1Client.T657[57] = T1TaxUtil.CalcCapGainsCFWDYear(T1Client.T657CFWDTable, new string[] { "2001", "2002", "2003", "2004", "2005", "2006", "2007", "2008", "2009", "2010" }, 3);
            // The same value goes to fields 166 and 17: CFindPos of the buckets 57, 160, 162, 164,
            // 165 and 168 minus the reductions 161, 163, 104 and 169. With 1000 in field 160, 400
            // in field 162 (so 100 in field 163) and every other field zero, the value is 1300.
            StructUtil.AssignValues(new StructUtil.TValueRef[] { StructUtil.ValueRef(T1Client.T657, 166), StructUtil.ValueRef(T1Client.T657, 17) }, MathUtil.CDollar(MathUtil.CFindPos(T1Client.T657.NCSum(new int[] { 57, 160, 162, 164, 165, 168 }) - T1Client.T657.NCSum(new int[] { 161, 163, 104, 169 }))));
        }

        /// <summary>
        /// Recomputes each row of T1ABILTable, checks row dates, then builds the summary fields on
        /// T1ABIL, copying the T657 buckets set by CalcT657Chart2 and scaling them by a factor for
        /// each bucket.
        /// </summary>
        public static void CalcT1ABIL(T12011Client T1Client)
        {
            TSingleGroup T1ABIL = null;
            int index = T1Client.T1ABILTable.GroupCount - 1;
            // Walks the rows from last to first; the loop only reads and writes within each row,
            // so an empty table skips it entirely.
            while (index >= 0)
            {
                decimal date;
                T1ABIL = T1Client.T1ABILTable[index];
                // Row field 6 is CFindPos of fields 4 plus 5 minus field 3.
                T1ABIL[6] = MathUtil.CFindPos((T1ABIL[4] + T1ABIL[5]) - T1ABIL[3]);
                date = T1ABIL[2];
                // Zero or negative dates skip the check, so only a filled-in date outside
                // StartOfTaxYear..EndOfTaxYear raises the adABILInvalidDate audit on that row.
                if (date > decimal.Zero)
                {
                    if ((date < (decimal) TaxConstants.StartOfTaxYear) || (date > (decimal) TaxConstants.EndOfTaxYear))
                    {
                        T1Client.AddAudit2(T12011Main.adABILInvalidDate, T1ABIL, default(OFDType), 2);
                    }
                }
                index--;
            }
            // Field 7 takes the SumT5013Table total for box 11, and field 8 (mirrored into T1
            // field 109) adds the sum of column 6 over all rows.
            T1Client.T1ABIL[7] = SumT5013Table(T1Client, 11);
            StructUtil.Assign2Values(T1Client.T1ABIL, 8, T1Client.T1, 109, T1Client.T1ABILTable.SumSlips(6) + T1Client.T1ABIL[7]);
            T1Client.T1ABIL[10] = T1Client.T657[160];
            // Each copied bucket is scaled by its own factor: ×2 for field 10, ×3/2 for 12, ×4/3
            // for 14 and 16, and ×2 for field 1 below; e.g. 300 in field 12 gives 450 in field 13.
            T1Client.T1ABIL[11] = MathUtil.CDollar(T1Client.T1ABIL[10] * 2);
            T1Client.T1ABIL[12] = T1Client.T657[162];
            T1Client.T1ABIL[13] = MathUtil.CDollar((T1Client.T1ABIL[12] * 3m) / 2m);
            T1Client.T1ABIL[14] = T1Client.T657[164];
            T1Client.T1ABIL[15] = MathUtil.CDollar((T1Client.T1ABIL[14] * 4m) / 3m);
            T1Client.T1ABIL[16] = T1Client.T657[165];
            T1Client.T1ABIL[17] = MathUtil.CDollar((T1Client.T1ABIL[16] * 4m) / 3m);
            T1Client.T1ABIL[27] = T1Client.T657[168];
            // Field 29 is CMulDiv of field 27 by 100 over field 28, the user-side divisor on
            // T1ABIL.
            T1Client.T1ABIL[29] = MathUtil.CDollar(MathUtil.CMulDiv(T1Client.T1ABIL[27], 100m, T1Client.T1ABIL[28]));
            T1Client.T1ABIL[1] = T1Client.T657[57];
            T1Client.T1ABIL[2] = T1Client.T1ABIL[1] * 2m;
            // Field 18 totals the scaled values; field 31 is CFindPos of that total minus field
            // 30, and field 32 is CFindPos of field 8 minus field 31.
            T1Client.T1ABIL[18] = T1Client.T1ABIL.NCSum(new int[] { 2, 11, 13, 15, 17, 29 });
            T1Client.T1ABIL[31] = MathUtil.CFindPos(T1Client.T1ABIL[18] - T1Client.T1ABIL[30]);
            T1Client.T1ABIL[32] = MathUtil.CFindPos(T1Client.T1ABIL[8] - T1Client.T1ABIL[31]);
            // Half of field 32 goes to both T1ABIL field 33 and T1 field 110 through
            // Assign2Values, so the two always hold the same amount.
            StructUtil.Assign2Values(T1Client.T1ABIL, 33, T1Client.T1, 110, MathUtil.CDollar(MathUtil.CDollar(T1Client.T1ABIL[32] * 0.5m)));
            // The smaller of fields 8 and 31, passed through CFindPos, is written to T1ABIL field
            // 34 and Schedule3 field 102.
            StructUtil.Assign2Values(T1Client.T1ABIL, 34, T1Client.Schedule3, 102, MathUtil.CFindPos(MathUtil.CFindMin(T1Client.T1ABIL[8], T1Client.T1ABIL[31])));
            // Runs after all row calculations so that AddBlankLine sees the final row contents.
            T1Client.T1ABILTable.AddBlankLine(new int[] { 1, 2, 3, 4, 5, 6 }, new int[] { 1 }, new int[1]);
        }

        /// <summary>
        /// Returns, through the ref parameters, two totals over T5008 rows whose B[1] equals 1,
        /// taken from the client's slips and then from the spouse's. Both totals start at zero on
        /// each call.
        /// </summary>
        public static void CalculateS3_Columns2And3(T12011Client T1Client, ref decimal Column2, ref decimal Column3)
        {
            TSingleGroup T5008 = null;
            T12011Client Spouse = null;
            Column2 = 0m;
            Column3 = 0m;
            int index = 0;
            while (index < T1Client.T5008Table.GroupCount)
            {
                T5008 = T1Client.T5008Table[index];
                if (T5008.B[1] == 1)
                {
                    // Field 2 holds the rate times 10000, so 13250 gives 1.325; a stored zero is
                    // treated as a rate of 1.
                    double exchangeRate = Convert.ToDouble(T5008[2] / 10000.00m);
                    if (exchangeRate == 0.0)
                    {
                        exchangeRate = 1.0;
                    }
                    // A positive field 3 adds to Column2; a zero or negative one adds its absolute
                    // value to Column3. Field 4 always adds to Column3. For example, field 3 at
                    // 1000, a rate of 1.325 and field 8 at 50 add CDollar(662.5) to Column2.
                    if (T5008[3] > decimal.Zero)
                    {
                        Column2 += MathUtil.CDollar((T5008[3] * ((decimal) exchangeRate)) * (T5008[8] / 100m));
                    }
                    else
                    {
                        Column3 += MathUtil.CDollar((Math.Abs(T5008[3]) * ((decimal) exchangeRate)) * (T5008[8] / 100m));
                    }
                    Column3 += MathUtil.CDollar((T5008[4] * ((decimal) exchangeRate)) * (T5008[8] / 100m));
                }
                index++;
            }
            // The spouse's slips repeat the same rules, but each one is scaled by its field 1 /
            // 100 rather than by field 8.
            Spouse = (T12011Client) T1Client.Spouse;
            if (Spouse != null)
            {
                index = 0;
                while (index < Spouse.T5008Table.GroupCount)
                {
                    T5008 = Spouse.T5008Table[index];
                    if (T5008.B[1] == 1)
                    {
                        double exchangeRate = Convert.ToDouble(T5008[2] / 10000.00m);
                        if (exchangeRate == 0.0)
                        {
                            exchangeRate = 1.0;
                        }
                        if (T5008[3] > decimal.Zero)
                        {
                            Column2 += MathUtil.CDollar(T5008[3] * ((decimal) exchangeRate) * (T5008[1] / 100m));
                        }
                        else
                        {
                            Column3 += MathUtil.CDollar((Math.Abs(T5008[3]) * ((decimal) exchangeRate)) * (T5008[1] / 100m));
                        }
                        Column3 += MathUtil.CDollar((T5008[4] * ((decimal) exchangeRate)) * (T5008[1] / 100m));
                    }
                    index++;
                }
            }
        }

        /// <summary>
        /// Sums one numbered field, Box, over the T5008 rows whose B[1] equals 1, first the
        /// client's and then, when linked, the spouse's, with the same exchange-rate and percentage
        /// scaling as CalculateS3_Columns2And3.
        /// </summary>
        public static decimal SumT5008Box(T12011Client T1Client, int Box)
        {
            TSingleGroup T5008 = null;
            T12011Client Spouse = null;
            decimal total = 0m;
            int index = 0;
            while (index < T1Client.T5008Table.GroupCount)
            {
                T5008 = T1Client.T5008Table[index];
                if (T5008.B[1] == 1)
                {
                    double exchangeRate = Convert.ToDouble(T5008[2] / 10000.00m);
                    if (exchangeRate == 0.0)
                    {
                        exchangeRate = 1.0;
                    }
                    // Each row is converted and passed through CDollar before it is added, so the
                    // rounding is applied per slip and not to the total.
                    total += MathUtil.CDollar((T5008[Box] * ((decimal) exchangeRate)) * (T5008[8] / 100m));
                }
                index++;
            }
            Spouse = (T12011Client) T1Client.Spouse;
            if (Spouse != null)
            {
                index = 0;
                while (index < Spouse.T5008Table.GroupCount)
                {
                    T5008 = Spouse.T5008Table[index];
                    if (T5008.B[1] == 1)
                    {
                        double exchangeRate = Convert.ToDouble(T5008[2] / 10000.00m);
                        if (exchangeRate == 0.0)
                        {
                            exchangeRate = 1.0;
                        }
                        // Spouse rows are scaled by field 1 / 100, matching the spouse loop of
                        // CalculateS3_Columns2And3.
                        total += MathUtil.CDollar(T5008[Box] * ((decimal) exchangeRate) * (T5008[1] / 100m));
                    }
                    index++;
                }
            }
            // With no matching rows and no spouse, the result is 0.
            return total;
        }

        /// <summary>
        /// Works out the net capital loss available to carry forward and copies it into field 47 of
        /// NetCapitalLosses; CalcTaxableCapitalGains later reads T1A[105].
        /// </summary>
        public static void CalcT1ANetCapitalLossAvailableForCarryForward(TSingleGroup T1A, TSingleGroup Schedule3, TSingleGroup RC310, TSingleGroup NetCapitalLosses)
        {
            // Negates Schedule3 field 108, so a negative Schedule3 result becomes the loss amount
            // in field 100.
            T1A[100] = MathUtil.CFindPos(-Schedule3[108]);
            T1A[23] = T1A.NCSum(new int[] { 101, 102, 103 });
            // Field 105 is CFindPos of the loss minus the amounts used in fields 101 to 103; e.g.
            // a loss of 5000 with 2000 used gives 3000.
            T1A[105] = MathUtil.CFindPos(T1A[100] - T1A[23]);
            NetCapitalLosses[47] = T1A[105];
        }

        /// <summary>
        /// Sets T1 field 33 to either a negative unused loss or CFindPos of Schedule3 field 108.
        /// </summary>
        public static void CalcTaxableCapitalGains(T12011Client GPClient)
        {
            decimal unusedLoss;
            // The loss is considered only when T1Info field 4 falls inside
            // StartOfTaxYear..EndOfTaxYear; otherwise it is zero and only the Schedule3 path runs.
            if ((GPClient.T1Info[4] >= (decimal) TaxConstants.StartOfTaxYear) && (GPClient.T1Info[4] <= (decimal) TaxConstants.EndOfTaxYear))
            {
                // PeekR(75) on T1NetCapitalLosses is subtracted from the carry-forward amount set
                // in T1A[105].
                unusedLoss = MathUtil.CFindPos(GPClient.T1A[105] - GPClient.T1NetCapitalLosses.PeekR(75));
            }
            else
            {
                unusedLoss = 0m;
            }
            if (unusedLoss > decimal.Zero)
            {
                // A positive unused loss is stored with its sign flipped, so T1 field 33 goes
                // negative.
                GPClient.T1[33] = -unusedLoss;
            }
            else
            {
                GPClient.T1[33] = MathUtil.CFindPos(GPClient.Schedule3[108]);
            }
        }

        /// <summary>
        /// Computes an amount capped at T1 field 33: half of the positive values among Schedule3
        /// fields 61 and 21. It stores the amount in the client's T1Calc[9] and, when a spouse is
        /// given, in the spouse's T1EFILE[66]; otherwise it resets the client's T1EFILE[66].
        /// </summary>
        public static void CapitalGainsFromMortgageEFILE(T12011Client T1Client, T12011Client T1Spouse)
        {
            // A T1 field 33 of zero or less yields 0. Otherwise a field among 61 and 21 that is
            // zero or less is left out, and the half-sum of the remaining fields is used when it
            // is below field 33; e.g. 4000 in field 61, 0 in field 21 and 1500 in field 33 give
            // 1500, because half of 4000 is 2000.
            if (T1Client.T1[33] > decimal.Zero)
            {
                if (T1Client.Schedule3[21] <= decimal.Zero)
                {
                    if (T1Client.Schedule3[61] <= decimal.Zero)
                    {
                        T1Client.T1Calc[9] = decimal.Zero;
                    }
                    else if ((T1Client.Schedule3[61] * 0.5m) < T1Client.T1[33])
                    {
                        T1Client.T1Calc[9] = T1Client.Schedule3[61] * 0.5m;
                    }
                    else
                    {
                        T1Client.T1Calc[9] = T1Client.T1[33];
                    }
                }
                else if (T1Client.Schedule3[61] <= decimal.Zero)
                {
                    if ((T1Client.Schedule3[21] * 0.5m) < T1Client.T1[33])
                    {
                        T1Client.T1Calc[9] = T1Client.Schedule3[21] * 0.5m;
                    }
                    else
                    {
                        T1Client.T1Calc[9] = T1Client.T1[33];
                    }
                }
                else if ((T1Client.Schedule3.NCSum(new int[] { 61, 21 }) * 0.5m) < T1Client.T1[33])
                {
                    T1Client.T1Calc[9] = T1Client.Schedule3.NCSum(new int[] { 61, 21 }) * 0.5m;
                }
                else
                {
                    T1Client.T1Calc[9] = T1Client.T1[33];
                }
            }
            else
            {
                T1Client.T1Calc[9] = decimal.Zero;
            }
            // The spouse branch repeats the same selection, driven by the client's fields, but
            // writes the spouse's T1EFILE[66].
            if (T1Spouse != null)
            {
                // Calls AndOrRF on field 66 with the all-bits mask and DerivedFieldFlag before the
                // value is written.
                T1Spouse.T1EFILE.AndOrRF(66, KeepAllFieldFlags, DerivedFieldFlag);
                if (T1Client.T1[33] > decimal.Zero)
                {
                    if (T1Client.Schedule3[21] <= decimal.Zero)
                    {
                        if (T1Client.Schedule3[61] <= decimal.Zero)
                        {
                            T1Spouse.T1EFILE[66] = decimal.Zero;
                        }
                        else if ((T1Client.Schedule3[61] * 0.5m) < T1Client.T1[33])
                        {
                            T1Spouse.T1EFILE[66] = T1Client.Schedule3[61] * 0.5m;
                        }
                        else
                        {
                            T1Spouse.T1EFILE[66] = T1Client.T1[33];
                        }
                    }
                    else if (T1Client.Schedule3[61] <= decimal.Zero)
                    {
                        if ((T1Client.Schedule3[21] * 0.5m) < T1Client.T1[33])
                        {
                            T1Spouse.T1EFILE[66] = T1Client.Schedule3[21] * 0.5m;
                        }
                        else
                        {
                            T1Spouse.T1EFILE[66] = T1Client.T1[33];
                        }
                    }
                    else if ((T1Client.Schedule3.NCSum(new int[] { 61, 21 }) * 0.5m) < T1Client.T1[33])
                    {
                        T1Spouse.T1EFILE[66] = T1Client.Schedule3.NCSum(new int[] { 61, 21 }) * 0.5m;
                    }
                    else
                    {
                        T1Spouse.T1EFILE[66] = T1Client.T1[33];
                    }
                }
                else
                {
                    T1Spouse.T1EFILE[66] = decimal.Zero;
                }
            }
            else
            {
                // Without a spouse, a set 1 bit on RF[66] first zeroes the value; it must come
                // before the mask ~3 clears the 1 and 2 bits, since after that the check could no
                // longer see the bit.
                if (((int) T1Client.T1EFILE.RF[66] & 1) != 0)
                {
                    T1Client.T1EFILE[66] = decimal.Zero;
                }
                T1Client.T1EFILE.AndOrRF(66, ~OverrideAndDerivedFieldFlags, 0);
            }
        }

        /// <summary>
        /// Builds the bracketed note that follows a slip amount, showing the percentage share and,
        /// when the rate is not 1, the original amount, currency and conversion rate.
        /// </summary>
        public static string CalcSlipIncome_PercentOf(T12011Client T1Spouse, decimal AOriginal, double AConversion, string ACurrency, decimal APercent, bool AOwnSlip, string SPercentOf)
        {
            string str2;
            // A 100 percent share with a rate of exactly 1.0 produces an empty string, so plain
            // slips get no note at all.
            if ((APercent == 100m) & (AConversion == 1.0))
            {
                return "";
            }
            if (AConversion == 1.0)
            {
                str2 = " (" + MathUtil.FormatCurr("0.0", APercent) + SPercentOf + MathUtil.FormatCurr("0.00", AOriginal) + ")";
            }
            else
            {
                // A leading space is added only when a currency is given, so an empty currency
                // leaves no gap before " * ".
                if (ACurrency != "")
                {
                    ACurrency = " " + ACurrency;
                }
                // At 100 percent the percentage part is left out and only the original amount
                // times the rate is shown; otherwise both appear, e.g. the percent, SPercentOf,
                // the amount, the currency, " * " and the rate.
                if (APercent == 100m)
                {
                    str2 = " (" + MathUtil.FormatCurr("0.00", AOriginal) + ACurrency + " * " + MathUtil.FormatFloat("0.0000####", Convert.ToDecimal(AConversion)) + ")";
                }
                else
                {
                    str2 = " (" + MathUtil.FormatCurr("0.0", APercent) + SPercentOf + MathUtil.FormatCurr("0.00", AOriginal) + ACurrency + " * " + MathUtil.FormatFloat("0.0000####", Convert.ToDecimal(AConversion)) + ")";
                }
            }
            // The " **" mark is added only when a spouse is present, the share is not 100 and the
            // slip is not the filer's own.
            if (((T1Spouse != null) & (APercent != 100m)) && !AOwnSlip)
            {
                str2 = str2 + " **";
            }
            return str2;
        }

        /// <summary>
        /// Same rule as the inline loops: a stored zero means a rate of 1, and otherwise the value
        /// is divided by 10000, e.g. 13250 gives 1.325.
        /// </summary>
        public static double CalcSlipIncome_GetExchange(decimal Value)
        {
            if (Value == decimal.Zero)
            {
                return 1.0;
            }
            return Convert.ToDouble(Value / 10000.00m);
        }

        /// <summary>
        /// Links a capital-gain row into the table chosen by CapGain.B[0] and copies the
        /// description, the values in fields 3 and 4, the passed amounts and the share count into
        /// that table's column layout.
        /// </summary>
        public static void CalcSlipIncome_CapGainsSlips_AssignIt(T12011Client Client, TSingleGroup CapGain, decimal Proceeds, decimal ACB, decimal Outlay, decimal Shares, ref TCounter ACount)
        {
            TSingleGroup Link = null;
            // Codes 3 and 10 share a target table, as do 4 and 13, and 2 and 14 both go to
            // S3QFPTable1 with the same field layout; any other code links nothing.
            switch (Convert.ToInt32(CapGain.B[0]))
            {
                case 1:
                    Link = T1TaxUtil.CreateLink(CapGain, Client.S3QSBCSTable);
                    // Each case writes only when CreateLink returns a row, so a null link leaves
                    // the tables unchanged.
                    if (Link != null)
                    {
                        Link[1] = Shares;
                        Link.S[1] = CapGain.S[0];
                        Link[2] = CapGain[4];
                        Link[3] = Proceeds;
                        Link[4] = ACB;
                        Link[5] = Outlay;
                    }
                    return;

                case 2:
                    Link = T1TaxUtil.CreateLink(CapGain, Client.S3QFPTable1);
                    if (Link != null)
                    {
                        Link.S[1] = CapGain.S[0];
                        Link.S[2] = CapGain.S[1];
                        Link[1] = CapGain[4];
                        Link[2] = Proceeds;
                        Link[3] = ACB;
                        Link[4] = Outlay;
                        // Codes 2, 4, 13 and 14 flag the outlay in field 4 as derived, and code 7
                        // flags field 1; the other cases set no flags.
                        Link.AndOrRF(4, KeepAllFieldFlags, DerivedFieldFlag);
                    }
                    return;

                case 3:
                case 10:
                    Link = T1TaxUtil.CreateLink(CapGain, Client.S3SharesTable);
                    if (Link != null)
                    {
                        Link[1] = Shares;
                        Link.S[1] = CapGain.S[0];
                        Link.S[2] = CapGain.S[1];
                        Link[2] = CapGain[4];
                        Link[3] = Proceeds;
                        Link[4] = ACB;
                        Link[5] = Outlay;
                    }
                    return;

                case 4:
                case 13:
                    Link = T1TaxUtil.CreateLink(CapGain, Client.S3RealEstateTable);
                    if (Link != null)
                    {
                        Link.S[1] = CapGain.S[0];
                        Link.S[2] = CapGain.S[1];
                        Link[1] = CapGain[4];
                        Link[2] = Proceeds;
                        Link[3] = ACB;
                        Link[4] = Outlay;
                        Link.AndOrRF(4, KeepAllFieldFlags, DerivedFieldFlag);
                    }
                    return;

                case 5:
                    Link = T1TaxUtil.CreateLink(CapGain, Client.S3BondsTable);
                    if (Link != null)
                    {
                        Link[1] = Shares;
                        // Bond tables also receive CapGain field 3, so their proceeds, ACB and
                        // outlay sit one column further right than in the share table.
                        Link[2] = CapGain[3];
                        Link.S[1] = CapGain.S[0];
                        Link[3] = CapGain[4];
                        Link[4] = Proceeds;
                        Link[5] = ACB;
                        Link[6] = Outlay;
                    }
                    return;

                case 6:
                    Link = T1TaxUtil.CreateLink(CapGain, Client.S3MortgageTable);
                    if (Link != null)
                    {
                        Link.S[1] = CapGain.S[0];
                        Link.S[2] = CapGain.S[1];
                        Link[1] = CapGain[4];
                        Link[2] = Proceeds;
                        Link[3] = ACB;
                        Link[4] = Outlay;
                    }
                    return;

                case 7:
                    Link = T1TaxUtil.CreateLink(CapGain, Client.S3PersonalPropertyTable);
                    if (Link != null)
                    {
                        Link.S[1] = CapGain.S[0];
                        Link.AndOrRF(1, KeepAllFieldFlags, DerivedFieldFlag);
                        Link[1] = CapGain[4];
                        Link[2] = Proceeds;
                        Link[3] = ACB;
                        Link[4] = Outlay;
                    }
                    return;

                case 8:
                    Link = T1TaxUtil.CreateLink(CapGain, Client.S3LPPTable);
                    if (Link != null)
                    {
                        Link.S[1] = CapGain.S[0];
                        Link[1] = CapGain[4];
                        Link[2] = Proceeds;
                        Link[3] = ACB;
                        Link[4] = Outlay;
                    }
                    return;

                case 9:
                    Link = T1TaxUtil.CreateLink(CapGain, Client.S3QFPTable2);
                    if (Link != null)
                    {
                        Link.S[1] = CapGain.S[0];
                        Link.S[2] = CapGain.S[1];
                        Link[1] = CapGain[4];
                        Link[2] = Proceeds;
                        Link[3] = ACB;
                        Link[4] = Outlay;
                    }
                    return;

                case 11:
                    Link = T1TaxUtil.CreateLink(CapGain, Client.T1170SharesTable);
                    if (Link != null)
                    {
                        // The T1170 tables start at column 0 and also take CapGain field 32:
                        // column 6 for shares and column 7 for bonds.
                        Link[0] = Shares;
                        Link.S[0] = CapGain.S[0];
                        Link[1] = CapGain[4];
                        Link[2] = Proceeds;
                        Link[3] = ACB;
                        Link[4] = Outlay;
                        Link[6] = CapGain[32];
                    }
                    return;

                case 12:
                    Link = T1TaxUtil.CreateLink(CapGain, Client.T1170BondsTable);
                    if (Link != null)
                    {
                        Link[0] = Shares;
                        Link[1] = CapGain[3];
                        Link.S[0] = CapGain.S[0];
                        Link[2] = CapGain[4];
                        Link[3] = Proceeds;
                        Link[4] = ACB;
                        Link[5] = Outlay;
                        Link[7] = CapGain[32];
                    }
                    return;

                case 14:
                    Link = T1TaxUtil.CreateLink(CapGain, Client.S3QFPTable1);
                    if (Link != null)
                    {
                        Link.S[1] = CapGain.S[0];
                        Link.S[2] = CapGain.S[1];
                        Link[1] = CapGain[4];
                        Link[2] = Proceeds;
                        Link[3] = ACB;
                        Link[4] = Outlay;
                        Link.AndOrRF(4, KeepAllFieldFlags, DerivedFieldFlag);
                    }
                    return;
            }
        }

        /// <summary>
        /// Undoes CalcSlipIncome_CapGainsSlips_AssignIt for the same B[0] code, removing the link
        /// only when FindLinkSingle finds one in that table.
        /// </summary>
        public static void CalcSlipIncome_CapGainsSlips_UnAssignIt(T12011Client Client, TSingleGroup CapGain)
        {
            switch (Convert.ToInt32(CapGain.B[0]))
            {
                case 1:
                    if (CapGain.FindLinkSingle(Client.S3QSBCSTable) != null)
                    {
                        CapGain.RemoveLink(Client.S3QSBCSTable);
                    }
                    return;

                case 2:
                    if (CapGain.FindLinkSingle(Client.S3QFPTable1) != null)
                    {
                        CapGain.RemoveLink(Client.S3QFPTable1);
                    }
                    return;

                case 3:
                case 10:
                    if (CapGain.FindLinkSingle(Client.S3SharesTable) != null)
                    {
                        CapGain.RemoveLink(Client.S3SharesTable);
                    }
                    return;

                case 4:
                case 13:
                    if (CapGain.FindLinkSingle(Client.S3RealEstateTable) != null)
                    {
                        CapGain.RemoveLink(Client.S3RealEstateTable);
                    }
                    return;

                case 5:
                    if (CapGain.FindLinkSingle(Client.S3BondsTable) != null)
                    {
                        CapGain.RemoveLink(Client.S3BondsTable);
                    }
                    return;

                case 6:
                    if (CapGain.FindLinkSingle(Client.S3MortgageTable) != null)
                    {
                        CapGain.RemoveLink(Client.S3MortgageTable);
                    }
                    return;

                case 7:
                    if (CapGain.FindLinkSingle(Client.S3PersonalPropertyTable) != null)
                    {
                        CapGain.RemoveLink(Client.S3PersonalPropertyTable);
                    }
                    return;

                case 8:
                    if (CapGain.FindLinkSingle(Client.S3LPPTable) != null)
                    {
                        CapGain.RemoveLink(Client.S3LPPTable);
                    }
                    return;

                case 9:
                    if (CapGain.FindLinkSingle(Client.S3QFPTable2) != null)
                    {
                        CapGain.RemoveLink(Client.S3QFPTable2);
                    }
                    return;

                case 11:
                    if (CapGain.FindLinkSingle(Client.T1170SharesTable) != null)
                    {
                        CapGain.RemoveLink(Client.T1170SharesTable);
                    }
                    return;

                case 12:
                    if (CapGain.FindLinkSingle(Client.T1170BondsTable) != null)
                    {
                        CapGain.RemoveLink(Client.T1170BondsTable);
                    }
                    return;

                // Code 14 leaves the switch, unlike every other case, and reaches the S3QFPTable1
                // removal after it, the same table that code 2 clears; unknown codes return
                // without removing anything.
                case 14:
                    break;

                default:
                    return;
            }
            if (CapGain.FindLinkSingle(Client.S3QFPTable1) != null)
            {
                CapGain.RemoveLink(Client.S3QFPTable1);
            }
        }
    }
}
