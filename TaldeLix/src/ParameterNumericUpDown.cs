/*
 * A numeric editor bound to a numeric parameter node: Target copies the node's range, digits and
 * value, and user edits write back to RealValue and mark the node modified.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using ZenvoRia;

namespace TaldeLix
{
    public class ParameterNumericUpDown : NumericUpDown
    {
        private ParameterNode target = null;

        private void ParameterNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            if (target == null)
                return;
            if (target.RealValue != (double)Value)
            {
                target.Modified = true;
                target.RealValue = (double)Value;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ParameterNode Target
        {
            set
            {
                // Target stays null while the range and value are loaded, so the ValueChanged
                // events they raise return early and do not mark the node modified.
                target = null;
                // Only keeps an already enabled control enabled; read-only nodes disable it.
                Enabled = Enabled && !value.ReadOnly;
                Maximum = (decimal)value.RealMax;
                Minimum = (decimal)value.RealMin;
                DecimalPlaces = value.Digits;
                Value = (decimal)value.RealValue;
                target = value;
                Increment = target.Digits == 0 ? 1 : 0.1m;
            }
            get
            {
                return target;
            }
        }

        public ParameterNumericUpDown()
        {
            this.ValueChanged += new EventHandler(ParameterNumericUpDown_ValueChanged);
        }
    }
}
