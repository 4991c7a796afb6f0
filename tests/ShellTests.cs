using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using allatro.Shell;
using g2.Definitions;
using Xunit;

namespace Tests
{
    [Collection("Server")]
    public class IndexFormTests
    {
        private readonly ServerFixture server;

        public IndexFormTests(ServerFixture server)
        {
            this.server = server;
            // UserName is static, so it is reset before each test.
            Constants.UserName = null;
        }

        private static Control Shown(Form form, string channel)
        {
            // Looks only at direct children of ChannelContent; a channel counts as shown when
            // exactly one child has that name and it is visible.
            Control[] found = form.Controls.Find("ChannelContent", true)[0].Controls.Find(channel, false);
            return found.Length == 1 && found[0].Visible ? found[0] : null;
        }

        [Fact]
        public void MainWindowShowsTheFirstChannelSwitchesChannelsAndAsksBeforeClosing()
        {
            var form = new IndexForm();
            form.Show();
            Assert.NotNull(Shown(form, "ChannelHome"));
            var tabs = (TabControl)form.Controls.Find("tabControlNavigations", true)[0];
            Assert.Equal(new[] { "首页", "互动课程", "名师讲解" }, tabs.TabPages.Cast<TabPage>().Select(t => t.Text));
            Assert.Single(form.Controls.Find("pnlLibrary", true));

            tabs.SelectedIndex = 1;
            // Setting SelectedIndex alone is followed by the protected OnClick, since the channel
            // switch is expected to follow the tab click.
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tabs, new object[] { EventArgs.Empty });
            Assert.NotNull(Shown(form, "ChannelLessionStudy"));
            Assert.Null(Shown(form, "ChannelHome"));
            Assert.NotEmpty(Shown(form, "ChannelLessionStudy").Controls.Find("btnViewerListenTest", true));

            var director = (IDirector)typeof(IndexForm).GetField("_director", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
            // The command is routed through the director to the form by its Name and selects the
            // library channel.
            director.InvokeCommand(new CommandModel { Target = form.Name, InvokeMethod = "SelectChannel", InvokeArgs = new object[] { "ChannelLibrary" } });
            Assert.NotNull(Shown(form, "ChannelLibrary"));
            Assert.Null(Shown(form, "ChannelLessionStudy"));

            var kernelResponses = new System.Collections.Generic.List<string>();
            director.KernelHandler.OnKernelResponse += e => kernelResponses.Add(e.ResponseName);
            // 1025 is WM_USER + 1; with wParam 120 the assertion expects a single "beginrecord"
            // kernel response.
            typeof(IndexForm).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(form, new object[] { Message.Create(form.Handle, 1025, (IntPtr)120, IntPtr.Zero) });
            Assert.Equal(new[] { "beginrecord" }, kernelResponses);

            // Maximize/restore lays the tab bar out again (the window state itself needs a window manager).
            Control pnlTabs = form.Controls.Find("pnlTabs", true)[0], rightNav = pnlTabs.Controls.Find("pnlRightNav", true)[0];
            rightNav.Width = 1;
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form.Controls.Find("PicBoxMax", true)[0], new object[] { EventArgs.Empty });
            // Three tabs of 101 plus 45 are subtracted: with pnlTabs 1000 wide, the right nav
            // becomes 1000 - 303 - 45 = 652.
            Assert.Equal(pnlTabs.Width - 3 * 101 - 45, rightNav.Width);

