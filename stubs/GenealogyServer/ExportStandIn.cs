// Stand-in for the genealogy server: the calls of the client's 智能排版 (book export) page: book
// outputs, styles and the style set saved per output, the output's branches, the directory font
// set, the founder's father.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GenealogyStandIn
{
    public partial class GenealogyServer
    {
        // The book outputs of the project's genealogies. Data is always an array (read without a
        // Result test); no value may be null (the client's table conversion stops at one).
        Reply ProjectGroupOutputListRight(Dictionary<string, string> q)
        {
            var p = Data.FindProject(Arg(q, "projectid"));
            if (p == null || !p.Users.Contains(Arg(q, "useruid"))) return Answer(1, "没有该项目的权限", new object[0]);
            return Ok(Data.Outputs.Where(o => p.Genealogies.Contains(o.GenealogyId)).OrderBy(o => o.Id).Select(o => new
            {
                Uid = o.Id, GroupId = p.GroupId, GroupName = p.GroupName, JuanName = o.Note3 ?? "", GenealogyName = o.Name ?? "", GenealogyID = o.GenealogyId
            }));
        }

        // A new book output for the project's first genealogy (the client posts no genealogy).
        Reply AddGenealogyOutput(JObject b)
        {
            var p = Data.FindProject(Field(b, "GroupId"));
            if (p == null || p.Genealogies.Count == 0) return Fail("项目不存在: " + Field(b, "GroupId"));
            var o = new BookOutput
            {
                Id = GenealogyData.NextId(Data.Outputs.Select(x => x.Id)), GenealogyId = p.Genealogies[0], Name = Field(b, "GenealogyName") ?? "",
                Branch = Field(b, "Branch") ?? "", Ancestor = Field(b, "Ancestor") ?? "", Note3 = Field(b, "JuanName") ?? ""
            };
            Data.Outputs.Add(o);
            return Ok(new { Uid = o.Id }, "添加成功");
        }

        // sign "" lists every style, another value the styles of that sign (the v10 edition sends "0").
        Reply GetStyleList(Dictionary<string, string> q)
        {
            var sign = Arg(q, "sign");
            return Ok(Data.Styles.Where(s => sign == "" || (string)s["Sign"] == sign));
        }

        // The output's branches, its saved style set ({} until JPFontStyle/Add) and the output.
        Reply GetGenealogyOutSet(Dictionary<string, string> q)
        {
            var o = FindOutput(Arg(q, "uid"));
            if (o == null) return Fail("家谱导出不存在: " + Arg(q, "uid"));
            var g = Data.FindGenealogy(o.GenealogyId);
            return Ok(new
            {
                GenealogyBranch = BranchesOf(o.Id),
                GenealogyFontSet = Data.FontSets.FirstOrDefault(f => (int)f["GenealogyOutID"] == o.Id) ?? new JObject(),
                GenealogyOutput = new
                {
                    Uid = o.Id, GenealogyID = g.Id, GenealogyName = o.Name, JuanName = o.Note3, Surname = g.Surname,
                    Ancestor = o.Ancestor, HallName = g.HallName, Branch = o.Branch, Area = g.Area
                }
            });
        }

        // The set is kept as posted, but under GenealogyOutID (posted as GenealogyOutId, read back
        // as GenealogyOutID) and with its own Id, which Update then posts.
        Reply SaveFontStyle(JObject b, bool add)
        {
            var o = FindOutput(Field(b, "GenealogyOutId"));
            if (o == null) return Fail("家谱导出不存在: " + Field(b, "GenealogyOutId"));
            var old = add ? Data.FontSets.FirstOrDefault(f => (int)f["GenealogyOutID"] == o.Id)
                : Data.FontSets.FirstOrDefault(f => (string)f["Id"] == Field(b, "Id"));
            if (add != (old == null)) return Fail(add ? "该导出已有样式设置" : "样式设置不存在: " + Field(b, "Id"));
            var set = (JObject)b.DeepClone();
            set.Remove("GenealogyOutId");
            set["GenealogyOutID"] = o.Id;
            set["Id"] = add ? GenealogyData.NextId(Data.FontSets) : (int)old["Id"];
            Data.FontSets.Remove(old);
            Data.FontSets.Add(set);
            return Ok(null, "保存成功");
        }

        // uid is a book output (GenealogyFontSet.GenealogyOutID): the genealogies of its project.
        Reply GetMyGroupGenealogys(Dictionary<string, string> q)
        {
            var o = FindOutput(Arg(q, "uid"));
            var p = o == null ? null : Data.ProjectOf(o.GenealogyId);
            if (p == null) return Fail("家谱导出不存在: " + Arg(q, "uid"));
            return Ok(p.Genealogies.Select(Data.FindGenealogy).Select(g => new
            {
                Uid = GenealogyData.Number(g.Id), GenealogyID = g.Id, GenealogyName = g.Name, Surname = g.Surname, Ancestor = Data.RootOf(g)?.Name ?? "",
                HallName = g.HallName, Branch = g.Branch, Area = g.Area, Note3 = g.Note3, GroupId = p.GroupId.ToString()
            }));
        }

        // Blood members as branch founders, from the project's genealogies (genealogyId "" or "0":
        // all): generation > 0 keeps that generation, name a part of the name; showAncestor=1
        // (显示直系始祖) adds their direct ancestors.
        Reply GetBranchAncestor(Dictionary<string, string> q)
        {
            var p = Data.FindProject(Arg(q, "groupid"));
            if (p == null) return Fail("项目不存在: " + Arg(q, "groupid"));
            int generation = IntArg(q, "generation", 0);
            var found = GenealogiesOf(p, Arg(q, "genealogyId")).SelectMany(g => g.People)
                .Where(x => x.SpouseOf == null && (generation <= 0 || Data.GenerationOf(x) == generation) && x.Name.Contains(Arg(q, "name")));
            if (Arg(q, "showAncestor") == "1")
                found = found.SelectMany(Lineage).Distinct();
            return Ok(found.OrderBy(x => Data.GenealogyOf(x).Id).ThenBy(Data.GenerationOf).ThenBy(x => x.Sid)
                .Select(x => new { SID = x.Sid, Name = x.Name, Generation = Data.GenerationOf(x), Sex = x.Sex, GenealogyID = Data.GenealogyOf(x).Id }));
        }

        /// <summary>The person and the fathers above.</summary>
        IEnumerable<Person> Lineage(Person p)
        {
            for (var x = p; x != null; x = Data.FindPerson(x.Father)) yield return x;
        }

        /// <summary>The project's genealogies, or the one named ("" or "0": all).</summary>
        IEnumerable<Genealogy> GenealogiesOf(Project p, string genealogyId) =>
            p.Genealogies.Where(id => genealogyId == "" || genealogyId == "0" || id == genealogyId).Select(Data.FindGenealogy);

        // The page posts a branch under its own names (_userid, _note1, ...) and reads the output's
        // branch list back under others (UserID, Note1, ..., and UserName).
        Reply SaveBranchJson(JObject b, bool add)
        {
            Branch br;
            if (add)
            {
                var o = FindOutput(Field(b, "_genealogyoutid"));
                var founder = Data.FindPerson(Field(b, "_userid"));
                if (o == null) return Fail("家谱导出不存在: " + Field(b, "_genealogyoutid"));
                if (founder == null || founder.SpouseOf != null) return Fail("分支始祖不存在或是配偶: " + Field(b, "_userid"));
                br = new Branch { ID = GenealogyData.NextId(Data.Branches.Select(x => x.ID)), GenealogyOutID = o.Id, UserID = founder.Sid };
                Data.Branches.Add(br);
            }
            else if ((br = Data.Branches.FirstOrDefault(x => x.ID.ToString() == Field(b, "_id"))) == null)
                return Fail("分支不存在: " + Field(b, "_id"));
            br.rootnum = Field(b, "_rootnum") ?? "0";
            br.childrengenerationnum = Field(b, "_childrengenerationnum") ?? "0";
            br.ZhongFengBranchText = Field(b, "_zhongfengbranchtext") ?? "";
            int.TryParse(Field(b, "_branchstartfromoddpage"), out br.BranchStartFromOddPage);
            int.TryParse(Field(b, "_detailstartfromoddpage"), out br.DetailStartFromOddPage);
            int.TryParse(Field(b, "_sort"), out br.Sort);
            br.Note1 = Field(b, "_note1") ?? "";
            br.Note2 = Field(b, "_note2") ?? "";
            br.Note3 = Field(b, "_note3") ?? "";
            br.Note4 = Field(b, "_note4") ?? "";
            br.Note5 = Field(b, "_note5") ?? "";
            br.Note6 = Field(b, "_note6") ?? "";
            return Ok(BranchesOf(br.GenealogyOutID), "保存成功");
        }

        Reply DeleteJsonData(Dictionary<string, string> q)
        {
            var br = Data.Branches.FirstOrDefault(x => x.ID.ToString() == Arg(q, "id"));
            if (br == null) return Fail("分支不存在: " + Arg(q, "id"));
            Data.Branches.Remove(br);
            return Ok(BranchesOf(br.GenealogyOutID), "删除成功");
        }

        /// <summary>The output's branches, each with the current name of its founder.</summary>
        List<Branch> BranchesOf(int outputId)
        {
            var list = Data.Branches.Where(x => x.GenealogyOutID == outputId).OrderBy(x => x.Sort).ThenBy(x => x.ID).ToList();
            foreach (var x in list) x.UserName = Data.FindPerson(x.UserID)?.Name ?? "";
            return list;
        }

        // The founder's father; Sort is the founder's rank, SunNum the father's number of sons.
        Reply GetFather(Dictionary<string, string> q)
        {
            var p = Data.FindPerson(Arg(q, "SID"));
            var f = Data.FindPerson(p?.Father);
            if (f == null) return Fail("没有父亲记录: " + Arg(q, "SID"));
            return Ok(new { FatherSID = f.Sid, FatherName = f.Name, Sort = p.Sort ?? "1", SunNum = Data.ChildrenOf(f).Count(c => c.Sex == "男").ToString() });
        }

        // The directory page's font set of the output; {} when none was saved.
        Reply GetGenealogyOutFontSet(Dictionary<string, string> q)
        {
            var o = FindOutput(Arg(q, "genealogyOutId"));
            if (o == null) return Fail("家谱导出不存在: " + Arg(q, "genealogyOutId"));
            return Ok(Data.DirectoryFontSets.FirstOrDefault(f => (int)f["GenealogyOutID"] == o.Id) ?? new JObject());
        }
    }
}
