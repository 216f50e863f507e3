/*
 * Collects the integer and string codes shared across the app, grouped by subject into static
 * classes. The subjects are add-ons, call logs, client programs, contact filters, main functions
 * and their placement, audio encodings, map styles and providers, device types, notification keys,
 * swipe actions and item types, PBX connectors, tile actions, status-thread pauses and tab pages.
 * These are const fields rather than enums, so any int is accepted where one is expected. Each
 * value is copied into calling code at compile time, so a changed value only takes effect in
 * assemblies rebuilt against it. Renumbering changes the meaning of any code already stored or
 * sent.
 */
namespace TeltaLix
{
    /// <summary>
    /// Values jump from 5 to 8. Only TASKMANAGER (9) has the same number as its like-named member
    /// in MainFunctionConstants; LOCATIONMANAGER, STATUSMANAGER, LONEWORKER and HUNTING differ, so
    /// the two sets cannot be swapped.
    /// </summary>
    public static class AddonConstants
    {
        public const int LOCATIONMANAGER = 1;
        public const int STATUSMANAGER = 2;
        public const int LONEWORKER = 3;
        public const int GEOFENCE = 4;
        public const int VOICEMAILIVR = 5;
        public const int HUNTING = 8;
        public const int TASKMANAGER = 9;
    }

    /// <summary>
    /// UNKNOWN is 0, so an int field that was never set reads as unknown rather than as a real
    /// direction.
    /// </summary>
    public static class CallLogDirections
    {
        public const int UNKNOWN = 0;
        public const int INCOMING = 1;
        public const int OUTGOING = 2;
        public const int MISSED = 3;
        public const int NOANSWER = 4;
    }

    /// <summary>
    /// Zero again covers an unset value; the other codes tell what kind of party a logged number
    /// belongs to.
    /// </summary>
    public static class CallLogNumberType
    {
        public const int UNKNOWN = 0;
        public const int CYBEBEXUSER = 1;
        public const int ICDGROUP = 2;
        public const int VM = 3;
    }

    /// <summary>
    /// Zero means unset; the other codes tell which log a call entry came from.
    /// </summary>
    public static class CallLogType
    {
        public const int UNKNOWN = 0;
        public const int LOCALTELEPHONE = 1;
        public const int MCBLOG = 2;
        public const int REMOTEPBX = 3;
    }

    /// <summary>
    /// Numbered 0 to 6 with no gap. The first program takes 0 rather than an unknown marker, so an
    /// unset field reads as Cybebex.
    /// </summary>
    public static class ClientPrograms
    {
        public const int Cybebex = 0;
        public const int nextG = 1;
        public const int Bralanix = 2;
        public const int Hunting = 3;
        public const int Meltero = 4;
        public const int Jalvitro = 5;
        public const int TryggMedborgare = 6;
    }

    /// <summary>
    /// Zero selects ALLUSERS, so an unset filter gives the widest list.
    /// </summary>
    public static class ContactPickerFilters
    {
        public const int ALLUSERS = 0;
        public const int USERSWITHPHONENUMBER = 1;
        public const int MCBUSERS = 2;
        public const int MESSAGEGROUPEDIT = 3;
        public const int SEARCHBYPHONENUMBER = 4;
        public const int ONLYEXTENSIONS = 5;
    }

    public static class FunctionTypes
    {
        public const int MAINFUNCTION = 1;
        public const int ADDITIONALFUNCTION = 2;
    }

    /// <summary>
    /// Starts at 1 with no zero member, unlike MEncodingType where 0 is None. Nothing here maps one
    /// set onto the other.
    /// </summary>
    public static class MAudioEncoding
    {
        public const int WAVE16BITMONO = 1;
        public const int MP31152 = 2;
    }

    public static class MEncodingType
    {
        public const int None = 0;
        public const int LAMEMp3Writer = 1;
        public const int Mp3Frame = 2;
    }

