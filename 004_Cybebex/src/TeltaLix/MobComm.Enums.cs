using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Serialization;
using Cybebex;

namespace TeltaLix
{
	public partial class MobComm
	{
		/// <summary>
		/// The server the app reports device data to. The alarm variant (AppId 6) talks to Aitis.
		/// </summary>
		public static ServerProvider CurrentServerProvider = CybebexAppInfo.AppId == ClientPrograms.TryggMedborgare ? ServerProvider.Aitis : ServerProvider.MCB;

		public const int MOBCOnline = OnlineTypes.Online;

		/// <summary>
		/// Width and height, in pixels, of the own profile picture.
		/// </summary>
		public const int CybebexPictureHeightWidth = 200;

		/// <summary>
		/// The loaded string resources of every language (set by StringResources).
		/// </summary>
		public static ArrayOfStringLang langs;

		/// <summary>
		/// File extension (lower case, without dot) to MIME type.
		/// </summary>
		public static readonly Dictionary<string, string> _mappings = new Dictionary<string, string> {
			{ "jpg", "image/jpeg" }, { "jpeg", "image/jpeg" }, { "png", "image/png" }, { "gif", "image/gif" },
			{ "mp4", "video/mp4" }, { "3gp", "video/3gpp" }, { "mov", "video/quicktime" },
			{ "mp3", "audio/mpeg" }, { "wav", "audio/x-wav" }, { "amr", "audio/amr" }, { "m4a", "audio/mp4" },
			{ "pdf", "application/pdf" }, { "txt", "text/plain" }, { "vcf", "text/x-vcard" }
		};

		public static class AudioStreamCommand
		{
			public const string STAR = "STAR";
			public const string STOP = "STOP";
			public const string MTRS = "MTRS";
			public const string TLKS = "TLKS";
		}

		public enum AudioEncoding { WAV = MAudioEncoding.WAVE16BITMONO, MP3 = MAudioEncoding.MP31152 }

		/// <summary>
		/// Device status box numbers (the same numbers as CybebexStatus).
		/// </summary>
		public enum TabButtonEnum { MCB1 = 1, MCB2 = 2, MCB3 = 3, MCB4 = 4, MCB10 = 10 }

		public static class TabOrderFunctionRootEnum
		{
			public const int Default = MainFunctionTabOrders.Default;
			public const int PhoneDialer = MainFunctionTabOrders.PhoneDialer;
			public const int Collegues = MainFunctionTabOrders.Collegues;
			public const int MyStatus = MainFunctionTabOrders.MyStatus;
			public const int Sessions = MainFunctionTabOrders.Sessions;
			public const int PushToTalk = MainFunctionTabOrders.PTT;
			public const int Hunting = MainFunctionTabOrders.Hunting;
		}

		/// <summary>
		/// Main function ids (MainFunctionConstants) used in the tab orders.
		/// </summary>
		public static class FunctionEnum
		{
			public const int VoiceEnabled = MainFunctionConstants.DIALPAD;
			public const int MyStatus = MainFunctionConstants.MYSTATUS;
			public const int Compass = MainFunctionConstants.COLLEGUES;
			public const int Tracker = MainFunctionConstants.LOCATIONMANAGER;
			public const int Sessions = MainFunctionConstants.SESSIONS;
			public const int ActiveSessions = MainFunctionConstants.PBXFUNCTIONS;
		}

		public enum ProcessState { Running = 1 }

		public enum AvailableValues { OFFLINE = AvailableTypes.NotAvailable }

		/// <summary>
		/// Online value of phone-book entries: neither online nor offline on the server.
		/// </summary>
		public enum OnlineValues { PHONEBOOK = 2 }

		public enum PBXValues { PBXAVAILABLE = 1 }

		public enum AttachmentValues {
			IMAGE = AttachmentTypes.PICTURE, VIDEO = AttachmentTypes.VIDEO, AUDIO = AttachmentTypes.AUDIO,
			VOICEMAIL = AttachmentTypes.VOICEMAIL, AUDIOMESSAGE = AttachmentTypes.COMRADIO
		}

		/// <summary>
		/// The three forwardings, by their mother status.
		/// </summary>
		public enum CFWayNames {
			Normalforwarding = MotherStatuses.Call_Forward_All_Calls,
			ExternalForwarding = MotherStatuses.Call_Forward_External_Calls,
			InternalForwarding = MotherStatuses.Call_Forward_Internal_Calls
		}

		public enum MapTypes { mapbox = CybebexMapProvider.MAPBOX }

