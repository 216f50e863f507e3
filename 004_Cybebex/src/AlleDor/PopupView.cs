/*
 * Displays one chat message and its attachment, which may be text, a picture, audio or streamed
 * HTTP video. The message, its row and the sender status are kept in static fields filled by the
 * three-argument constructor, and the lifecycle methods read them from there. OnCreate either
 * shows the attachment at once or shows a placeholder, downloads the attachment through ConfClass
 * and shows it when the download callback fires. DisplayAttachMent first builds the action buttons
 * from AttachmentHelperButtons and then fills the view that matches the attachment type. PlayStop
 * toggles audio or video playback around the shared playing flag, and OnDestroy detaches the
 * download callbacks and disposes the players.
 */
using Android.App;
using Android.Widget;
using Android.OS;
using Android.Views;
using FortySevenDeg.SwipeListView;
using Android.Content;
using System.Collections.Generic;
using TeltaLix;
using Cybebex;
using System.Net.Http;
using System;
using System.Text;
using Android.Graphics.Drawables;
using Android.Graphics;
using Android.Media;
using Xamarin;
using Android.Text.Util;
using GartaTec;
using Android.Provider;
using Android.Net;
using Android.Webkit;
using static TeltaLix.MobComm;
using static Cybebex.ConfClass;
using Message = TeltaLix.MobComm.Message;

namespace AlleDor
{
    [Activity(Label = "PopupView")]
    public class PopupView : Activity
    {
        /// <summary>
        /// These are static so the values set through the three-argument constructor stay in place;
        /// the parameterless constructor does not touch them.
        /// </summary>
        public static UserStatus userstatussender;//user that sent message
        public static Message mess;
        /// <summary>
        /// Row of the message in the calling list; it is passed on to the delete and pin calls.
        /// </summary>
        public static int row;
        /// <summary>
        /// Current pin state. It starts from the PIN entry's enabled flag and flips only after a
        /// pin call succeeds.
        /// </summary>
        private Boolean pinned = false;
        private ImageView imageview;
        public TextView infotext;
        TextView messagetexthidden;
        public TextView headertext;
        WebView messagetext;
        /// <summary>
        /// The video view plays HTTP video. The MediaPlayer plays audio and is created anew for
        /// each playback.
        /// </summary>
        private VideoView _vplayer;
        private MediaPlayer _player;
        /// <summary>
        /// Alpha for a button whose state is on (playing or pinned) and for one whose state is off.
        /// </summary>
        private float alphafull = 1f, alphanotfull = 0.25f;
        public string errmsg = string.Empty;
        public string attachmenturl = string.Empty;
        private Button close;
        /// <summary>
        /// True while audio or video plays; PlayStop decides between start and stop from this flag.
        /// </summary>
        public Boolean playing;
        private ImageButton playstopbut,sendbymail, deletemess, pinbut;
        public ImageButton localimage, sharebutton;
        public ProgressBar progview;
        /// <summary>
        /// Kept in fields so OnDestroy can remove the same delegates from the shared ConfClass
        /// callbacks.
        /// </summary>
        private ConfClass.ProgressBarCallBack progresshandler;
        private ConfClass.AttachmentDownloaded downloadedhandler;
        /// <summary>
        /// Picture bytes read from the local file; an HTTP message without a URL also shows them as
        /// a picture.
        /// </summary>
        public byte[] bytedata;
        float buttonsheight = 60f;

        public PopupView(Message _mess, UserStatus _us, int _row)
        {
            mess = _mess;
            row = _row;
            userstatussender = _us;
        }
        public PopupView() { }

