/*
 * Draws a white panel with a one-pixel border in BackColor.
 */
using System.Drawing;
using System.Windows.Forms;

namespace XJPowerPoint
{
    /// <summary>
    /// 对话框的边框：白色底，1 像素的边线取 BackColor，放在其它控件之后。
    /// </summary>
    public class UCFrame : UserControl
    {
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            e.Graphics.Clear(Color.White);
            using (Pen pen = new Pen(BackColor))
            {
                // Width - 1 and Height - 1 because DrawRectangle covers one pixel more than the
                // size it is given.
                e.Graphics.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
            }
        }
    }
}
