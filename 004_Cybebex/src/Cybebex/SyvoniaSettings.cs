/*
 * Keeps the app's key/value configuration through StringExtensions.SaveConf and GetConfString.
 * CreateInitialSettings replaces AppSettings.Settings with a new dictionary, writes a long list of
 * default keys, records an Installed entry and persists everything through
 * AppSettings.StoreSettings. UpdateSettings then writes the user and license values, some of them
 * over the defaults, persists again and rebuilds the shared ICE record from the stored keys.
 * Registred and CheckSettings read the state back, and ValidateSetting checks a single value by
 * its conf name.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Graphics;
using Android.Support.V4.Widget;
using TeltaLix;

namespace Cybebex
{
    public static class SyvoniaSettings
    {
        /// <summary>
        /// Shared ICE record. It is null until UpdateICEData runs, and each later call replaces it
        /// rather than changing it in place.
        /// </summary>
        public static ICEData AIceData;

        /// <summary>
        /// Only MOBILENUMBER is checked, through MConvert.VerifyPhoneNumber; any other name passes,
        /// so ("NAME", "") returns true.
        /// </summary>
        public static bool ValidateSetting(string confname, string val)
        {
            if (confname == "MOBILENUMBER")
            {
                return GartaTec.MConvert.VerifyPhoneNumber(val);
            }
            else
            {
                return true;
            }
        }

      
        

        public static void UpdateICEData()
        {
            // A new object each time, so code still holding an older AIceData keeps seeing the old
            // values.
            AIceData = new ICEData();
            // NAME, MYMOBNR and CTEPOST are written by UpdateSettings, while PBRAND and PMODEL
            // come from CreateInitialSettings, so both methods should have run first.
            AIceData.Name = StringExtensions.GetConfString("NAME");
            AIceData.MobileNumber = StringExtensions.GetConfString("MYMOBNR");
            // No conf key feeds PersonalNumber; it is always empty.
            AIceData.PersonalNumber = "";
            AIceData.Email = StringExtensions.GetConfString("CTEPOST");
            AIceData.MobilePhoneBrand = StringExtensions.GetConfString("PBRAND");
            AIceData.MobilePhoneModel = StringExtensions.GetConfString("PMODEL");
        }
        /// <summary>
        /// Several arguments go to more than one key: mobilenumber to ANKN and MYMOBNR, imeinr to
        /// IMEI and IMEI2, licenseid to MYLICID and CTUSERNAME, resellerurl to RESELLERURL and
        /// SHOWRESELLERURL, and kommunnamn to three keys.
        /// </summary>
        public static void UpdateSettings(string imeinr, string mobilenumber, string kommunnamn, string namn, string alitisport, string alitisurl,
            string epost, string licenseid, string resellerurl, string licenseversion, string reselleremail, string resellerphone)
        {
            //defaults that should alway be set.
            StringExtensions.SaveConf("IMEI", imeinr);
            // MYMOBNR gets the same number, and it is the key Registred tests.
            StringExtensions.SaveConf("ANKN", mobilenumber);
            StringExtensions.SaveConf("IMEI2", imeinr);
            // kommunnamn also fills CTMYGROUP and CTVIEWGROUP below.
            StringExtensions.SaveConf("COMPANYNAME", kommunnamn);
            StringExtensions.SaveConf("NAME", namn);
            StringExtensions.SaveConf("CTPORT", alitisport);
            StringExtensions.SaveConf("CTURL", alitisurl);
            StringExtensions.SaveConf("CTEPOST", epost);
            StringExtensions.SaveConf("RESELLERURL", resellerurl);
            StringExtensions.SaveConf("MYLICID", licenseid);
            StringExtensions.SaveConf("MYMOBNR", mobilenumber);
            // CTUSERNAME gets the license id, the same value as MYLICID.
            StringExtensions.SaveConf("CTUSERNAME", licenseid);
            StringExtensions.SaveConf("CTMYGROUP", kommunnamn);
            StringExtensions.SaveConf("CTVIEWGROUP", kommunnamn);
            StringExtensions.SaveConf("LICENSEVERSION", licenseversion);
            StringExtensions.SaveConf("RESELLEREMAIL", reselleremail);
            StringExtensions.SaveConf("RESELLERPHONE", resellerphone);
            
            // Given the same value as RESELLERURL.
            StringExtensions.SaveConf("SHOWRESELLERURL", resellerurl);
            // These three replace the defaults from CreateInitialSettings, which writes LIGHTTHEME
            // and MSOUNDON empty and MAPVIEWTYPE as "0".
            StringExtensions.SaveConf("LIGHTTHEME", "1");
            StringExtensions.SaveConf("MAPVIEWTYPE", "Normal");
            StringExtensions.SaveConf("MSOUNDON", "1");





            // Persists before UpdateICEData runs, so the rebuilt ICE record and the stored
            // settings hold the same NAME, MYMOBNR and CTEPOST values written above.
            AppSettings.StoreSettings(ConfClass.osid, true);
            UpdateICEData();

            GartaTec.StatusDataHandler.myuserstatus = null;
            // Marks the install as done, as CreateInitialSettings also does.
            ConfClass.INSTALLED = true;

            Logging.WriteLogEntry(GartaTec.StatusDataHandler.myuserstatus.Name, 0, true);
         

        }


        /// <summary>
        /// Writes the full default key set for a new install and persists it; UpdateSettings is
        /// then expected to fill in the user values.
        /// </summary>
        public static void CreateInitialSettings()
        {


            // Any entries AppSettings.Settings held before are dropped when the property is
            // replaced by this new dictionary.
            AppSettings.Settings = new Dictionary<string, string>();
            // Every value is a string, mostly "0", "1" or "".
            StringExtensions.SaveConf("MEX", "0");
            StringExtensions.SaveConf("MEX", "0");
            StringExtensions.SaveConf("DEMO", "0");
            StringExtensions.SaveConf("DBG", "0");
            StringExtensions.SaveConf("CCODE", "46");
            StringExtensions.SaveConf("HGP", "197");


            StringExtensions.SaveConf("CLIENT", "nextG");
            StringExtensions.SaveConf("DTMF1", "0");
            StringExtensions.SaveConf("VM", "222");
            StringExtensions.SaveConf("CHECKEARPHONEPLUGIN", "0");
            StringExtensions.SaveConf("LANG", "2");
            StringExtensions.SaveConf("DTMFP", "");
            StringExtensions.SaveConf("PBXID", "9999");

            StringExtensions.SaveConf("DL", "1");
            // Unlike the other defaults, PBRAND and PMODEL are read from the running device, and
            // UpdateICEData later copies them into the ICE record.
            StringExtensions.SaveConf("PBRAND", DeviceData.Manufacturer());
            StringExtensions.SaveConf("PMODEL", DeviceData.Model());
            StringExtensions.SaveConf("PBXNAME", "Syvonia");
            StringExtensions.SaveConf("EXTURL", "0");
            StringExtensions.SaveConf("AUTOS", "0");
            StringExtensions.SaveConf("AUTOSM", "0");
            StringExtensions.SaveConf("FMINIMIZE", "0");
            StringExtensions.SaveConf("DTMFPDUR", "0");
            StringExtensions.SaveConf("HANGUPPAUSE", "0");
            StringExtensions.SaveConf("CPREFIX", "0");
            StringExtensions.SaveConf("PBXPREFIX", "0");
            StringExtensions.SaveConf("DEBUG", "0");
            StringExtensions.SaveConf("DEMO_EXPIRES_MS", "0");
            StringExtensions.SaveConf("HANGUPTYPE", "0");
            StringExtensions.SaveConf("PCODEMASK", "0");
            StringExtensions.SaveConf("PGTYPE", "0");
            StringExtensions.SaveConf("WWW", "0");
            StringExtensions.SaveConf("APIVER", "0");
            StringExtensions.SaveConf("NOTIFICATIONS", "1");
            StringExtensions.SaveConf("MAKESERVER", "");
            StringExtensions.SaveConf("IDDCODE", "0");
            StringExtensions.SaveConf("AREACODEREMOVE", "0");
            StringExtensions.SaveConf("EMERGENCYNUMBERS", "#112#11414#");
            StringExtensions.SaveConf("PROGVERSION", "0");
            StringExtensions.SaveConf("ENCRYPTEDXML", "0");
            StringExtensions.SaveConf("NATIVE", "0");
            // One of the few text defaults, next to CLIENT, CLIENTLONG, PBXNAME and INSTALLNAME.
            StringExtensions.SaveConf("CTSYSTEM", "MOBCTSTDALMOB");
            StringExtensions.SaveConf("CTDIALING", "");
            StringExtensions.SaveConf("CTHANGUP", "");
            StringExtensions.SaveConf("CTDIALTEXT", "");
            StringExtensions.SaveConf("CTREPLY", "");
            StringExtensions.SaveConf("INTPORT", "0");
            StringExtensions.SaveConf("TESTLICENSE", "0");
            StringExtensions.SaveConf("HIDDENPREFIX", "0");
            StringExtensions.SaveConf("CTPASSWORD", "0");
            StringExtensions.SaveConf("CTSTARTUP", "");

            StringExtensions.SaveConf("SHAREONOFF", "0");
            StringExtensions.SaveConf("SHAREPREFIX", "0");
            StringExtensions.SaveConf("PHONESTATGEN", "0");
            StringExtensions.SaveConf("PHONESTATSILENT", "0");
            // DL, NOTIFICATIONS, LOCATIONON and CTISIP are the only defaults in this method set to
            // "1".
            StringExtensions.SaveConf("LOCATIONON", "1");

            StringExtensions.SaveConf("CTLOCATION", "");
            StringExtensions.SaveConf("GPSINTERVAL", "0");
            // SyvoniaHelper keeps the live position in StatusDataHandler.myuserstatus.gpslat and
            // gpslong, not in these keys.
            StringExtensions.SaveConf("GPSLAT", "postvar2");
            StringExtensions.SaveConf("GPSLONG", "postvar3");
            StringExtensions.SaveConf("MFACEBOOKURL", "0");
            StringExtensions.SaveConf("CYBEBEXMURL", "0");
            StringExtensions.SaveConf("HELPURL", "0");
            StringExtensions.SaveConf("MYCYBEBEXURL", "0");
            StringExtensions.SaveConf("LOCATIONBG", "0");
            StringExtensions.SaveConf("LOCATIONPREC", "0");
            StringExtensions.SaveConf("SPSTAT", "0");
            StringExtensions.SaveConf("HIDNRSTAT", "0");
            StringExtensions.SaveConf("BTSTAT", "0");
            StringExtensions.SaveConf("TWINSTAT", "0");
            StringExtensions.SaveConf("CTISIP", "1");
            StringExtensions.SaveConf("CTSTATUSDATA", "");
            StringExtensions.SaveConf("IPCALLTHRDATA", "");
            StringExtensions.SaveConf("CTADDONS", "");
            StringExtensions.SaveConf("CTTILEDATA", "");
            StringExtensions.SaveConf("CTTOASTMESSAGE", "");
            StringExtensions.SaveConf("ADMIN", "0");
            StringExtensions.SaveConf("CTXTILEDATA", "");
            StringExtensions.SaveConf("CTCHATDATA", "");
            StringExtensions.SaveConf("CTNETWCOV", "0");
            StringExtensions.SaveConf("CTONWIFI", "0");
            StringExtensions.SaveConf("CTNETWDATA", "");
            StringExtensions.SaveConf("CTORMOVDATA", "");
            StringExtensions.SaveConf("CTGETCHATS", "0");
            StringExtensions.SaveConf("CTCHATMSGRECEIVED", "");
            StringExtensions.SaveConf("MOVSHAKES", "");
            StringExtensions.SaveConf("MOVAMPL", "0");
            StringExtensions.SaveConf("MOVPAUSE", "0");
            StringExtensions.SaveConf("SENDCLIENTINFO", "0");
            StringExtensions.SaveConf("NEWVERSIONINFO", "0");
            StringExtensions.SaveConf("DOIPHONEDTMFREPL", "0");
            StringExtensions.SaveConf("CTCOLLEGFAVPARA", "");
            StringExtensions.SaveConf("DEVORSHAKE", "0");
            StringExtensions.SaveConf("DEVORUPDOWN", "0");
            StringExtensions.SaveConf("DEVORUPUP", "0");
            StringExtensions.SaveConf("DEVPORTRAIT", "0");
            StringExtensions.SaveConf("DEVLANDLEFT", "0");
            StringExtensions.SaveConf("DEVLANDRIGHT", "0");
            StringExtensions.SaveConf("DEVPORTRAITDOWN", "0");
            StringExtensions.SaveConf("CTRINGING", "");
            StringExtensions.SaveConf("CTNETSSID", "");
            StringExtensions.SaveConf("CTNETBSSID", "0");
            StringExtensions.SaveConf("SHARECALENDAR", "0");
            StringExtensions.SaveConf("CTDIALDESKDATA", "");
            StringExtensions.SaveConf("ANKN2", "");
            // MOBILENUMBER is the one key ValidateSetting checks; its default here is "0".
            StringExtensions.SaveConf("MOBILENUMBER", "0");
            StringExtensions.SaveConf("SECONDTILEBEAHVIOUR", "0");
            StringExtensions.SaveConf("RESELLERCOMPANY", "0");
            StringExtensions.SaveConf("RESELLERCONTACT", "0");
            StringExtensions.SaveConf("ADVANCEDVIEW", "0");
            StringExtensions.SaveConf("CTEDITMESSAGEGROUPS", "0");
            StringExtensions.SaveConf("SENSORINBACKGROUND", "0");
            StringExtensions.SaveConf("MGROUPS", "0");
            StringExtensions.SaveConf("CTGETPEOPLE", "");
            StringExtensions.SaveConf("CTADDTOFAVOURITES", "");
            StringExtensions.SaveConf("CTREMOVEFROMFAVOURITES", "");
            StringExtensions.SaveConf("CTCREATEMG", "");
            StringExtensions.SaveConf("CTUPDATEMG", "");
            StringExtensions.SaveConf("CTDELETEMG", "");
            StringExtensions.SaveConf("CTREMOVEPRESENCE", "");
            StringExtensions.SaveConf("CTSETPRESENCE", "");
            StringExtensions.SaveConf("CTGETCALLLOG", "");
            // Repeats the CLIENT value.
            StringExtensions.SaveConf("CLIENTLONG", "nextG");
            StringExtensions.SaveConf("USERTITLE", "0");
            StringExtensions.SaveConf("CTSETMOODTEXT", "");
            StringExtensions.SaveConf("CTPINMESSAGE", "");
            // Written as "0" here; UpdateSettings later sets it to "Normal".
            StringExtensions.SaveConf("MAPVIEWTYPE", "0");
            StringExtensions.SaveConf("CTSSLPORT", "0");
            StringExtensions.SaveConf("MCBMACHINENAME", "");
            StringExtensions.SaveConf("SEARCHDELIMITER", "");
            StringExtensions.SaveConf("TWINNINGCONF", "0");
            StringExtensions.SaveConf("CTREMOVECHAT", "");
            StringExtensions.SaveConf("MOBACDGROUP", "");
            StringExtensions.SaveConf("DELETEUSERPIC", "");
            StringExtensions.SaveConf("ACDGROUPINFO", "");
            StringExtensions.SaveConf("CTBLUETOOTHDATA", "");
            StringExtensions.SaveConf("SENDBLUETOOTHINFO", "");
            StringExtensions.SaveConf("RESELLERID", "");
            StringExtensions.SaveConf("RESELLERPIC", "");
            StringExtensions.SaveConf("MISSEDCALLSREAD", "");
            StringExtensions.SaveConf("CTGETACDGROUPS", "");
            StringExtensions.SaveConf("CALLBACKDATA", "");
            StringExtensions.SaveConf("CALLBACKSUPPORTED", "");
            StringExtensions.SaveConf("CTGETUSERSTAT", "");
            StringExtensions.SaveConf("FASTDIALENABLED", "");
            StringExtensions.SaveConf("HIDEDIALINGNUMBER", "");
            StringExtensions.SaveConf("SIZELIMITVIDEOMB", "");
            StringExtensions.SaveConf("SIZELIMITPICMB", "");
            StringExtensions.SaveConf("SIZELIMITAUDIOMB", "");
            StringExtensions.SaveConf("NOTIFICATIONSOUND", "");
            StringExtensions.SaveConf("SPLASHSPIC", "");
            StringExtensions.SaveConf("FIELDTRIAL", "");
            StringExtensions.SaveConf("MEXDIALINGTYPE", "");
            StringExtensions.SaveConf("DIALFROMDESKPHONEENABLED", "");
            StringExtensions.SaveConf("CTENDMEETINGDATA", "");
            StringExtensions.SaveConf("CTPOSTPONEMEETINGDATA", "");
            StringExtensions.SaveConf("MEETINGPROLONGMINUTES", "");
            StringExtensions.SaveConf("CUSTOMDIALINTENT", "");
            StringExtensions.SaveConf("CTGETCALLER", "");
            StringExtensions.SaveConf("INCOMINGCALLERURL", "");
            StringExtensions.SaveConf("CTPARAMS", "");
            StringExtensions.SaveConf("LICENSETYPE", "");
            StringExtensions.SaveConf("LICENSETYPEDESC", "");
            StringExtensions.SaveConf("MAPPROVIDER", "");
            StringExtensions.SaveConf("LOCATIONHIGHBACK", "");
            StringExtensions.SaveConf("CTEMERGENCY", "");
            StringExtensions.SaveConf("CTSENDWHENDIALEMERGENCY", "");
            StringExtensions.SaveConf("INCOMINGPOPUP", "");
            StringExtensions.SaveConf("BUNDLEVERSION1", "");
            StringExtensions.SaveConf("BUNDLEVERSION2", "");
            StringExtensions.SaveConf("OSSYSVERSION", "");
            StringExtensions.SaveConf("ROAMINGSTAT", "");
            StringExtensions.SaveConf("SETINOFFICEDATA", "");
            StringExtensions.SaveConf("INOFFICEQIKRULEID", "");
            StringExtensions.SaveConf("OUTOFOFFICEQIKRULEID", "");
            StringExtensions.SaveConf("PBXCONNECTORENABLED", "");
            StringExtensions.SaveConf("CTSTOPMONITORINGSEARCH", "");
            StringExtensions.SaveConf("CTVIEWVOICEMAIL", "");
            StringExtensions.SaveConf("CTSETVOICEMAILREAD", "");
            StringExtensions.SaveConf("CTSETVOICEMAILDOWNLOADED", "");
            StringExtensions.SaveConf("CTDELETEVOICEMAIL", "");
            StringExtensions.SaveConf("CONFIGID", "");
            StringExtensions.SaveConf("CTLOCATIONMANAGERDATA", "");
            StringExtensions.SaveConf("CTSTATUSMANAGERDATA", "");
            StringExtensions.SaveConf("CTEXTENDLONEWORKERSESS", "");
            StringExtensions.SaveConf("CTENDLONEWORKERSESS", "");
            StringExtensions.SaveConf("CTCRLONEWORKERSESS", "");
            StringExtensions.SaveConf("CTLONEWORKERCHECKIN", "");
            StringExtensions.SaveConf("CTLONEWORKERCHECKOUT", "");
            StringExtensions.SaveConf("PBXCONNECTORID", "0");
            StringExtensions.SaveConf("CTDIALFROMMOBILEPHONE", "");
            StringExtensions.SaveConf("CTMODULESERVERLICENSE", "");
            StringExtensions.SaveConf("CTPBXDTMF", "");
            StringExtensions.SaveConf("CTSETSESSIONSTATE", "");
            StringExtensions.SaveConf("CTSETSESSIONUSERSTATE", "");
            StringExtensions.SaveConf("PTTTYPE", "");
            StringExtensions.SaveConf("DEVORMANDOWN", "");
            StringExtensions.SaveConf("MDHS", "");
            StringExtensions.SaveConf("MDFS", "");
            StringExtensions.SaveConf("MDHT", "");
            StringExtensions.SaveConf("MDFT", "");

            StringExtensions.SaveConf("CTSETACTIVESESSION", "");

            StringExtensions.SaveConf("CTAUDIOPORT", "");
            StringExtensions.SaveConf("CTAUDIOPORTSSL", "");
            StringExtensions.SaveConf("PTTMETERS", "");
            StringExtensions.SaveConf("LANTMATERISKIKT", "");
            StringExtensions.SaveConf("SWTBNR", "");
            StringExtensions.SaveConf("LA", "");
            StringExtensions.SaveConf("IS", "");
            StringExtensions.SaveConf("PBXVM", "");
            StringExtensions.SaveConf("PCODE", "");
            StringExtensions.SaveConf("PRECODE", "");
            StringExtensions.SaveConf("GSMNUMBER", "");
            StringExtensions.SaveConf("KONFRUMSNR", "");
            StringExtensions.SaveConf("ACCESSVM", "");
            StringExtensions.SaveConf("ACCESSKONF", "");
            // EXT1 to EXT8 pair with EXT1DESC to EXT8DESC further down, and all of them start
            // empty.
            StringExtensions.SaveConf("EXT1", "");
            StringExtensions.SaveConf("EXT2", "");
            StringExtensions.SaveConf("EXT3", "");
            StringExtensions.SaveConf("EXT4", "");
            StringExtensions.SaveConf("EXT5", "");
            StringExtensions.SaveConf("EXT6", "");
            StringExtensions.SaveConf("EXT7", "");
            StringExtensions.SaveConf("EXT8", "");
            StringExtensions.SaveConf("CTDIAL", "");
            // GROUP1 to GROUP4 and GROUPDESC1 to GROUPDESC4 start empty.
            StringExtensions.SaveConf("GROUP1", "");
            StringExtensions.SaveConf("GROUP2", "");
            StringExtensions.SaveConf("GROUP3", "");
            StringExtensions.SaveConf("GROUP4", "");
            StringExtensions.SaveConf("GROUPDESC1", "");
            StringExtensions.SaveConf("GROUPDESC2", "");
            StringExtensions.SaveConf("GROUPDESC3", "");
            StringExtensions.SaveConf("GROUPDESC4", "");
            StringExtensions.SaveConf("DATEFORMAT", "");
            StringExtensions.SaveConf("TIMEFORMAT", "");
            // MYSH1 to MYSH14 and MYSHDESC1 to MYSHDESC14 are all created empty.
            StringExtensions.SaveConf("MYSH1", "");
            StringExtensions.SaveConf("MYSH2", "");
            StringExtensions.SaveConf("MYSH3", "");
            StringExtensions.SaveConf("MYSH4", "");
            StringExtensions.SaveConf("MYSH5", "");
            StringExtensions.SaveConf("MYSH6", "");
            StringExtensions.SaveConf("MYSH7", "");
            StringExtensions.SaveConf("MYSH8", "");
            StringExtensions.SaveConf("MYSH9", "");
            StringExtensions.SaveConf("MYSH10", "");
            StringExtensions.SaveConf("MYSH11", "");
            StringExtensions.SaveConf("MYSH12", "");
            StringExtensions.SaveConf("MYSH13", "");
            StringExtensions.SaveConf("MYSH14", "");
            StringExtensions.SaveConf("MYSHDESC1", "");
            StringExtensions.SaveConf("MYSHDESC2", "");
            StringExtensions.SaveConf("MYSHDESC3", "");
            StringExtensions.SaveConf("MYSHDESC4", "");
            StringExtensions.SaveConf("MYSHDESC5", "");
            StringExtensions.SaveConf("MYSHDESC6", "");
            StringExtensions.SaveConf("MYSHDESC7", "");
            StringExtensions.SaveConf("MYSHDESC8", "");
            StringExtensions.SaveConf("MYSHDESC9", "");
            StringExtensions.SaveConf("MYSHDESC10", "");
            StringExtensions.SaveConf("MYSHDESC11", "");
            StringExtensions.SaveConf("MYSHDESC12", "");
            StringExtensions.SaveConf("MYSHDESC13", "");
            StringExtensions.SaveConf("MYSHDESC14", "");
            StringExtensions.SaveConf("EXT1DESC", "");
            StringExtensions.SaveConf("EXT2DESC", "");
            StringExtensions.SaveConf("EXT3DESC", "");
            StringExtensions.SaveConf("EXT4DESC", "");
            StringExtensions.SaveConf("EXT5DESC", "");
            StringExtensions.SaveConf("EXT6DESC", "");
            StringExtensions.SaveConf("EXT7DESC", "");
            StringExtensions.SaveConf("EXT8DESC", "");
            StringExtensions.SaveConf("STARREPL", "");
            StringExtensions.SaveConf("HASHREPL", "");
            StringExtensions.SaveConf("MEXAVSLDTMF", "");
            StringExtensions.SaveConf("DTMFAVSL", "");
            StringExtensions.SaveConf("DATEFORMATCT", "");
            StringExtensions.SaveConf("TIMEFORMATCT", "");
            StringExtensions.SaveConf("USEOPERATORMEX", "");
            StringExtensions.SaveConf("IPCALLTHROUGH", "");
            StringExtensions.SaveConf("SENDBATSTAT", "");
            StringExtensions.SaveConf("SENDPROFSTAT", "");
            StringExtensions.SaveConf("CTVIEWGROUPS", "");
            StringExtensions.SaveConf("PROMPTDIALING", "");
            StringExtensions.SaveConf("SETTINGSLOCKED", "");
            StringExtensions.SaveConf("CTCOLLEGUESETTINGS", "");
            StringExtensions.SaveConf("CTDIALAPP", "");
            StringExtensions.SaveConf("SENDNETINFO", "");
            StringExtensions.SaveConf("PBXUSED", "");
            StringExtensions.SaveConf("COMBINEDCONN", "");
            StringExtensions.SaveConf("CTSYSFNAME", "");

            // INSTALLNAME depends on the server provider current when this method runs: Aitis
            // gives the professional name, and any other provider gives the personal one.
            if (MobComm.CurrentServerProvider == ServerProvider.Aitis)
            {
                StringExtensions.SaveConf("INSTALLNAME", "Syvonia Professional");
            }
 else{
                StringExtensions.SaveConf("INSTALLNAME", "Personal");
}
            StringExtensions.SaveConf("SHOWRESELLERINFO", "");
            StringExtensions.SaveConf("CTUSESSL", "");
            StringExtensions.SaveConf("USEKEYPAD", "");
            // LIGHTTHEME and MSOUNDON (a few keys below) default to empty; UpdateSettings sets
            // both to "1".
            StringExtensions.SaveConf("LIGHTTHEME", "");
            StringExtensions.SaveConf("FORWARDTOVOICEMAILONPRES", "");
            StringExtensions.SaveConf("USESVOICEMAIL", "");
            StringExtensions.SaveConf("PRESENCEINACTIONBAR", "");
            StringExtensions.SaveConf("HIDEINFOTEXTMENU", "");
            StringExtensions.SaveConf("MSOUNDON", "");
            StringExtensions.SaveConf("CUSTOMERMAINNUMBER", "");
            StringExtensions.SaveConf("EXTINCCALLUSE", "");
            StringExtensions.SaveConf("INTINCALLUSE", "");
            StringExtensions.SaveConf("USEEXTENSIONASFASTDIAL", "");
            StringExtensions.SaveConf("EXTENSIONDDI", "");
            StringExtensions.SaveConf("ENDCUSTOMERID", "");
            StringExtensions.SaveConf("DEPARTMENTID", "");
            StringExtensions.SaveConf("ENDCUSTOMERNAME", "");
            // TABORDER is the only non-empty value in this last block of keys.
            StringExtensions.SaveConf("TABORDER", "5");
            StringExtensions.SaveConf("MOTHERSTATUSESHIDDENINMENU", "");
            StringExtensions.SaveConf("MOTHERSTATUSESHIDDENONHOMEPAGE", "");


            string sa = string.Empty;
            // Called before the StoreSetting and StoreSettings calls that follow, with the same
            // ConfClass.osid that UpdateSettings and CheckSettings use.
            AppSettings.VerifySettingsDir(ConfClass.osid);
            // The Installed flag is stored through AppSettings.StoreSetting, separately from the
            // SaveConf keys above.
            AppSettings.StoreSetting<string>("Installed", "YES", ref sa, true, true);
            // Flags the install in memory; UpdateSettings sets it again later.
            ConfClass.INSTALLED = true;
            // Persists every default written above under ConfClass.osid.
            AppSettings.StoreSettings(ConfClass.osid, true);
            
            

        }

        public static bool Registred()
        {
            // True only when MYMOBNR holds non-whitespace text. CreateInitialSettings writes no
            // MYMOBNR key into its new dictionary, so this becomes true through UpdateSettings
            // with a non-blank mobilenumber.
            return !String.IsNullOrWhiteSpace(StringExtensions.GetConfString("MYMOBNR"));
        }

        public static bool CheckSettings()
        {
            var sa = String.Empty;
             
            // Returns whatever ReloadAppSettings reports for ConfClass.osid; the message it places
            // in sa is not passed back to the caller.
            bool settingsOK = AppSettings.ReloadAppSettings(ConfClass.osid, ref sa, null);
            return settingsOK;
        }

      

        public static void CreateUser()
        {
        }
    }
}
