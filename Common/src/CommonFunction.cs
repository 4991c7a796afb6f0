/*
 * Static helpers for a Windows Forms program: they start external programs (with or without
 * waiting and capturing their output), kill processes by name, empty and delete folder trees,
 * measure date spans, do Base64 and host lookups, export a DataTable as a spreadsheet XML file,
 * pad text to a common width and raise events on the UI thread. WinExecAndWait32 collects output
 * in the static StrOutput. OutputHandler appends to it once per line from the asynchronous reader,
 * and the buffer is reset at each start and copied out after the process exits. ClearDir runs
 * DelFileOnly over the whole tree first and DelDirectoryOnly second. DelDirectoryOnly relies on
 * DeleteDir's retry, which clears read-only flags. AlignText measures widths with GetStringLength.
 */
using System;
using System.Text;
using System.Data;
using System.IO;
using System.Security.Cryptography;
using System.Net;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using System.Net.Sockets;

namespace Common
{
    public static class CommonFunction
    {
        /// <summary>
        /// Shared by every WinExecAndWait32 call: it is cleared before each start, filled by
        /// OutputHandler on the reader's thread, and read after the process exits.
        /// </summary>
        private static string StrOutput = string.Empty;

        /// <summary>
        /// With a null class name FindWindow matches a top-level window of any class whose title
        /// equals lpWindowName exactly, and it returns IntPtr.Zero when there is none.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr FindWindow(String lpClassName, String lpWindowName);

        /// <summary>
        /// SendMessage blocks until the target window has handled the message, while PostMessage
        /// below only queues it and returns at once.
        /// </summary>
        [DllImport("User32.dll", EntryPoint = "SendMessage")]
        public static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam);

        [DllImport("User32.dll", EntryPoint = "PostMessage")]
        public static extern bool PostMessage(IntPtr hWnd, int Msg, int wParam, int lParam);

        [DllImport("user32.dll")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("kernel32.dll")]
        public static extern uint WinExec(string lpCmdLine, uint uCmdShow);

        [DllImport("user32.dll")]
        public static extern bool ReleaseCapture();

