/*
 * Builds an about dialog with a product name, an optional version line and a site link. The link
 * click and the close button each pass control to a caller-supplied callback, and the callback's
 * result decides whether the dialog closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace XJPowerPoint
{
    /// <summary>
    /// 关于：产品名、版本、官网链接和关闭按钮。链接和关闭各自执行调用方的动作，动作返回 true 时
    /// 对话框保持打开。
    /// </summary>
    public class FormAbout : FormXJBase
    {
        private readonly Func<bool> first;
        private readonly Func<bool> second;

        public FormAbout(string version, Func<bool> first, Func<bool> second)
        {
            this.first = first;
            this.second = second;
            InitializeComponent(version);
        }

        private void InitializeComponent(string version)
        {
            SuspendLayout();
            Label labelName = createLabel(Utils.copyrightName(false), 20, 60, 320, 30, 20f);
            labelName.TextAlign = ContentAlignment.MiddleCenter;
            if (!Utils.isEmpty(version))
            {
                Label labelVersion = createLabel("版本 " + version, 20, 95, 320, 24, 13f);
                labelVersion.TextAlign = ContentAlignment.MiddleCenter;
            }
            LinkLabel linkSite = new LinkLabel();
            linkSite.BackColor = Color.White;
            linkSite.Font = new Font("微软雅黑", 13f, FontStyle.Regular, GraphicsUnit.Pixel);
            linkSite.LinkColor = ORANGE;
            linkSite.AutoSize = true;
            linkSite.Location = new Point(150, 130);
            linkSite.Text = "访问官网";
            linkSite.LinkClicked += new LinkLabelLinkClickedEventHandler(linkSite_LinkClicked);
            Controls.Add(linkSite);
            initFrame("关于", 360, 180);
            ResumeLayout(false);
        }

        private void linkSite_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (!first())
            {
                Close();
            }
        }

        /// <summary>
        /// The title-bar close runs the second callback rather than a plain Close, so the caller
        /// can also keep the dialog open from there.
        /// </summary>
        protected override void buttonClose_Click(object sender, EventArgs e)
        {
            if (!second())
            {
                Close();
            }
        }
    }
}
