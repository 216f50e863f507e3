/*
 * Builds the home tab's status boxes from a user status, decides which orientation events are
 * reported, and records which mother statuses are hidden on the home tab or in the menu. It also
 * checks addon licences, builds the list of extra functions, and turns a dialed number into the
 * final dial string. Shared static state such as devicebox, userstatusbox, statusboxes and the two
 * hidden-status lists sits on ConfClass, and each hidden list is guarded by its own lock object.
 * To dial, GetProcessedNumber calls IsDemoMessage, PINCODE, one of the fast-dial requests, and
 * finally GetFinalNumber. GetFastDialNumber subscribes its one-shot handler to
 * StatusDataHandler.fastdialretrieved before it sends the request, and a timer removes that
 * handler after the timeout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TeltaLix;
using Android.Util;
using GartaTec;
using System.Threading;


namespace Cybebex
{
	public static partial class ConfClass
	{
		/// <summary>
		/// Rebuilds statusboxes from scratch for one user. Box ids are appended in a fixed order
		/// that depends on ctisip, config flags and which mother statuses are not hidden on the
		/// home tab. Each box then gets its availability-colour flag, info text and image from its
		/// id. Exceptions are only logged, so a failure before the new list is assigned leaves the
		/// previous statusboxes in place.
		/// </summary>
		public static void SetStatusBoxes(MobComm.UserStatus us)
		{

			// Because a null user returns here, every later us != null test is always true.
			if(us == null) return;

			try
			{
				// devacess is true only for the CYBEBEX and CYBEBEXMULTIPLE user types, and it
				// gates most of the device boxes below.
				bool devacess = us != null && (us.UserType == MobComm.CybebexUserTypes.CYBEBEX || us.UserType == MobComm.CybebexUserTypes.CYBEBEXMULTIPLE);
				bool mystatus = us != null? us.MyStatus : false;
				List<StatusBox> tlist = new List<StatusBox>();


				// Both fields are cleared so that each "create or Add" block below starts a fresh
				// box: the first matching id creates the box and later ids are appended to it.
				// dialingbox is not cleared.
				devicebox = null;
				userstatusbox = null;

				// Id 11 is checked outside the ctisip block that follows, so when present it is
				// always the first id in the device box.
				if (!(us).MyStatus && ctisip) {

					if(devicebox == null)
					devicebox = new DeviceStatusBox(11);
					else devicebox.Add(11);

				}

				if(ctisip){

					// Ids 10 and 13 need either PBXUSED or CTDIAL, plus one of the DEVICE or
					// CYBEBEX user types.
					if(StringExtensions.GetConfBool(PBXUSED) || StringExtensions.GetConfBool(CTDIAL)){

						if(us.UserType == MobComm.CybebexUserTypes.DEVICE || us.UserType == MobComm.CybebexUserTypes.CYBEBEX || us.UserType == MobComm.CybebexUserTypes.CYBEBEXMULTIPLE)
						{
							if (!(us).MyStatus) {

								if(devicebox == null)
								devicebox = new DeviceStatusBox(10);
								else devicebox.Add(10);

							}



							if(!string.IsNullOrWhiteSpace(us.twinningconf)){
								// twinningconf must be exactly the string "1" for id 13 to be
								// added.
								if (   us.twinningconf.Equals( (1).ToString() ) ){
									if(devicebox == null)
									devicebox = new DeviceStatusBox(13);
									else devicebox.Add(13);
								}
							}
						}
					}





					if(StringExtensions.GetConfBool(PBXUSED))
					{
						// Id 2 needs PBXUSED, devacess, home-tab status 12 not hidden, and
						// HasDesktopPhone true for this user; otherwise only a log entry is
						// written.
						if(devacess && MotherStatussEnabledForHomeTab(12) && HasDesktopPhone(us))
						{
							if(devicebox == null)
							devicebox = new DeviceStatusBox(2);
							else devicebox.Add(2);
						}
						else Logging.WriteLogEntry("No Twinningbox",0,true);
						if(devacess && usinghiddennumber && MotherStatussEnabledForHomeTab(11)){
							if(devicebox == null)
							devicebox = new DeviceStatusBox(1);
							else devicebox.Add(1);
						}
					}

					if(devacess && MotherStatussEnabledForHomeTab(5))
					{
						// For the user's own status, box 4 appears only when SENDBATSTAT is on;
						// for other users it appears whenever devacess holds and status 5 is
						// visible.
						if(us.MyStatus && !(StringExtensions.GetConfBool(SENDBATSTAT)))
							Logging.WriteLogEntry("My Status and not sending Batstat",0,true);
						else{
							if(devicebox == null)
							devicebox = new DeviceStatusBox(4);
							else devicebox.Add(4);
						}
					}
					if(devacess && MotherStatussEnabledForHomeTab(10))
					{
						// Box 3 follows the same rule as box 4, but uses SENDPROFSTAT.
						if(us.MyStatus && !(StringExtensions.GetConfBool(SENDPROFSTAT)) )
							Logging.WriteLogEntry("My Status and not sending profstat",0,true);
						else {
							if(devicebox == null)
							devicebox = new DeviceStatusBox(3);
							else devicebox.Add(3);
						}
					}
						if(devacess && MotherStatussEnabledForHomeTab(14))
					{
						if(devicebox == null)
						devicebox = new DeviceStatusBox(5);
						else devicebox.Add(5);
					}
					if(devacess && MotherStatussEnabledForHomeTab(13))
					{
						if(devicebox == null)
						devicebox = new DeviceStatusBox(6);
						else devicebox.Add(6);
					}





					// Id 9 is added only when viewing another user's status with device access.
					if(!mystatus && devacess)
					{
						if(devicebox == null)
						devicebox = new DeviceStatusBox(9);
						else devicebox.Add(9);

						if(StringExtensions.GetConfBool(PBXUSED) && mystatus)devicebox.Add(14);
					}

				}
				// The device box joins the list only if at least one id above created it.
				if(devicebox != null)tlist.Add(devicebox);

				// userstatusbox was set to null above, so a new UserStatusBox(1) is always created
				// here. Id 2 is appended only when ctisip is set and home-tab status 19 is
				// visible.
				if(userstatusbox == null)
				userstatusbox = new UserStatusBox(1);
				else userstatusbox.Add(1);


				if(ctisip && MotherStatussEnabledForHomeTab(19)){
					if(userstatusbox == null)
					userstatusbox = new UserStatusBox(2);
					else userstatusbox.Add(2);
				}

				if(userstatusbox != null)tlist.Add(userstatusbox);


				if(ctisip){
					// The dialingbox field is created once and then kept, but the list receives a
					// separate new DialingBox on each call.
					if(dialingbox == null)
						dialingbox = new DialingBox();
					tlist.Add(new DialingBox());
				}



				statusboxes = tlist;
				foreach(StatusBox sb in statusboxes){
					// Colour and info text are set for every box before the switch picks its
					// image; case 8 later overwrites the info text.
					sb.ShouldHaveAvailabilityColor = AvailabilityReasons.DeviceBoxShouldHaveAvailabilityColor(sb.id,us.AvailableReason,us.Available.ToInt());
					sb.infotext = DeviceStatusBox.Infotext(sb.id, us);
					switch(sb.id){

					case 4:
						sb.img = MobComm.GetBatteryStatusImage(us.BatteryStatus.ToInt(),osid);
						break;
					case 13:
						sb.img = MobComm.GetDeskPhoneInServiceImage(us.DeviceInService,osid);
						break;
					case 11:
						sb.img = MobComm.GetDirectorySourceImage(us.UserType,osid);
						break;
					case 12:
						sb.img = MobComm.GetFavouriteSourceImage(us.favourite,osid);
						break;
					case 1:
						sb.img = MobComm.GetHiddenNumberImage(us.hiddennumber.ToInt(),osid);
						break;
					case 8:
						int mwaiting = 0;

						// When messageswaiting is null the count stays 0, so the info text becomes
						// "0".
						if (us.messageswaiting != null) {
							mwaiting = us.messageswaiting.ToInt ();

						}

						sb.img = "chatbubbles.png";
						sb.infotext = mwaiting.ToString();
						break;
					case 2:
						sb.img = MobComm.GetMobileTwinningImage(us.MobileTwinning.ToInt(),4);
						break;
					case 5:
						sb.img = "";
						break;
					case 9:
						sb.img = MobComm.GetOnlineOfflineMCBImage(us.Online.ToInt(),osid);
						break;
					case 14:
						sb.img = MobComm.GetPbxConnectorStatusImage(StringExtensions.GetConfInt(PBXCONNECTORENABLED),osid);
						break;
					case 7:
						sb.img = MobComm.GetPBXVoicemailImage(us.pbxvoicemailalert.ToInt(),osid);
						break;
					case 10:
						sb.img = MobComm.GetOnHookOffHookImage(us.dialing.ToInt(),osid);
						break;
					case 3:
						sb.img = MobComm.GetSoundProfileImage(us.PhoneSoundProfile.ToInt(),osid);
						break;
					case 6:
						sb.img = MobComm.GetWifiImage(us.Wifi.ToInt(),us,osid);
						break;
					// Any id without a case, for example the DialingBox's id if it matches none of
					// them, gets the image name "Unknown".
					default:
						sb.img = "Unknown";
						break;
					}

				}

			}catch(Exception e)
			{
				Logging.WriteLogEntry(e,"SetStatusBoxes", 0, true);
			}
		}
		public static string PINCODE {
			get { 
				// PCODE is read only to test whether a PIN is configured. The returned PIN is the
				// first element of the unmasked PCODEMASK value, and a blank PCODE gives "".
				string s = ConfClass.GetConfString (PCODE).Trim();
				string s2 = ConfClass.GetConfString(PCODEMASK);
				if (s.Length == 0)
					return "";
				return HandleRequest.UnmaskData (s2,false)[0];
			}
		}
		public static bool shouldEnableOrientationMovement()
		{
			// Returns true as soon as the eight orientation config integers sum to a positive
			// value. For example, all zero except DEVORSHAKE = 1 gives a sum of 1, so the result
			// is true.
			if ((ConfClass.GetConfInt (DEVORSHAKE) + ConfClass.GetConfInt (DEVORMANDOWN) + ConfClass.GetConfInt (DEVLANDLEFT) + ConfClass.GetConfInt (DEVLANDRIGHT) + ConfClass.GetConfInt (DEVORUPDOWN) + ConfClass.GetConfInt (DEVORUPUP) + ConfClass.GetConfInt(DEVPORTRAIT) + ConfClass.GetConfInt(DEVPORTRAITDOWN))>0) {
				Logging.WriteLogEntry("OrientationListener shouldEnable",0, true);
			return true;
		}
		Logging.WriteLogEntry("OrientationListener should not Enable",0, true);
		return false;
		}

		public static bool shouldSendOrientationMovement(int state)
		{
			// The state-to-setting mapping is not one-to-one by name: FaceDown reads DEVLANDLEFT,
			// FaceUp reads DEVLANDRIGHT, Right reads DEVORUPDOWN and Left reads DEVORUPUP. Change
			// and any unknown state return false.
			switch (state)
			{
			case (int)OrientationInfo.FaceDown: 
				return ConfClass.GetConfBool (DEVLANDLEFT);
			case (int)OrientationInfo.FaceUp: 
				return ConfClass.GetConfBool (DEVLANDRIGHT);
			case (int)OrientationInfo.FaceUpRight: 
				return ConfClass.GetConfBool (DEVPORTRAIT);
			case (int)OrientationInfo.FaceDownRight: 
				return ConfClass.GetConfBool (DEVPORTRAITDOWN);
			case (int)OrientationInfo.ManDown: 
				return ConfClass.GetConfBool (DEVORMANDOWN);
			case (int)OrientationInfo.Shaken: 
				return ConfClass.GetConfBool(DEVORSHAKE);
			case (int)OrientationInfo.Change: {
					return false;
				}
			case (int)OrientationInfo.Right: 
				return ConfClass.GetConfBool (DEVORUPDOWN);
			case (int)OrientationInfo.Left: 
				return ConfClass.GetConfBool (DEVORUPUP);
			default:
				return false;
			}
		}

		public static bool HasDesktopPhone(MobComm.UserStatus us = null){
		// Without an argument, the user's own status from StatusDataHandler.myuserstatus is used.
		if (us==null) us = StatusDataHandler.myuserstatus;

		// When twinningconf is set and pbxused is 1, only twinningconf "1" or "3" counts as having
		// a desk phone. A null user, a null twinningconf or any other pbxused value falls back to
		// the DIALFROMDESKPHONEENABLED setting.
		if(us !=null && us.twinningconf !=null && us.pbxused == 1){
				if( us.twinningconf.Equals((1).ToString() ) || us.twinningconf.Equals((3).ToString() ) )
				return true;
				return false;
		}
			return StringExtensions.GetConfBool(DIALFROMDESKPHONEENABLED);
		}

		public static int EmergencyOVMDial(string phonenumber, string disp)
		{
			return 0;
		}
		public static bool IsMyUserid(string userid)
		{

			// Null or whitespace ids are never treated as the user's own. Otherwise string.Equals
			// does an exact, case-sensitive match against either stored id.
			if(!string.IsNullOrWhiteSpace(userid))
			{
				if(userid.Equals(myuserid) || userid.Equals(myuserid2))
				return true;
			}

			return false;
		}
		public static void ClearFormItemInputs()
		{
			// Clears the first four input slots, so CURRENTINPUT must have at least four entries.
			ConfClass.CURRENTINPUT [0] = "";
			ConfClass.CURRENTINPUT [1] = "";
			ConfClass.CURRENTINPUT [2] = "";
			ConfClass.CURRENTINPUT [3] = "";
		}
		public static void ResetPickerStat()
		{
			PickerStat = 0;
			PickerValue = "";
			PickerValue2 = "";	
		}
		/// <summary>
		/// Keeps the first '#' and replaces every later '#' with HASHREPL. For example, "1#2#3"
		/// with replacement H becomes "1#2H3". The input is trimmed first, a null number gives "",
		/// and an empty HASHREPL simply drops the extra hashes.
		/// </summary>
		public static string FixDoubleHash(string number)
		{
			string hnumber = "";
			int hashcount = 0;
			if (number != null) {
				number = number.Trim ();
				for (int i = 0; i < number.Length; i++) {
					bool bContinue = false;
					if (number [i] == '#') {
						hashcount++;
						bContinue = true;
					}
					if (bContinue && hashcount > 1) {
						hnumber += ConfClass.GetConfString(HASHREPL);
						continue;
					}
					hnumber += number [i].ToString ();
				}
			}
			return hnumber;
		}
		public static bool IsDemoMessage(ref string message)
		{
			// DEMO must be exactly "1". Only then is message replaced with the translated demo
			// text; otherwise it is left untouched.
			if (ConfClass.GetConfString (DEMO).Equals ("1")) {
				message = "demomessage".translate();
				return true;
			}
			return false;
		}
		public static bool IsDemoMessage()
		{
			if (ConfClass.GetConfString (DEMO).Equals ("1")) {
				return true;
			}
			return false;
		}
		public static void EnableDisableMotherStatusForHomeTab(int motherstatus, bool enable)
		{

			lock (ConfClass.MotherStatusHomeTabSync) {
				// The list stores disabled statuses, so enabling removes the id and disabling adds
				// it. The Contains checks keep each id in the list at most once.
				if (enable && ConfClass.motherstauseshiddenonhomepage.Contains (motherstatus)) {
					ConfClass.motherstauseshiddenonhomepage.Remove (motherstatus);
				} else if (!enable && !ConfClass.motherstauseshiddenonhomepage.Contains (motherstatus)) {
					ConfClass.motherstauseshiddenonhomepage.Add (motherstatus);
				}
			}
		}
		/// <summary>
		/// Enables the disable mother status for menu.
		/// </summary>
		/// <param name="motherstatus">Motherstatus.</param>
		/// <param name="enable">If set to <c>true</c> enable.</param>
		public static void EnableDisableMotherStatusForMenu(int motherstatus, bool enable)
		{

			// Works like the home-tab variant. Afterwards, if the menu is already loaded, the
			// matching items are updated outside the lock.
			lock (ConfClass.MotherStatusMenuSync) {
				if (enable && ConfClass.motherstauseshiddeninmenu.Contains (motherstatus)) {
					ConfClass.motherstauseshiddeninmenu.Remove (motherstatus);
				} else if (!enable && !ConfClass.motherstauseshiddeninmenu.Contains (motherstatus)) {
					ConfClass.motherstauseshiddeninmenu.Add (motherstatus);
				}
			}

			if (LoadMenu.totmenu != null && LoadMenu.totmenu.menu != null) {
				LoadMenu.SetMenuitemHiddenByMotherStatus (enable, motherstatus);

			}
		}

		public static string LoneWorkerSessionConfirmString(int dhours, int dminutes, int cfreq, string loctext) {
			string retstr = string.Empty;
			// Builds three newline-terminated lines, for example "<sessionduration> 2 <genhours> ,
			// 30 <genminutes>" followed by the check-in frequency and location lines.
			retstr+= "sessionduration".translate () + " " + dhours + " " + "genhours".translate () + " , " + dminutes + " " + "genminutes".translate ()+"\n";
		    retstr+= "checkinfreq".translate () + " " + cfreq + " " + "genminutes".translate ()+"\n";
		    retstr+= "mylocationforthissession".translate () + " " + loctext + "\n";
		    return retstr;
		}

		/// <summary>
		/// Gets If locationworker hours.
		/// </summary>
		/// <value>The lone worker hours.</value>
		static List<int> _LoneWorkerHours = null;
		/// <summary>
		/// Lazily fills the list with 0 to 24. The same list instance is returned every time, so a
		/// caller that modifies it changes it for all later callers.
		/// </summary>
		public static List<int> LoneWorkerHours {
			get {
				if (_LoneWorkerHours == null) {
					_LoneWorkerHours = new List<int> ();
					for (int i = 0; i < 25; i++)
						_LoneWorkerHours.Add (i);
				}
				return _LoneWorkerHours;
			}
		}

		/// <summary>
		/// Gets Lone Worker minutes.
		/// </summary>
		/// <value>The lone worker minutes.</value>
		static List<int> _LoneWorkerMinutes = null;
		/// <summary>
		/// Lazily fills the list with 0 to 59, with the same shared-instance behaviour as the hours
		/// list.
		/// </summary>
		public static List<int> LoneWorkerMinutes {
			get {
				if (_LoneWorkerMinutes == null) {
					_LoneWorkerMinutes = new List<int> ();
					for (int i = 0; i < 60; i++)
						_LoneWorkerMinutes.Add (i);
				}
				return _LoneWorkerMinutes;
			}
		}

		/// <summary>
		/// Returns true unless the id is in the hidden list, so ids that were never configured
		/// count as enabled.
		/// </summary>
		public static bool MotherStatussEnabledForHomeTab(int motherstatus)
		{
			bool returnval = false;
			lock (ConfClass.MotherStatusHomeTabSync) {
				returnval = ConfClass.motherstauseshiddenonhomepage.Contains (motherstatus);

			}
			return !returnval;
		}
		public static bool MotherStatussEnabledForMenu(int motherstatus)
		{
			bool returnval = false;
			lock (ConfClass.MotherStatusMenuSync) {
				returnval=ConfClass.motherstauseshiddeninmenu.Contains (motherstatus);
			}
			return !returnval;
		}


		public static bool AddonEnabled(int addonfunction)
		{
			// CTADDONS holds dot-separated addon numbers. For example, "1.3.9" with addonfunction
			// 9 returns true on the third entry. A blank setting means no addon is enabled.
			string addons = ConfClass.GetConfString (CTADDONS);
			bool enab = false;
			if (!string.IsNullOrWhiteSpace (addons)) {
				string[] addset = addons.Split ('.').ToArray();
				foreach (string addy in addset) {
					if (MobComm.ConvToInt (addy) == addonfunction) {
						enab = true;
						break;
					}
				}

			}
			return enab;
		}
		/// <summary>
		/// Modules the server license enabled.
		/// </summary>
		/// <returns><c>true</c>, if server license enabled was modulesed, <c>false</c> otherwise.</returns>
		/// <param name="addonfunction">Addonfunction.</param>
		public static bool ModuleServerLicenseEnabled(int addonfunction)
		{
			// Same dot-separated lookup as AddonEnabled, but against CTMODULESERVERLICENSE.
			string addons = ConfClass.GetConfString (CTMODULESERVERLICENSE);
			bool enab = false;
			if (!string.IsNullOrWhiteSpace (addons)) {
				string[] addset = addons.Split ('.').ToArray();
				foreach (string addy in addset) {
					if (MobComm.ConvToInt (addy) == addonfunction) {
						enab = true;
						break;
					}
				}

			}
			return enab;
		}
		public static bool AlwaysOverWrite(string confval)
		{
			// Every check is logged. The switch compares against the listed constant keys, and
			// CLIENT falls through to the shared true branch.
			Logging.WriteLogEntry("Checking AlwaysOverWrite " + confval,0, true);
			switch (confval) {
			case CLIENT:

			case CUSTOMDIALINTENT:
			case SENDBATSTAT:
			case SENDBLUETOOTHINFO:
			case SENDPROFSTAT:
			case DEVORSHAKE:
			case DEVLANDLEFT:
			case DEVLANDRIGHT:
			case DEVORUPDOWN:
			case DEVORUPUP:
			case DEVPORTRAIT:
			case DEVPORTRAITDOWN:
			case SENDNETINFO:
			case ADVANCEDVIEW:
			case LOCATIONON:
			case LOCATIONHIGHBACK:
			case SENSORINBACKGROUND:
			case SHARECALENDAR:
			case LIGHTTHEME:
			case HIDEINFOTEXTMENU:
			case SEARCHDELIMITER:
			case MSOUNDON:
			case MEXDIALINGTYPE:
			case MAPVIEWTYPE:
			case SPSTAT:
			case BTSTAT:
			case HIDEDIALINGNUMBER:
			case USEEXTENSIONASFASTDIAL:
			case INTINCALLUSE:
			case EXTINCCALLUSE:
			case MEX:
			case PRESENCEINACTIONBAR:
			case IPCALLTHROUGH:
			case CTDIALAPP:
				return true;
			default:
				return false;
			}	

		}
		public static MainFunctions CreateAdditionalFunctions()
		{
			// The returned order is: the additional-functions entry, diversion, task manager,
			// recording, location manager, status manager, location history.
			MainFunctions funcs = new MainFunctions();

			MainFunction funclocationHistory = null;
			MainFunction funcrecording  = null;
			MainFunction funcdiversion  = null;
			MainFunction funcadditional = null;
			MainFunction funclocationManager = null;
			MainFunction funcTaskManager = null;
			MainFunction funcStatusManager =  null;

			// addfuncs is a static counter reset on each call. Only addons 2, 1 and 9 increment
			// it; 3 and 8 add entries without counting. A repeated addon number replaces its entry
			// but increments the counter again.
			addfuncs = 0;
			List<string> addfnums = ConfClass.GetConfString(CTADDONS).Split('.').ToList<string>();


			foreach(string addfs in addfnums)
			{
				int addfint = MobComm.ConvToInt(addfs);
				switch(addfint)
				{
				case 2:
					addfuncs += 1;
					funcStatusManager = new MainFunction();
					funcStatusManager.id = 12;
					funcStatusManager.functiontype = 1;
					funcStatusManager.location = 2;
					funcStatusManager.iconresource_selected = "StatusManager";
					funcStatusManager.iconresource_unselected = "StatusManager";
					funcStatusManager.strresource = "Status Manager";
					break;
				case 1: 
					addfuncs += 1;
					funclocationManager = new MainFunction ();
					funclocationManager.id = 10;
					funclocationManager.functiontype = 1;
					funclocationManager.location = 2;
					funclocationManager.iconresource_selected = "LocationManager";
					funclocationManager.iconresource_unselected = "LocationManager";
					funclocationManager.strresource = "Location Manager";
					break;
				case 3: 
					funcrecording = new MainFunction ();
					funcrecording.id = 11;
					funcrecording.functiontype = 2;

					funcrecording.location = 0;
					funcrecording.iconresource_selected = "recording2";
					funcrecording.iconresource_unselected = "recording2";
					funcrecording.strresource = "safet";
					break;
				case 8: 
					funclocationHistory = new MainFunction ();
					funclocationHistory.id = 13;
					funclocationHistory.functiontype = 2;
					funclocationHistory.location = 0;

					funclocationHistory.iconresource_selected = "recording2";
					funclocationHistory.iconresource_unselected = "recording2";
					funclocationHistory.strresource = "Hunttest";
					break;
				case 9:
					addfuncs += 1;
					funcTaskManager = new MainFunction ();
					funcTaskManager.id = 9;
					funcTaskManager.functiontype = 1;
					funcTaskManager.location = 2;

					funcTaskManager.iconresource_selected = "checkbox";
					funcTaskManager.iconresource_unselected = "checkbox";
					funcTaskManager.strresource = "taskmanager";
					break;
				}
			}



			// Diversion is always added. Its location is decided below, once it is known whether
			// an additional-functions entry exists.
			funcdiversion = new MainFunction ();
			funcdiversion.id = 8;
			funcdiversion.functiontype = 2;


			funcdiversion.iconresource_selected = "diversion";
			funcdiversion.iconresource_unselected = "diversion";
			funcdiversion.strresource = "diversion";


			if (addfuncs > 0) {
				funcadditional = new MainFunction ();
				funcadditional.id = 7;
				funcadditional.location = 1;

				funcadditional.iconresource_selected = "functions";
				funcadditional.iconresource_unselected = "functions";
				funcadditional.strresource = "avfunktioner";
			}

			// With at least one counted addon, the additional entry takes location 1 and diversion
			// moves to 2; otherwise diversion itself takes location 1.
			if (funcadditional != null) {
				funcdiversion.location = 2;
				funcs.Add (funcadditional);
			} else
				funcdiversion.location = 1;


			funcs.Add (funcdiversion);



			if (funcTaskManager != null)
				funcs.Add (funcTaskManager);

			if (funcrecording != null)
				funcs.Add (funcrecording);

			if (funclocationManager != null)
				funcs.Add (funclocationManager);
			if (funcStatusManager != null)
				funcs.Add (funcStatusManager);
			if (funclocationHistory != null)
				funcs.Add (funclocationHistory);
			return funcs;

		}
		public static bool CallBack(string number, string dispname, ref string errmsg)
		{

			string res = "Fail/0/-99";
			// The request reads "<CALLBACKDATA>*postvar3:<number>[;dispname]#". dispname must not
			// be null, because Equals is called on it.
			string data = GetConfString(CALLBACKDATA) + "*postvar3:" + HandleRequest.FixNumber("ContactNumber",number,false);
			errmsg = "OK";
			if (!dispname.Equals(""))
				data = data + ";" + dispname;
			data +=  "#";
			// Waits up to 9000 for the reply. errmsg is first set to "OK" and is replaced by the
			// second result element when the result is not OK.
			res = IpEvvorio.DoIpEvvorioRes (data, txtRemoteHost,false,0, ref errmsg,9000);



			string[] result = IpEvvorio.CheckResult (res, ipara1, "2");
			if (!result[0].Trim().Equals ("OK")) {
				errmsg = result[1];
				return false;
			}
			return true;


		}
			
		public static bool GetFastDialNumberDirect(string number, string dispname, ref string numbertot)
		{
			// numbertot starts as the raw number, so on failure the caller still has a usable
			// value.
			numbertot = number;

			string res = "Fail/0/-99";
			string data = GetConfString(IPCALLTHRDATA) + "*postvar3:" + HandleRequest.FixNumber("ContactNumber",number,false);
			if (!dispname.Equals(""))
				data = data + ";" + dispname;
			data +=  "#";
			string errmsg="";
			// Blocks for up to 2000 waiting for the server's answer. On OK, both result elements
			// go through PreFixFinalNumber; otherwise the method returns false.
			res = IpEvvorio.DoIpEvvorioRes (data, txtRemoteHost,false,0, ref errmsg,2000,true);  // wait for response!
			bool useprompt = false;

			string[] result = IpEvvorio.CheckResult (res, ipara1, "2");
			if (result [0].Equals ("OK")) {
				numbertot = PreFixFinalNumber (result [0], result [1],ref useprompt);
				return true;
			}
			return false;

		}
		public static string PreFixFinalNumber(string resp2, string numbertot, ref bool useprompt) 
		{
			// A non-OK response only shows a toast, and processing continues with the given
			// number.
			if (!resp2.Trim ().Equals ("OK")) {
				MAsk.Toast ("fastdialfailed".translate ());

			}
			if (!numbertot.Trim ().Equals ("")) {
				// A reply starting with a comma and longer than one character is a DTMF
				// continuation. For example, ",123" with DTMFP "P" and SWTBNR "0" becomes "0P123".
				// The MEXAVSLDTMF suffix is added when DTMFAVSL is 1, and only if the number does
				// not already end with it.
				if (numbertot.Length > 1 && numbertot.Substring (0, 1).Equals (",")) {

					numbertot = ConfClass.GetConfString (ConfClass.DTMFP) + numbertot.Substring (1);
					if (ConfClass.GetConfInt2 (ConfClass.DTMFAVSL) == 1 && !numbertot.EndsWith (ConfClass.GetConfString (ConfClass.MEXAVSLDTMF), StringComparison.Ordinal)) {
						numbertot = numbertot + ConfClass.GetConfString (ConfClass.MEXAVSLDTMF);
			
					}
					// The regex pattern "s" removes every lowercase letter s from the combined
					// string.
					numbertot = System.Text.RegularExpressions.Regex.Replace (ConfClass.GetConfString(ConfClass.SWTBNR) + numbertot, "s", "");
			
				} else {
					useprompt = false;
				}
			}
			return ConfClass.GetFinalNumber(numbertot);
		}
		/// <summary>
		/// Asynchronous lookup: true means only that the request was sent. The dial happens later
		/// through dialcallback, with a "telprompt:" or "tel:" scheme chosen by PROMPTDIALING. On a
		/// non-OK reply the response text is shown as a toast.
		/// </summary>
		public static bool GetFastDialNumber(string number, string dispname, string numberorg, MobComm.UserStatus us =null, int timeout = 6000)
		{
			string data = GetConfString(IPCALLTHRDATA) + "*postvar3:" + HandleRequest.FixNumber("ContactNumber",number,false);
			if (!dispname.Equals(""))
				data = data + ";" + dispname;
			data +=  "#";


			GartaTec.StatusDataHandler.FastDialRetrieved doOnFastdial = null;
			doOnFastdial = delegate ( string resp2, string numbertot) {
				bool useprompt = false;
				if (resp2.Trim ().Equals ("OK")) {
					numbertot = PreFixFinalNumber (resp2, numbertot, ref useprompt);
					if (dialcallback != null)
						dialcallback (numbertot, GetConfBool (PROMPTDIALING) ? "telprompt:" : "tel:", useprompt, dispname, numberorg, us);
				} else {
					MAsk.Toast (resp2);
				}
				// The handler unsubscribes itself, so each request is answered at most once.
				StatusDataHandler.fastdialretrieved -= doOnFastdial;
			};
			// The handler is subscribed before the request is sent, so a fast reply cannot arrive
			// unhandled.
			StatusDataHandler.fastdialretrieved+= doOnFastdial;

			Timer timeouttime = null;

			TimerCallback timecalled = delegate(object state) {
				StatusDataHandler.fastdialretrieved -= doOnFastdial;

				if(timeouttime !=null)
					timeouttime.Dispose();

			};
			// A period of -1 makes the timer fire once after timeout milliseconds (6000 by
			// default). If no reply came, it removes the handler and disposes the timer. When
			// sending fails, the handler stays subscribed until then.
			timeouttime = new Timer (timecalled, null, timeout, -1);

			if(IpEvvorio.DoIpEvvorio (data, txtRemoteHost,false,0, "GetFastDialNumber") != "OK")
			{
				MAsk.Toast ("fastdialfailed".translate());
				return false;
			}
			return true;

		}

		public static string GetFinalNumber(string numbertot)
		{
			// For osid 4, only repeated hashes are replaced. For osid 7, every '#' is replaced
			// with HASHREPL when that is not blank, and every '*' with STARREPL. Spaces are
			// removed for every osid.
			if (osid == 4)
				numbertot = FixDoubleHash (numbertot);
			else if (osid == 7) {
				string repl = GetConfString (HASHREPL);
				string repl2 = GetConfString (STARREPL);
				if (!repl.Trim ().Equals ("")) {
					numbertot = numbertot.Replace ("#", repl);
				}
				numbertot = numbertot.Replace ("*", repl2);
			}
			numbertot = numbertot.Replace (" ", "");
			return numbertot;
		}

		/// <summary>
		/// Returns false with fastdialsent true when an asynchronous fast dial has taken over the
		/// call. It returns false with errmsg set in demo mode, and true otherwise, with
		/// processednumber ready to dial. processedlastnumber always stays the original number.
		/// </summary>
		public static bool GetProcessedNumber(string number,
			string dispname,
			ref bool useprompt,
			ref string processednumber,
			ref string processedlastnumber,
			ref string dispnamefix,
			ref string errmsg,
			ref bool fastdialsent,
			MobComm.UserStatus us = null,
			bool fromserver = false
		
		)
		{
			string numberorg = number;

			processednumber = number;
			processedlastnumber = number;
			useprompt = true;
			fastdialsent = false;

			// In this mode the raw number is dialed without a prompt.
			if (barafinmex) {
				useprompt = false;
				return true;
			}
			if (IsDemoMessage(ref errmsg))

			{
				return false;
			}

			// Emergency numbers are returned unchanged, with the prompt still on.
			if (IsEmergencyOVMNumber(number))
			{
				return true;
			}

			bool hiddennumber = false;
			int avslutningidx = GetConfInt2 (DTMFAVSL);
			int businessnumberlength = GetConfInt2 (IS);
			string swtch = GetConfString (SWTBNR);
			string hiddendtmf = "";



			// A trimmed number longer than the IS length counts as hidden. For example, with IS 5,
			// "0701234567" (10 characters) is hidden and gains HIDDENPREFIX plus PINCODE.
			if (number.Trim ().Length > businessnumberlength) {
				hiddennumber = true;
				hiddendtmf = GetConfString(HIDDENPREFIX)+PINCODE;
			}





			string avsl = GetConfString (MEXAVSLDTMF);

			// A supplied user status overrides the passed display name.
			if (us != null) {
				dispname = us.Name;
			}

			if (dispname.Equals (""))
	
			{
				// With no name, the number itself becomes the display name and the "PBXPREFIX>"
				// label.
				dispnamefix = GetConfString (PBXPREFIX) + ">" + number;
				dispname = number;
			} else

				dispnamefix = GetConfString (PBXPREFIX) + ">" + dispname;

			// The ending DTMF is appended before branching, so both the fast-dial request and the
			// local build include it.
			if (avslutningidx == 1)
				number += avsl;



			// Fast dial needs a hidden number or a non-empty fastdialddinrs list, IPCALLTHROUGH
			// and ctisip. OVERRIDEDISAINT must also be off, unless the number is hidden.
			if (hiddennumber || DirectorySearch.fastdialddinrs != null && DirectorySearch.fastdialddinrs.Count>0 ) {
				if (GetConfBool (IPCALLTHROUGH) && ctisip) {

					if (!StringExtensions.GetConfBool (OVERRIDEDISAINT) || hiddennumber) {
						fastdialsent = true;
						if(!fromserver){
							// A sent asynchronous request ends the call here with false. A failed
							// send falls through to the local build.
							if (GetFastDialNumber (number, dispnamefix, numberorg, us)) {
								return false;
							}
						}
						else{
							// A server-side caller gets the looked-up number directly. A failed
							// lookup falls through to the local build.
							if (GetFastDialNumberDirect (number,dispnamefix, ref processednumber)) {
								return true;
							}
						}
					}
				}

			}




			// Local build: DTMFP, the hidden-number DTMF and the fixed number, with SWTBNR
			// prepended, every "s" removed, and then the per-OS final pass.
			string processedended = GetConfString (DTMFP) + hiddendtmf + HandleRequest.FixNumber("ContactNumber",number, true);
			processedended = System.Text.RegularExpressions.Regex.Replace(swtch + processedended, "s", "");

			processednumber = GetFinalNumber(processedended);

	
			return true;

		}



		/// <summary>
		/// Sessions are available only to admins.
		/// </summary>
		public static bool SessionsEnabled{
			get{
				if(isadmin)
					return true;
				return false;
			}
		}


		/// <summary>
		/// Copies each argument onto a new MainFunction, setting the same fields that
		/// CreateAdditionalFunctions sets by hand.
		/// </summary>
		public static MainFunction CreateFunction(int id, int location, int functiontype, string iconresource_selected, string iconresource_unselected, string strresource)
		{
			MainFunction tmpfunc = new MainFunction ();
			tmpfunc.id = id;
			tmpfunc.location = location;
			tmpfunc.functiontype = functiontype;

			tmpfunc.iconresource_selected = iconresource_selected;
			tmpfunc.iconresource_unselected = iconresource_unselected;
			tmpfunc.strresource = strresource;
			return tmpfunc;
		}
	}
}
