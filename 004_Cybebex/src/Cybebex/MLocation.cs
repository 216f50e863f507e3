using System;

using Android.Gms.Common;
using Android.Gms.Common.Apis;
using Android.Gms.Location;
using Android.Locations;
using Android.Provider;
using Android.OS;
using Android.Content;


using DroidAddress = Android.Locations.Address;


using Android.Gms.Maps;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using System.Threading;


namespace Cybebex
{
    /// <summary>
    /// Location source built on the fused location client. The callbacks and current location are
    /// static, so the most recently constructed instance's callbacks serve every instance.
    /// </summary>
    public class MLocation : Java.Lang.Object, GoogleApiClient.IConnectionCallbacks, GoogleApiClient.IOnConnectionFailedListener, Android.Gms.Location.ILocationListener
    {
        public GoogleApiClient _locationManager;
      
        LocationRequest mLocationRequest;
        public string _locationProvider;
        public static Android.Locations.Location _currentLocation;
        public Context context;
        public static LocationChangedCallBackDelegate _LocationChangedCallBack;
        public delegate void LocationChangedCallBackDelegate(Android.Locations.Location location);

        public static LocationInfoCallBackDelegate _LocationinfoCallBack;
        public delegate void LocationInfoCallBackDelegate(string mess);

        const long ONE_MIN = 1000 * 60 * 1;
        const long TWO_MIN = 1000 * 60 * 2;
        const long FIVE_MIN = 1000 * 60 * 5;
        /// <summary>
        /// Times are in milliseconds. FASTEST_UPDATE_FREQ is also the minimum gap ToFast enforces
        /// between sends.
        /// </summary>
        const long POLLING_FREQ = 1000 * 3;
        const long FASTEST_UPDATE_FREQ = 1000 * 5;
        const float MIN_ACCURACY = 25.0f;
        const float MIN_LAST_READ_ACCURACY = 500.0f;

        /// <summary>
        /// Starts signalled. Because it is static, it serialises SendLocation across all instances.
        /// </summary>
        public static ManualResetEvent mre_status = new ManualResetEvent(true);
        public static int sekintervall = 60;

        /// <summary>
        /// Starts at 0. GetSmalletsDisplacement only returns 5, 100 or 10000, so the first update
        /// always builds a request.
        /// </summary>
        float currentdisplacement;

        /// <summary>
        /// Set when the type is first used, so a send within 5 s of that moment is rejected as too
        /// fast.
        /// </summary>
        public static DateTime latestexecuted = DateTime.Now;

        public MLocation(object _context, LocationChangedCallBackDelegate LocationChangedCallBack, LocationInfoCallBackDelegate LocationinfoCallBack)
        {
            context = (Context)_context;
            _LocationChangedCallBack = LocationChangedCallBack;
            _LocationinfoCallBack = LocationinfoCallBack;
            // CloseAndDispose removes this subscription. A new delegate with the same target and
            // method compares equal, so the removal matches.
            Server.checklocationcallback += new Server.ServerCheckLocationCallBack(Server_Checklocationcallback);
        }

        void Server_Checklocationcallback()
        {
            Resume();
        }

        public void EndLocationHandling()
        {
            Pause();
        }

        /// <summary>
        /// Returns true when less than 5000 ms have passed since the last accepted call. Only
        /// accepted calls move the timestamp. For example, with an accept at 0 s, a call at 3 s is
        /// rejected and a call at 5.2 s is accepted.
        /// </summary>
        public static bool ToFast()
        {
            bool retur = false;
            double mintervall = (DateTime.Now - latestexecuted).TotalMilliseconds;
            if (mintervall < FASTEST_UPDATE_FREQ)
            {
                retur = true;
            }
            if (!retur)
            {
                latestexecuted = DateTime.Now;
            }

            return retur;
        }

