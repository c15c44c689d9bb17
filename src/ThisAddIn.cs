using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Tools;
using System;
using System.Linq;
using System.Security.Permissions;
using System.Windows.Forms;

namespace XJPowerPoint
{
    [Microsoft.VisualStudio.Tools.Applications.Runtime.StartupObjectAttribute(0)]
    [PermissionSetAttribute(SecurityAction.Demand, Name = "FullTrust")]
    public sealed partial class ThisAddIn:AddInBase
    {
        private static Microsoft.Office.Interop.PowerPoint.Application curApplication =null;
        public static Microsoft.Office.Interop.PowerPoint.Application curApp()
        {
            return curApplication;
        }
        internal Microsoft.Office.Tools.CustomTaskPaneCollection CustomTaskPanes;
        [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "12.0.0.0")]
        internal Microsoft.Office.Interop.PowerPoint.Application Application;
        public Microsoft.Office.Tools.CustomTaskPane myCustomTaskPanel;
        private bool hasChecked = false;
        private bool mUpdateing = false;
        [System.ComponentModel.DefaultValue(false)]
        public bool updateing
        {
            get { return mUpdateing; }
            set { mUpdateing = value; }
        }
        [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "12.0.0.0")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerNonUserCode]
        protected override void Initialize()
        {
            base.Initialize();
            this.Application = this.GetHostItem<Microsoft.Office.Interop.PowerPoint.Application>(typeof(Microsoft.Office.Interop.PowerPoint.Application), "Application");
            Globals.ThisAddIn = this;
            global::System.Windows.Forms.Application.EnableVisualStyles();
            this.InitializeCachedData();
            this.InitializeControls();
            this.InitializeComponents();
            this.InitializeData();
        }
        [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "12.0.0.0")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerNonUserCode]
        protected override void FinishInitialization()
        {
            this.InternalStartup();
            this.OnStartup();
        }
        [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "12.0.0.0")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerNonUserCode]
        protected override void InitializeDataBindings()
        {
            this.BeginInitialization();
            this.BindToData();
            this.EndInitialization();
        }
        [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "12.0.0.0")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerNonUserCode]
        private void InitializeCachedData()
        {
            if ((this.DataHost == null))
            {
                return;
            }
            if (this.DataHost.IsCacheInitialized)
            {
                this.DataHost.FillCachedData(this);
            }
        }
        [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "12.0.0.0")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerNonUserCode]
        private void InitializeData()
        {
        }
        [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "12.0.0.0")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerNonUserCode]
        private void BindToData()
        {
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        [System.Diagnostics.DebuggerNonUserCode]
        private void StartCaching(string MemberName)
        {
            this.DataHost.StartCaching(this, MemberName);
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        [System.Diagnostics.DebuggerNonUserCode]
        private void StopCaching(string MemberName)
        {
            this.DataHost.StopCaching(this, MemberName);
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        [System.Diagnostics.DebuggerNonUserCode]
        private bool IsCached(string MemberName)
        {
            return this.DataHost.IsCached(this, MemberName);
        }
        [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "12.0.0.0")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerNonUserCode]
        private void BeginInitialization()
        {
            this.BeginInit();
            this.CustomTaskPanes.BeginInit();
        }
        [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "12.0.0.0")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerNonUserCode]
        private void EndInitialization()
        {
            this.CustomTaskPanes.EndInit();
            this.EndInit();
        }
        [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "12.0.0.0")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerNonUserCode]
        private void InitializeControls()
        {
            this.CustomTaskPanes = Globals.Factory.CreateCustomTaskPaneCollection(null, null, "CustomTaskPanes", "CustomTaskPanes", this);
        }
        [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "12.0.0.0")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerNonUserCode]
        private void InitializeComponents()
        {
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        [System.Diagnostics.DebuggerNonUserCode]
        private bool NeedsFill(string MemberName)
        {
            return this.DataHost.NeedsFill(this, MemberName);
        }
        [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "12.0.0.0")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerNonUserCode]
        protected override void OnShutdown()
        {
            this.CustomTaskPanes.Dispose();
            base.OnShutdown();
        }
        public void checkForUpdateApp(object source, System.Timers.ElapsedEventArgs e)
        {
            if (hasChecked)
                return;
            hasChecked = true;
            if (Utils.hasNewVersion())
            {
                string md5_2 = XJPowerPoint.Setting.Read("K_VERSION_NEW_MD5");
                string file = Utils.getUpgradePacket();
                string name = IProduct.instance().prductName();
                if (!XJPowerPoint.Utils.isEmpty(file) && md5_2 == Utils.getMD5Hash(file))
                {
                    bool needUpgrade = false;
                    Utils.showNewMsgBox($"检测到新的「{name}」版本，是否安装？", "安装", () => {
                        needUpgrade = true;
                    }, null, "取消", null);
                    if (needUpgrade)
                        Utils.upgrade();
                }
                else
                {
                    bool update = false;
                    Utils.showNewMsgBox($"检测到新的「{name}」版本，是否更新？", "是", () => {
                        update = true;
                    }, null, "否", null);
                    if(update)
                        Utils.showAboutXJBox("", ()=> { System.Diagnostics.Process.Start(IProduct.instance().officeUrl()); return false; }, ()=>false, false);
                }
            }
        }

        private void  WindowBeforeRightClick(Microsoft.Office.Interop.PowerPoint.Selection Sel,ref bool Cancel)
        {
        }
        private void WindowBeforeDoubleClick(Microsoft.Office.Interop.PowerPoint.Selection Sel, ref bool Cancel)
        {
        }
        private void SlideShowOnPrevious(Microsoft.Office.Interop.PowerPoint.SlideShowWindow Wn)
        {
        }
        private void SlideShowOnNext(Microsoft.Office.Interop.PowerPoint.SlideShowWindow Wn)
        {
        }
        private void SlideShowNextSlide(Microsoft.Office.Interop.PowerPoint.SlideShowWindow Wn)
        {
        }
        private void SlideShowNextClick(Microsoft.Office.Interop.PowerPoint.SlideShowWindow Wn, Microsoft.Office.Interop.PowerPoint.Effect nEffect)
        {
        }
        private void SlideShowNextBuild(Microsoft.Office.Interop.PowerPoint.SlideShowWindow Wn)
        {
        }
        private void SlideShowEnd(Microsoft.Office.Interop.PowerPoint.Presentation Pres)
        {
        }
        private void SlideShowBegin(Microsoft.Office.Interop.PowerPoint.SlideShowWindow Wn)
        {
        }
        private void ProtectedViewWindowOpen(Microsoft.Office.Interop.PowerPoint.ProtectedViewWindow ProtViewWindow)
        {
        }
        private void ProtectedViewWindowBeforeEdit(Microsoft.Office.Interop.PowerPoint.ProtectedViewWindow ProtViewWindow, ref bool Cancel)
        {
        }

        private void Application_ProtectedViewWindowBeforeClose(Microsoft.Office.Interop.PowerPoint.ProtectedViewWindow ProtViewWindow, Microsoft.Office.Interop.PowerPoint.PpProtectedViewCloseReason ProtectedViewCloseReason, ref bool Cancel)
        {
        }

        private void Application_ProtectedViewWindowActivate(Microsoft.Office.Interop.PowerPoint.ProtectedViewWindow ProtViewWindow)
        {
        }

        private void Application_PresentationSync(Microsoft.Office.Interop.PowerPoint.Presentation Pres, Microsoft.Office.Core.MsoSyncEventType SyncEventType)
        {
        }

        private void Application_PresentationSave(Microsoft.Office.Interop.PowerPoint.Presentation Pres)
        {
        }

        private void Application_PresentationPrint(Microsoft.Office.Interop.PowerPoint.Presentation Pres)
        {
        }

        private void deletePres(object source, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                if (!XJPowerPoint.Utils.isEmpty(presNeedDelete))
                {
                    System.IO.File.Delete(presNeedDelete);
                    presentClosing = false;
                    presNeedDelete = null;
                }
            }
            catch (Exception e1)
            {
            }
        }
        private void deletePresDelay(Microsoft.Office.Interop.PowerPoint.Presentation pres)
        {
            if (pres == null)
                return;
            presNeedDelete = pres.FullName;
            Setting.WriteGlobal("K_P_NEED_DELETE", pres.FullName);
            System.Timers.Timer t = new System.Timers.Timer(2000);
            t.Elapsed += new System.Timers.ElapsedEventHandler(deletePres);
            t.AutoReset = false;
            t.Enabled = true;
        }
        private Microsoft.Office.Interop.PowerPoint.Presentation presNeedSave = null;
        private bool presentSaveAs = false;
        private string presNeedDelete = null;
        private String presSavePath = null;
        private void savePresentAs(object source, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                if(presNeedSave ==null)
                    return;
                if (presSavePath == null)
                    return;
                presentSaveAs = true;
                deletePresDelay(presNeedSave);
                presNeedSave.SaveAs(presSavePath,PpSaveAsFileType.ppSaveAsDefault,Microsoft.Office.Core.MsoTriState.msoTriStateMixed);
                if (presentClosing)
                {
                    presNeedSave.Close();
                    presentClosing = false;
                }
                else
                {
                    setSavedEvent();
                }
                presNeedSave = null;
                presSavePath = null;
            }
            catch (Exception e1)
            {
                // Saving failed: the presentation keeps its file and stays open.
                presNeedDelete = null;
                Setting.WriteGlobal("K_P_NEED_DELETE", "");
                presentClosing = false;
                setSavedEvent();
                Utils.showMsgBoxRead(e1.Message);
            }
        }
        public bool savePresent(Microsoft.Office.Interop.PowerPoint.Presentation Pres,bool closing=false,bool needTimer=true)
        {
            System.Windows.Forms.SaveFileDialog fileDialog = new System.Windows.Forms.SaveFileDialog();
            fileDialog.Filter = "课程(*.pptx;*.ppt;)|*.pptx;*.ppt;";
            fileDialog.CheckFileExists = false;
            Setting.WriteGlobal("K_P_SAVE_DEAL", Pres.FullName);
            fileDialog.ShowDialog();
            Utils.callByDelay(() => {
                Setting.WriteGlobal("K_P_SAVE_DEAL", "");
            }, 500);
            presSavePath = "";
            if (XJPowerPoint.Utils.isEmpty(fileDialog.FileName))
            {
                setSavedEvent();
                return false;
            }
            if (fileDialog.FileName.Contains(XJPowerPoint.IProduct.instance().createPPTDir()))
            {
                presSavePath = "";
                XJPowerPoint.Utils.showMsgBoxRead("不能在插件临时目录存放，请重新选择保存路径！");
                setSavedEvent();
                return false;
            }
            if (closing)
            {
                presentClosing = true;
            }
            presNeedSave = Pres;
            presSavePath = fileDialog.FileName;
            if (needTimer)
            {                
                System.Timers.Timer t = new System.Timers.Timer(100);
                t.Elapsed += new System.Timers.ElapsedEventHandler(savePresentAs);
                t.AutoReset = false;
                t.Enabled = true;
            }
            else
            {
                savePresentAs(null, null);
            }
            return true;
        }
        
        private void Application_PresentationBeforeSave(Microsoft.Office.Interop.PowerPoint.Presentation Pres, ref bool Cancel)
        {
            try
            {
                if (Setting.ReadGlobal("K_P_SAVE_DEAL") == Pres.FullName)
                    return;
                XJInfo xj = XJInfo.getByPres(Pres);
                if (presentClosing)
                    return;
                if (Pres.Path.Contains(XJPowerPoint.IProduct.instance().createPPTDir()) && xj != null && !xj.autoSaving && !presentSaveAs)
                {
                    savePresent(Pres, false, true);
                    Cancel = true;
                }
                else
                    setSavedEvent();
                if(xj!=null)
                    xj.autoSaving = false;
                presentSaveAs = false;
            }
            catch (Exception ex)
            {
            }
        }

        private void Application_ColorSchemeChanged(Microsoft.Office.Interop.PowerPoint.SlideRange SldRange)
        {
        }

        private void Application_AfterPresentationOpen(Microsoft.Office.Interop.PowerPoint.Presentation Pres)
        {
        }

        private void Application_DragDropOnSlide(Microsoft.Office.Interop.PowerPoint.Slide Sld, float X, float Y)
        {
        }

        private void Application_ProtectedViewWindowDeactivate(Microsoft.Office.Interop.PowerPoint.ProtectedViewWindow ProtViewWindow)
        {
        }

        private void Application_WindowDeactivate(Microsoft.Office.Interop.PowerPoint.Presentation Pres, Microsoft.Office.Interop.PowerPoint.DocumentWindow Wn)
        {
        }
        
        private void Application_PresentationCloseFinal(Microsoft.Office.Interop.PowerPoint.Presentation Pres)
        {            
            XJInfo.remove(Pres);
        }

        private void Application_PresentationClose(Microsoft.Office.Interop.PowerPoint.Presentation Pres)
        {

        }
        private void setSavedEvent()
        {
            if(savedEvent!=null)
                savedEvent.Set();
        }
        private System.Threading.AutoResetEvent mSavedEvent = null;
        public System.Threading.AutoResetEvent savedEvent
        {
            get { return mSavedEvent; }
            set {  mSavedEvent = value;}
        }
        private bool mPresentClosing = false;
        public bool presentClosing
        {
            get {
                if (mPresentClosing)
                    return mPresentClosing;
                return !Utils.isEmpty(XJPowerPoint.Setting.ReadGlobal("K_PRESENT_CLOSING")); 
            }
            set {
                if (mPresentClosing == value)
                    return;
                mPresentClosing = value;
                if (mPresentClosing)
                {
                    XJPowerPoint.Setting.WriteGlobal("K_PRESENT_CLOSING", "1");
                }
                else
                {
                    XJPowerPoint.Setting.WriteGlobal("K_PRESENT_CLOSING", "");
                }
            }
        }
        private void Application_PresentationBeforeClose(Microsoft.Office.Interop.PowerPoint.Presentation Pres, ref bool Cancel)
        {
            try
            {
                if (Setting.ReadGlobal("K_P_NEED_DELETE") == Pres.FullName || Setting.ReadGlobal("K_P_SAVE_DEAL") == Pres.FullName)
                    return;
                if (XJInfo.current().needSaveLocal)
                    XJInfo.current().save();
                if (updateing)
                    return;
                presentClosing = true;
                Pres.Save();
                presentClosing = false;
                if (Pres.Path.Contains(XJPowerPoint.IProduct.instance().createPPTDir()))
                {
                    bool c = false;
                    bool save = false;
                    Utils.showNewMsgBox("当前PPT未保存，是否保存？", "保存", () =>
                    {
                        c = true;
                        save = true;
                    }, new FormNewMsgBox.confirmDelegate(() => deletePresDelay(Pres)), "不保存", () => 
                    {
                        c = true;
                        Setting.WriteGlobal("K_P_NEED_DELETE", Pres.FullName);
                        Utils.callByDelay(() => {
                            Setting.WriteGlobal("K_P_NEED_DELETE", "");
                        }, 500);
                    });
                    if (save)
                    {
                        savePresent(Pres, true, true);
                    }
                    Cancel = c;
                    if(!c)
                        presentClosing = true;
                }
            }
            catch (Exception ex)
            {
                presentClosing = false;
            }
        }

        private void Application_WindowActivate(Microsoft.Office.Interop.PowerPoint.Presentation Pres, Microsoft.Office.Interop.PowerPoint.DocumentWindow Wn)
        {
        }

        private void Application_WindowSelectionChange(Microsoft.Office.Interop.PowerPoint.Selection Sel)
        {
            try
            {
                XJInfo.refresh();
                XJInfo.refreshRbbion();
                Globals.ThisAddIn.checkForUpdateApp(null, null);
            }
            catch (Exception e)
            {
                Utils.showMsgBoxRead(e.Message);
            }
        }
        private static object lockClose = new object();
        private static Microsoft.Office.Interop.PowerPoint.Presentation needClose = null;
        private static bool otherNewDocument = false;
        private System.Threading.Mutex mutexWelcome = null;
        private void Application_AfterNewPresentation(Microsoft.Office.Interop.PowerPoint.Presentation Pres)
        {
            try
            {
                try
                {
                    System.Threading.Monitor.Enter(lockClose);
                    if (otherNewDocument)
                    {
                        otherNewDocument = false;
                        return;
                    }
                    if (null == mutexWelcome)
                    {
                        mutexWelcome = new System.Threading.Mutex(true, "mutexWelcome", out bool n);
                        if (!n)
                        {
                            return;
                        }
                    }
                    if (needClose != null && !Utils.isOffice_2016())
                    {
                        needClose.Close();
                        needClose = null;
                    }
                }
                finally
                {

                    System.Threading.Monitor.Exit(lockClose);
                }
                XJInfo.refresh();
                string fileName = IProduct.instance().createPPTDir() + "\\" + DateTime.Now.ToString("yyyyMMddHHmmss") + Pres.Name;
                OfficeSaver.SaveDocumentProperty("KEY_P", fileName);
                Pres.SaveAs(fileName, PpSaveAsFileType.ppSaveAsDefault, Microsoft.Office.Core.MsoTriState.msoTriStateMixed);
                XJInfo.ribbonXJ.RibbonUI.ActivateTab(XJInfo.ribbonXJ.tabLearnSpeak.ControlId.CustomId);
                mutexWelcome.ReleaseMutex();
                mutexWelcome.Close();
                mutexWelcome = null;
            }
            catch (Exception e)
            {
                Utils.showMsgBoxRead(e.Message);
            }
        }
        [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "12.0.0.0")]
        private object missing;
        private void Application_PresentationOpen(Microsoft.Office.Interop.PowerPoint.Presentation Pres)
        {
            if (Pres.FullName.LastIndexOf(IProduct.instance().appDir() + "xjNewDoucument.pptx") >= 0)
            {                    
                String fileName = IProduct.instance().createPPTDir() + "\\" + DateTime.Now.ToString("yyyyMMddHHmmss") + Pres.Name;
                OfficeSaver.SaveDocumentProperty("KEY_P", fileName);
                Pres.SaveAs(fileName, PpSaveAsFileType.ppSaveAsDefault, Microsoft.Office.Core.MsoTriState.msoTriStateMixed);
                if (Pres.Slides.Count == 0)
                {
                    Pres.Slides.Add(1, Microsoft.Office.Interop.PowerPoint.PpSlideLayout.ppLayoutCustom);
                }
                Microsoft.Office.Interop.PowerPoint.CustomLayout oldLayout = Pres.Slides[1].CustomLayout;
                float pptWidth = oldLayout.Width;
                float pptHeight = oldLayout.Height;
                Pres.Slides[1].Shapes.AddPicture(IProduct.instance().resDir()+"\\welcome1.png", Microsoft.Office.Core.MsoTriState.msoFalse, Microsoft.Office.Core.MsoTriState.msoCTrue, 0, 0, pptWidth, pptHeight);
                XJInfo.ribbonXJ.RibbonUI.ActivateTab(XJInfo.ribbonXJ.tabLearnSpeak.ControlId.CustomId);
            }
            else if (Pres.FullName.LastIndexOf("\\xjNewDoucument.pptx") >= 0)
            {
                try
                {
                    System.Threading.Monitor.Enter(lockClose);
                    otherNewDocument = true;
                }
                finally
                {
                    System.Threading.Monitor.Exit(lockClose);
                }
            }
            else
            {
                XJInfo.refresh();
                if (XJInfo.current().newXJ)
                {
                    XJInfo.current().newXJ = false;
                    XJInfo.ribbonXJ.btnCreate_Click(null, null);
                    XJInfo.ribbonXJ.RibbonUI.ActivateTab(XJInfo.ribbonXJ.tabLearnSpeak.ControlId.CustomId);
                }
                XJInfo.refreshRbbion();
            }
        }
        private void AddTaskPane()
        {
            myCustomTaskPanel = this.CustomTaskPanes.Add(new UserControl(), "My Task Pane");
            myCustomTaskPanel.Width = 200;
            myCustomTaskPanel.Visible = true;

        }

        private void ThisAddIn_Startup(object sender, System.EventArgs e)
        {
            curApplication = this.Application;
            this.Application.AfterNewPresentation += new EApplication_AfterNewPresentationEventHandler(Application_AfterNewPresentation);
            this.Application.PresentationOpen += new EApplication_PresentationOpenEventHandler(Application_PresentationOpen);
            this.Application.PresentationBeforeSave += new EApplication_PresentationBeforeSaveEventHandler(Application_PresentationBeforeSave);
            this.Application.PresentationBeforeClose += new EApplication_PresentationBeforeCloseEventHandler(Application_PresentationBeforeClose);
            this.Application.PresentationCloseFinal += new EApplication_PresentationCloseFinalEventHandler(Application_PresentationCloseFinal);
            this.Application.WindowSelectionChange += new EApplication_WindowSelectionChangeEventHandler(Application_WindowSelectionChange);
            this.Application.PresentationNewSlide += new EApplication_PresentationNewSlideEventHandler(Application_PresentationNewSlide);
            System.Timers.Timer t = new System.Timers.Timer(5000);
            t.Elapsed += new System.Timers.ElapsedEventHandler(checkForUpdateApp);
            t.AutoReset = false;
            t.Enabled = true;
            System.Threading.Thread count = new System.Threading.Thread(() =>
            {
                string mac = System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces()
                    .Select(n => n.GetPhysicalAddress().ToString()).FirstOrDefault(a => a != "");
                XJApi.downloadCount(mac ?? "");
            });
            count.IsBackground = true;
            count.Start();
        }

        private void ThisAddIn_Shutdown(object sender, System.EventArgs e)
        {
        }

        private void Application_AfterShapeSizeChange(Microsoft.Office.Interop.PowerPoint.Shape shp)
        {
        }

        private void Application_SlideSelectionChanged(Microsoft.Office.Interop.PowerPoint.SlideRange SldRange)
        {
            try
            {
            }
            catch (Exception e)
            {
                Utils.showMsgBoxRead(e.Message);
            }
        }

        private void Application_PresentationNewSlide(Microsoft.Office.Interop.PowerPoint.Slide Sld)
        {
            try
            {
                try
                {
                    System.Threading.Monitor.Enter(lockClose);
                    if (null != needClose)
                    {
                        needClose.Close();
                        needClose = null;
                    }
                }
                finally
                {
                    System.Threading.Monitor.Exit(lockClose);
                }
            }
            catch (Exception e)
            {
            }
        }
        
        private void Application_AfterNewPresentationEventHandler(Microsoft.Office.Interop.PowerPoint.Presentation p)
        {
        }

        private void InternalStartup()
        {
            base.Startup += new System.EventHandler(ThisAddIn_Startup);
            base.Shutdown += new System.EventHandler(ThisAddIn_Shutdown);
        }
    }
}
