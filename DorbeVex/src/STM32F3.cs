/*
 * Updates an STM32F3 coprocessor over USB DFU, first asking the inverter over the serial link to
 * enter update mode when no DFU device is present. DoWork looks for a DFU device with the fixed
 * vendor and product IDs. If it finds one it flashes the COP file at once; otherwise it connects,
 * sends a reset request through ResetHelper and then flashes. Progress from FirmwareUpdate events
 * and the polling loops goes through ReportProgress to the BackgroundWorker taken from DoWork's
 * sender and to the console. Failure reports reuse the last stored percentage.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.IO;
using ZalroRio;
using ZenvoRia;
using WelreLor;

namespace DorbeVex
{
    public class STM32F3
    {
     
        /// <summary>
        /// Product ID used when looking for a DFU device; unlike the vendor ID it is a settable
        /// field.
        /// </summary>
        public ushort DfuPid = 0xDF11;
        public const ushort DfuVid = 0x0483;
        /// <summary>
        /// Serves both as the full progress value (100) and as the poll limit in FlashingDsp, one
        /// poll per second.
        /// </summary>
        public const int DspProgrammingTimeout = 100;

        /// <summary>
        /// Created per instance; DoWork subscribes to its progress event on each call.
        /// </summary>
        private IFirmwareUpdate firmwareUpdate = new FirmwareUpdate();
        protected BackgroundWorker thread = null;
        private WelreLor.IWelreLor torlerioCom;
        private int percentage;
        private IInverterInfo inverter;

        /// <summary>
        /// A failed update event becomes an exception thrown from the event callback; otherwise the
        /// percentage is truncated to int and stored for later failure reports.
        /// </summary>
        private void FirmwareUpdateProgressHandler(object sender, FirmwareUpdateProgressEventArgs e)
        {
            if (e.Failed)
            {
                throw new Exception("DFU Fw Update Failed" + e.Message);
            }

            percentage = (int)e.Percentage;
            ReportProgress(percentage, e.Message);
        }

        public void DoWork(object sender, FlashG3ParameterArgs e)
        {
            firmwareUpdate.OnFirmwareUpdateProgress += FirmwareUpdateProgressHandler;

            if (sender is BackgroundWorker)
            {
                thread = sender as BackgroundWorker;
            }

            try
            {
                // When the device is already in DFU mode, the serial connection and reset request
                // are skipped entirely.
                if (firmwareUpdate.FindDevice(DfuVid, DfuPid))
                {
                    e.flashState = G3FlashState.FLASHSTATE_COP;

                    ReportProgress(0, "Flashing CoProcessor program");
                    FlashWithDfu(e.CopFwFile);
                    ReportProgress(DspProgrammingTimeout, "Flash CoProcessor Succeeded");
                    System.Threading.Thread.Sleep(1000);
                }
                else
                {
                    // Connect stores the port and inverter that PrepareFlash uses, so it must run
                    // first.
                    Connect(e);
                    
                    PrepareFlash(e);
                    
                    Flash(e);

                }
                // Success is set only after the chosen path finishes; any exception marks failure
                // and is rethrown to the worker.
                e.Success = true;
            }
            catch
            {
                e.Success = false;
                throw;
            }
        }

        protected virtual void Connect(FlashG3ParameterArgs e)
        {            
            if (e.COMPort == null)
            {
                throw new Exception("Invalid COM port specified" + "\r\nPlease check connection setting for inverter!");
            }

            if (e.COMPort.IsBusy || e.COMPort.IsLocked)
            {
                throw new Exception("COM Port is busy. " + "\r\nPlease abort select another COM Port or abort operations.");
            }

            // The baud rate is fixed at 57600 here.
            e.COMPort.ConnectForCoPFlash(57600);

            torlerioCom = e.COMPort;
            inverter = e.InverterInfo;
        }

        protected virtual void PrepareFlash(FlashG3ParameterArgs e)
        {
            try
            {
                inverter = e.InverterInfo;
                e.flashState = G3FlashState.FLASHSTATE_PREPARING;
                percentage = 0;
                ReportProgress(percentage, "Preparing");


                // Sends the CopFwUpdateReq reset request through ResetHelper. With the one-second
                // sleep below and FlashWithDfu's five seconds, at least six seconds pass before
                // UpdateFirmware runs.
                ResetHelper.ReadAndSendResetRquest(torlerioCom, inverter, ResetRequest.CopFwUpdateReq);

                ReportProgress(0, "Preparing Succeeded");
                System.Threading.Thread.Sleep(1000);

            }
            catch (Exception exception)
            {
                // The port is closed before rethrowing, and the original exception is replaced by
                // one that keeps only its message.
                ReportProgress(percentage, "Preparing Failed " + exception.Message);
                torlerioCom.Close();
                System.Threading.Thread.Sleep(1000);

                throw new Exception("Preparing Failed: " + exception.Message);
            }
        }

        /// <summary>
        /// Without a BackgroundWorker sender, the report only goes to the console.
        /// </summary>
        protected virtual void ReportProgress(int percent, object state)
        {
            if (thread != null)
            {
                thread.ReportProgress(percent, state);
            }

            Console.WriteLine(string.Format("{0}% : {1}", percent, state));
        }

        protected virtual void Flash(FlashG3ParameterArgs e)
        {
            inverter = e.InverterInfo;
            e.flashState = G3FlashState.FLASHSTATE_COP;

            ReportProgress(0, "Flashing CoProcessor program");
            FlashWithDfu(e.CopFwFile);
            ReportProgress(DspProgrammingTimeout, "Flash CoProcessor Succeeded");
            System.Threading.Thread.Sleep(1000);
        }

        /// <summary>
        /// Any failure from UpdateFirmware is rewrapped as "Failed to Flash, " plus the inner
        /// message, after reporting the last stored percentage.
        /// </summary>
        private void FlashWithDfu(string dfuFile)
        {
            try
            {
                System.Threading.Thread.Sleep(5000);
                firmwareUpdate.UpdateFirmware(dfuFile, false);
            }
            catch (Exception e)
            {
                ReportProgress(percentage, "Flash Failed");
                System.Threading.Thread.Sleep(1000);

                throw new Exception("Failed to Flash, " + e.Message);
            }

        }

        /// <summary>
        /// Polls FwDspProgress once per second until it reads at least 100 or 100 polls have
        /// passed; a failed read still counts as a poll and does not stop the loop. A value of 55
        /// keeps looping, while 100 or more ends it with success.
        /// </summary>
        private void FlashingDsp(FlashG3ParameterArgs e)
        {
            int progressMaxTime = 0;//seconds
            bool progressCompleted = false;
            int readErrorCount = 0;
            const int progressCompleted_Percentage = DspProgrammingTimeout;//%

            e.flashState = G3FlashState.FLASHSTATE_DSP;
            ReportProgress(0, "Flashing DSP program");

            while (!progressCompleted && progressMaxTime < DspProgrammingTimeout)
            {
                progressMaxTime++;
                ParameterNode parameter = new ParameterNode(ParameterFunction.FwDspProgress.TORLERIOSerialID, "FwDspProgress", "", "", 0, "", false)
                {
                    ModbusID = ParameterFunction.FwDspProgress.ModbusId,
                    ModbusType = ZalroRio.ModbusType.UINT16,
                    Min = 0,
                    Max = 1000
                };

                try
                {
                    // GetRealValue's result is truncated toward zero, so 99.9 still counts as
                    // unfinished.
                    torlerioCom.ReadParameters(parameter, inverter);
                    percentage = (int)parameter.GetRealValue(inverter.Protocol);
                    ReportProgress(percentage, "Flashing DSP program");

                    progressCompleted = (percentage >= progressCompleted_Percentage);
                }
                catch
                {
                    readErrorCount++;
                }

                System.Threading.Thread.Sleep(1000);
            }

            if (progressCompleted)
            {
                ReportProgress(percentage, "Flash DSP Succeeded");
                System.Threading.Thread.Sleep(1000);
            }   
            else
            {
                ReportProgress(percentage, "Flash DSP Failed");
                System.Threading.Thread.Sleep(1000);

                throw new Exception("Failed to Flash DSP");
            }
        }

        /// <summary>
        /// Same polling as FlashingDsp for FwGuiProgress, but limited to 20 polls, about 20 seconds
        /// plus read time.
        /// </summary>
        private void FlashingGui(FlashG3ParameterArgs e)
        {
            int progressMaxTime = 0;//seconds
            const int progressMaxRetry = 20;
            bool progressCompleted = false;
            int readErrorCount = 0;
            const int progressCompleted_Percentage = DspProgrammingTimeout;

           
            e.flashState = G3FlashState.FLASHSTATE_GUI;
            ReportProgress(0, "Flashing GUI program");

            while (!progressCompleted && progressMaxTime < progressMaxRetry)
            {
                progressMaxTime++;
                ParameterNode parameter = new ParameterNode(ParameterFunction.FwGuiProgress.TORLERIOSerialID, "FwGuiProgress", "", "", 0, "", false)
                                              {
                                                  ModbusID = ParameterFunction.FwGuiProgress.ModbusId,
                                                  ModbusType = ZalroRio.ModbusType.UINT16,
                                                  Min = 0,
                                                  Max = 1000
                                              };

                try
                {
                    torlerioCom.ReadParameters(parameter, inverter);
                    // The value is cast through short; within the parameter's 0 to 1000 range this
                    // matches the int cast in FlashingDsp.
                    percentage = (short)parameter.GetRealValue(inverter.Protocol);
                    ReportProgress(percentage, "Flashing GUI program");

                    progressCompleted = (percentage >= progressCompleted_Percentage);
                }
                catch
                {
                    readErrorCount++;
                }

                System.Threading.Thread.Sleep(1000);
            }

            if (progressCompleted)
            {
                ReportProgress(percentage, "Flash GUI Succeeded");
                System.Threading.Thread.Sleep(1000);
            }
            else
            {
                ReportProgress(percentage, "Flash GUI Failed");
                System.Threading.Thread.Sleep(1000);

                throw new Exception("Failed to Flash GUI");
            }
        }

        /// <summary>
        /// Copies the GUI, DSP and kernel files under fixed names to a G3_FW folder on the first
        /// ready removable FAT drive, skipping any null or empty path. Percentage starts at 10 and
        /// advances to 30, 60 and 90 as each file is copied, and only the first matching drive is
        /// used.
        /// </summary>
        private void CopyFwToTarget(FlashG3ParameterArgs e)
        {
            bool found = false;
            try
            {
                string guiFile = e.CopGuiFwFile;
                string dspFile = e.DspFwFile;
                string kernelFile = e.DspKernelFile;

                DriveInfo[] drives = DriveInfo.GetDrives();

                for (int i = 0; i < drives.Count(); i++)
                {
                    // DriveFormat is read only after IsReady, because reading it from a drive that
                    // is not ready throws.
                    if (drives[i].IsReady &&
                        drives[i].DriveFormat.StartsWith("FAT") &&
                        (drives[i].DriveType == DriveType.Removable))
                    {
                        string path =  drives[i].Name + @"G3_FW\";
                        System.IO.Directory.CreateDirectory(path);

                        if (System.IO.Directory.Exists(path))
                        {
                            percentage = 10;
                            if (!string.IsNullOrEmpty(guiFile))
                            {
                                ReportProgress(percentage, "Preparing");
                                File.Copy(guiFile, path + "GUI.dfu", true);
                                percentage = 30;
                            }

                            if (!string.IsNullOrEmpty(dspFile))
                            {
                                ReportProgress(percentage, "Preparing");
                                File.Copy(dspFile, path + "DSP.b00", true);
                                percentage = 60;
                            }

                            if (!string.IsNullOrEmpty(kernelFile))
                            {
                                ReportProgress(percentage, "Preparing");
                                File.Copy(kernelFile, path + "DSP_KERN.b00", true);
                                percentage = 90;
                            }

                            found = true;
                            break;
                        }
                    }
                }
            }
            catch
            {
                // Any drive or copy error is replaced by this generic message; the not-found check
                // below is outside the try, so its own message survives.
                throw new Exception("Failed to copy FW files to target");
            }

            if (!found)
                throw new Exception("Could not find target drive to copy FW files");
        }
    }
}
