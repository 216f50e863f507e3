/*
 * Runs the client side of the status connection as static state, through either an IMCB connection
 * or a SocketConnectionEngine. StartSocketServer builds the engine with ConnectionEstablished,
 * which sends the login command, and hooks StatusDataHandler so received commands go through
 * ServerCommandReceived into ExecuteServerCommand. That switch turns each command into
 * configuration updates, static event calls, or both. CheckSocketServerOnResume starts a
 * background worker once and releases it through checkservermre. While ConfClass.ctisip is set,
 * each release lets the worker run one pass that starts, reconnects, closes or pings the socket
 * according to SocketConnectionEngine.userstate. GetConnectionLogoAndText maps that same state to
 * an image name and subtitle.
 */
using System;
using static TeltaLix.MobComm;

using System.Net.Sockets;
using System.Threading;
using System.ComponentModel;
using TeltaLix;
using Android.Util;
using Android.Runtime;
using GartaTec;

namespace Cybebex
{
    public class Server
    {
        public delegate void UpdateChatMessageStatus();
        public delegate void CallBackEnabled(bool enabled);
        public delegate void RefreshDepartmentOrGroup();
        public delegate void RefreshConversations();
        public delegate void ServerCommandCallBack(ServerClientCommand sc);
        public delegate void ServerCheckLocationCallBack();

        /// <summary>
        /// ExecuteServerCommand calls this with scpara1 as name, scpara2 as number, a null status,
        /// scpara3 as type and scpara4 as acdfloat.
        /// </summary>
        public delegate void IncomingCallCallback(string name, string number, UserStatus us = null, string type = "", string acdfloat = "");
        public delegate void FastDialEnabled(bool enabled);
        public delegate void TransferEnabled(bool enabled);
        public delegate void TwinningEnabled(bool enabled);
        public delegate void DialFromDeskPhoneEnabled(bool enabled);

        /// <summary>
        /// Every raise of these events in ExecuteServerCommand is guarded by a null check, so a
        /// command with no subscriber is simply dropped. Because the events are static, handlers
        /// stay attached until they are removed.
        /// </summary>
        public static event UpdateChatMessageStatus onUpdateChatMessageStatus;
        public static event ServerCommandCallBack onDial;
        public static event ServerCommandCallBack onTalkEvent;
        public static event ServerCommandCallBack onLoadNewPushChannel;
        public static event ServerCommandCallBack onShowCollegue;
        public static event ServerCommandCallBack onShowCollegueIncoming;
        public static event ServerCommandCallBack onShowMessage;
        public static event ServerCommandCallBack onShowChatMessage;
        public static event ServerCommandCallBack onShowPBXVoiceMess;
        public static event ServerCommandCallBack onServerServerCommand;
        public static event ServerCommandCallBack onForceUpdateConfig;
        public static event RefreshDepartmentOrGroup refreshdepgroupcallback;
        public static event RefreshConversations refreshconversations;
        public static event FastDialEnabled fastdialenabled;
        public static event TransferEnabled transferenabled;
        public static event TwinningEnabled twinningvisibility;
        public static event DialFromDeskPhoneEnabled dialfromdeskphoneenabled;
        public static event CallBackEnabled callbackenabled;
        public static event ServerCheckLocationCallBack checklocationcallback;
        public static event IncomingCallCallback incomingcallcallback;