        public void SendLocation(Android.Locations.Location location)
        {
            // Waits at most 8 s for a send already in progress, then continues whether or not the
            // wait succeeded.
            mre_status.WaitOne(8000);
            mre_status.Reset();

            if (!ToFast())
            {
                try
                {
                    DateTime currentDateTime = GartaTec.MConvert.FromUnixTime(location.Time);
                    // Each field is zero-padded and the colons are sent as the token "%MCOLON;". A
                    // time of 7:05:09 becomes "07%MCOLON;05%MCOLON;09".
                    string timestring = currentDateTime.Year.ToString().PadLeft(4, '0') + "-" + currentDateTime.Month.ToString().PadLeft(2, '0') + "-" + currentDateTime.Day.ToString().PadLeft(2, '0') + " " + currentDateTime.Hour.ToString().PadLeft(2, '0') + "%MCOLON;" + currentDateTime.Minute.ToString().PadLeft(2, '0') + "%MCOLON;" + currentDateTime.Second.ToString().PadLeft(2, '0');

                    // Coordinates are written with 13 decimals. ToString follows the current
                    // culture, so the decimal separator depends on the device.
                    string retur = ConfClass.SendLocation(location.Latitude.ToString("0.0000000000000"), location.Longitude.ToString("0.0000000000000"), timestring, "0", "0", 0);

                    if (_LocationinfoCallBack != null)
                    {
                        _LocationinfoCallBack("Location sent : " + retur);
                    }

                }
                catch (Exception error)
                {
                    Logging.WriteLogEntry(error, "SendLocation", 0, true);
                }
            }
            else
            {
                Logging.WriteLogEntry("SendLocation ToFast", 0, true);
            }

            // Reached on both the throttled and the sent path, since errors in the send are
            // caught. The next caller is therefore not held for the full 8 s.
            mre_status.Set();
          
        }

        public void OnConnectionSuspended(int i)
        {
            if (_LocationinfoCallBack != null)
            {
                _LocationinfoCallBack("GoogleApiClient connection has been suspend " + i);
            }
            Logging.WriteLogEntry("MLocation OnConnectionSuspended", 0, true);
        }

        public void OnConnectionFailed(Android.Gms.Common.ConnectionResult connectionResult)
        {
            if (_LocationinfoCallBack != null)
            {
                _LocationinfoCallBack("GoogleApiClient connection has failed " + connectionResult.ErrorCode);
            }
            Logging.WriteLogEntry("MLocation OnConnectionFailed", 0, true);
        }

        public void OnLocationChanged(Android.Locations.Location location)
        {
            Logging.WriteLogEntry("MLocation OnLocationChanged", 0, true);
            if (location != null)
            {
                // A fix equal to the current one is neither forwarded nor sent. Update tuning
                // below still runs for every non-null fix.
                if (_currentLocation == null || !location.Equals(_currentLocation))
                {
                    _currentLocation = location;
                    if (_LocationChangedCallBack != null)
                    {
                        _LocationChangedCallBack(location);
                    }
                    SendLocation(location);
                }
                Logging.WriteLogEntry(location.Accuracy.ToString(), 0, true);
                UpdateLocationUpdates(location.Accuracy);
            
            }
        }

        public void Resume()
        {
            Logging.WriteLogEntry("MLocation Resume", 0, true);
            try
            {
                if (_locationManager == null)
                {
                    InitializeLocationManager();
                }
                // When neither connected nor connecting, the client is asked to connect and
                // OnConnected registers the updates. When already connected, updates are retuned
                // directly.
                if (!_locationManager.IsConnected && !_locationManager.IsConnecting)
                {
                    _locationManager.Connect();
                    _currentLocation = Android.Gms.Location.LocationServices.FusedLocationApi.GetLastLocation(_locationManager);
                    if (_currentLocation != null)
                    {
                        SendLocation(_currentLocation);
                    }

                }
                else if (_locationManager.IsConnected)
                {

                    _currentLocation = Android.Gms.Location.LocationServices.FusedLocationApi.GetLastLocation(_locationManager);
                    if (_currentLocation != null)
                    {
                        SendLocation(_currentLocation);
                    }
                    // An accuracy of 0 selects the high-accuracy tier, a 5 m displacement. If that
                    // tier is already active, nothing is re-registered.
                    UpdateLocationUpdates(0);
                }
            }
            catch (Exception myError)
            {
                Logging.WriteLogEntry(myError, "MLocation Resume ", 0, true);
            }
        }

