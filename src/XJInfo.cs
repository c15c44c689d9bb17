/*
 * Tracks, for each open PowerPoint presentation, the metadata of its linked item (talk_id, title,
 * cover, labels and so on) plus one ImageInfo per slide. Records sit in a static dictionary keyed
 * by the KEY_P document property or, failing that, the full path. refresh picks, reloads or
 * creates the record for the active presentation and makes it current. load fills a record from
 * XJApi when the server still returns its talk_id, otherwise from document properties whose names
 * end in the logged-in member_id and belong_id; save writes those properties back and saves the
 * active presentation. Changing loginInfo saves pending records and empties the dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Core;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using System.Threading;
using System.Windows.Forms;
using static XJPowerPoint.Net;
using System.ComponentModel;

namespace XJPowerPoint
{
    class XJInfo
    {
        /// <summary>
        /// Shared by all records and replaced by every constructor call; the cover-download
        /// callback in load calls Set on whichever handle is stored here when the callback runs.
        /// </summary>
        public static AutoResetEvent autoEvent;
        #region properities

        /// <summary>
        /// The loginInfo setter and refreshRbbion call save when this is true; load and a full save
        /// reset it to false.
        /// </summary>
        [DefaultValue(false)]
        public bool needSaveLocal { get; set; }

        /// <summary>
        /// The setter stores the given dictionary itself, not a copy; load passes the server
        /// record's dictionary, so afterwards both records share one labels instance.
        /// </summary>
        public Dictionary<string,string> labels {
            get
            {
                return mLabels;
            }
            set {
                mLabels = value;
            }
        }
        /// <summary>
        /// DefaultValue only annotates the property and assigns nothing, so these strings stay null
        /// on a new record until load or a caller sets them.
        /// </summary>
        [DefaultValue("")]
        public string talk_id { get; set; }
        [DefaultValue("")]
        public string class_id { get; set; }
        [DefaultValue("")]
        public string title { get; set; }
        [DefaultValue("")]
        public string header_image { get; set; }
        [DefaultValue("")]
        public string introduction { get; set; }
        [DefaultValue("")]
        public string content { get; set; }
        [DefaultValue("")]
        public string flow { get; set; }
        [DefaultValue("")]
        public string addtime { get; set; }
        [DefaultValue("")]
        public string uptime { get; set; }
        [DefaultValue("")]
        public string state { get; set; }
        [DefaultValue("")]
        public string url { get; set; }
        [DefaultValue("")]
        public string image_url { get; set; }
        [DefaultValue("")]
        public string thumbs { get; set; }
        [DefaultValue("")]
        public string isdel { get; set; }
        [DefaultValue("")]
        public string issend { get; set; }
        [DefaultValue("")]
        public string settime { get; set; }
        [DefaultValue("")]
        public string localCover { get; set; }
        [DefaultValue(false)]
        public bool newXJ { get; set; }

        #endregion
        /// <summary>
        /// Although read through an instance, the backing field is static, so all records read and
        /// write properties under one shared account.
        /// </summary>
        public XJApi.LoginData loginInfo {
            get
            {
                return mLoginInfo;
            }
            // Cached records read and write keys built from the old account's ids. Pending ones
            // are saved under the old account before it is replaced and the cache is cleared;
            // refresh then reloads them under the new account.
            set
            {
                foreach (KeyValuePair<string, XJInfo> kv in xjInfos)
                {
                    if (kv.Value.needSaveLocal) {
                        kv.Value.save();
                    }
                }
                mLoginInfo = value;
                XJApi.LoginData.add(mLoginInfo);
                xjInfos.Clear();
            }
        }
        /// <summary>
        /// Records by key (KEY_P value or full path). newXJInfo and copyXJInfo call Add without a
        /// check, so registering the same path twice throws ArgumentException.
        /// </summary>
        private static Dictionary<string, XJInfo> xjInfos = new Dictionary<string, XJInfo>();
        private static XJApi.LoginData mLoginInfo = new XJApi.LoginData();

        public const string CLASS_TYPE_EDITING = "-2";
        public const string CLASS_TYPE_ALL = "";
        public const string CLASS_TYPE_NOT_CLASS = "0";
        public const string CLASS_TYPE_EDITING_NAME = "编辑中";
        public const string CLASS_TYPE_NOT_CLASS_NAME = "未分类";

        /// <summary>
        /// Holds the dictionary key for records made by refresh, newXJInfo and copyXJInfo; stays
        /// empty for blank records.
        /// </summary>
        public string mID { set; get; }
        public List<ImageInfo> getImageInfos()
        {
            return imageInfos;
        }

        /// <summary>
        /// Trims the stored list itself, not just the returned value: with 60 slides the record
        /// keeps only the first 50 entries until refreshImages or loadImages rebuilds it.
        /// </summary>
        public List<ImageInfo> getImageInfos50()
        {
            if (imageInfos.Count>50) {
                imageInfos = imageInfos.Take(50).ToList<ImageInfo>();
            }
            return imageInfos;
        }

        private List<ImageInfo> imageInfos = new List<ImageInfo>();
        /// <summary>
        /// Set only by copyXJInfo; refresh loads such a record on its first match and then clears
        /// the flag, so that load happens once.
        /// </summary>
        private bool copyXJ = false;

        private bool haveSave = false;
        private Dictionary<string, string> mLabels = new Dictionary<string, string>();
        /// <summary>
        /// Number of cover downloads started by load whose callback has not yet run; changed with
        /// Interlocked and read through getDownloading.
        /// </summary>
        private static int downloading = 0;

        /// <summary>
        /// Each construction, including the static curXjinfo initializer, replaces autoEvent and
        /// clears K_AUTO_SAVING. The autoSaving assignment is a no-op because mAutoSaving is
        /// already false, so the explicit WriteGlobal is what clears the global mark.
        /// </summary>
        public XJInfo() {
            mID = "";
            autoEvent = new AutoResetEvent(false);
            autoSaving = false;
            Setting.WriteGlobal("K_AUTO_SAVING","");
        }

        /// <summary>
        /// Computes the same key as getByPres and drops that record; Dictionary.Remove ignores a
        /// missing key.
        /// </summary>
        internal static void remove(PowerPoint.Presentation Pres)
        {
            if (Pres==null) {
                return;
            }
            string mPath = OfficeSaver.ReadDocumentProperty(Pres, PRESENTTATION_KEY);
            xjInfos.Remove(Utils.isEmpty(mPath) ? Pres.FullName : mPath);
        }

        public static int getDownloading() {
            return downloading;
        }

        /// <summary>
        /// Marks the record autoSaving before Save, so autoSaving reads true while the save runs; a
        /// presentation with no record is saved without the mark. save() calls this with no
        /// argument, which saves the active presentation.
        /// </summary>
        public static void savePres(PowerPoint.Presentation presentation=null) {
            if (null == presentation) {
                presentation = ThisAddIn.curApp().ActivePresentation;
            }
            XJInfo xj = XJInfo.getByPres(presentation);
            if (null != xj) {
                xj.autoSaving = true;
            }
            presentation.Save();
        }

        /// <summary>
        /// Returns null when no record is stored under the computed key.
        /// </summary>
        public static XJInfo getByPres(PowerPoint.Presentation presentation = null)
        {
            if (null == presentation) {
                presentation = ThisAddIn.curApp().ActivePresentation;
            }
            // Records are keyed by the KEY_P document property when the file has one, otherwise by
            // the full path. remove uses the same key; get uses the full path only.
            string mPath = OfficeSaver.ReadDocumentProperty(presentation, PRESENTTATION_KEY);
            if (null == mPath || mPath=="") {
                mPath = presentation.FullName;
            }
            if (xjInfos.ContainsKey(mPath)) {
                return xjInfos[mPath];
            }else{
                return null;
            }
        }

        public const string PRESENTTATION_KEY = "KEY_P";
        public const string PRESENTTATION_KEY_NEW = "KEY_NEW";

        private bool mAutoSaving = false;
        /// <summary>
        /// Returned by current() and replaced by refresh; until refresh runs it is a blank record
        /// with haveSave false.
        /// </summary>
        private static XJInfo curXjinfo = new XJInfo();

        /// <summary>
        /// Keys without a path get a blank, uncached record. Cached records are reused, with newXJ
        /// and copyXJ ones reloaded first and each one's slide list rebuilt. Otherwise a record is
        /// loaded from document properties and cached, apart from a first-time case for files in
        /// the product's create directory.
        /// </summary>
        public static void refresh()
        {
            lock (new object())
            {
                String Pres = OfficeSaver.ReadDocumentProperty(PRESENTTATION_KEY);
                if (null == Pres || Pres == "")
                {
                    Pres = ThisAddIn.curApp().ActivePresentation.FullName;
                }
                // A key with no backslash, such as the bare name PowerPoint gives an unsaved
                // presentation, gets a fresh record that is not cached, so every refresh replaces
                // it.
                if (Pres.IndexOf("\\") < 0)
                {
                    XJInfo.curXjinfo = new XJInfo();
                    return;
                }
                else if (xjInfos.ContainsKey(Pres))
                {
                    XJInfo.curXjinfo = xjInfos[Pres];
                    if (XJInfo.curXjinfo.newXJ)
                    {
                        // With talk_id empty, save writes only the empty talk_id property and
                        // returns, and load then reads it back empty and blanks every field. newXJ
                        // is not reset, so this repeats on each refresh of the record.
                        curXjinfo.talk_id = "";
                        curXjinfo.save();
                        curXjinfo.load();
                    }
                    if (XJInfo.curXjinfo.copyXJ) {
                        curXjinfo.load();
                        XJInfo.curXjinfo.copyXJ = false;
                    }
                    // Rebuilds the slide list in current slide order, keeping entries for slides
                    // still present.
                    curXjinfo.refreshImages();
                    return;
                }
                // First refresh of a file in the product's create directory that carries KEY_NEW:
                // a blank record is saved and the product-specific marker set, without caching. On
                // the next refresh the marker is found, so control falls through and a loaded
                // record is cached.
                if (Pres.Contains(IProduct.instance().createPPTDir())) {
                    String key_new=OfficeSaver.ReadDocumentProperty(PRESENTTATION_KEY_NEW);
                    if (!Utils.isEmpty(key_new)) {
                        String key_pres_new = PRESENTTATION_KEY_NEW + IProduct.instance().producetID();
                        String pres_new=OfficeSaver.ReadDocumentProperty(key_pres_new);
                        if (Utils.isEmpty(pres_new))
                        {
                            curXjinfo = new XJInfo();
                            curXjinfo.haveSave = true;
                            curXjinfo.save();
                            OfficeSaver.SaveDocumentProperty(key_pres_new,"1");
                            return;
                        }
                    }
                }

                XJInfo xjf = new XJInfo();
                xjf.haveSave = true;
                xjf.mID = Pres;
                xjf.load();
                // ContainsKey was checked above, so this Add meets no existing key.
                xjInfos.Add(Pres, xjf);
                XJInfo.curXjinfo = xjf;
            }
        }

        public static XJInfo get(PowerPoint.Presentation Pres)
        {
            if (Pres == null)
            {
                return null;
            }
            return get(Pres.FullName);
        }

        /// <summary>
        /// Returns null instead of throwing when the key is absent.
        /// </summary>
        public static XJInfo get(string presFullName)
        {
            if (!xjInfos.ContainsKey(presFullName))
            {
                return null;
            }
            return xjInfos[presFullName];
        }

        public static XJInfo current()
        {
            return curXjinfo;
        }

        [DefaultValue((string)null)]
        public static RibbonXJ ribbonXJ { get; set; }

        /// <summary>
        /// Flushes pending changes of the current record before the ribbon redraws; while ribbonXJ
        /// is unassigned only the save happens.
        /// </summary>
        public static void refreshRbbion()
        {
            if (current().needSaveLocal)
            {
                current().save();
            }
            if (ribbonXJ == null)
            {
                return;
            }
            ribbonXJ.refreshRibbonBtn();
        }

        /// <summary>
        /// Registers a blank record for a path; when refresh later matches it, the newXJ branch
        /// writes an empty talk_id into that file's properties.
        /// </summary>
        public static void newXJInfo(string filePath)
        {
            XJInfo xji = new XJInfo();
            xji.haveSave = true;
            xji.mID = filePath;
            xji.newXJ = true;
            xjInfos.Add(filePath, xji);
        }

        /// <summary>
        /// Registers a record that refresh loads from the document's own properties on first match,
        /// so a stored talk_id is kept.
        /// </summary>
        public static void copyXJInfo(string filePath) {
            XJInfo xji = new XJInfo();
            xji.haveSave = true;
            xji.mID = filePath;
            xji.newXJ = false;
            xji.copyXJ = true;
            xjInfos.Add(filePath, xji);
        }

        /// <summary>
        /// Linear search by slide; a slide with no entry gets one appended through addImage.
        /// </summary>
        public ImageInfo getImage(PowerPoint.Slide s)
        {
            foreach (ImageInfo im in imageInfos)
            {
                if (im.slide == s)
                {
                    return im;
                }
            }
            return addImage(s);
        }

        public ImageInfo addImage(PowerPoint.Slide s)
        {
            PowerPoint.Presentation pres = ThisAddIn.curApp().ActivePresentation;
            if (pres.SlideShowSettings.NamedSlideShows.Count>0) {
                // 对于已经打开的PPT 如果新建图片 有些图片会查找不到，用下面的方法可以绕开这个问题
                PowerPoint.NamedSlideShow show = pres.SlideShowSettings.NamedSlideShows[1];
                int index = 0;
                for (int i = 0; i < show.SlideIDs.Count; i++)
                {
                    index = show.SlideIDs[i];
                }
            }

            // Searches again so a slide already listed is not added twice.
            foreach (ImageInfo im in imageInfos)
            {
                if (im.slide == s)
                {
                    return im;
                }
            }

            ImageInfo xim = new ImageInfo();
            xim.slide = s;
            imageInfos.Add(xim);
            return xim;
        }

        /// <summary>
        /// Orders entries by current SlideIndex, e.g. after slides are moved. It takes
        /// ImageInfo.lockClear, the same lock loadImages holds while rebuilding, so the two do not
        /// interleave.
        /// </summary>
        public void sortImage()
        {
            lock (ImageInfo.lockClear)
            {
                imageInfos.Sort(delegate(ImageInfo im1, ImageInfo im2) {
                    return im1.slide.SlideIndex.CompareTo(im2.slide.SlideIndex);
                });
            }
        }

        /// <summary>
        /// Property names carry the account: key "title" with member_id "12" and belong_id "3"
        /// reads "title123". When logged out it returns empty, so load treats the presentation as
        /// new.
        /// </summary>
        private string loadProperty(string key) {
            if (!loginInfo.isLogin())
            {
                return "";
            }
            return OfficeSaver.ReadDocumentProperty(key + loginInfo.member_id + loginInfo.belong_id);
        }

        /// <summary>
        /// Fills the record one of three ways: blank when no talk_id is stored, from the server
        /// record when XJApi returns it and it is not deleted, or from document properties when the
        /// lookup fails. The deleted-on-server branch returns early and leaves needSaveLocal
        /// unchanged.
        /// </summary>
        public void load()
        {
            XJInfo xj;

            talk_id = loadProperty("talk_id");
            //如果简介为空 则认为此幻灯为新建的幻灯 里的属性都为空
            if (Utils.isEmpty(talk_id))
            {
                talk_id = "";
                class_id = "";
                title = "";
                header_image = "";
                introduction = "";
                content = "";
                flow = "";
                addtime = "";
                uptime = "";
                state = "";
                url = "";
                image_url = "";
                thumbs = "";
                isdel = "";
                issend = "";
                settime = "";
                localCover = "";
                labels.Clear();
                imageInfos.Clear();
                needSaveLocal = false;
                return;
            }
            try
            {
                // 如果协简侠服务器上还能读到这个协简 则认为是现有的协简
                if (XJApi.getXJInfo(out xj,talk_id,true))
                {
                    //如果协简的状态不为0，则试为服务器协简已删除
                    bool isDel = false;
                    if (IProduct.instance().isEnterprise())
                    {
                        isDel = xj.isdel != "0";//1回收站删除，2服务器彻底删除
                    }
                    else
                    {
                        isDel = xj.isdel == "3";//3为用户主动删除
                    }
                    if (isDel)
                    {
                        // talk_id is cleared before loadImages so it takes the empty-talk_id path
                        // and saves a fresh entry for each slide; the list is then emptied.
                        talk_id = "";
                        loadImages();
                        class_id = "";
                        title = "";
                        header_image = "";
                        introduction = "";
                        content = "";
                        flow = "";
                        addtime = "";
                        uptime = "";
                        state = "";
                        url = "";
                        image_url = "";
                        thumbs = "";
                        isdel = "";
                        issend = "";
                        settime = "";
                        localCover = "";
                        labels.Clear();
                        imageInfos.Clear();
                        return;
                    }

                    this.talk_id = xj.talk_id;
                    this.class_id = xj.class_id;
                    this.title = xj.title;
                    this.header_image = xj.header_image;
                    this.introduction = xj.introduction;
                    this.content = xj.content;
                    this.flow = xj.flow;
                    this.addtime = xj.addtime;
                    this.uptime = xj.uptime;
                    this.state = xj.state;
                    this.url = xj.url;
                    this.image_url = xj.image_url;
                    this.thumbs = xj.thumbs;
                    this.isdel = xj.isdel;
                    this.issend = xj.issend;
                    this.settime = xj.settime;
                    this.localCover = "";
                    // Takes the server record's dictionary by reference.
                    this.labels = xj.labels;
                    //下载封面
                    if (!Utils.isEmpty(header_image)) {
                        Interlocked.Increment(ref downloading);
                        string coverUrl = Utils.getUrl(header_image);
                        // localCover was just set to empty, so it stays empty until this callback
                        // runs; the callback then stores the path, signals autoEvent and lowers
                        // the counter.
                        Net.HttpDownloadImage(coverUrl, delegate(String path) { localCover = path; autoEvent.Set();Interlocked.Decrement(ref downloading);},null);
                    }
                    // Passing the server image list makes loadImages clear stored slide ids the
                    // server does not know.
                    loadImages(xj.getImageInfos());
                }
                else {
                    // 如果读不到 则为本地的协简
                    this.class_id = loadProperty("class_id");
                    this.title = loadProperty("title");
                    this.header_image = loadProperty("header_image");
                    this.introduction = loadProperty("introduction");
                    this.content = loadProperty("content");
                    this.flow = loadProperty("flow");
                    this.addtime = loadProperty("addtime");
                    this.uptime = loadProperty("uptime");
                    this.state = loadProperty("state");
                    this.url = loadProperty("url");
                    this.image_url = loadProperty("image_url");
                    this.thumbs = loadProperty("thumbs");
                    this.isdel = loadProperty("isdel");
                    this.issend = loadProperty("issend");
                    this.settime = loadProperty("settime");
                    this.localCover = loadProperty("localCover");
                    labels.Clear();
                    // JObject.Parse throws on empty or malformed text, such as when labels were
                    // never saved; the catch below then keeps the fields already read and leaves
                    // labels empty.
                    Newtonsoft.Json.Linq.JObject o =Newtonsoft.Json.Linq.JObject.Parse(loadProperty("labels"));

                    foreach (var pair in o)
                    {
                        labels.Add(pair.Key.ToString(),pair.Value.ToString());
                    }

                    loadImages();
                }
            }
            catch (Exception)
            {
                // Any failure above, including from the server lookup, still rebuilds the slide
                // list with the current talk_id, and needSaveLocal is reset afterwards.
                loadImages();
            }
            needSaveLocal = false;
        }

        /// <summary>
        /// Writes under the same account-suffixed name loadProperty reads; does nothing when logged
        /// out, so edits made then are not stored.
        /// </summary>
        private void saveProperty(string key, string v)
        {
            if (!loginInfo.isLogin())
            {
                return;

            }
            OfficeSaver.SaveDocumentProperty(key + loginInfo.member_id + loginInfo.belong_id, v);
        }

        public void save()
        {
            // When talk_id is empty only this property is written: no fields, no images, no
            // presentation save, and needSaveLocal keeps its value.
            saveProperty("talk_id", talk_id);
            if (Utils.isEmpty(talk_id)) {
                return;
            }
            saveProperty("talk_id", talk_id);
            saveProperty("class_id", this.class_id);
            saveProperty("title", this.title);
            saveProperty("header_image", this.header_image);
            saveProperty("introduction", this.introduction);
            saveProperty("content", this.content);
            saveProperty("flow", this.flow);
            saveProperty("addtime", this.addtime);
            saveProperty("uptime", this.uptime);
            saveProperty("state", this.state);
            saveProperty("url", this.url);
            saveProperty("image_url", this.image_url);
            saveProperty("thumbs", this.thumbs);
            saveProperty("isdel", this.isdel);
            saveProperty("issend", this.issend);
            saveProperty("settime", this.settime);
            saveProperty("localCover", this.localCover);

            // Labels are stored as one JSON object string, the form load parses back with
            // JObject.Parse.
            Newtonsoft.Json.Linq.JObject o = new Newtonsoft.Json.Linq.JObject();
            foreach (var pair in this.labels)
            {
                o[pair.Key] = pair.Value;
            }
            saveProperty("labels", o.ToString());
            saveImages();
            savePres();
            needSaveLocal = false;
        }

        private void saveImages()
        {
            foreach (ImageInfo im in this.imageInfos)
            {
                im.save();
            }
        }

        /// <summary>
        /// Builds a new list in slide order; getImage reuses a matching entry or appends one to the
        /// old list, which is then replaced, so entries for deleted slides drop out.
        /// </summary>
        private void refreshImages()
        {
            PowerPoint.Presentation pres = ThisAddIn.curApp().ActivePresentation;
            List<ImageInfo> newImageInfos = new List<ImageInfo>();
            foreach (PowerPoint.Slide slide in pres.Slides)
            {
                newImageInfos.Add(getImage(slide));
            }
            this.imageInfos = newImageInfos;
        }

        /// <summary>
        /// A null server list accepts every entry, a null entry is rejected, and otherwise the
        /// imageID must appear on the server.
        /// </summary>
        private bool haveImage(List<ImageInfo> imageInfosServer, ImageInfo im)
        {
            if (null == imageInfosServer) {
                return true;
            }
            if (im == null)
            {
                return false;
            }
            foreach (ImageInfo imageInfo in imageInfosServer)
            {
                if (imageInfo.imageID == im.imageID) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Rebuilds one entry per slide under lockClear, so sortImage cannot run mid-rebuild.
        /// </summary>
        private void loadImages(List<ImageInfo> imageInfosServer = null)
        {
            lock (ImageInfo.lockClear)
            {
                imageInfos.Clear();
                PowerPoint.Presentation pres = ThisAddIn.curApp().ActivePresentation;

                HashSet<String> hashSet = new HashSet<string>();
                foreach (PowerPoint.Slide slide in pres.Slides)
                {
                    ImageInfo xj = new ImageInfo();
                    xj.slide = slide;
                    if (talk_id != "")
                    {
                        // 如果属性保存有图片id
                        xj.load();
                        // 查看属性保存有图片id 是否是本来就有的 否 则保存空值
                        if (!haveImage(imageInfosServer, xj) || hashSet.Contains(xj.imageID))
                        {
                            // Duplicates are cleared too: if two slides both load id "7", the
                            // first keeps it and enters hashSet, the second gets an empty id saved
                            // back.
                            xj.imageID = "";
                            xj.save();
                        }
                        if(!Utils.isEmpty(xj.imageID)) {
                            hashSet.Add(xj.imageID);
                        }
                    }
                    else
                    {
                        // With no talk_id nothing is read back; each slide's new entry is saved as
                        // is.
                        xj.save();
                    }
                    imageInfos.Add(xj);
                }
            }
        }

        /// <summary>
        /// Deletes every slide, repeating the pass until the count reaches zero, then saves the
        /// active presentation.
        /// </summary>
        private void removeAllImages() {
            imageInfos.Clear();
            PowerPoint.Presentation pres = ThisAddIn.curApp().ActivePresentation;
            while (pres.Slides.Count>0) {
                foreach (PowerPoint.Slide slide in pres.Slides)
                {
                    slide.Delete();
                }
            }
            savePres();
        }

        /// <summary>
        /// True for records made by refresh, newXJInfo or copyXJInfo, false for blank constructor
        /// records.
        /// </summary>
        public bool isSaveLocal() {
            return haveSave;
        }

        /// <summary>
        /// True once the record is linked to a talk_id, false for null or empty.
        /// </summary>
        public bool isCreateXJ() {
            if (talk_id == null || talk_id == "")
            {
                return false;
            }
            return true;
        }


        /// <summary>
        /// True while the local flag or the global K_AUTO_SAVING value is set. Setting true writes
        /// the global at once; setting false clears it only after 200 ms, so for that span the
        /// getter still returns true through the global.
        /// </summary>
        public bool autoSaving {
            get
            {
                if (mAutoSaving) {
                    return true;
                }
                return !Utils.isEmpty(Setting.ReadGlobal("K_AUTO_SAVING"));
            }
            set
            {
                if (mAutoSaving==value)
                {
                    return;
                }
                mAutoSaving = value;
                if (mAutoSaving) {
                    Setting.WriteGlobal("K_AUTO_SAVING", "1");
                }else {
                    Utils.callByDelay(delegate() {
                        Setting.WriteGlobal("K_AUTO_SAVING", "");
                    },200);
                }
            }
        }
    }
}
