/*
 * Defines a modal prompt with one message and one or two buttons, plus a restyled variant of it.
 * Each button, and the title-bar close, only records its callback in chosen and closes the form,
 * so nothing is invoked here. Each click closes the form, so chosen holds the last choice, or null
 * if the form closed another way.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace XJPowerPoint
{
    /// <summary>
    /// 提示框：一条消息，一个或两个按钮，右上角关闭。按下的按钮对应的动作存入 chosen，由
    /// Utils 在对话框关闭后执行。
    /// </summary>
    public class FormMsgBox : FormXJBase
    {
        public delegate void confirmDelegate();

        private readonly confirmDelegate ok;
        private readonly confirmDelegate second;
        private readonly confirmDelegate close;
        protected Label labelMsg;
        protected Button buttonOK;
        protected Button buttonSecond;

        /// <summary>
        /// 关闭后要执行的动作，未选时为 null。
        /// </summary>
        public confirmDelegate chosen;

        public FormMsgBox(string msg, string okText, confirmDelegate ok, confirmDelegate second, string secondText, confirmDelegate close)
        {
            this.ok = ok;
            this.second = second;
            this.close = close;
            InitializeComponent(msg, okText, secondText);
        }

        private void InitializeComponent(string msg, string okText, string secondText)
        {
            SuspendLayout();
            labelMsg = createLabel(msg, 20, 50, 320, 80, 14f);
            labelMsg.TextAlign = ContentAlignment.MiddleCenter;
            if (Utils.isEmpty(secondText))
            {
                buttonOK = createButton(okText, true, 135, 145, new EventHandler(buttonOK_Click));
            }
            else
            {
                buttonSecond = createButton(secondText, false, 80, 145, new EventHandler(buttonSecond_Click));
                buttonOK = createButton(okText, true, 190, 145, new EventHandler(buttonOK_Click));
            }
            initFrame("提示", 360, 195);
            StartPosition = FormStartPosition.CenterScreen;
            TopMost = true;
            ResumeLayout(false);
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            chosen = ok;
            Close();
        }

        private void buttonSecond_Click(object sender, EventArgs e)
        {
            chosen = second;
            Close();
        }

        protected override void buttonClose_Click(object sender, EventArgs e)
        {
            chosen = close;
            Close();
        }
    }

    /// <summary>
    /// 新样式的提示框：同样的按钮和动作，无标题，消息加粗，主按钮在左。
    /// </summary>
    public class FormNewMsgBox : FormMsgBox
    {
        public FormNewMsgBox(string msg, string okText, confirmDelegate ok, confirmDelegate second, string secondText, confirmDelegate close)
            : base(msg, okText, ok, second, secondText, close)
        {
            // The base constructor has already run initFrame, so labelTitle and the buttons exist
            // when these lines change them.
            labelTitle.Visible = false;
            labelMsg.Font = new Font("微软雅黑", 15f, FontStyle.Bold, GraphicsUnit.Pixel);
            // buttonSecond is null in the one-button layout, and the centred main button is then
            // left where it is; otherwise the two positions are swapped.
            if (buttonSecond != null)
            {
                buttonSecond.Location = new Point(190, 145);
                buttonOK.Location = new Point(80, 145);
            }
        }
    }
}
