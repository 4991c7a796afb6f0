using System.IO;
using CommonLogic;

namespace PointRead
{
    /// <summary>
    /// One book on disk: its subject and grade folders, its audio package, its .xml and .data.
    /// </summary>
    public class BookResource
    {
        public string Subject { get; set; }
        public string Grade { get; set; }
        public string AudioFilePath { get; set; }
        public string BookDefFile { get; set; }
        public string ImageFilePath { get; set; }
        public Book BookDef { get; set; }
    }

    public static class BookUtil
    {
        public static Book GetBook(string fileName)
        {
            return Util.GetBook(fileName);
        }
    }

    public static class PointReadConstant
    {
        /// <summary>The folder clips are extracted to, ending with a separator; created when missing.</summary>
        public static string TempDir
        {
            get
            {
                string dir = Program.GlobalVar.DirStructure.TempPath + Path.DirectorySeparatorChar;
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        /// <summary>The books' folder, ending with a separator.</summary>
        public static string BookDir
        {
            get { return Path.Combine(Program.GlobalVar.DirStructure.ResourcePath, "books") + Path.DirectorySeparatorChar; }
        }
    }

    /// <summary>Messages the host posts to the reader's window.</summary>
    public static class PointReadMessage
    {
        private static int wmUser = 1024;

        public static int WMStopPlayer = wmUser + 257;
        public static int WMPostStudyRecord = wmUser + 258;
    }

    /// <summary>The reader's folders and database (see GlobalVariablesBase).</summary>
    public class GlobalVariables : GlobalVariablesBase
    {
    }
}
