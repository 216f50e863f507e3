using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Android.Media;

namespace Cybebex
{
    /// <summary>
    /// The device microphone as 16-bit mono PCM. While started, every buffer read is handed to
    /// OnBroadcast; after SetHeader the next recording begins with a WAV header.
    /// </summary>
    public class Microphone : IAudioStream
    {
        public event EventHandler<EventArgs<byte[]>> OnBroadcast;

        AudioRecord record;
        bool header;

        public int SampleRate { get; private set; } = 22050;

        public int BufferSize
        {
            get { return Math.Max(AudioRecord.GetMinBufferSize(SampleRate, ChannelIn.Mono, Encoding.Pcm16bit), 4096); }
        }

        public object AudioFormat
        {
            get { return Encoding.Pcm16bit; }
        }

        public int ChannelCount
        {
            get { return 1; }
        }

        public int BitsPerSample
        {
            get { return 16; }
        }

        public IEnumerable<int> SupportedSampleRates
        {
            get { return new[] { 8000, 11025, 16000, 22050, 44100 }; }
        }

        public void SetHeader()
        {
            header = true;
        }

        public Task<bool> Start(int sampleRate)
        {
            if (record != null)
                return Task.FromResult(true);
            SampleRate = sampleRate;
            int size = BufferSize;
            record = new AudioRecord(AudioSource.Mic, sampleRate, ChannelIn.Mono, Encoding.Pcm16bit, size);
            if (record.State != State.Initialized)
            {
                record.Release();
                record = null;
                return Task.FromResult(false);
            }
            record.StartRecording();
            if (header)
            {
                header = false;
                Broadcast(WavHeader());
            }
            var rec = record;
            Task.Run(() =>
            {
                var buffer = new byte[size];
                int n;
                while (record == rec && (n = rec.Read(buffer, 0, buffer.Length)) > 0)
                {
                    var data = new byte[n];
                    Array.Copy(buffer, data, n);
                    Broadcast(data);
                }
            });
            return Task.FromResult(true);
        }

        public Task Stop()
        {
            var rec = record;
            record = null;
            if (rec != null)
            {
                rec.Stop();
                rec.Release();
            }
            return Task.FromResult(0);
        }

        void Broadcast(byte[] data)
        {
            if (OnBroadcast != null)
                OnBroadcast(this, new EventArgs<byte[]>(data));
        }

        /// <summary>A WAV header for a stream of unknown length.</summary>
        byte[] WavHeader()
        {
            var ms = new MemoryStream();
            var w = new BinaryWriter(ms);
            w.Write(System.Text.Encoding.ASCII.GetBytes("RIFF"));
            w.Write(-1);
            w.Write(System.Text.Encoding.ASCII.GetBytes("WAVEfmt "));
            w.Write(16);
            w.Write((short)1);
            w.Write((short)ChannelCount);
            w.Write(SampleRate);
            w.Write(SampleRate * ChannelCount * BitsPerSample / 8);
            w.Write((short)(ChannelCount * BitsPerSample / 8));
            w.Write((short)BitsPerSample);
            w.Write(System.Text.Encoding.ASCII.GetBytes("data"));
            w.Write(-1);
            return ms.ToArray();
        }
    }
}
