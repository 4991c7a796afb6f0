using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using PointRead;
using QAlbum;
using Xunit;

namespace Tests
{
    [Collection("Server")]
    public class PointReadTests : IDisposable
    {
        /// <summary>
        /// Reaches private and static members alike, so Field and Call work on any handler or
        /// control field of FrmMain.
        /// </summary>
        private const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;
        private static readonly string Books = Path.Combine(new CommonLogic.DirectoryStructureBase().ResourcePath, "books");
        private readonly ServerFixture server;
        private readonly FrmMain reader;
        /// <summary>
        /// Random.Next's upper bound is exclusive, giving a four-digit id from 1000 to 9998; Record
        /// filters the shared state by it so records from other tests are ignored.
        /// </summary>
        private readonly string history = new Random().Next(1000, 9999).ToString();

        public PointReadTests(ServerFixture server)
        {
            this.server = server;
            // The assertions below expect T1book to show five pages across its units (1,2 then 3,4
            // then 4,5) and five hot-area ids, and T2book to be the book chosen in the picker
            // test.
            TestBook.Write(Books, "英语", "G1", "T1book", 2, 3);
            TestBook.Write(Books, "英语", "G2", "T2book", 2);
            // As Program starts it: the globals, then the form for the host's book id, history and post address.
            typeof(FrmMain).Assembly.GetType("PointRead.Program").GetField("GlobalVar").SetValue(null, new GlobalVariables());
            // _recordId is static, so a value left by a previous reader instance in this process
            // would otherwise carry into this test.
            typeof(FrmMain).GetField("_recordId", Any).SetValue(null, string.Empty);
            reader = new FrmMain("T1book", history, server.Url("userData"));
            // Three levels up from the test bin folder is the solution folder; the path is given a
            // trailing separator.
            reader.ImageRootPath = Path.Combine(Helper.BinDir, "..", "..", "..", "PointRead", "Images") + Path.DirectorySeparatorChar;
            reader.Show();
        }

        public void Dispose()
        {
            // OpenForms is copied first because disposing a form removes it from that collection,
            // which would break the enumeration.
            foreach (Form form in new ArrayList(Application.OpenForms)) form.Dispose();
        }

        /// <summary>
        /// The instance argument is ignored for static fields, so this reads static and instance
        /// fields alike.
        /// </summary>
        private T Field<T>(string name) { return (T)typeof(FrmMain).GetField(name, Any).GetValue(reader); }

        private void Call(string method, params object[] args) { typeof(FrmMain).GetMethod(method, Any).Invoke(reader, args); }

        private ScalablePictureBox Left { get { return Field<ScalablePictureBox>("ctrlLeftBookPicBox"); } }

        private ScalablePictureBox Right { get { return Field<ScalablePictureBox>("ctlRightPic"); } }

        /// <summary>
        /// For example, "1,2" when the left box shows page 1 and the right box shows page 2.
        /// </summary>
        private string Spread { get { return Left.currentPage.PageNo + "," + Right.currentPage.PageNo; } }

        /// <summary>Clicks the box where the image point (x, y) is shown.</summary>
        private static void Click(ScalablePictureBox box, int x, int y)
        {
            // The image point is mapped into picture-box coordinates at the box's current zoom,
            // then the protected OnMouseClick is raised directly, so no real pointer is needed.
            var at = Util.ConvertPoint(new[] { new PointRead.Point { X = x.ToString(), Y = y.ToString() } }, box.PictureBox, box.ZoomRate)[0];
            typeof(Control).GetMethod("OnMouseClick", Any).Invoke(box.PictureBox, new object[] { new MouseEventArgs(MouseButtons.Left, 1, at.X, at.Y, 0) });
        }

        private JObject Record()
        {
            // Returns the last record posted under this instance's history id, or null when
            // nothing has been posted yet.
            return server.State()["records"].OfType<JObject>().LastOrDefault(r => (string)r["historyID"] == history);
        }

