using System;
using System.Linq;
using Intuit.Tax.Canada.T12011.Client;
using Intuit.Tax.Canada.T12011.File;
using Intuit.Tax.Canada.T12011.Module;
using Intuit.Tax.Engine.File;
using Intuit.Tax.Engine.Form;
using ProFileTL;
using ProFileTL.Evaluator;
using ProFileTL.Field;
using ProFileTL.FormSet;
using Xunit;

namespace Tests.T12011
{
    // The module's jobs as the host runs them from T12011Module (licence checks on): start, field plug-ins,
    // the billing invoice, the tax plan and its graphs.
    public class JobsTests
    {
        class Entry : IArgument { public string S { get; set; } }

        [Fact]
        public void ModuleStartLoadsFormSetLanguagesOptionsAndTabs()
        {
            var module = new T12011Module();
            Assert.Equal(string.Empty, module.LaunchErrors);
            Assert.Equal("Summary", module.Strings[T12011Main.mstSummary]);
            var french = module.GetLanguageSet(LanguageType.French);
            Assert.Equal(",", french.FormatDecimalSeparator);
            Assert.Equal("Sommaire", french.Strings[T12011Main.mstSummary]);
            Assert.NotNull(((ProFileTL.Options.ITreeOption)module.TreeOption).Find(T12011Module.SlipDescriptionsKey));
            module.BuildAuditTabs(new TAuditTabCollection());
            Assert.Equal(12, module.AuditTabs.Count);
            Assert.Equal("Avertissements", french.Strings[module.AuditTabs[1].NameID]);
            var fieldTabs = new Intuit.Tax.Engine.Field.TFieldTabs();
            module.BuildFieldTabs(fieldTabs);
            Assert.Equal(new[] { T12011Main.fm2011T1 }, fieldTabs[1].FormList);
        }

        [Fact]
        public void RegisteredPlugInsListAndValidateSIN()
        {
            var module = new T12011Module();
            var client = (T12011Client)((TGPFile)module.CreateGPFile(false, false)).GPClient;
            var sinCode = TFieldCode.GetFieldCode(client.T1Info.GroupID, 0, 0, 1, FieldData.Alpha);
            var sin = client.GetFieldPlugIn("TSINFileProtection");
            string error = null;
            // The SIN is checked only under the office's protection option; then its check digit must hold.
            Assert.False(sin.Validate(client, sinCode, new Entry { S = "046454287" }, ref error));
            module.GlobalOptions.Option(OGlobalOptions.SocialInsuranceNoFileProtection).AsBoolean = true;
            Assert.False(sin.Validate(client, sinCode, new Entry { S = "046454286" }, ref error));
            Assert.True(sin.Validate(client, sinCode, new Entry { S = "046454287" }, ref error));
            Assert.Equal(module.Strings[T12011Main.mstPleaseEnterValidSIN], error);
            // Currencies in the language asked for come first, then the others.
            var currencies = client.GetFieldPlugIn("TCurrencyList").GetStringList(client, sinCode, TGPFormSet.FrenchLanguageID);
            Assert.Equal("É-U moyenne", currencies[0]);
            int english = 0;
            Assert.True(currencies.Find("US Average", ref english) && english > 0);
        }

        [Fact]
        public void FarmCodeListLeavesOutTheTablesExclusions()
        {
            var module = new T12011Module();
            var client = (T12011Client)((TGPFile)module.CreateGPFile(false, false)).GPClient;
            var code = TFieldCode.GetFieldCode(client.T1Info.GroupID, 0, 0, 1, FieldData.Numeric);
            // The qualifying income list holds the income codes of the module's code list, not its expense codes.
            var income = client.GetFieldPlugIn("TNISAQualifyingIncomeSection4").GetStringList(client, code, TGPFormSet.EnglishLanguageID);
            Assert.Equal(new[] { "Barley", "Oats", "Wheat" }, Enumerable.Range(0, income.Count).Select(i => income[i]));
            int at = 0;
            Assert.True(income.Find("Wheat", ref at) && income.GetNumber(at) == 9371);
        }

        [Fact]
        public void PensionSplitOptimizerTransfersTheBestAmountToTheSpouse()
        {
            var module = new T12011Module();
            var file = (T12011File)module.CreateGPFile(false, false);
            var client = (T12011Client)file.GPClient;
            client.T1Info.B[11] = 5;
            client.T1Info[3] = 14611;   // born 1 January 1940
            client.T4ATable[client.T4ATable.AddGroup()][0] = 60000m;   // pension
            file.Couple();
            var spouse = (T12011Client)file.GPSpouse;
            client.T1032.B[0] = 1;   // the client splits the pension with the spouse, who has no income
            var split = client.GetFieldPlugIn("TT1SplitPension");
            split.Execute(client, 0, null);   // search the transfers
            split.Execute(client, 1, null);   // apply the best one
            decimal transfer = client.SplitPensionLowestPayable[0];
            Assert.InRange(transfer, 1m, 30000m);   // at most half of the pension
            Assert.Equal(transfer, client.T1[137]);   // line 210, deducted by the pensioner
            Assert.Equal(transfer, spouse.T1[52]);    // line 116, reported by the spouse
            Assert.True(client.T1[314] + spouse.T1[314] < client.SplitPensionZeroTransfer[3]);
        }

