// Stand-in for Android's android.media.AudioManager: the audio mode (set by the app and by the dialer's call
// state), speakerphone, and the ringer mode and headset of the device settings.
using Android.App;
using Android.Runtime;

namespace Android.Media
{
	public enum Mode { Invalid = -2, Current = -1, Normal = 0, Ringtone = 1, InCall = 2, InCommunication = 3 }

	public enum RingerMode { Silent = 0, Vibrate = 1, Normal = 2 }

	public enum Stream { VoiceCall = 0, System = 1, Ring = 2, Music = 3, Alarm = 4, Notification = 5, Dtmf = 8 }

	[Register ("android/media/AudioManager", DoNotGenerateAcw = true)]
	public partial class AudioManager : Java.Lang.Object
	{
		public const string ActionHeadsetPlug = "android.intent.action.HEADSET_PLUG";
		public const string ExtraRingerMode = "android.media.EXTRA_RINGER_MODE";
		public const string RingerModeChangedAction = "android.media.RINGER_MODE_CHANGED";

		internal static readonly AudioManager Instance = new AudioManager ();

		public Mode Mode { get; set; }

		public bool SpeakerphoneOn { get; set; }

		public bool WiredHeadsetOn => DeviceSettings.GetBool ("headset");
	}
}