    /// <summary>
    /// Values run 1 to 19 with 2 and 4 unused, and no member is 0, so an unset value matches no
    /// function.
    /// </summary>
    public static class MainFunctionConstants
    {
        public const int DIALPAD = 1;
        public const int CHAT = 3;
        public const int MYSTATUS = 5;
        public const int COLLEGUES = 6;
        public const int FUNCHOLDER = 7;
        public const int PBXFUNCTIONS = 8;
        public const int TASKMANAGER = 9;
        public const int LOCATIONMANAGER = 10;
        public const int LONEWORKER = 11;
        public const int STATUSMANAGER = 12;
        public const int OPTIONSMENU = 13;
        public const int HUNTING = 13;
        public const int SESSIONS = 14;
        public const int NEARBY = 15;
        public const int ALITISSETTINGS = 16;
        public const int ALITISLARM = 17;
        public const int ABOUT = 18;
        public const int ALITISLARM2 = 19;
    }

    /// <summary>
    /// NONE is 0 although it is listed last; declaration order has no effect on const values.
    /// </summary>
    public static class MainFunctionLocation
    {
        public const int TAB = 1;
        public const int TABPAGE = 2;
        public const int ACTIONBAR = 3;
        public const int NONE = 0;
    }

    /// <summary>
    /// Unlike TabPages, Default takes 0 here. MyStatus is 3 here but 4 in TabPages, so tab-order
    /// codes and tab-page codes cannot be used interchangeably.
    /// </summary>
    public static class MainFunctionTabOrders
    {
        public const int Default = 0;
        public const int PhoneDialer = 1;
        public const int Collegues = 2;
        public const int MyStatus = 3;
        public const int Sessions = 4;
        public const int PTT = 5;
        public const int Hunting = 6;
    }

    /// <summary>
    /// Each value equals its member name, so a stored label can be compared directly as text.
    /// </summary>
    public static class CybebexGoogleMapView
    {
        public const string Satellite = "Satellite";
        public const string Hybrid = "Hybrid";
        public const string Normal = "Normal";
        public const string Terrain = "Terrain";
    }

    /// <summary>
    /// The first four are plain labels like the Google set. The V9 members hold full Mapbox style
    /// URIs, and MapboxStreets is a label distinct from the URI in MapboxStreetsV9.
    /// </summary>
    public static class CybebexMapBoxMapView
    {
        public const string Satellite = "Satellite";
        public const string DarkLight = "DarkLight";
        public const string Normal = "Normal";
        public const string MapboxStreets = "MapboxStreets";
        public const string MapboxStreetsV9 = "mapbox://styles/mapbox/streets-v9";
        public const string MapboxOutDoorsV9 = "mapbox://styles/mapbox/outdoors-v9";
        public const string MapboxSatelliteStreetsV9 = "mapbox://styles/mapbox/satellite-streets-v9";
        public const string MapboxDarkV9 = "mapbox://styles/mapbox/dark-v9";
        public const string MapboxLightV9 = "mapbox://styles/mapbox/light-v9";
    }

    /// <summary>
    /// DEFAULT is 0, so an unset provider int selects the default map rather than Mapbox.
    /// </summary>
    public static class CybebexMapProvider
    {
        public const int DEFAULT = 0;
        public const int MAPBOX = 1;
    }

    /// <summary>
    /// None is 0, and Android and Android2 are separate codes, 1 and 5.
    /// </summary>
    public static class CybebexMexTypes
    {
        public const int None = 0;
        public const int Android = 1;
        public const int Blackberry = 2;
        public const int iPhone = 3;
        public const int WindowsPhone = 4;
        public const int Android2 = 5;
    }

    /// <summary>
    /// Each value equals its member name, which keeps keys written and read under the same text.
    /// </summary>
    public static class CybebexNotificationParams
    {
        public const string startup = "startup";
        public const string scpara1 = "scpara1";
        public const string scpara2 = "scpara2";
        public const string scuserid = "scuserid";
    }

