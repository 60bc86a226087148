namespace DorriLio
{
    partial class Options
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Options));
            this.panel1 = new System.Windows.Forms.Panel();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabPageDSPFlash = new System.Windows.Forms.TabPage();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.comboBoxDspFlashBaudRate = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.tabPageCopFlash = new System.Windows.Forms.TabPage();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.comboBoxCopType = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.checkBoxCopSendExtra = new System.Windows.Forms.CheckBox();
            this.checkBoxCopVerify = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.comboBoxCopFlashBaudRate = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.tabPageMonitorOptions = new System.Windows.Forms.TabPage();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.label4 = new System.Windows.Forms.Label();
            this.numericUpDownMonitorRefreshRate = new System.Windows.Forms.NumericUpDown();
            this.tabPageIdentify = new System.Windows.Forms.TabPage();
            this.groupBox9 = new System.Windows.Forms.GroupBox();
            this.label11 = new System.Windows.Forms.Label();
            this.numericUpDownRetries = new System.Windows.Forms.NumericUpDown();
            this.checkBoxContinueOnError = new System.Windows.Forms.CheckBox();
            this.label10 = new System.Windows.Forms.Label();
            this.numericUpDownTimeOut = new System.Windows.Forms.NumericUpDown();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.numericUpDownScanTo = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownScanFrom = new System.Windows.Forms.NumericUpDown();
            this.radioButtonScanRange = new System.Windows.Forms.RadioButton();
            this.radioButtonP2P = new System.Windows.Forms.RadioButton();
            this.tabPageLog = new System.Windows.Forms.TabPage();
            this.groupBox7 = new System.Windows.Forms.GroupBox();
            this.checkBoxShowKeyboardTips = new System.Windows.Forms.CheckBox();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.checkBoxClearLog = new System.Windows.Forms.CheckBox();
            this.tabPageDefaultCOM = new System.Windows.Forms.TabPage();
            this.labelInverterId = new System.Windows.Forms.Label();
            this.numericUpDownInverterId = new System.Windows.Forms.NumericUpDown();
            this.comPanel = new TaldeLix.COMPanel();
            this.tabPageSimulation = new System.Windows.Forms.TabPage();
            this.groupBoxSimulationGUI = new System.Windows.Forms.GroupBox();
            this.checkBoxSimulationOldGUI = new System.Windows.Forms.CheckBox();
            this.tabPageAdvanced = new System.Windows.Forms.TabPage();
            this.checkBoxShowExtraErrorInfo = new System.Windows.Forms.CheckBox();
            this.checkBoxAdvancedShowHidden = new System.Windows.Forms.CheckBox();
            this.checkBoxAdvancedMonitor = new System.Windows.Forms.CheckBox();
            this.textBoxRestartWarning = new System.Windows.Forms.TextBox();
            this.labelRestartWarning = new System.Windows.Forms.Label();
            this.checkBoxAdvancedFactory = new System.Windows.Forms.CheckBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.treeView = new System.Windows.Forms.TreeView();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.buttonOK = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.tabPageDSPFlash.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.tabPageCopFlash.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.tabPageMonitorOptions.SuspendLayout();
            this.groupBox4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownMonitorRefreshRate)).BeginInit();
            this.tabPageIdentify.SuspendLayout();
            this.groupBox9.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownRetries)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownTimeOut)).BeginInit();
            this.groupBox5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownScanTo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownScanFrom)).BeginInit();
            this.tabPageLog.SuspendLayout();
            this.groupBox7.SuspendLayout();
            this.groupBox6.SuspendLayout();
            this.tabPageDefaultCOM.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownInverterId)).BeginInit();
            this.tabPageSimulation.SuspendLayout();
            this.groupBoxSimulationGUI.SuspendLayout();
            this.tabPageAdvanced.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.tabControl);
            this.panel1.Location = new System.Drawing.Point(190, 12);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(300, 366);
            this.panel1.TabIndex = 0;
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tabPageDSPFlash);
            this.tabControl.Controls.Add(this.tabPageCopFlash);
            this.tabControl.Controls.Add(this.tabPageMonitorOptions);
            this.tabControl.Controls.Add(this.tabPageIdentify);
            this.tabControl.Controls.Add(this.tabPageLog);
            this.tabControl.Controls.Add(this.tabPageDefaultCOM);
            this.tabControl.Controls.Add(this.tabPageSimulation);
            this.tabControl.Controls.Add(this.tabPageAdvanced);
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.Location = new System.Drawing.Point(0, 0);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(300, 366);
            this.tabControl.TabIndex = 0;
            // 
            // tabPageDSPFlash
            // 
            this.tabPageDSPFlash.Controls.Add(this.groupBox1);
            this.tabPageDSPFlash.Location = new System.Drawing.Point(4, 22);
            this.tabPageDSPFlash.Name = "tabPageDSPFlash";
            this.tabPageDSPFlash.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageDSPFlash.Size = new System.Drawing.Size(292, 340);
            this.tabPageDSPFlash.TabIndex = 0;
            this.tabPageDSPFlash.Text = "DSP Flash Settings";
            this.tabPageDSPFlash.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.comboBoxDspFlashBaudRate);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location = new System.Drawing.Point(6, 6);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(280, 132);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "COM Settings";
            // 
            // comboBoxDspFlashBaudRate
            // 
            this.comboBoxDspFlashBaudRate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDspFlashBaudRate.Enabled = false;
            this.comboBoxDspFlashBaudRate.FormattingEnabled = true;
            this.comboBoxDspFlashBaudRate.Items.AddRange(new object[] {
            "57600",
            "38400",
            "28800",
            "19200",
            "14400",
            "9600",
            "2400",
            "1200"});
            this.comboBoxDspFlashBaudRate.Location = new System.Drawing.Point(105, 25);
            this.comboBoxDspFlashBaudRate.Name = "comboBoxDspFlashBaudRate";
            this.comboBoxDspFlashBaudRate.Size = new System.Drawing.Size(121, 21);
            this.comboBoxDspFlashBaudRate.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(8, 28);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(79, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Baud rate (bps)";
            // 
            // tabPageCopFlash
            // 
            this.tabPageCopFlash.Controls.Add(this.groupBox3);
            this.tabPageCopFlash.Controls.Add(this.groupBox2);
            this.tabPageCopFlash.Location = new System.Drawing.Point(4, 22);
            this.tabPageCopFlash.Name = "tabPageCopFlash";
            this.tabPageCopFlash.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageCopFlash.Size = new System.Drawing.Size(292, 340);
            this.tabPageCopFlash.TabIndex = 1;
            this.tabPageCopFlash.Text = "CoProcessor Flash Settings";
            this.tabPageCopFlash.UseVisualStyleBackColor = true;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.comboBoxCopType);
            this.groupBox3.Controls.Add(this.label7);
            this.groupBox3.Controls.Add(this.checkBoxCopSendExtra);
            this.groupBox3.Controls.Add(this.checkBoxCopVerify);
            this.groupBox3.Location = new System.Drawing.Point(6, 144);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(280, 190);
            this.groupBox3.TabIndex = 2;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Options";
            // 
            // comboBoxCopType
            // 
            this.comboBoxCopType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxCopType.FormattingEnabled = true;
            this.comboBoxCopType.Items.AddRange(new object[] {
            "Atmel AT89C51RE2",
            "NXP P89C669",
            "SiLog C8051F581"});
            this.comboBoxCopType.Location = new System.Drawing.Point(105, 106);
            this.comboBoxCopType.Name = "comboBoxCopType";
            this.comboBoxCopType.Size = new System.Drawing.Size(121, 21);
            this.comboBoxCopType.TabIndex = 2;
            this.comboBoxCopType.SelectedIndexChanged += new System.EventHandler(this.comboBoxCopType_SelectedIndexChanged);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(8, 109);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(80, 13);
            this.label7.TabIndex = 2;
            this.label7.Text = "Processor type:";
            // 
            // checkBoxCopSendExtra
            // 
            this.checkBoxCopSendExtra.AutoSize = true;
            this.checkBoxCopSendExtra.Location = new System.Drawing.Point(11, 57);
            this.checkBoxCopSendExtra.Name = "checkBoxCopSendExtra";
            this.checkBoxCopSendExtra.Size = new System.Drawing.Size(179, 17);
            this.checkBoxCopSendExtra.TabIndex = 1;
            this.checkBoxCopSendExtra.Text = "Send extra mem high commands";
            this.checkBoxCopSendExtra.UseVisualStyleBackColor = true;
            // 
            // checkBoxCopVerify
            // 
            this.checkBoxCopVerify.AutoSize = true;
            this.checkBoxCopVerify.Location = new System.Drawing.Point(11, 33);
            this.checkBoxCopVerify.Name = "checkBoxCopVerify";
            this.checkBoxCopVerify.Size = new System.Drawing.Size(128, 17);
            this.checkBoxCopVerify.TabIndex = 0;
            this.checkBoxCopVerify.Text = "Verify flashed memory";
            this.checkBoxCopVerify.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.comboBoxCopFlashBaudRate);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Location = new System.Drawing.Point(6, 6);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(280, 132);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "COM Settings";
            // 
            // comboBoxCopFlashBaudRate
            // 
            this.comboBoxCopFlashBaudRate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxCopFlashBaudRate.Enabled = false;
            this.comboBoxCopFlashBaudRate.FormattingEnabled = true;
            this.comboBoxCopFlashBaudRate.Items.AddRange(new object[] {
            "57600",
            "38400",
            "28800",
            "19200",
            "14400",
            "9600",
            "2400",
            "1200"});
            this.comboBoxCopFlashBaudRate.Location = new System.Drawing.Point(105, 25);
            this.comboBoxCopFlashBaudRate.Name = "comboBoxCopFlashBaudRate";
            this.comboBoxCopFlashBaudRate.Size = new System.Drawing.Size(121, 21);
            this.comboBoxCopFlashBaudRate.TabIndex = 1;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(8, 28);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(79, 13);
            this.label3.TabIndex = 0;
            this.label3.Text = "Baud rate (bps)";
            // 
            // tabPageMonitorOptions
            // 
            this.tabPageMonitorOptions.Controls.Add(this.groupBox4);
            this.tabPageMonitorOptions.Location = new System.Drawing.Point(4, 22);
            this.tabPageMonitorOptions.Name = "tabPageMonitorOptions";
            this.tabPageMonitorOptions.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageMonitorOptions.Size = new System.Drawing.Size(292, 340);
            this.tabPageMonitorOptions.TabIndex = 2;
            this.tabPageMonitorOptions.Text = "Monitor Setings";
            this.tabPageMonitorOptions.UseVisualStyleBackColor = true;
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.label4);
            this.groupBox4.Controls.Add(this.numericUpDownMonitorRefreshRate);
            this.groupBox4.Location = new System.Drawing.Point(6, 6);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(280, 161);
            this.groupBox4.TabIndex = 0;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Update interval";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(137, 31);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(20, 13);
            this.label4.TabIndex = 1;
            this.label4.Text = "ms";
            // 
            // numericUpDownMonitorRefreshRate
            // 
            this.numericUpDownMonitorRefreshRate.Location = new System.Drawing.Point(11, 29);
            this.numericUpDownMonitorRefreshRate.Maximum = new decimal(new int[] {
            5000,
            0,
            0,
            0});
            this.numericUpDownMonitorRefreshRate.Minimum = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.numericUpDownMonitorRefreshRate.Name = "numericUpDownMonitorRefreshRate";
            this.numericUpDownMonitorRefreshRate.Size = new System.Drawing.Size(120, 20);
            this.numericUpDownMonitorRefreshRate.TabIndex = 0;
            this.numericUpDownMonitorRefreshRate.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.numericUpDownMonitorRefreshRate.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.numericUpDownMonitorRefreshRate.ValueChanged += new System.EventHandler(this.numericUpDownMonitorRefreshRate_ValueChanged);
            // 
            // tabPageIdentify
            // 
            this.tabPageIdentify.Controls.Add(this.groupBox9);
            this.tabPageIdentify.Controls.Add(this.groupBox5);
            this.tabPageIdentify.Location = new System.Drawing.Point(4, 22);
            this.tabPageIdentify.Name = "tabPageIdentify";
            this.tabPageIdentify.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageIdentify.Size = new System.Drawing.Size(292, 340);
            this.tabPageIdentify.TabIndex = 3;
            this.tabPageIdentify.Text = "Identify Inverter";
            this.tabPageIdentify.UseVisualStyleBackColor = true;
            // 
            // groupBox9
            // 
            this.groupBox9.Controls.Add(this.label11);
            this.groupBox9.Controls.Add(this.numericUpDownRetries);
            this.groupBox9.Controls.Add(this.checkBoxContinueOnError);
            this.groupBox9.Controls.Add(this.label10);
            this.groupBox9.Controls.Add(this.numericUpDownTimeOut);
            this.groupBox9.Location = new System.Drawing.Point(6, 115);
            this.groupBox9.Name = "groupBox9";
            this.groupBox9.Size = new System.Drawing.Size(283, 97);
            this.groupBox9.TabIndex = 4;
            this.groupBox9.TabStop = false;
            this.groupBox9.Text = "Error handling";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(11, 42);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(40, 13);
            this.label11.TabIndex = 9;
            this.label11.Text = "Retries";
            // 
            // numericUpDownRetries
            // 
            this.numericUpDownRetries.Location = new System.Drawing.Point(110, 40);
            this.numericUpDownRetries.Maximum = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.numericUpDownRetries.Name = "numericUpDownRetries";
            this.numericUpDownRetries.Size = new System.Drawing.Size(120, 20);
            this.numericUpDownRetries.TabIndex = 8;
            this.numericUpDownRetries.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // checkBoxContinueOnError
            // 
            this.checkBoxContinueOnError.AutoSize = true;
            this.checkBoxContinueOnError.Location = new System.Drawing.Point(110, 66);
            this.checkBoxContinueOnError.Name = "checkBoxContinueOnError";
            this.checkBoxContinueOnError.Size = new System.Drawing.Size(107, 17);
            this.checkBoxContinueOnError.TabIndex = 7;
            this.checkBoxContinueOnError.Text = "Continue on error";
            this.checkBoxContinueOnError.UseVisualStyleBackColor = true;
            this.checkBoxContinueOnError.CheckedChanged += new System.EventHandler(this.checkBoxContinueOnError_CheckedChanged);
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(11, 16);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(59, 13);
            this.label10.TabIndex = 5;
            this.label10.Text = "Timeout (s)";
            // 
            // numericUpDownTimeOut
            // 
            this.numericUpDownTimeOut.Location = new System.Drawing.Point(110, 14);
            this.numericUpDownTimeOut.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownTimeOut.Name = "numericUpDownTimeOut";
            this.numericUpDownTimeOut.Size = new System.Drawing.Size(120, 20);
            this.numericUpDownTimeOut.TabIndex = 6;
            this.numericUpDownTimeOut.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.label6);
            this.groupBox5.Controls.Add(this.label5);
            this.groupBox5.Controls.Add(this.numericUpDownScanTo);
            this.groupBox5.Controls.Add(this.numericUpDownScanFrom);
            this.groupBox5.Controls.Add(this.radioButtonScanRange);
            this.groupBox5.Controls.Add(this.radioButtonP2P);
            this.groupBox5.Location = new System.Drawing.Point(6, 6);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(280, 103);
            this.groupBox5.TabIndex = 2;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "Discover options";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(144, 72);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(19, 13);
            this.label6.TabIndex = 5;
            this.label6.Text = "to:";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(29, 72);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(62, 13);
            this.label5.TabIndex = 4;
            this.label5.Text = "From InvID:";
            // 
            // numericUpDownScanTo
            // 
            this.numericUpDownScanTo.Location = new System.Drawing.Point(169, 70);
            this.numericUpDownScanTo.Maximum = new decimal(new int[] {
            94,
            0,
            0,
            0});
            this.numericUpDownScanTo.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownScanTo.Name = "numericUpDownScanTo";
            this.numericUpDownScanTo.Size = new System.Drawing.Size(42, 20);
            this.numericUpDownScanTo.TabIndex = 3;
            this.numericUpDownScanTo.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.numericUpDownScanTo.ValueChanged += new System.EventHandler(this.numericUpDownScanTo_ValueChanged);
            // 
            // numericUpDownScanFrom
            // 
            this.numericUpDownScanFrom.Location = new System.Drawing.Point(96, 70);
            this.numericUpDownScanFrom.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.numericUpDownScanFrom.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownScanFrom.Name = "numericUpDownScanFrom";
            this.numericUpDownScanFrom.Size = new System.Drawing.Size(42, 20);
            this.numericUpDownScanFrom.TabIndex = 2;
            this.numericUpDownScanFrom.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownScanFrom.ValueChanged += new System.EventHandler(this.numericUpDownScanFrom_ValueChanged);
            // 
            // radioButtonScanRange
            // 
            this.radioButtonScanRange.AutoSize = true;
            this.radioButtonScanRange.Location = new System.Drawing.Point(11, 52);
            this.radioButtonScanRange.Name = "radioButtonScanRange";
            this.radioButtonScanRange.Size = new System.Drawing.Size(80, 17);
            this.radioButtonScanRange.TabIndex = 1;
            this.radioButtonScanRange.TabStop = true;
            this.radioButtonScanRange.Text = "Scan range";
            this.radioButtonScanRange.UseVisualStyleBackColor = true;
            this.radioButtonScanRange.CheckedChanged += new System.EventHandler(this.radioButtonIdentifyMode_CheckedChanged);
            // 
            // radioButtonP2P
            // 
            this.radioButtonP2P.AutoSize = true;
            this.radioButtonP2P.Location = new System.Drawing.Point(11, 29);
            this.radioButtonP2P.Name = "radioButtonP2P";
            this.radioButtonP2P.Size = new System.Drawing.Size(120, 17);
            this.radioButtonP2P.TabIndex = 0;
            this.radioButtonP2P.TabStop = true;
            this.radioButtonP2P.Text = "Use \"Point to Point\"";
            this.radioButtonP2P.UseVisualStyleBackColor = true;
            this.radioButtonP2P.CheckedChanged += new System.EventHandler(this.radioButtonIdentifyMode_CheckedChanged);
            // 
            // tabPageLog
            // 
            this.tabPageLog.Controls.Add(this.groupBox7);
            this.tabPageLog.Controls.Add(this.groupBox6);
            this.tabPageLog.Location = new System.Drawing.Point(4, 22);
            this.tabPageLog.Name = "tabPageLog";
            this.tabPageLog.Size = new System.Drawing.Size(292, 340);
            this.tabPageLog.TabIndex = 4;
            this.tabPageLog.Text = "Log & Help Settings";
            this.tabPageLog.UseVisualStyleBackColor = true;
            // 
            // groupBox7
            // 
            this.groupBox7.Controls.Add(this.checkBoxShowKeyboardTips);
            this.groupBox7.Location = new System.Drawing.Point(9, 152);
            this.groupBox7.Name = "groupBox7";
            this.groupBox7.Size = new System.Drawing.Size(271, 126);
            this.groupBox7.TabIndex = 1;
            this.groupBox7.TabStop = false;
            this.groupBox7.Text = "Help settings";
            // 
            // checkBoxShowKeyboardTips
            // 
            this.checkBoxShowKeyboardTips.AutoSize = true;
            this.checkBoxShowKeyboardTips.Location = new System.Drawing.Point(8, 28);
            this.checkBoxShowKeyboardTips.Name = "checkBoxShowKeyboardTips";
            this.checkBoxShowKeyboardTips.Size = new System.Drawing.Size(173, 17);
            this.checkBoxShowKeyboardTips.TabIndex = 0;
            this.checkBoxShowKeyboardTips.Text = "Show Keyboard simulation Tips";
            this.checkBoxShowKeyboardTips.UseVisualStyleBackColor = true;
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.checkBoxClearLog);
            this.groupBox6.Location = new System.Drawing.Point(9, 20);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Size = new System.Drawing.Size(271, 126);
            this.groupBox6.TabIndex = 0;
            this.groupBox6.TabStop = false;
            this.groupBox6.Text = "Log settings";
            // 
            // checkBoxClearLog
            // 
            this.checkBoxClearLog.AutoSize = true;
            this.checkBoxClearLog.Location = new System.Drawing.Point(8, 28);
            this.checkBoxClearLog.Name = "checkBoxClearLog";
            this.checkBoxClearLog.Size = new System.Drawing.Size(102, 17);
            this.checkBoxClearLog.TabIndex = 0;
            this.checkBoxClearLog.Text = "Clear log at start";
            this.checkBoxClearLog.UseVisualStyleBackColor = true;
            this.checkBoxClearLog.CheckedChanged += new System.EventHandler(this.checkBoxClearLog_CheckedChanged);
            // 
            // tabPageDefaultCOM
            // 
            this.tabPageDefaultCOM.Controls.Add(this.labelInverterId);
            this.tabPageDefaultCOM.Controls.Add(this.numericUpDownInverterId);
            this.tabPageDefaultCOM.Controls.Add(this.comPanel);
            this.tabPageDefaultCOM.Location = new System.Drawing.Point(4, 22);
            this.tabPageDefaultCOM.Name = "tabPageDefaultCOM";
            this.tabPageDefaultCOM.Size = new System.Drawing.Size(292, 340);
            this.tabPageDefaultCOM.TabIndex = 5;
            this.tabPageDefaultCOM.Text = "Default COM Settings";
            this.tabPageDefaultCOM.UseVisualStyleBackColor = true;
            // 
            // labelInverterId
            // 
            this.labelInverterId.AutoSize = true;
            this.labelInverterId.Location = new System.Drawing.Point(14, 186);
            this.labelInverterId.Name = "labelInverterId";
            this.labelInverterId.Size = new System.Drawing.Size(60, 13);
            this.labelInverterId.TabIndex = 12;
            this.labelInverterId.Text = "Inverter ID:";
            // 
            // numericUpDownInverterId
            // 
            this.numericUpDownInverterId.Location = new System.Drawing.Point(98, 184);
            this.numericUpDownInverterId.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownInverterId.Name = "numericUpDownInverterId";
            this.numericUpDownInverterId.Size = new System.Drawing.Size(58, 20);
            this.numericUpDownInverterId.TabIndex = 11;
            this.numericUpDownInverterId.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // comPanel
            // 
            this.comPanel.ComBaudRate = 9600;
            this.comPanel.ComDataBits = 7;
            this.comPanel.ComParity = System.IO.Ports.Parity.Even;
            this.comPanel.ComPort = "";
            this.comPanel.ComStopBits = System.IO.Ports.StopBits.One;
            this.comPanel.Location = new System.Drawing.Point(3, 0);
            this.comPanel.Name = "comPanel";
            this.comPanel.Protocol = DorteVik.Protocol.TORLERIO_SERIAL;
            this.comPanel.Size = new System.Drawing.Size(283, 220);
            this.comPanel.TabIndex = 10;
            this.comPanel.Text = "Default serial settings";
            this.comPanel.SettingsChanged += new System.EventHandler(this.comPanel_SettingsChanged);
            // 
            // tabPageSimulation
            // 
            this.tabPageSimulation.Controls.Add(this.groupBoxSimulationGUI);
            this.tabPageSimulation.Location = new System.Drawing.Point(4, 22);
            this.tabPageSimulation.Name = "tabPageSimulation";
            this.tabPageSimulation.Size = new System.Drawing.Size(292, 340);
            this.tabPageSimulation.TabIndex = 6;
            this.tabPageSimulation.Text = "Simulation";
            this.tabPageSimulation.UseVisualStyleBackColor = true;
            // 
            // groupBoxSimulationGUI
            // 
            this.groupBoxSimulationGUI.Controls.Add(this.checkBoxSimulationOldGUI);
            this.groupBoxSimulationGUI.Location = new System.Drawing.Point(3, 3);
            this.groupBoxSimulationGUI.Name = "groupBoxSimulationGUI";
            this.groupBoxSimulationGUI.Size = new System.Drawing.Size(286, 126);
            this.groupBoxSimulationGUI.TabIndex = 0;
            this.groupBoxSimulationGUI.TabStop = false;
            this.groupBoxSimulationGUI.Text = "GUI";
            // 
            // checkBoxSimulationOldGUI
            // 
            this.checkBoxSimulationOldGUI.AutoSize = true;
            this.checkBoxSimulationOldGUI.Location = new System.Drawing.Point(14, 31);
            this.checkBoxSimulationOldGUI.Name = "checkBoxSimulationOldGUI";
            this.checkBoxSimulationOldGUI.Size = new System.Drawing.Size(84, 17);
            this.checkBoxSimulationOldGUI.TabIndex = 0;
            this.checkBoxSimulationOldGUI.Text = "Use old GUI";
            this.checkBoxSimulationOldGUI.UseVisualStyleBackColor = true;
            // 
            // tabPageAdvanced
            // 
            this.tabPageAdvanced.Controls.Add(this.checkBoxShowExtraErrorInfo);
            this.tabPageAdvanced.Controls.Add(this.checkBoxAdvancedShowHidden);
            this.tabPageAdvanced.Controls.Add(this.checkBoxAdvancedMonitor);
            this.tabPageAdvanced.Controls.Add(this.textBoxRestartWarning);
            this.tabPageAdvanced.Controls.Add(this.labelRestartWarning);
            this.tabPageAdvanced.Controls.Add(this.checkBoxAdvancedFactory);
            this.tabPageAdvanced.Location = new System.Drawing.Point(4, 22);
            this.tabPageAdvanced.Name = "tabPageAdvanced";
            this.tabPageAdvanced.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageAdvanced.Size = new System.Drawing.Size(292, 340);
            this.tabPageAdvanced.TabIndex = 7;
            this.tabPageAdvanced.Text = "Advanced";
            this.tabPageAdvanced.UseVisualStyleBackColor = true;
            // 
            // checkBoxShowExtraErrorInfo
            // 
            this.checkBoxShowExtraErrorInfo.AutoSize = true;
            this.checkBoxShowExtraErrorInfo.Location = new System.Drawing.Point(17, 133);
            this.checkBoxShowExtraErrorInfo.Name = "checkBoxFwUpdateOverAdi";
            this.checkBoxShowExtraErrorInfo.Size = new System.Drawing.Size(124, 17);
            this.checkBoxShowExtraErrorInfo.TabIndex = 5;
            this.checkBoxShowExtraErrorInfo.Text = "Show extra Error info";
            this.checkBoxShowExtraErrorInfo.UseVisualStyleBackColor = true;
            // 
            // checkBoxAdvancedShowHidden
            // 
            this.checkBoxAdvancedShowHidden.AutoSize = true;
            this.checkBoxAdvancedShowHidden.Location = new System.Drawing.Point(17, 156);
            this.checkBoxAdvancedShowHidden.Name = "checkBoxAdvancedShowHidden";
            this.checkBoxAdvancedShowHidden.Size = new System.Drawing.Size(143, 17);
            this.checkBoxAdvancedShowHidden.TabIndex = 4;
            this.checkBoxAdvancedShowHidden.Text = "Show hidden parameters";
            this.checkBoxAdvancedShowHidden.UseVisualStyleBackColor = true;
            this.checkBoxAdvancedShowHidden.Visible = false;
            // 
            // checkBoxAdvancedMonitor
            // 
            this.checkBoxAdvancedMonitor.AutoSize = true;
            this.checkBoxAdvancedMonitor.Location = new System.Drawing.Point(17, 110);
            this.checkBoxAdvancedMonitor.Name = "checkBoxAdvancedMonitor";
            this.checkBoxAdvancedMonitor.Size = new System.Drawing.Size(142, 17);
            this.checkBoxAdvancedMonitor.TabIndex = 3;
            this.checkBoxAdvancedMonitor.Text = "Enable monitor functions";
            this.checkBoxAdvancedMonitor.UseVisualStyleBackColor = true;
            // 
            // textBoxRestartWarning
            // 
            this.textBoxRestartWarning.Location = new System.Drawing.Point(17, 27);
            this.textBoxRestartWarning.Multiline = true;
            this.textBoxRestartWarning.Name = "textBoxRestartWarning";
            this.textBoxRestartWarning.ReadOnly = true;
            this.textBoxRestartWarning.Size = new System.Drawing.Size(201, 41);
            this.textBoxRestartWarning.TabIndex = 2;
            this.textBoxRestartWarning.Text = "Changes to these settings require\r\na restart of the program.";
            // 
            // labelRestartWarning
            // 
            this.labelRestartWarning.AutoSize = true;
            this.labelRestartWarning.Location = new System.Drawing.Point(33, 30);
            this.labelRestartWarning.Name = "labelRestartWarning";
            this.labelRestartWarning.Size = new System.Drawing.Size(0, 13);
            this.labelRestartWarning.TabIndex = 1;
            // 
            // checkBoxAdvancedFactory
            // 
            this.checkBoxAdvancedFactory.AutoSize = true;
            this.checkBoxAdvancedFactory.Location = new System.Drawing.Point(17, 87);
            this.checkBoxAdvancedFactory.Name = "checkBoxAdvancedFactory";
            this.checkBoxAdvancedFactory.Size = new System.Drawing.Size(155, 17);
            this.checkBoxAdvancedFactory.TabIndex = 0;
            this.checkBoxAdvancedFactory.Text = "Enable developer functions";
            this.checkBoxAdvancedFactory.UseVisualStyleBackColor = true;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.treeView);
            this.panel2.Location = new System.Drawing.Point(4, 12);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(180, 366);
            this.panel2.TabIndex = 1;
            // 
            // treeView
            // 
            this.treeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeView.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.treeView.HideSelection = false;
            this.treeView.ImageIndex = 0;
            this.treeView.ImageList = this.imageList1;
            this.treeView.ItemHeight = 22;
            this.treeView.Location = new System.Drawing.Point(0, 0);
            this.treeView.Name = "treeView";
            this.treeView.SelectedImageIndex = 0;
            this.treeView.ShowNodeToolTips = true;
            this.treeView.Size = new System.Drawing.Size(180, 366);
            this.treeView.TabIndex = 0;
            this.treeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView_AfterSelect);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "chip.png");
            this.imageList1.Images.SetKeyName(1, "monitor.png");
            this.imageList1.Images.SetKeyName(2, "inverter_identify.png");
            this.imageList1.Images.SetKeyName(3, "COM.png");
            this.imageList1.Images.SetKeyName(4, "icon_keyboard_big.png");
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(211, 384);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(80, 28);
            this.buttonOK.TabIndex = 2;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(8, 28);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(79, 13);
            this.label2.TabIndex = 0;
            this.label2.Text = "Baud rate (bps)";
            // 
            // Options
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(502, 415);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Options";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "TORLERIO Sinus Manager - Options";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Options_FormClosing);
            this.Load += new System.EventHandler(this.Options_Load);
            this.panel1.ResumeLayout(false);
            this.tabControl.ResumeLayout(false);
            this.tabPageDSPFlash.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.tabPageCopFlash.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.tabPageMonitorOptions.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownMonitorRefreshRate)).EndInit();
            this.tabPageIdentify.ResumeLayout(false);
            this.groupBox9.ResumeLayout(false);
            this.groupBox9.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownRetries)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownTimeOut)).EndInit();
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownScanTo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownScanFrom)).EndInit();
            this.tabPageLog.ResumeLayout(false);
            this.groupBox7.ResumeLayout(false);
            this.groupBox7.PerformLayout();
            this.groupBox6.ResumeLayout(false);
            this.groupBox6.PerformLayout();
            this.tabPageDefaultCOM.ResumeLayout(false);
            this.tabPageDefaultCOM.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownInverterId)).EndInit();
            this.tabPageSimulation.ResumeLayout(false);
            this.groupBoxSimulationGUI.ResumeLayout(false);
            this.groupBoxSimulationGUI.PerformLayout();
            this.tabPageAdvanced.ResumeLayout(false);
            this.tabPageAdvanced.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage tabPageDSPFlash;
        private System.Windows.Forms.TabPage tabPageCopFlash;
        private System.Windows.Forms.TreeView treeView;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox comboBoxDspFlashBaudRate;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.ComboBox comboBoxCopFlashBaudRate;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.CheckBox checkBoxCopVerify;
        private System.Windows.Forms.CheckBox checkBoxCopSendExtra;
        private System.Windows.Forms.TabPage tabPageMonitorOptions;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.NumericUpDown numericUpDownMonitorRefreshRate;
        private System.Windows.Forms.TabPage tabPageIdentify;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.RadioButton radioButtonScanRange;
        private System.Windows.Forms.RadioButton radioButtonP2P;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.NumericUpDown numericUpDownScanTo;
        private System.Windows.Forms.NumericUpDown numericUpDownScanFrom;
        private System.Windows.Forms.TabPage tabPageLog;
        private System.Windows.Forms.GroupBox groupBox6;
        private System.Windows.Forms.CheckBox checkBoxClearLog;
        private System.Windows.Forms.ComboBox comboBoxCopType;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.GroupBox groupBox7;
        private System.Windows.Forms.CheckBox checkBoxShowKeyboardTips;
        private System.Windows.Forms.NumericUpDown numericUpDownTimeOut;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.CheckBox checkBoxContinueOnError;
        private System.Windows.Forms.GroupBox groupBox9;
        private TaldeLix.COMPanel comPanel;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.NumericUpDown numericUpDownRetries;
        private System.Windows.Forms.TabPage tabPageDefaultCOM;
        private System.Windows.Forms.NumericUpDown numericUpDownInverterId;
        private System.Windows.Forms.Label labelInverterId;
        private System.Windows.Forms.TabPage tabPageSimulation;
        private System.Windows.Forms.GroupBox groupBoxSimulationGUI;
        private System.Windows.Forms.CheckBox checkBoxSimulationOldGUI;
        private System.Windows.Forms.TabPage tabPageAdvanced;
        private System.Windows.Forms.TextBox textBoxRestartWarning;
        private System.Windows.Forms.Label labelRestartWarning;
        private System.Windows.Forms.CheckBox checkBoxAdvancedFactory;
        private System.Windows.Forms.CheckBox checkBoxAdvancedShowHidden;
        private System.Windows.Forms.CheckBox checkBoxAdvancedMonitor;
        private System.Windows.Forms.CheckBox checkBoxShowExtraErrorInfo;

        private System.Windows.Forms.TreeNode treeNodeDSP = new System.Windows.Forms.TreeNode("DSP Flash Settings");
        private System.Windows.Forms.TreeNode treeNodeCoP = new System.Windows.Forms.TreeNode("CoP Flash Settings");
        private System.Windows.Forms.TreeNode treeNodeMonitor = new System.Windows.Forms.TreeNode("Monitor Settings");
        private System.Windows.Forms.TreeNode treeNodeIdentify = new System.Windows.Forms.TreeNode("Identify Settings");
        private System.Windows.Forms.TreeNode treeNodeLog = new System.Windows.Forms.TreeNode("Log Settings");
        private System.Windows.Forms.TreeNode treeNodeDefaultCOM = new System.Windows.Forms.TreeNode("Default COM Settings");
        private System.Windows.Forms.TreeNode treeNodeSimulation = new System.Windows.Forms.TreeNode("Simulation");
        private System.Windows.Forms.TreeNode treeNodeAdvanced = new System.Windows.Forms.TreeNode("Advanced");
    }
}
