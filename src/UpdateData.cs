/*
 * Holds an update's url, md5 value and version string, each marked with an empty default.
 */
using System.ComponentModel;

namespace XJPowerPoint
{
    public class UpdateData
    {
        [DefaultValue("")]
        public string url { get; set; }

        [DefaultValue("")]
        public string md5 { get; set; }

        [DefaultValue("")]
        public string version { get; set; }
    }
}
