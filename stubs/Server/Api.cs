// Stand-in for the course server: the API operations on POST index.php.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using QRCoder;
using Params = System.Collections.Generic.Dictionary<string, string>;

namespace CourseServerStandIn;

// A refused request: status and Chinese message
class ApiError : Exception
{
    public readonly int Status;

    public ApiError(string msg, int status = 0) : base(msg)
    {
        Status = status;
    }
}

public partial class CourseServer
{
    // Parses either transport and runs the operation
    string Api(string body)
    {
        var p = new Params();
        string op = null;
        string json = body.StartsWith("body=") ? body.Substring(5).Trim() : "";
        if (json.StartsWith("{"))
        {
            foreach (JProperty prop in JObject.Parse(json).Properties())
            {
                p[prop.Name] = Uri.UnescapeDataString((string)prop.Value ?? "");
            }
            op = Get(p, "api");
            op = op.StartsWith("ppt_") ? op.Substring(4) : op;
        }
        else
        {
            foreach (string pair in body.Split('&'))
            {
                int eq = pair.IndexOf('=');
                if (eq > 0)
                {
                    p[pair.Substring(0, eq)] = Uri.UnescapeDataString(pair.Substring(eq + 1));
                }
            }
            if (Get(p, "act") == "pptapi")
            {
                op = Get(p, "op");
            }
        }
        try
        {
            return Json(Call(op, p));
        }
        catch (ApiError e)
        {
            return Json(new { status = e.Status, msg = e.Message });
        }
    }

    JObject Call(string op, Params p)
    {
        switch (op)
        {
            case "checkLogin": return CheckLogin(p);
            case "getMemberCompList": return GetMemberCompList(p);
            case "getTalkclass": return GetTalkclass(p);
            case "getLabels": return GetLabels(p);
            case "addLabel": return AddLabel(p);
            case "canSaveTalkInfo": return CanSaveTalkInfo(p);
            case "saveTalkInfo": return SaveTalk(p, false);
            case "saveTalk": return SaveTalk(p, true);
            case "talkDetail": return TalkDetail(p);
            case "canUpload": return CanUpload(p);
            case "saveImage": return SaveImage(p);
            case "getXjStores": return GetXjStores(p);
            case "saveXjStore": return SaveXjStore(p);
            case "getLoginQR": return MakeQr(p, false);
            case "getMobileRecordQR": return MakeQr(p, true);
            case "xjDownloadCount": return Ok(new { count = ++db.Downloads });
            case "getCurPPTVerion": return GetCurPPTVerion();
            default: throw new ApiError("未知接口");
        }
    }

    static string Get(Params p, string key)
    {
        string value;
        return p.TryGetValue(key, out value) ? value : "";
    }

    static JObject Ok(object data, string msg = "操作成功")
    {
        return new JObject { { "status", 1 }, { "msg", msg }, { "data", data as JToken ?? JToken.FromObject(data) } };
    }

    Member Caller(Params p)
    {
        string id = Get(p, "member_id");
        return db.Members.Find(m => m.Id == id) ?? throw new ApiError("请先登录");
    }

    // The caller's space: the enterprise in belong_id, else the member's own
    string Space(Params p)
    {
        Member m = Caller(p);
        string belong = Get(p, "belong_id");
        if (belong == "" || belong == m.Id)
        {
            return m.Id;
        }
        Enterprise e = db.Enterprises.Find(x => x.Id == belong);
        if (e == null || !e.Members.Exists(r => r.MemberId == m.Id))
        {
            throw new ApiError("无权访问该企业");
        }
        return e.Id;
    }

    Talk FindTalk(string id)
    {
        return db.Talks.Find(t => t.Id == id) ?? throw new ApiError("课程不存在");
    }

    // A course that must lie in the given space
    Talk OwnTalk(string id, string space, string refusal)
    {
        Talk t = FindTalk(id);
        if (t.Space != space)
        {
            throw new ApiError(refusal);
        }
        return t;
    }

