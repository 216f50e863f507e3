// Stand-in for Android's android.R and android.Manifest: the framework resource ids and permission names the app uses.
using Android.Runtime;

namespace Android
{
	[Register ("android/R", DoNotGenerateAcw = true)]
	public sealed partial class Resource : Java.Lang.Object
	{
		public static partial class Id
		{
			public const int Content = 16908290;
		}

		public static partial class String
		{
			public const int SearchGo = 17039372;
		}

		public static partial class Style
		{
			public const int TextAppearanceLarge = 16973890;
			public const int TextAppearanceSmall = 16973894;
		}
	}

	[Register ("android/Manifest", DoNotGenerateAcw = true)]
	public sealed partial class Manifest : Java.Lang.Object
	{
		public static partial class Permission
		{
			public const string AccessCoarseLocation = "android.permission.ACCESS_COARSE_LOCATION";
			public const string AccessFineLocation = "android.permission.ACCESS_FINE_LOCATION";
			public const string Camera = "android.permission.CAMERA";
		}
	}
}
