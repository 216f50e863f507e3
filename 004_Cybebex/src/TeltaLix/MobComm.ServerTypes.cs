/*
 * Defines the shared data types and code tables that the server, the push channel and the UI use
 * to exchange commands, messages, statuses and device state, mostly as plain fields or List
 * subclasses shaped for XmlSerializer. Incoming commands are built as ServerClientCommand, whose
 * integer constructor turns a ServerClientCmds code into two routing flags, and GetDesc gives the
 * matching display text. Status names and info keys come from ArrayOfPbxConf, and
 * ArrayOfStringLang maps a localized menu text back to a status and its command codes.
 * DeviceOrientationMovement keeps static, event-guarded orientation state that sensor readings
 * update through a debounce window. MessageCollection, CybebexDevices and
 * DeviceOrientationMovement each serialize their own updates with a lock or wait handle.
 */
using System;

using Android.Content;
using Android.Views;
using Android.Widget;
using Android.OS;
using System.Collections.Generic;
using System.Linq;
using Cybebex;

namespace TeltaLix
{
    public partial class MobComm
    {

        public partial class MessageCollection : System.Collections.Generic.List<Message>
        {

            /// <summary>
            /// Excluded from XML so that serializing the collection does not try to emit the lock
            /// object.
            /// </summary>
            [System.Xml.Serialization.XmlIgnoreAttribute]
            private readonly object SyncRoot = new object();

            /// <summary>
            /// Milliseconds GetFirstIdForGroup waits on mre_MessageCollection before scanning; it
            /// goes on scanning even when the wait times out.
            /// </summary>
            private static readonly int waittime = 4000;
            /// <summary>
            /// Serialized as an anonymous type under the root element ovmessages, holding a bare
            /// list of integers.
            /// </summary>
            [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true), System.Xml.Serialization.XmlRootAttribute("ovmessages")]
            public class MessageOvCollection : System.Collections.Generic.List<int>
            {
            }
            /// <summary>
            /// Returns the lowest chdbid among messages whose groupid equals group, or 0 when none
            /// match. Zero acts as the "nothing found yet" marker, so a message whose chdbid is 0
            /// is replaced by the next match. For example, chdbids 57, 12 and 30 in group 4 yield
            /// 12.
            /// </summary>
            public int GetFirstIdForGroup(string myuserid, int group)
            {
                int retid = 0;
                // Group 0 returns 0 at once, before taking the wait handle, so no scan or blocking
                // happens for it.
                if (group == 0)
                {
                    return retid;
                }

                // WaitOne followed by Reset makes other callers that use the same handle block
                // until Set below. The boolean result is ignored, so after 4000 ms the scan
                // proceeds anyway.
                mre_MessageCollection.WaitOne(waittime);
                mre_MessageCollection.Reset();
                foreach (var m in this)
                {
                    if (m.groupid == group)
                    {
                        // The first match seeds retid, and later matches can only lower it through
                        // Math.Min.
                        if (retid == 0)
                        {
                            retid = m.chdbid;
                        }
                        else
                        {
                            retid = Math.Min(retid, m.chdbid);
                        }
                    }

                }
                // Releases the handle so that waiting callers can continue. An exception inside
                // the loop would skip this line and leave the handle unset.
                mre_MessageCollection.Set();
                return retid;
            }
        }

        /// <summary>
        /// Integer codes for the server type. The values are not contiguous, so code must compare
        /// against these constants and not against ranges.
        /// </summary>
        public class ServerTypes
        {
            public const int NOPBX = 0;
            public const int MONDAGO = 1;
            public const int POLTYS = 3;
            public const int V8020 = 5;
        }

        /// <summary>
        /// Integer codes for where directory entries come from.
        /// </summary>
        public class DirectoryTypes
        {
            public const int INTERNAL = 0;
            public const int PBXCONNECTOR = 1;
            public const int EXCHANGE = 2;
            public const int ACTIVE_DIRECTORY = 3;
            public const int GOOGLE_DIRECORY = 4;
        }

        /// <summary>
        /// A name and value pair carried as a parameter of a server-to-client command.
        /// </summary>
        public class ServerClientCommandParameter
        {
            public String name;
            public String value;
        }

        /// <summary>
        /// Field initializers act as defaults: XmlSerializer leaves them in place when the matching
        /// element is absent from the incoming XML.
        /// </summary>
        public class CustomerConfiguration
        {
            public int USEOPERATORMEX = 0;
            public int DISCMEXEXTPRESENCE = 1;
            public int SETTINGSLOCKED = 1;
            public string SWTBNR = "";
            public string LA = "0";
            public int IS = 5;
            public string PBXVM = "500";
            public string PCODE = "";
            public string PRECODE = "*7";
        }

        /// <summary>
        /// Reason codes whose names match the two command strings in ServerServerCommand.
        /// </summary>
        public class InvalidLicenseReasons
        {
            public const int INVALIDLICENSE = 1;
            public const int INVALIDLICENSEADMINOVERRIDE = 2;
        }

        /// <summary>
        /// Command strings for the two invalid-license reasons. They differ only in their type
        /// value, and their placeholders are filled in by code outside this class.
        /// </summary>
        public class ServerServerCommand
        {
            public const String INVALIDLICENSE = "r,www.vendor.example/helpers/ipserverlicenseerror.php,*type:1#*language:{langused;*licid:%MYLICID;";
            public const String INVALIDLICENSEADMINOVERRIDE = "r,www.vendor.example/helpers/ipserverlicenseerror.php,*type:2#*language:{langused;*licid:%MYLICID;";
        }

