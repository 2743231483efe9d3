using System;
using Intuit.Tax.Canada.T12011.Client;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.ProfileSupport.Misc;
using ProFileTL.Field;
using Xunit;
using static Tests.T12011.Returns;

namespace Tests.T12011
{
    // The provincial steps joined to the calculation, as the host runs it: the module (licence checks on) makes the
    // file, the editor enters the fields (flagged as the user's), the module calculates. Figures from 2011's
    // constants (CurrentYearTaxConstants).
    public class ProvincialStepsTests
    {
        [Fact]
        public void ManitobaMiningCreditIsLimitedByTheTaxOfThisCalculation()
        {
            // A T101 with 5,000 of Manitoba mining exploration (14): the T1241 credit is 30% of it, 1,500, within the
            // tax left on MB428 line 169 as this calculation sets it, and comes off the tax on line 108.
            var file = NewReturn(4, 60000m);
            var c = (T12011Client)file.GPClient;
            Enter(c.T101Table.GetBlank(), 14, 5000m);
            file.Calculate();
            Assert.True(c.MB428[169] > 1500m);
            Assert.Equal(new[] { c.MB428[169], 1500m, 1500m }, new[] { c.T1241[5], c.T1241[6], c.MB428[108] });
        }

        [Fact]
        public void BritishColumbiaFamilyBonusFormIsWorkedForTheBenefitRecipient()
        {
            // The child tax benefit recipient (T1ChildTaxBenefit B0, set on a new file) with one child on the benefit
            // form's table and 20,000 of employment income.
            foreach (var (province, abbreviation) in new[] { ((byte)1, "BC"), ((byte)2, "AB") })
            {
                var file = NewReturn(province, 20000m, mailingProvince: abbreviation);
                var c = (T12011Client)file.GPClient;
                TSingleGroup child = c.T1ChildTaxBenefitTable.GetBlank();
                child.S[1] = "Lea"; child.SF[1] |= GlobalFieldFlagType.fAllUser;
                Enter(child, 1, new TDateTime(new DateTime(2005, 3, 1)));
                file.Calculate();
                TSingleGroup bc = c.T1BCCTB;
                if (province == 1)
                {
                    Assert.Equal(1, bc.B[0]);                                            // resident of BC
                    Assert.Equal(1, c.T1BCChildTaxBenefitTable.GroupCount);
                    // One child: 111 a month, 1,332 a year; family bonus 1,937; the basic amount less the bonus is nil.
                    Assert.Equal(new[] { 1m, 1332m, 1937m, 0m }, new[] { bc[36], bc[1], bc[42], bc[43] });
                    // Earned income benefit 113: earnings (T778 line 36, 20,000) above 3,750 up to 10,000, over 6,250,
                    // are the whole of it; no reduction on the family income. Annual 113, monthly 113 / 12.
                    Assert.Equal(new[] { 20000m, 113m, 113m, 113m, 9.42m }, new[] { bc[12], bc[44], bc[53], bc[22], bc[23] });
                }
                else
                {
                    // Outside BC nothing is counted: no child, no benefit.
                    Assert.Equal(0, bc.B[0]);
                    Assert.Equal(new[] { 0m, 0m, 0m }, new[] { bc[36], bc[1], bc[22] });
                }
            }
        }

        [Fact]
        public void ProvincialSchedule11TaxableIncomeAboveTheLowestBracketIsTheTaxWorkedBack()
        {
            // Ontario S11 line 5: up to the lowest bracket (37,774) the taxable income as it is; above it the tax on
            // taxable income (ON428 line 35) over the lowest rate, 5.05%.
            var low = NewReturn(5, 30000m, mailingProvince: "ON");
            low.Calculate();
            Assert.Equal(30000m, ((T12011Client)low.GPClient).ONS11[5]);
            var high = NewReturn(5, 52000m, mailingProvince: "ON");
            high.Calculate();
            var c = (T12011Client)high.GPClient;
            // 1,908 on 37,774 + 9.15% of 14,226 = 3,209.68; 3,209.68 / 5.05% = 63,558.02.
            Assert.Equal(new[] { 52000m, 3209.68m, 63558.02m }, new[] { c.T1[133], c.ON428[35], c.ONS11[5] });
        }

        [Fact]
        public void ManitobaCaregiverWorksheetProratesTheMaximumByDays()
        {
            var file = NewReturn(4, 30000m, mailingProvince: "MB");
            var c = (T12011Client)file.GPClient;
            // Days of care for two recipients, and an empty row between them.
            Enter(c.MB479WorksheetTable.GetBlank(), 0, 73m);
            c.MB479WorksheetTable.GetBlank();
            Enter(c.MB479WorksheetTable.GetBlank(), 0, 365m);
            file.Calculate();
            // 1,275 a recipient, by days over 365: 73 days 255.00, the whole year 1,275.00, 1,530 in all; the empty row
            // goes, a blank row is left at the end, and the rows are numbered.
            var rows = c.MB479WorksheetTable;
            Assert.Equal(3, rows.GroupCount);
            Assert.Equal(new[] { 73m, 255m, 1m, 365m, 1275m, 2m, 0m, 0m, 3m },
                new[] { rows[0][0], rows[0][1], rows[0][2], rows[1][0], rows[1][1], rows[1][2], rows[2][0], rows[2][1], rows[2][2] });
            Assert.Equal(1530m, c.MB479Worksheet[0]);
        }

        [Fact]
        public void WorkingIncomeTaxBenefitOnlyForAnEligibleResident()
        {
            // A single worker with 8,000 of working income: 25% of the 5,000 above 3,000, at most 944, no reduction
            // below 10,711 of net income (Schedule 6 line 453).
            var file = NewReturn(5, 8000m, mailingProvince: "ON");
            file.Calculate();
            var c = (T12011Client)file.GPClient;
            Assert.Equal(new[] { 944m, 944m }, new[] { c.Schedule6[18], c.T1[336] });
            // The same worker who left Canada during the year (date of departure, T1Info 6) has no claim.
            var departed = NewReturn(5, 8000m, mailingProvince: "ON");
            c = (T12011Client)departed.GPClient;
            Enter(c.T1Info, 6, new TDateTime(new DateTime(2011, 9, 30)));
            departed.Calculate();
            Assert.Equal(new[] { 0m, 0m }, new[] { c.Schedule6[18], c.T1[336] });
        }
    }
}
