/*
 * Glue code for an Android foreground service, kept as static methods and fields. The service's
 * lifecycle callbacks (create, start command, bind, unbind, destroy) and its broadcast receivers
 * call into these methods, and all state lives in static fields such as Instance, the receivers
 * and the call-tracking values in ConfClass. On create, the service is stored in Instance and
 * server events are subscribed. OnStartCommand makes the service foreground with notification id
 * 64, and CheckServicesStartStop creates or disposes receivers and helpers according to
 * configuration flags. Incoming-call popups and CallReceiverOnReceive work together through
 * ConfClass counters and a reset event to restore a changed switchboard phonebook contact once the
 * phone goes idle.
 */
using TeltaLix;
using GartaTec;
using System;
using System.Collections.Generic;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Net;
using Android.Content.Res;
using Android.Widget;
using Android.OS;
using Android.Telephony;
using static TeltaLix.MobComm;
using Android.Graphics;
using System.Linq;
using Android.Media;
using Android.Views;
using Android.Net.Wifi;
using Android.Bluetooth;
using static Cybebex.SyvoniaHelper;

namespace Cybebex
{
    /// <summary>
    /// Holds no instance state: every member is static, and most methods use Instance as their
    /// Android Context, so CybebexServiceV2OnCreate must run before them.
    /// </summary>
    public static class BackgroundServiceHelper
    {
        public static Android.OS.Messenger CybebexMessenger = null;
        /// <summary>
        /// Created in OnBind around Instance, or replaced in OnServiceConnected when the connected
        /// binder has this type.
        /// </summary>
        public static CybebexServiceV2Binder binder = null;

        /// <summary>
        /// Raised only from OnBind, with the text "Connected", when CTISIP is off and no socket
        /// server has to be contacted.
        /// </summary>
        public delegate void ConnectedToServer(string message);
        public static event ConnectedToServer connectedtoserver;

        /// <summary>
        /// Runs Server.DoServerWork in the background; null means no worker exists, and
        /// StartSocketServer creates one only in that case.
        /// </summary>
        public static MBackgroundWorker serverbw = null;
        public static MBackgroundWorker locationbw = null;

        /// <summary>
        /// Runs first in the service's life: later methods read Instance, and IncomingCallPopup and
        /// Server_OnShowPBXVoiceMess need mHandler to be set here.
        /// </summary>
        public static void CybebexServiceV2OnCreate(CybebexServiceV2 service)
        {
            Instance = service;
            // Removing the handler before adding it keeps exactly one subscription if the service
            // is created more than once in the same process.
            Server.incomingcallcallback -= IncomingCallPopup;
            Server.incomingcallcallback += IncomingCallPopup;

            Server.onShowCollegueIncoming -= Server_onShowCollegueIncoming;
            Server.onShowCollegueIncoming += Server_onShowCollegueIncoming;

            Server.onShowPBXVoiceMess += Server_OnShowPBXVoiceMess;
            // A Handler built without arguments is bound to the looper of the current thread, so
            // later posts from worker threads run on the thread that created the service.
            mHandler = new Android.OS.Handler();
        }

        /// <summary>
        /// Set to true right after the worker starts and back to false in the worker's
        /// RunWorkerCompleted handler; SocketServerRunning reads it together with serverbw.
        /// </summary>
        public static bool socketserverrunning = false;
        /// <summary>
        /// Set to true when CheckServicesStartStop first creates the network receiver.
        /// </summary>
        public static bool firstnetwork = false;

        public static int TIMEOUTSOCKETSERVERANDROID = 10000; // 10 seconds

        /// <summary>
        /// Returns whatever Server.socketserver.Stop reports and passes its error text back through
        /// errmsg. When no socket server exists it returns false with an explanatory message, and
        /// an exception is turned into errmsg plus a log entry.
        /// </summary>
        public static bool StopSocketServer(ref string errmsg)
        {
            Logging.WriteLogEntry("Backgroundservice StopSocketServer");
            errmsg = "";
            bool ret = false;
            try
            {
                if (Server.socketserver != null)
                {
                    ret = Server.socketserver.Stop(ref errmsg, 2000, false, true);
                }
                else
                {
                    errmsg = "Socket server not available";
                }
            }
            catch (Exception ex)
            {
                errmsg = ex.Message;
                Logging.WriteLogEntry("Backgroundservice StopSocketServer Exception: " + errmsg);
            }
            // The 200 ms pause runs on every path, including failure, so callers such as OnDestroy
            // are always delayed by it.
            Thread.Sleep(200);
            return (ret);
        }

        /// <summary>
        /// Called when a client binds. It leaves the background state, creates a new binder, makes
        /// sure the socket server runs when CTISIP is on, marks the service bound and re-evaluates
        /// the helpers with binded set to true.
        /// </summary>
        public static Android.OS.IBinder OnBind(Intent intent)
        {
            Logging.WriteLogEntry("Backgroundservice OnBind");
            ConfClass.inbackgroundstate = false;
            binder = new CybebexServiceV2Binder(Instance);

            if (ConfClass.GetConfBool("CTISIP"))
            {
                // SocketServerRunning also discards a stale worker, so StartSocketServer below can
                // create a new one.
                if (!SocketServerRunning())
                {
                    StartSocketServer();
                }
                // The connection test runs whenever a socket server object exists, whether it was
                // just started or had been running already.
                if (Server.socketserver != null)
                {
                    Server.socketserver.TestConnection();
                }
            }
            else
            {
                // Without CTISIP there is no socket connection to wait for, so listeners are told
                // at once that the connection is up.
                if (connectedtoserver != null)
                {
                    connectedtoserver("Connected");
                }
            }
            AndroidHelpers.isBound = true;
            // Passing binded as true allows the orientation listener to run even when
            // SENSORINBACKGROUND is off.
            CheckServicesStartStop(false, true, false);
            return binder;
        }

        public const string StartupCommandFilter = "StartupCommand";
        /// <summary>
        /// Action of the ordered broadcast sent at the start of OnStartCommand.
        /// </summary>
        public const string SocketServerStarted = "SocketServerStarted";
        
        /// <summary>
        /// The ongoing notification and its builder are created in OnStartCommand;
        /// SetServiceOngoingNotification reuses the builder, so it only works after that call.
        /// </summary>
        public static Android.App.Notification ongoing;
        public static NotificationManager notificationManager = null;
        public static Android.App.Notification.Builder ongoingbuilder;

        public static Android.Views.View mView;
        public static WindowManagerLayoutParams mParams;
        
        public static Activity activity = null;
        /// <summary>
        /// Activity class that notification taps open; it is assigned outside this class and used
        /// as the target of every Intent built here.
        /// </summary>
        public static System.Type mainactivitytype = null;
        /// <summary>
        /// Builds an Intent for mainactivitytype. The startup extras are added only when
        /// startupcommand is not blank, and each parameter only when it is not blank. Android
        /// matches PendingIntents by request code and Intent, and UpdateCurrent replaces the extras
        /// of a match, so the request code comes from AndroidHelpers.UniqueIntId().
        /// </summary>
        public static PendingIntent GetPendingIntent(string startupcommand = "", string para1 = "", string para2 = "", string scuserid = "")
        {
            Bundle bundle = null;
            Intent pendingIntent = new Intent(Instance, mainactivitytype);
            if (!string.IsNullOrWhiteSpace(startupcommand))
            {
                bundle = new Bundle();
                bundle.PutString("startup", startupcommand);
                if (!string.IsNullOrWhiteSpace(para1))
                    bundle.PutString("scpara1", para1);
                if (!string.IsNullOrWhiteSpace(para2))
                    bundle.PutString("scpara2", para2);
                if (!string.IsNullOrWhiteSpace(scuserid))
                    bundle.PutString("scuserid", scuserid);
                pendingIntent.PutExtras(bundle);
            }
            return PendingIntent.GetActivity(Instance, AndroidHelpers.UniqueIntId(), pendingIntent, PendingIntentFlags.UpdateCurrent);
        }

        /// <summary>
        /// Created and resumed, or paused and disposed, only by CheckServicesStartStop.
        /// </summary>
        public static MLocation locationserver = null;