        /// <summary>
        /// Numeric command codes carried in ServerClientCommand.sccommand. The switches in GetDesc
        /// and in the ServerClientCommand constructor are keyed on these values, so a new code
        /// needs entries in both to get a description and routing flags.
        /// </summary>
        public static class ServerClientCmds
        {
            public const int DONOTHING = 0;
            public const int REQUESTNEWPUSHURL = 1;
            public const int SETPBXACDGROUPS = 2;
            public const int SETCTGROUPS = 3;
            public const int SHOWCHATMESS = 4;
            public const int SHOWPBXVOICEMAILMESS = 5;
            public const int SHOWCOLLEGUE = 6;
            public const int SHOWMESSAGE = 7;
            public const int SETCONFVAR = 8;
            public const int FORCEUPDATECONFIG = 9;
            public const int EXPIRELICENSE = 10;
            public const int SERVERSERVERCOMMAND = 11;
            public const int DIALCOLLEGUE = 12;
            public const int REQUESTCURRENTSTATUS = 13;
            public const int UPDATEMESSAGEGROUPS = 14;
            public const int SETMOBGROUPS = 15;
            public const int SETCONVERSATIONS = 16;
            public const int SENDRESELLERPIC = 17;
            public const int SENDMISSEDCALLS = 18;
            public const int UPDATEMESSAGESTATUS = 19;
            public const int FASTDIALDDINRS = 20;
            public const int INCOMINGCALLPOPUP = 21;
            public const int SHOWCOLLEGUEINCOMING = 22;
            public const int APPUPDATESAVAILABLE = 23;
            public const int SOUNDALARM = 24;
            public const int SHOWCOLLEGUEEMERGENCY = 25;
            public const int SHOWCOLLEGUEEMERGENCYOFF = 26;
            public const int PING = 27;
            public const int SENDQIKDESC = 28;
            public const int PBXCONNECTORSTATUS = 29;
            public const int CHECKLOCATION = 30;
            public const int EXIT = 31;
            public const int SYNCCHATMESSAGES = 32;
            public const int CHECKALLMCBCONFIG = 33;
            public const int LONEWORKERCHECKIN = 34;
            public const int LONEWORKERCHECKOUT = 35;
            public const int TWILLIOINCOMINGCALL = 36;
            public const int DIAL = 37;
            public const int TALKEVENT = 38;
            public const int CALLALERT = 39;

            /// <summary>
            /// Maps a command code to its display text. Codes without a case, such as SETMOBGROUPS,
            /// EXPIRELICENSE's neighbour DIALCOLLEGUE or PING, return "Unknown", while DONOTHING
            /// returns an empty string.
            /// </summary>
            public static string GetDesc(int scid)
            {
                switch (scid)
                {
                    case MobComm.ServerClientCmds.LONEWORKERCHECKIN:
                        return "Lone Worker Checkin";
                    case MobComm.ServerClientCmds.DONOTHING:
                        return "";
                    case MobComm.ServerClientCmds.REQUESTNEWPUSHURL:
                        return "Update notification token";
                    case MobComm.ServerClientCmds.SETPBXACDGROUPS:
                        return "Update Acd-groups";
                    case MobComm.ServerClientCmds.SETCTGROUPS:
                        return "Update Cybebex-groups";
                    case MobComm.ServerClientCmds.SHOWCHATMESS:
                        return "New chatt message";
                    case MobComm.ServerClientCmds.SHOWPBXVOICEMAILMESS:
                        return "New PBX voicmail";
                    case MobComm.ServerClientCmds.SHOWCOLLEGUE:
                        return "Show collegue";
                    case MobComm.ServerClientCmds.SHOWMESSAGE:
                        return "Alert";
                    case MobComm.ServerClientCmds.SETCONFVAR:
                        return "Update setting";
                    case MobComm.ServerClientCmds.FORCEUPDATECONFIG:
                        return "Updating config";
                    case MobComm.ServerClientCmds.SERVERSERVERCOMMAND:
                        return "Execute server server command";
                    case MobComm.ServerClientCmds.EXPIRELICENSE:
                        return "License expired";
                    case MobComm.ServerClientCmds.UPDATEMESSAGEGROUPS:
                        return "Update Message groups";
                    case MobComm.ServerClientCmds.REQUESTCURRENTSTATUS:
                        return "Request Current Userstatus";
                    case MobComm.ServerClientCmds.SETCONVERSATIONS:
                        return "Send conversations";
                    case MobComm.ServerClientCmds.SENDMISSEDCALLS:
                        return "Send Missed Calls";
                    case MobComm.ServerClientCmds.INCOMINGCALLPOPUP:
                        return "Send popup who is ringing";
                    case MobComm.ServerClientCmds.SHOWCOLLEGUEINCOMING:
                        return "Send popup mcb user is ringing";
                    case MobComm.ServerClientCmds.APPUPDATESAVAILABLE:
                        return "App Updates Available";
                    case MobComm.ServerClientCmds.PBXCONNECTORSTATUS:
                        return "PBX Connector Status";
                    case MobComm.ServerClientCmds.CHECKLOCATION:
                        return "Check location";
                    case MobComm.ServerClientCmds.DIAL:
                        return "Dial";
                    case MobComm.ServerClientCmds.TALKEVENT:
                        return "TALKEVENT";
                    case MobComm.ServerClientCmds.CALLALERT:
                        return "CALLALERT";
                    default:
                        return "Unknown";
                }


            }
        }




        /// <summary>
        /// One command pushed from the server to the client. Which payload field is filled depends
        /// on sccommand, and the four XmlIgnore fields are local bookkeeping that never travels in
        /// XML.
        /// </summary>
        public class ServerClientCommand
        {
            public String scuserid;
            public int sccommand;
            public System.Collections.Generic.List<AcdGroup> Acdgroups;
            public System.Collections.Generic.List<CtGroup> ctgroups;
            public System.Collections.Generic.List<MGroup> mgroups;
            public System.Collections.Generic.List<MessageGroup> messagegroups;
            public List<string> fastdialddinrs;
            public ArrayOfConversations conversations;
            public ArrayOfCallogItems missedcalls;
            public StaticDiversionDescs diversiondesc;

            /// <summary>
            /// Chat messages carried by the command, typically for message or sync commands.
            /// </summary>
            public MessageCollection messages;

            /// <summary>
            /// Generic string arguments whose meaning depends on sccommand.
            /// </summary>
            public String scpara1;
            public String scpara2;
            public String scpara3;
            public String scpara4;
            public String ssound;
            public byte[] picture;
            public int silent;
            /// <summary>
            /// The four fields below are excluded from XML, so a deserialized instance starts with
            /// all of them false or zero.
            /// </summary>
            [System.Xml.Serialization.XmlIgnoreAttribute]
            public bool remove;
            [System.Xml.Serialization.XmlIgnoreAttribute]
            public int dbid;
            [System.Xml.Serialization.XmlIgnoreAttribute]
            public bool donotification;
            [System.Xml.Serialization.XmlIgnoreAttribute]
            public bool dostatusthread;

