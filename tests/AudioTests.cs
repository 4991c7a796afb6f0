using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using ISREngine;
using ISRService;
using Speech;
using Stubs;
using Xunit;

namespace Tests
{
    public class SpeechTests
    {
        /// <summary>
        /// xUnit makes a new instance of the class for every test, so each test gets its own
        /// temporary folder.
        /// </summary>
        private readonly string dir = Helper.NewTempDir();

        [Fact]
        public void RecordFileThenStopSavesTheRecordingAndHandsOnItsData()
        {
            var ax = new AudioX2Control { InputFile = Wav.Write(Path.Combine(dir, "in.wav"), 16000, 2.0, 0.5) };
            using (var speech = new SpeechImp(ax))
            {
                var recorded = new ManualResetEvent(false);
                int bytes = 0;
                speech.Recorded += (s, e) => recorded.Set();
                speech.RecordDataCallBack += data => Interlocked.Add(ref bytes, data.Length);
                string file = Path.Combine(dir, "rec.wav");

                // Stopped by hand after about 1.2 s (300 + 900 ms), which the 1.0 to 1.6 s check
                // below allows for.
                speech.RecordFile(file, 10);
                Thread.Sleep(300);
                Assert.Equal(SpeechStatus.Record, speech.State);
                // The length of a file that is still being recorded may not be asked for.
                Assert.Throws<NotSupportedException>(() => speech.GetAudioLength(file));
                Thread.Sleep(900);
                speech.Stop();

                Assert.True(recorded.WaitOne(3000));
                int rate;
                double seconds = Wav.Seconds(file, out rate);
                // The recording is at 8000 Hz even though the input file is at 16000 Hz.
                Assert.Equal(8000, rate);
                Assert.InRange(seconds, 1.0, 1.6);
                Assert.True(bytes >= 16000);
                Assert.Equal(SpeechStatus.Idle, speech.State);
                // Once the recording has stopped, its length reads as 1 for a recording of 1.0 to
                // 1.6 s.
                Assert.Equal(1, speech.GetAudioLength(file));

                string full = Path.Combine(dir, "full.wav");
                recorded.Reset();
                // No Stop this time: with 1 as the second argument, the recording must end and
                // raise Recorded by itself.
                speech.RecordFile(full, 1);
                Assert.True(recorded.WaitOne(5000));
                Assert.True(File.Exists(full));
            }
        }

        [Fact]
        public void PlayFileAndPlayRangeRunForTheirTimeThenRaisePlayed()
        {
            string file = Wav.Write(Path.Combine(dir, "play.wav"), 8000, 1.5, 0.5);
            using (var speech = new SpeechImp(new AudioX2Control()))
            {
                // This is an AutoResetEvent, so each WaitOne takes one Played and the next wait
                // sees only the following play.
                var played = new AutoResetEvent(false);
                speech.Played += (s, e) => played.Set();
                float length;

                speech.PlayFile(file, out length);
                Assert.Equal(1.5f, length, 2);
                Assert.Equal(SpeechStatus.Play, speech.State);
                // The 1.5 s clip must not finish within the first second, but must finish within
                // the next two.
                Assert.False(played.WaitOne(1000));
                Assert.True(played.WaitOne(2000));

                var clock = System.Diagnostics.Stopwatch.StartNew();
                // From 0.5 to 1.0 s is 0.5 s of sound, and the window allows 400 to 1400 ms.
                speech.PlayRange(file, 0.5f, 1.0f, out length);
                Assert.True(played.WaitOne(3000));
                Assert.InRange(clock.ElapsedMilliseconds, 400, 1400);

                clock.Restart();
                // From 1.0 to 4.0 s of a 16000 Hz file is 3 s, checked against 2500 to 5000 ms.
                speech.PlayRange(Wav.Write(Path.Combine(dir, "wide.wav"), 16000, 4.0, 0.5), 1.0f, 4.0f, out length);
                Assert.True(played.WaitOne(6000));
                Assert.InRange(clock.ElapsedMilliseconds, 2500, 5000);

                speech.PlayFile(file, out length);
                // Stopping a clip that is playing still raises Played.
                speech.Stop();
                Assert.True(played.WaitOne(2000));
                Assert.Throws<FileNotFoundException>(() => speech.PlayFile(Path.Combine(dir, "none.wav"), out length));
            }
        }

        [Fact]
        public void SoundDeviceAutoTestRecordsAt16kHzAndHandsTheFileToTheChecker()
        {
            var ax = new AudioX2Control();
            using (var speech = new SpeechImp(ax))
            {
                string file = Path.Combine(dir, "test.wav"), checkedFile = null;
                var tested = new ManualResetEvent(false);
                SoundDeviceAutoTestedEventArgs result = null;
                speech.SoundDeviceAutoTested += (s, e) => { result = e; tested.Set(); };

                // The checker's return value must come back as ErrType and its out value as
                // ErrCode.
                speech.SoundDeviceAutoTest(file, 1, (string f, out int code) => { checkedFile = f; code = 7; return 3; });
                Assert.True(tested.WaitOne(5000));
                Assert.Equal(file, checkedFile);
                Assert.Equal(3, result.ErrType);
                Assert.Equal(7, result.ErrCode);
                int rate;
                Wav.Seconds(file, out rate);
                // The device test records at 16000 Hz.
                Assert.Equal(16000, rate);

                speech.RecordFile(Path.Combine(dir, "r.wav"), 1);
                // An ordinary recording after the device test is back at 8000 Hz.
                Assert.Equal(8000, ax.RecSamplesPerSec);
                speech.Reset();
            }
        }