        /// <summary>
        /// Posts a notification and returns its id, which callers such as IncomingCallPopup keep so
        /// they can cancel it later. Unless a PendingIntent is supplied, a tap opens
        /// mainactivitytype with the startup command and parameters as extras. A full-screen
        /// intent, when given, also becomes the content intent. After posting, a wake lock turns
        /// the screen on for up to 15 seconds.
        /// </summary>
        public static int SendServiceNotification(string title, string text, PendingIntent resultPendingIntent = null, Bitmap bmp = null, string startupcommand = "", string para1 = "", string para2 = "", string scuserid = "",
            global::Android.Net.Uri sound=null, NotificationPriority prio = NotificationPriority.Default, PendingIntent fullscreenintent = null, bool ongoing = false)
        {
            Logging.WriteLogEntry("Background service SendServiceNotification " + title + " " + text);
            Bundle bundle = null;
            // One value serves as notification id, PendingIntent request code and the
            // "notifcationid" extra, so the opened activity can tell which notification started
            // it.
            int unique = AndroidHelpers.UniqueIntId();
            int notifyicon = CybebexRes.getResId("notification_icon", Instance, CybebexRes.ResourceTypes.drawable);
            // A PendingIntent supplied by the caller takes precedence, and the startup command and
            // its parameters are then ignored.
            if (resultPendingIntent == null)
            {
                Intent pendingIntent = new Intent(Instance, mainactivitytype);
                // Without a startup command the Intent carries no extras at all, not even the
                // notification id.
                if (!string.IsNullOrWhiteSpace(startupcommand))
                {
                    bundle = new Bundle();
                    bundle.PutString("startup", startupcommand);
                    if (!string.IsNullOrWhiteSpace(para1))
                        bundle.PutString("scpara1", para1);
                    if (!string.IsNullOrWhiteSpace(para2))
                        bundle.PutString("scpara2", para2);
                    if (!string.IsNullOrWhiteSpace(scuserid))
                        bundle.PutString("scuserid", scuserid);
                    bundle.PutString("notifcationid", unique.ToString());
                    pendingIntent.PutExtras(bundle);
                }
                resultPendingIntent = PendingIntent.GetActivity(Instance, unique, pendingIntent, PendingIntentFlags.UpdateCurrent);
            }

            var builder = new Android.App.Notification.Builder(Instance).
                SetAutoCancel(true).
            SetContentTitle(title).
            SetNumber(0).
            SetSmallIcon(notifyicon).
            SetContentText(text);
            // Set the intent that will fire when the user taps the notification.
            if (resultPendingIntent != null)
                builder.SetContentIntent(resultPendingIntent);

            if (sound != null)
                builder.SetSound(sound);
            if (bmp != null)
                builder.SetLargeIcon(bmp);
            if (ongoing)
                builder.SetOngoing(true);
            // The legacy SetPriority takes an int, so the enum value is cast.
            builder.SetPriority((int)prio);

            // This replaces the content intent chosen above, so a tap and the full-screen launch
            // both open the same target.
            if (fullscreenintent != null)
            {
                builder.SetContentIntent(fullscreenintent);
                builder.SetFullScreenIntent(fullscreenintent, true);
            }

            NotificationManager notificationManager = (NotificationManager)Instance.GetSystemService(Context.NotificationService);

            Logging.WriteLogEntry("Background service SendServiceNotification " + title + " " + text + " Notify " + unique);
            // The notification is posted before the wake lock is taken, so a failure in the
            // power-manager part is only logged and the notification stays.
            notificationManager.Notify(unique, builder.Build());
            try
            {
                Logging.WriteLogEntry("Background service SendServiceNotification " + title + " " + text + "PowerManager pm");
                PowerManager pm = (PowerManager)Instance.GetSystemService(Context.PowerService);
                Logging.WriteLogEntry("Background service SendServiceNotification " + title + " " + text + " WakeLock");
                // AcquireCausesWakeup together with Full turns the screen on; Acquire with 15 *
                // 1000 releases the lock by itself after 15 seconds, and the notification id
                // serves as the lock tag.
                PowerManager.WakeLock l = pm.NewWakeLock(WakeLockFlags.AcquireCausesWakeup | WakeLockFlags.Full, unique.ToString());
                Logging.WriteLogEntry("Background service SendServiceNotification " + title + " " + text + " l.Acquire");
                l.Acquire(15 * 1000);
            }
            catch (Exception ex)
            {
                Logging.WriteLogEntry(ex,"Background service SendServiceNotification " + title + " " + text + " Notify " + unique);
            }

            return unique;
        }


        /// <summary>
        /// Reads the system's wired-headset flag each time it is called; the using block disposes
        /// the managed wrapper of the service object.
        /// </summary>
        public static bool HeadPhonesPlugged()
        {
            using (AudioManager audioManager = (AudioManager)Android.App.Application.Context.GetSystemService(Context.AudioService))
            {
                return audioManager.WiredHeadsetOn;
            }
        }

        /// <summary>
        /// Whatever the action, the current wired-headset state is read from AudioManager and
        /// reported through ConfClass.TriggerheadPhonesPluggedAction; no extras of the intent are
        /// consulted.
        /// </summary>
        internal static void MusicIntentOnReceive(global::Android.Content.Context context, global::Android.Content.Intent intent)
        {
            if (intent.Action.Equals(Android.Media.AudioManager.ActionHeadsetPlug))
            {
                // Do Action Headset Plug.
                if (HeadPhonesPlugged())
                {
                    Logging.WriteLogEntry("Headset is plugged");
                    ConfClass.TriggerheadPhonesPluggedAction(true);
                }
                else 
                {
                    Logging.WriteLogEntry("Headset is unplugged");
                    ConfClass.TriggerheadPhonesPluggedAction(false);
                }
            }
            else
            {
                if (HeadPhonesPlugged())
                {
                    Logging.WriteLogEntry("Headset is plugged");
                    ConfClass.TriggerheadPhonesPluggedAction(true);
                }
                else
                {
                    Logging.WriteLogEntry("Headset is unplugged");
                    ConfClass.TriggerheadPhonesPluggedAction(false);
                }
            }
        }
        /// <summary>
        /// Posts a single auto-cancel notification with the text as its title. Without a startup
        /// command it uses id 64, the same id as the foreground notification from OnStartCommand,
        /// and so replaces that one. With a startup command and no intent, it builds a launch
        /// intent and takes a new id. It uses the notificationManager field, so before
        /// OnStartCommand sets it, the call fails and is only logged.
        /// </summary>
        public static void SendServiceNotificationO(string text, PendingIntent intent = null, Bitmap bmp = null, string startupcommand = "", string para1 = "", string para2 = "", string scuserid = "")
        {
            try
            {
                int notifyid = 64;
                int notifyicon = CybebexRes.getResId("notification_icon", Instance, CybebexRes.ResourceTypes.drawable);
                if (intent == null && !string.IsNullOrWhiteSpace(startupcommand))
                {
                    // The package's launch intent is redirected to mainactivitytype; SingleTop
                    // with ClearTop reuses a running instance of that activity instead of stacking
                    // a new one.
                    Intent pendingIntent = Instance.PackageManager.GetLaunchIntentForPackage(CybebexAppInfo.PackageName);
                    pendingIntent.SetComponent(new ComponentName(Instance, Java.Lang.Class.FromType(mainactivitytype)));
                    pendingIntent.SetFlags(ActivityFlags.SingleTop | ActivityFlags.ClearTop);
                    // Setting the action to "64" makes this Intent differ from other Intents to
                    // the same activity when Android matches PendingIntents.
                    pendingIntent.SetAction(notifyid.ToString());
                    Bundle bundle = new Bundle();
                    // x_id records 64, read before notifyid is replaced by a unique id below.
                    bundle.PutString("x_id", notifyid.ToString());
                    bundle.PutString("startup", startupcommand);
                    if (!string.IsNullOrWhiteSpace(para1))
                    {
                        // Each parameter is put on the Intent directly and also into the bundle;
                        // PutExtras merges them with the same keys and values.
                        pendingIntent.PutExtra("scpara1", para1);
                        bundle.PutString("scpara1", para1);
                    }
                    if (!string.IsNullOrWhiteSpace(para2))
                    {
                        pendingIntent.PutExtra("scpara2", para2);
                        bundle.PutString("scpara2", para2);
                    }
                    if (!string.IsNullOrWhiteSpace(scuserid))
                    {
                        pendingIntent.PutExtra("scuserid", scuserid);
                        bundle.PutString("scuserid", scuserid);
                    }
                    notifyid = AndroidHelpers.UniqueIntId();
                    pendingIntent.PutExtras(bundle);
                    intent = PendingIntent.GetActivity(Android.App.Application.Context, notifyid, pendingIntent, PendingIntentFlags.UpdateCurrent);
                }

                Notification.Builder builder = new Notification.Builder(Instance).
                    SetContentTitle(text).
                    SetSmallIcon(notifyicon).
                    SetAutoCancel(true).
                    SetContentIntent(intent).
                    SetOngoing(false);

                if (bmp != null)
                    builder.SetLargeIcon(bmp);

                Notification n = builder.Build();

                // The assignment replaces whatever flags Build produced with AutoCancel alone.
                n.Flags = NotificationFlags.AutoCancel;

                notificationManager.Notify(notifyid, n);
            }
            catch (Exception ex)
            {
                Logging.WriteLogEntry(ex, "SendServiceNotification");
            }
        }

        /// <summary>
        /// Shows the incoming-call popup for a call from a colleague. The colleague is looked up by
        /// scpara2, and nothing is shown when the status list is missing or no status is found. The
        /// name is scpara1 unless scpara3 parses to 1, in which case the stored name is used. The
        /// number is the DDI extension when it is not blank, otherwise the plain extension.
        /// </summary>
        public static void Server_onShowCollegueIncoming(ServerClientCommand sc)
        {
            UserStatus us = null;
            if (StatusDataHandler.colleguesstatus != null)
            {
                us = StatusDataHandler.colleguesstatus.GetStatusByUserid(sc.scpara2, false, true);
            }
            if (us != null)
            {
                string name = sc.scpara1;
                if (sc.scpara3.ToInt() == 1)
                {
                    name = us.Name;
                }
                IncomingCallPopup(name, !string.IsNullOrWhiteSpace(us.ExtensionDDI) ? us.ExtensionDDI : us.Extension, us, sc.scpara3, sc.scpara4);
            }
        }

        /// <summary>
        /// Bound to the looper of the thread that ran CybebexServiceV2OnCreate; while it is null,
        /// popups and voicemail notifications are only logged.
        /// </summary>
        private static Handler mHandler = null;

        /// <summary>
        /// Turns a server voicemail event into a notification on the handler thread. scpara1 is the
        /// title and scpara2 the text, with null replaced by empty. The startup command is
        /// "voicemail", with scpara2 and scpara3 as its parameters, and the sound is the
        /// cybebexshort raw resource.
        /// </summary>
        public static void Server_OnShowPBXVoiceMess(ServerClientCommand sc)
        {
            Logging.WriteLogEntry("Server_OnShowPBXVoiceMess " + sc.scpara1);
            if (mHandler != null)
            {
                mHandler.Post(() =>
                {
                    var uri = global::Android.Net.Uri.Parse("android.resource://" + CybebexAppInfo.PackageName + "/raw/cybebexshort");
                    SendServiceNotification(sc.scpara1 == null ? string.Empty : sc.scpara1, sc.scpara2 == null ? string.Empty : sc.scpara2, null, null, "voicemail", sc.scpara2, sc.scpara3, "", uri);
                }
                );
            }
            else
            {
                Logging.WriteLogEntry("Server_OnShowPBXVoiceMess " + sc.scpara1 + " mHandler == null");
            }
        }


