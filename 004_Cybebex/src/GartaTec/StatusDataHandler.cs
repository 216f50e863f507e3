/*
 * Turns XML status messages from the server into UserStatus objects and passes them to the rest of
 * the app through static callbacks and events. DeserializeStatusData is the entry point. It wraps
 * and deserializes the text with CybebexSerialize, then routes the result as a server reply, a
 * single command response, a batch of user statuses or a ServerClientCommand. A batch goes first
 * through CheckMessageIndication and then through OnStatusesReceived, which merges it into
 * colleguesstatus or, for the MYLICID entry, into myuserstatus. All state is static and shared,
 * and mystatussyncobj and the colleague list's SyncRoot guard the replacements.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System.Linq.Expressions;
using Cybebex;

using static TeltaLix.MobComm;

namespace GartaTec
{
    public partial class StatusDataHandler
    {

        /// <summary>
        /// Backing field for myuserstatus. It stays null until the getter builds it, and the getter
        /// does that only once ConfClass.INSTALLED is true.
        /// </summary>
        static UserStatus _myuserstatus = null;


        public static MessageCollection cre = new MessageCollection();

        /// <summary>
        /// Lock taken by OnStatusesReceived when it replaces myuserstatus and when it resets
        /// messagewaitingold.
        /// </summary>
        public static object mystatussyncobj = new object();

        /// <summary>
        /// Builds the local user's status from configuration on first read. While not installed it
        /// returns null and tries again on the next read. Numeric fields are kept as strings:
        /// BatteryStatus is "0", and Online is the ONLINE enum value as text.
        /// </summary>
        public static UserStatus myuserstatus
        {

            get
            {
                if (_myuserstatus == null)
                {

                    if (ConfClass.INSTALLED)
                    {
                        _myuserstatus = new UserStatus();
                        _myuserstatus.Name = ConfClass.GetConfString("NAME");
                        _myuserstatus.BatteryStatus = "" + 0;
                        _myuserstatus.device = "";
                        _myuserstatus.Extension = ConfClass.GetConfString("ANKN");
                        _myuserstatus.gpslat = "";
                        _myuserstatus.gpslong = "";
                        _myuserstatus.MyStatus = true;
                        _myuserstatus.userid = ConfClass.GetConfString("MYLICID");
                        _myuserstatus.Online = "" + (int)UserStatus.USERSTATUS.ONLINE;
                        _myuserstatus.email = ConfClass.GetConfString("CTEPOST");
                        _myuserstatus.MobileNumber = Cybebex.StringExtensions.GetConfString("MOBILENUMBER");
                        _myuserstatus.Wifi = "" + 0;
                        _myuserstatus.MobileTwinning = "" + 0;
                        _myuserstatus.Mobgroup = ConfClass.GetConfString("CTMYGROUP");
                        _myuserstatus.Available = "" + (int)UserStatus.USERAVAILABLESTATUS.AVAILABLE;
                        _myuserstatus.UserType = (int)UserStatus.USERTYPE.MOBIUSER;
                        _myuserstatus.dialing = "" + 0;
                        _myuserstatus.pbxused = Cybebex.StringExtensions.GetConfInt("PBXUSED");


                        // The backing field is already set here, so reading the property returns
                        // the new object rather than building another one. Its userid is copied
                        // into CTUSERNAME.
                        ConfClass.SetConfvarGen("CTUSERNAME", myuserstatus.userid,false);//used by other modules in need of this info
                    }
                }
                return _myuserstatus;
            }
            set
            {
                // Replaces the object outright; OnStatusesReceived uses this to swap in the
                // server's copy.
                _myuserstatus = value;
            }
        }



        /// <summary>
        /// Decides by userid alone, leaving the comparison to ConfClass.IsMyUserid.
        /// </summary>
        public static bool IsMyStatus(UserStatus us)
        {
            return Cybebex.ConfClass.IsMyUserid(us.userid);
        }

        public delegate void HandleChatRefreshHandler(UserStatus us);
        public static event HandleChatRefreshHandler HandleChatRefresh;

        /// <summary>
        /// Colleague list shared by CheckMessageIndication and OnStatusesReceived.
        /// OnStatusesReceived recreates it if it has been set to null.
        /// </summary>
        public static UserStatuses colleguesstatus = new UserStatuses(true);
        public delegate void ColleguesInitiated();
        public static event ColleguesInitiated colleguesInitiated;


        public delegate void StatusCallBack(List<UserStatus> userstatuses, int complete);
        /// <summary>
        /// Raised per complete batch with a snapshot of the stored colleague list, not with the
        /// incoming entries.
        /// </summary>
        public static StatusCallBack onUserStatusesReceived = null;

        public delegate void SingleStatusCallBack(UserStatus userstatus);
        /// <summary>
        /// Called for every entry that is not the local user, whether it was updated or added;
        /// onMyUserStatusReceived below is its counterpart for the local user.
        /// </summary>
        public static SingleStatusCallBack onUserStatusReceived = null;
        public static SingleStatusCallBack onMyUserStatusReceived = null;
        public delegate void ErrorCallBack(string errmsg);
        /// <summary>
        /// Receives error text from deserialization and dispatch. Each call site checks it for null
        /// first, so leaving it unset drops the messages.
        /// </summary>
        public static ErrorCallBack onErrorReceived = null;

        public delegate void DataCallBack(UserStatus us);
        public static event DataCallBack datacallback;
        public delegate void ListviewUpdate();
        public static event ListviewUpdate listviewUpdate;
        public delegate void UserStatusUpdate(UserStatus us);
        public static event UserStatusUpdate userstatusUpdate;



        public delegate void IpCommandCompleted(string msg);
        public static event IpCommandCompleted commandfinished;

        public delegate void ChatMessageSent(int dbid);
        public static event ChatMessageSent chatmessagesent;

        public delegate void FastDialRetrieved(string resp, string number);
        public static event FastDialRetrieved fastdialretrieved;

        public delegate void StatusCommandDone(UserStatus us);
        public static event StatusCommandDone statuscommanddone;

        public delegate void MessageIndicationReceived(UserStatus userstatus, int index);

        /// <summary>
        /// Invoked by CheckMessageIndication, which always passes -1 as the index.
        /// </summary>
        public static MessageIndicationReceived onMessageIndicationReceived = null;
        public delegate void ServerClientCommandCallBack(ServerClientCommand serverclientcmd);
        public static ServerClientCommandCallBack onServerClientCommandReceived = null;
        public static byte[] myoldpic = null;

        /// <summary>
        /// Runs before OnStatusesReceived merges the batch, so colleguesstatus still holds the
        /// previous counts. An entry notifies when its messageswaiting is above 0, unless a stored
        /// colleague with the same userid has the same count. For example, incoming 3 against
        /// stored 3 stays silent, incoming 3 against stored 2 notifies, and a userid not in the
        /// list notifies.
        /// </summary>
        public static void CheckMessageIndication(List<UserStatus> userstatusesin)
        {
            int indexno = -1;

            foreach (UserStatus us in userstatusesin)
            {
                // Logs every incoming entry with its messageswaiting value before any filtering.
                Logging.WriteLogEntry("**** Userstatus " + us.Name + "(" + us.messageswaiting + ") **** ", 0,true);

                bool notify = false;
                indexno = -1;
                if (us.messageswaiting.ToInt() > 0)
                {
                    notify = true;
                   
                }

                // The comparison only runs when more than one colleague is stored; with zero or
                // one stored, every positive count notifies. The list is copied with ToList before
                // the scan.
                if (colleguesstatus != null && colleguesstatus.Count > 1)
                {
                    List<UserStatus> userstatuses = null;
                    userstatuses = colleguesstatus.ToList();
                    foreach (UserStatus ust in userstatuses)
                    {
                        if (ust.userid.Equals(us.userid))
                        {


                            // A differing count ends the search and leaves notify as it was; an
                            // equal count clears it. Both sides are compared as integers through
                            // ToInt.
                            if (us.messageswaiting.ToInt() != ust.messageswaiting.ToInt())
                                break;
                            else
                            {
                                notify = false;
                                break;
                            }


                        }
                    }
                }
                if (notify)
                {
                    if (onMessageIndicationReceived != null)
                        onMessageIndicationReceived(us, indexno);
                }


            }

        }


        




        /// <summary>
        /// Returns the deserialized cybebexheader, or null when the serializer can't be created or
        /// any exception is thrown. In the exception cases the error is logged together with the
        /// full input and passed to onErrorReceived.
        /// </summary>
        public static cybebexheader CybebexSerialize(string indata)
        {
            cybebexheader mh = null;
            try
            {

                // The serializer comes from CachingXmlSerializerFactory. A null result is reported
                // and ends the call.
                XmlSerializer xSerial = CachingXmlSerializerFactory.Create(typeof(cybebexheader));

                if (xSerial == null)
                {
                    if (onErrorReceived != null)
                    {
                        onErrorReceived("Could not create XmlSerializer");
                    }
                    return null;
                }
                string header = "<?xml version=\"1.0\"?>";
                // Only this exact declaration text is removed, wherever it occurs in the input.
                indata = indata.Replace(header, "");
                indata = indata.Trim();


                // The payload arrives as bare elements, so it is wrapped in a cybebexheader root
                // carrying the xsd/xsi namespaces before deserializing; any XML declaration inside
                // it is removed first, since a second declaration mid-document would fail to
                // parse.
                indata = header + "<cybebexheader" + xmlinfo + ">" + indata + "</cybebexheader>";
                StringReader stringReader = new StringReader(indata);
                if (stringReader == null)
                {
                    if (onErrorReceived != null)
                    {
                        onErrorReceived("Could not create StringReader from indata  " + indata);
                    }
                    return null;
                }
                // The wrapped text's child elements fill the cybebexheader members that
                // DeserializeStatusData reads afterwards: UserStatus, ArrayOfUserStatus and
                // ServerClientCommand.
                mh = (cybebexheader)xSerial.Deserialize(stringReader);

                if (stringReader != null)
                {
                    stringReader.Close();
                    stringReader.Dispose();
                    stringReader = null;
                }
                xSerial = null;
            }
            catch (System.Xml.XmlException XXe)
            {
                // The inner exception's message is appended directly after the outer one with no
                // separator. The same pattern repeats in each catch below and in
                // DeserializeStatusData.
                string errormsg;
                errormsg = XXe.Message;
                if (XXe.InnerException != null && XXe.InnerException.Message != null)
                    errormsg += XXe.InnerException.Message;

                Cybebex.Logging.WriteLogEntry(XXe,"CybebexSerialize XmlException\n" + indata,0,true);
                if (onErrorReceived != null)
                {
                    onErrorReceived(errormsg);
                }
            }
            catch (System.IO.IOException IOe)
            {
                string errormsg;
                errormsg = IOe.Message;
                if (IOe.InnerException != null && IOe.InnerException.Message != null)
                    errormsg += IOe.InnerException.Message;

                Cybebex.Logging.WriteLogEntry(IOe,"CybebexSerialize IOException\n" + indata,0,true);
                if (onErrorReceived != null)
                {
                    onErrorReceived(errormsg);
                }
            }
            catch (Exception e)
            {
                string errormsg;
                errormsg = e.Message;
                if (e.InnerException != null && e.InnerException.Message != null)
                    errormsg += e.InnerException.Message;

              
                Cybebex.Logging.WriteLogEntry(e, "CybebexSerialize Exception\n"+indata,0,true);
                if (onErrorReceived != null)
                {
                    onErrorReceived(errormsg);
                }
            }
            finally
            {
                indata = string.Empty;

            }
            return mh;
        }


        /// <summary>
        /// Only writes to the log: one line per status with name, userid and Mobgroup, using ?
        /// where Mobgroup is null, between start and end markers.
        /// </summary>
        public static void printCurrentIncomingStatusItems(List<UserStatus> userstatuses, int complete)
        {
            Cybebex.Logging.WriteLogEntry("**** printCurrentIncomingStatusItems complete:" + complete + " *****",0,true);
            string status;
            foreach (UserStatus u in userstatuses)
            {
                status = "?";
                if (u.Mobgroup != null)
                {
                    status = u.Mobgroup;
                }
                Logging.WriteLogEntry(u.Name + "," + u.userid + "," + status, 0,true);
            }
            Logging.WriteLogEntry("**** printCurrentIncomingStatusItems end *****",0, true);
        }
        
        /// <summary>
        /// Declarations of the XML Schema and schema-instance namespaces under the xsd and xsi
        /// prefixes, inserted into the cybebexheader start tag by CybebexSerialize. The leading
        /// space separates them from the element name.
        /// </summary>
        public static string xmlinfo = " xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"";

        /// <summary>
        /// Merges a batch into shared state. When complete is 1 the batch is a full list: remote
        /// colleagues are cleared first so entries missing from it disappear, and at the end
        /// colleguesInitiated and onUserStatusesReceived may fire. Any other value merges the
        /// entries into what is already stored. Any exception is logged and swallowed.
        /// </summary>
        public static void OnStatusesReceived(List<UserStatus> userstatuses, int complete)
        {
            try
            {



                if (complete == 1)
                {
                    if (colleguesstatus == null)
                    {
                        colleguesstatus = new UserStatuses(true);
                    }
                    if (colleguesstatus.Count > 0)
                    {
                        Logging.WriteLogEntry("Clearing all remote users: " + userstatuses.Count,0,true);
                        // ClearRemote runs only when the list is non-empty. listviewUpdate is
                        // raised after the clear and before any entry is merged.
                        colleguesstatus.ClearRemote();
                    }
                    if (listviewUpdate != null)
                        listviewUpdate();


                }
                bool haschanges = false;

                for (int t = 0; t < userstatuses.Count; t++)
                {
                    bool userexisted = false;
                    // Configuration is read again for every entry. The @-prefixed ANKN value is
                    // only logged; only an exact match on MYLICID marks the entry as the local
                    // user.
                    var credentialuserid = Cybebex.ConfClass.GetConfString("MYLICID"); ;
                    var credentialmobilenumber = "@" +  Cybebex.ConfClass.GetConfString("ANKN");
                    Logging.WriteLogEntry("My ctuserid: " + credentialuserid + "," + credentialmobilenumber,0,true);
                    Logging.WriteLogEntry("Comparing to : " + userstatuses[t].userid,0,true);
                    if (userstatuses[t].userid.Equals(credentialuserid))
                    {

                        if (userstatuses[t].userid.StartsWith("@"))
                        {
                            Logging.WriteLogEntry("Break",0,true);
                        }

                        
                        // The current picture is saved before the replacement so it can be carried
                        // over when the server's copy has none.
                        byte[] myphonebookpic = myuserstatus.phonebookpic;
                        

                        
                        lock (mystatussyncobj)
                        {
                            
                            // The whole object is swapped under mystatussyncobj. MyStatus is set
                            // to true on the new object because the server's copy is not assumed
                            // to carry it.
                            myuserstatus = userstatuses[t];
                            myuserstatus.userid = credentialuserid;
                            if (myuserstatus.phonebookpic == null && myphonebookpic!=null)
                            {
                                myuserstatus.phonebookpic = myphonebookpic;
                                Logging.WriteLogCurrentDebug("Old picture " + myuserstatus.phonebookpic.Length + " " + myphonebookpic.Length);
                            }
                            else
                                Logging.WriteLogCurrentDebug("New picture ");
                            myuserstatus.MyStatus = true;
                        }

                        myphonebookpic = null;
                        if (userstatusUpdate != null)
                            userstatusUpdate(myuserstatus);

                        // Persisted through ConfClass.SaveMyStatus whether or not
                        // onMyUserStatusReceived is set.
                        ConfClass.SaveMyStatus();

                    
                        if (onMyUserStatusReceived != null)
                        {
                            try
                            {
                                if (myuserstatus.phonebookpic != null)
                                    Logging.WriteLogCurrentDebug("My phonebookpic = " + myuserstatus.phonebookpic.Length);
                                else
                                    Logging.WriteLogCurrentDebug("My phonebookpic = null");


                            
                                // TWINSTAT is written from UseTwinning as text, and only when
                                // onMyUserStatusReceived is set.
                                Cybebex.ConfClass.SetConfvarGen("TWINSTAT", myuserstatus.UseTwinning.ToString(), false);//used in android dialer

                                onMyUserStatusReceived(myuserstatus);
                            
                            }
                            catch (Exception e)
                            {
                                Logging.WriteLogEntry(e, "Could not invoke onMyUserStatusReceived",0,true);
                            }

                        }
                         
                        // Chat refresh fires when messageswaiting, as an int, exceeds
                        // messagewaitingold. After the handler returns, the counter is reset to 0
                        // under the lock; if the handler throws, the counter keeps its value.
                        if (myuserstatus.messageswaiting.ToInt() > myuserstatus.messagewaitingold)
                        {
                            if (HandleChatRefresh != null)
                            {


                                try
                                {
                                    HandleChatRefresh(myuserstatus);
                                    lock (mystatussyncobj)
                                    {

                                        myuserstatus.messagewaitingold = 0;

                                    }

                                }
                                catch (Exception e)
                                {
                                    Logging.WriteLogEntry(e, "Could not invoke onMyUserStatusReceived", 0, true);
                                }
                            }

                        }
                        // Marks the local entry as handled. haschanges is not set, so a batch
                        // holding only the local user does not save colleague data.
                        userexisted = true;



                    }
                    else
                    {
                     
                        Logging.WriteLogEntry("Checking if user already exists " + userstatuses[t].Name,0,true);
                        // Searches by userid under SyncRoot. The first match is replaced in place
                        // with the incoming object, keeping the old picture when the new one is
                        // null. userstatusUpdate is raised while the lock is still held.
                        lock (colleguesstatus.SyncRoot)
                        {
                            for (int i = 0; i < colleguesstatus.Count; i++)
                            {

                                if (userstatuses[t].userid.Equals(colleguesstatus[i].userid))
                                {

                                    Logging.WriteLogEntry("User exist Updating user: " + colleguesstatus[i].Name,0,true);

                                    byte[] phonebookpic = colleguesstatus[i].phonebookpic;
                                    colleguesstatus[i] = userstatuses[t];
                                    if (colleguesstatus[i].phonebookpic == null && phonebookpic!=null)
                                        colleguesstatus[i].phonebookpic = phonebookpic;
                                   
                                    phonebookpic = null;
                                    if (userstatusUpdate != null)
                                        userstatusUpdate(colleguesstatus[i]);


                                    userexisted = true;
                                    break;
                                }
                            }

                        }


                        // When no entry matched, AddAndSort adds the new entry after the SyncRoot
                        // lock has been released.
                        if (!userexisted)
                        {
                            Logging.WriteLogEntry("User did not exist Adding user: " + userstatuses[t].Name,0,true);


                          
                                colleguesstatus.AddAndSort(userstatuses[t]);

                            if (userstatusUpdate != null)
                                userstatusUpdate(userstatuses[t]);

                        }
                        // Fires for every colleague entry, updated or new. An exception from the
                        // handler is logged and the loop goes on.
                        if (onUserStatusReceived != null)
                        {
                            try
                            {
                                onUserStatusReceived(userstatuses[t]);
                            }
                            catch (Exception e)
                            {
                                Logging.WriteLogEntry(e, "Could not invoke onUserStatusReceived",0,true);

                            }
                        }
                        else
                            Logging.WriteLogEntry("Could not invoke onUserStatusReceived onUserStatusReceived IS NULL",0,true);

                        // Every colleague entry counts as a change, even when its data equals what
                        // was stored.
                        haschanges = true;
                    }


                }
                if (haschanges)
                {
                    // Saved once after the loop rather than once per entry.
                    Cybebex.ConfClass.SaveColleguesData();
                }




                if (complete == 1)
                {

                    // SocketConnectionEngine.collinitiated makes colleguesInitiated fire only on
                    // the first complete batch; later complete batches skip it.
                    if (!SocketConnectionEngine.collinitiated)
                    {
                        SocketConnectionEngine.collinitiated = true;
                        if (colleguesInitiated != null)
                            colleguesInitiated();
                    }

                    if (onUserStatusesReceived != null)
                    {
                        try
                        {
                            // Gets a ToList copy of the whole colleague list, and is skipped when
                            // that list is empty.
                            if (colleguesstatus != null && colleguesstatus.Count > 0)
                                onUserStatusesReceived(colleguesstatus.ToList(), complete);
                        }
                        catch (Exception e)
                        {
                            Logging.WriteLogEntry("Could not invoke onUserStatusesReceived " + e.Message,0,true);

                        }

                    }



                }
            }
            catch (Exception e)
            {
                Logging.WriteLogEntry(e,0,true);
            }


        }





        /// <summary>
        /// Handles one raw server message. Returns false for null input, or when the batch step or
        /// onServerClientCommandReceived throws. Parse failures make CybebexSerialize return null,
        /// and other caught exceptions go to onErrorReceived; both leave the result true.
        /// </summary>
        public static bool DeserializeStatusData(string indatax)
        {

            bool retVal = true;
            if (indatax == null)
            {
                if (onErrorReceived != null)
                {
                    onErrorReceived("Invalid indata null");
                }
                return false;
            }
            string indata = indatax.StripPreXML();
            try
            {


                cybebexheader mh = CybebexSerialize(indata);
                if (mh != null)
                {

                    // A UserStatus element with a response marks a server reply. Everything else,
                    // including a UserStatus whose response is null, is handled as
                    // ArrayOfUserStatus and ServerClientCommand content.
                    if (mh.UserStatus != null && mh.UserStatus.response != null)
                    {
                        if (mh.UserStatus.statusthreadpause != null)
                        {
                            // Only the exact strings 5000 and -1 act. 5000 pauses socketserver for
                            // 5000 after conversion to int. -1 stops it with 1000, false and true,
                            // and reports err when Stop returns false. Other values are ignored,
                            // and a null socketserver makes both cases do nothing.
                            switch (mh.UserStatus.statusthreadpause)
                            {
                                case "5000":
                                    if(Cybebex.Server.socketserver!=null)
                                        Cybebex.Server.socketserver.Pause(MConvert.ConvToInt(mh.UserStatus.statusthreadpause));
                                    break;

                                case "-1":
                                        if (Cybebex.Server.socketserver!=null)
                                        {
                                            string err="";
                                            if (!Cybebex.Server.socketserver.Stop(ref err,1000,false,true))
                                            {
                                                if (onErrorReceived != null)
                                                    onErrorReceived(err);
                                            }
                                        }
                                    break;

                            }
                        }




                        // Any response other than the exact text OK is reported, with a newline
                        // and an empty suffix appended.
                        if (!mh.UserStatus.response.Equals("OK"))
                        {
                            string errmsg="";
                            if (onErrorReceived != null)
                            {
                                onErrorReceived(mh.UserStatus.response + "\n" + errmsg);
                            }
                        }
                    }
                    else
                    {
                        if (mh.ArrayOfUserStatus!=null && mh.ArrayOfUserStatus.userstatuses != null && mh.ArrayOfUserStatus.userstatuses.Count > 0)
                        {
                            // A single entry without a userid is a command response, not a user.
                            // It goes through IpEvvorio.CheckCommandResponse and then to each
                            // subscribed event in turn, and is never merged into the colleague
                            // list.
                            if (mh.ArrayOfUserStatus.userstatuses.Count == 1 && string.IsNullOrWhiteSpace(mh.ArrayOfUserStatus.userstatuses[0].userid))
                            {
                                Logging.WriteLogEntry("Command response " + mh.ArrayOfUserStatus.userstatuses[0].response,0,true);
                                
                                object obj = null;
                                IpEvvorio.CheckCommandResponse(mh.ArrayOfUserStatus.userstatuses[0],ref obj);
                                // chdbid is passed on only when it is non-blank and not "0", after
                                // ToInt. fastdialretrieved needs a non-blank Extension and
                                // receives the response together with it.
                                if (chatmessagesent != null && !string.IsNullOrWhiteSpace(mh.ArrayOfUserStatus.userstatuses[0].chdbid) && !mh.ArrayOfUserStatus.userstatuses[0].chdbid.Equals("0"))
                                {
                                    chatmessagesent(mh.ArrayOfUserStatus.userstatuses[0].chdbid.ToInt());
                                }

                                if (fastdialretrieved != null && !string.IsNullOrWhiteSpace(mh.ArrayOfUserStatus.userstatuses[0].Extension))
                                {
                                    fastdialretrieved(mh.ArrayOfUserStatus.userstatuses[0].response,
                                        mh.ArrayOfUserStatus.userstatuses[0].Extension
                                        );
                                }
                                
                                if (statuscommanddone!=null)
                                {
                                    statuscommanddone(mh.ArrayOfUserStatus.userstatuses[0]);

                                }

                                if (commandfinished != null)
                                {
                                    commandfinished(mh.ArrayOfUserStatus.userstatuses[0].response);
                                }
                                if (datacallback != null)
                                {
                                    datacallback(mh.ArrayOfUserStatus.userstatuses[0]);
                                }
                            }
                            else
                            {
                                // Must run before OnStatusesReceived, because it compares incoming
                                // counts with the colleague list that call then overwrites. The
                                // batch is passed on as a ToList copy with its complete value.
                                CheckMessageIndication(mh.ArrayOfUserStatus.userstatuses);


                                try
                                {
                                    if (mh != null && mh.ArrayOfUserStatus != null &&  mh.ArrayOfUserStatus.userstatuses != null && mh.ArrayOfUserStatus.userstatuses.Count>0)
                                    {
                                        OnStatusesReceived(mh.ArrayOfUserStatus.userstatuses.ToList(), mh.ArrayOfUserStatus.complete);
                                    }


                                }
                                catch (Exception e)
                                {
                                    if (onErrorReceived != null)
                                    {
                                        onErrorReceived("onUserStatusReceived " + e.Message);
                                    }
                                    retVal = false;

                                }

                            }
                        }

                        // Checked for every message that is not a server reply, whether or not it
                        // also carried statuses.
                        if (onServerClientCommandReceived != null && mh.ServerClientCommand != null)
                        {
                            try
                            {


                                onServerClientCommandReceived(mh.ServerClientCommand);
                            }
                            catch (Exception e)
                            {
                                if (onErrorReceived != null)
                                {
                                    onErrorReceived("onServerClientCommandReceived " + e.Message);
                                }
                                retVal = false;
                            }
                        }


                    }
                }

            }
            catch (System.Xml.XmlException XXe)
            {
                string errormsg;
                errormsg = XXe.Message;
                if (XXe.InnerException != null && XXe.InnerException.Message != null)
                    errormsg += XXe.InnerException.Message;
                if (onErrorReceived != null)
                {
                    onErrorReceived(errormsg);
                }
            }
            catch (System.IO.IOException IOe)
            {
                string errormsg;
                errormsg = IOe.Message;
                if (IOe.InnerException != null && IOe.InnerException.Message != null)
                    errormsg += IOe.InnerException.Message;
                if (onErrorReceived != null)
                {
                    onErrorReceived(errormsg);
                }
            }
            catch (Exception e)
            {
                string errormsg;
                errormsg = e.Message;
                if (e.InnerException != null && e.InnerException.Message != null)
                    errormsg += e.InnerException.Message;
                if (onErrorReceived != null)
                {
                    onErrorReceived(errormsg);
                }

            }
            return retVal;
        }
    }
}
