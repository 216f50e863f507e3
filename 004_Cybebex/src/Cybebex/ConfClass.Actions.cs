/*
 * Holds the actions and server commands behind the static configuration class: reacting to saved
 * settings, meeting, status and lone-worker requests, people and group lookups, date presets,
 * phone-number formatting and the startup sequence. Most server calls build a command string from
 * a configured template plus "*postvar" fields and pass it to IpEvvorio, either synchronously, in
 * the background or on the status thread. StartInitialize must run first, because it fills the
 * cached command templates, txtRemoteHost and ctisip that the other methods read. Callbacks raised
 * here let the user interface refresh after a setting or status changes.
 */
namespace Cybebex
{
    using Android.App;
    using Android.Content.PM;
    using Android.OS;
    using Android.Text.Method;
    using Android.Widget;
    using TeltaLix;
    using GartaTec;
    using System;
    using System.Collections.Generic;
    using System.IO.IsolatedStorage;
    using System.Linq;
    using System.Net;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Net.Http;
    using System.Runtime.CompilerServices;
    using Android.Content;
    using Android.Runtime;
    using Android.Views;
    using Android.Telephony;
    using Newtonsoft.Json;

    public static partial class ConfClass
    {
        /// <summary>
        /// Runs the side effects for a setting that has just been saved and returns true only for
        /// the connection and identity group and for LOCATIONON; every other case, including
        /// unlisted names, returns false.
        /// </summary>
        public static bool ActionsWhenSaved(string varname, string formval)
        {
            bool retval = false;

            switch (varname)
            {
                case CTURL:
                case NAME:
                case ANKN:
                case ANKN2:
                case CTMYGROUP:
                case CTEPOST:
                case MOBILENUMBER:
                case COMBINEDCONN:
                case LA:
                case CCODE:
                case AREACODEREMOVE:
                case IDDCODE:
                case MOBACDGROUP:
                case IS:
                case COMPANYNAME:
                case USERTITLE:
                case CTPORT:
                case CTSSLPORT:
                case CTUSESSL:
                case EXTENSIONDDI:
                case HIDEDIALINGNUMBER:
                case EXTINCCALLUSE:
                case INTINCALLUSE:
                case USEEXTENSIONASFASTDIAL:
                case SENDNETINFO:
                case LOCALIMEI:
                    retval = true;
                    // A debug host override takes priority, so a saved server address only
                    // replaces txtRemoteHost when debugip is empty.
                    if (varname.Equals(CTURL) && debugip.Equals(""))
                    {
                        txtRemoteHost = formval;
                    }

                    // In IP mode the server is asked to refresh through the callback; otherwise
                    // the user data is rebuilt locally from the new settings.
                    if (ctisip)
                    {
                        if (onServerRefreshCallBack != null)
                        {
                            onServerRefreshCallBack();
                        }
                    }
                    else
                    {
                        SetLocalUserData();
                    }

                    break;
                case EXT2DESC:
                case EXT4DESC:
                case EXT6DESC:
                case EXT8DESC:
                    // The extension descriptions feed the status data, so it is rebuilt with the
                    // new text.
                    CreateStatusData(true);
                    break;
                case MDHS:
                case MDFS:
                case MDHT:
                case MDFT:
                    SetupManDown();
                    break;
                case LOCATIONON:
                    retval = true;
                    if (onLocationConfigCallBack != null)
                    {
                        onLocationConfigCallBack();
                    }

                    break;
                case LANTMATERISKIKT:

                    if (onRefreshMapLayersCallBack != null)
                    {
                        onRefreshMapLayersCallBack();
                    }

                    break;
                case CURRENTALARMPROFILE:
                    // The profile is applied before listeners are told, so the handler sees the
                    // new current profile.
                    SyvoniaHelper.AlarmProfiles.SetCurrentProfile();

                    if (onLarmProfileChanged != null)
                    {
                        onLarmProfileChanged();
                    }
                    break;

                case ADVANCEDVIEW:
                case LIGHTTHEME:
                case HIDEINFOTEXTMENU:
                case TABORDER:
                    if (onRedrawGuiCallBack != null)
                        onRedrawGuiCallBack();

                    break;
                case USEKEYPAD:
                    // Clearing mainfunctions before the redraw callback makes the GUI build it
                    // again with the new keypad setting.
                    mainfunctions = null;
                    MexUsed = !MConvert.ConvToBool(formval);
                    if (!MexUsed)
                    {
                        // With the keypad in use MEX is also switched off, so the stored MEX
                        // setting never stays on while MexUsed is false.
                        SetConfvarGen(MEX, "0", false);
                    }

                    if (onRedrawGuiCallBack != null)
                    {
                        onRedrawGuiCallBack();
                    }

                    break;
            }

            return retval;
        }


