using System;

#if MonoDroid
using Android.Views;
using Android.Widget;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views.InputMethods;
using Android.Graphics;


using Android.Telephony;
using Android.Media;
using Android.Net;

using Java.Util.Concurrent;


#endif




namespace Cybebex
{
	public static class Dtmf
	{
		public static bool dialcall = false;
		public static bool dialctstarted = false;

#if MonoDroid
		public static Context context;
#endif
		public static string demomessage= "";
		public static string GetTranslatedPhoneNumber(string phonein)
		{
			return phonein;
		}

		public static void GetDtmfTonesSetting(Context context)
		{
            ConfClass.DTMFTONESENABLEDORG = Android.Provider.Settings.System.GetInt(context.ContentResolver, Android.Provider.Settings.System.DtmfToneWhenDialing, 1);
		}

		public static int GetDisableDtmfTones(Context context)
		{
			return Android.Provider.Settings.System.GetInt(context.ContentResolver, Android.Provider.Settings.System.DtmfToneWhenDialing, 1);
		}

		public static bool SetDisableDtmfTones(Context context, int enable)
		{
			return Android.Provider.Settings.System.PutInt(context.ContentResolver, Android.Provider.Settings.System.DtmfToneWhenDialing, enable);

		}

        public static string[] CleanPhoneNumber(string innumber)
        {
            string outputnumber = "";
            string uniquedialingnumber = "";
            outputnumber = innumber.Replace(ConfClass.PINCODE, string.Empty);

			bool dtmfavsl = ConfClass.GetConfInt2 ("DTMFAVSL") == 1;
			int is1 = ConfClass.GetConfInt2 ("IS");

            return new String[] { outputnumber, uniquedialingnumber };
        }


		public static bool CancelCall()
		{
			return false;
		}

		public static bool doPhoneCall(string adjustedNumber, string urlType, bool useprompt, string dispnamefix, string numberorg, TeltaLix.MobComm.UserStatus us = null)
		{

			bool retval = false;

            #if MonoDroid
            if (context == null)
			{
				context = AndroidHelpers.mainactivity;
			}
            #endif
            Logging.WriteLogEntry("Makecall url: " + adjustedNumber, 0, true);

			ConfClass.currentcalltext = dispnamefix;
			ConfClass.currentcallnumber = numberorg;

			if (ConfClass.MexType == 2) {
				ConfClass.currentdialingdirection = 2;
			}
			DoHanvisning (dispnamefix, adjustedNumber, true);

			ConfClass.dialling = true;
			Logging.WriteLogEntry ("dialing = true", 0);
			ConfClass.currentcalltext = dispnamefix;
			ConfClass.currentcallnumber = numberorg;
			return retval;

		}


		public static void Dial(string number, string dispname, bool dialcall, TeltaLix.MobComm.UserStatus us = null, bool fromserver = false)
		{
			bool primpretily = false;
			string adjustedNumber = number;
			string dialstring = string.Empty;
			string dialstring2 = string.Empty;
			string dialstring3 = string.Empty;
			bool messageurl = false;
			bool isemergency = ConfClass.GetProcessedNumber(number, dispname, ref primpretily, ref adjustedNumber, ref dialstring, ref dialstring2, ref dialstring3, ref messageurl, us, fromserver);

			if (!isemergency) {
				return;
			}

#if MonoDroid
			doPhoneCall(adjustedNumber, "", primpretily, dialstring2, number, us);
#endif
		}




