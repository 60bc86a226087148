/*
 * A tree node that runs live monitoring of an inverter's read-only parameters and plots them. Its
 * settings node holds the monitored parameters, and the plotter holds one channel per parameter at
 * the same index; the channel check boxes and UpdateGraph rely on that pairing, and UpdateSettings
 * and FromMonitor build both lists together. A background worker calls the port's Monitoring with
 * the settings, and its completion sets the icon and stops the plot. UpdateGraph pushes the
 * current parameter values onto the enabled channels.
 */
using System;
using System.Windows.Forms;
using ZalroRio;
using ZenvoRia;
using GraphComponents;
using System.ComponentModel;
using WelreLor;
using System.Drawing;

namespace TaldeLix
{
    public class TORLERIOMonitor : TORLERIOTreeNode
    {
        /// <summary>
        /// Channel i is built from parameter i, and the constructor stores the same node as the
        /// settings, so the indexes line up; colours cycle through the palette, so with nine
        /// colours the tenth parameter is dark blue again.
        /// </summary>
        public static TORLERIOMonitor FromMonitor(MonitorNode node, int monitorRefreshRate)
        {
            TORLERIOMonitor m = new TORLERIOMonitor(node.Name, node);
            m.Plot.Channels.Clear();
            int c = 0;
            foreach (ParameterNode p in node.Parameters)
            {
                m.Plot.Channels.Add(new GraphComponents.Channel(0f, 2f, p.Name, p.MonitorEnabled, defaultColors[c % defaultColors.Length]));
                c++;
            }
            m.Plot.PlotRate = monitorRefreshRate;

            return m;
        }

        public WelreLor.IWelreLor ComPort;
        public MonitorStatus Status = MonitorStatus.STOPPED;
        public GraphComponents.Plotter Plot;

        public MonitorNode monitorSettings = new MonitorNode();

        public BackgroundWorker backgroundWorker;

        public TORLERIOMonitor(string name, MonitorNode m)
            : base(m)
        {
            this.Text = name;
            Name = name;
            // Init runs before the settings field is set; it only creates the port, the worker and
            // the plotter.
            Init();

            monitorSettings = m;
        }

        private void Init()
        {
            ComPort = new TORLERIOComPort("COM1");
            Status = MonitorStatus.STOPPED;

            backgroundWorker = new BackgroundWorker();

            // Completion runs after Monitoring returns and resets the icon, the plot and Status.
            this.backgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker_RunWorkerCompleted);
            this.backgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker_DoMonitoring);

