/*
 * Main window logic for a drive service tool: it keeps the port tree in step with the system's
 * serial ports and flagged network links, mirrors port status and logs into the UI, polls the
 * selected drive's status and redraws active monitors on timers. It also starts background flash
 * or verify jobs for the drive's DSP and coprocessor from hex files, and copies the Globals values
 * into the saved settings when the window closes. The tree nodes are the shared state: each
 * TORLERIOTreeNode wraps a Node object, and the type of that Node decides which menu action or
 * rename is allowed. Flash jobs each get a new BackgroundWorker, so several can run at once, and
 * their completion handlers are wired before the job starts.
 */
namespace DorriLio {
    #region

    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.IO.Ports;
    using System.Windows.Forms;

    using TaldeLix;

    using ZenvoRia;

    using DorbeVex;

    using IntelHex;

    using ZalroRio;

    using WelreLor;
    #endregion

    public partial class DorriLio : System.Windows.Forms.Form,IUpdate {

        /// <summary>
        /// Closing order matters: helper forms close first, then open files; if CloseFiles reports
        /// false, the close is cancelled and nothing is stopped or saved.
        /// </summary>
        private void Form1_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e) {
            this.customCommandForm.Close();
            this.customCommandModbusForm.Close();

            if(!this.CloseFiles()) {
                e.Cancel = true;
            } else {
                // A count above zero means background jobs are still running, so the user must
                // confirm; answering No cancels the close before any monitor is stopped.
                if(this.ThreadsRunning() > 0) {
                    if(MessageBox.Show(this, "REALLY exit?\r\nYou have jobs running!", "Confirm exit", MessageBoxButtons.YesNo)
                       == DialogResult.No) {
                        e.Cancel = true;
                        return;
                    }
                }

                // Every monitor is stopped before the settings are written and the thread exits,
                // so none keeps sampling during shutdown.
                foreach(TORLERIOMonitor n in this.Monitors.Nodes) {
                    n.Stop();
                }

                // Each runtime value held in Globals is copied into its settings property here;
                // these values reach disk only through the Save call below.
                Properties.Settings.Default.CopSendExtra = Globals.CopSendExtra;
                Properties.Settings.Default.CopVerifyData = Globals.CopVerifyData;
                Properties.Settings.Default.CopTypeIndex = Globals.CopTypeIndex;
                Properties.Settings.Default.MonitorRefreshRate = Globals.MonitorRefreshRate;
                Properties.Settings.Default.ToolStripParameterOptions = Globals.ToolStripParameterOptions;
                Properties.Settings.Default.ToolStripMonitorOptions = Globals.ToolStripMonitorOptions;
                Properties.Settings.Default.ToolStripFlashOptions = Globals.ToolStripFlashOptions;
                Properties.Settings.Default.IdentifyWithP2P = Globals.IdentifyWithP2P;
                Properties.Settings.Default.IdentifyStart = Globals.IdentifyStart;
                Properties.Settings.Default.IdentifyStop = Globals.IdentifyStop;
                Properties.Settings.Default.LogClearBeforeStart = Globals.LogClearBeforeStart;
                Properties.Settings.Default.OldGUI = Globals.OldGui;
                Properties.Settings.Default.ContunueOnError = Globals.ContinueOnError;
                Properties.Settings.Default.TimeOut = Globals.TimeOut;
                Properties.Settings.Default.Retries = Globals.Retries;
                Properties.Settings.Default.ShowKeyboardTips = Globals.ShowKeyboardTips;
                
                Properties.Settings.Default.IdentifyBaudRate = Globals.ComBaudRate;
                Properties.Settings.Default.IdentifyDataBits = Globals.ComDataBits;
                Properties.Settings.Default.IdentifyParity = Globals.ComParity;
                Properties.Settings.Default.IdentifyStopBits = Globals.ComStopBits;

                Properties.Settings.Default.Protocol = Globals.Protocol;
                Properties.Settings.Default.ComPort = Globals.ComPort;
                Properties.Settings.Default.InverterID = Globals.InverterID;

                Properties.Settings.Default.OptimalCopFile = Globals.OptimalCopFile;
                Properties.Settings.Default.OptimalGuiFile = Globals.OptimalGuiFile;
                Properties.Settings.Default.OptimalDspFile = Globals.OptimalDspFile;
                Properties.Settings.Default.CopFile = Globals.CopFile;
                Properties.Settings.Default.DSPFile = Globals.DSPFile;

                Properties.Settings.Default.SmartRepeat = Globals.SmartRepeat;
                Properties.Settings.Default.SmartJob = Globals.SmartJob;
                Properties.Settings.Default.SmartUseDefault = Globals.SmartUseDefault;

                Properties.Settings.Default.FwUpdateOverAdi = Globals.FwUpdateOverAdi;

                Properties.Settings.Default.ShowExtraErrorInfo = Globals.ShowExtraErrorInfo;

                // When the window is maximized or minimized, Location and Size describe that
                // state, so RestoreBounds is stored instead to keep the normal-window geometry;
                // the maximized flag is saved separately.
                if(this.WindowState == FormWindowState.Normal) {
                    Properties.Settings.Default.WindowLocation = this.Location;
                    Properties.Settings.Default.WindowSize = this.Size;
                } else {
                    Properties.Settings.Default.WindowSize = this.RestoreBounds.Size;
                    Properties.Settings.Default.WindowLocation = this.RestoreBounds.Location;
                }

                Properties.Settings.Default.WindowMaximized = (this.WindowState == FormWindowState.Maximized);

                // Save also persists the dialog folders (fileDSP, fileCoP) that the file pickers
                // changed during the session, because the DSP picker does not save them itself.
                Properties.Settings.Default.Save();
                Application.ExitThread();
            }
        }