		public enum ClientOSid { Android = Osversion.Android }

		public enum AvailableTypeEnums { Emergency = AvailableTypes.AvailableEmergency }

		public enum EmerState { Cleared = 0 }

		public enum InCallButtons { Info = 4, shownextG = 5, Mute = 6 }   // the in-call keys of the dial pad: transfer, speaker, mute

		public enum SubMenuMothers { CallInfo = MotherStatuses.Dialstatus }

		/// <summary>
		/// Device status box numbers and availability values, as ints for switch labels.
		/// </summary>
		public static class CybebexStatus
		{
			public const int NotApplicable = -1;
			public const int NotAvailable = AvailableTypes.NotAvailable;
			public const int Available = AvailableTypes.FullyAvailable;
			public const int DontDisturb = 7;
			public const int OutOfOffice = 8;
			public const int NotAvailableForChat = 9;

			public const int HiddenNumber = 1;
			public const int MobileTwinning = 2;
			public const int SoundProfile = 3;
			public const int BatteryStatus = 4;
			public const int WifiStatus = 6;
			public const int OnlineStatus = 9;
			public const int CallMode = 10;
			public const int UserType = 11;
			public const int UserSource = 12;
			public const int DeviceInService = 13;
			public const int PbxConnector = 14;
		}

		/// <summary>
		/// A voicemail message in the server's list (UserStatus.VoiceMailMessages).
		/// </summary>
		public class ActiveVoiceMail
		{
			public int id;
			public int AttachmentId;
			public string CallerId;
			public string Extension;
			public DateTime Date;
			public bool Read;
			public bool downloaded;
			/// <summary>
			/// The colleague who called, looked up on the device.
			/// </summary>
			[XmlIgnore]
			public UserStatus uscaller;
		}

		/// <summary>
		/// How a registration code is to be registered, and the number rules that go with it.
		/// </summary>
		public class RegistrationInfo
		{
			public RegWays RegWay = RegWays.None;
			public string CCode = "";
			public string AreaCodeRemove = "";
		}

		public partial class UserStatus
		{
			public enum USERSTATUS { ONLINE = OnlineTypes.Online }
			public enum USERAVAILABLESTATUS { AVAILABLE = AvailableTypes.FullyAvailable }
			public enum USERTYPE { MOBIUSER = CybebexUserTypes.CYBEBEX }
			public enum UType { _PHONEBOOK_DEFAULT = CybebexUserTypes.PHONEBOOK, _OTHER = CybebexUserTypes.EXTERNAL, _CHILD = 20, _LOSTORSTOLEN = 21 }
			public enum OType { PHONEBOOKUSER = AvailableTypes.NotAvailable }
			/// <summary>
			/// UserType of a hunt group or ACD group member entry that is itself a group.
			/// </summary>
			public enum UseTypes { huntgroup = 14, acdgroup = 15 }
			public enum GType {
				UNDEFINED = CybebexGroupTypes.Unset, COMPANY_INTERNAL = CybebexGroupTypes.MCBDepartment,
				GROUP_COWORKERS = CybebexGroupTypes.MCBGroup, GROUP_PHONEBOOK = CybebexGroupTypes.PhoneBookGroup,
				GROUP_MYCONTACTS = CybebexGroupTypes.Favourites, GROUP_MYPHONENUMBER = CybebexGroupTypes.WholePhoneBook,
				PRIVATE_USER = 12, DEFAULTDOKO = 13
			}

			/// <summary>
			/// True when the status carries a position other than 0,0.
			/// </summary>
			public bool ValidLocation()
			{
				double lat, lng;
				return double.TryParse((gpslat ?? "").Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out lat)
					&& double.TryParse((gpslong ?? "").Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out lng)
					&& (lat != 0 || lng != 0);
			}
		}

		public static partial class SessionTypes
		{
			/// <summary>
			/// A session with a live audio playlist (MAudioManager.Url).
			/// </summary>
			public const int Plissomatic = 4;
		}

		public static partial class CybebexUserTypes
		{
			public const int Ecommuser = 10;
			public const int IVR = 11;
			public const int UMServerAutoattendant = 12;
			public const int ActivityGroup = 13;
		}

		public static partial class CybebexPhoneNumberTypes
		{
			/// <summary>
			/// The ways a number is dialled (ExtensionLabel's dialingway).
			/// </summary>
			public static class PhoneTypes
			{
				public const int DirectDial = 0;
				public const int DeskPhoneDialOut = 1;
				public const int CallBackPBX = 2;
			}

