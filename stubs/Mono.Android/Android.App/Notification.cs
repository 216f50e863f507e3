// Stand-in for Android's android.app.Notification (+Builder), NotificationManager and PendingIntent: posted
// notifications are kept by the device (DeviceHost.Notifications); tapping one sends its content intent.
using System;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;

namespace Android.App
{
	[Register ("android/app/Notification", DoNotGenerateAcw = true)]
	public partial class Notification : Java.Lang.Object, IParcelable
	{
		public NotificationFlags Flags { get; set; }

		internal string Title, Text;
		internal int SmallIcon, Number, Priority;
		internal bool Ongoing;
		internal PendingIntent ContentIntent, FullScreenIntent;

		[Register ("android/app/Notification$Builder", DoNotGenerateAcw = true)]
		public partial class Builder : Java.Lang.Object
		{
			readonly Notification n = new Notification ();

			public Builder (Context context) { }

			public Builder SetContentTitle (string title) { n.Title = title; return this; }
			public Builder SetContentText (string text) { n.Text = text; return this; }
			public Builder SetSmallIcon (int icon) { n.SmallIcon = icon; return this; }
			public Builder SetLargeIcon (Bitmap b) => this;
			public Builder SetNumber (int number) { n.Number = number; return this; }
			public Builder SetPriority (int pri) { n.Priority = pri; return this; }
			public Builder SetOngoing (bool ongoing) { n.Ongoing = ongoing; return this; }
			public Builder SetSound (Android.Net.Uri sound) => this;
			public Builder SetContentIntent (PendingIntent intent) { n.ContentIntent = intent; return this; }
			public Builder SetFullScreenIntent (PendingIntent intent, bool highPriority) { n.FullScreenIntent = intent; return this; }

			public Builder SetAutoCancel (bool autoCancel)
			{
				n.Flags = autoCancel ? n.Flags | NotificationFlags.AutoCancel : n.Flags & ~NotificationFlags.AutoCancel;
				return this;
			}

			public Notification Build () => n;
		}
	}

	[Register ("android/app/NotificationManager", DoNotGenerateAcw = true)]
	public partial class NotificationManager : Java.Lang.Object
	{
		NotificationManager () { }

		public void Notify (int id, Notification notification) => DeviceHost.Notify (id, notification);

		public void Cancel (int id) => DeviceHost.CancelNotification (id);
	}

	[Register ("android/app/PendingIntent", DoNotGenerateAcw = true)]
	public sealed partial class PendingIntent : Java.Lang.Object, IParcelable
	{
		internal Intent Intent;

		PendingIntent () { }

		public static PendingIntent GetActivity (Context context, int requestCode, Intent intent, PendingIntentFlags flags) =>
			new PendingIntent { Intent = intent };

		/// <summary>Performs the intent as the system does for the app (an intent nothing takes is dropped).</summary>
		internal void Send ()
		{
			try {
				ActivityThread.StartActivity (Application.Context, Intent, -1, null);
			} catch (ActivityNotFoundException) {
			}
		}
	}

	[Flags]
	public enum NotificationFlags
	{
		AutoCancel = 16,
	}

	public enum NotificationPriority
	{
		Default = 0,
		High = 1,
		Max = 2,
	}

	[Flags]
	public enum PendingIntentFlags
	{
		UpdateCurrent = 0x8000000,
	}
}
