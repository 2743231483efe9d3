using System;
using System.Linq;
using Intuit.Tax.Canada.T12011.Client;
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

        // (Tests.Module2011 checks the start's form set, languages and options; this the tabs it gives the host.)
        [Fact]
        public void ModuleGivesItsAuditAndFieldTabs()
        {
            var module = new T12011Module();
            module.BuildAuditTabs(new TAuditTabCollection());
            Assert.Equal(12, module.AuditTabs.Count);
            Assert.Equal("Avertissements", module.GetLanguageSet(LanguageType.French).Strings[module.AuditTabs[1].NameID]);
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
            module.GlobalOptions.Option(OGlobalOptions.SocialInsuranceNoFileProtection).AsBoolean = true;
            string error = null;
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
        public void InvoiceChargesTheBaseFeeAndEachSlip()
        {
            var module = new T12011Module();
            var client = (T12011Client)((TGPFile)module.CreateGPFile(false, false)).GPClient;
            module.PricingSchedule[0] = 50m;
            module.PricingSchedule[36] = 5m;
            client.Invoice.B[1] = 1;
            client.T4Table[client.T4Table.AddGroup()][1] = 52000m;
            client.T4Table[client.T4Table.AddGroup()][1] = 1000m;
            T12011Client.CalcInvoice(client);
            Assert.Equal(50m, client.Invoice[0]);
            Assert.Equal(10m, client.Invoice[36]);
            Assert.Equal(60m, client.Invoice[320]);
        }

        [Fact]
        public void TaxPlanFromTheReturnAndItsTaxGraph()
        {
            var module = new T12011Module();
            var client = (T12011Client)((TGPFile)module.CreateGPFile(false, false)).GPClient;
            var plan = client.TaxPlan[0];
            plan.B[1] = 5;
            plan[1] = 52000m;
            T12011CalcTaxPlan.CalcPlan(client, null, false);
            // 2012 federal: 15% of 42,707 + 22% of 9,293 = 8,450 less 15% of 15,069 credits = 6,190; Ontario: 5.05% of
            // 39,020 + 9.15% of 12,980 = 3,159 less 761; the marginal rate on other income is 22% + 9.15%.
            Assert.Equal(6190m, plan[293]);
            Assert.Equal(8588m, plan[190]);
            Assert.Equal(31m, plan[258]);
            var type = module.PlugIns.First(t => t.Name == "TTaxPlanTaxGraph");
            var graph = (GraphPlugIn)Activator.CreateInstance(type, client, 0);
            Assert.True(graph.UpdateData());
            Assert.Equal(new[] { 43412d, 6190d, 2398d, 0d }, ((TGraphData)graph.Graph).Data.Select(d => d.Value[0]));
        }
    }
}
