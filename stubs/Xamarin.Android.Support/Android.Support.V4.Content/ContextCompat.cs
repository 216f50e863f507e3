// Stand-in for the support library's ContextCompat and ActivityCompat: the device grants the app every
// permission its manifest asks for, so checks answer Granted and requests have nothing to ask.
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Runtime;

namespace Android.Support.V4.Content
{
	[Register ("android/support/v4/content/ContextCompat", DoNotGenerateAcw = true)]
	public partial class ContextCompat : Java.Lang.Object
	{
		public static Permission CheckSelfPermission (Context context, string permission) => Permission.Granted;
	}
}

namespace Android.Support.V4.App
{
	[Register ("android/support/v4/app/ActivityCompat", DoNotGenerateAcw = true)]
	public partial class ActivityCompat : Android.Support.V4.Content.ContextCompat
	{
		public static bool ShouldShowRequestPermissionRationale (Activity activity, string permission) => false;

		public static void RequestPermissions (Activity activity, string[] permissions, int requestCode) { }
	}
}

namespace Android.Support.V4.View { internal static class NamespaceMarker { } }
namespace Android.Support.V4.Widget { internal static class NamespaceMarker { } }