    void CheckTitle(string space, string talkId, string title)
    {
        if (title == "")
        {
            throw new ApiError("标题不能为空");
        }
        if (db.Talks.Exists(t => t.Space == space && t.Id != talkId && t.Title == title))
        {
            throw new ApiError("该标题已存在", 1002);
        }
    }

    // Ids from a comma-separated list that are among the valid ones
    static List<string> KeepIds(string csv, IEnumerable<string> valid)
    {
        return csv.Split(',').Select(x => x.Trim()).Where(valid.Contains).Distinct().ToList();
    }

    JObject CheckLogin(Params p)
    {
        string mobile = Get(p, "member_mobile"), pass = Get(p, "member_passwd");
        Member m = db.Members.Find(x => mobile != "" && x.Mobile == mobile && x.Password == pass)
            ?? throw new ApiError("账号或密码错误");
        var data = new { member_id = m.Id, member_name = m.Name, member_truename = m.Truename, member_avatar = m.Avatar };
        return Ok(data, "登录成功");
    }

    // The client sends the member's name in "mobile"
    JObject GetMemberCompList(Params p)
    {
        string name = Get(p, "mobile");
        Member m = db.Members.Find(x => x.Name == name) ?? throw new ApiError("用户不存在");
        var list = new JArray();
        foreach (Enterprise e in db.Enterprises)
        {
            Role r = e.Members.Find(x => x.MemberId == m.Id);
            if (r != null)
            {
                list.Add(JObject.FromObject(new
                {
                    member_id = e.Id, p1_id = m.Id, company_name = e.Name, member_avatar = e.Avatar,
                    member_old_login_time = "2024-01-01 08:00:00", role_name = r.RoleName,
                    member_name = e.Name, member_truename = e.Name, can_edit = r.CanEdit,
                }));
            }
        }
        return list.Count == 0 ? Ok(new JArray()) : Ok(new { list });
    }

    JObject GetTalkclass(Params p)
    {
        string s = Space(p);
        return Ok(db.Classes.Where(c => c.Space == s).Select(c => new { class_id = c.Id, class_name = c.Name }));
    }

    JObject GetLabels(Params p)
    {
        string s = Space(p);
        return Ok(db.Labels.Where(l => l.Space == s).Select(l => new { label_id = l.Id, name = l.Name }));
    }

    JObject AddLabel(Params p)
    {
        string s = Space(p), name = Get(p, "label_name").Trim();
        if (name == "")
        {
            throw new ApiError("标签名不能为空");
        }
        Item label = db.Labels.Find(l => l.Space == s && l.Name == name);
        if (label == null)
        {
            label = new Item { Id = db.NewId(), Space = s, Name = name };
            db.Labels.Add(label);
        }
        return Ok(label.Id);
    }

    JObject CanSaveTalkInfo(Params p)
    {
        CheckTitle(Space(p), Get(p, "talk_id"), Get(p, "title").Trim());
        return Ok("1");
    }

    // saveTalkInfo keeps the image list; saveTalk sets it from img_list
    JObject SaveTalk(Params p, bool withImages)
    {
        string s = Space(p), id = Get(p, "talk_id"), title = Get(p, "title").Trim();
        Talk t = id == "" ? null : OwnTalk(id, s, "无权操作该课程");
        CheckTitle(s, id, title);
        if (t == null)
        {
            t = new Talk { Id = db.NewId(), Space = s };
            db.Talks.Add(t);
        }
        t.Title = title;
        t.Introduction = Get(p, "intro");
        t.ClassId = Get(p, "class_id");
        t.Content = Get(p, "content");
        t.HeaderImage = Get(p, "header_image");
        t.Labels = KeepIds(Get(p, "label_list"), db.Labels.Where(l => l.Space == s).Select(l => l.Id));
        if (withImages)
        {
            t.Images = KeepIds(Get(p, "img_list"), db.Images.Where(i => i.Space == s).Select(i => i.Id));
        }
        return Ok(new { talk_id = t.Id });
    }