            /// <summary>
            /// Parameterless constructor needed by XmlSerializer. It sets neither routing flag, so
            /// both stay false unless assigned later.
            /// </summary>
            public ServerClientCommand()
            {

            }

            /// <summary>
            /// Records the command code and derives two flags from it: donotification and
            /// dostatusthread. Codes without a case below get false for both, including
            /// EXPIRELICENSE, SETMOBGROUPS, DIALCOLLEGUE, FASTDIALDDINRS, UPDATEMESSAGESTATUS,
            /// SOUNDALARM, the two emergency codes, EXIT and CHECKALLMCBCONFIG.
            /// </summary>
            public ServerClientCommand(int sccommand)
            {
                this.sccommand = sccommand;
                switch (sccommand)
                {

                    // DONOTHING still sets donotification, so even an empty command is routed to
                    // the notification side.
                    case MobComm.ServerClientCmds.DONOTHING:
                        {
                            donotification = true;
                            dostatusthread = false;
                            break;
                        }

                    case MobComm.ServerClientCmds.REQUESTNEWPUSHURL:
                        {
                            donotification = false;
                            dostatusthread = true;
                            break;
                        }
                    case MobComm.ServerClientCmds.SETPBXACDGROUPS:
                        {
                            donotification = false;
                            dostatusthread = true;
                            break;
                        }
                    case MobComm.ServerClientCmds.SETCTGROUPS:
                        {
                            donotification = false;
                            dostatusthread = true;
                            break;
                        }
                    case MobComm.ServerClientCmds.SHOWCHATMESS:
                        {
                            donotification = true;
                            dostatusthread = false;
                            break;
                        }
                    case MobComm.ServerClientCmds.SHOWPBXVOICEMAILMESS:
                        {
                            donotification = true;
                            dostatusthread = false;
                            break;
                        }
                    case MobComm.ServerClientCmds.SHOWCOLLEGUE:
                        {
                            donotification = true;
                            dostatusthread = false;
                            break;
                        }
                    case MobComm.ServerClientCmds.SHOWMESSAGE:
                        {
                            donotification = true;
                            dostatusthread = false;
                            break;
                        }
                    case MobComm.ServerClientCmds.REQUESTCURRENTSTATUS:
                        {
                            donotification = false;
                            dostatusthread = true;
                            break;
                        }
                    case MobComm.ServerClientCmds.SETCONFVAR:
                        {
                            donotification = false;
                            dostatusthread = true;
                            break;
                        }
                    case MobComm.ServerClientCmds.FORCEUPDATECONFIG:
                        {
                            donotification = false;
                            dostatusthread = true;
                            break;
                        }
                    // Among the few codes that set both flags; the others are SYNCCHATMESSAGES,
                    // the lone worker codes, TWILLIOINCOMINGCALL, DIAL and CALLALERT.
                    case MobComm.ServerClientCmds.SERVERSERVERCOMMAND:
                        {
                            donotification = true;
                            dostatusthread = true;
                            break;
                        }
                    // UPDATEMESSAGEGROUPS sets neither flag explicitly, so it behaves the same as
                    // an unlisted code.
                    case MobComm.ServerClientCmds.UPDATEMESSAGEGROUPS:
                        {
                            donotification = false;
                            dostatusthread = false;
                            break;
                        }
                    case MobComm.ServerClientCmds.SETCONVERSATIONS:
                        {
                            donotification = false;
                            dostatusthread = true;
                            break;
                        }
                    case MobComm.ServerClientCmds.SENDRESELLERPIC:
                        {
                            donotification = false;
                            dostatusthread = true;
                            break;
                        }
                    case MobComm.ServerClientCmds.SENDMISSEDCALLS:
                        {
                            donotification = false;
                            dostatusthread = true;
                            break;
                        }
                    case MobComm.ServerClientCmds.INCOMINGCALLPOPUP:
                        {
                            donotification = true;
                            dostatusthread = false;
                            break;
                        }
                    case MobComm.ServerClientCmds.PING:
                        {
                            donotification = true;
                            dostatusthread = false;
                            break;
                        }
                    case MobComm.ServerClientCmds.SENDQIKDESC:
                        {
                            donotification = false;
                            dostatusthread = true;
                            break;
                        }
                    case MobComm.ServerClientCmds.SHOWCOLLEGUEINCOMING:
                        {
                            donotification = true;
                            dostatusthread = false;
                            break;
                        }
                    case MobComm.ServerClientCmds.APPUPDATESAVAILABLE:
                        {
                            donotification = true;
                            dostatusthread = false;
                            break;
                        }
                    case MobComm.ServerClientCmds.PBXCONNECTORSTATUS:
                        {
                            donotification = false;
                            dostatusthread = true;
                            break;
                        }
                    case MobComm.ServerClientCmds.CHECKLOCATION:
                        {
                            donotification = true;
                            dostatusthread = false;
                            break;
                        }
                    case MobComm.ServerClientCmds.SYNCCHATMESSAGES:
                        {
                            donotification = true;
                            dostatusthread = true;
                            break;
                        }
                    case MobComm.ServerClientCmds.LONEWORKERCHECKIN:
                        {
                            donotification = true;
                            dostatusthread = true;
                            break;
                        }
                    case MobComm.ServerClientCmds.LONEWORKERCHECKOUT:
                        {
                            donotification = true;
                            dostatusthread = true;
                            break;
                        }
                    case MobComm.ServerClientCmds.TWILLIOINCOMINGCALL:
                        {
                            donotification = true;
                            dostatusthread = true;
                            break;
                        }
                    case MobComm.ServerClientCmds.DIAL:
                        {
                            donotification = true;
                            dostatusthread = true;
                            break;
                        }
                    case MobComm.ServerClientCmds.TALKEVENT:
                        {
                            donotification = true;
                            dostatusthread = false;
                            break;
                        }
                    case MobComm.ServerClientCmds.CALLALERT:
                        {
                            donotification = true;
                            dostatusthread = true;
                            break;
                        }
                    // Any unlisted or future code sets neither flag.
                    default:
                        {
                            donotification = false;
                            dostatusthread = false;
                            break;
                        }
                }

            }
        }

