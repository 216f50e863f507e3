// Stand-in for Google Maps' GoogleMap, MapView, MapFragment, UiSettings, CameraUpdate(Factory) and
// MapsInitializer: a map keeps its markers, camera and map type and draws nothing; the host can click a marker,
// an info window or the map.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Gms.Maps.Model;
using Android.OS;
using Android.Runtime;

namespace Android.Gms.Maps
{
	[Register ("com/google/android/gms/maps/GoogleMap", DoNotGenerateAcw = true)]
	public sealed partial class GoogleMap : Java.Lang.Object
	{
		public const int MapTypeNormal = 1, MapTypeSatellite = 2, MapTypeTerrain = 3, MapTypeHybrid = 4;

		internal readonly List<Marker> Markers = new List<Marker> ();
		internal LatLng CameraTarget;
		internal float CameraZoom;

		public int MapType { get; set; } = MapTypeNormal;

		public UiSettings UiSettings { get; } = new UiSettings ();

		public event EventHandler<MarkerClickEventArgs> MarkerClick;
		public event EventHandler<InfoWindowClickEventArgs> InfoWindowClick;
		public event EventHandler<MapClickEventArgs> MapClick;

		public Marker AddMarker (MarkerOptions options)
		{
			var m = new Marker { Position = options.Position, Title = options.Title, Snippet = options.Snippet };
			lock (Markers)
				Markers.Add (m);
			return m;
		}

		public void Clear ()
		{
			lock (Markers)
				Markers.Clear ();
		}

		public void MoveCamera (CameraUpdate update)
		{
			CameraTarget = update.Target ?? CameraTarget;
			CameraZoom = update.Zoom ?? CameraZoom;
		}

		public void SetOnMapLoadedCallback (IOnMapLoadedCallback callback)
		{
			if (callback != null)
				new Handler (Looper.MainLooper).Post (callback.OnMapLoaded);
		}

		internal void ClickMarker (Marker marker)
		{
			var e = new MarkerClickEventArgs (false, marker);
			MarkerClick?.Invoke (this, e);
			if (!e.Handled)
				marker.ShowInfoWindow ();
		}

		internal void ClickInfoWindow (Marker marker) => InfoWindowClick?.Invoke (this, new InfoWindowClickEventArgs (marker));

		internal void ClickMap (LatLng point) => MapClick?.Invoke (this, new MapClickEventArgs (point));

		[Register ("com/google/android/gms/maps/GoogleMap$OnMapLoadedCallback", DoNotGenerateAcw = true)]
		public partial interface IOnMapLoadedCallback : IJavaObject
		{
			void OnMapLoaded ();
		}

		public partial class MarkerClickEventArgs : EventArgs
		{
			public MarkerClickEventArgs (bool handled, Marker marker)
			{
				Handled = handled;
				Marker = marker;
			}

			public bool Handled { get; set; }
			public Marker Marker { get; }
		}

		public partial class InfoWindowClickEventArgs : EventArgs
		{
			public InfoWindowClickEventArgs (Marker marker) { Marker = marker; }
			public Marker Marker { get; }
		}

		public partial class MapClickEventArgs : EventArgs
		{
			public MapClickEventArgs (LatLng point) { Point = point; }
			public LatLng Point { get; }
		}
	}

	[Register ("com/google/android/gms/maps/UiSettings", DoNotGenerateAcw = true)]
	public sealed partial class UiSettings : Java.Lang.Object
	{
		public bool CompassEnabled { get; set; }
		public bool ZoomControlsEnabled { get; set; }
	}

	[Register ("com/google/android/gms/maps/CameraUpdate", DoNotGenerateAcw = true)]
	public sealed partial class CameraUpdate : Java.Lang.Object
	{
		internal LatLng Target;
		internal float? Zoom;
	}

	[Register ("com/google/android/gms/maps/CameraUpdateFactory", DoNotGenerateAcw = true)]
	public sealed partial class CameraUpdateFactory : Java.Lang.Object
	{
		public static CameraUpdate NewCameraPosition (CameraPosition cameraPosition) =>
			new CameraUpdate { Target = cameraPosition.Target, Zoom = cameraPosition.Zoom };

		public static CameraUpdate NewLatLngBounds (LatLngBounds bounds, int padding) => new CameraUpdate { Target = bounds.Center };

		public static CameraUpdate NewLatLngZoom (LatLng latLng, float zoom) => new CameraUpdate { Target = latLng, Zoom = zoom };
	}

	[Register ("com/google/android/gms/maps/MapsInitializer", DoNotGenerateAcw = true)]
	public sealed partial class MapsInitializer : Java.Lang.Object
	{
		public static void Initialize (Context context) { }
	}

	[Register ("com/google/android/gms/maps/MapView", DoNotGenerateAcw = true)]
	public partial class MapView : Android.Widget.FrameLayout
	{
		public MapView (Context context) : base (context) { }

		public GoogleMap Map { get; private set; }

		public void OnCreate (Bundle savedInstanceState) => Map ??= new GoogleMap ();
		public void OnResume () { }
		public void OnPause () { }
		public void OnDestroy () { }
		public void OnLowMemory () { }
		public void OnSaveInstanceState (Bundle outState) { }

		/// <summary>On the screen text: the markers the map shows, a line each.</summary>
		internal override void DescribeChildren (System.Text.StringBuilder into, int indent)
		{
			base.DescribeChildren (into, indent);
			if (Map != null)
				lock (Map.Markers)
					foreach (var m in Map.Markers)
						into.Append (' ', indent * 2).Append ("marker \"").Append (m.Title).Append ("\" ")
							.Append (string.Format (System.Globalization.CultureInfo.InvariantCulture, "{0:0.####},{1:0.####}", m.Position.Latitude, m.Position.Longitude))
							.AppendLine (m.InfoWindowShown ? " (info window)" : "");
		}
	}

	[Register ("com/google/android/gms/maps/MapFragment", DoNotGenerateAcw = true)]
	public partial class MapFragment : Android.App.Fragment
	{
		public GoogleMap Map { get; private set; }

		public override void OnCreate (Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);
			Map ??= new GoogleMap ();
		}
	}
}
