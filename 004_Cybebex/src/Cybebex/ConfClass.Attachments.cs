/*
 * Handles attachment upload and download, call-log display data, contact and call-log sort state,
 * and thin wrappers that build server command strings for IpEvvorio. SendAttachment and
 * DownloadAttachment first update in-memory message state and notify the UI on the calling thread,
 * then queue the network transfer as an MThreadPool work item that reports back through the static
 * callbacks. The transfers coordinate through IpEvvorio.mre_Attachment: the upload worker sets it
 * when it finishes, and the download worker waits on it, resets it for its own transfer and sets
 * it again at the end. The sort code steps an index cyclically through an array of sort codes and
 * maps the current code to a freshly built CybebexOrder. The command wrappers join '*postvar'
 * segments and either call IpEvvorio synchronously and check for an "OK" reply, or queue the
 * command on the status thread with a completion delegate.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TeltaLix;
using GartaTec;

namespace Cybebex
{
    public static partial class ConfClass
	{
        /// <summary>
        /// Records the outgoing attachment locally, notifies the UI, then uploads on a pool thread
        /// and returns before the upload finishes. For MYPICTURE the bytes go through
        /// mypictureresizecallback and become the user's phonebook picture, and no chat message is
        /// created. For other types a local message is added unless resend is set or the type is
        /// COMRADIO or COMRADIOSPLIT. In those cases mess stays null, which takes the
        /// error-callback branch below, but the upload is still queued.
        /// </summary>
        public static void SendAttachment(byte[] attachment, int attachmenttype, string filename, string chatuserid, string mainchatuserid, string messtext, IpEvvorio.AttachmentUploadProgress uploadprogress, int orientation, bool resend = false, bool reusesocket = true)
        {
			// attachmentclientsendstatus stays 2 while this upload is pending and is set back to 0
			// as one of the worker's last steps.
			attachmentclientsendstatus = 2;
			Logging.WriteLogEntry("*** SendAttachment " + filename, 0);
            string errmsg = string.Empty;
            // chatgroup is never changed, so every upload from this method passes group 0.
            int chatgroup = 0;
            // Only the file-name part is sent, cut at the first '?', e.g. a path ending in
            // "photo.jpg?x=1" is uploaded as "photo.jpg".
            string actualfilename = Path.GetFileName(filename);
            actualfilename = actualfilename.Split(new char[] { '?' })[0];
            MobComm.Message mess = null;
            if (attachmenttype == MobComm.AttachmentTypes.MYPICTURE)
            {
                // The callback's result replaces the bytes, so both the stored status picture and
                // the upload below use the resized data.
                attachment = mypictureresizecallback(attachment, filename);
                if(StatusDataHandler.myuserstatus != null)
                {
                    // Taking mystatussyncobj orders this write with any other code that locks the
                    // same object.
                    lock (StatusDataHandler.mystatussyncobj)
                    {
                        StatusDataHandler.myuserstatus.phonebookpic = attachment;
                    }
                }
            }
            else
            {
                
                // Created on demand so the code below and the worker's refresh step have a
                // collection to use.
                if (CurrentMessages.cre == null)
                {
                    Logging.WriteLogEntry("ConfClass SendAttachment new MobComm.MessageCollection");
                    CurrentMessages.cre = new MobComm.MessageCollection();
                }
                if (!resend && attachmenttype != MobComm.AttachmentTypes.COMRADIO && attachmenttype != MobComm.AttachmentTypes.COMRADIOSPLIT)
                {
                    // A null result makes the next block pass errmsg to attachmenterrorcallback; a
                    // message makes it raise the sent-message and attachment callbacks.
                    mess = AddSentAttachment(attachment,
                        messtext, chatuserid, mainchatuserid, filename, attachmenttype, orientation, ref errmsg);
                }
                if (mess == null)
                {
                    if (attachmenterrorcallback != null)
                    {
                        attachmenterrorcallback(errmsg);
                    }
                }
                else
                {
                    if (sendmessagecallback != null)
                    {
                        sendmessagecallback(mess);
                    }
                    if (sendattachmentcallback != null)
                    {
                        // Called with false here, before the transfer, and again from the worker
                        // with true after the transfer, whatever its outcome.
                        sendattachmentcallback(attachmenttype, Path.GetFileName(filename), chatuserid, 0, false);
                    }
                }
                
            }
            // The lambda captures mess, attachment and errmsg, so the worker sees the message
            // added above and the possibly resized bytes.
            MThreadPool.QueueUserWorkItem(() =>
                {
                    MobComm.UserStatus ussend = null;
                    // currmess starts as the local message and is replaced by each result of
                    // UpdateSentAttachment below.
                    MobComm.Message currmess = mess;
                    // ussend is filled by the upload call and is read below for the server's
                    // returned messages and response text.
                    if (!IpEvvorio.SendAttachment(attachment, actualfilename, attachmenttype, attachment.Length, messtext, chatgroup, chatuserid, uploadprogress, ref errmsg, ref ussend, orientation, 1, reusesocket))
                    {
                        // A failed profile-picture upload raises no error callback and no
                        // sendmyphotocallback; only the common closing steps run.
                        if (attachmenttype != MobComm.AttachmentTypes.MYPICTURE)
                        {
                            if (attachmenterrorcallback != null)
                            {
                                attachmenterrorcallback(errmsg);
                            }
                            // On a failed upload mess can be null (resend or type 9 or 10), and
                            // UpdateSentAttachment may then return null.
                            currmess = UpdateSentAttachment(mess, MobComm.MessageDistStatus.FailedSend, errmsg, ref errmsg);
                            if (currmess != null)
                            {
                                currmess.disterr = errmsg;
                            }
                        }
                    }
                    else
                    {
                        // Only a successful profile-picture upload calls sendmyphotocallback,
                        // always with the fixed text "OK".
                        if (attachmenttype == MobComm.AttachmentTypes.MYPICTURE)
                        {
                            if (sendmyphotocallback != null)
                            {
                                sendmyphotocallback("OK");
                            }
                        }
                        else
                        {
                            if (mess != null)
                            {
                                mess.disterr = null;
                            }
                            // Each message the server returns is marked Sent through
                            // UpdateSentAttachment. A null result for one of them reports errmsg
                            // and the loop carries on with the rest.
                            if (ussend != null && ussend.messages != null)
                            {

                                if (CurrentMessages.cre == null)
                                {
                                    Logging.WriteLogEntry("ConfClass SendAttachment2 new MobComm.MessageCollection");
                                    CurrentMessages.cre = new MobComm.MessageCollection();
                                }
                                foreach (MobComm.Message mescli in ussend.messages)
                                {
                                    currmess = UpdateSentAttachment(mescli, MobComm.MessageDistStatus.Sent, string.Empty, ref errmsg);

                                    if (currmess == null)
                                    {
                                        if (attachmenterrorcallback != null)
                                        {
                                            attachmenterrorcallback(errmsg);
                                        }
                                    }
                                    else
                                    {
                                        currmess.disterr = null;
                                    }
                                }
                            }
                            else
                            {
                                // A successful transfer without a message list still counts as a
                                // failure: the server's response text, if any, is appended
                                // directly to this text, the error callback fires, and the local
                                // message is marked FailedSend.
                                string errmessend = "Invalid repsonse from MCB Server when sending attachment";
                                if (ussend != null && ussend.response != null)
                                {
                                    errmessend += ussend.response;
                                }
                                if (attachmenterrorcallback != null)
                                {
                                    attachmenterrorcallback(errmessend);
                                }
                                currmess = UpdateSentAttachment(mess, MobComm.MessageDistStatus.FailedSend, errmessend, ref errmsg);
                                if (currmess != null)
                                {
                                    currmess.disterr = errmessend;
                                }
                            }
                        }
                    }
                    // These closing steps run after success and after failure alike.
                    if (sendattachmentcallback != null)
                    {
                        sendattachmentcallback(attachmenttype, Path.GetFileName(filename), chatuserid, 0, true);
                    }                    
                    if (refreshadaptercallback != null)
                    {
                        // Passes the index of the last message, where the just sent attachment is
                        // shown; with an empty list or no collection this is -1.
                        int index = CurrentMessages.cre != null ? CurrentMessages.cre.CurrentMessages.Count - 1 : -1;
                        refreshadaptercallback(index);
                    }  

                    // Setting mre_Attachment last lets a download worker that is waiting on the
                    // event go ahead only after this upload has fully finished.
                    attachmentclientsendstatus = 0;
					IpEvvorio.mre_Attachment.Set();
                },"SendAttachment");
        }

        /// <summary>
        /// Read from configuration on every access, so a change to FIELDTRIAL shows up at once.
        /// </summary>
        public static bool isFieldTrial
        {
            get
            {
                return StringExtensions.GetConfBool(FIELDTRIAL);
            }
        }

        /// <summary>
        /// Picks the icon name from the MEX configuration flag: "on24" when set, otherwise "off24".
        /// </summary>
        public static string GetMexOnMexOffIcon()
        {
            string imgerigtm;
            if (StringExtensions.GetConfBool(MEX))
            {
                imgerigtm = "on24";
            }
            else
            {
                imgerigtm = "off24";
            }
            return imgerigtm;
        }

        /// <summary>
        /// Guards the single subscription to IpEvvorio.attachmentdownloadprogress made inside the
        /// download worker.
        /// </summary>
        private static bool attachmentdownloadprogresshooked = false;

        /// <summary>
        /// Fetches an attachment by attachmentid on a pool thread and saves it to the attachment
        /// directory. A messagedbid of -1 or less skips every change to the stored message
        /// collection and its saving, while mess is still updated. Apart from a timeout with such a
        /// messagedbid, the worker reads or writes mess in every outcome. The worker waits for
        /// IpEvvorio.mre_Attachment, resets it while downloading and sets it again at the end.
        /// </summary>
        public static void DownloadAttachment(MobComm.Message mess, int messagedbid, int attachmentid, int row, int size, bool resend = false, bool reusesocket = true)
        {
            // attachmentclientreceivestatus is 1 from here until the worker's last line sets it to
            // 0.
            attachmentclientreceivestatus = 1;
            // Unless resend is set, a message that MessageSendingOrReceiving reports as busy is
            // not fetched a second time.
            if(mess != null && MessageSendingOrReceiving(mess) && !resend)
            {
                Logging.WriteLogEntry("DownloadAttachment: " + messagedbid + " already downloading", 0);
                return;
            }
            Logging.WriteLogEntry("DownloadAttachment: " + messagedbid + "," + attachmentid, 0);

            // Set progress bar to 0
            if (progresscallback != null)
            {
                progresscallback(0);
            }
            MThreadPool.QueueUserWorkItem(() =>
                {
                    byte[] data = null;
                    string fils = "";
                    int fSize = 0;
                    string errmsg = "";
                    // Waits up to 70 seconds for an earlier transfer to set the event. On timeout
                    // the stored and in-memory message are marked FailedRetrieve, but only when
                    // messagedbid is above -1, and the event is not touched.
                    if (!IpEvvorio.mre_Attachment.WaitOne(70000))
                    {
                        if (messagedbid > -1)
                        {
                            Logging.WriteLogEntry("Could not get attachment id " + attachmentid + " timed out waiting " + 70000 + " ms");
                            CurrentMessages.cre.CurrentMessages.SetDistStatus(messagedbid, MobComm.MessageDistStatus.FailedRetrieve);
                            mess.diststatus = MobComm.MessageDistStatus.FailedRetrieve;
                            mess.disterr = "Could not get attachment id " + attachmentid + " timed out waiting " + 70000 + " ms";
                        }
                        return;
                    }
                    // Resetting makes later download workers block in their WaitOne until this one
                    // sets the event again.
                    IpEvvorio.mre_Attachment.Reset();
                    try
                    {
                        // One handler is added on the first download and kept; it reads
                        // progresscallback at each progress report.
                        if (!attachmentdownloadprogresshooked)
                        {
                            attachmentdownloadprogresshooked = true;
                            IpEvvorio.attachmentdownloadprogress += (int progressbytes) =>
                            {
                                if (progresscallback != null)
                                {
                                    progresscallback(progressbytes);
                                }
                            };
                        }
                        Logging.WriteLogEntry("ChatAdapater Calling GetAttachment: " + messagedbid + "," + attachmentid, 0);
                        // Marks the stored copy as Receiving while the request runs; the outcome
                        // below either links the saved file or marks it FailedRetrieve.
                        if (messagedbid > -1)
                        {
                            CurrentMessages.cre.CurrentMessages.SetDistStatus(messagedbid, MobComm.MessageDistStatus.Receiving);
                        }
                        Logging.WriteLogEntry("*** GetAttachment " + mess.localfilepath, 0);
                        // GetAttachment fills data, fils and fSize by ref and fills errmsg on
                        // failure.
                        if (IpEvvorio.GetAttachment(ref data, ref fils, ref fSize, attachmentid, ref errmsg, reusesocket))
                        {
                            Logging.WriteLogEntry("ChatAdapater Succesfully downloaded attachment: " + messagedbid + "," + attachmentid, 0);

                            string tmpfilepath = string.Empty;


                            try
                            {
                                // tmpfilepath is empty at this point, so the name is just the id
                                // followed by fils; e.g. id 42 and fils "photo.jpg" give
                                // "42photo.jpg". SaveToAttachmentDirectory takes the path by ref
                                // and may change it before it is linked.
                                tmpfilepath = Path.Combine(tmpfilepath, attachmentid + fils);
                                Logging.WriteLogEntry("ChatAdapater Save downloaded attachment: " + messagedbid + "," + attachmentid + " " + tmpfilepath, 0);

                                if (AppSettings.SaveToAttachmentDirectory(data, ref tmpfilepath, ref errmsg))
                                {
                                    Logging.WriteLogEntry("ChatAdapater SetByteDataForDbid attachment: " + messagedbid + "," + attachmentid + " " + tmpfilepath, 0);
                                    
                                    // The saved path is linked to the stored message only when it
                                    // has a database id; mess is marked Received either way.
                                    if (messagedbid > -1)
                                    {
                                        CurrentMessages.cre.CurrentMessages.SetByteDataForDbid(messagedbid, tmpfilepath);
                                    }
                                    mess.disterr = null;
                                    mess.diststatus = MobComm.MessageDistStatus.Received;
                                }
                                else
                                {
                                    // A failed save marks only mess, with the save's error text.
                                    mess.disterr = errmsg;
                                    mess.diststatus = MobComm.MessageDistStatus.FailedRetrieve;
                                }
                            }
                            catch (Exception exc)
                            {
                                Logging.WriteLogEntry("Could not get attachment id " + attachmentid + " " + exc.Message);
                                if (messagedbid > -1)
                                {
                                    CurrentMessages.cre.CurrentMessages.SetDistStatus(messagedbid, MobComm.MessageDistStatus.FailedRetrieve);
                                }
                                mess.diststatus = MobComm.MessageDistStatus.FailedRetrieve;
                                mess.disterr = "Could not get attachment id " + attachmentid + " " + exc.Message;
                            }
                        }
                        else
                        {
                            // Only a failed request, or an exception caught by the outer handler,
                            // reaches attachmenterrorcallback; a failed save or a save exception
                            // does not.
                            Logging.WriteLogEntry("Could not get attachment id " + attachmentid + " " + errmsg);
                            if (messagedbid > -1)
                            {
                                CurrentMessages.cre.CurrentMessages.SetDistStatus(messagedbid, MobComm.MessageDistStatus.FailedRetrieve);
                            }
                            mess.diststatus = MobComm.MessageDistStatus.FailedRetrieve;
                            mess.disterr = "Could not get attachment id " + attachmentid + " " + errmsg;
                            if (attachmenterrorcallback != null)
                            {
                                attachmenterrorcallback(mess.disterr);
                            }
                        }
                        // Persists the whole collection after every handled outcome of the
                        // request, when the message has a database id.
                        if (messagedbid > -1)
                        {
                            AppSettings.SaveMessages(CurrentMessages.cre);
                        }
                        if (refreshadaptercallback != null)
                        {
                            // The caller's row value is passed back unchanged so the UI can redraw
                            // that entry.
                            refreshadaptercallback(row);
                        }

                        if (atachmentdownloadedcallback != null)
                        {
                            // Reached after success and after handled failures; the outer catch
                            // below does not call it.
                            atachmentdownloadedcallback(mess);
                        }
                        
                    }
                    catch (Exception exc)
                    {
                        // Catches exceptions from the progress hookup, the status update, the
                        // request itself and the callbacks, and marks the download failed.
                        Logging.WriteLogEntry(exc, "*** GetAttachment");
                        if (messagedbid > -1)
                        {
                            CurrentMessages.cre.CurrentMessages.SetDistStatus(messagedbid, MobComm.MessageDistStatus.FailedRetrieve);
                        }
                        mess.diststatus = MobComm.MessageDistStatus.FailedRetrieve;
                        mess.disterr = "Could not get attachment id " + attachmentid + " " + exc.Message;
                        if (attachmenterrorcallback != null)
                        {
                            attachmenterrorcallback(mess.disterr);
                        }
                    }
                    // Reached in every path that got past the wait, so the next waiting download
                    // can continue.
                    IpEvvorio.mre_Attachment.Set();
					attachmentclientreceivestatus = 0; 
                },"DownloadAttachment");
        }

        /// <summary>
        /// Fills the display strings for one call-log row through ref parameters. NoConnectedCall
        /// converts datemsepoch with FromUnixTime, while ConnectedCall, LocalTelephone and any
        /// unknown type use FromEpoch on the same field. Unknown types fall into the LocalTelephone
        /// branch and get its icon.
        /// </summary>
        public static void GetCallLogData(CallLogItem item, ref string datetimestring, ref string durationstring, ref string callogtypeimage, ref string directionimage, ref string name, ref string number)
        {
            datetimestring = string.Empty;
            durationstring = string.Empty;
            callogtypeimage = string.Empty;
            directionimage = string.Empty;
            System.DateTime date;
            System.TimeSpan dur;
            switch (item.Type)
            {
                case (int)CallLogItem.CallLogType.NoConnectedCall:
                    callogtypeimage = "Smartphonegrey";
                    date = MConvert.FromUnixTime(item.datemsepoch);
                    dur = MConvert.TimeSpanFromSeconds(item.DurationSeconds);
                    break;
                case (int)CallLogItem.CallLogType.ConnectedCall:
                    callogtypeimage = "Smartphonegreyremote";
                    date = MConvert.FromEpoch(item.datemsepoch);
                    dur = MConvert.TimeSpanFromSeconds(item.DurationSeconds);
                    break;
                case (int)CallLogItem.CallLogType.LocalTelephone:
                default:
                    callogtypeimage = "deskphoneincomingcallsource";
                    date = MConvert.FromEpoch(item.datemsepoch);
                    dur = MConvert.TimeSpanFromSeconds(item.DurationSeconds);
                    break;
            }
            // The date text is the long date and long time joined by a space, in the current
            // culture's format.
            datetimestring = date.ToLongDateString() + " " + date.ToLongTimeString();
            // Uses only the Minutes and Seconds components, each padded to two digits; for a span
            // of 3725 seconds (1 h 2 min 5 s) this gives "02:05".
            durationstring = dur.Minutes.ToString().PadLeft(2, '0') + ":" + dur.Seconds.ToString().PadLeft(2, '0');
            // A direction that matches no case leaves directionimage empty.
            switch (item.Direction)
            {
                case (int)CallLogItem.CallLogDirection.Incoming:
                    directionimage = "Greenarrow";
                    break;
                case (int)CallLogItem.CallLogDirection.Outgoing:
                    directionimage = "bluearrow";
                    break;
                case (int)CallLogItem.CallLogDirection.Missed:
                    directionimage = "missedcall";
                    break;
                case (int)CallLogItem.CallLogDirection.NoAnswer:
                    directionimage = "noanswer";
                    break;
            }
            // The name falls back from DisplayName to Number to empty. When a colleague status is
            // attached, its Extension replaces the number, even when Number was set.
            name = string.Empty;
            number = string.Empty;
            if (!string.IsNullOrWhiteSpace(item.Number))
            {
                number = item.Number;
                name = item.Number;
            }
            if (!string.IsNullOrWhiteSpace(item.DisplayName))
            {
                name = item.DisplayName;
            }
            if (item.us != null)
            {
                number = item.us.Extension;
            }
        }

        /// <summary>
        /// Maps userid to its main userid when colleague status is loaded, then returns the first
        /// id of the one-to-one or group conversation with the current user. With no message
        /// collection it calls LoadMyMessages and returns 0 on this call.
        /// </summary>
        public static int SetChatSourceDbid(bool group, string userid, int chatgroup)
        {
            if (StatusDataHandler.colleguesstatus != null)
            {
                userid = StatusDataHandler.colleguesstatus.GetMainUserid(userid);
            }
            Logging.WriteLogEntry("ConfClass SetChatSourceDbid");
            int convid = 0;
            if (CurrentMessages.cre != null)
            {
                if (!group)
                {
                    convid = CurrentMessages.cre.GetFirstIdForUserid(StatusDataHandler.myuserstatus.userid, userid);
                }
                else
                {
                    convid = CurrentMessages.cre.GetFirstIdForGroup(StatusDataHandler.myuserstatus.userid, chatgroup);
                }
            }
            else
            {
                LoadMyMessages();
            }
            Logging.WriteLogEntry("ConfClass SetChatSourceDbid end");
            return convid;
        }

        /// <summary>
        /// Advances the call-log sort index and wraps to 0 past the last entry of callogsortstates;
        /// e.g. with five entries, index 4 goes to 0.
        /// </summary>
        public static void ChangeCallOrderSortType()
        {
            ++currentcalllogsortstate;
            if (currentcalllogsortstate > callogsortstates.Length - 1)
            {
                currentcalllogsortstate = 0;
            }
        }

        public static int CurrentCallLogSortType
        {
            get
            {
                return callogsortstates[currentcalllogsortstate];
            }
        }

        /// <summary>
        /// Maps the current call-log sort code to a filter; codes 1 to 4 select their filter, and 0
        /// or any other code gives the All filter.
        /// </summary>
        public static MobComm.CybebexOrder GetCurrentCallLogFilter()
        {
            switch (CurrentCallLogSortType)
            {
                case 0:
                default:
                    return callogorder_All;
                case 1:
                    return callogorder_Missed;
                case 2:
                    return callogorder_Outgoing;
                case 3:
                    return callogorder_Incoming;
                case 4:
                    return callogorder_NoAnswer;
            }
        }

        /// <summary>
        /// Each call-log order property builds a new CybebexOrder on every read, with the text
        /// translated at that moment and upper-cased.
        /// </summary>
        public static MobComm.CybebexOrder callogorder_Incoming
        {
            get
            {
                return new MobComm.CybebexOrder(StringExtensions.translate("Incoming").ToUpper(), 0, "Greenarrow");
            }
        }

        public static MobComm.CybebexOrder callogorder_Missed
        {
            get
            {
                return new MobComm.CybebexOrder(StringExtensions.translate("Missed").ToUpper(), 3, "missedcall");
            }
        }

        public static MobComm.CybebexOrder callogorder_NoAnswer
        {
            get
            {
                // Carries the same numeric value, 3, as callogorder_Missed and differs only in its
                // text and icon.
                return new MobComm.CybebexOrder(StringExtensions.translate("NoAnswer").ToUpper(), 3, "noanswer");
            }
        }

        public static MobComm.CybebexOrder callogorder_Outgoing
        {
            get
            {
                return new MobComm.CybebexOrder(StringExtensions.translate("Outgoing").ToUpper(), 1, "bluearrow");
            }
        }
        public static MobComm.CybebexOrder callogorder_All
        {
            get
            {
                return new MobComm.CybebexOrder(StringExtensions.translate("All").ToUpper(), 2, "tillbakakl24");
            }
        }

        /// <summary>
        /// Sets the starting contact sort for a group type. Type 6 takes GetFavouriteSort's result
        /// directly. Type 1 starts at sort code 3, and 0, 11 and every other type at code 0; these
        /// codes go through SorttypeToIndex, so currentsortstate holds a position in sortstates.
        /// </summary>
        public static void SetInitialSortTypeDependingOnGroup(int grouptype)
        {
            switch (grouptype)
            {
                case 6:
                    currentsortstate = GetFavouriteSort();
                    break;
                case 0:
                    currentsortstate = SorttypeToIndex(0);
                    break;
                case 1:
                    currentsortstate = SorttypeToIndex(3);
                    break;                
                case 11:
                default:
                    currentsortstate = SorttypeToIndex(0);
                    break;
            }
        }

        /// <summary>
        /// Takes a sort code, although the parameter is named grouptype, and returns its position
        /// in sortstates, or 0 when it isn't there; e.g. code 1 in {0, 3, 1, 4} gives 2.
        /// </summary>
        public static int SorttypeToIndex(int grouptype)
        {
            int tscnt = 0;
            // Each read of sortstates builds a new array and evaluates the license and
            // configuration checks again.
            for (tscnt = 0; tscnt < sortstates.Count(); ++tscnt)
            {
                if (sortstates[tscnt] == grouptype)
                {
                    return tscnt;
                }
            }
            return 0;
        }

        /// <summary>
        /// Cycles currentsortstate through sortstates and wraps to 0 after the last entry: with
        /// four entries index 3 goes to 0, with five entries index 4 goes to 0.
        /// </summary>
        public static void ChangeSortType()
        {
            ++currentsortstate;
            if (currentsortstate > sortstates.Length - 1)
            {
                currentsortstate = 0;
            }
            Logging.WriteLogEntry("ConfClass.ChangeSortType()");
        }

        public static int CurrentSortType
        {
            get
            {
                // currentsortstate has to be below the current length of sortstates, which is four
                // or five.
                return sortstates[currentsortstate];
            }
        }

        public static int[] sortstates
        {
            get
            {
                // Sort code 2 is offered only with the LocationMappingEnabled license module or
                // one of two specific MYLICID values. The cycle is then name, department,
                // availability, code 4, and finally code 2.
                if (ModuleServerLicenseEnabled((int)IExLicenseCheck.LicenseModules.LocationMappingEnabled) ||
                    StringExtensions.GetConfString(MYLICID).Equals("500147") ||
                    StringExtensions.GetConfString(MYLICID).Equals("500169"))
                {
                    return new int[] { 0, 3, 1, 4, 2 };
                }
                else
                {
                    return new int[] { 0, 3, 1, 4 };
                }
            }
        }
        public static MobComm.CybebexOrder GetCurrentOrder()
        {
            // Codes 1 to 4 pick their order, and 0 or any other code gives order_name; each
            // property builds a new object.
            switch (CurrentSortType)
            {
                case 0:
                default:
                    return order_name;
                case 1:
                    return order_availability;
                case 2:
                    return order_location;
                case 3:
                    return order_department;
                case 4:
                    return order_locationrow;
            }
        }

        public static MobComm.CybebexOrder order_name
        {
            get
            {
                return new MobComm.CybebexOrder(StringExtensions.translate("Name").ToUpper(), 0, "filter_a_z");
            }
        }

        public static MobComm.CybebexOrder order_department
        {
            get
            {
                return new MobComm.CybebexOrder(StringExtensions.translate("Department").ToUpper(), 3, "filter_department");
            }
        }

        public static MobComm.CybebexOrder order_availability
        {
            get
            {
                return new MobComm.CybebexOrder(StringExtensions.translate("Available").ToUpper(), 1, "filter_availability");
            }
        }

        public static MobComm.CybebexOrder order_location
        {
            get
            {
                // order_location carries 4 and is selected by sort code 2, while order_locationrow
                // carries 2 and is selected by sort code 4.
                return new MobComm.CybebexOrder(StringExtensions.translate("Location").ToUpper(), 4, "filter_location");
            }
        }

        public static MobComm.CybebexOrder order_locationrow
        {
            get
            {
                return new MobComm.CybebexOrder(StringExtensions.translate("Location").ToUpper(), 2, "position");
            }
        }

        public static MobComm.CybebexGroup search_favouritegroup
        {
            get
            {
                // The group properties pair a translated, upper-cased label with a group type; 6,
                // 0 and 1 match cases in SetInitialSortTypeDependingOnGroup, and 11 falls to its
                // default.
                return new MobComm.CybebexGroup(StringExtensions.translate("gendefaultfavorites").ToUpper(), 6);
            }
        }

        public static MobComm.CybebexGroup search_phonebookgroup
        {
            get
            {
                return new MobComm.CybebexGroup(StringResources.PhonebookString.ToUpper(), 7);
            }
        }

        public static MobComm.CybebexGroup search_all
        {
            get
            {
                return new MobComm.CybebexGroup(StringExtensions.translate("genall").ToUpper(), 0);
            }
        }

        public static MobComm.CybebexGroup search_icd
        {
            get
            {
                return new MobComm.CybebexGroup(StringExtensions.translate("gengrp").ToUpper(), 11);
            }
        }
        public static MobComm.CybebexGroup search_departments
        {
            get
            {
                return new MobComm.CybebexGroup(StringExtensions.translate("departments").ToUpper(), 1);
            }
        }

        /// <summary>
        /// Rebuilds the group list in place: a null list is replaced through the ref parameter and
        /// an existing one is cleared. Favourites (6) always comes first. Filtertype 2 and 5 skip
        /// PhoneBook (7) and All (0), and All also needs ctisip. For example, filtertype 0 without
        /// ctisip gives Favourites, PhoneBook, Extensions.
        /// </summary>
        public static void AddCybebexGroupItems(ref List<MobComm.CybebexGroup> items, int filtertype)
        {
            if (items == null)
            {
                items = new List<MobComm.CybebexGroup>();
            }
            if (items.Count > 0)
            {
                items.Clear();
            }
            items.Add(new MobComm.CybebexGroup(StringExtensions.translate("gendefaultfavorites"), 6));
            switch (filtertype)
            {
                case 2:
                case 5:
                    break;
                default:
                    items.Add(new MobComm.CybebexGroup("PhoneBook", 7));
                    if (ConfClass.ctisip)
                    {
                        items.Add(new MobComm.CybebexGroup("All", 0));
                    }
                    break;
            }
            if (ctisip)
            {
                // With ctisip, each comma-separated name from CTVIEWGROUPS becomes a type-1 entry
                // and each from MGROUPS a type-2 entry, trimmed and skipping blanks. View-group
                // names containing "()" are also skipped; e.g. "Sales, ,Support" adds Sales and
                // Support.
                string viewgroups = StringExtensions.GetConfString(ConfClass.CTVIEWGROUPS);
                if (viewgroups!= null)
                {
                    foreach (string tmpstr in viewgroups.Split(new char[] { ',' }))
                    {
                        string tmpgroup = tmpstr.Trim();
                        if (!tmpgroup.Equals(string.Empty) && !tmpgroup.Contains("()"))
                        {
                            items.Add(new MobComm.CybebexGroup(tmpgroup, 1));
                        }
                    }
                }

                string mgroups = StringExtensions.GetConfString(MGROUPS);
                if (mgroups != null)
                {
                    foreach (string tmpstr in mgroups.Split(new char[] { ',' }))
                    {
                        string tmpgroup = tmpstr.Trim();
                        if (!tmpgroup.Equals(string.Empty))
                        {
                            items.Add(new MobComm.CybebexGroup(tmpgroup, 2));
                        }
                    }
                }
            }
            // Extensions (type 10) is added, at the end of the list, only when ctisip is off.
            if (!ctisip)
            {
                items.Add(new MobComm.CybebexGroup("Extensions", 10));
            }
        }

        public static void StoreResellerData(byte[] resellerpic)
        {
            string errmsg = string.Empty;
            AppSettings.SaveResellerPic(resellerpic, ref errmsg);
        }

        /// <summary>
        /// Attaches a colleague status only when none is set, the called entity is Direct and
        /// colleague status is loaded. The lookup uses userid when it has text, otherwise the phone
        /// number. The same item is returned, changed in place.
        /// </summary>
        public static CallLogItem GetUserstatusForCallogitem(CallLogItem item)
        {
            if (item.us == null)
            {
                if(item.callednumbertype == (int)CallLogItem.CallLogEntity.Direct && StatusDataHandler.colleguesstatus != null)
                {
                    if(!string.IsNullOrWhiteSpace(item.userid))
                    {
                        item.us = StatusDataHandler.colleguesstatus.GetStatusByUserid(item.userid);
                    }
                    else
                    {
                        item.us = StatusDataHandler.colleguesstatus.GetStatusByPhone(item.Number);
                    }
                }
            }
            return item;
        }

        /// <summary>
        /// Keeps the items in missedcalls and hands them to AppSettings to persist.
        /// </summary>
        public static void StoreMissedCalls(MobComm.ArrayOfCallogItems citems)
        {
            missedcalls = citems;
            string errmsg = string.Empty;
            AppSettings.SaveMissedCalls(citems, ref errmsg);
        }

        public static void LoadAllMessages(int startid, bool notonstatusthread = true)
        {
            // Builds the chat-history request from ctgetchats with the start id, the
            // CHATHISTORYANT count and selector "a", e.g. startid 0 adds
            // "*postvar1:0#*postvar2:…#*postvar3:a#", then runs it through DoIpEvvorioBackGround
            // with the value 10000.
            string ctpara = ctgetchats + "*postvar1:" + startid + "#*postvar2:" + CHATHISTORYANT + "#*postvar3:" + "a" + "#";          
            Logging.WriteLogEntry("Get all Messages: " + ctpara, 0);
            IpEvvorio.DoIpEvvorioBackGround(ctpara, (int)IpEvvorio.IPOperation.GetMessages, 10000);
        }

        public static void LoadMessages(int groupid, int startid, int antal, string namn)
        {
            // Same request shape with selector "g" followed by the group id, e.g. group 12 gives
            // "*postvar3:g12#"; this call runs in background mode.
            string ctpara = ctgetchats + "*postvar1:" + startid + "#*postvar2:" + antal + "#*postvar3:" + "g" + groupid + "#";

            Logging.WriteLogEntry("LoadMessages group ctpara: " + ctpara, 0);

            IpEvvorio.DoIpEvvorio(ctpara, txtRemoteHost, false, (int)IpEvvorio.IPOperation.GetMessages, "Get Messages for Group", backgroundMode: true);
        }

        public static void LoadMessages(string userid, int startid, int antal, string namn)
        {
            // Here postvar3 is the userid itself, and backgroundMode is left at its default.
            string ctpara = ctgetchats + "*postvar1:" + startid + "#*postvar2:" + antal + "#*postvar3:" + userid + "#";
            Logging.WriteLogEntry("LoadMessages userid ctpara: " + ctpara, 0);

            IpEvvorio.DoIpEvvorio(ctpara, txtRemoteHost, false, (int)IpEvvorio.IPOperation.GetMessages, "Get Messages");

            
        }

        /// <summary>
        /// Converts the received array into a ConversationCollection keyed by conversationid,
        /// giving each conversation a non-null messageschdbid list, then hands it to the other
        /// UpdateConversations overload. A null array does nothing.
        /// </summary>
        public static void UpdateConversations(MobComm.ArrayOfConversations convsin)
        {
            if (convsin != null)
            {
                ConversationCollection convs = new ConversationCollection();
                foreach (MobComm.Conversation c in convsin)
                {
                    if (c.messageschdbid == null)
                    {
                        c.messageschdbid = new List<int>();
                    }
                    convs.Add(c.conversationid, c);
                }
                UpdateConversations(convs);
            }
        }

        public static bool StoreMCBSetting(string setting, string value, ref string errmsg)
        {
            string data;

            // Sent synchronously; only the exact reply "OK" counts as success, and any other reply
            // text becomes errmsg.
            data = IpEvvorio.DoIpEvvorio("*cmd:mob.internal.storesetting" + "#*postvar1:" + setting + "*postvar2:" + value + ";*postvar3:x" + StringExtensions.GetConfString(CTPARAMS), txtRemoteHost, false, (int)IpEvvorio.IPOperation.Sundry, "StoreMCBSetting");
            if (data.Equals("OK"))
            {
                return true;
            }
            else
            {
                errmsg = data;
                return false;
            }

        }

        public static bool ToggleInOffice(int inofficestatus, StatusDataHandler.StatusCommandDone deledone)
        {
            // The status-thread wrappers return DoCommandOnStatusThread's result, and the
            // command's outcome is delivered to deledone.
            return IpEvvorio.DoCommandOnStatusThread(StringExtensions.GetConfString(SETINOFFICEDATA) + "*postvar1:" + inofficestatus + "#", "AddToFavourites", deledone);
        }

        public static bool SetSessionState(int sessionid, int sessionstate, StatusDataHandler.StatusCommandDone deledone)
        {
            // These session wrappers prefix a configured command string and append the ids as
            // postvar segments, each ending in '#'.
            return IpEvvorio.DoCommandOnStatusThread(StringExtensions.GetConfString(CTSETSESSIONSTATE) + "*postvar1:" + sessionid + "#*postvar2:" + sessionstate + "#", "SetSessionState", deledone);
        }

        public static bool SetActiveSession(int sessionid, StatusDataHandler.StatusCommandDone deledone)
        {
            return IpEvvorio.DoCommandOnStatusThread(StringExtensions.GetConfString(CTSETACTIVESESSION) + "*postvar1:" + sessionid + "#", "SetActiveSession", deledone);
        }

        public static bool SetUserSessionUserState(int sessionid, int usersessionstate, StatusDataHandler.StatusCommandDone deledone)
        {
            return IpEvvorio.DoCommandOnStatusThread(StringExtensions.GetConfString(CTSETSESSIONUSERSTATE) + "*postvar1:" + sessionid + "#*postvar2:" + usersessionstate + "#", "SetUserSessionUserState", deledone);
        }
       

        public static bool DialFromMobilePhone(string name, string number, bool putonspeaker, StatusDataHandler.StatusCommandDone deledone)
        {
            // number goes in postvar1, name in postvar2, and putonspeaker is sent as "1" or "0" in
            // postvar3.
            return IpEvvorio.DoCommandOnStatusThread(StringExtensions.GetConfString(CTDIALFROMMOBILEPHONE) + "*postvar1:" + number + "#*postvar2:" + name + "#*postvar3:" + (putonspeaker? "1" : "0") + "#", "DialFromMobilePhone", deledone);
        }
        /// <summary>
        /// Uses the given coordinates when lat is above 0; a latitude of 0 or below means the
        /// user's own stored GPS position is used instead. Returns false without sending when that
        /// position isn't valid.
        /// </summary>
        public static bool AddDeleteUpdateGeoItem(string name, int type, int sessionid, int rem, int itemid, double lat, double lon, StatusDataHandler.StatusCommandDone deledone)
        {
            string gpslatadd = string.Empty;
            string gpslonadd = string.Empty;
            if (lat > 0)
            {
                gpslatadd = lat.ToString();
                gpslonadd = lon.ToString();
            }
            else
            {
                if (MapHelper.ValidLocation(StatusDataHandler.myuserstatus))
                {
                    gpslatadd = StatusDataHandler.myuserstatus.gpslat;
                    gpslonadd = StatusDataHandler.myuserstatus.gpslong;
                }
                else
                {
                    return false;
                }
            }
            // Commas become dots so a value formatted with a comma decimal separator, such as
            // "59,33", is sent as "59.33".
            gpslatadd = gpslatadd.Replace(",", ".");
            gpslonadd = gpslonadd.Replace(",", ".");
            // The name is sent hex-encoded through MobComm.ToHex, and the numeric arguments as
            // plain decimal text.
            string pushhex = MobComm.ToHex(name);
            string typeadd = type.ToString();
            string sessionidadd = sessionid.ToString();
            string remadd = rem.ToString();
            string itemidadd = itemid.ToString();
            return IpEvvorio.DoCommandOnStatusThread("*cmd:mob.internal.markplace*postvar1:" + gpslatadd + "*postvar2:" + gpslonadd + "*postvar3:" + pushhex + "*postvar4:" + typeadd + "*postvar5:" + sessionidadd + "*postvar6:" + remadd + "*postvar7:" + itemidadd + "#" + StringExtensions.GetConfString(CTPARAMS), "AddToFavourites", deledone, 20000);
        }

        /// <summary>
        /// Cached geofences; while the value is null, GetGeoFences requests them from the server. A
        /// null assignment is logged.
        /// </summary>
        public static TeltaLix.GeoFences mygeofences
        {
            get
            {
                return _mygeofences;
            }
            set
            {
                if (value == null)
                {
                    Logging.WriteLogEntry("mygeofences == null");
                }
                _mygeofences = value;
            }
        }
        
        /// <summary>
        /// Returns true at once and does the work on a pool thread. The worker waits on
        /// mre_GetGeoFences, which deledonemod sets after deledone returns, so a later call waits
        /// until the earlier one has delivered its result. When fences are cached, they are
        /// answered from mygeofences without a request.
        /// </summary>
        public static bool GetGeoFences(StatusDataHandler.StatusCommandDone deledone, int sessionid = 0)
        {
            // Wraps deledone so the event is set only after the result has been handed to the
            // caller's delegate.
            StatusDataHandler.StatusCommandDone deledonemod = (GeoFences) =>
            {
                deledone(GeoFences);
                mre_GetGeoFences.Set();
            };
            MThreadPool.QueueUserWorkItem(() =>
                {
                    mre_GetGeoFences.WaitOne();
                    if (mygeofences != null)
                    {
                        // The cached fences are passed wrapped in a new UserStatus, the same kind
                        // of object deledone receives from a server reply.
                        deledonemod(new MobComm.UserStatus() { geofences = mygeofences });
                    }
                    else 
                    {
                        IpEvvorio.DoCommandOnStatusThread("*cmd:mob.internal.getgeofences*postvar1:" + sessionid + "#*postvar2:x*postvar3:x#" + StringExtensions.GetConfString(CTPARAMS), "GetGeoFences", deledonemod);
                    }
                },"GetGeoFences");
            return true;     
        }
        

        public static bool GetGeoItemsSession(StatusDataHandler.StatusCommandDone deledone, int sessionid = 0)
        {
            return IpEvvorio.DoCommandOnStatusThread("*cmd:mob.internal.getgeoitems*postvar1:" + sessionid + "#*postvar2:x*postvar3:x#" + StringExtensions.GetConfString(CTPARAMS), "GetGeoItemsSession", deledone);
        }

        public static bool CloneAdminQikRule(int qikid, StatusDataHandler.StatusCommandDone deledone, string para2 = "x", string para3 = "x")
        {
            // Returns false without sending anything when ctisip is off, because && skips the
            // command.
            return ctisip && IpEvvorio.DoCommandOnStatusThread("*cmd:CloneAdminQikRule" + "*postvar1:" + qikid+ "#*postvar2:" + para2 + "*postvar3:" + para3 + StringExtensions.GetConfString(CTPARAMS), "CloneAdminQikRule", deledone);
        }

        /// <summary>
        /// Sends any command name with three parameters, each defaulting to "x", and succeeds only
        /// on the reply "OK"; any other reply text goes to errmsg.
        /// </summary>
        public static bool DoQikAction(string action, ref string errmsg, string para1 = "x", string para2 = "x", string para3 = "x")
        {
            string data;
            data = IpEvvorio.DoIpEvvorio("*cmd:" + action + "*postvar1:" + para1 + "#*postvar2:" + para2 + "*postvar3:" + para3 + StringExtensions.GetConfString(CTPARAMS), txtRemoteHost, false, (int)IpEvvorio.IPOperation.Sundry, "DoQikAction");

            if (data.Equals("OK"))
            {
                return true;
            }
            else
            {
                errmsg = data;
                return false;
            }
        }
    }
}
