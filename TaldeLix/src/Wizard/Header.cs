/*
 * Lays out a fixed-height strip with the image docked on the right and two labels whose right
 * edges stop just short of it. Title, Description and Image pass straight through to those child
 * controls.
 */
using System.Drawing;
using System.Windows.Forms;

namespace TaldeLix.Wizard
{
    /// <summary>
    /// The band at the top of a wizard page: a bold title, a description below it and an image on
    /// the right.
    /// </summary>
    public class Header : UserControl
    {
        private Label labelTitle;
        private Label labelDescription;
        private PictureBox pictureBoxImage;

        public Header()
        {
            pictureBoxImage = new PictureBox();
            pictureBoxImage.Dock = DockStyle.Right;
            pictureBoxImage.Size = new Size(64, 64);
            pictureBoxImage.SizeMode = PictureBoxSizeMode.CenterImage;

            labelTitle = new Label();
            labelTitle.Font = new Font("Tahoma", 8.25F, FontStyle.Bold);
            // The title spans x 12 to 312 and the description spans 24 to 312. The 380-wide
            // control leaves the image at 316 to 380, so there is a 4-pixel gap, and the Right
            // anchor keeps that gap as the header is resized.
            labelTitle.Location = new Point(12, 10);
            labelTitle.Size = new Size(300, 16);
            labelTitle.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

            labelDescription = new Label();
            labelDescription.Location = new Point(24, 30);
            labelDescription.Size = new Size(288, 30);
            labelDescription.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

            this.Size = new Size(380, 64);
            Controls.Add(labelTitle);
            Controls.Add(labelDescription);
            Controls.Add(pictureBoxImage);
        }

        public string Title
        {
            get { return labelTitle.Text; }
            set { labelTitle.Text = value; }
        }

        public string Description
        {
            get { return labelDescription.Text; }
            set { labelDescription.Text = value; }
        }

        public Image Image
        {
            get { return pictureBoxImage.Image; }
            set { pictureBoxImage.Image = value; }
        }
    }
}
