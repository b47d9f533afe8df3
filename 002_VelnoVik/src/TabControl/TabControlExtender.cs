using System.Drawing;
using System.Windows.Forms;

namespace Fenvivex.Library.Windows.Forms
{
    // Sekme başlıklarını Header* renkleri, yazı tipi ve hizasıyla kendisi çizen TabControl.
    public class TabControlExtender : TabControl
    {
        public ContentAlignment HeaderAlignment { get; set; } = ContentAlignment.MiddleCenter;
        public Color HeaderBackColor { get; set; } = SystemColors.Control;
        public Color HeaderForeColor { get; set; } = SystemColors.ControlText;
        public Color HeaderSelectedBackColor { get; set; } = SystemColors.Highlight;
        public Font HeaderFont { get; set; }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            bool selected = e.Index == SelectedIndex;
            using (Brush back = new SolidBrush(selected ? HeaderSelectedBackColor : HeaderBackColor))
                e.Graphics.FillRectangle(back, e.Bounds);
            using (Brush fore = new SolidBrush(HeaderForeColor))
            using (StringFormat format = new StringFormat { Alignment = Horizontal(HeaderAlignment), LineAlignment = StringAlignment.Center })
                e.Graphics.DrawString(TabPages[e.Index].Text, HeaderFont ?? Font, fore, e.Bounds, format);
        }

        private static StringAlignment Horizontal(ContentAlignment alignment)
        {
            string name = alignment.ToString();
            return name.EndsWith("Left") ? StringAlignment.Near : name.EndsWith("Right") ? StringAlignment.Far : StringAlignment.Center;
        }
    }
}
