/*
 * Lets the user pick an option category in a tree and edit it on a single tab page at a time.
 * Values are copied from WelreLor.Globals and application Settings into the controls
 * on Load, and back on FormClosing. The constructor builds the tree, adding some nodes only when
 * feature flags in Settings are on, and treeView_AfterSelect swaps the matching page into
 * tabControl by node name. Some handlers write to Globals as soon as a control changes. Others
 * keep the scan-range controls consistent with each other, with the continue-on-error box and with
 * the serial protocol chosen in comPanel.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Windows.Forms;
using WelreLor;


namespace DorriLio
{
    /// <summary>
    /// Many default settings can be changed with this section of the program
    /// </summary>
    public partial class Options : Form
    {

        #region Constructor
        /// <summary>
        /// Builds the category tree after InitializeComponent has created the controls and the tree
        /// node fields.
        /// </summary>
        public Options()
        {
            // Initilize all options and nodes
            InitializeComponent();
            // These Name strings are the keys treeView_AfterSelect switches on; a name with no
            // matching case leaves the tab control empty.
            treeNodeDSP.Name = @"treenodeDSPsetting";
            treeNodeDSP.Text = @"DSP Flash Settings";
            treeNodeDSP.ToolTipText = @"DSP flash related settings";

            treeNodeCoP.Name = @"treenodeCopSettings";
            treeNodeCoP.Text = @"CoP Flash Settings";
            treeNodeCoP.ToolTipText = @"CoProcessor flash related settings";

            treeNodeMonitor.Name = @"treenodeMonitorSettings";
            treeNodeMonitor.Text = @"Monitor Settings";
            treeNodeMonitor.ToolTipText = @"Monitor settings";
            treeNodeMonitor.ImageIndex = 1;
            treeNodeMonitor.SelectedImageIndex = 1;

            treeNodeIdentify.Name = @"treenodeIdentifySettings";
            treeNodeIdentify.Text = @"Identify Inverter";
            treeNodeIdentify.ToolTipText = @"Identify Inverter Settings";
            treeNodeIdentify.ImageIndex = 2;
            treeNodeIdentify.SelectedImageIndex = 2;

            treeNodeLog.Name = @"treenodeLogSettings";
            treeNodeLog.Text = @"Log & Help";
            treeNodeLog.ToolTipText = @"Log & Help Settings";
            treeNodeLog.ImageIndex = 1;
            treeNodeLog.SelectedImageIndex = 1;

            treeNodeDefaultCOM.Name = @"treenodeCOMSettings";
            treeNodeDefaultCOM.Text = @"Default COM Settings";
            treeNodeDefaultCOM.ToolTipText = @"Default COM Settings";
            treeNodeDefaultCOM.ImageIndex = 3;
            treeNodeDefaultCOM.SelectedImageIndex = 3;

            // Simulation and Advanced set no Text here, so they show the text given in their field
            // initializers.
            treeNodeSimulation.Name = @"treeNodeSimulation";
            treeNodeSimulation.ImageIndex = 4;
            treeNodeSimulation.SelectedImageIndex = 4;

            treeNodeAdvanced.Name = @"treeNodeAdvanced";

            // The resulting order is Log, Default COM and Identify, then CoP, Monitor and
            // Simulation when their flags allow, then Advanced. treeNodeDSP is never added.
            treeView.Nodes.AddRange(new TreeNode[] {treeNodeLog, treeNodeDefaultCOM, treeNodeIdentify});
            
            // The flags are read only while the dialog is being constructed, so changes saved from
            // the Advanced page reshape the tree the next time an Options dialog is created.
            if (global::DorriLio.Properties.Settings.Default.EnableFactoryFunctions)
            {
                treeView.Nodes.Add(treeNodeCoP);
            }
            
            if(global::DorriLio.Properties.Settings.Default.EnableMonitor) treeView.Nodes.Add(treeNodeMonitor);
            
            if (global::DorriLio.Properties.Settings.Default.EnableKeyboardSimulator)
                treeView.Nodes.Add(treeNodeSimulation);
            
            treeView.Nodes.Add(treeNodeAdvanced);
            
            comboBoxDspFlashBaudRate.SelectedIndex = 1;
            comboBoxCopFlashBaudRate.SelectedIndex = 0;
            // Setting SelectedIndex raises comboBoxCopType_SelectedIndexChanged, which writes the
            // index back to Globals and sets the enabled state of the two CoP check boxes. An
            // index outside 0..2 throws, because the list has three entries.
            comboBoxCopType.SelectedIndex = WelreLor.Globals.CopTypeIndex;
            // Set default first option section and node
            tabControl.TabPages.Clear();
            tabControl.TabPages.Add(tabPageDSPFlash);
            // Nodes[0] is always treeNodeLog, because it is the first node added.
            treeView.SelectedNode = treeView.Nodes[0];
        }
        #endregion

        /// <summary>
        /// Close raises FormClosing, so OK and the title-bar close both commit the values; there is
        /// no discard path.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Copies every control into Globals or Settings on any close. MonitorRefreshRate and
        /// IdentifyWithP2P are absent here because their handlers store them as soon as the control
        /// changes.
        /// </summary>
        private void Options_FormClosing(object sender, FormClosingEventArgs e)
        {
            WelreLor.Globals.CopSendExtra = checkBoxCopSendExtra.Checked;
            WelreLor.Globals.CopVerifyData = checkBoxCopVerify.Checked;
            WelreLor.Globals.IdentifyStart = (int)numericUpDownScanFrom.Value;
            WelreLor.Globals.IdentifyStop = (int)numericUpDownScanTo.Value;
            WelreLor.Globals.LogClearBeforeStart = checkBoxClearLog.Checked;
            WelreLor.Globals.CopTypeIndex = comboBoxCopType.SelectedIndex;
            WelreLor.Globals.ShowKeyboardTips = checkBoxShowKeyboardTips.Checked;
            WelreLor.Globals.ComBaudRate = comPanel.ComBaudRate;
            WelreLor.Globals.ComDataBits = comPanel.ComDataBits;
            WelreLor.Globals.ComParity = comPanel.ComParity;
            WelreLor.Globals.ComStopBits = comPanel.ComStopBits;
            WelreLor.Globals.Protocol = comPanel.Protocol;
            WelreLor.Globals.ComPort = comPanel.ComPort;
            WelreLor.Globals.InverterID = (int) numericUpDownInverterId.Value;
            WelreLor.Globals.TimeOut = (int)numericUpDownTimeOut.Value;
            WelreLor.Globals.ContinueOnError = checkBoxContinueOnError.Checked;
            WelreLor.Globals.Retries = (int)numericUpDownRetries.Value;
            WelreLor.Globals.OldGui = checkBoxSimulationOldGUI.Checked;
            // These three flags go to Settings rather than Globals; the constructor reads two of
            // them to decide which nodes appear.
            global::DorriLio.Properties.Settings.Default.EnableFactoryFunctions = checkBoxAdvancedFactory.Checked;
            global::DorriLio.Properties.Settings.Default.EnableMonitor = checkBoxAdvancedMonitor.Checked;
            global::DorriLio.Properties.Settings.Default.ShowHiddenParameters = checkBoxAdvancedShowHidden.Checked;

            WelreLor.Globals.ShowExtraErrorInfo = checkBoxShowExtraErrorInfo.Checked;
        }

        private void treeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            tabControl.TabPages.Clear();
            // Clears the previous page first, so tabControl never shows more than one category
            // page.
            switch (treeView.SelectedNode.Name)
            {
                case (@"treenodeDSPsetting"):
                    tabControl.TabPages.Add(tabPageDSPFlash);
                    break;
                case (@"treenodeCopSettings"):
                    tabControl.TabPages.Add(tabPageCopFlash);
                    break;
                case (@"treenodeMonitorSettings"):
                    tabControl.TabPages.Add(tabPageMonitorOptions);
                    break;
                case (@"treenodeIdentifySettings"):
                    tabControl.TabPages.Add(tabPageIdentify);
                    break;
                case (@"treenodeLogSettings"):
                    tabControl.TabPages.Add(tabPageLog);
                    break;
                case (@"treenodeCOMSettings"):
                    tabControl.TabPages.Add(tabPageDefaultCOM);
                    break;
                case (@"treeNodeSimulation"):
                    tabControl.TabPages.Add(tabPageSimulation);
                    break;
                case (@"treeNodeAdvanced"):
                    tabControl.TabPages.Add(tabPageAdvanced);
                    break;
            }
        }

        /// <summary>
        /// Loads stored values into the controls. Many assignments raise change handlers, so the
        /// order of the steps matters.
        /// </summary>
        private void Options_Load(object sender, EventArgs e)
        {
            checkBoxContinueOnError.Checked = WelreLor.Globals.ContinueOnError;
            // A NumericUpDown throws if the assigned value lies outside its Minimum..Maximum.
            // Those ranges are 1..100 for the timeout, 0..20 for retries, 100..5000 for the
            // refresh rate and 1..100 for the inverter ID.
            numericUpDownTimeOut.Value = WelreLor.Globals.TimeOut;
            
            checkBoxCopSendExtra.Checked = WelreLor.Globals.CopSendExtra;
            checkBoxCopVerify.Checked = WelreLor.Globals.CopVerifyData;
            numericUpDownMonitorRefreshRate.Value = WelreLor.Globals.MonitorRefreshRate;
            // To must be set before From. Its handler raises From's Maximum (10 in the designer)
            // to To's value. With a stored range of 20..40, To=40 lifts the limit to 40 and
            // From=20 is then accepted. In the reverse order From=20 would throw.
            numericUpDownScanTo.Value = WelreLor.Globals.IdentifyStop;
            numericUpDownScanFrom.Value = WelreLor.Globals.IdentifyStart;
            // Each assignment runs radioButtonIdentifyMode_CheckedChanged, which stores
            // IdentifyWithP2P and sets the enabled state of both scan fields. The continue-on-error
            // handler run below then sets From's limit to match To.
            radioButtonP2P.Checked = WelreLor.Globals.IdentifyWithP2P;
            radioButtonScanRange.Checked = !WelreLor.Globals.IdentifyWithP2P;
            checkBoxClearLog.Checked = WelreLor.Globals.LogClearBeforeStart;
            checkBoxShowKeyboardTips.Checked = WelreLor.Globals.ShowKeyboardTips;
            comboBoxCopType.SelectedIndex = WelreLor.Globals.CopTypeIndex;
            // Supplies the port names present now before ComPort is assigned.
            comPanel.UpdateSettings(null, SerialPort.GetPortNames(), null);
            comPanel.ComBaudRate = WelreLor.Globals.ComBaudRate;
            comPanel.ComDataBits = WelreLor.Globals.ComDataBits;
            comPanel.ComParity = WelreLor.Globals.ComParity;
            comPanel.ComStopBits = WelreLor.Globals.ComStopBits;
            comPanel.Protocol = WelreLor.Globals.Protocol;
            numericUpDownRetries.Value = WelreLor.Globals.Retries;
            comPanel.ComPort = WelreLor.Globals.ComPort;
            numericUpDownInverterId.Value = WelreLor.Globals.InverterID;
            // Applies the protocol rule for Point to Point to the protocol just loaded. It must
            // run after Protocol and the radio buttons are set.
            comPanel_SettingsChanged(null, new TaldeLix.ProtocolChangedEventArgs());
            checkBoxSimulationOldGUI.Checked = WelreLor.Globals.OldGui;
            // Update available options depending on checkBoxContinueOnError
            checkBoxContinueOnError_CheckedChanged(null, null);
            checkBoxAdvancedFactory.Checked = global::DorriLio.Properties.Settings.Default.EnableFactoryFunctions;
            checkBoxAdvancedMonitor.Checked = global::DorriLio.Properties.Settings.Default.EnableMonitor;
            checkBoxAdvancedShowHidden.Checked = global::DorriLio.Properties.Settings.Default.ShowHiddenParameters;
            checkBoxShowExtraErrorInfo.Checked = WelreLor.Globals.ShowExtraErrorInfo;
        }

        #region Monitor settings
        /// <summary>
        /// Stores the refresh rate as soon as it changes; FormClosing does not copy it.
        /// </summary>
        private void numericUpDownMonitorRefreshRate_ValueChanged(object sender, EventArgs e)
        {
            WelreLor.Globals.MonitorRefreshRate = (int)numericUpDownMonitorRefreshRate.Value;
        }
        #endregion

        #region Identify settings
        /// <summary>
        /// Both radio buttons share this handler. Point to Point disables the range fields, and
        /// Scan range enables From, and To unless continue on error is checked.
        /// </summary>
        private void radioButtonIdentifyMode_CheckedChanged(object sender, EventArgs e)
        {
            WelreLor.Globals.IdentifyWithP2P = radioButtonP2P.Checked;
            if (radioButtonP2P.Checked)
            {
                numericUpDownScanFrom.Enabled = false;
                numericUpDownScanTo.Enabled = false;
            }
            else
            {
                numericUpDownScanFrom.Enabled = true;
                numericUpDownScanTo.Enabled = !checkBoxContinueOnError.Checked;
            }
        }

        /// <summary>
        /// While To is enabled, From's Maximum follows To, so From never exceeds To. Lowering To
        /// from 10 to 6 sets From's limit to 6, and a From above 6 is brought down to it.
        /// </summary>
        private void numericUpDownScanTo_ValueChanged(object sender, EventArgs e)
        {
            if (numericUpDownScanTo.Enabled) numericUpDownScanFrom.Maximum = numericUpDownScanTo.Value;
        }

        /// <summary>
        /// Only while To is disabled does raising From lift To's Minimum, which keeps To at or
        /// above From. For example, From=15 pushes a To of 10 up to 15.
        /// </summary>
        private void numericUpDownScanFrom_ValueChanged(object sender, EventArgs e)
        {
            if (!numericUpDownScanTo.Enabled) numericUpDownScanTo.Minimum = numericUpDownScanFrom.Value;
        }

        private void checkBoxClearLog_CheckedChanged(object sender, EventArgs e)
        {
            WelreLor.Globals.LogClearBeforeStart = checkBoxClearLog.Checked;
        }

        /// <summary>
        /// Stores the chosen processor immediately. The verify and extra-command boxes are disabled
        /// only when the stored index equals 3.
        /// </summary>
        private void comboBoxCopType_SelectedIndexChanged(object sender, EventArgs e)
        {
            WelreLor.Globals.CopTypeIndex = comboBoxCopType.SelectedIndex;
            if (WelreLor.Globals.CopTypeIndex == 3)
            {
                checkBoxCopVerify.Enabled = false;
                checkBoxCopSendExtra.Enabled = false;
            }
            else
            {
                checkBoxCopVerify.Enabled = true;
                checkBoxCopSendExtra.Enabled = true;
            }
        }

        /// <summary>
        /// Reacts only to ProtocolChangedEventArgs. Point to Point stays selectable only for
        /// TORLERIO_SERIAL.
        /// </summary>
        private void comPanel_SettingsChanged(object sender, EventArgs e)
        {
            if (e is TaldeLix.ProtocolChangedEventArgs)
            {
                radioButtonP2P.Enabled = (comPanel.Protocol == DorteVik.Protocol.TORLERIO_SERIAL);
                if (radioButtonP2P.Checked && comPanel.Protocol != DorteVik.Protocol.TORLERIO_SERIAL)
                {
                    // Switching to Scan range runs radioButtonIdentifyMode_CheckedChanged, which stores
                    // IdentifyWithP2P as false and enables the range fields.
                    radioButtonP2P.Checked = false;
                    radioButtonScanRange.Checked = true;
                }
            }
        }

        /// <summary>
        /// Continue on error disables To, leaving From as the only bound the user can edit. This
        /// state is stored only at close.
        /// </summary>
        private void checkBoxContinueOnError_CheckedChanged(object sender, EventArgs e)
        {
            numericUpDownScanTo.Enabled = !checkBoxContinueOnError.Checked;
            // 0x5e is 94, the same as To's designer Maximum. With the box checked, From may range
            // up to 94. When the box is cleared, From's limit returns to To's value, for example
            // 10, and a larger From is clamped to 10.
            numericUpDownScanFrom.Maximum = numericUpDownScanTo.Enabled ? numericUpDownScanTo.Value : 0x5e;
        }
        #endregion
    }

}
