/*
 * Shows a QR code loaded from a local file, an optional message and a close button. A message
 * pushes the button and the window bottom down 45 pixels.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace XJPowerPoint
{
    /// <summary>
    /// 手机录音的二维码，标题由调用方给出；msg 不为空时显示在二维码下方。
    /// </summary>
    public class FormMobileRecording : FormXJBase
    {
        public FormMobileRecording(string recordingPath, string msg, string title)
        {
            InitializeComponent(recordingPath, msg, title);
        }

        private void InitializeComponent(string recordingPath, string msg, string title)
        {
            SuspendLayout();
            PictureBox pictureBox = new PictureBox();
            pictureBox.Image = FormShowQRCode.loadImage(recordingPath);
            pictureBox.Location = new Point(70, 55);
            pictureBox.Size = new Size(200, 200);
            pictureBox.SizeMode = PictureBoxSizeMode.Zoom;
            Controls.Add(pictureBox);
            int y = 265;
            if (!Utils.isEmpty(msg))
            {
                Label labelMsg = createLabel(msg, 20, y, 300, 40, 14f);
                labelMsg.ForeColor = ORANGE;
                labelMsg.TextAlign = ContentAlignment.TopCenter;
                y += 45;
            }
            createButton("关闭", true, 125, y, new EventHandler(buttonClose_Click));
            initFrame(title, 340, y + 50);
            ResumeLayout(false);
        }
    }
}
