using TeltaLix;

namespace Cybebex
{
	/// <summary>
	/// The colour slots of the theme (ConfClass.GetHexColor, LayoutHelper.GetColor). The numbers
	/// follow ColorTypes where the slot is the same.
	/// </summary>
	public enum HexColors
	{
		Accent = ColorTypes.TintColor,
		White = ColorTypes.PickerViewBackground,
		Background = ColorTypes.ViewBackGround,
		AlternativeBackground = ColorTypes.ViewBackGround2,
		Notification = ColorTypes.TrackingBackgroundColor,
		AContrast = ColorTypes.SectionIndexColor,
		ButtonBackground = ColorTypes.ButtonHighLite,
		Text = ColorTypes.TextColor,
		ContactList_TextColor = ColorTypes.TextColor2,
		ItemBackgroundColor = ColorTypes.TableCellBackground,
		ClearColor = ColorTypes.TableCellBackgroundBorder,
		BackgoundForList_DeliveryOverView = ColorTypes.SectionBackground,
		TextOnAccent = ColorTypes.ButtonBottomColor,
		ListTextTitle = ColorTypes.TextColor3,
		Inroom = ColorTypes.ButtonBottomBorder,
		AlternativeListBackground = ColorTypes.TableCellBackground2,
		SearchFieldColor = ColorTypes.TableCellSeparatorColor,
		LeftBubbleContainer = ColorTypes.BubbleLeftcolor,
		RightBubbleTextMsg = ColorTypes.BubbleRightcolor,
		KeypadText = ColorTypes.DeviceButtonsBackGround,
		LeftBubbleTextMsg = ColorTypes.BubbleLeftTextColor,
		RightBubbleTextColor = ColorTypes.BubbleRightTextColor,
		LeftBubbleTextSDF = ColorTypes.BubbleNameTextColor,
		LeftBubble = ColorTypes.BubbleLeftDrawable,
		RightBubble = ColorTypes.BubbleRightDrawable,
		Preview = ColorTypes.InfoPopupBackgroundColor,
		LeftBubbleTextColor = ColorTypes.InfoPopupTextColor,
		MainHeaderBackground = ColorTypes.MainHeaderBackground,
		EditTextBox_Background = ColorTypes.TextColorInverse,
		ListBackground_Inverted = ColorTypes.ViewBackGroundInverse,
		Viewport = ColorTypes.ViewBackGroundWhiteBlue,
		MainFooterBackground = ColorTypes.ViewBackGroundInLoneWorkerSession,
		PreviewV2 = ColorTypes.ViewBackGroundInEmergency
	}

	/// <summary>
	/// The theme colours, RGB hex without '#'.
	/// </summary>
	public static class MColor
	{
		public const string white = "FFFFFF";
		public const string infopopupbackgroundcolor = "FFF8D6";

		public const string light_accentcolor = "0288D1";
		public const string light_background = "FFFFFF";
		public const string light_background_alternative = "EEEEEE";
		public const string light_textcolororg = "01579B";
		public const string light_textcolor = "212121";
		public const string light_bubbleleftdrawable = "E0E0E0";
		public const string light_bubblerightdrawable = "B3E5FC";
		public const string light_background_leftbubble = "F5F5F5";
		public const string light_leftbubbletextcolor = "212121";
		public const string light_rightbubbletextcolor = "212121";
		public const string light_mainheaderbackground = "0277BD";

		public const string dark_accentcolor = "4FC3F7";
		public const string dark_background = "212121";
		public const string dark_background_alternative = "303030";
		public const string dark_textcolororg = "81D4FA";
		public const string dark_textcolor = "EEEEEE";
		public const string dark_bubbleleftdrawable = "424242";
		public const string dark_bubblerightdrawable = "01579B";
		public const string dark_background_leftbubble = "2C2C2C";
		public const string dark_leftbubbletextcolor = "EEEEEE";
		public const string dark_rightbubbletextcolor = "FFFFFF";
		public const string dark_mainheaderbackground = "01579B";
	}

