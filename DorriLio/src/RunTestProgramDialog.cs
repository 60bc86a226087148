/*
 * Runs a drive's own commands by hand as a test, from a small window bound to one inverter. The
 * list holds the commands of the inverter's template. Run sends the chosen command through the
 * inverter's COM port, Stop sends the stop command (value 0), and after either the drive's status
 * is read back and shown. Each send runs on a BackgroundWorker, one at a time; the buttons are
 * disabled until it ends.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using WelreLor;
using ZenvoRia;
using ZalroRio;

namespace DorriLio
{
    public partial class RunTestProgramDialog : Form
    {
        private TORLERIOSinus target;

        public RunTestProgramDialog(TORLERIOSinus target)
        {
            this.target = target;
            InitializeComponent();
            foreach (Command c in target.Commands)
                this.comboBoxCommands.Items.Add(c);
            if (this.comboBoxCommands.Items.Count > 0)
                this.comboBoxCommands.SelectedIndex = 0;
            this.Text += " - " + target.Name;
        }

        private void buttonRun_Click(object sender, EventArgs e)
        {
            Command cmd = this.comboBoxCommands.SelectedItem as Command;
            if (cmd != null)
                Send(cmd);
        }

        private void buttonStop_Click(object sender, EventArgs e)
        {
            Send(new Command(0) { Name = "Stop" });
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void Send(Command cmd)
        {
            this.buttonRun.Enabled = false;
            this.buttonStop.Enabled = false;
            this.labelStatus.Text = "Sending " + cmd.Name + "...";
            this.backgroundWorker.RunWorkerAsync(cmd);
        }

        /// <summary>
        /// Sends the command and reads the status parameter back; e.Result is the text to show.
        /// </summary>
        private void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            Command cmd = (Command)e.Argument;
            IWelreLor commPort = DorriLio.FindPort(target.Inverterinfo.ComPort);
            if (commPort == null)
            {
                e.Result = "COM port not found! Please check inverter settings.";
                return;
            }
            if (commPort.IsBusy || commPort.IsLocked)
            {
                e.Result = "COM Port is busy.";
                return;
            }
            try
            {
                commPort.SendCommand(cmd, target.Inverterinfo);
                Thread.Sleep(200);
                ParameterNode status = target.GetParameter(ParameterFunction.Status);
                if (status != null)
                {
                    commPort.ReadParameters(status, target.Inverterinfo);
                    e.Result = cmd.Name + " sent. Status: " + status.ToString().Trim();
                }
                else
                    e.Result = cmd.Name + " sent.";
            }
            catch (Exception ex)
            {
                e.Result = "Error: " + ex.Message;
            }
        }

        private void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.labelStatus.Text = (string)e.Result;
            this.buttonRun.Enabled = true;
            this.buttonStop.Enabled = true;
        }
    }
}
