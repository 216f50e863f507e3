/*
 * Static helpers that read device, SIM, network, battery, audio and account state from Android
 * services, and either return it or push it into ConfClass settings. A lock-guarded session flag,
 * together with the twilioconnection object, decides whether a session counts as live, and reading
 * InTwillioSession clears the flag when that object is null. setCallState folds the platform call
 * state and the audio mode into ConfClass.currentdialingstate. On a transition to on-hook it posts
 * an on-hook status through ResetDialState on a background task. HasNetWorkConnection combines the
 * airplane-mode setting with GetNetWorkStatus and caches the network status in
 * ConfClass.ReachableStatus.
 */
using System;
using System.Linq;
using System.Text;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.OS;
using Android.Locations;
using Android.Util;
using System.Threading.Tasks;
using Android.Telephony;
using System.Security.Cryptography;
using Android.Content.PM;
using Android.Net;
using Android.Media;
using Android.Provider;
using Android.Accounts;
using TeltaLix;
using DialingTypes = TeltaLix.MobComm.DialingTypes;
using MobDefKeyNames = Cybebex.ConfClass;

namespace Cybebex
{
    public static class DeviceData
    {
        /// <summary>
        /// Backing field for GUID. It is public, so a write here and a write through the property
        /// change the same value.
        /// </summary>
        public static string _guid;
        public static string GUID { get { return _guid; } set { _guid = value;} }
        /// <summary>
        /// Single lock shared by InSession and InTwillioSession. Monitor locks are re-entrant, so
        /// InTwillioSession can read and write InSession while it already holds this lock on the
        /// same thread.
        /// </summary>
        private static object SessionSync = new object();
        static bool _InSession = false;
        public static bool InSession
        {
            get
            {
                lock (SessionSync)
                {
                    // Every read is logged, so each poll of this property adds a log entry.
                    Logging.WriteLogEntry("InSession > " + _InSession.ToString(), LogLevel.Info, true);
                    return _InSession;
                }
            }

            set
            {
                lock (SessionSync)
                {
                    _InSession = value;

                    if (_InSession == false)
                    {
                        Logging.WriteLogEntry("InSession false", LogLevel.Info, true);
                    }
                    else
                    {
                        Logging.WriteLogEntry("InSession true", LogLevel.Info, true);
                    }
                }
            }
        }

        /// <summary>
        /// True only when InSession is true and twilioconnection is non-null. As a side effect, a
        /// null connection forces InSession to false, so later InSession reads also report no
        /// session, even if the flag was set true earlier.
        /// </summary>
        public static bool InTwillioSession
        {
            get
            {
                lock (SessionSync)
                {
                    Logging.WriteLogEntry("InTwillioSession InSession: " + InSession.ToString(), LogLevel.Info, true);
                    // retval is taken before InSession is cleared below; with a null connection it
                    // is false either way.
                    bool retval = InSession == true && twilioconnection != null;
                    if (twilioconnection == null)
                    {
                        InSession = false;
                        Logging.WriteLogEntry("InTwillioSession twilioconnection is null set> InSession: " + InSession.ToString(), LogLevel.Info, true);
                    }
                    Logging.WriteLogEntry("InTwillioSession FINAL InSession: " + InSession.ToString(), LogLevel.Info, true);
                    return retval;
                }
            }
        }

        /// <summary>
        /// Builds version info from the license setting, from the package's version name and code,
        /// and from the URL-encoded SDK level, manufacturer and model. The package values are read
        /// only when the main activity exists, otherwise bv1 and bv2 keep their defaults. Name
        /// joins the already encoded manufacturer and model with a space.
        /// </summary>
        public static MVersionInfo GetVersionInfo()
        {
            MVersionInfo versionInfo = new MVersionInfo();

            versionInfo.licenseversion = StringExtensions.GetConfString("LICENSEVERSION");

            if (AndroidHelpers.mainactivity != null)
            {
                // Flag 0 asks for the basic package info, which carries both the version name and
                // the version code.
                versionInfo.bv1 = AndroidHelpers.mainactivity.Application.PackageManager.GetPackageInfo(AndroidHelpers.mainactivity.Application.PackageName, 0).VersionName;
                versionInfo.bv2 = AndroidHelpers.mainactivity.Application.PackageManager.GetPackageInfo(AndroidHelpers.mainactivity.Application.PackageName, 0).VersionCode.ToString();
            }

            versionInfo.sysversion = IpEvvorio.URLEncode(Build.VERSION.SdkInt.ToString());

            versionInfo.manufacturer = IpEvvorio.URLEncode(Build.Manufacturer);
            versionInfo.phonemodel = IpEvvorio.URLEncode(Build.Model);
            versionInfo.runtimeenv = ConfClass.runtimeenv.ToString();
            versionInfo.Name = versionInfo.manufacturer + " " + versionInfo.phonemodel;
            return versionInfo;

        }

