namespace DorriLio
{
    partial class SmartFlashWizard
    {
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SmartFlashWizard));
            this.wizard = new TaldeLix.Wizard.Wizard();
            this.wizardPageManualDSPReset = new TaldeLix.Wizard.WizardPage();
            this.labelAltText = new System.Windows.Forms.Label();
            this.labelDSPReset = new System.Windows.Forms.Label();
            this.pictureBoxDSPReset = new System.Windows.Forms.PictureBox();
            this.wizardPageManualCopReset = new TaldeLix.Wizard.WizardPage();
            this.labelCopReset = new System.Windows.Forms.Label();
            this.pictureBoxCopReset = new System.Windows.Forms.PictureBox();
            this.wizardPageCop = new TaldeLix.Wizard.WizardPage();
            this.labelProgressCop = new System.Windows.Forms.Label();
            this.progressBarFlashCop = new System.Windows.Forms.ProgressBar();
            this.labelProgrammingCop = new System.Windows.Forms.Label();
            this.pictureBoxProgrammingCop = new System.Windows.Forms.PictureBox();
            this.headerProgramCop = new TaldeLix.Wizard.Header();
            this.wizardPageProgramDSP = new TaldeLix.Wizard.WizardPage();
            this.labelProgressDSP = new System.Windows.Forms.Label();
            this.progressBarFlashDSP = new System.Windows.Forms.ProgressBar();
            this.labelProgrammingDSP = new System.Windows.Forms.Label();
            this.pictureBoxDSP = new System.Windows.Forms.PictureBox();
            this.header6 = new TaldeLix.Wizard.Header();
            this.wizardPageSuccess = new TaldeLix.Wizard.WizardPage();
            this.header4 = new TaldeLix.Wizard.Header();
            this.wizardPageFail = new TaldeLix.Wizard.WizardPage();
            this.textBoxLog = new System.Windows.Forms.TextBox();
            this.header5 = new TaldeLix.Wizard.Header();
            this.wizardPageDetectReset = new TaldeLix.Wizard.WizardPage();
            this.labelDetecting = new System.Windows.Forms.Label();
            this.pictureBoxDetecting = new System.Windows.Forms.PictureBox();
            this.header3 = new TaldeLix.Wizard.Header();
            this.wizardPageStart = new TaldeLix.Wizard.WizardPage();
            this.labelChooseFiles = new System.Windows.Forms.Label();
            this.fileSelectDSP = new TaldeLix.FileSelect();
            this.fileSelectCoProcessor = new TaldeLix.FileSelect();
            this.radioButtonBoth = new System.Windows.Forms.RadioButton();
            this.radioButtonDSP = new System.Windows.Forms.RadioButton();
            this.radioButtonCoProcessor = new System.Windows.Forms.RadioButton();
            this.header = new TaldeLix.Wizard.Header();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.wizard.SuspendLayout();
            this.wizardPageManualDSPReset.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDSPReset)).BeginInit();
            this.wizardPageManualCopReset.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxCopReset)).BeginInit();
            this.wizardPageCop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxProgrammingCop)).BeginInit();
            this.wizardPageProgramDSP.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDSP)).BeginInit();
            this.wizardPageSuccess.SuspendLayout();
            this.wizardPageFail.SuspendLayout();
            this.wizardPageDetectReset.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDetecting)).BeginInit();
            this.wizardPageStart.SuspendLayout();
            this.SuspendLayout();
            // 
            // wizard
            // 
            this.wizard.Controls.Add(this.wizardPageStart);
            this.wizard.Controls.Add(this.wizardPageFail);
            this.wizard.Controls.Add(this.wizardPageSuccess);
            this.wizard.Controls.Add(this.wizardPageProgramDSP);
            this.wizard.Controls.Add(this.wizardPageCop);
            this.wizard.Controls.Add(this.wizardPageManualDSPReset);
            this.wizard.Controls.Add(this.wizardPageManualCopReset);
            this.wizard.Controls.Add(this.wizardPageDetectReset);
            this.wizard.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wizard.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.wizard.Location = new System.Drawing.Point(0, 0);
            this.wizard.Name = "wizard";
            this.wizard.Pages.AddRange(new TaldeLix.Wizard.WizardPage[] {
            this.wizardPageStart,
            this.wizardPageDetectReset,
            this.wizardPageManualCopReset,
            this.wizardPageManualDSPReset,
            this.wizardPageCop,
            this.wizardPageProgramDSP,
            this.wizardPageSuccess,
            this.wizardPageFail});
            this.wizard.Size = new System.Drawing.Size(433, 348);
            this.wizard.TabIndex = 0;
            // 
            // wizardPageManualDSPReset
            // 
            this.wizardPageManualDSPReset.Controls.Add(this.labelAltText);
            this.wizardPageManualDSPReset.Controls.Add(this.labelDSPReset);
            this.wizardPageManualDSPReset.Controls.Add(this.pictureBoxDSPReset);
            this.wizardPageManualDSPReset.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wizardPageManualDSPReset.IsFinishPage = false;
            this.wizardPageManualDSPReset.Location = new System.Drawing.Point(0, 0);
            this.wizardPageManualDSPReset.Name = "wizardPageManualDSPReset";
            this.wizardPageManualDSPReset.Size = new System.Drawing.Size(433, 300);
            this.wizardPageManualDSPReset.TabIndex = 10;
            this.wizardPageManualDSPReset.CloseFromBack += new TaldeLix.Wizard.PageEventHandler(this.wizardPageManualDSPReset_CloseFromBack);
            this.wizardPageManualDSPReset.CloseFromNext += new TaldeLix.Wizard.PageEventHandler(this.wizardPageManualDSPReset_CloseFromNext);
            this.wizardPageManualDSPReset.ShowFromNext += new System.EventHandler(this.wizardPageManualDSPReset_ShowFromNext);
            // 
            // labelAltText
            // 
            this.labelAltText.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelAltText.Location = new System.Drawing.Point(32, 242);
            this.labelAltText.Name = "labelAltText";
            this.labelAltText.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
            this.labelAltText.Size = new System.Drawing.Size(365, 55);
            this.labelAltText.TabIndex = 4;
            this.labelAltText.Text = "Or start the inverter holding down the PROG button on the inverter front panel. The text PROG should show in the display indicating that the inverter is ready for communication. \r\n";
            // 
            // labelDSPReset
            // 
            this.labelDSPReset.AutoSize = true;
            this.labelDSPReset.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelDSPReset.Location = new System.Drawing.Point(29, 22);
            this.labelDSPReset.Name = "labelDSPReset";
            this.labelDSPReset.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
            this.labelDSPReset.Size = new System.Drawing.Size(353, 36);
            this.labelDSPReset.TabIndex = 3;
            this.labelDSPReset.Text = "Attemts to automatically set DSP in bootload has failed!\r\nPlease set jumper J5 and restart inverter before continueing.";
            // 
            // pictureBoxDSPReset
            // 
            this.pictureBoxDSPReset.ErrorImage = null;
            this.pictureBoxDSPReset.Image = global::DorriLio.Properties.Resources.jumper5;
            this.pictureBoxDSPReset.Location = new System.Drawing.Point(16, 12);
            this.pictureBoxDSPReset.Name = "pictureBoxDSPReset";
            this.pictureBoxDSPReset.Size = new System.Drawing.Size(400, 285);
            this.pictureBoxDSPReset.TabIndex = 2;
            this.pictureBoxDSPReset.TabStop = false;
            // 
            // wizardPageManualCopReset
            // 
            this.wizardPageManualCopReset.Controls.Add(this.labelCopReset);
            this.wizardPageManualCopReset.Controls.Add(this.pictureBoxCopReset);
            this.wizardPageManualCopReset.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wizardPageManualCopReset.IsFinishPage = false;
            this.wizardPageManualCopReset.Location = new System.Drawing.Point(0, 0);
            this.wizardPageManualCopReset.Name = "wizardPageManualCopReset";
            this.wizardPageManualCopReset.Size = new System.Drawing.Size(433, 300);
            this.wizardPageManualCopReset.TabIndex = 4;
            this.wizardPageManualCopReset.CloseFromBack += new TaldeLix.Wizard.PageEventHandler(this.wizardPageManualCopReset_CloseFromBack);
            this.wizardPageManualCopReset.CloseFromNext += new TaldeLix.Wizard.PageEventHandler(this.wizardPageManualCopReset_CloseFromNext);
            this.wizardPageManualCopReset.ShowFromNext += new System.EventHandler(this.wizardPageManualCopReset_ShowFromNext);
            // 
            // labelCopReset
            // 
            this.labelCopReset.AutoSize = true;
            this.labelCopReset.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelCopReset.Location = new System.Drawing.Point(22, 22);
            this.labelCopReset.Name = "labelCopReset";
            this.labelCopReset.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
            this.labelCopReset.Size = new System.Drawing.Size(369, 36);
            this.labelCopReset.TabIndex = 1;
            this.labelCopReset.Text = "Attemts to automatically set coprocessor in bootload has failed!\r\nPlease set jumper J4 and restart inverter before continueing.";
            // 
            // pictureBoxCopReset
            // 
            this.pictureBoxCopReset.ErrorImage = null;
            this.pictureBoxCopReset.Image = global::DorriLio.Properties.Resources.jumper;
            this.pictureBoxCopReset.Location = new System.Drawing.Point(16, 12);
            this.pictureBoxCopReset.Name = "pictureBoxCopReset";
            this.pictureBoxCopReset.Size = new System.Drawing.Size(400, 285);
            this.pictureBoxCopReset.TabIndex = 0;
            this.pictureBoxCopReset.TabStop = false;
            // 
            // wizardPageCop
            // 
            this.wizardPageCop.Controls.Add(this.labelProgressCop);
            this.wizardPageCop.Controls.Add(this.progressBarFlashCop);
            this.wizardPageCop.Controls.Add(this.labelProgrammingCop);
            this.wizardPageCop.Controls.Add(this.pictureBoxProgrammingCop);
            this.wizardPageCop.Controls.Add(this.headerProgramCop);
            this.wizardPageCop.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wizardPageCop.IsFinishPage = false;
            this.wizardPageCop.Location = new System.Drawing.Point(0, 0);
            this.wizardPageCop.Name = "wizardPageCop";
            this.wizardPageCop.Size = new System.Drawing.Size(433, 300);
            this.wizardPageCop.TabIndex = 6;
            this.wizardPageCop.ShowFromNext += new System.EventHandler(this.wizardPageProgramCop_ShowFromNext);
            // 
            // labelProgressCop
            // 
            this.labelProgressCop.AutoSize = true;
            this.labelProgressCop.Location = new System.Drawing.Point(12, 207);
            this.labelProgressCop.Name = "labelProgressCop";
            this.labelProgressCop.Size = new System.Drawing.Size(53, 13);
            this.labelProgressCop.TabIndex = 6;
            this.labelProgressCop.Text = "Progress:";
            // 
            // progressBarFlashCop
            // 
            this.progressBarFlashCop.Location = new System.Drawing.Point(12, 223);
            this.progressBarFlashCop.Name = "progressBarFlashCop";
            this.progressBarFlashCop.Size = new System.Drawing.Size(409, 23);
            this.progressBarFlashCop.TabIndex = 5;
            // 
            // labelProgrammingCop
            // 
            this.labelProgrammingCop.AutoSize = true;
            this.labelProgrammingCop.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelProgrammingCop.Location = new System.Drawing.Point(178, 145);
            this.labelProgrammingCop.Name = "labelProgrammingCop";
            this.labelProgrammingCop.Size = new System.Drawing.Size(165, 13);
            this.labelProgrammingCop.TabIndex = 4;
            this.labelProgrammingCop.Text = "Programming coprocessor...";
            // 
            // pictureBoxProgrammingCop
            // 
            this.pictureBoxProgrammingCop.Image = global::DorriLio.Properties.Resources.progress;
            this.pictureBoxProgrammingCop.Location = new System.Drawing.Point(136, 132);
            this.pictureBoxProgrammingCop.Name = "pictureBoxProgrammingCop";
            this.pictureBoxProgrammingCop.Size = new System.Drawing.Size(36, 37);
            this.pictureBoxProgrammingCop.TabIndex = 3;
            this.pictureBoxProgrammingCop.TabStop = false;
            // 
            // headerProgramCop
            // 
            this.headerProgramCop.BackColor = System.Drawing.SystemColors.Control;
            this.headerProgramCop.CausesValidation = false;
            this.headerProgramCop.Description = "Please wait while programming Coprocessor";
            this.headerProgramCop.Image = ((System.Drawing.Image)(resources.GetObject("headerProgramCop.Image")));
            this.headerProgramCop.Location = new System.Drawing.Point(0, 0);
            this.headerProgramCop.Name = "headerProgramCop";
            this.headerProgramCop.Size = new System.Drawing.Size(433, 64);
            this.headerProgramCop.TabIndex = 0;
            this.headerProgramCop.Title = "Programming Coprocessor";
            // 
            // wizardPageProgramDSP
            // 
            this.wizardPageProgramDSP.Controls.Add(this.labelProgressDSP);
            this.wizardPageProgramDSP.Controls.Add(this.progressBarFlashDSP);
            this.wizardPageProgramDSP.Controls.Add(this.labelProgrammingDSP);
            this.wizardPageProgramDSP.Controls.Add(this.pictureBoxDSP);
            this.wizardPageProgramDSP.Controls.Add(this.header6);
            this.wizardPageProgramDSP.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wizardPageProgramDSP.IsFinishPage = false;
            this.wizardPageProgramDSP.Location = new System.Drawing.Point(0, 0);
            this.wizardPageProgramDSP.Name = "wizardPageProgramDSP";
            this.wizardPageProgramDSP.Size = new System.Drawing.Size(433, 300);
            this.wizardPageProgramDSP.TabIndex = 9;
            this.wizardPageProgramDSP.ShowFromNext += new System.EventHandler(this.wizardPageProgramDSP_ShowFromNext);
            // 
            // labelProgressDSP
            // 
            this.labelProgressDSP.AutoSize = true;
            this.labelProgressDSP.Location = new System.Drawing.Point(12, 207);
            this.labelProgressDSP.Name = "labelProgressDSP";
            this.labelProgressDSP.Size = new System.Drawing.Size(53, 13);
            this.labelProgressDSP.TabIndex = 7;
            this.labelProgressDSP.Text = "Progress:";
            // 
            // progressBarFlashDSP
            // 
            this.progressBarFlashDSP.Location = new System.Drawing.Point(12, 223);
            this.progressBarFlashDSP.Name = "progressBarFlashDSP";
            this.progressBarFlashDSP.Size = new System.Drawing.Size(409, 23);
            this.progressBarFlashDSP.TabIndex = 9;
            // 
            // labelProgrammingDSP
            // 
            this.labelProgrammingDSP.AutoSize = true;
            this.labelProgrammingDSP.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelProgrammingDSP.Location = new System.Drawing.Point(178, 145);
            this.labelProgrammingDSP.Name = "labelProgrammingDSP";
            this.labelProgrammingDSP.Size = new System.Drawing.Size(109, 13);
            this.labelProgrammingDSP.TabIndex = 8;
            this.labelProgrammingDSP.Text = "Programming DSP";
            // 
            // pictureBoxDSP
            // 
            this.pictureBoxDSP.Image = global::DorriLio.Properties.Resources.progress;
            this.pictureBoxDSP.Location = new System.Drawing.Point(136, 132);
            this.pictureBoxDSP.Name = "pictureBoxDSP";
            this.pictureBoxDSP.Size = new System.Drawing.Size(36, 37);
            this.pictureBoxDSP.TabIndex = 7;
            this.pictureBoxDSP.TabStop = false;
            // 
            // header6
            // 
            this.header6.BackColor = System.Drawing.SystemColors.Control;
            this.header6.CausesValidation = false;
            this.header6.Description = "Please wait while programming DSP";
            this.header6.Image = ((System.Drawing.Image)(resources.GetObject("header6.Image")));
            this.header6.Location = new System.Drawing.Point(0, 0);
            this.header6.Name = "header6";
            this.header6.Size = new System.Drawing.Size(433, 64);
            this.header6.TabIndex = 6;
            this.header6.Title = "Programming DSP";
            // 
            // wizardPageSuccess
            // 
            this.wizardPageSuccess.Controls.Add(this.header4);
            this.wizardPageSuccess.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wizardPageSuccess.IsFinishPage = true;
            this.wizardPageSuccess.Location = new System.Drawing.Point(0, 0);
            this.wizardPageSuccess.Name = "wizardPageSuccess";
            this.wizardPageSuccess.Size = new System.Drawing.Size(433, 300);
            this.wizardPageSuccess.TabIndex = 7;
            this.wizardPageSuccess.CloseFromBack += new TaldeLix.Wizard.PageEventHandler(this.wizardPageSuccess_CloseFromBack);
            this.wizardPageSuccess.ShowFromNext += new System.EventHandler(this.wizardPageSuccess_ShowFromNext);
            // 
            // header4
            // 
            this.header4.BackColor = System.Drawing.SystemColors.Control;
            this.header4.CausesValidation = false;
            this.header4.Description = "All jobs successfully completed";
            this.header4.Image = ((System.Drawing.Image)(resources.GetObject("header4.Image")));
            this.header4.Location = new System.Drawing.Point(0, 0);
            this.header4.Name = "header4";
            this.header4.Size = new System.Drawing.Size(433, 64);
            this.header4.TabIndex = 0;
            this.header4.Title = "Flash completed";
            // 
            // wizardPageFail
            // 
            this.wizardPageFail.Controls.Add(this.textBoxLog);
            this.wizardPageFail.Controls.Add(this.header5);
            this.wizardPageFail.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wizardPageFail.IsFinishPage = true;
            this.wizardPageFail.Location = new System.Drawing.Point(0, 0);
            this.wizardPageFail.Name = "wizardPageFail";
            this.wizardPageFail.Size = new System.Drawing.Size(433, 300);
            this.wizardPageFail.TabIndex = 8;
            this.wizardPageFail.CloseFromBack += new TaldeLix.Wizard.PageEventHandler(this.wizardPageFail_CloseFromBack);
            this.wizardPageFail.ShowFromNext += new System.EventHandler(this.wizardPageFail_ShowFromNext);
            // 
            // textBoxLog
            // 
            this.textBoxLog.Location = new System.Drawing.Point(3, 73);
            this.textBoxLog.Multiline = true;
            this.textBoxLog.Name = "textBoxLog";
            this.textBoxLog.ReadOnly = true;
            this.textBoxLog.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBoxLog.Size = new System.Drawing.Size(427, 224);
            this.textBoxLog.TabIndex = 1;
            // 
            // header5
            // 
            this.header5.BackColor = System.Drawing.SystemColors.Control;
            this.header5.CausesValidation = false;
            this.header5.Description = "One or more jobs failed, please see log for more details.";
            this.header5.Image = ((System.Drawing.Image)(resources.GetObject("header5.Image")));
            this.header5.Location = new System.Drawing.Point(0, 3);
            this.header5.Name = "header5";
            this.header5.Size = new System.Drawing.Size(433, 64);
            this.header5.TabIndex = 0;
            this.header5.Title = "Flash failed";
            // 
            // wizardPageDetectReset
            // 
            this.wizardPageDetectReset.Controls.Add(this.labelDetecting);
            this.wizardPageDetectReset.Controls.Add(this.pictureBoxDetecting);
            this.wizardPageDetectReset.Controls.Add(this.header3);
            this.wizardPageDetectReset.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wizardPageDetectReset.IsFinishPage = false;
            this.wizardPageDetectReset.Location = new System.Drawing.Point(0, 0);
            this.wizardPageDetectReset.Name = "wizardPageDetectReset";
            this.wizardPageDetectReset.Size = new System.Drawing.Size(433, 300);
            this.wizardPageDetectReset.TabIndex = 5;
            this.wizardPageDetectReset.ShowFromNext += new System.EventHandler(this.wizardPageDetectReset_ShowFromNext);
            // 
            // labelDetecting
            // 
            this.labelDetecting.AutoSize = true;
            this.labelDetecting.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelDetecting.Location = new System.Drawing.Point(120, 166);
            this.labelDetecting.Name = "labelDetecting";
            this.labelDetecting.Size = new System.Drawing.Size(118, 13);
            this.labelDetecting.TabIndex = 2;
            this.labelDetecting.Text = "Detecting support...";
            // 
            // pictureBoxDetecting
            // 
            this.pictureBoxDetecting.Image = global::DorriLio.Properties.Resources.progress;
            this.pictureBoxDetecting.Location = new System.Drawing.Point(78, 153);
            this.pictureBoxDetecting.Name = "pictureBoxDetecting";
            this.pictureBoxDetecting.Size = new System.Drawing.Size(36, 37);
            this.pictureBoxDetecting.TabIndex = 1;
            this.pictureBoxDetecting.TabStop = false;
            // 
            // header3
            // 
            this.header3.BackColor = System.Drawing.SystemColors.Control;
            this.header3.CausesValidation = false;
            this.header3.Description = "Please wait while detecting hardware/software reset support";
            this.header3.Image = ((System.Drawing.Image)(resources.GetObject("header3.Image")));
            this.header3.Location = new System.Drawing.Point(0, 0);
            this.header3.Name = "header3";
            this.header3.Size = new System.Drawing.Size(433, 64);
            this.header3.TabIndex = 0;
            this.header3.Title = "Detecting reset support";
            // 
            // wizardPageStart
            // 
            this.wizardPageStart.Controls.Add(this.textBox1);
            this.wizardPageStart.Controls.Add(this.labelChooseFiles);
            this.wizardPageStart.Controls.Add(this.fileSelectDSP);
            this.wizardPageStart.Controls.Add(this.fileSelectCoProcessor);
            this.wizardPageStart.Controls.Add(this.radioButtonBoth);
            this.wizardPageStart.Controls.Add(this.radioButtonDSP);
            this.wizardPageStart.Controls.Add(this.radioButtonCoProcessor);
            this.wizardPageStart.Controls.Add(this.header);
            this.wizardPageStart.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wizardPageStart.IsFinishPage = false;
            this.wizardPageStart.Location = new System.Drawing.Point(0, 0);
            this.wizardPageStart.Name = "wizardPageStart";
            this.wizardPageStart.Size = new System.Drawing.Size(433, 300);
            this.wizardPageStart.TabIndex = 1;
            this.wizardPageStart.CloseFromNext += new TaldeLix.Wizard.PageEventHandler(this.wizardPageStart_CloseFromNext);
            // 
            // labelChooseFiles
            // 
            this.labelChooseFiles.AutoSize = true;
            this.labelChooseFiles.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelChooseFiles.Location = new System.Drawing.Point(3, 177);
            this.labelChooseFiles.Name = "labelChooseFiles";
            this.labelChooseFiles.Size = new System.Drawing.Size(77, 13);
            this.labelChooseFiles.TabIndex = 6;
            this.labelChooseFiles.Text = "Choose files:";
            // 
            // fileSelectDSP
            // 
            this.fileSelectDSP.FileFilter = "hex files|*.hex";
            this.fileSelectDSP.FileName = null;
            this.fileSelectDSP.InitialFolder = "hex\\dsp";
            this.fileSelectDSP.Location = new System.Drawing.Point(0, 238);
            this.fileSelectDSP.Name = "fileSelectDSP";
            this.fileSelectDSP.Size = new System.Drawing.Size(430, 39);
            this.fileSelectDSP.TabIndex = 5;
            this.fileSelectDSP.Text = "DSP firmware";
            this.fileSelectDSP.Title = "Select DSP (firmware) HEX File";
            this.fileSelectDSP.FileNameChanged += new System.EventHandler(this.fileSelectCoProcessor_FileNameChanged);
            // 
            // fileSelectCoProcessor
            // 
            this.fileSelectCoProcessor.FileFilter = "hex files|*.hex";
            this.fileSelectCoProcessor.FileName = null;
            this.fileSelectCoProcessor.InitialFolder = "hex\\cop";
            this.fileSelectCoProcessor.Location = new System.Drawing.Point(0, 193);
            this.fileSelectCoProcessor.Name = "fileSelectCoProcessor";
            this.fileSelectCoProcessor.Size = new System.Drawing.Size(430, 39);
            this.fileSelectCoProcessor.TabIndex = 4;
            this.fileSelectCoProcessor.Text = "Coprocessor firmware";
            this.fileSelectCoProcessor.Title = "Select CoProcessor (firmware) HEX File";
            this.fileSelectCoProcessor.FileNameChanged += new System.EventHandler(this.fileSelectCoProcessor_FileNameChanged);
            // 
            // radioButtonBoth
            // 
            this.radioButtonBoth.AutoSize = true;
            this.radioButtonBoth.Checked = true;
            this.radioButtonBoth.Location = new System.Drawing.Point(70, 129);
            this.radioButtonBoth.Name = "radioButtonBoth";
            this.radioButtonBoth.Size = new System.Drawing.Size(102, 17);
            this.radioButtonBoth.TabIndex = 3;
            this.radioButtonBoth.TabStop = true;
            this.radioButtonBoth.Text = "Both processors";
            this.radioButtonBoth.UseVisualStyleBackColor = true;
            this.radioButtonBoth.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
            // 
            // radioButtonDSP
            // 
            this.radioButtonDSP.AutoSize = true;
            this.radioButtonDSP.Location = new System.Drawing.Point(70, 106);
            this.radioButtonDSP.Name = "radioButtonDSP";
            this.radioButtonDSP.Size = new System.Drawing.Size(67, 17);
            this.radioButtonDSP.TabIndex = 2;
            this.radioButtonDSP.Text = "DSP only";
            this.radioButtonDSP.UseVisualStyleBackColor = true;
            this.radioButtonDSP.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
            // 
            // radioButtonCoProcessor
            // 
            this.radioButtonCoProcessor.AutoSize = true;
            this.radioButtonCoProcessor.Location = new System.Drawing.Point(70, 83);
            this.radioButtonCoProcessor.Name = "radioButtonCoProcessor";
            this.radioButtonCoProcessor.Size = new System.Drawing.Size(108, 17);
            this.radioButtonCoProcessor.TabIndex = 1;
            this.radioButtonCoProcessor.Text = "Coprocessor only";
            this.radioButtonCoProcessor.UseVisualStyleBackColor = true;
            this.radioButtonCoProcessor.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
            // 
            // header
            // 
            this.header.BackColor = System.Drawing.SystemColors.Control;
            this.header.CausesValidation = false;
            this.header.Description = "Choose  processor(s) for firmware update";
            this.header.Image = ((System.Drawing.Image)(resources.GetObject("header.Image")));
            this.header.Location = new System.Drawing.Point(0, 0);
            this.header.Name = "header";
            this.header.Size = new System.Drawing.Size(433, 64);
            this.header.TabIndex = 0;
            this.header.Title = "Select operation";
            // 
            // textBox1
            // 
            this.textBox1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBox1.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.textBox1.Location = new System.Drawing.Point(219, 83);
            this.textBox1.Multiline = true;
            this.textBox1.Name = "textBox1";
            this.textBox1.ReadOnly = true;
            this.textBox1.Size = new System.Drawing.Size(202, 93);
            this.textBox1.TabIndex = 7;
            this.textBox1.Text = "It's always recommended that \r\nyou backup  your inverter \r\nprarameter settings before \r\nany formware upgrades!\r\nA firmware upgrade may cause\r\nfactory reset of all parameters.";
            // 
            // SmartFlashWizard
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(433, 348);
            this.Controls.Add(this.wizard);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "SmartFlashWizard";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Smart Flash Wizard";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SmartFlashWizard_FormClosing);
            this.Load += new System.EventHandler(this.SmartFlashWizard_Load);
            this.wizard.ResumeLayout(false);
            this.wizardPageManualDSPReset.ResumeLayout(false);
            this.wizardPageManualDSPReset.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDSPReset)).EndInit();
            this.wizardPageManualCopReset.ResumeLayout(false);
            this.wizardPageManualCopReset.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxCopReset)).EndInit();
            this.wizardPageCop.ResumeLayout(false);
            this.wizardPageCop.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxProgrammingCop)).EndInit();
            this.wizardPageProgramDSP.ResumeLayout(false);
            this.wizardPageProgramDSP.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDSP)).EndInit();
            this.wizardPageSuccess.ResumeLayout(false);
            this.wizardPageFail.ResumeLayout(false);
            this.wizardPageFail.PerformLayout();
            this.wizardPageDetectReset.ResumeLayout(false);
            this.wizardPageDetectReset.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDetecting)).EndInit();
            this.wizardPageStart.ResumeLayout(false);
            this.wizardPageStart.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private TaldeLix.Wizard.Wizard wizard;
        private TaldeLix.Wizard.WizardPage wizardPageStart;
        private TaldeLix.Wizard.Header header;
        private System.Windows.Forms.RadioButton radioButtonBoth;
        private System.Windows.Forms.RadioButton radioButtonDSP;
        private System.Windows.Forms.RadioButton radioButtonCoProcessor;
        private TaldeLix.Wizard.WizardPage wizardPageManualCopReset;
        private System.Windows.Forms.Label labelCopReset;
        private System.Windows.Forms.PictureBox pictureBoxCopReset;
        private TaldeLix.Wizard.WizardPage wizardPageDetectReset;
        private TaldeLix.Wizard.Header header3;
        private System.Windows.Forms.Label labelDetecting;
        private System.Windows.Forms.PictureBox pictureBoxDetecting;
        private TaldeLix.Wizard.WizardPage wizardPageCop;
        private TaldeLix.Wizard.Header headerProgramCop;
        private System.Windows.Forms.Label labelProgrammingCop;
        private System.Windows.Forms.PictureBox pictureBoxProgrammingCop;
        private System.Windows.Forms.Label labelProgressCop;
        private System.Windows.Forms.ProgressBar progressBarFlashCop;
        private TaldeLix.Wizard.WizardPage wizardPageSuccess;
        private TaldeLix.Wizard.Header header4;
        private TaldeLix.Wizard.WizardPage wizardPageFail;
        private TaldeLix.Wizard.Header header5;
        private System.Windows.Forms.TextBox textBoxLog;
        private TaldeLix.Wizard.WizardPage wizardPageProgramDSP;
        private TaldeLix.Wizard.WizardPage wizardPageManualDSPReset;
        private System.Windows.Forms.ProgressBar progressBarFlashDSP;
        private System.Windows.Forms.Label labelProgrammingDSP;
        private System.Windows.Forms.PictureBox pictureBoxDSP;
        private TaldeLix.Wizard.Header header6;
        private System.Windows.Forms.Label labelProgressDSP;
        private System.Windows.Forms.Label labelDSPReset;
        private System.Windows.Forms.PictureBox pictureBoxDSPReset;
        private System.Windows.Forms.Label labelAltText;
        private System.Windows.Forms.Label labelChooseFiles;
        private TaldeLix.FileSelect fileSelectDSP;
        private TaldeLix.FileSelect fileSelectCoProcessor;
        private System.Windows.Forms.TextBox textBox1;
    }
}
