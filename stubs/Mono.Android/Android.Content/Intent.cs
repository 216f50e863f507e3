// Stand-in for Android's android.content.Intent: what to start (a class, or an action with data), with extras and flags.
using System;
using System.Collections.Generic;
using Android.OS;
using Android.Runtime;

namespace Android.Content
{
	[Register ("android/content/Intent", DoNotGenerateAcw = true)]
	public partial class Intent : Java.Lang.Object, IParcelable
	{
		public const string ActionAirplaneModeChanged = "android.intent.action.AIRPLANE_MODE";
		public const string ActionBatteryChanged = "android.intent.action.BATTERY_CHANGED";
		public const string ActionCall = "android.intent.action.CALL";
		public const string ActionChooser = "android.intent.action.CHOOSER";
		public const string ActionGetContent = "android.intent.action.GET_CONTENT";
		public const string ActionMain = "android.intent.action.MAIN";
		public const string ActionNewOutgoingCall = "android.intent.action.NEW_OUTGOING_CALL";
		public const string ActionSendto = "android.intent.action.SENDTO";
		public const string ActionView = "android.intent.action.VIEW";
		public const string CategoryLauncher = "android.intent.category.LAUNCHER";
		public const string CategoryOpenable = "android.intent.category.OPENABLE";
		public const string ExtraEmail = "android.intent.extra.EMAIL";
		public const string ExtraIntent = "android.intent.extra.INTENT";
		public const string ExtraPhoneNumber = "android.intent.extra.PHONE_NUMBER";
		public const string ExtraSizeLimit = "android.intent.extra.sizeLimit";
		public const string ExtraStream = "android.intent.extra.STREAM";
		public const string ExtraSubject = "android.intent.extra.SUBJECT";
		public const string ExtraText = "android.intent.extra.TEXT";
		public const string ExtraTitle = "android.intent.extra.TITLE";

		Bundle extras;

		public Intent () { }

		public Intent (string action) { Action = action; }

		public Intent (string action, Android.Net.Uri uri) { Action = action; Data = uri; }

		public Intent (Context packageContext, Type type) { Component = new ComponentName (packageContext, type); }

		public string Action { get; set; }

		public Android.Net.Uri Data { get; set; }

		public string Type { get; set; }

		public ComponentName Component { get; set; }

		public ActivityFlags Flags { get; set; }

		public ICollection<string> Categories { get; } = new List<string> ();

		/// <summary>The scheme of the data URI ("tel", "http", ...), or null.</summary>
		public string Scheme {
			get {
				string text = Data?.ToString ();
				int colon = text?.IndexOf (':') ?? -1;
				return colon > 0 ? text.Substring (0, colon) : null;
			}
		}

		/// <summary>A copy of the extras, or null when there are none.</summary>
		public Bundle Extras => extras == null ? null : new Bundle (extras);

		Bundle Put (string name, object value) => (extras ??= new Bundle ()).Set (name, value);

		public Intent PutExtra (string name, string value) { Put (name, value); return this; }
		public Intent PutExtra (string name, string[] value) { Put (name, value); return this; }
		public Intent PutExtra (string name, int value) { Put (name, value); return this; }
		public Intent PutExtra (string name, bool value) { Put (name, value); return this; }
		public Intent PutExtra (string name, IParcelable value) { Put (name, value); return this; }

		public Intent PutExtras (Bundle extras)
		{
			foreach (var key in extras.KeySet ())
				Put (key, extras.Get (key));
			return this;
		}

		object Extra (string name) => extras?.Get (name);

		public string GetStringExtra (string name) => Extra (name) as string;
		public int GetIntExtra (string name, int defaultValue) => Extra (name) is int i ? i : defaultValue;
		public bool GetBooleanExtra (string name, bool defaultValue) => Extra (name) is bool b ? b : defaultValue;
		public Java.Lang.Object GetParcelableExtra (string name) => Extra (name) as Java.Lang.Object;

		public Intent AddCategory (string category) { Categories.Add (category); return this; }
		public Intent AddFlags (ActivityFlags flags) { Flags |= flags; return this; }
		public Intent SetFlags (ActivityFlags flags) { Flags = flags; return this; }
		public Intent SetAction (string action) { Action = action; return this; }
		public Intent SetComponent (ComponentName component) { Component = component; return this; }
		public Intent SetType (string type) { Type = type; Data = null; return this; }
		public Intent SetDataAndType (Android.Net.Uri data, string type) { Data = data; Type = type; return this; }

		public static Intent CreateChooser (Intent target, string title) =>
			new Intent (ActionChooser).PutExtra (ExtraIntent, target).PutExtra (ExtraTitle, title);

		public override string ToString () =>
			"Intent { " + string.Join (" ", new [] { Action == null ? null : "act=" + Action, Data == null ? null : "dat=" + Data,
				Type == null ? null : "typ=" + Type, Component == null ? null : "cmp=" + Component.ClassName }).Trim () + " }";
	}

	[Flags]
	public enum ActivityFlags
	{
		SingleTop = 0x20000000,
		NewTask = 0x10000000,
		ClearTop = 0x04000000,
	}
}