			public static class PhoneNumberTypes
			{
				public const int EXT_DEFAULT = Extension;
				public const int EXT2 = Extension2;
				public const int MOBILENUMBER = MobileNumber;
				public const int MOBILEPHONE = phonenumb_Mobile;
				public const int WORKPHONE = phonenumb_Work;
				public const int HOMEPHONE = phonenumb_Home;
			}
		}

		public partial class Message
		{
			public const int attachmentType_none = AttachmentTypes.NONE;
			public const int attachmentType_Pic = AttachmentTypes.PICTURE;
			public const int attachmentType_Video = AttachmentTypes.VIDEO;
			public const int attachmentType_Sound = AttachmentTypes.AUDIO;
			public const int attachmentType_MyPic = AttachmentTypes.MYPICTURE;
			public const int attachmentType_MyPicLocation = AttachmentTypes.LOCATION;
			public const int attachmentType_Mystatus = AttachmentTypes.COLLEGUE;

			public static string FromHex(string hex)
			{
				return hex.FromHex();
			}
		}

		public partial class CybebexGroup
		{
			/// <summary>
			/// Contact filters (ContactPickerFilters) that decide which numbers a search returns.
			/// </summary>
			public enum FilterTypes {
				MYNUMBERSONLY = ContactPickerFilters.USERSWITHPHONENUMBER, ALLNUMBERS = ContactPickerFilters.SEARCHBYPHONENUMBER,
				EXTENSION = ContactPickerFilters.ONLYEXTENSIONS, STOLENORLOST = 6
			}

			public enum GroupType { DepartmentGroup = CybebexGroupTypes.MCBDepartment, HostedGroup = CybebexGroupTypes.MCBGroup }
		}

		public static partial class StatusRowTypes
		{
			public enum Typeofstatus { Messagestatus = DeviceData }

			public static string InOfficeText(int inoffice, bool mystatus)
			{
				switch (inoffice) {
				case InOfficeStatus.InOffice:
					return "inoffice".translate();
				case InOfficeStatus.OutOfOffice:
					return "outofoffice".translate();
				default:
					return mystatus ? "inofficeunknown".translate() : "";
				}
			}

			public static string GetForwardText(int cfway, int subtype)
			{
				switch (cfway) {
				case (int)CFWayNames.ExternalForwarding:
					return "forwardexternal".translate();
				case (int)CFWayNames.InternalForwarding:
					return "forwardinternal".translate();
				default:
					return "forwardall".translate();
				}
			}
		}

		public partial class MessageCollection
		{
			/// <summary>
			/// Held while the message collection is changed or read as a whole.
			/// </summary>
			public static System.Threading.ManualResetEvent mre_MessageCollection = new System.Threading.ManualResetEvent(true);
		}

		public static int ConvToInt(string s)
		{
			return s.ToInt();
		}

		public static string ToHex(string s)
		{
			return s.ToHex();
		}

		static string ImageExt(int osversion)
		{
			return osversion == Osversion.Android || osversion == Osversion.Blackberry10 ? "" : ".png";
		}

		public static string GetAttachmentDefaultPic(int attachmenttype, int osversion = 6)
		{
			switch (attachmenttype) {
			case AttachmentTypes.VIDEO:
			case AttachmentTypes.MAPITEMVIDEO:
				return "recordvideo" + ImageExt(osversion);
			case AttachmentTypes.AUDIO:
			case AttachmentTypes.VOICEMAIL:
			case AttachmentTypes.COMRADIO:
			case AttachmentTypes.COMRADIOSPLIT:
			case AttachmentTypes.MAPITEMAUDIO:
				return "recordaudio" + ImageExt(osversion);
			case AttachmentTypes.LOCATION:
				return "position" + ImageExt(osversion);
			case AttachmentTypes.COLLEGUE:
			case AttachmentTypes.MYPICTURE:
				return "user" + ImageExt(osversion);
			case AttachmentTypes.FILE:
				return "attachmentclip" + ImageExt(osversion);
			default:
				return "";
			}
		}

		public static string GetFavouriteSourceImage(bool favourite, int osversion = 6)
		{
			return (favourite ? "favoritestar" : "favoritestarborder") + ImageExt(osversion);
		}

		public static string GetWifiImage(int wifi, UserStatus us, int osversion = 6)
		{
			switch (wifi) {
			case Wifi.On:
				return "wifion" + ImageExt(osversion);
			case Wifi.Off:
				return "wifioff" + ImageExt(osversion);
			default:
				return "";
			}
		}

