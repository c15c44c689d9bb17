/*
 * Drives a PowerPoint ribbon tab that signs the user in, creates or edits a course tied to the
 * open presentation, uploads its slides and opens mobile recording. Button handlers first check
 * that the presentation is saved locally, that the user is logged in and that a course exists,
 * prompting or opening a dialog when one is missing. An upload builds an UploadDatas bundle and
 * hands it to a worker thread. That thread exports slides, uploads each image, saves the image
 * records and then the course, and drives one FormProgress from 0 to 100. Then it runs an optional
 * finished callback. After most actions refreshRibbonBtn rebuilds which buttons and menus are
 * shown from the current XJInfo state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Microsoft.Office.Interop.PowerPoint;
using System.Threading;

using Microsoft.Office.Core;
using XJPowerPoint.Properties;
namespace XJPowerPoint
{
    public partial class RibbonXJ : Microsoft.Office.Tools.Ribbon.RibbonBase
    {
        /// <summary>
        /// Fallback version string shown in the About box when the stored K_VERSION setting is
        /// empty.
        /// </summary>
        private const string curVer = "Beta1";

        public RibbonXJ()
            : base(Globals.Factory.GetRibbonFactory())
        {
            // Builds the tab, groups and buttons and wires their Click handlers; every control
            // field used below is assigned here.
            InitializeComponent();
        }
        #region 事件
        /// <summary>
        /// Set to true by the upload and record flows before an upload starts. startSynchronize
        /// reads it and exports a non-animated slide to PNG only while it is false.
        /// </summary>
        private bool isBtnSync = false;

        private void RibbonXJ_Load(object sender, Microsoft.Office.Tools.Ribbon.RibbonUIEventArgs e)
        {
            // Both menus start hidden; logined_setting and setAddDocBtn later swap them in for
            // btnLogin and btnCreate once a login and a course exist.
            menuLogin.Visible = false;
            menuCreateXJ.Visible = false;
            // Registers this instance globally so haveCreate can reach enableMenu through
            // XJInfo.ribbonXJ.
            XJInfo.ribbonXJ = this;
            tabLearnSpeak.Label = Utils.copyrightName(true);
            btnAbout.ScreenTip = String.Format("关于{0}", Utils.copyrightName(false));
            btnAbout.SuperTip = String.Format("关于{0}", Utils.copyrightName(false));
            // On Office 2010 the labels are replaced with unpadded text. Elsewhere the designer
            // labels, which carry leading spaces, are kept, and the About label is padded the same
            // way.
            if (Utils.isOffice_2010())
            {
                btnLogin.Label = "登录";
                btnCreate.Label = "创建课程";
                btnAdddoc.Label = "添加文稿";
                btnSync.Label = "上传/更新";
                btnRecord.Label = "手机录音";
                buttonXJStore.Label = "课程库";
                btnAbout.Label = String.Format("关于{0}", Utils.copyrightName(false));
            }
            else
            {
                btnAbout.Label = "                               关于" + Utils.copyrightName(false);
            }
        }

        private void callBack(string message)
        {
            MessageBox.Show(message);
        }

        /// <summary>
        /// Click handler for btnSync. It stops early when not logged in, when the server refuses
        /// uploads or when no course exists. refreshClass runs on both the refusal and success
        /// paths, so the ribbon reflects freshly loaded course state either way. An empty
        /// presentation is rejected before any data is gathered, and after a successful upload the
        /// login QR codes are shown.
        /// </summary>
        private void saveCurPage(object sender, Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs e)
        {
            try
            {
                if (!haveLogin())
                {
                    return;
                }

                string msg;
                if (!XJApi.canUpload(out msg, false))
                {
                    Utils.showMsgBoxRead(msg);
                    refreshClass();
                    return;
                }
                refreshClass();

                XJInfo.refresh();
                // Set before haveCreate so the flag is already in place even if the user goes on
                // to create a course from the prompt.
                isBtnSync = true;
                if (!haveCreate("请先创建课程后再开始上传！是否创建？"))
                {
                    return;
                }
                if (ThisAddIn.curApp().ActivePresentation.Slides.Count == 0)
                {
                    Utils.showMsgBoxRead(String.Format("内容为空！请先添加内容后开始{0}！", "上传"));
                    return;
                }
                // Passed through UploadDatas.dealFinished; saveImage invokes it only after the
                // image records and course info have been saved.
                UploadDatas.Upload_finished finished = delegate()
                {
                    getLoginQRCode();
                };
                uploadOrUpdateXJ(finished);
            }
            catch (Exception exp)
            {
                Utils.showMsgBoxRead(exp.Message);
            }

        }
        /// <summary>
        /// Requests two URLs, the login QR and the mobile-recording QR, and continues only if both
        /// succeed. The downloads are nested so that the dialog is built once both local image
        /// paths are known. On failure the user can retry, and the retry calls this method again
        /// with no limit on attempts.
        /// </summary>
        private void getLoginQRCode()
        {
            string rootQrcoehttp;
            bool ret = XJApi.getLoginQR(out rootQrcoehttp, true);
            string recordingUrl;
            bool ret1 = XJApi.getMobileRecordQR(out recordingUrl, true);
            if (ret && ret1)
            {
                Net.HttpDownloadImage(rootQrcoehttp, delegate(string qrpath)
                {

                    Net.HttpDownloadImage(recordingUrl, delegate(string recordingpath)
                    {
                        FormShowQRCode formQRCode = new FormShowQRCode(qrpath, recordingpath);
                        formQRCode.ShowDialog();
                    });
                });
            }
            else
            {
                string errMsg = "获取二维码失败，是否重新获取?";
                string re = "重新获取";
                Utils.showMsgBox(errMsg, re, delegate()
                {

                    getLoginQRCode();
                }
                , null, "取消", null);
            }
        }

        /// <summary>
        /// Worker-thread entry point; the argument must be an UploadDatas. Holding
        /// ImageInfo.lockClear for the whole run keeps two uploads from overlapping each other or
        /// any other code that takes the same lock. An exception from the export or upload steps is
        /// shown with a retry option that restarts this method with the same data, while cancel or
        /// close shuts the progress form.
        /// </summary>
        private void uploadPPTImg(object datas)
        {
            lock (ImageInfo.lockClear)
            {
                UploadDatas data = (UploadDatas)datas;
                int page = 0;
                List<ImageInfo> imageInfos = data.imgInfos;
                int total = imageInfos.Count;

                try
                {
                    startSynchronize(imageInfos, data, page, total);
                }
                catch (Exception ex)
                {
                    string msg = ex.Message;
                    String errMsg = String.Format("上传错误【{0}】，是否重新上传？", msg);
                    string re = "重新上传";
                    Utils.showNewMsgBox(errMsg, re,
                        delegate()
                        {
                            uploadPPTImg(data);
                        }
                        ,
                        delegate()
                        {
                            data.fp.closeForm();
                        },
                        "取消",
                        delegate()
                        {
                            data.fp.closeForm();
                        }
                        );
                    return;
                }
            }
        }


        /// <summary>
        /// Static, so one counter is shared by all ribbon instances; read through getDownloading.
        /// </summary>
        static long downloading = 0;

        public static long getDownloading() { return downloading; }
        /// <summary>
        /// Runs in two passes over the same list. The first pass exports animated slides to video,
        /// and only when the product enables GIF mode. The second pass exports and uploads one
        /// image per marked slide and records the server's reply on each ImageInfo. Then it hands
        /// over to saveImage. Slide objects are touched only inside data.fp.Invoke, which marshals
        /// the calls onto the UI thread that owns the progress form.
        /// </summary>
        private void startSynchronize(List<ImageInfo> imageInfos, UploadDatas data, int page, int total)
        {
            foreach (ImageInfo imageInfo in imageInfos)
            {
                if (!imageInfo.isUpload)
                {
                    continue;
                }

                if (!IProduct.instance().useGIF())
                {
                    continue;
                }
                bool isGif = false;
                // Invoke needs the form's window handle. The form is shown after the worker thread
                // starts, so this polls every 500 ms until the handle exists.
                while (!data.fp.IsHandleCreated)
                {
                    Thread.Sleep(500);
                }
                data.fp.Invoke(new MethodInvoker(delegate()
                {
                    // A slide counts as animated when its main animation sequence holds at least
                    // one effect.
                    isGif = imageInfo.slide.TimeLine.MainSequence.Count == 0 ? false : true;
                }));
                if (isGif)
                {
                    Utils.exportOneSlideToWMV(data.fp, imageInfo.slide);
                }
            }

            foreach (ImageInfo imageInfo in imageInfos)
            {
                if (!imageInfo.isUpload)
                {
                    // page counts every slide, skipped ones included, so the file name
                    // page_ppt{page}.png matches the slide's position. For example, the third
                    // slide always becomes page_ppt2.png.
                    page++;
                    continue;
                }
                while (!data.fp.IsHandleCreated)
                {
                    Thread.Sleep(500);
                }

                string imagePath = data.imgPath + String.Format("page_ppt{0}.png",page);
                bool isGif = false;

                data.fp.Invoke(new MethodInvoker(delegate()
                {
                    isGif = imageInfo.slide.TimeLine.MainSequence.Count == 0 ? false : true;
                }));
                // Animated slides in GIF mode are exported as GIF, and the export call replaces
                // imagePath with the produced file. All other slides keep the PNG path built
                // above.
                if (isGif && IProduct.instance().useGIF())
                {
                    Utils.exportOneSlideToGIF(out imagePath, data.fp, imageInfo.slide);                   
                }
                else
                {
                    if (!isBtnSync)
                    {
                        data.fp.Invoke(new MethodInvoker(delegate()
                        {
                            imageInfo.slide.Export(imagePath, "png", Screen.PrimaryScreen.Bounds.Width, Screen.PrimaryScreen.Bounds.Height);
                        }));
                    }
                }
                // 生成图片
                
                #region 上传图片
                Net.UploadRespone respone;
                bool ret;
                {
                    // Uploads the file that now sits at imagePath; the out response carries the
                    // URL, size, type and pixel dimensions.
                    ret = Net.HttpUploadFile(out respone, imagePath);
                    if (!ret)
                    {
                        // On failure the user can retry. The retry restarts from page 0 and
                        // re-uploads every marked slide, including ones already sent, and the
                        // return stops this pass so saveImage is not reached.
                        String errMsg = "当前网络不稳定，部分PPT上传失败，是否重新上传？";
                        string re = "重新上传";
                        Utils.showNewMsgBox(errMsg, re,
                            delegate()
                            {
                                data.fp.text = "上传课程中...";
                                startSynchronize(imageInfos, data, 0, total);
                            }
                            ,
                            delegate()
                            {
                                data.fp.closeForm();
                            },
                            "取消",
                            delegate()
                            {
                                data.fp.closeForm();
                            }
                            );
                        return;
                    }

                    // Older products store the URL in relative form through Utils.getRelativeUrl;
                    // the new product keeps the full URL from the response.
                    if (!IProduct.instance().isXJNew())
                    {
                       imageInfo.url = Utils.getRelativeUrl(respone.url);
                    }
                    else
                    {
                        imageInfo.url =respone.url ;
                    }
                    imageInfo.size = respone.size;
                    imageInfo.type = respone.type;
                    imageInfo.w = respone.w;
                    imageInfo.h = respone.h;
                    // Uploads fill 0 to 80 percent with integer division. With total 10, slide 0
                    // gives 8 and slide 9 gives 80; with total 3, slide 0 gives 26.
                    data.fp.setProgress((page + 1) * 80 / total);
                    page++;
                }
                #endregion
            }
            // Reached only when every marked slide uploaded; the page count restarts at 0 for the
            // saving phase.
            saveImage(imageInfos, data, 0, total);
        }

        /// <summary>
        /// Sends each uploaded image's record to the server and moves progress through the last 20
        /// percent. A failed save offers a retry that restarts from the first image. After a full
        /// pass the method saves the course info, marks it for local saving, closes the progress
        /// form and runs the finished callback.
        /// </summary>
        private void saveImage(List<ImageInfo> imageInfos, UploadDatas data, int page, int total)
        {
            foreach (ImageInfo imageInfo in imageInfos)
            {
                if (imageInfo.isUpload)
                {
                    if (!XJApi.saveImageInfo(imageInfo, true))
                    {
                        String errMsg = "当前网络不稳定，部分PPT保存失败，是否重新保存？";
                        string re = "重新保存";
                        Utils.showNewMsgBox(errMsg, re,
                            delegate(){
                                data.fp.text = "保存中...";
                                saveImage(imageInfos, data, 0, total);  
                                }
                            , delegate()
                            {
                                data.fp.closeForm();
                            },
                            "取消", null
                            );
                        return;
                    }                    
                }
                // Advances for every entry, uploaded or not, so the last one lands on 100. With
                // total 10, the fifth entry (page 4) gives 80 + 5 * 20 / 10 = 90.
                data.fp.setProgress(80 + (page + 1) * 20 / total);
                page++;
            }
            data.fp.setProgress(100);            
            // The course record is saved after every image record succeeded, never after a partial
            // pass.
            XJApi.saveXJInfo(XJInfo.current(), true, true);
            // Only sets a flag; refreshRibbonBtn or another caller writes it to disk later.
            XJInfo.current().needSaveLocal = true;
            data.fp.closeForm();
            if (data.dealFinished != null)
            {
                data.dealFinished();
            }
        }

        /// <summary>
        /// Uploads the presentation file itself. The progress timer step is 102400000 divided by
        /// the file length in bytes, so a 1,024,000-byte file gives a step of 100 and larger files
        /// step more slowly. On failure the progress form is closed and a retry reopens it and
        /// calls this method again. On success the returned URL and size are stored through
        /// saveTalkStore.
        /// </summary>
        private void uploadPPTDoc(UploadDatas data)
        {
            data.fp.setProgress(0);
            data.fp.text = String.Format("上传PPT文件中...");
            data.fp.timerStep(102400000 / new System.IO.FileInfo(data.pptPath).Length);

            Net.UploadRespone respone;
            if (!Net.HttpUploadFile(out respone, data.pptPath))
            {
                Thread.Sleep(100);
                data.fp.closeForm();
                String errMsg = "当前网络不稳定，PPT文档上传失败，是否重新上传？";
                string re = "重新上传";
                Utils.showMsgBox(errMsg, re,
                    delegate()
                    {
                        data.fp.text = "上传PPT文件中...";
                        data.fp.showForm();
                        uploadPPTDoc(data);
                    }
                    ,
                    delegate()
                    {
                        data.fp.closeForm();
                    },
                    "取消",
                    delegate()
                    {
                        data.fp.closeForm();
                    }
                    );
            }
            else
            {
                // Setting isStop tells the progress form to stop its timed advance now that the
                // upload has finished.
                data.fp.isStop = true;
                XJApi.saveTalkStore(respone.url, respone.size, true);
                XJInfo.current().needSaveLocal = true;
            }
        }
        /// <summary>
        /// Uploads every image without the FormUpload selection dialog by marking all entries for
        /// upload first. The work starts on a new thread, and the progress form is shown from this
        /// thread after that start.
        /// </summary>
        private void uploadXJInfoDerect(UploadDatas.Upload_finished upFinshed)
        {
            UploadDatas uploadDatas = getUploadDatas(upFinshed);
            if (uploadDatas == null)
            {
                return;
            }
            var imgInfos = uploadDatas.imgInfos;
            foreach (ImageInfo imageInfo in imgInfos)
            {
                imageInfo.isUpload = true;
            }
            ParameterizedThreadStart startesanFormImg = new ParameterizedThreadStart(uploadPPTImg);
            Thread workerThread = new Thread(startesanFormImg);
            workerThread.Start(uploadDatas);
            uploadDatas.fp.text = String.Format("上传课程中...");
            uploadDatas.fp.showForm();
            refreshRibbonBtn();
        }
        /// <summary>
        /// Gathers upload data, applies the 50-image limit and opens FormUpload. Its confirm
        /// callback starts the upload worker and shows the progress form. refreshRibbonBtn runs
        /// after the dialog closes, whether or not an upload was started.
        /// </summary>
        private void uploadOrUpdateXJ(UploadDatas.Upload_finished upFinshed)
        {
            XJInfo.refresh();

           
            var uploadDatas = getUploadDatas(upFinshed);
            if (uploadDatas == null)
            {
                return;
            }
            
            // Replaces the list from getUploadDatas with a fresh getImageInfos result after
            // XJInfo.refresh.
            var imgInfos = XJInfo.current().getImageInfos();
            uploadDatas.imgInfos = imgInfos;
            bool isClose = false;
            // Over 50 images the list is switched to getImageInfos50. Users without a stored
            // account also get a prompt, and the upload is skipped only if that prompt's callback
            // has set isClose before the check below.
            if (imgInfos.Count > 50)
            {
                uploadDatas.imgInfos = XJInfo.current().getImageInfos50();
                if (Setting.Read(OfficeSaver.ReadFile("userAccount")) == null || Setting.Read(OfficeSaver.ReadFile("userAccount")) == "")
                {
                    string tip = "课程最多支持50张\r\n超出部分请创建新的课程";
                    Utils.showPromptMsgBox(tip, delegate()
                    {
                        isClose = true;
                        
                    });
                }            
            }
            if (isClose)
            {
                return;
            }
            // The delegate runs only if FormUpload invokes it, so closing the dialog without
            // confirming starts no upload.
            FormUpload formUpload = new FormUpload(
                delegate()
                {
                    ParameterizedThreadStart startesanFormImg = new ParameterizedThreadStart(uploadPPTImg);
                    Thread workerThread = new Thread(startesanFormImg);
                    workerThread.Start(uploadDatas);
                    uploadDatas.fp.text = String.Format("上传课程中...");
                    uploadDatas.fp.showForm();
                },
                uploadDatas);
            formUpload.ShowDialog();
            refreshRibbonBtn();


        }


        /// <summary>
        /// Enables or disables the main ribbon controls together; haveCreate disables them while
        /// its prompt is open and re-enables them in every one of its callbacks.
        /// </summary>
        public void enableMenu(bool b)
        {
            menuLogin.Enabled = b;
            menuCreateXJ.Enabled = b;
            btnAdddoc.Enabled = b;
            btnCreate.Enabled = b;
            btnLogin.Enabled = b;
            btnAbout.Enabled = b;
            btnRecord.Enabled = b;
            btnSync.Enabled = b;
        }

        internal Microsoft.Office.Tools.Ribbon.RibbonGroup groupMain;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnRecord;
        /// <summary>
        /// Applies the logged-in layout: avatar image, user name label, the add-document button
        /// when a course exists, and the login menu in place of the login button. It does nothing
        /// when not logged in.
        /// </summary>
        private void logined_setting()
        {
            XJInfo xjInfo = XJInfo.current();
            if (!xjInfo.loginInfo.isLogin())
            {
                return;
            }
            string imagePath = xjInfo.loginInfo.imagePath;
            if (imagePath != null)
            {
                try
                {
                    // The bytes are read first and the image is built from memory, so the avatar
                    // file itself is not kept open. Any read or decode failure is ignored and the
                    // previous image stays.
                    menuLogin.Image = System.Drawing.Image.FromStream(new MemoryStream(File.ReadAllBytes(imagePath)));
                }
                catch
                {
                }
            }

            string member_name = xjInfo.loginInfo.member_truename;
            menuLogin.Label = Utils.getRibbonString(member_name);
            if (xjInfo.isCreateXJ())
            {
                
                btnAdddoc.Enabled = true;
            }
            btnLogin.Visible = false;
            menuLogin.Visible = true;
        }



        /// <summary>
        /// Shown by haveLogin when the user is not logged in. After the login dialog, enterprise
        /// products also ask the user to pick an enterprise, and on success the ribbon is refreshed
        /// and any message from the form is shown as a toast.
        /// </summary>
        private void noLogin()
        {
            NoLoginForm form1 = new NoLoginForm(delegate(string imagePath, string member_name)
            {
                XJInfo.current().loginInfo.imagePath = imagePath;
            });
            form1.ShowDialog();
            if (XJInfo.current().loginInfo.isLogin() && IProduct.instance().isEnterprise())
            {
                FormSelEnterprise form = new FormSelEnterprise();
                form.ShowDialog();
            }
            setAddDocBtn();
         
            if (XJInfo.current().loginInfo.isLogin())
            {
                XJInfo.refresh();
                logined_setting();
                if (form1.msg != null)
                {
                    Utils.showToast(form1.msg, form1);
                }
                setAddDocBtn();
            }
         
        }
        /// <summary>
        /// 登录
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void login_btn(object sender, Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs e)
        {
            try
            {
                XJInfo.refresh();
                if (!XJInfo.current().isSaveLocal())
                {
                    Utils.showMsgBoxRead("请先本地保存PPT后进行操作！");
                    return;
                }
                // The callback stores only the avatar path; the user name is read back from
                // loginInfo in logined_setting.
                LoginForm form1 = new LoginForm(delegate(string imagePath, string member_name)
                {
                    XJInfo.current().loginInfo.imagePath = imagePath;
                });
                form1.ShowDialog();

                // The enterprise picker appears only after a successful login and only for
                // enterprise products.
                if (XJInfo.current().loginInfo.isLogin() && IProduct.instance().isEnterprise())
                {
                    FormSelEnterprise form = new FormSelEnterprise();
                    form.ShowDialog();
                }

                if (XJInfo.current().loginInfo.isLogin())
                {
                    XJInfo.refresh();
                    logined_setting();
                    if (!Utils.isEmpty(form1.msg))
                    {
                        Utils.showToast(form1.msg, form1);
                    }
                    setAddDocBtn();
                }
            }
            catch (Exception ex)
            {
                Utils.showMsgBoxRead(ex.Message);
            }
        }

        /// <summary>
        /// Ribbon controls are created and configured in InitializeComponent; the handlers below
        /// change their Visible, Enabled, Label and Image at run time.
        /// </summary>
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnLogin;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnCreate;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnAdddoc;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnSync;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnAbout;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton buttonXJStore;
        internal Microsoft.Office.Tools.Ribbon.RibbonMenu menuLogin;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton buttonLoginout;
        internal Microsoft.Office.Tools.Ribbon.RibbonMenu menuCreateXJ;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton editXJ;
        internal Microsoft.Office.Tools.Ribbon.RibbonGroup group1;
        internal Microsoft.Office.Tools.Ribbon.RibbonGroup group2;
        internal Microsoft.Office.Tools.Ribbon.RibbonGroup group3;
        internal Microsoft.Office.Tools.Ribbon.RibbonGroup group4;
        internal Microsoft.Office.Tools.Ribbon.RibbonTab tabLearnSpeak;

        /// <summary>
        /// Writes pending local changes, resets every control to the logged-out, no-course layout,
        /// then lets logined_setting and setAddDocBtn re-apply whatever the current state allows.
        /// The reset must come first, or a logout or course change would leave stale menus visible.
        /// </summary>
        public void refreshRibbonBtn()
        {
            if (XJInfo.current().needSaveLocal)
            {
                XJInfo.current().save();
            }
            btnLogin.Visible = true;
            menuLogin.Visible = false;

            btnCreate.Visible = true;
            menuCreateXJ.Visible = false;
            btnAdddoc.Enabled = false;
            logined_setting();
            setAddDocBtn();
        }

        /// <summary>
        /// Always updates the About icon to show whether a newer version exists, then stops unless
        /// the user is logged in and a course exists. Otherwise it labels the course menu with the
        /// course title, sets its cover image and swaps it in for btnCreate.
        /// </summary>
        private void setAddDocBtn()
        {
            if (Utils.hasNewVersion())
            {
                btnAbout.Image = Properties.Resources.about_need_update;

            }
            else
            {
                btnAbout.Image = Properties.Resources.about;

            }
            XJInfo xjInfo = XJInfo.current();
            if (!xjInfo.loginInfo.isLogin() || !xjInfo.isCreateXJ())
            {
                return;
            }
            // While XJInfo reports a download in progress, this blocks the calling thread until
            // XJInfo.autoEvent is signalled, so the cover file is read only after it has arrived.
            if(XJInfo.getDownloading() >  0){
                XJInfo.autoEvent.WaitOne();
            }
            menuCreateXJ.Label = Utils.getRibbonString(xjInfo.title);

            // No header image means the default cover. With a header image, the local cover is
            // used only if its file exists; otherwise the menu keeps its current image.
            if (Utils.isEmpty(xjInfo.header_image))
            {
                menuCreateXJ.Image = Utils.getXJCoverDeafault();
            }
            else
            {
                if (!Utils.isEmpty(xjInfo.localCover) && File.Exists(xjInfo.localCover))
                {
                    menuCreateXJ.Image = System.Drawing.Image.FromStream(new MemoryStream(File.ReadAllBytes(xjInfo.localCover)));
                }
            }
                btnCreate.Visible = false;
                menuCreateXJ.Visible = true;
            

        }

        /// <summary>
        /// Opens the course form for a logged-in user, saves any pending local changes and
        /// refreshes the ribbon so the course menu can replace the create button.
        /// </summary>
        public void btnCreate_Click(object sender, Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs e)
        {
            try
            {
                if (!haveLogin())
                {
                    return;
                }
                
                FormSaveXJ form = new FormSaveXJ();
                form.ShowDialog();
                if (XJInfo.current().needSaveLocal)
                {
                    XJInfo.current().save();
                }
                refreshRibbonBtn();
            }
            catch (Exception exp)
            {
                Utils.showMsgBoxRead(exp.Message);
            }
        }

        /// <summary>
        /// Gate used by most handlers. The presentation must have been saved locally first. When
        /// the user is not logged in it opens the login flow and still returns false, so the
        /// clicked action does not continue and has to be clicked again.
        /// </summary>
        private bool haveLogin()
        {
            XJInfo.refresh();
            if (!XJInfo.current().isSaveLocal())
            {
                Utils.showMsgBoxRead("请先本地保存PPT后进行操作！");
                return false;
            }
            else if (!XJInfo.current().loginInfo.isLogin())
            {
                noLogin();
                return false;
            }
            else
            {
                return true;
            }
        }
        /// <summary>
        /// Returns true only when logged in and a course exists. Otherwise it prompts to create
        /// one, using the recording text when no tip is passed, and returns false even if the user
        /// creates a course from the prompt. The ribbon stays disabled until one of the three
        /// callbacks re-enables it.
        /// </summary>
        private bool haveCreate(string tip = "")
        {
            if (!haveLogin())
            {
                return false;
            }
            if (!XJInfo.current().isCreateXJ())
            {
                if (Utils.isEmpty(tip))
                {
                    tip = "请先创建课程后开始手机录音！是否创建?";
                }
                XJInfo.ribbonXJ.enableMenu(false);
                Utils.showMsgBox(
                    tip, "去创建",
                    delegate()
                    {
                        FormSaveXJ form = new FormSaveXJ();
                        form.ShowDialog();
                        XJInfo.ribbonXJ.enableMenu(true);
                        btnAdddoc.Enabled = false;
                        if (XJInfo.current().isCreateXJ())
                        {
                            btnAdddoc.Enabled = true;
                            setAddDocBtn();
                        }
                        refreshRibbonBtn();
                    }
                    , delegate()
                    {
                        XJInfo.ribbonXJ.enableMenu(true);
                        btnAdddoc.Enabled = false;
                    }, "取消", delegate()
                    {
                        XJInfo.ribbonXJ.enableMenu(true);
                        btnAdddoc.Enabled = false;
                    });
                return false;

            }
            return true;
        }

        /// <summary>
        /// Returns null when the server refuses uploads; otherwise it builds a fresh bundle. The
        /// shared temp folder is deleted and recreated on each call, so images from an earlier run
        /// never mix with this one. The trailing separator added to imgPath lets startSynchronize
        /// append file names directly.
        /// </summary>
        private UploadDatas getUploadDatas(UploadDatas.Upload_finished upFinshed)
        {
            string msg;
            if (!XJApi.canUpload(out msg, false))
            {
                Utils.showMsgBoxRead(msg);
                return null;
            }
            UploadDatas uploadDatas = new UploadDatas();
            Microsoft.Office.Interop.PowerPoint.Application application = ThisAddIn.curApp();
            string pptDoc = application.ActivePresentation.FullName;

            Utils.deleteDirectory(@"C:\Users\Public\Documents\temp_ppt");
            uploadDatas.delePath = Utils.createDirectory(@"C:\Users\Public\Documents\temp_ppt", @"C:\Users\Public\Documents\temp_ppt");

            uploadDatas.imgPath = uploadDatas.delePath + @"\";
            uploadDatas.pptPath = pptDoc;
            uploadDatas.dealFinished = upFinshed;
            uploadDatas.fp = new FormProgress();

            // Images are sorted before the list is taken, so list order and page numbering follow
            // that sort.
            XJInfo.current().sortImage();
            uploadDatas.imgInfos = XJInfo.current().getImageInfos();

            return uploadDatas;
        }

        /// <summary>
        /// Checks that uploads are allowed, reloads course state, then opens FormAddDoc. The course
        /// is saved and a toast shown only when the form reports isSave.
        /// </summary>
        private void btnAdddoc_Click(object sender, Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs e)
        {
            try
            {
                string msg;
                if (!XJApi.canUpload(out msg, false))
                {
                    Utils.showMsgBoxRead(msg);
                    refreshClass();
                    return;
                }
                refreshClass();
                FormAddDoc form = new FormAddDoc();
                form.ShowDialog();
                if (form.isSave)
                {
                   
                    XJInfo.current().save();
                    Utils.showToast("添加成功！", form);
                }
            }
            catch (Exception exp)
            {
                Utils.showMsgBoxRead(exp.Message);
            }
        }

        /// <summary>
        /// Shows the About box with the stored version, or curVer when the setting is empty. The
        /// first callback opens the product's web page in the default handler, and both callbacks
        /// return false.
        /// </summary>
        private void btnAbout_Click(object sender, Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs e)
        {
            try
            {
                string version = Setting.Read("K_VERSION");
                if (version == "")
                {
                    version = curVer;
                }
                Utils.showAboutXJBox( version, delegate()
                {
                    System.Diagnostics.Process.Start(IProduct.instance().officeUrl());
                    return false;
                }, delegate()
                {
                    return false;
                }, false);

            }
            catch (Exception exp)
            {
                Utils.showMsgBoxRead(exp.Message);
            }

        }

        /// <summary>
        /// Click handler for btnRecord, running the same login, upload-permission, course and
        /// non-empty checks as saveCurPage. Then it asks whether to upload before recording.
        /// Choosing direct recording shows the recording QR at once; choosing upload runs
        /// uploadOrUpdateXJ and shows the QR from its finished callback.
        /// </summary>
        private void btnRecord_Click(object sender, Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs e)
        {
            try
            {
                if (!haveLogin())
                {
                    return;
                }

                string msg;
                if (!XJApi.canUpload(out msg, false))
                {
                    Utils.showMsgBoxRead(msg);
                    refreshClass();
                    return;
                }
                refreshClass();

                XJInfo.refresh();
              
                if (!haveCreate(""))
                {
                    return;
                }
                if (ThisAddIn.curApp().ActivePresentation.Slides.Count == 0)
                {
                    Utils.showMsgBoxRead(String.Format("内容为空！请先添加内容后开始{0}！", "手机录音"));
                    return;
                }
                // Captured by showQR, so text assigned in the upload callback later is what
                // FormMobileRecording displays.
                string sMsg = "";
               
                FormMsgBox.confirmDelegate showQR = delegate()
                {
                    string path;
                    bool ret = XJApi.getMobileRecordQR(out path, true);
                    if (!ret)
                    {
                        return;
                    }
                    Net.HttpDownloadImage(path, delegate(string recordingpath)
                    {
                        if (!Utils.isEmpty(recordingpath))
                        {
                            FormMobileRecording form = new FormMobileRecording(recordingpath, sMsg, "微信扫一扫进行录音");
                            form.ShowDialog();
                        }
                    });
                };
                string re = "";
                // Above 50 slides the prompt offers uploading the course; otherwise it offers
                // uploading the slide content.
                if (ThisAddIn.curApp().ActivePresentation.Slides.Count > 50)
                {
                    re = "开启手机录音前，是否先上传课程？";
                }
                else
                {
                    re = "开启手机录音前，是否上传PPT内容？";
                }
               bool cancel = false;
                Utils.showNewMsgBox(String.Format("{0}", re), "直接录音",
                    delegate()
                    {
                        // 直接录音
                        string iMsg;
                        if (!XJApi.canUpload(out iMsg, false))
                        {
                            Utils.showMsgBoxRead(iMsg);
                          
                            return;
                        }
                        showQR();

                    },
                    delegate()
                    {
                        //更新
                        cancel = true;
                        sMsg = String.Format("【{0}】上传完毕！", XJInfo.current().title);
                    },
                    "上传"
                    , null);
                // cancel is set by the second callback, the upload choice. The upload starts here
                // only if that callback has run by the time showNewMsgBox returns.
                if (cancel)
                {
                    isBtnSync = true;
                    UploadDatas.Upload_finished FinshedBack = delegate()
                    {
                        showQR();
                    };
                    uploadOrUpdateXJ(FinshedBack);

                }
            }
            catch (Exception exp)
            {
                Utils.showMsgBoxRead(exp.Message);
            }
        }

        /// <summary>
        /// Opens the course library for a logged-in user; the designer leaves this button disabled.
        /// </summary>
        private void buttonXJStore_Click(object sender, Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs e)
        {
            try
            {
                if (!haveLogin())
                {
                    return;
                }

                FormXJLibrary form = new FormXJLibrary();
                form.ShowDialog();
            }
            catch (Exception exp)
            {
                Utils.showMsgBoxRead(exp.Message);
            }
        }

        /// <summary>
        /// Logs out locally by restoring the logged-out layout and replacing the login data with a
        /// new empty LoginData; no server call is made here.
        /// </summary>
        private void buttonLoginout_Click(object sender, Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs e)
        {
            try
            {
                btnLogin.Visible = true;
                menuLogin.Visible = false;

                btnCreate.Visible = true;
                menuCreateXJ.Visible = false;
                btnAdddoc.Enabled = false;
                XJInfo.current().loginInfo = new XJApi.LoginData();
            }
            catch (Exception exp)
            {
                Utils.showMsgBoxRead(exp.Message);
            }
        }


        /// <summary>
        /// Reloads course state and rebuilds the ribbon; errors are shown as a toast and not
        /// rethrown.
        /// </summary>
        private void refreshClass()
        {
            try
            {
                XJInfo.current().load();
                refreshRibbonBtn();
            }
            catch (Exception exp)
            {
                Utils.showToast(exp.Message,null);
            }
        
        }

        /// <summary>
        /// Same checks as the upload flow, then reopens the course form for editing and saves and
        /// refreshes the ribbon afterwards.
        /// </summary>
        public void editXJ_Click(object sender, Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs e)
        {
            try
            {
                if (!haveLogin())
                {
                    return;
                }
                string msg;
                if (!XJApi.canUpload(out msg, false))
                {
                    Utils.showMsgBoxRead(msg);
                    refreshClass();
                    return;
                }
                refreshClass();

                FormSaveXJ form = new FormSaveXJ();
                form.ShowDialog();
                if (XJInfo.current().needSaveLocal)
                {
                    XJInfo.current().save();
                }
                refreshRibbonBtn();
            }
            catch (Exception exp)
            {
                Utils.showMsgBoxRead(exp.Message);
            }
        }

        /// <summary>
        /// Makes a timestamped copy of the presentation in the product's folder and sets up a new
        /// course for it, then opens the copy. Document properties are changed on the open
        /// presentation just before SaveCopyAs, so the copy carries them, and they are put back
        /// afterwards. This leaves the original pointing at its own course.
        /// </summary>
        private void buttonCreateDoc_Click(object sender, Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs e)
        {
            try
            {
                Microsoft.Office.Interop.PowerPoint.Application application = ThisAddIn.curApp();
                // The file name is the current time as yyyyMMddHHmmss followed by the presentation
                // name, so copies made in different seconds do not collide.
                String path = IProduct.instance().createPPTDir() + "\\" + DateTime.Now.ToString("yyyyMMddHHmmss") + application.ActivePresentation.Name;
                String key_oldP = OfficeSaver.ReadDocumentProperty("KEY_P");
                OfficeSaver.SaveDocumentProperty("KEY_P", path);
                OfficeSaver.SaveDocumentProperty("KEY_NEW", "1");
                Dictionary<string, string>  dic = new Dictionary<string,string>();
                string[] idArr = IProduct.getProductIDs();
                for(int i = 0; i < idArr.Length; i++){
                    string id = idArr[i];
                    // Each product's KEY_NEW value is remembered and then blanked, so the copy
                    // carries no product-specific course link.
                    dic.Add(id, OfficeSaver.ReadDocumentProperty("KEY_NEW" + id)) ;
                    OfficeSaver.SaveDocumentProperty("KEY_NEW" + id,"");
                }
                //删除PPT中的信息，生成新的课程信息
                application.ActivePresentation.SaveCopyAs(path, PpSaveAsFileType.ppSaveAsDefault, MsoTriState.msoTriStateMixed);

                //生成新的课程信息
                XJInfo.newXJInfo(path);

                OfficeSaver.SaveDocumentProperty("KEY_P", key_oldP);
                OfficeSaver.SaveDocumentProperty("KEY_NEW", "");

                //恢复课程信息
                idArr = IProduct.getProductIDs();
                for (int i = 0; i < idArr.Length; i++)
                {
                    string id = idArr[i];
                 
                    // Puts back the values saved in dic; this relies on getProductIDs returning
                    // the same IDs as in the first loop.
                    OfficeSaver.SaveDocumentProperty("KEY_NEW" + id, dic[id]);
                }
                System.Diagnostics.Process.Start(path);

            }
            catch (Exception exp)
            {
                Utils.showMsgBoxRead(exp.Message);
            }
        }
        #endregion


        #region Component Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes designer components only on an explicit dispose, then lets the base class
            // release its own resources.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tabLearnSpeak = this.Factory.CreateRibbonTab();
            this.groupMain = this.Factory.CreateRibbonGroup();
            this.btnLogin = this.Factory.CreateRibbonButton();
            this.menuLogin = this.Factory.CreateRibbonMenu();
            this.buttonLoginout = this.Factory.CreateRibbonButton();
            this.group1 = this.Factory.CreateRibbonGroup();
            this.btnCreate = this.Factory.CreateRibbonButton();
            this.menuCreateXJ = this.Factory.CreateRibbonMenu();
            this.editXJ = this.Factory.CreateRibbonButton();
            this.buttonCreateDoc = this.Factory.CreateRibbonButton();
            this.btnAdddoc = this.Factory.CreateRibbonButton();
            this.group2 = this.Factory.CreateRibbonGroup();
            this.btnSync = this.Factory.CreateRibbonButton();
            this.btnRecord = this.Factory.CreateRibbonButton();
            this.group3 = this.Factory.CreateRibbonGroup();
            this.buttonXJStore = this.Factory.CreateRibbonButton();
            this.group4 = this.Factory.CreateRibbonGroup();
            this.btnAbout = this.Factory.CreateRibbonButton();
            this.tabLearnSpeak.SuspendLayout();
            this.groupMain.SuspendLayout();
            this.group1.SuspendLayout();
            this.group2.SuspendLayout();
            this.group3.SuspendLayout();
            this.group4.SuspendLayout();
            // 
            // tabLearnSpeak
            // 
            this.tabLearnSpeak.Groups.Add(this.groupMain);
            this.tabLearnSpeak.Groups.Add(this.group1);
            this.tabLearnSpeak.Groups.Add(this.group2);
            this.tabLearnSpeak.Groups.Add(this.group3);
            this.tabLearnSpeak.Groups.Add(this.group4);
            this.tabLearnSpeak.Label = "tabLearnSpeak";
            this.tabLearnSpeak.Name = "tabLearnSpeak";
            // 
            // groupMain
            // 
            this.groupMain.Items.Add(this.btnLogin);
            this.groupMain.Items.Add(this.menuLogin);
            this.groupMain.Name = "groupMain";
            // 
            // btnLogin
            // 
            this.btnLogin.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.btnLogin.Image = global::XJPowerPoint.Properties.Resources.login;
            this.btnLogin.Label = "                   登录";
            this.btnLogin.Name = "btnLogin";
            this.btnLogin.ScreenTip = "登录";
            this.btnLogin.ShowImage = true;
            this.btnLogin.SuperTip = "输入账号和密码登录";
            this.btnLogin.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.login_btn);
            // 
            // menuLogin
            // 
            this.menuLogin.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.menuLogin.Image = global::XJPowerPoint.Properties.Resources.login;
            this.menuLogin.Items.Add(this.buttonLoginout);
            this.menuLogin.Label = "登录";
            this.menuLogin.Name = "menuLogin";
            this.menuLogin.ShowImage = true;
            // 
            // buttonLoginout
            // 
            this.buttonLoginout.Label = "退出登录";
            this.buttonLoginout.Name = "buttonLoginout";
            this.buttonLoginout.ShowImage = true;
            this.buttonLoginout.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.buttonLoginout_Click);
            // 
            // group1
            // 
            this.group1.Items.Add(this.btnCreate);
            this.group1.Items.Add(this.menuCreateXJ);
            this.group1.Items.Add(this.btnAdddoc);
            this.group1.Name = "group1";
            // 
            // btnCreate
            // 
            this.btnCreate.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.btnCreate.Image = global::XJPowerPoint.Properties.Resources.create;
            this.btnCreate.Label = "                               创建课程";
            this.btnCreate.Name = "btnCreate";
            this.btnCreate.ScreenTip = "创建课程";
            this.btnCreate.ShowImage = true;
            this.btnCreate.SuperTip = "创建课程信息";
            this.btnCreate.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btnCreate_Click);
            // 
            // menuCreateXJ
            // 
            this.menuCreateXJ.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.menuCreateXJ.Image = global::XJPowerPoint.Properties.Resources.login;
            this.menuCreateXJ.Items.Add(this.editXJ);
            this.menuCreateXJ.Items.Add(this.buttonCreateDoc);
            this.menuCreateXJ.Label = "创建课程";
            this.menuCreateXJ.Name = "menuCreateXJ";
            this.menuCreateXJ.ScreenTip = "编辑课程";
            this.menuCreateXJ.ShowImage = true;
            this.menuCreateXJ.SuperTip = "编辑课程信息";
            // 
            // editXJ
            // 
            this.editXJ.Label = "编辑课程";
            this.editXJ.Name = "editXJ";
            this.editXJ.ShowImage = true;
            this.editXJ.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.editXJ_Click);
            // 
            // buttonCreateDoc
            // 
            this.buttonCreateDoc.Label = "复制课程";
            this.buttonCreateDoc.Name = "buttonCreateDoc";
            this.buttonCreateDoc.ShowImage = true;
            this.buttonCreateDoc.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.buttonCreateDoc_Click);
            // 
            // btnAdddoc
            // 
            this.btnAdddoc.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.btnAdddoc.Enabled = false;
            this.btnAdddoc.Image = global::XJPowerPoint.Properties.Resources.add_doc;
            this.btnAdddoc.Label = "                               添加文稿";
            this.btnAdddoc.Name = "btnAdddoc";
            this.btnAdddoc.ScreenTip = "添加文稿";
            this.btnAdddoc.ShowImage = true;
            this.btnAdddoc.SuperTip = "对课程添加文稿";
            this.btnAdddoc.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btnAdddoc_Click);
            // 
            // group2
            // 
            this.group2.Items.Add(this.btnSync);
            this.group2.Items.Add(this.btnRecord);
            this.group2.Name = "group2";
            // 
            // btnSync
            // 
            this.btnSync.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.btnSync.Image = global::XJPowerPoint.Properties.Resources.sync; 
            this.btnSync.Label = "                               上传/更新";
            this.btnSync.Name = "btnSync";
            this.btnSync.ScreenTip = "上传/更新";
            this.btnSync.ShowImage = true;
            this.btnSync.SuperTip = "将课程内容上传到小程序中";
            this.btnSync.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.saveCurPage);
            // 
            // btnRecord
            // 
            this.btnRecord.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.btnRecord.Image = global::XJPowerPoint.Properties.Resources.record;
            this.btnRecord.Label = "                               手机录音";
            this.btnRecord.Name = "btnRecord";
            this.btnRecord.ScreenTip = "手机录音";
            this.btnRecord.ShowImage = true;
            this.btnRecord.SuperTip = "对已完成制作的课程开启手机录音";
            this.btnRecord.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btnRecord_Click);
            // 
            // group3
            // 
            this.group3.Items.Add(this.buttonXJStore);
            this.group3.Name = "group3";
            // 
            // buttonXJStore
            // 
            this.buttonXJStore.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.buttonXJStore.Enabled = false;
            this.buttonXJStore.Image = global::XJPowerPoint.Properties.Resources.download;
            this.buttonXJStore.Label = "                               课程库";
            this.buttonXJStore.Name = "buttonXJStore";
            this.buttonXJStore.ScreenTip = "课程库";
            this.buttonXJStore.ShowImage = true;
            this.buttonXJStore.SuperTip = "敬请等待";
            this.buttonXJStore.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.buttonXJStore_Click);
            // 
            // group4
            // 
            this.group4.Items.Add(this.btnAbout);
            this.group4.Name = "group4";
            // 
            // btnAbout
            // 
            this.btnAbout.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.btnAbout.Image = global::XJPowerPoint.Properties.Resources.about;
            this.btnAbout.Label = "                               关于";
            this.btnAbout.Name = "btnAbout";
            this.btnAbout.ScreenTip = "关于";
            this.btnAbout.ShowImage = true;
            this.btnAbout.SuperTip = "关于";
            this.btnAbout.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btnAbout_Click);
            // 
            // RibbonXJ
            // 
            this.Name = "RibbonXJ";
            this.RibbonType = "Microsoft.PowerPoint.Presentation";
            this.Tabs.Add(this.tabLearnSpeak);
            this.Tag = "";
            this.Load += new Microsoft.Office.Tools.Ribbon.RibbonUIEventHandler(this.RibbonXJ_Load);
            this.tabLearnSpeak.ResumeLayout(false);
            this.tabLearnSpeak.PerformLayout();
            this.groupMain.ResumeLayout(false);
            this.groupMain.PerformLayout();
            this.group1.ResumeLayout(false);
            this.group1.PerformLayout();
            this.group2.ResumeLayout(false);
            this.group2.PerformLayout();
            this.group3.ResumeLayout(false);
            this.group3.PerformLayout();
            this.group4.ResumeLayout(false);
            this.group4.PerformLayout();

        }
        #endregion
        /// <summary>
        /// The "copy course" item inside menuCreateXJ, wired to buttonCreateDoc_Click.
        /// </summary>
        internal Microsoft.Office.Tools.Ribbon.RibbonButton buttonCreateDoc;
        #endregion
    }
}
