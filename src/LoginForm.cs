/*
 * Logs in with a mobile number and password. On success it stores the reply in XJInfo.current()
 * and downloads the avatar off the UI thread, then passes the avatar's path and the real name to
 * the caller and closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace XJPowerPoint
{
    /// <summary>
    /// 登录：手机号和密码。成功后记下登录信息，下载头像，把头像文件和姓名交给回调后关闭。
    /// </summary>
    public class LoginForm : FormXJBase
    {
        public delegate void loginDelegate(string imagePath, string member_name);

        private readonly loginDelegate callback;
        private TextBox textMobile;
        private TextBox textPassword;
        private Button buttonLogin;

        /// <summary>
        /// 登录成功时服务器的提示，由调用方显示。
        /// </summary>
        public string msg;

        public LoginForm(loginDelegate callback)
        {
            this.callback = callback;
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            createLabel("手机号", 40, 68, 60, 24, 14f);
            textMobile = createTextBox(110, 64);
            createLabel("密码", 40, 112, 60, 24, 14f);
            textPassword = createTextBox(110, 108);
            textPassword.UseSystemPasswordChar = true;
            buttonLogin = createButton("登录", true, 135, 160, new EventHandler(buttonLogin_Click));
            AcceptButton = buttonLogin;
            initFrame("登录", 360, 220);
            ResumeLayout(false);
        }

        private TextBox createTextBox(int x, int y)
        {
            TextBox box = new TextBox();
            box.Font = new Font("微软雅黑", 14f, FontStyle.Regular, GraphicsUnit.Pixel);
            box.Location = new Point(x, y);
            box.Size = new Size(200, 26);
            Controls.Add(box);
            return box;
        }

        private void buttonLogin_Click(object sender, EventArgs e)
        {
            XJApi.LoginData data;
            // The password is passed untrimmed, so spaces in it count; on failure the form stays
            // open.
            if (!XJApi.login(textMobile.Text.Trim(), textPassword.Text, out data, true))
            {
                return;
            }
            XJInfo.current().loginInfo = data;
            msg = data.msg;
            // Stops a second login while the avatar downloads; a failed download still reaches the
            // callback, with "" as the path.
            buttonLogin.Enabled = false;
            Net.HttpDownloadImage(data.member_avatar, delegate(string path)
            {
                // The download's callback runs on a worker thread, hence BeginInvoke onto the
                // form's thread.
                BeginInvoke(new MethodInvoker(delegate
                {
                    callback(path, data.member_truename);
                    Close();
                }));
            });
        }
    }
}