    /// <summary>
    /// Codes run 1 to 40 without gaps, and 0 is not an action, so an unset value matches none. Many
    /// come in opposite pairs, for example TurnOffLocationSharing 8 and TurnOnLocationSharing 9.
    /// </summary>
    public static class CybebexSwipeActions
    {
        public const int DeleteConversation = 1;
        public const int ClearPresence = 2;
        public const int NewPresence = 3;
        public const int ClearForward = 4;
        public const int NewForward = 5;
        public const int TurnOffCalendarSharing = 6;
        public const int TurnOnCalendarSharing = 7;
        public const int TurnOffLocationSharing = 8;
        public const int TurnOnLocationSharing = 9;
        public const int Cancel = 10;
        public const int EndMeeting = 11;
        public const int ProLongMeeting = 12;
        public const int DeActiveTriggeredQikRule = 13;
        public const int ActiveTriggeredQikRule = 14;
        public const int DeActiveSchedluedQikRule = 15;
        public const int ActiveScheduledQikRule = 16;
        public const int DeActivePresenceQikRule = 17;
        public const int ActivePresenceQikRule = 18;
        public const int EditQikRule = 19;
        public const int DeleteQikRule = 20;
        public const int ForgetQikRule = 21;
        public const int RemoveCollegueFromFavourites = 22;
        public const int AddCollegueToFavourite = 23;
        public const int Chat = 24;
        public const int OpenCoreMaps = 25;
        public const int StartNavigation = 26;
        public const int CopyLocationText = 27;
        public const int EdiInOfficeMacro = 28;
        public const int CreateEditGeoFence = 29;
        public const int CloneAdminQikRule = 30;
        public const int CloneAdminInOfficeRule = 31;
        public const int LoginAllICDGroups = 32;
        public const int LogoutAllICDGroups = 33;
        public const int DeleteVoiceMailMessage = 34;
        public const int DownLoadVoiceMailMessage = 35;
        public const int LeaveSession = 36;
        public const int AcceptSession = 37;
        public const int Listen = 38;
        public const int StopListen = 39;
        public const int ShowSessionUsers = 40;
    }

    /// <summary>
    /// Unknown is 0. The three QikRule kinds get separate codes: presence 3, trigger 4, schedule 5.
    /// </summary>
    public static class CybebexSwipeItemTypes
    {
        public const int Unknown = 0;
        public const int Conversation = 1;
        public const int StatusRow = 2;
        public const int PresenceBasedQikRule = 3;
        public const int TriggerBasedQikRule = 4;
        public const int ScheduleBasedQikRule = 5;
        public const int CollegueRow = 6;
        public const int InOfficeRow = 7;
        public const int VoiceMailMessage = 8;
        public const int Sessions = 9;
    }

    /// <summary>
    /// Numbers are sparse (0, 3, 5, 7, 9, 11, then 12 to 15), so code must compare against these
    /// members and cannot assume a contiguous range or index an array by them.
    /// </summary>
    public static class PBXConnectors
    {
        public const int Mobile_Exclusive = 0;
        public const int Mondago = 3;
        public const int Poltys = 5;
        public const int V8020 = 7;
        public const int Native = 9;
        public const int Combined = 11;
        public const int CybebexTapi = 12;
        public const int CommSoft = 13;
        public const int Twillio = 14;
        public const int Asterisk = 15;
    }

    /// <summary>
    /// Starts at 1, so 0 selects no tile action.
    /// </summary>
    public static class SecondaryTileActions
    {
        public const int SHOW_OVERVIEW = 1;
        public const int DIAL_EXTENSION = 2;
        public const int CHAT = 3;
        public const int SHOW_LOCATION = 4;
        public const int DIAL_MOBILE = 5;
        public const int SEND_EMAIL = 6;
    }

    /// <summary>
    /// Held as strings, not ints, so they must be parsed before any numeric use; STOP is the
    /// negative text "-1".
    /// </summary>
    public static class StatuThreadPauses
    {
        public const string STOP = "-1";
        public const string EXITEDSTATUSTHREAD = "5000";
    }

    /// <summary>
    /// Starts at 1 with no zero page; see MainFunctionTabOrders for its differing numbers.
    /// </summary>
    public static class TabPages
    {
        public const int DialPad = 1;
        public const int Collegues = 2;
        public const int Hanvisning = 3;
        public const int MyStatus = 4;
    }
}
