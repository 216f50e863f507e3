// Stand-in for Android's android.app.ActivityThread and the activity manager: runs the app's components on the UI
// thread. Activities form one back stack whose lifecycle follows Android's order (the leaving activity pauses, the new
// one is created, started and resumed, then the old one stops; a finishing one hands its result back before the one
// below resumes); started and bound services; registered and manifest broadcast receivers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.Content;
using Android.Content.PM;
using Android.OS;

namespace Android.App
{
	internal static class ActivityThread
	{
		internal static readonly List<Activity> Stack = new List<Activity> ();

		// activities

		internal static void StartActivity (Context from, Intent intent, int requestCode, Fragment fragment)
		{
			var type = intent.Component != null ? intent.Component.Type : Resolve (intent);
			if (intent.Component != null && type == null)
				throw new ActivityNotFoundException ("Unable to find explicit activity class {" + intent.Component.ClassName + "}");
			var caller = AsActivity (from);
			if (type == null || !typeof (Activity).IsAssignableFrom (type))
				DeviceHost.LeaveApp (intent, caller, requestCode, fragment);
			else
				Looper.PostToMain (() => Launch (type, intent, caller, requestCode, fragment));
		}

		/// <summary>The app's activity whose intent filter takes the intent's action and scheme, or null.</summary>
		static Type Resolve (Intent intent) => DeviceHost.AppTypes ().FirstOrDefault (t => t.GetCustomAttributes<IntentFilterAttribute> ()
			.Any (f => f.Actions.Contains (intent.Action) && (f.DataScheme == null || f.DataScheme == intent.Scheme)));

		static Activity AsActivity (Context context)
		{
			while (context is ContextWrapper w && !(context is Activity))
				context = w.BaseContext;
			return context as Activity;
		}

		static Activity Top => Stack.LastOrDefault (a => !a.IsFinishing);

		static void Launch (Type type, Intent intent, Activity caller, int requestCode, Fragment fragment)
		{
			var attr = type.GetCustomAttribute<ActivityAttribute> ();
			var mode = attr?.LaunchMode ?? LaunchMode.Multiple;
			var existing = Stack.LastOrDefault (a => a.GetType () == type && !a.IsFinishing);
			bool clear = existing != null && (mode == LaunchMode.SingleTask || intent.Flags.HasFlag (ActivityFlags.ClearTop));
			bool reuse = existing != null && (mode == LaunchMode.SingleTask || (clear && intent.Flags.HasFlag (ActivityFlags.SingleTop))
				|| ((mode == LaunchMode.SingleTop || intent.Flags.HasFlag (ActivityFlags.SingleTop)) && existing == Top));
			if (clear)
				foreach (var a in Stack.Skip (Stack.IndexOf (existing) + (reuse ? 1 : 0)).ToList ())
					a.Finish ();
			if (reuse) {
				if (existing.LifeState == Activity.State.Resumed)
					existing.PerformPause ();
				existing.PerformNewIntent (intent);
				Reconcile ();
				return;
			}
			var top = Top;
			if (top?.GetType ().GetCustomAttribute<ActivityAttribute> ()?.NoHistory == true)
				top.Finish ();
			foreach (var a in Stack.Where (a => a.LifeState == Activity.State.Resumed).ToList ())
				a.PerformPause ();
			var activity = (Activity) Activator.CreateInstance (type);
			activity.Intent = intent;
			activity.Caller = caller;
			activity.RequestCode = requestCode;
			activity.CallerFragment = fragment;
			Stack.Add (activity);
			activity.PerformCreate (null);
			Reconcile ();
		}

		/// <summary>Brings every activity to the state the stack asks for: the top one resumed, the others stopped, the finishing ones destroyed.</summary>
		internal static void Reconcile ()
		{
			var top = Top;
			foreach (var a in Stack.Where (a => a != top && a.LifeState == Activity.State.Resumed).ToList ())
				a.PerformPause ();
			if (top != null) {
				if (top.LifeState == Activity.State.Created || top.LifeState == Activity.State.Stopped)
					top.PerformStart ();
				top.DeliverResults ();
				if (top.LifeState != Activity.State.Resumed && top == Top)
					top.PerformResume ();
			}
			foreach (var a in Stack.Where (a => a != Top).ToList ()) {
				if (a.LifeState == Activity.State.Started || a.LifeState == Activity.State.Paused)
					a.PerformStop ();
				if (a.IsFinishing) {
					Stack.Remove (a);
					if (a.LifeState != Activity.State.Destroyed)
						a.PerformDestroy ();
					DeviceHost.DismissDialogsOf (a);
				}
			}
		}

		// services

		sealed class ServiceRecord
		{
			public Service Service;
			public ComponentName Name;
			public bool Started, Created;
			public int StartId;
			public IBinder Binder;
			public readonly List<IServiceConnection> Connections = new List<IServiceConnection> ();
		}

		static readonly Dictionary<Type, ServiceRecord> services = new Dictionary<Type, ServiceRecord> ();

