using System;
using System.Runtime.InteropServices;

namespace ISREngine
{
    /// <summary>
    /// The native speech recognizer (msc). Strings cross as wide characters, and the ids and
    /// results it returns are wide strings that stay owned by the recognizer.
    /// </summary>
    internal static class ISRDllImport
    {
        private const string DLL = "msc";

        [DllImport(DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern int QISRInit(string configs);

        [DllImport(DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr QISRSessionBegin(string grammarList, string parameters, ref int errorCode);

        [DllImport(DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern int QISRGrammarActivate(string sessionId, string grammar, string type, int weight);

        [DllImport(DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern int QISRAudioWrite(string sessionId, byte[] waveData, int waveLen, int audioStatus,
            ref ISRepState epStatus, ref ISRrecRecognizerStatus recogStatus);

        [DllImport(DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr QISRGetResult(string sessionId);

        [DllImport(DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern int QISRSessionEnd(string sessionId, string hints);

        [DllImport(DLL, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern int QISRFini();
    }

    /// <summary>
    /// Recognizer status that QISRAudioWrite reports beside the endpointer state.
    /// </summary>
    public enum ISRrecRecognizerStatus : int
    {
        ISR_REC_STATUS_SUCCESS = 0x0,
    }
}
