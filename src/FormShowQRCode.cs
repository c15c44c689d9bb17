/*
 * Shows two QR images side by side from local files, each with a caption. Also holds the loadImage
 * helper that the recording and course dialogs use too.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace XJPowerPoint
{
    /// <summary>
    /// 上传完成后的两个二维码：手机打开课程、手机录音。图片是下载到本地的文件。
    /// </summary>
    public class FormShowQRCode : FormXJBase
    {
        public FormShowQRCode(string qrPath, string recordingPath)
        {
            InitializeComponent(qrPath, recordingPath);
        }

        private void InitializeComponent(string qrPath, string recordingPath)
        {
            SuspendLayout();
            createQRCode(qrPath, "微信扫一扫，在手机上打开课程", 30);
            createQRCode(recordingPath, "微信扫一扫，在手机上录音", 270);
            createButton("关闭", true, 215, 300, new EventHandler(buttonClose_Click));
            initFrame("上传成功", 520, 350);
            ResumeLayout(false);
        }

        /// <summary>
        /// x is the left edge of a 220-wide column: the 180-pixel image is inset by 20 and the
        /// caption spans the column, so x 270 puts the image at 290.
        /// </summary>
        private void createQRCode(string path, string text, int x)
        {
            PictureBox pictureBox = new PictureBox();
            pictureBox.Image = loadImage(path);
            pictureBox.Location = new Point(x + 20, 60);
            pictureBox.Size = new Size(180, 180);
            pictureBox.SizeMode = PictureBoxSizeMode.Zoom;
            Controls.Add(pictureBox);
            Label label = createLabel(text, x, 250, 220, 40);
            label.TextAlign = ContentAlignment.TopCenter;
        }

        /// <summary>
        /// 把图片复制到内存中，不占用文件；路径为空或文件不存在时返回 null。
        /// </summary>
        internal static Image loadImage(string path)
        {
            if (Utils.isEmpty(path) || !File.Exists(path))
            {
                return null;
            }
            using (FileStream stream = File.OpenRead(path))
            using (Image image = Image.FromStream(stream))
            {
                // The Bitmap copy outlives the stream and the source image disposed by the using
                // blocks, which frees the file.
                return new Bitmap(image);
            }
        }
    }
}