        /// <summary>
        /// Sends the configured end-meeting command with postvar1 set to 0; nothing is sent outside
        /// IP mode or when the template is blank, and the result is always true.
        /// </summary>
        public static bool EndMeeting(bool fromserver = false)
        {
            string senddata = StringExtensions.GetConfString(CTENDMEETINGDATA);
            if (ctisip && !senddata.Trim().Equals(""))
            {
                // ipara1 is shared state that IpEvvorio.CheckResult receives elsewhere, so it is
                // set to the reply template before each send.
                ipara1 = ctreply;
                senddata += "#*postvar1:0";
                Logging.WriteLogEntry("EndMeeting status data:" + senddata, 0, true);

                IpEvvorio.DoIpEvvorio(senddata, txtRemoteHost, true, 0, "EndMeeting", true, false, fromserver, false, false);

            }

            return true;

        }

        /// <summary>
        /// Same flow as EndMeeting, but postvar1 carries the configured number of minutes to
        /// prolong the meeting by.
        /// </summary>
        public static bool ProlongMeeting(bool fromserver = false)
        {
            string senddata = StringExtensions.GetConfString(CTPOSTPONEMEETINGDATA);
            if (ctisip && !senddata.Trim().Equals(""))
            {
                ipara1 = ctreply;
                senddata += "#*postvar1:" + StringExtensions.GetConfString(MEETINGPROLONGMINUTES);
                Logging.WriteLogEntry("ProlongMeeting status data:" + senddata, 0, true);

                IpEvvorio.DoIpEvvorio(senddata, txtRemoteHost, true, 0, "ProlongMeeting", true, false, fromserver, false, false);

            }

            return true;

        }

        /// <summary>
        /// Replaces the stored quick diversion descriptions under the lock and re-raises the
        /// current user status, so handlers of that event see the new descriptions; the handler
        /// runs while the lock is held.
        /// </summary>
        public static bool SetQikDescs(TeltaLix.StaticDiversionDescs sd)
        {
            lock (myStaticDiversionsSync)
            {
                mystaticdiversions = sd;
                if (StatusDataHandler.myuserstatus != null && StatusDataHandler.onMyUserStatusReceived != null)
                {
                    StatusDataHandler.onMyUserStatusReceived(StatusDataHandler.myuserstatus);
                }
            }

            return true;
        }

        /// <summary>
        /// Sends the status server parameters synchronously and returns false unless the first
        /// field that CheckResult reports is "OK"; the second field is only copied into a local.
        /// </summary>
        public static bool reportStatusDataInit()
        {
            string errmes = string.Empty;
            string ret = IpEvvorio.DoIpEvvorioRes(ctserverpara, txtRemoteHost, false, 0, ref errmes, 2000, false, true, false);
            string[] response = IpEvvorio.CheckResult(ret, ConfClass.ipara1, "2");
            if (!response[0].Trim().Equals("OK"))
            {
                errmes = response[1];
                return false;
            }

            return true;
        }

        /// <summary>
        /// Sends the device data when the provider is Aitis and off is false; otherwise it queues
        /// the status parameters in the background, and that branch returns true even when nothing
        /// was sent.
        /// </summary>
        public static bool reportStatusData(bool fromserver = false, bool off = false)
        {
            if (MobComm.CurrentServerProvider == ServerProvider.Aitis && !off)
            {
                string error = string.Empty;
                return SyvoniaHelper.SendDeviceData(ref error);
            }
            else
            {
                if (ctisip && !ctserverpara.Trim().Equals(""))
                {
                    ipara1 = ctreply;
                    Logging.WriteLogEntry("Reporting status data:" + ctserverpara, 0, true);
                    IpEvvorio.DoIpEvvorioBackGround(ctserverpara, 0);

                }

                return true;
            }

        }

        /// <summary>
        /// Returns the raw server text on success, "NOK No data" plus the status when no data
        /// object came back, and "NOK Unknown error" when the command template is blank, so callers
        /// must check for the NOK prefix.
        /// </summary>
        public static string GetAllICDGroups()
        {
            string ret = "NOK Unknown error";
            List<MobComm.UserStatus> contacts = new List<MobComm.UserStatus>();
            if (!StringExtensions.GetConfString(CTGETACDGROUPS).Trim().Equals(""))
            {
                object obj = null;
                string senddata = StringExtensions.GetConfString(CTGETACDGROUPS);
                Logging.WriteLogEntry("GetAllICDGroups:" + senddata, 0, true);

                string status = IpEvvorio.DoIpEvvorio(senddata, txtRemoteHost, false, 0, "GetAllICDGroups", ref obj, true, false, true, false);
                if (obj != null)
                {
                    ret = (string)obj;
                }
                else
                {
                    ret = "NOK No data " + status;
                }
            }

            return ret;
        }


