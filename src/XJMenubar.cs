/*
 * Lets a dialog be dragged by this title-bar control.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace XJPowerPoint
{
    /// <summary>
    /// 对话框顶部的标题栏：按住拖动即移动所在窗体。
    /// </summary>
    public class XJMenubar : UserControl
    {
        private Point dragStart;
        private Point formStart;

        [DefaultValue(0)]
        public int testProp { get; set; }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button == MouseButtons.Left && FindForm() != null)
            {
                // Screen coordinates are used because the control moves with the form, so
                // coordinates relative to it would shift during the drag.
                dragStart = Cursor.Position;
                formStart = FindForm().Location;
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (e.Button == MouseButtons.Left && FindForm() != null)
            {
                Point p = Cursor.Position;
                // The new location is the start location plus the cursor's travel; e.g. a 10-pixel
                // move right shifts the form 10 pixels right.
                FindForm().Location = new Point(formStart.X + p.X - dragStart.X, formStart.Y + p.Y - dragStart.Y);
            }
        }
    }
}
