/*
 * Holds one stored item's title, talk and class identifiers, url and size, and reports a class
 * name that, when none was set, is chosen from the class id.
 */
using System.ComponentModel;

namespace XJPowerPoint
{
    public class StoreData
    {
        private string mclass_name = "";

        [DefaultValue("")]
        public string title { get; set; }

        [DefaultValue("")]
        public string talk_id { get; set; }

        [DefaultValue("")]
        public string class_id { get; set; }
        
        public string class_name {
            get
            {
                if (!Utils.isEmpty(mclass_name)) return mclass_name;

                // Ids other than the editing and not-class types give an empty string rather than
                // null.
                if (class_id == XJInfo.CLASS_TYPE_EDITING) return XJInfo.CLASS_TYPE_EDITING_NAME;
                else if (class_id == XJInfo.CLASS_TYPE_NOT_CLASS) return XJInfo.CLASS_TYPE_NOT_CLASS_NAME;
                else return "";
            }
            set
            {
                mclass_name = value;
            }
        }

        [DefaultValue("")]
        public string url { get; set; }

        [DefaultValue(0)]
        public int size { get; set; }
    }
}
