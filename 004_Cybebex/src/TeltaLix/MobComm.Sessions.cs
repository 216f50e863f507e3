/*
 * Defines the data types for a client's user status, its sessions, its XML-backed menus and its
 * command forms. They are plain records apart from a few helpers. UserStatus holds an MSessions
 * list. Its inLoneWorkerSession, ActiveSessionInvitations and InSession members read that list by
 * SessionType and by the SessionUserState codes 0, 1 and 3. MSessions guards its own query and
 * replace methods with a private lock, while inherited List members do not take that lock. A menu
 * carries WebOutGoingCommand entries that CmdIsEnabled looks up, and
 * WebOutGoingCommand.SetFormItems rebuilds a FormItems list from its Command value.
 */
using Cybebex;
using GartaTec;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Xml.Serialization;

namespace TeltaLix
{
    public partial class MobComm
    {
        

        #region UserStatus

        public static partial class SessionTypes
        {
            /// <summary>
            /// Session type codes that MSession.SessionType is compared against. The value 0 is not
            /// named here and is what placeholder sessions from MSessions.GetFirstSession carry.
            /// </summary>
            public const int LoneWorker = 1;
            public const int Hunting = 2;
            public const int PTT_Talkgroup = 3;

            /// <summary>
            /// Maps a session type to a fixed lowercase key. Any value outside 1–3, including the
            /// placeholder type 0, gives "unknown".
            /// </summary>
            public static string GetDesc(int sessiontype)
            {
                switch (sessiontype)
                {
                    case LoneWorker:
                        return "loneworker";
                    case Hunting:
                        return "huntingparty";
                    case PTT_Talkgroup:
                        return "talkgroup";
                    default:
                        return "unknown";
                }
            }

            /// <summary>
            /// Uses the same three cases as GetDesc to pick an icon key. For example, GetIcon(3)
            /// returns "konference24", and any unmapped value falls back to "user".
            /// </summary>
            public static string GetIcon(int sessiontype)
            {
                switch (sessiontype)
                {
                    case LoneWorker:
                        return "recording2";
                    case Hunting:
                        return "logout_all";
                    case PTT_Talkgroup:
                        return "konference24";
                    default:
                        return "user";
                }
            }
        }

        /// <summary>
        /// Role codes for the SessionRole fields of MSession and MSessionUser. The value 0 means no
        /// role.
        /// </summary>
        public static class MUserRolesTypes
        {
            public const int NoRole = 0;
            public const int Receptionist = 1;
            public const int LeaderOfTheShoot = 2;
            public const int Beater = 3;
            public const int DogHandler = 4;
            public const int LoneWorker = 5;
            public const int PTT_Regular_User = 6;
            public const int PTT_Admin_User = 7;
            public const int Building_Inspector = 8;
            
            /// <summary>
            /// Only roles 1 to 4 have a text key. NoRole, roles 5 to 8 and any unknown value all
            /// return the empty string, so ToVarLang(6) gives "". Callers must treat "" as "no
            /// text".
            /// </summary>
            internal static string ToVarLang(int sessionRole)
            {
                switch (sessionRole)
                {
                    case Receptionist:
                        return "receptionist";
                    case LeaderOfTheShoot:
                        return "leaderoftheshoot";
                    case Beater:
                        return "beater";
                    case DogHandler:
                        return "doghandler";
                    case NoRole:
                    default:
                        return "";
                }
            }
        }

        /// <summary>
        /// Pairs a role type with a category. The parameterless constructor leaves both at 0 and is
        /// what XmlSerializer uses.
        /// </summary>
        public class UserRole
        {
            public int UserRoleType;
            public int UserRoleCategory;
            public UserRole(int _UserRoleType, int _UserRoleCategory)
            {
                UserRoleType = _UserRoleType;
                UserRoleCategory = _UserRoleCategory;
            }

            public UserRole()
            {
            }
        }
        /// <summary>
        /// One participant in a session. WantsToListen is internal, so XmlSerializer neither writes
        /// nor reads it.
        /// </summary>
        public class MSessionUser
        {
            public int SessionUserState;
            public int SessionRole;
            public string MainUserid;
            internal bool WantsToListen;
        }

        /// <summary>
        /// Named list type with no members of its own, so a user list can be declared and
        /// serialized as one type.
        /// </summary>
        public class MSessionUsers : List<MSessionUser>
        {
        }

        /// <summary>
        /// One session together with this user's own state in it. MSessions treats a
        /// SessionUserState of 0 as an open invitation, 1 as logged in and 3 as logged in to a PTT
        /// talkgroup.
        /// </summary>
        public class MSession
        {
            public int SessionType;
            public int SessionRole;
            public string SessionName;
            public int SessionState;
            public string SessionDesc;
            public int SessionId;

            public int SessionUserState;
            public MSessionUsers SessionUsers;

            public GeoFences geofences;
            public GeoItems geoitems;
            public GeoItemTypes geoitemtypes;

