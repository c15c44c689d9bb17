// Stand-in for the course server: in-memory data model, seeded from seed.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using Newtonsoft.Json;

namespace CourseServerStandIn;

class Member
{
    public string Id, Mobile, Password, Name, Truename, Avatar = "";
}

class Role
{
    public string MemberId, RoleName, CanEdit;
}

class Enterprise
{
    public string Id, Name, Avatar = "";
    public List<Role> Members = new List<Role>();
}

// A class (category) or a label of a space
class Item
{
    public string Id, Space, Name;
}

class Talk
{
    public string Id, Space, Title, ClassId = "", Introduction = "", Content = "", HeaderImage = "";
    public List<string> Labels = new List<string>();
    public List<string> Images = new List<string>();
}

class Image
{
    public string Id, Space, Url, Size;
}

class StoreEntry
{
    public string Space, TalkId, Title, ClassId, Url, Size;
}

class VersionInfo
{
    public string VersionNo, File, Md5;
}

class Db
{
    public List<Member> Members = new List<Member>();
    public List<Enterprise> Enterprises = new List<Enterprise>();
    public List<Item> Classes = new List<Item>();
    public List<Item> Labels = new List<Item>();
    public List<Talk> Talks = new List<Talk>();
    public List<Image> Images = new List<Image>();
    public List<StoreEntry> Stores = new List<StoreEntry>();
    public VersionInfo Version;
    public string Dir;
    public int NextId, Downloads;

    // Reads the seed; the packet file lies beside it
    public static Db Load(string seedFile)
    {
        Db db = JsonConvert.DeserializeObject<Db>(File.ReadAllText(seedFile));
        db.Dir = Path.GetDirectoryName(Path.GetFullPath(seedFile));
        using (MD5 md5 = MD5.Create())
        {
            byte[] hash = md5.ComputeHash(File.ReadAllBytes(Path.Combine(db.Dir, db.Version.File)));
            db.Version.Md5 = string.Concat(hash.Select(b => b.ToString("x2")));
        }
        IEnumerable<string> ids = db.Members.Select(x => x.Id)
            .Concat(db.Enterprises.Select(x => x.Id))
            .Concat(db.Classes.Select(x => x.Id))
            .Concat(db.Labels.Select(x => x.Id))
            .Concat(db.Talks.Select(x => x.Id))
            .Concat(db.Images.Select(x => x.Id));
        db.NextId = ids.Select(x => int.Parse(x)).DefaultIfEmpty(0).Max() + 1;
        return db;
    }

    public string NewId()
    {
        return (NextId++).ToString();
    }
}
