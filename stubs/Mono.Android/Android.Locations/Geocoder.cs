// Stand-in for Android's android.location.Geocoder and Address: a position resolves to the nearest of the places that
// the device settings list ("places" = "lat,lon address;..."), and to none when no place lies within a kilometre.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Runtime;

namespace Android.Locations
{
	[Register ("android/location/Geocoder", DoNotGenerateAcw = true)]
	public sealed partial class Geocoder : Java.Lang.Object
	{
		public Geocoder (Context context) { }

		public Task<IList<Address>> GetFromLocationAsync (double latitude, double longitude, int maxResults) =>
			Task.FromResult<IList<Address>> ((DeviceSettings.Get ("places") ?? "").Split (';', StringSplitOptions.RemoveEmptyEntries)
				.Select (place => place.Trim ().Split (' ', 2)).Select (p => (km: Km (p [0].Split (','), latitude, longitude), line: p [1]))
				.Where (p => p.km < 1).OrderBy (p => p.km).Take (maxResults).Select (p => new Address { lines = new [] { p.line } }).ToList ());

		/// <summary>The distance in km from "lat","lon" to the position (near enough flat over a few km).</summary>
		static double Km (string[] at, double latitude, double longitude)
		{
			double dlat = double.Parse (at [0], CultureInfo.InvariantCulture) - latitude;
			double dlon = (double.Parse (at [1], CultureInfo.InvariantCulture) - longitude) * Math.Cos (latitude * Math.PI / 180);
			return 111.2 * Math.Sqrt (dlat * dlat + dlon * dlon);
		}
	}

	[Register ("android/location/Address", DoNotGenerateAcw = true)]
	public partial class Address : Java.Lang.Object, Android.OS.IParcelable
	{
		internal string[] lines;

		public int MaxAddressLineIndex => lines.Length - 1;

		public string GetAddressLine (int index) => index >= 0 && index < lines.Length ? lines [index] : null;
	}
}
