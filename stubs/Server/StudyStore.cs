// Replacement for the app's back-end server: the study rows that STUDY_SAVE stores, one JSON file per
// user in the state folder (<escaped user id>.json: an array of rows, each the 17 cmi columns as
// strings). A row is known by prg_idx and unit; saving it again replaces it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace VocaServer
{
    public class StudyStore
    {
        public static readonly string[] Columns = {
            "prg_idx", "unit", "ps_idx", "sec_no", "attend_time", "attend_cnt", "attend_first_date",
            "attend_last_date", "is_passed", "pass_date", "score", "test_result", "incorrect_word_list",
            "study_word_cnt", "correct_word_cnt", "correct_word_list", "vocabulary_word_list" };

        static readonly JsonSerializerOptions Indented = new JsonSerializerOptions(ReplacementServer.JsonOut) { WriteIndented = true };
        readonly string folder;
        readonly object gate = new object();

        public StudyStore(string folder) { this.folder = folder; }

        string FileOf(string user) { return Path.Combine(folder, Uri.EscapeDataString(user) + ".json"); }

        static string Key(Dictionary<string, string> r) { return r["prg_idx"] + "\t" + r["unit"]; }

        /// <summary>A row nothing was saved for: not studied yet.</summary>
        public static Dictionary<string, string> Empty(string program, int unit, char section)
        {
            var r = Columns.ToDictionary(c => c, c => "");
            r["prg_idx"] = program;
            r["unit"] = r["ps_idx"] = unit.ToString();
            r["sec_no"] = section.ToString();
            foreach (string c in new[] { "attend_time", "attend_cnt", "score", "correct_word_cnt" }) r[c] = "0";
            foreach (string c in new[] { "attend_first_date", "attend_last_date", "pass_date" }) r[c] = "0000-00-00";
            r["is_passed"] = "N";
            r["study_word_cnt"] = "null";
            return r;
        }

        /// <summary>A posted row with every column, missing ones empty, numbers and null as text.</summary>
        public static Dictionary<string, string> Row(JsonObject o)
        {
            return Columns.ToDictionary(c => c, c =>
            {
                JsonNode n = o[c];
                string s;
                if (n == null) return "";
                return n is JsonValue v && v.TryGetValue(out s) ? s : n.ToJsonString();
            });
        }

        public static JsonObject ToJson(Dictionary<string, string> r)
        {
            var o = new JsonObject();
            foreach (string c in Columns) o[c] = r[c];
            return o;
        }

        public List<Dictionary<string, string>> Load(string user)
        {
            lock (gate)
            {
                string f = FileOf(user);
                if (!File.Exists(f)) return new List<Dictionary<string, string>>();
                return JsonNode.Parse(File.ReadAllText(f)).AsArray().Select(n => Row(n.AsObject())).ToList();
            }
        }

        public int Save(string user, IEnumerable<Dictionary<string, string>> rows)
        {
            lock (gate)
            {
                var all = Load(user);
                int n = 0;
                foreach (var r in rows)
                {
                    int i = all.FindIndex(x => Key(x) == Key(r));
                    if (i >= 0) all[i] = r; else all.Add(r);
                    n++;
                }
                Write(user, all);
                return n;
            }
        }

        /// <summary>Removes the user's rows of the given programs (prg_idx), or all of them when none is given.</summary>
        public int Reset(string user, ICollection<string> programs)
        {
            lock (gate)
            {
                var all = Load(user);
                int n = all.RemoveAll(r => programs.Count == 0 || programs.Contains(r["prg_idx"]));
                Write(user, all);
                return n;
            }
        }

        void Write(string user, List<Dictionary<string, string>> rows)
        {
            Directory.CreateDirectory(folder);
            var array = new JsonArray(rows.Select(r => (JsonNode)ToJson(r)).ToArray());
            File.WriteAllText(FileOf(user), array.ToJsonString(Indented));
        }
    }
}