        /// <summary>
        /// Attachment kinds stored in Message.attachmenttype.
        /// </summary>
        public static class AttachmentTypes
        {
            public const int NONE = 0;
            public const int PICTURE = 1;
            public const int VIDEO = 2;
            public const int AUDIO = 3;
            public const int FILE = 4;
            public const int MYPICTURE = 5;
            public const int LOCATION = 6;
            public const int COLLEGUE = 7;
            public const int VOICEMAIL = 8;
            public const int COMRADIO = 9;
            public const int COMRADIOSPLIT = 10;
            public const int MAPITEMPICTURE = 11;
            public const int MAPITEMVIDEO = 12;
            public const int MAPITEMAUDIO = 13;

            /// <summary>
            /// Returns an English label for an attachment type. Values 9 to 13, and any other
            /// value, return an empty string.
            /// </summary>
            public static string TypeToString(int attachmenttype)
            {
                switch (attachmenttype)
                {

                    case MobComm.AttachmentTypes.NONE:
                        return "Text message";
                    case MobComm.AttachmentTypes.PICTURE:
                        return "Picture";
                    case MobComm.AttachmentTypes.VIDEO:
                        return "Video";
                    case MobComm.AttachmentTypes.AUDIO:
                        return "Audio";
                    case MobComm.AttachmentTypes.FILE:
                        return "File";
                    case MobComm.AttachmentTypes.MYPICTURE:
                        return "My picture";
                    case MobComm.AttachmentTypes.LOCATION:
                        return "Location";
                    case MobComm.AttachmentTypes.COLLEGUE:
                        return "Collegue";
                    case MobComm.AttachmentTypes.VOICEMAIL:
                        return "Voicemail";
                    default:
                        return "";
                }
            }




            /// <summary>
            /// Returns m.chnamefrom whatever the attachment type, so the result is null when the
            /// message has no sender name. A null m throws.
            /// </summary>
            public static String MessageFrom(int attachmenttype, MobComm.Message m)
            {
                String retstr;
                switch (attachmenttype)
                {

                    default:
                        if (m.chnamefrom != null)
                        {
                            retstr = m.chnamefrom;
                        }
                        else
                        {
                            retstr = m.chnamefrom;
                        }
                        break;
                }
                return retstr;
            }

        }

        /// <summary>
        /// Orientation codes plus static shared state for the last accepted orientation.
        /// SetPlacement and GetPlacement both take mre_deviceplacement, so they never run their
        /// bodies at the same time.
        /// </summary>
        public class DeviceOrientationMovement
        {
            public const int UNKNOWN = 0;
            public const int UPSIDEDOWN = 1;
            public const int UPSIDEUP = 2;
            public const int SHAKING = 3;
            public const int LANDSCAPELEFT = 4;
            public const int LANDSCAPERIGHT = 5;
            public const int PORTRAIT = 6;
            public const int PORTRAITUPSIDEDOWN = 7;
            public const int MANDOWN = 8;
            /// <summary>
            /// Receives the current state, the text of the newly detected movement, the last stored
            /// axes and whether the state was committed.
            /// </summary>
            public delegate void OrientationCallBack(int movement, string text, float x, float y, float z, bool changed);
            public static OrientationCallBack OrientationChanged = null;

            /// <summary>
            /// Starts at -1, which matches no constant, so the first reading always differs from
            /// the current state.
            /// </summary>
            public static int CurrentState = -1;

            public static object cstate = new object();

            public static float current_x;
            public static float current_y;
            public static float current_z;

            /// <summary>
            /// Time of the last committed change. It starts at DateTime.MinValue, so the first
            /// change always passes the pause check.
            /// </summary>
            public static DateTime timestamp;

            /// <summary>
            /// Both events start signalled, so the first WaitOne passes at once. As AutoResetEvents
            /// they admit one waiter per Set, which makes them work like a lock.
            /// mre_deviceplacementsend is not used here.
            /// </summary>
            public static System.Threading.AutoResetEvent mre_deviceplacement = new System.Threading.AutoResetEvent(true);
            public static System.Threading.AutoResetEvent mre_deviceplacementsend = new System.Threading.AutoResetEvent(true);

            /// <summary>
            /// Minimum seconds between committed changes in GetPlacement.
            /// </summary>
            public static int secondspause = 5;



            /// <summary>
            /// Maps a movement code to its name. Values outside 0 to 8 return a fixed fallback
            /// string.
            /// </summary>
            public static string MovementToString(int movement)
            {
                switch (movement)
                {
                    case MobComm.DeviceOrientationMovement.UNKNOWN:
                        return "UNKNOWN";
                    case MobComm.DeviceOrientationMovement.UPSIDEDOWN:
                        return "UPSIDEDOWN";
                    case MobComm.DeviceOrientationMovement.UPSIDEUP:
                        return "UPSIDEUP";
                    case MobComm.DeviceOrientationMovement.SHAKING:
                        return "SHAKING";
                    case MobComm.DeviceOrientationMovement.LANDSCAPELEFT:
                        return "LANDSCAPELEFT";
                    case MobComm.DeviceOrientationMovement.LANDSCAPERIGHT:
                        return "LANDSCAPERIGHT";
                    case MobComm.DeviceOrientationMovement.PORTRAIT:
                        return "PORTRAIT";
                    case MobComm.DeviceOrientationMovement.PORTRAITUPSIDEDOWN:
                        return "PORTRAITUPSIDEDOWN";
                    case MobComm.DeviceOrientationMovement.MANDOWN:
                        return "MANDOWN";
                    default:
                        return "UKNNOWN";

                }
            }
            /// <summary>
            /// Commits an explicit placement when it differs from CurrentState and more than five
            /// seconds have passed since timestamp. This five-second window is a literal and does
            /// not follow secondspause. The callback fires on every differing placement, with
            /// changed set to false when the change was held back.
            /// </summary>
            public static Boolean SetPlacement(int placement)
            {

                bool retval = false;
                mre_deviceplacement.WaitOne();
                mre_deviceplacement.Reset();
                if (placement != CurrentState)
                {

                    // Debounce: a second differing placement within five seconds is reported but
                    // not stored, so CurrentState and timestamp keep their old values.
                    if ((DateTime.Now - timestamp).TotalSeconds > 5)
                    {
                        retval = true;
                        CurrentState = placement;
                        timestamp = DateTime.Now;
                    }
                    else
                    {
                        retval = false;
                    }

                    // CurrentState may still be the old state here, while the text describes the
                    // new placement. Axes are not updated by this method, so the callback gets the
                    // last values stored by GetPlacement.
                    if (OrientationChanged != null)
                    {
                        OrientationChanged(CurrentState, MovementToString(placement), current_x, current_y, current_z, retval);
                    }
                }
                else
                {
                    retval = false;
                }
                mre_deviceplacement.Set();
                return retval;
            }

