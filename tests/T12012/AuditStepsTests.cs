using System;
using System.Linq;
using Intuit.Tax.Canada.T12012.Client;
using Intuit.Tax.Engine.File;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.ProfileSupport.Misc;
using ProFileTL.Field;
using ProFileTL.Group;
using Xunit;
using static Tests.T12012.Returns;

namespace Tests.T12012
{
    // Job: the return's audits, raised by the module's own calculation as the host runs it (file.Calculate() runs
    // T1Calculate, whose audit step is AuditT1): each test fills the forms as the editor does (fields flagged as the
    // user's) and looks for the audit among those the calculation recorded on the return (the engine stand-in's Audits).
    public class AuditStepsTests
    {
        static decimal Date(int year, int month, int day) => TDateTime.DateTimeToDecimal(new DateTime(year, month, day));

        static bool Raised(T12012Client c, int auditID, ISingleGroup group, int index) =>
            c.Audits.Any(a => a.AuditID == auditID && a.Group == group && a.Index == index);
        static bool Raised(T12012Client c, int auditID) => c.Audits.Any(a => a.AuditID == auditID);

        [Fact]
        public void FormEntriesBeyondTheirRulesAreAudited()
        {
            int[] audits = { T12012Main.adSchedule7ExcessHBP, T12012Main.adSchedule7ExcessLLP, T12012Main.adRC310PleaseComplete, T12012Main.adRC310PleaseComplete2,
                T12012Main.adT929ImpairmentOnly, T12012Main.adMissingStatusChangedDate, T12012Main.adSchedule8ElectionMonth };
            var plain = NewReturn(5, 52000m, 9000m);
            plain.Calculate();
            Assert.DoesNotContain(((T12012Client)plain.GPClient).Audits, a => audits.Contains(a.AuditID));

            var file = NewReturn(5, 52000m, 9000m);
            var c = (T12012Client)file.GPClient;
            Enter(c.Schedule7, 16, 30000m);                 // home buyers' withdrawal above the 25,000 limit (2012 figures)
            Enter(c.Schedule7, 15, 10000m);                 // lifelong learning withdrawal at its 10,000 limit: not above it
            Enter(c.RC310, 1, (byte)1);                     // RC310 taken from the T1212's 1,000 (its line 1, field 2),
            Enter(c.T1212, 4, 1000m);                       // lines 3 (4) and 6 (8) left blank
            Enter(c.T929AttendantCareTable.GetBlank(), 0, 500m);   // attendant care with no impairment (T1Info byte 0 blank)
            Enter(c.Schedule5, 5, (byte)1);                 // marital status changed, its date (T1Info 0) blank
            Enter(c.T2204, 0, (byte)1);                     // CPP election (Schedule 8 byte 2) dated in June (T2204 37) ...
            Enter(c.T2204, 37, Date(2012, 6, 1));
            Enter(c.T2204, 36, 3m);                         // ... and month 3 given as its month (Schedule 8 field 25)
            file.Calculate();
            Assert.True(Raised(c, T12012Main.adSchedule7ExcessHBP, c.Schedule7, 16));
            Assert.False(Raised(c, T12012Main.adSchedule7ExcessLLP));
            Assert.True(Raised(c, T12012Main.adRC310PleaseComplete, c.RC310, 4));
            Assert.True(Raised(c, T12012Main.adRC310PleaseComplete2, c.RC310, 8));
            Assert.True(Raised(c, T12012Main.adT929ImpairmentOnly, c.T929AttendantCareTable[0], -1));
            Assert.True(Raised(c, T12012Main.adT929ImpairmentOnly, c.T1Info, -1));
            Assert.True(Raised(c, T12012Main.adMissingStatusChangedDate));
            Assert.True(Raised(c, T12012Main.adSchedule8ElectionMonth, c.Schedule8, 25));
        }

