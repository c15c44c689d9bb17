// Stand-in for the course server: HTTP listener, routing, uploads and stored files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Newtonsoft.Json;

namespace CourseServerStandIn;

public partial class CourseServer
{
    // Blank 64x64 light grey PNG for the default pictures
    static readonly byte[] BlankPng = Convert.FromBase64String(
        "iVBORw0KGgoAAAANSUhEUgAAAEAAAABACAIAAAAlC+aJAAAATElEQVR42u3PMQ0AAAwDoPr3WC+VsHsJOCB9LgICAgICAgICAgICAgIC" +
        "AgICAgICAgICAgICAgICAgICAgICAgICAgICAgICAgIClwHG2HJobrTcqgAAAABJRU5ErkJggg==");

    const string ResourceDir = "data/resource/assets/talk/img/";

    static readonly Dictionary<string, string> Types = new Dictionary<string, string>
    {
        { "png", "image/png" }, { "gif", "image/gif" }, { "jpg", "image/jpeg" }, { "jpeg", "image/jpeg" },
        { "pptx", "application/vnd.openxmlformats-officedocument.presentationml.presentation" },
    };

    readonly Db db;
    // Uploaded files and QR images by relative path under data/upload/
    readonly Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();
    readonly object gate = new object();
    volatile HttpListener listener;
    string baseUrl, basePath;

    public CourseServer(string seedFile)
    {
        db = Db.Load(seedFile);
    }

    public void Start(string prefix)
    {
        baseUrl = prefix;
        basePath = prefix.Substring(prefix.IndexOf('/', prefix.IndexOf("://") + 3));
        HttpListener l = new HttpListener();
        l.Prefixes.Add(prefix);
        l.Start();
        listener = l;
        new Thread(() => Serve(l)) { IsBackground = true }.Start();
    }

    public void Stop()
    {
        HttpListener l = listener;
        listener = null;
        if (l != null)
        {
            l.Close();
        }
    }

    // Serves until Stop replaces the listener
    void Serve(HttpListener l)
    {
        while (listener == l)
        {
            HttpListenerContext ctx;
            try
            {
                ctx = l.GetContext();
            }
            catch (Exception)
            {
                continue;
            }
            try
            {
                // A thread of an earlier Start may still be finishing a request
                lock (gate)
                {
                    Handle(ctx);
                }
            }
            catch (Exception)
            {
                // One bad request must not stop the listener
                try
                {
                    Send(ctx, 500, "application/json", Json(new { status = 0, msg = "服务器内部错误" }));
                }
                catch (Exception)
                {
                }
            }
        }
    }

    void Handle(HttpListenerContext ctx)
    {
        HttpListenerRequest req = ctx.Request;
        string path = req.RawUrl.Split('?')[0];
        path = Regex.Replace(Uri.UnescapeDataString(path), "/+", "/");
        path = path.StartsWith(basePath) ? path.Substring(basePath.Length) : "\0";
        bool post = req.HttpMethod == "POST";
        byte[] file;
        if (post && path == "index.php")
        {
            Send(ctx, 200, "application/json", Api(Encoding.UTF8.GetString(ReadBody(req))));
        }
        else if (post && path.TrimEnd('/') == "data/upload")
        {
            Send(ctx, 200, "application/json", Upload(req.ContentType, ReadBody(req)));
        }
        else if (post)
        {
            Send(ctx, 404, "text/plain", "Not found");
        }
        else if (path == "")
        {
            Send(ctx, 200, "text/html; charset=utf-8",
                "<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>课程平台</title></head>" +
                "<body><h1>课程平台</h1></body></html>");
        }
        else if (path.StartsWith("data/upload/") && files.TryGetValue(path.Substring(12), out file))
        {
            Send(ctx, 200, TypeOf(path), file);
        }
        else if (path == "data/version/" + db.Version.File)
        {
            Send(ctx, 200, "application/octet-stream", File.ReadAllBytes(Path.Combine(db.Dir, db.Version.File)));
        }
        else if (path == ResourceDir + "head_image.png" || path == ResourceDir + "commpany.png")
        {
            Send(ctx, 200, "image/png", BlankPng);
        }
        else
        {
            Send(ctx, 404, "text/plain", "Not found");
        }
    }

