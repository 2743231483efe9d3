using System.IO;
using Intuit.Tax.Canada.T12012.Client;
using Intuit.Tax.Canada.T12012.File;
using Intuit.Tax.Canada.T12012.Module;
using Intuit.Tax.Engine.File;
using Intuit.Tax.Engine.Group;
using ProFileTL.Client;
using ProFileTL.Field;
using ProFileTL.FormSet;
using Xunit;

namespace Tests.T12012
{
    // The 2012 module's jobs as the host runs them from T12012Module (licence checks on): start, coupling, the
    // other-vendor carry-forward, the e-file records and the tax plan.
    public class JobsTests
    {
        static readonly T12012Module Module = new T12012Module();

        [Fact]
        public void ModuleStartLoadsFormSetLanguagesOptionsAndTabs()
        {
            var module = new T12012Module();
            Assert.Equal(string.Empty, module.LaunchErrors);
            Assert.Equal("Summary", module.Strings[T12012Main.mstSummary]);
            Assert.Equal("Sommaire", module.GetLanguageSet(LanguageType.French).Strings[T12012Main.mstSummary]);
            Assert.NotNull(((ProFileTL.Options.ITreeOption)module.TreeOption).Find(T12012Module.ElectionsCanadaKey));
            module.BuildAuditTabs(new Intuit.Tax.Engine.Form.TAuditTabCollection());
            Assert.Equal(9, module.AuditTabs.Count);
            var fieldTabs = new Intuit.Tax.Engine.Field.TFieldTabs();
            module.BuildFieldTabs(fieldTabs);
            Assert.Equal(new[] { T12012Main.fm2012T1 }, fieldTabs[1].FormList);
        }

        // A file of the module: the client (and the spouse) with a T4 and a business statement, entered as the editor does.
        static TGPFile Family()
        {
            var file = (TGPFile)Module.CreateGPFile(false, false);
            file.AddSpouse();
            foreach (var (c, sin, name, business) in new[] { ((T12012Client)file.GPClient, "046454286", "Anne", "Martin Consulting"),
                ((T12012Client)file.GPSpouse, "193456787", "Paul", "Garden Design") })
            {
                c.T1Info.S[1] = sin; c.T1Info.S[3] = name; c.T1Info.S[4] = "Martin"; c.T1Info.S[9] = "ON"; c.T1Info.B[11] = 5;
                c.T4Table.CheckGroup(0);
                c.T4Table[0][1] = 52000m; c.T4Table[0][6] = 9000m; c.T4Table[0].B[0] = 5;
                c.T2125[c.T2125.AddCombination(FieldFlags.None)].S[3] = business;
                c.T2125[0].Changes |= FieldFlags.ChangeMade;
            }
            return file;
        }

        [Fact]
        public void CouplingSharesEachBusinessAndUncouplingKeepsTheClientsOwn()
        {
            var file = Family();
            var client = (T12012Client)file.GPClient;
            var spouse = (T12012Client)file.GPSpouse;
            file.Couple();
            file.Calculate();
            Assert.Equal(new[] { 2, 2 }, new[] { client.T2125.CopyCount, spouse.T2125.CopyCount });
            Assert.Equal("Garden Design", client.T2125[1].S[3]);
            Assert.Equal(new[] { 100m, 0m, 0m, 100m }, new[] { client.T2125Owners[0][0][0], client.T2125Owners[1][0][0], spouse.T2125Owners[0][0][0], spouse.T2125Owners[1][0][0] });
            file.UnCouple();
            Assert.Equal(1, client.T2125.CopyCount);
            Assert.Equal("Martin Consulting", client.T2125[0].S[3]);
        }

