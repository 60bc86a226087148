/*
 * Splits one selected hex file into three temporary images and sends the chosen image to the
 * device over its COM port from a background worker. When a file is picked, its lines are cut at a
 * fixed marker line. The lines before it become the coprocessor main hex. The lines from the
 * marker on are parsed again, and their raw bytes are split at byte 131072 into a DSP binary and a
 * GUI image, with version fields shown for each. Opening the flashing page queues one job in
 * _jobList for the checked radio button, and StartNextJob hands the job to its worker. Each
 * worker's completion handler either starts the next queued job or, after a thrown error, clears
 * the queue and re-enables navigation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using IntelHex;
using ZenvoRia;
using DorbeVex;
using ZalroRio;

namespace DorriLio.Dialogs
{
  public class OptimalG3FlashWizard : Form
  {
    /// <summary>
    /// Byte offsets into the parsed coprocessor hex RawData. Each version is read as two bytes, low
    /// byte first.
    /// </summary>
    private const int CopMainFwMajorVersionAdress = 2464;
    private const int CopMainFwMinorVersionAdress = 2468;
    private const int CopGuiFwMajorVersionAdress = 8592;
    private const int CopGuiFwMinorVersionAdress = 8596;
    /// <summary>
    /// Names of the extracted images in the temp folder. Each file is deleted before it is written
    /// again.
    /// </summary>
    private const string FwCopMainFileHex = "COP_main.hex";
    private const string FwCopMainFileDfu = "COP_main.dfu";
    private const string FwCopGuiFileDfu = "COP_gui.dfu";
    private const string FwDspFileBin = "dsp.bin";

    /// <summary>
    /// Pending jobs keyed 1, 2 or 3. SortedList keeps the lowest key first, so StartNextJob takes
    /// the coprocessor job before DSP and GUI. Adding a key that is already present throws.
    /// </summary>
    private SortedList<int, FirmwareJobDescription> _jobList;
    private IInverterInfo _inverter;

    /// <summary>
    /// Temp paths of the extracted images, set only once an existing file has been picked.
    /// UpdateWizardPageFileNext tests them with File.Exists, which returns false while they are
    /// still null.
    /// </summary>
    private string filenameCopMain;
    private string filenameCopGui;
    private string filenameDsp;
    private TaldeLix.Wizard.Wizard wizard;
    private TaldeLix.Wizard.WizardPage wizardPageFiles;
    private TaldeLix.Wizard.Header headerFiles;
    private GroupBox groupBoxCopMain;
    private TextBox textBoxCopMainFwMinorVersion;
    private TextBox textBoxCopMainFwVersion;
    private CheckBox checkBoxCopMain;
    private TaldeLix.FileSelect fileSelectCopMain;
    private TaldeLix.Wizard.WizardPage wizardPageFlashing;
    private TextBox textBoxOutput;
    private Label labelProgress;
    private ProgressBar progressBar;
    private BackgroundWorker backgroundWorkerCopMain;
    private BackgroundWorker backgroundWorkerDsp;
    private RadioButton radioButtonGUI;
    private RadioButton radioButtonDSP;
    private RadioButton radioButtonCopMain;
    private GroupBox groupBoxDSP;
    private CheckBox checkBoxDsp;
    private TextBox textBoxDspFwMinorVersion;
    private TextBox textBoxDspFwVersion;
    private GroupBox groupBoxCopGui;
    private TextBox textBoxCopGuiFwMinorVersion;
    private CheckBox checkBoxCopGui;
    private TextBox textBoxCopGuiFwVersion;
    private BackgroundWorker backgroundWorkerCopGui;
    private GroupBox groupBoxAction;

    #region Init

    public OptimalG3FlashWizard(DorriLio owner, IInverterInfo source)
    {
      Owner      = owner;
      _inverter  = source;
      // With a null inverter the flashing page queues jobs with no port, which the workers
      // report as an error before they read _inverter.
      Text       = (_inverter == null) ? "FW update" : "FW update on " + _inverter.ComPort;
      _jobList = new SortedList<int, FirmwareJobDescription>();

      InitializeComponent();
    }

    #endregion

    #region Events

    /// <summary>
    /// Runs when the file selector reports a new name. The Load handler also assigns the saved name
    /// to the selector.
    /// </summary>
    void fileSelectCopMain_FileNameChanged(object sender, EventArgs e)
    {
      // Only a file holding the marker line below is split; any other is taken as missing.
      var lines = File.Exists(fileSelectCopMain.FileName) ? File.ReadAllLines(fileSelectCopMain.FileName).ToList() : new List<string>();
      var exists = lines.Contains(":020000040804EE");
      textBoxCopMainFwVersion.Clear();
      textBoxCopMainFwMinorVersion.Clear();

      // Stored even when the file does not exist, so the next Load restores the same name.
      WelreLor.Globals.OptimalCopFile = fileSelectCopMain.FileName;

      if (exists)
      {
        filenameCopMain = Path.Combine(Path.GetTempPath(), FwCopMainFileHex);
        if (File.Exists(filenameCopMain)) File.Delete(filenameCopMain);

        // The lines before the marker line are the coprocessor part.
        var linesCop = lines.Take(lines.FindIndex(s => s == ":020000040804EE")).ToList();
        File.WriteAllLines(filenameCopMain, linesCop);

        var hexCopMain = IntelHEX.FromFile(filenameCopMain);

        // Little-endian 16-bit value: byte 0x34 at 2464 and byte 0x12 at 2465 give 0x1234 = 4660.
        var versionCopMain = hexCopMain.RawData[CopMainFwMajorVersionAdress] + (hexCopMain.RawData[CopMainFwMajorVersionAdress + 1] << 8);
        var versionCopMinorMain = hexCopMain.RawData[CopMainFwMinorVersionAdress] + (hexCopMain.RawData[CopMainFwMinorVersionAdress + 1] << 8);
        textBoxCopMainFwVersion.Text = versionCopMain.ToString();
        textBoxCopMainFwMinorVersion.Text = versionCopMinorMain.ToString();

        // Take stops before the marker line and Skip starts at it, so the marker is the first line
        // of this second part and appears only there.
        var linesDsp = lines.Skip(lines.FindIndex(s => s == ":020000040804EE")).ToList();
        var tempFileDsp = Path.Combine(Path.GetTempPath(), "dsp_gui.temp.hex");
        if (File.Exists(tempFileDsp)) File.Delete(tempFileDsp);
        File.WriteAllLines(tempFileDsp, linesDsp);
        var hexDsp = IntelHEX.FromFile(tempFileDsp);
        // The first 131072 bytes of the second parse become the DSP binary. Take returns fewer
        // bytes if RawData is shorter.
        var rawDataDsp = hexDsp.RawData.Take(131072).ToArray();

        filenameDsp = Path.Combine(Path.GetTempPath(), FwDspFileBin);
        if (File.Exists(filenameDsp)) File.Delete(filenameDsp);
        File.WriteAllBytes(filenameDsp, rawDataDsp);

        textBoxDspFwVersion.Clear();
        textBoxDspFwMinorVersion.Clear();
        // Reads the file just written, so the write above must come first. Item1 and Item2 fill
        // the two DSP boxes.
        var versions = BinFile.GetVersions(filenameDsp);
        textBoxDspFwVersion.Text = versions.Item1.ToString();
        textBoxDspFwMinorVersion.Text = versions.Item2.ToString();

        // Bytes past 131072 become the GUI image. The result is empty when RawData is not longer
        // than that, but the file is still written, so it exists for the Next check.
        var rawDataGui = hexDsp.RawData.Skip(131072).ToArray();

        filenameCopGui = Path.Combine(Path.GetTempPath(), FwCopGuiFileDfu);
        if (File.Exists(filenameCopGui)) File.Delete(filenameCopGui);
        File.WriteAllBytes(filenameCopGui, rawDataGui);
      }
      else
      {
        // No image of an earlier file is left for Next to flash.
        filenameCopMain = filenameCopGui = filenameDsp = null;
      }

      UpdateWizardPageFileNext();
    }

    /// <summary>
    /// Runs on a worker thread with the job passed by StartNextJob. Exceptions thrown out of the
    /// handshake part end the worker with e.Error, which aborts the queue. Errors in the sending
    /// part are logged as text and end it the same way. A FlashCopGui job (from the GUI worker) uses
    /// the GUI's request and status codes.
    /// </summary>
    private void BackgroundWorkerDsp_DoWork(object sender, DoWorkEventArgs e)
    {
      var worker          = sender as BackgroundWorker;
      var firmwareJob     = (FirmwareJobDescription)e.Argument;
      var gui             = firmwareJob.Type == JobType.FlashCopGui;

      // Throwing here reaches RunWorkerCompleted as e.Error and clears the remaining jobs.
      if (String.IsNullOrEmpty(firmwareJob.ComPortName))
        throw new ArgumentException("No COM port specified!");

      var comPort  = new WelreLor.TORLERIOComPort(firmwareJob.ComPortName);
      var inverter = _inverter;

      // Setup nodes
      var copFwNode = new ParameterNode(ParameterFunction.FWCop.TORLERIOSerialID, "Cop Version", "", "", 0, "", true) { ModbusID = ParameterFunction.FWCop.ModbusId};
      var dspFwNode = new ParameterNode(ParameterFunction.FWDsp.TORLERIOSerialID, "DSP Version", "", "", 0, "", true) { ModbusID = ParameterFunction.FWDsp.ModbusId};
      var resetNode = new ParameterNode(ParameterFunction.Reset.TORLERIOSerialID, "Reset", "", "", 0, "", true) { ModbusID = ParameterFunction.Reset.ModbusId};
      var statusNode = new ParameterNode(ParameterFunction.FwUpdStatus.TORLERIOSerialID, "FwUpdStatus", "", "", 0, "", true) { ModbusID = ParameterFunction.FwUpdStatus.ModbusId};
      // Only the data node is writable and typed unsigned 32-bit over the full range, so the
      // length, every data word and the CRC can all be written through it. It also receives the
      // device info, which the read-only nodes do not.
      var dataNode = new ParameterNode(ParameterFunction.FwUpdData.TORLERIOSerialID, "FwUpdData", "", "", 0, "", false) { ModbusID = ParameterFunction.FwUpdData.ModbusId, ModbusType = ModbusType.UINT32, Min = 0, Max = 0xFFFFFFFF };
      dataNode.Inverterinfo = _inverter;

      worker.ReportProgress(0, gui ? "Starting Cop Gui upgrade...\r\n" : "Starting DSP upgrade...\r\n");

      worker.ReportProgress(0, "Reading FW versions..." + dspFwNode.Value);
      try
      {
        comPort.ReadParameters(copFwNode, inverter);
        worker.ReportProgress(0, "Cop Version: " + (ushort) copFwNode.Value);
        comPort.ReadParameters(dspFwNode, inverter);
        worker.ReportProgress(0, "Dsp Version: " + dspFwNode.Value);
        comPort.ReadParameters(resetNode, inverter);
        worker.ReportProgress(0, "Reset: " + ((ushort)resetNode.Value).ToString("X"));
        comPort.ReadParameters(statusNode, inverter);
        worker.ReportProgress(0, "FwUpdStatus: " + ((ushort)statusNode.Value).ToString("X"));
        
        // StartNextJob sends only FlasDsp and FlashCopGui jobs here, so this branch always runs.
        if (firmwareJob.Type == JobType.FlasDsp || gui)
        {
          
          // The erase request is skipped when the status already has the erased bit set.
          if ((statusNode.Value & (int) (gui ? FwImgStatus.StatusFwImgGuiErasd : FwImgStatus.StatusFwImgDspErasd)) > 0)
          {
            worker.ReportProgress(0, "Firmware image erased");
          }
          else
          {
            worker.ReportProgress(0, "Sending firmware image erase");
            // Erase is requested through the reset node, then status is polled for the erased bit
            // with a limit of 10.
            ResetHelper.ReadAndSendResetRquest(comPort, inverter, ResetRequest.StartEraseFwImg);
            worker.ReportProgress(0, "Waiting for erase to complete");
            // (1) wait for (status.FwUpdImgErased == 2, GUI 1) 
            if (ResetHelper.WaitForFirmwareUpdateStatus(comPort, inverter, gui ? FwImgStatus.StatusFwImgGuiErasd : FwImgStatus.StatusFwImgDspErasd, 10))
              worker.ReportProgress(0, "Firmware image erase successful");
            else
            {
              comPort.Close();
              throw new Exception("Firmware image erase error!");
            }
          }

          worker.ReportProgress(0, "Sending start recieve image");
          // (2) Reset(0x4000, GUI 0x2000=Firmware ready to receive image.)
          ResetHelper.ReadAndSendResetRquest(comPort, inverter, gui ? ResetRequest.StartRcvGuiFwImg : ResetRequest.StartRcvDspFwImg);
          worker.ReportProgress(0, "Waiting for recieve image");
          // (3) wait for status.FwUpdImgStatus == 0x4000 (GUI 0x2000)
          if (ResetHelper.WaitForFirmwareUpdateStatus(comPort, inverter, gui ? FwImgStatus.StatusGuiImgRcving : FwImgStatus.StatusDspImgRcving, 10))
            worker.ReportProgress(0, "Ready for recieving image");
          else
          {
            comPort.Close();
            throw new Exception("Recieve image error!");
          }
          
        }
      }
      catch (Exception error)
      {
        // The port is closed before rethrowing, so the worker ends with e.Error.
        comPort.Close();
        throw error;
      }


      // WRITE image
      worker.ReportProgress(0, "Sending image");
      try
      {
        // DATA read/write value must be set with SetRealValue()
        var data  = File.ReadAllBytes(firmwareJob.SourceFile1);
        // The CRC is computed over the whole byte array read from the job's source file.
        var crc = Crc32.Compute(data);

        worker.ReportProgress(0, String.Format("Sending length: {0}", data.Length));
        // Writes on the data node go in a fixed order: length, then each word, then the CRC. The
        // status read afterwards shows whether the device accepted the image.
        dataNode.SetRealValue(_inverter.Protocol, data.Length);
        // The port is opened once for the whole data phase; every write below uses the call that
        // leaves it open.
        comPort.OpenCOMPort();
        comPort.WriteParameterNoOpenClose(dataNode, inverter);

        // Send 32-bit words first
        var progress = 0;
        // Sends every byte, the last word padded with zeros: a 10-byte file sends words 0, 1 and 2.
        var padded = data.Concat(new byte[3]).ToArray();
        for (var i = 0; i < (data.Length + 3)/4; i++)
        {
          // Packs four bytes low byte first: bytes 01 02 03 04 give 0x04030201. A top byte of 0x80
          // or more makes the int negative.
          var datapart = (padded[i*4 + 3] << 24) + (padded[i*4 + 2] << 16) + (padded[i*4 + 1] << 8) + padded[i*4];
          dataNode.SetRealValue(_inverter.Protocol, datapart);
          comPort.WriteParameterNoOpenClose(dataNode, inverter);

          // Percentage of bytes sent: word 50 of a 1000-byte image gives 50*4*100/1000 = 20. A
          // report is sent only when the value changes.
          var prc = i*4*100/data.Length;
          if (prc == progress) continue;
          progress = prc;
          worker.ReportProgress(progress, String.Format("Sending image.. {0}%", progress));
          Thread.Sleep(0);
        }

        worker.ReportProgress(0, String.Format("Sending CRC32: {0:X2}", crc));
        dataNode.SetRealValue(_inverter.Protocol, crc);
        comPort.WriteParameterNoOpenClose(dataNode, inverter);

        comPort.Close();

        // Gives the device 200 ms before the receive-OK bit is checked.
        Thread.Sleep(200);
        comPort.ReadParameters(statusNode, inverter);
        worker.ReportProgress(0, "FwUpdStatus: " + ((ushort)statusNode.Value).ToString("X"));
        
        // A missing receive-OK bit throws inside this try; the catch below logs it and rethrows.
        if ((statusNode.Value & (int) (gui ? FwImgStatus.StatusGuiImgRcvdOk : FwImgStatus.StatusDspImgRcvdOk)) > 0)
          worker.ReportProgress(0, "Firmware image recieved OK");
        else
        {
          comPort.Close();
          throw new Exception("Error sending firmware image");
        }
        worker.ReportProgress(0, gui ? "Sending G3 GuiFwUpdExec" : "Sending G3 DspFwUpdExec");
        ResetHelper.ReadAndSendResetRquest(comPort, inverter, gui ? ResetRequest.GuiFwUpdExec : ResetRequest.DspFwUpdExec);

        // Polls status once a second, up to 160 polls, until the running bit clears; still set
        // after the last poll, the update has failed. The bar reads 0 until poll 101, then 100.
        for (var i = 0; i < 160; i++)
        {
          worker.ReportProgress((i > 100) ? 100 : 0, "Waiting for firmware update");
          Thread.Sleep(1000);

          comPort.ReadParameters(statusNode, inverter);
          if ((statusNode.Value & (int) FwImgStatus.FwUpdRunning) == 0)
          {
            worker.ReportProgress(100, "Firmware update complete!");
            break;
          }
        }
        if ((statusNode.Value & (int) FwImgStatus.FwUpdRunning) > 0)
          throw new Exception("Firmware update error!");
      }
      catch (Exception error)
      {
        // The error is logged, and the port closed before rethrowing, so RunWorkerCompleted
        // shows it and aborts the queue.
        worker.ReportProgress(0, error.Message);
        comPort.Close();
        throw error;
      }

      comPort.Close();
    }

    /// <summary>
    /// Runs on the UI thread after any of the three workers ends.
    /// </summary>
    private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
      if (e.Error != null)
      {
        ShowErrorAndAbort(e.Error.Message);
      }
      else if (_jobList.Count > 0)
      {
        StartNextJob();
      }
      else
      {
        // Queue is empty: Next and Back come back on, and Cancel stays off.
        wizard.NextEnabled = true;
        wizard.BackEnabled = true;
        wizard.CancelEnabled = false;
      }
    }

    /// <summary>
    /// Clearing the queue stops further jobs from starting. Cancel is left as the flashing page set
    /// it.
    /// </summary>
    private void ShowErrorAndAbort(string error)
    {
      MessageBox.Show(this, error, "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
      _jobList.Clear();
      wizard.NextEnabled = true;
      wizard.BackEnabled = true;
    }

    /// <summary>
    /// Raised on the UI thread, so controls can be updated here. progressBar.Value throws outside 0
    /// to 100; the workers report only values in that range.
    /// </summary>
    private void BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
    {
      labelProgress.Text = String.Format("Progress: {0}%", e.ProgressPercentage);
      progressBar.Value = e.ProgressPercentage;

      if (e.UserState is string)
      {
        textBoxOutput.AppendText(e.UserState + Environment.NewLine);
      }
    }

    /// <summary>
    /// The GUI image takes the DSP worker's steps, with the GUI codes chosen there by the job type.
    /// </summary>
    private void BackgroundWorkerCopGui_DoWork(object sender, DoWorkEventArgs e)
    {
      BackgroundWorkerDsp_DoWork(sender, e);
    }

    /// <summary>
    /// Follows the same sequence as the DSP worker, with coprocessor request codes. Differences:
    /// the hex file is first converted to a DFU file, the erase wait is fixed, and a different
    /// status bit confirms receipt.
    /// </summary>
    private void BackgroundWorkerCopMain_DoWork(object sender, DoWorkEventArgs e)
    {
      var worker          = sender as BackgroundWorker;
      var firmwareJob     = (FirmwareJobDescription)e.Argument;

      if (String.IsNullOrEmpty(firmwareJob.ComPortName))
        throw new ArgumentException("No COM port specified!");

      var comPort  = new WelreLor.TORLERIOComPort(firmwareJob.ComPortName);
      var inverter = _inverter;

      // Setup nodes
      var copFwNode = new ParameterNode(ParameterFunction.FWCop.TORLERIOSerialID, "Cop Version", "", "", 0, "", true) { ModbusID = ParameterFunction.FWCop.ModbusId};
      var dspFwNode = new ParameterNode(ParameterFunction.FWDsp.TORLERIOSerialID, "DSP Version", "", "", 0, "", true) { ModbusID = ParameterFunction.FWDsp.ModbusId};
      var resetNode = new ParameterNode(ParameterFunction.Reset.TORLERIOSerialID, "Reset", "", "", 0, "", true) { ModbusID = ParameterFunction.Reset.ModbusId};
      var statusNode = new ParameterNode(ParameterFunction.FwUpdStatus.TORLERIOSerialID, "FwUpdStatus", "", "", 0, "", true) { ModbusID = ParameterFunction.FwUpdStatus.ModbusId};
      var dataNode = new ParameterNode(ParameterFunction.FwUpdData.TORLERIOSerialID, "FwUpdData", "", "", 0, "", false) { ModbusID = ParameterFunction.FwUpdData.ModbusId, ModbusType = ModbusType.UINT32, Min = 0, Max = 0xFFFFFFFF };
      dataNode.Inverterinfo = _inverter;

      worker.ReportProgress(0, "Starting Cop Main upgrade...\r\n");

      worker.ReportProgress(0, "Reading FW versions..." + dspFwNode.Value); 
      string filename = null;
      try
      {
        comPort.ReadParameters(copFwNode, inverter);
        worker.ReportProgress(0, "Cop Version: " + (ushort)copFwNode.Value);
        comPort.ReadParameters(dspFwNode, inverter);
        worker.ReportProgress(0, "Dsp Version: " + dspFwNode.Value);
        comPort.ReadParameters(resetNode, inverter);
        worker.ReportProgress(0, "Reset: " + ((ushort)resetNode.Value).ToString("X"));
        comPort.ReadParameters(statusNode, inverter);
        worker.ReportProgress(0, "FwUpdStatus: " + ((ushort)statusNode.Value).ToString("X"));
        
        // The conversion runs inside the try, so a failure here ends the worker with e.Error.
        filename = Path.Combine(Path.GetTempPath(), FwCopMainFileDfu);
        worker.ReportProgress(0, "Copied to: " + filename + "\r\n");
        if (File.Exists(filename)) File.Delete(filename);
        TORLERIODfuse.STDFUFilesWrapper.ConvertHexToDfu(firmwareJob.SourceFile1, filename);

        // The erase request is skipped only when both the erased and the detected bits are set.
        if (((statusNode.Value & (int)FwImgStatus.StatusFwImgDspErasd) > 0) && ((statusNode.Value & (int)FwImgStatus.FwUpdImgDetected) > 0))
        {
          worker.ReportProgress(0, "Firmware image erased");
        }
        else
        {
          worker.ReportProgress(0, "Sending firmware image erase");
          ResetHelper.ReadAndSendResetRquest(comPort, inverter, ResetRequest.StartEraseFwImg);
          worker.ReportProgress(0, "Waiting for erase to complete");
          // (1) wait for (status.FwUpdImgErased == 2) 
          
          Thread.Sleep(8000);
          
          if (ResetHelper.WaitForFirmwareUpdateStatus(comPort, inverter, FwImgStatus.StatusFwImgDspErasd, 1))
            worker.ReportProgress(0, "Firmware image erase successful");
          else
          {
            comPort.Close();
            throw new Exception("Firmware image erase error!");
          }
        }
        

        worker.ReportProgress(0, "Sending start recieve image");
        // (2) Reset(0x8000=Firmware ready to receive image.)
        ResetHelper.ReadAndSendResetRquest(comPort, inverter, ResetRequest.StartRcvCopFwImg);
        worker.ReportProgress(0, "Waiting for recieve image");
        // (3) wait for status.FwUpdImgStatus == 0x8000
        if (ResetHelper.WaitForFirmwareUpdateStatus(comPort, inverter, FwImgStatus.StatusCopImgRcving, 10))
          worker.ReportProgress(0, "Ready for recieving image");
        else
        {
          comPort.Close();
          throw new Exception("Recieve image error!");
        }
      }
      catch (Exception error)
      {
        comPort.Close();
        throw error;
      }


      // WRITE image
      worker.ReportProgress(0, "Sending image");
      try
      {
        // DATA read/write value must be set with SetRealValue()
        var data  = File.ReadAllBytes(filename);
        // The first 277 bytes of the DFU file are dropped. The length, the words and the CRC below
        // all cover only the remaining bytes.
        data = data.Skip(277).ToArray();
        var crc = Crc32.Compute(data);

        worker.ReportProgress(0, String.Format("Sending length: {0}", data.Length));
        dataNode.SetRealValue(_inverter.Protocol, data.Length);
        comPort.OpenCOMPort();
        comPort.WriteParameterNoOpenClose(dataNode, inverter);

        // Send 32-bit words first
        var progress = 0;
        var padded = data.Concat(new byte[3]).ToArray();
        for (var i = 0; i < (data.Length + 3)/4; i++)
        {
          var datapart = (padded[i*4 + 3] << 24) + (padded[i*4 + 2] << 16) + (padded[i*4 + 1] << 8) + padded[i*4];
          dataNode.SetRealValue(_inverter.Protocol, datapart);
          comPort.WriteParameterNoOpenClose(dataNode, inverter);

          var prc = i*4*100/data.Length;
          if (prc == progress) continue;
          progress = prc;
          worker.ReportProgress(progress, String.Format("Sending image.. {0}%", progress));
          Thread.Sleep(0);
        }

        worker.ReportProgress(0, String.Format("Sending CRC32: {0:X2}", crc));
        dataNode.SetRealValue(_inverter.Protocol, crc);
        comPort.WriteParameterNoOpenClose(dataNode, inverter);

        comPort.Close();

        Thread.Sleep(200);
        comPort.ReadParameters(statusNode, inverter);
        worker.ReportProgress(0, "FwUpdStatus: " + ((ushort)statusNode.Value).ToString("X"));
        // This path checks StatusCopImgRcvdOk, where the DSP path checks StatusDspImgRcvdOk.
        if ((statusNode.Value & (int) FwImgStatus.StatusCopImgRcvdOk) > 0)
          worker.ReportProgress(0, "Firmware image recieved OK");
        else
        {
          comPort.Close();
          throw new Exception("Error sending firmware image");
        }
        worker.ReportProgress(0, "Sending G3 CopFwUpdExec");
        ResetHelper.ReadAndSendResetRquest(comPort, inverter, ResetRequest.CopFwUpdExec);
        // Progress is set to 100 before a fixed 8 s wait. A single status read then picks the
        // final message.
        worker.ReportProgress(100, "Waiting for firmware update");
        Thread.Sleep(8000);
        comPort.ReadParameters(statusNode, inverter);
        if ((statusNode.Value & (int) FwImgStatus.FwUpdRunning) == 0)
          worker.ReportProgress(100, "Firmware update complete!");
        else
          worker.ReportProgress(100, "Firmware update error?");
      }
      catch (Exception error)
      {
        worker.ReportProgress(0, error.Message);
        comPort.Close();
        throw error;
      }

      comPort.Close();
    }
    #endregion

    #region Methods

    /// <summary>
    /// Takes the entry with the lowest key and removes it before starting its worker, so
    /// RunWorkerCompleted sees only the remaining jobs. First() throws on an empty queue, so
    /// callers call this only after adding a job or seeing Count &gt; 0.
    /// </summary>
    private void StartNextJob()
    {
      var firmwareJob = _jobList.First();
      _jobList.Remove(firmwareJob.Key);
      switch (firmwareJob.Value.Type)
      {
        case JobType.FlasDsp:
          // RunWorkerAsync throws if the worker is busy. Jobs start one at a time from
          // RunWorkerCompleted, so each worker is idle here.
          backgroundWorkerDsp.RunWorkerAsync(firmwareJob.Value);
          break;
        case JobType.FlashCopGui:
          backgroundWorkerCopGui.RunWorkerAsync(firmwareJob.Value);
          break;
        case JobType.FlashCopMain:
          backgroundWorkerCopMain.RunWorkerAsync(firmwareJob.Value);
          break;
      }
    }

    /// <summary>
    /// Next is on only when the temp image for the selected target exists.
    /// </summary>
    private void UpdateWizardPageFileNext()
    {
      wizard.NextEnabled = false;
      if (File.Exists(filenameCopGui) && radioButtonGUI.Checked)
        wizard.NextEnabled = true;
      if (File.Exists(filenameCopMain) && radioButtonCopMain.Checked)
        wizard.NextEnabled = true;
      if (File.Exists(filenameDsp) && radioButtonDSP.Checked)
        wizard.NextEnabled = true;
    }

    #endregion

    #region Dispose

    private IContainer components = null;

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

    #endregion

    #region Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptimalG3FlashWizard));
            this.backgroundWorkerCopMain = new System.ComponentModel.BackgroundWorker();
            this.backgroundWorkerDsp = new System.ComponentModel.BackgroundWorker();
            this.wizard = new TaldeLix.Wizard.Wizard();
            this.wizardPageFlashing = new TaldeLix.Wizard.WizardPage();
            this.textBoxOutput = new System.Windows.Forms.TextBox();
            this.labelProgress = new System.Windows.Forms.Label();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.wizardPageFiles = new TaldeLix.Wizard.WizardPage();
            this.groupBoxCopGui = new System.Windows.Forms.GroupBox();
            this.textBoxCopGuiFwMinorVersion = new System.Windows.Forms.TextBox();
            this.checkBoxCopGui = new System.Windows.Forms.CheckBox();
            this.textBoxCopGuiFwVersion = new System.Windows.Forms.TextBox();
            this.groupBoxDSP = new System.Windows.Forms.GroupBox();
            this.checkBoxDsp = new System.Windows.Forms.CheckBox();
            this.textBoxDspFwMinorVersion = new System.Windows.Forms.TextBox();
            this.textBoxDspFwVersion = new System.Windows.Forms.TextBox();
            this.radioButtonGUI = new System.Windows.Forms.RadioButton();
            this.radioButtonDSP = new System.Windows.Forms.RadioButton();
            this.radioButtonCopMain = new System.Windows.Forms.RadioButton();
            this.groupBoxCopMain = new System.Windows.Forms.GroupBox();
            this.textBoxCopMainFwMinorVersion = new System.Windows.Forms.TextBox();
            this.textBoxCopMainFwVersion = new System.Windows.Forms.TextBox();
            this.checkBoxCopMain = new System.Windows.Forms.CheckBox();
            this.fileSelectCopMain = new TaldeLix.FileSelect();
            this.headerFiles = new TaldeLix.Wizard.Header();
            this.backgroundWorkerCopGui = new System.ComponentModel.BackgroundWorker();
            this.groupBoxAction = new System.Windows.Forms.GroupBox();
            this.wizard.SuspendLayout();
            this.wizardPageFlashing.SuspendLayout();
            this.wizardPageFiles.SuspendLayout();
            this.groupBoxCopGui.SuspendLayout();
            this.groupBoxDSP.SuspendLayout();
            this.groupBoxCopMain.SuspendLayout();
            this.groupBoxAction.SuspendLayout();
            this.SuspendLayout();
            // 
            // backgroundWorkerCopMain
            // 
            this.backgroundWorkerCopMain.WorkerReportsProgress = true;
            this.backgroundWorkerCopMain.WorkerSupportsCancellation = true;
            // 
            // backgroundWorkerDsp
            // 
            this.backgroundWorkerDsp.WorkerReportsProgress = true;
            this.backgroundWorkerDsp.WorkerSupportsCancellation = true;
            // 
            // wizard
            // 
            this.wizard.Controls.Add(this.wizardPageFiles);
            this.wizard.Controls.Add(this.wizardPageFlashing);
            this.wizard.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wizard.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.wizard.Location = new System.Drawing.Point(0, 0);
            this.wizard.Name = "wizard";
            this.wizard.Pages.AddRange(new TaldeLix.Wizard.WizardPage[] {
            this.wizardPageFiles,
            this.wizardPageFlashing});
            this.wizard.Size = new System.Drawing.Size(551, 461);
            this.wizard.TabIndex = 0;
            // 
            // wizardPageFlashing
            // 
            this.wizardPageFlashing.Controls.Add(this.textBoxOutput);
            this.wizardPageFlashing.Controls.Add(this.labelProgress);
            this.wizardPageFlashing.Controls.Add(this.progressBar);
            this.wizardPageFlashing.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wizardPageFlashing.IsFinishPage = false;
            this.wizardPageFlashing.Location = new System.Drawing.Point(0, 0);
            this.wizardPageFlashing.Name = "wizardPageFlashing";
            this.wizardPageFlashing.Size = new System.Drawing.Size(551, 413);
            this.wizardPageFlashing.TabIndex = 2;
            this.wizardPageFlashing.ShowFromNext += new System.EventHandler(this.wizardPageFlashing_ShowFromNext);
            // 
            // textBoxOutput
            // 
            this.textBoxOutput.Location = new System.Drawing.Point(3, 3);
            this.textBoxOutput.Multiline = true;
            this.textBoxOutput.Name = "textBoxOutput";
            this.textBoxOutput.ReadOnly = true;
            this.textBoxOutput.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBoxOutput.Size = new System.Drawing.Size(545, 355);
            this.textBoxOutput.TabIndex = 5;
            // 
            // labelProgress
            // 
            this.labelProgress.AutoSize = true;
            this.labelProgress.Location = new System.Drawing.Point(0, 361);
            this.labelProgress.Name = "labelProgress";
            this.labelProgress.Size = new System.Drawing.Size(73, 13);
            this.labelProgress.TabIndex = 4;
            this.labelProgress.Text = "Progress: 0%";
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(3, 377);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(541, 31);
            this.progressBar.TabIndex = 3;
            // 
            // wizardPageFiles
            // 
            this.wizardPageFiles.Controls.Add(this.groupBoxAction);
            this.wizardPageFiles.Controls.Add(this.groupBoxCopGui);
            this.wizardPageFiles.Controls.Add(this.groupBoxDSP);
            this.wizardPageFiles.Controls.Add(this.fileSelectCopMain);
            this.wizardPageFiles.Controls.Add(this.groupBoxCopMain);
            this.wizardPageFiles.Controls.Add(this.headerFiles);
            this.wizardPageFiles.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wizardPageFiles.IsFinishPage = false;
            this.wizardPageFiles.Location = new System.Drawing.Point(0, 0);
            this.wizardPageFiles.Name = "wizardPageFiles";
            this.wizardPageFiles.Size = new System.Drawing.Size(551, 413);
            this.wizardPageFiles.TabIndex = 1;
            this.wizardPageFiles.CloseFromNext += new TaldeLix.Wizard.PageEventHandler(this.wizardPageFiles_CloseFromNext);
            // 
            // groupBoxCopGui
            // 
            this.groupBoxCopGui.Controls.Add(this.textBoxCopGuiFwMinorVersion);
            this.groupBoxCopGui.Controls.Add(this.checkBoxCopGui);
            this.groupBoxCopGui.Controls.Add(this.textBoxCopGuiFwVersion);
            this.groupBoxCopGui.Enabled = false;
            this.groupBoxCopGui.Location = new System.Drawing.Point(214, 163);
            this.groupBoxCopGui.Name = "groupBoxCopGui";
            this.groupBoxCopGui.Size = new System.Drawing.Size(125, 82);
            this.groupBoxCopGui.TabIndex = 11;
            this.groupBoxCopGui.TabStop = false;
            this.groupBoxCopGui.Text = "Cop GUI";
            // 
            // textBoxCopGuiFwMinorVersion
            // 
            this.textBoxCopGuiFwMinorVersion.Location = new System.Drawing.Point(69, 40);
            this.textBoxCopGuiFwMinorVersion.Margin = new System.Windows.Forms.Padding(2);
            this.textBoxCopGuiFwMinorVersion.Name = "textBoxCopGuiFwMinorVersion";
            this.textBoxCopGuiFwMinorVersion.ReadOnly = true;
            this.textBoxCopGuiFwMinorVersion.Size = new System.Drawing.Size(39, 21);
            this.textBoxCopGuiFwMinorVersion.TabIndex = 16;
            // 
            // checkBoxCopGui
            // 
            this.checkBoxCopGui.AutoSize = true;
            this.checkBoxCopGui.Location = new System.Drawing.Point(9, 43);
            this.checkBoxCopGui.Margin = new System.Windows.Forms.Padding(2);
            this.checkBoxCopGui.Name = "checkBoxCopGui";
            this.checkBoxCopGui.Size = new System.Drawing.Size(15, 14);
            this.checkBoxCopGui.TabIndex = 22;
            this.checkBoxCopGui.UseVisualStyleBackColor = true;
            this.checkBoxCopGui.Visible = false;
            // 
            // textBoxCopGuiFwVersion
            // 
            this.textBoxCopGuiFwVersion.Location = new System.Drawing.Point(27, 40);
            this.textBoxCopGuiFwVersion.Margin = new System.Windows.Forms.Padding(2);
            this.textBoxCopGuiFwVersion.Name = "textBoxCopGuiFwVersion";
            this.textBoxCopGuiFwVersion.ReadOnly = true;
            this.textBoxCopGuiFwVersion.Size = new System.Drawing.Size(39, 21);
            this.textBoxCopGuiFwVersion.TabIndex = 15;
            // 
            // groupBoxDSP
            // 
            this.groupBoxDSP.Controls.Add(this.checkBoxDsp);
            this.groupBoxDSP.Controls.Add(this.textBoxDspFwMinorVersion);
            this.groupBoxDSP.Controls.Add(this.textBoxDspFwVersion);
            this.groupBoxDSP.Enabled = false;
            this.groupBoxDSP.Location = new System.Drawing.Point(345, 163);
            this.groupBoxDSP.Name = "groupBoxDSP";
            this.groupBoxDSP.Size = new System.Drawing.Size(115, 82);
            this.groupBoxDSP.TabIndex = 10;
            this.groupBoxDSP.TabStop = false;
            this.groupBoxDSP.Text = "DSP";
            // 
            // checkBoxDsp
            // 
            this.checkBoxDsp.AutoSize = true;
            this.checkBoxDsp.Enabled = false;
            this.checkBoxDsp.Location = new System.Drawing.Point(8, 43);
            this.checkBoxDsp.Margin = new System.Windows.Forms.Padding(2);
            this.checkBoxDsp.Name = "checkBoxDsp";
            this.checkBoxDsp.Size = new System.Drawing.Size(15, 14);
            this.checkBoxDsp.TabIndex = 23;
            this.checkBoxDsp.UseVisualStyleBackColor = true;
            this.checkBoxDsp.Visible = false;
            // 
            // textBoxDspFwMinorVersion
            // 
            this.textBoxDspFwMinorVersion.Location = new System.Drawing.Point(69, 40);
            this.textBoxDspFwMinorVersion.Margin = new System.Windows.Forms.Padding(2);
            this.textBoxDspFwMinorVersion.Name = "textBoxDspFwMinorVersion";
            this.textBoxDspFwMinorVersion.ReadOnly = true;
            this.textBoxDspFwMinorVersion.Size = new System.Drawing.Size(39, 21);
            this.textBoxDspFwMinorVersion.TabIndex = 19;
            // 
            // textBoxDspFwVersion
            // 
            this.textBoxDspFwVersion.Location = new System.Drawing.Point(27, 40);
            this.textBoxDspFwVersion.Margin = new System.Windows.Forms.Padding(2);
            this.textBoxDspFwVersion.Name = "textBoxDspFwVersion";
            this.textBoxDspFwVersion.ReadOnly = true;
            this.textBoxDspFwVersion.Size = new System.Drawing.Size(39, 21);
            this.textBoxDspFwVersion.TabIndex = 18;
            // 
            // radioButtonGUI
            // 
            this.radioButtonGUI.AutoSize = true;
            this.radioButtonGUI.Location = new System.Drawing.Point(40, 89);
            this.radioButtonGUI.Name = "radioButtonGUI";
            this.radioButtonGUI.Size = new System.Drawing.Size(43, 17);
            this.radioButtonGUI.TabIndex = 9;
            this.radioButtonGUI.TabStop = true;
            this.radioButtonGUI.Text = "GUI";
            this.radioButtonGUI.UseVisualStyleBackColor = true;
            this.radioButtonGUI.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
            // 
            // radioButtonDSP
            // 
            this.radioButtonDSP.AutoSize = true;
            this.radioButtonDSP.Location = new System.Drawing.Point(40, 66);
            this.radioButtonDSP.Name = "radioButtonDSP";
            this.radioButtonDSP.Size = new System.Drawing.Size(44, 17);
            this.radioButtonDSP.TabIndex = 8;
            this.radioButtonDSP.TabStop = true;
            this.radioButtonDSP.Text = "DSP";
            this.radioButtonDSP.UseVisualStyleBackColor = true;
            this.radioButtonDSP.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
            // 
            // radioButtonCopMain
            // 
            this.radioButtonCopMain.AutoSize = true;
            this.radioButtonCopMain.Checked = true;
            this.radioButtonCopMain.Location = new System.Drawing.Point(40, 43);
            this.radioButtonCopMain.Name = "radioButtonCopMain";
            this.radioButtonCopMain.Size = new System.Drawing.Size(85, 17);
            this.radioButtonCopMain.TabIndex = 7;
            this.radioButtonCopMain.TabStop = true;
            this.radioButtonCopMain.Text = "CoProcessor";
            this.radioButtonCopMain.UseVisualStyleBackColor = true;
            this.radioButtonCopMain.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
            // 
            // groupBoxCopMain
            // 
            this.groupBoxCopMain.Controls.Add(this.textBoxCopMainFwMinorVersion);
            this.groupBoxCopMain.Controls.Add(this.textBoxCopMainFwVersion);
            this.groupBoxCopMain.Controls.Add(this.checkBoxCopMain);
            this.groupBoxCopMain.Location = new System.Drawing.Point(84, 163);
            this.groupBoxCopMain.Name = "groupBoxCopMain";
            this.groupBoxCopMain.Size = new System.Drawing.Size(124, 82);
            this.groupBoxCopMain.TabIndex = 6;
            this.groupBoxCopMain.TabStop = false;
            this.groupBoxCopMain.Text = "Cop Main";
            // 
            // textBoxCopMainFwMinorVersion
            // 
            this.textBoxCopMainFwMinorVersion.Location = new System.Drawing.Point(69, 40);
            this.textBoxCopMainFwMinorVersion.Margin = new System.Windows.Forms.Padding(2);
            this.textBoxCopMainFwMinorVersion.Name = "textBoxCopMainFwMinorVersion";
            this.textBoxCopMainFwMinorVersion.ReadOnly = true;
            this.textBoxCopMainFwMinorVersion.Size = new System.Drawing.Size(39, 21);
            this.textBoxCopMainFwMinorVersion.TabIndex = 14;
            // 
            // textBoxCopMainFwVersion
            // 
            this.textBoxCopMainFwVersion.Location = new System.Drawing.Point(27, 40);
            this.textBoxCopMainFwVersion.Margin = new System.Windows.Forms.Padding(2);
            this.textBoxCopMainFwVersion.Name = "textBoxCopMainFwVersion";
            this.textBoxCopMainFwVersion.ReadOnly = true;
            this.textBoxCopMainFwVersion.Size = new System.Drawing.Size(39, 21);
            this.textBoxCopMainFwVersion.TabIndex = 13;
            // 
            // checkBoxCopMain
            // 
            this.checkBoxCopMain.AutoSize = true;
            this.checkBoxCopMain.Checked = true;
            this.checkBoxCopMain.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxCopMain.Enabled = false;
            this.checkBoxCopMain.Location = new System.Drawing.Point(8, 43);
            this.checkBoxCopMain.Margin = new System.Windows.Forms.Padding(2);
            this.checkBoxCopMain.Name = "checkBoxCopMain";
            this.checkBoxCopMain.Size = new System.Drawing.Size(15, 14);
            this.checkBoxCopMain.TabIndex = 21;
            this.checkBoxCopMain.UseVisualStyleBackColor = true;
            this.checkBoxCopMain.Visible = false;
            // 
            // fileSelectCopMain
            // 
            this.fileSelectCopMain.FileFilter = "Hex file (*.hex)|*.hex";
            this.fileSelectCopMain.FileName = null;
            this.fileSelectCopMain.InitialFolder = null;
            this.fileSelectCopMain.Location = new System.Drawing.Point(23, 96);
            this.fileSelectCopMain.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.fileSelectCopMain.Name = "fileSelectCopMain";
            this.fileSelectCopMain.Size = new System.Drawing.Size(515, 39);
            this.fileSelectCopMain.TabIndex = 12;
            this.fileSelectCopMain.Text = "Firmware file (.hex)";
            this.fileSelectCopMain.FileNameChanged += new System.EventHandler(this.fileSelectCopMain_FileNameChanged);
            // 
            // headerFiles
            // 
            this.headerFiles.BackColor = System.Drawing.SystemColors.Control;
            this.headerFiles.CausesValidation = false;
            this.headerFiles.Description = "Select firmware file";
            this.headerFiles.Image = ((System.Drawing.Image)(resources.GetObject("headerFiles.Image")));
            this.headerFiles.Location = new System.Drawing.Point(0, 0);
            this.headerFiles.Name = "headerFiles";
            this.headerFiles.Size = new System.Drawing.Size(551, 75);
            this.headerFiles.TabIndex = 0;
            this.headerFiles.Title = "File";
            // 
            // backgroundWorkerCopGui
            // 
            this.backgroundWorkerCopGui.WorkerReportsProgress = true;
            this.backgroundWorkerCopGui.WorkerSupportsCancellation = true;
            // 
            // groupBoxAction
            // 
            this.groupBoxAction.Controls.Add(this.radioButtonCopMain);
            this.groupBoxAction.Controls.Add(this.radioButtonDSP);
            this.groupBoxAction.Controls.Add(this.radioButtonGUI);
            this.groupBoxAction.Location = new System.Drawing.Point(23, 264);
            this.groupBoxAction.Name = "groupBoxAction";
            this.groupBoxAction.Size = new System.Drawing.Size(515, 123);
            this.groupBoxAction.TabIndex = 13;
            this.groupBoxAction.TabStop = false;
            this.groupBoxAction.Text = "Action";
            // 
            // OptimalG3FlashWizard
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(551, 461);
            this.Controls.Add(this.wizard);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "OptimalG3FlashWizard";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Optimal G3 Flash";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OptimalG3FlashWizard_FormClosing);
            this.Load += new System.EventHandler(this.OptimalG3FlashWizard_Load);
            this.wizard.ResumeLayout(false);
            this.wizardPageFlashing.ResumeLayout(false);
            this.wizardPageFlashing.PerformLayout();
            this.wizardPageFiles.ResumeLayout(false);
            this.groupBoxCopGui.ResumeLayout(false);
            this.groupBoxCopGui.PerformLayout();
            this.groupBoxDSP.ResumeLayout(false);
            this.groupBoxDSP.PerformLayout();
            this.groupBoxCopMain.ResumeLayout(false);
            this.groupBoxCopMain.PerformLayout();
            this.groupBoxAction.ResumeLayout(false);
            this.groupBoxAction.PerformLayout();
            this.ResumeLayout(false);

        }

    #endregion

    /// <summary>
    /// Assigns the saved file name to the selector. The workers' handlers are attached here, once,
    /// when the form loads.
    /// </summary>
    private void OptimalG3FlashWizard_Load(object sender, EventArgs e)
    {
      fileSelectCopMain.FileName = WelreLor.Globals.OptimalCopFile;

      backgroundWorkerCopMain.DoWork += BackgroundWorkerCopMain_DoWork;
      backgroundWorkerCopMain.ProgressChanged += BackgroundWorker_ProgressChanged;
      backgroundWorkerCopMain.RunWorkerCompleted += BackgroundWorker_RunWorkerCompleted;

      backgroundWorkerDsp.DoWork += BackgroundWorkerDsp_DoWork;
      backgroundWorkerDsp.ProgressChanged += BackgroundWorker_ProgressChanged;
      backgroundWorkerDsp.RunWorkerCompleted += BackgroundWorker_RunWorkerCompleted;

      backgroundWorkerCopGui.DoWork += BackgroundWorkerCopGui_DoWork;
      backgroundWorkerCopGui.ProgressChanged += BackgroundWorker_ProgressChanged;
      backgroundWorkerCopGui.RunWorkerCompleted += BackgroundWorker_RunWorkerCompleted;

      // Sets Next for the default coprocessor choice from whatever temp images exist.
      UpdateWizardPageFileNext();
    }

    /// <summary>
    /// Shared by all three radio buttons. It also fires for the button being unchecked, which
    /// repeats the same update.
    /// </summary>
    private void radioButton_CheckedChanged(object sender, EventArgs e)
    {
      groupBoxCopMain.Enabled = radioButtonCopMain.Checked;
      groupBoxCopGui.Enabled = radioButtonGUI.Checked;
      groupBoxDSP.Enabled = radioButtonDSP.Checked;
      
      UpdateWizardPageFileNext();
    }
      
    private void OptimalG3FlashWizard_FormClosing(object sender, FormClosingEventArgs e)
    {
      // Closing is refused while any of the three workers is running.
      e.Cancel = backgroundWorkerDsp.IsBusy || backgroundWorkerCopMain.IsBusy || backgroundWorkerCopGui.IsBusy;
    }

    /// <summary>
    /// Clears the log and the bar when leaving the file page forward, so each run starts with an
    /// empty log.
    /// </summary>
    private void wizardPageFiles_CloseFromNext(object sender, TaldeLix.Wizard.PageEventArgs e)
    {
      textBoxOutput.Clear();
      labelProgress.Text = "Progress: 0%";
      progressBar.Value = 0;
    }

    private void wizardPageFlashing_ShowFromNext(object sender, EventArgs e)
    {
      // All navigation is off while flashing. RunWorkerCompleted or ShowErrorAndAbort turns Next
      // and Back back on.
      wizard.NextEnabled = false;
      wizard.BackEnabled = false;
      wizard.CancelEnabled = false;
      string comPortName = (_inverter == null) ? null : _inverter.ComPort;

      // The three radio buttons share one group box, so only one job is queued here.
      if (radioButtonCopMain.Checked)
      {
        // Keys 1, 2 and 3 fix the run order. The queue is empty again after every finished or
        // aborted run, so returning to this page can add the same key without a duplicate.
        _jobList.Add(1, new FirmwareJobDescription { ComPortName = comPortName, SourceFile1 = filenameCopMain, Type = JobType.FlashCopMain });
      }

      if (radioButtonDSP.Checked)
      {
        _jobList.Add(2, new FirmwareJobDescription { ComPortName = comPortName, SourceFile1 = filenameDsp, Type = JobType.FlasDsp });
      }

      if (radioButtonGUI.Checked)
      {
        _jobList.Add(3, new FirmwareJobDescription { ComPortName = comPortName, SourceFile1 = filenameCopGui, Type = JobType.FlashCopGui });
      }

      StartNextJob();
    }
  }
}
