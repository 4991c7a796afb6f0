using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using allatro.Common;
using g2.Definitions;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Test helper: a shell window offering the shell commands by name and noting each call;
    /// ShowDownload lays out the downloaded book as the real shell's unzip does.
    /// </summary>
    public class TestShell : Form
    {
        /// <summary>
        /// Holds one entry per shell call, the method name then its arguments, in call order. Tests
        /// search it with Contains.
        /// </summary>
        public readonly List<string> Calls = new List<string>();

        /// <summary>
        /// This name is the target that commands addressed to the shell use.
        /// </summary>
        public TestShell() { Name = "TestShell"; }

        public string ThemeName { get { return ThemeEngine.DefaultTheme; } }

        public string Echo(string text) { return "echo " + text; }

        public void SelectChannel(string channelName) { Calls.Add("SelectChannel " + channelName); }

        public void UserInteract(string type) { Calls.Add("UserInteract " + type); }

        public void ShowDownload(string url, string saveFile, string saveFolder)
        {
            Calls.Add("ShowDownload " + url + " " + saveFile + " " + saveFolder);
            string id = Path.GetFileNameWithoutExtension(url);
            // saveFolder may hold backslashes, which become / before combining. The book is laid
            // out as folder/id/idbook/book.xml, with id the url's file name without extension,
            // e.g. B1001 from .../B1001.zip.
            string book = Path.Combine(saveFolder.Replace('\\', '/'), id, id + "book");
            Directory.CreateDirectory(book);
            File.WriteAllText(Path.Combine(book, "book.xml"), "<Book/>");
        }
    }

    [Collection("Server")]
    public class DirectorTests
    {
        private readonly ServerFixture server;

        public DirectorTests(ServerFixture server)
        {
            this.server = server;
        }

        [Fact]
        public void LoadsChannelsAndViewersAndJoinsEachChannelsViewers()
        {
            var director = new allatro.Director.Director(new TestShell());
            // Keys are compared in ordinal order so the expected list does not depend on load
            // order.
            Assert.Equal(new[] { "ChannelContest", "ChannelDiscuss", "ChannelEduVideo", "ChannelHome", "ChannelLessionStudy", "ChannelLibrary", "ChannelStudyHistory", "ChannelStudyMake" },
                director.Channels.Keys.OrderBy(k => k, StringComparer.Ordinal));
            Assert.Equal(7, director.Viewers.Count);
            IChannel lession = director.Channels["ChannelLessionStudy"];
            Assert.Equal(6, lession.Viewers.Count);
            foreach (var pair in lession.Viewers)
                Assert.Same(director.Viewers[pair.Key], pair.Value);
            Assert.Equal(ViewerChangeType.Unload, director.Viewers["ViewerPointRead"].ChangeType);
            Assert.True(director.Viewers["ViewerPointRead"].NeedRecord);
            // These constants are checked after the Director is built.
            Assert.Equal("g2elpwan", Constants.AppIdentifier);
            Assert.Equal("G2 English", Constants.ProductTitle);
            Assert.Equal("demo", Constants.DemoUserName);
        }

        [Fact]
        public void InvokeCommandReachesAChannelAViewerAndTheShellAndLogsAFailure()
        {
            var director = new allatro.Director.Director(new TestShell());
            Constants.UserName = "tom";
            string feed = "feed " + Guid.NewGuid();
            // A channel method reached this way writes to the server. The feed is found by its
            // unique text and the current user.
            director.InvokeCommand(new CommandModel { Target = "ChannelLessionStudy", InvokeMethod = "AddFeed", InvokeArgs = new object[] { feed, "ListenTest" } });
            Assert.Contains(server.State()["feeds"], f => (string)f["Dynamic"] == feed && (string)f["UserName"] == "tom");

            var control = director.InvokeCommand(new CommandModel { Target = "ViewerListenTest", InvokeMethod = "CreateDisplayControl" }) as UserControl;
            Assert.Equal("ViewerListenTest", control.Name);

            Assert.Equal("echo hi", director.InvokeCommand(new CommandModel { Target = "TestShell", InvokeMethod = "Echo", InvokeArgs = new object[] { "hi" } }));

            // An unknown method returns null, and the failure is written to log/allatro.log under
            // the binary folder.
            Assert.Null(director.InvokeCommand(new CommandModel { Target = "ChannelHome", InvokeMethod = "NoSuchMethod" }));
            string log = File.ReadAllText(Path.Combine(Helper.BinDir, "log", "allatro.log"));
            Assert.Contains("Error: Director.InvokeCommand", log);
        }

        [Fact]
        public void UserDataIsKeptByTheServer()
        {
            var director = new allatro.Director.Director(new TestShell());
            IUserDataHandle data = director.UserDataHandle;
            string user = "u" + Guid.NewGuid().ToString("N").Substring(0, 6);

            UnitDetail unit = data.GetUnitDetail("U1002");
            Assert.Equal("一年级", unit.GradeName);
            Assert.Equal("L3", unit.ListenTestRes);
            // An unknown unit still gives an object, with a null UnitName.
            Assert.Null(data.GetUnitDetail("nosuchunit").UnitName);
            Assert.Equal("B1001", data.GetPointReadId("U1001"));
            // Throws, failing the test, if the server time is not a parsable date.
            DateTime.Parse(data.GetServerTime());

            Assert.Equal(0, data.GetStudyProgress(user, "U1002"));
            var history = new UserHistoryModel { RecordType = "ListenTest", UnitID = "U1002", UserName = user, StartTime = data.GetServerTime() };
            // An open history does not count. Progress becomes 50 only after EndTime is set and
            // the update closes the history.
            history.HistoryId = data.AddUserHistory(history);
            Assert.Equal(0, data.GetStudyProgress(user, "U1002"));
            history.EndTime = data.GetServerTime();
            data.UpdateUserHistory(history);
            Assert.Equal(50, data.GetStudyProgress(user, "U1002"));
            Assert.Contains(server.State()["histories"], h => (string)h["HistoryId"] == history.HistoryId && (bool)h["Closed"]);
        }
    }

    public class ClientCommandTests
    {
        [Fact]
        public void TrigUrlGivesTheCommandAndAPlainUrlNone()
        {
            // The command may follow a # in an ordinary page URL. args is a JSON array, so 95
            // comes back as the double 95.0, a nested JSON string stays a string and null stays
            // null.
            CommandModel model = CommHandler.GetClientCommand(
                "http://127.0.0.1/page.html#trig://invoke?target=ChannelLessionStudy&method=UploadUserRecord&callback=done&args=[\"7\",95,\"[\\\"/tmp\\\"]\",null]");
            Assert.Equal("ChannelLessionStudy", model.Target);
            Assert.Equal("UploadUserRecord", model.InvokeMethod);
            Assert.Equal("done", model.CallBackMethod);
            Assert.Equal(new object[] { "7", 95.0, "[\"/tmp\"]", null }, model.InvokeArgs);

            Assert.Empty(CommHandler.GetClientCommand("trig://invoke?target=ChannelContest&method=GotoContest").InvokeArgs);
            Assert.Null(CommHandler.GetClientCommand("http://127.0.0.1/page.html?target=A&method=B"));
            Assert.Null(CommHandler.GetClientCommand("trig://invoke?method=B"));
        }

        [Fact]
        public void ConfigManReadsASettingOrGivesTheDefault()
        {
            var config = new ConfigMan();
            // A missing key gives an empty string from GetStringByKey, while GetGlobalConfig
            // returns the default passed in.
            Assert.Equal("demo", config.GetStringByKey("demoUser", "appData"));
            Assert.Equal("", config.GetStringByKey("nosuchkey", "appData"));
            Assert.Equal("g2elpwan", config.GetGlobalConfig("appIdentifier", "product", "other"));
            Assert.Equal("other", config.GetGlobalConfig("nosuchkey", "product", "other"));
        }
    }

    [Collection("Server")]
    public class KernelTests
    {
        private readonly ServerFixture server;

        public KernelTests(ServerFixture server)
        {
            this.server = server;
        }

        [Fact]
        public void RecordsThroughTheKernelEvaluatesAndStartsTheKernelAgainWhenItIsGone()
        {
            // The served pinyin text is what the kernel evaluates the recording against.
            server.Serve("pinyin/u1.txt", System.Text.Encoding.UTF8.GetBytes("ni3 hao3\n"));
            string input = Wav.Write(Path.Combine(Helper.NewTempDir(), "voice.wav"), 8000, 0.5, 0, 1.0, 0.5, 0.5, 0);
            var info = new ProcessStartInfo("mono", string.Format("\"{0}\" kernel {1} {2}",
                typeof(Helper).Assembly.Location, server.Url("userData"), server.Url("pinyin/u1.txt")))
            { UseShellExecute = false, RedirectStandardOutput = true };
            // The child reads the recording input from KERNEL_INPUT and reports each step on
            // standard output.
            info.EnvironmentVariables["KERNEL_INPUT"] = input;
            Process run = Process.Start(info);
            string output = run.StandardOutput.ReadToEnd();
            Assert.True(run.WaitForExit(60000), output);

            Assert.Contains("py ni3 hao3", output);
            // 44 + 2 × 8000 × 2 = 32044 bytes is the expected length of the recorded wav.
            Assert.Contains("wav " + (44 + 2 * 8000 * 2), output);
            Assert.Contains("evalresult {\"result\":\"true\",\"score\":50,\"paper\":\"ni3 hao3\",\"options\":\"opts\"}", output);
            // A stop command fails once the kernel pipe is gone, and a fresh recording still
            // succeeds after the kernel is started again.
            Assert.Contains("pipe open False", output);
            Assert.Contains("stop failed 命令发送失败!", output);
            Assert.Contains("wav again True", output);
        }

        [Fact]
        public void KernelMessagesBecomeResponses()
        {
            var kernel = new KernelHandler();
            var seen = new List<string>();
            kernel.OnKernelResponse += e => seen.Add(e.ResponseName + (e.ResponseArgs == null ? "" : ":" + string.Join(",", e.ResponseArgs)));
            // Sends one raw window message to the handler as msg, wParam and lParam, with a zero
            // window handle.
            Action<int, int, int> send = (msg, w, l) => kernel.HandleKernelMessage(Message.Create(IntPtr.Zero, msg, (IntPtr)w, (IntPtr)l));

            // Only message 1025 is mapped, by the low word of wParam: 120 begin, 121 recording,
            // 122 stopped, 220 progress, 212 over. For 121 the high word 50 and lParam 7 become
            // the args.
            send(1025, 120, 0);
            send(1025, (50 << 16) | 121, 7);
            send(1025, 122, 0);
            // With high word 7, lParam 0x05000003 gives the args "  3" and "5". The same message
            // with high word 6 gives no response, nor does code 101, nor 212 sent as message 1024.
            send(1025, (7 << 16) | 220, 0x05000003);
            send(1025, (6 << 16) | 220, 0x05000003);
            send(1025, 212, 0);
            send(1025, 101, 0);
            send(1024, 212, 0);

            Assert.Equal(new[] { "beginrecord", "onrecording:50,7", "recordstoped", "onevalprocess:  3,5", "evalover" }, seen);
        }
    }
}
