/*
 * Holds the configuration key names, shared runtime state and callback hooks that the rest of the
 * client reads and sets. Most constants are key strings passed to StringExtensions.GetConfBool or
 * GetConfInt, and a few helper methods combine several settings into one answer, such as which
 * port to use or whether an incoming caller gets a popup. The static fields act as process-wide
 * state that any part of the app can read or overwrite, with no locking in this class. Delegate
 * fields start as null, and the Trigger/Called methods invoke them only after a null check, so an
 * event with no handler does nothing. Initialize adds a server certificate validation callback to
 * ServicePointManager, which affects every connection that uses it.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Xml;
using Android.Net;
using Android.Telephony;
using Android.Webkit;
using GeoJSON.Net.Geometry;
using static TeltaLix.MobComm;
using TeltaLix;
using GartaTec;
using System.Security.Cryptography.X509Certificates;
using static GartaTec.ClientMenu;
using Android.OS;
using Android.Util;

namespace Cybebex
{
    public static partial class ConfClass
    {
        #region INIReferences
        /// <summary>
        /// Each key's value equals its own name. A setting is stored and looked up by this string,
        /// so changing a value makes the settings saved under the old string unreachable.
        /// </summary>
        public const string MEX="MEX"; 
        public const string DEMO="DEMO";
        public const string SWTBNR="SWTBNR";
        public const string LA="LA";
        public const string DBG="DBG";
        public const string CCODE="CCODE";
		public const string HGP = "HGP";
        public const string CLIENT="CLIENT";
        public const string CLIENTLONG="CLIENTLONG";
        public const string DTMF1="DTMF1";
        /// <summary>
        /// DoIncomingCallerPopup reads this as an integer length limit that separates internal
        /// numbers from external ones.
        /// </summary>
        public const string IS="IS";
        public const string IMEI="IMEI";
		public const string VM = "VM";
		public const string PBXVM = "PBXVM";
        public const string ANKN="ANKN";
        public const string PCODE="PCODE";
        public const string LANG="LANG";
        public const string IMEI2="IMEI2";
        public const string DTMFP="DTMFP";
		public const string PRECODE = "PRECODE";
        public const string COMPANYNAME="COMPANYNAME";
        public const string NAME="NAME";
		public const string PBXID = "PBXID";
        public const string DL="DL";
        public const string PBRAND="PBRAND";
        public const string PMODEL="PMODEL";
		public const string PBXNAME = "PBXNAME"; 
        public const string GSMNUMBER="GSMNUMBER";
		public const string EXTURL="EXTURL";
		public const string AUTOS="AUTOS";
		public const string AUTOSM="AUTOSM";
		public const string FMINIMIZE="FMINIMIZE";
		public const string KONFRUMSNR="KONFRUMSNR";
		public const string ACCESSVM="ACCESSVM";
		public const string ACCESSKONF="ACCESSKONF";
		public const string DTMFPDUR="DTMFPDUR";
		public const string HANGUPPAUSE="HANGUPPAUSE";
		public const string CPREFIX="CPREFIX";
		public const string PBXPREFIX="PBXPREFIX";
		public const string DEBUG="DEBUG";
		public const string SHARECALENDAR="SHARECALENDAR";
		public const string DEMO_EXPIRES_MS="DEMO_EXPIRES_MS";
		public const string HANGUPTYPE="HANGUPTYPE";
		public const string PCODEMASK="PCODEMASK";
		public const string PGTYPE="PGTYPE";
		/// <summary>
		/// String and string are the same type, so these declarations behave exactly like the
		/// string constants around them. EXT1 to EXT8 pair with EXT1DESC to EXT8DESC by their
		/// number.
		/// </summary>
		public const String EXT1 = "EXT1";
		public const String EXT2 = "EXT2";
		public const String EXT3 = "EXT3";
		public const String EXT4 = "EXT4";
		public const String EXT5 = "EXT5";
		public const String EXT6 = "EXT6";
		public const String EXT7 = "EXT7";
		public const String EXT8 = "EXT8";
		public const string EXT1DESC="EXT1DESC";
		public const string EXT2DESC="EXT2DESC";
		public const string EXT3DESC="EXT3DESC";
		public const string EXT4DESC="EXT4DESC";
		public const string EXT5DESC="EXT5DESC";
		public const string EXT6DESC="EXT6DESC";
		public const string EXT7DESC="EXT7DESC";
		public const string EXT8DESC="EXT8DESC";
		
		/// <summary>
		/// Keys from here on keep the same rule: the value is the lookup string and must match the
		/// stored key character for character.
		/// </summary>
		public const string WWW="WWW";
		public const string APIVER="APIVER";
		public const string NOTIFICATIONS="NOTIFICATIONS";
		public const string MAKESERVER="MAKESERVER";
		public const string IDDCODE="IDDCODE";
		public const string AREACODEREMOVE="AREACODEREMOVE";
		public const string EMERGENCYNUMBERS="EMERGENCYNUMBERS";
		public const string PROGVERSION="PROGVERSION";
        public const string ENCRYPTEDXML="ENCRYPTEDXML";
		
		public const string IHPORT="IHPORT";
		public const string IHURL="IHURL";
		public const string CTDTMFPREFIX="CTDTMFPREFIX";
		public const string CTDIAL="CTDIAL";
		public const string CTSYSTEM="CTSYSTEM";
		public const string CTDIALING="CTDIALING";
		public const string CTRINGING="CTRINGING";
		public const string CTHANGUP="CTHANGUP";
		public const string CTDIALTEXT="CTDIALTEXT";
		public const string CTSTARTUP="CTSTARTUP";
		public const string CTEPOST="CTEPOST";
		
		public const string CTREPLY="CTREPLY";
		public const string CTUSERNAME="CTUSERNAME";
		
		public const string CONFIGID="CONFIGID";
		public const string INTPORT="INTPORT";
		
		public const string TESTLICENSE="TESTLICENSE";
		
		/// <summary>
		/// GROUPn and GROUPDESCn pair by the number n, which runs from 1 to 4.
		/// </summary>
		public const string GROUPDESC1="GROUPDESC1";
		public const string GROUP1="GROUP1";
		public const string GROUPDESC2="GROUPDESC2";
		public const string GROUP2="GROUP2";
		public const string GROUPDESC3="GROUPDESC3";
		public const string GROUP3="GROUP3";
		public const string GROUPDESC4="GROUPDESC4";
		public const string GROUP4="GROUP4";
		
		public const string DATEFORMAT="DATEFORMAT";
		public const string TIMEFORMAT="TIMEFORMAT";
		public const string DATEFORMATCT="DATEFORMATCT";
		public const string TIMEFORMATCT="TIMEFORMATCT";
		
		public const string CURRENTMENU="CURRENTMENU";
		
		/// <summary>
		/// MYSH1 to MYSH14 pair with MYSHDESC1 to MYSHDESC14 by their trailing number. Code that
		/// loops over them has to build the same names to stay in step.
		/// </summary>
		public const string MYSH1 = "MYSH1";
		public const string MYSH2 = "MYSH2";
		public const string MYSH3 = "MYSH3";
		public const string MYSH4 = "MYSH4";
		public const string MYSH5 = "MYSH5";
		public const string MYSH6 = "MYSH6";
		public const string MYSH7 = "MYSH7";
		public const string MYSH8 = "MYSH8";
		public const string MYSH9 = "MYSH9";
		public const string MYSH10 = "MYSH10";
		public const string MYSH11 = "MYSH11";
		public const string MYSH12 = "MYSH12";
		public const string MYSH13 = "MYSH13";
		public const string MYSH14 = "MYSH14";
		
		public const string MYSHDESC1 = "MYSHDESC1";
		public const string MYSHDESC2 = "MYSHDESC2";
		public const string MYSHDESC3 = "MYSHDESC3";
		public const string MYSHDESC4 = "MYSHDESC4";
		public const string MYSHDESC5 = "MYSHDESC5";
		public const string MYSHDESC6 = "MYSHDESC6";
		public const string MYSHDESC7 = "MYSHDESC7";
		public const string MYSHDESC8 = "MYSHDESC8";
		public const string MYSHDESC9 = "MYSHDESC9";
		public const string MYSHDESC10 = "MYSHDESC10";
		public const string MYSHDESC11 = "MYSHDESC11";
		public const string MYSHDESC12 = "MYSHDESC12";
		public const string MYSHDESC13 = "MYSHDESC13";
		public const string MYSHDESC14 = "MYSHDESC14";
		
		public const string MEXAVSLDTMF="MEXAVSLDTMF";
		public const string DTMFAVSL="DTMFAVSL";
		
		
		public const string MYLICID="MYLICID";
		public const string MYMOBNR="MYMOBNR";
        public const string RESELLERURL="RESELLERURL";
		
		public const string SHAREONOFF="SHAREONOFF";
		public const string SHAREPREFIX="SHAREPREFIX";
		
		public const string PHONESTATGEN="PHONESTATGEN";
		public const string PHONESTATSILENT="PHONESTATSILENT";
		
		public const string LOCATIONON="LOCATIONON";
		public const string CTLOCATION="CTLOCATION";
		
		public const string GPSINTERVAL="GPSINTERVAL";
		public const string CTISIP="CTISIP";
		
		public const string GPSLAT="GPSLAT";
		public const string GPSLONG="GPSLONG";
		
		public const string MFACEBOOKURL="MFACEBOOKURL";
		public const string CYBEBEXMURL="CYBEBEXMURL";
		public const string HELPURL="HELPURL";
		public const string MYCYBEBEXURL="MYCYBEBEXURL";
		public const string USEOPERATORMEX="USEOPERATORMEX";
		
		public const string HIDDENPREFIX="HIDDENPREFIX";
		public const string LOCATIONPREC="LOCATIONPREC";
		
		public const string LOCATIONBG="LOCATIONBG";
		public const string TWINSTAT="TWINSTAT";
		public const string BTSTAT="BTSTAT";
		public const string HIDNRSTAT="HIDNRSTAT";
		public const string SPSTAT="SPSTAT";
		
		public const string CTSTATUSDATA="CTSTATUSDATA";
		
		/// <summary>
		/// GetCTPort chooses between CTPORT and CTSSLPORT by reading the CTUSESSL flag, so these
		/// three keys are read together.
		/// </summary>
		public const string CTURL="CTURL";
		public const string CTPORT="CTPORT";
		public const string CTSSLPORT = "CTSSLPORT";
		public const string CTUSESSL="CTUSESSL";
		public const string CTPASSWORD="CTPASSWORD";
		
		public const string CTADDONS="CTADDONS";
		public const string IPCALLTHROUGH = "IPCALLTHROUGH";
		public const string IPCALLTHRDATA="IPCALLTHRDATA";
		public const string CALLBACKDATA="CALLBACKDATA";
		public const string CALLBACKSUPPORTED="CALLBACKSUPPORTED";
		public const string TRANSFERSUPPORTED="TRANSFERSUPPORTED";
		public const string CONNECTORTWINNINGSUPPORTED="CONNECTORTWINNINGSUPPORTED";
		
		public const string CTMYGROUP="CTMYGROUP";
		public const string CTVIEWGROUPS="CTVIEWGROUPS";
		public const string CTVIEWGROUP="CTVIEWGROUP";
		public const string CTTILEDATA="CTTILEDATA";
		public const string CTXTILEDATA="CTXTILEDATA";
		public const string CTTOASTMESSAGE="CTTOASTMESSAGE";
		public const string CTCHATDATA="CTCHATDATA";
		public const string CTREMOVECHAT="CTREMOVECHAT";
		
		public const string SENDBATSTAT="SENDBATSTAT";
		
		public const string CTGETCHATS="CTGETCHATS";
		
		public const string ADMIN="ADMIN";
		public const string CTCHATMSGRECEIVED="CTCHATMSGRECEIVED";
		
		public const string MOVSHAKES="MOVSHAKES";
		public const string MOVAMPL="MOVAMPL";
		public const string MOVPAUSE="MOVPAUSE";
		public const string PROMPTDIALING="PROMPTDIALING";
		
		public const string SENDCLIENTINFO="SENDCLIENTINFO";
		public const string NEWVERSIONINFO="NEWVERSIONINFO";
		public const string SETTINGSLOCKED="SETTINGSLOCKED";
		
		public const string CTNETWDATA="CTNETWDATA";
		public const string CTNETWCOV="CTNETWCOV";
		public const string CTONWIFI="CTONWIFI";
		public const string SENDPROFSTAT="SENDPROFSTAT";
		
		public const string ANKN2="ANKN2";
		public const string MOBILENUMBER="MOBILENUMBER";
		public const string STARREPL="STARREPL";
		public const string HASHREPL="HASHREPL";
		public const string DOIPHONEDTMFREPL="DOIPHONEDTMFREPL";
		public const string COMBINEDCONN="COMBINEDCONN";
		
		public const string PBXUSED="PBXUSED";
		
		public const string CTCOLLEGUESETTINGS="CTCOLLEGUESETTINGS";
		public const string CTCOLLEGFAVPARA="CTCOLLEGFAVPARA";
		
		public const string CTEDITMESSAGEGROUPS="CTEDITMESSAGEGROUPS";
		
		public const string LICENSEVERSION="LICENSEVERSION";
		
		public const string CTSTATSRVPARA="CTSTATSRVPARA";
		
		public const string CTORMOVDATA="CTORMOVDATA";
		public const string DEVORMANDOWN="DEVORMANDOWN";
		public const string DEVORSHAKE="DEVORSHAKE";
		public const string DEVORUPDOWN="DEVORUPDOWN";
		public const string DEVORUPUP="DEVORUPUP";
		
		public const string DEVPORTRAIT="DEVPORTRAIT";
		public const string DEVLANDLEFT="DEVLANDLEFT";
		public const string DEVLANDRIGHT="DEVLANDRIGHT";
		public const string DEVPORTRAITDOWN="DEVPORTRAITDOWN";
		
		public const string MDHS="MDHS";
		public const string MDFS="MDFS";
		public const string MDHT="MDHT";
		public const string MDFT="MDFT";
		
		public const string CHECKEARPHONEPLUGIN="CHECKEARPHONEPLUGIN";
		
		public const string CTDIALAPP="CTDIALAPP";
		
		public const string CTNETSSID="CTNETSSID";
		public const string CTNETBSSID="CTNETBSSID";
		public const string SENDNETINFO="SENDNETINFO";
		
		public const string CTDIALDESKDATA="CTDIALDESKDATA";
		
		public const string CTSYSFNAME="CTSYSFNAME";
		
		public const string INSTALLNAME="INSTALLNAME";
		
		public const string SHOWRESELLERURL="SHOWRESELLERURL";
		
		
		
		public const string SHOWRESELLERINFO="SHOWRESELLERINFO";
		public const string RESELLERCOMPANY="RESELLERCOMPANY";
		public const string RESELLERCONTACT="RESELLERCONTACT";
		public const string RESELLEREMAIL="RESELLEREMAIL";
		public const string RESELLERPHONE="RESELLERPHONE";
		public const string RESELLERID="RESELLERID";
		public const string RESELLERPIC="RESELLERPIC";
		public const string SPLASHSPIC="SPLASHSPIC";
		
		public const string ADVANCEDVIEW="ADVANCEDVIEW";
		public const string NATIVE="NATIVE";
		public const string USEKEYPAD="USEKEYPAD";
		
		public const string SENSORINBACKGROUND="SENSORINBACKGROUND";
		
		public const string MGROUPS="MGROUPS";
		
		public const string CTGETPEOPLE="CTGETPEOPLE";
		public const string CTADDTOFAVOURITES="CTADDTOFAVOURITES";
		public const string CTSTOPMONITORINGSEARCH="CTSTOPMONITORINGSEARCH";


		public const string MISSEDCALLSREAD="MISSEDCALLSREAD";
		public const string CTREMOVEFROMFAVOURITES="CTREMOVEFROMFAVOURITES";
		public const string CTCREATEMG="CTCREATEMG";
		public const string CTUPDATEMG="CTUPDATEMG";	
		public const string CTDELETEMG="CTDELETEMG";
		
		public const string CTREMOVEPRESENCE="CTREMOVEPRESENCE";
		
		public const string CTSETPRESENCE="CTSETPRESENCE";
		public const string CTGETCALLLOG="CTGETCALLLOG";
		
		/// <summary>
		/// FormatHtmlstring and LightThemeForWeb both read this flag, so one setting drives both
		/// the HTML colours and the theme word handed to web content.
		/// </summary>
		public const string LIGHTTHEME="LIGHTTHEME";

		/// <summary>
		/// The value is used exactly as written, so any key saved earlier under this string is
		/// found only if the spelling stays the same.
		/// </summary>
		public const string SECONDTILEBEAHVIOUR="SECONDTILEBEAHVIOUR";
		public const string USERTITLE="USERTITLE";
		
		public const string CTSETMOODTEXT="CTSETMOODTEXT";
		public const string CTPINMESSAGE="CTPINMESSAGE";
		
		public const string MAPVIEWTYPE="MAPVIEWTYPE";
		
		public const string MCBMACHINENAME="MCBMACHINENAME";
		
		public const string FORWARDTOVOICEMAILONPRES="FORWARDTOVOICEMAILONPRES";
		
		public const string SEARCHDELIMITER="SEARCHDELIMITER";
		public const string TWINNINGCONF="TWINNINGCONF";
		
	
		public const string MOBACDGROUP="MOBACDGROUP";
		
		public const string USESVOICEMAIL="USESVOICEMAIL";
		
		public const string DELETEUSERPIC="DELETEUSERPIC";
		public const string ACDGROUPINFO="ACDGROUPINFO";
		public const string CTBLUETOOTHDATA="CTBLUETOOTHDATA";
		public const string SENDBLUETOOTHINFO="SENDBLUETOOTHINFO";
		public const string TABORDER="TABORDER";
        
		public const string CTGETACDGROUPS="CTGETACDGROUPS";
		public const string CTGETUSERSTAT="CTGETUSERSTAT";
		
		public const string FASTDIALENABLED="FASTDIALENABLED";
		public const string PRESENCEINACTIONBAR="PRESENCEINACTIONBAR";
		
		public const string HIDEINFOTEXTMENU="HIDEINFOTEXTMENU";
		public const string HIDEDIALINGNUMBER="HIDEDIALINGNUMBER";
		public const string SIZELIMITVIDEOMB="SIZELIMITVIDEOMB";
		public const string SIZELIMITPICMB="SIZELIMITPICMB";
		public const string SIZELIMITAUDIOMB="SIZELIMITAUDIOMB";
		public const string NOTIFICATIONSOUND="NOTIFICATIONSOUND";
		public const string FIELDTRIAL="FIELDTRIAL";
		public const string MEXDIALINGTYPE="MEXDIALINGTYPE";
		public const string DIALFROMDESKPHONEENABLED="DIALFROMDESKPHONEENABLED";
		public const string DIALFROMMOBILEENABLED="DIALFROMMOBILEENABLED";
		
		public const string CTENDMEETINGDATA="CTENDMEETINGDATA";
		public const string CTPOSTPONEMEETINGDATA="CTPOSTPONEMEETINGDATA";
		public const string MEETINGPROLONGMINUTES="MEETINGPROLONGMINUTES";
		
		public const string MSOUNDON="MSOUNDON";
		public const string CUSTOMDIALINTENT="CUSTOMDIALINTENT";
		public const string CTGETCALLER="CTGETCALLER";
		public const string INCOMINGCALLERURL="INCOMINGCALLERURL";
		
		public const string CUSTOMERMAINNUMBER="CUSTOMERMAINNUMBER";

		/// <summary>
		/// DoIncomingCallerPopup reads EXTINCCALLUSE for numbers longer than the IS length and
		/// INTINCALLUSE for all other numbers.
		/// </summary>
		public const string EXTINCCALLUSE="EXTINCCALLUSE";
		public const string INTINCALLUSE="INTINCALLUSE";
		public const string USEEXTENSIONASFASTDIAL="USEEXTENSIONASFASTDIAL";

		public const string EXTENSIONDDI="EXTENSIONDDI";
		public const string ENDCUSTOMERID="ENDCUSTOMERID";

		public const string DEPARTMENTID="DEPARTMENTID";
		public const string ENDCUSTOMERNAME="ENDCUSTOMERNAME";

		public const string CTPARAMS="CTPARAMS";

		public const string OPNETWORKCOUNTRYISO="OPNETWORKCOUNTRYISO";
		public const string OPSIMCOUNTRYISO="OPSIMCOUNTRYISO";
		public const string OPCELLLOCATIONGPSLAT="OPCELLLOCATIONGPSLAT";
		public const string OPCELLLOCATIONGPSLON="OPCELLLOCATIONGPSLON";
		public const string OPLINE1NUMBER="OPLINE1NUMBER";
		public const string OPNETWORKTYPE="OPNETWORKTYPE";
		public const string OPPHONETYPE="OPPHONETYPE";
		public const string OPSIMSERIAL="OPSIMSERIAL";
		public const string OPSIMSUBSCRIBERID="OPSIMSUBSCRIBERID";
		public const string OPVOICEMAILNUMBER="OPVOICEMAILNUMBER";
		public const string ROAMINGSTAT="ROAMINGSTAT";

		public const string LICENSETYPE="LICENSETYPE";
		public const string LICENSETYPEDESC="LICENSETYPEDESC";
		/// <summary>
		/// Read by runLocationInHighResBackground each time that property is accessed.
		/// </summary>
		public const string LOCATIONHIGHBACK="LOCATIONHIGHBACK";

		public const string LOCALIMEI="LOCALIMEI";
		public const string MAPPROVIDER="MAPPROVIDER";

		public const string CTEMERGENCY="CTEMERGENCY";
		public const string CTPBXDTMF="CTPBXDTMF";
		public const string CTSENDWHENDIALEMERGENCY="CTSENDWHENDIALEMERGENCY";

		public const string CTDIALFROMMOBILEPHONE="CTDIALFROMMOBILEPHONE";
		public const string CTEXTENDLONEWORKERSESS="CTEXTENDLONEWORKERSESS";
		public const string CTENDLONEWORKERSESS="CTENDLONEWORKERSESS";
		public const string CTCRLONEWORKERSESS="CTCRLONEWORKERSESS";
		public const string CTLONEWORKERCHECKIN="CTLONEWORKERCHECKIN";
		public const string CTLONEWORKERCHECKOUT="CTLONEWORKERCHECKOUT";

		public const string INCOMINGPOPUP="INCOMINGPOPUP";

		public const string BUNDLEVERSION1="BUNDLEVERSION1";
		public const string BUNDLEVERSION2="BUNDLEVERSION2";
		public const string OSSYSVERSION="OSSYSVERSION";

		public const string SETINOFFICEDATA="SETINOFFICEDATA";

		public const string INOFFICEQIKRULEID="INOFFICEQIKRULEID";
		public const string OUTOFOFFICEQIKRULEID="OUTOFOFFICEQIKRULEID";

		public const string MOTHERSTATUSESHIDDENINMENU="MOTHERSTATUSESHIDDENINMENU";
		public const string MOTHERSTATUSESHIDDENONHOMEPAGE="MOTHERSTATUSESHIDDENONHOMEPAGE";


		public const string PBXCONNECTORENABLED="PBXCONNECTORENABLED";
		/// <summary>
		/// Unlike most keys, this one is internal, so it is visible only inside this assembly.
		/// </summary>
		internal const string PBXCONNECTORID="PBXCONNECTORID";

		public const string CTVIEWVOICEMAIL="CTVIEWVOICEMAIL";
		public const string CTSETVOICEMAILDOWNLOADED="CTSETVOICEMAILDOWNLOADED";
		public const string CTSETVOICEMAILREAD="CTSETVOICEMAILREAD";
		public const string CTDELETEVOICEMAIL="CTDELETEVOICEMAIL";

		/// <summary>
		/// Also internal, so it can be used only within this assembly.
		/// </summary>
		internal const string LANTMATERISKIKT="LANTMATERISKIKT";

		/// <summary>
		/// Unlike the upper-case keys around them, these two values are mixed case and are used
		/// exactly as written.
		/// </summary>
		public const string OfficeStartminute="OfficeStartminute";
		public const string OfficeStarthour="OfficeStarthour";
		public const string VOICEMAILFILESSUPPORTED="VOICEMAILFILESSUPPORTED";

		public const string CTLOCATIONMANAGERDATA="CTLOCATIONMANAGERDATA";
		public const string CTSTATUSMANAGERDATA="CTSTATUSMANAGERDATA";

		public const string CTMODULESERVERLICENSE="CTMODULESERVERLICENSE";
		
		public const string CTSETSESSIONSTATE="CTSETSESSIONSTATE";
		public const string CTSETACTIVESESSION="CTSETACTIVESESSION";
		public const string CTSETSESSIONUSERSTATE="CTSETSESSIONUSERSTATE";


		public const string PTTTYPE="PTTTYPE";
		public const string CTAUDIOPORT="CTAUDIOPORT";
		public const string CTAUDIOPORTSSL="CTAUDIOPORTSSL";
		public const string PTTMETERS="PTTMETERS";
		public const string CURRENTALARMPROFILE = "CURRENTALARMPROFILE";
		public const string OVERRIDEDISAINT= "OVERRIDEDISAINT";

		#endregion
		#region Properties

		/// <summary>
		/// Backing field for inLoneWorkerSession. It starts false and is only held in memory;
		/// nothing in this class persists it.
		/// </summary>
		private static bool _inLoneWorkerSession=false;
		/// <summary>
		/// Reads the setting again on every get instead of caching it, so a change to the stored
		/// value takes effect at the next read.
		/// </summary>
		public static Boolean runLocationInHighResBackground
		{
			get
			{
				return StringExtensions.GetConfBool(LOCATIONHIGHBACK);
			}
		}
		/// <summary>
		/// Plain wrapper over _inLoneWorkerSession with no checks, so any caller can switch the
		/// flag either way.
		/// </summary>
		public static bool inLoneWorkerSession
		{
			get { return _inLoneWorkerSession; }
			set
			{
				_inLoneWorkerSession = value;
			}
		}

		#endregion

		/// <summary>
		/// Handler that InACallButtonCalled forwards to. It stays null until some other code
		/// assigns it.
		/// </summary>
		public static InACallButtonCallBack HandleInACallButtonCallBack;

		/// <summary>
		/// Passes v to the handler if one is registered and otherwise does nothing, so callers
		/// never have to check for null themselves.
		/// </summary>
		internal static void InACallButtonCalled(int v)
		{
			if (ConfClass.HandleInACallButtonCallBack != null)
			{
				ConfClass.HandleInACallButtonCallBack(v);
			}
		}

		/// <summary>
		/// Handler for changes in headphone connection. It is null until assigned.
		/// </summary>
		public static HeadPhonesPlugged HeadPhonesPluggedEvent;
		/// <summary>
		/// Raises HeadPhonesPluggedEvent with the plugged-in flag. With no handler assigned the
		/// call is silently ignored.
		/// </summary>
		public static void TriggerheadPhonesPluggedAction(Boolean pluggedin)
		{
			if (ConfClass.HeadPhonesPluggedEvent != null)
			{
				ConfClass.HeadPhonesPluggedEvent(pluggedin);
			}
		}
        /// <summary>
        /// The added callback accepts a server certificate only when SslPolicyErrors is None.
        /// Because it uses +=, each call to Initialize adds another identical delegate rather than
        /// replacing the earlier one.
        /// </summary>
        public static void Initialize()
        {
            System.Net.ServicePointManager.ServerCertificateValidationCallback += new System.Net.Security.RemoteCertificateValidationCallback((sender, certificate, chain, errors) => errors == System.Net.Security.SslPolicyErrors.None);
        }

		/// <summary>
		/// Keeps DateTime's default value until something assigns it. FirstTimeStart treats that
		/// default year as earlier than the current year and returns true.
		/// </summary>
		public static DateTime enteredbackgroundmode;


		/// <summary>
		/// Callback hook that starts as null until assigned elsewhere.
		/// </summary>
		public static HandleOkToEditQik HandleOkToEditQikCallBack;
		/// <summary>
		/// &amp;&amp; binds tighter than ||, so the null check on myuserstatus guards only the
		/// dialing test. The result is true when the DeviceData session flag is set, or when a
		/// status exists whose dialing value converts to 2.
		/// </summary>
		public static Boolean InACall
		{
			get
			{
				return DeviceData.InTwillioSession || StatusDataHandler.myuserstatus != null && StatusDataHandler.myuserstatus.dialing.ToInt() == 2;
			}

		}

		/// <summary>
		/// Finds a menu with the same first argument 3 in both branches; only the boolean differs
		/// between login and logout. resp is filled on every path, and the method returns true only
		/// when HandleReq answered with the exact string "OK".
		/// </summary>
		public static Boolean LoginLogoutAllICD(Boolean login, ref String resp)
		{
			GartaTec.ClientMenu.menu menu = null;

			if (login)
			{
				menu = GartaTec.LoadMenu.GetMenuByMotherStat(3, false, 0, 0);
			}
			else
			{
				menu = GartaTec.LoadMenu.GetMenuByMotherStat(3, true, 0, 0);
			}


			if (menu != null)
			{
				// Runs before HandleReq, so the request is handled after the form item inputs have
				// been cleared.
				ClearFormItemInputs();
				resp = HandleRequest.HandleReq(ref menu, false, false, false, false);
				if (!resp.Equals("OK"))
				{
					return false;
				}
				return true;
			}
			else
			{
				// If no menu matches, this fixed message goes back through resp and no request is
				// sent.
				resp = ("No Group commands found");
				return false;
			}

		}


		/// <summary>
		/// Shared menu set with a public setter. Any code may replace it, and nothing in this class
		/// fills it.
		/// </summary>
		public static ArrayOfMenus Presmenu { get; set; }

		/// <summary>
		/// Callback hook that starts as null until assigned elsewhere.
		/// </summary>
		public static HandleReqWebViewBackDelegate2 HandleWebViewCallBack2;

		/// <summary>
		/// Maps one keypad symbol to a tone resource name: a digit d gives "dtmf" followed by d,
		/// "#" gives "dtmfb" and "s" gives "dtmfs". Every other input returns String.Empty,
		/// including "*", multi-character strings and null, because a null string matches no case.
		/// For example, "7" gives "dtmf7".
		/// </summary>
		public static String SoundFileFromNumber(String number)
		{
			switch (number)
			{
				case "#":
					return "dtmfb";
				case "0":
					return "dtmf0";
				case "1":
					return "dtmf1";
				case "2":
					return "dtmf2";
				case "3":
					return "dtmf3";
				case "4":
					return "dtmf4";
				case "5":
					return "dtmf5";
				case "6":
					return "dtmf6";
				case "7":
					return "dtmf7";
				case "8":
					return "dtmf8";
				case "9":
					return "dtmf9";
				case "s":
					return "dtmfs";
			}

			return String.Empty;
		}

		/// <summary>
		/// Splits url on the protocol string for this OS version and keeps only the text between
		/// the first and second occurrences. That text is then split on ':' into cmd. For example,
		/// with protocol P, "xPa:b" sets cmd to ["a","b"] and returns true. On false, cmd is left
		/// as the caller passed it.
		/// </summary>
		public static Boolean GetCybebexCommand(int osversion, String url, ref String[] cmd)
		{
			if (!String.IsNullOrWhiteSpace(url))
			{
				String[] parts = url.Split(new String[] { ClientStartupCommands.GetProtocol(osversion) }, StringSplitOptions.None);
				if (parts.Length > 1)
				{
					cmd = parts[1].Split(':');
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Returns false for null or blank numbers without reading any settings. The IS setting
		/// sets the threshold: with IS equal to 4, "1234" uses INTINCALLUSE and "5551234" uses
		/// EXTINCCALLUSE, because only a length greater than IS counts as external.
		/// </summary>
		public static Boolean DoIncomingCallerPopup(String number)
		{
			if (String.IsNullOrWhiteSpace(number))
			{
				return false;
			}
			int internallength = StringExtensions.GetConfInt(IS);
			if (number.Length > internallength)
			{
				return StringExtensions.GetConfBool(EXTINCCALLUSE);
			}
			return StringExtensions.GetConfBool(INTINCALLUSE);
		}

		/// <summary>
		/// The colours are hex digits without '#', because this method adds the '#'. The output
		/// leaves a span, body and html open, so it must be followed by GetHtmlEnd, which closes
		/// them in reverse order. Images are sized to fontsize in pixels so they line up with the
		/// text.
		/// </summary>
		public static String GetHtmlStart(String fontname, int fontsize, String backgroundhexcolor, String foregroundhexcolor)
		{
			return "<html style=\"height:100%;\"><body style=\"height:100%;background-color: #" + backgroundhexcolor
				+ "\"><style>img { height: " + fontsize
				+ "px;display:inline-block;margin-bottom:-2px;}</style><span style=\"height:100%;color: #" + foregroundhexcolor
				+ "; font-family: " + fontname
				+ "; font-size: " + fontsize + ";\" >";
		}

		public static String GetHtmlEnd()
		{
			return "</span></body></html>";
		}

		/// <summary>
		/// Wraps html between GetHtmlStart and GetHtmlEnd. The LIGHTTHEME flag is passed to
		/// GetHexColor together with index 2 for the background colour and index 7 for the
		/// foreground colour.
		/// </summary>
		public static String FormatHtmlstring(String html, String fontname, int fontsize)
		{
			String backgroundcolor = GetHexColor(StringExtensions.GetConfBool(LIGHTTHEME), 2);
			String foregroundcolor = GetHexColor(StringExtensions.GetConfBool(LIGHTTHEME), 7);
			return GetHtmlStart(fontname, fontsize, backgroundcolor, foregroundcolor) + html + GetHtmlEnd();
		}

		/// <summary>
		/// Returns only "light" or "dark", depending on the LIGHTTHEME flag.
		/// </summary>
		public static String LightThemeForWeb()
		{
			if (StringExtensions.GetConfBool(LIGHTTHEME))
			{
				return "light";
			}
			return "dark";
		}

		public static Boolean IsDialingPBX(String phonenumber)
		{
			return false;
		}

		/// <summary>
		/// Returns 0 when more than 60 seconds have passed since enteredbackgroundstate, and 1
		/// otherwise. For example, 90 seconds gives 0, while exactly 60 seconds or a time in the
		/// future gives 1.
		/// </summary>
		public static int NoPictureAtLogin(DateTime enteredbackgroundstate)
		{
			if ((DateTime.Now - enteredbackgroundstate).TotalSeconds > 60)
			{
				return 0;
			}
			return 1;
		}

		/// <summary>
		/// Compares only calendar years. A default DateTime gives true, and so does a timestamp
		/// from late in the previous year, even if it is only minutes old.
		/// </summary>
		public static Boolean FirstTimeStart(DateTime enteredbackgroundstate)
		{
			if (enteredbackgroundstate.Year < DateTime.Now.Year)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Picks CTSSLPORT when CTUSESSL is set and CTPORT otherwise, so the two port settings must
		/// stay consistent with the SSL flag.
		/// </summary>
		public static int GetCTPort()
		{
			if (GetConfBool(CTUSESSL))
			{
				return GetConfInt(CTSSLPORT);
			}
			return GetConfInt(CTPORT);
		}

		/// <summary>
		/// Shared status objects with no initial value in this class. They stay null until other
		/// code assigns them.
		/// </summary>
		public static DeviceStatusBox devicebox;
		public static DialingBox dialingbox;
		public static UserStatusBox userstatusbox;
		public static List<StatusBox> statusboxes;
		public static String myuserid;
		public static String myuserid2;

		/// <summary>
		/// String fields with no initializer, so each is null until assigned elsewhere.
		/// </summary>
		public static String ctsetpresence;
		public static String ctremovepresence;
		public static String ctnetworkinfo;
		public static String ctorientationmove;
		public static String ctlocation;
		public static String ctgetpeople;
		public static String addtofavourites;
		public static String missedcallsread;
		public static String removefromfavourites;
		public static String getcallog;
		public static String ctmess;
		public static String cttile;
		public static String cttilex;
		public static String cttoast;
		public static String ctgetchats;

		/// <summary>
		/// Shared flag that starts false. Any code may set it, and nothing here resets it.
		/// </summary>
		public static bool backupcmd = false;

		public static bool PresRemove = false;

		/// <summary>
		/// A single shared XmlReader slot. Whoever assigns it owns the reader, because this class
		/// never disposes it.
		/// </summary>
		public static XmlReader reader;

		/// <summary>
		/// Key strings like those in the region above: the value must match the stored name
		/// exactly.
		/// </summary>
		public const string DIALHISTORY = "DIALHISTORY";

		public const string NOTIFYSETTINGS = "NOTIFYSETTINGS";
		public const string GROUPSETTINGS = "GROUPSETTINGS";


		
		public const String CURRENTACCOUNTINDEX = "CURRENTACCOUNTINDEX";
		
		public const string ANDROIDVERSION = "ANDROIDVERSION";
		public const string WEBDATAUPDATEDFROMWEB = "WEBDATAUPDATEDFROMWEB";

		public static MainFunctions mainfunctions;
		public static bool chatting = false;

		public static DialCallBack dialcallback;
		public static bool triggernewdownloadfromregistration = false;
		
		/// <summary>
		/// Running byte counters with no locking here, so concurrent updates from several threads
		/// can interleave.
		/// </summary>
		public static long SentBytes;
		
		public static long GetBytes;

		/// <summary>
		/// Set to local time when the class is first initialized, not when the program starts.
		/// </summary>
		public static DateTime bytesdate = DateTime.Now;
		
		public static OrientationMovementCallbackDebug orcallback;

		

		/// <summary>
		/// -1 is the starting value for chatgroup and osid. onlinebackup starts from
		/// MobComm.MOBCOnline and infotextbackup from "offline".
		/// </summary>
		public static int chatgroup = -1;
		public static int onlinebackup = MobComm.MOBCOnline;
		public static String infotextbackup = "offline";
		public static int messwaiting = 0;
		public static int wifi = 0;
		public static int wifibackup = 0;
		public static int networkcov = 0;
		public static int networkcoveragebackup = 0;
		public static bool systemmenu = false;
		public static bool reloadsystemmenu = true;
		public static int osid = -1;
		

		/// <summary>
		/// Latitude and longitude are kept as strings and start empty until a position is stored.
		/// </summary>
		public static string gpslatval = "";
		public static string gpslongval = "";
		
		public static AddAttachmentThumbnail addattachmentcallback;
		public static bool Network_DataEnabled = false;
		public static bool Network_DataRoaming = false;
		/// <summary>
		/// A mutable static rather than a const, so code can change it at run time and every reader
		/// sees the change.
		/// </summary>
		public static string BLOCDIALCHAR = "*";
		public static bool cellularallowsvoiceoverip = false;
		public static string currentchatuser = "";

		/// <summary>
		/// Plain shared fields with default values: false for the bools and null for the list and
		/// string.
		/// </summary>
		public static bool INSTALLED;
		public static List<AcdGroup> myacdgroups;
		public static bool dialling;
		public static bool doingiphanvisning;
		public static string txtRemoteHost;

		#region commandresults
		/// <summary>
		/// Storage for a command result. It is null until a command fills it.
		/// </summary>
		public static ArrayOfCallogItems missedcalls;
		#endregion
		/// <summary>
		/// The session currently in use. Any code can replace it, and it starts as null.
		/// </summary>
		public static MSession activeSession;

        /// <summary>
        /// Public despite the leading underscore, so any code can read or replace the geofence set
        /// directly.
        /// </summary>
        public static GeoFences _mygeofences;
        public static List<MessageGroup> messagegroups;
        public static object currentcallpic;
        public static bool online = false;
        public static GartaTec.ClientMenu.menu currentmenu;


		/// <summary>
		/// Callback hooks that start as null. Code that invokes them needs its own null check,
		/// because no trigger method exists for them here.
		/// </summary>
		public static RefreshMapLayersCallBack onRefreshMapLayersCallBack;
        
		public static ReDrawGuiCallBack onRedrawGuiCallBack;
		
		public static LocationConfigCallBack onLocationConfigCallBack;
		
		public static ServerRefreshCallBack onServerRefreshCallBack;

		public static LarmProfileChanged onLarmProfileChanged;
		
		/// <summary>
		/// Public static flag that any code may set. It defaults to false.
		/// </summary>
		public static bool _CurrentSearchUsersActive;


		/// <summary>
		/// Callback hooks that start as null until assigned elsewhere.
		/// </summary>
		public static GotProgramNameCallBack onProgramName;
		public static GotResellerData onResellerData;
		
		public static InitProgressCallBack initcallback;
    }

}
