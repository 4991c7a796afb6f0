// Stand-in for Kernel.exe, the speech kernel the client drives over the named pipe
// \\.\PIPE\G2ELPWAN. The pipe is carried over the Unix socket /tmp/allatro-pipe-G2ELPWAN, each
// message framed by its 4-byte length, as the Win32 stand-in (stubs/win32) does on the client side.
// Every command is answered "OK". Km_Record (1) writes the sound file - SoundLen seconds of 8 kHz
// 16-bit mono taken from the WAV named by $KERNEL_INPUT, or silence - and the dist.dat that the
// evaluation upload sends: the paper's first line and the count of 10 ms frames, voiced and in all.
// Window messages back to the client cannot be posted here.
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Mono.Unix;
using Newtonsoft.Json.Linq;

namespace Kernel
{
    public static class Program
    {
        private const string PipeName = "G2ELPWAN";
        private const int Rate = 8000;

        public static void Main(string[] args)
        {
            string path = "/tmp/allatro-pipe-" + PipeName;
            if (File.Exists(path)) File.Delete(path);
            Socket listener = new Socket(AddressFamily.Unix, SocketType.Stream, ProtocolType.Unspecified);
            listener.Bind(new UnixEndPoint(path));
            listener.Listen(8);
            Console.WriteLine("kernel: serving " + path);
            while (true)
            {
                Socket client = listener.Accept();
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        private static void Serve(Socket client)
        {
            using (NetworkStream stream = new NetworkStream(client, true))
            {
                byte[] message;
                while ((message = ReadFrame(stream)) != null)
                {
                    string text = Encoding.Unicode.GetString(message).TrimEnd('\0');
                    Console.WriteLine("kernel: " + text);
                    try
                    {
                        JObject command = JObject.Parse(text);
                        if ((int)command["CmdType"] == 1) Record(command);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("kernel: " + ex.Message);
                    }
                    WriteFrame(stream, Encoding.Unicode.GetBytes("OK"));
                }
            }
        }

        private static void Record(JObject command)
        {
            string soundFile = Local((string)command["SoundFile"]);
            int seconds = (int)command["SoundLen"];
            short[] samples = new short[Rate * seconds];
            string input = Environment.GetEnvironmentVariable("KERNEL_INPUT");
            if (!string.IsNullOrEmpty(input) && File.Exists(input))
            {
                byte[] wav = File.ReadAllBytes(input);
                for (int i = 0; i < samples.Length && 44 + 2 * i + 1 < wav.Length; i++)
                    samples[i] = BitConverter.ToInt16(wav, 44 + 2 * i);
            }
            using (BinaryWriter w = new BinaryWriter(File.Create(soundFile)))
            {
                w.Write(Encoding.ASCII.GetBytes("RIFF")); w.Write(36 + samples.Length * 2);
                w.Write(Encoding.ASCII.GetBytes("WAVEfmt ")); w.Write(16); w.Write((short)1); w.Write((short)1);
                w.Write(Rate); w.Write(Rate * 2); w.Write((short)2); w.Write((short)16);
                w.Write(Encoding.ASCII.GetBytes("data")); w.Write(samples.Length * 2);
                foreach (short s in samples) w.Write(s);
            }

            int frames = 0, voiced = 0;
            for (int at = 0; at + Rate / 100 <= samples.Length; at += Rate / 100, frames++)
            {
                double sum = 0;
                for (int i = at; i < at + Rate / 100; i++) sum += (double)samples[i] * samples[i];
                if (Math.Sqrt(sum / (Rate / 100)) > 500) voiced++;
            }
            string paperFile = Local((string)command["PaperFile"]);
            string paper = File.Exists(paperFile) ? File.ReadAllText(paperFile).Split('\n')[0].Trim() : string.Empty;
            File.WriteAllText(Local((string)command["DistDat"]),
                string.Format("paper={0}\nframes={1}\nvoiced={2}\n", paper, frames, voiced));
        }

        private static string Local(string path)
        {
            return (path ?? string.Empty).Replace('\\', '/');
        }

        private static byte[] ReadFrame(Stream stream)
        {
            byte[] header = ReadExactly(stream, 4);
            return header == null ? null : ReadExactly(stream, BitConverter.ToInt32(header, 0));
        }

        private static byte[] ReadExactly(Stream stream, int count)
        {
            byte[] buffer = new byte[count];
            for (int read = 0; read < count; )
            {
                int n = stream.Read(buffer, read, count - read);
                if (n <= 0) return null;
                read += n;
            }
            return buffer;
        }

        private static void WriteFrame(Stream stream, byte[] payload)
        {
            stream.Write(BitConverter.GetBytes(payload.Length), 0, 4);
            stream.Write(payload, 0, payload.Length);
        }
    }
}
