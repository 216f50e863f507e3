/*
 * Implements client-side messaging, favourites, message groups, pinned messages, user status
 * lookups, location reporting and attachment status checks. Most methods build a command string
 * from a configured prefix plus "*postvarN:value#" segments. They send it with
 * IpEvvorio.DoIpEvvorio, which answers synchronously with "OK" or error text, or with
 * DoCommandOnStatusThread, which reports later through a StatusCommandDone delegate. Local state
 * is shared through static stores: CurrentMessages.cre holds the message list,
 * StatusDataHandler.colleguesstatus holds favourites and StatusDataHandler.myuserstatus holds the
 * own status. After changing the message store, methods call AppSettings.SaveMessages so the
 * change is persisted. The events at the end let the UI react, for example by refreshing a list
 * row after a message is confirmed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using System.Threading;
using System.IO;
using Android.Telephony;
using Android.Text;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using Android.Views;

using Android.Views.Animations;
using TeltaLix;
using GartaTec;
using static TeltaLix.MobComm;

namespace Cybebex
{
    public static partial class ConfClass
    {
        /// <summary>
        /// Sends the command configured under CTVIEWVOICEMAIL and reports success when the reply is
        /// the string "OK". On success the somethingsuprefresh callback is invoked if one is set.
        /// On failure the reply text is copied into errmsg. The notonstatusthread flag is passed
        /// through unchanged to DoIpEvvorio.
        /// </summary>
        public static bool GetVoicemailMessages( ref string errmsg, bool notonstatusthread = true )
        {

            string ctpara = StringExtensions.GetConfString(CTVIEWVOICEMAIL);
            Logging.WriteLogEntry("GetVoicemailMessages " + ctpara, 0, true);

            string ok;
            ok = IpEvvorio.DoIpEvvorio(ctpara, txtRemoteHost, false, 0, "Get remote Call Log", false, notonstatusthread, true);

            if (ok.Equals("OK"))
            {

                // Invoking an unsubscribed delegate would throw a NullReferenceException, so the
                // call is guarded.
                if (somethingsuprefresh != null)
                {
                    somethingsuprefresh();
                }

                return true;
            }
            else
            {
                errmsg = ok;
                return false;
            }

        }

        /// <summary>
        /// Sends the stop command only when ctisip is set. A reply of "OK" clears
        /// CurrentSearchUsersActive. Any other reply is only logged and leaves the flag unchanged.
        /// The method returns true in every case, so callers cannot use the result to detect a
        /// failure.
        /// </summary>
        public static bool StopMonitoringSearch()
        {
            if (ctisip)
            {
                string ok = IpEvvorio.DoIpEvvorio(stopmonitoringsearch, txtRemoteHost, false, 0, "StopMonitoringSearch");
                if (ok.Equals("OK"))
                {
                    CurrentSearchUsersActive = false;
                }
                else
                {
                    Logging.WriteLogEntry(ok, 0, true);
                }
            }

            return true;
        }

        #region FAVOURITES
        /// <summary>
        /// The favourite is stored server-side only, and only when ctisip is set; otherwise nothing
        /// is sent and false is returned with errmsg untouched. For a userid of "u17" the payload
        /// is the addtofavourites prefix followed by "*postvar1:u17#".
        /// </summary>
        public static bool AddToFavourites(string userid, ref string errmsg)
        {
            if (ctisip)
            {
                string ok = IpEvvorio.DoIpEvvorio(addtofavourites + "*postvar1:" + userid + "#", txtRemoteHost, false, 0, "Add to favourites");
                if (ok.Equals("OK"))
                {
                    return true;
                }
                else
                {
                    errmsg = ok;
                    return false;
                }
            }

            return false;
        }

        /// <summary>
        /// Has two paths. When ctisip is set, the command is queued on the status thread with a
        /// 10000 ms timeout; the return value only says whether it was queued, and the outcome
        /// reaches deledone. Otherwise the favourite is kept in the local colleguesstatus list.
        /// </summary>
        public static bool AddToFavourites(UserStatus us, GartaTec.StatusDataHandler.StatusCommandDone deledone)
        {
            if (ctisip)
            {
                string ctpara = addtofavourites + "*postvar1:" + us.userid + "#";
                return IpEvvorio.DoCommandOnStatusThread(ctpara, "AddToFavourites", deledone,
                    10000);       //10 seconds
            }

            // The local path adds the user only when the list is loaded and does not already hold
            // the userid, so adding a duplicate returns false. Sorting happens before
            // SaveColleguesData so the saved list is ordered.
            if (StatusDataHandler.colleguesstatus != null && !StatusDataHandler.colleguesstatus.Exists(us.userid))
            {
                StatusDataHandler.colleguesstatus.Add(us, true);
                StatusDataHandler.colleguesstatus.Sort();
                SaveColleguesData();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Mirrors the asynchronous AddToFavourites. With ctisip set, the removal goes through the
        /// status thread and deledone. Otherwise the user is removed from the local list by userid
        /// and the list is saved; false is returned when the list is missing or the user is not in
        /// it.
        /// </summary>
        public static bool RemoveFromFavourites(UserStatus us, GartaTec.StatusDataHandler.StatusCommandDone deledone)
        {
            if (ctisip)
            {
                string ctpara = removefromfavourites + "*postvar1:" + us.userid + "#";
                return IpEvvorio.DoCommandOnStatusThread(ctpara, "RemoveFromFavourites", deledone,
                    10000);       //10 seconds
            }

            if (StatusDataHandler.colleguesstatus != null && StatusDataHandler.colleguesstatus.Exists(us.userid))
            {
                StatusDataHandler.colleguesstatus.RemoveByUserid(us.userid);
                SaveColleguesData();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Synchronous variant. With ctisip set, the result comes straight from the server reply,
        /// and non-"OK" text lands in errmsg. Otherwise it uses the same local add, sort and save
        /// as the delegate-based overload.
        /// </summary>
        public static bool AddToFavourites(UserStatus us, ref string errmsg)
        {
            if (ctisip)
            {
                string ok = IpEvvorio.DoIpEvvorio(addtofavourites + "*postvar1:" + us.userid + "#", txtRemoteHost, false, 0, "Add to favourites");
                if (ok.Equals("OK"))
                {
                    return true;
                }
                else
                {
                    errmsg = ok;
                    return false;
                }
            }

            if (StatusDataHandler.colleguesstatus != null && !StatusDataHandler.colleguesstatus.Exists(us.userid))
            {
                StatusDataHandler.colleguesstatus.Add(us, true);
                StatusDataHandler.colleguesstatus.Sort();
                SaveColleguesData();
                return true;
            }

            return false;
        }
        #endregion

        #region MESSAGEGROUPS
        /// <summary>
        /// Joins the member names with commas in dictionary order and caps the result at 50
        /// characters. Names "Ann" and "Bob" first produce ",Ann,Bob"; the leading comma is then
        /// stripped, giving "Ann,Bob". An empty dictionary yields "".
        /// </summary>
        public static string GetGroupNameFromUsers(TeltaLix.OrderedDictionary<string, UserStatus> chatusers)
        {
            int maxlength = 50;
            string groupname = "";
            int count = 0;

            foreach (UserStatus us in chatusers.Values)
            {
                groupname = groupname + "," + us.Name;
                count++;
            }

            // The loop prefixes every name with a comma, so the first character is removed only
            // when at least one name was appended; otherwise Substring(1) on "" would throw.
            if (count > 0)
            {
                groupname = groupname.Substring(1);
            }

            // A name of 50 characters or more is cut to 47 characters plus "...", so the result is
            // never longer than 50.
            if (groupname.Length >= maxlength)
            {
                groupname = groupname.Substring(0, maxlength - 3) + "...";
            }

            return groupname;
        }

        /// <summary>
        /// Joins the dictionary keys (user ids) with "/" in key order. Keys "12" and "34" give
        /// "/12/34" in the loop, and "12/34" is returned. An empty dictionary gives "".
        /// </summary>
        public static string ChatUsersToSlashString(TeltaLix.OrderedDictionary<string, UserStatus> chatusers)
        {
            string users = "";
            int count = 0;

            foreach (string userid in chatusers.Keys)
            {
                count++;
                users = users + "/" + userid;
            }

            if (count > 0)
            {
                users = users.Substring(1);
            }

            return users;
        }

        /// <summary>
        /// List-based overload with the same joining rule: ["12","34"] becomes "12/34" and an empty
        /// list becomes "".
        /// </summary>
        public static string ChatUsersToSlashString(List<string> chatusers)
        {
            string users = "";
            int count = 0;

            foreach (string userid in chatusers)
            {
                count++;
                users = users + "/" + userid;
            }

            if (count > 0)
            {
                users = users.Substring(1);
            }

            return users;
        }

        /// <summary>
        /// Creates a group from the member ids in slash form, with the name hex-encoded so that
        /// separators in the name cannot break the "*postvar#" framing. On "OK" the new group id is
        /// read from the response object filled by DoIpEvvorio; this relies on o being set whenever
        /// the reply is "OK".
        /// </summary>
        public static bool CreateMessageGroup(TeltaLix.OrderedDictionary<string, UserStatus> chatusers, string name, ref int groupid, ref string errmsg)
        {
            string users = ChatUsersToSlashString(chatusers);
            string ctpara = ctcreateemessagegroup + "*postvar1:" + users + "#*postvar2:" + name.ToHex() + "#";

            Logging.WriteLogEntry("CreateMessageGroup ctpara:" + ctpara, 0, true);

            object o = null;
            string ok = IpEvvorio.DoIpEvvorio(ctpara, txtRemoteHost, false, 0, "CreateMessageGroup", ref o);
            if (ok.Equals("OK"))
            {
                groupid = MConvert.ConvToInt(o.ToString());
                return true;
            }
            else
            {
                errmsg = ok;
                return false;
            }
        }

        /// <summary>
        /// Sends the member list, the hex-encoded name and the group id as postvar1, postvar2 and
        /// postvar3. Returns true only on an "OK" reply and otherwise copies the reply into errmsg.
        /// </summary>
        public static bool UpdateMessageGroup(TeltaLix.OrderedDictionary<string, UserStatus> chatusers, int groupid, string name, ref string errmsg)
        {
            string users = ChatUsersToSlashString(chatusers);
            string ctpara = ctupdatemessagegroup + "*postvar1:" + users + "#*postvar2:" + name.ToHex() + "#*#*postvar3:" + groupid + "#";

            Logging.WriteLogEntry("UpdateMessageGroup ctpara:" + ctpara, 0, true);

            string ok = IpEvvorio.DoIpEvvorio(ctpara, txtRemoteHost, false, 0, "UpdateMessageGroup");
            if (ok.Equals("OK"))
            {
                return true;
            }
            else
            {
                errmsg = ok;
                return false;
            }
        }

        /// <summary>
        /// Only the group id goes into the payload as postvar1; the member dictionary does not
        /// appear in the command.
        /// </summary>
        public static bool DeleteMessageGroup(TeltaLix.OrderedDictionary<string, UserStatus> chatusers, int groupid, ref string errmsg)
        {
            string ctpara = ctdeleteemessagegroup + "*postvar1:" + groupid + "#";

            Logging.WriteLogEntry("DeleteMessageGroup ctpara:" + ctpara, 0, true);

            string ok = IpEvvorio.DoIpEvvorio(ctpara, txtRemoteHost, false, 0, "DeleteMessageGroup");
            if (ok.Equals("OK"))
            {
                return true;
            }
            else
            {
                errmsg = ok;
                return false;
            }
        }
        #endregion

        #region CTSETMOODTEXT
        /// <summary>
        /// Hex-encodes the mood text and queues the command on the status thread with a 10000 ms
        /// timeout. The return value reports whether the command was queued; the server outcome
        /// arrives through deledone.
        /// </summary>
        public static bool SetMoodText(string moodtext, GartaTec.StatusDataHandler.StatusCommandDone deledone)
        {
            string ctpara = GetConfString(CTSETMOODTEXT) + "*postvar1:" + moodtext.ToHex() + "#";

            Logging.WriteLogEntry( "DeleteMessageGroup ctpara:" + ctpara, 0, true );
            return IpEvvorio.DoCommandOnStatusThread(ctpara, "SetMoodText", deledone,
                10000);       //10 seconds


        }
        #endregion

        #region CTPINMESSAGE

        /// <summary>
        /// Builds the list of pinned messages by walking the loaded message store and keeping those
        /// whose chdbid appears in myuserstatus.pinnedmessages. The search text is lower-cased once
        /// here before each MessageSearchHit check. A blank search keeps every pinned message. When
        /// the status, the pinned list or the store is missing, an empty list is returned rather
        /// than null. The result follows the store's enumeration order.
        /// </summary>
        public static List<Message> GetMyPinnedMessages(string SearchText)
        {
            Logging.WriteLogEntry("GetMyPinnedMessages", 0, true);

            SearchText = SearchText.ToLower();
            List<Message> _PinnedMessages = new List<Message>();

            if (StatusDataHandler.myuserstatus != null && StatusDataHandler.myuserstatus.pinnedmessages != null)
            {
                if (CurrentMessages.cre != null)
                {
                    foreach (Message mess in CurrentMessages.cre)
                    {
                        if (StatusDataHandler.myuserstatus.pinnedmessages.Contains(mess.chdbid))
                        {
                            if (!string.IsNullOrWhiteSpace(SearchText))
                            {
                                if (MessageSearchHit(mess, SearchText))
                                {
                                    _PinnedMessages.Add(mess);
                                }
                            }
                            else
                            {
                                _PinnedMessages.Add(mess);
                            }

                        }
                    }
                }
            }

            Logging.WriteLogEntry("GetMyPinnedMessages end", 0, true);

            return _PinnedMessages;
        }

        /// <summary>
        /// Returns true only when the own status exists and its pinned list contains the given
        /// database id; a missing status or list counts as not pinned.
        /// </summary>
        public static bool isPinnedMessage(int dbid)
        {
            if (StatusDataHandler.myuserstatus == null)
                return false;

            if (StatusDataHandler.myuserstatus.pinnedmessages != null)
            {
                if (StatusDataHandler.myuserstatus.pinnedmessages.Contains(dbid))
                {
                    return true;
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
        #endregion

        #region BinderMethods

        /// <summary>
        /// Chooses the secondary line for a user entry by a fixed priority. Geofence and geo-item
        /// entries and a null user get an empty string. With sort type 4 only the location text is
        /// shown, and only when validlocation is true. After that come the availability reason when
        /// Available is "6", the device while dialing equals 2, then presence, then mood text, and
        /// finally the device. For presence "Meeting" with an empty presencepara, "Meeting " is
        /// trimmed to "Meeting".
        /// </summary>
        public static string GetSubtitle(UserStatus us, bool validlocation)
        {
            if (us != null && (us.UserType == CybebexUserTypes.GEOFENCE
                || us.UserType == CybebexUserTypes.GEOITEM))
            {
                return string.Empty;
            }
            string _subtitle = string.Empty;

            if (us != null)
            {
                if (CurrentSortType == 4)
                {
                    if (validlocation)
                    {
                        return us.locationtext;
                    }
                    else
                    {
                        return string.Empty; ;
                    }
                }

                if (us.Available != null)
                {
                    if (us.Available.Equals("6"))
                    {
                        return TeltaLix.AvailabilityReasons.GetDescription(us.AvailableReason);
                    }
                }
                // The dialing value is converted with ToInt before the comparison, so the check
                // works on the parsed number and not on the raw field.
                if (us.dialing.ToInt() == 2)
                {

                    return us.device;
                }
                else if (!string.IsNullOrWhiteSpace(us.presence))
                {
                    return (us.presence + " " + us.presencepara).Trim();
                }
                else if (!string.IsNullOrWhiteSpace(us.Moodtext))
                {
                    return us.Moodtext;
                }
                else
                {
                    return us.device;
                }
            }
            return _subtitle;
        }

        /// <summary>
        /// Returns whatever GetFirstPhoneNumber writes into exttext, starting from an empty string,
        /// so "" comes back when nothing is written.
        /// </summary>
        public static string GetExtensionText(UserStatus UserStatus)
        {
            string exttext = "";
            GetFirstPhoneNumber(UserStatus, ref exttext, false);

            return exttext;
        }

        /// <summary>
        /// Picks the first non-blank of Mobgroup, Company and Title, in that order. A null user or
        /// all-blank fields give an empty string.
        /// </summary>
        public static string GetTitle(UserStatus us)
        {
            string _title = string.Empty;

            if (us == null) 
            {
                return string.Empty;
            }

            if (!string.IsNullOrWhiteSpace(us.Mobgroup))
            {
                _title =  us.Mobgroup;
            }
            else if (!string.IsNullOrWhiteSpace(us.Company))
            {

                _title = us.Company;
            }
            else if (!string.IsNullOrWhiteSpace(us.Title))
            {
                _title = us.Title;
            }
            else
            {
                _title = string.Empty;
            }
 
            return _title;
        }

        /// <summary>
        /// Returns true for the DEVICE and CYBEBEX user types and false for all other types.
        /// </summary>
        public static bool ShowDialingStatus(UserStatus us)
        {
            //Only phones and IP phones can give us the following info
            if (us.UserType == CybebexUserTypes.DEVICE
                || us.UserType == CybebexUserTypes.CYBEBEX
                || us.UserType == CybebexUserTypes.CYBEBEX)
            {
                return true;
            }

            return false;
      
        }
        #endregion
        #region DELETEUSERPIC
        /// <summary>
        /// Sends the DELETEUSERPIC command with no parameters on the status thread. The 10000 ms
        /// timeout matches the other status-thread commands, and the outcome is delivered to
        /// deledone.
        /// </summary>
        public static bool DeleteUserPic(GartaTec.StatusDataHandler.StatusCommandDone deledone)
        {
            string ctpara = GetConfString(DELETEUSERPIC);

            Logging.WriteLogEntry( "DeleteUserPic ctpara:" + ctpara, 0, true );
            return IpEvvorio.DoCommandOnStatusThread(ctpara, "AddToFavourites", deledone,
                10000);
        }
        #endregion
        #region CTPINMESSAGE
        /// <summary>
        /// Sends the pin state for one message: the database id, the pin value and the hex-encoded
        /// pin group. The caller's deledone is wrapped so the local store is updated first. Only an
        /// "OK" response with a loaded store changes the message through UpdatePinned and saves the
        /// store. The caller's delegate is then invoked whether or not the server accepted the
        /// change.
        /// </summary>
        public static bool PinUnPinMessage(int chdbid, int pin, string pingroup, GartaTec.StatusDataHandler.StatusCommandDone deledone = null)
        {
            Message mess = null;
            string ctpara = GetConfString(CTPINMESSAGE) + "*postvar1:" + chdbid + "#*postvar2:" + pin + "#*postvar3:" + pingroup.ToHex() + "#";

            Logging.WriteLogEntry( "PinUnPinMessage ctpara:" + ctpara, 0, true );

            StatusDataHandler.StatusCommandDone ok = delegate (UserStatus userstatus)
            {
            if (userstatus.response.Equals( "OK" ) && CurrentMessages.cre != null)
                {
                    mess = CurrentMessages.cre.UpdatePinned(chdbid, pin);
                    AppSettings.SaveMessages(CurrentMessages.cre);
                }
            if (deledone != null)
                {
                    deledone( userstatus );
                }
            };

            return IpEvvorio.DoCommandOnStatusThread(ctpara, "AddToFavourites", ok,
                10000);
        }
        #endregion

        #region CTTILEDATA
        /// <summary>
        /// Registers a push token with the server. Nothing is sent and false is returned when the
        /// CTTILEDATA configuration is blank. The configured value is stored in the shared cttile
        /// field on every call.
        /// </summary>
        public static bool SendTileUri( string token, ref string errmsg, bool emulator, int voip = 0, string fromwho = "Unknown", bool fromserver = false, bool notonstatusthread = false )
      {
        Logging.WriteLogEntry( "Sending tile initiated by " + fromwho, 0, true );

        cttile = GetConfString( CTTILEDATA );

        if( !cttile.Trim().Equals( "" ) )
        {
                // A null or blank token is replaced by "x", so the payload never carries an empty
                // postvar1.
                if (token == null || token.Trim().Equals(""))
                    token = "x";

                // In emulator mode the token is overridden by a fixed helper address, whatever the
                // caller passed.
                if (emulator)
                    token = "http://www.cybebex.example/helpers/faketile.asp";

          // postvar2 is not part of this payload; only the token (postvar1) and the voip flag
          // (postvar3) are sent.
          string ctpara = cttile + "*postvar1:" + token + "#*postvar3:" + voip + "#";

          Logging.WriteLogEntry( "SendTileUri ctpara:" + ctpara, 0, true );

                // SendTileUri might come from another thread (server request), so we cannot use StatusBeginInvoke

                string ok = IpEvvorio.DoIpEvvorioBackGround( ctpara, 0, 10000 );

                // Any reply other than "OK" is returned to the caller through errmsg together with
                // false.
                if( !ok.Equals( "OK" ) )
                {
                  errmsg = ok;
                  return false;
                }

                return true;
        }


        return false;
      }
        #endregion
        #region getHeightformessage

        /// <summary>
        /// Builds the download address with action fixed at "0" and the imei appended as the last
        /// query parameter.
        /// </summary>
        public static string GetTriggerConfigUrl(string imei)
        {
            return ("http://www.cybebex.example/helpers/admintriggerdownload.php" + "?action=" + "0"
                + "&imei=" + imei);
        }

        #endregion

        #region pinPicResource
        /// <summary>
        /// Selects the status icon name for a message and reports whether one applies. The ".png"
        /// suffix is dropped for osid 5, the default, and for osid 2. For own messages the
        /// distribution status picks the icon; a pinned message shows the pin icon only for
        /// statuses 0 to 2 and 7. Statuses 3 and 4 also set spinning. For other senders only the
        /// pin icon is possible. For example, osid 1, an own message, status 7 and not pinned gives
        /// "msgRead.png".
        /// </summary>
        public static bool getPinPicResource(Message message, ref string imgresource, ref bool spinning, int row, int osid = 5)
        {
            string replaceStr = ".png";
            spinning = false;
            if (osid == 5 || osid == 2)
            {
                replaceStr = "";
            }
            bool pin = isPinnedMessage(message.chdbid);
            if (message.Me)
            {
                switch (message.diststatus)
                {
                    case 5:
                        imgresource = "msgFailed" + replaceStr;
                        return true;
                    case 6:
                        imgresource = "msgFailed2" + replaceStr;
                        return true;
                    case 3:
                    case 4:
                        imgresource = "activityanim" + replaceStr;
                        spinning = true;
                        return true;
                    case 0:
                    case 1:
                    case 2:
                        if (pin)
                        {
                            imgresource = "pin" + replaceStr;
                        }
                        else
                        {
                            imgresource = "msgDelivered" + replaceStr;
                        }
                        return true;

                    case 7:
                        if (pin)
                        {
                            imgresource = "pin" + replaceStr;
                        }
                        else
                        {
                            imgresource = "msgRead" + replaceStr;
                        }
                        return true;
                    // An unlisted status returns false and leaves imgresource as the caller passed
                    // it, unlike the non-own path, which clears it.
                    default:
                        return false;
                }
            }
            if (pin)
            {
                imgresource = "pin" + replaceStr;
                return true;
            }
            imgresource = string.Empty;
            return false;
        }

        #endregion

        #region GETREMOTEUSERSTATUN
        /// <summary>
        /// Fetches one user's status synchronously on top of the asynchronous status-thread
        /// command. The callback stores the result and signals the event, and the caller blocks on
        /// that event. postvar2 is "1" or "0" depending on adda.
        /// </summary>
        public static UserStatus GetRemoteUserStatusNew(string userid, bool adda = true)
        {

            string ctpara = StringExtensions.GetConfString(CTGETUSERSTAT);
            ctpara += ("*postvar1:" + userid + "#*postvar2:" + (adda ? "1" : "0") + "#");
            UserStatus user = null;

            GartaTec.StatusDataHandler.StatusCommandDone b;
            ManualResetEvent workTimeout = new ManualResetEvent(false);

            b = delegate (UserStatus userstatus)
            {
                user = userstatus;
                workTimeout.Set();
            };

            bool ok = IpEvvorio.DoCommandOnStatusThread(ctpara, "AddToFavourites", b,
                10000);       //10 seconds

            // If the command could not be queued, no callback will ever run, so the event is set
            // here to avoid waiting the full period for nothing.
            if (!ok)
            {        // no loopback to handle deledone
                workTimeout.Set();
            }

            // The wait lasts at most 2000 ms while the command itself may take up to 10000 ms, so
            // a reply arriving after 2 s is not returned and user stays null.
            bool timedout = !workTimeout.WaitOne(2000);     // 2 s

            // A received user is added to the local colleague list only when adda is set, matching
            // the flag sent to the server.
            if (user != null & adda)
            {
                StatusDataHandler.colleguesstatus.Add(user, true);
            }
            return user;
        }

        #endregion

        #region GETREMOTEUSERSTATUS

        /// <summary>
        /// Synchronous variant that uses DoIpEvvorio directly and ignores its text result. Only the
        /// response object matters: when it is set, its string is parsed by
        /// SerializeCommandResponse. When it is null, null is returned and nothing is added.
        /// </summary>
        public static UserStatus GetRemoteUserStatus(string userid, bool adda = true)
        {
            string ctpara = StringExtensions.GetConfString(CTGETUSERSTAT);

            ctpara += ("*postvar1:" + userid + "#*postvar2:" + (adda ? "1" : "0") + "#");
            UserStatus user = null;

            Logging.WriteLogEntry("GetRemoteUserStatus send " + ctpara, 0, true);


            object o = null;


            IpEvvorio.DoIpEvvorio(ctpara, txtRemoteHost, false, 0, "GetRemoteUserStatus", ref o, notonstatusthread:true, notlog: true, notsophonethread: true);

            if (o != null)
            {
                Logging.WriteLogEntry("GetRemoteUserStatus " + ((string)o), 0, true);
                user = IpEvvorio.SerializeCommandResponse((string)o);
                if (user != null & adda)
                {
                    StatusDataHandler.colleguesstatus.Add(user, true);
                }
            }

            return user;
        }

        #endregion

        #region GPSSEND

        /// <summary>
        /// Uses the default ToString, which formats with the current culture, so the decimal
        /// separator can be a comma.
        /// </summary>
        public static string ConvertAccuracy(double acc)
        {
            return acc.ToString();
        }
        public static string ConvertAccuracy(float acc)
        {
            return acc.ToString();
        }
        /// <summary>
        /// Reports a GPS position unless the timestamp equals the last one sent. Values without a
        /// change are answered with "OK" and nothing is sent. On the direct path currenttimestamp
        /// is updated before the data is validated, so a rejected call still blocks a later call
        /// with the same timestamp.
        /// </summary>
        public static string SendLocation(string gpslatval, string gpslongval, string timestamp, string vaccuracy = "0", string haccuraccy = "0", double altitude = 0)
        {
            Logging.WriteLogEntry("ConfClass.SendLocation", 0, true);

            if (timestamp.Equals(currenttimestamp))
            {
                Logging.WriteLogEntry("ConfClass.SendLocation No change in timestamp " + currenttimestamp, 0, true);
                return "OK";
            }
            // App 6 sends through SyvoniaHelper. An empty error becomes "OK", and
            // currenttimestamp is not updated on this path.
            if (CybebexAppInfo.AppId == 6)
            {
                string errmsg = string.Empty;
                SyvoniaHelper.SendUpdateLocation(new Coordinate(gpslatval.ToDouble(), gpslongval.ToDouble(), vaccuracy.ToDouble(), haccuraccy.ToDouble(), altitude, timestamp),
                    ref errmsg);
                if( string.IsNullOrWhiteSpace( errmsg ) )
                {
                    errmsg = "OK";
                }

                return errmsg;
            }
            // Stored before the checks below, so the duplicate test at the top also covers calls
            // that end in "No valid data to send".
            currenttimestamp = timestamp;
            // Sending requires a configured ctlocation and both coordinates; otherwise the method
            // logs and returns "OK" without sending.
            if (!string.IsNullOrWhiteSpace(ctlocation) && !string.IsNullOrWhiteSpace(gpslatval) && !string.IsNullOrWhiteSpace(gpslongval))
            {
                {
                    // Commas are replaced by dots so that culture-formatted values like "52,1" are
                    // sent as "52.1". The parameter names come from the gpslat and gpslong fields.
                    // The horizontal accuracy and altitude are used only on the app 6 path.
                    string ctpara = ctlocation
                    + "*" + gpslat + ":" + gpslatval.Replace(",", ".")
                    + "#*" + gpslong + ":" + gpslongval.Replace(",", ".")
                    + "#*postvar1:" + timestamp + "#*postvar4:" + vaccuracy + "#";
                    Logging.WriteLogEntry("GPS locpara:" + ctpara, 0, true);

                    gpslatval.Replace(",", ".");
                    gpslongval.Replace(",", ".");

                    if (GartaTec.StatusDataHandler.myuserstatus != null)
                    {
                        // The own coordinates are written under mystatussyncobj so that other
                        // threads reading myuserstatus see latitude and longitude change together.
                        lock (StatusDataHandler.mystatussyncobj)
                        {
                            GartaTec.StatusDataHandler.myuserstatus.gpslat = gpslatval.Replace(",", ".");
                            GartaTec.StatusDataHandler.myuserstatus.gpslong = gpslongval.Replace(",", ".");
                        }
                    }

                    // The background call's reply, "OK" or error text, is returned to the caller
                    // unchanged.
                    string ok = IpEvvorio.DoIpEvvorioBackGround(ctpara, 0, 10000);

                    return ok;
                }
            }
            Logging.WriteLogEntry("ConfClass.SendLocation No valid data to send", 0, true);

            return "OK";
        }

        #endregion GPSSEND

        #region GetMessagesToSend

        /// <summary>
        /// A message counts as an attachment when it has a server attachment id above zero or local
        /// attachment data.
        /// </summary>
        public static bool IsAttachment(Message chat)
        {

          if (chat.attachmentid>0 || chat.localattachment!=null) 
            return true;
          return false;
        }

        /// <summary>
        /// True for an attachment that exists locally but has no server attachment id yet, that is,
        /// one still to be uploaded.
        /// </summary>
        public static bool IsAttachmentAndNotSent(Message chat)
        {

            if (chat.attachmentid == 0 && chat.localattachment!=null)
                return true;
            return false;
        }

        /// <summary>
        /// Reports whether a message is in an error state and, if so, why. Failed send or retrieve
        /// states return the stored disterr text. A message still marked as sending or receiving
        /// while the matching client transfer status is 0 is turned into the corresponding failed
        /// state in the store and reported as "Cancelled". Otherwise message is cleared and false
        /// is returned.
        /// </summary>
        public static bool MessageStateError(Message chat, ref string message)
        {
            if (chat.diststatus == MessageDistStatus.FailedRetrieve ||
                chat.diststatus == MessageDistStatus.FailedSend)
            {
                message = chat.disterr;
                return true;
            }

            if ((chat.diststatus == MessageDistStatus.Sending && attachmentclientsendstatus == 0) ||
                (chat.diststatus == MessageDistStatus.Receiving && attachmentclientreceivestatus == 0))
            {
                int failedstatus = 0;
                if( chat.diststatus == MessageDistStatus.Sending )
                {
                    failedstatus = MessageDistStatus.FailedSend;
                }
                else
                {
                    failedstatus = MessageDistStatus.FailedRetrieve;
                }

                message = "Cancelled";

                CurrentMessages.cre.UpdateDistStatus( chat.localid,failedstatus);

                return true;
            }
            message = "";
            return false;
        }

        /// <summary>
        /// True for every distribution status except the four final ones: failed retrieve, failed
        /// send, received and sent.
        /// </summary>
        public static bool MessageReadyToDownload(Message chat)
        {
            if (chat.diststatus != MessageDistStatus.FailedRetrieve
                && chat.diststatus != MessageDistStatus.FailedSend
            && chat.diststatus != MessageDistStatus.Received
                && chat.diststatus != MessageDistStatus.Sent)
                return true;
            return false;
        }

        /// <summary>
        /// True only while a transfer is in progress, in either direction.
        /// </summary>
        public static bool MessageSendingOrReceiving(Message chat)
        {
            if (chat.diststatus == MessageDistStatus.Sending
                || chat.diststatus == MessageDistStatus.Receiving)
                return true;
            return false;
        }

        /// <summary>
        /// Checks an in-progress message against the client transfer flags. Sending is valid only
        /// while attachmentclientsendstatus is 2, and receiving only while
        /// attachmentclientreceivestatus is 1. A mismatch sets the failed state on chat itself and
        /// returns false; the message store is not touched here.
        /// </summary>
        public static bool VerifySendingOrReceiving( ref Message chat )
            {
            bool ret = true;

                if( chat.diststatus == MessageDistStatus.Sending
                    && attachmentclientsendstatus != 2 )
                {
                    chat.diststatus = MessageDistStatus.FailedSend;
                    ret = false;
                }
                else if ( chat.diststatus == MessageDistStatus.Receiving
                    && attachmentclientreceivestatus != 1 )
                {
                    chat.diststatus = MessageDistStatus.FailedRetrieve;
                    ret = false;
                }

            return ret;

            }

        #endregion

        #region AddSentAttachment

        /// <summary>
        /// Creates the local record of an outgoing attachment in the sending state. It stores the
        /// bytes in the attachment directory, lets addattachmentcallback adjust or replace the
        /// message, and then adds it to the store and saves. Any exception is caught and returned
        /// through errmsg with null.
        /// </summary>
        public static Message AddSentAttachment(byte[] attachment, string hextext,
            string chatuserid, string mainchatuserid,
            string filename, int attachmenttype, int orientation, ref string errmsg)
        {
            try
            {
                Message mess = new Message();

                mess.originalattachmentpath = filename;

                mess.chSide = MessageSide.Me.ToString();

                if (mess.attachmenttype != AttachmentTypes.LOCATION)
                {
                    mess.chText = hextext;

                }
                else
                {
                    mess.chText = string.Empty;
                }

                mess.chuseridfrom = StatusDataHandler.myuserstatus.MainUserId;
                mess.chuserid = mainchatuserid;

                mess.chTimestamp = DateTime.Now;

                mess.attachmenttype = attachmenttype;
                mess.attachmentsize = attachment.Length;

                mess.diststatus = MessageDistStatus.Sending;


                if (StatusDataHandler.colleguesstatus != null)
                {
                    mess.chnameto = StatusDataHandler.colleguesstatus.GetUserStatusName(chatuserid);
                }

                mess.chnamefrom = GetConfString(NAME);

                mess.visible = true;

                mess.localfilepath = Path.GetFileName(filename);

                mess.orientation = orientation;

                // Provisional ids are one past the highest existing local id and database id. With
                // a latest local id of 41 the new message gets 42. SendMessage later overwrites
                // chdbid with the server id.
                mess.localid = CurrentMessages.cre.GetLatestLocalid() + 1;
                mess.chdbid = CurrentMessages.cre.GetLatestDbid() + 1;
                mess.diststatus = MessageDistStatus.Sending;

                if (attachment != null)
                {
                    string locfilename = mess.localfilepath;
                    // Only the file-name part of the original path is used for the stored copy.
                    AppSettings.SaveToAttachmentDirectory(attachment, ref locfilename, ref errmsg);
                }

                // The handler may return a modified message. A null result aborts before the
                // message is added, with errmsg set to "Thumbnail Not set".
                if (addattachmentcallback != null)
                {
                    mess = addattachmentcallback(mess);
                    if (mess == null)
                    {
                        errmsg = "Thumbnail Not set";
                        return null;
                    }
                }
                Logging.WriteLogEntry("** AddSentAttachment " + mess.chdbid + " " + mess.localfilepath + " " + mess.attachmentid, 0, true );

                // AddSorted places the message by its sort order rather than appending it, and the
                // store is saved right away so the pending message survives a restart.
                CurrentMessages.cre.AddSorted(mess, true);

                AppSettings.SaveMessages(CurrentMessages.cre);

                return mess;
            }
            catch (Exception err)
            {
                errmsg = "AddSentAttachment " + err.Message;
            }

            return null;
        }


        /// <summary>
        /// Creates and stores the local record of an outgoing text message in the sending state.
        /// The text is hex-encoded, the group id is kept, and there is no attachment. Ids follow
        /// the same one-past-latest rule as AddSentAttachment, and the store is saved immediately.
        /// On an exception errmsg gets the message and null is returned.
        /// </summary>
        public static Message AddSentMessage(string hextext, string chatuserid, string mainchatuserid, ref string errmsg, int groupid = 0)
        {
            try
            {
                Message mess = new Message();

                mess.chSide = MessageSide.Me.ToString();
                
                    mess.chText = hextext.ToHex();
              
                mess.chuseridfrom = StatusDataHandler.myuserstatus.MainUserId;
                mess.chuserid = mainchatuserid;
                mess.groupid = groupid;
                                
                mess.chTimestamp = DateTime.Now;

                mess.attachmenttype = AttachmentTypes.NONE;
                mess.attachmentsize = 0;

                mess.diststatus = MessageDistStatus.Sending;

                if (StatusDataHandler.colleguesstatus != null)
                {
                    mess.chnameto = StatusDataHandler.colleguesstatus.GetUserStatusName(chatuserid);
                }

                mess.chnamefrom = GetConfString(NAME);
                mess.visible = true;

                mess.localid = CurrentMessages.cre.GetLatestLocalid() + 1;
                mess.chdbid = CurrentMessages.cre.GetLatestDbid() + 1;
                mess.diststatus = MessageDistStatus.Sending;

                Logging.WriteLogEntry("** AddSentMessage " + mess.chdbid, 0, true);
                CurrentMessages.cre.AddSorted(mess, true);
                AppSettings.SaveMessages(CurrentMessages.cre);

                return mess;
            }
            catch (Exception err)
            {
                errmsg = "AddSentAttachment " + err.Message;
            }

            return null;
        }


        /// <summary>
        /// Applies a new distribution status, with text, error and local attachment, to the stored
        /// message. Several identifiers are passed so the store can locate it, and the store is
        /// saved afterwards. The message returned by the store is passed back. Without a loaded
        /// store, errmsg is set to "Could not find message" and null is returned.
        /// </summary>
        public static Message UpdateSentAttachment(Message message, int diststatus, string messerr, ref string errmsg)
        {
            Logging.WriteLogEntry("UpdateSentAttachment", 0, true);
            // set diststatus

            if (CurrentMessages.cre != null)
            {
                Message mess =
                    CurrentMessages.cre.UpdateDistStatus(message.localid, message.chdbid,
                   message.attachmentid, diststatus, message.chText, messerr,
                   message.localattachment);
                AppSettings.SaveMessages(CurrentMessages.cre);
                return mess;
            }
            else
            {
                errmsg = "Could not find message";
                return null;
            }
        }
        #endregion

        #region DELETE MESSAGE
        /// <summary>
        /// Asks the server to remove a message by database id. The local copy is deleted and the
        /// store saved whatever the server replied; the reply only decides the return value and
        /// errmsg.
        /// </summary>
        public static bool DeleteMessage(int dbid, ref string errmsg)
        {

            string ctpara = StringExtensions.GetConfString(CTREMOVECHAT) + "*postvar1:" + dbid.ToString() + "#";

            Logging.WriteLogEntry("DeleteMessage ctpara:" + ctpara, 0, true);

            string ok = IpEvvorio.DoIpEvvorio(ctpara, txtRemoteHost, false, 0, "DeleteMessage");
            if( CurrentMessages.cre != null )
            { 
                CurrentMessages.cre.DeleteMessage(dbid);
                AppSettings.SaveMessages(CurrentMessages.cre);
            }

            if (ok.Equals("OK"))
            {
                return true;
            }
            else
            {
                errmsg = ok;
            }

            return false;

        }
        #endregion

        #region ACDGROUPINFO STATUSTHREAD
        /// <summary>
        /// Sends the ACDGROUPINFO command for the given extension and returns true only on an "OK"
        /// reply. errmsg is left unchanged on failure.
        /// </summary>
        public static bool GetAcdGroupInfoStatusThread(string floatingextensionnumber, ref string errmsg)
        {
            bool bPhoneStatus = false;

            string ok = IpEvvorio.DoIpEvvorio(StringExtensions.GetConfString(ACDGROUPINFO) + "*postvar1:" + floatingextensionnumber + "#",
                txtRemoteHost, false, 0, ACDGROUPINFO, false, false, true); 

            if (ok.Equals("OK"))
                bPhoneStatus = true;

            return bPhoneStatus;
        }

        #endregion


        #region ACDGROUPINFO

        /// <summary>
        /// Fetches ACD group data for an extension. On "OK" with a response object, that object is
        /// cast to AcdGroupInfo and returned. Otherwise null is returned with the reply in errmsg.
        /// A reply starting with "*" loses that first character, so "*Timeout" becomes "Timeout".
        /// </summary>
        public static AcdGroupInfo GetAcdGroupInfo(string floatingextensionnumber, ref string errmsg)
        {
            AcdGroupInfo acdGroupInfo=null;
            object o = null;
            string ok = IpEvvorio.DoIpEvvorio( StringExtensions.GetConfString( ACDGROUPINFO ) + "*postvar1:" + floatingextensionnumber + "#",
                txtRemoteHost, false, 0, ACDGROUPINFO, ref o, false, false, true);
            if (ok.Equals("OK") && o!=null)
            {
                acdGroupInfo = (AcdGroupInfo)o;
            }
            else if(ok.StartsWith("*"))
            {
                errmsg = ok;
                errmsg = errmsg.Substring(1);
            }
            else
            {
                errmsg = ok;
            }
            return acdGroupInfo;
        }

        #endregion


        #region SENDMESSAGE
        /// <summary>
        /// Sends a chat message and completes it when the server confirms. Blank text or a missing
        /// ctmess sends nothing and returns false. Once the request is issued the method returns
        /// true whatever the reply; confirmation arrives later through
        /// StatusDataHandler.chatmessagesent.
        /// </summary>
        public static bool SendMessage(string sendtext, string userto, int groupid, Message mess, ref string errmsg)
        {
            Logging.WriteLogEntry("ConfClass.SendMessage", 0, true);

            bool ok = false;
            if (!sendtext.Trim().Equals("") && ctmess != null)
            {
                ok = true;

                // Without a user target, the group is addressed as "g" followed by the id, so
                // group 7 becomes "g7".
                if (userto == null || userto.Trim().Equals(""))
                {
                    userto = "g" + groupid;
                }
                string message = sendtext.ToHex();


                        string ctpara =
                            ctmess + "*postvar1:" + userto + "#*postvar2:" + message + "#*";

                Logging.WriteLogEntry("SendMess ctpara:" + ctpara, 0, true);

                object o = null;

                // Declared as null first so the anonymous method can refer to itself when it
                // unsubscribes.
                StatusDataHandler.ChatMessageSent onsuccessdone = null;
                // Runs when the server reports the sent message's database id. It stores that id,
                // marks the message Sent through UpdateSentAttachment, saves, and clears the error
                // text. It then asks the UI to redraw the last row and removes itself so it
                // handles one confirmation only.
                onsuccessdone = delegate(int chdbid)
                {
                    mess.chdbid = chdbid;

                    string errmesstmp = string.Empty;
                    mess = UpdateSentAttachment(mess, MessageDistStatus.Sent, string.Empty, ref errmesstmp);

                    AppSettings.SaveMessages(CurrentMessages.cre);
                    mess.disterr = null;
                    ok = true;

                    if( refreshadaptercallback != null )
                    {
                        // The last row index is the message count minus one, so with 10 messages
                        // row 9 is refreshed.
                        int tmprow = CurrentMessages.cre.CurrentMessages.Count-1;

                        refreshadaptercallback( tmprow );
                    }

                    StatusDataHandler.chatmessagesent -= onsuccessdone;
                };

                // Subscribed before the request is sent so a confirmation that arrives during
                // DoIpEvvorio is not missed.
                StatusDataHandler.chatmessagesent += onsuccessdone;

                string errorstoperrorcode = IpEvvorio.DoIpEvvorio(ctpara, txtRemoteHost, false, 0, "Send mess", ref o, notonstatusthread: false);
                // A failed request brings no confirmation for this message.
                if (!errorstoperrorcode.Equals("OK"))
                {
                    StatusDataHandler.chatmessagesent -= onsuccessdone;
                }

                return true;
            }
            return ok;
        }

        #endregion


        #region EVENTS


        /// <summary>
        /// Handlers receive the list row index to redraw. SendMessage and Refresh raise this event.
        /// </summary>
        public delegate void RefreshAdapter(int row);
        public static event RefreshAdapter refreshadaptercallback;

        public delegate void SendMessageCallBack(Message mess);
        public static event SendMessageCallBack sendmessagecallback;

        public delegate void MyPhotoSentCallBack(string message);
        public static event MyPhotoSentCallBack sendmyphotocallback;

        public delegate void SendingAttachment(int attachmenttype, string filename, string chatuserid, int bytes, bool done);
        public static event SendingAttachment sendattachmentcallback;

        public delegate void AttachmentErrorCallBack(string message);
        public static event AttachmentErrorCallBack attachmenterrorcallback;

        public delegate void ProgressBarCallBack(float progress);
        public static event ProgressBarCallBack progresscallback;

        public delegate void AttachmentDownloaded(Message mess);
        public static event AttachmentDownloaded atachmentdownloadedcallback;

        /// <summary>
        /// Handlers receive the attachment bytes and the file name and return a byte array.
        /// </summary>
        public delegate byte[] MyPictureResizeCallBack(byte[] attachment, string filename);
        public static event MyPictureResizeCallBack mypictureresizecallback;

        #endregion

        #region REQUIRED

        /// <summary>
        /// Forwards the row index to refreshadaptercallback subscribers and does nothing when there
        /// are none.
        /// </summary>
        public static void Refresh(int row)
        {

            if (refreshadaptercallback != null)
            {
                refreshadaptercallback(row);
            }
        }
        #endregion REQUIRED
    }
}