            /// <summary>
            /// When no geoitemtypes is passed, it is filled from GeoItemTypes.DefaultForSessionType
            /// using the session type. For example, new MSession(SessionTypes.Hunting, 0, "x") gets
            /// the defaults for type 2. SessionId, SessionState and SessionUserState stay 0.
            /// </summary>
            public MSession(int _SessionType,
                int _SessionRole,
                string _SessionName,
                GeoFences _geofences = null,
                GeoItems _geoitems = null,
                GeoItemTypes _geoitemtypes = null)
            {
                SessionType = _SessionType;
                SessionRole = _SessionRole;
                SessionName = _SessionName;
                geofences = _geofences;
                geoitems = _geoitems;
                geoitemtypes = _geoitemtypes;
                if (geoitemtypes == null)
                    geoitemtypes = GeoItemTypes.DefaultForSessionType(SessionType);
            }

            /// <summary>
            /// Used by XmlSerializer. Unlike the other constructor it applies no geoitemtypes
            /// default, so that field stays null unless the XML supplies it.
            /// </summary>
            public MSession()
            {
            }

            /// <summary>
            /// Plain assignment that raises no notification. MSessions reads the value only when a
            /// query runs.
            /// </summary>
            public void SetSessionUserState(int state)
            {
                SessionUserState = state;
            }

            public void SetSessionState(int state)
            {
                SessionState = state;
            }
            /// <summary>
            /// Internal, so it is not part of the XML form.
            /// </summary>
            internal bool Selected;
        }

        /// <summary>
        /// Session list whose own methods lock Sync around every walk and every replace. Inherited
        /// List members such as Add, Remove and the indexer do not take that lock.
        /// </summary>
        public class MSessions : List<MSession>
        {
            /// <summary>
            /// One lock object per list instance, so two MSessions lists never block each other.
            /// </summary>
            Object Sync = new Object();
            public MSessions()
            {

            }
            /// <summary>
            /// AddRange throws ArgumentNullException when items is null.
            /// </summary>
            public MSessions(List<MSession> items)
            {
                lock (Sync)
                {
                    AddRange(items);
                }
            }

            /// <summary>
            /// Clear and AddRange run under one lock, so a reader that also locks Sync sees either
            /// the old contents or the new ones, never a half-filled list. The Count check only
            /// skips Clear on an already empty list.
            /// </summary>
            public void ClearAndAdd(List<MSession> items)
            {
                lock (Sync)
                {
                    if (Count > 0)
                        Clear();
                    AddRange(items);
                }
            }

            /// <summary>
            /// Counts sessions whose SessionUserState is 0. A session added by LoginLogoutSession
            /// starts at 0, so it counts as an invitation until SetSessionUserState changes it. Two
            /// such sessions plus one at state 1 give 2.
            /// </summary>
            public int ActiveInvitations
            {
                get
                {
                    var ct = 0;
                    lock (Sync)
                    {
                        if (Count > 0)
                        {
                            foreach (var item in this)
                            {
                                if (item.SessionUserState == 0)
                                    ct++;
                            }
                        }
                    }
                    return ct;
                }
            }

            /// <summary>
            /// Only state 1 counts here. A PTT talkgroup session logged in with state 3 makes this
            /// return false.
            /// </summary>
            public bool InAnySession()
            {
                lock (Sync)
                {
                    if (Count > 0)
                    {
                        foreach (var item in this)
                        {
                            if (item.SessionUserState == 1)
                                return true;
                        }
                    }
                }
                return false;
            }

            /// <summary>
            /// The required state is 1, or 3 when sessionType is PTT_Talkgroup. With id 12 stored
            /// at state 3, InSession(12) returns false while InSession(12,
            /// SessionTypes.PTT_Talkgroup) returns true. The first session with a matching id at
            /// the required state wins.
            /// </summary>
            public bool InSession(int sessionId, int sessionType = -1)
            {
                //For PTT with special "talksession login"
                var loggedinstatus = 1;
                if (sessionType == SessionTypes.PTT_Talkgroup)
                    loggedinstatus = 3;
                    

                lock (Sync)
                {
                    if (Count > 0)
                    {
                        foreach (var item in this)
                        {
                            if (item.SessionId == sessionId)
                            {
                                if (item.SessionUserState == loggedinstatus)
                                    return true;
                            }
                        }
                    }
                }
                return false;
            }

            /// <summary>
            /// Ignores SessionUserState, so an invitation at state 0 also counts as present.
            /// sessionname must not be null, because Equals is called on it. The comparison is
            /// ordinal and case-sensitive.
            /// </summary>
            public bool InSession(int sessiontype, string sessionname)
            {
                lock (Sync)
                {
                    if (Count > 0)
                    {
                        foreach (var item in this)
                        {
                            if (item.SessionType == sessiontype && sessionname.Equals(item.SessionName))
                                return true;
                        }
                    }
                }
                return false;
            }

            /// <summary>
            /// Returns the first element, or a new placeholder when the list is empty. The
            /// placeholder is never added to the list. It has SessionType 0 and SessionName "Not
            /// set", and that is how the empty case shows to callers.
            /// </summary>
            public MSession GetFirstSession()
            {
                lock (Sync)
                {
                    if (Count > 0)
                    {
                        foreach (var item in this)
                        {
                            return item;
                        }
                    }
                }
                return new MSession(0, 0, "Not set");
            }

