/*
 * Runs menu actions: HandleReq reads the first character of an action's data string, or of its
 * backup string, and dispatches on it. It unmasks the comma-separated fields, filling in config
 * values, string resources and user inputs, then dials, sends IP requests, toggles settings or
 * updates status through ConfClass. Static delegates let the UI learn of alerts, MEX changes,
 * webview requests and menu clears. HandleReq stores the menu in ConfClass.currentmenu before
 * dispatch, and some branches read it back. Helpers turn relative time text into a clock time or
 * date and rewrite phone numbers into dialable form.
 */
using System;
using FortySevenDeg.SwipeListViewLib;
using Android.App;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Util;
using Android.Media;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Diagnostics;
using Cybebex;
using TeltaLix;
namespace Cybebex
{
	public partial class HandleRequest
	{
		//********
		//Callbacks
		//********
		public static DateTime latestexecuted;
		/// <summary>
		/// Alert-text hook: HandleReq sends it the demo message and the system-utility toggles, and
		/// ChangeConfigValues sends its alert text. Each hook in this class is null-checked before
		/// use, so an unassigned hook just skips its notification.
		/// </summary>
		public delegate void HandleReqCallBackDelegate(string errmsg);
		public static HandleReqCallBackDelegate HandleReqCallBack;
		public delegate void HandleMexCallBackDelegate(bool on);
		public static HandleMexCallBackDelegate HandleMexCallBack;
		public delegate void HandleReqWebViewBackDelegate(GartaTec.ClientMenu.menu m);
		public static HandleReqWebViewBackDelegate HandleWebViewCallBack;
        public delegate void HandleClearMenuDelegate(int motherstatus);
        public static HandleClearMenuDelegate HandleClearMenu;
		/// <summary>
		/// Together with latestexecuted, this holds the last data string and time that ToFast saw.
		/// </summary>
		public static string datastring = string.Empty;

		/// <summary>
		/// Compares the number, trimmed, with each '#'-separated entry of EMERGENCYNUMBERS, then of
		/// VM. The first match dials through EmergencyOVMDial and returns true. With "100#200", the
		/// number " 200 " matches the second entry. An empty setting splits into one empty entry,
		/// which matches only a number that is blank after trimming.
		/// </summary>
		static bool IsEmergencyOVMNumber(string number)
		{
			string[] p = ConfClass.GetConfString("EMERGENCYNUMBERS").Split ('#');
			foreach (string k in p) 
			{
				if (k.Trim().Equals(number.Trim())) {
					Logging.WriteLogEntry (number + " matches emergnumber number " + k, MessageType.INFO);
					ConfClass.EmergencyOVMDial (number, "Emergency number");
					return true;
				}
			}
			p = ConfClass.GetConfString("VM").Split ('#');
			foreach (string k in p) 
			{
				if (k.Trim().Equals(number.Trim())) {
					Logging.WriteLogEntry (number + " matches voicemailnumbers number " + k, MessageType.INFO);
					ConfClass.EmergencyOVMDial (number, "Operator voicemail number");
					return true;
				}
			}
			return false;

		}

        /// <summary>
        /// True only when the data starts with 'r', the command that HandleReq passes to
        /// HandleWebViewCallBack.
        /// </summary>
        public static bool isWebViewAction(GartaTec.ClientMenu.menu menu)
        {
            if (!string.IsNullOrEmpty(menu.action.data))
            {
                if (menu.action.data.Substring(0, 1).Equals('r'.ToString()))
                    return true;
            }
            return false;
        }


		/// <summary>
		/// Unmasks the DTMF1 setting and joins the fields with their commas dropped: fields "12"
		/// and "34" give "1234".
		/// </summary>
		public static string Dtmf1Fix()
		{
			string clientDataInString = ConfClass.GetConfString("DTMF1");
			string returnstring = "";
			string[] tempstring;
			tempstring = HandleRequest.UnmaskData (clientDataInString, false);
			for (int i = 0; i < tempstring.Length; i++)
				returnstring += tempstring [i];
			return returnstring;
		}


		/// <summary>
		/// Returns true when the same data comes again within 2000 ms. It records the data and time
		/// on every call, even a rejected one, so repeats keep pushing the window forward. Calls at
		/// 0, 1500 and 3000 ms all fall within 2000 ms of the one before, so the second and third
		/// return true.
		/// </summary>
		public static bool ToFast(string data)
		{
			bool f = false;
			if (data.Equals (datastring)) 
			{
				if ((DateTime.Now - latestexecuted).TotalMilliseconds < 2000) 
				{
					f = true;
				}
			} 
			datastring = data;
			latestexecuted = DateTime.Now;
			return f;
		}


