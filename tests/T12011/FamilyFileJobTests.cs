/*
 * Each test builds its own file from one shared module instance and fills it the way Family and
 * Person do, then runs one of the module's family-file jobs on it. The jobs are coupling and
 * uncoupling, the carry-forward from last year's file (CarryForwardData), the other vendor's
 * carry-forward read from a tab-separated temp file, and the e-file record built by
 * BuildRTURecord. Most tests enter data, then Calculate, and only then build the record or read
 * results, since the e-file values come from the calculated fields. Field indexes are the module's
 * own; the tests pin them by reading back what they wrote.
 */
using System.IO;
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.Canada.T12011.Client;
using Intuit.Tax.Canada.T12011.File;
using Intuit.Tax.Canada.T12011.Module;
using Intuit.Tax.Engine.File;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.ProfileSupport.Misc;
using Intuit.Tax.ProfileSupport.Province;
using ProFileTL.Field;
using ProFileTL.Client;
using Xunit;

namespace Tests.T12011
{
    // The module's family-file jobs as the host runs them: coupling, the two carry-forwards and the e-file records.
    public class FamilyFileJobTests
    {
        /// <summary>
        /// Shared by every test; the assembly-level setting that turns off parallel tests keeps two
        /// tests from using it at once.
        /// </summary>
        static readonly T12011Module Module = new T12011Module();

        // A file of the module; its client (and spouse, given a name) with a T4 and a business statement, entered
        // as the editor enters them (the typed groups marked changed).
        static TGPFile Family(string spouseBusiness = null)
        {
            var file = (TGPFile)Module.CreateGPFile(false, false);
            // This SIN is what the carry-forward test and the e-file XML test expect to find
            // again.
            Person((T12011Client)file.GPClient, "046454286", "Anne", 52000m, "Martin Consulting");
            // Without a spouse's business no spouse is added, so the file holds the client alone;
            // the carry-forward and e-file tests rely on that single return.
            if (spouseBusiness != null)
            {
                file.AddSpouse();
                // The spouse's SIN and first name come back from the carry-forward test ("Paul" in
                // T1Info S3).
                Person((T12011Client)file.GPSpouse, "193456787", "Paul", 38000m, spouseBusiness);
            }
            return file;
        }

        static void Person(T12011Client c, string sin, string name, decimal salary, string business)
        {
            // S1 is the SIN, S3 the first name and S4 the last name, as the other-vendor test
            // reads them; S9 is the province code, which later tests change together with B11 when
            // they move the return to another province.
            c.T1Info.S[1] = sin; c.T1Info.S[3] = name; c.T1Info.S[4] = "Martin"; c.T1Info.S[9] = "ON";
            // B10 = 1 is married, as the credits tests use it.
            c.T1Info[3] = new TDateTime(new System.DateTime(1970, 5, 17)); c.T1Info.B[10] = 1; c.T1Info.B[11] = (byte)T1Province.Ontario;
            // Called before row 0 is indexed on the next line, so the table has that row.
            c.T4Table.CheckGroup(0);
            // Field 1 is the salary; the carry-forward test expects the payer's name in S0 to come
            // across but this amount to come back 0.
            c.T4Table[0].S[0] = "Maple Software Inc."; c.T4Table[0][1] = salary;
            // AddCombination returns the index of the copy it adds, used here to reach that copy;
            // S3 is the business name.
            c.T2125[c.T2125.AddCombination(FieldFlags.None)].S[3] = business;
            // Copy 0 is the statement just added, as the new file has no other;
            // CarryForwardDropsABusinessWithNothingLastYear zeroes this 24,000 to make the
            // statement drop.
            c.T2125[0][12] = 24000m;
            c.T2125[0].Changes |= FieldFlags.ChangeMade;
        }

        // The return's e-file record built from behind the licence, as the host would past that check: its XML, and the
        // e-file errors in errors.
        static string EFileXml(T12011Client client, out int[] errors)
        {
            errors = new int[0];
            string xml = string.Empty;
            // The fourth argument is false here, so xml receives the XML; the bar-code test passes
            // true there and gets the bar code in the same string.
            client.BuildRTURecord(ref errors, false, ref xml, false, false, false, null, null);
            return xml;
        }

