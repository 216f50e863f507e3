using System;
using Android.Gms.Common;
using Android.Gms.Common.Apis;
using Android.Gms.Location;
using Android.Locations;
using Android.Content;


using DroidAddress = Android.Locations.Address;


using Android.Gms.Maps;
using System.Collections.Generic;
using System.Text;
using System.Linq;

namespace Cybebex
{
    /// <summary>
    /// Variant built on the platform LocationManager. Its callbacks and current location are
    /// static, so the last constructed instance's callbacks apply to all.
    /// </summary>
    public class MLocation2 : Java.Lang.Object, Android.Locations.ILocationListener, Android.Locations.GpsStatus.IListener
    {
        public LocationManager _locationManager;
        public string _locationProvider;

        public static Android.Locations.Location _currentLocation;
        public Context context;

        public delegate void LocationChangedCallBackDelegate(Android.Locations.Location location);
        public static LocationChangedCallBackDelegate _LocationChangedCallBack;
        public delegate void LocationInfoCallBackDelegate(string mess);
        public static LocationInfoCallBackDelegate _LocationinfoCallBack;

        public MLocation2(object _context, LocationChangedCallBackDelegate LocationChangedCallBack, LocationInfoCallBackDelegate LocationinfoCallBack)
        {
            context = (Context)_context;
            _LocationChangedCallBack = LocationChangedCallBack;
            _LocationinfoCallBack = LocationinfoCallBack;
        }

        public void EndLocationHandling()
        {
        }

        /// <summary>
        /// Reports GPS status events
        /// </summary>
        /// <remarks>One of GpsEvent</remarks>
        public void OnGpsStatusChanged(GpsEvent ev)
        {
            // Handle events that we want to act upon - a subset of what actually happens
            switch (ev)
            {
                // Only these four events are reported; any other event is ignored.
                case GpsEvent.FirstFix:

                    Logging.WriteLogEntry("Gps received FirstFix", 0, true);

                    if (_LocationinfoCallBack != null)
                    {
                        _LocationinfoCallBack("Gps received FirstFix");
                    }
                    break;
                case GpsEvent.SatelliteStatus:
                    Logging.WriteLogEntry("SatelliteStatus", 0, true);
                    if (_LocationinfoCallBack != null)
                    {
                        _LocationinfoCallBack("SatelliteStatus");
                    }
                    break;
                case GpsEvent.Started:
                    Logging.WriteLogEntry("Local GPS System started", 0, true);
                    if (_LocationinfoCallBack != null)
                    {
                        _LocationinfoCallBack("Local GPS System started");
                    }
                    break;
                case GpsEvent.Stopped:
                    Logging.WriteLogEntry("Local GPS System stopped", 0, true);
                    if (_LocationinfoCallBack != null)
                    {
                        _LocationinfoCallBack("Local GPS System stopped");
                    }
                    break;
            }
        }

        /// <summary>
        /// Unlike MLocation, there is no throttle or lock, so every fix is sent. Exceptions reach
        /// the caller, and accuracy goes through ConfClass.ConvertAccuracy.
        /// </summary>
        public void SendLocation(Android.Locations.Location location)
        {
            DateTime currentDateTime = GartaTec.MConvert.FromUnixTime(location.Time);
            // Same layout as in MLocation: zero-padded fields with "%MCOLON;" in place of colons.
            string timestring = currentDateTime.Year.ToString().PadLeft(4, '0') + "-" + currentDateTime.Month.ToString().PadLeft(2, '0') + "-" + currentDateTime.Day.ToString().PadLeft(2, '0') + " " + currentDateTime.Hour.ToString().PadLeft(2, '0') + "%MCOLON;" + currentDateTime.Minute.ToString().PadLeft(2, '0') + "%MCOLON;" + currentDateTime.Second.ToString().PadLeft(2, '0');

            string retur = ConfClass.SendLocation(location.Latitude.ToString("0.0000000000000"), location.Longitude.ToString("0.0000000000000"), timestring, ConfClass.ConvertAccuracy(location.Accuracy), "0", 0);
            if (_LocationinfoCallBack != null)
            {
                _LocationinfoCallBack("Location sent : " + retur);
            }
        }

