/*
 * Describes an image tied to a PowerPoint slide and stores each of its fields as slide data under
 * the field name plus the logged-in member id, so each member keeps a separate copy on the same
 * slide. Set slide first, then call save to write or load to read back. The static clear removes
 * those entries for every member that getMembers returns.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Office.Interop.PowerPoint;
using System.ComponentModel;

namespace XJPowerPoint
{
    class ImageInfo
    {

        private string _imageID;
        [DefaultValue("")]
        public string imageID { get { return _imageID; } set { _imageID = value; } }
        private string _url;
        [DefaultValue("")]
        public string url { get { return _url; } set { _url = value; } }
        private int _size;
        [DefaultValue(0)]
        public int size { get { return _size; } set { _size = value; } }
        private string _type;
        [DefaultValue("")]
        public string type { get { return _type; } set { _type = value; } }
        private int _w;
        [DefaultValue(0)]
        public int w { get { return _w; } set { _w = value; } }
        private int _h;
        [DefaultValue(0)]
        public int h { get { return _h; } set { _h = value; } }
        private Slide _slide;
        [DefaultValue((string)null)]
        public Slide slide { get { return _slide; } set { _slide = value; } }
        private Boolean _isUpload;
        [DefaultValue(true)]
        public Boolean isUpload { get { return _isUpload; } set { _isUpload = value; } }


        public Boolean isHide
        {
            get
            {
                if(null == slide)
                {
                    return true;
                }
                return true;
            }
        }

        static public object lockClear = new object();

        /// <summary>
        /// Deletes the six keys for each member, e.g. key "42" removes "imageID42" through "h42"; a
        /// null slide does nothing. The lock is taken only here, so it orders clear calls against
        /// one another, not against save or load.
        /// </summary>
        static public void clear(Slide sld)
        {
            if(null == sld)
            {
                return;
            }
            lock(lockClear)
            {
                foreach (KeyValuePair<string, string> pair in XJApi.LoginData.getMembers())
                {
                    OfficeSaver.deleteSliceData(sld, "imageID" + pair.Key);
                    OfficeSaver.deleteSliceData(sld, "url" + pair.Key);
                    OfficeSaver.deleteSliceData(sld, "size" + pair.Key);
                    OfficeSaver.deleteSliceData(sld, "type" + pair.Key);
                    OfficeSaver.deleteSliceData(sld, "w" + pair.Key);
                    OfficeSaver.deleteSliceData(sld, "h" + pair.Key);
                }
            }
        }
        /// <summary>
        /// Does nothing when no one is logged in or no slide is set, so save can quietly write
        /// nothing.
        /// </summary>
        private void saveProperty( string key, string v)
        {
            if(!XJInfo.current().loginInfo.isLogin() || slide == null)
            {
                return;
            }
            OfficeSaver.SaveSliceData(slide, key + XJInfo.current().loginInfo.member_id, v);
        }
        /// <summary>
        /// Numbers are written as decimal strings so load can parse them back with Int32.Parse.
        /// </summary>
        public void save()
        {
            saveProperty("imageID", imageID);
            saveProperty("url", url);
            saveProperty("size", size.ToString());
            saveProperty("type", type);
            saveProperty("w", w.ToString());
            saveProperty("h", h.ToString());
        }

        private string loadProperty(string key)
        {
            if (!XJInfo.current().loginInfo.isLogin() || slide == null)
            {
                return "";
            }
            return OfficeSaver.ReadSliceData(slide, key + XJInfo.current().loginInfo.member_id);
        }
        /// <summary>
        /// Needs slide to be set first; without it every loadProperty call returns "" and the
        /// method returns at the imageID check.
        /// </summary>
        internal void load()
        {
            if (!XJInfo.current().loginInfo.isLogin()) { return; }
            // imageID marks that data exists; when it is empty all fields keep their current
            // values.
            if(Utils.isEmpty(loadProperty("imageID"))){
                return;
            }
            // On a parse failure, fields assigned before it keep their new values and later ones
            // keep the old, e.g. a bad "w" leaves type and h unchanged.
            try
            {
                imageID = loadProperty("imageID");
                url = loadProperty("url");
                size = Int32.Parse(loadProperty("size"));
                w = Int32.Parse(loadProperty("w"));
                type = loadProperty("type");
                h = Int32.Parse(loadProperty("h"));
            }
            catch(Exception)
            {
                
            }
        }
    }
}
