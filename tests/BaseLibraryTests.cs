/*
 * Tests the shared base library directly: a database wrapper over a file, INI settings, a
 * single-instance check across processes, date arithmetic, string encodings, directory clean-up,
 * running an external program, a spreadsheet XML export, an image button and a thread wrapper. A
 * final test checks the paths derived from the install folder. Tests that need a second process
 * start this same test assembly through Helper.StartSelf with a mode word and read its standard
 * output. Every test that touches files works in a fresh folder from Helper.NewTempDir, so runs
 * share no files.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using CommonLogic;
using Xunit;

namespace Tests
{
    public class DBAccessTests
    {
        [Fact]
        public void ExecutesWithParametersQueriesAndKeepsOnlyCommittedTransactions()
        {
            string file = Path.Combine(Helper.NewTempDir(), "t.db3");
            using (var db = new DBAccess.DBAccess(file))
            {
                // Table setup; every later statement in this test works on this two-column table.
                Assert.True(db.ExecuteSql("CREATE TABLE book (id INTEGER, title TEXT)"));
                // The insert below takes @id and @title from these parameters. The CJK title
                // checks that text round-trips unchanged into the reader at the end.
                db.AddParamter("@id", 1, DbType.Int32);
                db.AddParamter("@title", "英语一年级", DbType.String);
                Assert.True(db.ExecuteSql("INSERT INTO book VALUES (@id, @title)"));
                // Clears the parameters so the later statements, which use literal values, run
                // without them.
                db.ParamtersClear();

                // Row 2 is committed and row 3 is rolled back, so only ids 1 and 2 remain. Both
                // the count and the reader below depend on that.
                db.BeginTransaction();
                db.ExecuteSql("INSERT INTO book VALUES (2, 'kept')");
                db.CommitTransaction();
                db.BeginTransaction();
                db.ExecuteSql("INSERT INTO book VALUES (3, 'dropped')");
                db.RollbackTransaction();

                // A statement on a missing table is reported as false, not thrown.
                Assert.False(db.ExecuteSql("INSERT INTO nosuchtable VALUES (1)"));
                // QueryRecordCount gives the affected rows of a non-query. Ids 1 and 2 match id <
                // 3, giving 2, and row 3 is absent because it was rolled back.
                Assert.Equal(2, db.QueryRecordCount("UPDATE book SET title = title WHERE id < 3"));

                using (var reader = db.QuerySql("SELECT id, title FROM book ORDER BY id"))
                {
                    Assert.True(reader.Read());
                    Assert.Equal("英语一年级", reader.GetString(1));
                    Assert.True(reader.Read());
                    Assert.Equal("kept", reader.GetString(1));
                    Assert.False(reader.Read());
                }
            }
            // The database file is still on disk after the wrapper is disposed.
            Assert.True(File.Exists(file));
        }
    }

    public class CommonTests
    {
        [Fact]
        public void IniFileValueWrittenIsReadByAnotherInstance()
        {
            string file = Path.Combine(Helper.NewTempDir(), "settings.ini");
            // Three separate instances each write once. The second write to host/page replaces the
            // first, and a fresh instance then reads both sections from the file.
            new Common.IniFile(file).WriteValue("host", "page", "http://127.0.0.1/页面");
            new Common.IniFile(file).WriteValue("host", "page", "http://127.0.0.1/new");
            new Common.IniFile(file).WriteValue("client", "exe", "a.exe");

            var ini = new Common.IniFile(file);
            Assert.Equal("http://127.0.0.1/new", ini.ReadValue("host", "page"));
            Assert.Equal("a.exe", ini.ReadValue("client", "exe"));
            // A missing key reads back as an empty string, not null.
            Assert.Equal("", ini.ReadValue("host", "missing"));
        }

        [Fact]
        public void SecondCheckerInAnotherProcessIsNotFirst()
        {
            // A random name keeps this check from meeting an instance left by another run.
            string name = "T" + Guid.NewGuid().ToString("N").Substring(0, 8);
            string received = null;
            using (var first = new Common.SingleInstanceChecker(name, m => received = m))
            {
                Assert.True(first.IsFirstInstance);
                // The child runs in checker mode with the same name. It prints whether it was
                // first and sends a message, which must arrive in this instance's callback.
                Process second = Helper.StartSelf("checker", name, "0");
                // Standard output is read before waiting, so a child that fills the pipe cannot
                // stall the wait.
                string line = second.StandardOutput.ReadLine();
                second.WaitForExit();
                Assert.Equal("first=False", line);
                Assert.Equal("hello from the second", received);
            }
        }

        [Fact]
        public void DateDiffGivesThePartAndDateDiffTotalTheWhole()
        {
            var a = new DateTime(2020, 1, 1, 10, 0, 0);
            var b = a.AddMinutes(90);
            // 90 minutes is 1 h 30 min, so DateDiff gives only the minute part, 30, while
            // DateDiffTotal gives the whole span, 90.
            Assert.Equal(30, Common.CommonFunction.DateDiff(a, b, "m"));
            Assert.Equal(90.0, Common.CommonFunction.DateDiffTotal(a, b, "m"));
            // Over 200 days the expected 7 months and 1 year exceed whole calendar periods (6 and
            // 0). An unknown unit such as "x" gives 0.
            Assert.Equal(7, Common.CommonFunction.DateDiff(a, a.AddDays(200), "M"));
            Assert.Equal(1, Common.CommonFunction.DateDiff(a, a.AddDays(200), "y"));
            Assert.Equal(0, Common.CommonFunction.DateDiff(a, b, "x"));
        }

        [Fact]
        public void HexAndMd5Strings()
        {
            // The hex is the UTF-8 bytes in lower case: one pair for A and three for the CJK
            // character. Hex2Str drops an odd trailing digit, so "414" gives "A", and it throws a
            // plain Exception on empty input.
            Assert.Equal("41e4b8ad", Common.StringUtil.Str2Hex("A中"));
            Assert.Equal("A中", Common.StringUtil.Hex2Str("41e4b8ad"));
            Assert.Equal("A", Common.StringUtil.Hex2Str("414"));
            Assert.Throws<Exception>(() => Common.StringUtil.Hex2Str(""));
            string md5 = Common.StringUtil.GetStringMd5("abc");
            // The expected MD5 form is sixteen upper-case hex pairs joined by dashes. A one-letter
            // change in the input changes the result.
            Assert.Matches("^([0-9A-F]{2}-){15}[0-9A-F]{2}$", md5);
            Assert.NotEqual(md5, Common.StringUtil.GetStringMd5("abd"));
        }

        [Fact]
        public void ClearDirKeepsTheRootAndDeleteDirRemovesIt()
        {
            string root = Helper.NewTempDir();
            Directory.CreateDirectory(Path.Combine(root, "sub", "deep"));
            File.WriteAllText(Path.Combine(root, "a.txt"), "a");
            string ro = Path.Combine(root, "sub", "deep", "b.txt");
            File.WriteAllText(ro, "b");
            // A read-only file deep in the tree checks that clearing also removes files carrying
            // that attribute.
            File.SetAttributes(ro, FileAttributes.ReadOnly);

            // ClearDir empties the directory but keeps it; DeleteDir then removes it altogether.
            Common.CommonFunction.ClearDir(root);
            Assert.True(Directory.Exists(root));
            Assert.Empty(Directory.GetFileSystemEntries(root));

            Common.CommonFunction.DeleteDir(root);
            Assert.False(Directory.Exists(root));
        }

        [Fact]
        public void WinExecAndWait32GivesOutputAndExitCode()
        {
            string output = null;
            int code = -1;
            // The script prints one, an empty line and two, then exits with 3. The captured output
            // drops the empty line and ends each line with CRLF.
            Assert.True(Common.CommonFunction.WinExecAndWait32("sh", "-c \"echo one; echo; echo two; exit 3\"",
                ProcessWindowStyle.Hidden, ref output, ref code));
            Assert.Equal("one\r\ntwo\r\n", output);
            Assert.Equal(3, code);

            // A program that cannot start makes the call return false and sets the code to 65535.
            Assert.False(Common.CommonFunction.WinExecAndWait32("no-such-program-here", "", ProcessWindowStyle.Hidden, ref output, ref code));
            Assert.Equal(65535, code);
        }

        [Fact]
        public void SimpleExportExcelWritesOneWorkbookThatParses()
        {
            var table = new DataTable();
            // The header and the cell hold & and <, which XML must escape. Exporting twice to one
            // file must still leave a single parsable workbook with exactly these two Data cells.
            table.Columns.Add("A&B");
            table.Rows.Add("<1>");
            string file = Path.Combine(Helper.NewTempDir(), "out.xml");
            Common.CommonFunction.SimpleExportExcel(table, file);
            Common.CommonFunction.SimpleExportExcel(table, file);

            var workbook = new System.Xml.XmlDocument();
            workbook.Load(file);
            var cells = workbook.GetElementsByTagName("Data", "urn:schemas-microsoft-com:office:spreadsheet");
            Assert.Equal(new[] { "A&B", "<1>" }, cells.Cast<System.Xml.XmlNode>().Select(c => c.InnerText));
        }

        [Fact]
        public void ImageButtonShowsThePictureForItsState()
        {
            var up = new System.Drawing.Bitmap(2, 2);
            var focused = new System.Drawing.Bitmap(2, 2);
            var disabled = new System.Drawing.Bitmap(2, 2);
            using (var button = new Common.ImageButton { UpImage = up, DisableImage = disabled })
            {
                // The button shows its pictures through the PictureBox that is its first child
                // control.
                var picture = (System.Windows.Forms.PictureBox)button.Controls[0];
                // With Display on, the focused image shows; Display off falls back to the up
                // image. Disabling shows the disabled image and also clears Enabled, and restoring
                // both brings back the focused image.
                button.UpAndFocusedImage = focused;
                Assert.Same(focused, picture.Image);
                button.Display = false;
                Assert.Same(up, picture.Image);
                button.IsEnabled = false;
                Assert.Same(disabled, picture.Image);
                Assert.False(button.Enabled);
                button.Display = true;
                button.IsEnabled = true;
                Assert.Same(focused, picture.Image);
            }
        }

        [Fact]
        public void ThreadWorkHandsItsArgumentsToTheWork()
        {
            object[] seen = null;
            // DoWork calls the delegate with the constructor's trailing arguments, in order.
            new Common.ThreadWork(args => seen = args, "a", 2).DoWork();
            Assert.Equal(new object[] { "a", 2 }, seen);
        }
    }

    public class CommonLogicTests
    {
        [Fact]
        public void PathsComeFromTheFolderAboveTheExeAndTheDatabaseOpens()
        {
            // The install folder is the parent of the binary folder. The resource folder is made
            // first so the child run can create the database there.
            string install = Path.GetDirectoryName(Helper.BinDir.TrimEnd(Path.DirectorySeparatorChar));
            Directory.CreateDirectory(Path.Combine(install, "resource"));

            // The child prints the install, resource, theme image and temp recording paths, one
            // per line, then whether the database opened.
            Process run = Helper.StartSelf("paths");
            string[] lines = run.StandardOutput.ReadToEnd().Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            run.WaitForExit();
            Assert.Equal(new[] {
                install,
                Path.Combine(install, "resource"),
                Path.Combine(install, "theme", "image"),
                Path.Combine(install, "temp", "ISRRecordAudio.wav"),
                "True" }, lines);
            // Opening the database leaves its file in the resource folder.
            Assert.True(File.Exists(Path.Combine(install, "resource", Constant.DATABASENAME)));
        }
    }
}
