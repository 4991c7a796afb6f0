// Stand-in for the external study programs the viewers start and embed: the word-study and the
// easy-memory programs (laid out as WordStudy/WordStudy.exe and EasyMemory/EasyMemory.exe), and
// upgrade/bin/auc.exe. It writes the arguments it was given, one a line, to <its own path>.args,
// then stays until it is closed (as an embedded program does) - except as auc.exe, the updater,
// which its caller waits for: that one ends at once.
using System;
using System.IO;
using System.Reflection;
using System.Threading;

namespace StudyApp
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string location = Assembly.GetEntryAssembly().Location;
            File.WriteAllLines(location + ".args", args);
            if (Path.GetFileNameWithoutExtension(location) == "auc") return;
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
