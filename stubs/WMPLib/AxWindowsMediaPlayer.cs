// Stand-in for the Windows Media Player control (AxWMPLib.AxWindowsMediaPlayer and WMPLib's
// IWMPControls and WMPPlayState), for Mono, where no ActiveX control can be created: a plain
// Control with the members the reader uses. No sound is made here: a clip "plays" for its length,
// read from its MP3 frame headers, and playState turns to stopped when that time has run.
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace WMPLib
{
    /// <summary>
    /// The real WMPPlayState also has values such as wmppsMediaEnded and wmppsReady, but this stub
    /// has only these four.
    /// </summary>
    public enum WMPPlayState
    {
        wmppsUndefined = 0,
        wmppsStopped = 1,
        wmppsPaused = 2,
        wmppsPlaying = 3,
    }

    public interface IWMPControls
    {
        void play();
        void pause();
        void stop();
    }
}

namespace AxWMPLib
{
    public class AxWindowsMediaPlayer : Control, ISupportInitialize
    {
        private readonly Controls _controls;
        private string _url;

        public AxWindowsMediaPlayer()
        {
            _controls = new Controls();
        }

        public AxHost.State OcxState { get; set; }

        /// <summary>The clip to play; setting it stops the one before.</summary>
        public string URL
        {
            get { return _url; }
            set
            {
                _url = value;
                // Setting URL leaves the clip stopped here. The real player, whose autoStart
                // setting is on by default, begins playing it.
                _controls.Load(value);
            }
        }

        public WMPLib.IWMPControls Ctlcontrols
        {
            get { return _controls; }
        }

        public WMPLib.WMPPlayState playState
        {
            get { return _controls.State; }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        private class Controls : WMPLib.IWMPControls
        {
            private readonly Stopwatch _clock = new Stopwatch();
            private TimeSpan _length;
            private WMPLib.WMPPlayState _state = WMPLib.WMPPlayState.wmppsUndefined;

            public WMPLib.WMPPlayState State
            {
                get
                {
                    if (_state == WMPLib.WMPPlayState.wmppsPlaying && _clock.Elapsed >= _length)
                    {
                        _clock.Reset();
                        _state = WMPLib.WMPPlayState.wmppsStopped;
                    }
                    return _state;
                }
            }

            public void Load(string file)
            {
                _clock.Reset();
                _length = Mp3Length(file);
                _state = WMPLib.WMPPlayState.wmppsStopped;
            }

            public void play()
            {
                _clock.Start();
                _state = WMPLib.WMPPlayState.wmppsPlaying;
            }

            public void pause()
            {
                if (State != WMPLib.WMPPlayState.wmppsPlaying) return;
                _clock.Stop();
                _state = WMPLib.WMPPlayState.wmppsPaused;
            }

            public void stop()
            {
                _clock.Reset();
                if (_state != WMPLib.WMPPlayState.wmppsUndefined) _state = WMPLib.WMPPlayState.wmppsStopped;
            }

            private static readonly int[] Mpeg1Rates = { 0, 32, 40, 48, 56, 64, 80, 96, 112, 128, 160, 192, 224, 256, 320 };
            private static readonly int[] Mpeg2Rates = { 0, 8, 16, 24, 32, 40, 48, 56, 64, 80, 96, 112, 128, 144, 160 };
            private static readonly int[] SampleRates = { 44100, 48000, 32000 };

            /// <summary>Length of an MPEG layer III file, from its frame headers; zero when none is found.</summary>
            private static TimeSpan Mp3Length(string file)
            {
                if (string.IsNullOrEmpty(file) || !File.Exists(file)) return TimeSpan.Zero;
                byte[] data = File.ReadAllBytes(file);
                double seconds = 0;
                int at = 0;
                while (at + 4 <= data.Length)
                {
                    int version = (data[at + 1] >> 3) & 3, layer = (data[at + 1] >> 1) & 3;
                    int rateIndex = data[at + 2] >> 4, sampleIndex = (data[at + 2] >> 2) & 3, padding = (data[at + 2] >> 1) & 1;
                    bool header = data[at] == 0xFF && (data[at + 1] & 0xE0) == 0xE0 && version != 1 && layer == 1
                        && rateIndex > 0 && rateIndex < 15 && sampleIndex < 3;
                    if (!header)
                    {
                        at++;
                        continue;
                    }
                    bool mpeg1 = version == 3;
                    int sampleRate = SampleRates[sampleIndex] >> (mpeg1 ? 0 : version == 2 ? 1 : 2);
                    int bitRate = (mpeg1 ? Mpeg1Rates : Mpeg2Rates)[rateIndex] * 1000;
                    int samples = mpeg1 ? 1152 : 576;
                    seconds += (double)samples / sampleRate;
                    at += samples / 8 * bitRate / sampleRate + padding;
                }
                return TimeSpan.FromSeconds(seconds);
            }
        }
    }
}