		public static string GetMessageHiddenIcon(int osversion = 6)
		{
			return (ConfClass.hidehiddenmessages ? "messageshidden" : "messagesshown") + ImageExt(osversion);
		}

		/// <summary>
		/// Gives the tag icon of a menu item: a mark on the item that is active now.
		/// </summary>
		public static bool GetMenuTagImage(GartaTec.ClientMenu.menu m, ref string image, int osversion = 6)
		{
			if (m == null || !m.Active)
				return false;
			image = "on24" + ImageExt(osversion);
			return true;
		}

		/// <summary>
		/// Whether a menu item describes the user's current state: the presence, forwarding,
		/// group login, hidden number, twinning or in-office state it sets is the one in force.
		/// Items that remove a state are never active.
		/// </summary>
		public static bool IsMenuActive(GartaTec.ClientMenu.menu m, UserStatus us)
		{
			if (m == null || m.action == null || us == null || m.action.removeitem.ToBool())
				return false;
			string fwtype = m.action.forwardtype ?? "";
			switch (m.action.motherstat.ToInt()) {
			case MotherStatuses.Presence:
				return !string.IsNullOrWhiteSpace(us.presence) && (fwtype.Trim().Equals("") || fwtype.Equals(us.Presencetype));
			case MotherStatuses.Call_Forward_All_Calls:
				return !string.IsNullOrWhiteSpace(us.forward) && (fwtype.Trim().Equals("") || fwtype.ToInt() == us.ForwardSubtype.ToInt());
			case MotherStatuses.Call_Forward_External_Calls:
				return !string.IsNullOrWhiteSpace(us.ForwardExt);
			case MotherStatuses.Call_Forward_Internal_Calls:
				return !string.IsNullOrWhiteSpace(us.ForwardInt);
			case MotherStatuses.Groups_All:
				return !string.IsNullOrWhiteSpace(us.groupsall);
			case MotherStatuses.Groups_Specific:
				return !string.IsNullOrWhiteSpace(us.groupsspecific);
			case MotherStatuses.Hidden_number_status:
				return us.hiddennumber.ToInt() == HiddenNumbers.On;
			case MotherStatuses.Mobile_twinning:
				return us.MobileTwinning.ToInt() == 1;
			case MotherStatuses.InOffice:
				return us.InOffice == InOfficeStatus.InOffice;
			default:
				return false;
			}
		}

		/// <summary>
		/// Starts a status with empty texts, offline, of the given user type and availability.
		/// </summary>
		public static void InitUserStatus(ref UserStatus us, int usertype, int available)
		{
			if (us == null)
				us = new UserStatus();
			us.userid = "";
			us.Name = "";
			us.Extension = "";
			us.MobileNumber = "";
			us.email = "";
			us.presence = "";
			us.forward = "";
			us.UserType = usertype;
			us.Available = available.ToString();
			us.Online = OnlineTypes.Offline.ToString();
		}

		public static string GetAcdGroupName(AcdGroup group)
		{
			if (group == null)
				return "";
			if (string.IsNullOrWhiteSpace(group.floatingextnumber))
				return group.AcdGroupName;
			return group.AcdGroupName + " (" + group.floatingextnumber + ")";
		}

		/// <summary>
		/// The text of a call in progress: direction 1 incoming, 2 outgoing.
		/// </summary>
		public static string GetOnHookOffText(int direction, string name, string number)
		{
			string text = direction == 1 ? "incomingcall".translate() : direction == 2 ? "outgoingcall".translate() : "";
			if (!string.IsNullOrWhiteSpace(name))
				text += " " + name;
			if (!string.IsNullOrWhiteSpace(number))
				text += " " + number;
			return text.Trim();
		}

		/// <summary>
		/// Writes a mobile number in national form: "+" or "00" and the country code become the
		/// area code prefix (AREACODEREMOVE). Example: "+46701234" with 46 and "0" gives "0701234".
		/// </summary>
		public static string FixMobileNumber(string number, string ccode, string areacoderemove)
		{
			if (string.IsNullOrWhiteSpace(number))
				return "";
			number = number.CybebexPhoneNumberFix();
			ccode = ccode ?? "";
			if (ccode.Length > 0 && number.StartsWith("+" + ccode))
				return (areacoderemove ?? "") + number.Substring(ccode.Length + 1);
			if (ccode.Length > 0 && number.StartsWith("00" + ccode))
				return (areacoderemove ?? "") + number.Substring(ccode.Length + 2);
			return number;
		}

