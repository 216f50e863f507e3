/*
 * Holds one geographic point with optional id, accuracy, altitude and timestamp, written to XML
 * with x as Longitude and y as Latitude. Every constructor that takes coordinates receives
 * latitude first and stores it swapped into y, with longitude in x, which is the order GeoFence
 * reads them in.
 */
using System;
using System.Xml;
using System.Xml.Serialization;


namespace TeltaLix
{
	public class Coordinate
	{
		[System.Xml.Serialization.XmlElement("Longitude")]
		public double x;
		[System.Xml.Serialization.XmlElement("Latitude")]
		public double y;
		public string id;
		public double vaccuracy;
		public double haccuracy;
		public double altitude;
		DateTime timestamp;

		public Coordinate() {}

		public Coordinate(double _lat, double _long, double _vaccuracy, double _haccuracy, double _altitude, string _timestamp)
		{
			// Arguments arrive latitude-first but x keeps longitude, so (59.3, 18.0) gives x =
			// 18.0 and y = 59.3.
			x = _long;
			y = _lat;
			vaccuracy = _vaccuracy;
			haccuracy = _haccuracy;
			altitude = _altitude;
			try
			{
				// Text that does not parse leaves timestamp at DateTime.MinValue.
				DateTime.TryParse(_timestamp, out timestamp);
			}
			catch (Exception e)
			{
				Cybebex.Logging.WriteLogEntry(e, "Coordinate", 0, true);
			}
		}

		public Coordinate(double _lat, double _long, double _vaccuracy, double _haccuracy, double _altitude, DateTime _timestamp)
		{
			x = _long;
			y = _lat;
			vaccuracy = _vaccuracy;
			haccuracy = _haccuracy;
			altitude = _altitude;
			timestamp = _timestamp;
		}

		public Coordinate(double _lat, double _long)
		{
			x = _long;
			y = _lat;
		}
		public Coordinate(double _lat, double _long, string _id)
		{
			x = _long;
			y = _lat;
			id = _id;
		}
	}
}
