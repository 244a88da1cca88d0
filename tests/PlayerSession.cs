using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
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
        readonly Process player;
        readonly BlockingCollection<string> lines = new BlockingCollection<string>();
        readonly StringBuilder log = new StringBuilder();

        /// <param name="serverUp">false starts the app with its server not running.</param>
        /// <param name="packsInPlace">true starts from a data folder that already holds the packs.</param>
        public PlayerSession(bool serverUp = true, bool packsInPlace = true)
        {
            string id = Guid.NewGuid().ToString("N");
            Data = Path.Combine(Path.GetTempPath(), "voca-data-" + id);
            State = Path.Combine(Path.GetTempPath(), "voca-state-" + id);
            Server = new ReplacementServer(ReplacementServer.FindDataFolder(), FreePort(), State);
            if (serverUp) Server.Start();
            if (packsInPlace) CopyFolder(PreparedData(), Data);

            ProcessStartInfo info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Player.dll"))
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                StandardOutputEncoding = Encoding.UTF8,
            };
            info.Environment["VOCA_DATA"] = Data;
            info.Environment["VOCA_SERVER"] = Server.BaseUrl;
            player = Process.Start(info);
            player.OutputDataReceived += (s, e) => { if (e.Data != null) { lock (log) log.AppendLine(e.Data); lines.Add(e.Data); } };
            player.ErrorDataReceived += (s, e) => { if (e.Data != null) lock (log) log.AppendLine(e.Data); };
            player.BeginOutputReadLine();
            player.BeginErrorReadLine();
            player.StandardInput.AutoFlush = true;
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
            throw new TimeoutException("The player printed no screen.\n" + Log);
        }

        /// <summary>Looks at the screen until it shows the text; fails with the last screen.</summary>
        public string WaitFor(string text, float seconds = 20f)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            string screen;
            do
            {
                screen = Screen();
                if (screen.Contains(text)) return screen;
                Do("wait 0.3");
            } while (DateTime.Now < end);
            throw new TimeoutException("The screen never showed \"" + text + "\":\n" + screen + "\n--- log ---\n" + Log);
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

        static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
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