        /// <summary>
        /// Returns an image name for the connection state and writes the matching subtitle through
        /// the ref parameter. For example, Connecting gives "activityanim" with the state's text.
        /// Offline without ConfClass.ctisip returns "user" and leaves the caller's subtitle
        /// untouched.
        /// </summary>
        public static string GetConnectionLogoAndText(ref string subtitle)
        {
            string strReturn = string.Empty;
            switch (SocketConnectionEngine.userstate)
            {
                case UserStates.Offline:
                    if (ConfClass.ctisip)
                    {
                        strReturn = "disconnected";
                        subtitle = ConnectionUserState.StateToText(SocketConnectionEngine.userstate);
                    }
                    else
                    {
                        strReturn = "user";
                    }
                    break;

                case UserStates.Connecting:
                    strReturn = "activityanim";
                    subtitle = ConnectionUserState.StateToText(SocketConnectionEngine.userstate);
                    break;

                case UserStates.Reconnecting:
                    strReturn = "activityanim";
                    subtitle = ConnectionUserState.StateToText(SocketConnectionEngine.userstate);
                    break;

                case UserStates.Connected:
                    strReturn = "user";
                    // Stays "user" until a status with an Available value has arrived, then uses
                    // the availability image for that value.
                    if (StatusDataHandler.myuserstatus != null && StatusDataHandler.myuserstatus.Available != null)
                    {
                        strReturn = MobComm.AvailableTypes.AvailableTypeImages(StringExtensions.ToInt(StatusDataHandler.myuserstatus.Available), 5, ConfClass.currentdialingstate);
                    }
                    // With PRESENCEINACTIONBAR set, the subtitle comes from ConfClass.GetSubtitle.
                    // Otherwise it is the device name, or empty when no status or device is known.
                    if (StringExtensions.GetConfBool("PRESENCEINACTIONBAR"))
                    {
                        subtitle = ConfClass.GetSubtitle(StatusDataHandler.myuserstatus);
                    }
                    else
                    {
                        if (StatusDataHandler.myuserstatus != null && StatusDataHandler.myuserstatus.device != null)
                        {
                            subtitle = StatusDataHandler.myuserstatus.device;
                        }
                        else
                        {
                            subtitle = string.Empty;
                        }
                    }
                    
                    break;

                // Any state not listed above shows the "disconnected" image with the state's text.
                default:
                    strReturn = "disconnected";
                    subtitle = ConnectionUserState.StateToText(SocketConnectionEngine.userstate);
                    break;
            }
            
            return strReturn;
        }

        /// <summary>
        /// ConnectionEstablished passes both serializertype and nopicturesatlogin into the login
        /// command. StartSocketServer overwrites nopicturesatlogin on each call.
        /// </summary>
        public static int serializertype = 0;
        public static SocketConnectionEngine socketserver = null;
        public static UserStatusCallBack onMyUserStatusReceived;

        /// <summary>
        /// DoLocationWork hands these two callbacks to the MLocation it creates.
        /// </summary>
        public static MLocation.LocationChangedCallBackDelegate mlocationcallback;
        public static MLocation.LocationInfoCallBackDelegate mlocationinfocallback;

        public delegate void UserStatusCallBack(UserStatus userstatus);

        public static int nopicturesatlogin = 0;

        /// <summary>
        /// Once this is created, StartStopConnection keeps routing through it even when useimcb is
        /// false.
        /// </summary>
        public static IMCBConnection mcbconnection = null;

        /// <summary>
        /// Uses the IMCB path when a connection exists or useimcb is true, creating it lazily with
        /// MCBConnectionFactory.Init. On the socket path, starting stops an existing socket only
        /// when ssid differs from a non-blank ConfClass.CurrentSsid. For example, a CurrentSsid of
        /// "A" and an ssid of "B" triggers ForceStop. Stopping calls ForceStop on any socket. Both
        /// branches end in CheckSocketServerOnResume, whose worker then decides whether to start,
        /// reconnect or ping the socket.
        /// </summary>
        public static void StartStopConnection(bool start, string ssid, bool useimcb = false)
        {
            if (mcbconnection != null | useimcb)
            {
                string errorstatus = string.Empty;

                if (mcbconnection == null)
                {
                    mcbconnection = MCBConnectionFactory.Init();
                }

                if (start)
                {
                    mcbconnection.StartConnection(0, ref errorstatus);
                }
                else
                {
                    mcbconnection.StopStatusConnection(ref errorstatus);
                }
            }
            else
            {
                if (start)
                {
                    bool newssid = !ConfClass.CurrentSsid.Equals(ssid);
                    if (newssid && !string.IsNullOrWhiteSpace(ConfClass.CurrentSsid) && socketserver != null)
                    {
                        string errorstatus = string.Empty;
                        socketserver.ForceStop(false);
                        // Blocks the caller for 300 ms between stopping the old socket and the
                        // resume check that may start a new one.
                        Thread.Sleep(300);
                    }
                }
                else
                {
                    if (socketserver != null)
                    {
                        string errorstatus = string.Empty;
                        socketserver.ForceStop(false);
                    }
                }

                CheckSocketServerOnResume();
            }
        }

