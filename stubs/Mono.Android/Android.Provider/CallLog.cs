// Stand-in for Android's android.provider.CallLog: the call log provider's uri and column names
// (content://call_log/calls, served by CallLogProvider).
using Android.Runtime;

namespace Android.Provider
{
	public enum CallType { Incoming = 1, Outgoing = 2, Missed = 3 }

	[Register ("android/provider/CallLog", DoNotGenerateAcw = true)]
	public partial class CallLog : Java.Lang.Object
	{
		public const string Authority = "call_log";

		public partial class Calls
		{
			public const int IncomingType = 1, OutgoingType = 2, MissedType = 3;

			public static Android.Net.Uri ContentUri => Android.Net.Uri.Parse ("content://call_log/calls");

			public static partial class InterfaceConsts
			{
				public const string Id = "_id", Number = "number", Date = "date", Duration = "duration", Type = "type", New = "new",
					CachedName = "name", CachedNumberType = "numbertype", CachedNumberLabel = "numberlabel";
			}
		}
	}
}