            /// <summary>
            /// Classifies accelerometer axes as UPSIDEDOWN, UPSIDEUP or UNKNOWN (0) and commits the
            /// result with the same debounce as SetPlacement, but using secondspause. It returns
            /// true only when the stored state changed.
            /// </summary>
            public static Boolean GetPlacement(float x, float y, float z)
            {
                int placement = 0;
                Boolean retval = false;
                mre_deviceplacement.WaitOne();
                mre_deviceplacement.Reset();
                // For example, x 0, y 0, z 1.0 meets this test, and z > 0.98 fails the next one,
                // so the result is UPSIDEDOWN.
                if (x >= -0.1 && x <= 0.1 && y >= -0.04 && z >= 0.98)
                {
                    placement = MobComm.DeviceOrientationMovement.UPSIDEDOWN;
                }
                // Checked second, so it overrides the first test when both match. With x 0, y 0
                // and z exactly 0.98 both tests are true and the result is UPSIDEUP. With x 0.15
                // neither matches and placement stays UNKNOWN.
                if (x >= -0.2 && x <= 0.1 && y >= -0.08 && z <= 0.98)
                {
                    placement = MobComm.DeviceOrientationMovement.UPSIDEUP;
                }

                if (placement != CurrentState)
                {
                    if ((DateTime.Now - timestamp).TotalSeconds > secondspause)
                    {
                        retval = true;
                        CurrentState = placement;
                        timestamp = DateTime.Now;
                    }
                    else
                    {
                        retval = false;
                    }
                    // Axes are stored only when the classification differs from CurrentState, even
                    // if the change is held back by the pause. Readings that keep the same state
                    // leave the old axes in place.
                    current_x = x;
                    current_y = y;
                    current_z = z;

                    if (OrientationChanged != null)
                    {
                        OrientationChanged(CurrentState, MovementToString(placement), current_x, current_y, current_z, retval);
                    }
                }
                else
                {
                    retval = false;
                }
                mre_deviceplacement.Set();
                return retval;
            }
        }


        /// <summary>
        /// Codes for GPS-related commands.
        /// </summary>
        public class GPSCommands
        {
            public const int UNKNOWN = 0;
            public const int INCOMINGGPSCOORDINATES = 1;
        }

        /// <summary>
        /// List type used for XML serialization of several server commands.
        /// </summary>
        public class ServerClientCommandCollection : System.Collections.Generic.List<ServerClientCommand>
        {

        }
        public class PhoneStat
        {
            public int id;
            public int pstatid;
            public String pstatname;
        }
        public class LicenseVersions
        {
            public int id;
            public int licenseversion;
            public String licenseversiondesc;
        }



        /// <summary>
        /// Numeric ids for the status categories used by menus and by ArrayOfPbxConf lookups.
        /// PanaICDMex (9999) is also used as the PbxConf id for combined lookups.
        /// </summary>
        public static class MotherStatuses
        {
            public const int Unknwown = 0;
            public const int Presence = 1;
            public const int Call_Forward_All_Calls = 2;
            public const int Groups_All = 3;
            public const int GPS = 4;
            public const int Batterystatus = 5;
            public const int Dialstatus = 6;
            public const int Call_Forward_External_Calls = 7;
            public const int Call_Forward_Internal_Calls = 8;
            public const int Groups_Specific = 9;
            public const int Phone_soundprofile = 10;
            public const int Hidden_number_status = 11;
            public const int Mobile_twinning = 12;
            public const int Wifi = 13;
            public const int Network_covarage = 14;
            public const int Device_Movement_and_orientation = 15;
            public const int PBXVoicemail = 16;
            public const int Call_Forward_All_Calls_Mobile = 17;
            public const int Messaging = 18;
            public const int Moodtext = 19;
            public const int Meeting = 20;
            public const int App = 21;
            public const int InOffice = 22;
            public const int Calendar = 23;
            public const int Transfer = 24;
            public const int Directory = 25;
            public const int OnlineStatus = 26;
            public const int Force_All_Calls_To_Mobile = 27;
            public const int PBX_Settings = 28;

            public const int LineChangedGroups = 9998;
            public const int PanaICDMex = 9999;



            /// <summary>
            /// Status ids that the current menu and device can show. It is replaced wholesale by
            /// SetMotherStatusAvailability.
            /// </summary>
            public static System.Collections.Generic.List<int> MotherStatusAvailability = new System.Collections.Generic.List<int>();

