// Replacement for the app's back-end server: the program. Starts ReplacementServer on the port of
// VOCA_SERVER (default http://127.0.0.1:8765), with its state in VOCA_SERVER_STATE (default
// stubs/Server/state/), and runs until it is stopped (Ctrl+C or a kill).
using System;
using System.Threading;

namespace VocaServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string address = Environment.GetEnvironmentVariable("VOCA_SERVER");
            if (string.IsNullOrEmpty(address)) address = "http://127.0.0.1:8765";
            Uri uri;
            if (!Uri.TryCreate(address, UriKind.Absolute, out uri))
            {
                Console.Error.WriteLine("VOCA_SERVER is not a URL: " + address);
                return 2;
            }
            string state = Environment.GetEnvironmentVariable("VOCA_SERVER_STATE");
            using (var server = new ReplacementServer(ReplacementServer.FindDataFolder(), uri.Port, string.IsNullOrEmpty(state) ? null : state))
            {
                var stop = new ManualResetEvent(false);
                Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
                AppDomain.CurrentDomain.ProcessExit += (s, e) => stop.Set();
                server.Log = Console.Out;
                server.Start();
                Console.WriteLine("Replacement server on " + server.BaseUrl + " (data " + server.DataFolder + ", state " + server.StateFolder + ")");
                stop.WaitOne();
            }
            return 0;
        }
    }
}