        /// <summary>
        /// Runs on a UI timer and only reads values each port object already holds; it does no port
        /// I/O itself.
        /// </summary>
        private void timerCOMText_Tick(object sender, System.EventArgs e) {
            foreach(TORLERIOTreeNode n in ComPorts.Nodes) {
                if(n.Node is TORLERIOComPort) {
                    TORLERIOComPort p = n.Node as TORLERIOComPort;
                    // The text is only assigned when it differs, so nodes whose status did not
                    // change are not rewritten on every tick.
                    if(n.Text != p.StatusText) n.Text = p.StatusText;
                }
            }

            // The log box always shows the complete log of the selected serial port and is
            // replaced on each tick; it is left untouched when the selection is not a port.
            if(this.treeView.SelectedNode is TORLERIOTreeNode) {
                TORLERIOTreeNode n = (TORLERIOTreeNode)this.treeView.SelectedNode;
                if(n.Node is TORLERIOComPort) this.textBoxLog.Text = (n.Node as TORLERIOComPort).LogText;
            }
        }

        /// <summary>
        /// Four conditions must all hold: the checkbox is on, a drive has been selected, that drive
        /// allows auto refresh, and the previous refresh worker has finished; the IsBusy check
        /// matters because RunWorkerAsync throws if the worker is still running.
        /// </summary>
        private void timerAutorefresh_Tick(object sender, System.EventArgs e) {
            if(checkBoxAutorefreshStatus.Checked && lastSelectedInverter != null && lastSelectedInverter.Inverter.AutoRefresh && !this.backgroundWorkerAutoRefreshStatus.IsBusy) {
                // For a drive whose InverterID is 95 under TORLERIO (broadcast), auto refresh is
                // switched off by clearing the checkbox instead of sending a request, so later
                // ticks skip it until the user turns it back on.
                if(lastSelectedInverter.Inverter.InverterID == 95 && lastSelectedInverter.Inverter.Protocol == DorteVik.Protocol.TORLERIO_SERIAL) {
                    checkBoxAutorefreshStatus.Checked = false;
                } else {
                    // The status parameter of the no-acknowledge kind is looked up on the selected
                    // drive and sent to the worker together with that drive's info.
                    var status = this.lastSelectedInverter.GetParameter(ParameterFunction.StatusNoAck);
                    ReadParameterArgs args = new ReadParameterArgs(lastSelectedInverter.Node.Inverterinfo, status);
                    this.backgroundWorkerAutoRefreshStatus.RunWorkerAsync(args);
                    
                }
            }
        }

