// Stand-in for the audio recorder/player ActiveX control (iAudioX2), for Mono on Linux, where
// AxHost never creates an ActiveX control. It overrides the members SpeechImp reaches:
// recording fills PCM buffers at the set rate and width in real time and raises NewDataComing
// through AxiAudioX2EventMulticaster; SaveFile writes what was recorded as a WAV; OpenFile reads a
// WAV's rate and length; Play (or the selected range) runs for its time, then goes idle;
// ChangeToMp3 encodes with Debian's lame. The recorded sound comes from InputFile, a WAV played
// into the recording (silence after its end, or without one); its default is $AUDIOX2_INPUT.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using AxIAUDIOX2Lib;

namespace Stubs
{
    public class AudioX2Control : AxiAudioX2
    {
        /// <summary>CurrentStatus codes: 0 record, 1 play, 2 pause; -1 idle.</summary>
        public const int StatusRecord = 0, StatusPlay = 1, StatusIdle = -1;

        /// <summary>WAV file played into every recording.</summary>
        public string InputFile = Environment.GetEnvironmentVariable("AUDIOX2_INPUT");

        /// <summary>Length of one recorded buffer.</summary>
        public int BufferMs = 100;

        private volatile int status = StatusIdle;
        private int recRate = 8000, recWidth = 16, fileRate = 8000, isDrawWav;
        private readonly List<byte[]> buffers = new List<byte[]>();
        private readonly MemoryStream recorded = new MemoryStream();
        private float energy, position;
        private Thread worker;
        private string openedFile;
        private float openedLength;
        private int selStart = -1, selEnd = -1;

        public override int CurrentStatus { get { return status; } }
        public override float CurAudioEnergy { get { return energy; } }
        public override float CurrentPosition { get { return position; } }
        public override float AudioLength { get { return openedLength; } }
        public override int nSamplesPerSec { get { return fileRate; } }
        public override int RecSamplesPerSec { get { return recRate; } set { recRate = value; } }
        public override int SampleWidth { get { return recWidth; } set { recWidth = value; } }
        public override int IsDrawWav { get { return isDrawWav; } set { isDrawWav = value; } }

        public override int SelectMicphone() { return 0; }
        public override void SetAccuEnabled(int bEnable) { }
        public override void SetAccuAttackTime(uint uTime) { }
        public override void SetAccuAttackLevel(float nLevel) { }
        public override void SetAGCEnabled(int bEnable) { }
        public override void SetAGCLowLevel(float nLevel) { }
        public override void SetAGCHighLevel(float nLevel) { }
        public override void SetAGCAttackTime(uint uTime) { }

        /// <summary>Mono's AxHost cannot change its visibility; the stand-in has nothing to show.</summary>
        protected override void SetVisibleCore(bool value) { }

        public override int Recorder()
        {
            StopWorker();
            lock (buffers) { buffers.Clear(); recorded.SetLength(0); }
            status = StatusRecord;
            short[] input = ReadInput();
            worker = new Thread(() => RecordLoop(input)) { IsBackground = true };
            worker.Start();
            return 0;
        }

        public override int StopRecord()
        {
            if (status == StatusRecord) status = StatusIdle;
            StopWorker();
            return 0;
        }

        public override int GetRecBufferSize()
        {
            return recRate * BufferMs / 1000 * recWidth / 8;
        }

        public override int GetRecData(int buffNo, ref object buffData)
        {
            lock (buffers)
            {
                if (buffNo < 0 || buffNo >= buffers.Count) return -1;
                buffData = buffers[buffNo];
            }
            return 0;
        }

        public override int SaveFile(string szWavFileName)
        {
            byte[] data;
            lock (buffers) data = recorded.ToArray();
            using (var w = new BinaryWriter(File.Create(szWavFileName)))
            {
                int blockAlign = recWidth / 8;
                w.Write(new[] { 'R', 'I', 'F', 'F' }); w.Write(36 + data.Length);
                w.Write(new[] { 'W', 'A', 'V', 'E', 'f', 'm', 't', ' ' }); w.Write(16);
                w.Write((short)1); w.Write((short)1); w.Write(recRate); w.Write(recRate * blockAlign);
                w.Write((short)blockAlign); w.Write((short)recWidth);
                w.Write(new[] { 'd', 'a', 't', 'a' }); w.Write(data.Length); w.Write(data);
            }
            return 0;
        }

        public override int OpenFile(string szWavFileName)
        {
            int rate, bits, channels;
            byte[] data = ReadWav(szWavFileName, out rate, out bits, out channels);
            if (data == null) return -1;
            openedFile = szWavFileName;
            fileRate = rate;
            openedLength = (float)data.Length / (rate * channels * bits / 8);
            selStart = selEnd = -1;
            return 0;
        }

