using System.IO;
using Intuit.Tax.Canada.T12011.CarryForward.TurboTax;
using Intuit.Tax.Canada.T12011.Client;
using Intuit.Tax.Canada.T12011.File;
using Intuit.Tax.Canada.T12011.Module;
using ProFileTL.Field;
using ProFileTL.FormSet;
using Xunit;

namespace Tests.Module2011
{
    // The 2011 module's jobs as the host drives them: module start, a family file coupled and uncoupled, and the
    // carry-forwards of last year's return (this program's and the other vendor's), from their plain-text forms.
    public class ModuleJobTests
    {
        private static string WriteFile(string text)
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, text);
            return path;
        }

        [Fact]
        public void ModuleStartLoadsFormSetBothLanguagesAndOptions()
        {
            var module = new T12011Module();

            Assert.Equal(string.Empty, module.LaunchErrors);
            Assert.Equal("Summary", module.Strings[T12011Main.mstSummary]);
            var french = module.GetLanguageSet(LanguageType.French);
            Assert.Equal(",", french.FormatDecimalSeparator);
            Assert.Equal("Sommaire", french.Strings[T12011Main.mstSummary]);
            Assert.NotNull(((ProFileTL.Options.ITreeOption)module.TreeOption).Find(T12011Module.SlipDescriptionsKey));
        }

        [Fact]
        public void CouplingSharesTheClientsBusinessesAndUncouplingDropsTheSpouse()
        {
            var module = new T12011Module();
            var file = (T12011File)module.CreateGPFile(false, false);
            var client = (T12011Client)file.GPClient;
            client.T2125.AddCombination(FieldFlags.Changed);

            file.Couple();
            var spouse = (T12011Client)file.GPSpouse;

            Assert.Equal(1, spouse.T2125.CountCombination());
            Assert.True(spouse.T1Info.SF[1].HasFlag(FieldFlags.Inherited));
            file.UnCouple();
            Assert.Null(file.GPSpouse);
        }

        [Fact]
        public void OtherVendorReturnIsCarriedForward()
        {
            string path = WriteFile("PINFO\tFIRSTNAME\tAnne\nPINFO\tSURNAME\tSmith\nT1\tT1_SIN\t046 454 286\n" +
                                    "T1\tT1_MARITAL\t6\nT1\tT1_BIRTH\t5/3/1970\nDEP1\tFIRSTNAME\tBob\nDEP1\tLASTNAME\tSmith\n");
            var module = new T12011Module();

            var client = (T12011Client)((T12011File)module.UploadPreviousYearTurboTaxFile(path)).GPClient;

            Assert.Equal("046454286", client.T1Info.S[T1InfoCode.SIN]);
            Assert.Equal("Smith", client.T1Info.S[T1InfoCode.Surname]);
            Assert.Equal(25632m, client.T1Info.R[T1InfoCode.DateOfBirth]);
            Assert.Equal("Bob", client.T1DependantTable[0].S[(int)T1DependantCode.FirstName]);
        }

        [Fact]
        public void LastYearsReturnOfThisProgramIsCarriedForward()
        {
            string path = WriteFile("# 2010 return\nclient\tT1Info\tS\t1\t046454286\nclient\tT1Info\tS\t4\tSmith\n");
            var module = new T12011Module();

            var client = (T12011Client)((T12011File)module.CarryForwardFile(path)).GPClient;

            Assert.Equal("046454286", client.T1Info.S[1]);
            Assert.Equal("Smith", client.T1Info.S[4]);
        }

        [Fact]
        public void OtherVendorFileLoadRefusesMissingFilesAndBadLines()
        {
            var adapter = new TurboTaxAdapter();

            Assert.Equal(1, adapter.Load(Path.Combine(Path.GetTempPath(), "no-such-return.txt")));
            Assert.Equal(2, adapter.Load(WriteFile("T1\tT1_SIN\n")));
        }

        [Fact]
        public void OtherVendorFileReadsSpouseReturnAndDates()
        {
            var adapter = new TurboTaxAdapter();
            Assert.Equal(0, adapter.Load(WriteFile("PINFO\tSIN\t1\nT1163x2\tT1163_TO\t31/12/2010\nSPOUSE\nPINFO\tSIN\t2\n")));

            Assert.True(adapter.QTCoupled());
            Assert.Equal(2, adapter.GetPinfoNum());
            Assert.Equal("2", adapter.GetPinfo(0).sin);
            Assert.Equal(40543m, adapter.GetGeneralTurboTaxItem(1, adapter.GetFormName("T1163x2_FARMNAME"), "T1163_TO", out string text));
            Assert.Equal("T1163", adapter.GetFormFieldName("T1163x2"));
        }
    }
}
