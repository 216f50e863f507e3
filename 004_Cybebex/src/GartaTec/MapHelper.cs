using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Cybebex;
using GeoJSON.Net.Feature;
using GeoJSON.Net.Geometry;
using MightyLittleGeodesy.Positions;
using Newtonsoft.Json;
using TeltaLix;
using UserStatus = TeltaLix.MobComm.UserStatus;

namespace GartaTec
{
    /// <summary>
    /// Positions of the users for the maps (Google Maps, Mapbox and the web map).
    /// </summary>
    public static class MapHelper
    {
        public enum MapProvider
        {
            GoogleMaps = CybebexMapProvider.DEFAULT,
            MapBox = CybebexMapProvider.MAPBOX
        }

        public class MapCollegueData
        {
            public UserStatus us;
            public double gpslat;
            public double gpslong;
        }

        public static bool ValidLocation(UserStatus us)
        {
            double lat = 0, lng = 0;
            return ValidLocation(us, ref lat, ref lng);
        }

        /// <summary>
        /// A position is valid when both coordinates are numbers in range and not both 0.
        /// </summary>
        public static bool ValidLocation(UserStatus us, ref double lat, ref double lng)
        {
            if (us == null || string.IsNullOrWhiteSpace(us.gpslat) || string.IsNullOrWhiteSpace(us.gpslong))
                return false;
            if (!double.TryParse(us.gpslat.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out lat)
                || !double.TryParse(us.gpslong.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out lng))
                return false;
            return Math.Abs(lat) <= 90 && Math.Abs(lng) <= 180 && (lat != 0 || lng != 0);
        }

        public static List<MapCollegueData> GetCollegueswithCoordinates(bool includeme)
        {
            return GetCollegues(includeme, u => true);
        }

        /// <summary>The users with a position who take part in the session.</summary>
        public static List<MapCollegueData> GetCollegueswithCoordinatesSession(bool includeme, int sessionid, int sessiontype)
        {
            return GetCollegues(includeme, u => u.Sessions != null && u.Sessions.InSession(sessionid, sessiontype));
        }

        static List<MapCollegueData> GetCollegues(bool includeme, Func<UserStatus, bool> take)
        {
            var users = StatusDataHandler.colleguesstatus != null ? StatusDataHandler.colleguesstatus.ToList() : new List<UserStatus>();
            if (includeme && StatusDataHandler.myuserstatus != null)
                users.Insert(0, StatusDataHandler.myuserstatus);
            var ret = new List<MapCollegueData>();
            foreach (UserStatus us in users)
            {
                double lat = 0, lng = 0;
                if (ValidLocation(us, ref lat, ref lng) && take(us))
                    ret.Add(new MapCollegueData { us = us, gpslat = lat, gpslong = lng });
            }
            return ret;
        }

        /// <summary>A UTC time stamp ("yyyy-MM-dd HH:mm:ss") in local time; other text as it is.</summary>
        public static string toLocalTime(string timestamp)
        {
            DateTime t;
            if (DateTime.TryParse(timestamp, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out t))
                return t.ToLocalTime().ToString("yyyy-MM-dd HH:mm");
            return timestamp;
        }

        /// <summary>
        /// A Google static map with a marker for every user with a position.
        /// </summary>
        public static string GoogleMapsWebUrlMultipleStatus(UserStatuses users, ref bool positionsoundavailable)
        {
            string url = "https://maps.googleapis.com/maps/api/staticmap?size=640x640";
            positionsoundavailable = false;
            foreach (UserStatus us in users.ToList())
            {
                double lat = 0, lng = 0;
                if (!ValidLocation(us, ref lat, ref lng))
                    continue;
                positionsoundavailable = true;
                url += "&markers=" + Uri.EscapeDataString("label:" + (us.Name ?? "?").Substring(0, Math.Min(1, (us.Name ?? "?").Length)).ToUpper() + "|"
                    + lat.ToString(CultureInfo.InvariantCulture) + "," + lng.ToString(CultureInfo.InvariantCulture));
            }
            return url;
        }

        /// <summary>
        /// Reads a GeoJSON feature collection from the file in the app storage (where the
        /// configuration is unpacked) and hands it to done; nothing is called when it is missing.
        /// </summary>
        public static void GetJsonOverlays(Action<FeatureCollection> done, string fileName)
        {
            try
            {
                if (AppSettings.isoStorage.FileExists(fileName))
                    using (var sr = new StreamReader(AppSettings.isoStorage.OpenFile(fileName, FileMode.Open)))
                        done(JsonConvert.DeserializeObject<FeatureCollection>(sr.ReadToEnd()));
            }
            catch (Exception e)
            {
                Logging.WriteLogEntry(e, "MapHelper.GetJsonOverlays");
            }
        }

        /// <summary>
        /// The position, or null when geofences are given and it lies outside all of them.
        /// </summary>
        public static WGS84Position RealCoordinates(IPosition position, GeoFences geofences)
        {
            var ids = new List<int>();
            if (geofences != null && geofences.Count > 0
                && !geofences.CoordinateInsideGeoFences(new Coordinate { x = position.Longitude, y = position.Latitude }, ref ids))
                return null;
            return new WGS84Position(position.Latitude, position.Longitude);
        }

        /// <summary>The positions, or null when one of them lies outside the geofences.</summary>
        public static List<WGS84Position> RealCoordinates(IEnumerable<IPosition> positions, GeoFences geofences)
        {
            var ret = positions.Select(p => RealCoordinates(p, geofences)).ToList();
            return ret.Contains(null) ? null : ret;
        }

        /// <summary>
        /// The street addresses found for the users, kept between runs (AppSettings.SaveMapGeoData).
        /// </summary>
        public static class GeoHelper
        {
            public class UserCoordinate
            {
                public string userid;
                public double lat;
                public double lng;
                public string locationtext;
            }

            public static List<UserCoordinate> userCoordinates = new List<UserCoordinate>();

            /// <summary>
            /// False (and the stored address in locationtext) when the user has not moved more
            /// than about 50 m since the last lookup.
            /// </summary>
            public static bool ShouldUpdate(string userid, double lat, double lng, ref string locationtext)
            {
                UserCoordinate uc = Find(userid);
                if (uc == null || Math.Abs(uc.lat - lat) > 0.0005 || Math.Abs(uc.lng - lng) > 0.0005)
                    return true;
                locationtext = uc.locationtext;
                return false;
            }

            /// <summary>
            /// The address of the position from the device's geocoder (else the coordinates as
            /// text), remembered for the user.
            /// </summary>
            public static async Task<string> GetStreetAdressAsync(string userid, double lat, double lng)
            {
                string text = lat.ToString("0.00000", CultureInfo.InvariantCulture) + ", " + lng.ToString("0.00000", CultureInfo.InvariantCulture);
                var found = await new Android.Locations.Geocoder(Android.App.Application.Context).GetFromLocationAsync(lat, lng, 1);
                if (found != null && found.Count > 0 && found[0].MaxAddressLineIndex >= 0)
                    text = found[0].GetAddressLine(0);
                lock (userCoordinates)
                {
                    userCoordinates.RemoveAll(u => u.userid == userid);
                    userCoordinates.Add(new UserCoordinate { userid = userid, lat = lat, lng = lng, locationtext = text });
                }
                return text;
            }

            static UserCoordinate Find(string userid)
            {
                if (userCoordinates == null)
                    userCoordinates = new List<UserCoordinate>();
                lock (userCoordinates)
                    return userCoordinates.FirstOrDefault(u => u.userid == userid);
            }
        }
    }
}