        /// <summary>
        /// Tracks whether a people search result is current; GetMCBPeople sets it to true on
        /// success.
        /// </summary>
        public static bool CurrentSearchUsersActive
        {
            get
            {
                return _CurrentSearchUsersActive;
            }

            set
            {
                // A write that does not change the value is logged, but the assignment still
                // happens.
                if (_CurrentSearchUsersActive == value)
                {
                    Logging.WriteLogEntry("CurrentSearchUsersActive Not in sync", 0, true);
                }

                _CurrentSearchUsersActive = value;
            }
        }

        /// <summary>
        /// Returns the return time for a timed diversion preset; any value not listed keeps
        /// DateTime.Now. BackTomorrow uses tomorrow's date at the configured office start, so the
        /// configured hour must be 0 to 23 and the minute 0 to 59 or the DateTime constructor
        /// throws.
        /// </summary>
        public static DateTime GetTimePreset(TimeDiversionPresets tp)
        {
            DateTime rd = DateTime.Now;

            switch (tp)
            {
                case TimeDiversionPresets.BackinThirtyMinutes:
                    rd = DateTime.Now.AddMinutes(30);
                    break;
                case TimeDiversionPresets.BackinOneHour:
                    rd = DateTime.Now.AddHours(1);
                    break;
                case TimeDiversionPresets.BackinTwoHours:
                    rd = DateTime.Now.AddHours(2);
                    break;
                case TimeDiversionPresets.BackinThreeHours:
                    rd = DateTime.Now.AddHours(3);
                    break;
                case TimeDiversionPresets.BackTomorrow:
                    rd = DateTime.Now.AddDays(1);
                    rd = new DateTime(rd.Year, rd.Month, rd.Day, StringExtensions.GetConfInt(OfficeStarthour), StringExtensions.GetConfInt(OfficeStartminute), 0);
                    break;
            }

            return rd;
        }/*DateTime GetTimePreset(TimeDiversionPresets tp)*/

        /// <summary>
        /// Returns the first date on or after start that falls on day, within a window of weeks
        /// times seven days. Example with weeks 1: start Tuesday (2), Monday (1) gives (1 - 2 + 7)
        /// % 7 = 6 days on; a Monday start gives 0, the same day.
        /// </summary>
        public static DateTime GetNextWeekday(DateTime start, DayOfWeek day, int weeks = 1)
        {
            int weeksinint = weeks * 7;
            // Adding weeksinint keeps the difference non-negative, since the weekday difference is
            // never below -6, so the remainder lies in 0 to weeksinint - 1.
            int daysToAdd = ((int)day - (int)start.DayOfWeek + weeksinint) % weeksinint;

            return start.AddDays(daysToAdd);
        }

        /// <summary>
        /// Returns the date for a date diversion preset at the configured office start time, with
        /// DateTime.Now for unlisted values; the same hour and minute limits apply as in
        /// GetTimePreset.
        /// </summary>
        public static DateTime GetDatePreset(DateDiversionPresets dp)
        {
            DateTime rd = DateTime.Now;

            switch (dp)
            {

                case DateDiversionPresets.BackTomorrow:
                    rd = DateTime.Now.AddDays(1);
                    rd = new DateTime(rd.Year, rd.Month, rd.Day, StringExtensions.GetConfInt(OfficeStarthour), StringExtensions.GetConfInt(OfficeStartminute), 0);
                    break;
                case DateDiversionPresets.BackNextWeek:
                    // Next Monday at the configured office start time; the search starts from
                    // tomorrow, so on a Monday this gives the Monday a week later.
                    rd = ConfClass.GetNextWeekday(DateTime.Now.AddDays(1), DayOfWeek.Monday, 1);
                    rd = new DateTime(rd.Year, rd.Month, rd.Day, StringExtensions.GetConfInt(OfficeStarthour), StringExtensions.GetConfInt(OfficeStartminute), 0);
                    break;
                case DateDiversionPresets.BackInTwoWeeks:
                    // With weeks 2 the offset comes from (1 - tomorrow + 14) % 14, so on a Wednesday
                    // this is 12 days on, the Monday after next; on a Monday it is two weeks on.
                    rd = ConfClass.GetNextWeekday(DateTime.Now.AddDays(1), DayOfWeek.Monday, 2);
                    rd = new DateTime(rd.Year, rd.Month, rd.Day, StringExtensions.GetConfInt(OfficeStarthour), StringExtensions.GetConfInt(OfficeStartminute), 0);
                    break;
                case DateDiversionPresets.BackInThreeWeeks:
                    // With weeks 3, a Thursday tomorrow (4) gives (1 - 4 + 21) % 21 = 18 days on.
                    rd = ConfClass.GetNextWeekday(DateTime.Now.AddDays(1), DayOfWeek.Monday, 3);
                    rd = new DateTime(rd.Year, rd.Month, rd.Day, StringExtensions.GetConfInt(OfficeStarthour), StringExtensions.GetConfInt(OfficeStartminute), 0);
                    break;
            }

            return rd;
        }