        /// <summary>
        /// Only monitors whose status is STARTED redraw their graph; stopped or paused ones are
        /// skipped on each tick.
        /// </summary>
        private void timerPlot_Tick(object sender, System.EventArgs e) {
            foreach(TORLERIOMonitor n in this.Monitors.Nodes) {
                if(n.Status == MonitorStatus.STARTED) n.UpdateGraph();
            }
        }

        /// <summary>
        /// Names beginning with '/' are returned unchanged; every other name is cut to six
        /// characters and then stripped of any non-digit character from index 3 on.
        /// </summary>
        private string[] GetRealSerialPortNames() {
            string[] portNames = SerialPort.GetPortNames();
            for(int i = 0; i < portNames.Length; i++) {
                if(portNames[i][0] != '/') {
                    // Example: "COM10ab" is cut to "COM10a", and the loop then drops the 'a',
                    // giving "COM10"; because of the six-character cap at most three digits
                    // survive.
                    if(portNames[i].Length > 6) portNames[i] = portNames[i].Substring(0, 6);
                    for(int y = 3; y < portNames[i].Length; y++) if(!char.IsDigit(portNames[i][y])) {
                            portNames[i] = portNames[i].Remove(y, 1);
                            // Remove shifts the later characters left, so y steps back to test the
                            // character that moved into the same index.
                            y--;
                        }
                }
            }
            return portNames;

        }
        /// <summary>
        /// Returns serial port nodes first and then network link nodes, as one list in tree order.
        /// </summary>
        private List<TORLERIOTreeNode> GetSerialNodes() {
            
            var nodeList = new List<TORLERIOTreeNode>();
            foreach(TORLERIOTreeNode node in ComPorts.Nodes)
                nodeList.Add(node);
            foreach(TORLERIOTreeNode node in treeNodeNetwork.Nodes)
                nodeList.Add(node);
            return nodeList;
        }
        /// <summary>
        /// Cleans serial names exactly as GetRealSerialPortNames does, then appends the names of
        /// the network link nodes so callers get one combined list of selectable targets.
        /// </summary>
        private string[] GetSerialPortNames() {
            string[] portNames = SerialPort.GetPortNames();
            for(int i = 0; i < portNames.Length; i++) {
                if(portNames[i][0] != '/') {
                    if(portNames[i].Length > 6) portNames[i] = portNames[i].Substring(0, 6);
                    for(int y = 3; y < portNames[i].Length; y++) if(!char.IsDigit(portNames[i][y])) {
                            portNames[i] = portNames[i].Remove(y, 1);
                            y--;
                        }
                }
            }

            // The array is sized from the network node count read once here, and the loop bounds
            // include that count, so names is never indexed past its end even if the tree changes in
            // between.
            int treeNodeCount = treeNodeNetwork.Nodes.Count;
            string[] names = new string[portNames.Length + treeNodeCount];
            Array.Copy(portNames, names, portNames.Length);
            for(int i = 0; i < treeNodeNetwork.Nodes.Count && i < treeNodeCount; i++) {
                names[portNames.Length + i] = ((TORLERIOTreeNode)treeNodeNetwork.Nodes[i]).Node.Name;
            }

            return names;
        }
        /// <summary>
        /// Keeps the ComPorts branch in step with the system: ports that are new are added,
        /// vanished ports are removed, and network links flagged Remove are dropped.
        /// </summary>
        private void timerCOM_Tick(object sender, System.EventArgs e) {
            string[] ports = GetRealSerialPortNames();
            List<string> portList = new List<string>();
            for(int i = 0; i < ports.Length; i++) {
                portList.Add(ports[i]);
            }
            // Sorting first makes newly found ports join the tree in name order, for example COM1,
            // COM3, COM4.
            portList.Sort();
            for(int i = 0; i < portList.Count;i++) {
                if(!this.IsInList(portList[i])) {
                    // Each new port node gets the port context menu and the tree's node font, so
                    // it looks and acts like the nodes already there.
                    TORLERIOTreeNode node = new TORLERIOTreeNode(new TORLERIOComPort(portList[i]));
                    node.ContextMenuStrip = this.COMcontextMenuStrip;
                    node.NodeFont = this.NodeFont;
                    ComPorts.Nodes.Add(node);
                }
            }

            for(int i = 0; i < ComPorts.Nodes.Count; i++) {
                TORLERIOTreeNode node = (TORLERIOTreeNode)ComPorts.Nodes[i];
                // Only nodes wrapping a TORLERIOComPort are compared; any other node under
                // ComPorts is left in place.
                if(!(node.Node is TORLERIOComPort)) continue;
                // It stays true only when no current port name matches this node's name.
                bool missing = true;
                foreach(string s in portList) {
                    if(s == node.Node.Name) {
                        missing = false;
                        break;
                    }
                }
                if(missing) ComPorts.Nodes.RemoveAt(i--);
            }
            for (int i = 0; i < treeNodeNetwork.Nodes.Count; i ++)
            {
                TORLERIOTreeNode node = (TORLERIOTreeNode)treeNodeNetwork.Nodes[i];
                // Every node under treeNodeNetwork is cast to NFOConnection, and its Remove
                // flag decides whether the node leaves the tree.
                if (((NFOConnection)node.Node).Remove)
                {
                    treeNodeNetwork.Nodes.RemoveAt(i);
                    // Stepping back after RemoveAt keeps the node that slid into this index from
                    // being skipped.
                    i--;
                }
            }
        }