        [Fact]
        public void CouplingSharesEachBusinessAndUncouplingKeepsTheClientsOwn()
        {
            // Both people get a statement of their own, so coupling has two businesses to share.
            var file = Family("Garden Design");
            var client = (T12011Client)file.GPClient;
            var spouse = (T12011Client)file.GPSpouse;
            file.Couple();
            file.Calculate();
            // Both returns list both statements, each owned 100% by its owner (the whole combination is padded).
            Assert.Equal(new[] { 2, 2, 2, 2 }, new[] { client.T2125.CopyCount, client.T2125Owners.CopyCount, spouse.T2125.CopyCount, spouse.T2125Client.CopyCount });
            Assert.Equal("Garden Design", client.T2125[1].S[3]);
            // Both returns list the statements in the same order, Anne's at copy 0 and Paul's at
            // copy 1, and each return's owners table gives that return's person 100 on their own
            // and 0 on the other: client 100, 0; spouse 0, 100.
            Assert.Equal(new[] { 100m, 0m, 0m, 100m }, new[] { client.T2125Owners[0][0][0], client.T2125Owners[1][0][0], spouse.T2125Owners[0][0][0], spouse.T2125Owners[1][0][0] });
            file.UnCouple();
            // After uncoupling, the client keeps only the statement that was theirs, back at copy
            // 0.
            Assert.Equal(1, client.T2125Owners.CopyCount);
            Assert.Equal("Martin Consulting", client.T2125[0].S[3]);
        }

        [Fact]
        public void CarryForwardOf2010ReturnCarriesIdentitySlipNamesBusinessAndTuition()
        {
            var lastYear = Family("Garden Design");
            ((T12011Client)lastYear.GPClient).Schedule11[16] = 3000m;
            // The returned file is a new one of this module, made from last year's file; last
            // year's file is not changed.
            var file = (T12011File)Module.CarryForwardData(lastYear);
            var client = (T12011Client)file.GPClient;
            Assert.Equal(3000m, client.Schedule11[10]);   // unused tuition
            Assert.Equal("046454286", client.T1Info.S[1]);
            Assert.Equal("Paul", ((T12011Client)file.GPSpouse).T1Info.S[3]);
            // A slip comes with its payer, not last year's amounts.
            Assert.Equal("Maple Software Inc.", client.T4Table[0].S[0]);
            Assert.Equal(0m, client.T4Table[0][1]);
            Assert.Equal("Martin Consulting", client.T2125[0].S[3]);
            Assert.True((client.T1Info.BF[24] & FieldFlags.fForwarded) != 0);
        }

        [Fact]
        public void CarryForwardDropsABusinessWithNothingLastYear()
        {
            var lastYear = Family();
            ((T12011Client)lastYear.GPClient).T2125[0][12] = 0m;
            // The client's only statement has nothing, so the new return has no T2125 copy at all.
            Assert.Equal(0, ((T12011Client)((TGPFile)Module.CarryForwardData(lastYear)).GPClient).T2125.CopyCount);
        }

        [Fact]
        public void CarryForwardGivesTheLastMinimumTaxRowWhatIsLeftAfterTheEarlierRows()
        {
            var lastYear = Family();
            var c = (T12011Client)lastYear.GPClient;
            c.T1219[16] = 1000m;                 // minimum tax carryover available
            c.T1219[21] = 1m;                    // differs from T691 169, so the carryover is split
            c.T691Table[20] = 800m;              // first cap 300
            c.T691Table[5] = 4000m;              // last cap 1,500
            var client = (T12011Client)((TGPFile)Module.CarryForwardData(lastYear)).GPClient;
            // 700 is the 1,000 available less the 300 given to the first row; it stays under the
            // last row's cap of 1,500, so that cap does not bind.
            Assert.Equal(new[] { 300m, 700m }, new[] { client.T1219Table[17], client.T1219Table[1] });
        }

        [Fact]
        public void CarryForwardKeepsAQuebecToolRowWhoseFederalRowIsEmpty()
        {
            var lastYear = Family();
            var c = (T12011Client)lastYear.GPClient;
            c.TP1Calc.B[2] = 1;                  // the TP1 was filed
            TSingleGroup tools = c.T777DetailsCCATable.GetBlank();
            // Only the Quebec row gets a value; its linked federal T777 row stays empty, which is
            // the case the test keeps.
            T1TaxUtil.CreateLink(tools, c.TP784CCATable)[10] = 500m;
            var client = (T12011Client)((TGPFile)Module.CarryForwardData(lastYear)).GPClient;
            // Last year's TP784 field 10 comes back as field 2 of the row linked to the carried
            // T777 row.
            Assert.Equal(500m, client.T777DetailsCCATable[0].FindLinkSingle(client.TP784CCATable)[2]);
        }

