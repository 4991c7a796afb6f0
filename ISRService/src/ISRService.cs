/*
 * Couples an audio recorder with a recognition engine. Start records to a file with the stored
 * timeout and then opens an engine session on the current grammar file, and Stop ends both. When
 * the engine reports a result, recording is halted and ISRReturn passes the outcome to
 * subscribers. Speech_Recorded closes the engine session when the recorder signals it has
 * finished.
 */
using System;
using ISREngine;
using AxIAUDIOX2Lib;

namespace ISRService
{
    public delegate void ISRReturnEventHandler(bool ISRReturnStatus, string[] ISRReturn);
    public interface IISRService : IDisposable
    {
        string GrammarFile
        {
            get;
            set;
        }
        int BestResultCount
        {
            get;
            set;
        }
        int RecordTimeOut
        {
            get;
            set;
        }
        void Start(string RecordFile);
        void Start(string RecordFile, string GrammarFile);
        void Stop();
        event ISRReturnEventHandler ISRReturn;
    }
    public partial class ISRServiceImp : IISRService
    {
        private Speech.ISpeech Speech = null;
        private IISREngine ISREngine = null;
        /// <summary>
        /// True when a constructor built the recorder itself, and false when the caller supplied
        /// one.
        /// </summary>
        private bool SpeechCreateInstance = false;
        private string _grammarFile = string.Empty;
        /// <summary>
        /// Passed as the limit to RecordFile on every Start unless RecordTimeOut changes it.
        /// </summary>
        private int _recordTimeout = 60;

        public string GrammarFile { get { return this._grammarFile; } set { this._grammarFile = value; } }
        /// <summary>
        /// Reads and writes go straight to the engine, so this class keeps no copy of the value.
        /// </summary>
        public int BestResultCount { get { return this.ISREngine.BestResultCount; } set { this.ISREngine.BestResultCount = value; } }
        public int RecordTimeOut { get { return this._recordTimeout; } set { this._recordTimeout = value; } }

        public ISRServiceImp()
        {
            this.SpeechCreateInstance = true;
            this.Speech = new Speech.SpeechImp();
            this.Initial();
        }

        public ISRServiceImp(AxiAudioX2 audioEditor)
        {
            this.SpeechCreateInstance = true;
            this.Speech = new Speech.SpeechImp(audioEditor);
            this.Initial();
        }

        public ISRServiceImp(Speech.ISpeech SpeechInstance)
        {
            this.SpeechCreateInstance = false;
            this.Speech = SpeechInstance;
            this.Initial();
        }

        private void Speech_Recorded(object sender, EventArgs e)
        {
            this.ISREngine.ISRSessionEnd();
        }

        /// <summary>
        /// Recording is stopped before callers are notified. The flag is true only for the
        /// ISR_RET_SUCCESS state, and results are dropped when nothing subscribes.
        /// </summary>
        private void ISREngine_ISRResult(ISRResultState ISRResultStatus, string[] ISRResult)
        {
            this.Speech.Stop();
            if (null != ISRReturn)
                this.ISRReturn(ISRResultState.ISR_RET_SUCCESS == ISRResultStatus, ISRResult);
        }

        public void Start(string RecordFile)
        {
            // Recording begins before the session opens. If ISRSessionBegin throws, the catch
            // stops the recorder so it is not left running, then rethrows.
            this.Speech.RecordFile(RecordFile, this._recordTimeout);
            try
            {
                this.ISREngine.ISRSessionBegin(_grammarFile);
            }
            catch (Exception ex)
            {
                this.Speech.Stop();
                throw ex;
            }
        }

        public void Start(string RecordFile, string GrammarFile)
        {
            // The new grammar file replaces the stored one and stays in use for later
            // single-argument Start calls.
            _grammarFile = GrammarFile;
            this.Start(RecordFile);
        }

        public void Stop()
        {
            this.Speech.Stop();
            this.ISREngine.ISRSessionEnd();
        }

        public event ISRReturnEventHandler ISRReturn;
    }
}
