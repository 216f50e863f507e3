// Stand-in for the members of the Mapbox SDK's com.mapbox.mapboxsdk.maps.MapboxMap that the bound class lacks: a map that keeps what the app puts on it (markers, polygons, camera, style, own location) and draws nothing.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Java.Interop;
using Mapbox.Annotations;
using Mapbox.Camera;
using Mapbox.Geometry;

namespace Mapbox.Maps
{
	public partial class MapboxMap
	{
		readonly MapView mapView;
		readonly List<Annotation> annotations = new List<Annotation> ();
		long lastId;
		IOnMapClickListener mapClickListener;
		IOnMarkerClickListener markerClickListener;

		internal MapboxMap (MapView mapView)
		{
			this.mapView = mapView;
		}

		public string StyleUrl { get; set; }
		public bool MyLocationEnabled { get; set; }
		/// <summary>The device's position fix; the host sets it.</summary>
		public Android.Locations.Location MyLocation { get; internal set; }
		public CameraPosition CameraPosition { get; private set; }
		/// <summary>A new list on each call, as in Java: removing from it leaves the map as it is.</summary>
		public IList<Marker> Markers => annotations.OfType<Marker> ().ToList ();
		public IList<Polygon> Polygons => annotations.OfType<Polygon> ().ToList ();

		public Marker AddMarker (BaseMarkerOptions markerOptions) => Add (new Marker (markerOptions));
		public IList<Marker> AddMarkers (IList<BaseMarkerOptions> markerOptionsList) => markerOptionsList.Select (AddMarker).ToList ();
		public Polygon AddPolygon (PolygonOptions polygonOptions) => Add (polygonOptions.Polygon);

		T Add<T> (T annotation) where T : Annotation
		{
			annotation.Id = ++lastId;
			annotation.map = this;
			annotations.Add (annotation);
			return annotation;
		}

		internal void RemoveAnnotation (Annotation annotation)
		{
			annotations.Remove (annotation);
			annotation.map = null;
		}

		public void AnimateCamera (ICameraUpdate update) => CameraPosition = update.GetCameraPosition (this);
		public void AnimateCamera (ICameraUpdate update, int durationMs) => AnimateCamera (update);
		public void Invalidate () { }

		internal void SelectMarker (Marker marker) => marker.ShowInfoWindow (this, mapView);
		internal void DeselectMarker (Marker marker) => marker.HideInfoWindow ();

		// Taps on the map, its markers and their info windows: the host performs them, and the map answers as Java's does.

		internal void PerformMapClick (LatLng point) => mapClickListener?.OnMapClick (point);

		internal void PerformMarkerClick (Marker marker)
		{
			if (markerClickListener?.OnMarkerClick (marker) != true)
				SelectMarker (marker);
		}

		internal void PerformInfoWindowClick (Marker marker)
		{
			if (OnInfoWindowClickListener?.OnInfoWindowClick (marker) != true)
				marker.HideInfoWindow ();
		}

		internal void PerformInfoWindowLongClick (Marker marker) => OnInfoWindowLongClickListener?.OnInfoWindowLongClick (marker);

		public void SetOnMapClickListener (IOnMapClickListener listener) => mapClickListener = listener;
		public void SetOnMarkerClickListener (IOnMarkerClickListener listener) => markerClickListener = listener;
		public IOnInfoWindowClickListener OnInfoWindowClickListener { get; set; }
		public IOnInfoWindowLongClickListener OnInfoWindowLongClickListener { get; set; }

		public event EventHandler<MapClickEventArgs> MapClick {
			add => EventHelper.AddEventHandler<IOnMapClickListener, IOnMapClickListenerImplementor> (ref weak_implementor_SetOnMapClickListener,
				() => new IOnMapClickListenerImplementor (this), SetOnMapClickListener, h => h.Handler += value);
			remove => EventHelper.RemoveEventHandler<IOnMapClickListener, IOnMapClickListenerImplementor> (ref weak_implementor_SetOnMapClickListener,
				IOnMapClickListenerImplementor.__IsEmpty, v => SetOnMapClickListener (null), h => h.Handler -= value);
		}

		public event EventHandler<MarkerClickEventArgs> MarkerClick {
			add => EventHelper.AddEventHandler<IOnMarkerClickListener, IOnMarkerClickListenerImplementor> (ref weak_implementor_SetOnMarkerClickListener,
				() => new IOnMarkerClickListenerImplementor (this), SetOnMarkerClickListener, h => h.Handler += value);
			remove => EventHelper.RemoveEventHandler<IOnMarkerClickListener, IOnMarkerClickListenerImplementor> (ref weak_implementor_SetOnMarkerClickListener,
				IOnMarkerClickListenerImplementor.__IsEmpty, v => SetOnMarkerClickListener (null), h => h.Handler -= value);
		}

		public event EventHandler<InfoWindowClickEventArgs> InfoWindowClick {
			add => EventHelper.AddEventHandler<IOnInfoWindowClickListener, IOnInfoWindowClickListenerImplementor> (ref weak_implementor___SetOnInfoWindowClickListener,
				() => new IOnInfoWindowClickListenerImplementor (this), v => OnInfoWindowClickListener = v, h => h.Handler += value);
			remove => EventHelper.RemoveEventHandler<IOnInfoWindowClickListener, IOnInfoWindowClickListenerImplementor> (ref weak_implementor___SetOnInfoWindowClickListener,
				IOnInfoWindowClickListenerImplementor.__IsEmpty, v => OnInfoWindowClickListener = null, h => h.Handler -= value);
		}

