using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace Tests
{
    /// <summary>
    /// Test helper: the test assembly run as a second process, and the folders tests work in.
    /// </summary>
    public static class Helper
    {
        public static string BinDir { get { return AppDomain.CurrentDomain.BaseDirectory; } }

        public static string NewTempDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "allatro-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>Starts this assembly under mono with the given arguments.</summary>
        public static Process StartSelf(params string[] args)
        {
            var info = new ProcessStartInfo("mono", "\"" + typeof(Helper).Assembly.Location + "\" " + string.Join(" ", args))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            };
            return Process.Start(info);
        }

        public static int Main(string[] args)
        {
            if (args.Length == 3 && args[0] == "checker")
            {
                // Holds a SingleInstanceChecker for args[2] ms and prints whether it was first.
                var checker = new Common.SingleInstanceChecker(args[1], m => { });
                Console.WriteLine("first=" + checker.IsFirstInstance);
                if (!checker.IsFirstInstance) checker.SendMessageToFirstInstance("hello from the second");
                Console.Out.Flush();
                Thread.Sleep(int.Parse(args[2]));
                checker.Dispose();
                return 0;
            }
            if (args.Length == 1 && args[0] == "paths")
            {
                // Prints the folders GlobalVariablesBase derives from this exe's folder.
                using (var globals = new CommonLogic.GlobalVariablesBase())
                {
                    Console.WriteLine(globals.DirStructure.InstallPath);
                    Console.WriteLine(globals.DirStructure.ResourcePath);
                    Console.WriteLine(globals.DirStructure.ThemeImagePath);
                    Console.WriteLine(globals.ISRRecordAudioFile);
                    Console.WriteLine(globals.DBConnection != null && globals.DBConnection.ExecuteSql("CREATE TABLE IF NOT EXISTS t (a INTEGER)"));
                }
                return 0;
            }
            if (args.Length == 3 && args[0] == "kernel")
                return KernelScenario(args[1], args[2]);
            if (args.Length == 2 && args[0] == "pointread")
                return PointReadScenario(args[1]);
            return 2;
        }

        /// <summary>
        /// ViewerPointRead started for unit U1001 (book B1001) from this exe's folder, where it looks
        /// for PointRead\bin\resource\books: with the book there ("found"), or missing and the
        /// download prompt answered "ok" or "cancel". Prints the shell's calls, the reader's
        /// arguments and whether the viewer's control is still there.
        /// </summary>
        private static int PointReadScenario(string mode)
        {
            Environment.CurrentDirectory = BinDir;
            string books = Path.Combine(BinDir, "PointRead", "bin", "resource", "books", "英语");
            if (Directory.Exists(books)) Directory.Delete(books, true);
            string argsFile = Path.Combine(BinDir, "PointRead", "bin", "app", "PointRead.exe.args");
            File.Delete(argsFile);
            if (mode == "found")
            {
                Directory.CreateDirectory(Path.Combine(books, "B1001", "B1001book"));
                File.WriteAllText(Path.Combine(books, "B1001", "B1001book", "book.xml"), "<Book/>");
            }
            else
            {
                Dialogs.Answer(mode == "ok" ? System.Windows.Forms.DialogResult.OK : System.Windows.Forms.DialogResult.Cancel);
            }

            var shell = new TestShell();
            var director = new allatro.Director.Director(shell);
            g2.Definitions.Constants.CurrentUnitId = "U1001";
            var viewer = director.Viewers["ViewerPointRead"];
            shell.Controls.Add(viewer.CreateDisplayControl());
            shell.Show();
            viewer.StartViewer();
            for (int i = 0; i < 50 && !File.Exists(argsFile) && mode != "cancel"; i++) Thread.Sleep(100);
            foreach (string call in shell.Calls) Console.WriteLine(call);
            Console.WriteLine("args " + (File.Exists(argsFile) ? string.Join(" ", File.ReadAllLines(argsFile)) : "none"));
            Console.WriteLine("control " + (viewer.DisplayControl != null));
            viewer.UnloadViewer();
            return 0;
        }

        /// <summary>
        /// KernelHandler as the shell uses it, from this exe's folder (it finds kernel\Kernel.exe and
        /// user\speaker01 through Application.StartupPath): connect, record, evaluate; then, with the
        /// kernel gone, a stop fails and the next recording starts the kernel again.
        /// </summary>
        private static int KernelScenario(string evalUrl, string pinyinUrl)
        {
            Directory.CreateDirectory(Path.Combine(BinDir, "user", "speaker01"));
            var kernel = new allatro.Common.KernelHandler(IntPtr.Zero, evalUrl);
            var evaluated = new ManualResetEvent(false);
            kernel.OnKernelResponse += e =>
            {
                Console.WriteLine(e.ResponseName + " " + e.ResponseArgs[0]);
                evaluated.Set();
            };
            kernel.Connect();
            kernel.RecordEvaluate("1", "2", pinyinUrl, "opts");
            string speaker = Path.Combine(BinDir, "user", "speaker01");
            Console.WriteLine("py " + File.ReadAllText(Path.Combine(speaker, "py.txt")));
            Console.WriteLine("wav " + new FileInfo(Path.Combine(speaker, "user.wav")).Length);
            kernel.Evaluating("opts");
            evaluated.WaitOne(10000);

            kernel.Close();
            var pipe = (IntPtr)typeof(allatro.Common.NamePipeClient).GetField("fileHandle", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
            Console.WriteLine("pipe open " + File.Exists("/proc/self/fd/" + pipe));
            try
            {
                kernel.StopRecord();
                Console.WriteLine("stop sent");
            }
            catch (Exception ex)
            {
                Console.WriteLine("stop failed " + ex.Message);
            }
            File.Delete(Path.Combine(speaker, "user.wav"));
            kernel.RecordEvaluate("1", "1", pinyinUrl, "opts");
            Console.WriteLine("wav again " + File.Exists(Path.Combine(speaker, "user.wav")));
            kernel.Close();
            return 0;
        }
    }
}