        /// <summary>
        /// Searches people on the server and returns the raw result text or a NOK message in the
        /// same way as GetAllICDGroups.
        /// </summary>
        public static string GetMCBPeople(string searchfilter, string groupname, int grouptype, int filtertype)
        {
            string ret = "NOK Unknown Error";
            // A blank group name is sent as "x", so postvar2 is never empty in the request.
            if (groupname.Trim().Equals(""))
            {
                groupname = "x";
            }

            List<MobComm.UserStatus> contacts = new List<MobComm.UserStatus>();
            if (!ctgetpeople.Trim().Equals(""))
            {
                object obj = null;
                // The search filter is hex-encoded so its characters cannot clash with the '*' and
                // '#' separators of the request string.
                string senddata = ConfClass.ctgetpeople + "*postvar1:" + MobComm.ToHex(searchfilter) + "#*postvar2:" + groupname + "#*postvar3:" + grouptype + "#";
                Logging.WriteLogEntry("GetMCBPeople:" + senddata, 0, true);

                string status = IpEvvorio.DoIpEvvorio(senddata, ConfClass.txtRemoteHost, false, 0, "GetPeople", ref obj, true, false, true, false);
                if (obj != null)
                {
                    CurrentSearchUsersActive = true;
                    ret = (string)obj;
                }
                else
                {
                    ret = "NOK No data " + status;
                }
            }

            return ret;
        }

        /// <summary>
        /// Builds and sends the same people request as GetMCBPeople but leaves
        /// CurrentSearchUsersActive unchanged.
        /// </summary>
        public static string GetMCBPeopleNew(string searchfilter, string groupname, int grouptype, int filtertype, StatusDataHandler.StatusCommandDone deledone)
        {
            string ret = "NOK Unknown Error";
            if (groupname.Trim().Equals(""))
            {
                groupname = "x";
            }

            List<MobComm.UserStatus> contacts = new List<MobComm.UserStatus>();
            if (!ctgetpeople.Trim().Equals(""))
            {
                object obj = null;
                string senddata = ConfClass.ctgetpeople + "*postvar1:" + MobComm.ToHex(searchfilter) + "#*postvar2:" + groupname + "#*postvar3:" + grouptype + "#";
                Logging.WriteLogEntry("GetMCBPeople:" + senddata, 0, true);

                string status = IpEvvorio.DoIpEvvorio(senddata, ConfClass.txtRemoteHost, false, 0, "GetPeople", ref obj, true, false, true, false);
                if (obj != null)
                {
                    ret = (string)obj;
                }
                else
                {
                    ret = "NOK No data " + status;
                }
            }

            return ret;
        }