        [Fact]
        public void ProvincialClaimsAreAuditedOnTheProvinceOfResidence()
        {
            // The same claims on an Ontario and on a British Columbia return: the federal adoption claim (one child,
            // 5,000 of expenses, 100 percent claimed) with no provincial share claimed, 2,000 designated on Ontario's
            // Schedule 2A with nothing to transfer (no spouse), and 100,000 of Ontario tuition carried forward.
            Func<byte, TGPFile> claims = province =>
            {
                var f = NewReturn(province, 52000m, 9000m);
                var r = (T12012Client)f.GPClient;
                TSingleGroup child = r.T1OtherCreditsAdoptionExpenses.GetBlank();
                child.S[0] = "Lee"; child.SF[0] |= GlobalFieldFlagType.fAllUser;
                Enter(r.T1OtherCredits, 70, 5000m);
                Enter(r.T1OtherCredits, 79, 100m);
                Enter(r.ONS2A, 15, 2000m);
                Enter(r.ONS11, 10, 100000m);
                f.Calculate();
                return f;
            };
            var on = (T12012Client)claims(5).GPClient;
            Assert.True(Raised(on, T12012Main.adAdoptionFedNotProv, on.ONCredits, 101));
            Assert.True(Raised(on, T12012Main.adProvS2ADesignatedExceedsTransfer, on.ONS2A, 15));
            // Taxable income 52,000 is above Ontario's lowest bracket (39,020) with tuition left to carry forward.
            Assert.True(on.ONS11[13] > 0);
            Assert.True(Raised(on, T12012Main.adSchedule11TaxableIncome, on.ONS11, 5));

            var bc = (T12012Client)claims(1).GPClient;
            Assert.True(Raised(bc, T12012Main.adAdoptionFedNotProv, bc.BCCredits, 101));
            Assert.False(Raised(bc, T12012Main.adProvS2ADesignatedExceedsTransfer));
            Assert.False(Raised(bc, T12012Main.adSchedule11TaxableIncome));
        }

        [Fact]
        public void CCAClaimedWithNoTaxToPayIsAudited()
        {
            // A business statement (T2125) with a class 8 of 10,000: CCA of 20 percent, 2,000, claimed on line 9936 (43).
            Func<decimal, T12012Client> business = income =>
            {
                var f = NewReturn(5, income, 0m);
                var r = (T12012Client)f.GPClient;
                TSingleGroup statement = r.T2125[0];
                statement.S[3] = "Consulting"; statement.SF[3] |= GlobalFieldFlagType.fAllUser;
                Enter(statement, 1, Date(2012, 1, 1));
                Enter(statement, 2, Date(2012, 12, 31));
                TSingleGroup ccaClass = r.T2125CCAClass[0].GetBlank();
                Enter(ccaClass, 0, 8m);
                Enter(ccaClass, 1, 10000m);
                f.Calculate();
                return r;
            };
            // 10,000 of T4 income less the 2,000 of CCA: no basic federal tax (Schedule 1 line 429) under the 10,822
            // basic personal amount.
            var low = business(10000m);
            Assert.Equal(new[] { 2000m, 0m }, new[] { low.T2125[0][43], low.Schedule1[15] });
            Assert.True(Raised(low, T12012Main.adCCANoClaimIfNoTaxToPay, low.T2125[0], 43));
            // 52,000: basic federal tax to pay, the claim stands.
            var high = business(52000m);
            Assert.True(high.Schedule1[15] > 0);
            Assert.False(Raised(high, T12012Main.adCCANoClaimIfNoTaxToPay));
        }

        [Fact]
        public void EIOverpaymentOnAReturnFiledThreeYearsLateIsAudited()
        {
            // 1,000 of EI premiums deducted on 10,000 of earnings, which owe 183 (1.83 percent): 817 overpaid, on line
            // 450 (T1 320; entered as the T2204 step works it out from the T4). The return is signed (T1Info 7) in
            // time, or after the end of 2015, when the overpayment can no longer be refunded.
            Func<decimal, T12012Client> signed = date =>
            {
                var f = NewReturn(5, 10000m, 0m);
                var r = (T12012Client)f.GPClient;
                Enter(r.T4Table[0], 4, 1000m);
                Enter(r.T1, 320, 817m);
                Enter(r.T1Info, 7, date);
                f.Calculate();
                return r;
            };
            var onTime = signed(Date(2013, 4, 30));
            Assert.False(Raised(onTime, T12012Main.adNonRefundableEIOverpayment));
            var late = signed(Date(2016, 1, 15));
            Assert.Equal(817m, late.T1[320]);
            Assert.True(Raised(late, T12012Main.adNonRefundableEIOverpayment, late.T1, 320));
        }

        [Fact]
        public void EFileRecordBuiltAfterTheEFileOpeningHasNoError10020()
        {
            // 10020 is for a record made before the e-file program opens (49 days after the year's end), long past.
            var file = NewReturn(5, 52000m, 9000m);
            file.Calculate();
            int[] errors = new int[0];
            string xml = string.Empty;
            ((T12012Client)file.GPClient).BuildRTURecord(ref errors, false, ref xml, false, false, false, null, null);
            Assert.DoesNotContain(10020, errors);
        }
    }
}