    JObject TalkDetail(Params p)
    {
        Talk t = OwnTalk(Get(p, "talk_id"), Space(p), "无权查看该课程");
        List<Image> images = t.Images.Select(id => db.Images.Find(i => i.Id == id)).Where(i => i != null).ToList();
        var labels = t.Labels.Select(id => db.Labels.Find(l => l.Id == id)).Where(l => l != null);
        return Ok(new
        {
            title = t.Title, class_id = t.ClassId, content = t.Content, header_image = t.HeaderImage,
            image_url = images.Count > 0 ? images[0].Url : "", introduction = t.Introduction,
            isdel = "0", issend = "0", state = "1",
            labels = labels.Select(l => new { label_id = l.Id, name = l.Name }),
            images = images.Select(i => new { image_id = i.Id, image_pathname = i.Url }),
        });
    }

    JObject CanUpload(Params p)
    {
        OwnTalk(Get(p, "talk_id"), Space(p), "无权操作该课程");
        return Ok("1");
    }

    JObject SaveImage(Params p)
    {
        string s = Space(p), url = Get(p, "url"), id = Get(p, "image_id");
        if (url == "")
        {
            throw new ApiError("图片地址不能为空");
        }
        Image image = db.Images.Find(i => i.Id == id && i.Space == s);
        if (image == null)
        {
            image = new Image { Id = db.NewId(), Space = s };
            db.Images.Add(image);
        }
        image.Url = url;
        image.Size = Get(p, "size");
        return Ok(new { id = image.Id });
    }

    // Newest first; class_id "-2" (the client's "all") does not filter
    JObject GetXjStores(Params p)
    {
        string s = Space(p), cls = Get(p, "class_id"), search = Get(p, "search_file");
        List<StoreEntry> rows = db.Stores
            .Where(x => x.Space == s && (cls == "" || cls == "-2" || x.ClassId == cls) && x.Title.Contains(search))
            .Reverse().ToList();
        int start, size;
        int.TryParse(Get(p, "start_pos"), out start);
        int.TryParse(Get(p, "size"), out size);
        var page = rows.Skip(Math.Max(start, 0)).Take(size > 0 ? size : rows.Count).Select(x => new
        {
            class_id = x.ClassId,
            class_name = db.Classes.Where(c => c.Space == s && c.Id == x.ClassId).Select(c => c.Name).FirstOrDefault() ?? "",
            talk_id = x.TalkId, url = x.Url, title = x.Title, size = x.Size,
        });
        return Ok(new { total = rows.Count, xj_ppts = page });
    }

    JObject SaveXjStore(Params p)
    {
        Talk t = FindTalk(Get(p, "talk_id"));
        db.Stores.Add(new StoreEntry
        {
            Space = t.Space, TalkId = t.Id, Title = t.Title, ClassId = t.ClassId, Url = Get(p, "url"), Size = Get(p, "size"),
        });
        return Ok("1");
    }

    // A PNG QR code of a phone link, stored under qr/
    JObject MakeQr(Params p, bool record)
    {
        Member m = Caller(p);
        Talk t = FindTalk(Get(p, "talk_id"));
        string link = baseUrl + (record ? "m/record/" + t.Id + "?member_id=" + m.Id : "m/talk/" + t.Id);
        string path = "qr/" + db.NewId() + ".png";
        using (var generator = new QRCodeGenerator())
        using (QRCodeData code = generator.CreateQrCode(link, QRCodeGenerator.ECCLevel.M))
        {
            files[path] = new PngByteQRCode(code).GetGraphic(8);
        }
        return Ok(new { url = path });
    }

    JObject GetCurPPTVerion()
    {
        return Ok(new { version_no = db.Version.VersionNo, file = db.Version.File, md5_code = db.Version.Md5 });
    }
}
