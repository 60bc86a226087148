/*
 * Flat button that lets the base class paint first, then fills its interior with BackColor and
 * draws Text in ForeColor itself.
 */
using System.Windows.Forms;
using System.Drawing;

namespace GraphComponents
{
    public class SmallButton : Button
    {
        public SmallButton()
        {
            this.FlatStyle = FlatStyle.Flat;
        }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            base.OnPaint(pevent);

            SolidBrush brush = new SolidBrush(this.BackColor);

            // The fill is inset one pixel on every side, so the base flat border stays visible
            // around it.
            pevent.Graphics.FillRectangle(
                brush, 1, 1, this.Width - 2, this.Height - 2);
            brush.Dispose();

            brush = new SolidBrush(this.ForeColor);

            // Text goes at a fixed (2, 2) offset, so TextAlign has no effect here.
            pevent.Graphics.DrawString(this.Text, this.Font, brush, new PointF(2, 2));
            brush.Dispose();
        }
    }
};