		static ServiceRecord Record (Intent intent, bool create)
		{
			var type = intent.Component?.Type;
			if (type == null || !typeof (Service).IsAssignableFrom (type))
				return null;
			lock (services) {
				if (!services.TryGetValue (type, out var r) && create)
					services [type] = r = new ServiceRecord { Service = (Service) Activator.CreateInstance (type), Name = intent.Component };
				return r;
			}
		}

		/// <summary>The services running now (ActivityManager.GetRunningServices).</summary>
		internal static List<ComponentName> RunningServices ()
		{
			lock (services)
				return services.Values.Select (r => r.Name).ToList ();
		}

		static void Create (ServiceRecord r)
		{
			if (!r.Created) {
				r.Created = true;
				r.Service.OnCreate ();
			}
		}

		/// <summary>Removes a service that is neither started nor bound; its OnDestroy runs on the UI thread.</summary>
		static void StopIfUnused (ServiceRecord r)
		{
			lock (services) {
				if (r.Started || r.Connections.Count > 0 || !services.Remove (r.Service.GetType ()))
					return;
			}
			Looper.PostToMain (() => {
				if (r.Created)
					r.Service.OnDestroy ();
			});
		}

		internal static ComponentName StartService (Intent intent)
		{
			var r = Record (intent, true);
			if (r == null)
				return null;
			int startId;
			lock (services) {
				r.Started = true;
				startId = ++r.StartId;
			}
			Looper.PostToMain (() => {
				Create (r);
				r.Service.OnStartCommand (intent, 0, startId);
			});
			return r.Name;
		}

		internal static bool StopService (Intent intent)
		{
			var r = Record (intent, false);
			if (r == null)
				return false;
			lock (services)
				r.Started = false;
			StopIfUnused (r);
			return true;
		}

		internal static void StopSelf (Service service) => StopService (new Intent (service, service.GetType ()));

		internal static bool BindService (Intent intent, IServiceConnection conn, Bind flags)
		{
			var r = Record (intent, flags.HasFlag (Bind.AutoCreate));
			if (r == null)
				return false;
			lock (services)
				r.Connections.Add (conn);
			Looper.PostToMain (() => {
				Create (r);
				r.Binder ??= r.Service.OnBind (intent);
				conn.OnServiceConnected (r.Name, r.Binder);
			});
			return true;
		}

		internal static void UnbindService (IServiceConnection conn)
		{
			ServiceRecord r;
			lock (services) {
				r = services.Values.FirstOrDefault (s => s.Connections.Contains (conn));
				if (r == null)
					throw new Java.Lang.IllegalArgumentException ("Service not registered: " + conn);
				r.Connections.Remove (conn);
			}
			if (r.Connections.Count == 0)
				Looper.PostToMain (() => r.Service.OnUnbind (new Intent (r.Service, r.Service.GetType ())));
			StopIfUnused (r);
		}

		// broadcasts

		static readonly List<(BroadcastReceiver Receiver, IntentFilter Filter)> receivers = new List<(BroadcastReceiver, IntentFilter)> ();

		internal static Intent RegisterReceiver (BroadcastReceiver receiver, IntentFilter filter)
		{
			lock (receivers) {
				if (receiver != null)
					receivers.Add ((receiver, filter));
				return filter.Actions.Select (DeviceSettings.StickyIntent).FirstOrDefault (i => i != null);
			}
		}

		internal static void UnregisterReceiver (BroadcastReceiver receiver)
		{
			lock (receivers)
				if (receivers.RemoveAll (r => r.Receiver == receiver) == 0)
					throw new Java.Lang.IllegalArgumentException ("Receiver not registered: " + receiver);
		}

		/// <summary>
		/// Delivers the intent on the UI thread to the registered receivers and the app's declared ones that take it, one
		/// after the other; each sees the result code and data the one before left, and the result receiver gets the last.
		/// </summary>
		internal static void SendBroadcast (Intent intent, BroadcastReceiver resultReceiver = null, Result code = Result.Ok, string data = null)
		{
			Looper.PostToMain (() => {
				List<BroadcastReceiver> targets;
				lock (receivers)
					targets = receivers.Where (r => r.Filter.Matches (intent)).Select (r => r.Receiver).ToList ();
				targets.AddRange (DeviceHost.AppTypes ()
					.Where (t => typeof (BroadcastReceiver).IsAssignableFrom (t) && !t.IsAbstract && (intent.Component?.Type == t
						|| t.GetCustomAttributes<IntentFilterAttribute> ().Any (f => f.Actions.Contains (intent.Action))))
					.Select (t => (BroadcastReceiver) Activator.CreateInstance (t)));
				if (resultReceiver != null)
					targets.Add (resultReceiver);
				foreach (var r in targets) {
					r.SetResult (code, data, null);
					r.OnReceive (Application.Context, intent);
					code = r.ResultCode;
					data = r.ResultData;
				}
			});
		}

		/// <summary>The process ends: no callbacks run, every component is gone.</summary>
		internal static void Kill ()
		{
			Stack.Clear ();
			lock (services)
				services.Clear ();
			lock (receivers)
				receivers.Clear ();
		}
	}
}
