// Stand-in for the genealogy server: the data it serves, read from the JSON files of its data
// folder (genealogy-*.json, outputs.json, users.json; the client's records in ClientData.cs), and
// the trees and lists computed from them. Kept in memory: changes are not written back.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace GenealogyStandIn
{
    public class Person
    {
        public string Sid, Name, Surname, Sex, Father, SpouseOf, Sort, Word, Cjcj, Resume, Note1, Note2, Buried, DiaoPai;
        public string Phone, HeadImg;
        /// <summary>The member form's other fields (BirthDate, Education, ...), by the client's names.</summary>
        public Dictionary<string, string> More = new Dictionary<string, string>();
    }

    public class Genealogy
    {
        public string Id, Name, Surname, HallName, Area, Branch, Note3, Seniority;
        public int FirstGeneration = 1;
        public List<Person> People = new List<Person>();
        /// <summary>The number of the last Sid given out, so a deleted person's Sid is not given again.</summary>
        [JsonIgnore] public int LastNumber;
    }

    public class BookOutput
    {
        public int Id;
        public string GenealogyId, Name, Branch, Ancestor, Note3;
    }

    public class User
    {
        public string Uid, PeopleId, Phone, Name, Password;
        /// <summary>Lower-case hex MD5 of "jia" + password + "PU", as the client sends it.</summary>
        [JsonIgnore] public string PasswordMd5;
    }

    /// <summary>One person as the client's TreeNodeDto reads it; spouses sit in Child with Type "1".</summary>
    public class NodeJson
    {
        public string SID, Name, Surname, LastName, Sex, Sort, Generation, Type, CJCJ, Resume, Note1, Note2, Note4,
            Buried, Seniority, Word, Img, HasDiaoPai, DiaoPaiInfo, Pid, FatherLastName, GenealogyID;
        public List<NodeJson> Child = new List<NodeJson>();
    }

    public class PeopleGroupJson
    {
        public int generation;
        public List<NodeJson> personList = new List<NodeJson>();
    }

    public partial class GenealogyData
    {
        public List<Genealogy> Genealogies = new List<Genealogy>();
        public List<BookOutput> Outputs = new List<BookOutput>();
        public List<User> Users = new List<User>();
        readonly Dictionary<string, Person> _bySid = new Dictionary<string, Person>();
        readonly Dictionary<string, Genealogy> _genealogyOf = new Dictionary<string, Genealogy>();

        public static GenealogyData Load(string folder)
        {
            if (!Directory.Exists(folder)) throw new DirectoryNotFoundException("data folder not found: " + folder);
            var d = new GenealogyData();
            foreach (var f in Directory.GetFiles(folder, "genealogy-*.json").OrderBy(f => f, StringComparer.Ordinal))
                d.Genealogies.Add(Read<Genealogy>(f));
            d.Outputs = Read<List<BookOutput>>(Path.Combine(folder, "outputs.json"));
            d.Users = Read<List<User>>(Path.Combine(folder, "users.json"));
            d.LoadClientData(folder);
            foreach (var g in d.Genealogies)
            {
                foreach (var p in g.People)
                {
                    if (d._bySid.ContainsKey(p.Sid)) throw new InvalidDataException("duplicate SID " + p.Sid);
                    d._bySid[p.Sid] = p;
                    d._genealogyOf[p.Sid] = g;
                }
                // A new genealogy has no people yet, so no root.
                if (g.People.Count(p => p.Father == null && p.SpouseOf == null) > 1)
                    throw new InvalidDataException("genealogy " + g.Id + " must have at most one root person");
                foreach (var p in g.People)
                    if ((p.Father ?? p.SpouseOf) is string r && (!d._bySid.ContainsKey(r) || d._genealogyOf[r] != g))
                        throw new InvalidDataException(p.Sid + " refers to unknown person " + r);
            }
            return d;
        }

        static T Read<T>(string file) => JsonConvert.DeserializeObject<T>(File.ReadAllText(file));

        public Genealogy FindGenealogy(string id) => Genealogies.FirstOrDefault(g => g.Id == id);
        public Genealogy GenealogyOf(Person p) => _genealogyOf[p.Sid];
        public Person FindPerson(string sid) => sid != null && _bySid.TryGetValue(sid, out var p) ? p : null;
        /// <summary>The first person of g; null while g has no people.</summary>
        public Person RootOf(Genealogy g) => g.People.SingleOrDefault(p => p.Father == null && p.SpouseOf == null);

        /// <summary>Adds p (its Sid made from g's id and the next number) to g.</summary>
        public void AddPerson(Genealogy g, Person p)
        {
            g.LastNumber = 1 + Math.Max(g.LastNumber, g.People.Select(x => int.TryParse(x.Sid.Substring(g.Id.Length), out var n) ? n : 0).DefaultIfEmpty(0).Max());
            p.Sid = g.Id + g.LastNumber.ToString("D5");
            g.People.Add(p);
            _bySid[p.Sid] = p;
            _genealogyOf[p.Sid] = g;
        }

        public void RemovePerson(Person p)
        {
            _genealogyOf[p.Sid].People.Remove(p);
            _bySid.Remove(p.Sid);
            _genealogyOf.Remove(p.Sid);
        }

        /// <summary>Blood children, sons first, then by birth order.</summary>
        public List<Person> ChildrenOf(Person p) => GenealogyOf(p).People.Where(c => c.Father == p.Sid)
            .OrderBy(c => c.Sex == "男" ? 0 : 1).ThenBy(c => SortNum(c)).ToList();

        public List<Person> SpousesOf(Person p) => GenealogyOf(p).People.Where(c => c.SpouseOf == p.Sid).OrderBy(SortNum).ToList();

        static int SortNum(Person p) => int.TryParse(p.Sort, out var n) ? n : 0;

        public int GenerationOf(Person p) =>
            p.Father != null ? GenerationOf(_bySid[p.Father]) + 1
            : p.SpouseOf != null ? GenerationOf(_bySid[p.SpouseOf])
            : GenealogyOf(p).FirstGeneration;

        public string LastNameOf(Person p)
        {
            var s = SurnameOf(p);
            return p.Name.StartsWith(s) && p.Name.Length > s.Length ? p.Name.Substring(s.Length) : p.Name;
        }

        string SurnameOf(Person p) => p.Surname ?? GenealogyOf(p).Surname;

        /// <summary>The person without descendants: spouses (Type "1") are in Child for a blood member.</summary>
        public NodeJson ToNode(Person p)
        {
            var g = GenealogyOf(p);
            int gen = GenerationOf(p);
            int i = gen - g.FirstGeneration;
            var father = FindPerson(p.Father);
            var n = new NodeJson
            {
                SID = p.Sid, Name = p.Name, Surname = SurnameOf(p), LastName = LastNameOf(p), Sex = p.Sex,
                Sort = p.Sort ?? "1", Generation = gen.ToString(), Type = p.SpouseOf == null ? "0" : "1",
                CJCJ = p.Cjcj ?? "", Resume = p.Resume ?? "", Note1 = p.Note1 ?? "", Note2 = p.Note2 ?? "", Note4 = "",
                Buried = p.Buried ?? "", Seniority = g.Seniority != null && i >= 0 && i < g.Seniority.Length ? g.Seniority[i].ToString() : "",
                Word = p.Word ?? "", Img = "", HasDiaoPai = string.IsNullOrEmpty(p.DiaoPai) ? "0" : "1", DiaoPaiInfo = p.DiaoPai ?? "",
                // Pid is the person's own id: the library finds a drawn node by it (FindChildNodeByPid).
                Pid = p.Sid, FatherLastName = father == null ? "" : LastNameOf(father), GenealogyID = g.Id
            };
            if (p.SpouseOf == null) n.Child.AddRange(SpousesOf(p).Select(ToNode));
            return n;
        }

        /// <summary>The subtree of p; generationsBelow &lt; 0 means all, 0 means p alone (with spouses).</summary>
        public NodeJson Tree(Person p, int generationsBelow)
        {
            var n = ToNode(p);
            if (generationsBelow != 0)
                n.Child.AddRange(ChildrenOf(p).Select(c => Tree(c, generationsBelow - 1)));
            return n;
        }

        /// <summary>Blood members of the given generations in lineage order (depth first); daughters
        /// only with showGirl, except a daughter who carries on the line (CJCJ "承嗣").</summary>
        public List<PeopleGroupJson> PeopleByGeneration(Genealogy g, IEnumerable<int> generations, bool showGirl)
        {
            var line = new List<Person>();
            void Walk(Person p) { line.Add(p); foreach (var c in ChildrenOf(p)) Walk(c); }
            if (RootOf(g) is Person root) Walk(root);
            return generations.Select(gen => new PeopleGroupJson
            {
                generation = gen,
                personList = line.Where(p => GenerationOf(p) == gen && (showGirl || p.Sex == "男" || p.Cjcj == "承嗣"))
                                 .Select(ToNode).ToList()
            }).ToList();
        }
    }
}
