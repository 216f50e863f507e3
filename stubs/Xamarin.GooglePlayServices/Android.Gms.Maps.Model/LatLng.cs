// Stand-in for Google Maps' model types: LatLng, LatLngBounds, CameraPosition, MarkerOptions, Marker and
// BitmapDescriptor(Factory). They hold what the app sets; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Graphics;
using Android.Runtime;

namespace Android.Gms.Maps.Model
{
	[Register ("com/google/android/gms/maps/model/LatLng", DoNotGenerateAcw = true)]
	public sealed partial class LatLng : Java.Lang.Object, Android.OS.IParcelable
	{
		public LatLng (double latitude, double longitude)
		{
			Latitude = latitude;
			Longitude = longitude;
		}

		public double Latitude { get; }
		public double Longitude { get; }
	}

	[Register ("com/google/android/gms/maps/model/LatLngBounds", DoNotGenerateAcw = true)]
	public sealed partial class LatLngBounds : Java.Lang.Object, Android.OS.IParcelable
	{
		internal LatLng Southwest, Northeast;

		internal LatLng Center => new LatLng ((Southwest.Latitude + Northeast.Latitude) / 2, (Southwest.Longitude + Northeast.Longitude) / 2);

		[Register ("com/google/android/gms/maps/model/LatLngBounds$Builder", DoNotGenerateAcw = true)]
		public sealed partial class Builder : Java.Lang.Object
		{
			readonly List<LatLng> points = new List<LatLng> ();

			public Builder Include (LatLng point)
			{
				points.Add (point);
				return this;
			}

			public LatLngBounds Build ()
			{
				if (points.Count == 0)
					throw new Java.Lang.IllegalStateException ("no included points");
				return new LatLngBounds {
					Southwest = new LatLng (points.Min (p => p.Latitude), points.Min (p => p.Longitude)),
					Northeast = new LatLng (points.Max (p => p.Latitude), points.Max (p => p.Longitude)),
				};
			}
		}
	}

	[Register ("com/google/android/gms/maps/model/CameraPosition", DoNotGenerateAcw = true)]
	public sealed partial class CameraPosition : Java.Lang.Object, Android.OS.IParcelable
	{
		internal LatLng Target;
		internal float Zoom, Bearing, Tilt;

		[Register ("com/google/android/gms/maps/model/CameraPosition$Builder", DoNotGenerateAcw = true)]
		public sealed partial class Builder : Java.Lang.Object
		{
			readonly CameraPosition position = new CameraPosition ();

			public Builder Target (LatLng location) { position.Target = location; return this; }
			public Builder Zoom (float zoom) { position.Zoom = zoom; return this; }
			public Builder Bearing (float bearing) { position.Bearing = bearing; return this; }
			public Builder Tilt (float tilt) { position.Tilt = tilt; return this; }
			public CameraPosition Build () => position;
		}
	}

	[Register ("com/google/android/gms/maps/model/BitmapDescriptor", DoNotGenerateAcw = true)]
	public sealed partial class BitmapDescriptor : Java.Lang.Object { }

	[Register ("com/google/android/gms/maps/model/BitmapDescriptorFactory", DoNotGenerateAcw = true)]
	public sealed partial class BitmapDescriptorFactory : Java.Lang.Object
	{
		public static BitmapDescriptor FromBitmap (Bitmap image) => new BitmapDescriptor ();

		public static BitmapDescriptor FromResource (int resourceId) => new BitmapDescriptor ();
	}

	[Register ("com/google/android/gms/maps/model/MarkerOptions", DoNotGenerateAcw = true)]
	public sealed partial class MarkerOptions : Java.Lang.Object, Android.OS.IParcelable
	{
		internal LatLng Position;
		internal string Title, Snippet;

		public MarkerOptions SetPosition (LatLng latlng) { Position = latlng; return this; }
		public MarkerOptions SetTitle (string title) { Title = title; return this; }
		public MarkerOptions SetSnippet (string snippet) { Snippet = snippet; return this; }
		public MarkerOptions InvokeIcon (BitmapDescriptor icon) => this;
	}

	[Register ("com/google/android/gms/maps/model/Marker", DoNotGenerateAcw = true)]
	public sealed partial class Marker : Java.Lang.Object
	{
		internal LatLng Position;
		internal string Title, Snippet;
		internal bool InfoWindowShown;

		public void ShowInfoWindow () => InfoWindowShown = true;
	}
}
