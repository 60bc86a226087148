/*
 * Draws a scrolling time chart of several channels. Start runs a WinForms timer whose tick stamps
 * each channel's CurrentValue with the plot clock and appends it to that channel's Samples, then
 * invalidates; OnPaint draws the axes and labels, then draws each enabled channel as polylines
 * from those samples. The clock is elapsedAtStart plus a stopwatch reading, so Stop then Start
 * resumes the time axis, while setting TotalTimeElapsed or calling Reset rebases it. Because the
 * WinForms timer ticks on the UI thread, samples are appended and painted on the same thread.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace GraphComponents
{
    /// <summary>
    /// A strip chart: while started it samples the CurrentValue of every enabled channel each
    /// PlotRate ms and draws the samples as lines over time. The X axis shows the last XRange of
    /// time, or all samples when CompressedMode is set; the Y axis shows the scale of one channel,
    /// chosen with NextChannel / PreviousChannel.
    /// </summary>
    public class Plotter : ScrollableControl
    {
        public delegate void PlotterEventHandler(object sender, PlotterEventArgs e);

        /// <summary>
        /// Raised only when Start or Stop actually changes the running state; calls that return
        /// early raise nothing.
        /// </summary>
        public event PlotterEventHandler PlotterStateChanged;

        private List<Channel> channels = new List<Channel>();
        private Timer plotTimer = new Timer();
        private Stopwatch stopwatch = new Stopwatch();
        private bool started;
        /// <summary>
        /// Index of the channel whose scale labels the Y axis; OnPaint clamps it to the last
        /// channel if the list has shrunk.
        /// </summary>
        private int currentChannel;

        /// <summary>
        /// Plot clock in milliseconds; while running it is refreshed only on each tick, so between
        /// ticks it can lag the stopwatch by up to one PlotRate.
        /// </summary>
        private long totalTimeElapsed;
        /// <summary>
        /// Clock value at the last Start or TotalTimeElapsed assignment; the stopwatch counts from
        /// this point.
        /// </summary>
        private long elapsedAtStart;
        private bool compressedMode;
        private int graduationsX = 5;
        private int graduationsY = 5;
        private Color graphAreaColor = Color.White;
        private int graphMarginBottom = 50;
        private int graphMarginLeft = 50;
        private int graphMarginRight = 20;
        private int graphMarginTop = 50;
        private Color gridlineColor = Color.LightGray;
        private GridStyles gridlines = GridStyles.Grid;
        private TimeAxisStyle timeDisplayStyle = TimeAxisStyle.MinutesSeconds;
        private int transparency = 100;
        private string valueFormat = "{0:F}";
        private Color xAxisColor = Color.Black;
        private Color yAxisColor = Color.Black;
        private TimeSpan xRange = TimeSpan.FromMinutes(1);

        public Plotter()
        {
            // Double buffering with all painting done in WM_PAINT keeps the repaint after every
            // tick from flickering; ResizeRedraw is needed because GraphArea depends on
            // ClientSize.
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint
                | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
            // 100 ms gives ten samples per second per enabled channel.
            plotTimer.Interval = 100;
            plotTimer.Tick += new EventHandler(plotTimer_Tick);
        }

        /// <summary>
        /// The live list is returned, so callers add or remove channels directly; no repaint
        /// follows until the next tick or Invalidate.
        /// </summary>
        public List<Channel> Channels
        {
            get { return channels; }
        }

        /// <summary>Sampling interval in milliseconds.</summary>
        public int PlotRate
        {
            get { return plotTimer.Interval; }
            // The WinForms timer rejects intervals below 1 with an ArgumentOutOfRangeException.
            set { plotTimer.Interval = value; }
        }

        /// <summary>When set, all samples taken are fitted into the width of the graph area.</summary>
        public bool CompressedMode
        {
            get { return compressedMode; }
            set { compressedMode = value; Invalidate(); }
        }

        /// <summary>Number of divisions of the time axis.</summary>
        public int GraduationsX
        {
            get { return graduationsX; }
            set { graduationsX = value; Invalidate(); }
        }

        /// <summary>Number of divisions of the value axis.</summary>
        public int GraduationsY
        {
            get { return graduationsY; }
            set { graduationsY = value; Invalidate(); }
        }

        /// <summary>The client area less the four margins; setting it sets the margins.</summary>
        public Rectangle GraphArea
        {
            get
            {
                // With a 300×200 client and the default margins this gives (50, 50, 230, 100);
                // margins larger than the client give a non-positive size, and OnPaint then draws
                // nothing.
                return new Rectangle(graphMarginLeft, graphMarginTop,
                    ClientSize.Width - graphMarginLeft - graphMarginRight,
                    ClientSize.Height - graphMarginTop - graphMarginBottom);
            }
            set
            {
                // Stored as margins from the current ClientSize, so after a resize the area keeps
                // its margins rather than its size.
                graphMarginLeft = value.Left;
                graphMarginTop = value.Top;
                graphMarginRight = ClientSize.Width - value.Right;
                graphMarginBottom = ClientSize.Height - value.Bottom;
                Invalidate();
            }
        }

        public Color GraphAreaColor
        {
            get { return graphAreaColor; }
            set { graphAreaColor = value; Invalidate(); }
        }

        public int GraphMarginBottom
        {
            get { return graphMarginBottom; }
            set { graphMarginBottom = value; Invalidate(); }
        }

        public int GraphMarginLeft
        {
            get { return graphMarginLeft; }
            set { graphMarginLeft = value; Invalidate(); }
        }

        public int GraphMarginRight
        {
            get { return graphMarginRight; }
            set { graphMarginRight = value; Invalidate(); }
        }

        public int GraphMarginTop
        {
            get { return graphMarginTop; }
            set { graphMarginTop = value; Invalidate(); }
        }

        public Color GridlineColor
        {
            get { return gridlineColor; }
            set { gridlineColor = value; Invalidate(); }
        }

        public GridStyles Gridlines
        {
            get { return gridlines; }
            set { gridlines = value; Invalidate(); }
        }

        public TimeAxisStyle TimeDisplayStyle
        {
            get { return timeDisplayStyle; }
            set { timeDisplayStyle = value; Invalidate(); }
        }

        /// <summary>Plotting time in milliseconds; it advances only while started.</summary>
        public long TotalTimeElapsed
        {
            get { return totalTimeElapsed; }
            set
            {
                totalTimeElapsed = value;
                elapsedAtStart = value;
                // Restarting the stopwatch from zero makes the next tick compute the new value
                // plus fresh elapsed time; when stopped it stays at zero until Start.
                stopwatch.Reset();
                if (started)
                    stopwatch.Start();
                Invalidate();
            }
        }

        /// <summary>Opacity of the graph area fill in percent (0 clear, 100 solid).</summary>
        public int Transparency
        {
            get { return transparency; }
            set { transparency = value; Invalidate(); }
        }

        /// <summary>Composite format for the value axis labels, e.g. "{0:F}".</summary>
        public string ValueFormat
        {
            get { return valueFormat; }
            set { valueFormat = value; Invalidate(); }
        }

        public Color XAxisColor
        {
            get { return xAxisColor; }
            set { xAxisColor = value; Invalidate(); }
        }

        public Color YAxisColor
        {
            get { return yAxisColor; }
            set { yAxisColor = value; Invalidate(); }
        }

        /// <summary>Width of the time window shown when CompressedMode is off.</summary>
        public TimeSpan XRange
        {
            get { return xRange; }
            set { xRange = value; Invalidate(); }
        }

        public void Start()
        {
            if (started)
                return;
            started = true;
            // Start resumes from the current clock rather than from zero, so the time axis
            // continues after a pause.
            elapsedAtStart = totalTimeElapsed;
            stopwatch.Reset();
            stopwatch.Start();
            plotTimer.Start();
            OnPlotterStateChanged();
        }

        public void Stop()
        {
            if (!started)
                return;
            started = false;
            plotTimer.Stop();
            stopwatch.Stop();
            // Freezes the clock at the stop moment, including the time since the last tick.
            totalTimeElapsed = elapsedAtStart + stopwatch.ElapsedMilliseconds;
            OnPlotterStateChanged();
        }

        /// <summary>Drops all samples and sets the time back to zero.</summary>
        public void Reset()
        {
            foreach (Channel channel in channels)
                channel.Samples.Clear();
            // Assigning the property also rebases the stopwatch; a running plotter keeps running
            // from time 0.
            TotalTimeElapsed = 0;
        }

        public void UpdateDisplay()
        {
            Invalidate();
        }

        /// <summary>Shows the scale of the next enabled channel (or simply the next one if none is enabled).</summary>
        public void NextChannel()
        {
            SelectChannel(1);
        }

        public void PreviousChannel()
        {
            SelectChannel(-1);
        }

        private void SelectChannel(int step)
        {
            int count = channels.Count;
            if (count == 0)
                return;
            int index = currentChannel;
            for (int i = 1; i <= count; i++)
            {
                // The double modulo keeps negative steps in range: with 3 channels, current 0 and
                // step -1, ((0 - 1) % 3 + 3) % 3 = 2; the loop tries every channel, the current
                // one last.
                index = ((currentChannel + step * i) % count + count) % count;
                if (channels[index].Enabled)
                    break;
            }
            // With no channel enabled, it falls back to the plain neighbour so the selection still
            // moves.
            if (!channels[index].Enabled)
                index = ((currentChannel + step) % count + count) % count;
            currentChannel = index;
            Invalidate();
        }

        private void OnPlotterStateChanged()
        {
            if (PlotterStateChanged != null)
                PlotterStateChanged(this, new PlotterEventArgs(this));
        }

        private void plotTimer_Tick(object sender, EventArgs e)
        {
            totalTimeElapsed = elapsedAtStart + stopwatch.ElapsedMilliseconds;
            foreach (Channel channel in channels)
            {
                List<PointF> samples = channel.Samples;
                // A disabled channel gets one NaN point after its last real sample, which
                // DrawChannel treats as a break so the line is not joined across the disabled
                // stretch; no NaN goes into an empty list or after another NaN.
                if (channel.Enabled)
                    samples.Add(new PointF(totalTimeElapsed, channel.CurrentValue));
                else if (samples.Count > 0 && !float.IsNaN(samples[samples.Count - 1].Y))
                    samples.Add(new PointF(totalTimeElapsed, float.NaN));
            }
            Invalidate();
        }

        private string FormatTime(double ms)
        {
            // Rounded to whole ms first; the default style shows minutes and seconds, e.g. 125400
            // ms gives 02:05, and minutes do not wrap, so 100 minutes gives 100:00; the Second
            // style turns 1500 into 1.5.
            long t = (long)Math.Round(ms);
            switch (timeDisplayStyle)
            {
                case TimeAxisStyle.Millisecond:
                    return t.ToString();
                case TimeAxisStyle.MillisecondWithUnitDisplay:
                    return t + " ms";
                case TimeAxisStyle.Second:
                    return (t / 1000.0).ToString("0.#");
                case TimeAxisStyle.SecondWithUnitDisplay:
                    return (t / 1000.0).ToString("0.#") + " s";
                default:
                    return string.Format("{0:00}:{1:00}", t / 60000, t / 1000 % 60);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            Rectangle area = GraphArea;
            if (area.Width <= 0 || area.Height <= 0)
                return;

            // Percent becomes alpha with integer math, e.g. 50 gives 50 * 255 / 100 = 127.
            using (SolidBrush brush = new SolidBrush(Color.FromArgb(transparency * 255 / 100, graphAreaColor)))
                g.FillRectangle(brush, area);

            // Time window: all samples when compressed, else the last XRange (from 0 until it fills).
            double t0, t1;
            if (compressedMode)
            {
                t0 = 0;
                // The floor of 1 keeps t1 - t0 from being zero before the first tick, which would
                // divide by zero in DrawChannel.
                t1 = Math.Max(totalTimeElapsed, 1);
            }
            else
            {
                // Until XRange has passed, the window stays at [0, XRange]; after that it slides,
                // e.g. a 60 s range at 90000 ms shows 30000 to 90000.
                t1 = Math.Max(totalTimeElapsed, xRange.TotalMilliseconds);
                t0 = t1 - xRange.TotalMilliseconds;
            }

            Channel shown = null;
            if (channels.Count > 0)
                shown = channels[Math.Min(currentChannel, channels.Count - 1)];
            // Zero or negative graduations would divide by zero below, so at least one step is
            // used.
            int stepsX = Math.Max(1, graduationsX);
            int stepsY = Math.Max(1, graduationsY);

            using (Pen gridPen = new Pen(gridlineColor))
            using (SolidBrush xBrush = new SolidBrush(xAxisColor))
            using (SolidBrush yBrush = new SolidBrush(shown != null ? shown.ChannelColor : yAxisColor))
            {
                for (int i = 0; i <= stepsX; i++)
                {
                    // Integer math: with a width of 230 and 5 steps, ticks fall every 46 pixels
                    // from the left edge.
                    int x = area.Left + area.Width * i / stepsX;
                    // Only inner lines are drawn, because the edges are the axes or the area
                    // border.
                    if ((gridlines & GridStyles.Vertical) != 0 && i > 0 && i < stepsX)
                        g.DrawLine(gridPen, x, area.Top, x, area.Bottom);
                    string text = FormatTime(t0 + (t1 - t0) * i / stepsX);
                    SizeF size = g.MeasureString(text, Font);
                    g.DrawString(text, Font, xBrush, x - size.Width / 2, area.Bottom + 4);
                }
                for (int i = 0; i <= stepsY; i++)
                {
                    int y = area.Bottom - area.Height * i / stepsY;
                    if ((gridlines & GridStyles.Horizontal) != 0 && i > 0 && i < stepsY)
                        g.DrawLine(gridPen, area.Left, y, area.Right, y);
                    if (shown == null)
                        continue;
                    // Labels run from MinimumValue at the bottom to MaximumValue at the top of the
                    // shown channel only; other channels are plotted on their own scales.
                    float value = shown.MinimumValue + (shown.MaximumValue - shown.MinimumValue) * i / stepsY;
                    string text = string.Format(valueFormat, value);
                    SizeF size = g.MeasureString(text, Font);
                    g.DrawString(text, Font, yBrush, area.Left - size.Width - 2, y - size.Height / 2);
                }
                if (shown != null)
                {
                    SizeF size = g.MeasureString(shown.ChannelName, Font);
                    g.DrawString(shown.ChannelName, Font, yBrush, area.Right - size.Width, area.Top - size.Height - 4);
                }
            }

            using (Pen xPen = new Pen(xAxisColor))
                g.DrawLine(xPen, area.Left, area.Bottom, area.Right, area.Bottom);
            using (Pen yPen = new Pen(yAxisColor))
                g.DrawLine(yPen, area.Left, area.Top, area.Left, area.Bottom);

            // Clipping keeps out-of-range values and the entering segment from being drawn over
            // the margins and labels.
            g.SetClip(area);
            g.SmoothingMode = SmoothingMode.AntiAlias;
            foreach (Channel channel in channels)
                if (channel.Enabled)
                    DrawChannel(g, channel, area, t0, t1);
            g.ResetClip();
        }

        private void DrawChannel(Graphics g, Channel channel, Rectangle area, double t0, double t1)
        {
            float range = channel.MaximumValue - channel.MinimumValue;
            // A flat range would divide by zero, so it is treated as 1.
            if (range == 0)
                range = 1;
            List<PointF> line = new List<PointF>();
            using (Pen pen = new Pen(channel.ChannelColor, 1.5f))
            {
                foreach (PointF sample in channel.Samples)
                {
                    if (float.IsNaN(sample.Y))
                    {
                        DrawLine(g, pen, line);
                        continue;
                    }
                    // Only the last sample before the window is kept, so the line enters from the left edge.
                    if (sample.X < t0)
                        line.Clear();
                    // With t0 30000, t1 90000 and width 230, a sample at 60000 lands at Left +
                    // 115; values outside the channel's range fall outside the area and are
                    // clipped.
                    float x = area.Left + (float)((sample.X - t0) / (t1 - t0) * area.Width);
                    float y = area.Bottom - (sample.Y - channel.MinimumValue) / range * area.Height;
                    line.Add(new PointF(x, y));
                }
                DrawLine(g, pen, line);
            }
        }

        private static void DrawLine(Graphics g, Pen pen, List<PointF> line)
        {
            // A run of one point is skipped because DrawLines needs at least two; the list is
            // always cleared so the caller can start the next run.
            if (line.Count > 1)
                g.DrawLines(pen, line.ToArray());
            line.Clear();
        }

        protected override void Dispose(bool disposing)
        {
            // The timer is owned here, so disposing it ends the ticks that would otherwise keep
            // touching a disposed control.
            if (disposing)
                plotTimer.Dispose();
            base.Dispose(disposing);
        }
    }
}