        [DllImport("User32.dll ")]
        private static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);

        [DllImport("user32.dll ")]
        public static extern int ShowWindow(IntPtr hwnd, int nCmdShow);

        /// <summary>
        /// 运行CMD命令
        /// </summary>
        /// <param name="FileName"></param>
        /// <param name="Args"></param>
        /// <param name="Style"></param>
        /// <returns></returns>
        public static bool WinExecEx(string FileName, string Args, ProcessWindowStyle Style)
        {
            bool Res = false;
            // Any exception while starting, such as a missing executable, makes the result false;
            // the method never waits for the program to finish.
            try
            {
                ProcessStartInfo ProcessInfo = new ProcessStartInfo();
                ProcessInfo.FileName = FileName;
                ProcessInfo.Arguments = Args;
                // Relative paths in Args resolve against the system drive's root (C:\ on Windows, / on
                // Linux), not against this program's folder.
                ProcessInfo.WorkingDirectory = Path.GetPathRoot(Environment.SystemDirectory + Path.DirectorySeparatorChar);
                // With the shell off, FileName must name an executable to run directly, not a
                // document or URL to open.
                ProcessInfo.UseShellExecute = false;
                ProcessInfo.WindowStyle = Style;
                ProcessInfo.CreateNoWindow = true;

                Process myProcess = new Process();
                myProcess.StartInfo = ProcessInfo;
                myProcess.Start();
                // Close frees only this Process object's handle; the started program keeps
                // running.
                myProcess.Close();
                Res = true;
            }
            catch
            {
                Res = false;
            }
            return Res;
        }

        /// <summary>
        /// 运行CMD命令
        /// </summary>
        /// <param name="FileName"></param>
        /// <param name="Args"></param>
        /// <param name="Style"></param>
        /// <returns></returns>
        public static bool WinExecAndWait32(string FileName, string Args, ProcessWindowStyle Style)
        {
            // Convenience overload that throws away the captured output and the exit code.
            string OutPut = string.Empty;
            int ExitCode = -1;
            return WinExecAndWait32(FileName,Args,Style,ref OutPut, ref ExitCode);
        }

        /// <summary>
        /// 运行CMD命令
        /// </summary>
        /// <param name="FileName"></param>
        /// <param name="Args"></param>
        /// <param name="Style"></param>
        /// <returns></returns>
        public static bool WinExecAndWait32(string FileName, string Args, ProcessWindowStyle Style, ref string OutPut, ref int ExitCode)
        {
            bool Res = false;

            ProcessStartInfo ProcessInfo = new ProcessStartInfo();
            ProcessInfo.FileName = FileName;
            ProcessInfo.Arguments = Args;
            ProcessInfo.WorkingDirectory = Path.GetPathRoot(Environment.SystemDirectory + Path.DirectorySeparatorChar);
            ProcessInfo.RedirectStandardOutput = true;
            // Redirecting standard output needs UseShellExecute set to false.
            ProcessInfo.UseShellExecute = false;
            ProcessInfo.WindowStyle = Style;
            ProcessInfo.CreateNoWindow = true;

            Process myProcess = new Process();
            myProcess.StartInfo = ProcessInfo;

            // The handler must be attached before BeginOutputReadLine so that no line is missed.
            myProcess.OutputDataReceived += new DataReceivedEventHandler(OutputHandler);
            
            StrOutput = string.Empty;
            OutPut = string.Empty;
            // 65535 stays as the exit code whenever Start fails, so callers can tell a failed
            // start from a real exit code.
            ExitCode = 65535;

            try
            {
                myProcess.Start();
                // BeginOutputReadLine is valid only after Start; it begins raising
                // OutputDataReceived for each line.
                myProcess.BeginOutputReadLine();
                // The parameterless WaitForExit also waits for the redirected output events to
                // finish, so StrOutput is complete when it is copied.
                myProcess.WaitForExit();
                ExitCode = myProcess.ExitCode;
                OutPut = StrOutput;
                myProcess.Close();
                Res = true;
            }
            catch (Win32Exception e)
            {
                Res = false;
                OutPut = e.Message;
            }
            return Res;
        }

        /// <summary>
        /// 搜索特定进程名
        /// </summary>
        /// <param name="processName"></param>
        /// <returns></returns>
        public static Process[] FindProcess(string processName)
        {
            return Process.GetProcessesByName(processName);
        }

        /// <summary>
        /// 关闭指定程序
        /// </summary>
        /// <param name="processName"></param> 
        public static void KillProcess(string processName)
        {
            try
            {
                // The name is matched without its ".exe" extension, and a name with no running
                // process gives an empty array, so nothing is killed.
                Process[] processArrary = Process.GetProcessesByName(processName);
                foreach (Process item in processArrary)
                {
                    // A failing Kill, such as for a process that has just ended, skips that one
                    // only.
                    try { item.Kill(); } catch { }
                }
            }
            catch
            {
            }
        }

        private static void OutputHandler(object sendingProcess, DataReceivedEventArgs outLine)
        {
            // Null Data marks the end of the stream, and empty lines are dropped as well; output
            // "a", "", "b" becomes "a\r\nb\r\n".
            if (!String.IsNullOrEmpty(outLine.Data))
            {
                StrOutput = string.Format("{0}{1}\r\n", StrOutput, outLine.Data);
            }
        }

        /// <summary>
        /// 清空文件夹
        /// </summary>
        /// <param name="Path">文件夹路径</param>
        public static void ClearDir(string Path)
        {
            // Every file in the tree is deleted first and then every subfolder; the folder at Path
            // itself is kept.
            if (!Directory.Exists(Path)) return;

            DelFileOnly(Path);
            DelDirectoryOnly(Path);
        }

        /// <summary>
        /// 删除文件夹中文件（子文件夹中的文件也删除）
        /// </summary>
        /// <param name="Path">文件夹路径</param>
        public static void DelFileOnly(string Path)
        {
            if (!Directory.Exists(Path)) return;
            string[] FileList = Directory.GetFiles(Path);
            foreach (string file in FileList)
            {
                try
                {
                    // A first failure, such as a read-only file, falls through to a second try
                    // that clears the attributes.
                    if (File.Exists(file)) File.Delete(file);
                }
                catch
                {
                    try
                    {
                        FileInfo fileInfo = new FileInfo(file);
                        if (fileInfo.Exists)
                        {
                            // Attributes text like "ReadOnly, Archive" lowercases to contain
                            // "readonly"; setting Normal clears every other attribute as well.
                            if (fileInfo.Attributes.ToString().ToLower().IndexOf("readonly") != -1) fileInfo.Attributes = FileAttributes.Normal;
                            fileInfo.Delete();
                        }
                    }
                    catch (Exception ex)
                    {
                        // The rethrow ends the whole pass, so later files and subfolders are left
                        // in place.
                        throw ex; //The delete failed
                    }
                }
            }
            //Delete the subdirectories
            string[] DirectoryList = Directory.GetDirectories(Path);
            foreach (string dir in DirectoryList)
            {
                if (Directory.Exists(dir))
                {
                    // Recursion deletes files at every depth but leaves the emptied subfolders for
                    // DelDirectoryOnly.
                    DelFileOnly(dir);
                }
            }
        }

        /// <summary>
        /// 删除文件夹（包括文件夹中文件，子文件夹中文件）
        /// </summary>
        /// <param name="Path">文件夹路径</param>
        public static void DelDirectoryOnly(string Path)
        {
            if (!Directory.Exists(Path)) return; //检查是不是存在文件夹
            // Only the immediate subfolders are deleted (with their contents); files lying
            // directly in Path are kept.
            string[] DirectoryList = Directory.GetDirectories(Path);
            foreach (string dir in DirectoryList)
            {
                try
                {
                    DeleteDir(dir);
                }
                catch (Exception ex)
                {
                    // The first subfolder that cannot be deleted stops the loop, and the remaining
                    // ones are kept.
                    throw ex;
                }
            }
        }

        /// <summary>
        /// 强制删除文件夹
        /// </summary>
        /// <param name="Path">文件夹路径</param>
        public static void DeleteDir(string Path)
        {
            if (Directory.Exists(Path))
            {
                try
                {
                    // The recursive delete can fail, for example on a read-only file; the fallback
                    // then clears attributes, recurses into subfolders and tries again.
                    Directory.Delete(Path, true);
                }
                catch
                {
                    string[] FileList = Directory.GetFiles(Path);
                    foreach (string file in FileList)
                    {
                        try
                        {
                            FileInfo fileInfo = new FileInfo(file);
                            if (fileInfo.Exists)
                            {
                                if (fileInfo.Attributes.ToString().ToLower().IndexOf("readonly") != -1) fileInfo.Attributes = FileAttributes.Normal;
                                fileInfo.Delete();
                            }
                        }
                        catch (Exception ex)
                        {
                            throw ex; //The delete failed
                        }
                    }
                    //Delete the subdirectories
                    string[] DirectoryList = Directory.GetDirectories(Path);
                    foreach (string dir in DirectoryList)
                    {
                        // Each subfolder goes through the same retry before the final recursive
                        // delete of Path.
                        DeleteDir(dir);
                    }
                    Directory.Delete(Path, true);
                }
            }
        }

        /// <summary>
        /// 格式化输出日志
        /// </summary>
        /// <param name="format"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public static string Log_Info(string format, params object[] args)
        {
            string str = string.Format(format, args);
            // Example: process 1234 on thread 5 gives "[Px04D2][Tx0005]". The hour is on a 24-hour
            // clock.
            return string.Format("[{0}][INF][Px{1:X4}][Tx{2:X4}] {3}\r\n", DateTime.Now.ToString("yyyy/MM/dd-HH:mm:ss fff"), System.Diagnostics.Process.GetCurrentProcess().Id, Thread.CurrentThread.ManagedThreadId, str);
        }

        /// <summary>
        /// Most intervals return a single component of the span rather than the whole length: for a
        /// span of 1 day 2 hours, "d" gives 1 and "h" gives 2. An unknown interval gives 0, and the
        /// result is negative when Date2 is earlier than Date1.
        /// </summary>
        public static int DateDiff(DateTime Date1, DateTime Date2, string Interval)
        {
            double intYear = 365d;
            double intMonth = 30d;
            TimeSpan span = Date2.Subtract(Date1);
            switch (Interval)
            {
                case "y":
                    // Years are 365-day blocks rounded to the nearest integer: 547 days gives
                    // 1.49, so 1, while 548 days gives 1.50, so 2. Months work the same way with
                    // 30 days.
                    return Convert.ToInt32(span.Days / intYear);
                case "M":
                    return Convert.ToInt32(span.Days / intMonth);
                case "d":
                    return span.Days;
                case "h":
                    return span.Hours;
                case "m":
                    return span.Minutes;
                case "s":
                    return span.Seconds;
                case "ms":
                    return span.Milliseconds;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// These are whole-span totals: 1 day 2 hours gives 1.083 for "d" and 26 for "h"; "y" and
        /// "M" are still rounded to whole 365- and 30-day blocks.
        /// </summary>
        public static double DateDiffTotal(DateTime Date1, DateTime Date2, string Interval)
        {
            double intYear = 365d;
            double intMonth = 30d;
            TimeSpan span = Date2.Subtract(Date1);
            switch (Interval)
            {
                case "y":
                    return Convert.ToInt32(span.TotalDays / intYear);
                case "M":
                    return Convert.ToInt32(span.TotalDays / intMonth);
                case "d":
                    return span.TotalDays;
                case "h":
                    return span.TotalHours;
                case "m":
                    return span.TotalMinutes;
                case "s":
                    return span.TotalSeconds;
                case "ms":
                    return span.TotalMilliseconds;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// 等待线程结束
        /// </summary>
        /// <param name="thread">线程对象</param>
        /// <param name="timeout">超时时间/ms</param>
        /// <returns>0:succ;1:fail</returns>
        public static int WaitForThreadStop(Thread thread,int timeout)
        {
            // A null thread counts as stopped and gives 0.
            if (null != thread)
            {
                int timerout_count = 0;
                // The thread is polled every 100 ms, so the wait can run up to 99 ms past timeout:
                // with 250 the loop sleeps at counts 0, 100 and 200, or 300 ms in all.
                while (timerout_count < timeout && thread.ThreadState != System.Threading.ThreadState.Stopped)
                {
                    timerout_count += 100;
                    System.Threading.Thread.Sleep(100);
                }

                // Success is the thread's own state, so a thread that stops on the very last poll
                // also counts.
                if (thread.ThreadState == System.Threading.ThreadState.Stopped)
                {
                    return 0;
                }
                else
                {
                    return 1;
                }
            }

            return 0;
        }

        /// <summary>
        /// The text goes to Base64 as UTF-8 bytes; base64Decode below reverses this.
        /// </summary>
        public static string base64Encode(string data)
        {
            byte[] b = System.Text.Encoding.UTF8.GetBytes(data);
            return Convert.ToBase64String(b);
        }

        public static string base64Decode(string data)
        {
            System.Text.UTF8Encoding encoder = new System.Text.UTF8Encoding();
            System.Text.Decoder utf8Decode = encoder.GetDecoder();
            // Input that is not valid Base64 throws FormatException, and byte runs that are not
            // valid UTF-8 come back as replacement characters.
            byte[] todecode_byte = Convert.FromBase64String(data);
            int charCount = utf8Decode.GetCharCount(todecode_byte, 0, todecode_byte.Length);
            char[] decoded_char = new char[charCount];
            utf8Decode.GetChars(todecode_byte, 0, todecode_byte.Length, decoded_char, 0);
            return new String(decoded_char);
        }

        /// <summary>
        /// 取本机IP(ipv4,非127.0.0.1)
        /// </summary>
        /// <returns></returns>
        public static string GetIP()
        {
            // The host's addresses are checked in DNS order. The first whose family name is not
            // InterNetworkV6 is returned, which is the first IPv4 entry, and the result is empty
            // when there is none.
            IPHostEntry IpEntry = Dns.GetHostEntry(Dns.GetHostName());
            foreach (IPAddress ipa in IpEntry.AddressList)
            {
                //根据AddressFamily.InterNetwork获取IPv4的地址
                if (ipa.AddressFamily.ToString() != ProtocolFamily.InterNetworkV6.ToString())
                {
                    return ipa.ToString();
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// 获取本机的主机名
        /// </summary>
        /// <returns>主机名</returns>
        public static string GetHostName()
        {
            return Dns.GetHostName();
        }

        /// <summary>
        /// Writes the table as a single-sheet SpreadsheetML workbook. The first row holds the
        /// column captions, and each DataRow gives one row with a cell for each column.
        /// </summary>
        public static void SimpleExportExcel(DataTable dt, string fileName)
        {
            StringBuilder temp = new StringBuilder();
            temp.AppendLine("<?xml version=\"1.0\"?>");
            temp.AppendLine("<?mso-application progid=\"Excel.Sheet\"?>");
            temp.AppendLine("<Workbook xmlns=\"urn:schemas-microsoft-com:office:spreadsheet\" xmlns:ss=\"urn:schemas-microsoft-com:office:spreadsheet\">");
            temp.AppendLine(" <Worksheet ss:Name=\"Sheet1\">");
            temp.AppendLine("  <Table>");
            temp.AppendLine("   <Row>");
            // Captions and values are escaped for XML, and every cell is written with type String.
            for (int i = 0; i < dt.Columns.Count; i++) temp.AppendLine("    <Cell><Data ss:Type=\"String\">" + System.Security.SecurityElement.Escape(dt.Columns[i].Caption) + "</Data></Cell>");
            temp.AppendLine("   </Row>");
            foreach (DataRow dr in dt.Rows)
            {
                temp.AppendLine("   <Row>");
                Object[] values = dr.ItemArray;
                // A DBNull value prints as an empty string, so it gives an empty cell.
                for (int i = 0; i <= values.GetUpperBound(0); i++) temp.AppendLine("    <Cell><Data ss:Type=\"String\">" + System.Security.SecurityElement.Escape(values[i].ToString()) + "</Data></Cell>");
                temp.AppendLine("   </Row>");
            }
            temp.AppendLine("  </Table>");
            temp.AppendLine(" </Worksheet>");
            temp.AppendLine("</Workbook>");
            // A file that already exists is replaced.
            using (StreamWriter sw = new StreamWriter(fileName, false, Encoding.UTF8))
            {
                sw.Write(temp.ToString());
            }
        }

        /// <summary>
        /// 根据窗体的标题名来获取他就是它存在的窗口!
        /// </summary>
        /// <param name="lpWindowName">窗体的标题名</param> 
        public static void KillMessageBox(string lpWindowName)
        {
            // Only the first window with this exact title is closed, and the call waits until that
            // window has handled WM_CLOSE.
            IntPtr hWnd = CommonFunction.FindWindow(null, lpWindowName);
            if (hWnd != IntPtr.Zero)
            {
                CommonFunction.SendMessage(hWnd, 0x10, 0, 0); //向提示窗口发送一个16（WM_CLOSE）消息
            }
        }

        /// <summary>
        /// 根据字符个数获取字符串字节长度，中文为两个字符
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static int GetStringLength(string str)
        {
            // This counts bytes under Encoding.Default, not characters, so a character the
            // encoding stores in two bytes counts as two.
            byte[] bt = Encoding.Default.GetBytes(str);
            return bt.Length;
        }

        /// <summary>
        /// 文本左对齐
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public static string AlignText(string text)
        {
            // A RichTextBox is used only to split the text into lines; it is disposed in the
            // finally block.
            RichTextBox rtbTemp = new RichTextBox();
            rtbTemp.Text = text;
            string res = string.Empty;
            try
            {
                int MaxLength = 0;
                // The widest line's byte length sets the target width: for "ab" and "abcd" it is
                // 4.
                foreach (string strLine in rtbTemp.Lines)
                {
                    int strLineLength = GetStringLength(strLine);
                    if (MaxLength < strLineLength)
                    {
                        MaxLength = strLineLength;
                    }
                }

                foreach (string strLine in rtbTemp.Lines)
                {
                    // Lines that are only whitespace become empty lines instead of being padded.
                    if (string.IsNullOrEmpty(strLine.Trim()))
                    {
                        res = string.Format("{0}\r\n", res);
                        continue;
                    }
                    int strLineLength = GetStringLength(strLine);
                    // Spaces pad to the target width, so "ab" becomes "ab  " and "abcd" is
                    // unchanged.
                    string strAddLine = strLine + new string(' ', MaxLength - strLineLength);
                    res = string.Format("{0}{1}\r\n", res, strAddLine);
                }
                // The last "\r\n" is removed, so the example gives "ab  \r\nabcd".
                if (res.Length >= 2) res = res.Substring(0, res.Length - 2);
            }
            finally
            {
                rtbTemp.Dispose();
                rtbTemp = null;
            }
            return res;
        }

        /// <summary>
        /// 调用事件派发，回调到UI线程中执行。事件派发有可能调用者不是继承ISynchronizeInvoke的实例，这个时候是不支持调用BeginInvoke异步调用的。
        /// </summary>
        /// <param name="theEvent"></param>
        /// <param name="args"></param>
        public static void RaiseEventOnUIThread(Delegate theEvent, object[] args)
        {
            // Handlers whose target implements ISynchronizeInvoke, such as a Control, are queued
            // with BeginInvoke and return at once. Static handlers and other targets run on the
            // calling thread through DynamicInvoke. A null theEvent throws NullReferenceException.
            foreach (Delegate d in theEvent.GetInvocationList())
            {
                ISynchronizeInvoke syn = d.Target as ISynchronizeInvoke;
                if (syn == null)
                {
                    d.DynamicInvoke(args);
                }
                else
                {
                    syn.BeginInvoke(d, args);
                }
            }

        }


    }
}