        /// <summary>
        /// Always false, as is isTestFlight below, so callers never take their true branches.
        /// </summary>
        public static bool Is403
        {
            get
            {
                return false;
            }
        }


        public static bool isTestFlight()
        {
            return false;
        }

        /// <summary>
        /// True only when airplane mode is off and GetNetWorkStatus reports something other than
        /// NOTREACHABLE. It also stores that status in ConfClass.ReachableStatus, so each call
        /// refreshes the shared value even when the result is ignored. Both checks use
        /// AndroidHelpers.mainactivity as the context.
        /// </summary>
        public static bool HasNetWorkConnection()
        {
            bool retval = DeviceData.isAirplaneModeOn(AndroidHelpers.mainactivity);
            ConfClass.ReachableStatus = DeviceData.GetNetWorkStatus(AndroidHelpers.mainactivity);

            return (!retval && ConfClass.ReachableStatus != NetWorkStatus.NOTREACHABLE);
        }

        /// <summary>
        /// API level 19 is Android 4.4; isAirplaneModeOn uses this to choose which settings table
        /// to read.
        /// </summary>
        public static bool IsKitKatOrHigher
        {
            get
            {
                return (int)Android.OS.Build.VERSION.SdkInt >= 19;
            }
        }

        /// <summary>
        /// Sends an on-hook dial status on a thread-pool task without waiting, so callers such as
        /// setCallState return at once. Exceptions are caught and logged inside the task, because
        /// nothing observes the task itself.
        /// </summary>
        public static void ResetDialState()
        {
            Task task = new Task(() =>
            {
                try
                {
                    ConfClass.SendDialStatus(DialingTypes.Onhook, 0, "", "Mainactivity onResume", true);
                }
                catch (Exception ex)
                {
                    Logging.WriteLogEntry(ex, "ConfClass.SendDialStatus", LogLevel.Error);
                }
            });
            task.Start();

        }

        /// <summary>
        /// Stops the background service before finishing the main activity;
        /// AndroidHelpers.mainactivity must be non-null, or the Finish call throws.
        /// </summary>
        internal static void CloseApp()
        {

            MActivityHelper.StopCybebexService();
            AndroidHelpers.mainactivity.Finish();

        }

        /// <summary>
        /// Picks one account name by priority: first an account whose type starts with the first
        /// prefix checked below, then one whose type starts with the second prefix, then the first
        /// account of any type. The chosen name is passed through RemoveAfterChar(":"). Returns an
        /// empty string when there is no account manager or no account.
        /// </summary>
        public static string GetEmail()
        {
            AccountManager accountManager = AccountManager.Get(Android.App.Application.Context);
            if (accountManager == null)
            {
                return String.Empty;
            }

            Android.Accounts.Account[] accounts = accountManager.GetAccounts();
            if (accounts == null || accounts.Length < 1)
            {
                return String.Empty;
            }
            accountManager.Dispose();
            foreach (Android.Accounts.Account account in accounts)
            {
                if (account.Type.StartsWith("com.microsoft.office.outlook.USER_ACCOUNT", StringComparison.Ordinal))
                {
                    return account.Name.RemoveAfterChar(":");
                }
            }
            foreach (Android.Accounts.Account account in accounts)
            {
                if (account.Type.StartsWith("com.google", StringComparison.Ordinal))
                {
                    return account.Name.RemoveAfterChar(":");
                }
            }
            // The empty array already returned above, so this picks the first account when no
            // preferred type matched.
            if (accounts.Length > 0)
            {
                return accounts[0].Name.RemoveAfterChar(":");
            }
            return String.Empty;
        }