            /// <summary>
            /// Returns the first session of the given type, or the same kind of unadded "Not set"
            /// placeholder when none matches.
            /// </summary>
            public MSession GetFirstSessionOfType(int sessiontype)
            {
                lock (Sync)
                {
                    if (Count > 0)
                    {
                        foreach (var item in this)
                        {
                            if (item.SessionType == sessiontype)
                                return item;
                        }
                    }
                }
                return new MSession(0, 0, "Not set");
            }

            /// <summary>
            /// Unlike the GetFirst methods, this one returns null when no session has the id.
            /// </summary>
            public MSession GetSession(int id)
            {
                lock (Sync)
                {
                    if (Count > 0)
                    {
                        foreach (var item in this)
                        {
                            if (item.SessionId == id)
                                return item;
                        }
                    }
                }
                return null;
            }

            /// <summary>
            /// Matches type and exact name and returns the first hit or null. As in InSession,
            /// sessionname must not be null.
            /// </summary>
            public MSession GetSession(int sessiontype, string sessionname)
            {
                lock (Sync)
                {
                    if (Count > 0)
                    {
                        foreach (var item in this)
                        {
                            if (item.SessionType == sessiontype && sessionname.Equals(item.SessionName))
                                return item;
                        }
                    }
                }
                return null;
            }


            /// <summary>
            /// A logout for an existing session removes it, and a login for a missing session adds
            /// a new one. A login for an existing session and a logout for a missing one both
            /// change nothing. The lookup and the removal each take the lock separately.
            /// </summary>
            public void LoginLogoutSession(int sessiontype, string sessionname, int sessionrole, bool login)
            {

                var session = GetSession(sessiontype, sessionname);
                if (session != null && !login)
                {
                    lock (Sync)
                    {
                        Remove(session);
                    }
                }
                else if (session == null && login == true)
                {
                    // The new session has SessionId 0 and SessionUserState 0, and its geoitemtypes
                    // comes from the defaults for sessiontype.
                    Add(new MSession(sessiontype, sessionrole, sessionname, null));
                }

            }
        }

        [Serializable]
        [XmlRoot("UserStatus")]
        public partial class UserStatus : System.ComponentModel.INotifyPropertyChanged
        {

            
            /// <summary>
            /// XmlSerializer writes and reads public fields and public read/write properties.
            /// Members marked XmlIgnore are skipped, so after deserialization they keep their
            /// initializer values.
            /// </summary>
            public bool ExtraUser;
            /// <summary>
            /// Called by NotifyPropertyChanged alongside the PropertyChanged event, with its own
            /// event-args object.
            /// </summary>
            public delegate void PropUpdatedH(System.ComponentModel.PropertyChangedEventArgs e);
            [XmlIgnore]
            public PropUpdatedH PropUpdated;

            [XmlIgnore]
            public int Appid;
            /// <summary>
            /// Starts as true but is serialized, so incoming XML can overwrite it.
            /// </summary>
            public bool DeviceInService = true;
            public string MapTimeStamp = "";
            /// <summary>
            /// These login and push values carry XmlIgnore, so they are not part of the XML form
            /// and start as "" in every deserialized copy.
            /// </summary>
            [XmlIgnore]
            public string CtUserid = "";
            [XmlIgnore]
            public string CtPassword = "";
            [XmlIgnore]
            public string password = "";
            [XmlIgnore]
            public string mobdeviceid = "";
            [XmlIgnore]
            public string pushurl = "";
            [XmlIgnore]
            public string pushurlx = "";
            public int ClientUpdatesAvailable;
            public string ClientUpdatesChangeText;

            

            public int InOffice;
            public string CurrentGeoFenceIds;
            [XmlIgnore]
            public string ts = "";  // timestamp
            public int messagewaitingold;
            public string phonebookid;
            public byte[] phonebookpic;

            [XmlIgnore]
            public string selectedphonenumber;
            public string webpicurl;
            public string picdate;
            public int Talking;
            public string response;
            public string statusthreadpause;
            [XmlIgnore]
            public string deviceid = "";
            [XmlIgnore]
            public string deviceid2 = "";
            /// <summary>
            /// Starts as the text "0".
            /// </summary>
            [XmlIgnore]
            public string ForwardSubtype2 = 0.ToString();
            public int AudioOnline;
            /// <summary>
            /// Each instance creates its own TileBackupData. Being XmlIgnore, it is rebuilt empty
            /// on deserialization.
            /// </summary>
            [XmlIgnore]
            public TileBackupData tilebackup = new TileBackupData();

            #region USERSTATUS

            public string userid;
            /// <summary>
            /// May be null. inLoneWorkerSession, ActiveSessionInvitations and InSession check for
            /// null before using it.
            /// </summary>
            public MSessions Sessions;
            public string Name;
            public string Company;
            public string Title;
            public string Moodtext;
            public string Extension;
            public string ExtensionDDI;
            public string groupsall;
            public string groupsspecific;
            public string presence;
            public string presencepara;
            public string Presencetype;
            /// <summary>
            /// Defaults to 1 and is not serialized.
            /// </summary>
            [XmlIgnore]
            public int sharecalendar = 1;
            public string latestaction;
            public string forward;
            public string gpslat;
            public string gpslong;
            public string locationtext;
            public bool locWiredUp;
            /// <summary>
            /// SetLocationtext calls locUpdated with the new text after a street lookup.
            /// </summary>
            public delegate void LocationUpdated(string locationtext);
            [XmlIgnore]
            public LocationUpdated locUpdated;