        /// <summary>
        /// Starts signalled, so the worker's first WaitOne passes at once. The worker resets it at
        /// the start of each pass, and CheckSocketServerOnResume sets it again to request the next
        /// pass.
        /// </summary>
        public static ManualResetEvent checkservermre = new ManualResetEvent(true);
        /// <summary>
        /// True while a pass is in progress; CheckSocketServerOnResume reads it to avoid setting
        /// the event during a pass.
        /// </summary>
        public static bool CheckSocketServerRunning = false;
        public static MBackgroundWorker CheckSocketServerRunningWorker = null;
        /// <summary>
        /// Worker loop that runs until cancelled. When ConfClass.ctisip is true and the app is
        /// installed per ConfClass.IsInstalled, each pass acts on the socket. A null socketserver
        /// is created through StartSocketServer. An Offline state calls ReConnect. A Connected
        /// state with a dropped socket calls Close, and a live one calls Ping. Connecting,
        /// Reconnecting and other states do nothing in that pass.
        /// </summary>
        public static void CheckSocketServerOnResumeDoWork(object sender, DoWorkEventArgs e)
        {
            MBackgroundWorker myWorker = sender as MBackgroundWorker;

            while (!myWorker.CancellationPending)
            {
                {
                    if (ConfClass.ctisip)
                    {
                        // Cancellation is checked again after waking, so a cancel that arrived
                        // while the worker was blocked ends the loop without running a pass.
                        checkservermre.WaitOne();

                        if (myWorker.CancellationPending)
                        {
                            break;
                        }

                        // Resetting at the start means a Set that lands during the pass triggers
                        // one more pass afterwards.
                        checkservermre.Reset();
                        Logging.WriteLogEntry("CheckSocketServerOnResumeDoWork Start", Logging.LogType.NORMAL, true);

                        CheckSocketServerRunning = true;
                        int pbxid = StringExtensions.GetConfInt("PBXCONNECTORID");

                        string errorstatus = "";

                        if (ConfClass.IsInstalled(ConfClass.osid))
                        {
                            if (socketserver == null)
                            {
                                Logging.WriteLogEntry("CheckSocketServerOnResumeDoWork StartSocketServer", Logging.LogType.NORMAL, true);
                                StartSocketServer(0, StatusConnectionType.Socket);
                                if (socketserver != null)
                                {
                                    // Running is marked only when StartSocketServer actually
                                    // produced an engine.
                                    socketserver.state = MobComm.ProcessState.Running;
                                }
                            }
                            else
                            {
                                Logging.WriteLogEntry("userstate: " + SocketConnectionEngine.userstate + " " + ConnectionUserState.StateToText(SocketConnectionEngine.userstate), Logging.LogType.NORMAL, true);
                                if (SocketConnectionEngine.userstate == UserStates.Offline)
                                {
                                    Logging.WriteLogEntry("CheckSocketServerOnResumeDoWork Server.socketserver.Start", Logging.LogType.NORMAL, true);
                                    socketserver.state = MobComm.ProcessState.Running;
                                    socketserver.ReConnect(ref errorstatus);
                                }
                                else if (SocketConnectionEngine.userstate == UserStates.Connected)
                                {
                                    if (!socketserver.IsConnected)
                                    {
                                        // The pass ends after closing; no reconnect is attempted
                                        // in the same pass.
                                        socketserver.Close(true, "CheckSocketServerOnResumeDoWork");
                                    }
                                    else
                                    {
                                        Logging.WriteLogEntry("CheckSocketServerOnResumeDoWork Server.socketserver.Ping", Logging.LogType.NORMAL, true);
                                        socketserver.state = MobComm.ProcessState.Running;
                                        socketserver.Ping();
                                    }
                                }
                            }
                        }

                        CheckSocketServerRunning = false;
                    }
                }
            }
        }