        /// <summary>
        /// The clicked menu item's ToString(), which gives its text, names a file in the hex/dsp
        /// folder under the program's start folder.
        /// </summary>
        private void flashToolStripMenuItem_Click(object sender, System.EventArgs e) {
            if(this.treeView.SelectedNode is TORLERIOTreeNode) {
                try {

                    // Any exception inside this try, whether from reading the file, finding the
                    // port or starting the worker, ends in the same unreadable-file message.
                    List<HexData> hexDataStreams = HexData.FromFile(
                        Application.StartupPath + "/hex/dsp/" + sender.ToString());
                    // A new worker is made for each job and reports progress; the DSP flash
                    // routine itself runs in the DorbeVex worker method.
                    BackgroundWorker backgroundFlashDSPWorker = new BackgroundWorker {
                        WorkerReportsProgress = true
                    };
                    backgroundFlashDSPWorker.DoWork += DorbeVex.WorkerThreads.workThreadFlashDSP_DoWork;
                    backgroundFlashDSPWorker.RunWorkerCompleted += backgroundFlashDSP_RunWorkerCompleted;

                    // The job gets the port found for the selected node's name together with every
                    // hex stream read from the file.
                    backgroundFlashDSPWorker.RunWorkerAsync(
                        new FlashDSPParameterArgs(
                            FindPort(((TORLERIOTreeNode)this.treeView.SelectedNode).Node.Name),
                            hexDataStreams));
                } catch {
                    MessageBox.Show(
                        this,
                        "Error loading HEX file for DSP\r\nUnreadable file format!",
                        "File input error",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// The last folder used is kept in settings.fileDSP and used as the dialog's start folder
        /// only while that folder still exists.
        /// </summary>
        private void fromFileToolStripMenuItem_Click(object sender, System.EventArgs e) {
            if(Properties.Settings.Default.fileDSP != null) {
                if(Directory.Exists(Properties.Settings.Default.fileDSP))
                    this.openFileDialogDSPHex.InitialDirectory = Properties.Settings.Default.fileDSP;
            }

            if(this.openFileDialogDSPHex.ShowDialog() == DialogResult.OK) {
                if(File.Exists(this.openFileDialogDSPHex.FileName)) {
                    // The folder is updated in memory only; it reaches disk when the form closes
                    // and saves settings.
                    Properties.Settings.Default.fileDSP = Path.GetDirectoryName(this.openFileDialogDSPHex.FileName);
                    this.openFileDialogDSPHex.InitialDirectory = Properties.Settings.Default.fileDSP;
                    try {

                        List<HexData> hexDataStreams = HexData.FromFile(this.openFileDialogDSPHex.FileName);

                        BackgroundWorker backgroundFlashDSPWorker = new BackgroundWorker {
                            WorkerReportsProgress = true
                        };
                        backgroundFlashDSPWorker.DoWork += DorbeVex.WorkerThreads.workThreadFlashDSP_DoWork;
                        backgroundFlashDSPWorker.RunWorkerCompleted
                            += backgroundFlashDSP_RunWorkerCompleted;

                        // Unlike the menu handler above, this does not test that the selection is
                        // a TORLERIOTreeNode; it casts SelectedNode directly.
                        backgroundFlashDSPWorker.RunWorkerAsync(
                            new FlashDSPParameterArgs(
                                FindPort(((TORLERIOTreeNode)this.treeView.SelectedNode).Node.Name),
                                hexDataStreams
                               ));
                    } catch {
                        MessageBox.Show(
                            this,
                            "Error loading HEX file for DSP\r\nUnreadable file format!",
                            "File input error",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                    }
                }
            }
        }

        /// <summary>
        /// Shared starter for coprocessor jobs: Flash chooses whether the image is written and
        /// Verify chooses whether it is checked; verify-only callers pass false and true.
        /// </summary>
        private void StartCopWork(string filename, string ComName, bool Flash, bool Verify)
        {
            try
            {
                // The file is parsed as Intel HEX before any worker is made, so a file that fails
                // to parse never starts a job and shows the format message instead.
                IntelHEX firmware = IntelHEX.FromFile(filename);
                BackgroundWorker backgroundFlashCoPWorker = new BackgroundWorker {
                    WorkerReportsProgress = true
                };
                backgroundFlashCoPWorker.DoWork += DorbeVex.WorkerThreads.workThreadFlashCop_DoWork;
                backgroundFlashCoPWorker.RunWorkerCompleted += backgroundFlashCoP_RunWorkerCompleted;

                // The port is found by the node name given by the caller, and the args carry the
                // parsed image and both flags into the worker.
                FlashCopParameterArgs flashCopParameterArgs = new FlashCopParameterArgs(FindPort(ComName), firmware, Flash, Verify);
                backgroundFlashCoPWorker.RunWorkerAsync(flashCopParameterArgs);
            }
            catch
            {
                MessageBox.Show(
                    this,
                    "Error loading HEX file for CoProcessor\r\nUnreadable file format!\r\nFile should be in Intel HEX format.",
                    "File input error",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Writes the menu-named file from hex/cop, and verifies it afterwards only when
        /// Globals.CopVerifyData is set.
        /// </summary>
        private void flashCOPToolStripMenuItem_Click(object sender, System.EventArgs e) {
            if(this.treeView.SelectedNode is TORLERIOTreeNode) {
                this.StartCopWork(
                    Application.StartupPath + "/hex/cop/" + sender.ToString(),
                    ((TORLERIOTreeNode)this.treeView.SelectedNode).Node.Name,
                    true,
                    Globals.CopVerifyData);
            }
        }

        /// <summary>
        /// Verify only: the same menu-named image is compared against the device with Flash off and
        /// Verify on.
        /// </summary>
        private void verifyCOPToolStripMenuItem_Click(object sender, System.EventArgs e) {
            if(this.treeView.SelectedNode is TORLERIOTreeNode) {
                this.StartCopWork(
                    Application.StartupPath + "/hex/cop/" + sender.ToString(),
                    ((TORLERIOTreeNode)this.treeView.SelectedNode).Node.Name,
                    false,
                    true);
            }
        }

        /// <summary>
        /// Verify from a chosen file: the folder is saved to settings right away, then the job runs
        /// with Flash off and Verify on.
        /// </summary>
        private void fromFileToolStripMenuItem2_Click(object sender, System.EventArgs e) {
            if(Properties.Settings.Default.fileCoP != null) {
                if(Directory.Exists(Properties.Settings.Default.fileCoP))
                    this.openFileDialogHex.InitialDirectory = Properties.Settings.Default.fileCoP;
            }
            this.openFileDialogHex.Title = "Select CoProcessor HEX File";
            if(this.openFileDialogHex.ShowDialog() == DialogResult.OK) {
                Properties.Settings.Default.fileCoP = Path.GetDirectoryName(this.openFileDialogHex.FileName);
                Properties.Settings.Default.Save();
                this.StartCopWork(this.openFileDialogHex.FileName, ((TORLERIOTreeNode)this.treeView.SelectedNode).Node.Name, false, true);
            }
        }

        /// <summary>
        /// Flash from a chosen file: the folder is remembered in memory, and verification follows
        /// the CopVerifyData setting as in the menu flash.
        /// </summary>
        private void fromFileToolStripMenuItem1_Click(object sender, System.EventArgs e) {
            if(Properties.Settings.Default.fileCoP != null)
                if(Directory.Exists(Properties.Settings.Default.fileCoP))
                    this.openFileDialogHex.InitialDirectory = Properties.Settings.Default.fileCoP;
            if(this.openFileDialogHex.ShowDialog() == DialogResult.OK) {
                Properties.Settings.Default.fileCoP = Path.GetDirectoryName(this.openFileDialogHex.FileName);
                this.openFileDialogHex.InitialDirectory = Properties.Settings.Default.fileCoP;
                this.StartCopWork(
                    this.openFileDialogHex.FileName,
                    ((TORLERIOTreeNode)this.treeView.SelectedNode).Node.Name,
                    true,
                    Globals.CopVerifyData);
            }
        }

        /// <summary>
        /// Editing is cancelled by default and allowed again only for drive, monitor and network
        /// device nodes, so port and group nodes keep their labels. CancelEdit is set once: under
        /// Mono setting it to true ends the edit at once, and false does not start it again.
        /// </summary>
        private void treeView_BeforeLabelEdit(object sender, System.Windows.Forms.NodeLabelEditEventArgs e) {
            bool cancel = true;
            if(this.treeView.SelectedNode is TORLERIOTreeNode) {
                TORLERIOTreeNode node = (TORLERIOTreeNode)this.treeView.SelectedNode;
                if(node.Node is TORLERIOSinus || node.Node is MonitorNode) {
                    cancel = false;
                }

                if((node.Node is TORLERIOComPort) && (node.Node is NFOConnection)) {
                    cancel = false;
                    e.Node.Text = node.Node.Name;
                }
            }
            e.CancelEdit = cancel;
        }

        private void treeView_AfterLabelEdit(object sender, System.Windows.Forms.NodeLabelEditEventArgs e) {
            // Label is null when the edit ended without a new label, so nothing is changed then.
            if(e.Label != null) {
                if(e.Label.Length > 0) {
                    char[] invalid = Path.GetInvalidFileNameChars();
                    // Labels holding any character that is invalid in file names are refused, and
                    // editing restarts so the user can correct the text.
                    if(e.Label.IndexOfAny(invalid) > -1) {
                        MessageBox.Show(
                            this,
                            "Invalid filename characters. The following characters are not allowed:\r\n\\/<>|:*?\"",
                            "Invalid filename",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                        e.CancelEdit = true;
                        e.Node.BeginEdit();
                        return;
                    }
                    if(e.Node is TORLERIOTreeNode) {
                        // Renaming a drive marks its node Modified, gives the inverter the new
                        // name and clears its FileName.
                        if(((TORLERIOTreeNode)e.Node).Node is TORLERIOSinus) {
                            ((TORLERIOTreeNode)e.Node).Modified = true;
                            ((TORLERIOTreeNode)e.Node).Inverter.Name = e.Label;
                            ((TORLERIOTreeNode)e.Node).Inverter.FileName = string.Empty;
                            // The selection handler is re-run with null arguments so what it shows
                            // for the selected node is rebuilt with the new name.
                            this.treeView_AfterSelect(null, null);
                        } else if(((TORLERIOTreeNode)e.Node).Node is MonitorNode) {
                            // For monitors the label is copied into both the monitor settings and
                            // the node's own Name.
                            TORLERIOMonitor mon = (TORLERIOMonitor)e.Node;
                            mon.monitorSettings.Name = e.Label;
                            mon.Name = e.Label;
                            this.treeView_AfterSelect(null, null);
                        } else if(((TORLERIOTreeNode)e.Node).Node is TORLERIOComPort) {
                            TORLERIOTreeNode node = (TORLERIOTreeNode)e.Node;
                            ((TORLERIOComPort)node.Node).Rename(e.Label);
                            this.treeView_AfterSelect(null, null);
                        }
                    }
                } else {
                    // An empty label is refused and editing restarts, so a drive or monitor node
                    // can never be left with no name.
                    e.CancelEdit = true;
                    e.Node.BeginEdit();
                }
            }
        }
    }
}