		/// <summary>
		/// Passes a throwaway object to the ref data parameter for callers that don't need the IP
		/// result data.
		/// </summary>
		public static string HandleReq(ref GartaTec.ClientMenu.menu m, bool backup, bool inthreadifpossible = false, bool fromserver = false, bool notonstatusthread = false)
		{
			object obj=null;
			return HandleReq (ref m, backup, ref obj, inthreadifpossible, fromserver, notonstatusthread );
		}
		/// <summary>
		/// Returns "OK", "NOK", "RELOAD", "Please wait...", an empty string, an IP result or an
		/// unknown-command message, depending on the branch. Backup handling calls this method
		/// again with backup true on the same menu.
		/// </summary>
		public static string HandleReq(ref GartaTec.ClientMenu.menu m, bool backup, ref object data, bool inthreadifpossible = false, bool fromserver = false, bool notonstatusthread = false)
		{
			if (m == null)
				return "NOK";
			// Only primary presence actions are throttled. Backup calls pass through, so a backup
			// that follows a primary call with the same data is never blocked.
			if (m.action != null && m.action.data != null && backup == false && m.action.data.ToLower ().Contains (@"presence") && ToFast (m.action.data)) {
				return "Please wait...";
			} 
			Logging.WriteLogEntry ("********** HANDLE REQUEST ***********",MessageType.INFO);
			Logging.WriteLogEntry ("* " + StringExtensions.translate (m.str_resource),MessageType.INFO);
			Logging.WriteLogEntry ("*************************************",MessageType.INFO);
			string retvalname = "";
			// In demo mode the action is not run at all: the message goes to the alert hook and
			// the method returns an empty string.
			if (ConfClass.IsDemoMessage (ref retvalname)) {
				if (HandleReqCallBack != null)
					HandleReqCallBack.Invoke(retvalname);
				return "";
			}

			if (m.action != null && TeltaLix.MobComm.MotherStatuses.isHighlitedMotherStatus(StringExtensions.ToInt(m.action.motherstat)))
				m.Active = true;
			
			// Set before the dispatch because the SMS and IP branches read
			// ConfClass.currentmenu.str_resource, not m. A backup call made inside overwrites both
			// values.
			ConfClass.currentmenu = m;
			ConfClass.backupcmd = backup;
			string clientDataInString="";

            if (!backup)
				clientDataInString=m.action.data;
			else
				clientDataInString = m.action.databackup;
			// Blank data returns "OK" at once, skipping SetStatusConfvar and the clearing of form
			// inputs at the end.
			if (string.IsNullOrWhiteSpace(clientDataInString))
				return "OK";
			string resultstr = "";
			Logging.WriteLogEntry ("ClientString: " + clientDataInString, MessageType.INFO);
			String[] datafixed;
			string resustr="";
			// Field 0 holds the command letter. Most branches read the number or host from field 1
			// and the payload from field 2 after splitting on commas.
			switch (clientDataInString[0]) {
			case 'b':
			case 'y':
				Logging.WriteLogEntry ("Sparar data",MessageType.INFO);
				// Unmasks for its logging and its input substitution. The fields are not used
				// afterwards.
				datafixed = HandleRequest.UnmaskData (clientDataInString, true);
				resultstr = "OK";
				break;
			case 'm':
                Logging.WriteLogEntry("Minimize", MessageType.INFO);
                resultstr = "NOK";
				break;
			case 'e':
				Logging.WriteLogEntry ("Closing Mex",MessageType.INFO);
				// The MEX hook is given the value read back from config, not a literal, so
				// listeners see what was actually stored.
				ConfClass.SetConfvarGen ("MEX", "0");
				resultstr = "NOK";
				if (HandleMexCallBack != null)
					HandleMexCallBack.Invoke (StringExtensions.GetConfBool ("MEX"));
				break;
			case 's':
				Logging.WriteLogEntry ("Starting Mex",MessageType.INFO);
				ConfClass.SetConfvarGen ("MEX", "1");
				resultstr = "NOK";
				if (HandleMexCallBack != null)
					HandleMexCallBack.Invoke (StringExtensions.GetConfBool ("MEX"));
				break;
            // '3' is the removing variant: it clears the menu for its mother status and marks it
            // inactive. 'a' and 'h' keep the item. SetStatus runs first with the removeitem flag.
            case '3':
			case 'a':
            case 'h':
                ConfClass.SetStatus(m, GartaTec.MConvert.ConvToBool(m.action.removeitem));
                if (clientDataInString[0] == '3')
                {
                    ConfClass.PresRemove = true;
                    if (HandleClearMenu != null)
                        if (m.action != null)
                            HandleClearMenu.Invoke(StringExtensions.ToInt(m.action.motherstat));
                    m.Active = false;
                }
                else
                {
                    ConfClass.PresRemove = false;
                }
                Logging.WriteLogEntry("Set Presence/Call forward", MessageType.INFO);
                //doing backup first if needed
                if (!backup)
                {
                    // The backup string is dialled first when dobackupalways is 1, or when
                    // offline, as long as a backup string exists.
                    if (((StringExtensions.ToInt(m.action.dobackupalways) == 1) && (!m.action.databackup.Equals(""))) ||
                        ((!ConfClass.online) && (!m.action.databackup.Equals(""))))
                        HandleReq(ref m, true,inthreadifpossible,fromserver,notonstatusthread);
                }

                // Needs at least three fields. The dial string is field 1, then DTMFP, PINCODE and
                // field 2, with every 's' removed: "123", "p", "9", "s4" give "123p94".
                datafixed = HandleRequest.UnmaskData(clientDataInString, false);
                ConfClass.DTMFCodes = datafixed[2];
                Dtmf.DoHanvisning(ConfClass.currentcalltext = (StringExtensions.translate(m.str_resource) + " " + ConfClass.CURRENTINPUT[0]).Trim(), Regex.Replace(datafixed[1].Trim() + ConfClass.GetConfString("DTMFP") + ConfClass.PINCODE + ConfClass.DTMFCodes, "s", ""));
                // 'a' gets only the earlier SetStatus call. '3' and 'h' get a second one with
                // PresRemove.
                if (clientDataInString[0]!='a')
                    ConfClass.SetStatus(m, ConfClass.PresRemove);
				resultstr = "OK";
				break;
			case 'g':
				Logging.WriteLogEntry ("Send dtmf ongoing call",MessageType.INFO);
				resultstr = "OK";
				break;
			case 'c':
				// Returns early, so the trailing status confvar and input clearing don't run for
				// 'c'.
				datafixed = clientDataInString.Split (',');
				Logging.WriteLogEntry ("Get statusdata",MessageType.INFO);
				return "OK";
			case 'o':
            case 'q':
                {
                    string outdata = "";
                    // 'o' takes the debug buffer and 'q' takes unmasked field 2. The branch only
                    // logs the result.
                    if (clientDataInString[0] == 'o')
                    {
                        outdata = ConfClass.DEBUGDATA;
                    }
                    else
                    {
                        datafixed = HandleRequest.UnmaskData(clientDataInString, false);
                        outdata = datafixed[2];

                    }
                    Logging.WriteLogEntry("Send log: " + outdata, MessageType.INFO);
				resultstr = "OK";
				break;
                }
			case 'd':
				datafixed = HandleRequest.UnmaskData (clientDataInString, false);
				Logging.WriteLogEntry ("Debug on off: " + datafixed [2],MessageType.INFO);
				m.Active = false;
				// The parsed value is thrown away: an invalid value is only logged, and "OK" is
				// still returned.
				try {
					int.Parse (datafixed [2]);
				} catch (Exception ) {
					Logging.WriteLogEntry ("Invalid debugvalue: " + datafixed [2],MessageType.INFO);
				}
				resultstr = "OK";
				break;
			case 'z':
				m.Active = false;
				datafixed = HandleRequest.UnmaskData (clientDataInString, false);
				Logging.WriteLogEntry ("Webpage: " + datafixed [0],MessageType.INFO);
				string url = datafixed [1];
				for (int i = 2; i < datafixed.Length; i++) {
					string andname="";
					if (datafixed [i].Contains ("=") && !url.EndsWith ("?"))
						andname = "&";
					url += andname + datafixed [i];
				}
				Logging.WriteLogEntry ("webpage: " + url,MessageType.INFO);
				resultstr = "OK";
				break;
			case '4':
			case '7':
			case 'n':
				// '4' is the removing variant, as '3' is for presence. '7' and 'n' differ only in
				// the log line.
				if ('4' == clientDataInString [0])
				{
					ConfClass.PresRemove = true;
					m.Active = false;
					if (HandleClearMenu != null)
						if (m.action != null)
							HandleClearMenu.Invoke(StringExtensions.ToInt(m.action.motherstat));

				}
				else
					ConfClass.PresRemove = false;

				if (clientDataInString [0] == '7')
					Logging.WriteLogEntry ("Totalview hanvisning");
				else
					Logging.WriteLogEntry ("Ordinary smshanvisning");

                // Without a GSMNUMBER the branch returns "NOK" and leaves the status unchanged.
                if (!ConfClass.GetConfString("GSMNUMBER").Trim().Equals(""))
                {


                    datafixed = HandleRequest.UnmaskData(clientDataInString, false);
                    ConfClass.currentstatusstring = StringExtensions.translate(ConfClass.currentmenu.str_resource) + " " + ConfClass.CURRENTINPUT[0];
                    Logging.WriteLogEntry("Send sms to gsmserver: " + datafixed[2], MessageType.INFO);
                    ConfClass.SetStatus(m, ConfClass.PresRemove);
                    resultstr = "OK";
                }
                else
                {
                    resultstr = "NOK";
                }
                break;
            case '5':
			case '6':
                // After a backup call, the method returns "" and skips the IP request unless
                // dobackupalways is 1. So when offline the backup stands in for the IP call.
                if (((!backup) && (StringExtensions.ToInt(m.action.dobackupalways) == 1) && (!m.action.databackup.Equals(""))) ||
                    ((!backup) && (!ConfClass.online) && (!m.action.databackup.Equals(""))))
                {
                    HandleReq(ref m, true, inthreadifpossible, fromserver, notonstatusthread);
                    if (StringExtensions.ToInt(m.action.dobackupalways) == 0)
                    {
                        return "";
                    }
                }
                // doingiphanvisning stays true for the whole of the DoIpEvvorio call. An exception
                // thrown inside would leave it set.
                ConfClass.doingiphanvisning = true;
				if ('6' == clientDataInString [0])
				{
					ConfClass.PresRemove = true;
					m.Active = false;
					if (HandleClearMenu != null)
						if (m.action != null)
							HandleClearMenu.Invoke(StringExtensions.ToInt(m.action.motherstat));

				}
				else
					ConfClass.PresRemove = false;
				Logging.WriteLogEntry ("IP hanvisning");
				// A plain split: field 2 reaches DoIpEvvorio raw, without config or input
				// substitution.
				datafixed = clientDataInString.Split (',');
				Logging.WriteLogEntry ("Connect to url/port: " + ConfClass.txtRemoteHost+":"+ConfClass.GetCTPort());
				ConfClass.currentstatusstring = StringExtensions.translate (ConfClass.currentmenu.str_resource) + " " + ConfClass.CURRENTINPUT [0];
                // The caller's data object is passed by ref, so DoIpEvvorio can hand result data
                // back through HandleReq.
                resustr=IpEvvorio.DoIpEvvorio (datafixed[2], ConfClass.txtRemoteHost, true, 0, StringExtensions.translate(m.str_resource), ref data,false,fromserver,notonstatusthread);
				resultstr="OK";
				// A "SHOWMENU" reply becomes "OK". Any other reply is returned as is.
				if (!resustr.Equals("SHOWMENU"))
					resultstr=resustr;
				ConfClass.doingiphanvisning = false;
				break;

			case '2':
				m.Active = false;
				datafixed = HandleRequest.UnmaskData (clientDataInString, false);
				Logging.WriteLogEntry ("Login/Logout to System: " + datafixed [2],MessageType.INFO);
				// Field 2 must be longer than four characters and start with the literal prefix to
				// turn on the system menu. Anything else turns it off and returns "RELOAD". Either
				// way reloadsystemmenu is set.
				if (datafixed [2].Length > 4 && datafixed [2].Substring (0, 4).CompareTo ("4321") == 0) {
					if (HandleReqCallBack != null)
						HandleReqCallBack.Invoke ("System utilities activated");
					ConfClass.systemmenu = true;
					resultstr = "OK";
				} else {
					
					resultstr = "RELOAD";
					if (HandleReqCallBack != null)
						HandleReqCallBack.Invoke ("System utilities deactivated");
					ConfClass.systemmenu = false;
				}
				ConfClass.reloadsystemmenu = true;
				break;
			case 'j':
				m.Active = false;
				Logging.WriteLogEntry ("Switch config values: " + clientDataInString,MessageType.INFO);
				datafixed = clientDataInString.Split (',');
				if (datafixed.Length > 2) {
					// "%A;%B;" becomes "A  B", which splits into "A", "" and "B", so A is set to
					// B's config value. "%A;" gives one part, so A is set from an empty name and
					// the item is removed.
					datafixed =datafixed [2].Replace ('%', ' ').Replace (';', ' ').Trim().Split (' ');
					if (datafixed.Length > 2) {
						ChangeConfigValues (datafixed [0], datafixed [2], StringExtensions.translate(m.str_resource));
						ConfClass.SetStatus(m);
					} else if (datafixed.Length != 0) {
						ChangeConfigValues (datafixed [0], "", StringExtensions.translate(m.str_resource));
						m.Active = false;
						ConfClass.SetStatus (m,true);
					}
				}
				resultstr = "OK";
				break;
			case 'r':
				m.Active = false;
				Logging.WriteLogEntry ("Show Webpage",MessageType.INFO);
				// Unmasked only so the fields are logged. The hook receives the whole menu.
				datafixed=HandleRequest.UnmaskData(m.action.data,false);

				if (HandleWebViewCallBack != null) {
					HandleWebViewCallBack.Invoke (m);
				}
				resultstr = "OK";
				break;

			// No action, but the trailing steps still run and the result is an empty string.
			case 'p':
			case 'u':
				break;

            default:
				Logging.WriteLogEntry("Unknown command: " + clientDataInString[0].ToString(), MessageType.WARN);
				resultstr = "Unknown command " + clientDataInString[0];
				break;
			}
			// Runs for every branch that doesn't return early. resustr is only set by the IP
			// branch and is empty otherwise.
			SetStatusConfvar (m.action.statusconfvar, m.action.statusconfval);
			CheckExtraMenuCommand (resustr);
			// A backup call leaves the inputs alone because the primary call still reads
			// CURRENTINPUT after it returns.
			if (!backup) {
				ConfClass.ClearFormItemInputs ();
			}
			return resultstr;
		}


