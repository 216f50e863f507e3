// MINIMAL-DECL: owned by app
// Stand-in for Android's android.content.Intent (declaration needed by the device services until merge).
namespace Android.Content
{
	public partial class Intent : Java.Lang.Object, Android.OS.IParcelable
	{
		public const string ActionBatteryChanged = "android.intent.action.BATTERY_CHANGED";
		public const string ActionAirplaneModeChanged = "android.intent.action.AIRPLANE_MODE";
		public const string ActionCall = "android.intent.action.CALL";
		public const string ActionNewOutgoingCall = "android.intent.action.NEW_OUTGOING_CALL";
		public const string ExtraPhoneNumber = "android.intent.extra.PHONE_NUMBER";
		public Intent (string action) { Action = action; }
		public Intent (string action, Android.Net.Uri uri) { Action = action; Data = uri; }
		public string Action { get; set; }
		public Android.Net.Uri Data { get; set; }
		public Intent PutExtra (string name, string value) => this;
		public Intent PutExtra (string name, int value) => this;
		public Intent PutExtra (string name, bool value) => this;
		public Intent PutExtra (string name, Android.OS.IParcelable value) => this;
	}
}