		public static void DialOld(string number, string dispname, bool dialcall, TeltaLix.MobComm.UserStatus us = null, bool fromserver = false)
		{

			if (ConfClass.IsDemoMessage(ref demomessage)) {
				MessageBox.Show(context, demomessage);
				return;
			}


			string phoneNumber = number;

			string phoneNumberorg = phoneNumber;
			string dialstring = string.Empty;
			string dialstring2 = phoneNumberorg;
			string prefix = "";

			if (!ConfClass.IsEmergencyOVMNumber(number)) {

				if (dialcall) {
					if ((ConfClass.barafinmex)
						|| ((StringExtensions.GetConfInt("CTDIALAPP") != TeltaLix.DialingApplications.PBX.id))) {
						DoHanvisning (dispname, number, false);
						return;
					}
				}


				Dtmf.dialcall = dialcall;
				ConfClass.dialcount = 0;
				bool dtmfmode = false;


				bool dtmfavsl = ConfClass.GetConfInt2 ("DTMFAVSL") == 1;
				int is1 = ConfClass.GetConfInt2 ("IS");
				dialstring = ConfClass.GetConfString ("SWTBNR");

				string pinkod = "";
				if ((number.Trim().Length)>is1) //length trigger
				{
					dtmfmode = true;
					pinkod = ConfClass.GetConfString("HIDDENPREFIX") + ConfClass.PINCODE;
				}


				
				string avslutstr = "";
                avslutstr = ConfClass.GetConfString("MEXAVSLDTMF");
                if (dispname.Equals(""))
				{
					prefix = ConfClass.GetConfString("PBXPREFIX") + ">" + number;
					dispname = number;
				}
				else
				{
					prefix = ConfClass.GetConfString("PBXPREFIX") + ">" + dispname;
				}

				if (dtmfavsl == true) {
					number = number + avslutstr;
				}

                dialstring2 = ConfClass.GetConfString("DTMFP") + pinkod + HandleRequest.FixNumber("ContactNumber", number);

                if ((dtmfmode || (DirectorySearch.fastdialddinrs != null && DirectorySearch.fastdialddinrs.Count > 0))
					&& ConfClass.GetConfBool ("IPCALLTHROUGH") && ConfClass.ctisip && ConfClass.online) {

					string dialstr = ConfClass.GetConfString ("IPCALLTHRDATA") + "*postvar3:" + HandleRequest.FixNumber ("ContactNumber", number, false);

					if (dispname.Equals (""))
					{
						dialstr = dialstr + ";" + dispname;
					}

					dialstr = dialstr + "#";

					string errormsg = "";




					string[] resresult = IpEvvorio.CheckResult (IpEvvorio.DoIpEvvorioRes (dialstr, ConfClass.txtRemoteHost, false, 0, ref errormsg, 10000, fromserver), ConfClass.ipara1, "2");
					if (resresult [0].Trim ().Equals ("OK")) {

						dialstring2 = resresult [1];

						if (!dialstring2.Trim ().Equals("")) {
							if (dialstring2.Length > 1 && dialstring2.Substring (0, 1).Equals (",")) {

								dialstring2 = ConfClass.GetConfString ("DTMFP") + dialstring2.Substring (1);

								if (dtmfavsl == true) {
									dialstring2 = dialstring2 + avslutstr;
								}

							} else {
								dialstring = dialstring2;
								dialstring2 = ""; 
							}
						}
					}
					else {
						string mess = "";
						if (!errormsg.Equals ("")) {
							mess = errormsg;
						}
						else {
							mess = "Error: " + resresult[1];
						}
						MessageBox.Toasta (context, mess, Android.Widget.ToastLength.Short);
					}
				}
			}
			else if (phoneNumberorg.Equals(ConfClass.GetConfString("VM")))  // VoiceMail
			{
				Logging.WriteLogEntry("Dialing operator voicemail", 0, true);
			}

			#if MonoDroid

			ConfClass.currentcalltext = dispname;
			ConfClass.currentcallnumber = phoneNumberorg;

			if (ConfClass.MexType == 2) {
				ConfClass.currentdialingdirection = 2;
			}
			ConfClass.currentcalluser = us;

			DoHanvisning (prefix, System.Text.RegularExpressions.Regex.Replace (dialstring + dialstring2, "s", ""), dialcall);

			if (dialcall) {
				ConfClass.dialling = true;
				Logging.WriteLogEntry ("dialing = true", 0);
				ConfClass.currentcalltext = dispname;
				ConfClass.currentcallnumber = phoneNumberorg;
			} else {
				ConfClass.dialling = false;
				Logging.WriteLogEntry ("dialing = false", 0);
			}

			return;


#endif
		}


