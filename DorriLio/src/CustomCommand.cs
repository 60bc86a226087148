/*
 * Sends one hand-typed telegram of the serial (SI) protocol to an inverter and shows the answer.
 * The command text is a five-character parameter ID, which reads the parameter (E0075), or an ID,
 * '=' and a hex value, which writes it (E00AD=0101). Send hands the text and a copy of the inverter
 * settings to a BackgroundWorker, which finds the port by name, opens it, writes the telegram,
 * collects the reply until it is complete or TimeOut seconds pass, logs both as hex and text, and
 * closes the port. Like its Modbus sibling, closing only hides the form, and the owner supplies the
 * port and the target inverter through the setters below.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using WelreLor;
using ZalroRio;
using DorteVik;

namespace DorriLio
{
    public partial class CustomCommand : Form
    {
        /// <summary>
        /// Write-only. It stores the port name in the current inverter settings, where the worker
        /// later looks it up, and shows the name in the title.
        /// </summary>
        public string ComPort
        {
            set
            {
                this._inverterInfo.ComPort = value;
                this.Text = "Custom Command - " + value;
            }
        }

        /// <summary>
        /// The connection settings (port, serial settings, inverter ID) the next command is built
        /// from; GetInverterInfo copies it before each send.
        /// </summary>
        private IInverterInfo _inverterInfo = new ZenvoRia.BasicInverterInfo();

        /// <summary>
        /// A null value falls back to the shared default settings; otherwise the given inverter
        /// becomes the settings source and names the window. Either way the ID box is reset to
        /// that inverter's ID.
        /// </summary>
        public ZenvoRia.TORLERIOSinus Inverter
        {
            set
            {
                if (value == null)
                {
                    this._inverterInfo = WelreLor.Globals.Default;
                    this.numericUpDownInverterID.Value = this._inverterInfo.InverterID;
                }
                else
                {
                    this._inverterInfo = value;
                    this.numericUpDownInverterID.Value = this._inverterInfo.InverterID;
                    this.Text = "Custom Command - " + value.Name;
                }
            }
        }

        public CustomCommand()
        {
            InitializeComponent();
        }

        private void CustomCommand_FormClosing(object sender, FormClosingEventArgs e)
        {
            e.Cancel = true;
            this.Hide();
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void buttonClearLog_Click(object sender, EventArgs e)
        {
            this.textBoxLog.Clear();
        }

        private void buttonSend_Click(object sender, EventArgs e)
        {
            string text = this.textBoxCommand.Text.Trim().ToUpper();
            string[] parts = text.Split('=');
            ushort value;
            if (parts[0].Length != 5 || parts.Length > 2 || (parts.Length == 2 && !ushort.TryParse(parts[1], NumberStyles.HexNumber, null, out value)))
            {
                MessageBox.Show(this, "Enter a parameter ID of five characters (E0075) to read it, or ID=HHHH (E00AD=0101) to write a hex value.", "Invalid command", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            BackgroundWorker bgw = new BackgroundWorker();
            bgw.WorkerReportsProgress = true;
            bgw.DoWork += new DoWorkEventHandler(backgroundWorker_DoWork);
            bgw.ProgressChanged += new ProgressChangedEventHandler(backgroundWorker_ProgressChanged);
            bgw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backgroundWorker_RunWorkerCompleted);
            bgw.RunWorkerAsync(new CustomCommandArgs { Action = text, InverterInfo = GetInverterInfo() });
            this.buttonSend.Enabled = false;
        }

        private IInverterInfo GetInverterInfo()
        {
            ZenvoRia.BasicInverterInfo info = new ZenvoRia.BasicInverterInfo();
            ZenvoRia.BasicInverterInfo.CopySettings(this._inverterInfo, info);
            info.InverterID = (int)this.numericUpDownInverterID.Value;
            return info;
        }

        /// <summary>
        /// Runs on the worker thread; log lines go to the UI thread through ReportProgress.
        /// </summary>
        private void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker bgw = (BackgroundWorker)sender;
            CustomCommandArgs args = (CustomCommandArgs)e.Argument;
            e.Result = args;

            IWelreLor com = DorriLio.FindPort(args.InverterInfo.ComPort);
            if (com == null)
            {
                args.ErrorCaption = "Invalid COM port";
                args.ErrorText = "Invalid COM port specified" + Environment.NewLine + "Please check connection setting for inverter!";
                return;
            }
            if (com.IsBusy)
            {
                args.ErrorCaption = "COM Port busy";
                args.ErrorText = "COM Port is busy. " + Environment.NewLine + "Please abort select another COM Port or abort operations.";
                return;
            }
            try
            {
                com.ConnectForReading(args.InverterInfo);
                com.OpenCOMPort();
                byte adr = (byte)args.InverterInfo.InverterID;
                string[] parts = args.Action.Split('=');
                byte[] telegram = parts.Length == 2
                    ? SIProtocol.Select(parts[0], (short)ushort.Parse(parts[1], NumberStyles.HexNumber), adr)
                    : SIProtocol.Enquiry(parts[0], adr);
                bgw.ReportProgress(0, Environment.NewLine + "Sent " + args.Action + " to ID=" + adr + ": " + BytesToText(telegram));
                com.Write(telegram, 0, telegram.Length);

                // The reply is complete with ACK or NAK after the address byte, or with the
                // checksum byte after ETX.
                List<byte> reply = new List<byte>();
                DateTime end = DateTime.Now.AddSeconds(WelreLor.Globals.TimeOut);
                while (DateTime.Now < end)
                {
                    Thread.Sleep(50);
                    com.ReadBuffer(reply);
                    if (reply.Count >= 2 && (reply[1] == 0x06 || reply[1] == 0x15))
                        break;
                    int etx = reply.IndexOf(0x03);
                    if (etx >= 0 && reply.Count > etx + 1)
                        break;
                }
                if (reply.Count == 0)
                    bgw.ReportProgress(0, Environment.NewLine + "No answer within " + WelreLor.Globals.TimeOut + " s");
                else
                {
                    bgw.ReportProgress(0, Environment.NewLine + "Got: " + BytesToText(reply.ToArray()));
                    args.Success = true;
                }
                com.Status = args.Success ? ComStatus.DONE : ComStatus.ERROR;
            }
            catch (Exception ex)
            {
                bgw.ReportProgress(0, Environment.NewLine + "Error! " + Environment.NewLine + ex.Message);
                args.ErrorText = "Communication failed " + Environment.NewLine + "Check log for more details.";
                args.ErrorCaption = "Communication failed";
                com.Status = ComStatus.ERROR;
            }
            finally
            {
                com.ClearCom();
                com.Close();
            }
        }

        /// <summary>
        /// Shows bytes as two-digit hex, then as text with control characters as dots.
        /// </summary>
        private static string BytesToText(byte[] data)
        {
            StringBuilder hex = new StringBuilder();
            StringBuilder text = new StringBuilder();
            foreach (byte b in data)
            {
                hex.Append(b.ToString("X2") + " ");
                text.Append(b >= 0x20 && b < 0x7F ? (char)b : '.');
            }
            return hex.ToString() + " \"" + text.ToString() + "\"";
        }

        private void backgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            this.textBoxLog.AppendText((string)e.UserState);
        }

        private void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            CustomCommandArgs args = (CustomCommandArgs)e.Result;
            if (!args.Success)
            {
                this.textBoxLog.AppendText(Environment.NewLine + "Command failed!" + (string.IsNullOrEmpty(args.ErrorText) ? "" : " " + args.ErrorCaption));
            }
            this.buttonSend.Enabled = true;
        }
    }
}
