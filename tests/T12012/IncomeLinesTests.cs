using Intuit.Tax.Canada.T12012.Client;
using Intuit.Tax.Engine.Group;
using ProFileTL.Field;
using Xunit;
using static Tests.T12012.Returns;

namespace Tests.T12012
{
    // Income typed on slips, the other-income worksheet and the business and employment statements, through the
    // 2012 module's own calculation as the host runs it. Each return is an Ontario one with a T4 of 52,000.
    public class IncomeLinesTests
    {
        [Fact]
        public void SlipsAndTheOtherIncomeWorksheetReachTheirIncomeLines()
        {
            var file = NewReturn(5, 52000m, 9000m);
            var c = (T12012Client)file.GPClient;
            // The worksheet's three tables: other employment income 1,000, other pensions 2,000, other income 3,000.
            Enter(c.T1OtherIncOtherEmploymentIncome.GetBlank(), 0, 1000m);
            Enter(c.T1OtherIncOtherPensions.GetBlank(), 0, 2000m);
            Enter(c.T1OtherIncOtherIncome.GetBlank(), 0, 3000m);
            // A T4RIF (field 1) of 10,000; a T4A of 1,000 in each of fields 5, 6, 30, 35 and 42; a T5007 with 2,000 of
            // social assistance (field 1).
            Enter(c.T4RIFTable.GetBlank(), 1, 10000m);
            TSingleGroup t4a = c.T4ATable.GetBlank();
            foreach (int box in new[] { 5, 6, 30, 35, 42 })
                Enter(t4a, box, 1000m);
            Enter(c.T5007Table.GetBlank(), 1, 2000m);
            file.Calculate();
            // 104: 1,000; 115: 2,000 + 10,000 + 1,000 (T4A 42); 130: 3,000 + 4,000 (T4A 5, 6, 30, 35); 145: 2,000;
            // 150: 52,000 + 1,000 + 13,000 + 7,000 + 2,000.
            Assert.Equal(new[] { 1000m, 13000m, 7000m, 2000m, 75000m }, new[] { c.T1[22], c.T1[26], c.T1[36], c.T1[48], c.T1[51] });
        }

        [Fact]
        public void HomeUseAndTheRebateOnTheBusinessAndTheT777TotalOnLine229()
        {
            var file = NewReturn(5, 52000m, 9000m);
            var c = (T12012Client)file.GPClient;
            // A business: sales 50,000 (5), expenses 10,000 (22), net 40,000, all the client's. The GST/HST rebate
            // 500 (10); home: 20 of 100 square metres (25, 26), heat 5,000 (27), other home expenses 1,000.
            TSingleGroup business = c.T2125[c.T2125.AddCombination(FieldFlags.None)];
            business.S[3] = "Consulting";
            Enter(business, 5, 50000m); Enter(business, 22, 10000m);
            TSingleGroup home = c.T2125Client[0];
            Enter(home, 10, 500m); Enter(home, 25, 20m); Enter(home, 26, 100m); Enter(home, 27, 5000m);
            Enter(c.T2125OtherHomeExpenses[0].GetBlank(), 0, 1000m);
            // T777: two expense lines, 500 (105) and 1,500 (110).
            Enter(c.T777, 105, 500m); Enter(c.T777, 110, 1500m);
            file.Calculate();
            // 135: 40,000 + 500 less 20% of 6,000; the T777 total 2,000 is line 229.
            Assert.Equal(new[] { 39300m, 2000m, 2000m }, new[] { c.T1[38], c.T777[50], c.T1[115] });
        }

        [Fact]
        public void HomeUseBeyondTheBusinessIncomeCarriesForward()
        {
            var file = NewReturn(5, 52000m, 9000m);
            var c = (T12012Client)file.GPClient;
            // Net 1,000 (sales 5,000, expenses 4,000); home use: half of 6,000 (3,000).
            TSingleGroup business = c.T2125[c.T2125.AddCombination(FieldFlags.None)];
            business.S[3] = "Consulting";
            Enter(business, 5, 5000m); Enter(business, 22, 4000m);
            TSingleGroup home = c.T2125Client[0];
            Enter(home, 25, 50m); Enter(home, 26, 100m); Enter(home, 27, 6000m);
            file.Calculate();
            // 1,000 is claimed (135 = 0) and 2,000 carries forward.
            Assert.Equal(new[] { 0m, 2000m }, new[] { c.T1[38], home[40] });
        }

        [Fact]
        public void UCCBOfACoupleGoesToTheLowerNetIncome()
        {
            var file = NewReturn(5, 52000m, 9000m);
            var c = (T12012Client)file.GPClient;
            file.AddSpouse();
            var spouse = (T12012Client)file.GPSpouse;
            Enter(spouse.T1Info, 1, "193456787"); Enter(spouse.T1Info, 3, "Paul"); Enter(spouse.T1Info, 11, (byte)5);
            Enter(spouse.T4Table.GetBlank(), 1, 10000m);
            Enter(c.T1Info, 10, (byte)1); Enter(spouse.T1Info, 10, (byte)1);
            // 1,200 of UCCB entered on the client's return.
            Enter(c.UCCB, 0, 1200m);
            file.Couple();
            file.Calculate();
            // The spouse (10,000) reports it on line 117 on the first calculation: 150 = 11,200; the client's 117 is 0.
            Assert.Equal(new[] { 0m, 1200m, 11200m }, new[] { c.T1[19], spouse.T1[19], spouse.T1[51] });
        }
    }
}
