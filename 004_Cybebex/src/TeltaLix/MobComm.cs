/*
 * Parses comma-separated server command strings into lists of typed parameter objects, and maps
 * numeric or boolean status codes to image names for the UI. SplitServerCmdString scans each
 * segment one character at a time, using mode flags set by marker characters, and emits a
 * ServerCmdObject whenever a marker or ';' closes a token. The image helpers share one rule: they
 * append ".png" unless osversion is 5 or 7, where they return the bare name. Most of them return
 * an empty string for unlisted codes. Every method is static and reads no shared state, so they
 * can be called in any order.
 */
using System;
using System.Collections.Generic;
using Cybebex;

namespace TeltaLix
{
    public partial class MobComm
    {
        /// <summary>
        /// Returns one ServerCmdString per comma-separated segment. Each segment's paras list holds
        /// tokens typed 0 (plain text), 1 ('%' or '&amp;' data), 2 ('_' value) or 3 ('{' mutated).
        /// </summary>
        static public ServerCmdString[] SplitServerCmdString(String data)
        {
            // The result has three slots, filled in segment order; when the input has fewer
            // segments, the remaining slots stay null.
            ServerCmdString[] arr = new ServerCmdString[3];
            // Commas are always segment separators, so no token can contain a comma.
            String[] selData = data.Split(',');
            int l = 0;
            foreach (String s in selData)
            {
                arr[l] = new ServerCmdString();
                arr[l].paras = new List<ServerCmdObject>();
                // This state is per segment. para, value and mutated collect token names;
                // stringvalue holds the text after '*' and is attached to every token emitted
                // after it in the segment; parastring collects plain text outside any mode.
                String para = "";
                String value = "";
                String mutated = "";
                String stringvalue = "";
                String parastring = "";
                bool inDatasparam = false;
                bool inValuesparam = false;
                bool inMutatedparam = false;
                bool inParasparam = false;
                bool inStringSign = false;
                for (int i = 0; i < s.Length; i++)
                {
                    char ch = s[i];
                    switch (ch)
                    {
                        // A pending plain-text token is emitted before the data mode starts, using
                        // whatever stringvalue is current.
                        case '%':
                        case '&':
                            inDatasparam = true;
                            if (inStringSign)
                            {
                                ServerCmdObject paramitem = new ServerCmdObject(0, parastring, stringvalue);
                                arr[l].paras.Add(paramitem);
                                parastring = "";
                            }
                            inStringSign = false;
                            inValuesparam = false;
                            inMutatedparam = false;
                            continue;
                        // The pending plain-text token is flushed with the old stringvalue before
                        // stringvalue is cleared, so it keeps the '*' text that came before it.
                        case '*':
                            if (inStringSign)
                            {
                                ServerCmdObject paramitem = new ServerCmdObject(0, parastring, stringvalue);
                                arr[l].paras.Add(paramitem);
                                parastring = "";
                            }
                            stringvalue = "";
                            inDatasparam = false;
                            inParasparam = true;
                            inStringSign = false;
                            inValuesparam = false;
                            inMutatedparam = false;
                            continue;
                        // '_' switches to value mode and flushes pending plain text, the same way
                        // '%' does for data mode.
                        case '_':
                            inValuesparam = true;
                            inDatasparam = false;
                            if (inStringSign)
                            {
                                ServerCmdObject paramitem = new ServerCmdObject(0, parastring, stringvalue);
                                arr[l].paras.Add(paramitem);
                                parastring = "";
                            }
                            inStringSign = false;
                            inMutatedparam = false;
                            continue;
                        // '{' switches to mutated mode after flushing pending plain text.
                        case '{':
                            inMutatedparam = true;
                            inValuesparam = false;
                            inDatasparam = false;
                            if (inStringSign)
                            {
                                ServerCmdObject paramitem = new ServerCmdObject(0, parastring, stringvalue);
                                arr[l].paras.Add(paramitem);
                                parastring = "";
                            }
                            inStringSign = false;
                            continue;
                        // Closes the open token, checking mutated before data before value. For
                        // example, "*x%p;" collects "x" into stringvalue and "p" into para, then
                        // emits (1, "p", "x").
                        case ';':
                            if (inMutatedparam)
                            {
                                ServerCmdObject paramitem = new ServerCmdObject(3, mutated, stringvalue);
                                arr[l].paras.Add(paramitem);
                                inMutatedparam = false;
                            }
                            else if (inDatasparam)
                            {
                                ServerCmdObject paramitem = new ServerCmdObject(1, para, stringvalue);
                                arr[l].paras.Add(paramitem);
                                inDatasparam = false;
                            }
                            else if (inValuesparam)
                            {
                                ServerCmdObject paramitem = new ServerCmdObject(2, value, stringvalue);
                                arr[l].paras.Add(paramitem);
                                inValuesparam = false;
                            }
                            // Names are cleared, but stringvalue and inParasparam are kept. Plain
                            // characters after ';' therefore append to stringvalue, so "*x%p;y"
                            // leaves stringvalue as "xy".
                            para = "";
                            value = "";
                            mutated = "";
                            inStringSign = false;
                            continue;
                        // Once stringvalue has text, '#' is dropped. Before that, it is kept as
                        // the first character of a plain-text token.
                        case '#':
                            if (!stringvalue.Equals(""))
                            {
                                continue;
                            }
                            inStringSign = true;
                            parastring += s[i];
                            continue;
                        // Leaves every mode, including '*' mode, so the characters that follow
                        // become plain text for a type-0 token.
                        case ':':
                            inMutatedparam = false;
                            inValuesparam = false;
                            inDatasparam = false;
                            inParasparam = false;
                            inStringSign = false;
                            continue;
                    }

                    // Ordinary characters go to the highest-priority open mode: mutated, then
                    // data, then value, then '*' text.
                    if (inMutatedparam)
                    {
                        mutated += s[i];
                    }
                    else if (inDatasparam)
                    {
                        para += s[i];
                    }
                    else if (inValuesparam)
                    {
                        value += s[i];
                    }
                    else if (inParasparam)
                    {
                        stringvalue += s[i];
                    }
                    else
                    {
                        // Outside all modes, characters build a plain-text token that the next
                        // marker or the segment end will emit.
                        inStringSign = true;
                        parastring += s[i];
                    }
                }
                // Emits a plain-text token still pending at the end of the segment, so trailing
                // text is not lost.
                if (inStringSign)
                {
                    ServerCmdObject paramitem = new ServerCmdObject(0, parastring, stringvalue);
                    arr[l].paras.Add(paramitem);
                    parastring = "";
                }
                l++;
            }
            return arr;
        }

