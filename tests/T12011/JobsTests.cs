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

        // An Ontario resident's new return with a T4 (employment income 52,000), calculated.
        static T12011Client Calculated(T12011Module module)
        {
            var file = (TGPFile)module.CreateGPFile(false, false);
            var client = (T12011Client)file.GPClient;
            client.T1Info.B[11] = 5;
            client.T1Info.R[3] = new Intuit.Tax.ProfileSupport.Misc.TDateTime(new DateTime(1970, 5, 17));
            var t4 = client.T4Table[client.T4Table.AddGroup()];
            t4[1] = 52000m;
            t4[2] = 2217.60m;
            t4[4] = 786.76m;
            file.Calculate();
            return client;
        }

        [Fact]
        public void ModuleStartsWithOptionsFrenchSetAndTabs()
        {
            var module = new T12011Module();
            Assert.False(module.ModuleLicense.IsValid);
            Assert.Equal("", module.LaunchErrors);
            var french = module.GetLanguageSet(LanguageType.French);
            Assert.Equal(",", french.FormatDecimalSeparator);
            Assert.Equal(" ", french.FormatThousandSeparator);
            Assert.Equal("Sommaire", french.Strings[T12011Main.mstSummary]);
            Assert.Equal("Summary", module.GetLanguageSet(LanguageType.English).Strings[T12011Main.mstSummary]);
            Assert.Equal(5, module.TreeOption.Find("ClientColour").Value);
            module.BuildAuditTabs(new TAuditTabCollection());
            Assert.Equal(12, module.AuditTabs.Count);
            var fieldTabs = new Intuit.Tax.Engine.Field.TFieldTabs();
            module.BuildFieldTabs(fieldTabs);
            Assert.Contains(T12011Main.fm2011T1, fieldTabs.SelectMany(t => t.FormList));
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
            var currencies = client.GetFieldPlugIn("TCurrencyList").GetStringList(client, sinCode, TGPFormSet.EnglishLanguageID);
            Assert.True(currencies.Count > 1);
        }

        [Fact]
        public void InvoiceChargesTheBaseFeeAndEachSlip()
        {
            var module = new T12011Module();
            module.PricingSchedule[0] = 50m;
            module.PricingSchedule[36] = 5m;
            var client = Calculated(module);
            Assert.Equal(50m, client.Invoice[0]);
            Assert.Equal(5m, client.Invoice[36]);
        }

        [Fact]
        public void TaxPlanFromTheReturnAndItsTaxGraph()
        {
            var module = new T12011Module();
            var client = Calculated(module);
            var code = TFieldCode.GetFieldCode(client.TaxPlan[0].GroupID, 0, 0, 1, FieldData.Numeric);
            client.GetFieldPlugIn("TPopulateTaxPlan").Execute(client, 0, code);
            Assert.Equal(52000m, client.TaxPlan[0][1]);
            Assert.True(client.TaxPlan[0][190] > 0);
            var type = module.PlugIns.First(t => t.Name == "TTaxPlanTaxGraph");
            var graph = (GraphPlugIn)Activator.CreateInstance(type, client, 0);
            Assert.True(graph.UpdateData());
            var data = ((TGraphData)graph.Graph).Data;
            Assert.Equal(4, data.Count);
        }
    }
}