            public string dialing;
            public string dialingname; //the displayname
            public string dialingnumber;
            public int UseTwinning = 0;

            public string dialingdirection;
            public string DeviceManufacturer;
            public string DeviceModel;
            public string DeviceOSVersion;
            [XmlIgnore]
            public string Extension2 = "";
            [XmlIgnore]
            public string la = "";
            [XmlIgnore]
            public string ccode = "";
            [XmlIgnore]
            public string arecoderemove = "";
            [XmlIgnore]
            public string iddcode = "";
            public string statustype;
            public string statussubtype;
            public string PresenceSubtype;
            public string PresenceFunction;
            public string ForwardInt;
            public string ForwardExt;
            public string ForwardSubtype;
            public string ForwardIntSubtype;
            public string ForwardExtSubtype;
            public string BatteryStatus;
            public string NetworkCoverage;
            public string Wifi;
            public string currentnetworkname;

            public string device;
            public string deviceosid;
            public string hiddennumber;
            public string PhoneSoundProfile;
            public string MobileTwinning;
            public string Cal_subject;
            public string Cal_Text;
            public string Cal_Location;
            public string Cal_End;
            public string Cal_Attandees;

            public string MobileNumber;
            public int sharenetwork;
            public int clientversion;

            public GeoFences geofences;
            public GeoItems geoitems;
            [XmlIgnore]
            public int CalBusyStatus;

            public string Online;
            public string _Available;
            public int AvailableReason;
            public string email;
            public string ipadress;
            public string Db_Updated;
            public string pbxvoicemailalert;
            public string clientlang;
            public string twinningconf;
            [XmlIgnore]
            public string enddateutc;
            /// <summary>
            /// Holds GartaTec.ClientMenu.menu items through ArrayOfMenus, not MobComm.menu.
            /// </summary>
            public ArrayOfMenus menucommands;
            public MessageCollection messages;
            public ArrayOfCallogItems callogitems;
            public List<ActiveVoiceMail> VoiceMailMessages;
            public string commandstring;
            [XmlIgnore]
            public string tiles;
            public string Mobgroup;
            [XmlIgnore]
            public bool admin;
            [XmlIgnore]
            public List<WebCommandMapping> commandmappings;
            /// <summary>
            /// Whenever this is not null, UserType reads as 7, whatever usertype holds.
            /// </summary>
            public CybebexDevices Devices;
            public int usertype;
            [XmlIgnore]
            public int pbxid;
            [XmlIgnore]
            public string[] exludedusers;
            [XmlIgnore]
            public string[] exludedgroups;
            public List<AcdGroup> Groups;
            public AcdGroupInfo AcdGroupinfo;
            [XmlIgnore]
            public AgentId Agent;
            [XmlIgnore]
            public AgentId Agent2;
            [XmlIgnore]
            public bool outofservice;

            /// <summary>
            /// The three phone numbers are written as attributes on the UserStatus element rather
            /// than as child elements.
            /// </summary>
            [XmlAttribute]
            public string phonenumb_Mobile;
            [XmlAttribute]
            public string phonenumb_Work;
            [XmlAttribute]
            public string phonenumb_Home;
            public string imagelocation;
            public string messageswaiting;
            [XmlIgnore]
            public bool getchathistory;
            public string chdbid;
            [XmlIgnore]
            public int clientruntime;
            [XmlIgnore]
            public int pbxlicense;
            [XmlIgnore]
            public int currentnetworkid;
            [XmlIgnore]
            public int ints;
            [XmlIgnore]
            public int pbxcombined;
            [XmlIgnore]
            public string picid;
            public string mobility;
            public int clientfuncversion;
            public bool favourite;
            public int[] pinnedmessages;
            /// <summary>
            /// Internal, so XmlSerializer skips it.
            /// </summary>
            internal bool Selected;
            /// <summary>
            /// Defaults to 1. The default survives deserialization when the XML has no pbxused
            /// element.
            /// </summary>
            public int pbxused = 1;

            /// <summary>
            /// XmlSerializer builds instances through this constructor, so every deserialized copy
            /// gets a new InstanceID rather than the sender's.
            /// </summary>
            public UserStatus()
            {
                InstanceID = Guid.NewGuid();
            }

            /// <summary>
            /// Reading Available also writes the field: a null _Available becomes "0" on the first
            /// get.
            /// </summary>
            public string Available
            {
                get
                {
                    if (_Available == null)
                        _Available = 0.ToString();
                    return _Available;
                }
                set
                {
                    _Available = value;
                }
            }
            /// <summary>
            /// Setting UserType to 3 stores 3 in usertype, but the property still reads 7 while
            /// Devices is not null.
            /// </summary>
            public int UserType
            {
                get
                {
                    if (Devices != null)
                        return 7;
                    return usertype;
                }
                set
                {
                    usertype = value;
                }
            }