		/// <summary>
		/// HandleRequest.FixNumber with the settings passed in: a number longer than the internal
		/// length is external; "+" and the own country code become the area code prefix, another
		/// "+" becomes the international prefix, and the line access code goes in front.
		/// </summary>
		public static string FixNumber(string number, string lineaccess, string countrycode, string areacode, string iddcode, int internallength, bool uselineaccess)
		{
			if (string.IsNullOrWhiteSpace(number))
				return "";
			number = number.CybebexPhoneNumberFix();
			countrycode = countrycode ?? "";
			iddcode = iddcode ?? "";
			if (number.Length <= internallength)
				return number;
			if (number.StartsWith("+")) {
				if (countrycode.Length > 0 && number.Substring(1).StartsWith(countrycode))
					number = areacode + number.Substring(countrycode.Length + 1);
				else
					number = iddcode + number.Substring(1);
			}
			if (iddcode.Length > 0 && countrycode.Length > 0 && number.StartsWith(iddcode + countrycode))
				number = areacode + number.Substring(iddcode.Length + countrycode.Length);
			if (uselineaccess)
				number = lineaccess + number;
			return number;
		}

		public static List<CybebexSwipeAction> GetConversationSwipeActions(Conversation conversation)
		{
			return new List<CybebexSwipeAction> {
				new CybebexSwipeAction(CybebexSwipeActions.DeleteConversation, "gendefaultdelete".translate(), "FF0000"),
				new CybebexSwipeAction(CybebexSwipeActions.Cancel, "gencancel".translate(), "C0C0C0")
			};
		}

		public static List<CybebexSwipeAction> GetSessionsSwipeActions(MSession session)
		{
			var list = new List<CybebexSwipeAction>();
			if (session.SessionUserState != 1)
				list.Add(new CybebexSwipeAction(CybebexSwipeActions.AcceptSession, "acceptsession".translate(), "00FF00"));
			list.Add(new CybebexSwipeAction(CybebexSwipeActions.LeaveSession, "leavesession".translate(), "FF0000"));
			list.Add(new CybebexSwipeAction(CybebexSwipeActions.Cancel, "gencancel".translate(), "C0C0C0"));
			return list;
		}

		public static List<CybebexSwipeAction> GetCollegueSwipeActions(UserStatus us)
		{
			return new List<CybebexSwipeAction> {
				us.favourite
					? new CybebexSwipeAction(CybebexSwipeActions.RemoveCollegueFromFavourites, "removefavourite".translate(), "FF0000")
					: new CybebexSwipeAction(CybebexSwipeActions.AddCollegueToFavourite, "addfavourite".translate(), "00FF00"),
				new CybebexSwipeAction(CybebexSwipeActions.Chat, "chat".translate(), "0000FF"),
				new CybebexSwipeAction(CybebexSwipeActions.Cancel, "gencancel".translate(), "C0C0C0")
			};
		}

		/// <summary>
		/// Quick rules turn on or off by their kind (presence, trigger or schedule based; the
		/// menu's presetrule), and can be edited or deleted.
		/// </summary>
		public static List<CybebexSwipeAction> GetQikRuleSwipeActions(GartaTec.ClientMenu.menu m)
		{
			var list = new List<CybebexSwipeAction>();
			int on, off;
			switch (m.presetrule) {
			case CybebexSwipeItemTypes.TriggerBasedQikRule:
				on = CybebexSwipeActions.ActiveTriggeredQikRule;
				off = CybebexSwipeActions.DeActiveTriggeredQikRule;
				break;
			case CybebexSwipeItemTypes.ScheduleBasedQikRule:
				on = CybebexSwipeActions.ActiveScheduledQikRule;
				off = CybebexSwipeActions.DeActiveSchedluedQikRule;
				break;
			default:
				on = CybebexSwipeActions.ActivePresenceQikRule;
				off = CybebexSwipeActions.DeActivePresenceQikRule;
				break;
			}
			list.Add(m.activated == 1
				? new CybebexSwipeAction(off, "genoff".translate(), "C0C0C0")
				: new CybebexSwipeAction(on, "genon".translate(), "00FF00"));
			list.Add(new CybebexSwipeAction(CybebexSwipeActions.EditQikRule, "genedit".translate(), "0000FF"));
			list.Add(new CybebexSwipeAction(CybebexSwipeActions.DeleteQikRule, "gendefaultdelete".translate(), "FF0000"));
			return list;
		}
	}
}
