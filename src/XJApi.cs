/*
 * Wraps a remote HTTP API for the PowerPoint add-in. Each public static method builds a string
 * dictionary of parameters, sends it through callApi, and turns the JSON reply into out values, a
 * bool and, optionally, a toast or message box. callApi picks one of two wire formats: a
 * form-encoded post with act and op fields, or a single "body=" JSON field. The choice depends on
 * the current IProduct and the api name. Neither transport throws; failures come back as a
 * synthetic reply with status CALL_EXCEPTION, so callers judge every outcome through isSucessFul.
 * Most calls read the member from XJInfo.current().loginInfo, so that object must be filled first.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Net;
using System.IO;
using Newtonsoft.Json.Linq;

namespace XJPowerPoint
{
    /// <summary>
    /// All members are static. The only shared state is LoginData's static set of member ids.
    /// </summary>
    class XJApi
    {

        const int NORMAL_ERROR = 1;
        const int DB_ERROR = 1000;
        const int HAS_BEEN_DELETED = 1001;
        const int HAS_THE_TITLE = 1002;
        const int HAS_PUBLISHED = 1003;

        /// <summary>
        /// This is the status put into the synthetic reply when a request throws. login compares
        /// against it to show a network-failure message instead of the server's msg. It fails
        /// isSucessFul because only 1 and 2 count as success.
        /// </summary>
        public const int CALL_EXCEPTION = -99;

        /// <summary>
        /// Holds the fields returned by checkLogin for one member. It also keeps a static set of
        /// member ids that is shared by all instances and saved in the document under
        /// LOGIN_MEMBERS.
        /// </summary>
        public class LoginData
        {

            const string KEY_MEMBER = "LOGIN_MEMBERS";

            /// <summary>
            /// Keys are member ids and values are always empty strings, so the dictionary works as
            /// an id set. Because it is static, every LoginData and every call shares it.
            /// </summary>
            private static Dictionary<string, string> members = new Dictionary<string, string>();

            private string m_member_id;
            private string m_member_name;
            private string m_member_truename;
            private string m_member_avatar;
            private string m_msg;
            private string m_belong_id;
            private int m_status;

            /// <summary>
            /// Records p's member id and ignores an empty one. It then rewrites the whole document
            /// property as the comma-joined key list; for example, after ids 12 and 34 the property
            /// holds "12,34". Indexer assignment means re-adding a known id leaves the list
            /// unchanged. The property is built only from the in-memory set, so ids stored in the
            /// document but not yet loaded by getMembers are not written.
            /// </summary>
            public static void add(LoginData p)
            {
                if (!Utils.isEmpty(p.member_id))
                {
                    XJApi.LoginData.members[p.member_id] = "";
                    string str = "";
                    foreach (var kv in XJApi.LoginData.members)
                    {
                        if (!Utils.isEmpty(str))
                        {
                            str += ",";
                        }
                        str += kv.Key;
                    }
                    OfficeSaver.SaveDocumentProperty(KEY_MEMBER, str);
                }
            }
            /// <summary>
            /// Loads the id set lazily: it reads and splits LOGIN_MEMBERS only when the in-memory
            /// set is empty. An empty property gives back the empty set. The shared static
            /// dictionary itself is returned, so a caller's changes affect later add and getMembers
            /// calls.
            /// </summary>
            public static Dictionary<string, string> getMembers()
            {

                if (XJApi.LoginData.members.Count == 0)
                {
                    string str =  OfficeSaver.ReadDocumentProperty(KEY_MEMBER);
                    if (Utils.isEmpty(str))
                    {
                        return XJApi.LoginData.members;
                    }

                    // Each comma-separated piece becomes a key. Dictionary.Add throws on a
                    // repeated id, which add never writes because it joins distinct keys.
                    string[] ss = str.Split(',');
                    foreach (string s in ss)
                    {
                        XJApi.LoginData.members.Add(s, "");
                    }

                }
                return XJApi.LoginData.members;
            }

            /// <summary>
            /// DefaultValue only annotates the property for designers and serializers. It does not
            /// initialise the backing field, which stays null until set.
            /// </summary>
            [System.ComponentModel.DefaultValue("")]
            public string member_id
            {
                get { return this.m_member_id; }
                set { this.m_member_id = value; }
            }
            [System.ComponentModel.DefaultValue("")]
            public string member_name
            {
                get { return this.m_member_name; }
                set { this.m_member_name = value; }
            }
            [System.ComponentModel.DefaultValue("")]
            public string member_truename
            {
                get { return this.m_member_truename; }
                set { this.m_member_truename = value; }
            }
            [System.ComponentModel.DefaultValue("")]
            public string member_avatar
            {
                get { return this.m_member_avatar; }
                set { this.m_member_avatar = value; }
            }
            [System.ComponentModel.DefaultValue("")]
            public string msg
            {
                get { return this.m_msg; }
                set { this.m_msg = value; }
            }
            [System.ComponentModel.DefaultValue("")]
            public string belong_id
            {
                get { return this.m_belong_id; }
                set { this.m_belong_id = value; }
            }
            [System.ComponentModel.DefaultValue("")]
            public int status
            {
                get { return this.m_status; }
                set { this.m_status = value; }
            }

            /// <summary>
            /// A member counts as logged in exactly when member_id is non-null and non-empty. login
            /// sets it only after a successful reply, so an object from a failed login reports
            /// false.
            /// </summary>
            public bool isLogin()
            {
                return member_id != null && member_id != "";
            }

            private string pathImage;
            public string imagePath
            {
                get { return this.pathImage; }
                set { this.pathImage = value; }
            }
        }


        /// <summary>
        /// Sends one api call and always yields a JObject in result: either the parsed reply or a
        /// synthetic one with msg and status. The return value is true only when a reply arrived
        /// and parsed. Callers mostly ignore it and check status instead.
        /// </summary>
        private static bool callApi(String api, Dictionary<String, String> apiParams, out JObject result)
        {
            // The version check is routed to callNewApi whatever the product.
            if ( IProduct.instance().isXJNew() || api == "getCurPPTVerion")
            {
                return callNewApi(api, apiParams, out result);
            }
            else
            {
                string recstr = "";
                HttpWebRequest request = null;
                HttpWebResponse response = null;

                try
                {
                    // In this older format every api shares one endpoint, getServerUrl(null). The
                    // operation is chosen by the op field rather than by the URL.
                    request = (HttpWebRequest)WebRequest.Create(IProduct.instance().getServerUrl(null));
                    request.Method = "POST";
                    request.ContentType = "application/x-www-form-urlencoded";
                    request.KeepAlive = false;
                    request.ProtocolVersion = HttpVersion.Version10;
                    request.UserAgent = "Mozilla/4.0 (compatible; MSIE 8.0; Windows NT 5.1; Trident/4.0; Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.1; SV1) ; .NET CLR 2.0.50727; .NET CLR 3.0.04506.648; .NET CLR 3.5.21022)";

                    string param = "";

                    // These two keys are written into the caller's own dictionary, so after the
                    // call it also contains act and op. For example, {member_id: "7"} sent to
                    // checkLogin yields a body such as member_id=7&act=pptapi&op=checkLogin.
                    apiParams["act"] = "pptapi";
                    apiParams["op"] = api;
                    // Only values are percent-escaped with Uri.EscapeDataString; keys go in
                    // unchanged. A null value becomes "key=" with nothing after it.
                    foreach (var item in apiParams)
                    {
                        if (param != "")
                        {
                            param += "&";
                        }
                        param += item.Key;
                        param += "=";
                        if (item.Value != null)
                        {
                            param += Uri.EscapeDataString(item.Value);
                        }
                        else
                        {
                            param += "";
                        }
                    }

                    Stream writer = request.GetRequestStream();
                    // The form body is written in GB2312, while the reply below is decoded as
                    // UTF-8. Closing the writer completes the request body before GetResponse is
                    // called.
                    StreamWriter _streamWriter = new StreamWriter(writer, Encoding.GetEncoding("gb2312"));
                    _streamWriter.Write(param);
                    _streamWriter.Close();


                    response = (HttpWebResponse)request.GetResponse();
                    Stream s = response.GetResponseStream();
                    StreamReader reader = new StreamReader(s, Encoding.GetEncoding("utf-8"));
                    recstr = reader.ReadToEnd();
                    recstr = ToGB2312(recstr);

                    reader.Close();
                    s.Close();

                    // A reply that is not valid JSON throws here and is handled like a network
                    // failure, with status CALL_EXCEPTION.
                    result = JObject.Parse(recstr);
                }
                catch (System.Exception ex)
                {
                    // The synthetic reply carries the same msg and status keys as a server reply.
                    // Callers can therefore read r["msg"] and r["status"] without checking the
                    // return value.
                    result = new JObject();
                    result["msg"] = ex.Message;
                    result["status"] = CALL_EXCEPTION;
                    if (request != null)
                    {
                        request.Abort();
                    }
                    if (response != null)
                    {
                        response.Close();
                        response = null;
                    }
                    return false;
                }

                // The success path releases the request and response too. The catch block does the
                // same before returning false.
                if (request != null)
                {
                    request.Abort();
                }
                if (response != null)
                {
                    response.Close();
                    response = null;
                }

                return true;

            }
        }
        /// <summary>
        /// Posts a single form field named body to the api-specific URL from getServerUrl(api). Its
        /// value is a JSON object with api set to "ppt_" plus the name, and one property per
        /// parameter. Unlike callApi, it does not add act or op to the caller's dictionary.
        /// Exceptions produce the same CALL_EXCEPTION reply as the older path.
        /// </summary>
        private static bool callNewApi(String api, Dictionary<String, String> apiParams, out JObject result)
        {
            string recstr = "";

            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(IProduct.instance().getServerUrl(api));
                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";

                string param = "body=";

                JObject jb = new JObject();

                jb["api"] = "ppt_" + api;
                foreach (var kv in apiParams)
                {
                    // Each value is percent-escaped before it goes into the JSON, so the server
                    // receives escaped strings inside JSON; for example, a title "a b" is sent as
                    // "a%20b". A null value becomes an empty string.
                    if (kv.Value != null)
                        jb[kv.Key] = Uri.EscapeDataString(kv.Value);
                    else
                        jb[kv.Key] = "";
                }
                // JObject.ToString produces indented JSON, and removing CR LF keeps the body on
                // one line, e.g. body={  "api": "ppt_getLabels",  "member_id": "7"}. The JSON as a
                // whole is not percent-escaped.
                param += jb.ToString();
                param = param.Replace("\r\n", "");


                Stream writer = request.GetRequestStream();
                StreamWriter _streamWriter = new StreamWriter(writer, Encoding.GetEncoding("gb2312"));
                _streamWriter.Write(param);
                _streamWriter.Close();

                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                Stream s = response.GetResponseStream();
                StreamReader reader = new StreamReader(s, Encoding.GetEncoding("utf-8"));
                recstr = reader.ReadToEnd();
                recstr = ToGB2312(recstr);

                reader.Close();
                s.Close();

                result = JObject.Parse(recstr);
            }
            catch (System.Exception ex)
            {
                result = new JObject();
                result["msg"] = ex.Message;
                result["status"] = CALL_EXCEPTION;
                return false;
            }


            return true;
        }


        public static string ToGB2312(string source)
        {
            return new Regex(@"\\u([0-9A-F]{4})", RegexOptions.IgnoreCase | RegexOptions.Compiled)
                .Replace(
                    source,
                    x => string.Empty + Convert.ToChar(Convert.ToUInt16(x.Result("$1"), 16)));
        }


        /// <summary>
        /// A status of 1 or 2 means success; any other value, including CALL_EXCEPTION, is failure.
        /// int.Parse throws if status is missing or not numeric, and that exception reaches the
        /// caller.
        /// </summary>
        private static bool isSucessFul(JObject r)
        {
            return int.Parse(r["status"].ToString()) == 1 || int.Parse(r["status"].ToString()) == 2;
        }

        /// <summary>
        /// Shows msg as a toast only when show is true. The api methods pass their showErrMsg flag
        /// through here.
        /// </summary>
        private static void showMsg(string msg, bool show)
        {
            if (show)
                Utils.showToast(msg, null);
        }

        // api
        // 登录
        public static bool login(string moblile, string passwords, out LoginData data, bool showErrMsg = false)
        {
            // Posts the mobile and password to checkLogin and always returns a new LoginData in
            // data. Its msg and status are copied even on failure, so callers can inspect why it
            // failed. callApi's return value is not read; a transport failure shows up as status
            // CALL_EXCEPTION. belong_id is not set here.
            Dictionary<string, string> apiParams = new Dictionary<string, string>();
            apiParams["member_mobile"] = moblile;
            apiParams["member_passwd"] = passwords;

            data = new LoginData();

            JObject r;
            callApi("checkLogin", apiParams, out r);
            data.msg = r["msg"].ToString();
            data.status = (int)r["status"];
            if (!isSucessFul(r))
            {
                // A transport failure gets a fixed network-failure text. A server refusal shows
                // the server's own msg.
                if (data.status == CALL_EXCEPTION)
                {
                    showMsg("网络连接失败", showErrMsg);
                    return false;
                }
                else
                {
                    showMsg(r["msg"].ToString(), showErrMsg);
                    return false;
                }
            }

            data.member_id = r["data"]["member_id"].ToString();
            data.member_name=r["data"]["member_name"].ToString();
            data.member_truename = r["data"]["member_truename"].ToString();
            data.member_avatar = r["data"]["member_avatar"].ToString();
            // A non-empty avatar is kept as sent for the newer product and prefixed with
            // getImageUrl() for the older one. An empty avatar becomes a default head image under
            // getBaseUrl(), with a different path for each product.
            if (!Utils.isEmpty(data.member_avatar))
            {
                if (IProduct.instance().isXJNew())
                {
                    data.member_avatar = r["data"]["member_avatar"].ToString();
                }
                else
                {
                    data.member_avatar = IProduct.instance().getImageUrl() + r["data"]["member_avatar"].ToString();
                }
            }
            else
            {
                if (IProduct.instance().isXJNew())
                {
                    data.member_avatar = IProduct.instance().getBaseUrl() + "Public/xj/pc/images/head_image.png";
                }
                else
                {
                    data.member_avatar = IProduct.instance().getBaseUrl() + "data/resource/assets/talk/img/head_image.png";
                }
            }

            return true;
        }

        /// <summary>
        /// Saves cur's course data. With saveImage the api is saveTalk, and img_list is the
        /// comma-joined ids from getImageInfos50(). Without it the api is saveTalkInfo and img_list
        /// is empty. Member and belong ids come from the current login, not from cur. On success
        /// the server's talk_id is written back into cur, which gives a newly saved course its id.
        /// </summary>
        public static bool saveXJInfo(XJInfo cur, bool saveImage = true, bool showErrMsg = true)
        {
            if (null == cur)
            {
                return false;
            }

            string api = "saveTalkInfo";
            string imageids = "";
            if (saveImage)
            {
                api = "saveTalk";
                List<ImageInfo> lls = cur.getImageInfos50();
                foreach (ImageInfo img in lls)
                {
                    // Images without an id are skipped. saveImageInfo is what assigns ids, so it
                    // must have succeeded for an image to be listed.
                    if (img.imageID == null || img.imageID == "")
                        continue;
                    if (imageids != "")
                    {
                        imageids += ",";
                    }
                    imageids += img.imageID.ToString();
                }
            }


            string labelids = "";
            // Only label keys are sent; for example, labels {"3":"x","9":"y"} give label_list
            // "3,9".
            foreach (KeyValuePair<string, string> item in cur.labels)
            {
                if (labelids != "")
                {
                    labelids += ",";
                }
                labelids += item.Key;
            }

            Dictionary<string, string> apiParams = new Dictionary<string, string>();
            apiParams["member_id"] = XJInfo.current().loginInfo.member_id;
            apiParams["belong_id"] = XJInfo.current().loginInfo.belong_id;
            apiParams["talk_id"] = cur.talk_id;
            apiParams["title"] = cur.title;
            apiParams["intro"] = cur.introduction;
            apiParams["class_id"] = cur.class_id;
            apiParams["img_list"] = imageids;
            apiParams["label_list"] = labelids;
            apiParams["content"] = cur.content;
            apiParams["header_image"] = cur.header_image;
            apiParams["new_state"] = "1";
            JObject r;
            callApi(api, apiParams, out r);
            // On failure cur is left unchanged and the server msg is shown if showErrMsg is set.
            if (!isSucessFul(r))
            {
                showMsg(r["msg"].ToString(), showErrMsg);
                return false;
            }
            cur.talk_id = r["data"]["talk_id"].ToString();

            return true;
        }

        /// <summary>
        /// Registers one image's size, url and any existing image_id with saveImage, then stores
        /// the id from data.id into info.imageID. A null info or a missing login is reported
        /// through showMsg. A server failure returns false without any message.
        /// </summary>
        public static bool saveImageInfo(ImageInfo info, bool showErrMsg = true)
        {
            if (null == info)
            {
                showMsg("图片信息为空!", showErrMsg);
                return false;
            }


            if (!XJInfo.current().loginInfo.isLogin())
            {
                showMsg("请先登录!", showErrMsg);
                return false;
            }

            Dictionary<string, string> apiParams = new Dictionary<string, string>();
            apiParams["member_id"] = XJInfo.current().loginInfo.member_id;
            apiParams["belong_id"] = XJInfo.current().loginInfo.belong_id;
            apiParams["size"] = info.size.ToString();
            apiParams["url"] = info.url;
            apiParams["image_id"] = info.imageID;
            JObject r;
            callApi("saveImage", apiParams, out r);

            if (!isSucessFul(r))
            {
                return false;
            }

            info.imageID = r["data"]["id"].ToString();

            return true;
        }

        /// <summary>
        /// Fetches the member's labels as id to name. labels starts empty, so every failure path
        /// returns a usable dictionary. The marker NO_SHOW_LABELS instead sets labels to null and
        /// still returns true, so callers must handle a null dictionary on success.
        /// </summary>
        public static bool getTags(out Dictionary<string, string> labels, bool showErrMsg = true)
        {
            labels = new Dictionary<string, string>();
            if (!XJInfo.current().loginInfo.isLogin())
            {
                showMsg("请先登录!", showErrMsg);
                return false;
            }

            Dictionary<string, string> apiParams = new Dictionary<string, string>();
            apiParams["member_id"] = XJInfo.current().loginInfo.member_id;
            apiParams["belong_id"] = XJInfo.current().loginInfo.belong_id;
            JObject r;
            callApi("getLabels", apiParams, out r);
            if (!isSucessFul(r))
            {
                showMsg(r["msg"].ToString(), showErrMsg);
                return false;
            }


            string str = r["data"].ToString();
            if (str == "NO_SHOW_LABELS")
            {
                labels = null;
                return true;
            }
            // Otherwise data is an array of {label_id, name} objects. Dictionary.Add throws if two
            // entries share a label_id.
            JArray array = JArray.Parse(r["data"].ToString());

 
            for (int i = 0; i < array.Count; i++)
            {
                r = JObject.Parse(array[i].ToString());
                labels.Add(r["label_id"].ToString(), r["name"].ToString());
            }
            return true;

        }

        /// <summary>
        /// Creates a label named labelName and returns the whole data value, as a string, as the
        /// new id. id stays empty on every failure path.
        /// </summary>
        public static bool addLabel(out string id, string labelName, bool showErrMsg = true)
        {
            id = "";
            if (!XJInfo.current().loginInfo.isLogin())
            {
                showMsg("请先登录!", showErrMsg);
                return false;
            }

            Dictionary<string, string> apiParams = new Dictionary<string, string>();
            apiParams["member_id"] = XJInfo.current().loginInfo.member_id;
            apiParams["belong_id"] = XJInfo.current().loginInfo.belong_id;
            apiParams["label_name"] = labelName;
            JObject r;
            callApi("addLabel", apiParams, out r);

 
            if (!isSucessFul(r))
            {
                showMsg(r["msg"].ToString(), showErrMsg);

                return false;
            }


            id = r["data"].ToString();
            return true;

        }

        /// <summary>
        /// Requests a URL for the current course's talk_id. No login check is made here, unlike
        /// getLoginQR, so an empty member_id is sent as it is. The newer product returns the full
        /// URL as data; the older one returns data.url, which is appended to getUploadUrl().
        /// </summary>
        public static bool getMobileRecordQR(out string url, bool showErrMsg = true)
        {
            url = "";

            Dictionary<string, string> apiParams = new Dictionary<string, string>();
            apiParams["member_id"] = XJInfo.current().loginInfo.member_id;
            apiParams["talk_id"] = XJInfo.current().talk_id;
            JObject r;
            callApi("getMobileRecordQR", apiParams, out r);

            if (!isSucessFul(r))
            {
                showMsg(r["msg"].ToString(), showErrMsg);

                return false;
            }


            if (IProduct.instance().isXJNew())
            {
                url = r["data"].ToString();
            }
            else
            {
                url = IProduct.instance().getUploadUrl() + r["data"]["url"].ToString();
            }

            return true;
        }
        /// <summary>
        /// Same request and URL handling as getMobileRecordQR, but it does not call the server
        /// until a member is logged in.
        /// </summary>
        public static bool getLoginQR(out string url, bool showErrMsg = true)
        {
            url = "";
            if (!XJInfo.current().loginInfo.isLogin())
            {
                showMsg("请先登录!", showErrMsg);
                return false;
            }

            Dictionary<string, string> apiParams = new Dictionary<string, string>();
            apiParams["member_id"] = XJInfo.current().loginInfo.member_id;
            apiParams["talk_id"] = XJInfo.current().talk_id;
            JObject r;
            callApi("getLoginQR", apiParams, out r);

            if (!isSucessFul(r))
            {
                showMsg(r["msg"].ToString(), showErrMsg);

                return false;
            }


            if (IProduct.instance().isXJNew())
            {
                url = r["data"].ToString();
            }
            else
            {
                url = IProduct.instance().getUploadUrl() + r["data"]["url"].ToString();
            }

            return true;
        }

        /// <summary>
        /// Returns class id to name. On success it always holds two fixed XJInfo entries, the
        /// editing class and the no-class entry, followed by the server's classes. A failure leaves
        /// classes empty, and a server class id equal to a fixed id makes Add throw.
        /// </summary>
        public static bool getTalkclasses(out Dictionary<string, string> classes, bool showErrMsg = true)
        {
            classes = new Dictionary<string, string>();

            if (!XJInfo.current().loginInfo.isLogin())
            {
                showMsg("请先登录!", showErrMsg);
                return false;
            }

            Dictionary<string, string> apiParams = new Dictionary<string, string>();
            apiParams["member_id"] = XJInfo.current().loginInfo.member_id;
            apiParams["belong_id"] = XJInfo.current().loginInfo.belong_id;
            JObject r;
            callApi("getTalkclass", apiParams, out r);
            if (!isSucessFul(r))
            {
                showMsg(r["msg"].ToString(), showErrMsg);
                return false;
            }

            JArray array = JArray.Parse(r["data"].ToString());
            classes.Add(XJInfo.CLASS_TYPE_EDITING, XJInfo.CLASS_TYPE_EDITING_NAME);
            classes.Add(XJInfo.CLASS_TYPE_NOT_CLASS, XJInfo.CLASS_TYPE_NOT_CLASS_NAME);
            for (int i = 0; i < array.Count; i++)
            {
                r = JObject.Parse(array[i].ToString());
                classes.Add(r["class_id"].ToString(), r["class_name"].ToString());
            }
            return true;
        }

        /// <summary>
        /// Fetches a list of stored files. start_pos and size are passed through unchanged;
        /// class_id and search_file are sent as empty strings when omitted. data carries total,
        /// which is parsed into the out value, and xj_ppts, whose entries become StoreData items.
        /// </summary>
        public static bool getTalkStores(out List<StoreData> storeDatas, out int total, int start_pos, int size, string class_id = "", string search_file = "", bool showErrMsg = true)
        {
            storeDatas = new List<StoreData>();
            total = 0;

            if (!XJInfo.current().loginInfo.isLogin())
            {
                showMsg("请先登录!", showErrMsg);
                return false;
            }

            Dictionary<string, string> apiParams = new Dictionary<string, string>();
            apiParams["member_id"] = XJInfo.current().loginInfo.member_id;
            apiParams["belong_id"] = XJInfo.current().loginInfo.belong_id;
            apiParams["start_pos"] = start_pos.ToString();
            apiParams["size"] = size.ToString();
            apiParams["class_id"] = class_id;
            apiParams["search_file"] = search_file;

            JObject r;
            callApi("getXjStores", apiParams, out r);
            if (!isSucessFul(r))
            {
                showMsg(r["msg"].ToString(), showErrMsg);
                return false;
            }
            JObject d = JObject.Parse(r["data"].ToString());
            total = int.Parse(d["total"].ToString());

            JArray array = JArray.Parse(d["xj_ppts"].ToString());
            for (int i = 0; i < array.Count; i++)
            {
                r = JObject.Parse(array[i].ToString());
                StoreData sd = new StoreData();
                sd.class_id = r["class_id"].ToString();
                sd.class_name = r["class_name"].ToString();
                sd.talk_id = r["talk_id"].ToString();
                sd.url = r["url"].ToString();
                sd.title = r["title"].ToString();
                // If size is missing or not numeric, TryParse fails and sd.size is not assigned;
                // nothing is thrown.
                string size_str = r["size"].ToString();
                int size_int = 0;
                if (int.TryParse(size_str, out size_int))
                {
                    sd.size = size_int;
                }
                  
                storeDatas.Add(sd);
            }


            return true;
        }

        /// <summary>
        /// Links an uploaded file's url and size to the current course. Checks run in order: login,
        /// then a created course via isCreateXJ, then a non-empty url, each with its own message.
        /// Only talk_id, url and size are sent, with no member id.
        /// </summary>
        public static bool saveTalkStore(string url, int size, bool showErrMsg = true)
        {
            if (!XJInfo.current().loginInfo.isLogin())
            {
                showMsg("请先登录!", showErrMsg);
                return false;
            }

            if( !XJInfo.current().isCreateXJ() )
            {
                showMsg("请先创建课程!", showErrMsg);
                return false;
            }

            if (Utils.isEmpty(url))
            {
                showMsg("请先上传ppt到课程库", showErrMsg);
                return false;
            }


            Dictionary<string, string> apiParams = new Dictionary<string, string>();
            apiParams["talk_id"] = XJInfo.current().talk_id;
            apiParams["url"] = url;
            apiParams["size"] = size.ToString();
            JObject r;
            callApi("saveXjStore", apiParams, out r);
            if (!isSucessFul(r))
            {
                showMsg(r["msg"].ToString(), showErrMsg);
                return false;
            }


            return true;
        }
        /// <summary>
        /// Reports the given MAC address, the Windows name and the host application's Version. It
        /// shows nothing and returns only whether the server replied with success.
        /// </summary>
        public static bool downloadCount(string macAddr)
        {
            Dictionary<string, string> apiParams = new Dictionary<string, string>();
            apiParams["mac_addr"] = macAddr;
            apiParams["window_version"] = Utils.getWindowSystemName();
            apiParams["office_version"] = ThisAddIn.curApp().Version;
            JObject r;
            callApi("xjDownloadCount", apiParams, out r);
            if (!isSucessFul(r))
            {
                return false;
            }


            return true;
        }

        /// <summary>
        /// Loads a course by talk_id into a fresh XJInfo. An empty talk_id returns true with the
        /// blank object and makes no request, and a data value of "[]" does the same. The return
        /// value alone does not tell these cases from a blank course. Any failure inside the try
        /// resets xj to a blank object and returns false.
        /// </summary>
        public static bool getXJInfo(out XJInfo xj, string talk_id, bool showErrMsg = true)
        {
            xj = new XJInfo();
            if (Utils.isEmpty(talk_id))
            {
                return true;
            }

            Dictionary<string, string> apiParams = new Dictionary<string, string>();

            apiParams["talk_id"] = talk_id;
            apiParams["member_id"] = XJInfo.current().loginInfo.member_id;
            apiParams["belong_id"] = XJInfo.current().loginInfo.belong_id;

            JObject r;
            callApi("talkDetail", apiParams, out r);
            if (!isSucessFul(r))
            {
                showMsg(r["msg"].ToString(), showErrMsg);
                return false;
            }

            try
            {
                string str = r["data"].ToString();
                if (str == "[]")
                { //返回为空，表示删除
                    return true;
                }
                JObject data = JObject.Parse(str);
                // talk_id is taken from the argument, not from the reply, and only after the "[]"
                // case has returned.
                xj.talk_id = talk_id;
                xj.title = data["title"].ToString();
                xj.class_id = data["class_id"].ToString();
                xj.content = data["content"].ToString();
                xj.header_image = data["header_image"].ToString();
                xj.image_url = data["image_url"].ToString();
                xj.introduction = data["introduction"].ToString();
                xj.isdel = data["isdel"].ToString();
                xj.issend = data["issend"].ToString();

                JArray array = JArray.Parse(data["labels"].ToString());

                for (int i = 0; i < array.Count; i++)
                {
                    JObject item = JObject.Parse(array[i].ToString());
                    xj.labels.Add(item["label_id"].ToString(), item["name"].ToString());
                }


                // getImageInfos() is cleared first, so the server's images replace any existing
                // list. Each entry supplies image_id, and image_pathname becomes url.
                array = JArray.Parse(data["images"].ToString());

                xj.getImageInfos().Clear();
                for (int i = 0; i < array.Count; i++)
                {
                    JObject item = JObject.Parse(array[i].ToString());
                    ImageInfo imageInfo = new ImageInfo();
                    imageInfo.imageID = item["image_id"].ToString();
                    imageInfo.url = item["image_pathname"].ToString();
                    xj.getImageInfos().Add(imageInfo);
                }


                // state is read last; if it is missing, the catch discards everything read so far.
                xj.state = data["state"].ToString();
                return true;
            }
            catch (Exception)
            {
                xj = new XJInfo();
                return false;
            }
        }

        /// <summary>
        /// Asks the server whether the current course may upload. Without a login it returns false
        /// with msg set. If no course has been created yet, it returns true without any request.
        /// After a successful reply, data "1" means allowed; any other data returns false with the
        /// server msg in msg but, unlike the error path, shows no toast.
        /// </summary>
        public static bool canUpload(out string msg, bool showErrMsg = true)
        {
            msg = "";
            if (!XJInfo.current().loginInfo.isLogin())
            {
                msg = "请先登录!";
                showMsg("请先登录!", showErrMsg);
                return false;
            }
              
            if( !XJInfo.current().isCreateXJ() )
            {
                return true;
            }

            Dictionary<string, string> apiParams = new Dictionary<string, string>();

            apiParams["talk_id"] = XJInfo.current().talk_id;
            apiParams["member_id"] = XJInfo.current().loginInfo.member_id;
            apiParams["belong_id"] = XJInfo.current().loginInfo.belong_id;

            JObject r;
            callApi("canUpload", apiParams, out r);
            if (!isSucessFul(r))
            {
                msg = r["msg"].ToString();
                showMsg(r["msg"].ToString(), showErrMsg);
                return false;
            }

            if (r["data"].ToString() == "1")
                return true;


            msg = r["msg"].ToString();


            return false;

        }

        /// <summary>
        /// Asks canSaveTalkInfo whether xj's talk_id and title can be saved for the current member.
        /// The local checks, login and null xj, use toasts. Server refusals, whether a failed
        /// status or data other than "1", use Utils.showMsgBoxRead. msg receives the text in every
        /// false case.
        /// </summary>
        public static bool canSaveXJ(out string msg, XJInfo xj, bool showErrMsg = true)
        {
            msg = "";
            if (!XJInfo.current().loginInfo.isLogin())
            {
                msg = "请先登录!";
                showMsg("请先登录!", showErrMsg);
                return false;
            }

            if (null == xj)
            {
                msg = "信息不能为空!";
                showMsg("信息不能为空!", showErrMsg);
                return false;
            }

            Dictionary<string, string> apiParams = new Dictionary<string, string>();

            apiParams["talk_id"] = xj.talk_id;
            apiParams["member_id"] = XJInfo.current().loginInfo.member_id;
            apiParams["belong_id"] = XJInfo.current().loginInfo.belong_id;
            apiParams["title"] = xj.title;

            JObject r;
            callApi("canSaveTalkInfo", apiParams, out r);
            if (!isSucessFul(r))
            {
                msg = r["msg"].ToString();
                if (showErrMsg)
                {
                    Utils.showMsgBoxRead(msg);
                }
                return false;
            }

            if (r["data"].ToString() == "1")
                return true;


            msg = r["msg"].ToString();

            if (showErrMsg)
            {
                Utils.showMsgBoxRead(msg);
            }

            return false;
        }

        /// <summary>
        /// Holder for an update's md5, url and version. getUpdateVersion fills the namespace-level
        /// XJPowerPoint.UpdateData rather than this nested type.
        /// </summary>
        public class UpdateData
        {
            public string md5;
            public string url;
            public string version;

        }
        /// <summary>
        /// Asks for the latest version, sending the version stored under K_VERSION plus the product
        /// type and system type. The name check in callApi sends it through callNewApi every time.
        /// It shows no message on failure. On success md5_code, file and version_no fill ud.
        /// </summary>
        public static bool getUpdateVersion(out XJPowerPoint.UpdateData ud)
        {
            ud = new XJPowerPoint.UpdateData();
            Dictionary<string, string> apiParams = new Dictionary<string, string>();

            apiParams["cur_version"] = Setting.Read("K_VERSION");
            apiParams["type"] = IProduct.instance().getType();
            apiParams["system_type"] = IProduct.instance().getSystemType();
            JObject r;
            callApi("getCurPPTVerion", apiParams, out r);
            if (!isSucessFul(r))
            {
  
                return false;
            }
            string str = r["data"].ToString();

            JObject data = JObject.Parse(str);
            ud.md5 = data["md5_code"].ToString();
            ud.url = data["file"].ToString();
            // A relative file path is made absolute with getVersionBaseUrl(); for example,
            // "pkg/setup.zip" becomes that base plus "pkg/setup.zip". Values starting with http,
            // which includes https, are kept as they are.
            if (!ud.url.StartsWith("http"))
            {
                ud.url = IProduct.instance().getVersionBaseUrl() + ud.url;
            }
            ud.version = data["version_no"].ToString();
            return true;
 
        }

        /// <summary>
        /// Lists the companies of the logged-in member, sending loginInfo.member_name as the mobile
        /// parameter. Server failures go to a message box when showErrMsg is set. A data value of
        /// "[]" returns true with an empty list; otherwise data.list holds one object per company.
        /// </summary>
        public static bool getMemberCompList(out List<XJPowerPoint.enterprise.Company> comList, bool showErrMsg = true)
        {
            comList = new List<XJPowerPoint.enterprise.Company>();
            if (!XJInfo.current().loginInfo.isLogin())
            {
                showMsg("请先登录!", showErrMsg);
                return false;
            }

            Dictionary<string, string> apiParams = new Dictionary<string, string>();
            apiParams["mobile"] = XJInfo.current().loginInfo.member_name;

            JObject r;
            callApi("getMemberCompList", apiParams, out r);
            if (!isSucessFul(r))
            {
                if (showErrMsg)
                {
                    Utils.showMsgBoxRead(r["msg"].ToString());
                }
                return false;
            }
            string str = r["data"].ToString();
            if (str == "[]")
            { 
                return true;
            }
            JObject d = JObject.Parse(str);
            JArray array = JArray.Parse(d["list"].ToString());

            for (int i = 0; i < array.Count; i++)
            {
                r = JObject.Parse(array[i].ToString());
                XJPowerPoint.enterprise.Company cm = new enterprise.Company();
                // can_edit "0" gives false, and every other value, including an empty string,
                // gives true.
                cm.canEdit = r["can_edit"].ToString() == "0" ? false : true;
                cm.company_name = r["company_name"].ToString();
                cm.member_avatar = r["member_avatar"].ToString();
                cm.member_id = r["member_id"].ToString();
                cm.member_old_login_time = r["member_old_login_time"].ToString();
                cm.p1_id = r["p1_id"].ToString();
                cm.role_name = r["role_name"].ToString();
                cm.member_name = r["member_name"].ToString();
                cm.member_truename = r["member_truename"].ToString();
                comList.Add(cm);
            }
            return true;

        }
    }
}