        [Fact]
        public void OtherVendorCarryForwardTakesAnEmptyMaritalStatusAsSingle()
        {
            string path = Path.GetTempFileName();
            // Each line is section, field name and value, tab-separated; there is no T1_MARITAL
            // line, so the status arrives empty.
            File.WriteAllText(path, "T1\tT1_SIN\t046-454-286\nPINFO\tFIRSTNAME\tAnne\nT1\tT1_TPPROV\tON\nT1\tT1_RESIDE_NOW\tON\n");
            // Family passes false as the first argument; the other-vendor tests create their file
            // with true there.
            var file = (T12011File)Module.CreateGPFile(true, false);
            new T12010TurboTaxCarryForward().CalcCarryForward(file, path);
            // The temp file is deleted once CalcCarryForward has read it, before the asserts.
            File.Delete(path);
            Assert.Equal((byte)Intuit.Tax.Canada.MaritalStatus.Single, ((T12011Client)file.GPClient).T1Info.B[10]);
        }

        [Fact]
        public void OtherVendorCarryForwardLoadsEachJointBusinessOnceWhenTheSpousesListThemInOtherOrders()
        {
            string path = Path.GetTempFileName();
            // Anne's two statements are Paul's second and first; each names Paul as her partner.
            File.WriteAllText(path, "PINFO\tSIN\t046454286\nT1\tT1_SIN\t046454286\nT1\tT1_SIN_SP\t193456787\nT1\tT1_MARITAL\t1\n"
                + "T2124\tT2124_NAME\tAlpha\nT2124\tT2124_INDID\t541510\nT2124\tT2124_PARTNER1_SIN\t193456787\nT2124\tT2124_PARTNER1_LN\tMartin\n"
                + "T2124x2\tT2124_NAME\tBeta\nT2124x2\tT2124_INDID\t541510\nT2124x2\tT2124_PARTNER1_SIN\t193456787\nT2124x2\tT2124_PARTNER1_LN\tMartin\n"
                + "SPOUSE\nPINFO\tSIN\t193456787\nT1\tT1_SIN\t193456787\nT1\tT1_MARITAL\t1\n"
                + "T2124\tT2124_NAME\tBeta\nT2124\tT2124_INDID\t541510\nT2124x2\tT2124_NAME\tAlpha\nT2124x2\tT2124_INDID\t541510\n");
            var file = (T12011File)Module.CreateGPFile(true, false);
            new T12010TurboTaxCarryForward().CalcCarryForward(file, path);
            File.Delete(path);
            var client = (T12011Client)file.GPClient;
            var spouse = (T12011Client)file.GPSpouse;
            // Both joint statements land on the client's return once, and the spouse's gets none,
            // in spite of the different order.
            Assert.Equal(new[] { 2, 0 }, new[] { client.T2125.CopyCount, spouse.T2125.CopyCount });
        }

        [Fact]
        public void OtherVendorCarryForwardReadsTheTaxpayerAndBusiness()
        {
            string path = Path.GetTempFileName();
            // The SIN is written with dashes here but read back without them, and T1_TPCITY
            // arrives in T1Info S8.
            File.WriteAllText(path, "T1\tT1_SIN\t046-454-286\nPINFO\tFIRSTNAME\tAnne\nPINFO\tSURNAME\tMartin\nT1\tT1_TPCITY\tOttawa\n"
                + "T1\tT1_MARITAL\t1\nT1\tT1_TPPROV\tON\nT1\tT1_TPPOSTAL\tK1A 0B1\nT1\tT1_RESIDE_NOW\tON\nT2124\tT2124_NAME\tMartin Consulting\nT2124\tT2124_INDID\t541510\nT2124\tT2124_TO\t31/12/2010\n");
            var file = (T12011File)Module.CreateGPFile(true, false);
            new T12010TurboTaxCarryForward().CalcCarryForward(file, path);
            File.Delete(path);
            var client = (T12011Client)file.GPClient;
            Assert.Equal(new[] { "046454286", "Anne", "Martin", "Ottawa" }, new[] { client.T1Info.S[1], client.T1Info.S[3], client.T1Info.S[4], client.T1Info.S[8] });
            Assert.Equal("Martin Consulting", client.T2125[0].S[3]);
        }

