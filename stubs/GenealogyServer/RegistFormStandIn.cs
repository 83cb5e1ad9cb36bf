// Stand-in for the genealogy server: the households' registration forms (户主登记表 makes them,
// 收集登记 matches their head to a member and imports the family into the genealogy). A member's
// Relation is the client's 5-digit code (41100 = the head).
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GenealogyStandIn
{
    public partial class GenealogyServer
    {
        // The project's forms (groupId, or groupid: query names match in any case); key is a part
        // of the name or SID. Result is the number of forms (0 = none).
        Reply GetMainPersonList(Dictionary<string, string> q)
        {
            var key = Arg(q, "key");
            var rows = Data.RegistForms.Where(f => (string)f["GroupId"] == Arg(q, "groupId")
                && (((string)f["Name"]).Contains(key) || ((string)f["SID"]).Contains(key))).ToList();
            int size = IntArg(q, "pagesize", 20);
            return Answer(rows.Count, "成功", rows.Skip((IntArg(q, "pageindex", 1) - 1) * size).Take(size));
        }

        // A new form of project GroupId, its head listed as member 41100; "0" is success.
        Reply AddMainPerson(JObject b)
        {
            if (Data.FindProject(Field(b, "GroupId")) == null || string.IsNullOrEmpty(Field(b, "Name"))) return Fail("项目不存在或户主姓名为空");
            var form = (JObject)b.DeepClone();
            form["Id"] = GenealogyData.NextId(Data.RegistForms);
            form["SID"] = Field(b, "SID") ?? "";
            form["ExportState"] = 0;
            form["CreateTime"] = Now();
            Data.RegistForms.Add(form);
            var head = Data.FindPerson(Field(b, "SID"));
            Data.RegistFormPersons.Add(JObject.FromObject(new
            {
                Id = GenealogyData.NextId(Data.RegistFormPersons), MainId = form["Id"], Surname = Field(b, "Surname"), Name = Field(b, "Name"),
                SID = form["SID"], Relation = "41100", Generation = head == null ? (int?)null : Data.GenerationOf(head), InOldGenealogy = head == null ? 0 : 1
            }));
            return Ok(null, "添加成功");
        }

        // Result 0 with the form's members.
        Reply GetRelationPersonList(Dictionary<string, string> q)
        {
            if (GenealogyData.FindRow(Data.RegistForms, Arg(q, "mainId")) == null) return Fail("登记表不存在: " + Arg(q, "mainId"));
            return Ok(Data.RegistFormPersons.Where(m => (string)m["MainId"] == Arg(q, "mainId")));
        }

        // Matches the head to a genealogy member: the form and its 41100 member take the SID.
        Reply SetHuZhuSID(Dictionary<string, string> q)
        {
            var form = GenealogyData.FindRow(Data.RegistForms, Arg(q, "id"));
            var p = Data.FindPerson(Arg(q, "sid"));
            if (form == null || p == null) return Fail("登记表或人员不存在");
            form["SID"] = p.Sid;
            foreach (var m in Data.RegistFormPersons.Where(m => (string)m["MainId"] == Arg(q, "id") && (string)m["Relation"] == "41100"))
                m["SID"] = p.Sid;
            return Ok(null, "匹配成功");
        }

        // The member imported into the genealogy as sid.
        Reply SetRelationPersonSID(Dictionary<string, string> q)
        {
            var member = GenealogyData.FindRow(Data.RegistFormPersons, Arg(q, "id"));
            if (member == null || Data.FindPerson(Arg(q, "sid")) == null) return Fail("登记人员或族谱人员不存在");
            member["SID"] = Arg(q, "sid");
            return Ok(null, "成功");
        }

        Reply SetHuZhuExported(Dictionary<string, string> q)
        {
            var form = GenealogyData.FindRow(Data.RegistForms, Arg(q, "id"));
            if (form == null) return Fail("登记表不存在: " + Arg(q, "id"));
            form["ExportState"] = 1;
            return Ok(null, "已导入族谱");
        }
    }
}
