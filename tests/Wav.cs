using System;
using System.IO;

namespace Tests
{
    /// <summary>Test helper: writes small mono 16-bit WAV files made of tones and silences.</summary>
    public static class Wav
    {
        /// <summary>Each part is (seconds, amplitude 0..1) of a 440 Hz tone; amplitude 0 is silence.</summary>
        public static string Write(string file, int rate, params double[] parts)
        {
            var samples = new MemoryStream();
            var w = new BinaryWriter(samples);
            for (int p = 0; p + 1 < parts.Length; p += 2)
                for (int i = 0; i < (int)(parts[p] * rate); i++)
                    w.Write((short)(parts[p + 1] * 32000 * Math.Sin(2 * Math.PI * 440 * i / rate)));
            byte[] data = samples.ToArray();
            using (var f = new BinaryWriter(File.Create(file)))
            {
                f.Write("RIFF".ToCharArray()); f.Write(36 + data.Length); f.Write("WAVEfmt ".ToCharArray()); f.Write(16);
                f.Write((short)1); f.Write((short)1); f.Write(rate); f.Write(rate * 2); f.Write((short)2); f.Write((short)16);
                f.Write("data".ToCharArray()); f.Write(data.Length); f.Write(data);
            }
            return file;
        }

        /// <summary>Sample rate and length in seconds of a mono 16-bit WAV.</summary>
        public static double Seconds(string file, out int rate)
        {
            byte[] b = File.ReadAllBytes(file);
            rate = BitConverter.ToInt32(b, 24);
            return BitConverter.ToInt32(b, 40) / (2.0 * rate);
        }
    }
}
