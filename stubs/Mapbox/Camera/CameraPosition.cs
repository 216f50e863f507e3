// Stand-in for the Mapbox SDK's com.mapbox.mapboxsdk.camera CameraPosition, CameraUpdate and CameraUpdateFactory: where the camera looks.
using System;
using Android.Runtime;
using Mapbox.Geometry;
using Mapbox.Maps;

namespace Mapbox.Camera
{
	[Register ("com/mapbox/mapboxsdk/camera/CameraPosition", DoNotGenerateAcw = true)]
	public sealed class CameraPosition : Java.Lang.Object
	{
		internal CameraPosition (LatLng target, double zoom)
		{
			Target = target;
			Zoom = zoom;
		}

		public LatLng Target { get; }
		public double Zoom { get; }

		[Register ("com/mapbox/mapboxsdk/camera/CameraPosition$Builder", DoNotGenerateAcw = true)]
		public class Builder : Java.Lang.Object
		{
			LatLng target;
			double zoom;

			public Builder Target (LatLng location)
			{
				target = location;
				return this;
			}

			public Builder Zoom (double zoom)
			{
				this.zoom = zoom;
				return this;
			}

			public CameraPosition Build () => new CameraPosition (target, zoom);
		}
	}

	public interface ICameraUpdate : IJavaObject
	{
		CameraPosition GetCameraPosition (MapboxMap mapboxMap);
	}

	[Register ("com/mapbox/mapboxsdk/camera/CameraUpdateFactory", DoNotGenerateAcw = true)]
	public sealed class CameraUpdateFactory : Java.Lang.Object
	{
		CameraUpdateFactory ()
		{
		}

		public static ICameraUpdate NewCameraPosition (CameraPosition cameraPosition) => new CameraUpdate (map => cameraPosition);

		/// <summary>There is no viewport to fit the bounds into: the camera goes to their centre and keeps its zoom.</summary>
		public static ICameraUpdate NewLatLngBounds (LatLngBounds bounds, int padding) =>
			new CameraUpdate (map => new CameraPosition (bounds.Center, map.CameraPosition?.Zoom ?? 0));

		sealed class CameraUpdate : Java.Lang.Object, ICameraUpdate
		{
			readonly Func<MapboxMap, CameraPosition> position;

			public CameraUpdate (Func<MapboxMap, CameraPosition> position)
			{
				this.position = position;
			}

			public CameraPosition GetCameraPosition (MapboxMap mapboxMap) => position (mapboxMap);
		}
	}
}
