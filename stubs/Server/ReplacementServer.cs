// Replacement for the app's back-end server: the HTTP server on 127.0.0.1 and every answer it gives.
// POST .../appDataCommService.php answers each proc_flag the app sends; GET .../bbs_view.php shows a
// notice; the my-page pages named in data/pages.txt show their title and session; /voca/<zip> serves
// the data packs; .../more_apps/<image> serves the images named in data/moreapps.txt. Anything else is
// 404. It is also the app's licence server: it grants no lecture and registers no coupon.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace VocaServer
{
    public class ReplacementServer : IDisposable
    {
        public static readonly JsonSerializerOptions JsonOut = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        class Reply
        {
            public int Status; public string Type; public byte[] Body;
            public Reply(int status, string type, byte[] body) { Status = status; Type = type; Body = body; }
        }

        public string DataFolder { get; private set; }
        public string StateFolder { get; private set; }
        public int Port { get; private set; }
        public string BaseUrl { get { return "http://127.0.0.1:" + Port; } }
        /// <summary>Where each request is logged as one line; null logs nothing.</summary>
        public TextWriter Log { get; set; }

        readonly Packs packs;
        readonly StudyStore store;
        readonly ConcurrentDictionary<string, string> sessions = new ConcurrentDictionary<string, string>();
        HttpListener listener;

        /// <param name="port">0 picks a free port.</param>
        /// <param name="stateFolder">null: "state" beside the data folder.</param>
        public ReplacementServer(string dataFolder, int port = 0, string stateFolder = null)
        {
            DataFolder = Path.GetFullPath(dataFolder);
            StateFolder = Path.GetFullPath(stateFolder ?? Path.Combine(DataFolder, "..", "state"));
            Port = port;
            packs = new Packs(DataFolder);
            store = new StudyStore(StateFolder);
        }

        /// <summary>The data folder beside Server.csproj: looked for upward from the program (as
        /// data/ beside Server.csproj, or as stubs/Server/data/ of the repo), else under the current folder.</summary>
        public static string FindDataFolder()
        {
            for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
            {
                if (File.Exists(Path.Combine(dir.FullName, "Server.csproj")) && Directory.Exists(Path.Combine(dir.FullName, "data")))
                    return Path.Combine(dir.FullName, "data");
                if (File.Exists(Path.Combine(dir.FullName, "stubs", "Server", "Server.csproj")))
                    return Path.Combine(dir.FullName, "stubs", "Server", "data");
            }
            return Path.GetFullPath(Path.Combine("stubs", "Server", "data"));
        }

        public void Start()
        {
            if (listener != null) return;
            if (Port == 0) Port = FreePort();
            packs.Get();
            var l = new HttpListener();
            l.Prefixes.Add(BaseUrl + "/");
            l.Start();
            listener = l;
            Task.Run(async () =>
            {
                while (l.IsListening)
                {
                    HttpListenerContext c;
                    try { c = await l.GetContextAsync(); } catch { break; }
                    _ = Task.Run(() => Serve(c));
                }
            });
        }

        /// <summary>A port on 127.0.0.1 that nothing listens on now.</summary>
        public static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        public void Stop()
        {
            var l = listener;
            listener = null;
            if (l != null) try { l.Stop(); l.Close(); } catch { }
        }

        public void Dispose() { Stop(); }

        void Serve(HttpListenerContext c)
        {
            try
            {
                var fields = new Dictionary<string, string>();
                Reply r = Answer(c.Request, fields);
                if (Log != null) lock (Log) Log.WriteLine(c.Request.HttpMethod + " " + c.Request.Url.PathAndQuery + (fields.ContainsKey("proc_flag") ? " " + fields["proc_flag"] : "") + " -> " + r.Status);
                c.Response.StatusCode = r.Status;
                c.Response.ContentType = r.Type;
                c.Response.ContentLength64 = r.Body.Length;
                c.Response.OutputStream.Write(r.Body, 0, r.Body.Length);
            }
            catch (Exception e)
            {
                if (Log != null) lock (Log) Log.WriteLine(e);
                try { c.Response.StatusCode = 500; } catch { }
            }
            finally { try { c.Response.Close(); } catch { } }
        }

        Reply Answer(HttpListenerRequest req, Dictionary<string, string> fields)
        {
            string path = Uri.UnescapeDataString(req.Url.AbsolutePath);
            var query = new Dictionary<string, string>();
            ParsePairs(req.Url.Query, query);
            if (path.EndsWith("/appDataCommService.php", StringComparison.Ordinal))
            {
                foreach (var kv in query) fields[kv.Key] = kv.Value;
                ReadForm(req, fields);
                return Service(fields);
            }
            if (path.EndsWith("/bbs_view.php", StringComparison.Ordinal)) return NoticePage(query);
            foreach (string[] page in Rows("pages.txt"))
                if (path.EndsWith("/" + page[0], StringComparison.Ordinal)) return MyPage(page, query);
            foreach (var pack in packs.Get())
                if (path == "/voca/" + pack.File) return new Reply(200, "application/zip", pack.Bytes);
            if (path.Contains("/more_apps/") && Rows("moreapps.txt").Any(r => path.EndsWith("/more_apps/" + Col(r, 1), StringComparison.Ordinal) || path.EndsWith("/more_apps/" + Col(r, 2), StringComparison.Ordinal)))
                return new Reply(200, "image/png", File.ReadAllBytes(Path.Combine(DataFolder, "placeholder.png")));
            return Html(404, "404 Not Found", new[] { Escape(path) });
        }

        // ---- appDataCommService.php ----

        Reply Service(Dictionary<string, string> f)
        {
            string flag = Field(f, "proc_flag");
            switch (flag)
            {
                case "CONTENT_LIST_VOCA":
                {
                    var o = Result("OK", "콘텐츠 목록");
                    o["base_url"] = BaseUrl + "/voca/";
                    o["content_list"] = new JsonArray(packs.Get().Select(p => (JsonNode)new JsonObject
                        { ["type"] = p.Name, ["version"] = p.Version, ["size"] = p.Bytes.Length.ToString(), ["path"] = p.File }).ToArray());
                    return Json(o);
                }
                case "APP_UPDATE":
                {
                    var rows = Rows("app_versions.txt");
                    var o = Result("OK", "앱 버전");
                    o["app_version_list"] = new JsonArray(rows.Select(r => (JsonNode)new JsonObject { ["type"] = Col(r, 0), ["version"] = Col(r, 1) }).ToArray());
                    o["app_url"] = rows.Where(r => Col(r, 0) == "A").Select(r => Col(r, 2)).FirstOrDefault() ?? "";
                    return Json(o);
                }
                case "LOGIN":
                {
                    string id = Field(f, "user_id"), pw = Field(f, "passwd");
                    if (id.Length == 0 || pw.Length == 0) return Json(Result("ERROR", "파라미터 부족"));
                    string[] account = Account(id);
                    if (account == null || Col(account, 1) != pw) return Json(Result("ERROR", "회원 정보 없음"));
                    string sess = Convert.ToHexString(RandomNumberGenerator.GetBytes(13)).ToLowerInvariant();
                    sessions[sess] = id;
                    var o = Result("OK", "로그인 성공");
                    o["sess_id"] = sess;
                    o["user_id"] = id;
                    o["user_nm"] = Col(account, 2);
                    o["lecture_list"] = new JsonArray();   // the licence grants no lecture
                    return Json(o);
                }
                case "COUPON_REG":
                    // No coupon is registered on this server, so every code is refused as unregistered.
                    return Json(Result("ERROR", "Coupon Number Nonregistered"));
                case "BBS_LIST":
                {
                    string bbs = Field(f, "bbs_id");
                    bool events = Field(f, "event_flag") == "Y";
                    var o = Result("OK", "게시판 목록");
                    o["bbs_list"] = new JsonArray(Rows("notices.txt").Where(r => r[0] == bbs || (events && r[0] == "event")).Select(r => (JsonNode)new JsonObject
                        { ["bbs_id"] = Col(r, 0), ["data_idx"] = Col(r, 1), ["category_name"] = Col(r, 2), ["subject"] = Col(r, 3), ["subject_en"] = Col(r, 3), ["reg_date"] = Col(r, 4) }).ToArray());
                    return Json(o);
                }
                case "MORE_APPS":
                {
                    var o = Result("OK", "앱 목록");
                    o["base_url"] = BaseUrl + "/app/more_apps/";
                    o["more_app_list"] = new JsonArray(Rows("moreapps.txt").Select(r => (JsonNode)new JsonObject
                        { ["name"] = Col(r, 0), ["img"] = Col(r, 1), ["detail_img"] = Col(r, 2), ["link_url"] = Col(r, 3) }).ToArray());
                    return Json(o);
                }
                case "STUDY_SAVE": case "STUDY_CALL": case "STUDY_RESET": case "BADGE_CALL":
                    return Json(Study(flag, f));
                default:
                    return Json(Result("ERROR", "알 수 없는 proc_flag: " + flag), 404);
            }
        }

        JsonObject Study(string flag, Dictionary<string, string> f)
        {
            string user = Field(f, "user_id");
            if (user.Length == 0) return Result("ERROR", "파라미터 부족");
            if (Account(user) == null) return Result("ERROR", "회원 정보 없음");
            if (flag == "STUDY_SAVE")
            {
                JsonNode posted;
                try { posted = JsonNode.Parse(Field(f, "cmi_list")); } catch (JsonException) { posted = null; }
                var rows = posted is JsonArray a ? a.OfType<JsonObject>().ToList() : posted is JsonObject one ? new List<JsonObject> { one } : null;
                if (rows == null) return Result("ERROR", "파라미터 부족");
                return Result("OK", "저장 완료: " + store.Save(user, rows.Select(StudyStore.Row)) + "건");
            }
            if (flag == "STUDY_RESET")
                return Result("OK", "초기화 완료: " + store.Reset(user, List(Field(f, "al_idxs"))) + "건");
            if (flag == "STUDY_CALL")
            {
                // A lecture's rows are those of its course (al_idx is matched with prg_idx): every row of
                // the course in order, as the app numbers them by place, the saved ones as saved.
                var saved = store.Load(user);
                var o = Result("OK", "학습 기록");
                o["cmi_list"] = new JsonArray(Rows("courses.txt").Where(c => Col(c, 1) == Field(f, "al_idx"))
                    .SelectMany(c => Col(c, 2).Select((sec, i) => saved.FirstOrDefault(r => r["prg_idx"] == Col(c, 1) && r["unit"] == (i + 1).ToString()) ?? StudyStore.Empty(Col(c, 1), i + 1, sec)))
                    .Select(r => (JsonNode)StudyStore.ToJson(r)).ToArray());
                return o;
            }
            // BADGE_CALL: one string per course of grades A to C; character i is 'O' when the user's row of
            // that course with ps_idx i+1 is passed (is_passed Y), else 'X'.
            var passedRows = store.Load(user);
            var badges = Result("OK", "배지 목록");
            badges["badge_list"] = new JsonArray(Rows("courses.txt").Where(c => Col(c, 0) != "D").Select(c =>
            {
                var passed = new HashSet<long>(passedRows.Where(r => r["prg_idx"] == Col(c, 1) && r["is_passed"] == "Y").Select(r => Number(r["ps_idx"])));
                string info = new string(Enumerable.Range(1, Col(c, 2).Length).Select(i => passed.Contains(i) ? 'O' : 'X').ToArray());
                return (JsonNode)new JsonObject { ["grade"] = Col(c, 0), ["prg_idx"] = Col(c, 1), ["badge_info"] = info };
            }).ToArray());
            return badges;
        }

        // ---- pages ----

        Reply NoticePage(Dictionary<string, string> q)
        {
            string[] n = Rows("notices.txt").FirstOrDefault(r => Col(r, 0) == Field(q, "bbs_id") && Col(r, 1) == Field(q, "data_idx"));
            if (n == null) return Html(404, "404 Not Found", new[] { "게시물이 없습니다." });
            return Html(200, Col(n, 3), new[] { Escape("[" + Col(n, 2) + "] " + Col(n, 4)) }
                .Concat(Col(n, 5).Split(new[] { "\\n" }, StringSplitOptions.None).Select(Escape)));
        }

        Reply MyPage(string[] page, Dictionary<string, string> q)
        {
            string sess = Field(q, "PHPSESSID"), user;
            var lines = new List<string> { "세션: " + Escape(sess.Length > 0 ? sess : "(없음)") };
            string[] account = sessions.TryGetValue(sess, out user) ? Account(user) : null;
            if (account == null) lines.Add("로그인 정보 없음");
            else
            {
                lines.Add("회원: " + Escape(Col(account, 2) + " (" + Col(account, 0) + ")"));
                if (page[0] == "study_status.php")
                {
                    var rows = store.Load(user);
                    lines.Add("저장된 학습 기록: " + rows.Count + "건, 통과: " + rows.Count(r => r["is_passed"] == "Y") + "건");
                }
            }
            return Html(200, Col(page, 1), lines);
        }

        // ---- helpers ----

        string[] Account(string id) { return Rows("accounts.txt").FirstOrDefault(r => r[0] == id); }

        List<string[]> Rows(string file) { return ReadRows(Path.Combine(DataFolder, file)); }

        /// <summary>A tab-separated data file: lines starting with # are notes, the first other line is
        /// a header, empty lines are skipped.</summary>
        public static List<string[]> ReadRows(string path)
        {
            if (!File.Exists(path)) return new List<string[]>();
            return File.ReadAllLines(path, Encoding.UTF8).Where(l => !l.StartsWith("#", StringComparison.Ordinal)).Skip(1)
                .Where(l => l.Trim().Length > 0).Select(l => l.Split('\t')).ToList();
        }

        internal static string Col(string[] r, int i) { return i < r.Length ? r[i].Trim() : ""; }

        static string Field(Dictionary<string, string> f, string key) { string v; return f.TryGetValue(key, out v) && v != null ? v : ""; }

        static long Number(string s) { long n; return long.TryParse(s, out n) ? n : long.MaxValue; }

        static List<string> List(string commaList) { return commaList.Split(',').Select(s => s.Trim()).Where(s => s.Length > 0).ToList(); }

        static JsonObject Result(string code, string message) { return new JsonObject { ["result_code"] = code, ["result_message"] = message }; }

        static Reply Json(JsonObject o, int status = 200) { return new Reply(status, "application/json; charset=utf-8", Encoding.UTF8.GetBytes(o.ToJsonString(JsonOut))); }

        static string Escape(string s) { return WebUtility.HtmlEncode(s); }

        static Reply Html(int status, string title, IEnumerable<string> paragraphs)
        {
            string html = "<!DOCTYPE html>\n<html><head><meta charset=\"utf-8\"><title>" + Escape(title) + "</title></head>\n<body><h1>" + Escape(title) + "</h1>\n"
                + string.Concat(paragraphs.Select(p => "<p>" + p + "</p>\n")) + "</body></html>\n";
            return new Reply(status, "text/html; charset=utf-8", Encoding.UTF8.GetBytes(html));
        }

        static void ParsePairs(string s, Dictionary<string, string> into)
        {
            foreach (string pair in s.TrimStart('?').Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                int i = pair.IndexOf('=');
                into[WebUtility.UrlDecode(i < 0 ? pair : pair.Substring(0, i))] = i < 0 ? "" : WebUtility.UrlDecode(pair.Substring(i + 1));
            }
        }

        /// <summary>The posted form: application/x-www-form-urlencoded or multipart/form-data (text fields).</summary>
        static void ReadForm(HttpListenerRequest req, Dictionary<string, string> into)
        {
            if (!req.HasEntityBody) return;
            string body;
            using (var reader = new StreamReader(req.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
            string type = req.ContentType ?? "";
            int b = type.IndexOf("boundary=", StringComparison.OrdinalIgnoreCase);
            if (!type.StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase) || b < 0) { ParsePairs(body, into); return; }
            string boundary = "--" + type.Substring(b + 9).Split(';')[0].Trim().Trim('"');
            foreach (string part in body.Split(boundary))
            {
                int h = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
                if (h < 0) continue;
                Match m = Regex.Match(part.Substring(0, h), "(?<![A-Za-z])name=\"([^\"]*)\"");
                if (!m.Success) continue;
                string value = part.Substring(h + 4);
                into[m.Groups[1].Value] = value.EndsWith("\r\n", StringComparison.Ordinal) ? value.Substring(0, value.Length - 2) : value;
            }
        }
    }
}
