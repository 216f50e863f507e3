// Stand-in for Android's android.app.Application: the app's global context, its storage folder on the device and the
// activity lifecycle callbacks.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using Android.Content;
using Android.OS;
using Android.Runtime;

namespace Android.App
{
	[Register ("android/app/Application", DoNotGenerateAcw = true)]
	public partial class Application : ContextWrapper
	{
		static Application instance;
		static string storageDir;
		internal static readonly List<IActivityLifecycleCallbacks> Callbacks = new List<IActivityLifecycleCallbacks> ();

		public Application () : base (null) { }

		protected Application (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		internal static Application Instance {
			get {
				lock (Callbacks)
					return instance ??= new Application ();
			}
		}

		public static Context Context => Instance;

		/// <summary>
		/// The device's storage folder (set by the host): files/ (the app's files dir, which is the Personal folder through
		/// XDG_DOCUMENTS_DIR), shared_prefs/, sdcard/ and IsolatedStorage/ (XDG_DATA_HOME; its cached root is reset).
		/// </summary>
		internal static string StorageDir {
			get {
				if (storageDir == null)
					StorageDir = Path.Combine (Path.GetTempPath (), "cybebex-device");
				return storageDir;
			}
			set {
				storageDir = Path.GetFullPath (value);
				string files = Path.Combine (storageDir, "files");
				Directory.CreateDirectory (files);
				System.Environment.SetEnvironmentVariable ("XDG_DOCUMENTS_DIR", files);
				System.Environment.SetEnvironmentVariable ("XDG_DATA_HOME", storageDir);
				var helper = typeof (IsolatedStorageFile).Assembly.GetType ("System.IO.IsolatedStorage.Helper");
				foreach (var name in new [] { "s_userRootDirectory", "s_roamingUserRootDirectory", "s_machineRootDirectory" })
					helper?.GetField (name, System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic)?.SetValue (null, null);
			}
		}

		public void RegisterActivityLifecycleCallbacks (IActivityLifecycleCallbacks callback)
		{
			lock (Callbacks)
				Callbacks.Add (callback);
		}

		internal static void Dispatch (Action<IActivityLifecycleCallbacks> call)
		{
			IActivityLifecycleCallbacks[] all;
			lock (Callbacks)
				all = Callbacks.ToArray ();
			foreach (var c in all)
				call (c);
		}

		[Register ("android/app/Application$ActivityLifecycleCallbacks", "", "Android.App.Application/IActivityLifecycleCallbacksInvoker")]
		public partial interface IActivityLifecycleCallbacks : IJavaObject
		{
			void OnActivityCreated (Activity activity, Bundle savedInstanceState);
			void OnActivityDestroyed (Activity activity);
			void OnActivityPaused (Activity activity);
			void OnActivityResumed (Activity activity);
			void OnActivitySaveInstanceState (Activity activity, Bundle outState);
			void OnActivityStarted (Activity activity);
			void OnActivityStopped (Activity activity);
		}
	}
}
