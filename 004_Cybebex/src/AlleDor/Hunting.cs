/*
 * A fragment that runs one push-to-talk session screen: it plays the session's incoming audio,
 * streams microphone audio while the talk area is held, and shows a map with session members,
 * geofences and geo items. The constructor prepares the session, microphone and map type.
 * OnCreateView builds the view once and asks for the map, and OnMapReady then draws the map.
 * OnResume subscribes to status and marker events and starts playback, and OnPause removes those
 * subscriptions. Both talk handlers update the talker picture, the talker name and the marker info
 * window.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Activity = Android.App.Activity;
using System.Text;
using System.Threading;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Java.Net;
using Mapbox.Geometry;
using Mapbox.Maps;
using Android.Runtime;
using Android.Media;
using Android.Provider;
using Mapbox.Annotations;
using TeltaLix;
using Cybebex;
using static TeltaLix.MobComm;
using GartaTec;
using PopupMenu = Android.Widget.PopupMenu;

namespace AlleDor
{
    [Activity(Label = "Hunting")]
    public class Hunting : Fragment, IOnMapReadyCallback
    {
        /// <summary>
        /// The hosting activity. It is assigned only in OnCreateView, so the UI-thread dispatch and
        /// resource lookups in the handlers depend on the view having been created first.
        /// </summary>
        private Activity context;

        private UserStatus us;
        
        private LinearLayout talkarea;
        private MediaRecorder _recorder;
        
        private MSession sess;
        /// <summary>
        /// Set in OnCreateView, so it points to the most recently created view of this fragment.
        /// </summary>
        public static Hunting Instance;
        private ImageView imageViewTalking;
        private TextView whoistalking;
        private TextView sessionname;
        private TextView sessionrolename;
        private int audioEncType;
        private ImageButton imagebuttonMenu;
        private IAudioStream microphonestream;
        public MapboxMap mMapMB;
        /// <summary>
        /// Set in OnMapReady. Until then UpdateMap does nothing, and OnCreateView stops asking for
        /// the map once it is true.
        /// </summary>
        private bool maploaded=false;
        public MMapView mMapViewMB;
        private Bundle mBundle;
        public int xPtttype = 1;
        private bool sendtomyself = false;
        private bool sendToMySelf;
        /// <summary>
        /// Gates both OnMapReady and the map refresh that status events trigger.
        /// </summary>
        private bool ShowMap = true;
        private View view;
        private SessionViewEnded sessended;
        /// <summary>
        /// The MAPVIEWTYPE value from before the constructor forced "Normal". OnDestroy writes it
        /// back.
        /// </summary>
        private string orgmaptype;
        public int parentfunc;
        public int NoHeader;
        /// <summary>
        /// Taken from the microphone stream and reused as the AudioTrack buffer size, so playback
        /// and capture use the same buffering.
        /// </summary>
        private int bufferSize;
        /// <summary>
        /// Created when the session signals start and disposed when it signals stop. The data
        /// callback writes only while this is non-null.
        /// </summary>
        private AudioTrack player;
        private LinearLayout mapview;
        private bool playerinit = false;
        /// <summary>
        /// Guards StartRecording2 and SendRecording. Repeated Down or Move events do not restart
        /// the microphone, and an Up without a recording does nothing.
        /// </summary>
        private bool recording;
        int audioEnc = 1;
        private string path = "/sdcard/ccomradio.mp4";
        /// <summary>
        /// Leaves the session, microphone and saved map type unset; only the other constructor
        /// initialises them.
        /// </summary>
        public Hunting()
        {

        }
        /// <summary>
        /// Falls back to a demo session when none is given. It saves the current map type before
        /// forcing "Normal" for the fragment's lifetime, and wires the microphone so each captured
        /// buffer goes to this session.
        /// </summary>
        public Hunting(MSession _sess, SessionViewEnded _sessended, 
            int _parentfunc = 0)
        {
            // The demo session uses id 3, role 1 and type 2. It has no geofences.
            if (_sess == null)
            {
                _sess = new MSession();
                _sess.geofences = null;
                _sess.SessionDesc = "Demo";
                _sess.SessionId = 3;
                _sess.SessionName = "Demo";
                _sess.SessionRole = 1;
                _sess.SessionState = 1;
                _sess.SessionType = 2;
                _sess.SessionUserState = 1;
            }
            parentfunc = _parentfunc;
            sess = _sess;
            sessended = _sessended;
            // The original value must be read before the next setting overwrites it, or OnDestroy
            // would restore "Normal".
            orgmaptype= ConfClass.GetConfString("MAPVIEWTYPE");
            sendtomyself = false;
            ConfClass.SetConfvarGen("MAPVIEWTYPE", "Normal");
            xPtttype = "PTTTYPE".GetConfInt();
                microphonestream = new Microphone();
            // Subscribed here rather than in OnResume, so the broadcast stays wired for the
            // object's whole life.
            microphonestream.OnBroadcast += Microphonestream_OnBroadcast;
            bufferSize = microphonestream.BufferSize;
        }

        /// <summary>
        /// Starts listening to the session only when SessionPTTHelper.playing is false, so repeated
        /// OnResume calls do not start a second stream. Two callbacks do the work: the data
        /// callback writes received PCM into the player, and the state callback creates or disposes
        /// that player.
        /// </summary>
        private void playAudio()
        {
            if (!SessionPTTHelper.playing)
            {
                Logging.WriteLogEntry("Audio streaming started");
                SessionPTTHelper.InitiateSessionPPT(sess.SessionId, MAudioStream.BufferSize, (buffer, count, discontinuity, lastPacket) =>
                {
                    // Returns false for a null buffer, a buffer of one byte or fewer, or a missing
                    // player. Only count bytes from the buffer are written.
                    if (buffer != null && buffer.Length > 0)
                    {
                        if (player != null && buffer.Length > 1)
                        {
                            int smallcount  = player.Write(buffer, 0, count);
                            // The callback reports true when Write returns anything other than
                            // zero.
                            return smallcount != 0;
                        }
                    }
                    return false;
                }, 
                start => {
                    // The listen icon is refreshed on both start and stop.
                    MainActivityHelper.SetSessionListenIcon(context);
                    if (start)
                    {
                        // Mono 16-bit PCM at 22050 Hz. This matches the rate passed to the helper
                        // below and the rate the microphone is started with.
                        player = new AudioTrack(Android.Media.Stream.Music, 
                            22050, 
                            ChannelOut.Mono,
                            Android.Media.Encoding.Pcm16bit, bufferSize, AudioTrackMode.Stream);
                            player.SetVolume(1);
                            player.Play();
                    }
                    else
                    {
                        if (player != null)
                        {
                            player.Dispose();
                            // Nulling the player sends the data callback down its false path until
                            // the next start creates a new one.
                            player = null;
                        }
                    }
                    return true;
                }, audioEnc, audioEncType, true, sendToMySelf, false
                , MAudioStream.totalSampleCount,
                MAudioStream.isFloatingPoint,
                MAudioStream.ChannelCount, 22050,
                16,NoHeader,"PTTMETERS".GetConfInt());
            }
        }

        /// <summary>
        /// Keeps the saved state so the map setup in OnCreateView and OnMapReady can use it.
        /// </summary>
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            mBundle = savedInstanceState;
        }

        /// <summary>
        /// Handles status updates both for this user and for colleagues. When the map is shown, it
        /// moves to the UI thread, redraws the sessions with zoom and updates the talker display.
        /// </summary>
        private void StatusDataHandler_OnMyUserStatusReceived(UserStatus userstatus)
        {
            if (ShowMap)
            {
                MRunOnUiThread.Run(context, () =>
                {
                    UpdateMap(true);
                    onTalkEvent(userstatus);
                }, "onTalkEvent", true);
            }
        }


        /// <summary>
        /// Fetches the session's geo items asynchronously and adds one marker per item on the UI
        /// thread; a null result adds nothing. Each item is packed into a type-8 UserStatus: y
        /// becomes latitude, x becomes longitude, and id 42 gives Extension "8_42".
        /// </summary>
        private void UpdateGeoItems()
        {
            MapboxHelper.GetGeoItemsSession(delegate(GeoItems geoitems)
            {
                if (geoitems != null)
                {
                    context.RunOnUiThread(() =>
                    {
                        foreach (var g in geoitems)
                        {
                            // This local shadows the field of the same name, so the fragment's own
                            // status is not changed.
                            UserStatus us = new UserStatus();
                            us.UserType = 8;
                            us.gpslat = g.coordinate.y.ToString();
                            us.gpslong = g.coordinate.x.ToString();
                            us.Extension = "8" + "_" +g.Id.ToString();
                            us.Name = g.Name;
                            us.ints = g.Type;
                            // ClientUpdatesAvailable and clientversion carry the item id and
                            // session id into AddMarker.
                            us.ClientUpdatesAvailable = g.Id;
                            us.clientversion = sess.SessionId;

                            MapboxHelper.AddMarker(context, ref mMapMB, mMapViewMB, us, false);
                        }
                        
                    });
                }

            },sess.SessionId);
        }

        /// <summary>
        /// Fetches the session's geofence polygons and draws each one on the UI thread as a
        /// half-transparent cyan fill. A type-6 marker is placed at the polygon's first vertex,
        /// with Extension "6 " followed by the name.
        /// </summary>
        private void UpdateGeoFences()
        {
            MapboxHelper.GetGeoFenceOverlays(delegate(List<MapboxHelper.MBPolyGon> polygons)
            {
                context.RunOnUiThread(() =>
                {
                    foreach (MapboxHelper.MBPolyGon mb in polygons)
                    {
                        PolygonOptions opt1 = new PolygonOptions();
                        // AddAll takes a Java collection, so the points are wrapped in a Java
                        // ArrayList.
                        opt1.AddAll(new Java.Util.ArrayList(mb.polys));
                        opt1.SetAlpha(0.5f);
                        opt1.SetFillColor(Android.Graphics.Color.Cyan.ToArgb());
                        mMapMB.AddPolygon(opt1);
                        UserStatus ust = new UserStatus();
                        ust.UserType = 6;
                        ust.gpslat = mb.polys[0].Latitude.ToString();
                        ust.gpslong = mb.polys[0].Longitude.ToString();
                        ust.Name = mb.Name;
                        ust.Extension = "6" + " " + mb.Name;
                        MapboxHelper.AddMarker(context, ref mMapMB, mMapViewMB, ust, false);
                    }
                });
            }, sess.SessionId);
        }
      

        /// <summary>
        /// Notifies the owner through sessended, then restores the map view type that the
        /// constructor replaced.
        /// </summary>
        public override void OnDestroy()
        {
            base.OnDestroy();
            if (sessended != null)
                sessended();
            ConfClass.SetConfvarGen("MAPVIEWTYPE", orgmaptype);
        }
        /// <summary>
        /// Forwards each microphone buffer to the session as soon as it is raised; it is called
        /// only while the microphone runs between StartRecording2 and SendRecording.
        /// </summary>
        void Microphonestream_OnBroadcast(object sender, EventArgs<byte[]> e)
        {
            SessionPTTHelper.SendAudioBuffer(sess.SessionId, e.Value);
        }

        public void OnMapReady(MapboxMap map)
        {
            if (!ShowMap)
            {
                Logging.WriteLogEntry("Map disable");
                return;
            }
            
            // The map is stored in both fields and maploaded is set before SetupMap and UpdateMap
            // run. Those calls take the map by ref and would otherwise skip drawing.
            maploaded = true;
            mMapMB = map;
            mMapViewMB.Map = map;
            MapboxHelper.SetupMap(context, ref mMapMB, mBundle,true,MapboxSessionType.Session);
            UpdateMap();
            var mylocation = map.MyLocation;

            UpdateGeoFences();
            UpdateGeoItems();
        }

        /// <summary>
        /// Delegates to MapboxHelper.CheckMapbox with the map container. The call can replace
        /// mMapViewMB through the ref.
        /// </summary>
        public bool CheckMap()
        {
            return MapboxHelper.CheckMapbox(context, mapview, ref mMapViewMB, mBundle);
        }

        /// <summary>
        /// Does nothing before the map is ready. Otherwise it draws all sessions for this session's
        /// type and id, passes dozoom through, and resumes the map view.
        /// </summary>
        public void UpdateMap(bool dozoom=true)
        {
            if (maploaded)
            {
                MapboxHelper.AddAllSessions(sess.SessionType, sess.SessionName, context, true, ref mMapMB, mMapViewMB, 
                    sess.SessionId,null,dozoom);
                mMapViewMB.OnResume();
            }
        }

        /// <summary>
        /// Returns the cached view when one exists. Re-attaching then keeps the existing widgets,
        /// and the touch and click handlers are not subscribed a second time.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container,
            Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            bool alreadyCreated = view != null;
            if (alreadyCreated)
            {
                return view;
            }

            // Chooses the day or night map theme for the inflater used below.
            LayoutInflater inflater1 = LayoutHelper.SetContextTheme(this, inflater, "MapThemeDay", "MapThemeNight");
            // The access token is set before any map view is inflated or looked up below.
            MapboxHelper.SetAccessToken(Activity);
            
            context = this.Activity;
            // A snapshot of this user's status, taken when the view is built.
            us = StatusDataHandler.myuserstatus;
            view = inflater1.Inflate(CybebexRes.getResId("Hunting", inflater1.Context, CybebexRes.ResourceTypes.layout), container, false);
            view.SetBackgroundColor(LayoutHelper.GetColor(ColorTypes.ViewBackGround));
            talkarea = view.FindViewById<LinearLayout>(CybebexRes.getResId("talkarea", context, CybebexRes.ResourceTypes.id));
            whoistalking = view.FindViewById<TextView>(CybebexRes.getResId("whoistalking", context, CybebexRes.ResourceTypes.id));
            imagebuttonMenu = view.FindViewById<ImageButton>(CybebexRes.getResId("imagebuttonMenu", context, CybebexRes.ResourceTypes.id));
            imageViewTalking = view.FindViewById<ImageView>(CybebexRes.getResId("imageViewTalking", context, CybebexRes.ResourceTypes.id));
            whoistalking = view.FindViewById<TextView>(CybebexRes.getResId("whoistalking", context, CybebexRes.ResourceTypes.id));
            sessionname= view.FindViewById<TextView>(CybebexRes.getResId("sessionname", context, CybebexRes.ResourceTypes.id));
            sessionrolename = view.FindViewById<TextView>(CybebexRes.getResId("sessionrolename", context, CybebexRes.ResourceTypes.id));
            sessionname.Text = sess.SessionDesc;

            sessionrolename.Text = (MUserRolesTypes.ToVarLang(sess.SessionRole)).translate();
            

            Instance = this;

            talkarea.Touch += Talkarea_Touch;
            imagebuttonMenu.Click += ImagebuttonMenu_Click;

            view.SetBackgroundColor(LayoutHelper.GetColor(ColorTypes.ViewBackGround));
            // mapview
            if (!maploaded && MapboxHelper.CheckMapbox(view, ref mMapViewMB,mBundle))
            {
                mMapViewMB.GetMap(this);
            }

            return view;
        }

        void ButtonPlay_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Tells the session that recording starts, then starts the microphone at 22050 Hz. From
        /// then on its broadcasts reach SendAudioBuffer.
        /// </summary>
        void StartRecording2()
        {
            if (!recording)
            {
                SessionPTTHelper.StartRecording(sess.SessionId, "");
                microphonestream.Start(22050);
                recording = true;
            }
        }
        /// <summary>
        /// Stops the microphone before telling the session to stop, so no buffer is forwarded after
        /// the stop call.
        /// </summary>
        void SendRecording()
        {
            if (recording)
            {
                microphonestream.Stop();
                SessionPTTHelper.StopRecording(sess.SessionId);
                recording = false;
            }
        }

        /// <summary>
        /// Only group-1 items, which are the geo item types added by ImagebuttonMenu_Click, are
        /// looked up, using the ItemId, which holds the type. A non-OK server response is shown as
        /// a toast; an OK one reloads the geo items. A false return from the request shows "Error".
        /// </summary>
        private void Menu_MenuItemClick(object sender, PopupMenu.MenuItemClickEventArgs e)
        {
            GeoItemType git=null;
            if (e.Item.GroupId == 1)
                git = sess.geoitemtypes.GetItem(e.Item.ItemId);
            if (git != null)
                if (
                    !ConfClass.AddDeleteUpdateGeoItem(git.Name, git.Type, sess.SessionId, 0, -1, 0, 0,
                        us =>
                        {
                            if (!us.response.Equals("OK"))
                            {
                                Cybebex.MessageBox.Toasta(context, us.response, ToastLength.Short);
                                return;
                            }
                            UpdateGeoItems();
                        }))
                {
                    Cybebex.MessageBox.Show(context, "Error");
                }
        }

        /// <summary>
        /// Builds the geo-item popup menu. Reflection on the popup's internal helper forces icons
        /// to show. Any exception, including a failed reflection lookup, is logged and the menu is
        /// not shown.
        /// </summary>
        private void ImagebuttonMenu_Click(object sender, EventArgs e)
        {
            try
            {
                var menu = new PopupMenu(context, imagebuttonMenu);
                menu.MenuItemClick += Menu_MenuItemClick;
                Java.Lang.Reflect.Field field = menu.Class.GetDeclaredField("mPopup");
                field.Accessible = true;
                Java.Lang.Object menuPopupHelper = field.Get(menu);
                menuPopupHelper.Class.GetDeclaredMethod("setForceShowIcon", Java.Lang.Boolean.Type)
                    .Invoke(menuPopupHelper, true);



                string mark = "mark".translate();
                

                var idx = 0;
                foreach (var d in sess.geoitemtypes)
                {
                    var resId = Cybebex.CybebexRes.getResId(d.Icon, context, Cybebex.CybebexRes.ResourceTypes.drawable);
                
                    // Group 1 marks these entries for Menu_MenuItemClick. The item id is the geo
                    // item type, and idx keeps the list order.
                    menu.Menu.Add(1, d.Type, idx, mark + " " + d.Name).SetIcon(resId);
                    idx++;
                }
                menu.Show();
            }
            catch (Exception er)
            {
                Logging.WriteLogEntry(er, "ImagebuttonMenu_Click");
            }
        }
        /// <summary>
        /// Subscribed to MapboxHelper.updmarkers only between OnResume and OnPause. It redraws
        /// geofences first, then geo items.
        /// </summary>
        public void UpdateMarkers()
        {
            UpdateGeoFences();
            UpdateGeoItems();
        }

        public override void OnResume()
        {
            base.OnResume();
            // Marks persistent menu 13 as active; OnPause clears it.
            MainActivityHelper.CheckPersistansMenus(13, true);
            MainActivityHelper.mainFunctionActive = true;
            MapboxHelper.updmarkers += UpdateMarkers;
            // One handler serves both events. OnPause removes both subscriptions, so they do not
            // pile up across resume cycles.
            StatusDataHandler.onMyUserStatusReceived += StatusDataHandler_OnMyUserStatusReceived;
            StatusDataHandler.onUserStatusReceived += StatusDataHandler_OnMyUserStatusReceived;
            playAudio();

        }
        public override void OnDetach()
        {
            base.OnDetach();
        }

        public override void OnStop()
        {
            base.OnStop();
        }

        /// <summary>
        /// Undoes OnResume's subscriptions and flags. Playback keeps running; Stop and Pause end or
        /// pause it.
        /// </summary>
        public override void OnPause()
        {
            base.OnPause();
            MainActivityHelper.mainFunctionActive = false;
            MapboxHelper.updmarkers -= UpdateMarkers;
            StatusDataHandler.onMyUserStatusReceived -= StatusDataHandler_OnMyUserStatusReceived;
            StatusDataHandler.onUserStatusReceived -= StatusDataHandler_OnMyUserStatusReceived;
            MainActivityHelper.CheckPersistansMenus(13, false);
        }

        /// <summary>
        /// When Talking is 1, it shows the talker's picture and name. Otherwise it clears them only
        /// if the displayed name matches, so one user's stop does not wipe out another user's
        /// display. The talker's marker info window is shown or hidden to match.
        /// </summary>
        void onTalkEvent(UserStatus ustalker)
        {

                if (ustalker.Talking == 1)
                {
                    this.imageViewTalking.SetImageBitmap(AndroidHelpers.GetUserStatusPic(context, ustalker.userid));
                    this.whoistalking.Text = ustalker.Name;
                }
                else
                {
                    if (whoistalking.Text.Equals(ustalker.Name))
                    {
                        this.imageViewTalking.SetImageResource(CybebexRes.getResId("recording", this.context, CybebexRes.ResourceTypes.drawable));
                        this.whoistalking.Text = string.Empty;
                    }
                }
                Mapbox.Annotations.Marker m = MapboxHelper.markers.GetMarkerByMainUserId(ustalker.MainUserId);
                if (m != null)
                {
                    if (ustalker.Talking == 1)
                    {
                        m.ShowInfoWindow(mMapMB, mMapViewMB.mView);
                    }
                    else
                    {
                        m.HideInfoWindow();
                    }
                }

           
        }
        /// <summary>
        /// Shows the talker given by scpara4 and opens their marker's info window. A worker thread
        /// then waits and clears the display. The wait comes from scpara1.
        /// </summary>
        void onTalkEvent(ServerClientCommand sc)
        {

            MRunOnUiThread.Run(this.context, () =>
            {
                int durationsec = sc.scpara1.ToInt();
                string whodatatalked = sc.scpara1;
                string id = sc.scpara4;

                this.imageViewTalking.SetImageBitmap(AndroidHelpers.GetUserStatusPic(this.context, id));

                Mapbox.Annotations.Marker m = null;
                UserStatus us = StatusDataHandler.colleguesstatus.GetStatusByUserid(id);
                if (us != null)
                {
                    this.whoistalking.Text = us.Name;
                    m = MapboxHelper.markers.GetMarkerByMainUserId(us.MainUserId);
                    if (m != null)
                    {
                        m.ShowInfoWindow(mMapMB, mMapViewMB.mView);
                    }
                }
                MThreadPool.QueueUserWorkItem(() =>
                {
                    durationsec++;
                    // The wait is one second longer than the reported duration; for example, "3"
                    // keeps the display for 4000 ms. The captured marker m is the one hidden
                    // afterwards.
                    System.Threading.Thread.Sleep(durationsec * 1000);
                    MRunOnUiThread.Run(this.context, () =>
                    {
                        this.imageViewTalking.SetImageResource(CybebexRes.getResId("recording", this.context, CybebexRes.ResourceTypes.drawable)); // when our thread have finished
                        this.whoistalking.Text = string.Empty; // when our thread have finished
                        if (m != null)
                        {
                            if (m.IsInfoWindowShown)
                                m.HideInfoWindow();

                        }
                    }, "onTalkEvent", true);

                }, "NetworkStatusBroadcastReceiver", 50000);
            }, "onTalkEvent", true);
        }

        private void Talkarea_Touch(object sender, View.TouchEventArgs touchEventArgs)
        {
            // Masking drops the pointer-index bits from the action. Down and Move both start
            // recording, and the recording flag makes repeated Move events harmless.
            switch ((touchEventArgs.Event.Action & MotionEventActions.Mask))
            {
                case MotionEventActions.Down: // touch down code
                case MotionEventActions.Move: // move code
                    talkarea.SetBackgroundColor(Android.Graphics.Color.Red);
                    StartRecording2();
                    break;
                // Up and Cancel both stop the recording, so a gesture the system cancels also
                // closes the microphone.
                case MotionEventActions.Up:
                case MotionEventActions.Cancel:
                    talkarea.SetBackgroundColor(Android.Graphics.Color.Green);
                    SendRecording();
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Stops the session's push-to-talk stream. Any exception is logged rather than thrown.
        /// </summary>
        public void Stop()
        {
            Logging.WriteLogEntry("Stop player.Dispose");
            try
            {
                SessionPTTHelper.StopSessionPTT(sess.SessionId);
                Logging.WriteLogEntry("Stop player.Dispose");
            }
            catch (Exception er)
            {
                Logging.WriteLogEntry(er, "Stop player.Dispose");
            }
        }

        /// <summary>
        /// Pauses the AudioTrack without disposing it. It does nothing when no player exists.
        /// </summary>
        public void Pause()
        {
            if (player != null)
                player.Pause();
        }
    }
}
