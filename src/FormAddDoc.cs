/*
 * Shows the current course's content in a multiline box; on save, writes it to the shared course
 * object and sends it to the server.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace XJPowerPoint
{
    /// <summary>
    /// 添加文稿：编辑课程的文稿（XJInfo.current().content），保存到服务器成功后 isSave 为 true。
    /// </summary>
    public class FormAddDoc : FormXJBase
    {
        public bool isSave;
        private TextBox textBoxContent;

        public FormAddDoc()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            textBoxContent = new TextBox();
            textBoxContent.Font = new Font("微软雅黑", 13f, FontStyle.Regular, GraphicsUnit.Pixel);
            textBoxContent.Location = new Point(20, 54);
            textBoxContent.Multiline = true;
            textBoxContent.ScrollBars = ScrollBars.Vertical;
            textBoxContent.Size = new Size(480, 300);
            textBoxContent.Text = XJInfo.current().content;
            Controls.Add(textBoxContent);
            createButton("取消", false, 310, 370, new EventHandler(buttonClose_Click));
            createButton("保存", true, 410, 370, new EventHandler(buttonSave_Click));
            initFrame("添加文稿", 520, 420);
            ResumeLayout(false);
        }

        private void buttonSave_Click(object sender, EventArgs e)
        {
            XJInfo xj = XJInfo.current();
            string oldContent = xj.content;
            xj.content = textBoxContent.Text;
            if (XJApi.saveXJInfo(xj, false))
            {
                isSave = true;
                Close();
                return;
            }
            // A failed save puts the old text back, so the shared object stays as it was and the
            // dialog stays open with the edit.
            xj.content = oldContent;
        }
    }
}
