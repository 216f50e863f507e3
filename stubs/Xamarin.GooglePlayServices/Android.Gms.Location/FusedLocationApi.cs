// Stand-in for Google Play services' fused location (LocationServices.FusedLocationApi, LocationRequest,
// ILocationListener): positions come from the platform LocationManager, i.e. from the host's settings.
using System.Collections.Generic;
using Android.Gms.Common.Apis;
using Android.Locations;
using Android.Runtime;


namespace Android.Gms.Location
{
	[Register ("com/google/android/gms/location/LocationListener", DoNotGenerateAcw = true)]
	public partial interface ILocationListener : IJavaObject
	{
		void OnLocationChanged (global::Android.Locations.Location location);
	}

	[Register ("com/google/android/gms/location/LocationRequest", DoNotGenerateAcw = true)]
	public sealed partial class LocationRequest : Java.Lang.Object, Android.OS.IParcelable
	{
		public const int PriorityHighAccuracy = 100, PriorityBalancedPowerAccuracy = 102, PriorityLowPower = 104, PriorityNoPower = 105;

		internal long Interval;
		internal float SmallestDisplacement;

		public static LocationRequest Create () => new LocationRequest ();

		public LocationRequest SetPriority (int priority) => this;

		public LocationRequest SetInterval (long millis)
		{
			Interval = millis;
			return this;
		}

		public LocationRequest SetFastestInterval (long millis) => this;

		public LocationRequest SetSmallestDisplacement (float meters)
		{
			SmallestDisplacement = meters;
			return this;
		}
	}

	[Register ("com/google/android/gms/location/FusedLocationProviderApi", DoNotGenerateAcw = true)]
	public partial interface IFusedLocationProviderApi : IJavaObject
	{
		global::Android.Locations.Location GetLastLocation (GoogleApiClient client);
		PendingResult RequestLocationUpdates (GoogleApiClient client, LocationRequest request, ILocationListener listener);
		PendingResult RemoveLocationUpdates (GoogleApiClient client, ILocationListener listener);
	}

	[Register ("com/google/android/gms/location/LocationServices", DoNotGenerateAcw = true)]
	public partial class LocationServices : Java.Lang.Object
	{
		public static Api API { get; } = new Api ();

		public static IFusedLocationProviderApi FusedLocationApi { get; } = new Fused ();

		sealed class Fused : Java.Lang.Object, IFusedLocationProviderApi
		{
			readonly Dictionary<ILocationListener, Forward> forwards = new Dictionary<ILocationListener, Forward> ();

			static LocationManager Manager (GoogleApiClient client) => (LocationManager) client.Context.GetSystemService ("location");

			public global::Android.Locations.Location GetLastLocation (GoogleApiClient client) => Manager (client)?.GetLastKnownLocation ("fused");

			public PendingResult RequestLocationUpdates (GoogleApiClient client, LocationRequest request, ILocationListener listener)
			{
				Forward f;
				lock (forwards)
					if (!forwards.TryGetValue (listener, out f)) {
						forwards [listener] = f = new Forward { Target = listener };
						client.Disconnected += () => RemoveLocationUpdates (client, listener);
					}
				Manager (client)?.RequestLocationUpdates ("fused", request.Interval, request.SmallestDisplacement, f);
				return new PendingResult ();
			}

			public PendingResult RemoveLocationUpdates (GoogleApiClient client, ILocationListener listener)
			{
				lock (forwards)
					if (forwards.Remove (listener, out var f))
						Manager (client)?.RemoveUpdates (f);
				return new PendingResult ();
			}
		}

		sealed class Forward : Java.Lang.Object, Android.Locations.ILocationListener
		{
			internal ILocationListener Target;
			public void OnLocationChanged (global::Android.Locations.Location location) => Target.OnLocationChanged (location);
			public void OnProviderDisabled (string provider) { }
			public void OnProviderEnabled (string provider) { }
			public void OnStatusChanged (string provider, Availability status, Android.OS.Bundle extras) { }
		}
	}
}