		/// <summary>
		/// Motherstat 3 without removeitem sets the groups to all groups. Motherstat 9 adds or
		/// removes the group number from the first input, then writes the keys back as a comma list
		/// with the trailing comma cut off: keys 1 and 4 give "1,4". An empty set gives "".
		/// </summary>
		private static void SetUserstatus(GartaTec.ClientMenu.menu menu,string clientDataInString)
		{
			UnmaskData (clientDataInString,true);
			string csa = "";
			switch (StringExtensions.ToInt (menu.action.motherstat)) {
			case 3:
				if (!StringExtensions.ToBool (menu.action.removeitem)) {
					csa = ConfClass.GetConfString ("GROUP1").Trim () + "," + ConfClass.GetConfString ("GROUP2").Trim () + "," + ConfClass.GetConfString ("GROUP3").Trim () + "," + ConfClass.GetConfString ("GROUP4").Trim ();
					GartaTec.StatusDataHandler.myuserstatus.groupsspecific = ConfClass.AddAllGroups ();
				}
				break;
			case 9:
				TeltaLix.OrderedDictionary<int, string> tempdictionary = ConfClass.GetCurrentGroups (GartaTec.StatusDataHandler.myuserstatus.groupsspecific);
				
				int groupnumber = GartaTec.MConvert.ConvToInt (ConfClass.CURRENTINPUT [0].Trim ());
				if (StringExtensions.ToBool (menu.action.removeitem))
					tempdictionary.Remove (groupnumber);
				else {
					if (!tempdictionary.ContainsKey (groupnumber))
						tempdictionary.Add (groupnumber, "");
				}
				foreach (var pair in tempdictionary)

				{
					csa = csa + pair.Key + ",";
				}
				lock (GartaTec.StatusDataHandler.mystatussyncobj) {
					if (csa.Length > 0)
						GartaTec.StatusDataHandler.myuserstatus.groupsspecific = csa.Substring (0, csa.Length - 1);
					else
						GartaTec.StatusDataHandler.myuserstatus.groupsspecific = "";
				}
				break;
			default:
				break;
			}
			
			
		}
		public static void CheckExtraMenuCommand(string ipres)
		{
		}