        [Fact]
        public void LoadsTheHostsBookAndShowsItsFirstTwoPages()
        {
            // The image widths 201 and 202 tell the two page images apart in this and later
            // assertions.
            Assert.Equal("1,2", Spread);
            Assert.Equal(201, Left.PictureBox.Image.Width);
            Assert.Equal(202, Right.PictureBox.Image.Width);
            Assert.Equal(5, Field<int>("_allTcrIDCount"));
            Assert.Equal(Left.Width, Right.Width);

            // DoEvents lets the resize layout run before the spread and the grown left box are
            // checked.
            reader.Size = new System.Drawing.Size(1000, 700);
            Application.DoEvents();
            Assert.Equal("1,2", Spread);
            Assert.True(Left.Height > 400);
        }

        [Fact]
        public void NextAndPreviousTurnThroughTheBookAcrossUnits()
        {
            // Trace: 1,2 -> 3,4 -> 4,5, and a further next stays at 4,5 at the end of the book;
            // previous goes 4,5 -> 2,3 -> 1,2.
            Call("btnNextPage_Click", null, EventArgs.Empty);
            Assert.Equal("3,4", Spread);
            Call("btnNextPage_Click", null, EventArgs.Empty);
            Assert.Equal("4,5", Spread);
            Call("btnNextPage_Click", null, EventArgs.Empty);
            Assert.Equal("4,5", Spread);
            Call("bnPreviousPage_Click_1", null, EventArgs.Empty);
            Assert.Equal("2,3", Spread);
            Call("bnPreviousPage_Click_1", null, EventArgs.Empty);
            Assert.Equal("1,2", Spread);
            Assert.Equal(202, Right.PictureBox.Image.Width);

            // Both previous-page handlers are expected to step back: from 4,5 the first gives 2,3
            // and the second gives 1,2.
            Call("btnNextPage_Click", null, EventArgs.Empty);
            Call("btnNextPage_Click", null, EventArgs.Empty);
            Call("bnPreviousPage_Click_1", null, EventArgs.Empty);
            Assert.Equal("2,3", Spread);
            Call("bnPreviousPage_Click", null, EventArgs.Empty);
            Assert.Equal("1,2", Spread);
        }

        [Fact]
        public void AHotAreaClickPlaysItsClipCountsItAndPostsTheRecordPastHalf()
        {
            // Clip files for clicked hot areas are expected in this folder, named after the book
            // and the hot-area id.
            string temp = Program_TempDir();
            Click(Left, 50, 50);
            Assert.True(File.Exists(Path.Combine(temp, "T1book_0.mp3")));
            Assert.Equal(TestBook.Mp3(0.2).Length, new FileInfo(Path.Combine(temp, "T1book_0.mp3")).Length);
            // The assertion below shows that this click adds no id to the clicked list.
            Click(Right, 190, 200);
            Assert.Equal(new[] { "0" }, Field<System.Collections.Generic.List<string>>("_hasClickedTCRID"));
            // Each id is kept only once, so after these two clicks the list holds just 0 and 1.
            Click(Right, 80, 170);
            Click(Right, 300, 290);
            Assert.Equal(new[] { "0", "1" }, Field<System.Collections.Generic.List<string>>("_hasClickedTCRID"));
            Assert.Equal(WMPLib.WMPPlayState.wmppsStopped, Field<AxWMPLib.AxWindowsMediaPlayer>("axWindowsMediaPlayer1").playState);
            // Two of five ids clicked is below half, so nothing is posted yet.
            Assert.Null(Record());

            Call("btnNextPage_Click", null, EventArgs.Empty);
            Click(Left, 50, 50);
            // The third distinct id posts a record: 3 of 5 gives scores 3 and degree 3 / 5 × 100 =
            // 60.
            JObject record = Record();
            Assert.Equal("PointRead", (string)record["moduleType"]);
            Assert.Equal("3", (string)record["scores"]);
            Assert.Equal(60.0, double.Parse((string)record["degree"]));

            Click(Right, 80, 170);
            // The post-study-record message triggers another post; the poll waits up to 50 × 100
            // ms = 5 s for scores to reach 4.
            var message = Message.Create(reader.Handle, PointReadMessage.WMPostStudyRecord, IntPtr.Zero, IntPtr.Zero);
            Call("WndProc", message);
            for (int i = 0; i < 50 && (string)Record()["scores"] != "4"; i++) Thread.Sleep(100);
            Assert.Equal("4", (string)Record()["scores"]);
            // The second post is expected to update the existing record rather than add a second
            // one for this history id.
            Assert.Single(server.State()["records"], r => (string)r["historyID"] == history);
        }