            /// <summary>
            /// Returns 1 or 0 rather than a bool. It is 1 when any session of type
            /// SessionTypes.LoneWorker has user state 1.
            /// </summary>
            public int inLoneWorkerSession
            {
                get
                {
                    if (Sessions != null)
                    {
                        // Walks a ToArray copy of the list and skips null entries. It matches the
                        // first lone-worker session at state 1.
                        foreach (var s in Sessions.ToArray())
                        {
                            if (s != null && s.SessionType == SessionTypes.LoneWorker && s.SessionUserState == 1)
                                return 1;
                        }
                    }
                    return 0;
                }
                
            }

            /// <summary>
            /// Returns "" both when Sessions is null and when the count is 0, so a count of 2 shows
            /// as "2" and zero shows as nothing.
            /// </summary>
            public string ActiveSessionInvitations
            {
                get
                {
                    if (Sessions != null)
                    {
                        var actives = Sessions.ActiveInvitations;
                        if (actives == 0)
                            return string.Empty;
                        return actives.ToString();
                    }
                    return string.Empty;
                }
            }

            /// <summary>
            /// No session type is passed, so MSessions uses its default of -1 and requires state 1.
            /// A PTT session at state 3 returns false here.
            /// </summary>
            internal bool InSession(int sessionid)
            {
                if (Sessions != null)
                    return Sessions.InSession(sessionid);
                return false;
            }
            #endregion

            /// <summary>
            /// Auto-property with public get and set, so it is serialized.
            /// </summary>
            public bool MyStatus
            {
                get;
                set;
            }

            /// <summary>
            /// Private setter, so only the constructor assigns it.
            /// </summary>
            [XmlIgnore]
            public Guid InstanceID { get; private set; }

            public string MainUserId
            {
                get
                {
                    if (UserType == 1 ||
                        UserType == 7 ||
                        UserType == 8 ||
                        UserType == 6)
                    {
                        if (!string.IsNullOrWhiteSpace(Extension))
                        {
                            return "@" + Extension;
                        }
                    }
                    if (userid == null)
                        return "Unknown";
                    return userid;
                }
            }

            /// <summary>
            /// Does nothing unless MapHelper.ValidLocation accepts this status. Any exception in
            /// the check, the parsing or the lookup is caught and dropped, so the awaiting caller
            /// sees no error and locUpdated is not called.
            /// </summary>
            public async Task SetLocationtext()
            {

                try
                {
                    if (!MapHelper.ValidLocation(this))
                    {
                       
                        return;
                    }
                    // locationtext is passed by ref, so ShouldUpdate can change the field even
                    // when it returns false.
                    if (MapHelper.GeoHelper.ShouldUpdate(userid, gpslat.ToDouble(), gpslong.ToDouble(), ref locationtext))
                    {
                        // The field is replaced with the looked-up address before the locUpdated
                        // delegate is invoked with that same value.
                        locationtext = await MapHelper.GeoHelper.GetStreetAdressAsync(userid, gpslat.ToDouble(), gpslong.ToDouble());
                        if (locUpdated != null)
                            locUpdated(locationtext);
                    }

                }
                catch (Exception locerror)
                {

                }

            }

            #region INotifyPropertyChanged Members

            public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
            /// <summary>
            /// Raises the PropertyChanged event and then the PropUpdated delegate, each with its
            /// own args object, and skips whichever has no subscriber. The default empty name is
            /// the INotifyPropertyChanged convention for "all properties changed".
            /// </summary>
            public void NotifyPropertyChanged(string propertyName = "")
            {
                if (PropertyChanged != null)
                {
                    System.ComponentModel.PropertyChangedEventArgs e = new System.ComponentModel.PropertyChangedEventArgs(propertyName);
                    PropertyChanged(this, e);
                }
                if (PropUpdated != null)
                {
                    System.ComponentModel.PropertyChangedEventArgs e = new System.ComponentModel.PropertyChangedEventArgs(propertyName);
                    PropUpdated(e);
                }
            }

            /// <summary>
            /// Changes no field. It only raises change notices for the two Available names, so the
            /// value itself must be set beforehand.
            /// </summary>
            public void
            SetAvailable()
            {
                NotifyPropertyChanged("AvailableAvailableV");
                NotifyPropertyChanged("AvailableAvailable");
            }

            /// <summary>
            /// Like SetAvailable, it only raises notices, here for the two Online names.
            /// </summary>
            public
            void SetOnline()
            {
                NotifyPropertyChanged("OnlineAvailableV");
                NotifyPropertyChanged("OnlineAvailable");
            }

            /// <summary>
            /// Raises the Online notices first, then the Available ones.
            /// </summary>
            public void SetOnlineAvailable()
            {
                SetOnline();
                SetAvailable();
            }
          
    };
        #endregion

        #region MENUS and actions

        /// <summary>
        /// Will be populated by custom menus if defined in backend menu definitions
        /// </summary>
        [XmlRoot("menu")]
        public class menu
        {
            #region P members

            [XmlAttribute("img_resource")]
            public string img_resource;

            [XmlAttribute("langconfvar")]
            public string langconfvar;

            [XmlAttribute("str_resource")]
            public string str_resource;

            [XmlAttribute("name")]
            public string name;