		/// <summary>
		/// A blank or null name skips the write. The value is stored as given.
		/// </summary>
		public static void SetStatusConfvar(string confvar,string confval)
		{
			if (confvar != null && !confvar.Trim().Equals(""))
			{
				ConfClass.SetConfvarGen (confvar, confval);			
			}
		}

		/// <summary>
		/// Copies the value of the config variable named by value into vartobechanged; value is a
		/// setting name, not a literal.
		/// </summary>
		public static void ChangeConfigValues(string vartobechanged, string value,string alerttext)
		{
			ConfClass.SetConfvarGen (vartobechanged, ConfClass.GetConfString(value));
			if (HandleReqCallBack != null) 
				HandleReqCallBack.Invoke (alerttext);
		}
		public static bool CheckExtraPhoneCommand(int phonestat)
		{        
				return true;
		}

		//************************
		//UnMask DATA
		//***********************


		public static string UnmaskText(string text)
		{
			// Counts from today's midnight. A digit run before the first 'd', 'h' or 'm' adds
			// days, hours or minutes. "2h 30m" gives "02:30". Any day count gives the short date
			// instead, in the current culture. A marker at index 0 or no marker leaves the text
			// unchanged. The first occurrence of each letter counts, even inside a word.
			int minutes=0;
			int hours=0;
			int days=0;
			DateTime d=DateTime.Now.Date;
			bool dayFound = false, hourFound = false;
			int f=text.IndexOf ('d');
			if (f > 0) {
				dayFound = true;
				days=gettvnumber (text, f);
				d=d.AddDays(days);
			}
			int td = text.IndexOf ('h');
			if (td > 0) {
				hourFound = true;
				hours=gettvnumber (text, td);
				d=d.AddHours(hours);
			}
			td = text.IndexOf ('m');
			if (td > 0) {
				hourFound = true;
				minutes=gettvnumber (text, td);
				d=d.AddMinutes(minutes);
			}
			if (hourFound)
				text = d.Hour.ToString().PadLeft(2,'0') + @":" + d.Minute.ToString().PadLeft(2,'0');

			if(dayFound)
			{
					text=d.ToShortDateString();
			}
			return text;
		}

