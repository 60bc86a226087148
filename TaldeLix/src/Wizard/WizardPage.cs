using System;
using System.Windows.Forms;

namespace TaldeLix.Wizard
{
    /// <summary>
    /// One page of a Wizard. CloseFromNext and CloseFromBack are raised when Next or Back leaves
    /// the page, ShowFromNext when the page is shown by Next or NextTo.
    /// </summary>
    public class WizardPage : UserControl
    {
        public bool IsFinishPage { get; set; }

        public event PageEventHandler CloseFromNext;
        public event PageEventHandler CloseFromBack;
        public event EventHandler ShowFromNext;

        internal void OnCloseFromNext(PageEventArgs e)
        {
            if (CloseFromNext != null)
                CloseFromNext(this, e);
        }

        internal void OnCloseFromBack(PageEventArgs e)
        {
            if (CloseFromBack != null)
                CloseFromBack(this, e);
        }

        internal void OnShowFromNext()
        {
            if (ShowFromNext != null)
                ShowFromNext(this, EventArgs.Empty);
        }
    }
}