        /// <summary>
        /// Builds the swipe actions for one voicemail message, with the labels taken from
        /// translated resource keys.
        /// </summary>
        internal static List<CybebexSwipeAction> GetVoiceMailMessageSwipeActions(ActiveVoiceMail activeVoiceMail)
        {
            List<CybebexSwipeAction> swipelist = new List<CybebexSwipeAction>();

            // The download action is offered only for messages not yet downloaded, and it is
            // placed before delete; delete is always present.
            if (activeVoiceMail.downloaded == false)
            {
                swipelist.Add(new CybebexSwipeAction(35, "gendownload".translate(), "0000FF", "", -1));
            }

            swipelist.Add(new CybebexSwipeAction(34, "gendefaultdelete".translate(), "FF0000", "", -1));


            return swipelist;
        }

        /// <summary>
        /// Codes 0 and 2 share the "hiddenno" image; any code other than 0, 1 or 2 gives an empty
        /// string.
        /// </summary>
        public static string GetHiddenNumberImage(int hiddennumber, int osversion = 6)
        {
            // With the default osversion of 6 the name gets ".png"; versions 5 and 7 get the bare
            // name. The helpers below repeat this rule.
            string ext = ".png";
            if (osversion == 5 || osversion == 7)
                ext = "";
            switch (hiddennumber)
            {
                case 1: //Hidden numbers show
                    return "hidden" + ext;

                case 2: //Hidden numbers hide
                    return "hiddenno" + ext;

                case 0: //Hidden numbers don't show..
                    return "hiddenno" + ext;

                default:
                    return "";
            }
        }

        /// <summary>
        /// Maps battery levels 1 to 5 to images in rising order.
        /// </summary>
        public static string GetBatteryStatusImage(int batterystatus, int osversion = 6)
        {
            string ext = ".png";
            if (osversion == 5 || osversion == 7)
                ext = "";


            switch (batterystatus)
            {
                case 1: //critical
                    return "batcritical" + ext;

                case 2: //Low
                    return "bat1" + ext;

                case 3: //Medium
                    return "bat2" + ext;

                case 4: //High
                    return "bat3" + ext;

                case 5: //Full
                    return "batfull" + ext;
                // Unknown (0) and out-of-range levels both give an empty string, so no battery
                // image is chosen.
                case 0: //Unknown
                default:
                    return "";
            }
        }

        /// <summary>
        /// Returns the twinning image for codes 0 to 2 and an empty string for any other code.
        /// </summary>
        public static string GetMobileTwinningImage(int mobiletwinning, int osversion = 6)
        {
            string ext = ".png";
            if (osversion == 5 ||  osversion == 7)
                ext = "";


            switch (mobiletwinning)
            {
                case 1: //on
                    return "twinningon" + ext;

                case 2: //off
                    return "twinningoff" + ext;

                // Unknown is shown with the same image as off.
                case 0: //Unknown
                    return "twinningoff" + ext;

                default:
                    return "";
            }
        }

