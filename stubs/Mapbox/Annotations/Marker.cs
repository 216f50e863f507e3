// Stand-in for the Mapbox SDK's Marker, MarkerView, InfoWindow, BaseMarkerOptions and MarkerOptions: a marker keeps what its options gave it.
using System;
using Android.Runtime;
using Android.Views;
using Mapbox.Geometry;
using Mapbox.Maps;

namespace Mapbox.Annotations
{
	[Register ("com/mapbox/mapboxsdk/annotations/Marker", DoNotGenerateAcw = true)]
	public class Marker : Annotation
	{
		InfoWindow infoWindow;

		public Marker (BaseMarkerOptions baseMarkerOptions)
		{
			Position = baseMarkerOptions.position;
			Title = baseMarkerOptions.title;
			Snippet = baseMarkerOptions.snippet;
			Icon = baseMarkerOptions.icon;
		}

		protected Marker (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		public LatLng Position { get; }
		public string Title { get; }
		public string Snippet { get; }
		public Icon Icon { get; }
		public bool IsInfoWindowShown { get; private set; }

		public InfoWindow ShowInfoWindow (MapboxMap mapboxMap, MapView mapView)
		{
			infoWindow ??= new InfoWindow (new View (mapView?.context));
			IsInfoWindowShown = true;
			return infoWindow;
		}

		public void HideInfoWindow () => IsInfoWindowShown = false;
	}

	[Register ("com/mapbox/mapboxsdk/annotations/MarkerView", DoNotGenerateAcw = true)]
	public class MarkerView : Marker
	{
		protected MarkerView (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		public bool Selected { get; internal set; }
	}

	[Register ("com/mapbox/mapboxsdk/annotations/InfoWindow", DoNotGenerateAcw = true)]
	public class InfoWindow : Java.Lang.Object
	{
		internal InfoWindow (View view)
		{
			View = view;
		}

		public View View { get; }
	}

	[Register ("com/mapbox/mapboxsdk/annotations/BaseMarkerOptions", DoNotGenerateAcw = true)]
	public abstract class BaseMarkerOptions : Java.Lang.Object
	{
		internal LatLng position;
		internal string title, snippet;
		internal Icon icon;

		public void SetPosition (LatLng position) => this.position = position;
		public void SetTitle (string title) => this.title = title;
		public void SetSnippet (string snippet) => this.snippet = snippet;
		public void SetIcon (Icon icon) => this.icon = icon;
	}

	[Register ("com/mapbox/mapboxsdk/annotations/MarkerOptions", DoNotGenerateAcw = true)]
	public sealed class MarkerOptions : BaseMarkerOptions
	{
	}
}
