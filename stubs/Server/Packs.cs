// Replacement for the app's back-end server: the three data packs named in data/versions.txt, built as
// zips from the data folder and built again when those files change. The text pack holds every file
// of data/TextData/ at its root; the audio and image packs hold data/placeholder.mp3 and
// data/placeholder.png under Day{n}/<name> for every audio and image column of every word row, the
// columns being those data/media_columns.txt gives for each word file (the app's word parsers).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace VocaServer
{
    public class Packs
    {
        public class Pack { public string Name, Version, File; public byte[] Bytes; }

        /// <summary>The order the app reads content_list in.</summary>
        public static readonly string[] Names = { "audio", "image", "text" };

        readonly string data;
        readonly object gate = new object();
        string stamp;
        List<Pack> built;

        public Packs(string dataFolder) { data = dataFolder; }

        string TextFolder { get { return Path.Combine(data, "TextData"); } }

        IEnumerable<string> TextFiles()
        {
            return Directory.Exists(TextFolder) ? Directory.GetFiles(TextFolder).OrderBy(f => f, StringComparer.Ordinal) : Enumerable.Empty<string>();
        }

        public List<Pack> Get()
        {
            lock (gate)
            {
                var inputs = TextFiles().Concat(new[] { "versions.txt", "media_columns.txt", "placeholder.mp3", "placeholder.png" }.Select(f => Path.Combine(data, f)));
                string now = string.Join("|", inputs.Select(f => { var i = new FileInfo(f); return i.Exists ? f + ":" + i.Length + ":" + i.LastWriteTimeUtc.Ticks : f; }));
                if (built == null || now != stamp) { built = Build(); stamp = now; }
                return built;
            }
        }

        List<Pack> Build()
        {
            var audio = new SortedSet<string>(StringComparer.Ordinal);
            var image = new SortedSet<string>(StringComparer.Ordinal);
            foreach (string[] layout in ReplacementServer.ReadRows(Path.Combine(data, "media_columns.txt")))
            {
                string file = Path.Combine(TextFolder, layout[0]);
                if (!File.Exists(file)) continue;
                int dayCol = int.Parse(layout[1]), imageCol = int.Parse(layout[2]);
                int[] audioCols = layout[3].Split(',').Select(int.Parse).ToArray();
                foreach (string[] cols in WordRows(file))
                {
                    int day;
                    if (!ParseDay(ReplacementServer.Col(cols, dayCol), out day)) continue;
                    Add(image, day, ReplacementServer.Col(cols, imageCol), ".png");
                    foreach (int a in audioCols) Add(audio, day, ReplacementServer.Col(cols, a), ".mp3");
                }
            }
            byte[] mp3 = File.ReadAllBytes(Path.Combine(data, "placeholder.mp3"));
            byte[] png = File.ReadAllBytes(Path.Combine(data, "placeholder.png"));
            var versions = ReplacementServer.ReadRows(Path.Combine(data, "versions.txt"));
            var packs = new List<Pack>();
            foreach (string name in Names)
            {
                string[] v = versions.FirstOrDefault(r => r[0] == name) ?? new[] { name, "1", name + ".zip" };
                var entries = name == "audio" ? audio.Select(n => Tuple.Create(n, mp3))
                            : name == "image" ? image.Select(n => Tuple.Create(n, png))
                            : TextFiles().Select(f => Tuple.Create(Path.GetFileName(f), File.ReadAllBytes(f)));
                packs.Add(new Pack { Name = name, Version = ReplacementServer.Col(v, 1), File = ReplacementServer.Col(v, 2), Bytes = Zip(entries) });
            }
            return packs;
        }

        /// <summary>Word rows as the app's parsers read them: after the header, up to the first empty
        /// line; rows without an index (a standard word's extra meanings) carry no files.</summary>
        static IEnumerable<string[]> WordRows(string file)
        {
            using (var reader = new StringReader(File.ReadAllText(file)))
            {
                reader.ReadLine();
                string line;
                while (!string.IsNullOrEmpty(line = reader.ReadLine()))
                {
                    string[] cols = line.Split('\t');
                    if (cols[0].Trim().Length > 0) yield return cols;
                }
            }
        }

        /// <summary>As Word.SetDay: "Day12" (or "Day07") is day 12 (7); anything else has no day.</summary>
        static bool ParseDay(string s, out int day)
        {
            day = -1;
            return s.Length > 3 && s.StartsWith("Day", StringComparison.Ordinal) && int.TryParse(s.Substring(3), out day);
        }

        static void Add(SortedSet<string> names, int day, string name, string extension)
        {
            if (name.Length > 0) names.Add("Day" + day + "/" + name + extension);
        }

        static byte[] Zip(IEnumerable<Tuple<string, byte[]>> entries)
        {
            using (var ms = new MemoryStream())
            {
                using (var zip = new ZipArchive(ms, ZipArchiveMode.Create, true))
                    foreach (var e in entries)
                        using (Stream s = zip.CreateEntry(e.Item1, CompressionLevel.Optimal).Open())
                            s.Write(e.Item2, 0, e.Item2.Length);
                return ms.ToArray();
            }
        }
    }
}
