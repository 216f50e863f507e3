// Stand-in for the Mapbox SDK's PolygonOptions and PolylineOptions: each builds the one shape it holds.
using System.Collections;
using Android.Runtime;

namespace Mapbox.Annotations
{
	[Register ("com/mapbox/mapboxsdk/annotations/PolygonOptions", DoNotGenerateAcw = true)]
	public sealed class PolygonOptions : Java.Lang.Object
	{
		public Polygon Polygon { get; } = new Polygon ();

		public void AddAll (IEnumerable points) => Polygon.AddAll (points);

		public void SetAlpha (float alpha) => Polygon.Alpha = alpha;
		public void SetFillColor (int color) => Polygon.FillColor = color;
		public void SetStrokeColor (int color) => Polygon.StrokeColor = color;
	}

	[Register ("com/mapbox/mapboxsdk/annotations/PolylineOptions", DoNotGenerateAcw = true)]
	public sealed class PolylineOptions : Java.Lang.Object
	{
		public Polyline Polyline { get; } = new Polyline ();

		public void AddAll (IEnumerable points) => Polyline.AddAll (points);

		public void SetColor (int color) => Polyline.Color = color;
		public void SetWidth (float width) => Polyline.Width = width;
	}
}