            /// <summary>
            /// Rebuilds the list from the menu tree: top-level items, their menu1 children and
            /// those children's menu1 children, with deeper levels not visited. Each action's
            /// status appears once. A new list instance is assigned, so references taken before the
            /// call keep seeing the old contents.
            /// </summary>
            public static void SetMotherStatusAvailability(bool isip, System.Collections.ObjectModel.ObservableCollection<GartaTec.ClientMenu.menu> menu)
            {

                MotherStatusAvailability = new System.Collections.Generic.List<int>();
                foreach (var m in menu)
                {
                    if (m.action != null)
                    {
                        // Duplicate check, so a status that is reachable from several menu entries
                        // is added only once.
                        if (!MotherStatusAvailability.Contains(m.action.motherstat.ToInt()))
                        {
                            MotherStatusAvailability.Add(m.action.motherstat.ToInt());
                        }
                    }
                    if (m.menu1 != null && m.menu1.Count > 0)
                    {
                        foreach (var m1 in m.menu1)
                        {
                            if (m1.action != null)
                            {
                                if (!MotherStatusAvailability.Contains(m1.action.motherstat.ToInt()))
                                {
                                    MotherStatusAvailability.Add(m1.action.motherstat.ToInt());
                                }
                            }
                            if (m1.menu1 != null && m1.menu1.Count > 0)
                            {
                                foreach (var m2 in m1.menu1)
                                {
                                    if (m2.action != null)
                                    {
                                        if (!MotherStatusAvailability.Contains(m2.action.motherstat.ToInt()))
                                        {
                                            MotherStatusAvailability.Add(m2.action.motherstat.ToInt());
                                        }
                                    }
                                }
                            }
                        }
                    }


                }

                // For IP devices, eight device-side statuses are appended without the duplicate
                // check, so any of them that the menu already contains will appear twice.
                if (isip)
                {
                    MotherStatusAvailability.Add(MobComm.MotherStatuses.GPS);
                    MotherStatusAvailability.Add(MobComm.MotherStatuses.Batterystatus);
                    MotherStatusAvailability.Add(MobComm.MotherStatuses.Dialstatus);
                    MotherStatusAvailability.Add(MobComm.MotherStatuses.Phone_soundprofile);
                    MotherStatusAvailability.Add(MobComm.MotherStatuses.Wifi);
                    MotherStatusAvailability.Add(MobComm.MotherStatuses.Network_covarage);
                    MotherStatusAvailability.Add(MobComm.MotherStatuses.Device_Movement_and_orientation);
                    MotherStatusAvailability.Add(MobComm.MotherStatuses.Messaging);
                }
            }

            /// <summary>
            /// True for the nine presence, call-forward, group, hidden-number and twinning
            /// statuses; every other id, including unknown ones, returns false.
            /// </summary>
            public static bool isHighlitedMotherStatus(int motherstatus)
            {
                switch (motherstatus)
                {
                    case MobComm.MotherStatuses.Presence:
                    case MobComm.MotherStatuses.Call_Forward_All_Calls:
                    case MobComm.MotherStatuses.Groups_All:
                    case MobComm.MotherStatuses.Call_Forward_External_Calls:
                    case MobComm.MotherStatuses.Call_Forward_Internal_Calls:
                    case MobComm.MotherStatuses.Groups_Specific:
                    case MobComm.MotherStatuses.Hidden_number_status:
                    case MobComm.MotherStatuses.Mobile_twinning:
                    case MobComm.MotherStatuses.Call_Forward_All_Calls_Mobile:
                        {
                            return true;
                        }
                }
                return false;
            }
        }

        /// <summary>
        /// Root element Motherstatuses holding Motherstatus items, used inside PbxConf and
        /// PhoneOSConf.
        /// </summary>
        [System.Xml.Serialization.XmlRootAttribute("Motherstatuses")]
        public class Motherstatuses : System.Collections.Generic.List<Motherstatus>
        {
        }

        /// <summary>
        /// One status definition. minfotype and minfoid make up the info-text key built by
        /// GetMotherStatusInfoTipById.
        /// </summary>
        public class Motherstatus
        {
            public System.String Name;
            public int id;
            public int supported;
            public int minfoid;
            public int minfotype;
        }

        /// <summary>
        /// Status definitions for one server configuration, looked up by id in ArrayOfPbxConf.
        /// </summary>
        public class PbxConf
        {
            public int id;
            public System.String Name;
            public Motherstatuses Motherstatuses;
        }
        public class PhoneOSConf
        {
            public int id;
            public System.String Name;
            public Motherstatuses Motherstatuses;
        }

        public class ArrayOfPhoneOSConf : System.Collections.Generic.List<PhoneOSConf>
        {

        }


        /// <summary>
        /// One localized menu text. name, motherstatus, the command codes and iso639 are XML
        /// attributes, while value is the element's text content and is what
        /// getMotherStatusCommandDataByText matches against.
        /// </summary>
        public class StringKvp
        {
            [System.Xml.Serialization.XmlAttribute()]
            public string name;

            [System.Xml.Serialization.XmlAttribute()]
            public int motherstatus;

            [System.Xml.Serialization.XmlAttribute()]
            public int commandtype;

            [System.Xml.Serialization.XmlAttribute()]
            public int commandsubtype;

            [System.Xml.Serialization.XmlText]
            public string value;

            [System.Xml.Serialization.XmlAttribute()]
            public string iso639;

        }

        /// <summary>
        /// The StringKvp entries for one language. XmlElement makes each item appear directly as a
        /// StringKvp element, without a wrapping list element.
        /// </summary>
        public class StringLang
        {
            [System.Xml.Serialization.XmlAttribute()]
            public String iso639 { get; set; }

            [System.Xml.Serialization.XmlElement("StringKvp")]
            public System.Collections.Generic.List<StringKvp> StringKvp;

        }




        /// <summary>
        /// Root object that holds one StringLang per language.
        /// </summary>
        [System.Xml.Serialization.XmlRootAttribute()]
        public class ArrayOfStringLang
        {
            [System.Xml.Serialization.XmlElement("StringLang")]
            public System.Collections.Generic.List<StringLang> StringLang;




            /// <summary>
            /// Reverse lookup from a displayed text to its status and command codes. It takes the
            /// first StringLang whose iso639 equals the argument, then the first StringKvp in it
            /// whose value equals text, and copies three fields into the ref parameters. It returns
            /// true on a hit. On any miss or exception it returns false and leaves the ref values
            /// unchanged.
            /// </summary>
            public System.Boolean getMotherStatusCommandDataByText(String text, String iso639, ref int ms, ref int commandtype, ref int commandsubtype)
            {

                try
                {
                    // Equals is called on each entry's iso639, so a null iso639 on an entry
                    // checked before a match throws and ends in the catch, which returns false. A
                    // null StringLang list fails the same way.
                    var sl = StringLang.OfType<StringLang>().Where(x => x.iso639.Equals(iso639)).FirstOrDefault();
                    if (sl != null)
                    {
                        // Matching is exact and case-sensitive; only the first entry with that
                        // text counts.
                        var skvp = sl.StringKvp.OfType<StringKvp>().Where(x => x.value.Equals(text)).FirstOrDefault();
                        if (skvp != null)
                        {
                            ms = skvp.motherstatus;
                            commandtype = skvp.commandtype;
                            commandsubtype = skvp.commandsubtype;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }

                }
                catch (NullReferenceException er)
                {
                    var test = er.Message;
                    return false;
                }
                catch (ArgumentOutOfRangeException er)
                {
                    var test = er.Message;
                    return false;
                }
                catch (ArgumentException er)
                {
                    var test = er.Message;
                    return false;
                }
                catch (Exception ex)
                {
                    var test = ex.Message;
                    return false;
                }

                return true;
            }
        }