        private static string Program_TempDir()
        {
            return PointReadConstant.TempDir;
        }

        [Fact]
        public void DoubleClickOpensTheSinglePageAndItsCloseEnablesTheButtons()
        {
            // Opening the single page from the right box shows page 2 and disables both page
            // buttons while it is open.
            Call("BookPicBox_OnPicBoxDoubleClicked", Right, EventArgs.Empty);
            FrmSinglePage single = Application.OpenForms.OfType<FrmSinglePage>().Single();
            Assert.Equal("2", single.CurrentPage.PageNo);
            Assert.False(Field<Common.ImageButton>("btnNextPage").IsEnabled);
            Assert.False(Field<Common.ImageButton>("bnPreviousPage").IsEnabled);

            // The tips toggle applies to the single page and to both book boxes; a second press
            // turns it off again.
            Call("btnShowAllTips_Click", null, EventArgs.Empty);
            Assert.True(single.ShowAllHotTipTips);
            Assert.True(Left.ShowAllHotArea && Right.ShowAllHotArea);
            Assert.NotNull(Field<Button>("btnShowAllTips").Image);
            Call("btnShowAllTips_Click", null, EventArgs.Empty);
            Assert.False(Left.ShowAllHotArea);

            single.Close();
            Assert.True(Field<Common.ImageButton>("btnNextPage").IsEnabled);
            Assert.True(Field<Common.ImageButton>("bnPreviousPage").IsEnabled);

            // Opening again must not stack another handler on the single-page box, so its
            // double-click event keeps exactly one subscriber.
            Call("BookPicBox_OnPicBoxDoubleClicked", Left, EventArgs.Empty);
            var handlers = (Delegate)typeof(ScalablePictureBox).GetField("OnPicBoxDoubleClicked", Any).GetValue(Field<ScalablePictureBox>("singlePagePicbox"));
            Assert.Single(handlers.GetInvocationList());
        }

        [Fact]
        public void ExitAsksAndTellsTheHost()
        {
            bool told = false;
            reader.AppExitEventHandler += () => told = true;
            // With a No answer the host is not told; only after a Yes does the exit handler raise
            // AppExitEventHandler.
            Dialogs.Answer(DialogResult.No);
            Call("btnExit_Click_1", null, EventArgs.Empty);
            Assert.False(told);
            Dialogs.Answer(DialogResult.Yes);
            Call("btnExit_Click_1", null, EventArgs.Empty);
            Assert.True(told);
        }

        [Fact]
        public void PlayPauseStopsAndResumesTheClip()
        {
            // A one-second clip in a fresh folder gives the player something long enough to still
            // be playing when the handler runs.
            var player = Field<AxWMPLib.AxWindowsMediaPlayer>("axWindowsMediaPlayer1");
            string clip = Path.Combine(Helper.NewTempDir(), "long.mp3");
            File.WriteAllBytes(clip, TestBook.Mp3(1));
            player.URL = clip;
            player.Ctlcontrols.play();
            // The assertions expect the first press to pause the clip and the second to leave the
            // player stopped.
            Call("btnPlayOrPause_Click", null, EventArgs.Empty);
            Assert.Equal(WMPLib.WMPPlayState.wmppsPaused, player.playState);
            Call("btnPlayOrPause_Click", null, EventArgs.Empty);
            Assert.Equal(WMPLib.WMPPlayState.wmppsStopped, player.playState);

            player.Ctlcontrols.play();
            // The stop-player message sent through WndProc also stops a playing clip.
            Call("WndProc", Message.Create(reader.Handle, PointReadMessage.WMStopPlayer, IntPtr.Zero, IntPtr.Zero));
            Assert.Equal(WMPLib.WMPPlayState.wmppsStopped, player.playState);
        }

