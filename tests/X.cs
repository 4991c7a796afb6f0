using System.Diagnostics;
using System.Threading;

namespace Tests
{
    /// <summary>
    /// Test helper: the visible windows on the X display and mouse clicks on them (xdotool), to
    /// drive another process's windows as a user would.
    /// </summary>
    public static class X
    {
        private static string Run(string args)
        {
            var info = new ProcessStartInfo("xdotool", args) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            using (Process p = Process.Start(info))
            {
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                return output;
            }
        }

        /// <summary>Ids of the visible windows with exactly this title.</summary>
        public static string[] Find(string title)
        {
            return Run("search --onlyvisible --name \"^" + title + "$\"").Split(new[] { '\n' }, System.StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>Waits until at least count visible windows have this title.</summary>
        public static bool WaitFor(string title, int count, int ms)
        {
            for (int waited = 0; waited < ms; waited += 200)
            {
                if (Find(title).Length >= count) return true;
                Thread.Sleep(200);
            }
            return false;
        }

        public static void Click(string title)
        {
            Run("mousemove --window " + Find(title)[0] + " 5 5 click 1");
        }
    }
}
