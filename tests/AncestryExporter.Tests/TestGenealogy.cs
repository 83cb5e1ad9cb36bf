/*
 * Builds the test genealogy in memory as the server's DTOs. Summary and Detail() create new
 * objects on every use, so a test can change a person (a null Resume, an empty Sort) without
 * touching the others. Spouses sit in the husband's Child list and are told apart by Type "1".
 */
using AncestryExporter.API.DTO;
using System.Collections.Generic;

namespace AncestryExporter.Tests
{
    /// <summary>
    /// A small genealogy made by the tests: 林德 and his wife, two sons (the elder with a wife,
    /// two sons and a daughter), a daughter, and a grandson of the younger son.
    /// </summary>
    static class TestGenealogy
    {
        public static AncestrySummaryDto Summary => new AncestrySummaryDto
        {
            GenealogyID = "T1",
            GenealogyName = "西河林氏宗谱",
            Surname = "林",
            Ancestor = "林德公",
            HallName = "西河堂",
            Branch = "全谱",
            Note3 = "卷一",
        };

        public static AncestryDetailResult Detail()
        {
            // Sort numbers a person among his or her siblings of the same sex: "1" for the elder
            // son, "2" for the younger.
            TreeNodeDto root = Person("T100001", "林德", "男", "1", 1, "林德，字守仁，务农为业，乐善好施。");
            TreeNodeDto elder = Person("T100002", "林文", "男", "1", 2, "林文，读书明理，任塾师三十年。");
            TreeNodeDto younger = Person("T100003", "林武", "男", "2", 2, "林武，习武从军，归乡后开设武馆。");
            // The wife is put in Child before the children.
            elder.Child.Add(Spouse("T100010", "王氏", "王氏，邻村王家女，勤俭持家。"));
            elder.Child.Add(Person("T100004", "林山", "男", "1", 3, "林山，经商于汉口。"));
            elder.Child.Add(Person("T100005", "林水", "男", "2", 3, "林水，务农，孝养父母。"));
            elder.Child.Add(Person("T100006", "林秀", "女", "1", 3, "林秀，适张氏。"));
            younger.Child.Add(Person("T100007", "林川", "男", "1", 3, "林川，木匠。"));
            root.Child.Add(Spouse("T100011", "陈氏", "陈氏，贤良淑德。"));
            root.Child.Add(elder);
            root.Child.Add(younger);
            root.Child.Add(Person("T100008", "林芳", "女", "1", 2, "林芳，适李氏。"));
            return new AncestryDetailResult { Data = root };
        }

        static TreeNodeDto Person(string sid, string name, string sex, string sort, int generation, string resume)
        {
            // Seniority takes one character of "德文山" by generation: 1 gives 德, 2 gives 文, 3 gives
            // 山. Any other generation makes Substring throw. The other optional texts are empty
            // strings, not null.
            return new TreeNodeDto
            {
                SID = sid, Pid = sid, Name = name, Surname = "林", LastName = name, Sex = sex, Sort = sort,
                Generation = generation.ToString(), Type = "0", Resume = resume, CJCJ = "", Note1 = "", Note2 = "",
                Note4 = "", Buried = "", Seniority = "德文山".Substring(generation - 1, 1), Img = "", Word = "",
                HasDiaoPai = "0", DiaoPaiInfo = "", Child = new List<TreeNodeDto>(),
            };
        }

        static TreeNodeDto Spouse(string sid, string name, string resume)
        {
            // A spouse always gets generation 1 and Sort "1", whoever she married; Type "1" marks
            // her as a spouse.
            TreeNodeDto spouse = Person(sid, name, "女", "1", 1, resume);
            spouse.Type = "1";
            return spouse;
        }
    }
}