            [XmlAttribute("infotext")]
            public string infotext;

            [XmlElement("action")]
            public action action;

            /// <summary>
            /// Backs menus and stays null until it is assigned or deserialized. Nested menu
            /// elements deserialize into it recursively, giving a tree.
            /// </summary>
            private List<menu> _menus;

            /// <summary>
            /// The fields marked XmlIgnore come only from code, not from the menu XML. active
            /// starts at 1 and the rest start at 0 or null.
            /// </summary>
            [XmlIgnore]
            public int active = 1;

            [XmlIgnore]
            public int id;

            [XmlIgnore]
            public int staticdiv;

            [XmlIgnore]
            public int staticdivid;

            [XmlIgnore]
            public string userid;

            /// <summary>
            /// Must be set before CmdIsEnabled is called, because that method walks the list
            /// without a null check.
            /// </summary>
            [XmlIgnore]
            public List<WebOutGoingCommand> cmds;

            [XmlElement("menu")]
            public List<menu> menus
            {
                get { return _menus; }
                set { _menus = value; }
            }

            #endregion

            #region Methods

            /// <summary>
            /// Stops at the first entry whose Command and CommandSubtype both match. If that entry
            /// is disabled, it returns false and leaves cmd unchanged, even when a later entry with
            /// the same pair is enabled. For example, entries (2,0,disabled) then (2,0,enabled)
            /// give false.
            /// </summary>
            public bool CmdIsEnabled(int command, int commandsubtype, ref WebOutGoingCommand cmd)
            {
                var rv = false;

                foreach (var c in cmds)
                {
                    if (command == c.Command && commandsubtype == c.CommandSubtype)
                    {
                        if (!c.enabled)
                            break;
                        rv = true;
                        cmd = c;
                        break;
                    }
                }

                return rv;
            }
        }

            #endregion


        /// <summary>
        /// Will be populated by custom menus if defined in backend menu definitions
        /// </summary>
        [XmlRoot("action")]
        public class action
        {
            /// <summary>
            /// Every field is an XML attribute. Missing int attributes stay 0 and missing string
            /// attributes stay null.
            /// </summary>
            [XmlAttribute("accept_resource")]
            public string accept_resource;

            [XmlAttribute("data")]
            public string data;

            [XmlAttribute("databackup")]
            public string databackup;

            [XmlAttribute("dobackupalways")]
            public int dobackupalways;
            [XmlAttribute("notifygroupid")]
            public int notifygroupid;
            [XmlAttribute("paranotify")]
            public int paranotify;
            [XmlAttribute("motherstat")]
            public int motherstat;
            [XmlAttribute("forwardtype")]
            public int forwardtype;
            [XmlAttribute("forwardsubtype")]
            public int forwardsubtype;
            [XmlAttribute("statusconfvar")]
            public string statusconfvar;
            [XmlAttribute("statusconfval")]
            public string statusconfval;
            [XmlAttribute("ct")]
            public int ct;
            [XmlAttribute("removeitem")]
            public int removeitem;

            /// <summary>
            /// Joins the three values with commas and no escaping. For example, "x", "a", "b" gives
            /// data "x,a,b".
            /// </summary>
            public void setinternaldata(string cmd, string para1, string para2)
            {

                data = cmd + "," + para1 + "," + para2;

            }

            /// <summary>
            /// Delegates to the seven-argument overload, passing the tokens "%ANKN;" and "%NAME;"
            /// as postvar1 and postvar2 and param as postvar3.
            /// </summary>
            public void setdata(string command, string param, string name, int notifyid, int notifypara)
            {
                setdata(command, "%ANKN;", "%NAME;", param, name, notifyid, notifypara);
            }

            /// <summary>
            /// Builds data by plain concatenation into a fixed template. The caller's values go in
            /// as-is and the two ints become decimal text, so notifyid 3 appears as
            /// "#*notifyid:3#". The %…; tokens are copied literally.
            /// </summary>
            public void setdata(string command, string postvar1, string postvar2, string postvar3, string name, int notifyid, int notifypara)
            {
                data = "5,#1#UserStatus#response#OK#,*cmd:" + command + "#*postvar1:" + postvar1 + "*postvar2:" + postvar2
                        + "*postvar3:" + postvar3
                        + "*userid:%CTUSERNAME;*password:%CTPASSWORD;*licid:%MYLICID;*menuname:"
                        + name + "#*menucmd:5#*notifyid:" + notifyid + "#*os:%OSID;*spstat:%SPSTAT;*hidnrstat:%HIDNRSTAT;*btstat:%BTSTAT;*twinstat:%TWINSTAT;*notifypara:"
                        + notifypara + "#*ankn:%ANKN;";
            }
            #endregion

        }

        /// <summary>
        /// Root element bound to a fixed XML namespace. Its menu children deserialize as
        /// MobComm.menu.
        /// </summary>
        [XmlRoot(Namespace = "http://www.vendor.example/CybebexME")]
        public class application
        {
            #region P members

            private List<menu> _menus;

            [XmlElement("menu")]
            public List<menu> menus
            {
                get { return _menus; }
                set { _menus = value; }
            }
            #endregion

        }

