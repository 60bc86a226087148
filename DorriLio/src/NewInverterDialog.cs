/*
 * Asks which default inverter template a new item is based on. The caller sets the title, the
 * prompt in label1 and the template (SelectedInverter), and reads SelectedInverter back; the
 * combo box shows the templates it was given.
 */
using System;
using System.Windows.Forms;
using ZenvoRia;

namespace DorriLio
{
    public partial class NewInverterDialog : Form
    {
        public NewInverterDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The template chosen in the combo box; setting a template not listed yet adds it.
        /// </summary>
        public TORLERIOSinus SelectedInverter
        {
            get
            {
                return this.comboBoxInverter.SelectedItem as TORLERIOSinus;
            }
            set
            {
                if (value != null && !this.comboBoxInverter.Items.Contains(value))
                    this.comboBoxInverter.Items.Add(value);
                this.comboBoxInverter.SelectedItem = value;
            }
        }
    }
}