        /// <summary>
        /// The action bar icon uses the message's embedded bytes when present, otherwise the
        /// default picture for its attachment type.
        /// </summary>
        public void SetTitle(string title, string subtitle)
        {
            ActionBar.Title = title;
            ActionBar.Subtitle = subtitle;
            if (mess.localattachment == null)
            {
                string rroot = MobComm.GetAttachmentDefaultPic(mess.attachmenttype, ConfClass.osid);
                ActionBar.SetIcon(CybebexRes.getResId(rroot, this, CybebexRes.ResourceTypes.drawable));
            }
            else
            {
                ActionBar.SetIcon(AndroidHelpers.DrawableFromBytes(mess.localattachment));
            }
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            RequestedOrientation = Android.Content.PM.ScreenOrientation.SensorPortrait;
            LayoutHelper.SetContextTheme(this, "AppThemeDay", "AppThemeNight");

            SetContentView(CybebexRes.getResId("PopupView", this, CybebexRes.ResourceTypes.layout));
            playstopbut = FindViewById<ImageButton>(CybebexRes.getResId("playstopbut", this, CybebexRes.ResourceTypes.id));

            headertext = FindViewById<TextView>(CybebexRes.getResId("headertext", this, CybebexRes.ResourceTypes.id));
            headertext.SetTextColor(LayoutHelper.GetColor(Colors.BlackAbs));
            // Header and info texts start hidden. DisplayAttachMent fills them, and SetTitle
            // copies them into the action bar.
            headertext.Text = mess.chnamefrom;
            headertext.Visibility = ViewStates.Gone;

            infotext = FindViewById<TextView>(CybebexRes.getResId("infotext", this, CybebexRes.ResourceTypes.id));
            infotext.SetTextColor(LayoutHelper.GetColor(Colors.BlackAbs));
            infotext.Text = "";
            infotext.Visibility = ViewStates.Gone;

            imageview = FindViewById<ImageView>(CybebexRes.getResId("imageview", this, CybebexRes.ResourceTypes.id));
            imageview.Visibility = ViewStates.Gone;

            // Movies and non-attachments go straight to display. Other attachments are downloaded
            // only when there is neither an existing local file nor a remote URL.
            if (IsAttachment(mess) && mess.attachmenttype != Attachmenttype.Movie)
            {
                if ((AppSettings.AttachmentExists(mess.localfilepath) || (!string.IsNullOrWhiteSpace(mess.RemoteUrl))))
                {
                    DisplayAttachMent();
                }
                else StartDownloadAttachment(mess);
            }
            else
            {
                DisplayAttachMent();
            }
        }

        /// <summary>
        /// Acts as the link handler for the text web view through MWebViewClient2. A link that
        /// carries a STARTAPP command is run inside the app. Any other link is opened by an
        /// ActionView intent started from the main activity, and a failure is shown as a message.
        /// It returns true in every case, including when starting the intent failed.
        /// </summary>
        public bool LoadUrl(string url)
        {
            string[] args = null;
            if (ConfClass.GetCybebexCommand(MobCommand.STARTAPP, url, ref args))
            {
                MainActivityHelper.ExecuteStartCommand(args, this);
                return true;
            }
            var uri = Android.Net.Uri.Parse(url);
            var intent = new Intent(Intent.ActionView, uri);
            try
            {
                AndroidHelpers.mainactivity.StartActivity(intent);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message);
            }
            return true;
        }

        public void AddMessageButton(AttachmentHelperButton but)
        {
        }