        /// <summary>
        /// Shows an incoming call and later restores the switchboard contact. It stores name and
        /// number in ConfClass and then, on the handler thread, shows the optional overlay popup,
        /// posts a notification and replaces the switchboard phonebook contact. A pool thread then
        /// waits up to 20 seconds for mre_ResetSwitchBoard, which CallReceiverOnReceive sets when
        /// the phone goes idle. When the wait ends it removes the popup, reverts the contact and
        /// cancels the notification.
        /// </summary>
        public static void IncomingCallPopup(string name, string number, UserStatus us = null, string type="", string acdfloat="")
        {
            Logging.WriteLogEntry("IncomingCallPopup " + name + " " + number);
            // Captured by both lambdas: it stays -1 until the posted code has sent the
            // notification, and the restore step cancels only a real id.
            int notificationid = -1;
            ConfClass.currentcalltext = name;
            ConfClass.currentcallnumber = number;
            if (mHandler != null)
            {
                mHandler.Post(() =>
                {
                    if (StringExtensions.GetConfBool("INCOMINGPOPUP"))
                    {
                        LayoutHelper.IncomingCallPopup2(Instance, name, number, us, type, acdfloat);
                    }
                    var uri = global::Android.Net.Uri.Parse("android.resource://" + CybebexAppInfo.PackageName + "/raw/cybebexshort");

                    // Stays null, so SendServiceNotification gets no full-screen intent.
                    PendingIntent intent = null;
                    NotificationPriority prio = NotificationPriority.Max;
                    // Example: during a call, with dialing state 2 (off hook) or 3 (ringing), the
                    // notification drops to Default priority; with state 0 or 1 it keeps Max.
                    if (ConfClass.currentdialingstate != 1 && ConfClass.currentdialingstate != 0)
                    {
                        Logging.WriteLogEntry("IncomingCallPopup ConfClass.currentdialingstate:" + ConfClass.currentdialingstate + " set notification prio to default");
                        prio = NotificationPriority.Default;
                    }
                    // For a known colleague the title is the name, the text is the extension, the
                    // large icon is the status picture and the startup command "status" carries
                    // the userid in all three parameters; otherwise the command is "incomingcall"
                    // with name and number.
                    if (us != null)
                        notificationid = SendServiceNotification(name, us.Extension, null, AndroidHelpers.GetUserStatusPic(Application.Context, us), "status", us.userid, us.userid, us.userid, uri, prio, intent);
                    else
                        notificationid = SendServiceNotification(name, number, null, null, "incomingcall", name, number, "", uri, prio, intent);
                    // These values become the switchboard contact below; for a colleague the
                    // extension replaces the number shown.
                    string title = number;
                    string text = name;
                    if (us != null)
                    {
                        title = us.Extension;
                        if (us.phonebookpic != null)
                        {
                            ConfClass.currentcallpic = BitmapHelpers.FromByteArray(us.phonebookpic);
                        }
                    }
                    // The counter records how many popups are waiting. Reset clears any earlier
                    // Set, so the wait below needs a new idle signal instead of returning at once.
                    ConfClass.IncomingCallNotificationCount++;
                    ConfClass.mre_ResetSwitchBoard.Reset();
                    ConfClass.SwitchBoardContactChanged = DirectorySearch.ChangePhoneBookContact(Instance, title, text, "", false, "IncomingCallPopup Android", ref errmsg);
                    MThreadPool.QueueUserWorkItem(() =>
                    {
                        // WaitOne returns false on timeout. Example: no idle state arrives within
                        // 20 seconds, so IdleSkips goes from 0 to 1, and the next idle broadcast
                        // only takes it back to 0 without signaling or reverting anything.
                        bool mre_timedout = !(ConfClass.mre_ResetSwitchBoard.WaitOne(20 * 1000));
                        ConfClass.IncomingCallNotificationCount--;
                        if (mre_timedout)
                        {
                            ConfClass.IdleSkips ++;
                            Logging.WriteLogEntry("IncomingCallPopup mre_ResetSwitchBoard timedout set ConfClass.IdleSkips to  " + ConfClass.IdleSkips);
                        }
                        else
                        {
                            Logging.WriteLogEntry("IncomingCallPopup mre_ResetSwitchBoard not timedout");
                        }
                        // The popup is removed and the contact restored only when the wait was
                        // signaled and, after this waiter's own decrement, no other popup is still
                        // counted.
                        if (!mre_timedout && ConfClass.IncomingCallNotificationCount == 0)
                        {
                            LayoutHelper.RemoveIncomingCallPopup(Instance);
                            ConfClass.currentcallpic = null;
                            ConfClass.IncomingPhoneNumber = string.Empty;
                            // SwitchBoardContactChanged becomes false when the revert succeeds and
                            // stays true when it fails, so a later idle state can try again.
                            ConfClass.SwitchBoardContactChanged = !DirectorySearch.RevertPhoneBookContact(Instance, ref errmsg);
                            if (notificationid != -1)
                            {
                                NotificationManager notificationManager = (NotificationManager)(Instance.GetSystemService(Context.NotificationService));
                                notificationManager.Cancel(notificationid);
                            }
                        }
                        else
                        {
                            Logging.WriteLogEntry("IncomingCallPopup mre_ResetSwitchBoard there is already a ringing item in dont restore switchboard : " + mre_timedout.ToString());
                        }
                    }, "IncomingCallPopup Restore", 5 * 10000);
                });
            }
        }


        /// <summary>
        /// Shows a plain themed alert whose title contains the caller's name. The theme is the
        /// InfoPopup style, and the context is the main activity when one is set, otherwise the
        /// service.
        /// </summary>
        public static void IncomingCallPopup1(string name, string number)
        {
            Logging.WriteLogEntry("IncomingCallPopup " + name + " " + number);
            int stylealert = CybebexRes.getResId("InfoPopup", Instance, "style");
            AlertDialog.Builder builder = new AlertDialog.Builder(new Android.Views.ContextThemeWrapper(AndroidHelpers.mainactivity != null ? (Context)AndroidHelpers.mainactivity : Instance, stylealert));
            builder.SetTitle("Incoming call " + name);

            builder.Create().Show();
        }


        /// <summary>
        /// Updates the foreground notification (id 64) with an icon for the availability and the
        /// given message. It relies on ongoingbuilder and notificationManager from OnStartCommand.
        /// Without a PendingIntent, a tap opens mainactivitytype with no startup extras.
        /// </summary>
        public static void SetServiceOngoingNotification(int availability,string message, PendingIntent pendingIntent=null)
        {
            string availibilityimage = AvailableTypes.AvailableTypeImages(availability,5, ConfClass.currentdialingstate);
            ongoingbuilder.SetLargeIcon(CybebexRes.GetImageBitmap(availibilityimage, AndroidHelpers.mainactivity));
            if (pendingIntent == null)
            {
                pendingIntent = Cybebex.BackgroundServiceHelper.GetPendingIntent("", "", "", "");
            }
            ongoingbuilder.SetContentText(message);
            ongoingbuilder.SetContentIntent(pendingIntent);
            notificationManager.Notify(64, ongoingbuilder.Build());
        }

        /// <summary>
        /// Runs on each start request. It broadcasts SocketServerStarted, makes the service
        /// foreground with an ongoing notification, re-evaluates the helpers and subscribes
        /// message, chat, dial and talk events. Any exception is shown as an error notification,
        /// and the result is Sticky either way.
        /// </summary>
        public static StartCommandResult OnStartCommand(global::Android.Content.Intent intent, StartCommandFlags flags, int startId)
        {
            Logging.WriteLogEntry("Backgroundservice OnStartCommand");
            try
            {
                // An ordered broadcast with the SocketServerStarted action and no receiver
                // permission.
                Instance.SendOrderedBroadcast(new Intent(SocketServerStarted), null);
              
                notificationManager = (NotificationManager)Instance.GetSystemService(Context.NotificationService);

               
                int notifyicon = CybebexRes.getResId("notification_icon", Instance, CybebexRes.ResourceTypes.drawable);
                ongoingbuilder = new Notification.Builder(Instance).
                    SetAutoCancel(false).
                    SetOngoing(true).
                    SetContentTitle("nextG").
                    SetNumber(0).
                    SetSmallIcon(notifyicon).
                    SetContentIntent(GetPendingIntent());

                ongoingbuilder.SetContentText("nextG Service");
                ongoing = ongoingbuilder.Build();

                // Id 64 is also used by SetServiceOngoingNotification and by the default of
                // SendServiceNotificationO, so both replace this notification.
                Instance.StartForeground(64, ongoing);

                // The binded flag follows whether the GUI runs, so the orientation listener can
                // start without a bound client.
                CheckServicesStartStop(false, AndroidHelpers.GUIIsRunning, false);

                // OnStartCommand can run several times in one service life; removing each handler
                // before adding it keeps a single subscription.
                Server.onShowMessage -= PushMessage;
                Server.onShowMessage += PushMessage;

                Server.onShowChatMessage -= ChatMessage;
                Server.onShowChatMessage += ChatMessage;



                Server.onDial -= OnDial;
                Server.onDial += OnDial;

                Server.onTalkEvent -= onTalkEvent;
                Server.onTalkEvent += onTalkEvent;

                StatusDataHandler.onMessageIndicationReceived -= NewChatMessage;
                StatusDataHandler.onMessageIndicationReceived += NewChatMessage;
            }
            catch (Exception ex)
            {
                SendServiceNotification("nextG", "Error: " + ex.Message);
                Logging.WriteLogEntry("Backgroundservice OnStartCommand Exception: " + ex.Message);
            }
            // Sticky asks Android to recreate the service after the system kills it; the restarted
            // call can bring a null intent, and this method does not read its intent.
            return StartCommandResult.Sticky;
        }

        /// <summary>
        /// Plays the sound at the URI in scpara2 on the main looper. MediaPlayer.Create returns
        /// null when the source cannot be opened, and then nothing plays. On completion the player
        /// stops and disposes itself, and errors there are ignored.
        /// </summary>
        private static void onTalkEvent(ServerClientCommand sc)
        {
            new Handler(Looper.MainLooper).Post(() =>
            {
                MediaPlayer player = MediaPlayer.Create(Application.Context, global::Android.Net.Uri.Parse(sc.scpara2));
                if (player != null)
                {
                    player.Completion += (object sender, EventArgs e) =>
                    {
                        try
                        {
                            if (player != null)
                            {
                                player.Stop();
                                player.Dispose();
                            }
                        }
                        catch (Exception)
                        {
                        }
                    };
                    player.Start();
                }
            });

        }

