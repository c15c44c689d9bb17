/*
 * Supplies the common frame for the plugin dialogs. initFrame adds the title, the close button,
 * the draggable bar and the border frame, sizes the borderless window, and wires the close button
 * to the overridable buttonClose_Click. createButton and createLabel add styled controls at fixed
 * pixel positions. ShowDialog is hidden by a version that routes the modal call through
 * Utils.runOnUI and passes the result back.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using XJPowerPoint.Properties;

namespace XJPowerPoint
{
    /// <summary>
    /// 插件对话框的共同外观，同 FormUpload：无边框，顶部标题栏可拖动，1 像素边框，右上角关闭按钮，
    /// 白色内容区。子类在 InitializeComponent 里先加入自己的控件，最后调用 initFrame。
    /// </summary>
    public class FormXJBase : Form
    {
        protected static readonly Color ORANGE = Color.FromArgb(255, 157, 32);
        protected static readonly Color TEXT_COLOR = Color.FromArgb(51, 51, 51);

        protected XJMenubar xjMenubar1;
        protected UCFrame ucFrame1;
        protected Button buttonClose;
        protected Label labelTitle;

        /// <summary>
        /// labelTitle and buttonClose are null until this runs, so subclasses change them only
        /// afterwards, as the progress and new message box dialogs do.
        /// </summary>
        protected void initFrame(string title, int width, int height)
        {
            labelTitle = new Label();
            labelTitle.AutoSize = true;
            labelTitle.BackColor = SystemColors.MenuBar;
            labelTitle.Font = new Font("微软雅黑", 15f, FontStyle.Bold, GraphicsUnit.Pixel);
            labelTitle.ForeColor = TEXT_COLOR;
            labelTitle.Location = new Point(12, 13);
            // Mono 的 X11 窗口不能为 0 宽，标题为空时也留 1 像素
            labelTitle.MinimumSize = new Size(1, 1);
            labelTitle.Text = title;
            buttonClose = new Button();
            buttonClose.BackColor = SystemColors.MenuBar;
            buttonClose.FlatAppearance.BorderSize = 0;
            buttonClose.FlatStyle = FlatStyle.Flat;
            buttonClose.Image = Resources.close;
            // Places the 38-pixel button flush in the top-right corner; for example, x is 322 for
            // a 360-wide dialog.
            buttonClose.Location = new Point(width - 38, 0);
            buttonClose.Size = new Size(38, 38);
            buttonClose.TabStop = false;
            buttonClose.Click += new EventHandler(buttonClose_Click);
            xjMenubar1 = new XJMenubar();
            xjMenubar1.BackColor = SystemColors.MenuBar;
            xjMenubar1.Cursor = Cursors.SizeAll;
            xjMenubar1.Location = new Point(0, 0);
            xjMenubar1.Size = new Size(width, 38);
            ucFrame1 = new UCFrame();
            ucFrame1.BackColor = Color.FromArgb(222, 222, 222);
            ucFrame1.Location = new Point(0, 0);
            // ucFrame1 covers the whole client area and is added last, so it sits behind every
            // earlier control in z-order.
            ucFrame1.Size = new Size(width, height);
            // With scaling off, the pixel positions that subclasses pass in stay exact.
            AutoScaleMode = AutoScaleMode.None;
            BackColor = Color.White;
            ClientSize = new Size(width, height);
            ControlBox = false;
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = title;
            // The title and the close button are added before the bar, so they draw above it.
            Controls.Add(labelTitle);
            Controls.Add(buttonClose);
            Controls.Add(xjMenubar1);
            Controls.Add(ucFrame1);
            Utils.setIcon(this);
        }

        /// <summary>
        /// 90x30 的按钮：主按钮橙底白字，其它白底灰边。
        /// </summary>
        protected Button createButton(string text, bool main, int x, int y, EventHandler click)
        {
            Button button = new Button();
            button.BackColor = main ? ORANGE : Color.White;
            button.FlatStyle = FlatStyle.Flat;
            button.FlatAppearance.BorderColor = main ? ORANGE : Color.FromArgb(222, 222, 222);
            button.Font = new Font("微软雅黑", 14f, FontStyle.Regular, GraphicsUnit.Pixel);
            button.ForeColor = main ? Color.White : TEXT_COLOR;
            button.Location = new Point(x, y);
            button.Size = new Size(90, 30);
            button.Text = text;
            button.Click += click;
            Controls.Add(button);
            return button;
        }

        /// <summary>
        /// Font sizes are in pixels because of GraphicsUnit.Pixel, which matches the fixed pixel
        /// layout.
        /// </summary>
        protected Label createLabel(string text, int x, int y, int width, int height, float size = 13f)
        {
            Label label = new Label();
            label.BackColor = Color.White;
            label.Font = new Font("微软雅黑", size, FontStyle.Regular, GraphicsUnit.Pixel);
            label.ForeColor = TEXT_COLOR;
            label.Location = new Point(x, y);
            label.Size = new Size(width, height);
            label.Text = text;
            Controls.Add(label);
            return label;
        }

        /// <summary>
        /// 在宿主窗口的线程上模态显示（下载线程等调用时转过去并等待）：Mono 的 X11 界面不能由
        /// 几个线程同时绘制。
        /// </summary>
        public new DialogResult ShowDialog()
        {
            DialogResult result = DialogResult.None;
            // result is set inside the delegate and read after runOnUI returns, which depends on
            // runOnUI waiting for the dialog to finish.
            Utils.runOnUI(delegate { result = base.ShowDialog(); });
            return result;
        }

        /// <summary>
        /// Subclasses override this to record a choice or to ask a callback before closing.
        /// </summary>
        protected virtual void buttonClose_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
