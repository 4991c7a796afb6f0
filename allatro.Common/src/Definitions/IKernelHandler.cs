/*
 * Declares the speech-kernel contract. Initialize takes a window handle and an evaluation URL,
 * HandleKernelMessage receives that window's messages, and every reply reaches subscribers through
 * OnKernelResponse as a response name plus an untyped argument array.
 */
using System;
using System.Windows.Forms;

namespace g2.Definitions
{
    /// <summary>
    /// The speech kernel: records and evaluates through Kernel.exe and reports back by events.
    /// </summary>
    public interface IKernelHandler
    {
        event OnKernelResponseEventHandle OnKernelResponse;
        void Initialize(IntPtr handle, string evalUrl);
        void Connect();
        void RecordEvaluate(string identity, string soundLen, string pyUrl, string parms);
        void StopRecord();
        void Evaluating(string evalOptions);
        void HandleKernelMessage(Message m);
        void Disconect();
        void Close();
    }

    public delegate void OnKernelResponseEventHandle(OnKernelResponseEventArgs e);

    public class OnKernelResponseEventArgs : EventArgs
    {
        public string ResponseName { get; set; }
        /// <summary>
        /// Each handler must know, for every ResponseName, how many arguments come and what their
        /// types are.
        /// </summary>
        public object[] ResponseArgs { get; set; }
    }
}
