using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace VocaTests
{
    /// <summary>
    /// A fresh data folder for the app (its persistentDataPath, through the VOCA_DATA setting), removed
    /// afterwards.
    /// </summary>
    public sealed class AppData : IDisposable
    {
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "voca-test-" + Guid.NewGuid().ToString("N"));

        public AppData()
        {
            Directory.CreateDirectory(Folder);
            Environment.SetEnvironmentVariable("VOCA_DATA", Folder);
        }

        /// <summary>Writes a text-pack file where the app's parsers read it.</summary>
        public void WriteText(string name, params string[] lines)
        {
            Directory.CreateDirectory(AppPath.TextBasePath());
            File.WriteAllLines(AppPath.TextBasePath(name), lines);
        }

        /// <summary>The server's sample text pack, parsed as the app parses it after the download.</summary>
        public void LoadSampleContent()
        {
            Directory.CreateDirectory(AppPath.TextBasePath());
            foreach (string file in Directory.GetFiles(Path.Combine(VocaServer.ReplacementServer.FindDataFolder(), "TextData")))
                File.Copy(file, AppPath.TextBasePath(Path.GetFileName(file)));
            PackManager.Initialize();
        }

        public void Dispose()
        {
            try { Directory.Delete(Folder, true); } catch (IOException) { }
        }
    }
}
