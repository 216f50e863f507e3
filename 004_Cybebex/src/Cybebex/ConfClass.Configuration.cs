namespace Cybebex
{
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.IO;
	using System.Linq;
	using System.Net;
	using System.Threading;
	using System.Threading.Tasks;
	using System.Xml.Serialization;
	using GartaTec;
	using TeltaLix;
	using static TeltaLix.MobComm;
	using menu = GartaTec.ClientMenu.menu;

	/// <summary>
	/// The configuration values, the installation state, the main functions and the state the
	/// app keeps while it runs.
	/// </summary>
	public static partial class ConfClass
	{
		#region configuration values

		/// <summary>
		/// Marks a stored configuration as installed ("YES").
		/// </summary>
		const string INSTALLEDKEY = "Installed";
		const string SENTBYTES = "SENTBYTES";
		const string GETBYTES = "GETBYTES";
		const string BYTESDATE = "BYTESDATE";

		/// <summary>
		/// Where registration codes are checked and registrations are sent; the host of the
		/// configuration download.
		/// </summary>
		const string RegistrationUrl = "http://make.example/cybebexregistration.php";

		/// <summary>
		/// The value of a configuration setting, "" when it is not set.
		/// </summary>
		public static string GetConfString(string name)
		{
			var settings = AppSettings.Settings;
			string value;
			if (settings == null || name == null)
				return string.Empty;
			lock (settings) {
				if (!settings.TryGetValue(name, out value))
					return string.Empty;
			}
			return value ?? string.Empty;
		}

		/// <summary>
		/// "1", "true" and any other non-zero number are true.
		/// </summary>
		public static bool GetConfBool(string name)
		{
			return GetConfString(name).Trim().ToBool();
		}

		public static int GetConfInt(string name)
		{
			return GetConfString(name).Trim().ToInt();
		}

		/// <summary>
		/// Like GetConfInt, but reads the leading digits of values such as "5 " or "12s".
		/// </summary>
		public static int GetConfInt2(string name)
		{
			string value = GetConfString(name).Trim();
			int length = 0;
			while (length < value.Length && (char.IsDigit(value[length]) || (length == 0 && value[0] == '-')))
				length++;
			return value.Substring(0, length).ToInt();
		}

		public static double GetConfDouble(string name)
		{
			double value;
			return double.TryParse(GetConfString(name).Trim().Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0;
		}

		/// <summary>
		/// Sets a configuration value; with save the settings are also stored at once, otherwise
		/// they go to storage with the next store.
		/// </summary>
		public static void SetConfvarGen(string name, string value, bool save = true)
		{
			if (string.IsNullOrEmpty(name))
				return;
			if (AppSettings.Settings == null && !AppSettings.LoadStoredSettings())
				AppSettings.Settings = new Dictionary<string, string>();
			lock (AppSettings.Settings)
				AppSettings.Settings[name] = value ?? string.Empty;
			if (save)
				AppSettings.StoreSettings(osid, true);
		}

		/// <summary>
		/// All settings as "NAME=value" lines, as the debug log sends them.
		/// </summary>
		public static string ReadConfString()
		{
			var settings = AppSettings.Settings;
			if (settings == null)
				return string.Empty;
			var sb = new System.Text.StringBuilder();
			lock (settings) {
				foreach (var kv in settings.OrderBy(kv => kv.Key, StringComparer.Ordinal))
					sb.Append(kv.Key).Append('=').Append(kv.Value).Append('\n');
			}
			return sb.ToString();
		}

		/// <summary>
		/// The debug menu's password, from the configuration; without one the menu stays closed.
		/// </summary>
		public static string DEBUGPW {
			get {
				string pw = GetConfString("DEBUGPW");
				return pw.Length > 0 ? pw : null;
			}
		}

		#endregion

		#region installation and app data

		public static bool IsInstalled(int osversion)
		{
			var settings = AppSettings.Settings ?? AppSettings.ReadStoredSettings();
			string value;
			return settings != null && settings.TryGetValue(INSTALLEDKEY, out value) && value == "YES";
		}

		/// <summary>
		/// Uninstalling also lets go of the settings in use, so that the next configuration
		/// download is read afresh (ReloadAppSettings, keeping AppSettings.oldSettings).
		/// </summary>
		public static void SetInstalled(bool installed, int osversion)
		{
			string errmsg = string.Empty;
			INSTALLED = installed;
			AppSettings.StoreSetting<string>(INSTALLEDKEY, installed ? "YES" : "NO", ref errmsg, true, true);
			if (!installed)
				AppSettings.Settings = null;
		}

		/// <summary>
		/// Loads the stored settings of an installed app. Returns false when the app is not
		/// installed, and the configuration has to be downloaded.
		/// </summary>
		public static bool StartLoadingData(int osversion, string version, string buildnumber, string sysversion)
		{
			osid = osversion;
			if (!IsInstalled(osversion))
				return false;
			if (AppSettings.Settings == null && !AppSettings.LoadStoredSettings())
				return false;
			INSTALLED = true;
			SetConfvarGen(BUNDLEVERSION1, version, false);
			SetConfvarGen(BUNDLEVERSION2, buildnumber, false);
			SetConfvarGen(OSSYSVERSION, sysversion, false);
			return true;
		}

		/// <summary>
		/// Asks for a new configuration: the app is marked as not installed, so the splash screen
		/// downloads it. The settings in use are kept for ReloadAppSettings unless
		/// OVERWRITESETTINGS is set.
		/// </summary>
		public static bool UpdateConfiguration(ref string usermessage, int osversion, Action closesocket)
		{
			try {
				if (closesocket != null)
					closesocket();
				AppSettings.oldSettings = OVERWRITESETTINGS || AppSettings.Settings == null ? null : new Dictionary<string, string>(AppSettings.Settings);
				SetInstalled(false, osversion);
				OVERWRITESETTINGS = false;
				mainfunctions = null;
				usermessage = string.Empty;
				return true;
			} catch (Exception ex) {
				usermessage = ex.Message;
				Logging.WriteLogEntry(ex, "UpdateConfiguration");
				return false;
			}
		}

		public static void LoadAppData()
		{
			if (AppSettings.Settings == null)
				AppSettings.LoadStoredSettings();
			LoadPTTSessions();
			InitializeBytesData(osid);
		}

		public static void SaveAppData()
		{
			StoreBytesData(osid);
			StoreSettings();
			SaveMessages();
			SaveColleguesData();
			if (StatusDataHandler.myuserstatus != null)
				SaveMyStatus();
			SavePTTSessions();
		}

		/// <summary>
		/// Loads the byte counters of the traffic statistics.
		/// </summary>
		public static void InitializeBytesData(int osversion)
		{
			SentBytes = GetConfString(SENTBYTES).ToLong();
			GetBytes = GetConfString(GETBYTES).ToLong();
			DateTime date;
			if (DateTime.TryParse(GetConfString(BYTESDATE), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out date))
				bytesdate = date;
		}

		public static void StoreBytesData(int osversion)
		{
			SetConfvarGen(SENTBYTES, SentBytes.ToString(), false);
			SetConfvarGen(GETBYTES, GetBytes.ToString(), false);
			SetConfvarGen(BYTESDATE, bytesdate.ToString("o"), false);
		}

		#endregion

		#region registration

		/// <summary>
		/// Asks the server how a registration code is registered. The answer is a
		/// RegistrationInfo document; anything else means the code is not valid (RegWays.None).
		/// </summary>
		public static async Task<RegistrationInfo> GetRegistrationType(string code)
		{
			try {
				using (var client = new WebClient()) {
					string url = RegistrationUrl + "?action=type&code=" + IpEvvorio.URLEncode(code) + "&imei=" + IpEvvorio.URLEncode(DeviceData.IMEI(null));
					string answer = await client.DownloadStringTaskAsync(new Uri(url));
					if (answer != null && answer.TrimStart().StartsWith("<")) {
						using (var reader = new StringReader(answer.Trim()))
							return (RegistrationInfo)CachingXmlSerializerFactory.Create(typeof(RegistrationInfo)).Deserialize(reader);
					}
				}
			} catch (Exception ex) {
				Logging.WriteLogEntry(ex, "GetRegistrationType");
			}
			return new RegistrationInfo();
		}

		/// <summary>
		/// Sends a registration; the answer comes to callback. regway 1 means code is a
		/// registration code, 0 a user name that goes with password. Returns false when the
		/// request could not be sent, with the reason in errstr.
		/// </summary>
		public static bool RegisterClient(int regway, string code, string password, string imei, int ostype, OpenReadCompletedEventHandler callback, ref string errstr,
			string name, string mobile, string email, string title, string operatorvoicemail)
		{
			try {
				var client = new WebClient();
				client.OpenReadCompleted += callback;
				client.OpenReadCompleted += (sender, e) => client.Dispose();
				string url = RegistrationUrl + "?action=register&regway=" + regway +
					"&code=" + IpEvvorio.URLEncode(code) + "&password=" + IpEvvorio.URLEncode(password) +
					"&imei=" + IpEvvorio.URLEncode(imei) + "&ostype=" + ostype + "&appid=" + CybebexAppInfo.AppId +
					"&name=" + IpEvvorio.URLEncode(name) + "&mobile=" + IpEvvorio.URLEncode(mobile) +
					"&email=" + IpEvvorio.URLEncode(email) + "&title=" + IpEvvorio.URLEncode(title) +
					"&opvoicemail=" + IpEvvorio.URLEncode(operatorvoicemail);
				client.OpenReadAsync(new Uri(url));
				return true;
			} catch (Exception ex) {
				errstr = ex.Message;
				return false;
			}
		}

		#endregion

		#region main functions

		public const int mainfunctionid_dialpad = MainFunctionConstants.DIALPAD;
		public const int mainfunctionid_overviewchat = 2;
		public const int mainfunctionid_chat = MainFunctionConstants.CHAT;
		public const int mainfunctionid_chatfrac = 4;
		public const int mainfunctionid_status = MainFunctionConstants.MYSTATUS;
		public const int mainfunctionid_collegues = MainFunctionConstants.COLLEGUES;
		public const int mainfunctionid_functions = MainFunctionConstants.FUNCHOLDER;
		public const int mainfunctionid_hanvisning = MainFunctionConstants.PBXFUNCTIONS;
		public const int mainfunctionid_sessions = MainFunctionConstants.SESSIONS;
		public const int mainfunctionid_collegueesdetail = 20;

		public static int addfuncs;

		/// <summary>
		/// The tabs and tiles the configuration offers: own status and colleagues always,
		/// messages with an IP server, the keypad with USEKEYPAD, sessions for admins, and the
		/// add-on functions and diversion (CreateAdditionalFunctions), the lone worker among the
		/// functions' tiles. The tab chosen by TABORDER comes first.
		/// </summary>
		public static MainFunctions CreateMainFunctions()
		{
			if (CybebexAppInfo.AppId == ClientPrograms.TryggMedborgare)
				return SyvoniaHelper.CreateMainFunctions();

			var funcs = new MainFunctions();
			funcs.Add(CreateFunction(mainfunctionid_status, MainFunctionLocation.TAB, FunctionTypes.MAINFUNCTION, "me", "me", "mystatus"));
			funcs.Add(CreateFunction(mainfunctionid_collegues, MainFunctionLocation.TAB, FunctionTypes.MAINFUNCTION, "colleguesintnr", "colleguesintnr", "collegues"));
			if (ctisip)
				funcs.Add(CreateFunction(mainfunctionid_overviewchat, MainFunctionLocation.TAB, FunctionTypes.MAINFUNCTION, "chatbubbles", "chatbubbles", "messages"));
			if (GetConfBool(USEKEYPAD))
				funcs.Add(CreateFunction(mainfunctionid_dialpad, MainFunctionLocation.TAB, FunctionTypes.MAINFUNCTION, "call", "call", "dialpad"));
			if (SessionsEnabled)
				funcs.Add(CreateFunction(mainfunctionid_sessions, MainFunctionLocation.TAB, FunctionTypes.MAINFUNCTION, "conference", "conference", "sessions"));
			funcs.AddRange(CreateAdditionalFunctions());
			// The lone worker (add-on 3) is a tile on the functions page.
			MainFunction loneworker = funcs.GetFunctionById(MainFunctionConstants.LONEWORKER);
			if (loneworker != null)
				loneworker.location = MainFunctionLocation.TABPAGE;

			int first = -1;
			switch (GetConfInt2(TABORDER)) {
			case TabOrderFunctionRootEnum.PhoneDialer:
				first = mainfunctionid_dialpad;
				break;
			case TabOrderFunctionRootEnum.Collegues:
				first = mainfunctionid_collegues;
				break;
			case TabOrderFunctionRootEnum.MyStatus:
				first = mainfunctionid_status;
				break;
			case TabOrderFunctionRootEnum.Sessions:
			case TabOrderFunctionRootEnum.PushToTalk:
				first = mainfunctionid_sessions;
				break;
			case TabOrderFunctionRootEnum.Hunting:
				first = MainFunctionConstants.HUNTING;
				break;
			}
			MainFunction root = funcs.GetFunctionById(first);
			if (root != null) {
				funcs.Remove(root);
				funcs.Insert(0, root);
			}
			return funcs;
		}

		#endregion

		#region state of the running app

		public static bool ctisip;
		public static bool isadmin;
		public static bool adminenabled;
		public static bool isblackberry;
		public static bool MexUsed;
		public static int MexType;
		public static bool barafinmex;
		public static bool usinghiddennumber;
		public static bool uselocationinbackgroundhp;
		public static bool inbackgroundstate;
		public static bool hidehiddenmessages;
		public static bool OVERWRITESETTINGS;
		public static bool EditMenuAltered;
		public static bool SwitchBoardContactChanged;
		public static bool BETAMODE;
		public static bool debugmode;
		public static bool orientationmovementactive;

		public static string ctstartup = "";
		public static bool ctdial;
		public static string ctdialing = "";
		public static string ctringing = "";
		public static string ctreply = "";
		public static string ctdialtext = "";
		public static string cthangup = "";
		public static string ctserverpara = "";
		public static string ctdialdeskphonedata = "";
		public static string ctcreateemessagegroup = "";
		public static string ctupdatemessagegroup = "";
		public static string ctdeleteemessagegroup = "";
		public static string stopmonitoringsearch = "";
		/// <summary>
		/// The reply id the server answers commands with (set from ctreply).
		/// </summary>
		public static string ipara1 = "";
		public static int progtype;
		public static string gpslat = "";
		public static string gpslong = "";
		public static string CurrentNetWorkId = "";
		public static string CurrentSsid = "";
		public static string ssidbackup = "";
		public static string cellularoperator = "";
		public static int ReachableStatus;

		public static List<int> motherstauseshiddenonhomepage = new List<int>();
		public static List<int> motherstauseshiddeninmenu = new List<int>();
		static readonly object MotherStatusHomeTabSync = new object();
		static readonly object MotherStatusMenuSync = new object();

		public static StaticDiversionDescs mystaticdiversions = new StaticDiversionDescs();
		public static readonly object myStaticDiversionsSync = new object();

		/// <summary>
		/// The values typed into the current form, by field position.
		/// </summary>
		public static string[] CURRENTINPUT = new string[] { "", "", "", "", "", "", "", "", "", "" };
		public static int PickerStat;
		public static string PickerValue = "";
		public static string PickerValue2 = "";
		public static string DTMFCodes = "";
		public static string currentstatusstring = "";
		public static string statusstring = "";
		public static string currenttimestamp = "";
		public static string currentchatuserid = "";

		public static int currentdialingstate = DialingTypes.Onhook;
		public static int currentdialingdirection;
		public static string currentcalltext = "";
		public static string currentcallnumber = "";
		public static UserStatus currentcalluser;
		public static int dialcount;
		public static int IncomingCallNotificationCount;
		public static int IdleSkips;
		public static string IncomingPhoneNumber = "";
		public static int DTMFTONESENABLEDORG;

		public static RealTimeStatus commandclient = new RealTimeStatus("CommandSocket");
		public static RealTimeStatus attachmentclient = new RealTimeStatus("AttachmentSocket");
		public static RealTimeStatus bgcommandclient;
		/// <summary>
		/// 0 idle, 1 working, 2 sending.
		/// </summary>
		public static int attachmentclientsendstatus;
		public static int attachmentclientreceivestatus;

		public static ManualResetEvent mre_UpdateStatusRow = new ManualResetEvent(false);
		public static ManualResetEvent mre_UpdateMessageCollection = new ManualResetEvent(true);
		public static ManualResetEvent mre_ResetSwitchBoard = new ManualResetEvent(true);
		public static AutoResetEvent mre_GetGeoFences = new AutoResetEvent(true);

		public static int currentsortstate;
		public static int currentcalllogsortstate;
		/// <summary>
		/// The call log filters in turn: all, incoming, outgoing, missed, not answered.
		/// </summary>
		public static int[] callogsortstates = { CallLogDirections.UNKNOWN, CallLogDirections.INCOMING, CallLogDirections.OUTGOING, CallLogDirections.MISSED, CallLogDirections.NOANSWER };

		/// <summary>
		/// How many earlier chat messages one history load asks for.
		/// </summary>
		public const int CHATHISTORYANT = 50;
		public const int HistoryMessages = CHATHISTORYANT;
		public static int THUMBSIZE = 100;

		public static int MENUELEMENTVERSION = 1;
		public static int CLIENTPROGVERSION = ClientVersions.REL_2_0;
		public static string BUILDVERSION = "";
		public static int runtimeenv = ClientRuntimeEnvironments.RELEASE;

		public static string DEBUGDATA = "";
		public static string currentpwdebug = "";
		public static string debugip = "";
		public static int debuglicid;
		public static string SENSORDATA = "";
		/// <summary>
		/// An IMEI an administrator acts as; IMEIOrg keeps the device's own.
		/// </summary>
		public static string IMEIImpersonate = "";
		public static string IMEIOrg = "";

		/// <summary>
		/// Availability given to users the app cannot find.
		/// </summary>
		public enum userState { notfound = CybebexStatus.NotApplicable }

		public static void Debug(string text)
		{
			Logging.WriteLogEntry(text, 0, true);
		}

		/// <summary>
		/// Whether the number is an emergency number (EMERGENCYNUMBERS) or the operator voicemail
		/// (VM); both lists are separated by '#'.
		/// </summary>
		public static bool IsEmergencyOVMNumber(string number)
		{
			if (string.IsNullOrWhiteSpace(number))
				return false;
			foreach (string list in new[] { EMERGENCYNUMBERS, VM }) {
				foreach (string k in GetConfString(list).Split('#')) {
					if (k.Trim().Length > 0 && k.Trim().Equals(number.Trim()))
						return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Whether the own status has something to attend to: missed calls, voicemail or an update.
		/// </summary>
		public static bool SomeThingsUp(UserStatus us)
		{
			if (us == null)
				return false;
			return (missedcalls != null && missedcalls.Count > 0) || us.pbxvoicemailalert.ToInt() > 0
				|| (us.VoiceMailMessages != null && us.VoiceMailMessages.Any(vm => !vm.Read)) || us.ClientUpdatesAvailable > 0;
		}

		/// <summary>
		/// Rebuilds the own status from the configuration (without an IP server).
		/// </summary>
		public static void SetLocalUserData()
		{
			StatusDataHandler.myuserstatus = null;
			var us = StatusDataHandler.myuserstatus;
			if (us != null && StatusDataHandler.onMyUserStatusReceived != null)
				StatusDataHandler.onMyUserStatusReceived(us);
		}

		/// <summary>
		/// Man-down detection levels from the configuration: MDHS/MDFS the significant hit and
		/// fall, MDHT/MDFT the hit and fall thresholds. Unset values keep the defaults.
		/// </summary>
		public static void SetupManDown()
		{
			if (GetConfDouble(MDHS) > 0)
				ManDown.HitSignificant = (float)GetConfDouble(MDHS);
			if (GetConfDouble(MDFS) > 0)
				ManDown.FallSignificant = -(float)GetConfDouble(MDFS);
			if (GetConfDouble(MDHT) > 0)
				ManDown.HitTreshold = (float)GetConfDouble(MDHT);
			if (GetConfDouble(MDFT) > 0)
				ManDown.FallTreshold = -(float)GetConfDouble(MDFT);
		}

		/// <summary>
		/// Sends an attachment the user picked; NORMAL_UP is the picture's orientation.
		/// </summary>
		public static void SendAttachment(byte[] attachment, int attachmenttype, string filename, string chatuserid, string mainchatuserid, string messtext, string attachmentDescription, int NORMAL_UP)
		{
			SendAttachment(attachment, attachmenttype, filename, chatuserid, mainchatuserid, messtext, (IpEvvorio.AttachmentUploadProgress)null, NORMAL_UP);
		}

		public static string GetSubtitle(UserStatus us)
		{
			return GetSubtitle(us, us != null && us.ValidLocation());
		}

		public static byte[] GetRemotePicture(string url)
		{
			if (string.IsNullOrWhiteSpace(url))
				return null;
			try {
				using (var client = new WebClient())
					return client.DownloadData(url.StartsWith("http") ? url : "http://" + url);
			} catch (Exception ex) {
				Logging.WriteLogEntry(ex, "GetRemotePicture " + url);
				return null;
			}
		}

		public static string GetTimeStampFormated(DateTime date)
		{
			if (date.Date == DateTime.Today)
				return date.ToShortTimeString();
			return date.ToShortDateString() + " " + date.ToShortTimeString();
		}

		#endregion

		#region status and groups

		/// <summary>
		/// Writes what a menu sets (presence, forwarding, hidden number, twinning, in office) into
		/// the own status, or clears it when remove is set, and tells the listeners.
		/// </summary>
		public static void SetStatus(menu m, bool remove = false)
		{
			var us = StatusDataHandler.myuserstatus;
			if (m == null || m.action == null || us == null)
				return;
			string text = remove ? "" : (m.str_resource.translate() + " " + CURRENTINPUT[0]).Trim();
			lock (StatusDataHandler.mystatussyncobj) {
				switch (m.action.motherstat.ToInt()) {
				case MotherStatuses.Presence:
					us.presence = text;
					us.Presencetype = remove ? "" : m.action.forwardtype;
					break;
				case MotherStatuses.Call_Forward_All_Calls:
				case MotherStatuses.Call_Forward_All_Calls_Mobile:
				case MotherStatuses.Force_All_Calls_To_Mobile:
					us.forward = text;
					us.ForwardSubtype = remove ? "" : m.action.forwardsubtype;
					break;
				case MotherStatuses.Call_Forward_External_Calls:
					us.ForwardExt = text;
					us.ForwardExtSubtype = remove ? "" : m.action.forwardsubtype;
					break;
				case MotherStatuses.Call_Forward_Internal_Calls:
					us.ForwardInt = text;
					us.ForwardIntSubtype = remove ? "" : m.action.forwardsubtype;
					break;
				case MotherStatuses.Hidden_number_status:
					us.hiddennumber = (remove ? HiddenNumbers.Off : HiddenNumbers.On).ToString();
					break;
				case MotherStatuses.Mobile_twinning:
					us.MobileTwinning = remove ? "0" : "1";
					break;
				case MotherStatuses.InOffice:
					us.InOffice = remove ? InOfficeStatus.OutOfOffice : InOfficeStatus.InOffice;
					break;
				}
			}
			LoadMenu.SetMenuFromMyStatus(us);
			if (StatusDataHandler.onMyUserStatusReceived != null)
				StatusDataHandler.onMyUserStatusReceived(us);
		}

		/// <summary>
		/// The configured hunt groups (GROUP1..GROUP4) as a comma list.
		/// </summary>
		public static string AddAllGroups()
		{
			var groups = new[] { GROUP1, GROUP2, GROUP3, GROUP4 }.Select(g => GetConfString(g).Trim()).Where(g => g.Length > 0);
			return string.Join(",", groups);
		}

		/// <summary>
		/// The groups of a comma list, by number.
		/// </summary>
		public static TeltaLix.OrderedDictionary<int, string> GetCurrentGroups(string groups)
		{
			var dict = new TeltaLix.OrderedDictionary<int, string>();
			foreach (string g in (groups ?? "").Split(',')) {
				int nr = g.Trim().ToInt();
				if (g.Trim().Length > 0 && !dict.ContainsKey(nr))
					dict.Add(nr, "");
			}
			return dict;
		}

		public static string GetGroupname(int id)
		{
			string[,] groups = { { GROUP1, GROUPDESC1 }, { GROUP2, GROUPDESC2 }, { GROUP3, GROUPDESC3 }, { GROUP4, GROUPDESC4 } };
			for (int i = 0; i < 4; i++) {
				if (GetConfString(groups[i, 0]).Trim().ToInt() == id && GetConfString(groups[i, 1]).Trim().Length > 0)
					return GetConfString(groups[i, 1]);
			}
			return id.ToString();
		}

		/// <summary>
		/// The CT groups the server sends become the groups to view (CTVIEWGROUPS).
		/// </summary>
		public static void SetCtGroups(ServerClientCommand sc)
		{
			if (sc.ctgroups != null)
				SetConfvarGen(CTVIEWGROUPS, string.Join(",", sc.ctgroups.Select(g => g.CtGroupName)), true);
		}

		/// <summary>
		/// The mobile groups the server sends (MGROUPS).
		/// </summary>
		public static void SetMobGroups(ServerClientCommand sc)
		{
			if (sc.mgroups != null)
				SetConfvarGen(MGROUPS, string.Join(",", sc.mgroups.Select(g => g.MGroupName)), true);
		}

		public static void SetMessageGroups(ServerClientCommand sc)
		{
			if (sc.messagegroups != null)
				messagegroups = sc.messagegroups;
		}

		#endregion

		#region message groups and conversations

		public static MessageGroup GetMessageGroupById(int groupid)
		{
			var groups = messagegroups;
			return groups == null ? null : groups.FirstOrDefault(g => g.groupid == groupid);
		}

		/// <summary>
		/// The message group with exactly these users (besides the own user).
		/// </summary>
		public static MessageGroup GetMessageGroupByUsers(TeltaLix.OrderedDictionary<string, UserStatus> chatusers)
		{
			var groups = messagegroups;
			if (groups == null || chatusers == null)
				return null;
			var wanted = new HashSet<string>(chatusers.Keys.Where(id => !IsMyUserid(id)));
			foreach (var g in groups) {
				if (g.userides != null && wanted.SetEquals(g.userides.Where(id => !IsMyUserid(id))))
					return g;
			}
			return null;
		}

		public static List<ChatItem> GetMyChatGroups()
		{
			var list = new List<ChatItem>();
			if (messagegroups != null) {
				foreach (var g in messagegroups)
					list.Add(new ChatItem(g.GroupName, g.groupid, null));
			}
			return list;
		}

		/// <summary>
		/// The members of a message group; groupnames gets at most maxnames of their names.
		/// </summary>
		public static List<UserStatus> GetMessageGroupUserStatusesById(int groupid, int maxnames, out string groupnames, out string errmsg)
		{
			groupnames = string.Empty;
			errmsg = string.Empty;
			var g = GetMessageGroupById(groupid);
			if (g == null) {
				errmsg = "Invalid chatgroup";
				return null;
			}
			var users = new List<UserStatus>();
			var names = new List<string>();
			foreach (string id in g.userides ?? new List<string>()) {
				UserStatus us = null;
				if (StatusDataHandler.colleguesstatus != null)
					us = StatusDataHandler.colleguesstatus.GetStatusByMainUserid(id) ?? StatusDataHandler.colleguesstatus.GetStatusByUserid(id);
				if (us == null)
					us = new UserStatus { userid = id, Name = id };
				users.Add(us);
				if (!IsMyUserid(id) && names.Count < maxnames)
					names.Add(us.Name);
			}
			groupnames = string.Join(", ", names);
			g.userstatuses = users;
			return users;
		}

		/// <summary>
		/// The conversations of the stored messages whose name or text matches the search.
		/// </summary>
		public static ConversationCollection GetAllConversations(string search)
		{
			if (CurrentMessages.cre == null)
				return new ConversationCollection();
			string mainid = StatusDataHandler.myuserstatus != null && !string.IsNullOrWhiteSpace(StatusDataHandler.myuserstatus.MainUserId) ? StatusDataHandler.myuserstatus.MainUserId : myuserid;
			var all = CurrentMessages.cre.GetAllConversations(mainid, myuserid, messagegroups, StatusDataHandler.colleguesstatus);
			if (string.IsNullOrWhiteSpace(search))
				return all;
			var found = new ConversationCollection();
			for (int i = 0; i < all.Count; i++) {
				if ((all.ValueAt(i).desc ?? "").ToLower().Contains(search.ToLower()))
					found.Add(all.KeyAt(i), all.ValueAt(i));
			}
			return found;
		}

		public static void UpdateConversations(ConversationCollection convs)
		{
			if (CurrentMessages.convs == null)
				CurrentMessages.convs = new ConversationCollection();
			CurrentMessages.convs.DeleteUnused(convs);
			foreach (var kv in convs)
				CurrentMessages.convs[kv.Key] = kv.Value;
			AppSettings.SaveConversations(CurrentMessages.convs);
		}

		public static bool MessageSearchHit(Message mess, string search)
		{
			search = (search ?? "").ToLower();
			return (mess.chTextDecoded ?? "").ToLower().Contains(search) || (mess.chnamefrom ?? "").ToLower().Contains(search)
				|| (mess.chnameto ?? "").ToLower().Contains(search);
		}

		/// <summary>
		/// A voicemail message as a chat message with its audio as the attachment.
		/// </summary>
		public static Message CreateVoiceMailAttachMent(ActiveVoiceMail av)
		{
			return new Message {
				attachmentid = av.AttachmentId,
				attachmenttype = AttachmentTypes.VOICEMAIL,
				attachmentext = ".mp3",
				localfilepath = Path.Combine(AttachmentHelper.attachmentDirectory ?? "", av.AttachmentId + ".mp3"),
				chText = ("voicemail".translate() + " " + av.CallerId).Trim().ToHex(),
				chuseridfrom = av.uscaller != null ? av.uscaller.userid : av.CallerId,
				chnamefrom = av.uscaller != null ? av.uscaller.Name : av.CallerId,
				chTimestamp = av.Date,
				chisread = av.Read ? 1 : 0
			};
		}

		#endregion

		#region quick rules

		/// <summary>
		/// Settings a preset rule needs: location sharing for location rules, calendar sharing
		/// for calendar and meeting rules.
		/// </summary>
		static string RequiredSetting(menu m)
		{
			if (m == null || m.action == null)
				return null;
			switch (m.action.motherstat.ToInt()) {
			case MotherStatuses.GPS:
				return LOCATIONON;
			case MotherStatuses.Calendar:
			case MotherStatuses.Meeting:
				return SHARECALENDAR;
			default:
				return null;
			}
		}

		public static bool ReQuiresSettingChanges(menu m, out string question)
		{
			question = string.Empty;
			string setting = RequiredSetting(m);
			if (setting == null || GetConfBool(setting))
				return false;
			question = "requiressetting".translate() + " " + setting.ToLower().translate() + "?";
			return true;
		}

		/// <summary>
		/// Turns on the settings the active preset rules need.
		/// </summary>
		public static void CheckSettingsForPresetRules(List<menu> rules)
		{
			if (rules == null)
				return;
			foreach (var m in rules) {
				string setting = RequiredSetting(m);
				if (m.Active && setting != null && !GetConfBool(setting))
					SetConfvarGen(setting, "1", true);
			}
		}

		/// <summary>
		/// Carries out a swipe on a quick rule: turn on or off, edit or delete it.
		/// </summary>
		public static bool HandleQikSwipe(ref menu m, int swipeaction, out string errmsg)
		{
			errmsg = string.Empty;
			string id = m.timeid.ToString();
			switch (swipeaction) {
			case CybebexSwipeActions.ActivePresenceQikRule:
			case CybebexSwipeActions.ActiveTriggeredQikRule:
			case CybebexSwipeActions.ActiveScheduledQikRule:
			case CybebexSwipeActions.DeActivePresenceQikRule:
			case CybebexSwipeActions.DeActiveTriggeredQikRule:
			case CybebexSwipeActions.DeActiveSchedluedQikRule:
				bool on = swipeaction == CybebexSwipeActions.ActivePresenceQikRule || swipeaction == CybebexSwipeActions.ActiveTriggeredQikRule
					|| swipeaction == CybebexSwipeActions.ActiveScheduledQikRule;
				if (!DoQikAction("mob.internal.setqikrule", ref errmsg, id, on ? "1" : "0"))
					return false;
				m.activated = on ? 1 : 0;
				return true;
			case CybebexSwipeActions.EditQikRule:
				return EditQikRule(m.presetrule, m.timeid, m.activated, m.str_resource.translate(), ref errmsg, null);
			case CybebexSwipeActions.DeleteQikRule:
				return DoQikAction("mob.internal.deleteqikrule", ref errmsg, id);
			case CybebexSwipeActions.ForgetQikRule:
				return DoQikAction("mob.internal.forgetqikrule", ref errmsg, id);
			default:
				return true;
			}
		}

		/// <summary>
		/// Asks the user (HandleOkToEditQikCallBack) and then opens the rule for editing on the
		/// server; without a listener the request goes straight away. The reply carries the rule's
		/// page (webpicurl), opened through HandleWebViewCallBack2.
		/// </summary>
		public static bool EditQikRule(int ruletype, int id, int active, string text, ref string errmsg, StatusDataHandler.StatusCommandDone deledone)
		{
			Action edit = () => IpEvvorio.DoCommandOnStatusThread("*cmd:mob.internal.editqikrule*postvar1:" + ruletype + "#*postvar2:" + id + "#*postvar3:" + active + "#"
				+ GetConfString(CTPARAMS), "EditQikRule", us => {
					if (us.response == "OK" && HandleWebViewCallBack2 != null)
						HandleWebViewCallBack2(us.webpicurl, text, "qik_rule_admin");
					if (deledone != null)
						deledone(us);
				});
			if (HandleOkToEditQikCallBack != null)
				HandleOkToEditQikCallBack("genedit".translate(), text, edit);
			else
				edit();
			return true;
		}

		/// <summary>
		/// Asks the server for a geofence around the user's position.
		/// </summary>
		public static bool CreateEditGeoFence(UserStatus us, ref string errmsg)
		{
			if (us == null || !us.ValidLocation()) {
				errmsg = "No position";
				return false;
			}
			return DoQikAction("mob.internal.creategeofence", ref errmsg, us.gpslat.Replace(',', '.'), us.gpslong.Replace(',', '.'), us.userid);
		}

		#endregion
	}
}
