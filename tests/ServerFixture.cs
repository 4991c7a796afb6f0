using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Test helper: the server stand-in (stubs/Server) on the port the settings name, with its state
    /// and file root in a fresh folder.
    /// </summary>
    public class ServerFixture : IDisposable
    {
        public const int Port = 8765;
        public readonly string Root, StateFile;
        private readonly Process _server;

        public ServerFixture()
        {
            string dir = Helper.NewTempDir();
            Root = Path.Combine(dir, "www");
            StateFile = Path.Combine(dir, "state.json");
            _server = Process.Start(new ProcessStartInfo("mono",
                string.Format("\"{0}\" --port {1} --state \"{2}\" --root \"{3}\"", Path.Combine(Helper.BinDir, "Server.exe"), Port, StateFile, Root))
            { UseShellExecute = false, RedirectStandardOutput = true });
            // Redirected output is read and discarded asynchronously, so a full pipe buffer cannot
            // stall the server.
            _server.OutputDataReceived += (s, e) => { };
            _server.BeginOutputReadLine();
            // Up to 100 connects 100 ms apart, about 10 s; a server that has already exited ends
            // the wait at once and the constructor throws.
            for (int i = 0; i < 100; i++)
            {
                if (_server.HasExited) break;
                try
                {
                    using (new TcpClient("127.0.0.1", Port)) return;
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
            throw new InvalidOperationException("server stand-in did not start");
        }

        public string Url(string path)
        {
            return string.Format("http://127.0.0.1:{0}/{1}", Port, path);
        }

        /// <summary>Writes a file the server then serves under path.</summary>
        public void Serve(string path, byte[] content)
        {
            string file = Path.Combine(Root, path);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllBytes(file, content);
        }

        public JObject State()
        {
            // The file is read anew on each call, so the result reflects what the server has
            // written so far.
            return JObject.Parse(File.ReadAllText(StateFile));
        }

        public void Dispose()
        {
            if (!_server.HasExited) _server.Kill();
        }
    }

    [CollectionDefinition("Server")]
    public class ServerCollection : ICollectionFixture<ServerFixture>
    {
    }
}
