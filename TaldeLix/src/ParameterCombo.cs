/*
 * A drop-down list editor for a parameter with a fixed set of options. Setting Target fills the
 * list from the node's options and selects the one matching its current value, appending a text
 * placeholder when none matches. Picking a real option writes its value back and marks the node
 * modified. An optional picture box shows red for error, yellow for modified and green for
 * unchanged.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using ZenvoRia;

namespace TaldeLix
{
    public class ParameterCombo : ComboBox
    {
        private ParameterNode target;

        public ParameterCombo(ParameterNode n, PictureBox p) : this(n)
        {
            ImageTarget = p;
            // Runs the handler once after the image is set; it turns the picture red when the
            // placeholder is selected and otherwise leaves the image chosen by ImageTarget.
            ParameterCombo_SelectChanged(null, null);
        }

        public ParameterCombo(ParameterNode n) : this()
        {
            Target = n;
        }

        public ParameterNode Target
        {
            set
            {
                this.target = value;
                this.Enabled = !this.target.ReadOnly;
                this.Items.Clear();

                for (int i = 0; i < target.ParameterOptions.Count; i++)
                {
                    this.Items.Add(target.ParameterOptions[i]);
                }
                this.Value = (int)target.RealValue;
            }
        }

        private PictureBox imageTarget = null;

        public ParameterCombo()
        {
            this.DropDownStyle = ComboBoxStyle.DropDownList;
            target = null;

            this.Size = new System.Drawing.Size(150, 20);
            this.SelectedIndexChanged += new EventHandler(ParameterCombo_SelectChanged);
        }

        private void ParameterCombo_SelectChanged(object sender, EventArgs e)
        {
            if (!(SelectedItem is ParameterOption))
            {
                if (imageTarget != null)
                    imageTarget.Image = Properties.Resources.cube_red;

                return;
            }

            // Only a value that differs from the node's marks it modified, so the selection made
            // by the Value setter leaves Modified unchanged.
            if (!((int)target.RealValue == (SelectedItem as ParameterOption).Value))
            {
                target.Modified = true;
                if (imageTarget != null)
                    imageTarget.Image = Properties.Resources.cube_yellow;

                target.RealValue = (SelectedItem as ParameterOption).Value;
            }
            // Once a real option is chosen, the placeholder is removed; it is the extra last item
            // beyond the option count.
            if ((SelectedIndex != Items.Count - 1) && (Items.Count > target.ParameterOptions.Count))
            {
                Items.RemoveAt(Items.Count - 1);
            }
        }

        public int Value
        {
            set
            {
                bool notFound = true;
                // Find correct option
                for (int i = 0; i < target.ParameterOptions.Count; i++)
                {
                    if (target.ParameterOptions[i].Value == value)
                    {
                        this.SelectedIndex = i;
                        notFound = false;
                        break;
                    }
                }

                if (notFound)
                {
                    // When no option matches, for example value 7 with options 0 to 3, the node's
                    // string form is appended and selected, and the node is flagged as an error.
                    this.SelectedIndex = Items.Add(target + "");
                }

                // Modified is saved before Error is assigned and set back to true afterwards if it
                // was true.
                bool wasModified = target.Modified;
                
                target.Error = notFound;

                if (wasModified)
                    target.Modified = true;
            }
        }

        public PictureBox ImageTarget
        {
            set
            {
                this.imageTarget = value;
                // Red for error overrides yellow for modified, which overrides green.
                this.imageTarget.Image = target.Modified ? Properties.Resources.cube_yellow : Properties.Resources.cube_green;
                if (target.Error)
                    imageTarget.Image = Properties.Resources.cube_red;
            }
        }
    }
}
