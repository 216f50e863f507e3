// Stand-in for Android's android.app.Activity: a screen. ActivityThread runs its lifecycle in Android's order; it has a
// content view, an action bar, an options menu, fragments and a result for the activity that started it.
using System;
using System.Collections.Generic;
using System.Reflection;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Database;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
	[Register ("android/app/Activity", DoNotGenerateAcw = true)]
	public partial class Activity : ContextWrapper
	{
		internal enum State { New, Created, Started, Resumed, Paused, Stopped, Destroyed }

		internal State LifeState;
		internal Activity Caller;
		internal Fragment CallerFragment;
		internal int RequestCode = -1;
		internal readonly List<(int RequestCode, Result ResultCode, Intent Data, Fragment Target)> PendingResults =
			new List<(int, Result, Intent, Fragment)> ();
		internal MenuBuilder Menu;
		Result resultCode = Result.Canceled;
		Intent resultData;
		View contentView;
		FragmentManager fragmentManager;
		ActionBar actionBar;
		bool noTitle;
		Window window;
		string title;

		public Activity () : base (null) { }

		protected Activity (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public Intent Intent { get; set; }

		public ActionBar ActionBar => noTitle ? null : actionBar ??= new ActionBar (this);

		public Application Application => Application.Instance;

		public ComponentName ComponentName => new ComponentName (this, GetType ());

		public FragmentManager FragmentManager => fragmentManager ??= new FragmentManager (this);

		public LayoutInflater LayoutInflater => LayoutInflater.From (this);

		public IWindowManager WindowManager => GetSystemService (WindowService).JavaCast<IWindowManager> ();

		public Window Window => window ??= (Window) DeviceHost.Make (typeof (Window), this);

		public ScreenOrientation RequestedOrientation { get; set; } = ScreenOrientation.Unspecified;

		public string Title {
			get => title ?? GetType ().GetCustomAttribute<ActivityAttribute> ()?.Label;
			set => title = value;
		}

		public bool IsFinishing { get; private set; }

		public bool IsDestroyed => LifeState == State.Destroyed;

		public bool HasWindowFocus => LifeState == State.Resumed && !DeviceHost.Dialogs.Exists (d => d.Owner == this);

		internal View ContentView => contentView;

		public void SetContentView (int layoutResID) => SetContentView (LayoutInflater.From (this).Inflate (layoutResID, (ViewGroup) null));

		public void SetContentView (View view) => contentView = view;

		public View FindViewById (int id) => id == Android.Resource.Id.Content ? contentView : contentView?.FindViewById (id);

		public T FindViewById<T> (int id) where T : View => FindViewById (id) as T;

		public bool RequestWindowFeature (WindowFeatures featureId)
		{
			if (featureId == WindowFeatures.NoTitle)
				noTitle = true;
			return true;
		}

		public void RunOnUiThread (Action action)
		{
			if (Looper.IsMainThread)
				action ();
			else
				Looper.PostToMain (action);
		}

		public void StartActivityForResult (Intent intent, int requestCode) => ActivityThread.StartActivity (this, intent, requestCode, null);

		public void SetResult (Result resultCode, Intent data)
		{
			this.resultCode = resultCode;
			resultData = data;
		}

		/// <summary>Ends the activity: its result goes to the activity that started it for a result; the stack moves on.</summary>
		public virtual void Finish ()
		{
			if (IsFinishing)
				return;
			IsFinishing = true;
			if (Caller != null && RequestCode >= 0)
				lock (Caller.PendingResults)
					Caller.PendingResults.Add ((RequestCode, resultCode, resultData, CallerFragment));
			Looper.PostToMain (ActivityThread.Reconcile);
		}

		public ICursor ManagedQuery (Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder) =>
			ContentResolver.Query (uri, projection, selection, selectionArgs, sortOrder);

		protected virtual void OnCreate (Bundle savedInstanceState) => Application.Dispatch (c => c.OnActivityCreated (this, savedInstanceState));

		protected virtual void OnStart () => Application.Dispatch (c => c.OnActivityStarted (this));

		protected virtual void OnResume () => Application.Dispatch (c => c.OnActivityResumed (this));

		protected virtual void OnPause () => Application.Dispatch (c => c.OnActivityPaused (this));

		protected virtual void OnStop () => Application.Dispatch (c => c.OnActivityStopped (this));

		protected virtual void OnDestroy () => Application.Dispatch (c => c.OnActivityDestroyed (this));

		protected virtual void OnSaveInstanceState (Bundle outState) => Application.Dispatch (c => c.OnActivitySaveInstanceState (this, outState));

		protected virtual void OnNewIntent (Intent intent) { }

		protected virtual void OnActivityResult (int requestCode, Result resultCode, Intent data) { }

		public virtual void OnBackPressed ()
		{
			if (!FragmentManager.PopBackStackImmediate ())
				Finish ();
		}

		public virtual void OnConfigurationChanged (Configuration newConfig) { }

		public virtual void OnLowMemory () { }

		public virtual bool OnCreateOptionsMenu (IMenu menu) => true;

		public virtual bool OnPrepareOptionsMenu (IMenu menu) => true;

		public virtual bool OnOptionsItemSelected (IMenuItem item) => false;

		public virtual Java.Lang.Object OnRetainNonConfigurationInstance () => null;

		// The calls ActivityThread makes, in the order Android makes them.

		internal void PerformCreate (Bundle state)
		{
			OnCreate (state);
			LifeState = State.Created;
			FragmentManager.MoveTo (Fragment.ActivityCreated);
		}

		internal void PerformStart ()
		{
			OnStart ();
			LifeState = State.Started;
			FragmentManager.MoveTo (Fragment.Started);
		}

		internal void PerformResume ()
		{
			OnResume ();
			LifeState = State.Resumed;
			FragmentManager.MoveTo (Fragment.Resumed);
			if (Menu == null && ActionBar != null)
				Looper.PostToMain (() => PrepareOptionsMenu ());
		}

		internal void PerformPause ()
		{
			FragmentManager.MoveTo (Fragment.Started);
			OnPause ();
			LifeState = State.Paused;
		}

		internal void PerformStop ()
		{
			if (!IsFinishing)
				OnSaveInstanceState (new Bundle ());
			FragmentManager.MoveTo (Fragment.ActivityCreated);
			OnStop ();
			LifeState = State.Stopped;
		}

		internal void PerformDestroy ()
		{
			FragmentManager.MoveTo (Fragment.Initializing);
			OnDestroy ();
			LifeState = State.Destroyed;
		}

		internal void PerformNewIntent (Intent intent) => OnNewIntent (intent);

		internal void DeliverResults ()
		{
			(int RequestCode, Result ResultCode, Intent Data, Fragment Target)[] results;
			lock (PendingResults) {
				results = PendingResults.ToArray ();
				PendingResults.Clear ();
			}
			foreach (var r in results)
				if (r.Target != null)
					r.Target.OnActivityResult (r.RequestCode, r.ResultCode, r.Data);
				else
					OnActivityResult (r.RequestCode, r.ResultCode, r.Data);
		}

		/// <summary>The options menu as the action bar and the overflow show it: made once, prepared each time.</summary>
		internal MenuBuilder PrepareOptionsMenu ()
		{
			if (Menu == null) {
				var menu = new MenuBuilder ();
				if (!OnCreateOptionsMenu (menu))
					return null;
				Menu = menu;
			}
			return OnPrepareOptionsMenu (Menu) ? Menu : null;
		}

		internal bool PerformOptionsItemSelected (IMenuItem item) => OnOptionsItemSelected (item);
	}

	public enum Result
	{
		Canceled = 0,
		Ok = -1,
	}
}
