using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Data.Sqlite;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using VocaServer;

namespace VocaTests
{
    /// <summary>
    /// The app as a person uses it: the replacement server (in this process, on a free port) and the
    /// player program, driven through its typed commands. Each session has its own data folders.
    /// </summary>
    public sealed class PlayerSession : IDisposable
    {
        static readonly string prepared = Path.Combine(Path.GetTempPath(), "voca-test-prepared-" + Guid.NewGuid().ToString("N"));
        static readonly object prepareLock = new object();

        public readonly string Data;
        public readonly string State;
        public ReplacementServer Server { get; private set; }
        Process player;
        readonly BlockingCollection<string> lines = new BlockingCollection<string>();
        readonly StringBuilder log = new StringBuilder();

        /// <param name="serverUp">false starts the app with its server not running.</param>
        /// <param name="packsInPlace">true starts from a data folder that already holds the packs.</param>
        public PlayerSession(bool serverUp = true, bool packsInPlace = true, params string[] playerPrefs)
        {
            string id = Guid.NewGuid().ToString("N");
            Data = Path.Combine(Path.GetTempPath(), "voca-data-" + id);
            State = Path.Combine(Path.GetTempPath(), "voca-state-" + id);
            Server = new ReplacementServer(ReplacementServer.FindDataFolder(), ReplacementServer.FreePort(), State);
            if (serverUp) Server.Start();
            if (packsInPlace) CopyFolder(PreparedData(), Data);
            if (playerPrefs.Length > 0) File.AppendAllLines(Path.Combine(Data, "PlayerPrefs.txt"), playerPrefs);
            player = StartPlayer();
        }

        /// <summary>PlayerPrefs lines of a stored lecture (VOC01 still in its period): tests that start behind the licence.</summary>
        public static readonly string[] StoredLecture =
        {
            "user_id\tsample", "user_pw\tsample1234", "user_name\t홍길동", "lec_code\tVOC01", "al_idx\t1,2,3,4",
            "study_sdate\t2026-01-01", "study_edate\t2099-12-31",
        };

        Process StartPlayer()
        {
            ProcessStartInfo info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Player.dll"))
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                StandardOutputEncoding = Encoding.UTF8,
            };
            info.Environment["VOCA_DATA"] = Data;
            info.Environment["VOCA_SERVER"] = Server.BaseUrl;
            Process p = Process.Start(info);
            p.OutputDataReceived += (s, e) => { if (e.Data != null) { lock (log) log.AppendLine(e.Data); lines.Add(e.Data); } };
            p.ErrorDataReceived += (s, e) => { if (e.Data != null) lock (log) log.AppendLine(e.Data); };
            p.BeginOutputReadLine();
            p.BeginErrorReadLine();
            p.StandardInput.AutoFlush = true;
            return p;
        }

        /// <summary>Quits the app and starts it again on the same data (with the PlayerPrefs lines given added), as a learner opens it again.</summary>
        public void Restart(params string[] playerPrefs)
        {
            Do("quit");
            if (!player.WaitForExit(20000)) player.Kill();
            File.AppendAllLines(Path.Combine(Data, "PlayerPrefs.txt"), playerPrefs);
            while (lines.TryTake(out string _)) { }
            player = StartPlayer();
        }

        /// <summary>Everything the player printed so far.</summary>
        public string Log { get { lock (log) return log.ToString(); } }

        public bool Exited { get { return player.WaitForExit(0); } }

        public void Do(string command)
        {
            player.StandardInput.WriteLine(command);
        }

        /// <summary>Sends a command and waits until the player has run it.</summary>
        public void Run(string command)
        {
            Do(command);
            Screen();
        }

        /// <summary>What the player's "screen" command prints.</summary>
        public string Screen()
        {
            Do("screen");
            StringBuilder sb = null;
            while (lines.TryTake(out string line, TimeSpan.FromSeconds(60)))
            {
                if (line == "=== screen ===") sb = new StringBuilder();
                else if (line == "=== end ===" && sb != null) return sb.ToString();
                else if (sb != null) sb.AppendLine(line);
            }
            throw new TimeoutException("The player printed no screen (" + Threads() + ").\n" + Log);
        }

