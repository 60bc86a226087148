/*
 * Edits a text parameter. The text is spread over the parameters that share the target's Function
 * (the list ParameterNode.GetParameters gives for an ASCII parameter), Bits / 8 characters in each,
 * the first character in the highest byte; a zero byte ends the text. Text longer than that room or
 * with characters outside printable ASCII is refused.
 */
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using ZenvoRia;

namespace TaldeLix
{
    public class ParameterAsciiBox : ParameterTextBox
    {
        public ParameterAsciiBox(ParameterNode n, PictureBox p) : base(n, p)
        {
        }

        public ParameterAsciiBox()
        {
        }

        /// <summary>
        /// The parameters that hold the text, in the order GetParameters returns them; an empty
        /// Function or an empty list leaves the target alone as the only part.
        /// </summary>
        private List<ParameterNode> Parts
        {
            get
            {
                List<ParameterNode> parts = string.IsNullOrEmpty(target.Function) ? null : target.GetParameters<ParameterNode>(false);
                if (parts == null || parts.Count == 0)
                    parts = new List<ParameterNode>() { target };
                return parts;
            }
        }

        /// <summary>
        /// Reads each part's raw value from its highest byte down: a 16-bit part holding 0x4142
        /// gives A then B. The first zero byte ends the whole text, skipping any later parts.
        /// </summary>
        protected override string FormatValue()
        {
            StringBuilder text = new StringBuilder();
            foreach (ParameterNode p in Parts)
            {
                long raw = RawValue(p);
                for (int shift = p.Bits - 8; shift >= 0; shift -= 8)
                {
                    char c = (char)((raw >> shift) & 0xFF);
                    if (c == 0)
                        return text.ToString();
                    text.Append(c);
                }
            }
            return text.ToString();
        }

        /// <summary>
        /// Text arrives trimmed by Commit, so leading and trailing spaces are dropped.
        /// </summary>
        protected override bool CommitText(string text)
        {
            List<ParameterNode> parts = Parts;
            // Room counts whole bytes per part: four 16-bit parts hold 8 characters; bits beyond a
            // multiple of 8 hold none.
            int room = 0;
            foreach (ParameterNode p in parts)
                room += p.Bits / 8;
            if (text.Length > room)
                return false;
            foreach (char c in text)
                if (c < 0x20 || c > 0x7E)
                    return false;

            int i = 0;
            foreach (ParameterNode p in parts)
            {
                long raw = 0;
                // Packs the characters from the highest byte down and pads with zeros: ABC in two
                // 16-bit parts gives 0x4142 and 0x4300, so the zero ends the text when it is read
                // back.
                for (int n = 0; n < p.Bits / 8; n++, i++)
                    raw = raw * 256 + (i < text.Length ? text[i] : 0);

                // Only parts whose raw value changes are marked modified; dividing by 10 to the
                // RealDigits undoes the scaling of RawValue.
                if (raw != RawValue(p))
                {
                    p.Modified = true;
                    p.RealValue = raw / System.Math.Pow(10, p.RealDigits);
                }
            }
            return true;
        }

        /// <summary>
        /// One state for all parts: red if any part has an error, else yellow if any is modified,
        /// else green.
        /// </summary>
        protected override void ShowState()
        {
            if (imageTarget == null || target == null)
                return;
            bool modified = false, error = false;
            foreach (ParameterNode p in Parts)
            {
                modified |= p.Modified;
                error |= p.Error;
            }
            imageTarget.Image = modified ? Properties.Resources.cube_yellow : Properties.Resources.cube_green;
            if (error)
                imageTarget.Image = Properties.Resources.cube_red;
        }
    }
}
