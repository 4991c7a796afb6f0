/*
 * Entry point that lets only one instance of the reader run and opens the main window in one of
 * two modes. With command-line arguments (an association launch), it builds FrmMain from a file
 * name, an extra argument and a study-record handle taken from app settings. It then wires the
 * loaded and exit events so that each sends a custom window message back to the window whose
 * handle came in args[1]. Without arguments, it opens a default FrmMain. Errors are logged, and on
 * every path the log is closed and the process is killed.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Configuration;
using Common;
using Newtonsoft.Json;

namespace PointRead
{
    static class Program
    {
        public static GlobalVariables GlobalVar;

        private static FrmMain frmMain = null;
        /// <summary>
        /// WM_USER base; the two custom message ids are offsets from it, so the receiving window
        /// must use the same numbers.
        /// </summary>
        private static int wmUser = 0x0400;
        private static int wmPointReadHasStarted = wmUser + 304;
        private static int wmPointReadClosed = wmUser + 306;

        [DllImport("user32.dll")]
        public static extern int SendMessage(IntPtr hwnd, int wMsg, IntPtr wParam, IntPtr lParam);
        /// <summary>
        /// Set only in the association branch from args[1]; the handlers that send to it are wired
        /// only in that branch.
        /// </summary>
        private static IntPtr mainHandle;

        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            SingleInstanceChecker instanceChecker = null;

            try
            {
                string applicationName = "CLICKREAD";

                // attempts to register the instance
                instanceChecker = new SingleInstanceChecker(applicationName,HandleInstanceMessage);
                // Opened here and closed in the finally block, including on the second-instance
                // return path.
                Logger.Log.Open();
                if (instanceChecker.IsFirstInstance)
                {
                    GlobalVar = new GlobalVariables();
                    // This branch reads args[0] through args[3], so it needs at least four
                    // arguments; fewer, or a non-numeric args[1], throws and ends in the catch
                    // below.
                    if (args.Length>0)//关联启动
                    {
                        string fileName = args[0];
                        mainHandle = new IntPtr(Int32.Parse(args[1]));
                        string studyRecordHandleStr = string.Empty;
                        // A case-insensitive match picks the ydStudyRecordHandle setting; any
                        // other value falls back to g2StudyRecordHandle.
                        if (string.Equals(args[3], "ydelpwan", StringComparison.OrdinalIgnoreCase))
                        {
                            studyRecordHandleStr = ConfigurationManager.AppSettings["ydStudyRecordHandle"];
                        }
                        else
                        {
                            studyRecordHandleStr = ConfigurationManager.AppSettings["g2StudyRecordHandle"];
                        }
                        frmMain = new FrmMain(fileName, args[2], studyRecordHandleStr);
                        frmMain.OnAppLoadedEvent += new OnAppLoadedDelegate(frmMain_OnAppLoadedEvent);
                        frmMain.AppExitEventHandler += new OnAppExitDelegate(frmMain_AppExitEventHandler);

                    }
                    else//发布方式启动
                    {
                        frmMain = new FrmMain();
                    }
                    // An error in the window's handlers (its Load among them) would otherwise stop at
                    // the message loop's own handler; rethrown, it reaches the log below.
                    Application.ThreadException += (sender, e) => System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.Exception).Throw();
                    Application.Run(frmMain);
                }
                else
                {
                    // A later instance only shows this notice and returns; the finally block still
                    // runs.
                    MessageBox.Show("程序已经运行", "信息提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
            }
            catch (System.Exception ex)
            {
                Logger.Log.Error(string.Format("程序加载异常错误{0} {1}", ex.Message, ex.StackTrace));
            }
            finally
            {
                Logger.Log.Close();
                // The process is killed after the log closes, so it ends even if other threads are
                // still running.
                Process.GetCurrentProcess().Kill();
            }


        }

        static void frmMain_AppExitEventHandler()
        {
            // SendMessage blocks until the launching window has handled the closed notice.
            SendMessage(mainHandle, wmPointReadClosed, IntPtr.Zero, IntPtr.Zero);
        }

        static void frmMain_OnAppLoadedEvent()
        {
            // Sent once the form reports it has loaded, telling the launcher the reader has
            // started.
            SendMessage(mainHandle, wmPointReadHasStarted, IntPtr.Zero, IntPtr.Zero);
        }

        private static void HandleInstanceMessage(string message)
        {

        }
    }
}