        [Fact]
        public void EFileRecordAndXmlOfACalculatedReturnFromBehindTheLicence()
        {
            // The licence refuses e-filing; the builders are called directly, as the host would past that check.
            var file = Family();
            file.Calculate();
            var client = (T12011Client)file.GPClient;
            // The licence refuses e-filing, so any record below can only come from calling the
            // builders directly.
            Assert.False(client.AllowAction(AllowClientAction.actionEFILE));
            string xml = EFileXml(client, out _);
            Assert.Contains("<tp:TaxpayerSocialInsuranceNumber>046454286</tp:TaxpayerSocialInsuranceNumber>", xml);
            Assert.Contains("<tp:TaxpayerYearEndResidenceProvinceCode>ON</tp:TaxpayerYearEndResidenceProvinceCode>", xml);
            // \s* allows the whitespace between the two elements; this XML sends 52000 without
            // decimals, while the builder on the next line writes 52000.00.
            Assert.Matches(@"<comm:FieldCode>150</comm:FieldCode>\s*<comm:FieldValue>52000</comm:FieldValue>", xml);
            Assert.Contains("<F236>52000.00</F236>", client.GetEFileBuilder(true).BuildXML(client).ToString());
        }

        [Fact]
        public void EFileSendsAResidenceProvinceEnteredAsNLAsNewfoundland()
        {
            var file = Family();
            var client = (T12011Client)file.GPClient;
            client.T1.S[32] = "NL";                     // the province of residence, where it is not the mailing one
            file.Calculate();
            string xml = EFileXml(client, out _);
            Assert.Contains("<tp:TaxpayerCurrentResidenceProvinceCode>NL</tp:TaxpayerCurrentResidenceProvinceCode>", xml);
        }

        [Theory]
        [InlineData("Quebec", T1Province.Quebec)]   // a choice of the form set's province field
        [InlineData("NS", T1Province.NS)]           // else an e-file province code
        public void EFileProvinceIsTheMailingProvinceTextAsAChoiceOrCode(string text, T1Province province)
        {
            var client = (T12011Client)Family().GPClient;
            // T1 S6 is the mailing province text that CalcProvince reads.
            client.T1.S[6] = text;
            Assert.Equal(province, client.CalcProvince(client));
        }

        [Theory]
        [InlineData("", 11)]            // no SIN
        [InlineData("123456789", 9)]    // fails the SIN check digit
        public void EFileRecordRefusesAMissingOrInvalidSin(string sin, int error)
        {
            var file = Family();
            ((T12011Client)file.GPClient).T1Info.S[1] = sin;
            file.Calculate();
            EFileXml((T12011Client)file.GPClient, out int[] errors);
            Assert.Contains(error, errors);
        }

        [Fact]
        public void EFileRecordOfANextYearReturnIsRefusedWith1130()
        {
            var file = Family();
            file.Calculate();
            var client = (T12011Client)file.GPClient;
            // Set after Calculate, just before the record is built.
            client.T1Info.B[33] = 1;                    // made with next year's version
            EFileXml(client, out int[] errors);
            // Equal, not Contains: 1130 is the only error, not even the 89 that the same return
            // gets without this flag in EFileRecordWithoutTheReviewContactAnswersGetsError89.
            Assert.Equal(new[] { 1130 }, errors);
        }

        [Fact]
        public void BarCodeOfAReturnWithAnExclusionReportsItsErrors()
        {
            // A return without its SIN has an exclusion, so no bar code; the record is built only to find the errors.
            var file = Family();
            var client = (T12011Client)file.GPClient;
            client.T1Info.S[1] = "";
            file.Calculate();
            int[] errors = new int[0];
            string barcode = string.Empty;
            client.BuildRTURecord(ref errors, false, ref barcode, true, false, false, null, null);
            // The exclusion leaves the bar code string as it was passed in, empty.
            Assert.Equal(string.Empty, barcode);
            Assert.Contains(11, errors);                // no SIN
        }

