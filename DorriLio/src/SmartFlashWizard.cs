/*
 * Runs a step-by-step firmware update for an inverter's coprocessor, its DSP or both, driving a
 * wizard control whose page events pass control from one page to the next. The start page checks
 * that the chosen hex files parse and stores the choices in Globals. The detect page's background
 * worker tries, in order, a direct sync, a software reset and then (for the coprocessor) a
 * hardware reset, and the outcome selects the programming page or a manual jumper page. After the
 * coprocessor is flashed, the DSP stage may loop back through detection. The fields port,
 * flashCopArg, flashDspArg, didHWCopReset and triedSWDspReset carry state between these steps, so
 * the pages must run in the order the wizard drives them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Media;
using System.Windows.Forms;
using WelreLor;
using TaldeLix.Wizard;
using IntelHex;
using DorriLio.Properties;
using ZenvoRia;
using ZalroRio;
using DorbeVex;
using DorbeVex.flashing;

namespace DorriLio
{
    public partial class SmartFlashWizard : Form
    {
        /// <summary>
        /// Chains to the owner constructor, which runs InitializeComponent first, so the title set
        /// here replaces the designer's default text.
        /// </summary>
        public SmartFlashWizard(DorriLio owner, IInverterInfo source)
            : this(owner as Form)
        {
            this.inverter = source;
            Text = (inverter == null ? "FW update" : "FW update on " + inverter.ComPort);        
        }

        private IInverterInfo inverter;

        private IInverterInfo InverterSetting
        {
            get
            {
                // With no inverter given, the global default settings supply the COM port and
                // protocol used throughout.
                return (inverter != null ? inverter : Globals.Default);
            }
        }
        public TORLERIOSinus Source { get; set; }
        public SmartFlashJobs CurrentJob
        {
            get
            {
                // Anything other than Both or Coprocessor counts as DSP.
                if (radioButtonBoth.Checked)
                    return SmartFlashJobs.BOTH_COP_AND_DSP;
                if (radioButtonCoProcessor.Checked)
                    return SmartFlashJobs.ONLY_COP;
                return SmartFlashJobs.ONLY_DSP;
            }
            set
            {
                // Each button is set explicitly, so the getter reads back exactly the value
                // assigned.
                radioButtonBoth.Checked = (value == SmartFlashJobs.BOTH_COP_AND_DSP);
                radioButtonCoProcessor.Checked = (value == SmartFlashJobs.ONLY_COP);
                radioButtonDSP.Checked = (value == SmartFlashJobs.ONLY_DSP);

            }
        }

        private FlashCopParameterArgs flashCopArg = null;
        private FlashDSPParameterArgs flashDspArg = null;
        private IWelreLor port = null;

        /// <summary>
        /// Set by the worker only when the coprocessor synced after a hardware reset; the DSP page
        /// reads it to decide whether to rerun detection.
        /// </summary>
        bool didHWCopReset = false;
        /// <summary>
        /// Limits the automatic software-reset retry for the DSP to one attempt per run; it is
        /// cleared when a new run starts.
        /// </summary>
        bool triedSWDspReset = false;

        public SmartFlashWizard(Form owner)
        {
            Owner = owner;
            InitializeComponent();
        }

        private void SmartFlashWizard_Load(object sender, EventArgs e)
        {
            CurrentJob = Globals.SmartJob;
            fileSelectCoProcessor.FileName = Globals.CopFile;
            fileSelectDSP.FileName = Globals.DSPFile;
            // Called by hand so the Next button matches the restored file names when the form
            // opens.
            fileSelectCoProcessor_FileNameChanged(null,null);
            wizard.DefaultNextText = "&Run >";
        }

        private void SmartFlashWizard_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The final pages may always be closed; on any other page, closing is blocked while
            // Cancel is disabled, as it is while a worker runs.
            if (wizard.Page == wizardPageFail || wizard.Page == wizardPageSuccess)
                return;
            e.Cancel = !wizard.CancelEnabled;
        }

        #region StartPage

        private void radioButton_CheckedChanged(object sender, EventArgs e)
        {
            fileSelectCoProcessor.Enabled = radioButtonCoProcessor.Checked || radioButtonBoth.Checked;
            fileSelectDSP.Enabled = radioButtonDSP.Checked || radioButtonBoth.Checked;
            fileSelectCoProcessor_FileNameChanged(null,null);
        }

        private void wizardPageStart_CloseFromNext(object sender, PageEventArgs e)
        {
            // The files are parsed only to validate them and the results are discarded; on a parse
            // error, e.Page keeps the wizard on the start page.
            if (CurrentJob == SmartFlashJobs.ONLY_COP || CurrentJob == SmartFlashJobs.BOTH_COP_AND_DSP)
            {
                try { IntelHEX.FromFile(fileSelectCoProcessor.FileName); }
                catch
                {
                    MessageBox.Show(this, "Error loading HEX file for coprocessor\r\nUnreadable file format!", "File input error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    e.Page = wizardPageStart;
                }
            }

            if (CurrentJob == SmartFlashJobs.ONLY_DSP || CurrentJob == SmartFlashJobs.BOTH_COP_AND_DSP)
            {
                try { HexData.FromFile(fileSelectDSP.FileName); }
                catch
                {
                    MessageBox.Show(this, "Error loading HEX file for DSP\r\nUnreadable file format!", "File input error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    e.Page = wizardPageStart;
                }
            }

            // These steps run even when a file failed to parse, so the chosen paths and job are
            // stored either way.
            Globals.CopFile = fileSelectCoProcessor.FileName;
            Globals.DSPFile = fileSelectDSP.FileName;
            Globals.SmartJob = CurrentJob;
            
            // The port is looked up by the inverter's COM port name; clearing its log here means
            // the fail page shows only this run.
            port = DorriLio.FindPort(InverterSetting.ComPort);
            if (Globals.LogClearBeforeStart) port.ClearLog();

            flashCopArg = new FlashCopParameterArgs(port, null, false, false);
            flashDspArg = new FlashDSPParameterArgs(port, null);

            // Both retry flags start fresh on every run from the start page.
            didHWCopReset = false;
            triedSWDspReset = false;
        }

        private void fileSelectCoProcessor_FileNameChanged(object sender, EventArgs e)
        {
            if (wizard.Page == wizardPageStart)
            {
                bool dspFile = !string.IsNullOrEmpty(fileSelectDSP.FileName);
                bool copFile = !string.IsNullOrEmpty(fileSelectCoProcessor.FileName);

                // Next needs a file for each selected processor: with DSP only and just a DSP file
                // it is enabled, but with Both and just a coprocessor file it stays disabled.
                wizard.NextEnabled = ((copFile && dspFile) || (radioButtonCoProcessor.Checked && copFile) || (radioButtonDSP.Checked && dspFile));
            }
        }

        #endregion

        private void wizardPageDetectReset_ShowFromNext(object sender, EventArgs e)
        {
            // All buttons stay disabled until the worker finishes, which also blocks closing the
            // form through FormClosing.
            wizard.NextEnabled = false;
            wizard.CancelEnabled = false;
            wizard.BackEnabled = false;

            BackgroundWorker bg = new BackgroundWorker() { WorkerReportsProgress = true, };
            bg.DoWork += new DoWorkEventHandler(workThreadSoftwareReset_DoWork);
            bg.RunWorkerCompleted += new RunWorkerCompletedEventHandler(workThreadSoftwareReset_RunWorkerCompleted);
            bg.ProgressChanged += new ProgressChangedEventHandler(workThreadSoftwareReset_ProgressChanged);

            // Source must be assigned before this page is reached, since its reset parameter is
            // read here and handed to the worker as the target.
            ReadParameterArgs args = new ReadParameterArgs(InverterSetting, Source.GetParameter(ParameterFunction.Reset));
            bg.RunWorkerAsync(args);

        }

        private void workThreadSoftwareReset_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Runs on the UI thread, showing each status text the worker reports.
            labelDetecting.Text = e.UserState as string;
        }

        private void workThreadSoftwareReset_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // A worker that threw has no result to read; its error stays on this page, where
            // Cancel closes the wizard.
            ReadParameterArgs args = (e.Error == null ? e.Result as ReadParameterArgs : null);

            wizard.CancelEnabled = true;

            if (e.Error != null)
            {
                labelDetecting.Text = e.Error.Message;
                return;
            }

            // A successful sync means the device is in bootload mode, so flashing can start at
            // once.
            if (args.Success)
            {
                switch (CurrentJob)
                {
                    case SmartFlashJobs.ONLY_COP:
                    case SmartFlashJobs.BOTH_COP_AND_DSP:
                        wizard.NextTo(wizardPageCop);
                        break;

                    case SmartFlashJobs.ONLY_DSP:
                        // The job may have been narrowed to DSP for a retry; restoring the user's
                        // original choice keeps the radio buttons and later decisions consistent.
                        CurrentJob = Globals.SmartJob;
                        wizard.NextTo(wizardPageProgramDSP);
                        break;
                }
            }
            else
            {
                switch (CurrentJob)
                {
                    case SmartFlashJobs.ONLY_COP:
                    case SmartFlashJobs.BOTH_COP_AND_DSP:
                        wizard.NextTo(wizardPageManualCopReset);
                        break;
                    case SmartFlashJobs.ONLY_DSP:

                        // using manual dsp program mode as I'm uncertain about restarting the
                        // bootload software after a bad flash ...
                        CurrentJob = Globals.SmartJob;
                        wizard.NextTo(wizardPageManualDSPReset);
                        break;
                }
            }

        }

        /// <summary>
        /// Runs on the worker thread and escalates step by step: a direct sync, then a software
        /// reset through a parameter write followed by a sync, then, for coprocessor jobs, a
        /// hardware reset followed by a sync.
        /// </summary>
        private void workThreadSoftwareReset_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker bg = sender as BackgroundWorker;
            ReadParameterArgs args = e.Argument as ReadParameterArgs;
            // The result is set first, so every early return still gives the completion handler
            // this object, with Success false unless a sync succeeded.
            e.Result = args;
            args.Success = false;


            didHWCopReset = false;

            switch (CurrentJob)
            {
                case SmartFlashJobs.BOTH_COP_AND_DSP:
                case SmartFlashJobs.ONLY_COP:
                    copFlash flashing = Factory.CreateCopFlash(Globals.CopTypeIndex);

                    // *******************************************
                    // just to present the sync string *before* 
                    // we check sw reset support !!!
                    // *******************************************
                    bg.ReportProgress(0, "Syncing coprocessor");
                    // A fresh argument object is made for each sync attempt, and the field keeps
                    // the latest one for the programming page.
                    flashCopArg = new FlashCopParameterArgs(port, null, false, false);
                    flashing.DoSync(flashCopArg);
                    args.Success = flashCopArg.Success;
                    break;

                case SmartFlashJobs.ONLY_DSP:
                    // On the DSP retry the direct sync is skipped and the code goes straight to
                    // the software reset.
                    if (!triedSWDspReset)
                    {
                        bg.ReportProgress(0, "Syncing DSP");
                        TexasDSP dspFlashing = new TexasDSP();
                        flashDspArg = new FlashDSPParameterArgs(port, null);
                        dspFlashing.DoSync(flashDspArg);
                        args.Success = flashDspArg.Success;
                    }
                    break;
            }

            // The device already answers the bootloader, so no reset is needed.
            if(args.Success) return;
            ParameterNode swResetParameter = args.Target as ParameterNode;
            // Used when the caller's target is not a parameter node; the range covers the full
            // 16-bit value.
            if (swResetParameter == null) swResetParameter = new ParameterNode(ParameterFunction.Reset.TORLERIOSerialID, "Reset", "", "", 0, "", false) { ModbusID = ParameterFunction.Reset.ModbusId, Min = 0, Max = ushort.MaxValue };


            bg.ReportProgress(0, "Detecting software reset support");
            System.Threading.Thread.Sleep(2000); // wait 2s after start bg..
            bool swResetDetected = false;
            try
            {
                // protocol usage of software reset function has been
                // changed in firmware version 4.28 - prior to this 
                // versions we cant do any precise reset progamming -
                // we must use the hardware reset function instead
                ParameterNode fwCopParameter = new ParameterNode(ParameterFunction.FWCop.TORLERIOSerialID, "Cop FW", "", "", 2, "", false) { ModbusID = ParameterFunction.FWCop.ModbusId, Min = 0, Max = ushort.MaxValue ,ModbusDecimals=2};
                port.ReadParameters(fwCopParameter, args.InverterInfo);
                // With two decimals, a reading of 4.27 is below the limit, and the exception sends
                // control to the catch, skipping the software reset.
                if (fwCopParameter.RealValue < 4.28)
                    throw new Exception("Cop firmware below 4.28 does not support SW reset");

                port.ReadParameters(swResetParameter, args.InverterInfo);
                // Only set when both reads succeed, so any read failure leaves software reset off.
                swResetDetected = true;
            }
            catch
            {
                bg.ReportProgress(0, "Error detecting support for software reset");
                System.Threading.Thread.Sleep(1000);
            }

            if (swResetDetected)
            {
                //swResetParameter.RealValue MUST have been set by port.ReadParameters....
                ushort currentValue = (ushort)swResetParameter.GetRealValue(args.InverterInfo.Protocol);
                // The job's mask is ANDed with the value just read, so only the bits that are zero
                // in the mask are cleared and every other bit keeps its current state; a read of
                // 65535 with job Both becomes 64766.
                int mask = 0;
                switch (CurrentJob)
                {
                    case SmartFlashJobs.BOTH_COP_AND_DSP: mask = 64766; break;
                    case SmartFlashJobs.ONLY_COP: mask = 65022; break;
                    case SmartFlashJobs.ONLY_DSP: mask = 65278; break;
                }

                currentValue = (ushort)(currentValue & mask);
                swResetParameter.SetRealValue(args.InverterInfo.Protocol, currentValue);
                bg.ReportProgress(0, "Software reset support detected. Sending reset commando.");
                try
                {
                    // If the write fails, the worker returns with Success false, and no hardware
                    // reset is tried on this path.
                    port.SetParameter(swResetParameter, args.InverterInfo, false);
                }
                catch (Exception)
                {
                    return;
                }

                bg.ReportProgress(0, "Waiting 5s for coprocessor to reboot");
                System.Threading.Thread.Sleep(5000);

                switch (CurrentJob)
                {
                    case SmartFlashJobs.ONLY_COP:
                    case SmartFlashJobs.BOTH_COP_AND_DSP:
                        copFlash flashing = Factory.CreateCopFlash(Globals.CopTypeIndex);
                         
                        // *******************************************
                        // just to present the sync string *before* we 
                        // check sw/hw reset support !!!
                        // *******************************************
                        bg.ReportProgress(0, "Syncing coprocessor");
                        flashCopArg = new FlashCopParameterArgs(port, null, false, false);
                        flashing.DoSync(flashCopArg);
                        args.Success = flashCopArg.Success;

                        break;

                    case SmartFlashJobs.ONLY_DSP:
                        bg.ReportProgress(0, "Syncing DSP");
                        TexasDSP dspFlashing = new TexasDSP();
                        flashDspArg = new FlashDSPParameterArgs(port, null);
                        dspFlashing.DoSync(flashDspArg);
                        args.Success = flashDspArg.Success;
                        break;
                }
                
                // Falls through to the hardware reset when the sync after the software reset
                // failed.
                if(args.Success) return;
            }

            // Only coprocessor jobs have a hardware fallback here; a DSP job that reaches this
            // point ends with Success false and goes to the manual DSP page.
            switch (CurrentJob)
            {
                case SmartFlashJobs.ONLY_COP:
                case SmartFlashJobs.BOTH_COP_AND_DSP:
                    bg.ReportProgress(0, "Sending hardware reset signals to coprocessor");
                    port.HardwareCopReset();
                    bg.ReportProgress(0, "Waiting 5s for coprocessor to reboot");
                    System.Threading.Thread.Sleep(5000);
                    
                    copFlash flashing = Factory.CreateCopFlash(Globals.CopTypeIndex);
                    flashCopArg = new FlashCopParameterArgs(port, null, false, false);
                    flashing.DoSync(flashCopArg);
                    args.Success = flashCopArg.Success;
                    // Records that the coprocessor needed the hardware reset, so the DSP stage
                    // later runs its own detection.
                    didHWCopReset = flashCopArg.Success;
                    break;
            }
            
        }


        private void wizardPageManualCopReset_CloseFromBack(object sender, PageEventArgs e)
        {
            e.Page = wizardPageStart;
        }


        private void wizardPageManualCopReset_CloseFromNext(object sender, PageEventArgs e)
        {
            // After the user sets the jumper and restarts the inverter, Next goes straight to
            // coprocessor programming without another sync attempt.
            e.Page = wizardPageCop;
        }

        private void wizardPageManualCopReset_ShowFromNext(object sender, EventArgs e)
        {
            SystemSounds.Hand.Play();
        }

        private void wizardPageManualDSPReset_CloseFromNext(object sender, PageEventArgs e)
        {
            // Resets the inverter and waits one second before DSP programming starts.
            port.HardwareReset();
            System.Threading.Thread.Sleep(1000);
            
            e.Page = wizardPageProgramDSP;
        }

        private void wizardPageManualDSPReset_CloseFromBack(object sender, PageEventArgs e)
        {
            e.Page = wizardPageStart;
        }

        private void wizardPageManualDSPReset_ShowFromNext(object sender, EventArgs e)
        {
            SystemSounds.Hand.Play();
        }

        private void wizardPageProgramCop_ShowFromNext(object sender, EventArgs e)
        {
            wizard.NextEnabled = false;
            wizard.CancelEnabled = false;
            wizard.BackEnabled = false;


            BackgroundWorker bg = new BackgroundWorker() { WorkerReportsProgress = true, };
            bg.DoWork += new DoWorkEventHandler(WorkerThreads.workThreadFlashCop_DoWork);
            bg.RunWorkerCompleted += new RunWorkerCompletedEventHandler(workThreadFlashCop_RunWorkerCompleted);
            bg.ProgressChanged += new ProgressChangedEventHandler(workThreadFlashCop_ProgressChanged);

            IntelHEX hextarget = IntelHEX.FromFile(fileSelectCoProcessor.FileName);
            copFlash flashing = Factory.CreateCopFlash(Globals.CopTypeIndex);
            
            // Reuses the argument object from the last sync when there is one, and otherwise
            // builds a new one; either way the port, hex image and flags are set before flashing.
            FlashCopParameterArgs args = flashCopArg ?? new FlashCopParameterArgs(null, null, true, true);
            args.COMPort = port;
            args.Target = hextarget;
            args.Verify = Globals.CopVerifyData;
            args.Flash = true;
            args.StartDevice = true;


            bg.RunWorkerAsync(args);

        }

        private void workThreadFlashCop_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (e.UserState != null)
                labelProgressCop.Text = e.UserState + " " + e.ProgressPercentage + "% done:";

            // The worker must report values inside the bar's range (0 to 100 by default), or
            // setting Value throws.
            progressBarFlashCop.Value = e.ProgressPercentage;
        }

        private void workThreadFlashCop_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // As on the detect page, a worker that threw leaves its error on the page.
            FlashCopParameterArgs args = (e.Error == null ? e.Result as FlashCopParameterArgs : null);

            wizard.CancelEnabled = true;

            if (e.Error != null)
            {
                labelProgressCop.Text = e.Error.Message;
                return;
            }

            if (args.Success)
            {
                switch (CurrentJob)
                {
                    case SmartFlashJobs.ONLY_COP:
                    case SmartFlashJobs.ONLY_DSP:
                        wizard.NextTo(wizardPageSuccess);
                        break;

                    case SmartFlashJobs.BOTH_COP_AND_DSP:
                        // For Both, this pauses the UI thread for two seconds after the
                        // coprocessor finishes, then moves on to the DSP.
                        System.Threading.Thread.Sleep(2000);
                        wizard.NextTo(wizardPageProgramDSP);
                        break;
                }
            }
            else
            {
                wizard.NextTo(wizardPageFail);
            }
        }

        private void wizardPageProgramDSP_ShowFromNext(object sender, EventArgs e)
        {
            // After a hardware coprocessor reset, the DSP is not flashed directly: the job becomes
            // DSP and detection runs again. The worker clears didHWCopReset at its start, so the
            // second pass reaches flashing.
            if(didHWCopReset)
            {
                CurrentJob = SmartFlashJobs.ONLY_DSP;
                wizard.NextTo(wizardPageDetectReset);
                return;
            }

            wizard.NextEnabled = false;
            wizard.CancelEnabled = false;
            wizard.BackEnabled = false;


            BackgroundWorker bg = new BackgroundWorker() { WorkerReportsProgress = true, };
            bg.DoWork += new DoWorkEventHandler(WorkerThreads.workThreadFlashDSP_DoWork);
            bg.RunWorkerCompleted += new RunWorkerCompletedEventHandler(workThreadFlashDsp_RunWorkerCompleted);
            bg.ProgressChanged += new ProgressChangedEventHandler(workThreadFlashDsp_ProgressChanged);

            List<HexData> hextarget = HexData.FromFile(fileSelectDSP.FileName);

            // As with the coprocessor, this keeps the sync result from detection when there is
            // one.
            FlashDSPParameterArgs args = flashDspArg ?? new FlashDSPParameterArgs(null, null);
            args.COMPort = port;
            args.Target = hextarget;
            
            bg.RunWorkerAsync(args);
        }


        private void workThreadFlashDsp_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (e.UserState != null)
                labelProgressDSP.Text = e.UserState + " " + e.ProgressPercentage + "% done:";

            progressBarFlashDSP.Value = e.ProgressPercentage;
        }

        private void workThreadFlashDsp_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // As on the detect page, a worker that threw leaves its error on the page.
            FlashDSPParameterArgs fdpArgs = (e.Error == null ? e.Result as FlashDSPParameterArgs : null);

            wizard.CancelEnabled = true;

            if (e.Error != null)
            {
                labelProgressDSP.Text = e.Error.Message;
                return;
            }

            if (fdpArgs.Success)
            {
                // After a good DSP flash, the inverter gets a hardware reset, with half-second
                // pauses before and after it.
                System.Threading.Thread.Sleep(500);
                port.HardwareReset();
                System.Threading.Thread.Sleep(500);
                wizard.NextTo(wizardPageSuccess);
            }
            else
            {
                // The DSP synced but flashing failed, so no automatic reset is tried; the flag is
                // cleared on this result and the user goes to the manual jumper page.
                if(fdpArgs.Synced)
                {
                    fdpArgs.Synced = false;
                    wizard.NextTo(wizardPageManualDSPReset);
                    return;
                }

                // The first failure without a sync earns one software-reset attempt by rerunning
                // detection as a DSP job; a second failure goes to the manual page.
                if(triedSWDspReset)
                    wizard.NextTo(wizardPageManualDSPReset);
                else
                {                
                    triedSWDspReset = true;
                    CurrentJob = SmartFlashJobs.ONLY_DSP;
                    wizard.NextTo(wizardPageDetectReset);
                }
            }
        }

        private void wizardPageSuccess_ShowFromNext(object sender, EventArgs e)
        {
            wizard.CancelEnabled = false;
            // On the final page Back is relabelled Restart; CloseFromBack restores the label and
            // jumps to the start page.
            wizard.BackEnabled = true;
            wizard.NextEnabled = true;
            wizard.BackText = "< &Restart";
            SystemSounds.Beep.Play();
        }

        private void wizardPageSuccess_CloseFromBack(object sender, PageEventArgs e)
        {
            wizard.CancelEnabled = true;
            wizard.BackText = "< &Back";
            e.Page = wizardPageStart;
        }

        private void wizardPageFail_ShowFromNext(object sender, EventArgs e)
        {
            wizard.CancelEnabled = false;
            wizard.BackEnabled = true;
            wizard.NextEnabled = true;
            wizard.BackText = "< &Restart";

            // With the log cleared at start, the port log holds only this run and replaces the
            // text; otherwise it is appended so earlier output stays visible.
            if (Globals.LogClearBeforeStart) textBoxLog.Text = DorriLio.FindPort(InverterSetting.ComPort).LogText;
            else textBoxLog.Text += "\r\n" + DorriLio.FindPort(InverterSetting.ComPort).LogText;
            SystemSounds.Hand.Play();
        }

        private void wizardPageFail_CloseFromBack(object sender, PageEventArgs e)
        {
            wizard.CancelEnabled = true;
            wizard.BackText = "< &Back";
            e.Page = wizardPageStart;
        }
        
    }
}
