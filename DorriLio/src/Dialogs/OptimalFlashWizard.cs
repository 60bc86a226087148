/*
 * Updates the inverter's co-processor, DSP or display processor from a two-page wizard. Choosing a
 * processor enables Next, and the co-processor also needs an existing hex file. Showing the
 * flashing page queues one job in _jobList, and StartNextJob hands it to one of two
 * BackgroundWorkers. The co-processor worker converts the hex file to a DFU file, forces boot mode
 * over the serial link if the device isn't yet visible, and writes it block by block. The other
 * worker sends an update request over the serial link and relays the device's progress messages.
 * Both workers share one progress handler and one completion handler, and the form refuses to
 * close while either is busy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using IntelHex;
using WelreLor;
using TaldeLix.Wizard;
using ZenvoRia;
using TORLERIODfuse;
using DorbeVex;
using ZalroRio;

namespace DorriLio.Dialogs
{
    public partial class OptimalFlashWizard : Form
    {
        /// <summary>
        /// Byte offsets into the hex file's RawData where the co-processor major and minor version
        /// numbers are stored, each as two bytes with the low byte first.
        /// </summary>
        private const int CopMainFwMajorVersionAdress = 0x9A0;
        private const int CopMainFwMinorVersionAdress = 0x9A4;
        /// <summary>
        /// Name of the converted DFU file, written to the system temp folder and reread before
        /// flashing.
        /// </summary>
        private const string FwCopMainFile = "COP_main.dfu";

        /// <summary>
        /// Pending jobs keyed 1 (co-processor), 2 (DSP) and 3 (GUI); being sorted, First() always
        /// yields the lowest key, so that is the order jobs run in.
        /// </summary>
        private SortedList<int, FirmwareJobDescription> _jobList;
        private IInverterInfo _inverter;

        public OptimalFlashWizard(DorriLio owner, IInverterInfo source)
        {
            Owner = owner;
            _inverter = source;

            // With a null inverter the jobs get no port: the co-processor job can still flash a
            // device already in boot mode, the others report that no port is specified.
            Text = _inverter == null ? "FW update" : "FW update on " + _inverter.ComPort;

            _jobList = new SortedList<int, FirmwareJobDescription>();

            InitializeComponent();
        }

        /// <summary>
        /// Executes whenever a new COP Main file is selected via the browse button
        /// </summary>
        private void fileSelectCopMain_FileNameChanged(object sender, EventArgs e)
        {
            bool isCopMainFileSelected;

            isCopMainFileSelected = File.Exists(fileSelectCopMain.FileName);

            textBoxCopMainFwVersion.Clear();
            textBoxCopMainFwMinorVersion.Clear();

            // The path is stored even when the file doesn't exist, so the dialog reopens with the
            // last choice restored by the Load handler.
            Globals.OptimalCopFile = fileSelectCopMain.FileName;

            if (isCopMainFileSelected)
            {
                IntelHEX checkFile = IntelHEX.FromFile(fileSelectCopMain.FileName);

                // Two bytes are combined low byte first: bytes 0x02 then 0x01 give 2 + (1 << 8) =
                // 258.
                int fwVersion = checkFile.RawData[CopMainFwMajorVersionAdress] + (checkFile.RawData[CopMainFwMajorVersionAdress + 1] << 8);
                int fwMinorVersion = checkFile.RawData[CopMainFwMinorVersionAdress] + (checkFile.RawData[CopMainFwMinorVersionAdress + 1] << 8);

                textBoxCopMainFwVersion.Text = fwVersion.ToString();
                textBoxCopMainFwMinorVersion.Text = fwMinorVersion.ToString();
            }

            // Runs on every file change, since the file's existence is one of the conditions for
            // enabling Next.
            UpdateWizardPageFileNext();
        }

        /// <summary>
        /// Performs the actual firmware flash job for the processor or DSP via the inverter RS485
        /// </summary>
        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            FirmwareJobDescription job = (FirmwareJobDescription)e.Argument;

            // An exception thrown in DoWork is caught by BackgroundWorker and delivered as e.Error
            // to the completion handler, which shows it and aborts the queue.
            if (string.IsNullOrEmpty(job.ComPortName))
                throw new ArgumentException("No COM port specified!");


            TORLERIOComPort comPort = new TORLERIOComPort(job.ComPortName);

            G3InverterInfo inverterInfo = new G3InverterInfo();

            if (job.Type == JobType.FlashCopGui)
            {
                worker.ReportProgress(0, "Starting Cop GUI upgrade...\r\n");
            }
            else if (job.Type == JobType.FlasDsp)
            {
                worker.ReportProgress(0, "Starting DSP upgrade...\r\n");
            }
            
            // These nodes are read only to log the current versions and reset state before the
            // update request is sent.
            ParameterNode copFwVersionNode = new ParameterNode(ParameterFunction.FWCop.TORLERIOSerialID, "Cop Version", "", "", 0, "") { ModbusID = ParameterFunction.FWCop.ModbusId };
            ParameterNode dspFwVersionNode  = new ParameterNode(ParameterFunction.FWDsp.TORLERIOSerialID, "DSP Version", "", "", 0, "") { ModbusID = ParameterFunction.FWDsp.ModbusId };
            ParameterNode resetOrResetFWUpdateNode = new ParameterNode(ParameterFunction.Reset.TORLERIOSerialID, "Reset", "", "", 0, "") { ModbusID = ParameterFunction.Reset.ModbusId };

            worker.ReportProgress(0, "Reading FW versions..." + dspFwVersionNode.Value);

            try
            {
                comPort.ReadParameters(copFwVersionNode, inverterInfo);
                worker.ReportProgress(0, "Cop Version: " + (ushort)copFwVersionNode.Value);

                comPort.ReadParameters(dspFwVersionNode, inverterInfo);
                worker.ReportProgress(0, "Dsp Version: " + dspFwVersionNode.Value);

                comPort.ReadParameters(resetOrResetFWUpdateNode, inverterInfo);
                worker.ReportProgress(0, "Reset: " + ((ushort)resetOrResetFWUpdateNode.Value).ToString("X"));

                if (job.Type == JobType.FlashCopGui)
                {
                    worker.ReportProgress(0, "FlashWizard send GuiFwUpdateReq");

                    // The reset request type is what selects which processor enters its update
                    // mode.
                    ResetHelper.ReadAndSendResetRquest(comPort, inverterInfo, ResetRequest.GuiFwUpdateReq);
                }
                else if (job.Type == JobType.FlasDsp)
                {
                    worker.ReportProgress(0, "FlashWizard send DspFwUpdateReq");

                    ResetHelper.ReadAndSendResetRquest(comPort, inverterInfo, ResetRequest.DspFwUpdateReq);
                    
                }

            }
            catch (Exception ex)
            {
                // On any failure before the progress loop starts, the port is closed and the
                // exception rethrown so the completion handler reports it.
                comPort.Close();

                throw ex;
            }

            int status = 0;
            // Timestamp of the last successful read; only a read that returns a message refreshes
            // it.
            DateTime disconnectedTimeStamp = DateTime.Now;

            while (true)
            {
                try
                {
                    RawParameter eInfoResponse = comPort.ReadParameterFromBuffer(inverterInfo);

                    disconnectedTimeStamp = DateTime.Now;

                    // An error message packs the FirmwareError in the high byte and a code in the
                    // low byte: 0x0305 gives error 3 with code 5.
                    if (eInfoResponse.ID == "EERRO")
                    {
                        FirmwareError error = (FirmwareError)(eInfoResponse.Value >> 8);
                        int value = eInfoResponse.Value & 0xFF;

                        worker.ReportProgress(status, string.Format("> {0} Code: {1}", error, value));
                    }

                    if (eInfoResponse.ID == "EINFO")
                    {
                        // The device's own percentage becomes the status, reused as the bar value
                        // for later text messages.
                        status = eInfoResponse.Value;
                        worker.ReportProgress(status);
                    }

                    // Only an EINFO message of 100 ends the loop; an error's packed value may be
                    // 100 too.
                    if (eInfoResponse.ID == "EINFO" && eInfoResponse.Value == 100)
                    {
                        if (job.Type == JobType.FlashCopGui)
                            worker.ReportProgress(100, "\r\nProgramming GUI processor complete");
                        else if (job.Type == JobType.FlasDsp)
                            worker.ReportProgress(100, "\r\nProgramming DSP complete");

                        break;
                    }
                }
                catch (Exception ex)
                {
                    // Read failures are logged but don't refresh the timestamp, so ten seconds of
                    // failures end the loop below.
                    worker.ReportProgress(status, ex.Message);
                }

                TimeSpan disconnectedPeriod = DateTime.Now - disconnectedTimeStamp;

                if(disconnectedPeriod.TotalSeconds >= 10)
                {
                    worker.ReportProgress(100, "No response, closing thread!");

                    break;
                }
            }

            comPort.Close();
        }

        /// <summary>
        /// After the job is completed, start the next one or close the configuration if all jobs have been completed
        /// </summary>
        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                // ShowErrorAndAbort leaves Cancel disabled, as the flashing page set it.
                ShowErrorAndAbort(e.Error.Message);
            }
            else if (_jobList.Count > 0)
            {
                StartNextJob();
            }
            else
            {
                // All jobs finished: Next and Back return, while Cancel stays off.
                wizard.NextEnabled = true;
                wizard.BackEnabled = true;
                wizard.CancelEnabled = false;
            }
        }

        private void ShowErrorAndAbort(string error)
        {
            MessageBox.Show(this, error, "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);

            // Clearing the queue keeps any remaining job from starting after an error.
            _jobList.Clear();
 
            wizard.NextEnabled = true;
            wizard.BackEnabled = true;
        }

        /// <summary>
        /// Reports changes in the background thread back to the main thread, in order to update the GUI
        /// </summary>
        private void BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            labelProgress.Text = string.Format("Progress: {0}%", e.ProgressPercentage);
            // The bar keeps its default 0 to 100 range, so every reported percentage has to lie
            // within it.
            progressBar.Value = e.ProgressPercentage;    
            
            // Calls made with a percentage only carry no text, so they move the bar without adding
            // a line.
            if (e.UserState is string)
            {
                textBoxOutput.AppendText(e.UserState + Environment.NewLine);
            }
        }

        private void BackgroundWorkerCopMain_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            FirmwareJobDescription job = (FirmwareJobDescription)e.Argument;

            worker.ReportProgress(0, "Starting Cop Main upgrade...\r\n");

            // A fixed name in the temp folder, deleted first so the conversion always writes a
            // fresh file.
            string tempPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), FwCopMainFile);
            worker.ReportProgress(0, "Copied to: " + tempPath + "\r\n");

            // Delete current temp file if it exists
            if (File.Exists(tempPath))
                File.Delete(tempPath);

            // Convert the Hexfile to a temporary file
            STDFUFilesWrapper.ConvertHexToDfu(job.SourceFile1, tempPath);

            FirmwareUpdate fwUpt = new FirmwareUpdate();
            IntPtr dfuDevice = System.IntPtr.Zero;
            DfuFile dfuFile;
            List<MappingSector> DFUSectors = null;
            ushort maxWriteBlockSize = 0;

            // The serial boot request is sent only when no device with these identifiers is found
            // yet, so a device already in boot mode is flashed directly.
            if (!fwUpt.FindDevice(0x0483, 0xdf11))
            {
                if (string.IsNullOrEmpty(job.ComPortName))
                    throw new ArgumentException("No COM port specified!");

                worker.ReportProgress(0, "FlashWizard send CopFwUpdateReq");

                TORLERIOComPort comPort = new TORLERIOComPort(job.ComPortName);

                G3InverterInfo inverterInfo = new G3InverterInfo();

                try
                {
                    // Always try to enter boot mode first
                    ResetHelper.ReadAndSendResetRquest(comPort, inverterInfo, ResetRequest.CopFwUpdateReq);
                }
                catch (Exception ex)
                {
                    // A failed boot request is only logged; the device search after the pause
                    // decides whether flashing goes on.
                    worker.ReportProgress(0, "! " + ex.Message);
                }
            }

            worker.ReportProgress(0, "Flashing CoProcessor program");
            worker.ReportProgress(0, "Detecting device");

            // Gives the co-processor time to restart into boot mode before the second search.
            Thread.Sleep(5000);

            if (!fwUpt.FindDevice(0x0483, 0xdf11))
            {
                worker.ReportProgress(0, "Could not find device in DFU mode!");

                throw new Exception("Could not find device in DFU mode!");
            }

            // Load DFU data
            worker.ReportProgress(0, "Loading the DFU file");
            dfuFile = DfuFile.FromFile(tempPath);
            worker.ReportProgress(0, string.Format("DFU file parsed {0} bytes", dfuFile.TotalElementSize));
            worker.ReportProgress(0, "Opening the device");
            // Fills DFUSectors and maxWriteBlockSize through the out parameters; both are used by
            // the erase and the block count below, so this call must come first.
            dfuDevice = fwUpt.OpenDFU_Device(out DFUSectors, out maxWriteBlockSize);
            worker.ReportProgress(0, "Performing partial erase");

            // Only erase used sectors
            fwUpt.PartialErase(dfuDevice, dfuFile.Data, DFUSectors);

            worker.ReportProgress(0, "Partial erase complete");
            Thread.Sleep(500);

            int cnt = 0;
            // Blocks per element are rounded up: a 1000-byte element with 256-byte blocks gives
            // (1000 + 255) / 256 = 4.
            uint total = (uint)dfuFile.Data.Sum(c => (c.ElementSize + maxWriteBlockSize - 1) / maxWriteBlockSize);

            worker.ReportProgress(0, "Total number of blocks: " + total);

            foreach (DfuDataChunk element in dfuFile.Data)
            {
                uint p = 0;

                // process complete pages
                for (; p < (element.ElementSize + maxWriteBlockSize - 1) / maxWriteBlockSize; ++p)
                {
                    // Skip and Take cut block p out of the element; the last slice may be shorter
                    // than maxWriteBlockSize.
                    byte[] data = element.ElementData.Skip((int)(maxWriteBlockSize * p)).Take(maxWriteBlockSize).ToArray();

                    // Progress is the share of blocks written so far: 3 of 12 gives 25%. The
                    // logged address is base plus p blocks, so with base 0x1000 and 2048-byte
                    // blocks, block 2 is 0x2000.
                    worker.ReportProgress((int)(100 * cnt / total), string.Format("Writing block# {0} Address: 0x{1:X} Size: {2}bytes",
                                                    p, element.ElementAddress + (p * maxWriteBlockSize), data.Length));

                    fwUpt.WriteBlock(dfuDevice, element.ElementAddress, data, p, maxWriteBlockSize);
                    ++cnt;
                }
            }

            worker.ReportProgress(100, "Restarting");

            // Leaves boot mode and starts the device from the DFU file's boot start address.
            fwUpt.Detach(dfuDevice, dfuFile.BootStartAdress);

            worker.ReportProgress(100, "Waiting for CoProcessor restart");

            Thread.Sleep(1000);

            worker.ReportProgress(100, "Programming CoProcessor complete");
        }

        /// <summary>
        /// Selects the first firmware job from the job list and starts the job by invoking the background worker
        /// </summary>
        private void StartNextJob()
        {
            // Pop job from the front of list, 
            KeyValuePair<int, FirmwareJobDescription> nextJob = _jobList.First();
            // The list must not be empty here, since First() throws on an empty list; callers only
            // call after adding a job or checking Count.
            _jobList.Remove(nextJob.Key);

            if (nextJob.Value.Type == JobType.FlashCopGui || nextJob.Value.Type == JobType.FlasDsp)
            {
                // GUI and DSP jobs share the serial worker; the job type inside the description
                // picks the reset request.
                backgroundWorker.RunWorkerAsync(nextJob.Value);
            }
            else if (nextJob.Value.Type == JobType.FlashCopMain)
            {                
                backgroundWorkerCopMain.RunWorkerAsync(nextJob.Value);
            }            
        }

        /// <summary>
        /// Either enables or disables the next button of the firmware update wizard depending on the selection 
        /// state of the checkboxes and if a valid files has been selected
        /// </summary>
        private void UpdateWizardPageFileNext()
        {
            // Starts disabled, then each valid selection may enable it.
            wizard.NextEnabled = false;

            // DSP and GUI updates need no file, so selecting either is enough.
            if (radioButtonDSP.Checked || radioButtonGUI.Checked)
                wizard.NextEnabled = true;


            bool isCopMainFileSelected = File.Exists(fileSelectCopMain.FileName);
            
            // checkBoxCopMain is checked and disabled in the designer, so in practice the file's
            // existence and the CoProcessor button decide.
            if (isCopMainFileSelected && checkBoxCopMain.Checked && radioButtonCopMain.Checked)
                wizard.NextEnabled = true;
        }

        /// <summary>
        /// Runs on form load and sets the last selected file path for the COP main file to be selected in the file dialog
        /// </summary>
        private void OptimalFlashWizard_Load(object sender, EventArgs e)
        {
            fileSelectCopMain.FileName = Globals.OptimalCopFile;

            // Both workers are wired to the same progress and completion handlers, so output and
            // job sequencing behave the same for every job type.
            backgroundWorkerCopMain.DoWork += new DoWorkEventHandler(BackgroundWorkerCopMain_DoWork);
            backgroundWorkerCopMain.ProgressChanged += new ProgressChangedEventHandler(BackgroundWorker_ProgressChanged);
            backgroundWorkerCopMain.RunWorkerCompleted += new RunWorkerCompletedEventHandler(BackgroundWorker_RunWorkerCompleted);

            backgroundWorker.DoWork += new DoWorkEventHandler(BackgroundWorker_DoWork);
            backgroundWorker.ProgressChanged += new ProgressChangedEventHandler(BackgroundWorker_ProgressChanged);
            backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(BackgroundWorker_RunWorkerCompleted);

            UpdateWizardPageFileNext();
        }

        private void radioButton_CheckedChanged(object sender, EventArgs e)
        {
            // The file group box is usable only while the co-processor is chosen.
            groupBoxCopMain.Enabled = radioButtonCopMain.Checked;
            UpdateWizardPageFileNext();
        }

        private void OptimalFlashWizard_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing is refused while either worker is busy, so a flash can't be abandoned by
            // closing the dialog.
            e.Cancel = backgroundWorker.IsBusy || backgroundWorkerCopMain.IsBusy;
        }

        private void wizardPageFiles_CloseFromNext(object sender, PageEventArgs e)
        {
            // Clears the previous run's output before the flashing page is shown.
            textBoxOutput.Clear();
            labelProgress.Text = "Progress: 0%";
            progressBar.Value = 0;
        }

        private void wizardPageFlashing_ShowFromNext(object sender, EventArgs e)
        {
            // All wizard buttons stay off until the completion handler re-enables Next and Back.
            wizard.NextEnabled = false;
            wizard.BackEnabled = false;
            wizard.CancelEnabled = false;
            string comPortName = _inverter == null ? null : _inverter.ComPort;

            // The radio buttons share a parent and so exclude each other; only one job is queued
            // per run.
            if (radioButtonCopMain.Checked)
            {
                _jobList.Add(1, new FirmwareJobDescription 
                {
                    ComPortName = comPortName,
                    SourceFile1 = fileSelectCopMain.FileName,
                    Type = JobType.FlashCopMain
                });
            }

            if (radioButtonDSP.Checked)
            {
                _jobList.Add(2, new FirmwareJobDescription
                {
                    ComPortName = comPortName,
                    Type = JobType.FlasDsp
                });
            }

            if (radioButtonGUI.Checked)
            {
                _jobList.Add(3, new FirmwareJobDescription
                {
                    ComPortName = comPortName,
                    Type = JobType.FlashCopGui
                });
            }

            // Starts the lowest-keyed job; the completion handler chains any remaining ones.
            StartNextJob();
        }
    }
}
