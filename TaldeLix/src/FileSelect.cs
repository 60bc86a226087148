/*
 * Picks a file: a caption (Text), a path box and a browse button that opens a file dialog with
 * FileFilter, Title and InitialFolder (a relative folder is taken from the program folder).
 * FileNameChanged is raised whenever the path changes, by typing, browsing or code setting
 * FileName, and also when code sets the same name again.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace TaldeLix
{
    /// <summary>
    /// The path box's text is the only stored file name; FileFilter, InitialFolder and Title are
    /// read only when the browse button is clicked.
    /// </summary>
    public class FileSelect : UserControl
    {
        private Label labelCaption;
        private TextBox textBoxFileName;
        private Button buttonBrowse;

        public event EventHandler FileNameChanged;

        public FileSelect()
        {
            labelCaption = new Label();
            labelCaption.Location = new Point(0, 0);
            labelCaption.Size = new Size(300, 15);

            buttonBrowse = new Button();
            buttonBrowse.Text = "...";
            buttonBrowse.Size = new Size(30, 21);
            // The button's right edge, 400 + 30 = 430, is the control's width; anchored right it
            // stays there while the path box, anchored left and right, stretches as the control
            // widens.
            buttonBrowse.Location = new Point(400, 16);
            buttonBrowse.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            buttonBrowse.Click += new EventHandler(buttonBrowse_Click);

            textBoxFileName = new TextBox();
            textBoxFileName.Location = new Point(0, 16);
            textBoxFileName.Size = new Size(394, 20);
            textBoxFileName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            textBoxFileName.TextChanged += new EventHandler(textBoxFileName_TextChanged);

            this.Size = new Size(430, 39);
            Controls.Add(labelCaption);
            Controls.Add(textBoxFileName);
            Controls.Add(buttonBrowse);
        }

        /// <summary>
        /// Sets the caption, not the path, and is shown and saved by the designer like any other
        /// property.
        /// </summary>
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override string Text
        {
            get { return labelCaption.Text; }
            set { labelCaption.Text = value; }
        }

        public string FileFilter { get; set; }

        public string InitialFolder { get; set; }

        public string Title { get; set; }

        public string FileName
        {
            get { return textBoxFileName.Text; }
            set
            {
                // Null is stored as an empty string. Setting the text already shown would raise no
                // TextChanged, so the event is raised directly; every set raises FileNameChanged
                // once.
                string name = value ?? "";
                if (textBoxFileName.Text == name)
                    OnFileNameChanged();
                else
                    textBoxFileName.Text = name;
            }
        }

        private void OnFileNameChanged()
        {
            if (FileNameChanged != null)
                FileNameChanged(this, EventArgs.Empty);
        }

        private void textBoxFileName_TextChanged(object sender, EventArgs e)
        {
            OnFileNameChanged();
        }

        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = FileFilter;
                if (!string.IsNullOrEmpty(Title))
                    dialog.Title = Title;

                // The folder of an existing file in the box wins, a relative name resolving
                // against the current directory; otherwise a relative InitialFolder such as
                // Firmware is joined to the program folder, and a rooted one is used as it is.
                string folder = InitialFolder;
                if (!string.IsNullOrEmpty(FileName) && File.Exists(FileName))
                    folder = Path.GetDirectoryName(Path.GetFullPath(FileName));
                else if (!string.IsNullOrEmpty(folder) && !Path.IsPathRooted(folder))
                    folder = Path.Combine(Application.StartupPath, folder);
                if (!string.IsNullOrEmpty(folder))
                    dialog.InitialDirectory = folder;

                // Only OK takes the chosen path; going through the FileName setter raises
                // FileNameChanged even when the same file is chosen again. Cancel leaves the path
                // as it was.
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    FileName = dialog.FileName;
            }
        }
    }
}
