/*
 * Runs the main window's serial-link jobs on background workers and handles their results in
 * completion handlers. Each DoWork handler gets an args object, looks up its COM port with
 * FindPort, and stops early if the port is missing or busy. Otherwise it does the read, write,
 * mode change or command. It records success, or an error caption and text, in that same object,
 * which is also the worker's result. The completion handlers then show a warning, rebuild the
 * event-log branch of the tree, update the status label or add a newly identified drive. Menu
 * handlers launch keypad simulation, test, calibration, flash and factory-reset actions, and a
 * small state machine starts, pauses and resumes live monitors.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Threading;
using System.Collections.Generic;
using System.Xml.Serialization;

using WelreLor;
using ZenvoRia;
using ZalroRio;
using DorteVik;
using DorriLio.Dialogs;
using TaldeLix;
using DorbeVex;

namespace DorriLio
{
    public partial class DorriLio : Form, ZalroRio.IUpdate
    {
        #region Parameter background workers
        /// <summary>
        /// Writes the target parameter or group to the drive. The args object is stored as the
        /// result before any check, so the completion handler always receives it, even after an
        /// early error. Errors are never thrown out of the worker; they are turned into
        /// ErrorCaption and ErrorText, and Success stays false unless the write returns normally.
        /// </summary>
        private void backgroundParameterWriter_DoWork(object sender, DoWorkEventArgs e)
        {
            ReadParameterArgs p = (ReadParameterArgs)e.Argument;

            WelreLor.IWelreLor comPort = FindPort(p.InverterInfo.ComPort);
            e.Result = p;
            if (comPort == null)
            {
                p.ErrorCaption = "Invalid COM port";
                p.ErrorText = "Invalid COM port specified\r\nPlease check connection setting for inverter!";
            }
            else if (comPort.IsBusy)
            {
                p.ErrorText = "COM Port is busy. \r\nPlease select another COM Port or abort operations.";
                p.ErrorCaption = "COM Port busy";
            }
            else
            {
                try
                {
                    // The last argument is the inverse of the show-hidden setting, so the write is
                    // called with true only when hidden parameters are not shown.
                    comPort.SetParameter(p.Target, p.InverterInfo, !Globals.ShowHiddenParameters);
                    // The port is set back to Idle only after a write that completes; on an
                    // exception the catch below leaves Status as the failed call left it.
                    comPort.Status = ComStatus.UNUSED;
                    p.Success = true;
                }
                catch (Exception ex)
                {
                    p.ErrorText = ex.Message;
                    p.ErrorCaption = "Communication failed";
                }
            }
        }

        /// <summary>
        /// Sends one control command through SendCommand. An UnexpectedResponseException gets its
        /// own message about the RUN signal, which is why it is caught before the general
        /// Exception. Any other failure, including the mode-mismatch exception raised in
        /// SendCommand, passes its message straight to the user.
        /// </summary>
        private void backgroundCommandSender_DoWork(object sender, DoWorkEventArgs e)
        {
            SendCommandArgs p = (SendCommandArgs)e.Argument;
            WelreLor.IWelreLor comPort = FindPort(p.InverterInfo.ComPort);
            e.Result = p;
            if (comPort == null)
            {
                p.ErrorCaption = "Invalid COM port";
                p.ErrorText = "Invalid COM port specified\r\nPlease check connection setting for inverter!";
            }
            else if (comPort.IsBusy)
            {
                p.ErrorCaption = "COM Port busy";
                p.ErrorText = "COM Port is busy. \r\nPlease select another COM Port or abort operations.";
            }
            else
            {
                try
                {
                    SendCommand(p, comPort);
                    p.Success = true;
                }
                catch (UnexpectedResponseException)
                {
                    p.ErrorText = "You got an unexpected response. Make sure you have RUN-signal enabled on the inverter.";
                    p.ErrorCaption = "Communication failed";
                }
                catch (Exception ex)
                {
                    p.ErrorText = ex.Message;
                    p.ErrorCaption = "Communication failed";
                }
            }

        }

        /// <summary>
        /// Switches the drive to another protocol mode. The command value is cast directly to
        /// SIProtocol.MODE, so the caller must put a valid mode number in CommandToSend.value.
        /// </summary>
        private void backgroundExtMode_DoWork(object sender, DoWorkEventArgs e)
        {
            SendCommandArgs p = (SendCommandArgs)e.Argument;
            WelreLor.IWelreLor comPort = FindPort(p.InverterInfo.ComPort);
            e.Result = p;
            if (comPort == null)
            {
                p.ErrorCaption = "Invalid COM port";
                p.ErrorText = "Invalid COM port specified\r\nPlease check connection setting for inverter!";
            }
            else if (comPort.IsBusy)
            {
                p.ErrorCaption = "COM Port busy";
                p.ErrorText = "COM Port is busy. \r\nPlease select another COM Port or abort operations.";
            }
            else
            {
                try
                {
                    comPort.GoToMode(p.InverterInfo, (SIProtocol.MODE)p.CommandToSend.value);
                    comPort.Status = ComStatus.UNUSED;
                    p.Success = true;
                }
                catch (Exception ex)
                {
                    p.ErrorText = ex.Message;
                    p.ErrorCaption = "Communication failed";
                }
            }
        }


        /// <summary>
        /// Reads parameters from a drive. With a non-null Target it only reads that target. With a
        /// null Target it first identifies the drive: it finds a responding ID and reads the Cop
        /// and DSP firmware versions. It then picks the first default parameter set whose
        /// ValidFirmware accepts those versions, prepares it and makes it the Target before the
        /// full read.
        /// </summary>
        private void backgroundParameterReader_DoWork(object sender, DoWorkEventArgs e)
        {
            ReadParameterArgs p = (ReadParameterArgs)e.Argument;
            WelreLor.IWelreLor comPort = FindPort(p.InverterInfo.ComPort);
            e.Result = p;
            // The log-clear setting is saved here and written back on exit.
            bool oldLogClear = Globals.LogClearBeforeStart;
            bool targetIsFind = false;

            if (comPort == null)
            {
                p.ErrorCaption = "Invalid COM port";
                p.ErrorText = "Invalid COM port specified\r\nPlease check connection setting for inverter!";
                Globals.LogClearBeforeStart = oldLogClear;
                return;
            }

            // The log is cleared before the busy check, so a busy port still has its log cleared
            // when the setting is on.
            if(Globals.LogClearBeforeStart) comPort.ClearLog();
            if (comPort.IsBusy)
            {
                p.ErrorText = "COM Port is busy. \r\nPlease select another COM Port or abort operations.";
                p.ErrorCaption = "COM Port busy";
                return;
            }

            // A null Target is the request to identify an unknown drive; targetIsFind later forces
            // the full read to include hidden parameters.
            if (p.Target == null)
            {
                targetIsFind = true;
                // find target
                ParameterNode pCopVersion = new ParameterNode(ParameterFunction.FWCop.TORLERIOSerialID, "Cop Version", "", "", 0, "", true) { ModbusID = ParameterFunction.FWCop.ModbusId };
                ParameterNode pDspVersion = new ParameterNode(ParameterFunction.FWDsp.TORLERIOSerialID, "DSP Version", "", "", 0, "", true) { ModbusID = ParameterFunction.FWDsp.ModbusId };
                // Directed identify is used only when the setting allows it and the protocol is
                // TORLERIO_SERIAL; otherwise the ID range is scanned.
                if (Globals.IdentifyWithP2P &&  Globals.Protocol == Protocol.TORLERIO_SERIAL ) // can use P2P to identify
                {  // id is 0 for directed communication
                    p.InverterInfo.InverterID = 0;
                    try { comPort.ReadParameters(pCopVersion, p.InverterInfo); }
                    catch (Exception) 
                    { 
                        pCopVersion.InverterID = 0; 
                        p.ErrorText = "No inverter responded to identify!";
                        p.ErrorCaption = "Identify failed"; 
                        return; 
                    }                    
                } else
                {   // scan for id
                    comPort.LogText += "\r\nScanning for inverters using range " + Globals.IdentifyStart + " to " + Globals.IdentifyStop;
                    // Stops at the first ID whose Cop version read does not throw. If no ID
                    // answers, the loop ends with IdentifyStop still set, and the DSP read below
                    // then fails and reports that identify failed.
                    for (int id = Globals.IdentifyStart; id <= Globals.IdentifyStop; id++)
                    {
                        p.InverterInfo.InverterID = id;
                        try { comPort.ReadParameters(pCopVersion, p.InverterInfo); }
                        catch { continue; };
                        break;
                    }
                }
                // The DSP version read must go to the same drive that answered the Cop version
                // read.
                pDspVersion.InverterID = pCopVersion.InverterID;
                try { comPort.ReadParameters(pDspVersion, p.InverterInfo); }
                catch
                {
                    p.ErrorText = "No inverter responded to identify!";
                    p.ErrorCaption = "Identify failed";
                    return;
                }

                List<TORLERIOSinus> inverterDefaultList = FindDefaultSettings();
                // Only the first default set that accepts both firmware values is used; the break
                // after a successful setup ends the search.
                foreach (TORLERIOSinus inverterTarget in inverterDefaultList)
                {
                    if (inverterTarget.ValidFirmware(pCopVersion.Value, pDspVersion.Value))
                    {
                        // A Cop version of zero is treated as unknown, so the firmware falls back
                        // to the first selectable version of the matching default set.
                        p.InverterInfo.Fw = (pCopVersion.RealValue == 0) ? inverterTarget.SelectableVersion[0].Fw: pCopVersion.Value;
                        TreeBuilder.FromSource(NFOcontextMenuStrip, inverterTarget);
                        inverterTarget.Inverterinfo = p.InverterInfo;
                        // Both parameter collections are reset to their defaults, so the target
                        // starts from known values before the full read below fills in what the
                        // drive reports.
                        foreach (ParameterNode par in inverterTarget.GetAllParameters<ParameterNode>()) par.RealValue = par.DefaultValue;
                        foreach (ParameterNode par in inverterTarget.GetParameters<ParameterNode>()) par.RealValue = par.DefaultValue;

                        // With a zero Cop version the inverter ID is taken from the default value
                        // of the InverterId parameter set just above, which is why this must come
                        // after the reset loops.
                        if (pCopVersion.RealValue == 0) inverterTarget.Inverterinfo.InverterID = (int)inverterTarget.GetParameter(ParameterFunction.InverterId).RealValue;
                        ParameterNode fwDsp = inverterTarget.GetParameter(ParameterFunction.FWDsp);
                        if (fwDsp != null) 
                            fwDsp.RealValue = pDspVersion.RealValue;

                        comPort.LogText += "\r\nCop version: " + pCopVersion.RealValue;
                        comPort.LogText += "\r\nDsp version: " + pDspVersion.RealValue;

                        comPort.LogText += "\r\nReading HW Config";
                        try
                        {
                            // HW config and status are read before the target is accepted. If
                            // either read fails, identify fails and p.Target stays null.
                            comPort.ReadParameters(inverterTarget.GetParameter(ParameterFunction.HWConfig));
                            comPort.LogText += "\r\nReading Status";
                            comPort.ReadParameters(inverterTarget.GetParameter(ParameterFunction.Status));
                        }
                        catch
                        {
                            p.ErrorText = "No inverter responded to identify!";
                            p.ErrorCaption = "Identify failed";
                            return;
                        }
                        p.Target = inverterTarget;
                        break;
                    }
                }
                // Still null means no default set accepted the firmware pair, for example after
                // only one of the two processors was flashed.
                if (p.Target == null)
                {
                    p.ErrorText = "Found no matching default inverter setting to base parameter list upon for Inverter ID=" + p.InverterInfo.InverterID + ".\r\nIf you recently flashed firmware make sure you flashed both DSP and CoProcessor.\r\nUpdate TORLERIO Sinus Manager to latest version";
                    p.ErrorCaption = "Identify failed";
                    return;
                }
            }


            try
            {
                // After an identify the read always includes hidden parameters; otherwise it
                // follows the show-hidden setting.
                comPort.ReadParameters(p.Target, p.InverterInfo, (targetIsFind || Globals.ShowHiddenParameters));
                comPort.Status = ComStatus.UNUSED;
                p.Success = true;
            }
            catch (Exception ex)
            {
                p.ErrorText = ex.Message;
                p.ErrorCaption = "Communication failed";
            }
            Globals.LogClearBeforeStart = oldLogClear;
        }

        #endregion
        #region Control background workers
        /// <summary>
        /// Handles the result of backgroundCommandSender. On failure it turns auto refresh off for
        /// that drive and shows the error. After a fault reset it rebuilds the event-log branch of
        /// the tree from the log that SendCommand re-read.
        /// </summary>
        private void backgroundCommandSender_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e != null)
            {
                SendCommandArgs p = (SendCommandArgs)e.Result;
                if (!p.Success)
                {
                    p.Inverter.Inverter.AutoRefresh = false;
                    MessageBox.Show(this, p.ErrorText, p.ErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }

                else
                {
                    // test if send command was fault reset, then we need to update event log
                    // could perhaps use event, but this saved ~50 lines of source code
                    if (p.CommandToSend.value == (int)Commands.EraseElogg)
                    {
                        // get eventlog data
                        // update events on tree
                        BaseNode inverter = p.Inverter.Node as BaseNode;
                        // The event-log group is found by its name, so a drive whose tree has no
                        // "E-logg" group is simply left unchanged.
                        ParameterGroup pg = inverter.GetNodeByName<ParameterGroup>("E-logg");
                        if (pg != null)
                        {
                            TORLERIOTreeNode n = pg.TreeNode as TORLERIOTreeNode;
                            if (n != null)
                            {
                                // The branch is cleared and rebuilt from scratch, so entries that
                                // vanished after the reset do not stay visible.
                                n.Nodes.Clear();
                                bool restEmpty = false;
                                foreach (ParameterNode child in pg.Childs)
                                {
                                    // Parent is set on every child, including the ones skipped
                                    // below.
                                    child.Parent = pg;
                                    // The first "E02" entry whose HighValue is zero marks the end
                                    // of the used log. It and every later "E02" and "E04" entry
                                    // are skipped. Example: with E0201 at 5 and E0202 at 0, only
                                    // E0201 and the entries before E0202 are added, plus any later
                                    // entries that start with neither prefix.
                                    if (!String.IsNullOrEmpty(child.ID) && child.ID.Substring(0, 3) == "E02" && (child.HighValue == 0 || restEmpty))
                                    {
                                        restEmpty = true;
                                        continue;
                                    }
                                    if (restEmpty && !String.IsNullOrEmpty(child.ID) && child.ID.Substring(0, 3) == "E04") continue;

                                    TreeBuilder.FromSource(NFOcontextMenuStrip, n.Nodes, child);
                                }                                
                            }

                        }
                    }
                }
            }
            // The tree selection handler runs again after every command, whether it succeeded or
            // not.
            treeView_AfterSelect(null, null);
        }

        /// <summary>
        /// Adds a drive found by an identify read to the tree. The node text is built from HW
        /// config, Cop firmware and port. With neither parameter present it becomes "Type unknown
        /// (FW 0) on COM3". The node is marked modified with no file name and then put into label
        /// edit, so the user can rename it at once.
        /// </summary>
        private void backgroundNewInverter_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            ReadParameterArgs p = (ReadParameterArgs)e.Result;
            if (p.Success)
            {
                TORLERIOSinus defaultInverter = (p.Target as TORLERIOSinus);
                // The firmware version chosen during identify is applied to the default set before
                // its tree node is built.
                defaultInverter.SetVersion(p.InverterInfo.Fw);

                TORLERIOTreeNode node = TreeBuilder.FromSource(NFOcontextMenuStrip, defaultInverter);

                string type = node.GetParameter(ParameterFunction.HWConfig) == null ? "Type unknown" : node.GetParameter(ParameterFunction.HWConfig).ToString();
                string fw = node.GetParameter(ParameterFunction.FWCop) == null ? "0" : node.GetParameter(ParameterFunction.FWCop).ToString();
                node.Text = type + " (FW " + fw + ") on " + p.InverterInfo.ComPort;
                node.Inverter.Name = node.Text;
                node.Inverter.FileName = "";
                if (node.GetParameter(ParameterFunction.InverterId) != null)
                {
                    node.Inverter.InverterID = node.GetParameter(ParameterFunction.InverterId).Value;
                }
                node.Modified = true;
                Inverters.Nodes.Add(node);

                node.EnsureVisible();
                treeView.SelectedNode = node;
                node.BeginEdit();
            }
            else
            {
                MessageBox.Show(this, p.ErrorText, p.ErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);

            }


        }

        /// <summary>
        /// Shared completion handler for parameter reads and writes, the factory reset and the
        /// SioErr follow-up read. After a successful read of a full drive that has a FirstError
        /// parameter, it rebuilds the event-log branch with the same trimming rule used after a
        /// fault reset. Failures are only reported with a warning.
        /// </summary>
        private void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            ReadParameterArgs p = (ReadParameterArgs)e.Result;
            if (p.Success)
            {
                if (p.Target is BaseNode)
                {
                    // update events on tree
                    BaseNode inverter = p.Target as BaseNode;
                    if (inverter.GetParameter(ParameterFunction.FirstError) != null)
                    {

                        ParameterGroup pg = inverter.GetNodeByName<ParameterGroup>("E-logg");
                        if (pg != null)
                        {
                            TORLERIOTreeNode n = pg.TreeNode as TORLERIOTreeNode;
                            if (n != null)
                            {
                                n.Nodes.Clear();
                                bool restEmpty = false;
                                foreach (ParameterNode child in pg.Childs)
                                {
                                    child.Parent = pg;
                                    if (!String.IsNullOrEmpty(child.ID) && child.ID.Substring(0, 3) == "E02" && (child.HighValue == 0 || restEmpty))
                                    {
                                        restEmpty = true;
                                        continue;
                                    }
                                    if (restEmpty && !String.IsNullOrEmpty(child.ID) && child.ID.Substring(0, 3) == "E04") continue;

                                    TreeBuilder.FromSource(NFOcontextMenuStrip, n.Nodes, child);
                                }

                            }

                        }
                    }
                }
            }
            else
            {
                MessageBox.Show(this, p.ErrorText, p.ErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);

            }
            treeView_AfterSelect(null, null);
        }

        /// <summary>
        /// Handles a periodic status read. The decoded status value is written into the drive's
        /// Status parameter. The label and the auto-refresh check box change only when this drive
        /// is the one last selected, and a failed read turns auto refresh off.
        /// </summary>
        private void backgroundRefresh_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            ReadParameterArgs p = (ReadParameterArgs)e.Result;
            TORLERIOSinus inverter = p.InverterInfo as TORLERIOSinus;
            if (!p.Success) inverter.AutoRefresh = false;

            ParameterNode pStatus = inverter.GetParameter(ParameterFunction.Status);
            // The raw target value is decoded with the drive's own protocol before it is stored.
            if (pStatus != null) pStatus.RealValue = p.Target.GetRealValue(inverter.Protocol);

            if (lastSelectedInverter.Node == inverter)
            {
                labelStatus.Text = p.Target.ToString();
                checkBoxAutorefreshStatus.Checked = inverter.AutoRefresh;
            }

        }

        /// <summary>
        /// The Verify flag picks the success text, so a flash without verify tells the user that
        /// the firmware was not checked.
        /// </summary>
        private void backgroundFlashCoP_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            FlashCopParameterArgs p = (FlashCopParameterArgs)e.Result;
            if (p.Success)
            {
                if (p.Verify) MessageBox.Show(this, "Successfully verified firmware.", "Firmware verified OK", MessageBoxButtons.OK, MessageBoxIcon.Information);
                else MessageBox.Show(this, "Successfully flashed firmware.\r\nFirmware not verified!", "Firmware flashed OK", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                MessageBox.Show(this, p.ErrorText, p.ErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            treeView_AfterSelect(null, null);
        }

        private void backgroundFlashDSP_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            FlashDSPParameterArgs p = (FlashDSPParameterArgs)e.Result;
            if (p.Success) MessageBox.Show(this, "Successfully flashed firmware on " + p.COMPort, "Firmware flashed OK", MessageBoxButtons.OK, MessageBoxIcon.Information);
            else
            {
                MessageBox.Show(this, p.ErrorText, p.ErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            treeView_AfterSelect(null, null);
        }

        /// <summary>
        /// Handles a manual status read. When the status text is "Sio Fail", it starts a second
        /// reader for the SioErr parameter, and that reader's result goes through
        /// backgroundWorker_RunWorkerCompleted.
        /// </summary>
        private void backgroundRefreshStatus_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            ReadParameterArgs p = (ReadParameterArgs)e.Result;
            TORLERIOSinus inverter = p.InverterInfo as TORLERIOSinus;
            if (!p.Success) MessageBox.Show(this, p.ErrorText, p.ErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);

            if (lastSelectedInverter.Node == inverter) labelStatus.Text = p.Target.ToString();

            // check if status = sio err; then read SioErr parameter
            if (p.Target.ToString() == "Sio Fail")
            {
                // SioErr is looked up by name from the root of the status parameter's tree; the
                // follow-up read uses the same inverter info as the status read.
                INode pSioErr = p.Target.RootNode.GetNodeByName<ParameterNode>("SioErr");
                ReadParameterArgs args = new ReadParameterArgs(p.InverterInfo, pSioErr);
                System.ComponentModel.BackgroundWorker backgroundParameterReader;
                backgroundParameterReader = new System.ComponentModel.BackgroundWorker();
                backgroundParameterReader.DoWork += new DoWorkEventHandler(backgroundParameterReader_DoWork);
                backgroundParameterReader.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backgroundWorker_RunWorkerCompleted);
                backgroundParameterReader.RunWorkerAsync(args);
            }

        }
        #endregion

        #region commands and tuning
        /// <summary>
        /// Runs on the worker thread and signals every failure by throwing;
        /// backgroundCommandSender_DoWork turns the exception into the message shown. For the mode
        /// command it first checks that the cached mode still matches the drive and writes the
        /// digital setpoint. It then sends the command, waits 200 ms and re-reads the status.
        /// </summary>
        private void SendCommand(SendCommandArgs p, WelreLor.IWelreLor comPort)
        {
            if (p.CommandToSend.value == (int)Commands.DigitalSetpoint)
            {
                // if changing mode we need to check the mode first (mode could have been changed by for example a touch panel
                // if mode is not correct then stop and warn user
                ParameterNode pMode = p.Inverter.GetParameter(ParameterFunction.Mode);
                if (pMode == null) throw (new Exception("Can't find parameter Mode!"));
                // The cached mode is kept before the read so a mode changed on the drive itself is
                // detected. The read also stores the new value, so a retry after this error
                // passes.
                double oldMode = pMode.RealValue;
                comPort.ReadParameters(pMode, p.InverterInfo);
                if (oldMode != pMode.RealValue)
                {
                    throw new Exception("The Control\\Mode you have selected differ from that of the inverter.\r\nValue is now updated, please try again.");
                }
                comPort.SetParameter(DigitalSetpoint.GetDigitalSetpoint(p.Inverter.Inverter), p.InverterInfo, false);
            }
            comPort.SendCommand(p.CommandToSend, p.InverterInfo);
            // Gives the drive time to act on the command before the status is read back.
            Thread.Sleep(200);
            comPort.ReadParameters(p.Inverter.GetParameter(ParameterFunction.Status), p.InverterInfo);
            // if the command is a fault reset we need to re get the log
            if (p.CommandToSend.value == (int)Commands.EraseElogg)
            {
                // After the fault reset the whole event-log group is read again, which the
                // completion handler then uses to rebuild the tree.
                comPort.ReadParameters(p.Inverter.Node.GetNodeByName<ParameterGroup>("E-logg"), p.InverterInfo);
            }

        }

        /// <summary>
        /// Runs a tuning sequence and blocks until it ends. It switches to tuning mode and polls
        /// "Inv St" once a second while its current option has WAIT set. It then sends the tuning
        /// command and polls while TUNE is set. Finally it reads the Motor and event-log groups so
        /// the tuned values and any new faults are loaded. The loops end only when the flags clear
        /// or a read throws.
        /// </summary>
        private void PerformTuning(SendCommandArgs p, WelreLor.IWelreLor comPort)
        {
            comPort.GoToMode(p.InverterInfo, SIProtocol.MODE.TUNING);
            System.Threading.Thread.Sleep(2000);
            ParameterNode pInvSt = p.Inverter.Node.GetNodeByName<ParameterNode>("Inv St");
            comPort.ReadParameters(pInvSt, p.InverterInfo);
            while (pInvSt.CurrentOption().WAIT)
            {
                System.Threading.Thread.Sleep(1000);
                comPort.ReadParameters(pInvSt, p.InverterInfo);
            }
            comPort.SendCommand(p.CommandToSend, p.InverterInfo);
            System.Threading.Thread.Sleep(2000);
            comPort.ReadParameters(pInvSt, p.InverterInfo);
            while (pInvSt.CurrentOption().TUNE)
            {
                System.Threading.Thread.Sleep(1000);
                comPort.ReadParameters(pInvSt, p.InverterInfo);
            }
            comPort.ReadParameters(p.Inverter.Node.GetNodeByName<ParameterGroup>("Motor"), p.InverterInfo);
            comPort.ReadParameters(p.Inverter.Node.GetNodeByName<ParameterGroup>("E-logg"), p.InverterInfo);

        }
        #endregion

        #region Menus stuff

        /// <summary>
        /// Opens the keypad simulator for the drive of the selected node. OldGui picks the classic
        /// or the v2 dialog. Any exception while creating or showing it is reported as firmware too
        /// old, with no further detail.
        /// </summary>
        private void simulateToolStripMenuItem_Click(object sender, EventArgs e)
        {
            TORLERIOSinus inverter = null;
            if (treeView.SelectedNode != null)
            {
                if (treeView.SelectedNode is TORLERIOTreeNode)
                {
                    TORLERIOTreeNode n = (TORLERIOTreeNode)treeView.SelectedNode;
                    inverter = n.Inverter;
                }
            }
            if (inverter != null)
            {
                try
                {
                    Keyboard k = WelreLor.Globals.OldGui ? new Keyboard(inverter) : new Dialogs.Keyboardv2(inverter);
                    k.Show();
                }
                catch
                {
                    MessageBox.Show(this, "The firmware appears to be too old for keyboard simulation. Firmware versions above 420 is recommended.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }

        private void runTestProgramToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (treeView.SelectedNode != null)
            {
                if (treeView.SelectedNode is TORLERIOTreeNode)
                {
                    TORLERIOTreeNode n = (TORLERIOTreeNode)treeView.SelectedNode;
                    RunTestProgramDialog r = new RunTestProgramDialog(n.Inverter);
                    r.Show(this);
                }
            }
        }

        private void voltageCalibrationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (treeView.SelectedNode != null)
            {
                if (treeView.SelectedNode is TaldeLix.TORLERIOTreeNode)
                {
                    TaldeLix.TORLERIOTreeNode n = (TaldeLix.TORLERIOTreeNode)treeView.SelectedNode;
                    VoltageCalibration r = new VoltageCalibration(n.Inverter);
                    r.Show(this);
                }
            }
        }

        /// <summary>
        /// Picks a flash wizard from the Cop firmware version, read over a new port object built
        /// from the default settings. A COM-port node gives only its port name; a drive node copies
        /// all its connection settings. Below 5000 the smart flash wizard opens with the selected
        /// drive, or the first default set, preselected. At 5100 or more with flashing over ADI
        /// enabled, the G3 wizard opens. Any other value, such as 5050, opens the optimal wizard.
        /// </summary>
        private void smartFlashToolStripMenuItem_Click(object sender, EventArgs e)
        {

            BasicInverterInfo bii = Globals.Default;
            TORLERIOSinus inverter = null;
            if (treeView.SelectedNode != null)
            {
                if (treeView.SelectedNode is TORLERIOTreeNode)
                {
                    TORLERIOTreeNode n = (TORLERIOTreeNode)treeView.SelectedNode;
                    bii = Globals.Default;
                    if (n.Node is WelreLor.TORLERIOComPort) bii.ComPort = n.Node.Name;
                    else
                    {
                        BasicInverterInfo.CopySettings(n.Inverter, bii);
                        inverter = n.Inverter;
                    }
                }
            }
            ParameterNode pCopVersion = new ParameterNode(ParameterFunction.FWCop.TORLERIOSerialID, "Cop Version", "", "", 0, "", true) { ModbusID = ParameterFunction.FWCop.ModbusId };
            try
            {
                IWelreLor port;
                port = new WelreLor.TORLERIOComPort(bii.ComPort);
                port.ReadParameters(pCopVersion, bii);
            }
            catch (Exception) 
            {
                MessageBox.Show("No device found. Please check deafult COM settings!", "No response", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return; 
            }
            if (pCopVersion.Value < 5000)
            {
                // ask to set version manually
                SmartFlashWizard f = new SmartFlashWizard(this, bii);
                // preselect version:
                f.Source = (inverter == null) ? FindDefaultSettings()[0] : inverter;
                f.ShowDialog(this);
            }
            else
            {
                if (pCopVersion.Value >= 5100 && Globals.FwUpdateOverAdi)
                {
                    // Enhanced Optimal Flasher
                    Dialogs.OptimalG3FlashWizard owf = new Dialogs.OptimalG3FlashWizard(this, bii);
                    owf.ShowDialog(this);
                } else
                {
                    Form owf = new OptimalFlashWizard(this, bii);
                    owf.ShowDialog(this);
                }
            }
        }

        /// <summary>
        /// Asks for confirmation and then runs the drive's Reset parameter on a background worker.
        /// Nothing happens when the drive has no Reset parameter. The result is handled like a
        /// normal parameter read, so errors appear as a warning box.
        /// </summary>
        private void factoryResetParametersToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(this,"Are you sure you want to reset inverter to default factory settings?", "Reset Inverter", MessageBoxButtons.YesNo,MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.No) return;
            TORLERIOTreeNode treenode = (TORLERIOTreeNode)treeView.SelectedNode;
            if (treenode.Inverter == null) return;
            ZenvoRia.ParameterNode p;
            
            p = treenode.Inverter.GetParameter(ParameterFunction.Reset);
            if(p!=null)
            {
                System.ComponentModel.BackgroundWorker backgroundParameterWriter;
                backgroundParameterWriter = new System.ComponentModel.BackgroundWorker();
                backgroundParameterWriter.DoWork += new DoWorkEventHandler(backgroundResetInverter_DoWork);
                backgroundParameterWriter.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backgroundWorker_RunWorkerCompleted);
                backgroundParameterWriter.RunWorkerAsync(new ReadParameterArgs (treenode.Inverter, p));
            }            

        }
        #endregion

        #region monitor stuff
        /// <summary>
        /// Puts the selected tree node into label edit.
        /// </summary>
        private void renameToolStripMenuItem_Click(object sender, EventArgs e)
        {
            treeView.SelectedNode.BeginEdit();
        }

        /// <summary>
        /// Steps the selected monitor through its states and returns false when it cannot start, so
        /// the caller can switch to the settings tab. From STOPPED it needs at least one enabled
        /// channel and a free, valid port before it resets the plot and starts the monitor's
        /// background worker. From STARTED it goes to PAUSED and from PAUSED back to STARTED; these
        /// two only change Status and never restart the worker.
        /// </summary>
        bool StartPause()
        {
            TORLERIOMonitor n = treeView.SelectedNode as TORLERIOMonitor;
            if (n == null) return false;
            switch (n.Status)
            {
                case MonitorStatus.STOPPED:
                    if (n.EnabledChannels == 0)
                    {
                        MessageBox.Show("Please select some parameters to monitor under the \"Monitor Settings\" tab.", "Channels missing", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return false;
                    }
                    // The port is looked up again on every start, so a changed setting in the
                    // monitor settings takes effect on the next run.
                    n.ComPort = FindPort(n.monitorSettings.ComPort);
                    if (n.ComPort == null)
                    {
                        MessageBox.Show("Please adjust connection setting under the \"Monitor Settings\" tab.", "Invalid COM port", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return false;
                    }
                    if (n.ComPort.IsBusy)
                    {
                        MessageBox.Show("COM Port is busy. \r\nPlease abort select another COM Port or abort operations.", "COM Port busy", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return false;
                    }
                    n.Plot.Reset();
                    n.Plot.Start();
                    n.Status = MonitorStatus.STARTED;
                    n.SelectedImageIndex = 8;
                    n.ImageIndex = 8;
                    n.backgroundWorker.RunWorkerAsync();
                    break;
                case MonitorStatus.STARTED:
                    n.Plot.Stop();
                    n.Status = MonitorStatus.PAUSED;
                    break;
                case MonitorStatus.PAUSED:
                    n.Plot.Start();
                    n.Status = MonitorStatus.STARTED;
                    break;
            }
            return true;
        }
        
        /// <summary>
        /// On a successful start, pause or resume it refreshes the toolbar buttons and shows the
        /// plot tab; on failure it shows the settings tab, where the problem named in the warning
        /// can be fixed.
        /// </summary>
        private void toolStripButtonStartStop_Click(object sender, EventArgs e)
        {
            if (treeView.SelectedNode is TORLERIOMonitor)
            {
                if (StartPause())
                {
                    SetMonitorButtons((TORLERIOMonitor)treeView.SelectedNode);                    
                    tabControl.SelectedTab = tabPageMonitor;
                }
                else
                    tabControl.SelectedTab = tabPageMonitorSettings;
            }
        }

        /// <summary>
        /// Stops the selected monitor through its own Stop method and then refreshes the buttons,
        /// so a later start goes through the full checks in StartPause again.
        /// </summary>
        private void toolStripButtonStop_Click(object sender, EventArgs e)
        {
            if (treeView.SelectedNode is TORLERIOMonitor)
            {
                ((TORLERIOMonitor)treeView.SelectedNode).Stop();
                SetMonitorButtons((TORLERIOMonitor)treeView.SelectedNode);
            }
        }

        /// <summary>
        /// Zoom buttons act only when a monitor node is selected; otherwise nothing happens.
        /// </summary>
        private void toolStripButtonZoomIn_Click(object sender, EventArgs e)
        {
            if (treeView.SelectedNode is TORLERIOMonitor)
            {
                ((TORLERIOMonitor)treeView.SelectedNode).ZoomIn();
            }
        }

        private void toolStripButtonZoomOut_Click(object sender, EventArgs e)
        {
            if (treeView.SelectedNode is TORLERIOMonitor)
            {
                ((TORLERIOMonitor)treeView.SelectedNode).ZoomOut();
            }
        }
        #endregion
    }
}
