// Stand-in for the host program that runs a tax module: it loads the module DLL given on the command line (by path,
// without referencing it), creates its module class (the public T1Module class in it) as the host does, with the
// licence checks on, and runs one of the module's jobs, printing the results:
//   Host.exe <module.dll> start | calc <input> | couple <input> | cfprior <prior> [<last year's module.dll>]
//                         | cfother <file> | efile <input>
// An input (and a prior-year return) is plain text, one field a line, entered as the host's editor enters it:
//   client|spouse <TAB> Group[.copy[.row]] <TAB> R|S|B <TAB> index <TAB> value      ('#' lines are comments)
// (copy: of a multi-copy form, row: of a table, copy.row: of a form of tables; an R value may be a date yyyy-MM-dd).
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T1.Module;
using Intuit.Tax.Engine.Client;
using Intuit.Tax.Engine.File;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.ProfileSupport.Misc;
using ProFileTL.Field;
using ProFileTL.FormSet;

namespace Host
{
    internal static class Program
    {
        // T1 lines printed and their fields (T1.R) in the 2011 module.
        private static readonly (string Line, int Index)[] T1Lines =
        {
            ("150 total income", 100), ("236 net income", 120), ("260 taxable income", 133), ("420 net federal tax", 310),
            ("428 provincial tax", 313), ("435 total payable", 314), ("437 tax deducted", 315), ("482 total credits", 327),
            ("484 refund", 350), ("485 balance owing", 351),
        };
        // TP1 (Quebec return) lines and their fields (TP1.R).
        private static readonly (string Line, int Index)[] TP1Lines =
        {
            ("199 total income", 33), ("275 net income", 68), ("299 taxable income", 85), ("432 income tax", 160),
            ("450 income tax payable", 168), ("478 refund", 193), ("479 balance due", 197),
        };

        private static Assembly _moduleAssembly;
        private static T1Module _module;

        private static int Main(string[] args)
        {
            if (args.Length < 2 || (args[1] != "start" && args.Length < 3))
            {
                Console.Error.WriteLine("usage: Host.exe <module.dll> start|calc <input>|couple <input>|cfprior <prior> [<last year's module.dll>]|cfother <file>|efile <input>");
                return 1;
            }
            _moduleAssembly = Assembly.LoadFrom(args[0]);
            _module = CreateModule(_moduleAssembly);
            switch (args[1])
            {
                case "start": Start(); break;
                case "calc": Calculate(Open(args[2], true)); break;
                case "couple": Couple(args[2]); break;
                case "cfprior": CarryForwardPrior(args[2], args.Length > 3 ? args[3] : null); break;
                case "cfother": CarryForwardOther(args[2]); break;
                case "efile": EFile(args[2]); break;
                default: Console.Error.WriteLine("unknown job " + args[1]); return 1;
            }
            return 0;
        }

        /// <summary>The module class of the DLL, created as the host creates it (licence checks on).</summary>
        private static T1Module CreateModule(Assembly assembly)
        {
            Type moduleType = assembly.GetExportedTypes().First(t => !t.IsAbstract && typeof(T1Module).IsAssignableFrom(t));
            var module = (T1Module)Activator.CreateInstance(moduleType);
            Console.WriteLine("Module {0} ({1}), year {2}; licence valid: {3}, trial: {4}", module.ModuleName, moduleType.FullName,
                module.ModuleYear, module.ModuleLicense.IsValid, module.ModuleLicense.IsTrial);
            return module;
        }

        private static void Start()
        {
            Console.WriteLine("Launch errors: " + (_module.LaunchErrors.Length == 0 ? "none" : _module.LaunchErrors));
            var english = _module.GetLanguageSet(LanguageType.English);
            var french = _module.GetLanguageSet(LanguageType.French);
            Console.WriteLine("Language sets: English {0}, French {1}", english != null, french != null);
            Console.WriteLine("Options tree:");
            foreach (var option in _module.TreeOption.Children)
                PrintOption(option, english, "  ");
            _module.BuildAuditTabs(new Intuit.Tax.Engine.Form.TAuditTabCollection());
            foreach (var tab in _module.AuditTabs)
                Console.WriteLine("Audit tab: {0} / {1} (categories {2})", english?.Strings[tab.NameID], french?.Strings[tab.NameID], tab.Categories);
            var fieldTabs = new Intuit.Tax.Engine.Field.TFieldTabs();
            _module.BuildFieldTabs(fieldTabs);
            foreach (var tab in fieldTabs)
                Console.WriteLine("Field tab: {0} / {1}: forms {2}", english?.Strings[tab.TabNameID], french?.Strings[tab.TabNameID], string.Join(", ", tab.FormList));
        }

        private static void PrintOption(ProFileTL.Options.TTreeOption option, ProFileTL.Language.IGPLanguageSet strings, string indent)
        {
            Console.WriteLine("{0}{1}{2} = {3}", indent, strings?.Strings[option.NameID], option.Key == null ? "" : " [" + option.Key + "]", option.Value);
            foreach (var child in option.Children)
                PrintOption(child, strings, indent + "  ");
        }

        /// <summary>A new family file of the module (licence checks on), filled from the input; a spouse's return in
        /// it is joined to the client's (coupled) when asked.</summary>
        private static TGPFile Open(string input, bool couple, T1Module module = null)
        {
            var file = (TGPFile)(module ?? _module).CreateGPFile(false, false);
            // Filled as the host's editor fills a return from its plain return form (TGPFile.ReadFromFile).
            file.ReadFromFile(input, true, false, false);
            if (couple && file.GPSpouse != null)
                file.Couple();
            return file;
        }

