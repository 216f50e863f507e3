// Stand-in for the Mapbox SDK's com.mapbox.mapboxsdk.MapboxAccountManager: keeps the access token it is started with.
using Android.Content;
using Android.Runtime;

namespace Mapbox
{
	[Register ("com/mapbox/mapboxsdk/MapboxAccountManager", DoNotGenerateAcw = true)]
	public sealed class MapboxAccountManager : Java.Lang.Object
	{
		MapboxAccountManager (string accessToken)
		{
			AccessToken = accessToken;
		}

		public string AccessToken { get; }

		public static MapboxAccountManager Start (Context context, string accessToken) => new MapboxAccountManager (accessToken);
	}
}