        // A new Ontario return with two T4 slips (employment income 52,000 and 1,000).
        static T12011Client WithSlips(T12011Module module)
        {
            var client = (T12011Client)((TGPFile)module.CreateGPFile(false, false)).GPClient;
            client.T1Info.B[11] = 5;
            client.T4Table[client.T4Table.AddGroup()][1] = 52000m;
            client.T4Table[client.T4Table.AddGroup()][1] = 1000m;
            return client;
        }

        [Fact]
        public void InvoiceChargesTheBaseFeeAndEachSlip()
        {
            var module = new T12011Module();
            module.PricingSchedule[0] = 50m;
            module.PricingSchedule[36] = 5m;
            module.PricingSchedule[10] = 7m;
            var client = WithSlips(module);
            client.Invoice.B[1] = 1;
            int at = 0;   // the return has Schedule 1 among its forms
            client.ExplorerSelectionList.Find(new TFileFormRecord { FieldRef = { FormID = (short)T12011Main.fm2011Schedule1 } }, ref at);
            // The invoice verb gives the return a number and recalculates it.
            client.GetFieldPlugIn("TT1BillingInvoiceGenerator").Execute(client, 0, null);
            Assert.NotEqual("", client.InvoiceNumber);
            Assert.Equal(50m, client.Invoice[0]);
            Assert.Equal(10m, client.Invoice[36]);
            Assert.Equal(7m, client.Invoice[10]);
            Assert.Equal(67m, client.Invoice[320]);
        }

        [Fact]
        public void InvoiceChargesATerritorysS11OnlyForItsS11()
        {
            var module = new T12011Module();
            module.PricingSchedule[140] = 7m;
            module.PricingSchedule[152] = 5m;
            var client = WithSlips(module);
            client.T1Info.B[11] = 12;   // the Northwest Territories
            client.Invoice.B[1] = 1;
            int at = 0;   // the return has the territory's Schedule 2 among its forms, and no S11
            client.ExplorerSelectionList.Find(new TFileFormRecord { FieldRef = { FormID = (short)T12011Main.fm2011NTS2 } }, ref at);
            client.GetFieldPlugIn("TT1BillingInvoiceGenerator").Execute(client, 0, null);
            Assert.Equal(7m, client.Invoice[140]);
            Assert.Equal(0m, client.Invoice[152]);
        }

        [Fact]
        public void TaxPlanFromTheReturnAndItsTaxGraph()
        {
            var module = new T12011Module();
            var client = WithSlips(module);
            var plan = client.TaxPlan[0];
            plan.B[1] = 5;
            var code = TFieldCode.GetFieldCode(plan.GroupID, 0, 0, 1, FieldData.Numeric);
            client.Calculate();
            client.GetFieldPlugIn("TPopulateTaxPlan").Execute(client, 0, code);
            // 2012 federal: 15% of 42,707 + 22% of 10,293 = 8,670.51 less 15% of 15,063.67 credits (basic 10,822, CPP
            // 2,306.70, EI 839.97, employment 1,095) = 6,410.96; Ontario: 5.05% of 39,020 + 9.15% of 13,980 = 3,249.68
            // less 760.72; the marginal rate on other income is 22% + 9.15%.
            Assert.Equal(53000m, plan[1]);
            Assert.Equal(6410.96m, plan[293]);
            Assert.Equal(8899.92m, plan[190]);
            Assert.Equal(31.15m, plan[258]);
            var type = module.PlugIns.First(t => t.Name == "TTaxPlanTaxGraph");
            var graph = (GraphPlugIn)Activator.CreateInstance(type, client, 0);
            Assert.True(graph.UpdateData());
            Assert.Equal(new[] { 44100.08, 6410.96, 2488.96, 0 }, ((TGraphData)graph.Graph).Data.Select(d => d.Value[0]));
        }

        [Fact]
        public void DirectDepositInstitutionCodeThatIsNotANumberLeavesTheNameAndTheCalculationRuns()
        {
            // The T1162A's institution code (S11) marked as the side that names the institution (flag Plugged): code
            // "003" names the Royal Bank; the text "RBC" names none, and the name entered (S9) stays.
            foreach (var (code, name) in new[] { ("003", "Royal Bank of Canada"), ("RBC", "My bank") })
            {
                var file = Returns.NewReturn(5, 52000m);
                var client = (T12011Client)file.GPClient;
                Returns.Enter(client.T1162A, 9, "My bank");
                Returns.Enter(client.T1162A, 11, code);
                client.T1162A.SF[11] |= FieldFlags.Plugged;
                file.Calculate();
                Assert.Equal(name, client.T1162A.S[9]);
            }
        }
    }
}
