// Stand-in for Google Play services' push registration (GCM: InstanceID, GoogleCloudMessaging): registers the app on this
// device with no Google service. The first registration for a sender makes a token for the device (its ANDROID_ID) and the
// app (its package), kept in the app's preferences as Play services keeps it; with no network the registration is refused.
using System;
using Android.Content;
using Android.Net;
using Android.Provider;
using Android.Runtime;

namespace Android.Gms.Gcm
{
	[Register ("com/google/android/gms/gcm/GoogleCloudMessaging", DoNotGenerateAcw = true)]
	public partial class GoogleCloudMessaging : Java.Lang.Object
	{
		public const string InstanceIdScope = "GCM";
	}
}

namespace Android.Gms.Gcm.Iid
{
	[Register ("com/google/android/gms/iid/InstanceID", DoNotGenerateAcw = true)]
	public partial class InstanceID : Java.Lang.Object
	{
		readonly Context context;

		InstanceID (Context context) { this.context = context; }

		public static InstanceID GetInstance (Context context) => new InstanceID (context);

		public string GetToken (string authorizedEntity, string scope)
		{
			if (((ConnectivityManager) context.GetSystemService (Context.ConnectivityService)).ActiveNetworkInfo == null)
				throw new Java.IO.IOException ("SERVICE_NOT_AVAILABLE");
			ISharedPreferences registrations = context.GetSharedPreferences ("com.google.android.gms.appid", FileCreationMode.Private);
			string key = "|T|" + authorizedEntity + "|" + scope, token = registrations.GetString (key, null);
			if (token == null)
				registrations.Edit ().PutString (key, token = Settings.Secure.GetString (context.ContentResolver, Settings.Secure.AndroidId)
					+ "-" + context.PackageName + "-" + Guid.NewGuid ().ToString ("N")).Commit ();
			return token;
		}
	}
}
