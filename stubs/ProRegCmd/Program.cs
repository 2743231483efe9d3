// Stand-in for the host's module registration utility ProRegCmd.exe: with -r it records, in
// ProRegCmd.txt beside itself, the T1*/T2*/T3*/FX* module DLLs in its folder and the module
// classes found in each, then exits.
using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace ProRegCmd
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (!args.Contains("-r"))
            {
                Console.Error.WriteLine("usage: ProRegCmd -r");
                return 1;
            }
            // Started from a path written with backslashes, the location keeps them.
            string folder = Path.GetDirectoryName(typeof(Program).Assembly.Location.Replace('\\', Path.DirectorySeparatorChar));
            var record = new StringWriter();
            foreach (string filter in new[] { "T1*.dll", "T2*.dll", "T3*.dll", "FX*.dll" })
            {
                foreach (string file in Directory.GetFiles(folder, filter).OrderBy(f => f))
                    record.WriteLine(Path.GetFileName(file) + ": " + string.Join(", ", ModuleClasses(file)));
            }
            File.WriteAllText(Path.Combine(folder, "ProRegCmd.txt"), record.ToString());
            return 0;
        }

        private static string[] ModuleClasses(string file)
        {
            Type[] types;
            try
            {
                types = Assembly.LoadFrom(file).GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                // A missing dependency: the types that did load still count.
                types = e.Types.Where(t => t != null).ToArray();
            }
            catch (BadImageFormatException)
            {
                return new string[0];
            }
            return types.Where(t => t.IsClass && !t.IsAbstract && IsModule(t)).Select(t => t.FullName).ToArray();
        }

        private static bool IsModule(Type type)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                if (t.Name.EndsWith("Module"))
                    return true;
            }
            return false;
        }
    }
}
