/*
 * A panel that starts an external program and reparents that program's main window into itself, so
 * the window appears as a child control. StartExe stops the previous process and the first running
 * process with the same base name, starts the program, waits for its main window, then calls
 * SetParent, replaces the window style and fits the window to the panel; EmbedHandle does the last
 * three steps for a handle obtained elsewhere. The stored window handle is shared by OnResize,
 * which keeps the window matched to the panel, and by CloseWindow, OnHandleDestroyed, Dispose and
 * the finalizer, which close it. With embedSelf true the program is only started, and no window is
 * looked up or reparented here.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Diagnostics;
using System.Threading;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ViewerStandaloneApp.Controls
{
    [ToolboxBitmap(typeof(EmbedPanel), "AppControl.bmp")]
    public class EmbedPanel : Panel
    {
        #region Control Implementation and properties

        private string exeName = "";	// filename of executable
        /// <summary>
        /// Kept with exeName and embedSelf so that ReStartExe can repeat the last StartExe call
        /// exactly.
        /// </summary>
        private string arguments = "";	// arguments used when program is started

        /// <summary>
        /// Becomes true only after StartExe has found and embedded a window, and CloseWindow sets
        /// it back to false; ViewerPointRead checks it to avoid starting a second program.
        /// </summary>
        private bool isStarted = false;	// indicated if application was started at least once


        #endregion
        /// <summary>
        /// Handle of the embedded window. IntPtr.Zero means nothing is embedded, and OnResize,
        /// OnHandleDestroyed and CloseWindow test for it before acting.
        /// </summary>
        IntPtr _appWinHandle = IntPtr.Zero;

        /// <summary>
        /// The setter only stores the handle without reparenting it; ViewerPointRead reads the
        /// handle to post its own messages to the program.
        /// </summary>
        public IntPtr AppWinHandle
        {
            set { _appWinHandle = value; }
            get { return _appWinHandle; }
        }

        [Category("Data"), Description("Name of the executable to launch"), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string ExeName
        {
            get { return exeName; }
            // A non-empty path starts the program at once, with no arguments and with embedding
            // (embedSelf false). The designer files assign an empty string, which only stores the
            // value. The field is assigned before the existence check, so a missing file still
            // leaves the new name stored when the exception is thrown.
            set
            {
                exeName = value;
                if (!String.IsNullOrEmpty(value))
                {
                    if (File.Exists(value))
                    {
                        StartExe(value, "", false);
                    }
                    else
                    {
                        throw new FileNotFoundException("cound not find the exe file");
                    }
                }
            }
        }

        public bool IsStarted
        {
            set { isStarted = value; }
            get { return isStarted; }
        }

        /// <summary>
        /// When true, StartExe only starts the process. The callers that pass true put the panel's
        /// handle into the program's arguments instead.
        /// </summary>
        private bool embedSelf = false;

        #region WinAPI
        [DllImport("user32.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall,
SetLastError = true, ExactSpelling = true)]
        private static extern long GetWindowThreadProcessId(long hWnd, long lpdwProcessId);
        [DllImport("user32.dll", SetLastError = true)]
        private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        /// <summary>
        /// Yes, obviously the app needs to be a child.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        private static extern long SetParent(IntPtr hWndChild, IntPtr hWndNewParent);

        /// <summary>
        /// I need to set the title returned from FindWindow to be one
        /// with WS_VISIBLE so that the reSize/posiotion will work. So
        /// we use GWL_STYLE with SetWindowLong.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "GetWindowLongA", SetLastError = true)]
        private static extern int GetWindowLong(IntPtr hwnd, int nIndex);
        [DllImport("user32.dll", EntryPoint = "SetWindowLongA", SetLastError = true)]
        private static extern int SetWindowLong(IntPtr hwnd, int nIndex, int dwNewLong);

        /// <summary>
        /// And last but not least, sizing the program to fit inside
        /// the panel.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        private static extern long SetWindowPos(IntPtr hwnd, Int64 hWndInsertAfter, Int64 x, Int64 y
            , Int64 cx, Int64 cy, Int64 wFlags);

        [DllImport("user32.dll", SetLastError = true)]
        static extern bool MoveWindow(IntPtr hwnd, int x, int y, int cx, int cy, bool repaint);

        [DllImport("user32.dll", EntryPoint = "PostMessageA", SetLastError = true)]
        private static extern bool PostMessage(IntPtr hwnd, uint Msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        public static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam);

        const int SWP_NOOWNERZORDER = 0x200;
        const int SWP_NOREDRAW = 0x8;
        const int SWP_NOZORDER = 0x0004;
        const int SWP_SHOWWINDOW = 0x0040;
        const int WS_EX_MDICHILD = 0x40;
        const int SWP_FRAMECHANGED = 0x20;
        const int SWP_NOACTIVATE = 0x0010;
        const int SWP_ASYNCWINDOWPOS = 0x4000;
        const int SWP_NOMOVE = 0x0002;
        const int SWP_NOSIZE = 0x0001;
        const int GWL_STYLE = (-16);
        const int WS_VISIBLE = 0x10000000;
        const int WM_CLOSE = 0x0010;
        const int WS_CHILD = 0x40000000;

        #endregion

        #region c'tor/d'tor


        public EmbedPanel()
        {
        }

        #endregion

        #region Overrides

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
        }
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
        }
        /// <summary>
        /// PostMessage only queues WM_CLOSE and does not wait on the other program. The one-second
        /// sleep then blocks this thread before the handle is forgotten.
        /// </summary>
        protected override void OnHandleDestroyed(EventArgs e)
        {
            if (_appWinHandle != IntPtr.Zero)
            {
                PostMessage(_appWinHandle, WM_CLOSE, IntPtr.Zero, IntPtr.Zero);
                System.Threading.Thread.Sleep(1000);
                _appWinHandle = IntPtr.Zero;
            }
            base.OnHandleDestroyed(e);
        }

        /// <summary>
        /// Keeps the embedded window filling the panel. For example, a panel resized to 800x600
        /// moves the child to (0,0) with size 800x600; the coordinates are relative to the panel
        /// because the window is its child.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {

            if (_appWinHandle != IntPtr.Zero)
            {
                MoveWindow(_appWinHandle, 0, 0, this.Width, this.Height, true);
            }

            base.OnResize(e);
        }

        #endregion

        private Process currentProcess;
        public void StartExe(string exeFile, string args, bool embedSelf)
        {
            this.exeName = exeFile;
            this.arguments = args;
            this.embedSelf = embedSelf;

            // If the process is still running, kill it first.
            if (currentProcess != null && !currentProcess.HasExited)
            {
                currentProcess.Kill();
            }

            // Cleared before the launch so that the wait loop below starts from zero, and so that
            // a failed launch leaves no old handle behind.
            this._appWinHandle = IntPtr.Zero;
            currentProcess = null;
            try
            {
                FileInfo fileInfo = new FileInfo(exeFile);
                // Finds running processes by base file name. For C:\apps\Reader.exe, Name is
                // Reader.exe and Extension is .exe, which gives Reader. Replace removes every
                // occurrence of the extension text, not only the trailing one.
                Process[] processes = Process.GetProcessesByName(fileInfo.Name.Replace(fileInfo.Extension, ""));

                // Only the first match is killed; any further instances of the same program keep
                // running.
                if (processes.Length > 0)
                {
                    currentProcess = processes[0];
                    currentProcess.Kill();
                    currentProcess.Dispose();
                }

                // Process.Start passes args as one command line, so callers separate their fields
                // with spaces.
                currentProcess = Process.Start(exeFile, args);
                // Mono never reports a started program idle, nor gives it a MainWindowHandle; there the
                // window is not embedded (on Windows every GUI program reports idle).
                bool inputIdle = currentProcess.WaitForInputIdle();


                // Both conditions must hold for a window to be embedded. If either fails, no
                // window is embedded and isStarted stays false.
                if (!embedSelf && inputIdle)
                {
                    // Waits up to 10 s for the program's main window; one that has shown none by
                    // then, or has ended, is not embedded, and this is logged below.
                    for (int wait = 0; wait < 100 && _appWinHandle == IntPtr.Zero; wait++)
                    {
                        System.Threading.Thread.Sleep(100);
                        currentProcess.Refresh();
                        this._appWinHandle = currentProcess.MainWindowHandle;
                    }
                    if (_appWinHandle == IntPtr.Zero) throw new TimeoutException(exeFile + " showed no main window");

                    // SetParent makes the panel the window's parent. SetWindowLong then replaces
                    // the whole style with WS_VISIBLE alone, dropping all other style bits.
                    // MoveWindow fits the window to the panel's current size.
                    SetParent(_appWinHandle, this.Handle);
                    SetWindowLong(_appWinHandle, GWL_STYLE, WS_VISIBLE);
                    MoveWindow(_appWinHandle, 0, 0, this.Width, this.Height, true);


                    // Set only on this path, so a run with embedSelf true or a failed window
                    // lookup leaves isStarted false.
                    isStarted = true;

                }
            }
            catch (Exception ex)
            {
                // Every failure, from a missing file to the TimeoutException, is logged and
                // swallowed; the caller gets no signal except through isStarted.
                allatro.Common.LogMgr.GetInstance().Error(ex);
            }

        }

        /// <summary>
        /// Embeds a window created elsewhere in the same way StartExe does, but leaves
        /// currentProcess and isStarted unchanged.
        /// </summary>
        public void EmbedHandle(IntPtr winHandle)
        {
            this._appWinHandle = winHandle;
            SetParent(_appWinHandle, this.Handle);
            SetWindowLong(_appWinHandle, GWL_STYLE, WS_VISIBLE);
            MoveWindow(_appWinHandle, 0, 0, this.Width, this.Height, true);
        }

        /// <summary>
        /// Repeats the last StartExe with the stored file, arguments and embedSelf, but only when
        /// no process is known or the known one has exited; a running process is left alone.
        /// </summary>
        public void ReStartExe()
        {
            if (currentProcess == null || currentProcess.HasExited)
            {
                StartExe(exeName, arguments, embedSelf);
            }
        }

        /// <summary>
        /// SendMessage waits until the window has handled WM_CLOSE, and the process is killed
        /// afterwards only if it is still running. Dispose and the finalizer also call this method,
        /// so it can run more than once for one panel.
        /// </summary>
        public void CloseWindow()
        {
            if (_appWinHandle != IntPtr.Zero)
            {
                SendMessage(_appWinHandle, WM_CLOSE, 0, 0);
            }
            
            if (currentProcess != null && !currentProcess.HasExited)
            {
                currentProcess.Kill();
            }
            isStarted = false;
        }

        /// <summary>
        /// Calls CloseWindow whatever the disposing flag is, before the base panel is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            CloseWindow();

            base.Dispose(disposing);
        }

        /// <summary>
        /// Runs on the finalizer thread when the panel is collected.
        /// </summary>
        ~EmbedPanel()
        {
            CloseWindow();
        }
    }
}
