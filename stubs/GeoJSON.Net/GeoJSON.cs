// Stand-in for GeoJSON.Net: FeatureCollection, Feature and the Point, LineString, MultiLineString and Polygon
// geometries with their coordinates, as Newtonsoft.Json reads them from GeoJSON text.
using System;
using System.Collections.Generic;
using System.Linq;
using GeoJSON.Net.Geometry;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GeoJSON.Net
{
	public enum GeoJSONObjectType { Point, MultiPoint, LineString, MultiLineString, Polygon, MultiPolygon, GeometryCollection, Feature, FeatureCollection }
}

namespace GeoJSON.Net.Geometry
{
	public interface IPosition
	{
		double Latitude { get; }
		double Longitude { get; }
	}

	public class GeographicPosition : IPosition
	{
		public GeographicPosition (double latitude, double longitude)
		{
			Latitude = latitude;
			Longitude = longitude;
		}

		public double Latitude { get; }
		public double Longitude { get; }
	}

	[JsonConverter (typeof (GeometryConverter))]
	public interface IGeometryObject
	{
		GeoJSONObjectType Type { get; }
	}

	public class Point : IGeometryObject
	{
		public Point (IPosition coordinates) { Coordinates = coordinates; }
		public GeoJSONObjectType Type => GeoJSONObjectType.Point;
		public IPosition Coordinates { get; }
	}

	public class LineString : IGeometryObject
	{
		public LineString (IEnumerable<IPosition> coordinates) { Coordinates = coordinates.ToList (); }
		public GeoJSONObjectType Type => GeoJSONObjectType.LineString;
		public List<IPosition> Coordinates { get; }
	}

	public class MultiLineString : IGeometryObject
	{
		public MultiLineString (IEnumerable<LineString> coordinates) { Coordinates = coordinates.ToList (); }
		public GeoJSONObjectType Type => GeoJSONObjectType.MultiLineString;
		public List<LineString> Coordinates { get; }
	}

	public class Polygon : IGeometryObject
	{
		public Polygon (IEnumerable<LineString> coordinates) { Coordinates = coordinates.ToList (); }
		public GeoJSONObjectType Type => GeoJSONObjectType.Polygon;
		public List<LineString> Coordinates { get; }
	}

	/// <summary>Reads a GeoJSON geometry object by its "type"; other geometry types read as null.</summary>
	public class GeometryConverter : JsonConverter
	{
		public override bool CanConvert (Type objectType) => typeof (IGeometryObject).IsAssignableFrom (objectType);

		public override bool CanWrite => false;

		public override void WriteJson (JsonWriter writer, object value, JsonSerializer serializer) => throw new NotSupportedException ();

		public override object ReadJson (JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			if (reader.TokenType == JsonToken.Null)
				return null;
			var o = JObject.Load (reader);
			var c = o ["coordinates"];
			return (string) o ["type"] switch {
				"Point" => new Point (Position (c)),
				"LineString" => Line (c),
				"MultiLineString" => new MultiLineString (c.Select (Line)),
				"Polygon" => new Polygon (c.Select (Line)),
				_ => null,
			};
		}

		static IPosition Position (JToken c) => new GeographicPosition ((double) c [1], (double) c [0]);

		static LineString Line (JToken c) => new LineString (c.Select (Position));
	}
}

namespace GeoJSON.Net.Feature
{
	public class Feature
	{
		[JsonConstructor]
		public Feature (IGeometryObject geometry, Dictionary<string, object> properties = null, string id = null)
		{
			Geometry = geometry;
			Properties = properties ?? new Dictionary<string, object> ();
			Id = id;
		}

		public GeoJSONObjectType Type => GeoJSONObjectType.Feature;
		public string Id { get; }
		public IGeometryObject Geometry { get; }
		public Dictionary<string, object> Properties { get; }
	}

	public class FeatureCollection
	{
		public FeatureCollection () { }
		public FeatureCollection (List<Feature> features) { Features = features; }

		public GeoJSONObjectType Type => GeoJSONObjectType.FeatureCollection;
		public List<Feature> Features { get; set; } = new List<Feature> ();
	}
}
