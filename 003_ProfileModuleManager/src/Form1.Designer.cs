using System;
using System.Windows.Forms;

namespace ProfileModuleManager
{
    partial class Form1
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new Panel();
            this.groupBoxT2 = new GroupBox();
            this.groupBoxT3 = new GroupBox();
            this.groupBoxFx = new GroupBox();
            this.cmdInstallModules = new Button();
            this.groupBoxT1 = new GroupBox();
            this.label1 = new Label();
            this.cmdLoadModuleInfo = new Button();
            this.folderBrowserDialog1 = new FolderBrowserDialog();
            this.txtLocation = new TextBox();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.groupBoxT2);
            this.panel1.Controls.Add(this.groupBoxT3);
            this.panel1.Controls.Add(this.groupBoxFx);
            this.panel1.Controls.Add(this.cmdInstallModules);
            this.panel1.Controls.Add(this.groupBoxT1);
            this.panel1.Dock = DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 51);
            this.panel1.Margin = new Padding(4, 4, 4, 4);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1119, 487);
            this.panel1.TabIndex = 7;
            // 
            // groupBoxT2
            // 
            this.groupBoxT2.Location = new System.Drawing.Point(291, 7);
            this.groupBoxT2.Margin = new Padding(4, 4, 4, 4);
            this.groupBoxT2.Name = "groupBoxT2";
            this.groupBoxT2.Padding = new Padding(4, 4, 4, 4);
            this.groupBoxT2.Size = new System.Drawing.Size(267, 415);
            this.groupBoxT2.TabIndex = 0;
            this.groupBoxT2.TabStop = false;
            this.groupBoxT2.Text = "T2";
            // 
            // groupBoxT3
            // 
            this.groupBoxT3.Location = new System.Drawing.Point(565, 7);
            this.groupBoxT3.Margin = new Padding(4, 4, 4, 4);
            this.groupBoxT3.Name = "groupBoxT3";
            this.groupBoxT3.Padding = new Padding(4, 4, 4, 4);
            this.groupBoxT3.Size = new System.Drawing.Size(267, 415);
            this.groupBoxT3.TabIndex = 0;
            this.groupBoxT3.TabStop = false;
            this.groupBoxT3.Text = "T3";
            // 
            // groupBoxFx
            // 
            this.groupBoxFx.Location = new System.Drawing.Point(840, 7);
            this.groupBoxFx.Margin = new Padding(4, 4, 4, 4);
            this.groupBoxFx.Name = "groupBoxFx";
            this.groupBoxFx.Padding = new Padding(4, 4, 4, 4);
            this.groupBoxFx.Size = new System.Drawing.Size(267, 415);
            this.groupBoxFx.TabIndex = 0;
            this.groupBoxFx.TabStop = false;
            this.groupBoxFx.Text = "FX";
            // 
            // cmdInstallModules
            // 
            this.cmdInstallModules.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdInstallModules.Location = new System.Drawing.Point(907, 430);
            this.cmdInstallModules.Margin = new Padding(4, 4, 4, 4);
            this.cmdInstallModules.Name = "cmdInstallModules";
            this.cmdInstallModules.Size = new System.Drawing.Size(197, 43);
            this.cmdInstallModules.TabIndex = 1;
            this.cmdInstallModules.Text = "Add Module";
            this.cmdInstallModules.UseVisualStyleBackColor = true;
            this.cmdInstallModules.Click += new System.EventHandler(this.cmdInstallModules_Click);
            // 
            // groupBoxT1
            // 
            this.groupBoxT1.Location = new System.Drawing.Point(16, 7);
            this.groupBoxT1.Margin = new Padding(4, 4, 4, 4);
            this.groupBoxT1.Name = "groupBoxT1";
            this.groupBoxT1.Padding = new Padding(4, 4, 4, 4);
            this.groupBoxT1.Size = new System.Drawing.Size(267, 415);
            this.groupBoxT1.TabIndex = 0;
            this.groupBoxT1.TabStop = false;
            this.groupBoxT1.Text = "T1";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(16, 11);
            this.label1.Margin = new Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(247, 20);
            this.label1.TabIndex = 9;
            this.label1.Text = "ProFile Installation directory";
            // 
            // cmdLoadModuleInfo
            // 
            this.cmdLoadModuleInfo.Location = new System.Drawing.Point(793, 5);
            this.cmdLoadModuleInfo.Margin = new Padding(4, 4, 4, 4);
            this.cmdLoadModuleInfo.Name = "cmdLoadModuleInfo";
            this.cmdLoadModuleInfo.Size = new System.Drawing.Size(68, 28);
            this.cmdLoadModuleInfo.TabIndex = 8;
            this.cmdLoadModuleInfo.Text = "...";
            this.cmdLoadModuleInfo.UseVisualStyleBackColor = true;
            this.cmdLoadModuleInfo.Click += new System.EventHandler(this.cmdLoadModuleInfo_Click);
            // 
            // txtLocation
            // 
            this.txtLocation.Location = new System.Drawing.Point(307, 7);
            this.txtLocation.Margin = new Padding(4, 4, 4, 4);
            this.txtLocation.Name = "txtLocation";
            this.txtLocation.ReadOnly = true;
            this.txtLocation.Size = new System.Drawing.Size(477, 22);
            this.txtLocation.TabIndex = 10;
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1119, 538);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cmdLoadModuleInfo);
            this.Controls.Add(this.txtLocation);
            this.Margin = new Padding(4, 4, 4, 4);
            this.Name = "Form1";
            this.Text = "ProFile Module Manager";
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private Panel panel1;
        private GroupBox groupBoxT2;
        private GroupBox groupBoxT3;
        private GroupBox groupBoxFx;
        private Button cmdInstallModules;
        private GroupBox groupBoxT1;
        private Label label1;
        private Button cmdLoadModuleInfo;
        private FolderBrowserDialog folderBrowserDialog1;
        private TextBox txtLocation;
    }
}
