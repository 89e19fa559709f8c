using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Fabric.Blazor.UI.Shared
{
    /// <summary>
    /// Voice notes of field notes: records to a WAV file in the temp folder, tells the length of a
    /// recording (WAV, or MP4/M4A as recorded on phones) and plays one, calling back when it ends.
    /// No capture or output device is reachable from .NET here, so a recording holds silence of
    /// the recorded length and playing lasts the recording's length.
    /// </summary>
    public class AudioHelper
    {
        private const int SampleRate = 8000;
        private DateTime? _recordingSince;
        private CancellationTokenSource _playback;

        public Task StartRecording()
        {
            _recordingSince = DateTime.UtcNow;
            return Task.CompletedTask;
        }

        /// <summary>Ends the recording and returns its file, or null when none was started.</summary>
        public async Task<string> StopRecording()
        {
            if (_recordingSince is not DateTime since) return null;
            _recordingSince = null;
            var samples = (int)((DateTime.UtcNow - since).TotalSeconds * SampleRate);
            var path = Path.Combine(Path.GetTempPath(), $"voice-note-{Guid.NewGuid():N}.wav");
            await File.WriteAllBytesAsync(path, Wav(new byte[samples * 2]));
            return path;
        }

        public double GetDuration(string path) => path != null && File.Exists(path) ? Duration(File.ReadAllBytes(path)) : 0;

        public double GetDurationFromBase64(string base64) => string.IsNullOrEmpty(base64) ? 0 : Duration(Convert.FromBase64String(StripDataUrl(base64)));

        public void PlayAudio(string path, EventHandler onEnded) => Play(GetDuration(path), onEnded);

        public void PlayAudioFromBase64(string base64, EventHandler onEnded) => Play(GetDurationFromBase64(base64), onEnded);

        /// <summary>Stops what is playing; its end callback is not called.</summary>
        public void StopAudio()
        {
            _playback?.Cancel();
            _playback = null;
        }

        private void Play(double seconds, EventHandler onEnded)
        {
            StopAudio();
            var cts = _playback = new CancellationTokenSource();
            Task.Delay(TimeSpan.FromSeconds(seconds), cts.Token).ContinueWith(t =>
            {
                if (t.IsCanceled) return;
                if (_playback == cts) _playback = null;
                onEnded?.Invoke(this, EventArgs.Empty);
            }, TaskScheduler.Default);
        }

        private static string StripDataUrl(string s) => s.StartsWith("data:") ? s.Substring(s.IndexOf(',') + 1) : s;

        /// <summary>Seconds of a WAV (data size / byte rate) or MP4 (mvhd duration / time scale) file.</summary>
        private static double Duration(byte[] b)
        {
            if (b.Length >= 12 && Encoding.ASCII.GetString(b, 0, 4) == "RIFF" && Encoding.ASCII.GetString(b, 8, 4) == "WAVE")
            {
                int byteRate = 0, pos = 12;
                while (pos + 8 <= b.Length)
                {
                    var id = Encoding.ASCII.GetString(b, pos, 4);
                    var size = BitConverter.ToInt32(b, pos + 4);
                    if (id == "fmt ") byteRate = BitConverter.ToInt32(b, pos + 16);
                    if (id == "data") return byteRate > 0 ? (double)Math.Min(size, b.Length - pos - 8) / byteRate : 0;
                    pos += 8 + size + (size & 1);
                }
                return 0;
            }
            var mvhd = IndexOf(b, "mvhd");
            if (mvhd < 0) return 0;
            var version = b[mvhd + 4];
            var at = mvhd + (version == 1 ? 24 : 16);
            var scale = BigEndian(b, at, 4);
            var duration = BigEndian(b, at + 4, version == 1 ? 8 : 4);
            return scale > 0 ? (double)duration / scale : 0;
        }

        private static int IndexOf(byte[] b, string tag)
        {
            for (var i = 0; i + 4 <= b.Length; i++)
                if (b[i] == tag[0] && b[i + 1] == tag[1] && b[i + 2] == tag[2] && b[i + 3] == tag[3]) return i;
            return -1;
        }

        private static long BigEndian(byte[] b, int at, int length)
        {
            long v = 0;
            for (var i = 0; i < length && at + i < b.Length; i++) v = (v << 8) | b[at + i];
            return v;
        }

        private static byte[] Wav(byte[] pcm)
        {
            using var stream = new MemoryStream();
            using var w = new BinaryWriter(stream);
            w.Write(Encoding.ASCII.GetBytes("RIFF")); w.Write(36 + pcm.Length); w.Write(Encoding.ASCII.GetBytes("WAVE"));
            w.Write(Encoding.ASCII.GetBytes("fmt ")); w.Write(16); w.Write((short)1); w.Write((short)1);
            w.Write(SampleRate); w.Write(SampleRate * 2); w.Write((short)2); w.Write((short)16);
            w.Write(Encoding.ASCII.GetBytes("data")); w.Write(pcm.Length); w.Write(pcm);
            w.Flush();
            return stream.ToArray();
        }
    }
}
