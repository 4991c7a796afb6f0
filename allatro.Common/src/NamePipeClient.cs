/*
 * Drives an external Kernel.exe process over a local named pipe. Open starts or reuses the
 * process, waits for its pipe, opens it in message read mode and sends a connect message carrying
 * the caller's window handle and message id. Record and play commands are objects serialized to
 * JSON, written as UTF-16 text, and each write is followed by a blocking read of the reply. All
 * state is static and shared: the pipe handle, the kernel process and the retry counter.
 * _mainHandle and _msgId must be set before Connect, and Close releases the handle and kills the
 * kernel.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Threading;
using System.IO;
using System.Windows.Forms;
using NamedPipeLib;
namespace allatro.Common
{
    public   class NamePipeClient
    {
        /// <summary>
        /// Path of a pipe on the local machine; the kernel must create a pipe with exactly this
        /// name, or Open keeps waiting.
        /// </summary>
        public const string PIPENAME = "\\\\.\\PIPE\\G2ELPWAN";
        /// <summary>
        /// Identifier put into every outgoing message, under NodeID or PIPEAPPID depending on the
        /// message class.
        /// </summary>
        public const string PIPEAPPID = "NCAPP001";
        public const int WM_USER = 0x0400;
        public const int WM_KERNELRECALL = WM_USER + 1;
        /// <summary>
        /// Capacity of the reply buffer in characters; ReadFile is told twice this many bytes
        /// because the characters are UTF-16.
        /// </summary>
        public const int BUF_SIZE = 4096;
        /// <summary>
        /// Handle set by Open and used by every send and receive; until Open succeeds it is
        /// IntPtr.Zero, not -1.
        /// </summary>
        private static IntPtr fileHandle;
        public static IntPtr _mainHandle;
        public static int _msgId;
        private static Process kernel = null;
        /// <summary>
        /// Counts consecutive failed sends in SendMessage; it is shared by all commands and reset
        /// on success or after the final failure.
        /// </summary>
        private static int FErrorCount = 0;
        

        /// <summary>
        /// With CharSet.Unicode the StringBuilder is marshalled as UTF-16, so byte counts passed
        /// here are character counts times two.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        private static extern bool WriteFile(IntPtr hFile, StringBuilder lpBuffer,
           uint nNumberOfBytesToWrite, out uint lpNumberOfBytesWritten,
            [In] ref NativeOverlapped lpOverlapped);
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        private static extern bool ReadFile(IntPtr hFile, StringBuilder lpBuffer,
            uint nNumberOfBytesToRead, out uint lpNumberOfBytesReaded,
            [In] ref NativeOverlapped lpOverlapped);



     
        /// <summary>
        /// 写入文件
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "WriteFile", SetLastError = true)]
        static extern bool WriteFile(IntPtr hHandle, Byte[] lpBuffer, uint nNumberOfBytesToWrite, Byte[] lpNumberOfBytesWritten, uint lpOverlapped);

        [DllImport("Encypt.dll",CharSet = CharSet.Auto, SetLastError = true)]
        public static extern int enc(string data, int len, IntPtr buf, ref int buflen);
        [DllImport("Encypt.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern int dec(string data, int len, IntPtr buf, ref int buflen);

        #region 打开管道
        /// <summary>
        /// 打开管道
        /// </summary>
        public static bool Connect(bool  hidden)
        {
            return Open(hidden);
        }

       

        /// <summary>
        /// Returns false only if Kernel.exe is missing or the connect message fails. Pipe errors
        /// throw, and waiting for the pipe to appear has no overall time limit.
        /// </summary>
        private static bool Open(bool hidden)
        {
            if (!StartKernel(hidden))
                return false;
            // Try to open the named pipe identified by the pipe name.
            while (!NamedPipeNative.WaitNamedPipe(PIPENAME, 5000))
            {
            }
            // Retries CreateFile only while every pipe instance is busy; any other error, or a
            // busy wait longer than 20 seconds, throws.
            for (; ; )
            {
                fileHandle = NamedPipeNative.CreateFile(
                    PIPENAME, // Pipe name. 
                    NamedPipeNative.GENERIC_READ |  // Read and write access.
                    NamedPipeNative.GENERIC_WRITE,
                    0,              // No sharing. 
                    null,           // Default security attributes. 
                    NamedPipeNative.OPEN_EXISTING, // Opens existing pipe. 
                    0,              // Default attributes. 
                    0);            // No template file. 

                // Break if the pipe handle is valid.
                if (fileHandle.ToInt32() != -1)
                    break;

                // Exit if the pipe is not available from the server.
                if (NamedPipeNative.GetLastError() != NamedPipeNative.ERROR_PIPE_BUSY)
                {
                    throw new Exception("不能打开管道");
                }

                // All pipe instances are busy, so wait until the server
                if (!NamedPipeNative.WaitNamedPipe(PIPENAME, 20000))
                {
                    // too much time passes and exit if no pipe is available.
                    throw new Exception("不能打开管道");
                }
            }

            // Change the status of the pipe to message-read mode. 
            uint mode = NamedPipeNative.PIPE_READMODE_MESSAGE;

            // Message read mode makes each ReadFile return one whole message. The call fails, and
            // the code below throws, if the server created a byte-type pipe.
            bool success = NamedPipeNative.SetNamedPipeHandleState(
                fileHandle, // Pipe handle. 
                ref mode,   // Mode to be set. 
                IntPtr.Zero,    // Don't set maximum bytes NULL.
                IntPtr.Zero);    // Don't set maximum time NULL.

            if (!success)
            {
                throw new Exception("设置管道状态失败");
            }
            // The handshake goes last, after the handle is ready, and its outcome is Open's
            // result.
            string connectText = BuildConnectMessage(_mainHandle, _msgId);
            if (SendMessage(connectText))
                return true;
            else return false;
        }
        #endregion

        #region  关闭管道
        /// <summary>
        /// 关闭管道
        /// </summary>
        public static void Close()
        {
            //释放句柄
            if (fileHandle != IntPtr.Zero)
                NamedPipeNative.CloseHandle(fileHandle);
            // kernel may be a process that StartKernel found already running rather than one it
            // started; it is killed either way.
            if (kernel != null && !kernel.HasExited)
            {
                kernel.Kill();
            }

        }
        #endregion

        #region 接收消息
        /// <summary>
        /// 接收消息
        /// </summary>
        private static bool ReceiveMessage()
        {
            bool result = false;
            // Only an invalid handle returns false here; a never-opened handle of zero goes on to
            // ReadFile and fails there.
            if (fileHandle.ToInt32() == -1)
            {
                return false;
            }
            StringBuilder strBuff = new StringBuilder(BUF_SIZE);
            uint cbBytesRead = 0;
            NativeOverlapped lpOverlapped = new NativeOverlapped();
            // Blocks until the kernel replies, because the handle was opened without overlapped
            // mode. The reply text is discarded, so only the success flag matters.
            result = ReadFile(fileHandle, strBuff, BUF_SIZE * 2, out cbBytesRead, ref lpOverlapped);
            return result;
        }
        #endregion

        #region 发送消息
        /// <summary>
        /// 发送消息
        /// </summary>
        private static bool SendMessage(string MessageText)
        {
            bool result = false;
            if (fileHandle.ToInt32() == -1)
            {
                return false;
            }
            StringBuilder lpBuffer = new StringBuilder(MessageText);
            uint lpNumberOfBytesWritten=0;
            var lpOverlapped = new NativeOverlapped();
            // Byte count example: a 40-character JSON string is written as 80 bytes.
            result = WriteFile(fileHandle, lpBuffer, (uint)lpBuffer.Length * 2, out lpNumberOfBytesWritten, ref lpOverlapped);
            if (result)
            {
                // Every command waits for a reply, so the kernel must answer each message, or this
                // call blocks.
                result = ReceiveMessage();
            }
            if (!result)
            {
                // Retries recursively with the same text. Failures at counts 0, 1 and 2 retry, and
                // the fourth failure throws, so there are four attempts at most.
                if (FErrorCount < 3)
                {
                    FErrorCount += 1;                  
                    result = SendMessage(MessageText);
                }
                else
                {
                    FErrorCount = 0;
                    throw new Exception("命令发送失败!");
                }
            }
            else
            { FErrorCount = 0; }
            return result;
        }
        #endregion


        #region 构建连接消息内容
        /// <summary>
        /// 构建连接消息内容
        /// </summary>
        private static string BuildConnectMessage(IntPtr mainHandle, int msgId)
        {
            ConnectInfo c = new ConnectInfo();
            c.CmdType = TKernelCmdType.Km_Connect;
            c.ClientWndHandle = mainHandle.ToInt32();
            c.MsgID = msgId;
            c.NodeID = PIPEAPPID;
            return ToJSON(c);
        }
        #endregion

        #region StartKernel
        /// <summary>
        /// StartKernel
        /// </summary>
        private static bool StartKernel(bool  hidden)
        {
            // Kernel.exe is expected in a kernel folder under the application's startup directory;
            // if it is absent, Open and Connect return false.
            string fileName = Path.Combine(Application.StartupPath, "kernel\\\\Kernel.exe");
            if (!File.Exists(fileName))
            {
                return false;
            }
            string processName = Path.GetFileNameWithoutExtension(fileName);
            // Any running process named Kernel is reused, and the hidden flag only affects a
            // process started here.
            if (Process.GetProcessesByName(processName).Length > 0)
            {
                kernel = Process.GetProcessesByName(processName)[0];
                return true;
            }
            ProcessStartInfo psi = new ProcessStartInfo(fileName);
            if (hidden)
            psi.WindowStyle = ProcessWindowStyle.Hidden;
            kernel = Process.Start(psi);//启动Kernel.exe
            return true;
        }
        #endregion

        #region 录音
        /// <summary>
        /// 录音
        /// </summary>
        public static void RecordBegin(bool  hidden,int Identity, TRecordPurpose Purpose, string soundFile,
            int SoundLen, string PaperFile, string Params, string DistDat, TUserModelUsedFlag UserModelUsed, string UserModelFile)
        {
            RecordBeginInfo c = new RecordBeginInfo();
            c.Identity = Identity;
            c.Purpose = Purpose;
            c.SoundFile = soundFile;
            c.SoundLen = SoundLen;
            c.PaperFile = PaperFile;
            c.Params = Params;
            c.DistDat = DistDat;
            c.UserModelFile = UserModelFile;
            c.UserModelUsed = UserModelUsed;
            c.PIPEAPPID = PIPEAPPID;
            c.CmdType = TKernelCmdType.Km_Record;

            bool  success =false ;
            try
            {
                // Recording and playback are stopped first. If either stop throws after its
                // retries, the catch leaves success false, and the reconnect below runs.
                RecordStop();
                NamePipeClient.PlayStop();
                success = SendMessage(ToJSON(c));
            }catch{}
            // Reopens the pipe, which sends a new handshake, and sends the command once more. The
            // result is ignored, and exceptions from this path are not caught.
            if (!success)
            {
                 Open(hidden);
                 SendMessage(ToJSON(c));
            }
        }
        /// <summary>
        /// 停止录音
        /// </summary>
        public static void RecordStop()
        {
            StopInfo c = new StopInfo();
            c.PIPEAPPID = PIPEAPPID;
            c.CmdType = TKernelCmdType.Km_StopRecord;
            SendMessage(ToJSON(c));
        }
        /// <summary>
        /// 放音
        /// </summary>
        /// <param name="fileName"></param>
        public static void Play(bool hidden, string fileName)
        {
            PlayInfo c = new PlayInfo();
            c.NodeID = PIPEAPPID;
            c.CmdType = TKernelCmdType.Km_Play;
            c.SoundFile = fileName;
            // success is false only when the handle is -1. A send that keeps failing throws here
            // instead of returning, because Play has no catch.
            bool  success = SendMessage(ToJSON(c));
            if (!success)
            {
                Open(hidden);
                SendMessage(ToJSON(c));
            }
        }
        /// <summary>
        /// 停止放音
        /// </summary>
        public static void PlayStop()
        {
            StopInfo c = new StopInfo();
            c.PIPEAPPID = PIPEAPPID;
            c.CmdType = TKernelCmdType.Km_StopPlay;
            SendMessage(ToJSON(c));
        }
        #endregion
        /// <summary>
        /// Newtonsoft serializes public properties, so the property names, not the private field
        /// names, form the keys the kernel receives.
        /// </summary>
        private static string ToJSON(System.Object obj)
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(obj);
        }
      
    }
}