            Plot = new Plotter();
            Plot.PlotterStateChanged += new Plotter.PlotterEventHandler(Plot_PlotterStateChanged);
            Plot.AutoScroll = true;
            Plot.CompressedMode = false;
            Plot.Dock = System.Windows.Forms.DockStyle.Fill;
            Plot.GraduationsX = 5;
            Plot.GraduationsY = 5;
            Plot.GraphArea = new System.Drawing.Rectangle(50, 50, 416, 313);
            Plot.GraphAreaColor = System.Drawing.Color.White;
            Plot.GraphMarginBottom = 50;
            Plot.GraphMarginLeft = 50;
            Plot.GraphMarginRight = 20;
            Plot.GraphMarginTop = 50;
            Plot.GridlineColor = System.Drawing.Color.LightGray;
            Plot.Gridlines = GraphComponents.GridStyles.Horizontal | GraphComponents.GridStyles.Vertical;
            Plot.Location = new System.Drawing.Point(0, 0);
            Plot.Name = "plotter1";
            Plot.Size = new System.Drawing.Size(486, 413);
            Plot.TabIndex = 0;
            Plot.TimeDisplayStyle = GraphComponents.TimeAxisStyle.MinutesSeconds;
            Plot.TotalTimeElapsed = 0;
            Plot.Transparency = 100;
            Plot.ValueFormat = "{0:F}";
            Plot.XAxisColor = System.Drawing.Color.Black;
            // The time axis starts at one minute; ZoomIn and ZoomOut halve or double it.
            Plot.XRange = TimeSpan.Parse("00:01:00");
            Plot.YAxisColor = System.Drawing.Color.Blue;
            Plot.Stop();
        }

        public TORLERIOMonitor(string name, TORLERIOSinus n)
            : base(n)
        {
            Init();
            if (n != null)
            {
                // The firmware version comes from the inverter's first selectable version before
                // the settings are rebuilt from the inverter.
                monitorSettings.Fw = n.SelectableVersion[0].Fw;
                UpdateSettings(n);
            }
        }

        public void UpdateSettings(TORLERIOSinus n)
        {
            // Fw flows from the settings into the inverter, while the inverter info is copied into
            // the settings.
            n.Fw = monitorSettings.Fw;
            BasicInverterInfo.CopySettings(n.Inverterinfo, monitorSettings);

            // Both lists are cleared and refilled in one loop, so parameter i and channel i always
            // match.
            monitorSettings.Parameters.Clear();
            Plot.Channels.Clear();
            int c = 0;
            foreach (ParameterNode p in n.GetAllParameters<ParameterNode>())
            {
                p.Parent = monitorSettings;
                // Only valid read-only parameters are monitored, and those with a non-empty nextID
                // are skipped; each added parameter starts with monitoring and its channel turned
                // off.
                if ((p.ReadOnly) && (p.Valid))
                {
                    if (!string.IsNullOrEmpty(p.nextID))
                        continue;

                    monitorSettings.Parameters.Add(p);
                    p.MonitorEnabled = false;
                    Plot.Channels.Add(new Channel(0f, 2f, p.Name, false, defaultColors[c % defaultColors.Length]));

                    c++;
                }
            }
        }

        public static Color[] defaultColors = {
                                                      Color.DarkBlue
                                                      , Color.Red
                                                      , Color.DarkGreen
                                                      , Color.DarkViolet
                                                      , Color.DarkGoldenrod
                                                      , Color.SteelBlue
                                                      , Color.DarkMagenta
                                                      , Color.DarkOrange
                                                      , Color.DarkOrchid
                                                  };

        public int EnabledChannels
        {
            get
            {
                int c = 0;
                foreach (Channel chan in Plot.Channels)
                    if (chan.Enabled)
                        c++;

                return c;
            }
        }

        /// <summary>
        /// Icon 9 when the port reports an error and 7 otherwise; the plot is stopped and Status
        /// reset in both cases.
        /// </summary>
        private void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (ComPort.Status == ComStatus.ERROR)
            {
                SelectedImageIndex = 9;
                ImageIndex = 9;
                Plot.Stop();
            }
            else
            {
                SelectedImageIndex = 7;
                ImageIndex = 7;
                Plot.Stop();
            }
            Status = MonitorStatus.STOPPED;
        }

        /// <summary>
        /// Only sets the port's Abort flag and the icon; Status becomes STOPPED later, in
        /// UpdateGraph or when the worker completes.
        /// </summary>
        public void Stop()
        {
            if (ComPort != null)
                ComPort.Abort = true;
            SelectedImageIndex = 7;
            ImageIndex = 7;
        }

        public void ZoomIn()
        {
            // Halves the visible time span, for example from 60 s to 30 s, and redraws.
            Plot.XRange = TimeSpan.FromMilliseconds(Plot.XRange.TotalMilliseconds / 2.0);
            Plot.UpdateDisplay();
        }

        public void ZoomOut()
        {
            Plot.XRange = TimeSpan.FromMilliseconds(Plot.XRange.TotalMilliseconds * 2.0);
            Plot.UpdateDisplay();
        }

        public void BuildGUIChannels(GroupBox target)
        {
            // Disposing a control removes it from its parent's collection, so the loop runs
            // backward to keep the indexes valid.
            for (int i = target.Controls.Count - 1; i >= 0; i--)
                target.Controls[i].Dispose();
            target.Controls.Clear();

            // One row per monitored parameter, 25 pixels apart from y 30: a check box at x 30 tied
            // to channel i, and a swatch of that channel's colour at x 150.
            for (int i = 0; i < monitorSettings.Parameters.Count; i++)
            {
                ParameterCheckBox checkBox = new ParameterCheckBox(monitorSettings.Parameters[i], Plot.Channels[i]);
                // Besides the check box's own handler, each toggle also calls Plot.NextChannel.
                checkBox.CheckedChanged += new EventHandler(ParameterCheckBox_CheckedChanged);
                checkBox.Text = monitorSettings.Parameters[i].Name;
                checkBox.Size = new Size(110, 20);
                checkBox.Location = new System.Drawing.Point(30, 30 + i * 25);
                target.Controls.Add(checkBox);
                Panel p = new Panel();
                p.Size = new Size(20, 20);
                p.BackColor = Plot.Channels[i].ChannelColor;
                p.Location = new System.Drawing.Point(150, 30 + i * 25);
                target.Controls.Add(p);
            }
        }

        public void UpdateGraph()
        {
            // After an abort, Status is set to STOPPED and nothing is plotted.
            if (ComPort.Abort)
            {
                Status = MonitorStatus.STOPPED;
                return;
            }

            for (int i = 0; i < Plot.Channels.Count; i++)
            {
                // Enabled channels take the parameter's current value; disabled ones are drawn at
                // zero.
                if (Plot.Channels[i].Enabled)
                {
                    float f = (float)monitorSettings.Parameters[i].RealValue;
                    Plot.Channels[i].CurrentValue = f;

                    // The range only grows: a lower value becomes the minimum, and a higher one
                    // sets the maximum to 120 percent of it, so 10 above a maximum of 8 gives 12.
                    if (f < Plot.Channels[i].MinimumValue)
                        Plot.Channels[i].MinimumValue = f;
                    if (f > Plot.Channels[i].MaximumValue)
                        Plot.Channels[i].MaximumValue = f * 1.2f;
                }
                else
                {
                    Plot.Channels[i].CurrentValue = 0f;
                }
            }

            Plot.UpdateDisplay();
        }

        private void backgroundWorker_DoMonitoring(object sender, DoWorkEventArgs e)
        {
            // Runs on the worker thread with the shared settings node.
            if (ComPort != null)
                ComPort.Monitoring(monitorSettings);
        }

        private void ParameterCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            Plot.NextChannel();
        }

        public void Plot_PlotterStateChanged(object sender, PlotterEventArgs e)
        {
        }

        public void ToggleCompress()
        {
            Plot.CompressedMode = !Plot.CompressedMode;
        }

        public void inverterID_ValueChanged(object sender, EventArgs e)
        {
            // The cast requires the handler to be attached to a NumericUpDown; the value is
            // truncated to an int in the settings.
            monitorSettings.InverterID = (int)((NumericUpDown)sender).Value;
        }

        public void ComPort_TextChanged(object sender, EventArgs e)
        {
            // The cast requires a ComboBox sender; its text is stored as the port name in the
            // settings.
            monitorSettings.ComPort = ((ComboBox)sender).Text;
        }
    }
}
