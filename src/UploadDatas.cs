/*
 * A plain holder for one upload's data with no behavior of its own; its fields are set and read
 * elsewhere.
 */
using System.Collections.Generic;

namespace XJPowerPoint
{
    /// <summary>
    /// 一次上传的数据：要上传的页、导出图片的文件夹、PPT 路径、进度窗体和完成后的回调。
    /// </summary>
    class UploadDatas
    {
        public delegate void Upload_finished();

        public List<ImageInfo> imgInfos;
        public string imgPath;
        public string delePath;
        public string pptPath;
        public Upload_finished dealFinished;
        public FormProgress fp;
    }
}
