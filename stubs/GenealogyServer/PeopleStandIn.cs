// Stand-in for the genealogy server: the FamilyTree client's member calls: invitations (recorded
// in the SMS history; no SMS is sent), the audit of member changes, the member lists, and the
// member form (add, edit, delete, relatives, head image) that changes the genealogy in memory.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

namespace GenealogyStandIn
{
    public partial class GenealogyServer
    {
        readonly ConcurrentDictionary<string, byte[]> _uploads = new ConcurrentDictionary<string, byte[]>();

        /// <summary>The member form's fields kept as they come (PersonnalEntity names).</summary>
        static readonly string[] FormFields = { "IDCardNo", "AliveFlag", "BirthDate", "BirthAddress", "DeathDate", "Number", "BeforeName",
            "Nation", "Education", "Occupation", "Origin", "Marriage", "HomeAddress", "Information", "Note3", "Note4" };

        static string Now() => DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

        static string More(Person p, string key) => p.More.TryGetValue(key, out var v) ? v : "";

        static bool Matches(Person p, string keyword) => p.Name.Contains(keyword) || p.Sid.Contains(keyword) || (p.Phone ?? "").Contains(keyword);

        /// <summary>One page of rows (start = offset, end = page size) with Result = the total count.</summary>
        static Reply CountedPage<T>(List<T> rows, Dictionary<string, string> q) =>
            Answer(rows.Count, "成功", rows.Skip(IntArg(q, "start", 0)).Take(IntArg(q, "end", rows.Count)).ToList());

        // The genealogy's people with a mobile number; keyword is a part of the name, SID or number.
        Reply GetGenealogyPhoneUser(Dictionary<string, string> q)
        {
            var g = Data.FindGenealogy(Arg(q, "GenealogyId"));
            if (g == null) return Fail("家谱不存在: " + Arg(q, "GenealogyId"));
            return Ok(g.People.Where(p => !string.IsNullOrEmpty(p.Phone) && Matches(p, Arg(q, "keyword")))
                .Select(p => new { UID = GenealogyData.UidOf(p), Name = p.Name, SID = p.Sid, MobilePhone = p.Phone }));
        }

        // status 1 = sent, 0 = not sent.
        Reply GetHistoryList(Dictionary<string, string> q) =>
            Ok(Data.SmsHistory.Where(s => (string)s["Status"] == Arg(q, "status") && (string)s["GenealogyID"] == Arg(q, "genealogyid")));

        // One history row per invited person (personnelUids: UIDs joined by commas): sent when the
        // person has a mobile number. The stand-in sends no SMS; SMSTempletCode is not needed.
        Reply UpdatePhoneAndSendSMS(Dictionary<string, string> q)
        {
            var people = Arg(q, "personnelUids").Split(',').Select(Data.FindPersonByUid).Where(p => p != null).ToList();
            if (people.Count == 0) return Fail("没有要邀请的人员");
            foreach (var p in people)
                Data.SmsHistory.Add(JObject.FromObject(new
                {
                    GenealogyID = Data.GenealogyOf(p).Id, Name = p.Name, SID = p.Sid, MobilePhone = p.Phone ?? "",
                    ReturnMessge = string.IsNullOrEmpty(p.Phone) ? "没有手机号" : "已记录（替身服务器不发短信）",
                    CreateTime = Now(), Status = string.IsNullOrEmpty(p.Phone) ? 0 : 1
                }));
            return Ok(null, "已记录 " + people.Count + " 条邀请");
        }

        // isnew 1 = new members, 0 = changes; auditstate 0 pending, 1 passed, 2 rejected.
        Reply PersonnelTempList(Dictionary<string, string> q) =>
            Ok(Data.PersonnelTemp.Where(t => (string)t["GenealogyID"] == Arg(q, "genealogyId")
                && (string)t["IsNew"] == Arg(q, "isnew") && (string)t["AuditState"] == Arg(q, "auditstate")));

        // A pending row's Person holds the change as AddPeople's body: passing adds the new member
        // (IsNew "1") or saves the fields on member ReferID; either way the row leaves the pending list.
        Reply Audit(Dictionary<string, string> q, bool pass)
        {
            var t = GenealogyData.FindRow(Data.PersonnelTemp, Arg(q, "id"));
            if (t == null || (int)t["AuditState"] != 0) return Fail("没有待审核的记录: " + Arg(q, "id"));
            if (pass && (string)t["IsNew"] == "1")
            {
                var error = AddPerson((JObject)t["Person"], out var added);
                if (error != null) return Fail(error);
                t["SID"] = added.Sid;
            }
            else if (pass)
            {
                var p = Data.FindPerson((string)t["ReferID"]);
                if (p == null) return Fail("人员不存在: " + t["ReferID"]);
                SetFields(p, (JObject)t["Person"]);
            }
            t["AuditState"] = pass ? 1 : 2;
            return Ok(null, pass ? "审核通过" : "审核不通过");
        }

