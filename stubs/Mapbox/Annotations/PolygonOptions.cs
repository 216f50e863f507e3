// Stand-in for the Mapbox SDK's PolygonOptions and PolylineOptions: each builds the one shape it holds.
using System.Collections;
using Android.Runtime;
using Mapbox.Geometry;

namespace Mapbox.Annotations
{
	[Register ("com/mapbox/mapboxsdk/annotations/PolygonOptions", DoNotGenerateAcw = true)]
	public sealed class PolygonOptions : Java.Lang.Object
	{
		public Polygon Polygon { get; } = new Polygon ();

		/// <summary>points holds LatLng items (the app passes a Java.Util.ArrayList).</summary>
		public void AddAll (IEnumerable points)
		{
			foreach (LatLng point in points)
				Polygon.Points.Add (point);
		}

		public void SetAlpha (float alpha) => Polygon.Alpha = alpha;
		public void SetFillColor (int color) => Polygon.FillColor = color;
		public void SetStrokeColor (int color) => Polygon.StrokeColor = color;
	}

	[Register ("com/mapbox/mapboxsdk/annotations/PolylineOptions", DoNotGenerateAcw = true)]
	public sealed class PolylineOptions : Java.Lang.Object
	{
		public Polyline Polyline { get; } = new Polyline ();

		/// <summary>points holds LatLng items (the app passes a Java.Util.ArrayList).</summary>
		public void AddAll (IEnumerable points)
		{
			foreach (LatLng point in points)
				Polyline.Points.Add (point);
		}

		public void SetColor (int color) => Polyline.Color = color;
		public void SetWidth (float width) => Polyline.Width = width;
	}
}