        #region ILocationListener
        public void OnLocationChanged(Location location)
        {
            if (location != null)
            {
                _currentLocation = location;
                // A failing callback is logged so the position is still sent.
                try
                {
                    if (_LocationChangedCallBack != null)
                    {
                        _LocationChangedCallBack(location);
                    }
                }
                catch (Exception error)
                {
                    Logging.WriteLogEntry(error, "MLocation OnLocationChanged _LocationChangedCallBack", 0, true);
                }
                SendLocation(location);
            }
            else
            {
                Logging.WriteLogEntry("MLocation OnLocationChanged location is null", 0, true);
            }
        }

        public void OnProviderDisabled(string provider)
        {
        }

        public void OnProviderEnabled(string provider)
        {
        }

        public void OnStatusChanged(string provider, Availability status, Android.OS.Bundle extras)
        {
            Logging.WriteLogEntry("MLocation OnStatusChanged " + provider + " " + status.ToString(), 0, true);
        }
        #endregion

        public void Resume()
        {
            try
            {
                // Requires InitializeLocationManager to have run. An empty provider means none was
                // found, and nothing is registered.
                if (!_locationProvider.Equals(string.Empty))
                {
                    // Asks for updates at most every 50 ms and only after 50 m of movement.
                    _locationManager.RequestLocationUpdates(_locationProvider, 50, 50, this);
                }
            }
            catch (Exception myError)
            {
                Logging.WriteLogEntry(myError, "MLocation Resume", 0, true);
            }
        }

        public void GPSListen()
        {

        }

        public void Pause()
        {
            // Requires InitializeLocationManager to have set the manager.
            _locationManager.RemoveUpdates(this);
        }

        public bool InitializeLocationManager()
        {
            _locationManager = (LocationManager)context.GetSystemService(Context.LocationService);
            Criteria _locationCriteria = new Criteria();

            _locationCriteria.Accuracy = Accuracy.Fine;


            // Only enabled providers meeting fine accuracy are considered, and the first one
            // listed is used.
            IList<string> acceptableLocationProviders = _locationManager.GetProviders(_locationCriteria, true);

            if (acceptableLocationProviders.Any())
            {
                _locationProvider = acceptableLocationProviders.First();
            }
            else
            {
                Logging.WriteLogEntry("MLocation InitializeLocationManager No Location providers available", 0, true);
                _locationProvider = string.Empty;

                if (_LocationinfoCallBack != null)
                {
                    _LocationinfoCallBack("No Location providers available");
                }
            }


            _currentLocation = _locationManager.GetLastKnownLocation(_locationProvider);

            // A last known position is forwarded and sent at once, before any live update arrives.
            if (_currentLocation != null)
            {

                if (_LocationChangedCallBack != null)
                {
                    _LocationChangedCallBack(_currentLocation);
                }
                SendLocation(_currentLocation);
            }



            _locationCriteria.Dispose();

            return true;

        }

        /// <summary>
        /// Being async void, callers cannot await this or catch its exceptions. Only the first of
        /// up to 10 addresses is used.
        /// </summary>
        public async void GetAdress()
        {
            if (_currentLocation == null)
                return;

            Geocoder geocoder = new Geocoder(context);

            IList<DroidAddress> _addressList =
                await geocoder.GetFromLocationAsync(
                _currentLocation.Latitude, _currentLocation.Longitude, 10);


            DroidAddress _address = _addressList.FirstOrDefault();
            if (_address != null)
            {
                StringBuilder deviceAddress = new StringBuilder();

                for (int i = 0; i < _address.MaxAddressLineIndex; i++)
                {
                    deviceAddress.Append(_address.GetAddressLine(i))
                        .AppendLine(",");

                }
            }

            geocoder.Dispose();

        }
    }
}
