/*
 * Wraps the native recognizer calls in ISRDllImport behind IISREngine. The constructor initializes
 * the library, and ISRSessionBegin opens a session with the best-result count, activates the
 * grammar, clears the audio queue and starts a worker thread. Callers push PCM chunks through
 * InputAudioData into a locked list, and the worker takes them in arrival order and writes each to
 * the engine. Depending on the endpointer state the worker then ends the session and raises
 * ISRResult once, with the parsed texts on success or an empty array on failure. ISRSessionEnd
 * aborts the worker and closes the session, and Dispose does that while a session id remains and
 * then finalizes the library.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using System.Xml;
using System.Xml.XPath;

namespace ISREngine
{
    public class ISREngineImp : IISREngine
    {
        /// <summary>
        /// Guards RecordDataList, which InputAudioData fills on the caller's thread and
        /// ISRAppendAudioData drains on the worker thread.
        /// </summary>
        private object InputRecordDataLock;

        /// <summary>
        /// Queue of audio chunks waiting to be written, oldest first; it is cleared when a session
        /// begins and when it ends.
        /// </summary>
        private List<byte[]> RecordDataList = null;

        private delegate void ThreadProcess(params object[] threadProcessArgs);

        #region  ISREngineImp Class About Thread Pram

        /// <summary>
        /// Pairs a ThreadProcess with its argument array; DoWork calls the delegate with the stored
        /// array as its params.
        /// </summary>
        private class ThreadWork
        {
            public object[] threadProcessArgs;
            public ThreadProcess threadProcess;

            public ThreadWork(ThreadProcess threadProcess, params object[] threadProcessArgs)
            {
                this.threadProcessArgs = threadProcessArgs;
                this.threadProcess = threadProcess;
            }

            public void DoWork()
            {
                this.threadProcess(this.threadProcessArgs);
            }
        }

        #endregion

        #region ISREngineImp ISR Const Private Field

        private const string GRAMMAR_TYPE = "uri";

        private const Int32 GRAMMAR_WEIGHT = 10;

        /// <summary>
        /// Session parameters; {0} takes _bestResultCount, so the default of 1 gives
        /// "isr_rec_best_result_count = 1" and the audio is declared as 16-bit linear PCM at 8000
        /// Hz.
        /// </summary>
        private const String PARAMETERS = "isr_rec_best_result_count = {0},isr_ep_audio_media_type=audio/L16;rate=8000";

        /// <summary>
        /// Milliseconds ISRSessionEnd waits, in 100 ms steps, for the aborted worker to stop.
        /// </summary>
        private const Int32 ABORT_THREAD_TIMEOUT = 3000;

        /// <summary>
        /// Stop reason passed to QISRSessionEnd on every path except the one where a result was
        /// fetched, which passes ISR_REC_STOP_SUCCESS.
        /// </summary>
        private const String ISR_REC_STOP_OTHER = "ISR_REC_STOP_OTHER";

        private const String ISR_REC_STOP_SUCCESS = "ISR_REC_STOP_SUCCESS";

        // The audio data (PCM data) to be written to MSC. 
        private const int ISR_AUDIO_SAMPLE_INIT = 0x00000000;
        /// <summary>
        /// Sample status values for QISRAudioWrite; the worker picks one per chunk, FIRST for the
        /// first chunk of a session and CONTINUE for those after it.
        /// </summary>
        private const int ISR_AUDIO_SAMPLE_FIRST = 0x00000001;
        private const int ISR_AUDIO_SAMPLE_CONTINUE = 0x00000002;
        private const int ISR_AUDIO_SAMPLE_LAST = 0x00000004;

        // These bit-flags are used in conjunction with the sampleStatus parameter of QISRAudioWrite. 
        private const int ISR_AUDIO_SAMPLE_SUPPRESSED = 0x00000008;
        private const int ISR_AUDIO_SAMPLE_LOST = 0x00000010;

        private const int ISR_AUDIO_SAMPLE_NEW_CHUNK = 0x00000020;
        private const int ISR_AUDIO_SAMPLE_END_CHUNK = 0x00000040;

        // Mask of the above indicators that should be accepted. 
        private const int ISR_AUDIO_SAMPLE_VALIDBITS = 0x0000007f;

        #endregion

        #region ISREngineImp Const Private Field

        /// <summary>
        /// Session handle text from QISRSessionBegin; ISRSessionEnd resets it to empty, and Dispose
        /// calls ISRSessionEnd only while it is non-empty.
        /// </summary>
        private string ISRSessionId = String.Empty;

        /// <summary>
        /// Worker running ISRAppendAudioData; each ISRSessionBegin replaces it, so ISRSessionEnd
        /// aborts the one started last.
        /// </summary>
        private Thread ISRSessionThread = null;

        #endregion

        #region ISR Engine Implement

        /// <summary>
        /// Grammar passed to QISRGrammarActivate with type "uri" and weight 10; it is read only
        /// when a session begins, so a change affects later sessions.
        /// </summary>
        private string _grammarFile = String.Empty;

        public String GrammarFile 
        {
            get { return _grammarFile; }

            set { _grammarFile = value; }
        }

        /// <summary>
        /// Number of alternative results requested; read only when PARAMETERS is formatted in
        /// ISRSessionBegin.
        /// </summary>
        private int _bestResultCount = 1 ;

        public Int32 BestResultCount
        {
            get { return _bestResultCount ; }

            set { _bestResultCount = value; }
        }

        private ISRResultEventHandler isrResultHandler;
         
        /// <summary>
        /// Handlers are kept in a private delegate that the worker tests for null and invokes
        /// directly, so they run on the worker thread.
        /// </summary>
        public event ISRResultEventHandler ISRResult
        {
            add { isrResultHandler += value; }

            remove { isrResultHandler -= value; }
        }
        #endregion 

        #region Construct
        
        /// <summary>
        /// The lock and queue exist before ISRInit runs; if initialization fails the constructor
        /// throws a plain Exception.
        /// </summary>
        public ISREngineImp()
        {
            this.InputRecordDataLock = new object();
            this.RecordDataList = new List<byte[]>();
            ISRInit();
        }

        #endregion

        #region ISR Function InterFace

        /// <summary>
        /// Voice Recognition Init 
        /// </summary>
        private static void ISRInit()
        {
            // An empty string is passed as the configuration, and any nonzero return code is
            // reported in the message.
            Int32 ErrorCode = ISRDllImport.QISRInit(String.Empty);
            if (ErrorCode != 0)
            {
                throw new Exception(String.Format("ISRInit Error Code[{0}]", ErrorCode));
            }
        }
        
        /// <summary>
        /// Voice Recognition Open Session
        /// </summary>
        public void ISRSessionBegin()
        {
            Int32 ErrorCode = 0;
            // The returned pointer is read as a UTF-16 string and stored before the error code is
            // checked.
            IntPtr sessionIdPtr = ISRDllImport.QISRSessionBegin(String.Empty,
                String.Format(PARAMETERS, this._bestResultCount), ref ErrorCode);
            
            this.ISRSessionId = Marshal.PtrToStringUni(sessionIdPtr);

            if (0 != ErrorCode)
            {
                throw new ISREngineException(String.Format("QISRSessionBegin Fail ErrorCode[{0}]", ErrorCode));
            }

            // The grammar is activated on the new session; a failure here must close that session,
            // since it is already open.
            ErrorCode = ISRDllImport.QISRGrammarActivate(this.ISRSessionId, this._grammarFile, GRAMMAR_TYPE, GRAMMAR_WEIGHT);

            if (0 != ErrorCode)
            {
                // ISRSessionId keeps the opened id after this, so a later Dispose still calls
                // ISRSessionEnd.
                ISRDllImport.QISRSessionEnd(this.ISRSessionId, ISR_REC_STOP_OTHER);
                throw new ISREngineException(String.Format("QISRGrammarActivate Fail ErrorCode[{0}]", ErrorCode));
            }

            // Audio queued before this point belongs to no session and is dropped before the new
            // worker starts reading.
            lock (InputRecordDataLock)
            {
                this.RecordDataList.Clear();
            }

            // One new worker per session; it runs until it reports a result or failure, or until
            // ISRSessionEnd aborts it.
            this.ISRSessionThread = new Thread(new ThreadStart(ISRAppendAudioData));
            this.ISRSessionThread.Start();
        }

        /// <summary>
        /// Voice Recognition Open Session With GrammarFile
        /// </summary>
        public void ISRSessionBegin(string GrammarFile)
        {
            // The grammar is stored in the field, so later calls to the parameterless overload
            // reuse it.
            _grammarFile = GrammarFile;
            this.ISRSessionBegin();            
        }

        /// <summary>
        /// Voice Recognition Close Session
        /// </summary>
        public void ISRSessionEnd()
        {
            // The thread is null only before the first session has begun.
            if (null != this.ISRSessionThread)
            {
                // Abort raises ThreadAbortException in the worker, which its catch rethrows; the
                // wait's return value is ignored, so after about 3000 ms the session is ended
                // whether or not the thread has stopped.
                this.ISRSessionThread.Abort();
                WaitForThreadStop(this.ISRSessionThread, ABORT_THREAD_TIMEOUT);
            }

            ISRDllImport.QISRSessionEnd(this.ISRSessionId, ISR_REC_STOP_OTHER);

            lock (InputRecordDataLock)
            {
                this.RecordDataList.Clear();
            }
            
            // An empty id tells Dispose that no session needs ending.
            this.ISRSessionId = String.Empty ;
        }

        /// <summary>
        /// Send Audio Data To Voice Recognition Engine For Processing
        /// Audio format is Linear Pcm 8000Hz 16bits 1 channel(mono)
        /// </summary>
        /// <param name="AudioData"></param>
        public void InputAudioData(byte[] AudioData)
        {
            // The array is queued by reference; the worker writes whatever it holds at the time it
            // is dequeued.
            lock (InputRecordDataLock)
            {
                this.RecordDataList.Add(AudioData);
            }
        }

        /// <summary>
        /// From InputRecordDataList Get All Of RecordData Send To Recognition Engine For Processing 
        /// And If Recognition Engine Began To Detecting  silence Then Get Voice Recognition Result 
        /// </summary>
        private void ISRAppendAudioData()
        {
            // These locals persist across iterations; each QISRAudioWrite call updates epStatus
            // and recStatus by reference, and the next iteration reads them.
            bool isFirstAudio = true;
            Int32 audioStatusFlag = ISR_AUDIO_SAMPLE_INIT;
            ISRepState epStatus = ISRepState.ISR_EP_LOOKING_FOR_SPEECH;
            ISRrecRecognizerStatus recStatus = ISRrecRecognizerStatus.ISR_REC_STATUS_SUCCESS;
            Int32 ErrorCode = 0;

            while (true)
            {
                try
                {
                    byte[] ArrayRecordDataSource = null;
                    Int32 ArrayRecordDataLength = 0;

                    // Takes the oldest chunk, if any, under the same lock that InputAudioData
                    // uses.
                    lock (this.InputRecordDataLock)
                    {
                        if (this.RecordDataList.Count > 0)
                        {
                            ArrayRecordDataSource = this.RecordDataList[0];
                            ArrayRecordDataLength = ArrayRecordDataSource.Length;
                            this.RecordDataList.RemoveAt(0);
                        }
                    }
                    // The empty poll sleeps outside the lock, so InputAudioData is never held up.
                    if (ArrayRecordDataSource == null)
                    {
                        // Polls every 50 ms while the queue is empty.
                        Thread.Sleep(50);
                        continue;
                    }

                    // Only the first chunk of a session is flagged FIRST; for example, three
                    // chunks are sent as FIRST, CONTINUE, CONTINUE while the endpointer stays
                    // looking for speech or in speech.
                    if (isFirstAudio)
                    {
                        audioStatusFlag = ISR_AUDIO_SAMPLE_FIRST;
                        isFirstAudio = false;
                    }
                    else if ((epStatus == ISRepState.ISR_EP_TIMEOUT) || (epStatus == ISRepState.ISR_EP_ERROR))
                    {
                        audioStatusFlag = ISR_AUDIO_SAMPLE_LAST;
                    }
                    else
                    {
                        audioStatusFlag = ISR_AUDIO_SAMPLE_CONTINUE;
                    }

                    ErrorCode = ISRDllImport.QISRAudioWrite(this.ISRSessionId, ArrayRecordDataSource,
                        ArrayRecordDataLength, audioStatusFlag, ref epStatus, ref recStatus);

                    // A nonzero write code ends the session and reports failure with an empty
                    // array, and the worker stops reading chunks.
                    if (ErrorCode != 0)
                    {
                        ISRDllImport.QISRSessionEnd(this.ISRSessionId, ISR_REC_STOP_OTHER);
                        if (null != this.isrResultHandler)
                        {
                            this.isrResultHandler(ISRResultState.ISR_RET_FAIL, new String[0]);
                        }
                        return;
                    }

                    // Timeout, endpointer error and maximum speech length are all reported as
                    // failure with an empty array.
                    if ((epStatus == ISRepState.ISR_EP_TIMEOUT) || (epStatus == ISRepState.ISR_EP_ERROR) || (epStatus == ISRepState.ISR_EP_MAX_SPEECH))
                    {
                        ISRDllImport.QISRSessionEnd(this.ISRSessionId, ISR_REC_STOP_OTHER);
                        if (null != this.isrResultHandler)
                        {
                            this.isrResultHandler(ISRResultState.ISR_RET_FAIL, new String[0]);
                        }
                        return;
                    }

                    // After the end of speech is detected, the worker waits 500 ms, fetches the
                    // result XML, ends the session with the success reason and then parses the
                    // XML.
                    if (epStatus == ISRepState.ISR_EP_AFTER_SPEECH)
                    {
                        Thread.Sleep(500);

                        IntPtr ResultPtr = ISRDllImport.QISRGetResult(this.ISRSessionId);
                        String ResultXml = Marshal.PtrToStringUni(ResultPtr);

                        ISRDllImport.QISRSessionEnd(this.ISRSessionId, ISR_REC_STOP_SUCCESS);

                        String[] ISRResult = GetISRResultFromXml(ResultXml);
                        if (null != this.isrResultHandler)
                        {
                            // An empty parse, for example when every interpretation was a nomatch,
                            // is reported as failure with that empty array.
                            if (ISRResult.Length > 0)
                            {
                                this.isrResultHandler(ISRResultState.ISR_RET_SUCCESS, ISRResult);
                            }
                            else
                            {
                                this.isrResultHandler(ISRResultState.ISR_RET_FAIL, ISRResult);
                            }
                        }
                        return;
                    }

                }
                catch (ThreadAbortException)
                {
                    // The abort raised by ISRSessionEnd leaves the worker thread and is not
                    // reported through the event.
                    throw;
                }
                catch (Exception)
                {
                    // Any other failure, such as a result not ready or lacking the expected
                    // nodes, ends the session and is reported as failure with an empty array, as
                    // a write error is; thrown on this thread it would end the process.
                    ISRDllImport.QISRSessionEnd(this.ISRSessionId, ISR_REC_STOP_OTHER);
                    if (null != this.isrResultHandler)
                    {
                        this.isrResultHandler(ISRResultState.ISR_RET_FAIL, new String[0]);
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// From XmlResult Get ISR Result 
        /// </summary>
        /// <param name="XmlResult"></param>
        /// <returns></returns>
        private String[] GetISRResultFromXml(string XmlResult)
        {
            // The XML must have a root "result" whose "interpretation" children each hold "input"
            // and "instance/text"; a missing node raises an exception that the worker's catch
            // turns into failure. Interpretations whose input contains "nomatch" are skipped, and
            // repeated texts are kept once in first-seen order, so texts "yes", "yes", "no" give
            // ["yes","no"].
            List<String> TmpISRResult = new List<String>();
            
            XmlDocument xmldoc = new XmlDocument();
            // With no resolver, loading the result XML fetches no external resources.
            xmldoc.XmlResolver = null;
            xmldoc.LoadXml(XmlResult);
            XmlNodeList interpretationList = xmldoc.SelectSingleNode("result").SelectNodes("interpretation");
            
            foreach (XmlNode interpretation in interpretationList)
            {
                string input = interpretation.SelectSingleNode("input").InnerText;
                if (input.IndexOf("nomatch") < 0)
                {
                    string text = interpretation.SelectSingleNode("instance").SelectSingleNode("text").InnerText;
                    if (!TmpISRResult.Contains(text))
                    {
                        TmpISRResult.Add(text);
                    }
                }
            }
            return TmpISRResult.ToArray();
        }
        
        #endregion 
        
        #region ISREngineImp Dispose
        
        /// <summary>
        /// Ends an open session first so the worker and the native session are released before the
        /// library is finalized.
        /// </summary>
        public void Dispose()
        {
            if (!String.IsNullOrEmpty(ISRSessionId))
            {
                //Than Closed Session Or Thread That Maybe Not Free Session Resource
                this.ISRSessionEnd();
            }
            // QISRFini runs even when no session was open.
            ISRUnInit();
        }
        
        /// <summary>
        /// Voice Recognition UnInit
        /// </summary>
        private static void ISRUnInit()
        {
           ISRDllImport.QISRFini();
        }

        #endregion 

        #region Help Function
              
        /// <summary>
        /// Polls the thread state every 100 ms and returns 0 once the thread is Stopped, or 1 when
        /// the summed sleeps reach the timeout; elapsed counts sleeps, not measured time, so 3000
        /// ms means at most 30 sleeps.
        /// </summary>
        private static int WaitForThreadStop(Thread thread, int timeout)
        {
            int elapsed = 0;
            while ((elapsed < timeout) && (thread.ThreadState != ThreadState.Stopped))
            {
                elapsed += 100;
                Thread.Sleep(100);
            }
            thread = null;
            if (elapsed >= timeout)
            {
                return 1;
            }
            return 0;
        }

        #endregion 
    }
}