        /// <summary>What the player's threads wait on, for a player that stopped answering.</summary>
        string Threads()
        {
            if (player.HasExited) return "it exited with " + player.ExitCode;
            return string.Join(", ", Directory.GetDirectories("/proc/" + player.Id + "/task").Select(t => File.ReadAllText(t + "/comm").Trim() + ":" + File.ReadAllText(t + "/wchan").Trim()));
        }

        /// <summary>Looks at the screen until it shows the text; fails with the last screen.</summary>
        public string WaitFor(string text, float seconds = 20f)
        {
            return WaitFor(s => s.Contains(text), seconds, text);
        }

        public string WaitFor(Func<string, bool> shows, float seconds, string what = "what was awaited")
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            string screen;
            do
            {
                screen = Screen();
                if (shows(screen)) return screen;
                Do("wait 0.3");
            } while (DateTime.Now < end);
            throw new TimeoutException("The screen never showed " + what + ":\n" + screen + "\n--- log ---\n" + Log);
        }

        public void Dispose()
        {
            try
            {
                if (!Exited) Do("quit");
                if (!player.WaitForExit(10000)) player.Kill();
            }
            catch (InvalidOperationException) { }
            Server.Dispose();
            foreach (string folder in new[] { Data, State })
            {
                try { Directory.Delete(folder, true); } catch (IOException) { }
            }
        }

        /// <summary>A data folder after one first start, made once for all the tests.</summary>
        static string PreparedData()
        {
            lock (prepareLock)
            {
                if (!Directory.Exists(prepared))
                {
                    using (PlayerSession first = new PlayerSession(true, false))
                    {
                        first.WaitFor("P_MessageBox_OkCancel/B_Ok");
                        first.Run("send UI Root/_Root/P_MessageBox_OkCancel/B_Ok OnClick");
                        first.WaitFor("P_MainView");
                        first.Do("quit");
                        first.player.WaitForExit(10000);
                        CopyFolder(first.Data, prepared);
                    }
                }
                return prepared;
            }
        }

        /// <summary>A PlayerPrefs value the app saved.</summary>
        public string Pref(string key)
        {
            string line = File.ReadAllLines(Path.Combine(Data, "PlayerPrefs.txt")).LastOrDefault(l => l.StartsWith(key + "\t"));
            return line == null ? null : line.Substring(key.Length + 1);
        }

        /// <summary>Posts a form to the server's appDataCommService.php, as the app does; returns the answer.</summary>
        public string Post(params string[] fields)
        {
            var form = new List<KeyValuePair<string, string>>();
            for (int i = 0; i < fields.Length; i += 2) form.Add(new KeyValuePair<string, string>(fields[i], fields[i + 1]));
            using (var client = new System.Net.Http.HttpClient())
                return client.PostAsync(Server.BaseUrl + "/app/appDataCommService.php", new System.Net.Http.FormUrlEncodedContent(form)).Result.Content.ReadAsStringAsync().Result;
        }

        /// <summary>Runs a statement on the app's database, as earlier use of the app would have left it.</summary>
        public void Sql(string statement)
        {
            using (SqliteConnection db = OpenDatabase())
            {
                SqliteCommand cmd = db.CreateCommand();
                cmd.CommandText = statement;
                cmd.ExecuteNonQuery();
            }
        }

        SqliteConnection OpenDatabase()
        {
            SqliteConnection db = new SqliteConnection("Data Source=" + Path.Combine(Data, "VOCA_TEST.db") + ";Pooling=False");
            db.Open();
            return db;
        }

        /// <summary>One row of the app's Voca1StudyList, column name to value.</summary>
        public Dictionary<string, string> Row(int no)
        {
            using (SqliteConnection db = OpenDatabase())
            {
                SqliteCommand cmd = db.CreateCommand();
                cmd.CommandText = "SELECT * FROM Voca1StudyList WHERE No = $no";
                cmd.Parameters.AddWithValue("$no", no);
                using (SqliteDataReader r = cmd.ExecuteReader())
                {
                    r.Read();
                    return Enumerable.Range(0, r.FieldCount).ToDictionary(r.GetName, i => r.IsDBNull(i) ? null : Convert.ToString(r.GetValue(i)));
                }
            }
        }

        static void CopyFolder(string from, string to)
        {
            foreach (string dir in Directory.GetDirectories(from, "*", SearchOption.AllDirectories))
                Directory.CreateDirectory(dir.Replace(from, to));
            Directory.CreateDirectory(to);
            foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
                File.Copy(file, file.Replace(from, to), true);
        }
    }
}