        public void CloseAndDispose()
        {
            Logging.WriteLogEntry("MLocation CloseAndDispose", 0, true);
            if (_locationManager != null)
                _locationManager.Dispose();
           Server.checklocationcallback -= new Server.ServerCheckLocationCallBack(Server_Checklocationcallback);
        }

        public void Pause()
        {
            Logging.WriteLogEntry("MLocation Pause", 0, true);
            // Requires the client to exist, so Resume or InitializeLocationManager must have run
            // first.
            if (_locationManager.IsConnected)
            {
                _locationManager.Disconnect();
            }
        }

        /// <summary>
        /// Accuracy in metres maps to a tier: below 6 is high, below 110 is balanced, below 110000
        /// is low power, and anything else is no power. A 50 m fix lands in balanced.
        /// </summary>
        int PrioFromAccurasy(float accurasy)
        {
            Logging.WriteLogEntry("MLocation PrioFromAccurasy", 0, true);
            if (accurasy < 6)
            {
                Logging.WriteLogEntry("MLocation PriorityHighAccuracy", 0, true);
                return LocationRequest.PriorityHighAccuracy;
            }
            else if (accurasy < 100 + 10)
            {
                Logging.WriteLogEntry("MLocation PriorityBalancedPowerAccuracy", 0, true);
                return LocationRequest.PriorityBalancedPowerAccuracy;
            }
            else if (accurasy < 110000)
            {
                Logging.WriteLogEntry("MLocation PriorityLowPower", 0, true);
                return LocationRequest.PriorityLowPower;
            }
            Logging.WriteLogEntry("MLocation PriorityNoPower", 0, true);
            return LocationRequest.PriorityNoPower;
        }

        public Android.Locations.Location CurrentLocation
        {
            get
            {
                return _currentLocation;
            }
        } 

        public class PriorityCodes
        {
            public const int Balanced_Power_Accuracy = 102;
            public const int High_Accuracy = 100;
            public const int Low_Power = 104;
            public const int No_Power = 105;
        }


        /// <summary>
        /// Re-registers only when the displacement tier changes. Priority and intervals stay fixed;
        /// only the smallest displacement follows accuracy.
        /// </summary>
        void UpdateLocationUpdates(float accuracyinmeters)
        {
            MRunOnUiThread.Run(null, new System.Action(() =>
            {
                Logging.WriteLogEntry("MLocation UpdateLocationUpdates " + accuracyinmeters, 0, true);

                    try
                    {
                        float newdisplacement = GetSmalletsDisplacement(accuracyinmeters);
                        
                        if (newdisplacement != currentdisplacement)
                        {

                            currentdisplacement = newdisplacement;
                            // The previous registration is removed first so the listener is not
                            // registered twice.
                            if (mLocationRequest != null)
                                LocationServices.FusedLocationApi.RemoveLocationUpdates(_locationManager, this);
                            mLocationRequest = LocationRequest.Create();
                            mLocationRequest.SetPriority(LocationRequest.PriorityHighAccuracy);
                            mLocationRequest.SetInterval(POLLING_FREQ);
                            mLocationRequest.SetFastestInterval(FASTEST_UPDATE_FREQ);
                            mLocationRequest.SetSmallestDisplacement(currentdisplacement);
                            LocationServices.FusedLocationApi.RequestLocationUpdates(_locationManager, mLocationRequest, this);
                            // Only the managed wrapper is disposed. The field stays non-null, and
                            // the check above relies on that to mean "registered before".
                            mLocationRequest.Dispose();
                        }
                    }
                    catch (Exception error)
                    {
                        Logging.WriteLogEntry(error, "UpdateLocationUpdates", 0, true);
                    }

                Logging.WriteLogEntry("MLocation UpdateLocationUpdates end", 0, true);

      
            }), "UpdateLocationUpdates",true);

        }

