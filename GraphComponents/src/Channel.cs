/*
 * Holds the state one Plotter line needs between ticks and paints: the caller writes CurrentValue,
 * the plotter's timer appends it with a timestamp to Samples while Enabled, and OnPaint scales
 * each stored value between MinimumValue and MaximumValue onto the graph height.
 */
using System.Collections.Generic;
using System.Drawing;

namespace GraphComponents
{
    /// <summary>
    /// One line of a Plotter: its scale, colour, the value the plotter samples next, and the
    /// samples taken so far (X = time in ms, Y = value; NaN marks a gap while disabled).
    /// </summary>
    public class Channel
    {
        private float minimumValue;
        private float maximumValue;
        private string channelName;
        private bool enabled;
        private Color channelColor;
        /// <summary>
        /// Only its value at the moment of each timer tick is recorded, so changes between ticks
        /// never reach Samples.
        /// </summary>
        private float currentValue;

        /// <summary>
        /// Plotter only appends to this list and clears it in Reset, so it grows by one point per
        /// tick for as long as the plotter runs.
        /// </summary>
        internal List<PointF> Samples = new List<PointF>();

        /// <summary>
        /// CurrentValue starts at 0 and Samples empty; equal minimum and maximum are accepted, and
        /// drawing then uses a range of 1.
        /// </summary>
        public Channel(float minimumValue, float maximumValue, string channelName, bool enabled, Color channelColor)
        {
            this.minimumValue = minimumValue;
            this.maximumValue = maximumValue;
            this.channelName = channelName;
            this.enabled = enabled;
            this.channelColor = channelColor;
        }

        public string ChannelName
        {
            get
            {
                return channelName;
            }
        }

        public bool Enabled
        {
            get
            {
                return enabled;
            }
            set
            {
                enabled = value;
            }
        }

        public float CurrentValue
        {
            get
            {
                return currentValue;
            }
            set
            {
                currentValue = value;
            }
        }

        /// <summary>
        /// Samples keep raw values, so changing the scale rescales the whole stored line at the
        /// next paint.
        /// </summary>
        public float MinimumValue
        {
            get
            {
                return minimumValue;
            }
            set
            {
                minimumValue = value;
            }
        }

        public float MaximumValue
        {
            get
            {
                return maximumValue;
            }
            set
            {
                maximumValue = value;
            }
        }

        public Color ChannelColor
        {
            get
            {
                return channelColor;
            }
            set
            {
                channelColor = value;
            }
        }
    }
}
