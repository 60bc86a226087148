namespace DorriLio
{
    public partial class DorriLio
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.timerCOMText = new System.Windows.Forms.Timer(this.components);
            this.timerCOM = new System.Windows.Forms.Timer(this.components);
            this.COMcontextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.getParametersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.flashToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fromFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.flashCoProcessorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fromFileToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.verifyCoProcessorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fromFileToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
            this.smartFlashToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripComCustomCommandTorlerio = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripComCustomCommandModbus = new System.Windows.Forms.ToolStripMenuItem();
            this.clearLogToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.identifyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.closeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.closeAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
            this.getToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sendToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator12 = new System.Windows.Forms.ToolStripSeparator();
            this.pageSetupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pagePreviewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.printToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator13 = new System.Windows.Forms.ToolStripSeparator();
            this.quitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.optionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.settingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.advancedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.customCommandToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.customCommandModbusToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.networkToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.autodetectDevicesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpTopisToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.torleRioSinusHomepageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.aboutDorriLioToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStripPanels = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.parametersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.monitorOptionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.flashOptionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.NFOcontextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.getParameterssFromToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sendParametersToToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.changeFileFWToToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator14 = new System.Windows.Forms.ToolStripSeparator();
            this.renameToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripCustomCommandTorlerio = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripCustomCommandModbus = new System.Windows.Forms.ToolStripMenuItem();
            this.simulateKeyboardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.smartFlashToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.runTestProgramToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.voltageCalibrationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.factoryResetParametersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.treeView = new TaldeLix.TORLERIOTreeView();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabPageCOMStatus = new System.Windows.Forms.TabPage();
            this.textBoxLog = new System.Windows.Forms.TextBox();
            this.tabPageParameter = new System.Windows.Forms.TabPage();
            this.labelParameterName = new System.Windows.Forms.Label();
            this.grpBoxEditParameterValue = new System.Windows.Forms.GroupBox();
            this.labelPArameterUnit = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.btnSetCurrentDateTime = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.labelParameterRange = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.textBoxParameterDescription = new System.Windows.Forms.TextBox();
            this.buttonGet = new System.Windows.Forms.Button();
            this.buttonSend = new System.Windows.Forms.Button();
            this.tabPageParameterGroup = new System.Windows.Forms.TabPage();
            this.labelParameterGroupName = new System.Windows.Forms.Label();
            this.buttonGetGroup = new System.Windows.Forms.Button();
            this.buttonSendGroup = new System.Windows.Forms.Button();
            this.tabPageInverterInfo = new System.Windows.Forms.TabPage();
            this.groupBox7 = new System.Windows.Forms.GroupBox();
            this.labelInverterName = new System.Windows.Forms.Label();
            this.labelFilename = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.labelType = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.labelFWCop = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.labelFWDSP = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.labelStatus = new System.Windows.Forms.Label();
            this.checkBoxAutorefreshStatus = new System.Windows.Forms.CheckBox();
            this.buttonRefreshStatus = new System.Windows.Forms.Button();
            this.buttonEraseErrorLog = new System.Windows.Forms.Button();
            this.groupBoxSendCommands = new System.Windows.Forms.GroupBox();
            this.label6 = new System.Windows.Forms.Label();
            this.comboBoxCommands = new System.Windows.Forms.ComboBox();
            this.buttonSendCommand = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.comboBoxTuneCommands = new System.Windows.Forms.ComboBox();
            this.buttonTune = new System.Windows.Forms.Button();
            this.comboBoxStopCommands = new System.Windows.Forms.ComboBox();
            this.buttonStop = new System.Windows.Forms.Button();
            this.labelDigSetp = new System.Windows.Forms.Label();
            this.buttonExtMode = new System.Windows.Forms.Button();
            this.buttonLocMode = new System.Windows.Forms.Button();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.comPanelInverter = new TaldeLix.COMPanel();
            this.label5 = new System.Windows.Forms.Label();
            this.numericUpDownInverterId = new System.Windows.Forms.NumericUpDown();
            this.buttonGetInverter = new System.Windows.Forms.Button();
            this.buttonSendInverter = new System.Windows.Forms.Button();
            this.tabPageMonitor = new System.Windows.Forms.TabPage();
            this.tabPageMonitorSettings = new System.Windows.Forms.TabPage();
            this.comPanelMonitor = new TaldeLix.COMPanel();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.toolStripParameters = new System.Windows.Forms.ToolStrip();
            this.toolStripDDButtonIdInverter = new System.Windows.Forms.ToolStripDropDownButton();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripDropDownDownload = new System.Windows.Forms.ToolStripDropDownButton();
            this.toolStripDropDownUpload = new System.Windows.Forms.ToolStripDropDownButton();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripRenameButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonDelete = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonSimulate = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonCalibrate = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonReset = new System.Windows.Forms.ToolStripButton();
            this.toolStripGraph = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonNewMonitor = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonStartStop = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonStop = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonZoomIn = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonZoomOut = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonFitToScreen = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonSaveGraph = new System.Windows.Forms.ToolStripButton();
            this.toolStripCOM = new System.Windows.Forms.ToolStrip();
            this.toolStripFlashDSP = new System.Windows.Forms.ToolStripButton();
            this.toolStripFlashCop = new System.Windows.Forms.ToolStripButton();
            this.toolStripVerifyCop = new System.Windows.Forms.ToolStripButton();
            this.toolStripSmartFlash = new System.Windows.Forms.ToolStripButton();
            this.openFileDialogHex = new System.Windows.Forms.OpenFileDialog();
            this.openFileDialogDSPHex = new System.Windows.Forms.OpenFileDialog();
            this.openFileDialogInv = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialogInv = new System.Windows.Forms.SaveFileDialog();
            this.saveFileDialogImage = new System.Windows.Forms.SaveFileDialog();
            this.contextMenuStripFolder = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.addGroupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStripGroup = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.renameToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStripMonitor = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItemMonitorFw = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemMonitorDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.timerPlot = new System.Windows.Forms.Timer(this.components);
            this.timerAutorefresh = new System.Windows.Forms.Timer(this.components);
            this.backgroundWorkerAutoRefreshStatus = new System.ComponentModel.BackgroundWorker();
            this.serverThread = new System.ComponentModel.BackgroundWorker();
            this.printDocument = new System.Drawing.Printing.PrintDocument();
            this.printPreviewDialog = new System.Windows.Forms.PrintPreviewDialog();
            this.printDialog = new System.Windows.Forms.PrintDialog();
            this.pageSetupDialog = new System.Windows.Forms.PageSetupDialog();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.COMcontextMenuStrip.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.contextMenuStripPanels.SuspendLayout();
            this.NFOcontextMenuStrip.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.toolStripContainer1.BottomToolStripPanel.SuspendLayout();
            this.toolStripContainer1.ContentPanel.SuspendLayout();
            this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.tabPageCOMStatus.SuspendLayout();
            this.tabPageParameter.SuspendLayout();
            this.grpBoxEditParameterValue.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.tabPageParameterGroup.SuspendLayout();
            this.tabPageInverterInfo.SuspendLayout();
            this.groupBox7.SuspendLayout();
            this.groupBoxSendCommands.SuspendLayout();
            this.groupBox5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownInverterId)).BeginInit();
            this.tabPageMonitorSettings.SuspendLayout();
            this.toolStripParameters.SuspendLayout();
            this.toolStripGraph.SuspendLayout();
            this.toolStripCOM.SuspendLayout();
            this.contextMenuStripFolder.SuspendLayout();
            this.contextMenuStripGroup.SuspendLayout();
            this.contextMenuStripMonitor.SuspendLayout();
            this.SuspendLayout();
            // 
            // timerCOMText
            // 
            this.timerCOMText.Interval = 500;
            this.timerCOMText.Tick += new System.EventHandler(this.timerCOMText_Tick);
            // 
            // timerCOM
            // 
            this.timerCOM.Interval = 2000;
            this.timerCOM.Tick += new System.EventHandler(this.timerCOM_Tick);
            // 
            // COMcontextMenuStrip
            // 
            this.COMcontextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.getParametersToolStripMenuItem,
            this.toolStripSeparator9,
            this.flashToolStripMenuItem,
            this.flashCoProcessorToolStripMenuItem,
            this.verifyCoProcessorToolStripMenuItem,
            this.smartFlashToolStripMenuItem,
            this.toolStripComCustomCommandTorlerio,
            this.toolStripComCustomCommandModbus,
            this.clearLogToolStripMenuItem});
            this.COMcontextMenuStrip.Name = "COMcontextMenuStrip";
            this.COMcontextMenuStrip.Size = new System.Drawing.Size(200, 186);
            this.COMcontextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.COMcontextMenuStrip_Opening);
            // 
            // getParametersToolStripMenuItem
            // 
            this.getParametersToolStripMenuItem.Name = "getParametersToolStripMenuItem";
            this.getParametersToolStripMenuItem.Size = new System.Drawing.Size(199, 22);
            this.getParametersToolStripMenuItem.Text = "&Identify Inverter";
            this.getParametersToolStripMenuItem.Click += new System.EventHandler(this.getParametersRight_Click);
            // 
            // toolStripSeparator9
            // 
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            this.toolStripSeparator9.Size = new System.Drawing.Size(196, 6);
            // 
            // flashToolStripMenuItem
            // 
            this.flashToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fromFileToolStripMenuItem,
            this.toolStripSeparator2});
            this.flashToolStripMenuItem.Name = "flashToolStripMenuItem";
            this.flashToolStripMenuItem.Size = new System.Drawing.Size(199, 22);
            this.flashToolStripMenuItem.Text = "Flash &DSP";
            // 
            // fromFileToolStripMenuItem
            // 
            this.fromFileToolStripMenuItem.Name = "fromFileToolStripMenuItem";
            this.fromFileToolStripMenuItem.Size = new System.Drawing.Size(140, 22);
            this.fromFileToolStripMenuItem.Text = "From &File...";
            this.fromFileToolStripMenuItem.Click += new System.EventHandler(this.fromFileToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(137, 6);
            // 
            // flashCoProcessorToolStripMenuItem
            // 
            this.flashCoProcessorToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fromFileToolStripMenuItem1,
            this.toolStripSeparator1});
            this.flashCoProcessorToolStripMenuItem.Name = "flashCoProcessorToolStripMenuItem";
            this.flashCoProcessorToolStripMenuItem.Size = new System.Drawing.Size(199, 22);
            this.flashCoProcessorToolStripMenuItem.Text = "Flash &CoProcessor";
            // 
            // fromFileToolStripMenuItem1
            // 
            this.fromFileToolStripMenuItem1.Name = "fromFileToolStripMenuItem1";
            this.fromFileToolStripMenuItem1.Size = new System.Drawing.Size(140, 22);
            this.fromFileToolStripMenuItem1.Text = "From &File...";
            this.fromFileToolStripMenuItem1.Click += new System.EventHandler(this.fromFileToolStripMenuItem1_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(137, 6);
            // 
            // verifyCoProcessorToolStripMenuItem
            // 
            this.verifyCoProcessorToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fromFileToolStripMenuItem2,
            this.toolStripSeparator11});
            this.verifyCoProcessorToolStripMenuItem.Name = "verifyCoProcessorToolStripMenuItem";
            this.verifyCoProcessorToolStripMenuItem.Size = new System.Drawing.Size(199, 22);
            this.verifyCoProcessorToolStripMenuItem.Text = "&Verify CoProcessor";
            // 
            // fromFileToolStripMenuItem2
            // 
            this.fromFileToolStripMenuItem2.Name = "fromFileToolStripMenuItem2";
            this.fromFileToolStripMenuItem2.Size = new System.Drawing.Size(140, 22);
            this.fromFileToolStripMenuItem2.Text = "From &File...";
            this.fromFileToolStripMenuItem2.Click += new System.EventHandler(this.fromFileToolStripMenuItem2_Click);
            // 
            // toolStripSeparator11
            // 
            this.toolStripSeparator11.Name = "toolStripSeparator11";
            this.toolStripSeparator11.Size = new System.Drawing.Size(137, 6);
            // 
            // smartFlashToolStripMenuItem
            // 
            this.smartFlashToolStripMenuItem.Name = "smartFlashToolStripMenuItem";
            this.smartFlashToolStripMenuItem.Size = new System.Drawing.Size(199, 22);
            this.smartFlashToolStripMenuItem.Text = "&Smart Flash...";
            this.smartFlashToolStripMenuItem.Click += new System.EventHandler(this.smartFlashToolStripMenuItem_Click);
            // 
            // toolStripComCustomCommandTorlerio
            // 
            this.toolStripComCustomCommandTorlerio.Name = "toolStripComCustomCommandTorlerio";
            this.toolStripComCustomCommandTorlerio.Size = new System.Drawing.Size(199, 22);
            this.toolStripComCustomCommandTorlerio.Text = "C&ustom Command...";
            this.toolStripComCustomCommandTorlerio.Click += new System.EventHandler(this.customCommandToolStripMenuItem_Click);
            // 
            // toolStripComCustomCommandModbus
            // 
            this.toolStripComCustomCommandModbus.Name = "toolStripComCustomCommandModbus";
            this.toolStripComCustomCommandModbus.Size = new System.Drawing.Size(199, 22);
            this.toolStripComCustomCommandModbus.Text = "Custom &Modbus Command...";
            this.toolStripComCustomCommandModbus.Click += new System.EventHandler(this.customCommandModbusToolStripMenuItem_Click);
            // 
            // clearLogToolStripMenuItem
            // 
            this.clearLogToolStripMenuItem.Name = "clearLogToolStripMenuItem";
            this.clearLogToolStripMenuItem.Size = new System.Drawing.Size(199, 22);
            this.clearLogToolStripMenuItem.Text = "C&lear Log";
            this.clearLogToolStripMenuItem.Click += new System.EventHandler(this.clearLogToolStripMenuItem_Click);
            // 
            // menuStrip1
            // 
            this.menuStrip1.ContextMenuStrip = this.contextMenuStripPanels;
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.optionsToolStripMenuItem,
            this.advancedToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(1000, 24);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem1,
            this.openToolStripMenuItem,
            this.identifyToolStripMenuItem,
            this.toolStripSeparator8,
            this.saveToolStripMenuItem,
            this.saveAsToolStripMenuItem,
            this.toolStripSeparator7,
            this.closeToolStripMenuItem,
            this.closeAllToolStripMenuItem,
            this.toolStripSeparator10,
            this.getToolStripMenuItem,
            this.sendToolStripMenuItem,
            this.toolStripSeparator12,
            this.pageSetupToolStripMenuItem,
            this.pagePreviewToolStripMenuItem,
            this.printToolStripMenuItem,
            this.toolStripSeparator13,
            this.quitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
            this.fileToolStripMenuItem.Text = "&File";
            this.fileToolStripMenuItem.DropDownOpening += new System.EventHandler(this.fileToolStripMenuItem_DropDownOpening);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.N)));
            this.toolStripMenuItem1.Size = new System.Drawing.Size(186, 22);
            this.toolStripMenuItem1.Text = "&New";
            this.toolStripMenuItem1.Click += new System.EventHandler(this.toolStripButtonNewInverter_Click);
            // 
            // openToolStripMenuItem
            // 
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            this.openToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O)));
            this.openToolStripMenuItem.Size = new System.Drawing.Size(186, 22);
            this.openToolStripMenuItem.Text = "&Open...";
            this.openToolStripMenuItem.Click += new System.EventHandler(this.openToolStripMenuItem_Click);
            // 
            // identifyToolStripMenuItem
            // 
            this.identifyToolStripMenuItem.Name = "identifyToolStripMenuItem";
            this.identifyToolStripMenuItem.Size = new System.Drawing.Size(186, 22);
            this.identifyToolStripMenuItem.Text = "&Identify Inverter on";
            this.identifyToolStripMenuItem.DropDownOpening += new System.EventHandler(this.identifyToolStripMenuItem_DropDownOpening);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            this.toolStripSeparator8.Size = new System.Drawing.Size(183, 6);
            // 
            // saveToolStripMenuItem
            // 
            this.saveToolStripMenuItem.Enabled = false;
            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            this.saveToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
            this.saveToolStripMenuItem.Size = new System.Drawing.Size(186, 22);
            this.saveToolStripMenuItem.Text = "&Save";
            this.saveToolStripMenuItem.Click += new System.EventHandler(this.saveToolStripMenuItem_Click);
            // 
            // saveAsToolStripMenuItem
            // 
            this.saveAsToolStripMenuItem.Enabled = false;
            this.saveAsToolStripMenuItem.Name = "saveAsToolStripMenuItem";
            this.saveAsToolStripMenuItem.Size = new System.Drawing.Size(186, 22);
            this.saveAsToolStripMenuItem.Text = "Save &As...";
            this.saveAsToolStripMenuItem.Click += new System.EventHandler(this.saveAsToolStripMenuItem_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(183, 6);
            // 
            // closeToolStripMenuItem
            // 
            this.closeToolStripMenuItem.Enabled = false;
            this.closeToolStripMenuItem.Name = "closeToolStripMenuItem";
            this.closeToolStripMenuItem.Size = new System.Drawing.Size(186, 22);
            this.closeToolStripMenuItem.Text = "&Close";
            this.closeToolStripMenuItem.Click += new System.EventHandler(this.closeToolStripMenuItem_Click);
            // 
            // closeAllToolStripMenuItem
            // 
            this.closeAllToolStripMenuItem.Enabled = false;
            this.closeAllToolStripMenuItem.Name = "closeAllToolStripMenuItem";
            this.closeAllToolStripMenuItem.Size = new System.Drawing.Size(186, 22);
            this.closeAllToolStripMenuItem.Text = "Close A&ll";
            this.closeAllToolStripMenuItem.Click += new System.EventHandler(this.closeAllToolStripMenuItem_Click);
            // 
            // toolStripSeparator10
            // 
            this.toolStripSeparator10.Name = "toolStripSeparator10";
            this.toolStripSeparator10.Size = new System.Drawing.Size(183, 6);
            // 
            // getToolStripMenuItem
            // 
            this.getToolStripMenuItem.Enabled = false;
            this.getToolStripMenuItem.Name = "getToolStripMenuItem";
            this.getToolStripMenuItem.Size = new System.Drawing.Size(186, 22);
            this.getToolStripMenuItem.Text = "&Get Parameters";
            this.getToolStripMenuItem.Click += new System.EventHandler(this.getToolStripMenuItem_Click);
            // 
            // sendToolStripMenuItem
            // 
            this.sendToolStripMenuItem.Enabled = false;
            this.sendToolStripMenuItem.Name = "sendToolStripMenuItem";
            this.sendToolStripMenuItem.Size = new System.Drawing.Size(186, 22);
            this.sendToolStripMenuItem.Text = "Sen&d Parameters";
            this.sendToolStripMenuItem.Click += new System.EventHandler(this.sendToolStripMenuItem_Click);
            // 
            // toolStripSeparator12
            // 
            this.toolStripSeparator12.Name = "toolStripSeparator12";
            this.toolStripSeparator12.Size = new System.Drawing.Size(183, 6);
            // 
            // pageSetupToolStripMenuItem
            // 
            this.pageSetupToolStripMenuItem.Enabled = false;
            this.pageSetupToolStripMenuItem.Name = "pageSetupToolStripMenuItem";
            this.pageSetupToolStripMenuItem.Size = new System.Drawing.Size(186, 22);
            this.pageSetupToolStripMenuItem.Text = "Page Set&up...";
            this.pageSetupToolStripMenuItem.Click += new System.EventHandler(this.pageSetupToolStripMenuItem_Click);
            // 
            // pagePreviewToolStripMenuItem
            // 
            this.pagePreviewToolStripMenuItem.Enabled = false;
            this.pagePreviewToolStripMenuItem.Name = "pagePreviewToolStripMenuItem";
            this.pagePreviewToolStripMenuItem.Size = new System.Drawing.Size(186, 22);
            this.pagePreviewToolStripMenuItem.Text = "Print Pre&view...";
            this.pagePreviewToolStripMenuItem.Click += new System.EventHandler(this.pagePreviewToolStripMenuItem_Click);
            // 
            // printToolStripMenuItem
            // 
            this.printToolStripMenuItem.Enabled = false;
            this.printToolStripMenuItem.Name = "printToolStripMenuItem";
            this.printToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.P)));
            this.printToolStripMenuItem.Size = new System.Drawing.Size(186, 22);
            this.printToolStripMenuItem.Text = "&Print...";
            this.printToolStripMenuItem.Click += new System.EventHandler(this.printToolStripMenuItem_Click);
            // 
            // toolStripSeparator13
            // 
            this.toolStripSeparator13.Name = "toolStripSeparator13";
            this.toolStripSeparator13.Size = new System.Drawing.Size(183, 6);
            // 
            // quitToolStripMenuItem
            // 
            this.quitToolStripMenuItem.Name = "quitToolStripMenuItem";
            this.quitToolStripMenuItem.Size = new System.Drawing.Size(186, 22);
            this.quitToolStripMenuItem.Text = "&Quit";
            this.quitToolStripMenuItem.Click += new System.EventHandler(this.quitToolStripMenuItem_Click);
            // 
            // optionsToolStripMenuItem
            // 
            this.optionsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.settingsToolStripMenuItem});
            this.optionsToolStripMenuItem.Name = "optionsToolStripMenuItem";
            this.optionsToolStripMenuItem.Size = new System.Drawing.Size(61, 20);
            this.optionsToolStripMenuItem.Text = "&Options";
            // 
            // settingsToolStripMenuItem
            // 
            this.settingsToolStripMenuItem.Name = "settingsToolStripMenuItem";
            this.settingsToolStripMenuItem.Size = new System.Drawing.Size(125, 22);
            this.settingsToolStripMenuItem.Text = "&Settings...";
            this.settingsToolStripMenuItem.Click += new System.EventHandler(this.settingsToolStripMenuItem_Click);
            // 
            // advancedToolStripMenuItem
            // 
            this.advancedToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.customCommandToolStripMenuItem,
            this.customCommandModbusToolStripMenuItem,
            this.networkToolStripMenuItem});
            this.advancedToolStripMenuItem.Name = "advancedToolStripMenuItem";
            this.advancedToolStripMenuItem.Size = new System.Drawing.Size(72, 20);
            this.advancedToolStripMenuItem.Text = "&Advanced";
            // 
            // customCommandToolStripMenuItem
            // 
            this.customCommandToolStripMenuItem.Name = "customCommandToolStripMenuItem";
            this.customCommandToolStripMenuItem.Size = new System.Drawing.Size(230, 22);
            this.customCommandToolStripMenuItem.Text = "&Custom Command...";
            this.customCommandToolStripMenuItem.Click += new System.EventHandler(this.customCommandToolStripMenuItem_Click);
            // 
            // customCommandModbusToolStripMenuItem
            // 
            this.customCommandModbusToolStripMenuItem.Name = "customCommandModbusToolStripMenuItem";
            this.customCommandModbusToolStripMenuItem.Size = new System.Drawing.Size(230, 22);
            this.customCommandModbusToolStripMenuItem.Text = "Custom &Modbus Command...";
            this.customCommandModbusToolStripMenuItem.Click += new System.EventHandler(this.customCommandModbusToolStripMenuItem_Click);
            // 
            // networkToolStripMenuItem
            // 
            this.networkToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.autodetectDevicesToolStripMenuItem});
            this.networkToolStripMenuItem.Name = "networkToolStripMenuItem";
            this.networkToolStripMenuItem.Size = new System.Drawing.Size(230, 22);
            this.networkToolStripMenuItem.Text = "&Network";
            // 
            // autodetectDevicesToolStripMenuItem
            // 
            this.autodetectDevicesToolStripMenuItem.Name = "autodetectDevicesToolStripMenuItem";
            this.autodetectDevicesToolStripMenuItem.Size = new System.Drawing.Size(178, 22);
            this.autodetectDevicesToolStripMenuItem.Text = "&Autodetect Devices";
            this.autodetectDevicesToolStripMenuItem.Click += new System.EventHandler(this.autodetectDevicesToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.helpTopisToolStripMenuItem,
            this.toolStripSeparator3,
            this.torleRioSinusHomepageToolStripMenuItem,
            this.toolStripMenuItem2,
            this.toolStripSeparator4,
            this.aboutDorriLioToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
            this.helpToolStripMenuItem.Text = "&Help";
            // 
            // helpTopisToolStripMenuItem
            // 
            this.helpTopisToolStripMenuItem.Name = "helpTopisToolStripMenuItem";
            this.helpTopisToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F1;
            this.helpTopisToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.helpTopisToolStripMenuItem.Text = "&Help Topics";
            this.helpTopisToolStripMenuItem.Click += new System.EventHandler(this.helpTopisToolStripMenuItem_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(177, 6);
            // 
            // torleRioSinusHomepageToolStripMenuItem
            // 
            this.torleRioSinusHomepageToolStripMenuItem.Name = "torleRioSinusHomepageToolStripMenuItem";
            this.torleRioSinusHomepageToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.torleRioSinusHomepageToolStripMenuItem.Text = "Home&page";
            this.torleRioSinusHomepageToolStripMenuItem.Click += new System.EventHandler(this.torleRioSinusHomepageToolStripMenuItem_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(180, 22);
            this.toolStripMenuItem2.Text = "Inverter &Manuals";
            this.toolStripMenuItem2.Click += new System.EventHandler(this.torleRioSinusInverterManualsToolStripMenuItem_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(177, 6);
            // 
            // aboutDorriLioToolStripMenuItem
            // 
            this.aboutDorriLioToolStripMenuItem.Name = "aboutDorriLioToolStripMenuItem";
            this.aboutDorriLioToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.aboutDorriLioToolStripMenuItem.Text = "&About DorriLio...";
            this.aboutDorriLioToolStripMenuItem.Click += new System.EventHandler(this.aboutDorriLioToolStripMenuItem_Click);
            // 
            // contextMenuStripPanels
            // 
            this.contextMenuStripPanels.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.parametersToolStripMenuItem,
            this.monitorOptionsToolStripMenuItem,
            this.flashOptionsToolStripMenuItem});
            this.contextMenuStripPanels.Name = "contextMenuStripPanels";
            this.contextMenuStripPanels.Size = new System.Drawing.Size(170, 70);
            // 
            // parametersToolStripMenuItem
            // 
            this.parametersToolStripMenuItem.Name = "parametersToolStripMenuItem";
            this.parametersToolStripMenuItem.Size = new System.Drawing.Size(169, 22);
            this.parametersToolStripMenuItem.Text = "&Parameter Toolbar";
            this.parametersToolStripMenuItem.Click += new System.EventHandler(this.parametersToolStripMenuItem_Click);
            // 
            // monitorOptionsToolStripMenuItem
            // 
            this.monitorOptionsToolStripMenuItem.Name = "monitorOptionsToolStripMenuItem";
            this.monitorOptionsToolStripMenuItem.Size = new System.Drawing.Size(169, 22);
            this.monitorOptionsToolStripMenuItem.Text = "&Monitor Toolbar";
            this.monitorOptionsToolStripMenuItem.Click += new System.EventHandler(this.monitorOptionsToolStripMenuItem_Click);
            // 
            // flashOptionsToolStripMenuItem
            // 
            this.flashOptionsToolStripMenuItem.Name = "flashOptionsToolStripMenuItem";
            this.flashOptionsToolStripMenuItem.Size = new System.Drawing.Size(169, 22);
            this.flashOptionsToolStripMenuItem.Text = "&Flash Toolbar";
            this.flashOptionsToolStripMenuItem.Click += new System.EventHandler(this.flashOptionsToolStripMenuItem_Click);
            // 
            // imageList
            // 
            this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageList.ImageSize = new System.Drawing.Size(16, 16);
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            // Blank placeholders for the node images 0-12 used by the tree nodes (no art available).
            for (int i = 0; i < 13; i++)
                this.imageList.Images.Add(new System.Drawing.Bitmap(16, 16));
            // 
            // NFOcontextMenuStrip
            // 
            this.NFOcontextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.getParameterssFromToolStripMenuItem,
            this.sendParametersToToolStripMenuItem,
            this.changeFileFWToToolStripMenuItem,
            this.toolStripSeparator14,
            this.renameToolStripMenuItem1,
            this.deleteToolStripMenuItem1,
            this.toolStripCustomCommandTorlerio,
            this.toolStripCustomCommandModbus,
            this.simulateKeyboardToolStripMenuItem,
            this.smartFlashToolStripMenuItem1,
            this.runTestProgramToolStripMenuItem,
            this.voltageCalibrationToolStripMenuItem,
            this.factoryResetParametersToolStripMenuItem});
            this.NFOcontextMenuStrip.Name = "NFOcontextMenuStrip";
            this.NFOcontextMenuStrip.Size = new System.Drawing.Size(230, 274);
            this.NFOcontextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.NFOcontextMenuStrip_Opening);
            // 
            // getParameterssFromToolStripMenuItem
            // 
            this.getParameterssFromToolStripMenuItem.Name = "getParameterssFromToolStripMenuItem";
            this.getParameterssFromToolStripMenuItem.Size = new System.Drawing.Size(229, 22);
            this.getParameterssFromToolStripMenuItem.Text = "Update Parameter from";
            // 
            // sendParametersToToolStripMenuItem
            // 
            this.sendParametersToToolStripMenuItem.Name = "sendParametersToToolStripMenuItem";
            this.sendParametersToToolStripMenuItem.Size = new System.Drawing.Size(229, 22);
            this.sendParametersToToolStripMenuItem.Text = "Copy Parameter to";
            // 
            // changeFileFWToToolStripMenuItem
            // 
            this.changeFileFWToToolStripMenuItem.Name = "changeFileFWToToolStripMenuItem";
            this.changeFileFWToToolStripMenuItem.Size = new System.Drawing.Size(229, 22);
            this.changeFileFWToToolStripMenuItem.Text = "Change File FW to";
            // 
            // toolStripSeparator14
            // 
            this.toolStripSeparator14.Name = "toolStripSeparator14";
            this.toolStripSeparator14.Size = new System.Drawing.Size(226, 6);
            // 
            // renameToolStripMenuItem1
            // 
            this.renameToolStripMenuItem1.Name = "renameToolStripMenuItem1";
            this.renameToolStripMenuItem1.Size = new System.Drawing.Size(229, 22);
            this.renameToolStripMenuItem1.Text = "&Rename";
            this.renameToolStripMenuItem1.Click += new System.EventHandler(this.renameToolStripMenuItem_Click);
            // 
            // deleteToolStripMenuItem1
            // 
            this.deleteToolStripMenuItem1.Name = "deleteToolStripMenuItem1";
            this.deleteToolStripMenuItem1.Size = new System.Drawing.Size(229, 22);
            this.deleteToolStripMenuItem1.Text = "&Close";
            this.deleteToolStripMenuItem1.Click += new System.EventHandler(this.closeToolStripMenuItem_Click);
            // 
            // toolStripCustomCommandTorlerio
            // 
            this.toolStripCustomCommandTorlerio.Name = "toolStripCustomCommandTorlerio";
            this.toolStripCustomCommandTorlerio.Size = new System.Drawing.Size(229, 22);
            this.toolStripCustomCommandTorlerio.Text = "C&ustom Command...";
            this.toolStripCustomCommandTorlerio.Click += new System.EventHandler(this.customCommandToolStripMenuItem_Click);
            // 
            // toolStripCustomCommandModbus
            // 
            this.toolStripCustomCommandModbus.Name = "toolStripCustomCommandModbus";
            this.toolStripCustomCommandModbus.Size = new System.Drawing.Size(229, 22);
            this.toolStripCustomCommandModbus.Text = "Custom &Modbus Command...";
            this.toolStripCustomCommandModbus.Click += new System.EventHandler(this.customCommandModbusToolStripMenuItem_Click);
            // 
            // simulateKeyboardToolStripMenuItem
            // 
            this.simulateKeyboardToolStripMenuItem.Name = "simulateKeyboardToolStripMenuItem";
            this.simulateKeyboardToolStripMenuItem.Size = new System.Drawing.Size(229, 22);
            this.simulateKeyboardToolStripMenuItem.Text = "Simulate &Keyboard...";
            this.simulateKeyboardToolStripMenuItem.Click += new System.EventHandler(this.simulateToolStripMenuItem_Click);
            // 
            // smartFlashToolStripMenuItem1
            // 
            this.smartFlashToolStripMenuItem1.Name = "smartFlashToolStripMenuItem1";
            this.smartFlashToolStripMenuItem1.Size = new System.Drawing.Size(229, 22);
            this.smartFlashToolStripMenuItem1.Text = "&Smart Flash...";
            this.smartFlashToolStripMenuItem1.Click += new System.EventHandler(this.smartFlashToolStripMenuItem_Click);
            // 
            // runTestProgramToolStripMenuItem
            // 
            this.runTestProgramToolStripMenuItem.Name = "runTestProgramToolStripMenuItem";
            this.runTestProgramToolStripMenuItem.Size = new System.Drawing.Size(229, 22);
            this.runTestProgramToolStripMenuItem.Text = "Run &Test Program...";
            this.runTestProgramToolStripMenuItem.Click += new System.EventHandler(this.runTestProgramToolStripMenuItem_Click);
            // 
            // voltageCalibrationToolStripMenuItem
            // 
            this.voltageCalibrationToolStripMenuItem.Name = "voltageCalibrationToolStripMenuItem";
            this.voltageCalibrationToolStripMenuItem.Size = new System.Drawing.Size(229, 22);
            this.voltageCalibrationToolStripMenuItem.Text = "&Voltage Calibration...";
            this.voltageCalibrationToolStripMenuItem.Click += new System.EventHandler(this.voltageCalibrationToolStripMenuItem_Click);
            // 
            // factoryResetParametersToolStripMenuItem
            // 
            this.factoryResetParametersToolStripMenuItem.Name = "factoryResetParametersToolStripMenuItem";
            this.factoryResetParametersToolStripMenuItem.Size = new System.Drawing.Size(229, 22);
            this.factoryResetParametersToolStripMenuItem.Text = "&Factory Reset Parameters";
            this.factoryResetParametersToolStripMenuItem.Click += new System.EventHandler(this.factoryResetParametersToolStripMenuItem_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Dock = System.Windows.Forms.DockStyle.None;
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1});
            this.statusStrip1.Location = new System.Drawing.Point(0, 0);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(1000, 22);
            this.statusStrip1.TabIndex = 0;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(985, 17);
            this.toolStripStatusLabel1.Spring = true;
            this.toolStripStatusLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // toolStripContainer1
            // 
            // 
            // toolStripContainer1.BottomToolStripPanel
            // 
            this.toolStripContainer1.BottomToolStripPanel.Controls.Add(this.statusStrip1);
            // 
            // toolStripContainer1.ContentPanel
            // 
            this.toolStripContainer1.ContentPanel.Controls.Add(this.splitContainer1);
            this.toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(1000, 629);
            this.toolStripContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStripContainer1.Location = new System.Drawing.Point(0, 24);
            this.toolStripContainer1.Name = "toolStripContainer1";
            this.toolStripContainer1.Size = new System.Drawing.Size(1000, 676);
            this.toolStripContainer1.TabIndex = 1;
            this.toolStripContainer1.Text = "toolStripContainer1";
            // 
            // toolStripContainer1.TopToolStripPanel
            // 
            this.toolStripContainer1.TopToolStripPanel.AutoSize = false;
            this.toolStripContainer1.TopToolStripPanel.ContextMenuStrip = this.contextMenuStripPanels;
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.toolStripParameters);
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.toolStripGraph);
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.toolStripCOM);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.treeView);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.tabControl);
            this.splitContainer1.Size = new System.Drawing.Size(1000, 629);
            this.splitContainer1.SplitterDistance = 250;
            this.splitContainer1.TabIndex = 0;
            // 
            // treeView
            // 
            this.treeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeView.HideSelection = false;
            this.treeView.ImageIndex = 0;
            this.treeView.ImageList = this.imageList;
            this.treeView.LabelEdit = true;
            this.treeView.Location = new System.Drawing.Point(0, 0);
            this.treeView.Name = "treeView";
            this.treeView.SelectedImageIndex = 0;
            this.treeView.ShowNodeToolTips = true;
            this.treeView.Size = new System.Drawing.Size(250, 629);
            this.treeView.TabIndex = 0;
            this.treeView.BeforeLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.treeView_BeforeLabelEdit);
            this.treeView.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.treeView_AfterLabelEdit);
            this.treeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView_AfterSelect);
            this.treeView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.treeView_MouseDown);
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tabPageCOMStatus);
            this.tabControl.Controls.Add(this.tabPageParameter);
            this.tabControl.Controls.Add(this.tabPageParameterGroup);
            this.tabControl.Controls.Add(this.tabPageInverterInfo);
            this.tabControl.Controls.Add(this.tabPageMonitor);
            this.tabControl.Controls.Add(this.tabPageMonitorSettings);
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.Location = new System.Drawing.Point(0, 0);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(746, 629);
            this.tabControl.TabIndex = 0;
            // 
            // tabPageCOMStatus
            // 
            this.tabPageCOMStatus.Controls.Add(this.textBoxLog);
            this.tabPageCOMStatus.Location = new System.Drawing.Point(4, 22);
            this.tabPageCOMStatus.Name = "tabPageCOMStatus";
            this.tabPageCOMStatus.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageCOMStatus.Size = new System.Drawing.Size(738, 603);
            this.tabPageCOMStatus.TabIndex = 0;
            this.tabPageCOMStatus.Text = "COM Status";
            this.tabPageCOMStatus.UseVisualStyleBackColor = true;
            this.tabPageCOMStatus.Click += new System.EventHandler(this.OnTabClick);
            // 
            // textBoxLog
            // 
            this.textBoxLog.BackColor = System.Drawing.SystemColors.Window;
            this.textBoxLog.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBoxLog.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxLog.Location = new System.Drawing.Point(3, 3);
            this.textBoxLog.Multiline = true;
            this.textBoxLog.Name = "textBoxLog";
            this.textBoxLog.ReadOnly = true;
            this.textBoxLog.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBoxLog.Size = new System.Drawing.Size(732, 597);
            this.textBoxLog.TabIndex = 0;
            this.textBoxLog.TextChanged += new System.EventHandler(this.textBoxLog_TextChanged);
            // 
            // tabPageParameter
            // 
            this.tabPageParameter.Controls.Add(this.labelParameterName);
            this.tabPageParameter.Controls.Add(this.grpBoxEditParameterValue);
            this.tabPageParameter.Controls.Add(this.label2);
            this.tabPageParameter.Controls.Add(this.labelParameterRange);
            this.tabPageParameter.Controls.Add(this.groupBox1);
            this.tabPageParameter.Controls.Add(this.buttonGet);
            this.tabPageParameter.Controls.Add(this.buttonSend);
            this.tabPageParameter.Location = new System.Drawing.Point(4, 22);
            this.tabPageParameter.Name = "tabPageParameter";
            this.tabPageParameter.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageParameter.Size = new System.Drawing.Size(738, 603);
            this.tabPageParameter.TabIndex = 1;
            this.tabPageParameter.Text = "Parameter";
            this.tabPageParameter.UseVisualStyleBackColor = true;
            this.tabPageParameter.Click += new System.EventHandler(this.OnTabClick);
            // 
            // labelParameterName
            // 
            this.labelParameterName.AutoSize = true;
            this.labelParameterName.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelParameterName.Location = new System.Drawing.Point(6, 10);
            this.labelParameterName.Name = "labelParameterName";
            this.labelParameterName.Size = new System.Drawing.Size(112, 16);
            this.labelParameterName.TabIndex = 0;
            this.labelParameterName.Text = "Edit Parameter:";
            // 
            // grpBoxEditParameterValue
            // 
            this.grpBoxEditParameterValue.Controls.Add(this.labelPArameterUnit);
            this.grpBoxEditParameterValue.Controls.Add(this.pictureBox1);
            this.grpBoxEditParameterValue.Controls.Add(this.btnSetCurrentDateTime);
            this.grpBoxEditParameterValue.Location = new System.Drawing.Point(6, 35);
            this.grpBoxEditParameterValue.Name = "grpBoxEditParameterValue";
            this.grpBoxEditParameterValue.Size = new System.Drawing.Size(400, 95);
            this.grpBoxEditParameterValue.TabIndex = 1;
            this.grpBoxEditParameterValue.TabStop = false;
            this.grpBoxEditParameterValue.Text = "Value";
            // 
            // labelPArameterUnit
            // 
            this.labelPArameterUnit.AutoSize = true;
            this.labelPArameterUnit.Location = new System.Drawing.Point(176, 33);
            this.labelPArameterUnit.Name = "labelPArameterUnit";
            this.labelPArameterUnit.Size = new System.Drawing.Size(0, 13);
            this.labelPArameterUnit.TabIndex = 0;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Location = new System.Drawing.Point(250, 30);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(16, 16);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox1.TabIndex = 1;
            this.pictureBox1.TabStop = false;
            // 
            // btnSetCurrentDateTime
            // 
            this.btnSetCurrentDateTime.Location = new System.Drawing.Point(20, 60);
            this.btnSetCurrentDateTime.Name = "btnSetCurrentDateTime";
            this.btnSetCurrentDateTime.Size = new System.Drawing.Size(150, 23);
            this.btnSetCurrentDateTime.TabIndex = 2;
            this.btnSetCurrentDateTime.Text = "Set Current Date/Time";
            this.btnSetCurrentDateTime.UseVisualStyleBackColor = true;
            this.btnSetCurrentDateTime.Visible = false;
            this.btnSetCurrentDateTime.Click += new System.EventHandler(this.btnSetCurrentDateTime_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 140);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(42, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Range:";
            // 
            // labelParameterRange
            // 
            this.labelParameterRange.AutoSize = true;
            this.labelParameterRange.Location = new System.Drawing.Point(60, 140);
            this.labelParameterRange.Name = "labelParameterRange";
            this.labelParameterRange.Size = new System.Drawing.Size(0, 13);
            this.labelParameterRange.TabIndex = 3;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.textBoxParameterDescription);
            this.groupBox1.Location = new System.Drawing.Point(6, 165);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(500, 200);
            this.groupBox1.TabIndex = 4;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Description";
            // 
            // textBoxParameterDescription
            // 
            this.textBoxParameterDescription.BackColor = System.Drawing.SystemColors.Window;
            this.textBoxParameterDescription.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBoxParameterDescription.Location = new System.Drawing.Point(3, 16);
            this.textBoxParameterDescription.Multiline = true;
            this.textBoxParameterDescription.Name = "textBoxParameterDescription";
            this.textBoxParameterDescription.ReadOnly = true;
            this.textBoxParameterDescription.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBoxParameterDescription.Size = new System.Drawing.Size(494, 181);
            this.textBoxParameterDescription.TabIndex = 0;
            // 
            // buttonGet
            // 
            this.buttonGet.Location = new System.Drawing.Point(6, 375);
            this.buttonGet.Name = "buttonGet";
            this.buttonGet.Size = new System.Drawing.Size(75, 23);
            this.buttonGet.TabIndex = 5;
            this.buttonGet.Text = "&Get";
            this.toolTip1.SetToolTip(this.buttonGet, "Get parameter from inverter");
            this.buttonGet.UseVisualStyleBackColor = true;
            this.buttonGet.Click += new System.EventHandler(this.getParameterButton_Click);
            // 
            // buttonSend
            // 
            this.buttonSend.Location = new System.Drawing.Point(87, 375);
            this.buttonSend.Name = "buttonSend";
            this.buttonSend.Size = new System.Drawing.Size(75, 23);
            this.buttonSend.TabIndex = 6;
            this.buttonSend.Text = "&Send";
            this.toolTip1.SetToolTip(this.buttonSend, "Send parameter to inverter");
            this.buttonSend.UseVisualStyleBackColor = true;
            this.buttonSend.Click += new System.EventHandler(this.sendParameterButton_Click);
            // 
            // tabPageParameterGroup
            // 
            this.tabPageParameterGroup.AutoScroll = true;
            this.tabPageParameterGroup.Controls.Add(this.labelParameterGroupName);
            this.tabPageParameterGroup.Controls.Add(this.buttonGetGroup);
            this.tabPageParameterGroup.Controls.Add(this.buttonSendGroup);
            this.tabPageParameterGroup.Location = new System.Drawing.Point(4, 22);
            this.tabPageParameterGroup.Name = "tabPageParameterGroup";
            this.tabPageParameterGroup.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageParameterGroup.Size = new System.Drawing.Size(738, 603);
            this.tabPageParameterGroup.TabIndex = 2;
            this.tabPageParameterGroup.Text = "Parameter Group";
            this.tabPageParameterGroup.UseVisualStyleBackColor = true;
            this.tabPageParameterGroup.Click += new System.EventHandler(this.OnTabClick);
            // 
            // labelParameterGroupName
            // 
            this.labelParameterGroupName.AutoSize = true;
            this.labelParameterGroupName.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelParameterGroupName.Location = new System.Drawing.Point(6, 10);
            this.labelParameterGroupName.Name = "labelParameterGroupName";
            this.labelParameterGroupName.Size = new System.Drawing.Size(129, 16);
            this.labelParameterGroupName.TabIndex = 0;
            this.labelParameterGroupName.Text = "Parameter Group:";
            // 
            // buttonGetGroup
            // 
            this.buttonGetGroup.Location = new System.Drawing.Point(480, 6);
            this.buttonGetGroup.Name = "buttonGetGroup";
            this.buttonGetGroup.Size = new System.Drawing.Size(75, 23);
            this.buttonGetGroup.TabIndex = 1;
            this.buttonGetGroup.Text = "&Get";
            this.toolTip1.SetToolTip(this.buttonGetGroup, "Get parameter group from inverter");
            this.buttonGetGroup.UseVisualStyleBackColor = true;
            this.buttonGetGroup.Click += new System.EventHandler(this.buttonGetGroup_Click);
            // 
            // buttonSendGroup
            // 
            this.buttonSendGroup.Location = new System.Drawing.Point(561, 6);
            this.buttonSendGroup.Name = "buttonSendGroup";
            this.buttonSendGroup.Size = new System.Drawing.Size(75, 23);
            this.buttonSendGroup.TabIndex = 2;
            this.buttonSendGroup.Text = "&Send";
            this.toolTip1.SetToolTip(this.buttonSendGroup, "Send parameter group to inverter");
            this.buttonSendGroup.UseVisualStyleBackColor = true;
            this.buttonSendGroup.Click += new System.EventHandler(this.buttonSendGroup_Click);
            // 
            // tabPageInverterInfo
            // 
            this.tabPageInverterInfo.AutoScroll = true;
            this.tabPageInverterInfo.Controls.Add(this.groupBox7);
            this.tabPageInverterInfo.Controls.Add(this.groupBoxSendCommands);
            this.tabPageInverterInfo.Controls.Add(this.groupBox5);
            this.tabPageInverterInfo.Controls.Add(this.buttonGetInverter);
            this.tabPageInverterInfo.Controls.Add(this.buttonSendInverter);
            this.tabPageInverterInfo.Location = new System.Drawing.Point(4, 22);
            this.tabPageInverterInfo.Name = "tabPageInverterInfo";
            this.tabPageInverterInfo.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageInverterInfo.Size = new System.Drawing.Size(738, 603);
            this.tabPageInverterInfo.TabIndex = 3;
            this.tabPageInverterInfo.Text = "Inverter";
            this.tabPageInverterInfo.UseVisualStyleBackColor = true;
            this.tabPageInverterInfo.Click += new System.EventHandler(this.OnTabClick);
            // 
            // groupBox7
            // 
            this.groupBox7.Controls.Add(this.labelInverterName);
            this.groupBox7.Controls.Add(this.labelFilename);
            this.groupBox7.Controls.Add(this.label8);
            this.groupBox7.Controls.Add(this.labelType);
            this.groupBox7.Controls.Add(this.label9);
            this.groupBox7.Controls.Add(this.labelFWCop);
            this.groupBox7.Controls.Add(this.label10);
            this.groupBox7.Controls.Add(this.labelFWDSP);
            this.groupBox7.Controls.Add(this.label11);
            this.groupBox7.Controls.Add(this.labelStatus);
            this.groupBox7.Controls.Add(this.checkBoxAutorefreshStatus);
            this.groupBox7.Controls.Add(this.buttonRefreshStatus);
            this.groupBox7.Controls.Add(this.buttonEraseErrorLog);
            this.groupBox7.Location = new System.Drawing.Point(6, 6);
            this.groupBox7.Name = "groupBox7";
            this.groupBox7.Size = new System.Drawing.Size(400, 190);
            this.groupBox7.TabIndex = 0;
            this.groupBox7.TabStop = false;
            this.groupBox7.Text = "Inverter Information";
            // 
            // labelInverterName
            // 
            this.labelInverterName.AutoSize = true;
            this.labelInverterName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelInverterName.Location = new System.Drawing.Point(10, 20);
            this.labelInverterName.Name = "labelInverterName";
            this.labelInverterName.Size = new System.Drawing.Size(43, 13);
            this.labelInverterName.TabIndex = 0;
            this.labelInverterName.Text = "Name:";
            // 
            // labelFilename
            // 
            this.labelFilename.AutoEllipsis = true;
            this.labelFilename.Location = new System.Drawing.Point(10, 40);
            this.labelFilename.Name = "labelFilename";
            this.labelFilename.Size = new System.Drawing.Size(380, 13);
            this.labelFilename.TabIndex = 1;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(10, 65);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(34, 13);
            this.label8.TabIndex = 2;
            this.label8.Text = "Type:";
            // 
            // labelType
            // 
            this.labelType.AutoSize = true;
            this.labelType.Location = new System.Drawing.Point(90, 65);
            this.labelType.Name = "labelType";
            this.labelType.Size = new System.Drawing.Size(51, 13);
            this.labelType.TabIndex = 3;
            this.labelType.Text = "unknown";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(10, 85);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(46, 13);
            this.label9.TabIndex = 4;
            this.label9.Text = "Cop FW:";
            // 
            // labelFWCop
            // 
            this.labelFWCop.AutoSize = true;
            this.labelFWCop.Location = new System.Drawing.Point(90, 85);
            this.labelFWCop.Name = "labelFWCop";
            this.labelFWCop.Size = new System.Drawing.Size(13, 13);
            this.labelFWCop.TabIndex = 5;
            this.labelFWCop.Text = "0";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(10, 105);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(49, 13);
            this.label10.TabIndex = 6;
            this.label10.Text = "DSP FW:";
            // 
            // labelFWDSP
            // 
            this.labelFWDSP.AutoSize = true;
            this.labelFWDSP.Location = new System.Drawing.Point(90, 105);
            this.labelFWDSP.Name = "labelFWDSP";
            this.labelFWDSP.Size = new System.Drawing.Size(13, 13);
            this.labelFWDSP.TabIndex = 7;
            this.labelFWDSP.Text = "0";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(10, 125);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(40, 13);
            this.label11.TabIndex = 8;
            this.label11.Text = "Status:";
            // 
            // labelStatus
            // 
            this.labelStatus.AutoSize = true;
            this.labelStatus.Location = new System.Drawing.Point(90, 125);
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Size = new System.Drawing.Size(51, 13);
            this.labelStatus.TabIndex = 9;
            this.labelStatus.Text = "unknown";
            // 
            // checkBoxAutorefreshStatus
            // 
            this.checkBoxAutorefreshStatus.AutoSize = true;
            this.checkBoxAutorefreshStatus.Location = new System.Drawing.Point(10, 157);
            this.checkBoxAutorefreshStatus.Name = "checkBoxAutorefreshStatus";
            this.checkBoxAutorefreshStatus.Size = new System.Drawing.Size(119, 17);
            this.checkBoxAutorefreshStatus.TabIndex = 10;
            this.checkBoxAutorefreshStatus.Text = "Auto refresh status";
            this.checkBoxAutorefreshStatus.UseVisualStyleBackColor = true;
            this.checkBoxAutorefreshStatus.CheckedChanged += new System.EventHandler(this.checkBoxAutoRefresh_CheckedChanged);
            // 
            // buttonRefreshStatus
            // 
            this.buttonRefreshStatus.Location = new System.Drawing.Point(150, 153);
            this.buttonRefreshStatus.Name = "buttonRefreshStatus";
            this.buttonRefreshStatus.Size = new System.Drawing.Size(75, 23);
            this.buttonRefreshStatus.TabIndex = 11;
            this.buttonRefreshStatus.Text = "&Refresh";
            this.toolTip1.SetToolTip(this.buttonRefreshStatus, "Read inverter status");
            this.buttonRefreshStatus.UseVisualStyleBackColor = true;
            this.buttonRefreshStatus.Click += new System.EventHandler(this.buttonRefreshStatus_Click);
            // 
            // buttonEraseErrorLog
            // 
            this.buttonEraseErrorLog.Location = new System.Drawing.Point(231, 153);
            this.buttonEraseErrorLog.Name = "buttonEraseErrorLog";
            this.buttonEraseErrorLog.Size = new System.Drawing.Size(110, 23);
            this.buttonEraseErrorLog.TabIndex = 12;
            this.buttonEraseErrorLog.Text = "&Erase Error Log";
            this.toolTip1.SetToolTip(this.buttonEraseErrorLog, "Fault reset and erase the error log");
            this.buttonEraseErrorLog.UseVisualStyleBackColor = true;
            this.buttonEraseErrorLog.Click += new System.EventHandler(this.buttonEraseErrorLog_Click);
            // 
            // groupBoxSendCommands
            // 
            this.groupBoxSendCommands.Controls.Add(this.label6);
            this.groupBoxSendCommands.Controls.Add(this.comboBoxCommands);
            this.groupBoxSendCommands.Controls.Add(this.buttonSendCommand);
            this.groupBoxSendCommands.Controls.Add(this.label1);
            this.groupBoxSendCommands.Controls.Add(this.comboBoxTuneCommands);
            this.groupBoxSendCommands.Controls.Add(this.buttonTune);
            this.groupBoxSendCommands.Controls.Add(this.comboBoxStopCommands);
            this.groupBoxSendCommands.Controls.Add(this.buttonStop);
            this.groupBoxSendCommands.Controls.Add(this.labelDigSetp);
            this.groupBoxSendCommands.Controls.Add(this.buttonExtMode);
            this.groupBoxSendCommands.Controls.Add(this.buttonLocMode);
            this.groupBoxSendCommands.Location = new System.Drawing.Point(6, 202);
            this.groupBoxSendCommands.Name = "groupBoxSendCommands";
            this.groupBoxSendCommands.Size = new System.Drawing.Size(400, 150);
            this.groupBoxSendCommands.TabIndex = 1;
            this.groupBoxSendCommands.TabStop = false;
            this.groupBoxSendCommands.Text = "Send Commands";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(6, 23);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(57, 13);
            this.label6.TabIndex = 0;
            this.label6.Text = "Command:";
            // 
            // comboBoxCommands
            // 
            this.comboBoxCommands.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxCommands.FormattingEnabled = true;
            this.comboBoxCommands.Location = new System.Drawing.Point(70, 19);
            this.comboBoxCommands.Name = "comboBoxCommands";
            this.comboBoxCommands.Size = new System.Drawing.Size(200, 21);
            this.comboBoxCommands.TabIndex = 1;
            this.comboBoxCommands.SelectedIndexChanged += new System.EventHandler(this.comboBoxCommands_SelectedIndexChanged);
            // 
            // buttonSendCommand
            // 
            this.buttonSendCommand.Location = new System.Drawing.Point(276, 18);
            this.buttonSendCommand.Name = "buttonSendCommand";
            this.buttonSendCommand.Size = new System.Drawing.Size(75, 23);
            this.buttonSendCommand.TabIndex = 2;
            this.buttonSendCommand.Text = "Sen&d";
            this.buttonSendCommand.UseVisualStyleBackColor = true;
            this.buttonSendCommand.Click += new System.EventHandler(this.buttonSendCommand_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 53);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(35, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "Tune:";
            // 
            // comboBoxTuneCommands
            // 
            this.comboBoxTuneCommands.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxTuneCommands.FormattingEnabled = true;
            this.comboBoxTuneCommands.Location = new System.Drawing.Point(70, 49);
            this.comboBoxTuneCommands.Name = "comboBoxTuneCommands";
            this.comboBoxTuneCommands.Size = new System.Drawing.Size(200, 21);
            this.comboBoxTuneCommands.TabIndex = 4;
            this.comboBoxTuneCommands.SelectedIndexChanged += new System.EventHandler(this.comboBoxTuneCommands_SelectedIndexChanged);
            // 
            // buttonTune
            // 
            this.buttonTune.Location = new System.Drawing.Point(276, 48);
            this.buttonTune.Name = "buttonTune";
            this.buttonTune.Size = new System.Drawing.Size(75, 23);
            this.buttonTune.TabIndex = 5;
            this.buttonTune.Text = "&Tune";
            this.buttonTune.UseVisualStyleBackColor = true;
            this.buttonTune.Click += new System.EventHandler(this.buttonTune_Click);
            // 
            // comboBoxStopCommands
            // 
            this.comboBoxStopCommands.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxStopCommands.FormattingEnabled = true;
            this.comboBoxStopCommands.Location = new System.Drawing.Point(70, 84);
            this.comboBoxStopCommands.Name = "comboBoxStopCommands";
            this.comboBoxStopCommands.Size = new System.Drawing.Size(130, 21);
            this.comboBoxStopCommands.TabIndex = 6;
            this.comboBoxStopCommands.SelectedIndexChanged += new System.EventHandler(this.comboBoxStopCommands_SelectedIndexChanged);
            // 
            // buttonStop
            // 
            this.buttonStop.Location = new System.Drawing.Point(206, 83);
            this.buttonStop.Name = "buttonStop";
            this.buttonStop.Size = new System.Drawing.Size(75, 23);
            this.buttonStop.TabIndex = 7;
            this.buttonStop.Text = "St&op";
            this.buttonStop.UseVisualStyleBackColor = true;
            this.buttonStop.Click += new System.EventHandler(this.buttonStop_Click);
            // 
            // labelDigSetp
            // 
            this.labelDigSetp.AutoSize = true;
            this.labelDigSetp.Location = new System.Drawing.Point(346, 87);
            this.labelDigSetp.Name = "labelDigSetp";
            this.labelDigSetp.Size = new System.Drawing.Size(0, 13);
            this.labelDigSetp.TabIndex = 16;
            this.labelDigSetp.Visible = false;
            // 
            // buttonExtMode
            // 
            this.buttonExtMode.Location = new System.Drawing.Point(70, 116);
            this.buttonExtMode.Name = "buttonExtMode";
            this.buttonExtMode.Size = new System.Drawing.Size(90, 23);
            this.buttonExtMode.TabIndex = 8;
            this.buttonExtMode.Text = "E&xt. Mode";
            this.toolTip1.SetToolTip(this.buttonExtMode, "Switch inverter to external mode");
            this.buttonExtMode.UseVisualStyleBackColor = true;
            this.buttonExtMode.Click += new System.EventHandler(this.buttonExtMode_Click);
            // 
            // buttonLocMode
            // 
            this.buttonLocMode.Location = new System.Drawing.Point(166, 116);
            this.buttonLocMode.Name = "buttonLocMode";
            this.buttonLocMode.Size = new System.Drawing.Size(90, 23);
            this.buttonLocMode.TabIndex = 9;
            this.buttonLocMode.Text = "&Local Mode";
            this.toolTip1.SetToolTip(this.buttonLocMode, "Switch inverter to local mode");
            this.buttonLocMode.UseVisualStyleBackColor = true;
            this.buttonLocMode.Click += new System.EventHandler(this.buttonLocMode_Click);
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.comPanelInverter);
            this.groupBox5.Controls.Add(this.label5);
            this.groupBox5.Controls.Add(this.numericUpDownInverterId);
            this.groupBox5.Location = new System.Drawing.Point(412, 6);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(300, 280);
            this.groupBox5.TabIndex = 2;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "Communication";
            // 
            // comPanelInverter
            // 
            this.comPanelInverter.Location = new System.Drawing.Point(6, 19);
            this.comPanelInverter.Name = "comPanelInverter";
            this.comPanelInverter.Size = new System.Drawing.Size(283, 220);
            this.comPanelInverter.TabIndex = 0;
            this.comPanelInverter.Text = "Serial settings";
            this.comPanelInverter.SettingsChanged += new System.EventHandler(this.comPanelInverter_SettingsChanged);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(10, 250);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(62, 13);
            this.label5.TabIndex = 1;
            this.label5.Text = "Inverter ID:";
            // 
            // numericUpDownInverterId
            // 
            this.numericUpDownInverterId.Location = new System.Drawing.Point(90, 248);
            this.numericUpDownInverterId.Maximum = new decimal(new int[] {
            247,
            0,
            0,
            0});
            this.numericUpDownInverterId.Name = "numericUpDownInverterId";
            this.numericUpDownInverterId.Size = new System.Drawing.Size(60, 20);
            this.numericUpDownInverterId.TabIndex = 2;
            this.numericUpDownInverterId.ValueChanged += new System.EventHandler(this.numericUpDownInverterId_ValueChanged);
            // 
            // buttonGetInverter
            // 
            this.buttonGetInverter.Location = new System.Drawing.Point(6, 360);
            this.buttonGetInverter.Name = "buttonGetInverter";
            this.buttonGetInverter.Size = new System.Drawing.Size(75, 23);
            this.buttonGetInverter.TabIndex = 3;
            this.buttonGetInverter.Text = "&Get All";
            this.toolTip1.SetToolTip(this.buttonGetInverter, "Get all parameters from inverter");
            this.buttonGetInverter.UseVisualStyleBackColor = true;
            this.buttonGetInverter.Click += new System.EventHandler(this.buttonGetInverter_Click);
            // 
            // buttonSendInverter
            // 
            this.buttonSendInverter.Location = new System.Drawing.Point(87, 360);
            this.buttonSendInverter.Name = "buttonSendInverter";
            this.buttonSendInverter.Size = new System.Drawing.Size(75, 23);
            this.buttonSendInverter.TabIndex = 4;
            this.buttonSendInverter.Text = "&Send All";
            this.toolTip1.SetToolTip(this.buttonSendInverter, "Send all parameters to inverter");
            this.buttonSendInverter.UseVisualStyleBackColor = true;
            this.buttonSendInverter.Click += new System.EventHandler(this.buttonSendInverter_Click);
            // 
            // tabPageMonitor
            // 
            this.tabPageMonitor.Location = new System.Drawing.Point(4, 22);
            this.tabPageMonitor.Name = "tabPageMonitor";
            this.tabPageMonitor.Size = new System.Drawing.Size(738, 603);
            this.tabPageMonitor.TabIndex = 4;
            this.tabPageMonitor.Text = "Monitor";
            this.tabPageMonitor.UseVisualStyleBackColor = true;
            this.tabPageMonitor.Click += new System.EventHandler(this.OnTabClick);
            // 
            // tabPageMonitorSettings
            // 
            this.tabPageMonitorSettings.AutoScroll = true;
            this.tabPageMonitorSettings.Controls.Add(this.comPanelMonitor);
            this.tabPageMonitorSettings.Controls.Add(this.groupBox3);
            this.tabPageMonitorSettings.Location = new System.Drawing.Point(4, 22);
            this.tabPageMonitorSettings.Name = "tabPageMonitorSettings";
            this.tabPageMonitorSettings.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageMonitorSettings.Size = new System.Drawing.Size(738, 603);
            this.tabPageMonitorSettings.TabIndex = 5;
            this.tabPageMonitorSettings.Text = "Monitor Settings";
            this.tabPageMonitorSettings.UseVisualStyleBackColor = true;
            this.tabPageMonitorSettings.Click += new System.EventHandler(this.OnTabClick);
            // 
            // comPanelMonitor
            // 
            this.comPanelMonitor.Location = new System.Drawing.Point(6, 6);
            this.comPanelMonitor.Name = "comPanelMonitor";
            this.comPanelMonitor.Size = new System.Drawing.Size(283, 220);
            this.comPanelMonitor.TabIndex = 0;
            this.comPanelMonitor.Text = "Connection settings";
            this.comPanelMonitor.SettingsChanged += new System.EventHandler(this.comPanelMonitor_SettingsChanged);
            // 
            // groupBox3
            // 
            this.groupBox3.Location = new System.Drawing.Point(295, 6);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(430, 400);
            this.groupBox3.TabIndex = 1;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Channels";
            // 
            // toolStripParameters
            // 
            this.toolStripParameters.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStripParameters.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripDDButtonIdInverter,
            this.toolStripSeparator6,
            this.toolStripDropDownDownload,
            this.toolStripDropDownUpload,
            this.toolStripSeparator5,
            this.toolStripRenameButton,
            this.toolStripButtonDelete,
            this.toolStripButtonSimulate,
            this.toolStripButtonCalibrate,
            this.toolStripButtonReset});
            this.toolStripParameters.Location = new System.Drawing.Point(0, 0);
            this.toolStripParameters.Name = "toolStripParameters";
            this.toolStripParameters.Size = new System.Drawing.Size(549, 25);
            this.toolStripParameters.TabIndex = 0;
            this.toolStripParameters.Text = "Parameters";
            // 
            // toolStripDDButtonIdInverter
            // 
            this.toolStripDDButtonIdInverter.Name = "toolStripDDButtonIdInverter";
            this.toolStripDDButtonIdInverter.Size = new System.Drawing.Size(60, 22);
            this.toolStripDDButtonIdInverter.Text = "Identify";
            this.toolStripDDButtonIdInverter.ToolTipText = "Identify inverter on";
            this.toolStripDDButtonIdInverter.DropDownOpening += new System.EventHandler(this.toolStripDDButtonIdInverter_DropDownOpening);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripDropDownDownload
            // 
            this.toolStripDropDownDownload.Enabled = false;
            this.toolStripDropDownDownload.Name = "toolStripDropDownDownload";
            this.toolStripDropDownDownload.Size = new System.Drawing.Size(38, 22);
            this.toolStripDropDownDownload.Text = "Get";
            this.toolStripDropDownDownload.ToolTipText = "Get parameter(s) from";
            this.toolStripDropDownDownload.DropDownOpening += new System.EventHandler(this.toolStripDropDownDownload_DropDownOpening);
            // 
            // toolStripDropDownUpload
            // 
            this.toolStripDropDownUpload.Enabled = false;
            this.toolStripDropDownUpload.Name = "toolStripDropDownUpload";
            this.toolStripDropDownUpload.Size = new System.Drawing.Size(45, 22);
            this.toolStripDropDownUpload.Text = "Send";
            this.toolStripDropDownUpload.ToolTipText = "Send parameter(s) to";
            this.toolStripDropDownUpload.DropDownOpening += new System.EventHandler(this.toolStripDropDownUpload_DropDownOpening);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripRenameButton
            // 
            this.toolStripRenameButton.Enabled = false;
            this.toolStripRenameButton.Name = "toolStripRenameButton";
            this.toolStripRenameButton.Size = new System.Drawing.Size(54, 22);
            this.toolStripRenameButton.Text = "Rename";
            this.toolStripRenameButton.ToolTipText = "Rename selected item";
            this.toolStripRenameButton.Click += new System.EventHandler(this.renameToolStripMenuItem_Click);
            // 
            // toolStripButtonDelete
            // 
            this.toolStripButtonDelete.Enabled = false;
            this.toolStripButtonDelete.Name = "toolStripButtonDelete";
            this.toolStripButtonDelete.Size = new System.Drawing.Size(40, 22);
            this.toolStripButtonDelete.Text = "Close";
            this.toolStripButtonDelete.ToolTipText = "Close selected item";
            this.toolStripButtonDelete.Click += new System.EventHandler(this.closeToolStripMenuItem_Click);
            // 
            // toolStripButtonSimulate
            // 
            this.toolStripButtonSimulate.Enabled = false;
            this.toolStripButtonSimulate.Name = "toolStripButtonSimulate";
            this.toolStripButtonSimulate.Size = new System.Drawing.Size(61, 22);
            this.toolStripButtonSimulate.Text = "Keyboard";
            this.toolStripButtonSimulate.ToolTipText = "Simulate keyboard";
            this.toolStripButtonSimulate.Click += new System.EventHandler(this.simulateToolStripMenuItem_Click);
            // 
            // toolStripButtonCalibrate
            // 
            this.toolStripButtonCalibrate.Enabled = false;
            this.toolStripButtonCalibrate.Name = "toolStripButtonCalibrate";
            this.toolStripButtonCalibrate.Size = new System.Drawing.Size(60, 22);
            this.toolStripButtonCalibrate.Text = "Calibrate";
            this.toolStripButtonCalibrate.ToolTipText = "Voltage calibration";
            this.toolStripButtonCalibrate.Click += new System.EventHandler(this.voltageCalibrationToolStripMenuItem_Click);
            // 
            // toolStripButtonReset
            // 
            this.toolStripButtonReset.Enabled = false;
            this.toolStripButtonReset.Name = "toolStripButtonReset";
            this.toolStripButtonReset.Size = new System.Drawing.Size(39, 22);
            this.toolStripButtonReset.Text = "Reset";
            this.toolStripButtonReset.ToolTipText = "Factory reset parameters";
            this.toolStripButtonReset.Click += new System.EventHandler(this.factoryResetParametersToolStripMenuItem_Click);
            // 
            // toolStripGraph
            // 
            this.toolStripGraph.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStripGraph.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonNewMonitor,
            this.toolStripButtonStartStop,
            this.toolStripButtonStop,
            this.toolStripButtonZoomIn,
            this.toolStripButtonZoomOut,
            this.toolStripButtonFitToScreen,
            this.toolStripButtonSaveGraph});
            this.toolStripGraph.Location = new System.Drawing.Point(549, 0);
            this.toolStripGraph.Name = "toolStripGraph";
            this.toolStripGraph.Size = new System.Drawing.Size(609, 25);
            this.toolStripGraph.TabIndex = 1;
            this.toolStripGraph.Text = "Monitor";
            // 
            // toolStripButtonNewMonitor
            // 
            this.toolStripButtonNewMonitor.Name = "toolStripButtonNewMonitor";
            this.toolStripButtonNewMonitor.Size = new System.Drawing.Size(80, 22);
            this.toolStripButtonNewMonitor.Text = "New Monitor";
            this.toolStripButtonNewMonitor.ToolTipText = "New monitor";
            this.toolStripButtonNewMonitor.Click += new System.EventHandler(this.toolStripButtonNewMonitor_Click);
            // 
            // toolStripButtonStartStop
            // 
            this.toolStripButtonStartStop.Enabled = false;
            this.toolStripButtonStartStop.Image = global::DorriLio.Properties.Resources.start;
            this.toolStripButtonStartStop.Name = "toolStripButtonStartStop";
            this.toolStripButtonStartStop.Size = new System.Drawing.Size(35, 22);
            this.toolStripButtonStartStop.Text = "Start";
            this.toolStripButtonStartStop.ToolTipText = "Start Monitoring";
            this.toolStripButtonStartStop.Click += new System.EventHandler(this.toolStripButtonStartStop_Click);
            // 
            // toolStripButtonStop
            // 
            this.toolStripButtonStop.Enabled = false;
            this.toolStripButtonStop.Name = "toolStripButtonStop";
            this.toolStripButtonStop.Size = new System.Drawing.Size(35, 22);
            this.toolStripButtonStop.Text = "Stop";
            this.toolStripButtonStop.ToolTipText = "Stop Monitoring";
            this.toolStripButtonStop.Click += new System.EventHandler(this.toolStripButtonStop_Click);
            // 
            // toolStripButtonZoomIn
            // 
            this.toolStripButtonZoomIn.Enabled = false;
            this.toolStripButtonZoomIn.Name = "toolStripButtonZoomIn";
            this.toolStripButtonZoomIn.Size = new System.Drawing.Size(56, 22);
            this.toolStripButtonZoomIn.Text = "Zoom In";
            this.toolStripButtonZoomIn.Click += new System.EventHandler(this.toolStripButtonZoomIn_Click);
            // 
            // toolStripButtonZoomOut
            // 
            this.toolStripButtonZoomOut.Enabled = false;
            this.toolStripButtonZoomOut.Name = "toolStripButtonZoomOut";
            this.toolStripButtonZoomOut.Size = new System.Drawing.Size(66, 22);
            this.toolStripButtonZoomOut.Text = "Zoom Out";
            this.toolStripButtonZoomOut.Click += new System.EventHandler(this.toolStripButtonZoomOut_Click);
            // 
            // toolStripButtonFitToScreen
            // 
            this.toolStripButtonFitToScreen.Enabled = false;
            this.toolStripButtonFitToScreen.Image = global::DorriLio.Properties.Resources.fittoscreen_off;
            this.toolStripButtonFitToScreen.Name = "toolStripButtonFitToScreen";
            this.toolStripButtonFitToScreen.Size = new System.Drawing.Size(76, 22);
            this.toolStripButtonFitToScreen.Text = "Fit to Screen";
            this.toolStripButtonFitToScreen.Click += new System.EventHandler(this.toolStripButtonFitToScreen_Click);
            // 
            // toolStripButtonSaveGraph
            // 
            this.toolStripButtonSaveGraph.Enabled = false;
            this.toolStripButtonSaveGraph.Name = "toolStripButtonSaveGraph";
            this.toolStripButtonSaveGraph.Size = new System.Drawing.Size(72, 22);
            this.toolStripButtonSaveGraph.Text = "Save Image";
            this.toolStripButtonSaveGraph.ToolTipText = "Save graph as image";
            this.toolStripButtonSaveGraph.Click += new System.EventHandler(this.toolStripButtonSaveGraph_Click);
            // 
            // toolStripCOM
            // 
            this.toolStripCOM.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStripCOM.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripFlashDSP,
            this.toolStripFlashCop,
            this.toolStripVerifyCop,
            this.toolStripSmartFlash});
            this.toolStripCOM.Location = new System.Drawing.Point(0, 25);
            this.toolStripCOM.Name = "toolStripCOM";
            this.toolStripCOM.Size = new System.Drawing.Size(369, 25);
            this.toolStripCOM.TabIndex = 2;
            this.toolStripCOM.Text = "Flash";
            // 
            // toolStripFlashDSP
            // 
            this.toolStripFlashDSP.Enabled = false;
            this.toolStripFlashDSP.Name = "toolStripFlashDSP";
            this.toolStripFlashDSP.Size = new System.Drawing.Size(63, 22);
            this.toolStripFlashDSP.Text = "Flash DSP";
            this.toolStripFlashDSP.ToolTipText = "Flash DSP from file";
            this.toolStripFlashDSP.Click += new System.EventHandler(this.fromFileToolStripMenuItem_Click);
            // 
            // toolStripFlashCop
            // 
            this.toolStripFlashCop.Enabled = false;
            this.toolStripFlashCop.Name = "toolStripFlashCop";
            this.toolStripFlashCop.Size = new System.Drawing.Size(63, 22);
            this.toolStripFlashCop.Text = "Flash CoP";
            this.toolStripFlashCop.ToolTipText = "Flash CoProcessor from file";
            this.toolStripFlashCop.Click += new System.EventHandler(this.fromFileToolStripMenuItem1_Click);
            // 
            // toolStripVerifyCop
            // 
            this.toolStripVerifyCop.Enabled = false;
            this.toolStripVerifyCop.Name = "toolStripVerifyCop";
            this.toolStripVerifyCop.Size = new System.Drawing.Size(66, 22);
            this.toolStripVerifyCop.Text = "Verify CoP";
            this.toolStripVerifyCop.ToolTipText = "Verify CoProcessor from file";
            this.toolStripVerifyCop.Click += new System.EventHandler(this.fromFileToolStripMenuItem2_Click);
            // 
            // toolStripSmartFlash
            // 
            this.toolStripSmartFlash.Enabled = false;
            this.toolStripSmartFlash.Name = "toolStripSmartFlash";
            this.toolStripSmartFlash.Size = new System.Drawing.Size(72, 22);
            this.toolStripSmartFlash.Text = "Smart Flash";
            this.toolStripSmartFlash.Click += new System.EventHandler(this.smartFlashToolStripMenuItem_Click);
            // 
            // openFileDialogHex
            // 
            this.openFileDialogHex.DefaultExt = "hex";
            this.openFileDialogHex.Filter = "Intel HEX files (*.hex)|*.hex|All files (*.*)|*.*";
            this.openFileDialogHex.Title = "Select CoProcessor HEX File";
            // 
            // openFileDialogDSPHex
            // 
            this.openFileDialogDSPHex.DefaultExt = "hex";
            this.openFileDialogDSPHex.Filter = "HEX files (*.hex)|*.hex|All files (*.*)|*.*";
            this.openFileDialogDSPHex.Title = "Select DSP HEX File";
            // 
            // openFileDialogInv
            // 
            this.openFileDialogInv.DefaultExt = "inv";
            this.openFileDialogInv.Filter = "Inverter parameter files (*.inv)|*.inv|All files (*.*)|*.*";
            this.openFileDialogInv.Multiselect = true;
            this.openFileDialogInv.Title = "Open Inverter Parameter File";
            // 
            // saveFileDialogInv
            // 
            this.saveFileDialogInv.DefaultExt = "inv";
            this.saveFileDialogInv.Filter = "Inverter parameter files (*.inv)|*.inv|All files (*.*)|*.*";
            this.saveFileDialogInv.Title = "Save Inverter Parameter File";
            // 
            // saveFileDialogImage
            // 
            this.saveFileDialogImage.DefaultExt = "png";
            this.saveFileDialogImage.Filter = "PNG images (*.png)|*.png";
            this.saveFileDialogImage.Title = "Save Graph as Image";
            // 
            // contextMenuStripFolder
            // 
            this.contextMenuStripFolder.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addGroupToolStripMenuItem});
            this.contextMenuStripFolder.Name = "contextMenuStripFolder";
            this.contextMenuStripFolder.Size = new System.Drawing.Size(120, 26);
            // 
            // addGroupToolStripMenuItem
            // 
            this.addGroupToolStripMenuItem.Name = "addGroupToolStripMenuItem";
            this.addGroupToolStripMenuItem.Size = new System.Drawing.Size(119, 22);
            this.addGroupToolStripMenuItem.Text = "&New";
            this.addGroupToolStripMenuItem.Click += new System.EventHandler(this.toolStripButtonNewInverter_Click);
            // 
            // contextMenuStripGroup
            // 
            this.contextMenuStripGroup.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.renameToolStripMenuItem,
            this.deleteToolStripMenuItem});
            this.contextMenuStripGroup.Name = "contextMenuStripGroup";
            this.contextMenuStripGroup.Size = new System.Drawing.Size(125, 48);
            // 
            // renameToolStripMenuItem
            // 
            this.renameToolStripMenuItem.Name = "renameToolStripMenuItem";
            this.renameToolStripMenuItem.Size = new System.Drawing.Size(124, 22);
            this.renameToolStripMenuItem.Text = "&Rename";
            this.renameToolStripMenuItem.Click += new System.EventHandler(this.renameToolStripMenuItem_Click);
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            this.deleteToolStripMenuItem.Size = new System.Drawing.Size(124, 22);
            this.deleteToolStripMenuItem.Text = "&Delete";
            this.deleteToolStripMenuItem.Click += new System.EventHandler(this.closeToolStripMenuItem_Click);
            // 
            // contextMenuStripMonitor
            // 
            this.contextMenuStripMonitor.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemMonitorFw,
            this.toolStripMenuItemMonitorDelete});
            this.contextMenuStripMonitor.Name = "contextMenuStripMonitor";
            this.contextMenuStripMonitor.Size = new System.Drawing.Size(150, 48);
            this.contextMenuStripMonitor.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStripMonitor_Opening);
            // 
            // toolStripMenuItemMonitorFw
            // 
            this.toolStripMenuItemMonitorFw.Name = "toolStripMenuItemMonitorFw";
            this.toolStripMenuItemMonitorFw.Size = new System.Drawing.Size(149, 22);
            this.toolStripMenuItemMonitorFw.Text = "Fw version";
            // 
            // toolStripMenuItemMonitorDelete
            // 
            this.toolStripMenuItemMonitorDelete.Name = "toolStripMenuItemMonitorDelete";
            this.toolStripMenuItemMonitorDelete.Size = new System.Drawing.Size(149, 22);
            this.toolStripMenuItemMonitorDelete.Text = "&Delete";
            this.toolStripMenuItemMonitorDelete.Click += new System.EventHandler(this.closeToolStripMenuItem_Click);
            // 
            // timerPlot
            // 
            this.timerPlot.Enabled = true;
            this.timerPlot.Interval = 100;
            this.timerPlot.Tick += new System.EventHandler(this.timerPlot_Tick);
            // 
            // timerAutorefresh
            // 
            this.timerAutorefresh.Enabled = true;
            this.timerAutorefresh.Interval = 1000;
            this.timerAutorefresh.Tick += new System.EventHandler(this.timerAutorefresh_Tick);
            // 
            // backgroundWorkerAutoRefreshStatus
            // 
            this.backgroundWorkerAutoRefreshStatus.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundParameterReader_DoWork);
            this.backgroundWorkerAutoRefreshStatus.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundRefresh_RunWorkerCompleted);
            // 
            // serverThread
            // 
            this.serverThread.WorkerReportsProgress = true;
            this.serverThread.DoWork += new System.ComponentModel.DoWorkEventHandler(this.serverThread_DoWork);
            this.serverThread.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.serverThread_ProgressChanged);
            // 
            // printDocument
            // 
            this.printDocument.BeginPrint += new System.Drawing.Printing.PrintEventHandler(this.OnBeginPrint);
            this.printDocument.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.OnPrintPage);
            // 
            // printPreviewDialog
            // 
            this.printPreviewDialog.AutoScrollMargin = new System.Drawing.Size(0, 0);
            this.printPreviewDialog.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.printPreviewDialog.ClientSize = new System.Drawing.Size(800, 600);
            this.printPreviewDialog.Document = this.printDocument;
            this.printPreviewDialog.Enabled = true;
            this.printPreviewDialog.Name = "printPreviewDialog";
            this.printPreviewDialog.Visible = false;
            // 
            // printDialog
            // 
            this.printDialog.Document = this.printDocument;
            this.printDialog.UseEXDialog = true;
            // 
            // pageSetupDialog
            // 
            this.pageSetupDialog.Document = this.printDocument;
            // 
            // DorriLio
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1000, 700);
            this.Controls.Add(this.toolStripContainer1);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "DorriLio";
            this.Text = "DorriLio";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.Load += new System.EventHandler(this.Form1_Load);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.Form1_DragDrop);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.Form1_DragEnter);
            this.COMcontextMenuStrip.ResumeLayout(false);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.contextMenuStripPanels.ResumeLayout(false);
            this.NFOcontextMenuStrip.ResumeLayout(false);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.toolStripContainer1.BottomToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.BottomToolStripPanel.PerformLayout();
            this.toolStripContainer1.ContentPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.PerformLayout();
            this.toolStripContainer1.ResumeLayout(false);
            this.toolStripContainer1.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.tabControl.ResumeLayout(false);
            this.tabPageCOMStatus.ResumeLayout(false);
            this.tabPageCOMStatus.PerformLayout();
            this.tabPageParameter.ResumeLayout(false);
            this.tabPageParameter.PerformLayout();
            this.grpBoxEditParameterValue.ResumeLayout(false);
            this.grpBoxEditParameterValue.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.tabPageParameterGroup.ResumeLayout(false);
            this.tabPageParameterGroup.PerformLayout();
            this.tabPageInverterInfo.ResumeLayout(false);
            this.groupBox7.ResumeLayout(false);
            this.groupBox7.PerformLayout();
            this.groupBoxSendCommands.ResumeLayout(false);
            this.groupBoxSendCommands.PerformLayout();
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownInverterId)).EndInit();
            this.tabPageMonitorSettings.ResumeLayout(false);
            this.toolStripParameters.ResumeLayout(false);
            this.toolStripParameters.PerformLayout();
            this.toolStripGraph.ResumeLayout(false);
            this.toolStripGraph.PerformLayout();
            this.toolStripCOM.ResumeLayout(false);
            this.toolStripCOM.PerformLayout();
            this.contextMenuStripFolder.ResumeLayout(false);
            this.contextMenuStripGroup.ResumeLayout(false);
            this.contextMenuStripMonitor.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