        /// <summary>
        /// The "menu" elements here deserialize into GartaTec.ClientMenu.menu, which is a
        /// different type from MobComm.menu above.
        /// </summary>
        [XmlRoot("ArrayOfMenus")]
        public class ArrayOfMenus
        {
            #region P members

            /// <summary>
            /// Backs menus and is null until assigned or deserialized.
            /// </summary>
            private List<GartaTec.ClientMenu.menu> _menus;

            [XmlElement("menu")]
            public List<GartaTec.ClientMenu.menu> menus
            {
                get { return _menus; }
                set { _menus = value; }
            }

            #endregion

        
        }

        #region CYBEBEX ME SPECIFIC
        /// <summary>
        /// _SocketName is public and SocketName is a public wrapper over it, so both expose the
        /// same value. _SocketAvailable has no wrapper.
        /// </summary>
        public class ActiveClient
        {

            public string _SocketName;

            public string _SocketAvailable;


            public string SocketName
            {
                get { return _SocketName; }
                set { _SocketName = value; }
            }


        }


        /// <summary>
        /// Every lock and wait indicator is kept as a string XML attribute, with no parsing here.
        /// The client entries come from repeated ActiveClient elements.
        /// </summary>
        [XmlRoot("ArrayOfActiveClient")]
        public class ArrayOfActiveClient
        {
            #region P members

            private List<ActiveClient> _ActiveClients;

            [XmlAttribute("ClientLocked")]
            public string ClientLocked { get; set; }

            [XmlAttribute("ClientLockedBy")]
            public string ClientLockedBy { get; set; }

            [XmlAttribute("ClientOpenedBy")]
            public string ClientOpenedBy { get; set; }

            [XmlAttribute("ClientsWaiting")]
            public string ClientsWaiting { get; set; }

            [XmlAttribute("DataBaseWriteLocked")]
            public string DataBaseWriteLocked { get; set; }

            [XmlAttribute("DataBaseWriteLockedBy")]
            public string DataBaseWriteLockedBy { get; set; }

            [XmlAttribute("DataBaseOpenedBy")]
            public string DataBaseOpenedBy { get; set; }

            [XmlAttribute("DataBaseWritingtWaiting")]
            public string DataBaseWritingtWaiting { get; set; }

            [XmlElement("ActiveClient")]
            public List<ActiveClient> ActiveClients
            {
                get { return _ActiveClients; }
                set { _ActiveClients = value; }
            }

            #endregion

          
        }
        #endregion

        #region DBASECONFIG SPECIFIC
        /// <summary>
        /// Plain record. Here ints is a string, whereas UserStatus.ints is an int.
        /// </summary>
        public class DbConfigUser
        {
            public string Name;
            public string Extension;
            public string Extension2;
            public string email;
            public string userid;
            public string pw;
            public string licid;
            public string addons;
            public string osid;
            public string mygroup;
            public string langused;
            public int runtimeenvironment;
            public string mobilenumber;
            public string la;
            public string ccode;
            public string areacoderemove;
            public string iddcode;
            public string ints;
            public int combinedconn;
            public int pbxused;
        }
        #endregion

        #region CTSERVERS
        /// <summary>
        /// portnumber is kept as text and is not parsed here.
        /// </summary>
        public class CTServers
        {
            public string Name;
            public string ipadress;
            public string portnumber;
        }
        #endregion

        #region RESELLER
        /// <summary>
        /// Plain name and id pair.
        /// </summary>
        public class Reseller
        {
            public string Name;
            public int id;
        }
        #endregion

        #region PROVISIONING

        /// <summary>
        /// Plain record. As in CTServers, the port is kept as text.
        /// </summary>
        public
        class Provisioning
        {
            public string Name;
            public int id;
            public string ipadress;
            public string portnumber;
        }
        #endregion

        #region DETAILED COMMANDS

        /// <summary>
        /// A linear search that returns true on the first item with the id. Every item must be
        /// non-null, since its id is read directly.
        /// </summary>
        public class FormItems : List<formitem>
        {
            public
            bool ContainsId(int id)
            {
                foreach (var foi in this)
                {
                    if (foi.id == id)
                        return true;
                }
                return false;
            }

            /// <summary>
            /// Returns the first item with the id, or null when there is none, so it is not null
            /// exactly when ContainsId is true.
            /// </summary>
            public
            formitem GetFormItem(int id)
            {
                foreach (var foi in this)
                {
                    if (foi.id == id)
                        return foi;
                }
                return null;
            }


        }

        public class
            CybebexOrientation
        {
            #region P members

            /// <summary>
            /// Orientation codes, with 0 for an unknown orientation.
            /// </summary>
            public const int UNKNOWN = 0;

            /// <summary>
            /// regular screen with known size
            /// </summary>
            public const int NORMAL_UP = 1;

            /// <summary>
            /// Rotated 180 degrees
            /// </summary>
            public const int DOWN_180 = 2;

            /// <summary>
            /// Rotated 90 degrees righthand
            /// </summary>
            public const int RIGHT_90 = 3;

            /// <summary>
            /// Rotated 270 degrees left hand
            /// </summary>
            public const int LEFT_270 = 4;
            #endregion
        }
        /// <summary>
        /// One command that a menu can offer. It carries up to four text parameters and the form
        /// items built from them.
        /// </summary>
        public class WebOutGoingCommand
        {
            public string desc;
            public int Command;
            public int CommandSubtype;