        // The genealogy's blood members (household heads to choose from); Result is the total.
        // Sign is not needed.
        Reply GetFamilyRelaTypeUser(Dictionary<string, string> q)
        {
            var g = Data.FindGenealogy(Arg(q, "GenealogyId"));
            if (g == null) return Answer(0, "家谱不存在: " + Arg(q, "GenealogyId"), new object[0]);
            return CountedPage(g.People.Where(p => p.SpouseOf == null && Matches(p, Arg(q, "keyword"))).Select(p => new
            {
                sid = p.Sid, name = p.Name, generation = Data.GenerationOf(p), sex = p.Sex, birthday = More(p, "BirthDate"),
                fathersid = p.Father ?? "", fathername = Data.FindPerson(p.Father)?.Name ?? "", surname = Data.ToNode(p).Surname
            }).ToList(), q);
        }

        // The people of the project's genealogies (genealogyId "0": all); Result is the total.
        // relaType (empty from the client) is not needed.
        Reply GetGenealogyGroupUser(Dictionary<string, string> q)
        {
            var project = Data.FindProject(Arg(q, "groupId"));
            if (project == null) return Answer(0, "项目不存在: " + Arg(q, "groupId"), new object[0]);
            return CountedPage(GenealogiesOf(project, Arg(q, "genealogyId")).SelectMany(g => g.People).Where(p => Matches(p, Arg(q, "keyword")))
                .Select(p => new { Name = p.Name, SID = p.Sid, Generation = Data.GenerationOf(p), Sex = p.Sex, GenealogyID = Data.GenealogyOf(p).Id }).ToList(), q);
        }

        Reply GetPerson(Dictionary<string, string> q) => PersonForm(Arg(q, "sid"));

        Reply GetFormJson(Dictionary<string, string> q) => PersonForm(Arg(q, "keyValue"));

        Reply PersonForm(string sid)
        {
            var p = Data.FindPerson(sid);
            return p == null ? Fail("人员不存在: " + sid) : Ok(FormJson(p));
        }

        /// <summary>The member form: every PersonnalEntity field; FatherSID is the father, or the
        /// husband of a spouse (RelaType "1"); RelaType "2" a child, "5" the first ancestor.</summary>
        JObject FormJson(Person p)
        {
            var n = Data.ToNode(p);
            var link = Data.FindPerson(p.SpouseOf ?? p.Father);
            var form = new JObject();
            foreach (var k in FormFields) form[k] = More(p, k);
            if (!p.More.ContainsKey("AliveFlag")) form["AliveFlag"] = n.Note2 == "" && n.Buried == "" ? "0" : "1";
            form.Merge(JObject.FromObject(new
            {
                Uid = GenealogyData.UidOf(p), Userid = Data.Users.FirstOrDefault(u => u.PeopleId == p.Sid)?.Uid ?? "", SID = p.Sid, Name = p.Name,
                surname = n.Surname, lastname = n.LastName, Sex = p.Sex ?? "", Sort = n.Sort, cjcj = n.CJCJ, Generation = n.Generation,
                Seniority = n.Seniority, Buried = n.Buried, Word = n.Word, Telephone = p.Phone ?? "", Resume = n.Resume,
                GenealogyID = n.GenealogyID, GenealogyName = Data.GenealogyOf(p).Name, Note1 = n.Note1, Note2 = n.Note2,
                FatherSID = link?.Sid ?? "", FatherName = link?.Name ?? "", RelaType = p.SpouseOf != null ? "1" : p.Father != null ? "2" : "5"
            }));
            return form;
        }

        /// <summary>Copies the form fields b carries (PersonnalEntity names, null = not sent) into p.
        /// Where p stands in the tree does not change here.</summary>
        static void SetFields(Person p, JObject b)
        {
            string F(string key, string old) => Field(b, key) ?? old;
            p.Name = F("Name", p.Name);
            p.Surname = F("surname", p.Surname);
            p.Sex = F("Sex", p.Sex);
            p.Sort = F("Sort", p.Sort);
            p.Cjcj = F("cjcj", p.Cjcj);
            p.Word = F("Word", p.Word);
            p.Resume = F("Resume", p.Resume);
            p.Buried = F("Buried", p.Buried);
            p.Note1 = F("Note1", p.Note1);
            p.Note2 = F("Note2", p.Note2);
            p.Phone = F("Telephone", p.Phone);
            foreach (var k in FormFields.Where(k => Field(b, k) != null)) p.More[k] = Field(b, k);
            // kept as a date column keeps it, so the form can parse it back
            if (p.More.TryGetValue("BirthDate", out var d)) p.More["BirthDate"] = DateTime.TryParse(d, out var t) ? t.ToString("yyyy-MM-dd") : "";
        }

