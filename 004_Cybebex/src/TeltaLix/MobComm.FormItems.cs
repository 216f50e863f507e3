/*
 * Holds MobComm's shared code tables and a few helpers that turn those codes into text or image
 * names. The tables are integer and string constants for form items, presence, dialing, battery,
 * sound profiles, user and group kinds, PBX models, server commands and icon names, plus small
 * data holders. The formitem constructor picks a label, a hint and input limits from a
 * formitemtypes code. ServerCmdString keeps a list of ServerCmdObject parameters keyed by name.
 * The image helpers choose a file extension from an Osversion code. The presence helpers let an
 * Offhook or Ringing dial state override the availability code, and they choose wording either
 * through StringExtensions.translate keys or through hard-coded strings selected by LanguageIso
 * codes.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Collections.Specialized;
using Cybebex;

namespace TeltaLix
{
    public partial class MobComm
    {
        public partial class formitem
        {
            /// <summary>
            /// Builds a form item from its item type code. The id, value, itemtypeid and infotipid
            /// arguments are stored first. The switch then fills name, desc, the four varinp limits
            /// and varlangname for the types it handles. Every limit is kept as a string, so a
            /// caller that needs numbers must parse them. For example, a TEXT_INPUT item built with
            /// an empty varinplength ends up with a length of "30", a minimum length of "1", and
            /// "0" for both maxval and minval.
            /// </summary>
            public formitem(int id, int itemtypeid, string value, string infotipid, string name = "", string varinplength = "", string varlangname = "")
            {
                this.id = id;
                this.value = value;
                this.itemtypeid = itemtypeid;
                this.infotipid = infotipid;

                // The limits follow two patterns. The free-text types TEXT_INPUT and CHATTEXT set
                // both maxval and minval to "0". The phone, presence, group and user types set
                // minval to "1" with a maxval of six or nine nines. CTGROUPS is the exception: it
                // pairs maxval "0" with minval "1".
                switch (this.itemtypeid)
                {
                    // Here the varinplength argument is copied into the field before the empty
                    // test. A length supplied by the caller, such as "50", is therefore kept,
                    // while an empty argument is replaced by the default "30".
                    case formitemtypes.TEXT_INPUT:
                        this.name = "Textitem";
                        this.desc = "Enter text";
                        this.varinplength = varinplength;
                        if (this.varinplength.Equals(""))
                        {
                            this.varinplength = "30";
                        }
                        this.varinpmaxval = "0";
                        this.varinpminlength = "1";
                        this.varinpminval = "0";
                        this.varlangname = varlangname;
                        break;
                    case formitemtypes.PHONENUMBER_INPUT:
                        this.name = "Phonenumberitem";
                        this.desc = "Enter phonenumber";
                        if (this.varinplength.Equals(""))
                        {
                            this.varinplength = "30";
                        }
                        this.varinpmaxval = "999999999";
                        this.varinpminlength = "1";
                        this.varinpminval = "1";
                        this.varlangname = varlangname;
                        break;
                    // PRECENSESUBTYPES is spelled exactly as declared in formitemtypes and has the
                    // value 26. It is a different code from formitemtypes.PRESENCESUBTYPE (35),
                    // which has no case in this switch.
                    case formitemtypes.PRECENSESUBTYPES:
                        this.name = "Presencenumberitem";
                        this.desc = "Choose Presencetype";
                        if (this.varinplength.Equals(""))
                        {
                            this.varinplength = "20";
                        }
                        this.varinpmaxval = "999999999";
                        this.varinpminlength = "1";
                        this.varinpminval = "1";
                        this.varlangname = varlangname;
                        break;
                    // CHATTEXT gets the largest default length, "200". The other types with a
                    // default use 20 or 30 for text and presence, and 6 or 10 for the group and
                    // user pickers.
                    case formitemtypes.CHATTEXT:
                        this.name = "ChatText";
                        this.desc = "Enter chatmessage";
                        if (this.varinplength.Equals(""))
                        {
                            this.varinplength = "200";
                        }
                        this.varinpmaxval = "0";
                        this.varinpminlength = "1";
                        this.varinpminval = "0";
                        this.varlangname = varlangname;
                        break;
                    // GROUPNUMBERS sets the length to "6" with no empty test, so the varinplength
                    // argument has no effect for this type. Its maxval "999999" has the same six
                    // digits.
                    case formitemtypes.GROUPNUMBERS:
                        this.name = "Groups";
                        this.desc = "Select groups";
                        this.varinplength = "6";
                        this.varinpmaxval = "999999";
                        this.varinpminlength = "1";
                        this.varinpminval = "1";
                        this.varlangname = varlangname;
                        break;
                    // GROUPNUMBER (15) uses the same six-character length and "999999" range as
                    // GROUPNUMBERS (25), but applies its "6" only through the empty test.
                    case formitemtypes.GROUPNUMBER:
                        this.name = "Group";
                        this.desc = "Select group";
                        if (varinplength.Equals(""))
                        {
                            this.varinplength = "6";
                        }
                        this.varinpmaxval = "999999";
                        this.varinpminlength = "1";
                        this.varinpminval = "1";
                        this.varlangname = varlangname;
                        break;
                    // CTUSERS (22) and CTGROUPS (21) share the labelling style "Select User" and
                    // "Select Group". Their defaults differ: CTUSERS uses length "10" with a
                    // nine-digit maxval, while CTGROUPS uses "20" with maxval "0".
                    case formitemtypes.CTUSERS:
                        this.name = "Ctusers";
                        this.desc = "Select User";
                        if (varinplength.Equals(""))
                        {
                            this.varinplength = "10";
                        }
                        this.varinpmaxval = "999999999";
                        this.varinpminlength = "1";
                        this.varinpminval = "1";
                        this.varlangname = varlangname;
                        break;
                    case formitemtypes.CTGROUPS:
                        this.name = "Ct groups";
                        this.desc = "Select Group";
                        if (this.varinplength.Equals(""))
                        {
                            this.varinplength = "20";
                        }
                        this.varinpmaxval = "0";
                        this.varinpminlength = "1";
                        this.varinpminval = "1";
                        this.varlangname = varlangname;
                        break;
                    // These codes, including the bare literal 24 that has no constant in
                    // formitemtypes, leave name, desc, the varinp limits and varlangname
                    // untouched. The same holds for any code not listed in the switch, such as
                    // DATE_INPUT. Only the four fields assigned before the switch are set by the
                    // constructor for them.
                    case formitemtypes.CTLOCATION:
                    case 24:
                    case formitemtypes.DIALINGTYPES:
                    case formitemtypes.SECONDTILEBEAHVIOUR:
                        break;
                }
            }
        }

        /// <summary>
        /// Plain record describing one form item type: its id, type, name, javainputtype and fdesc.
        /// It is a different class from the lower-case formitemtypes constant table below, and C#
        /// tells the two apart only by letter case.
        /// </summary>
        public class Formitemtypes
        {
            public int id;
            public string type;
            public string name;
            public string javainputtype;
            public string fdesc;
        }

        /// <summary>
        /// Numeric form item type codes that the formitem constructor switches on. The values run
        /// from 1 to 36 with no constant for 24.
        /// </summary>
        public class formitemtypes
        {
            public const int TEXT_INPUT = 1;
            public const int DATE_INPUT = 2;
            public const int TIME_INPUT = 3;
            public const int CONTACT_NUMBER_INPUT = 4;
            public const int ITEM_LIST = 5;
            public const int FILE = 6;
            public const int CHECKBOX = 7;
            public const int EXTENSIONLIST = 8;
            public const int DEBUG_INPUT = 9;
            public const int NUMBER_INPUT = 10;
            public const int PHONENUMBER_INPUT = 11;
            public const int EXTENSIONNUMBER_INPUT = 12;
            public const int EXTENSION_INPUT = 13;
            public const int TEXT_INPUT_MENUINP = 14;
            public const int GROUPNUMBER = 15;
            public const int MYFUNCTIONS = 16;
            public const int PASSWORD = 17;
            public const int STATUSDATA = 18;
            public const int PHONESTATE = 19;
            public const int GPSPRECISION = 20;
            public const int CTGROUPS = 21;
            public const int CTUSERS = 22;
            public const int CTLOCATION = 23;
            
            public const int GROUPNUMBERS = 25;
            public const int PRECENSESUBTYPES = 26;
            public const int DIALINGTYPES = 27;
            public const int SECONDTILEBEAHVIOUR = 28;
            public const int CHATTEXT = 29;
            public const int CAMERA = 30;
            public const int SOUND = 31;
            public const int ABSENTFUNCTIONS = 32;
            public const int MENUICON = 33;
            public const int CHECKBOXCUSTOMMENU = 34;
            public const int PRESENCESUBTYPE = 35;
            public const int USECUSTOMPRESTEXT = 36;
        }

        /// <summary>
        /// Pairs a user id with an extension, both held as strings.
        /// </summary>
        public class CybebexUser
        {
            public string Userid;
            public string Extension;
        }

        /// <summary>
        /// Roaming state codes. NotAvailable (0) is kept separate from an explicit off (1) and on
        /// (2).
        /// </summary>
        public class RoamingTypes
        {
            public const int NotAvailable = 0;
            public const int RoamingOff = 1;
            public const int RoamingOn = 2;
        }

        /// <summary>
        /// Maps server type codes to CT system name strings.
        /// </summary>
        public static class SystemToClientConfig {

            /// <summary>
            /// A servertype of 0 or 5 gives "8020I", and 1 gives "MOBCTMOND". Any other value, for
            /// example 3, matches no case and returns the empty string the variable started with.
            /// </summary>
            public static String GetClientCTSystem(int pbxid,int servertype)
            {
                String ctsystem = "";
                switch (servertype)
                {
                    case 0:
                    case 5:
                        ctsystem = "8020I";
                        break;
                    case 1:
                        ctsystem = "MOBCTMOND";
                        break;

                }
                return ctsystem;
             
            }
        }

        /// <summary>
        /// Holds one user's push target: user id, push URL and OS id, all as strings.
        /// </summary>
        public class GroupToast
        {
          public String userid;
          public String pushurl;
          public String osid;
        }
        
        /// <summary>
        /// Pairs a numeric manufacturer id with its display name.
        /// </summary>
        public class PbxManufacturer
        {
            public int id;
            public string Name;
        }

        /// <summary>
        /// Flat record of one PBX's settings, made of a manufacturer reference, a status-support
        /// map and many plain int and string fields.
        /// </summary>
        public class Pbx
        {
            public PbxManufacturer manufacturer;
            public int id;
            /// <summary>
            /// The keys are int arrays, which the default equality comparer matches by reference. A
            /// lookup only finds an entry when given the same array instance that was stored; a new
            /// array holding the same numbers counts as a different key.
            /// </summary>
            public OrderedDictionary<int[],bool> motherstatussupport;
            public string Name;
            public string DTMF1;     
            public string IS;
            public int showaf;
            public string pbxshortname;
            public int avtal;
            public int showweb;
            public int pbsms;
            public int pbgprs;
            public int pbdtmf;
            public string pcodemask;
            public int ct;
            public int pbxdtmfdur;
            public string pbxreq;
            public int tblpbxmanid;
            public int idctipsep;
            public string ipokresponse;
            public int hasvoicemail;
            public int datetimeformat;
            public string mexnamn;
            public string ctmenuexclude;
            public string mexavsldtmf;
            public string ctimenuexclude;
        }
        
        /// <summary>
        /// One parameter of a server command. The constructor sets type, name and postvartype. The
        /// fields formconfid, index and dragstate start at the int default 0 and are only changed
        /// by direct assignment.
        /// </summary>
        public class ServerCmdObject
        {
            public int type;
            public String postvartype;
            public String name;
            public int formconfid;
            public int index;
            public int dragstate;

            public ServerCmdObject(int type, String name, String postvartype)
            {
                this.type = type;
                this.name = name;
                this.postvartype = postvartype;
            }
        }

        public class ServerCmdString
        {
            /// <summary>
            /// This field has no initializer in the class, so a list must be assigned to it before
            /// UpdateOrAdd is called.
            /// </summary>
            public List<ServerCmdObject> paras;

            /// <summary>
            /// Searches paras for the first entry whose name equals the given one, using string
            /// Equals, which is ordinal and case-sensitive. A match has its type and postvartype
            /// overwritten in place; otherwise a new ServerCmdObject is appended at the end. For
            /// example, with entries named "cmd" and "id", UpdateOrAdd(1, "id", "postvar1") changes
            /// the second entry and the count stays 2, while the name "ID" would add a third entry.
            /// </summary>
            public void UpdateOrAdd(int type, String name, String postvartype)
            {
                ServerCmdObject sobj = null;
                bool foundp = false;
                // sobj keeps the current element, so after the break it still points at the match.
                // If no element matches, sobj is left on the last element, which is why the foundp
                // flag, and not sobj, decides between add and update.
                foreach (ServerCmdObject sele in paras)
                {
                    sobj = sele;
                    if (sobj.name.Equals(name))
                    {
                        foundp = true;
                        break;
                    }
                }
                if (foundp == false)
                {
                    paras.Add(new ServerCmdObject(type, name, postvartype));
                }
                else
                {
                    // On update the existing entry keeps its formconfid, index and dragstate. The
                    // name is written back with the value it already matched.
                    sobj.name = name;
                    sobj.type= type;
                    sobj.postvartype = postvartype;
                }
            }
        }

        /// <summary>
        /// Online state codes. No constant is defined for 2.
        /// </summary>
        public class OnlineTypes
        {
            public const int Offline = 0;
            public const int Online = 1;
            public const int NotAvailable = 3;

            /// <summary>
            /// Returns the online icon name for an online code. Android and BlackBerry 10 get the
            /// bare name, and every other OS code gets ".png" appended. Only Online yields "on24";
            /// Offline, NotAvailable and any unknown code all give "off24". For example,
            /// AvailableOnlineImages(1) uses the WindowsPhone default and returns "on24.png".
            /// </summary>
            public static String AvailableOnlineImages(int online, int osversion = MobComm.Osversion.WindowsPhone)
            {
                String files;
                if (osversion == MobComm.Osversion.Android || osversion == MobComm.Osversion.Blackberry10)
                    files = "";
                else
                    files = ".png";
               switch (online)
               {
                  case OnlineTypes.Online:
                        return "on24" + files;
                  case OnlineTypes.Offline:
                        return "off24" + files;
                  case OnlineTypes.NotAvailable:
                        return "off24" + files;
                  default:
                       return "off24" + files;
               }
            }

        }

        /// <summary>
        /// Phone line state codes. AvailableTypes reads them as the dialmode argument of
        /// AvailableTypeImages and the dialingtype argument of AvailableDesc.
        /// </summary>
        public class DialingTypes
        {
            public const int Unknown = 0;
            public const int Onhook = 1;
            public const int Offhook = 2;
            public const int Ringing = 3;

            /// <summary>
            /// Builds a status line for a line state, starting from name if it is not blank or
            /// whitespace. Offhook and Ringing append a translated state word, then the dialing
            /// name and number when those are not blank. For example, name "Desk", Offhook, no
            /// dialing name and number "200" give "Desk", a space, the translation of
            /// "genonoffhook", then " 200". Onhook appends its translated word, Unknown returns the
            /// empty string, and any other code returns the name as it stands.
            /// </summary>
            public static String ToString(int dialing, String name, String dialingnumber, String dialingname)
            {
                var nameplustxt = String.Empty;
                if (!String.IsNullOrWhiteSpace(name))
                    nameplustxt = name;
                switch (dialing)
                {
                    case DialingTypes.Offhook:
                    case DialingTypes.Ringing:
                        // Offhook and Ringing share the tail that adds the other party's name and
                        // number. Only the translation key differs between them.
                        if (dialing == DialingTypes.Offhook)
                        {
                            nameplustxt += " " + StringExtensions.translate("genonoffhook");
                        }
                        else
                        {
                            nameplustxt += " " + StringExtensions.translate("incomingcall");
                        }
                        if (!String.IsNullOrWhiteSpace(dialingname))
                            nameplustxt += " " + dialingname;
                        if (!String.IsNullOrWhiteSpace(dialingnumber))
                            nameplustxt += " " + dialingnumber;
                        // The Trim removes the leading space left behind when name was blank, so
                        // in these two states the text does not start with that space.
                        nameplustxt = nameplustxt.Trim();
                        break;
                    case DialingTypes.Onhook:
                        // This branch has no Trim call. With a blank name, the result is a space
                        // followed by the translation of "genonhook".
                        nameplustxt += " " + StringExtensions.translate("genonhook");
                        break;
                    // Unknown discards the name as well and returns an empty string.
                    case DialingTypes.Unknown:
                        nameplustxt = "";
                        break;
                }
                return nameplustxt;
            }
        }


        /// <summary>
        /// Call direction codes 0 to 3, with Unknown as 0.
        /// </summary>
        public class DialingDirections
        {
            public const int Unknown = 0;
            public const int Incoming = 1;
            public const int Outgoing = 2;
            public const int Missed = 3;
        }

        /// <summary>
        /// Integer OS codes, with 3 unassigned. The image helpers in OnlineTypes and AvailableTypes
        /// compare against Android and Blackberry10 to decide whether a file extension is added.
        /// </summary>
        public static class Osversion
        {
            public const int Symbian = 1;
            public const int Blackberry = 2;
            public const int iPhone = 4;
            public const int Android = 5;
            public const int WindowsPhone = 6;
            public const int Blackberry10 = 7;
            public const int Windowsdesktop = 8;
            public const int Macdesktop = 9;

            /// <summary>
            /// Classifies an OS code as "mobiledevice" (1, 2, 4, 5, 6 and 7) or "desktopcomputer"
            /// (8 and 9). Any other code, including 0 and 3, matches no case and returns the empty
            /// string.
            /// </summary>
            public static string TypeImage(int os)
            {
                var img = "";
                switch (os)
                {
                    case Symbian:
                    case Blackberry:
                    case iPhone:
                    case Android:
                    case WindowsPhone:
                    case Blackberry10:
                        img = "mobiledevice";
                        break;
                    case Windowsdesktop:
                    case Macdesktop:
                        img = "desktopcomputer";
                        break;
                }
                return img;
            }
        }

        /// <summary>
        /// Battery level codes ordered from Critical (1) up to Full (5), with 0 for unavailable.
        /// The constants are declared from Full downward, but the numbers rise with the charge.
        /// </summary>
        public static class BatteryStatuses
        {
            public const int Unavailable = 0;
            public const int Full = 5;
            public const int MediumHigh = 4;
            public const int MediumLow = 3;
            public const int Low = 2;
            public const int Critical = 1;

            /// <summary>
            /// Collapses the five levels into four translated labels, because MediumHigh and
            /// MediumLow share "genmediumloaded". Unavailable and any out-of-range value, such as 6
            /// or -1, give the translated "genunknown".
            /// </summary>
            public static String ToString(int batstat)
            {
                switch (batstat)
                {
                    case Full:
                       return StringExtensions.translate("genfullyloaded");
                    case MediumHigh:
                    case MediumLow:
                        return StringExtensions.translate("genmediumloaded");
                    case Low:
                        return StringExtensions.translate("genlow");
                    case Critical:
                        return StringExtensions.translate("gencritical");
                    case Unavailable:
                    default:
                        return StringExtensions.translate("genunknown");
                }
            }
        }

        /// <summary>
        /// Availability codes 0 to 6 used by the two helpers below. Location (5) has no case in
        /// either helper, and AvailableEmergency (6) is handled only by the image helper.
        /// </summary>
        public class AvailableTypes
        {
            public const int NotAvailable = 0;
            public const int FullyAvailable = 1;
            public const int LoneWorkerSession = 2;
            public const int  AvailableInstMess = 3;
            public const int AvailableDTMFUser = 4;
            public const int Location = 5;
            public const int AvailableEmergency = 6;

            /// <summary>
            /// Picks an icon name for an availability state. The extension is empty for Android and
            /// BlackBerry 10, ".ico" for the code 999, and ".png" otherwise. A dialmode of Offhook
            /// or Ringing takes precedence over avtype; any other dialmode, including the default
            /// 0, falls through to the availability switch. For example, AvailableTypeImages(3,
            /// Osversion.Android) returns "available3", while adding DialingTypes.Ringing as the
            /// third argument returns "ringing_gray".
            /// </summary>
            public static String AvailableTypeImages(int avtype, int osversion = MobComm.Osversion.WindowsPhone, int dialmode = 0)
            {
                String files;
                if (osversion == MobComm.Osversion.Android || osversion == MobComm.Osversion.Blackberry10)
                    files = "";
                else if (osversion == 999)
                {
                    files = ".ico";
                }
                else
                    files = ".png";

                switch (dialmode)
                {
                    case DialingTypes.Offhook:
                        return "offhook_gray"+files;
                    case DialingTypes.Ringing:
                        return "ringing_gray" + files;
                    default:
                         switch(avtype)
                         {
                             case AvailableTypes.NotAvailable:
                                 return "available0" + files;
                             case AvailableTypes.FullyAvailable:
                                 return "available1" + files;
                             case AvailableTypes.LoneWorkerSession:
                                 return "available2" + files;
                              case AvailableTypes.AvailableInstMess:
                                 return "available3" + files;
                              case AvailableTypes.AvailableDTMFUser:
                                 // AvailableDTMFUser and AvailableEmergency use the names "user"
                                 // and "recording2", which do not follow the availableN pattern of
                                 // codes 0 to 3.
                                 return "user" + files;
                               case AvailableTypes.AvailableEmergency:
                                    return "recording2" + files;
                              // Location (5) and any unknown code return the empty string, with no
                              // extension added.
                              default:
                                 return "";
                         }
                }
            }

            /// <summary>
            /// Produces presence text in the language given by langvar. For Offhook and Ringing it
            /// puts a fixed phrase in front of the contact's name and number. For other states it
            /// returns a phrase chosen by avtype. Any langvar not listed, null included, falls to
            /// the switch's default and gets the English wording.
            /// </summary>
            public static String AvailableDesc(int avtype, String langvar, int dialingtype, String name, String number)
            {
               String avstr = "";
                // name and number are each added only when they are non-null and not blank after
                // trimming. They are appended untrimmed, so spaces inside the joined text survive
                // and only its two ends are cut by the Trim below.
                if(name != null  && !name.Trim().Equals(""))
                    avstr += name;
                if(number != null && !number.Trim().Equals(""))
                    avstr += " " + number;
                avstr = avstr.Trim();
               if (dialingtype == DialingTypes.Offhook)
               {
                   switch (langvar)
                   {
                       case LanguageIso.Danish:
                           return ("På telefonen " + avstr).Trim();
                       case LanguageIso.Dutch:
                           return ("In de telefoon " + avstr).Trim();
                       case LanguageIso.English:
                           return ("On the phone " + avstr).Trim();
                       case LanguageIso.Finish:
                           return ("Vuonna puhelin " + avstr).Trim();
                       case LanguageIso.French:
                           return ("Dans le téléphone " + avstr).Trim();
                       case LanguageIso.German:
                           return ("In der Telefonanlage " + avstr).Trim();
                       case LanguageIso.Italian:
                           return ("Nel telefono " + avstr).Trim();
                       case LanguageIso.Norwegian:
                           return ("I telefon " + avstr).Trim();
                       case LanguageIso.Portuguese:
                           return ("No telefone " + avstr).Trim();
                       case LanguageIso.Polish:
                           return ("Na telefonie " + avstr).Trim();
                       case LanguageIso.Russian:
                           return ("В телефонной " +avstr).Trim();
                       case LanguageIso.Spanish:
                           return ("En el teléfono " + avstr).Trim();
                       case LanguageIso.Swedish:
                           return ("I telefon " + avstr).Trim();
                       default:
                           return ("On the phone " + avstr).Trim();
                   }
               }
               else if (dialingtype == DialingTypes.Ringing)
               {
                   switch (langvar)
                   {
                       case LanguageIso.Danish:
                           return ("Telefonen ringer " + avstr).Trim();
                       case LanguageIso.Dutch:
                           return ("De telefoon gaat " + avstr).Trim();
                       case LanguageIso.English:
                           return ("The phone rings " + avstr).Trim();
                       case LanguageIso.Finish:
                           return ("Puhelin soi " + avstr).Trim();
                       case LanguageIso.French:
                           return ("Le téléphone sonne " + avstr).Trim();
                       case LanguageIso.German:
                           return ("Das Telefon klingelt " + avstr).Trim();
                       case LanguageIso.Italian:
                           return ("Il telefono squilla " + avstr).Trim();
                       case LanguageIso.Norwegian:
                           return ("Telefonen ringer " + avstr).Trim();
                        case LanguageIso.Polish:
                           return ("Telefon dzwoni " + avstr).Trim(); 
                       case LanguageIso.Portuguese:
                           return ("O telefone toca " + avstr).Trim();
                       case LanguageIso.Russian:
                           return ("Звонит телефон " + avstr).Trim();
                       case LanguageIso.Spanish:
                           return ("Suena el teléfono " + avstr).Trim();
                       case LanguageIso.Swedish:
                           return ("Telefonen ringer " + avstr).Trim();
                       default:
                           return ("The phone rings " + avstr).Trim();
                   }
               }
               else
               {
                   // In this branch only avtype and langvar decide the text; the avstr built from
                   // name and number above is not part of the result.
                   switch (avtype)
                   {
                       case AvailableTypes.NotAvailable:
                           switch (langvar)
                           {
                               case LanguageIso.Danish:
                                   return "Vil ikke forstyrres";
                               case LanguageIso.Dutch:
                                   return "Niet storen";
                               case LanguageIso.English:
                                   return "Do Not Disturb";
                               case LanguageIso.Finish:
                                   return "Älä häiritse";
                               case LanguageIso.French:
                                   return "Ne pas déranger";
                               case LanguageIso.German:
                                   return "Nicht stören";
                               case LanguageIso.Italian:
                                   return "Non disturbare";
                               case LanguageIso.Norwegian:
                                   return "Ikke forstyrr";
                               case LanguageIso.Portuguese:
                                   return "Não perturbe";
                               case LanguageIso.Russian:
                                   return "Не беспокоить";
                               case LanguageIso.Spanish:
                                   return "No molestar";
                               case LanguageIso.Swedish:
                                   return "Stör Ej";
                               case LanguageIso.Polish:
                                   return "Nie przeszkadzać";
                               default:
                                   return "Do Not Disturb";
                           }
                       case AvailableTypes.FullyAvailable:
                           switch (langvar)
                           {
                               case LanguageIso.Danish:
                                   return "Tilgængelig";
                               case LanguageIso.Dutch:
                                   return "Available";
                               case LanguageIso.English:
                                   return "Available";
                               case LanguageIso.Finish:
                                   return "Saatavissa";
                               case LanguageIso.French:
                                   return "Disponible";
                               case LanguageIso.German:
                                   return "Verfügbar";
                               case LanguageIso.Italian:
                                   return "Disponibile";
                               case LanguageIso.Norwegian:
                                   return "Tilgjengelig";
                               case LanguageIso.Portuguese:
                                   return "Tisponível";
                               case LanguageIso.Russian:
                                   return "доступный";
                               case LanguageIso.Spanish:
                                   return "Disponible";
                               case LanguageIso.Swedish:
                                   return "Tillgänglig";
                               case LanguageIso.Polish:
                                   return "Dostępny";
                               default:
                                   return "Available";
                           }
                       case AvailableTypes.LoneWorkerSession:
                           switch (langvar)
                           {
                               case LanguageIso.Danish:
                                   return "I Ensomme-arbejdstager session";
                               case LanguageIso.Dutch:
                                   return "In Alleinarbeitseinsatz sessie";
                               case LanguageIso.English:
                                   return "In Lone-worker session";
                               case LanguageIso.Finish:
                                   return "Vuonna yksinäinen työntekijä session";
                               case LanguageIso.French:
                                   return "En session de travailleur isolé";
                               case LanguageIso.German:
                                   return "In Alleenwerkersessie session";
                               case LanguageIso.Italian:
                                   return "In sede di lavoro da solo";
                               case LanguageIso.Norwegian:
                                   return "I ensom arbeidstaker sesjon";
                               case LanguageIso.Portuguese:
                                   return "Na sessão de trabalhador solitário";
                               case LanguageIso.Russian:
                                   return "В одинокой сессии рабочий";
                               case LanguageIso.Spanish:
                                   return "En sesión de trabajador solitario";
                               case LanguageIso.Swedish:
                                   return "I Ensamarbetar-session";
                               case LanguageIso.Polish:
                                   return "W samotnego pracownika sesji";
                               default:
                                   return "In Lone-worker session";
                           }
                       case AvailableTypes.AvailableInstMess:
                           switch (langvar)
                           {
                               case LanguageIso.Danish:
                                   return "Optaget";
                               case LanguageIso.Dutch:
                                   return "Bezig";
                               case LanguageIso.English:
                                   return "Busy";
                               case LanguageIso.Finish:
                                   return "Kiireinen";
                               case LanguageIso.French:
                                   return "Actif";
                               case LanguageIso.German:
                                   return "Beschäftig";
                               case LanguageIso.Italian:
                                   return "Occupato";
                               case LanguageIso.Norwegian:
                                   return "Opptatt";
                               case LanguageIso.Portuguese:
                                   return "Ocupado";
                               case LanguageIso.Russian:
                                   return "занято";
                               case LanguageIso.Spanish:
                                   return "Ocupado";
                               case LanguageIso.Swedish:
                                   return "Upptagen";
                               case LanguageIso.Polish:
                                   return "Zajęty";
                               default:
                                   return "Busy";
                           }
                       // AvailableDTMFUser uses the "Unavailable" wording.
                       case AvailableTypes.AvailableDTMFUser:
                           switch (langvar)
                           {
                               case LanguageIso.Danish:
                                   return "Utilgængelig";
                               case LanguageIso.Dutch:
                                   return "Niet beschikbaar";
                               case LanguageIso.English:
                                   return "Unavailable";
                               case LanguageIso.Finish:
                                   return "Poissa";
                               case LanguageIso.French:
                                   return "Indisponible";
                               case LanguageIso.German:
                                   return "Nicht verfügbar";
                               case LanguageIso.Italian:
                                   return "Non disponibile";
                               case LanguageIso.Norwegian:
                                   return "Utilgjengelig";
                               case LanguageIso.Portuguese:
                                   return "Indisponível";
                               case LanguageIso.Russian:
                                   return "Недоступные";
                               case LanguageIso.Spanish:
                                   return "Indisponible";
                               case LanguageIso.Swedish:
                                   return "Ej tillgänglig";
                               case LanguageIso.Polish:
                                   return "Niedostępne";
                               default:
                                   return "Unavailable";
                           }
                       // Location (5), AvailableEmergency (6) and any other code return the
                       // English "Unknown" whatever langvar holds.
                       default:
                           return "Unknown";
                   }
               }
            }

        }

        /// <summary>
        /// Sound profile codes 0 to 5, with Unavailable as 0.
        /// </summary>
        public static class PhoneSoundProfiles
        {
            public const int Unavailable = 0;
            public const int Normal = 1;
            public const int Silent = 2;
            public const int Meeting = 3;
            public const int Outdoor = 4;
            public const int Pager = 5;

            /// <summary>
            /// Reduces the profiles to two labels. Normal gets "soundprofnormal", and Silent,
            /// Meeting, Outdoor and Pager all get "soundprofsilent". Unavailable and unknown codes
            /// return String.Empty rather than a translated "unknown" as BatteryStatuses.ToString
            /// does.
            /// </summary>
            public static String ToString(int type)
            {
                switch (type)
                {
                    case Normal:
                        return StringExtensions.translate("soundprofnormal");
                    case Silent:
                    case Meeting:
                    case Outdoor:
                    case Pager:
                        return StringExtensions.translate("soundprofsilent");
                    case Unavailable:
                    default:
                        return String.Empty;
                }
            }

        }

        public static partial class CybebexUserTypes
        {
            public const int UNKNOWN = 0;
            public const int CYBEBEX = 1;
            public const int DEVICE = 2;
            public const int PHONEBOOK = 3;
            public const int EXTERNAL = 4;
            public const int DTMFME = 5;
            public const int GEOFENCE = 6;
            public const int CYBEBEXMULTIPLE = 7;
            public const int GEOITEM = 8;
            public const int JSONGEOITEM = 9;

            /// <summary>
            /// CYBEBEX and CYBEBEXMULTIPLE share one label. DTMFME, GEOFENCE and the geo item
            /// types fall through to the translated "unknown".
            /// </summary>
            public static String ToString(int type)
            {
                // UNKNOWN (0) and any code above 9 also reach the shared default.
                switch (type)
                {
                    case CYBEBEX:
                    case CYBEBEXMULTIPLE:
                        return StringExtensions.translate("usertypecybebex");
                    case DEVICE:
                        return StringExtensions.translate("usertypedevice");
                    case PHONEBOOK:
                        return StringExtensions.translate("usertypephonebook");
                    case EXTERNAL:
                        return StringExtensions.translate("usertypeexternal");
                    case UNKNOWN:
                    default:
                        return StringExtensions.translate("genunknown");
                }
            }

        }

        /// <summary>
        /// Attachment transfer state codes, with 0 for stopped.
        /// </summary>
        public static class AttachmentSocketStatus
        {
            public const int Stopped = 0;
            public const int Receiving = 1;
            public const int Sending = 2;
        }

        /// <summary>
        /// Bluetooth device state codes 0 to 3, with Unavailable as 0.
        /// </summary>
        public static class BlueToothDeviceStates
        {
            public const int Unavailable = 0;
            public const int Connected = 1;
            public const int Disconnected = 2;
            public const int DisconnectRequested = 3;
        }

        public static class CallLogFilter
        {
            public const int All = 0;
            public const int Missed = 1;
            public const int Outgoing = 2;
            public const int Incoming = 3;
            public const int NoAnswer = 4;
        }

        public static class ClientRuntimeEnvironments
        {
            public const int STORE = 0;
            public const int ADHOC = 1;
            public const int RELEASE = 2;
            public const int DEBUG = 3;
        }

        /// <summary>
        /// Single-character command codes. OpenWebPage and ShowWebPage both hold 'z', so a received
        /// 'z' cannot tell the two apart, and one switch on a char cannot list both as case labels.
        /// Every other command has its own letter or digit from '1' to '9'.
        /// </summary>
        public static class Commands
        {
            /// <summary>
            /// Nothing is the space character, which differs from every letter and digit code in
            /// this table.
            /// </summary>
            public const Char Nothing = ' ';
            public const Char StartMex = 's';
            public const Char Webview = 'r';
            public const Char DtmfHangup = 'h';
            public const char DtmfOngoing = 'g';
            public const char DtmfNotHangup = 'a';
            public const char DebugOnOff = 'd';
            public const char Register = 'f';
            public const char StopMex = 'e';
            public const char OpenWebPage = 'z';
            public const char TestConnection = 't';
            public const char GetAllConfigData = 'i';
            public const char GetSpecConfval = 'k';
            public const char UpdateConfig = 'u';
            public const char SwitchConfig = 'j';
            public const char Minimize = 'm';
            public const char Call = 'c';
            public const char GetIMEI = 'l';
            public const char Maximize = 'v';
            public const char EndMenuObject = 'x';
            public const char SaveConfig = 'y';
            public const char EditConfig = 'b';
            public const char SendLogdata = 'o';
            public const char About = 'p';
            public const char ShowLogfile = 'q';
            public const char SendSms = 'n';
            public const char ShowWebPage = 'z';
            public const char Hangupcall = '1';
            public const char SystemLoginOut = '2';
            public const char DtmfHangupRemove = '3';
            public const char SendSmsRemove = '4';
            public const char IPEvvorio = '5';
            public const char IPEvvorioRemove = '6';
            public const char Totalview = '7';
            public const char StoreLogdataSD = '8';
            public const char CallNumberHangup = 'w';
            public const char CallNumberHangupRemove = '9';
        }

        /// <summary>
        /// Do-not-disturb states as text values "ON" and "OFF", plus UNKNOWN.
        /// </summary>
        public static class DNDSTATES
        {
            public const string UNKNOWN = "";
            public const string ON = "ON";
            public const string OFF = "OFF";
        }

        /// <summary>
        /// Display names for device platforms, as plain strings.
        /// </summary>
        public static class Devices
        {
            public const string ANDROID = "Android";
            public const string UNKNOWN = "Unknown";
            public const string IPHONE = "iPhone";
            public const string WINDOWSPHONE = "Windows Phone";
            public const string BLACKBERRY = "Blackberry";
            public const string SYMBIAN = "Symbian";
        }

        /// <summary>
        /// Codes for the way a call is placed: PBX DTMF, from the desk phone, PBX callback, or
        /// Twilio.
        /// </summary>
        public static class DialingWays
        {
            public const int PBXDtmf = 0;
            public const int PBXFromDeskPhone = 1;
            public const int PBXCallBack = 2;
            public const int Twilio = 3;
        }

        /// <summary>
        /// Forwarding subtype codes 0 to 5, with None as 0.
        /// </summary>
        public static class FORWARDINGSUBTYPE
        {
            public const int None = 0;
            public const int Dontdisturb = 1;
            public const int Busy = 2;
            public const int BusyNoAnswer = 3;
            public const int NoAnswer = 4;
            public const int AllCalls = 5;
        }

        /// <summary>
        /// Forwarding type codes 0 to 8, with None as 0, in a table separate from
        /// FORWARDINGSUBTYPE.
        /// </summary>
        public static class FORWARDINGTYPE
        {
            public const int None = 0;
            public const int All = 1;
            public const int Extern = 2;
            public const int Intern = 3;
            public const int Perm = 4;
            public const int Voicemail = 5;
            public const int Huntgroup = 6;
            public const int Telefonist = 7;
            public const int DndAllCalls = 8;
        }

        /// <summary>
        /// Group scope codes whose numbers match NotifyParams: 0, then 1 for all and 2 for
        /// specific.
        /// </summary>
        public static class GROUPTYPE
        {
            public const int None = 0;
            public const int All = 1;
            public const int Specific = 2;
        }

        /// <summary>
        /// Geofence crossing codes: 0 for leaving and 1 for entering.
        /// </summary>
        public static class GeoFenceStatus
        {
            public const int LeavedGeoFence = 0;
            public const int EnteredGeoFence = 1;

        }

        /// <summary>
        /// Hidden-number setting codes, following the same Unavailable 0, On 1, Off 2 pattern as
        /// MobileTwinnings.
        /// </summary>
        public static class HiddenNumbers
        {
            public const int Unavailable = 0;
            public const int On = 1;
            public const int Off = 2;
        }

        /// <summary>
        /// Icon resource names, each constant holding its own identifier as text. The one exception
        /// is inx, whose value is "in": in is a C# keyword and cannot serve as a field name without
        /// an @ prefix.
        /// </summary>
        public static class IconNames
        {
            public const string available0 = "available0";
            public const string available1 = "available1";
            public const string available3 = "available3";
            public const string bat0 = "bat0";
            public const string bat1 = "bat1";
            public const string bat2 = "bat2";
            public const string bat3 = "bat3";
            public const string batcritical = "batcritical";
            public const string batfull = "batfull";
            public const string bortrest24 = "bortrest24";
            public const string call = "call";
            public const string callog = "callog";
            public const string clear = "clear";
            public const string colleguesintnr = "colleguesintnr";
            public const string conference = "conference";
            public const string contacts = "contacts";
            public const string ctserver = "ctserver";
            public const string egendef = "egendef";
            public const string exit2_64 = "exit2_64";
            public const string GreenMex = "GreenMex";
            public const string hanvisa24 = "hanvisa24";
            public const string hidden = "hidden";
            public const string hiddenoff = "hiddenoff";
            public const string hiddenprivat = "hiddenprivat";
            public const string inx = "in";
            public const string info = "info";
            public const string konference24 = "konference24";
            public const string lunch24 = "lunch24";
            public const string me_small = "me_small";
            public const string me = "me";
            public const string meeting = "meeting";
            public const string minimera24 = "minimera24";
            public const string nr0 = "nr0";
            public const string nr0plus = "nr0plus";
            public const string nr1 = "nr1";
            public const string nr2 = "nr2";
            public const string nr3 = "nr3";
            public const string nr4 = "nr4";
            public const string nr5 = "nr5";
            public const string nr6 = "nr6";
            public const string nr7 = "nr7";
            public const string nr8 = "nr8";
            public const string nr9 = "nr9";
            public const string off24 = "off24";
            public const string offhook = "offhook";
            public const string on24 = "on24";
            public const string onhook = "onhook";
            public const string ringing = "ringing";
            public const string personal = "personal";
            public const string position = "position";
            public const string privat = "privat";
            public const string profnormal = "profnormal";
            public const string profsilent = "profsilent";
            public const string RedMex = "RedMex";
            public const string rostbrevlada24 = "rostbrevlada24";
            public const string rostdbrevlada24 = "rostdbrevlada24";
            public const string save = "save";
            public const string semester24 = "semester24";
            public const string sjuk24 = "sjuk24";
            public const string systemphone24 = "systemphone24";
            public const string taborthanvisning24 = "taborthanvisning24";
            public const string tillbakaden24 = "tillbakaden24";
            public const string tillbakakl24 = "tillbakakl24";
            public const string twinningoff = "twinningoff";
            public const string twinningon = "twinningon";
            public const string upptagen24 = "upptagen24";
            public const string user = "user";
            public const string ute24 = "ute24";
            public const string vab24 = "vab24";
            public const string vidarekoppling24 = "vidarekoppling24";
            public const string WhiteMex = "WhiteMex";
        }

        /// <summary>
        /// Office presence codes, with Unknown as 0.
        /// </summary>
        public static class InOfficeStatus
        {
            public const int Unknown = 0;
            public const int InOffice = 1;
            public const int OutOfOffice = 2;
        }

        /// <summary>
        /// Two-letter ISO 639-1 language codes that AvailableTypes.AvailableDesc compares against
        /// its langvar argument.
        /// </summary>
        public static class LanguageIso
        {
            public const string Unknown = "";
            public const string Danish = "da";
            public const string Dutch = "nl";
            public const string English = "en";
            public const string Finish = "fi";
            public const string French = "fr";
            public const string German = "de";
            public const string Norwegian = "no";
            public const string Italian = "it";
            public const string Spanish = "es";
            public const string Swedish = "sv";
            public const string Portuguese = "pt";
            public const string Russian = "ru";
            public const string Polish = "pl";
        }

        /// <summary>
        /// Serializer choice: 0 for XML and 1 for JSON.
        /// </summary>
        public static class MSerializerType
        {
            public const int XML = 0;
            public const int JSON = 1;
        }

        /// <summary>
        /// User role category codes 0 to 3.
        /// </summary>
        public static class MUserRoleCategories
        {
            public const int GeneralOffice = 0;
            public const int HuntingTeam = 1;
            public const int LoneWorker = 2;
            public const int PTTSession = 3;
        }

        /// <summary>
        /// Message delivery status codes, with separate values for finished states (Received,
        /// Sent), in-progress states (Receiving, Sending), the two failures and CollegueReceived.
        /// </summary>
        public static class MessageDistStatus
        {
            public const int Unknown = 0;
            public const int Received = 1;
            public const int Sent = 2;
            public const int Receiving = 3;
            public const int Sending = 4;
            public const int FailedSend = 5;
            public const int FailedRetrieve = 6;
            public const int CollegueReceived = 7;
        }

        /// <summary>
        /// Two-value enum; by default numbering Me is 0 and You is 1.
        /// </summary>
        public enum MessageSide 
        {
            Me,
            You
        };

        public static class MobilTwinningConf
        {
            public const int NotNown = 0;
            public const int Desktop_Extension = 1;
            public const int Virtual_Extension = 2;
            public const int ICDG_based = 3;
        }

        public static class MobileTwinnings
        {
            public const int Unavailable = 0;
            public const int On = 1;
            public const int Off = 2;
        }

        /// <summary>
        /// Group kind codes 0 to 11, with Unset as 0.
        /// </summary>
        public static class CybebexGroupTypes
        {
            public const int Unset = 0;
            public const int MCBDepartment = 1;
            public const int MCBGroup = 2;
            public const int PhoneBookGroup = 3;
            public const int MCBExternalDepartment = 4;
            public const int MCBExternalGroup = 5;
            public const int Favourites = 6;
            public const int WholePhoneBook = 7;
            public const int MessageGroup = 8;
            public const int OnlyExtensions = 9;
            public const int DTMFExtensions = 10;
            public const int ICDGroups = 11;
        }

        /// <summary>
        /// Wraps a single response string in a struct. Being a value type, it is copied whole on
        /// assignment.
        /// </summary>
        public struct CybebexInternal
        {
            public string response;
        }

        /// <summary>
        /// Message kind codes, with UNKNOWN as 0.
        /// </summary>
        public static class CybebexMessageTypes
        {
            public const int UNKNOWN = 0;
            public const int INTERNALMESSAGE = 1;
            public const int PBXVOICEMAIL = 2;
        }

        /// <summary>
        /// Sort order codes 0 to 4.
        /// </summary>
        public static class CybebexOrderTypes
        {
            public const int Name = 0;
            public const int Availability = 1;
            public const int Location = 2;
            public const int Department = 3;
            public const int LocationRow = 4;
        }

        /// <summary>
        /// Sound resource names; each value equals its constant's name.
        /// </summary>
        public static class CybebexSound
        {
            public const string cybebexshort = "cybebexshort";
            public const string cybebexlong = "cybebexlong";
            public const string cybebexalarm = "cybebexalarm";
        }

        /// <summary>
        /// Uses the same 0-to-5 scale as BatteryStatuses: 0 is unavailable, then Critical 1 up to
        /// Full 5.
        /// </summary>
        public static class NetWorkCoverage
        {
            public const int Unavailable = 0;
            public const int Full = 5;
            public const int MediumHigh = 4;
            public const int MediumLow = 3;
            public const int Low = 2;
            public const int Critical = 1;
        }

        /// <summary>
        /// Notification parameter codes 0 to 2.
        /// </summary>
        public static class NotifyParams
        {
            public const int NOTIFYPARA_REGULAR = 0;
            public const int NOTIFYPARA_GROUPS_ALL = 1;
            public const int NOTIFYPARA_GROUPS_SPECIFIC = 2;
        }

        /// <summary>
        /// String OS codes. Symbian, Blackberry, iPhone, Android and WP7 carry the same numbers as
        /// the matching Osversion ints, and "3" here is WindowsMobile6, a number Osversion leaves
        /// unassigned.
        /// </summary>
        public static class OS
        {
            public const string Unknown = "0";
            public const string Symbian = "1";
            public const string Blackberry = "2";
            public const string WindowsMobile6 = "3";
            public const string iPhone = "4";
            public const string Android = "5";
            public const string WP7 = "6";
        }

        /// <summary>
        /// PBX model ids. The numbers are not consecutive, so MAXPBXID is the largest id defined,
        /// not a count of models.
        /// </summary>
        public static class PBXIDS
        {
            public const int Panasonic_TDA = 1;
            public const int Aastra_Ascotel = 2;
            public const int Aastra_Business_Phone = 3;
            public const int Aastra_MD110 = 4;
            public const int Aastra_MXONE = 5;
            public const int LG_ipLDK_SE = 6;
            public const int Siemens_OpenScape = 10;
            public const int LG_IPECS_SE = 11;
            public const int Panasonic_TDE_NCP = 15;
            public const int Avaya_IP_Office = 19;
            public const int LG_IPECS_DK = 23;
            public const int Samsung = 24;

            /// <summary>
            /// MAXPBXID refers to Samsung by name and so equals 24. Adding a constant with a higher
            /// id does not change it.
            /// </summary>
            public const int MAXPBXID = Samsung;
        }

        /// <summary>
        /// Manufacturer ids 1 to 10.
        /// </summary>
        public static class PBXMANUFACTURERS
        {
            public const int ID_PANASONIC = 1;
            public const int ID_AASTRA = 2;
            public const int ID_LG = 3;
            public const int ID_TELIA = 4;
            public const int ID_AVAYA = 5;
            public const int ID_SIEMENS = 6;
            public const int ID_TELENOR = 7;
            public const int ID_SAMSUNG = 8;
            public const int ID_TELE2 = 9;
            public const int ID_ITEL = 10;
        }

        /// <summary>
        /// Presence subtype codes 0 to 2. They are unrelated to formitemtypes.PRESENCESUBTYPE,
        /// which is a form item type code with the value 35.
        /// </summary>
        public static class PRESENCESUBTYPE
        {
            public const int None = 0;
            public const int Informative = 1;
            public const int Busy = 2;
        }

        /// <summary>
        /// Presence kind codes: none, text or voice.
        /// </summary>
        public static class PRESENCETYPE
        {
            public const int None = 0;
            public const int Text = 1;
            public const int Voice = 2;
        }

        /// <summary>
        /// Registration mode codes. NewWay is 0 and NotSet is -1, so an int field left at its
        /// default 0 reads as NewWay rather than NotSet.
        /// </summary>
        public static class RegistrationTypes
        {
            public const int OldWay = 1;
            public const int NewWay = 0;
            public const int NotSet = -1;
        }

        /// <summary>
        /// Status category codes. Dial and Battery both hold 5, so a comparison cannot tell them
        /// apart and one switch cannot list both as case labels.
        /// </summary>
        public static class STATUSTYPE
        {
            public const int None = 0;
            public const int Presence = 1;
            public const int Forward = 2;
            public const int Group = 3;
            public const int GPS = 4;
            public const int Dial = 5;
            public const int Battery = 5;
        }

        /// <summary>
        /// Server command mode codes: DTMF, IP or SMS, with UNKNOWN as 0.
        /// </summary>
        public static class ServerCmdObjectMode
        {
            public const int UNKNOWN = 0;
            public const int DTMF = 1;
            public const int IP = 2;
            public const int SMS = 3;
        }

        /// <summary>
        /// Kind codes 0 to 4 for server command parts. Within this class the name formitem refers
        /// to the int constant, not to the formitem class.
        /// </summary>
        public static class ServerCmdObjectType
        {
            public const int text = 0;
            public const int confvar = 1;
            public const int formitem = 2;
            public const int langvaritem = 3;
            public const int empty = 4;
        }

        /// <summary>
        /// Post variable names held as strings, with notused as the empty string.
        /// </summary>
        public static class ServerCmdPostvarType
        {
            public const string notused = "";
            public const string cmd = "cmd";
            public const string postvar1 = "postvar1";
            public const string postvar2 = "postvar2";
            public const string postvar3 = "postvar3";
        }
 
    }
}
