// Stand-in for the Mapbox SDK's com.mapbox.mapboxsdk.maps.MapView: a map renderer that draws nothing; it hands over the MapboxMap that keeps what the app asks of it.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Mapbox.Maps
{
	[Register ("com/mapbox/mapboxsdk/maps/MapView", DoNotGenerateAcw = true)]
	public class MapView : View
	{
		/// <summary>For the views the map makes (info windows).</summary>
		internal readonly Context context;
		readonly MapboxMap map;

		public MapView (Context context) : base (context)
		{
			this.context = context;
			map = new MapboxMap (this);
		}

		protected MapView (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
			map = new MapboxMap (this);
		}

		public string StyleUrl {
			get => map.StyleUrl;
			set => map.StyleUrl = value;
		}

		/// <summary>The map, for the host's taps on markers.</summary>
		internal MapboxMap Map => map;

		/// <summary>Nothing has to load, so the map is ready at once.</summary>
		public void GetMapAsync (IOnMapReadyCallback callback) => callback.OnMapReady (map);

		public void OnCreate (Bundle savedInstanceState) { }
		public void OnResume () { }
		public void OnPause () { }
		public void OnLowMemory () { }
		public void OnSaveInstanceState (Bundle outState) { }
		public void OnDestroy () { }

		/// <summary>On the screen text: what the map shows, a line each (markers with their info window, polygons).</summary>
		internal override void DescribeChildren (StringBuilder into, int indent)
		{
			static string At (Geometry.LatLng p) => string.Format (CultureInfo.InvariantCulture, "{0:0.####},{1:0.####}", p.Latitude, p.Longitude);
			foreach (var m in map.Markers)
				into.Append (' ', indent * 2).Append ("marker \"").Append (m.Title).Append ("\" ").Append (At (m.Position)).AppendLine (m.IsInfoWindowShown ? " (info window)" : "");
			foreach (var p in map.Polygons)
				into.Append (' ', indent * 2).Append ("polygon ").AppendLine (string.Join (" ", p.Points.Select (At)));
		}
	}

	public interface IOnMapReadyCallback : IJavaObject
	{
		void OnMapReady (MapboxMap mapboxMap);
	}
}
