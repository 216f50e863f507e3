// Stand-in for Android's android.telephony.TelephonyManager: SIM and network values from the device settings,
// the call state from the stand-in dialer.
using Android.App;
using Android.Runtime;

namespace Android.Telephony
{
	public enum CallState { Idle = 0, Ringing = 1, Offhook = 2 }

	public enum NetworkType
	{
		Unknown = 0, Gprs = 1, Edge = 2, Umts = 3, Cdma = 4, Evdo0 = 5, EvdoA = 6, OneXrtt = 7, Hsdpa = 8, Hsupa = 9, Hspa = 10,
		Iden = 11, EvdoB = 12, Lte = 13, Ehrpd = 14, Hspap = 15, Gsm = 16, TdScdma = 17, Iwlan = 18, Nr = 20,
	}

	public enum PhoneType { None = 0, Gsm = 1, Cdma = 2, Sip = 3 }

	public enum SimState { Unknown = 0, Absent = 1, PinRequired = 2, PukRequired = 3, NetworkLocked = 4, Ready = 5 }

	[Register ("android/telephony/TelephonyManager", DoNotGenerateAcw = true)]
	public partial class TelephonyManager : Java.Lang.Object
	{
		public const string ActionPhoneStateChanged = "android.intent.action.PHONE_STATE";
		public const string ExtraIncomingNumber = "incoming_number";
		public const string ExtraState = "state";
		public const string ExtraStateIdle = "IDLE";
		public const string ExtraStateOffhook = "OFFHOOK";
		public const string ExtraStateRinging = "RINGING";

		internal static readonly TelephonyManager Instance = new TelephonyManager ();

		public CallState CallState => Dialer.State;

		public string DeviceId => DeviceSettings.Get ("device.id");
		public string Line1Number => DeviceSettings.Get ("line.number");
		public string VoiceMailNumber => DeviceSettings.Get ("voicemail.number");
		public string SimSerialNumber => DeviceSettings.Get ("sim.serial");
		public string SubscriberId => DeviceSettings.Get ("subscriber.id");
		public SimState SimState => DeviceSettings.GetEnum<SimState> ("sim.state");
		public string SimOperator => DeviceSettings.Get ("sim.operator");
		public string SimOperatorName => DeviceSettings.Get ("sim.operator.name");
		public string SimCountryIso => DeviceSettings.Get ("sim.country");
		public string NetworkOperator => DeviceSettings.Get ("network.operator");
		public string NetworkOperatorName => DeviceSettings.Get ("network.operator.name");
		public string NetworkCountryIso => DeviceSettings.Get ("network.country");
		public NetworkType NetworkType => DeviceSettings.GetEnum<NetworkType> ("network.type");
		public PhoneType PhoneType => DeviceSettings.GetEnum<PhoneType> ("phone.type");
		public bool IsNetworkRoaming => DeviceSettings.GetBool ("roaming");
	}
}
