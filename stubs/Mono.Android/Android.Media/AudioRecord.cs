// Stand-in for Android's android.media.AudioRecord: a microphone with no hardware behind it that records at the real pace what the device's settings say (silence by default).
using System;
using System.Threading;
using Android.Runtime;

namespace Android.Media
{
	public enum AudioSource { Mic = 1 }

	public enum ChannelIn { Mono = 16, Stereo = 12 }

	public enum State { Uninitialized = 0, Initialized = 1 }

	[Register ("android/media/AudioRecord", DoNotGenerateAcw = true)]
	public partial class AudioRecord : Java.Lang.Object
	{
		readonly int sampleRate, channels;
		bool recording;

		public AudioRecord (AudioSource audioSource, int sampleRateInHz, ChannelIn channelConfig, Encoding audioFormat, int bufferSizeInBytes)
		{
			sampleRate = sampleRateInHz;
			channels = channelConfig == ChannelIn.Stereo ? 2 : 1;
			State = sampleRateInHz > 0 && bufferSizeInBytes > 0 ? State.Initialized : State.Uninitialized;
		}

		public State State { get; private set; }

		public static int GetMinBufferSize (int sampleRateInHz, ChannelIn channelConfig, Encoding audioFormat) => sampleRateInHz / 10 * 2;

		public void StartRecording () => recording = true;

		/// <summary>Fills the buffer after the time that many samples take: silence, or a 441 Hz square wave of the device's
		/// "microphone.level" (someone speaking); 0 once stopped.</summary>
		public int Read (byte[] audioData, int offsetInBytes, int sizeInBytes)
		{
			if (!recording)
				return 0;
			Thread.Sleep (sizeInBytes * 1000 / (2 * channels * sampleRate));
			Array.Clear (audioData, offsetInBytes, sizeInBytes);
			short level = (short) App.DeviceSettings.GetInt ("microphone.level");
			for (int i = 0; level != 0 && i + 1 < sizeInBytes; i += 2)
				BitConverter.TryWriteBytes (audioData.AsSpan (offsetInBytes + i), (short) (i / 2 * 441 * 2 / sampleRate % 2 == 0 ? level : -level));
			return recording ? sizeInBytes : 0;
		}

		public void Stop () => recording = false;

		public void Release () => recording = false;
	}
}
