/*
 * Renderer of the tray icon's menu: its items carry WhiteSmoke text, so the menu and the items are
 * painted dark, and the item under the pointer a little lighter.
 */
using System.Drawing;
using System.Windows.Forms;

namespace MainPage
{
    class GridStrip
    {
        internal class GridStripRenderer : ToolStripRenderer
        {
            protected override void OnRenderToolStripBackground(ToolStripRenderEventArgs e)
            {
                using (SolidBrush Brush = new SolidBrush(Color.FromArgb(32, 32, 32)))
                {
                    e.Graphics.FillRectangle(Brush, e.AffectedBounds);
                }
            }

            protected override void OnRenderMenuItemBackground(ToolStripItemRenderEventArgs e)
            {
                using (SolidBrush Brush = new SolidBrush(e.Item.Selected ? Color.FromArgb(184, 48, 39) : Color.FromArgb(32, 32, 32)))
                {
                    e.Graphics.FillRectangle(Brush, new Rectangle(Point.Empty, e.Item.Size));
                }
            }
        }
    }
}
