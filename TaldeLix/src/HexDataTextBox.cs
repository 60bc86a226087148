/*
 * Holds raw signal data in one text box that shows either hex words or a bit string, and every
 * value is derived from Text. The ShowBits flag decides how Text is read. Switching views converts
 * through BitText and DataText, which parse via Data and Bits, before the flag flips. OnValidating
 * normalises and checks the text when focus leaves.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using WelreLor;

namespace TaldeLix
{
    public class HexDataTextBox : TextBox
    {
        [Category("Behavior"), DefaultValue(1)]
        public int DataMaxLength { get; set; }

        private bool showBits = false;

        [Category("Behavior"), DefaultValue(false)]
        public bool ShowBits
        {
            get { return showBits; }
            set
            {
                if (value)
                    Text = BitText; //DataText -> Bits
                else
                    Text = DataText; //Bits -> DataText
                // The flag changes only after Text is rewritten, because BitText and DataText must
                // still read the old view; flipping it first would parse the text in the wrong
                // format.
                showBits = value;
            }
        }

        public int Length
        {
            get
            {
                if (ShowBits)
                    return Text.Length;
                else
                    return (Text.Length + 3) / 4; //4 = Bits per (hex) character
            }
        }

        private string BitText
        {
            get
            {
                if (ShowBits)
                    return Text;
                else //DataText -> BitText
                {
                    string ret = "";
                    foreach (ushort d in Data)
                        ret += Convert.ToString(d, 2).PadLeft(16, '0');
                    return ret;
                }
            }
        }

        private string DataText
        {
            get
            {
                if (ShowBits) //Bits -> DataText
                {
                    string ret = "";
                    bool[] bits = Bits;
                    // A bit count that isn't a multiple of 16 makes a short first word from the
                    // leading bits: 20 bits give offset 12, so the first word ends at i = 3 and
                    // holds 4 bits.
                    int offset = (16 - bits.Length % 16) % 16;
                    ushort word = 0;
                    for (int i = 0; i < bits.Length; i++)
                    {
                        word = (ushort)((word << 1) | (bits[i] ? 1 : 0));
                        if ((i + offset + 1) % 16 == 0)
                        {
                            ret += word.ToString("X").PadLeft(4, '0');
                            word = 0;
                        }
                    }
                    return ret;
                }
                else
                    return Text;
            }
        }

        public bool[] Bits
        {
            get
            {
                string s = BitText;
                bool[] data = new bool[s.Length];
                int i = 0;
                foreach (char c in s)
                {
                    data[i] = (c == '1');
                    i++;
                }
                return data;
            }
        }

        public ushort[] Data
        {
            get
            {
                string s = DataText;
                // Characters past the last full group of four are ignored; validation pads hex
                // text to a multiple of four, so normally none remain.
                ushort[] data = new ushort[s.Length / 4];
                int i = 0;
                for (int j = 0; j + 4 <= s.Length; j += 4)
                {
                    data[i] = ushort.Parse(s.Substring(j, 4), System.Globalization.NumberStyles.HexNumber);
                    i++;
                }
                return data;
            }
            set
            {
                // Switches to the hex view first so each word is appended as four hex digits.
                Text = "";
                ShowBits = false;
                foreach (ushort d in value)
                {
                    Text += d.ToString("X").PadLeft(4, '0');
                }
            }
        }

        protected override void OnValidating(CancelEventArgs e)
        {
            base.OnValidating(e);
            // Trimming and upper-casing happen before the check, so lowercase input is stored as
            // uppercase.
            Text = Text.Trim().ToUpper();
            if (ShowBits)
            {
                if (!System.Text.RegularExpressions.Regex.IsMatch(Text, "^[01]*$"))
                {
                    // Cancelling keeps focus in the box until the text is valid.
                    e.Cancel = true;
                    MessageBox.Show("Invalid data entered, only binary numbers allowed", "Invalid data", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            else
            {
                // Left-pads to whole words, so "ABC" (length 3) gets one zero and becomes "0ABC".
                int padding = (4 - Text.Length % 4) % 4; //Fills up with zeros to get the right formatting of short data (in hex array)
                Text = Text.PadLeft(padding + Text.Length, '0');
                if (!System.Text.RegularExpressions.Regex.IsMatch(Text, "^[a-fA-F0-9]*$"))
                {
                    e.Cancel = true;
                    MessageBox.Show("Invalid data entered, only hexadecimal numbers allowed", "Invalid data", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }
    }
}