        // Uid 0 adds a person by RelaType, next to FatherSID: "1" a spouse, "2" a child (a wife's
        // child goes under her husband), "3" a sibling (FatherSID is the father), "4" the father of
        // the first ancestor, "5" the first person of an empty genealogy (GenealogyID). The Uid of
        // a person saves that person's form (the same URL). Success: "10" added, "0" saved; Data
        // carries SID even on failure.
        Reply AddPeople(JObject b)
        {
            Person p;
            if (int.TryParse(Field(b, "Uid"), out var uid) && uid > 0)
            {
                if ((p = Data.FindPersonByUid(uid.ToString())) == null) return Answer(1, "人员不存在: " + uid, new { SID = "" });
                SetFields(p, b);
                return Answer(0, "保存成功", new { SID = p.Sid });
            }
            var error = AddPerson(b, out p);
            return error != null ? Answer(1, error, new { SID = "" }) : Answer(10, "添加成功", new { SID = p.Sid });
        }

        /// <summary>Adds the person b describes (see AddPeople); answers why not, or null.</summary>
        string AddPerson(JObject b, out Person added)
        {
            added = null;
            string type = Field(b, "RelaType"), linkSid = Field(b, "FatherSID");
            if (string.IsNullOrEmpty(Field(b, "Name")) || (Field(b, "Sex") != "男" && Field(b, "Sex") != "女")) return "姓名不能为空，性别须为男或女";
            var link = Data.FindPerson(linkSid);
            var p = new Person();
            var g = link == null ? null : Data.GenealogyOf(link);
            switch (type)
            {
                case "1":
                    if (link == null || link.SpouseOf != null) return "配偶须添加在本族人员名下: " + linkSid;
                    p.SpouseOf = link.Sid;
                    break;
                case "2":
                case "3":
                    if (link?.SpouseOf != null) link = Data.FindPerson(link.SpouseOf);
                    if (link == null) return "父亲不存在: " + linkSid;
                    p.Father = link.Sid;
                    break;
                case "4":
                    if (link == null || Data.RootOf(g) != link) return "只能为始祖添加父亲: " + linkSid;
                    break;
                case "5":
                    g = Data.FindGenealogy(Field(b, "GenealogyID"));
                    if (g == null || Data.RootOf(g) != null) return "家谱不存在或已有始祖: " + Field(b, "GenealogyID");
                    if (int.TryParse(Field(b, "Generation"), out var first) && first > 0) g.FirstGeneration = first;
                    break;
                default:
                    return "RelaType 不正确: " + type;
            }
            SetFields(p, b);
            if (string.IsNullOrEmpty(p.Sort)) p.Sort = "1";
            Data.AddPerson(g, p);
            if (type == "4")
            {
                link.Father = p.Sid; // the new first ancestor, one generation above
                g.FirstGeneration--;
            }
            added = p;
            return null;
        }

        // Only a person without spouses and children goes (the first ancestor too: the genealogy
        // is then empty).
        Reply DeletePeople(Dictionary<string, string> q)
        {
            var p = Data.FindPerson(Arg(q, "SID"));
            if (p == null) return Fail("人员不存在: " + Arg(q, "SID"));
            if (Data.GenealogyOf(p).People.Any(x => x.Father == p.Sid || x.SpouseOf == p.Sid)) return Fail("请先删除" + p.Name + "的配偶和子女");
            Data.RemovePerson(p);
            return Ok(null, "删除成功");
        }

        // Result "1" with the father as an array (收集登记 reads Data[0].FatherSID); "0" none.
        Reply GetFatherbySubSID(Dictionary<string, string> q)
        {
            var p = Data.FindPerson(Arg(q, "SID"));
            var f = Data.FindPerson(p?.Father);
            if (f == null) return Fail("没有父亲记录: " + Arg(q, "SID"), 0);
            return Answer(1, "成功", new[] { new { FatherSID = f.Sid, FatherName = f.Name, SubSID = p.Sid, SubName = p.Name } });
        }

        // The father's blood children of that exact name.
        Reply GetChildbyName(Dictionary<string, string> q)
        {
            var f = Data.FindPerson(Arg(q, "fatherSID"));
            var found = f == null ? new List<Person>() : Data.ChildrenOf(f).Where(c => c.Name == Arg(q, "subName")).ToList();
            if (found.Count == 0) return Fail("没有该子女: " + Arg(q, "subName"));
            return Ok(found.Select(c => new { SubSID = c.Sid, SubName = c.Name, FatherSID = f.Sid }));
        }