        /// <summary>
        /// Loads settings and the menu, caches the command templates and flags the other methods
        /// read, and starts the first server traffic. It returns false with errmsg filled only when
        /// the settings reload or the menu load fails. The server message loading runs on a
        /// background task that is not awaited, so it may still be running after this returns true.
        /// </summary>
        public static bool StartInitialize(ref string errmsg, int osversion = 5, bool init = true)
        {
            Logging.WriteLogEntry("StartInitialize", 0, true);
            Logging.WriteLogEntry("StartInitialize ThreadPool.SetMinThreads (8, 8)", 0, true);
            System.Threading.ThreadPool.SetMinThreads(8, 8);
            string filename = "conf/menu.xml";
            // A missing settings table or one with fewer than ten entries counts as not loaded and
            // triggers a reload from the downloaded configuration.
            if (AppSettings.Settings == null || AppSettings.Settings.Count < 10)
            {
                if (!AppSettings.ReloadAppSettings(osversion, ref errmsg, AppSettings.oldSettings))
                {
                    errmsg = "Could not read downloaded configuration " + errmsg;
                    Logging.WriteLogEntry("StartInitialize  " + errmsg, 0, true);
                    return false;
                }
            }

            Logging.WriteLogEntry("StartInitialize AppSettings.Settings is ok", 0, true);

            if (onProgramName != null)
                onProgramName(GetConfString(CLIENT), GetConfString(CLIENTLONG));

            if (onResellerData != null)
                onResellerData(GetConfString(SPLASHSPIC), GetConfString(RESELLERCOMPANY));

            Logging.WriteLogEntry("StartInitialize SetConfvarGen ConfClass.LOCALIMEI", 0, true);
            SetConfvarGen(LOCALIMEI, DeviceData.IMEI(null), true);

            debugmode = GetConfBool(DEBUG);

            uselocationinbackgroundhp = StringExtensions.GetConfBool(LOCATIONHIGHBACK);

            if (initcallback != null)
                initcallback("Loading string resources");

            Logging.WriteLogEntry("StartInitialize StringResources.LoadCurrentResource", 0, true);
            StringResources.LoadCurrentResource();

            if (initcallback != null)
                initcallback("Loading menu");

            // The menu has to be loaded before the mother status availability and
            // usinghiddennumber are worked out below.
            if (!LoadMenu.GetMenu(filename, ref errmsg))
                return false;

            SetInstalled(true, osversion);
            if (initcallback != null)
                initcallback("Setting OS Version");

            // The remote host is set before the initial server calls further down, which all send
            // to txtRemoteHost.
            if (debugip.Equals(""))
            {
                txtRemoteHost = GetConfString(CTURL);
            }
            else
            {
                txtRemoteHost = debugip;
            }

            // The debug licence id overwrites MYLICID and CTUSERNAME before myuserid is read from
            // MYLICID below, so the override reaches myuserid.
            if (debuglicid != 0)
            {
                SetConfvarGen(MYLICID, debuglicid.ToString(), false);
                SetConfvarGen(CTUSERNAME, debuglicid.ToString(), false);
            }

            //sets some variable that are used often
            if (initcallback != null)
                initcallback("Reading configdata");

            ctstartup = GetConfString(CTSTARTUP);
            ctdialing = GetConfString(CTDIALING);
            ctreply = GetConfString(CTREPLY);
            ctdialtext = GetConfString(CTDIALTEXT);
            cthangup = GetConfString(CTHANGUP);
            ctlocation = GetConfString(CTLOCATION);
            ctgetpeople = GetConfString(CTGETPEOPLE);
            ctsetpresence = GetConfString(CTSETPRESENCE);
            ctremovepresence = GetConfString(CTREMOVEPRESENCE);
            myuserid = GetConfString(MYLICID);
            myuserid2 = "@" + GetConfString(ANKN);
            cttile = GetConfString(CTTILEDATA);
            cttilex = GetConfString(CTXTILEDATA);
            ctorientationmove = GetConfString(CTORMOVDATA);
            cttoast = GetConfString(CTTOASTMESSAGE);
            ctnetworkinfo = GetConfString(CTNETWDATA);
            ctmess = GetConfString(CTCHATDATA);
            ctdial = GetConfBool(CTDIAL);
            gpslat = GetConfString(GPSLAT);
            gpslong = GetConfString(GPSLONG);
            barafinmex = GetConfBool(USEOPERATORMEX);
            ctnetworkinfo = GetConfString(CTNETWDATA);
            ctdialdeskphonedata = GetConfString(CTDIALDESKDATA);
            ctcreateemessagegroup = GetConfString(CTCREATEMG);
            ctupdatemessagegroup = GetConfString(CTUPDATEMG);
            ctdeleteemessagegroup = GetConfString(CTDELETEMG);
            // MEX is only counted as used when the keypad is off and a PBX is configured.
            MexUsed = !GetConfBool(USEKEYPAD) && GetConfBool(PBXUSED);
            motherstauseshiddenonhomepage = new List<int>();
            motherstauseshiddeninmenu = new List<int>();

            // Comma-separated lists of mother status numbers; each entry passes through
            // MConvert.ConvToInt, and a blank setting leaves the list empty.
            var mstatstoremove = StringExtensions.GetConfString(MOTHERSTATUSESHIDDENONHOMEPAGE);
            if (!string.IsNullOrWhiteSpace(mstatstoremove))
            {
                foreach (var x in mstatstoremove.Split(','))
                {
                    motherstauseshiddenonhomepage.Add(MConvert.ConvToInt(x));
                }
            }

            var mstatstoremove2 = StringExtensions.GetConfString(MOTHERSTATUSESHIDDENINMENU);
            if (!string.IsNullOrWhiteSpace(mstatstoremove2))
            {
                foreach (var x in mstatstoremove2.Split(','))
                {
                    motherstauseshiddeninmenu.Add(MConvert.ConvToInt(x));
                }

            }


            ctisip = GetConfBool(CTISIP);
            isadmin = GetConfBool(ADMIN);
            ctserverpara = GetConfString(CTSTATSRVPARA);
            ctgetchats = GetConfString(CTGETCHATS);

            progtype = GetConfInt2(PGTYPE);
            CurrentNetWorkId = GetConfString(CTNETSSID);
            addtofavourites = GetConfString(CTADDTOFAVOURITES);
            stopmonitoringsearch = GetConfString(CTSTOPMONITORINGSEARCH);
            missedcallsread = GetConfString(MISSEDCALLSREAD);
            removefromfavourites = GetConfString(CTREMOVEFROMFAVOURITES);
            getcallog = GetConfString(CTGETCALLLOG);

            MobComm.MotherStatuses.SetMotherStatusAvailability(ctisip, LoadMenu.totmenu.menu);

            usinghiddennumber = (LoadMenu.GetMenuByMotherStat(11, false, 0, 0) != null);

            InitializeBytesData(osversion);
            inbackgroundstate = false;
            if (init)
            {
                if (initcallback != null)
                    initcallback("Loading statusdata");
                LoadStatusData();
                int messageid = 0;

                bool mcbopen = IpEvvorio.IsMCBOpen();

                if (ctisip)
                {
                    if (initcallback != null)
                        initcallback("Loading remote messages");

                    // Reports status, loads this user's messages, then loads all messages from the
                    // latest known id, or from 0 when none were loaded, in that order on one
                    // background task.
                    var t = Task.Run(() =>
                    {
                        reportStatusDataInit();

                        if (LoadMyMessages())
                        {
                            if (CurrentMessages.cre != null)
                            {
                                messageid = CurrentMessages.cre.GetLatestDbid();
                            }
                        }

                        LoadAllMessages(messageid, true);
                    });
                }
                else
                {
                    // Outside IP mode the ACD groups are set up synchronously instead.
                    SetAcdGroups();
                }

                // Status boxes are built only once; a later call keeps the existing ones.
                if (statusboxes == null)
                {
                    SetStatusBoxes(StatusDataHandler.myuserstatus);
                }
            }


            missedcalls = AppSettings.LoadMissedCalls();

            // Preset rules are set up on a background task that is not awaited.
            var t2 = Task.Run(() =>
            {
                GartaTec.LoadMenu.SetPresetRules();
            });

            return true;
        }/*public static bool StartInitialize(ref string errmsg, int osversion = 5, bool init = true)*/


