/*
 * Declares static P/Invoke bindings to user32 and kernel32 window, message and named-mutex
 * functions, plus one entry in the native CheckRecord.dll; the class holds no state.
 */
using System;
using System.Runtime.InteropServices;

namespace allatro.Common
{
    public class DllImporter
    {
        /// <summary>
        /// The Win32 error code that GetLastError reports after CreateMutexW opens a named mutex
        /// that already exists.
        /// </summary>
        public static readonly int ERROR_ALREADY_EXISTS = 183;

        #region 起用windows 控件通讯

        [DllImport("user32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        public static extern int SetForegroundWindow(IntPtr hWnd);

        /// <summary>
        /// Passing null for either name makes it match any value; returns IntPtr.Zero when no
        /// top-level window matches.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr FindWindowW([MarshalAs(UnmanagedType.LPWStr)] string lpClassName, [MarshalAs(UnmanagedType.LPWStr)] string lpWindowName);

        /// <summary>
        /// Passing 0 for the int attributes argument gives null security attributes; a nonzero
        /// bInitialOwner asks for ownership by the calling thread.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr CreateMutexW(int lpMutexAttributes, int bInitialOwner, [MarshalAs(UnmanagedType.LPWStr)] string lpName);

        [DllImport("kernel32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        public static extern int ReleaseMutex(IntPtr hMutex);

        [DllImport("kernel32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        public static extern int GetLastError();

        /// <summary>
        /// Binds the ANSI entry point, so the call queues the message and returns without waiting
        /// for it to be handled.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "PostMessageA", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        public static extern int PostMessage(IntPtr hWnd, int Msg, int wParam, int lParam);

        #endregion 起用windows 控件通讯

        #region 支付校验
        /// <summary>
        /// 启动支付校验程序
        /// </summary>
        /// <param name="tip">是否打开支付提示界面</param>
        /// <param name="appHandle">主窗体句柄</param>
        [DllImport("CheckRecord.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern int StartCheckRecord(bool tip, IntPtr appHandle);
        #endregion
    }
}