        /// <summary>
        /// The list of per-server status definitions, searched by server id and status id.
        /// </summary>
        public class ArrayOfPbxConf : System.Collections.Generic.List<PbxConf>
        {
            /// <summary>
            /// Returns the Name of the first status with id msid in the first matching PbxConf, in
            /// list order, or "Unknown". Passing combined 1 forces the lookup to the PbxConf with
            /// id 9999. A pbxid of 0 matches every entry, so the first configuration that contains
            /// msid wins.
            /// </summary>
            public System.String GetMotherStatusNameById(int pbxid, int msid, int combined)
            {

                if (combined == 1)
                {
                    pbxid = MobComm.MotherStatuses.PanaICDMex;
                }

                foreach (var pa in this)
                {
                    if (pa.id == pbxid || pbxid == 0)
                    {
                        // A matching PbxConf whose Motherstatuses is null throws here, because
                        // foreach needs a non-null collection.
                        foreach (Motherstatus m in pa.Motherstatuses)
                        {
                            if (m.id == msid)
                            {
                                return m.Name;
                            }
                        }
                    }
                }
                return "Unknown";
            }


            /// <summary>
            /// Uses the same search rules as GetMotherStatusNameById but returns an info-text key.
            /// For example, a status with minfotype 3 and minfoid 12 yields infotext_3_12; a miss
            /// yields "Unknown".
            /// </summary>
            public System.String GetMotherStatusInfoTipById(int pbxid, int msid, int combined)
            {

                if (combined == 1)
                {
                    pbxid = MobComm.MotherStatuses.PanaICDMex;
                }

                foreach (var pa in this)
                {
                    if (pa.id == pbxid || pbxid == 0)
                    {
                        foreach (Motherstatus m in pa.Motherstatuses)
                        {
                            if (m.id == msid)
                            {
                                {
                                    return "infotext_" + m.minfotype + "_" + m.minfoid;
                                }
                            }
                        }
                    }
                }
                return "Unknown";
            }
        }

        /// <summary>
        /// Search result set: complete is an attribute, and each UserStatus is written directly
        /// under the root with no wrapping element.
        /// </summary>
        [System.Xml.Serialization.XmlRootAttribute()]
        public class ArrayOfUserStatusSearch
        {
            [System.Xml.Serialization.XmlAttribute()]
            public int complete { get; set; }

            [System.Xml.Serialization.XmlElement("UserStatus")]
            public System.Collections.Generic.List<UserStatus> userstatuses { get; set; }
        }

        /// <summary>
        /// Same XML shape as ArrayOfUserStatusSearch but a separate root type, so the root element
        /// name follows this class name.
        /// </summary>
        [System.Xml.Serialization.XmlRootAttribute()]
        public class ArrayOfUserStatus
        {
            [System.Xml.Serialization.XmlAttribute()]
            public int complete { get; set; }

            [System.Xml.Serialization.XmlElement("UserStatus")]
            public System.Collections.Generic.List<UserStatus> userstatuses { get; set; }
        }

        /// <summary>
        /// Object kind codes. These are mutable static fields and not constants, so they cannot be
        /// used as switch case labels and can be reassigned at run time.
        /// </summary>
        public static class StatusObjectType
        {
            public static int STATUS = 1;
            public static int CHAT = 2;
            public static int SERVERCMD = 3;
            public static int ERROR = 4;
        }
        public class CtGroup
        {
            public System.String CtGroupName;
        }

        public class MGroup
        {
            public System.String MGroupName;
        }

        public partial class Message
        {
            [System.Xml.Serialization.XmlIgnoreAttribute]
            public bool visible;

            /// <summary>
            /// Matched by MessageCollection.GetFirstIdForGroup; 0 there means no group.
            /// </summary>
            public int groupid;


            public String RemoteUrl;
            public String RemoteThumbnailUrl;
            public int orientation;



            /// <summary>
            /// Server id of the message. ToString returns it, and GetFirstIdForGroup takes the
            /// minimum of it per group.
            /// </summary>
            public int chdbid;
            public int messagetype;
            public System.String chuserid;
            public System.String chuseridfrom;
            public System.String chText;
            public int attachmentid;
            public int attachmenttype;
            public int attachmentsize;
            public System.String attachmentext;
            [System.Xml.Serialization.XmlIgnoreAttribute]
            public int pinned;

            public byte[] localattachment;
            public System.String localfilepath;
            public System.String chnamefrom;
            public System.String chnameto;
            public bool hidden;
            public int diststatus;
            public System.String disterr;
            public int localid;

            public int chisread;
            public System.DateTime chTimestamp;
            /// <summary>
            /// Static and set once when the type is first used, so it holds that time and does not
            /// track the current time.
            /// </summary>
            [System.Xml.Serialization.XmlIgnoreAttribute]
            private static System.DateTime _now = System.DateTime.Now;

            internal String originalattachmentpath;

            /// <summary>
            /// Returns the server id as text, which is what list controls show by default.
            /// </summary>
            public override string ToString()
            {
                return this.chdbid.ToString();
            }

            /// <summary>
            /// The message text passed through FromHex, computed on every read and not cached.
            /// </summary>
            public string chTextDecoded
            {
                get
                {
                    return FromHex(this.chText);
                }
            }

            public int chisdownloaded { get; set; }


            public String chSide;

            /// <summary>
            /// You when myuserid differs from the sender id chuseridfrom, otherwise Me. A null
            /// myuserid throws, while a null chuseridfrom gives You.
            /// </summary>
            public MobComm.MessageSide Side(String myuserid)
            {
                if (!myuserid.Equals(chuseridfrom)) { return MessageSide.You; }
                return MessageSide.Me;
            }

            /// <summary>
            /// Unlike Side, asks ConfClass.IsMyUserid whether the sender is the current user
            /// instead of taking the id as an argument.
            /// </summary>
            public Boolean Me
            {
                get
                {
                    if (Cybebex.ConfClass.IsMyUserid(chuseridfrom))
                    {
                        return true;
                    }
                    return false;
                }
            }
        }

