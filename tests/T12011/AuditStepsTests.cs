using System.Linq;
using Intuit.Tax.Canada.T12011.Client;
using Intuit.Tax.Engine.Group;
using ProFileTL.Field;
using ProFileTL.Group;
using Xunit;
using static Tests.T12011.Returns;

namespace Tests.T12011
{
    // Job: the return's audits (AuditT1, which the calculation runs), as the host runs them: the module (licence checks
    // on) makes the file, the editor enters the fields (flagged as the user's), the module calculates; the audits raised
    // are on the return (TGPClient.Audits). Limits from 2011's constants.
    public class AuditStepsTests
    {
        // The audits of that id raised on the return, as (group, field) pairs.
        static (ISingleGroup, int)[] Raised(T12011Client client, int auditID) =>
            client.Audits.Where(a => a.AuditID == auditID).Select(a => (a.Group, a.Index)).ToArray();

        [Fact]
        public void Schedule7RepaymentsAboveTheirLimitsAndAttendantCareWithoutADisabilityAreAudited()
        {
            var file = NewReturn(5, 52000m, 10400m);
            var client = (T12011Client)file.GPClient;
            // Schedule 7: the Home Buyers' Plan (16) above its 25,000 limit and the Lifelong Learning Plan (15) at its
            // 10,000 limit (Schedule7HBPLimit, Schedule7LLPLimit).
            Enter(client.Schedule7, 16, 25000.01m);
            Enter(client.Schedule7, 15, 10000m);
            // T929: attendant care paid (row 0) with no disability claimed (T1Info B0 = 0).
            Enter(client.T929AttendantCareTable.GetBlank(), 0, 3000m);
            file.Calculate();
            Assert.Equal(new[] { ((ISingleGroup)client.Schedule7, 16) }, Raised(client, T12011Main.adSchedule7ExcessHBP));
            Assert.Empty(Raised(client, T12011Main.adSchedule7ExcessLLP));   // only an excess is flagged
            // Once on the row, once on the disability question.
            Assert.Equal(new[] { ((ISingleGroup)client.T929AttendantCareTable[0], 0), (client.T1Info, 0) }, Raised(client, T12011Main.adT929ImpairmentOnly));
        }

        [Fact]
        public void AdoptionClaimedFederallyButNotOnTheProvincialCreditsIsAudited()
        {
            // Ontario: 5,000 of adoption expenses (T1OtherCredits 70) for one child, all claimed federally (79: 100%),
            // so the eligible amount (78) is 5,000 (the expenses, under 11,128 a child); the Ontario claim percentage
            // (ONCredits 101) is left empty, then 100%.
            foreach (decimal ontarioClaim in new[] { 0m, 100m })
            {
                var file = NewReturn(5, 52000m, 10400m);
                var client = (T12011Client)file.GPClient;
                TSingleGroup child = client.T1OtherCreditsAdoptionExpenses.GetBlank();
                child.S[0] = "Child"; child.SF[0] |= GlobalFieldFlagType.fAllUser;
                Enter(client.T1OtherCredits, 70, 5000m);
                Enter(client.T1OtherCredits, 79, 100m);
                if (ontarioClaim > 0)
                    Enter(client.ONCredits, 101, ontarioClaim);
                file.Calculate();
                Assert.Equal(5000m, client.T1OtherCredits[78]);
                // Claimed on the Ontario credits too: no audit.
                Assert.Equal(ontarioClaim > 0 ? new (ISingleGroup, int)[0] : new[] { ((ISingleGroup)client.ONCredits, 101) },
                    Raised(client, T12011Main.adAdoptionFedNotProv));
            }
        }

        [Fact]
        public void TheProvinceOfResidencesSchedules2AAnd11AreAudited()
        {
            // Ontario, taxable income 52,000 (line 260), above Ontario's lowest bracket (37,774).
            var file = NewReturn(5, 52000m, 10400m);
            var client = (T12011Client)file.GPClient;
            // Schedule 2A: amounts transferred from another person's infirmity (17 and 18), and 500 designated (15)
            // with no spouse to transfer from (25 stays 0). The same entries on British Columbia's are not looked at.
            foreach (TSingleGroup s2A in new[] { client.ONS2A, client.BCS2A })
            {
                Enter(s2A, 17, 1000m);
                Enter(s2A, 18, 1000m);
                Enter(s2A, 15, 500m);
            }
            // Schedule 11: 100,000 of unused tuition from earlier years (10), more than the Ontario tax can use, so
            // some is left unused (13).
            Enter(client.ONS11, 10, 100000m);
            file.Calculate();
            Assert.True(client.ONS11[13] > 0);
            Assert.Equal(new[] { ((ISingleGroup)client.ONS2A, 18) }, Raised(client, T12011Main.adS2ATransferFromOtherInfirmation));
            Assert.Equal(new[] { ((ISingleGroup)client.ONS2A, 15) }, Raised(client, T12011Main.adProvS2ADesignatedExceedsTransfer));
            Assert.Equal(new[] { ((ISingleGroup)client.ONS11, 5) }, Raised(client, T12011Main.adSchedule11TaxableIncome));

            // Taxable income 30,000, within the lowest bracket: unused tuition left is no sign of a wrong claim.
            file = NewReturn(5, 30000m, 6000m);
            client = (T12011Client)file.GPClient;
            Enter(client.ONS11, 10, 100000m);
            file.Calculate();
            Assert.True(client.ONS11[13] > 0);
            Assert.Empty(Raised(client, T12011Main.adSchedule11TaxableIncome));
        }

        [Fact]
        public void AT5013SlipsFifteenCharacterBusinessNumberGivesItsNineDigitsWithoutAnAudit()
        {
            // Quebec, with T1Info B27 set (under which a malformed number is audited): a T5013 slip of an agent (B1 = 3)
            // whose business number (S6) has the usual form, 9 digits, 2 program letters and 4 digits.
            var file = NewReturn(6, 45000m);
            var client = (T12011Client)file.GPClient;
            Enter(client.T1Info, 27, (byte)1);
            TSingleGroup slip = client.T5013Table.GetBlank();
            Enter(slip, 1, (byte)3);
            Enter(slip, 6, "123456789RZ0001");
            CalculateTP1(file);
            Assert.Equal("123456789", client.TP1EFILE.S[10]);
            Assert.Empty(Raised(client, T12011Main.adT5013PartnerShipNumberFormat));
        }
    }
}
