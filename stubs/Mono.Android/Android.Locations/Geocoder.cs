// Stand-in for Android's android.location.Geocoder and Address: every position resolves to the address of the
// device settings ("address").
using System.Collections.Generic;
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
			Task.FromResult<IList<Address>> (string.IsNullOrEmpty (DeviceSettings.Get ("address")) || maxResults < 1 ? new List<Address> ()
				: new List<Address> { new Address { lines = DeviceSettings.Get ("address").Split (';') } });
	}

	[Register ("android/location/Address", DoNotGenerateAcw = true)]
	public partial class Address : Java.Lang.Object, Android.OS.IParcelable
	{
		internal string[] lines;

		public int MaxAddressLineIndex => lines.Length - 1;

		public string GetAddressLine (int index) => index >= 0 && index < lines.Length ? lines [index] : null;
	}
}
