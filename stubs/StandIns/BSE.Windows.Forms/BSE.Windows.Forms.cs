// Stand-in for the BSE.Windows.Forms control library: the Office 2007 tool strip renderer and a
// panel with a caption bar showing its Text.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BSE.Windows.Forms
{
    public class Office2007Renderer : ToolStripProfessionalRenderer
    {
    }

    public class Panel : System.Windows.Forms.Panel
    {
        const int CaptionHeight = 24;

        public Panel()
        {
            Padding = new Padding(0, CaptionHeight, 0, 0);
            SetStyle(ControlStyles.ResizeRedraw, true);
        }

        [Browsable(true)]
        public override string Text
        {
            get { return base.Text; }
            set { base.Text = value; Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle caption = new Rectangle(0, 0, Width, CaptionHeight);
            e.Graphics.FillRectangle(Brushes.SteelBlue, caption);
            TextRenderer.DrawText(e.Graphics, Text, Font, caption, Color.White, TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
        }
    }
}