        /// <summary>
        /// Uses the configured CTEPOST value with all non-alphanumeric characters removed as the
        /// client's unique id.
        /// </summary>
        public static string GetConfUniqueId()
        {
            return StringExtensions.ToAlphaNumericOnly(StringExtensions.GetConfString(CTEPOST));
        }

        public static string TwilioTokenUrl
        {

            get
            {
                // Builds a plain http URL from the host, the CT port and URL-encoded client
                // values; StatusDataHandler.myuserstatus must be set or reading Extension throws a
                // NullReferenceException.
                return "http://" + txtRemoteHost + ":" + GetCTPort() + "/twiliotoken?clientName=" + IpEvvorio.URLEncode(ConfClass.GetConfUniqueId()) + "&installationId=" + StringExtensions.GetConfString(CONFIGID) + "&clientNr=" + IpEvvorio.URLEncode(StatusDataHandler.myuserstatus.Extension);
            }
        }

        /// <summary>
        /// Turns a number into international form. Blank numbers, those shorter than four
        /// characters and those already starting with '+' come back unchanged; "0044123456" becomes
        /// "+44123456". Otherwise, with AREACODEREMOVE set and CCODE "44", "07123456" becomes
        /// "+447123456"; without AREACODEREMOVE the leading digit is kept.
        /// </summary>
        public static string GetNumberWithPlus(string number)
        {
            if (string.IsNullOrWhiteSpace(number))
                return number;
            if (number.Length < 4)
                return number;
            if (number[0] == '+')
                return number;
            if (number.Substring(0, 2).Equals("00"))
            {
                number = "+" + number.Substring(2);
                return number;
            }


            if (!string.IsNullOrWhiteSpace(StringExtensions.GetConfString(AREACODEREMOVE)))
            {
                // Only the first character is dropped, whatever it is.
                number = number.Substring(1);
            }
            number = "+" + StringExtensions.GetConfString(CCODE) + number;

            return number;
        }

        public static bool UsingVoip
        {
            get
            {
                return StringExtensions.GetConfInt(PBXCONNECTORID) == 14 /*Twilio*/;
            }
        }

