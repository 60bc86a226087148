/*
 * The splash window that the main form shows first in its constructor and closes at the end of
 * Form1_Load: a borderless box in the middle of the screen with the program's name and a loading
 * line.
 */
using System;
using System.Windows.Forms;

namespace DorriLio
{
    public partial class PopUp : Form
    {
        public PopUp()
        {
            InitializeComponent();
        }
    }
}
