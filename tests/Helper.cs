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
            return 2;
        }
    }
}