            #region P members

            public string para1 = "";
            public string para2 = "";
            public string para3 = "";
            public string para4 = "";

            /// <summary>
            /// SetFormItems fills only formitems2. This dictionary is not touched in this class.
            /// </summary>
            public OrderedDictionary<int, string> formitems;
            public FormItems formitems2;

            public bool notallowedcombined;

            public string infotip;

            public int MotherStatus;

            /// <summary>
            /// menu.CmdIsEnabled reads this. When it is false, the matching command counts as not
            /// enabled.
            /// </summary>
            public bool enabled;

            #endregion

            /// <summary>
            /// Stores the four parameters and rebuilds formitems2 according to Command. Commands 1,
            /// 9 and 10 get two items, and commands 2, 7 and 8 get one. Any other Command, such as
            /// 3, leaves an empty list. Only para1 and para2 reach the form items.
            /// </summary>
            public void SetFormItems(string para1, string para2, string para3, string para4)
            {
                // The parameters share the fields' names, so this. is needed. Without it the
                // assignments would write to the parameters and the fields would keep their old
                // values.
                this.para1 = para1;
                this.para2 = para2;
                this.para3 = para3;
                this.para4 = para4;

                // A new list on each call, so items from an earlier call never remain.
                formitems2 = new FormItems();

                switch (Command)
                {


                    // Command 10 gets two items: para1 in a type-21 item and para2 in a type-29
                    // item.
                    case 10:
                        formitems2.Add(new formitem(1, 21, para1, "infotext_3_45", "", "", ""));
                        formitems2.Add(new formitem(2, 29, para2, "infotext_3_46", "messusertext", "200", "sendtoastmessagetouser")); //Send toast
                        break;

                    case 9: //Send group toast
                        formitems2.Add(new formitem(1, 22, para1, "infotext_3_42", "", "", ""));
                        formitems2.Add(new formitem(2,
                            29, para2, "infotext_3_43", "messusertext", "200", "sendtoastmessagetouser")); //Send toast
                        break;

                    case 7:
                        formitems2.Add(new formitem(1, 15, para1, "infotext_3_40", "specgroup", "30", "groupname"));
                        break;

                    case 8:
                        formitems2.Add(new formitem(1, 25, para1, "infotext_3_40", "", "", ""));
                        break;

                    case 2:
                        //Forward
                        formitems2.Add(new formitem(1, 11, para1, "infotext_3_33", "forward", "30", "enterdefaultenternumber"));
                        break;

                    // Command 1 puts para1 into item 1 and para2 into item 2, each with its own
                    // length limit of "30" and "5".
                    case 1:
                        //prestext
                        formitems2.Add(new formitem(1, 1, para1, "infotext_3_39", "prestext", "30", "defprestext"));
                        //pressubtype
                        formitems2.Add(new formitem(2, 26, para2, "infotext_3_30", "pressubtype", "5", "pressubtype"));
                        break;

                }

            }
        }

        /// <summary>
        /// Holds only the fields of an incoming command definition and does no work of its own.
        /// </summary>
        public class WebIncomingCommand
        {
            public string desc;
            public int Command;
            public OrderedDictionary<int, string> Commandtypes;

            public List<formitem> formitems2;

            public string filter1;
            public string filter2;

            public int MotherStatus;

            

        }


        /// <summary>
        /// Pairs an incoming command key with the outgoing command and parameters stored next to
        /// it. The key is a command, a subtype and two filter strings. The class only stores these
        /// values.
        /// </summary>
        public class WebCommandMapping
        {

            //Incoming command
            public int incomingcommand;
            public int incomingcommandsub;

            public string incomingfilter1;
            public string incomingfilter2;

            public int outgoingcommand;
            public int outgoingcommandsub;
            public string param1;
            public string param2;
            public string param3;
            public string param4;
        }

        public
        partial class formitem
        {
            /// <summary>
            /// Fields for one form input. The input limits are kept as strings.
            /// </summary>
            public int itemtypeid;
            public string name;

            public int varlangid;
            public string varlangname;
            public string desc;
            public string value;
            public string varinplength = "";
            public string varinpminlength;
            public string varinpmaxval;
            public string varinpminval;
            public int id;
            public string itemdesc;
            public string infotipid;

            /// <summary>
            /// id, varlangid, varlangname, value and itemdesc are not set here, so they stay 0 or
            /// null. varinplength's "" initializer is always overwritten by this constructor.
            /// </summary>
            public formitem(int itemtypeid, string name, string desc, string varinplength, string varinpminlength, string varinpmaxval,
                string varinpminval, string infotipid)
            {
                this.itemtypeid = itemtypeid;
                this.name = name;
                this.desc = desc;
                this.varinplength = varinplength;
                this.varinpminlength = varinpminlength;
                this.varinpmaxval = varinpmaxval;
                this.varinpminval = varinpminval;
                this.infotipid = infotipid;
            }
        }
        #endregion

    }

    #endregion
}