        [Fact]
        public void TheUnitAndBookPickersApplyTheirChoice()
        {
            // While the unit picker is open the book button is disabled; choosing the second unit
            // shows 3,4 and enables it again.
            Call("btnSelectBook_Click_1", null, EventArgs.Empty);
            FrmSelectUnits units = Application.OpenForms.OfType<FrmSelectUnits>().Single();
            Assert.False(Field<Common.ImageButton>("btnSelectBook").IsEnabled);
            units.Choose(1);
            Assert.Equal("3,4", Spread);
            Assert.True(Field<Common.ImageButton>("btnSelectBook").IsEnabled);

            // The timer is started before the call so it can find the book picker while the call
            // below is still running; it polls every 200 ms, stops once the form exists, and
            // activates the T2book cover.
            var timer = new System.Windows.Forms.Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                FrmSelectBook books = Application.OpenForms.OfType<FrmSelectBook>().FirstOrDefault();
                if (books == null) return;
                timer.Stop();
                books.Controls.Find("coverT2book", true).Cast<CtlBookCoverPreviewer>().Single().Activate();
            };
            timer.Start();
            Call("btnSelectUnits_Click", null, EventArgs.Empty);
            // After the pick the reader has switched books and shows T2book's first spread.
            Assert.Equal("T2book", Field<Book>("currentBook").BookID);
            Assert.Equal("1,2", Spread);
            Assert.Equal(201, Left.PictureBox.Image.Width);
        }
    }

    /// <summary>PointRead.exe started as a program, from its own build folder with its sample book.</summary>
    public class PointReadProgramTests : IDisposable
    {
        /// <summary>
        /// Three levels up from the test bin folder, then PointRead's own Debug output with its
        /// sample book.
        /// </summary>
        private static readonly string Folder = Path.GetFullPath(Path.Combine(Helper.BinDir, "..", "..", "..", "PointRead", "bin", "Debug"));
        private static readonly string LogFile = Path.Combine(Folder, "..", "log", "PointRead.log");

        private static Process Start(string args)
        {
            // The working directory is set so the program resolves its relative resource and log
            // paths from its build folder.
            return Process.Start(new ProcessStartInfo("mono", "PointRead.exe " + args) { WorkingDirectory = Folder, UseShellExecute = false });
        }

        /// <summary>The reader's windows, found by title in the X window tree (xwininfo).</summary>
        private static int Windows(string title)
        {
            // xwininfo prints each window name in double quotes, so matching the quoted title
            // avoids counting longer names that contain it.
            var info = new ProcessStartInfo("xwininfo", "-root -tree") { UseShellExecute = false, RedirectStandardOutput = true };
            using (Process p = Process.Start(info))
            {
                string tree = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                return tree.Split('\n').Count(line => line.Contains("\"" + title + "\""));
            }
        }

        private static bool WaitForWindow(string title, int count)
        {
            // Polls up to 150 × 200 ms = 30 s for at least count windows with the title.
            for (int i = 0; i < 150 && Windows(title) < count; i++) Thread.Sleep(200);
            return Windows(title) >= count;
        }

        public void Dispose()
        {
            // Kills by command line; the pause gives the windows time to close before the next
            // test counts them.
            Process.Start("pkill", "-f PointRead.exe").WaitForExit();
            Thread.Sleep(500);
        }

        [Fact]
        public void PublishedStartShowsTheFirstEnglishBookAndASecondStartIsRefused()
        {
            // Windows already open are counted first, so the test only looks for one more.
            int before = Windows("畅言点读");
            Process first = Start("");
            Assert.True(WaitForWindow("畅言点读", before + 1));
            Process second = Start("");
            // The second start is expected to show a prompt; once OK is clicked it must exit while
            // the first keeps running.
            Assert.True(X.WaitFor("OK", 1, 30000));
            X.Click("OK");
            Assert.True(second.WaitForExit(15000));
            Assert.False(first.HasExited);
        }

        [Fact]
        public void HostedStartOpensTheNamedBookAndAMissingOneIsLogged()
        {
            // An unknown book id makes the program log the missing resource and exit within 30 s.
            Process missing = Start("NoSuchBook 0 5 g2elpwan");
            Assert.True(missing.WaitForExit(30000));
            Assert.Contains("资源目录中没有id为NoSuchBook的课本资源", File.ReadAllText(LogFile));

            int before = Windows("畅言点读");
            Start("B1001book 0 5 YDelpwan");
            Assert.True(WaitForWindow("畅言点读", before + 1));
        }
    }
}