        /// <summary>
        /// Gate for the background check. It does nothing when IpEvvorio.MCBServerTryAgain is
        /// false. In the background state it discards a busy worker and returns. Otherwise it
        /// ensures a worker exists and is running, then wakes it for one pass unless a pass is
        /// already in progress.
        /// </summary>
        public static void CheckSocketServerOnResume()
        {
            Logging.WriteLogEntry("CheckSocketServerOnResume", Logging.LogType.NORMAL, true);

            if (!IpEvvorio.MCBServerTryAgain)
            {
                Logging.WriteLogEntry("CheckSocketServerOnResume MCBServerTryAgain == false ", Logging.LogType.NORMAL, true);
                return;
            }

            // in background of achtergrond 
            if (ConfClass.inbackgroundstate)
            {
                Logging.WriteLogEntry("CheckSocketServerOnResume in Background return", Logging.LogType.NORMAL, true);
                // A worker that is busy is cancelled, disposed and dropped, so the next foreground
                // call builds a fresh one with the same handler.
                if (CheckSocketServerRunningWorker != null && CheckSocketServerRunningWorker.IsBusy)
                {
                    CheckSocketServerRunningWorker.CancelAsync();
                    CheckSocketServerRunningWorker.Dispose();
                    CheckSocketServerRunningWorker = null;
                }
                return;
            }

            if (CheckSocketServerRunningWorker == null)
            {
                Logging.WriteLogEntry("CheckSocketServerOnResume Create CheckSocketServerRunningWorker", Logging.LogType.NORMAL, true);

                CheckSocketServerRunningWorker = new MBackgroundWorker();
                // Cancellation support lets the background branch above stop the loop.
                CheckSocketServerRunningWorker.WorkerSupportsCancellation = true;
                CheckSocketServerRunningWorker.DoWork += new DoWorkEventHandler(CheckSocketServerOnResumeDoWork);
            }

            // A loop that is already running is not started again; the Set below wakes it instead.
            if (!CheckSocketServerRunningWorker.IsBusy)
            {
                Logging.WriteLogEntry("CheckSocketServerOnResume CheckSocketServerRunningWorker not IsBusy RunWorkerAsync", Logging.LogType.NORMAL, true);
                CheckSocketServerRunningWorker.RunWorkerAsync();
            }

            if (!CheckSocketServerRunning)
            {
                Logging.WriteLogEntry("CheckSocketServerOnResume checkservermre.Set", Logging.LogType.NORMAL, true);
                checkservermre.Set();
            }
            else
            {
                Logging.WriteLogEntry("CheckSocketServerOnResume CheckSocketServerRunning already running", Logging.LogType.NORMAL, true);
            }
        }

        public static void DoServerWork(object sender, DoWorkEventArgs e)
        {
        }

        /// <summary>
        /// Takes the host from ConfClass.txtRemoteHost, falling back to the CTURL setting when that
        /// is null or empty, and the port from GetCTPort. The endpoint is resolved before any
        /// existing engine is disposed and replaced.
        /// </summary>
        public static void StartSocketServer(int _nopicturesatlogin = 0, StatusConnectionType connectiontype = StatusConnectionType.Socket)
        {
            nopicturesatlogin = _nopicturesatlogin;
            string remoteIp;

            if (ConfClass.txtRemoteHost == null || ConfClass.txtRemoteHost.Equals(""))
            {
                remoteIp = ConfClass.GetConfString("CTURL");
            }
            else
            {
                remoteIp = ConfClass.txtRemoteHost;
            }

            var comp = SocketConnectionEngine.GetIPEndPointFromHostName(remoteIp, ConfClass.GetCTPort(), false);

            {
                if (socketserver != null)
                {
                    // The previous engine is disposed before being overwritten, so socketserver
                    // never leaves an older engine undisposed.
                    socketserver.Dispose();
                }

                socketserver = new SocketConnectionEngine(comp, ConnectionEstablished, ConnectionError, true, StatusConnectionType.Socket);

                // Give the server a message dispatcher
                StatusDataHandler.onServerClientCommandReceived -= ServerCommandReceived;
                // Removing before adding keeps a single subscription however often
                // StartSocketServer runs, so each command is dispatched once.
                StatusDataHandler.onServerClientCommandReceived += ServerCommandReceived;

                // Get updates about your user status
                StatusDataHandler.onMyUserStatusReceived -= MyUserStatusReceived;
                // Same remove-then-add pattern, so repeated starts leave one handler.
                StatusDataHandler.onMyUserStatusReceived += MyUserStatusReceived;
            }
        }

