/*
 * Unpacks a module archive from embedded resources into a temp folder, then lists its module DLLs
 * as checkboxes in four group boxes. Choosing a ProFile folder rebuilds those checkboxes and
 * pre-checks modules already present there. While the Loaded flag is set, ticking or unticking a
 * box moves its file name between the install and remove lists. Add Module copies the files of
 * each module to install into the chosen folder. It then runs the registration tool from there.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;

namespace ProfileModuleManager
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Folder the archive is unpacked into; CreateCheckBoxes and the install step read module
        /// files from here.
        /// </summary>
        private string _tempPath = Environment.GetEnvironmentVariable("TEMP") + @"\modules";
        /// <summary>
        /// The embedded archive is written to this path first, because ZipFile.ExtractToDirectory
        /// needs a file path.
        /// </summary>
        private string _zipPath = Environment.GetEnvironmentVariable("TEMP") + @"\ProMod.zip";
        /// <summary>
        /// Holds checkbox names, which are DLL file names such as "T1Foo.dll", that the user has
        /// ticked since the last folder load.
        /// </summary>
        private List<string> listModuleToInstall = new List<string>();
        private List<string> listModuleToRemove = new List<string>();
        private enum ModuleNamelist { T1, T2, T3, FX }
        /// <summary>
        /// False while checkboxes are built and pre-checked, so CheckedChanged ignores those
        /// programmatic changes.
        /// </summary>
        private bool Loaded = false;

        public Form1()
        {
            InitializeComponent();
            // Extraction runs once at startup; the checkboxes are only built after a folder is
            // chosen.
            ExtractZip();
        }

        /// <summary>
        /// Adds a new top-down panel to the matching group box and one checkbox per matching file,
        /// so calling it twice for the same group without removing the old panel would stack two
        /// panels.
        /// </summary>
        private void CreateCheckBoxes(ModuleNamelist ModuleName)
        {
            string info = "";
            string ModuleFilter = "";
            FlowLayoutPanel modulePanel = new FlowLayoutPanel
            {
                FlowDirection = FlowDirection.TopDown,
                Dock = DockStyle.Fill
            };
            switch (ModuleName)
            {
                case ModuleNamelist.T1:
                    ModuleFilter = "T1*.dll";
                    groupBoxT1.Controls.Add(modulePanel);
                    break;
                case ModuleNamelist.T2:
                    ModuleFilter = "T2*.dll";
                    groupBoxT2.Controls.Add(modulePanel);
                    break;
                case ModuleNamelist.T3:
                    ModuleFilter = "T3*.dll";
                    groupBoxT3.Controls.Add(modulePanel);
                    break;
                case ModuleNamelist.FX:
                    ModuleFilter = "FX*.dll";
                    groupBoxFx.Controls.Add(modulePanel);
                    break;
            }
            foreach (var file in Directory.GetFiles(_tempPath, ModuleFilter))
            {
                // Adapter DLLs get no checkbox of their own; for example "T1FooAdapter.dll" is
                // skipped, yet installing "T1Foo.dll" still copies it through the "T1Foo*.dll"
                // filter.
                if (file.ToLower().Contains("adapter"))
                    continue;
                info = Path.GetFileNameWithoutExtension(file);
                var moduleCheckBox = new CheckBox();
                // The full file name becomes the control name so FindModuleAndCheck can locate the
                // box with Controls.Find and CheckedChanged can record it.
                moduleCheckBox.Name = Path.GetFileName(file);
                moduleCheckBox.CheckedChanged += CheckedChanged;
                moduleCheckBox.Text = info;
                modulePanel.Controls.Add(moduleCheckBox);
            }
        }

        private void LoadZipContent()
        {
            CreateCheckBoxes(ModuleNamelist.T1);
            CreateCheckBoxes(ModuleNamelist.T2);
            CreateCheckBoxes(ModuleNamelist.T3);
            CreateCheckBoxes(ModuleNamelist.FX);
        }

        private void ExtractZip()
        {
            try
            {
                // Only files are deleted, not subfolders, so leftovers from an earlier run do not
                // collide with ExtractToDirectory, which fails when a target file already exists.
                if (Directory.Exists(_tempPath))
                {
                    DirectoryInfo di = new DirectoryInfo(_tempPath);
                    foreach (FileInfo fi in di.GetFiles())
                    {
                        fi.Delete();
                    }
                }
                else
                {
                    Directory.CreateDirectory(_tempPath);
                }

                // The resource bytes are copied to the zip file in one read and one write, sized
                // from the stream length.
                using (Stream source = new MemoryStream(Properties.Resources.ProMod))
                {
                    using (FileStream destination = new FileStream(_zipPath, FileMode.Create))
                    {
                        while (source.Position < source.Length)
                        {
                            Byte[] buffer = new Byte[source.Length];
                            source.Read(buffer, 0, (int)source.Length);
                            destination.Write(buffer, 0, (int)source.Length);
                        }
                    }

                    source.Close();

                    ZipFile.ExtractToDirectory(_zipPath, _tempPath);
                }
            }
            catch (Exception)
            {
            }
        }

        private void FindModuleAndCheck(string moduleType)
        {
            // A file in the ProFile folder whose name matches a checkbox name ticks that box,
            // searching all nested controls.
            foreach (var file in Directory.GetFiles(txtLocation.Text, moduleType))
            {
                if (file.ToLower().Contains("adapter"))
                    continue;
                string moduleName = Path.GetFileName(file);
                CheckBox checkBox = this.Controls.Find(moduleName, true).FirstOrDefault() as CheckBox;
                if (checkBox != null)
                {
                    checkBox.Checked = true;
                }
            }
        }

        private void cmdLoadModuleInfo_Click(object sender, EventArgs e)
        {
            // Clearing the text first makes a cancelled dialog end the handler below.
            txtLocation.Text = "";
            if (folderBrowserDialog1.ShowDialog() == DialogResult.OK)
            {
                txtLocation.Text = folderBrowserDialog1.SelectedPath;
            }

            if (txtLocation.Text == "")
                return;

            // A new folder starts from fresh checkboxes and empty lists.
            Loaded = false;
            listModuleToInstall.Clear();
            listModuleToRemove.Clear();
            // Old panels are disposed before rebuilding so boxes from a previous folder do not
            // remain; ToList copies the collection because disposing removes each panel from it.
            foreach (var box in new Control[] { groupBoxT1, groupBoxT2, groupBoxT3, groupBoxFx })
                foreach (var panel in box.Controls.OfType<FlowLayoutPanel>().ToList())
                    panel.Dispose();
            LoadZipContent();
            FindModuleAndCheck("T1*.dll");
            FindModuleAndCheck("T2*.dll");
            FindModuleAndCheck("T3*.dll");
            FindModuleAndCheck("FX*.dll");
            // Set only after pre-checking, so modules already installed are not added to the
            // install list.
            Loaded = true;
        }

        private void cmdInstallModules_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;

                var registrationTool = _tempPath + @"\ProRegCmd.exe";

                // With nothing ticked, no files are copied and the registration tool is not run.
                if (listModuleToInstall.Count > 0)
                {
                    string destinationPath = "";
                    foreach (var module in listModuleToInstall)
                    {
                        // Copy dlls
                        string fileFilter = Path.GetFileNameWithoutExtension(module) + "*.dll";
                        foreach (var file in Directory.GetFiles(_tempPath, fileFilter))
                        {
                            destinationPath = txtLocation.Text + @"\" + Path.GetFileName(file);
                            File.Copy(file, destinationPath, true);
                        }

                        // Copy frc
                        fileFilter = Path.GetFileNameWithoutExtension(module) + "*.frc";
                        foreach (var file in Directory.GetFiles(_tempPath, fileFilter))
                        {
                            destinationPath = txtLocation.Text + @"\" + Path.GetFileName(file);
                            File.Copy(file, destinationPath, true);
                        }

                        // Copy manifests
                        fileFilter = Path.GetFileNameWithoutExtension(module) + "*.man";
                        foreach (var file in Directory.GetFiles(_tempPath, fileFilter))
                        {
                            // Manifest files go to the Manifests subfolder rather than the folder
                            // root.
                            destinationPath = txtLocation.Text + @"\Manifests\" + Path.GetFileName(file);
                            File.Copy(file, destinationPath, true);
                        }
                    }

                    // Register the dll
                    destinationPath = txtLocation.Text + @"\ProRegCmd.exe";
                    File.Copy(registrationTool, destinationPath, true);

                    Process process = new Process();
                    ProcessStartInfo startInfo = new ProcessStartInfo();
                    startInfo.FileName = destinationPath;
                    startInfo.Arguments = "-r";
                    process.StartInfo = startInfo;
                    process.Start();
                    process.WaitForExit();

                    File.Delete(destinationPath);
                }
            }
            catch (Exception ex)
            {
                // Any copy or process error stops the remaining steps and is shown to the user;
                // the cursor is reset in finally.
                MessageBox.Show(ex.Message);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void CheckedChanged(object sender, EventArgs e)
        {
            var ModuleName = (sender as CheckBox).Name;
            // Each change keeps a name in at most one list: ticking adds it to install and drops
            // it from remove, unticking does the reverse.
            if (Loaded)
            {
                if ((sender as CheckBox).Checked)
                {
                    listModuleToInstall.Add(ModuleName);
                    if (listModuleToRemove.Contains(ModuleName))
                        listModuleToRemove.Remove(ModuleName);
                }
                else
                {
                    listModuleToRemove.Add(ModuleName);
                    if (listModuleToInstall.Contains(ModuleName))
                        listModuleToInstall.Remove(ModuleName);
                }
            }
        }
    }
}
