using Intuit.Tax.Canada.T12012.Client;
using Intuit.Tax.Engine.File;
using Intuit.Tax.Engine.Group;
using ProFileTL.Field;
using Xunit;

namespace Tests.T12012
{
    // The farm statement (AgriStability, T1164) of a coupled return, calculated as the host calculates it.
    public class FarmTests
    {
        [Fact]
        public void CoupledFarmStatementCopiesTheClientsCodesToTheSpouse()
        {
            var file = Returns.NewReturn(5, 52000m);                                      // Ontario, T4 box 14
            var client = (T12012Client)file.GPClient;
            file.AddSpouse();
            var spouse = (T12012Client)file.GPSpouse;
            Returns.Enter(spouse.T1Info, 1, "193456787");                                 // SIN
            Returns.Enter(spouse.T1Info, 3, "Paul");                                      // first name
            Returns.Enter(client.T1164[client.T1164.AddCombination(FieldFlags.None)], 3, "Farm");
            // The program code tables: code (value 0) and amount (value 1); the description (string 0) is the code's.
            TSingleGroup wheat = client.T1164QualifyingIncome[0].GetBlank();
            Returns.Enter(wheat, 0, 9371m);                                               // wheat
            Returns.Enter(wheat, 1, 12000m);
            TSingleGroup fertilizer = client.T1164QualifyingExpenses[0].GetBlank();
            Returns.Enter(fertilizer, 0, 9662m);                                          // fertilizers and lime
            Returns.Enter(fertilizer, 1, 2500m);
            file.Couple();
            file.Calculate();
            // The descriptions come from the form set's code list (string 60000 + code).
            Assert.Equal("Wheat", client.T1164QualifyingIncome[0][0].S[0]);
            // The spouse's tables hold the client's rows (code, amount, description), then the blank line.
            TExpandingGroup income = spouse.T1164QualifyingIncome[0], expenses = spouse.T1164QualifyingExpenses[0];
            Assert.Equal(new[] { 2, 2 }, new[] { income.GroupCount, expenses.GroupCount });
            Assert.Equal(new[] { 9371m, 12000m, 9662m, 2500m }, new[] { income[0][0], income[0][1], expenses[0][0], expenses[0][1] });
            Assert.Equal(new[] { "Wheat", "Fertilizers and lime" }, new[] { income[0].S[0], expenses[0].S[0] });
        }

        [Fact]
        public void EFileOfAFarmSendsTheCropYearEndPriceWithTwoDecimals()
        {
            var file = Returns.NewReturn(5, 52000m);                                      // Ontario, T4 box 14
            var client = (T12012Client)file.GPClient;
            int copy = client.T1164.AddCombination(FieldFlags.None);
            Returns.Enter(client.T1164[copy], 3, "Farm");
            TSingleGroup wheat = client.T1164QualifyingIncome[copy].GetBlank();
            Returns.Enter(wheat, 0, 9371m);                                               // wheat
            Returns.Enter(wheat, 1, 12000m);
            Returns.Enter(client.T1163[copy], 30, (byte)1);                               // the T1274 asked for
            TSingleGroup crop = client.T1CAISCropInventory[copy].GetBlank();
            Returns.Enter(crop, 0, 9371m);                                                // wheat, 80 acres,
            Returns.Enter(crop, 2, 80m);
            Returns.Enter(crop, 12, 12.5m);                                               // at $12.50 at year end
            file.Calculate();
            int[] errors = new int[0];
            string xml = string.Empty;
            client.BuildRTURecord(ref errors, false, ref xml, false, false, false, null, null);
            Assert.Contains("<sfd:CropYearEndPriceAmount>1250</sfd:CropYearEndPriceAmount>", xml);
        }
    }
}