	/// <summary>
	/// Commands the server pushes (ServerClientCommand.sccommand), numbered as
	/// MobComm.ServerClientCmds.
	/// </summary>
	public enum servercommands
	{
		loadnewpushchannel = MobComm.ServerClientCmds.REQUESTNEWPUSHURL,
		ctgroups = MobComm.ServerClientCmds.SETPBXACDGROUPS,
		pbxgroups = MobComm.ServerClientCmds.SETCTGROUPS,
		showChatMessage = MobComm.ServerClientCmds.SHOWCHATMESS,
		showPBXVoiceMess = MobComm.ServerClientCmds.SHOWPBXVOICEMAILMESS,
		showCollegue = MobComm.ServerClientCmds.SHOWCOLLEGUE,
		showMessage = MobComm.ServerClientCmds.SHOWMESSAGE,
		PushTalk = MobComm.ServerClientCmds.SETCONFVAR,
		config = MobComm.ServerClientCmds.FORCEUPDATECONFIG,
		server = MobComm.ServerClientCmds.SERVERSERVERCOMMAND,
		dial = MobComm.ServerClientCmds.DIAL,
		userCommand = MobComm.ServerClientCmds.REQUESTCURRENTSTATUS,
		messagegroups = MobComm.ServerClientCmds.UPDATEMESSAGEGROUPS,
		mobgroups = MobComm.ServerClientCmds.SETMOBGROUPS,
		conversations = MobComm.ServerClientCmds.SETCONVERSATIONS,
		missedcalls = MobComm.ServerClientCmds.SENDMISSEDCALLS,
		sendMessageStatus = MobComm.ServerClientCmds.UPDATEMESSAGESTATUS,
		fastdialddinrs = MobComm.ServerClientCmds.FASTDIALDDINRS,
		IncomingcallClips = MobComm.ServerClientCmds.INCOMINGCALLPOPUP,
		showCollegueIncoming = MobComm.ServerClientCmds.SHOWCOLLEGUEINCOMING,
		diversiondescs = MobComm.ServerClientCmds.SENDQIKDESC,
		pbxconnectorenabled = MobComm.ServerClientCmds.PBXCONNECTORSTATUS,
		CheckLocation = MobComm.ServerClientCmds.CHECKLOCATION,
		syncMessages = MobComm.ServerClientCmds.SYNCCHATMESSAGES,
		AskToCheckIn = MobComm.ServerClientCmds.LONEWORKERCHECKIN,
		AskToCheckOut = MobComm.ServerClientCmds.LONEWORKERCHECKOUT,
		talkEvent = MobComm.ServerClientCmds.TALKEVENT,
		showSMS = 40,
		forceInitialLocationCalculation = 41,
		callChanged = 42
	}

	/// <summary>
	/// States of the status connection (SocketConnectionEngine.userstate), numbered as
	/// GartaTec.ConnectionUserState so that StateToText describes them.
	/// </summary>
	public static class UserStates
	{
		public const int Offline = GartaTec.ConnectionUserState.LOGGEDOUT;
		public const int Connecting = GartaTec.ConnectionUserState.LOGGINGIN;
		public const int Connected = GartaTec.ConnectionUserState.LOGGEDIN;
		public const int Reconnecting = GartaTec.ConnectionUserState.RECONNECTING;
	}

	/// <summary>
	/// Log levels as Logging numbers them.
	/// </summary>
	public enum LogLevel { Info = 0, Error = 2 }

	public enum MessageType { INFO = 0, WARN = 3 }

	public enum ROAMINGSTAT
	{
		UNKNOWN = MobComm.RoamingTypes.NotAvailable,
		NOTROAMING = MobComm.RoamingTypes.RoamingOff,
		ROAMING = MobComm.RoamingTypes.RoamingOn
	}

	/// <summary>
	/// Network reachability (ConfClass.ReachableStatus), as CybebexReachability.
	/// </summary>
	public static class NetWorkStatus
	{
		public const int NOTREACHABLE = CybebexReachability.NotReachable;
		public const int CONNECTEDTOWIFI = CybebexReachability.Wifi;
		public const int CONNECTEDTONETWORK = CybebexReachability.Operator;
	}

	/// <summary>
	/// Device placements, as MobComm.DeviceOrientationMovement reports them.
	/// </summary>
	public enum OrientationInfo
	{
		Right = MobComm.DeviceOrientationMovement.UPSIDEDOWN,
		Left = MobComm.DeviceOrientationMovement.UPSIDEUP,
		Shaken = MobComm.DeviceOrientationMovement.SHAKING,
		FaceDown = MobComm.DeviceOrientationMovement.LANDSCAPELEFT,
		FaceUp = MobComm.DeviceOrientationMovement.LANDSCAPERIGHT,
		FaceUpRight = MobComm.DeviceOrientationMovement.PORTRAIT,
		FaceDownRight = MobComm.DeviceOrientationMovement.PORTRAITUPSIDEDOWN,
		ManDown = MobComm.DeviceOrientationMovement.MANDOWN,
		Change = 9
	}

	public enum OnlineStatus { Offline = MobComm.OnlineTypes.Offline }

