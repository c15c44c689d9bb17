/*
 * Shared helpers for the add-in: modal and toast dialogs, URL and string conversions based on
 * IProduct's upload address, folder and slide-export helpers, and self-update. The update state is
 * one cached server reply in updateData. hasNewVersion fills it, and getUpgradePacket and
 * packetPath depend on it. upgrade launches the packet and quits PowerPoint.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using XJPowerPoint.Properties;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

namespace XJPowerPoint
{
    static class Utils
    {
        public static bool isEmpty(string s)
        {
            return s == null || s == "";
        }

        #region 对话框
        /// <summary>
        /// 对话框在宿主窗口的线程上显示（工作线程调用时转过去并等待）。
        /// </summary>
        internal static void runOnUI(MethodInvoker action)
        {
            // The first open form stands for the UI thread. With no form open, or when the caller
            // is already on that thread, the action runs directly on the caller's thread.
            Form main = Application.OpenForms.Count > 0 ? Application.OpenForms[0] : null;
            if (main != null && main.InvokeRequired)
            {
                main.Invoke(action);
            }
            else
            {
                action();
            }
        }

        /// <summary>
        /// 模态显示，关闭后在调用线程执行所按按钮的动作，再返回。
        /// </summary>
        private static void showModal(FormMsgBox form)
        {
            FormMsgBox.confirmDelegate chosen;
            // The form is disposed before chosen runs, so an action that opens another dialog does
            // so only after this one is gone.
            using (form)
            {
                form.ShowDialog();
                chosen = form.chosen;
            }
            if (chosen != null)
            {
                chosen();
            }
        }

        public static void showMsgBoxRead(string msg)
        {
            showMsgBox(msg, "确定", null, null, null, null);
        }

        public static void showMsgBox(string msg, string okText, FormMsgBox.confirmDelegate ok, FormMsgBox.confirmDelegate second, string secondText, FormMsgBox.confirmDelegate close)
        {
            showModal(new FormMsgBox(msg, okText, ok, second, secondText, close));
        }

        public static void showNewMsgBox(string msg, string okText, FormNewMsgBox.confirmDelegate ok, FormNewMsgBox.confirmDelegate second, string secondText, FormNewMsgBox.confirmDelegate close)
        {
            showModal(new FormNewMsgBox(msg, okText, ok, second, secondText, close));
        }

        /// <summary>
        /// 只有一个按钮的提示，关闭（按钮或右上角）时执行 close。
        /// </summary>
        public static void showPromptMsgBox(string tip, FormMsgBox.confirmDelegate close)
        {
            // The same delegate is both the button action and the close action, so either way of
            // closing runs it once.
            showMsgBox(tip, "我知道了", close, null, null, close);
        }

        public static void showToast(string msg, Form owner)
        {
            runOnUI(delegate
            {
                new FormToast(msg, owner).Show();
            });
        }

        public static void showAboutXJBox(string version, Func<bool> first, Func<bool> second, bool last)
        {
            using (FormAbout form = new FormAbout(version, first, second))
            {
                form.TopMost = last;
                form.ShowDialog();
            }
        }
        #endregion

        /// <summary>
        /// ms 毫秒后在另一线程执行一次 action。
        /// </summary>
        public static void callByDelay(Action action, int ms)
        {
            System.Threading.Timer timer = null;
            // Due after ms with period Infinite, so it fires once on a thread-pool thread. The
            // callback captures the timer variable so it can dispose it, and that reference keeps
            // the timer alive until then.
            timer = new System.Threading.Timer(delegate
            {
                timer.Dispose();
                action();
            }, null, ms, Timeout.Infinite);
        }

        /// <summary>
        /// 产品名：true 为选项卡名称，false 为“关于”后面的简称。
        /// </summary>
        public static string copyrightName(bool isTab)
        {
            string name = IProduct.instance().prductName();
            // For the enterprise product the tab name becomes "PPT课程助手企业版", while the short name
            // stays "PPT课程助手".
            if (isTab && IProduct.instance().isEnterprise())
            {
                return name + "企业版";
            }
            return name;
        }

        /// <summary>
        /// 功能区标签放不下长名称：超过 6 个字截断并加 "..."。
        /// </summary>
        public static string getRibbonString(string s)
        {
            if (s == null)
            {
                return "";
            }
            // Example: a 7-character name keeps its first 6 characters plus "..."; a name of
            // exactly 6 is unchanged. Length counts UTF-16 units.
            return s.Length > 6 ? s.Substring(0, 6) + "..." : s;
        }

        public static Image getXJCoverDeafault()
        {
            return Resources.cover_default;
        }

        public static bool isOffice_2010()
        {
            // Compares Office's major version string: "14.0" is Office 2010, and "16.0" is also
            // what later Office releases report.
            return ThisAddIn.curApp().Version == "14.0";
        }

        public static bool isOffice_2016()
        {
            return ThisAddIn.curApp().Version == "16.0";
        }

        public static void setIcon(Form form)
        {
            form.Icon = Resources.icon;
        }

        /// <summary>
        /// 服务器保存的相对路径转成地址；已是地址的原样返回。
        /// </summary>
        public static string getUrl(string s)
        {
            // The "http" test also matches https addresses. Example: "a/b.png" becomes
            // <serverUrl>data/upload/a/b.png; a null s throws.
            if (s.StartsWith("http"))
            {
                return s;
            }
            return IProduct.instance().getUploadUrl() + s;
        }

        public static string getRelativeUrl(string url)
        {
            string prefix = IProduct.instance().getUploadUrl();
            // Inverse of getUrl for upload addresses: <serverUrl>data/upload/a/b.png gives
            // "a/b.png", and any other URL is returned unchanged.
            return url.StartsWith(prefix) ? url.Substring(prefix.Length) : url;
        }

        public static void deleteDirectory(string path)
        {
            if (Directory.Exists(path))
            {
                Directory.Delete(path, true);
            }
        }

        public static string createDirectory(string path, string fallback)
        {
            try
            {
                Directory.CreateDirectory(path);
                return path;
            }
            catch (Exception)
            {
                // If the fallback cannot be created either, the exception goes to the caller.
                Directory.CreateDirectory(fallback);
                return fallback;
            }
        }

        public static string getWindowSystemName()
        {
            return Environment.OSVersion.ToString();
        }

        private const string EXPORT_DIR = @"C:\Users\Public\Documents\temp_ppt\";

        /// <summary>
        /// 把有动画的页导出为 GIF，放在上传页图片旁。
        /// </summary>
        public static void exportOneSlideToGIF(out string path, FormProgress fp, PowerPoint.Slide slide)
        {
            string gif = EXPORT_DIR + string.Format("page_gif{0}.gif", slide.SlideIndex);
            // Invoke runs the export on the progress form's thread and blocks until it finishes.
            // The image is sized to the primary screen in pixels. Example: slide 3 writes
            // page_gif3.gif, overwriting any earlier one.
            fp.Invoke(new MethodInvoker(delegate
            {
                slide.Export(gif, "gif", Screen.PrimaryScreen.Bounds.Width, Screen.PrimaryScreen.Bounds.Height);
            }));
            path = gif;
        }

        /// <summary>
        /// 把该页所在的演示文稿另存一份视频，放在上传页图片旁。
        /// </summary>
        public static void exportOneSlideToWMV(FormProgress fp, PowerPoint.Slide slide)
        {
            // Named after the slide index, but SaveCopyAs writes the whole active presentation,
            // and no path is returned.
            string wmv = EXPORT_DIR + string.Format("page_wmv{0}.wmv", slide.SlideIndex);
            fp.Invoke(new MethodInvoker(delegate
            {
                ThisAddIn.curApp().ActivePresentation.SaveCopyAs(wmv, PowerPoint.PpSaveAsFileType.ppSaveAsWMV, Microsoft.Office.Core.MsoTriState.msoTrue);
            }));
        }

        #region 更新
        /// <summary>
        /// The server's update reply, kept for the life of the process; null until hasNewVersion
        /// succeeds once.
        /// </summary>
        private static UpdateData updateData = null;

        /// <summary>
        /// 每次运行只问服务器一次并记住答复（连不上时不记，下次再问）。有新版本时记下它的 MD5，
        /// 安装包不在本地时下载到产品文件夹，下载完再返回。
        /// </summary>
        public static bool hasNewVersion()
        {
            if (updateData == null)
            {
                UpdateData ud;
                if (!XJApi.getUpdateVersion(out ud))
                {
                    return false;
                }
                updateData = ud;
                // Only inequality matters: any server version that differs from the stored
                // K_VERSION counts as new, lower ones included.
                if (ud.version != Setting.Read("K_VERSION"))
                {
                    Setting.Write("K_VERSION_NEW_MD5", ud.md5);
                    if (isEmpty(getUpgradePacket()))
                    {
                        ManualResetEvent downloaded = new ManualResetEvent(false);
                        // HttpDownloadImage calls done on failure too, so WaitOne cannot hang;
                        // this thread blocks until the attempt ends.
                        Net.HttpDownloadImage(ud.url, delegate(string path) { downloaded.Set(); }, packetPath());
                        downloaded.WaitOne();
                    }
                }
            }
            // Later calls reuse the cached reply but reread K_VERSION, so storing the new version
            // there makes this false without another request.
            return updateData.version != Setting.Read("K_VERSION");
        }

        private static string packetPath()
        {
            // Needs updateData set. Example: a url ending in /data/version/setup.exe gives
            // C:\Users\Public\Documents\XJPowerPoint\setup.exe.
            return IProduct.instance().appDir() + Path.GetFileName(new Uri(updateData.url).AbsolutePath);
        }

        public static string getUpgradePacket()
        {
            if (updateData == null || !File.Exists(packetPath()))
            {
                return "";
            }
            return packetPath();
        }

        public static string getMD5Hash(string file)
        {
            using (MD5 md5 = MD5.Create())
            using (FileStream fs = File.OpenRead(file))
            {
                StringBuilder sb = new StringBuilder();
                foreach (byte b in md5.ComputeHash(fs))
                {
                    sb.Append(b.ToString("x2"));
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// 启动安装包并退出 PowerPoint，让安装程序替换插件。
        /// </summary>
        public static void upgrade()
        {
            // Set before launching and cleared if the launch fails, so it stays true only on the
            // path that goes on to Quit.
            Globals.ThisAddIn.updateing = true;
            try
            {
                // With no packet, getUpgradePacket returns "" and Process.Start throws. The catch
                // below handles it, and PowerPoint keeps running.
                Process.Start(getUpgradePacket());
            }
            catch (Exception e)
            {
                Globals.ThisAddIn.updateing = false;
                showMsgBoxRead("无法启动安装包：" + e.Message);
                return;
            }
            ThisAddIn.curApp().Quit();
        }
        #endregion
    }
}
