// Stand-in for the genealogy server: the FamilyTree client's start-up and account calls (the
// release check, the user's projects and genealogies, news, the password change).
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GenealogyStandIn
{
    public partial class GenealogyServer
    {
        // Result "1" answers the release of the data folder; the client prompts only when its
        // version differs.
        Reply GetVserionInfo(Dictionary<string, string> q)
        {
            var type = Arg(q, "versionType");
            if ((string)Data.Release["versionType"] != type) return Fail("没有该类型的版本: " + type, 0);
            return Answer(1, "成功", Data.Release);
        }

        // The genealogies of the user's projects. Data is always an array: the client reads it
        // without a Result test. p_Username (the phone) and the empty filters are not needed.
        Reply GenealogyALLQueryRight(Dictionary<string, string> q)
        {
            var rows = Data.ProjectsOf(Arg(q, "p_UserID")).SelectMany(p => p.Genealogies.Select(Data.FindGenealogy).Select(g => new
            {
                GenealogyID = g.Id, GenealogyName = g.Name, GenealogyNameJuan = g.Note3, GroupId = p.GroupId, GroupName = p.GroupName,
                Surname = g.Surname, HallName = g.HallName, Area = g.Area, Ancestor = Data.RootOf(g)?.Name ?? ""
            })).ToList();
            return Answer(rows.Count == 0 ? 1 : 0, rows.Count == 0 ? "没有可管理的家谱" : "成功", rows);
        }

        // The user's projects; Result "1" is success here. The pages bind GroupID/GroupName or
        // ID/Name, so each row has both.
        Reply GenealogyGroupRight(Dictionary<string, string> q)
        {
            var rows = Data.ProjectsOf(Arg(q, "p_UserID"))
                .Select(p => new { GroupID = p.GroupId, GroupName = p.GroupName, ID = p.GroupId, Name = p.GroupName }).ToList();
            return rows.Count == 0 ? Fail("没有可管理的项目", 0) : Answer(1, "成功", rows);
        }

        // The project's genealogies, under ID/Name and GenealogyID/GenealogyName (both are bound).
        Reply GetGenealogyIDNamebyGroup(Dictionary<string, string> q)
        {
            var p = Data.FindProject(Arg(q, "groupId"));
            if (p == null) return Fail("项目不存在: " + Arg(q, "groupId"));
            return Ok(p.Genealogies.Select(Data.FindGenealogy).Select(g => new { ID = g.Id, Name = g.Name, GenealogyID = g.Id, GenealogyName = g.Name }));
        }

        // The user's genealogies for the welcome page; Result "1" is success here.
        Reply GenealogyNull(Dictionary<string, string> q)
        {
            var rows = Data.ProjectsOf(Arg(q, "p_UserID")).SelectMany(p => p.Genealogies).Distinct()
                .Select(Data.FindGenealogy).Select(g => new { GenealogyID = g.Id, GenealogyName = g.Name }).ToList();
            return rows.Count == 0 ? Fail("没有家谱", 0) : Answer(1, "成功", rows);
        }

        // id is the column (400 祠堂, 500 姓氏起源, 600 姓氏名人, 700 姓氏文化), Tags the surname: an
        // item without tags shows for every surname, an empty Tags asks for all. metadesc is not used.
        Reply GetNewsJson(Dictionary<string, string> q)
        {
            string id = Arg(q, "id"), tags = Arg(q, "Tags");
            return Ok(Data.News.Where(n => (string)n["Category"] == id && (tags == "" || (string)n["Tags"] == "" || (string)n["Tags"] == tags)));
        }

        // Result "1" changed, "2" wrong old password, "0" failed. Both passwords come as the client
        // hashes them; the next login hashes the plain password the same way.
        Reply UpdataPassWordByOld(JObject b)
        {
            var u = Data.Users.FirstOrDefault(x => x.Phone == Field(b, "RegisterPhone"));
            if (u == null || string.IsNullOrEmpty(Field(b, "Password"))) return Fail("用户不存在或新密码为空", 0);
            if (!string.Equals(Field(b, "PasswordOld"), u.PasswordMd5, StringComparison.OrdinalIgnoreCase)) return Fail("原密码错误", 2);
            u.PasswordMd5 = Field(b, "Password").ToLowerInvariant();
            return Answer(1, "密码修改成功", null);
        }
    }
}