        [Fact]
        public void EFileRecordWithoutTheReviewContactAnswersGetsError89()
        {
            var file = Family();
            file.Calculate();
            EFileXml((T12011Client)file.GPClient, out int[] errors);
            Assert.Contains(89, errors);
        }

        [Fact]
        public void EFileRecordBuiltAfterTheEFileOpeningHasNoError10020()
        {
            // 10020 is for a record made before the e-file program opens (51 days after the year's end), long past.
            var file = Family();
            file.Calculate();
            EFileXml((T12011Client)file.GPClient, out int[] errors);
            // The record is made long after the opening, so 10020 must not appear among its
            // errors.
            Assert.DoesNotContain(10020, errors);
        }

        [Fact]
        public void EFileOfAManitobaPreBankruptcyReturnSendsItsAdjustedNetIncome()
        {
            var file = Family();
            var client = (T12011Client)file.GPClient;
            // B11 and S9 change together, as Person sets them.
            client.T1Info.B[11] = (byte)T1Province.Manitoba; client.T1Info.S[9] = "MB";
            client.Bankrupt.B[1] = 1;                   // a pre-bankruptcy return
            client.Bankrupt[20] = 30000m; client.Bankrupt[29] = 500m; client.Bankrupt[31] = 200m;
            file.Calculate();
            string xml = EFileXml(client, out _);
            // 30,300 matches 30,000 + 500 - 200 of the three entered fields.
            Assert.Contains("PostBankruptcyAdjustedNetIncomeAmount>30300<", xml);
        }

        [Theory]
        [InlineData(T1Province.Yukon, "YT", 12)]          // Yukon's settlement land answer (T1 B12)
        [InlineData(T1Province.Newfoundland, "NL", 11)]   // Newfoundland and Labrador's (T1 B11)
        public void EFileSendsTheSettlementLandAnswerOfTheResidenceProvince(T1Province province, string code, int answer)
        {
            var file = Family();
            var client = (T12011Client)file.GPClient;
            client.T1Info.B[11] = (byte)province; client.T1Info.S[9] = code;
            client.T1.B[answer] = 1;
            client.YT432.B[1] = 1;                      // a Yukon First Nation (YT432), whose number 11002 the calculation puts in T1 S13
            file.Calculate();
            string xml = EFileXml(client, out _);
            Assert.Contains("AboriginalLandResidenceIndicator>1<", xml);
            // The settlement number is checked only for Yukon; the land answer is checked for both
            // provinces.
            if (province == T1Province.Yukon)
                Assert.Contains("YukonFirstNationsSettlementNumber>11002<", xml);
        }

        [Fact]
        public void EFileOfASaskatchewanReturnSendsItsGraduateRetentionRebate()
        {
            var file = Family();
            var client = (T12011Client)file.GPClient;
            client.T1Info.B[11] = (byte)T1Province.Saskatchewan; client.T1Info.S[9] = "SK";
            client.SK479.B[1] = 1; client.SK479[3] = 5000m;   // the first tier (up to 3,000 of tuition), 5,000 paid: a rebate of 300 (10 percent)
            file.Calculate();
            Assert.Equal(300m, client.SK479[21]);
            string xml = EFileXml(client, out _);
            // 5972 carries 3,000, the first tier's limit, not the 5,000 paid.
            Assert.Matches(@"<comm:FieldCode>5972</comm:FieldCode>\s*<comm:FieldValue>3000</comm:FieldValue>", xml);
            // 30,000 cents is the 300 rebate asserted above.
            Assert.Matches(@"<comm:FieldCode>5979</comm:FieldCode>\s*<comm:FieldValue>30000</comm:FieldValue>", xml);   // in cents
        }

        [Fact]
        public void EFileOfAWorkingIncomeTaxBenefitSendsTheAnswerOfField394()
        {
            var file = Family();
            var client = (T12011Client)file.GPClient;
            client.Schedule6[36] = 5000m;               // a Schedule 6 (working income tax benefit) claim
            client.Schedule6.B[2] = 1;                  // yes to the question that asks for field 394
            client.Schedule6.B[5] = 2;                  // no to field 394's own question
            file.Calculate();
            string xml = EFileXml(client, out _);
            // The "no" answer (2) is sent as entered.
            Assert.Matches(@"<comm:FieldCode>394</comm:FieldCode>\s*<comm:FieldValue>2</comm:FieldValue>", xml);
        }
    }
}