        // The person and relatives (a wife: her husband and his children). The store knows who is a
        // spouse, so RelaType is not needed.
        Reply GetFamilyRelation(Dictionary<string, string> q)
        {
            var p = Data.FindPerson(Arg(q, "sid"));
            if (p == null) return Fail("人员不存在: " + Arg(q, "sid"));
            var rows = new List<object> { Relative("本人", p) };
            var husband = Data.FindPerson(p.SpouseOf);
            var father = Data.FindPerson(p.Father);
            if (husband != null) rows.Add(Relative("丈夫", husband));
            if (father != null)
            {
                rows.Add(Relative("父亲", father));
                rows.AddRange(Data.SpousesOf(father).Select(m => Relative("母亲", m)));
                rows.AddRange(Data.ChildrenOf(father).Where(c => c != p).Select(c => Relative(c.Sex == "男" ? "兄弟" : "姐妹", c)));
            }
            if (husband == null) rows.AddRange(Data.SpousesOf(p).Select(s => Relative("配偶", s)));
            rows.AddRange(Data.ChildrenOf(husband ?? p).Select(c => Relative(c.Sex == "男" ? "儿子" : "女儿", c)));
            return Ok(rows);
        }

        /// <summary>A row of the form's relatives list (the client's JPYH shape).</summary>
        object Relative(string kinship, Person p) => new
        {
            sUserCord = p.Sid, relativesName = kinship + "：" + p.Name, kinship, RelaType = p.SpouseOf == null ? "0" : "1",
            sGenealogyID = Data.GenealogyOf(p).Id, sFatherSID = p.Father ?? p.SpouseOf ?? "", isMan = p.Sex == "男"
        };

        // Keeps the upload (form part "file") under /uploads/ and answers its address, which
        // UpdateHeadImg then links to a person.
        Reply UploadMemorialHeadImg(string contentType, byte[] body, string baseUrl)
        {
            var file = FilePart(contentType, body, "file");
            if (file == null) return Fail("没有上传文件（表单字段 file）");
            var ext = Regex.Match(file.Value.Name, @"\.[A-Za-z0-9]{1,5}$").Value.ToLowerInvariant();
            var name = "head" + (_uploads.Count + 1) + (ext == "" ? ".jpg" : ext);
            _uploads[name] = file.Value.Bytes;
            return Ok(baseUrl + "/uploads/" + name, "上传成功");
        }

        /// <summary>The file of the multipart/form-data part named field, or null.</summary>
        static (string Name, byte[] Bytes)? FilePart(string contentType, byte[] body, string field)
        {
            var boundary = Regex.Match(contentType ?? "", "boundary=\"?([^\";]+)").Groups[1].Value;
            if (boundary == "") return null;
            var latin1 = Encoding.GetEncoding(28591); // one char per byte, so the file comes back unchanged
            foreach (var part in latin1.GetString(body).Split(new[] { "--" + boundary }, StringSplitOptions.None))
            {
                int h = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
                if (h < 0 || !Regex.IsMatch(part.Substring(0, h), "[;\\s]name=\"?" + field + "\"?(;|\\s|$)")) continue;
                var content = part.Substring(h + 4);
                if (content.EndsWith("\r\n")) content = content.Substring(0, content.Length - 2);
                return (Regex.Match(part.Substring(0, h), "filename=\"?([^\";\r\n]*)").Groups[1].Value, latin1.GetBytes(content));
            }
            return null;
        }

        static string ImageType(string path)
        {
            switch (Path.GetExtension(path))
            {
                case ".png": return "image/png";
                case ".gif": return "image/gif";
                case ".bmp": return "image/bmp";
                default: return "image/jpeg";
            }
        }

        Reply UpdateHeadImg(Dictionary<string, string> q)
        {
            var p = Data.FindPerson(Arg(q, "sid"));
            if (p == null || Arg(q, "headimgurl") == "") return Fail("人员不存在或头像地址为空");
            p.HeadImg = Arg(q, "headimgurl");
            return Ok(null, "头像已保存");
        }

        // Data is the head image's address; Result 1 while the person has none.
        Reply GetUserHeadImg(Dictionary<string, string> q)
        {
            var p = Data.FindPerson(Arg(q, "sid"));
            if (p == null) return Fail("人员不存在: " + Arg(q, "sid"));
            return string.IsNullOrEmpty(p.HeadImg) ? Fail("没有头像") : Ok(p.HeadImg);
        }
    }
}