        /// <summary>
        /// A chat group. userides travels in XML, while userstatuses is filled locally and is
        /// excluded from serialization.
        /// </summary>
        public class MessageGroup
        {
            public System.String GroupName;
            public int groupid;
            public System.Collections.Generic.List<System.String> userides;

            [System.Xml.Serialization.XmlIgnoreAttribute]
            public System.Collections.Generic.List<UserStatus> userstatuses;
        }
        /// <summary>
        /// A call-distribution group together with the user's login state in it.
        /// </summary>
        public class AcdGroup
        {

            public int id;
            public string AcdGroupName;
            public bool loggedin;

            public string floatingextnumber;

            public AcdGroup(int _id, string _AcdGroupName, bool _loggedin, string _floatingextnumber)
            {
                this.id = _id;
                this.AcdGroupName = _AcdGroupName;
                this.loggedin = _loggedin;
                this.floatingextnumber = _floatingextnumber;
            }

            /// <summary>
            /// Parameterless constructor needed for XML deserialization.
            /// </summary>
            public AcdGroup()
            {

            }
        }

        public class AgentId
        {
            public int id;
            public System.String AgentName;
            public System.String extension;
            public int state;
        }

        /// <summary>
        /// Remembers the last values shown on a tile so that it is redrawn only when they change.
        /// </summary>
        public class TileBackupData
        {
            String textfront = "";
            String textfroncoll = "";
            String userstatus = "";
            String useravailable = "";
            int antgroups = 0;
            bool dialing = false;
            /// <summary>
            /// Returns true and stores all six arguments when antgroups, textfront, textfroncoll,
            /// useravailable or dialing differ from the stored values. A change in userstatus alone
            /// returns false, although userstatus is stored whenever another value differs. A null
            /// string argument throws, since Equals is called on the arguments.
            /// </summary>
            public Boolean IsChanged(int antgroups, String textfront, String textfroncoll, String userstatus, String useravailable, bool dialing)
            {
                if (antgroups != this.antgroups || !textfront.Equals(this.textfront) || !textfroncoll.Equals(this.textfroncoll) || !useravailable.Equals(this.useravailable) || (this.dialing != dialing))
                {

                    this.antgroups = antgroups;
                    this.textfront = textfront;
                    this.textfroncoll = textfroncoll;
                    this.userstatus = userstatus;
                    this.useravailable = useravailable;
                    this.dialing = dialing;
                    return true;
                }
                return false;
            }

        }


        /// <summary>
        /// Members and floating extension of one call-distribution group.
        /// </summary>
        public class AcdGroupInfo
        {
            public System.Collections.Generic.List<UserStatus> extensionmembers;
            public System.String AcdGroupName;
            public System.String floatingextnumber;
        }


        /// <summary>
        /// Status snapshot of one device belonging to a user, keyed by DeviceId in CybebexDevices.
        /// </summary>
        public class CybebexDevice
        {
            public System.String Image_Battery;
            public System.String Image_Online;
            public System.String Image_SoundProfile;
            public System.String Image_Wifi;
            public int Osid;

            public Boolean ShouldHaveAvailabilityLine;
            public int BatteryStatus;
            public String DeviceId;
            public int Wifi;
            public int SoundProfile;
            public String gpslat;
            public String gpslong;
            public String DeviceModel;
            public String ClientBuildVersion1;
            public String ClientBuildVersion2;
            public int clientruntime;
            public int ClientUpdatesAvailable;
            public String ClientUpdatesChangeText;
            public String CurrentGeoFenceIds;
            public int currentnetworkid;
            public String currentnetworkname;
            public String DeviceManufacturer;
            public String DeviceOSVersion;
            public int locationaccuracy;
            public String locationtext;
            public String MapTimeStamp;
            public String MapTimeStampPhone;
            public int Online;
            public String DeviceName;
        }

        /// <summary>
        /// Device list that is updated by DeviceId.
        /// </summary>
        public class CybebexDevices : System.Collections.Generic.List<CybebexDevice>
        {
            private object Sync = new object();

            /// <summary>
            /// Under the lock, replaces the first element whose DeviceId equals dev.DeviceId, or
            /// appends dev when none does, so each DeviceId appears at most once as long as all
            /// additions go through this method. The lock covers only SyncDevice; plain List calls
            /// on the collection do not take it. A stored element with a null DeviceId throws
            /// during the search.
            /// </summary>
            public void SyncDevice(CybebexDevice dev)
            {
                lock (Sync)
                {
                    for (int q = 0; q < this.Count; q++)
                    {
                        if (this[q].DeviceId.Equals(dev.DeviceId))
                        {
                            this[q] = dev;
                            return;
                        }

                    }
                    this.Add(dev);
                }

            }

        }



        /// <summary>
        /// Lifecycle codes of a session. ToLangVar returns the English name used as a language key,
        /// or "Unknown" for any other value.
        /// </summary>
        public static class SessionStates
        {
            public const int Created = 0;
            public const int Started = 1;
            public const int Paused = 2;
            public const int Stopped = 3;
            public const int Finished = 4;
            internal static string ToLangVar(int sessionState)
            {
                switch (sessionState)
                {
                    case SessionStates.Created: return "Created";
                    case SessionStates.Started: return "Started";
                    case SessionStates.Paused: return "Paused";
                    case SessionStates.Stopped: return "Stopped";
                    case SessionStates.Finished: return "Finished";
                    default: return "Unknown";
                }
            }
        }

        /// <summary>
        /// Per-user state codes within a session, with the same key mapping as SessionStates and
        /// "Unknown" for any other value.
        /// </summary>
        public static class SessionUserStates
        {
            public const int Invited = 0;
            public const int Accepted = 1;
            public const int Rejected = 2;
            public const int Listening = 3;

            public static String ToLangVar(int sessionuserstate)
            {
                switch (sessionuserstate)
                {
                    case SessionUserStates.Invited: return "Invited";
                    case SessionUserStates.Accepted: return "Accepted";
                    case SessionUserStates.Rejected: return "Rejected";
                    case SessionUserStates.Listening: return "Listening";
                    default: return "Unknown";
                }
            }
        }
    }
}
