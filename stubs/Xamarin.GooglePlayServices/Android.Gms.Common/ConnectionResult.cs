// Stand-in for Google Play services' common types: ConnectionResult, GooglePlayServicesNotAvailableException,
// and the Api and PendingResult handles of Android.Gms.Common.Apis.
using Android.Runtime;

namespace Android.Gms.Common
{
	[Register ("com/google/android/gms/common/ConnectionResult", DoNotGenerateAcw = true)]
	public partial class ConnectionResult : Java.Lang.Object, Android.OS.IParcelable
	{
		public int ErrorCode { get; internal set; }
	}

	[Register ("com/google/android/gms/common/GooglePlayServicesNotAvailableException", DoNotGenerateAcw = true)]
	public partial class GooglePlayServicesNotAvailableException : Java.Lang.Exception { }
}

namespace Android.Gms.Common.Apis
{
	[Register ("com/google/android/gms/common/api/Api", DoNotGenerateAcw = true)]
	public partial class Api : Java.Lang.Object { }

	[Register ("com/google/android/gms/common/api/PendingResult", DoNotGenerateAcw = true)]
	public partial class PendingResult : Java.Lang.Object { }
}

namespace Android.Gms.Common.Data
{
	internal static class NamespaceMarker { }
}
