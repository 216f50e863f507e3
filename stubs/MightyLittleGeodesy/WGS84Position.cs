// Stand-in for MightyLittleGeodesy.Positions: a WGS84 latitude/longitude position.
namespace MightyLittleGeodesy.Positions
{
	public abstract class Position
	{
		public double Latitude { get; set; }
		public double Longitude { get; set; }
	}

	public class WGS84Position : Position
	{
		public WGS84Position () { }

		public WGS84Position (double latitude, double longitude)
		{
			Latitude = latitude;
			Longitude = longitude;
		}
	}
}
