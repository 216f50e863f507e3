// Stand-in for the Mapbox SDK's com.mapbox.mapboxsdk.geometry LatLng and LatLngBounds: plain coordinates.
using System.Collections.Generic;
using System.Linq;
using Android.Runtime;

namespace Mapbox.Geometry
{
	[Register ("com/mapbox/mapboxsdk/geometry/LatLng", DoNotGenerateAcw = true)]
	public class LatLng : Java.Lang.Object
	{
		public LatLng (double latitude, double longitude)
		{
			Latitude = latitude;
			Longitude = longitude;
		}

		public double Latitude { get; }
		public double Longitude { get; }
	}

	[Register ("com/mapbox/mapboxsdk/geometry/LatLngBounds", DoNotGenerateAcw = true)]
	public class LatLngBounds : Java.Lang.Object
	{
		readonly double north, east, south, west;

		LatLngBounds (double north, double east, double south, double west)
		{
			this.north = north;
			this.east = east;
			this.south = south;
			this.west = west;
		}

		public LatLng Center => new LatLng ((north + south) / 2, (east + west) / 2);

		[Register ("com/mapbox/mapboxsdk/geometry/LatLngBounds$Builder", DoNotGenerateAcw = true)]
		public class Builder : Java.Lang.Object
		{
			readonly List<LatLng> points = new List<LatLng> ();

			public Builder Include (LatLng latLng)
			{
				points.Add (latLng);
				return this;
			}

			public LatLngBounds Build () => new LatLngBounds (points.Max (p => p.Latitude), points.Max (p => p.Longitude),
				points.Min (p => p.Latitude), points.Min (p => p.Longitude));
		}
	}
}
