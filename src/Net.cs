/*
 * Moves files over HTTP for the add-in. HttpDownloadImage fetches a URL on its own background
 * thread and reports the local path through a callback. HttpUploadFile posts one file
 * synchronously to IProduct's upload address and parses the JSON reply. Download and upload
 * failures come back as "" or false rather than as exceptions.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace XJPowerPoint
{
    /// <summary>
    /// 文件的下载和上传。
    /// </summary>
    class Net
    {
        public class UploadRespone
        {
            public string url;
            public int size;
            public string type;
            public int w;
            public int h;
        }

        /// <summary>
        /// 在新的后台 STA 线程下载到 savePath（为 null 时存到临时文件夹的新文件），在该线程回调
        /// done(本地路径)；失败时回调 done("")。
        /// </summary>
        public static void HttpDownloadImage(string url, Action<string> done, string savePath = null)
        {
            Thread thread = new Thread(delegate()
            {
                string path = savePath;
                try
                {
                    if (path == null)
                    {
                        path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + Path.GetExtension(new Uri(url).AbsolutePath));
                    }
                    using (WebClient client = new WebClient())
                    {
                        client.DownloadFile(url, path);
                    }
                }
                catch (Exception)
                {
                    path = "";
                }
                // done runs on this worker thread, never on the caller's, so it must move to a UI
                // thread itself before it touches controls.
                done(path);
            });
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        /// <summary>
        /// 以 multipart/form-data 上传文件到 IProduct.getUploadUrl()，从返回的 data 读出 url、size、
        /// type、w、h；任何失败返回 false。
        /// </summary>
        public static bool HttpUploadFile(out UploadRespone respone, string path)
        {
            // Created before anything can fail, so the out value is never null; its fields only
            // mean something when true is returned.
            respone = new UploadRespone();
            try
            {
                string boundary = "----" + DateTime.Now.Ticks.ToString("x");
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(IProduct.instance().getUploadUrl());
                request.Method = "POST";
                request.ContentType = "multipart/form-data; boundary=" + boundary;
                request.KeepAlive = false;
                // The body is head, then the raw file bytes, then tail: one part named "file"
                // between the opening boundary and the closing "--boundary--".
                byte[] head = Encoding.UTF8.GetBytes("--" + boundary + "\r\nContent-Disposition: form-data; name=\"file\"; filename=\"" + Path.GetFileName(path) + "\"\r\nContent-Type: application/octet-stream\r\n\r\n");
                byte[] tail = Encoding.UTF8.GetBytes("\r\n--" + boundary + "--\r\n");
                byte[] file = File.ReadAllBytes(path);
                using (Stream s = request.GetRequestStream())
                {
                    s.Write(head, 0, head.Length);
                    s.Write(file, 0, file.Length);
                    s.Write(tail, 0, tail.Length);
                }
                string text;
                using (WebResponse response = request.GetResponse())
                using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                {
                    text = reader.ReadToEnd();
                }
                JObject r = JObject.Parse(text);
                // A reply without status, or a data object lacking any of url, size, type, w or h,
                // throws on the cast or lookup and ends in the catch as false.
                if ((int)r["status"] != 1)
                {
                    return false;
                }
                JToken d = r["data"];
                respone.url = d["url"].ToString();
                respone.size = (int)d["size"];
                respone.type = d["type"].ToString();
                respone.w = (int)d["w"];
                respone.h = (int)d["h"];
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
