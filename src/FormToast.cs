/*
 * Builds a borderless dark message window centred on the owner or on the primary screen's working
 * area. A timer started in the constructor disposes it two seconds later; nothing here calls Show.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace XJPowerPoint
{
    /// <summary>
    /// 短暂提示：显示在 owner 中央（无 owner 时在屏幕中央），约两秒后自行关闭。
    /// </summary>
    public class FormToast : Form
    {
        private Timer timer;

        public FormToast(string msg, Form owner)
        {
            Label label = new Label();
            label.AutoSize = false;
            label.Dock = DockStyle.Fill;
            label.Font = new Font("微软雅黑", 14f, FontStyle.Regular, GraphicsUnit.Pixel);
            label.ForeColor = Color.White;
            label.Text = msg;
            label.TextAlign = ContentAlignment.MiddleCenter;
            Controls.Add(label);
            BackColor = Color.FromArgb(80, 80, 80);
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            TopMost = true;
            // The width fits the text plus 40 pixels but never drops below 200; for example,
            // 100-pixel text gives 200 and 300-pixel text gives 340.
            Size = new Size(Math.Max(200, TextRenderer.MeasureText(msg, label.Font).Width + 40), 50);
            StartPosition = FormStartPosition.Manual;
            Rectangle area = owner != null ? owner.Bounds : Screen.PrimaryScreen.WorkingArea;
            // Centres inside the area; owner.Bounds is in screen coordinates, so the manual
            // Location is too.
            Location = new Point(area.X + (area.Width - Width) / 2, area.Y + (area.Height - Height) / 2);
            timer = new Timer();
            timer.Interval = 2000;
            timer.Tick += delegate
            {
                timer.Stop();
                Dispose();
            };
            timer.Start();
        }
    }
}
