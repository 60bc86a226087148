/*
 * Drives the main window's reaction to the tree. Selecting a node first disables every action,
 * then rebuilds the toolbar state and tab pages for a monitor, COM port, parameter group, inverter
 * or single parameter. The last selected inverter, group and parameter are remembered so the page
 * buttons can act on them later. Context and drop-down menus are rebuilt each time they open, with
 * one entry per serial node from GetSerialNodes, disabled while that port is busy. Reads and
 * writes each run on a new BackgroundWorker carrying a ReadParameterArgs (inverter settings plus
 * target node), and the worker reports failures through those args rather than by throwing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TaldeLix;
using ZenvoRia;

using ZalroRio;
using WelreLor;
using DorbeVex;
using System.Text.RegularExpressions;
using GraphComponents;

namespace DorriLio
{

    public partial class DorriLio : Form, IUpdate
    {

    #region Events

        /// <summary>
        /// Runs both from the tree and from code with null arguments (UpdateTreeView, monitor
        /// version change); it reads only treeView.SelectedNode, so the arguments are never used.
        /// Every action is disabled first and each node type then enables its own set, so nothing
        /// from the previous selection stays active.
        /// </summary>
        private void treeView_AfterSelect(object sender, TreeViewEventArgs e)
		{
            // Reset all toolstrip buttons
            toolStripFlashCop.Enabled =
            toolStripFlashDSP.Enabled =
            toolStripVerifyCop.Enabled =
            toolStripSmartFlash.Enabled =
            toolStripButtonSimulate.Enabled =
            toolStripRenameButton.Enabled =
            toolStripDropDownDownload.Enabled =
            toolStripDropDownUpload.Enabled =
            toolStripButtonStartStop.Enabled =
            toolStripButtonStop.Enabled =
            toolStripButtonZoomIn.Enabled =
            toolStripButtonZoomOut.Enabled =
            toolStripButtonSaveGraph.Enabled =
            toolStripButtonFitToScreen.Enabled =
            closeToolStripMenuItem.Enabled = false;
            // Close All depends only on whether Inverters has children, so it stays usable even
            // with no selection.
            closeAllToolStripMenuItem.Enabled = Inverters.Nodes.Count > 0;
            saveAsToolStripMenuItem.Enabled =
            saveToolStripMenuItem.Enabled =
            toolStripButtonDelete.Enabled =
            printToolStripMenuItem.Enabled =
            pagePreviewToolStripMenuItem.Enabled =
            pageSetupToolStripMenuItem.Enabled =
            getToolStripMenuItem.Enabled = sendToolStripMenuItem.Enabled =
            toolStripButtonCalibrate.Enabled = toolStripButtonReset.Enabled = false;
            // Cleared here; UpdateStatusLabel fills it again only for inverter, group and
            // parameter nodes.
            toolStripStatusLabel1.Text = "";

            // Mono repaints the tab control while a page holding the focus is removed below, and
            // that paint fails and ends the program (commands, Set Current Date/Time, Save from an
            // edited value); the tree takes the focus first.
            treeView.Select();
            // Other tree nodes leave every action disabled and the current tab pages untouched.
            if (treeView.SelectedNode != null && treeView.SelectedNode is TaldeLix.TORLERIOTreeNode)
            {

                TORLERIOTreeNode tn = (TaldeLix.TORLERIOTreeNode)treeView.SelectedNode;
                // Inverter, parameter group and parameter nodes count as inverter data; this one
                // flag then drives upload, simulate, save, get, send, print, calibrate and reset
                // below.
                toolStripDropDownDownload.Enabled = ((tn.Node is ZenvoRia.TORLERIOSinus || tn.Node is ZenvoRia.ParameterNode)
                    || tn.Node is ZenvoRia.ParameterGroup);
                toolStripDropDownUpload.Enabled = toolStripButtonSimulate.Enabled = toolStripDropDownDownload.Enabled;
                closeToolStripMenuItem.Enabled = true;
                // Close and delete are offered for every TORLERIOTreeNode, including monitors and
                // ports.
                toolStripButtonDelete.Enabled = true;
                saveAsToolStripMenuItem.Enabled = toolStripDropDownDownload.Enabled;
                getToolStripMenuItem.Enabled = toolStripDropDownDownload.Enabled;
                sendToolStripMenuItem.Enabled = toolStripDropDownDownload.Enabled;
                printToolStripMenuItem.Enabled = toolStripDropDownDownload.Enabled;
                pagePreviewToolStripMenuItem.Enabled = toolStripDropDownDownload.Enabled;
                pageSetupToolStripMenuItem.Enabled = toolStripDropDownDownload.Enabled;
                toolStripButtonCalibrate.Enabled = toolStripDropDownDownload.Enabled;
                toolStripButtonReset.Enabled = toolStripDropDownDownload.Enabled;

                if (toolStripDropDownDownload.Enabled) UpdateStatusLabel(tn);

                if (tn.Node is MonitorNode)
                {
                    // Each branch clears the tab control and adds only the pages that fit its node
                    // type.
                    tabControl.TabPages.Clear();
                    tabControl.TabPages.Add(tabPageMonitor);
                    tabControl.TabPages.Add(tabPageMonitorSettings);
                    tabControl.SelectedTab = tabPageMonitor;
                    // The monitor page is emptied because each monitor has its own Plot; the
                    // selected monitor's Plot is added in its place.
                    tabPageMonitor.Controls.Clear();
       
                    // The tree node itself, not its Node, is cast to the monitor.
                    TORLERIOMonitor monitor = (TaldeLix.TORLERIOMonitor)tn;
                    // The monitor's settings panel gets no selected version, unlike the inverter
                    // panel.
                    comPanelMonitor.UpdateSettings(tn.Node as ICOMSettings, GetSerialPortNames(), null);

                    tabPageMonitor.Controls.Add(monitor.Plot);
                    // Moving one channel forward and then back ends on the channel that was shown
                    // before.
                    monitor.Plot.NextChannel();
                    monitor.Plot.PreviousChannel();

                    // labelXY is one label shared by all monitors; it is re-added after the plot
                    // and brought to the front so the plot does not cover it.
                    tabPageMonitor.Controls.Add(labelXY);
                    labelXY.BringToFront();

                    // Calls the monitor's plotter-state handler once with null arguments, as if
                    // the state had just changed.
                    monitor.Plot_PlotterStateChanged(null, null);


                    monitor.BuildGUIChannels(groupBox3);
                    toolStripRenameButton.Enabled = true;
                    toolStripButtonStartStop.Enabled = true;
                    toolStripButtonZoomIn.Enabled = true;
                    toolStripButtonZoomOut.Enabled = true;
                    toolStripButtonSaveGraph.Enabled = true;
                    toolStripButtonFitToScreen.Enabled = true;

                    // Runs after the generic enables above, so any button it sets keeps the value
                    // it gives.
                    SetMonitorButtons(monitor);

                }
                else if (tn.Node is WelreLor.TORLERIOComPort)
                {
                    // The log is copied from the port node at selection time, not kept live.
                    textBoxLog.Text = (tn.Node as TORLERIOComPort).LogText;

                    tabControl.TabPages.Clear();
                    tabControl.TabPages.Add(tabPageCOMStatus);
                    toolStripFlashCop.Enabled = true;
                    toolStripFlashDSP.Enabled = true;
                    toolStripVerifyCop.Enabled = true;
                    toolStripSmartFlash.Enabled = true;
                    // Among port nodes, only connection nodes can be renamed.
                    if (tn.Node is WelreLor.NFOConnection) toolStripRenameButton.Enabled = true;

                }
                else if (tn.Node is ZenvoRia.ParameterGroup)
                {
                    // Remembered for buttonGetGroup and buttonSendGroup, which act on it after the
                    // selection has moved.
                    lastSelectedParameterGroup = tn;

                    // Layout is suspended while the old group's controls are removed and the new
                    // ones built, so the page is laid out only once.
                    tabPageParameterGroup.SuspendLayout();
                    for (int i = 0; i < tabPageParameterGroup.Controls.Count; i++)
                    {
                        Control c = tabPageParameterGroup.Controls[i];
                        // The get and send buttons and the name label stay; every other control
                        // belongs to the previous group and is removed and disposed.
                        if (c.Name == buttonGetGroup.Name || c.Name == buttonSendGroup.Name || c.Name == labelParameterGroupName.Name) continue;
                        tabPageParameterGroup.Controls.RemoveAt(i);
                        c.Dispose();
                        // RemoveAt shifts later controls down one place, so the index steps back
                        // to avoid skipping the next control.
                        i--;
                    }
                    // Scrolled to the top before building, so a new group does not open at the old
                    // scroll offset.
                    tabPageParameterGroup.VerticalScroll.Value = 0;
                    tn.BuildGUI(tabPageParameterGroup, this);
                    tabPageParameterGroup.ResumeLayout();
                    labelParameterGroupName.Text = "Parameter Group: " + tn.Node.Name;

                    tabControl.TabPages.Clear();
                    tabControl.TabPages.Add(tabPageParameterGroup);

                }
                else if (tn.Node is ZenvoRia.TORLERIOSinus)
                {
                    // Used later by the inverter page buttons, status refresh and file version
                    // change.
                    lastSelectedInverter = tn;

                    toolStripRenameButton.Enabled = true;
                    tabControl.TabPages.Clear();
                    tabControl.TabPages.Add(tabPageInverterInfo);

                    labelInverterName.Text = "Name: " + tn.Inverter.Name;
                    labelFilename.Text = tn.Inverter.FileName;
                    // A parameter missing from this inverter shows "unknown" (type and status) or
                    // "0" (firmware versions).
                    labelType.Text = tn.GetParameter(ParameterFunction.HWConfig) == null ? "unknown" : tn.GetParameter(ParameterFunction.HWConfig).ToString();
                    labelFWCop.Text = tn.GetParameter(ParameterFunction.FWCop) == null ? "0" : tn.GetParameter(ParameterFunction.FWCop).ToString();
                    labelFWDSP.Text = tn.GetParameter(ParameterFunction.FWDsp) == null ? "0" : tn.GetParameter(ParameterFunction.FWDsp).ToString();
                    labelStatus.Text = tn.GetParameter(ParameterFunction.Status) == null ? "unknown" : tn.GetParameter(ParameterFunction.Status).ToString();

                    int inverterId = tn.Inverter.InverterID;
                    // Value is set to 1 before Maximum changes, so the assignment below is checked
                    // against the new limit.
                    numericUpDownInverterId.Value = 1;
                    // Inverter IDs go up to 95 under the TORLERIO protocol and up to 247 under the
                    // others.
                    numericUpDownInverterId.Maximum = tn.Inverter.Inverterinfo.Protocol == DorteVik.Protocol.TORLERIO_SERIAL ? 95 : 247;
                    // An ID above the limit falls back to the InverterId parameter's default; for
                    // example ID 200 under TORLERIO (limit 95) shows the default, while ID 12
                    // shows 12.
                    if (inverterId > numericUpDownInverterId.Maximum) numericUpDownInverterId.Value = (int)tn.Inverter.GetParameter(ParameterFunction.InverterId).DefaultValue;
                    else numericUpDownInverterId.Value = inverterId;

                    // Tuning needs at least one tune command; the stop list is only worth choosing
                    // from with more than one entry.
                    buttonTune.Enabled = tn.Inverter.TuneCommands.Count > 0;
                    comboBoxTuneCommands.Enabled = tn.Inverter.TuneCommands.Count > 0;
                    comboBoxStopCommands.Enabled = tn.Inverter.StopCommands.Count > 1;

                    // The three command lists are refilled from the inverter on every selection.
                    comboBoxCommands.Items.Clear();
                    comboBoxTuneCommands.Items.Clear();
                    comboBoxStopCommands.Items.Clear();

                    foreach (ZenvoRia.Command cmd in tn.Inverter.Commands) comboBoxCommands.Items.Add(cmd);
                    foreach (ZenvoRia.Command cmd in tn.Inverter.TuneCommands) comboBoxTuneCommands.Items.Add(cmd);
                    foreach (ZenvoRia.Command cmd in tn.Inverter.StopCommands) comboBoxStopCommands.Items.Add(cmd);

                    checkBoxAutorefreshStatus.Checked = tn.Inverter.AutoRefresh; // Statusrefresh on/off

                    // The tune index is applied only when there is at least one tune command; the
                    // stop and start indexes are applied every time.
                    if (comboBoxTuneCommands.Enabled) comboBoxTuneCommands.SelectedIndex = tn.Inverter.SelectedTuneIndex;
                    comboBoxStopCommands.SelectedIndex = tn.Inverter.SelectedStopIndex;
                    comboBoxCommands.SelectedIndex = tn.Inverter.SelectedStartIndex; // Loaded start command

                    // The COM panel is loaded with this inverter and its selected version, then
                    // its change handler runs once so the dependent controls match.
                    comPanelInverter.UpdateSettings(tn.Inverter, GetSerialPortNames(), tn.Inverter.SelectedVersion);
                    comPanelInverter_SettingsChanged(comPanelInverter, null);

                    // The extended mode button shows only when FWCop is present and above 420; 421
                    // shows it, 420 or a missing parameter hides it.
                    if (tn.GetParameter(ParameterFunction.FWCop) != null && tn.GetParameter(ParameterFunction.FWCop).Value > 420)
                        buttonExtMode.Show();
                    else buttonExtMode.Hide();

                    // Gives the form focus so it receives keyboard input.
                    Focus(); // Point where keyboard accepts commands
                }
                else if (tn.Node is ZenvoRia.ParameterNode)
                {
                    // Remembered for the parameter page's get and send buttons.
                    lastSelectedParameter = tn;
                    ZenvoRia.ParameterNode p = tn.Node as ZenvoRia.ParameterNode;

                    // The set-date-time button is offered only for TIME parameters and only while
                    // hidden parameters are shown.
                    btnSetCurrentDateTime.Visible = p.Format == NumberFormat.TIME && Globals.ShowHiddenParameters;

                    // One editor is shown: a combo box when the parameter has options, the text
                    // box when the format is STRING, otherwise the numeric text box. Each editor
                    // gets the parameter as Target and shares pictureBox1 as ImageTarget.
                    if (p.ParameterOptions.Count > 0)
                    {
                        textBoxParameterValue.Hide();
                        textBoxParameterAscii.Hide();

                        comboBoxParameterValue.Show();
                        comboBoxParameterValue.Target = p;
                        comboBoxParameterValue.ImageTarget = pictureBox1;
                    }
                    else if (p.Format == NumberFormat.ASCII)
                    {
                        textBoxParameterValue.Hide();
                        comboBoxParameterValue.Hide();

                        textBoxParameterAscii.Show();
                        textBoxParameterAscii.Target = p;
                        // Text parameters can be edited only while hidden parameters are shown.
                        textBoxParameterAscii.ReadOnly = !Globals.ShowHiddenParameters;
                        textBoxParameterAscii.ImageTarget = pictureBox1;
                    }
                    else
                    {
                        comboBoxParameterValue.Hide();
                        textBoxParameterAscii.Hide();
                        textBoxParameterValue.Show();
                        textBoxParameterValue.Target = p;
                        textBoxParameterValue.ImageTarget = pictureBox1;
                    }


                    labelParameterName.Text = "Edit Parameter: " + p.Name;
                    labelParameterRange.Text = p.Range;
                    // The group box caption shows the number format, for example "Value (TIME)".
                    grpBoxEditParameterValue.Text = string.Format("Value ({0})", p.Format);
                    ParameterNode unitref = null;
                    // A unit starting with "?" is taken from the inverter's Unit parameter instead
                    // of the parameter's own text.
                    if (p.Unit.StartsWith("?"))
                    {
                        unitref = tn.Inverter.GetParameter(ParameterFunction.Unit);
                    }

                    if (unitref == null) labelPArameterUnit.Text = p.Unit;
                    else labelPArameterUnit.Text = unitref.ParameterOptions[unitref.Value].Info;

                    // A multiline TextBox needs Environment.NewLine line breaks; bare "\n" would
                    // not break lines.
                    textBoxParameterDescription.Text = p.Description.Replace("\n", Environment.NewLine);

                    // For IDs starting with "E02", HighValue is looked up as a code among the
                    // Status parameter's options; a match replaces both the description and the
                    // range text. An inverter without a Status parameter has no match.
                    if (!string.IsNullOrEmpty(p.ID) && p.ID.Substring(0, 3) == "E02")
                    {
                        ParameterNode status = tn.Inverter.GetParameter(ParameterFunction.Status);
                        ParameterOption po = status == null ? null : status.FindOption(p.HighValue);
                        if (po != null)
                        {
                            textBoxParameterDescription.Text = po.ToString();
                            labelParameterRange.Text = po.ToString();
                        }
                    }

                    tabControl.TabPages.Clear();
                    tabControl.TabPages.Add(tabPageParameter);
                }
            }

		}

		/// <summary>
		/// Change Selected node by right click mouse menu
		/// </summary>
		/// <param name="sender">tree view</param>
		/// <param name="e">event arguments</param>
		private void treeView_MouseDown(object sender, MouseEventArgs e)
		{

			// Only the right button moves the selection here, so the context menu acts on the node
			// under the mouse.
			if( e.Button != MouseButtons.Right ) return;

			treeView.SelectedNode = treeView.GetNodeAt( e.X, e.Y );
		}

        /// <summary>
        /// Refreshes the view of the selected tree node
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void UpdateTreeView(object sender, EventArgs e)
        {
            // Re-runs the selection handler so the visible page reflects data that changed in the
            // meantime.
            treeView_AfterSelect( null, null );
        }

        /// <summary>
        /// Make the clicked control active
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnTabClick(object sender, EventArgs e)
        {
            // Makes the clicked control active so it receives keyboard input.
            ActiveControl = sender as Control;
        }

		#endregion

		#region	Context Menu Strip COM

		private void toolStripDropDownDownload_DropDownOpening(object sender, EventArgs e)
		{
			// Rebuilt on every opening, so the list follows the current ports and their busy
			// state.
			toolStripDropDownDownload.DropDownItems.Clear();

			foreach (TORLERIOTreeNode t in GetSerialNodes())
			{
				WelreLor.TORLERIOComPort port = t.Node as WelreLor.TORLERIOComPort;

				ToolStripMenuItem portItem = new ToolStripMenuItem(port.Name);
				portItem.Enabled = !port.IsBusy;
				// The click handler reads the selected tree node from the clicked item's port.
				portItem.Click += new EventHandler(getParameters);
				portItem.ToolTipText = "Get Parameter(s) from " + port.Name;
				
				toolStripDropDownDownload.DropDownItems.Add(portItem);
			}
		}

        private void COMcontextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            // Rescans the hex files so the flash entries are current when the menu opens.
            ScanForHexFiles();
            ScanForCOPHexFiles();

			// The custom command entries follow the default protocol; the Modbus entry covers both
			// MODBUS and MODBUSASCII.
			toolStripComCustomCommandTorlerio.Visible = Globals.Default.Protocol == DorteVik.Protocol.TORLERIO_SERIAL;
			toolStripComCustomCommandModbus.Visible = Globals.Default.Protocol == DorteVik.Protocol.MODBUS_RTU
				|| Globals.Default.Protocol == DorteVik.Protocol.MODBUS_ASCII;

            if (treeView.SelectedNode != null && treeView.SelectedNode is TaldeLix.TORLERIOTreeNode)
            {
                TORLERIOTreeNode tn = (TaldeLix.TORLERIOTreeNode)treeView.SelectedNode;

                if (tn.Node is WelreLor.TORLERIOComPort)
                {
                    WelreLor.TORLERIOComPort port = tn.Node as WelreLor.TORLERIOComPort;

                    // Flashing and verifying need a port that is neither busy nor locked; non-port
                    // nodes disable all three.
                    flashToolStripMenuItem.Enabled = !port.IsBusy && !port.IsLocked;
                    flashCoProcessorToolStripMenuItem.Enabled = flashToolStripMenuItem.Enabled;
                    verifyCoProcessorToolStripMenuItem.Enabled = flashToolStripMenuItem.Enabled;
                }
                else
                {
                    flashToolStripMenuItem.Enabled = false;
                    flashCoProcessorToolStripMenuItem.Enabled = false;
                    verifyCoProcessorToolStripMenuItem.Enabled = false;
                }
            }
        }

        #endregion

		#region	Context Menu Strip Monitor

		private void contextMenuStripMonitor_Opening(object sender, CancelEventArgs e)
		{
            TORLERIOMonitor monitor = treeView.SelectedNode as TORLERIOMonitor;
            // Only opens its items for a selected monitor node.
            if (monitor == null) return;

            // Fw values below 1000 are shown divided by 100; 245 shows as 2.45, while 1203 shows
            // as 1203.
            toolStripMenuItemMonitorFw.Text = "Fw version (" + (monitor.monitorSettings.Fw < 1000 ? monitor.monitorSettings.Fw / 100.0 : monitor.monitorSettings.Fw) + ")";
            toolStripMenuItemMonitorFw.DropDownItems.Clear();
            // Versions come from the first default settings entry; without one the list stays
            // empty. Each item's Name holds the raw Fw number so the click can parse it back; 245
            // is labelled "2.45" and 1203 is labelled "1203".
            List<ZenvoRia.TORLERIOSinus> defaults = FindDefaultSettings();
            if (defaults.Count == 0) return;
            foreach (ZenvoRia.Version fw in defaults[0].SelectableVersion)
            {
                ToolStripMenuItem fwItem = fw.Fw < 1000 ? new ToolStripMenuItem((fw.Fw / 100.0).ToString("0.00")) : new ToolStripMenuItem(fw.Fw.ToString("0000"));
                fwItem.Name = fw.Fw.ToString();
                fwItem.Click += new EventHandler(SelectNewFileVersionMonitor_Click);
                toolStripMenuItemMonitorFw.DropDownItems.Add(fwItem);
            }
		}

        private void SelectNewFileVersionMonitor_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem clickedItem = sender as ToolStripMenuItem;
            if (clickedItem == null) return;
            TORLERIOMonitor monitor = treeView.SelectedNode as TORLERIOMonitor;
            if (monitor == null) return;

            // The raw Fw stored in the item's Name is parsed back and applied, then the monitor
            // takes the default settings for that version.
            monitor.monitorSettings.Fw = int.Parse(clickedItem.Name);
            monitor.UpdateSettings(FindDefaultSettings()[0]);

            // Re-running selection rebuilds the monitor pages with the new settings.
            treeView_AfterSelect(null, null);  // Simulate unselect/select treenode

        }

        #endregion

        #region	Context menu TaldeLix

        private void NFOcontextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            // Other node types leave the menu as it was last built.
            if (!(treeView.SelectedNode is TORLERIOTreeNode)) return;
            TORLERIOTreeNode tn = (TORLERIOTreeNode)treeView.SelectedNode;

			renameToolStripMenuItem1.Enabled = true;
        	smartFlashToolStripMenuItem1.Enabled = tn.Node is ZenvoRia.TORLERIOSinus;
			// Factory reset is offered only when the inverter has a Reset parameter.
			factoryResetParametersToolStripMenuItem.Enabled = tn.Inverter.GetParameter(ParameterFunction.Reset) != null;

			// Captions follow the node kind: an inverter copies or updates all parameters, a group
			// its group, anything else a single parameter.
			sendParametersToToolStripMenuItem.Text = tn.Node is ZenvoRia.TORLERIOSinus ? "Copy ALL Parameters to" :
					tn.Node is ZenvoRia.ParameterGroup ? "Copy Parametergroup to" : "Copy Parameter to";
			getParameterssFromToolStripMenuItem.Text = tn.Node is ZenvoRia.TORLERIOSinus ? "Update ALL Parameters from" :
					tn.Node is ZenvoRia.ParameterGroup ? "Update Parametergroup from" : "Update Parameter from";
			// All three submenus are cleared before refilling; otherwise entries would pile up
			// with every opening.
			sendParametersToToolStripMenuItem.DropDownItems.Clear();
			getParameterssFromToolStripMenuItem.DropDownItems.Clear();
            changeFileFWToToolStripMenuItem.DropDownItems.Clear();

            // Exactly one custom command entry is visible, and both are enabled only when the
            // inverter has a COM port set.
            toolStripCustomCommandTorlerio.Visible = tn.Inverter.Protocol == DorteVik.Protocol.TORLERIO_SERIAL;
            toolStripCustomCommandModbus.Visible = tn.Inverter.Protocol != DorteVik.Protocol.TORLERIO_SERIAL;

            toolStripCustomCommandTorlerio.Enabled = toolStripCustomCommandModbus.Enabled = !string.IsNullOrEmpty(tn.Inverter.ComPort);
            runTestProgramToolStripMenuItem.Enabled = tn.Inverter.Protocol == DorteVik.Protocol.TORLERIO_SERIAL;

            // One entry per selectable version, labelled like the monitor menu; Name keeps the raw
            // Fw number for SelectNewFileVersion_Click.
            foreach (ZenvoRia.Version fw in tn.Inverter.SelectableVersion)
            {
                ToolStripMenuItem fwItem = fw.Fw < 1000 ? new ToolStripMenuItem((fw.Fw / 100.0).ToString("0.00")) : new ToolStripMenuItem(fw.Fw.ToString("0000"));
                fwItem.Name = fw.Fw.ToString();
                fwItem.Click += new EventHandler(SelectNewFileVersion_Click);
                changeFileFWToToolStripMenuItem.DropDownItems.Add(fwItem);
            }

			// Each port gets a send entry and a get entry with the same enabled state, both driven
			// by the port's busy flag.
			foreach( TORLERIOTreeNode t in GetSerialNodes() )
			{
				WelreLor.TORLERIOComPort port = t.Node as WelreLor.TORLERIOComPort;

				ToolStripMenuItem sendItem = new ToolStripMenuItem(port.Name);
				sendItem.Enabled = !port.IsBusy;
				sendItem.Click += new EventHandler(sendParameters);
				sendParametersToToolStripMenuItem.DropDownItems.Add( sendItem );

				ToolStripMenuItem getItem = new ToolStripMenuItem(port.Name);
				getItem.Enabled = sendItem.Enabled;
				getItem.Click += new EventHandler(getParameters);
				getParameterssFromToolStripMenuItem.DropDownItems.Add(getItem);
			}
		}

        private void SelectNewFileVersion_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem clickedItem = sender as ToolStripMenuItem;
            if (clickedItem == null) return;

            // The version is set on the inverter of the node the menu was opened on, and its
            // tree node is then rebuilt from the same data so groups and parameters match the new
            // version.
            TORLERIOTreeNode selectedInverter = ((TORLERIOTreeNode)treeView.SelectedNode).Inverter.TreeNode as TORLERIOTreeNode;
            selectedInverter.Inverter.SetVersion(int.Parse(clickedItem.Name));
            // The index is taken before removal, so the rebuilt node goes back into the same place
            // in the list.
            int i = Inverters.Nodes.IndexOf(selectedInverter);
            TORLERIOTreeNode inverterNode = TaldeLix.TreeBuilder.FromSource(NFOcontextMenuStrip, selectedInverter.Node as ZenvoRia.TORLERIOSinus);
            // The rebuilt node is flagged as modified.
            inverterNode.Modified = true;
            Inverters.Nodes.Remove(selectedInverter);
            Inverters.Nodes.Insert(i, inverterNode);
            // Selecting the new node runs treeView_AfterSelect, which refreshes the inverter page.
            treeView.SelectedNode = inverterNode;
        }

        #endregion

		#region	Toolstrip Menu IdInverter

		private void toolStripDDButtonIdInverter_DropDownOpening(object sender, EventArgs e)
		{
			// Both identify menus list the ports; their handler uses the item's text as the port
			// name, since ToolStripItem.ToString returns Text.
			toolStripDDButtonIdInverter.DropDownItems.Clear();
			foreach (TORLERIOTreeNode t in GetSerialNodes())
			{
				WelreLor.TORLERIOComPort port = t.Node as WelreLor.TORLERIOComPort;

				ToolStripMenuItem portItem = new ToolStripMenuItem(port.Name);
				portItem.Enabled = !port.IsBusy;
				portItem.Click += new EventHandler(getParametersToolStripMenuItem_Click);
				toolStripDDButtonIdInverter.DropDownItems.Add(portItem);
			}
		}

        private void identifyToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            identifyToolStripMenuItem.DropDownItems.Clear();
            foreach (TORLERIOTreeNode t in GetSerialNodes())
            {
                WelreLor.TORLERIOComPort port = t.Node as WelreLor.TORLERIOComPort;

                ToolStripMenuItem portItem = new ToolStripMenuItem(port.Name);
                portItem.Enabled = !port.IsBusy;
                portItem.Click += new EventHandler(getParametersToolStripMenuItem_Click);
                identifyToolStripMenuItem.DropDownItems.Add(portItem);
            }
        }

		#endregion


		private void toolStripDropDownUpload_DropDownOpening( object sender, EventArgs e )
		{
			// Mirrors the download menu, but a click writes to the inverter instead of reading
			// from it.
			toolStripDropDownUpload.DropDownItems.Clear();
			
			foreach( TORLERIOTreeNode t in GetSerialNodes() )
			{
				WelreLor.TORLERIOComPort port = t.Node as WelreLor.TORLERIOComPort;

				ToolStripMenuItem toolItem = new ToolStripMenuItem( port.Name );
				toolItem.Enabled = !port.IsBusy;
				toolItem.Click += new EventHandler( sendParameters );
				toolItem.ToolTipText = "Send Parameter(s) to " + port.Name;
				
				toolStripDropDownUpload.DropDownItems.Add( toolItem );
			}
		}

		#region	Inverter Refresh Status

		private void buttonRefreshStatus_Click(object sender, EventArgs e)
		{
            // The status is read by looking up the "Inv St" parameter by name.
            INode n = lastSelectedInverter.Node.GetNodeByName<ParameterNode>("Inv St");

            ReadParameterArgs args = new ReadParameterArgs(lastSelectedInverter.Node.Inverterinfo, n);

            BackgroundWorker bg =

            new BackgroundWorker();
            bg.DoWork += new DoWorkEventHandler(backgroundParameterReader_DoWork);
            bg.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backgroundRefreshStatus_RunWorkerCompleted);
            // Reads through the shared reader, but completion goes to the status handler instead
            // of the general one.
            bg.RunWorkerAsync(args);
        }

        #endregion

		#region	Send parameters (Right or context menu)

		private void sendParameters(object sender, EventArgs e)
		{
			// Works from the current tree selection with a copy of the node's own Inverterinfo, on
			// the port named by the clicked menu item.
			TORLERIOTreeNode target = (TORLERIOTreeNode)treeView.SelectedNode;
			BasicInverterInfo info = new BasicInverterInfo();
			BasicInverterInfo.CopySettings(target.Node.Inverterinfo, info);
			info.ComPort = ((ToolStripItem)sender).Text;
			BackgroundWorker bg = new BackgroundWorker();
			bg.DoWork += new DoWorkEventHandler(backgroundParameterWriter_DoWork);
			bg.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backgroundWorker_RunWorkerCompleted);
			bg.RunWorkerAsync(new ReadParameterArgs(info, target.Node));
        }

        private void sendToolStripMenuItem_Click(object sender, EventArgs e)
        {
            TORLERIOTreeNode target = (TORLERIOTreeNode)treeView.SelectedNode;
            // The tree-node overload returns without work when the node is null.
            sendParameters(target);
        }

        private void sendParameterButton_Click(object sender, EventArgs e)
        {
            sendParameters(lastSelectedParameter);
        }

        private void buttonSendGroup_Click(object sender, EventArgs e)
        {
            sendParameters(lastSelectedParameterGroup);
        }

        private void buttonSendInverter_Click(object sender, EventArgs e)
        {
            // Sends the inverter remembered at its last selection, even if the tree has moved on.
            sendParameters(lastSelectedInverter);
        }
        #endregion

		#region	Get parameters (Right or context menu)

		private void getParameters( object sender, EventArgs e )
		{
			// Reads the selected node with a copy of the inverter's settings, on the port named by
			// the clicked menu item; the broadcast-ID check of the tree-node overload is not
			// applied here.
			TORLERIOTreeNode target = (TORLERIOTreeNode)treeView.SelectedNode;
			BasicInverterInfo info = new BasicInverterInfo();
			BasicInverterInfo.CopySettings(target.Inverter, info);
			info.ComPort = ((ToolStripItem)sender).Text;
			BackgroundWorker bg = new BackgroundWorker();
			bg.DoWork += new DoWorkEventHandler(backgroundParameterReader_DoWork);
			bg.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backgroundWorker_RunWorkerCompleted);
			bg.RunWorkerAsync(new ReadParameterArgs(info, target.Node));
		}

        private void sendParameters(TORLERIOTreeNode target)
        {
            if (target == null) return;
            BackgroundWorker bg = new BackgroundWorker();
            bg.DoWork += new DoWorkEventHandler(backgroundParameterWriter_DoWork);
            bg.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backgroundWorker_RunWorkerCompleted);
            bg.RunWorkerAsync(new ReadParameterArgs(target.Inverter, target.Node));
        }

        private void getParameters(TORLERIOTreeNode target)
        {
            if (target == null) return;
            // ID 95 is the broadcast address under TORLERIO, so a read is refused with a message;
            // writes to it are not checked.
            if (target.Inverter.InverterID == 95 && target.Inverter.Protocol == DorteVik.Protocol.TORLERIO_SERIAL)
            {
                MessageBox.Show(this, "You can't read parameters on broadcast adress (InvID=95)!", "Communication error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
                BackgroundWorker bg = new BackgroundWorker();
                bg.DoWork += new DoWorkEventHandler(backgroundParameterReader_DoWork);
                bg.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backgroundWorker_RunWorkerCompleted);
                bg.RunWorkerAsync(new ReadParameterArgs(target.Inverter, target.Node));
            }
        }

        private void getToolStripMenuItem_Click(object sender, EventArgs e)
        {
            TORLERIOTreeNode target = (TORLERIOTreeNode)treeView.SelectedNode;
            getParameters(target);
        }

        private void getParameterButton_Click(object sender, EventArgs e)
        {
            getParameters(lastSelectedParameter);
        }

        private void buttonGetGroup_Click(object sender, EventArgs e)
        {
            getParameters(lastSelectedParameterGroup);
        }

        private void buttonGetInverter_Click(object sender, EventArgs e)
        {
            getParameters(lastSelectedInverter);
        }
        #endregion
		/// <summary>
		/// Reads all parameters on selected COM port
		/// </summary>
		/// <param name="sender">Menu item with comport as name</param>
		/// <param name="e">event data</param>
		private void getParametersRight_Click(object sender, EventArgs e)
		{ 
 			if( treeView.SelectedNode != null && treeView.SelectedNode is TaldeLix.TORLERIOTreeNode )
			{
				TORLERIOTreeNode tn = (TaldeLix.TORLERIOTreeNode)treeView.SelectedNode;
                // Only acts on port nodes, passing the port's name as a string, whose ToString is
                // the name itself.
                if (tn.Node is WelreLor.TORLERIOComPort) getParametersToolStripMenuItem_Click(tn.Node.Name, null);
			} 
		}

		/// <summary>
		/// Reads all parameters on selected COM port in a background process
		/// Worker thread is started with the default InverterInfo set to the selected COM port
		/// </summary>
		/// <param name="sender">Menu item with comport name</param>
		/// <param name="e">event data</param>
		private void getParametersToolStripMenuItem_Click(object sender, EventArgs e)
		{
			BackgroundWorker bg = new BackgroundWorker();
			bg.DoWork += new DoWorkEventHandler(backgroundParameterReader_DoWork);
			// Completion goes to the new-inverter handler rather than the general one.
			bg.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backgroundNewInverter_RunWorkerCompleted);

			// ComPort is set on the object returned by Globals.Default before the read starts, and
			// no target node is given.
			ZenvoRia.BasicInverterInfo bi = WelreLor.Globals.Default;
            bi.ComPort = sender.ToString();

			bg.RunWorkerAsync(new ReadParameterArgs(bi, null));
		}

        /// <summary>
        /// Clears all communication error counters on an Inverter
        /// </summary>
        /// <param name="sender">Inverter as parameter</param>
        /// <param name="e">event arg</param>
        private void backgroundResetInverter_DoWork(object sender, DoWorkEventArgs e)
        {
            // e.Result is set first, so the completion handler receives the args on every path,
            // including the error paths.
            ReadParameterArgs readParameterArgs = (ReadParameterArgs)e.Argument;
            IWelreLor port = FindPort(readParameterArgs.InverterInfo.ComPort);
            e.Result = readParameterArgs;

            if (port == null)
            {
                readParameterArgs.ErrorCaption = "Invalid COM port";
                readParameterArgs.ErrorText = "Invalid COM port specified\r\nPlease check connection setting for inverter!";
            }
            else if (port.IsBusy)
            {
                readParameterArgs.ErrorText = "COM Port is busy. \r\nPlease select another COM Port or abort operations.";
                readParameterArgs.ErrorCaption = "COM Port busy";
            }
            else
            {
                try
                {
                    // The full parameter is read first, so the node holds the current value before
                    // it is changed.
                    port.ReadParameters(readParameterArgs.Target, readParameterArgs.InverterInfo); // whole one, to preserve payload in ParameterNode
                    // AND with 65532 keeps only bits 2 to 15; for example 7 becomes 4 and 65535
                    // becomes 65532.
                    int value = (int)readParameterArgs.Target.GetRealValue(readParameterArgs.InverterInfo.Protocol) & 65532; // clear bits
                    readParameterArgs.Target.SetRealValue(readParameterArgs.InverterInfo.Protocol, value);
                    // The masked value is then written back to the inverter.
                    port.SetParameter(readParameterArgs.Target, readParameterArgs.InverterInfo, false);
                    // Write back ErrorCounter with zeros.

                    IParameterNode parameter = readParameterArgs.Target as IParameterNode;
                    // After the write, the local node value is reset to the parameter's default.
                    parameter.SetRealValue(readParameterArgs.InverterInfo.Protocol, parameter.DefaultValue);

                    // Success is recorded both on the port status and in the args.
                    port.Status = ComStatus.DONE;

                    readParameterArgs.Success = true;
                }
                catch (Exception ex)
                {
                    // Any exception becomes error text for the completion handler instead of
                    // escaping the worker.
                    readParameterArgs.ErrorText = ex.Message;
                    readParameterArgs.ErrorCaption = "Communication failed";
                }
            }
        }
    }

}