        [Fact]
        public void ChangeWavToMp3WritesTheMp3()
        {
            string wav = Wav.Write(Path.Combine(dir, "a.wav"), 8000, 0.5, 0.5), mp3 = Path.Combine(dir, "a.mp3");
            using (var speech = new SpeechImp(new AudioX2Control()))
            {
                speech.ChangeWavToMp3(wav, mp3);
                // Playing a file that exists must not throw.
                speech.PlayMiniFile(wav);
                Assert.Throws<FileNotFoundException>(() => speech.PlayMiniFile(mp3 + ".none"));
            }
            Assert.True(new FileInfo(mp3).Length > 0);
        }
    }

    public class ISRTests
    {
        private readonly string dir = Helper.NewTempDir();

        private string Grammar(params string[] phrases)
        {
            // Each call gets a new name, so grammars written by one test never overwrite each
            // other.
            string file = Path.Combine(dir, Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllLines(file, phrases);
            return file;
        }

        private Tuple<bool, string[]> Recognize(string grammar, int best)
        {
            var ax = new AudioX2Control { InputFile = Wav.Write(Path.Combine(dir, "say.wav"), 8000, 0.3, 0, 1.0, 0.5) };
            using (var service = new ISRServiceImp(ax))
            {
                service.BestResultCount = best;
                Tuple<bool, string[]> result = null;
                var done = new ManualResetEvent(false);
                service.ISRReturn += (ok, texts) => { result = Tuple.Create(ok, texts); done.Set(); };
                string file = Path.Combine(dir, "said.wav");
                service.Start(file, grammar);
                Assert.True(done.WaitOne(15000));
                Thread.Sleep(200);
                Assert.True(File.Exists(file));
                return result;
            }
        }

        [Fact]
        public void StartRecordsAndReturnsTheGrammarPhrasesUpToTheBestCount()
        {
            // The line starting with '#' and the empty line are not phrases, and with a best count
            // of 2, "good bye" is left out.
            var result = Recognize(Grammar("# greetings", "hello world", "", "hi there", "good bye"), 2);
            Assert.True(result.Item1);
            Assert.Equal(new[] { "hello world", "hi there" }, result.Item2);
        }

        [Fact]
        public void ARecognitionWithNoMatchReturnsFalse()
        {
            // An empty grammar gives false with an empty array, not null.
            var result = Recognize(Grammar(), 1);
            Assert.False(result.Item1);
            Assert.Empty(result.Item2);
        }

        [Fact]
        public void StopEndsRecordingAndSessionWithoutAResult()
        {
            var ax = new AudioX2Control();
            using (var service = new ISRServiceImp(ax))
            {
                bool returned = false;
                service.ISRReturn += (ok, texts) => returned = true;
                string file = Path.Combine(dir, "stopped.wav");
                service.Start(file, Grammar("yes"));
                Thread.Sleep(500);
                // Stop must leave the recording on disk and the audio control idle, without
                // raising ISRReturn.
                service.Stop();
                Assert.True(File.Exists(file));
                Assert.Equal(AudioX2Control.StatusIdle, ax.CurrentStatus);
                Assert.False(returned);
            }
        }
    }

    public class ISREngineTests
    {
        private static byte[] Pcm(params double[] parts)
        {
            string file = Wav.Write(Path.Combine(Helper.NewTempDir(), "p.wav"), 8000, parts);
            byte[] b = File.ReadAllBytes(file);
            // This skips the 44-byte header of a canonical PCM WAV file, so only sample data
            // reaches the engine.
            byte[] pcm = new byte[b.Length - 44];
            Array.Copy(b, 44, pcm, 0, pcm.Length);
            return pcm;
        }

        private static Tuple<ISRResultState, string[]> Run(ISREngineImp engine, byte[] audio)
        {
            Tuple<ISRResultState, string[]> result = null;
            var done = new ManualResetEvent(false);
            engine.ISRResult += (state, texts) => { result = Tuple.Create(state, texts); done.Set(); };
            engine.InputAudioData(audio);
            Assert.True(done.WaitOne(5000));
            return result;
        }

        [Fact]
        public void SpeechThenSilenceGivesTheResult()
        {
            string grammar = Path.Combine(Helper.NewTempDir(), "g.txt");
            File.WriteAllText(grammar, "one\ntwo\n");
            using (var engine = new ISREngineImp { BestResultCount = 5 })
            {
                engine.ISRSessionBegin(grammar);
                var result = Run(engine, Pcm(0.2, 0, 0.5, 0.6, 0.8, 0));
                Assert.Equal(ISRResultState.ISR_RET_SUCCESS, result.Item1);
                // BestResultCount is 5 but the grammar has only two phrases, so both come back.
                Assert.Equal(new[] { "one", "two" }, result.Item2);
                engine.ISRSessionEnd();
            }
        }

        [Fact]
        public void SilenceAloneTimesOutAsAFailure()
        {
            string grammar = Path.Combine(Helper.NewTempDir(), "g.txt");
            File.WriteAllText(grammar, "one\n");
            using (var engine = new ISREngineImp())
            {
                engine.ISRSessionBegin(grammar);
                var result = Run(engine, Pcm(11, 0));
                Assert.Equal(ISRResultState.ISR_RET_FAIL, result.Item1);
                // A failure comes with an empty array, not null.
                Assert.Empty(result.Item2);
            }
        }

        [Fact]
        public void AMissingGrammarFileFailsTheSessionBegin()
        {
            using (var engine = new ISREngineImp())
            {
                var e = Assert.Throws<ISREngineException>(() => engine.ISRSessionBegin("/no/such/grammar.txt"));
                // The message names the QISR call that failed.
                Assert.Contains("QISRGrammarActivate", e.Message);
            }
        }
    }
}
