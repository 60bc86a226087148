namespace DorriLio.Dialogs
{
    partial class OptimalFlashWizard
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptimalFlashWizard));
            this.backgroundWorkerCopMain = new System.ComponentModel.BackgroundWorker();
            this.backgroundWorker = new System.ComponentModel.BackgroundWorker();
            this.wizard = new TaldeLix.Wizard.Wizard();
            this.wizardPageFiles = new TaldeLix.Wizard.WizardPage();
            this.radioButtonGUI = new System.Windows.Forms.RadioButton();
            this.radioButtonDSP = new System.Windows.Forms.RadioButton();
            this.radioButtonCopMain = new System.Windows.Forms.RadioButton();
            this.groupBoxCopMain = new System.Windows.Forms.GroupBox();
            this.textBoxCopMainFwMinorVersion = new System.Windows.Forms.TextBox();
            this.textBoxCopMainFwVersion = new System.Windows.Forms.TextBox();
            this.checkBoxCopMain = new System.Windows.Forms.CheckBox();
            this.fileSelectCopMain = new TaldeLix.FileSelect();
            this.headerFiles = new TaldeLix.Wizard.Header();
            this.wizardPageFlashing = new TaldeLix.Wizard.WizardPage();
            this.textBoxOutput = new System.Windows.Forms.TextBox();
            this.labelProgress = new System.Windows.Forms.Label();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.wizard.SuspendLayout();
            this.wizardPageFiles.SuspendLayout();
            this.groupBoxCopMain.SuspendLayout();
            this.wizardPageFlashing.SuspendLayout();
            this.SuspendLayout();
            // 
            // backgroundWorkerCopMain
            // 
            this.backgroundWorkerCopMain.WorkerReportsProgress = true;
            this.backgroundWorkerCopMain.WorkerSupportsCancellation = true;
            // 
            // backgroundWorker
            // 
            this.backgroundWorker.WorkerReportsProgress = true;
            this.backgroundWorker.WorkerSupportsCancellation = true;
            // 
            // wizard
            // 
            this.wizard.Controls.Add(this.wizardPageFiles);
            this.wizard.Controls.Add(this.wizardPageFlashing);
            this.wizard.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wizard.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.wizard.Location = new System.Drawing.Point(0, 0);
            this.wizard.Name = "wizard";
            this.wizard.Pages.AddRange(new TaldeLix.Wizard.WizardPage[] {
            this.wizardPageFiles,
            this.wizardPageFlashing});
            this.wizard.Size = new System.Drawing.Size(551, 296);
            this.wizard.TabIndex = 0;
            // 
            // wizardPageFiles
            // 
            this.wizardPageFiles.Controls.Add(this.radioButtonGUI);
            this.wizardPageFiles.Controls.Add(this.radioButtonDSP);
            this.wizardPageFiles.Controls.Add(this.radioButtonCopMain);
            this.wizardPageFiles.Controls.Add(this.groupBoxCopMain);
            this.wizardPageFiles.Controls.Add(this.headerFiles);
            this.wizardPageFiles.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wizardPageFiles.IsFinishPage = false;
            this.wizardPageFiles.Location = new System.Drawing.Point(0, 0);
            this.wizardPageFiles.Name = "wizardPageFiles";
            this.wizardPageFiles.Size = new System.Drawing.Size(551, 248);
            this.wizardPageFiles.TabIndex = 1;
            this.wizardPageFiles.CloseFromNext += new TaldeLix.Wizard.PageEventHandler(this.wizardPageFiles_CloseFromNext);
            // 
            // radioButtonGUI
            // 
            this.radioButtonGUI.AutoSize = true;
            this.radioButtonGUI.Location = new System.Drawing.Point(34, 210);
            this.radioButtonGUI.Name = "radioButtonGUI";
            this.radioButtonGUI.Size = new System.Drawing.Size(43, 17);
            this.radioButtonGUI.TabIndex = 9;
            this.radioButtonGUI.TabStop = true;
            this.radioButtonGUI.Text = "GUI";
            this.radioButtonGUI.UseVisualStyleBackColor = true;
            this.radioButtonGUI.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
            // 
            // radioButtonDSP
            // 
            this.radioButtonDSP.AutoSize = true;
            this.radioButtonDSP.Location = new System.Drawing.Point(34, 187);
            this.radioButtonDSP.Name = "radioButtonDSP";
            this.radioButtonDSP.Size = new System.Drawing.Size(44, 17);
            this.radioButtonDSP.TabIndex = 8;
            this.radioButtonDSP.TabStop = true;
            this.radioButtonDSP.Text = "DSP";
            this.radioButtonDSP.UseVisualStyleBackColor = true;
            this.radioButtonDSP.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
            // 
            // radioButtonCopMain
            // 
            this.radioButtonCopMain.AutoSize = true;
            this.radioButtonCopMain.Checked = true;
            this.radioButtonCopMain.Location = new System.Drawing.Point(34, 164);
            this.radioButtonCopMain.Name = "radioButtonCopMain";
            this.radioButtonCopMain.Size = new System.Drawing.Size(85, 17);
            this.radioButtonCopMain.TabIndex = 7;
            this.radioButtonCopMain.TabStop = true;
            this.radioButtonCopMain.Text = "CoProcessor";
            this.radioButtonCopMain.UseVisualStyleBackColor = true;
            this.radioButtonCopMain.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
            // 
            // groupBoxCopMain
            // 
            this.groupBoxCopMain.Controls.Add(this.textBoxCopMainFwMinorVersion);
            this.groupBoxCopMain.Controls.Add(this.textBoxCopMainFwVersion);
            this.groupBoxCopMain.Controls.Add(this.checkBoxCopMain);
            this.groupBoxCopMain.Controls.Add(this.fileSelectCopMain);
            this.groupBoxCopMain.Location = new System.Drawing.Point(3, 81);
            this.groupBoxCopMain.Name = "groupBoxCopMain";
            this.groupBoxCopMain.Size = new System.Drawing.Size(544, 77);
            this.groupBoxCopMain.TabIndex = 6;
            this.groupBoxCopMain.TabStop = false;
            this.groupBoxCopMain.Text = "Cop Main";
            // 
            // textBoxCopMainFwMinorVersion
            // 
            this.textBoxCopMainFwMinorVersion.Location = new System.Drawing.Point(496, 33);
            this.textBoxCopMainFwMinorVersion.Margin = new System.Windows.Forms.Padding(2);
            this.textBoxCopMainFwMinorVersion.Name = "textBoxCopMainFwMinorVersion";
            this.textBoxCopMainFwMinorVersion.ReadOnly = true;
            this.textBoxCopMainFwMinorVersion.Size = new System.Drawing.Size(39, 21);
            this.textBoxCopMainFwMinorVersion.TabIndex = 14;
            // 
            // textBoxCopMainFwVersion
            // 
            this.textBoxCopMainFwVersion.Location = new System.Drawing.Point(454, 33);
            this.textBoxCopMainFwVersion.Margin = new System.Windows.Forms.Padding(2);
            this.textBoxCopMainFwVersion.Name = "textBoxCopMainFwVersion";
            this.textBoxCopMainFwVersion.ReadOnly = true;
            this.textBoxCopMainFwVersion.Size = new System.Drawing.Size(39, 21);
            this.textBoxCopMainFwVersion.TabIndex = 13;
            // 
            // checkBoxCopMain
            // 
            this.checkBoxCopMain.AutoSize = true;
            this.checkBoxCopMain.Checked = true;
            this.checkBoxCopMain.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxCopMain.Enabled = false;
            this.checkBoxCopMain.Location = new System.Drawing.Point(435, 36);
            this.checkBoxCopMain.Margin = new System.Windows.Forms.Padding(2);
            this.checkBoxCopMain.Name = "checkBoxCopMain";
            this.checkBoxCopMain.Size = new System.Drawing.Size(15, 14);
            this.checkBoxCopMain.TabIndex = 21;
            this.checkBoxCopMain.UseVisualStyleBackColor = true;
            // 
            // fileSelectCopMain
            // 
            this.fileSelectCopMain.FileFilter = "Hex file (*.hex)|*.hex";
            this.fileSelectCopMain.FileName = null;
            this.fileSelectCopMain.InitialFolder = null;
            this.fileSelectCopMain.Location = new System.Drawing.Point(7, 22);
            this.fileSelectCopMain.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.fileSelectCopMain.Name = "fileSelectCopMain";
            this.fileSelectCopMain.Size = new System.Drawing.Size(423, 39);
            this.fileSelectCopMain.TabIndex = 12;
            this.fileSelectCopMain.Text = "Co processor Main";
            this.fileSelectCopMain.FileNameChanged += new System.EventHandler(this.fileSelectCopMain_FileNameChanged);
            // 
            // headerFiles
            // 
            this.headerFiles.BackColor = System.Drawing.SystemColors.Control;
            this.headerFiles.CausesValidation = false;
            this.headerFiles.Description = "Select firmware file";
            this.headerFiles.Image = ((System.Drawing.Image)(resources.GetObject("headerFiles.Image")));
            this.headerFiles.Location = new System.Drawing.Point(0, 0);
            this.headerFiles.Name = "headerFiles";
            this.headerFiles.Size = new System.Drawing.Size(551, 75);
            this.headerFiles.TabIndex = 0;
            this.headerFiles.Title = "File";
            // 
            // wizardPageFlashing
            // 
            this.wizardPageFlashing.Controls.Add(this.textBoxOutput);
            this.wizardPageFlashing.Controls.Add(this.labelProgress);
            this.wizardPageFlashing.Controls.Add(this.progressBar);
            this.wizardPageFlashing.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wizardPageFlashing.IsFinishPage = false;
            this.wizardPageFlashing.Location = new System.Drawing.Point(0, 0);
            this.wizardPageFlashing.Name = "wizardPageFlashing";
            this.wizardPageFlashing.Size = new System.Drawing.Size(551, 248);
            this.wizardPageFlashing.TabIndex = 2;
            this.wizardPageFlashing.ShowFromNext += new System.EventHandler(this.wizardPageFlashing_ShowFromNext);
            // 
            // textBoxOutput
            // 
            this.textBoxOutput.Location = new System.Drawing.Point(3, 3);
            this.textBoxOutput.Multiline = true;
            this.textBoxOutput.Name = "textBoxOutput";
            this.textBoxOutput.ReadOnly = true;
            this.textBoxOutput.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBoxOutput.Size = new System.Drawing.Size(545, 181);
            this.textBoxOutput.TabIndex = 5;
            // 
            // labelProgress
            // 
            this.labelProgress.AutoSize = true;
            this.labelProgress.Location = new System.Drawing.Point(4, 187);
            this.labelProgress.Name = "labelProgress";
            this.labelProgress.Size = new System.Drawing.Size(73, 13);
            this.labelProgress.TabIndex = 4;
            this.labelProgress.Text = "Progress: 0%";
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(7, 203);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(541, 31);
            this.progressBar.TabIndex = 3;
            // 
            // OptimalFlashWizard
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(551, 296);
            this.Controls.Add(this.wizard);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "OptimalFlashWizard";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Optimal Flash";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OptimalFlashWizard_FormClosing);
            this.Load += new System.EventHandler(this.OptimalFlashWizard_Load);
            this.wizard.ResumeLayout(false);
            this.wizardPageFiles.ResumeLayout(false);
            this.wizardPageFiles.PerformLayout();
            this.groupBoxCopMain.ResumeLayout(false);
            this.groupBoxCopMain.PerformLayout();
            this.wizardPageFlashing.ResumeLayout(false);
            this.wizardPageFlashing.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private TaldeLix.Wizard.Wizard wizard;
        private TaldeLix.Wizard.WizardPage wizardPageFiles;
        private TaldeLix.Wizard.Header headerFiles;
        private System.Windows.Forms.GroupBox groupBoxCopMain;
        private System.Windows.Forms.TextBox textBoxCopMainFwMinorVersion;
        private System.Windows.Forms.TextBox textBoxCopMainFwVersion;
        private System.Windows.Forms.CheckBox checkBoxCopMain;
        private TaldeLix.FileSelect fileSelectCopMain;
        private TaldeLix.Wizard.WizardPage wizardPageFlashing;
        private System.Windows.Forms.TextBox textBoxOutput;
        private System.Windows.Forms.Label labelProgress;
        private System.Windows.Forms.ProgressBar progressBar;
        private System.ComponentModel.BackgroundWorker backgroundWorkerCopMain;
        private System.ComponentModel.BackgroundWorker backgroundWorker;
        private System.Windows.Forms.RadioButton radioButtonGUI;
        private System.Windows.Forms.RadioButton radioButtonDSP;
        private System.Windows.Forms.RadioButton radioButtonCopMain;
    }
}
