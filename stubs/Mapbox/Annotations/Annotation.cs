// Stand-in for the Mapbox SDK's com.mapbox.mapboxsdk.annotations Annotation, MultiPoint, Polygon and Polyline: shapes a map keeps.
using System;
using System.Collections;
using System.Collections.Generic;
using Android.Runtime;
using Mapbox.Geometry;
using Mapbox.Maps;

namespace Mapbox.Annotations
{
	[Register ("com/mapbox/mapboxsdk/annotations/Annotation", DoNotGenerateAcw = true)]
	public abstract class Annotation : Java.Lang.Object
	{
		/// <summary>The map the annotation was added to, set by the map.</summary>
		internal MapboxMap map;

		protected Annotation ()
		{
		}

		protected Annotation (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		public long Id { get; set; }

		public void Remove () => map?.RemoveAnnotation (this);
	}

	[Register ("com/mapbox/mapboxsdk/annotations/MultiPoint", DoNotGenerateAcw = true)]
	public abstract class MultiPoint : Annotation
	{
		public IList<LatLng> Points { get; } = new List<LatLng> ();
		public float Alpha { get; internal set; }

		/// <summary>points holds LatLng items (the app passes a Java.Util.ArrayList).</summary>
		internal void AddAll (IEnumerable points)
		{
			foreach (LatLng point in points)
				Points.Add (point);
		}
	}

	[Register ("com/mapbox/mapboxsdk/annotations/Polygon", DoNotGenerateAcw = true)]
	public sealed class Polygon : MultiPoint
	{
		internal Polygon ()
		{
		}

		public int FillColor { get; internal set; }
		public int StrokeColor { get; internal set; }
	}

	[Register ("com/mapbox/mapboxsdk/annotations/Polyline", DoNotGenerateAcw = true)]
	public sealed class Polyline : MultiPoint
	{
		internal Polyline ()
		{
		}

		public int Color { get; internal set; }
		public float Width { get; internal set; }
	}
}