	public enum PersonType { DIGITALEXTENSION = MobComm.CybebexUserTypes.DEVICE }

	/// <summary>
	/// Which colleagues a contact search may show (LayoutHelper's filtertype).
	/// </summary>
	public enum ContactFilter { ALL, AGENTS, DIRECTORY, LOGGEDINAGENTS, LOGGEDINSUPERVISORS, SUPERVISORS }

	public enum AvailableStatus { OUTOFOFFICE = MobComm.CybebexStatus.OutOfOffice }

	public static class IExLicenseCheck
	{
		/// <summary>
		/// Module numbers in CTMODULESERVERLICENSE.
		/// </summary>
		public enum LicenseModules { LocationMappingEnabled = AddonConstants.LOCATIONMANAGER }
	}

	public enum CallLogStatus
	{
		NonCategorized = CallLogDirections.UNKNOWN,
		Incoming = CallLogDirections.INCOMING,
		Outgoing = CallLogDirections.OUTGOING,
		NoAnswer = CallLogDirections.NOANSWER
	}

	/// <summary>
	/// Message.attachmenttype values as PopupView shows them.
	/// </summary>
	public static class Attachmenttype
	{
		public const int Tekst = MobComm.AttachmentTypes.NONE;
		public const int Picture = MobComm.AttachmentTypes.PICTURE;
		public const int Movie = MobComm.AttachmentTypes.VIDEO;
		public const int Audio = MobComm.AttachmentTypes.AUDIO;
		public const int HTTP = MobComm.AttachmentTypes.FILE;
		public const int HTTPAUDIO = MobComm.AttachmentTypes.VOICEMAIL;
	}

	/// <summary>
	/// Protocol ids for ConfClass.GetCybebexCommand (ClientStartupCommands.GetProtocol).
	/// </summary>
	public static class MobCommand
	{
		public const int STARTAPP = MobComm.Osversion.Android;
	}

	public enum RegWays { None, Username, Code }

	public static class TenantTypeCodesClient
	{
		public const int E_cybebex = MobComm.Osversion.Android;
	}

	public enum FilterType { AllCollegues = ContactPickerFilters.ALLUSERS, Handtransfer = ContactPickerFilters.ONLYEXTENSIONS }

	public enum UserStatusGroupType { MessageGroup = MobComm.CybebexGroupTypes.MessageGroup }

	public enum ActivityRequests
	{
		Dial = LayoutHelper.GUIRequestCodes.DialAndroid,
		FillAndSendForm = LayoutHelper.GUIRequestCodes.FormInput,
		ConfrenceDial = 1010
	}

	public enum Columns { ContentBackground = HexColors.Background, ColleguesColumnBackground = HexColors.ItemBackgroundColor }

	public enum TabActivities { Collegues = MobComm.TabOrderFunctionRootEnum.Collegues }

	public static class DeviceTypes
	{
		public enum devicetypes { mobile = MobComm.Osversion.Android }
	}

	public static class navitemypes
	{
		public enum NavigationItemTypesAndroid { Chatoverview = ConfClass.mainfunctionid_overviewchat }
	}

	public enum MenuItems { Transfercall = MobComm.MotherStatuses.Transfer }

	public enum MenuMother { GotoVoiceMail = MobComm.MotherStatuses.PBXVoicemail }

	public static class SendMenu
	{
		public enum Menu { ContactPicker = LayoutHelper.GUIRequestCodes.ContactPicker }
	}

	public static class Sorting
	{
		/// <summary>
		/// Favourites is a group type (CybebexGroupTypes), Location a sort order (CybebexOrderTypes).
		/// </summary>
		public enum SortTypes { Location = MobComm.CybebexOrderTypes.Location, Favourites = MobComm.CybebexGroupTypes.Favourites }
	}

	public enum StatusTypes { Geo = MobComm.CybebexUserTypes.GEOITEM }

	public static class ConfigData
	{
		/// <summary>
		/// ClientMenu.menu.presetrule: 1 marks a preset (diversion) rule that can be switched.
		/// </summary>
		public enum PresetRules { None = 0, Active = 1 }
	}

	public static class GroupTypes
	{
		public const int all = MobComm.CybebexGroupTypes.Unset;
	}

	namespace MessageHandling.mobtcpmessage
	{
		/// <summary>
		/// Mother statuses of the hunt-group join/leave commands.
		/// </summary>
		public enum mothertatuscommand
		{
			SetHuntgroupState = MobComm.MotherStatuses.Groups_Specific,
			SetHuntgroupStateAdmin = MobComm.MotherStatuses.Groups_All
		}
	}
}
