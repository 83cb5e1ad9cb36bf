// Stand-in for the genealogy server: an HttpListener on http://127.0.0.1:<port>/ that answers the
// endpoints the AncestryExporter library and the FamilyTree client call, every answer computed
// from the data folder and what the client posted since (kept in memory).
// Answers are {"Result": ..., "Message": "...", "Data": ...}; which Result means success differs
// per endpoint, as the client reads it (0 for most).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GenealogyStandIn
{
    public partial class GenealogyServer : IDisposable
    {
        readonly HttpListener _listener = new HttpListener();
        readonly ConcurrentDictionary<string, string> _jsonFiles = new ConcurrentDictionary<string, string>();
        readonly object _gate = new object(); // requests run concurrently; the handlers change Data
        public GenealogyData Data { get; }
        public int Port { get; }
        public string BaseUrl => "http://127.0.0.1:" + Port;

        public static string DefaultDataFolder => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");

        GenealogyServer(int port, string dataFolder)
        {
            Port = port;
            Data = GenealogyData.Load(dataFolder ?? DefaultDataFolder);
            foreach (var u in Data.Users) u.PasswordMd5 = PasswordMd5(u.Password);
        }

        /// <summary>Loads the data folder (default: data/ beside the assembly) and starts listening.</summary>
        public static GenealogyServer Start(int port, string dataFolder = null)
        {
            var s = new GenealogyServer(port, dataFolder);
            s._listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            s._listener.Start();
            Task.Run(s.Loop);
            return s;
        }

        public void Stop() { if (_listener.IsListening) _listener.Stop(); _listener.Close(); }
        public void Dispose() => Stop();

        async Task Loop()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = await _listener.GetContextAsync(); }
                catch (Exception) { return; } // stopped
                _ = Task.Run(() => Serve(ctx));
            }
        }

        class Reply
        {
            public int Status = 200;
            public string Body;
            public byte[] Bytes; // instead of Body, for a file
            public string ContentType = "application/json; charset=utf-8";
        }

        static Reply Ok(object data, string message = "成功") => Answer(0, message, data);
        static Reply Fail(string message, int result = 1) => Answer(result, message, null);
        static Reply Json(object o) => new Reply { Body = JsonConvert.SerializeObject(o) };
        /// <summary>An answer with the Result its callers read (success or failure).</summary>
        static Reply Answer(int result, string message, object data) => Json(new { Result = result, Message = message, Data = data });

        void Serve(HttpListenerContext ctx)
        {
            Reply r;
            try
            {
                var body = new MemoryStream();
                ctx.Request.InputStream.CopyTo(body); // read before taking the lock
                lock (_gate) r = Route(ctx.Request, body.ToArray());
            }
            catch (Exception e) { r = Fail("服务器错误: " + e.Message, 500); r.Status = 500; }
            var bytes = r.Bytes ?? new UTF8Encoding(false).GetBytes(r.Body);
            ctx.Response.StatusCode = r.Status;
            ctx.Response.ContentType = r.ContentType;
            ctx.Response.ContentLength64 = bytes.Length;
            try { ctx.Response.OutputStream.Write(bytes, 0, bytes.Length); ctx.Response.Close(); }
            catch (Exception) { } // client went away
        }

        Reply Route(HttpListenerRequest req, byte[] body)
        {
            var raw = req.RawUrl ?? "/";
            // Unescaped UTF-8 bytes in the request line reach us one char per byte: decode them again.
            if (raw.Any(ch => ch > 0x7F) && raw.All(ch => ch <= 0xFF)) raw = Encoding.UTF8.GetString(raw.Select(ch => (byte)ch).ToArray());
            int qi = raw.IndexOf('?');
            var path = Uri.UnescapeDataString(qi < 0 ? raw : raw.Substring(0, qi)).TrimEnd('/');
            var q = ParseQuery(qi < 0 ? "" : raw.Substring(qi + 1));
            var baseUrl = req.Url.GetLeftPart(UriPartial.Authority);
            if (req.HttpMethod == "POST") return RoutePost(path.ToLowerInvariant(), q, req.ContentType, body, baseUrl);
            if (req.HttpMethod != "GET") return NotFound();
            switch (path.ToLowerInvariant())
            {
                case "/api/family/getgenealogyjson": return GetGenealogyJson(q, baseUrl);
                case "/api/genealogy/getgenealogyinfo": return GetGenealogyInfo(q);
                case "/api/projectoutput/getgenealogyoutinfo": return GetGenealogyOutInfo(q);
                case "/api/projectoutput/getgroupgenerationnopersons": return GetGroupGenerationNoPersons(q, baseUrl);
                case "/api/user/login": return Login(q);
                case "/api/payment/getgenealogypayedinfo": return GetGenealogyPayedInfo(q);
                case "/api/payment/getsaomaorderstate": return GetSaoMaOrderState(q);
                // start-up, projects, user
                case "/api/host/getvserioninfo": return GetVserionInfo(q);
                case "/api/genealogy/genealogyallqueryright": return GenealogyALLQueryRight(q);
                case "/api/genealogy/genealogygroupright": return GenealogyGroupRight(q);
                case "/api/genealogy/getgenealogyidnamebygroup": return GetGenealogyIDNamebyGroup(q);
                case "/api/genealogy/genealogynull": return GenealogyNull(q);
                case "/api/news/getnewsjson": return GetNewsJson(q);
                // 智能排版 (export page)
                case "/api/projectoutput/projectgroupoutputlistright": return ProjectGroupOutputListRight(q);
                case "/api/jpstyle/getstylelist": return GetStyleList(q);
                case "/api/projectoutput/getgenealogyoutset": return GetGenealogyOutSet(q);
                case "/api/projectoutput/getmygroupgenealogys": return GetMyGroupGenealogys(q);
                case "/api/projectoutput/getbranchancestor": return GetBranchAncestor(q);
                case "/api/projectoutput/deletejsondata": return DeleteJsonData(q);
                case "/api/family/getfather": return GetFather(q);
                case "/api/jpfontstyledirectory/getgenealogyoutfontset": return GetGenealogyOutFontSet(q);
                // members: invitations, audit, lists, the member form
                case "/api/personnel/getgenealogyphoneuser": return GetGenealogyPhoneUser(q);
                case "/api/sms/gethistorylist": return GetHistoryList(q);
                case "/api/personnel/updatephoneandsendsms": return UpdatePhoneAndSendSMS(q);
                case "/api/personneltemp/getlist": return PersonnelTempList(q);
                case "/api/personneltemp/auditinsertpass":
                case "/api/personneltemp/auditupdatepass": return Audit(q, true);
                case "/api/personneltemp/auditnopass": return Audit(q, false);
                case "/api/personnel/getfamilyrelatypeuser": return GetFamilyRelaTypeUser(q);
                case "/api/personnel/getgenealogygroupuser": return GetGenealogyGroupUser(q);
                case "/api/personnel/getperson": return GetPerson(q);
                case "/api/family/getfatherbysubsid": return GetFatherbySubSID(q);
                case "/api/family/getchildbyname": return GetChildbyName(q);
                case "/api/personnel/getfamilyrelation": return GetFamilyRelation(q);
                case "/api/user/getuserheadimg": return GetUserHeadImg(q);
                case "/api/user/updateheadimg": return UpdateHeadImg(q);
                // registration forms (户主登记表, 收集登记)
                case "/api/registform/getmainpersonlist": return GetMainPersonList(q);
                case "/api/registform/getrelationpersonlist": return GetRelationPersonList(q);
                case "/api/registform/sethuzhusid": return SetHuZhuSID(q);
                case "/api/registform/setrelationpersonsid": return SetRelationPersonSID(q);
                case "/api/registform/sethuzhuexported": return SetHuZhuExported(q);
            }
            if (path.StartsWith("/json/", StringComparison.Ordinal) && _jsonFiles.TryGetValue(path.Substring(6), out var json))
                return new Reply { Body = json };
            if (path.StartsWith("/uploads/", StringComparison.Ordinal) && _uploads.TryGetValue(path.Substring(9), out var file))
                return new Reply { Bytes = file, ContentType = ImageType(path) };
            if (path.StartsWith("/Resource/", StringComparison.OrdinalIgnoreCase))
            {   // the fonts 设置字体 downloads: whatever the Resource/ folder beside the exe holds
                var font = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resource", Path.GetFileName(path));
                if (File.Exists(font)) return new Reply { Bytes = File.ReadAllBytes(font), ContentType = "application/octet-stream" };
            }
            return NotFound();
        }

        Reply RoutePost(string path, Dictionary<string, string> q, string contentType, byte[] body, string baseUrl)
        {
            if (path == "/api/upload/uploadmemorialheadimg") return UploadMemorialHeadImg(contentType, body, baseUrl);
            JObject b = null;
            try { if (body.Length > 0) b = JObject.Parse(Encoding.UTF8.GetString(body)); }
            catch (JsonException) { return Fail("请求内容不是 JSON 对象"); }
            switch (path)
            {
                case "/api/projectoutput/addgenealogyoutput": return AddGenealogyOutput(b);
                case "/api/jpfontstyle/add": return SaveFontStyle(b, true);
                case "/api/jpfontstyle/update": return SaveFontStyle(b, false);
                case "/api/projectoutput/savebranchjson": return SaveBranchJson(b, true);
                case "/api/projectoutput/updatebranchjson": return SaveBranchJson(b, false);
                case "/api/payment/jiapuorder": return JiaPuOrder(b);
                case "/api/registform/addmainperson": return AddMainPerson(b);
                case "/api/personnel/addpeople": return AddPeople(b);
                case "/api/user/updatapasswordbyold": return UpdataPassWordByOld(b);
                case "/api/personnel/getformjson": return GetFormJson(q);
                case "/api/personnel/deletepeople": return DeletePeople(q);
            }
            return NotFound();
        }

        static Reply NotFound() { var r = Fail("Not Found", 404); r.Status = 404; return r; }

        /// <summary>Query names are matched case-insensitively; values are percent-decoded as UTF-8.</summary>
        static Dictionary<string, string> ParseQuery(string query)
        {
            var d = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (var part in query.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int e = part.IndexOf('=');
                string Dec(string s) => Uri.UnescapeDataString(s.Replace('+', ' '));
                d[Dec(e < 0 ? part : part.Substring(0, e))] = e < 0 ? "" : Dec(part.Substring(e + 1));
            }
            return d;
        }

        static string Arg(Dictionary<string, string> q, string name) => q.TryGetValue(name, out var v) ? v.Trim() : "";

        /// <summary>A posted value as text; null when the body, the key or its value is missing.</summary>
        static string Field(JObject b, string key) => b?[key] == null || b[key].Type == JTokenType.Null ? null : b[key].ToString();

        static int IntArg(Dictionary<string, string> q, string name, int otherwise) => int.TryParse(Arg(q, name), out var n) ? n : otherwise;

        /// <summary>Keeps a generated JSON file under /json/ and answers with its address.</summary>
        Reply Publish(string name, object content, string genealogyId, string baseUrl)
        {
            _jsonFiles[name] = JsonConvert.SerializeObject(content);
            return Ok(new { _jsonuri = baseUrl + "/json/" + name, _genealogyid = genealogyId });
        }

        // Uid is a genealogy id (the tree starts at its root person) or a blood member's SID (the
        // branch under that person). rootnum must be a whole number but does not change the tree.
        Reply GetGenealogyJson(Dictionary<string, string> q, string baseUrl)
        {
            string uid = Arg(q, "Uid"), rootnum = Arg(q, "rootnum"), gens = Arg(q, "childrengenerationnum");
            if (uid == "") return Fail("缺少参数 Uid");
            if (rootnum != "" && !int.TryParse(rootnum, out _)) return Fail("rootnum 不是整数");
            int below = -1;
            if (gens != "" && !int.TryParse(gens, out below)) return Fail("childrengenerationnum 不是整数");
            if (below <= 0) below = -1;
            var g = Data.FindGenealogy(uid);
            var root = g != null ? Data.RootOf(g) : Data.FindPerson(uid);
            if (root == null) return Fail("家谱或人员不存在: " + uid);
            if (root.SpouseOf != null) return Fail("配偶不能作为分支起点: " + uid);
            g = Data.GenealogyOf(root);
            return Publish("tree_" + uid + (below > 0 ? "_" + below : "") + ".json", Data.Tree(root, below), g.Id, baseUrl);
        }

        static object Summary(string uid, Genealogy g, string name, string ancestor, string branch, string note3) => new
        {
            Uid = uid, GenealogyID = g.Id, GenealogyName = name, Surname = g.Surname, Ancestor = ancestor,
            HallName = g.HallName, Branch = branch, Area = g.Area, Note3 = note3
        };

        // keyword: a genealogy id, or text found in a genealogy's name (e.g. 陈氏).
        Reply GetGenealogyInfo(Dictionary<string, string> q)
        {
            var k = Arg(q, "keyword");
            if (k == "") return Fail("缺少参数 keyword");
            var ds = Data.Genealogies.Where(g => g.Id == k || g.Name.Contains(k))
                .Select(g => Summary(g.Id, g, g.Name, Data.RootOf(g)?.Name ?? "", g.Branch, g.Note3)).ToList();
            return ds.Count == 0 ? Fail("未找到家谱: " + k) : Ok(new { ds });
        }

        Reply GetGenealogyOutInfo(Dictionary<string, string> q)
        {
            var o = FindOutput(Arg(q, "uid"));
            if (o == null) return Fail("家谱项目不存在: " + Arg(q, "uid"));
            var g = Data.FindGenealogy(o.GenealogyId);
            return Ok(new { ds = new[] { Summary(o.Id.ToString(), g, o.Name, o.Ancestor, o.Branch, o.Note3) } });
        }

        BookOutput FindOutput(string id) => int.TryParse(id, out var n) ? Data.Outputs.FirstOrDefault(o => o.Id == n) : null;

        // generations: comma list of generation numbers; genealogyId empty = the output's own
        // genealogy; showGirl "1"/"true" keeps daughters. groupid is accepted and not used.
        Reply GetGroupGenerationNoPersons(Dictionary<string, string> q, string baseUrl)
        {
            var o = FindOutput(Arg(q, "genealogyOutId"));
            if (o == null) return Fail("家谱项目不存在: " + Arg(q, "genealogyOutId"));
            var gid = Arg(q, "genealogyId");
            if (gid == "" || gid == "0") gid = o.GenealogyId;
            if (gid != o.GenealogyId) return Fail("家谱 " + gid + " 不属于项目 " + o.Id);
            if (Data.RootOf(Data.FindGenealogy(gid)) == null) return Fail("家谱还没有人员: " + gid);
            var list = new List<int>();
            foreach (var s in Arg(q, "generations").Split(new[] { ',', '，' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (!int.TryParse(s.Trim(), out var n)) return Fail("世代不是整数: " + s);
                list.Add(n);
            }
            if (list.Count == 0) return Fail("缺少参数 generations");
            var girl = Arg(q, "showGirl").ToLowerInvariant();
            bool showGirl = girl == "1" || girl == "true";
            var groups = Data.PeopleByGeneration(Data.FindGenealogy(gid), list, showGirl);
            return Publish("list_" + o.Id + "_" + gid + "_" + string.Join("-", list) + "_" + (showGirl ? 1 : 0) + ".json", groups, gid, baseUrl);
        }

        // Sign = MD5 hex of "RegisterPhone={0}&Password={1}&TS={2}" (UTF-8), any letter case.
        Reply Login(Dictionary<string, string> q)
        {
            string phone = Arg(q, "RegisterPhone"), pwd = q.TryGetValue("Password", out var p) ? p : "", sign = Arg(q, "Sign"), ts = Arg(q, "Ts");
            if (phone == "" || sign == "" || ts == "") return Fail("缺少参数");
            if (!string.Equals(sign, Md5Hex(string.Format("RegisterPhone={0}&Password={1}&TS={2}", phone, pwd, ts)), StringComparison.OrdinalIgnoreCase))
                return Fail("签名错误");
            var u = Data.Users.FirstOrDefault(x => x.Phone == phone);
            if (u == null) return Fail("用户不存在");
            if (u.PasswordMd5 != PasswordMd5(pwd)) return Fail("密码错误");
            // Username is the account (the phone): the client sends it back as RegisterPhone.
            return Ok(new { UId = u.Uid, Peopleid = u.PeopleId, Mobilephone = u.Phone, Username = u.Phone, Password = "" }, "登录成功");
        }

        /// <summary>The hash the client sends when the password changes (PageUserPWD).</summary>
        static string PasswordMd5(string password) => Md5Hex("jia" + password + "PU");

        static string Md5Hex(string s)
        {
            using (var md5 = MD5.Create())
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(s)).Select(b => b.ToString("x2")));
        }
    }
}
