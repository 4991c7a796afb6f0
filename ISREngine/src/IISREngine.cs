using System;

namespace ISREngine
{
    /// <summary>
    /// Define Voice Recognition Interface
    /// </summary>
    public interface IISREngine : IDisposable
    {
        string GrammarFile { get; set; }
        
        Int32 BestResultCount { get; set; }

        void ISRSessionBegin();

        /// <summary>
        /// Sets GrammarFile and then begins a session, so the value persists for later sessions.
        /// </summary>
        void ISRSessionBegin(string GrammarFile);
        
        void ISRSessionEnd();

        /// <summary>
        /// Audio is expected as 8000 Hz, 16-bit, mono linear PCM.
        /// </summary>
        void InputAudioData(byte[] AudioData);
        
        /// <summary>
        /// Raised on the worker thread, not the caller's; on failure the array is empty.
        /// </summary>
        event ISRResultEventHandler ISRResult;
    }

    /// <summary>
    /// Define Voice Recognition Result Delegate
    /// </summary>
    /// <param name="ISRResultStatus">Voice Recognition Result State</param>
    /// <param name="ISRResult">Voice Recognition Result</param>
    public delegate void ISRResultEventHandler(ISRResultState ISRResultStatus, String[] ISRResult);

    #region Voice Recognition Enums 
    
    /// <summary>
    /// Voice Recognition Result State
    /// </summary>
    public enum ISRResultState : int
    {
        ISR_RET_SUCCESS = 0x0,
        ISR_RET_FAIL = 0x1,    
    }

    /// <summary>
    /// Voice Recognition Endpointer Success State
    /// </summary>
    public enum ISRepState : int
    {
        ISR_EP_LOOKING_FOR_SPEECH = 0x00000000,
        ISR_EP_IN_SPEECH = 0x00000001,
        /// <summary>
        /// Values skip 2; they must match the native engine's codes, not sequential ordering.
        /// </summary>
        ISR_EP_AFTER_SPEECH = 0x00000003,
        ISR_EP_TIMEOUT = 0x00000004,
        ISR_EP_ERROR = 0x00000005,
        ISR_EP_MAX_SPEECH = 0x00000006,
        ISR_EP_IDLE = 0x00000007
    }
    #endregion
}
