// The host API of the Android stand-in (no Android counterpart): what the stand-in phone (stubs/Device) and the tests
// use to start the app, drive it on its UI thread and read what it shows (activities, tabs, menu, dialogs,
// notifications, intents that left the app, crashes).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Metadata;
using System.Reflection.PortableExecutable;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
	internal static class DeviceHost
	{
		static readonly object gate = new object ();
		static readonly List<Dialog> dialogs = new List<Dialog> ();
		static readonly SortedDictionary<int, Notification> notifications = new SortedDictionary<int, Notification> ();
		static readonly List<LeftIntent> left = new List<LeftIntent> ();
		static readonly List<Exception> crashes = new List<Exception> ();

		/// <summary>An intent no app component takes (a call, a web page, a map, mail, the camera): the device shows it.</summary>
		internal sealed class LeftIntent
		{
			public Intent Intent;
			public Activity Caller;
			public int RequestCode;
			public Fragment Fragment;
		}

		// settings (set before the start)

		internal static string StorageDir { get => Application.StorageDir; set => Application.StorageDir = value; }

		internal static string ResourcesDir { get => ResourceTable.ResourcesDir; set => ResourceTable.ResourcesDir = value; }

		internal static string ManifestPath { get => AppManifest.Path; set => AppManifest.Path = value; }

		// the app

		static bool appLoaded;

		/// <summary>The types of the app assemblies: those beside the host that use this stand-in (loaded on first call), in this stand-in's load context.</summary>
		internal static IEnumerable<Type> AppTypes ()
		{
			var self = typeof (DeviceHost).Assembly;
			string name = self.GetName ().Name;
			if (!appLoaded) {
				appLoaded = true;
				foreach (var path in Directory.EnumerateFiles (AppContext.BaseDirectory, "*.dll"))
					try {
						using var pe = new PEReader (File.OpenRead (path));
						var md = pe.GetMetadataReader ();
						if (md.AssemblyReferences.Any (r => md.GetString (md.GetAssemblyReference (r).Name) == name))
							Assembly.Load (AssemblyName.GetAssemblyName (path));
					} catch (Exception) {
					}
			}
			var context = System.Runtime.Loader.AssemblyLoadContext.GetLoadContext (self);
			return AppDomain.CurrentDomain.GetAssemblies ()
				.Where (a => !a.IsDynamic && a != self && System.Runtime.Loader.AssemblyLoadContext.GetLoadContext (a) == context
					&& a.GetReferencedAssemblies ().Any (r => r.Name == name))
				.SelectMany (a => { try { return a.GetTypes (); } catch (ReflectionTypeLoadException e) { return e.Types.Where (t => t != null); } });
		}

		internal static Type FindLauncher () => AppTypes ().FirstOrDefault (t => t.GetCustomAttribute<ActivityAttribute> ()?.MainLauncher == true);

		/// <summary>Starts an activity as the launcher does (the launcher activity when none is given).</summary>
		internal static void Start (Type activity = null, Intent intent = null)
		{
			activity ??= FindLauncher () ?? throw new InvalidOperationException ("The app has no [Activity(MainLauncher = true)].");
			intent ??= new Intent (Intent.ActionMain).AddCategory (Intent.CategoryLauncher).AddFlags (ActivityFlags.NewTask);
			intent.Component = new ComponentName (Application.Context, activity);
			ActivityThread.StartActivity (Application.Context, intent, -1, null);
		}

		/// <summary>Runs code on the UI thread and waits for it.</summary>
		internal static void Run (Action action) => Looper.RunOnMain (action);

		internal static T Run<T> (Func<T> func)
		{
			T result = default (T);
			Looper.RunOnMain (() => result = func ());
			return result;
		}

		/// <summary>
		/// Waits until the UI thread has nothing to run now or within the settle time (short delays such as "start the next
		/// screen in 100 ms" count as work); false when it is still busy after the timeout.
		/// </summary>
		internal static bool WaitIdle (int timeoutMillis = 10000, int settleMillis = 250) => Looper.WaitIdle (timeoutMillis, settleMillis);

		/// <summary>The back stack, bottom first, without finishing activities.</summary>
		internal static List<Activity> BackStack => Run (() => ActivityThread.Stack.Where (a => !a.IsFinishing).ToList ());

		/// <summary>The activity in front, or null when the app shows none.</summary>
		internal static Activity Current => BackStack.LastOrDefault ();

		/// <summary>The Back key: cancels the top dialog of the activity in front, else that activity handles it.</summary>
		internal static void Back () => Looper.PostToMain (() => {
			var front = ActivityThread.Stack.LastOrDefault (a => !a.IsFinishing);
			var top = Dialogs.LastOrDefault (d => d.Owner == null || d.Owner == front);
			if (top != null)
				top.Cancel ();
			else
				ActivityThread.Stack.LastOrDefault (a => !a.IsFinishing)?.OnBackPressed ();
		});

		/// <summary>The process is killed: the app's components are gone without callbacks.</summary>
		internal static bool Killed { get; private set; }

		internal static void Kill ()
		{
			Killed = true;
			Looper.PostToMain (() => {
				ActivityThread.Kill ();
				lock (gate)
					dialogs.Clear ();
			});
		}

		// menu and tabs

		/// <summary>The visible items of the front activity's options menu (prepared as the overflow button does), as title and item.</summary>
		internal static List<(string Title, IMenuItem Item)> MenuItems () => Run (() =>
			Current?.PrepareOptionsMenu ()?.Items.Cast<MenuItemImpl> ().Where (i => i.IsVisible).Select (i => (i.Title, (IMenuItem) i)).ToList ()
			?? new List<(string, IMenuItem)> ());

		internal static void SelectMenuItem (IMenuItem item) => Looper.PostToMain (() => Current?.PerformOptionsItemSelected (item));

		/// <summary>Selects a tab of the front activity's action bar.</summary>
		internal static void SelectTab (int index) => Looper.PostToMain (() => {
			var bar = Current?.ActionBar;
			var tab = bar?.GetTabAt (index);
			if (tab != null)
				bar.SelectTab (tab);
		});

		// dialogs

		internal static List<Dialog> Dialogs {
			get {
				lock (gate)
					return dialogs.ToList ();
			}
		}

		internal static void ShowDialog (Dialog d)
		{
			lock (gate)
				dialogs.Add (d);
		}

		internal static void RemoveDialog (Dialog d)
		{
			lock (gate)
				dialogs.Remove (d);
		}

		internal static void DismissDialogsOf (Activity a)
		{
			foreach (var d in Dialogs.Where (d => d.Owner == a))
				d.Dismiss ();
		}

		internal static void PressDialogButton (AlertDialog d, DialogButtonType which) => Looper.PostToMain (() => d.Press (which));

		// notifications

		internal static void Notify (int id, Notification n)
		{
			lock (gate)
				notifications [id] = n;
		}

		internal static void CancelNotification (int id)
		{
			lock (gate)
				notifications.Remove (id);
		}

		internal static List<(int Id, string Title, string Text)> Notifications {
			get {
				lock (gate)
					return notifications.Select (n => (n.Key, n.Value.Title, n.Value.Text)).ToList ();
			}
		}

		/// <summary>Taps a notification: its content intent is sent; an auto-cancel one goes.</summary>
		internal static void TapNotification (int id)
		{
			Notification n;
			lock (gate)
				if (!notifications.TryGetValue (id, out n))
					return;
			if (n.Flags.HasFlag (NotificationFlags.AutoCancel))
				CancelNotification (id);
			n.ContentIntent?.Send ();
		}

		// intents that left the app

		/// <summary>Keeps the intent; the phone's dialer takes a call and its camera app a picture (answering the caller).</summary>
		internal static void LeaveApp (Intent intent, Activity caller, int requestCode, Fragment fragment)
		{
			var l = new LeftIntent { Intent = intent, Caller = caller, RequestCode = requestCode, Fragment = fragment };
			lock (gate)
				left.Add (l);
			if (!Android.Telephony.Dialer.Handle (intent) && intent.Action == Android.Provider.MediaStore.ActionImageCapture
				&& Android.Provider.MediaStore.TakePicture (intent.GetParcelableExtra (Android.Provider.MediaStore.ExtraOutput) as Android.Net.Uri))
				Answer (l, Result.Ok, null);
			else if (Android.Provider.MediaStore.Pick (intent) is Android.Net.Uri media)
				Answer (l, Result.Ok, new Intent { Data = media });
		}

		internal static List<LeftIntent> ExternalIntents {
			get {
				lock (gate)
					return left.ToList ();
			}
		}

		/// <summary>The outside app that took an intent started for a result answers it.</summary>
		internal static void Answer (LeftIntent intent, Result resultCode, Intent data)
		{
			if (intent.Caller == null || intent.RequestCode < 0)
				return;
			lock (intent.Caller.PendingResults)
				intent.Caller.PendingResults.Add ((intent.RequestCode, resultCode, data, intent.Fragment));
			Looper.PostToMain (ActivityThread.Reconcile);
		}

		// broadcasts from the device

		internal static void SendBroadcast (Intent intent) => ActivityThread.SendBroadcast (intent);

		// crashes

		/// <summary>An exception the app left unhandled on the UI thread (the app would have crashed).</summary>
		internal static void Crash (Exception e)
		{
			lock (gate)
				crashes.Add (e);
			Console.Error.WriteLine ("FATAL EXCEPTION: main\n" + e);
		}

		internal static List<Exception> Crashes {
			get {
				lock (gate)
					return crashes.ToList ();
			}
		}

		// platform objects the other areas define

		/// <summary>
		/// An instance of a platform type: its static Instance, else one made through its (Context), () or (IntPtr,
		/// JniHandleOwnership) constructor; for an interface, of a class that implements it.
		/// </summary>
		internal static Java.Lang.Object Make (Type type, Context context)
		{
			if (type == null)
				return null;
			if (type.IsInterface)
				type = type.Assembly.GetTypes ().FirstOrDefault (t => type.IsAssignableFrom (t) && t.IsClass && !t.IsAbstract) ?? type;
			if (type.GetField ("Instance", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)?.GetValue (null) is Java.Lang.Object single)
				return single;
			const BindingFlags any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			if (!type.IsAbstract) {
				if (context != null && type.GetConstructor (any, null, new [] { typeof (Context) }, null) is ConstructorInfo withContext)
					return (Java.Lang.Object) withContext.Invoke (new object [] { context });
				if (type.GetConstructor (any, null, Type.EmptyTypes, null) is ConstructorInfo plain)
					return (Java.Lang.Object) plain.Invoke (null);
			}
			try {
				return JNIEnv.GetManagedPeer (JNIEnv.StartCreateInstance (type, "()V"), type) as Java.Lang.Object;
			} catch (InvalidCastException) {
				return null;
			}
		}
	}
}
