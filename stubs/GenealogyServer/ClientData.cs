// Stand-in for the genealogy server: the records behind the client's screens (projects, book
// styles and saved settings, registration forms, member changes awaiting audit, SMS history,
// news, the release), read from the data folder where a file is there and then kept in memory.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GenealogyStandIn
{
    /// <summary>A project (the client's group) of genealogies, and the users who may manage it.</summary>
    public class Project
    {
        public int GroupId;
        public string GroupName;
        public List<string> Genealogies = new List<string>(), Users = new List<string>();
    }

    /// <summary>A saved branch of a book output, under the names the export page reads.</summary>
    public class Branch
    {
        public int ID, GenealogyOutID, Sort, BranchStartFromOddPage, DetailStartFromOddPage;
        public string UserID, UserName, rootnum, childrengenerationnum, ZhongFengBranchText, Note1, Note2, Note3, Note4, Note5, Note6;
    }

    public partial class GenealogyData
    {
        public List<Project> Projects;
        public List<Branch> Branches = new List<Branch>();
        // Rows under the client's own key names, answered as they are kept.
        public List<JObject> Styles, News, DirectoryFontSets, RegistForms, RegistFormPersons, PersonnelTemp, SmsHistory;
        public List<JObject> FontSets = new List<JObject>(), Orders = new List<JObject>();
        public JObject Release;

        void LoadClientData(string folder)
        {
            T Optional<T>(string name) where T : new() =>
                File.Exists(Path.Combine(folder, name)) ? Read<T>(Path.Combine(folder, name)) : new T();
            Projects = Optional<List<Project>>("projects.json");
            Styles = Optional<List<JObject>>("styles.json");
            News = Optional<List<JObject>>("news.json");
            DirectoryFontSets = Optional<List<JObject>>("directory-fontsets.json");
            RegistForms = Optional<List<JObject>>("registforms.json");
            RegistFormPersons = Optional<List<JObject>>("registform-persons.json");
            PersonnelTemp = Optional<List<JObject>>("personnel-temp.json");
            SmsHistory = Optional<List<JObject>>("sms.json");
            Release = Optional<JObject>("release.json");
        }

        /// <summary>The digits after "JP" of a genealogy id or a Sid.</summary>
        public static int Number(string id) => int.TryParse(id.Substring(2), out var n) ? n : 0;

        /// <summary>A person's number (the client's Uid / UID).</summary>
        public static int UidOf(Person p) => Number(p.Sid);

        public Person FindPersonByUid(string uid) => _bySid.Values.FirstOrDefault(p => UidOf(p).ToString() == uid);

        public Project FindProject(string groupId) => Projects.FirstOrDefault(p => p.GroupId.ToString() == groupId);

        public Project ProjectOf(string genealogyId) => Projects.FirstOrDefault(p => p.Genealogies.Contains(genealogyId));

        public List<Project> ProjectsOf(string userId) => Projects.Where(p => p.Users.Contains(userId)).ToList();

        public static JObject FindRow(List<JObject> rows, string id) => rows.FirstOrDefault(r => (string)r["Id"] == id);

        /// <summary>One more than the largest id (1 when there is none).</summary>
        public static int NextId(IEnumerable<int> ids) => ids.DefaultIfEmpty(0).Max() + 1;

        public static int NextId(IEnumerable<JObject> rows) => NextId(rows.Select(r => (int)r["Id"]));
    }
}
