/*
 * Adapts an MLocation source on the main activity to IGetCurrentLocation and turns Android
 * Location fixes into TeltaLix coordinates. The constructor registers LocationChanged as the
 * update callback, initializes the manager and resumes it. Pushed fixes are cached in location and
 * forwarded to LocationUpdated. The pull method prefers MLocation's CurrentLocation and falls back
 * to the last cached fix.
 */
using System;
using TeltaLix;
using Android.Locations;

using GartaTec;

namespace Cybebex
{
	public class GetCurrentLocation: IGetCurrentLocation
	{
		MLocation locationserver;
		Location location;

        public LocationUpdatedDelegate _LocationUpdated;

        public GetCurrentLocation()
		{
			locationserver = new MLocation(AndroidHelpers.mainactivity, LocationChanged, LocationInfoChanged);

			locationserver.InitializeLocationManager();

			locationserver.Resume();
		}

        #region IGetCurrentLocation implementation

        public LocationUpdatedDelegate LocationUpdated
        {
            get
            {
                return _LocationUpdated;
            }
            set
            {
                _LocationUpdated = value;
            }
        }

        public void LocationChanged(Android.Locations.Location location)
		{
			this.location = location;

			if (LocationUpdated != null && location != null) {
				// Accuracy fills both accuracy slots of the Coordinate, and the fix time goes
				// through MConvert.FromUnixTime.
				LocationUpdated (new TeltaLix.Coordinate (location.Latitude, location.Longitude, location.Accuracy, location.Accuracy, location.Altitude, MConvert.FromUnixTime (location.Time)));
			}
		}

		public void LocationInfoChanged (string mess)
		{
		}

		public bool MakeSureLocationIsOn()
		{
			locationserver.Resume();

			return true;
		}

        Coordinate IGetCurrentLocation.GetCurrentLocation()
		{
			locationserver.Resume();

			if (locationserver.CurrentLocation != null) {
				location = locationserver.CurrentLocation;
			}

			if (location != null) {
				return new TeltaLix.Coordinate (location.Latitude, location.Longitude, location.Accuracy, location.Accuracy, location.Altitude, MConvert.FromUnixTime (location.Time));
			}
			// Null only when neither MLocation nor an earlier callback has supplied a fix.
			return null;
		}
        #endregion
    }



}
