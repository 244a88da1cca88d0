/*
 * Covers the app's start. PlayerSession's serverUp and packsInPlace flags decide whether the
 * server answers and whether the content packs already exist, and each test follows the message
 * boxes from the splash to the main screen. Server.Start and Stop switch availability mid-test to
 * exercise retries, and StopsAt takes over the server's log so the server stops just as a named
 * request is logged. Two tests run engine parts on their own under AppData: the temp-folder flush,
 * and Netko's retried requests, which EngineLoop.RunUntil keeps driving until a condition holds or
 * the timeout passes.
 */
using System.IO;
using Belvovo;
using UnityEngine;
using Xunit;

namespace VocaTests
{
    public class StartTests
    {
        [Fact]
        public void FirstStartDownloadsThePacksAndShowsTheMainScreen()
        {
            using (PlayerSession app = new PlayerSession(serverUp: true, packsInPlace: false))
            {
                // A first start asks before downloading; after OK, the text pack, the Day1 audio
                // and the database must all be in the data folder, and grade A shows 0 of 10.
                string screen = app.WaitFor("P_MessageBox_OkCancel/B_Ok");
                Assert.Contains("콘텐츠 초기 데이터를 다운 받습니다.", screen);

                app.Run("send UI Root/_Root/P_MessageBox_OkCancel/B_Ok OnClick");
                screen = app.WaitFor("P_MainView");

                Assert.Contains("P_TopMenuView/objLeft_Menu", screen);
                Assert.Contains("P_MainView/ulGradeA  \"0 / 10\"", screen);
                Assert.True(File.Exists(Path.Combine(app.Data, "Data", "TextData", "GradeA.txt")));
                Assert.True(File.Exists(Path.Combine(app.Data, "Data", "AudioData", "Day1", "a_family_01.mp3")));
                Assert.True(File.Exists(Path.Combine(app.Data, "VOCA_TEST.db")));
            }
        }

        [Fact]
        public void FirstStartWithTheServerDownOffersARetryThatWorksOnceItIsUp()
        {
            using (PlayerSession app = new PlayerSession(serverUp: false, packsInPlace: false))
            {
                // A start with the server down offers a retry; once the server is up, the retry
                // reaches the download prompt.
                string screen = app.WaitFor("네트워크를 확인하고 다시 실행하세요.");
                Assert.Contains("\"다시 시도하기\"", screen);

                app.Server.Start();
                app.Run("send UI Root/_Root/P_MessageBox_OkCancel/B_Ok OnClick");
                app.WaitFor("콘텐츠 초기 데이터를 다운 받습니다.");

                // Stopping the server during the download makes it fail part-way, so the failure
                // prompt shows a progress below 100 %; confirming again with the server back up
                // reaches the main screen.
                app.Server.Stop();
                app.Run("send UI Root/_Root/P_MessageBox_OkCancel/B_Ok OnClick");
                screen = app.WaitFor(s => s.Contains("ulProgress") && s.Contains("P_MessageBox_OkCancel"), 20f, "the download's failure prompt");
                Assert.DoesNotContain("(100.00 %)", screen);
                app.Server.Start();
                app.Run("send UI Root/_Root/P_MessageBox_OkCancel/B_Ok OnClick");
                app.WaitFor("P_MainView");
            }
        }

        [Fact]
        public void AVersionCheckThatFailsStillOpensTheMainScreen()
        {
            using (PlayerSession app = new PlayerSession(serverUp: true, packsInPlace: false))
            {
                // The server stops once it logs an APP_UPDATE request, so the version check fails,
                // and the main screen must open anyway.
                app.Server.Log = new StopsAt(app.Server, "APP_UPDATE");
                app.WaitFor("P_MessageBox_OkCancel/B_Ok");
                app.Run("send UI Root/_Root/P_MessageBox_OkCancel/B_Ok OnClick");
                app.WaitFor("P_MainView");
            }
        }

        [Fact]
        public void TheTempFolderIsEmptiedWithItsSubfolders()
        {
            using (AppData data = new AppData())
            {
                // A file one folder down proves that subfolders are removed too: the temp root
                // must end with no entries at all.
                Directory.CreateDirectory(AppPath.TempPath("AudioData"));
                File.WriteAllText(Path.Combine(AppPath.TempPath("AudioData"), "a.mp3"), "");

                AppPath.FlushTempDirectory();

                Assert.Empty(Directory.GetFileSystemEntries(AppPath.TempPath()));
            }
        }

        /// <summary>The splash's request while the server is down: its handler retries it, and each retry must give back its slot.</summary>
        [Fact]
        public void ARequestRetriedManyTimesLeavesRoomForTheNextRequest()
        {
            using (AppData data = new AppData())
            {
                Netko.Initialize();
                string file = Path.Combine(data.Folder, "answer.txt");
                // Counts finishes; the handler retries while the count is below 40, so the
                // fortieth finish is the last one.
                int failures = 0;
                Netko.RequestText(null, "file://" + file).OnFinished += r => { if (++failures < 40) r.item.Retry(); };
                Assert.True(EngineLoop.RunUntil(() => failures == 40, 20f));

                // The file is written only after the retries end, so the second request can
                // succeed only if the queue still has room.
                File.WriteAllText(file, "ok");
                string text = null;
                Netko.RequestText(null, "file://" + file, null, Netko.HttpVerbs.POST).OnFinished += r => text = r.textData;
                Assert.True(EngineLoop.RunUntil(() => text != null, 20f));
                Assert.Equal("ok", text);
            }
        }

        [Fact]
        public void StartWithThePacksInPlaceGoesStraightToTheMainScreen()
        {
            using (PlayerSession app = new PlayerSession())
            {
                string screen = app.WaitFor("P_MainView");
                Assert.DoesNotContain("P_MessageBox", screen);
            }
        }

        /// <summary>Stops the server as it answers the request named, as a server that goes down then.</summary>
        sealed class StopsAt : StringWriter
        {
            /// <summary>
            /// Only WriteLine(string) is overridden, so only lines written whole are checked; each
            /// line that names the request stops the server again.
            /// </summary>
            readonly VocaServer.ReplacementServer server;
            readonly string request;
            public StopsAt(VocaServer.ReplacementServer server, string request) { this.server = server; this.request = request; }
            public override void WriteLine(string line) { if (line.Contains(request)) server.Stop(); }
        }
    }
}