        public static bool isLocationEnabled(Context context)
        {
            Logging.WriteLogEntry("MLocation isLocationEnabled start", 0, true);

            // From API 19 (KitKat) the LocationMode setting is read, and 0 means location is off.
            // A missing setting counts as off.
            if ((int)Android.OS.Build.VERSION.SdkInt >= 19)
            {
                int locationMode;
                try
                {
                    locationMode = Settings.Secure.GetInt(context.ContentResolver, Settings.Secure.LocationMode);
                }
                catch (Settings.SettingNotFoundException exc)
                {
                    Logging.WriteLogEntry("Could not check isLocationEnabled " + exc.Message, 0, true);
                    locationMode = 0;
                }
                Logging.WriteLogEntry("MLocation isLocationEnabled end", 0, true);

                return locationMode != 0;


            }
            Logging.WriteLogEntry("MLocation isLocationEnabled end true", 0, true);

            // pre-KitKat
            return true;
        }

        public void OnConnected(Bundle bundle)
        {
            Logging.WriteLogEntry("MLocation OnConnected UpdateLocationUpdates (0)", 0, true);
            // On connect, tuning starts from the last known fix's accuracy, or from the
            // high-accuracy tier when there is none.
            if (_currentLocation != null) UpdateLocationUpdates(_currentLocation.Accuracy);
            else UpdateLocationUpdates(0);
        }

        /// <summary>
        /// Any previous client is disposed before a new one is built. Always returns true; build
        /// errors are only logged.
        /// </summary>
        public bool InitializeLocationManager()
        {
            Logging.WriteLogEntry("MLocation InitializeLocationManager", 0, true);

            try
            {
                if (_locationManager != null)
                {
                    _locationManager.Dispose();
                }

                GoogleApiClient.Builder builder = new GoogleApiClient.Builder(context);
                _locationManager = builder.AddApi(LocationServices.API)
                    .AddConnectionCallbacks(this)
                    .AddOnConnectionFailedListener(this)
                    .Build();

            }
            catch (Exception error)
            {
                Logging.WriteLogEntry(error, "InitializeLocationManager", 0, true);
            }
            return true;
        }

        /// <summary>
        /// Being async void, callers cannot await this or catch its exceptions. Up to 10 addresses
        /// are requested and only the first is used.
        /// </summary>
        public async void GetAdress()
        {
            if (_currentLocation == null)
                return;

            Geocoder geocoder = new Geocoder(context);

            IList<Android.Locations.Address> _addressList =
                await geocoder.GetFromLocationAsync(
                _currentLocation.Latitude, _currentLocation.Longitude, 10);


            Android.Locations.Address _address = _addressList.FirstOrDefault();
            if (_address != null)
            {
                StringBuilder deviceAddress = new StringBuilder();

                for (int i = 0; i < _address.MaxAddressLineIndex; i++)
                {
                    deviceAddress.Append(_address.GetAddressLine(i))
                        .AppendLine(",");

                }
                string _gpsAddresse = deviceAddress.ToString();
            }

            if (_addressList != null)
            {
                _addressList.Clear();
                _addressList = null;
            }

            geocoder.Dispose();

        }


        /// <summary>
        /// Maps the tier to the smallest displacement in metres: high gives 5, balanced 100, low
        /// and no power 10000. For example, 3 m accuracy gives 5 and 500 m gives 10000.
        /// </summary>
        private float GetSmalletsDisplacement(float accurasy)
        {
            Logging.WriteLogEntry("MLocation GetSmalletsDisplacement accurasy: " + accurasy, 0, true);
            float retur = 0f;
            switch (PrioFromAccurasy(accurasy))
            {
                case LocationRequest.PriorityHighAccuracy:
                    retur = 5;
                    break;
                case LocationRequest.PriorityBalancedPowerAccuracy:
                    retur = 100;
                    break;
                case LocationRequest.PriorityLowPower:
                    retur = 10000;
                    break;
                case LocationRequest.PriorityNoPower:
                    retur = 10000;
                    break;
                default:
                    retur = 5;
                    break;
            }
            Logging.WriteLogEntry("MLocation GetSmalletsDisplacement > disp: " + retur, 0, true);
            return retur;
        }

        internal void VerifyLocationManager(string v1, bool v2)
        {
        }
    }
}