		public event EventHandler<InfoWindowLongClickEventArgs> InfoWindowLongClick {
			add => EventHelper.AddEventHandler<IOnInfoWindowLongClickListener, IOnInfoWindowLongClickListenerImplementor> (ref weak_implementor___SetOnInfoWindowLongClickListener,
				() => new IOnInfoWindowLongClickListenerImplementor (this), v => OnInfoWindowLongClickListener = v, h => h.Handler += value);
			remove => EventHelper.RemoveEventHandler<IOnInfoWindowLongClickListener, IOnInfoWindowLongClickListenerImplementor> (ref weak_implementor___SetOnInfoWindowLongClickListener,
				IOnInfoWindowLongClickListenerImplementor.__IsEmpty, v => OnInfoWindowLongClickListener = null, h => h.Handler -= value);
		}

		[Register ("com/mapbox/mapboxsdk/maps/MapboxMap$MarkerViewAdapter", DoNotGenerateAcw = true)]
		public abstract class MarkerViewAdapter : Java.Lang.Object
		{
			protected MarkerViewAdapter (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			public MarkerViewAdapter (Context context)
			{
			}

			public abstract View GetView (MarkerView marker, View convertView, ViewGroup parent);

			/// <summary>True lets the map select the marker as well.</summary>
			public virtual bool OnSelect (MarkerView marker, View convertView, bool reselectionFromRecycling) => true;

			public virtual void OnDeselect (MarkerView marker, View convertView) { }
		}

		// Listeners, and the implementors behind the events (as a binding generates them).

		public interface IOnMapClickListener : IJavaObject
		{
			void OnMapClick (LatLng point);
		}

		public interface IOnMarkerClickListener : IJavaObject
		{
			bool OnMarkerClick (Marker marker);
		}

		public interface IOnInfoWindowClickListener : IJavaObject
		{
			bool OnInfoWindowClick (Marker marker);
		}

		public interface IOnInfoWindowLongClickListener : IJavaObject
		{
			void OnInfoWindowLongClick (Marker marker);
		}

		public interface IOnMarkerViewClickListener : IJavaObject
		{
			bool OnMarkerClick (Marker marker, View view, MarkerViewAdapter adapter);
		}

		/// <summary>Raises its Handler with the object that owns the event as sender.</summary>
		internal abstract class Implementor<TArgs> : Java.Lang.Object where TArgs : EventArgs
		{
			readonly object sender;
			public EventHandler<TArgs> Handler;

			protected Implementor (object sender)
			{
				this.sender = sender;
			}

			protected TArgs Raise (TArgs e)
			{
				Handler?.Invoke (sender, e);
				return e;
			}

			internal static bool __IsEmpty (Implementor<TArgs> value) => value.Handler == null;
		}

		internal sealed class IOnMapClickListenerImplementor : Implementor<MapClickEventArgs>, IOnMapClickListener
		{
			public IOnMapClickListenerImplementor (object sender) : base (sender) { }
			public void OnMapClick (LatLng point) => Raise (new MapClickEventArgs (point));
		}

		internal sealed class IOnMarkerClickListenerImplementor : Implementor<MarkerClickEventArgs>, IOnMarkerClickListener
		{
			public IOnMarkerClickListenerImplementor (object sender) : base (sender) { }
			public bool OnMarkerClick (Marker marker) => Raise (new MarkerClickEventArgs (true, marker)).Handled;
		}

		internal sealed class IOnInfoWindowClickListenerImplementor : Implementor<InfoWindowClickEventArgs>, IOnInfoWindowClickListener
		{
			public IOnInfoWindowClickListenerImplementor (object sender) : base (sender) { }
			public bool OnInfoWindowClick (Marker marker) => Raise (new InfoWindowClickEventArgs (true, marker)).Handled;
		}

		internal sealed class IOnInfoWindowLongClickListenerImplementor : Implementor<InfoWindowLongClickEventArgs>, IOnInfoWindowLongClickListener
		{
			public IOnInfoWindowLongClickListenerImplementor (object sender) : base (sender) { }
			public void OnInfoWindowLongClick (Marker marker) => Raise (new InfoWindowLongClickEventArgs (marker));
		}

		internal sealed class IOnMarkerViewClickListenerImplementor : Implementor<MarkerViewClickEventArgs>, IOnMarkerViewClickListener
		{
			public IOnMarkerViewClickListenerImplementor (object sender) : base (sender) { }
			public bool OnMarkerClick (Marker marker, View view, MarkerViewAdapter adapter) =>
				Raise (new MarkerViewClickEventArgs (true, marker, view, adapter)).Handled;
		}

		public class MapClickEventArgs : EventArgs
		{
			public MapClickEventArgs (LatLng point) { Point = point; }
			public LatLng Point { get; }
		}

		/// <summary>Handled starts true, as in generated bindings: a handler that leaves it so takes over the click.</summary>
		public class MarkerClickEventArgs : EventArgs
		{
			public MarkerClickEventArgs (bool handled, Marker marker) { Handled = handled; Marker = marker; }
			public bool Handled { get; set; }
			public Marker Marker { get; }
		}

		public class InfoWindowClickEventArgs : EventArgs
		{
			public InfoWindowClickEventArgs (bool handled, Marker marker) { Handled = handled; Marker = marker; }
			public bool Handled { get; set; }
			public Marker Marker { get; }
		}

		public class InfoWindowLongClickEventArgs : EventArgs
		{
			public InfoWindowLongClickEventArgs (Marker marker) { Marker = marker; }
			public Marker Marker { get; }
		}

		public class MarkerViewClickEventArgs : EventArgs
		{
			public MarkerViewClickEventArgs (bool handled, Marker marker, View view, MarkerViewAdapter adapter)
			{
				Handled = handled;
				Marker = marker;
				View = view;
				Adapter = adapter;
			}

			public bool Handled { get; set; }
			public Marker Marker { get; }
			public View View { get; }
			public MarkerViewAdapter Adapter { get; }
		}
	}
}
