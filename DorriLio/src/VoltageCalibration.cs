/*
 * Runs a voltage calibration session against one inverter from a modal dialog. On load it finds
 * the inverter's COM port, reads gain and offset, and binds the numeric controls to parameter
 * nodes. Run starts a BackgroundWorker that sends a start command, then polls status and the four
 * output values once a second. It writes back offset or gain whenever they are flagged as
 * modified. The loop ends on cancel, on a status other than Tuning or Calibrating, or on a
 * communication error, and a Stop command then follows. Progress reports refresh the label, the
 * controls and the lamp panel on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using WelreLor;
using ZenvoRia;
using ZalroRio;
using DorriLio.Properties;

namespace DorriLio
{
    /// <summary>
    /// Dialog bound to one inverter; the background worker and the UI thread share the parameter
    /// nodes and showError.
    /// </summary>
    public class VoltageCalibration : Form
    {
        protected TORLERIOSinus target;
        private ParameterNode paramStatus;
        private ParameterNode paramOffset;
        private ParameterNode paramGain;
        private List<ParameterNode> updates = new List<ParameterNode>();
        private List<TaldeLix.ParameterNumericUpDown> controls = new List<TaldeLix.ParameterNumericUpDown>();
        /// <summary>
        /// Set on the worker thread or on completion, read by the paint handler to light the red
        /// lamp; cleared only when a new run starts.
        /// </summary>
        private bool showError;

        public VoltageCalibration(TORLERIOSinus target)
        {
            this.target = target;
            this.InitializeComponent();
        }

        private void btnRun_Click(object sender, EventArgs e)
        {
            // The button caption doubles as run state. Stop only requests cancellation; the
            // caption goes back to Run in RunWorkerCompleted.
            switch (btnRun.Text)
            {
                case "Run":
                    btnRun.Text = "Stop";
                    showError = false;
                    backgroundWorker.RunWorkerAsync();
                    break;
                case "Stop":
                    backgroundWorker.CancelAsync();
                    break;
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void VoltageCalibration_Load(object sender, EventArgs e)
        {
            try
            {
                // Any failure here, including a missing or busy port, is caught below, reported,
                // and closes the dialog before it is used.
                var commPort = DorriLio.FindPort(target.Inverterinfo.ComPort);

                if (commPort == null)
                    throw new Exception("COM port not found! Please check inverter settings.");
                if (commPort.IsBusy || commPort.IsLocked)
                    throw new Exception("COM Port is busy.");

                Text += " (" + commPort.Name + ")";
                // Gain and offset are read from the device before binding, so their controls start
                // with current values.
                commPort.ReadParameters(target.GetParameter(ParameterFunction.Gain));
                commPort.ReadParameters(target.GetParameter(ParameterFunction.Offset));
                this.paramGain = target.GetParameter(ParameterFunction.Gain);
                this.paramOffset = target.GetParameter(ParameterFunction.Offset);
                this.paramStatus = target.GetParameter(ParameterFunction.Status);

                paramNumUpDownGain.Target = this.paramGain;
                paramNumUpDownOffset.Target = this.paramOffset;
                paramNumUpDownVOff.Target = target.GetParameter(ParameterFunction.Voff);
                paramNumUpDownWOff.Target = target.GetParameter(ParameterFunction.Woff);
                paramNumUpDownVGain.Target = target.GetParameter(ParameterFunction.Vgain);
                paramNumUpDownWGain.Target = target.GetParameter(ParameterFunction.Wgain);


                // Status is polled with the four output nodes so the loop can detect the end of
                // calibration. The output controls are listed separately so ProgressChanged can
                // push refreshed values into them.
                updates.AddRange(new[] { paramNumUpDownVOff.Target, paramNumUpDownWOff.Target, paramNumUpDownVGain.Target, paramNumUpDownWGain.Target, paramStatus });
                controls.AddRange(new[] { paramNumUpDownVOff, paramNumUpDownWOff, paramNumUpDownVGain, paramNumUpDownWGain });
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "Init error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Close();
            }
        }

        /// <summary>
        /// Answering No keeps the dialog open. Yes only requests cancellation and the close goes
        /// ahead; the worker sends Stop when it next checks CancellationPending.
        /// </summary>
        private void VoltageCalibration_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (backgroundWorker.IsBusy)
            {
                if (MessageBox.Show(this, "Stop calibration and exit?", "Calibration not stopped", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                {
                    e.Cancel = true;
                    return;
                }
                else
                {
                    backgroundWorker.CancelAsync();
                }
            }
        }

        /// <summary>
        /// Runs on a worker thread, so the UI is touched only through ReportProgress. Leaving
        /// without e.Cancel set means a communication error, which RunWorkerCompleted reports as a
        /// failure.
        /// </summary>
        private void backgroundWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            var commPort = DorriLio.FindPort(target.Inverterinfo.ComPort);
            var pSioErr = target.GetParameter(ParameterFunction.SioErr);
            var pStatus = target.GetParameter(ParameterFunction.Status);


            bool communicationError = false;
            bool ccaEntered = false;

            try
            {
                // SioErr and status are read once before starting, each only when the inverter
                // defines that parameter.
                backgroundWorker.ReportProgress(0, "Starting");
                if (pSioErr != null)
                    commPort.ReadParameters(pSioErr, target.Inverterinfo);
                if (pStatus != null)
                    commPort.ReadParameters(pStatus, target.Inverterinfo);
                commPort.SendCommand(new Command(1537) { Name = "Start calibration" }, target.Inverterinfo);
                // Set only after the start command succeeds, so Stop is sent only for a session
                // that was actually started.
                ccaEntered = true;
                // Short pause before the first poll.
                Thread.Sleep(500);
            }
            catch { communicationError = true; }

            // A failure during startup skips polling entirely and goes straight to the stop step.
            while (!communicationError)
            {
                if (backgroundWorker.CancellationPending)
                {
                    e.Cancel = true;
                    break;
                }

                try
                {
                    commPort.ReadParameters(updates, target.Inverterinfo, null);

          
                    // Any status text other than Tuning or Calibrating ends the loop as a
                    // cancellation with the red lamp on. For example, a status of Ready lights the
                    // lamp but shows no error box.
                    if ((paramStatus.ToString().Trim() != "Tuning") && (paramStatus.ToString().Trim() != "Calibrating"))
                    {
                        showError = true;
                        e.Cancel = true;
                        break;
                    }

                    // Edits in the calibration boxes are sent during polling, one write per
                    // modified node per cycle.
                    if (paramOffset.Modified)
                        commPort.SetParameter(paramOffset, target.Inverterinfo, false);
                    if (paramGain.Modified)
                        commPort.SetParameter(paramGain, target.Inverterinfo, false);
                }
                catch
                {
                    communicationError = true;
                }
                // Reports once per cycle, including the cycle that hit an error, and then waits
                // 1000 ms before the next poll.
                backgroundWorker.ReportProgress(0, paramStatus.ToString());
                Thread.Sleep(1000);
            }

            try
            {
                // A failed Stop may leave the inverter calibrating, so it ends the run as an error
                // even after a cancel, and RunWorkerCompleted reports it.
                if (ccaEntered)
                {
                    backgroundWorker.ReportProgress(0, "Stopping");
                    commPort.SendCommand(new Command(0) { Name = "Stop" }, target.Inverterinfo);
                }
            }
            catch (Exception)
            {
                e.Cancel = false;
            }

        }

        /// <summary>
        /// Repaints the lamps and copies each output node's RealValue into its control, because
        /// polling updates only the nodes.
        /// </summary>
        private void backgroundWorker_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
            pictureBoxStatusPanel.Invalidate();
            labelStatus.Text = e.UserState != null ? e.UserState.ToString() : "";
            foreach (var item in controls)
                item.Value = (decimal)item.Target.RealValue;
        }

        private void backgroundWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            btnRun.Text = "Run";
            // Completion that was not cancelled comes only from the error path, so it lights the
            // red lamp and points to the COM log.
            if (!e.Cancelled)
            {
                showError = true;
                labelStatus.Text = "Error";
                MessageBox.Show("Calibration error see COM log for further details.", "Info", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            pictureBoxStatusPanel.Invalidate();
        }

        /// <summary>
        /// The first green lamp is always drawn, the second only while the worker runs, and the red
        /// one when showError is set.
        /// </summary>
        private void pictureBoxStatusPanel_Paint(object sender, PaintEventArgs e)
        {
            var graph = e.Graphics;
            graph.DrawImageUnscaled(Resources.green_on, new System.Drawing.Point(24, 23));
            if (backgroundWorker.IsBusy)
                graph.DrawImageUnscaled(Resources.green_on, new System.Drawing.Point(67, 23));
            if (showError)
                graph.DrawImageUnscaled(Resources.red_on, new System.Drawing.Point(109, 23));
        }

        /// <summary>
        /// Designer container disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private Button btnClose;
        private Button btnRun;
        private GroupBox groupBoxCalibration;
        private GroupBox groupBoxOutput;
        private TaldeLix.ParameterNumericUpDown paramNumUpDownOffset;
        private Label labelOffset;
        private Label labelGain;
        private TaldeLix.ParameterNumericUpDown paramNumUpDownGain;
        private Label labelWGain;
        private TaldeLix.ParameterNumericUpDown paramNumUpDownWGain;
        private Label labelWOff;
        private TaldeLix.ParameterNumericUpDown paramNumUpDownWOff;
        private Label labelVGain;
        private TaldeLix.ParameterNumericUpDown paramNumUpDownVGain;
        private TaldeLix.ParameterNumericUpDown paramNumUpDownVOff;
        private Label labelVOff;
        private System.ComponentModel.BackgroundWorker backgroundWorker;
        private Label labelStatus;
        private PictureBox pictureBoxStatusPanel;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout and event wiring. The output group is created disabled, so its four values are
        /// display-only, while offset and gain stay editable.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VoltageCalibration));
            this.btnClose = new Button();
            this.btnRun = new Button();
            this.groupBoxCalibration = new GroupBox();
            this.labelGain = new Label();
            this.paramNumUpDownGain = new TaldeLix.ParameterNumericUpDown();
            this.labelOffset = new Label();
            this.paramNumUpDownOffset = new TaldeLix.ParameterNumericUpDown();
            this.groupBoxOutput = new GroupBox();
            this.labelWGain = new Label();
            this.paramNumUpDownWGain = new TaldeLix.ParameterNumericUpDown();
            this.labelWOff = new Label();
            this.paramNumUpDownWOff = new TaldeLix.ParameterNumericUpDown();
            this.labelVGain = new Label();
            this.paramNumUpDownVGain = new TaldeLix.ParameterNumericUpDown();
            this.paramNumUpDownVOff = new TaldeLix.ParameterNumericUpDown();
            this.labelVOff = new Label();
            this.backgroundWorker = new System.ComponentModel.BackgroundWorker();
            this.labelStatus = new Label();
            this.pictureBoxStatusPanel = new PictureBox();
            this.groupBoxCalibration.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.paramNumUpDownGain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.paramNumUpDownOffset)).BeginInit();
            this.groupBoxOutput.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.paramNumUpDownWGain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.paramNumUpDownWOff)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.paramNumUpDownVGain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.paramNumUpDownVOff)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxStatusPanel)).BeginInit();
            this.SuspendLayout();
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(145, 272);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(74, 23);
            this.btnClose.TabIndex = 4;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new EventHandler(this.btnClose_Click);
            // 
            // btnRun
            // 
            this.btnRun.Location = new System.Drawing.Point(65, 272);
            this.btnRun.Name = "btnRun";
            this.btnRun.Size = new System.Drawing.Size(74, 23);
            this.btnRun.TabIndex = 5;
            this.btnRun.Text = "Run";
            this.btnRun.UseVisualStyleBackColor = true;
            this.btnRun.Click += new EventHandler(this.btnRun_Click);
            // 
            // groupBoxCalibration
            // 
            this.groupBoxCalibration.Controls.Add(this.labelGain);
            this.groupBoxCalibration.Controls.Add(this.paramNumUpDownGain);
            this.groupBoxCalibration.Controls.Add(this.labelOffset);
            this.groupBoxCalibration.Controls.Add(this.paramNumUpDownOffset);
            this.groupBoxCalibration.Location = new System.Drawing.Point(12, 12);
            this.groupBoxCalibration.Name = "groupBoxCalibration";
            this.groupBoxCalibration.Size = new System.Drawing.Size(260, 70);
            this.groupBoxCalibration.TabIndex = 6;
            this.groupBoxCalibration.TabStop = false;
            this.groupBoxCalibration.Text = "Calibration";
            // 
            // labelGain
            // 
            this.labelGain.AutoSize = true;
            this.labelGain.Location = new System.Drawing.Point(141, 32);
            this.labelGain.Name = "labelGain";
            this.labelGain.Size = new System.Drawing.Size(32, 13);
            this.labelGain.TabIndex = 10;
            this.labelGain.Text = "Gain:";
            // 
            // paramNumUpDownGain
            // 
            this.paramNumUpDownGain.Location = new System.Drawing.Point(199, 30);
            this.paramNumUpDownGain.Name = "paramNumUpDownGain";
            this.paramNumUpDownGain.Size = new System.Drawing.Size(55, 20);
            this.paramNumUpDownGain.TabIndex = 9;
            // 
            // labelOffset
            // 
            this.labelOffset.AutoSize = true;
            this.labelOffset.Location = new System.Drawing.Point(6, 32);
            this.labelOffset.Name = "labelOffset";
            this.labelOffset.Size = new System.Drawing.Size(38, 13);
            this.labelOffset.TabIndex = 8;
            this.labelOffset.Text = "Offset:";
            // 
            // paramNumUpDownOffset
            // 
            this.paramNumUpDownOffset.Location = new System.Drawing.Point(64, 30);
            this.paramNumUpDownOffset.Name = "paramNumUpDownOffset";
            this.paramNumUpDownOffset.Size = new System.Drawing.Size(55, 20);
            this.paramNumUpDownOffset.TabIndex = 8;
            // 
            // groupBoxOutput
            // 
            this.groupBoxOutput.Controls.Add(this.labelWGain);
            this.groupBoxOutput.Controls.Add(this.paramNumUpDownWGain);
            this.groupBoxOutput.Controls.Add(this.labelWOff);
            this.groupBoxOutput.Controls.Add(this.paramNumUpDownWOff);
            this.groupBoxOutput.Controls.Add(this.labelVGain);
            this.groupBoxOutput.Controls.Add(this.paramNumUpDownVGain);
            this.groupBoxOutput.Controls.Add(this.paramNumUpDownVOff);
            this.groupBoxOutput.Controls.Add(this.labelVOff);
            this.groupBoxOutput.Enabled = false;
            this.groupBoxOutput.Location = new System.Drawing.Point(12, 88);
            this.groupBoxOutput.Name = "groupBoxOutput";
            this.groupBoxOutput.Size = new System.Drawing.Size(260, 103);
            this.groupBoxOutput.TabIndex = 7;
            this.groupBoxOutput.TabStop = false;
            this.groupBoxOutput.Text = "Output";
            // 
            // labelWGain
            // 
            this.labelWGain.AutoSize = true;
            this.labelWGain.Location = new System.Drawing.Point(141, 57);
            this.labelWGain.Name = "labelWGain";
            this.labelWGain.Size = new System.Drawing.Size(46, 13);
            this.labelWGain.TabIndex = 18;
            this.labelWGain.Text = "Gain W:";
            // 
            // paramNumUpDownWGain
            // 
            this.paramNumUpDownWGain.Location = new System.Drawing.Point(199, 55);
            this.paramNumUpDownWGain.Name = "paramNumUpDownWGain";
            this.paramNumUpDownWGain.Size = new System.Drawing.Size(55, 20);
            this.paramNumUpDownWGain.TabIndex = 17;
            // 
            // labelWOff
            // 
            this.labelWOff.AutoSize = true;
            this.labelWOff.Location = new System.Drawing.Point(6, 57);
            this.labelWOff.Name = "labelWOff";
            this.labelWOff.Size = new System.Drawing.Size(52, 13);
            this.labelWOff.TabIndex = 15;
            this.labelWOff.Text = "Offset W:";
            // 
            // paramNumUpDownWOff
            // 
            this.paramNumUpDownWOff.Location = new System.Drawing.Point(64, 55);
            this.paramNumUpDownWOff.Name = "paramNumUpDownWOff";
            this.paramNumUpDownWOff.Size = new System.Drawing.Size(55, 20);
            this.paramNumUpDownWOff.TabIndex = 16;
            // 
            // labelVGain
            // 
            this.labelVGain.AutoSize = true;
            this.labelVGain.Location = new System.Drawing.Point(141, 31);
            this.labelVGain.Name = "labelVGain";
            this.labelVGain.Size = new System.Drawing.Size(42, 13);
            this.labelVGain.TabIndex = 14;
            this.labelVGain.Text = "Gain V:";
            // 
            // paramNumUpDownVGain
            // 
            this.paramNumUpDownVGain.Location = new System.Drawing.Point(199, 29);
            this.paramNumUpDownVGain.Name = "paramNumUpDownVGain";
            this.paramNumUpDownVGain.Size = new System.Drawing.Size(55, 20);
            this.paramNumUpDownVGain.TabIndex = 13;
            // 
            // paramNumUpDownVOff
            // 
            this.paramNumUpDownVOff.Location = new System.Drawing.Point(64, 29);
            this.paramNumUpDownVOff.Name = "paramNumUpDownVOff";
            this.paramNumUpDownVOff.Size = new System.Drawing.Size(55, 20);
            this.paramNumUpDownVOff.TabIndex = 12;
            // 
            // labelVOff
            // 
            this.labelVOff.AutoSize = true;
            this.labelVOff.Location = new System.Drawing.Point(6, 31);
            this.labelVOff.Name = "labelVOff";
            this.labelVOff.Size = new System.Drawing.Size(48, 13);
            this.labelVOff.TabIndex = 11;
            this.labelVOff.Text = "Offset V:";
            // 
            // backgroundWorker
            // 
            this.backgroundWorker.WorkerReportsProgress = true;
            this.backgroundWorker.WorkerSupportsCancellation = true;
            this.backgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker_DoWork);
            this.backgroundWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorker_ProgressChanged);
            this.backgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker_RunWorkerCompleted);
            // 
            // labelStatus
            // 
            this.labelStatus.AutoSize = true;
            this.labelStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelStatus.Location = new System.Drawing.Point(98, 250);
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Size = new System.Drawing.Size(0, 13);
            this.labelStatus.TabIndex = 19;
            // 
            // pictureBoxStatusPanel
            // 
            this.pictureBoxStatusPanel.Image = Resources.statuspanel;
            this.pictureBoxStatusPanel.Location = new System.Drawing.Point(71, 195);
            this.pictureBoxStatusPanel.Name = "pictureBoxStatusPanel";
            this.pictureBoxStatusPanel.Size = new System.Drawing.Size(142, 53);
            this.pictureBoxStatusPanel.TabIndex = 20;
            this.pictureBoxStatusPanel.TabStop = false;
            this.pictureBoxStatusPanel.Paint += new PaintEventHandler(this.pictureBoxStatusPanel_Paint);
            // 
            // VoltageCalibration
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 307);
            this.Controls.Add(this.pictureBoxStatusPanel);
            this.Controls.Add(this.labelStatus);
            this.Controls.Add(this.groupBoxOutput);
            this.Controls.Add(this.groupBoxCalibration);
            this.Controls.Add(this.btnRun);
            this.Controls.Add(this.btnClose);
            this.DoubleBuffered = true;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "VoltageCalibration";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Voltage Calibration";
            this.FormClosing += new FormClosingEventHandler(this.VoltageCalibration_FormClosing);
            this.Load += new EventHandler(this.VoltageCalibration_Load);
            this.groupBoxCalibration.ResumeLayout(false);
            this.groupBoxCalibration.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.paramNumUpDownGain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.paramNumUpDownOffset)).EndInit();
            this.groupBoxOutput.ResumeLayout(false);
            this.groupBoxOutput.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.paramNumUpDownWGain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.paramNumUpDownWOff)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.paramNumUpDownVGain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.paramNumUpDownVOff)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxStatusPanel)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
