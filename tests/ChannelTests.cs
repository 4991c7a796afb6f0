/*
 * Drives the lesson channels and viewers through a Director built on a TestShell. They run against
 * the shared local server from ServerFixture, and the tests check what they store there and what
 * they ask of the shell. Each test first sets the static Constants for user, current unit and unit
 * model, since these decide the unit shown, the buttons enabled and whose histories are written.
 * Page commands are simulated by raising the WebBrowser's navigation event through reflection.
 * Results that arrive later or from other processes are polled from the server state or from log
 * files written by stub programs.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using ChannelWeb.Controls;
using g2.Definitions;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Being in the Server collection, these tests share one ServerFixture and do not run in
    /// parallel with the other classes of that collection.
    /// </summary>
    [Collection("Server")]
    public class ChannelTests
    {
        private readonly ServerFixture server;
        private readonly TestShell shell = new TestShell();
        private readonly allatro.Director.Director director;

        public ChannelTests(ServerFixture server)
        {
            this.server = server;
            // Each test gets a new Director created with the binary folder as current directory.
            // Demo authorisation is switched off for every test.
            Environment.CurrentDirectory = Helper.BinDir;
            director = new allatro.Director.Director(shell);
            Constants.IsDemoAuth = false;
        }

        private UserControl Show(IViewer viewer)
        {
            // Parents the viewer's display control in the shell form before the test starts the
            // viewer.
            UserControl control = viewer.CreateDisplayControl();
            shell.Controls.Add(control);
            return control;
        }

        private static object Field(object owner, string name)
        {
            // Reads a private instance field by name. If the field is missing, GetField returns
            // null and the call throws, failing the test.
            return owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        /// <summary>Raises a page navigation on the browser, as a click on a link in the page does.</summary>
        private static bool Navigate(WebBrowser browser, string url)
        {
            var e = new WebBrowserNavigatingEventArgs(new Uri(url), "");
            typeof(WebBrowser).GetMethod("OnNavigating", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(browser, new object[] { e });
            return e.Cancel;
        }

        private JObject LastHistory(string user, string recordType)
        {
            // Gives the newest history of that user and record type in the server state. Last
            // throws when there is none, which fails the test.
            return server.State()["histories"].OfType<JObject>().Last(h => (string)h["UserName"] == user && (string)h["RecordType"] == recordType);
        }

        private static bool Enabled(Control channel, string viewer)
        {
            // Finds the viewer's button, named btn plus the viewer name, anywhere below the
            // channel control.
            return ((HudongClassButton)channel.Controls.Find("btn" + viewer, true)[0]).Enabled;
        }

        [Fact]
        public void LessionStudyShowsTheUnitItsViewerButtonsAndSwitchesViewers()
        {
            var channel = director.Channels["ChannelLessionStudy"];
            var control = (HuDongClassControl)channel.CreateDisplayControl();
            shell.Controls.Add(control);
            Constants.UserName = null;
            Constants.CurrentUnitId = "U1002";
            // With no user, starting on U1002 moves the channel to U1001 and leaves every viewer
            // button enabled. The shell is also asked for an achievement review.
            channel.StartChannel();

            Assert.Equal("U1001", Constants.CurrentUnitId);
            Assert.Equal(new[] { "一年级", "人教版", "Unit 1 Hello" }, control.NavigtionItems);
            foreach (string viewer in channel.Viewers.Keys)
                Assert.True(Enabled(control, viewer), viewer);
            Assert.Contains("UserInteract AchievementReview", shell.Calls);

            Constants.UserName = "tom";
            Constants.CurrentUnitId = "U1002";
            // For the signed-in user tom, U1002 is kept, and of the checked buttons only
            // ListenTest and WordStudy stay enabled.
            channel.Reload();
            Assert.Equal("Unit 2 Colours", control.NavigtionItems[2]);
            Assert.False(Enabled(control, "ViewerPointRead"));
            Assert.True(Enabled(control, "ViewerListenTest"));
            Assert.False(Enabled(control, "ViewerReadAssist"));
            Assert.False(Enabled(control, "ViewerSpeakTest"));
            Assert.False(Enabled(control, "ViewerSituDlg"));
            Assert.True(Enabled(control, "ViewerWordStudy"));

            Constants.UserName = null;
            // Signing out and reloading returns to U1001 with the buttons enabled again.
            channel.Reload();
            Assert.Equal("U1001", Constants.CurrentUnitId);
            Assert.True(Enabled(control, "ViewerPointRead"));

            var lession = (ChannelWeb.ChannelLessionStudy)channel;
            // GotoDetailStudy selects the channel in the shell and shows the viewer in pnlMain.
            // Moving from WordStudy removes it from the panel, while ListenTest stays after
            // SituDlg opens, so viewers differ in whether switching away unloads them.
            lession.GotoDetailStudy(null, "ViewerWordStudy");
            Assert.Contains("SelectChannel ChannelLessionStudy", shell.Calls);
            Assert.NotEmpty(control.pnlMain.Controls.Find("ViewerWordStudy", false));
            lession.GotoDetailStudy(null, "ViewerListenTest");
            Assert.Empty(control.pnlMain.Controls.Find("ViewerWordStudy", false));
            lession.GotoDetailStudy(null, "ViewerSituDlg");
            Assert.NotEmpty(control.pnlMain.Controls.Find("ViewerListenTest", false));
            Assert.NotEmpty(control.pnlMain.Controls.Find("ViewerSituDlg", false));

            // A second Director with DefaultShowViewer set shows that viewer on start, with no
            // GotoDetailStudy call.
            var other = new allatro.Director.Director(new TestShell()).Channels["ChannelLessionStudy"];
            other.DefaultShowViewer = "ViewerReadAssist";
            var otherControl = (HuDongClassControl)other.CreateDisplayControl();
            shell.Controls.Add(otherControl);
            other.StartChannel();
            Assert.NotEmpty(otherControl.pnlMain.Controls.Find("ViewerReadAssist", false));
            lession.UnloadAllViewer();
        }

        [Fact]
        public void WebViewersOpenTheirPageForTheUnitAndTheNewHistory()
        {
            Constants.UserName = "ann";
            Constants.CurrentUnitId = "U1001";
            // The unit model is fetched from the server before any viewer starts.
            Constants.CurrentUnitModel = director.UserDataHandle.GetUnitDetail("U1001");

            var listen = director.Viewers["ViewerListenTest"];
            Show(listen);
            listen.StartViewer();
            // Each start adds a history on the server and puts its id in the page address, so the
            // expected URL uses the newest history of that record type. The rsid, id and page path
            // vary with the unit.
            Assert.Equal("http://127.0.0.1:8765/pages/listentest.html?rsid=L1L2&historyid=" + LastHistory("ann", "ListenTest")["HistoryId"],
                Field(listen, "_listenTestUri"));

            var read = director.Viewers["ViewerReadAssist"];
            Show(read);
            read.StartViewer();
            Assert.Equal("http://127.0.0.1:8765/pages/readassist.html?op=history&id=R1&historyid=" + LastHistory("ann", "ReadAssist")["HistoryId"],
                Field(read, "_readAssistUri"));

            var situ = director.Viewers["ViewerSituDlg"];
            Show(situ);
            situ.StartViewer();
            Assert.Equal("http://127.0.0.1:8765/pages/situdlg/U1001.html?historyid=" + LastHistory("ann", "SituDlg")["HistoryId"],
                Field(situ, "_situDlgUri"));

            var speak = director.Viewers["ViewerSpeakTest"];
            Show(speak);
            speak.StartViewer();
            // SpeakTest stores its history under the record type SpeakenTest, spelt as here.
            Assert.Equal("U1001", (string)LastHistory("ann", "SpeakenTest")["UnitID"]);
        }

        [Fact]
        public void LeavingAViewerClosesItsHistoryAndCreditsTheUnitWhenItIsDone()
        {
            // A fresh user name starts progress and credits from nothing, so the values below come
            // from this test alone.
            string user = "u" + Guid.NewGuid().ToString("N").Substring(0, 6);
            Constants.UserName = user;
            Constants.CurrentUnitId = "U1002";
            Constants.CurrentUnitModel = director.UserDataHandle.GetUnitDetail("U1002");

            var listen = director.Viewers["ViewerListenTest"];
            Show(listen);
            listen.StartViewer();
            // Leaving closes the history, tells the shell that study ended and raises the unit's
            // progress to 50. That is the same value one closed ListenTest history gives in
            // DirectorTests.
            listen.LeaveOut();
            Assert.True((bool)LastHistory(user, "ListenTest")["Closed"]);
            Assert.Contains("UserInteract 学习结束", shell.Calls);
            Assert.Equal(50, director.UserDataHandle.GetStudyProgress(user, "U1002"));

            var word = director.Viewers["ViewerWordStudy"];
            Show(word);
            word.StartViewer();
            word.LeaveOut();
            word.UnloadViewer();
            // The credit reaches the server some time after unloading, so the test polls up to 50
            // × 100 ms = 5 s. Single then requires exactly one credit for this user.
            for (int i = 0; i < 50 && !server.State()["credits"].Any(c => (string)c["UserName"] == user); i++) Thread.Sleep(100);
            Assert.Equal("板块学习", (string)server.State()["credits"].Single(c => (string)c["UserName"] == user)["CreditType"]);
        }

        [Fact]
        public void WordStudyAndEasyMemoryRunTheirProgramsWithTheUnit()
        {
            // With no user, the word study program gets the demo user, while EasyMemory gets an
            // empty user field, as the expected first lines show.
            Constants.UserName = null;
            Constants.CurrentUnitId = "U1001";
            Constants.CurrentUnitModel = director.UserDataHandle.GetUnitDetail("U1001");
            string wordArgs = Path.Combine(Helper.BinDir, "WordStudy", "WordStudy.exe.args");
            string memoryArgs = Path.Combine(Helper.BinDir, "EasyMemory", "EasyMemory.exe.args");
            // Old args files are deleted so the poll below sees only files written by this run.
            File.Delete(wordArgs);
            File.Delete(memoryArgs);

            var word = director.Viewers["ViewerWordStudy"];
            var wordControl = (ViewerStandaloneApp.Controls.CenterAppBrowser)Show(word);
            word.StartViewer();
            string history = (string)LastHistory("demo", "WordStudy")["HistoryId"];
            var memory = director.Viewers["ViewerEasyMemory"];
            var memoryControl = (ViewerStandaloneApp.Controls.CenterAppBrowser)Show(memory);
            memory.StartViewer();
            // Polls up to 100 × 100 ms = 10 s until both programs have written their args files.
            for (int i = 0; i < 100 && !(File.Exists(wordArgs) && File.Exists(memoryArgs)); i++) Thread.Sleep(100);

            // The word study args end with the window handle of its hosting browser control and
            // the history id just created on the server.
            Assert.Equal(new[] { "demo|英语一年级上|人教版|U1001|Unit1Hello|一年级", "G2English", "false",
                wordControl.empBrowser.Handle.ToString(), history }, File.ReadAllLines(wordArgs));
            string[] memoryLine = File.ReadAllLines(memoryArgs);
            Assert.Equal("|英语一年级上|人教版|U1001|Unit1Hello|一年级", memoryLine[0]);
            Assert.Equal(memoryControl.empBrowser.Handle.ToString(), memoryLine.Last());
            word.UnloadViewer();
            memory.UnloadViewer();
        }

        [Fact]
        public void PaymentCheckIsReachedForViewersThatNeedARecord()
        {
            string log = Path.Combine(Helper.NewTempDir(), "check.log");
            // The payment check is observed through the log file named by CHECKRECORD_LOG. The
            // variable is cleared in finally so later tests run without it.
            Environment.SetEnvironmentVariable("CHECKRECORD_LOG", log);
            Constants.UserName = "tom";
            Constants.CurrentUnitId = "U1001";
            Constants.CurrentUnitModel = director.UserDataHandle.GetUnitDetail("U1001");
            try
            {
                var listen = director.Viewers["ViewerListenTest"];
                Show(listen);
                // Starting ListenTest writes nothing to the log, while WordStudy logs one line for
                // the unpaid user tom.
                listen.StartViewer();
                Assert.False(File.Exists(log));

                var word = director.Viewers["ViewerWordStudy"];
                Show(word);
                word.StartViewer();
                word.UnloadViewer();
                Assert.Equal(new[] { "StartCheckRecord tip=1: unpaid" }, File.ReadAllLines(log));
            }
            finally
            {
                Environment.SetEnvironmentVariable("CHECKRECORD_LOG", null);
            }
        }

        [Fact]
        public void HyperlinkChannelsOpenTheirPageInTheExternalBrowser()
        {
            string log = Path.Combine(Helper.NewTempDir(), "iexplore.log");
            // The iexplore stub folder goes first on PATH (':'-separated), so the channels'
            // browser launch runs the stub, which writes each address to IEXPLORE_LOG.
            string stubs = Path.GetFullPath(Path.Combine(Helper.BinDir, "..", "..", "..", "stubs", "iexplore"));
            string path = Environment.GetEnvironmentVariable("PATH");
            Environment.SetEnvironmentVariable("PATH", stubs + ":" + path);
            Environment.SetEnvironmentVariable("IEXPLORE_LOG", log);
            try
            {
                director.Channels["ChannelDiscuss"].StartChannel();
                director.Channels["ChannelEduVideo"].StartChannel();
                // The launches run in other processes, so the log is polled for up to 5 s until it
                // has two lines. It is sorted before comparing because the two may arrive in
                // either order.
                for (int i = 0; i < 50 && (!File.Exists(log) || File.ReadAllLines(log).Length < 2); i++) Thread.Sleep(100);
                Assert.Equal(new[] { "http://127.0.0.1:8765/pages/discuss.html", "http://127.0.0.1:8765/pages/video.html" },
                    File.ReadAllLines(log).OrderBy(l => l));
            }
            finally
            {
                // PATH is restored even when an assertion fails.
                Environment.SetEnvironmentVariable("PATH", path);
            }
        }

        [Fact]
        public void PageCommandsInTheLessonPageAndTheViewersReachTheChannel()
        {
            Constants.UserName = "kim";
            Constants.CurrentUnitId = "U1001";
            var channel = director.Channels["ChannelLessionStudy"];
            var control = (HuDongClassControl)channel.CreateDisplayControl();
            shell.Controls.Add(control);
            channel.StartChannel();

            string records = Helper.NewTempDir();
            // The upload is checked by the top-level take1.wav arriving under uploads/77 beside
            // the server's state file.
            File.WriteAllText(Path.Combine(records, "take1.wav"), "RIFF");
            File.WriteAllText(Path.Combine(Directory.CreateDirectory(Path.Combine(records, "again")).FullName, "take1.wav"), "RIFF");
            // The args are a JSON array: history id 77, score 88.5, the folder list serialised
            // twice so it arrives as a JSON string, and the record type. The whole array is then
            // URL-escaped.
            string args = Uri.EscapeDataString("[\"77\",88.5," + Newtonsoft.Json.JsonConvert.SerializeObject(Newtonsoft.Json.JsonConvert.SerializeObject(new[] { records })) + ",\"ReadAssist\"]");
            // A command in the lesson page's cover browser is handled and its navigation
            // cancelled. The server stores score and history id as strings.
            Assert.True(Navigate(control.wbsBookCover, "trig://invoke?target=ChannelLessionStudy&method=UploadUserRecord&callback=uploaded&args=" + args));
            JObject upload = server.State()["uploads"].OfType<JObject>().Last();
            Assert.Equal("88.5", (string)upload["Score"]);
            Assert.Equal("77", (string)upload["HistoryId"]);
            Assert.True(File.Exists(Path.Combine(Path.GetDirectoryName(server.StateFile), "uploads", "77", "take1.wav")));
            // A plain page address is no command, so navigation goes ahead.
            Assert.False(Navigate(control.wbsBookCover, "http://127.0.0.1:8765/pages/other.html"));

            // Commands from a viewer's browser reach the channel too. A unique feed text
            // identifies the entry on the server.
            foreach (string name in new[] { "ViewerReadAssist", "ViewerSpeakTest" })
            {
                var viewer = director.Viewers[name];
                var browser = ((ViewerStandaloneApp.Controls.WebBrowserControl)Show(viewer)).wbsBrowser;
                viewer.StartViewer();
                string feed = name + " " + Guid.NewGuid();
                Assert.True(Navigate(browser, "trig://invoke?target=ChannelLessionStudy&method=AddFeed&callback=fed&args=" +
                    Uri.EscapeDataString("[\"" + feed + "\",\"" + name + "\"]")));
                Assert.Contains(server.State()["feeds"], f => (string)f["Dynamic"] == feed && (string)f["UserName"] == "kim");
            }
        }

        [Theory]
        [InlineData("found")]
        [InlineData("ok")]
        [InlineData("cancel")]
        public void PointReadViewerRunsTheReaderForTheUnitsBookOrOffersTheDownload(string mode)
        {
            // Each mode runs in its own process. With found the reader starts without a download,
            // with ok it starts after the shell's ShowDownload, and with cancel nothing starts and
            // control False is printed.
            Process run = Helper.StartSelf("pointread", mode);
            string output = run.StandardOutput.ReadToEnd();
            // Waits up to 30 s, with the child's output as the failure message.
            Assert.True(run.WaitForExit(30000), output);
            // The save path keeps a backslash, which TestShell.ShowDownload turns into / before
            // laying out the book.
            string download = "ShowDownload http://127.0.0.1:8765/books/B1001.zip " + Path.Combine(Helper.BinDir, "PointRead\\resdownload\\B1001.zip");
            if (mode == "cancel")
            {
                Assert.DoesNotContain("ShowDownload", output);
                Assert.Contains("args none", output);
                Assert.Contains("control False", output);
                return;
            }
            Assert.Equal(mode == "ok", output.Contains(download));
            // The reader args begin with the book folder name, B1001 plus book, then 0, a number
            // and the application identifier.
            Assert.Matches("args B1001book 0 [0-9]+ g2elpwan", output);
            Assert.Contains("control True", output);
        }
    }
}
