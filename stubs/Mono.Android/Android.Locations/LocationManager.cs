// Stand-in for Android's android.location.LocationManager: positions the host gives (setting "position" =
// "lat,lon", with position.accuracy and position.altitude), reported to the registered listeners on the UI loop;
// no provider is enabled while location.mode is 0.
using System;
using System.Collections.Generic;
using System.Globalization;
using Android.App;
using Android.OS;
using Android.Runtime;

namespace Android.Locations
{
	public enum Accuracy { NoRequirement = 0, Fine = 1, Coarse = 2 }

	public enum Availability { OutOfService = 0, TemporarilyUnavailable = 1, Available = 2 }

	public enum GpsEvent { Started = 1, Stopped = 2, FirstFix = 3, SatelliteStatus = 4 }

	[Register ("android/location/LocationListener", DoNotGenerateAcw = true)]
	public partial interface ILocationListener : IJavaObject
	{
		void OnLocationChanged (Location location);
		void OnProviderDisabled (string provider);
		void OnProviderEnabled (string provider);
		void OnStatusChanged (string provider, Availability status, Bundle extras);
	}

	[Register ("android/location/GpsStatus", DoNotGenerateAcw = true)]
	public sealed partial class GpsStatus : Java.Lang.Object
	{
		[Register ("android/location/GpsStatus$Listener", DoNotGenerateAcw = true)]
		public partial interface IListener : IJavaObject
		{
			void OnGpsStatusChanged (GpsEvent e);
		}
	}

	[Register ("android/location/Criteria", DoNotGenerateAcw = true)]
	public partial class Criteria : Java.Lang.Object, IParcelable
	{
		public Accuracy Accuracy { get; set; }
	}

	[Register ("android/location/LocationManager", DoNotGenerateAcw = true)]
	public partial class LocationManager : Java.Lang.Object
	{
		internal static readonly LocationManager Instance = new LocationManager ();

		readonly List<ILocationListener> listeners = new List<ILocationListener> ();

		static bool Enabled => DeviceSettings.GetInt ("location.mode") != 0;

		public IList<string> GetProviders (Criteria criteria, bool enabledOnly) =>
			Enabled || !enabledOnly ? new List<string> { "gps", "network" } : new List<string> ();

		public Location GetLastKnownLocation (string provider) => Enabled ? Current (provider) : null;

		static Location Current (string provider)
		{
			var p = (DeviceSettings.Get ("position") ?? "").Split (',');
			if (p.Length < 2 || !double.TryParse (p [0], NumberStyles.Float, CultureInfo.InvariantCulture, out var lat)
				|| !double.TryParse (p [1], NumberStyles.Float, CultureInfo.InvariantCulture, out var lon))
				return null;
			return new Location (provider) { Latitude = lat, Longitude = lon, Accuracy = (float) DeviceSettings.GetDouble ("position.accuracy"),
				Altitude = DeviceSettings.GetDouble ("position.altitude"), Time = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds () };
		}

		/// <summary>Registers the listener; as a phone with a fix does, it soon gets the current position.</summary>
		public void RequestLocationUpdates (string provider, long minTime, float minDistance, ILocationListener listener)
		{
			lock (listeners)
				if (!listeners.Contains (listener))
					listeners.Add (listener);
			var fix = GetLastKnownLocation (provider);
			if (fix != null)
				Looper.PostToMain (() => listener.OnLocationChanged (fix));
		}

		public void RemoveUpdates (ILocationListener listener)
		{
			lock (listeners)
				listeners.Remove (listener);
		}

		/// <summary>The host moved the phone: each listener gets the new position.</summary>
		internal static void ReportPosition ()
		{
			if (!Enabled)
				return;
			ILocationListener[] all;
			lock (Instance.listeners)
				all = Instance.listeners.ToArray ();
			foreach (var l in all)
				if (Current ("gps") is Location fix)
					Looper.PostToMain (() => l.OnLocationChanged (fix));
		}
	}
}
