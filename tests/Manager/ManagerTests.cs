using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ProfileModuleManager;
using Xunit;

namespace Tests.Manager
{
    // The manager's three jobs, run through Form1's own handlers (under Mono: MONO_IOMAP=all, TEMP, DISPLAY).
    public class ManagerTests
    {
        static readonly string Temp = Environment.GetEnvironmentVariable("TEMP");
        static readonly string Modules = Path.Combine(Temp, "modules");

        /// <summary>
        /// Calls the named non-public instance method of the form if there is one; otherwise reads
        /// a non-public field of that name, so a name that is neither throws.
        /// </summary>
        static object Member(Form1 form, string name, params object[] args)
        {
            const BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance;
            var method = typeof(Form1).GetMethod(name, flags);
            return method != null ? method.Invoke(form, args) : typeof(Form1).GetField(name, flags).GetValue(form);
        }

        static string NewFolder()
        {
            string folder = Path.Combine(Temp, "install-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        // Runs a step of the form, answering each window it opens (folder dialog, message box) with the given
        // result; returns the titles of the windows answered.
        static string[] Answering(Form1 form, DialogResult answer, Action step)
        {
            var answered = new System.Collections.Generic.List<string>();
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                // The form under test and hidden windows are skipped, so only windows the step
                // opened get answered.
                foreach (Form open in Application.OpenForms.Cast<Form>().Where(f => f != form && f.Visible).ToList())
                {
                    answered.Add(open.Text);
                    open.DialogResult = answer;
                }
            };
            timer.Start();
            // The timer is disposed even when the step throws, so it cannot answer a window opened
            // by a later step.
            try { step(); } finally { timer.Dispose(); }
            return answered.ToArray();
        }

        // Clicks "..." and picks the folder in the dialog (null: the dialog is cancelled).
        static void ChooseFolder(Form1 form, string folder)
        {
            ((FolderBrowserDialog)Member(form, "folderBrowserDialog1")).SelectedPath = folder ?? "";
            Answering(form, folder == null ? DialogResult.Cancel : DialogResult.OK,
                () => Member(form, "cmdLoadModuleInfo_Click", null, EventArgs.Empty));
        }

        /// <summary>
        /// Check boxes are expected one level down, inside the group box's child containers. Cast
        /// throws if any child there is not a CheckBox.
        /// </summary>
        static CheckBox[] Boxes(Form1 form, string groupBox) =>
            ((GroupBox)Member(form, groupBox)).Controls.Cast<Control>().SelectMany(p => p.Controls.Cast<CheckBox>()).ToArray();

        [Fact]
        public void StartOpensTheWindowAndUnpacksTheBundle()
        {
            // The bundle folder is removed first, so the assertion proves that showing the form
            // unpacks it again.
            if (Directory.Exists(Modules))
                Directory.Delete(Modules, true);
            using (var form = new Form1())
            {
                form.Show();
                Assert.True(form.Visible);
                // The folder must hold exactly these three files, in name order.
                Assert.Equal(new[] { "ProRegCmd.exe", "T12011.dll", "T12012.dll" },
                    Directory.GetFiles(Modules).Select(Path.GetFileName).OrderBy(n => n));
            }
        }

        [Fact]
        public void LoadModuleInfoListsBundledModulesAndTicksThoseInTheFolder()
        {
            string folder = NewFolder();
            // Only the file's name matters: an empty file is enough to tick its module.
            File.WriteAllText(Path.Combine(folder, "T12011.dll"), "");
            using (var form = new Form1())
            {
                // The extra file in the bundle folder must not become a box; only the two module
                // names are listed.
                File.Copy(Path.Combine(Modules, "T12011.dll"), Path.Combine(Modules, "T12011Adapter.dll"));
                ChooseFolder(form, folder);
                var boxes = Boxes(form, "groupBoxT1").OrderBy(b => b.Name).ToArray();
                Assert.Equal(new[] { "T12011.dll", "T12012.dll" }, boxes.Select(b => b.Name));
                Assert.Equal(new[] { true, false }, boxes.Select(b => b.Checked));
                // Listing and ticking queues nothing for install.
                Assert.Empty((System.Collections.IList)Member(form, "listModuleToInstall"));
            }
            using (var form = new Form1())
            {
                // A cancelled dialog lists no modules at all.
                ChooseFolder(form, null);
                Assert.Empty(Boxes(form, "groupBoxT1"));
            }
        }

        [Fact]
        public void ChoosingAnotherFolderListsTheModulesOnceAndQueuesNone()
        {
            string first = NewFolder(), second = NewFolder();
            File.WriteAllText(Path.Combine(second, "T12011.dll"), "");
            using (var form = new Form1())
            {
                ChooseFolder(form, first);
                // The second pick replaces the first list rather than adding to it: still two
                // boxes, ticked from the second folder only.
                ChooseFolder(form, second);
                var boxes = Boxes(form, "groupBoxT1").OrderBy(b => b.Name).ToArray();
                Assert.Equal(new[] { "T12011.dll", "T12012.dll" }, boxes.Select(b => b.Name));
                Assert.Equal(new[] { true, false }, boxes.Select(b => b.Checked));
                Assert.Empty((System.Collections.IList)Member(form, "listModuleToInstall"));
            }
        }

        [Fact]
        public void InstallCopiesTheTickedModulesAndRegistersThem()
        {
            string folder = NewFolder();
            // The host's folder holds its engine, which the modules' classes derive from.
            File.Copy(typeof(Intuit.Tax.Engine.Module.TGPModule).Assembly.Location, Path.Combine(folder, "HostEngine.dll"));
            using (var form = new Form1())
            {
                ChooseFolder(form, folder);
                // With nothing ticked, install copies nothing and opens no window.
                Assert.Empty(Answering(form, DialogResult.OK, () => Member(form, "cmdInstallModules_Click", null, EventArgs.Empty)));
                Assert.Equal(new[] { "HostEngine.dll" }, Directory.GetFiles(folder).Select(Path.GetFileName));

                foreach (CheckBox box in Boxes(form, "groupBoxT1"))
                    box.Checked = true;
                Assert.Empty(Answering(form, DialogResult.OK, () => Member(form, "cmdInstallModules_Click", null, EventArgs.Empty)));
            }
            // Once every box is ticked, both modules are copied and ProRegCmd.txt is written
            // beside them.
            Assert.Equal(new[] { "HostEngine.dll", "ProRegCmd.txt", "T12011.dll", "T12012.dll" },
                Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(n => n));
            string registered = File.ReadAllText(Path.Combine(folder, "ProRegCmd.txt"));
            Assert.Contains("Intuit.Tax.Canada.T12011.Module.T12011Module", registered);
            Assert.Contains("Intuit.Tax.Canada.T12012.Module.T12012Module", registered);
        }
    }
}
