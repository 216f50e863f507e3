// Stand-in for Android's android.app.Fragment: a part of an activity's screen with its own lifecycle, which its
// FragmentManager moves along with the activity's (attach, create, create view into its container, start, resume
// ... and back).
using System;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
	[Register ("android/app/Fragment", DoNotGenerateAcw = true)]
	public partial class Fragment : Java.Lang.Object
	{
		internal const int Initializing = 0, Created = 1, ActivityCreated = 2, Started = 3, Resumed = 4;

		internal int LifeState;
		internal int ContainerId;
		internal bool Hidden, Detached;

		public Fragment () { }

		protected Fragment (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public Activity Activity { get; internal set; }

		public Bundle Arguments { get; set; }

		public bool RetainInstance { get; set; }

		public string Tag { get; internal set; }

		public View View { get; internal set; }

		public FragmentManager FragmentManager => Activity?.FragmentManager;

		public void StartActivity (Intent intent) => ActivityThread.StartActivity (Activity, intent, -1, null);

		public void StartActivityForResult (Intent intent, int requestCode) => ActivityThread.StartActivity (Activity, intent, requestCode, this);

		public virtual void OnAttach (Activity activity) { }

		public virtual void OnCreate (Bundle savedInstanceState) { }

		public virtual View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;

		public virtual void OnViewCreated (View view, Bundle savedInstanceState) { }

		public virtual void OnActivityCreated (Bundle savedInstanceState) { }

		public virtual void OnStart () { }

		public virtual void OnResume () { }

		public virtual void OnPause () { }

		public virtual void OnStop () { }

		public virtual void OnDestroyView () { }

		public virtual void OnDestroy () { }

		public virtual void OnDetach () { }

		public virtual void OnSaveInstanceState (Bundle outState) { }

		public virtual void OnLowMemory () { }

		public virtual void OnActivityResult (int requestCode, Result resultCode, Intent data) { }

		public virtual void OnCreateOptionsMenu (IMenu menu, MenuInflater inflater) { }

		public virtual void OnPrepareOptionsMenu (IMenu menu) { }

		public virtual bool OnOptionsItemSelected (IMenuItem item) => false;
	}
}
