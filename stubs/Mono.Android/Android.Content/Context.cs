// Stand-in for Android's android.content.Context: the app's one context; activities, services and the application
// share the device's state (components, resources, storage, system services).
using System;
using System.Collections.Generic;
using System.IO;
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Android.Runtime;

namespace Android.Content
{
	[Register ("android/content/Context", DoNotGenerateAcw = true)]
	public abstract partial class Context : Java.Lang.Object
	{
		public const string ActivityService = "activity";
		public const string AudioService = "audio";
		public const string ClipboardService = "clipboard";
		public const string ConnectivityService = "connectivity";
		public const string InputMethodService = "input_method";
		public const string LocationService = "location";
		public const string NotificationService = "notification";
		public const string PowerService = "power";
		public const string SensorService = "sensor";
		public const string TelephonyService = "phone";
		public const string WifiService = "wifi";
		public const string WindowService = "window";

		/// <summary>
		/// The system services that are not the device's (DeviceSettings.SystemService): the managed type that stands in for
		/// each, made once on first use.
		/// </summary>
		internal static readonly Dictionary<string, string> ServiceTypes = new Dictionary<string, string> {
			[ActivityService] = "Android.App.ActivityManager",
			[ClipboardService] = "Android.Content.ClipboardManager",
			[InputMethodService] = "Android.Views.InputMethods.InputMethodManager",
			[NotificationService] = "Android.App.NotificationManager",
			[PowerService] = "Android.OS.PowerManager",
			[SensorService] = "Android.Hardware.SensorManager",
			[WindowService] = "Android.Views.IWindowManager",
		};

		/// <summary>The system service instances made so far; the device may put its own here before use.</summary>
		internal static readonly Dictionary<string, Java.Lang.Object> Services = new Dictionary<string, Java.Lang.Object> ();

		protected Context () { }

		protected Context (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public virtual Context ApplicationContext => Application.Instance;

		public virtual ApplicationInfo ApplicationInfo => new ApplicationInfo ();

		public virtual string PackageName => AppManifest.PackageName;

		public virtual PackageManager PackageManager => new PackageManager ();

		public virtual Resources Resources => Resources.Instance;

		public virtual AssetManager Assets => AssetManager.Instance;

		public virtual ContentResolver ContentResolver => ContentResolver.Instance;

		public virtual Java.IO.File CacheDir => Dir (Path.Combine (Application.StorageDir, "cache"));

		public virtual Java.IO.File GetExternalFilesDir (string type) =>
			Dir (Path.Combine (Application.StorageDir, "sdcard", "Android", "data", PackageName, "files", type ?? ""));

		static Java.IO.File Dir (string path)
		{
			Directory.CreateDirectory (path);
			return new Java.IO.File (path);
		}

		public virtual Java.Lang.Object GetSystemService (string name)
		{
			if (DeviceSettings.SystemService (name) is Java.Lang.Object device)
				return device;
			lock (Services) {
				if (!Services.TryGetValue (name, out var service) && ServiceTypes.TryGetValue (name, out var typeName))
					Services [name] = service = DeviceHost.Make (typeof (Context).Assembly.GetType (typeName), this);
				return service;
			}
		}

		public virtual string GetString (int resId) => Resources.GetString (resId);

		public virtual void SetTheme (int resid) { }

		public virtual ISharedPreferences GetSharedPreferences (string name, FileCreationMode mode) => SharedPreferences.Get (name);

		public virtual void StartActivity (Intent intent) => ActivityThread.StartActivity (this, intent, -1, null);

		public virtual ComponentName StartService (Intent service) => ActivityThread.StartService (service);

		public virtual bool StopService (Intent name) => ActivityThread.StopService (name);

		public virtual bool BindService (Intent service, IServiceConnection conn, Bind flags) => ActivityThread.BindService (service, conn, flags);

		public virtual void UnbindService (IServiceConnection conn) => ActivityThread.UnbindService (conn);

		public virtual Intent RegisterReceiver (BroadcastReceiver receiver, IntentFilter filter) => ActivityThread.RegisterReceiver (receiver, filter);

		public virtual void UnregisterReceiver (BroadcastReceiver receiver) => ActivityThread.UnregisterReceiver (receiver);

		public virtual void SendBroadcast (Intent intent) => ActivityThread.SendBroadcast (intent);

		public virtual void SendOrderedBroadcast (Intent intent, string receiverPermission) => ActivityThread.SendBroadcast (intent);

		public virtual void SendOrderedBroadcast (Intent intent, string receiverPermission, BroadcastReceiver resultReceiver,
			Android.OS.Handler scheduler, Result initialCode, string initialData, Android.OS.Bundle initialExtras) =>
			ActivityThread.SendBroadcast (intent, resultReceiver, initialCode, initialData);
	}

	/// <summary>The context behind the application, services and activities (android.app.ContextImpl).</summary>
	sealed class ContextImpl : Context
	{
	}

	[Flags]
	public enum FileCreationMode
	{
		Private = 0,
	}
}
