// Stand-in for Android's android.app.Service: a component without a screen, started and/or bound through the context.
using System;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;

namespace Android.App
{
	[Register ("android/app/Service", DoNotGenerateAcw = true)]
	public abstract partial class Service : ContextWrapper
	{
		int foregroundId;

		protected Service () : base (null) { }

		protected Service (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public Application Application => Application.Instance;

		public virtual void OnCreate () { }

		public virtual StartCommandResult OnStartCommand (Intent intent, StartCommandFlags flags, int startId) => StartCommandResult.Sticky;

		public abstract IBinder OnBind (Intent intent);

		public virtual bool OnUnbind (Intent intent) => false;

		public virtual void OnDestroy () { }

		public virtual void OnLowMemory () { }

		public virtual void OnConfigurationChanged (Configuration newConfig) { }

		/// <summary>The service's ongoing notification is shown by the device like any other.</summary>
		public void StartForeground (int id, Notification notification)
		{
			foregroundId = id;
			DeviceHost.Notify (id, notification);
		}

		public void StopForeground (bool removeNotification)
		{
			if (removeNotification && foregroundId != 0)
				DeviceHost.CancelNotification (foregroundId);
			foregroundId = 0;
		}

		public void StopSelf () => ActivityThread.StopSelf (this);
	}

	public enum StartCommandResult
	{
		NotSticky = 2,
		Sticky = 1,
	}

	[Flags]
	public enum StartCommandFlags
	{
		Redelivery = 1,
		Retry = 2,
	}
}
