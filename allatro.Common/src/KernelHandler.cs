/*
 * Connects a WinForms host to a speech-evaluation kernel reached through NamePipeClient, and to a
 * remote scoring endpoint reached over HTTP. The host calls Initialize (or the two-argument
 * constructor), then Connect, then RecordEvaluate to prepare files and start recording. The kernel
 * posts window messages back, and the host must forward them to HandleKernelMessage, which decodes
 * them and raises OnKernelResponse tagged with a ResponseName string. Evaluating later uploads the
 * recording's dist.dat with the options on a background thread and raises the reply as an
 * EvalResult event. NamePipeClient settings are static, so every instance shares them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Windows.Forms;
using g2.Definitions;
using Newtonsoft.Json;

namespace allatro.Common
{
    /// <summary>
    /// Each kernel or HTTP outcome reaches callers only through the single OnKernelResponse event;
    /// the caller tells outcomes apart by the ResponseArgs content and the ResponseName string.
    /// </summary>
    public class KernelHandler : IKernelHandler
    {
        private const Boolean ShowConsole = false;

        /// <summary>
        /// 接收到内核服务消息
        /// </summary>
        private OnKernelResponseEventHandle onKernelResponse;
        /// <summary>
        /// Custom accessors make subscribing and unsubscribing thread-safe without a lock.
        /// </summary>
        public event OnKernelResponseEventHandle OnKernelResponse
        {
            add
            {
                OnKernelResponseEventHandle previous;
                OnKernelResponseEventHandle current = this.onKernelResponse;
                // Compare-and-swap loop: if another thread replaced the delegate between the read
                // and the exchange, CompareExchange returns that newer value and the combine is
                // retried on it, so no concurrent subscription is lost.
                do
                {
                    previous = current;
                    OnKernelResponseEventHandle combined = (OnKernelResponseEventHandle) Delegate.Combine(previous, value);
                    current = System.Threading.Interlocked.CompareExchange(ref this.onKernelResponse, combined, previous);
                }
                while (current != previous);
            }
            remove
            {
                OnKernelResponseEventHandle previous;
                OnKernelResponseEventHandle current = this.onKernelResponse;
                // Same retry loop as add; removing a handler that was never added leaves the
                // delegate unchanged and the loop ends after one pass.
                do
                {
                    previous = current;
                    OnKernelResponseEventHandle combined = (OnKernelResponseEventHandle)Delegate.Remove(previous, value);
                    current = System.Threading.Interlocked.CompareExchange(ref this.onKernelResponse, combined, previous);
                }
                while (current != previous);
            }
        }

        /// <summary>
        /// 服务请求地址
        /// </summary>
        private string _evalUrl;

        /// <summary>
        /// An instance built this way has no URL or pipe settings until Initialize is called, and
        /// that must happen before Connect.
        /// </summary>
        public KernelHandler()
        {
        }

        public KernelHandler(IntPtr handle, string evalUrl)
        {
            // Because Initialize writes static NamePipeClient fields, the last instance
            // initialized decides the window handle for every instance.
            Initialize(handle, evalUrl);
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="handle"></param>
        public void Initialize(IntPtr handle,string evalUrl)
        {
            //保存请求地址
            _evalUrl = evalUrl;
            //初始化句柄
            NamePipeClient._mainHandle = handle;
            //初始化消息Id
            NamePipeClient._msgId = 1025;
        }

        /// <summary>
        /// 连接内核
        /// </summary>
        public void Connect()
        {
            // Requires Initialize to have run first, so that NamePipeClient knows which window
            // handle should receive the kernel's messages.
            NamePipeClient.Connect(true);
        }

        /// <summary>
        /// 录音评估测试
        /// </summary>
        /// <param name="identity">评分内核上下文的身份 1、2、3</param>
        /// <param name="soundLen">录音长度</param>
        /// <param name="pyUrl">拼音文本</param>
        /// <param name="parms">设置选项</param>
        public void RecordEvaluate(String identity, String soundLen, String pyUrl,String parms)
        {
            //设置录音根目录
            String _recordRoot = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"user\speaker01");

            //录音文件
            string wavPath = Path.Combine(_recordRoot, @"user.wav");
            // Old outputs are removed first so a failed recording cannot leave a previous run's
            // wav or dist.dat to be uploaded by Evaluating.
            if (File.Exists(wavPath))
            {
                File.Delete(wavPath);
            }

            //动态数据文件
            string dynamicPath = Path.Combine(_recordRoot, @"dist.dat");
            if (File.Exists(dynamicPath))
            {
                File.Delete(dynamicPath);
            }

            //拼音文本
            string pyFilePath = Path.Combine(_recordRoot, @"py.txt");
            if (File.Exists(pyFilePath))
            {
                File.Delete(pyFilePath);
            }

            //下载拼音文本
            WebClient wc = new WebClient();
            // Synchronous download; it blocks the calling thread, and a network error throws here
            // before any recording starts.
            string pyCon=wc.DownloadString(pyUrl);
            // The text file must exist before RecordBegin, which is given its path.
            File.WriteAllText(pyFilePath,pyCon);

            //开始录音
            string usermodelPath = "";
            // Int32.Parse throws FormatException if identity or soundLen is not a whole number; no
            // user model is used, so an empty model path is passed.
            NamePipeClient.RecordBegin(true, Int32.Parse(identity), TRecordPurpose.Tp_4Eval, wavPath,
                Int32.Parse(soundLen),
                pyFilePath, parms, dynamicPath, TUserModelUsedFlag.Umuf_NotUse, usermodelPath);
        }

        /// <summary>
        /// 停止录音
        /// </summary>
        public void StopRecord()
        {
            // The kernel signals the actual stop asynchronously through a window message, which
            // HandleKernelMessage turns into RecordStoped.
            NamePipeClient.RecordStop();
        }

        /// <summary>
        /// 发起评分请求
        /// </summary>
        public void Evaluating(String evalOptions)
        {
            // A fresh worker per call, so several evaluations can run at once; results arrive in
            // completion order, not request order.
            BackgroundWorker bgWorker = new BackgroundWorker();
            bgWorker.DoWork += new DoWorkEventHandler(threadEval_DoWork);
            bgWorker.RunWorkerCompleted +=new RunWorkerCompletedEventHandler(threadEval_RunWorkerCompleted);
            bgWorker.RunWorkerAsync(evalOptions);

        }

        /// <summary>
        /// Runs on a pool thread; whatever it stores in e.Result is handed to
        /// threadEval_RunWorkerCompleted.
        /// </summary>
        private void threadEval_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                WebUtils wbUtils = new WebUtils();
                IDictionary<string, string> textParams = new Dictionary<string, string>();
                textParams.Add("datatype", "evaluate");
                textParams.Add("evaloptions", e.Argument.ToString());

                //多文件上传
                IDictionary<string, FileItem> files = new Dictionary<string, FileItem>();
                // This is the same speaker01\dist.dat that RecordEvaluate gives the kernel as its
                // dynamic data path.
                files.Add("distDat", new FileItem(Path.Combine(Application.StartupPath, @"user\speaker01\dist.dat")));
                
                e.Result = wbUtils.DoPost(_evalUrl, textParams, files);
            }
            catch (Exception ex)
            {
                // Any failure becomes a JSON object with result "false" and the exception message,
                // so subscribers always get a string in the same shape.
                Hashtable eval2MsgHashTable = new Hashtable();
                eval2MsgHashTable["result"] = "false";
                eval2MsgHashTable["message"] = ex.Message;
                e.Result = JsonConvert.SerializeObject(eval2MsgHashTable);
            }

        }

        /// <summary>
        /// With a WinForms synchronization context this runs on the thread that started the worker,
        /// so handlers can touch controls.
        /// </summary>
        private void threadEval_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            OnKernelResponseEventArgs responseEventArgs = new OnKernelResponseEventArgs();
            responseEventArgs.ResponseName = ResponseName.EvalResult;
            // A null result becomes an empty string, so ResponseArgs always holds exactly one
            // string.
            responseEventArgs.ResponseArgs = new object[] {(e.Result??"").ToString()};
            OnKernelResponseEventHandle handler = onKernelResponse;
            if (handler != null)
            {
                handler(responseEventArgs);
            }
        }

        /// <summary>
        /// 处理内核消息
        /// </summary>
        /// <param name="m"></param>
        public void HandleKernelMessage(Message m)
        {
            // Must match the message id set in Initialize; other messages are ignored.
            if (m.Msg == 1025)
            {
                // Only the low 16 bits of WParam select the event; the upper bits carry data that
                // OnRecording and OnEvalProcess read.
                switch ((short)(int)m.WParam)
                {
                    //识别结束
                    case 212:
                        OnEvalOver(m);
                        break;

                    //语音切分结束
                    case 101:
                        // These codes are recognised but raise no event.
                        break;

                    //识别进度
                    case 111:
                        break;

                    case 121:
                        //正在录音
                        OnRecording(m);
                        break;

                    //说话超时
                    case 215:
                        break;

                    //系统错误
                    case 110:
                        break;

                    //提示信息
                    case 112:
                        break;

                    case 120:
                        //开始录音
                        OnRecordBegin(m);
                        break;

                    case 122:
                        //录音结束
                        OnRecordEnd(m);
                        break;

                    case 220:
                        //识别进度
                        OnEvalProcess(m);
                        break;

                }
            }

        }

        public void Disconect()
        {
        }

        /// <summary>
        /// 关闭内核连接
        /// </summary>
        public void Close()
        {
            NamePipeClient.Close();
        }

        /// <summary>
        /// 识别进度
        /// </summary>
        /// <param name="msg"></param>
        private void OnEvalProcess(Message msg)
        {
            int tLocate = ((int)msg.WParam);
            int nPosition = ((int)msg.LParam);
            // Only progress messages whose upper WParam half equals 7 are reported.
            if ((tLocate >> 16) == 7)
            {
                // The low 16 bits as a signed short give the index, padded to three characters;
                // the top byte gives the length. Example: LParam 0x05000012 gives index " 18" and
                // length "5".
                string nIndex = ((short)nPosition).ToString().PadLeft(3, ' ');
                string nLength = (nPosition >> 24).ToString();

                ResponseHandle(ResponseName.OnEvalProcess, new object[] {nIndex, nLength});

            }
        }
        /// <summary>
        /// 正在录音
        /// </summary>
        /// <param name="msg"></param>
        private void OnRecording(Message msg)
        {
            // Position comes from the upper half of WParam and length from the low half of LParam;
            // for WParam 0x00030079 the position is 3.
            int nPosition = (int)msg.WParam>>16;
            int nLenth = (short)(int)msg.LParam;
            ResponseHandle(ResponseName.OnRecording, new object[] {nPosition, nLenth});
        }

        /// <summary>
        /// 录音终止
        /// </summary>
        /// <param name="msg"></param>
        private void OnRecordEnd(Message msg)
        {
            // RecordStoped, RecordBegin and EvalOver carry null args, so subscribers must not
            // index ResponseArgs for them.
            ResponseHandle(ResponseName.RecordStoped, null);
        }

        /// <summary>
        /// 录音开始
        /// </summary>
        /// <param name="msg"></param>
        private void OnRecordBegin(Message msg)
        {
            ResponseHandle(ResponseName.RecordBegin, null);
        }

        /// <summary>
        /// 评测结束
        /// </summary>
        /// <param name="msg"></param>
        private void OnEvalOver(Message msg)
        {
            ResponseHandle(ResponseName.EvalOver, null);
        }


        /// <summary>
        /// Copying the field to a local means a handler removed on another thread between the check
        /// and the call cannot cause a null invocation.
        /// </summary>
        private void ResponseHandle(String respName, object[] args)
        {

            OnKernelResponseEventArgs responseEventArgs=new OnKernelResponseEventArgs();
            responseEventArgs.ResponseName = respName;
            responseEventArgs.ResponseArgs = args;
            OnKernelResponseEventHandle handler = onKernelResponse;
            if (handler != null)
            {
                handler(responseEventArgs);
            }
        }
    }

    /// <summary>
    /// String tags put into OnKernelResponseEventArgs.ResponseName; subscribers compare against
    /// these values, so changing one changes what every subscriber sees.
    /// </summary>
    public class ResponseName
    {
        /// <summary>
        /// 正在录音
        /// </summary>
        public static string OnRecording = "onrecording";

        /// <summary>
        /// 识别进度
        /// </summary>
        public static string OnEvalProcess = "onevalprocess";

        /// <summary>
        /// 评测结果
        /// </summary>
        public static string EvalResult = "evalresult";

        /// <summary>
        /// 录音结束
        /// </summary>
        public static string RecordStoped = "recordstoped";

        /// <summary>
        /// 评分结束
        /// </summary>
        public static string EvalOver = "evalover";

        /// <summary>
        /// 录音开始
        /// </summary>
        public static string RecordBegin = "beginrecord";

    }
}