        public static string GetSimMobileNumber()
        {
            TelephonyManager telephoneMgr = (TelephonyManager)Android.App.Application.Context.GetSystemService(Context.TelephonyService);

            if (telephoneMgr != null)
            {
                string phonenumber = telephoneMgr.Line1Number;
                string mcc = telephoneMgr.SimCountryIso;
                telephoneMgr.Dispose();
                if (string.IsNullOrWhiteSpace(phonenumber))
                {
                    return string.Empty;
                }
                else
                {
                    return phonenumber.Trim();
                }
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Same pattern as GetSimMobileNumber, but the voicemail number is returned without
        /// trimming.
        /// </summary>
        public static string GetSimVoicemailNumber()
        {
            TelephonyManager telephoneMgr = (TelephonyManager)Android.App.Application.Context.GetSystemService(Context.TelephonyService);

            if (telephoneMgr != null)
            {
                string VoiceMailNumber = telephoneMgr.VoiceMailNumber;
                telephoneMgr.Dispose();
                if (String.IsNullOrWhiteSpace(VoiceMailNumber))
                {
                    return string.Empty;
                }
                else
                {
                    return VoiceMailNumber;
                }
            }
            else
            {
                return string.Empty;
            }
        }


        /// <summary>
        /// Maps the platform call state to DialingTypes: Offhook and Ringing carry over, and
        /// anything else becomes Onhook. If the audio mode is not InCall, so isCallActive is false,
        /// a state other than on-hook is forced back to Onhook. An on-hook status is then sent
        /// through ResetDialState when the state moved to on-hook from another state, or when
        /// dooverride is set and the state is on-hook.
        /// </summary>
        public static void setCallState(Context context, bool dooverride = false)
        {
            // Captured before the update so that the transition to on-hook can be detected below.
            int oldcallstate = ConfClass.currentdialingstate;

            try
            {
                TelephonyManager telephoneMgr = (TelephonyManager)context.GetSystemService(Context.TelephonyService);
                if (telephoneMgr != null)
                {
                    if (telephoneMgr.CallState == Android.Telephony.CallState.Offhook)
                    {
                        ConfClass.currentdialingstate = DialingTypes.Offhook;
                    }
                    else
                    {
                        if (telephoneMgr.CallState == Android.Telephony.CallState.Ringing)
                        {
                            ConfClass.currentdialingstate = DialingTypes.Ringing;
                        }
                        else
                        {
                            ConfClass.currentdialingstate = DialingTypes.Onhook;
                        }
                    }
                    telephoneMgr.Dispose();
                }
                // The audio mode acts as a second check. For example, a phone that reports Ringing
                // while the audio mode is not InCall ends up as Onhook here.
                if (ConfClass.currentdialingstate != DialingTypes.Onhook && isCallActive == false)
                {
                    Logging.WriteLogEntry("setCallState ConfClass.currentdialingstate is not onhook but there is no call active set to onhook", LogLevel.Info, true);
                    ConfClass.currentdialingstate = DialingTypes.Onhook;
                }

                // && binds tighter than ||, so this reads (was not on-hook and is now on-hook) or
                // (override set and now on-hook). Example: old Offhook and new Onhook sends. Old
                // Onhook and new Onhook sends only with dooverride true. Old Onhook and new
                // Ringing never sends.
                if (oldcallstate != DialingTypes.Onhook && ConfClass.currentdialingstate == DialingTypes.Onhook || dooverride && ConfClass.currentdialingstate == DialingTypes.Onhook)
                {
                    Logging.WriteLogEntry("setCallState oldcallstate != MobComm.DialingTypes.Onhook && ConfClass.currentdialingstate == MobComm.DialingTypes.Onhook send Onhook", LogLevel.Info, true);
                    DeviceData.ResetDialState();
                }
            }
            catch (Exception ex)
            {
                // Any failure, including one from the telephony service, is logged, and
                // currentdialingstate keeps whatever value it had reached.
                Logging.WriteLogEntry(ex, "setCallState", LogLevel.Error);
            }
        }

        /// <summary>
        /// Same API level 19 check as IsKitKatOrHigher.
        /// </summary>
        public static bool Is4orAbove
        {
            get
            {
                return (int)Android.OS.Build.VERSION.SdkInt >= 19;
            }
        }

        /// <summary>
        /// On API 19 and above the airplane-mode flag is read from the global settings table, and
        /// below that from the system table. A missing setting defaults to 0, which reads as off.
        /// </summary>
        public static bool isAirplaneModeOn(Context context)
        {
            try
            {
                if (IsKitKatOrHigher)
                {
                    return Settings.Global.GetInt(context.ContentResolver, Settings.Global.AirplaneModeOn, 0) != 0;
                }
                else
                {
                    return Android.Provider.Settings.System.GetInt(context.ContentResolver, Settings.System.AirplaneModeOn, 0) != 0;
                }
            }
            catch (Exception ex)
            {
                Logging.WriteLogEntry(ex, "isAirplaneModeOn", LogLevel.Error);
                return false; // safe side, original function context does not allow for conluding radio status an uncertain error is supposed not to be apt
            }
        }
        /// <summary>
        /// Stores ROAMINGSTAT as its integer value in string form. ROAMING or NOTROAMING comes from
        /// the telephony service; UNKNOWN is stored when the service is missing or any call throws.
        /// </summary>
        public static void SetRoaming(Context ct)
        {
            try
            {
                TelephonyManager tm = (TelephonyManager)ct.GetSystemService(Context.TelephonyService);
                if (tm != null)
                {
                    if (tm.IsNetworkRoaming)
                    {
                        ConfClass.SetConfvarGen(MobDefKeyNames.ROAMINGSTAT, ((int)ROAMINGSTAT.ROAMING).ToString(), false);
                    }
                    else
                    {
                        ConfClass.SetConfvarGen(MobDefKeyNames.ROAMINGSTAT, ((int)ROAMINGSTAT.NOTROAMING).ToString(), false);
                    }
                }
                else
                {
                    ConfClass.SetConfvarGen(MobDefKeyNames.ROAMINGSTAT, ((int)ROAMINGSTAT.UNKNOWN).ToString(), false);
                }
            }
            catch (Exception ex)
            {
                Logging.WriteLogEntry(ex, "SetRoaming", LogLevel.Error);
                ConfClass.SetConfvarGen(MobDefKeyNames.ROAMINGSTAT, ((int)ROAMINGSTAT.UNKNOWN).ToString(), false);
            }
        }


        /// <summary>
        /// Refreshes the roaming status, then copies SIM and network details into ConfClass. Apart
        /// from the operator name, NetworkType and PhoneType, each value is written only when it is
        /// non-blank, so a blank reading leaves any earlier stored value untouched.
        /// </summary>
        public static void SetSimCardData(Context context)
        {
            SetRoaming(context);
            TelephonyManager tm = (TelephonyManager)context.GetSystemService(Context.TelephonyService);
            if (tm != null)
            {
                // Fallback order for the operator name: network operator name, SIM operator name,
                // network operator code, SIM operator code, then a fixed label. Example: a blank
                // network name with a SIM name present stores the SIM name.
                if (!string.IsNullOrWhiteSpace(tm.NetworkOperatorName))
                {
                    ConfClass.cellularoperator = tm.NetworkOperatorName;
                }
                else
                    if (!string.IsNullOrWhiteSpace(tm.SimOperatorName))
                    {
                        ConfClass.cellularoperator = tm.SimOperatorName;
                    }
                    else
                        if (!string.IsNullOrWhiteSpace(tm.NetworkOperator))
                        {
                            ConfClass.cellularoperator = tm.NetworkOperator;
                        }
                        else
                            if (!string.IsNullOrWhiteSpace(tm.SimOperator))
                            {
                                ConfClass.cellularoperator = tm.SimOperator;
                            }
                            else
                            {
                                ConfClass.cellularoperator = "Operator Network";
                            }

                if (!string.IsNullOrWhiteSpace(tm.Line1Number))
                {
                    ConfClass.SetConfvarGen(MobDefKeyNames.OPLINE1NUMBER, tm.Line1Number, true);
                }

                if (!string.IsNullOrWhiteSpace(tm.NetworkCountryIso))
                {
                    ConfClass.SetConfvarGen(MobDefKeyNames.OPNETWORKCOUNTRYISO, tm.NetworkCountryIso, true);
                }
                if (!string.IsNullOrWhiteSpace(tm.SimCountryIso))
                {
                    ConfClass.SetConfvarGen(MobDefKeyNames.OPSIMCOUNTRYISO, tm.SimCountryIso, true);
                }
                // NetworkType and PhoneType are written on every call, as their enum names.
                NetworkType networkType = tm.NetworkType;
                ConfClass.SetConfvarGen(MobDefKeyNames.OPNETWORKTYPE, tm.NetworkType.ToString(), true);
                PhoneType phoneType = tm.PhoneType;
                ConfClass.SetConfvarGen(MobDefKeyNames.OPPHONETYPE, tm.PhoneType.ToString(), true);

                if (!string.IsNullOrWhiteSpace(tm.SimSerialNumber))
                {
                    ConfClass.SetConfvarGen(MobDefKeyNames.OPSIMSERIAL, tm.SimSerialNumber, true);
                }
                if (!string.IsNullOrWhiteSpace(tm.SubscriberId))
                {
                    ConfClass.SetConfvarGen(MobDefKeyNames.OPSIMSUBSCRIBERID, tm.SubscriberId, true);
                }
                if (!string.IsNullOrWhiteSpace(tm.VoiceMailNumber))
                {
                    ConfClass.SetConfvarGen(MobDefKeyNames.OPVOICEMAILNUMBER, tm.VoiceMailNumber, true);
                }
            }
        }

        /// <summary>
        /// True when the build fingerprint contains either of the two substrings below; a null
        /// fingerprint gives false.
        /// </summary>
        public static bool OnSimulator
        {
            get
            {
                string fingerPrint = Android.OS.Build.Fingerprint;
                bool bret = false;
                if (fingerPrint != null)
                {
                    bret = fingerPrint.Contains("vbox") || fingerPrint.Contains("generic");
                }

                return bret;
            }
        }

        /// <summary>
        /// Resolves a device identifier in this order: a configured impersonation value, returned
        /// unchanged; a fixed identifier on a simulator; the telephony device ID; then the build
        /// serial, or the secure Android ID when the serial is unknown. Every result except the
        /// impersonation value gets "_" plus CybebexAppInfo.AppId appended when AppId is non-zero,
        /// so with AppId 7 an ID X becomes X_7. A null ct falls back to the application context.
        /// </summary>
        public static string IMEI(Context ct = null)
        {
            if (ct == null)
            {
                ct = Android.App.Application.Context;
            }

            if (string.IsNullOrWhiteSpace(ConfClass.IMEIImpersonate) == false)
            {
                return ConfClass.IMEIImpersonate;
            }

            if (OnSimulator == true)
            {
                return "353627076280612" + (CybebexAppInfo.AppId == 0 ? string.Empty : "_" + CybebexAppInfo.AppId);
            }

            TelephonyManager telephoneMgr = (TelephonyManager)ct.GetSystemService(Context.TelephonyService);
            if (telephoneMgr != null && telephoneMgr.DeviceId != null)
            {
                return telephoneMgr.DeviceId + (CybebexAppInfo.AppId == 0 ? string.Empty : "_" + CybebexAppInfo.AppId);
            }
            else
            {
                return (Build.Serial != Build.Unknown ? Build.Serial : Android.Provider.Settings.Secure.GetString(ct.ContentResolver, Android.Provider.Settings.Secure.AndroidId)) + (CybebexAppInfo.AppId == 0 ? string.Empty : "_" + CybebexAppInfo.AppId);
            }
        }

        /// <summary>
        /// Reads the Java os.name property and compares it to the exact lowercase string; null or
        /// any other value gives false.
        /// </summary>
        public static bool IsBlackberry
        {
            get
            {
                string fingerPrint = Java.Lang.JavaSystem.GetProperty("os.name");
                if (fingerPrint != null && fingerPrint.Equals("qnx"))
                {
                    //RIM BlackBerry, we can tell from the operating system version which is qnx.
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Both overloads pass Build.Manufacturer through OnlyCharsAndNumbers; the Context argument
        /// does not affect the result.
        /// </summary>
        public static string Manufacturer()
        {
            return Manufacturer(Android.App.Application.Context);
        }

        public static string Manufacturer(Context ct)
        {
            return Build.Manufacturer.OnlyCharsAndNumbers();
        }

        /// <summary>
        /// As with Manufacturer, both overloads derive the result from Build.Model alone.
        /// </summary>
        public static string Model()
        {
            return Model(Android.App.Application.Context);
        }

        public static string Model(Context ct)
        {
            return Build.Model.OnlyCharsAndNumbers();
        }

        public static int GetCurrentConfigVersion()
        {
            return 2;
        }

        /// <summary>
        /// Converts a battery reading to a level from 0 to 10. Charging always gives 10. Otherwise
        /// level is scaled to a percentage when level is non-negative and scale is positive, then
        /// integer-divided by 10. Example: level 45 and scale 50 give 90 percent and return 9;
        /// level 7 and scale 100 give 7, then 0. With the -1 defaults from CheckBatteryStatus, the
        /// scaling is skipped and -1 / 10 truncates to 0.
        /// </summary>
        public static int VerifyBatteryLevel(int level, int scale, bool charging)
        {
            int intbatterylevelpercent = (int)System.Math.Floor(level * 100.0 / scale);
            if (charging == true)
            {
                return 10;
            }

            if (level >= 0 && scale > 0)
            {
                level = (level * 100) / scale;
            }
            return level / 10;
        }

        /// <summary>
        /// Registering a null receiver for ACTION_BATTERY_CHANGED returns the last sticky battery
        /// intent without subscribing, so this reads the current state once. Missing level or scale
        /// extras come back as -1. Does nothing when the main activity is null.
        /// </summary>
        public static void CheckBatteryStatus()
        {
            if (AndroidHelpers.mainactivity != null)
            {
                IntentFilter ifilter = new IntentFilter(Intent.ActionBatteryChanged);

                Intent batteryStatus = AndroidHelpers.mainactivity.RegisterReceiver(null, ifilter);
                int level = batteryStatus.GetIntExtra("level", -1);
                int scale = batteryStatus.GetIntExtra("scale", -1);
                bool charging = batteryStatus.GetIntExtra("plugged", 0) != 0; // 0 = battery, so true if plugged into wire or other supply
                int temperature = batteryStatus.GetIntExtra("temperature", 0);

                int batterylevel = VerifyBatteryLevel(level, scale, charging);
                Logging.WriteLogEntry("Battery level: " + batterylevel, LogLevel.Info, true);
                BackgroundServiceHelper.StoreBatteryLevel(batterylevel);

            }
        }

        public static void StoreSoundVolume()
        {
        }

        /// <summary>
        /// Switches the audio mode to InCall and turns the speakerphone on. Because isCallActive
        /// tests for Mode.InCall, it reports true after this call until the mode changes again.
        /// </summary>
        public static void SetAudioToSpeaker()
        {

            AudioManager audioManager = (AudioManager)Android.App.Application.Context.GetSystemService(Context.AudioService);

            audioManager.Mode = Mode.InCall;
            audioManager.SpeakerphoneOn = true;
            audioManager.Dispose();

        }

        /// <summary>
        /// Turns the speakerphone off but leaves the audio mode unchanged.
        /// </summary>
        public static void RemoveSetAudioToSpeaker()
        {

            AudioManager audioManager = (AudioManager)Android.App.Application.Context.GetSystemService(Context.AudioService);
            audioManager.SpeakerphoneOn = false;
            audioManager.Dispose();

        }
        /// <summary>
        /// Counts a call as active exactly when the audio manager's mode is InCall. setCallState
        /// relies on this to discard a phone state other than on-hook.
        /// </summary>
        public static bool isCallActive
        {
            get
            {
                using (AudioManager manager = (AudioManager)Android.App.Application.Context.GetSystemService(Context.AudioService))
                {
                    if (manager.Mode == Mode.InCall)
                    {
                        return true;
                    }
                    else
                    {

                        return false;

                    }
                }
            }
        }


        /// <summary>
        /// Returns NOTREACHABLE unless the active network is connected. Otherwise it walks all
        /// networks in the order the connectivity service lists them and answers from the first
        /// connected one of a listed type. Wi-Fi gives CONNECTEDTOWIFI, while WiMAX, Ethernet and
        /// the mobile types give CONNECTEDTONETWORK. Connected networks of other types are skipped.
        /// If none matches, or if anything throws, the result is NOTREACHABLE. The application
        /// context is queried in place of the context argument.
        /// </summary>
        public static int GetNetWorkStatus(Context context)
        {
            try
            {
                ConnectivityManager connectivityManager = (ConnectivityManager)Android.App.Application.Context.GetSystemService(Context.ConnectivityService);
                NetworkInfo activeNetworkInfo = connectivityManager.ActiveNetworkInfo;// Enumerate each network and check if there is an active one
                if (activeNetworkInfo != null && activeNetworkInfo.IsConnected)
                {
                    // if available get all connections
                    NetworkInfo[] networkinfos = connectivityManager.GetAllNetworkInfo();
                    if (networkinfos != null)
                    {
                        foreach (var ni in networkinfos)
                        {
                            if (ni.IsConnected)
                            {
                                switch (ni.Type)
                                {
                                    case ConnectivityType.Wifi:
                                        {
                                            return NetWorkStatus.CONNECTEDTOWIFI;
                                        }

                                    case ConnectivityType.Wimax:
                                    case ConnectivityType.Ethernet:
                                        {
                                            return NetWorkStatus.CONNECTEDTONETWORK;
                                        }

                                    case ConnectivityType.Mobile: // mobile
                                    case ConnectivityType.MobileDun:
                                    case ConnectivityType.MobileHipri:
                                        {
                                            return NetWorkStatus.CONNECTEDTONETWORK;


                                        }
                                }

                            }
                        }
                    }
                }
                else
                {
                    return NetWorkStatus.NOTREACHABLE;
                }

            }
            catch (Exception ex)
            {
                Logging.WriteLogEntry(ex, "GetNetWorkStatus");
            }
            return NetWorkStatus.NOTREACHABLE;
        }

        /// <summary>
        /// Hashes the UTF-8 bytes of input and returns the digest as lowercase hex, two digits per
        /// byte, so a 16-byte MD5 digest gives 32 characters.
        /// </summary>
        public static string GetMd5Hash(MD5 md5Hash, string input)
        {

            // Convert the input string to a byte array and compute the hash.
            byte[] data = md5Hash.ComputeHash(System.Text.Encoding.UTF8.GetBytes(input));

            // Create a new Stringbuilder to collect the bytes
            // and create a string.
            StringBuilder sBuilder = new StringBuilder();

            // Loop through each byte of the hashed data 
            // and format each one as a hexadecimal string.
            for (int i = 0; i < data.Length; i++)
            {
                sBuilder.Append(data[i].ToString("x2"));
            }

            // Return the hexadecimal string.
            return sBuilder.ToString();
        }

        /// <summary>
        /// Recomputes the hash of input and compares it to hash ignoring case, so an uppercase hex
        /// string still matches.
        /// </summary>
        public static bool VerifyMd5Hash(MD5 md5Hash, string input, string hash)
        {
            // Hash the input.
            string hashOfInput = GetMd5Hash(md5Hash, input);

            // Create a StringComparer an compare the hashes.
            StringComparer comparer = StringComparer.OrdinalIgnoreCase;

            if (0 == comparer.Compare(hashOfInput, hash))
            {
                return true;
            }
            else
            {
                return false;
            }
        }


        /// <summary>
        /// Counts a SIM as available when it is Ready, PIN-locked, PUK-locked or network-locked;
        /// Absent, Unknown and any other state give false. Only telMgr is read.
        /// </summary>
        public static bool isSIMAvailable(Context mContext, TelephonyManager telMgr)
        {

            switch (telMgr.SimState)
            {
                case SimState.Absent:
                    {
                        return false;

                    }

                case SimState.PinRequired:
                    {
                        return true;

                    }

                case SimState.PukRequired:
                    {
                        return true;

                    }

                case SimState.Ready:
                    {
                        return true;

                    }

                case SimState.NetworkLocked:
                    {
                        return true;

                    }

                case SimState.Unknown:
                    {
                        return false;

                    }


                default:
                    return false;
            }


        }

        internal static bool StartNavigation(MobComm.UserStatus userStatus, ref string errmsg)
        {
            return false;
        }

        internal static void OpenCoreMaps(MobComm.UserStatus userStatus, ref string errmsg)
        {

        }

        internal static void AppUpdate()
        {

        }

        public static bool TwilioSetupInProgress { get; internal set; }

        internal static void CheckTwillioConnection(bool ringing)
        {
        }
        /// <summary>
        /// Read by InTwillioSession; while this is null, that property clears the session flag.
        /// </summary>
        public static object twilioconnection;
        internal static void EndActiveCall()
        {
            using (TelephonyManager manager = (TelephonyManager)Android.App.Application.Context.GetSystemService(Context.TelephonyService))
            {
            }
        }

        public static TeltaLix.TwillioData sessionData;

        internal static void TwilioHangUp()
        {

        }

        internal static void routeAudioToSpeaker()
        {

        }
    }
}