    static string TypeOf(string path)
    {
        string type;
        Match m = Regex.Match(path, @"\.(\w+)$");
        return m.Success && Types.TryGetValue(m.Groups[1].Value.ToLowerInvariant(), out type)
            ? type : "application/octet-stream";
    }

    static byte[] ReadBody(HttpListenerRequest req)
    {
        using (var ms = new MemoryStream())
        {
            req.InputStream.CopyTo(ms);
            return ms.ToArray();
        }
    }

    static string Json(object value)
    {
        return JsonConvert.SerializeObject(value);
    }

    static void Send(HttpListenerContext ctx, int status, string type, string text)
    {
        if (type == "application/json")
        {
            type += "; charset=utf-8";
        }
        Send(ctx, status, type, Encoding.UTF8.GetBytes(text));
    }

    static void Send(HttpListenerContext ctx, int status, string type, byte[] body)
    {
        HttpListenerResponse res = ctx.Response;
        res.StatusCode = status;
        res.ContentType = type;
        res.ContentLength64 = body.Length;
        res.OutputStream.Write(body, 0, body.Length);
        res.Close();
    }

    // Stores the first file part of a multipart body
    string Upload(string contentType, byte[] body)
    {
        Match b = Regex.Match(contentType ?? "", "boundary=\"?([^\";]+)");
        string name = null;
        byte[] file = b.Success ? FilePart(body, b.Groups[1].Value, out name) : null;
        if (file == null)
        {
            return Json(new { status = 0, msg = "没有上传文件" });
        }
        Match e = Regex.Match(name, @"\.([A-Za-z0-9]+)$");
        string ext = e.Success ? e.Groups[1].Value.ToLowerInvariant() : "";
        string path = "talk/" + db.NewId() + (ext == "" ? "" : "." + ext);
        files[path] = file;
        int w, h;
        ImageSize(file, out w, out h);
        var data = new { url = baseUrl + "data/upload/" + path, size = file.Length, type = ext, w, h };
        return Json(new { status = 1, msg = "", data });
    }

    // Latin-1 keeps one char per byte, so the raw body can be searched as text
    static byte[] FilePart(byte[] body, string boundary, out string name)
    {
        Encoding latin1 = Encoding.GetEncoding(28591);
        string text = "\r\n" + latin1.GetString(body), delim = "\r\n--" + boundary;
        int pos = text.IndexOf(delim, StringComparison.Ordinal);
        while (pos >= 0)
        {
            int end = text.IndexOf("\r\n\r\n", pos, StringComparison.Ordinal);
            int next = end < 0 ? -1 : text.IndexOf(delim, end + 4, StringComparison.Ordinal);
            if (next < 0)
            {
                break;
            }
            Match m = Regex.Match(text.Substring(pos, end - pos), "filename=\"([^\"]+)\"", RegexOptions.IgnoreCase);
            if (m.Success)
            {
                name = m.Groups[1].Value;
                return latin1.GetBytes(text.Substring(end + 4, next - end - 4));
            }
            pos = next;
        }
        name = null;
        return null;
    }

    // Pixel size from PNG, GIF or JPEG header bytes; 0 otherwise
    static void ImageSize(byte[] f, out int w, out int h)
    {
        w = h = 0;
        if (f.Length >= 24 && f[0] == 0x89 && f[1] == 'P' && f[2] == 'N' && f[3] == 'G')
        {
            w = BigEndian(f, 16, 4);
            h = BigEndian(f, 20, 4);
        }
        else if (f.Length >= 10 && f[0] == 'G' && f[1] == 'I' && f[2] == 'F')
        {
            w = f[6] | f[7] << 8;
            h = f[8] | f[9] << 8;
        }
        else if (f.Length >= 4 && f[0] == 0xFF && f[1] == 0xD8)
        {
            int i = 2;
            while (i + 9 < f.Length && f[i] == 0xFF)
            {
                int m = f[i + 1];
                if (m == 0xFF)
                {
                    i++;
                }
                else if (m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC)
                {
                    h = BigEndian(f, i + 5, 2);
                    w = BigEndian(f, i + 7, 2);
                    return;
                }
                else
                {
                    i += 2 + BigEndian(f, i + 2, 2);
                }
            }
        }
    }

    static int BigEndian(byte[] f, int at, int count)
    {
        int v = 0;
        for (int i = 0; i < count; i++)
        {
            v = v << 8 | f[at + i];
        }
        return v;
    }
}