        /// <summary>
        /// Dials for a server command: scpara1 is the number, scpara2 the name, and scpara3 chooses
        /// the speaker. When no main activity exists, Dtmf gets the application context and
        /// ConfClass.dialcallback is wired to Dtmf.doPhoneCall, removed first to avoid a second
        /// subscription. The audio route is set before Dial runs.
        /// </summary>
        private static void OnDial(ServerClientCommand sc)
        {
            string number = sc.scpara1;
            string name = sc.scpara2;
            bool speaker = sc.scpara3.ToBool();
            if (AndroidHelpers.mainactivity == null)
            {
                Dtmf.context = Android.App.Application.Context;
                ConfClass.dialcallback -= Dtmf.doPhoneCall;
                ConfClass.dialcallback += Dtmf.doPhoneCall;
            }
            if (speaker)
            {
                DeviceData.SetAudioToSpeaker();
            }
            else
            {
                DeviceData.RemoveSetAudioToSpeaker();
            }
            Dtmf.Dial(number, name, true, null, true);
        }

        /// <summary>
        /// Shows a chat notification for a message from the user id in scpara1; nothing happens
        /// while the colleague status list is null. With NOTIFICATIONSOUND on, a beep plays first.
        /// The startup command "chat" carries scpara1, scpara2 and the sender's scuserid.
        /// </summary>
        private static void ChatMessage(ServerClientCommand sc)
        {
            string chatuserid = sc.scpara1;

            if (StatusDataHandler.colleguesstatus != null)
            {
                // find user that sent the message
                UserStatus us = StatusDataHandler.colleguesstatus.GetStatusByUserid(chatuserid, true, true);
                if (StringExtensions.GetConfBool("NOTIFICATIONSOUND"))
                {
                    AndroidHelpers.playBeep(Android.App.Application.Context);
                }
                // GetStatusByUserid may return null, and the sender id is then used as the title.
                SendServiceNotification(us != null ? us.Name : chatuserid, sc.scpara2, null, us != null ? AndroidHelpers.GetUserStatusPic(Android.App.Application.Context, us) : null, "chat", sc.scpara1, sc.scpara2, sc.scuserid);
                us = null;
            }
        }
        /// <summary>
        /// Logs an indication; when the sender is the user currently chatted with, it logs that
        /// fact too and does nothing else.
        /// </summary>
        public static void NewChatMessage(UserStatus userstatus, int index)
        {
            Logging.WriteLogEntry("NewChatMessage " + userstatus.Name);
            if (!ConfClass.currentchatuserid.Equals(userstatus.userid))
            {
                return;
            }
            Logging.WriteLogEntry("Already chatting with " + userstatus.Name);
        }


        /// <summary>
        /// Command 7 shows scpara2 as a short toast on the main thread. Any other command becomes a
        /// High priority notification whose sound is the raw resource named in ssound, or the
        /// default when ssound is blank.
        /// </summary>
        public static void PushMessage(ServerClientCommand sc)
        {
            if (sc.sccommand == 7)
            {
                new Handler(Looper.MainLooper).Post(() =>
                {
                    MessageBox.Toasta(Android.App.Application.Context, sc.scpara2, ToastLength.Short);
                });
            }
            else
            {
                global::Android.Net.Uri uri = null;
                if (!string.IsNullOrWhiteSpace(sc.ssound))
                {
                    uri = global::Android.Net.Uri.Parse("android.resource://" + CybebexAppInfo.PackageName + "/raw/" + sc.ssound);
                }
                SendServiceNotification("nextG", sc.scpara2, null, null, "", "", "", "", uri, NotificationPriority.High);
            }
        }