        /// <summary>
        /// Picks one of two desk phone images from the in-service flag alone.
        /// </summary>
        public static string GetDeskPhoneInServiceImage(bool dinservice, int osversion = 6)
        {
            string ext = ".png";
            if (osversion == 5 ||  osversion == 7)
                ext = "";

            if (dinservice)
            {
                return "deskphoneincomingcallsource" + ext;
            }
            else
            {
                return "deskphonenotinservice" + ext;
            }

        }

        /// <summary>
        /// Only a status of exactly 1 counts as enabled; 0, negative and any other value select the
        /// disabled image.
        /// </summary>
        public static string GetPbxConnectorStatusImage(int pstatus, int osversion = 6)
        {

            string ext = ".png";
            if (osversion == 5 ||  osversion == 7)
                ext = "";

            if (pstatus == 1)
                return "pbxconnectorenabled" + ext;
            else
                return "pbxconnectordisabled" + ext;
        }

        /// <summary>
        /// Only Normal (1) has its own image; codes 2 to 5 all share the silent image.
        /// </summary>
        public static string GetSoundProfileImage(int soundprofile, int osversion = 6)
        {

            string ext = ".png";
            if (osversion == 5 ||  osversion == 7)
                ext = "";

            switch (soundprofile)
            {
                case 1: //Normal
                    return "profnormal" + ext;

                case 2: //vibrate 
                case 3: //only vibrate
                case 4: //vibrate/ring
                case 5: //silent
                    return "profsilent" + ext;

                case 0: //Unknown
                default:
                    return "";
            }

        }

        /// <summary>
        /// Returns the same chat image whatever the state; only the extension varies with
        /// osversion.
        /// </summary>
        public static string GetChatProfileImage(int osversion = 6)
        {
            string ext = ".png";
            if (osversion == 5 ||  osversion == 7)
                ext = "";

            return "chatbubbles" + ext;
        }

        /// <summary>
        /// Chooses between the "_g" and "_r" variants of the same image from the logged-in flag.
        /// </summary>
        public static string GetGroupLoggedinLoggedOutImage(bool loggedin, int osversion = 6)
        {

       
            string ext = ".png";
            if (osversion == 5 ||  osversion == 7)
                ext = "";

            if (loggedin)
                return "exit2_64_g" + ext;
            else
                return "exit2_64_r" + ext;
        }

        /// <summary>
        /// User types 1 and 7 share one image. Types not listed, including 0, give string.Empty.
        /// </summary>
        public static string GetDirectorySourceImage(int usertype, int osversion = 6)
        {
            string ext = ".png";
            if (osversion == 5 ||  osversion == 7)
                ext = "";


            switch (usertype)
            {
                case 4: //it's an external
                    return "data_source_external" + ext;
                    
                case 1:
                    return "data_source_mcb" + ext;

                case 7:
                    return "data_source_mcb" + ext;

                case 2:
                    return "data_source_pbx" + ext;

                case 3:
                    return "data_source_phone" + ext;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Any dial mode not listed falls back to the on-hook image, so this helper never returns
        /// an empty string.
        /// </summary>
        public static string GetOnHookOffHookImage(int dialmode, int osversion = 6)
        {
            string ext = ".png";
            if (osversion == 5 ||  osversion == 7)
                ext = "";

            switch (dialmode)
            {
                case 2:
                    return "offhook_gray" + ext;

                case 3:
                    return "ringing_gray" + ext;

                case 1:
                    return "onhook_gray" + ext;

                default: return "onhook_gray" + ext;
            }

        }

        /// <summary>
        /// Unlike most helpers, unlisted values map to the "nomcb" image rather than to an empty
        /// string.
        /// </summary>
        public static string GetOnlineOfflineMCBImage(int onlineoffline, int osversion = 6)
        {


            string ext = ".png";
            if (osversion == 5 ||  osversion == 7)
                ext = "";


            switch (onlineoffline)
            {
                case 0:
                    return "offline" + ext;

                case 1:
                    return "online" + ext;

                default: return "nomcb" + ext;    
            }
 
        }

        /// <summary>
        /// States 0, 1 and 2 all return the same image; any other state gives an empty string.
        /// </summary>
        public static string GetVoicemailImage(int voicemailstat, int osversion = 6)
        {

            string ext = ".png";
            if (osversion == 5 ||  osversion == 7)
                ext = "";

            switch (voicemailstat)
            {
                case 1: //New voicemail
                    return "rostbrevlada24" + ext;

                case 2: //Old voicemail
                    return "rostbrevlada24" + ext;

                case 0: //No voicemail badge
                    return "rostbrevlada24" + ext;

                default:
                    return "";
            }
        }

        /// <summary>
        /// The alert argument is not read; the result depends only on osversion.
        /// </summary>
        public static string GetPBXVoicemailImage(int pbxvoicemailalert, int osversion = 6)
        {
            string ext = ".png";
            if (osversion == 5 ||  osversion == 7)
                ext = "";

            return "rostbrevlada24" + ext;
        }
    }
}
