/*
 * Emulates a drive's front keypad for one inverter model. Key presses change the mode, move
 * through the parameter tree, edit a working copy of a value, or send commands and writes to the
 * inverter on BackgroundWorkers. The owner form sets PressedKeys and then calls ProcessKeysDown or
 * ProcessKeysOnUp. GetDisplayText turns the polled status option into CurrentMode flags,
 * StatusLights and the status text, and Update starts a background poll. Initiate must run after
 * Simulation and Comport are set: its first read completes in worker_ConnectCompleted, which
 * prepares the setpoint and starts the owner's timerStatus. All workers lock on this instance so
 * only one port exchange runs at a time, and in Simulation they report success without touching
 * the port.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using WelreLor;
using ZenvoRia;
using ZalroRio;
using DorteVik;
using System.Threading;


namespace DorriLio
{
    /// <summary>
    /// Holds the keypad state for one TORLERIOSinus target and the owning Keyboard form, and turns
    /// key combinations into navigation, edits and inverter commands.
    /// </summary>
    public class KeyboardSimulator
    {
        /// <summary>
        /// Inverter model whose parameter tree is browsed, read and written by every worker.
        /// </summary>
        TORLERIOSinus target;
        /// <summary>
        /// Form that is redrawn through Invalidate and whose timerStatus is stopped and started by
        /// worker_ConnectCompleted.
        /// </summary>
        Keyboard owner;

        #region Main properties
        /// <summary>
        /// When true, every worker returns success without port traffic, and the key handlers set
        /// InverterStatus options and the RUN light themselves.
        /// </summary>
        public bool Simulation { get; set; }
        /// <summary>
        /// Window caption built from the target, for example name + " (" + port + " invID=" + id +
        /// ")".
        /// </summary>
        public string Text
        {
            get { return target.Name + " (" + target.Inverterinfo.ComPort + " invID=" + target.Inverterinfo.InverterID + ")"; }
        }
        /// <summary>
        /// Flag set. The key handlers give PROG_MODE priority over LOCAL_MODE, and LOCAL_MODE over
        /// EXT_MODE. While TUNING_MODE is set, all keys are ignored.
        /// </summary>
        public Modes CurrentMode { get; set; }

        /// <summary>
        /// Node shown on the display, either a ParameterGroup or a ParameterNode; the key handlers
        /// cast it and branch on its type.
        /// </summary>
        public INode SelectedParam { get; set; }

        /// <summary>
        /// While this is Lights.NONE both key handlers return at once, so keys do nothing until
        /// Initiate in simulation or a successful connect sets POWER.
        /// </summary>
        public Lights StatusLights { get; set; }

        /// <summary>
        /// Working copy of the selected node. Up and down keys change only this copy; Enter copies
        /// its RealValue into the real node.
        /// </summary>
        public ParameterNode EditValue { get; set; }
        /// <summary>
        /// Copy of the actual frequency, torque or speed node, chosen by ScaleActFreq from the
        /// operating mode.
        /// </summary>
        public ParameterNode ActFreq { get; set; }
        /// <summary>
        /// Key combination set by the owner before a process call; switch cases match the exact
        /// combination, so an unlisted combination does nothing.
        /// </summary>
        public TORLERIOKeys PressedKeys { get; set; }
        /// <summary>
        /// Lets the caller skip Update while a poll is still running, because RunWorkerAsync on a
        /// busy BackgroundWorker throws InvalidOperationException.
        /// </summary>
        public bool UpdateThreadIsBusy { get { return updateThread.IsBusy; } }
        /// <summary>
        /// Set only when Initiate marked the port busy, so Close releases the port only if this
        /// instance claimed it.
        /// </summary>
        private bool releasePort = false;

        /// <summary>
        /// Last parameter picked directly under a top-level group; pressing Enter on that group
        /// again returns to it instead of to the first child.
        /// </summary>
        private INode lastselectedParam = null;
        /// <summary>
        /// Return point for entering PROG mode from LOCAL or EXT. FindNode and E02 browsing also
        /// store parameters here, not only groups.
        /// </summary>
        private INode lastselectedParamGroup = null;
        /// <summary>
        /// Setpoint parameter shown outside PROG mode; it is rebuilt whenever the operating mode
        /// value changes or a connect completes.
        /// </summary>
        private ParameterNode digitalSetPoint = null;
        private ParameterNode inverterStatus = null;
        private ParameterNode inverterMode = null;
        private ParameterNode inverterActFreq = null;
        private ParameterNode inverterActSpeed = null;
        private ParameterNode inverterActTrq = null;
        /// <summary>
        /// "E-logg" group, read in full while an E02 parameter is selected and after command 2048.
        /// </summary>
        private ParameterGroup inverterElogg = null;
        /// <summary>
        /// Synthetic node spliced into navigation between "cosφ" and "R-stat". Its ID starts with
        /// "X", so worker_WriteParameters sends its value as a command instead of writing a
        /// parameter.
        /// </summary>
        private ParameterNode tuning = null;
        /// <summary>
        /// Last operating mode value seen by GetDisplayText. -1 forces the setpoint to be rebuilt
        /// on the next call, and ScaleActFreq uses the value to pick the actual-value node.
        /// </summary>
        private int oldOpMode = -1;

        /// <summary>
        /// Status, mode and actual values read on every poll.
        /// </summary>
        private List<ParameterNode> updateList = new List<ParameterNode>();
        /// <summary>
        /// Rest of the "Status" group; a poll reads it only while a read-only parameter is
        /// selected.
        /// </summary>
        private List<ParameterNode> updateListExt = new List<ParameterNode>();
        /// <summary>
        /// Reused for every poll, so Update must not be called while it is busy.
        /// </summary>
        private BackgroundWorker updateThread = new BackgroundWorker();
        /// <summary>
        /// Reused for start commands; its callers check IsBusy before starting it.
        /// </summary>
        private BackgroundWorker commandThread = new BackgroundWorker();
        /// <summary>
        /// Runs only the first read from Initiate; its handlers are attached there, not in the
        /// constructor.
        /// </summary>
        private BackgroundWorker initThread = new BackgroundWorker();
        #endregion

        #region External

        /// <summary>
        /// Status parameter whose current option drives the mode flags and lights in
        /// GetDisplayText; simulation code sets its option directly.
        /// </summary>
        public ParameterNode InverterStatus
        {
            get { return inverterStatus; }
            set { inverterStatus = value; }
        }
        /// <summary>
        /// Port wrapper that every worker uses under the instance lock; it must be set before
        /// Initiate when not simulating.
        /// </summary>
        public IWelreLor Comport { get; set; }
        /// <summary>
        /// Firmware version of the selected settings divided by 100, for example 412 gives 4.12.
        /// worker_ConnectCompleted compares it with the inverter's FWCop value.
        /// </summary>
        public double StartFWCop { get; set; }
        #endregion

        /// <summary>
        /// Starts in EXT_MODE with no lights, so keys stay inert until power is shown. Nodes are
        /// looked up by name and function, so the "Motor", "E-logg" and "Status" groups must exist
        /// in the target.
        /// </summary>
        public KeyboardSimulator(TORLERIOSinus Target, Keyboard owner)
        {
            this.owner = owner;

            // Initiate basic values
            CurrentMode = Modes.EXT_MODE;
            StatusLights = Lights.NONE;
            PressedKeys = TORLERIOKeys.NONE;
            target = Target;
            lastselectedParam = target.GetNodeByName<ParameterGroup>("Motor");
            lastselectedParamGroup = target.GetNodeByName<ParameterGroup>("Motor");
            inverterElogg = target.GetNodeByName<ParameterGroup>("E-logg");
            inverterStatus = target.GetParameter(ParameterFunction.StatusNoAck);
            // Falls back to the plain Status parameter when the target has no StatusNoAck
            // parameter.
            if (inverterStatus == null) inverterStatus = target.GetParameter(ParameterFunction.Status);
            digitalSetPoint = DigitalSetpoint.GetDigitalSetpoint(target);
            DigitalSetpoint.PrepDigitalSetpoint(target);
            inverterMode = target.GetParameter(ParameterFunction.Mode);
            SelectedParam = digitalSetPoint;
            inverterActFreq = target.GetParameter(ParameterFunction.FrqAct);
            inverterActSpeed = target.GetParameter(ParameterFunction.SpdAct);
            inverterActTrq = target.GetParameter(ParameterFunction.TrqAct);
            // ActFreq starts as the frequency node until ScaleActFreq picks one by mode.
            ActFreq = new ParameterNode(inverterActFreq);
            // The whole Status group goes into the extended list first. The three actual values
            // are removed below because updateList already reads them on every poll.
            foreach (ParameterNode par in target.GetNodeByName<ParameterGroup>("Status").GetParameters<ParameterNode>()) updateListExt.Add(par);
            // Make update list
            updateList.Add(inverterStatus);
            updateList.Add(inverterMode);
            updateList.Add(inverterActFreq);
            updateList.Add(inverterActTrq);
            updateList.Add(inverterActSpeed);
            updateListExt.Remove(inverterActFreq);
            updateListExt.Remove(inverterActSpeed);
            updateListExt.Remove(inverterActTrq);

            // Both reused workers share worker_ConnectCompleted, so a failed poll or command
            // closes the connection just as a failed connect does.
            updateThread.DoWork += new DoWorkEventHandler(worker_UpdateStatus);
            updateThread.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_ConnectCompleted);
            updateThread.WorkerSupportsCancellation = true;

            commandThread.DoWork += new DoWorkEventHandler(worker_SendCommand);
            commandThread.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_ConnectCompleted);
            commandThread.WorkerSupportsCancellation = true;

            // Marked Ignore and parented to "Motor", so PROG from the tuning entry climbs back to
            // the Motor group.
            this.tuning = new ParameterNode("XXXXX", "Tuning") { Ignore = true };
            this.tuning.Parent = target.GetNodeByName<ParameterGroup>("Motor");
            // One option is added per tune command that has LCD text, with its value cast to
            // short. The final empty option with value 0 means no tuning, because
            // worker_WriteParameters sends only values above 0.
            for (int q = 0; q < target.TuneCommands.Count; q++)
            {
                if (target.TuneCommands[q].LCD != "")
                    tuning.ParameterOptions.Add(new ParameterOption(target.TuneCommands[q].LCD, (short)target.TuneCommands[q].value));
            }
            tuning.ParameterOptions.Add(new ParameterOption("", 0));
        }

        #region Keyboard processing
        /// <summary>
        /// Finds a specified node. 
        /// </summary>
        /// <param name="skipGroups">False if search until next parameter definition, True if search until next parameter.</param>
        /// <param name="forward">True if search forward, false if backward.</param>
        private void FindNode(bool skipGroups, bool forward)
        {
            // While an E02 parameter is selected, FWD and REV do nothing; UP and DOWN step through
            // those entries instead.
            if (SelectedParam is ParameterNode)
                if (!String.IsNullOrEmpty((SelectedParam as ParameterNode).ID) && (SelectedParam as ParameterNode).ID.Substring(0, 3) == "E02") return;
            // Splices the tuning node into the Motor ring. Forward from "cosφ" or backward from
            // "R-stat" lands on it, and leaving it goes forward to "R-stat" or backward to "cosφ".
            // Every other node steps to its NextNode or PreviousNode.
            if (((SelectedParam is ParameterNode && SelectedParam.Name == "cosφ") && forward) || (SelectedParam is ParameterNode && SelectedParam.Name == "R-stat" && !forward))
                SelectedParam = tuning;
            else if ((SelectedParam is ParameterNode && SelectedParam.Name == "Tuning") & forward)
                SelectedParam = tuning.Parent.GetNodeByName<ParameterNode>("R-stat");
            else if ((SelectedParam is ParameterNode && SelectedParam.Name == "Tuning") && !forward)
                SelectedParam = tuning.Parent.GetNodeByName<ParameterNode>("cosφ");
            else SelectedParam = forward ? SelectedParam.NextNode : SelectedParam.PreviousNode;
            // Only parameters whose group sits directly under the target are remembered for the
            // group's Enter key.
            if (SelectedParam.Parent.Parent == target) lastselectedParam = SelectedParam;
            if (SelectedParam is ParameterGroup)
            {
                // The "SI Control" group is never shown: the search recurses one more step in the
                // same direction.
                if (SelectedParam.Name == "SI Control") FindNode(skipGroups, forward);
                if (skipGroups)
                {
                    string str = SelectedParam.Name;
                    // Mode-specific groups are skipped unless their name equals the mode
                    // parameter's text. For example, when the mode reads "Speed", landing on
                    // "Torque" recurses to the next node. SHIFT navigation passes skipGroups false
                    // and shows them all.
                    if ((str == "Freque" || str == "PI-reg" || str == "Torque" || str == "Speed" || str == "Hidden") && inverterMode.ToString() != str) FindNode(true, forward);
                }
            }
            // Runs after any recursion as well, so EditValue and the return point always match the
            // node finally reached.
            EditValue = new ParameterNode(SelectedParam);
            lastselectedParamGroup = SelectedParam;
        }

        /// <summary>
        /// Handles a key release. The active mode picks the branch: PROG, then LOCAL, then EXT.
        /// Nothing happens while no light is on or tuning is running.
        /// </summary>
        public void ProcessKeysOnUp()
        {
            if (StatusLights == Lights.NONE || (CurrentMode & Modes.TUNING_MODE) == Modes.TUNING_MODE)
                return; // Do nothing
            if ((CurrentMode & Modes.PROG_MODE) == Modes.PROG_MODE)
            {
                switch (PressedKeys)
                {
                    case TORLERIOKeys.ENTER:
                        // On a group, Enter descends to the remembered parameter if it belongs to
                        // this group, otherwise to the group's first child.
                        if (SelectedParam is ParameterGroup)
                        {
                            ParameterGroup group = SelectedParam as ParameterGroup;
                            lastselectedParamGroup = group;
                            if (lastselectedParam.Parent == SelectedParam) SelectedParam = lastselectedParam;
                            else SelectedParam = group.TreeNode.FirstChild;
                            EditValue = new ParameterNode(SelectedParam as ParameterNode);
                            lastselectedParam = SelectedParam;
                        }
                        else if (SelectedParam is ParameterNode)
                        {
                            ParameterNode node = SelectedParam as ParameterNode;
                            // On a parameter, Enter writes only when the edit differs from the
                            // node's value. The node is updated at once, and a new node built from
                            // EditValue is written in the background; simulation skips the write.
                            if (EditValue.RealValue != node.RealValue)
                            {
                                node.RealValue = EditValue.RealValue;
                                BackgroundWorker bgw = new BackgroundWorker();
                                bgw.DoWork += new DoWorkEventHandler(worker_WriteParameters);
                                bgw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_ConnectCompleted);
                                ParameterNode t = new ParameterNode(EditValue);
                                if (!Simulation) bgw.RunWorkerAsync(new ReadParameterArgs(target, t));

                            }
                        }
                        break;
                    // SHIFT+ENTER on an E02 entry jumps to the first error parameter and sends
                    // command 2048. After sending, worker_SendCommand reads the whole E-logg
                    // group.
                    case TORLERIOKeys.SHIFT | TORLERIOKeys.ENTER:
                        if (SelectedParam is ParameterNode)
                        {
                            ParameterNode p = SelectedParam as ParameterNode;
                            if (p.ID.Substring(0, 3) == "E02")
                            {
                                SelectedParam = target.GetParameter(ParameterFunction.FirstError);
                                this.lastselectedParam = SelectedParam;
                                BackgroundWorker bgw = new BackgroundWorker();
                                bgw.DoWork += new DoWorkEventHandler(worker_SendCommand);
                                bgw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.worker_ConnectCompleted);
                                bgw.RunWorkerAsync(new SendCommandArgs(this.target, new Command(2048)));
                            }
                        }
                        break;
                    // PROG climbs one level. At a top-level group it leaves PROG mode and shows
                    // the digital setpoint.
                    case TORLERIOKeys.PROG:
                        if (SelectedParam.Parent == target)
                        {
                            CurrentMode &= ~Modes.PROG_MODE;
                            SelectedParam = digitalSetPoint;
                            EditValue = new ParameterNode(SelectedParam);
                        }
                        else
                        {
                            SelectedParam = SelectedParam.Parent;
                            EditValue = new ParameterNode(SelectedParam);
                        }
                        break;
                    // Plain REV/FWD skip inactive mode groups; the SHIFT variants below show them,
                    // while "SI Control" is skipped in both.
                    case TORLERIOKeys.REV:
                        FindNode(true, false);
                        break;
                    case TORLERIOKeys.FWD:
                        FindNode(true, true);
                        break;
                    case TORLERIOKeys.REV | TORLERIOKeys.SHIFT:
                        FindNode(false, false);
                        break;
                    case TORLERIOKeys.FWD | TORLERIOKeys.SHIFT:
                        FindNode(false, true);
                        break;
                    // In the E02 list UP moves to the previous entry but not past the group's
                    // first child. Otherwise it increments the working copy.
                    case TORLERIOKeys.UP:
                        if (SelectedParam is ParameterNode)
                        {
                            if ((SelectedParam as ParameterNode).ID.Substring(0, 3) == "E02")
                            {
                                if (SelectedParam.PreviousNode != null && SelectedParam != SelectedParam.Parent.TreeNode.FirstChild) SelectedParam = SelectedParam.PreviousNode;
                                EditValue = new ParameterNode(SelectedParam);
                                lastselectedParamGroup = SelectedParam;
                            }
                            else EditValue.Increase();
                            owner.Invalidate();
                        }
                        break;
                    case TORLERIOKeys.DOWN:
                        if (SelectedParam is ParameterNode)
                        {
                            ParameterNode node = SelectedParam as ParameterNode;
                            if (node.ID.Substring(0, 3) == "E02")
                            {
                                // DOWN moves to the next E02 entry only when the current entry's
                                // HighValue is above 0.
                                if (SelectedParam.NextNode != null) if (node.HighValue > 0) SelectedParam = SelectedParam.NextNode;
                                EditValue = new ParameterNode(SelectedParam);
                                lastselectedParamGroup = SelectedParam;
                            }
                            else EditValue.Decrease();
                            owner.Invalidate();
                        }
                        break;
                    case TORLERIOKeys.SHIFT | TORLERIOKeys.UP:
                        if (SelectedParam is ParameterNode)
                        {
                            EditValue.IncreaseFast();
                            owner.Invalidate();
                        }
                        break;
                    case TORLERIOKeys.SHIFT | TORLERIOKeys.DOWN:
                        if (SelectedParam is ParameterNode)
                        {
                            EditValue.DecreaseFast();
                            owner.Invalidate();
                        }
                        break;
                    // SHIFT+PROG leaves PROG mode from any depth straight to the setpoint.
                    case TORLERIOKeys.SHIFT | TORLERIOKeys.PROG:
                        SelectedParam = digitalSetPoint;
                        EditValue = new ParameterNode(SelectedParam);
                        CurrentMode &= ~Modes.PROG_MODE;
                        break;
                }
            }
            else if ((CurrentMode & Modes.LOCAL_MODE) == Modes.LOCAL_MODE)
            {
                switch (PressedKeys)
                {
                    // In LOCAL mode the arrows edit the working copy of the digital setpoint;
                    // nothing is sent until a start command carries it.
                    case TORLERIOKeys.UP:
                        EditValue.Increase();
                        owner.Invalidate();
                        break;
                    case TORLERIOKeys.DOWN:
                        EditValue.Decrease();
                        owner.Invalidate();
                        break;
                    case TORLERIOKeys.SHIFT | TORLERIOKeys.UP:
                        EditValue.IncreaseFast();
                        owner.Invalidate();
                        break;
                    case TORLERIOKeys.SHIFT | TORLERIOKeys.DOWN:
                        EditValue.DecreaseFast();
                        owner.Invalidate();
                        break;
                    case TORLERIOKeys.PROG:
                        while (lastselectedParamGroup.Parent != target) lastselectedParamGroup = lastselectedParamGroup.Parent;
                        SelectedParam = lastselectedParamGroup;
                        EditValue = new ParameterNode(SelectedParam);
                        CurrentMode |= Modes.PROG_MODE;
                        break;
                    case TORLERIOKeys.SHIFT | TORLERIOKeys.PROG:
                        CurrentMode |= Modes.PROG_MODE;
                        SelectedParam = lastselectedParamGroup;
                        EditValue = new ParameterNode(SelectedParam);
                        break;
                    // SHIFT+STOP sends mode command 2 through worker_SetMode and switches the
                    // flags to EXT at once; simulation also shows "Ext Stby".
                    case TORLERIOKeys.SHIFT | TORLERIOKeys.STOP:
                        BackgroundWorker bw2 = new BackgroundWorker();
                        bw2.DoWork += new DoWorkEventHandler(worker_SetMode);
                        bw2.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_ConnectCompleted);
                        bw2.RunWorkerAsync(new SendCommandArgs(target, new Command(02)));
                        CurrentMode &= ~Modes.LOCAL_MODE;
                        CurrentMode |= Modes.EXT_MODE;
                        if (Simulation)
                            InverterStatus.SetOption("Ext Stby");
                        break;
                    // STOP sends mode command 1 only while the RUN light is on.
                    case TORLERIOKeys.STOP:
                        if ((StatusLights & Lights.RUN) == Lights.RUN)
                        {
                            BackgroundWorker bw = new BackgroundWorker();
                            bw.DoWork += new DoWorkEventHandler(worker_SetMode);
                            bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_ConnectCompleted);
                            bw.RunWorkerAsync(new SendCommandArgs(target, new Command(01)));
                            if (Simulation)
                            {
                                InverterStatus.SetOption("Stop");
                                StatusLights &= ~Lights.RUN;
                            }
                        }
                        break;
                    // Plain FWD and REV send command 0 at once; in simulation they mark the drive
                    // stopped.
                    case TORLERIOKeys.FWD:
                        BackgroundWorker bwf = new BackgroundWorker();
                        bwf.DoWork += new DoWorkEventHandler(worker_SendCommand);
                        bwf.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_ConnectCompleted);
                        bwf.RunWorkerAsync(new SendCommandArgs(target, new Command(0)));
                        if (Simulation)
                        {
                            InverterStatus.SetOption("Stop");
                            StatusLights &= ~Lights.RUN;
                        }
                        break;
                    case TORLERIOKeys.REV:
                        BackgroundWorker bw1 = new BackgroundWorker();
                        bw1.DoWork += new DoWorkEventHandler(worker_SendCommand);
                        bw1.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_ConnectCompleted);
                        bw1.RunWorkerAsync(new SendCommandArgs(target, new Command(0)));
                        if (Simulation)
                        {
                            InverterStatus.SetOption("Stop");
                            StatusLights &= ~Lights.RUN;
                        }
                        break;
                    // SHIFT+FWD starts with command 257 only when the drive is not running and
                    // commandThread is idle. Direction carries the setpoint, which
                    // worker_SendCommand writes before sending. For example, 25.7 becomes 25.
                    case TORLERIOKeys.FWD | TORLERIOKeys.SHIFT:
                        if ((StatusLights & Lights.RUN) != Lights.RUN && !commandThread.IsBusy)
                        {
                            SendCommandArgs sca = new SendCommandArgs(target, new Command(257));
                            sca.Direction = (int)EditValue.RealValue;
                            commandThread.RunWorkerAsync(sca);
                            if (Simulation)
                            {
                                InverterStatus.SetOption("Acc");
                                StatusLights |= Lights.RUN;
                            }
                        }
                        break;
                    // The reverse start negates the setpoint and truncates it to short, so 25.7
                    // becomes -25.
                    case TORLERIOKeys.REV | TORLERIOKeys.SHIFT:
                        if ((StatusLights & Lights.RUN) != Lights.RUN && !commandThread.IsBusy)
                        {
                            SendCommandArgs sca = new SendCommandArgs(target, new Command(257));
                            sca.Direction = (short)-EditValue.RealValue;
                            commandThread.RunWorkerAsync(sca);
                            if (Simulation)
                            {
                                StatusLights |= Lights.RUN;
                                InverterStatus.SetOption("Acc");
                            }
                        }
                        break;
                    case TORLERIOKeys.ENTER:
                        // With FAIL lit, Enter re-reads the Status parameter in the background.
                        // Otherwise it commits the edited setpoint to the node locally, without
                        // writing it to the inverter.
                        if ((StatusLights & Lights.FAIL) == Lights.FAIL)
                        {
                            BackgroundWorker w = new BackgroundWorker();
                            w.DoWork += new DoWorkEventHandler(worker_ReadParameters);
                            w.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_ConnectCompleted);
                            w.RunWorkerAsync(new ReadParameterArgs(target, target.GetParameter(ParameterFunction.Status)));
                        }
                        else
                            if (SelectedParam is ParameterNode)
                                (SelectedParam as ParameterNode).RealValue = EditValue.RealValue;
                        break;
                }
            }
            else if ((CurrentMode & Modes.EXT_MODE) == Modes.EXT_MODE)
            {
                // EXT mode accepts only PROG, STOP and Enter; STOP sends mode command 1 and
                // switches the flags to LOCAL.
                switch (PressedKeys)
                {
                    case TORLERIOKeys.PROG:
                        while (lastselectedParamGroup.Parent != target) lastselectedParamGroup = lastselectedParamGroup.Parent;
                        SelectedParam = lastselectedParamGroup;
                        EditValue = new ParameterNode(SelectedParam);
                        CurrentMode |= Modes.PROG_MODE;
                        break;
                    case TORLERIOKeys.SHIFT | TORLERIOKeys.PROG:
                        CurrentMode |= Modes.PROG_MODE;
                        SelectedParam = lastselectedParamGroup;
                        EditValue = new ParameterNode(SelectedParam);
                        break;
                    case TORLERIOKeys.STOP:
                        BackgroundWorker bw = new BackgroundWorker();
                        bw.DoWork += new DoWorkEventHandler(worker_SetMode);
                        bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_ConnectCompleted);
                        bw.RunWorkerAsync(new SendCommandArgs(target, new Command(01)));
                        CurrentMode &= ~Modes.EXT_MODE;
                        CurrentMode |= Modes.LOCAL_MODE;
                        if (Simulation)
                        {
                            InverterStatus.SetOption("Stop");
                            StatusLights &= ~Lights.RUN;
                        }
                        break;
                    case TORLERIOKeys.ENTER:
                        if ((StatusLights & Lights.FAIL) == Lights.FAIL)
                        {
                            BackgroundWorker w = new BackgroundWorker();
                            w.DoWork += new DoWorkEventHandler(worker_ReadParameters);
                            w.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_ConnectCompleted);
                            w.RunWorkerAsync(new ReadParameterArgs(target, target.GetParameter(ParameterFunction.Status)));
                        }
                        break;
                }
            }
        }
        /// <summary>
        /// Handles a key press. In PROG mode only value edits are accepted, and in LOCAL mode edits
        /// plus unshifted FWD/REV starts, with the same checks as the shifted starts on release.
        /// </summary>
        public void ProcessKeysDown()
        {
            if (StatusLights == Lights.NONE || (CurrentMode & Modes.TUNING_MODE) == Modes.TUNING_MODE)
                return; // Do nothing
            if ((CurrentMode & Modes.PROG_MODE) == Modes.PROG_MODE)
            {
                switch (PressedKeys)
                {
                    case TORLERIOKeys.UP:
                        if (SelectedParam is ParameterNode)
                        {
                            EditValue.Increase();
                            owner.Invalidate();
                        }
                        break;
                    case TORLERIOKeys.DOWN:
                        if (SelectedParam is ParameterNode)
                        {
                            EditValue.Decrease();
                            owner.Invalidate();
                        }
                        break;
                    case TORLERIOKeys.SHIFT | TORLERIOKeys.UP:
                        if (SelectedParam is ParameterNode)
                        {
                            EditValue.IncreaseFast();
                            owner.Invalidate();
                        }
                        break;
                    case TORLERIOKeys.SHIFT | TORLERIOKeys.DOWN:
                        if (SelectedParam is ParameterNode)
                        {
                            EditValue.DecreaseFast();
                            owner.Invalidate();
                        }
                        break;
                }
            }
            else if ((CurrentMode & Modes.LOCAL_MODE) == Modes.LOCAL_MODE)
            {
                switch (PressedKeys)
                {
                    case TORLERIOKeys.UP:
                        EditValue.Increase();
                        owner.Invalidate();
                        break;
                    case TORLERIOKeys.DOWN:
                        EditValue.Decrease();
                        owner.Invalidate();
                        break;
                    case TORLERIOKeys.SHIFT | TORLERIOKeys.UP:
                        EditValue.IncreaseFast();
                        owner.Invalidate();
                        break;
                    case TORLERIOKeys.SHIFT | TORLERIOKeys.DOWN:
                        EditValue.DecreaseFast();
                        owner.Invalidate();
                        break;
                    case TORLERIOKeys.FWD:
                        if ((StatusLights & Lights.RUN) != Lights.RUN && !commandThread.IsBusy)
                        {
                            SendCommandArgs sca = new SendCommandArgs(target, new Command(257));
                            sca.Direction = (int)EditValue.RealValue;
                            commandThread.RunWorkerAsync(sca);
                            if (Simulation)
                            {
                                StatusLights |= Lights.RUN;
                                InverterStatus.SetOption("Acc");
                            }
                        }
                        break;
                    case TORLERIOKeys.REV:
                        if ((StatusLights & Lights.RUN) != Lights.RUN && !commandThread.IsBusy)
                        {
                            SendCommandArgs sca = new SendCommandArgs(target, new Command(257));
                            // Same truncation as the release handler: a setpoint of 30.9 starts
                            // reverse with Direction -30.
                            sca.Direction = (short)-EditValue.RealValue;
                            commandThread.RunWorkerAsync(sca);
                            if (Simulation)
                            {
                                StatusLights |= Lights.RUN;
                                InverterStatus.SetOption("Acc");
                            }
                        }
                        break;
                }
            }
        }
        /// <summary>
        /// Updates mode flags and lights from the current status option, then returns the status
        /// text. When the mode value changes, the setpoint is rebuilt, and the working copy is
        /// reset unless in PROG mode.
        /// </summary>
        public string GetDisplayText()
        {
            ParameterOption po = InverterStatus.CurrentOption();
            int mode = (int)inverterMode.RealValue;
            if (oldOpMode != mode)
            {
                DigitalSetpoint.PrepDigitalSetpoint(target);
                digitalSetPoint = DigitalSetpoint.GetDigitalSetpoint(target);
                if (!((CurrentMode & Modes.PROG_MODE) == Modes.PROG_MODE))
                    EditValue = new ParameterNode(digitalSetPoint);
                oldOpMode = mode;
            }
            // TUNE and WAIT follow the status option on every call; EXT and LOC switch the
            // LOCAL/EXT pair only when set.
            if (po.TUNE) CurrentMode |= Modes.TUNING_MODE; else CurrentMode &= ~Modes.TUNING_MODE;
            if (po.WAIT) CurrentMode |= Modes.WAIT; else CurrentMode &= ~Modes.WAIT;
            if (po.EXT)
            {
                CurrentMode |= Modes.EXT_MODE;
                CurrentMode &= ~Modes.LOCAL_MODE;
            }
            if (po.LOC)
            {
                CurrentMode |= Modes.LOCAL_MODE;
                CurrentMode &= ~Modes.EXT_MODE;
            }

            // On the first call that sees ACK while FAIL is off, the display returns to the
            // setpoint and PROG mode ends. Later calls keep FAIL lit without moving again, and
            // FAIL clears once ACK is gone.
            if (po.ACK)
            {
                if ((StatusLights & Lights.FAIL) != Lights.FAIL)
                {
                    SelectedParam = digitalSetPoint;
                    EditValue = new ParameterNode(SelectedParam);
                    CurrentMode &= ~Modes.PROG_MODE;
                    StatusLights |= Lights.FAIL;
                }

            }
            else StatusLights &= ~Lights.FAIL;

            // Outside simulation, RUN is lit when the actual frequency is above 0 or the option
            // reports SIORUN; in simulation the key handlers own this light.
            if (!Simulation)
            {
                if (inverterActFreq.RealValue > 0.0 || po.SIORUN)
                    StatusLights |= Lights.RUN;
                else
                    StatusLights &= ~Lights.RUN;
            }

            // Run, stop, acceleration and ret states get a LOCAL or EXT text. With neither mode
            // flag set, or any other option, the option's own text is returned.
            if (po.SIORUN)
            {
                if ((CurrentMode & Modes.LOCAL_MODE) == Modes.LOCAL_MODE) return ("Final fr");
                if ((CurrentMode & Modes.EXT_MODE) == Modes.EXT_MODE) return ("Ext Run");
            }
            else if (po.SIOSTOP)
            {
                if ((CurrentMode & Modes.LOCAL_MODE) == Modes.LOCAL_MODE) return ("Stop");
                if ((CurrentMode & Modes.EXT_MODE) == Modes.EXT_MODE) return ("Ext Stby");
            }
            else if (po.SIOACC)
            {
                if ((CurrentMode & Modes.LOCAL_MODE) == Modes.LOCAL_MODE) return ("Acc");
                if ((CurrentMode & Modes.EXT_MODE) == Modes.EXT_MODE) return ("Ext Acc");
            }
            else if (po.SIORET)
            {
                if ((CurrentMode & Modes.LOCAL_MODE) == Modes.LOCAL_MODE) return ("Ret");
                if ((CurrentMode & Modes.EXT_MODE) == Modes.EXT_MODE) return ("Ext Ret");
            }
            return po.ToString();
        }

        /// <summary>
        /// Picks the actual-value node by operating mode: 0 or 1 gives frequency, 2 torque, 3
        /// speed. Any other value, including -1, leaves ActFreq unchanged.
        /// </summary>
        public void ScaleActFreq()
        {
            if (oldOpMode == 0 || oldOpMode == 1)
            {
                ActFreq = new ParameterNode(inverterActFreq);
            }
            else if (oldOpMode == 2)
            {
                ActFreq = new ParameterNode(inverterActTrq);
            }
            else if (oldOpMode == 3)
            {
                ActFreq = new ParameterNode(inverterActSpeed);
            }
        }
        #endregion

        /// <summary>
        /// Starts one poll of the whole target through worker_UpdateStatus; the caller must check
        /// UpdateThreadIsBusy first.
        /// </summary>
        public void Update()
        {
            updateThread.RunWorkerAsync(new ReadParameterArgs(target, target));
        }

        #region Utility threads
        /// <summary>
        /// Attaches the init worker's handlers on each call. In simulation it only lights POWER and
        /// sets oldOpMode to -1 so the next GetDisplayText rebuilds the setpoint. Otherwise it
        /// claims the port and reads the Mode parameter, and worker_ConnectCompleted finishes the
        /// connect.
        /// </summary>
        public void Initiate()
        {
            StartFWCop = (target.SelectedVersion.Fw / 100.0);
            initThread.DoWork += new DoWorkEventHandler(worker_ReadParameters);
            initThread.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_ConnectCompleted);
            initThread.WorkerSupportsCancellation = true;

            if (Simulation)
            {
                StatusLights |= Lights.POWER;
                oldOpMode = -1;
                owner.Invalidate();
            }
            else
            {
                if (Comport != null)
                {
                    Comport.SetBusy(true);
                    releasePort = true;
                }
                initThread.RunWorkerAsync(new ReadParameterArgs(target, target.GetParameter(ParameterFunction.Mode)));
            }
        }
        /// <summary>
        /// CancelAsync only raises the cancellation flag. The loop then pumps messages every 100 ms
        /// until the update and init workers finish, so their completion handlers can run on the UI
        /// thread, and then releases the port if this instance claimed it.
        /// </summary>
        public void Close()
        {
            if (initThread.IsBusy) initThread.CancelAsync();
            while (updateThread.IsBusy || initThread.IsBusy)
            {
                Application.DoEvents();
                Thread.Sleep(100);
            }
            if (releasePort) Comport.SetBusy(false);
        }
        /// <summary>
        /// Result and Success are set before the simulation return, so a simulated read completes
        /// as a success. The lock keeps this read from running alongside other workers on the same
        /// port.
        /// </summary>
        private void worker_ReadParameters(object sender, DoWorkEventArgs e)
        {
            ReadParameterArgs rda = (ReadParameterArgs)e.Argument;
            e.Result = rda;
            rda.Success = true;
            if (Simulation) return;
            lock (this)
            {

                List<ParameterNode> readparams = rda.Target.GetParameters<ParameterNode>();
                // When the only parameter read has ID "E00E8", the SioErr parameter is added so
                // both come back in one exchange.
                if (readparams.Count == 1 && readparams[0].ID == "E00E8")
                    readparams.Add(target.GetParameter(ParameterFunction.SioErr));
                try
                {

                    Comport.ReadParameters(readparams, rda.InverterInfo);
                }
                catch
                {
                    // Any exception marks failure, which makes worker_ConnectCompleted report the
                    // error and close.
                    rda.Success = false;
                }
            }
        }
        private void worker_WriteParameters(object sender, DoWorkEventArgs e)
        {
            ReadParameterArgs rda = (ReadParameterArgs)e.Argument;
            e.Result = rda;
            rda.Success = true;
            if (Simulation) return;
            lock (this)
            {
                try
                {
                    ParameterNode p = rda.Target as ParameterNode;
                    // An ID starting with "X" is the tuning node. Its value is sent as a command
                    // only while the drive is not running and the value is above 0, and
                    // TUNING_MODE then blocks the keys until GetDisplayText clears it from the
                    // status option.
                    if (p.ID.StartsWith("X"))
                    {
                        if ((StatusLights & Lights.RUN) != Lights.RUN && p.RealValue > 0)
                        {
                            Comport.SendCommand(new Command((int)p.RealValue), target);
                            CurrentMode |= Modes.TUNING_MODE;
                        }
                    }
                    else
                    {
                        // Other parameters are written normally; the last argument is the negation
                        // of Globals.ShowHiddenParameters.
                        Comport.SetParameter(rda.Target, rda.InverterInfo, !Globals.ShowHiddenParameters);
                    }
                }
                catch
                {
                    rda.Success = false;
                }
            }
        }
        private void worker_SendCommand(object sender, DoWorkEventArgs e)
        {
            SendCommandArgs rda = (SendCommandArgs)e.Argument;
            e.Result = rda;
            rda.Success = true;
            if (Simulation) return;
            lock (this)
            {
                try
                {
                    // Command 257 first writes Direction into a node built from the digital
                    // setpoint, with the setpoint as its parent, and lights RUN; then the command
                    // itself is sent.
                    if (rda.CommandToSend.value == 257)
                    {
                        ParameterNode p = new ParameterNode(digitalSetPoint);
                        p.Parent = digitalSetPoint;
                        p.RealValue = rda.Direction;
                        StatusLights |= Lights.RUN;
                        Comport.SetParameter(p, rda.InverterInfo, false);
                    }
                    Comport.SendCommand(rda.CommandToSend, target);
                    if (rda.CommandToSend.value == 2048)
                        Comport.ReadParameters(inverterElogg, rda.InverterInfo);
                }
                catch (UnexpectedResponseException)
                {
                    MessageBox.Show(owner, "You got an unexpected response. Make sure you have RUN-signal enabled on the inverter.", "Communication error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                catch (Exception)
                {
                    rda.Success = false;
                }
            }
        }
        private void worker_SetMode(object sender, DoWorkEventArgs e)
        {
            SendCommandArgs rda = (SendCommandArgs)e.Argument;
            e.Result = rda;
            rda.Success = true;
            if (Simulation) return;
            lock (this)
            {
                try
                {
                    // Mode command 1 switches the flags to LOCAL before the request is sent. The
                    // command value is cast directly to SIProtocol.MODE.
                    if (rda.CommandToSend.value == 1)
                    {
                        CurrentMode |= Modes.LOCAL_MODE;
                        CurrentMode &= ~Modes.EXT_MODE;
                    }
                    Comport.GoToMode(target, (SIProtocol.MODE)rda.CommandToSend.value);

                }
                catch (Exception)
                {
                    rda.Success = false;
                }
            }
        }
        private void worker_UpdateStatus(object sender, DoWorkEventArgs e)
        {
            ReadParameterArgs rda = (ReadParameterArgs)e.Argument;
            e.Result = rda;
            rda.Success = true;
            if (Simulation) return;
            lock (this)
            {
                try
                {
                    // Extra reads follow the selection: an E02 entry refreshes the whole E-logg
                    // group, and a read-only parameter refreshes the rest of the Status group.
                    // updateList is read on every poll.
                    if (SelectedParam is ParameterNode)
                    {
                        ParameterNode p = SelectedParam as ParameterNode;
                        if (p.ID.Substring(0, 3) == "E02")
                            Comport.ReadParameters(inverterElogg, rda.InverterInfo);
                        else if(p.ReadOnly) Comport.ReadParameters(updateListExt, rda.InverterInfo);
                    }
                    Comport.ReadParameters(updateList, rda.InverterInfo);
                }
                catch
                {
                    rda.Success = false;
                }
            }
        }
        /// <summary>
        /// Shared completion for every worker, run on the UI thread. A result that is neither
        /// argument type counts as a failure. On failure it stops polling, shows an error, marks
        /// the port DONE and calls Close.
        /// </summary>
        private void worker_ConnectCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e != null)
            {
                bool result = false;
                if (e.Result is ReadParameterArgs) result = (e.Result as ReadParameterArgs).Success;
                if (e.Result is SendCommandArgs) result = (e.Result as SendCommandArgs).Success;
                if (!result)
                {
                    owner.timerStatus.Stop();
                    MessageBox.Show(owner, "Could not connect to inverter!", "Communication error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    Comport.Status = ComStatus.DONE;
                    Close();
                }
                else
                {
                    StatusLights |= Lights.POWER;
                    // A stopped timer marks the first success after connecting. The setpoint is
                    // then rebuilt and selected, and the firmware is checked before polling
                    // starts.
                    if (!owner.timerStatus.Enabled)
                    {
                        DigitalSetpoint.PrepDigitalSetpoint(target); // New digital setpoints for mode changes
                        digitalSetPoint = DigitalSetpoint.GetDigitalSetpoint(target);
                        SelectedParam = digitalSetPoint;
                        EditValue = new ParameterNode(digitalSetPoint);
                        oldOpMode = -1;
                        // When the settings' firmware is newer than the inverter's FWCop value,
                        // for example 4.12 against 4.10, a warning is shown and the connection
                        // closes without starting the timer; in simulation this never closes.
                        if (this.StartFWCop > target.GetParameter(ParameterFunction.FWCop).RealValue && !Simulation)
                        {
                            MessageBox.Show(owner, "Firmware version of the connected inverter differ from that of your inverter settings.\r\nThis may cause unexpected results in simulation and is not recommended.\r\nPlease correctly identify inverter before simulation.", "Firmware error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            Close();
                        }
                        else
                            owner.timerStatus.Start();

                    }
                }
            }
            // Redraws after every completion, whether it succeeded or failed.
            owner.Invalidate();
        }
        #endregion
    }
}