        /// <summary>
        /// Binds each helper button, in list order, to a layout button with id m0, m1, m2 and so
        /// on; for example, the third entry goes to m2. Each button gets its drawable, a
        /// transparent background, its alpha and its visibility from the entry, and then a click
        /// handler chosen by its id. The layout must hold an mN button for every entry, because the
        /// found view is used without a check.
        /// </summary>
        public void AddMessageButtons()
        {
            float imagealpha = 10f;
            int icons = 0;
            int id = 0;

            List<AttachmentHelperButton> but = AttachmentHelperButtons.GetAttachmentHelperButtons(ConfClass.osid, mess);
            if ((but!=null) && (but.Count >0))
            {
                foreach (AttachmentHelperButton button in but)
                {
                    StringBuilder sb = new StringBuilder();
                    sb.Append("m");
                    sb.Append(icons);
                    icons++;
                    id = CybebexRes.getResId(sb.ToString(), this, CybebexRes.ResourceTypes.id);
                    ImageButton imagebut = FindViewById<ImageButton>(id);
                    imagebut.SetImageResource(CybebexRes.getResId(button.imageresource, this, CybebexRes.ResourceTypes.drawable));
                    imagebut.Background = new ColorDrawable(Color.Transparent);
                    imagebut.Alpha = button.alpha;
                    if (button.visible)
                        imagebut.Visibility = ViewStates.Visible;
                    else imagebut.Visibility = ViewStates.Gone;
                    switch (button.id)
                    {
                        case AttachmentHelperButtons.DELETE:
                            imagebut.Enabled = button.enabled;
                            // A disabled delete button gets no click handler.
                            if (!button.enabled)
                                continue;
                            imagebut.Click += delegate
                            {
                                RunOnUiThread(() =>
                                {
                                    // After a successful delete, playback is paused, any stored
                                    // attachment URL is deleted and the view closes. After a
                                    // failed delete the view stays open.
                                    if (MessagePopup.Delete(mess, PopupView.row, this))
                                    {
                                        if (_player != null)
                                            _player.Pause();
                                        _player = null;
                                        if (!string.IsNullOrWhiteSpace(attachmenturl))
                                            AppSettings.DeleteAttachmentUrl(attachmenturl, ref this.errmsg);
                                        Finish();
                                    }
                                });
                            };
                            continue;
                        case AttachmentHelperButtons.ATTACHMENT:
                            imagebut.Enabled = button.enabled;
                            imagebut.Click += delegate
                            {
                                AttachmentHelper.ShowAttachment(this, mess);
                            };
                            break;
                        case AttachmentHelperButtons.PIN:
                            // The PIN entry's enabled flag is read as the current pin state, not
                            // applied as the button's enabled state.
                            pinned = button.enabled;
                            imagebut.Click += delegate
                            {
                                // Requests pin (1) when not pinned and unpin (0) otherwise. The
                                // pinned flag and the button alpha change only if PinMessage
                                // succeeds.
                                int pinna = 0;
                                if (!pinned)
                                    pinna = 1;
                                RunOnUiThread(() =>
                                {
                                    if (MessagePopup.PinMessage(PopupView.mess, pinna, PopupView.row,ref errmsg))
                                    {
                                        if (pinna == 1)
                                        {
                                            pinned = true;
                                            pinbut.Alpha = alphafull;
                                        }
                                        else
                                        {
                                            pinned = false;
                                            pinbut.Alpha = alphanotfull;
                                        }
                                    }

                                });
                            };
                            // Kept so the click handler can set this button's alpha.
                            pinbut = imagebut;
                            break;
                        case AttachmentHelperButtons.PLAYSTOP:
                            imagebut.Enabled = button.enabled;
                            imagebut.Click += delegate
                            {
                                PlayStop();
                            };
                            // Replaces the layout button found in OnCreate, so the playback
                            // methods set the alpha on this button.
                            playstopbut = imagebut;
                            break;
                        case AttachmentHelperButtons.SENDBYMAIL:
                            imagebut.Enabled = button.enabled;
                            imagebut.Click += delegate
                            {
                                MessagePopup.SendEmail(mess, userstatussender, this);
                            };
                            continue;
                        case AttachmentHelperButtons.PROFILEPICTURE:
                            imagebut.SetImageBitmap(AndroidHelpers.GetUserStatusPic(this, userstatussender, 0, 0, false, false, false));
                            imagebut.Enabled = button.enabled;
                            imagebut.Click += delegate
                            {
                                ColleguePopup.ShowColleguePopup(this, userstatussender, false, false);
                            };
                            continue;
                        default:
                            // Unknown ids are logged, and the button keeps no click handler.
                            Logging.WriteLogEntry("Unknown AttahmentHelperbutton " + button.id);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Starts the video view that DisplayAttachMent prepared. The playing flag and full alpha
        /// are set only after Start returns, and an exception is shown both in infotext and in a
        /// message box.
        /// </summary>
        public void PlayVideo()
        {
            try
            {
                Console.WriteLine("Playing Back Video " + attachmenturl.ToString());
                infotext.Text = "Start Playing..";
                _vplayer.Start();
                playing = true;
                if (playstopbut != null)
                    playstopbut.Alpha = alphafull;
                infotext.Text = "Playing..";
            }
            catch (Exception ex)
            {
                Console.WriteLine("There was a problem playing back video: ");
                infotext.Text = ex.Message;
                Console.WriteLine(ex.Message);
                MessageBox.Show(this, ex.Message);
            }
        }

        /// <summary>
        /// Pauses and seeks to 0, so the next PlayVideo starts from the beginning.
        /// </summary>
        public void RewindVideo()
        {
            try
            {
                infotext.Text = "Stopping..";
                Console.WriteLine("Playing Back Video " + attachmenturl.ToString());
                _vplayer.Pause();
                _vplayer.SeekTo(0);
                playing = false;
                if (playstopbut != null)
                    playstopbut.Alpha = alphanotfull;
                infotext.Text = "Stopped";
            }
            catch (Exception ex)
            {
                Console.WriteLine("There was a problem playing back video: ");
                infotext.Text = ex.Message;
                Console.WriteLine(ex.Message);
                MessageBox.Show(this, ex.Message);
            }
        }
        /// <summary>
        /// Releases the player instead of only pausing it, so the next PlayAudio builds a new one
        /// from attachmenturl. It leaves playing unchanged; PlayStop clears that flag.
        /// </summary>
        public void StopAudio()
        {
            infotext.Text = "Stopping..";
            if (_player != null)
            {
                _player.Pause();
                _player.Dispose();
                _player = null;
                if (playstopbut != null)
                    playstopbut.Alpha = alphanotfull;
            }
            infotext.Text = "Stopped";
        }

        /// <summary>
        /// Audio and HTTPAUDIO use the MediaPlayer path, and every other type uses the video view.
        /// For example, an Audio message with playing false calls PlayAudio; the next call finds
        /// playing true, clears it and calls StopAudio.
        /// </summary>
        private void PlayStop()
        {
            if (!playing)
            {
                if ((mess.attachmenttype == Attachmenttype.Audio) ||
                     (mess.attachmenttype == Attachmenttype.HTTPAUDIO))
                    PlayAudio();
                else PlayVideo();
            }
            else
            {
                playing = false;
                if ((mess.attachmenttype == Attachmenttype.Audio) ||
                    (mess.attachmenttype == Attachmenttype.HTTPAUDIO))
                    StopAudio();
                else RewindVideo();
            }
        }

        /// <summary>
        /// Creates and starts a new MediaPlayer for attachmenturl on each call. On completion the
        /// handler calls PlayStop, which with playing still true stops and releases the player.
        /// </summary>
        public void PlayAudio()  ///--------> via url
        {
            try
            {
                infotext.Text = "Start Playing..";
                Console.WriteLine("Playing Back Recording " + attachmenturl.ToString());
                var uri = Android.Net.Uri.Parse(attachmenturl);
                _player = MediaPlayer.Create(this, uri);
                _player.Start();
                playing = true;
                infotext.Text = "Playing..";
                if (playstopbut != null)
                    playstopbut.Alpha = alphafull;
                _player.Completion += delegate
                {
                    PlayStop();
                };

            }
            catch (Exception ex)
            {
                Console.WriteLine("There was a problem playing back audio: ");
                Console.WriteLine(ex.Message);
                infotext.Text = ex.Message;
                MessageBox.Show(this, ex.Message);
            }
        }

        /// <summary>
        /// Adds the buttons, hides the web, text, image and video views, and then shows only the
        /// view that matches the attachment type. The action bar title is set after the try block,
        /// so it is also set when displaying failed and the error was shown.
        /// </summary>
        public void DisplayAttachMent()
        {
            AddMessageButtons();
            try
            {
                messagetexthidden = FindViewById<TextView>(CybebexRes.getResId("messagetexthidden", this, CybebexRes.ResourceTypes.id));
                messagetext = FindViewById<WebView>(CybebexRes.getResId("messagetext", this, CybebexRes.ResourceTypes.id));
                messagetext.Visibility = ViewStates.Gone;
                messagetexthidden.Visibility = ViewStates.Gone;
                imageview = FindViewById<ImageView>(CybebexRes.getResId("imageview", this, CybebexRes.ResourceTypes.id));
                imageview.Visibility = ViewStates.Gone;
                _vplayer = FindViewById<VideoView>(CybebexRes.getResId("vplayer", this, CybebexRes.ResourceTypes.id));
                _vplayer.Visibility = ViewStates.Gone;

                switch (mess.attachmenttype)
                {
                    case Attachmenttype.Tekst:
                        headertext.Text = AttachmentTypes.MessageFrom(mess.attachmenttype, mess);
                        infotext.Text = "Longpress to copy text";
                        messagetext.Visibility = ViewStates.Visible;
                        // The size read from the hidden text view is replaced on the next line by
                        // a fixed 16.
                        int fontsize = (int)messagetexthidden.TextSize;
                        fontsize = 16;
                        // Relative references in the HTML resolve against the app's assets folder.
                        var base_url = "file:///android_asset/";
                        messagetext.SetWebViewClient(new MWebViewClient2(LoadUrl));
                        messagetext.SetWebChromeClient(new MWebViewClient());
                        // The body is hex-decoded, passed through CybebexLinkify (with the
                        // colleague list when colleague statuses are loaded) and wrapped as HTML
                        // with a fixed font. Link clicks reach LoadUrl through the web view
                        // client.
                        string msg =ConfClass.FormatHtmlstring(mess.chText.FromHex().CybebexLinkify(5, StatusDataHandler.colleguesstatus != null ? StatusDataHandler.colleguesstatus.ToLista() : null),"sans-serif-light", fontsize);
                        messagetext.LoadDataWithBaseURL(base_url, msg, "text/html", "UTF-8", "");
                        break;
                    case Attachmenttype.HTTP:
                        headertext.Text = AttachmentTypes.MessageFrom(mess.attachmenttype, mess);
                        if (!string.IsNullOrWhiteSpace(mess.localfilepath))
                            attachmenturl = AppSettings.GetAttachmentUrl(mess.localfilepath, ref errmsg);
                        else attachmenturl = "http://" + ConfClass.txtRemoteHost + ":" + ConfClass.GetCTPort() + mess.RemoteUrl;
                        // With a URL the video is loaded and started at once, and its completion
                        // handler resets playing and the button alpha without calling PlayStop.
                        // Without a URL, the bytes in bytedata are shown as a picture.
                        if (!(string.IsNullOrWhiteSpace(attachmenturl)))
                        {
                            imageview.Visibility = ViewStates.Gone;
                            infotext.Text = "Tap camerabutton to start";
                            _vplayer.Visibility = ViewStates.Visible;
                            _vplayer.SetVideoPath(attachmenturl);
                            _vplayer.Completion += delegate
                            {
                                playing = false;
                                infotext.Text = "Stopped";
                                if (playstopbut != null)
                                    playstopbut.Alpha = alphanotfull;
                            };
                            PlayVideo();
                        }
                        else
                        {
                            _vplayer.Visibility = ViewStates.Gone;
                            imageview.Visibility = ViewStates.Visible;
                            imageview.SetImageBitmap(BitmapHelpers.FromByteArray(bytedata));
                        }
                        break;
                    case Attachmenttype.Audio:
                    case Attachmenttype.HTTPAUDIO:
                        headertext.Text = AttachmentTypes.MessageFrom(mess.attachmenttype, mess);
                        if (!string.IsNullOrWhiteSpace(mess.localfilepath))
                            attachmenturl = AppSettings.GetAttachmentUrl(mess.localfilepath, ref errmsg);
                        else attachmenturl = "http://" + ConfClass.txtRemoteHost + ":" + ConfClass.GetCTPort() + mess.RemoteUrl;
                        // The decoded message text becomes the activity title. The profile
                        // drawable stands in for the audio, tapping it toggles playback, and
                        // playback starts at once when a URL exists.
                        this.Title = mess.chTextDecoded;
                        imageview.SetImageResource(CybebexRes.getResId("profnormal", this, CybebexRes.ResourceTypes.drawable));
                        if (string.IsNullOrWhiteSpace(attachmenturl))
                        {
                            imageview.Visibility = ViewStates.Visible;
                        }
                        else
                        {
                            imageview.Visibility = ViewStates.Visible;
                            imageview.Click += delegate
                            {
                                PlayStop();
                            };
                            infotext.Text = "Tap speakericon to Play/Stop Audio";
                            PlayAudio();
                        }
                        break;
                    case Attachmenttype.Picture:
                        headertext.Text = AttachmentTypes.MessageFrom(mess.attachmenttype, mess);
                        infotext.Text = mess.chText.FromHex();
                        if (!string.IsNullOrWhiteSpace(mess.localfilepath))
                        {
                            // GetAttachment fills bytedata from the local file, and the picture is
                            // shown only when that succeeds.
                            if (AppSettings.GetAttachment(ref bytedata, mess.localfilepath, ref errmsg))
                            {
                                imageview.Visibility = ViewStates.Visible;
                                imageview.SetImageBitmap(BitmapHelpers.FromByteArray(bytedata));
                                // The orientation code read from the file sets the rotation: 0
                                // gives 0 degrees, 2 gives 180, 3 gives 90, 4 gives 270, and any
                                // other value gives 0.
                                switch (BitmapHelpers.GetCybebexOrientationFromFile(mess.localfilepath))
                                {
                                    case 0:
                                        imageview.Rotation = 0;
                                        break;
                                    case 2:
                                        imageview.Rotation = 180;
                                        break;
                                    case 3:
                                        imageview.Rotation = 90;
                                        break;
                                    case 4:
                                        imageview.Rotation = 270;
                                        break;
                                    default:
                                        imageview.Rotation = 0;
                                        break;
                                }
                            }
                        }
                        else if (!string.IsNullOrWhiteSpace(mess.RemoteUrl))
                        {
                            attachmenturl = "http://" + ConfClass.txtRemoteHost + ":" + ConfClass.GetCTPort() + mess.RemoteUrl;
                            // Without a local file the remote picture is loaded by URL; without
                            // either, the embedded bytes are shown.
                            imageview.SetUrlDrawable(attachmenturl, UrlDrawStates.DontKeepOriginal);
                        }
                        else imageview.SetImageBitmap(BitmapHelpers.FromByteArray(mess.localattachment));
                        break;
                }
            }
            catch (OutOfMemoryException ex)
            {
                MessageBox.Show(this, ex.Message);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message);
            }
            SetTitle(headertext.Text, infotext.Text);
        }

        /// <summary>
        /// Shows the embedded thumbnail or a default picture along with a progress bar, hooks a
        /// progress handler and a completion handler onto ConfClass's shared callbacks, and then
        /// starts the download. Both handlers do their UI work through RunOnUiThread. On completion
        /// the progress bar and info text are hidden and DisplayAttachMent runs.
        /// </summary>
        public void StartDownloadAttachment(Message mess)
        {
            Logging.WriteLogEntry("ChatAdapater Message clicked on picture");
            imageview.Visibility = ViewStates.Visible;
            if (mess.localattachment == null)
            {
                string rroot = MobComm.GetAttachmentDefaultPic(mess.attachmenttype, ConfClass.osid);
                imageview.SetImageResource(CybebexRes.getResId(rroot, this, CybebexRes.ResourceTypes.drawable));
            }
            else
                imageview.SetImageBitmap(BitmapHelpers.FromByteArray(mess.localattachment));

            progview = FindViewById<ProgressBar>(CybebexRes.getResId("progview", this, CybebexRes.ResourceTypes.id));
            progview.Visibility = ViewStates.Visible;
            // These handlers go onto shared callbacks and are removed in OnDestroy.
            progresshandler = delegate (float prog)
            {
                RunOnUiThread(() =>
                {
                    // Progress is truncated to an int; for example, 42.7 becomes 42.
                    progview.Progress = (int)prog;
                });
            };
            ConfClass.progresscallback += progresshandler;
            downloadedhandler = delegate (Message _mess)
            {
                mess = _mess;
                RunOnUiThread(() =>
                {
                    progview.Visibility = ViewStates.Gone;
                    infotext.Visibility = ViewStates.Gone;
                    DisplayAttachMent();
                });
            };
            ConfClass.atachmentdownloadedcallback += downloadedhandler;
            ConfClass.DownloadAttachment(mess, mess.chdbid, mess.attachmentid, 0, mess.attachmentsize, false, true);
        }
        protected override void OnPause()
        {
            base.OnPause();
        }

        /// <summary>
        /// When no download was started, both handler fields are null, and removing null leaves the
        /// callbacks unchanged. The players and the image view are then disposed, and any exception
        /// is only logged.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            ConfClass.progresscallback -= progresshandler;
            ConfClass.atachmentdownloadedcallback -= downloadedhandler;
            try
            {
                if (_vplayer != null)
                {
                    _vplayer.Dispose();
                    _vplayer = null;
                }
                if (_player != null)
                {
                    _player.Pause();
                    _player.Dispose();
                    _player = null;
                }
                if (imageview != null)
                {
                    imageview.Dispose();
                    imageview = null;
                }
            }
            catch (Exception ex)
            {
                Logging.WriteLogEntry("PopupViewController ViewWillDisappear " + ex.Message);
            }
        }
        /// <summary>
        /// Reapplies the day or night theme and the action bar background on every return to the
        /// view.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            LayoutHelper.SetContextTheme(this, "AppThemeDay", "AppThemeNight");
            if (ActionBar != null)
                ActionBar.SetBackgroundDrawable(LayoutHelper.viewbackgrounddrawable);
        }
    }
}
