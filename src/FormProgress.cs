/*
 * Shows an untitled progress dialog that callers drive from outside. They set text and percent, or
 * start a half-second timer that moves the bar forward until isStop is set, and they finish with
 * closeForm. Every update goes through onFormThread, which marshals to the form's thread once its
 * handle exists.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace XJPowerPoint
{
    /// <summary>
    /// 上传进度：标题和进度条。text、setProgress、closeForm 可在上传线程调用，转到窗体线程执行。
    /// </summary>
    public class FormProgress : FormXJBase
    {
        private ProgressBar progressBar;
        private Timer timer;
        private long step;

        public bool isStop { get; set; }

        public FormProgress()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            progressBar = new ProgressBar();
            progressBar.Location = new Point(30, 70);
            progressBar.Size = new Size(340, 20);
            progressBar.Maximum = 100;
            Controls.Add(progressBar);
            timer = new Timer();
            timer.Interval = 500;
            timer.Tick += new EventHandler(timer_Tick);
            initFrame("", 400, 120);
            buttonClose.Visible = false;
            ResumeLayout(false);
        }

        public string text
        {
            get { return labelTitle.Text; }
            set { onFormThread(delegate { labelTitle.Text = value; }); }
        }

        public void showForm()
        {
            ShowDialog();
        }

        public void setProgress(int percent)
        {
            // Clamps to the bar's 0–100 range, since an out-of-range Value throws; for example,
            // 120 shows as 100 and -5 shows as 0.
            onFormThread(delegate { progressBar.Value = Math.Max(0, Math.Min(100, percent)); });
        }

        public void closeForm()
        {
            onFormThread(delegate
            {
                timer.Stop();
                Close();
            });
        }

        /// <summary>
        /// 每半秒把进度条前移 step，直到 isStop。
        /// </summary>
        public void timerStep(long step)
        {
            this.step = step;
            isStop = false;
            onFormThread(delegate { timer.Start(); });
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            if (isStop)
            {
                timer.Stop();
                return;
            }
            // Caps at 99, so only an explicit setProgress(100) fills the bar. For example, with
            // step 7 and value 95 the next tick gives 99, not 102.
            progressBar.Value = (int)Math.Min(99, progressBar.Value + step);
        }

        private void onFormThread(MethodInvoker action)
        {
            // Before the handle exists, Invoke cannot be used, so the action runs directly on the
            // calling thread.
            if (IsHandleCreated && InvokeRequired)
            {
                Invoke(action);
            }
            else
            {
                action();
            }
        }
    }
}
