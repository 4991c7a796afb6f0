using System.Windows.Forms;

namespace Common
{
    /// <summary>
    /// Holds a callback and its arguments so a thread can start it through DoWork, which takes no
    /// parameters.
    /// </summary>
    public class ThreadWork
    {
        public object[] threadProcessArgs;
        public ThreadProcess threadProcess;

        /// <summary>
        /// 
        /// </summary>
        /// <param name="threadProcess">线程函数</param>
        /// <param name="threadProcessArgs">传入参数</param>
        public ThreadWork(ThreadProcess threadProcess, params object[] threadProcessArgs)
        {
            this.threadProcessArgs = threadProcessArgs;
            this.threadProcess = threadProcess;
        }

        public void DoWork()
        {
            // The whole argument array is passed as one value; no check is made that threadProcess
            // is set.
            threadProcess(threadProcessArgs);
        }
    }
}
