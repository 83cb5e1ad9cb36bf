/*
 * One person of a downloaded genealogy tree, filled from JSON by Newtonsoft. Child holds both
 * offspring and spouses, told apart by Type: GetChildren keeps the "0" entries sorted by
 * TreeNodeDtoChildComparer, and GetSpouses keeps the "1" entries in list order. GetShowName and
 * GetIntGeneration turn raw text fields into a display name and a generation number. The
 * JsonIgnore properties are left out of JSON in both directions.
 */
using AncestryExporter.Model;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace AncestryExporter.API.DTO
{
    public class TreeNodeDto
    {
        public bool isHanglingCenter = false;
        public string SID { get; set; }

        public string Name { get; set; }

        public string Surname { get; set; }

        public string CJCJ { get; set; }

        public string Generation { get; set; }

        public string LastName { get; set; }

        public string Sort { get; set; }

        public string Pid { get; set; }

        public string Sex { get; set; }

        public int Rank { get; set; }

        public string Resume { get; set; }

        public string GenealogyID { get; set; }

        public string Note1 { get; set; }

        public string Note2 { get; set; }

        public string Note4 { get; set; }

        public string Buried { get; set; }

        public string Seniority { get; set; }

        public int FivePeroid { get; set; }

        public string Type { get; set; }

        /// <summary>
        /// Mixed list of offspring (Type "0") and spouses (Type "1"); it may be null, which both
        /// getters treat as empty.
        /// </summary>
        public List<TreeNodeDto> Child { get; set; }

        public string Img { get; set; }

        public string Word { get; set; }

        public string HasDiaoPai { get; set; }
        public string DiaoPaiInfo { get; set; }

        public string FatherLastName { get; set; }
        public List<TreeNodeDto> GetChildren()
        {
            if (Child == null) return new List<TreeNodeDto>();
            // ToList makes a new list, so the sort below leaves the order of Child untouched;
            // List.Sort is not stable, so entries the comparer ranks equal may come out in any
            // order.
            var childlist = Child.Where(t => t.Type == "0").ToList();
            var comp = new TreeNodeDtoChildComparer();
            childlist.Sort(comp);
            return childlist;
        }

        /// <summary>
        /// 返回名字
        /// </summary>
        /// <param name="useWord">使用文字名</param>
        public string GetShowName(bool useWord)
        {
            if (useWord)
            {
                // Word is used only when non-empty; null or "" falls back to LastName.
                return string.IsNullOrEmpty(Word) ? LastName : Word;
            }
            else
            {
                return LastName;
            }
        }

        public List<TreeNodeDto> GetSpouses()
        {
            if (Child == null) return new List<TreeNodeDto>();
            // Spouses come back in their JSON order, unsorted.
            return Child.Where(t => t.Type == "1").ToList();
        }

        public int GetIntGeneration()
        {
            if (string.IsNullOrEmpty(Generation))
            {
                return 1;
            }
            else
            {
                int d = 1;
                var exe = int.TryParse(Generation, out d);
                if (exe)
                {
                    return d;
                }
                else
                {
                    // Handles text like "x(3-5)": the first "(" at index 1 and the first "-" at
                    // index 3 give the substring "3", so the result is 3.
                    int begin = Generation.IndexOf("(");
                    int end = Generation.IndexOf("-");
                    // A missing "(", a missing "-" (index -1) or a dash before the parenthesis
                    // falls back to generation 1, as do empty text and unparsable digits.
                    if (begin < 0 || end <= begin) return 1;
                    var genstr = Generation.Substring(begin + 1, end - begin - 1);
                    d = 1;
                    var exe2 = int.TryParse(genstr, out d);
                    if (exe2)
                    {
                        return d;
                    }
                    else return 1;
                }
            }
        }

        [JsonIgnore]
        public string GrandFirstName { get; set; }
        [JsonIgnore]
        public string ParentFirstName { get; set; }
        [JsonIgnore]
        public string SmallRankName { get; set; }
        [JsonIgnore]
        public string FamilyOrder { get; set; }
    }
}