        [Fact]
        public void OtherVendorCarryForwardReadsTheTaxpayerAndBusiness()
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, "T1\tT1_SIN\t046-454-286\nPINFO\tFIRSTNAME\tAnne\nPINFO\tSURNAME\tMartin\nT1\tT1_TPCITY\tOttawa\nT1\tT1_MARITAL\t1\n"
                + "T1\tT1_TPPROV\tON\nT1\tT1_RESIDE_NOW\tON\nT2124\tT2124_NAME\tMartin Consulting\nT2124\tT2124_INDID\t541510\nT2124\tT2124_TO\t31/12/2011\n");
            var file = (T12012File)Module.CreateGPFile(true, false);
            new T12011TurboTaxCarryForward().CalcCarryForward(file, path);
            File.Delete(path);
            var client = (T12012Client)file.GPClient;
            Assert.Equal(new[] { "046454286", "Anne", "Martin", "Ottawa" }, new[] { client.T1Info.S[1], client.T1Info.S[3], client.T1Info.S[4], client.T1Info.S[8] });
            Assert.Equal("Martin Consulting", client.T2125[0].S[3]);
        }

        [Fact]
        public void ProvinceDropDownListsTheProvincesThenTheStates()
        {
            var client = (T12012Client)((TGPFile)Module.CreateGPFile(false, false)).GPClient;
            var mailingProvince = TFieldCode.GetFieldCode(client.T1Info.GroupID, 0, 0, 9, FieldData.Alpha);
            var list = client.GetFieldPlugIn("TT1Province").GetStringList(client, mailingProvince, Intuit.Tax.Engine.Form.TGPFormSet.EnglishLanguageID);
            var items = new string[list.Count];
            var codes = new string[list.Count];
            for (int i = 0; i < list.Count; i++)
            {
                items[i] = list[i];
                codes[i] = items[i].Substring(0, items[i].IndexOf(": "));
            }
            // TT1Province (TT1ProvList.cs): the 13 provinces and territories in the order TT1CanadianProvince shares,
            // then the 50 states and DC by their two-letter codes; each item is "XX: " and the form set's name.
            Assert.Equal(new[] { "BC", "AB", "SK", "MB", "ON", "QC", "NB", "NS", "PE", "NL", "YT", "NT", "NU",
                "AK", "AL", "AR", "AZ", "CA", "CO", "CT", "DC", "DE", "FL", "GA", "HI", "IA", "ID", "IL", "IN", "KS", "KY",
                "LA", "MA", "MD", "ME", "MI", "MN", "MO", "MS", "MT", "NC", "ND", "NE", "NH", "NJ", "NM", "NV", "NY", "OH",
                "OK", "OR", "PA", "RI", "SC", "SD", "TN", "TX", "UT", "VA", "VT", "WA", "WI", "WV", "WY" }, codes);
            int[] names = { T12012Main.mstBritishColumbia, T12012Main.mstAlberta, T12012Main.mstSaskatchewan, T12012Main.mstManitoba,
                T12012Main.mstOntario, T12012Main.mstQuebec, T12012Main.mstNewBrunswick, T12012Main.mstNovaScotia,
                T12012Main.mstPrinceEdwardIsland, T12012Main.mstNewfoundland, T12012Main.mstYukon,
                T12012Main.mstNorthwestTerritories, T12012Main.mstNunavut };
            for (int i = 0; i < names.Length; i++)
                Assert.Equal(codes[i] + ": " + Module.Strings[names[i]], items[i]);
            Assert.Equal("NY: " + Module.Strings[T12012Main.mstNewYork], items[47]);
            Assert.Equal("WY: " + Module.Strings[T12012Main.mstWyoming], items[63]);
        }

        [Fact]
        public void EFileRecordAndXmlAndTP1XmlOfACalculatedReturnFromBehindTheLicence()
        {
            // The licence refuses e-filing; the builders are called directly, as the host would past that check.
            var file = Family();
            file.Calculate();
            var client = (T12012Client)file.GPClient;
            Assert.False(client.AllowAction(AllowClientAction.actionEFILE));
            int[] errors = new int[0];
            string xml = string.Empty;
            client.BuildRTURecord(ref errors, false, ref xml, false, false, false, null, null);
            // Every element is in the 2013 namespaces of the root (the prefixes it declares).
            Assert.Contains("xmlns:tp=\"http://www.cra-arc.gc.ca/xmlns/tp/2013/1-0-0\"", xml);
            Assert.DoesNotContain("/2012/1-0-0", xml);
            Assert.Contains("<tp:TaxpayerSocialInsuranceNumber>046454286</tp:TaxpayerSocialInsuranceNumber>", xml);
            Assert.Matches(@"<comm:FieldCode>150</comm:FieldCode>\s*<comm:FieldValue>52000</comm:FieldValue>", xml);
            Assert.Contains("<F236>52000.00</F236>", client.GetEFileBuilder(true).BuildXML(client).ToString());
        }

        [Fact]
        public void EFileRecordOfANextYearReturnIsRefusedWith1130()
        {
            var file = Family();
            file.Calculate();
            var client = (T12012Client)file.GPClient;
            client.T1Info.B[33] = 1;                    // made with next year's version
            int[] errors = new int[0];
            string xml = string.Empty;
            client.BuildRTURecord(ref errors, false, ref xml, false, false, false, null, null);
            Assert.Contains(1130, errors);
        }

        [Fact]
        public void BarCodeOfAReturnWithAnExclusionReportsItsErrors()
        {
            // A return without its SIN has an exclusion, so no bar code; the record is built only to find the errors.
            var file = Family();
            var client = (T12012Client)file.GPClient;
            client.T1Info.S[1] = "";
            file.Calculate();
            int[] errors = new int[0];
            string barcode = string.Empty;
            client.BuildRTURecord(ref errors, false, ref barcode, true, false, false, null, null);
            Assert.Equal(string.Empty, barcode);
            Assert.Contains(11, errors);                // no SIN
        }

        [Fact]
        public void TaxPlanFromTheReturn()
        {
            var client = (T12012Client)((TGPFile)Module.CreateGPFile(false, false)).GPClient;
            client.T1Info.B[11] = 5;
            client.T4Table[client.T4Table.AddGroup()][1] = 52000m;
            client.T4Table[client.T4Table.AddGroup()][1] = 1000m;
            var plan = client.TaxPlan[0];
            plan.B[1] = 5;
            client.Calculate();
            client.GetFieldPlugIn("TPopulateTaxPlan").Execute(client, 0, TFieldCode.GetFieldCode(plan.GroupID, 0, 0, 1, FieldData.Numeric));
            // 2013 federal: 15% of 43,561 + 22% of 9,439 = 8,610.73 less 15% of 15,402.32 credits (basic 11,038, CPP
            // 2,356.20, EI 891.12, employment 1,117) = 6,300.38; Ontario: 5.05% of 39,723 + 9.15% of 13,277 = 3,220.86,
            // less 777.82; the marginal rate on other income is 22% + 9.15%.
            Assert.Equal(53000m, plan[1]);
            Assert.Equal(6300.38m, plan[293]);
            Assert.Equal(3220.86m, plan[176]);
            Assert.Equal(8743.42m, plan[190]);
            Assert.Equal(31.15m, plan[258]);
            // The plan's tax graph (a pie) after the verb: income after tax 53,000 - 6,300.38 - 2,443.04 = 44,256.58, the federal
            // tax 6,300.38, Ontario's 3,220.86 - 777.82 = 2,443.04 and nothing else payable (no self-employed CPP, EI or OAS
            // repayment): the slices add up to the plan's 53,000 income; the federal slice's label carries its figure.
            var type = System.Linq.Enumerable.First(Module.PlugIns, t => t.Name == "TTaxPlanTaxGraph");
            var graph = (Intuit.Tax.Engine.Form.GraphPlugIn)System.Activator.CreateInstance(type, client, 0);
            Assert.True(graph.UpdateData());
            var slices = ((Intuit.Tax.Engine.Form.TGraphData)graph.Graph).Data;
            Assert.Equal(new[] { 44256.58, 6300.38, 2443.04, 0 }, System.Linq.Enumerable.Select(slices, d => d.Value[0]));
            Assert.Contains(6300.38m.ToString("N2"), slices[1].Key);
        }

        [Fact]
        public void QuebecTaxPlanGivesTheAgeAmountToAClientWhoIs65In2013()
        {
            // The plan is for 2013 (next year's figures): a client born in June 1948 is 65 then and gets the Quebec age
            // amount (2,410); one born in March 1949 is 64 and gets none. The Quebec plan sits behind the licence check
            // (never valid here), so its first two steps are run from behind it, as the plan runs them.
            foreach (var (born, ageAmount) in new[] { (new System.DateTime(1948, 6, 15), 2410m), (new System.DateTime(1949, 3, 1), 0m) })
            {
                var client = (T12012Client)((TGPFile)Module.CreateGPFile(false, false)).GPClient;
                client.T1Info.B[11] = 6;
                client.T1Info[3] = (decimal)born.ToOADate();
                client.T4Table[client.T4Table.AddGroup()][1] = 40000m;
                var plan = client.TaxPlan[0];
                plan.B[1] = 6;
                var tp1Plan = client.TP1TaxPlan[0];
                client.Calculate();
                var planConstants = TaxYearConstants.NextYearTaxConstants;
                T12012CalcTaxPlan.CalcPlan_CalcTP1PlanPart1(client, planConstants, tp1Plan, plan, client.TaxPlanOtherIncome[0], client.TP1TaxPlanOtherIncome[0], false, 0);
                T12012CalcTaxPlan.CalcPlan_CalcTP1PlanPart2(planConstants, tp1Plan, plan, null, 0, true, client, null);
                Assert.Equal(ageAmount, tp1Plan[112]);
            }
        }

        [Fact]
        public void DirectDepositInstitutionCodeThatIsNotANumberLeavesTheNameAndTheCalculationRuns()
        {
            // The T1162A's institution code (S11) marked as the side that names the institution (flag 64): code "003"
            // names the Royal Bank; the text "RBC" names none, and the name entered (S9) stays.
            foreach (var (code, name) in new[] { ("003", "Royal Bank of Canada"), ("RBC", "My bank") })
            {
                var file = Returns.NewReturn(5, 52000m);
                var client = (T12012Client)file.GPClient;
                Returns.Enter(client.T1162A, 9, "My bank");
                Returns.Enter(client.T1162A, 11, code);
                client.T1162A.SF[11] |= (FieldFlags)64;
                file.Calculate();
                Assert.Equal(name, client.T1162A.S[9]);
            }
        }

        [Fact]
        public void PreparerMailingAddressTakenFromTheOptionsIsGivenBackAsPreparerInfo()
        {
            // The preparer's mailing address (detail 5), office address (25) and home address (45) as the options hold
            // them, transferred to the return as the host does when the options change.
            var client = (T12012Client)Returns.NewReturn(5, 52000m).GPClient;
            client.GPFormSet.GlobalOptions.SetPreparerInfo(5, "12 Main St");
            client.GPFormSet.GlobalOptions.SetPreparerInfo(25, "4 Bay St");
            client.GPFormSet.GlobalOptions.SetPreparerInfo(45, "9 Elm Rd");
            client.TransferPreparerInfo();
            Assert.Equal("12 Main St", client.GetPreparerInfo(5));
            Assert.Equal("4 Bay St", client.GetPreparerInfo(25));
            Assert.Equal("9 Elm Rd", client.GetPreparerInfo(45));
        }
    }
}
