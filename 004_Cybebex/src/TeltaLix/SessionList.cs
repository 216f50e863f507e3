/*
 * Caches the last street address per user id so a new address only needs fetching when the user's
 * position changes. Callers ask ShouldUpdate first, which hands back the cached address when
 * latitude and longitude match. After fetching, they call UpdateStreetAdress, which stores the
 * address and adds the user entry the first time.
 */
using System.Collections.Generic;

namespace TeltaLix
{   
	public class UserGeoCode
	{
		public double latitude;
		public double longitude;
		public string adress;
		public string userid;

		public UserGeoCode()
		{

		}
		public UserGeoCode(string _userid, double _latitude, double _longitude, string _adress)
		{
			userid = _userid;
			latitude = _latitude;
			longitude = _longitude;
			adress = _adress;
		}
	}

	public class UserGeoCodes : List<TeltaLix.UserGeoCode>
	{
		object Sync = new object ();

		/// <summary>
		/// Linear scan returning the first entry whose userid equals the argument, or null.
		/// </summary>
		UserGeoCode GetGeoCode(string userid)
		{
			lock (Sync) {
				foreach (var it in this) {

					if (it.userid.Equals (userid))
						return it;
				}
			}
			return null;
		}

		internal bool ShouldUpdate(string userid, double latitude, double longitude, ref string adress)
		{
			Cybebex.Logging.WriteLogEntry ("ShouldUpdate " + userid + " " + latitude + " " + longitude + " " + adress, 0, true);

			UserGeoCode g = GetGeoCode (userid);
			if (g != null) {
				lock (Sync) {
					// Compares the string forms of the doubles, so values that format identically
					// count as the same position.
					if (g.latitude.ToString ().Equals (latitude.ToString ()) && g.longitude.ToString ().Equals (longitude.ToString ())) { 
						adress = g.adress;
						Cybebex.Logging.WriteLogEntry ("ShouldUpdate new Adress " + userid + " " + latitude + " " + longitude + " " + adress, 0, true);

						return false;
					}
					// Records the new position but keeps the old address until UpdateStreetAdress
					// replaces it.
					g.latitude = latitude;
					g.longitude = longitude;
				}
			}
			// An unknown user also gets true; the entry is only created later by
			// UpdateStreetAdress.
			return true;
		}

		internal void UpdateStreetAdress(string userid, double latitude, double longitude, string adress)
		{
			UserGeoCode g = GetGeoCode (userid);
			if (g != null) {
				lock (Sync) {
					// Latitude and longitude were already updated by ShouldUpdate, so only the
					// address changes here.
					g.adress = adress;
				}
			} else {
				lock (Sync) {
					Add (new UserGeoCode (userid, latitude, longitude, adress));
				}
			}
		}
	}
}