        public static void MyUserStatusReceived(UserStatus us)
        {
        }

        /// <summary>
        /// Passes null for param, so ExecuteServerCommand reads its parameters from the command's
        /// own fields.
        /// </summary>
        public static void ServerCommandReceived(ServerClientCommand serverclientcmd)
        {
            ExecuteServerCommand(serverclientcmd, null);
        }

        /// <summary>
        /// When sc.scpara1 and sc.scpara2 are both non-null they become para1 and para2. Otherwise
        /// they come from param[0] and param[1] when param has at least two entries, and stay empty
        /// strings if neither source applies. Any exception from a handler or configuration call is
        /// logged and not rethrown.
        /// </summary>
        public static void ExecuteServerCommand(ServerClientCommand sc, string[] param)
        {
            try
            {
                #region SC we use in two diffen ways, either from serverclientcommand from server or from sms.

                string para1 = "";
                string para2 = "";

                if (sc.scpara1 != null && sc.scpara2 != null)
                {
                    para1 = sc.scpara1;
                    para2 = sc.scpara2;

                    if (!string.IsNullOrWhiteSpace(sc.scpara3))
                    {
                        string para3 = sc.scpara3;
                    }
                    if (!string.IsNullOrWhiteSpace(sc.scpara4))
                    {
                        string para4 = sc.scpara4; ;
                    }
                }
                else
                {
                    if (param != null && param.Length > 1)
                    {
                        para1 = param[0];
                        para2 = param[1];

                        if (param != null && param.Length > 2 && !string.IsNullOrWhiteSpace(param[2]))
                        {
                            string para3 = param[2];
                        }
                        if (param != null && param.Length > 3 && !string.IsNullOrWhiteSpace(param[3]))
                        {
                            string para4 = param[3];
                        }
                    }
                }

                #endregion SC we use in two diffen ways, either from serverclientcommand from server or from sms.


                // The numeric sccommand is cast to servercommands. A value without its own case
                // falls to default and is shown through onShowMessage.
                switch ((servercommands)sc.sccommand)
                {
                    case servercommands.loadnewpushchannel:
                        if (onLoadNewPushChannel != null)
                        {
                            onLoadNewPushChannel(sc);
                        }
                        break;

                    case servercommands.ctgroups:

                        // Unlike pbxgroups, mobgroups and messagegroups, this updates the groups
                        // without raising refreshdepgroupcallback.
                        ConfClass.SetAcdGroups(sc);

                        break;

                    case servercommands.pbxgroups:

                        ConfClass.SetCtGroups(sc);

                        if (refreshdepgroupcallback != null)
                        {
                            refreshdepgroupcallback();
                        }

                        break;

                    case servercommands.mobgroups:
                        ConfClass.SetMobGroups(sc);

                        if (refreshdepgroupcallback != null)
                        {
                            refreshdepgroupcallback();
                        }
                        break;

                    case servercommands.messagegroups:
                        ConfClass.SetMessageGroups(sc);

                        if (refreshdepgroupcallback != null)
                        {
                            refreshdepgroupcallback();
                        }
                        break;

                    case servercommands.conversations:
                        // A command without conversations neither updates nor refreshes.
                        if (sc.conversations != null)
                        {
                            ConfClass.UpdateConversations(sc.conversations);
                            if (refreshconversations != null)
                            {
                                refreshconversations();
                            }
                        }
                        break;

                    case servercommands.missedcalls:
                        if (sc.missedcalls != null)
                        {
                            ConfClass.StoreMissedCalls(sc.missedcalls);
                        }
                        break;

                    case servercommands.fastdialddinrs:
                        if (sc.fastdialddinrs != null)
                        {
                            DirectorySearch.UpdateSwitchBoardContactFastDialDDI(sc.fastdialddinrs);
                        }
                        break;

                    case servercommands.IncomingcallClips:
                        // The number is stored even when no handler is attached.
                        ConfClass.IncomingPhoneNumber = sc.scpara2;
                        if (incomingcallcallback != null)
                        {
                            incomingcallcallback(sc.scpara1, sc.scpara2, null, sc.scpara3, sc.scpara4);
                        }
                        break;

                    case servercommands.userCommand:
                        ConfClass.reportStatusData(true, true); 
                        break;

                    case servercommands.CheckLocation:
                        if (checklocationcallback != null)
                        {
                            checklocationcallback();
                        }
                        break;

                    case servercommands.diversiondescs:
                        ConfClass.SetQikDescs(sc.diversiondesc);
                        break;

                    case servercommands.pbxconnectorenabled:
                        ConfClass.SetConfvarGen("PBXCONNECTORENABLED", sc.scpara1);
                        break;

                    // The variable is stored first, then the handler matching scpara1 is raised
                    // with the value read back through GetConfBool, so it sees the stored setting.
                    // For example, "FASTDIALENABLED" raises fastdialenabled. Other names are
                    // stored with no event.
                    case servercommands.PushTalk:
                        ConfClass.SetConfVar(sc);
                        if (sc.scpara1.Equals("CALLBACKSUPPORTED"))
                        {
                            if (callbackenabled != null)
                            {
                                callbackenabled(StringExtensions.GetConfBool("CALLBACKSUPPORTED"));
                            }
                        }
                        else if (sc.scpara1.Equals("FASTDIALENABLED"))
                        {
                            if (fastdialenabled != null)
                            {
                                fastdialenabled(StringExtensions.GetConfBool("FASTDIALENABLED"));
                            }
                        }
                        else if (sc.scpara1.Equals("DIALFROMDESKPHONEENABLED"))
                        {
                            // Menu visibility is updated even when no handler is attached.
                            LoadMenu.SetDialFromDesktopPhoneVisibility(StringExtensions.GetConfBool("DIALFROMDESKPHONEENABLED"));
                            if (dialfromdeskphoneenabled != null)
                            {
                                dialfromdeskphoneenabled(StringExtensions.GetConfBool("DIALFROMDESKPHONEENABLED"));
                            }
                        }
                        else if (sc.scpara1.Equals("TRANSFERSUPPORTED"))
                        {
                            LoadMenu.SetTransferVisibility(StringExtensions.GetConfBool("TRANSFERSUPPORTED"));
                            if (transferenabled != null)
                            {
                                transferenabled(StringExtensions.GetConfBool("TRANSFERSUPPORTED"));
                            }
                        }
                        else if (sc.scpara1.Equals("CONNECTORTWINNINGSUPPORTED"))
                        {
                            bool visible = StringExtensions.GetConfBool("CONNECTORTWINNINGSUPPORTED");
                            // The home tab and the menu get the same visibility before the handler
                            // is raised.
                            ConfClass.EnableDisableMotherStatusForHomeTab(12, visible);
                            ConfClass.EnableDisableMotherStatusForMenu(12, visible);

                            if (twinningvisibility != null)
                            {
                                twinningvisibility(StringExtensions.GetConfBool("CONNECTORTWINNINGSUPPORTED"));
                            }
                        }
                        break;

                    case servercommands.AskToCheckIn:
                        ConfClass.AskToCheckIn();
                        break;
                    case servercommands.AskToCheckOut:
                        ConfClass.AskToCheckOut();
                        break;
                    case servercommands.dial:
                        if (onDial != null)
                        {
                            onDial(sc);
                        }
                        break;

                    case servercommands.talkEvent:
                        if (onTalkEvent != null)
                        {
                            onTalkEvent(sc);
                        }
                        break;

                    case servercommands.showCollegueIncoming:
                        if (onShowCollegueIncoming != null)
                        {
                            onShowCollegueIncoming(sc);
                        }
                        break;

                    case servercommands.showCollegue:
                        if (onShowCollegue != null)
                        {
                            onShowCollegue(sc);
                        }
                        break;

                    case servercommands.showChatMessage:
                        if (onShowChatMessage != null)
                        {
                            onShowChatMessage(sc);
                        }
                        break;

                    case servercommands.sendMessageStatus:
                        if (CurrentMessages.cre != null)
                        {
                            // scpara1 and scpara2 are converted with ToInt and passed to
                            // UpdateDistStatus. The status event is still raised when no message
                            // store is set.
                            CurrentMessages.cre.UpdateDistStatus(StringExtensions.ToInt(sc.scpara1), StringExtensions.ToInt(sc.scpara2));
                        }
                        if (onUpdateChatMessageStatus != null)
                        {
                            onUpdateChatMessageStatus();
                        }
                        break;

                    case servercommands.syncMessages:
                        ConfClass.SyncMessages(sc.messages);

                        if (onUpdateChatMessageStatus != null)
                        {
                            onUpdateChatMessageStatus();
                        }
                        break;

                    case servercommands.showPBXVoiceMess:
                        if (onShowPBXVoiceMess != null)
                        {
                            onShowPBXVoiceMess(sc);
                        }
                        break;

                    case servercommands.showMessage:
                    case servercommands.showSMS:
                        if (onShowMessage != null)
                        {
                            onShowMessage(sc);
                        }
                        break;

                    case servercommands.server:
                        // A para1 of "1" force-stops the socket before para2 is passed to
                        // HandleRequest.UnmaskData and the handler runs.
                        if (para1.Equals("1"))
                        {
                            if (socketserver != null)
                            {
                                socketserver.ForceStop(true);
                            }
                        }
                        HandleRequest.UnmaskData(para2);
                        if (onServerServerCommand != null)
                        {
                            onServerServerCommand(sc);
                        }
                        break;

                    case servercommands.config:
                        Logging.WriteLogEntry("Update config", Logging.LogType.NORMAL, true);
                        // The handler runs before OVERWRITESETTINGS is set, so it still sees the
                        // previous flag. Nothing in this switch clears the flag.
                        if (onForceUpdateConfig != null)
                        {
                            onForceUpdateConfig(sc);
                        }
                        if (para1.Equals("1"))
                        {
                            ConfClass.OVERWRITESETTINGS = true;
                        }
                        break;

                    // These two commands are consumed without action, so they do not fall through
                    // to the default message display.
                    case servercommands.forceInitialLocationCalculation:
                        break;

                    case servercommands.callChanged:
                        break;

                    default:
                        if (onShowMessage != null)
                        {
                            onShowMessage(sc);
                        }
                        break;
                }
            }
            catch (Exception e)
            {
                // The failing command is dropped after logging, and later commands are still
                // processed.
                Logging.WriteLogEntry(e, "ExecuteServerCommand");
            }
        }