        public override int SetSelectRange(int lStartPos, int lEndPos)
        {
            selStart = lStartPos;
            selEnd = lEndPos;
            return 0;
        }

        public override int Play()
        {
            if (openedFile == null) return -1;
            StopWorker();
            float start = selStart >= 0 ? (float)selStart / fileRate : 0f;
            float end = selEnd > selStart ? Math.Min((float)selEnd / fileRate, openedLength) : openedLength;
            position = start;
            status = StatusPlay;
            worker = new Thread(() => PlayLoop(start, end)) { IsBackground = true };
            worker.Start();
            return 0;
        }

        public override int StopPlay()
        {
            if (status == StatusPlay) status = StatusIdle;
            StopWorker();
            return 0;
        }

        public override int Close()
        {
            openedFile = null;
            openedLength = 0;
            return 0;
        }

        public override int ChangeToMp3(string szMp3FileName)
        {
            if (openedFile == null) return -1;
            var info = new ProcessStartInfo("lame", "--quiet \"" + openedFile + "\" \"" + szMp3FileName + "\"") { UseShellExecute = false };
            using (Process lame = Process.Start(info))
            {
                lame.WaitForExit();
                return lame.ExitCode;
            }
        }

        private void StopWorker()
        {
            Thread t = worker;
            if (t != null && t != Thread.CurrentThread) t.Join();
            worker = null;
        }

        private void RecordLoop(short[] input)
        {
            var multicaster = new AxiAudioX2EventMulticaster(this);
            int samples = recRate * BufferMs / 1000, read = 0;
            var clock = Stopwatch.StartNew();
            for (int n = 1; status == StatusRecord; n++)
            {
                byte[] chunk = new byte[samples * recWidth / 8];
                double sum = 0;
                for (int i = 0; i < samples; i++, read++)
                {
                    short v = read < input.Length ? input[read] : (short)0;
                    sum += (double)v * v;
                    if (recWidth == 16) { chunk[2 * i] = (byte)v; chunk[2 * i + 1] = (byte)(v >> 8); }
                    else chunk[i] = (byte)((v >> 8) + 128);
                }
                energy = (float)(Math.Sqrt(sum / samples) / 327.68);
                lock (buffers) { buffers.Add(chunk); recorded.Write(chunk, 0, chunk.Length); }
                multicaster.NewDataComing(n);
                long wait = (long)n * BufferMs - clock.ElapsedMilliseconds;
                if (wait > 0) Thread.Sleep((int)wait);
            }
            energy = 0;
        }

        private void PlayLoop(float start, float end)
        {
            var clock = Stopwatch.StartNew();
            while (status == StatusPlay && start + clock.ElapsedMilliseconds / 1000f < end)
            {
                position = start + clock.ElapsedMilliseconds / 1000f;
                Thread.Sleep(20);
            }
            if (status == StatusPlay)
            {
                position = end;
                status = StatusIdle;
                new AxiAudioX2EventMulticaster(this).EndPlay();
            }
        }

        /// <summary>The input WAV as mono 16-bit samples at the recording rate.</summary>
        private short[] ReadInput()
        {
            int rate = 0, bits = 0, channels = 0;
            byte[] data = string.IsNullOrEmpty(InputFile) ? null : ReadWav(InputFile, out rate, out bits, out channels);
            if (data == null) return new short[0];
            int frameBytes = channels * bits / 8, frames = data.Length / frameBytes;
            var result = new short[(long)frames * recRate / rate];
            for (int i = 0; i < result.Length; i++)
            {
                int at = (int)((long)i * rate / recRate) * frameBytes;
                result[i] = bits == 16 ? BitConverter.ToInt16(data, at) : (short)((data[at] - 128) << 8);
            }
            return result;
        }

        private static byte[] ReadWav(string file, out int rate, out int bits, out int channels)
        {
            rate = bits = channels = 0;
            if (!File.Exists(file)) return null;
            using (var r = new BinaryReader(File.OpenRead(file)))
            {
                if (new string(r.ReadChars(4)) != "RIFF") return null;
                r.ReadInt32();
                if (new string(r.ReadChars(4)) != "WAVE") return null;
                while (r.BaseStream.Position + 8 <= r.BaseStream.Length)
                {
                    string id = new string(r.ReadChars(4));
                    int size = r.ReadInt32();
                    if (id == "fmt ")
                    {
                        r.ReadInt16(); channels = r.ReadInt16(); rate = r.ReadInt32();
                        r.ReadInt32(); r.ReadInt16(); bits = r.ReadInt16();
                        r.ReadBytes(size - 16);
                    }
                    else if (id == "data")
                        return rate > 0 ? r.ReadBytes(size) : null;
                    else
                        r.ReadBytes(size);
                }
            }
            return null;
        }
    }
}
