/*
 * Holds the client's small model classes and the lookup tables that turn a user's status into
 * display rows. GetStatusRowsFromStatus reads a UserStatus, along with ConfClass settings and
 * mother-status switches, and emits StatusRow objects in a fixed order. Each StatusRow constructor
 * rewrites its parameter text, picks a header key and clickability for its type, and then calls
 * UpdateData. UpdateData calls back into StatusRowTypes for the indicator, image name and swipe
 * actions, so these statics and StatusRow depend on each other. The remaining classes are
 * field-only carriers plus constant tables for diversion, phone number and status row types.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using System.Xml.Schema;
using System.Xml.Serialization;
using Android.Text;
using GartaTec;
using Cybebex;
using Android.Content.PM;
using System.Xml.XPath;

namespace TeltaLix
{
    public partial class MobComm
    {
        public partial class CybebexGroup
        {
            public string _desc;
            public int _groupType;

            public int groupType
            {
                get { return _groupType; }
                set { _groupType = value; }
            }

            public string desc
            {
                get { return _desc; }
                set { _desc = value; }
            }

            /// <summary>
            /// The parameters have the same names as the backing fields and hide them inside the
            /// constructor, so the values are assigned through the properties. A plain `_desc =
            /// _desc` would assign the parameter to itself and leave the field null.
            /// </summary>
            public CybebexGroup(string _desc, int _groupType)
            {
                desc = _desc;
                groupType = _groupType;
            }
        }

        public class CybebexOrder
        {
            public string _desc;
            public string _icon;
            public int _orderType;

            public int orderType
            {
                get { return _orderType; }
                set { _orderType = value; }
            }

            public string desc
            {
                get { return _desc; }
                set { _desc = value; }
            }

            public string icon
            {
                get { return _icon; }
                set { _icon = value; }
            }

            /// <summary>
            /// Appends ".png" only for osid 4 or 6 and returns the stored name unchanged for any
            /// other id. For example, icon "chat" gives "chat.png" for osid 6 and "chat" for osid
            /// 5. A null icon gives ".png" for those two ids.
            /// </summary>
            public string getIcon(int osid)
            {
                if (osid == 4 || osid == 6) return icon + ".png";
                return icon;
            }

            /// <summary>
            /// As in CybebexGroup, the parameters hide the public fields, so the assignments go
            /// through the properties.
            /// </summary>
            public CybebexOrder(string _desc, int _orderType, string _icon)
            {
                desc = _desc;
                icon = _icon;
                orderType = _orderType;
            }
        }

        /// <summary>
        /// unread and total start at 0 and are filled only when both the UserStatus and
        /// CurrentMessages.cre are present. Otherwise they stay 0, and us stays null when no status
        /// is passed.
        /// </summary>
        public class ChatItem
        {
            public string desc;
            public UserStatus us;
            public int groupid;
            public int unread;
            public int total;

            public ChatItem(string _desc, int _groupid, UserStatus _us)
            {
                desc = _desc;
                groupid = _groupid;
                if (_us != null) us = _us;
                // GetReadUnreadFromUser writes both counters by reference, keyed on the user's id.
                if (_us != null && CurrentMessages.cre != null) CurrentMessages.cre.GetReadUnreadFromUser(_us.userid, ref unread, ref total);
            }
        }


        /// <summary>
        /// Integer ids 0 to 9 for diversion kinds. The two methods below map each id to a flag and
        /// to a mother-status id.
        /// </summary>
        public static class StaticDiversionTypes
        {
            public const int Unknown = 0;
            public const int DeviceOrientation = 1;
            public const int Network = 2;
            public const int BlueTooth = 3;
            public const int Meeting = 4;
            public const int Battery = 5; 
            public const int PhoneSoundProfile = 6;
            public const int InOffice = 7;
            public const int GeoFences = 8;
            public const int ClientNoInternet = 9;

            /// <summary>
            /// Returns true for DeviceOrientation, Meeting, Battery, PhoneSoundProfile, InOffice,
            /// GeoFences and ClientNoInternet. Network, BlueTooth, Unknown and any unlisted value
            /// give false.
            /// </summary>
            public static bool IsAdminEnabled(int staticdiversiontype)
            {
                switch (staticdiversiontype)
                {
                    case DeviceOrientation: return true; ;
                    case Network: return false;
                    case BlueTooth: return false;
                    case Meeting: return true;
                    case Battery: return true;
                    case PhoneSoundProfile: return true;
                    case InOffice: return true;
                    case GeoFences: return true;
                    case ClientNoInternet: return true;
                    case Unknown: return false;
                    default: return false;
                }
            }

            /// <summary>
            /// Several inputs share a result. Network and ClientNoInternet both give 13, and
            /// BlueTooth, GeoFences and unlisted values all give 0. InOffice gives 22 and Meeting
            /// gives 20, the same ids GetStatusRowsFromStatus checks for the in/out-of-office row
            /// and the calendar row.
            /// </summary>
            public static int ToMotherStatus(int staticdiversiontype)
            {
                switch (staticdiversiontype)
                {
                    case DeviceOrientation: return 15;
                    case Network: return 13;
                    case BlueTooth: return 0;
                    case Meeting: return 20;
                    case Battery: return 5;
                    case PhoneSoundProfile: return 10;
                    case InOffice: return 22;
                    case GeoFences: return 0;
                    case ClientNoInternet: return 13;
                    default: return 0;
                }
            }
        }

        public static partial class CybebexPhoneNumberTypes
        {
            /// <summary>
            /// Ids 1 to 7 for the kind of number, used by ExtensionLabel to pick a translated
            /// label.
            /// </summary>
            public const int Extension = 1;
            public const int Extension2 = 2;
            public const int MobileNumber = 3;
            public const int phonenumb_Mobile = 4;
            public const int phonenumb_Work = 5;
            public const int phonenumb_Home = 6;
            public const int IcdfloatingExtension = 7;

            /// <summary>
            /// Builds "prefix + label + optional ' 2 ' + number" and trims it. The prefix is added
            /// only when doprefix is set, and chooseprefix overrides dialingway. Example: ptype 2,
            /// doprefix false, number "123" gives "&lt;extension label&gt; 2 123". With an empty
            /// number the result is "&lt;extension label&gt; 2", because Trim drops the trailing
            /// space.
            /// </summary>
            public static string ExtensionLabel(int ptype, int dialingway, bool doprefix, string number = "", bool chooseprefix = false)
            {
                string prefix = string.Empty;
                if (doprefix)
                {
                    if (chooseprefix) prefix = "gendefaultselect".translate() + " ";
                    else
                    {
                        // dialingway 2 selects the callback text and 1 the desk-phone text. Every
                        // other value, including 0 and negatives, falls to the default call text.
                        switch (dialingway)
                        {
                            case 2:
                                prefix = "callback".translate() + " ";
                                break;
                            case 1:
                                prefix = "dialfromdeskphone".translate() + " ";
                                break;
                            default:
                                prefix = "calldefaultcall".translate() + " ";
                                break;
                        }
                    }
                }

                // An unknown ptype returns the prefix alone without trimming, so it keeps its
                // trailing space, or is empty when doprefix is false.
                switch (ptype)
                {
                    case Extension: return (prefix + "settingsdefaultextension".translate() + " " + number).Trim();
                    case Extension2: return (prefix + "settingsdefaultextension".translate() + " 2 " + number).Trim();
                    case MobileNumber: return (prefix + "mobilenr".translate() + " " + number).Trim();
                    case phonenumb_Mobile: return (prefix + "mobilenr".translate() + " 2 " + number).Trim();
                    case phonenumb_Work: return (prefix + "workphone".translate() + " " + number).Trim();
                    case phonenumb_Home: return (prefix + "homephone".translate() + " " + number).Trim();
                    case IcdfloatingExtension: return (prefix + "groupnumber".translate() + " " + number).Trim();
                    default: return prefix;
                }
            }
        }

        public static class SupportedImageExtensions
        {
            /// <summary>
            /// Extensions are stored lower case without a dot. They are static fields rather than
            /// constants, so code can reassign them at runtime.
            /// </summary>
            public static string JPEG = "jpg";
            public static string PNG = "png";
            public static string GIF = "gif";
            public static string BMP = "bmp";
        }
        public static partial class StatusRowTypes
        {
            /// <summary>
            /// Row type ids used as StatusRow.statustype. No constant has the value 7, yet
            /// MessageIndicator still matches a literal 7 together with MobileTwinning.
            /// </summary>
            public const int Presence = 1;
            public const int Forward = 2;
            public const int Group = 3;
            public const int Calendar = 4;
            public const int Location = 5;
            public const int Messaging = 6;
            public const int MobileTwinning = 8;
            public const int PBXVoicemail = 9;
            public const int MissedCalls = 10;
            public const int PhoneNumbers = 11;
            public const int Emailadresses = 12;
            public const int Availability = 13;
            public const int AppUpdate = 14;
            public const int InOffice = 15;
            public const int Transfer = 16;
            public const int DeviceData = 17;


            /// <summary>
            /// Maps a row type to an image name. It adds ".png" unless osversion is 5 or 7, in
            /// which case the bare name is returned. With the default osversion 6, type 2 gives
            /// "vidarekoppling24.png", and with osversion 5 it gives "vidarekoppling24". Cases mix
            /// literal ids (1 to 6, 9 to 12) with named constants. Transfer reuses the Forward
            /// image. Unlisted types, and DeviceData without a device, return an empty string.
            /// </summary>
            public static string AvailableStatusImages(int avtype, UserStatus vstatus, int osversion = 6, CybebexDevice dev = null)
            {
                string extension = ".png";
                if (osversion == 5 || osversion == 7) extension = "";

                switch (avtype)
                {
                    case 1:
                        return "hanvisa24" + extension;
                    case 2:
                        return "vidarekoppling24" + extension;
                    case 3:
                        return "konference24" + extension;
                    case 4:
                        return "tillbakaden24" + extension;
                    case 5:

                        return "position" + extension;
                    case AppUpdate:
                        return "ute24" + extension;

                    case Transfer:
                        return "vidarekoppling24" + extension;
                    case 6:
                        // Messaging, MobileTwinning and Availability are delegated to helpers that
                        // receive osversion rather than the extension computed here.
                        return GetChatProfileImage(osversion);

                    case MobileTwinning:
                        // vstatus is dereferenced for MobileTwinning, voicemail, InOffice and
                        // Availability, so it must be non-null for those types.
                        return GetMobileTwinningImage(vstatus.MobileTwinning.ConvToInt(), osversion);
                    case 9:
                        // The same voicemail image is returned whether or not an alert value is
                        // present.
                        if (vstatus.pbxvoicemailalert != null)
                        {
                            int a = vstatus.pbxvoicemailalert.ToInt();
                            return "rostbrevlada24" + extension;
                        }
                        return "rostbrevlada24" + extension;
                    // InOffice 1 selects the in-office image and 2 the out-of-office image. Any
                    // other value, including 0, selects the not-set image.
                    case InOffice:
                        if (vstatus.InOffice == 1) return "inoffice" + extension;
                        else if(vstatus.InOffice == 2) return "outofoffice" + extension;
                        else return "officestatusnotset" + extension;
                    case 10:
                        return "missedcall" + extension;
                    case 11:
                        return "call" + extension;
                    case 12:
                        return "email" + extension;
                    case Availability:
                        return MobComm.AvailableTypes.AvailableTypeImages(vstatus.Available.ToInt(), osversion, vstatus.dialing.ToInt());
                    case DeviceData:
                        // Only the device's OS image name gets the extension appended here.
                        // Without a device, the break leads to the empty-string return below.
                        if(dev != null)
                            return MobComm.Osversion.TypeImage(dev.Osid)+extension;
                        break;
                }
                return "";
            }

            /// <summary>
            /// Returns true and writes count only for the rows listed below, and only when the
            /// UserStatus itself is flagged MyStatus; the row's own mystatus is not checked. When
            /// the result is false, count is left untouched, so the caller's previous value
            /// survives.
            /// </summary>
            public static bool MessageIndicator(StatusRow sr, UserStatus us, ref string count)
            {
                bool ret = false;

                if (us != null && us.MyStatus) switch (sr.statustype)
                    {

                        case 7:
                        case MobComm.StatusRowTypes.MobileTwinning:
                            break;
                        case MobComm.StatusRowTypes.Location:
                            // Counts comma-separated geofence ids. For example, "3,7,9" gives
                            // count "3".
                            if (ConfClass.ModuleServerLicenseEnabled(4) && !string.IsNullOrWhiteSpace(us.CurrentGeoFenceIds))
                            {
                                count = us.CurrentGeoFenceIds.Split(',').Count() + "";
                                ret = true;
                            }
                            break;
                        case MobComm.StatusRowTypes.Messaging:
                            // messageswaiting is passed through as text whenever it is not blank
                            // and not exactly "0".
                            if (!(String.IsNullOrWhiteSpace(us.messageswaiting) || us.messageswaiting.Equals("0")))
                            {
                                ret = true;
                                count = us.messageswaiting;
                            }
                            break;
                        case AppUpdate:
                            {
                                ret = true;
                                // App update rows always show an indicator, a single character
                                // built from code point 9733.
                                count = Char.ConvertFromUtf32(9733); ;
                            }
                            break;
                        case PBXVoicemail:
                            {
                                if (!(String.IsNullOrWhiteSpace(us.pbxvoicemailalert) || us.pbxvoicemailalert.Equals("0")))
                                {
                                    ret = true;
                                    // A voicemail value of "1" shows that same single character,
                                    // and a value of "2" or more is shown as its number. For
                                    // example, "5" gives "5".
                                    if (us.pbxvoicemailalert.ToInt() < 2) count = Char.ConvertFromUtf32(9733);
                                    else count = us.pbxvoicemailalert;
                                }
                            }
                            break;
                        case MissedCalls:
                            {
                                // The count comes from ConfClass.missedcalls, shared static state,
                                // and not from the UserStatus.
                                if (ConfClass.missedcalls != null && ConfClass.missedcalls.Count > 0)
                                {
                                    ret = true;
                                    count = ConfClass.missedcalls.Count + "";
                                }
                            }
                            break;
                        default:
                            break;
                    }

                return ret;
            }
            /// <summary>
            /// Returns an empty list for row types without actions and, in most cases, for
            /// colleague rows. Calendar rows always get end and prolong actions, whoever owns them.
            /// The action ids are passed through to CybebexSwipeAction and mean nothing here.
            /// </summary>
            public static List<CybebexSwipeAction> GetSwipeActions(StatusRow sr)
            {
                List<CybebexSwipeAction> ret = new List<CybebexSwipeAction>();

                string desc = "";
                string slutvalue = "";

                switch (sr.statustype)
                {
                    case (MobComm.StatusRowTypes.Presence):
                        {
                            if (sr.mystatus)
                            {

                                // The menu lookup fills desc and slutvalue by reference. slutvalue
                                // labels action 2 and desc labels action 3. Colours are six-digit
                                // hex strings.
                                LoadMenu.GetMenuListStringsByMotherStat(MobComm.StatusRowTypes.Presence, ref desc, ref slutvalue);
                                ret.Add(new CybebexSwipeAction(2, slutvalue, "00FF00"));
                                ret.Add(new CybebexSwipeAction(3, desc, "0000FF"));

                            }
                            break;
                        }
                    case (MobComm.StatusRowTypes.Forward):
                        {
                            if (sr.mystatus)
                            {
                                LoadMenu.GetMenuListStringsByMotherStat(MobComm.StatusRowTypes.Forward, ref desc, ref slutvalue);
                                // Action 4 is labelled with the literal "Clear", and action 5 with
                                // the desc returned by the menu lookup.
                                ret.Add(new CybebexSwipeAction(4, "Clear", "00FF00"));
                                ret.Add(new CybebexSwipeAction(5, desc, "0000FF"));
                            }
                            break;
                        }
                    case (MobComm.StatusRowTypes.Calendar):
                        {
                            ret.Add(new CybebexSwipeAction(11, "genendmeeting".translate(), "C0C0C0"));
                            ret.Add(new CybebexSwipeAction(12, "genprolongmeetingfor".translate(), "0000FF"));
                            break;
                        }
                    case (MobComm.StatusRowTypes.Group):
                        {
                            if (sr.mystatus)
                            {
                                ret.Add(new CybebexSwipeAction(32, "groupsdefaultloginallgroups".translate(), "00FF00"));
                                ret.Add(new CybebexSwipeAction(33, "groupsdefaultlogoutallgroups".translate(), "FF0000"));
                            }
                            break;
                        }
                    case (MobComm.StatusRowTypes.Location):
                        {
                            if (sr.mystatus)
                            {
                                // On the user's own row, the LOCATIONON setting chooses between
                                // stop sharing plus open maps (8, 25) and send location (9).
                                // Geofence creation (29) is added whenever the module licence
                                // check passes.
                                if ("LOCATIONON".GetConfBool())
                                {
                                    ret.Add(new CybebexSwipeAction(8, "gendontshare".translate(), "FF0000"));
                                    ret.Add(new CybebexSwipeAction(25, "openmaps".translate(), "C0C0C0"));

                                }
                                else
                                {
                                    ret.Add(new CybebexSwipeAction(9, "locsendlocationinfo".translate(), "00FF00"));
                                }
                                if (ConfClass.ModuleServerLicenseEnabled(4)) ret.Add(new CybebexSwipeAction(29, "creategeofence".translate(), "0000FF"));
                            }
                            else
                            {
                                // Colleague rows always get open maps and navigate, whether or not
                                // their location is valid.
                                ret.Add(new CybebexSwipeAction(25, "openmaps".translate(), "C0C0C0"));
                                ret.Add(new CybebexSwipeAction(26, "navigateto".translate(), "0000FF"));
                            }

                            break;
                        }
                    case (MobComm.StatusRowTypes.InOffice):
                        {
                            if (sr.mystatus)
                            {
                                // Looks up the user's own static diversion for the current
                                // InOffice value, so sr.us must be set. When no entry is found,
                                // the row gets no actions.
                                StaticDiversionDesc sdesc = ConfClass.mystaticdiversions.GetDiversionByStaticTypeAndId(StaticDiversionTypes.InOffice, sr.us.InOffice);
                                if (sdesc != null)
                                {
                                    // An admin-defined entry only offers creating an own entry,
                                    // and only when it is not locked. A user-defined entry offers
                                    // edit plus delete.
                                    if (sdesc.admin) { if(!sdesc.locked) ret.Add(new CybebexSwipeAction(31, "createown".translate(), "0000FF")); }
                                    else
                                    {
                                        ret.Add(new CybebexSwipeAction(28, "gendefaultedit".translate(), "0000FF"));
                                        // IsAdminEnabled returns true for InOffice, so action 20
                                        // is added with the "deleteown" label. The else label is
                                        // reached only if that table changes.
                                        if (StaticDiversionTypes.IsAdminEnabled(StaticDiversionTypes.InOffice)) ret.Add(new CybebexSwipeAction(20, "deleteown".translate(), "FF0000"));
                                        else ret.Add(new CybebexSwipeAction(20, "gendefaultdelete".translate(), "0000FF"));
                                    }
                                }
                            }
                            break;
                        }
                    default:
                        break;
                }


                return ret;
            }

            /// <summary>
            /// Most types return a translation key. AppUpdate, InOffice and DeviceData return
            /// literal English text, and AppUpdate appends ClientUpdatesChangeText directly with no
            /// separator. us is read only for AppUpdate. MobileTwinning, Availability, Transfer and
            /// unknown ids return an empty string.
            /// </summary>
            public static string Infotext(int id,UserStatus us)
            {
                switch (id)
                {
                    case MobComm.StatusRowTypes.Presence: return "infotext_3_3";
                    case MobComm.StatusRowTypes.Forward: return "infotext_3_4";
                    case MobComm.StatusRowTypes.Group: return "infotext_3_5";
                    case MobComm.StatusRowTypes.Calendar: return "infotext_3_6";
                    case MobComm.StatusRowTypes.Location: return "infotext_3_2";
                    case MobComm.StatusRowTypes.Messaging: return "infotext_3_92";                    
                    case PBXVoicemail: return "infotext_3_93";
                    case MissedCalls: return "infotext_3_94";
                    case PhoneNumbers: return "infotext_3_95";
                    case Emailadresses: return "infotext_3_96";
                        
                    case MobComm.StatusRowTypes.AppUpdate: return "App update available"+us.ClientUpdatesChangeText;
                    case MobComm.StatusRowTypes.InOffice: return "Your In/Out of Officestatus";
                    case MobComm.StatusRowTypes.DeviceData: return "Your other devices status";
                    default: return String.Empty;
                }
            }

            /// <summary>
            /// Builds rows in a fixed order: transfer, app update, office, presence, chat,
            /// voicemail, the three forwards, calendar, groups, location, devices, missed calls,
            /// then numbers and e-mail. A null status or null userid gives an empty list. Each
            /// StatusRow constructor runs UpdateData, so the rows come back with images, indicators
            /// and swipe actions already set.
            /// </summary>
            public static List<StatusRow> GetStatusRowsFromStatus(UserStatus us, string myuserid, bool incomingcall)
            {
                bool mystatus = false;
                List<StatusRow> ret = new List<StatusRow>();

                if (us != null && us.userid != null)
                {
                    // The own-status flag comes from an exact, case-sensitive comparison of the
                    // two user ids.
                    if (us.userid.Equals(myuserid)) mystatus = true;

                    //TRANSFER
                    if (incomingcall && "TRANSFERSUPPORTED".GetConfBool() && ConfClass.MotherStatussEnabledForHomeTab(24)) ret.Add(new StatusRow(us, "statusCellPres", mystatus, StatusRowTypes.Transfer, 24, "transferactivecall".translate()));

                    //VERSION
                    if (mystatus && us.ClientUpdatesAvailable == 1) ret.Add(new StatusRow(us, "statusCellPres", mystatus, StatusRowTypes.AppUpdate, 21, "clientupdatesavailable".translate()));

                    //IN / OUT OF OFFICE
                    if (ConfClass.MotherStatussEnabledForHomeTab(22))
                    {
                        // Only the two CYBEBEX user types get an office row, and its text depends
                        // on the status's own MyStatus flag.
                        if (us.UserType == CybebexUserTypes.CYBEBEX || us.UserType == CybebexUserTypes.CYBEBEXMULTIPLE) ret.Add(new StatusRow(us, "statusCellPres", mystatus, StatusRowTypes.InOffice, 22, InOfficeText(us.InOffice, us.MyStatus)));
                    }

                    //Presence
                    if (ConfClass.MotherStatussEnabledForHomeTab(MobComm.StatusRowTypes.Presence))
                    {
                        // Presence text is presence plus parameter, trimmed. For example, "Lunch"
                        // with an empty parameter gives "Lunch". The user's own row gets a
                        // placeholder when no presence is set, while colleagues get no row.
                        if (us.presence != null && !us.presence.Trim().Equals("")) ret.Add(new StatusRow(us, "statusCellPres", mystatus, StatusRowTypes.Presence, MobComm.StatusRowTypes.Presence, (us.presence + " " + us.presencepara).Trim()));
                        else if (mystatus) ret.Add(new StatusRow(us, "statusCellPres", mystatus, StatusRowTypes.Presence, MobComm.StatusRowTypes.Presence, "nopresenceset".translate()));
                    }


                    //Messages
                    if (us.messageswaiting != null) us.messageswaiting.ToInt();

                    //CHAT                    
                    if (ConfClass.MotherStatussEnabledForHomeTab(18) && ConfClass.ctisip && !mystatus)
                    {
                        // Chat rows appear only on colleague views, and only for CYBEBEX user
                        // types.
                        if (us.UserType == CybebexUserTypes.CYBEBEX || us.UserType == CybebexUserTypes.CYBEBEXMULTIPLE)
                        {
                            string title = ("chat").translate();
                            StatusRow sr = new StatusRow(us, "statusCell", mystatus, StatusRowTypes.Messaging, 18, title);
                            ret.Add(sr);
                        }
                    }


                    //VM
                    if (mystatus && "USESVOICEMAIL".GetConfBool() && ConfClass.MotherStatussEnabledForHomeTab(StatusRowTypes.Transfer))
                    {

                        // The mother-status id checked and stored for the voicemail row is
                        // StatusRowTypes.Transfer (16). Both branches build the same row, so the
                        // user's own status always gets one when USESVOICEMAIL is on.
                        if (us.pbxvoicemailalert != null && us.pbxvoicemailalert.ToInt() > 0)//VM alert
                        {
                            string title = ("avlyssnarost").translate();
                            StatusRow sr = new StatusRow(us, "statusCell", mystatus, StatusRowTypes.PBXVoicemail, StatusRowTypes.Transfer, title);
                            ret.Add(sr);
                        }
                        else
                        {
                            string title = ("avlyssnarost").translate();
                            StatusRow sr = new StatusRow(us, "statusCell", mystatus, StatusRowTypes.PBXVoicemail, StatusRowTypes.Transfer, title);
                            ret.Add(sr);

                        }
                    }


                    //CF
                    if (ConfClass.MotherStatussEnabledForHomeTab(StatusRowTypes.Forward))
                    {
                        // && binds tighter than ||, so the row appears when forward is non-blank,
                        // or when the subtype is exactly "1" even with an empty forward.
                        if (us.forward != null && !us.forward.Trim().Equals("") ||
                            (us.ForwardSubtype != null && us.ForwardSubtype.Equals(1.ToString())))
                        {

                            // The forward number goes in as descpara, and the StatusRow
                            // constructor may replace it with the voicemail or mobile label.
                            StatusRow sr = new StatusRow(us, "statusCellForward", mystatus, StatusRowTypes.Forward, StatusRowTypes.Forward,
                                                         GetForwardText((int)MobComm.CFWayNames.Normalforwarding, MobComm.ConvToInt(us.ForwardSubtype)), us.forward, (int)MobComm.CFWayNames.Normalforwarding, MobComm.ConvToInt(us.ForwardSubtype));
                            ret.Add(sr);
                        }
                    }
                    //CFE
                    if (ConfClass.MotherStatussEnabledForHomeTab(7))
                    {
                        if (us.ForwardExt != null && !us.ForwardExt.Trim().Equals("") ||
                            (us.ForwardExtSubtype != null && us.ForwardExtSubtype.Equals(1.ToString())))
                        {

                            // External and internal forwards reuse statustype Forward but carry
                            // mother status 7 or 8. They therefore share the Forward image, header
                            // and swipe actions.
                            StatusRow sr = new StatusRow(us, "statusCellForward", mystatus, StatusRowTypes.Forward, 7,
                                                         GetForwardText((int)MobComm.CFWayNames.ExternalForwarding, MobComm.ConvToInt(us.ForwardExtSubtype)), us.ForwardExt, (int)MobComm.CFWayNames.ExternalForwarding, MobComm.ConvToInt(us.ForwardExtSubtype));
                            ret.Add(sr);
                        }
                    }


                    //CFI
                    if (ConfClass.MotherStatussEnabledForHomeTab(8))
                    {
                        if (us.ForwardInt != null && !us.ForwardInt.Trim().Equals("") ||
                            (us.ForwardIntSubtype != null && us.ForwardIntSubtype.Equals(1.ToString())))
                        {

                            StatusRow sr = new StatusRow(us, "statusCellForward", mystatus, StatusRowTypes.Forward, 8,GetForwardText((int)MobComm.CFWayNames.InternalForwarding, MobComm.ConvToInt(us.ForwardIntSubtype)), us.ForwardInt, (int)MobComm.CFWayNames.InternalForwarding, MobComm.ConvToInt(us.ForwardIntSubtype));
                            ret.Add(sr);
                        }
                    }

                    //Calendar
                    if (ConfClass.MotherStatussEnabledForHomeTab(20))
                    {
                        if (us.Cal_subject != null && !us.Cal_subject.Trim().Equals(""))
                        {
                            // The subject is both desc and Cal_subject. The attendee string is
                            // split on commas by the constructor.
                            StatusRow sr = new StatusRow(us, "statusCellEnableDisable", mystatus, StatusRowTypes.Calendar, 20, us.Cal_subject,"", 0, 0,"", null, us.Cal_subject, us.Cal_Location, us.Cal_Text, us.Cal_End, us.Cal_Attandees);
                            ret.Add(sr);
                        }
                    }

                    //Groupsspecific

                    if (ConfClass.MotherStatussEnabledForHomeTab(9))
                    {
                        if (us.groupsspecific != null)
                        {

                            int loggedin = 0, loggedout = 0;


                            // Groups are counted only when ctisip is set. Otherwise both counts
                            // stay 0 and no group row is added, even if groupsspecific is present.
                            if (ConfClass.ctisip)
                            {
                                if (us.Groups != null)
                                {
                                    foreach (var item in us.Groups)
                                    {
                                        if (item.loggedin) loggedin++;
                                        else loggedout++;
                                    }
                                }
                            }


                            // For example, 2 logged in and 1 logged out gives "<logged in> (2) ,
                            // <logged out> (1)".
                            string title = ("genloggedin".translate() + " (" + loggedin + ") " + ", " + "genloggedout".translate() + " (" + loggedout + ")");

                            if (loggedin > 0 || loggedout > 0)
                            {
                                StatusRow sr = new StatusRow(us, "statusCell", mystatus, StatusRowTypes.Group, 9, title);
                                ret.Add(sr);
                            }

                        }
                    }

                    //Location 
                    if (ConfClass.ctisip && ConfClass.MotherStatussEnabledForHomeTab(4))
                    {

                            // Validity is read before SetLocationtext runs, and that earlier value
                            // decides the row and its text below.
                            bool validlocation = us.ValidLocation();
                            if (validlocation || (mystatus && us != null))
                            {

                                // The lambda blocks on SetLocationtext inside the Task, so Wait
                                // returns only when SetLocationtext has finished and the
                                // locationtext read below is current.
                                Task t = new System.Threading.Tasks.Task(() =>
                                    {
                                        us.SetLocationtext().Wait();
                                    });
                                t.Start();
                                t.Wait();

                                // The checks run in order: not shared, then no valid location,
                                // then blank text, then HTML-decoded text. The result is written
                                // back into the shared UserStatus, so the caller sees the changed
                                // locationtext afterwards.
                                if (mystatus && !"LOCATIONON".GetConfBool()) us.locationtext = "gennotshared".translate();
                                else if (!validlocation)
                                {
                                    us.locationtext = "gennovalidlocation".translate();
                                }
                                else if (String.IsNullOrWhiteSpace(us.locationtext))
                                {
                                    us.locationtext = "nolocationtext".translate();
                                }
                                else
                                {
                                    us.locationtext = System.Net.WebUtility.HtmlDecode(us.locationtext);
                                }

                                    StatusRow sr = new StatusRow(us, "statusCellEnableDisable", mystatus, StatusRowTypes.Location, 4, us.locationtext);
                                    ret.Add(sr);

                            }
                    }

                    // Adds one DeviceData row for each device whose DeviceId differs from the
                    // user's id, with mother status 0 and the device stored in MDevice.
                    if(us.Devices != null && us.Devices.Count > 0)
                    {
                        foreach (var device in us.Devices)
                        {
                            if(!device.DeviceId.Equals(us.userid))
                            ret.Add(new StatusRow(us, "statusCell", mystatus, StatusRowTypes.DeviceData, 0, string.Empty,string.Empty,0,0,string.Empty,null,string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, device));
                        }
                    }

                    //Missed calls
                    if (mystatus && ConfClass.missedcalls != null && ConfClass.missedcalls.Count > 0)
                    {
                        // The text uses the total count and the first entry's name. For example, 3
                        // entries give "3 <missed calls> <first name>".
                        string name = ConfClass.missedcalls[0].DisplayName;
                        ret.Add(new StatusRow(us, "statusCell", mystatus, StatusRowTypes.MissedCalls,
                            0, ConfClass.missedcalls.Count + " " + "missedcalls".translate() + " " + name));

                    }

                    //Phone numbers and e-mail
                    if (!mystatus)
                    {
                        // On colleague views, more than one number gives a count row. Exactly one
                        // number shows the number itself, but only for non-CYBEBEX user types.
                        // Zero numbers give no row.
                        int numbers = ConfClass.NumberOfNumbers(us);
                        if (numbers > 1)
                        {
                            ret.Add(new StatusRow(us, "statusCell", mystatus, StatusRowTypes.PhoneNumbers, 0, numbers + " " + "genphonenumbers".translate()));
                        }
                        else if (numbers > 0 && us.UserType != CybebexUserTypes.CYBEBEX && us.UserType != CybebexUserTypes.CYBEBEXMULTIPLE)
                        {
                            string firstnumber = string.Empty;
                            ConfClass.GetFirstPhoneNumber(us, ref firstnumber, true);
                            ret.Add(new StatusRow(us, "statusCell", mystatus, StatusRowTypes.PhoneNumbers, 0, firstnumber));
                        }
                        if (!string.IsNullOrWhiteSpace(us.email))
                        {
                            ret.Add(new StatusRow(us, "statusCell", mystatus, StatusRowTypes.Emailadresses, 0, us.email));
                        }
                    }

                    
                }
                return ret;
            }


        }

        /// <summary>
        /// XmlSerializer reads and writes this list under the root element ArrayOfCallogItems.
        /// </summary>
        [XmlRoot("ArrayOfCallogItems")]
        public class ArrayOfCallogItems : List<CallLogItem>
        {
        }

        /// <summary>
        /// One display row. The constructor fills the raw fields, and UpdateData derives Image,
        /// MessageIndicator, ShouldHaveAvailabilityLine and SwipeActions from them.
        /// </summary>
        public class StatusRow
        {
            public bool mystatus;
            /// <summary>
            /// Set to false for InOffice, Forward and Presence. All other types keep true.
            /// </summary>
            public bool clickableincollegueview = true;
            public int statustype;
            public int motherstatus;
            /// <summary>
            /// Stays empty for types without a header case, such as AppUpdate, PhoneNumbers,
            /// Emailadresses and Availability.
            /// </summary>
            public string headerstringres = "";
            public string desc;
            public string descpara;
            public int forwardtype;
            public int forwardsubtype;
            public string forward;
            public string Cal_subject;
            public string Cal_Location;
            public string Cal_Text;
            public string Cal_End;
            public string[] Cal_Attandees;
            public string Image;
            public string cellid = "statusCell";
            public bool ShouldHaveAvailabilityLine;
            public List<CybebexSwipeAction> SwipeActions;
            public string MessageIndicator = string.Empty;
            public List<AcdGroup> acdgroups;
            public UserStatus us;
            public CybebexDevice MDevice;

            /// <summary>
            /// Null or blank input is returned as it is. The voicemail check runs first, so a
            /// parameter equal to the configured PBXVM value always gets the voicemail label, even
            /// if it also matches the mobile number.
            /// </summary>
            private string CheckParaName(string para, UserStatus us)
            {
                if (string.IsNullOrWhiteSpace(para)) return para;

                if (para.Trim().Equals("PBXVM".GetConfString()))
                {
                    return "voicemaildefaultvoicemail".translate();
                }
                if (us != null)
                {
                    var nr = us.MobileNumber == null ? string.Empty : us.MobileNumber;
                    var fixednr = MobComm.FixNumber(nr, "LA".GetConfString(), "CCODE".GetConfString(), "AREACODEREMOVE".GetConfString(), "IDDCODE".GetConfString(), "IS".GetConfInt(), false);
                    // The match runs in both directions, on the raw number and on the FixNumber
                    // form, so national and international spellings of the same mobile both count.
                    // When the mobile number is null or empty, no match is attempted.
                    if (!string.IsNullOrEmpty(nr) && (para.Contains(nr) || nr.Contains(para) || (!string.IsNullOrEmpty(fixednr) && (para.Contains(fixednr) || fixednr.Contains(para))))) return "mobilenr".translate();
                }
                return para;
            }

            /// <summary>
            /// Recomputes every derived field from statustype, mystatus and us, so it can be called
            /// again after the UserStatus changes. us must be non-null, because AvailableReason and
            /// Available are read from it.
            /// </summary>
            public void UpdateData()
            {
                
                // The MessageIndicator field is passed by reference and is overwritten only when
                // an indicator applies, so a stale value stays when none applies.
                StatusRowTypes.MessageIndicator(this, us, ref MessageIndicator);
                // ConfClass.osid serves as the OS version, and a null device is passed, so
                // DeviceData rows get an empty image name here.
                Image = StatusRowTypes.AvailableStatusImages(statustype, us, ConfClass.osid , null);
                ShouldHaveAvailabilityLine = AvailabilityReasons.StatusRowShouldHaveAvailabilityColor(statustype, us.AvailableReason, us.Available.ToInt());
                SwipeActions = StatusRowTypes.GetSwipeActions(this);
            }

            /// <summary>
            /// Attendees arrive as one comma-joined string. The parameter text is rewritten, the
            /// header is chosen, and UpdateData runs last because swipe actions and indicators read
            /// the fields set before it.
            /// </summary>
            public StatusRow(UserStatus _us, string _cellid, bool _mystatus, int _statustype, int _motherstatus,
                string _desc, string _descpara = "", int _forwardtype = 0, int _forwardsubtype = 0, string _forward = "", List<AcdGroup> _acdgroups = null,
                             string _Cal_subject = "",
            string _Cal_Location = "",
            string _Cal_Text = "",
            string _Cal_End = "",
            string _Cal_Attandees = "", CybebexDevice mdev = null)
            {
                MDevice = mdev;
                us = _us;
                motherstatus = _motherstatus;
                mystatus = _mystatus;
                statustype = _statustype;
                desc = _desc;
                descpara = _descpara;
                forwardtype = _forwardtype;
                forwardsubtype = _forwardsubtype;
                forward = _forward;
                Cal_subject = _Cal_subject;
                Cal_Location = _Cal_Location;
                Cal_Text = _Cal_Text;
                Cal_End = _Cal_End;
                // For example, "a,b" becomes ["a","b"]. The default empty string becomes a
                // one-element array holding an empty string.
                Cal_Attandees = _Cal_Attandees.Split(',');
                cellid = _cellid;
                // acdgroups stays null when none is passed.
                if (_acdgroups != null) acdgroups = _acdgroups;

                descpara = CheckParaName(descpara, us);
                switch (statustype)
                {
                    case StatusRowTypes.InOffice://InOffice status
                        headerstringres = "geninoffice";
                        clickableincollegueview = false;
                        break;
                    case StatusRowTypes.Calendar:
                        headerstringres = "gencalendar";
                        clickableincollegueview = true;
                        break;
                    case StatusRowTypes.Forward:
                        headerstringres = "callforwarddefault";
                        clickableincollegueview = false;
                        break;
                    case StatusRowTypes.Group:
                        headerstringres = "groupsdefaultgroups";
                        clickableincollegueview = true;
                        break;
                    case StatusRowTypes.Presence:
                        headerstringres = "genpresence";
                        clickableincollegueview = false;
                        break;
                    case StatusRowTypes.Location:
                        headerstringres = "genlocation";
                        clickableincollegueview = true;
                        break;
                    case StatusRowTypes.Messaging:
                        headerstringres = "messageov";
                        clickableincollegueview = true;
                        break;
                    case StatusRowTypes.Transfer:
                        headerstringres = "transferactivecall";
                        clickableincollegueview = true;
                        break;
                    case StatusRowTypes.MissedCalls:
                        headerstringres = "missedcalls";
                        break;
                    case StatusRowTypes.MobileTwinning:
                        headerstringres = "mobiletw";
                        break;
                    case StatusRowTypes.PBXVoicemail:
                        // These header keys are lower-cased at runtime before use. MissedCalls,
                        // MobileTwinning, PBXVoicemail and DeviceData keep the default
                        // clickability.
                        headerstringres = "voiceMailDefaultEditVoicemail".ToLower();
                        break;
                    case StatusRowTypes.DeviceData:
                        headerstringres = "devicedata".ToLower();
                        break;
                }

                UpdateData();

                
            }
        }

        /// <summary>
        /// Public fields only, with no logic. id defaults to an empty string, and the other
        /// reference fields default to null.
        /// </summary>
        public class TileData
        {
            public string _subscriptionUri;
            public string _BackgroundImage;
            public string _BackBackgroundImage;
            public int _Count;
            public string _Title;
            public string _BackTitle;
            public string _BackContent;
            public string userid;
            public string osid;

            public string id = "";
        }

        /// <summary>
        /// Public fields only. The three command flags default to false, and parameters is null
        /// until it is set.
        /// </summary>
        public class ToastData
        {
            public string _subscriptionUri;
            public string _Text1;
            public string _Text2;
            public int _Count;
            public string osid;
            public string id;
            public string userid;
            public int command;
            public string[] parameters;
            public int clientruntime;

            public bool TransferCommandAvailable;
            public bool AnswerCommandAvailable;
            public bool HangUpCommandAvailable;
        }
        /// <summary>
        /// Public fields only, with no validation of level or type values.
        /// </summary>
        public class LogError
        {
            public string userid;
            public int loglevel;
            public int logtype;
            public string text;
            public string Name;
        }

        /// <summary>
        /// Public fields only. The ints default to 0 and the strings to null.
        /// </summary>
        public class StatusParamsWithCommand
        {
            public int p_spstat;
            public int p_btstat;
            public int p_hidnrstat;
            public int p_twinstat;
            public int p_netwcov;
            public int p_wifi;
            public string userid;
            public string osid;
            public string postvar1;
            public string postvar2;
            public string postvar3;
            public string ankn;
            public string ankn2;
            public string clientlang;
        }

        /// <summary>
        /// Public fields only. data and Tag are typed object, so any value can be attached and
        /// readers must cast it back.
        /// </summary>
        public class DoIpCmd
        {
            public string indata;
            public string url;
            public bool popup;
            public int hanvtyp;
            public string desc;
            public string resp;
            public object data;
            public object Tag;

        }

        /// <summary>
        /// Public fields only.
        /// </summary>
        public class PhoneLangText
        {
            public int sprakvariableid;
            public string spraktext;
            public string svarname;
        }

        /// <summary>
        /// Public fields only.
        /// </summary>
        public class RootLevel
        {
            public int level;
            public string desc;
        }

        /// <summary>
        /// Public fields only.
        /// </summary>
        public class Rootid
        {
            public int id;
            public string name;
            public string value;
            public int mgroupid;
            public int mstatusid;
        }

        public static class RootLevels
        {
            /// <summary>
            /// Sample roots
            /// </summary>

            public static RootLevel Root = new RootLevel() { level = 0, desc = "Root" };
            /// <summary>
            /// Levels run from 0 to 3. These static fields are not readonly, so the shared
            /// instances can be reassigned or mutated by any caller.
            /// </summary>
            public static RootLevel Menu1 = new RootLevel() { level = 1, desc = "Grupp meny" };
            public static RootLevel Menu2 = new RootLevel() { level = 2, desc = "Subgrupps menu" };
            public static RootLevel Menu3 = new RootLevel() { level = 3, desc = "Slutmeny objekt" };
        }
    }
}
