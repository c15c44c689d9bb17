/*
 * Loads the member's companies when the form opens and lists each one as a row with avatar, name
 * and role. Clicking anywhere on a row selects that company. A company with edit rights has its
 * member id written into the login info and the form closes; any other company is refused with a
 * message. Avatars download asynchronously and are set on the form thread when they arrive.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using XJPowerPoint.enterprise;

namespace XJPowerPoint
{
    /// <summary>
    /// 选择企业：列出登录成员所属的企业，选中一个后以后的操作都在该企业空间进行；不选直接关闭
    /// 则使用个人空间。
    /// </summary>
    public class FormSelEnterprise : FormXJBase
    {
        private FlowLayoutPanel panelList;

        public FormSelEnterprise()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            panelList = new FlowLayoutPanel();
            panelList.AutoScroll = true;
            panelList.BackColor = Color.White;
            panelList.FlowDirection = FlowDirection.TopDown;
            panelList.WrapContents = false;
            panelList.Location = new Point(10, 48);
            panelList.Size = new Size(380, 300);
            Controls.Add(panelList);
            initFrame("选择企业", 400, 360);
            ResumeLayout(false);
            Load += new EventHandler(FormSelEnterprise_Load);
        }

        private void FormSelEnterprise_Load(object sender, EventArgs e)
        {
            List<Company> companies;
            XJApi.getMemberCompList(out companies);
            // An empty list shows only this hint, because the loop below then adds nothing.
            if (companies.Count == 0)
            {
                Label none = new Label();
                none.Font = new Font("微软雅黑", 14f, FontStyle.Regular, GraphicsUnit.Pixel);
                none.ForeColor = TEXT_COLOR;
                none.Size = new Size(350, 60);
                none.Text = "您还没有加入企业，关闭后使用个人空间。";
                panelList.Controls.Add(none);
            }
            foreach (Company company in companies)
            {
                panelList.Controls.Add(createRow(company));
            }
        }

        /// <summary>
        /// 一行：企业图片、名称和角色，点击选择。
        /// </summary>
        private Panel createRow(Company company)
        {
            Panel row = new Panel();
            row.Cursor = Cursors.Hand;
            row.Size = new Size(350, 60);
            PictureBox picture = new PictureBox();
            picture.BackColor = Color.FromArgb(242, 242, 242);
            picture.Location = new Point(6, 6);
            picture.Size = new Size(48, 48);
            picture.SizeMode = PictureBoxSizeMode.Zoom;
            Label name = new Label();
            name.Font = new Font("微软雅黑", 14f, FontStyle.Bold, GraphicsUnit.Pixel);
            name.ForeColor = TEXT_COLOR;
            name.Location = new Point(64, 8);
            name.Size = new Size(280, 22);
            name.Text = company.company_name;
            Label role = new Label();
            role.Font = new Font("微软雅黑", 12f, FontStyle.Regular, GraphicsUnit.Pixel);
            // The role is orange for companies the member may edit and grey otherwise, matching
            // what select accepts.
            role.ForeColor = company.canEdit ? ORANGE : Color.FromArgb(153, 153, 153);
            role.Location = new Point(64, 32);
            role.Size = new Size(280, 20);
            role.Text = company.role_name;
            row.Controls.Add(picture);
            row.Controls.Add(name);
            row.Controls.Add(role);
            // The handler is attached to the row and to every child, because clicks on child
            // controls do not raise the panel's Click.
            EventHandler choose = delegate { select(company); };
            row.Click += choose;
            picture.Click += choose;
            name.Click += choose;
            role.Click += choose;
            Net.HttpDownloadImage(company.member_avatar, delegate(string path)
            {
                try
                {
                    Image image = Image.FromFile(path);
                    // BeginInvoke hands the image to the form thread without blocking the download
                    // callback. If the form is already gone it throws, and the catch drops the
                    // image.
                    BeginInvoke(new MethodInvoker(delegate { picture.Image = image; }));
                }
                catch (Exception)
                {
                    // 图片没下载到，或到达时窗体已关闭
                }
            });
            return row;
        }

        private void select(Company company)
        {
            if (!company.canEdit)
            {
                Utils.showMsgBoxRead(string.Format("您在「{0}」没有编辑权限，不能选择该企业！", company.company_name));
                return;
            }
            // Stores the company's member id, not a company id, as the space used from now on.
            XJInfo.current().loginInfo.belong_id = company.member_id;
            Close();
        }
    }
}
