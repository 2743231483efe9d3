// Stand-in for the host program that runs a tax module: it loads the module DLL given on the command line (by path,
// without referencing it), creates its module class (the public T1Module class in it) as the host does, with the
// licence checks on, and runs one of the module's jobs, printing the results:
//   Host.exe <module.dll> start | calc <input> | couple <input> | cfprior <prior> [<last year's module.dll>]
//                         | cfother <file> | efile <input>
//                         | plugin <input> <plug-in> <Group>[.copy[.row]] <index> list | check <text> | verb <n>[,<n>...]
//                         | graph <input> <graph plug-in> [copy] [after <plug-in> <Group>[.copy[.row]] <index> <n>[,<n>...]]
// An input (and a prior-year return) is plain text, one field a line, entered as the host's editor enters it:
//   client|spouse <TAB> Group[.copy[.row]] <TAB> R|S|B <TAB> index <TAB> value      ('#' lines are comments)
// (copy: of a multi-copy form, row: of a table, copy.row: of a form of tables; an R value may be a date yyyy-MM-dd);
//   formset <TAB> PricingSchedule <TAB> R <TAB> index <TAB> price      sets the office's invoice prices,
//   formset <TAB> GlobalOptions <TAB> S <TAB> option <TAB> value      an office option (OGlobalOptions name or number),
//   formset <TAB> PreparerInfo <TAB> S <TAB> index <TAB> text         a preparer detail of the office,
//   client|spouse <TAB> form <TAB> Name[.copy]                        lists a form in the return's form explorer.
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
                Console.Error.WriteLine("usage: Host.exe <module.dll> start|calc <input> [<Group>[.copy[.row]] <index> ...]|couple <input>|cfprior <prior> [<last year's module.dll>]|cfother <file>|efile <input>"
                    + "|plugin <input> <plug-in> <Group>[.copy[.row]] <index> list|check <text>|verb <n>[,<n>...]"
                    + "|graph <input> <graph plug-in> [copy] [after <plug-in> <Group>[.copy[.row]] <index> <n>[,<n>...]]");
                return 1;
            }
            _moduleAssembly = Assembly.LoadFrom(args[0]);
            _module = CreateModule(_moduleAssembly);
            switch (args[1])
            {
                case "start": Start(); break;
                case "calc": Calculate(Open(args[2], true), args.Skip(3).ToArray()); break;
                case "couple": Couple(args[2]); break;
                case "cfprior": CarryForwardPrior(args[2], args.Length > 3 ? args[3] : null); break;
                case "cfother": CarryForwardOther(args[2]); break;
                case "efile": EFile(args[2]); break;
                case "plugin": return PlugIn(args);
                case "graph": return Graph(args);
                default: Console.Error.WriteLine("unknown job " + args[1]); return 1;
            }
            return 0;
        }

        /// <summary>The module class of the DLL, created as the host creates it (licence checks on).</summary>
        private static T1Module CreateModule(Assembly assembly)
        {
            Type moduleType = assembly.GetExportedTypes().First(t => !t.IsAbstract && typeof(T1Module).IsAssignableFrom(t));
            var module = (T1Module)Activator.CreateInstance(moduleType);
            module.GPServices = new HostServices();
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

        /// <summary>Calculated as the host does; each field asked for after the input (a group path, as the input
        /// names it, and an R index) is printed after the return's lines.</summary>
        private static void Calculate(TGPFile file, string[] fields = null)
        {
            file.Calculate();
            foreach (var (client, who) in new[] { (file.GPClient, "Client"), (file.GPSpouse, "Spouse") })
            {
                if (client == null)
                    continue;
                PrintReturn(client, who);
                for (int i = 0; fields != null && i + 1 < fields.Length; i += 2)
                    Console.WriteLine("  {0,-31} {1,12:0.00}", fields[i] + " " + fields[i + 1],
                        TGPFile.FieldGroup(client, fields[i], fields[i]).R[int.Parse(fields[i + 1], CultureInfo.InvariantCulture)]);
            }
        }

        private static void PrintReturn(TGPClient client, string who)
        {
            PrintLines(client, who);
            // The review list: each audit the calculation raised, with its text and the field it points at.
            foreach (var audit in client.Audits)
                Console.WriteLine("  Audit {0}: {1}{2}", audit.AuditID, _module.Strings[audit.AuditID],
                    audit.Group is TPrimativeGroup group ? string.Format(" ({0} copy {1} row {2}, field {3})", group.Name, group.CopyNo, group.SlipNo, audit.Index)
                    : audit.Values != null || audit.Param1 != 0 || audit.Param2 != 0 ? string.Format(" (values {0}; {1}, {2})",
                        string.Join(", ", (audit.Values ?? new decimal[0]).Select(v => v.ToString("0.00", CultureInfo.InvariantCulture))), audit.Param1, audit.Param2) : "");
        }

        private static void PrintLines(TGPClient client, string who)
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

        /// <summary>A field plug-in of the module, on a field of the calculated input's return, as the host's editor calls
        /// it: its drop-down list in the user's language, the check of a typed entry, or its verbs one after another.</summary>
        private static int PlugIn(string[] args)
        {
            if (args.Length < 7 || (args[6] != "list" && args.Length < 8))
            {
                Console.Error.WriteLine("usage: Host.exe <module.dll> plugin <input> <plug-in> <Group>[.copy[.row]] <index> list|check <text>|verb <n>[,<n>...]");
                return 1;
            }
            TGPFile file = Open(args[2], true);
            var field = Field(file, args[3], args[4], args[5], args[6] == "check" ? FieldData.Alpha : FieldData.Numeric);
            if (field.PlugIn == null)
                return 1;
            var client = file.GPClient;
            switch (args[6])
            {
                case "list":
                    var list = field.PlugIn.GetStringList(client, field.Code, ((ProFileTL.FormSet.IGPFormSet)_module).GetLanguageID(LanguageType.Current));
                    for (int i = 0; list != null && i < list.Count; i++)
                        Console.WriteLine("  {0}", list[i]);
                    break;
                case "check":
                    string error = null;
                    bool refused = field.PlugIn.Validate(client, field.Code, new Entry { S = args[7] }, ref error);
                    Console.WriteLine(refused ? "refused: " + error : "accepted");
                    break;
                case "verb":
                    Verbs(file, field, args[7]);
                    Console.WriteLine("Changed in {0} since the return was opened (its calculation, then the verbs):", args[4]);
                    PrintChanged("R", field.Opened.R, field.Group.R);
                    PrintChanged("S", field.Opened.S, field.Group.S);
                    PrintChanged("B", field.Opened.B, field.Group.B);
                    PrintLines(client, "Client");
                    if (file.GPSpouse != null)
                        PrintLines(file.GPSpouse, "Spouse");
                    break;
                default: Console.Error.WriteLine("the plug-in is asked for list, check or verb"); return 1;
            }
            return 0;
        }

        private static void PrintChanged<T>(string kind, T[] opened, T[] now)
        {
            for (int i = 0; i < now.Length; i++)
                if (!Equals(now[i], opened[i]))
                    Console.WriteLine("  {0} {1}: {2} -> {3}", kind, i, opened[i], now[i]);
        }

        /// <summary>A field of the return (its group made when missing, as the editor shows an empty copy or row), the
        /// values of its group as opened, and the module's field plug-in of that name, with the return then calculated.
        /// The module makes the plug-ins it names itself; the others are the classes it registered with its form set.</summary>
        private static (IFieldPlugIn PlugIn, TFieldCode Code, TSingleGroup Group, (decimal[] R, string[] S, byte[] B) Opened) Field(
            TGPFile file, string plugInName, string groupPath, string index, FieldData kind)
        {
            var client = file.GPClient;
            // Found (and made when missing) as the input's fields are: Name.copy of a multi-copy form, Name.row of a table,
            // Name.copy.row of a form of tables.
            TSingleGroup group = TGPFile.FieldGroup(client, groupPath, groupPath);
            var code = new TFieldCode(group.GroupID, group.CopyNo, group.SlipNo, int.Parse(index, CultureInfo.InvariantCulture), kind);
            var opened = ((decimal[])group.R.Clone(), (string[])group.S.Clone(), (byte[])group.B.Clone());
            file.Calculate();
            IFieldPlugIn plugIn = _module.GetNewFieldPlugIn(plugInName) ?? client.GetFieldPlugIn(plugInName);
            if (plugIn == null)
                Console.Error.WriteLine("the module has no field plug-in " + plugInName);
            return (plugIn, code, group, opened);
        }

        /// <summary>Runs the verbs (n,n,...) of the field's plug-in in turn, as the user picks them from its menu.</summary>
        private static void Verbs(TGPFile file, (IFieldPlugIn PlugIn, TFieldCode Code, TSingleGroup Group, (decimal[], string[], byte[]) Opened) field, string verbs)
        {
            foreach (int verb in verbs.Split(',').Select(v => int.Parse(v, CultureInfo.InvariantCulture)))
            {
                Console.WriteLine("Verb {0}: {1}", verb, field.PlugIn.GetVerb(file.GPClient, verb, field.Code, out _, out _, out _));
                field.PlugIn.Execute(file.GPClient, verb, field.Code);
            }
        }

        private class Entry : ProFileTL.Evaluator.IArgument { public string S { get; set; } }

        /// <summary>A graph plug-in of the module on the calculated input's return (its form's copy), as the host creates it
        /// for a form, after the verbs of a field's plug-in when they are given: updated, then its series printed.</summary>
        private static int Graph(string[] args)
        {
            if (args.Length > 4 && args[4] == "after")
                args = args.Take(4).Concat(new[] { "0" }).Concat(args.Skip(4)).ToArray();   // copy 0
            if (args.Length < 4 || (args.Length > 5 && (args.Length != 10 || args[5] != "after")))
            {
                Console.Error.WriteLine("usage: Host.exe <module.dll> graph <input> <graph plug-in> [copy] [after <plug-in> <Group>[.copy[.row]] <index> <n>[,<n>...]]");
                return 1;
            }
            TGPFile file = Open(args[2], true);
            if (args.Length == 10)
            {
                var field = Field(file, args[6], args[7], args[8], FieldData.Numeric);
                if (field.PlugIn == null)
                    return 1;
                Verbs(file, field, args[9]);
            }
            else
                file.Calculate();
            Type type = ((Intuit.Tax.Engine.Form.TGPFormSet)_module).PlugIns.FirstOrDefault(t => t.Name == args[3]
                && typeof(Intuit.Tax.Engine.Form.GraphPlugIn).IsAssignableFrom(t));
            if (type == null)
            {
                Console.Error.WriteLine("the module has no graph plug-in " + args[3]);
                return 1;
            }
            var graph = (Intuit.Tax.Engine.Form.GraphPlugIn)Activator.CreateInstance(type, file.GPClient,
                args.Length > 4 ? int.Parse(args[4], CultureInfo.InvariantCulture) : 0);
            Console.WriteLine("{0} ({1}): updated {2}", args[3], graph.GetGraphType(), graph.UpdateData());
            foreach (var point in ((Intuit.Tax.Engine.Form.TGraphData)graph.Graph).Data)
                Console.WriteLine("  {0,-40} {1}", point.Key, string.Join("  ", point.Value.Select(v => v.ToString("0.00", CultureInfo.InvariantCulture))));
            return 0;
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
