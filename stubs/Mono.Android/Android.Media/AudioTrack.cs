// Stand-in for Android's android.media.AudioTrack: a PCM output that takes the samples written, counts them for the device's screen and plays nothing.
using Android.Runtime;

namespace Android.Media
{
	public enum ChannelOut { Mono = 4, Stereo = 12 }

	public enum Encoding { Default = 1, Pcm16bit = 2, Pcm8bit = 3, PcmFloat = 4 }

	public enum AudioTrackMode { Static = 0, Stream = 1 }

	[Register ("android/media/AudioTrack", DoNotGenerateAcw = true)]
	public partial class AudioTrack : Java.Lang.Object
	{
		public AudioTrack (Stream streamType, int sampleRateInHz, ChannelOut channelConfig, Encoding audioFormat, int bufferSizeInBytes,
			AudioTrackMode mode) { }

		/// <summary>The bytes played by all tracks, for the device's screen.</summary>
		internal static long Played;

		public int Write (byte[] audioData, int offsetInBytes, int sizeInBytes)
		{
			System.Threading.Interlocked.Add (ref Played, sizeInBytes);
			return sizeInBytes;
		}

		public void Play () { }

		public void Pause () { }

		public int SetVolume (float gain) => 0;
	}
}
