/*
 * Handles the main window's toolbar, menu and button events: it creates, opens, saves and closes
 * inverter parameter files and monitors, which are held as nodes in the tree view, and sends
 * inverter commands on background workers. Most handlers act on treeView.SelectedNode or on
 * lastSelectedInverter, a tree node field these handlers read but never assign, so it must already
 * be set before any inverter button or combo box is used. Every command goes through
 * StartCommandThread, which picks the worker body and sends all completions to one handler. After
 * a save, a protocol switch or a log clear, treeView_AfterSelect(null, null) or a change of
 * selection redraws the panels. OnBeginPrint resets the print counters before each print job.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using WelreLor;
using TaldeLix;
using ZenvoRia;
using ZalroRio;
using DorteVik;
using DorriLio.Properties;
using System.Drawing.Printing;

namespace DorriLio
{
    public partial class DorriLio : Form, IUpdate
    {
        /// <summary>
        /// Acts only when a monitor is selected; any other selection leaves the button unchanged.
        /// </summary>
        private void toolStripButtonFitToScreen_Click(object sender, EventArgs e)
        {
            if (treeView.SelectedNode is TORLERIOMonitor)
            {
                ((TORLERIOMonitor) treeView.SelectedNode).ToggleCompress();
                // The mode is read back from the plot after toggling, not tracked here, so the
                // button image always matches the plot's real state.
                if (((TORLERIOMonitor) treeView.SelectedNode).Plot.CompressedMode)
                    toolStripButtonFitToScreen.Image = Resources.fittoscreen_on;
                else toolStripButtonFitToScreen.Image = Resources.fittoscreen_off;
            }
        }

        private void toolStripButtonSaveGraph_Click(object sender, EventArgs e)
        {
            if (saveFileDialogImage.ShowDialog(this) == DialogResult.OK)
            {
                // The bitmap is the size of the monitor tab page, so the saved image is the page
                // exactly as drawn on screen, at screen resolution.
                using (var bm = new Bitmap(tabPageMonitor.Size.Width, tabPageMonitor.Size.Height))
                {
                    tabPageMonitor.DrawToBitmap(bm, new Rectangle(new Point(), tabPageMonitor.Size));
                    // Mono's DrawToBitmap draws the page alone, so the plot and the label are drawn
                    // over it, the rearmost first.
                    for (int i = tabPageMonitor.Controls.Count - 1; i >= 0; i--)
                        tabPageMonitor.Controls[i].DrawToBitmap(bm, tabPageMonitor.Controls[i].Bounds);
                    bm.Save(saveFileDialogImage.FileName);
                }
            }
        }


        /// <summary>
        /// Takes one of two paths. If the selected node carries an inverter, the monitor is bound
        /// to that inverter's name, COM port and ID. Otherwise an untitled monitor is built on the
        /// first default settings entry.
        /// </summary>
        private void toolStripButtonNewMonitor_Click(object sender, EventArgs e)
        {
            if (treeView.SelectedNode != null)
                if (treeView.SelectedNode is TORLERIOTreeNode)
                {
                    var node = (TORLERIOTreeNode) treeView.SelectedNode;
                    if (node.Inverter != null)
                    {
                        var m = new TORLERIOMonitor(node.Inverter.Name, node.Inverter);
                        m.monitorSettings.Name = node.Inverter.Name;
                        // FromMonitor returns a new monitor built from the settings and the global
                        // refresh rate. The menu, the completion handler, the port and the ID must
                        // therefore be set on the returned object, not on the first one.
                        m = TORLERIOMonitor.FromMonitor(m.monitorSettings, WelreLor.Globals.MonitorRefreshRate);
                        m.ContextMenuStrip = contextMenuStripMonitor;
                        // When the monitor's worker finishes, the tree view is refreshed so the
                        // node shows its new state.
                        m.backgroundWorker.RunWorkerCompleted += UpdateTreeView;
                        m.monitorSettings.ComPort = node.Inverter.ComPort;
                        m.monitorSettings.InverterID = node.Inverter.InverterID;
                        Monitors.Nodes.Add(m);
                        m.EnsureVisible();
                        treeView.SelectedNode = m;
                        // Returning here keeps the untitled path below from also adding a second
                        // monitor.
                        return;
                    }
                }

            var dialog = new NewInverterDialog();
            dialog.Text = "New monitor setting";
            dialog.label1.Text = "Select which default inverter monitor settings will be based upon.";
            // The first entry from FindDefaultSettings, if any, becomes the base directly, and
            // nothing is read back from the dialog afterwards.
            dialog.SelectedInverter = FindDefaultSettings().FirstOrDefault();
            if (dialog.SelectedInverter != null)
            {
                var inverter = dialog.SelectedInverter;
                // untitledCount is shared with toolStripButtonNewInverter_Click, so numbering
                // rises across monitors and inverters alike. For example, a count of 3 names this
                // monitor Untitled-3 and leaves the count at 4.
                string name = "Untitled-" + untitledCount;
                untitledCount++;
                var mon = new TORLERIOMonitor(name, inverter);
                mon.monitorSettings.Name = name;
                mon = TORLERIOMonitor.FromMonitor(mon.monitorSettings, WelreLor.Globals.MonitorRefreshRate);
                mon.Name = name;
                mon.ContextMenuStrip = contextMenuStripMonitor;
                mon.backgroundWorker.RunWorkerCompleted += UpdateTreeView;
                Monitors.Nodes.Add(mon);
                mon.EnsureVisible();
                treeView.SelectedNode = mon;
            }
        }

        private void clearLogToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Only COM port nodes have a log. After clearing it, the selection handler is rerun so
            // the log panel redraws empty.
            var node = (TORLERIOTreeNode) treeView.SelectedNode;
            if (node.Node is TORLERIOComPort)
            {
                ((TORLERIOComPort) node.Node).ClearLog();
                treeView_AfterSelect(null, null);
            }
        }

        private void parametersToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The three toolbar toggles share one pattern: flip the menu check, store it in
            // Globals, then add or remove the matching tool strip in the top panel (a strip that its
            // functions setting hides stays out) and lay the panel out again, as Mono's panel places
            // its rows before it adds or removes the strip.
            parametersToolStripMenuItem.Checked = !parametersToolStripMenuItem.Checked;
            Globals.ToolStripParameterOptions = parametersToolStripMenuItem.Checked;
            // The strip takes its width first: Mono's panel setting its width and its place in one
            // pass can leave it where it was, over the strip beside it.
            toolStripParameters.Size = toolStripParameters.PreferredSize;
            if (parametersToolStripMenuItem.Checked)
                toolStripContainer1.TopToolStripPanel.Controls.Add(toolStripParameters);
            else toolStripContainer1.TopToolStripPanel.Controls.Remove(toolStripParameters);
            toolStripContainer1.TopToolStripPanel.PerformLayout();
        }

        private void monitorOptionsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            monitorOptionsToolStripMenuItem.Checked = !monitorOptionsToolStripMenuItem.Checked;
            Globals.ToolStripMonitorOptions = monitorOptionsToolStripMenuItem.Checked;
            if (monitorOptionsToolStripMenuItem.Checked && toolStripGraph.Visible)
                toolStripContainer1.TopToolStripPanel.Controls.Add(toolStripGraph);
            else toolStripContainer1.TopToolStripPanel.Controls.Remove(toolStripGraph);
            toolStripContainer1.TopToolStripPanel.PerformLayout();
        }

        private void flashOptionsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            flashOptionsToolStripMenuItem.Checked = !flashOptionsToolStripMenuItem.Checked;
            Globals.ToolStripFlashOptions = flashOptionsToolStripMenuItem.Checked;
            // This toggle reads the state back from Globals rather than from the menu item. Both
            // hold the same value here.
            if (Globals.ToolStripFlashOptions && toolStripCOM.Visible)
                toolStripContainer1.TopToolStripPanel.Controls.Add(toolStripCOM);
            else toolStripContainer1.TopToolStripPanel.Controls.Remove(toolStripCOM);
            toolStripContainer1.TopToolStripPanel.PerformLayout();
        }

        private void textBoxLog_TextChanged(object sender, EventArgs e)
        {
            // Moving the caret to the end before ScrollToCaret keeps the newest log text in view
            // after every change.
            textBoxLog.SelectionStart = textBoxLog.Text.Length;
            textBoxLog.ScrollToCaret();
            textBoxLog.Refresh();
        }


        /// <summary>
        /// Each command gets its own BackgroundWorker, so the UI stays responsive and several
        /// commands can run at once. changeMode picks the mode-change body, and both bodies share
        /// one completion handler. The argument reaches the body as DoWork's e.Argument.
        /// </summary>
        private void StartCommandThread(SendCommandArgs arg, bool changeMode)
        {
            var worker = new BackgroundWorker();
            if (changeMode)
                worker.DoWork += backgroundExtMode_DoWork;
            else worker.DoWork += backgroundCommandSender_DoWork;

            worker.RunWorkerCompleted += backgroundCommandSender_RunWorkerCompleted;
            worker.RunWorkerAsync(arg);
        }

        private void buttonEraseErrorLog_Click(object sender, EventArgs e)
        {
            // A fixed command code is sent with no confirmation, through the normal (non
            // mode-change) worker.
            var cmd = new Command((int)Commands.EraseElogg);

            StartCommandThread(new SendCommandArgs(lastSelectedInverter.Inverter, cmd, lastSelectedInverter), false);
        }

        private void buttonExtMode_Click(object sender, EventArgs e)
        {
            // The command is sent only after the user confirms the warning. It runs on the
            // mode-change worker body, not the normal command body.
            if (MessageBox.Show(this,
                "This action will start the motor if PIN Run is enabled on inverter.\r\nContinue?",
                "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes)
            {
                StartCommandThread(
                    new SendCommandArgs(lastSelectedInverter.Inverter, new Command(2),
                        lastSelectedInverter), true);
            }
        }

        private void buttonStop_Click(object sender, EventArgs e)
        {
            // The cast relies on the stop combo box holding only Command items.
            var cmd = (Command) comboBoxStopCommands.SelectedItem;
            StartCommandThread(new SendCommandArgs(lastSelectedInverter.Inverter, cmd, lastSelectedInverter), false);
        }

        private void buttonLocMode_Click(object sender, EventArgs e)
        {
            // Same flow as buttonExtMode_Click with a different command code: the user confirms,
            // then it goes on the mode-change worker.
            if (MessageBox.Show(this, "If the motor is running this action will release motor.\r\nContinue?",
                "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes)
            {
                StartCommandThread(
                    new SendCommandArgs(lastSelectedInverter.Inverter, new Command(1),
                        lastSelectedInverter), true);
            }
        }

        private void buttonTune_Click(object sender, EventArgs e)
        {
            // Without a Motor parameter group, tuning is abandoned silently.
            var group = lastSelectedInverter.Node.GetNodeByName<ParameterGroup>("Motor");
            if (group == null) return;
            // The first confirmation appears only when Motor parameters were edited locally.
            // Answering No to either dialog stops before anything is sent.
            if (group.Modified)
                if (MessageBox.Show(this,
                    "You have edited Motor Parameters which have not been sent to the inverter!\n\r" +
                    "Are you sure you have correct Motor Parameters in inverter that match motor?\r\nContinue?",
                    "Continue?", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.No)
                    return;
            if (MessageBox.Show(this, "Are inverter Motor Parameters configured for connected motor?\r\n" +
                                      "Motor data can usually be found marked on the motor otherwise contact motor supplier. " +
                                      "\r\nUse correct data for Y or D-connection.", "Confirm tuning",
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) return;
            var cmd = (Command) comboBoxTuneCommands.SelectedItem;
            // Checking the box raises its CheckedChanged event. checkBoxAutoRefresh_CheckedChanged
            // reads this box and switches the inverter's AutoRefresh on before the tune command
            // starts.
            checkBoxAutorefreshStatus.Checked = true;

            StartCommandThread(new SendCommandArgs(lastSelectedInverter.Inverter, cmd, lastSelectedInverter), false);
        }

        private void buttonSendCommand_Click(object sender, EventArgs e)
        {
            var cmd = (Command) comboBoxCommands.SelectedItem;
            StartCommandThread(new SendCommandArgs(lastSelectedInverter.Inverter, cmd, lastSelectedInverter), false);
        }

        private void comPanelInverter_SettingsChanged(object sender, EventArgs e)
        {
            // Sending commands is allowed only when the chosen port is known and not busy with
            // another transfer.
            IWelreLor port = FindPort(comPanelInverter.ComPort);
            groupBoxSendCommands.Enabled = port != null && !port.IsBusy;

            // Modified is sticky here: once set, later settings that match again do not clear it.
            if (!lastSelectedInverter.Modified)
            {
                lastSelectedInverter.Modified = comPanelInverter.SettingsDiffer(lastSelectedInverter.Inverter);
            }

            // On a protocol change, each parameter is re-encoded from its current real value for
            // the new protocol. For 24-bit parameters the high value is re-encoded too. This
            // happens before ApplySettings, so the values are still read under the old protocol.
            if (comPanelInverter.Protocol != lastSelectedInverter.Inverter.Protocol)
            {
                foreach (var par in lastSelectedInverter.Node.GetParameters<ParameterNode>())
                {
                    par.SetRealValue(comPanelInverter.Protocol, par.RealValue);
                    if (par.spec24bit)
                        par.SetHighValue(comPanelInverter.Protocol, par.HighValue);
                }

                comPanelInverter.ApplySettings(lastSelectedInverter.Inverter);
                // The index is taken before removal. Insert then puts the rebuilt node back in the
                // same position: for example, the third inverter stays third.
                int i = Inverters.Nodes.IndexOf(lastSelectedInverter);
                // The tree node is rebuilt from the inverter source, so the displayed parameters
                // reflect the new encoding. It is marked modified because the in-memory values now
                // differ from any saved file.
                var newNode = TreeBuilder.FromSource(NFOcontextMenuStrip, lastSelectedInverter.Node as TORLERIOSinus);
                newNode.Modified = true;
                Inverters.Nodes.Remove(lastSelectedInverter);
                Inverters.Nodes.Insert(i, newNode);
                treeView.SelectedNode = newNode;
            }
            else
            {
                comPanelInverter.ApplySettings(lastSelectedInverter.Inverter);
            }

            UpdateStatusLabel(lastSelectedInverter);
        }

        private void comPanelMonitor_SettingsChanged(object sender, EventArgs e)
        {
            var selectedNodeMon = treeView.SelectedNode as TORLERIOMonitor;
            if (selectedNodeMon == null) return;
            // A protocol change resets the monitor to the first default settings entry. The
            // selection handler then redraws the monitor panels with those settings. Without any
            // default settings nothing is changed.
            if (comPanelMonitor.Protocol != selectedNodeMon.monitorSettings.Protocol)
            {
                var inverter = FindDefaultSettings().FirstOrDefault();
                if (inverter == null) return;
                comPanelMonitor.ApplySettings(inverter);

                selectedNodeMon.UpdateSettings(inverter);
                treeView_AfterSelect(null, null);
            }
            else
            {
                comPanelMonitor.ApplySettings(selectedNodeMon.monitorSettings);
            }
        }

        private void numericUpDownInverterId_ValueChanged(object sender, EventArgs e)
        {
            // The warning appears only for ID 95 under TORLERIO_SERIAL. The new ID is stored either way
            // and the status label is refreshed.
            if (numericUpDownInverterId.Value == 95 && lastSelectedInverter.Inverter.Protocol == Protocol.TORLERIO_SERIAL)
                MessageBox.Show(this,
                    "Please note that you are using Broadcast commmunication (ID=95).\r\nAll inverters silently answer to this"
                    + " ID so reading inverter parameters is not possible.", "Information", MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
            lastSelectedInverter.Inverter.InverterID = (int) ((NumericUpDown) sender).Value;
            UpdateStatusLabel(lastSelectedInverter);
        }

        private void comboBoxCommands_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The chosen command index is stored on the inverter. The digital setpoint editor is
            // hidden first, so it stays visible only while the command with value 257 is selected.
            lastSelectedInverter.Inverter.SelectedStartIndex = comboBoxCommands.SelectedIndex;
            parameterTextBoxDigSetp.Hide();
            labelDigSetp.Hide();
            if (comboBoxCommands.SelectedItem is Command)
            {
                var cmd = (Command) comboBoxCommands.SelectedItem;
                if (cmd.value == (int)Commands.DigitalSetpoint)
                {
                    // The digital setpoint parameter is prepared before it is fetched. The text
                    // box is then bound to it, and the label shows its unit.
                    DigitalSetpoint.PrepDigitalSetpoint(lastSelectedInverter.Inverter);
                    ParameterNode node = DigitalSetpoint.GetDigitalSetpoint(lastSelectedInverter.Inverter);
                    parameterTextBoxDigSetp.Target = node;
                    parameterTextBoxDigSetp.Show();
                    labelDigSetp.Text = node.Unit;
                    labelDigSetp.Show();
                }
            }
        }

        private void comboBoxTuneCommands_SelectedIndexChanged(object sender, EventArgs e)
        {
            lastSelectedInverter.Inverter.SelectedTuneIndex = comboBoxTuneCommands.SelectedIndex;
        }

        private void comboBoxStopCommands_SelectedIndexChanged(object sender, EventArgs e)
        {
            lastSelectedInverter.Inverter.SelectedStopIndex = comboBoxStopCommands.SelectedIndex;
        }

        private void checkBoxAutoRefresh_CheckedChanged(object sender, EventArgs e)
        {
            lastSelectedInverter.Inverter.AutoRefresh = checkBoxAutorefreshStatus.Checked;
        }

        private void toolStripButtonNewInverter_Click(object sender, EventArgs e)
        {
            // With no default settings available, nothing is created.
            List<TORLERIOSinus> sinusses = FindDefaultSettings();
            if (sinusses.Count == 0) return;

            // The loop picks the last entry whose MaxCopVersion is 0 and falls back to index 0.
            // For example, versions [3, 0, 5, 0] give i = 3, and [3, 5] give i = 0.
            int i = 0;
            for (int siniter = 0; siniter < sinusses.Count; siniter++)
            {
                if (sinusses[siniter].MaxCopVersion == 0) i = siniter;
            }

            TORLERIOSinus inverter = sinusses[i];
            try
            {
                // An empty FileName makes File.Exists false, so the first Save goes to Save As.
                inverter.FileName = "";
                inverter.SelectedVersion = inverter.SelectableVersion[0];
                TORLERIOTreeNode node = TreeBuilder.FromSource(NFOcontextMenuStrip, inverter);

                // Every parameter is marked modified and reset to its default, so the new file
                // starts from defaults and counts as unsaved.
                foreach (ParameterNode par in inverter.GetAllParameters<ParameterNode>())
                    par.Modified = true;

                foreach (ParameterNode par in inverter.GetAllParameters<ParameterNode>())
                    par.RealValue = par.DefaultValue;

                foreach (ParameterNode par in inverter.GetParameters<ParameterNode>())
                    par.RealValue = par.DefaultValue;

                // The inverter ID comes from the InverterId parameter's just-set default. The
                // firmware parameter is set to the firmware of the first selectable version.
                inverter.Inverterinfo.InverterID =
                    (int) inverter.GetParameter(ParameterFunction.InverterId).RealValue;
                inverter.GetParameter(ParameterFunction.FWCop).Value = inverter.SelectableVersion[0].Fw;

                // The post-increment uses the current count for this name and then advances it for
                // the next untitled item.
                node.Text = "Untitled-" + untitledCount++;
                inverter.Name = node.Text;
                node.Modified = true;
                Inverters.Nodes.Add(node);
                closeAllToolStripMenuItem.Enabled = true;
                node.EnsureVisible();
                treeView.SelectedNode = node;
            }
            catch (Exception ex)
            {
                // Any failure while building the inverter is reported as a possible XML parse
                // error, and no node is added.
                MessageBox.Show(this, "Possible XML parse error: " + ex.Message, "Error", MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }

        private void openToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The start folder is the remembered folder if it still exists. If the setting is set
            // but the folder is gone, the dialog keeps its previous folder. Only an empty setting
            // falls back to the user's documents folder.
            if (!string.IsNullOrEmpty(Properties.Settings.Default.fileOpen))
            {
                if (Directory.Exists(Properties.Settings.Default.fileOpen))
                    openFileDialogInv.InitialDirectory = Properties.Settings.Default.fileOpen;
            }
            else
            {
                openFileDialogInv.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }

            if (openFileDialogInv.ShowDialog() == DialogResult.OK)
            {
                // The remembered folder is taken from the first selected file and stored before
                // any file is opened.
                Properties.Settings.Default.fileOpen = Path.GetDirectoryName(openFileDialogInv.FileName);
                try
                {
                    // Several files can be opened at once. An exception stops the loop, so files
                    // after the one that failed are not opened.
                    foreach (string fileName in openFileDialogInv.FileNames)
                    {
                        OpenInverterFile(fileName);
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, "File error message: \r\n" + ex.Message, "File open error");
                }
            }
        }

        private void closeAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Nothing is closed unless CloseFiles returns true. AutoRefresh is turned off on every
            // inverter before the nodes are cleared.
            if (CloseFiles())

            {
                foreach (TORLERIOTreeNode node in Inverters.Nodes)
                {
                    node.Inverter.AutoRefresh = false;
                }

                // The selection moves to the COM ports node before the inverter nodes are removed,
                // so the selection never points at a removed node.
                treeView.SelectedNode = ComPorts;
                tabControl.TabPages.Clear();
                Inverters.Nodes.Clear();
                closeAllToolStripMenuItem.Enabled = false;
            }
        }

        private void closeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (treeView.SelectedNode is TORLERIOTreeNode)
            {
                var node = (TORLERIOTreeNode) treeView.SelectedNode;
                if (node is TORLERIOMonitor)
                {
                    // An idle monitor closes at once. A running monitor is stopped, and closed
                    // only after the user confirms.
                    if (((TORLERIOMonitor) node).Status == MonitorStatus.STOPPED)
                    {
                        Monitors.Nodes.Remove(node);
                        treeView.SelectedNode = ComPorts;
                        tabControl.TabPages.Clear();
                    }
                    else
                    {
                        if (MessageBox.Show(this, "Abort monitoring and close?", "Monitor running",
                            MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes)
                        {
                            ((TORLERIOMonitor) node).Stop();

                            Monitors.Nodes.Remove(node);
                            treeView.SelectedNode = ComPorts;
                            tabControl.TabPages.Clear();
                        }
                    }
                }
                else
                {
                    // Nodes without an inverter are ignored. The inverter's own TreeNode is
                    // removed, not the selected node, so closing from a child node removes the
                    // whole inverter.
                    TORLERIOSinus inverter = node.Inverter;
                    if (inverter == null) return;
                    if (CloseFile(inverter))
                    {
                        inverter.AutoRefresh = false;
                        Inverters.Nodes.Remove(inverter.TreeNode as TreeNode);
                        treeView.SelectedNode = ComPorts;
                        tabControl.TabPages.Clear();
                    }
                }
            }
        }

        private void fileToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            // Save is enabled only for a modified inverter. With any other selection, the item
            // keeps whatever state it had before. The identify menu's opening handler then runs as
            // well.
            if (treeView.SelectedNode != null)
            {
                if (treeView.SelectedNode is TORLERIOTreeNode)
                {
                    var node = (TORLERIOTreeNode) treeView.SelectedNode;
                    if (node.Inverter != null)
                        saveToolStripMenuItem.Enabled = node.Inverter.Modified;
                }
            }
            identifyToolStripMenuItem_DropDownOpening(sender, e);
        }

        private void saveAsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (treeView.SelectedNode != null)
            {
                if (treeView.SelectedNode is TORLERIOTreeNode)
                {
                    var node = (TORLERIOTreeNode) treeView.SelectedNode;
                    // The root node of the selected node's inverter is used, so saving from a
                    // child node saves and renames the whole inverter.
                    var rootNode = node.Node.RootNode.TreeNode as TORLERIOTreeNode;
                    // The suggested name is the existing file path if the file still exists.
                    // Otherwise it is the root node's trimmed text, such as Untitled-2.
                    if (File.Exists(node.Inverter.FileName))
                        saveFileDialogInv.FileName = node.Inverter.FileName;
                    else
                        saveFileDialogInv.FileName = rootNode.Text.Trim();
                    if (!string.IsNullOrEmpty(Properties.Settings.Default.fileOpen))
                    {
                        if (Directory.Exists(Properties.Settings.Default.fileOpen))
                            saveFileDialogInv.InitialDirectory = Properties.Settings.Default.fileOpen;
                    }
                    else
                    {
                        saveFileDialogInv.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                    }

                    if (saveFileDialogInv.ShowDialog() == DialogResult.OK)
                    {
                        // The remembered folder is updated before the save is attempted, so it
                        // changes even if the save then fails.
                        Properties.Settings.Default.fileOpen = Path.GetDirectoryName(saveFileDialogInv.FileName);
                        try
                        {
                            ObjectXMLSerializer<TORLERIOSinus>.Save(node.Inverter, saveFileDialogInv.FileName);
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(this, "File error message: \r\n" + ex.Message, "File open error");
                            // On failure the method returns before FileName, Name or the tree text
                            // change, so the inverter still counts as unsaved.
                            return;
                        }
                        node.Inverter.FileName = saveFileDialogInv.FileName;
                        node.Inverter.Name = Path.GetFileNameWithoutExtension(node.Inverter.FileName);
                        rootNode.Text = node.Inverter.Name;

                        // After a successful save, the inverter is marked saved. The selection
                        // handler then redraws the panels to show the new state.
                        rootNode.Inverter.Saved();
                        treeView_AfterSelect(null, null);
                    }
                }
            }
        }

        private void saveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (treeView.SelectedNode != null)
            {
                if (treeView.SelectedNode is TORLERIOTreeNode)
                {
                    var node = (TORLERIOTreeNode) treeView.SelectedNode;
                    // A file that does not exist, such as the empty FileName of a new inverter,
                    // sends the user to Save As. An existing file is overwritten in place.
                    if (!File.Exists(node.Inverter.FileName))
                    {
                        saveAsToolStripMenuItem_Click(sender, e);
                    }
                    else
                    {
                        try
                        {
                            ObjectXMLSerializer<TORLERIOSinus>.Save(node.Inverter, node.Inverter.FileName);
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(this, "File error message: \r\n" + ex.Message, "File open error");
                            return;
                        }
                        var rootNode = node.Node.RootNode.TreeNode as TORLERIOTreeNode;
                        rootNode.Inverter.Saved();
                        treeView_AfterSelect(null, null);
                    }
                }
            }
        }

        private void quitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void pageSetupToolStripMenuItem_Click(object sender, EventArgs e)
        {
            pageSetupDialog.ShowDialog(this);
        }

        private void pagePreviewToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Any exception while building or showing the preview is caught and reported as a
                // print failure. Mono's preview keeps a status-dialog controller it finds on the
                // document and leaves its own on it: a plain one makes each preview use its own.
                printDocument.PrintController = new StandardPrintController();
                printPreviewDialog.ShowDialog(this);
            }
            catch
            {
                MessageBox.Show(this, "Print failed", "Print failed", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void printToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Mono's print dialog wraps the document's controller, so it must not be the one a
            // preview left there.
            printDocument.PrintController = new StandardPrintController();
            if (printDialog.ShowDialog(this) == DialogResult.OK)
            {
                // Printing starts only after the user accepts the print dialog. OnBeginPrint
                // resets the counters when the job begins.
                printDocument.Print();
            }
        }

        private void settingsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OptionForm.ShowDialog(this);
            // The new refresh rate from the options dialog is applied to the plot timer and to
            // every monitor's plot. The loop casts every node under Monitors, so that node may
            // hold only TORLERIOMonitor children.
            timerPlot.Interval = Globals.MonitorRefreshRate;

            foreach (TORLERIOMonitor mon in Monitors.Nodes)
            {
                mon.Plot.PlotRate = Globals.MonitorRefreshRate;
            }
        }

        private void customCommandModbusToolStripMenuItem_Click(object sender, EventArgs e)
        {
            customCommandModbusForm.UpdateComPorts(GetSerialPortNames());
            // The inverter is preset only when the inverter toolbar button is the sender. The menu
            // entry clears it. A selected COM port node presets the port.
            customCommandModbusForm.Inverter = sender == toolStripCustomCommandModbus ? lastSelectedInverter.Inverter : null;
            if (treeView.SelectedNode != null && treeView.SelectedNode is TORLERIOTreeNode)
            {
                var node = (TORLERIOTreeNode) treeView.SelectedNode;
                if (node.Node is TORLERIOComPort)
                    customCommandModbusForm.ComPort = node.Node.Name;
            }
            // The form is modeless: it is shown once and later brought to the front instead of
            // being opened again.
            if (!customCommandModbusForm.Visible)
                customCommandModbusForm.Show();
            else customCommandModbusForm.Focus();
        }

        private void customCommandToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Same rules as the Modbus form: the inverter is preset only from its toolbar button,
            // and a selected COM port node presets the port.
            customCommandForm.Inverter = sender == toolStripCustomCommandTorlerio ? lastSelectedInverter.Inverter : null;
            if (treeView.SelectedNode != null && treeView.SelectedNode is TORLERIOTreeNode)
            {
                var node = (TORLERIOTreeNode) treeView.SelectedNode;
                if (node.Node is TORLERIOComPort)
                    customCommandForm.ComPort = node.Node.Name;
            }
            if (!customCommandForm.Visible)
                customCommandForm.Show(this);
            else customCommandForm.Focus();
        }

        private void aboutDorriLioToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AboutBox.ShowDialog(this);
        }

        private void torleRioSinusHomepageToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The link opens in the default browser through the shell.
            OpenWithShell("https://www.drivevendor.example/home");
        }

        private void torleRioSinusInverterManualsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OpenWithShell("https://www.drivevendor.example/products");
        }

        private void helpTopisToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The help file is looked up in the program's startup folder and opened through its
            // shell file association.
            OpenWithShell(Application.StartupPath + @"/DorriLio.chm");
        }

        /// <summary>
        /// Opens a file or link with the system's handler. Mono's shell start finds no handler on
        /// Linux, so there xdg-open is asked directly.
        /// </summary>
        private static void OpenWithShell(string target)
        {
            try
            {
                Process.Start(target);
            }
            catch (System.ComponentModel.Win32Exception)
            {
                if (Environment.OSVersion.Platform != PlatformID.Unix) throw;
                Process.Start("xdg-open", "\"" + target + "\"");
            }
        }

        private void OnBeginPrint(object sender, PrintEventArgs e)
        {
            // The counters are reset at the start of every job, so each print or preview starts
            // from the first group. -1 lies below any group index.
            printParameters = 0;
            printGroups = 0;
            printLastGroup = -1;
        }
    }
}