        /// <summary>
        /// StartSocketServer passes this as the engine's connect callback. It sends the login
        /// command built from nopicturesatlogin and serializertype, and does nothing if no engine
        /// is held.
        /// </summary>
        public static void ConnectionEstablished(IAsyncResult ar)
        {
            Logging.WriteLogEntry("ConnectionEstablished getting logincommand", Logging.LogType.NORMAL, true);
            string errorstatus = "";
            if (socketserver != null)
            {
                socketserver.SendMessage(SocketConnectionEngine.GetLoginCommand(nopicturesatlogin, serializertype), ref errorstatus, true);
            }
        }

        /// <summary>
        /// Only logs the message; it neither stops nor restarts the socket.
        /// </summary>
        private static void ConnectionError(bool restart, string message)
        {
            Logging.WriteLogEntry("**** ConnectionError *** " + message, Logging.LogType.NORMAL, true);
        }

        public static void DoLocationWork(object sender, DoWorkEventArgs e)
        {
            bool keeprunning = true;
            // The worker's argument and the two static location callbacks are handed to MLocation
            // before it is initialized and resumed.
            MLocation mlocation = new MLocation(e.Argument, mlocationcallback, mlocationinfocallback);
            mlocation.InitializeLocationManager();
            mlocation.Resume();
            do
            {
            } while (keeprunning);
            mlocation.EndLocationHandling();
        }
    }
}