        /// <summary>
        /// Logs the device out by sending the licence id and IMEI as query parameters. The result
        /// is true only when the response text is "ok" in any letter case; on an exception, result
        /// holds the exception message.
        /// </summary>
        internal static bool UnRegisterDevice(ref string result)
        {
            result = "Unknown error";
            try
            {
                using (var webClient = new WebClient())
                {
                    webClient.QueryString.Add("licenseId", StringExtensions.GetConfString(MYLICID));
                    webClient.QueryString.Add("imei", StringExtensions.GetConfString(IMEI));
                    result = webClient.DownloadString("http://www.vendor.example/api/user-log-out/");
                }
            }
            catch (Exception e)
            {
                result = e.Message;
            }

            if (result.ToLower().Equals("ok"))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Sends the emergency command with eon and reason through the status thread, and deledone
        /// receives completion.
        /// </summary>
        public static bool SendEmergencyDirect(int eon, int reason, StatusDataHandler.StatusCommandDone deledone)
        {
            string senddata = StringExtensions.GetConfString(CTEMERGENCY);
            senddata = senddata + "*postvar1:" + eon + "*postvar2:" + reason;
            return IpEvvorio.DoCommandOnStatusThread(senddata, "SendEmergencyDirect", deledone);
        }

        public static bool SendDtmf(string dtmf, StatusDataHandler.StatusCommandDone deledone)
        {
            string senddata = StringExtensions.GetConfString(CTPBXDTMF);
            // The request string itself uses '*' and '#' as separators, so DTMF "1*2#" is sent as
            // "1E2F".
            dtmf = dtmf.Replace("*", "E");
            dtmf = dtmf.Replace("#", "F");
            return IpEvvorio.DoCommandOnStatusThread(senddata + "*postvar1:" + dtmf, "SendDtmf", deledone);
        }

        /// <summary>
        /// Same emergency command as SendEmergencyDirect, sent in the background; the result is
        /// true only when the background call returns exactly "OK".
        /// </summary>
        public static bool SendEmergencyBackGround(int eon, int reason)
        {
            string senddata = StringExtensions.GetConfString(CTEMERGENCY);
            senddata = senddata + "*postvar1:" + eon + "*postvar2:" + reason;
            return IpEvvorio.DoIpEvvorioBackGround(senddata, 0).Equals("OK");
        }

        public static bool LoneWorkerCheckOutDirect(StatusDataHandler.StatusCommandDone deledone)
        {
            string senddata = StringExtensions.GetConfString(CTLONEWORKERCHECKOUT);
            return IpEvvorio.DoCommandOnStatusThread(senddata, "SendEmergencyDirect", deledone);
        }

        public static bool LoneWorkerCheckInDirect(StatusDataHandler.StatusCommandDone deledone)
        {
            string senddata = StringExtensions.GetConfString(CTLONEWORKERCHECKIN);
            return IpEvvorio.DoCommandOnStatusThread(senddata, "SendEmergencyDirect", deledone);
        }

        public static bool LoneWorkerCheckInBackGround()
        {
            string senddata = StringExtensions.GetConfString(CTLONEWORKERCHECKIN);
            return IpEvvorio.DoIpEvvorioBackGround(senddata, 0).Equals("OK");
        }

        public static bool LoneWorkerCheckOutBackGround()
        {
            string senddata = StringExtensions.GetConfString(CTLONEWORKERCHECKOUT);
            return IpEvvorio.DoIpEvvorioBackGround(senddata, 0).Equals("OK");
        }

        /// <summary>
        /// The new lone-worker session state is the command's result, so a failed extend marks the
        /// session as ended.
        /// </summary>
        public static bool ExtendLoneWorkerSession(MobComm.UserStatus us, StatusDataHandler.StatusCommandDone deledone)
        {
            string senddata = StringExtensions.GetConfString(CTEXTENDLONEWORKERSESS);
            ConfClass.inLoneWorkerSession = IpEvvorio.DoCommandOnStatusThread(senddata, "ExtendLoneWorkerSession", deledone);
            return ConfClass.inLoneWorkerSession;
        }

        public static bool EndLoneWorkerSession(MobComm.UserStatus us, StatusDataHandler.StatusCommandDone deledone)
        {
            string senddata = StringExtensions.GetConfString(CTENDLONEWORKERSESS);
            // A successful end clears inLoneWorkerSession and a failed one keeps it set, but the
            // method returns true either way.
            ConfClass.inLoneWorkerSession = !IpEvvorio.DoCommandOnStatusThread(senddata, "EndLoneWorkerSession", deledone);
            return true;
        }

        internal static bool CreateLoneWorkerSession(MobComm.UserStatus us, int sessionHours, int sessionMinutes, int sessionCheckinMinutes, string fgpslat, string fgpslon, string locationText, StatusDataHandler.StatusCommandDone deledone)
        {
            string senddata = StringExtensions.GetConfString(CTCRLONEWORKERSESS);
            // Hours and minutes travel as one field joined by '-', for example 2 and 30 as "2-30";
            // latitude and longitude are joined the same way in postvar3.
            senddata = senddata + "*postvar1:" + sessionHours + "-" + sessionMinutes + "*postvar2:" + sessionCheckinMinutes;
            senddata = senddata
                             + "*postvar3:" + fgpslat + "-" + fgpslon
                             + "*postvar4:" + IpEvvorio.URLEncode(locationText);

            ConfClass.inLoneWorkerSession = IpEvvorio.DoCommandOnStatusThread(senddata, "CreateLoneWorkerSession", deledone);
            return ConfClass.inLoneWorkerSession;
        }

        /// <summary>
        /// Sets up the session timers from the session length and its start time and always returns
        /// true.
        /// </summary>
        internal static bool SessionMilliSeconds(int sessionhours, int sessionminutes, DateTime startdate, Action sessionend, SessionTimeCallBack elapsed)
        {
            TimeSpan totsess = new TimeSpan(0, sessionhours, sessionminutes, 0, 0);

            DateTime sessionendtime = startdate.Add(totsess);
            TimeSpan diff1 = DateTime.Now - startdate;
            // The time left is the full length minus the time already passed; a one-hour session
            // started 20 minutes ago fires after 40 minutes, that is 2,400,000 ms.
            TimeSpan stopin = totsess - diff1;
            CancellationTokenSource csource = new CancellationTokenSource();

            //start the timer event

            var scalc = new MTimer((state) =>
            {
                // The one-shot timer (period Infinite) calls sessionend first and then cancels the
                // token source.
                if (sessionend != null)
                    sessionend();

                //actions when session expires on timeout
                if (csource != null)
                    csource.Cancel();

            }/*TimerCallback*/, null, (long)stopin.TotalMilliseconds, Timeout.Infinite);


            //start the timer to calculate elapsed time
            var t2 = Task.Factory.StartNew(() =>
            {
                bool kjor = true;
                try
                {
                    // Once a second, reports the whole seconds left until sessionendtime and stops
                    // once that time is reached.
                    while (kjor && (DateTime.Now < sessionendtime))
                    {
                        Thread.Sleep(1000);
                        if (elapsed != null)
                        {
                            elapsed((int)(sessionendtime - DateTime.Now).TotalSeconds);
                        }

                    }
                }
                catch (OperationCanceledException)
                {
                    kjor = false;
                }
            }, csource.Token);


            return true;
        }

        /// <summary>
        /// Shows the lone-worker check-out question on the UI thread; the first handler checks out
        /// in the background, the second sends a background emergency with reason 14.
        /// </summary>
        public static void AskToCheckOut()
        {
            MRunOnUiThread.Run((Activity)null, () =>
            {
                MAsk.Ask(StringExtensions.translate("activeloneworkersession"), StringExtensions.translate("loneworkercheckout"),
                (o, e) =>
                {
                    ConfClass.LoneWorkerCheckOutBackGround();
                },
                (o, e) =>
                {

                    ConfClass.SendEmergencyBackGround(1, 14);
                }
                , "hanvisa24");
            }, "AskToCheckOut");
        }

        /// <summary>
        /// Check-in counterpart of AskToCheckOut; the second handler sends the background emergency
        /// with reason 13.
        /// </summary>
        public static void AskToCheckIn()
        {
            MRunOnUiThread.Run((Activity)null, () =>
            {
                MAsk.Ask(StringExtensions.translate("activeloneworkersession"), StringExtensions.translate("loneworkercheckin"),
                (o, e) =>

                {
                    ConfClass.LoneWorkerCheckInBackGround();
                },
                (o, e) =>
                {

                    ConfClass.SendEmergencyBackGround(1, 13);
                }
                , "hanvisa24");
            }, "AskToCheckOut");
        }

        /// <summary>
        /// Converts a check-in interval in minutes to milliseconds, for example 15 to 900,000.
        /// </summary>
        internal static long SessionCheckInMilliSeconds(int checkinfreq)
        {
            TimeSpan totsess = new TimeSpan(0, 0, checkinfreq, 0, 0);
            return (long)totsess.TotalMilliseconds;

        }
    }/*public static class ConfClass*/
}