		public static int gettvnumber(string text,int pos)
		{
			string h="";
			int tvstat = 0;
			bool cont = true;
			// Gathers the digits just before pos, skipping spaces between them and the marker.
			// "1d 2h" at the 'h' yields "2".
			pos--;
			while (cont) {
				if (pos > -1) {
					if (char.IsDigit (text [pos]))
						h = text [pos].ToString () + h;
					else if (text [pos] != ' ' || h.Length > 0)
						cont = false;
				} else
					cont = false;
				pos--;
			}
			// No digits gives 0. A run of digits too long for an int makes Convert.ToInt32 throw.
			if (h.Length > 0)
				tvstat = Convert.ToInt32 (h, 10);
			return tvstat;
		}

		/// <summary>
		/// Runs each comma field through a small state machine. '%' or '&amp;' starts a config
		/// name, '{' a string resource key, and '_' an input slot. ';' closes them, substituting
		/// the value; CTURL uses txtRemoteHost. Inputs are used in order across all fields. LA="9"
		/// and input "5" turn "%LA;0_;" into "905". Characters inside an unclosed marker are
		/// dropped.
		/// </summary>
		public static string[] UnmaskData(String data, bool SaveConfig)
		{
			string[] clientDataInString = data.Split(',');
			int arraylength = clientDataInString.Length;
			int curvarinput = 0;
			for (int i = 0; i < arraylength; i++)
			{
				string out_str = "";
				string unmaskvar = "";
				string unmaskvarcomp = "";
				string unmaskstringvar = "";
				bool usevariable = false;
				bool val_char = false;
				bool usestringvar = false;
				for (int j = 0; j < clientDataInString[i].Length; j++)
				{
					char dd = clientDataInString[i][j];
					switch (dd)
					{
						case '%':
							usevariable = true;
							break;
						case '&':
							usevariable = true;
							break;
						case '_':
							val_char = true;
							break;
						case '{':
							usestringvar = true;
							break;
						case ';':
							if (usestringvar)
							{
								// An unknown key is looked up in the StringRes.strings indexer
								// directly, so what happens then depends on that collection.
								out_str += StringRes.strings[unmaskstringvar];
								usestringvar = false;
							}
							if (usevariable)
							{
								string conftempstr = "";
								conftempstr = GetConfVar(unmaskvar).Trim();
								if (unmaskvar.Equals("CTURL"))
									conftempstr = ConfClass.txtRemoteHost;
								out_str += conftempstr;
								usevariable = false;
							}
							if (val_char)
							{
								out_str += ConfClass.CURRENTINPUT[curvarinput];
								val_char = false;
								curvarinput++;
							}
							unmaskvar = "";
							unmaskvarcomp = "";
							unmaskstringvar = "";
							break;
						default:
							if (usestringvar)
								unmaskstringvar += clientDataInString[i][j];
							if (usevariable)
								unmaskvar += clientDataInString[i][j];
							if (val_char)
								unmaskvarcomp += clientDataInString[i][j];
							if (!(usevariable || val_char || usestringvar))
								out_str += clientDataInString[i][j];
							break;
					}
				}
				clientDataInString[i] = out_str;
			}
			for (int i = 0; i < clientDataInString.Length; i++)
			{
				Logging.WriteLogEntry("Para(" + i + ")=" + clientDataInString[i],MessageType.INFO);
			}
			return clientDataInString;
		}