        /// <summary>
        /// Returns true only while the flag is set and a worker exists. If the flag is false, a
        /// leftover worker is cancelled and cleared, so StartSocketServer (which needs serverbw to
        /// be null) can create a new one.
        /// </summary>
        public static bool SocketServerRunning()
        {
            Logging.WriteLogEntry("Backgroundservice SocketServerRunning");
            if (socketserverrunning && serverbw != null)
            {
                return true;
            }
            else
            {
                if (serverbw != null)
                {
                    serverbw.CancelAsync();
                    serverbw = null;
                    return false;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Creates and starts the worker for Server.DoServerWork, but only with CTISIP on and no
        /// worker present. Each progress report's UserState becomes a notification, completion
        /// clears socketserverrunning, and the own-status event is subscribed so the foreground
        /// notification follows the user's availability.
        /// </summary>
        public static void StartSocketServer()
        {
            if (ConfClass.GetConfBool("CTISIP") && serverbw == null)
            {
                Logging.WriteLogEntry("Backgroundservice StartSocketServer");
                serverbw = new MBackgroundWorker();
                serverbw.WorkerReportsProgress = true;
                serverbw.RunWorkerCompleted += delegate (object sender, System.ComponentModel.RunWorkerCompletedEventArgs args)
                {
                    socketserverrunning = false;
                };
                serverbw.DoWork += new System.ComponentModel.DoWorkEventHandler(Server.DoServerWork);
                serverbw.WorkerSupportsCancellation = true;
                serverbw.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler((object sender, System.ComponentModel.ProgressChangedEventArgs e) =>
                    {
                        SendServiceNotification("nextG", (e.UserState).ToString());
                    });
                serverbw.RunWorkerAsync();
                // The flag is set after RunWorkerAsync, while the completion handler clears it, so
                // SocketServerRunning reports true only while both the flag and the worker exist.
                socketserverrunning = true;
                StatusDataHandler.onMyUserStatusReceived -= MyStatusReceived;
                StatusDataHandler.onMyUserStatusReceived += MyStatusReceived;
            }
        }
        /// <summary>
        /// Refreshes the foreground notification with the received availability and the subtitle
        /// ConfClass builds for that status.
        /// </summary>
        public static void MyStatusReceived(UserStatus us)
        {
            SetServiceOngoingNotification(us.Available.ToInt(),ConfClass.GetSubtitle(us));
        }

        /// <summary>
        /// Local call-log item: started when a call rings, or goes off hook under MexType 2, and
        /// finished and cleared when the phone returns to idle.
        /// </summary>
        public static TeltaLix.CallLogItem ci = null;

        /// <summary>
        /// Shared target for the ref error parameters of many calls; each call overwrites it, so it
        /// holds only the most recent message.
        /// </summary>
        public static string errmsg = "";

        /// <summary>
        /// Brings the optional helpers in line with configuration: location, call receiver,
        /// earphone, ringer-mode, battery, network, Bluetooth and orientation. forcestop tears
        /// helpers down, binded lets the orientation listener run for a bound client, and
        /// restartsocket only stops the socket server; starting it again is left to
        /// StartSocketServer.
        /// </summary>
        public static void CheckServicesStartStop(bool forcestop = false, bool binded = false, bool restartsocket = false)
        {
            Logging.WriteLogEntry("Backgroundservice CheckServicesStartStop");
            if (restartsocket)
            {
                if (Server.socketserver != null)
                {
                    Server.socketserver.Stop(ref errmsg, 1000, false, true);
                }
            }

            // Location runs only when not forced to stop, LOCATIONON is set and the system's
            // location setting is on; an existing helper is just resumed.
            bool locationenabled = Cybebex.MLocation.isLocationEnabled(Application.Context);
            if (!forcestop && ConfClass.GetConfBool("LOCATIONON") && locationenabled)
            {
                if (locationserver == null)
                {
                    locationserver = new MLocation(Instance, null, null);
                    locationserver.InitializeLocationManager();
                    locationserver.Resume();
                }
                else
                {
                    locationserver.Resume();
                }
            }
            else
            {
                if (forcestop || !ConfClass.GetConfBool("LOCATIONON") || !locationenabled)
                {
                    if (!locationenabled)
                    {
                        // With system location off, the setting is written back as "0"; the helper
                        // is disposed only when LOCATIONON reads false afterwards.
                        ConfClass.SetConfvarGen("LOCATIONON", "0");
                    }
                    if (StringExtensions.GetConfBool("LOCATIONON") == false)
                    {
                        if (locationserver != null)
                        {
                            locationserver.Pause();
                            locationserver.CloseAndDispose();
                            locationserver = null;
                        }
                    }
                }
            }


            // CALLRECEIVER
            if (forcestop)
            {
                if (callreceiver != null)
                {
                    try
                    {
                        Application.Context.UnregisterReceiver(callreceiver);
                    }
                    catch (Exception ex)
                    {
                        Logging.WriteLogEntry(ex, "CheckServicesStartStop Application.Context.UnregisterReceiver");
                    }
                    try
                    {
                        callreceiver.Dispose();
                    }
                    catch (Exception ex)
                    {
                        Logging.WriteLogEntry(ex, "CheckServicesStartStop callreceiver.Dispose()");
                    }
                    callreceiver = null;
                }
            }
            else
            {
                if (callreceiver == null)
                {
                    callreceiver = new CallReceiver();
                }
            }
            // CALLRECEIVER

            // EARPHONE
            if (ConfClass.GetConfBool("CHECKEARPHONEPLUGIN") && !forcestop)
            {
                if (musicintentreceiver == null)
                {
                    musicintentreceiver = new MusicIntentReceiver();
                }
            }
            else
            {
                if (forcestop || !ConfClass.GetConfBool("CHECKEARPHONEPLUGIN"))
                {
                    if (musicintentreceiver != null)
                    {
                        try
                        {
                            musicintentreceiver.Dispose();
                        }
                        catch (Exception)
                        {
                        }
                        musicintentreceiver = null;
                    }
                }
            }
            // EARPHONE

            //RINGERMODE
            if (ConfClass.GetConfBool("SENDPROFSTAT") && !forcestop)
            {
                if (ringermodereceiver == null)
                {
                    ringermodereceiver = new MyRingerModeBroadcastReceiver();
                }
            }
            else
            {
                if (forcestop || !ConfClass.GetConfBool("SENDPROFSTAT"))
                {
                    if (ringermodereceiver != null)
                    {
                        try
                        {
                            ringermodereceiver.Dispose();
                        }
                        catch (Exception)
                        {
                        }
                        ringermodereceiver = null;
                        ConfClass.SetConfvarGen("SPSTAT", 1.ToString());
                        if (StatusDataHandler.myuserstatus != null)
                        {
                            lock (StatusDataHandler.mystatussyncobj)
                            {
                                StatusDataHandler.myuserstatus.PhoneSoundProfile = 1.ToString();
                            }
                        }
                        ConfClass.reportStatusData(true, true);
                    }
                }
            }

            //RINGERMODE

            //BATTERY
            if (!forcestop && ConfClass.GetConfBool("SENDBATSTAT"))
            {
                if (batteryreceiver == null)
                {
                    batteryreceiver = new BatteryReceiver();

                    var ifilter = new IntentFilter(Intent.ActionBatteryChanged);
                    // Registering a null receiver for the sticky battery-changed action returns
                    // the last such broadcast without registering anything.
                    Intent batteryStatus = Instance.RegisterReceiver(null, ifilter);
                    int level = batteryStatus.GetIntExtra(BatteryManager.ExtraLevel, -1);
                    int scale = batteryStatus.GetIntExtra(BatteryManager.ExtraScale, -1);
                    bool isplugged = batteryStatus.GetIntExtra(BatteryManager.ExtraPlugged,0) != 0;
                    int percent = DeviceData.VerifyBatteryLevel(level, scale, isplugged);
                    Logging.WriteLogEntry("Battery level: " + percent);
                    StoreBatteryLevel(percent);
                    ConfClass.reportStatusData(true,false);
                }
            }
            else
            {
                if (forcestop || !ConfClass.GetConfBool("SENDBATSTAT"))
                {
                    if (batteryreceiver != null)
                    {
                        try
                        {
                            batteryreceiver.Dispose();
                        }
                        catch (Exception)
                        {
                        }
                        batteryreceiver = null;
                    }
                    // BTSTAT and the user's BatteryStatus go back to 0 only when SENDBATSTAT is
                    // off, not on a forced stop alone.
                    if (!ConfClass.GetConfBool("SENDBATSTAT"))
                    {
                        ConfClass.SetConfvarGen("BTSTAT", 0.ToString());
                        if (StatusDataHandler.myuserstatus != null)
                        {
                            StatusDataHandler.myuserstatus.BatteryStatus = 0.ToString();
                        }
                        ConfClass.reportStatusData(true, true);
                    }
                }
            }

            //BATTERY
            //NetworkStatusBroadcastReceiver

            if (ConfClass.GetConfBool("SENDNETINFO") && !forcestop)
            {
                if (networkreceiver == null)
                {
                    networkreceiver = new NetworkStatusBroadcastReceiver();
                    Android.Content.IntentFilter filter1 = new IntentFilter("android.net.conn.CONNECTIVITY_CHANGE");
                    Instance.RegisterReceiver(null, filter1);
                    firstnetwork = true;
                    int wifi = 0;
                    if (StoreNetWorkID(Android.App.Application.Context, ref wifi))
                    {
                        ConfClass.SendNetWorkInfo(wifi, 0, "CheckServicesStartStop",true);
                    }
                }
            }
            else
            {
                if (forcestop || !ConfClass.GetConfBool("SENDNETINFO"))
                {
                    if (networkreceiver != null)
                    {
                        try
                        {
                            networkreceiver.Dispose();
                        }
                        catch (Exception)
                        {
                        }
                        networkreceiver = null;
                    }
                }
            }
            //NetworkStatusBroadcastReceiver

            //BluetoothReceiver
            if (!forcestop && ConfClass.GetConfBool("SENDBLUETOOTHINFO"))
            {
                if (bluetoothreceiver == null)
                {
                    bluetoothreceiver = new BluetoothReceiver();
                }
            }
            else
            {
                if (forcestop || !ConfClass.GetConfBool("SENDBLUETOOTHINFO"))
                {
                    if (bluetoothreceiver != null)
                    {
                        try
                        {
                            bluetoothreceiver.Dispose();
                        }
                        catch (Exception)
                        {
                        }
                        bluetoothreceiver = null;
                    }
                }
            }

            bool movement = ConfClass.GetConfBool("SENSORINBACKGROUND");
            bool shouldEnableOrientationMovement = ConfClass.shouldEnableOrientationMovement();

            // The orientation listener starts only when orientation movement is wanted and either
            // a client is bound or SENSORINBACKGROUND is on.
            if (!forcestop && shouldEnableOrientationMovement && (binded || movement))
            {
                if (sensorreceiver == null)
                {
                    sensorreceiver = new OrientationListener();
                    sensorreceiver.Start();
                }
            }
            else
            {
                // It is stopped and disposed when orientation movement is not wanted, or when no
                // client is bound and SENSORINBACKGROUND is off.
                if (!shouldEnableOrientationMovement || (!binded && !movement))
                {
                    if (sensorreceiver != null)
                    {
                        sensorreceiver.Stop();
                        sensorreceiver.Dispose();
                        sensorreceiver = null;
                    }
                }
            }
        }


        /// <summary>
        /// Logs a status error message.
        /// </summary>
        private static void StatusErrorReceived(string message)
        {
            Logging.WriteLogEntry("Backgroundservice StatusErrorReceived " + message);
            Logging.WriteLogEntry("Error Status: " + message);
        }

        public static void OnStatusReceived(List<UserStatus> userstatuses, int complete)
        {
        }


        /// <summary>
        /// Logs the message's chdbid and text.
        /// </summary>
        public static void OnMessageReceived(TeltaLix.MobComm.Message message)
        {
            Logging.WriteLogEntry("Backgroundservice OnMessageReceived");
            Logging.WriteLogEntry("Message from " + message.chdbid + " " + message.chText);
        }

        private static void ConnectionDown(string message)
        {
        }

        private static void ConnectionLogin(string message)
        {
        }

        private static void ConnectionUp(string message)
        {
        }
        /// <summary>
        /// Under memory pressure, all helpers are torn down through a forced
        /// CheckServicesStartStop.
        /// </summary>
        public static void OnLowMemory()
        {
            Logging.WriteLogEntry("Backgroundservice OnLowMemory");
            new Handler().Post(delegate
            {
                var host = ConfClass.GetConfString("CLIENT");
            });

            CheckServicesStartStop(true, AndroidHelpers.GUIIsRunning);
        }

        /// <summary>
        /// Only logs the configuration change.
        /// </summary>
        public static void OnConfigurationChanged(Configuration newConfig)
        {
            Logging.WriteLogEntry("Backgroundservice OnConfigurationChanged");
            new Handler().Post(delegate
            {
            });
        }
 
        /// <summary>
        /// After the last client unbinds, the service is marked unbound and the helpers are
        /// re-checked with binded false, so the orientation listener stops unless
        /// SENSORINBACKGROUND is on. Returning true asks Android to call OnRebind for later
        /// clients.
        /// </summary>
        public static bool OnUnbind(Intent intent)
        {
            Logging.WriteLogEntry("Backgroundservice OnUnbind");
            new Handler().Post(delegate
            {
            });
            AndroidHelpers.isBound = false;

            CheckServicesStartStop(false, false);
            return true;
        }

        /// <summary>
        /// Teardown order: unsubscribe the chat indication, force-stop all helpers, remove the
        /// foreground notification, unsubscribe message and chat events, then stop the socket
        /// server.
        /// </summary>
        public static void OnDestroy()
        {
            Logging.WriteLogEntry("Backgroundservice OnDestroy");
            StatusDataHandler.onMessageIndicationReceived -= NewChatMessage;
            CheckServicesStartStop(true);

            new Handler().Post(delegate
            {
            });

            // Passing true removes the foreground notification together with the foreground state.
            Instance.StopForeground(true);

            Server.onShowMessage -= PushMessage;
            Server.onShowChatMessage -= ChatMessage;

            StopSocketServer(ref errmsg);
            Logging.WriteLogEntry("Backgroundservice Destroyed");
        }

        /// <summary>
        /// Set by CybebexServiceV2OnCreate and used as the Context by most methods here.
        /// </summary>
        public static CybebexServiceV2 Instance = null;
        public static CybebexServiceV2 GetCybebexService()
        {
            return Instance;
        }

        /// <summary>
        /// Client side of the binding: only a binder of the service's own type is kept, and it is
        /// copied into AndroidHelpers along with the bound flag.
        /// </summary>
        public static void OnServiceConnected(global::Android.Content.ComponentName name, global::Android.OS.IBinder service)
        {
            Logging.WriteLogEntry("Backgroundservice OnServiceConnected");
            if (service is CybebexServiceV2Binder)
            {
                binder = (CybebexServiceV2Binder)service;
                AndroidHelpers.binder = binder;
                AndroidHelpers.isBound = true;
            }
        }

        public static void OnServiceDisconnected(global::Android.Content.ComponentName name)
        {
            Logging.WriteLogEntry("Backgroundservice OnServiceDisconnected");
            AndroidHelpers.isBound = false;
        }

        /// <summary>
        /// Receivers and listeners that CheckServicesStartStop creates or disposes; null means that
        /// helper is off.
        /// </summary>
        public static CallReceiver callreceiver;
        public static NetworkStatusBroadcastReceiver networkreceiver = null;
        public static BluetoothReceiver bluetoothreceiver = null;
        public static OrientationListener sensorreceiver = null;
        public static BatteryReceiver batteryreceiver = null;
        public static MusicIntentReceiver musicintentreceiver = null;
        public static MyRingerModeBroadcastReceiver ringermodereceiver = null;

        /// <summary>
        /// Handles a battery-changed broadcast: the level is converted to a ten-point value and
        /// stored.
        /// </summary>
        public static void BatteryReceiverOnReceive(global::Android.Content.Context context, global::Android.Content.Intent intent)
        {
            int level = intent.GetIntExtra(BatteryManager.ExtraLevel, -1);
            int scale = intent.GetIntExtra(BatteryManager.ExtraScale, -1);
            // Converts to the ten-point scale, for example level 45 of scale 50 gives 9. A missing
            // scale of -1 or 0 gives a negative or non-finite value.
            StoreBatteryLevel((int)Math.Floor(level * 10.0 / scale));
            // The status is sent to the server only with CTI/SIP active and SENDBATSTAT on.
            if (ConfClass.ctisip && ConfClass.GetConfBool("SENDBATSTAT"))
            {
                ConfClass.reportStatusData(true, false);
            }
        }

        /// <summary>
        /// Maps a battery level to a bucket from 0 to 5, stores it as BTSTAT and returns it. A
        /// level above 10 is taken as a percentage and divided by 10 with integer division.
        /// Example: 87 becomes 8, and 8 falls in bucket 4. Levels 9 and 10 give 5, 6 to 8 give 4, 3
        /// to 5 give 3, 2 gives 2, 1 gives 1, and 0 or less gives 0.
        /// </summary>
        public static int StoreBatteryLevel(int level)
        {
            if (level > 10)
                level = level / 10;

            int wifi = 0;
            try
            {
                if (level > 8)
                    wifi = 5;
                else if (level > 5)
                    wifi = 4;
                else if (level > 2)
                    wifi = 3;
                else if (level > 1)
                    wifi = 2;
                else if (level > 0)
                    wifi = 1;
                else
                    wifi = 0;
                string errmsg1 = "";
                // If storing fails, the error is logged and the computed bucket is still returned.
                AppSettings.StoreSettingStringForce("BTSTAT", wifi.ToString(), ref errmsg1);
            }
            catch (Exception ex)
            {
                Logging.WriteLogEntry("Could not store batterystatus " + ex.Message);
            }
            return wifi;
        }

        /// <summary>
        /// Maps ACL connected, disconnected and disconnect-requested to status 1, 2 and 3, and any
        /// other action to 0. Only a device with a name is reported.
        /// </summary>
        public static void BluetoothReceiverOnReceive(global::Android.Content.Context context, global::Android.Content.Intent intent)
        {
            var action = intent.Action;
            var conDevice = intent.GetParcelableExtra(BluetoothDevice.ExtraDevice) as BluetoothDevice;
            var status = 0;
            switch (action)
            {
                case BluetoothDevice.ActionAclConnected:
                    status = 1; //Connected;
                    break;
                case BluetoothDevice.ActionAclDisconnected:
                    status = 2; //Disconnected;
                    break;
                case BluetoothDevice.ActionAclDisconnectRequested:
                    status = 3; //Disconnecting;
                    break;
            }
            if (conDevice != null && conDevice.Name != null) 
                ConfClass.SendBlueToothInfo(conDevice.Name, status);
        }

        /// <summary>
        /// Maps the new ringer mode to SPSTAT: vibrate and silent both give 2, normal gives 1, and
        /// anything else, including a missing extra read as -1, gives 0.
        /// </summary>
        public static void AudioManagerOnReceive(global::Android.Content.Context context, global::Android.Content.Intent intent)
        {
            if (intent.Action == AudioManager.RingerModeChangedAction)
            {
                var ringermode = intent.GetIntExtra(AudioManager.ExtraRingerMode, -1);
                switch (ringermode)
                {
                    case (int)RingerMode.Vibrate:
                        ConfClass.SetConfvarGen("SPSTAT", 2.ToString());
                        break;
                    case (int)RingerMode.Silent:
                        ConfClass.SetConfvarGen("SPSTAT", 2.ToString());
                        break;
                    case (int)RingerMode.Normal:
                        ConfClass.SetConfvarGen("SPSTAT", 1.ToString());
                        break;
                    default: 
                        ConfClass.SetConfvarGen("SPSTAT", 0.ToString());
                        break;
                }
                // The status is sent only with CTI/SIP active and SENDPROFSTAT on.
                if (ConfClass.ctisip && ConfClass.GetConfBool("SENDPROFSTAT"))
                {
                    ConfClass.reportStatusData(true, false);
                }
            }
        }

        /// <summary>
        /// Raised with an error text when number processing or call-log repair fails during call
        /// handling.
        /// </summary>
        public delegate void CallHandlerError(string errmsg);
        public static event CallHandlerError callhandlererror;
        /// <summary>
        /// Raised by CallReceiverOnReceive. Dialing states used here are 1 idle, 2 dialing or off
        /// hook, and 3 ringing; directions are 0 none, 1 incoming and 2 outgoing.
        /// </summary>
        public delegate void PhoneStateChanged(int dialingstate, int dialingdirection, string number, string state);
        public static event PhoneStateChanged phonestatechanged;
        /// <summary>
        /// Raised for every network broadcast that is not an airplane-mode change, before the
        /// network is stored.
        /// </summary>
        public static event EventHandler ConnectionStatusChanged;

        public delegate void ConnectionStartStop(bool start, string ssid);
        /// <summary>
        /// Delegate field invoked by StoreNetWorkID: false with an empty name when nothing is
        /// connected, otherwise true with the SSID or operator name.
        /// </summary>
        public static ConnectionStartStop startstopconnection;

        /// <summary>
        /// Handles connectivity broadcasts. Airplane-mode changes are only logged, and the method
        /// returns. For other intents, the NetworkInfo is taken from the extra whose lower-cased
        /// key is "networkinfo". It then raises ConnectionStatusChanged and, when connected,
        /// reports the network type. Exceptions are logged.
        /// </summary>
        public static void NetworkStatusBroadcastReceiverOnReceive(global::Android.Content.Context context, global::Android.Content.Intent intent)
        {
            try
            {
                Logging.WriteLogEntry("NetworkStatusBroadcastReceiver OnReceive");
                Android.Net.NetworkInfo ni = null;
                if (intent.Extras != null)
                {
                    if (intent.Action == Intent.ActionAirplaneModeChanged)
                    {
                        bool state = intent.GetBooleanExtra("state", false);
                        foreach (var key in intent.Extras.KeySet())
                        {
                            Logging.WriteLogEntry("NetworkStatusBroadcastReceiver ActionAirplaneModeChanged key [" + key + "]");
                            Logging.WriteLogEntry("[" + key + "]=" + intent.GetBooleanExtra(key, false));
                        }
                        return;
                    }
                    else
                    {
                        foreach (var key in intent.Extras.KeySet())
                        {
                            Logging.WriteLogEntry("NetworkStatusBroadcastReceiver NetworkInfo key [" + key + "]");
                            if (key.ToString().ToLower().Equals("networkinfo"))
                            {
                                ni = (Android.Net.NetworkInfo)intent.GetParcelableExtra(key);
                            }
                        }

                    }
                }
                else
                {
                    Logging.WriteLogEntry("CallReceiver No extra state ");
                }
                if (ConnectionStatusChanged != null)
                {
                    ConnectionStatusChanged(Instance, EventArgs.Empty);
                }
                int wifi = 0;
                if (StoreNetWorkID(context, ref wifi, ni))
                {
                    ConfClass.SendNetWorkInfo(wifi, 0, "NetworkStatusBroadcastReceiver", true);
                }
            }
            catch (Exception ex)
            {
                Logging.WriteLogEntry(ex, "OnReceive Network");
            }
        }

        /// <summary>
        /// Checks the active network and records how the device is reachable. With no active
        /// connected network it returns false and changes nothing but the SIM data. Otherwise it
        /// scans all networks: Wi-Fi, WiMAX and Ethernet set wifi to 1, mobile types set it to 0,
        /// and the last connected match decides the value. Wi-Fi takes precedence for
        /// ReachableStatus (1) and the SSID; mobile gives status 2 and the operator name.
        /// </summary>
        public static bool StoreNetWorkID(global::Android.Content.Context context, ref int wifi, Android.Net.NetworkInfo ni=null)
        {
            wifi = 0;
            bool connectedwifi = false;
            bool connectedmobile = false;

            string ssid = "";
            string bssid = "";
            ConnectivityManager cm = (ConnectivityManager)context.GetSystemService(Context.ConnectivityService);
            NetworkInfo activeNetwork = cm.ActiveNetworkInfo;
            bool isConnected = false;

            // SIM data is refreshed on every call, whatever the connection state.
            DeviceData.SetSimCardData(context);
            if (activeNetwork != null && activeNetwork.IsConnected)
            {
                NetworkInfo[] networkInfo = cm.GetAllNetworkInfo();
                if (networkInfo != null)
                {
                    foreach (NetworkInfo netInfo in networkInfo)
                    {
                        if (netInfo.IsConnected)
                        {
                            switch (netInfo.Type)
                            {
                                case ConnectivityType.Wifi:
                                case ConnectivityType.Wimax:
                                case ConnectivityType.Ethernet:
                                    connectedwifi = true;
                                    wifi = 1;
                                    break;
                                case ConnectivityType.Mobile:
                                case ConnectivityType.MobileDun:
                                case ConnectivityType.MobileHipri:
                                    connectedmobile = true;
                                    wifi = 0;
                                    break;
                                default:
                                    break;
                            }

                            isConnected = true;
                        }
                    }
                    // Reached only when the active network is connected but none of the listed
                    // networks reports a connection.
                    if (!isConnected)
                    {
                        ConfClass.ReachableStatus = 0;
                        if (startstopconnection != null)
                        {
                            startstopconnection(false, "");
                        }
                    }
                    else
                    {
                        if (connectedwifi)
                        {
                            ConfClass.ReachableStatus = 1;
                            WifiManager wifiManager = (WifiManager)context.GetSystemService(Context.WifiService);
                            Android.Net.Wifi.WifiInfo wifiInfo = wifiManager.ConnectionInfo;
                            ssid = wifiInfo.SSID.ToString();
                            // Android returns the SSID in quotes; replacing them with spaces and
                            // trimming turns "Office" in quotes into Office.
                            ssid = ssid.Replace('"', ' ').Trim();
                            bssid = wifiInfo.BSSID;
                            if (startstopconnection != null)
                            {
                                startstopconnection(true, ssid);
                            }
                        }
                        else if (connectedmobile)
                        {
                            ConfClass.ReachableStatus = 2;
                            // On mobile, the cellular operator name takes the place of the SSID,
                            // and the BSSID stays empty.
                            ssid = ConfClass.cellularoperator;
                            ssid = ssid.Replace('"', ' ').Trim();
                            if (startstopconnection != null)
                            {
                                startstopconnection(true, ssid);
                            }
                        }
                        // These are written for any connected type, so a type that is neither
                        // Wi-Fi nor mobile stores empty strings.
                        ConfClass.SetConfvarGen("CTNETSSID", ssid.ToString());
                        ConfClass.CurrentSsid = ssid.ToString();
                        ConfClass.SetConfvarGen("CTNETBSSID", bssid.ToString());
                    }
                }
            }
            return (isConnected);
        }

        /// <summary>
        /// Intent extra keys checked, in this order, by GetPhoneNumber.
        /// </summary>
        public static class PhoneBroadcastData
        {
            /// <summary>
            /// Broadcast Action: The phone state has changed.
            /// The intent will have the following extra values:</p>
            /// <ul>
            /// <li><em>state</em> - The phone state, one of: IDLE, RINGING, OFFHOOK.</li>
            /// <li><em>incoming_number</em> - The incoming phone number.  Only
            /// provided if the new state is RINGING.</li>
            /// </ul>
            /// <p class="note">
            /// Requires the {@link android.Manifest.permission#READ_PHONE_STATE
            /// READ_PHONE_STATE} permission.
            /// </p>
            /// <p class="note">
            /// This is a protected intent that can only be sent
            /// by the system.
            /// </p>
            /// <p class="note">
            /// Note: If the new ringing state is RINGING, you will receive
            /// another VOICE_STATE change when the ringing state changes
            /// (incoming number is provided in all RINGING state changes).
            /// Also, if the new OFFHOOK state represents an incoming call
            /// that is answered, an additional OFFHOOK state change is
            /// fired when the call state changes to ACTIVE or DIALING.
            /// </p>
            /// @hide pending API council approval
            /// 
            /// </summary>
            public const string ActionPhoneState = "android.intent.action.PHONE_STATE";
            public const string ExtraOriginalUri = "android.phone.extra.ORIGINAL_URI";
            public const string ExtraAlreadyCalled = "android.phone.extra.ALREADY_CALLED";
            public const string ExtraPhoneNumber = "android.intent.extra.PHONE_NUMBER";
        }

        /// <summary>
        /// Last phone state read from a call broadcast; its setter maintains isSameState.
        /// </summary>
        public static string _state = "";

        public static string state
        {
            get
            {
                return _state;
            }
            // Records whether the new value equals the previous one. Example: RINGING followed by
            // RINGING gives isSameState true, so CallReceiverOnReceive skips its idle, off-hook
            // and ringing branches and takes its fallback branch. After a null value, the next
            // assignment always gives false.
            set
            {
                if (oldstate != null)
                {
                    isSameState = oldstate.Equals(value);
                }
                else
                {
                    isSameState = false;
                }
                oldstate = value;
                _state = value;
            }
        }

        public static bool isSameState = false;
        public static string oldstate = "";

        /// <summary>
        /// Takes the number from the original-URI extra, then the phone-number extra, then the
        /// incoming-number extra, in that order. Text after the last colon is kept, so "tel:123"
        /// becomes "123", and URI escapes are decoded, so "%2B" becomes "+". It returns null when
        /// none of the extras is present.
        /// </summary>
        public static string GetPhoneNumber(Intent intent)
        {
            string phoneNumber = null;
            if (intent.Extras.ContainsKey(PhoneBroadcastData.ExtraOriginalUri))
            {
                phoneNumber = intent.GetStringExtra(PhoneBroadcastData.ExtraOriginalUri);
            }
            else if (intent.Extras.ContainsKey(PhoneBroadcastData.ExtraPhoneNumber))
            {
                phoneNumber = intent.GetStringExtra(PhoneBroadcastData.ExtraPhoneNumber);
            }
            else if (intent.Extras.ContainsKey(Android.Telephony.TelephonyManager.ExtraIncomingNumber))
            {
                phoneNumber = intent.GetStringExtra(Android.Telephony.TelephonyManager.ExtraIncomingNumber);
            }
            
            if (phoneNumber != null)
            {
                if (phoneNumber.Contains(":"))
                {
                   phoneNumber=phoneNumber.Split(':').Last();
                }
                phoneNumber = global::Android.Net.Uri.Decode(phoneNumber);
            }
            return phoneNumber;
        }

        /// <summary>
        /// Set true when the phone goes off hook, and false on ringing or a new outgoing call; at
        /// idle, an unanswered incoming call-log item is marked with direction 3.
        /// </summary>
        public static bool answered = false;
        /// <summary>
        /// The receiver whose ordered-broadcast result is changed when an outgoing number is
        /// rewritten.
        /// </summary>
        public static Android.Content.BroadcastReceiver CallLogInstance;
        /// <summary>
        /// Tracks the phone through outgoing-call and phone-state broadcasts. It reports dial
        /// status to the server and raises phonestatechanged. It may rewrite outgoing numbers when
        /// MEX is on, and it keeps the local call log and the switchboard contact in step with the
        /// popups from IncomingCallPopup. Any exception is logged.
        /// </summary>
        public static void CallReceiverOnReceive(global::Android.Content.Context context, global::Android.Content.Intent intent, global::Android.Content.BroadcastReceiver _CallLogInstance)
        {
            CallLogInstance = _CallLogInstance;
            Logging.WriteLogEntry("Call OnReceive " + intent.Action);
            try
            {
                // The dialing state is reset to idle on entry; each branch below sets its own
                // value.
                ConfClass.currentdialingstate = 1;
                string number = string.Empty;
                
                string name = string.Empty; 
                var dispContactId = "";

                Bitmap bmp = null;
                if (intent.Extras != null)
                {
                    foreach (var key in intent.Extras.KeySet())
                    {
                        Logging.WriteLogEntry("[" + key + "]");
                    }

                    // Assigning state updates isSameState; without extras both keep their values
                    // from the last broadcast.
                    state = intent.GetStringExtra(Android.Telephony.TelephonyManager.ExtraState);
                    Logging.WriteLogEntry("CallReceiver Got extra state " + state);
                }
                else
                {
                    Logging.WriteLogEntry("CallReceiver No extra state ");
                }
                switch (intent.Action)
                {
                    // New outgoing call: the contact name is looked up and reported with state 2,
                    // direction 2. With MEX on and the number not starting with SWTBNR, the number
                    // is processed and the call may be redirected.
                    case Intent.ActionNewOutgoingCall:
                        {
                            Logging.WriteLogEntry("CallReceiver ActionNewOutgoingCall ");
                            answered = false;
                            number = GetPhoneNumber(intent);
                            bool emergencyovm = false;
                            if (number != null)
                            {
                                emergencyovm = ConfClass.IsEmergencyOVMNumber(number);
                                if (DirectorySearch.FindContactIdByPhone(Android.App.Application.Context,
                                    number, ref dispContactId, ref name, ref bmp, true, true))
                                {
                                    Logging.WriteLogEntry("Found contact " + name);
                                }
                                // Only the contact name is needed, so the picture is disposed at
                                // once.
                                if (bmp != null)
                                {
                                    bmp.Dispose();
                                    bmp = null;
                                }
                            }
                            else
                            {
                                number = "";
                            }
                            if (phonestatechanged != null)
                            {
                                phonestatechanged(2, 2, number, state);
                            }
                            if (ConfClass.GetConfBool("MEX") && !(number.StartsWith(ConfClass.GetConfString("SWTBNR"))))
                            {
                                Logging.WriteLogEntry("CallReceiver Mex is on");
                                var processednumber = string.Empty;
                                var lastnumber = string.Empty;
                                var extchonnel = false;
                                var emergencyalarm = false;
                                var originalnumber = string.Empty;
                                // GetProcessedNumber yields the number to dial; when it fails, the
                                // error is raised through callhandlererror and shown as a toast,
                                // and the call goes ahead unchanged.
                                if (ConfClass.GetProcessedNumber(number, number,
                                    ref emergencyalarm, ref processednumber,
                                    ref lastnumber, ref originalnumber,
                                    ref errmsg, ref extchonnel, null, true))
                                {
                                    Bundle bundle = new Bundle();
                                    // The bundle with the processed number as original URI is
                                    // passed on only in the MexType 1 path.
                                    bundle.PutString(PhoneBroadcastData.ExtraOriginalUri, processednumber);
                                    ConfClass.SendDialStatus(2, 2, number, name);
                                    ConfClass.currentcallnumber = number;
                                    Logging.WriteLogEntry("CallReceiver Changing PBX Phonebook contact");
                                    ConfClass.SwitchBoardContactChanged = DirectorySearch.ChangePhoneBookContact(context, number, name, "", false, "ActionNewOutgoingCall Android", ref errmsg);
                                    // MexType 5 or 2 cancels the original call by setting the
                                    // ordered broadcast's result to Canceled, then places a new
                                    // call to the processed number from a pool thread.
                                    if (ConfClass.MexType == 5 || ConfClass.MexType == 2)
                                    {
                                        CallLogInstance.SetResult(Android.App.Result.Canceled, null, null);
                                        MThreadPool.QueueUserWorkItem(() =>
                                        {
                                            Intent phoneIntent = new Intent(global::Android.Content.Intent.ActionCall, global::Android.Net.Uri.Parse("tel:" + processednumber));
                                            phoneIntent.AddFlags(ActivityFlags.NewTask);
                                            Android.App.Application.Context.StartActivity(phoneIntent);
                                        }, "CallReceiver", 50000);
                                    }
                                    else if (ConfClass.MexType == 1)
                                    {
                                        // For this broadcast the result data is the number that
                                        // gets dialed, so MexType 1 replaces it in place with the
                                        // processed number.
                                        CallLogInstance.SetResult(Android.App.Result.Ok, processednumber, bundle);
                                    }
                                }
                                else
                                {
                                    if (callhandlererror != null)
                                    {
                                        callhandlererror("Error GetProcessedNumber " + errmsg);
                                    }
                                    MessageBox.Toasta(context, "Error GetProcessedNumber " + errmsg,
                                                ToastLength.Short);
                                }
                            }
                            else
                            {
                                Logging.WriteLogEntry("CallReceiver calling");
                                ConfClass.SendDialStatus(2, 2, number, name);
                                if (ConfClass.MexType == 1 || ConfClass.MexType == 5)
                                {
                                    if (number.StartsWith(ConfClass.GetConfString("SWTBNR")))
                                    {
                                        Logging.WriteLogEntry("Calling DISA");
                                    }
                                }
                            }
                            // After any outgoing call the tracked state is dialing (2) in the
                            // outgoing direction (2).
                            ConfClass.currentdialingstate = 2;
                            ConfClass.currentdialingdirection = 2;
                        }
                        break;

                    case TelephonyManager.ActionPhoneStateChanged:
                        // Phone-state changes are handled by the new state; a value repeated from
                        // the last broadcast falls through to the final else.
                        number = GetPhoneNumber(intent);

                        if (!(string.IsNullOrEmpty(number)))
                        {
                            if (DirectorySearch.FindContactIdByPhone(Android.App.Application.Context,
                                        number, ref dispContactId, ref name, ref bmp, true, true))
                            {
                                Logging.WriteLogEntry("Found contact " + name);
                            }
                            if (bmp != null)
                            {
                                bmp.Dispose();
                                bmp = null;
                            }
                        }
                        else
                        {
                            number = string.Empty;
                        }

                        // On a new idle state a pending skip or extra popup is consumed first;
                        // otherwise the waiting popups are released and the call is wound up. The
                        // idle status is sent to the server in every case.
                        if (!isSameState && state == Android.Telephony.TelephonyManager.ExtraStateIdle)
                        {
                            Logging.WriteLogEntry("CallReceiver State is idle ");

                            // Example: IdleSkips 1 drops to 0 and nothing else happens; with no
                            // skips and two popups counted, the count drops to 1 without
                            // signaling.
                            if (ConfClass.IncomingCallNotificationCount > 1 || ConfClass.IdleSkips>0)
                            {
                                if (ConfClass.IdleSkips > 0)
                                {
                                    ConfClass.IdleSkips--;
                                    Logging.WriteLogEntry("CallReceiver State is idle but there has been  mre_ResetSwitchBoard timedout set ConfClass.IdleSkips to  " + ConfClass.IdleSkips);
                                }
                                else
                                {
                                    Logging.WriteLogEntry("CallReceiver State is idle and ConfClass.IncomingCallNotificationCount is " + ConfClass.IncomingCallNotificationCount + " dont set , just set minus one ");
                                    ConfClass.IncomingCallNotificationCount--;
                                }
                            }
                            else
                            {
                                Logging.WriteLogEntry("CallReceiver State is idle and ConfClass.IncomingCallNotificationCount is " + ConfClass.IncomingCallNotificationCount + " mre_ResetSwitchBoard.Set");

                                // Releases the IncomingCallPopup waiters so they can restore the
                                // switchboard contact.
                                ConfClass.mre_ResetSwitchBoard.Set();
                                if (phonestatechanged != null)
                                {
                                    phonestatechanged(1, 0, number, state);
                                }
                                ConfClass.currentdialingstate = 1;
                                // Any direction other than incoming (1) counts as a dial, so the
                                // call log is repaired only after outgoing or unknown-direction
                                // calls.
                                bool wasdial = ConfClass.currentdialingdirection == 1 ? false : true;

                                ConfClass.currentdialingdirection = 0;

                                if (ConfClass.SwitchBoardContactChanged)
                                {
                                    if (wasdial && !(DirectorySearch.FixCallLog(context, ConfClass.currentcallnumber, ref errmsg)))
                                    {
                                        if (callhandlererror != null)
                                        {
                                            callhandlererror("Error Fixing call log " + errmsg);
                                        }
                                    }
                                    ConfClass.SwitchBoardContactChanged = !(DirectorySearch.RevertPhoneBookContact(context, ref errmsg));
                                }

                                // Outside MexType 1 and 5, the local call-log item is finished; an
                                // incoming item never answered gets direction 3 first.
                                if (ConfClass.MexType != 1 && ConfClass.MexType != 5 && (ci != null))
                                {
                                    if (ci.Direction == 1 && !answered)
                                    {
                                        ci.Direction = 3;
                                    }
                                    GartaTec.LocalCallLog.FinishCallLogItem(ref ci);
                                    ci = null;
                                }
                                ConfClass.currentcallnumber = "";
                                ConfClass.currentcalluser = null;
                                ConfClass.currentmenu = null;
                            }
                            ConfClass.SendDialStatus(1, 0, number, name);
                        }
                        else if (!isSameState && state == Android.Telephony.TelephonyManager.ExtraStateOffhook)
                        {
                            Logging.WriteLogEntry("CallReceiver State is offhook ");
                            answered = true;

                            ConfClass.SendDialStatus(2, ConfClass.currentdialingdirection, number, name);
                            if (phonestatechanged != null)
                            {
                                phonestatechanged(2, ConfClass.currentdialingdirection, number, state);
                            }
                            ConfClass.currentdialingstate = 2;
                            // While an alarm is started or confirmed, the audio is routed to the
                            // speaker.
                            if (Cybebex.SyvoniaHelper.AlarmStatus.Activated == Cybebex.MPropStates.Started ||
                                Cybebex.SyvoniaHelper.AlarmStatus.Activated == Cybebex.MPropStates.Confirmed)
                            {
                                DeviceData.SetAudioToSpeaker();
                            }
                            // Under MexType 2 the call-log item starts here: an incoming direction
                            // keeps 1, and any other direction becomes 2.
                            if (ConfClass.MexType == 2)
                            {
                                int currentdialingdirectionn = 0;
                                if (ConfClass.currentdialingdirection == 2)
                                {
                                    currentdialingdirectionn = 2;
                                }
                                else if (ConfClass.currentdialingdirection == 1)
                                {
                                    currentdialingdirectionn = 1;
                                }
                                else
                                {
                                    currentdialingdirectionn = 2;
                                }

                                ci = GartaTec.LocalCallLog.InitializeCallLogItem(ConfClass.currentcallnumber,
                                    ConfClass.currentcalltext, currentdialingdirectionn, ConfClass.currentcalluser);
                            }
                        }
                        else if (!isSameState && state == Android.Telephony.TelephonyManager.ExtraStateRinging)
                        {
                            answered = false;
                            Logging.WriteLogEntry("CallReceiver State is ringing ");
                            ConfClass.SendDialStatus(3, 1, number, name);
                            if (phonestatechanged != null)
                            {
                                phonestatechanged(3, 1, number, state);
                            }
                            ConfClass.currentdialingstate = 3;
                            ConfClass.currentdialingdirection = 1;
                            if (ConfClass.MexType != 1 && ConfClass.MexType != 5)
                            {
                                // The item takes the number and text stored in ConfClass, which
                                // IncomingCallPopup or the outgoing path set, not the number read
                                // from this intent.
                                ci = GartaTec.LocalCallLog.InitializeCallLogItem(ConfClass.currentcallnumber,
                                ConfClass.currentcalltext, 1, ConfClass.currentcalluser);
                            }
                        }
                        else
                        {
                            // Fallback for a repeated state or any other value: idle is reported
                            // and the tracked state reset. The contact is repaired only for a new
                            // state value with no popup waiting and no pending skip.
                            Logging.WriteLogEntry("CallReceiver unkwown or same state");
                            ConfClass.SendDialStatus(1, 0, number, name);
                            ConfClass.currentdialingstate = 1;
                            ConfClass.currentdialingdirection = 0;
                            if (phonestatechanged != null)
                            {
                                phonestatechanged(1, 0, number, state);
                            }
                            if (!(isSameState) && ConfClass.SwitchBoardContactChanged && ConfClass.IncomingCallNotificationCount < 1 && ConfClass.IdleSkips <1)
                            {
                                Logging.WriteLogEntry("CallReceiver SwitchBoardContactChanged fix it!");

                                if (!(DirectorySearch.FixCallLog(context, ConfClass.currentcallnumber, ref errmsg)))
                                {
                                    if (callhandlererror != null)
                                    {
                                        callhandlererror("Error Fixing call log " + errmsg);
                                    }
                                }
                                ConfClass.SwitchBoardContactChanged = !DirectorySearch.RevertPhoneBookContact(context, ref errmsg);
                            }
                            else
                            {
                                Logging.WriteLogEntry("CallReceiver SwitchBoardContact not Changed ");
                            }
                        }

                        
                        break;
                    // For any other action, work happens only while the switchboard contact is
                    // changed: the call log is repaired, the local item finished outside MexType 1
                    // and 5, the contact reverted and idle reported.
                    default:
                        if (ConfClass.SwitchBoardContactChanged)
                        {
                            if (!DirectorySearch.FixCallLog(context, ConfClass.currentcallnumber, ref errmsg))
                            {
                                if (callhandlererror != null)
                                {
                                    callhandlererror("Error Fixing call log " + errmsg);
                                }
                            }
                            if (ConfClass.MexType != 1 && ConfClass.MexType != 5 && (ci != null))
                            {
                                GartaTec.LocalCallLog.FinishCallLogItem(ref ci);
                                ci = null;
                            }
                            ConfClass.SwitchBoardContactChanged = !(DirectorySearch.RevertPhoneBookContact(context, ref errmsg));
                            ConfClass.currentdialingstate = 1;
                            ConfClass.currentdialingdirection = 0;
                            if (phonestatechanged != null)
                            {
                                phonestatechanged(1, 0, number, state);
                            }
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                Logging.WriteLogEntry(ex, "OnCallReceiveException");
            }
        }
    }
}
