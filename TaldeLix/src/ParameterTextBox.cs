/*
 * Edits one parameter as text in its number format: decimal with the parameter's digits, HEX/HEX8
 * and BIN/BIN8 as the raw value, TIME as a UTC date and time of the seconds since 1970. The text is
 * committed into the node when the box is left or Enter is pressed; a changed value marks the node
 * modified. Text that is not a value leaves the node unchanged and shows the red cube.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using ZenvoRia;

namespace TaldeLix
{
    public class ParameterTextBox : TextBox
    {
        private const string TimeFormat = "yyyy-MM-dd HH:mm:ss";
        private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        protected ParameterNode target = null;
        protected PictureBox imageTarget = null;

        /// <summary>
        /// The text last shown for the node's value; leaving the box without an edit commits nothing.
        /// </summary>
        private string shownText = null;

        public ParameterTextBox(ParameterNode n, PictureBox p) : this()
        {
            Target = n;
            ImageTarget = p;
        }

        public ParameterTextBox()
        {
            this.Leave += new EventHandler(ParameterTextBox_Leave);
            this.KeyDown += new KeyEventHandler(ParameterTextBox_KeyDown);
        }

        public ParameterNode Target
        {
            set
            {
                target = value;
                ReadOnly = target.ReadOnly;
                Text = shownText = FormatValue();
                ShowState();
            }
        }

        public PictureBox ImageTarget
        {
            set
            {
                imageTarget = value;
                ShowState();
            }
        }

        private void ParameterTextBox_Leave(object sender, EventArgs e)
        {
            Commit();
        }

        private void ParameterTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                Commit();
                e.SuppressKeyPress = true;
            }
        }

        private void Commit()
        {
            if (target == null || ReadOnly)
                return;

            if (Text != shownText)
            {
                if (!CommitText(Text.Trim()))
                {
                    if (imageTarget != null)
                        imageTarget.Image = Properties.Resources.cube_red;
                    return;
                }
                Text = shownText = FormatValue();
            }
            ShowState();
        }

        protected virtual void ShowState()
        {
            if (imageTarget == null || target == null)
                return;
            imageTarget.Image = target.Modified ? Properties.Resources.cube_yellow : Properties.Resources.cube_green;
            if (target.Error)
                imageTarget.Image = Properties.Resources.cube_red;
        }

        /// <summary>
        /// The value as the parameter's number format shows it.
        /// </summary>
        protected virtual string FormatValue()
        {
            long raw = RawValue(target);
            switch (target.Format)
            {
                case NumberFormat.HEX:
                    return Mask(raw, target.Bits).ToString("X" + (target.Bits / 4));
                case NumberFormat.HEX8:
                    return Mask(raw, 8).ToString("X2");
                case NumberFormat.BIN:
                    return Convert.ToString(Mask(raw, target.Bits), 2).PadLeft(target.Bits, '0');
                case NumberFormat.BIN8:
                    return Convert.ToString(Mask(raw, 8), 2).PadLeft(8, '0');
                case NumberFormat.TIME:
                    return Epoch.AddSeconds(target.RealValue).ToString(TimeFormat, CultureInfo.InvariantCulture);
                default:
                    return target.RealValue.ToString("F" + target.RealDigits);
            }
        }

        /// <summary>
        /// Reads the text in the parameter's number format and writes it into the node; false when
        /// the text is not a value.
        /// </summary>
        protected virtual bool CommitText(string text)
        {
            double value;
            long raw;
            DateTime time;
            switch (target.Format)
            {
                case NumberFormat.HEX:
                case NumberFormat.HEX8:
                    if (!long.TryParse(text, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out raw))
                        return false;
                    value = raw / Math.Pow(10, target.RealDigits);
                    break;
                case NumberFormat.BIN:
                case NumberFormat.BIN8:
                    if (text.Length == 0 || text.Length > 63 || text.Trim('0', '1').Length > 0)
                        return false;
                    value = Convert.ToInt64(text, 2) / Math.Pow(10, target.RealDigits);
                    break;
                case NumberFormat.TIME:
                    if (!DateTime.TryParseExact(text, TimeFormat, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out time))
                        return false;
                    value = Math.Round((time - Epoch).TotalSeconds);
                    break;
                default:
                    if (!double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out value))
                        return false;
                    break;
            }

            if (value != target.RealValue)
            {
                target.Modified = true;
                target.RealValue = value;
            }
            return true;
        }

        /// <summary>
        /// The value without its decimal point, as the protocol stores it.
        /// </summary>
        protected static long RawValue(ParameterNode p)
        {
            return (long)Math.Round(p.RealValue * Math.Pow(10, p.RealDigits));
        }

        private static long Mask(long raw, int bits)
        {
            return bits >= 64 ? raw : raw & ((1L << bits) - 1);
        }
    }
}
