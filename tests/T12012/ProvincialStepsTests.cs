using System;
using Intuit.Tax.Canada.T12012.Client;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.ProfileSupport.Misc;
using ProFileTL.Field;
using Xunit;
using static Tests.T12012.Returns;

namespace Tests.T12012
{
    // The provincial steps of the 2012 calculation that the first commit wrote and the calculation now runs: a return
    // made by the module (licence checks on), the fields entered as the user's, calculated as the host calculates it.
    public class ProvincialStepsTests
    {
        [Fact]
        public void LineFourSeventyNineTakesTheBCTrainingAndThePEFirefighterCredits()
        {
            // BC: a T1014-2 worksheet with 10,000 of eligible salary (4): 20% of it, 2,000, within the 5,250 basic
            // maximum (7); T1014-2 line 3 totals the worksheets, BC479 takes it (89) to its total, line 479 (T1 326).
            var bc = NewReturn(1, 30000m);
            var b = (T12012Client)bc.GPClient;
            b.T10142Worksheet.AddCombination(FieldFlags.None);
            Enter(b.T10142Worksheet[0], 4, 10000m);
            bc.Calculate();
            Assert.Equal(new[] { 2000m, 2000m, 2000m }, new[] { b.T10142Worksheet[0][7], b.T10142[3], b.BC479[89] });
            Assert.Equal(2000m, b.T1[326]);

            // PE: a volunteer firefighter (Schedule 1 line 362) gets PE428's 500 firefighter credit (170) on line 479.
            var pe = NewReturn(9, 30000m);
            var p = (T12012Client)pe.GPClient;
            Enter(p.Schedule1, 3, (byte)1);
            pe.Calculate();
            Assert.Equal(new[] { 500m, 500m }, new[] { p.PE428[170], p.T1[326] });
        }

        [Fact]
        public void BCEnhancedTrainingCreditRoomUsedUpGivesNoNegativeCredit()
        {
            // The enhanced T1014-2 credit (B1 Yes) with prior claims (15) of 9,000, above the 7,875 maximum: the room
            // (18) is zero, not -3,125, so the enhanced credit (26) is nil and the basic 2,000 still reaches line 479.
            var bc = NewReturn(1, 30000m);
            var b = (T12012Client)bc.GPClient;
            b.T10142Worksheet.AddCombination(FieldFlags.None);
            Enter(b.T10142Worksheet[0], 4, 10000m);
            Enter(b.T10142Worksheet[0], 1, (byte)1);
            Enter(b.T10142Worksheet[0], 15, 9000m);
            bc.Calculate();
            Assert.Equal(new[] { 0m, 0m, 2000m }, new[] { b.T10142Worksheet[0][18], b.T10142Worksheet[0][26], b.T10142[3] });
            Assert.Equal(2000m, b.T1[326]);
        }

        [Fact]
        public void ManitobaCaregiverWorksheetIsWorked()
        {
            // MB479 primary caregiver worksheet: each row's days (0) give the 1,275 maximum over 365 days (1), the
            // rows are numbered (2), a blank row is kept at the end; the total is at most three maximums.
            var mb = NewReturn(4, 30000m);
            var m = (T12012Client)mb.GPClient;
            Enter(m.MB479WorksheetTable.GetBlank(), 0, 365m);
            Enter(m.MB479WorksheetTable.GetBlank(), 0, 73m);
            mb.Calculate();
            Assert.Equal(3, m.MB479WorksheetTable.GroupCount);
            Assert.Equal(new[] { 1275m, 1m, 255m, 2m }, new[] { m.MB479WorksheetTable[0][1], m.MB479WorksheetTable[0][2],
                m.MB479WorksheetTable[1][1], m.MB479WorksheetTable[1][2] });   // 73 x 1,275 / 365 = 255
            Assert.Equal(1530m, m.MB479Worksheet[0]);
        }

        [Fact]
        public void ScheduleElevenTaxableIncomeAboveTheLowestBracketIsTheTaxAtTheLowestRate()
        {
            // Ontario, 2012: at or below the first bracket (39,020) line 5 of ON(S11) is the taxable income.
            var low = NewReturn(5, 30000m);
            var l = (T12012Client)low.GPClient;
            low.Calculate();
            Assert.Equal(30000m, l.ONS11[5]);
            // Above it, ON428's tax on taxable income (35) turned back into income at 5.05%: the table's 1,971 on
            // 39,020 and 9.15% of 12,980 = 3,158.67, x 100 / 5.05 = 62,547.92.
            var high = NewReturn(5, 52000m);
            var h = (T12012Client)high.GPClient;
            high.Calculate();
            Assert.Equal(3158.67m, h.ON428[35]);
            Assert.Equal(62547.92m, h.ONS11[5]);
        }

        [Fact]
        public void QuebecForeignTaxCreditLinesOfT1FTC()
        {
            // A Quebec resident's T1FTC copy (Quebec's own credit is on the TP1): no provincial credit (84), line 83 is
            // line 80 (100), line 93 line 90 (300), line 94 55% of line 79 (1,000) plus line 64 (200) less 93: 450.
            var file = NewReturn(6, 30000m);
            var c = (T12012Client)file.GPClient;
            c.T1FTC.AddCombination(FieldFlags.None);
            TSingleGroup ftc = c.T1FTC[0];
            Enter(ftc, 80, 100m);
            Enter(ftc, 90, 300m);
            Enter(ftc, 49, 1000m);                                                         // 79 takes it (69)
            Enter(ftc, 64, 200m);
            file.Calculate();
            Assert.Equal(new[] { 100m, 0m, 300m, 450m }, new[] { ftc[83], ftc[84], ftc[93], ftc[94] });
        }

        [Fact]
        public void WorkingIncomeTaxBenefitOnlyForTheEligible()
        {
            // Ontario, single, 8,000 of employment income: WITB (Schedule 6 line 453, T1 336) is 25% of the working
            // income above 3,000 (1,250), at most 944, not reduced below 10,711 of net income (the 2012 figures).
            var alive = NewReturn(5, 8000m);
            var a = (T12012Client)alive.GPClient;
            alive.Calculate();
            Assert.Equal(944m, a.T1[336]);
            // Died in March 2012 (T1Info 4): not eligible (a date of death must be in July or later).
            var died = NewReturn(5, 8000m);
            var d = (T12012Client)died.GPClient;
            Enter(d.T1Info, 4, new TDateTime(new DateTime(2012, 3, 15)));
            died.Calculate();
            Assert.Equal(0m, d.T1[336]);
        }
    }
}