        private static void Calculate(TGPFile file)
        {
            file.Calculate();
            PrintReturn(file.GPClient, "Client");
            if (file.GPSpouse != null)
                PrintReturn(file.GPSpouse, "Spouse");
        }

        private static void PrintReturn(TGPClient client, string who)
        {
            var t1 = (TSingleGroup)client.GroupByName("T1");
            Console.WriteLine("{0}: {1}", who, client.ClientName);
            foreach (var (line, index) in T1Lines)
                Console.WriteLine("  T1 line {0,-24} {1,12:0.00}", line, t1.R[index]);
            var tp1 = (TSingleGroup)client.GroupByName("TP1");
            var tp1Calc = (TSingleGroup)client.GroupByName("TP1Calc");
            if (tp1Calc.B[2] > 0)
                foreach (var (line, index) in TP1Lines)
                    Console.WriteLine("  TP1 line {0,-23} {1,12:0.00}", line, tp1.R[index]);
            else if (t1.B[6] == (byte)Intuit.Tax.ProfileSupport.Province.T1Province.Quebec)
                Console.WriteLine("  TP1: not calculated: the TP1 needs a valid Quebec licence, and the licence stand-in is never valid");
        }

        private static void Couple(string input)
        {
            TGPFile file = Open(input, false);
            PrintForms(file, "Before coupling");
            file.Couple();
            Calculate(file);
            PrintForms(file, "Coupled and calculated");
            file.UnCouple();
            PrintForms(file, "Uncoupled");
        }

        private static void PrintForms(TGPFile file, string state)
        {
            Console.WriteLine(state + ":");
            foreach (var (client, who) in new[] { (file.GPClient, "client"), (file.GPSpouse, "spouse") })
            {
                if (client == null)
                    continue;
                var businesses = (TMultiSingle)client.GroupByName("T2125");
                var owners = (TMultiExpanding)client.GroupByName("T2125Owners");
                var info = (TSingleGroup)client.GroupByName("T1Info");
                Console.WriteLine("  {0}: {1} {2}, {3} T4 slips, {4} business statements (T2125): {5}", who, info.S[3], info.S[4],
                    ((TExpandingGroup)client.GroupByName("T4Table")).GroupCount, businesses.CopyCount, string.Join(", ",
                    businesses.Groups.Select(g => "'" + g.S[3] + "' owned " + (owners.CopyCount > g.CopyNo && owners[g.CopyNo].GroupCount > 0 ? owners[g.CopyNo][0].R[0] : 0) + "%"
                        + ((g.Changes & FieldFlags.Inherited) != 0 ? " (the spouse's)" : "") + (g.LinkCount > 0 ? " linked" : ""))));
            }
        }

        /// <summary>Last year's return of this program, handed to the module to carry forward into a new file. It is made
        /// by last year's module when its DLL is given (a new file filled and calculated); else (2010, whose module is not
        /// part of the project) it is opened as the host opens a return: a file of this module filled from the prior file.</summary>
        private static void CarryForwardPrior(string prior, string lastYearModule)
        {
            TGPFile lastYear = Open(prior, lastYearModule != null, lastYearModule == null ? null : CreateModule(Assembly.LoadFrom(lastYearModule)));
            if (lastYearModule != null)
                lastYear.Calculate();
            var file = (TGPFile)_module.CarryForwardData(lastYear);
            PrintForms(file, "Carried forward from " + prior);
            Calculate(file);
        }

        /// <summary>The other vendor's return, uploaded by the module (UploadPreviousYearTurboTaxFile: its carry-forward
        /// class reads it into a new file of the module), whose defaults are then filled and which is calculated.</summary>
        private static void CarryForwardOther(string otherFile)
        {
            var file = (TGPFile)_module.GetType().GetMethod("UploadPreviousYearTurboTaxFile").Invoke(_module, new object[] { otherFile });
            file.ClientInterface.CarryForwardDefaults(null);
            file.SpouseInterface?.CarryForwardDefaults(null);
            PrintForms(file, "Carried forward by UploadPreviousYearTurboTaxFile from " + otherFile);
            Calculate(file);
        }

        private static void EFile(string input)
        {
            TGPFile file = Open(input, true);
            Calculate(file);
            Console.WriteLine("The licence refuses e-filing (the stand-in licence is never valid): the records and XML below are"
                + " built by calling the module's builders directly, from behind that check, as a test does.");
            var client = (T1Client)file.GPClient;
            int[] errors = new int[0];
            string xml = string.Empty;
            object record = client.BuildRTURecord(ref errors, false, ref xml, false, false, false, null, null);
            Console.WriteLine("T1 return record: e-file errors {0}; selected financial statements: {1}",
                errors.Length == 0 ? "none" : string.Join(", ", errors), record.GetType().GetProperty("NumberOfSFDs")?.GetValue(record));
            Console.WriteLine(System.Xml.Linq.XDocument.Parse(xml));
            Console.WriteLine("TP1 XML:");
            // The TP1 file content as the host asks the client for it; the stand-in has no profile numbers.
            Console.WriteLine(System.Xml.Linq.XDocument.Parse(((ProFileTL.Client.IGPClient2)client).BuildTp1Xml(null, null, null, null, null)));
        }
    }
}
