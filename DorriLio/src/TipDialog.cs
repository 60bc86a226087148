/*
 * The tip window beside the keypad simulator. The keyboard form writes the tips that fit the
 * current keys and mode into richTextBox1 and moves the window along with it; once the user closes
 * it, it is disposed and the keyboard stops updating it.
 */
using System;
using System.Windows.Forms;

namespace DorriLio
{
    public partial class TipDialog : Form
    {
        public TipDialog()
        {
            InitializeComponent();
        }
    }
}
