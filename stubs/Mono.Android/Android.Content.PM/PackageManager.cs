// Stand-in for Android's android.content.pm.PackageManager and its info classes: the app's package as its manifest
// describes it; every intent that leaves the app resolves (the device shows it).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.App;
using Android.OS;
using Android.Runtime;

namespace Android.Content.PM
{
	[Register ("android/content/pm/PackageManager", DoNotGenerateAcw = true)]
	public partial class PackageManager : Java.Lang.Object
	{
		internal PackageManager () { }

		public PackageInfo GetPackageInfo (string packageName, PackageInfoFlags flags)
		{
			if (packageName != AppManifest.PackageName)
				throw new NameNotFoundException (packageName);
			return new PackageInfo { PackageName = packageName, VersionCode = AppManifest.VersionCode, VersionName = AppManifest.VersionName };
		}

		public Intent GetLaunchIntentForPackage (string packageName)
		{
			var launcher = packageName == AppManifest.PackageName ? DeviceHost.FindLauncher () : null;
			if (launcher == null)
				return null;
			return new Intent (Application.Context, launcher).SetAction (Intent.ActionMain).AddCategory (Intent.CategoryLauncher).AddFlags (ActivityFlags.NewTask);
		}

		public IList<ResolveInfo> QueryIntentActivities (Intent intent, PackageInfoFlags flags) => new List<ResolveInfo> { new ResolveInfo () };

		[Register ("android/content/pm/PackageManager$NameNotFoundException", DoNotGenerateAcw = true)]
		public partial class NameNotFoundException : Android.Util.AndroidException
		{
			public NameNotFoundException (string message) : base (message) { }
		}
	}

	[Register ("android/content/pm/PackageItemInfo", DoNotGenerateAcw = true)]
	public partial class PackageItemInfo : Java.Lang.Object
	{
		public string PackageName { get; set; } = AppManifest.PackageName;
	}

	[Register ("android/content/pm/ApplicationInfo", DoNotGenerateAcw = true)]
	public partial class ApplicationInfo : PackageItemInfo, IParcelable
	{
	}

	[Register ("android/content/pm/PackageInfo", DoNotGenerateAcw = true)]
	public partial class PackageInfo : Java.Lang.Object, IParcelable
	{
		public string PackageName { get; set; }

		public int VersionCode { get; set; }

		public string VersionName { get; set; }
	}

	[Register ("android/content/pm/ResolveInfo", DoNotGenerateAcw = true)]
	public partial class ResolveInfo : Java.Lang.Object, IParcelable
	{
	}

	/// <summary>The app's manifest (Properties/AndroidManifest.xml): package name, version and permissions.</summary>
	internal static class AppManifest
	{
		static string path;
		static XElement root;
		static bool loaded;

		/// <summary>The manifest file (set by the host; by default Properties/AndroidManifest.xml beside the app).</summary>
		internal static string Path {
			get => path ?? System.IO.Path.Combine (AppContext.BaseDirectory, "Properties", "AndroidManifest.xml");
			set {
				path = value;
				loaded = false;
			}
		}

		static XElement Root {
			get {
				if (!loaded) {
					root = File.Exists (Path) ? XDocument.Load (Path).Root : null;
					loaded = true;
				}
				return root;
			}
		}

		static readonly XNamespace android = "http://schemas.android.com/apk/res/android";

		internal static string PackageName => (string) Root?.Attribute ("package") ?? "com.cybebex.nextg";

		internal static int VersionCode => int.TryParse ((string) Root?.Attribute (android + "versionCode"), out int v) ? v : 1;

		internal static string VersionName => (string) Root?.Attribute (android + "versionName") ?? "1.0";

		/// <summary>The permissions the manifest asks for; null when there is no manifest (all granted).</summary>
		internal static ICollection<string> Permissions =>
			Root?.Elements ("uses-permission").Select (e => (string) e.Attribute (android + "name")).ToList ();
	}

	[Flags]
	public enum PackageInfoFlags
	{
		MatchDefaultOnly = 0x10000,
	}

	public enum Permission
	{
		Denied = -1,
		Granted = 0,
	}

	public enum LaunchMode
	{
		Multiple = 0,
		SingleTop = 1,
		SingleTask = 2,
	}

	public enum ScreenOrientation
	{
		Unspecified = -1,
		SensorPortrait = 7,
	}
}