		public static string GetConfVar(string varname)
		{
			return ConfClass.GetConfString(varname);
		}


		public static string RemoveExtraChars(string varname)
		{
			// Strips ':', '.', '_' and '-': "12:30" gives "1230".
			varname = varname.Replace(":", "");
			varname = varname.Replace(".", "");
			varname = varname.Replace("_", "");
			varname = varname.Replace("-", "");
			return varname;
		}

        //************************
		//FIX NUMBER
        //***********************


		public static string FixNumber(string formtype, string number,bool uselineaccess=true)
		{
            // Rewrites only the four phone form types. Any other type returns the number
            // unchanged.
            Logging.WriteLogEntry("Check if formitemtype is phonenumbertype :" + formtype);
			string avslutTone="";
			avslutTone = ConfClass.GetConfString ("MEXAVSLDTMF");
			char avslutchar=' ';
			if (avslutTone.Trim().Length > 0)
				avslutchar = avslutTone[0];
            if (formtype == "PhoneNumber" || formtype == "ContactNumber" || formtype == "Extension" || formtype == "ExtensionNumber")
            {
				Logging.WriteLogEntry ("Number to fix:" + number);
				number=StringExtensions.CybebexPhoneNumberFix(number);
                int longNumber = ConfClass.GetConfInt2("IS");
				string countryCode = ConfClass.GetConfString ("CCODE");
                string iddCode = ConfClass.GetConfString("IDDCODE");
                string areaCode = ConfClass.GetConfString("AREACODEREMOVE");
                string lineaccesscode=ConfClass.GetConfString("LA");
				// The end-tone character counts as a space, so a trailing tone doesn't make an
				// internal number look external. A blank MEXAVSLDTMF leaves the space character.
				if (number.Replace(avslutchar,' ').Trim().Length > longNumber)
				{
					Logging.WriteLogEntry ("External call");
					if (number[0] == '+')
					{
						if (number.Substring(1,countryCode.Length).Equals(countryCode, StringComparison.CurrentCultureIgnoreCase))
						{
							Logging.WriteLogEntry ("+ Ringer från samma countrycode byt ut mot Areacoderemove");
							number = areaCode+number.Substring (countryCode.Length + 1);
						}
						else
						{
							number = iddCode + number.Substring(1);
						}
					}
					// Assumes a two-character IDD code. With CCODE "11", IDDCODE "00",
					// AREACODEREMOVE "0", LA "9" and IS 5, both "+1181234567" and "001181234567"
					// become "081234567", then "9081234567".
					if (number.Substring(0,2).Equals(iddCode) && number.Substring(2,countryCode.Length).Equals(countryCode, StringComparison.CurrentCultureIgnoreCase))
					{
						Logging.WriteLogEntry ("IDDCODE Ringer från samma countrycode byt ut mot noll");
						number = areaCode+number.Substring (countryCode.Length + 2);
					}
					if (uselineaccess)
						number = lineaccesscode + number;
				}
				else
				{
					Logging.WriteLogEntry ("Internsamtal");
				}
			}
			return number;
		}
	}
}