            // The about box is closed from a timer started before the label click, because the
            // click is still running while the box is open; clicking its panel closes it.
            var timer = new System.Windows.Forms.Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                Form about = Application.OpenForms.OfType<AboutUs>().FirstOrDefault();
                if (about == null) return;
                timer.Stop();
                typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(about.Controls.Find("pnlAboutUs", false)[0], new object[] { EventArgs.Empty });
            };
            timer.Start();
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form.Controls.Find("lblAboutUs", true)[0], new object[] { EventArgs.Empty });
            Assert.Empty(Application.OpenForms.OfType<AboutUs>());

            // Closing asks first: Cancel keeps the form, OK lets it close and dispose.
            Dialogs.Answer(DialogResult.Cancel);
            form.Close();
            Assert.False(form.IsDisposed);
            Dialogs.Answer(DialogResult.OK);
            form.Close();
            Assert.True(form.IsDisposed);
        }

        [Fact]
        public void ShellControlsWorkOnTheirOwnAndAHeaderDragEndsWithTheMove()
        {
            // These controls are expected to build without a shell window around them.
            new ChannelControl(allatro.Common.ThemeEngine.DefaultTheme).SelectControl("ChannelEduVideo");
            Assert.Single(new ProgressUtil(ProgressBarType.DualProgressBar).Controls);

            using (var form = new IndexForm())
            {
                Control header = form.Controls.Find("TopLogoPanel", true)[0];
                var buttons = new MinMaxImgBtn();
                header.Controls.Add(buttons);
                // Reading Handle forces the control's window to be created.
                Assert.NotEqual(IntPtr.Zero, buttons.Handle);
                Assert.NotNull(((PictureBox)buttons.Controls.Find("PicBoxClose", false)[0]).Image);

                // Down and move at the same point; afterwards the form's own button bar must not
                // be left dragging.
                var press = new object[] { new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0) };
                typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(header, press);
                typeof(Control).GetMethod("OnMouseMove", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(header, press);
                object own = typeof(IndexForm).GetField("_minMaxImgBtn", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                Assert.False((bool)typeof(MinMaxImgBtn).GetField("isDragging", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(own));
            }
        }

        [Fact]
        public void ShowDownloadFetchesTheZipAndUnzipsIt()
        {
            var zip = new MemoryStream();
            // leaveOpen is true so the stream survives the archive's disposal, which writes the
            // zip's directory that ToArray then captures.
            using (var archive = new ZipArchive(zip, ZipArchiveMode.Create, true))
            using (var writer = new StreamWriter(archive.CreateEntry("B2002/B2002book/book.xml").Open()))
                writer.Write("<Book/>");
            server.Serve("books/B2002.zip", zip.ToArray());
            string dir = Helper.NewTempDir();

            // The target paths use backslashes, and the asserts expect them as nested folders with
            // the archive kept.
            using (var form = new IndexForm())
                form.ShowDownload(server.Url("books/B2002.zip"), Path.Combine(dir, "resdownload\\B2002.zip"), Path.Combine(dir, "books\\英语"));
            Assert.Equal("<Book/>", File.ReadAllText(Path.Combine(dir, "books", "英语", "B2002", "B2002book", "book.xml")));
            Assert.True(File.Exists(Path.Combine(dir, "resdownload", "B2002.zip")));
        }
    }

    [Collection("Server")]
    public class ShellProgramTests : IDisposable
    {
        private readonly ServerFixture server;
        /// <summary>
        /// This file appearing shows the updater was run; the constructor deletes it so each test
        /// starts without it.
        /// </summary>
        private readonly string updaterArgs = Path.Combine(Helper.BinDir, "upgrade", "bin", "auc.exe.args");

        public ShellProgramTests(ServerFixture server)
        {
            this.server = server;
            File.Delete(updaterArgs);
        }

        private Process StartShell()
        {
            return Process.Start(new ProcessStartInfo("mono", "allatro.Shell.exe") { WorkingDirectory = Helper.BinDir, UseShellExecute = false });
        }

        private void Upgrade(string answer)
        {
            // null removes upgrade.json so the server has no update answer to give.
            string file = Path.Combine(server.Root, "upgrade.json");
            if (answer == null) File.Delete(file);
            else server.Serve("upgrade.json", Encoding.UTF8.GetBytes(answer));
        }

        public void Dispose()
        {
            // Mono names every managed process mono-sgen, so the shells are found by command line.
            Process.Start("pkill", "-f allatro.Shell.exe").WaitForExit();
            Thread.Sleep(500);
        }

        [Fact]
        public void ASecondStartEndsAtOnceWhileTheFirstRuns()
        {
            // With no update offered, the second start must exit within 15 s, leaving one new
            // window and the first shell running.
            Upgrade("{\"HasUpdate\":false}");
            int windows = X.Find("allatro").Length;
            Process first = StartShell();
            Assert.True(X.WaitFor("allatro", windows + 1, 30000));
            Process second = StartShell();
            Assert.True(second.WaitForExit(15000));
            Assert.False(first.HasExited);
            Assert.Equal(windows + 1, X.Find("allatro").Length);
        }

        [Fact]
        public void WithoutAnUpdateOrAnAnswerTheMainWindowOpens()
        {
            Upgrade(null);
            int windows = X.Find("allatro").Length;
            StartShell();
            Assert.True(X.WaitFor("allatro", windows + 1, 30000));
        }

        [Fact]
        public void AnAcceptedUpdateRunsTheUpdaterAndRestarts()
        {
            // The answer switches to no update before OK is clicked, so the restarted shell opens
            // its window instead of asking again.
            Upgrade("{\"HasUpdate\":true}");
            int windows = X.Find("allatro").Length;
            Process first = StartShell();
            Assert.True(X.WaitFor("OK", 1, 30000));
            Upgrade("{\"HasUpdate\":false}");
            X.Click("OK");
            Assert.True(first.WaitForExit(15000));
            Assert.True(File.Exists(updaterArgs));
            Assert.True(X.WaitFor("allatro", windows + 1, 30000));
            // The restart shows up as another process whose command line contains
            // allatro.Shell.exe.
            Assert.Contains(Process.GetProcesses(), p => p.Id != first.Id && File.Exists("/proc/" + p.Id + "/cmdline")
                && File.ReadAllText("/proc/" + p.Id + "/cmdline").Contains("allatro.Shell.exe"));
        }

        [Fact]
        public void ARefusedForcedUpdateEndsTheProgram()
        {
            // A forced update refused with Cancel ends the shell without running the updater.
            Upgrade("{\"HasUpdate\":true,\"Enforce\":true}");
            Process first = StartShell();
            Assert.True(X.WaitFor("Cancel", 1, 30000));
            X.Click("Cancel");
            Assert.True(first.WaitForExit(15000));
            Assert.False(File.Exists(updaterArgs));
        }
    }
}
