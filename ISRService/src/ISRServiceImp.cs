using System;
using ISREngine;

namespace ISRService
{
    public partial class ISRServiceImp
    {
        /// <summary>
        /// Creates the engine and joins it to the speech side: recorded audio goes to the engine,
        /// the engine's result ends the recording, and the recording's end ends the session.
        /// </summary>
        private void Initial()
        {
            this.ISREngine = new ISREngineImp();
            this.Speech.Recorded += Speech_Recorded;
            this.ISREngine.ISRResult += ISREngine_ISRResult;
            this.Speech.RecordDataCallBack += this.ISREngine.InputAudioData;
        }

        public void Dispose()
        {
            this.Speech.Recorded -= Speech_Recorded;
            this.ISREngine.ISRResult -= ISREngine_ISRResult;
            this.Speech.RecordDataCallBack -= this.ISREngine.InputAudioData;
            this.ISREngine.Dispose();
            // A speech instance handed in by the caller stays the caller's to dispose.
            if (this.SpeechCreateInstance)
                this.Speech.Dispose();
        }
    }
}