		public static bool ChangePhoneBookContactBlackBerry(string number, ref string errmsg)
		{
			if (ConfClass.osid == 7) //BLACKBERRY
			{
				errmsg = "Blackberry Android runtime does not support contacts";
				return true;
			}

            if (ConfClass.MexType == 2 || StringExtensions.GetConfBool("USEKEYPAD"))  // barafin 
			{
				ConfClass.SwitchBoardContactChanged = DirectorySearch.ChangePhoneBookContact(context, ConfClass.currentcallnumber, ConfClass.currentcalltext, number, false, "ChangePhoneBookContactBlackBerry", ref errmsg);
				return ConfClass.SwitchBoardContactChanged;
			}
			return true;
		}



		public static int DoHanvisning(string dispname, string phonenumber, bool dialing = false)
		{
			if (!phonenumber.Equals(""))
			{
				string hashrepl;
				string starrepl;


				if (ConfClass.osid == 7)
				{
					hashrepl = ConfClass.GetConfString("HASHREPL");
					starrepl = ConfClass.GetConfString("STARREPL");

					if (!hashrepl.Trim().Equals(""))
					{
						phonenumber = phonenumber.Replace("#", hashrepl);
					}

					phonenumber = phonenumber.Replace("*", starrepl);
				}

				string errmsg = "";
				ConfClass.currentcalltext = dispname;

				if (!ChangePhoneBookContactBlackBerry(phonenumber, ref errmsg))
				{
					Logging.WriteLogEntry(errmsg, 0, true);
				}

				if (ConfClass.MexType == 2 && dialing == false)
				{
					Logging.WriteLogEntry("DoHanvisning Calling show PBX contact intent: id:" + DirectorySearch.SwitchBoardContactId, 0, true);
					Logging.WriteLogEntry("DoHanvisning Calling intent: tel:" + phonenumber, 0, true);
					var i = new Intent(Intent.ActionCall, Android.Net.Uri.Parse("tel:" + phonenumber));

					try
					{
						((Activity)context).StartActivityForResult(i, LayoutHelper.GUIRequestCodes.DialAndroid);
					}
					catch (Exception e)
					{
						MRunOnUiThread.Run((Activity)context, () => MessageBox.Show(context, e.Message, "Call error"), "Dtmf StartActivityForResult dial");

					}

				}
				else
				{
					string tnumb = "tel:" + phonenumber;
					if (StringExtensions.GetConfInt("CTDIALAPP") == TeltaLix.DialingApplications.Sip.id)
					{
						tnumb = "csip:" + phonenumber;
					}
					else if (StringExtensions.GetConfInt("CTDIALAPP") == TeltaLix.DialingApplications.Skype.id)
					{
						tnumb = "skype:" + phonenumber;
					}
					else if (StringExtensions.GetConfInt("CTDIALAPP") == TeltaLix.DialingApplications.Custom.id)
					{
						tnumb = StringExtensions.GetConfString("CUSTOMDIALINTENT") + phonenumber;
					}
					Logging.WriteLogEntry("DoHanvisning Calling intent: " + tnumb, 0, true);
					var i = new Intent(Intent.ActionCall, Android.Net.Uri.Parse(tnumb));

					try
					{
						((Activity)context).StartActivityForResult(i, LayoutHelper.GUIRequestCodes.DialAndroid);
					}
					catch (ActivityNotFoundException)
					{
						((Activity)context).RunOnUiThread(() => MessageBox.Show(context, "Could not find any App to handle" + tnumb, "Call error"));

					}
					catch (Java.Lang.SecurityException ex)
					{
						((Activity)context).RunOnUiThread(() => MessageBox.Show(context, ex.Message, "Call error"));

					}
					catch (Exception e)
					{
						((Activity)context).RunOnUiThread(() => MessageBox.Show(context, e.Message, "Call error"));

					}



				} 
			}
			return 0;

		}

		public static void SendDialStatus(bool startcall, string number, string text)
		{

			if (ConfClass.GetConfBool ("CTDIAL") == true) {
				if (startcall) {
					string cmd1 = ConfClass.ctdialing + "*" + ConfClass.ctdialtext + ":" + number + "," + text;
				} else {
					string cmd1 = ConfClass.cthangup;
				}
			}
		}



	}




}
