/*
 * Steps through WizardPages with Back, Next and Cancel buttons along the bottom. The first page
 * added to Pages is shown at once. Next raises the page's CloseFromNext with the following page in
 * Pages (a handler may set another, or the same page to stay), shows that page and raises its
 * ShowFromNext; NextTo does the same for a given page without CloseFromNext. Nothing runs after
 * ShowFromNext, so its handlers may call NextTo again. Back raises CloseFromBack with the page shown
 * before (a handler may set another) and shows it. Showing a page enables Next, and Back when a page
 * was shown before; Cancel keeps its state. On an IsFinishPage, or when no page follows, Next closes
 * the form with DialogResult.OK; Cancel closes it with DialogResult.Cancel.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;

namespace TaldeLix.Wizard
{
    public class Wizard : UserControl
    {
        public class PageCollection : Collection<WizardPage>
        {
            private Wizard owner;

            internal PageCollection(Wizard owner)
            {
                this.owner = owner;
            }

            public void AddRange(WizardPage[] pages)
            {
                foreach (WizardPage p in pages)
                    Add(p);
            }

            protected override void InsertItem(int index, WizardPage item)
            {
                base.InsertItem(index, item);
                owner.PageAdded(item);
            }
        }

        private const string FinishText = "&Finish";

        private Panel panelButtons;
        private Button buttonBack;
        private Button buttonNext;
        private Button buttonCancel;

        private PageCollection pages;
        private WizardPage page = null;
        private List<WizardPage> history = new List<WizardPage>();
        private string defaultNextText = "&Next >";

        public Wizard()
        {
            pages = new PageCollection(this);
            this.Size = new Size(400, 300);

            panelButtons = new Panel();
            panelButtons.Size = new Size(400, 48);
            panelButtons.Dock = DockStyle.Bottom;

            buttonBack = NewButton("< &Back", 250);
            buttonNext = NewButton(defaultNextText, 170);
            buttonCancel = NewButton("&Cancel", 85);
            buttonBack.Click += new System.EventHandler(buttonBack_Click);
            buttonNext.Click += new System.EventHandler(buttonNext_Click);
            buttonCancel.Click += new System.EventHandler(buttonCancel_Click);

            panelButtons.Controls.Add(buttonBack);
            panelButtons.Controls.Add(buttonNext);
            panelButtons.Controls.Add(buttonCancel);
            Controls.Add(panelButtons);

            buttonBack.Enabled = false;
        }

        private Button NewButton(string text, int fromRight)
        {
            Button b = new Button();
            b.Text = text;
            b.Size = new Size(75, 23);
            b.Location = new Point(panelButtons.Width - fromRight, 12);
            b.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            return b;
        }

        public PageCollection Pages
        {
            get { return pages; }
        }

        public WizardPage Page
        {
            get { return page; }
        }

        public bool NextEnabled
        {
            get { return buttonNext.Enabled; }
            set { buttonNext.Enabled = value; }
        }

        public bool BackEnabled
        {
            get { return buttonBack.Enabled; }
            set { buttonBack.Enabled = value; }
        }

        public bool CancelEnabled
        {
            get { return buttonCancel.Enabled; }
            set { buttonCancel.Enabled = value; }
        }

        public string BackText
        {
            get { return buttonBack.Text; }
            set { buttonBack.Text = value; }
        }

        public string DefaultNextText
        {
            get { return defaultNextText; }
            set
            {
                defaultNextText = value;
                UpdateNextText();
            }
        }

        /// <summary>
        /// Goes forward to the given page: shows it and raises its ShowFromNext.
        /// </summary>
        public void NextTo(WizardPage target)
        {
            if (page != null && page != target)
                history.Add(page);
            ShowPage(target);
            target.OnShowFromNext();
        }

        private void PageAdded(WizardPage item)
        {
            if (!Controls.Contains(item))
                Controls.Add(item);
            if (page == null)
                ShowPage(item);
            else
                item.Visible = false;
        }

        private void ShowPage(WizardPage target)
        {
            page = target;
            foreach (WizardPage p in pages)
                p.Visible = (p == target);
            target.BringToFront();

            buttonNext.Enabled = true;
            buttonBack.Enabled = history.Count > 0;
            UpdateNextText();
        }

        private void UpdateNextText()
        {
            buttonNext.Text = (page != null && page.IsFinishPage) ? FinishText : defaultNextText;
        }

        private void buttonNext_Click(object sender, System.EventArgs e)
        {
            if (page == null)
                return;

            int i = pages.IndexOf(page);
            PageEventArgs args = new PageEventArgs(i + 1 < pages.Count ? pages[i + 1] : null);
            page.OnCloseFromNext(args);

            if (page.IsFinishPage || args.Page == null)
            {
                CloseForm(DialogResult.OK);
                return;
            }
            if (args.Page == page)
                return;

            NextTo(args.Page);
        }

        private void buttonBack_Click(object sender, System.EventArgs e)
        {
            if (page == null)
                return;

            PageEventArgs args = new PageEventArgs(history.Count > 0 ? history[history.Count - 1] : null);
            page.OnCloseFromBack(args);
            if (args.Page == null || args.Page == page)
                return;

            int i = history.LastIndexOf(args.Page);
            if (i >= 0)
                history.RemoveRange(i, history.Count - i);
            ShowPage(args.Page);
        }

        private void buttonCancel_Click(object sender, System.EventArgs e)
        {
            CloseForm(DialogResult.Cancel);
        }

        private void CloseForm(DialogResult result)
        {
            Form form = FindForm();
            if (form == null)
                return;
            form.DialogResult = result;
            if (!form.Modal)
                form.Close();
        }
    }
}
